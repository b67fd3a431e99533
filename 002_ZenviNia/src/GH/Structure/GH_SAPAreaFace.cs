/*
 * Presents the SAP AreaFace enum to Grasshopper through GH_SSIEnum, and a parameterless instance
 * holds Top.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_SAPAreaFace : GH_SSIEnum<SAP.AreaFace>
    {
        public GH_SAPAreaFace() : base(SAP.AreaFace.Top) { }
        public GH_SAPAreaFace(SAP.AreaFace a) : base(a) { }
    }
}
