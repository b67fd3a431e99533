// Stands in for the CAD host's geometry library: Interval, BoundingBox and Box.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public struct Interval : IEquatable<Interval>
    {
        double m_t0, m_t1;
        public Interval(double t0, double t1) { m_t0 = t0; m_t1 = t1; }
        public double T0 { get { return m_t0; } set { m_t0 = value; } }
        public double T1 { get { return m_t1; } set { m_t1 = value; } }
        public double Min { get { return Math.Min(m_t0, m_t1); } }
        public double Max { get { return Math.Max(m_t0, m_t1); } }
        public double Mid { get { return 0.5 * (m_t0 + m_t1); } }
        public double Length { get { return m_t1 - m_t0; } }
        public static Interval Unset { get { return new Interval(RhinoMath.UnsetValue, RhinoMath.UnsetValue); } }
        public bool IsValid { get { return RhinoMath.IsValidDouble(m_t0) && RhinoMath.IsValidDouble(m_t1); } }
        public double ParameterAt(double normalizedParameter) { return m_t0 + normalizedParameter * (m_t1 - m_t0); }
        public double NormalizedParameterAt(double parameter) { return m_t1 == m_t0 ? 0 : (parameter - m_t0) / (m_t1 - m_t0); }
        public bool Equals(Interval other) { return m_t0 == other.m_t0 && m_t1 == other.m_t1; }
        public override bool Equals(object obj) { return obj is Interval && Equals((Interval)obj); }
        public override int GetHashCode() { return m_t0.GetHashCode() ^ (m_t1.GetHashCode() * 397); }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", m_t0, m_t1); }
    }

    public struct BoundingBox
    {
        Point3d m_min, m_max;
        public BoundingBox(Point3d min, Point3d max) { m_min = min; m_max = max; }
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) : this(new Point3d(minX, minY, minZ), new Point3d(maxX, maxY, maxZ)) { }
        public BoundingBox(IEnumerable<Point3d> points) : this()
        {
            this = Empty;
            if (points != null) foreach (Point3d p in points) Union(p);
        }

        public Point3d Min { get { return m_min; } set { m_min = value; } }
        public Point3d Max { get { return m_max; } set { m_max = value; } }
        public Point3d Center { get { return 0.5 * (m_min + m_max); } }
        public Vector3d Diagonal { get { return m_max - m_min; } }
        public static BoundingBox Empty { get { return new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0)); } }
        public static BoundingBox Unset { get { return new BoundingBox(Point3d.Unset, Point3d.Unset); } }
        public bool IsValid
        {
            get { return m_min.IsValid && m_max.IsValid && m_min.X <= m_max.X && m_min.Y <= m_max.Y && m_min.Z <= m_max.Z; }
        }

        public bool Contains(Point3d point) { return Contains(point, false); }
        public bool Contains(BoundingBox box) { return IsValid && box.IsValid && Contains(box.Min) && Contains(box.Max); }

        /// <summary>
        /// RhinoCommon makes this overload public, but here outside code has only the one-argument
        /// Contains, which is the non-strict test.
        /// </summary>
        internal bool Contains(Point3d point, bool strict)
        {
            if (!IsValid || !point.IsValid) return false;
            if (strict)
                return point.X > m_min.X && point.X < m_max.X && point.Y > m_min.Y && point.Y < m_max.Y && point.Z > m_min.Z && point.Z < m_max.Z;
            return point.X >= m_min.X && point.X <= m_max.X && point.Y >= m_min.Y && point.Y <= m_max.Y && point.Z >= m_min.Z && point.Z <= m_max.Z;
        }

        public Point3d Corner(bool minX, bool minY, bool minZ)
        {
            return new Point3d(minX ? m_min.X : m_max.X, minY ? m_min.Y : m_max.Y, minZ ? m_min.Z : m_max.Z);
        }

        /// <summary>The eight corners: bottom counter-clockwise from Min, then top.</summary>
        public Point3d[] GetCorners()
        {
            if (!IsValid) return null;
            return new[]
            {
                Corner(true, true, true), Corner(false, true, true), Corner(false, false, true), Corner(true, false, true),
                Corner(true, true, false), Corner(false, true, false), Corner(false, false, false), Corner(true, false, false),
            };
        }

        public void Inflate(double amount) { Inflate(amount, amount, amount); }
        public void Inflate(double xAmount, double yAmount, double zAmount)
        {
            if (!IsValid) return;
            m_min = new Point3d(m_min.X - xAmount, m_min.Y - yAmount, m_min.Z - zAmount);
            m_max = new Point3d(m_max.X + xAmount, m_max.Y + yAmount, m_max.Z + zAmount);
        }

        public bool MakeValid()
        {
            if (!m_min.IsValid || !m_max.IsValid) return false;
            Point3d a = m_min, b = m_max;
            m_min = new Point3d(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
            m_max = new Point3d(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
            return true;
        }

        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            BoundingBox b = Empty;
            foreach (Point3d c in GetCorners()) b.Union(xform * c);
            this = b;
            return true;
        }

        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            if (!IsValid) { this = other; return; }
            Union(other.m_min); Union(other.m_max);
        }

        public void Union(Point3d point)
        {
            if (!point.IsValid) return;
            if (!IsValid) { m_min = m_max = point; return; }
            m_min = new Point3d(Math.Min(m_min.X, point.X), Math.Min(m_min.Y, point.Y), Math.Min(m_min.Z, point.Z));
            m_max = new Point3d(Math.Max(m_max.X, point.X), Math.Max(m_max.Y, point.Y), Math.Max(m_max.Z, point.Z));
        }

        /// <summary>
        /// This static Union is public in RhinoCommon and internal here, so outside code must use
        /// the instance Union on a copy.
        /// </summary>
        internal static BoundingBox Union(BoundingBox a, BoundingBox b) { a.Union(b); return a; }

        public override string ToString() { return m_min + " - " + m_max; }
    }

    /// <summary>A box aligned with a plane: the plane and the extents along its axes.</summary>
    public struct Box
    {
        /// <summary>
        /// RhinoCommon makes this constructor and the Plane, X, Y and Z properties public, but here
        /// they are internal, so outside code can build a Box only from a BoundingBox and can't
        /// read its plane or extents.
        /// </summary>
        internal Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) : this()
        {
            Plane = basePlane; X = xSize; Y = ySize; Z = zSize;
        }
        public Box(BoundingBox bbox) : this(Plane.WorldXY, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), new Interval(bbox.Min.Z, bbox.Max.Z)) { }
        internal Plane Plane { get; set; }
        internal Interval X { get; set; }
        internal Interval Y { get; set; }
        internal Interval Z { get; set; }
    }
}
