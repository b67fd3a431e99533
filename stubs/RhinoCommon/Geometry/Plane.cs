// Stands in for the CAD host's geometry library: Plane (origin and orthonormal axes) and plane fitting.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum PlaneFitResult { Success = 0, Inexact = 1, Failure = -1 }

    public struct Plane : IEquatable<Plane>
    {
        Point3d m_origin;
        Vector3d m_x, m_y, m_z;

        public Plane(Plane other) { this = other; }

        public Plane(Point3d origin, Vector3d normal)
        {
            m_origin = origin;
            m_z = normal; m_z.Unitize();
            m_x = AnyPerpendicular(m_z);
            m_y = Vector3d.CrossProduct(m_z, m_x);
        }

        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            m_origin = origin;
            m_x = xDirection; m_x.Unitize();
            m_z = Vector3d.CrossProduct(xDirection, yDirection); m_z.Unitize();
            m_y = Vector3d.CrossProduct(m_z, m_x); m_y.Unitize();
        }


        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

        /// <summary>A unit vector perpendicular to the unit vector n: horizontal where n is not near vertical.</summary>
        internal static Vector3d AnyPerpendicular(Vector3d n)
        {
            Vector3d x = Math.Abs(n.Z) >= Math.Abs(n.X) && Math.Abs(n.Z) >= Math.Abs(n.Y)
                ? new Vector3d(n.Z, 0, -n.X) : new Vector3d(-n.Y, n.X, 0);
            x.Unitize();
            return x;
        }

        public Point3d Origin { get { return m_origin; } set { m_origin = value; } }
        public double OriginX { get { return m_origin.X; } set { m_origin.X = value; } }
        public double OriginY { get { return m_origin.Y; } set { m_origin.Y = value; } }
        public double OriginZ { get { return m_origin.Z; } set { m_origin.Z = value; } }
        public Vector3d XAxis { get { return m_x; } set { m_x = value; } }
        public Vector3d YAxis { get { return m_y; } set { m_y = value; } }
        public Vector3d ZAxis { get { return m_z; } set { m_z = value; } }
        public Vector3d Normal { get { return m_z; } }

        public static Plane WorldXY { get { return new Plane { m_origin = Point3d.Origin, m_x = Vector3d.XAxis, m_y = Vector3d.YAxis, m_z = Vector3d.ZAxis }; } }
        public static Plane WorldYZ { get { return new Plane { m_origin = Point3d.Origin, m_x = Vector3d.YAxis, m_y = Vector3d.ZAxis, m_z = Vector3d.XAxis }; } }
        public static Plane WorldZX { get { return new Plane { m_origin = Point3d.Origin, m_x = Vector3d.ZAxis, m_y = Vector3d.XAxis, m_z = Vector3d.YAxis }; } }
        public static Plane Unset { get { return new Plane { m_origin = Point3d.Unset, m_x = Vector3d.Unset, m_y = Vector3d.Unset, m_z = Vector3d.Unset }; } }

        public bool IsValid
        {
            get
            {
                if (!m_origin.IsValid || !m_x.IsValid || !m_y.IsValid || !m_z.IsValid) return false;
                const double tol = 1e-6;
                return Math.Abs(m_x.Length - 1) < tol && Math.Abs(m_y.Length - 1) < tol && Math.Abs(m_z.Length - 1) < tol
                    && Math.Abs(m_x * m_y) < tol && Math.Abs(m_y * m_z) < tol && Math.Abs(m_z * m_x) < tol;
            }
        }

        public Point3d PointAt(double u, double v) { return m_origin + u * m_x + v * m_y; }
        public Point3d PointAt(double u, double v, double w) { return m_origin + u * m_x + v * m_y + w * m_z; }

        public Point3d ClosestPoint(Point3d point)
        {
            double s, t;
            ClosestParameter(point, out s, out t);
            return PointAt(s, t);
        }

        public bool ClosestParameter(Point3d point, out double s, out double t)
        {
            Vector3d d = point - m_origin;
            s = d * m_x; t = d * m_y;
            return true;
        }

        /// <summary>Signed distance from the plane along its normal.</summary>
        public double DistanceTo(Point3d point) { return (point - m_origin) * m_z; }

        public bool RemapToPlaneSpace(Point3d ptSample, out Point3d ptPlane)
        {
            Vector3d d = ptSample - m_origin;
            ptPlane = new Point3d(d * m_x, d * m_y, d * m_z);
            return true;
        }

        public void Flip()
        {
            Vector3d x = m_x;
            m_x = m_y; m_y = x; m_z = -m_z;
        }

        public bool Transform(Transform xform)
        {
            if (!xform.IsValid) return false;
            Point3d o = xform * m_origin;
            Vector3d x = xform * (m_origin + m_x) - o, y = xform * (m_origin + m_y) - o;
            Plane p = new Plane(o, x, y);
            if (!p.IsValid) return false;
            this = p;
            return true;
        }

        public bool Rotate(double angle, Vector3d axis) { return Rotate(angle, axis, m_origin); }
        public bool Rotate(double angle, Vector3d axis, Point3d centerOfRotation)
        {
            return Transform(Geometry.Transform.Rotation(angle, axis, centerOfRotation));
        }

        /// <summary>Least-squares plane: centroid and the direction of least spread as normal.</summary>
        public static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane)
        {
            double deviation;
            return FitPlaneToPoints(points, out plane, out deviation);
        }

        internal static PlaneFitResult FitPlaneToPoints(IEnumerable<Point3d> points, out Plane plane, out double maximumDeviation)
        {
            plane = Unset; maximumDeviation = 0;
            List<Point3d> pts = points == null ? new List<Point3d>() : points.Where(p => p.IsValid).ToList();
            if (pts.Count < 3) return PlaneFitResult.Failure;
            double cx = pts.Average(p => p.X), cy = pts.Average(p => p.Y), cz = pts.Average(p => p.Z);
            Point3d c = new Point3d(cx, cy, cz);
            double[,] m = new double[3, 3];
            foreach (Point3d p in pts)
            {
                double[] d = { p.X - cx, p.Y - cy, p.Z - cz };
                for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) m[i, j] += d[i] * d[j];
            }
            double[] values; Vector3d[] vectors;
            SymmetricEigen(m, out values, out vectors);
            // values ascending: the smallest spread is the normal, the largest the x axis
            if (values[1] <= 1e-24 * Math.Max(1.0, values[2])) return PlaneFitResult.Failure;
            Vector3d n = vectors[0], x = vectors[2];
            Plane fit = new Plane(c, x, Vector3d.CrossProduct(n, x));
            if (!fit.IsValid) return PlaneFitResult.Failure;
            plane = fit;
            foreach (Point3d p in pts) maximumDeviation = Math.Max(maximumDeviation, Math.Abs(fit.DistanceTo(p)));
            return maximumDeviation <= RhinoMath.SqrtEpsilon ? PlaneFitResult.Success : PlaneFitResult.Inexact;
        }

        // Jacobi rotations on a symmetric 3x3 matrix; eigenvalues ascending with their unit eigenvectors.
        static void SymmetricEigen(double[,] a, out double[] values, out Vector3d[] vectors)
        {
            double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = Math.Abs(a[0, 1]) + Math.Abs(a[0, 2]) + Math.Abs(a[1, 2]);
                if (off < 1e-300) break;
                for (int p = 0; p < 2; p++)
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (Math.Abs(a[p, q]) < 1e-300) continue;
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = c * akp - s * akq; a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk; a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq; v[k, q] = s * vkp + c * vkq;
                        }
                    }
            }
            int[] order = Enumerable.Range(0, 3).OrderBy(i => a[i, i]).ToArray();
            values = order.Select(i => a[i, i]).ToArray();
            vectors = order.Select(i => { Vector3d e = new Vector3d(v[0, i], v[1, i], v[2, i]); e.Unitize(); return e; }).ToArray();
        }

        public bool Equals(Plane other) { return m_origin == other.m_origin && m_x == other.m_x && m_y == other.m_y && m_z == other.m_z; }
        public override bool Equals(object obj) { return obj is Plane && Equals((Plane)obj); }
        public override int GetHashCode() { return m_origin.GetHashCode() ^ (m_z.GetHashCode() * 31); }
        public override string ToString() { return string.Format("Origin={0} XAxis={1} YAxis={2} ZAxis={3}", m_origin, m_x, m_y, m_z); }
        public static bool operator ==(Plane a, Plane b) { return a.Equals(b); }
        public static bool operator !=(Plane a, Plane b) { return !a.Equals(b); }
    }
}
