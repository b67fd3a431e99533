/*
 * Carries a structural node together with its own copy of the node's location, so a displaced
 * position can be previewed, cast and baked without changing the node until that is needed.
 * Construction copies the node's Point into mPoint. Bounds, previews and casts to points all read
 * mPoint, while casts to integers read the node's ID. CastFrom and BakeGeometry are the two places
 * that write mPoint back into the node.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    internal class GH_DisplacedNode : GH_GeometricGoo<StructNode>, IGH_BakeAwareData, IGH_PreviewData
    {
        public GH_DisplacedNode() { }
        internal GH_DisplacedNode(GH_DisplacedNode a) : base(a.Value) { if (a != null) mPoint = a.mPoint; }
        /// <summary>
        /// Point3d is a value type, so this is an independent copy of the node's location; it stays
        /// at the origin when the wrapper is built from a null node.
        /// </summary>
        internal Point3d mPoint;
        internal GH_DisplacedNode(StructNode a) : base(a) { if (a != null) mPoint = a.Point; }
        /// <summary>
        /// Transforms a local copy of mPoint, so the stored point is untouched, and returns a
        /// zero-size box around the result; for example, moving a point at (2,3,4) by (1,0,0) gives
        /// a box from (3,3,4) to (3,3,4).
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            Point3d pt = mPoint;
            pt.Transform(xform);
            BoundingBox bbox = new BoundingBox(pt, pt);
            bbox.MakeValid();
            return bbox;
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_DisplacedNode(this); }
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }
        public override Boolean LoadGeometry()
        {
            return false;
        }
        public override bool LoadGeometry(RhinoDoc doc)
        {
            return false;
        }
        public override BoundingBox Boundingbox
        {
            get
            {
                return new BoundingBox(mPoint, mPoint);
            }
        }
        public BoundingBox GetBounds()
        {
            return Boundingbox;
        }
        /// <summary>
        /// Accepts anything Grasshopper can convert to a point, but only when a node is already
        /// wrapped. The new location goes into both mPoint and the node. With no node the call
        /// returns false, even if the conversion succeeded.
        /// </summary>
        public override bool CastFrom(object source)
        {
            GH_Point point = new GH_Point();
            if (GH_Convert.ToGHPoint(source, GH_Conversion.Both, ref point))
            {
                if (this.Value != null)
                {
                    mPoint = point.Value;
                    this.Value.Point = mPoint;
                    return true;
                }
            }
            return false;
        }
        public override bool IsGeometryLoaded
        {
            get { return true; }
        }
        public override bool IsReferencedGeometry
        {
            get { return false; }
        }
        public override Guid ReferenceID
        {
            get { return Guid.Empty; }
            set { }
        }
        /// <summary>
        /// Checks run in this order: point wrapper, Point3d, integer wrapper, int, and the first
        /// match wins. The test asks whether Q can hold each type, so a target of object receives a
        /// GH_Point. The two integer casts return the node ID and so need a wrapped node.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_point))
            {
                target = (Q)(object)new GH_Point(mPoint);
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
            {
                target = (Q)(object)mPoint;
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_int))
            {
                target = (Q)(object)new GH_Integer(this.Value.ID);
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_int32))
            {
                target = (Q)(object)(this.Value.ID);
                return true;
            }
            target = default(Q);
            return false;
        }
        public override IGH_Goo Duplicate() { return new GH_DisplacedNode(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Structural node - Displaced structural node resulted from a model analysis"; }
        }
        public override string TypeName
        {
            get { return "Node[a]"; }
        }
        public bool ReadNode(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }
        public bool WriteNode(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("StructureNodeTag").SetString("data", Value.ToString());
            return true;
        }
        /// <summary>
        /// Copies mPoint into the node first, so the baked object sits at the displaced location
        /// rather than at the node's earlier one.
        /// </summary>
        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid guid)
        {
            Value.Point = mPoint;
            guid = pelnoVan.bakeNode(doc, this.Value);
            return true;
        }
        public BoundingBox ClippingBox
        {
            get { return Boundingbox; }
        }
        public override string ToString()
        {
            if (Value == null)
                return "Node";
            return Value.ToString();
        }
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }
        /// <summary>
        /// Draws only the point, 5 pixels wide, in the colour Grasshopper passes for the current
        /// state; the mesh pass draws nothing.
        /// </summary>
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawPoint(mPoint, PointStyle.ActivePoint, 5, args.Color);
        }
    }
}
