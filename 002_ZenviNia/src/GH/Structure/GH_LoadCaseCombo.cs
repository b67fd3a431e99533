/*
 * Wraps a StructLoadCaseCombination as Grasshopper data on top of GH_LoadAggregate and marks it as
 * an IGH_ComboCandidate. Like the load-case wrapper, it can be read as an integer ID through
 * CastTo. The ID property gives the same number as those casts.
 */
using System.Reflection;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_LoadCaseCombo : GH_LoadAggregate, IGH_ComboCandidate
    {
        /// <summary>
        /// A parameterless instance wraps a newly constructed combination.
        /// </summary>
        public GH_LoadCaseCombo() : base(new StructLoadCaseCombination()) { }
        public GH_LoadCaseCombo(StructLoadCaseCombination a) : base(a) { }
        public GH_LoadCaseCombo(GH_LoadCaseCombo a) : base(a.Value) { }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Load Case Combination";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP LoadCase Combo";
            }
        }
        public int ID { get { return Value.ID; } }
        public override IGH_Goo Duplicate() { return new GH_LoadCaseCombo(this); }
        /// <summary>
        /// Checks the GH_TypeLib.t_gh_int type first and t_int32 second. A target that accepts
        /// both, such as object, receives a GH_Integer holding Value.ID, not a plain int. Any other
        /// target fails and is reset to default.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_int))
            {
                target = (T)(object)new Grasshopper.Kernel.Types.GH_Integer(Value.ID); return true;
            }
            else if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int32)) { target = (T)(object)Value.ID; return true; }
            target = default(T); return false;
        }
    }
}
