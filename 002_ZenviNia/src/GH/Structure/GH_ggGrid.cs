/*
 * Wraps a ggGrid as Grasshopper goo so it can pass between components. Every constructor stores a
 * value, and the parameterless one uses a new default ggGrid.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_ggGrid : GH_GG_Goo<ggGrid>
    {
        public GH_ggGrid() : base(new ggGrid()) { }
        public GH_ggGrid(ggGrid a) : base(a) { }
        public GH_ggGrid(GH_ggGrid a) : base(a.Value) { }
        public override IGH_Goo Duplicate() { return new GH_ggGrid(this); }
        public override string TypeDescription => "Finite element mesh options";
        public override string TypeName => "GH_ggGrid";
    }
}
