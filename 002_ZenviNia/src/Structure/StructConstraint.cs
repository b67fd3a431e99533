/*
 * Holds a constraint definition id and node restraints whose first three flags start set and whose
 * last three start cleared.
 */
using ZenviNia.Ifc;

namespace ZenviNia.Structure
{
    public class StructConstraint : StructObj
    {
        internal int ConstraintDef;
        internal StructNodeRestraint restraints = new StructNodeRestraint(true, true, true, false, false, false);
        public StructConstraint() { }
        protected StructConstraint(string name):base(0,name)
        {
        }
    }
}
