/*
 * Defines the placement entities: coordinate systems made from a location point plus optional
 * directions, and object placements that chain each placement to a parent. Each class converts
 * itself to a Rhino Plane or Transform, and reads or writes its attributes as STEP links and JSON
 * objects. Both STEP and JSON handle the base class's attributes before the subclass's, so the
 * attribute order must stay as it is. An unset direction stands for the matching world axis, and
 * the constructors that take a Rhino plane or vector leave a direction unset when it matches that
 * axis within the database's angle tolerance. Constructors that take genData append the step ids
 * of the entities they create: the point first, then any new directions, then the placement.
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
	/// <summary>IfcAxis2Placement: SELECT (IfcAxis2Placement2D, IfcAxis2Placement3D).</summary>
	public interface IfcAxis2Placement : IBaseClassIfc
	{
		/// <summary>The placement's coordinate system.</summary>
		Plane Plane();
		Transform Transform();
		bool IsXYPlane(double tol);
	}

	/// <summary>IfcPlacement: Location IfcCartesianPoint (IfcPoint in IFC4X3).</summary>
	[Serializable]
	public abstract partial class IfcPlacement : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// The location point is required. BuildStringSTEP and setJSON dereference it without a
		/// check, so it must be set before the entity is written.
		/// </summary>
		internal IfcCartesianPoint mLocation = null;
		public IfcCartesianPoint Location { get { return mLocation; } set { mLocation = value; } }

		protected IfcPlacement() : base() { }
		/// <summary>
		/// The location is duplicated into the target database through its factory, so the copy
		/// never shares the source's point.
		/// </summary>
		protected IfcPlacement(DatabaseIfc db, IfcPlacement p, DuplicateOptions options) : base(db, p, options) { Location = db.Factory.Duplicate(p.Location, options); }
		/// <summary>
		/// The database is taken from the location, so the location must not be null here.
		/// </summary>
		protected IfcPlacement(IfcCartesianPoint location) : base(location.Database) { mLocation = location; }

		/// <summary>The coordinate system of the placement.</summary>
		public abstract Plane Plane();
		/// <summary>
		/// ChangeBasis from the placement plane to WorldXY maps coordinates given along the
		/// placement's axes to world coordinates. For example, with origin (5,0,0) and world axes,
		/// local (1,0,0) becomes (6,0,0).
		/// </summary>
		public Transform Transform() { return Rhino.Geometry.Transform.ChangeBasis(Plane(), Rhino.Geometry.Plane.WorldXY); }
		/// <summary>Whether the placement is the world XY plane (origin and axes within tol).</summary>
		public bool IsXYPlane(double tol)
		{
			Plane p = Plane();
			// The Z axis is not compared because the plane's Z follows from X and Y. Each test is
			// strict, so a distance exactly equal to tol fails.
			return p.Origin.DistanceTo(Point3d.Origin) < tol && (p.XAxis - Vector3d.XAxis).Length < tol && (p.YAxis - Vector3d.YAxis).Length < tol;
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mLocation.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The first attribute is a link to the location point, and that point must already be
			// in the dictionary.
			mLocation = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCartesianPoint;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Location"] = mLocation.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Location = mDatabase.ParseJsonObject<IfcCartesianPoint>(obj["Location"] as JObject);
		}
	}

	/// <summary>IfcAxis1Placement: Location; Axis OPTIONAL IfcDirection.</summary>
	[Serializable]
	public partial class IfcAxis1Placement : IfcPlacement
	{
		/// <summary>
		/// When null, Plane() uses world Z as the axis.
		/// </summary>
		internal IfcDirection mAxis = null;
		public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }

		internal IfcAxis1Placement() : base() { }
		internal IfcAxis1Placement(DatabaseIfc db, IfcAxis1Placement p, DuplicateOptions options) : base(db, p, options) { if (p.mAxis != null) Axis = db.Factory.Duplicate(p.Axis, options); }
		public IfcAxis1Placement(IfcCartesianPoint location) : base(location) { }
		public IfcAxis1Placement(IfcCartesianPoint location, IfcDirection axis) : base(location) { mAxis = axis; }
		/// <summary>
		/// The direction is stored only for a valid, non-zero axis that does not point along +Z
		/// within the angle tolerance. A -Z axis is stored, possibly as the factory's shared
		/// negative axis.
		/// </summary>
		internal IfcAxis1Placement(DatabaseIfc db, Point3d location, Vector3d axis, List<int> genData) : base(new IfcCartesianPoint(db, location, genData))
		{
			if (axis.IsValid && !axis.IsZero && axis.IsParallelTo(Vector3d.ZAxis, db.ToleranceAngleRadians) != 1)
				mAxis = IfcDirection.FromVector(db, axis, genData);
			// The placement's own id goes last, after the point's id and the id of any newly made
			// direction.
			genData?.Add(StepId);
		}

		public override Plane Plane()
		{
			Vector3d z = mAxis == null ? Vector3d.ZAxis : mAxis.Vector3d;
			// Only the normal is given, so Rhino's Plane constructor chooses the in-plane X and Y
			// axes itself.
			return new Plane(Location.Location, z);
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mAxis); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// An id of zero or less leaves the axis null, which means world Z.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mAxis = dictionary[id] as IfcDirection;
		}
	}

	/// <summary>IfcAxis2Placement2D: Location; RefDirection OPTIONAL IfcDirection.</summary>
	[Serializable]
	public partial class IfcAxis2Placement2D : IfcPlacement, IfcAxis2Placement
	{
		/// <summary>
		/// When null, Plane() uses world X.
		/// </summary>
		internal IfcDirection mRefDirection = null;
		public IfcDirection RefDirection { get { return mRefDirection; } set { mRefDirection = value; } }

		internal IfcAxis2Placement2D() : base() { }
		internal IfcAxis2Placement2D(DatabaseIfc db, IfcAxis2Placement2D p, DuplicateOptions options) : base(db, p, options) { if (p.mRefDirection != null) RefDirection = db.Factory.Duplicate(p.RefDirection, options); }
		public IfcAxis2Placement2D(IfcCartesianPoint location) : base(location) { }
		public IfcAxis2Placement2D(DatabaseIfc db, Point2d location, Vector2d refDirection) : this(db, location, refDirection, null) { }
		/// <summary>
		/// No direction is made, so the placement keeps the default X axis.
		/// </summary>
		internal IfcAxis2Placement2D(DatabaseIfc db, Point2d location, List<int> genData) : base(new IfcCartesianPoint(db, location, genData)) { genData?.Add(StepId); }
		/// <summary>genData receives the step ids of the entities made (point, direction, placement).</summary>
		internal IfcAxis2Placement2D(DatabaseIfc db, Point2d location, Vector2d refDirection, List<int> genData) : base(new IfcCartesianPoint(db, location, genData))
		{
			Vector2d x = refDirection;
			// A NaN or zero-length input leaves RefDirection null, which means world X.
			if (!double.IsNaN(x.X) && !double.IsNaN(x.Y) && x.Length > 0)
			{
				x.Unitize();
				// After unitizing, the direction is stored only when it is off (1,0) by more than
				// the tolerance. For example, (2,0) becomes (1,0) and is left unset, while (0,3)
				// becomes (0,1) and is stored.
				if (Math.Abs(x.X - 1) > db.ToleranceAngleRadians || Math.Abs(x.Y) > db.ToleranceAngleRadians)
					mRefDirection = new IfcDirection(db, x, genData);
			}
			genData?.Add(StepId);
		}

		public override Plane Plane()
		{
			// A 3D ref direction is used through its XY projection only; its Z is dropped.
			Vector3d x = mRefDirection == null ? Vector3d.XAxis : new Vector3d(mRefDirection.Vector3d.X, mRefDirection.Vector3d.Y, 0);
			x.Unitize();
			// Y is Z × X, which is X turned 90° counterclockwise. For example, X (0,1,0) gives Y
			// (-1,0,0).
			return new Plane(Location.Location, x, Vector3d.CrossProduct(Vector3d.ZAxis, x));
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRefDirection); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mRefDirection = dictionary[id] as IfcDirection;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The key is omitted when the direction is unset, and parseJObject reads a missing key
			// as unset.
			if (mRefDirection != null)
				obj["RefDirection"] = mRefDirection.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["RefDirection"] is JObject o)
				RefDirection = mDatabase.ParseJsonObject<IfcDirection>(o);
		}
	}

	/// <summary>IfcAxis2Placement3D: Location; Axis OPTIONAL IfcDirection; RefDirection OPTIONAL IfcDirection.</summary>
	[Serializable]
	public partial class IfcAxis2Placement3D : IfcPlacement, IfcAxis2Placement
	{
		/// <summary>
		/// When null, Axis means world Z and RefDirection means world X; Plane() makes them
		/// perpendicular.
		/// </summary>
		internal IfcDirection mAxis = null, mRefDirection = null;
		public IfcDirection Axis { get { return mAxis; } set { mAxis = value; } }
		public IfcDirection RefDirection { get { return mRefDirection; } set { mRefDirection = value; } }

		internal IfcAxis2Placement3D() : base() { }
		internal IfcAxis2Placement3D(DatabaseIfc db, IfcAxis2Placement3D p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mAxis != null)
				Axis = db.Factory.Duplicate(p.Axis, options);
			if (p.mRefDirection != null)
				RefDirection = db.Factory.Duplicate(p.RefDirection, options);
		}
		public IfcAxis2Placement3D(IfcCartesianPoint location) : base(location) { }
		public IfcAxis2Placement3D(IfcCartesianPoint location, IfcDirection axis, IfcDirection refDirection) : base(location) { mAxis = axis; mRefDirection = refDirection; }
		public IfcAxis2Placement3D(DatabaseIfc db, Plane plane) : this(db, plane, null) { }
		/// <summary>Axes along world Z and X are left unset (their default). genData receives the step ids of the entities made.</summary>
		internal IfcAxis2Placement3D(DatabaseIfc db, Plane plane, List<int> genData) : base(new IfcCartesianPoint(db, plane.Origin, genData))
		{
			double angle = db.ToleranceAngleRadians;
			// Each world-axis test requires the same sense (IsParallelTo returns 1), so a plane
			// with Z along -Z still stores an axis.
			bool zDefault = plane.ZAxis.IsParallelTo(Vector3d.ZAxis, angle) == 1, xDefault = plane.XAxis.IsParallelTo(Vector3d.XAxis, angle) == 1;
			if (!zDefault || !xDefault)
			{
				// Only the differing axis is stored. For example, a plane turned 90° about Z keeps
				// Axis null and gets RefDirection equal to the factory's shared Y axis.
				mAxis = zDefault ? null : IfcDirection.FromVector(db, plane.ZAxis, genData);
				mRefDirection = xDefault ? null : IfcDirection.FromVector(db, plane.XAxis, genData);
			}
			genData?.Add(StepId);
		}

		public override Plane Plane()
		{
			// Z is unitized first, so (x·z)z on the next step is the exact component of x along z.
			Vector3d z = mAxis == null ? Vector3d.ZAxis : mAxis.Vector3d;
			z.Unitize();
			Vector3d x = mRefDirection == null ? Vector3d.XAxis : mRefDirection.Vector3d;
			// The reference direction projected into the plane normal to the axis, as the schema's first axis.
			x = x - (x * z) * z;
			// If the ref direction is parallel to the axis, the projection vanishes, so a
			// perpendicular is built from world X instead, or from world Y when z lies near X. For
			// example, z (1,0,0) with no ref gives x (0,1,0) and Y (0,0,1).
			if (x.Length < 1e-9)
				x = Math.Abs(z.X) < 0.9 ? Vector3d.CrossProduct(Vector3d.CrossProduct(z, Vector3d.XAxis), z) : Vector3d.CrossProduct(Vector3d.CrossProduct(z, Vector3d.YAxis), z);
			x.Unitize();
			// Z × X gives a right-handed Y, so the resulting plane's normal equals z.
			return new Plane(Location.Location, x, Vector3d.CrossProduct(z, x));
		}
		/// <summary>
		/// The attribute order is location, axis, ref direction, and parse reads them in the same
		/// order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mAxis) + "," + ParserSTEP.ObjToLinkString(mRefDirection); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// A missing link leaves the field null, which keeps its world-axis default.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mAxis = dictionary[id] as IfcDirection;
			id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mRefDirection = dictionary[id] as IfcDirection;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (mAxis != null)
				obj["Axis"] = mAxis.getJson(this, options);
			if (mRefDirection != null)
				obj["RefDirection"] = mRefDirection.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Axis"] is JObject a)
				Axis = mDatabase.ParseJsonObject<IfcDirection>(a);
			if (obj["RefDirection"] is JObject r)
				RefDirection = mDatabase.ParseJsonObject<IfcDirection>(r);
		}
	}

	/// <summary>IfcObjectPlacement: abstract supertype of product placements (PlacementRelTo is written by each subtype).</summary>
	[Serializable]
	public abstract partial class IfcObjectPlacement : BaseClassIfc
	{
		/// <summary>
		/// Assign this through PlacementRelTo so that the parent's ReferencedByPlacements stays in
		/// step. Writing the field directly skips that bookkeeping.
		/// </summary>
		internal IfcObjectPlacement mPlacementRelTo = null;
		/// <summary>The placement this one is relative to (null: the world coordinate system).</summary>
		public IfcObjectPlacement PlacementRelTo
		{
			get { return mPlacementRelTo; }
			set
			{
				// The placement is unlinked from the old parent's inverse set before it is linked
				// to the new one. The Contains check keeps a repeated assignment from adding this
				// placement twice.
				if (mPlacementRelTo != null)
					mPlacementRelTo.mReferencedByPlacements.Remove(this);
				mPlacementRelTo = value;
				if (value != null && !value.mReferencedByPlacements.Contains(this))
					value.mReferencedByPlacements.Add(this);
			}
		}
		//INVERSE
		internal SET<IfcProduct> mPlacesObject = new SET<IfcProduct>();
		internal SET<IfcObjectPlacement> mReferencedByPlacements = new SET<IfcObjectPlacement>();
		internal SET<IfcStructuralAnalysisModel> mPlacesAnalysisModels = new SET<IfcStructuralAnalysisModel>();
		public SET<IfcProduct> PlacesObject { get { return mPlacesObject; } }
		public SET<IfcObjectPlacement> ReferencedByPlacements { get { return mReferencedByPlacements; } }

		protected IfcObjectPlacement() : base() { }
		protected IfcObjectPlacement(DatabaseIfc db) : base(db) { }
		protected IfcObjectPlacement(DatabaseIfc db, IfcObjectPlacement p, DuplicateOptions options) : base(db, p)
		{
			// The parent is also duplicated through the factory, then linked through the property
			// so its inverse set is updated.
			if (p.mPlacementRelTo != null)
				PlacementRelTo = db.Factory.Duplicate(p.mPlacementRelTo, options);
		}

		/// <summary>The placement's coordinate system in world coordinates.</summary>
		public abstract Transform Transform();
		/// <summary>
		/// WorldXY is carried by the placement's transform to give the placement's plane in world
		/// coordinates.
		/// </summary>
		public Plane PlacementPlane()
		{
			Plane plane = Plane.WorldXY;
			plane.Transform(Transform());
			return plane;
		}
	}

	/// <summary>IfcLocalPlacement: PlacementRelTo OPTIONAL IfcObjectPlacement; RelativePlacement IfcAxis2Placement.</summary>
	[Serializable]
	public partial class IfcLocalPlacement : IfcObjectPlacement
	{
		/// <summary>
		/// This is an IfcAxis2Placement2D or IfcAxis2Placement3D. A 2D placement's plane lies in
		/// world XY.
		/// </summary>
		internal IfcAxis2Placement mRelativePlacement = null;
		public IfcAxis2Placement RelativePlacement { get { return mRelativePlacement; } set { mRelativePlacement = value; } }

		internal IfcLocalPlacement() : base() { }
		internal IfcLocalPlacement(DatabaseIfc db, IfcLocalPlacement p, DuplicateOptions options) : base(db, p, options) { RelativePlacement = db.Factory.Duplicate(p.mRelativePlacement, options); }
		public IfcLocalPlacement(IfcAxis2Placement placement) : base(placement.Database) { mRelativePlacement = placement; }
		public IfcLocalPlacement(IfcObjectPlacement placementRelTo, IfcAxis2Placement placement) : base(placement.Database)
		{
			mRelativePlacement = placement;
			if (placementRelTo != null)
			{
				// A parent from another database is first duplicated into the placement's
				// database, so both always share one database.
				PlacementRelTo = placementRelTo.Database == placement.Database ? placementRelTo : placement.Database.Factory.Duplicate(placementRelTo);
			}
		}
		/// <summary>genData receives the step id of the new placement.</summary>
		internal IfcLocalPlacement(IfcAxis2Placement placement, List<int> genData) : this(placement) { genData?.Add(StepId); }

		public override Transform Transform()
		{
			// A missing relative placement counts as the identity.
			Transform local = mRelativePlacement == null ? Rhino.Geometry.Transform.Identity : Rhino.Geometry.Transform.ChangeBasis(mRelativePlacement.Plane(), Plane.WorldXY);
			if (mPlacementRelTo == null)
				return local;
			// The method recurses up the parent chain, applying the local transform first and then
			// the parent's. For example, a parent at (10,0,0) and a local placement at (0,5,0),
			// both with world axes, send local (0,0,0) to (10,5,0).
			return mPlacementRelTo.Transform() * local;
		}
		/// <summary>
		/// The parent link may be unset, but the relative placement is always written as a link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mPlacementRelTo) + "," + ParserSTEP.ObjToLinkString(mRelativePlacement); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				PlacementRelTo = dictionary[id] as IfcObjectPlacement;
			// The relative placement is a required link and must already be in the dictionary.
			mRelativePlacement = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcAxis2Placement;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The parent is left out when it is the entity this placement is being written for, so
			// the parent is not nested again inside its own child.
			if (mPlacementRelTo != null && mPlacementRelTo != host)
				obj["PlacementRelTo"] = mPlacementRelTo.getJson(this, options);
			obj["RelativePlacement"] = mRelativePlacement.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["PlacementRelTo"] is JObject p)
				PlacementRelTo = mDatabase.ParseJsonObject<IfcObjectPlacement>(p);
			if (obj["RelativePlacement"] is JObject r)
				RelativePlacement = mDatabase.ParseJsonObject<IfcAxis2Placement>(r);
		}
	}
}
