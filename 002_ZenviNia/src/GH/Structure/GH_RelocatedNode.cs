/*
 * Pairs a node with a displacement vector, and GetModification turns the two into a RelocateNode
 * change to the model. When no vector is given, Displacement stays Vector3d.Unset. Point handling,
 * preview and baking all come from GH_DisplacedNode.
 */
using Rhino.Geometry;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    internal class GH_RelocatedNode : GH_DisplacedNode, IGH_StructureModification
    {
        internal Vector3d Displacement = Vector3d.Unset;
        internal GH_RelocatedNode() { }
        internal GH_RelocatedNode(GH_RelocatedNode a, Vector3d displacement) : base(a) { Displacement = displacement; }
        internal GH_RelocatedNode(GH_RelocatedNode a) : base(a) { Displacement = a.Displacement; }
        internal GH_RelocatedNode(StructNode a) : base(a) { }
        internal GH_RelocatedNode(StructNode a, Vector3d displacement) : base(a) { Displacement = displacement; }
        public ModifyModel GetModification()
        {
            return new RelocateNode(Value, Displacement);
        }
    }
}
