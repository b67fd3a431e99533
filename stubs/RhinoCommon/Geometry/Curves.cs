// Stands in for the CAD host's geometry library: LineCurve, PolylineCurve, ArcCurve, PolyCurve.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>A line; natural parameter is the distance from its start.</summary>
    public class LineCurve : Curve
    {
        Line m_line;
        public LineCurve(Line line) { m_line = line; }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }

        internal Line Line { get { return m_line; } }

        internal override Interval Natural { get { double l = m_line.Length; return new Interval(0, l > 0 ? l : 1); } }
        internal override Point3d Eval(double s) { return m_line.PointAt(s / Natural.T1); }
        internal override Vector3d Deriv(double s) { return m_line.Direction / Natural.T1; }
        internal override List<Point3d> ShapePoints() { return new List<Point3d> { m_line.From, m_line.To }; }
        internal override Curve Copy() { LineCurve c = new LineCurve(m_line); CopyDomainTo(c); return c; }
        internal override void ReverseNatural() { m_line.Flip(); }
        internal override Curve SubCurve(double s0, double s1) { return new LineCurve(Eval(s0), Eval(s1)); }
        internal override double ClosestNat(Point3d p) { return Math.Max(0, Math.Min(1, m_line.ClosestParameter(p))) * Natural.T1; }
        internal override double LengthNat(double s0, double s1) { return (s1 - s0) * m_line.Length / Natural.T1; }
        internal override double NatAtLength(double length) { double l = m_line.Length; return l > 0 ? Math.Max(0, Math.Min(l, length)) : 0; }

        public override bool IsClosed { get { return false; } }
        public override bool Transform(Transform xform) { return m_line.Transform(xform); }
        public override bool SetStartPoint(Point3d point) { m_line.From = point; return true; }
        public override bool SetEndPoint(Point3d point) { m_line.To = point; return true; }
        public override bool TryGetPolyline(out Polyline polyline) { polyline = new Polyline { m_line.From, m_line.To }; return true; }

        public override NurbsCurve ToNurbsCurve()
        {
            NurbsCurve n = new NurbsCurve(1, new[] { m_line.From, m_line.To }, null, new[] { Domain.T0, Domain.T1 });
            return n;
        }
    }

    /// <summary>A polyline; natural parameter i is at point i.</summary>
    public class PolylineCurve : Curve
    {
        readonly List<Point3d> m_pts;
        public PolylineCurve(IEnumerable<Point3d> points) { m_pts = points == null ? new List<Point3d>() : points.ToList(); }

        public int PointCount { get { return m_pts.Count; } }
        public Point3d Point(int index) { return m_pts[index]; }
        public Polyline ToPolyline() { return new Polyline(m_pts); }

        internal override Interval Natural { get { return new Interval(0, Math.Max(1, m_pts.Count - 1)); } }
        internal override Point3d Eval(double s) { return m_pts.Count == 0 ? Point3d.Unset : ToPolyline().PointAt(s); }
        internal override Vector3d Deriv(double s)
        {
            if (m_pts.Count < 2) return Vector3d.Zero;
            int i = Math.Max(0, Math.Min(m_pts.Count - 2, (int)Math.Floor(s)));
            return m_pts[i + 1] - m_pts[i];
        }
        internal override double[] Breaks() { return m_pts.Count < 2 ? base.Breaks() : Enumerable.Range(0, m_pts.Count).Select(i => (double)i).ToArray(); }
        internal override List<Point3d> ShapePoints() { return m_pts.ToList(); }
        internal override Curve Copy() { PolylineCurve c = new PolylineCurve(m_pts); CopyDomainTo(c); return c; }
        internal override void ReverseNatural() { m_pts.Reverse(); }
        internal override Curve SubCurve(double s0, double s1) { return new PolylineCurve(ToPolyline().Trim(new Interval(s0, s1))); }
        internal override double ClosestNat(Point3d p) { return ToPolyline().ClosestParameter(p); }

        internal override double LengthNat(double s0, double s1)
        {
            double l = 0;
            for (int i = 0; i + 1 < m_pts.Count; i++)
            {
                double a = Math.Max(s0, i), b = Math.Min(s1, i + 1);
                if (b > a) l += (b - a) * m_pts[i].DistanceTo(m_pts[i + 1]);
            }
            return l;
        }

        internal override double NatAtLength(double length)
        {
            double run = 0;
            for (int i = 0; i + 1 < m_pts.Count; i++)
            {
                double seg = m_pts[i].DistanceTo(m_pts[i + 1]);
                if (run + seg >= length && seg > 0) return i + (length - run) / seg;
                run += seg;
            }
            return Natural.T1;
        }

        public override bool IsClosed { get { return ToPolyline().IsClosed; } }
        public override bool Transform(Transform xform) { for (int i = 0; i < m_pts.Count; i++) m_pts[i] = xform * m_pts[i]; return true; }
        public override bool SetStartPoint(Point3d point) { if (m_pts.Count == 0) return false; m_pts[0] = point; return true; }
        public override bool SetEndPoint(Point3d point) { if (m_pts.Count == 0) return false; m_pts[m_pts.Count - 1] = point; return true; }
        public override bool TryGetPolyline(out Polyline polyline) { polyline = ToPolyline(); return m_pts.Count >= 2; }

        public override bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed) return false;
            double s = S(t);
            Point3d seam = Eval(s);
            int i = (int)Math.Floor(s);
            List<Point3d> open = m_pts.Take(m_pts.Count - 1).ToList();
            List<Point3d> r = new List<Point3d> { seam };
            for (int k = 1; k <= open.Count; k++) r.Add(open[(i + k) % open.Count]);
            if (r[r.Count - 1].DistanceTo(seam) <= RhinoMath.ZeroTolerance) r.RemoveAt(r.Count - 1);
            if (r.Count > 1 && r[1].DistanceTo(seam) <= RhinoMath.ZeroTolerance) r.RemoveAt(1);
            r.Add(seam);
            m_pts.Clear();
            m_pts.AddRange(r);
            Domain = Natural;
            return true;
        }

        public override NurbsCurve ToNurbsCurve()
        {
            Interval n = Natural, d = Domain;
            return new NurbsCurve(1, m_pts, null, Enumerable.Range(0, m_pts.Count).Select(i => d.ParameterAt(n.NormalizedParameterAt(i))).ToArray());
        }
    }

    /// <summary>An arc or circle; natural parameter is the distance along it from its start.</summary>
    public class ArcCurve : Curve
    {
        Arc m_arc;
        public ArcCurve(Arc arc) { m_arc = arc; }
        public ArcCurve(Circle circle) : this(new Arc(circle, 2 * Math.PI)) { }

        public Arc Arc { get { return m_arc; } }
        public double Radius { get { return m_arc.Radius; } }
        public double AngleRadians { get { return m_arc.Angle; } }

        double AngleAt(double s) { return m_arc.StartAngle + s / m_arc.Radius; }
        internal override Interval Natural { get { return new Interval(0, m_arc.Length > 0 ? m_arc.Length : 1); } }
        internal override Point3d Eval(double s) { return m_arc.PointAt(AngleAt(s)); }
        internal override Vector3d Deriv(double s) { return m_arc.TangentAt(AngleAt(s)); }
        internal override Curve Copy() { ArcCurve c = new ArcCurve(m_arc); CopyDomainTo(c); return c; }
        internal override double LengthNat(double s0, double s1) { return m_arc.Length > 0 ? s1 - s0 : 0; }
        internal override List<Point3d> ShapePoints() { return Samples(Math.Max(4, (int)Math.Ceiling(m_arc.Angle / (Math.PI / 32)))); }
        internal override double NatAtLength(double length) { return Math.Max(0, Math.Min(Natural.T1, length)); }
        internal override void ReverseNatural() { m_arc.Reverse(); }
        internal override Curve SubCurve(double s0, double s1) { Circle c = new Circle(m_arc.Plane, m_arc.Radius); return new ArcCurve(new Arc(c, new Interval(AngleAt(s0), AngleAt(s1)))); }
        internal override double ClosestNat(Point3d p)
        {
            if (m_arc.IsCircle)
            {
                double a = Arc.AngleOf(m_arc.Plane, p, true) - m_arc.StartAngle;
                a -= Math.Floor(a / (2 * Math.PI)) * 2 * Math.PI;
                return a * m_arc.Radius;
            }
            return (m_arc.ClosestParameter(p) - m_arc.StartAngle) * m_arc.Radius;
        }

        public override bool IsClosed { get { return m_arc.IsCircle; } }
        public override bool Transform(Transform xform) { return m_arc.Transform(xform); }
        public override bool TryGetArc(out Arc arc, double tolerance) { arc = m_arc; return !m_arc.IsCircle; }
        public override bool TryGetCircle(out Circle circle, double tolerance) { circle = new Circle(m_arc); return m_arc.IsCircle; }
        public override bool TryGetPlane(out Plane plane, double tolerance) { plane = m_arc.Plane; return m_arc.IsValid; }

        public override bool SetStartPoint(Point3d point) { return Refit(point, PointAtEnd); }
        public override bool SetEndPoint(Point3d point) { return Refit(PointAtStart, point); }
        bool Refit(Point3d start, Point3d end)
        {
            if (m_arc.IsCircle) return false;
            Arc a = new Arc(start, Eval(Natural.Mid), end);
            if (!a.IsValid) return false;
            m_arc = a;
            return true;
        }

        public override bool ChangeClosedCurveSeam(double t)
        {
            if (!m_arc.IsCircle) return false;
            Circle c = new Circle(m_arc.Plane, m_arc.Radius);
            m_arc = new Arc(c, new Interval(AngleAt(S(t)), AngleAt(S(t)) + 2 * Math.PI));
            return true;
        }

        public override Curve Extend(CurveEnd side, double length, CurveExtensionStyle style)
        {
            if (style == CurveExtensionStyle.Line || m_arc.IsCircle) return base.Extend(side, length, style);
            double da = length / m_arc.Radius;
            double a0 = m_arc.StartAngle - (side == CurveEnd.Start || side == CurveEnd.Both ? da : 0);
            double a1 = m_arc.EndAngle + (side == CurveEnd.End || side == CurveEnd.Both ? da : 0);
            if (a1 - a0 > 2 * Math.PI) return base.Extend(side, length, style);
            return new ArcCurve(new Arc(new Circle(m_arc.Plane, m_arc.Radius), new Interval(a0, a1)));
        }

        public override Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            // to the right of the direction: outwards when the arc turns anticlockwise about the plane normal
            double r = m_arc.Radius + (m_arc.Plane.ZAxis * plane.Normal >= 0 ? distance : -distance);
            if (r <= 0) return null;
            Arc a = m_arc;
            a.Radius = r;
            return new Curve[] { new ArcCurve(a) };
        }

        public override NurbsCurve ToNurbsCurve()
        {
            NurbsCurve n = NurbsCurve.FromArc(m_arc);
            n.Domain = Domain;
            return n;
        }
    }

    /// <summary>Segments end to end; natural parameter runs through each segment's domain in turn.</summary>
    public class PolyCurve : Curve
    {
        readonly List<Curve> m_segs = new List<Curve>();
        public PolyCurve() { }

        public int SegmentCount { get { return m_segs.Count; } }
        public Curve SegmentCurve(int index) { return index >= 0 && index < m_segs.Count ? m_segs[index] : null; }
        public Curve[] DuplicateSegments() { return m_segs.Select(c => c.Copy()).ToArray(); }
        public Curve[] Explode() { return DuplicateSegments(); }
        public PolyCurve DuplicatePolyCurve() { return (PolyCurve)Copy(); }

        public bool Append(Curve curve)
        {
            if (curve == null || (m_segs.Count > 0 && curve.IsClosed)) return false;
            PolyCurve pc = curve as PolyCurve;
            if (pc != null) { foreach (Curve c in pc.m_segs) m_segs.Add(c.Copy()); }
            else m_segs.Add(curve.Copy());
            return true;
        }
        public bool Append(Line line) { return Append(new LineCurve(line)); }
        public bool Append(Arc arc) { return Append(new ArcCurve(arc)); }

        double[] Starts()
        {
            double[] c = new double[m_segs.Count + 1];
            for (int i = 0; i < m_segs.Count; i++) c[i + 1] = c[i] + m_segs[i].Domain.Length;
            return c;
        }

        void Locate(double s, out int index, out double t)
        {
            double[] c = Starts();
            index = m_segs.Count - 1;
            for (int i = 0; i < m_segs.Count; i++) if (s <= c[i + 1]) { index = i; break; }
            t = m_segs[index].Domain.T0 + (s - c[index]);
        }

        internal override Interval Natural { get { return new Interval(0, m_segs.Count == 0 ? 1 : Starts()[m_segs.Count]); } }
        internal override Point3d Eval(double s)
        {
            if (m_segs.Count == 0) return Point3d.Unset;
            int i; double t;
            Locate(s, out i, out t);
            return m_segs[i].PointAt(t);
        }
        internal override Vector3d Deriv(double s)
        {
            if (m_segs.Count == 0) return Vector3d.Zero;
            int i; double t;
            Locate(s, out i, out t);
            Curve c = m_segs[i];
            return c.Deriv(c.S(t)) * (c.Natural.Length / c.Domain.Length);
        }
        internal override double[] Breaks()
        {
            if (m_segs.Count == 0) return base.Breaks();
            double[] c = Starts();
            List<double> b = new List<double> { 0 };
            for (int i = 0; i < m_segs.Count; i++)
            {
                Curve seg = m_segs[i];
                foreach (double s in seg.Breaks().Skip(1)) b.Add(c[i] + seg.T(s) - seg.Domain.T0);
            }
            return b.ToArray();
        }
        internal override IEnumerable<double> Kinks(int order)
        {
            double[] c = Starts();
            for (int i = 0; i < m_segs.Count; i++)
            {
                Curve seg = m_segs[i];
                if (i > 0) yield return c[i];
                foreach (double k in seg.Kinks(order)) yield return c[i] + seg.T(k) - seg.Domain.T0;
            }
        }
        internal override List<Point3d> ShapePoints() { return m_segs.SelectMany(c => c.ShapePoints()).ToList(); }

        internal override double LengthNat(double s0, double s1)
        {
            double[] c = Starts();
            double l = 0;
            for (int i = 0; i < m_segs.Count; i++)
            {
                double a = Math.Max(s0, c[i]), b = Math.Min(s1, c[i + 1]);
                Curve seg = m_segs[i];
                if (b > a) l += seg.LengthNat(seg.S(seg.Domain.T0 + a - c[i]), seg.S(seg.Domain.T0 + b - c[i]));
            }
            return l;
        }
        internal override Curve Copy() { PolyCurve p = new PolyCurve(); foreach (Curve c in m_segs) p.m_segs.Add(c.Copy()); CopyDomainTo(p); return p; }
        internal override void ReverseNatural() { foreach (Curve c in m_segs) c.Reverse(); m_segs.Reverse(); }
        internal override Curve SubCurve(double s0, double s1)
        {
            int i0, i1; double t0, t1;
            Locate(s0, out i0, out t0);
            Locate(s1, out i1, out t1);
            if (i0 == i1) return m_segs[i0].Trim(t0, t1);
            PolyCurve p = new PolyCurve();
            for (int i = i0; i <= i1; i++)
            {
                Curve seg = m_segs[i];
                Curve piece = i == i0 ? seg.Trim(t0, seg.Domain.T1) : i == i1 ? seg.Trim(seg.Domain.T0, t1) : seg.Copy();
                if (piece != null) p.m_segs.Add(piece);
            }
            return p;
        }
        internal override double ClosestNat(Point3d p)
        {
            double[] c = Starts();
            double best = 0, bestD = double.MaxValue;
            for (int i = 0; i < m_segs.Count; i++)
            {
                Curve seg = m_segs[i];
                double s = seg.ClosestNat(p), d = seg.Eval(s).DistanceToSquared(p);
                if (d < bestD) { bestD = d; best = c[i] + seg.T(s) - seg.Domain.T0; }
            }
            return best;
        }

        public override bool IsClosed
        {
            get
            {
                if (m_segs.Count == 0) return false;
                if (m_segs.Count == 1) return m_segs[0].IsClosed;
                return PointAtStart.DistanceTo(PointAtEnd) <= RhinoMath.ZeroTolerance;
            }
        }

        public override bool Transform(Transform xform) { bool ok = true; foreach (Curve c in m_segs) ok &= c.Transform(xform); return ok; }
        public override bool SetStartPoint(Point3d point) { return m_segs.Count > 0 && m_segs[0].SetStartPoint(point); }
        public override bool SetEndPoint(Point3d point) { return m_segs.Count > 0 && m_segs[m_segs.Count - 1].SetEndPoint(point); }

        public override bool MakeClosed(double tolerance)
        {
            if (IsClosed) return true;
            double gap = PointAtStart.DistanceTo(PointAtEnd);
            if (tolerance > 0 && gap > tolerance) return false;
            // This stub closes the gap by appending a straight closing segment from the end point
            // back to the start. RhinoCommon's Curve.MakeClosed does not add a segment; it moves
            // the curve's end point onto its start point. It also refuses some curves, such as
            // linear curves and polylines with two segments, which this stub does not check.
            return Append(new LineCurve(PointAtEnd, PointAtStart));
        }

        public override bool TryGetPolyline(out Polyline polyline)
        {
            polyline = null;
            if (m_segs.Count == 0) return false;
            Polyline all = new Polyline();
            foreach (Curve c in m_segs)
            {
                Polyline p;
                if (!c.TryGetPolyline(out p)) return false;
                all.AddRange(all.Count == 0 ? p : p.Skip(1));
            }
            polyline = all;
            return true;
        }

        public override bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed || m_segs.Count == 0) return false;
            int i; double ts;
            Locate(S(t), out i, out ts);
            List<Curve> parts = new List<Curve>();
            Curve seg = m_segs[i];
            Curve tail = seg.Trim(ts, seg.Domain.T1), head = seg.Trim(seg.Domain.T0, ts);
            if (tail != null) parts.Add(tail);
            for (int k = 1; k < m_segs.Count; k++) parts.Add(m_segs[(i + k) % m_segs.Count]);
            if (head != null) parts.Add(head);
            m_segs.Clear();
            m_segs.AddRange(parts);
            Domain = Natural;
            return true;
        }

        /// <summary>Lines and arcs become one quadratic NURBS curve; polylines a linear one.</summary>
        public override NurbsCurve ToNurbsCurve()
        {
            Polyline pl;
            if (TryGetPolyline(out pl)) return new PolylineCurve(pl).ToNurbsCurve();
            List<NurbsCurve> parts = new List<NurbsCurve>();
            foreach (Curve c in m_segs)
            {
                NurbsCurve n = c.ToNurbsCurve();
                if (n == null) return null;
                if (n.Degree == 1) n = n.ElevateLinear();
                // This stub gives up and returns null when any segment, after a linear segment is
                // raised to degree 2, is not quadratic. RhinoCommon's PolyCurve.ToNurbsCurve
                // converts segments of any degree by making them compatible before joining them.
                if (n.Degree != 2) return null;
                parts.Add(n);
            }
            return NurbsCurve.Concatenate(parts);
        }
    }
}
