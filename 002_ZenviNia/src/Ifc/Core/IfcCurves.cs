/*
 * Defines IFC curve entities and their STEP text form; several also have JSON forms. The curve
 * types also build the host geometry library's curves from their data. Each entity keeps its
 * attributes in fields and copies them through db.Factory.Duplicate. BuildStringSTEP writes
 * attributes in the same order that parse reads them. Subclasses call the base first and append
 * their own attributes. IfcBoundedCurve.fromCurve goes the other way: it picks an IFC form for a
 * Rhino curve, tests it in a fixed order and records the step ids of new entities.
 * IfcTrimmingSelect carries a trimming point and/or parameter through STEP, JSON and XML.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcBoundedCurve: abstract supertype of curves of finite length.</summary>
	[Serializable]
	public abstract partial class IfcBoundedCurve : IfcCurve, IfcCurveOrEdgeCurve
	{
		protected IfcBoundedCurve() : base() { }
		protected IfcBoundedCurve(DatabaseIfc db) : base(db) { }
		protected IfcBoundedCurve(DatabaseIfc db, IfcBoundedCurve c, DuplicateOptions options) : base(db, c, options) { }

		/// <summary>The IFC form of a curve: lines and polylines as a polyline (or indexed poly curve), arcs as a trimmed circle,
		/// poly curves as a composite curve and anything else as a B-spline. added receives the step ids of the entities made.</summary>
		internal static IfcBoundedCurve fromCurve(DatabaseIfc db, Curve curve, IfcRepresentationItem.ConvertCurveOptions options = null, List<int> added = null)
		{
			// Converts without a shared point tree.
			return fromCurve(db, curve, options, null, added);
		}
		/// <summary>As above; a polyline's points are taken from (and added to) pointTree, which finds the points within tolerance already made.</summary>
		internal static IfcBoundedCurve fromCurve(DatabaseIfc db, Curve curve, IfcRepresentationItem.ConvertCurveOptions options, ZenviNia.Geometry.NodeOctree pointTree, List<int> added)
		{
			if (curve == null)
				return null;
			// Options, when given, supply the tolerance; otherwise the database does.
			double tol = options == null ? db.Tolerance : options.Tolerance;
			// Snaps coordinates within tol of zero to exactly zero, for example (0.0004, 5, 2) to
			// (0, 5, 2) with SnapX and tol 0.001. Z is not snapped, and only a curve that is a
			// polyline is snapped. The duplicate keeps the caller's curve unchanged.
			if (options != null && (options.SnapX || options.SnapY))
			{
				curve = curve.DuplicateCurve();
				Polyline snapped;
				if (curve.TryGetPolyline(out snapped))
				{
					for (int i = 0; i < snapped.Count; i++)
					{
						Point3d p = snapped[i];
						snapped[i] = new Point3d(options.SnapX && Math.Abs(p.X) < tol ? 0 : p.X, options.SnapY && Math.Abs(p.Y) < tol ? 0 : p.Y, p.Z);
					}
					curve = new PolylineCurve(snapped);
				}
			}
			// Tested before the polyline case, so a poly curve made of straight segments still
			// becomes a composite curve unless options forbid it.
			if (curve is PolyCurve polyCurve && (options == null || options.AllowCompositeCurve))
			{
				IfcCompositeCurve composite = new IfcCompositeCurve(db, polyCurve, options ?? new IfcRepresentationItem.ConvertCurveOptions(db));
				added?.Add(composite.StepId);
				return composite;
			}
			Polyline polyline;
			if (curve.TryGetPolyline(out polyline))
			{
				if (pointTree != null)
				{
					// Treated as 2D when the bounding box's lowest and highest Z both lie within
					// tol of zero.
					BoundingBox bb = polyline.BoundingBox;
					bool is2D = Math.Abs(bb.Min.Z) < tol && Math.Abs(bb.Max.Z) < tol;
					return IfcPolyline.constructPolyline(db, polyline, is2D, pointTree, tol, added);
				}
				// With indexed poly curves disallowed, an IfcPolyline of new points is made; the
				// point ids are recorded before the polyline's.
				if (options != null && !options.AllowIndexedPolyCurve)
				{
					IfcPolyline result = new IfcPolyline(polyline.Select(x => new IfcCartesianPoint(db, x, added)));
					added?.Add(result.StepId);
					return result;
				}
				// With no options, or with indexed poly curves allowed, fromPolyline decides the
				// form.
				return IfcCurve.fromPolyline(db, polyline, tol, added);
			}
			Arc arc;
			// With options the arc fit uses their deviation tolerance; without them, the length
			// tolerance.
			if (curve.TryGetArc(out arc, options == null ? tol : options.DeviationTolerance))
			{
				// IsParallelTo is non-zero for parallel and antiparallel normals, so an arc in the
				// XY plane facing either way counts as planar.
				bool planar = Math.Abs(arc.Plane.OriginZ) < tol && arc.Plane.Normal.IsParallelTo(Vector3d.ZAxis, db.ToleranceAngleRadians) != 0;
				IfcTrimmedCurve trimmed = new IfcTrimmedCurve(db, arc, planar);
				added?.Add(trimmed.StepId);
				return trimmed;
			}
			NurbsCurve nurbs = curve.ToNurbsCurve();
			if (nurbs == null)
				return null;
			// The constructor records the point ids and the spline's own id, so nothing is added
			// here.
			IfcBSplineCurveWithKnots spline = new IfcBSplineCurveWithKnots(db, nurbs, added);
			return spline;
		}
	}

	/// <summary>IfcLine: Pnt IfcCartesianPoint; Dir IfcVector.</summary>
	[Serializable]
	public partial class IfcLine : IfcCurve
	{
		internal IfcCartesianPoint mPnt = null;
		internal IfcVector mDir = null;
		public IfcCartesianPoint Pnt { get { return mPnt; } set { mPnt = value; } }
		public IfcVector Dir { get { return mDir; } set { mDir = value; } }

		internal IfcLine() : base() { }
		/// <summary>
		/// Point and direction are duplicated through the factory, not shared with the source.
		/// </summary>
		internal IfcLine(DatabaseIfc db, IfcLine l, DuplicateOptions options) : base(db, l, options) { Pnt = db.Factory.Duplicate(l.Pnt, options); Dir = db.Factory.Duplicate(l.Dir, options); }
		public IfcLine(IfcCartesianPoint point, IfcVector dir) : base(point.Database) { mPnt = point; mDir = dir; }
		/// <summary>The line from start to end; entities receives the step ids of the vector and line made.</summary>
		internal IfcLine(IfcCartesianPoint start, IfcCartesianPoint end, List<int> entities) : base(start.Database)
		{
			mPnt = start;
			// The direction's length is the distance from start to end. The vector's ids are
			// recorded before the line's.
			mDir = new IfcVector(start.Database, end.Location - start.Location, entities);
			entities?.Add(StepId);
		}

		/// <summary>The line from Pnt over one Dir (so its length is Dir's magnitude).</summary>
		public Line Line() { Point3d p = mPnt.Location; return new Line(p, p + mDir.Vector); }
		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new LineCurve(Line()); }
		/// <summary>
		/// Both Pnt and Dir must be set to write the line.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPnt.StepId + ",#" + mDir.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Read in the order written: point, then vector.
			mPnt = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCartesianPoint;
			mDir = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcVector;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Pnt"] = mPnt.getJson(this, options);
			obj["Dir"] = mDir.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Pnt = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["Pnt"] as JObject);
			Dir = mDatabase.ParseJsonObject<IfcVector>(obj["Dir"] as JObject);
		}
	}

	/// <summary>IfcConic: abstract; Position IfcAxis2Placement.</summary>
	[Serializable]
	public abstract partial class IfcConic : IfcCurve
	{
		internal IfcAxis2Placement mPosition = null;
		public IfcAxis2Placement Position { get { return mPosition; } set { mPosition = value; } }

		protected IfcConic() : base() { }
		protected IfcConic(DatabaseIfc db) : base(db) { }
		protected IfcConic(DatabaseIfc db, IfcConic c, DuplicateOptions options) : base(db, c, options) { Position = db.Factory.Duplicate(c.Position, options); }
		protected IfcConic(IfcAxis2Placement position) : base(position.Database) { mPosition = position; }

		/// <summary>The plane of the conic (world XY at the origin without a position).</summary>
		public Plane Plane() { return mPosition == null ? Rhino.Geometry.Plane.WorldXY : mPosition.Plane(); }
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mPosition); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// A zero or negative link leaves the position null.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mPosition = dictionary[id] as IfcAxis2Placement;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (mPosition != null)
				obj["Position"] = mPosition.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing or non-object Position leaves the position unchanged.
			if (obj["Position"] is JObject o)
				Position = mDatabase.ParseJsonObject<IfcAxis2Placement>(o);
		}
	}

	/// <summary>IfcCircle: Position; Radius IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcCircle : IfcConic
	{
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		/// <summary>
		/// A new Circle is built from the plane and radius on each read.
		/// </summary>
		public Circle Circle { get { return new Circle(Plane(), mRadius); } }

		internal IfcCircle() : base() { }
		internal IfcCircle(DatabaseIfc db, IfcCircle c, DuplicateOptions options) : base(db, c, options) { mRadius = c.mRadius; }
		public IfcCircle(IfcAxis2Placement position, double radius) : base(position) { mRadius = radius; }
		/// <summary>A circle at the origin of the XY plane (an unset position, which IFC4 allows; IFC2x3 is given the world placement when written).</summary>
		public IfcCircle(DatabaseIfc db, double radius) : base(db) { mRadius = radius; }
		/// <summary>The circle as it lies in the XY plane (2D position).</summary>
		public IfcCircle(DatabaseIfc db, Circle circle) : base(new IfcAxis2Placement2D(db, new Point2d(circle.Center.X, circle.Center.Y), new Vector2d(circle.Plane.XAxis.X, circle.Plane.XAxis.Y))) { mRadius = circle.Radius; }

		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return new ArcCurve(Circle); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A missing position is written as a link to the factory's 2D origin placement before
			// IFC4, and as $ from IFC4 on.
			string position = mPosition == null ? (release < ReleaseVersion.IFC4 ? "#" + mDatabase.Factory.Origin2dPlace.StepId : "$") : "#" + mPosition.StepId;
			return position + "," + ParserSTEP.DoubleToString(mRadius);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The position is read first, then the radius, matching the written order.
			base.parse(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Radius"] = mRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mRadius = extractDouble(obj["Radius"]);
		}
	}

	/// <summary>IfcEllipse: Position; SemiAxis1, SemiAxis2 IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcEllipse : IfcConic
	{
		internal double mSemiAxis1 = 0, mSemiAxis2 = 0;
		public double SemiAxis1 { get { return mSemiAxis1; } set { mSemiAxis1 = value; } }
		public double SemiAxis2 { get { return mSemiAxis2; } set { mSemiAxis2 = value; } }

		internal IfcEllipse() : base() { }
		internal IfcEllipse(DatabaseIfc db, IfcEllipse e, DuplicateOptions options) : base(db, e, options) { mSemiAxis1 = e.mSemiAxis1; mSemiAxis2 = e.mSemiAxis2; }
		public IfcEllipse(IfcAxis2Placement position, double semiAxis1, double semiAxis2) : base(position) { mSemiAxis1 = semiAxis1; mSemiAxis2 = semiAxis2; }

		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Plane plane = Plane();
			// Semi-axes equal within tolerance give an exact circle.
			if (Math.Abs(mSemiAxis1 - mSemiAxis2) < options.Tolerance)
				return new ArcCurve(new Circle(plane, mSemiAxis1));
			// Otherwise 73 points, at angles 2π·i/72 for i from 0 to 72, become control points of
			// an open degree-3 NURBS. The first and last points coincide, so the curve closes. At
			// i = 18 the angle is π/2 and the point is origin + YAxis·SemiAxis2.
			int count = 72;
			List<Point3d> points = new List<Point3d>(count + 1);
			for (int i = 0; i <= count; i++)
			{
				double t = 2 * Math.PI * i / count;
				points.Add(plane.Origin + plane.XAxis * (mSemiAxis1 * Math.Cos(t)) + plane.YAxis * (mSemiAxis2 * Math.Sin(t)));
			}
			return NurbsCurve.Create(false, 3, points);
		}
		/// <summary>
		/// The position comes first, then both semi-axes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mSemiAxis1) + "," + ParserSTEP.DoubleToString(mSemiAxis2); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mSemiAxis1 = ParserSTEP.StripDouble(str, ref pos, len);
			mSemiAxis2 = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcOffsetCurve: abstract (IFC4X1 on); BasisCurve IfcCurve.</summary>
	[Serializable]
	public abstract partial class IfcOffsetCurve : IfcCurve
	{
		internal IfcCurve mBasisCurve = null;
		/// <summary>
		/// Keeps the basis curve's list of offsets in step: the curve leaves the old basis's list
		/// and joins the new one's. Parsing and duplication assign through this setter too.
		/// </summary>
		public IfcCurve BasisCurve { get { return mBasisCurve; } set { if (mBasisCurve != null) mBasisCurve.mBasisCurveOfOffsets.Remove(this); mBasisCurve = value; if (value != null) value.mBasisCurveOfOffsets.Add(this); } }

		protected IfcOffsetCurve() : base() { }
		protected IfcOffsetCurve(DatabaseIfc db, IfcOffsetCurve c, DuplicateOptions options) : base(db, c, options) { BasisCurve = db.Factory.Duplicate(c.BasisCurve, options); }
		protected IfcOffsetCurve(IfcCurve basis) : base(basis.Database) { BasisCurve = basis; }

		/// <summary>
		/// Needs a basis curve to write.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBasisCurve.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			BasisCurve = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
		}
	}

	/// <summary>IfcOffsetCurve2D: BasisCurve; Distance IfcLengthMeasure; SelfIntersect IfcLogical.</summary>
	[Serializable]
	public partial class IfcOffsetCurve2D : IfcOffsetCurve
	{
		internal double mDistance = 0;
		internal IfcLogicalEnum mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public double Distance { get { return mDistance; } set { mDistance = value; } }

		internal IfcOffsetCurve2D() : base() { }
		internal IfcOffsetCurve2D(DatabaseIfc db, IfcOffsetCurve2D c, DuplicateOptions options) : base(db, c, options) { mDistance = c.mDistance; mSelfIntersect = c.mSelfIntersect; }
		public IfcOffsetCurve2D(IfcCurve basis, double distance) : base(basis) { mDistance = distance; }

		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve basis = mBasisCurve.Curve(options, cache);
			if (basis == null)
				return null;
			// Offsets in world XY with sharp corners. The first result is taken, or null when the
			// offset fails.
			Curve[] offsets = basis.Offset(Rhino.Geometry.Plane.WorldXY, mDistance, options.Tolerance, CurveOffsetCornerStyle.Sharp);
			return offsets == null || offsets.Length == 0 ? null : offsets[0];
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mDistance) + "," + ParserIfc.LogicalToString(mSelfIntersect); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDistance = ParserSTEP.StripDouble(str, ref pos, len);
			// Read after distance, matching the written order.
			mSelfIntersect = ParserIfc.StripLogical(str, ref pos, len);
		}
	}

	/// <summary>IfcBSplineCurve: abstract; Degree INTEGER; ControlPointsList LIST [2:?] OF IfcCartesianPoint; CurveForm IfcBSplineCurveForm; ClosedCurve IfcLogical; SelfIntersect IfcLogical.</summary>
	[Serializable]
	public abstract partial class IfcBSplineCurve : IfcBoundedCurve
	{
		internal int mDegree = 3;
		internal LIST<IfcCartesianPoint> mControlPointsList = new LIST<IfcCartesianPoint>();
		internal IfcBSplineCurveForm mCurveForm = IfcBSplineCurveForm.UNSPECIFIED;
		internal IfcLogicalEnum mClosedCurve = IfcLogicalEnum.UNKNOWN, mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public int Degree { get { return mDegree; } set { mDegree = value; } }
		public LIST<IfcCartesianPoint> ControlPointsList { get { return mControlPointsList; } }
		public IfcBSplineCurveForm CurveForm { get { return mCurveForm; } set { mCurveForm = value; } }

		protected IfcBSplineCurve() : base() { }
		protected IfcBSplineCurve(DatabaseIfc db, IfcBSplineCurve c, DuplicateOptions options) : base(db, c, options)
		{
			mDegree = c.mDegree;
			mControlPointsList.AddRange(c.mControlPointsList.ConvertAll(x => db.Factory.Duplicate(x, options)));
			mCurveForm = c.mCurveForm;
			mClosedCurve = c.mClosedCurve;
			mSelfIntersect = c.mSelfIntersect;
		}
		/// <summary>
		/// The database comes from the first control point, so the points must not be empty.
		/// </summary>
		protected IfcBSplineCurve(int degree, IEnumerable<IfcCartesianPoint> controlPoints) : base(controlPoints.First().Database)
		{
			mDegree = degree;
			mControlPointsList.AddRange(controlPoints);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Written as degree, point links, form enum between dots, then the closed and
			// self-intersect logicals.
			return mDegree + ",(" + string.Join(",", mControlPointsList.Select(x => "#" + x.StepId)) + "),." + mCurveForm + ".," + ParserIfc.LogicalToString(mClosedCurve) + "," + ParserIfc.LogicalToString(mSelfIntersect);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDegree = ParserSTEP.StripInt(str, ref pos, len);
			// Control points are appended, so parsing is meant for a fresh entity.
			mControlPointsList.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcCartesianPoint));
			ParserIfc.TryParseEnum(ParserSTEP.StripField(str, ref pos, len), out mCurveForm);
			mClosedCurve = ParserIfc.StripLogical(str, ref pos, len);
			mSelfIntersect = ParserIfc.StripLogical(str, ref pos, len);
		}
	}

	/// <summary>IfcBSplineCurveWithKnots: + KnotMultiplicities LIST OF INTEGER; Knots LIST OF IfcParameterValue; KnotSpec IfcKnotType.</summary>
	[Serializable]
	public partial class IfcBSplineCurveWithKnots : IfcBSplineCurve
	{
		internal LIST<int> mKnotMultiplicities = new LIST<int>();
		internal LIST<double> mKnots = new LIST<double>();
		internal IfcKnotType mKnotSpec = IfcKnotType.UNSPECIFIED;
		public LIST<int> KnotMultiplicities { get { return mKnotMultiplicities; } }
		public LIST<double> Knots { get { return mKnots; } }
		public IfcKnotType KnotSpec { get { return mKnotSpec; } set { mKnotSpec = value; } }

		internal IfcBSplineCurveWithKnots() : base() { }
		internal IfcBSplineCurveWithKnots(DatabaseIfc db, IfcBSplineCurveWithKnots c, DuplicateOptions options) : base(db, c, options)
		{
			mKnotMultiplicities.AddRange(c.mKnotMultiplicities);
			mKnots.AddRange(c.mKnots);
			mKnotSpec = c.mKnotSpec;
		}
		public IfcBSplineCurveWithKnots(int degree, IEnumerable<IfcCartesianPoint> controlPoints, IEnumerable<int> multiplicities, IEnumerable<double> knots, IfcKnotType knotSpec) : base(degree, controlPoints)
		{
			mKnotMultiplicities.AddRange(multiplicities);
			mKnots.AddRange(knots);
			mKnotSpec = knotSpec;
		}
		/// <summary>The spline of a NURBS curve (weights left out; a rational curve gives IfcRationalBSplineCurveWithKnots). added receives the new step ids.</summary>
		internal IfcBSplineCurveWithKnots(DatabaseIfc db, NurbsCurve nurbs, List<int> added) : base(nurbs.Degree, nurbsPoints(db, nurbs, added))
		{
			// The host's knot vector leaves out the superfluous end knots that STEP writes.
			List<double> knots = new List<double>();
			// Runs of knots within 1e-12 of each other merge into one knot with a count. A
			// degree-3 curve with 4 control points has the knots 0,0,0,1,1,1. That gives knots 0
			// and 1 with counts 3 and 3.
			List<int> multiplicities = new List<int>();
			int count = nurbs.Knots.Count;
			for (int i = 0; i < count; i++)
			{
				double k = nurbs.Knots[i];
				if (knots.Count > 0 && Math.Abs(knots[knots.Count - 1] - k) < 1e-12)
					multiplicities[multiplicities.Count - 1]++;
				else
				{
					knots.Add(k);
					multiplicities.Add(1);
				}
			}
			// One extra knot at each end restores the full vector: counts 4 and 4 sum to 8, four
			// points plus degree plus one. The knot spec is left unspecified.
			if (multiplicities.Count > 0)
			{
				multiplicities[0]++;
				multiplicities[multiplicities.Count - 1]++;
			}
			mKnots.AddRange(knots);
			mKnotMultiplicities.AddRange(multiplicities);
			// The spline's id follows the ids of its control points, which are made before this
			// body runs.
			added?.Add(StepId);
		}
		private static List<IfcCartesianPoint> nurbsPoints(DatabaseIfc db, NurbsCurve nurbs, List<int> added)
		{
			List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
			for (int i = 0; i < nurbs.Points.Count; i++)
				points.Add(new IfcCartesianPoint(db, nurbs.Points[i].Location, added));
			return points;
		}

		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The curve is built from the degree and control points alone; the stored knots and
			// multiplicities are not passed in.
			return NurbsCurve.Create(false, mDegree, mControlPointsList.Select(x => x.Location));
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Multiplicities, knots and knot spec follow the base attributes.
			return base.BuildStringSTEP(release) + ",(" + string.Join(",", mKnotMultiplicities) + "),(" + string.Join(",", mKnots.Select(x => ParserSTEP.DoubleToString(x))) + "),." + mKnotSpec + ".";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Multiplicities come from one field split into integers; knots come from a list of
			// doubles.
			mKnotMultiplicities.AddRange(ParserSTEP.SplitListSTPIntegers(ParserSTEP.StripField(str, ref pos, len)));
			mKnots.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			ParserIfc.TryParseEnum(ParserSTEP.StripField(str, ref pos, len), out mKnotSpec);
		}
	}

	/// <summary>IfcRationalBSplineCurveWithKnots: + WeightsData LIST [2:?] OF IfcReal.</summary>
	[Serializable]
	public partial class IfcRationalBSplineCurveWithKnots : IfcBSplineCurveWithKnots
	{
		internal LIST<double> mWeightsData = new LIST<double>();
		public LIST<double> WeightsData { get { return mWeightsData; } }

		internal IfcRationalBSplineCurveWithKnots() : base() { }
		internal IfcRationalBSplineCurveWithKnots(DatabaseIfc db, IfcRationalBSplineCurveWithKnots c, DuplicateOptions options) : base(db, c, options) { mWeightsData.AddRange(c.mWeightsData); }
		public IfcRationalBSplineCurveWithKnots(int degree, IEnumerable<IfcCartesianPoint> controlPoints, IEnumerable<int> multiplicities, IEnumerable<double> knots, IfcKnotType knotSpec, IEnumerable<double> weights)
			: base(degree, controlPoints, multiplicities, knots, knotSpec) { mWeightsData.AddRange(weights); }

		/// <summary>
		/// Weights are written last, after the knot spec.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",(" + string.Join(",", mWeightsData.Select(x => ParserSTEP.DoubleToString(x))) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mWeightsData.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
		}
	}

	/// <summary>IfcSegment: abstract (IFC4X3; IfcCompositeCurveSegment's Transition before); Transition IfcTransitionCode.</summary>
	[Serializable]
	public abstract partial class IfcSegment : IfcGeometricRepresentationItem
	{
		internal IfcTransitionCode mTransition = IfcTransitionCode.CONTINUOUS;
		public IfcTransitionCode Transition { get { return mTransition; } set { mTransition = value; } }

		protected IfcSegment() : base() { }
		protected IfcSegment(DatabaseIfc db) : base(db) { }
		protected IfcSegment(DatabaseIfc db, IfcSegment s, DuplicateOptions options) : base(db, s, options) { mTransition = s.mTransition; }
		protected IfcSegment(DatabaseIfc db, IfcTransitionCode transition) : base(db) { mTransition = transition; }

		/// <summary>
		/// The transition enum is written between dots, as STEP does for enumerations.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "." + mTransition + "."; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			ParserIfc.TryParseEnum(ParserSTEP.StripField(str, ref pos, len), out mTransition);
		}
	}

	/// <summary>IfcCompositeCurveSegment: Transition; SameSense IfcBoolean; ParentCurve IfcCurve.</summary>
	[Serializable]
	public partial class IfcCompositeCurveSegment : IfcSegment
	{
		internal bool mSameSense = true;
		internal IfcCurve mParentCurve = null;
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }
		public IfcCurve ParentCurve { get { return mParentCurve; } set { mParentCurve = value; } }

		internal IfcCompositeCurveSegment() : base() { }
		internal IfcCompositeCurveSegment(DatabaseIfc db, IfcCompositeCurveSegment s, DuplicateOptions options) : base(db, s, options) { mSameSense = s.mSameSense; ParentCurve = db.Factory.Duplicate(s.ParentCurve, options); }
		public IfcCompositeCurveSegment(IfcTransitionCode transition, bool sameSense, IfcCurve parent) : base(parent.Database, transition) { mSameSense = sameSense; mParentCurve = parent; }

		/// <summary>
		/// Transition, then the sense as a STEP boolean, then the parent curve's link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.BoolToString(mSameSense) + ",#" + mParentCurve.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
			mParentCurve = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The transition is written as its enum name, which the reader parses back
			// case-insensitively.
			obj["Transition"] = mTransition.ToString();
			obj["SameSense"] = mSameSense;
			obj["ParentCurve"] = mParentCurve.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Missing keys keep the defaults: CONTINUOUS and same sense.
			if (obj["Transition"] != null)
				Enum.TryParse(obj["Transition"].ToString(), true, out mTransition);
			if (obj["SameSense"] != null)
				mSameSense = obj["SameSense"].Value<bool>();
			ParentCurve = mDatabase.ParseJsonObject<IfcCurve>(obj["ParentCurve"] as JObject);
		}
	}

	/// <summary>IfcCurveSegment (IFC4X3): Transition; Placement IfcPlacement; SegmentStart, SegmentLength IfcCurveMeasureSelect; ParentCurve IfcCurve.</summary>
	[Serializable]
	public partial class IfcCurveSegment : IfcSegment
	{
		internal IfcPlacement mPlacement = null;
		internal double mSegmentStart = 0, mSegmentLength = 0;
		/// <summary>
		/// The measure type names are kept so a parsed segment writes back the same typed values.
		/// </summary>
		internal string mSegmentStartType = "IFCLENGTHMEASURE", mSegmentLengthType = "IFCLENGTHMEASURE";
		internal IfcCurve mParentCurve = null;
		public IfcPlacement Placement { get { return mPlacement; } set { mPlacement = value; } }
		public double SegmentStart { get { return mSegmentStart; } set { mSegmentStart = value; } }
		public double SegmentLength { get { return mSegmentLength; } set { mSegmentLength = value; } }
		public IfcCurve ParentCurve { get { return mParentCurve; } set { mParentCurve = value; } }

		internal IfcCurveSegment() : base() { }
		internal IfcCurveSegment(DatabaseIfc db, IfcCurveSegment s, DuplicateOptions options) : base(db, s, options)
		{
			Placement = db.Factory.Duplicate(s.Placement, options);
			mSegmentStart = s.mSegmentStart;
			mSegmentLength = s.mSegmentLength;
			mSegmentStartType = s.mSegmentStartType;
			mSegmentLengthType = s.mSegmentLengthType;
			ParentCurve = db.Factory.Duplicate(s.ParentCurve, options);
		}
		public IfcCurveSegment(IfcTransitionCode transition, IfcPlacement placement, double segmentStart, double segmentLength, IfcCurve parentCurve) : base(placement.Database, transition)
		{
			mPlacement = placement;
			mSegmentStart = segmentStart;
			mSegmentLength = segmentLength;
			mParentCurve = parentCurve;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Start and length are written as typed values, the type name followed by the number
			// in brackets.
			return base.BuildStringSTEP(release) + ",#" + mPlacement.StepId + "," + mSegmentStartType + "(" + ParserSTEP.DoubleToString(mSegmentStart) + ")," + mSegmentLengthType + "(" + ParserSTEP.DoubleToString(mSegmentLength) + "),#" + mParentCurve.StepId;
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mPlacement = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcPlacement;
			string field = ParserSTEP.StripField(str, ref pos, len);
			// A type name is taken only when text stands before the bracket, and stored
			// upper-case. A bare number keeps the previous type name.
			int open = field.IndexOf('(');
			if (open > 0)
				mSegmentStartType = field.Substring(0, open).Trim().ToUpper();
			mSegmentStart = ParserSTEP.ParseDouble(field);
			field = ParserSTEP.StripField(str, ref pos, len);
			open = field.IndexOf('(');
			if (open > 0)
				mSegmentLengthType = field.Substring(0, open).Trim().ToUpper();
			mSegmentLength = ParserSTEP.ParseDouble(field);
			mParentCurve = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
		}
	}

	/// <summary>IfcTrimmingSelect: SELECT (IfcCartesianPoint, IfcParameterValue); a trim of IfcTrimmedCurve holds either or both.</summary>
	[Serializable]
	public class IfcTrimmingSelect
	{
		/// <summary>
		/// NaN marks that no parameter is given.
		/// </summary>
		internal double mParameterValue = double.NaN;
		internal IfcCartesianPoint mCartesianPoint = null;
		public double ParameterValue { get { return mParameterValue; } set { mParameterValue = value; } }
		public IfcCartesianPoint CartesianPoint { get { return mCartesianPoint; } set { mCartesianPoint = value; } }

		public IfcTrimmingSelect(double parameterValue) { mParameterValue = parameterValue; }
		public IfcTrimmingSelect(IfcCartesianPoint point) { mCartesianPoint = point; }
		public IfcTrimmingSelect(double parameterValue, IfcCartesianPoint point) { mParameterValue = parameterValue; mCartesianPoint = point; }

		/// <summary>The STEP set, e.g. (#12,IFCPARAMETERVALUE(0.5)).</summary>
		public override string ToString()
		{
			List<string> items = new List<string>();
			if (mCartesianPoint != null)
				items.Add("#" + mCartesianPoint.StepId);
			if (!double.IsNaN(mParameterValue))
				items.Add("IFCPARAMETERVALUE(" + ParserSTEP.DoubleToString(mParameterValue) + ")");
			return "(" + string.Join(",", items) + ")";
		}
		internal static IfcTrimmingSelect Parse(ConcurrentDictionary<int, BaseClassIfc> dictionary, string field)
		{
			IfcTrimmingSelect result = new IfcTrimmingSelect(double.NaN);
			string f = field.Trim();
			// Outer brackets are removed before the members are split.
			if (f.StartsWith("(") && f.EndsWith(")"))
				f = f.Substring(1, f.Length - 2);
			foreach (string item in ParserSTEP.SplitLineFields(f))
			{
				string s = item.Trim();
				if (s.StartsWith("#"))
				{
					// A link missing from the dictionary leaves the point null.
					if (dictionary.TryGetValue(ParserSTEP.ParseLink(s), out BaseClassIfc point))
						result.mCartesianPoint = point as IfcCartesianPoint;
				}
				else if (s.Length > 0)
					result.mParameterValue = ParserSTEP.ParseDouble(s);
			}
			return result;
		}
		/// <summary>The trim as JSON.</summary>
		internal JObject getJson(DatabaseIfc db)
		{
			JObject obj = new JObject();
			// Absent parts are left out, so a trim with neither gives an empty object.
			if (!double.IsNaN(mParameterValue))
				obj["ParameterValue"] = mParameterValue;
			if (mCartesianPoint != null)
				obj["CartesianPoint"] = mCartesianPoint.getJson(null, new BaseClassIfc.SetJsonOptions(db));
			return obj;
		}
		/// <summary>The trim as an XML element named name.</summary>
		internal XmlElement GetXML(XmlDocument doc, string name, Dictionary<string, XmlElement> processed, DatabaseIfc db)
		{
			// Without a database the default namespace is used.
			XmlElement element = doc.CreateElement(name, db == null ? DatabaseIfc.DefaultXmlNamespace : db.mXmlNamespace);
			if (!double.IsNaN(mParameterValue))
				element.SetAttribute("ParameterValue", mParameterValue.ToString(CultureInfo.InvariantCulture));
			if (mCartesianPoint != null)
				element.AppendChild(mCartesianPoint.GetXML(doc, "CartesianPoint", null, processed));
			return element;
		}
		internal static IfcTrimmingSelect Parse(XmlElement xml, DatabaseIfc db)
		{
			IfcTrimmingSelect result = new IfcTrimmingSelect(double.NaN);
			if (xml.HasAttribute("ParameterValue"))
				result.mParameterValue = double.Parse(xml.GetAttribute("ParameterValue"), CultureInfo.InvariantCulture);
			foreach (XmlNode node in xml.ChildNodes)
			{
				// Child elements named CartesianPoint, in any letter case, give the point; a later
				// one replaces an earlier one.
				if (node is XmlElement e && string.Compare(e.Name, "CartesianPoint", true) == 0)
					result.mCartesianPoint = db.ParseXml<IfcCartesianPoint>(e);
			}
			return result;
		}
	}
}
