/*
 * Builds a moving-load analysis case from a name, a list of applied moving loads and a list of
 * multipliers, and outputs it wrapped in a GH_AnalysisCase. The applied loads arrive as
 * GH_MovingLoadCaseAppliedLoad items, the output type of fensaNoLoadCaseMovingAppliedLoad. Each
 * case built in SolveInstance is passed to pelnoVan.allocateAnalysisCase and its ID kept in
 * mExistData. ClearData hands every stored ID back through releaseAnalysisCase before the base
 * data is cleared.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoLoadCaseMoving : ggGHComp
    {
        public fensaNoLoadCaseMoving() : base("SAP Moving Loads", "SAP Moving", "Creates SAP Moving Loads", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Properties.ARemainder.cht, Properties.ARemainder.bqk, Properties.ARemainder.cht, GH_ParamAccess.item);
            pManager.AddGenericParameter(Properties.ARemainder.cho, Properties.ARemainder.cij, Properties.ARemainder.chy, GH_ParamAccess.list);
            pManager.AddNumberParameter(Properties.ARemainder.cik, Properties.ARemainder.bjd, Properties.ARemainder.bje, GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Properties.ARemainder.bjd, Properties.ARemainder.bje, Properties.ARemainder.bjd, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            if (!DA.GetData(0, ref name))
                return;
            System.Collections.Generic.List<GH_MovingLoadCaseAppliedLoad> ghappliedLoads = new List<GH_MovingLoadCaseAppliedLoad>();
            System.Collections.Generic.List<double> multipliers = new List<double>();
            // The && short-circuits: if the load list cannot be read, the multipliers are never
            // fetched, and a failure of either leaves the output empty. Both lists are passed on
            // as they are, with no check here that their lengths match.
            bool found = DA.GetDataList(1, ghappliedLoads) && DA.GetDataList(2, multipliers);
            if (!found)
                return;
            ZenviNia.Structure.SAP.SAPLoadCaseMoving lcMov = new ZenviNia.Structure.SAP.SAPLoadCaseMoving(name, ghappliedLoads.ConvertAll(a => a.Value), multipliers);
            DA.SetData(0, new GH_AnalysisCase(lcMov));
            pelnoVan.allocateAnalysisCase(lcMov);
            mExistData.Add(lcMov.ID);
        }
        public override Guid ComponentGuid => new Guid(Properties.ARemainder.chw);
        protected override System.Drawing.Bitmap Icon => Properties.Resources._5e2f9886_e1a3_4357_90df_b72ac5f11e77;
        public override void ClearData()
        {
            // Releases each ID recorded since the last clear; the list is emptied only after the
            // loop, so no ID is dropped before it is released.
            foreach (int x in mExistData)
                pelnoVan.releaseAnalysisCase(x);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
