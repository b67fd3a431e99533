/*
 * Builds labelled 2D result sets of derived shell stresses for a list of area elements from a CSi
 * model. The constructor records which of the max, min, von Mises and shear sets to build. After
 * setCaseSelectedReturnFalse fills in the case name, ExtractResults creates the enabled sets in
 * that order. It then reads each area's stresses through ResultsExtractAreaStress.Extract and
 * appends one value list and the area's node list to each enabled set, widening each set's max and
 * min. Max, min and von Mises read the top or bottom face lists according to mTopSurface, and
 * shear reads the averaged max list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dDerivedStress : ResultsExtract2d
    {
        /// <summary>
        /// The constructor sets mResultsMax, mResultsMin, mResults3D and mResultsShear, and each
        /// one enables one output set.
        /// </summary>
        private bool mResultsMax;
        private bool mResultsMin;
        private bool mResults22;
        private bool mResultsShear;
        private bool mResults3D;
        /// <summary>
        /// All flags stay false here, so ExtractResults creates no result set.
        /// </summary>
        public ResultsExtract2dDerivedStress()
        {
        }
        /// <summary>
        /// The vonMises argument is stored in mResults3D, which drives the "Derived Stress 3D" set.
        /// </summary>
        public ResultsExtract2dDerivedStress(List<int> elements, int resultcase, bool max, bool min, bool vonMises, bool shear, Results2DOption opt, bool combo, StructureAnalysisModel mb)
            : base(elements, resultcase, opt, combo, mb)
        {
            mResultsMax = max;
            mResultsMin = min;
            mResultsShear = shear;
            mResults3D = vonMises;
        }
        /// <summary>
        /// The single-object form returns null; results come only from the list-returning
        /// ExtractResults.
        /// </summary>
        internal override object extractResults(cSapModel model, string unit, string step)
        {
            return null;
        }
        #region internal functions

        /// <summary>
        /// Enabled sets are returned in the order Max, Min, 3D, Shear, each with the unit label
        /// step + " (" + unit + ")": step "Stress" and unit "MPa" give "Stress (MPa)".
        /// </summary>
        internal override List<object> ExtractResults(cSapModel model, string unit, string step)
        {
            List<object> results = new List<object>();
            List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>();

            // combo starts empty and is filled by setCaseSelectedReturnFalse before any set is
            // labelled. Each set keeps the name as it stood when it was created.
            string combo = "";
            setCaseSelectedReturnFalse(model, ref combo);

            ResultSet2dElements rsxx = null;
            if (mResultsMax)
            {
                rsxx = new ResultSet2dElements(ids, combo, "Derived Stress Max", step + " (" + unit + ")");
                results.Add(rsxx);
            }
            ResultSet2dElements rsyy = null;
            if (mResultsMin)
            {
                rsyy = new ResultSet2dElements(ids, combo, "Derived Stress Min", step + " (" + unit + ")");
                results.Add(rsyy);
            }
            ResultSet2dElements rs3d = null;
            if (mResults3D)
            {
                rs3d = new ResultSet2dElements(ids, combo, "Derived Stress 3D", step + " (" + unit + ")");
                results.Add(rs3d);
            }
            ResultSet2dElements rsxy = null;
            if (mResultsShear)
            {
                rsxy = new ResultSet2dElements(ids, combo, "Derived Stress Shear", step + " (" + unit + ")");
                results.Add(rsxy);
            }

            // Areas with no element or no results are reported and skipped. The sets then hold
            // fewer entries than ids, and entry i need not match ids[i].
            foreach (int en in ids)
            {
                ZenviNia.Structure.SAP.SAPArea area = mModel.mData.mSAPAreas[en];
                if (area == null)
                {
                    // combo here is the case name left by the previous area's extraction, or the
                    // selected case for the first area.
                    valleBex.printMessage("No area results for area: " + en + " in combination: " + combo);
                    continue;
                }
                ResultsExtractAreaStress vals = ResultsExtractAreaStress.Extract(model, mModel, area, combo);
                if (vals == null)
                {
                    valleBex.printMessage("No area results for area: " + area.Name + " in combination: " + combo);
                    continue;
                }
                int sts = vals.mS11Top.Count;
                // The reported case name feeds the next area's Extract call and its messages.
                combo = vals.mResultCase;
                // Every enabled set receives this same node list, so results and nodes stay
                // aligned by index within each set.
                List<int> nums = area.Nodes().ToList();
                if (mResultsMax)
                {
                    List<double> yy = new List<double>();
                    // With mTopSurface the top face list is used; otherwise the bottom face list is
                    // used.
                    if (mOption.mTopSurface)
                        yy = vals.mSMaxTop;
                    else
                        yy = vals.mSMaxBot;
                    // The absolute option turns every value into its magnitude, so -3.5 and 3.5
                    // both become 3.5. The set's max and min are then taken over magnitudes.
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsxx.mResults.Add(yy);
                    rsxx.mNodes.Add(nums);
                    // Max and Min need a non-empty list, and an empty list would throw. The set's
                    // range widens area by area: values {1, 4} and then {-2, 3} bring the running
                    // max to at least 4 and the min to at most -2.
                    rsxx.mMax = Math.Max(rsxx.mMax, yy.Max());
                    rsxx.mMin = Math.Min(rsxx.mMin, yy.Min());
                }
                if (mResultsMin)
                {
                    List<double> yy = new List<double>();
                    if (mOption.mTopSurface)
                        yy = vals.mSMinTop;
                    else
                        yy = vals.mSMinBot;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsyy.mResults.Add(yy);
                    rsyy.mNodes.Add(nums);
                    rsyy.mMax = Math.Max(rsyy.mMax, yy.Max());
                    rsyy.mMin = Math.Min(rsyy.mMin, yy.Min());
                }
                if (mResults3D)
                {
                    List<double> yy = new List<double>();
                    if (mOption.mTopSurface)
                        yy = vals.mSVMTop;
                    else
                        yy = vals.mSVMBot;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs3d.mResults.Add(yy);
                    rs3d.mNodes.Add(nums);
                    rs3d.mMax = Math.Max(rs3d.mMax, yy.Max());
                    rs3d.mMin = Math.Min(rs3d.mMin, yy.Min());
                }
                // Shear is the last block, so this continue skips only the shear step for the
                // current area.
                if (!mResultsShear)
                    continue;
                // Shear always uses mSMaxAvg, whatever mTopSurface is set to.
                List<double> zz = vals.mSMaxAvg;
                rsxy.mResults.Add(zz);
                rsxy.mNodes.Add(nums);
                if (mOption.mAbsoluteXYZ)
                    zz = zz.ConvertAll(new Converter<double, double>(Math.Abs));
                rsxy.mMax = Math.Max(rsxy.mMax, zz.Max());
                rsxy.mMin = Math.Min(rsxy.mMin, zz.Min());
            }
            return results;
        }
        #endregion internal functions
    }
}
