/*
 * Wraps a steel utilisation summary result set as a Grasshopper data item so it can travel between
 * components. The item always reports itself valid and prints by delegating to the wrapped value.
 * It offers no casts to other types, and no serialisation.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.Results;
using GH_IO.Serialization;

namespace ZenviNia.GH.Structure
{
    public class GH_ResultSetSteelUtilisationSummary : GH_Goo<SAPResultsSetSteelUtilisationSummary>
    {
        public GH_ResultSetSteelUtilisationSummary() : base(new SAPResultsSetSteelUtilisationSummary()) { }
        public GH_ResultSetSteelUtilisationSummary(SAPResultsSetSteelUtilisationSummary a) : base(a) { }
        public GH_ResultSetSteelUtilisationSummary(GH_ResultSetSteelUtilisationSummary a) : base(a.Value) { }
        /// <summary>
        /// Target is reset to its default and false is returned, so Grasshopper never converts this
        /// item into another type.
        /// </summary>
        public override bool CastTo<T>(ref T target){target = default(T); return false ;}
        public override string ToString() { return Value.ToString(); }
        /// <summary>
        /// Duplicate goes through the copy constructor, which hands the wrapped Value straight to
        /// the base.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_ResultSetSteelUtilisationSummary(this);}
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "<type description>"; } }
        public override string TypeName { get { return "<type name>"; } }
        /// <summary>
        /// Read reports failure and Write reports success, and neither touches the archive.
        /// </summary>
        public override bool Read(GH_IReader reader) { return false; }
        public override bool Write(GH_IWriter writer) { return true; }
    }
}
