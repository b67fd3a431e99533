/*
 * A Grasshopper component, hidden from the tabs by its Exposure, builds a SAPLoadCaseStatic from a
 * name, a list of load patterns and an optional list of factors. Patterns and factors are paired
 * by index, and any pattern without a matching factor gets 1. The case is wrapped as a
 * GH_AnalysisCase, allocated through pelnoVan and its ID kept in mExistData. ClearData releases
 * every recorded ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Properties;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public partial class fensaNoLoadCaseStatic_OBSOLETE : ggGHComp
    {
        private const string CommandName = nameof(fensaNoLoadCaseStatic_OBSOLETE);
        private const string CommandDescription = nameof(CommandDescription);
        private const string CommandHelp = nameof(CommandHelp);
        public fensaNoLoadCaseStatic_OBSOLETE() : base(ggGHConstants.ComponentPrefix + CommandName, "LSt", CommandDescription, ggGHConstants.Category, ggGHConstants.SubCategory + CommandHelp) { }
        /// <summary>
        /// GH_Exposure.hidden keeps the component out of the toolbar tabs. It still loads under its
        /// ComponentGuid.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Load Case Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Patterns", "P", "Load Patterns", GH_ParamAccess.list);
            pManager.AddNumberParameter("Factor", "F", "Factor to apply to Load Pattern.  Default is 1.0.  Equal in length to the number of Load Patterns.  Can be null if factors all 1.0", GH_ParamAccess.list);
            // Only the factor list is optional, and a missing list means every pattern gets factor
            // 1.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case", "LC", "Load Case", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            List<GH_LoadCase> patterns = new List<GH_LoadCase>();
            if (!DA.GetDataList(1, patterns))
                return;
            List<double> factors = new List<double>();
            // The result is ignored, so factors stays empty when input 2 is missing.
            DA.GetDataList(2, factors);

            List<SAPLoadPattern> lps = new List<SAPLoadPattern>(patterns.Count);
            List<double> fs = new List<double>(patterns.Count);
            // The pattern list sets the count. For example, with 3 patterns and factors [2.0], fs
            // becomes [2.0, 1, 1]. Factors beyond the pattern count are never read.
            for (int i = 0; i < patterns.Count; i++)
            {
                lps.Add(patterns[i].Value);
                if (i < factors.Count)
                    fs.Add(factors[i]);
                else
                    fs.Add(1);
            }
            // The parallel lists lps and fs have equal length, and fs[i] is the factor for lps[i].
            ZenviNia.Structure.SAP.SAPLoadCase lc = new ZenviNia.Structure.SAP.SAPLoadCaseStatic(name, lps, fs);
            GH_AnalysisCase ghlc = new GH_AnalysisCase(lc as SAPLoadCase);
            DA.SetData(0, ghlc);

            // The case is allocated and its ID recorded so that ClearData can release it.
            pelnoVan.allocateAnalysisCase(lc);
            mExistData.Add(lc.ID);
        }
        public override Guid ComponentGuid { get { return new Guid("{68f17146-01a7-46a3-b78a-384df8f994aa}"); } }
        protected override Bitmap Icon { get { return Resources.thq; } }
        public override void ClearData()
        {
            // All recorded IDs are released, then the list is cleared so that none is released
            // twice.
            foreach (int id in mExistData)
                pelnoVan.releaseAnalysisCase(id);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
