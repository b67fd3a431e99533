/*
 * Presents the SAPGeometricNonLinearity enum to Grasshopper through GH_SSIEnum, and a
 * parameterless instance holds PDeltaLargeDisp.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_GeometricNonLinearity : GH_SSIEnum<SAP.SAPGeometricNonLinearity>
    {
        public GH_GeometricNonLinearity() : base(SAP.SAPGeometricNonLinearity.PDeltaLargeDisp) { }
        public GH_GeometricNonLinearity(SAP.SAPGeometricNonLinearity a) : base(a) { }
    }
}
