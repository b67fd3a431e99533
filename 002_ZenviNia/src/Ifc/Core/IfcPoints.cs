/*
 * Defines points, point lists, directions and vectors. Each stores raw numbers, converts them to
 * Rhino points or vectors, and reads or writes them as STEP lists and JSON arrays. A single point
 * or direction marks itself as 2D with a NaN Z, and its writers emit two or three values to match.
 * FromVector resolves a vector that lies along a world axis to the factory's shared direction for
 * that axis, so placements and vectors reuse those entities instead of creating new ones.
 * Tolerance helpers let duplicate checks, snapping and rounding respect the 2D/3D distinction.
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
	/// <summary>IfcPoint: abstract supertype of points.</summary>
	[Serializable]
	public abstract class IfcPoint : IfcGeometricRepresentationItem, IfcPointOrVertexPoint
	{
		protected IfcPoint() : base() { }
		protected IfcPoint(DatabaseIfc db) : base(db) { }
		protected IfcPoint(DatabaseIfc db, IfcPoint p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>The location of the point in its coordinate system.</summary>
		public abstract Point3d Location { get; }
	}

	/// <summary>IfcCartesianPoint: Coordinates LIST [1:3] OF IfcLengthMeasure.</summary>
	[Serializable]
	public partial class IfcCartesianPoint : IfcPoint
	{
		/// <summary>
		/// X and Y default to 0. Z starts as NaN, which marks the point as 2D, so a 3D point cannot
		/// hold a NaN Z.
		/// </summary>
		internal double mCoordinateX = 0, mCoordinateY = 0, mCoordinateZ = double.NaN;
		/// <summary>Two coordinates (Z unset) or three.</summary>
		public bool is2D { get { return double.IsNaN(mCoordinateZ); } }
		/// <summary>
		/// A new list is built on each call, so editing it does not change the point.
		/// </summary>
		public LIST<double> Coordinates { get { return is2D ? new LIST<double>(mCoordinateX, mCoordinateY) : new LIST<double>(mCoordinateX, mCoordinateY, mCoordinateZ); } }
		/// <summary>The point (Z = 0 for a 2D point).</summary>
		public override Point3d Location { get { return new Point3d(mCoordinateX, mCoordinateY, is2D ? 0 : mCoordinateZ); } }
		/// <summary>
		/// Setting a 3D location makes the point 3D.
		/// </summary>
		public Point3d Location3d { get { return Location; } set { mCoordinateX = value.X; mCoordinateY = value.Y; mCoordinateZ = value.Z; } }
		/// <summary>
		/// Setting a 2D location makes the point 2D by resetting Z to NaN.
		/// </summary>
		public Point2d Location2d { get { return new Point2d(mCoordinateX, mCoordinateY); } set { mCoordinateX = value.X; mCoordinateY = value.Y; mCoordinateZ = double.NaN; } }

		internal IfcCartesianPoint() : base() { }
		internal IfcCartesianPoint(DatabaseIfc db, IfcCartesianPoint p, DuplicateOptions options) : base(db, p, options) { mCoordinateX = p.mCoordinateX; mCoordinateY = p.mCoordinateY; mCoordinateZ = p.mCoordinateZ; }
		/// <summary>
		/// Z keeps its NaN default, so this point is 2D.
		/// </summary>
		public IfcCartesianPoint(DatabaseIfc db, double x, double y) : base(db) { mCoordinateX = x; mCoordinateY = y; }
		public IfcCartesianPoint(DatabaseIfc db, double x, double y, double z) : base(db) { mCoordinateX = x; mCoordinateY = y; mCoordinateZ = z; }
		public IfcCartesianPoint(DatabaseIfc db, Point3d location) : this(db, location.X, location.Y, location.Z) { }
		public IfcCartesianPoint(DatabaseIfc db, Point2d location) : this(db, location.X, location.Y) { }
		/// <summary>genData receives the step id of the new point.</summary>
		internal IfcCartesianPoint(DatabaseIfc db, Point3d location, List<int> genData) : this(db, location) { genData?.Add(StepId); }
		internal IfcCartesianPoint(DatabaseIfc db, Point2d location, List<int> genData) : this(db, location) { genData?.Add(StepId); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A 2D point writes two values in parentheses; a 3D point writes three.
			return "(" + ParserSTEP.DoubleToString(mCoordinateX) + "," + ParserSTEP.DoubleToString(mCoordinateY) + (is2D ? "" : "," + ParserSTEP.DoubleToString(mCoordinateZ)) + ")";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Missing X or Y values default to 0. Fewer than three values leaves the point 2D, and
			// values after the third are ignored.
			List<double> coordinates = ParserSTEP.StripListDouble(str, ref pos, len);
			mCoordinateX = coordinates.Count > 0 ? coordinates[0] : 0;
			mCoordinateY = coordinates.Count > 1 ? coordinates[1] : 0;
			mCoordinateZ = coordinates.Count > 2 ? coordinates[2] : double.NaN;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Coordinates"] = new JArray(Coordinates.ToArray());
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JArray array = obj["Coordinates"] as JArray;
			// Without a Coordinates array, the point keeps its current coordinates.
			if (array != null)
			{
				List<double> coordinates = array.Select(x => extractDouble(x)).ToList();
				mCoordinateX = coordinates.Count > 0 ? coordinates[0] : 0;
				mCoordinateY = coordinates.Count > 1 ? coordinates[1] : 0;
				mCoordinateZ = coordinates.Count > 2 ? coordinates[2] : double.NaN;
			}
		}
		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcCartesianPoint p = e as IfcCartesianPoint;
			// Points of different dimension are never duplicates. For example, 2D (0,0) does not
			// match 3D (0,0,0).
			if (p == null || p.is2D != is2D)
				return false;
			// With tol 0.001, (0,0,0) and (0,0,0.0005) match, but points exactly tol apart do not.
			return Location.DistanceTo(p.Location) < tol;
		}
		/// <summary>Moves the point to pt, keeping it 2D or 3D.</summary>
		internal void setLocation(Point3d pt)
		{
			mCoordinateX = pt.X;
			mCoordinateY = pt.Y;
			// A 2D point ignores pt.Z and stays 2D.
			if (!is2D)
				mCoordinateZ = pt.Z;
		}
		/// <summary>
		/// A 2D point reports Z as 0 here.
		/// </summary>
		internal Tuple<double, double, double> Tuple() { return new Tuple<double, double, double>(mCoordinateX, mCoordinateY, is2D ? 0 : mCoordinateZ); }
		internal void transform(Transform transform)
		{
			// The transform is applied in 3D, then setLocation drops the resulting Z of a 2D
			// point, so a 2D point keeps only its new X and Y.
			Point3d pt = Location;
			pt.Transform(transform);
			setLocation(pt);
		}
		/// <summary>Coordinates within tol of a whole number of tol are snapped to it.</summary>
		internal void align(double tol)
		{
			mCoordinateX = snap(mCoordinateX, tol);
			mCoordinateY = snap(mCoordinateY, tol);
			if (!is2D)
				mCoordinateZ = snap(mCoordinateZ, tol);
		}
		/// <summary>
		/// For a tol of zero or less, the value is returned unchanged, which also avoids dividing
		/// by zero.
		/// </summary>
		private static double snap(double value, double tol)
		{
			if (tol <= 0)
				return value;
			// The value is rounded to the nearest multiple of tol and kept only when that is
			// within tol/10. With tol 0.01, 1.2301 becomes 1.23, but 1.234 stays because it is
			// 0.004 away.
			double rounded = Math.Round(value / tol) * tol;
			return Math.Abs(rounded - value) < tol / 10 ? rounded : value;
		}
		public override void roundDimensions(int digits)
		{
			mCoordinateX = Math.Round(mCoordinateX, digits);
			mCoordinateY = Math.Round(mCoordinateY, digits);
			if (!is2D)
				mCoordinateZ = Math.Round(mCoordinateZ, digits);
		}
		/// <summary>
		/// The hash uses the 3D location, so a 2D point and a 3D point at Z 0 hash alike;
		/// isDuplicate still tells them apart.
		/// </summary>
		internal override int hashGeometry() { return Location.GetHashCode(); }
	}

	/// <summary>IfcCartesianPointList: abstract supertype of point lists (IFC4).</summary>
	[Serializable]
	public abstract class IfcCartesianPointList : IfcGeometricRepresentationItem
	{
		protected IfcCartesianPointList() : base() { }
		protected IfcCartesianPointList(DatabaseIfc db) : base(db) { }
		protected IfcCartesianPointList(DatabaseIfc db, IfcCartesianPointList l, DuplicateOptions options) : base(db, l, options) { }
		/// <summary>The points (Z = 0 for a 2D list).</summary>
		public abstract List<Point3d> Points();
		/// <summary>
		/// The box spans every point in the list, with 2D lists lying at Z 0.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol) { return new BoundingBox(Points()); }
	}

	/// <summary>IfcCartesianPointList2D: CoordList LIST [1:?] OF LIST [2:2] OF IfcLengthMeasure; TagList OPTIONAL LIST OF IfcLabel (IFC4X3).</summary>
	[Serializable]
	public partial class IfcCartesianPointList2D : IfcCartesianPointList
	{
		/// <summary>
		/// Each tuple is one point as (X, Y).
		/// </summary>
		internal List<Tuple<double, double>> mCoordList = new List<Tuple<double, double>>();
		public List<Tuple<double, double>> CoordList { get { return mCoordList; } }

		internal IfcCartesianPointList2D() : base() { }
		/// <summary>
		/// The source's tuples are copied into this list's own list, so later additions to either
		/// list do not affect the other.
		/// </summary>
		internal IfcCartesianPointList2D(DatabaseIfc db, IfcCartesianPointList2D l, DuplicateOptions options) : base(db, l, options) { mCoordList.AddRange(l.mCoordList); }
		public IfcCartesianPointList2D(DatabaseIfc db, IEnumerable<Tuple<double, double>> coordList) : base(db) { mCoordList.AddRange(coordList); }
		public IfcCartesianPointList2D(DatabaseIfc db, IEnumerable<Point2d> coordList) : base(db) { mCoordList.AddRange(coordList.Select(x => new Tuple<double, double>(x.X, x.Y))); }

		public override List<Point3d> Points() { return mCoordList.ConvertAll(x => new Point3d(x.Item1, x.Item2, 0)); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// From IFC4X3 on, ",$" writes the extra TagList attribute as unset; earlier releases
			// have no such attribute.
			return "(" + string.Join(",", mCoordList.Select(x => "(" + ParserSTEP.DoubleToString(x.Item1) + "," + ParserSTEP.DoubleToString(x.Item2) + ")")) + ")" + (release < ReleaseVersion.IFC4X3 ? "" : ",$");
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The outer parentheses are cut from the field and each inner group is split into
			// doubles. Only the first two values are kept, and every group needs at least two.
			string field = ParserSTEP.StripField(str, ref pos, len);
			foreach (string point in ParserSTEP.SplitLineFields(field.Substring(1, field.Length - 2)))
			{
				List<double> coordinates = ParserSTEP.SplitListDoubles(point);
				mCoordList.Add(new Tuple<double, double>(coordinates[0], coordinates[1]));
			}
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["CoordList"] = new JArray(mCoordList.Select(x => new JArray(x.Item1, x.Item2)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Entries are appended to any existing list, and elements that are not arrays are
			// skipped.
			if (obj["CoordList"] is JArray array)
				mCoordList.AddRange(array.OfType<JArray>().Select(x => new Tuple<double, double>(extractDouble(x[0]), extractDouble(x[1]))));
		}
	}

	/// <summary>IfcCartesianPointList3D: CoordList LIST [1:?] OF LIST [3:3] OF IfcLengthMeasure; TagList OPTIONAL LIST OF IfcLabel (IFC4X3).</summary>
	[Serializable]
	public partial class IfcCartesianPointList3D : IfcCartesianPointList
	{
		internal List<Tuple<double, double, double>> mCoordList = new List<Tuple<double, double, double>>();
		public List<Tuple<double, double, double>> CoordList { get { return mCoordList; } }

		internal IfcCartesianPointList3D() : base() { }
		internal IfcCartesianPointList3D(DatabaseIfc db, IfcCartesianPointList3D l, DuplicateOptions options) : base(db, l, options) { mCoordList.AddRange(l.mCoordList); }
		public IfcCartesianPointList3D(DatabaseIfc db, IEnumerable<Tuple<double, double, double>> coordList) : base(db) { mCoordList.AddRange(coordList); }
		public IfcCartesianPointList3D(DatabaseIfc db, IEnumerable<Point3d> coordList) : base(db) { mCoordList.AddRange(coordList.Select(x => new Tuple<double, double, double>(x.X, x.Y, x.Z))); }

		public override List<Point3d> Points() { return mCoordList.ConvertAll(x => new Point3d(x.Item1, x.Item2, x.Item3)); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The layout is the same as the 2D list, with three values per point.
			return "(" + string.Join(",", mCoordList.Select(x => "(" + ParserSTEP.DoubleToString(x.Item1) + "," + ParserSTEP.DoubleToString(x.Item2) + "," + ParserSTEP.DoubleToString(x.Item3) + ")")) + ")" + (release < ReleaseVersion.IFC4X3 ? "" : ",$");
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			string field = ParserSTEP.StripField(str, ref pos, len);
			foreach (string point in ParserSTEP.SplitLineFields(field.Substring(1, field.Length - 2)))
			{
				List<double> coordinates = ParserSTEP.SplitListDoubles(point);
				// A group with only two values gets Z 0.
				mCoordList.Add(new Tuple<double, double, double>(coordinates[0], coordinates[1], coordinates.Count > 2 ? coordinates[2] : 0));
			}
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["CoordList"] = new JArray(mCoordList.Select(x => new JArray(x.Item1, x.Item2, x.Item3)));
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["CoordList"] is JArray array)
				mCoordList.AddRange(array.OfType<JArray>().Select(x => new Tuple<double, double, double>(extractDouble(x[0]), extractDouble(x[1]), extractDouble(x[2]))));
		}
	}

	/// <summary>IfcDirection: DirectionRatios LIST [2:3] OF IfcReal.</summary>
	[Serializable]
	public partial class IfcDirection : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// A fresh direction is 2D (1,0), and a NaN Z marks it as 2D.
		/// </summary>
		internal double mDirectionX = 1, mDirectionY = 0, mDirectionZ = double.NaN;
		public bool is2D { get { return double.IsNaN(mDirectionZ); } }
		public LIST<double> DirectionRatios { get { return is2D ? new LIST<double>(mDirectionX, mDirectionY) : new LIST<double>(mDirectionX, mDirectionY, mDirectionZ); } }
		/// <summary>The direction as a vector (not unitized; Z = 0 for a 2D direction).</summary>
		public Vector3d Vector3d { get { return new Vector3d(mDirectionX, mDirectionY, is2D ? 0 : mDirectionZ); } }
		/// <summary>The entities using this direction.</summary>
		internal HashSet<BaseClassIfc> Users { get; } = new HashSet<BaseClassIfc>();

		internal IfcDirection() : base() { }
		internal IfcDirection(DatabaseIfc db, IfcDirection d, DuplicateOptions options) : base(db, d, options) { mDirectionX = d.mDirectionX; mDirectionY = d.mDirectionY; mDirectionZ = d.mDirectionZ; }
		/// <summary>
		/// Z keeps its NaN default, so this direction is 2D.
		/// </summary>
		public IfcDirection(DatabaseIfc db, double x, double y) : base(db) { mDirectionX = x; mDirectionY = y; }
		public IfcDirection(DatabaseIfc db, double x, double y, double z) : base(db) { mDirectionX = x; mDirectionY = y; mDirectionZ = z; }
		public IfcDirection(DatabaseIfc db, Vector3d v) : this(db, v.X, v.Y, v.Z) { }
		public IfcDirection(DatabaseIfc db, Vector2d v) : this(db, v.X, v.Y) { }
		internal IfcDirection(DatabaseIfc db, Vector3d v, List<int> genData) : this(db, v) { genData?.Add(StepId); }
		internal IfcDirection(DatabaseIfc db, Vector2d v, List<int> genData) : this(db, v) { genData?.Add(StepId); }

		/// <summary>The factory's shared axis when v is one (within the angle tolerance), otherwise a new direction; genData receives a new direction's step id.</summary>
		internal static IfcDirection FromVector(DatabaseIfc db, Vector3d v, List<int> genData)
		{
			// Only a unitized copy is used for the tests. A direction that is actually created
			// keeps v's original length.
			Vector3d u = v;
			u.Unitize();
			double angle = db.ToleranceAngleRadians;
			// The positive world axes are tested before the negative ones. For example, (0,0,-5)
			// returns the shared negative Z.
			if (u.IsParallelTo(Vector3d.XAxis, angle) == 1)
				return db.Factory.XAxis;
			if (u.IsParallelTo(Vector3d.YAxis, angle) == 1)
				return db.Factory.YAxis;
			if (u.IsParallelTo(Vector3d.ZAxis, angle) == 1)
				return db.Factory.ZAxis;
			if (u.IsParallelTo(Vector3d.XAxis, angle) == -1)
				return db.Factory.XAxisNegative;
			if (u.IsParallelTo(Vector3d.YAxis, angle) == -1)
				return db.Factory.YAxisNegative;
			if (u.IsParallelTo(Vector3d.ZAxis, angle) == -1)
				return db.Factory.ZAxisNegative;
			// This is reached only when no axis matches, and only this path adds an id to genData.
			// For example, (1,1,0) becomes a new direction with ratios (1,1,0). A zero vector
			// matches no axis and lands here too.
			return new IfcDirection(db, v, genData);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A 2D direction writes two ratios and a 3D direction writes three.
			return "(" + ParserSTEP.DoubleToString(mDirectionX) + "," + ParserSTEP.DoubleToString(mDirectionY) + (is2D ? "" : "," + ParserSTEP.DoubleToString(mDirectionZ)) + ")";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			List<double> ratios = ParserSTEP.StripListDouble(str, ref pos, len);
			// Missing ratios become 0, not the field default of 1. Fewer than three ratios make
			// the direction 2D.
			mDirectionX = ratios.Count > 0 ? ratios[0] : 0;
			mDirectionY = ratios.Count > 1 ? ratios[1] : 0;
			mDirectionZ = ratios.Count > 2 ? ratios[2] : double.NaN;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["DirectionRatios"] = new JArray(DirectionRatios.ToArray());
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["DirectionRatios"] is JArray array)
			{
				// The same rules as STEP parsing apply, and a missing array leaves the ratios
				// unchanged.
				List<double> ratios = array.Select(x => extractDouble(x)).ToList();
				mDirectionX = ratios.Count > 0 ? ratios[0] : 0;
				mDirectionY = ratios.Count > 1 ? ratios[1] : 0;
				mDirectionZ = ratios.Count > 2 ? ratios[2] : double.NaN;
			}
		}
		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcDirection d = e as IfcDirection;
			// Directions of different dimension are never duplicates.
			if (d == null || d.is2D != is2D)
				return false;
			Vector3d v = Vector3d, w = d.Vector3d;
			v.Unitize();
			w.Unitize();
			// Both vectors are unitized, so only the direction counts. For example, (2,0,0) and
			// (1,0,0) are duplicates under any positive tol.
			return (v - w).Length < tol;
		}
		/// <summary>Ratios closer to 0, 1 or -1 than tol are set to it.</summary>
		internal void snapToTolerance(double tol)
		{
			mDirectionX = snapRatio(mDirectionX, tol);
			mDirectionY = snapRatio(mDirectionY, tol);
			if (!is2D)
				mDirectionZ = snapRatio(mDirectionZ, tol);
		}
		/// <summary>
		/// For example, with tol 1e-6 the ratio 0.9999999 becomes 1 and -0.0000004 becomes 0. A
		/// ratio that is none of these stays as it is.
		/// </summary>
		private static double snapRatio(double r, double tol)
		{
			if (Math.Abs(r) < tol)
				return 0;
			if (Math.Abs(r - 1) < tol)
				return 1;
			if (Math.Abs(r + 1) < tol)
				return -1;
			return r;
		}
	}

	/// <summary>IfcVector: Orientation IfcDirection; Magnitude IfcLengthMeasure.</summary>
	[Serializable]
	public partial class IfcVector : IfcGeometricRepresentationItem
	{
		internal IfcDirection mOrientation = null;
		/// <summary>
		/// The magnitude defaults to 1, so a vector from the parameterless constructor has unit
		/// length once its orientation is set.
		/// </summary>
		internal double mMagnitude = 1;
		public IfcDirection Orientation { get { return mOrientation; } set { mOrientation = value; } }
		public double Magnitude { get { return mMagnitude; } set { mMagnitude = value; } }
		/// <summary>
		/// The orientation is unitized before scaling, so only Magnitude sets the length. For
		/// example, orientation (0,3,0) with magnitude 2 gives (0,2,0).
		/// </summary>
		public Vector3d Vector { get { Vector3d v = mOrientation.Vector3d; v.Unitize(); return v * mMagnitude; } }

		internal IfcVector() : base() { }
		/// <summary>
		/// The orientation is duplicated through the factory and the magnitude is copied as is.
		/// </summary>
		internal IfcVector(DatabaseIfc db, IfcVector v, DuplicateOptions options) : base(db, v, options) { Orientation = db.Factory.Duplicate(v.Orientation, options); mMagnitude = v.mMagnitude; }
		public IfcVector(IfcDirection orientation, double magnitude) : base(orientation.Database) { Orientation = orientation; mMagnitude = magnitude; }
		public IfcVector(DatabaseIfc db, Vector3d v) : base(db)
		{
			// The magnitude is the input's length, so a zero vector gives magnitude 0.
			mMagnitude = v.Length;
			Vector3d u = v;
			u.Unitize();
			// A unit vector is passed, so any direction created here has unit ratios. Axis-aligned
			// input reuses the factory's shared axis.
			Orientation = IfcDirection.FromVector(db, u, null);
		}
		internal IfcVector(DatabaseIfc db, Vector3d v, List<int> genData) : base(db)
		{
			mMagnitude = v.Length;
			Vector3d u = v;
			u.Unitize();
			// genData gets the new direction's id, if one is made, before the vector's own id.
			Orientation = IfcDirection.FromVector(db, u, genData);
			genData?.Add(StepId);
		}

		/// <summary>
		/// The orientation is a required link, followed by the magnitude as a number.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mOrientation.StepId + "," + ParserSTEP.DoubleToString(mMagnitude); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			Orientation = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcDirection;
			// The orientation link must already be in the dictionary, and the magnitude is the
			// next attribute.
			mMagnitude = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Orientation"] = mOrientation.getJson(this, options);
			obj["Magnitude"] = mMagnitude;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Orientation = mDatabase.ParseJsonObject<IfcDirection>(obj["Orientation"] as JObject);
			// The orientation is read from a nested JSON object and the magnitude from a plain
			// number.
			mMagnitude = extractDouble(obj["Magnitude"]);
		}
	}
}
