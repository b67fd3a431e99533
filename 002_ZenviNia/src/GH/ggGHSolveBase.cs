using Grasshopper.Kernel;
using System.Windows.Forms;
using System.IO;
using alveLor;
using Grasshopper.Kernel.Types;
using Grasshopper;
using ZenviNia.Structure;

namespace ZenviNia.GH
{
    /// <summary>
    /// Provides all bases for all updateable components.
    /// </summary>
    public abstract class ggGHSolveBase : ggGHComp
    {
        internal bool mAnalysis = true;
        internal bool mFirstRun = false;
        /// <summary>
        /// The first call always returns true so the component computes once, even after mAnalysis
        /// was cleared.
        /// </summary>
        internal virtual bool run()
        {
            if (!mFirstRun)
            {
                mFirstRun = true;
                return true;
            }
            return mAnalysis;
        }

        /// <summary>
        /// Initializes a new instance of the ggGHSolveBase abstract class.
        /// </summary>
        public ggGHSolveBase(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        { }
        /// <summary>
        /// A root is a solve component none of whose inputs is fed by another component of this
        /// family, so the staged solution can start from it.
        /// </summary>
        internal bool IsRoot()
        {
            foreach (IGH_Param input in Params.Input)
                foreach (IGH_Param source in input.Sources)
                    if (source.Owner is ggGHComp)
                        return false;
            return true;
        }
        #region File I/O
        /// <summary>
        /// Clear all copies of data stored locally in this component
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            // Clearing data after a finished solution turns analysis off, so later runs return
            // false from run() after the first.
            if (Phase == GH_SolutionPhase.Computed)
                mAnalysis = false;
        }
        #endregion File I/O
    }
}
