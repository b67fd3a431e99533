/*
 * Wraps a SAP response spectrum applied load as Grasshopper data. Both constructors need an
 * existing load or wrapper, so there is no empty default. A duplicate holds the same Value, which
 * is handed to the base constructor.
 */
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class GH_ResponseSpectraAppliedLoad : GH_Goo<SAPResponseSpectrumAppliedLoad>
    {
        public GH_ResponseSpectraAppliedLoad(SAPResponseSpectrumAppliedLoad rs) : base(rs) { }
        public GH_ResponseSpectraAppliedLoad(GH_ResponseSpectraAppliedLoad rs) : base(rs.Value) { }
        public GH_ResponseSpectraAppliedLoad DuplicateResponseSpectraAppliedLoad() { return new GH_ResponseSpectraAppliedLoad(this); }
        public override IGH_Goo Duplicate() { return DuplicateResponseSpectraAppliedLoad(); }
        public override bool IsValid { get { return true; } }
        /// <summary>
        /// Shows the fixed tag RSLoad instead of load details, or empty text when no load is
        /// wrapped.
        /// </summary>
        public override string ToString()
        {
            if (this.Value != null)
                return "RSLoad";
            return "";
        }
        public override string TypeDescription { get { return "Response Spectra Applied Load - Defines a response spectra as a function"; } }
        public override string TypeName { get { return "Response Spectra Applied Load"; } }
    }
}
