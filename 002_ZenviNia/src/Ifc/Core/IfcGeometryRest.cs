/*
 * Maps a set of IFC geometry and annotation entities (B-spline surfaces, intersection, polynomial
 * and clothoid curves, segmented reference curves, text literals, fill areas and triangulated
 * networks) to STEP text and back, and turns some of them into Rhino geometry. Each class follows
 * the same pattern: a copy constructor that duplicates linked entities into a target database
 * through its factory, BuildStringSTEP to write attributes in schema order, and parse to read them
 * back in that same order. Derived classes call the base writer or parser first and then append
 * their own attributes, so the order of strip calls must match the order of the written fields.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcBSplineSurface: abstract; UDegree, VDegree INTEGER; ControlPointsList LIST [2:?] OF LIST [2:?] OF IfcCartesianPoint; SurfaceForm IfcBSplineSurfaceForm;
	/// UClosed, VClosed, SelfIntersect IfcLogical.</summary>
	[Serializable]
	public abstract partial class IfcBSplineSurface : IfcSurface
	{
		/// <summary>
		/// Degrees default to 1; they are written as plain integers and nothing checks them against
		/// the size of the control grid.
		/// </summary>
		internal int mUDegree = 1, mVDegree = 1;
		/// <summary>
		/// Grid of control points, one inner list per row; WillisCylinder expects each row to hold
		/// three points.
		/// </summary>
		internal LIST<LIST<IfcCartesianPoint>> mControlPointsList = new LIST<LIST<IfcCartesianPoint>>();
		internal string mSurfaceForm = "UNSPECIFIED";
		internal IfcLogicalEnum mUClosed = IfcLogicalEnum.UNKNOWN, mVClosed = IfcLogicalEnum.UNKNOWN, mSelfIntersect = IfcLogicalEnum.UNKNOWN;
		public int UDegree { get { return mUDegree; } set { mUDegree = value; } }
		public int VDegree { get { return mVDegree; } set { mVDegree = value; } }
		public LIST<LIST<IfcCartesianPoint>> ControlPointsList { get { return mControlPointsList; } }

		protected IfcBSplineSurface() : base() { }
		/// <summary>
		/// Copies scalar attributes directly and duplicates every control point into the target
		/// database, keeping the row structure.
		/// </summary>
		protected IfcBSplineSurface(DatabaseIfc db, IfcBSplineSurface s, DuplicateOptions options) : base(db, s, options)
		{
			mUDegree = s.mUDegree; mVDegree = s.mVDegree; mSurfaceForm = s.mSurfaceForm; mUClosed = s.mUClosed; mVClosed = s.mVClosed; mSelfIntersect = s.mSelfIntersect;
			foreach (LIST<IfcCartesianPoint> row in s.mControlPointsList)
				mControlPointsList.Add(new LIST<IfcCartesianPoint>(row.Select(x => db.Factory.Duplicate(x, options))));
		}

		/// <summary>The cylinder a quadratic surface of circular rows is (rows' end points on circles, middle control points at their tangents' crossing), unset when it is none.</summary>
		internal Cylinder WillisCylinder(double tol)
		{
			// Only grids of at least two rows, each with exactly three control points (one
			// quadratic arc per row), are considered.
			if (mControlPointsList.Count < 2 || mControlPointsList.Any(x => x.Count != 3))
				return Cylinder.Unset;
			// Only the first and last rows are fitted to circles; their centres give the cylinder
			// axis.
			Circle first = rowCircle(mControlPointsList[0]), last = rowCircle(mControlPointsList[mControlPointsList.Count - 1]);
			// Both end rows must be circles, and their radii may differ by no more than tol.
			if (!first.IsValid || !last.IsValid || Math.Abs(first.Radius - last.Radius) > tol)
				return Cylinder.Unset;
			// Axis runs from the first row's centre to the last row's centre; its length becomes
			// the cylinder height.
			Vector3d axis = last.Center - first.Center;
			// IsParallelTo returns 0 when the vectors are not parallel, so an axis that is tilted
			// against the first circle's normal is rejected; a reversed (antiparallel) axis is
			// still accepted.
			if (axis.Length < tol || axis.IsParallelTo(first.Plane.Normal, tol) == 0)
				return Cylinder.Unset;
			// Base plane sits at the first centre with the axis as normal, so the cylinder extends
			// from the first row toward the last.
			Plane basePlane = new Plane(first.Center, axis);
			return new Cylinder(new Circle(basePlane, first.Radius), axis.Length);
		}
		/// <summary>
		/// Fits a circle to one row of three points, where p0 and p2 lie on the arc and p1 is where
		/// the end tangents meet; e.g. p0=(1,0,0), p1=(1,1,0), p2=(0,1,0) give centre (0,0,0) and
		/// radius 1.
		/// </summary>
		private static Circle rowCircle(LIST<IfcCartesianPoint> row)
		{
			Point3d p0 = row[0].Location, p1 = row[1].Location, p2 = row[2].Location;
			// Tangent directions at both ends, each pointing from an end point toward the middle
			// control point.
			Vector3d t0 = p1 - p0, t2 = p1 - p2;
			Vector3d normal = Vector3d.CrossProduct(t0, t2);
			// Collinear points give a near-zero normal, and no circle can be fitted through them.
			if (normal.Length < 1e-12)
				return Circle.Unset;
			// The centre lies on the perpendiculars to the tangents at the end points.
			Vector3d d0 = Vector3d.CrossProduct(normal, t0), d2 = Vector3d.CrossProduct(normal, t2);
			// In the example the normal is (0,0,-1), so l0 runs from (1,0,0) along +x and l2 from
			// (0,1,0) along -y.
			Line l0 = new Line(p0, p0 + d0), l2 = new Line(p2, p2 + d2);
			double a, b;
			// The false argument intersects infinite lines rather than segments, so the centre may
			// lie outside both short segments; in the example a=-1 and b=1.
			if (!Rhino.Geometry.Intersect.Intersection.LineLine(l0, l2, out a, out b, 1e-9, false))
				return Circle.Unset;
			// Radius is the distance from the centre to p0; it is not checked against p2.
			Point3d center = l0.PointAt(a);
			return new Circle(new Plane(center, normal), center.DistanceTo(p0));
		}
		/// <summary>
		/// Writes degrees, the control grid as nested lists of entity links, the form as an
		/// enumeration, and the three logicals, in schema order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return mUDegree + "," + mVDegree + ",(" + string.Join(",", mControlPointsList.Select(r => "(" + string.Join(",", r.Select(p => "#" + p.StepId)) + ")")) + "),." + mSurfaceForm + ".," +
				ParserIfc.LogicalToString(mUClosed) + "," + ParserIfc.LogicalToString(mVClosed) + "," + ParserIfc.LogicalToString(mSelfIntersect);
		}
		/// <summary>
		/// Reads attributes in the order BuildStringSTEP writes them; derived classes call this
		/// first and then continue from pos.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mUDegree = ParserSTEP.StripInt(str, ref pos, len);
			mVDegree = ParserSTEP.StripInt(str, ref pos, len);
			// The whole grid is read as one field, and Substring removes its outer parentheses
			// before the rows are split.
			string rows = ParserSTEP.StripField(str, ref pos, len);
			foreach (string row in ParserSTEP.SplitLineFields(rows.Substring(1, rows.Length - 2)))
				mControlPointsList.Add(new LIST<IfcCartesianPoint>(ParserSTEP.SplitListLinks(row.Trim().Trim('(', ')')).Select(x => dictionary[x] as IfcCartesianPoint)));
			// Enumeration values are stored without their surrounding dots.
			mSurfaceForm = ParserSTEP.StripField(str, ref pos, len).Trim('.');
			mUClosed = ParserIfc.StripLogical(str, ref pos, len);
			mVClosed = ParserIfc.StripLogical(str, ref pos, len);
			mSelfIntersect = ParserIfc.StripLogical(str, ref pos, len);
		}
	}
	/// <summary>IfcBSplineSurfaceWithKnots: + UMultiplicities, VMultiplicities LIST OF INTEGER; UKnots, VKnots LIST OF IfcParameterValue; KnotSpec IfcKnotType.</summary>
	[Serializable]
	public partial class IfcBSplineSurfaceWithKnots : IfcBSplineSurface
	{
		/// <summary>
		/// Knot multiplicities and knot values are kept as parallel lists per direction, in the
		/// order they were read or added.
		/// </summary>
		internal LIST<int> mUMultiplicities = new LIST<int>(), mVMultiplicities = new LIST<int>();
		internal LIST<double> mUKnots = new LIST<double>(), mVKnots = new LIST<double>();
		internal IfcKnotType mKnotSpec = IfcKnotType.UNSPECIFIED;
		public LIST<int> UMultiplicities { get { return mUMultiplicities; } }
		public LIST<int> VMultiplicities { get { return mVMultiplicities; } }
		public LIST<double> UKnots { get { return mUKnots; } }
		public LIST<double> VKnots { get { return mVKnots; } }

		internal IfcBSplineSurfaceWithKnots() : base() { }
		internal IfcBSplineSurfaceWithKnots(DatabaseIfc db, IfcBSplineSurfaceWithKnots s, DuplicateOptions options) : base(db, s, options)
		{
			// Numbers are copied by value; no entity links need duplicating at this level.
			mUMultiplicities.AddRange(s.mUMultiplicities); mVMultiplicities.AddRange(s.mVMultiplicities);
			mUKnots.AddRange(s.mUKnots); mVKnots.AddRange(s.mVKnots); mKnotSpec = s.mKnotSpec;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends the four lists and the knot type to the base attributes; doubles go through
			// ParserSTEP.DoubleToString.
			return base.BuildStringSTEP(release) + ",(" + string.Join(",", mUMultiplicities) + "),(" + string.Join(",", mVMultiplicities) + "),(" + string.Join(",", mUKnots.Select(x => ParserSTEP.DoubleToString(x))) +
				"),(" + string.Join(",", mVKnots.Select(x => ParserSTEP.DoubleToString(x))) + "),." + mKnotSpec + ".";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base attributes must be consumed first so pos points at UMultiplicities.
			base.parse(str, ref pos, release, len, dictionary);
			mUMultiplicities.AddRange(ParserSTEP.SplitListSTPIntegers(ParserSTEP.StripField(str, ref pos, len)));
			mVMultiplicities.AddRange(ParserSTEP.SplitListSTPIntegers(ParserSTEP.StripField(str, ref pos, len)));
			mUKnots.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			mVKnots.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			// Knot type is parsed from the stripped enumeration field; the return value of
			// TryParseEnum is not checked.
			ParserIfc.TryParseEnum(ParserSTEP.StripField(str, ref pos, len), out mKnotSpec);
		}
	}
	/// <summary>IfcRationalBSplineSurfaceWithKnots: + WeightsData LIST OF LIST OF IfcReal.</summary>
	[Serializable]
	public partial class IfcRationalBSplineSurfaceWithKnots : IfcBSplineSurfaceWithKnots
	{
		/// <summary>
		/// One weight list per control point row, in the same row order as the control grid.
		/// </summary>
		internal List<List<double>> mWeightsData = new List<List<double>>();
		public List<List<double>> WeightsData { get { return mWeightsData; } }

		internal IfcRationalBSplineSurfaceWithKnots() : base() { }
		/// <summary>
		/// ToList gives each copied row its own list, so the copy and the source do not share row
		/// objects.
		/// </summary>
		internal IfcRationalBSplineSurfaceWithKnots(DatabaseIfc db, IfcRationalBSplineSurfaceWithKnots s, DuplicateOptions options) : base(db, s, options) { mWeightsData.AddRange(s.mWeightsData.Select(x => x.ToList())); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Weights are written as nested lists after all the inherited knot attributes.
			return base.BuildStringSTEP(release) + ",(" + string.Join(",", mWeightsData.Select(r => "(" + string.Join(",", r.Select(x => ParserSTEP.DoubleToString(x))) + ")")) + ")";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			string rows = ParserSTEP.StripField(str, ref pos, len);
			// As with the control grid, the outer parentheses are removed and each row is split
			// into doubles separately.
			foreach (string row in ParserSTEP.SplitLineFields(rows.Substring(1, rows.Length - 2)))
				mWeightsData.Add(ParserSTEP.SplitListDoubles(row));
		}
	}

	/// <summary>IfcIntersectionCurve (IfcSurfaceCurve): Curve3D IfcCurve; AssociatedGeometry LIST [1:2] OF IfcPcurveOrSurface; MasterRepresentation IfcPreferredSurfaceCurveRepresentation.</summary>
	[Serializable]
	public partial class IfcIntersectionCurve : IfcCurve
	{
		internal IfcCurve mCurve3D = null;
		/// <summary>
		/// Only associated geometry that resolves to IfcSurface is kept; parse drops every other
		/// link.
		/// </summary>
		internal List<IfcSurface> mAssociatedGeometry = new List<IfcSurface>();
		/// <summary>
		/// Stored without dots; defaults to CURVE3D.
		/// </summary>
		internal string mMasterRepresentation = "CURVE3D";
		public IfcCurve Curve3D { get { return mCurve3D; } set { mCurve3D = value; } }

		internal IfcIntersectionCurve() : base() { }
		internal IfcIntersectionCurve(DatabaseIfc db, IfcIntersectionCurve c, DuplicateOptions options) : base(db, c, options)
		{
			Curve3D = db.Factory.Duplicate(c.mCurve3D, options);
			mAssociatedGeometry.AddRange(c.mAssociatedGeometry.Select(x => db.Factory.Duplicate(x, options)));
			mMasterRepresentation = c.mMasterRepresentation;
		}
		/// <summary>The circle the 3D curve is within tol, unset when it is none.</summary>
		internal Circle Circ(double tol)
		{
			// Generates the 3D curve with both distance tolerances set to tol and an angle
			// tolerance of one degree (PI/180), without a geometry cache.
			Curve c = mCurve3D?.Curve(new GeometryGenerateOptions(tol, tol, Math.PI / 180), null);
			Circle circle;
			// Circle.Unset is returned when there is no 3D curve, when generation fails, or when
			// TryGetCircle does not match within tol.
			return c != null && c.TryGetCircle(out circle, tol) ? circle : Circle.Unset;
		}
		/// <summary>
		/// Geometry comes only from Curve3D; the associated surfaces are not used, and a missing
		/// curve yields null.
		/// </summary>
		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return mCurve3D?.Curve(options, cache); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the 3D curve link, the associated geometry links and the master
			// representation enumeration.
			return "#" + mCurve3D.StepId + ",(" + string.Join(",", mAssociatedGeometry.Select(x => "#" + x.StepId)) + "),." + mMasterRepresentation + ".";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mCurve3D = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
			// Links that do not resolve to an IfcSurface are filtered out rather than stored as
			// nulls.
			mAssociatedGeometry.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcSurface).Where(x => x != null));
			mMasterRepresentation = ParserSTEP.StripField(str, ref pos, len).Trim('.');
		}
	}

	/// <summary>IfcPolynomialCurve (IFC4X3): Position IfcPlacement; CoefficientsX, CoefficientsY, CoefficientsZ OPTIONAL LIST OF IfcReal (x(u) = c0 + c1 u + ...).</summary>
	[Serializable]
	public partial class IfcPolynomialCurve : IfcCurve
	{
		internal IfcPlacement mPosition = null;
		/// <summary>
		/// Coefficient lists are in ascending power order; an empty list makes that coordinate 0
		/// for every u.
		/// </summary>
		internal List<double> mCoefficientsX = new List<double>(), mCoefficientsY = new List<double>(), mCoefficientsZ = new List<double>();
		public IfcPlacement Position { get { return mPosition; } set { mPosition = value; } }

		internal IfcPolynomialCurve() : base() { }
		internal IfcPolynomialCurve(DatabaseIfc db, IfcPolynomialCurve c, DuplicateOptions options) : base(db, c, options)
		{
			Position = db.Factory.Duplicate(c.mPosition, options);
			mCoefficientsX.AddRange(c.mCoefficientsX); mCoefficientsY.AddRange(c.mCoefficientsY); mCoefficientsZ.AddRange(c.mCoefficientsZ);
		}
		/// <summary>
		/// Sums k times u raised to its index by keeping a running power; coefficients (1,2,3) at
		/// u=2 give 1 + 2·2 + 3·4 = 17.
		/// </summary>
		private static double polynomial(List<double> c, double u)
		{
			double result = 0, power = 1;
			foreach (double k in c)
			{
				result += k * power;
				power *= u;
			}
			return result;
		}
		/// <summary>
		/// Builds the point in local coordinates and then moves it by the placement transform when
		/// a placement is set.
		/// </summary>
		internal override Point3d pointAt(double u)
		{
			Point3d p = new Point3d(polynomial(mCoefficientsX, u), polynomial(mCoefficientsY, u), polynomial(mCoefficientsZ, u));
			if (mPosition != null)
				p.Transform(mPosition.Transform());
			return p;
		}
		/// <summary>The curve from parameter low to high, as a polyline fine enough for the deviation tolerance.</summary>
		internal override Curve generateTrimmedCurve(double low, double high, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// The polyline has 65 points at evenly spaced parameters from low to high, including
			// both ends.
			int count = 64;
			List<Point3d> points = new List<Point3d>(count + 1);
			for (int i = 0; i <= count; i++)
				points.Add(pointAt(low + (high - low) * i / count));
			return new PolylineCurve(points);
		}
		/// <summary>
		/// The untrimmed curve is sampled over the parameter range 0 to 1.
		/// </summary>
		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return generateTrimmedCurve(0, 1, options, cache); }
		/// <summary>
		/// An empty coefficient list is written as $, which is how an unset optional list is
		/// marked.
		/// </summary>
		private static string coefficients(List<double> c) { return c.Count == 0 ? "$" : "(" + string.Join(",", c.Select(x => ParserSTEP.DoubleToString(x))) + ")"; }
		/// <summary>
		/// Position is written with a direct StepId access, so it has to be set before writing.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPosition.StepId + "," + coefficients(mCoefficientsX) + "," + coefficients(mCoefficientsY) + "," + coefficients(mCoefficientsZ); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the placement link and then the three coefficient lists in X, Y, Z order.
			mPosition = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcPlacement;
			mCoefficientsX.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			mCoefficientsY.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
			mCoefficientsZ.AddRange(ParserSTEP.StripListDouble(str, ref pos, len));
		}
	}

	/// <summary>IfcClothoid (IFC4X3, an IfcSpiral): Position IfcAxis2Placement; ClothoidConstant IfcLengthMeasure (curvature = s / A² with the sign of A).</summary>
	[Serializable]
	public partial class IfcClothoid : IfcCurve
	{
		internal IfcAxis2Placement mPosition = null;
		/// <summary>
		/// Sign of the constant sets the turning direction; its magnitude A enters as A² in the
		/// angle formula.
		/// </summary>
		internal double mClothoidConstant = 1;
		public IfcAxis2Placement Position { get { return mPosition; } set { mPosition = value; } }
		public double ClothoidConstant { get { return mClothoidConstant; } set { mClothoidConstant = value; } }

		internal IfcClothoid() : base() { }
		internal IfcClothoid(DatabaseIfc db, IfcClothoid c, DuplicateOptions options) : base(db, c, options) { Position = db.Factory.Duplicate(c.mPosition, options); mClothoidConstant = c.mClothoidConstant; }
		/// <summary>
		/// The new clothoid joins the database that owns the given placement.
		/// </summary>
		public IfcClothoid(IfcAxis2Placement position, double clothoidConstant) : base(position.Database) { mPosition = position; mClothoidConstant = clothoidConstant; }

		/// <summary>The point at arc length s from the inflection (Fresnel integrals, by Simpson's rule).</summary>
		internal override Point3d pointAt(double s)
		{
			// Angle at arc length t is sign·t²/(2A²); for A=2 and t=2 that is 4/8 = 0.5 radian.
			double a2 = mClothoidConstant * mClothoidConstant, sign = Math.Sign(mClothoidConstant);
			// Simpson's rule needs an even number of intervals; 64 gives 65 sample points.
			int n = 64;
			// For negative s the step h is negative, so the integrals, and with them the point,
			// change sign.
			double x = 0, y = 0, h = s / n;
			for (int i = 0; i <= n; i++)
			{
				// Simpson weights are 1 at both ends, 4 at odd indices and 2 at even interior
				// indices.
				double t = i * h, w = (i == 0 || i == n) ? 1 : (i % 2 == 1 ? 4 : 2), angle = sign * t * t / (2 * a2);
				x += w * Math.Cos(angle);
				y += w * Math.Sin(angle);
			}
			// The weighted sums times h/3 give the cosine and sine Fresnel integrals, the local x
			// and y; s=0 gives h=0 and so the origin.
			Point3d p = new Point3d(x * h / 3, y * h / 3, 0);
			if (mPosition != null)
				p.Transform(Transform.ChangeBasis(mPosition.Plane(), Plane.WorldXY));
			return p;
		}
		internal override Curve generateTrimmedCurve(double low, double high, GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			// Samples 65 points by arc length; each sample calls pointAt, which runs its own
			// 64-interval integration.
			int count = 64;
			List<Point3d> points = new List<Point3d>(count + 1);
			for (int i = 0; i <= count; i++)
				points.Add(pointAt(low + (high - low) * i / count));
			return new PolylineCurve(points);
		}
		/// <summary>
		/// The untrimmed clothoid is drawn from arc length -|A| to +|A|, symmetric about the
		/// inflection point.
		/// </summary>
		internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return generateTrimmedCurve(-Math.Abs(mClothoidConstant), Math.Abs(mClothoidConstant), options, cache); }
		/// <summary>
		/// ObjToLinkString is used here because the position may be null.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mPosition) + "," + ParserSTEP.DoubleToString(mClothoidConstant); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// A link id of 0 or less leaves the position unset; otherwise it is looked up in the
			// dictionary.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mPosition = dictionary[id] as IfcAxis2Placement;
			mClothoidConstant = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcSegmentedReferenceCurve (IFC4X3): Segments; SelfIntersect; BaseCurve IfcBoundedCurve; EndPoint OPTIONAL IfcPlacement.</summary>
	[Serializable]
	public partial class IfcSegmentedReferenceCurve : IfcCompositeCurve
	{
		/// <summary>
		/// The reference curve the segments are laid along; it is written as a required link.
		/// </summary>
		internal IfcBoundedCurve mBaseCurve = null;
		internal IfcPlacement mEndPoint = null;
		public IfcBoundedCurve BaseCurve { get { return mBaseCurve; } set { mBaseCurve = value; } }
		public IfcPlacement EndPoint { get { return mEndPoint; } set { mEndPoint = value; } }

		internal IfcSegmentedReferenceCurve() : base() { }
		internal IfcSegmentedReferenceCurve(DatabaseIfc db, IfcSegmentedReferenceCurve c, DuplicateOptions options) : base(db, c, options)
		{
			BaseCurve = db.Factory.Duplicate(c.mBaseCurve, options);
			// EndPoint is optional, so it is duplicated only when the source has one.
			if (c.mEndPoint != null)
				EndPoint = db.Factory.Duplicate(c.mEndPoint, options);
		}
		/// <summary>
		/// Segments go to the composite curve base; the end point stays null.
		/// </summary>
		public IfcSegmentedReferenceCurve(IfcBoundedCurve baseCurve, IEnumerable<IfcCurveSegment> segments) : base(segments) { mBaseCurve = baseCurve; }

		/// <summary>
		/// Base curve and the optional end point are appended after the composite curve attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mBaseCurve.StepId + "," + ParserSTEP.ObjToLinkString(mEndPoint); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Composite curve attributes are read first so pos lands on BaseCurve.
			base.parse(str, ref pos, release, len, dictionary);
			mBaseCurve = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcBoundedCurve;
			// An id of 0 or less, as for an unset field, leaves EndPoint null.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mEndPoint = dictionary[id] as IfcPlacement;
		}
	}

	/// <summary>IfcTextLiteral: Literal IfcPresentableText; Placement IfcAxis2Placement; Path IfcTextPath.</summary>
	[Serializable]
	public partial class IfcTextLiteral : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Path is stored without the enumeration dots and defaults to RIGHT.
		/// </summary>
		internal string mLiteral = "", mPath = "RIGHT";
		internal IfcAxis2Placement mPlacement = null;
		/// <summary>
		/// A null assignment is stored as an empty string, so mLiteral stays non-null through the
		/// setter.
		/// </summary>
		public string Literal { get { return mLiteral; } set { mLiteral = value ?? ""; } }
		public IfcAxis2Placement Placement { get { return mPlacement; } set { mPlacement = value; } }

		internal IfcTextLiteral() : base() { }
		internal IfcTextLiteral(DatabaseIfc db, IfcTextLiteral t, DuplicateOptions options) : base(db, t, options) { mLiteral = t.mLiteral; mPath = t.mPath; Placement = db.Factory.Duplicate(t.mPlacement, options); }
		/// <summary>
		/// The literal is encoded before quoting, and the placement is written with a direct StepId
		/// access, so it must be set.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "'" + ParserSTEP.Encode(mLiteral) + "',#" + mPlacement.StepId + ",." + mPath + "."; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the literal and decodes it, the reverse of the Encode call in BuildStringSTEP.
			mLiteral = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mPlacement = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcAxis2Placement;
			mPath = ParserSTEP.StripField(str, ref pos, len).Trim('.');
		}
	}
	/// <summary>IfcTextLiteralWithExtent: + Extent IfcPlanarExtent; BoxAlignment IfcBoxAlignment.</summary>
	[Serializable]
	public partial class IfcTextLiteralWithExtent : IfcTextLiteral
	{
		/// <summary>
		/// Extent is held as a raw step id rather than an entity object; 0 means none.
		/// </summary>
		internal int mExtent = 0;
		internal string mBoxAlignment = "bottom-left";

		internal IfcTextLiteralWithExtent() : base() { }
		internal IfcTextLiteralWithExtent(DatabaseIfc db, IfcTextLiteralWithExtent t, DuplicateOptions options) : base(db, t, options)
		{
			mBoxAlignment = t.mBoxAlignment;
			// The id is looked up in the source object's database, because it belongs to that
			// database.
			BaseClassIfc extent = t.mDatabase?[t.mExtent];
			// The extent is duplicated into the target database and its new id stored; a missing
			// source entity or a failed duplicate leaves 0.
			mExtent = extent == null ? 0 : (db.Factory.Duplicate(extent, options)?.StepId ?? 0);
		}
		/// <summary>
		/// LinkToString renders the stored id as a link; the alignment is written as an encoded
		/// quoted string.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.LinkToString(mExtent) + ",'" + ParserSTEP.Encode(mBoxAlignment) + "'"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The raw link id is kept as read, without a dictionary lookup.
			mExtent = ParserSTEP.StripLink(str, ref pos, len);
			mBoxAlignment = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>IfcAnnotationFillArea: OuterBoundary IfcCurve; InnerBoundaries OPTIONAL SET OF IfcCurve.</summary>
	[Serializable]
	public partial class IfcAnnotationFillArea : IfcGeometricRepresentationItem
	{
		internal IfcCurve mOuterBoundary = null;
		/// <summary>
		/// Inner boundaries are optional; an empty set is written as $.
		/// </summary>
		internal SET<IfcCurve> mInnerBoundaries = new SET<IfcCurve>();
		public IfcCurve OuterBoundary { get { return mOuterBoundary; } set { mOuterBoundary = value; } }
		public SET<IfcCurve> InnerBoundaries { get { return mInnerBoundaries; } }

		internal IfcAnnotationFillArea() : base() { }
		internal IfcAnnotationFillArea(DatabaseIfc db, IfcAnnotationFillArea a, DuplicateOptions options) : base(db, a, options)
		{
			OuterBoundary = db.Factory.Duplicate(a.mOuterBoundary, options);
			// Each inner boundary is duplicated into the target database along with the outer one.
			mInnerBoundaries.AddRange(a.mInnerBoundaries.ConvertAll(x => db.Factory.Duplicate(x, options)));
		}
		/// <summary>
		/// The fill area joins the database that owns the outer boundary.
		/// </summary>
		public IfcAnnotationFillArea(IfcCurve outerBoundary) : base(outerBoundary.Database) { mOuterBoundary = outerBoundary; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mOuterBoundary.StepId + "," + (mInnerBoundaries.Count == 0 ? "$" : "(" + string.Join(",", mInnerBoundaries.Select(x => "#" + x.StepId)) + ")"); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mOuterBoundary = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
			// Links that do not resolve to an IfcCurve are dropped instead of being added as
			// nulls.
			mInnerBoundaries.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcCurve).Where(x => x != null));
		}
	}

	/// <summary>IfcTriangulatedIrregularNetwork (IFC4X3): the face set's attributes + Flags LIST OF IfcInteger (one a triangle).</summary>
	[Serializable]
	public partial class IfcTriangulatedIrregularNetwork : IfcTriangulatedFaceSet
	{
		/// <summary>
		/// Integer flags written after all inherited face set attributes, in list order.
		/// </summary>
		internal List<int> mFlags = new List<int>();
		public List<int> Flags { get { return mFlags; } }

		internal IfcTriangulatedIrregularNetwork() : base() { }
		internal IfcTriangulatedIrregularNetwork(DatabaseIfc db, IfcTriangulatedIrregularNetwork n, DuplicateOptions options) : base(db, n, options) { mFlags.AddRange(n.mFlags); }
		/// <summary>
		/// The coordinates and triangle indices go to the face set base; the flags are appended as
		/// given.
		/// </summary>
		public IfcTriangulatedIrregularNetwork(IfcCartesianPointList3D coordinates, IEnumerable<Tuple<int, int, int>> coordIndex, IEnumerable<int> flags) : base(coordinates, coordIndex) { mFlags.AddRange(flags); }
		/// <summary>
		/// Flags are written as a plain integer list after the base attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",(" + string.Join(",", mFlags) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The face set attributes are parsed first, then the flag list is read as one field
			// and split into integers.
			mFlags.AddRange(ParserSTEP.SplitListSTPIntegers(ParserSTEP.StripField(str, ref pos, len)));
		}
	}
}
