/*
 * Turns an analysis case arriving on the single input into a modal-frequency results query, and
 * puts that query on the single output wrapped for Grasshopper. On each solve the case is read
 * once. Its inner value is given to ResultsExtractModalFreq, and that extractor is packaged as a
 * GH_ResultsExtract for downstream components.
 */
using Grasshopper.Kernel;
using System;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggQueryModalFreq : GH_Component
    {
        public ggQueryModalFreq()
          : base(ggGHConstants.ComponentPrefix + "Modal Freq Query", "Freq Query", "Query Results for AnalysisCase", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Modal", "Modal", "Modal", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Results Query", "Query", "Results Query", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_AnalysisCase ghc = null;
            // GetData returns false when the input is empty or cannot be converted to
            // GH_AnalysisCase. Returning here leaves the output with no data for this iteration.
            if (!DA.GetData(0, ref ghc))
                return;
            ResultsExtractModalFreq r = new ResultsExtractModalFreq(ghc.Value as SAPLoadCase);
            DA.SetData(0, new GH_ResultsExtract(r));
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Saved Grasshopper definitions find this component by this GUID, so it must stay
        /// unchanged and distinct from the hidden variant's GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("557f554d-aa64-4907-99be-bb91ae89035a");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.tgw;
    }
}
