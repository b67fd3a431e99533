/*
 * Holds an IFC polyline as an ordered list of shared IfcCartesianPoint entities and converts it to
 * and from STEP, JSON, XML and Rhino geometry. Constructors take Rhino lines, polylines, point
 * lists or coordinate tuples; the overloads with a `lines` list also record each new entity's
 * StepId there. Rhino curves are made through getPolyline, which drops consecutive vertices closer
 * than the database tolerance. The editing helpers (hone, locallyCut, ensureOrientation, adjust)
 * rewrite the point list in place and can move point entities that other items may also reference.
 * Closed polylines built here end with the same point instance they start with, and several
 * methods rely on that to detect closure.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Rhino;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino.Geometry.Intersect;
using System.Xml;
using Rhino.DocObjects;
using ZenviNia.STEP;
using ZenviNia.Ifc;
using Newtonsoft.Json.Linq;
using Rhino.DocObjects.Tables;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{  
	/// <summary>Ifc4 Class <B>IfcPolyline</B>, defining values: IfcCartesianPoint [2:?] .</summary>
	/// <remarks><para>Formal Propositions:</para><list><item>CorrectNumberOfPoints : SIZEOF(SELF\IfcPolyline.Points) >= 2</item><item>SamePoint : NOT(SIZEOF(SELF\IfcPolyline.Points) = 2) OR (Points[1] :&lt;&gt;: Points[2])</item></list><para>HTML Link: <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/lexical/IfcPolyline.htm">https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/lexical/IfcPolyline.htm</a></para></remarks>
	[Serializable]
	public partial class IfcPolyline : IfcBoundedCurve
	{
		/// <summary>
		/// The setter swaps in the given list object itself, so the editing helpers rebuild Points
		/// by assigning a new LIST rather than mutating the old one.
		/// </summary>
		public LIST<IfcCartesianPoint> Points { get { return mPoints; } set { mPoints = value; } }

		private LIST<IfcCartesianPoint> mPoints = new LIST<IfcCartesianPoint>();
		internal IfcPolyline() : base() { }
		/// <summary>
		/// Each point is duplicated into the target database through its factory, so the copy
		/// references the target's point entities, not the source's.
		/// </summary>
		internal IfcPolyline(DatabaseIfc db, IfcPolyline p, DuplicateOptions options) : base(db,p,options) { Points.AddRange(p.Points.ConvertAll(x => db.Factory.Duplicate(x,options))); }
		/// <summary>
		/// The polyline joins the database of the start point, and the two points are stored in the
		/// order given.
		/// </summary>
		public IfcPolyline(IfcCartesianPoint start, IfcCartesianPoint end) : base(start.Database) { mPoints.Add(start); mPoints.Add(end); }
		/// <summary>Ifc Constructor accepting points</summary>
		/// <param name="pts">Ifc Points</param>
		public IfcPolyline(IEnumerable<IfcCartesianPoint> pts) : base(pts.First().Database) { Points.AddRange(pts); }
		/// <summary>
		/// Each tuple becomes a two-coordinate point, so the result is a 2D polyline.
		/// </summary>
		public IfcPolyline(DatabaseIfc db, IEnumerable<Tuple<double, double>> points) : base(db) { Points.AddRange(points.Select(pt => new IfcCartesianPoint(db, pt.Item1, pt.Item2))); }
		public IfcPolyline(DatabaseIfc db, List< Tuple<double, double, double> > points) : base(db)
			{ Points.AddRange(points.ConvertAll(x => new IfcCartesianPoint(db, x.Item1, x.Item2, x.Item3))); }

		internal override void parseJObject(JObject jObj)
		{
			base.parseJObject(jObj);
			// Replaces the whole point list with the entries resolved from the "Points" array,
			// discarding any points added earlier.
			Points = new LIST<IfcCartesianPoint>(Database.extractJArray<IfcCartesianPoint>(jObj["Points"] as JArray));
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			createArray(obj, "Points", Points, this, options);
		}

		/// <summary>
		/// Writes the points as a list of STEP references; for example, points with ids 5, 6 and 7
		/// give "(#5,#6,#7)". Duplicate also uses this string as a cache key.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", Points.ConvertAll(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string strLine, ref int ipos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dLines) 
		{  
			// The first and last characters (the parentheses) are stripped, and each link is
			// resolved through dLines, so every referenced point must already be parsed; a missing
			// id makes the dictionary indexer throw KeyNotFoundException.
			Points.AddRange(ParserSTEP.SplitListLinks(strLine.Substring(1, strLine.Length-2)).ConvertAll(x => dLines[x] as IfcCartesianPoint)); 
		}
		internal override void ParseXml(XmlElement xElement)
		{
			base.ParseXml(xElement);
			foreach (XmlNode xn in xElement.ChildNodes)
			{
				// Only children of the "Points" element are read, and entries that do not parse to
				// a point are skipped.
				if(string.Compare(xn.Name, "Points") == 0)
				{
					foreach (XmlNode xnChild in xn.ChildNodes)
					{
						IfcCartesianPoint p = Database.ParseXml<IfcCartesianPoint>(xnChild as XmlElement);
						if (p != null)
							Points.Add(p);
					}
				}
			}
		}
		internal override void SetXML(XmlElement xElement, BaseClassIfc host, Dictionary<string, XmlElement> uniqueElements)
		{
			base.SetXML(xElement, host, uniqueElements);
			// Every point is written inside one "Points" container element created in the
			// database's XML namespace.
			XmlElement points = xElement.OwnerDocument.CreateElement("Points", Database.mXmlNamespace);
			xElement.AppendChild(points);
			foreach (IfcCartesianPoint pt in Points)
				points.AppendChild(pt.GetXML(xElement.OwnerDocument, "", this, uniqueElements));
		}
		internal IfcPolyline(DatabaseIfc db, Line ln) : base(db) 
		{ Points.Add(new IfcCartesianPoint(db, ln.From)); Points.Add(new IfcCartesianPoint(db, ln.To)); }
		internal IfcPolyline(DatabaseIfc db, Polyline polyline) : base(db)
		{
			// A closed Rhino polyline repeats its first vertex at the end. That duplicate is
			// skipped and the first point object is appended again, so a closed square of 5
			// vertices gives entries p0,p1,p2,p3,p0 with only four distinct entities.
			if(polyline.IsClosed)
			{
				int limit = polyline.Count - 1;
				IfcCartesianPoint first = new IfcCartesianPoint(db, polyline[0]);
				Points.Add(first);
				for (int i = 1; i < limit; i++)
					Points.Add(new IfcCartesianPoint(db, polyline[i])); 
				Points.Add(first);
			}
			else
				Points = new LIST<IfcCartesianPoint>(polyline.ConvertAll(x => new IfcCartesianPoint(db, x)));
		}
		internal override bool isDuplicate(BaseClassIfc entity, double tol)
		{
			// Points are compared pairwise in stored order, so a reversed or cyclically shifted
			// copy of the same shape is not treated as a duplicate.
			if (entity is IfcPolyline pline)
			{
				if(pline.Points.Count == Points.Count)
				{
					for (int i = 0; i < Points.Count; i++)
					{
						if (!Points[i].isDuplicate(pline.Points[i], tol))
							return false;
					}
					return base.isDuplicate(entity, tol);
				}
			}
			return false;
		}

		internal override IfcRepresentationItem convertForRelease(IfcRoot.ReleaseConversionOptions rdp)
		{
			// IFC2x3 and earlier have no indexed poly curve, so the polyline is kept; polylines
			// with two or fewer points are also kept unchanged below.
			if (rdp.Release <= ReleaseVersion.IFC2x3)
				return this;
			if (mPoints.Count > 2)
			{
				List<Tuple<double, double>> coordinates = new List<Tuple<double, double>>(mPoints.Count);
				foreach (IfcCartesianPoint pt in Points)
				{
					if(pt.is2D)
					{
						LIST<double> coords = pt.Coordinates;
						// A 2D point with a single coordinate gets Y = 0.
						coordinates.Add(new Tuple<double, double>(coords[0], (coords.Count > 1 ? coords[1] : 0))); 
					}
					else
					{ coordinates.Clear(); break; }
				}
				if(coordinates.Count > 0)
				{
					IfcIndexedPolyCurve result = new IfcIndexedPolyCurve(new IfcCartesianPointList2D(Database, coordinates));
					ReplaceDatabase(result);
					return result;
				}
				else
				{
					IfcIndexedPolyCurve result = new IfcIndexedPolyCurve(new IfcCartesianPointList3D(Database, mPoints.ToList().ConvertAll<Tuple<double, double, double>>(x => x.Tuple())));
					ReplaceDatabase(result);
					return result;
				}
			}
			return this;
		}

		internal IfcPolyline(IfcCartesianPoint start, IfcCartesianPoint end, List<int> lines) : base(start.Database)
		{ 
			// Only the polyline's own StepId is recorded here; the start and end points are not
			// added to lines.
			lines.Add(StepId);
			mPoints.Add(start); mPoints.Add(end);
		}
		internal override BaseClassIfc Duplicate(DatabaseIfc db, DuplicateOptions options)
		{
			// Duplicating into a shared geometry cache: the copy's STEP string lists its point
			// ids, so two polylines match only when their duplicated points resolved to the same
			// entities.
			if(options.CommonGeometry)
			{
				IfcPolyline pl = db.Factory.DuplicateWorker(this, options) as IfcPolyline;
				string stringStep = pl.BuildStringSTEP(db.Release);
				if (options.CommonGeometryCache.Polylines.TryGetValue(stringStep, out IfcPolyline common))
				{
					// An earlier identical polyline exists, so the fresh copy's database slot is
					// cleared and the cached one is returned in its place.
					db[pl.StepId] = null;
					return common;
				}
				else
				{
					options.CommonGeometryCache.Polylines[stringStep] = pl;
					return pl;
				}
			}
			// Without CommonGeometry this override returns null.
			return null;
		}

		internal override int hashGeometry()
		{
			// The hash is taken from the last point only; an empty polyline falls back to its own
			// StepId.
			IfcCartesianPoint last = Points.LastOrDefault();
			if (last != null)
				return last.hashGeometry();
			return StepId;
		}

		public override void roundDimensions(int digits)
		{
			base.roundDimensions(digits);
			foreach (IfcCartesianPoint pt in Points)
				pt.roundDimensions(digits);
		}

		protected override bool DisposeWorker(bool children)
		{
			if(children)
			{
				foreach (IfcCartesianPoint pt in Points)
				{
					// Points lying within database tolerance of the origin are left undisposed;
					// all others are disposed along with the polyline.
					if (pt != null && pt.Location.DistanceTo(Point3d.Origin) > Database.Tolerance && pt.Location.DistanceTo(Point3d.Origin) > Database.Tolerance)
						pt.Dispose(children);
				}
			}
			return base.DisposeWorker(children);
		}

		/// <summary>
		/// Expects at least one point. If the ends are different entities but lie within tolerance
		/// of each other, the last entry is replaced by the first entity so the closure is shared.
		/// </summary>
		internal void adjust() { IfcCartesianPoint ptStart = mPoints[0], ptEnd = mPoints[mPoints.Count-1]; 
			if(ptStart != ptEnd && Points[0].Location.DistanceTo(Points[Points.Count - 1].Location) < Database.Tolerance)
				mPoints[mPoints.Count - 1] = mPoints[0];
		}

		internal Polyline getPolyline()
		{
			// An empty polyline yields null, which callers such as generateCurve pass on.
			if(mPoints.Count == 0)
				return null;
			Polyline result = new Polyline();
			var points = Points;
			Point3d curPoint = points[0].Location;
			result.Add(curPoint);
			for (int i = 1; i < points.Count; i++)
			{
				Point3d pt = points[i].Location;
				// A vertex is kept only if it is farther than the database tolerance from the last
				// kept vertex. With tolerance 0.001, the points (0,0),(0,1e-7),(1,0) give a
				// two-vertex polyline, so result indices can differ from Points indices.
				if (curPoint.DistanceTo(pt) > Database.Tolerance)
				{
					curPoint = pt;
					result.Add(curPoint);
				}
			}
			return result;
		}


		internal override Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			var points = Points;
			// A two-point polyline becomes a LineCurve, or null if both entries are the same
			// entity or lie closer than options.Tolerance; longer ones use getPolyline, which
			// filters with the database tolerance instead.
			if (points.Count == 2)
			{
				if (points[0].StepId == points[1].StepId)
					return null;
				Point3d strt = points[0].Location;
				Point3d end = points[1].Location;
				if (strt.DistanceTo(end) < options.Tolerance)
					return null;
				return new LineCurve(points[0].Location, points[1].Location);
			}
			return new PolylineCurve(getPolyline());
		}

		/// <summary>
		/// t0 and t1 are in the vertex-index parameter space of parameterInterval.
		/// </summary>
		internal override Curve generateTrimmedCurve(double t0, double t1, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The interval is applied to the polyline returned by getPolyline, whose vertex
			// indices are the curve parameters.
			return new PolylineCurve(getPolyline().Trim(new Interval(t0,t1)));
		}

		/// <summary>
		/// Dimensionality is judged from the first point only.
		/// </summary>
		internal override bool Is2D() { return Points[0].is2D; }

		/// <summary>
		/// Unlike the other lines overloads, this one accepts a null lines list.
		/// </summary>
		internal IfcPolyline(IEnumerable<IfcCartesianPoint> pts, List<int> lines) : this(pts) { lines?.Add(StepId); }
		
		internal IfcPolyline(DatabaseIfc db, Line ln, List<int> lines) : base(db) 
		{ 
			// The polyline's id is recorded before its points' ids, because each IfcCartesianPoint
			// constructor given lines adds its own id.
			lines.Add(StepId); 
			mPoints.Add(new IfcCartesianPoint(db, ln.From, lines)); 
			mPoints.Add(new IfcCartesianPoint(db, ln.To, lines));
		}
		internal IfcPolyline(DatabaseIfc db, Polyline polyline, List<int> lines) : base(db)
		{
			lines.Add(StepId);
			// As in the overload without lines, the repeated closing vertex is not created; the
			// first entity is appended instead, and each new point's id goes into lines.
			if (polyline.IsClosed)
			{
				int limit = polyline.Count - 1;
				for (int i = 0; i < limit; i++)
					mPoints.Add(new IfcCartesianPoint(db, polyline[i], lines));
				mPoints.Add(mPoints[0]);
			}
			else
			{
				foreach (Point3d pt in polyline)
					mPoints.Add(new IfcCartesianPoint(db, pt, lines));
			}
		}
		internal IfcPolyline(DatabaseIfc db, List<Point3d> points, double tol, List<int> lines) : base(db)
		{
			lines.Add(StepId);
			// Needs at least one point. Closure is decided by tol rather than by
			// Polyline.IsClosed; for example, with tol 0.001 the list
			// (0,0,0),(1,0,0),(1,1,0),(0,0,0.0001) gives four entries whose last is the first
			// entity.
			int limit = points.Count - 1; 
			for (int i = 0; i < limit; i++)
				mPoints.Add(new IfcCartesianPoint(db, points[i], lines));
			if(points[limit].DistanceTo(points[0]) < tol)
				mPoints.Add(mPoints[0]);
			else 
				mPoints.Add(new IfcCartesianPoint(db, points[limit], lines));
		}

		internal static IfcBoundedCurve constructPolyline(DatabaseIfc db, Polyline polyline, bool is2D, ZenviNia.Geometry.NodeOctree cachedLocations, double tol, List<int> cachedPoints)
		{
			// Releases after IFC4 get an IfcIndexedPolyCurve holding a 2D or 3D coordinate list.
			// Both the list's and the curve's ids are recorded when cachedPoints is given.
			if (db.mRelease > ReleaseVersion.IFC4)
			{
				IfcCartesianPointList clist = null;
				if (is2D)
					clist = new IfcCartesianPointList2D(db, polyline.Select(x => new Point2d(x.X,x.Y)));
				else
					clist = new IfcCartesianPointList3D(db, polyline);
				IfcIndexedPolyCurve result = new IfcIndexedPolyCurve(clist);
				if (cachedPoints != null)
				{
					cachedPoints.Add(clist.StepId);
					cachedPoints.Add(result.StepId);
				}
				return result;
			}
			else
			{
				// Older releases build individual points. Each kept vertex is looked up in the
				// cachedLocations octree by its 3D location, and an existing point entity is
				// reused by StepId; otherwise a new point is created and registered there.
				List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
				if(is2D)
				{
					// In the 2D branch the octree is still searched with the full 3D vertex, while
					// any new point gets only X and Y.
					Point2d mark = new Point2d(polyline[0].X, polyline[0].Y), other;
					TreeNode<int, PointLocation> n = cachedLocations.findPoint(polyline[0]);
					IfcCartesianPoint p = null;
					if (n == null)
					{
						p = new IfcCartesianPoint(db, mark, cachedPoints);
						cachedLocations.addPoint(p.StepId, polyline[0]);
					}
					else
						p = db[n.Item] as IfcCartesianPoint;
					points.Add(p);

					for (int i = 1; i < polyline.Count - 1; i++)
					{
						other = new Point2d(polyline[i].X, polyline[i].Y);
						// Vertices within tol of the last kept one are skipped; mark tracks that
						// last kept vertex.
						if (other.DistanceTo(mark) > tol)
						{
							n = cachedLocations.findPoint(polyline[i]);
							if (n == null)
							{
								p = new IfcCartesianPoint(db, other, cachedPoints);
								cachedLocations.addPoint(p.StepId, polyline[i]);
							}
							else
								p = db[n.Item] as IfcCartesianPoint;
							points.Add(p);
							mark = other;
						}
					}
					other = new Point2d(polyline[polyline.Count - 1].X, polyline[polyline.Count - 1].Y);
					// The final 2D vertex is handled separately. If the polyline is closed, the
					// first entity is reused; if it lies within tol of the previous kept vertex,
					// nothing is added.
					if (other.DistanceTo(mark) > tol)
					{
						if (polyline.IsClosed)
							points.Add(points[0]);
						else
						{
							n = cachedLocations.findPoint(polyline[polyline.Count - 1]);
							if (n == null)
							{
								p = new IfcCartesianPoint(db, other, cachedPoints);
								cachedLocations.addPoint(p.StepId, polyline[polyline.Count - 1]);
								points.Add(p);
							}
							else
								points.Add(db[n.Item] as IfcCartesianPoint);
						}
					}
				}
				else
				{
					Point3d mark = polyline[0];
					TreeNode<int, PointLocation> n = cachedLocations.findPoint(mark);
					IfcCartesianPoint p = null; 
					if (n == null)
					{
						p = new IfcCartesianPoint(db, mark, cachedPoints);
						cachedLocations.addPoint(p.StepId, mark);
					}
					else
						p = db[n.Item] as IfcCartesianPoint;
					points.Add(p);

					// The 3D branch treats the final vertex like the others, so a closing vertex
					// is matched only through the octree lookup or the tol skip.
					for (int i = 1; i < polyline.Count; i++)
					{
						Point3d pt = polyline[i];
						if (pt.DistanceTo(mark) > tol)
						{
							n = cachedLocations.findPoint(pt);
							if (n == null)
							{
								p = new IfcCartesianPoint(db, pt, cachedPoints);
								cachedLocations.addPoint(p.StepId, pt);
							}
							else
								p = db[n.Item] as IfcCartesianPoint;
							points.Add(p);
							mark = pt;
						}
					}
				}
				// This constructor records the polyline's own id in cachedPoints.
				return new IfcPolyline(points, cachedPoints);
			}
		}
		/// <summary>
		/// The parameter is the vertex index; 4 points give [0,3].
		/// </summary>
		internal override Interval parameterInterval() { return new Interval(0, mPoints.Count - 1); }
		internal override Point3d pointAt(double t)
		{
			double tol = 1e-06; 
			if (!(t > -tol && t <= mPoints.Count + tol))
				return Point3d.Unset;
			// The 1e-6 tolerance snaps near-integer parameters; t = 1.9999999 gives index 2 and
			// returns that vertex exactly.
			int indx = (int)Math.Floor(t + tol);
			if(Math.Abs(indx - t) < tol)
				return Points[indx].Location;
			Point3d pt0 = Points[indx].Location;
			Vector3d dx = Points[indx + 1].Location - pt0;
			// Linear interpolation within the segment: for points (0,0),(4,0),(8,0), t = 1.25
			// gives (4,0) + 0.25·(4,0) = (5,0).
			return pt0 + (t - indx) * dx;
		}

		internal override void hone()
		{
			// Point removal runs before the base class's hone.
			hone(Database.Tolerance);
			base.hone();
		}
		internal void hone(double tol)
		{
			List<IfcCartesianPoint> points = Points.ToList();
			List<int> indices = new List<int>();
			if(points.Count > 2)
			{
				// The walk keeps a current segment ln. A point within tol of ln.To is marked as a
				// repeat and leaves ln unchanged.
				Point3d pt0 = points[0].Location, pt1 = points[1].Location;
				Line ln = new Line(pt0, pt1);
				
				for(int i = 2; i < points.Count; i++)
				{
					Point3d ptI = points[i].Location;
					if(ptI.DistanceTo(ln.To) < tol )
						indices.Add(i);
					else
					{
						double t = ln.ClosestParameter(ptI);
						// A point lying inside the current segment means the path doubled back.
						// The previous point is marked and ln is shortened to end here; for
						// (0,0),(4,0),(2,0), index 1 is removed. Forward collinear points, where t
						// > 1, are not removed.
						if(t > 0 && t < 1)
						{
							Point3d pt = ln.PointAt(t);
							if (pt.DistanceTo(ptI) < tol)
							{
								indices.Add(i - 1);
								ln = new Line(ln.From, ptI);
								continue;
							}
						}
						ln = new Line(ln.To, ptI);
					}
				}
				// Indices are removed from last to first, so each earlier index still refers to
				// the same entry.
				int indx = indices.Count - 1;
				while(indx >= 0)
				{
					Points.RemoveAt(indices[indx]);
					--indx;
				}
			}
		}

		internal void flattenToXY()
		{
			foreach (IfcCartesianPoint pt in Points)
			{
				Point3d pt3d = pt.Location;
				// Assigning Location2d turns each point into a 2D point at its X and Y, dropping
				// Z.
				pt.Location2d = new Point2d(pt3d.X, pt3d.Y);
			}
		}
		internal void locallyTransform(Transform transform)
		{
			var points = Points;
			for (int i = 0; i < points.Count; i++)
			{
				// A shared closing entity is skipped on its second occurrence, so it is not
				// transformed twice.
				if (i == points.Count - 1 && points[i].StepId == points[0].StepId)
					break;
				IfcCartesianPoint pt = points[i];
				Point3d pt3d = pt.Location;
				pt3d.Transform(transform);
				// The transformed location is stored as 2D, so Z is dropped.
				pt.Location2d = new Point2d(pt3d.X, pt3d.Y);
			}
		}
		internal override void realign(double tol)
		{ 
			foreach (IfcCartesianPoint pt in Points)
				pt.align(tol);
		}

		internal override int lineCount() { return mPoints.Count; }
		
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			BoundingBox bb = BoundingBox.Empty;
			foreach (IfcCartesianPoint pt in Points)
				bb.Union(pt.Location);
			// The box holds only the vertices, which is enough because every segment lies between
			// them.
			return bb;
		}
		internal bool ensureOrientation(Polyline polyline, double tol)
		{
			// Works on a copy of the input. The copy is reversed unless the two best-fit plane
			// normals are antiparallel within one degree.
			Polyline pl = new Polyline(polyline);
			Polyline mine = getPolyline();
			Polyline initial = mine;
			Plane this_plane = CurvePolylineTools.PolylinePlane(initial, tol), plPlane = CurvePolylineTools.PolylinePlane(polyline, tol);
			if (this_plane.Normal.IsParallelTo(plPlane.Normal, Math.PI / 180) != -1)
				pl.Reverse();
			List<IfcCartesianPoint> points = Points.ToList();
			bool is2d = points[0].is2D;
			int i = 0, ect = pl.Count - 1;
			Point3d pt = pl[i];
			double t = initial.ClosestParameter(pt);
			double tAct = 0, tol2 = 1e-3;
			// The input starts off this polyline. The off-curve run is gathered by walking
			// backward from the input's end and forward from its start, and the points where the
			// run leaves and rejoins become mark and end.
			if (initial.PointAt(t).DistanceTo(pt) > tol)
			{
				List<Point3d> prepend = new List<Point3d>() { pt };
				for (--ect; ect > 0; ect--)
				{
					pt = pl[ect];
					prepend.Insert(0, pt);
					t = initial.ClosestParameter(pt);
					if (initial.PointAt(t).DistanceTo(pt) < tol)
						break;
				}
				Point3d mark = prepend[0];
				Point3d end = Point3d.Unset;
				prepend.RemoveAt(0);
				for (i = 1; i < ect; i++)
				{
					pt = pl[i];
					t = initial.ClosestParameter(pt);
					if (initial.PointAt(t).DistanceTo(pt) < tol)
					{
						end = pt;
						break;
					}
					prepend.Add(pt);
				}
				if (!end.IsValid)
					end = initial.ClosestPoint(prepend[prepend.Count - 1]);
				t = initial.ClosestParameter(mark);
				tAct = initial.ClosestParameter(end);
				// tol2 snaps parameters toward whole vertices: t = 2.9995 gives p = Floor(3.0005)
				// = 3. Here p is the segment start at mark and e the segment end at end.
				int p = (int)Math.Floor(t + tol2), e = (int)Math.Ceiling(tAct - tol2);
				if (initial.PointAt(t).DistanceTo(initial[p]) > tol)
				{
					// A mark inside a segment moves the next vertex onto the mark, unless that
					// would reach e; in that case the mark is inserted with the run instead.
					p = (p == initial.Count - 2 ? 0 : p) + 1;
					if (p >= e)
					{ 
						p--;
						prepend.Insert(0, mark);
					}
					else
					{
						if (is2d)
							points[p].Location2d = new Point2d(mark.X, mark.Y);
						else
							points[p].Location3d = new Point3d(mark.X, mark.Y, mark.Z);
					}
				}
				if (initial.PointAt(tAct).DistanceTo(initial[e]) > tol)
				{
					e = (e == 0 ? initial.Count - 1 : e) - 1;
					if (e <= p)
					{
						prepend.Add(end);
						e++;
					}
					else
					{
						if (is2d)
							points[e].Location2d = new Point2d(prepend[0].X, prepend[0].Y);
						else
							points[e].Location3d = new Point3d(prepend[0].X, prepend[0].Y, prepend[0].Z);
					}
				}
				// Vertices strictly between p and e are removed. When e < p the span wraps past
				// the list end, and p is recomputed on the shortened polyline.
				if(Math.Abs(e -p) > 1)
				{
					if (e > p)
						points.RemoveRange(p + 1, e - p - 1);
					else
					{
						points.RemoveRange(p + 1, points.Count - 1 - p);
						points.RemoveRange(0, e);

						Points = new LIST<IfcCartesianPoint>(points);
						mine = getPolyline();
						t = mine.ClosestParameter(mark);
						p = (int)Math.Floor(t + tol2);
					}
				}
				// The off-curve run becomes new points, 2D or 3D to match the first existing
				// point, inserted after p.
				points.InsertRange(p + 1, prepend.ConvertAll(x => is2d ? new IfcCartesianPoint(Database, x.X, x.Y) : new IfcCartesianPoint(Database, x.X, x.Y, x.Z)));
				Points = new LIST<IfcCartesianPoint>(points);
				mine = getPolyline();
			}
			Point3d mrk = pl[i];
			// The remaining input vertices are scanned the same way. Each off-curve run is spliced
			// in using mine, which is refreshed after every edit, while initial stays the pre-edit
			// shape used for detection.
			for (int j = i + 1; j < ect; j++)
			{
				pt = pl[j];
				t = initial.ClosestParameter(pt);
				if (initial.PointAt(t).DistanceTo(pt) > tol)
				{
					Point3d mark = mrk;
					Point3d end = Point3d.Unset;
					List<Point3d> prepend = new List<Point3d>() { pt };
					int j2 = j + 1;
					for (; j2 < ect; j2++)
					{
						pt = pl[j2];
						t = initial.ClosestParameter(pt);
						if (initial.PointAt(t).DistanceTo(pt) < tol)
						{
							end = pt;
							break;
						}
						prepend.Add(pt);
					}
					if (!end.IsValid)
						end = mine.ClosestPoint(prepend[prepend.Count - 1]);
					j = j2;
					t = mine.ClosestParameter(mark);
					tAct = mine.ClosestParameter(end);
					int p = (int)Math.Floor(t + tol2), e = (int)Math.Ceiling(tAct - tol2);
					if (mine.PointAt(t).DistanceTo(mine[p]) > tol)
					{
						// p > e means the run wraps around the closing vertex, so index mine.Count
						// - 2 is treated as adjacent to index 0.
						if (p > e)
						{
							if (p == mine.Count - 2)
							{
								if (e > 0)
								{
									p = 0;
									points[p].setLocation(mark);
								}
								else
									prepend.Insert(0, mark);
							}
							else if (++p == e)
							{
								p--;
								prepend.Insert(0, mark);
							}
							else
								points[p].setLocation(mark);
						}
						else if (++p == e)
						{
							p--;
							prepend.Insert(0, mark);
						}
						else
							points[p].setLocation(mark);
					}
					if (mine.PointAt(tAct).DistanceTo(mine[e]) > tol)
					{
						if (p > e)
						{
							if (e == 0)
							{
								if (p < mine.Count - 2)
								{
									e = mine.Count - 2;
									points[e].setLocation(end);
								}
								else
									prepend.Add(end);
							}
							else if (p == --e)
							{
								e++;
								prepend.Add(end);
							}
							else
								points[e].setLocation(end);
						}
						else if (p == --e)
						{
							e++;
							prepend.Add(end);
						}
						else
							points[e].setLocation(end);
					}
					
					if(Math.Abs(e - p) > 1)
					{
						if (e > p)
							points.RemoveRange(p + 1, e - p - 1);
						else
						{
							points.RemoveRange(p + 1, points.Count - 1 - p);
							points.RemoveRange(0, e);

							Points = new LIST<IfcCartesianPoint>(points);
							mine = getPolyline();
							t = mine.ClosestParameter(mark);
							p = (int)Math.Floor(t + tol2);
						}
					}
					points.InsertRange(p + 1, prepend.ConvertAll(x => is2d ? new IfcCartesianPoint(Database, x.X, x.Y) : new IfcCartesianPoint(Database, x.X, x.Y, x.Z)));
					Points = new LIST<IfcCartesianPoint>(points);
					mine = getPolyline();
				}
				mrk = pt;
			}
			// Returns true on every path that completes; changes show up only in Points and in
			// moved point entities.
			return true;
		}

		internal void locallyCut(int p0, int p1, double tol)
		{
			// Nothing happens when the span is a single index or runs exactly from the first to
			// the last entry.
			if (p0 == p1 || (p0 == 0 && p1 == mPoints.Count - 1) || (p1 == 0 && p0 == mPoints.Count - 1))
				return;
			BoundingBox bb = GetBoundingBox(false,tol);
			// The box is inflated by five times its diagonal and used to reject intersections far
			// from the shape.
			bb.Inflate(bb.Diagonal.Length * 5);
			List<IfcCartesianPoint> points = Points.ToList();

			bool closed = points[0].isDuplicate(points[points.Count - 1], tol);
			// start is the vertex before p0 and end the vertex after p1. For a closed polyline
			// both wrap past the repeated closing entry.
			IfcCartesianPoint start = points[p0 == 0 ? points.Count - (closed ? 2 : 1) : p0 - 1], x0 = points[p0], x1 = points[p1], end = points[p1 == points.Count - 1 ? (closed ? 1 : 0) : p1 + 1];
			Point3d pt0 = x1.Location, pt1 = end.Location;
			Line ln0 = new Line(start.Location, x0.Location);
			Point3d pt0Int = ln0.ClosestPoint(pt0, false), pt1Int = ln0.ClosestPoint(pt1, false);
			// If x1 and end lie on the infinite line start–x0, the whole span p0..p1 is collinear
			// and is simply removed, then the closing entries are restored.
			if (pt0.DistanceTo(pt0Int) < tol && pt1.DistanceTo (pt1Int) < tol )
			{
				if (p0 < p1)
				{
					points.RemoveRange(p0, p1 - p0 + 1);
					if(closed)
					{
						if (p0 == 0)
							points[points.Count - 1] = points[0];
						else if (p1 == mPoints.Count - 1)
							points[0] = points[points.Count - 1];
					}
				}
				else
				{
					points.RemoveRange(p0, points.Count - p0);
					points.RemoveRange(0, p1 + 1);
					if (closed)
						points.Add(points[0]);
				}
			}
			else
			{ 
				Line ln = new Line(x1.Location, end.Location);
				double s = 0, t = 0;
				// Otherwise x0 is moved to where line start–x0 meets line x1–end. For
				// (0,0),(2,0),(3,1),(4,3) with p0 = 1 and p1 = 2, x0 becomes (2.5,0) and (3,1) is
				// removed. If the lines do not intersect, nothing changes.
				if (Intersection.LineLine(ln0, ln, out s, out t, tol, false))
				{
					Point3d pt = ln0.PointAt(s);
					if (!bb.Contains(pt))
						return;
					if (x0.is2D)
						x0.Location2d = new Point2d(pt.X, pt.Y);
					else
						x0.Location3d = pt;
					
					if (p0 < p1)
					{
						points.RemoveRange(p0 +1, p1 - p0);
						if (closed && p1 == mPoints.Count - 1)
							points[0] = points[points.Count - 1];
					}
					else
					{
						points.RemoveRange(p0 + 1, points.Count - p0 - 1);
						points.RemoveRange(0, p1 + 1);
						if (closed)
							points.Add(points[0]);
					}
				}
			}
			// Points is rewritten only when the cut actually shortened the list; the moved x0 is
			// edited in place either way.
			if (points.Count < Points.Count)
			{
				Points.Clear(); Points.AddRange(points);
			}
		}
		internal bool isConvex(double tol)
		{
			Polyline polyline = getPolyline();
			// A repeated closing vertex is excluded so it is not counted as a separate corner.
			int limit = polyline.Count - (polyline.IsClosedWithinTolerance(tol) ? 1 : 0);
			Plane plane = CurvePolylineTools.PolylinePlane(polyline, tol);
			// An invalid best-fit plane, as for degenerate or collinear input, counts as not
			// convex.
			if (!plane.IsValid)
				return false;
			List<IfcTessellatedFaceSet.Triangulation.Vertice> mr = new List<IfcTessellatedFaceSet.Triangulation.Vertice>();
			for (int i = 0; i < limit; i++)
			{
				plane.RemapToPlaneSpace(polyline[i], out Point3d pt2d);
				mr.Add(new IfcTessellatedFaceSet.Triangulation.Vertice(i, pt2d.X, pt2d.Y));
			}
			double tAlignement = Math.PI;

			IfcTessellatedFaceSet.Triangulation.TriangulatedPoly translates = new IfcTessellatedFaceSet.Triangulation.TriangulatedPoly(mr, tol);
			foreach (IfcTessellatedFaceSet.Triangulation.PolyVertex pv in translates.getClockwisePolyVertices())
			{
				// Any vertex whose Angle from the clockwise ordering exceeds π makes the polyline
				// non-convex.
				if (pv.Angle > tAlignement)
					return false;
			}
			return true;
		}
	}
}
