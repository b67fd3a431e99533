/*
 * Builds per-shell strain component result sets for one load case or combination. Five constructor
 * flags enable one ResultSet2dElements each for the 11, 22 and 12 components and the 13 and 23
 * shears, labelled sVpe11 to sVpe23. ExtractResults selects the case for output and creates the
 * enabled sets. Then, for each shell id, it reads strains through ResultsExtractAreaStrain.Extract
 * and appends that shell's value list and node-id list to every enabled set, tracking running
 * extremes. mOption chooses the top or bottom face and whether values become absolute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;
using Rhino.Geometry;
using ZenviNia.Structure;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dProjectStrain : ResultsExtract2d
    {
        /// <summary>
        /// Each flag enables one result set: m_11, m_22 and m_12 for the face strain lists, and
        /// m_13 and m_23 for the lists mG13Avg and mG23Avg.
        /// </summary>
        internal bool m_11, m_22, m_12, m_13, m_23;
        /// <summary>
        /// Leaves all five flags false, so ExtractResults creates and fills no set.
        /// </summary>
        public ResultsExtract2dProjectStrain() : base() { }
        /// <summary>
        /// The g12, g13 and g23 arguments map to m_12, m_13 and m_23; the base receives the element
        /// ids, case, options, combo flag and model.
        /// </summary>
        public ResultsExtract2dProjectStrain(List<int> elements, int resultcase, bool e11, bool e22, bool g12, bool g13, bool g23, Results2DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, opt, combo, mb)
        {
            m_11 = e11;
            m_22 = e22;
            m_12 = g12;
            m_13 = g13;
            m_23 = g23;
        }
        /// <summary>
        /// Returns null; this class's results come from the list-returning ExtractResults.
        /// </summary>
        internal override object extractResults(CSiAPIv1.cSapModel model, string sDir, string sDescrip)
        {
            return null;
        }
        internal override List<object> ExtractResults(cSapModel model, string sDir, string sDescrip)
        {
            List<object> objs = new List<object>();
            List<Point3d> pts = new List<Point3d>();
            string sUnits = "";
            // The ref string filled here labels every set; reassigning sUnits later in the loop
            // leaves the sets already built unchanged.
            setCaseSelectedReturnFalse(model, ref sUnits);
            ResultSet2dElements E11 = null, E22 = null, G12 = null, V13 = null, V23 = null;
            if (m_11)
            {
                // Sets enter objs in the order E11, E22, G12, V13, V23, skipping disabled ones;
                // with only m_12 and m_23 on, the list holds G12 then V23.
                E11 = new ResultSet2dElements(ids, sUnits, sVpe11, sStrainUnit);
                objs.Add(E11);
            }
            if (m_22)
            {
                E22 = new ResultSet2dElements(ids, sUnits, sVpe22 , sStrainUnit);
                objs.Add(E22);
            }
            if (m_12)
            {
                G12 = new ResultSet2dElements(ids, sUnits, sVpe12, sStrainUnit);
                objs.Add(G12);
            }
            if (m_13)
            {
                V13 = new ResultSet2dElements(ids, sUnits, sVpe13, sStrainUnit);
                objs.Add(V13);
            }
            if(m_23)
            {
                V23 = new ResultSet2dElements(ids, sUnits, sVpe23, sStrainUnit);
                objs.Add(V23);
            }
            // Shell ids with no area entry are logged and skipped, leaving no entry in mResults or
            // mNodes, so those lists can be shorter than ids.
            foreach (int id in ids)
            {
                ZenviNia.Structure.SAP.SAPArea area = mModel.mData.mSAPAreas[id];
                if (area == null)
                {
                    valleBex.printMessage("Result2DElementShell - area is null: " + id);
                    continue;
                }
                // The sUnits passed here is the setCaseSelectedReturnFalse value until a shell
                // yields data, and after that the last successful shell's mResultCase.
                ResultsExtractAreaStrain pj = ResultsExtractAreaStrain.Extract(model, mModel, area, sUnits);
                if (pj != null)
                {
                    int iCount = pj.mE11Top.Count;
                    sUnits = pj.mResultCase;
                    // The same node-id list object is added to every enabled set for this shell.
                    List<int> ptids = area.Nodes().ToList();
                    if (m_11)
                    {
                        List<double> vals = new List<double>();
                        // mTopSurface picks the top face strain lists; otherwise the bottom face
                        // values are taken.
                        if (mOption.mTopSurface)
                            vals = pj.mE11Top;
                        else
                            vals = pj.mE11Bot;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);

                        E11.mResults.Add(vals);
                        E11.mNodes.Add(ptids);
                        // vals.Max() and vals.Min() throw InvalidOperationException on an empty
                        // list, so each selected list must have values; mMax and mMin keep the
                        // extremes over all shells read so far.
                        E11.mMax = Math.Max(E11.mMax, vals.Max());
                        E11.mMin = Math.Min(E11.mMin, vals.Min());
                    }
                    if (m_22)
                    {
                        List<double> vals = new List<double>();
                        if (mOption.mTopSurface)
                            vals = pj.mE22Top;
                        else
                            vals = pj.mE22Bot;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);

                        E22.mResults.Add(vals);
                        E22.mNodes.Add(ptids);
                        E22.mMax = Math.Max(E22.mMax, vals.Max());
                        E22.mMin = Math.Min(E22.mMin, vals.Min());
                    }
                    if (m_12)
                    {
                        List<double> vals = new List<double>();
                        if (mOption.mTopSurface)
                            vals = pj.mG12Top;
                        else
                            vals = pj.mG12Bot;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);

                        G12.mResults.Add(vals);
                        G12.mNodes.Add(ptids);
                        G12.mMax = Math.Max(G12.mMax, vals.Max());
                        G12.mMin = Math.Min(G12.mMin, vals.Min());
                    }
                    // The 13 and 23 shears only have averaged lists, so mTopSurface has no
                    // effect on them.
                    if (m_13)
                    {
                        // Without mAbsoluteXYZ the extractor's list itself is stored in the set.
                        List<double> vals = pj.mG13Avg;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);
                        V13.mResults.Add(vals);
                        V13.mNodes.Add(ptids);
                        V13.mMax = Math.Max(V13.mMax, vals.Max());
                        V13.mMin = Math.Min(V13.mMin, vals.Min());

                    }
                    if (m_23)
                    {
                        List<double> vals = pj.mG23Avg;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);
                        V23.mResults.Add(vals);
                        V23.mNodes.Add(ptids);
                        V23.mMax = Math.Max(V23.mMax, vals.Max());
                        V23.mMin = Math.Min(V23.mMin, vals.Min());
                    }
                }
            }
            return objs;
        }
    }
}
