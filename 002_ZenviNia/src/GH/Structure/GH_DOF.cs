/*
 * Presents the SAPFullLoadApplicationControl DOF enum to Grasshopper through GH_SSIEnum, and a
 * parameterless instance holds U1.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_DOF : GH_SSIEnum<SAP.SAPFullLoadApplicationControl.DOF>
    {
        public GH_DOF() : base(SAP.SAPFullLoadApplicationControl.DOF.U1) { }
        public GH_DOF(SAP.SAPFullLoadApplicationControl.DOF a) : base(a) { }
    }
}
