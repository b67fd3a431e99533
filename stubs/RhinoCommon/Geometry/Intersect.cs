// Stands in for the CAD host's geometry library: Rhino.Geometry.Intersect (line, plane, curve and curve-brep intersections).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public class IntersectionEvent
    {
        internal IntersectionEvent() { }
        public bool IsPoint { get { return !IsOverlap; } }
        internal bool IsOverlap { get; set; }
        public Point3d PointA { get; internal set; }
        internal Point3d PointB { get; set; }
        internal Point3d PointA2 { get; set; }
        internal Point3d PointB2 { get; set; }
        public double ParameterA { get; internal set; }
        internal double ParameterB { get; set; }
        public Interval OverlapA { get; internal set; }
        internal Interval OverlapB { get; set; }
    }

    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        readonly List<IntersectionEvent> m_events;
        internal CurveIntersections(IEnumerable<IntersectionEvent> events) { m_events = events.OrderBy(e => e.ParameterA).ToList(); }
        public int Count { get { return m_events.Count; } }
        public IntersectionEvent this[int index] { get { return m_events[index]; } }
        public IEnumerator<IntersectionEvent> GetEnumerator() { return m_events.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_events.GetEnumerator(); }
    }

    public static class Intersection
    {
        /// <summary>Parameters of the closest points of the two infinite lines; false when they are parallel.</summary>
        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
        {
            a = b = 0;
            Vector3d u = lineA.Direction, v = lineB.Direction, w = lineA.From - lineB.From;
            double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w;
            double den = uu * vv - uv * uv;
            if (uu <= 0 || vv <= 0 || den <= 1e-14 * uu * vv) return false;
            a = (uv * vw - vv * uw) / den;
            b = (uu * vw - uv * uw) / den;
            return true;
        }

        public static bool LineLine(Line lineA, Line lineB, out double a, out double b, double tolerance, bool finiteSegments)
        {
            if (!LineLine(lineA, lineB, out a, out b)) return false;
            if (finiteSegments)
            {
                a = Math.Max(0, Math.Min(1, a));
                b = Math.Max(0, Math.Min(1, b));
                b = Math.Max(0, Math.Min(1, lineB.ClosestParameter(lineA.PointAt(a))));
                a = Math.Max(0, Math.Min(1, lineA.ClosestParameter(lineB.PointAt(b))));
            }
            return tolerance <= 0 || lineA.PointAt(a).DistanceTo(lineB.PointAt(b)) <= tolerance;
        }

        public static bool LinePlane(Line line, Plane plane, out double lineParameter)
        {
            lineParameter = 0;
            double den = line.Direction * plane.Normal;
            if (Math.Abs(den) <= RhinoMath.ZeroTolerance * Math.Max(1, line.Length)) return false;
            lineParameter = ((plane.Origin - line.From) * plane.Normal) / den;
            return true;
        }

        public static bool PlanePlane(Plane planeA, Plane planeB, out Line intersectionLine)
        {
            intersectionLine = Line.Unset;
            Vector3d dir = Vector3d.CrossProduct(planeA.Normal, planeB.Normal);
            if (!dir.Unitize()) return false;
            // a point on both planes, nearest to planeA's origin
            Vector3d inA = Vector3d.CrossProduct(dir, planeA.Normal);
            double t;
            if (!LinePlane(new Line(planeA.Origin, planeA.Origin + inA), planeB, out t)) return false;
            Point3d p = planeA.Origin + t * inA;
            intersectionLine = new Line(p, p + dir);
            return true;
        }

        // ---- curves ----

        struct Piece
        {
            internal double S0, S1;
            internal Point3d P0, P1;
            internal Line Line { get { return new Line(P0, P1); } }
        }

        /// <summary>The curve as straight pieces on its natural parameter: exact for polylines, fine chords otherwise.</summary>
        static List<Piece> Pieces(Curve c)
        {
            // Curved spans become 32 chords each, and every curve query below works on these
            // chords. Results on curved input are therefore approximate, while RhinoCommon
            // intersects the exact curves.
            Polyline unused;
            int m = c.TryGetPolyline(out unused) ? 1 : 32;
            double[] b = c.Breaks();
            List<Piece> pieces = new List<Piece>();
            for (int i = 0; i + 1 < b.Length; i++)
                for (int k = 0; k < m; k++)
                {
                    double s0 = b[i] + (b[i + 1] - b[i]) * k / m, s1 = b[i] + (b[i + 1] - b[i]) * (k + 1) / m;
                    pieces.Add(new Piece { S0 = s0, S1 = s1, P0 = c.Eval(s0), P1 = c.Eval(s1) });
                }
            return pieces;
        }

        static void Refine(Curve a, Curve b, ref double sa, ref double sb)
        {
            Interval na = a.Natural, nb = b.Natural;
            for (int it = 0; it < 20; it++)
            {
                Point3d pa = a.Eval(sa), pb = b.Eval(sb);
                if (pa.DistanceTo(pb) <= 1e-14 * Math.Max(1, new Vector3d(pa).Length)) break;
                Vector3d ta = a.Deriv(sa), tb = b.Deriv(sb);
                double da, db;
                if (!LineLine(new Line(pa, pa + ta), new Line(pb, pb + tb), out da, out db)) break;
                sa = Math.Max(na.T0, Math.Min(na.T1, sa + da));
                sb = Math.Max(nb.T0, Math.Min(nb.T1, sb + db));
            }
        }

        static List<IntersectionEvent> CurveEvents(Curve a, Curve b, double tolerance, bool self)
        {
            List<Piece> pa = Pieces(a), pb = self ? pa : Pieces(b);
            List<IntersectionEvent> events = new List<IntersectionEvent>();
            bool closed = a.IsClosed;
            for (int i = 0; i < pa.Count; i++)
                for (int j = self ? i + 2 : 0; j < pb.Count; j++)
                {
                    if (self && closed && i == 0 && j == pa.Count - 1) continue;
                    Line la = pa[i].Line, lb = pb[j].Line;
                    double ta, tb;
                    bool parallel = !LineLine(la, lb, out ta, out tb);
                    if (parallel || la.Direction.IsParallelTo(lb.Direction, 1e-6) != 0)
                    {
                        // collinear pieces overlap where each projects onto the other
                        if (la.DistanceTo(lb.From, false) > tolerance || la.DistanceTo(lb.To, false) > tolerance) continue;
                        double u0 = la.ClosestParameter(lb.From), u1 = la.ClosestParameter(lb.To);
                        double lo = Math.Max(0, Math.Min(u0, u1)), hi = Math.Min(1, Math.Max(u0, u1));
                        if (hi < lo) continue;
                        double sa0 = pa[i].S0 + lo * (pa[i].S1 - pa[i].S0), sa1 = pa[i].S0 + hi * (pa[i].S1 - pa[i].S0);
                        Func<double, double> onB = s => { double v = lb.ClosestParameter(a.Eval(s)); return pb[j].S0 + Math.Max(0, Math.Min(1, v)) * (pb[j].S1 - pb[j].S0); };
                        double sb0 = onB(sa0), sb1 = onB(sa1);
                        if (a.Eval(sa0).DistanceTo(a.Eval(sa1)) <= tolerance)
                            events.Add(PointEvent(a, b, sa0, sb0));
                        else
                            events.Add(new IntersectionEvent
                            {
                                IsOverlap = true, PointA = a.Eval(sa0), PointA2 = a.Eval(sa1), PointB = b.Eval(sb0), PointB2 = b.Eval(sb1),
                                ParameterA = a.T(sa0), ParameterB = b.T(sb0),
                                OverlapA = new Interval(a.T(sa0), a.T(sa1)), OverlapB = new Interval(b.T(Math.Min(sb0, sb1)), b.T(Math.Max(sb0, sb1))),
                            });
                        continue;
                    }
                    double ca = Math.Max(0, Math.Min(1, ta)), cb = Math.Max(0, Math.Min(1, tb));
                    cb = Math.Max(0, Math.Min(1, lb.ClosestParameter(la.PointAt(ca))));
                    ca = Math.Max(0, Math.Min(1, la.ClosestParameter(lb.PointAt(cb))));
                    if (la.PointAt(ca).DistanceTo(lb.PointAt(cb)) > tolerance + 0.05 * (la.Length + lb.Length)) continue;
                    double sa = pa[i].S0 + ca * (pa[i].S1 - pa[i].S0), sb = pb[j].S0 + cb * (pb[j].S1 - pb[j].S0);
                    Refine(a, b, ref sa, ref sb);
                    if (a.Eval(sa).DistanceTo(b.Eval(sb)) <= tolerance) events.Add(PointEvent(a, b, sa, sb));
                }
            // one event for each place, overlaps first
            List<IntersectionEvent> unique = new List<IntersectionEvent>();
            foreach (IntersectionEvent e in events.OrderBy(e => e.IsOverlap ? 0 : 1))
            {
                if (e.IsPoint && unique.Any(u => u.IsOverlap ? new Line(u.PointA, u.PointA2).DistanceTo(e.PointA, true) <= tolerance : u.PointA.DistanceTo(e.PointA) <= tolerance)) continue;
                unique.Add(e);
            }
            return unique;
        }

        static IntersectionEvent PointEvent(Curve a, Curve b, double sa, double sb)
        {
            return new IntersectionEvent
            {
                PointA = a.Eval(sa), PointB = b.Eval(sb), ParameterA = a.T(sa), ParameterB = b.T(sb),
                OverlapA = new Interval(a.T(sa), a.T(sa)), OverlapB = new Interval(b.T(sb), b.T(sb)),
            };
        }

        /// <summary>
        /// overlapTolerance is never read here, whereas RhinoCommon uses it to detect overlaps. A
        /// crossing is kept only where two chords come within tolerance plus 5% of their combined
        /// lengths. Tangent-line steps must then bring the curve points within tolerance.
        /// </summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            if (curveA == null || curveB == null) return null;
            return new CurveIntersections(CurveEvents(curveA, curveB, Math.Max(tolerance, RhinoMath.ZeroTolerance), false));
        }

        public static CurveIntersections CurveSelf(Curve curve, double tolerance)
        {
            if (curve == null) return null;
            return new CurveIntersections(CurveEvents(curve, curve, Math.Max(tolerance, RhinoMath.ZeroTolerance), true));
        }

        /// <summary>Points where the curve crosses or touches the plane, and pieces lying in it.</summary>
        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            // A piece is searched only when its end values have opposite signs or one of them lies
            // within tolerance. A curve that dips through the plane and back within one chord is
            // therefore missed here, unlike RhinoCommon. Overlaps also need both ends and the
            // midpoint in the plane.
            if (curve == null) return null;
            double tol = Math.Max(tolerance, RhinoMath.ZeroTolerance);
            List<IntersectionEvent> events = new List<IntersectionEvent>();
            Func<double, double> f = s => plane.DistanceTo(curve.Eval(s));
            foreach (Piece p in Pieces(curve))
            {
                double f0 = f(p.S0), f1 = f(p.S1), fm = f(0.5 * (p.S0 + p.S1));
                if (Math.Abs(f0) <= tol && Math.Abs(f1) <= tol && Math.Abs(fm) <= tol)
                {
                    events.Add(new IntersectionEvent
                    {
                        IsOverlap = true, PointA = p.P0, PointA2 = p.P1, PointB = plane.ClosestPoint(p.P0), PointB2 = plane.ClosestPoint(p.P1),
                        ParameterA = curve.T(p.S0), OverlapA = new Interval(curve.T(p.S0), curve.T(p.S1)),
                    });
                    continue;
                }
                double s;
                if (Math.Abs(f0) <= tol) s = p.S0;
                else if (Math.Abs(f1) <= tol) s = p.S1;
                else if (f0 * f1 < 0)
                {
                    double lo = p.S0, hi = p.S1, flo = f0;
                    for (int it = 0; it < 100; it++)
                    {
                        double mid = 0.5 * (lo + hi), fmid = f(mid);
                        if (flo * fmid <= 0) hi = mid; else { lo = mid; flo = fmid; }
                    }
                    s = 0.5 * (lo + hi);
                }
                else continue;
                Point3d pt = curve.Eval(s);
                events.Add(new IntersectionEvent
                {
                    PointA = pt, PointB = plane.ClosestPoint(pt), ParameterA = curve.T(s),
                    OverlapA = new Interval(curve.T(s), curve.T(s)),
                });
            }
            // merge touching overlaps and drop points already covered
            List<IntersectionEvent> unique = new List<IntersectionEvent>();
            foreach (IntersectionEvent e in events.OrderBy(e => e.ParameterA))
            {
                IntersectionEvent last = unique.LastOrDefault();
                if (last != null && last.IsOverlap && e.IsOverlap && last.PointA2.DistanceTo(e.PointA) <= tol)
                {
                    last.PointA2 = e.PointA2; last.PointB2 = e.PointB2;
                    last.OverlapA = new Interval(last.OverlapA.T0, e.OverlapA.T1);
                    continue;
                }
                if (unique.Any(u => u.IsOverlap ? new Line(u.PointA, u.PointA2).DistanceTo(e.PointA, true) <= tol : u.PointA.DistanceTo(e.PointA) <= tol)) continue;
                unique.Add(e);
            }
            return new CurveIntersections(unique);
        }

        /// <summary>Points where the curve meets the brep's faces.</summary>
        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            // Each face is met only through its Plane and then tested with ContainsPoint, and
            // overlapCurves always stays empty. The ends of pieces lying in a face go into
            // intersectionPoints instead, while RhinoCommon intersects the face surfaces and
            // returns overlaps as curves. True is returned whenever both inputs are non-null.
            overlapCurves = new Curve[0];
            intersectionPoints = new Point3d[0];
            if (curve == null || brep == null) return false;
            List<Point3d> pts = new List<Point3d>();
            foreach (BrepFace face in brep.Faces)
                foreach (IntersectionEvent e in CurvePlane(curve, face.Plane, tolerance))
                    foreach (Point3d p in e.IsOverlap ? new[] { e.PointA, e.PointA2 } : new[] { e.PointA })
                        if (face.ContainsPoint(p, tolerance) && !pts.Any(q => q.DistanceTo(p) <= tolerance)) pts.Add(p);
            intersectionPoints = pts.ToArray();
            return true;
        }
    }
}
