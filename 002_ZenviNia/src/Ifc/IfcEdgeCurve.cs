/*
 * Holds an IFC edge whose shape comes from a referenced curve, plus a flag telling whether the
 * edge runs with or against that curve, and turns it into Rhino geometry. Most geometric queries
 * first call the Arc(ptStart, ptEnd, ...) overload. That overload tries to read the curve as a
 * circular arc between the two vertex locations. When it fails, the query falls back to a straight
 * line between the vertices, an ellipse trimmed to them, or the curve's own generated geometry.
 * STEP text is written and parsed in the same order: inherited attributes, then the curve link,
 * then the sense flag. Conversion from Rhino curves picks a line, a circle or a bounded curve, and
 * records each new entity's StepId in genData.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using ZenviNia.Geometry;
using ZenviNia.STEP;
using Rhino.Geometry;
using alveLor;

namespace ZenviNia.Ifc
{
	[Serializable]
	public partial class IfcEdgeCurve : IfcEdge, IfcCurveOrEdgeCurve
	{
		internal IfcCurve mEdgeGeometry;
		internal bool mSameSense;
		/// <summary>
		/// Setting the curve also points the curve's mOfEdge back at this edge, so assigning null
		/// throws.
		/// </summary>
		public IfcCurve EdgeGeometry { get { return mEdgeGeometry; } set
			{ mEdgeGeometry = value; value.mOfEdge = this; } }
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }
		internal IfcEdgeCurve() : base() 
		{ }
		internal IfcEdgeCurve(DatabaseIfc db, IfcEdgeCurve e, DuplicateOptions options) : base(db,  e, options)
		{
			// The curve is duplicated into the target database and assigned through the property,
			// so the copy's back-link names the new edge.
			EdgeGeometry = db.Factory.Duplicate(e.EdgeGeometry) as IfcCurve;
			mSameSense = e.mSameSense;
		}
		/// <summary>
		/// Constructs an IfcEdgeCurve with the supplied vertices, curve and sense
		/// </summary>
		/// <param name="start">The Start IfcVertexPoint</param>
		/// <param name="end">The End IfcVertexPoint</param>
		/// <param name="edge">The underlying IfcCurve</param>
		/// <param name="sense">The sense of the edge (true if the same direction as start and end indicated)</param>
		public IfcEdgeCurve(IfcVertexPoint start, IfcVertexPoint end, IfcCurve edge, bool sense) : base(start, end)
		{
			EdgeGeometry = edge;
			mSameSense = sense;
		}
		protected override List<T> Extract<T>(Type t)
		{
			List<T> list = base.Extract<T>(t);
			// Items found in the edge's curve are appended after those the base collects.
			list.AddRange(EdgeGeometry.Extract<T>());
			return list;
		}
		/// <summary>
		/// The curve is written as a "#id" reference, followed by the sense flag, and parse reads
		/// them back in this order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEdgeGeometry.StepId.ToString() + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void parse(string str, ref int nStart, ReleaseVersion release, int nLength, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref nStart, release, nLength, dictionary);
			// The referenced curve must already be in the dictionary, or the indexer throws
			// KeyNotFoundException.
			EdgeGeometry = dictionary[ParserSTEP.StripLink(str, ref nStart, nLength)] as IfcCurve;
			mSameSense = ParserSTEP.StripBool(str, ref nStart, nLength);
		}
		/// <summary>
		/// Unlike the other public constructor, this one assigns the field directly, so the curve's
		/// mOfEdge is not set; the edge's own StepId is recorded in genData.
		/// </summary>
		public IfcEdgeCurve(IfcVertexPoint start, IfcVertexPoint end, IfcCurve edge, bool sense, List<int> genData) : base(start, end)
		{
			genData.Add(StepId);
			mEdgeGeometry = edge;
			mSameSense = sense;
		}
		protected override bool DisposeWorker(bool children)
		{
			if (children)
				EdgeGeometry?.Dispose(true);
			return base.DisposeWorker(children);
		}
		/// <summary>
		/// Detaches nextEdge from both its vertices, then replaces each oriented edge that uses
		/// nextEdge inside its loop with one of this edge's two oriented edges, mOfEdges[0] and
		/// mOfEdges[1].
		/// </summary>
		internal void SwitchStart(IfcEdgeCurve nextEdge)
		{
			nextEdge.EdgeStart.mAttachedEdges.Remove(nextEdge);
			nextEdge.EdgeEnd.mAttachedEdges.Remove(nextEdge);
			IfcOrientedEdge fwd = mOfEdges[0];
			IfcOrientedEdge rev = mOfEdges[1];
			// If the edges share a start or an end, fwd becomes mOfEdges[1] only when its
			// Orientation is true. Otherwise fwd becomes mOfEdges[1] only when its Orientation is
			// false. Either way, occurrences of nextEdge with Orientation true are replaced by
			// fwd.
			if (nextEdge.EdgeEnd.StepId == this.EdgeEnd.StepId || nextEdge.mEdgeStart.StepId == this.mEdgeStart.StepId)
			{
				if (rev.Orientation)
				{
					fwd = mOfEdges[1];
					rev = mOfEdges[0];
				}
			}
			else if (!rev.Orientation)
			{
				fwd = mOfEdges[1];
				rev = mOfEdges[0];
			}
			// Iterates over a copied list; each replacement is put in at the old position, so the
			// loop's edge order is kept.
			foreach (IfcOrientedEdge ooe in nextEdge.mOfEdges.ToList())
			{
				LIST<IfcOrientedEdge> edges = ooe.mOfLoop.EdgeList;
				int nindex = edges.ConvertAll(x => x.StepId).IndexOf(ooe.StepId);
				edges.RemoveAt(nindex);
				edges.Insert(nindex, ooe.Orientation ? fwd : rev);
			}
		}
		internal override int GetCoreStepId()
		{
			// The pattern test is false for a null curve, and the edge's own StepId is then used.
			if (EdgeGeometry is IfcCurve ia)
				return ia.GetCoreStepId();
			return StepId;
		}
		internal override Vector3d Tangent(double loc)
		{
			// For non-line curves, the tangent is taken at the start angle of the arc between the
			// vertices, or else at the start of getCurve, which receives loc as its tolerance.
			if (mEdgeGeometry is IfcLine)
				return base.Tangent(loc);
			else
			{
				Arc arc = Rhino.Geometry.Arc.Unset;
				Point3d p0 = EdgeStart.Location, p1 = EdgeEnd.Location;
				if (Arc(p0, p1, out arc, Database.Tolerance))
					return arc.TangentAt(arc.AngleDomain.Min);
				return this.getCurve(loc).TangentAtStart;
			}
		}
		internal override Vector3d Tangent1(double loc)
		{
			// End-point counterpart of Tangent: it uses the arc's maximum angle, or TangentAtEnd.
			if (mEdgeGeometry is IfcLine)
				return base.Tangent(loc);
			else
			{
				Arc arc = Rhino.Geometry.Arc.Unset;
				Point3d p0 = EdgeStart.Location, p1 = EdgeEnd.Location;
				if (Arc(p0, p1, out arc, Database.Tolerance))
					return arc.TangentAt(arc.AngleDomain.Max);
				return this.getCurve(loc).TangentAtEnd;
			}
		}
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			Arc a = Rhino.Geometry.Arc.Unset;
			// An arc gives its own box, a line gives the box of its two vertices, and any other
			// case goes to the base.
			if (EdgeStart is IfcVertexPoint s && EdgeEnd is IfcVertexPoint e)
			{
				Point3d p0 = s.Location, p1 = e.Location;
				if (Arc(p0, p1, out a, tol))
					return a.BoundingBox();
				else if (EdgeGeometry is IfcLine)
				{
					BoundingBox box = BoundingBox.Empty;
					box.Union(p0); box.Union(p1);
					return box;
				}
			}
			return base.GetBoundingBox(accurate, tol);
		}
		internal Line StraightLine(double tol)
		{
			IfcCurve curve = EdgeGeometry;
			if (curve is IfcLine)
				return new Line(EdgeStart.Location, EdgeEnd.Location);
			// A non-line curve still gives the vertex-to-vertex line when its generated geometry
			// is linear within tol; otherwise Line.Unset is returned.
			if (curve.Curve(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, Database.ToleranceAngleRadians)).IsLinear(tol))
				return new Line(EdgeStart.Location, EdgeEnd.Location);
			return Rhino.Geometry.Line.Unset;
		}
		internal Circle Circle(double tol)
		{
			Arc arc = Rhino.Geometry.Arc.Unset;
			if (Arc(EdgeStart.Location, EdgeEnd.Location, out arc, tol))
			{
				if (arc.IsValid)
				{
					// Only full turns qualify. For example, coincident vertices produce a 2π arc,
					// which becomes a Circle.
					if (arc.IsCircle)
						return new Circle(arc);
				}
			}
			return Rhino.Geometry.Circle.Unset;
		}
		internal Arc Arc(double tol)
		{
			Arc arc = Rhino.Geometry.Arc.Unset;
			if (Arc(EdgeStart.Location, EdgeEnd.Location, out arc, tol))
			{
				if (arc.IsValid)
					return arc;
			}
			return Rhino.Geometry.Arc.Unset;
		}
		internal bool Arc(Point3d ptStart, Point3d ptEnd, out Arc _arc, double tol)
		{
			_arc = Rhino.Geometry.Arc.Unset;
			Circle c;
			IfcCurve curve = EdgeGeometry;
			// An ellipse whose semi-axes differ by less than tol is treated as a circle of
			// SemiAxis1. For example, axes 5.0 and 5.0005 with tol 0.001 give radius 5.
			if (curve is IfcCircle i)
				c = i.Circle;
			else if (curve is IfcEllipse e && Math.Abs(e.SemiAxis1 - e.SemiAxis2) < tol)
				c = new Circle(e.Plane(), e.SemiAxis1);
			else if (curve is IfcBSplineCurveWithKnots bsc)
			{
				// B-spline and intersection curves answer with their own arc test and skip the
				// vertex-based construction below.
				_arc = bsc.Arc(tol);
				return _arc.IsValid;
			}
			else if (curve is IfcIntersectionCurve ic && ic.Curve3D.Curve(new IfcRepresentationItem.GeometryGenerateOptions(tol, Database.Tolerance, Database.ToleranceAngleRadians)).IsArc(tol, out _arc))
				return _arc.IsValid;
			else
				return false;
			if (!c.IsValid)
				return false;
			// The circle is reversed when SameSense is false, so its direction follows the edge.
			if (!SameSense)
				c.Reverse();
			// Coincident vertices give a full-turn arc. Otherwise the arc starts at ptStart with
			// the circle's tangent at its closest parameter and ends at ptEnd.
			if (ptStart.DistanceTo(ptEnd) < tol)
				_arc = new Rhino.Geometry.Arc(c, valleBex.TWOPI);
			else
			{
				c.ClosestParameter(ptStart, out double t0);
				Vector3d v = c.TangentAt(t0);
				_arc = new Rhino.Geometry.Arc(ptStart, v, ptEnd);
			}
			return true;
		}
		public override bool Append(PolyCurve pc, bool orientation, double tol)
		{
			Arc arc = Rhino.Geometry.Arc.Unset;
			if (EdgeStart is IfcVertexPoint ivps && EdgeEnd is IfcVertexPoint ivpe)
			{
				Point3d p0 = ivps.Location;
				Point3d p1 = ivpe.Location;
				if (Arc(p0, p1, out arc, tol))
				{
					// The orientation argument flips the arc, or swaps the line ends, so the piece
					// runs in the loop's direction.
					if (!orientation)
						arc.Reverse();
					return pc.Append(arc);
				}
				else if (EdgeGeometry is IfcLine)
				{
					if (orientation)
						return pc.Append(new Line(p0, p1));
					else
						return pc.Append(new Line(p1, p0));
				}
				else if (EdgeGeometry is IfcEllipse ellipse)
				{
					Ellipse e = ellipse.Ellipse(SameSense);
					NurbsCurve nc = e.ToNurbsCurve();
					// A closed ellipse, with vertices within tol of each other, is appended whole.
					if (p0.DistanceTo(p1) < tol)
					{
						if (!orientation)
							nc.Reverse();
						return pc.Append(nc.DuplicateCurve());
					}
					ellipse.Position.Plane();
					Curve c = null;
					double t0 = 0, t1 = 0;
					// The curve is trimmed between the closest parameters. If ClosestPoint fails
					// or Trim yields null, IfcEllipse.Closest supplies the parameters instead.
					if (nc.ClosestPoint(p0, out t0) && nc.ClosestPoint(p1, out t1))
						c = nc.Trim(t0, t1);
					if (c == null)
					{
						t0 = ZenviNia.Ifc.IfcEllipse.Closest(e, nc, p0, tol);
						t1 = ZenviNia.Ifc.IfcEllipse.Closest(e, nc, p1, tol);
						c = nc.Trim(t0, t1);
					}
					// The trimmed ends are snapped onto the exact vertex locations.
					c.SetStartPoint(p0);
					c.SetEndPoint(p1);
					if (!orientation)
						c.Reverse();
					return pc.Append(c.DuplicateCurve());
				}
			}
			// Fallback: the generated curve is reversed once for !mSameSense and once for
			// !orientation, so when both are false it keeps its original direction.
			Curve nurbs = EdgeGeometry.Curve(new IfcRepresentationItem.GeometryGenerateOptions(tol, Database.Tolerance, Database.ToleranceAngleRadians));
			if (nurbs == null)
				return false;
			if (!mSameSense)
				nurbs.Reverse();
			if (!orientation)
				nurbs.Reverse();
			return pc.Append(nurbs.DuplicateCurve());
		}
		internal override Curve getCurve(double tol)
		{
			Curve c = null;
			// Same choice of arc, line, ellipse or generated curve as Append, but without a loop
			// orientation.
			if (EdgeStart is IfcVertexPoint s && EdgeEnd is IfcVertexPoint e)
			{
				Point3d p0 = s.Location, p1 = e.Location;
				Arc arc = Rhino.Geometry.Arc.Unset;
				if (Arc(p0, p1, out arc, tol))
					return new ArcCurve(arc);
				else if (EdgeGeometry is IfcLine)
					return new LineCurve(p0, p1);
				else if (EdgeGeometry is IfcEllipse ellipse)
				{
					Ellipse e1 = ellipse.Ellipse(SameSense);
					NurbsCurve nc = e1.ToNurbsCurve();
					if (p0.DistanceTo(p1) < tol)
						return nc;
					ellipse.Position.Plane();
					double t0 = 0, t1 = 0;
					if (nc.ClosestPoint(p0, out t0) && nc.ClosestPoint(p1, out t1))
						c = nc.Trim(t0, t1);
					if (c == null)
					{
						t0 = ZenviNia.Ifc.IfcEllipse.Closest(e1, nc, p0, tol);
						t1 = ZenviNia.Ifc.IfcEllipse.Closest(e1, nc, p1, tol);
						c = nc.Trim(t0, t1);
					}
					c.SetStartPoint(p0);
					c.SetEndPoint(p1);
					return c;
				}
			}
			c = EdgeGeometry.Curve(new IfcRepresentationItem.GeometryGenerateOptions(tol, Database.Tolerance, Database.ToleranceAngleRadians));
			if (c == null)
				return null;
			if (!mSameSense)
				c.Reverse();
			return c;
		}
		internal override Line getAxis(double tol)
		{
			// Vertex locations are preferred. Only an IfcLine with missing vertex points falls
			// back to the curve's own line.
			Line l = EdgeStart is IfcVertexPoint v1 && EdgeEnd is IfcVertexPoint v2 ? new Line(v1.Location, v2.Location) : Rhino.Geometry.Line.Unset;
			if (EdgeGeometry is IfcLine c1)
				return l.IsValid ? l : c1.Line();
			Curve curve = EdgeGeometry.Curve(new IfcRepresentationItem.GeometryGenerateOptions(tol, Database.Tolerance, Database.ToleranceAngleRadians));
			// Other curves give an axis only when their generated geometry is linear within tol.
			if (curve.IsLinear(tol))
			{
				return l.IsValid ? l : new Line(curve.PointAtStart, curve.PointAtEnd);
			}
			return Rhino.Geometry.Line.Unset;
		}
		internal static IfcEdgeCurve Create(DatabaseIfc db, Curve curve, NodeOctree vertexTree, bool sameSense, double tol, double angleTol, NodeOctree pointTree)
		{
			// Each end is first looked up in vertexTree. If it is missing, a point is reused from
			// pointTree or created and registered there, and a new vertex is added to vertexTree.
			// Edges meeting at a location therefore share one vertex and one point, both resolved
			// by StepId through db.
			TreeNode<int, PointLocation> startNode = vertexTree.findPoint(curve.PointAtStart);
			TreeNode<int, PointLocation> endNode = vertexTree.findPoint(curve.PointAtEnd);
			IfcCartesianPoint point = null;
			if (startNode == null)
			{
				TreeNode<int, PointLocation> pointNode = pointTree.findPoint(curve.PointAtStart);
				if (pointNode == null)
				{
					point = new IfcCartesianPoint(db, curve.PointAtStart);
					pointTree.addPoint(point.StepId, curve.PointAtStart);
				}
				else
					point = db[pointNode.Item] as IfcCartesianPoint;
				IfcVertexPoint vertex = new IfcVertexPoint(point);
				startNode = vertexTree.addPoint(vertex.StepId, curve.PointAtStart);
			}
			if (endNode == null)
			{
				TreeNode<int, PointLocation> pointNode = pointTree.findPoint(curve.PointAtEnd);
				if (pointNode == null)
				{
					point = new IfcCartesianPoint(db, curve.PointAtEnd);
					pointTree.addPoint(point.StepId, curve.PointAtEnd);
				}
				else
					point = db[pointNode.Item] as IfcCartesianPoint;
				IfcVertexPoint vertex = new IfcVertexPoint(point);
				endNode = vertexTree.addPoint(vertex.StepId, curve.PointAtEnd);
			}
			IfcVertexPoint start = db[startNode.Item] as IfcVertexPoint;
			IfcVertexPoint end = db[endNode.Item] as IfcVertexPoint;
			IfcBoundedCurve boundedCurve = IfcBoundedCurve.fromCurve(db, curve, new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol), pointTree, new List<int>());
			// Returns null when the curve cannot be converted to a bounded curve.
			if (boundedCurve == null)
				return null;
			return new IfcEdgeCurve(start, end, boundedCurve, sameSense);
		}
		/// <summary>
		/// Constructor that converts a Rhino Curve into an IfcEdgeCurve
		/// </summary>
		/// <param name="start">The Start IfcVertexPoint</param>
		/// <param name="end">The End IfcVertexPoint</param>
		/// <param name="options">Settings indicating accuracy and methods to use for conversion</param>
		internal IfcEdgeCurve(IfcVertexPoint start, IfcVertexPoint end, Curve c, IfcRepresentationItem.ConvertCurveOptions options) : this(start, end, c, options, new List<int>())
		{ }
		internal IfcEdgeCurve(IfcVertexPoint start, IfcVertexPoint end, Curve c, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(start, end)
		{
			genData.Add(StepId);
			double dTol = options.Tolerance, dAngleTol = options.AngleTolerance, dShortLine = options.ShortLineLength, dDevTol = options.DeviationTolerance;
			Arc arc = Rhino.Geometry.Arc.Unset;
			// A linear curve becomes an IfcLine from the start vertex point along the unit
			// direction. For example, (0,0,0) to (3,4,0) gives (0.6,0.8,0).
			if (c.IsLinear(dTol))
			{
				Vector3d v = c.PointAtEnd - c.PointAtStart;
				v.Unitize();
				EdgeGeometry = new IfcLine(start.VertexGeometry as IfcCartesianPoint, new IfcVector(Database, v, genData));
				genData.Add(mEdgeGeometry.StepId);
			}
			else if (!CurvePolylineTools.IsArc(c, dDevTol, dTol, dAngleTol, out arc))
			{
				EdgeGeometry = ZenviNia.Ifc.IfcBoundedCurve.fromCurve(Database, c, options, genData);
				genData.Add(mEdgeGeometry.StepId);
			}
			else
			{ 
				// A curve detected as an arc becomes an IfcCircle on the arc's plane with the
				// arc's radius.
				EdgeGeometry = new IfcCircle(new IfcAxis2Placement3D(Database, arc.Plane, genData), arc.Radius);
				genData.Add(mEdgeGeometry.StepId);
			}
			// Every branch sets the sense to true.
			SameSense = true;
		}
		internal bool SmallLengths(double shortLine, double tol)
		{
			Point3d p0 = EdgeStart.Location, p1 = EdgeEnd.Location;
			double dist = p0.DistanceTo(p1);
			// Vertices farther apart than shortLine are never small.
			if (dist > shortLine)
				return false;
			if (EdgeGeometry is IfcLine)
				return true;
			if (Arc(p0, p1, out Arc arc, tol))
			{
				// Arcs compare their length. For example, a semicircle on a chord of 0.5 has
				// length 0.785, which is under shortLine 1.
				return arc.Length < shortLine;
			}
			else if (EdgeGeometry is IfcEllipse ier)
				return p0.DistanceTo(ier.Curve(new IfcRepresentationItem.GeometryGenerateOptions(Database)).PointAtStart) > shortLine;
			return true;
		}
	}
}
