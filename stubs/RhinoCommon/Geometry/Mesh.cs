// Stands in for the CAD host's geometry library: Mesh, MeshFace, MeshNgon, MeshingParameters, QuadRemeshParameters and AreaMassProperties.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    public struct MeshFace : IEquatable<MeshFace>
    {
        public MeshFace(int a, int b, int c) : this(a, b, c, c) { }
        internal MeshFace(int a, int b, int c, int d) : this() { A = a; B = b; C = c; D = d; }
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public bool IsTriangle { get { return C == D; } }
        public bool IsQuad { get { return C != D; } }
        public static MeshFace Unset { get { return new MeshFace(-1, -1, -1, -1); } }
        internal bool IsValid() { return A >= 0 && B >= 0 && C >= 0 && D >= 0 && A != B && B != C && A != C; }
        internal MeshFace Flip() { return IsQuad ? new MeshFace(A, D, C, B) : new MeshFace(A, C, B); }
        internal int[] Corners { get { return IsQuad ? new[] { A, B, C, D } : new[] { A, B, C }; } }
        public bool Equals(MeshFace other) { return A == other.A && B == other.B && C == other.C && D == other.D; }
        public override bool Equals(object obj) { return obj is MeshFace && Equals((MeshFace)obj); }
        public override int GetHashCode() { return A ^ (B << 8) ^ (C << 16) ^ (D << 24); }
    }

    public class MeshNgon
    {
        internal readonly int[] m_vertices, m_faces;
        MeshNgon(IEnumerable<int> vertices, IEnumerable<int> faces) { m_vertices = vertices.ToArray(); m_faces = faces.ToArray(); }
        public static MeshNgon Create(IList<int> meshVertexIndexList, IList<int> meshFaceIndexList) { return new MeshNgon(meshVertexIndexList, meshFaceIndexList); }
    }

    public class MeshingParameters
    {
        public MeshingParameters() { Tolerance = 0; RelativeTolerance = 0; GridAspectRatio = 6; }
        public static MeshingParameters Coarse { get { return new MeshingParameters { GridAmplification = 0, GridMinCount = 16, SimplePlanes = true, RelativeTolerance = 0.65 }; } }
        public static MeshingParameters Minimal { get { return new MeshingParameters { GridAmplification = 0, GridMinCount = 16, SimplePlanes = true, JaggedSeams = true, RelativeTolerance = 1 }; } }
        public bool ComputeCurvature { get; set; }
        public double GridAmplification { get; set; }
        public double GridAngle { get; set; }
        public double GridAspectRatio { get; set; }
        public int GridMaxCount { get; set; }
        public int GridMinCount { get; set; }
        public bool JaggedSeams { get; set; }
        public double MaximumEdgeLength { get; set; }
        public double MinimumEdgeLength { get; set; }
        public double MinimumTolerance { get; set; }
        public bool RefineGrid { get; set; }
        public double RelativeTolerance { get; set; }
        public bool SimplePlanes { get; set; }
        public double Tolerance { get; set; }
    }

    /// <summary>
    /// This stub has no settings at all, unlike RhinoCommon's class, which carries options such as
    /// the target quad count.
    /// </summary>
    public class QuadRemeshParameters
    {
    }

    public class Mesh : GeometryBase
    {
        internal readonly List<Point3d> m_v = new List<Point3d>();
        internal readonly List<MeshFace> m_f = new List<MeshFace>();
        internal readonly List<Vector3f> m_n = new List<Vector3f>();
        internal readonly List<Color> m_colors = new List<Color>();
        internal readonly List<MeshNgon> m_ngons = new List<MeshNgon>();

        public Mesh() { }

        public MeshVertexList Vertices { get { return new MeshVertexList(this); } }
        public MeshFaceList Faces { get { return new MeshFaceList(this); } }
        public MeshFaceNormalList FaceNormals { get { return new MeshFaceNormalList(this); } }
        public MeshVertexNormalList Normals { get { return new MeshVertexNormalList(this); } }
        public MeshVertexColorList VertexColors { get { return new MeshVertexColorList(m_colors); } }
        public MeshNgonList Ngons { get { return new MeshNgonList(m_ngons); } }

        public override bool IsValid { get { return m_f.Count > 0 && m_f.All(f => f.IsValid() && f.Corners.All(i => i < m_v.Count)); } }
        internal override IEnumerable<Point3d> BoxPoints() { return m_v; }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < m_v.Count; i++) m_v[i] = xform * m_v[i];
            if (m_n.Count > 0) Normals.ComputeNormals();
            return true;
        }

        public override GeometryBase Duplicate() { return DuplicateMesh(); }
        public Mesh DuplicateMesh() { Mesh m = new Mesh(); m.Append(this); return m; }

        public void Append(Mesh other)
        {
            if (other == null) return;
            int off = m_v.Count;
            m_v.AddRange(other.m_v);
            m_f.AddRange(other.m_f.Select(f => new MeshFace(f.A + off, f.B + off, f.C + off, f.D + off)));
            if (other.m_n.Count == other.m_v.Count && m_n.Count == off) m_n.AddRange(other.m_n);
            if (other.m_colors.Count == other.m_v.Count && m_colors.Count == off) m_colors.AddRange(other.m_colors);
        }


        public void Append(IEnumerable<Mesh> meshes) { foreach (Mesh m in meshes) Append(m); }

        internal Vector3d FaceNormal(int index)
        {
            MeshFace f = m_f[index];
            Vector3d n = Geo.AreaVector(f.Corners.Select(i => m_v[i]).ToList());
            n.Unitize();
            return n;
        }

        /// <summary>Each edge (as a sorted vertex pair) with the faces that use it.</summary>
        internal Dictionary<Tuple<int, int>, List<int>> EdgeFaces()
        {
            Dictionary<Tuple<int, int>, List<int>> map = new Dictionary<Tuple<int, int>, List<int>>();
            for (int fi = 0; fi < m_f.Count; fi++)
            {
                int[] c = m_f[fi].Corners;
                for (int k = 0; k < c.Length; k++)
                {
                    int a = c[k], b = c[(k + 1) % c.Length];
                    Tuple<int, int> key = Tuple.Create(Math.Min(a, b), Math.Max(a, b));
                    List<int> list;
                    if (!map.TryGetValue(key, out list)) map[key] = list = new List<int>();
                    list.Add(fi);
                }
            }
            return map;
        }

        public bool IsClosed { get { return m_f.Count > 0 && EdgeFaces().Values.All(l => l.Count == 2); } }

        public Polyline[] GetNakedEdges()
        {
            List<Curve> naked = EdgeFaces().Where(kv => kv.Value.Count == 1).Select(kv => (Curve)new LineCurve(m_v[kv.Key.Item1], m_v[kv.Key.Item2])).ToList();
            if (naked.Count == 0) return null;
            List<Polyline> r = new List<Polyline>();
            foreach (Curve c in Curve.JoinCurves(naked, RhinoMath.ZeroTolerance)) { Polyline p; if (c.TryGetPolyline(out p)) r.Add(p); }
            return r.ToArray();
        }

        /// <summary>
        /// The faceNormals flag is ignored in this stub. RhinoCommon also reverses the stored face
        /// normals when it is true.
        /// </summary>
        public void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation)
        {
            if (faceOrientation) for (int i = 0; i < m_f.Count; i++) m_f[i] = m_f[i].Flip();
            if (vertexNormals) for (int i = 0; i < m_n.Count; i++) m_n[i] = new Vector3f(-m_n[i].X, -m_n[i].Y, -m_n[i].Z);
        }

        /// <summary>1 when a closed mesh's normals point out, -1 when in, 0 when it is not closed.</summary>
        public int SolidOrientation()
        {
            if (!IsClosed) return 0;
            double v = 0;
            for (int i = 0; i < m_f.Count; i++)
            {
                int[] c = m_f[i].Corners;
                for (int k = 1; k + 1 < c.Length; k++)
                    v += new Vector3d(m_v[c[0]]) * Vector3d.CrossProduct(new Vector3d(m_v[c[k]]), new Vector3d(m_v[c[k + 1]]));
            }
            return v > 0 ? 1 : v < 0 ? -1 : 0;
        }

        /// <summary>Turns faces so that neighbours run their shared edges in opposite directions; returns how many were turned.</summary>
        public int UnifyNormals()
        {
            Dictionary<Tuple<int, int>, List<int>> edges = EdgeFaces();
            bool[] seen = new bool[m_f.Count];
            int flipped = 0;
            for (int start = 0; start < m_f.Count; start++)
            {
                if (seen[start]) continue;
                Queue<int> queue = new Queue<int>();
                queue.Enqueue(start); seen[start] = true;
                while (queue.Count > 0)
                {
                    int fi = queue.Dequeue();
                    int[] c = m_f[fi].Corners;
                    for (int k = 0; k < c.Length; k++)
                    {
                        int a = c[k], b = c[(k + 1) % c.Length];
                        foreach (int gi in edges[Tuple.Create(Math.Min(a, b), Math.Max(a, b))])
                        {
                            if (seen[gi]) continue;
                            int[] d = m_f[gi].Corners;
                            bool same = Enumerable.Range(0, d.Length).Any(j => d[j] == a && d[(j + 1) % d.Length] == b);
                            if (same) { m_f[gi] = m_f[gi].Flip(); flipped++; }
                            seen[gi] = true;
                            queue.Enqueue(gi);
                        }
                    }
                }
            }
            return flipped;
        }

        /// <summary>Gives faces their own copies of vertices wherever neighbouring faces meet at more than the angle.</summary>
        public void Unweld(double angleToleranceRadians, bool modifyNormals)
        {
            List<Point3d> verts = new List<Point3d>();
            List<MeshFace> faces = m_f.ToList();
            List<Vector3d> normals = Enumerable.Range(0, faces.Count).Select(FaceNormal).ToList();
            Dictionary<Tuple<int, int>, int> copy = new Dictionary<Tuple<int, int>, int>();
            for (int fi = 0; fi < faces.Count; fi++)
            {
                int[] c = faces[fi].Corners;
                int[] r = new int[c.Length];
                for (int k = 0; k < c.Length; k++)
                {
                    // faces around a vertex share a copy with the first earlier face whose normal is close enough
                    int owner = fi;
                    for (int gi = 0; gi < fi; gi++)
                        if (faces[gi].Corners.Contains(c[k]) && Vector3d.VectorAngle(normals[gi], normals[fi]) <= angleToleranceRadians) { owner = gi; break; }
                    Tuple<int, int> key = Tuple.Create(c[k], owner);
                    int idx;
                    if (!copy.TryGetValue(key, out idx)) { idx = verts.Count; verts.Add(m_v[c[k]]); copy[key] = idx; }
                    r[k] = idx;
                }
                m_f[fi] = r.Length == 4 ? new MeshFace(r[0], r[1], r[2], r[3]) : new MeshFace(r[0], r[1], r[2]);
            }
            m_v.Clear(); m_v.AddRange(verts);
            m_colors.Clear(); m_n.Clear();
            if (modifyNormals) Normals.ComputeNormals();
        }

        /// <summary>
        /// This stub always returns null and builds nothing, whereas RhinoCommon returns a new
        /// quad-dominant remesh of this mesh.
        /// </summary>
        public Mesh QuadRemesh(QuadRemeshParameters parameters) { return null; }

        /// <summary>One mesh for each face: the face's loops triangulated in its plane (triangles and simple quads kept whole).</summary>
        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters)
        {
            if (brep == null) return null;
            List<Mesh> r = new List<Mesh>();
            foreach (BrepFace f in brep.Faces)
            {
                Plane pl = f.Plane;
                Mesh m = FromLoops(pl, f.LoopPolygon(f.OuterLoop), f.Holes().ToList());
                if (meshingParameters != null && meshingParameters.MaximumEdgeLength > 0) m = m.Subdivided(meshingParameters.MaximumEdgeLength);
                if (f.OrientationIsReversed) m.Flip(true, true, true);
                if (m.m_f.Count > 0) r.Add(m);
            }
            return r.ToArray();
        }

        /// <summary>Each face cut into n by n pieces, n chosen so that no edge is longer than the given length; shared edges get the same points.</summary>
        internal Mesh Subdivided(double maximumEdgeLength)
        {
            double longest = 0;
            foreach (MeshFace f in m_f)
            {
                int[] c = f.Corners;
                for (int k = 0; k < c.Length; k++) longest = Math.Max(longest, m_v[c[k]].DistanceTo(m_v[c[(k + 1) % c.Length]]));
            }
            int n = (int)Math.Min(200, Math.Ceiling(longest / maximumEdgeLength - 1e-9));
            if (n <= 1) return this;
            Mesh r = new Mesh();
            Dictionary<string, int> index = new Dictionary<string, int>();
            double q = 1e-9 * Math.Max(1, longest);
            Func<Point3d, int> vertex = p =>
            {
                string key = Math.Round(p.X / q) + "," + Math.Round(p.Y / q) + "," + Math.Round(p.Z / q);
                int i;
                if (!index.TryGetValue(key, out i)) { i = r.m_v.Count; r.m_v.Add(p); index[key] = i; }
                return i;
            };
            foreach (MeshFace f in m_f)
            {
                Point3d a = m_v[f.A], b = m_v[f.B], c = m_v[f.C], d = m_v[f.D];
                if (f.IsQuad)
                {
                    Func<int, int, int> at = (i, j) => vertex(new Point3d((1 - j / (double)n) * (new Vector3d(a) + i / (double)n * (b - a)) + j / (double)n * (new Vector3d(d) + i / (double)n * (c - d))));
                    for (int i = 0; i < n; i++)
                        for (int j = 0; j < n; j++) r.m_f.Add(new MeshFace(at(i, j), at(i + 1, j), at(i + 1, j + 1), at(i, j + 1)));
                }
                else
                {
                    Func<int, int, int> at = (i, j) => vertex(a + i / (double)n * (b - a) + j / (double)n * (c - a));
                    for (int i = 0; i < n; i++)
                        for (int j = 0; i + j < n; j++)
                        {
                            r.m_f.Add(new MeshFace(at(i, j), at(i + 1, j), at(i, j + 1)));
                            if (i + j + 1 < n) r.m_f.Add(new MeshFace(at(i + 1, j), at(i + 1, j + 1), at(i, j + 1)));
                        }
                }
            }
            return r;
        }

        internal static Mesh FromLoops(Plane plane, List<Point3d> outer, List<List<Point3d>> holes)
        {
            Transform toPlane = Geometry.Transform.ChangeBasis(Plane.WorldXY, plane);
            List<Point3d> o = Geo.Open(outer);
            List<List<Point3d>> h = holes.Select(Geo.Open).Where(x => x.Count >= 3).ToList();
            Mesh m = new Mesh();
            List<Point3d> flat = o.Select(p => toPlane * p).ToList();
            bool ccw = Geo.AreaVector(flat).Z >= 0;
            if (h.Count == 0 && (o.Count == 3 || (o.Count == 4 && Convex(flat))))
            {
                m.m_v.AddRange(o);
                m.m_f.Add(o.Count == 3 ? new MeshFace(0, 1, 2) : new MeshFace(0, 1, 2, 3));
                if (!ccw) m.m_f[0] = m.m_f[0].Flip();
                return m;
            }
            m.m_v.AddRange(o);
            foreach (List<Point3d> hole in h) m.m_v.AddRange(hole);
            foreach (int[] t in Geo.Triangulate(flat, h.Select(x => x.Select(p => toPlane * p).ToList()).ToList())) m.m_f.Add(new MeshFace(t[0], t[1], t[2]));
            return m;
        }

        static bool Convex(List<Point3d> q)
        {
            int sign = 0;
            for (int i = 0; i < q.Count; i++)
            {
                Point3d a = q[i], b = q[(i + 1) % q.Count], c = q[(i + 2) % q.Count];
                double z = (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X);
                int s = Math.Sign(z);
                if (s == 0) return false;
                if (sign != 0 && s != sign) return false;
                sign = s;
            }
            return true;
        }

        /// <summary>Triangulates closed point loops lying in the plane: loops inside another are its holes.</summary>
        public static Mesh CreateFromTessellation(IEnumerable<Point3d> points, IEnumerable<IEnumerable<Point3d>> edges, Plane plane, bool allowNewVertices)
        {
            List<List<Point3d>> loops = (edges ?? Enumerable.Empty<IEnumerable<Point3d>>()).Where(e => e != null).Select(e => Geo.Open(e.ToList())).Where(l => l.Count >= 3).ToList();
            if (loops.Count == 0) return null;
            Transform toPlane = Geometry.Transform.ChangeBasis(Plane.WorldXY, plane);
            List<List<Point3d>> flat = loops.Select(l => l.Select(p => toPlane * p).ToList()).ToList();
            Func<int, int, bool> inside = (i, j) => i != j && Geo.Winding(flat[j], flat[i][0]) != 0;
            Mesh m = new Mesh();
            for (int i = 0; i < loops.Count; i++)
            {
                int depth = Enumerable.Range(0, loops.Count).Count(j => inside(i, j));
                if (depth % 2 != 0) continue;
                List<List<Point3d>> holes = Enumerable.Range(0, loops.Count)
                    .Where(j => inside(j, i) && Enumerable.Range(0, loops.Count).Count(k => inside(j, k)) == depth + 1).Select(j => loops[j]).ToList();
                m.Append(FromLoops(plane, loops[i], holes));
            }
            return m;
        }
    }

    public class AreaMassProperties
    {
        AreaMassProperties(double area, Point3d centroid) { Area = area; Centroid = centroid; }
        public double Area { get; private set; }
        public Point3d Centroid { get; private set; }

        static AreaMassProperties Sum(IEnumerable<Tuple<double, Point3d>> parts)
        {
            double a = 0;
            Vector3d m = Vector3d.Zero;
            foreach (Tuple<double, Point3d> p in parts) { a += p.Item1; m += p.Item1 * new Vector3d(p.Item2); }
            return a > 0 ? new AreaMassProperties(a, new Point3d(m / a)) : null;
        }

        public static AreaMassProperties Compute(Brep brep)
        {
            return brep == null ? null : Sum(brep.Faces.Select(f => Tuple.Create(f.Area, f.Centroid)));
        }

        /// <summary>Area enclosed by a closed planar curve and its centre.</summary>
        public static AreaMassProperties Compute(Curve closedPlanarCurve)
        {
            Plane p;
            if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed || !closedPlanarCurve.TryGetPlane(out p, RhinoMath.SqrtEpsilon)) return null;
            double a; Point3d c;
            return Geo.PlanarMoments(new[] { closedPlanarCurve }, p, out a, out c) ? new AreaMassProperties(a, c) : null;
        }
    }
}
