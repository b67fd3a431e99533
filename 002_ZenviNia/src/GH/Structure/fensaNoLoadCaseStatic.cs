/*
 * Creates a static analysis case and outputs it as a GH_AnalysisCase. It takes a name, a list of
 * load patterns with per-pattern scale factors, and an optional initial analysis case. The
 * patterns arrive as GH_LoadCase items, the same type the NBCC wind components in this folder
 * output. Each case built is registered with pelnoVan.allocateAnalysisCase and its ID stored in
 * mExistData. ClearData releases them all before clearing the base data.
 */
using System;

using Grasshopper.Kernel;

using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class fensaNoLoadCaseStatic : ggGHComp
    {
        public fensaNoLoadCaseStatic() : base("SAP Static Case", "SAP Static", "Create Static Analysis Case with Loading Patterns and Scale Factors", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources._5e2f9886_e1a3_4357_90df_b72ac5f11e77;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Properties.ARemainder.ajv, Properties.ARemainder.amk, Properties.ARemainder.ajv, GH_ParamAccess.item);
            pManager.AddGenericParameter(Properties.ARemainder.akh, Properties.ARemainder.akf, Properties.ARemainder.akh, GH_ParamAccess.list);
            pManager.AddNumberParameter(Properties.ARemainder.akg, Properties.ARemainder.aju, Properties.ARemainder.ajw, GH_ParamAccess.list);

            // Inputs 2 (factors) and 3 (initial case) are marked optional on the next line, so the
            // component solves with only a name and patterns.
            pManager.AddGenericParameter(Properties.ARemainder.apf, Properties.ARemainder.ame, Properties.ARemainder.apf, GH_ParamAccess.item);
            ((GH_ParamManager)pManager)[2].Optional = ((GH_ParamManager)pManager)[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Properties.ARemainder.apl, Properties.ARemainder.amd, Properties.ARemainder.apl, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            System.Collections.Generic.List<GH_LoadCase> GH_loads = new System.Collections.Generic.List<GH_LoadCase>();
            if (!DA.GetDataList(1, GH_loads))
                return;
            System.Collections.Generic.List<double> dbl = new System.Collections.Generic.List<double>();
            // found is not checked: a missing or empty factor list falls through to the default of
            // 1 in the loop below.
            bool found = DA.GetDataList(2, dbl);
            System.Collections.Generic.List<SAPLoadPattern> loads = new System.Collections.Generic.List<SAPLoadPattern>(GH_loads.Count);
            System.Collections.Generic.List<double> factors = new System.Collections.Generic.List<double>(GH_loads.Count);
            // Factors pair with patterns by index: a pattern with no matching factor gets 1, and
            // extra factors are dropped. Example: three patterns and factors [1.5] give [1.5, 1,
            // 1]; one pattern and [2, 3] give [2].
            for (int i = 0; i < GH_loads.Count; i++)
            {
                loads.Add(GH_loads[i].Value);
                if (i < dbl.Count)
                    factors.Add(dbl[i]);
                else
                    factors.Add(1);
            }
            GH_AnalysisCaseNL initial = null;
            SAPLoadCaseStatic sc = new SAPLoadCaseStatic(name, loads, factors);
            // Only the name of the initial case is stored, taken from the GH_AnalysisCaseNL's
            // Value; when input 3 is empty, InitialCase is not touched.
            if (DA.GetData(3, ref initial))
                sc.InitialCase = initial.Value.Name;
            GH_AnalysisCase obj = new GH_AnalysisCase(sc);
            DA.SetData(0, obj);
            pelnoVan.allocateAnalysisCase(sc);
            mExistData.Add(sc.ID);
        }
        public override Guid ComponentGuid => new Guid(Properties.ARemainder.cmv);
        public override void ClearData()
        {
            foreach (int x in mExistData)
                pelnoVan.releaseAnalysisCase(x);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
