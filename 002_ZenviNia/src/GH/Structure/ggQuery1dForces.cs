/*
 * Grasshopper component that turns a list of 1d structural elements and a list of load aggregates
 * into force result extracts. SolveInstance reads the elements first and the aggregates second. If
 * either read fails it stops without setting any output. It then reads two flags into a
 * Results1DOption, collects the element IDs once, and calls pelnoVan.createResultForces1d once per
 * aggregate with all of those IDs, so each aggregate yields one GH_ResultsExtract.
 */
using ZenviNia.Properties;
using ZenviNia.Structure;
using ZenviNia.Structure.Results;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.Structure
{
    public class ggQuery1dForces : GH_Component
    {
        public ggQuery1dForces() : base(nameof(ggQuery1dForces).Substring(5) + " 0" + ".19711", nameof(GH_ResultsExtract) + " For 1d", "Queries the slurry of analysis results in sap to determine forces for 1d elements", ggGHConstants.Category, nameof(ggQuery1dForces).Substring(5))
        {   }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams( GH_InputParamManager pManager ) {
            pManager.AddGenericParameter("Element1d for which results need to be queried", "Elements", "Element1d for which results need to be queried", GH_ParamAccess.list);
      // Graft mapping puts each incoming element in its own branch, so with list access each solve
      // receives a single element.
      pManager[0].DataMapping = GH_DataMapping.Graft;
      pManager.AddGenericParameter("Location to which results need to be collected", "Location", "Location to which results need to be collected", GH_ParamAccess.list);
      pManager.AddBooleanParameter("True if internal results are required", "Internal", "True if internal results are required", GH_ParamAccess.item, false);
      pManager.AddBooleanParameter("True if force results are required", "Forces", "True if force results are required", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("analysis results for the elements", "Results", "analysis results for the elements", GH_ParamAccess.item);
    }
        protected override void SolveInstance( IGH_DataAccess DA ) {
            List<GH_StructBeam> structure1dGoos = new List<GH_StructBeam>();
            if (DA.GetDataList<GH_StructBeam>(0, structure1dGoos)) {
                List<GH_LoadAggregate> loadaggregates = new List<GH_LoadAggregate>();
                if(DA.GetDataList<GH_LoadAggregate>(1, loadaggregates)) {
                    bool internalResults = false;
                    bool intermediate = false;
                    DA.GetData<bool>(2, ref internalResults);
                    // The third input goes into the option constructor and the fourth is written
                    // to mIntermediate afterwards; both stay false when left unset.
                    Results1DOption opt = new Results1DOption(internalResults);
                    DA.GetData<bool>(3, ref intermediate);
                    opt.mIntermediate = intermediate;
                    List<int> ids = structure1dGoos.ConvertAll(x => x.Value.ID);
                    // The is GH_LoadCaseCombo test passes whether the aggregate is a combination
                    // rather than a plain case; for two aggregates and three elements this gives
                    // two extracts, each built from the same three IDs.
                    List<GH_ResultsExtract> op = loadaggregates.ConvertAll(x => new GH_ResultsExtract(pelnoVan.createResultForces1d(ids, x.Value.ID, opt, x is GH_LoadCaseCombo)));
                    DA.SetDataList(0, op);
                }
            }
        }
        public override bool Write(GH_IWriter writer) {
    return base.Write(writer);
  }
        /// <summary>
        /// Fixed identifier by which saved definitions find this component, so changing it detaches
        /// files that already use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b1d07496-421c-49a1-964c-9d34a9b2fd47");
        protected override System.Drawing.Bitmap Icon =>
    Resources.tgw;
  }
}
