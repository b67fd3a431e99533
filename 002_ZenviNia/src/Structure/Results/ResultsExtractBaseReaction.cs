/*
 * Reads the base reaction totals for one load case or combination: extractResults clears the
 * output selection, selects the case, calls BaseReact and wraps the first returned row in a
 * ResultBaseReaction. The constructor passes an empty id list, because no joints are queried.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using ZenviNia.Structure;
using CSiAPIv1;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtractBaseReaction : ResultsExtract
    {
        public ResultsExtractBaseReaction(string resultcase, bool combo, StructureAnalysisModel mb) : base(new List<int>(), resultcase, combo, mb) { }
        internal override object extractResults(CSiAPIv1.cSapModel model, string sDir, string sDescrip)
        {
            // Deselecting every case and combination first leaves the output selection empty
            // before setCaseSelectedReturnFalse runs and fills caseName.
            bool bret = model.Results.Setup.DeselectAllCasesAndCombosForOutput() == 0;
            string caseName = "";
            setCaseSelectedReturnFalse(model, ref caseName);
            int len = 1;
            string[] _case = { caseName };
            string[] stepType = { };
            double[] stepNum = { };
            double[] fx = { };
            double[] fy = { };
            double[] fz = { };
            double[] mx = { };
            double[] my = { };
            double[] mz = { };
            double gx = 0;
            double gy = 0;
            double gz = 0;

            model.Results.BaseReact(ref len, ref _case, ref stepType, ref stepNum, ref fx, ref fy, ref fz, ref mx, ref my, ref mz, ref gx, ref gy, ref gz);
            // Only index 0 of each array is used, and a missing entry becomes 0; for example, fx
            // holding [12.5, 13.0] gives 12.5. With len 0 the method returns null.
            if (len > 0)
                return new ResultBaseReaction(caseName, "END", "", fx.Length > 0 ? fx[0] : 0, fy.Length > 0 ? fy[0] : 0, fz.Length > 0 ? fz[0] : 0, mx.Length > 0 ? mx[0] : 0, my.Length > 0 ? my[0] : 0, mz.Length > 0 ? mz[0] : 0, new Point3d(gx, gy, gz));
            return null;
        }
   }
 }
