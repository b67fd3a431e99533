/*
 * Triangulates planar polygons that may have holes and interior points, returning triangles as
 * triples of point indices. PolygonTriangulation holds the index-based steps. clean drops
 * near-duplicate neighbours, and signedArea sets the orientation. bridge splices each hole into
 * the outer ring as a zero-width slit, earClip cuts the merged ring into triangles, and
 * insertPoints splits triangles at interior points. Triangulator and Triangulation first copy
 * their vertices into an array addressed by vertex index. They then orient the outer ring
 * counter-clockwise and the holes clockwise, and call these steps in that order. OpeningPoint
 * carries a plane point, a 3D location and a nature for strip triangulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>Triangulation of a simple polygon with holes in the plane: the holes are joined to the outline by bridges, then ears are cut off.</summary>
	internal static class PolygonTriangulation
	{
		/// <summary>
		/// Shoelace formula, positive for a counter-clockwise ring. For the square
		/// (0,0),(1,0),(1,1),(0,1) the terms are 0, 1, 1 and 0, which sum to 2 and give 1. An empty
		/// ring gives 0.
		/// </summary>
		internal static double signedArea(IList<Point2d> ring)
		{
			double a = 0;
			for (int i = 0, n = ring.Count; i < n; i++)
			{
				Point2d p = ring[i], q = ring[(i + 1) % n];
				a += p.X * q.Y - q.X * p.Y;
			}
			return a / 2;
		}
		/// <summary>
		/// Twice the signed area of triangle abc, positive when c lies left of a→b; for a=(0,0),
		/// b=(1,0), c=(0,1) it is 1. earClip therefore compares it with tol squared.
		/// </summary>
		private static double cross(Point2d a, Point2d b, Point2d c) { return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X); }
		/// <summary>
		/// Meant for a counter-clockwise triangle. A positive tol also accepts points on the edges
		/// or slightly outside them, while a negative tol accepts only points at least that far
		/// inside. For a clockwise triangle, interior points fail all three tests.
		/// </summary>
		private static bool inTriangle(Point2d p, Point2d a, Point2d b, Point2d c, double tol)
		{
			return cross(a, b, p) > -tol && cross(b, c, p) > -tol && cross(c, a, p) > -tol;
		}
		/// <summary>
		/// Only a proper crossing counts: both pairs of endpoints must lie strictly on opposite
		/// sides beyond tol. Touching at an endpoint or running collinear returns false, so a
		/// bridge may end on a vertex.
		/// </summary>
		private static bool segmentsCross(Point2d a, Point2d b, Point2d c, Point2d d, double tol)
		{
			double d1 = cross(c, d, a), d2 = cross(c, d, b), d3 = cross(a, b, c), d4 = cross(a, b, d);
			return ((d1 > tol && d2 < -tol) || (d1 < -tol && d2 > tol)) && ((d3 > tol && d4 < -tol) || (d3 < -tol && d4 > tol));
		}
		/// <summary>Removes consecutive points closer than tol (and a closing repeat).</summary>
		internal static List<int> clean(List<int> ring, IList<Point2d> points, double tol)
		{
			List<int> result = new List<int>();
			foreach (int i in ring)
			{
				// Compares with the last point kept, not the original predecessor, so a run of
				// short steps collapses. With tol 1, points at x = 0, 0.4, 0.8 and 1.2 keep 0 and
				// 1.2.
				if (result.Count == 0 || points[result[result.Count - 1]].DistanceTo(points[i]) > tol)
					result.Add(i);
			}
			// Drops tail points within tol of the first, which removes a closing repeat. A ring is
			// never emptied below one point.
			while (result.Count > 1 && points[result[0]].DistanceTo(points[result[result.Count - 1]]) <= tol)
				result.RemoveAt(result.Count - 1);
			return result;
		}
		/// <summary>Joins hole (a ring) into outer by a bridge from the hole's extreme point along direction (0: +X, 1: +Y) to a visible outer point.
		/// Outer runs counter-clockwise, the hole clockwise. False when no bridge is found.</summary>
		internal static bool bridge(List<int> outer, List<int> hole, IList<Point2d> points, int direction, double tol)
		{
			// Fewer than three hole points cannot form a ring to splice.
			if (hole.Count < 3)
				return false;
			// The extreme hole vertex is the one with the largest X (direction 0) or largest Y; on
			// a tie the earliest one wins.
			int h = 0;
			for (int i = 1; i < hole.Count; i++)
			{
				double v = direction == 0 ? points[hole[i]].X : points[hole[i]].Y, best = direction == 0 ? points[hole[h]].X : points[hole[h]].Y;
				if (v > best)
					h = i;
			}
			Point2d hp = points[hole[h]];
			int bestOuter = -1;
			double bestDistance = double.MaxValue;
			// Finds the nearest outer vertex whose segment to hp crosses no edge. Holes bridged
			// earlier are already part of outer, so their edges block this bridge too.
			for (int i = 0; i < outer.Count; i++)
			{
				Point2d op = points[outer[i]];
				double d = hp.DistanceTo(op);
				// Candidates no nearer than the best so far are skipped before the costly
				// visibility test.
				if (d >= bestDistance)
					continue;
				bool visible = true;
				for (int j = 0; j < outer.Count && visible; j++)
				{
					int k = (j + 1) % outer.Count;
					// Edges that end at the candidate itself are not tested.
					if (j == i || k == i)
						continue;
					if (segmentsCross(hp, op, points[outer[j]], points[outer[k]], tol))
						visible = false;
				}
				for (int j = 0; j < hole.Count && visible; j++)
				{
					int k = (j + 1) % hole.Count;
					// Likewise the two hole edges meeting at the extreme vertex are not tested.
					if (j == h || k == h)
						continue;
					if (segmentsCross(hp, op, points[hole[j]], points[hole[k]], tol))
						visible = false;
				}
				if (visible)
				{
					bestDistance = d;
					bestOuter = i;
				}
			}
			if (bestOuter < 0)
				return false;
			// Builds the slit: from the hole vertex around the hole back to it, then back to the
			// outer vertex. With outer [0,1,2,3], hole [4,5,6], the hole vertex 5 and outer vertex
			// 2, outer becomes [0,1,2,5,6,4,5,2,3].
			List<int> spliced = new List<int>();
			for (int i = 0; i < hole.Count; i++)
				spliced.Add(hole[(h + i) % hole.Count]);
			spliced.Add(hole[h]);
			spliced.Add(outer[bestOuter]);
			outer.InsertRange(bestOuter + 1, spliced);
			return true;
		}
		/// <summary>The triangles (indices of points) of a counter-clockwise ring; null when the ring can't be cut into ears.</summary>
		internal static List<Tuple<int, int, int>> earClip(List<int> ring, IList<Point2d> points, double tol)
		{
			List<Tuple<int, int, int>> result = new List<Tuple<int, int, int>>();
			// Works on a copy so the caller's ring is left as it was.
			List<int> remaining = new List<int>(ring);
			double areaTol = tol * tol;
			// Each successful pass removes one vertex, so n² + 10 passes bound the loop even when
			// rings repeat vertices.
			int guard = remaining.Count * remaining.Count + 10;
			while (remaining.Count > 3 && guard-- > 0)
			{
				bool cut = false;
				int n = remaining.Count;
				for (int i = 0; i < n; i++)
				{
					// Corner b with its neighbours a and c, wrapping around the ends.
					int ia = remaining[(i + n - 1) % n], ib = remaining[i], ic = remaining[(i + 1) % n];
					Point2d a = points[ia], b = points[ib], c = points[ic];
					double area = cross(a, b, c);
					// A reflex corner or one of near-zero area cannot be an ear.
					if (area <= areaTol)
					{
						// A flat corner is removed only when a and c are apart and b lies between
						// them. For a=(0,0), b=(1,0), c=(2,0) the dot product is 1 and b goes. For
						// c=(0.5,0) it is −0.5, a spike, which is kept.
						if (Math.Abs(area) <= areaTol && a.DistanceTo(c) > tol && (b.X - a.X) * (c.X - b.X) + (b.Y - a.Y) * (c.Y - b.Y) > 0)
						{
							// b lies on the straight run from a to c: drop it without a triangle.
							remaining.RemoveAt(i);
							cut = true;
							break;
						}
						continue;
					}
					bool ear = true;
					for (int j = 0; j < n && ear; j++)
					{
						int ip = remaining[j];
						// Skips the triangle's own corners by index.
						if (ip == ia || ip == ib || ip == ic)
							continue;
						Point2d p = points[ip];
						// Also skips points at the corners' positions, such as the repeated
						// vertices of a bridge slit.
						if (p.DistanceTo(a) <= tol || p.DistanceTo(b) <= tol || p.DistanceTo(c) <= tol)
							continue;
						if (inTriangle(p, a, b, c, tol))
							ear = false;
					}
					if (!ear)
						continue;
					// Kept in ring order, so the triangle stays counter-clockwise.
					result.Add(new Tuple<int, int, int>(ia, ib, ic));
					remaining.RemoveAt(i);
					cut = true;
					break;
				}
				// A full pass without an ear or a flat corner means the ring cannot be cut.
				if (!cut)
					return null;
			}
			// The last three points become a triangle only if they are not collinear.
			if (remaining.Count == 3 && Math.Abs(cross(points[remaining[0]], points[remaining[1]], points[remaining[2]])) > areaTol)
				result.Add(new Tuple<int, int, int>(remaining[0], remaining[1], remaining[2]));
			return result;
		}
		/// <summary>Splits the triangle holding each interior point into three at that point.</summary>
		internal static void insertPoints(List<Tuple<int, int, int>> triangles, IList<Point2d> points, IEnumerable<int> interior, double tol)
		{
			// Points are inserted one at a time, so a later point may split a triangle made by an
			// earlier one.
			foreach (int ip in interior)
			{
				Point2d p = points[ip];
				for (int t = 0; t < triangles.Count; t++)
				{
					Tuple<int, int, int> tri = triangles[t];
					Point2d a = points[tri.Item1], b = points[tri.Item2], c = points[tri.Item3];
					// Negative tol: only points inside by more than tol count. A point on an edge
					// or outside every triangle is not inserted.
					if (!inTriangle(p, a, b, c, -tol))
						continue;
					// The three new triangles keep the corners' counter-clockwise order, with the
					// point as the third corner of each.
					triangles[t] = new Tuple<int, int, int>(tri.Item1, tri.Item2, ip);
					triangles.Add(new Tuple<int, int, int>(tri.Item2, tri.Item3, ip));
					triangles.Add(new Tuple<int, int, int>(tri.Item3, tri.Item1, ip));
					break;
				}
			}
		}
	}

	public abstract partial class IfcTessellatedFaceSet
	{
		/// <summary>Triangulates an outline with holes and interior points given in a plane (or a surface's parameters).</summary>
		internal class Triangulator
		{
			internal enum Direction { NorthSouth, EastWest }
			internal class Vertex
			{
				internal enum Nature { Unknown, General, NorthSouthFocus, EastWestFocus }
				internal int Index { get; }
				internal Point2d Point { get; }
				internal Point3d Location { get; set; } = Point3d.Unset;
				internal Nature Focus { get; set; } = Nature.Unknown;
				internal Vertex(int index, Point2d point) { Index = index; Point = point; }
				internal Vertex(int index, Point2d point, Nature focus) : this(index, point) { Focus = focus; }
			}
			internal class Hole
			{
				internal List<Vertex> Vertices { get; }
				internal Hole(List<Vertex> vertices, double tol) { Vertices = vertices.ToList(); }
			}
			internal class Polygon
			{
				internal List<Vertex> Outline { get; }
				internal List<Hole> Holes { get; } = new List<Hole>();
				internal List<Vertex> InteriorPoints { get; } = new List<Vertex>();
				internal Polygon(List<Vertex> outline, double tol) { Outline = outline.ToList(); }
				/// <summary>
				/// Always bridges east, along +X.
				/// </summary>
				internal void addHoles(List<Hole> holes, double tol, ref List<Hole> failed) { addHolesInDirection(holes, Direction.EastWest, tol, ref failed); }
				/// <summary>Holes are bridged to the outline along the direction (east: +X, north: +Y); a hole outside the outline fails.</summary>
				internal void addHolesInDirection(List<Hole> holes, Direction direction, double tol, ref List<Hole> failed)
				{
					List<Point2d> outline = Outline.ConvertAll(x => x.Point);
					foreach (Hole hole in holes)
					{
						// Rejected when fewer than three points remain or any point lies outside
						// the outline by the even-odd test. Other holes are not checked.
						if (hole.Vertices.Count < 3 || hole.Vertices.Any(v => !inside(outline, v.Point)))
						{
							failed.Add(hole);
							continue;
						}
						Holes.Add(hole);
					}
					// Set even if every hole failed; the last call decides the bridging direction.
					mDirection = direction;
				}
				internal Direction mDirection = Direction.EastWest;
				/// <summary>Points inside the outline (and not in a hole) become vertices of the triangulation; index counts the vertices given out.</summary>
				internal void addInteriorPoints(List<LoopPoint> points, Vertex.Nature nature, double maxEdge1, double maxEdge2, double tol, ref int index)
				{
					List<Point2d> outline = Outline.ConvertAll(x => x.Point);
					foreach (LoopPoint p in points)
					{
						Point2d pt = p.Parameter;
						// A point inside a hole is left out.
						if (inside(outline, pt) && !Holes.Any(h => inside(h.Vertices.ConvertAll(x => x.Point), pt)))
							InteriorPoints.Add(new Vertex(index, pt, nature) { Location = p.Location });
						// Counts every given point, taken or not. From index 10 with the middle of
						// three points rejected, vertices 10 and 12 are made and index ends at 13.
						index++;
					}
				}
				internal static bool inside(List<Point2d> ring, Point2d p)
				{
					bool result = false;
					for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
					{
						// Even-odd ray cast towards +X. The half-open test on Y counts a vertex on
						// the ray once and keeps the divisor non-zero. Points on the boundary may
						// fall either way.
						if ((ring[i].Y > p.Y) != (ring[j].Y > p.Y) && p.X < (ring[j].X - ring[i].X) * (p.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
							result = !result;
					}
					return result;
				}
			}

			internal bool Failed { get; private set; } = false;
			internal Triangulator() { }
			/// <summary>The triangles by the vertices' indices, counter-clockwise in the plane; Failed when the polygon can't be triangulated.</summary>
			internal List<Tuple<int, int, int>> triangulate(Polygon polygon, double tol)
			{
				// Reset on every call so a Triangulator can be reused.
				Failed = false;
				Dictionary<int, Point2d> byIndex = new Dictionary<int, Point2d>();
				foreach (Vertex v in polygon.Outline.Concat(polygon.Holes.SelectMany(h => h.Vertices)).Concat(polygon.InteriorPoints))
					byIndex[v.Index] = v.Point;
				int max = byIndex.Count == 0 ? 0 : byIndex.Keys.Max() + 1;
				// Addressed directly by vertex index: indices need not be contiguous, and gaps
				// hold default points. A repeated index keeps its last point.
				Point2d[] points = new Point2d[max];
				foreach (KeyValuePair<int, Point2d> kv in byIndex)
					points[kv.Key] = kv.Value;
				List<int> outer = PolygonTriangulation.clean(polygon.Outline.ConvertAll(x => x.Index), points, tol);
				if (outer.Count < 3)
				{
					Failed = true;
					return new List<Tuple<int, int, int>>();
				}
				// The outline is turned counter-clockwise, which earClip and bridge expect.
				if (PolygonTriangulation.signedArea(outer.ConvertAll(x => points[x])) < 0)
					outer.Reverse();
				int direction = polygon.mDirection == Direction.NorthSouth ? 1 : 0;
				// Holes are bridged from the most extreme outward, measured along the bridging
				// direction.
				foreach (Hole hole in polygon.Holes.OrderByDescending(h => h.Vertices.Max(v => direction == 0 ? v.Point.X : v.Point.Y)))
				{
					List<int> ring = PolygonTriangulation.clean(hole.Vertices.ConvertAll(x => x.Index), points, tol);
					// Holes run clockwise so the spliced ring keeps the inside on one side.
					if (PolygonTriangulation.signedArea(ring.ConvertAll(x => points[x])) > 0)
						ring.Reverse();
					// One hole that cannot be bridged fails the whole polygon.
					if (!PolygonTriangulation.bridge(outer, ring, points, direction, tol))
					{
						Failed = true;
						return new List<Tuple<int, int, int>>();
					}
				}
				List<Tuple<int, int, int>> triangles = PolygonTriangulation.earClip(outer, points, tol);
				if (triangles == null)
				{
					Failed = true;
					return new List<Tuple<int, int, int>>();
				}
				PolygonTriangulation.insertPoints(triangles, points, polygon.InteriorPoints.Select(x => x.Index), tol);
				return triangles;
			}
		}

		/// <summary>Triangulates loops of indexed plane points (outer loop with holes merged into it).</summary>
		internal class Triangulation
		{
			internal class TriangulationNode
			{
				internal enum Nature { General, NorthSouthFocus, EastWestFocus }
			}
			internal class Node : TriangulationNode
			{
				internal int Index { get; }
				internal Point2d Point { get; }
				internal Node(int index, Point2d point) { Index = index; Point = point; }
				/// <summary>
				/// Puts the plane point at z 0, which the bounding box uses.
				/// </summary>
				internal Point3d Location() { return new Point3d(Point.X, Point.Y, 0); }
			}
			internal class Vertex : Node
			{
				internal int PointId { get; set; } = -1;
				internal Vertex(int index, Point2d point) : base(index, point) { }
			}
			internal class Loop
			{
				protected List<Node> mNodes;
				internal Loop(IEnumerable<Node> nodes, double tol) { mNodes = nodes.ToList(); }
				/// <summary>
				/// Returns a copy, so callers cannot change the loop.
				/// </summary>
				internal List<Node> Nodes() { return mNodes.ToList(); }
				internal BoundingBox BoundingBox() { return new BoundingBox(mNodes.Select(x => x.Location())); }
			}
			internal class InnerLoop : Loop
			{
				internal InnerLoop(IEnumerable<Node> nodes, double tol) : base(nodes, tol) { }
			}
			internal class OuterLoop : Loop
			{
				internal OuterLoop(IEnumerable<Node> nodes, double tol) : base(nodes, tol) { }
				/// <summary>Joins the holes into this loop by bridges; unmerged receives the holes that can't be joined.</summary>
				internal void MergeHoles(List<InnerLoop> holes, double tol, ref List<InnerLoop> unmerged)
				{
					Dictionary<int, Point2d> points = new Dictionary<int, Point2d>();
					foreach (Node n in mNodes.Concat(holes.SelectMany(h => h.Nodes())))
						points[n.Index] = n.Point;
					// The first node of each index represents that index when the merged ring is
					// turned back into nodes.
					Dictionary<int, Node> nodes = mNodes.Concat(holes.SelectMany(h => h.Nodes())).GroupBy(x => x.Index).ToDictionary(x => x.Key, x => x.First());
					Point2d[] array = new Point2d[points.Count == 0 ? 0 : points.Keys.Max() + 1];
					foreach (KeyValuePair<int, Point2d> kv in points)
						array[kv.Key] = kv.Value;
					List<int> outer = PolygonTriangulation.clean(mNodes.ConvertAll(x => x.Index), array, tol);
					if (PolygonTriangulation.signedArea(outer.ConvertAll(x => array[x])) < 0)
						outer.Reverse();
					// Holes are tested against the outline before any bridging.
					List<Point2d> outline = outer.ConvertAll(x => array[x]);
					// Bridged along +X, from the hole reaching farthest east.
					foreach (InnerLoop hole in holes.OrderByDescending(h => h.Nodes().Max(n => n.Point.X)))
					{
						List<int> ring = PolygonTriangulation.clean(hole.Nodes().ConvertAll(x => x.Index), array, tol);
						if (ring.Count < 3 || ring.Any(i => !Triangulator.Polygon.inside(outline, array[i])))
						{
							unmerged.Add(hole);
							continue;
						}
						if (PolygonTriangulation.signedArea(ring.ConvertAll(x => array[x])) > 0)
							ring.Reverse();
						// bridge changes outer only on success, so a failed hole leaves the ring
						// as it was.
						if (!PolygonTriangulation.bridge(outer, ring, array, 0, tol))
							unmerged.Add(hole);
					}
					// The loop becomes the merged, counter-clockwise ring, slit vertices repeated.
					mNodes = outer.ConvertAll(x => nodes[x]);
				}
			}
			internal Triangulation() { }
			/// <summary>The triangles of the loop by node indices (empty when it can't be cut).</summary>
			internal List<Tuple<int, int, int>> Triangulate(OuterLoop loop, double tol)
			{
				List<Node> nodes = loop.Nodes();
				Dictionary<int, Point2d> points = new Dictionary<int, Point2d>();
				foreach (Node n in nodes)
					points[n.Index] = n.Point;
				Point2d[] array = new Point2d[points.Count == 0 ? 0 : points.Keys.Max() + 1];
				foreach (KeyValuePair<int, Point2d> kv in points)
					array[kv.Key] = kv.Value;
				List<int> ring = new List<int>();
				foreach (Node n in nodes)
				{
					// Only consecutive repeats of the same index are dropped, not points that are
					// merely close.
					if (ring.Count == 0 || ring[ring.Count - 1] != n.Index)
						ring.Add(n.Index);
				}
				if (ring.Count > 1 && ring[0] == ring[ring.Count - 1])
					ring.RemoveAt(ring.Count - 1);
				if (ring.Count < 3)
					return new List<Tuple<int, int, int>>();
				if (PolygonTriangulation.signedArea(ring.ConvertAll(x => array[x])) < 0)
					ring.Reverse();
				// A ring that cannot be cut gives an empty list.
				return PolygonTriangulation.earClip(ring, array, tol) ?? new List<Tuple<int, int, int>>();
			}

			/// <summary>A corner of a polygon (position in the list and its point).</summary>
			internal class Vertice
			{
				internal int Index { get; }
				internal Point2d Point { get; }
				internal Vertice(int index, double x, double y) { Index = index; Point = new Point2d(x, y); }
			}
			/// <summary>A corner of a polygon with its inside angle.</summary>
			internal class PolyVertex
			{
				internal Vertice Vertex { get; }
				/// <summary>The angle inside the polygon at the corner (above pi at a reflex corner).</summary>
				internal double Angle { get; }
				internal PolyVertex(Vertice vertex, double angle) { Vertex = vertex; Angle = angle; }
			}
			/// <summary>A polygon of corners.</summary>
			internal class TriangulatedPoly
			{
				private List<Vertice> mVertices;
				internal TriangulatedPoly(List<Vertice> vertices, double tol)
				{
					mVertices = new List<Vertice>();
					foreach (Vertice v in vertices)
					{
						// Keeps a corner only if it is farther than tol from the last kept corner,
						// and drops a closing repeat.
						if (mVertices.Count == 0 || mVertices[mVertices.Count - 1].Point.DistanceTo(v.Point) > tol)
							mVertices.Add(v);
					}
					if (mVertices.Count > 1 && mVertices[0].Point.DistanceTo(mVertices[mVertices.Count - 1].Point) <= tol)
						mVertices.RemoveAt(mVertices.Count - 1);
				}
				/// <summary>The corners walked clockwise, each with its inside angle.</summary>
				internal List<PolyVertex> getClockwisePolyVertices()
				{
					List<Vertice> ring = mVertices.ToList();
					// A positive area means counter-clockwise, so the ring is reversed to walk
					// clockwise.
					if (PolygonTriangulation.signedArea(ring.ConvertAll(x => x.Point)) > 0)
						ring.Reverse();
					List<PolyVertex> result = new List<PolyVertex>();
					int n = ring.Count;
					for (int i = 0; i < n; i++)
					{
						Point2d a = ring[(i + n - 1) % n].Point, b = ring[i].Point, c = ring[(i + 1) % n].Point;
						double toPrevious = Math.Atan2(a.Y - b.Y, a.X - b.X), toNext = Math.Atan2(c.Y - b.Y, c.X - b.X);
						// Walking clockwise the inside lies to the right: the angle turns from the previous edge to the next one anticlockwise.
						double angle = toNext - toPrevious;
						// Brought into 0 to 2π. For the clockwise square (0,0),(0,1),(1,1),(1,0),
						// the corner (0,1) gives toPrevious −π/2 and toNext 0, hence π/2.
						while (angle < 0)
							angle += 2 * Math.PI;
						while (angle >= 2 * Math.PI)
							angle -= 2 * Math.PI;
						result.Add(new PolyVertex(ring[i], angle));
					}
					return result;
				}
			}
		}
	}

	public abstract partial class IfcRepresentationItem
	{
		/// <summary>An opening point of a strip triangulation: its plane point, its location and its nature.</summary>
		internal class OpeningPoint
		{
			internal Point2d pt2d;
			internal Point3d p3d = Point3d.Unset;
			/// <summary>
			/// A plain point unless set otherwise.
			/// </summary>
			internal IfcTessellatedFaceSet.StripTriangulator.StripVertex.Nature nature = IfcTessellatedFaceSet.StripTriangulator.StripVertex.Nature.General;
			internal OpeningPoint(Point2d point) { pt2d = point; }
		}
	}
}
