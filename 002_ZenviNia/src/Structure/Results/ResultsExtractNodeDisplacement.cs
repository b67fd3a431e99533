/*
 * Reads the translational displacement of each selected joint for one load case or combination and
 * collects it as a vector, tracking the longest and shortest vectors. extractResults first clears
 * the output selection and selects only the requested case or combination. It then queries the
 * joints in two passes: the first finds the first joint with a result to seed the max and min, and
 * the second compares the rest by vector length. Only the first returned row and the three
 * translations are used.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.StructSections;
using Rhino.Geometry;
using System.Collections.Generic;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtractNodeDisplacement : ResultsExtract
    {
        public ResultsExtractNodeDisplacement(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb) { }
        internal List<object> emptyResults()
        {
            return new List<object>();
        }
        internal override object extractResults(cSapModel model, string comboName, string ext)
        {
            // All cases and combos are deselected first so that only the one selected below feeds
            // the output; the return code of this call is not checked.
            int result = model.Results.Setup.DeselectAllCasesAndCombosForOutput();
            StructLoadAggregate c = null;
            if (mIsCombo)
            {
                // mResultCase indexes either the load combinations or the load cases, depending on
                // mIsCombo. A null entry or a failed selection returns null, and no result set is
                // built.
                c = mModel.mData.mLoadCombinations[mResultCase];
                if (c == null)
                    return null;
                if (model.Results.Setup.SetComboSelectedForOutput(c.Name) != 0)
                {
                    valleBex.printMessage("Unable to select Load Combination " + c.Name);
                    return null;
                }
            }
            else
            {
                c = mModel.mData.mLoadCases[mResultCase];
                if (c == null)
                    return null;
                if (model.Results.Setup.SetCaseSelectedForOutput(c.Name) != 0)
                {
                    valleBex.printMessage("Unable to select Load Case " + c.Name);
                    return null;
                }
                // For a modal case, mode shape output is requested from mode 1 to mode 1.
                if (c is SAPLoadCaseModal)
                    model.Results.Setup.SetOptionModeShape(1, 1);
            }
            int common = 1;
            string[] obj = new string[1];
            string[] elm = new string[1];
            string[] loadcase = new string[1];
            string[] stepType = new string[1];
            double[] stepNum = new double[1];
            double[] u1 = new double[1];
            double[] u2 = new double[1];
            double[] u3 = new double[1];
            double[] r1 = new double[1];
            double[] r2 = new double[1];
            double[] r3 = new double[1];

            List<int> IDs = new List<int>();
            List<Vector3d> vectors = new List<Vector3d>();
            Vector3d Maxx = new Vector3d();
            Vector3d Minn = new Vector3d();
            // The two loops share i. The first loop stops once assigned becomes true, but its
            // increment still runs, so the second loop starts just after the seed joint. If no
            // joint returns a result, i equals ids.Count, the second loop does nothing, and Maxx
            // and Minn stay zero vectors.
            bool assigned = false;
            int i = 0;
            for (; !assigned && i < ids.Count; i++)
            {
                int n = ids[i];
                StructNode nd = mModel.mData.mJoints[n];
                // The first pass queries by Element and reports failures, while the second pass
                // uses ObjectElm and skips failures silently.
                if (0 != model.Results.JointDispl(nd.Name, eItemTypeElm.Element, ref common, ref obj, ref elm, ref loadcase, ref stepType, ref stepNum, ref u1, ref u2, ref u3, ref r1, ref r2, ref r3))
                {
                    valleBex.printMessage("Unable to get results of assignedNode #" + nd.Name);
                    continue;
                }
                if (common > 0)
                {
                    // Only row 0 is read, even if the query returns more rows, and the rotations
                    // r1 to r3 are ignored.
                    Maxx = Minn = new Vector3d((double)u1.GetValue(0), (double)u2.GetValue(0), (double)u3.GetValue(0));
                    IDs.Add(ids[i]);
                    vectors.Add(Minn);
                    assigned = true;
                }
            }

            for (; i < ids.Count; i++)
            {
                int n = ids[i];
                StructNode nd = mModel.mData.mJoints[n];
                if (0 != model.Results.JointDispl(nd.Name, eItemTypeElm.ObjectElm, ref common, ref obj, ref elm, ref loadcase, ref stepType, ref stepNum, ref u1, ref u2, ref u3, ref r1, ref r2, ref r3))
                    continue;
                if (common > 0)
                {
                    Vector3d v = new Vector3d((double)u1.GetValue(0), (double)u2.GetValue(0), (double)u3.GetValue(0));
                    // Vectors are compared by length. A vector (3, 4, 0), of length 5, replaces a
                    // max of length 4, and equal lengths keep the earlier vector.
                    if (v.Length > Maxx.Length)
                        Maxx = v;
                    if (v.Length < Minn.Length)
                        Minn = v;
                    IDs.Add(ids[i]);
                    vectors.Add(v);
                }
            }
            // c.Name labels the set with the selected case or combination.
            return new ResultSetNode(IDs, c.Name, "Maximum Displacement", "Minimum Displacement", vectors, Maxx, Minn);
        }
    }
}
