/*
 * Presents the SAPHingeUnloading enum to Grasshopper through GH_SSIEnum, and a parameterless
 * instance holds UnloadEntire.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_HingeUnloading : GH_SSIEnum<SAP.SAPHingeUnloading>
    {
        public GH_HingeUnloading() : base(SAP.SAPHingeUnloading.UnloadEntire) { }
        public GH_HingeUnloading(SAP.SAPHingeUnloading a) : base(a) { }
    }
}
