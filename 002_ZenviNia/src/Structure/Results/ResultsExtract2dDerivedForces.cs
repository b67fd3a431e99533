/*
 * Builds labelled 2D result sets of derived shell forces and moments for a list of area elements
 * from a CSi model. The constructor stores six flags. ExtractResults creates one
 * ResultSet2dElements for each flag that is set, in a fixed order. It then walks ids once, reads
 * each area's results through ResultsExtractAreaForce.Extract, and appends that area's values and
 * node list to every enabled set, widening each set's max and min. setCaseSelectedReturnFalse runs
 * first so that combo holds the case name used for the set labels and for the first extraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dDerivedForces : ResultsExtract2d
    {
        /// <summary>
        /// Each flag enables one output set: fmax, fmin and fVM select the mFMax, mFMin and mFVM
        /// lists, and mmax, mmin and mvmax select the mMMax, mMMin and mVMax lists.
        /// </summary>
        private bool mResultsFmax;
        private bool mResultsFmin;
        private bool mResultsFVM;
        private bool mResultsMmax;
        private bool mResultsMmin;
        private bool mResultsMvmax;
        /// <summary>
        /// All six flags stay false here, so ExtractResults creates no result set.
        /// </summary>
        public ResultsExtract2dDerivedForces()
        {
        }
        public ResultsExtract2dDerivedForces(List<int> elements, int resultcase, bool fmax, bool fmin, bool fVM, bool mmax, bool mmin, bool mvmax,
            Results2DOption opt, bool combo, StructureAnalysisModel mb)
            : base(elements, resultcase, opt, combo, mb)
        {
            mResultsFmax = fmax;
            mResultsFmin = fmin;
            mResultsFVM = fVM;
            mResultsMmax = mmax;
            mResultsMmin = mmin;
            mResultsMvmax = mvmax;
        }
        /// <summary>
        /// The single-object form returns null; this class produces its results only through the
        /// list-returning ExtractResults.
        /// </summary>
        internal override object extractResults(cSapModel model, string unit, string step)
        {
            return null;
        }
        #region internal functions
        /// <summary>
        /// Enabled sets come back in the order Fmax, Fmin, VM, M11, M22, VMax, so a set's position
        /// depends on which flags are on: with only fmin and mmax set, index 0 is Fmin and index 1
        /// is M11.
        /// </summary>
        internal override List<object> ExtractResults(cSapModel model, string unit, string step)
        {
            List<object> results = new List<object>();
            List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>();
            string combo = "";
            setCaseSelectedReturnFalse(model, ref combo);

            ResultSet2dElements rs1 = null;
            if (mResultsFmax)
            {
                rs1 = new ResultSet2dElements(ids, combo, "Derived Force Max", step);
                results.Add(rs1);
            }
            ResultSet2dElements rs2 = null;
            if (mResultsFmin)
            {
                rs2 = new ResultSet2dElements(ids, combo, "Derived Force Min", step);
                results.Add(rs2);
            }
            ResultSet2dElements rs3 = null;
            if (mResultsFVM)
            {
                rs3 = new ResultSet2dElements(ids, combo, "Derived Force VM", step);
                results.Add(rs3);
            }
            ResultSet2dElements rsm1 = null;
            if (mResultsMmax)
            {
                // Moment sets use step followed by unit as their unit label, while the force sets
                // above use step alone.
                rsm1 = new ResultSet2dElements(ids, combo, "Derived Force M11", step + unit);
                results.Add(rsm1);
            }
            ResultSet2dElements rsm2 = null;
            if (mResultsMmin)
            {
                rsm2 = new ResultSet2dElements(ids, combo, "Derived Force M22", step + unit);
                results.Add(rsm2);
            }
            ResultSet2dElements rsm3 = null;
            if (mResultsMvmax)
            {
                rsm3 = new ResultSet2dElements(ids, combo, "Derived Force VMax", step + unit);
                results.Add(rsm3);
            }
            
            foreach (int en in ids)
            {
                // A missing area is reported and skipped, so a set may end up with fewer entries
                // than ids.
                ZenviNia.Structure.SAP.SAPArea area = mModel.mData.mSAPAreas[en];
                if (area == null)
                {
                    valleBex.printMessage("No area element for area: " + en);
                    continue;
                }
                ResultsExtractAreaForce vals = ResultsExtractAreaForce.Extract(model, mModel, area, combo);
                if (vals == null)
                {
                    continue;
                }
                int sts = vals.mF11.Count;
                // The case name reported by the extraction replaces combo and is passed to the
                // next area's Extract call; sets already created keep the label they were given.
                combo = vals.mResultCase;
                // The same node list is added to every enabled set, so mResults[i] and mNodes[i]
                // describe the same area in each set.
                List<int> nums = area.Nodes().ToList<int>();
                if (mResultsFmax)
                {
                    // Without the absolute option the set stores the extraction's own list;
                    // ConvertAll builds a new list instead.
                    List<double> yy = vals.mFMax;
                    // The absolute option stores magnitudes, so -0.8 becomes 0.8 before it is
                    // added and compared.
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs1.mResults.Add(yy);
                    rs1.mNodes.Add(nums);
                    // Max and Min need at least one value, and an empty list would throw. Over
                    // areas with values {2, 5} and {-1, 3}, the running max sees 5 and the running
                    // min sees -1.
                    rs1.mMax = Math.Max(rs1.mMax, yy.Max());
                    rs1.mMin = Math.Min(rs1.mMin, yy.Min());
                }
                if (mResultsFmin)
                {
                    List<double> yy = vals.mFMin;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs2.mResults.Add(yy);
                    rs2.mNodes.Add(nums);
                    rs2.mMax = Math.Max(rs2.mMax, yy.Max());
                    rs2.mMin = Math.Min(rs2.mMin, yy.Min());
                }
                if (mResultsFVM)
                {
                    List<double> yy = vals.mFVM;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs3.mResults.Add(yy);
                    rs3.mNodes.Add(nums);
                    rs3.mMax = Math.Max(rs3.mMax, yy.Max());
                    rs3.mMin = Math.Min(rs3.mMin, yy.Min());
                }
                if (mResultsMmax)
                {
                    List<double> yy = vals.mMMax;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsm1.mResults.Add(yy);
                    rsm1.mNodes.Add(nums);
                    rsm1.mMax = Math.Max(rsm1.mMax, yy.Max());
                    rsm1.mMin = Math.Min(rsm1.mMin, yy.Min());
                }
                if (mResultsMmin)
                {
                    List<double> yy = vals.mMMin;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsm2.mResults.Add(yy);
                    rsm2.mNodes.Add(nums);
                    rsm2.mMax = Math.Max(rsm2.mMax, yy.Max());
                    rsm2.mMin = Math.Min(rsm2.mMin, yy.Min());
                }
                if (mResultsMvmax)
                {
                    List<double> yy = vals.mVMax;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsm3.mResults.Add(yy);
                    rsm3.mNodes.Add(nums);
                    rsm3.mMax = Math.Max(rsm3.mMax, yy.Max());
                    rsm3.mMin = Math.Min(rsm3.mMin, yy.Min());
                }
            }
            return results;
        }
        #endregion internal functions
    }
}
