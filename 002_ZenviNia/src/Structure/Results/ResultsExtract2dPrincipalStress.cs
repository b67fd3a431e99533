/*
 * Turns the shell stress results of each selected area into one averaged principal stress pair per
 * area, placed at the origin of the area's orientation plane. The one-argument extractResults
 * reads each area's stresses through ResultsExtractAreaStress.Extract and picks the top or bottom
 * surface. It averages the principal angle and the max and min stresses over the returned points,
 * then rotates the plane's axes by that angle. The max stress is drawn along the rotated X axis
 * and the min stress along the rotated Y axis, and the two values are sorted into tension and
 * compression lists. Both override methods return null.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.StructSections;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dPrincipalStress : ResultsExtract2d
    {
        public ResultsExtract2dPrincipalStress() : base() { }
        public ResultsExtract2dPrincipalStress(List<int> elements, int resultcase, Results2DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, opt, combo, mb) { mOption = opt; }
        internal override object extractResults(cSapModel model, string comboName, string ext)
        {
            return null;
        }
        internal override List<object> ExtractResults(cSapModel model, string loc, string ident)
        {
            return null;
        }
        /// <summary>
        /// The origin, vector and value lists grow together, gaining one entry for each area that
        /// has one, three or four stress points. Any other area is left out of all of them.
        /// </summary>
        internal ResultSet2dElementsPrincipalStress extractResults(cSapModel model)
        {
            List<Point3d> origins = new List<Point3d>();
            List<Vector3d> majorTensionStresses = new List<Vector3d>(), majorCompressionStresses = new List<Vector3d>();
            List<double> majorTensionValues = new List<double>(), majorCompressionValues = new List<double>();
            string unit = "";
            string unit1 = "";
            setCaseSelectedReturnFalse(model, ref unit1);
            foreach (int id in ids)
            {
                SAPArea prim = mModel.mData.mSAPAreas[id];
                ResultsExtractAreaStress j = ResultsExtractAreaStress.Extract(model, mModel, prim, unit1);
                // A failed extract prints a message and skips the area before anything is added to
                // the lists.
                if (j == null)
                {
                    valleBex.printMessage("Unable to get results of primary #" + prim.Name);
                    continue;
                }
                // unit is overwritten with the mResultCase of each area read, so the result set
                // receives the value from the last area read. It stays empty if no area was read.
                unit = j.mResultCase;
                // The origin is added before the angle count is checked; a shell with another
                // count of angles takes it out again below, so the lists stay in step.
                Plane pl = prim.OrientationPlane();
                origins.Add(pl.Origin);
                Vector3d baseAxisX = pl.XAxis, baseAxisY = pl.YAxis;
                // The axes are unitized so that scaling one by a stress gives a vector whose
                // length equals the absolute stress; a negative stress flips its direction.
                baseAxisX.Unitize();
                baseAxisY.Unitize();
                List<double> angle = j.mSAngleTop, sMax = j.mSMaxTop, sMin = j.mSMinTop;
                // The top-surface lists are the default, and the option switches all three lists
                // to the bottom surface.
                if (!mOption.mTopSurface)
                {
                    angle = j.mSAngleBot;
                    sMax = j.mSMaxBot;
                    sMin = j.mSMinBot;
                }
                // With four points, the angle is the mean of the four angles in degrees, converted
                // to radians. For example, 10, 20, 30 and 40 give 25 degrees.
                if (angle.Count == 4)
                {
                    double ang = (angle[0] + angle[1] + angle[2] + angle[3]) / 4d * valleBex.DEGREES_TO_RADIANS;
                    baseAxisX.Rotate(ang, pl.ZAxis);
                    baseAxisY.Rotate(ang, pl.ZAxis);
                    // The absolute value is taken of the sum, not of each point. With sMax 4, 6,
                    // 5, 5 and sMin -8 at each point, valOne is 5 and valTwo is 8. Since 5 is not
                    // greater than 8, 5 goes to compression along X and 8 to tension along Y; a
                    // tie also takes the else branch.
                    if (mOption.mAbsoluteXYZ)
                    {
                        double valOne = System.Math.Abs(sMax[0] + sMax[1] + sMax[2] + sMax[3]) / 4d;
                        double valTwo = System.Math.Abs(sMin[0] + sMin[1] + sMin[2] + sMin[3]) / 4d;
                        // The larger magnitude is listed as tension, but the max-stress value
                        // stays on the X axis and the min-stress value on the Y axis in both
                        // branches.
                        if (valOne > valTwo)
                        {
                            majorTensionValues.Add(valOne);
                            majorTensionStresses.Add(valOne * baseAxisX);
                            majorCompressionValues.Add(valTwo);
                            majorCompressionStresses.Add(valTwo * baseAxisY);
                        }
                        else
                        {
                            majorCompressionValues.Add(valOne);
                            majorCompressionStresses.Add(valOne * baseAxisX);
                            majorTensionValues.Add(valTwo);
                            majorTensionStresses.Add(valTwo * baseAxisY);
                        }
                    }
                    else
                    {
                        // Without the absolute option, the signed averages go straight in: the max
                        // as tension along X and the min as compression along Y.
                        double valOne = (sMax[0] + sMax[1] + sMax[2] + sMax[3]) / 4d;
                        double valTwo = (sMin[0] + sMin[1] + sMin[2] + sMin[3]) / 4d;
                        majorTensionValues.Add(valOne);
                        majorTensionStresses.Add(valOne * baseAxisX);
                        majorCompressionValues.Add(valTwo);
                        majorCompressionStresses.Add(valTwo * baseAxisY);
                    }
                }
                else if (angle.Count == 3)
                {
                    double ang = (angle[0] + angle[1] + angle[2]) / 3d * valleBex.DEGREES_TO_RADIANS;
                    baseAxisX.Rotate(ang, pl.ZAxis);
                    baseAxisY.Rotate(ang, pl.ZAxis);
                    if (mOption.mAbsoluteXYZ)
                    {
                        double valOne = System.Math.Abs(sMax[0] + sMax[1] + sMax[2]) / 3d;
                        double valTwo = System.Math.Abs(sMin[0] + sMin[1] + sMin[2]) / 3d;
                        if (valOne > valTwo)
                        {
                            majorTensionValues.Add(valOne);
                            majorTensionStresses.Add(valOne * baseAxisX);
                            majorCompressionValues.Add(valTwo);
                            majorCompressionStresses.Add(valTwo * baseAxisY);
                        }
                        else
                        {
                            majorCompressionValues.Add(valOne);
                            majorCompressionStresses.Add(valOne * baseAxisX);
                            majorTensionValues.Add(valTwo);
                            majorTensionStresses.Add(valTwo * baseAxisY);
                        }
                    }
                    else
                    {
                        double valOne = (sMax[0] + sMax[1] + sMax[2]) / 3d;
                        double valTwo = (sMin[0] + sMin[1] + sMin[2]) / 3d;
                        majorTensionValues.Add(valOne);
                        majorTensionStresses.Add(valOne * baseAxisX);
                        majorCompressionValues.Add(valTwo);
                        majorCompressionStresses.Add(valTwo * baseAxisY);
                    }
                }
                else if (angle.Count == 1)
                {
                    double ang = angle[0] * valleBex.DEGREES_TO_RADIANS;
                    baseAxisX.Rotate(ang, pl.ZAxis);
                    baseAxisY.Rotate(ang, pl.ZAxis);
                    if (mOption.mAbsoluteXYZ)
                    {
                        double valOne = System.Math.Abs(sMax[0]);
                        double valTwo = System.Math.Abs(sMin[0]);
                        if (valOne > valTwo)
                        {
                            majorTensionValues.Add(valOne);
                            majorTensionStresses.Add(valOne * baseAxisX);
                            majorCompressionValues.Add(valTwo);
                            majorCompressionStresses.Add(valTwo * baseAxisY);
                        }
                        else
                        {
                            majorCompressionValues.Add(valOne);
                            majorCompressionStresses.Add(valOne * baseAxisX);
                            majorTensionValues.Add(valTwo);
                            majorTensionStresses.Add(valTwo * baseAxisY);
                        }
                    }
                    else
                    {
                        double valOne = sMax[0];
                        double valTwo = sMin[0];
                        majorTensionValues.Add(valOne);
                        majorTensionStresses.Add(valOne * baseAxisX);
                        majorCompressionValues.Add(valTwo);
                        majorCompressionStresses.Add(valTwo * baseAxisY);
                    }
                }
                else
                    origins.RemoveAt(origins.Count - 1);
            }
            return new ResultSet2dElementsPrincipalStress(ids, unit, origins, majorTensionStresses, majorCompressionStresses, majorTensionValues, majorCompressionValues);
        }
    }
}
