// Stands in for the analysis program's API static and buckling load case kinds (cSapModel.LoadCases.StaticLinear and the like).
namespace CSiAPIv1
{
    public class cCaseStaticLinear : cLoadCaseKind
    {
        internal cCaseStaticLinear(cSapModel model) : base(model, eLoadCaseType.LinearStatic, 1) { }

        public int SetInitialCase(string Name, string InitialCase) { return PutCaseName(Name, "Initial", InitialCase); }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF) { return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, SF); }

        public int GetLoads(string Name, ref int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF) { return ReadLoads(Name, ref NumberLoads, ref LoadType, ref LoadName, ref SF); }
    }

    /// <summary>
    /// This stub's multistep case has only SetInitialCase and SetLoads_1, so neither value can be
    /// read back, unlike the real API, which also has GetInitialCase and GetLoads_1.
    /// </summary>
    public class cCaseStaticLinearMultistep : cLoadCaseKind
    {
        internal cCaseStaticLinearMultistep(cSapModel model) : base(model, eLoadCaseType.LinearStaticMultiStep, 1) { }

        public int SetInitialCase(string Name, string InitialCase) { return PutCaseName(Name, "Initial", InitialCase); }

        public int SetLoads_1(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF, ref int[] StepFirstDefined, ref int[] FirstStep, ref int[] LastStep, ref int[] StartStep, ref int[] Extrapolate)
        {
            return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, SF, StepFirstDefined, FirstStep, LastStep, StartStep, Extrapolate);
        }
    }

    public class cCaseBuckling : cLoadCaseKind
    {
        internal cCaseBuckling(cSapModel model) : base(model, eLoadCaseType.Buckling, 1) { }

        public int SetInitialCase(string Name, string InitialCase) { return PutCaseName(Name, "Initial", InitialCase); }

        public int GetInitialCase(string Name, ref string InitialCase) { return GetCaseName(Name, "Initial", ref InitialCase); }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF) { return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, SF); }

        public int GetLoads(string Name, ref int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF) { return ReadLoads(Name, ref NumberLoads, ref LoadType, ref LoadName, ref SF); }

        public int SetParameters(string Name, int NumberModes, double EigenTolerance) { return Put(Name, nameof(SetParameters), NumberModes, EigenTolerance); }

        public int GetParameters(string Name, ref int NumberModes, ref double EigenTolerance)
        {
            object[] v;
            int ret = Read(Name, nameof(SetParameters), out v);
            if (ret == 0)
            {
                NumberModes = (int)v[0];
                EigenTolerance = (double)v[1];
            }
            return ret;
        }
    }

    /// <summary>
    /// This stub's hyperstatic case can only set its base case, unlike the real API, which also has
    /// GetBaseCase to read it back.
    /// </summary>
    public class cCaseHyperStatic : cLoadCaseKind
    {
        internal cCaseHyperStatic(cSapModel model) : base(model, eLoadCaseType.HyperStatic, 1) { }

        /// <summary>The base case must be an existing linear static case.</summary>
        public int SetBaseCase(string Name, string BaseCase)
        {
            if (Model.LoadCases.StaticLinear.Case(BaseCase) == null)
                return 1;
            return Put(Name, nameof(SetBaseCase), BaseCase);
        }
    }

    /// <summary>What the nonlinear static case and the staged construction case share.</summary>
    public abstract class cNonlinearCaseKind : cLoadCaseKind
    {
        internal cNonlinearCaseKind(cSapModel model, eLoadCaseType type) : base(model, type, 1) { }

        public int SetInitialCase(string Name, string InitialCase) { return PutCaseName(Name, "Initial", InitialCase); }

        /// <summary>The mass source must exist.</summary>
        public int SetMassSource(string Name, string Source)
        {
            if (Model.Table("MassSource")[Source] == null)
                return 1;
            return Put(Name, nameof(SetMassSource), Source);
        }

        public int SetGeometricNonlinearity(string Name, int NLGeomType) { return Put(Name, nameof(SetGeometricNonlinearity), NLGeomType); }

        public int SetHingeUnloading(string Name, int UnloadType) { return Put(Name, nameof(SetHingeUnloading), UnloadType); }

        public int SetSolControlParameters(string Name, int MaxTotalSteps, int MaxFailedSubSteps, int MaxIterCS, int MaxIterNR, double TolConvD, bool UseEventStepping, double TolEventD, int MaxLineSearchPerIter, double TolLineSearch, double LineSearchStepFact)
        {
            return Put(Name, nameof(SetSolControlParameters), MaxTotalSteps, MaxFailedSubSteps, MaxIterCS, MaxIterNR, TolConvD, UseEventStepping, TolEventD, MaxLineSearchPerIter, TolLineSearch, LineSearchStepFact);
        }

        public int SetTargetForceParameters(string Name, double TolConvF, int MaxIter, double AccelFact, bool NoStop)
        {
            return Put(Name, nameof(SetTargetForceParameters), TolConvF, MaxIter, AccelFact, NoStop);
        }
    }

    public class cCaseStaticNonlinear : cNonlinearCaseKind
    {
        internal cCaseStaticNonlinear(cSapModel model) : base(model, eLoadCaseType.NonlinearStatic) { }

        public int GetInitialCase(string Name, ref string InitialCase) { return GetCaseName(Name, "Initial", ref InitialCase); }

        public int SetLoads(string Name, int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF) { return PutArrays(Name, "Loads", NumberLoads, LoadType, LoadName, SF); }

        public int GetLoads(string Name, ref int NumberLoads, ref string[] LoadType, ref string[] LoadName, ref double[] SF) { return ReadLoads(Name, ref NumberLoads, ref LoadType, ref LoadName, ref SF); }

        public int GetGeometricNonlinearity(string Name, ref int NLGeomType)
        {
            object[] v;
            int ret = Read(Name, nameof(SetGeometricNonlinearity), out v);
            if (ret == 0)
                NLGeomType = (int)v[0];
            return ret;
        }

        public int GetHingeUnloading(string Name, ref int UnloadType)
        {
            object[] v;
            int ret = Read(Name, nameof(SetHingeUnloading), out v);
            if (ret == 0)
                UnloadType = (int)v[0];
            return ret;
        }

        public int SetResultsSaved(string Name, bool SaveMultipleSteps, int MinSavedStates, int MaxSavedStates, bool PositiveOnly)
        {
            return Put(Name, nameof(SetResultsSaved), SaveMultipleSteps, MinSavedStates, MaxSavedStates, PositiveOnly);
        }

        public int SetLoadApplication(string Name, int LoadControl, int DispType, double Displ, int Monitor, int DOF, string PointName, string GDispl)
        {
            return Put(Name, nameof(SetLoadApplication), LoadControl, DispType, Displ, Monitor, DOF, PointName, GDispl);
        }

        public int GetLoadApplication(string Name, ref int LoadControl, ref int DispType, ref double Displ, ref int Monitor, ref int DOF, ref string PointName, ref string GDispl)
        {
            object[] v;
            int ret = Read(Name, nameof(SetLoadApplication), out v);
            if (ret == 0)
            {
                LoadControl = (int)v[0]; DispType = (int)v[1]; Displ = (double)v[2]; Monitor = (int)v[3];
                DOF = (int)v[4]; PointName = (string)v[5]; GDispl = (string)v[6];
            }
            return ret;
        }

        public int GetSolControlParameters(string Name, ref int MaxTotalSteps, ref int MaxFailedSubSteps, ref int MaxIterCS, ref int MaxIterNR, ref double TolConvD, ref bool UseEventStepping, ref double TolEventD, ref int MaxLineSearchPerIter, ref double TolLineSearch, ref double LineSearchStepFact)
        {
            object[] v;
            int ret = Read(Name, nameof(SetSolControlParameters), out v);
            if (ret == 0)
            {
                MaxTotalSteps = (int)v[0]; MaxFailedSubSteps = (int)v[1]; MaxIterCS = (int)v[2]; MaxIterNR = (int)v[3]; TolConvD = (double)v[4];
                UseEventStepping = (bool)v[5]; TolEventD = (double)v[6]; MaxLineSearchPerIter = (int)v[7]; TolLineSearch = (double)v[8]; LineSearchStepFact = (double)v[9];
            }
            return ret;
        }

        public int GetTargetForceParameters(string Name, ref double TolConvF, ref int MaxIter, ref double AccelFact, ref bool NoStop)
        {
            object[] v;
            int ret = Read(Name, nameof(SetTargetForceParameters), out v);
            if (ret == 0)
            {
                TolConvF = (double)v[0]; MaxIter = (int)v[1]; AccelFact = (double)v[2]; NoStop = (bool)v[3];
            }
            return ret;
        }
    }

    /// <summary>
    /// This stub's staged construction case only sets its stages and stage data, so they cannot be
    /// read back, unlike the real API, which also has GetStageDefinitions_2 and GetStageData_2.
    /// </summary>
    public class cCaseStaticNonlinearStaged : cNonlinearCaseKind
    {
        internal cCaseStaticNonlinearStaged(cSapModel model) : base(model, eLoadCaseType.NonlinearStaged) { }

        public int SetResultsSaved(string Name, int StagedSaveOption, int StagedMinSteps, int StagedMinStepsTD)
        {
            return Put(Name, nameof(SetResultsSaved), StagedSaveOption, StagedMinSteps, StagedMinStepsTD);
        }

        public int SetMaterialNonlinearity(string Name, bool TimeDepMatProp) { return Put(Name, nameof(SetMaterialNonlinearity), TimeDepMatProp); }

        public int SetStageDefinitions_2(string Name, int NumberStages, ref double[] Duration, ref bool[] Output, ref string[] OutputName, ref string[] Comment)
        {
            return PutArrays(Name, "Stages", NumberStages, Duration, Output, OutputName, Comment);
        }

        /// <summary>Stage numbers count from 1 up to the number of stages defined.</summary>
        public int SetStageData_2(string Name, int Stage, int NumberOperations, ref int[] Operation, ref string[] ObjectType, ref string[] ObjectName, ref double[] Age, ref string[] MyType, ref string[] MyName, ref double[] SF)
        {
            object[] stages;
            if (GetArrays(Name, "Stages", out stages) != 0 || Stage < 1 || Stage > Count(stages))
                return 1;
            return PutArrays(Name, "Stage" + Stage, NumberOperations, Operation, ObjectType, ObjectName, Age, MyType, MyName, SF);
        }
    }
}
