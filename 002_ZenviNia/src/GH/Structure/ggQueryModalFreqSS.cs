/*
 * Builds the same modal-frequency results query as the visible query component: one analysis case
 * comes in, and one GH_ResultsExtract wrapping a ResultsExtractModalFreq goes out. It differs only
 * in carrying its own component GUID and in being hidden from the toolbar panels.
 */
using Grasshopper.Kernel;
using System;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggQueryModalFreqSS : GH_Component
    {
        public ggQueryModalFreqSS()
          : base(ggGHConstants.ComponentPrefix + "Modal Freq Query SS", "Freq Query SS", "Modal Freq Query SS", ggGHConstants.Category, ggGHConstants.SubCategoryResults)
        { }
        public override GH_Exposure Exposure => GH_Exposure.obscure | GH_Exposure.hidden;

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
            // When GetData fails, the block is skipped and the output stays empty, which matches
            // the early return used by the visible variant.
            if (DA.GetData(0, ref ghc))
            {
                // The `as` cast yields null rather than throwing when the wrapped value is not a
                // SAPLoadCase, and that value goes straight to the extractor.
                ResultsExtractModalFreq r = new ResultsExtractModalFreq(ghc.Value as SAPLoadCase);
                DA.SetData(0, new GH_ResultsExtract(r));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Saved definitions that use this hidden component find it by this GUID, so it must stay
        /// unchanged and differ from the visible query's GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("f8134fdb-8e56-44ce-959c-c19ceb5f4690");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.tgw;
    }
}
