/*
 * Wraps a distributed load, held through the IStructDistributedLoad interface, as Grasshopper
 * data. Duplicating builds a new wrapper around the same Value, and a wrapper with no load prints
 * as an empty string.
 */
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_DistLoad : GH_Goo<IStructDistributedLoad>
    {
        public GH_DistLoad() { }
        public GH_DistLoad(IStructDistributedLoad pl) : base(pl) { }
        public GH_DistLoad(GH_DistLoad pl) : base(pl.Value) { }
        /// <summary>
        /// Called by Duplicate; the wrapper is new, but the wrapped load is handed over unchanged
        /// through the base constructor.
        /// </summary>
        public GH_DistLoad DuplicatePointLoad() { return new GH_DistLoad(this); }
        public override IGH_Goo Duplicate() { return DuplicatePointLoad(); }
        public override bool IsValid { get { return true; } }
        public override string ToString()
        {
            if (this.Value != null)
                return this.Value.ToString();
            return "";
        }
        public override string TypeDescription { get { return "Distributed Load - Defines a distributed load object"; } }
        public override string TypeName { get { return "Distributed Load"; } }
    }
}
