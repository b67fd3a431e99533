// Stands in for the CAD host's geometry library: NurbsCurve (rational B-spline evaluation from control points, weights and knots).
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    /// <summary>
    /// Knots are kept as the host lists them: control point count + degree - 1 values
    /// (the full vector without its first and last knot).
    /// </summary>
    public class NurbsCurve : Curve
    {
        internal int m_degree;
        bool m_periodic;
        internal List<Point3d> m_cv;
        internal List<double> m_w;
        internal List<double> m_knots;

        internal NurbsCurve(int degree, IEnumerable<Point3d> points, IEnumerable<double> weights, IEnumerable<double> knots)
        {
            m_degree = degree;
            m_cv = points.ToList();
            m_w = weights == null ? m_cv.Select(p => 1.0).ToList() : weights.ToList();
            m_knots = knots.ToList();
        }

        public static NurbsCurve Create(bool periodic, int degree, IEnumerable<Point3d> points)
        {
            List<Point3d> pts = points == null ? new List<Point3d>() : points.ToList();
            if (periodic && pts.Count > 2 && pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance) pts.RemoveAt(pts.Count - 1);
            int p = Math.Min(degree, pts.Count - 1);
            if (p < 1) return null;
            if (periodic)
            {
                int n0 = pts.Count;
                pts.AddRange(pts.Take(p).ToList());
                NurbsCurve c = new NurbsCurve(p, pts, null, Enumerable.Range(0, pts.Count + p - 1).Select(i => (double)(i - (p - 1))));
                c.m_periodic = true;
                return n0 > p ? c : null;
            }
            int n = pts.Count;
            List<double> k = new List<double>();
            for (int i = 0; i < p; i++) k.Add(0);
            for (int i = 1; i < n - p; i++) k.Add(i);
            for (int i = 0; i < p; i++) k.Add(n - p);
            return new NurbsCurve(p, pts, null, k);
        }

        /// <summary>Exact rational quadratic form of an arc, one span for each quarter turn at most.</summary>
        internal static NurbsCurve FromArc(Arc arc)
        {
            int nseg = Math.Max(1, (int)Math.Ceiling(arc.Angle / (Math.PI / 2) - 1e-9));
            double step = arc.Angle / nseg, w = Math.Cos(step / 2);
            List<Point3d> pts = new List<Point3d>();
            List<double> ws = new List<double>(), knots = new List<double>();
            double spanLength = arc.Length / nseg;
            for (int j = 0; j <= nseg; j++)
            {
                double a = arc.StartAngle + j * step;
                pts.Add(arc.PointAt(a)); ws.Add(1);
                knots.Add(j * spanLength); knots.Add(j * spanLength);
                if (j == nseg) break;
                double m = a + step / 2;
                pts.Add(arc.Center + arc.Radius / w * (Math.Cos(m) * arc.Plane.XAxis + Math.Sin(m) * arc.Plane.YAxis));
                ws.Add(w);
            }
            return new NurbsCurve(2, pts, ws, knots);
        }

        /// <summary>The same degree-one curve written with degree two.</summary>
        internal NurbsCurve ElevateLinear()
        {
            List<Point3d> pts = new List<Point3d>();
            List<double> knots = new List<double>();
            for (int i = 0; i < m_cv.Count; i++)
            {
                if (i > 0) pts.Add(0.5 * (m_cv[i - 1] + m_cv[i]));
                pts.Add(m_cv[i]);
                knots.Add(m_knots[i]); knots.Add(m_knots[i]);
            }
            return new NurbsCurve(2, pts, null, knots);
        }

        /// <summary>Curves of one degree, each starting where the previous ends, as one curve.</summary>
        internal static NurbsCurve Concatenate(List<NurbsCurve> parts)
        {
            if (parts.Count == 0) return null;
            int p = parts[0].m_degree;
            List<Point3d> pts = new List<Point3d>(parts[0].m_cv);
            List<double> ws = new List<double>(parts[0].m_w), knots = new List<double>(parts[0].m_knots);
            foreach (NurbsCurve c in parts.Skip(1))
            {
                double shift = knots[knots.Count - 1] - c.m_knots[0];
                pts.AddRange(c.m_cv.Skip(1)); ws.AddRange(c.m_w.Skip(1));
                knots.AddRange(c.m_knots.Skip(p).Select(k => k + shift));
            }
            return new NurbsCurve(p, pts, ws, knots);
        }

        public int Degree { get { return m_degree; } }
        /// <summary>
        /// Only the flag that Create sets for a periodic request is reported. Curves built any
        /// other way, such as by FromArc, Concatenate or SubCurve, give false here. RhinoCommon
        /// instead works periodicity out from the knots and control points.
        /// </summary>
        public override bool IsPeriodic { get { return m_periodic; } }
        /// <summary>
        /// The returned list's indexer is read-only in this stub, unlike RhinoCommon, where knots
        /// can be set through it.
        /// </summary>
        public NurbsCurveKnotList Knots { get { return new NurbsCurveKnotList(m_knots); } }
        /// <summary>
        /// The returned list's indexer has no setter, and each ControlPoint carries only a location
        /// with no weight. In RhinoCommon, control points can be set through the list and expose
        /// their weight.
        /// </summary>
        public NurbsCurvePointList Points { get { return new NurbsCurvePointList(m_cv); } }

        List<double> Full() { return Full(m_knots); }
        internal static List<double> Full(List<double> knots) { List<double> u = new List<double> { knots[0] }; u.AddRange(knots); u.Add(knots[knots.Count - 1]); return u; }

        static int Span(List<double> u, int p, int n, double s)
        {
            if (s >= u[n]) { int k = n - 1; while (k > p && u[k] >= u[n]) k--; return k; }
            for (int k = p; k < n; k++) if (s >= u[k] && s < u[k + 1]) return k;
            return p;
        }

        internal override Interval Natural { get { return new Interval(m_knots[m_degree - 1], m_knots[m_cv.Count - 1]); } }

        /// <summary>De Boor's algorithm on homogeneous points (x·w, y·w, z·w, w) over the full knot vector u.</summary>
        internal static double[] DeBoor(int p, List<double> u, List<double[]> pw, double s)
        {
            int k = Span(u, p, pw.Count, s);
            double[,] d = new double[p + 1, 4];
            for (int j = 0; j <= p; j++)
                for (int c = 0; c < 4; c++) d[j, c] = pw[k - p + j][c];
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    int i = k - p + j;
                    double den = u[i + p - r + 1] - u[i];
                    double a = den == 0 ? 0 : (s - u[i]) / den;
                    for (int c = 0; c < 4; c++) d[j, c] = (1 - a) * d[j - 1, c] + a * d[j, c];
                }
            return new[] { d[p, 0], d[p, 1], d[p, 2], d[p, 3] };
        }

        internal override Point3d Eval(double s)
        {
            double[] h = DeBoor(m_degree, Full(), m_cv.Select((c, i) => new[] { c.X * m_w[i], c.Y * m_w[i], c.Z * m_w[i], m_w[i] }).ToList(), s);
            return new Point3d(h[0] / h[3], h[1] / h[3], h[2] / h[3]);
        }

        internal override double[] Breaks()
        {
            Interval n = Natural;
            return m_knots.Where(k => k >= n.T0 && k <= n.T1).Distinct().ToArray();
        }

        internal override IEnumerable<double> Kinks(int order)
        {
            Interval n = Natural;
            foreach (double k in m_knots.Where(k => k > n.T0 && k < n.T1).Distinct())
                if (m_knots.Count(x => x == k) > m_degree - order) yield return k;
        }

        internal override Curve Copy()
        {
            NurbsCurve c = new NurbsCurve(m_degree, m_cv, m_w, m_knots) { m_periodic = m_periodic };
            CopyDomainTo(c);
            return c;
        }

        internal override void ReverseNatural()
        {
            Interval n = Natural;
            m_cv.Reverse(); m_w.Reverse();
            m_knots = m_knots.Select(k => n.T0 + n.T1 - k).Reverse().ToList();
        }

        /// <summary>Inserts each end knot up to full multiplicity and keeps the control points between.</summary>
        internal override Curve SubCurve(double s0, double s1)
        {
            List<double> u = Full();
            int p = m_degree;
            List<double[]> pw = m_cv.Select((c, i) => new[] { c.X * m_w[i], c.Y * m_w[i], c.Z * m_w[i], m_w[i] }).ToList();
            foreach (double s in new[] { s0, s1 })
                while (u.Count(x => x == s) < p)
                {
                    int k = Span(u, p, pw.Count, s);
                    List<double[]> q = new List<double[]>();
                    for (int i = 0; i <= pw.Count; i++)
                    {
                        if (i <= k - p) q.Add(pw[i]);
                        else if (i > k) q.Add(pw[i - 1]);
                        else
                        {
                            double a = (s - u[i]) / (u[i + p] - u[i]);
                            q.Add(Enumerable.Range(0, 4).Select(c => (1 - a) * pw[i - 1][c] + a * pw[i][c]).ToArray());
                        }
                    }
                    pw = q;
                    u.Insert(k + 1, s);
                }
            int first = u.LastIndexOf(s0) - p + 1, last = u.IndexOf(s1);
            List<double[]> cps = pw.Skip(first - 1).Take(last - first + 1).ToList();
            return new NurbsCurve(p, cps.Select(c => new Point3d(c[0] / c[3], c[1] / c[3], c[2] / c[3])), cps.Select(c => c[3]), u.Skip(first).Take(last + p - first));
        }

        public override bool Transform(Transform xform) { for (int i = 0; i < m_cv.Count; i++) m_cv[i] = xform * m_cv[i]; return true; }
        public override bool SetStartPoint(Point3d point) { if (m_periodic) return false; m_cv[0] = point; return true; }
        public override bool SetEndPoint(Point3d point) { if (m_periodic) return false; m_cv[m_cv.Count - 1] = point; return true; }

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            if (m_degree != 1) return false;
            polyline = new Polyline(m_cv);
            return true;
        }

        public override NurbsCurve ToNurbsCurve() { return (NurbsCurve)Copy(); }
    }
}

namespace Rhino.Geometry.Collections
{
    public class NurbsCurveKnotList
    {
        readonly List<double> m_knots;
        internal NurbsCurveKnotList(List<double> knots) { m_knots = knots; }
        public int Count { get { return m_knots.Count; } }
        public double this[int index] { get { return m_knots[index]; } }
        public int KnotMultiplicity(int index) { double k = m_knots[index]; return m_knots.Count(x => x == k); }
    }

    public class NurbsCurvePointList
    {
        readonly List<Point3d> m_points;
        internal NurbsCurvePointList(List<Point3d> points) { m_points = points; }
        public int Count { get { return m_points.Count; } }
        public ControlPoint this[int index] { get { return new ControlPoint(m_points[index]); } }
    }
}

namespace Rhino.Geometry
{
    public struct ControlPoint
    {
        internal ControlPoint(Point3d location) : this() { Location = location; }
        public Point3d Location { get; private set; }
    }
}
