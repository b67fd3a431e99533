using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// A node of the structure model as the components pass it between them. It casts to its point
    /// and to its ID.
    /// </summary>
    public class GH_StructNode : GH_GeometricGoo<StructNode>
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

        public override BoundingBox Boundingbox
        {
            get { return IsValid ? new BoundingBox(Value.Point, Value.Point) : BoundingBox.Empty; }
        }
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (!IsValid)
                return BoundingBox.Empty;
            Point3d pt = Value.Point;
            pt.Transform(xform);
            return new BoundingBox(pt, pt);
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_StructNode(this); }
        /// <summary>
        /// A model node is not moved by geometry components: transforms and morphs give nothing.
        /// </summary>
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }
        public override bool CastTo<Q>(out Q target)
        {
            if (IsValid)
            {
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_point))
                {
                    target = (Q)(object)new GH_Point(Value.Point);
                    return true;
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
                {
                    target = (Q)(object)Value.Point;
                    return true;
                }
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
            return base.CastTo(out target);
        }
        public override string TypeName
        {
            get { return "Node"; }
        }
        public override string TypeDescription
        {
            get { return "Node of the structure model"; }
        }
        public override string ToString()
        {
            return IsValid ? Value.ToString() : "Node";
        }
    }

    /// <summary>
    /// A beam, frame, cable or tendon of the structure model as the components pass it between
    /// them. It casts to its curve and to its ID.
    /// </summary>
    public class GH_StructBeam : GH_GeometricGoo<IStructBeam>
    {
        public GH_StructBeam() { }
        public GH_StructBeam(IStructBeam beam) : base(beam) { }
        public GH_StructBeam(GH_StructBeam other) : base(other.Value) { }

        public override BoundingBox Boundingbox
        {
            get { return IsValid && Value.Curve != null ? Value.Curve.GetBoundingBox(true) : BoundingBox.Empty; }
        }
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (!IsValid || Value.Curve == null)
                return BoundingBox.Empty;
            Curve crv = Value.Curve.DuplicateCurve();
            crv.Transform(xform);
            return crv.GetBoundingBox(true);
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_StructBeam(this); }
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }
        public override bool CastTo<Q>(out Q target)
        {
            if (IsValid)
            {
                if (Value.Curve != null && typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
                {
                    target = (Q)(object)new GH_Curve(Value.Curve);
                    return true;
                }
                if (Value.Curve != null && typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve))
                {
                    target = (Q)(object)Value.Curve;
                    return true;
                }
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
            return base.CastTo(out target);
        }
        public override string TypeName
        {
            get { return "Beam"; }
        }
        public override string TypeDescription
        {
            get { return "Beam element of the structure model"; }
        }
        public override string ToString()
        {
            return IsValid ? Value.ToString() : "Beam";
        }
    }

    /// <summary>
    /// A finite element of the structure model (a shell or plate) as the components pass it
    /// between them. It casts to its face mesh and to its ID.
    /// </summary>
    public class GH_StructFiniteElement : GH_GeometricGoo<IStructFiniteElement>
    {
        public GH_StructFiniteElement() { }
        public GH_StructFiniteElement(IStructFiniteElement element) : base(element) { }
        public GH_StructFiniteElement(GH_StructFiniteElement other) : base(other.Value) { }

        public override BoundingBox Boundingbox
        {
            get { return IsValid && Value.Face != null ? Value.Face.GetBoundingBox(true) : BoundingBox.Empty; }
        }
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (!IsValid || Value.Face == null)
                return BoundingBox.Empty;
            Mesh face = Value.Face.DuplicateMesh();
            face.Transform(xform);
            return face.GetBoundingBox(true);
        }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_StructFiniteElement(this); }
        public override IGH_GeometricGoo Transform(Transform xform) { return null; }
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }
        public override bool CastTo<Q>(out Q target)
        {
            if (IsValid)
            {
                if (Value.Face != null && typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_mesh))
                {
                    target = (Q)(object)new GH_Mesh(Value.Face);
                    return true;
                }
                if (Value.Face != null && typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
                {
                    target = (Q)(object)Value.Face;
                    return true;
                }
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
            return base.CastTo(out target);
        }
        public override string TypeName
        {
            get { return "Finite Element"; }
        }
        public override string TypeDescription
        {
            get { return "Finite element of the structure model"; }
        }
        public override string ToString()
        {
            return IsValid ? Value.ToString() : "Finite Element";
        }
    }
}
