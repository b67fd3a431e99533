/*
 * Presents the SAPLoadPattern LOADTYPE enum to Grasshopper through GH_SSIEnum, and a parameterless
 * instance holds DEAD.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_LoadCaseType : GH_SSIEnum<SAP.SAPLoadPattern.LOADTYPE>
    {
        public GH_LoadCaseType() : base(SAP.SAPLoadPattern.LOADTYPE.DEAD) { }
        public GH_LoadCaseType(SAP.SAPLoadPattern.LOADTYPE a) : base(a) { }
    }
}
