/*
 * Presents the SAPSolverOptions Nature enum to Grasshopper through GH_SSIEnum, and a parameterless
 * instance holds Standard.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_SolveNatureType : GH_SSIEnum<SAP.SAPSolverOptions.Nature>
    {
        public GH_SolveNatureType() : base(SAP.SAPSolverOptions.Nature.Standard) { }
        public GH_SolveNatureType(SAP.SAPSolverOptions.Nature a) : base(a) { }
    }
}
