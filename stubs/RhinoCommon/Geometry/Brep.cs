// Stands in for the CAD host's geometry library: Brep as a container of planar faces bounded by loops of edge curves.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public enum BrepLoopType { Unknown = 0, Outer = 1, Inner = 2, Slit = 3, CurveOnSurface = 4, PointOnSurface = 5 }
    public enum BrepTrimType { Unknown = 0, Boundary = 1, Mated = 2, Seam = 3, Singular = 4, CurveOnSurface = 5, PointOnSurface = 6, Slit = 7 }
    public enum BrepSolidOrientation { Inward = -1, None = 0, Outward = 1, Unknown = 2 }

    /// <summary>
    /// Faces lie on planes (their surfaces); each face has an outer loop, anticlockwise about the
    /// surface normal, and inner loops, clockwise. Edges are shared by faces whose boundaries meet.
    /// </summary>
    public class Brep : GeometryBase
    {
        internal readonly List<BrepVertex> m_vertices = new List<BrepVertex>();
        internal readonly List<BrepEdge> m_edges = new List<BrepEdge>();
        internal readonly List<BrepFace> m_faces = new List<BrepFace>();
        internal readonly List<BrepLoop> m_loops = new List<BrepLoop>();
        internal readonly List<BrepTrim> m_trims = new List<BrepTrim>();
        internal readonly List<Surface> m_surfaces = new List<Surface>();
        internal readonly List<Curve> m_curves3d = new List<Curve>();
        internal readonly List<Curve> m_curves2d = new List<Curve>();
        internal double m_tolerance = RhinoMath.SqrtEpsilon;

        internal Brep() { }

        public BrepVertexList Vertices { get { return new BrepVertexList(this); } }
        public BrepTrimList Trims { get { return new BrepTrimList(this, m_trims); } }
        public BrepEdgeList Edges { get { return new BrepEdgeList(this); } }
        public BrepFaceList Faces { get { return new BrepFaceList(this); } }
        public BrepLoopList Loops { get { return new BrepLoopList(this, m_loops); } }
        public BrepSurfaceList Surfaces { get { return new BrepSurfaceList(m_surfaces); } }
        public BrepCurveList Curves3D { get { return new BrepCurveList(m_edges.Select(e => e.EdgeCurve).ToList()); } }

        public override bool IsValid { get { return m_faces.Count > 0 && m_faces.All(f => f.OuterLoop != null); } }
        public bool IsManifold { get { return m_edges.All(e => e.TrimCount <= 2); } }
        public bool IsSolid { get { return m_faces.Count > 0 && m_edges.Count > 0 && m_edges.All(e => e.TrimCount == 2); } }

        public BrepSolidOrientation SolidOrientation
        {
            get
            {
                if (!IsSolid) return BrepSolidOrientation.None;
                double v = m_faces.Sum(f => (new Vector3d(f.Centroid) * f.OrientedNormal) * f.Area) / 3.0;
                return v > 0 ? BrepSolidOrientation.Outward : v < 0 ? BrepSolidOrientation.Inward : BrepSolidOrientation.Unknown;
            }
        }

        internal override IEnumerable<Point3d> BoxPoints()
        {
            return m_vertices.Select(v => v.Location).Concat(m_edges.SelectMany(e => e.EdgeCurve.ShapePoints()));
        }

        public override bool Transform(Transform xform)
        {
            foreach (Surface s in m_surfaces) s.Transform(xform);
            foreach (BrepEdge e in m_edges) e.EdgeCurve.Transform(xform);
            foreach (BrepVertex v in m_vertices) v.Location = xform * v.Location;
            return true;
        }

        public override GeometryBase Duplicate() { return DuplicateBrep(); }
        public Brep DuplicateBrep() { return Rebuild(m_faces); }
        public Point3d[] DuplicateVertices() { return m_vertices.Select(v => v.Location).ToArray(); }

        public void Flip() { foreach (BrepFace f in m_faces) f.OrientationIsReversed = !f.OrientationIsReversed; }
        /// <summary>
        /// Repair does no repairing in this stub: it ignores the tolerance and only reports
        /// IsValid, while RhinoCommon's Repair tries to fix the brep within that tolerance.
        /// </summary>
        public bool Repair(double tolerance) { return IsValid; }

        public bool IsValidWithLog(out string log)
        {
            log = m_faces.Count == 0 ? "The brep has no faces." : string.Join("\n", m_faces.Where(f => f.OuterLoop == null).Select(f => "Face " + f.FaceIndex + " has no outer loop."));
            return IsValid;
        }

        public int AddSurface(Surface surface)
        {
            if (surface == null) return -1;
            m_surfaces.Add(surface);
            return m_surfaces.Count - 1;
        }

        public int AddEdgeCurve(Curve curve)
        {
            if (curve == null) return -1;
            m_curves3d.Add(curve.DuplicateCurve());
            return m_curves3d.Count - 1;
        }

        /// <summary>A curve in a face's surface parameters (x = u, y = v) for a trim.</summary>
        public int AddTrimCurve(Curve curve)
        {
            if (curve == null) return -1;
            m_curves2d.Add(curve.DuplicateCurve());
            return m_curves2d.Count - 1;
        }

        // ---- building ----

        /// <summary>The pieces of a loop curve: polyline segments, polycurve segments, or the curve itself.</summary>
        internal static List<Curve> Segments(Curve c)
        {
            List<Curve> r = new List<Curve>();
            PolyCurve pc = c as PolyCurve;
            Polyline pl;
            if (pc != null) { for (int i = 0; i < pc.SegmentCount; i++) r.AddRange(Segments(pc.SegmentCurve(i))); }
            else if (!(c is NurbsCurve) && c.TryGetPolyline(out pl))
            {
                for (int i = 0; i + 1 < pl.Count; i++)
                    if (pl[i].DistanceTo(pl[i + 1]) > RhinoMath.ZeroTolerance) r.Add(new LineCurve(pl[i], pl[i + 1]));
            }
            else r.Add(c.DuplicateCurve());
            return r;
        }

        internal static Brep FromLoops(Plane plane, List<List<Curve>> loops, double tolerance)
        {
            Brep b = new Brep { m_tolerance = Math.Max(tolerance, RhinoMath.ZeroTolerance) };
            return b.AddFace(plane, loops, false) ? b : null;
        }

        int VertexAt(Point3d p)
        {
            for (int i = 0; i < m_vertices.Count; i++) if (m_vertices[i].Location.DistanceTo(p) <= m_tolerance) return i;
            m_vertices.Add(new BrepVertex(this, m_vertices.Count, p));
            return m_vertices.Count - 1;
        }

        /// <summary>Adds a face on the plane; the first loop is the outer one. Loops are turned to run the right way.</summary>
        internal bool AddFace(Plane plane, List<List<Curve>> loops, bool reversed)
        {
            if (!plane.IsValid || loops.Count == 0 || loops[0].Count == 0) return false;
            PlaneSurface srf = new PlaneSurface(plane, new Interval(0, 1), new Interval(0, 1));
            BrepFace face = new BrepFace(this, m_faces.Count, AddSurface(srf)) { OrientationIsReversed = reversed };
            m_faces.Add(face);
            for (int li = 0; li < loops.Count; li++)
            {
                List<Curve> segs = loops[li].Select(c => c.DuplicateCurve()).ToList();
                List<Point3d> poly = segs.SelectMany(c => c.ShapePoints()).ToList();
                bool ccw = Geo.AreaVector(poly) * plane.Normal >= 0;
                if (ccw != (li == 0))
                {
                    segs.Reverse();
                    foreach (Curve c in segs) c.Reverse();
                }
                BrepLoop loop = new BrepLoop(this, m_loops.Count, face.FaceIndex, li == 0 ? BrepLoopType.Outer : BrepLoopType.Inner);
                m_loops.Add(loop);
                face.m_loops.Add(loop.LoopIndex);
                foreach (Curve c in segs) AddTrim(loop, c);
            }
            // the surface spans the outer loop
            BoundingBox box = face.OuterLoop.Trims.Aggregate(BoundingBox.Empty, (bb, t) => { bb.Union(t.GetBoundingBox(true)); return bb; });
            m_surfaces[face.SurfaceIndex] = new PlaneSurface(plane, new Interval(box.Min.X, box.Max.X), new Interval(box.Min.Y, box.Max.Y));
            return true;
        }

        void AddTrim(BrepLoop loop, Curve segment)
        {
            int v0 = VertexAt(segment.PointAtStart), v1 = VertexAt(segment.PointAtEnd);
            Point3d mid = segment.PointAtNormalizedLength(0.5);
            BrepEdge edge = null;
            bool reversed = false;
            foreach (BrepEdge e in m_edges)
            {
                bool same = e.m_v0 == v0 && e.m_v1 == v1, opposite = e.m_v0 == v1 && e.m_v1 == v0;
                if (!same && !opposite) continue;
                if (e.EdgeCurve.PointAtNormalizedLength(0.5).DistanceTo(mid) > m_tolerance) continue;
                edge = e;
                reversed = v0 == v1 ? e.EdgeCurve.TangentAtStart * segment.TangentAtStart < 0 : opposite;
                break;
            }
            if (edge == null)
            {
                edge = new BrepEdge(this, m_edges.Count, segment, v0, v1);
                m_edges.Add(edge);
            }
            BrepTrim trim = new BrepTrim(this, m_trims.Count, edge.EdgeIndex, loop.LoopIndex, reversed);
            m_trims.Add(trim);
            loop.m_trims.Add(trim.TrimIndex);
        }

        /// <summary>Loops of a face as oriented curves, outer loop first.</summary>
        internal static List<List<Curve>> LoopCurves(BrepFace f)
        {
            return f.m_loops.Select(li => f.Brep.m_loops[li]).OrderBy(l => l.LoopType == BrepLoopType.Outer ? 0 : 1)
                .Select(l => l.Trims.Select(t => t.Oriented3d()).ToList()).ToList();
        }

        internal static Brep Rebuild(IEnumerable<BrepFace> faces)
        {
            Brep b = new Brep();
            foreach (BrepFace f in faces)
            {
                b.m_tolerance = Math.Max(b.m_tolerance, f.Brep.m_tolerance);
                b.AddFace(f.Plane, LoopCurves(f), f.OrientationIsReversed);
            }
            return b;
        }

        // ---- creation ----

        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) { return CreatePlanarBreps(new[] { inputLoop }, tolerance); }
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops) { return CreatePlanarBreps(inputLoops, RhinoMath.SqrtEpsilon); }

        /// <summary>One brep for each outer loop, with the loops nested directly inside it as holes.</summary>
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            double tol = Math.Max(tolerance, RhinoMath.ZeroTolerance);
            List<Curve> loops = new List<Curve>();
            List<Plane> planes = new List<Plane>();
            foreach (Curve c in inputLoops ?? Enumerable.Empty<Curve>())
            {
                Plane p;
                if (c == null || !c.IsClosed || !c.TryGetPlane(out p, tol)) continue;
                loops.Add(c); planes.Add(p);
            }
            int n = loops.Count;
            Func<int, int, bool> inside = (i, j) => i != j && Math.Abs(planes[j].DistanceTo(loops[i].PointAtStart)) <= tol
                && planes[i].Normal.IsParallelTo(planes[j].Normal, 1e-3) != 0
                && loops[j].Contains(loops[i].PointAtNormalizedLength(0.5), planes[j], tol) == PointContainment.Inside;
            List<int>[] containers = Enumerable.Range(0, n).Select(i => Enumerable.Range(0, n).Where(j => inside(i, j)).ToList()).ToArray();
            List<Brep> result = new List<Brep>();
            for (int i = 0; i < n; i++)
            {
                if (containers[i].Count % 2 != 0) continue;
                List<List<Curve>> faceLoops = new List<List<Curve>> { Segments(loops[i]) };
                for (int j = 0; j < n; j++)
                    if (containers[j].Count == containers[i].Count + 1 && containers[j].Contains(i)) faceLoops.Add(Segments(loops[j]));
                Brep b = FromLoops(planes[i], faceLoops, tol);
                if (b != null) result.Add(b);
            }
            return result.Count == 0 ? null : result.ToArray();
        }

        public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, double tolerance)
        {
            return FromCorners(new[] { corner1, corner2, corner3 }, tolerance);
        }

        public static Brep CreateFromCornerPoints(Point3d corner1, Point3d corner2, Point3d corner3, Point3d corner4, double tolerance)
        {
            return FromCorners(new[] { corner1, corner2, corner3, corner4 }, tolerance);
        }

        static Brep FromCorners(Point3d[] corners, double tolerance)
        {
            List<Point3d> pts = new List<Point3d>();
            foreach (Point3d p in corners) if (pts.Count == 0 || pts[pts.Count - 1].DistanceTo(p) > tolerance) pts.Add(p);
            if (pts.Count > 1 && pts[0].DistanceTo(pts[pts.Count - 1]) <= tolerance) pts.RemoveAt(pts.Count - 1);
            if (pts.Count < 3) return null;
            Vector3d n = Geo.AreaVector(pts);
            if (!n.Unitize()) return null;
            pts.Add(pts[0]);
            return FromLoops(new Plane(Geo.Centroid(pts), n), new List<List<Curve>> { Segments(new PolylineCurve(pts)) }, tolerance);
        }

        /// <summary>All faces in one brep; coincident edges are shared.</summary>
        public static Brep MergeBreps(IEnumerable<Brep> brepsToMerge, double tolerance)
        {
            List<Brep> list = brepsToMerge == null ? new List<Brep>() : brepsToMerge.Where(b => b != null).ToList();
            if (list.Count == 0) return null;
            Brep r = new Brep { m_tolerance = Math.Max(tolerance, RhinoMath.ZeroTolerance) };
            foreach (BrepFace f in list.SelectMany(b => b.m_faces)) r.AddFace(f.Plane, LoopCurves(f), f.OrientationIsReversed);
            return r;
        }

        /// <summary>Merges the breps and splits the result into pieces connected through shared edges.</summary>
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            Brep all = MergeBreps(brepsToJoin, tolerance);
            if (all == null) return null;
            int[] group = Enumerable.Range(0, all.m_faces.Count).ToArray();
            Func<int, int> root = null;
            root = i => group[i] == i ? i : (group[i] = root(group[i]));
            foreach (BrepEdge e in all.m_edges)
            {
                int[] f = e.AdjacentFaces();
                for (int k = 1; k < f.Length; k++) group[root(f[k])] = root(f[0]);
            }
            return all.m_faces.GroupBy(f => root(f.FaceIndex)).Select(g => Rebuild(g)).ToArray();
        }

        /// <summary>Closes open boundaries that are planar with new faces.</summary>
        public Brep CapPlanarHoles(double tolerance)
        {
            List<Curve> naked = new List<Curve>();
            foreach (BrepTrim t in m_trims) if (m_edges[t.m_edge].TrimCount == 1) naked.Add(t.Oriented3d());
            List<Curve> holes = new List<Curve>();
            foreach (Curve c in Curve.JoinCurves(naked, tolerance))
                if (c.IsClosed) { c.Reverse(); holes.Add(c); }
            List<Brep> caps = new List<Brep>();
            foreach (Curve c in holes)
            {
                Brep[] b = CreatePlanarBreps(c, tolerance);
                if (b != null) caps.AddRange(b);
            }
            if (caps.Count == 0) return null;
            caps.Insert(0, this);
            return MergeBreps(caps, tolerance);
        }

        /// <summary>
        /// The faces moved by the thickness vector; with solid, the original faces and ruled side faces along the open
        /// edges close the gap between them, all facing outwards (judged by the first face's normal).
        /// </summary>
        public Brep CreateThickSolid(Vector3d thickness, bool solid, double tolerance)
        {
            if (m_faces.Count == 0 || !thickness.IsValid || thickness.IsZero) return null;
            Brep top = DuplicateBrep();
            top.Translate(thickness);
            if (!solid) return top;
            bool along = m_faces[0].OrientedNormal * thickness > 0;
            Brep bottom = DuplicateBrep();
            if (along) bottom.Flip(); else top.Flip();
            List<Brep> parts = new List<Brep> { bottom, top };
            foreach (BrepTrim t in m_trims.Where(t => m_edges[t.m_edge].TrimCount == 1))
            {
                Curve a = t.Oriented3d(), b = a.DuplicateCurve();
                b.Translate(thickness);
                Brep[] side = CreateFromLoft(new[] { a, b }, Point3d.Unset, Point3d.Unset, LoftType.Straight, false);
                if (side == null) continue;
                // the loft's faces follow the edge direction crossed with the thickness: outwards when it runs along the normal
                if (!along) foreach (Brep s in side) s.Flip();
                parts.AddRange(side);
            }
            return MergeBreps(parts, tolerance);
        }

        /// <summary>Ruled faces between consecutive sections, each section taken as points at equal length steps.</summary>
        public static Brep[] CreateFromLoft(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed)
        {
            // In this stub the start and end points and the loft type are ignored, and each
            // section becomes either its polyline vertices or 33 points at equal length steps,
            // joined by flat four-cornered faces; RhinoCommon's loft instead builds smooth
            // surfaces shaped by the loft type and the optional start and end points.
            List<Curve> sections = curves == null ? new List<Curve>() : curves.Where(c => c != null).ToList();
            if (sections.Count < 2) return null;
            List<List<Point3d>> rows = new List<List<Point3d>>();
            List<Polyline> pls = new List<Polyline>();
            foreach (Curve c in sections) { Polyline p; pls.Add(!(c is NurbsCurve) && c.TryGetPolyline(out p) ? p : null); }
            if (pls.All(p => p != null) && pls.All(p => p.Count == pls[0].Count)) rows = pls.Select(p => p.ToList()).ToList();
            else rows = sections.Select(c => Enumerable.Range(0, 33).Select(k => c.PointAtNormalizedLength(k / 32.0)).ToList()).ToList();
            if (closed) rows.Add(rows[0]);
            List<Brep> faces = new List<Brep>();
            for (int r = 0; r + 1 < rows.Count; r++)
                for (int k = 0; k + 1 < rows[r].Count; k++)
                {
                    Brep f = CreateFromCornerPoints(rows[r][k], rows[r][k + 1], rows[r + 1][k + 1], rows[r + 1][k], RhinoMath.SqrtEpsilon);
                    if (f != null) faces.Add(f);
                }
            Brep b = MergeBreps(faces, RhinoMath.SqrtEpsilon);
            return b == null ? null : new[] { b };
        }

        public static Brep CreateEdgeSurface(IEnumerable<Curve> curves)
        {
            // In this stub a surface comes only from curves that join into one closed planar loop,
            // or from four curves that form a four-sided polyline; RhinoCommon's CreateEdgeSurface
            // instead builds a surface spanning two, three or four edge curves.
            List<Curve> list = curves == null ? new List<Curve>() : curves.Where(c => c != null).ToList();
            Curve[] joined = Curve.JoinCurves(list, RhinoMath.SqrtEpsilon);
            if (joined.Length != 1 || !joined[0].IsClosed) return null;
            Brep[] planar = CreatePlanarBreps(joined[0], RhinoMath.SqrtEpsilon);
            if (planar != null) return planar[0];
            Polyline pl;
            if (list.Count == 4 && joined[0].TryGetPolyline(out pl) && pl.Count == 5)
                return CreateFromCornerPoints(pl[0], pl[1], pl[2], pl[3], RhinoMath.SqrtEpsilon);
            return null;
        }

        /// <summary>Union of single planar faces lying in one plane.</summary>
        public static Brep[] CreateBooleanUnion(IEnumerable<Brep> breps, double tolerance)
        {
            // In this stub only breps with a single face, all lying in one plane, are united, and
            // any other input gives null; RhinoCommon's CreateBooleanUnion unites closed solid
            // breps.
            List<Brep> list = breps == null ? new List<Brep>() : breps.Where(b => b != null).ToList();
            if (list.Count == 0 || list.Any(b => b.m_faces.Count != 1)) return null;
            Plane p0 = list[0].m_faces[0].Plane;
            List<Curve> outlines = new List<Curve>();
            foreach (Brep b in list)
            {
                BrepFace f = b.m_faces[0];
                if (f.Plane.Normal.IsParallelTo(p0.Normal, 1e-3) == 0 || Math.Abs(p0.DistanceTo(f.Plane.Origin)) > tolerance) return null;
                outlines.Add(f.OuterLoop.To3dCurve());
            }
            Curve[] union = Curve.CreateBooleanUnion(outlines, tolerance);
            if (union == null) return null;
            Brep[] r = CreatePlanarBreps(union, tolerance);
            if (r == null) return null;
            return new[] { MergeBreps(r, tolerance) };
        }

        /// <summary>Adjacent faces on one plane become one face (outer loops united; their holes are kept).</summary>
        public bool MergeCoplanarFaces(double tolerance)
        {
            int n = m_faces.Count;
            int[] group = Enumerable.Range(0, n).ToArray();
            Func<int, int> root = null;
            root = i => group[i] == i ? i : (group[i] = root(group[i]));
            bool any = false;
            foreach (BrepEdge e in m_edges)
            {
                int[] f = e.AdjacentFaces();
                if (f.Length != 2) continue;
                BrepFace a = m_faces[f[0]], b = m_faces[f[1]];
                if (a.OrientedNormal.IsParallelTo(b.OrientedNormal, 1e-6) != 1 || Math.Abs(a.Plane.DistanceTo(b.Plane.Origin)) > tolerance) continue;
                if (root(f[0]) != root(f[1])) { group[root(f[1])] = root(f[0]); any = true; }
            }
            if (!any) return false;
            List<Brep> parts = new List<Brep>();
            foreach (IGrouping<int, BrepFace> g in m_faces.GroupBy(f => root(f.FaceIndex)))
            {
                if (g.Count() == 1) { parts.Add(Rebuild(g)); continue; }
                Curve[] outer = Curve.CreateBooleanUnion(g.Select(f => f.OuterLoop.To3dCurve()), tolerance);
                if (outer == null) return false;
                List<Curve> loops = outer.Concat(g.SelectMany(f => f.m_loops.Select(li => m_loops[li]).Where(l => l.LoopType == BrepLoopType.Inner).Select(l => l.To3dCurve()))).ToList();
                Brep[] merged = CreatePlanarBreps(loops, tolerance);
                if (merged == null) return false;
                parts.AddRange(merged);
            }
            Brep r = MergeBreps(parts, tolerance);
            if (r == null) return false;
            CopyFrom(r);
            return true;
        }

        void CopyFrom(Brep r)
        {
            m_vertices.Clear(); m_edges.Clear(); m_faces.Clear(); m_loops.Clear(); m_trims.Clear(); m_surfaces.Clear();
            foreach (BrepVertex v in r.m_vertices) m_vertices.Add(new BrepVertex(this, v.VertexIndex, v.Location));
            foreach (BrepEdge e in r.m_edges) m_edges.Add(new BrepEdge(this, e.EdgeIndex, e.EdgeCurve, e.m_v0, e.m_v1));
            foreach (BrepFace f in r.m_faces) { BrepFace g = new BrepFace(this, f.FaceIndex, f.SurfaceIndex) { OrientationIsReversed = f.OrientationIsReversed }; g.m_loops.AddRange(f.m_loops); m_faces.Add(g); }
            foreach (BrepLoop l in r.m_loops) { BrepLoop k = new BrepLoop(this, l.LoopIndex, l.m_face, l.LoopType); k.m_trims.AddRange(l.m_trims); m_loops.Add(k); }
            foreach (BrepTrim t in r.m_trims) m_trims.Add(new BrepTrim(this, t.TrimIndex, t.m_edge, t.m_loop, t.m_reversed));
            m_surfaces.AddRange(r.m_surfaces);
            m_tolerance = r.m_tolerance;
        }

        /// <summary>Cuts with the plane of a planar cutter: the part in front of the plane, then the part behind, each capped.</summary>
        public Brep[] Split(Brep cutter, double intersectionTolerance)
        {
            // In this stub only the plane of the cutter's first face is used, and each piece is
            // capped where it was cut; in RhinoCommon the pieces follow the cutter's actual
            // surfaces and are left open.
            if (cutter == null || cutter.m_faces.Count == 0) return new Brep[0];
            Plane plane = cutter.m_faces[0].Plane;
            double tol = Math.Max(intersectionTolerance, RhinoMath.ZeroTolerance);
            List<double> d = m_vertices.Select(v => plane.DistanceTo(v.Location)).ToList();
            if (!d.Any(x => x > tol) || !d.Any(x => x < -tol)) return new Brep[0];
            List<Brep> result = new List<Brep>();
            foreach (double side in new[] { 1.0, -1.0 })
            {
                List<Brep> parts = new List<Brep>();
                List<Curve> cut = new List<Curve>();
                foreach (BrepFace f in m_faces)
                {
                    List<Point3d> outer = Geo.Open(f.LoopPolygon(f.OuterLoop));
                    List<Point3d> kept = Geo.ClipByPlane(outer, plane, side, tol);
                    if (kept.Count < 3) continue;
                    for (int i = 0; i < kept.Count; i++)
                    {
                        Point3d p0 = kept[i], p1 = kept[(i + 1) % kept.Count];
                        if (Math.Abs(plane.DistanceTo(p0)) <= tol && Math.Abs(plane.DistanceTo(p1)) <= tol && p0.DistanceTo(p1) > tol) cut.Add(new LineCurve(p1, p0));
                    }
                    kept.Add(kept[0]);
                    Plane fp = f.Plane;
                    Brep piece = FromLoops(fp, new List<List<Curve>> { Segments(new PolylineCurve(kept)) }, tol);
                    if (piece == null) continue;
                    piece.m_faces[0].OrientationIsReversed = f.OrientationIsReversed;
                    parts.Add(piece);
                }
                foreach (Curve c in Curve.JoinCurves(cut, tol).Where(c => c.IsClosed))
                {
                    Brep[] cap = CreatePlanarBreps(c, tol);
                    if (cap == null) continue;
                    BrepFace cf = cap[0].m_faces[0];
                    cf.OrientationIsReversed = cf.Plane.Normal * plane.Normal * side > 0;
                    parts.Add(cap[0]);
                }
                Brep b = MergeBreps(parts, tol);
                if (b != null) result.Add(b);
            }
            return result.ToArray();
        }

        // ---- closest point ----

        public Point3d ClosestPoint(Point3d testPoint)
        {
            Point3d cp; ComponentIndex ci; double s, t; Vector3d n;
            return ClosestPoint(testPoint, out cp, out ci, out s, out t, 0, out n) ? cp : Point3d.Unset;
        }

        public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
        {
            closestPoint = Point3d.Unset; ci = new ComponentIndex(); s = t = RhinoMath.UnsetValue; normal = Vector3d.Unset;
            double best = double.MaxValue;
            foreach (BrepFace f in m_faces)
            {
                Point3d p = f.ClosestTrimmedPoint(testPoint);
                double d = p.DistanceTo(testPoint);
                if (d >= best) continue;
                best = d; closestPoint = p;
                ci = new ComponentIndex(ComponentIndexType.BrepFace, f.FaceIndex);
                f.Plane.ClosestParameter(p, out s, out t);
                normal = f.OrientedNormal;
            }
            return best < double.MaxValue && (maximumDistance <= 0 || best <= maximumDistance);
        }
    }

    public class BrepVertex : Point
    {
        readonly Brep m_brep;
        internal BrepVertex(Brep brep, int index, Point3d location) : base(location) { m_brep = brep; VertexIndex = index; }
        public int VertexIndex { get; private set; }
        internal Brep Brep { get { return m_brep; } }
    }

    /// <summary>Curve wrapper: evaluates through another curve.</summary>
    public abstract class CurveProxy : Curve
    {
        internal abstract Curve Inner { get; }
        internal override Interval Natural { get { return Inner.Natural; } }
        internal override Point3d Eval(double s) { return Inner.Eval(s); }
        internal override Vector3d Deriv(double s) { return Inner.Deriv(s); }
        internal override double[] Breaks() { return Inner.Breaks(); }
        internal override IEnumerable<double> Kinks(int order) { return Inner.Kinks(order); }
        internal override List<Point3d> ShapePoints() { return Inner.ShapePoints(); }
        internal override double ClosestNat(Point3d p) { return Inner.ClosestNat(p); }
        internal override double LengthNat(double s0, double s1) { return Inner.LengthNat(s0, s1); }
        internal override double NatAtLength(double length) { return Inner.NatAtLength(length); }
        internal override Curve Copy() { Curve c = Inner.Copy(); CopyDomainTo(c); return c; }
        internal override void ReverseNatural() { throw new InvalidOperationException("A brep's edges and trims cannot be reversed in place."); }
        internal override Curve SubCurve(double s0, double s1) { return Inner.SubCurve(s0, s1); }
        public override bool IsClosed { get { return Inner.IsClosed; } }
        public override bool Transform(Transform xform) { return false; }
        public override bool SetStartPoint(Point3d point) { return false; }
        public override bool SetEndPoint(Point3d point) { return false; }
        public override bool TryGetPolyline(out Polyline polyline) { return Inner.TryGetPolyline(out polyline); }
        public override bool TryGetArc(out Arc arc, double tolerance) { return Inner.TryGetArc(out arc, tolerance); }
        public override bool TryGetCircle(out Circle circle, double tolerance) { return Inner.TryGetCircle(out circle, tolerance); }
        public override bool TryGetPlane(out Plane plane, double tolerance) { return Inner.TryGetPlane(out plane, tolerance); }
        public override NurbsCurve ToNurbsCurve() { return Inner.ToNurbsCurve(); }
    }

    public class BrepEdge : CurveProxy
    {
        readonly Brep m_brep;
        readonly Curve m_curve;
        internal int m_v0, m_v1;
        internal BrepEdge(Brep brep, int index, Curve curve, int v0, int v1) { m_brep = brep; EdgeIndex = index; m_curve = curve; m_v0 = v0; m_v1 = v1; }
        internal override Curve Inner { get { return m_curve; } }

        internal Brep Brep { get { return m_brep; } }
        public int EdgeIndex { get; private set; }
        public Curve EdgeCurve { get { return m_curve; } }
        public BrepVertex StartVertex { get { return m_brep.m_vertices[m_v0]; } }
        public BrepVertex EndVertex { get { return m_brep.m_vertices[m_v1]; } }
        /// <summary>
        /// In this stub the edge tolerance is always 0 and cannot be set, unlike RhinoCommon, where
        /// each edge stores its own tolerance and the value can be assigned.
        /// </summary>
        public double Tolerance { get { return 0; } }
        public int TrimCount { get { return m_brep.m_trims.Count(t => t.m_edge == EdgeIndex); } }
        public int[] AdjacentFaces() { return m_brep.m_trims.Where(t => t.m_edge == EdgeIndex).Select(t => m_brep.m_loops[t.m_loop].m_face).ToArray(); }
    }

    /// <summary>A loop's use of an edge, as a curve in the face's plane coordinates (x = u, y = v).</summary>
    public class BrepTrim : CurveProxy
    {
        readonly Brep m_brep;
        internal int m_edge, m_loop, m_curve2d = -1;
        internal bool m_reversed;
        BrepTrimType m_type = BrepTrimType.Unknown;
        internal BrepTrim(Brep brep, int index, int edge, int loop, bool reversed) { m_brep = brep; TrimIndex = index; m_edge = edge; m_loop = loop; m_reversed = reversed; }

        internal Curve Oriented3d() { Curve c = Edge.EdgeCurve.DuplicateCurve(); if (m_reversed) c.Reverse(); return c; }

        internal override Curve Inner
        {
            get
            {
                if (m_curve2d >= 0) return m_brep.m_curves2d[m_curve2d];
                Curve c = Oriented3d();
                c.Transform(Geometry.Transform.PlanarProjection(Plane.WorldXY) * Geometry.Transform.ChangeBasis(Plane.WorldXY, Face.Plane));
                return c;
            }
        }

        internal int TrimIndex { get; private set; }
        public BrepEdge Edge { get { return m_brep.m_edges[m_edge]; } }
        internal BrepLoop Loop { get { return m_brep.m_loops[m_loop]; } }
        internal BrepFace Face { get { return m_brep.m_faces[Loop.m_face]; } }
        public bool IsReversed() { return m_reversed; }
        public Curve TrimCurve { get { return Inner; } }
        public BrepTrimType TrimType
        {
            get { return m_type != BrepTrimType.Unknown ? m_type : Edge.TrimCount > 1 ? BrepTrimType.Mated : BrepTrimType.Boundary; }
            set { m_type = value; }
        }
        internal double[] Tolerances { get; private set; }
        public void SetTolerances(double toleranceU, double toleranceV) { Tolerances = new[] { toleranceU, toleranceV }; }
    }

    public class BrepLoop : GeometryBase
    {
        readonly Brep m_brep;
        internal int m_face;
        internal readonly List<int> m_trims = new List<int>();
        internal BrepLoop(Brep brep, int index, int face, BrepLoopType type) { m_brep = brep; LoopIndex = index; m_face = face; LoopType = type; }

        public int LoopIndex { get; private set; }
        public BrepLoopType LoopType { get; private set; }
        public Brep Brep { get { return m_brep; } }
        public BrepFace Face { get { return m_brep.m_faces[m_face]; } }
        public BrepTrimList Trims { get { return new BrepTrimList(m_trims.Select(i => m_brep.m_trims[i]).ToList()); } }

        internal override IEnumerable<Point3d> BoxPoints() { return m_trims.SelectMany(i => m_brep.m_trims[i].Edge.EdgeCurve.ShapePoints()); }
        public override bool Transform(Transform xform) { return false; }
        public override GeometryBase Duplicate() { return To3dCurve(); }

        public Curve To3dCurve()
        {
            List<Curve> parts = m_trims.Select(i => m_brep.m_trims[i].Oriented3d()).ToList();
            if (parts.Count == 0) return null;
            Curve c = Curve.Assemble(parts);
            return c;
        }
    }

    /// <summary>A planar face: its surface is a plane rectangle, u and v are that plane's coordinates.</summary>
    public class BrepFace : Surface
    {
        readonly Brep m_brep;
        internal readonly List<int> m_loops = new List<int>();
        internal BrepFace(Brep brep, int index, int surfaceIndex) { m_brep = brep; FaceIndex = index; SurfaceIndex = surfaceIndex; }

        public Brep Brep { get { return m_brep; } }
        public int FaceIndex { get; private set; }
        public int OriginalFaceIndex { get { return FaceIndex; } }
        public int SurfaceIndex { get; private set; }
        public bool OrientationIsReversed { get; set; }
        public BrepLoopList Loops { get { return new BrepLoopList(m_brep, m_loops.Select(i => m_brep.m_loops[i]).ToList()); } }
        public BrepLoop OuterLoop { get { return m_loops.Select(i => m_brep.m_loops[i]).FirstOrDefault(l => l.LoopType == BrepLoopType.Outer); } }

        Surface Srf { get { return m_brep.m_surfaces[SurfaceIndex]; } }
        internal Plane Plane
        {
            get
            {
                PlaneSurface ps = Srf as PlaneSurface;
                if (ps != null) return ps.Plane;
                Plane p;
                return Srf.TryGetPlane(out p, m_brep.m_tolerance) ? p : Plane.Unset;
            }
        }
        internal Vector3d OrientedNormal { get { return OrientationIsReversed ? -Plane.Normal : Plane.Normal; } }

        public override Interval Domain(int direction) { return Srf.Domain(direction); }
        public override Point3d PointAt(double u, double v) { return Srf.PointAt(u, v); }
        public override Vector3d NormalAt(double u, double v) { return Srf.NormalAt(u, v); }
        public override bool TryGetPlane(out Plane plane, double tolerance) { return Srf.TryGetPlane(out plane, tolerance); }
        public override bool ClosestPoint(Point3d testPoint, out double u, out double v) { return Srf.ClosestPoint(testPoint, out u, out v); }
        public override bool Transform(Transform xform) { return false; }
        public override GeometryBase Duplicate() { return DuplicateFace(false); }
        public override Brep ToBrep() { return DuplicateFace(false); }
        internal override IEnumerable<Point3d> BoxPoints() { return m_loops.SelectMany(li => LoopPolygon(m_brep.m_loops[li])); }

        public int[] AdjacentEdges() { return m_loops.SelectMany(li => m_brep.m_loops[li].m_trims).Select(t => m_brep.m_trims[t].m_edge).Distinct().ToArray(); }
        /// <summary>
        /// The duplicateMeshes argument is ignored in this stub, while RhinoCommon also copies the
        /// face's meshes when it is true.
        /// </summary>
        public Brep DuplicateFace(bool duplicateMeshes) { return Brep.Rebuild(new[] { this }); }

        /// <summary>Splits by closed curves lying inside the face: the face with them as holes, then the regions they bound.</summary>
        public Brep Split(IEnumerable<Curve> curves, double tolerance)
        {
            List<Curve> cuts = curves == null ? new List<Curve>() : curves.Where(c => c != null).ToList();
            Plane pl = Plane;
            if (cuts.Count == 0 || cuts.Any(c => !c.IsClosed || !ContainsPoint(c.PointAtStart, tolerance))) return null;
            List<List<Curve>> loops = Brep.LoopCurves(this);
            loops.AddRange(cuts.Select(c => Brep.Segments(c)));
            Brep r = new Brep { m_tolerance = Math.Max(tolerance, RhinoMath.ZeroTolerance) };
            r.AddFace(pl, loops, OrientationIsReversed);
            foreach (Curve c in cuts) r.AddFace(pl, new List<List<Curve>> { Brep.Segments(c) }, OrientationIsReversed);
            return r;
        }

        internal List<Point3d> LoopPolygon(BrepLoop loop)
        {
            List<Point3d> pts = new List<Point3d>();
            foreach (BrepTrim t in loop.Trims)
                foreach (Point3d p in t.Oriented3d().ShapePoints())
                    if (pts.Count == 0 || pts[pts.Count - 1].DistanceTo(p) > RhinoMath.ZeroTolerance) pts.Add(p);
            return pts;
        }

        internal IEnumerable<List<Point3d>> Holes() { return m_loops.Select(li => m_brep.m_loops[li]).Where(l => l.LoopType == BrepLoopType.Inner).Select(LoopPolygon); }

        internal double Area { get { double a; Point3d c; Moments(out a, out c); return a; } }
        internal Point3d Centroid { get { double a; Point3d c; Moments(out a, out c); return c; } }

        void Moments(out double area, out Point3d centroid)
        {
            Geo.PlanarMoments(m_loops.SelectMany(li => m_brep.m_loops[li].Trims).Select(t => t.Oriented3d()), Plane, out area, out centroid);
        }

        internal bool ContainsPoint(Point3d p, double tolerance)
        {
            Plane pl = Plane;
            if (Math.Abs(pl.DistanceTo(p)) > tolerance) return false;
            Transform toPlane = Geometry.Transform.ChangeBasis(Plane.WorldXY, pl);
            Point3d q = toPlane * p;
            Func<List<Point3d>, bool> onBoundary = loop => Enumerable.Range(0, loop.Count).Any(i => new Line(loop[i], loop[(i + 1) % loop.Count]).DistanceTo(p, true) <= tolerance);
            List<Point3d> outer = LoopPolygon(OuterLoop);
            if (onBoundary(outer)) return true;
            if (Geo.Winding(outer.Select(x => toPlane * x).ToList(), q) == 0) return false;
            foreach (List<Point3d> h in Holes())
            {
                if (onBoundary(h)) return true;
                if (Geo.Winding(h.Select(x => toPlane * x).ToList(), q) != 0) return false;
            }
            return true;
        }

        internal bool RayHit(Point3d from, Vector3d direction, out double distance)
        {
            distance = 0;
            Vector3d u = direction;
            if (!u.Unitize()) return false;
            double t;
            if (!Intersect.Intersection.LinePlane(new Line(from, from + u), Plane, out t) || t < 0) return false;
            distance = t;
            return ContainsPoint(from + t * u, m_brep.m_tolerance);
        }

        internal Point3d ClosestTrimmedPoint(Point3d p)
        {
            Point3d q = Plane.ClosestPoint(p);
            if (ContainsPoint(q, m_brep.m_tolerance)) return q;
            Point3d best = Point3d.Unset;
            double bd = double.MaxValue;
            foreach (int li in m_loops)
                foreach (BrepTrim t in m_brep.m_loops[li].Trims)
                {
                    Curve e = t.Edge.EdgeCurve;
                    double s;
                    e.ClosestPoint(p, out s);
                    Point3d c = e.PointAt(s);
                    if (c.DistanceTo(p) < bd) { bd = c.DistanceTo(p); best = c; }
                }
            return best;
        }
    }
}
