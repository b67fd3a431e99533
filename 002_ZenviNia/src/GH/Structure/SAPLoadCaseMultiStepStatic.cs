/*
 * Two Grasshopper components build multi-step static load cases. fensaNoMultiStepStaticLoadApplied
 * packs a load pattern ID, factor, step range, extrapolate step and extrapolation option into a
 * GH_PatternAndFactorMultiStep. fensaNoLoadCaseMultiStepStatic takes a list of those, unwraps them
 * into a SAPLoadCaseMultiStepStatic and can link an initial case by name. Each case it builds is
 * registered with pelnoVan.allocateAnalysisCase and its ID is kept in mExistData, so ClearData can
 * release every one before the next solve.
 */
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;
using ZenviNia.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public partial class fensaNoLoadCaseMultiStepStatic : ggGHComp
    {
        /// <summary>
        /// The component name is ComponentPrefix plus the class name produced by nameof. The other
        /// two constants just hold their own identifiers as text.
        /// </summary>
        private const string CommandName = nameof(fensaNoLoadCaseMultiStepStatic);
        private const string CommandDescription = nameof(CommandDescription);
        private const string CommandHelp = nameof(CommandHelp);
        /// <summary>
        /// The base constructor takes the name, the nickname "LCMS", the description, the category,
        /// and the subcategory with the CommandHelp text appended.
        /// </summary>
        public fensaNoLoadCaseMultiStepStatic() : base(ggGHConstants.ComponentPrefix + CommandName, "LCMS", CommandDescription, ggGHConstants.Category, ggGHConstants.SubCategory + CommandHelp)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Load Case Name", GH_ParamAccess.item);

            pManager.AddGenericParameter("Patterns", "P", "Patterns with factors to apply in each step", GH_ParamAccess.list);
            pManager.AddGenericParameter("Initial Condition", "IC", "Optional Initial Condition.\nIf not provided, a zero condition is assumed", GH_ParamAccess.item);
            // Only index 2, the initial condition, may be left unconnected. Name and patterns are
            // required, and a missing one stops SolveInstance.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case", "LC", "Load Case", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            // With no name the solve ends here, so nothing is output or allocated for this
            // iteration.
            if (!DA.GetData(0, ref name))
                return;

            List<GH_PatternAndFactorMultiStep> patterns = new List<GH_PatternAndFactorMultiStep>();
            // A missing pattern list also ends the solve before any case is created.
            if(!DA.GetDataList(1, patterns))
                return;

            // ConvertAll unwraps each wrapper to its Value and keeps the input order, so the case
            // receives the plain step objects.
            ZenviNia.Structure.SAP.SAPLoadCaseMultiStepStatic lc = new ZenviNia.Structure.SAP.SAPLoadCaseMultiStepStatic(name, patterns.ConvertAll(x => x.Value));

            GH_AnalysisCaseNL ic = null;
            // Only the initial case's Name is stored, so the link is by name rather than by
            // object. When input 2 is absent, InitialCase is left as the constructor set it.
            if (DA.GetData(2, ref ic))
                lc.InitialCase = ic.Value.Name;

            // The case is wrapped as the base SAPLoadCase, so downstream components receive a
            // general GH_AnalysisCase.
            GH_AnalysisCase ghlc = new GH_AnalysisCase(lc as SAPLoadCase);
            DA.SetData(0, ghlc);

            // Each successful iteration allocates one case and records its ID. ClearData later
            // releases exactly these IDs.
            pelnoVan.allocateAnalysisCase(lc);
            mExistData.Add(lc.ID);
        }
        public override Guid ComponentGuid { get { return new Guid("{57f74e8d-7ce6-40b7-aeac-9cad9a7ae222}"); } }
        protected override Bitmap Icon { get { return Resources.thq; } }
        public override void ClearData()
        {
            // Every case allocated since the last clear is released. The list is then emptied so
            // no ID is released twice.
            foreach(int id in mExistData)
                pelnoVan.releaseAnalysisCase(id);
            mExistData.Clear();
            base.ClearData();
        }
    }

    public partial class fensaNoMultiStepStaticLoadApplied : ggGHComp
    {
        private const string CommandName = nameof(fensaNoMultiStepStaticLoadApplied);
        private const string CommandDescription = nameof(CommandDescription);
        private const string CommandHelp = nameof(CommandHelp);
        public fensaNoMultiStepStaticLoadApplied() : base(ggGHConstants.ComponentPrefix + CommandName, "LS", CommandDescription, ggGHConstants.Category, ggGHConstants.SubCategory + CommandHelp)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Pattern", "LP", "Load Pattern", GH_ParamAccess.item);
            pManager.AddNumberParameter("Factor", "F", "Factor to apply to Load Pattern.  Default is 1.0", GH_ParamAccess.item, 1.0);
            pManager.AddIntegerParameter("Step Number", "SN", "Step number for LoadCase, SAP_Max_NonLinear_Steps is the maximum", GH_ParamAccess.item);
            pManager.AddIntegerParameter("End Step", "ES", "Ending Step for LoadCase, SAP_Max_NonLinear_Steps is the maximum.  Used with Extrapolation", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Extrapolate Step", "X", "Extrapolate Step", GH_ParamAccess.item, 1);
            // The Extrapolate enum names supply both the description text and the named values on
            // input 5, so integer choices follow the enum's declared order.
            string[] exts = Enum.GetNames(typeof(PatternAndFactorMultiStep.Extrapolate));
            pManager.AddIntegerParameter("Extrapolation", "E", "Option to extrapolate load Pattern\nNone: 0 Interpolate, 1 Extrapolate\nEnd: 0 Extrapolate, 1 Constant\nChoices:" + ggGHBasic.createOptionString(exts), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[5] as Grasshopper.Kernel.Parameters.Param_Integer, exts);
            // Step Number and End Step are optional, and SolveInstance substitutes -1 for each
            // when absent.
            pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Step", "LS", "Load Step", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LoadCase glc = null;
            if (DA.GetData(0, ref glc))
            {
                double dFactor = 1.0;
                // If no factor is read, the factor falls back to 1.0, matching the input's
                // default.
                if (!DA.GetData(1, ref dFactor))
                    dFactor = 1.0;
                int initial = -1, final = -1;
                int extrap = -1;
                if (!DA.GetData(2, ref initial))
                    initial = -1;
                // End step becomes -1 whenever the start step is missing or negative. For example,
                // no start with end 5 gives initial -1 and final -1.
                if (!DA.GetData(3, ref final) || initial < 0)
                    final = -1;
                // The result is ignored, so extrap keeps -1 if nothing is read. Input 4 normally
                // supplies its default of 1.
                DA.GetData(4, ref extrap);
                PatternAndFactorMultiStep.Extrapolate ex = PatternAndFactorMultiStep.Extrapolate.None;
                int i = 0;
                // The integer is cast directly to Extrapolate. With no value read, ex stays None.
                if (DA.GetData(5, ref i))
                {
                    try
                    {
                        ex = (PatternAndFactorMultiStep.Extrapolate)i;
                    }
                    catch
                    {
                    }
                }

                // The pattern is passed by glc.ID, not by object, together with the factor, step
                // range, extrapolate step and option, in that order.
                GH_PatternAndFactorMultiStep ls = new GH_PatternAndFactorMultiStep(new PatternAndFactorMultiStep(glc.ID, dFactor, initial, final, extrap, ex));
                DA.SetData(0, ls);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{785662c3-7b3e-4a3f-8e96-ee8ce578212c}"); } }
        protected override Bitmap Icon { get { return Resources.thq; } }
    }

}
