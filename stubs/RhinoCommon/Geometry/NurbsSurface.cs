// Stands in for the CAD host's geometry library: NurbsSurface (rational tensor-product B-spline evaluation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>
    /// Control points by (u index, v index); each direction's knots are kept as the host lists them
    /// (control point count + degree - 1 values).
    /// </summary>
    public class NurbsSurface : Surface
    {
        readonly int[] m_degree;
        readonly Point3d[,] m_cv;
        readonly double[,] m_w;
        readonly List<double>[] m_knots;

        internal NurbsSurface(int degreeU, int degreeV, Point3d[,] points, double[,] weights, IEnumerable<double> knotsU, IEnumerable<double> knotsV)
        {
            m_degree = new[] { degreeU, degreeV };
            m_cv = points;
            m_w = weights;
            m_knots = new[] { knotsU.ToList(), knotsV.ToList() };
        }

        /// <summary>The curve moved by each of the two offsets gives the two rows of a surface of degree one in v, over vDomain.</summary>
        internal static NurbsSurface FromLinearSweep(NurbsCurve curve, Vector3d offset0, Vector3d offset1, Interval vDomain)
        {
            int n = curve.m_cv.Count;
            Point3d[,] cv = new Point3d[n, 2];
            double[,] w = new double[n, 2];
            for (int i = 0; i < n; i++)
            {
                cv[i, 0] = curve.m_cv[i] + offset0; cv[i, 1] = curve.m_cv[i] + offset1;
                w[i, 0] = w[i, 1] = curve.m_w[i];
            }
            return new NurbsSurface(curve.m_degree, 1, cv, w, curve.m_knots, new[] { vDomain.T0, vDomain.T1 });
        }

        public override int Degree(int direction) { return m_degree[direction]; }

        public override Interval Domain(int direction)
        {
            List<double> k = m_knots[direction];
            return new Interval(k[m_degree[direction] - 1], k[k.Count - m_degree[direction]]);
        }

        double[] Homogeneous(int i, int j) { Point3d c = m_cv[i, j]; double w = m_w[i, j]; return new[] { c.X * w, c.Y * w, c.Z * w, w }; }

        /// <summary>Each row of control points evaluated at u, then those points at v.</summary>
        public override Point3d PointAt(double u, double v)
        {
            int nu = m_cv.GetLength(0), nv = m_cv.GetLength(1);
            List<double> ku = NurbsCurve.Full(m_knots[0]);
            List<double[]> rows = Enumerable.Range(0, nv).Select(j => NurbsCurve.DeBoor(m_degree[0], ku, Enumerable.Range(0, nu).Select(i => Homogeneous(i, j)).ToList(), u)).ToList();
            double[] h = NurbsCurve.DeBoor(m_degree[1], NurbsCurve.Full(m_knots[1]), rows, v);
            return new Point3d(h[0] / h[3], h[1] / h[3], h[2] / h[3]);
        }

        /// <summary>Closed where the first and last lines of control points across the direction coincide.</summary>
        public override bool IsClosed(int direction)
        {
            int nu = m_cv.GetLength(0), nv = m_cv.GetLength(1);
            return direction == 0
                ? Enumerable.Range(0, nv).All(j => m_cv[0, j].DistanceTo(m_cv[nu - 1, j]) <= RhinoMath.ZeroTolerance)
                : Enumerable.Range(0, nu).All(i => m_cv[i, 0].DistanceTo(m_cv[i, nv - 1]) <= RhinoMath.ZeroTolerance);
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_cv.GetLength(0); i++)
                for (int j = 0; j < m_cv.GetLength(1); j++) m_cv[i, j] = xform * m_cv[i, j];
            return true;
        }

        public override GeometryBase Duplicate()
        {
            return new NurbsSurface(m_degree[0], m_degree[1], (Point3d[,])m_cv.Clone(), (double[,])m_w.Clone(), m_knots[0], m_knots[1]);
        }

        /// <summary>The brep stand-in builds its faces from planar loops only; a curved surface gives none.</summary>
        public override Brep ToBrep()
        {
            Plane plane;
            if (!TryGetPlane(out plane, RhinoMath.SqrtEpsilon)) return null;
            Interval du = Domain(0), dv = Domain(1);
            List<Point3d> corners = new List<Point3d> { PointAt(du.T0, dv.T0), PointAt(du.T1, dv.T0), PointAt(du.T1, dv.T1), PointAt(du.T0, dv.T1) };
            corners.Add(corners[0]);
            return Brep.FromLoops(plane, new List<List<Curve>> { Brep.Segments(new PolylineCurve(corners)) }, RhinoMath.SqrtEpsilon);
        }
    }
}
