/*
 * Builds per-node shell stress contour sets for up to five components of each selected area: S11,
 * S22, S12 and the transverse shears S13 and S23. Flags set at construction decide which sets
 * exist. ExtractResults creates the enabled sets in that fixed order. For each area, it reads
 * stresses through ResultsExtractAreaStress.Extract and appends to each enabled set the chosen
 * values, the area's node list and updated minimum and maximum. extractResults returns null.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.StructSections;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dProjectStress : ResultsExtract2d
    {
        /// <summary>
        /// Each flag enables one component set; a false flag leaves that set null, and no results
        /// are added to it.
        /// </summary>
        internal bool s11, s22, s12, s13, s23;
        public ResultsExtract2dProjectStress() : base() { }
        public ResultsExtract2dProjectStress(List<int> elements, int resultcase, bool s11, bool s22, bool s12, bool s13, bool s23, Results2DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, opt, combo, mb) { this.s11 = s11; this.s22 = s22; this.s12 = s12; this.s13 = s13; this.s23 = s23; }

        internal override object extractResults(cSapModel model, string comboName, string ext)
        {
            return null;
        }

        internal override List<object> ExtractResults(cSapModel model, string comboName, string ext)
        {
            // ret holds only the enabled sets, in the order S11, S22, S12, S13, S23. With only s11
            // and s13 set, ret[1] is the S13 set.
            List<object> ret = new List<object>();
            string unit1 = "";
            setCaseSelectedReturnFalse(model, ref unit1);
            ResultSet2dElements rTDir1 = null, rTDir2 = null, rIN12 = null, rT13 = null, rT23 = null;
            if (s11)
            {
                rTDir1 = new ResultSet2dElements(ids, unit1, "result project stress Component 1", ext + "Element: " + comboName);
                ret.Add(rTDir1);
            }
            if (s22)
            {
                rTDir2 = new ResultSet2dElements(ids, unit1, "result project stress Component 2", ext + "Element: " + comboName);
                ret.Add(rTDir2);
            }
            if (s12)
            {
                rIN12 = new ResultSet2dElements(ids, unit1, "result project shear stress in-plane", ext + "Element: " + comboName);
                ret.Add(rIN12);
            }
            if (s13)
            {
                rT13 = new ResultSet2dElements(ids, unit1, "result project stress t13", ext + "Element: " + comboName);
                ret.Add(rT13);
            }
            if (s23)
            {
                rT23 = new ResultSet2dElements(ids, unit1, "result project stress t23", ext + "Element: " + comboName);
                ret.Add(rT23);
            }

            foreach (int id in ids)
            {
                SAPArea sap = mModel.mData.mSAPAreas[id];
                // A missing area is reported, while a failed extract below is skipped without a
                // message. In both cases no set gets an entry, so each set's results and nodes
                // stay aligned with each other even when some ids are skipped.
                if (sap == null)
                {
                    valleBex.printMessage("Unable to get results of primary #" + id);
                    continue;
                }
                ResultsExtractAreaStress j = ResultsExtractAreaStress.Extract(model, mModel, sap, unit1);
                if (j == null)
                    continue;
                // The same node list instance is stored in every enabled set.
                List<int> nodes = sap.Nodes().ToList();
                if (s11)
                {
                    List<double> result = new List<double>();
                    // The in-plane components follow mTopSurface, while S13 and S23 use the
                    // averaged lists whatever the surface.
                    if (mOption.mTopSurface)
                        result = j.mS11Top;
                    else
                        result = j.mS11Bot;
                    // ConvertAll builds a new list, so taking absolute values leaves the extract's
                    // own list unchanged. Without the option, the extract's list is stored as is.
                    if (mOption.mAbsoluteXYZ)
                        result = result.ConvertAll(new Converter<double, double>(a => System.Math.Abs(a)));
                    rTDir1.mResults.Add(result);
                    rTDir1.mNodes.Add(nodes);
                    // Max() and Min() throw on an empty list, so each stress list returned by the
                    // extract must hold at least one value. The bounds only widen across areas:
                    // area maxima of 3 and then 7 leave mMax at no less than 7.
                    rTDir1.mMax = System.Math.Max(rTDir1.mMax, result.Max());
                    rTDir1.mMin = System.Math.Min(rTDir1.mMin, result.Min());
                }
                if (s22)
                {
                    List<double> result = new List<double>();
                    if (mOption.mTopSurface)
                        result = j.mS22Top;
                    else
                        result = j.mS22Bot;
                    if (mOption.mAbsoluteXYZ)
                        result = result.ConvertAll(new Converter<double, double>(a => System.Math.Abs(a)));
                    rTDir2.mResults.Add(result);
                    rTDir2.mNodes.Add(nodes);
                    rTDir2.mMax = System.Math.Max(rTDir2.mMax, result.Max());
                    rTDir2.mMin = System.Math.Min(rTDir2.mMin, result.Min());
                }
                if (s12)
                {
                    List<double> result = new List<double>();
                    if (mOption.mTopSurface)
                        result = j.mS12Top;
                    else
                        result = j.mS12Bot;
                    if (mOption.mAbsoluteXYZ)
                        result = result.ConvertAll(new Converter<double, double>(a => System.Math.Abs(a)));
                    rIN12.mResults.Add(result);
                    rIN12.mNodes.Add(nodes);
                    rIN12.mMax = System.Math.Max(rIN12.mMax, result.Max());
                    rIN12.mMin = System.Math.Min(rIN12.mMin, result.Min());
                }
                if (s13)
                {
                    List<double> result = j.mS13Avg;
                    if (mOption.mAbsoluteXYZ)
                        result = result.ConvertAll(new Converter<double, double>(a => System.Math.Abs(a)));
                    rT13.mResults.Add(result);
                    rT13.mNodes.Add(nodes);
                    rT13.mMax = System.Math.Max(rT13.mMax, result.Max());
                    rT13.mMin = System.Math.Min(rT13.mMin, result.Min());
                }
                if (s23)
                {
                    List<double> result = j.mS23Avg;
                    if (mOption.mAbsoluteXYZ)
                        result = result.ConvertAll(new Converter<double, double>(a => System.Math.Abs(a)));
                    rT23.mResults.Add(result);
                    rT23.mNodes.Add(nodes);
                    rT23.mMax = System.Math.Max(rT23.mMax, result.Max());
                    rT23.mMin = System.Math.Min(rT23.mMin, result.Min());
                }
            }
            return ret;
        }
    }
}
