// Stands in for the CAD host's geometry library: points and vectors (Point2d, Point3d, Point3f, Vector2d, Vector3d, Vector3f).
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    public struct Point3d : IEquatable<Point3d>, IComparable<Point3d>
    {
        double m_x, m_y, m_z;
        public Point3d(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
        public Point3d(Vector3d v) { m_x = v.X; m_y = v.Y; m_z = v.Z; }
        public Point3d(Point3f p) { m_x = p.X; m_y = p.Y; m_z = p.Z; }

        public double X { get { return m_x; } set { m_x = value; } }
        public double Y { get { return m_y; } set { m_y = value; } }
        public double Z { get { return m_z; } set { m_z = value; } }

        public static Point3d Origin { get { return new Point3d(0, 0, 0); } }
        public static Point3d Unset { get { return new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue); } }
        public bool IsValid { get { return RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y) && RhinoMath.IsValidDouble(m_z); } }

        public double DistanceTo(Point3d other) { return Math.Sqrt(DistanceToSquared(other)); }
        public double DistanceToSquared(Point3d other)
        {
            double dx = other.m_x - m_x, dy = other.m_y - m_y, dz = other.m_z - m_z;
            return dx * dx + dy * dy + dz * dz;
        }

        public void Transform(Transform xform) { this = xform * this; }

        /// <summary>
        /// Internal here, while RhinoCommon's Point3d.EpsilonEquals is public.
        /// </summary>
        internal bool EpsilonEquals(Point3d other, double epsilon)
        {
            return Math.Abs(m_x - other.m_x) <= epsilon && Math.Abs(m_y - other.m_y) <= epsilon && Math.Abs(m_z - other.m_z) <= epsilon;
        }

        public int CompareTo(Point3d other)
        {
            int c = m_x.CompareTo(other.m_x);
            if (c == 0) c = m_y.CompareTo(other.m_y);
            if (c == 0) c = m_z.CompareTo(other.m_z);
            return c;
        }

        public bool Equals(Point3d other) { return m_x == other.m_x && m_y == other.m_y && m_z == other.m_z; }
        public override bool Equals(object obj) { return obj is Point3d && Equals((Point3d)obj); }
        public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z); }

        public static Point3d operator +(Point3d a, Point3d b) { return new Point3d(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z); }
        public static Point3d operator +(Point3d a, Vector3d b) { return new Point3d(a.m_x + b.X, a.m_y + b.Y, a.m_z + b.Z); }
        public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z); }
        public static Point3d operator -(Point3d a, Vector3d b) { return new Point3d(a.m_x - b.X, a.m_y - b.Y, a.m_z - b.Z); }
        public static Point3d operator *(Point3d p, double t) { return new Point3d(p.m_x * t, p.m_y * t, p.m_z * t); }
        public static Point3d operator *(double t, Point3d p) { return p * t; }
        public static Point3d operator /(Point3d p, double t) { return new Point3d(p.m_x / t, p.m_y / t, p.m_z / t); }
        public static bool operator ==(Point3d a, Point3d b) { return a.Equals(b); }
        public static bool operator !=(Point3d a, Point3d b) { return !a.Equals(b); }
        public static implicit operator Point3d(Point3f p) { return new Point3d(p.X, p.Y, p.Z); }
    }

    public struct Point3f : IEquatable<Point3f>
    {
        float m_x, m_y, m_z;
        public Point3f(float x, float y, float z) { m_x = x; m_y = y; m_z = z; }
        public float X { get { return m_x; } set { m_x = value; } }
        public float Y { get { return m_y; } set { m_y = value; } }
        public float Z { get { return m_z; } set { m_z = value; } }
        public double DistanceTo(Point3f other) { return ((Point3d)this).DistanceTo(other); }
        public bool Equals(Point3f other) { return m_x == other.m_x && m_y == other.m_y && m_z == other.m_z; }
        public override bool Equals(object obj) { return obj is Point3f && Equals((Point3f)obj); }
        public override int GetHashCode() { return ((Point3d)this).GetHashCode(); }
        public override string ToString() { return ((Point3d)this).ToString(); }
        public static explicit operator Point3f(Point3d p) { return new Point3f((float)p.X, (float)p.Y, (float)p.Z); }
    }

    public struct Vector3d : IEquatable<Vector3d>
    {
        double m_x, m_y, m_z;
        public Vector3d(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
        public Vector3d(Point3d p) { m_x = p.X; m_y = p.Y; m_z = p.Z; }
        /// <summary>
        /// Internal here, whereas RhinoCommon's Vector3d constructor from a Vector3f is public.
        /// Code outside this assembly reaches it only through the implicit conversion at the end of
        /// this struct.
        /// </summary>
        internal Vector3d(Vector3f v) { m_x = v.X; m_y = v.Y; m_z = v.Z; }

        public double X { get { return m_x; } set { m_x = value; } }
        public double Y { get { return m_y; } set { m_y = value; } }
        public double Z { get { return m_z; } set { m_z = value; } }

        public static Vector3d Zero { get { return new Vector3d(0, 0, 0); } }
        public static Vector3d XAxis { get { return new Vector3d(1, 0, 0); } }
        public static Vector3d YAxis { get { return new Vector3d(0, 1, 0); } }
        public static Vector3d ZAxis { get { return new Vector3d(0, 0, 1); } }
        public static Vector3d Unset { get { return new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue); } }

        public bool IsValid { get { return RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y) && RhinoMath.IsValidDouble(m_z); } }
        public bool IsZero { get { return m_x == 0 && m_y == 0 && m_z == 0; } }
        public double Length { get { return Math.Sqrt(SquareLength); } }
        /// <summary>
        /// Internal here, while RhinoCommon exposes SquareLength publicly.
        /// </summary>
        internal double SquareLength { get { return m_x * m_x + m_y * m_y + m_z * m_z; } }

        public bool IsTiny(double tolerance) { return Math.Abs(m_x) <= tolerance && Math.Abs(m_y) <= tolerance && Math.Abs(m_z) <= tolerance; }
        /// <summary>
        /// Internal here, while RhinoCommon's parameterless IsTiny is public.
        /// </summary>
        internal bool IsTiny() { return IsTiny(RhinoMath.ZeroTolerance); }

        public bool Unitize()
        {
            double len = Length;
            if (!IsValid || len <= RhinoMath.ZeroTolerance) return false;
            m_x /= len; m_y /= len; m_z /= len;
            return true;
        }

        public bool Reverse()
        {
            if (!IsValid) return false;
            m_x = -m_x; m_y = -m_y; m_z = -m_z;
            return true;
        }

        public bool Rotate(double angleRadians, Vector3d rotationAxis)
        {
            if (!IsValid || !rotationAxis.IsValid || rotationAxis.IsTiny()) return false;
            this = Geometry.Transform.Rotation(angleRadians, rotationAxis, Point3d.Origin) * this;
            return true;
        }

        public void Transform(Transform xform) { this = xform * this; }

        public int IsParallelTo(Vector3d other) { return IsParallelTo(other, RhinoMath.DefaultAngleTolerance); }
        public int IsParallelTo(Vector3d other, double angleTolerance)
        {
            double la = Length, lb = other.Length;
            if (la <= RhinoMath.ZeroTolerance || lb <= RhinoMath.ZeroTolerance) return 0;
            double cos = (this * other) / (la * lb), cosTol = Math.Cos(angleTolerance);
            if (cos >= cosTol) return 1;
            if (cos <= -cosTol) return -1;
            return 0;
        }

        public bool IsPerpendicularTo(Vector3d other) { return IsPerpendicularTo(other, RhinoMath.DefaultAngleTolerance); }
        public bool IsPerpendicularTo(Vector3d other, double angleTolerance)
        {
            double la = Length, lb = other.Length;
            if (la <= RhinoMath.ZeroTolerance || lb <= RhinoMath.ZeroTolerance) return false;
            return Math.Abs((this * other) / (la * lb)) <= Math.Sin(angleTolerance);
        }
        public static Vector3d CrossProduct(Vector3d a, Vector3d b)
        {
            return new Vector3d(a.m_y * b.m_z - a.m_z * b.m_y, a.m_z * b.m_x - a.m_x * b.m_z, a.m_x * b.m_y - a.m_y * b.m_x);
        }
        public static double Multiply(Vector3d a, Vector3d b) { return a * b; }
        /// <summary>
        /// Internal here, while RhinoCommon's Vector3d.Multiply(Vector3d, double) is public.
        /// </summary>
        internal static Vector3d Multiply(Vector3d a, double t) { return a * t; }

        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            double la = a.Length, lb = b.Length;
            if (la <= RhinoMath.ZeroTolerance || lb <= RhinoMath.ZeroTolerance) return RhinoMath.UnsetValue;
            double c = (a * b) / (la * lb);
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, c)));
        }

        /// <summary>Angle from a to b turning about the normal, in [0, 2π).</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Vector3d normal)
        {
            if (!normal.Unitize()) return VectorAngle(a, b);
            Vector3d pa = a - (a * normal) * normal, pb = b - (b * normal) * normal;
            if (!pa.Unitize() || !pb.Unitize()) return RhinoMath.UnsetValue;
            double ang = Math.Atan2(CrossProduct(pa, pb) * normal, pa * pb);
            return ang < 0 ? ang + 2 * Math.PI : ang;
        }
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane) { return VectorAngle(a, b, plane.ZAxis); }

        public bool Equals(Vector3d other) { return m_x == other.m_x && m_y == other.m_y && m_z == other.m_z; }
        public override bool Equals(object obj) { return obj is Vector3d && Equals((Vector3d)obj); }
        public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z); }

        public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z); }
        public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z); }
        public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.m_x, -a.m_y, -a.m_z); }
        public static Vector3d operator *(Vector3d a, double t) { return new Vector3d(a.m_x * t, a.m_y * t, a.m_z * t); }
        public static Vector3d operator *(double t, Vector3d a) { return a * t; }
        public static double operator *(Vector3d a, Vector3d b) { return a.m_x * b.m_x + a.m_y * b.m_y + a.m_z * b.m_z; }
        public static Vector3d operator /(Vector3d a, double t) { return new Vector3d(a.m_x / t, a.m_y / t, a.m_z / t); }
        public static bool operator ==(Vector3d a, Vector3d b) { return a.Equals(b); }
        public static bool operator !=(Vector3d a, Vector3d b) { return !a.Equals(b); }
        public static implicit operator Vector3d(Vector3f v) { return new Vector3d(v); }
    }

    public struct Vector3f
    {
        float m_x, m_y, m_z;
        /// <summary>
        /// Internal here, whereas RhinoCommon's Vector3f(float, float, float) constructor is
        /// public. Code outside this assembly gets a Vector3f only by the explicit conversion from
        /// a Vector3d below.
        /// </summary>
        internal Vector3f(float x, float y, float z) { m_x = x; m_y = y; m_z = z; }
        public float X { get { return m_x; } set { m_x = value; } }
        public float Y { get { return m_y; } set { m_y = value; } }
        public float Z { get { return m_z; } set { m_z = value; } }
        public override string ToString() { return ((Vector3d)this).ToString(); }
        public static explicit operator Vector3f(Vector3d v) { return new Vector3f((float)v.X, (float)v.Y, (float)v.Z); }
    }

    public struct Point2d : IEquatable<Point2d>
    {
        double m_x, m_y;
        public Point2d(double x, double y) { m_x = x; m_y = y; }
        public double X { get { return m_x; } set { m_x = value; } }
        public double Y { get { return m_y; } set { m_y = value; } }
        public static Point2d Unset { get { return new Point2d(RhinoMath.UnsetValue, RhinoMath.UnsetValue); } }
        public bool IsValid { get { return RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y); } }
        public double DistanceTo(Point2d other) { double dx = other.m_x - m_x, dy = other.m_y - m_y; return Math.Sqrt(dx * dx + dy * dy); }
        public bool Equals(Point2d other) { return m_x == other.m_x && m_y == other.m_y; }
        public override bool Equals(object obj) { return obj is Point2d && Equals((Point2d)obj); }
        public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y); }
        public static Vector2d operator -(Point2d a, Point2d b) { return new Vector2d(a.m_x - b.m_x, a.m_y - b.m_y); }
        public static Point2d operator +(Point2d a, Vector2d b) { return new Point2d(a.m_x + b.X, a.m_y + b.Y); }
        public static bool operator ==(Point2d a, Point2d b) { return a.Equals(b); }
        public static bool operator !=(Point2d a, Point2d b) { return !a.Equals(b); }
    }

    public struct Vector2d : IEquatable<Vector2d>
    {
        double m_x, m_y;
        public Vector2d(double x, double y) { m_x = x; m_y = y; }
        public double X { get { return m_x; } set { m_x = value; } }
        public double Y { get { return m_y; } set { m_y = value; } }
        public double Length { get { return Math.Sqrt(m_x * m_x + m_y * m_y); } }
        public bool Unitize()
        {
            double len = Length;
            if (len <= RhinoMath.ZeroTolerance) return false;
            m_x /= len; m_y /= len;
            return true;
        }
        public bool Equals(Vector2d other) { return m_x == other.m_x && m_y == other.m_y; }
        public override bool Equals(object obj) { return obj is Vector2d && Equals((Vector2d)obj); }
        public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y); }
        public static Vector2d operator +(Vector2d a, Vector2d b) { return new Vector2d(a.m_x + b.m_x, a.m_y + b.m_y); }
        public static Vector2d operator *(double t, Vector2d a) { return new Vector2d(a.m_x * t, a.m_y * t); }
    }
}
