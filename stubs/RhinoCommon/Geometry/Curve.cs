// Stands in for the CAD host's geometry library: the Curve base class (evaluation, length, closest point, division, planarity, joining, offsets).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>
    /// A curve evaluates on its own natural parameter range; Domain maps linearly onto it.
    /// Lengths, closest points and divisions are computed numerically span by span,
    /// exactly where a span has constant speed (lines, polyline segments, arcs).
    /// </summary>
    public abstract class Curve : GeometryBase
    {
        Interval m_domain = Interval.Unset;

        internal abstract Interval Natural { get; }
        internal abstract Point3d Eval(double s);
        internal abstract Curve Copy();
        internal abstract void ReverseNatural();
        internal abstract Curve SubCurve(double s0, double s1);

        /// <summary>First derivative on the natural parameter; numeric unless a curve knows it.</summary>
        internal virtual Vector3d Deriv(double s)
        {
            Interval n = Natural;
            double h = 1e-6 * Math.Max(1e-9, n.Length);
            double a = Math.Max(n.T0, s - h), b = Math.Min(n.T1, s + h);
            return (Eval(b) - Eval(a)) / (b - a);
        }

        /// <summary>Span boundaries on the natural parameter, ascending, ends included.</summary>
        internal virtual double[] Breaks() { return new[] { Natural.T0, Natural.T1 }; }

        /// <summary>Breaks where the curve may not be smooth to the given order (0, 1, 2).</summary>
        internal virtual IEnumerable<double> Kinks(int order) { double[] b = Breaks(); return b.Skip(1).Take(b.Length - 2); }

        internal virtual List<Point3d> ShapePoints() { return Samples(16); }

        internal List<Point3d> Samples(int perSpan)
        {
            List<Point3d> pts = new List<Point3d>();
            double[] b = Breaks();
            for (int i = 0; i + 1 < b.Length; i++)
                for (int k = (i == 0 ? 0 : 1); k <= perSpan; k++) pts.Add(Eval(b[i] + (b[i + 1] - b[i]) * k / perSpan));
            return pts;
        }

        internal override IEnumerable<Point3d> BoxPoints() { return ShapePoints(); }

        internal void CopyDomainTo(Curve other) { other.m_domain = m_domain; }

        internal double S(double t)
        {
            if (!m_domain.IsValid) return t;
            Interval n = Natural;
            return m_domain.Length == 0 ? n.T0 : n.T0 + (t - m_domain.T0) / m_domain.Length * n.Length;
        }

        internal double T(double s)
        {
            if (!m_domain.IsValid) return s;
            Interval n = Natural;
            return n.Length == 0 ? m_domain.T0 : m_domain.T0 + (s - n.T0) / n.Length * m_domain.Length;
        }

        public Interval Domain
        {
            get { return m_domain.IsValid ? m_domain : Natural; }
            set { if (value.IsValid && value.T1 > value.T0) m_domain = value; }
        }

        public override bool IsValid { get { Interval n = Natural; return n.IsValid && n.Length > 0 && PointAtStart.IsValid; } }
        public virtual bool IsClosed { get { return GetLength() > RhinoMath.ZeroTolerance && PointAtStart.DistanceTo(PointAtEnd) <= RhinoMath.ZeroTolerance; } }
        public virtual bool IsPeriodic { get { return false; } }

        public Point3d PointAt(double t) { return Eval(S(t)); }
        public Point3d PointAtStart { get { return Eval(Natural.T0); } }
        public Point3d PointAtEnd { get { return Eval(Natural.T1); } }

        internal Vector3d UnitDeriv(double s)
        {
            Vector3d d = Deriv(s);
            if (!d.Unitize())
            {
                Interval n = Natural;
                double h = 1e-4 * n.Length;
                d = Eval(Math.Min(n.T1, s + h)) - Eval(Math.Max(n.T0, s - h));
                d.Unitize();
            }
            return d;
        }

        public Vector3d TangentAt(double t) { return UnitDeriv(S(t)); }
        public Vector3d TangentAtStart { get { return UnitDeriv(Natural.T0); } }
        public Vector3d TangentAtEnd { get { return UnitDeriv(Natural.T1); } }

        public Curve DuplicateCurve() { return Copy(); }
        public override GeometryBase Duplicate() { return Copy(); }

        public bool Reverse()
        {
            Interval d = Domain;
            ReverseNatural();
            m_domain = new Interval(-d.T1, -d.T0);
            return true;
        }

        // ---- length ----

        internal static readonly double[] GaussX = { -0.9061798459386640, -0.5384693101056831, 0.0, 0.5384693101056831, 0.9061798459386640 };
        internal static readonly double[] GaussW = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };

        /// <summary>Arc length between two natural parameters (s0 &lt;= s1).</summary>
        internal virtual double LengthNat(double s0, double s1)
        {
            double total = 0;
            double[] b = Breaks();
            for (int i = 0; i + 1 < b.Length; i++)
            {
                double a = Math.Max(s0, b[i]), c = Math.Min(s1, b[i + 1]);
                if (c <= a) continue;
                const int pieces = 8;
                for (int k = 0; k < pieces; k++)
                {
                    double p0 = a + (c - a) * k / pieces, p1 = a + (c - a) * (k + 1) / pieces;
                    double half = 0.5 * (p1 - p0), mid = 0.5 * (p0 + p1);
                    for (int g = 0; g < GaussX.Length; g++) total += GaussW[g] * half * Deriv(mid + half * GaussX[g]).Length;
                }
            }
            return total;
        }

        public double GetLength() { Interval n = Natural; return LengthNat(n.T0, n.T1); }
        public double GetLength(Interval subdomain) { return LengthNat(S(subdomain.Min), S(subdomain.Max)); }

        /// <summary>Natural parameter at the given arc length from the start.</summary>
        internal virtual double NatAtLength(double length)
        {
            Interval n = Natural;
            double[] b = Breaks();
            double run = 0;
            for (int i = 0; i + 1 < b.Length; i++)
            {
                double span = LengthNat(b[i], b[i + 1]);
                if (run + span < length && i + 2 < b.Length) { run += span; continue; }
                double target = length - run, lo = b[i], hi = b[i + 1];
                double s = span > 0 ? lo + (hi - lo) * Math.Max(0, Math.Min(1, target / span)) : lo;
                for (int it = 0; it < 60; it++)
                {
                    double f = LengthNat(b[i], s) - target;
                    if (Math.Abs(f) <= 1e-12 * Math.Max(1, span)) break;
                    if (f > 0) hi = s; else lo = s;
                    double speed = Deriv(s).Length;
                    double next = speed > 0 ? s - f / speed : 0.5 * (lo + hi);
                    s = next > lo && next < hi ? next : 0.5 * (lo + hi);
                }
                return s;
            }
            return n.T1;
        }

        public bool LengthParameter(double segmentLength, out double t)
        {
            t = RhinoMath.UnsetValue;
            double len = GetLength();
            if (segmentLength < -RhinoMath.SqrtEpsilon || segmentLength > len + RhinoMath.SqrtEpsilon * Math.Max(1, len)) return false;
            t = T(NatAtLength(Math.Max(0, Math.Min(len, segmentLength))));
            return true;
        }

        public Point3d PointAtLength(double length)
        {
            double t;
            return LengthParameter(length, out t) ? PointAt(t) : Point3d.Unset;
        }

        public Point3d PointAtNormalizedLength(double length)
        {
            return Eval(NatAtLength(Math.Max(0, Math.Min(1, length)) * GetLength()));
        }

        // ---- closest point ----

        /// <summary>Natural parameter of the closest point; sampled span by span and refined.</summary>
        internal virtual double ClosestNat(Point3d p)
        {
            double[] b = Breaks();
            double best = b[0], bestD = double.MaxValue;
            const int m = 24;
            for (int i = 0; i + 1 < b.Length; i++)
            {
                double h = (b[i + 1] - b[i]) / m;
                int bi = 0; double bd = double.MaxValue;
                for (int k = 0; k <= m; k++)
                {
                    double d = Eval(b[i] + k * h).DistanceToSquared(p);
                    if (d < bd) { bd = d; bi = k; }
                }
                double lo = b[i] + Math.Max(0, bi - 1) * h, hi = b[i] + Math.Min(m, bi + 1) * h;
                const double g = 0.6180339887498949;
                double x1 = hi - g * (hi - lo), x2 = lo + g * (hi - lo);
                double f1 = Eval(x1).DistanceToSquared(p), f2 = Eval(x2).DistanceToSquared(p);
                for (int it = 0; it < 80 && hi - lo > 1e-15 * Math.Max(1, Math.Abs(hi)); it++)
                {
                    if (f1 < f2) { hi = x2; x2 = x1; f2 = f1; x1 = hi - g * (hi - lo); f1 = Eval(x1).DistanceToSquared(p); }
                    else { lo = x1; x1 = x2; f1 = f2; x2 = lo + g * (hi - lo); f2 = Eval(x2).DistanceToSquared(p); }
                }
                double s = 0.5 * (lo + hi), ds = Eval(s).DistanceToSquared(p);
                if (bd < ds) { s = b[i] + bi * h; ds = bd; }
                if (ds < bestD) { bestD = ds; best = s; }
            }
            return best;
        }

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = T(ClosestNat(testPoint));
            return true;
        }

        public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
        {
            double s = ClosestNat(testPoint);
            t = T(s);
            return maximumDistance <= 0 || Eval(s).DistanceTo(testPoint) <= maximumDistance;
        }

        // ---- division ----

        public double[] DivideByCount(int segmentCount, bool includeEnds)
        {
            if (segmentCount < 1 || !IsValid) return null;
            double len = GetLength();
            bool closed = IsClosed;
            int first = includeEnds ? 0 : 1, last = closed ? segmentCount - 1 : (includeEnds ? segmentCount : segmentCount - 1);
            List<double> ts = new List<double>();
            for (int i = first; i <= last; i++)
                ts.Add(i == segmentCount ? Domain.T1 : i == 0 ? Domain.T0 : T(NatAtLength(len * i / segmentCount)));
            return ts.ToArray();
        }

        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            double[] ts = DivideByCount(segmentCount, includeEnds);
            points = ts == null ? null : ts.Select(PointAt).ToArray();
            return ts;
        }

        public double[] DivideByLength(double segmentLength, bool includeEnds) { return DivideByLength(segmentLength, includeEnds, false); }

        public double[] DivideByLength(double segmentLength, bool includeEnds, bool reverse)
        {
            double len = GetLength();
            if (segmentLength <= 0 || segmentLength > len) return null;
            List<double> dist = new List<double>();
            if (includeEnds) dist.Add(0);
            for (int k = 1; k * segmentLength < len - 1e-9 * len; k++) dist.Add(k * segmentLength);
            if (includeEnds && !IsClosed) dist.Add(len);
            return dist.Select(d => T(NatAtLength(reverse ? len - d : d))).ToArray();
        }

        // ---- shape queries ----

        public bool IsLinear() { return IsLinear(RhinoMath.ZeroTolerance); }
        public bool IsLinear(double tolerance)
        {
            Point3d a = PointAtStart, b = PointAtEnd;
            if (a.DistanceTo(b) <= tolerance) return false;
            Line l = new Line(a, b);
            return ShapePoints().All(p => l.DistanceTo(p, true) <= Math.Max(tolerance, 1e-12 * Math.Max(1, l.Length)));
        }

        public bool IsPlanar() { return IsPlanar(RhinoMath.ZeroTolerance); }
        public bool IsPlanar(double tolerance) { Plane p; return TryGetPlane(out p, tolerance); }

        public bool TryGetPlane(out Plane plane) { return TryGetPlane(out plane, RhinoMath.ZeroTolerance); }

        public virtual bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            List<Point3d> pts = ShapePoints();
            Point3d start = PointAtStart;
            double size = new BoundingBox(pts).Diagonal.Length;
            double tol = Math.Max(tolerance, 1e-12 * Math.Max(1, size));
            if (IsLinear(tol))
            {
                Vector3d x = PointAtEnd - start;
                x.Unitize();
                Vector3d y = Vector3d.CrossProduct(Vector3d.ZAxis, x);
                if (!y.Unitize()) y = Vector3d.XAxis;
                plane = new Plane(start, x, y);
                return true;
            }
            Plane fit; double dev;
            if (Plane.FitPlaneToPoints(pts, out fit, out dev) == PlaneFitResult.Failure || dev > tol) return false;
            Vector3d n = fit.Normal;
            if (IsClosed) { if (Geo.AreaVector(pts) * n < 0) n = -n; }
            else if (n.Z < 0 || (n.Z == 0 && (n.Y < 0 || (n.Y == 0 && n.X < 0)))) n = -n;
            plane = new Plane(fit.ClosestPoint(start), n);
            return true;
        }

        public virtual bool TryGetPolyline(out Polyline polyline) { polyline = null; return false; }

        public virtual bool TryGetArc(out Arc arc, double tolerance)
        {
            arc = Arc.Unset;
            if (IsClosed || IsLinear(tolerance)) return false;
            Arc a = new Arc(PointAtStart, Eval(Natural.Mid), PointAtEnd);
            if (!a.IsValid || !FitsArc(a, tolerance)) return false;
            arc = a;
            return true;
        }

        public bool TryGetCircle(out Circle circle) { return TryGetCircle(out circle, RhinoMath.ZeroTolerance); }
        public virtual bool TryGetCircle(out Circle circle, double tolerance)
        {
            circle = Circle.Unset;
            if (!IsClosed) return false;
            Interval n = Natural;
            Circle c = new Circle(Eval(n.T0), Eval(n.ParameterAt(1 / 3.0)), Eval(n.ParameterAt(2 / 3.0)));
            if (!c.IsValid || !FitsArc(new Arc(c, 2 * Math.PI), tolerance)) return false;
            circle = c;
            return true;
        }

        public bool IsCircle(double tolerance) { Circle c; return TryGetCircle(out c, tolerance); }

        bool FitsArc(Arc a, double tolerance)
        {
            double tol = Math.Max(tolerance, 1e-10 * Math.Max(1, a.Radius));
            foreach (Point3d p in Samples(16))
                if (Math.Abs(p.DistanceTo(a.Center) - a.Radius) > tol || Math.Abs((p - a.Center) * a.Plane.ZAxis) > tol) return false;
            return true;
        }

        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!IsClosed) return PointContainment.Unset;
            if (Eval(ClosestNat(testPoint)).DistanceTo(testPoint) <= tolerance) return PointContainment.Coincident;
            Transform toPlane = Geometry.Transform.ChangeBasis(Plane.WorldXY, plane);
            List<Point3d> poly = Samples(32).Select(p => toPlane * p).ToList();
            return Geo.Winding(poly, toPlane * testPoint) != 0 ? PointContainment.Inside : PointContainment.Outside;
        }

        public bool IsClosable(double tolerance)
        {
            if (IsClosed) return false;
            double gap = PointAtStart.DistanceTo(PointAtEnd);
            return gap <= tolerance && GetLength() > 10 * gap && ShapePoints().Count >= 3;
        }

        public virtual bool MakeClosed(double tolerance)
        {
            if (IsClosed) return true;
            double gap = PointAtStart.DistanceTo(PointAtEnd);
            if (tolerance > 0 && gap > tolerance) return false;
            return SetEndPoint(PointAtStart);
        }

        public abstract bool SetStartPoint(Point3d point);
        public abstract bool SetEndPoint(Point3d point);
        public abstract NurbsCurve ToNurbsCurve();

        /// <summary>
        /// This base version leaves the curve unchanged and returns false even when the curve is
        /// closed. RhinoCommon moves the seam of a closed curve to t.
        /// </summary>
        public virtual bool ChangeClosedCurveSeam(double t) { return false; }

        public bool GetNextDiscontinuity(Continuity continuityType, double t0, double t1, out double t)
        {
            t = RhinoMath.UnsetValue;
            int order = continuityType == Continuity.C2_continuous ? 2 : continuityType == Continuity.C1_continuous ? 1 : 0;
            double s0 = S(Math.Min(t0, t1)), s1 = S(Math.Max(t0, t1));
            foreach (double k in Kinks(order).OrderBy(k => k))
                if (k > s0 + 1e-12 && k < s1 - 1e-12) { t = T(k); return true; }
            return false;
        }

        // ---- trimming and extending ----


        public Curve Trim(double t0, double t1)
        {
            Interval d = Domain;
            if (t0 == t1) return null;
            if (t0 > t1)
            {
                if (!IsClosed) return null;
                Curve a = Trim(t0, d.T1), b = Trim(d.T0, t1);
                if (a == null) return b;
                if (b == null) return a;
                Curve[] j = JoinCurves(new[] { a, b }, RhinoMath.SqrtEpsilon);
                return j.Length == 1 ? j[0] : null;
            }
            double s0 = S(Math.Max(d.T0, t0)), s1 = S(Math.Min(d.T1, t1));
            if (s1 - s0 <= 1e-14 * Math.Max(1, Natural.Length)) return null;
            Curve c = SubCurve(s0, s1);
            if (c != null) c.Domain = new Interval(Math.Max(d.T0, t0), Math.Min(d.T1, t1));
            return c;
        }

        internal Curve[] Split(double t)
        {
            Interval d = Domain;
            if (t <= d.T0 || t >= d.T1) return null;
            return new[] { Trim(d.T0, t), Trim(t, d.T1) };
        }

        /// <summary>Extends along the end tangents by straight pieces (arcs keep their circle).</summary>
        public virtual Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            // The style argument is never read, so every extension here is a straight tangent
            // piece. RhinoCommon can also extend by an arc or a smooth continuation when the style
            // asks for it.
            if (length <= 0 || side == CurveEnd.None) return Copy();
            List<Curve> parts = new List<Curve>();
            if (side == CurveEnd.Start || side == CurveEnd.Both) parts.Add(new LineCurve(PointAtStart - length * TangentAtStart, PointAtStart));
            parts.Add(Copy());
            if (side == CurveEnd.End || side == CurveEnd.Both) parts.Add(new LineCurve(PointAtEnd, PointAtEnd + length * TangentAtEnd));
            Curve[] j = JoinCurves(parts, RhinoMath.SqrtEpsilon);
            return j.Length == 1 ? j[0] : null;
        }

        /// <summary>Extends one end in a straight line up to the nearest face of the given breps.</summary>
        public Curve ExtendByLine(CurveEnd side, IEnumerable<GeometryBase> geometry)
        {
            bool atStart = side == CurveEnd.Start;
            Point3d from = atStart ? PointAtStart : PointAtEnd;
            Vector3d dir = atStart ? -TangentAtStart : TangentAtEnd;
            double best = double.MaxValue;
            foreach (GeometryBase g in geometry ?? Enumerable.Empty<GeometryBase>())
            {
                // Only breps are hit-tested here, and any other geometry in the list is skipped.
                // RhinoCommon also extends up to other kinds of geometry, such as curves and
                // surfaces.
                Brep b = g as Brep;
                if (b == null) continue;
                foreach (BrepFace f in b.Faces)
                {
                    double d;
                    if (f.RayHit(from, dir, out d) && d > RhinoMath.SqrtEpsilon && d < best) best = d;
                }
            }
            if (best == double.MaxValue) return null;
            return Extend(atStart ? CurveEnd.Start : CurveEnd.End, best, CurveExtensionStyle.Line);
        }

        // ---- offsets ----

        /// <summary>Offsets in the plane, to the right of the curve's direction seen from the plane normal for positive distances.</summary>
        public virtual Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            // The tolerance and cornerStyle arguments are not read. The result is always a single
            // PolylineCurve, or null, offset from this curve's polyline or from 64 samples per
            // span. RhinoCommon offsets the true curve, applies the corner style and can return
            // several pieces.
            Polyline pl;
            if (!TryGetPolyline(out pl))
            {
                pl = new Polyline(Samples(64));
                if (IsClosed) pl[pl.Count - 1] = pl[0];
            }
            Polyline off = Geo.OffsetPolyline(pl, plane.Normal, distance);
            return off == null ? null : new Curve[] { new PolylineCurve(off) };
        }

        // ---- static helpers ----

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves) { return JoinCurves(inputCurves, 1e-6); }

        /// <summary>Chains curves whose ends meet within the tolerance; lines and polylines join into polylines.</summary>
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            List<Curve> pool = inputCurves == null ? new List<Curve>() : inputCurves.Where(c => c != null).Select(c => c.Copy()).ToList();
            double tol = Math.Max(joinTolerance, RhinoMath.ZeroTolerance);
            List<Curve> result = new List<Curve>();
            while (pool.Count > 0)
            {
                List<Curve> chain = new List<Curve> { pool[0] };
                pool.RemoveAt(0);
                bool grown = !chain[0].IsClosed;
                while (grown)
                {
                    grown = false;
                    Point3d head = chain[0].PointAtStart, tail = chain[chain.Count - 1].PointAtEnd;
                    if (head.DistanceTo(tail) <= tol && chain.Count > 1) break;
                    for (int i = 0; i < pool.Count && !grown; i++)
                    {
                        Curve c = pool[i];
                        if (c.IsClosed) continue;
                        if (c.PointAtStart.DistanceTo(tail) <= tol) { chain.Add(c); grown = true; }
                        else if (c.PointAtEnd.DistanceTo(tail) <= tol) { c.Reverse(); chain.Add(c); grown = true; }
                        else if (c.PointAtEnd.DistanceTo(head) <= tol) { chain.Insert(0, c); grown = true; }
                        else if (c.PointAtStart.DistanceTo(head) <= tol) { c.Reverse(); chain.Insert(0, c); grown = true; }
                        if (grown) pool.RemoveAt(i);
                    }
                }
                result.Add(Assemble(chain));
            }
            return result.ToArray();
        }

        internal static Curve Assemble(List<Curve> chain)
        {
            if (chain.Count == 1) return chain[0];
            List<Polyline> polys = new List<Polyline>();
            foreach (Curve c in chain)
            {
                Polyline p;
                if (c is NurbsCurve || !c.TryGetPolyline(out p)) { polys = null; break; }
                polys.Add(p);
            }
            if (polys != null)
            {
                Polyline all = new Polyline(polys[0]);
                foreach (Polyline p in polys.Skip(1))
                {
                    all[all.Count - 1] = 0.5 * (all[all.Count - 1] + p[0]);
                    all.AddRange(p.Skip(1));
                }
                if (all[0].DistanceTo(all[all.Count - 1]) <= 1e-6 * Math.Max(1, all.Length)) all[all.Count - 1] = all[0];
                return new PolylineCurve(all);
            }
            PolyCurve pc = new PolyCurve();
            foreach (Curve c in chain) pc.Append(c);
            return pc;
        }

        /// <summary>Largest and smallest distance from points of one curve to the other, sampled both ways.</summary>
        public static bool GetDistancesBetweenCurves(Curve curveA, Curve curveB, double tolerance,
            out double maxDistance, out double maxDistanceParameterA, out double maxDistanceParameterB,
            out double minDistance, out double minDistanceParameterA, out double minDistanceParameterB)
        {
            // The tolerance argument is not read. Distances come from 33 sample points per span,
            // taken in both directions, rather than being refined to the tolerance as RhinoCommon
            // does.
            maxDistance = maxDistanceParameterA = maxDistanceParameterB = RhinoMath.UnsetValue;
            minDistance = minDistanceParameterA = minDistanceParameterB = RhinoMath.UnsetValue;
            if (curveA == null || curveB == null) return false;
            double max = -1, min = double.MaxValue;
            foreach (bool aToB in new[] { true, false })
            {
                Curve from = aToB ? curveA : curveB, to = aToB ? curveB : curveA;
                double[] b = from.Breaks();
                for (int i = 0; i + 1 < b.Length; i++)
                    for (int k = 0; k <= 32; k++)
                    {
                        double s = b[i] + (b[i + 1] - b[i]) * k / 32;
                        Point3d p = from.Eval(s);
                        double so = to.ClosestNat(p), d = to.Eval(so).DistanceTo(p);
                        double ta = aToB ? from.T(s) : to.T(so), tb = aToB ? to.T(so) : from.T(s);
                        if (d > max) { max = d; maxDistance = d; maxDistanceParameterA = ta; maxDistanceParameterB = tb; }
                        if (d < min) { min = d; minDistance = d; minDistanceParameterA = ta; minDistanceParameterB = tb; }
                    }
            }
            return true;
        }

        /// <summary>Tangent points of a fillet of the given radius between the curves' tangent lines near the base parameters.</summary>
        public static bool GetFilletPoints(Curve curve0, Curve curve1, double radius, double t0Base, double t1Base,
            out double t0, out double t1, out Plane filletPlane)
        {
            t0 = t1 = RhinoMath.UnsetValue; filletPlane = Plane.Unset;
            if (curve0 == null || curve1 == null || radius <= 0) return false;
            Point3d b0 = curve0.PointAt(t0Base), b1 = curve1.PointAt(t1Base);
            Line l0 = new Line(b0, b0 + curve0.TangentAt(t0Base)), l1 = new Line(b1, b1 + curve1.TangentAt(t1Base));
            double a, b;
            if (!Intersect.Intersection.LineLine(l0, l1, out a, out b)) return false;
            Point3d p = l0.PointAt(a);
            Vector3d u0 = b0 - p, u1 = b1 - p;
            if (!u0.Unitize()) { u0 = curve0.TangentAt(t0Base); if (u0 * (curve0.PointAtEnd - p) < 0) u0 = -u0; }
            if (!u1.Unitize()) { u1 = curve1.TangentAt(t1Base); if (u1 * (curve1.PointAtEnd - p) < 0) u1 = -u1; }
            double half = 0.5 * Vector3d.VectorAngle(u0, u1);
            if (!(half > 1e-9) || half >= Math.PI / 2 - 1e-12) return false;
            Point3d q0 = p + radius / Math.Tan(half) * u0, q1 = p + radius / Math.Tan(half) * u1;
            Vector3d bis = u0 + u1;
            bis.Unitize();
            Point3d center = p + radius / Math.Sin(half) * bis;
            curve0.ClosestPoint(q0, out t0);
            curve1.ClosestPoint(q1, out t1);
            filletPlane = new Plane(center, q0 - center, q1 - center);
            return filletPlane.IsValid;
        }

        /// <summary>Union of closed planar polylines: boundary pieces outside all other regions, chained into loops.</summary>
        public static Curve[] CreateBooleanUnion(IEnumerable<Curve> curves, double tolerance)
        {
            List<Polyline> loops = new List<Polyline>();
            foreach (Curve c in curves ?? Enumerable.Empty<Curve>())
            {
                Polyline p;
                // Any closed curve that does not yield a polyline makes this stub return null.
                // RhinoCommon also unions closed planar curves that have curved segments.
                if (c == null || !c.IsClosed || !c.TryGetPolyline(out p)) return null;
                loops.Add(p);
            }
            List<Polyline> union = Geo.UnionLoops(loops, Math.Max(tolerance, RhinoMath.SqrtEpsilon));
            return union == null ? null : union.Select(p => (Curve)new PolylineCurve(p)).ToArray();
        }
    }
}
