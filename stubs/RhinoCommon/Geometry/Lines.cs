// Stands in for the CAD host's geometry library: Line, Polyline, Arc, Circle, Rectangle3d, Cylinder, Ellipse, Triangle3d.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Collections;

namespace Rhino.Geometry
{
    public struct Line : IEquatable<Line>
    {
        Point3d m_from, m_to;
        public Line(Point3d from, Point3d to) { m_from = from; m_to = to; }
        public Line(Point3d start, Vector3d span) { m_from = start; m_to = start + span; }
        public Line(double x0, double y0, double z0, double x1, double y1, double z1) : this(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1)) { }

        public Point3d From { get { return m_from; } set { m_from = value; } }
        public Point3d To { get { return m_to; } set { m_to = value; } }
        public double FromX { get { return m_from.X; } set { m_from.X = value; } }
        public double FromY { get { return m_from.Y; } set { m_from.Y = value; } }
        public double FromZ { get { return m_from.Z; } set { m_from.Z = value; } }
        public double ToZ { get { return m_to.Z; } set { m_to.Z = value; } }
        public static Line Unset { get { return new Line(Point3d.Unset, Point3d.Unset); } }
        public bool IsValid { get { return m_from.IsValid && m_to.IsValid && m_from != m_to; } }
        public double Length { get { return m_from.DistanceTo(m_to); } }
        public Vector3d Direction { get { return m_to - m_from; } }
        public Vector3d UnitTangent { get { Vector3d v = Direction; v.Unitize(); return v; } }

        public Point3d PointAt(double t) { return m_from + t * (m_to - m_from); }

        /// <summary>Parameter of the closest point on the infinite line.</summary>
        public double ClosestParameter(Point3d testPoint)
        {
            Vector3d d = m_to - m_from;
            double dd = d * d;
            return dd <= 0 ? 0 : ((testPoint - m_from) * d) / dd;
        }

        public Point3d ClosestPoint(Point3d testPoint, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(testPoint);
            if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
            return PointAt(t);
        }

        public double DistanceTo(Point3d testPoint, bool limitToFiniteSegment) { return ClosestPoint(testPoint, limitToFiniteSegment).DistanceTo(testPoint); }

        public bool Transform(Transform xform)
        {
            m_from = xform * m_from; m_to = xform * m_to;
            return true;
        }

        internal void Flip() { Point3d p = m_from; m_from = m_to; m_to = p; }

        internal NurbsCurve ToNurbsCurve() { return new LineCurve(this).ToNurbsCurve(); }

        public bool Equals(Line other) { return m_from == other.m_from && m_to == other.m_to; }
        public override bool Equals(object obj) { return obj is Line && Equals((Line)obj); }
        public override int GetHashCode() { return m_from.GetHashCode() ^ (m_to.GetHashCode() * 31); }
        public override string ToString() { return m_from + "," + m_to; }
    }

    /// <summary>Ordered points; parameter t runs from 0 at the first point to Count-1 at the last, one unit a segment.</summary>
    public class Polyline : Point3dList
    {
        public Polyline() { }
        /// <summary>
        /// The capacity argument is ignored in this stub, while RhinoCommon reserves that much room
        /// in the list.
        /// </summary>
        public Polyline(int initialCapacity) { }
        public Polyline(IEnumerable<Point3d> collection) : base(collection) { }

        public bool IsClosed { get { return Count >= 4 && this[0].DistanceTo(this[Count - 1]) <= RhinoMath.ZeroTolerance; } }
        public bool IsClosedWithinTolerance(double tolerance) { return Count >= 4 && this[0].DistanceTo(this[Count - 1]) <= tolerance; }
        public int SegmentCount { get { return Math.Max(0, Count - 1); } }

        public double Length
        {
            get
            {
                double l = 0;
                for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]);
                return l;
            }
        }

        public Polyline Duplicate() { return new Polyline(this); }

        public Line SegmentAt(int index)
        {
            if (index < 0 || index >= SegmentCount) return Line.Unset;
            return new Line(this[index], this[index + 1]);
        }

        public Point3d PointAt(double t)
        {
            if (Count == 0) return Point3d.Unset;
            if (Count == 1) return this[0];
            int i = Math.Max(0, Math.Min(Count - 2, (int)Math.Floor(t)));
            return SegmentAt(i).PointAt(t - i);
        }

        public double ClosestParameter(Point3d testPoint)
        {
            if (Count < 2) return 0;
            double best = 0, bestD = double.MaxValue;
            for (int i = 0; i < Count - 1; i++)
            {
                Line s = SegmentAt(i);
                double t = Math.Max(0, Math.Min(1, s.ClosestParameter(testPoint)));
                double d = s.PointAt(t).DistanceToSquared(testPoint);
                if (d < bestD) { bestD = d; best = i + t; }
            }
            return best;
        }

        public Point3d ClosestPoint(Point3d testPoint) { return PointAt(ClosestParameter(testPoint)); }

        public Polyline Trim(Interval domain)
        {
            double t0 = Math.Max(0, domain.Min), t1 = Math.Min(Count - 1, domain.Max);
            Polyline r = new Polyline { PointAt(t0) };
            for (int i = (int)Math.Floor(t0) + 1; i < t1; i++) r.Add(this[i]);
            r.Add(PointAt(t1));
            return r;
        }

        public bool EpsilonEquals(Polyline other, double epsilon)
        {
            if (other == null || other.Count != Count) return false;
            for (int i = 0; i < Count; i++) if (!this[i].EpsilonEquals(other[i], epsilon)) return false;
            return true;
        }

        internal NurbsCurve ToNurbsCurve() { return new PolylineCurve(this).ToNurbsCurve(); }
    }

    /// <summary>Circular arc: a plane centred on the arc's centre, a radius and an angle interval (radians) from the plane's x axis.</summary>
    public struct Arc : IEquatable<Arc>
    {
        Plane m_plane;
        double m_radius;
        Interval m_angle;

        public Arc(Plane plane, double radius, double angleRadians) { m_plane = plane; m_radius = radius; m_angle = new Interval(0, angleRadians); }
        public Arc(Circle circle, double angleRadians) : this(circle.Plane, circle.Radius, angleRadians) { }
        public Arc(Circle circle, Interval angleIntervalRadians) { m_plane = circle.Plane; m_radius = circle.Radius; m_angle = angleIntervalRadians; }

        /// <summary>Arc through three points.</summary>
        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            this = Unset;
            Plane p; double r;
            if (!Circle.ThroughPoints(startPoint, pointOnInterior, endPoint, out p, out r)) return;
            Vector3d x = startPoint - p.Origin;
            x.Unitize();
            m_plane = new Plane(p.Origin, x, Vector3d.CrossProduct(p.ZAxis, x));
            m_radius = r;
            m_angle = new Interval(0, AngleOf(m_plane, endPoint, false));
        }

        /// <summary>Arc from a start point, the tangent there, and an end point.</summary>
        public Arc(Point3d pointA, Vector3d tangentA, Point3d pointB)
        {
            this = Unset;
            Vector3d chord = pointB - pointA, t = tangentA;
            Vector3d n = Vector3d.CrossProduct(t, chord);
            if (!t.Unitize() || !n.Unitize()) return;
            Vector3d u = Vector3d.CrossProduct(n, t);
            double du = chord * u;
            if (Math.Abs(du) <= RhinoMath.ZeroTolerance) return;
            double r = (chord * chord) / (2 * du);
            Point3d c = pointA + r * u;
            Vector3d x = pointA - c;
            x.Unitize();
            m_plane = new Plane(c, x, t);
            m_radius = Math.Abs(r);
            m_angle = new Interval(0, AngleOf(m_plane, pointB, false));
        }

        // Angle of a point about the plane's z axis from its x axis, in (0, 2π] (or [0, 2π) when zeroAllowed).
        internal static double AngleOf(Plane plane, Point3d point, bool zeroAllowed)
        {
            Vector3d d = point - plane.Origin;
            double a = Math.Atan2(d * plane.YAxis, d * plane.XAxis);
            if (a < 0) a += 2 * Math.PI;
            if (!zeroAllowed && a <= 1e-12) a = 2 * Math.PI;
            return a;
        }

        public static Arc Unset { get { return new Arc { m_plane = Plane.Unset, m_radius = RhinoMath.UnsetValue, m_angle = Interval.Unset }; } }
        public bool IsValid { get { return m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > 0 && m_angle.IsValid && m_angle.Length > 0 && m_angle.Length <= 2 * Math.PI + 1e-12; } }
        public Plane Plane { get { return m_plane; } set { m_plane = value; } }
        public double Radius { get { return m_radius; } set { m_radius = value; } }
        internal double Diameter { get { return 2 * m_radius; } }
        public Point3d Center { get { return m_plane.Origin; } }
        public Interval AngleDomain { get { return m_angle; } set { m_angle = value; } }
        public double StartAngle { get { return m_angle.T0; } set { m_angle = new Interval(value, m_angle.T1); } }
        public double EndAngle { get { return m_angle.T1; } set { m_angle = new Interval(m_angle.T0, value); } }
        public double Angle { get { return m_angle.Length; } }
        public double AngleDegrees { get { return RhinoMath.ToDegrees(Angle); } }
        public double Length { get { return m_radius * Angle; } }
        public bool IsCircle { get { return Math.Abs(Angle - 2 * Math.PI) <= RhinoMath.ZeroTolerance; } }
        public Point3d StartPoint { get { return PointAt(m_angle.T0); } }
        public Point3d MidPoint { get { return PointAt(m_angle.Mid); } }
        public Point3d EndPoint { get { return PointAt(m_angle.T1); } }

        public Point3d PointAt(double t) { return m_plane.Origin + m_radius * (Math.Cos(t) * m_plane.XAxis + Math.Sin(t) * m_plane.YAxis); }
        public Vector3d TangentAt(double t) { return -Math.Sin(t) * m_plane.XAxis + Math.Cos(t) * m_plane.YAxis; }

        public double ClosestParameter(Point3d testPoint)
        {
            double a = AngleOf(m_plane, testPoint, true);
            // bring the angle into the arc's interval, else take the nearer end
            double t0 = m_angle.T0, t1 = m_angle.T1;
            double k = Math.Floor((a - t0) / (2 * Math.PI));
            a -= k * 2 * Math.PI;
            if (a <= t1) return a;
            return PointAt(t0).DistanceTo(testPoint) <= PointAt(t1).DistanceTo(testPoint) ? t0 : t1;
        }

        public Point3d ClosestPoint(Point3d testPoint) { return PointAt(ClosestParameter(testPoint)); }

        public void Reverse()
        {
            m_plane = new Plane(m_plane.Origin, m_plane.XAxis, -m_plane.YAxis);
            m_angle = new Interval(-m_angle.T1, -m_angle.T0);
        }

        public bool Transform(Transform xform)
        {
            Point3d s = xform * StartPoint, m = xform * MidPoint, e = xform * EndPoint;
            if (IsCircle)
            {
                Circle c = new Circle(m_plane, m_radius);
                if (!c.Transform(xform)) return false;
                this = new Arc(c, m_angle);
                return true;
            }
            Arc a = new Arc(s, m, e);
            if (!a.IsValid) return false;
            this = a;
            return true;
        }

        /// <summary>
        /// This stub builds the box from 65 sample points along the arc, so it can fall slightly
        /// short of the arc's true extremes between samples. RhinoCommon's box encloses the whole
        /// arc.
        /// </summary>
        public BoundingBox BoundingBox()
        {
            BoundingBox b = new BoundingBox(StartPoint, StartPoint);
            for (int i = 1; i <= 64; i++) b.Union(PointAt(m_angle.ParameterAt(i / 64.0)));
            return b;
        }

        internal NurbsCurve ToNurbsCurve() { return NurbsCurve.FromArc(this); }

        public bool Equals(Arc other) { return m_plane == other.m_plane && m_radius == other.m_radius && m_angle.Equals(other.m_angle); }
        public override bool Equals(object obj) { return obj is Arc && Equals((Arc)obj); }
        public override int GetHashCode() { return m_plane.GetHashCode() ^ m_radius.GetHashCode() ^ m_angle.GetHashCode(); }
    }

    public struct Circle
    {
        Plane m_plane;
        double m_radius;

        public Circle(Plane plane, double radius) { m_plane = plane; m_radius = radius; }
        public Circle(Arc arc) { m_plane = arc.Plane; m_radius = arc.Radius; }
        public Circle(Point3d point1, Point3d point2, Point3d point3)
        {
            m_plane = Plane.Unset; m_radius = RhinoMath.UnsetValue;
            Plane p; double r;
            if (ThroughPoints(point1, point2, point3, out p, out r)) { m_plane = p; m_radius = r; }
        }

        /// <summary>Plane centred on the circle through three points, its x axis towards the first point, turning from a to b to c.</summary>
        internal static bool ThroughPoints(Point3d a, Point3d b, Point3d c, out Plane plane, out double radius)
        {
            plane = Plane.Unset; radius = RhinoMath.UnsetValue;
            Vector3d ab = b - a, ac = c - a;
            Vector3d n = Vector3d.CrossProduct(ab, ac);
            double nn = n * n;
            if (nn <= 1e-24 * Math.Max(1, (ab * ab) * (ac * ac))) return false;
            Vector3d toCenter = (Vector3d.CrossProduct(n, ab) * (ac * ac) + Vector3d.CrossProduct(ac, n) * (ab * ab)) / (2 * nn);
            Point3d center = a + toCenter;
            Vector3d x = a - center;
            radius = x.Length;
            x.Unitize(); n.Unitize();
            plane = new Plane(center, x, Vector3d.CrossProduct(n, x));
            return plane.IsValid;
        }

        public static Circle Unset { get { return new Circle(Plane.Unset, RhinoMath.UnsetValue); } }
        public bool IsValid { get { return m_plane.IsValid && RhinoMath.IsValidDouble(m_radius) && m_radius > 0; } }
        public Plane Plane { get { return m_plane; } set { m_plane = value; } }
        public double Radius { get { return m_radius; } set { m_radius = value; } }
        public double Diameter { get { return 2 * m_radius; } set { m_radius = value / 2; } }
        public Point3d Center { get { return m_plane.Origin; } set { m_plane.Origin = value; } }

        internal Point3d PointAt(double t) { return new Arc(this, 2 * Math.PI).PointAt(t); }
        public Vector3d TangentAt(double t) { return new Arc(this, 2 * Math.PI).TangentAt(t); }
        public bool ClosestParameter(Point3d testPoint, out double t)
        {
            t = Arc.AngleOf(m_plane, testPoint, true);
            return IsValid;
        }
        public void Reverse() { m_plane = new Plane(m_plane.Origin, m_plane.XAxis, -m_plane.YAxis); }

        internal bool Transform(Transform xform)
        {
            Point3d c = xform * m_plane.Origin;
            Vector3d x = xform * (m_plane.Origin + m_radius * m_plane.XAxis) - c;
            Vector3d y = xform * (m_plane.Origin + m_radius * m_plane.YAxis) - c;
            if (Math.Abs(x.Length - y.Length) > 1e-9 * Math.Max(1, x.Length)) return false;
            m_radius = x.Length;
            m_plane = new Plane(c, x, y);
            return m_plane.IsValid;
        }

        internal NurbsCurve ToNurbsCurve() { return new Arc(this, 2 * Math.PI).ToNurbsCurve(); }
    }

    public struct Rectangle3d
    {
        Plane m_plane;
        Interval m_x, m_y;

        public Rectangle3d(Plane plane, Interval width, Interval height) { m_plane = plane; m_x = width; m_y = height; }
        public Rectangle3d(Plane plane, Point3d cornerA, Point3d cornerB)
        {
            m_plane = plane;
            double ax, ay, bx, by;
            plane.ClosestParameter(cornerA, out ax, out ay);
            plane.ClosestParameter(cornerB, out bx, out by);
            m_x = new Interval(ax, bx); m_y = new Interval(ay, by);
        }

        public static Rectangle3d Unset { get { return new Rectangle3d(Plane.Unset, Interval.Unset, Interval.Unset); } }
        public bool IsValid { get { return m_plane.IsValid && m_x.IsValid && m_y.IsValid && m_x.Length != 0 && m_y.Length != 0; } }
        public Plane Plane { get { return m_plane; } set { m_plane = value; } }
        public Interval X { get { return m_x; } set { m_x = value; } }
        public Interval Y { get { return m_y; } set { m_y = value; } }
        public double Width { get { return Math.Abs(m_x.Length); } }
        public double Height { get { return Math.Abs(m_y.Length); } }
        public Point3d Center { get { return m_plane.PointAt(m_x.Mid, m_y.Mid); } }
        internal double Area { get { return Width * Height; } }

        /// <summary>Corners counter-clockwise from (X.T0, Y.T0).</summary>
        public Point3d Corner(int index)
        {
            switch (index)
            {
                case 0: return m_plane.PointAt(m_x.T0, m_y.T0);
                case 1: return m_plane.PointAt(m_x.T1, m_y.T0);
                case 2: return m_plane.PointAt(m_x.T1, m_y.T1);
                case 3: return m_plane.PointAt(m_x.T0, m_y.T1);
                default: return Point3d.Unset;
            }
        }

        public Polyline ToPolyline() { return new Polyline { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) }; }
        internal NurbsCurve ToNurbsCurve() { return ToPolyline().ToNurbsCurve(); }

        /// <summary>Rectangle from a closed polyline of four corners: its plane on the first corner and first edge.</summary>
        public static Rectangle3d CreateFromPolyline(IEnumerable<Point3d> polyline, out double deviation, out double angleDeviation)
        {
            deviation = 0; angleDeviation = 0;
            List<Point3d> pts = polyline == null ? new List<Point3d>() : polyline.ToList();
            if (pts.Count == 5 && pts[0].DistanceTo(pts[4]) <= RhinoMath.ZeroTolerance) pts.RemoveAt(4);
            if (pts.Count != 4) return Unset;
            Plane pl = new Plane(pts[0], pts[1] - pts[0], pts[3] - pts[0]);
            if (!pl.IsValid) return Unset;
            double w = (pts[1] - pts[0]) * pl.XAxis, h = (pts[3] - pts[0]) * pl.YAxis;
            Rectangle3d r = new Rectangle3d(pl, new Interval(0, w), new Interval(0, h));
            for (int i = 0; i < 4; i++)
            {
                deviation = Math.Max(deviation, r.Corner(i).DistanceTo(pts[i]));
                Vector3d a = pts[(i + 1) % 4] - pts[i], b = pts[(i + 3) % 4] - pts[i];
                angleDeviation = Math.Max(angleDeviation, Math.Abs(Vector3d.VectorAngle(a, b) - Math.PI / 2));
            }
            return r;
        }
    }

    public struct Cylinder
    {
        Circle m_base;
        double m_h1, m_h2;
        public Cylinder(Circle baseCircle, double height) { m_base = baseCircle; m_h1 = 0; m_h2 = height; }
        public static Cylinder Unset { get { return new Cylinder(Circle.Unset, RhinoMath.UnsetValue); } }
        public bool IsValid { get { return m_base.IsValid && RhinoMath.IsValidDouble(m_h2) && m_h1 != m_h2; } }
        public Plane BasePlane { get { return m_base.Plane; } }
        public double Radius { get { return m_base.Radius; } }
        public double Height1 { get { return m_h1; } set { m_h1 = value; } }
        public double TotalHeight { get { return m_h2 - m_h1; } }

        /// <summary>u runs round the base circle, v along the axis from Height1 to Height2.</summary>
        public NurbsSurface ToNurbsSurface()
        {
            if (!IsValid) return null;
            Vector3d axis = m_base.Plane.Normal;
            return NurbsSurface.FromLinearSweep(m_base.ToNurbsCurve(), m_h1 * axis, m_h2 * axis, new Interval(m_h1, m_h2));
        }
    }

    public struct Ellipse
    {
        public Ellipse(Plane plane, double radius1, double radius2) : this() { Plane = plane; Radius1 = radius1; Radius2 = radius2; }
        public Plane Plane { get; set; }
        internal double Radius1 { get; set; }
        internal double Radius2 { get; set; }

        /// <summary>The unit circle's rational quadratic form, stretched along the plane's axes.</summary>
        public NurbsCurve ToNurbsCurve()
        {
            NurbsCurve c = new Circle(Plane.WorldXY, 1.0).ToNurbsCurve();
            Transform s = Geometry.Transform.Identity;
            s.M00 = Radius1; s.M11 = Radius2;
            c.Transform(Geometry.Transform.ChangeBasis(Plane, Plane.WorldXY) * s);
            return c;
        }
    }

    public struct Triangle3d
    {
        public Triangle3d(Point3d a, Point3d b, Point3d c) : this() { A = a; B = b; C = c; }
        internal Point3d A { get; set; }
        internal Point3d B { get; set; }
        internal Point3d C { get; set; }
        internal double Area { get { return 0.5 * Vector3d.CrossProduct(B - A, C - A).Length; } }
    }
}
