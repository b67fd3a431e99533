/*
 * A Grasshopper component builds a SAPLoadCaseStagedConstruction from a name, geometric
 * nonlinearity level, optional initial case, solution and target-force options, hinge unloading,
 * mass source, a list of stages, results-saved choice and modal flag. The lastLoadCase field keeps
 * the case made by the previous solve iteration. When "Use Prior Case" is true and no initial
 * condition is connected, each new case chains onto that earlier one. Built cases are allocated
 * through pelnoVan with their IDs kept in mExistData. ClearData releases them and resets
 * lastLoadCase, so chaining starts fresh on each solve.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using ZenviNia.Structure.SAP;
using ZenviNia.Properties;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public partial class fensaNoAnalysisNonLinearStaged : ggGHComp
    {
        private const string CommandName = nameof(fensaNoAnalysisNonLinearStaged);
        private const string CommandHelp = nameof(CommandHelp);
        /// <summary>
        /// This is the only state carried between iterations of one solve. It is set after each
        /// case is built and cleared in ClearData.
        /// </summary>
        private ZenviNia.Structure.SAP.SAPLoadCaseNonLinear lastLoadCase = null;
        public fensaNoAnalysisNonLinearStaged() : base(ggGHConstants.ComponentPrefix + CommandName, "NLSt", "NonLinear Staged Load Cases allow navigation to intemediate load states", ggGHConstants.Category, ggGHConstants.SubCategory + CommandHelp)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Load Case Name", GH_ParamAccess.item);
            // The enum names are shown in the description and attached as named values, so integer
            // 2 (the default) maps to the third declared SAPGeometricNonLinearity member.
            string[] nls = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPGeometricNonLinearity));
            pManager.AddIntegerParameter("Geometric", "G", "Level of Geometric NonLinearity.\nChoices:" + ggGHBasic.createOptionString(nls), GH_ParamAccess.item, 2);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, nls);

            pManager.AddGenericParameter("Initial Condition", "IC", "Initial Condition", GH_ParamAccess.item);
            // When false, a missing initial condition leaves the case with a null initial case
            // instead of the prior one.
            pManager.AddBooleanParameter("Use Prior Case", "P", "Initial Condition defaults to prior Load Case when not provided", GH_ParamAccess.item, false);

            pManager.AddGenericParameter("NL Solution Parameters", "NLP", "NonLinear Solution Parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("Target Force", "TF", "Target Force", GH_ParamAccess.item);
            string[] unloads = Enum.GetNames(typeof(SAPHingeUnloading));
            pManager.AddIntegerParameter("Hinge Unloading", "H", "Hinge Unloading at start of Load Case.\nChoices:" + ggGHBasic.createOptionString(unloads), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[6] as Grasshopper.Kernel.Parameters.Param_Integer, unloads);
            pManager.AddGenericParameter("Mass Source", "M", "Mass Source", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Stage", "LS", "Construction Stage: a series of Load Cases with Staged Construction.", GH_ParamAccess.list);
            // Results Saved uses the ResultsSaved enum nested in SAPLoadCaseStagedConstruction.
            // Index 9 defaults to 0, which is its first member.
            string[] rss = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadCaseStagedConstruction.ResultsSaved));
            pManager.AddIntegerParameter("Results Saved", "RS", "Results Saved\nChoices:"+ggGHBasic.createOptionString(rss), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[9] as Grasshopper.Kernel.Parameters.Param_Integer, rss);
            pManager.AddBooleanParameter("Modal", "M", "Eigenvectors are used to save time when calculating deformations", GH_ParamAccess.item, true);
            // Indices 1, 2, 4, 5, 6 and 7 are optional. Index 3, 9 and 10 have defaults. Name (0)
            // and the stage list (8) decide whether a case is made.
            pManager[1].Optional = pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Non Linear Load Case", "NLLC", "Non Linear Load Case", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            SAPGeometricNonLinearity geom = SAPGeometricNonLinearity.PDeltaLargeDisp;
            int i = 0;
            // If no geometric value can be read the solve stops. Its default of 2 normally
            // supplies one.
            if (!DA.GetData(1, ref i))
                return;
            try
            {
                geom = (SAPGeometricNonLinearity)i;
            }
            catch
            {
            }
            int initialResultCase = 0;
            ZenviNia.Structure.SAP.SAPLoadCaseNonLinear initialCase = null;
            GH_AnalysisCaseNL ghIC = null;
            bool bUsePrior = false;
            // A connected initial condition always takes priority and is cast to
            // SAPLoadCaseNonLinear. The prior case is used only when input 2 gives nothing.
            if (DA.GetData(2, ref ghIC))
                initialCase = (ZenviNia.Structure.SAP.SAPLoadCaseNonLinear)ghIC.Value;
            else if (DA.GetData(3, ref bUsePrior) && bUsePrior)
                initialCase = this.lastLoadCase;
            ZenviNia.Structure.SAP.SAPNonLinearSolutionOptions solOpt = null;
            GH_NonLinearSolutionOptions solOptions = null;
            if (DA.GetData(4, ref solOptions))
                solOpt = solOptions.Value;
            ZenviNia.Structure.SAP.SAPTargetForceOptions targetForce = null;
            GH_TargetForceOptions targetF = null;
            if (DA.GetData(5, ref targetF))
                targetForce = targetF.Value;
            
            SAPHingeUnloading unld = SAPHingeUnloading.UnloadEntire;
            // The variable i is reused here. If input 6 is absent, unld stays UnloadEntire rather
            // than whatever value index 0 names.
            if (DA.GetData(6, ref i))
            {
                try
                {
                    unld = (SAPHingeUnloading)i;
                }
                catch
                {
                }
            }
            GH_MassSource gh_source = null;
            ZenviNia.Structure.SAP.SAPMassSource massSource = null;
            if (DA.GetData(7, ref gh_source))
                massSource = gh_source.Value;

            List<GH_SAPStructStage> pStages = new List<GH_SAPStructStage>();
            // The Results Saved integer is read into initialResultCase and cast to ResultsSaved
            // when the case is built. If nothing is read it stays 0.
            DA.GetData(9, ref initialResultCase);
            bool modal = true;
            DA.GetData(10, ref modal);
            // Without a stage list nothing is output or allocated, and lastLoadCase keeps the case
            // from the earlier iteration.
            if (DA.GetDataList(8, pStages))
            {
                List<ZenviNia.Structure.SAP.SAPStage> stages = new List<ZenviNia.Structure.SAP.SAPStage>();
                stages = pStages.ConvertAll(x => x.Value);
                SAPLoadCaseStagedConstruction lc = new SAPLoadCaseStagedConstruction(name, geom, initialCase, solOpt, targetForce, unld, massSource, stages, (SAPLoadCaseStagedConstruction.ResultsSaved)initialResultCase, modal);
                // The new case is stored before output so that the next iteration can use it as
                // its prior case.
                lastLoadCase = lc;
                GH_AnalysisCaseNL ghlc = new GH_AnalysisCaseNL(lc as SAPLoadCaseNonLinear);
                DA.SetData(0, ghlc);
                // The case is allocated and its ID recorded so that ClearData can release it.
                pelnoVan.allocateAnalysisCase(lc);
                mExistData.Add(lc.ID);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{b57d4921-9480-44e0-84e2-709b11ffc924}"); } }
        protected override Bitmap Icon { get { return Resources.thq; } }
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseAnalysisCase(mExistData[i]);
            mExistData.Clear();
            // Resetting lastLoadCase stops a new solve from chaining onto a case whose ID has just
            // been released.
            lastLoadCase = null;
            base.ClearData();
        }
    }
}
