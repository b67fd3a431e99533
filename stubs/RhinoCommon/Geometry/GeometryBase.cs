// Stands in for the CAD host's geometry library: GeometryBase, Point, TextDot, SpaceMorph, ComponentIndex and the shared enums.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum CurveEnd { None = 0, Start = 1, End = 2, Both = 3 }
    public enum CurveExtensionStyle { Line = 0, Arc = 1, Smooth = 2 }
    public enum CurveOffsetCornerStyle { None = 0, Sharp = 1, Round = 2, Smooth = 3, Chamfer = 4 }
    public enum Continuity { None = 0, C0_continuous = 1, C1_continuous = 2, C2_continuous = 3 }
    public enum PointContainment { Unset = 0, Inside = 1, Outside = 2, Coincident = 3 }
    public enum LoftType { Normal = 0, Loose = 1, Tight = 2, Straight = 3, Uniform = 5 }
    internal enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, BrepTrim = 4, BrepLoop = 5, MeshVertex = 11, MeshFace = 13 }

    public struct ComponentIndex
    {
        internal ComponentIndex(ComponentIndexType type, int index) : this() { ComponentIndexType = type; Index = index; }
        internal ComponentIndexType ComponentIndexType { get; private set; }
        internal int Index { get; private set; }
    }

    public abstract class GeometryBase : IDisposable
    {
        public abstract bool Transform(Transform xform);
        /// <summary>
        /// Always true here unless a subclass overrides it, whereas RhinoCommon checks the
        /// underlying object's validity.
        /// </summary>
        public virtual bool IsValid { get { return true; } }

        /// <summary>Points whose bounding box is the object's bounding box.</summary>
        internal abstract IEnumerable<Point3d> BoxPoints();

        public bool Translate(Vector3d translationVector) { return Transform(Geometry.Transform.Translation(translationVector)); }
        public bool Translate(double x, double y, double z) { return Transform(Geometry.Transform.Translation(x, y, z)); }
        public bool Scale(double scaleFactor) { return Transform(Geometry.Transform.Scale(Point3d.Origin, scaleFactor)); }
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            return Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
        }

        /// <summary>
        /// The accurate flag is ignored, so the box always bounds BoxPoints(); RhinoCommon computes
        /// only an estimate when the flag is false.
        /// </summary>
        public BoundingBox GetBoundingBox(bool accurate) { return new BoundingBox(BoxPoints()); }

        /// <summary>Bounding box in the plane's coordinates.</summary>
        public BoundingBox GetBoundingBox(Plane plane)
        {
            Transform toPlane = Geometry.Transform.ChangeBasis(Plane.WorldXY, plane);
            return new BoundingBox(BoxPoints().Select(p => toPlane * p));
        }

        internal BoundingBox GetBoundingBox(Transform xform) { return new BoundingBox(BoxPoints().Select(p => xform * p)); }

        /// <summary>
        /// Changes nothing and always returns true, whereas RhinoCommon may convert the geometry to
        /// a deformable form.
        /// </summary>
        public bool MakeDeformable() { return true; }
        public abstract GeometryBase Duplicate();
        /// <summary>
        /// Empty, so no native memory is released, unlike RhinoCommon.
        /// </summary>
        public void Dispose() { }
    }

    public class Point : GeometryBase
    {
        public Point(Point3d location) { Location = location; }
        public Point3d Location { get; set; }
        public override bool IsValid { get { return Location.IsValid; } }
        public override bool Transform(Transform xform) { Location = xform * Location; return true; }
        internal override IEnumerable<Point3d> BoxPoints() { yield return Location; }
        public override GeometryBase Duplicate() { return new Point(Location); }
    }

    public class TextDot : GeometryBase
    {
        public TextDot(string text, Point3d location) { Text = text; Point = location; }
        internal string Text { get; set; }
        internal Point3d Point { get; set; }
        public override bool Transform(Transform xform) { Point = xform * Point; return true; }
        internal override IEnumerable<Point3d> BoxPoints() { yield return Point; }
        public override GeometryBase Duplicate() { return new TextDot(Text, Point); }
    }

    public abstract class SpaceMorph
    {
    }
}
