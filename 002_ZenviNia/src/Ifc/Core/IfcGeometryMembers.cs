using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public partial class IfcRoot
	{
		/// <summary>What converting items for another release needs: the release, the geometric settings and the cache of generated geometry.</summary>
		internal class ReleaseConversionOptions
		{
			internal ReleaseVersion Release { get; set; } = ReleaseVersion.IFC4;
			internal IfcRepresentationItem.GeometryGenerateOptions Settings { get; set; }
			internal IfcProduct.GeometryCache GeometryCache { get; set; }
			/// <summary>Length deviation allowed when curves are re-approximated.</summary>
			internal double lenMm { get; set; } = 0.001;
			internal ReleaseConversionOptions(DatabaseIfc db, ReleaseVersion release)
			{
				Release = release;
				Settings = new IfcRepresentationItem.GeometryGenerateOptions(db);
				GeometryCache = new IfcProduct.GeometryCache();
			}
		}
	}

	public partial class BaseClassIfc
	{
		/// <summary>The first entity of type T in the database that refers to this one (directly or through what it refers to).</summary>
		internal T FindHost<T>() where T : BaseClassIfc
		{
			if (mDatabase == null)
				return null;
			foreach (T host in mDatabase.OfType<T>())
			{
				if (host != this && host.Extract<BaseClassIfc>().Contains(this))
					return host;
			}
			return null;
		}
	}

	public partial class IfcRepresentationItem
	{
		/// <summary>The item to write for another release: a replacement when this item's kind differs there, else this item.</summary>
		internal virtual IfcRepresentationItem convertForRelease(IfcRoot.ReleaseConversionOptions options) { return this; }
	}

	public partial class IfcTopologicalRepresentationItem
	{
		/// <summary>Whether the item closes up (no open edges) within tol.</summary>
		internal virtual bool isWatertight(double tol) { return true; }
	}

	public partial class IfcCurve
	{
		/// <summary>Removes the redundant points of the curve's definition.</summary>
		internal virtual void hone() { }
		/// <summary>Snaps the curve's coordinates to multiples of tol.</summary>
		internal virtual void realign(double tol) { }
		/// <summary>The number of segments the curve is written as.</summary>
		internal virtual int lineCount() { return 1; }
		internal virtual bool containsCurve3ds() { return !Is2D(); }
		/// <summary>Scales the curve's points about the origin.</summary>
		internal virtual void transform(double scale)
		{
			foreach (IfcCartesianPoint p in Extract<IfcCartesianPoint>().Distinct())
				p.setLocation(new Point3d(p.Location.X * scale, p.Location.Y * scale, p.Location.Z * scale));
		}
	}

	public partial class IfcSegment
	{
		/// <summary>The segment's curve in the composite's coordinate system.</summary>
		internal virtual Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		internal Point3d EndPoint(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve c = generateCurve(options, cache);
			return c == null ? Point3d.Unset : c.PointAtEnd;
		}
		internal virtual Interval parameterInterval() { return Interval.Unset; }
		internal virtual bool containsCurve3ds() { return false; }
		internal virtual void transform(double scale) { }
		internal virtual int lineCount() { return 1; }
		/// <summary>The segment's length; interval receives its parameter domain.</summary>
		internal double knotLength(out Interval interval)
		{
			interval = parameterInterval();
			Curve c = generateCurve(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase), null);
			if (c == null)
				return 0;
			if (!interval.IsValid)
				interval = c.Domain;
			return c.GetLength();
		}
	}

	public partial class IfcCompositeCurveSegment
	{
		/// <summary>The segment of curve (converted with options; points found in octree are shared); added receives the new step ids.</summary>
		internal IfcCompositeCurveSegment(DatabaseIfc db, Curve curve, bool sameSense, IfcTransitionCode transition, IfcRepresentationItem.ConvertCurveOptions options, NodeOctree octree, List<int> added)
			: base(db, transition)
		{
			mSameSense = sameSense;
			mParentCurve = IfcBoundedCurve.fromCurve(db, curve, options, octree, added);
			added?.Add(StepId);
		}
		internal override Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve c = mParentCurve?.Curve(options, cache);
			if (c == null)
				return null;
			if (!mSameSense)
			{
				c = c.DuplicateCurve();
				c.Reverse();
			}
			return c;
		}
		internal override Interval parameterInterval() { return mParentCurve == null ? Interval.Unset : mParentCurve.parameterInterval(); }
		internal override bool containsCurve3ds() { return mParentCurve != null && mParentCurve.containsCurve3ds(); }
		internal override void transform(double scale) { mParentCurve?.transform(scale); }
		internal override int lineCount() { return mParentCurve == null ? 0 : mParentCurve.lineCount(); }
		/// <summary>Makes the segment run the way its parent runs: a polyline parent of a reversed segment has its points reversed.</summary>
		internal void reorient()
		{
			if (mSameSense || !(mParentCurve is IfcPolyline polyline))
				return;
			List<IfcCartesianPoint> points = polyline.Points.ToList();
			points.Reverse();
			polyline.Points.Clear();
			polyline.Points.AddRange(points);
			mSameSense = true;
		}
	}

	public partial class IfcCurveSegment
	{
		/// <summary>The part of the parent curve from SegmentStart over SegmentLength (lengths along it; a negative length runs backwards), placed by Placement.</summary>
		internal override Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve parent = mParentCurve?.Curve(options, cache);
			if (parent == null)
				return null;
			parent = parent.DuplicateCurve();
			double start = mSegmentStart, end = mSegmentStart + mSegmentLength;
			double t0, t1;
			if (!parent.LengthParameter(Math.Min(start, end), out t0) || !parent.LengthParameter(Math.Max(start, end), out t1))
				return null;
			Curve segment = Math.Abs(t1 - t0) < 1e-12 ? null : parent.Trim(t0, t1);
			if (segment == null)
				return null;
			if (end < start)
				segment.Reverse();
			Point3d origin = segment.PointAtStart;
			segment.Transform(Transform.Translation(Point3d.Origin - origin));
			if (mPlacement != null)
				segment.Transform(mPlacement.Transform());
			return segment;
		}
	}

	public partial class IfcEdge
	{
		/// <summary>The oriented edges using this edge.</summary>
		internal List<IfcOrientedEdge> mOfEdges = new List<IfcOrientedEdge>();
		/// <summary>The unit direction of the edge at loc (a straight edge's is the same everywhere).</summary>
		internal virtual Vector3d Tangent(double loc)
		{
			Vector3d v = EdgeEnd.Location - EdgeStart.Location;
			v.Unitize();
			return v;
		}
		/// <summary>The unit direction at the end of the edge.</summary>
		internal virtual Vector3d Tangent1(double loc) { return Tangent(loc); }
		/// <summary>The edge's curve (a straight edge: the line from start to end).</summary>
		internal virtual Curve getCurve(double tol) { return new LineCurve(EdgeStart.Location, EdgeEnd.Location); }
		/// <summary>The edge's axis: its line from start to end.</summary>
		internal virtual Line getAxis(double tol) { return new Line(EdgeStart.Location, EdgeEnd.Location); }
		/// <summary>Appends the edge to pc, reversed when orientation is false.</summary>
		public virtual bool Append(PolyCurve pc, bool orientation, double tol)
		{
			Curve c = getCurve(tol);
			if (c == null)
				return false;
			if (!orientation)
				c.Reverse();
			return pc.Append(c);
		}
	}

	public partial class IfcLoop
	{
		/// <summary>The loop's points in order (closed).</summary>
		internal List<Point3d> GeneratePoints(double tol)
		{
			Polyline pl = Polyline(tol);
			return pl == null ? new List<Point3d>() : pl.ToList();
		}
		/// <summary>Adds the loop as one planar face (triangles, quads, or a fan of triangles) to mesh, sharing the vertices found in octree.</summary>
		internal bool AddToMesh(Mesh mesh, NodeOctree octree, double tol)
		{
			Polyline pl = Polyline(tol);
			if (pl == null)
				return false;
			List<Point3d> points = pl.ToList();
			if (points.Count > 1 && points[0].DistanceTo(points[points.Count - 1]) < tol)
				points.RemoveAt(points.Count - 1);
			if (points.Count < 3)
				return false;
			List<int> indices = points.ConvertAll(p => meshVertex(mesh, octree, p));
			if (indices.Count == 4)
				mesh.Faces.AddFace(indices[0], indices[1], indices[2], indices[3]);
			else
			{
				for (int i = 1; i + 1 < indices.Count; i++)
					mesh.Faces.AddFace(indices[0], indices[i], indices[i + 1]);
			}
			return true;
		}
		private static int meshVertex(Mesh mesh, NodeOctree octree, Point3d p)
		{
			if (octree != null)
			{
				TreeNode<int, PointLocation> node = octree.findPoint(p);
				if (node != null)
					return node.Item;
			}
			mesh.Vertices.Add(p);
			int index = mesh.Vertices.Count - 1;
			octree?.addPoint(index, p);
			return index;
		}
		/// <summary>Adds the loop's points to octree (by their order in the loop).</summary>
		internal void PopulateOctree(NodeOctree octree)
		{
			Polyline pl = Polyline(octree.mTolerance);
			if (pl == null)
				return;
			foreach (Point3d p in pl)
			{
				if (octree.findPoint(p) == null)
					octree.addPoint(++octree.mMaxIndex, p);
			}
		}
	}

	public partial class IfcPolyLoop
	{
		public IfcPolyLoop(IfcCartesianPoint a, IfcCartesianPoint b, IfcCartesianPoint c, IfcCartesianPoint d) : base(a.Database) { mPolygon.Add(a); mPolygon.Add(b); mPolygon.Add(c); mPolygon.Add(d); }
		/// <summary>The poly loop of a closed polyline (the closing point left out, points within tol of the last dropped), its points shared through octree
		/// (by step id); null points in added. A polyline of fewer than 3 points gives no loop.</summary>
		internal static List<IfcPolyLoop> convertPolyline(DatabaseIfc db, Polyline polyline, NodeOctree octree, double tol, List<int> added)
		{
			List<IfcPolyLoop> result = new List<IfcPolyLoop>();
			if (polyline == null)
				return result;
			List<Point3d> points = new List<Point3d>();
			foreach (Point3d p in polyline)
			{
				if (points.Count == 0 || points[points.Count - 1].DistanceTo(p) > tol)
					points.Add(p);
			}
			if (points.Count > 1 && points[0].DistanceTo(points[points.Count - 1]) < tol)
				points.RemoveAt(points.Count - 1);
			if (points.Count < 3)
				return result;
			List<IfcCartesianPoint> cartesianPoints = new List<IfcCartesianPoint>();
			foreach (Point3d p in points)
			{
				IfcCartesianPoint cp = null;
				TreeNode<int, PointLocation> node = octree?.findPoint(p);
				if (node != null)
					cp = db[node.Item] as IfcCartesianPoint;
				if (cp == null)
				{
					cp = new IfcCartesianPoint(db, p, added);
					octree?.addPoint(cp.StepId, p);
				}
				cartesianPoints.Add(cp);
			}
			IfcPolyLoop loop = new IfcPolyLoop(cartesianPoints);
			added?.Add(loop.StepId);
			result.Add(loop);
			return result;
		}
	}

	public partial class IfcEllipse
	{
		/// <summary>The ellipse on Position (its second axis reversed when sameSense is false).</summary>
		internal Ellipse Ellipse(bool sameSense)
		{
			Plane plane = Plane();
			if (!sameSense)
				plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
			return new Ellipse(plane, mSemiAxis1, mSemiAxis2);
		}
		/// <summary>The parameter of curve (the ellipse as NURBS) nearest to point.</summary>
		internal static double Closest(Ellipse ellipse, NurbsCurve curve, Point3d point, double tol)
		{
			double t;
			return curve.ClosestPoint(point, out t) ? t : curve.Domain.Min;
		}
	}

	public partial class IfcBSplineCurveWithKnots
	{
		/// <summary>The arc the spline is within tol, unset when it is none.</summary>
		internal Arc Arc(double tol)
		{
			Curve c = generateCurve(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, Math.PI / 180), null);
			Arc arc;
			return c != null && c.TryGetArc(out arc, tol) ? arc : Rhino.Geometry.Arc.Unset;
		}
	}

	public partial class IfcTrimmedCurve
	{
		/// <summary>Whether the curve runs against its basis curve.</summary>
		internal bool IsReversed() { return !mSenseAgreement; }
	}

	public partial class IfcCartesianTransformationOperator3D
	{
		/// <summary>The operator of a rigid transform (its scale from the X axis' length); genData receives the new step ids.</summary>
		internal static IfcCartesianTransformationOperator3D construct(DatabaseIfc db, Transform transform, List<int> genData)
		{
			Point3d origin = transform * Point3d.Origin;
			Vector3d x = transform * Vector3d.XAxis, y = transform * Vector3d.YAxis, z = transform * Vector3d.ZAxis;
			double scale = x.Length;
			IfcCartesianTransformationOperator3D result = new IfcCartesianTransformationOperator3D(new IfcCartesianPoint(db, origin, genData));
			x.Unitize(); y.Unitize(); z.Unitize();
			result.Axis1 = new IfcDirection(db, x, genData);
			result.Axis2 = new IfcDirection(db, y, genData);
			result.Axis3 = new IfcDirection(db, z, genData);
			if (Math.Abs(scale - 1) > 1e-9)
				result.Scale = scale;
			genData?.Add(result.StepId);
			return result;
		}
	}

	public partial class IfcSweptAreaSolid
	{
		/// <summary>The solid's placement (identity without a position).</summary>
		internal Transform getObjectLocation() { return mPosition == null ? Transform.Identity : mPosition.Transform(); }
		/// <summary>The solid's coordinate system moved by loc.</summary>
		internal virtual Plane getObjectPosition(Transform loc, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Plane plane = Plane.WorldXY;
			plane.Transform(getObjectLocation());
			plane.Transform(loc);
			return plane;
		}
		/// <summary>Whether the solid is larger than a along its sweep (the kinds that don't know say yes).</summary>
		internal virtual bool bigger(double a) { return true; }
		/// <summary>The solid's bounding box moved by t.</summary>
		internal virtual BoundingBox getBoundingBox(Transform t, double tol)
		{
			BoundingBox bb = GetBoundingBox(false, tol);
			if (bb.IsValid)
				bb.Transform(t);
			return bb;
		}
		/// <summary>The curve along which the solid is swept, moved by lcs (none for the kinds that don't have one).</summary>
		internal virtual Curve getCurve(Transform lcs, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
	}

	public partial class IfcSolidModel
	{
		/// <summary>The items standing for a mesh (a tessellated face set); genData receives the new step ids.</summary>
		internal static List<IfcGeometricRepresentationItem> convertMeshToItems(DatabaseIfc db, Mesh mesh, IfcRepresentationItem.GeometryToIfcOptions options, List<int> genData)
		{
			List<IfcGeometricRepresentationItem> result = new List<IfcGeometricRepresentationItem>();
			IfcTessellatedFaceSet faceSet = IfcTessellatedFaceSet.convertMesh(db, mesh, options, genData);
			if (faceSet != null)
				result.Add(faceSet);
			return result;
		}
	}

	public partial class IfcSurface
	{
		/// <summary>The surface as host geometry over the extent bounds (null for the kinds not generated).</summary>
		internal virtual Surface ReconstructSurface(BoundingBox bounds, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
		/// <summary>The IFC surface of a face's surface: a plane or a cylinder; null for other kinds. genData receives the new step ids.</summary>
		internal static IfcSurface convertBrepFaceSurface(DatabaseIfc db, Surface surface, IfcRepresentationItem.GeometryToIfcOptions options, List<int> genData)
		{
			Plane plane;
			if (surface.TryGetPlane(out plane, options.Tolerance))
				return new IfcPlane(db, plane, genData);
			return null;
		}
	}

	public partial class IfcPlane
	{
		internal override Surface ReconstructSurface(BoundingBox bounds, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return CreateRhinoPlane(Plane(), bounds); }
		/// <summary>The plane surface covering bounds (projected on plane), slightly enlarged.</summary>
		internal static PlaneSurface CreateRhinoPlane(Plane plane, BoundingBox bounds)
		{
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			foreach (Point3d corner in bounds.GetCorners())
			{
				double u, v;
				plane.ClosestParameter(corner, out u, out v);
				minX = Math.Min(minX, u); maxX = Math.Max(maxX, u);
				minY = Math.Min(minY, v); maxY = Math.Max(maxY, v);
			}
			double margin = Math.Max(maxX - minX, maxY - minY) * 0.01 + 1e-6;
			return new PlaneSurface(plane, new Interval(minX - margin, maxX + margin), new Interval(minY - margin, maxY + margin));
		}
	}

	public partial class IfcCylindricalSurface
	{
		internal override Surface ReconstructSurface(BoundingBox bounds, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Cylinder cylinder = RhinoCylinder(bounds);
			return cylinder.IsValid ? cylinder.ToNurbsSurface() : null;
		}
	}

	public partial class DuplicateOptions
	{
		internal partial class GeometryCache
		{
			internal Dictionary<string, IfcCompositeCurve> CompositeCurves = new Dictionary<string, IfcCompositeCurve>();
			internal Dictionary<string, IfcTrimmedCurve> TrimmedCurves = new Dictionary<string, IfcTrimmedCurve>();
			internal Dictionary<string, IfcFace> Faces = new Dictionary<string, IfcFace>();
			internal Dictionary<string, IfcConnectedFaceSet> FaceSets = new Dictionary<string, IfcConnectedFaceSet>();
		}
	}
}

namespace ZenviNia.Ifc
{
	public partial class BaseClassIfc
	{
		/// <summary>Tidies the entity after its model was rearranged (the kinds that keep derived data override it).</summary>
		internal virtual void cleanup() { }
	}

	public partial class IfcCompositeCurve
	{
		/// <summary>The composite keeps no generated geometry of its own (the geometry cache is the caller's), so there is nothing to reset.</summary>
		internal void ResetCache() { }
	}

	public partial class IfcProductDefinitionShape
	{
		/// <summary>Replaces each item that Optimize simplifies by its simpler items.</summary>
		internal void optimiseGeometry(IfcRepresentationItem.GeometryOptimizeOptions options)
		{
			foreach (IfcShapeModel rep in mRepresentations)
			{
				foreach (IfcRepresentationItem item in rep.Items.ToList())
				{
					List<IfcRepresentationItem> optimized = item.Optimize(options);
					if (optimized == null || optimized.Count == 0)
						continue;
					rep.Items.Remove(item);
					rep.Items.AddRange(optimized);
				}
			}
		}
		/// <summary>The breps of the items of the body representations, joined into one (null when there is none).</summary>
		internal Brep getBrepBasedOnItems(IfcRepresentationItem.GeometryOptions options, IfcProduct.GeometryCache cache)
		{
			IfcRepresentationItem.GeometryGenerateOptions generate = new IfcRepresentationItem.GeometryGenerateOptions(options, true);
			List<Brep> breps = new List<Brep>();
			foreach (IfcShapeModel rep in mRepresentations)
			{
				if (rep is IfcTopologyRepresentation)
					continue;
				foreach (IfcRepresentationItem item in rep.Items)
				{
					Brep b = item.getBrepWorker(generate, cache);
					if (b != null)
						breps.Add(b);
				}
			}
			if (breps.Count == 0)
				return null;
			if (breps.Count == 1)
				return breps[0];
			Brep[] joined = Brep.JoinBreps(breps, generate.Tolerance);
			return joined != null && joined.Length > 0 ? joined[0] : null;
		}
	}
}

namespace ZenviNia.Ifc
{
	public partial class IfcRepresentationItem
	{
		public partial class ConvertCurveOptions
		{
			/// <summary>The curve lies in a plane.</summary>
			internal bool Planar { get; set; } = false;
			/// <summary>Coordinates within tolerance of zero are written as zero (X, Y).</summary>
			internal bool SnapX { get; set; } = false;
			internal bool SnapY { get; set; } = false;
			/// <summary>Whether converted curves are checked against the length tolerance and the deviation tolerance.</summary>
			internal bool ToleranceCheck { get; set; } = true;
			internal bool DeviationCheck { get; set; } = true;
			/// <summary>Whether distances are kept within the deviation tolerance.</summary>
			internal bool MaxDistance { get; set; } = false;
			/// <summary>Whether a curve of several segments may become a composite curve, or an indexed poly curve.</summary>
			internal bool AllowCompositeCurve { get; set; } = true;
			internal bool AllowIndexedPolyCurve { get; set; } = true;
			internal bool tlx { get; set; } = false;
		}
	}
}

namespace ZenviNia.Ifc
{
	public partial class IfcFaceBound
	{
		/// <summary>Tidies a poly loop bound: its points are replaced by the points of octree within tolerance (points not found are added to it),
		/// repeated points and points on the straight run between their neighbours are dropped. True when the loop changed.</summary>
		internal bool Optimize(IfcRepresentationItem.GeometryOptimizeOptions options, ZenviNia.Geometry.NodeOctree octree)
		{
			if (!(mBound is IfcPolyLoop loop))
				return false;
			double tol = options.Tolerance;
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
			foreach (IfcCartesianPoint p in loop.Polygon)
			{
				IfcCartesianPoint point = p;
				if (octree != null)
				{
					ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.findPoint(p.Location);
					if (node == null)
						octree.addPoint(p.StepId, p.Location);
					else if (node.Item != p.StepId && mDatabase[node.Item] is IfcCartesianPoint shared)
						point = shared;
				}
				if (points.Count == 0 || points[points.Count - 1] != point)
					points.Add(point);
			}
			while (points.Count > 1 && points[0] == points[points.Count - 1])
				points.RemoveAt(points.Count - 1);
			for (int i = 0; points.Count > 3 && i < points.Count;)
			{
				Point3d a = points[(i + points.Count - 1) % points.Count].Location, b = points[i].Location, c = points[(i + 1) % points.Count].Location;
				Line line = new Line(a, c);
				if (b.DistanceTo(line.ClosestPoint(b, true)) < tol)
					points.RemoveAt(i);
				else
					i++;
			}
			if (points.Count == loop.Polygon.Count && points.SequenceEqual(loop.Polygon))
				return false;
			loop.Polygon.Clear();
			loop.Polygon.AddRange(points);
			return true;
		}
	}

	public partial class IfcEdgeLoop
	{
		/// <summary>Adds the loop's edges to brep loop of surface: vertices by their point's step id (dVertices), edges by the edge's step id (edges),
		/// a trim for each edge with its curve pulled back onto the surface. False when a curve or its pull-back can't be made.</summary>
		internal bool AddLoop(Brep brep, BrepLoop loop, Surface surface, Dictionary<int, BrepVertex> dVertices, Dictionary<int, Tuple<BrepEdge, Curve>> edges, double tol)
		{
			foreach (IfcOrientedEdge oriented in mEdgeList)
			{
				IfcEdge edge = oriented.EdgeElement;
				if (edge == null)
					return false;
				if (!edges.TryGetValue(edge.StepId, out Tuple<BrepEdge, Curve> brepEdge))
				{
					Curve curve = edge.getCurve(tol);
					if (curve == null)
						return false;
					BrepVertex start = brepVertex(brep, edge.EdgeStart, dVertices, tol), end = brepVertex(brep, edge.EdgeEnd, dVertices, tol);
					int curveIndex = brep.AddEdgeCurve(curve);
					BrepEdge added = brep.Edges.Add(start.VertexIndex, end.VertexIndex, curveIndex, tol);
					edges[edge.StepId] = brepEdge = new Tuple<BrepEdge, Curve>(added, curve);
				}
				Curve edgeCurve = brepEdge.Item2.DuplicateCurve();
				if (!oriented.Orientation)
					edgeCurve.Reverse();
				Curve curve2d = surface.Pullback(edgeCurve, tol);
				if (curve2d == null)
					return false;
				int trimCurve = brep.AddTrimCurve(curve2d);
				BrepTrim trim = brep.Trims.Add(brepEdge.Item1, !oriented.Orientation, loop, trimCurve);
				trim.TrimType = BrepTrimType.Mated;
				trim.SetTolerances(tol, tol);
			}
			return true;
		}
		private static BrepVertex brepVertex(Brep brep, IfcVertex vertex, Dictionary<int, BrepVertex> vertices, double tol)
		{
			int key = vertex is IfcVertexPoint vp && vp.VertexGeometry != null ? vp.VertexGeometry.StepId : vertex.StepId;
			if (!vertices.TryGetValue(key, out BrepVertex result))
				vertices[key] = result = brep.Vertices.Add(vertex.Location, tol);
			return result;
		}
	}
}
