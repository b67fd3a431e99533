/*
 * Defines three Grasshopper components that read SAP analysis settings from their inputs and
 * output a new load case. One builds a staged construction case; the other two build nonlinear
 * cases, and two of the three are hidden from the toolbar. Each SolveInstance stops without output
 * when the name or the geometric nonlinearity can't be read, and the nonlinear ones also stop when
 * the load pattern list can't be read. Otherwise it unwraps each GH_ wrapper input to its SAP
 * value (null when not connected), builds the case, wraps it in GH_AnalysisCaseNL for the single
 * output, and passes it to pelnoVan.allocateAnalysisCase. The case ID goes into the inherited
 * mExistData list, and ClearData releases every recorded ID through pelnoVan.releaseAnalysisCase
 * before emptying that list, so each allocation is paired with a release. Input indices are
 * hard-coded in both registration and solving, so they must follow the order in which the
 * parameters are added.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Hidden component that builds an SAPLoadCaseStagedConstruction. Its input indices are 0 Name,
    /// 1 GeometricNonLinearity, 2 InitialAnalysis, 3 Sequential, 4 TargetForces, 5 Unloading, 6
    /// Mass, 7 Stages, 8 ResultsSaved, 9 DesignSaved.
    /// </summary>
    public class fensaNoAnalysisNonLinearStaged2_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// nameof yields the class name as a string, so renaming the class changes the strings
        /// passed to the base constructor, including the one prefixed with version and separator.
        /// </summary>
        private const string AppName = nameof(fensaNoAnalysisNonLinearStaged2_OBSOLETE);
        private const string CompLocation = nameof(CompLocation);
        public fensaNoAnalysisNonLinearStaged2_OBSOLETE()
            : base(ggGHConstants.Version + ggGHConstants.Separator + AppName, AppName, CompLocation, ggGHConstants.Category, ggGHConstants.SubCategoryAnalysis)
        {
        }
        /// <summary>
        /// Hidden keeps the component off the toolbar, while documents that already contain it can
        /// still load it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iPName = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);


            int iPGeomNonLin = pManager.AddIntegerParameter("GeometricNonLinearity", "GeometricNonLinearity", "OPTIONS GEOMETRIC NONLINEARITY" + ggGHBasic.createOptionString(typeof(SAPGeometricNonLinearity)), GH_ParamAccess.item, (int)SAPGeometricNonLinearity.PDelta);
            // Param(1) is the integer input added on the line above; index 1 must follow it if
            // inputs are inserted before it.
            ggGHBasic.AddNamedValues((pManager.Param(1) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPGeometricNonLinearity));
            int iPInitialAnalysis = pManager.AddGenericParameter("InitialAnalysis", "Initial", "Analysis Case of Initial Conditions", GH_ParamAccess.item);
            int iPSequential = pManager.AddGenericParameter("Sequential", "Sequence", "Non Linear solution options" + Environment.NewLine + "If empty SAP program defaults used", GH_ParamAccess.item);

            int iPTargetForces = pManager.AddGenericParameter("TargetForces", "Targets", "Target Force options" + Environment.NewLine + "If empty SAP program defaults used", GH_ParamAccess.item);
            int iPUnloading = pManager.AddIntegerParameter("Unloading", "Unloading", "Hinge Unloading" + ggGHBasic.createOptionString(typeof(SAPHingeUnloading)), GH_ParamAccess.item, (int)SAPHingeUnloading.UnloadEntire);
            // Index 5 is the Unloading input registered on the line above.
            ggGHBasic.AddNamedValues((pManager.Param(5) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPHingeUnloading));

            int iPMass = pManager.AddGenericParameter("Mass", "Mass", "Mass Source", GH_ParamAccess.item);
            int iPStages = pManager.AddGenericParameter("Stages", "Stages", "Construction stage cases to be included in this staged construction analysis case.", GH_ParamAccess.list);
            // Flatten collapses any data tree on the Stages input into one list before solving, so
            // all connected stages go into one case.
            pManager[7].DataMapping = GH_DataMapping.Flatten;
            int iPResultsSaved = pManager.AddIntegerParameter("ResultsSaved", "ResultsSaved",SAPLoadCaseStagedConstruction.ResultsSaved.End_of_final_stage.ToAlias() + ggGHBasic.createOptionString(typeof(SAPLoadCaseStagedConstruction.ResultsSaved)), GH_ParamAccess.item, (int)SAPLoadCaseStagedConstruction.ResultsSaved.End_of_each_stage);
            ggGHBasic.AddNamedValues((pManager.Param(8) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPLoadCaseStagedConstruction.ResultsSaved));
            pManager.AddBooleanParameter("DesignSaved", "DesignSaved", "Save all objects directly associated with the construction cases, and only those objects, for possible automatic design or review output", GH_ParamAccess.item, true);
            
            // These local handles let the optional flags below be set by parameter instead of by
            // raw index.
            Grasshopper.Kernel.IGH_Param iInitialAnalysis = pManager[iPInitialAnalysis], iSequential = pManager[iPSequential], iTargetForces = pManager[iPTargetForces];
            Grasshopper.Kernel.IGH_Param iUnloading = pManager[iPUnloading];
            // Inputs 2 to 8 end up optional; some are flagged twice, once through the index and
            // once through a handle. Name, GeometricNonLinearity and DesignSaved stay required,
            // and the last two fall back on their registered defaults.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = iUnloading.Optional = iTargetForces.Optional = iSequential.Optional = iInitialAnalysis.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("LoadCase", "LC", "LoadCase", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = null;
            // Without a name nothing is built, allocated or output.
            if ( DA.GetData(0, ref name))
            {

                int iGeomNonLin = (int)SAPGeometricNonLinearity.PDelta;
                // If the nonlinearity integer can't be read, the solve ends here with no output
                // and no allocation.
                if (!DA.GetData<int>(1, ref iGeomNonLin))
                    return;

                SAPLoadCaseNonLinear initialValues = null;
                GH_AnalysisCaseNL analysis = null;
                // When no initial case is connected, initialValues stays null. The explicit cast
                // requires the wrapped value to be an SAPLoadCaseNonLinear.
                if (DA.GetData(2, ref analysis))
                    initialValues = (SAPLoadCaseNonLinear)analysis.Value;
                SAPNonLinearSolutionOptions seqValues = null;
                GH_NonLinearSolutionOptions gh_nonLinOpts = null;
                if (DA.GetData(3, ref gh_nonLinOpts))
                    seqValues = gh_nonLinOpts.Value;

                SAPTargetForceOptions targets = null;
                GH_TargetForceOptions gh_targets = null;
                if (DA.GetData(4, ref gh_targets))
                    targets = gh_targets.Value;

                // UnloadEntire is both the registered default and the value kept when no integer
                // is read.
                SAPHingeUnloading unloading = SAPHingeUnloading.UnloadEntire;
                int iUnloading = (int)SAPHingeUnloading.UnloadEntire;
                if (DA.GetData<int>(5, ref iUnloading))
                {
                    try { unloading = (SAPHingeUnloading)iUnloading; }
                    catch { }
                }

                SAPMassSource mass = null;
                GH_MassSource gh_mass = null;
                if (DA.GetData(6, ref gh_mass))
                    mass = gh_mass.Value;

                List<GH_SAPStructStage> stagesIn = new List<GH_SAPStructStage>();
                int iResults = 0;
                // The return values of these reads are ignored. Without data, iResults stays 0 and
                // is still cast to ResultsSaved below, and design stays true.
                DA.GetData<int>(8, ref iResults);
                bool design = true;
                DA.GetData(9, ref design);

                List<SAPStage> stages = new List<SAPStage>();
                // When no stages are read, the list stays empty instead of null.
                if (DA.GetDataList<GH_SAPStructStage>(7, stagesIn))
                    stages = stagesIn.ConvertAll(x => x.Value);

                // The two integers are cast to their enums, and unconnected options, mass and
                // initial case go in as null.
                SAPLoadCaseStagedConstruction loadCase = new SAPLoadCaseStagedConstruction(name, (SAPGeometricNonLinearity)iGeomNonLin, initialValues, seqValues, targets, unloading, mass, stages, (SAPLoadCaseStagedConstruction.ResultsSaved)iResults, design);
                GH_AnalysisCaseNL x = new GH_AnalysisCaseNL(loadCase);
                DA.SetData(0, x);
                // Allocation comes after the output is set. The ID is recorded so ClearData can
                // release it later, and each successful solve adds one ID.
                pelnoVan.allocateAnalysisCase(loadCase);
                mExistData.Add(loadCase.ID);
            }
        }
        /// <summary>
        /// A fixed GUID identifies this component type in saved documents, so changing it would
        /// stop existing documents from matching it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{167a2dcc-885b-11e9-bc42-526af7764f64}"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources._303; } }
        /// <summary>
        /// Releases every case allocated since the last clear, then lets the base class clear its
        /// data, so earlier cases don't stay allocated across solves.
        /// </summary>
        public override void ClearData()
        {
            foreach ( int i in mExistData)
                pelnoVan.releaseAnalysisCase(i);
            mExistData.Clear();
            base.ClearData();
        }
    }


    /// <summary>
    /// Toolbar component that builds an SAPLoadCaseNonLinear. Its input indices are 0 Name, 1
    /// GeometricNonLinearity, 2 initial case, 3 Iterate, 4 Sequence, 5 LoadApplication, 6
    /// TargetForces, 7 Unloading, 8 Mass, 9 LoadPatterns, 10 Factors, 11 ResultsSaved.
    /// </summary>
    public class fensaNoAnalysisNonLinear : ggGHComp
    {
        private const string AppName = nameof(fensaNoAnalysisNonLinear);
        private const string CompLocation = nameof(CompLocation);

        public fensaNoAnalysisNonLinear()
            : base(ggGHConstants.Version + ggGHConstants.Separator + AppName, AppName, CompLocation, ggGHConstants.Category, ggGHConstants.SubCategoryAnalysis)
        {
        }
        /// <summary>
        /// Quarternary places the component in the fourth toolbar group of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// Holds the case built by the last successful SolveInstance. It is read when Iterate is
        /// true and no initial case is connected, and ClearData sets it back to null.
        /// </summary>
        SAPLoadCaseNonLinear mLoadCaseLast = null;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iPName = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);

            int iPGeomNonLin = pManager.AddIntegerParameter("GeometricNonLinearity", "GeometricNonLinearity", "OPTIONS GEOMETRIC NONLINEARITY" + ggGHBasic.createOptionString(typeof(SAPGeometricNonLinearity)), GH_ParamAccess.item, (int)SAPGeometricNonLinearity.PDelta);
            ggGHBasic.AddNamedValues((pManager.Param(1) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPGeometricNonLinearity));
            // The input name is built from the load type key, an equals sign and the alias of the
            // NonLinear analysis type.
            int iPInitialAnalysis = pManager.AddGenericParameter(SAPLoadCaseNonLinear.strKeyLoadType + "=" + SAPLoadCase.AnalysisType.NonLinear.ToAlias(), GH_ggLongNames.IterateLoadCase.iTERATE_StaticNonlinear, "Analysis Case to iterate from", GH_ParamAccess.item);
            int iPIterateDirect = pManager.AddBooleanParameter("Iterate", "Iterate", "Continue iteration (e.g. add more steps) from analysis case supplied", GH_ParamAccess.item, false);
            int iPSequential = pManager.AddGenericParameter("Sequence", "Sequence", GH_ggLongNames.SEQUENCED_LOAD_CASE_SOLUTION_OPTIONS + Environment.NewLine + GH_ggLongNames.NONLINEAR_SOLUTION_DEFAULTS, GH_ParamAccess.item);


            int iPLoadAppCtrl = pManager.AddGenericParameter("LoadApplication", "LoadApplication", GH_ggLongNames.LoadApplicationControl + Environment.NewLine + GH_ggLongNames.FULL_LOAD_APP_DEFAULTS, GH_ParamAccess.item);
            int iPTargetForces = pManager.AddGenericParameter("TargetForces", "Targets", GH_ggLongNames.TARGET_FORCE_OPTS + Environment.NewLine + GH_ggLongNames.NONLINEAR_SOLUTION_DEFAULTS, GH_ParamAccess.item);
            int iPUnloading = pManager.AddIntegerParameter("Unloading", "Unloading", "Hinge Unloading" + ggGHBasic.createOptionString(typeof(SAPHingeUnloading)), GH_ParamAccess.item, (int)SAPHingeUnloading.UnloadEntire);
            // Index 7 is the Unloading input registered on the line above.
            ggGHBasic.AddNamedValues((pManager.Param(7) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPHingeUnloading));

            int iPMass = pManager.AddGenericParameter("Mass", "Mass", "Mass Source", GH_ParamAccess.item);
            int iPLoadPatterns = pManager.AddGenericParameter("LoadPatterns", "LoadPatterns", "Load Patterns", GH_ParamAccess.list);
            // Factors default to a single 1, so an unconnected input still yields one factor.
            int iPFactors = pManager.AddNumberParameter("Factors", "Factors", "Factors (non used will default to 1)", GH_ParamAccess.list, 1);

            int iPResults = pManager.AddGenericParameter(SAPLoadCaseNonLinear.strKeyResultsSaved, GH_ggLongNames.ResultsSaved.rESULTS_SAVED, GH_ggLongNames.ResultsSaved.dDES_noteStepResults, GH_ParamAccess.item);


            Grasshopper.Kernel.IGH_Param iInitialAnalysis = pManager[iPInitialAnalysis],iIterate = pManager[iPIterateDirect], iSequential = pManager[iPSequential], iLoadAppCtrl = pManager[iPLoadAppCtrl], iTargetForces = pManager[iPTargetForces];
            Grasshopper.Kernel.IGH_Param iUnloading = pManager[iPUnloading];
            Grasshopper.Kernel.IGH_Param iPMass_ = pManager[iPMass];
            Grasshopper.Kernel.IGH_Param iPResults_ = pManager[iPResults];
            // Every input except Name, GeometricNonLinearity and LoadPatterns is optional. That
            // leaves LoadPatterns at index 9 as the one list that must be connected, while
            // GeometricNonLinearity has a default.
            pManager[10].Optional = pManager[11].Optional = iPResults_.Optional =iPMass_.Optional = iUnloading.Optional = iTargetForces.Optional = iLoadAppCtrl.Optional = iSequential.Optional = iIterate.Optional = iInitialAnalysis.Optional = true;


            
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("LoadCase", "LC", "LoadCase", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            // Without a name nothing is built, remembered or allocated.
            if (DA.GetData(0, ref name))
            {

                int iGeomNonLin = (int)SAPGeometricNonLinearity.PDelta;
                if (!DA.GetData<int>(1, ref iGeomNonLin))
                    return;

                SAPLoadCaseNonLinear initialValues = null;
                GH_AnalysisCaseNL analysis = null;
                if (DA.GetData(2, ref analysis))
                    initialValues = (SAPLoadCaseNonLinear)analysis.Value;
                bool iterate = false;
                // Iterate applies only when no initial case was read, so an explicit connection
                // wins. For example, with Initial empty and Iterate true, the case from the
                // previous successful solve call becomes the initial case; on the first call after
                // ClearData that value is still null.
                if (initialValues == null && DA.GetData(3, ref iterate) && iterate)
                    initialValues = mLoadCaseLast;

                SAPFullLoadApplicationControl loadCtrl = null;
                GH_FullLoadApplicationControl gh_loadCtrl = null;
                // Index 5 (LoadApplication) is read before index 4 (Sequence). Each read fills its
                // own variable, so the order has no effect.
                if (DA.GetData(5, ref gh_loadCtrl))
                    loadCtrl = gh_loadCtrl.Value;

                SAPNonLinearSolutionOptions seqValues = null;
                GH_NonLinearSolutionOptions gh_nonLinOpts = null;
                if (DA.GetData(4, ref gh_nonLinOpts))
                    seqValues = gh_nonLinOpts.Value;

                SAPTargetForceOptions targets = null;
                GH_TargetForceOptions gh_targets = null;
                if (DA.GetData(6, ref gh_targets))
                    targets = gh_targets.Value;

                SAPHingeUnloading unloading = SAPHingeUnloading.UnloadEntire;
                int iUnloading = (int)SAPHingeUnloading.UnloadEntire;
                if (DA.GetData<int>(7, ref iUnloading))
                {
                    // When index 7 yields no integer, unloading keeps UnloadEntire.
                    try { unloading = (SAPHingeUnloading)iUnloading; }
                    catch { }
                }

                SAPMassSource mass = null;
                GH_MassSource gh_mass = null;
                if (DA.GetData(8, ref gh_mass))
                    mass = gh_mass.Value;

                GH_ResultsSavedOptions gh_Results = null;
                SAPResultsSavedOptions resultsSaved = null;
                // ResultsSaved stays null when unconnected and is set through the object
                // initializer below, not the constructor.
                if (DA.GetData(11, ref gh_Results))
                    resultsSaved = gh_Results.Value;
                List<Grasshopper.Kernel.Types.GH_Number> factorsIn = new List<Grasshopper.Kernel.Types.GH_Number>();
                List<GH_LoadCase> lpsIn = new List<GH_LoadCase>();
                // Without load patterns the solve ends with no output, and mLoadCaseLast keeps its
                // earlier case.
                if (!DA.GetDataList(9, lpsIn))
                    return;

                DA.GetDataList(10, factorsIn);

                List<SAPLoadPattern> lps = new List<SAPLoadPattern>(lpsIn.Count);
                List<double> factors = new List<double>(lpsIn.Count);
                // Pairs each pattern with the factor at the same position and pads missing factors
                // with 1. For example, three patterns with factors [2.0] give [2.0, 1, 1]; any
                // factors past the pattern count are ignored.
                for (int j = 0; j < lpsIn.Count; j++)
                {
                    lps.Add(lpsIn[j].Value);
                    if (j < factorsIn.Count)
                        factors.Add(factorsIn[j].Value);
                    else
                        factors.Add(1);
                }
                // The enum casts and null passthrough work as in the staged component.
                // mResultsSaved is assigned after the constructor has run.
                SAPLoadCaseNonLinear loadCase = new SAPLoadCaseNonLinear(name, (SAPGeometricNonLinearity)iGeomNonLin, initialValues, loadCtrl, seqValues, targets, unloading, mass, lps, factors) { mResultsSaved = resultsSaved };
                // Stored before the output is set, so a later solve with Iterate true can continue
                // from this case.
                mLoadCaseLast = loadCase;
                GH_AnalysisCaseNL x = new GH_AnalysisCaseNL(loadCase);
                DA.SetData(0, x);
                pelnoVan.allocateAnalysisCase(loadCase);
                mExistData.Add(loadCase.ID);
            }
        }
        /// <summary>
        /// Releases each allocated ID, then drops the remembered case so Iterate can't chain back
        /// past a clear.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseAnalysisCase(i);
            mExistData.Clear();
            base.ClearData();
            mLoadCaseLast = null;
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{06d9b1c2-d988-45f7-b0b9-95c64f117305}"); }
        }

        protected override Bitmap Icon { get { return Properties.Resources._303; } }
    } 
    /// <summary>
    /// Hidden nonlinear component under the loads subcategory, with no Iterate input. Its input
    /// indices are 0 Name, 1 GeometricNonLinearity, 2 InitialAnalysis, 3 LoadApplication, 4
    /// Sequential, 5 TargetForces, 6 Unloading, 7 Mass, 8 LoadPatterns, 9 Factors, 10 ResultsSaved.
    /// </summary>
    public class fensaNoAnalysisNonLinear2_OBSOLETE : ggGHComp
    {
        private const string AppName = nameof(fensaNoAnalysisNonLinear2_OBSOLETE);
        private const string CompLocation = nameof(CompLocation);
        public fensaNoAnalysisNonLinear2_OBSOLETE()
            : base(ggGHConstants.Version + ggGHConstants.Separator + AppName, AppName, CompLocation, ggGHConstants.Category, ggGHConstants.SubCategoryLoads)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iPName = pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);

            int iPGeomNonLin = pManager.AddIntegerParameter("GeometricNonLinearity", "GeometricNonLinearity", "OPTIONS GEOMETRIC NONLINEARITY" + ggGHBasic.createOptionString(typeof(SAPGeometricNonLinearity)), GH_ParamAccess.item, (int)SAPGeometricNonLinearity.PDelta);
            ggGHBasic.AddNamedValues((pManager.Param(1) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPGeometricNonLinearity));
            int iPInitialAnalysis = pManager.AddGenericParameter("InitialAnalysis", "Initial", "Load Case of Initial Conditions", GH_ParamAccess.item);
            int iPLoadAppCtrl = pManager.AddGenericParameter("LoadApplication", "LoadApplication", "Gradual load application control" + Environment.NewLine + "If empty SAP program defaults used", GH_ParamAccess.item);
            int iPSequential = pManager.AddGenericParameter("Sequential", "Sequential", "Non Linear solution options" + Environment.NewLine + "If empty SAP program defaults used", GH_ParamAccess.item);

            int iPTargetForces = pManager.AddGenericParameter("TargetForces", "TargetForces", "Target Force options" + System.Environment.NewLine + "If empty SAP program defaults used", GH_ParamAccess.item);
            int iPUnloading = pManager.AddIntegerParameter("Unloading", "Unloading", "Hinge Unloading" + ggGHBasic.createOptionString(typeof(SAPHingeUnloading)), GH_ParamAccess.item, (int)SAPHingeUnloading.UnloadEntire);
            // Index 6 holds Unloading here because there is no Iterate input before it.
            ggGHBasic.AddNamedValues((pManager.Param(6) as Grasshopper.Kernel.Parameters.Param_Integer), typeof(SAPHingeUnloading));

            int iPMass = pManager.AddGenericParameter("Mass", "Mass", "Mass Source", GH_ParamAccess.item);
            int iPLoadPatterns = pManager.AddGenericParameter("LoadPatterns", "LoadPatterns", "Load Patterns", GH_ParamAccess.list);
            int iPFactors = pManager.AddNumberParameter("Factors", "Factors", "Factors (non used will default to 1)", GH_ParamAccess.list, 1);

            int iPResults = pManager.AddGenericParameter("ResultsSaved", "ResultsSaved", "Results Saved Options" + Environment.NewLine + "If empty SAP program defaults used", GH_ParamAccess.item);


            Grasshopper.Kernel.IGH_Param iInitialAnalysis = pManager[iPInitialAnalysis], iSequential = pManager[iPSequential], iLoadAppCtrl = pManager[iPLoadAppCtrl], iTargetForces = pManager[iPTargetForces];
            Grasshopper.Kernel.IGH_Param iUnloading = pManager[iPUnloading];
            Grasshopper.Kernel.IGH_Param iPMass_ = pManager[iPMass];
            Grasshopper.Kernel.IGH_Param iPResults_ = pManager[iPResults];
            // Inputs 2 to 7 and 9 to 10 are optional, so Name, GeometricNonLinearity and
            // LoadPatterns (index 8) remain required.
            pManager[9].Optional = pManager[10].Optional = iPResults_.Optional = iPMass_.Optional = iUnloading.Optional = iTargetForces.Optional = iLoadAppCtrl.Optional = iSequential.Optional = iInitialAnalysis.Optional = true;

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("LoadCase", "LC", "LoadCase", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {

                int iGeomNonLin = (int)SAPGeometricNonLinearity.PDelta;
                if (!DA.GetData<int>(1, ref iGeomNonLin))
                    return;

                SAPLoadCaseNonLinear initialValues = null;
                GH_AnalysisCaseNL analysis = null;
                // An unconnected initial case leaves initialValues null; this component never
                // falls back on an earlier result.
                if (DA.GetData(2, ref analysis))
                    initialValues = (SAPLoadCaseNonLinear)analysis.Value;
                
                SAPFullLoadApplicationControl loadCtrl = null;
                GH_FullLoadApplicationControl gh_loadCtrl = null;
                if (DA.GetData(3, ref gh_loadCtrl))
                    loadCtrl = gh_loadCtrl.Value;
                
                SAPNonLinearSolutionOptions seqValues = null;
                GH_NonLinearSolutionOptions gh_nonLinOpts = null;
                if (DA.GetData(4, ref gh_nonLinOpts))
                    seqValues = gh_nonLinOpts.Value;

                SAPTargetForceOptions targets = null;
                GH_TargetForceOptions gh_targets = null;
                if (DA.GetData(5, ref gh_targets))
                    targets = gh_targets.Value;

                SAPHingeUnloading unloading = SAPHingeUnloading.UnloadEntire;
                int iUnloading = (int)SAPHingeUnloading.UnloadEntire;
                if (DA.GetData<int>(6, ref iUnloading))
                {
                    try { unloading = (SAPHingeUnloading)iUnloading; }
                    catch { }
                }

                SAPMassSource mass = null;
                GH_MassSource gh_mass = null;
                if (DA.GetData(7, ref gh_mass))
                    mass = gh_mass.Value;

                GH_ResultsSavedOptions gh_Results = null;
                SAPResultsSavedOptions resultsSaved = null;
                // Index 10 is ResultsSaved here, and it stays null when not connected.
                if (DA.GetData(10, ref gh_Results))
                    resultsSaved = gh_Results.Value;
                List<Grasshopper.Kernel.Types.GH_Number> factorsIn = new List<Grasshopper.Kernel.Types.GH_Number>();
                List<GH_LoadCase> lpsIn = new List<GH_LoadCase>();
                // Without load patterns nothing is output or allocated.
                if (!DA.GetDataList(8, lpsIn))
                    return;
                
                DA.GetDataList(9, factorsIn);
                
                List<SAPLoadPattern> lps = new List<SAPLoadPattern>(lpsIn.Count);
                List<double> factors = new List<double>(lpsIn.Count);
                // Same pairing as above. For example, two patterns with factors [0.5, 3, 7] give
                // [0.5, 3], and the 7 is dropped.
                for (int j = 0; j < lpsIn.Count; j++)
                {
                    lps.Add(lpsIn[j].Value);
                    if (j < factorsIn.Count)
                        factors.Add(factorsIn[j].Value);
                    else
                        factors.Add(1);
                }
                // No reference to the built case is kept after this solve, apart from the recorded
                // ID.
                SAPLoadCaseNonLinear loadCase = new SAPLoadCaseNonLinear(name, (SAPGeometricNonLinearity)iGeomNonLin, initialValues, loadCtrl, seqValues, targets, unloading, mass, lps, factors) { mResultsSaved = resultsSaved };
                GH_AnalysisCaseNL x = new GH_AnalysisCaseNL(loadCase);
                DA.SetData(0, x);
                pelnoVan.allocateAnalysisCase(loadCase);
                mExistData.Add(loadCase.ID);
            }
        }
        /// <summary>
        /// Releases every ID recorded since the last clear before the base class clears its data.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseAnalysisCase(i);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{d4bb58db-856a-11e9-ab2f-96e88d6ca32b}"); }
        }

        /// <summary>
        /// Uses the same icon resource as the other two components.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return global::ZenviNia.Properties.Resources._303; } }
    }
}
