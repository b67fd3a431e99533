using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// Builds derived stress result sets for shell areas: maximum, minimum, von Mises (labelled
    /// "3D") and in-plane shear. Each set is filled per area at node level.
    /// </summary>
    public class ResultsExtract2dDerivedStress : ResultsExtract2d
    {
        private bool mResultsMax;
        private bool mResultsMin;
        private bool mResults22;
        private bool mResultsShear;
        private bool mResults3D;
        public ResultsExtract2dDerivedStress()
        {
        }
        /// <summary>
        /// The vonMises argument drives the "3D" set. max, min and shear each enable their own set.
        /// The remaining arguments are passed unchanged to the base class.
        /// </summary>
        public ResultsExtract2dDerivedStress(List<int> elements, int resultcase, bool max, bool min, bool vonMises, bool shear, Results2DOption opt, bool combo, StructureAnalysisModel mb)
            : base(elements, resultcase, opt, combo, mb)
        {
            mResultsMax = max;
            mResultsMin = min;
            mResultsShear = shear;
            mResults3D = vonMises;
        }
        internal override object getElementResults(cSapModel model, string unit, string step)
        {
            return null;
        }
        #region internal functions

        /// <summary>
        /// Creates one result set per enabled flag, in the order Max, Min, 3D, Shear, and returns
        /// them in that order. For each area it appends the node ids and the values in the same
        /// step, so mResults[i] always pairs with mNodes[i].
        /// </summary>
        internal override List<object> getElementResultsMultiple(cSapModel model, string unit, string step)
        {
            List<object> results = new List<object>();
            List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>();

            // combo starts empty and is filled by currentComboName before any set is labelled.
            // Each set keeps the name as it stood when it was created.
            string combo = "";
            currentComboName(model, ref combo);

            ResultSet2dElements rsxx = null;
            if (mResultsMax)
            {
                rsxx = new ResultSet2dElements(mElements, combo, "Derived Stress Max", step + " (" + unit + ")");
                results.Add(rsxx);
            }
            ResultSet2dElements rsyy = null;
            if (mResultsMin)
            {
                rsyy = new ResultSet2dElements(mElements, combo, "Derived Stress Min", step + " (" + unit + ")");
                results.Add(rsyy);
            }
            ResultSet2dElements rs3d = null;
            if (mResults3D)
            {
                rs3d = new ResultSet2dElements(mElements, combo, "Derived Stress 3D", step + " (" + unit + ")");
                results.Add(rs3d);
            }
            ResultSet2dElements rsxy = null;
            if (mResultsShear)
            {
                rsxy = new ResultSet2dElements(mElements, combo, "Derived Stress Shear", step + " (" + unit + ")");
                results.Add(rsxy);
            }

            // Areas with no element or no results are reported and skipped. The sets then hold
            // fewer entries than mElements, and entry i need not match mElements[i].
            foreach (int en in mElements)
            {
                ZenviNia.Structure.SAP.SAPArea area = mModel.structure.areas[en];
                if (area == null)
                {
                    valleBex.printMessage("No area results for area: " + en + " in combination: " + combo);
                    continue;
                }
                AreaStressResults vals = AreaStressResults.GetSectionForceValues(model, mModel, area, combo);
                if (vals == null)
                {
                    valleBex.printMessage("No area results for area: " + area.name + " in combination: " + combo);
                    continue;
                }
                int sts = vals.projMaj.Count;
                // From here on, later areas and messages use the name reported with the results.
                // Sets created above keep the earlier name.
                combo = vals.comboName;
                List<int> nums = area.nodes.ToList();
                if (mResultsMax)
                {
                    List<double> yy = new List<double>();
                    // With localAxes the local-axis list is used; otherwise the principal list is
                    // used.
                    if (mOption.localAxes)
                        yy = vals.stressMin;
                    else
                        yy = vals.stressPMin;
                    // The average option turns every value into its magnitude, so -3.5 and 3.5
                    // both become 3.5. The set's max and min are then taken over magnitudes.
                    if (mOption.average)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsxx.mResults.Add(yy);
                    rsxx.mNodes.Add(nums);
                    // The running max and min span all areas added so far. Max() and Min() throw
                    // on an empty list, so each area must return at least one value.
                    rsxx.mMax = Math.Max(rsxx.mMax, yy.Max());
                    rsxx.mMin = Math.Min(rsxx.mMin, yy.Min());
                }
                if (mResultsMin)
                {
                    List<double> yy = new List<double>();
                    if (mOption.localAxes)
                        yy = vals.stressMax;
                    else
                        yy = vals.stressPMax;
                    if (mOption.average)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rsyy.mResults.Add(yy);
                    rsyy.mNodes.Add(nums);
                    rsyy.mMax = Math.Max(rsyy.mMax, yy.Max());
                    rsyy.mMin = Math.Min(rsyy.mMin, yy.Min());
                }
                if (mResults3D)
                {
                    List<double> yy = new List<double>();
                    if (mOption.localAxes)
                        yy = vals.stressVM;
                    else
                        yy = vals.stressInPlaneVM;
                    if (mOption.average)
                        yy = yy.ConvertAll(new Converter<double, double>(Math.Abs));
                    rs3d.mResults.Add(yy);
                    rs3d.mNodes.Add(nums);
                    rs3d.mMax = Math.Max(rs3d.mMax, yy.Max());
                    rs3d.mMin = Math.Min(rs3d.mMin, yy.Min());
                }
                // Shear is the last block, so skipping it here ends the work for this area.
                if (!mResultsShear)
                    continue;
                List<double> zz = vals.stressInPlaneShear;
                rsxy.mResults.Add(zz);
                rsxy.mNodes.Add(nums);
                if (mOption.average)
                    zz = zz.ConvertAll(new Converter<double, double>(Math.Abs));
                rsxy.mMax = Math.Max(rsxy.mMax, zz.Max());
                rsxy.mMin = Math.Min(rsxy.mMin, zz.Min());
            }
            return results;
        }
        #endregion internal functions
    }
}
