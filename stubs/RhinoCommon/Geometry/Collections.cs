// Stands in for the CAD host's geometry library: Rhino.Geometry.Collections (brep and mesh component lists).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Rhino.Geometry.Collections
{
    public class ReadOnlyGeometryList<T> : IEnumerable<T>
    {
        internal readonly IList<T> m_items;
        internal ReadOnlyGeometryList(IList<T> items) { m_items = items; }
        public int Count { get { return m_items.Count; } }
        public T this[int index] { get { return m_items[index]; } }
        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class BrepVertexList : ReadOnlyGeometryList<BrepVertex>
    {
        readonly Brep m_brep;
        internal BrepVertexList(Brep brep) : base(brep.m_vertices) { m_brep = brep; }

        /// <summary>A new vertex at the point (the tolerance is the host's vertex tolerance, not kept here).</summary>
        public BrepVertex Add(Point3d point, double vertexTolerance)
        {
            BrepVertex v = new BrepVertex(m_brep, m_brep.m_vertices.Count, point);
            m_brep.m_vertices.Add(v);
            return v;
        }
    }

    public class BrepTrimList : ReadOnlyGeometryList<BrepTrim>
    {
        readonly Brep m_brep;
        internal BrepTrimList(IList<BrepTrim> items) : base(items) { }
        internal BrepTrimList(Brep brep, IList<BrepTrim> items) : base(items) { m_brep = brep; }

        /// <summary>A trim of the edge at the end of the loop, on the brep's 2d curve (its surface parameters).</summary>
        public BrepTrim Add(BrepEdge edge, bool rev3d, BrepLoop loop, int curve2dIndex)
        {
            if (m_brep == null || edge == null || loop == null || curve2dIndex < 0 || curve2dIndex >= m_brep.m_curves2d.Count) return null;
            BrepTrim t = new BrepTrim(m_brep, m_brep.m_trims.Count, edge.EdgeIndex, loop.LoopIndex, rev3d) { m_curve2d = curve2dIndex };
            m_brep.m_trims.Add(t);
            loop.m_trims.Add(t.TrimIndex);
            return t;
        }
    }
    public class BrepSurfaceList : ReadOnlyGeometryList<Surface> { internal BrepSurfaceList(IList<Surface> items) : base(items) { } }
    public class BrepCurveList : ReadOnlyGeometryList<Curve> { internal BrepCurveList(IList<Curve> items) : base(items) { } }

    public class BrepLoopList : ReadOnlyGeometryList<BrepLoop>
    {
        readonly Brep m_brep;
        internal BrepLoopList(Brep brep, IList<BrepLoop> items) : base(items) { m_brep = brep; }

        /// <summary>Adds an empty loop of the given type to the face.</summary>
        public BrepLoop Add(BrepLoopType loopType, BrepFace face)
        {
            if (face == null || face.Brep != m_brep) return null;
            BrepLoop loop = new BrepLoop(m_brep, m_brep.m_loops.Count, face.FaceIndex, loopType);
            m_brep.m_loops.Add(loop);
            face.m_loops.Add(loop.LoopIndex);
            return loop;
        }
    }

    public class BrepFaceList : ReadOnlyGeometryList<BrepFace>
    {
        readonly Brep m_brep;
        internal BrepFaceList(Brep brep) : base(brep.m_faces) { m_brep = brep; }

        /// <summary>Adds a face on one of the brep's surfaces; its loops are added afterwards.</summary>
        public BrepFace Add(int surfaceIndex)
        {
            if (surfaceIndex < 0 || surfaceIndex >= m_brep.m_surfaces.Count) return null;
            BrepFace f = new BrepFace(m_brep, m_brep.m_faces.Count, surfaceIndex);
            m_brep.m_faces.Add(f);
            return f;
        }

        /// <summary>Planar faces have no kinks to split at.</summary>
        public bool SplitKinkyFaces() { return true; }

        /// <summary>Fits each face's surface rectangle to its outer loop.</summary>
        public bool ShrinkFaces()
        {
            for (int i = 0; i < m_brep.m_faces.Count; i++)
            {
                BrepFace f = m_brep.m_faces[i];
                // Only faces whose surface is a PlaneSurface are refitted here, and faces on any
                // other surface type are left as they were. RhinoCommon shrinks the surfaces of
                // other faces as well.
                if (f.OuterLoop == null || !(m_brep.m_surfaces[f.SurfaceIndex] is PlaneSurface)) continue;
                BoundingBox box = BoundingBox.Empty;
                foreach (BrepTrim t in f.OuterLoop.Trims) box.Union(t.GetBoundingBox(true));
                m_brep.m_surfaces[f.SurfaceIndex] = new PlaneSurface(f.Plane, new Interval(box.Min.X, box.Max.X), new Interval(box.Min.Y, box.Max.Y));
            }
            return true;
        }
    }

    public class BrepEdgeList : ReadOnlyGeometryList<BrepEdge>
    {
        readonly Brep m_brep;
        internal BrepEdgeList(Brep brep) : base(brep.m_edges) { m_brep = brep; }

        /// <summary>An edge between two vertices on one of the brep's 3d curves.</summary>
        public BrepEdge Add(int startVertexIndex, int endVertexIndex, int curve3dIndex, double edgeTolerance)
        {
            // The edgeTolerance argument is not stored anywhere in this stub, so the new edge
            // carries no tolerance. RhinoCommon records it as the edge's tolerance.
            int nv = m_brep.m_vertices.Count;
            if (startVertexIndex < 0 || startVertexIndex >= nv || endVertexIndex < 0 || endVertexIndex >= nv || curve3dIndex < 0 || curve3dIndex >= m_brep.m_curves3d.Count) return null;
            BrepEdge e = new BrepEdge(m_brep, m_brep.m_edges.Count, m_brep.m_curves3d[curve3dIndex], startVertexIndex, endVertexIndex);
            m_brep.m_edges.Add(e);
            return e;
        }

        /// <summary>Splits an edge at the parameters; the loops that use it get a trim for each piece. Returns the number of new edges.</summary>
        public int SplitEdgeAtParameters(int edgeIndex, IEnumerable<double> edgeParameters)
        {
            BrepEdge edge = m_brep.m_edges[edgeIndex];
            Interval d = edge.Domain;
            List<double> ts = edgeParameters.Where(t => t > d.T0 && t < d.T1).Distinct().OrderBy(t => t).ToList();
            if (ts.Count == 0) return 0;
            List<double> cuts = new List<double> { d.T0 };
            cuts.AddRange(ts); cuts.Add(d.T1);
            List<Curve> pieces = new List<Curve>();
            for (int i = 0; i + 1 < cuts.Count; i++) pieces.Add(edge.Trim(cuts[i], cuts[i + 1]));
            List<int> verts = new List<int> { edge.m_v0 };
            foreach (Curve c in pieces.Take(pieces.Count - 1))
            {
                m_brep.m_vertices.Add(new BrepVertex(m_brep, m_brep.m_vertices.Count, c.PointAtEnd));
                verts.Add(m_brep.m_vertices.Count - 1);
            }
            verts.Add(edge.m_v1);
            List<int> edgeIds = new List<int>();
            for (int i = 0; i < pieces.Count; i++)
            {
                BrepEdge e = new BrepEdge(m_brep, i == 0 ? edgeIndex : m_brep.m_edges.Count, pieces[i], verts[i], verts[i + 1]);
                if (i == 0) m_brep.m_edges[edgeIndex] = e; else m_brep.m_edges.Add(e);
                edgeIds.Add(e.EdgeIndex);
            }
            foreach (BrepTrim t in m_brep.m_trims.Where(t => t.m_edge == edgeIndex).ToList())
            {
                BrepLoop loop = m_brep.m_loops[t.m_loop];
                int at = loop.m_trims.IndexOf(t.TrimIndex);
                List<int> order = t.m_reversed ? Enumerable.Reverse(edgeIds).ToList() : edgeIds;
                List<int> newTrims = new List<int>();
                foreach (int e in order)
                {
                    if (e == edgeIndex) { newTrims.Add(t.TrimIndex); continue; }
                    BrepTrim nt = new BrepTrim(m_brep, m_brep.m_trims.Count, e, t.m_loop, t.m_reversed);
                    m_brep.m_trims.Add(nt);
                    newTrims.Add(nt.TrimIndex);
                }
                loop.m_trims.RemoveAt(at);
                loop.m_trims.InsertRange(at, newTrims);
            }
            return pieces.Count - 1;
        }
    }

    public class MeshVertexList : IEnumerable<Point3f>
    {
        readonly Mesh m_mesh;
        internal MeshVertexList(Mesh mesh) { m_mesh = mesh; }
        public int Count { get { return m_mesh.m_v.Count; } }
        public Point3f this[int index] { get { return (Point3f)m_mesh.m_v[index]; } set { m_mesh.m_v[index] = value; } }
        public int Add(Point3d vertex) { m_mesh.m_v.Add(vertex); return m_mesh.m_v.Count - 1; }
        public int Add(double x, double y, double z) { return Add(new Point3d(x, y, z)); }
        public bool AddVertices(IEnumerable<Point3d> vertices) { m_mesh.m_v.AddRange(vertices); return true; }
        public void Clear() { m_mesh.m_v.Clear(); m_mesh.m_n.Clear(); m_mesh.m_colors.Clear(); }
        public Point3d Point3dAt(int index) { return m_mesh.m_v[index]; }
        public Point3d[] ToPoint3dArray() { return m_mesh.m_v.ToArray(); }

        /// <summary>Removes vertices no face uses and renumbers the faces; returns how many went.</summary>
        public int CullUnused()
        {
            HashSet<int> used = new HashSet<int>(m_mesh.m_f.SelectMany(f => f.Corners));
            int[] map = new int[m_mesh.m_v.Count];
            List<Point3d> kept = new List<Point3d>();
            for (int i = 0; i < map.Length; i++) { map[i] = used.Contains(i) ? kept.Count : -1; if (used.Contains(i)) kept.Add(m_mesh.m_v[i]); }
            int removed = map.Length - kept.Count;
            if (m_mesh.m_n.Count == map.Length) { List<Vector3f> n = m_mesh.m_n.Where((x, i) => map[i] >= 0).ToList(); m_mesh.m_n.Clear(); m_mesh.m_n.AddRange(n); }
            if (m_mesh.m_colors.Count == map.Length) { List<Color> c = m_mesh.m_colors.Where((x, i) => map[i] >= 0).ToList(); m_mesh.m_colors.Clear(); m_mesh.m_colors.AddRange(c); }
            m_mesh.m_v.Clear(); m_mesh.m_v.AddRange(kept);
            for (int i = 0; i < m_mesh.m_f.Count; i++) { MeshFace f = m_mesh.m_f[i]; m_mesh.m_f[i] = new MeshFace(map[f.A], map[f.B], map[f.C], map[f.D]); }
            return removed;
        }

        public IEnumerator<Point3f> GetEnumerator() { return m_mesh.m_v.Select(p => (Point3f)p).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class MeshFaceList : IEnumerable<MeshFace>
    {
        readonly Mesh m_mesh;
        internal MeshFaceList(Mesh mesh) { m_mesh = mesh; }
        public int Count { get { return m_mesh.m_f.Count; } }
        public MeshFace this[int index] { get { return m_mesh.m_f[index]; } set { m_mesh.m_f[index] = value; } }
        public int AddFace(MeshFace face) { m_mesh.m_f.Add(face); return m_mesh.m_f.Count - 1; }
        public int AddFace(int vertex1, int vertex2, int vertex3) { return AddFace(new MeshFace(vertex1, vertex2, vertex3)); }
        public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4) { return AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4)); }
        public bool SetFace(int index, int vertex1, int vertex2, int vertex3) { m_mesh.m_f[index] = new MeshFace(vertex1, vertex2, vertex3); return true; }
        public void Clear() { m_mesh.m_f.Clear(); }
        public MeshFace GetFace(int index) { return m_mesh.m_f[index]; }

        public Point3d GetFaceCenter(int faceIndex)
        {
            int[] c = m_mesh.m_f[faceIndex].Corners;
            return new Point3d(c.Aggregate(Vector3d.Zero, (s, i) => s + new Vector3d(m_mesh.m_v[i])) / c.Length);
        }

        /// <summary>Joins pairs of neighbouring triangles into quads where they are nearly flat and the quad is not too thin.</summary>
        public bool ConvertTrianglesToQuads(double angleToleranceRadians, double minimumDiagonalLengthRatio)
        {
            bool any = false;
            bool[] used = new bool[m_mesh.m_f.Count];
            List<MeshFace> result = new List<MeshFace>();
            Dictionary<Tuple<int, int>, List<int>> edges = m_mesh.EdgeFaces();
            for (int fi = 0; fi < m_mesh.m_f.Count; fi++)
            {
                if (used[fi]) continue;
                MeshFace f = m_mesh.m_f[fi];
                used[fi] = true;
                if (f.IsQuad) { result.Add(f); continue; }
                MeshFace quad = f;
                int[] c = f.Corners;
                for (int k = 0; k < 3 && quad.IsTriangle; k++)
                {
                    int a = c[k], b = c[(k + 1) % 3], opp = c[(k + 2) % 3];
                    foreach (int gi in edges[Tuple.Create(Math.Min(a, b), Math.Max(a, b))])
                    {
                        if (used[gi] || gi == fi || m_mesh.m_f[gi].IsQuad) continue;
                        int other = m_mesh.m_f[gi].Corners.First(x => x != a && x != b);
                        if (Vector3d.VectorAngle(m_mesh.FaceNormal(fi), m_mesh.FaceNormal(gi)) > angleToleranceRadians) continue;
                        double d1 = m_mesh.m_v[a].DistanceTo(m_mesh.m_v[b]), d2 = m_mesh.m_v[opp].DistanceTo(m_mesh.m_v[other]);
                        if (Math.Min(d1, d2) < minimumDiagonalLengthRatio * Math.Max(d1, d2) && minimumDiagonalLengthRatio <= 1) continue;
                        quad = new MeshFace(opp, a, other, b);
                        used[gi] = true; any = true;
                        break;
                    }
                }
                result.Add(quad);
            }
            m_mesh.m_f.Clear(); m_mesh.m_f.AddRange(result);
            return any;
        }

        public IEnumerator<MeshFace> GetEnumerator() { return m_mesh.m_f.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class MeshFaceNormalList
    {
        readonly Mesh m_mesh;
        internal MeshFaceNormalList(Mesh mesh) { m_mesh = mesh; }
        public Vector3f this[int index] { get { return (Vector3f)m_mesh.FaceNormal(index); } }
    }

    public class MeshVertexNormalList
    {
        readonly Mesh m_mesh;
        internal MeshVertexNormalList(Mesh mesh) { m_mesh = mesh; }
        public int Count { get { return m_mesh.m_n.Count; } }

        /// <summary>Each vertex normal is the mean of the normals of the faces around it.</summary>
        public bool ComputeNormals()
        {
            Vector3d[] sum = new Vector3d[m_mesh.m_v.Count];
            for (int fi = 0; fi < m_mesh.m_f.Count; fi++)
            {
                Vector3d n = m_mesh.FaceNormal(fi);
                foreach (int i in m_mesh.m_f[fi].Corners) sum[i] += n;
            }
            m_mesh.m_n.Clear();
            foreach (Vector3d v in sum) { Vector3d u = v; u.Unitize(); m_mesh.m_n.Add((Vector3f)u); }
            return true;
        }
    }

    public class MeshVertexColorList
    {
        readonly List<Color> m_colors;
        internal MeshVertexColorList(List<Color> colors) { m_colors = colors; }
        public int Add(Color color) { m_colors.Add(color); return m_colors.Count - 1; }
    }

    public class MeshNgonList
    {
        readonly List<MeshNgon> m_ngons;
        internal MeshNgonList(List<MeshNgon> ngons) { m_ngons = ngons; }
        public int AddNgon(MeshNgon ngon) { m_ngons.Add(ngon); return m_ngons.Count - 1; }
        /// <summary>
        /// Does nothing and always returns 0 in this stub, so no ngons are ever added. RhinoCommon
        /// groups coplanar neighbouring faces into ngons and returns how many it made.
        /// </summary>
        public int AddPlanarNgons(double planarTolerance) { return 0; }
        public void Clear() { m_ngons.Clear(); }
    }
}
