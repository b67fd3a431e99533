/*
 * Wraps a face load on a panel or wall as Grasshopper data. There is no parameterless constructor,
 * so an instance starts from a given load or from another wrapper, and both constructors assign
 * Value directly. A duplicate therefore holds the same Value, and a wrapper with no load prints as
 * empty text.
 */
using ZenviNia.Structure.StructLoads;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.Structure
{
    public class GH_LoadFace : GH_Goo<StructLoad2DFace>
    {
        public GH_LoadFace(StructLoad2DFace l) { this.Value = l; }
        public GH_LoadFace(GH_LoadFace pl) { this.Value = pl.Value; }
        public GH_LoadFace DuplicateFaceLoad() { return new GH_LoadFace(this); }
        public override IGH_Goo Duplicate() { return DuplicateFaceLoad(); }
        public override bool IsValid { get { return true; } }
        public override string ToString()
        {
            if (this.Value != null)
                return this.Value.ToString();
            return "";
        }
        public override string TypeDescription { get { return "Face Load - Defines a distributed load applied to the face of a panel or wall"; } }
        public override string TypeName { get { return "Face Load"; } }
    }
}
