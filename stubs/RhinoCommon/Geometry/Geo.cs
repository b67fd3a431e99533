// Stands in for the CAD host's geometry library: shared polygon helpers (area vector, winding, polyline offset, planar union).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    internal static class Geo
    {
        /// <summary>Points of a closed loop without the repeated last point.</summary>
        internal static List<Point3d> Open(IList<Point3d> loop)
        {
            List<Point3d> pts = loop.ToList();
            if (pts.Count > 1 && pts[0].DistanceTo(pts[pts.Count - 1]) <= RhinoMath.ZeroTolerance) pts.RemoveAt(pts.Count - 1);
            return pts;
        }

        /// <summary>Half the sum of cross products around the loop: its direction is the loop's normal, its length the enclosed area.</summary>
        internal static Vector3d AreaVector(IList<Point3d> loop)
        {
            List<Point3d> pts = Open(loop);
            Vector3d a = Vector3d.Zero;
            if (pts.Count < 3) return a;
            Point3d o = pts[0];
            for (int i = 1; i + 1 < pts.Count; i++) a += Vector3d.CrossProduct(pts[i] - o, pts[i + 1] - o);
            return 0.5 * a;
        }

        /// <summary>Area-weighted centre of a planar loop.</summary>
        internal static Point3d Centroid(IList<Point3d> loop)
        {
            List<Point3d> pts = Open(loop);
            if (pts.Count == 0) return Point3d.Unset;
            Vector3d n = AreaVector(pts);
            double total = 0;
            Vector3d sum = Vector3d.Zero;
            Point3d o = pts[0];
            for (int i = 1; i + 1 < pts.Count; i++)
            {
                double w = Vector3d.CrossProduct(pts[i] - o, pts[i + 1] - o) * n;
                total += w;
                sum += w * (new Vector3d(o) + new Vector3d(pts[i]) + new Vector3d(pts[i + 1])) / 3.0;
            }
            if (Math.Abs(total) <= 1e-300) return new Point3d(pts.Aggregate(Vector3d.Zero, (s, p) => s + new Vector3d(p)) / pts.Count);
            return new Point3d(sum / total);
        }

        /// <summary>Winding number of a loop around a point, both given in plane coordinates (z ignored).</summary>
        internal static int Winding(IList<Point3d> loop, Point3d p)
        {
            List<Point3d> pts = Open(loop);
            int w = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                Point3d a = pts[i], b = pts[(i + 1) % pts.Count];
                double side = (b.X - a.X) * (p.Y - a.Y) - (p.X - a.X) * (b.Y - a.Y);
                if (a.Y <= p.Y) { if (b.Y > p.Y && side > 0) w++; }
                else if (b.Y <= p.Y && side < 0) w--;
            }
            return w;
        }

        /// <summary>Offsets every segment sideways (direction × normal) and meets neighbours at sharp corners.</summary>
        internal static Polyline OffsetPolyline(Polyline pl, Vector3d normal, double distance)
        {
            bool closed = pl.IsClosed;
            List<Point3d> pts = new List<Point3d>();
            foreach (Point3d p in pl) if (pts.Count == 0 || pts[pts.Count - 1].DistanceTo(p) > RhinoMath.ZeroTolerance) pts.Add(p);
            if (pts.Count < 2) return null;
            List<Line> segs = new List<Line>();
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                Vector3d side = Vector3d.CrossProduct(pts[i + 1] - pts[i], normal);
                if (!side.Unitize()) return null;
                segs.Add(new Line(pts[i] + distance * side, pts[i + 1] + distance * side));
            }
            Func<Line, Line, Point3d> corner = (a, b) =>
            {
                double ta, tb;
                return Intersect.Intersection.LineLine(a, b, out ta, out tb) && a.Direction.IsParallelTo(b.Direction, 1e-9) == 0 ? a.PointAt(ta) : b.From;
            };
            Polyline r = new Polyline();
            r.Add(closed ? corner(segs[segs.Count - 1], segs[0]) : segs[0].From);
            for (int i = 1; i < segs.Count; i++) r.Add(corner(segs[i - 1], segs[i]));
            r.Add(closed ? r[0] : segs[segs.Count - 1].To);
            return r;
        }

        /// <summary>Union of closed polylines lying in one plane; loops keep the region on their left.</summary>
        internal static List<Polyline> UnionLoops(List<Polyline> loops, double tol)
        {
            if (loops.Count == 0) return new List<Polyline>();
            Plane plane;
            if (!new PolylineCurve(loops[0]).TryGetPlane(out plane, tol)) return null;
            Transform toPlane = Transform.ChangeBasis(Plane.WorldXY, plane), toWorld = Transform.ChangeBasis(plane, Plane.WorldXY);
            List<List<Point3d>> polys = new List<List<Point3d>>();
            foreach (Polyline l in loops)
            {
                List<Point3d> p = Open(l).Select(x => { Point3d q = toPlane * x; return new Point3d(q.X, q.Y, 0); }).ToList();
                if (p.Count < 3) continue;
                if (AreaVector(p).Z < 0) p.Reverse();
                polys.Add(p);
            }
            // split every edge where other loops cross or touch it, keep the pieces on the union's boundary
            List<Line> kept = new List<Line>();
            for (int a = 0; a < polys.Count; a++)
            {
                List<Point3d> pa = polys[a];
                for (int i = 0; i < pa.Count; i++)
                {
                    Point3d p0 = pa[i], p1 = pa[(i + 1) % pa.Count];
                    Vector3d r = p1 - p0;
                    double rr = r * r;
                    if (rr <= tol * tol) continue;
                    List<double> cuts = new List<double> { 0, 1 };
                    for (int b = 0; b < polys.Count; b++)
                    {
                        if (b == a) continue;
                        List<Point3d> pb = polys[b];
                        for (int j = 0; j < pb.Count; j++)
                        {
                            Point3d q0 = pb[j], q1 = pb[(j + 1) % pb.Count];
                            Vector3d s = q1 - q0, qp = q0 - p0;
                            double den = r.X * s.Y - r.Y * s.X;
                            if (Math.Abs(den) > 1e-12 * Math.Sqrt(rr * (s * s)))
                            {
                                double t = (qp.X * s.Y - qp.Y * s.X) / den, u = (qp.X * r.Y - qp.Y * r.X) / den;
                                if (t > 0 && t < 1 && u >= -1e-12 && u <= 1 + 1e-12) cuts.Add(t);
                            }
                            else
                            {
                                foreach (Point3d q in new[] { q0, q1 })
                                {
                                    double t = ((q - p0) * r) / rr;
                                    if (t > 0 && t < 1 && new Line(p0, p1).DistanceTo(q, false) <= tol) cuts.Add(t);
                                }
                            }
                        }
                    }
                    cuts.Sort();
                    for (int k = 0; k + 1 < cuts.Count; k++)
                    {
                        if ((cuts[k + 1] - cuts[k]) * Math.Sqrt(rr) <= tol) continue;
                        Point3d m0 = p0 + cuts[k] * r, m1 = p0 + cuts[k + 1] * r, mid = 0.5 * (m0 + m1);
                        bool keep = true;
                        for (int b = 0; b < polys.Count && keep; b++)
                        {
                            if (b == a) continue;
                            List<Point3d> pb = polys[b];
                            int onEdge = -1;
                            for (int j = 0; j < pb.Count && onEdge < 0; j++)
                                if (new Line(pb[j], pb[(j + 1) % pb.Count]).DistanceTo(mid, true) <= tol) onEdge = j;
                            if (onEdge >= 0)
                            {
                                Vector3d s = pb[(onEdge + 1) % pb.Count] - pb[onEdge];
                                keep = s * r > 0 && a < b;
                            }
                            else if (Winding(pb, mid) != 0) keep = false;
                        }
                        if (keep) kept.Add(new Line(m0, m1));
                    }
                }
            }
            // chain the pieces, at a branching vertex taking the sharpest right turn
            List<Polyline> result = new List<Polyline>();
            while (kept.Count > 0)
            {
                Polyline loop = new Polyline { kept[0].From, kept[0].To };
                Vector3d dir = kept[0].Direction;
                kept.RemoveAt(0);
                while (loop[loop.Count - 1].DistanceTo(loop[0]) > tol)
                {
                    Point3d end = loop[loop.Count - 1];
                    int next = -1;
                    double bestTurn = double.MaxValue;
                    for (int i = 0; i < kept.Count; i++)
                    {
                        if (kept[i].From.DistanceTo(end) > tol) continue;
                        Vector3d d = kept[i].Direction;
                        double turn = Math.Atan2(dir.X * d.Y - dir.Y * d.X, dir * d);
                        if (turn < bestTurn) { bestTurn = turn; next = i; }
                    }
                    if (next < 0) break;
                    loop.Add(kept[next].To);
                    dir = kept[next].Direction;
                    kept.RemoveAt(next);
                }
                if (loop.Count < 4 || loop[loop.Count - 1].DistanceTo(loop[0]) > tol) continue;
                loop[loop.Count - 1] = loop[0];
                // drop vertices in the middle of straight runs
                Polyline clean = new Polyline();
                List<Point3d> open = Open(loop);
                for (int i = 0; i < open.Count; i++)
                {
                    Point3d prev = open[(i + open.Count - 1) % open.Count], cur = open[i], nxt = open[(i + 1) % open.Count];
                    if (new Line(prev, nxt).DistanceTo(cur, true) > tol) clean.Add(cur);
                }
                if (clean.Count < 3) continue;
                clean.Add(clean[0]);
                clean.Transform(toWorld);
                result.Add(clean);
            }
            return result;
        }

        /// <summary>The part of a polygon on one side of a plane (side +1: in front of it).</summary>
        internal static List<Point3d> ClipByPlane(List<Point3d> poly, Plane plane, double side, double tol)
        {
            List<Point3d> r = new List<Point3d>();
            for (int i = 0; i < poly.Count; i++)
            {
                Point3d a = poly[i], b = poly[(i + 1) % poly.Count];
                double da = side * plane.DistanceTo(a), db = side * plane.DistanceTo(b);
                if (da >= -tol) r.Add(a);
                if ((da > tol && db < -tol) || (da < -tol && db > tol)) r.Add(a + da / (da - db) * (b - a));
            }
            List<Point3d> clean = new List<Point3d>();
            foreach (Point3d p in r) if (clean.Count == 0 || clean[clean.Count - 1].DistanceTo(p) > tol) clean.Add(p);
            if (clean.Count > 1 && clean[0].DistanceTo(clean[clean.Count - 1]) <= tol) clean.RemoveAt(clean.Count - 1);
            return clean;
        }

        /// <summary>
        /// Triangles of a polygon with holes, all in plane coordinates (z ignored): holes are joined
        /// to the outline by bridges, then ears are cut. Returns index triples into the points given
        /// (outline first, then each hole in turn).
        /// </summary>
        internal static List<int[]> Triangulate(List<Point3d> outer, List<List<Point3d>> holes)
        {
            List<Point3d> all = new List<Point3d>(outer);
            List<int> ring = Enumerable.Range(0, outer.Count).ToList();
            Func<int, int, int, double> cross = (a, b, c) => (all[b].X - all[a].X) * (all[c].Y - all[a].Y) - (all[b].Y - all[a].Y) * (all[c].X - all[a].X);
            double area = 0;
            for (int i = 0; i < ring.Count; i++) area += all[ring[i]].X * all[ring[(i + 1) % ring.Count]].Y - all[ring[(i + 1) % ring.Count]].X * all[ring[i]].Y;
            if (area < 0) ring.Reverse();
            List<List<int>> holeRings = new List<List<int>>();
            foreach (List<Point3d> h in holes)
            {
                List<int> hr = new List<int>();
                foreach (Point3d p in h) { hr.Add(all.Count); all.Add(p); }
                double ha = 0;
                for (int i = 0; i < hr.Count; i++) ha += all[hr[i]].X * all[hr[(i + 1) % hr.Count]].Y - all[hr[(i + 1) % hr.Count]].X * all[hr[i]].Y;
                if (ha > 0) hr.Reverse();
                if (hr.Count >= 3) holeRings.Add(hr);
            }
            Func<Point3d, Point3d, Point3d, Point3d, bool> crosses = (a, b, c, d) =>
            {
                Func<Point3d, Point3d, Point3d, double> o = (p, q, r) => (q.X - p.X) * (r.Y - p.Y) - (q.Y - p.Y) * (r.X - p.X);
                return o(a, b, c) * o(a, b, d) < 0 && o(c, d, a) * o(c, d, b) < 0;
            };
            foreach (List<int> hr in holeRings.OrderByDescending(h => h.Max(i => all[i].X)))
            {
                int hi = hr.OrderByDescending(i => all[i].X).First();
                int best = -1;
                double bestD = double.MaxValue;
                foreach (int ri in ring.Distinct())
                {
                    double d = all[ri].DistanceTo(all[hi]);
                    if (d >= bestD) continue;
                    bool blocked = false;
                    foreach (List<int> loop in new[] { ring }.Concat(holeRings))
                        for (int k = 0; k < loop.Count && !blocked; k++)
                            blocked = crosses(all[ri], all[hi], all[loop[k]], all[loop[(k + 1) % loop.Count]]);
                    if (!blocked) { best = ri; bestD = d; }
                }
                if (best < 0) continue;
                int at = ring.IndexOf(best), hs = hr.IndexOf(hi);
                List<int> bridge = new List<int>();
                for (int k = 0; k <= hr.Count; k++) bridge.Add(hr[(hs + k) % hr.Count]);
                bridge.Add(best);
                ring.InsertRange(at + 1, bridge);
            }
            List<int[]> tris = new List<int[]>();
            List<int> v = new List<int>(ring);
            int guard = 0;
            while (v.Count > 3 && guard++ < 10 * all.Count + 100)
            {
                bool cut = false;
                for (int i = 0; i < v.Count && !cut; i++)
                {
                    int a = v[(i + v.Count - 1) % v.Count], b = v[i], c = v[(i + 1) % v.Count];
                    if (cross(a, b, c) <= 1e-14) continue;
                    bool inside = false;
                    foreach (int p in v)
                    {
                        if (p == a || p == b || p == c || all[p].DistanceTo(all[a]) == 0 || all[p].DistanceTo(all[b]) == 0 || all[p].DistanceTo(all[c]) == 0) continue;
                        if (cross(a, b, p) >= 0 && cross(b, c, p) >= 0 && cross(c, a, p) >= 0) { inside = true; break; }
                    }
                    if (inside) continue;
                    tris.Add(new[] { a, b, c });
                    v.RemoveAt(i);
                    cut = true;
                }
                if (!cut)
                {
                    // only degenerate corners are left: drop the flattest one
                    int worst = Enumerable.Range(0, v.Count).OrderBy(i => Math.Abs(cross(v[(i + v.Count - 1) % v.Count], v[i], v[(i + 1) % v.Count]))).First();
                    v.RemoveAt(worst);
                }
            }
            if (v.Count == 3 && cross(v[0], v[1], v[2]) > 1e-14) tris.Add(v.ToArray());
            return tris;
        }

        /// <summary>
        /// Area and centre of the region bounded by loops lying in the plane, by Green's theorem along
        /// the curves (anticlockwise loops add, clockwise ones subtract).
        /// </summary>
        internal static bool PlanarMoments(IEnumerable<Curve> loopCurves, Plane plane, out double area, out Point3d centroid)
        {
            Transform toPlane = Transform.ChangeBasis(Plane.WorldXY, plane);
            double a = 0, mx = 0, my = 0;
            foreach (Curve c in loopCurves)
            {
                double[] b = c.Breaks();
                for (int i = 0; i + 1 < b.Length; i++)
                {
                    const int pieces = 8;
                    for (int k = 0; k < pieces; k++)
                    {
                        double p0 = b[i] + (b[i + 1] - b[i]) * k / pieces, p1 = b[i] + (b[i + 1] - b[i]) * (k + 1) / pieces;
                        double half = 0.5 * (p1 - p0), mid = 0.5 * (p0 + p1);
                        for (int g = 0; g < Curve.GaussX.Length; g++)
                        {
                            double s = mid + half * Curve.GaussX[g], w = Curve.GaussW[g] * half;
                            Point3d q = toPlane * c.Eval(s);
                            Vector3d d = toPlane * c.Deriv(s);
                            a += w * 0.5 * (q.X * d.Y - q.Y * d.X);
                            mx += w * 0.5 * q.X * q.X * d.Y;
                            my -= w * 0.5 * q.Y * q.Y * d.X;
                        }
                    }
                }
            }
            area = Math.Abs(a);
            centroid = a == 0 ? Point3d.Unset : plane.PointAt(mx / a, my / a);
            return a != 0;
        }
    }
}
