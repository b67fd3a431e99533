/*
 * Wraps nodes, beams and finite elements of the structure model as Grasshopper geometric data. The
 * abstract base fixes the cast order: first the subclass's own geometry, then the object's ID as
 * GH_Integer, then as int, then Grasshopper's default cast. Each subclass supplies only its
 * bounding box, its duplicate and its geometry cast. Each one builds its boxes from transformed
 * copies, so computing a box leaves the stored geometry where it is.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// An object of the structure model as the components pass it between them. It casts to its
    /// geometry and to its ID; geometry components do not move it, so transforms and morphs give
    /// nothing.
    /// </summary>
    public abstract class GH_StructGeometryGoo<T> : GH_GeometricGoo<T> where T : class, IStructObj
    {
        protected GH_StructGeometryGoo() { }
        protected GH_StructGeometryGoo(T value) : base(value) { }

        /// <summary>
        /// Casts to the object's own geometry; false when the target is not one of its forms.
        /// </summary>
        protected abstract bool CastGeometry<Q>(out Q target);

        public override BoundingBox Boundingbox
        {
            // The identity transform makes this the box of the geometry where it lies.
            get { return GetBoundingBox(Rhino.Geometry.Transform.Identity); }
        }
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }
        /// <summary>
        /// An invalid value skips every branch and goes straight to the base cast.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (IsValid)
            {
                // The test asks whether Q can hold the library type, so a broad target such as
                // object or IGH_Goo is met by the geometry branch first. The ID is returned only
                // when Q cannot take the geometry or there is no geometry, as for a beam without a
                // curve cast to GH_Integer.
                if (CastGeometry(out target))
                    return true;
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_int))
                {
                    target = (Q)(object)new GH_Integer(Value.ID);
                    return true;
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_int32))
                {
                    target = (Q)(object)Value.ID;
                    return true;
                }
            }
            return base.CastTo(ref target);
        }
        public override string ToString()
        {
            // An invalid goo prints its type name, such as "Node", instead of the value.
            return IsValid ? Value.ToString() : TypeName;
        }
    }

    /// <summary>
    /// A node of the structure model; it casts to its point.
    /// </summary>
    public class GH_StructNode : GH_StructGeometryGoo<StructNode>
    {
        public GH_StructNode() { }
        public GH_StructNode(StructNode node) : base(node) { }
        public GH_StructNode(GH_StructNode other) : base(other.Value) { }

        /// <summary>
        /// The node itself, as the deconstruct component outputs it.
        /// </summary>
        public StructNode Node
        {
            get { return Value; }
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (!IsValid)
                return BoundingBox.Empty;
            // Point3d is a struct, so transforming this local copy leaves the node's own point in
            // place; the resulting box is a single point.
            Point3d pt = Value.Point;
            pt.Transform(xform);
            return new BoundingBox(pt, pt);
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_StructNode(this); }
        protected override bool CastGeometry<Q>(out Q target)
        {
            // The out parameter must be set on every path, so it starts as the default and stays
            // that way when false is returned.
            target = default(Q);
            // GH_Point is tested before Point3d, so a target that can hold both, such as object,
            // receives the Grasshopper wrapper.
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_point))
                target = (Q)(object)new GH_Point(Value.Point);
            else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
                target = (Q)(object)Value.Point;
            else
                return false;
            return true;
        }
        public override string TypeName
        {
            get { return "Node"; }
        }
        public override string TypeDescription
        {
            get { return "Node of the structure model"; }
        }
    }

    /// <summary>
    /// A beam, frame, cable or tendon of the structure model; it casts to its curve.
    /// </summary>
    public class GH_StructBeam : GH_StructGeometryGoo<IStructBeam>
    {
        public GH_StructBeam() { }
        public GH_StructBeam(IStructBeam beam) : base(beam) { }
        public GH_StructBeam(GH_StructBeam other) : base(other.Value) { }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (!IsValid || Value.Curve == null)
                return BoundingBox.Empty;
            // The curve is duplicated before the transform, so the beam's own curve is not moved.
            Curve crv = Value.Curve.DuplicateCurve();
            crv.Transform(xform);
            // Passing true asks for an accurate box and not a faster estimate.
            return crv.GetBoundingBox(true);
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_StructBeam(this); }
        protected override bool CastGeometry<Q>(out Q target)
        {
            target = default(Q);
            // Without a curve this cast fails, so CastTo goes on to the ID casts.
            if (Value.Curve == null)
                return false;
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
                target = (Q)(object)new GH_Curve(Value.Curve);
            else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve))
                target = (Q)(object)Value.Curve;
            else
                return false;
            return true;
        }
        public override string TypeName
        {
            get { return "Beam"; }
        }
        public override string TypeDescription
        {
            get { return "Beam element of the structure model"; }
        }
    }

    /// <summary>
    /// A finite element of the structure model (a shell or plate); it casts to its face mesh.
    /// </summary>
    public class GH_StructFiniteElement : GH_StructGeometryGoo<IStructFiniteElement>
    {
        public GH_StructFiniteElement() { }
        public GH_StructFiniteElement(IStructFiniteElement element) : base(element) { }
        public GH_StructFiniteElement(GH_StructFiniteElement other) : base(other.Value) { }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (!IsValid || Value.Face == null)
                return BoundingBox.Empty;
            // The mesh is copied before the transform, so the element's own face stays in place.
            Mesh face = Value.Face.DuplicateMesh();
            face.Transform(xform);
            return face.GetBoundingBox(true);
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_StructFiniteElement(this); }
        protected override bool CastGeometry<Q>(out Q target)
        {
            target = default(Q);
            // A missing face makes the geometry cast fail, which leaves the ID casts in CastTo to
            // try next.
            if (Value.Face == null)
                return false;
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_mesh))
                target = (Q)(object)new GH_Mesh(Value.Face);
            else if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
                target = (Q)(object)Value.Face;
            else
                return false;
            return true;
        }
        public override string TypeName
        {
            get { return "Finite Element"; }
        }
        public override string TypeDescription
        {
            get { return "Finite element of the structure model"; }
        }
    }
}
