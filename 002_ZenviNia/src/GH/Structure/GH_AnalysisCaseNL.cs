/*
 * Narrows the analysis-case wrapper to non-linear SAP load cases. It adds its own type names and a
 * Duplicate that keeps the derived type.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_AnalysisCaseNL : GH_AnalysisCase
    {
        public GH_AnalysisCaseNL() : base() { }
        public GH_AnalysisCaseNL(SAP.SAPLoadCaseNonLinear a) : base(a) { }
        /// <summary>
        /// The as cast gives null when the source's Value is not a SAPLoadCaseNonLinear, and that
        /// null is then passed on to the base.
        /// </summary>
        public GH_AnalysisCaseNL(GH_AnalysisCaseNL a) : base(a.Value as SAP.SAPLoadCaseNonLinear) { }
        /// <summary>
        /// Overridden so that a duplicate made through IGH_Goo is again a GH_AnalysisCaseNL and not
        /// a plain analysis case.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_AnalysisCaseNL(this); }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Non-Linear Case";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP Non-LinearCase";
            }
        }
    }
}
