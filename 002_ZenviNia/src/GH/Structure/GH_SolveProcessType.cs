/*
 * Presents the SAPSolverOptions Process enum to Grasshopper through GH_SSIEnum, and a
 * parameterless instance holds Auto.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_SolveProcessType : GH_SSIEnum<SAP.SAPSolverOptions.Process>
    {
        public GH_SolveProcessType() : base(SAP.SAPSolverOptions.Process.Auto) { }
        public GH_SolveProcessType(SAP.SAPSolverOptions.Process a) : base(a) { }
    }
}
