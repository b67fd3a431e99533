/*
 * Wraps a general structural load as Grasshopper data, with a subclass for beam prestress loads.
 * The text shown is the load's own, or empty when none is held, and Duplicate builds a new wrapper
 * around the same load.
 */
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_StructLoad : GH_Goo<StructLoad>
    {
        public GH_StructLoad() { }
        public GH_StructLoad(StructLoad pl) : base(pl) { }
        public GH_StructLoad(GH_StructLoad pl) : base(pl.Value) { }
        public GH_StructLoad DuplicatePointLoad() { return new GH_StructLoad(this); }
        public override IGH_Goo Duplicate() { return DuplicatePointLoad(); }
        public override bool IsValid { get { return true; } }
        public override string ToString()
        {
            if (this.Value != null)
                return this.Value.ToString();
            return "";
        }
        public override string TypeDescription { get { return "StructLoad - Defines a generic load on a structural object"; } }
        public override string TypeName { get { return "StructLoad"; } }
    }

    /// <summary>
    /// Only narrows the constructor to prestress loads. Duplicate is inherited, so a copy comes
    /// back as a plain GH_StructLoad holding the same load.
    /// </summary>
    public class GH_StructPrestressLoad : GH_StructLoad
    {
        public GH_StructPrestressLoad() { }
        public GH_StructPrestressLoad(StructLoadBeamPrestress pl) : base(pl) { }
    }
}
