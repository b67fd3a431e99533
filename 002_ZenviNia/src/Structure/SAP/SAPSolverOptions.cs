/*
 * Holds the settings for running the solver: its kind, the process it runs in, the number of
 * parallel runs, the thread count, the response file size and an optional stiffness case name.
 * ToString summarizes them. SAPModelOptions declares no members.
 */
using System.Threading.Tasks;

namespace ZenviNia.Structure.SAP
{
    public class SAPSolverOptions
    {
        internal Nature mSolverNature;
        public int NumberParallelRuns;
        internal Process mSolverProcess;
        public bool m32BitSolver = false;
        public bool memoryUsageLimited = false;
        public int NumberAnalysisThreads = -1, MaximumSizeResponseFile = -1;
        internal string mStiffnessCase = "";

        public enum Nature{Standard, Advanced, MultiThreaded};
        public enum Process { Auto, GUI, Separate };

        /// <summary>
        /// Leaves mSolverNature as Standard and mSolverProcess as Auto, because they are the first
        /// members of their enums.
        /// </summary>
        public SAPSolverOptions()
        {
        }

        public SAPSolverOptions(SAPSolverOptions.Nature n, SAPSolverOptions.Process p, SAPLoadCase stiffCase)
        {
            mSolverNature = n;
            mSolverProcess = p;
            // A null case leaves mStiffnessCase empty, and ToString then leaves out the stiffness
            // case line.
            if (stiffCase != null)
                mStiffnessCase = stiffCase.Name;
        }

        public override string ToString()
        {
            return "Solver: " + mSolverNature.ToString() + $"\nProcess {mSolverProcess.ToString()}\n# Parallel Runs {NumberParallelRuns.ToString()}\n#File byes {MaximumSizeResponseFile.ToString()}\nT {NumberAnalysisThreads.ToString()}" + (string.IsNullOrEmpty(mStiffnessCase) ? "" : "\nStiff Case : "+mStiffnessCase);
        }
    }
    public class SAPModelOptions
    {

    }
}
