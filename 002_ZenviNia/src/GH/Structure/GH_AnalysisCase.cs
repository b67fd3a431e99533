/*
 * Wraps an SAP load case as Grasshopper data by building on GH_LoadAggregate, adding only the
 * names Grasshopper shows for this type.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_AnalysisCase : GH_LoadAggregate
    {
        public GH_AnalysisCase() : base() { }
        public GH_AnalysisCase(SAP.SAPLoadCase a) : base(a) { }
        /// <summary>
        /// Builds a new wrapper around the other wrapper's Value, so both wrappers hold the same
        /// load case.
        /// </summary>
        public GH_AnalysisCase(GH_AnalysisCase a) : base(a.Value) { }
        /// <summary>
        /// TypeDescription and TypeName are the texts Grasshopper shows for this data type in
        /// parameter tooltips and labels.
        /// </summary>
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Analysis Case";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP AnalysisCase";
            }
        }
    }
}
