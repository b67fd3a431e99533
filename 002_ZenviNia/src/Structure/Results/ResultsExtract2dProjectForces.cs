/*
 * Builds labelled 2D result sets of shell internal forces, moments and transverse shears for a
 * list of area elements from a CSi model. The constructor stores eight flags. ExtractResults
 * creates one ResultSet2dElements for each flag that is set, in the order F11, F22, F12, M11, M22,
 * M12, V13, V23. It then reads each area's results once through ResultsExtractAreaForce.Extract
 * and appends the matching component list and the area's node list to every enabled set, widening
 * each set's max and min. setCaseSelectedReturnFalse has to run before the sets are created so
 * that their case label is filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dProjectForces : ResultsExtract2d
    {
        /// <summary>
        /// There is one flag per component. Despite their names, mResultsMmax, mResultsMmin,
        /// mResultsMvmax, mResultsVmax and mResultsVmin hold the m11, m22, m12, v13 and v23
        /// arguments and select the mM11, mM22, mM12, mV13 and mV23 lists.
        /// </summary>
        private bool mResults11;
        private bool mResults22;
        private bool mResults12;
        private bool mResultsMmax;
        private bool mResultsMmin;
        private bool mResultsMvmax;
        private bool mResultsVmax;
        private bool mResultsVmin;
        /// <summary>
        /// All eight flags stay false here, so ExtractResults creates no result set.
        /// </summary>
        public ResultsExtract2dProjectForces()
        {
        }
        public ResultsExtract2dProjectForces(List<int> elements, int resultcase, bool f11, bool f22, bool f12, bool m11, bool m22, bool m12, bool v13, bool v23, 
            Results2DOption opt, bool combo, StructureAnalysisModel mb)
            : base(elements, resultcase, opt, combo, mb)
        {
            mResults11 = f11;
            mResults22 = f22;
            mResults12 = f12;
            mResultsMmax = m11;
            mResultsMmin = m22;
            mResultsMvmax = m12;
            mResultsVmax = v13;
            mResultsVmin = v23;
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
        /// Only enabled sets are returned, so positions shift with the flags: with f22, m12 and v23
        /// set, index 0 is F22, index 1 is M12 and index 2 is V23.
        /// </summary>
        internal override List<object> ExtractResults(cSapModel model, string unit, string step)
        {
            List<object> results = new List<object>();
            List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>();

            string combo = "";
            // combo is filled by reference here, before any set is labelled, and every set keeps
            // this first case name.
            setCaseSelectedReturnFalse(model, ref combo);

            ResultSet2dElements rs11 = null;
            if (mResults11)
            {
                // Force and shear sets use unit alone as their unit label.
                rs11 = new ResultSet2dElements(ids, combo, "Internal Force F11", unit);
                results.Add(rs11);
            }
            ResultSet2dElements rs22 = null;
            if (mResults22)
            {
                rs22 = new ResultSet2dElements(ids, combo, "Internal Force F22", unit);
                results.Add(rs22);
            }
            ResultSet2dElements rs12 = null;
            if (mResults12)
            {
                rs12 = new ResultSet2dElements(ids, combo, "Internal Force F12", unit);
                results.Add(rs12);
            }
            ResultSet2dElements rsm11 = null;
            if (mResultsMmax)
            {
                // Moment sets append step to unit, so unit "kN" and step "m" give the label "kNm".
                rsm11 = new ResultSet2dElements(ids, combo, "Internal Force M11", unit + step);
                results.Add(rsm11);
            }
            ResultSet2dElements rsm22 = null;
            if (mResultsMmin)
            {
                rsm22 = new ResultSet2dElements(ids, combo, "Internal Force M22", unit + step);
                results.Add(rsm22);
            }
            ResultSet2dElements rsm12 = null;
            if (mResultsMvmax)
            {
                rsm12 = new ResultSet2dElements(ids, combo, "Internal Force M12", unit + step);
                results.Add(rsm12);
            }
            ResultSet2dElements rs13 = null;
            if(mResultsVmax)
            {
                rs13 = new ResultSet2dElements(ids, combo, "Internal Force V13", unit);
                results.Add(rs13);
            }
            ResultSet2dElements rs23 = null;
            if(mResultsVmin)
            {
                rs23 = new ResultSet2dElements(ids, combo, "Internal Force V23", unit);
                results.Add(rs23);
            }

            foreach (int en in ids)
            {
                // A missing area is reported and skipped, so each set can hold fewer entries than
                // ids, and entry i then need not belong to ids[i].
                ZenviNia.Structure.SAP.SAPArea area = mModel.mData.mSAPAreas[en];
                if (area == null)
                {
                    valleBex.printMessage("No area element for area: " + en);
                    continue;
                }
                
                // Each area is extracted with the current combo. A null result skips the area
                // without a message.
                ResultsExtractAreaForce vals = ResultsExtractAreaForce.Extract(model, mModel, area, combo);
                if (vals == null)
                {
                    continue;
                }
                
                int sts = vals.mF11.Count;
                // The case name reported by this extraction replaces combo and is used for the
                // next area's Extract call.
                combo = vals.mResultCase;
                // This single node list is shared by every enabled set, which keeps each set's
                // mResults and mNodes paired entry by entry.
                List<int> nums = area.Nodes().ToList<int>();
                if (mResults11)
                {
                    // Without the absolute option the set stores the extraction's own list; with
                    // it, ConvertAll builds a new list of magnitudes.
                    List<double> yy = vals.mF11;
                    // The absolute option replaces values by their magnitudes, so a value of -12
                    // is stored and compared as 12.
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs11.mResults.Add(yy);
                    rs11.mNodes.Add(nums);
                    // Max and Min need at least one value, and an empty list would throw. Each
                    // area widens the range: areas with F11 values {3, 8} and {-5, 1} bring the
                    // running max to at least 8 and the min to at most -5, or, with the absolute
                    // option, the min to at most 1.
                    rs11.mMax = Math.Max(rs11.mMax, yy.Max());
                    rs11.mMin = Math.Min(rs11.mMin, yy.Min());
                }
                if (mResults22)
                {
                    List<double> yy = vals.mF22;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs22.mResults.Add(yy);
                    rs22.mNodes.Add(nums);
                    rs22.mMax = Math.Max(rs22.mMax, yy.Max());
                    rs22.mMin = Math.Min(rs22.mMin, yy.Min());
                }
                if (mResults12)
                {
                    List<double> yy = vals.mF12;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs12.mResults.Add(yy);
                    rs12.mNodes.Add(nums);
                    rs12.mMax = Math.Max(rs12.mMax, yy.Max());
                    rs12.mMin = Math.Min(rs12.mMin, yy.Min());
                }
                // Despite the flag's name, this block reads mM11 and fills the "Internal Force
                // M11" set; mResultsMmin and mResultsMvmax below do the same for M22 and M12.
                if (mResultsMmax)
                {
                    List<double> yy = vals.mM11;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsm11.mResults.Add(yy);
                    rsm11.mNodes.Add(nums);
                    rsm11.mMax = Math.Max(rsm11.mMax, yy.Max());
                    rsm11.mMin = Math.Min(rsm11.mMin, yy.Min());
                }
                if (mResultsMmin)
                {
                    List<double> yy = vals.mM22;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsm22.mResults.Add(yy);
                    rsm22.mNodes.Add(nums);
                    rsm22.mMax = Math.Max(rsm22.mMax, yy.Max());
                    rsm22.mMin = Math.Min(rsm22.mMin, yy.Min());
                }
                if (mResultsMvmax)
                {
                    List<double> yy = vals.mM12;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsm12.mResults.Add(yy);
                    rsm12.mNodes.Add(nums);
                    rsm12.mMax = Math.Max(rsm12.mMax, yy.Max());
                    rsm12.mMin = Math.Min(rsm12.mMin, yy.Min());
                }
                // mResultsVmax and mResultsVmin select the V13 and V23 transverse shear lists and
                // label them with the plain unit.
                if (mResultsVmax)
                {
                    List<double> yy = vals.mV13;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs13.mResults.Add(yy);
                    rs13.mNodes.Add(nums);
                    rs13.mMax = Math.Max(rs13.mMax, yy.Max());
                    rs13.mMin = Math.Min(rs13.mMin, yy.Min());
                }
                if (mResultsVmin)
                {
                    List<double> yy = vals.mV23;
                    if (mOption.mAbsoluteXYZ)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs23.mResults.Add(yy);
                    rs23.mNodes.Add(nums);
                    rs23.mMax = Math.Max(rs23.mMax, yy.Max());
                    rs23.mMin = Math.Min(rs23.mMin, yy.Min());
                }
            }
            return results;
        }
        #endregion internal routines
    }
}
