/*
 * Builds IFC boundary topology, from vertices and edges through oriented edges and loops to face
 * bounds and surface faces, each readable from and writable to STEP and JSON. Back references tie
 * the layers together: edge setters keep each vertex's attached-edge set current, oriented edges
 * register with the edge they follow, and loops mark the oriented edges they own. An oriented edge
 * takes its start and end from its underlying edge and its direction, so walking a loop's oriented
 * edges follows the loop. Loops turn into closed polylines, with near-coincident points merged
 * within a tolerance, and from there into curves. Extract passes from a parent to its children so
 * a search reaches the points at the bottom.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcVertex: a topological point.</summary>
	[Serializable]
	public partial class IfcVertex : IfcTopologicalRepresentationItem
	{
		/// <summary>The edges this vertex starts or ends.</summary>
		internal HashSet<IfcEdge> mAttachedEdges = new HashSet<IfcEdge>();
		/// <summary>Where the vertex is (unset without geometry).</summary>
		public virtual Point3d Location { get { return Point3d.Unset; } }

		internal IfcVertex() : base() { }
		protected IfcVertex(DatabaseIfc db) : base(db) { }
		internal IfcVertex(DatabaseIfc db, IfcVertex v, DuplicateOptions options) : base(db, v, options) { }
		/// <summary>
		/// A bare vertex carries no attributes, so its attribute text is a single blank.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return " "; }
	}

	/// <summary>IfcVertexPoint: VertexGeometry IfcPoint.</summary>
	[Serializable]
	public partial class IfcVertexPoint : IfcVertex, IfcPointOrVertexPoint
	{
		/// <summary>
		/// The point the vertex stands at; Location returns Point3d.Unset while it is null.
		/// </summary>
		internal IfcPoint mVertexGeometry = null;
		public IfcPoint VertexGeometry { get { return mVertexGeometry; } set { mVertexGeometry = value; } }
		public override Point3d Location { get { return mVertexGeometry == null ? Point3d.Unset : mVertexGeometry.Location; } }

		internal IfcVertexPoint() : base() { }
		/// <summary>
		/// The geometry is duplicated through the factory so the copy refers to a point in the
		/// target database.
		/// </summary>
		internal IfcVertexPoint(DatabaseIfc db, IfcVertexPoint v, DuplicateOptions options) : base(db, v, options) { VertexGeometry = db.Factory.Duplicate(v.VertexGeometry, options); }
		/// <summary>
		/// The vertex is placed in the same database as the point it wraps.
		/// </summary>
		public IfcVertexPoint(IfcPoint point) : base(point.Database) { mVertexGeometry = point; }
		public IfcVertexPoint(DatabaseIfc db, Point3d point) : base(db) { mVertexGeometry = new IfcCartesianPoint(db, point); }
		/// <summary>ids receives the step ids of the point and vertex made.</summary>
		internal IfcVertexPoint(DatabaseIfc db, Point3d point, List<int> ids) : base(db) { mVertexGeometry = new IfcCartesianPoint(db, point, ids); ids?.Add(StepId); }

		/// <summary>
		/// The only attribute is a link to the point, such as "#25".
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mVertexGeometry.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The link is resolved among already-created entities; anything that is not a point
			// gives null.
			mVertexGeometry = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcPoint;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["VertexGeometry"] = mVertexGeometry.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			VertexGeometry = mDatabase.ParseJsonObject<IfcPoint>(obj["VertexGeometry"] as JObject);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			// Geometry is searched only when present.
			if (mVertexGeometry != null)
				result.AddRange(mVertexGeometry.Extract<T>());
			return result;
		}
	}

	/// <summary>IfcEdge: EdgeStart IfcVertex; EdgeEnd IfcVertex.</summary>
	[Serializable]
	public partial class IfcEdge : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// Setting the ends through the properties, not these fields, keeps each vertex's
		/// attached-edge set in step.
		/// </summary>
		internal IfcVertex mEdgeStart = null, mEdgeEnd = null;
		/// <summary>
		/// The old vertex forgets this edge before the new one records it, so reassigning leaves no
		/// stale entry; a null value just detaches.
		/// </summary>
		public IfcVertex EdgeStart { get { return mEdgeStart; } set { if (mEdgeStart != null) mEdgeStart.mAttachedEdges.Remove(this); mEdgeStart = value; if (value != null) value.mAttachedEdges.Add(this); } }
		public IfcVertex EdgeEnd { get { return mEdgeEnd; } set { if (mEdgeEnd != null) mEdgeEnd.mAttachedEdges.Remove(this); mEdgeEnd = value; if (value != null) value.mAttachedEdges.Add(this); } }

		internal IfcEdge() : base() { }
		protected IfcEdge(DatabaseIfc db) : base(db) { }
		internal IfcEdge(DatabaseIfc db, IfcEdge e, DuplicateOptions options) : base(db, e, options)
		{
			// Going through the properties attaches the copy to the duplicated vertices as well.
			if (e.mEdgeStart != null)
				EdgeStart = db.Factory.Duplicate(e.EdgeStart, options);
			if (e.mEdgeEnd != null)
				EdgeEnd = db.Factory.Duplicate(e.EdgeEnd, options);
		}
		/// <summary>
		/// The edge joins the database of its start vertex.
		/// </summary>
		public IfcEdge(IfcVertex start, IfcVertex end) : base(start.Database) { EdgeStart = start; EdgeEnd = end; }

		/// <summary>
		/// The box is taken from the two end locations only, not from any curve between them.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol) { return new BoundingBox(new Point3d[] { EdgeStart.Location, EdgeEnd.Location }); }

		/// <summary>
		/// The start is written first, then the end, each through ObjToLinkString.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mEdgeStart) + "," + ParserSTEP.ObjToLinkString(mEdgeEnd); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			int id = ParserSTEP.StripLink(str, ref pos, len);
			// Only a positive id is looked up; otherwise that end stays as it was. Assignment goes
			// through the property so the vertex records the edge.
			if (id > 0)
				EdgeStart = dictionary[id] as IfcVertex;
			id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				EdgeEnd = dictionary[id] as IfcVertex;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (mEdgeStart != null)
				obj["EdgeStart"] = mEdgeStart.getJson(this, options);
			if (mEdgeEnd != null)
				obj["EdgeEnd"] = mEdgeEnd.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each end is read only when present as an object, and set through the property so
			// attachment is recorded.
			if (obj["EdgeStart"] is JObject s)
				EdgeStart = mDatabase.ParseJsonObject<IfcVertex>(s);
			if (obj["EdgeEnd"] is JObject e)
				EdgeEnd = mDatabase.ParseJsonObject<IfcVertex>(e);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mEdgeStart != null)
				result.AddRange(mEdgeStart.Extract<T>());
			// When both ends are the same vertex it is searched once, so a closed edge does not
			// report its point twice.
			if (mEdgeEnd != null && mEdgeEnd != mEdgeStart)
				result.AddRange(mEdgeEnd.Extract<T>());
			return result;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Detaches the edge from both vertices before the base disposal, so vertices stop
			// referring to it.
			if (mEdgeStart != null)
				mEdgeStart.mAttachedEdges.Remove(this);
			if (mEdgeEnd != null)
				mEdgeEnd.mAttachedEdges.Remove(this);
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcOrientedEdge: EdgeStart, EdgeEnd (derived, written *); EdgeElement IfcEdge; Orientation IfcBoolean.</summary>
	[Serializable]
	public partial class IfcOrientedEdge : IfcEdge
	{
		/// <summary>
		/// The edge this one follows; its ends supply this edge's start and end.
		/// </summary>
		internal IfcEdge mEdgeElement = null;
		/// <summary>
		/// True follows EdgeElement in its own direction; false swaps start and end.
		/// </summary>
		internal bool mOrientation = true;
		/// <summary>The loop this edge is in.</summary>
		internal IfcEdgeLoop mOfLoop = null;
		public IfcEdge EdgeElement
		{
			get { return mEdgeElement; }
			// Switching the underlying edge removes this edge from the old one's user list, adds
			// it to the new one without duplicates, then recomputes start and end.
			set
			{
				if (mEdgeElement != null)
					mEdgeElement.mOfEdges.Remove(this);
				mEdgeElement = value;
				if (value != null && !value.mOfEdges.Contains(this))
					value.mOfEdges.Add(this);
				setVertices();
			}
		}
		/// <summary>
		/// Changing direction recomputes start and end at once.
		/// </summary>
		public bool Orientation { get { return mOrientation; } set { mOrientation = value; setVertices(); } }

		internal IfcOrientedEdge() : base() { }
		/// <summary>
		/// The direction is copied before the duplicated edge is assigned, so the derived ends come
		/// out right.
		/// </summary>
		internal IfcOrientedEdge(DatabaseIfc db, IfcOrientedEdge e, DuplicateOptions options) : base(db, e, options) { mOrientation = e.mOrientation; EdgeElement = db.Factory.Duplicate(e.EdgeElement, options); }
		/// <summary>
		/// Same order: direction first, then the edge, whose setter derives the ends.
		/// </summary>
		public IfcOrientedEdge(IfcEdge edge, bool orientation) : base(edge.Database) { mOrientation = orientation; EdgeElement = edge; }
		private void setVertices()
		{
			// With no underlying edge the ends are left untouched.
			if (mEdgeElement == null)
				return;
			// An underlying edge from A to B with orientation false gives start B and end A. The
			// fields are set directly, so the vertices' attached-edge sets do not list the
			// oriented edge.
			mEdgeStart = mOrientation ? mEdgeElement.EdgeStart : mEdgeElement.EdgeEnd;
			mEdgeEnd = mOrientation ? mEdgeElement.EdgeEnd : mEdgeElement.EdgeStart;
		}

		/// <summary>
		/// Start and end are derived, so each is written as "*", followed by the link to the
		/// underlying edge and the direction.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "*,*,#" + mEdgeElement.StepId + "," + ParserSTEP.BoolToString(mOrientation); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Skips the two derived fields.
			ParserSTEP.StripField(str, ref pos, len);
			ParserSTEP.StripField(str, ref pos, len);
			mOrientation = true;
			IfcEdge edge = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcEdge;
			// Orientation is read before EdgeElement is assigned because the setter derives the
			// ends from the current direction.
			mOrientation = ParserSTEP.StripBool(str, ref pos, len);
			EdgeElement = edge;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			// Only the two stored attributes are written; start and end follow from them.
			obj["EdgeElement"] = mEdgeElement.getJson(this, options);
			obj["Orientation"] = mOrientation;
		}
		internal override void parseJObject(JObject obj)
		{
			// A missing Orientation counts as true; it is set before EdgeElement for the same
			// reason as in parse.
			mOrientation = obj["Orientation"] == null || obj["Orientation"].Value<bool>();
			EdgeElement = mDatabase.ParseJsonObject<IfcEdge>(obj["EdgeElement"] as JObject);
		}
		protected override List<T> Extract<T>(Type type)
		{
			// Starts from an empty list instead of the base result and adds itself only when it
			// matches both T and the requested type; its vertices are reached through EdgeElement,
			// not through the derived ends.
			List<T> result = new List<T>();
			if (this is T t && type.IsAssignableFrom(GetType()))
				result.Add(t);
			if (mEdgeElement != null)
				result.AddRange(mEdgeElement.Extract<T>());
			return result;
		}
	}

	/// <summary>IfcLoop: abstract supertype of face boundaries.</summary>
	[Serializable]
	public abstract partial class IfcLoop : IfcTopologicalRepresentationItem
	{
		protected IfcLoop() : base() { }
		protected IfcLoop(DatabaseIfc db) : base(db) { }
		protected IfcLoop(DatabaseIfc db, IfcLoop l, DuplicateOptions options) : base(db, l, options) { }
		/// <summary>The loop's points in order, closed (the first repeated at the end).</summary>
		internal abstract Polyline Polyline(double tol);
		/// <summary>The loop as a closed curve.</summary>
		internal virtual Curve getCurve(double tol)
		{
			// Returns null only when Polyline does; otherwise the closed polyline becomes a
			// PolylineCurve.
			Polyline pl = Polyline(tol);
			return pl == null ? null : new PolylineCurve(pl);
		}
	}

	/// <summary>IfcPolyLoop: Polygon LIST [3:?] OF IfcCartesianPoint.</summary>
	[Serializable]
	public partial class IfcPolyLoop : IfcLoop
	{
		/// <summary>
		/// The polygon's corner points in order; Polyline adds the closing point.
		/// </summary>
		internal LIST<IfcCartesianPoint> mPolygon = new LIST<IfcCartesianPoint>();
		public LIST<IfcCartesianPoint> Polygon { get { return mPolygon; } }

		internal IfcPolyLoop() : base() { }
		internal IfcPolyLoop(DatabaseIfc db, IfcPolyLoop l, DuplicateOptions options) : base(db, l, options) { mPolygon.AddRange(l.mPolygon.ConvertAll(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The loop joins the database of the first point, so the sequence must not be empty, as
		/// First throws on an empty one.
		/// </summary>
		public IfcPolyLoop(IEnumerable<IfcCartesianPoint> polygon) : base(polygon.First().Database) { mPolygon.AddRange(polygon); }
		public IfcPolyLoop(IfcCartesianPoint a, IfcCartesianPoint b, IfcCartesianPoint c) : base(a.Database) { mPolygon.Add(a); mPolygon.Add(b); mPolygon.Add(c); }

		internal override Polyline Polyline(double tol)
		{
			// Consecutive points no farther apart than tol are merged, then the first point is
			// added again unless the last is already on it. With tol 0.01, points (0,0,0),
			// (0,0,0), (1,0,0), (1,1,0) give (0,0,0), (1,0,0), (1,1,0), (0,0,0).
			Polyline pl = new Polyline();
			foreach (IfcCartesianPoint p in mPolygon)
			{
				Point3d pt = p.Location;
				if (pl.Count == 0 || pl[pl.Count - 1].DistanceTo(pt) > tol)
					pl.Add(pt);
			}
			// A single distinct point stays as one point and is not closed.
			if (pl.Count > 1 && pl[0].DistanceTo(pl[pl.Count - 1]) > tol)
				pl.Add(pl[0]);
			return pl;
		}
		/// <summary>
		/// The box covers every corner point, with no tolerance applied.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol) { return new BoundingBox(mPolygon.Select(x => x.Location)); }
		public override string ToString() { return string.Join(",", mPolygon.Select(x => "#" + x.StepId)); }
		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", mPolygon.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Each link resolves among already-created entities; entries that are not Cartesian
			// points become null.
			mPolygon.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcCartesianPoint));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			createArray(obj, "Polygon", mPolygon, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mPolygon.AddRange(mDatabase.extractJArray<IfcCartesianPoint>(obj["Polygon"] as JArray));
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			// Distinct keeps a point listed twice from being searched twice.
			foreach (IfcCartesianPoint p in mPolygon.Distinct())
				result.AddRange(p.Extract<T>());
			return result;
		}
	}

	/// <summary>IfcEdgeLoop: EdgeList LIST [1:?] OF IfcOrientedEdge.</summary>
	[Serializable]
	public partial class IfcEdgeLoop : IfcLoop
	{
		/// <summary>
		/// Oriented edges in loop order; each one added through addEdges points back to this loop.
		/// </summary>
		internal LIST<IfcOrientedEdge> mEdgeList = new LIST<IfcOrientedEdge>();
		public LIST<IfcOrientedEdge> EdgeList { get { return mEdgeList; } }

		internal IfcEdgeLoop() : base() { }
		/// <summary>
		/// Duplicated edges go through addEdges so they point to the new loop.
		/// </summary>
		internal IfcEdgeLoop(DatabaseIfc db, IfcEdgeLoop l, DuplicateOptions options) : base(db, l, options) { addEdges(l.mEdgeList.ConvertAll(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database comes from the first edge, so an empty sequence throws.
		/// </summary>
		public IfcEdgeLoop(IEnumerable<IfcOrientedEdge> edges) : base(edges.First().Database) { addEdges(edges); }
		/// <summary>The loop through the vertices in order, closed back to the first with straight edges. stepIds receives the new step ids.</summary>
		internal IfcEdgeLoop(List<IfcVertexPoint> vertices, List<int> stepIds) : base(vertices[0].Database)
		{
			List<IfcOrientedEdge> edges = new List<IfcOrientedEdge>();
			for (int i = 0; i < vertices.Count; i++)
			{
				// Vertex i joins vertex i+1, and the modulo wraps the last back to the first;
				// three vertices give edges 0→1, 1→2 and 2→0.
				IfcVertexPoint start = vertices[i], end = vertices[(i + 1) % vertices.Count];
				IfcCartesianPoint p0 = start.VertexGeometry as IfcCartesianPoint, p1 = end.VertexGeometry as IfcCartesianPoint;
				// A straight two-point polyline is built only when both vertices rest on Cartesian
				// points; otherwise the edge has no curve.
				IfcCurve line = p0 != null && p1 != null ? (IfcCurve)new IfcPolyline(p0, p1) : null;
				// With a line the edge is an IfcEdgeCurve running along it in the same sense;
				// every edge is then used forwards.
				IfcEdge edge = line == null ? new IfcEdge(start, end) : (IfcEdge)new IfcEdgeCurve(start, end, line, true);
				IfcOrientedEdge oriented = new IfcOrientedEdge(edge, true);
				if (stepIds != null)
				{
					// Ids are recorded per edge as line (when one exists), edge, then oriented
					// edge, and the loop's own id comes last after all edges.
					if (line != null)
						stepIds.Add(line.StepId);
					stepIds.Add(edge.StepId);
					stepIds.Add(oriented.StepId);
				}
				edges.Add(oriented);
			}
			addEdges(edges);
			stepIds?.Add(StepId);
		}
		private void addEdges(IEnumerable<IfcOrientedEdge> edges)
		{
			// Every way of adding edges runs through here, so each edge's back reference is set to
			// this loop.
			foreach (IfcOrientedEdge e in edges)
			{
				mEdgeList.Add(e);
				e.mOfLoop = this;
			}
		}

		internal override Polyline Polyline(double tol)
		{
			Polyline pl = new Polyline();
			foreach (IfcOrientedEdge e in mEdgeList)
			{
				// Each oriented edge gives only its start, which already reflects its direction,
				// since its end is the next edge's start; merging and closing then work as in
				// IfcPolyLoop.
				Point3d pt = e.EdgeStart.Location;
				if (pl.Count == 0 || pl[pl.Count - 1].DistanceTo(pt) > tol)
					pl.Add(pt);
			}
			if (pl.Count > 1 && pl[0].DistanceTo(pl[pl.Count - 1]) > tol)
				pl.Add(pl[0]);
			return pl;
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", mEdgeList.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Each link resolves among already-created entities and goes through addEdges, so
			// parsed edges point to this loop.
			addEdges(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcOrientedEdge));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			createArray(obj, "EdgeList", mEdgeList, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// JSON edges are added through addEdges as well.
			addEdges(mDatabase.extractJArray<IfcOrientedEdge>(obj["EdgeList"] as JArray));
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcOrientedEdge e in mEdgeList)
				result.AddRange(e.Extract<T>());
			return result;
		}
	}

	/// <summary>IfcFaceBound: Bound IfcLoop; Orientation IfcBoolean.</summary>
	[Serializable]
	public partial class IfcFaceBound : IfcTopologicalRepresentationItem
	{
		/// <summary>
		/// The loop bounding the face.
		/// </summary>
		internal IfcLoop mBound = null;
		/// <summary>
		/// True when the loop is used in its own direction.
		/// </summary>
		internal bool mOrientation = true;
		/// <summary>The face this bound is of.</summary>
		internal IfcFace mBoundOf = null;
		public IfcLoop Bound { get { return mBound; } set { mBound = value; } }
		public bool Orientation { get { return mOrientation; } set { mOrientation = value; } }

		internal IfcFaceBound() : base() { }
		/// <summary>
		/// The loop is duplicated through the factory, so the copy does not share it.
		/// </summary>
		internal IfcFaceBound(DatabaseIfc db, IfcFaceBound b, DuplicateOptions options) : base(db, b, options) { Bound = db.Factory.Duplicate(b.Bound, options); mOrientation = b.mOrientation; }
		public IfcFaceBound(IfcLoop bound, bool orientation) : base(bound.Database) { mBound = bound; mOrientation = orientation; }

		/// <summary>
		/// A bound's box is simply the box of its loop.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol) { return mBound.GetBoundingBox(accurate, tol); }
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBound.StepId + "," + ParserSTEP.BoolToString(mOrientation); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBound = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcLoop;
			mOrientation = ParserSTEP.StripBool(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Bound"] = mBound.getJson(this, options);
			obj["Orientation"] = mOrientation;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Bound = mDatabase.ParseJsonObject<IfcLoop>(obj["Bound"] as JObject);
			// A missing Orientation keeps the current value, true on a new object.
			if (obj["Orientation"] != null)
				mOrientation = obj["Orientation"].Value<bool>();
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mBound != null)
				result.AddRange(mBound.Extract<T>());
			return result;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Only when disposing children is the loop disposed as well, along with its own
			// children; otherwise it stays.
			if (children && mBound != null)
				mBound.Dispose(true);
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcFaceOuterBound: the outer boundary of a face (attributes of IfcFaceBound).</summary>
	[Serializable]
	public partial class IfcFaceOuterBound : IfcFaceBound
	{
		internal IfcFaceOuterBound() : base() { }
		internal IfcFaceOuterBound(DatabaseIfc db, IfcFaceOuterBound b, DuplicateOptions options) : base(db, b, options) { }
		public IfcFaceOuterBound(IfcLoop bound, bool orientation) : base(bound, orientation) { }
	}

	/// <summary>IfcFaceSurface: Bounds; FaceSurface IfcSurface; SameSense IfcBoolean.</summary>
	[Serializable]
	public partial class IfcFaceSurface : IfcFace
	{
		/// <summary>
		/// The surface the face lies on.
		/// </summary>
		internal IfcSurface mFaceSurface = null;
		/// <summary>
		/// True when the face's sense agrees with the surface normal.
		/// </summary>
		internal bool mSameSense = true;
		public IfcSurface FaceSurface { get { return mFaceSurface; } set { mFaceSurface = value; } }
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }

		internal IfcFaceSurface() : base() { }
		internal IfcFaceSurface(DatabaseIfc db, IfcFaceSurface f, DuplicateOptions options) : base(db, f, options) { FaceSurface = db.Factory.Duplicate(f.FaceSurface, options); mSameSense = f.mSameSense; }
		public IfcFaceSurface(IfcFaceOuterBound bound, IfcSurface surface, bool sameSense) : base(bound) { mFaceSurface = surface; mSameSense = sameSense; }
		public IfcFaceSurface(IfcFaceOuterBound outer, IfcFaceBound inner, IfcSurface surface, bool sameSense) : base(outer, inner) { mFaceSurface = surface; mSameSense = sameSense; }
		public IfcFaceSurface(List<IfcFaceBound> bounds, IfcSurface surface, bool sameSense) : base(bounds) { mFaceSurface = surface; mSameSense = sameSense; }

		/// <summary>
		/// The base writes the bounds first; the surface link and SameSense follow, and parse reads
		/// them in that order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mFaceSurface.StepId + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mFaceSurface = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcSurface;
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
		}
	}

	/// <summary>IfcOpenShell: CfsFaces (of IfcConnectedFaceSet), a shell that need not be closed.</summary>
	[Serializable]
	public partial class IfcOpenShell : IfcConnectedFaceSet, IfcShell
	{
		internal IfcOpenShell() : base() { }
		internal IfcOpenShell(DatabaseIfc db, IfcOpenShell s, DuplicateOptions options) : base(db, s, options) { }
		/// <summary>
		/// The faces are handed to the connected face set.
		/// </summary>
		public IfcOpenShell(IEnumerable<IfcFace> faces) : base(faces) { }
	}

	public partial class IfcClosedShell : IfcShell { }
}
