/*
 * Turns the analysis program's frame force output for one case or combination into result sets,
 * one per chosen component. getResults selects the case, then for each element id asks the API for
 * that frame's forces, keeps either every station or only the first and last, and turns station
 * offsets into fractions of the joint-to-joint length. Values may be made absolute. They are
 * gathered per component across all frames, and only the chosen components become sets, each with
 * its overall maximum and minimum.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// Reads the frame forces of one case or combination and gives one result set per chosen
    /// component (axial force, the two shears, torsion and the two bending moments), with the
    /// stations as fractions of each frame's length.
    /// </summary>
    public class ResultsExtract1dForce : ResultsExtract1d
    {
        /// <summary>
        /// The six flags pick which components getResults emits; only the constructor sets them
        /// here.
        /// </summary>
        internal bool mFx, mFy, mFz, mMxx, mMyy, mMzz;
        public ResultsExtract1dForce() : base() { }
        public ResultsExtract1dForce(List<int> elements, int resultcase, bool Fx, bool Fy, bool Fz, bool Mxx, bool Myy, bool Mzz, Results1DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, opt, combo, mb)
        {
            mFx = Fx; mFy = Fy; mFz = Fz; mMxx = Mxx; mMyy = Myy; mMzz = Mzz;
        }

        /// <summary>
        /// The sets come in the order Fx, Fy, Fz, Mxx, Myy, Mzz, leaving out the components not
        /// chosen. Frames without results are left out of every set.
        /// </summary>
        internal List<object> getResults(cSapModel model, string force, string length)
        {
            string caseName = "";
            // Fills caseName, which labels every result set; the return value is not used.
            setCaseSelectedReturnFalse(model, ref caseName);
            // The flag, name and column arrays are parallel, all indexed by k in the order p, v2,
            // v3, t, m2, m3.
            bool[] chosen = { mFx, mFy, mFz, mMxx, mMyy, mMzz };
            string[] names = { "Force X", "Force Y", "Force Z", "Moment XX", "Moment YY", "Moment ZZ" };
            string momentUnit = force + " " + length;
            List<int> IDs = new List<int>();
            List<List<double>> positions = new List<List<double>>();
            // values[k] holds one list per kept frame, in the same order as IDs and positions.
            List<List<double>>[] values = new List<List<double>>[6];
            for (int k = 0; k < 6; k++)
                values[k] = new List<List<double>>();

            int numberResults = 0;
            // These arrays are passed by ref and refilled by each FrameForce call, so one set
            // serves every frame.
            string[] obj = new string[0], elm = new string[0], loadcase = new string[0], stepType = new string[0];
            double[] objSta = new double[0], elmSta = new double[0], stepNum = new double[0];
            double[] p = new double[0], v2 = new double[0], v3 = new double[0], t = new double[0], m2 = new double[0], m3 = new double[0];
            foreach (int id in ids)
            {
                SAPFrame fr = mModel.mData.mFrames[id];
                if (fr == null)
                    continue;
                if (model.Results.FrameForce(fr.Name, eItemTypeElm.ObjectElm, ref numberResults, ref obj, ref objSta, ref elm, ref elmSta, ref loadcase, ref stepType, ref stepNum, ref p, ref v2, ref v3, ref t, ref m2, ref m3) != 0)
                {
                    valleBex.printMessage("Unable to get results of frame #" + fr.Name);
                    continue;
                }
                // A frame with zero results is skipped before IDs is touched, so it appears in no
                // set.
                if (numberResults <= 0)
                    continue;
                // Without intermediate results only the first and the last station are kept.
                List<int> rows = new List<int>();
                if (_options != null && _options.mIntermediate)
                    rows.AddRange(Enumerable.Range(0, numberResults));
                else
                {
                    rows.Add(0);
                    // With a single result only row 0 is kept, so the first and last station are
                    // not doubled.
                    if (numberResults > 1)
                        rows.Add(numberResults - 1);
                }
                double frameLength = 0;
                StructNode a = mModel.mData.mJoints[fr.mNodes[0]], b = mModel.mData.mJoints[fr.mNodes[1]];
                if (a != null && b != null)
                    frameLength = a.ModelPoint.DistanceTo(b.ModelPoint);
                IDs.Add(fr.ID);
                // A station at 2.5 on a frame 10 long gives 0.25; when a joint is missing or the
                // length is 0, the raw offset is kept.
                positions.Add(rows.ConvertAll(r => frameLength > 0 ? objSta[r] / frameLength : objSta[r]));
                double[][] columns = { p, v2, v3, t, m2, m3 };
                for (int k = 0; k < 6; k++)
                {
                    double[] column = columns[k];
                    values[k].Add(rows.ConvertAll(r => _options != null && _options.mAbsoluteXYZ ? Math.Abs(column[r]) : column[r]));
                }
            }
            List<object> results = new List<object>();
            for (int k = 0; k < 6; k++)
            {
                if (!chosen[k])
                    continue;
                List<double> all = values[k].SelectMany(x => x).ToList();
                // With no kept frames, max and min fall back to 0 instead of throwing.
                double max = all.Count > 0 ? all.Max() : 0, min = all.Count > 0 ? all.Min() : 0;
                // Moments are labelled force then length, so "kN" and "m" give "kN m".
                results.Add(new ResultSet1dElements(IDs, caseName, names[k], k < 3 ? force : momentUnit, positions, values[k], max, min));
            }
            return results;
        }
    }
}
