/*
 * Reads internal frame forces for each selected frame from the analysis model and reshapes them
 * into per-member series. extractResults queries each frame by name and finds the rows where the
 * step type changes, which splits the rows into blocks. It then either keeps every station or cuts
 * each block down to its first and last row. The six force components pass through the fix
 * helpers, which turn values into magnitudes when the absolute option is set. Frames whose query
 * fails are reported and left out, as are frames with one row or none, so every outer list stays
 * index-aligned with IDs.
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
    public class ResultsExtract1dForces : ResultsExtract1d
    {
        public ResultsExtract1dForces() : base() { }
        public ResultsExtract1dForces(List<int> elements, int resultcase, Results1DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, opt, combo, mb) { }

        /// <summary>
        /// Returns a ResultSet1dElementForces whose positions, six component lists and step types
        /// each hold one inner list per frame, in the order of IDs.
        /// </summary>
        internal override object extractResults(cSapModel model, string comboName, string ext)
        {
            // unit1 is passed by ref to setCaseSelectedReturnFalse, so the label stored in the
            // result set is whatever that call leaves in it.
            string unit1 = getPresentUnits();
            setCaseSelectedReturnFalse(model, ref unit1);
            // FrameForce takes these arrays and numberResults by ref and fills them for the
            // queried frame. The same variables are reused for every frame, so each frame
            // overwrites the previous frame's rows.
            int numberResults = 1;
            string[] obj = new string[numberResults];
            double[] objSta = new double[numberResults];
            string[] elm = new string[numberResults];
            double[] elmSta = new double[numberResults];
            string[] loadcase = new string[numberResults];
            string[] stepType = new string[numberResults];
            double[] stepNum = new double[numberResults];
            double[] p = new double[numberResults];
            double[] v2 = new double[numberResults];
            double[] v3 = new double[numberResults];
            double[] t = new double[numberResults];
            double[] m2 = new double[numberResults];
            double[] m3 = new double[numberResults];

            List<int> IDs = new List<int>();
            List<List<double>> positions = new List<List<double>>();
            List<List<double>> axial = new List<List<double>>();
            List<List<double>> majorShear = new List<List<double>>();
            List<List<double>> minorShear = new List<List<double>>();
            List<List<double>> torsion = new List<List<double>>();
            List<List<double>> majorMoment = new List<List<double>>();
            List<List<double>> minorMoment = new List<List<double>>();
            List<List<string>> Types = new List<List<string>>();
            for (int i = 0; i < ids.Count; i++)
            {
                SAPFrame fr = mModel.mData.mFrames[ids[i]];
                // ObjectElm asks for results by object name, and a return code of 0 means the
                // query succeeded.
                if (0 == model.Results.FrameForce(fr.Name, eItemTypeElm.ObjectElm, ref numberResults, ref obj, ref objSta, ref elm, ref elmSta, ref loadcase, ref stepType, ref stepNum, ref p, ref v2, ref v3, ref t, ref m2, ref m3))
                {
                    // A frame that reports one row or none is skipped without a message and gets
                    // no entry in IDs or in any list.
                    if (numberResults > 1)
                    {
                        IDs.Add(fr.ID);
                        List<double> stations = new List<double>();
                        List<double> ax = new List<double>(numberResults);
                        List<double> sMajor = new List<double>(numberResults);
                        List<double> sMinor = new List<double>(numberResults);
                        List<double> tor = new List<double>(numberResults);
                        List<double> mMajor = new List<double>(numberResults);
                        List<double> mMinor = new List<double>(numberResults);
                        // This copy of the step types is kept only on the intermediate path; both
                        // reduced paths below replace it.
                        List<string> types = (stepType == null || stepType.Length == 0 ? new List<string>() : stepType.ToList());
                        bool changetTypes = (stepType.Length != 0);
                        // steps collects each row index whose step type differs from the row
                        // before it, marking where a new block starts. For example, types Max,
                        // Max, Max, Min, Min, Min give steps {3}.
                        List<int> steps = new List<int>();
                        // type ends as the last step type seen. The two-row branch uses it for
                        // both rows, and it stays empty when no step types came back.
                        string type = "";
                        if (changetTypes)
                        {
                            type = stepType[0];
                            for (int j = 1; j < types.Count; j++)
                            {
                                string n = types[j];
                                if (string.Compare(type, n) != 0)
                                {
                                    type = n;
                                    steps.Add(j);
                                }
                            }
                        }
                        // Intermediate mode keeps every row, and stations gets one entry per row:
                        // the loop adds one entry for each row from 1 to numberResults - 2, plus
                        // the two end entries.
                        if (_options.mIntermediate)
                        {
                            stations = new List<double>(numberResults);
                            // The first station is the start node value mNodes[0] rather than
                            // objSta[0], and the last station is mNodes[1].
                            stations.Add(fr.mNodes[0]);
                            for (int j = 1; j < numberResults - 1; j++)
                            {
                                // At a block boundary j, the previous station is replaced by the
                                // end node and row j restarts at the start node. With six rows and
                                // steps {3}, the stations are n0, objSta[1], n1, n0, objSta[4],
                                // n1.
                                if (steps.Contains(j))
                                {
                                    stations[stations.Count - 1] = fr.mNodes[1];
                                    stations.Add(fr.mNodes[0]);
                                }
                                else
                                    stations.Add(objSta[j]);
                            }
                            stations.Add(fr.mNodes[1]);
                            // Every row's value is kept, with each component mapped through its
                            // fix helper.
                            ax = p.Select(x => fixAxial(x)).ToList();
                            sMajor = v2.Select(x => fixMajorShear(x)).ToList();
                            sMinor = v3.Select(x => fixMinorShear(x)).ToList();
                            tor = t.Select(x => fixTorsion(x)).ToList();
                            mMajor = m2.Select(x => fixMajorMoment(x)).ToList();
                            mMinor = m3.Select(x => fixMinorMoment(x)).ToList();
                        }
                        else
                        {
                            if (steps.Count > 0)
                            {
                                // Adding one past the last index as a final boundary lets the loop
                                // close the last block. With steps {3} and six results the pairs
                                // taken are (0,2) and (3,5).
                                steps.Add(numberResults);
                                // lastStep is the first row of the current block and m is its last
                                // row. Each block adds a start entry and an end entry to every
                                // list, both tagged with the step type of the block's first row,
                                // so each list ends with twice as many entries as there are
                                // blocks.
                                int lastStep = 0;
                                types = new List<string>();
                                foreach (int k in steps)
                                {
                                    stations.Add(fr.mNodes[0]);
                                    stations.Add(fr.mNodes[1]);
                                    int m = k - 1;
                                    string s = stepType[lastStep];
                                    types.Add(s);
                                    types.Add(s);
                                    ax.Add(fixAxial(p[lastStep]));
                                    ax.Add(fixAxial(p[m]));
                                    sMajor.Add(fixMajorShear(v2[lastStep]));
                                    sMajor.Add(fixMajorShear(v2[m]));
                                    sMinor.Add(fixMinorShear(v3[lastStep]));
                                    sMinor.Add(fixMinorShear(v3[m]));
                                    tor.Add(fixTorsion(t[lastStep]));
                                    tor.Add(fixTorsion(t[m]));
                                    mMajor.Add(fixMajorMoment(m2[lastStep]));
                                    mMajor.Add(fixMajorMoment(m2[m]));
                                    mMinor.Add(fixMinorMoment(m3[lastStep]));
                                    mMinor.Add(fixMinorMoment(m3[m]));
                                    lastStep = k;
                                }
                            }
                            else
                            {
                                // With a single step type, the frame is cut down to its first and
                                // last rows, placed at the start and end node values. With 11
                                // rows, m is 10.
                                stations = new List<double>(2);
                                stations.Add(fr.mNodes[0]);
                                stations.Add(fr.mNodes[1]);
                                int m = numberResults - 1;
                                types = new List<string>() { type, type };
                                ax.Add(fixAxial(p[0]));
                                ax.Add(fixAxial(p[m]));
                                sMajor.Add(fixMajorShear(v2[0]));
                                sMajor.Add(fixMajorShear(v2[m]));
                                sMinor.Add(fixMinorShear(v3[0]));
                                sMinor.Add(fixMinorShear(v3[m]));
                                tor.Add(fixTorsion(t[0]));
                                tor.Add(fixTorsion(t[m]));
                                mMajor.Add(fixMajorMoment(m2[0]));
                                mMajor.Add(fixMajorMoment(m2[m]));
                                mMinor.Add(fixMinorMoment(m3[0]));
                                mMinor.Add(fixMinorMoment(m3[m]));
                            }
                        }
                        // All lists are appended together, so index i of each outer list refers to
                        // the same frame as IDs[i].
                        positions.Add(stations);
                        axial.Add(ax);
                        majorShear.Add(sMajor);
                        minorShear.Add(sMinor);
                        torsion.Add(tor);
                        majorMoment.Add(mMajor);
                        minorMoment.Add(mMinor);
                        Types.Add(types);
                    }
                }
                else
                    valleBex.printMessage("Unable to get results of frame #" + fr.Name);
            }

            // The description joins comboName and ext around ", Member: ". The step types are
            // attached through the initializer.
            return new ResultSet1dElementForces(IDs, unit1, "results frame forces", comboName + ", Member: " + ext, positions, axial, majorShear, minorShear, torsion, majorMoment, minorMoment) { mStepTypes = Types };
        }
        /// <summary>
        /// All six fix helpers apply the same rule. With mAbsoluteXYZ set, -12.5 becomes 12.5;
        /// otherwise the sign is kept.
        /// </summary>
        double fixAxial(double t)
        {
            return (_options.mAbsoluteXYZ ? System.Math.Abs(t) : t);
        }
        double fixMajorShear(double t)
        {
            return (_options.mAbsoluteXYZ ? System.Math.Abs(t) : t);
        }
        double fixMinorShear(double t)
        {
            return (_options.mAbsoluteXYZ ? System.Math.Abs(t) : t);
        }
        double fixTorsion(double t)
        {
            return (_options.mAbsoluteXYZ ? System.Math.Abs(t) : t);
        }
        double fixMajorMoment(double t)
        {
            return (_options.mAbsoluteXYZ ? System.Math.Abs(t) : t);
        }
        double fixMinorMoment(double t)
        {
            return (_options.mAbsoluteXYZ ? System.Math.Abs(t) : t);
        }
    }
}
