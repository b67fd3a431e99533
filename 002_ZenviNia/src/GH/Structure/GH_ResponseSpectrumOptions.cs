/*
 * Wraps SAP response-spectrum modal combination options as Grasshopper data. Unlike the other
 * wrappers here, each constructor sets Value in its own body and not through the base constructor.
 * The class overrides no CastTo, Read or Write.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_ResponseSpectrumOptions : GH_Goo<SAP.SAPResponseSpectrumModalCombOptions>
    {
        public GH_ResponseSpectrumOptions() { Value = new SAP.SAPResponseSpectrumModalCombOptions(); }
        public GH_ResponseSpectrumOptions(GH_ResponseSpectrumOptions other) { Value = other.Value; }
        public GH_ResponseSpectrumOptions(SAP.SAPResponseSpectrumModalCombOptions value) { Value = value; }
        /// <summary>
        /// Uses a fixed label, so every instance shows the same text whatever options it holds.
        /// </summary>
        public override string ToString() { return "ResponseSpectrumOptions"; }
        public override IGH_Goo Duplicate() { return new GH_ResponseSpectrumOptions(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Response Spectrum Options";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP ResponseSpectrumOptions";
            }
        }
    }
}
