/*
 * Builds Rhino meshes from Brep geometry and turns meshes back into Breps. MeshTriangularPatch and
 * MeshPatch mesh a three- or four-sided patch in a fixed pattern. They chain the edge curves into
 * a loop of corners, split the edges into interior points, run rows of points across the patch
 * that are pulled onto the Brep, and stitch each pair of neighbouring rows into quads and
 * triangles. MeshPlanarFaces turns the boundary of each planar face into polylines and passes them
 * to TessellateLoops, which appends to one mesh and welds vertices through a NodeOctree shared by
 * every face. MeshToBrep first tries a loft, then planar outlines from MergeCoplanarFaces and
 * MergeFacesAlongEdges, which pair faces across shared edges keyed by FaceEdge, and lastly one
 * Brep per face. KinkLines links the corners of soft outlines to the nearest points on a hard
 * outline's runs and on the other soft outlines.
 */
using ZenviNia.Geometry;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace welreLix
{
    /// <summary>
    /// Holds only static helpers. State that has to last across calls, such as the vertex octree
    /// used by TessellateLoops, belongs to the caller and is passed in.
    /// </summary>
    internal class MeshTools
    {
        /// <summary>
        /// Returns null for a null or empty array. Otherwise it returns a new mesh holding every
        /// part, appended in order, so each later part's vertex indices are offset by the vertex
        /// counts of the parts before it. No welding is done here.
        /// </summary>
        internal static Mesh JoinMeshes(Mesh[] meshes)
        {
            if (meshes == null || meshes.Length == 0)
                return null;
            var mesh = new Mesh();
            mesh.Append(meshes);
            return mesh;
        }
        /// <summary>
        /// Meshing options: SurfaceTolerance, Spacing, quad conversion ConvertToQuads, ngon
        /// tessellation flag AllowNewVertices, AngleLimit (1°), and QuadRatio.
        /// </summary>
        internal class MeshingOptions
        {
            internal double SurfaceTolerance = 1e-5;
            /// <summary>
            /// Used only in TessellateLoops, and there only when no snap points are passed.
            /// MeshPlanarFaces passes none, so its faces may be merged into quads.
            /// </summary>
            internal bool ConvertToQuads = true;
            /// <summary>
            /// Passed on unchanged to Mesh.CreateFromTessellation and false unless set. When false,
            /// the tessellation may use only the loop points and the interior points it is given.
            /// </summary>
            internal bool AllowNewVertices;
            /// <summary>
            /// Has three uses: a lower bound for the polyline tolerance in MeshPlanarFaces, the
            /// largest distance from the Brep that a face centre may have in TessellateLoops, and
            /// the spacing passed to GeometryToIfcOptions in TriangulateFace.
            /// </summary>
            internal double Spacing = 1e-5;
            /// <summary>
            /// One degree in radians. It is the angle limit both for CurveToPolyline in
            /// MeshPlanarFaces and for ConvertTrianglesToQuads in TessellateLoops.
            /// </summary>
            internal double AngleLimit = Rhino.RhinoMath.ToRadians(1);
            /// <summary>
            /// The ratio argument of ConvertTrianglesToQuads, used together with AngleLimit.
            /// </summary>
            internal double QuadRatio = 0.6;
            /// <summary>
            /// Sets only SurfaceTolerance. Every other option keeps its initializer, so a caller
            /// that wants another Spacing or quad setting changes the field after construction.
            /// </summary>
            public MeshingOptions(double toler) { SurfaceTolerance = toler; }
        }
        /// <summary>
        /// Record for one undirected edge in MergeCoplanarFaces, stored in edge_dictionary under
        /// the FaceEdge key. It holds the edge length, the edge's position in one_pass_edge_list
        /// and the faces that use it.
        /// </summary>
        internal struct FaceEdgeInfo
        {
            /// <summary>
            /// Length of the edge between its two vertices. MergeFacesAlongEdges sorts on it, so
            /// longer shared edges are tried first.
            /// </summary>
            internal double Distance;
            /// <summary>
            /// Position of the matching FaceEdge in one_pass_edge_list. This number is what the
            /// per-face edge sets store and what the merge removes or toggles.
            /// </summary>
            internal int Index;
            /// <summary>
            /// Faces that use this edge, in the order they were met. MergeCoplanarFaces gives up
            /// once a third face would be added.
            /// </summary>
            internal List<int> Faces;
            /// <summary>
            /// Starts the face list with the face that first met the edge. A second face is added
            /// later through the same list reference.
            /// </summary>
            internal FaceEdgeInfo(double distance, int index, int face)
            {
                Distance = distance;
                Index = index;
                Faces = new List<int>();
                Faces.Add(face);
            }
        }
        /// <summary>
        /// Mesh edge given by two vertex indices. V1 and V2 keep the order the caller passed, while
        /// Key does not depend on that order.
        /// </summary>
        internal struct FaceEdge
        {
            internal string Key;
            internal int V1;
            internal int V2;
            internal FaceEdge(int v1, int v2)
            {
                V1 = v1;
                V2 = v2;
                // The smaller index always comes first, joined by a fixed resource string. Edge
                // (7,3) and edge (3,7) therefore get the same key and reach the same dictionary
                // entry, which is how two faces that walk a shared edge in opposite directions are
                // matched.
                Key = v1 < v2 ? string.Concat(v1.ToString(), StringResources.Get(171201), v2.ToString()) : string.Concat(v2.ToString(), StringResources.Get(171201), v1.ToString());
            }
        }
        /// <summary>
        /// Meshes a three-sided patch. The three curves are chained into the corner loop P0, P1, P2
        /// and each edge is split into interior points. Rows fan out from P0, each running from a
        /// point on Ca to a point on Cc, with interior points pulled onto the Brep, and a last row
        /// runs along Cb. Neighbouring rows are then stitched into quads and triangles. Returns
        /// null when the curves do not meet end to end within a third of meshSpacing.
        /// </summary>
        internal static Mesh MeshTriangularPatch(Brep brep, Curve Ca, Curve Cb, Curve Cc, double meshSpacing)
        {
            var lengthOfA = Ca.GetLength();
            var lengthOfB = Cb.GetLength();
            var lengthOfC = Cc.GetLength();
            // Distance under which two curve ends count as the same corner. For a spacing of 0.3
            // it is 0.1.
            var dMinimumLength = meshSpacing / 3.0;
            // Rotates the three curves and keeps their cyclic order, so that the shortest one ends
            // up in Cb. For example, with lengths A=5, B=8, C=3, the second branch gives
            // (Ca,Cb,Cc) = (B,C,A) and Cb is the length-3 curve.
            if (lengthOfA < lengthOfB)
            {
                if (lengthOfA < lengthOfC)
                {
                    var save = Ca; Ca = Cc; Cc = Cb; Cb = save;
                }
                else
                {
                    var save = Cc; Cc = Ca; Ca = Cb; Cb = save;
                }
            }
            else if (!(lengthOfB < lengthOfC))
            {
                var save = Cc; Cc = Ca; Ca = Cb; Cb = save;
            }
            // Ca fixes the first two corners. Its start is P0, where all the fan rows meet, and
            // its end is P1.
            var P0 = Ca.PointAtStart;
            var P1 = Ca.PointAtEnd;
            // Makes Cb start at P1. It reverses Cb when its other end touches P1, or else swaps in
            // Cc, reversed if needed. After a swap Cb may no longer be the shortest curve.
            if (Cb.PointAtStart.DistanceTo(P1) > dMinimumLength)
            {
                if (Cb.PointAtEnd.DistanceTo(P1) < dMinimumLength)
                {
                    Cb.Reverse();
                }
                else if (Cc.PointAtStart.DistanceTo(P1) < dMinimumLength)
                {
                    var save = Cc; Cc = Cb; Cb = save;
                }
                else if (Cc.PointAtEnd.DistanceTo(P1) < dMinimumLength)
                {
                    var save = Cc; Cc = Cb; Cb = save;
                    Cb.Reverse();
                }
                else
                {
                    // No remaining curve end lies near P1, so the edges do not form a closed loop
                    // within tolerance and no mesh is built.
                    return null;
                }
            }
            // The end of the chained Cb is the third corner. Cc is then made to run from P2 back
            // to P0 by choosing whichever end is nearer P2.
            var P2 = Cb.PointAtEnd;

            if (Cc.PointAtStart.DistanceTo(P2) > Cc.PointAtEnd.DistanceTo(P2))
                Cc.Reverse();

            // Read again because the chaining step may have swapped Cb and Cc, so the earlier
            // lengths may no longer belong to the same variables.
            lengthOfA = Ca.GetLength();
            lengthOfB = Cb.GetLength();
            lengthOfC = Cc.GetLength();
            // Vertices 0, 1 and 2 are the corners P0, P1 and P2. The rows below refer to the
            // corners by these fixed indices.
            var face = new Mesh();
            face.Vertices.Add(P0);
            face.Vertices.Add(P1);
            face.Vertices.Add(P2);
            Point3d[] A_ts = new Point3d[0];
            Point3d[] B_ts = new Point3d[0];
            Point3d[] C_ts = new Point3d[0];
            Point3d[] ts = new Point3d[0];
            // Number of segments, never fewer than 3, truncated after the Max. For length 10 and
            // spacing 2 the count is 5. For length 4 the count is 3, since 2 is raised to 3.
            int count = (int)Math.Max(lengthOfA / meshSpacing, 3);
            // Passing includeEnds false returns only the interior division points, so count
            // segments give count-1 points. A count of 5 yields four points between the ends.
            Ca.DivideByCount(count, false, out A_ts);
            count = (int)Math.Max(lengthOfC / meshSpacing, 3);
            Cc.DivideByCount(count, false, out C_ts);
            count = (int)Math.Max(lengthOfB / meshSpacing, 3);
            Cb.DivideByCount(count, false, out B_ts);
            int i;
            // Upper bounds of the interior point arrays, as inclusive limits for the loops and the
            // row pairing that follow.
            int n = A_ts.GetUpperBound(0);
            int m = B_ts.GetUpperBound(0);
            int o = C_ts.GetUpperBound(0);
            List<int> pA = new List<int>(n + 1);
            List<int> pB = new List<int>(m + 1);
            List<int> pC = new List<int>(o + 1);
            // Index that the next added vertex will receive. Every Vertices.Add is matched by one
            // ip++, so ip stays equal to face.Vertices.Count.
            int ip = 3;
            for (i = 0; i <= n; i++)
            {
                face.Vertices.Add(A_ts[i]);
                pA.Add(ip++);
            }
            for (i = 0; i <= m; i++)
            {
                face.Vertices.Add(B_ts[i]);
                pB.Add(ip++);
            }
            for (i = 0; i <= o; i++)
            {
                face.Vertices.Add(C_ts[i]);
                pC.Add(ip++);
            }
            // Each entry of region is one row of vertex indices. The first row is the lone corner
            // P0, so the first row pair is stitched as a fan of triangles around P0.
            var region = new List<List<int>>();
            List<int> r = new List<int>();
            r.Add(0);
            region.Add(r);
            r = new List<int>();
            int j = 0;
            var k = o;
            // Pairs A points, counted from P0, with C points counted down from o. Because Cc runs
            // from P2 to P0, C_ts[o] is the C point nearest P0, so row j starts j steps from P0 on
            // both sides.
            while (j <= n && k >= 0)
            {
                r = new List<int>();
                r.Add(pA[j]);
                // A straight line joins the two edge points and is split at meshSpacing. Each
                // interior point is replaced by its closest point on the Brep, so the row follows
                // the surface. With count at 1 or below the row holds only its two end indices.
                var ln = new LineCurve(A_ts[j], C_ts[k]);
                count = (int)(ln.GetLength() / meshSpacing);
                if (count > 1)
                {
                    ln.DivideByCount(count, false, out ts);
                    m = ts.GetUpperBound(0);
                    for (i = 0; i <= m; i++)
                    {
                        face.Vertices.Add(brep.ClosestPoint(ts[i]));
                        r.Add(ip++);
                    }
                }
                r.Add(pC[k]);
                region.Add(r);
                k = k - 1;
                j = j + 1;
            }
            // The C side ran out first. k+1 gives back the last C point used, and every remaining
            // A point is paired with it, forming a fan at that point.
            if (j <= n)
            {
                k = k + 1;
                while (j <= n)
                {
                    r = new List<int>();
                    r.Add(pA[j]);
                    var ln = new LineCurve(A_ts[j], C_ts[k]);
                    count = (int)(ln.GetLength() / meshSpacing);
                    if (count > 1)
                    {
                        ln.DivideByCount(count, false, out ts);
                        m = ts.GetUpperBound(0);
                        for (i = 0; i <= m; i++)
                        {
                            face.Vertices.Add(brep.ClosestPoint(ts[i]));
                            r.Add(ip++);
                        }
                    }
                    r.Add(pC[k]);
                    region.Add(r);
                    j = j + 1;
                }
                j = j + 1;
            }
            else if (k >= 0)
            {
                // The A side ran out first. j-1 gives back the last A point used, and every
                // remaining C point is paired with it.
                j = j - 1;
                while (k >= 0)
                {
                    r = new List<int>();
                    r.Add(pA[j]);
                    var ln = new LineCurve(A_ts[j], C_ts[k]);
                    count = (int)(ln.GetLength() / meshSpacing);
                    if (count > 1)
                    {
                        ln.DivideByCount(count, false, out ts);
                        m = ts.GetUpperBound(0);
                        for (i = 0; i <= m; i++)
                        {
                            face.Vertices.Add(brep.ClosestPoint(ts[i]));
                            r.Add(ip++);
                        }
                    }
                    r.Add(pC[k]);
                    region.Add(r);
                    k = k - 1;
                }
            }
            // The last row runs along Cb from corner 1 to corner 2, opposite P0, and closes the
            // patch.
            r = new List<int>();
            r.Add(1);
            r.AddRange(pB);
            r.Add(2);
            region.Add(r);
            // Stitches each row to the row before it. For example, with a previous row of 5 and a
            // current row of 3, one triangle absorbs the difference of 2, two quads follow, and
            // one triangle takes the leftover previous point.
            for (i = 1; i < region.Count; i++)
            {
                var lastTessellation = region[i - 1];
                var thisTessellation = region[i];
                int j1 = 1;
                int j2 = 1;
                // A difference of two or more points gets one triangle at the row start, so the
                // quad loop begins with the two rows closer in length.
                if (lastTessellation.Count - thisTessellation.Count >= 2)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1], thisTessellation[j2 - 1]);
                    j1++;
                }
                else if (thisTessellation.Count - lastTessellation.Count >= 2)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], thisTessellation[j2 - 1], thisTessellation[j2]);
                    j2++;
                }
                // Walks both rows in step and emits a quad between each pair of neighbouring
                // points on the two rows.
                while (j1 < lastTessellation.Count && j2 < thisTessellation.Count)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1], thisTessellation[j2], thisTessellation[j2 - 1]);
                    j1++;
                    j2++;
                }
                // Whatever is left on one row is fanned to the last vertex reached on the other
                // row.
                while (j1 < lastTessellation.Count)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1], thisTessellation[j2 - 1]);
                    j1++;
                }
                while (j2 < thisTessellation.Count)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], thisTessellation[j2], thisTessellation[j2 - 1]);
                    j2++;
                }
            }
            return face;
        }
        /// <summary>
        /// Plane through the first three vertices of a face, with its origin at A and its x axis
        /// toward B. For a quad, D is ignored.
        /// </summary>
        internal static Plane FacePlane(Mesh msh, int ndxFace)
        {
            MeshFace face = msh.Faces[ndxFace];
            Point3d point = msh.Vertices.Point3dAt(face.A);
            Point3d point2 = msh.Vertices.Point3dAt(face.B);
            Point3d point3 = msh.Vertices.Point3dAt(face.C);
            return new Plane(point, point2, point3);
        }
        /// <summary>
        /// Meshes every face of a Brep whose faces must all be planar. The boundary of each face is
        /// turned into polylines split at meshSpacing and tessellated by TessellateLoops into one
        /// shared mesh. Points from lsPoints that lie on a face's plane become interior vertices.
        /// Returns null, and adds to warnings, as soon as one face fails.
        /// </summary>
        internal static Mesh MeshPlanarFaces(Brep brep, List<Point3d> lsPoints, double meshSpacing, MeshingOptions options, ref string warnings)
        {
            var srf_toler = options.SurfaceTolerance;
            // Tolerance for the polyline conversion. It is the larger of the surface tolerance and
            // Spacing.
            var toler = Math.Max(srf_toler, options.Spacing);
            // A single octree serves all the faces, so points on an edge shared by two faces are
            // looked up and get one vertex index in the result.
            var nodeOctree = new ZenviNia.Geometry.NodeOctree(srf_toler, brep.GetBoundingBox(false));
            // Starts the index counter below zero, so the first vertex inserted gets index 0. TessellateLoops
            // adds mMaxIndex + 1.
            nodeOctree.mMaxIndex = -1;
            var mesh = new Mesh();
            foreach (var face in brep.Faces)
            {
                Plane plane = Plane.Unset;
                // A face with no plane stops the whole call. The warning text gets the face index
                // and the mesh built so far is dropped.
                if (!face.TryGetPlane(out plane))
                {
                    warnings += StringResources.Get(184992) + face.FaceIndex;
                    return null;
                }
                var points = new List<Point3d>();
                Point3d pe = Point3d.Unset;
                // Keeps a caller point only when it lies within the surface tolerance of this
                // face's plane. The original world point is kept, not its plane-space copy.
                if (lsPoints != null)
                    foreach (Point3d pe2 in lsPoints)
                        if (plane.RemapToPlaneSpace(pe2, out pe) && Math.Abs(pe.Z) < srf_toler)
                            points.Add(pe2);
                // Joins the face's edge curves into loops. A face with holes yields several
                // curves.
                var edges = face.AdjacentEdges().Select(q => brep.Edges[q]).ToList();
                var lsCrv = Curve.JoinCurves(edges, srf_toler);
                var outer = new List<Polyline>();
                // Larger loops come first, measured by bounding-box diagonal, so the outer
                // boundary leads the list given to the tessellation.
                foreach (Curve c in lsCrv.OrderByDescending(crv => crv.GetBoundingBox(false).Diagonal.Length))
                {
                    Polyline pl = CurvePolylineTools.CurveToPolyline(c, toler, srf_toler, toler, options.AngleLimit);
                    if (pl == null)
                    {
                        warnings += StringResources.Get(185009) + face.FaceIndex;
                        return null;
                    }
                    else
                    {
                        // Splits each polyline segment at meshSpacing. Skip(1) drops each
                        // segment's start point, which the previous segment already added.
                        // Segments 0→10 and 10→20 at spacing 5 give 0,5,10,15,20 with no repeated
                        // 10.
                        var pl2 = new Polyline();
                        pl2.Add(pl[0]);
                        for (int i = 1; i < pl.Count; i++)
                        {
                            Line l = new Line(pl[i - 1], pl[i]);
                            pl2.AddRange(CurvePolylineTools.LineDivisionPoints(l, meshSpacing).Skip(1));
                        }
                        outer.Add(pl2);
                    }
                }
                // Appends this face to the shared mesh through the ref argument. A failure
                // discards all the work, not only this face.
                if (!TessellateLoops(brep, plane, points, outer, nodeOctree, options, null, ref mesh, ref warnings))
                    return null;
            }
            return mesh;
        }
        /// <summary>
        /// Triangulates one Brep face with the IFC topology helpers. The outer loop and then each
        /// inner loop are turned into point loops, and the result of triangulateLoop is returned.
        /// Returns null when the outer loop yields fewer than three points.
        /// </summary>
        internal static Mesh TriangulateFace(BrepFace face, List<Point3d> points, ZenviNia.Geometry.NodeOctree nodeOctree, MeshingOptions options)
        {
            var context = new TopologyModel();
            int faceIndex = 1;
            double surfaceCurvature = 0;
            var outerVertices = new List<TopologyVertex>();
            Plane plane = Plane.Unset;
            var nature = IfcTessellatedFaceSet.Triangulator.Vertex.Nature.General;
            var lstEdges = new List<List<TopologyOrientedEdge>>();
            var edgeMap = new Dictionary<int, List<TopologyEdge>>();
            var vertices = new Dictionary<int, TopologyVertex>();
            // Records every vertex of the whole Brep, keyed by its Brep index, so that loops which
            // share a Brep vertex use one TopologyVertex.
            foreach (BrepVertex vertex in face.Brep.Vertices)
                vertices[vertex.VertexIndex] = new TopologyVertex(vertex.VertexIndex, vertex.Location);
            // First free index for vertices that getLoopPoints creates, so they cannot clash with
            // the Brep vertex indices above.
            int nextIndex = vertices.Count + 1;
            var edgeKeys = new Dictionary<string, TopologyEdge>();
            var db = new DatabaseIfc();
            // The throwaway database carries the surface tolerance into the geometry conversion
            // options built next.
            db.Tolerance = options.SurfaceTolerance;
            var ifcOptions = new IfcRepresentationItem.GeometryToIfcOptions(options.Spacing, db);
            // Also fills plane, nature, surfaceCurvature and outerVertices through ref parameters.
            // The plane set here is the one passed to triangulateLoop.
            var outerLoop = IfcConnectedFaceSet.getLoopPoints(face, face.OuterLoop, context, ifcOptions, faceIndex, nodeOctree, edgeMap, vertices, edgeKeys, lstEdges, ref surfaceCurvature, ref outerVertices, ref nextIndex, ref plane, ref nature);
            face.DuplicateFace(true);
            // Fewer than three outer points cannot bound a triangle, so no mesh is made.
            if (outerLoop.Count < 3)
                return null;
            var innerLoops = new List<PointLoop>();
            // Inner loops reuse the same dictionaries and nextIndex, so vertices and edges shared
            // with the outer loop are not created twice.
            if (face.Loops.Count > 1)
            {
                foreach (BrepLoop loop in face.Loops)
                {
                    if (loop.LoopType != BrepLoopType.Outer)
                    {
                        var loopVertices = new List<TopologyVertex>();
                        var innerLoop = IfcConnectedFaceSet.getLoopPoints(face, loop, context, ifcOptions, faceIndex, nodeOctree, edgeMap, vertices, edgeKeys, lstEdges, ref surfaceCurvature, ref loopVertices, ref nextIndex, ref plane, ref nature);
                        innerLoops.Add(innerLoop);
                    }
                }
            }
            var faceSet = new IfcTessellatedFaceSet.Triangulator();
            var facePlane = Plane.Unset;
            // The triangulator and facePlane are local, so only the returned mesh leaves this
            // method.
            return IfcConnectedFaceSet.triangulateLoop(face, outerLoop, innerLoops, points, plane, ref faceSet, ref facePlane, ifcOptions, nature);
        }
        /// <summary>
        /// Tessellates the loops in the plane's 2D space, maps the result back, and appends it to
        /// msh. Vertices are welded through the shared octree, so neighbouring faces reuse indices.
        /// Faces whose centre lies farther than Spacing from the Brep are dropped. The appended faces
        /// are grouped into a single ngon.
        /// </summary>
        internal static bool TessellateLoops(Brep brep, Plane plane, IEnumerable<Point3d> points, List<Polyline> outer, ZenviNia.Geometry.NodeOctree nodeOctree, MeshingOptions options, List<Point3d> snapPoints, ref Mesh msh, ref string warnings)
        {
            // An invalid plane returns false before msh or the octree is touched.
            if (!plane.IsValid)
                return false;

            // Maps world coordinates into the plane's own coordinates. Z is then forced to 0, so
            // the tessellation runs on flat 2D loops.
            Transform t = Transform.ChangeBasis(Plane.WorldXY, plane);
            List<List<Point3d>> listOfOuterLoops = new List<List<Point3d>>();
            foreach (Polyline outline in outer)
            {
                Polyline outer_copy = new Polyline(outline);
                outer_copy.Transform(t);
                listOfOuterLoops.Add(outer_copy.ConvertAll(pt => new Point3d(pt.X, pt.Y, 0.0)).ToList());
            }
            List<Point3d> listOfPointsInFace = new List<Point3d>();
            if (points != null)
            {
                foreach (Point3d point in points)
                {
                    point.Transform(t);
                    listOfPointsInFace.Add(new Point3d(point.X, point.Y, 0.0));
                }
            }
            // This meshSpacing is options.Spacing, not the spacing MeshPlanarFaces used to split
            // the boundary. Here it serves as the cutoff for dropping faces.
            double meshSpacing = options.Spacing;
            // Tessellates in world XY, which after the basis change stands for the face plane. The
            // first loop is the largest, as sorted by MeshPlanarFaces.
            Mesh newMesh = Mesh.CreateFromTessellation(listOfPointsInFace, listOfOuterLoops, Plane.WorldXY, options.AllowNewVertices);

            // An empty tessellation adds a warning and returns false, with msh left unchanged.
            if (newMesh == null || newMesh.Faces.Count == 0)
            {
                warnings += StringResources.Get(185277);
                return false;
            }
            var rgpt = newMesh.Vertices.ToPoint3dArray();
            // The points are written back through the inverse mapping, from the plane to world XY.
            t = Transform.ChangeBasis(plane, Plane.WorldXY);
            newMesh.Vertices.Clear();
            foreach (Point3d p in rgpt)
            {
                p.Transform(t);
                newMesh.Vertices.Add(p);
            }
            // Triangles are merged into quads only when no snap points are given, using the angle
            // limit AngleLimit and ratio QuadRatio.
            if (snapPoints == null && options.ConvertToQuads)
                newMesh.Faces.ConvertTrianglesToQuads(options.AngleLimit, options.QuadRatio);
            newMesh.Faces.GetFaceCenter(0);
            // Only the first face normal is tested. When the angle calcAngleBetweenVectors reports
            // between it and the plane normal is above π/4, the whole new mesh is flipped so it
            // faces the same way as the plane.
            newMesh.Normals.ComputeNormals();
            Vector3f normal = newMesh.FaceNormals[0];
            if (BasicOpenNurbs.calcAngleBetweenVectors(plane.Normal, new Vector3d(normal.X, normal.Y, normal.Z)) > (Math.PI / 4))
                newMesh.Flip(true, true, true);
            // Maps each vertex index of the new mesh to its index in msh, after welding.
            List<int> ndxFrom3ToNew = new List<int>();
            var npts = newMesh.Vertices.ToPoint3dArray();
            for (int i = 0; i < npts.Length; i++)
            {
                var pt = npts[i];
                // Each vertex is moved to the nearest snap point by a linear scan. The list must
                // then hold at least one point, since snapPoints[0] is read without a check.
                if (snapPoints != null)
                {
                    Point3d ptA = snapPoints[0];
                    double dist = ptA.DistanceTo(pt), dist2;
                    foreach (Point3d pt3 in snapPoints.Skip(1))
                    {
                        dist2 = pt3.DistanceTo(pt);
                        if (dist2 < dist)
                        {
                            ptA = pt3;
                            dist = dist2;
                        }
                    }
                    pt = ptA;
                }

                // An existing octree node means an earlier face already added this point, so its
                // stored index is reused and no vertex is added.
                var node = nodeOctree.findPoint(pt);
                if (node == null)
                {
                    // The new index is read from mMaxIndex after addPoint, so this relies on
                    // addPoint raising mMaxIndex to the index just added. That index must also
                    // equal the new vertex's position in msh.Vertices, which holds when the octree
                    // and msh start out together, as they do in MeshPlanarFaces.
                    nodeOctree.addPoint(nodeOctree.mMaxIndex + 1, pt);
                    ndxFrom3ToNew.Add(nodeOctree.mMaxIndex);
                    msh.Vertices.Add(pt);
                }
                else
                {
                    ndxFrom3ToNew.Add(node.Item);
                }
            }
            List<int> ngon_face_list = new List<int>();
            Dictionary<int, int> ngon_vertex_list = new Dictionary<int, int>();
            for (int i = 0; i < newMesh.Faces.Count; i++)
            {
                var face = newMesh.Faces[i];
                // Drops faces whose centre lies more than Spacing from the Brep, for example a
                // face across a concave notch. With no Brep, every face is kept. The centre is the
                // mean of the face's corners as held in npts.
                if (brep != null)
                {
                    var faceCentroid = (npts[face.A] + npts[face.B] + npts[face.C]);
                    if (face.IsQuad) faceCentroid += npts[face.D];
                    faceCentroid = faceCentroid / (face.IsQuad ? 4 : 3);
                    var ptCP = brep.ClosestPoint(faceCentroid);
                    if (ptCP.DistanceTo(faceCentroid) > meshSpacing)
                        continue;
                }
                var vi = ndxFrom3ToNew[face.A];
                var vj = ndxFrom3ToNew[face.B];
                var vk = ndxFrom3ToNew[face.C];
                // Welding can map two corners of a face to the same vertex, and such a face would
                // collapse, so it is skipped.
                if (vi == vj || vi == vk || vj == vk) continue;
                // Used only as a set of vertex indices for the ngon; keys and values are the same.
                ngon_vertex_list[vi] = vi;
                ngon_vertex_list[vj] = vj;
                ngon_vertex_list[vk] = vk;
                if (face.IsQuad)
                {
                    var vl = ndxFrom3ToNew[face.D];
                    if (vi == vl || vj == vl || vk == vl) continue;
                    var faceID = msh.Faces.AddFace(vi, vj, vk, vl);
                    // AddFace returns -1 for a face the mesh rejects, and such a face stays out of
                    // the ngon.
                    if (faceID > -1)
                        ngon_face_list.Add(faceID);
                    ngon_vertex_list[vl] = vl;
                    continue;
                }
                var iFaceIndex = msh.Faces.AddFace(vi, vj, vk);
                if (iFaceIndex > -1)
                    ngon_face_list.Add(iFaceIndex);
            }
            // Groups every face added in this call into one ngon. An exception here is swallowed,
            // so the faces stay in msh without an ngon and the method still returns true.
            try
            {
                MeshNgon ngon = MeshNgon.Create(ngon_vertex_list.Keys.ToList(), ngon_face_list);
                msh.Ngons.AddNgon(ngon);
            }
            catch { }
            return true;
        }
        /// <summary>
        /// Meshes a patch of three or four edges with pipeRadius as the spacing. Three edges go
        /// straight to MeshTriangularPatch. Four edges are chained into the loop P0 to P3, and
        /// near-degenerate cases become triangles first: a very short edge, or two edges meeting
        /// almost tangent. The rest is meshed as a band of rows from Creg0 across to Creg2, with
        /// corner fans. Returns null for other edge counts or when the edges do not chain.
        /// </summary>
        internal static Mesh MeshPatch(Brep brep, double pipeRadius, double milkingThreshold)
        {
            if (brep.Edges.Count == 3)
                return MeshTriangularPatch(brep, brep.Edges[0].DuplicateCurve(), brep.Edges[1].DuplicateCurve(), brep.Edges[2].DuplicateCurve(), pipeRadius);
            // Only three- and four-edged patches are handled. Any other count gives null.
            if (brep.Edges.Count != 4)
                return null;
            var Creg0 = brep.Edges[0].DuplicateCurve();
            var Creg1 = brep.Edges[1].DuplicateCurve();
            var Creg2 = brep.Edges[2].DuplicateCurve();
            var Creg3 = brep.Edges[3].DuplicateCurve();
            var lengthOfA = Creg0.GetLength();
            var lengthOfB = Creg1.GetLength();
            var lengthOfC = Creg2.GetLength();
            var lengthOfD = Creg3.GetLength();
            // Endpoint matching distance, one third of pipeRadius, as in MeshTriangularPatch.
            var minLengthOfEdge = pipeRadius / 3.0;
            // An edge shorter than milkingThreshold is dropped and the patch is meshed as a
            // triangle from the other three edges. Only the first short edge found is dropped.
            if (lengthOfA < milkingThreshold)
                return MeshTriangularPatch(brep, Creg1, Creg2, Creg3, pipeRadius);

            if (lengthOfB < milkingThreshold)
                return MeshTriangularPatch(brep, Creg0, Creg2, Creg3, pipeRadius);

            if (lengthOfC < milkingThreshold)
                return MeshTriangularPatch(brep, Creg0, Creg1, Creg3, pipeRadius);

            if (lengthOfD < milkingThreshold)
                return MeshTriangularPatch(brep, Creg0, Creg1, Creg2, pipeRadius);
            // Swaps the longest edge into Creg0. A plain swap does not keep the cyclic order,
            // which is why the chaining below searches all the remaining curves for the next
            // corner.
            if (lengthOfA > lengthOfB)
            {
                if (lengthOfA > lengthOfC)
                {
                    if (!(lengthOfA > lengthOfD))
                    {
                        var save = Creg3;
                        Creg3 = Creg0;
                        Creg0 = save;
                    }
                }
                else if (lengthOfC > lengthOfD)
                {
                    var save = Creg2;
                    Creg2 = Creg0;
                    Creg0 = save;
                }
                else
                {
                    var save = Creg3;
                    Creg3 = Creg0;
                    Creg0 = save;
                }
            }
            else
            {
                if (lengthOfB > lengthOfC)
                {
                    if (lengthOfB > lengthOfD)
                    {
                        var save = Creg1;
                        Creg1 = Creg0;
                        Creg0 = save;
                    }
                    else if (lengthOfC > lengthOfD)
                    {
                        var save = Creg2;
                        Creg2 = Creg0;
                        Creg0 = save;
                    }
                    else
                    {
                        var save = Creg3;
                        Creg3 = Creg0;
                        Creg0 = save;
                    }
                }
                else
                {
                    if (lengthOfC > lengthOfD)
                    {
                        var save = Creg2;
                        Creg2 = Creg0;
                        Creg0 = save;
                    }
                    else
                    {
                        var save = Creg3;
                        Creg3 = Creg0;
                        Creg0 = save;
                    }
                }
            }

            // Makes Creg1 start where Creg0 ends, by reversing it or by swapping in Creg2 or
            // Creg3, reversed if needed. The loop then runs P0→P1→P2→P3→P0.
            Point3d P0 = Creg0.PointAtStart, P1 = Creg0.PointAtEnd, P2, P3;
            if (Creg1.PointAtStart.DistanceTo(P1) > minLengthOfEdge)
            {
                if (Creg1.PointAtEnd.DistanceTo(P1) < minLengthOfEdge)
                {
                    Creg1.Reverse();
                }
                else if (Creg2.PointAtStart.DistanceTo(P1) < minLengthOfEdge)
                {
                    var save = Creg2;
                    Creg2 = Creg1;
                    Creg1 = save;
                }
                else if (Creg2.PointAtEnd.DistanceTo(P1) < minLengthOfEdge)
                {
                    var save = Creg2;
                    Creg2 = Creg1;
                    Creg1 = save;
                    Creg1.Reverse();
                }
                else if (Creg3.PointAtStart.DistanceTo(P1) < minLengthOfEdge)
                {
                    var save = Creg3;
                    Creg3 = Creg1;
                    Creg1 = save;
                }
                else if (Creg3.PointAtEnd.DistanceTo(P1) < minLengthOfEdge)
                {
                    var save = Creg3;
                    Creg3 = Creg1;
                    Creg1 = save;
                    Creg1.Reverse();
                }
                else
                {
                    // No curve end meets P1 within tolerance, so the four edges do not chain and
                    // no mesh is made.
                    return null;
                }
            }
            P2 = Creg1.PointAtEnd;
            // Makes Creg2 start at P2 by reversing it or swapping with Creg3. Creg3 is then turned
            // to run from P3 back toward P0.
            if (Creg2.PointAtStart.DistanceTo(P2) > minLengthOfEdge)
            {
                if (Creg2.PointAtEnd.DistanceTo(P2) < minLengthOfEdge)
                {
                    Creg2.Reverse();
                }
                else if (Creg3.PointAtStart.DistanceTo(P2) < minLengthOfEdge)
                {
                    var save = Creg3;
                    Creg3 = Creg2;
                    Creg2 = save;
                }
                else if (Creg3.PointAtEnd.DistanceTo(P2) < minLengthOfEdge)
                {
                    var save = Creg3;
                    Creg3 = Creg2;
                    Creg2 = save;
                    Creg2.Reverse();
                }
                else
                {
                    return null;
                }
            }
            P3 = Creg2.PointAtEnd;
            if (Creg3.PointAtStart.DistanceTo(P3) > Creg3.PointAtEnd.DistanceTo(P3))
                Creg3.Reverse();

            // Twenty degrees in radians. Neighbouring edges whose tangents at the shared corner
            // differ by less than this are treated as one side.
            double th = Rhino.RhinoMath.ToRadians(20);
            // Joining two nearly tangent edges leaves three sides, and the first curve returned by
            // JoinCurves is taken as the joined edge. Corners are checked in order P1, P2, P3, P0
            // and only the first hit is merged.
            if (BasicOpenNurbs.calcAngleBetweenVectors((Creg0.TangentAt(Creg0.Domain.Max)), (Creg1.TangentAt(Creg1.Domain.Min))) < th)
            {
                Creg0 = Curve.JoinCurves(new List<Curve> { Creg0, Creg1 })[0];
                return MeshTriangularPatch(brep, Creg0, Creg2, Creg3, pipeRadius);
            }
            if (BasicOpenNurbs.calcAngleBetweenVectors((Creg1.TangentAt(Creg1.Domain.Max)), (Creg2.TangentAt(Creg2.Domain.Min))) < th)
            {
                Creg1 = Curve.JoinCurves(new List<Curve> { Creg1, Creg2 })[0];
                return MeshTriangularPatch(brep, Creg0, Creg1, Creg3, pipeRadius);
            }
            if (BasicOpenNurbs.calcAngleBetweenVectors((Creg2.TangentAt(Creg2.Domain.Max)), (Creg3.TangentAt(Creg3.Domain.Min))) < th)
            {
                Creg2 = Curve.JoinCurves(new List<Curve> { Creg2, Creg3 })[0];
                return MeshTriangularPatch(brep, Creg0, Creg1, Creg2, pipeRadius);
            }
            if (BasicOpenNurbs.calcAngleBetweenVectors((Creg3.TangentAt(Creg3.Domain.Max)), (Creg0.TangentAt(Creg0.Domain.Min))) < th)
            {
                Creg0 = Curve.JoinCurves(new List<Curve> { Creg3, Creg0 })[0];
                return MeshTriangularPatch(brep, Creg0, Creg1, Creg2, pipeRadius);
            }

            // Lengths are read again because the swaps and reversals above changed which curve
            // each variable holds.
            lengthOfA = Creg0.GetLength();
            lengthOfB = Creg1.GetLength();
            lengthOfC = Creg2.GetLength();
            lengthOfD = Creg3.GetLength();
            // Vertices 0 to 3 are the corners P0, P1, P2 and P3 in loop order. The rows refer to
            // corners by these indices.
            var face = new Mesh();
            face.Vertices.Add(P0);
            face.Vertices.Add(P1);
            face.Vertices.Add(P2);
            face.Vertices.Add(P3);
            Point3d[] A_ts = new Point3d[0];
            Point3d[] B_ts = new Point3d[0];
            Point3d[] C_ts = new Point3d[0];
            Point3d[] D_ts = new Point3d[0];
            Point3d[] ts = new Point3d[0];
            // Unlike in MeshTriangularPatch, an edge shorter than two spacings is not divided and its array stays
            // empty. Its upper bound is then -1.
            int count = (int)(lengthOfA / pipeRadius);
            // A count of 1 or less, as for length 3.9 with radius 2, leaves the array empty.
            // Length 7 with radius 2 gives count 3 and two interior points.
            if (count > 1)
                Creg0.DivideByCount(count, false, out A_ts);
            count = (int)(lengthOfC / pipeRadius);
            if (count > 1)
                Creg2.DivideByCount(count, false, out C_ts);
            count = (int)(lengthOfB / pipeRadius);
            if (count > 1)
                Creg1.DivideByCount(count, false, out B_ts);
            count = (int)(lengthOfD / pipeRadius);
            if (count > 1)
                Creg3.DivideByCount(count, false, out D_ts);
            int i;
            int n;
            int u = A_ts.GetUpperBound(0);
            int v = B_ts.GetUpperBound(0);
            int w = C_ts.GetUpperBound(0);
            int x = D_ts.GetUpperBound(0);
            // pRow2 holds the indices of B_ts, the points on Creg1, and pRow1 holds those of C_ts,
            // the points on Creg2. The numbers in the names do not match the curves.
            List<int> pRow0 = new List<int>(u + 1), pRow2 = new List<int>(v + 1), pRow1 = new List<int>(w + 1), pRow3 = new List<int>(x + 1);
            // Next vertex index, kept equal to face.Vertices.Count because every Add is matched by
            // ip++.
            int ip = 4;
            for (i = 0; i <= u; i++)
            {
                face.Vertices.Add(A_ts[i]);
                pRow0.Add(ip++);
            }
            for (i = 0; i <= v; i++)
            {
                face.Vertices.Add(B_ts[i]);
                pRow2.Add(ip++);
            }
            for (i = 0; i <= w; i++)
            {
                face.Vertices.Add(C_ts[i]);
                pRow1.Add(ip++);
            }
            for (i = 0; i <= x; i++)
            {
                face.Vertices.Add(D_ts[i]);
                pRow3.Add(ip++);
            }
            // These searches decide how the band meets each corner. startIndex and startIndex2
            // walk C_ts from the P3 end and the P2 end. forwardRegion and lastIndex walk A_ts from
            // the P0 end and the P1 end.
            double shortestDistance, shortestDistance2, distance;
            int j, startIndex = w, startIndex2 = 0, forwardRegion = 0;
            int lastIndex = u, reverseRegion = 0, lastIndexOnD = x, startIndexLastIndexD = 0;
            int nextIndices = v;
            // The baselines are the straight distances P0 to P3 and P1 to P2. A point on the
            // opposite edge that lies closer than its baseline shifts the pairing at that corner.
            shortestDistance = P0.DistanceTo(P3);
            shortestDistance2 = P1.DistanceTo(P2);
            // When the C point nearest P3 is closer to P0 than P3 is, P0 should link into C.
            // startIndex steps down while the distance to P0 keeps shrinking. Afterwards
            // startIndex+1 is the C point chosen for P0 and startIndex is the first C point left
            // for the band.
            if (startIndex >= 0)
            {
                distance = P0.DistanceTo(C_ts[startIndex]);
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                    startIndex = startIndex - 1;
                    if (startIndex > 0)
                    {
                        distance = P0.DistanceTo(C_ts[startIndex]);
                        while (distance < shortestDistance)
                        {
                            shortestDistance = distance;
                            startIndex--;
                            if (startIndex < 1)
                                break;
                            distance = P0.DistanceTo(C_ts[startIndex]);
                        }
                    }
                }
                else if (lastIndex > 0)
                {
                    // The mirror test: A points near P0 that lie closer to P3 than P0 does.
                    // Afterwards forwardRegion-1 is the A point joined to P3 and forwardRegion is
                    // the first A point left for the band.
                    distance = P3.DistanceTo(A_ts[forwardRegion]);
                    if (distance < shortestDistance)
                    {
                        forwardRegion = forwardRegion + 1;
                        shortestDistance = distance;
                        if (forwardRegion < lastIndex)
                        {
                            distance = P3.DistanceTo(A_ts[forwardRegion]);
                            while (distance < shortestDistance)
                            {
                                shortestDistance = distance;
                                forwardRegion++;
                                if (forwardRegion > u)
                                    break;
                                distance = P3.DistanceTo(A_ts[forwardRegion]);
                            }
                        }
                    }
                }
            }
            // The same search at the other end. lastIndex walks down A_ts toward P2, or failing
            // that startIndex2 walks up C_ts toward P1. Afterwards lastIndex+1, or startIndex2-1,
            // is the point joined to that corner.
            if (lastIndex >= 0)
            {
                distance = P2.DistanceTo(A_ts[lastIndex]);
                if (distance < shortestDistance2)
                {
                    lastIndex--;
                    shortestDistance2 = distance;
                    if (lastIndex > 0)
                    {
                        distance = P2.DistanceTo(A_ts[lastIndex]);
                        while (distance < shortestDistance2)
                        {
                            shortestDistance2 = distance;
                            lastIndex--;
                            if (lastIndex < 0)
                                break;
                            distance = P2.DistanceTo(A_ts[lastIndex]);
                        }
                    }
                }
                else if (startIndex >= 0)
                {
                    distance = P1.DistanceTo(C_ts[startIndex2]);
                    if (distance < shortestDistance2)
                    {
                        startIndex2++;
                        shortestDistance2 = distance;
                        if (startIndex2 < startIndex)
                        {
                            distance = P1.DistanceTo(C_ts[startIndex2]);
                            while (distance < shortestDistance2)
                            {
                                shortestDistance2 = distance;
                                startIndex2++;
                                if (startIndex2 > w)
                                    break;
                                distance = P1.DistanceTo(C_ts[startIndex2]);
                            }
                        }
                    }
                }
            }
            // Rows are built in order from the P0/P3 side to the P1/P2 side, and the stitching
            // loop joins each row to the one before it.
            List<List<int>> region = new List<List<int>>();
            List<int> r = new List<int>();
            // No shift at P0: the first row runs along Creg3 reversed, from corner 0 to corner 3.
            if (forwardRegion == 0 && startIndex == w)
            {
                r.Add(0);
                var reversedRow3 = new List<int>(pRow3.ToArray());
                reversedRow3.Reverse();
                r.AddRange(reversedRow3);
                r.Add(3);
                region.Add(r);
            }
            else if (forwardRegion == 0)
            {
                // P0 was joined to a C point. The corner between Creg3 and the part of C beyond
                // that point is filled with rows from D points to C points, each inserted at the
                // front so the list runs from P3 toward P0.
                int j3;
                if (w == startIndex + 1)
                {
                    r.Add(0);
                    var reversedRow3 = new List<int>(pRow3.ToArray());
                    reversedRow3.Reverse();
                    r.AddRange(reversedRow3);
                    r.Add(3);
                    region.Add(r);
                }
                else
                {
                    // Starts two past startIndex because startIndex+1 is taken by the row from P0.
                    // D_ts[x] is the D point nearest P0, since Creg3 runs from P3 to P0.
                    j3 = Math.Min(w, startIndex + 2);
                    j = lastIndexOnD;
                    while (j3 <= w && j >= 0)
                    {
                        r = new List<int>();
                        r.Add(pRow3[j]);
                        var ln = new LineCurve(D_ts[j], C_ts[j3]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow1[j3]);
                        region.Insert(0, r);
                        j3++;
                        j--;
                    }
                    while (j >= 0)
                    {
                        r = new List<int>();
                        r.Add(pRow3[j]);
                        var ln = new LineCurve(D_ts[j], C_ts[w]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow1[w]);
                        region.Insert(0, r);
                        j--;
                    }
                    for (; j3 <= w; j3++)
                    {
                        r = new List<int>();
                        r.Add(pRow3[0]);
                        var ln = new LineCurve(D_ts[0], C_ts[j3]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow1[j3]);
                        region.Insert(0, r);
                    }
                    // The lone corner 3 is put in front of the whole fan, so stitching starts with
                    // triangles around P3.
                    r = new List<int>();
                    r.Add(3);
                    region.Insert(0, r);
                }
                // Row from P0 to its chosen C point. It follows the corner fan and starts the
                // band.
                r = new List<int>();
                r.Add(0);
                var ln1 = new LineCurve(P0, C_ts[startIndex + 1]);
                count = (int)(ln1.GetLength() / pipeRadius);
                if (count > 1)
                {
                    ln1.DivideByCount(count, false, out ts);
                    n = ts.GetUpperBound(0);
                    for (i = 0; i <= n; i++)
                    {
                        face.Vertices.Add(brep.ClosestPoint(ts[i]));
                        r.Add(ip++);
                    }
                }
                r.Add(pRow1[startIndex + 1]);
                region.Add(r);
            }
            else
            {
                // Only the first A point was joined to P3, so the first row is still Creg3
                // reversed, from corner 0 to corner 3.
                if (forwardRegion == 1)
                {
                    r.Add(0);
                    var reversedRow3 = new List<int>(pRow3.ToArray());
                    reversedRow3.Reverse();
                    r.AddRange(reversedRow3);
                    r.Add(3);
                    region.Add(r);
                }
                else
                {
                    // Mirror of the P3 case: rows from the A points before forwardRegion-1 to D
                    // points, starting at D_ts[0] near P3, each inserted at the front, with the
                    // lone corner 0 put first.
                    int j2 = Math.Max(forwardRegion - 2, 0);
                    int j3 = startIndexLastIndexD;
                    while (j2 >= 0 && j3 <= lastIndexOnD)
                    {
                        r = new List<int>();
                        r.Add(pRow0[j2]);
                        var ln1 = new LineCurve(A_ts[j2], D_ts[j3]);
                        count = (int)(ln1.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln1.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow3[j3]);
                        region.Insert(0, r);
                        j2--;
                        j3++;
                    }
                    while (j2 >= 0)
                    {
                        r = new List<int>();
                        r.Add(pRow0[j2]);
                        var ln1 = new LineCurve(A_ts[j2], D_ts[lastIndexOnD]);
                        count = (int)(ln1.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln1.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow3[lastIndexOnD]);
                        region.Insert(0, r);
                        j2--;
                    }
                    for (; j3 <= lastIndexOnD; j3++)
                    {
                        r = new List<int>();
                        r.Add(pRow0[0]);
                        var ln1 = new LineCurve(A_ts[0], D_ts[j3]);
                        count = (int)(ln1.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln1.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow3[j3]);
                        region.Insert(0, r);
                    }
                    r = new List<int>();
                    r.Add(0);
                    region.Insert(0, r);
                }
                // Row from the A point chosen for P3 to corner 3. It follows the corner fan and
                // starts the band.
                r = new List<int>();
                r.Add(pRow0[forwardRegion - 1]);
                var ln2 = new LineCurve(A_ts[forwardRegion - 1], P3);
                count = (int)(ln2.GetLength() / pipeRadius);
                if (count > 1)
                {
                    ln2.DivideByCount(count, false, out ts);
                    n = ts.GetUpperBound(0);
                    for (i = 0; i <= n; i++)
                    {
                        face.Vertices.Add(brep.ClosestPoint(ts[i]));
                        r.Add(ip++);
                    }
                }
                r.Add(3);
                region.Add(r);
            }
            // Main band: A points from the P0 side are paired with C points from the P3 side. With
            // five points on each edge and no shifts, the rows are A0–C4, A1–C3, A2–C2, A3–C1 and
            // A4–C0.
            while (forwardRegion <= lastIndex && startIndex >= startIndex2)
            {
                r = new List<int>();
                r.Add(pRow0[forwardRegion]);
                var ln3 = new LineCurve(A_ts[forwardRegion], C_ts[startIndex]);
                count = (int)(ln3.GetLength() / pipeRadius);
                if (count > 1)
                {
                    ln3.DivideByCount(count, false, out ts);
                    n = ts.GetUpperBound(0);
                    for (i = 0; i <= n; i++)
                    {
                        face.Vertices.Add(brep.ClosestPoint(ts[i]));
                        r.Add(ip++);
                    }
                }
                r.Add(pRow1[startIndex]);
                region.Add(r);
                forwardRegion++;
                startIndex--;
            }
            // When one side of the band runs out first, the leftover points on the other side are
            // paired with the last point of the shorter side.
            if (C_ts.Length != 0)
            {
                while (forwardRegion <= lastIndex)
                {
                    r = new List<int>();
                    r.Add(pRow0[forwardRegion]);
                    var ln = new LineCurve(A_ts[forwardRegion], C_ts[startIndex2]);
                    count = (int)(ln.GetLength() / pipeRadius);
                    if (count > 1)
                    {
                        ln.DivideByCount(count, false, out ts);
                        n = ts.GetUpperBound(0);
                        for (i = 0; i <= n; i++)
                        {
                            face.Vertices.Add(brep.ClosestPoint(ts[i]));
                            r.Add(ip++);
                        }
                    }
                    r.Add(pRow1[startIndex2]);
                    region.Add(r);
                    forwardRegion++;
                }
                while (startIndex >= startIndex2)
                {
                    r = new List<int>();
                    r.Add(pRow0[lastIndex]);
                    var ln = new LineCurve(A_ts[lastIndex], C_ts[startIndex]);
                    count = (int)(ln.GetLength() / pipeRadius);
                    if (count > 1)
                    {
                        ln.DivideByCount(count, false, out ts);
                        n = ts.GetUpperBound(0);
                        for (i = 0; i <= n; i++)
                        {
                            face.Vertices.Add(brep.ClosestPoint(ts[i]));
                            r.Add(ip++);
                        }
                    }
                    r.Add(pRow1[startIndex]);
                    region.Add(r);
                    startIndex--;
                }
            }
            r = new List<int>();
            // No shift at P1 or P2: the last row runs along Creg1 from corner 1 to corner 2.
            if (startIndex2 == 0 && lastIndex == u)
            {
                r.Add(1);
                r.AddRange(pRow2);
                r.Add(2);
                region.Add(r);
            }
            else if (startIndex2 == 0)
            {
                r = new List<int>();
                // P2 was joined to an A point. This row ends at corner 2 and the rest of A,
                // together with Creg1, fills the P1 corner.
                r.Add(pRow0[lastIndex + 1]);
                var ln6 = new LineCurve(A_ts[lastIndex + 1], P2);
                count = (int)(ln6.GetLength() / pipeRadius);
                if (count > 1)
                {
                    ln6.DivideByCount(count, false, out ts);
                    n = ts.GetUpperBound(0);
                    for (i = 0; i <= n; i++)
                    {
                        face.Vertices.Add(brep.ClosestPoint(ts[i]));
                        r.Add(ip++);
                    }
                }
                r.Add(2);
                region.Add(r);
                if (lastIndex + 1 == u)
                {
                    r = new List<int>();
                    r.Add(1);
                    r.AddRange(pRow2);
                    r.Add(2);
                    region.Add(r);
                }
                else
                {
                    // Pairs the A points past lastIndex+1 with B points counted down from the P2
                    // end, since Creg1 runs from P1 to P2. Leftovers on either side fan to the
                    // last point of the other. The lone corner 1 closes the list.
                    var lastIndex3 = Math.Min(lastIndex + 2, u);
                    var nextIndices2 = nextIndices;
                    while (lastIndex3 <= u && nextIndices2 >= 0)
                    {
                        r = new List<int>();
                        r.Add(pRow0[lastIndex3]);
                        var ln1 = new LineCurve(A_ts[lastIndex3], B_ts[nextIndices2]);
                        count = (int)(ln1.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln1.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow2[nextIndices2]);
                        region.Add(r);
                        lastIndex3++;
                        nextIndices2--;
                    }
                    while (lastIndex3 <= u)
                    {
                        r = new List<int>();
                        r.Add(pRow0[lastIndex3]);
                        var ln = new LineCurve(A_ts[lastIndex3], B_ts[0]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow2[0]);
                        region.Add(r);
                        lastIndex3++;
                    }
                    for (; nextIndices2 >= 0; nextIndices2--)
                    {
                        r = new List<int>();
                        r.Add(pRow0[u]);
                        var ln = new LineCurve(A_ts[u], B_ts[nextIndices2]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow2[nextIndices2]);
                        region.Add(r);
                    }
                    r = new List<int>();
                    r.Add(1);
                    region.Add(r);
                }
            }
            else
            {
                // P1 was joined to a C point. This row starts at corner 1, and the points of Creg1
                // are then paired with the C points below startIndex2-1.
                r = new List<int>();
                r.Add(1);
                var ln4 = new LineCurve(P1, C_ts[startIndex2 - 1]);
                count = (int)(ln4.GetLength() / pipeRadius);
                if (count > 1)
                {
                    ln4.DivideByCount(count, false, out ts);
                    n = ts.GetUpperBound(0);
                    for (i = 0; i <= n; i++)
                    {
                        face.Vertices.Add(brep.ClosestPoint(ts[i]));
                        r.Add(ip++);
                    }
                }
                r.Add(pRow1[startIndex2 - 1]);
                region.Add(r);
                if (startIndex2 == 1)
                {
                    r = new List<int>();
                    r.Add(1);
                    r.AddRange(pRow2);
                    r.Add(2);
                    region.Add(r);
                }
                else
                {
                    // reverseRegion is still 0 here, so the B points are taken from the P1 end.
                    // The lone corner 2 closes the list.
                    var k2 = reverseRegion;
                    var lastIndex2 = Math.Max(startIndex2 - 2, 0);
                    while (k2 <= nextIndices && lastIndex2 >= 0)
                    {
                        r = new List<int>();
                        r.Add(pRow2[k2]);
                        var ln5 = new LineCurve(B_ts[k2], C_ts[lastIndex2]);
                        count = (int)(ln5.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln5.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow1[lastIndex2]);
                        region.Add(r);
                        k2++;
                        lastIndex2--;
                    }
                    while (k2 <= nextIndices)
                    {
                        r = new List<int>();
                        r.Add(pRow2[k2]);
                        var ln = new LineCurve(B_ts[k2], C_ts[0]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow1[0]);
                        region.Add(r);
                        k2++;
                    }
                    for (; lastIndex2 >= 0; lastIndex2--)
                    {
                        r = new List<int>();
                        r.Add(pRow2[nextIndices]);
                        var ln = new LineCurve(B_ts[nextIndices], C_ts[lastIndex2]);
                        count = (int)(ln.GetLength() / pipeRadius);
                        if (count > 1)
                        {
                            ln.DivideByCount(count, false, out ts);
                            n = ts.GetUpperBound(0);
                            for (i = 0; i <= n; i++)
                            {
                                face.Vertices.Add(brep.ClosestPoint(ts[i]));
                                r.Add(ip++);
                            }
                        }
                        r.Add(pRow1[lastIndex2]);
                        region.Add(r);
                    }
                    r = new List<int>();
                    r.Add(2);
                    region.Add(r);
                }
            }
            // Same stitching as in MeshTriangularPatch, plus handling for rows that share a corner
            // index at the start or the end. Those rows occur where two fan rows meet at P0, P1,
            // P2 or P3.
            for (i = 1; i < region.Count; i++)
            {
                var lastTessellation = region[i - 1];
                var thisTessellation = region[i];
                int j1 = 1;
                int j2 = 1;
                if (lastTessellation.Count - thisTessellation.Count >= 2)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1], thisTessellation[j2 - 1]);
                    j1++;
                }
                else if (thisTessellation.Count - lastTessellation.Count >= 2)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], thisTessellation[j2 - 1], thisTessellation[j2]);
                    j2++;
                }
                else if (lastTessellation[0] == thisTessellation[0])
                {
                    // Both rows start at the same corner vertex, so the first cell is a triangle
                    // from that corner. When both rows have only two entries, that triangle is the
                    // whole cell.
                    face.Faces.AddFace(lastTessellation[0], lastTessellation[j1++], thisTessellation[j2++]);
                    if (lastTessellation.Count == 2 && thisTessellation.Count == 2)
                        continue;
                }
                // Quads run up to the next-to-last points, so the last cell can be checked for a
                // shared end vertex below.
                while (j1 < lastTessellation.Count - 1 && j2 < thisTessellation.Count - 1)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1], thisTessellation[j2], thisTessellation[j2 - 1]);
                    j1++;
                    j2++;
                }
                if (j1 < lastTessellation.Count && j2 < thisTessellation.Count)
                {
                    // The rows end on the same vertex, so the last cell is a triangle instead of a
                    // quad, which would repeat a corner.
                    if (lastTessellation[j1] == thisTessellation[j2])
                    {
                        face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1++], thisTessellation[j2 - 1]);
                        j2++;
                    }
                    else
                    {
                        face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1++], thisTessellation[j2], thisTessellation[j2 - 1]);
                        j2++;
                    }
                }
                // Leftover points on either row are fanned to the last vertex reached on the other
                // row.
                while (j1 < lastTessellation.Count)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], lastTessellation[j1], thisTessellation[j2 - 1]);
                    j1++;
                }
                while (j2 < thisTessellation.Count)
                {
                    face.Faces.AddFace(lastTessellation[j1 - 1], thisTessellation[j2], thisTessellation[j2 - 1]);
                    j2++;
                }
            }
            return face;
        }
        /// <summary>
        /// Converts a mesh into a Brep in three steps. First it tries a loft between two planar,
        /// closed, matching naked-edge loops, as for a tube. If that fails and bSplitKinks is set,
        /// it tries planar outlines merged by MergeCoplanarFaces. As a last resort it builds one Brep per face and
        /// joins them.
        /// </summary>
        internal static Brep MeshToBrep(Mesh mshToConvert, bool bSplitKinks, bool as_quads, double toler, double sharedEdgeLength)
        {
            // All later steps work on a copy, so the caller's mesh is never changed, including by
            // MergeCoplanarFaces.
            Mesh mesh = mshToConvert.DuplicateMesh();
            Polyline[] naked_edges = mesh.GetNakedEdges();
            if (naked_edges != null)
            {
                if (naked_edges.Length == 2)
                {
                    var pl1 = naked_edges[0];
                    var pl2 = naked_edges[1];

                    var plane0 = Plane.Unset;
                    var plane1 = Plane.Unset;
                    if (new PolylineCurve(pl1).TryGetPlane(out plane0, toler) && new PolylineCurve(pl2).TryGetPlane(out plane1, toler))
                    {
                        // Each naked-edge loop is flattened onto the plane fitted to it, which
                        // removes small deviations before the planarity test and the curve
                        // fitting.
                        pl1.Transform(Transform.PlanarProjection(plane0));
                        pl2.Transform(Transform.PlanarProjection(plane1));
                        // The count test demands that every mesh vertex lies on one of the two
                        // loops, each closed polyline counting its start point twice. A tube with
                        // two rings of 8 vertices has loops of 9 points each, and 9+9 equals 16+2.
                        if (pl1.Count > 5 && pl1.Count == pl2.Count && pl1.IsClosed && pl2.IsClosed
                          && new PolylineCurve(pl1).IsPlanar(toler) && new PolylineCurve(pl2).IsPlanar(toler)
                          && pl1.Count + pl2.Count == mshToConvert.Vertices.Count + 2)
                        {
                            // A loop that fits an arc is lofted as an exact arc. Otherwise SubdividePolyline is
                            // used to build the curve.
                            Arc a1 = CurvePolylineTools.ArcFromPolyline(pl1, toler), a2 = CurvePolylineTools.ArcFromPolyline(pl2, toler);
                            Curve c1 = null, c2 = null;
                            if (a1.IsValid)
                                c1 = new ArcCurve(a1);
                            else
                                c1 = CurvePolylineTools.SubdividePolyline(pl1, sharedEdgeLength);
                            if (a2.IsValid)
                                c2 = new ArcCurve(a2);
                            else
                                c2 = CurvePolylineTools.SubdividePolyline(pl2, sharedEdgeLength);
                            // The loft is closed only when the mesh is closed. Any result other
                            // than exactly one Brep falls through to the next strategy.
                            var output = Brep.CreateFromLoft(new List<Curve>() { c1, c2 }, Point3d.Unset, Point3d.Unset, LoftType.Tight, mshToConvert.IsClosed);
                            if (output != null && output.Length == 1)
                                return output[0];
                        }
                    }
                }
            }
            if (bSplitKinks)
            {
                // MergeCoplanarFaces changes the mesh it is given, which is why it receives the duplicate and not
                // mshToConvert.
                var lsCrvs = MergeCoplanarFaces(mesh, true, toler, toler);
                // Collects one or more planar Breps per merged face group, each outer polyline
                // with the holes grouped under it.
                List<Brep> list_brep = new List<Brep>();
                if (lsCrvs != null)
                {
                    // If there were kinks, make Breps from each resulting curve
                    foreach (var outer in lsCrvs)
                    {
                        // Each group gives planar Breps with the shorter loops as holes. A group
                        // that yields none is skipped.
                        var breps = Brep.CreatePlanarBreps(outer.ConvertAll((p) => new PolylineCurve(p)));
                        if (breps != null)
                            list_brep.AddRange(breps);
                    }
                    // Join the Breps back together to create a polysurface
                    var joined_breps = Brep.JoinBreps(list_brep, toler);
                    // Convert to a single brep if possible
                    if (joined_breps != null && joined_breps.Length > 0)
                    {
                        // More than one joined piece is merged into a single Brep. A null result
                        // falls through to the per-face fallback.
                        var b = joined_breps.Length == 1 ? joined_breps[0] : Brep.MergeBreps(joined_breps, toler);
                        if (b != null)
                            return b;
                    }
                }
            }

            List<Brep> listOfBreps = new List<Brep>();
            // Last resort: one corner-point Brep per face, joined afterwards.
            for (int i = 0; i < mesh.Faces.Count; i++)
            {
                MeshFace face = mesh.Faces[i];
                Point3f pt0 = mesh.Vertices[face.A];
                Point3f pt1 = mesh.Vertices[face.B];
                Point3f pt2 = mesh.Vertices[face.C];
                if (face.IsTriangle)
                {
                    listOfBreps.Add(Brep.CreateFromCornerPoints(pt0, pt1, pt2, toler));
                    continue;
                }
                else
                {
                    Point3f pt3 = mesh.Vertices[face.D];

                    if (as_quads)
                    {
                        Point3d tempPT = Point3d.Origin;
                        Plane plane = new Plane(pt0, pt1, pt2);
                        // With as_quads set, a quad whose fourth corner lies more than toler off
                        // the plane of the first three is split into the triangles A-B-C and
                        // C-D-A. Otherwise a four-corner Brep is made.
                        if (plane.IsValid && plane.RemapToPlaneSpace(new Point3d(pt3.X, pt3.Y, pt3.Z), out tempPT) && Math.Abs(tempPT.Z) > toler)
                        {
                            listOfBreps.Add(Brep.CreateFromCornerPoints(pt0, pt1, pt2, toler));
                            listOfBreps.Add(Brep.CreateFromCornerPoints(pt2, pt3, pt0, toler));
                        }
                        else
                            listOfBreps.Add(Brep.CreateFromCornerPoints(pt0, pt1, pt2, pt3, toler));
                    }
                    else
                        listOfBreps.Add(Brep.CreateFromCornerPoints(pt0, pt1, pt2, pt3, toler));
                    continue;
                }
            }
            // Joined pieces are returned as one Brep, merged when there is more than one. Null
            // comes back when joining fails.
            Brep[] joinedBreps = Brep.JoinBreps(listOfBreps, toler);
            if (joinedBreps != null)
            {
                if (joinedBreps.Length == 1)
                    return joinedBreps[0];
                return Brep.MergeBreps(joinedBreps, toler);
            }
            return null;

        }
        /// <summary>
        /// Records the vertices and edges of each face and which faces share each edge, then hands
        /// everything to MergeFacesAlongEdges to group coplanar neighbours into outlines.
        /// Non-planar quads are split into triangles when createNgons is set; otherwise they are
        /// kept out of any merge. The mesh passed in is changed. Returns null when an edge is used
        /// by more than two faces.
        /// </summary>
        internal static List<List<Polyline>> MergeCoplanarFaces(Mesh mshKink, bool createNgons, double toler, double vertextoler)
        {
            // Setup our storage classes
            List<Plane> planes = new List<Plane>(mshKink.Faces.Count);
            // Parallel per-face lists, indexed by face number: list_three_face_index holds vertex
            // indices and list_three_face_map holds edge indices.
            var list_three_face_index = new List<List<int>>();
            var list_three_face_map = new List<HashSet<int>>();
            var list_vertices_three = mshKink.Vertices.ToPoint3dArray().ToList();
            // Setup an Edge Dictionary, this will allow us to find edge mates
            var edge_dictionary = new Dictionary<string, FaceEdgeInfo>();
            // Setup a storage class for our edges
            var one_pass_edge_list = new List<FaceEdge>();
            var list_check_for_flips = new List<Tuple<int, int, int>>();

            // Loop through each face of our mesh
            for (int pass = 0; pass < mshKink.Faces.Count; pass++)
            {
                MeshFace face = mshKink.Faces[pass];
                Point3d pt0 = (Point3d)mshKink.Vertices[face.A];
                Point3d pt1 = (Point3d)mshKink.Vertices[face.B];
                Point3d pt2 = (Point3d)mshKink.Vertices[face.C];

                // Plane through the first three corners. It serves as the face's plane in every
                // coplanarity test.
                Plane p = new Plane(pt0, pt1, pt2);
                if (face.IsQuad)
                {
                    Point3d pt3 = (Point3d)mshKink.Vertices[face.D];
                    Point3d tempPT = Point3d.Unset;

                    // The fourth corner lies more than vertextoler off the plane, so the quad is
                    // not planar. With createNgons it is cut in the mesh into A-B-C plus a queued
                    // C-D-A. Without it the plane becomes Unset and the face is never merged.
                    if (p.RemapToPlaneSpace(pt3, out tempPT) && Math.Abs(tempPT.Z) > vertextoler)
                    {
                        if (createNgons)
                        {
                            mshKink.Faces.SetFace(pass, face.A, face.B, face.C);
                            list_check_for_flips.Add(new Tuple<int, int, int>(face.C, face.D, face.A));
                        }
                        else
                            p = Plane.Unset;
                    }
                }
                // Storage class for all of our planes
                planes.Add(p);
            }
            // The extra triangles are added after the first pass so that the earlier face numbers
            // stay fixed. Their planes are appended in the same order, which keeps planes[i]
            // matched to face i.
            foreach (var tri in list_check_for_flips)
            {
                mshKink.Faces.AddFace(new MeshFace(tri.Item1, tri.Item2, tri.Item3));
                planes.Add(new Plane(mshKink.Vertices[tri.Item1], mshKink.Vertices[tri.Item2], mshKink.Vertices[tri.Item3]));
            }

            // Loop through our mesh looking for edges, we only need to keep the
            // first 2 that we check, once a third has been found no more checks are required.
            for (int pass = 0; pass < mshKink.Faces.Count; pass++)
            {
                MeshFace face = mshKink.Faces[pass];

                // The vertex list of the face, with D added below for quads. It is used later to
                // test which vertices lie on a neighbour's plane.
                List<int> face_vert_list = new List<int> { face.A, face.B, face.C };

                // Create a face edge
                var faceEdge = new FaceEdge(face.A, face.B);
                // Create a key
                var key = faceEdge.Key;
                // Create a storage class for edges on this face
                var face_edge_list = new HashSet<int>();

                // Test to see if there is already a mate for the edge
                FaceEdgeInfo faceEdgeInfo;
                if (edge_dictionary.TryGetValue(key, out faceEdgeInfo))
                {
                    // Debug check, if this count is ever greater than 1 then this method fails.
                    if (faceEdgeInfo.Faces.Count > 1)
                        return null;
                    // FaceEdgeInfo is a struct, but Faces is a reference to a list, so adding to the copy
                    // read from the dictionary also updates the stored entry.
                    faceEdgeInfo.Faces.Add(pass);
                    // HashSet of edge indices, which MergeFacesAlongEdges later edits as the set
                    // of boundary edges of a merged face.
                    face_edge_list.Add(faceEdgeInfo.Index);
                }
                else
                {
                    // Add our new edge to the dictionary and setup its placeholder in our 3D storage structure
                    // As we have a length we can now also assign it to our storage class made just for edges
                    edge_dictionary.Add(key, new FaceEdgeInfo(list_vertices_three[face.A].DistanceTo(list_vertices_three[face.B]), one_pass_edge_list.Count, pass));
                    // A new edge gets the next position in one_pass_edge_list. The FaceEdgeInfo's
                    // Index and the face's edge set both refer to it by that number.
                    face_edge_list.Add(one_pass_edge_list.Count);
                    one_pass_edge_list.Add(faceEdge);
                }

                // Repeat the above for edge 2
                faceEdge = new FaceEdge(face.B, face.C);
                key = faceEdge.Key;
                // The second edge goes through the same lookup as the first, and so do the
                // remaining edges.
                if (edge_dictionary.ContainsKey(key))
                {
                    var edgeInfo = edge_dictionary[key];
                    if (edgeInfo.Faces.Count > 1)
                        return null;
                    edgeInfo.Faces.Add(pass);
                    face_edge_list.Add(edgeInfo.Index);
                }
                else
                {
                    edge_dictionary.Add(key, new FaceEdgeInfo(list_vertices_three[face.B].DistanceTo(list_vertices_three[face.C]), one_pass_edge_list.Count, pass));
                    face_edge_list.Add(one_pass_edge_list.Count);
                    one_pass_edge_list.Add(faceEdge);
                }

                // Repeat for edges if we are on a triangular face, jump ahead for quad faces
                if (face.IsTriangle)
                {
                    faceEdge = new FaceEdge(face.C, face.A);
                    key = faceEdge.Key;
                    if (edge_dictionary.ContainsKey(key))
                    {
                        var edgeInfo = edge_dictionary[key];
                        if (edgeInfo.Faces.Count > 1)
                            return null;
                        edgeInfo.Faces.Add(pass);
                        face_edge_list.Add(edgeInfo.Index);
                    }
                    else
                    {
                        edge_dictionary.Add(key, new FaceEdgeInfo(list_vertices_three[face.A].DistanceTo(list_vertices_three[face.C]), one_pass_edge_list.Count, pass));
                        face_edge_list.Add(one_pass_edge_list.Count);
                        one_pass_edge_list.Add(faceEdge);
                    }
                }
                else
                {
                    // A quad's remaining edges are C-D and D-A, so all four sides are recorded.
                    faceEdge = new FaceEdge(face.C, face.D);
                    key = faceEdge.Key;
                    if (edge_dictionary.ContainsKey(key))
                    {
                        var edgeInfo = edge_dictionary[key];
                        if (edgeInfo.Faces.Count > 1)
                            return null;
                        edgeInfo.Faces.Add(pass);
                        face_edge_list.Add(edgeInfo.Index);
                    }
                    else
                    {
                        edge_dictionary.Add(key, new FaceEdgeInfo(list_vertices_three[face.D].DistanceTo(list_vertices_three[face.C]), one_pass_edge_list.Count, pass));
                        face_edge_list.Add(one_pass_edge_list.Count);
                        one_pass_edge_list.Add(faceEdge);
                    }

                    faceEdge = new FaceEdge(face.A, face.D);
                    key = faceEdge.Key;
                    if (edge_dictionary.ContainsKey(key))
                    {
                        var edgeInfo = edge_dictionary[key];
                        if (edgeInfo.Faces.Count > 1)
                            return null;
                        edgeInfo.Faces.Add(pass);
                        face_edge_list.Add(edgeInfo.Index);
                    }
                    else
                    {
                        edge_dictionary.Add(key, new FaceEdgeInfo(list_vertices_three[face.D].DistanceTo(list_vertices_three[face.A]), one_pass_edge_list.Count, pass));
                        face_edge_list.Add(one_pass_edge_list.Count);
                        one_pass_edge_list.Add(faceEdge);
                    }
                    face_vert_list.Add(face.D);
                }

                // Add the face so that we can check the plane later
                list_three_face_map.Add(face_edge_list);
                list_three_face_index.Add(face_vert_list);
            }


            // The empty skip set means no edge or face is excluded. The bounding box sizes the
            // octree that snaps vertices.
            return MergeFacesAlongEdges(edge_dictionary, list_vertices_three, one_pass_edge_list, list_three_face_index,
              list_three_face_map, planes, new HashSet<int>(), mshKink.GetBoundingBox(false), toler, vertextoler);
        }
        /// <summary>
        /// Returns the quad remesh only when it has fewer faces than the input. A failed remesh, or
        /// one that is not smaller, gives null.
        /// </summary>
        internal static Mesh QuadRemeshIfFewerFaces(Mesh msh, QuadRemeshParameters quadRemeshParameters)
        {
            Mesh mshQuad;
            // Fills in missing normals on the caller's mesh itself before remeshing.
            if (msh.Normals.Count == 0)
                msh.Normals.ComputeNormals();
            mshQuad = msh.QuadRemesh(quadRemeshParameters);
            if (mshQuad != null)
            {
                if (mshQuad.Faces.Count < msh.Faces.Count)
                    return mshQuad;
            }
            return null;
        }
        /// <summary>
        /// Merges faces across shared edges when a neighbour's vertices lie on a face's plane,
        /// longest edges first. Each merged group keeps the edges used by only one of its faces,
        /// and these are joined into outline polylines. Returns null when nothing merged or an
        /// outline cannot be built.
        /// </summary>
        internal static List<List<Polyline>> MergeFacesAlongEdges(Dictionary<string, FaceEdgeInfo> edge_dictionary,
          List<Point3d> list_vertices_three, List<FaceEdge> one_pass_edge_list, List<List<int>> list_three_face_index,
          List<HashSet<int>> list_three_face_map, List<Plane> list_planes, HashSet<int> planes_skip, BoundingBox bb, double toler, double vertextoler)
        {
            bool did_stitch = false;
            // indice[f] is the group face f belongs to. A merge points every member of the
            // absorbed group to the survivor, so the lookup is always a single step.
            List<int> indice = new List<int>(list_planes.Count);
            // Each face starts out pointing at itself
            for (int i = 0; i < list_planes.Count; i++)
                indice.Add(i);
            // Look for any pair of faces that are adjacent & coplanar, then merge their faces into one
            var sorted_list = edge_dictionary.ToList().OrderByDescending(kv => kv.Value.Distance).ToList().ConvertAll((p) => new Tuple<int, List<int>>(p.Value.Index, p.Value.Faces));

            // Edges are taken in descending length order, so wide coplanar regions grow through
            // their long shared edges first.
            for (int x = 0; x < sorted_list.Count; x++)
            {
                // The position of our edge in 3D spaces data structure
                var edge_index = sorted_list[x].Item1;
                FaceEdge edge = one_pass_edge_list[edge_index];
                int v1 = edge.V1, v2 = edge.V2;
                if (planes_skip.Contains(v1) || planes_skip.Contains(v2))
                    continue;
                // List of faces that use this edge
                var tri_index_list = sorted_list[x].Item2;

                // Only edges shared by exactly 2 faces are merged
                if (tri_index_list.Count == 2)
                {
                    // You should never see this error, something is wrong if you do
                    if (tri_index_list[0] >= indice.Count || tri_index_list[1] >= indice.Count)
                        return null;
                    // Are our 2 triangles really separate? Or pointing at the same thing
                    var index_of_0 = indice[tri_index_list[0]];
                    var index_of_1 = indice[tri_index_list[1]];
                    // Both faces already belong to the same group, so the edge now lies inside
                    // that group. It is removed from the group's boundary set without a plane
                    // test.
                    if (index_of_0 == index_of_1)
                    {
                        list_three_face_map[index_of_0].Remove(edge_index);
                        continue;
                    }


                    var plane_of_0 = list_planes[index_of_0];
                    // A face with an Unset plane, such as a non-planar quad kept whole, is never
                    // merged.
                    if (!plane_of_0.IsValid) continue;

                    var plane_of_1 = list_planes[index_of_1];
                    if (!plane_of_1.IsValid) continue;

                    // A surviving group keeps only its representative face's vertex list and
                    // plane, so every later test checks against that one face.
                    var v0 = list_three_face_index[index_of_0];

                    var v1_list = list_three_face_index[index_of_1];

                    // Does the test pt sit on the plane?
                    bool did_match = true;
                    // Every vertex of the second group that is not on the shared edge must lie
                    // within vertextoler of the first group's plane.
                    foreach (var v1_i in v1_list)
                    {
                        // Make sure we aren't on the edge
                        if (v1_i == v1 || v1_i == v2) continue;
                        var t_pt = list_vertices_three[v1_i];
                        var tempPT = Point3d.Unset;

                        if (!plane_of_0.RemapToPlaneSpace(t_pt, out tempPT)) { did_match = false; break; }
                        if (Math.Abs(tempPT.Z) > vertextoler) { did_match = false; break; }
                    }

                    // For two triangles the test is repeated the other way round, the first
                    // triangle's vertices against the second triangle's plane. On success the two
                    // swap roles, so the second becomes the survivor.
                    if (!did_match && v0.Count == 3 && v1_list.Count == 3)
                    {
                        did_match = true;
                        plane_of_0 = list_planes[index_of_1];
                        var before = index_of_0;
                        index_of_0 = index_of_1;
                        index_of_1 = before;
                        foreach (var v0_i in v0)
                        {
                            // Make sure we aren't on the edge
                            if (v0_i == v1 || v0_i == v2) continue;
                            var t_pt = list_vertices_three[v0_i];
                            var tempPT = Point3d.Unset;

                            if (!plane_of_0.RemapToPlaneSpace(t_pt, out tempPT)) { did_match = false; break; }
                            if (Math.Abs(tempPT.Z) > vertextoler) { did_match = false; break; }
                        }
                    }

                    // Merge our 2 faces together
                    if (did_match)
                    {
                        // The edge sets are merged as a symmetric difference. For triangles with
                        // edge sets {e,a,b} and {e,c,d}, removing e leaves {a,b} and {c,d}, which
                        // give {a,b,c,d}. An edge that both groups still hold lies inside the
                        // merged face and cancels out.
                        did_stitch = true;
                        var map_0 = list_three_face_map[index_of_0];
                        var map_1 = list_three_face_map[index_of_1];
                        // Remove the shared edge from the map
                        map_0.Remove(edge_index);
                        list_three_face_map[index_of_1].Remove(edge_index);
                        // The Difference, if we already contain it then remove it, otherwise add it
                        foreach (var val in map_1)
                        {
                            if (map_0.Contains(val))
                                map_0.Remove(val);
                            else
                                map_0.Add(val);
                        }

                        list_three_face_map[index_of_1] = null;
                        // Points every face of the absorbed group at the survivor and clears the
                        // absorbed group's entries.
                        for (int var = 0; var < indice.Count; var++)
                            if (indice[var] == index_of_1)
                                indice[var] = index_of_0;
                        list_three_face_index[index_of_1] = null;
                    }
                }
            }
            // Nothing was merged, so the caller falls back to another conversion.
            if (!did_stitch)
                return null;
            // Snaps vertices that lie within toler of an earlier vertex onto that vertex's
            // location, so that edges from different faces meet exactly when the outlines are
            // joined.
            ZenviNia.Geometry.NodeOctree nodeOctree = new ZenviNia.Geometry.NodeOctree(toler, bb);
            // Clean our Point3d's
            for (int i = 0; i < list_vertices_three.Count; i++)
            {
                Point3d pt = list_vertices_three[i];
                var pp = nodeOctree.findPoint(pt);
                if (pp == null)
                {
                    nodeOctree.addPoint(i, pt);
                }
                else
                {
                    list_vertices_three[i] = pp.Node.Location;
                }
            }

            // Break our outlines at kinks in walls
            List<List<Polyline>> rc = new List<List<Polyline>>();

            // Builds outlines only for the surviving groups; absorbed groups were set to null.
            for (int i = 0; i < list_three_face_index.Count; i++)
            {
                // If this item exists in our list then grab all of the lines
                if (list_three_face_map[i] != null && !planes_skip.Contains(i))
                {
                    var non_poly_edges = new List<Line>();
                    foreach (int ii in list_three_face_map[i])
                    {
                        var edge = one_pass_edge_list[ii];
                        var line = new Line(list_vertices_three[edge.V1], list_vertices_three[edge.V2]);
                        // Edges shorter than half the tolerance are dropped, since they would add
                        // needless tiny segments to the outline.
                        if (line.Length > toler / 2.0) non_poly_edges.Add(line);
                    }

                    var polylines_3d = alveLor.GeometryExtensions.CombineLinesIntoPolylines(non_poly_edges, toler);

                    // A single polyline means a face without holes. It is kept unless its
                    // bounding-box diagonal is below the tolerance.
                    if (polylines_3d != null && polylines_3d.Count == 1)
                    {

                        var rg_pls = polylines_3d[0];
                        if (!(rg_pls.BoundingBox.Diagonal.Length < toler))
                            rc.Add(new List<Polyline> { rg_pls });
                    }
                    else
                    {
                        // Several pieces mean a face with holes. They are joined as curves, and a
                        // failed join or a piece that is not a polyline makes the whole result
                        // null.
                        var lstCrv = Curve.JoinCurves(non_poly_edges.ConvertAll((l) => new LineCurve(l)));
                        if (lstCrv == null || lstCrv.Length == 0)
                            return null;
                        var ln = new List<Polyline>();
                        foreach (var c in lstCrv)
                        {
                            Polyline pl = new Polyline();
                            if (!c.TryGetPolyline(out pl))
                                return null;
                            // Keeps polylines with more than three points, so a closed triangle
                            // with its repeated start point still passes, and larger than the
                            // tolerance.
                            if (pl.Count > 3 && pl.BoundingBox.Diagonal.Length > toler)
                                ln.Add(pl);
                        }
                        // The longest loop is taken as the outer boundary. Shorter loops whose
                        // first point lies on it, as tested by IsOnPolyline, are grouped with it and
                        // removed from the candidates.
                        List<Polyline> sorted_pls_from_long_to_short = ln.OrderByDescending(q => q.BoundingBox.Diagonal.Length).ToList();
                        for (int x = 0; x < sorted_pls_from_long_to_short.Count; x++)
                        {
                            var line = sorted_pls_from_long_to_short[x];
                            var list_pls = new List<Polyline> { line };
                            for (int y = sorted_pls_from_long_to_short.Count - 1; y > x; y--)
                            {
                                var lil_ln = sorted_pls_from_long_to_short[y];
                                if (CurvePolylineTools.IsOnPolyline(line, lil_ln[0], toler))
                                {
                                    list_pls.Add(lil_ln);
                                    sorted_pls_from_long_to_short.RemoveAt(y);
                                }
                            }
                            rc.Add(list_pls);
                        }
                    }
                }
            }
            return rc;
        }
        /// <summary>
        /// Splits the hard outline into runs at sharp turns and collects the sharp corners of each
        /// soft outline. Each soft corner is then joined by two lines to the two nearest
        /// candidates, the closest vertex of each hard run and the closest corner of each other
        /// soft outline. The Brep argument is not read.
        /// </summary>
        internal static List<LineCurve> KinkLines(Polyline hardPts, List<Polyline> softPts, Brep brp)
        {
            // A turn counts as a kink when the angle calcAngleBetweenVectors returns between
            // consecutive segment directions exceeds 25 degrees.
            double th = Rhino.RhinoMath.ToRadians(25);
            List<Polyline> pls = new List<Polyline>();
            // For a closed outline the repeated end point is left out of the count, which sets how
            // far the walk goes.
            var N = hardPts.Count;
            if (hardPts.IsClosed)
                N = hardPts.Count - 1;
            int i = 0, j = 0, k = 0;
            var V0 = hardPts[0] - hardPts[N];
            Vector3d V1;

            Polyline TmpPolyline = new Polyline();
            // Adds points to the current run. At a kink the kink point closes the run and also
            // starts the next one. The last run closes with the first point.
            for (i = 1; i < N; i++)
            {
                V1 = hardPts[i] - hardPts[i - 1];
                if (BasicOpenNurbs.calcAngleBetweenVectors(V1, V0) > th && TmpPolyline.Count > 0)
                {
                    TmpPolyline.Add(hardPts[i - 1]);
                    pls.Add(TmpPolyline);
                    TmpPolyline = new Polyline();
                }
                TmpPolyline.Add(hardPts[i - 1]);
                V0 = V1;
            }
            TmpPolyline.Add(hardPts[0]);
            pls.Add(TmpPolyline);

            var linez = new List<LineCurve>(hardPts.Count);
            var Target = new List<Polyline>(softPts.Count);
            // Collects only the corner points of each soft outline, where the direction turns by
            // more than the threshold. Smooth stretches give no targets.
            for (k = 0; k < softPts.Count; k++)
            {
                TmpPolyline = new Polyline();
                var softOutline = softPts[k];
                // Last index used: Count-2 for a closed outline, skipping the repeated end point,
                // and Count-1 for an open one.
                N = softOutline.Count - 2;
                if (!softOutline.IsClosed) N = softOutline.Count - 1;
                V0 = softOutline[0] - softOutline[N];
                V1 = softOutline[1] - softOutline[0];
                // Tests the corner at the start point, between the closing segment and the first
                // segment.
                if (BasicOpenNurbs.calcAngleBetweenVectors(V1, V0) > th)
                    TmpPolyline.Add(softOutline[0]);
                V0 = V1;
                for (i = 2; i < N; i++)
                {
                    V1 = softOutline[i] - softOutline[i - 1];
                    if (BasicOpenNurbs.calcAngleBetweenVectors(V1, V0) > th)
                        TmpPolyline.Add(softOutline[i - 1]);
                    V0 = V1;
                }
                // Tests the corner at the last index, comparing the closing segment with the last
                // direction seen.
                if (BasicOpenNurbs.calcAngleBetweenVectors(softOutline[0] - softOutline[N], V0) > th)
                    TmpPolyline.Add(softOutline[N]);
                Target.Add(TmpPolyline);
            }

            // For each soft corner, p1 and p2 track the nearest and second-nearest candidate
            // point, with d0 and d1 their distances.
            for (k = 0; k < Target.Count; k++)
            {
                TmpPolyline = Target[k];
                for (i = 0; i < TmpPolyline.Count; i++)
                {
                    Point3d p0 = TmpPolyline[i];
                    // Both trackers start at the closest vertex of the first run. When no other
                    // candidate is closer, p2 stays equal to p1 and the two lines coincide.
                    j = pls[0].ClosestIndex(p0);
                    Point3d p1 = pls[0][j], p2 = p1, pb;
                    double d0 = p1.DistanceTo(p0), d1 = d0, d2;
                    for (j = 1; j < pls.Count; j++)
                    {
                        var pi = pls[j].ClosestIndex(p0);
                        pb = pls[j][pi];
                        d2 = pb.DistanceTo(p0);
                        // A new nearest point moves the old nearest down to second place. A point
                        // between the two distances replaces only the second.
                        if (d2 < d0)
                        {
                            d1 = d0;
                            p2 = p1;
                            d0 = d2;
                            p1 = pb;
                        }
                        else if (d2 < d1)
                        {
                            d1 = d2;
                            p2 = pb;
                        }
                    }
                    // The corners of the other soft outlines compete too, so neighbouring soft
                    // outlines can be linked directly.
                    for (j = 0; j < Target.Count; j++)
                    {
                        if (j != k)
                        {
                            var pi = Target[j].ClosestIndex(p0);
                            pb = Target[j][pi];
                            d2 = pb.DistanceTo(p0);
                            if (d2 < d0)
                            {
                                d1 = d0;
                                p2 = p1;
                                d0 = d2;
                                p1 = pb;
                            }
                            else if (d2 < d1)
                            {
                                d1 = d2;
                                p2 = pb;
                            }
                        }
                    }
                    // Two lines per soft corner, each running from a chosen candidate point to the
                    // corner.
                    linez.Add(new LineCurve(p1, p0));
                    linez.Add(new LineCurve(p2, p0));
                }
            }
            return linez;
        }
    }
}
