/*
 * Builds index-based topology for face sets and merges coplanar faces into polygon boundaries.
 * TopologyModel turns an IfcConnectedFaceSet of poly loops into vertices keyed by point step id,
 * plus faces with fitted planes and each loop's edges and closed polyline. mergeMeshCoplanarFaces
 * turns a mesh into point indices, closed face rings, planes and an edge-to-faces table.
 * mergeCoplanarFaces joins faces across edges shared by exactly two near-coplanar faces and traces
 * each group's boundary from edges used once. Each group's loops are sorted by area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using prireVikCore;
using Nature = ZenviNia.Ifc.IfcTessellatedFaceSet.Triangulator.Vertex.Nature;

namespace ZenviNia.Ifc
{
	/// <summary>A point of a face loop: its location, its surface parameters and how the surface's parametrisation runs there.</summary>
	internal class LoopPoint
	{
		internal Point3d Location { get; set; } = Point3d.Unset;
		internal Point2d Parameter { get; set; } = Point2d.Unset;
		internal Nature Focus { get; set; } = Nature.Unknown;
		/// <summary>
		/// Each constructor fills only one of Location and Parameter; the other stays Unset until
		/// set.
		/// </summary>
		internal LoopPoint(Point3d location) { Location = location; }
		internal LoopPoint(Point2d parameter) { Parameter = parameter; }
	}
	/// <summary>The points of one loop in order.</summary>
	internal class PointLoop : List<LoopPoint> { }

	/// <summary>A vertex of a face set's topology.</summary>
	internal class TopologyVertex
	{
		internal int Index { get; }
		/// <summary>
		/// -1 until assigned; the face-set constructor doesn't set it.
		/// </summary>
		internal int Id { get; set; } = -1;
		internal Point3d Point { get; }
		internal TopologyVertex(int index, Point3d point) { Index = index; Point = point; }
	}
	/// <summary>An edge between two vertices (Key names it whichever way it runs).</summary>
	internal class TopologyEdge
	{
		internal FaceGroup Face { get; set; }
		internal TopologyVertex Start { get; }
		internal TopologyVertex End { get; }
		/// <summary>
		/// The smaller index comes first, so both directions share one key; vertices 7 and 3 give
		/// "3_7".
		/// </summary>
		internal string Key { get { return Math.Min(Start.Index, End.Index) + "_" + Math.Max(Start.Index, End.Index); } }
		internal TopologyEdge(FaceGroup face, TopologyVertex start, TopologyVertex end) { Face = face; Start = start; End = end; }
	}
	/// <summary>An edge as a loop uses it.</summary>
	internal class TopologyOrientedEdge
	{
		internal TopologyEdge Edge { get; }
		internal bool Reversed { get; }
		/// <summary>
		/// A reversed use swaps the ends, so a loop can run an edge against its stored direction.
		/// </summary>
		internal TopologyVertex StartVertex { get { return Reversed ? Edge.End : Edge.Start; } }
		internal TopologyVertex EndVertex { get { return Reversed ? Edge.Start : Edge.End; } }
		internal TopologyOrientedEdge(TopologyEdge edge, bool reversed) { Edge = edge; Reversed = reversed; }
	}
	/// <summary>A loop of a face: its vertices' indices, edges and polyline.</summary>
	internal class TopologyLoop
	{
		internal FaceGroup Face { get; }
		internal List<int> Indices { get; }
		internal List<TopologyEdge> Edges { get; }
		internal Polyline Polyline { get; }
		internal TopologyLoop(FaceGroup face, List<int> indices, List<TopologyEdge> edges, Polyline polyline) { Face = face; Indices = indices; Edges = edges; Polyline = polyline; }
	}
	/// <summary>The vertices and faces of a face set (or brep) by index.</summary>
	internal class TopologyModel
	{
		internal Dictionary<string, TopologyEdge> Edges { get; } = new Dictionary<string, TopologyEdge>();
		/// <summary>
		/// Keyed by point step id: one point entity shared by several faces is one vertex, but two
		/// point entities at the same spot stay two vertices.
		/// </summary>
		internal Dictionary<int, TopologyVertex> Vertices { get; } = new Dictionary<int, TopologyVertex>();
		internal Dictionary<int, FaceGroup> Faces { get; } = new Dictionary<int, FaceGroup>();
		internal TopologyModel() { }
		/// <summary>The topology of a face set of poly loops: its points as vertices (by step id), its faces with their loops.</summary>
		internal TopologyModel(IfcConnectedFaceSet faceSet)
		{
			// The face set's model tolerance, or 1e-5 when it has no model.
			double tol = faceSet.Database == null ? 1e-5 : faceSet.Database.Tolerance;
			foreach (IfcFace face in faceSet.CfsFaces)
			{
				List<IfcFaceBound> bounds = face.OrderedBounds();
				Polyline outer = bounds.Count == 0 ? null : bounds[0].Bound.Polyline(tol);
				Plane plane = Plane.Unset;
				// The plane is fitted only when the outer polyline has more than 3 points;
				// otherwise it stays Plane.Unset.
				if (outer != null && outer.Count > 3)
					Plane.FitPlaneToPoints(outer, out plane);
				// The face's number is how many faces were made before it.
				FaceGroup topologyFace = new FaceGroup(this, Faces.Count, plane);
				foreach (IfcFaceBound bound in bounds)
				{
					// Bounds other than poly loops are left out here, although the outer polyline
					// above may come from any bound kind.
					if (!(bound.Bound is IfcPolyLoop polyLoop))
						continue;
					List<TopologyVertex> vertices = polyLoop.Polygon.Select(p =>
					{
						if (!Vertices.TryGetValue(p.StepId, out TopologyVertex v))
							Vertices[p.StepId] = v = new TopologyVertex(p.StepId, p.Location);
						return v;
					}).ToList();
					List<TopologyEdge> edges = new List<TopologyEdge>();
					for (int i = 0; i < vertices.Count; i++)
						edges.Add(new TopologyEdge(topologyFace, vertices[i], vertices[(i + 1) % vertices.Count]));
					Polyline pl = new Polyline(vertices.Select(x => x.Point));
					// The polyline repeats its first point to close; the edge list doesn't.
					if (pl.Count > 0)
						pl.Add(pl[0]);
					topologyFace.Faces.Add(new TopologyLoop(topologyFace, vertices.ConvertAll(x => x.Index), edges, pl));
				}
			}
		}
	}

	/// <summary>Merging of coplanar faces of a face set into larger polygons.</summary>
	internal static class Math2
	{
		/// <summary>An edge between two point indices (Key names it whichever way it runs).</summary>
		internal class EdgeKey
		{
			internal int A { get; }
			internal int B { get; }
			internal string Key { get { return Math.Min(A, B) + "_" + Math.Max(A, B); } }
			internal EdgeKey(int a, int b) { A = a; B = b; }
		}
		/// <summary>An edge's length, its index and the faces using it.</summary>
		internal class EdgeInfo
		{
			internal double Length { get; }
			internal int Index { get; }
			internal List<int> Faces { get; } = new List<int>();
			internal EdgeInfo(double length, int index, int face) { Length = length; Index = index; Faces.Add(face); }
		}

		/// <summary>The faces (polygons of point indices with their planes) grouped where neighbours are coplanar within deviation, each group's
		/// boundary as polylines (the largest first, the holes after). Faces in skipFaces are left out. Null when a boundary can't be closed.</summary>
		internal static List<List<Polyline>> mergeCoplanarFaces(Dictionary<string, EdgeInfo> edgeInfos, List<Point3d> points, List<EdgeKey> edgeKeys, List<List<int>> faceIndices,
			List<HashSet<int>> faceEdges, List<Plane> planes, HashSet<int> skipFaces, BoundingBox bb, double deviation, double tol)
		{
			int count = faceIndices.Count;
			// Union-find over face numbers: each face starts as its own root, and find compresses
			// paths as it walks.
			int[] parent = Enumerable.Range(0, count).ToArray();
			Func<int, int> find = null;
			find = x => parent[x] == x ? x : (parent[x] = find(parent[x]));
			foreach (EdgeInfo info in edgeInfos.Values)
			{
				// Only edges with exactly two faces can join faces; open edges and edges with
				// three or more faces are passed over.
				if (info.Faces.Count != 2)
					continue;
				int f0 = info.Faces[0], f1 = info.Faces[1];
				if (skipFaces.Contains(f0) || skipFaces.Contains(f1))
					continue;
				Plane p0 = planes[f0], p1 = planes[f1];
				// The absolute dot product also accepts opposite-facing normals. With deviation
				// 0.001, normals up to about 2.56 degrees apart pass, since acos(0.999) is about
				// 0.0447 radians. deviation also serves as the distance limit below.
				if (Math.Abs(p0.Normal * p1.Normal) < 1 - deviation)
					continue;
				if (Math.Abs(p0.DistanceTo(p1.Origin)) > deviation)
					continue;
				parent[find(f0)] = find(f1);
			}
			List<List<Polyline>> result = new List<List<Polyline>>();
			// Faces are grouped by root; skipped faces form no group.
			foreach (IGrouping<int, int> group in Enumerable.Range(0, count).Where(x => !skipFaces.Contains(x)).GroupBy(x => find(x)))
			{
				Dictionary<string, int> uses = new Dictionary<string, int>();
				List<Tuple<int, int>> directed = new List<Tuple<int, int>>();
				foreach (int f in group)
				{
					List<int> ring = faceIndices[f];
					// Rings repeat their first index at the end, so i + 1 < Count covers every
					// edge. Steps between equal indices are skipped.
					for (int i = 0; i + 1 < ring.Count; i++)
					{
						if (ring[i] == ring[i + 1])
							continue;
						string key = new EdgeKey(ring[i], ring[i + 1]).Key;
						// Within a group, an edge between two member faces counts 2; a boundary
						// edge counts 1.
						uses[key] = uses.TryGetValue(key, out int n) ? n + 1 : 1;
						directed.Add(new Tuple<int, int>(ring[i], ring[i + 1]));
					}
				}
				Dictionary<int, List<int>> next = new Dictionary<int, List<int>>();
				// Only boundary edges, in their face's direction, are kept, and a point may have
				// several outgoing edges where loops touch.
				foreach (Tuple<int, int> e in directed.Where(e => uses[new EdgeKey(e.Item1, e.Item2).Key] == 1))
				{
					if (!next.TryGetValue(e.Item1, out List<int> list))
						next[e.Item1] = list = new List<int>();
					list.Add(e.Item2);
				}
				List<Polyline> loops = new List<Polyline>();
				while (next.Count > 0)
				{
					// Follows outgoing edges from an arbitrary start, using each edge once, until
					// it returns to the start. The loop ends with the start point repeated.
					int start = next.Keys.First(), current = start;
					Polyline loop = new Polyline { points[start] };
					// Caps the steps at the group's edge count plus 2, so a broken walk ends.
					int guard = directed.Count + 2;
					while (guard-- > 0)
					{
						if (!next.TryGetValue(current, out List<int> list) || list.Count == 0)
							return null;
						int to = list[0];
						list.RemoveAt(0);
						if (list.Count == 0)
							next.Remove(current);
						loop.Add(points[to]);
						current = to;
						if (current == start)
							break;
					}
					if (current != start)
						return null;
					loops.Add(loop);
				}
				Plane plane = planes[group.First()];
				// Ordered by absolute area, so the largest loop comes first, measured in the plane
				// of the group's first face.
				loops = loops.OrderByDescending(x => Math.Abs(planarArea(x, plane))).ToList();
				if (loops.Count > 0)
					result.Add(loops);
			}
			return result;
		}
		private static double planarArea(Polyline pl, Plane plane)
		{
			// Points are projected to the plane's parameters; the area's sign follows the loop's
			// turning direction, which is why callers take its absolute value.
			List<Point2d> ring = pl.Select(p => { plane.ClosestParameter(p, out double u, out double v); return new Point2d(u, v); }).ToList();
			return PolygonTriangulation.signedArea(ring);
		}
		/// <summary>mergeCoplanarFaces for the faces of a mesh (its vertices joined within tol when weld is set).</summary>
		internal static List<List<Polyline>> mergeMeshCoplanarFaces(Mesh mesh, bool weld, double deviation, double tol)
		{
			// Index 0 holds the origin and the weld search starts at 1, so mesh points get indices
			// from 1 and index 0 is never in a ring.
			List<Point3d> points = new List<Point3d>() { Point3d.Origin };
			Dictionary<int, int> map = new Dictionary<int, int>();
			for (int i = 0; i < mesh.Vertices.Count; i++)
			{
				Point3d p = mesh.Vertices[i];
				// Linear search: the first earlier point within tol is reused, so welding costs
				// time growing with the square of the vertex count.
				int found = weld ? points.FindIndex(1, x => x.DistanceTo(p) <= tol) : -1;
				if (found < 0)
				{
					points.Add(p);
					found = points.Count - 1;
				}
				map[i] = found;
			}
			Dictionary<string, EdgeInfo> edgeInfos = new Dictionary<string, EdgeInfo>();
			List<EdgeKey> edgeKeys = new List<EdgeKey>();
			List<List<int>> faceIndices = new List<List<int>>();
			List<HashSet<int>> faceEdges = new List<HashSet<int>>();
			List<Plane> planes = new List<Plane>();
			for (int f = 0; f < mesh.Faces.Count; f++)
			{
				MeshFace face = mesh.Faces[f];
				List<int> ring = face.IsQuad ? new List<int> { map[face.A], map[face.B], map[face.C], map[face.D] } : new List<int> { map[face.A], map[face.B], map[face.C] };
				ring.Add(ring[0]);
				// The plane comes from the first three corners, so a quad's fourth corner doesn't
				// shape it.
				Plane plane = new Plane(points[ring[0]], points[ring[1]], points[ring[2]]);
				HashSet<int> edges = new HashSet<int>();
				for (int i = 0; i + 1 < ring.Count; i++)
				{
					EdgeKey key = new EdgeKey(ring[i], ring[i + 1]);
					// The face's number is faceIndices.Count because the face is added only after
					// its edges; a new edge's index is its position in edgeKeys.
					if (edgeInfos.TryGetValue(key.Key, out EdgeInfo info))
						info.Faces.Add(faceIndices.Count);
					else
					{
						edgeInfos[key.Key] = info = new EdgeInfo(points[ring[i]].DistanceTo(points[ring[i + 1]]), edgeKeys.Count, faceIndices.Count);
						edgeKeys.Add(key);
					}
					edges.Add(info.Index);
				}
				faceIndices.Add(ring);
				faceEdges.Add(edges);
				planes.Add(plane);
			}
			// An empty skip set, so every mesh face takes part.
			return mergeCoplanarFaces(edgeInfos, points, edgeKeys, faceIndices, faceEdges, planes, new HashSet<int>(), mesh.GetBoundingBox(false), deviation, tol);
		}
	}
}
