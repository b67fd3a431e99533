/*
 * Wraps a point load, held through the IStructPointLoad interface, as Grasshopper data. Both
 * constructors need an argument and assign Value directly, so duplicating yields a new wrapper
 * holding the same Value. A wrapper with no load prints as an empty string.
 */
using ZenviNia.Structure.StructLoads;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.Structure
{
    public class GH_LoadPoint : GH_Goo<IStructPointLoad>
    {
        public GH_LoadPoint(IStructPointLoad pl) { this.Value = pl; }
        public GH_LoadPoint(GH_LoadPoint pl) { this.Value = pl.Value; }
        public GH_LoadPoint DuplicatePointLoad() { return new GH_LoadPoint(this); }
        public override IGH_Goo Duplicate() { return DuplicatePointLoad(); }
        public override bool IsValid { get { return true; } }
        public override string ToString()
        {
            if (this.Value != null)
                return this.Value.ToString();
            return "";
        }
        public override string TypeDescription { get { return "Point Load - Defines a concentrated load applied at a point"; } }
        public override string TypeName { get { return "Point Load"; } }
    }
}
