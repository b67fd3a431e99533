// Stands in for the geometry goo of Grasshopper.Kernel.Types: GH_Point, GH_Vector, GH_Plane, GH_Curve, GH_Brep, GH_Mesh.
using System.Globalization;
using GH_IO.Serialization;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public partial class GH_Point : GH_GeometricGoo<Point3d>
    {
        public GH_Point() : base(Point3d.Origin) { }
        public GH_Point(Point3d point) : base(point) { }

        public override bool IsValid { get { return m_value.IsValid; } }
        public override string TypeName { get { return "Point"; } }
        public override string TypeDescription { get { return "A 3D point"; } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{{{0}, {1}, {2}}}", m_value.X, m_value.Y, m_value.Z); }

        public override BoundingBox Boundingbox { get { return new BoundingBox(m_value, m_value); } }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            Point3d p = m_value;
            p.Transform(xform);
            return new BoundingBox(p, p);
        }

        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Point(m_value); }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Point3d p = m_value;
            p.Transform(xform);
            return new GH_Point(p);
        }

        /// <summary>No space morph is applied here.</summary>
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }

        public override bool CastFrom(object source)
        {
            Point3d p = Point3d.Unset;
            if (!GH_Convert.ToPoint3d(source, ref p, GH_Conversion.Both))
                return false;
            m_value = p;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return GH_Convert.ToType(m_value, ref target); }

        public override bool Write(GH_IWriter writer)
        {
            writer.SetDouble("X", m_value.X);
            writer.SetDouble("Y", m_value.Y);
            writer.SetDouble("Z", m_value.Z);
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            double x = 0, y = 0, z = 0;
            if (!reader.TryGetDouble("X", ref x) || !reader.TryGetDouble("Y", ref y) || !reader.TryGetDouble("Z", ref z))
                return false;
            m_value = new Point3d(x, y, z);
            return true;
        }
    }

    public partial class GH_Vector : GH_GeometricGoo<Vector3d>
    {
        public GH_Vector() : base(Vector3d.Zero) { }
        public GH_Vector(Vector3d vector) : base(vector) { }

        public override bool IsValid { get { return m_value.IsValid; } }
        public override string TypeName { get { return "Vector"; } }
        public override string TypeDescription { get { return "A 3D vector"; } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{{{0}, {1}, {2}}}", m_value.X, m_value.Y, m_value.Z); }

        /// <summary>A vector has no place, so no box.</summary>
        public override BoundingBox Boundingbox { get { return BoundingBox.Empty; } }
        public override BoundingBox GetBoundingBox(Transform xform) { return BoundingBox.Empty; }
        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Vector(m_value); }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Vector3d v = m_value;
            v.Transform(xform);
            return new GH_Vector(v);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }

        public override bool CastFrom(object source)
        {
            Vector3d v = Vector3d.Unset;
            if (!GH_Convert.ToVector3d(source, ref v, GH_Conversion.Both))
                return false;
            m_value = v;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return GH_Convert.ToType(m_value, ref target); }

        public override bool Write(GH_IWriter writer) { return new GH_Point(new Point3d(m_value.X, m_value.Y, m_value.Z)).Write(writer); }

        public override bool Read(GH_IReader reader)
        {
            GH_Point point = new GH_Point();
            if (!point.Read(reader))
                return false;
            m_value = new Vector3d(point.Value.X, point.Value.Y, point.Value.Z);
            return true;
        }
    }

    public partial class GH_Plane : GH_GeometricGoo<Plane>
    {
        public GH_Plane() : base(Plane.WorldXY) { }
        public GH_Plane(Plane plane) : base(plane) { }

        public override bool IsValid { get { return m_value.IsValid; } }
        public override string TypeName { get { return "Plane"; } }
        public override string TypeDescription { get { return "A 3D plane"; } }

        public override string ToString()
        {
            Point3d o = m_value.Origin;
            Vector3d z = m_value.ZAxis;
            return string.Format(CultureInfo.InvariantCulture, "O({0}, {1}, {2}) Z({3}, {4}, {5})", o.X, o.Y, o.Z, z.X, z.Y, z.Z);
        }

        public override BoundingBox Boundingbox { get { return new BoundingBox(m_value.Origin, m_value.Origin); } }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            Point3d o = m_value.Origin;
            o.Transform(xform);
            return new BoundingBox(o, o);
        }

        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Plane(m_value); }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Plane p = m_value;
            p.Transform(xform);
            return new GH_Plane(p);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }

        public override bool CastFrom(object source)
        {
            Plane p = Plane.Unset;
            if (!GH_Convert.ToPlane(source, ref p, GH_Conversion.Both))
                return false;
            m_value = p;
            return true;
        }

        public override bool CastTo<Q>(ref Q target) { return GH_Convert.ToType(m_value, ref target); }

        /// <summary>Draws a plane in a viewport; no viewport is drawn here.</summary>
        public static void DrawPlane(DisplayPipeline pipeline, Plane plane) { }
    }

    public partial class GH_Curve : GH_GeometricGoo<Curve>
    {
        public GH_Curve() { }
        public GH_Curve(Curve curve) : base(curve) { }

        public override string TypeName { get { return "Curve"; } }
        public override string TypeDescription { get { return "A curve"; } }
        public override string ToString() { return m_value == null ? "Null Curve" : m_value.GetType().Name; }

        public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (m_value == null)
                return BoundingBox.Empty;
            Curve c = m_value.DuplicateCurve();
            c.Transform(xform);
            return c.GetBoundingBox(true);
        }

        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Curve(m_value == null ? null : m_value.DuplicateCurve()); }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            if (m_value == null)
                return null;
            Curve c = m_value.DuplicateCurve();
            c.Transform(xform);
            return new GH_Curve(c);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }

        public override bool CastFrom(object source)
        {
            Curve c = null;
            if (!GH_Convert.ToCurve(source, ref c, GH_Conversion.Both))
                return false;
            m_value = c;
            return true;
        }
    }

    public partial class GH_Brep : GH_GeometricGoo<Brep>
    {
        public GH_Brep() { }
        public GH_Brep(Brep brep) : base(brep) { }

        public override string TypeName { get { return "Brep"; } }
        public override string TypeDescription { get { return "A boundary representation (Brep)"; } }
        public override string ToString() { return m_value == null ? "Null Brep" : "Brep"; }

        public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (m_value == null)
                return BoundingBox.Empty;
            Brep b = m_value.DuplicateBrep();
            b.Transform(xform);
            return b.GetBoundingBox(true);
        }

        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Brep(m_value == null ? null : m_value.DuplicateBrep()); }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            if (m_value == null)
                return null;
            Brep b = m_value.DuplicateBrep();
            b.Transform(xform);
            return new GH_Brep(b);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }

        public override bool CastFrom(object source)
        {
            Brep b = null;
            if (!GH_Convert.ToBrep(source, ref b, GH_Conversion.Both))
                return false;
            m_value = b;
            return true;
        }
    }

    public partial class GH_Mesh : GH_GeometricGoo<Mesh>
    {
        public GH_Mesh() { }
        public GH_Mesh(Mesh mesh) : base(mesh) { }

        public override string TypeName { get { return "Mesh"; } }
        public override string TypeDescription { get { return "A polygon mesh"; } }
        public override string ToString() { return m_value == null ? "Null Mesh" : "Mesh"; }

        public override BoundingBox Boundingbox { get { return m_value == null ? BoundingBox.Empty : m_value.GetBoundingBox(true); } }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (m_value == null)
                return BoundingBox.Empty;
            Mesh m = m_value.DuplicateMesh();
            m.Transform(xform);
            return m.GetBoundingBox(true);
        }

        public override IGH_GeometricGoo DuplicateGeometry() { return new GH_Mesh(m_value == null ? null : m_value.DuplicateMesh()); }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            if (m_value == null)
                return null;
            Mesh m = m_value.DuplicateMesh();
            m.Transform(xform);
            return new GH_Mesh(m);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph) { return null; }

        public override bool CastFrom(object source)
        {
            // Only a Mesh, bare or inside goo, is taken, so a Brep or any other shape fails the
            // cast; in Grasshopper GH_Mesh goes through GH_Convert.ToMesh, which can also mesh
            // other geometry.
            object raw = source is IGH_Goo ? ((IGH_Goo)source).ScriptVariable() : source;
            if (!(raw is Mesh))
                return false;
            m_value = (Mesh)raw;
            return true;
        }
    }
}
