/*
 * Builds a power spectral density load case as a Grasshopper component and registers it in a
 * shared store. SolveInstance reads the case name, an optional case whose name it copies, the
 * applied loads, the damping inputs and the frequency options, then wraps a new SAPLoadCasePSD for
 * output. Each built case is allocated in pelnoVan and its ID is kept in mExistData. ClearData
 * later releases every kept ID, so each allocation lasts until the component's data is cleared.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component to create <see cref="SAPLoadCasePSD"/>.
    /// </summary>
    public class fensaNoAnalysisPSD : ggGHComp
    {
        /// <summary>
        /// The base constructor takes the tab, the type and PSD load-case strings, and the shared
        /// category and subcategory.
        /// </summary>
        public fensaNoAnalysisPSD() : base(ggConstStrings.ProjectTabNameSAP, ggConstStrings.MethodType, ggConstStrings.LoadCasePSD, ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ggConstStrings.AnalysisCaseName, ggConstStrings.Name, ggConstStrings.AnalysisCaseName, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggConstStrings.ReplaceLike, ggConstStrings.some_description, ggConstStrings.AnalysisCaseParam, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggConstStrings.AppliedLoading_Help, ggConstStrings.AppliedLoadingNickName, ggConstStrings.Description_AppliedLoading, GH_ParamAccess.list);
            pManager.AddNumberParameter(ggConstStrings.SpectrumAngle, ggConstStrings.SpectrumAngleNickName, ggConstStrings.AngleToRotate, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(ggConstStrings.constantDamping, ggConstStrings.constantDampingNickName, ggConstStrings.FrequencyDependentDampingOverwriteAllHelp, GH_ParamAccess.item, 0.05);
            pManager.AddGenericParameter(ggConstStrings.FreqDependentDampingName, ggConstStrings.FreqDependentDampingNickName, ggConstStrings.FrequencyDependentDampingOverwriteAll, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggConstStrings.directCombRules, ggConstStrings.directCombRulesNickName, ggConstStrings.directCombRulesHelp, GH_ParamAccess.item);
            (pManager[2] as Param_GenericObject).DataMapping = GH_DataMapping.Flatten;
            // The name and the constant damping are not marked optional. Constant damping still
            // has its 0.05 default, so only a missing name stops the solve.
            pManager[1].Optional = (pManager[2].Optional = (pManager[3].Optional = (pManager[5].Optional = (pManager[6].Optional = true))));
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggConstStrings.AnalysisCaseName, ggConstStrings.AnalysisCaseNickName, ggConstStrings.Description_AnalysisCase, GH_ParamAccess.item);
        }
        /// <summary>
        /// Every input is read by its registered name rather than its index, so these reads depend
        /// on the names used in RegisterInputParams.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            string existing = "";
            GH_AnalysisCase replaceLike = null;
            // Without a name nothing is built, output or allocated for this iteration.
            if (DA.GetData(ggConstStrings.AnalysisCaseName, ref name))
            {
                // Only the name of the connected case is kept, and it is passed to the constructor
                // as existing. With nothing connected, existing stays the empty string.
                if (DA.GetData(ggConstStrings.ReplaceLike, ref replaceLike))
                    existing = replaceLike.Value.Name;
                List<GH_PSDAppliedLoading> appLoadGH = new List<GH_PSDAppliedLoading>();
                List<SAPResponseAnalysisAppliedLoad> appliedLoad = new List<SAPResponseAnalysisAppliedLoad>();
                // Items in the flattened list are unwrapped to their
                // SAPResponseAnalysisAppliedLoad values. If nothing is connected, the empty list
                // is passed on.
                if (DA.GetDataList(ggConstStrings.AppliedLoading_Help, appLoadGH))
                    appliedLoad = appLoadGH.ConvertAll<SAPResponseAnalysisAppliedLoad>(a => a.Value);
                double angle = 0;
                DA.GetData(ggConstStrings.SpectrumAngle, ref angle);
                double damping = 0.05;
                DA.GetData(ggConstStrings.constantDamping, ref damping);
                SAPResponseAnalysisDamping faDamping = null;
                GH_DampingData fad = new GH_DampingData();
                // A connected frequency-dependent damping object wins outright, and the angle and
                // constant damping inputs are then unused. With neither connected, the defaults
                // give SAPResponseAnalysisConstantDamping(0, 0.05).
                if (DA.GetData(ggConstStrings.FreqDependentDampingName, ref fad))
                    faDamping = fad.Value;
                else
                    faDamping = new SAPResponseAnalysisConstantDamping(angle, damping);
                SAPResponseAnalysisFrequencyData frequencyAnalysis = null;
                GH_FrequencyOptions freq = new GH_FrequencyOptions();
                // When no frequency options are connected, frequencyAnalysis stays null and null
                // is what the constructor receives.
                if (DA.GetData(ggConstStrings.directCombRules, ref freq))
                    frequencyAnalysis = freq.Value;

                SAPLoadCasePSD lc = new SAPLoadCasePSD(name, frequencyAnalysis, faDamping, existing, appliedLoad);
                DA.SetData(0, new GH_AnalysisCase(lc));
                // Allocation happens after the output is set. The ID is recorded so ClearData can
                // release this exact case, and each successful iteration adds one ID.
                pelnoVan.allocateAnalysisCase(lc);
                mExistData.Add(lc.ID);
            }
        }
        public override Guid ComponentGuid => new Guid(ggConstStrings.GUID_SAPPSDLC);
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.thq;
        /// <summary>
        /// Every ID gathered since the last clear is released before the list is emptied. Clearing
        /// the list first would lose the keys, and those cases would never be released.
        /// </summary>
        public override void ClearData()
        {
            for (int iI = 0; iI < mExistData.Count; iI++)
            {
                int key = mExistData[iI];
                pelnoVan.releaseAnalysisCase(key);
            }
            mExistData.Clear();
            base.ClearData();
        }
    }
}
