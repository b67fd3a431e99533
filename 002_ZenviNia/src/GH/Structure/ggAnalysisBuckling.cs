/*
 * Builds a SAP buckling load case from a name, mode count, convergence tolerance, optional
 * previous case and a list of load patterns with optional scale factors, then outputs it as a
 * GH_AnalysisCase. Load patterns and scale factors are paired by index, and any pattern without a
 * scale gets a factor of 1. Each built case is allocated through pelnoVan and its ID kept in
 * mExistData, so ClearData can release it on the next recompute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO;
using static ggGHConstants;

namespace ZenviNia.GH.Structure
{
    public class ggAnalysisBuckling : ggGHComp
    {
        public ggAnalysisBuckling() : base(ggGHConstants.ComponentPrefix + "Buckling Case", "BC", "Define SAP Buckling Analysis Case", ggGHConstants.Category, ggGHConstants.SubCategory + "Analysis") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Modes", "MCt", "Number of modes", GH_ParamAccess.item, 5);
            pManager.AddNumberParameter("Convergence", "EC", "Convergence Tolerance", GH_ParamAccess.item, 1E-9);
            pManager.AddGenericParameter("Previous Case", "CPre", "Previous Case (LINEAR STATIC)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Patterns", "LPs", "Load Patterns", GH_ParamAccess.list);
            pManager.AddNumberParameter("Scale Factors", "SFs", "Scale Factors", GH_ParamAccess.list);
            pManager[3].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Buckling Case", "LC", "Buckling Case", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            // The name, mode count, tolerance and load pattern list are all required; if any of
            // them yields no data the method returns before anything is allocated.
            if (!DA.GetData(0, ref name))
                return;
            int i = 5;
            if (!DA.GetData(1, ref i))
                return;
            double t = 1E-9;
            if (!DA.GetData(2, ref t))
                return;
            GH_AnalysisCase prevcase = null;
            SAPLoadCase prev = null;
            if (DA.GetData(3, ref prevcase))
                prev = (SAPLoadCase)prevcase.Value;
            List<GH_LoadCase> lcs = new List<GH_LoadCase>();
            if (!DA.GetDataList(4, lcs))
                return;
            List<double> scales = new List<double>();
            DA.GetDataList(5, scales);
            List<SAPLoadPattern> lpats = new List<SAPLoadPattern>(lcs.Count);
            List<double> l = new List<double>(lcs.Count);
            // Each pattern takes the scale at the same index, or 1 when the scale list is shorter.
            // For example, three patterns with scales [2] give factors [2, 1, 1], and scales
            // beyond the pattern count are ignored.
            for (int j = 0; j < lcs.Count; ++j)
            {
                lpats.Add(lcs[j].Value);
                if (j < scales.Count)
                    l.Add(scales[j]);
                else
                    l.Add(1);
            }
            SAPLoadCaseBuckling bc = new SAPLoadCaseBuckling(name, lpats, l, i, t,prev);
            DA.SetData(0, new GH_AnalysisCase(bc));
            // Allocation and ID recording mirror ClearData, which releases each recorded ID and
            // then empties the list.
            pelnoVan.allocateAnalysisCase(bc);
            mExistData.Add(bc.ID);
        }
        public override Guid ComponentGuid => new Guid("2017ABDF-56E8-41BC-83A8-10FE90415DC5");
        protected override Bitmap Icon => Properties.Resources.thq;
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; ++i)
            {
                int id = mExistData[i];
                pelnoVan.releaseAnalysisCase(id);
            }
            mExistData.Clear();
            base.ClearData();
        }
    }
}
