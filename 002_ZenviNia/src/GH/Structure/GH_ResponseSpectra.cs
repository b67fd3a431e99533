/*
 * Provides two Grasshopper wrappers over the same ResponseSpectra type, one labelled as a response
 * spectrum function and one as a time history function. Apart from the labels they behave alike.
 * The parameterless constructor creates a fresh ResponseSpectra, and the copy constructor hands
 * the other wrapper's value to the base. The text shown is the value's own, or empty when none is
 * held.
 */
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_ResponseSpectra : GH_Goo<ResponseSpectra>
    {
        public GH_ResponseSpectra()
        {
            this.Value = new ResponseSpectra();
        }
        public GH_ResponseSpectra(ResponseSpectra rs) : base(rs) { }
        public GH_ResponseSpectra(GH_ResponseSpectra rs) : base(rs.Value) { }
        public GH_ResponseSpectra DuplicateResponseSpectra() { return new GH_ResponseSpectra(this); }
        public override IGH_Goo Duplicate() { return DuplicateResponseSpectra(); }
        public override bool IsValid { get { return true; } }
        public override string ToString()
        {
            if (this.Value != null)
                return this.Value.ToString();
            return "";
        }
        public override string TypeDescription { get { return "Response Spectra Function - Defines a response spectra as a function"; } }
        public override string TypeName { get { return "Response Spectra Function"; } }
    }

    /// <summary>
    /// A separate class from GH_ResponseSpectra with the same value type, so the two can be told
    /// apart by wrapper type while holding identical kinds of data.
    /// </summary>
    public class GH_ResponseFunction : GH_Goo<ResponseSpectra>
    {
        public GH_ResponseFunction()
        {
            this.Value = new ResponseSpectra();
        }
        public GH_ResponseFunction(ResponseSpectra rs) : base(rs) { }
        public GH_ResponseFunction(GH_ResponseFunction rs) : base(rs.Value) { }
        public GH_ResponseFunction DuplicateResponseFunction() { return new GH_ResponseFunction(this); }
        public override IGH_Goo Duplicate() { return DuplicateResponseFunction(); }
        public override bool IsValid { get { return true; } }
        public override string ToString()
        {
            if (this.Value != null)
                return this.Value.ToString();
            return "";
        }
        public override string TypeDescription { get { return "Time History Function - Defines a time history function"; } }
        public override string TypeName { get { return "Time History Function"; } }
    }
}
