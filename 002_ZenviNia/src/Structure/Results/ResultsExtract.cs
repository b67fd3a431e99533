using System.Collections.Generic;
using CSiAPIv1;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// Base of every results query: the ids of the queried objects, the load case or combination
    /// the results are read for, and the model that owns both.
    /// </summary>
    public abstract class ResultsExtract
    {
        internal List<int> ids = new List<int>();
        internal int mResultCase;
        internal bool mIsCombo;
        internal string mResultCaseName = "";
        internal StructureAnalysisModel mModel;

        public ResultsExtract() { }
        public ResultsExtract(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb)
        {
            this.ids = ids;
            mResultCase = resultcase;
            mIsCombo = combo;
            mModel = mb;
        }
        /// <summary>
        /// The case or combination is known by its name here, so no id is looked up when it is
        /// selected for output.
        /// </summary>
        public ResultsExtract(List<int> ids, string resultcase, bool combo, StructureAnalysisModel mb)
        {
            this.ids = ids;
            mResultCaseName = resultcase;
            mIsCombo = combo;
            mModel = mb;
        }
        public ResultsExtract(List<int> ids, StructureAnalysisModel model)
        {
            this.ids = ids;
            mModel = model;
        }

        /// <summary>
        /// Reads the results from the analysis program; force and length name the units the model
        /// is in. Gives null when the query has nothing to return.
        /// </summary>
        internal virtual object extractResults(cSapModel model, string force, string length)
        {
            return null;
        }

        /// <summary>
        /// Leaves only this query's case or combination selected for output and gives back its
        /// name; false when it is not in the model or cannot be selected.
        /// </summary>
        internal bool setCaseSelectedReturnFalse(cSapModel model, ref string caseName)
        {
            model.Results.Setup.DeselectAllCasesAndCombosForOutput();
            if (string.IsNullOrEmpty(mResultCaseName))
            {
                StructLoadAggregate load = null;
                if (mIsCombo)
                    load = mModel.mData.mLoadCombinations[mResultCase];
                else
                    load = mModel.mData.mLoadCases[mResultCase];
                if (load == null)
                    return false;
                caseName = load.Name;
            }
            else
                caseName = mResultCaseName;
            int ret = mIsCombo ? model.Results.Setup.SetComboSelectedForOutput(caseName, true) : model.Results.Setup.SetCaseSelectedForOutput(caseName, true);
            if (ret != 0)
            {
                valleBex.printMessage("Failed to select " + caseName + " for results");
                return false;
            }
            return true;
        }

        internal string getPresentUnits()
        {
            return mModel.mUnits.ToString();
        }
    }
}
