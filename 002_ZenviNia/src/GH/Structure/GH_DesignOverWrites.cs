/*
 * Wraps four ZenviNia structural settings objects as Grasshopper goo so they can travel between
 * components on wires. Three wrappers hold per-code design overwrite records: concrete Eurocode,
 * steel AS4100 and steel NZ3404. The fourth holds a finite element attribute set for areas. Each
 * wrapper holds one value and reports itself valid whatever that value contains. Display text
 * comes from the value, except for the area wrapper, which shows fixed text. Duplicate on every
 * wrapper goes through the copy constructor, which passes the existing Value to the base and calls
 * no clone on it.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
namespace ZenviNia.GH.Structure
{
	public class GH_SAPDesignConcreteEurocodeDesignOverWrites : GH_Goo<ZenviNia.Structure.Design.SAPDesignConcreteEurocode.DesignOverWrite>
	{
        /// <summary>
        /// A wrapper made with no arguments still holds a fresh DesignOverWrite, so ToString has a
        /// value to call.
        /// </summary>
        public GH_SAPDesignConcreteEurocodeDesignOverWrites() : base(new ZenviNia.Structure.Design.SAPDesignConcreteEurocode.DesignOverWrite()) { }
        internal GH_SAPDesignConcreteEurocodeDesignOverWrites(ZenviNia.Structure.Design.SAPDesignConcreteEurocode.DesignOverWrite a) : base(a) { }
      	/// <summary>
      	/// Duplicate relies on this constructor, which hands a.Value straight to GH_Goo; the
      	/// overwrite object itself is not cloned here.
      	/// </summary>
      	internal GH_SAPDesignConcreteEurocodeDesignOverWrites(GH_SAPDesignConcreteEurocodeDesignOverWrites a) : base(a.Value) { }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_SAPDesignConcreteEurocodeDesignOverWrites(this); }
        /// <summary>
        /// IsValid is always true, so Grasshopper never flags one of these values as invalid,
        /// whatever its contents.
        /// </summary>
        public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.Design.SAPDesignConcreteEurocode.DesignOverWrite"; } }
		public override string TypeName { get { return "SAPDesignConcreteEurocodeDesignOverWrites"; } }
		/// <summary>
		/// Read and Write return true without using the reader or writer, so nothing of the wrapped
		/// overwrite is stored when a definition is saved or restored when it is opened.
		/// </summary>
		public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
	}
    /// <summary>
    /// Same pattern as the Eurocode wrapper, for AS4100 steel design overwrites.
    /// </summary>
    public class GH_SAPDesignSteelAS4100DesignOverWrites : GH_Goo<ZenviNia.Structure.Design.SAPDesignSteelAS4100.DesignOverWrite>
    {
        public GH_SAPDesignSteelAS4100DesignOverWrites() : base(new ZenviNia.Structure.Design.SAPDesignSteelAS4100.DesignOverWrite()) { }
        internal GH_SAPDesignSteelAS4100DesignOverWrites(ZenviNia.Structure.Design.SAPDesignSteelAS4100.DesignOverWrite a) : base(a) { }
        internal GH_SAPDesignSteelAS4100DesignOverWrites(GH_SAPDesignSteelAS4100DesignOverWrites a) : base(a.Value) { }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_SAPDesignSteelAS4100DesignOverWrites(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.Design.SAPDesignSteelAS4100.DesignOverWrite"; } }
        public override string TypeName { get { return "SAPDesignSteelAS4100DesignOverWrites"; } }
        /// <summary>
        /// As with the other overwrite wrappers, Read and Write report success without touching the
        /// file.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
    }
    /// <summary>
    /// Same pattern again, for NZ3404 steel design overwrites.
    /// </summary>
    public class GH_SAPDesignSteelNZ3404DesignOverWrites : GH_Goo<ZenviNia.Structure.Design.SAPDesignSteelNZ3404.DesignOverWrite>
    {
        public GH_SAPDesignSteelNZ3404DesignOverWrites() : base(new ZenviNia.Structure.Design.SAPDesignSteelNZ3404.DesignOverWrite()) { }
        internal GH_SAPDesignSteelNZ3404DesignOverWrites(ZenviNia.Structure.Design.SAPDesignSteelNZ3404.DesignOverWrite a) : base(a) { }
        internal GH_SAPDesignSteelNZ3404DesignOverWrites(GH_SAPDesignSteelNZ3404DesignOverWrites a) : base(a.Value) { }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_SAPDesignSteelNZ3404DesignOverWrites(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.Design.SAPDesignSteelNZ3404.DesignOverWrite"; } }
        public override string TypeName { get { return "SAPDesignSteelNZ3404DesignOverWrites"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader) { return true; }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return true; }
    }

    /// <summary>
    /// This wrapper does not override Read or Write, so saving and loading fall to GH_Goo's own
    /// handling. Its constructors are public, unlike the internal ones above, so code outside this
    /// assembly can build it directly.
    /// </summary>
    public class GH_SAPAreaAtts : GH_Goo<ZenviNia.Structure.Elements.StructElem.StructFiniteElemAtts>
	{
		public GH_SAPAreaAtts() : base(new ZenviNia.Structure.Elements.StructElem.StructFiniteElemAtts()) { }
		public GH_SAPAreaAtts(GH_SAPAreaAtts other) : base(other.Value) { }
		public GH_SAPAreaAtts(ZenviNia.Structure.Elements.StructElem.StructFiniteElemAtts value) : base(value) { }
		/// <summary>
		/// The display text is fixed and does not depend on the wrapped attributes, so every value
		/// shows the same text in a panel.
		/// </summary>
		public override string ToString() { return "SAP Area Attributes"; }
		public override IGH_Goo Duplicate() { return new GH_SAPAreaAtts(this); }
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.Elements.StructElem.StructFiniteElemAtts"; } }
		public override string TypeName { get { return "SAPAreaAttributes"; } }
	}
}
