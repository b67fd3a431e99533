// Stands in for the analysis program's API analysis runs (cSapModel.Analyze): its settings are kept, and a run leaves no results, as no analysis engine is built.
namespace CSiAPIv1
{
    /// <summary>Options are kept on the "Options" item of the model's "Analyze" table; each case keeps its own run flag (true until set).</summary>
    public class cAnalyze : SettingsPart
    {
        internal cAnalyze(cSapModel model) : base(model) { }

        ModelItem Options => Model.Table("Analyze").Add("Options");

        public int SetActiveDOF(ref bool[] DOF)
        {
            if (DOF == null || DOF.Length < 6)
                return 1;
            Options.Set("ActiveDOF", DOF);
            return 0;
        }

        public int SetSolverOption_1(int SolverType, int SolverProcessType, bool Force32BitSolver, bool MemoryUsageLimited)
        {
            Options.Set("Solver", SolverType, SolverProcessType, Force32BitSolver, MemoryUsageLimited);
            return 0;
        }

        public int SetSolverOption_3(int SolverType, int SolverProcessType, int NumberParallelRuns, int ResponseFileSizeMaxMB, int NumberAnalysisThreads, bool MemoryUsageLimited)
        {
            Options.Set("Solver", SolverType, SolverProcessType, NumberParallelRuns, ResponseFileSizeMaxMB, NumberAnalysisThreads, MemoryUsageLimited);
            return 0;
        }

        /// <summary>Succeeds without making results.</summary>
        public int RunAnalysis() => 0;

        /// <summary>There are no results to delete; a case name that is not there gives 1 unless All.</summary>
        public int DeleteResults(string Name, bool All) => Code(All || Model.Table("LoadCase")[Name] != null);

        public int SetRunCaseFlag(string Name, bool Run, bool All)
        {
            ModelTable cases = Model.Table("LoadCase");
            if (All)
            {
                foreach (ModelItem item in cases.Items)
                    item.Set("RunFlag", Run);
                return 0;
            }
            return Put(cases[Name], "RunFlag", Run);
        }

        public int GetRunCaseFlag(ref int NumberItems, ref string[] CaseName, ref bool[] Run)
        {
            Model.Table("LoadCase").Names(ref NumberItems, ref CaseName);
            Run = new bool[NumberItems];
            for (int i = 0; i < NumberItems; i++)
                Run[i] = Model.Table("LoadCase")[CaseName[i]].Value("RunFlag", 0, true);
            return 0;
        }

        /// <summary>Every case, each with status 1 (not run): runs leave no results.</summary>
        public int GetCaseStatus(ref int NumberItems, ref string[] CaseName, ref int[] Status)
        {
            Model.Table("LoadCase").Names(ref NumberItems, ref CaseName);
            Status = new int[NumberItems];
            for (int i = 0; i < NumberItems; i++)
                Status[i] = 1;
            return 0;
        }
    }
}
