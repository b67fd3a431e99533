/*
 * Reads per-joint results for one load case or combination, with one class each for reaction
 * forces, reaction moments and accelerations. Each extractResults clears the output selection,
 * selects the case, then queries the analysis API for every joint in ids and keeps the first row
 * of the returned arrays as a Vector3d. A first loop queries with eItemTypeElm.Element until some
 * joint yields data and seeds max and min with that vector. A second loop continues with
 * eItemTypeElm.ObjectElm and updates max and min by vector length. Only joints that return data
 * reach the ResultSetNode.
 */
using CSiAPIv1;
using ZenviNia.Structure.StructLoads;
using Rhino.Geometry;
using System.Collections.Generic;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtractNodeReactionF : ResultsExtract
    {
        /// <summary>
        /// Takes the result case as a string, while the moment and acceleration extractors take an
        /// int.
        /// </summary>
        public ResultsExtractNodeReactionF(List<int> ids, string resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb) { }
        /// <summary>
        /// Returns a new empty list on each call; reaction data come from extractResults.
        /// </summary>
        internal List<object> getResultNodeReactionF()
        {
            List<object> res = new List<object>();
            return res;
        }
        internal override object extractResults(CSiAPIv1.cSapModel model, string sDir, string sDescrip)
        {
            // Deselecting every case and combination first leaves the output selection empty
            // before setCaseSelectedReturnFalse runs and fills caseName.
            bool bret = model.Results.Setup.DeselectAllCasesAndCombosForOutput() == 0;
            string caseName = "";
            setCaseSelectedReturnFalse(model, ref caseName);
            // len and these size-one buffers are passed by reference, so JointReact can overwrite
            // them; after each call only index 0 is read.
            int len = 1;
            string[] names = new string[1];
            string[] elements = new string[1];
            string[] loadcase = new string[1];
            string[] stepType = new string[1];
            double[] stepNum = new double[1];
            double[] fx = new double[1];
            double[] fy = new double[1];
            double[] fz = new double[1];
            double[] mx = new double[1];
            double[] my = new double[1];
            double[] mz = new double[1];
            List<int> ptids = new List<int>();
            List<Vector3d> vals = new List<Vector3d>();
            Vector3d max = new Vector3d();
            Vector3d min = new Vector3d();
            Vector3d vec;
            // rec turns true at the first joint that returns data, which ends the seeding loop.
            bool rec = false;

            int i = 0;
            // The for's i++ runs before !rec is tested again, so after a joint seeds max and min,
            // the second loop starts at the next id rather than the same one.
            for (; !rec && i < ids.Count; i++)
            {
                StructNode node = mModel.mData.mJoints[ids[i]];
                if (0 == model.Results.JointReact(node.Name, CSiAPIv1.eItemTypeElm.Element, ref len, ref names, ref elements, ref loadcase, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz))
                {
                    if (len > 0)
                    {
                        vec = new Vector3d((double)fx.GetValue(0), (double)fy.GetValue(0), (double)fz.GetValue(0));
                        max = vec;
                        min = vec;
                        ptids.Add(ids[i]);
                        vals.Add(vec);
                        rec = true;
                    }
                }
                else
                    valleBex.printMessage("Result reaction failed for group: " + node.Name);
            }
            // Joints after the seed are queried with ObjectElm instead of Element. Extremes go by
            // length: with a seed (3, 4, 0) of length 5, a later (0, 0, 12) becomes max and (1, 0,
            // 0) becomes min, each keeping its own signs.
            for (; i < ids.Count; i++)
            {
                StructNode node = mModel.mData.mJoints[ids[i]];
                if (0 == model.Results.JointReact(node.Name, CSiAPIv1.eItemTypeElm.ObjectElm, ref len, ref names, ref elements, ref loadcase, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz))
                {
                    if (len > 0)
                    {
                        vec = new Vector3d((double)fx.GetValue(0), (double)fy.GetValue(0), (double)fz.GetValue(0));
                        if (vec.Length > max.Length)
                            max = vec;
                        if (vec.Length < min.Length)
                            min = vec;
                        ptids.Add(ids[i]);
                        vals.Add(vec);
                    }
                }
            }
            // If no joint returns data, ptids and vals are empty and max and min stay zero
            // vectors.
            return new ResultSetNode(ptids, caseName, "kN", "Forces", vals, max, min);
        }
    }
    /// <summary>
    /// Uses the same two-phase scheme as the force extractor, but builds each vector from mx, my
    /// and mz instead of fx, fy and fz.
    /// </summary>
    public class ResultsExtractNodeReactionM : ResultsExtract
    {
        public ResultsExtractNodeReactionM(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb) { }
        internal List<object> getResultNodeReactionM()
        {
            List<object> res = new List<object>();
            return res;
        }
        internal override object extractResults(CSiAPIv1.cSapModel model, string sDir, string sDescrip)
        {
            bool bret = model.Results.Setup.DeselectAllCasesAndCombosForOutput() == 0;
            string caseName = "";
            setCaseSelectedReturnFalse(model, ref caseName);
            int len = 1;
            string[] names = new string[1];
            string[] elements = new string[1];
            string[] loadcase = new string[1];
            string[] stepType = new string[1];
            double[] stepNum = new double[1];
            double[] fx = new double[1];
            double[] fy = new double[1];
            double[] fz = new double[1];
            double[] mx = new double[1];
            double[] my = new double[1];
            double[] mz = new double[1];
            List<int> ptids = new List<int>();
            List<Vector3d> vals = new List<Vector3d>();
            Vector3d max = new Vector3d();
            Vector3d min = new Vector3d();
            Vector3d vec;
            bool rec = false;

            int i = 0;
            for(; !rec && i < ids.Count; i++)
            {
                StructNode node = mModel.mData.mJoints[ids[i]];
                if (0 == model.Results.JointReact(node.Name, CSiAPIv1.eItemTypeElm.Element, ref len, ref names, ref elements, ref loadcase, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz))
                {
                    if (len > 0)
                    {
                        vec = new Vector3d((double)mx.GetValue(0), (double)my.GetValue(0), (double)mz.GetValue(0));
                        max = vec;
                        min = vec;
                        ptids.Add(ids[i]);
                        vals.Add(vec);
                        rec = true;
                    }
                }
                else
                    valleBex.printMessage("Result reaction failed for group: " + node.Name);
            }
            for (; i < ids.Count; i++)
            {
                StructNode node = mModel.mData.mJoints[ids[i]]; 
                // Here the len check is part of the condition, so a failed call and an empty
                // result are both skipped without a message.
                if (0 == model.Results.JointReact(node.Name, CSiAPIv1.eItemTypeElm.ObjectElm, ref len, ref names, ref elements, ref loadcase, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz) && len > 0)
                {
                    vec = new Vector3d((double)mx.GetValue(0), (double)my.GetValue(0), (double)mz.GetValue(0));
                    if (vec.Length > max.Length)
                        max = vec;
                    if (vec.Length < min.Length)
                        min = vec;
                    ptids.Add(ids[i]);
                    vals.Add(vec);
                }
            }
            return new ResultSetNode(ptids, caseName, "kN", "Moments", vals, max, min);
        }
    }
    /// <summary>
    /// Uses the same two-phase scheme with JointAcc, but selects the case itself from mResultCase
    /// and mIsCombo instead of calling setCaseSelectedReturnFalse.
    /// </summary>
    public class ResultsExtractNodeAcceleration : ResultsExtract
    {
        public ResultsExtractNodeAcceleration(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb) { }
        internal List<object> getResultNodeAcceleration()
        {
            List<object> res = new List<object>();
            return res;
        }
        internal override object extractResults(CSiAPIv1.cSapModel model, string sDir, string sDescrip)
        {
            bool bret = model.Results.Setup.DeselectAllCasesAndCombosForOutput() == 0;
            // sl holds the case or combination that was found; its Name both selects the output
            // and names the returned set.
            StructLoadAggregate sl = null;
            // mIsCombo picks whether mResultCase is looked up among combinations or among load
            // cases; an unknown key or a failed selection returns null.
            if (mIsCombo)
            {
                sl = mModel.mData.mLoadCombinations[mResultCase];
                if (sl == null)
                    return null;
                if (0 != model.Results.Setup.SetComboSelectedForOutput(sl.Name, true))
                {
                    valleBex.printMessage("Failed to set combo selected: " + sl.Name);
                    return null;
                }
            }
            else
            {
                sl = mModel.mData.mLoadCases[mResultCase];
                if (sl == null)
                    return null;
                if (0 != model.Results.Setup.SetCaseSelectedForOutput(sl.Name, true))
                {
                    valleBex.printMessage("Failed to set case selected: " + sl.Name);
                    return null;
                }
            }
            int len = 1;
            string[] names = new string[1];
            string[] elements = new string[1];
            string[] loadcase = new string[1];
            string[] stepType = new string[1];
            double[] stepNum = new double[1];
            double[] fx = new double[1];
            double[] fy = new double[1];
            double[] fz = new double[1];
            double[] mx = new double[1];
            double[] my = new double[1];
            double[] mz = new double[1];
            List<int> ptids = new List<int>();
            List<Vector3d> vals = new List<Vector3d>();
            Vector3d max = new Vector3d();
            Vector3d min = new Vector3d();
            Vector3d vec;
            bool rec = false;

            int i = 0;
            for (; !rec && i < ids.Count; i++)
            {
                StructNode node = mModel.mData.mJoints[ids[i]];
                // As in the reaction extractors, the fx, fy and fz arrays returned by JointAcc
                // supply the vector.
                if (0 == model.Results.JointAcc(node.Name, CSiAPIv1.eItemTypeElm.Element, ref len, ref names, ref elements, ref loadcase, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz))
                {
                    if (len > 0)
                    {
                        vec = new Vector3d((double)fx.GetValue(0), (double)fy.GetValue(0), (double)fz.GetValue(0));
                        max = vec;
                        min = vec;
                        ptids.Add(ids[i]);
                        vals.Add(vec);
                        rec = true;
                    }
                }
                else
                    valleBex.printMessage("Failed to get acceleration for group: " + node.Name);
            }
            for (; i < ids.Count; i++)
            {
                StructNode node = mModel.mData.mJoints[ids[i]];
                if (0 == model.Results.JointAcc(node.Name, CSiAPIv1.eItemTypeElm.ObjectElm, ref len, ref names, ref elements, ref loadcase, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz) && len > 0)
                {
                    vec = new Vector3d((double)fx.GetValue(0), (double)fy.GetValue(0), (double)fz.GetValue(0));
                    if (vec.Length > max.Length)
                        max = vec;
                    if (vec.Length < min.Length)
                        min = vec;
                    ptids.Add(ids[i]);
                    vals.Add(vec);
                }
            }
            // Null is returned only from the selection step; if no joint has data, a set with
            // empty lists and zero max and min is still returned.
            return new ResultSetNode(ptids, sl.Name, "m/sec^2", "Acceleration", vals, max, min);
        }
    }
}
