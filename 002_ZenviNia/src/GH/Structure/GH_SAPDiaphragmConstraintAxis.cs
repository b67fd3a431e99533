/*
 * Presents the SAPConstraintAxis AXIS enum to Grasshopper through GH_SSIEnum, and a parameterless
 * instance holds AUTO.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_SAPDiaphragmConstraintAxis : GH_SSIEnum<SAP.SAPConstraintAxis.AXIS>
    {
        public GH_SAPDiaphragmConstraintAxis() : base(SAP.SAPConstraintAxis.AXIS.AUTO) { }
        public GH_SAPDiaphragmConstraintAxis(SAP.SAPConstraintAxis.AXIS a) : base(a) { }
    }
}
