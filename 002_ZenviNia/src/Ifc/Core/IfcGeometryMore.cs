/*
 * Defines IFC geometry entities that read and write their attributes as STEP text and copy
 * themselves into another database, plus helpers that turn some of them into Rhino geometry. Each
 * entity follows one pattern. parse reads attributes in file order from a string cursor and
 * resolves "#id" links through the dictionary of already-parsed entities. BuildStringSTEP writes
 * the attributes back in that same order, so the two methods must stay aligned. Subclasses run the
 * base parse or BuildStringSTEP first and then handle their own trailing attributes, and
 * duplicating constructors route each referenced entity through db.Factory.Duplicate so the copy
 * links to entities in the target database.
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
	/// <summary>IfcSegmentIndexSelect: SELECT (IfcLineIndex, IfcArcIndex), the segments of IfcIndexedPolyCurve (1-based point indices).</summary>
	public interface IfcSegmentIndexSelect
	{
		/// <summary>
		/// Reports whether another segment has the same concrete kind and the same index sequence;
		/// order counts, so (1,2) and (2,1) are not duplicates.
		/// </summary>
		bool isDuplicate(IfcSegmentIndexSelect other);
	}
	/// <summary>IfcLineIndex: LIST [2:?] OF IfcPositiveInteger, a polyline through the points.</summary>
	[Serializable]
	public class IfcLineIndex : List<int>, IfcSegmentIndexSelect
	{
		/// <summary>
		/// Keeps the 1-based indices exactly as given; nothing here checks the minimum of two
		/// entries or that indices are positive.
		/// </summary>
		public IfcLineIndex(IEnumerable<int> indices) : base(indices) { }
		public IfcLineIndex(int start, int end) : base(new int[] { start, end }) { }
		/// <summary>
		/// Requires both sides to be line indices and compares element by element in order, so a
		/// line and an arc holding the same numbers are never duplicates.
		/// </summary>
		public bool isDuplicate(IfcSegmentIndexSelect other) { return other is IfcLineIndex l && l.SequenceEqual(this); }
		/// <summary>
		/// Writes the typed STEP form; for example indices 1,2,3 give IFCLINEINDEX((1,2,3)).
		/// </summary>
		public override string ToString() { return "IFCLINEINDEX((" + string.Join(",", this) + "))"; }
	}
	/// <summary>IfcArcIndex: LIST [3:3] OF IfcPositiveInteger, an arc through start, interior and end point.</summary>
	[Serializable]
	public class IfcArcIndex : List<int>, IfcSegmentIndexSelect
	{
		/// <summary>
		/// The order is start, interior, end, and Generate hands the three points to the Arc
		/// constructor in that same order.
		/// </summary>
		public IfcArcIndex(int start, int mid, int end) : base(new int[] { start, mid, end }) { }
		public bool isDuplicate(IfcSegmentIndexSelect other) { return other is IfcArcIndex a && a.SequenceEqual(this); }
		public override string ToString() { return "IFCARCINDEX((" + string.Join(",", this) + "))"; }
	}

	public partial class IfcBoundedCurve
	{
		/// <summary>The bounded curve of 2D points joined by segments (lines and arcs; no segments: one polyline through all).</summary>
		internal static IfcBoundedCurve Generate(DatabaseIfc db, List<Tuple<double, double>> coordinates, List<IfcSegmentIndexSelect> segments)
		{
			// Lifts each 2D pair into the XY plane at z = 0, so a point is addressed only by its
			// position in this list.
			List<Point3d> points = coordinates.ConvertAll(x => new Point3d(x.Item1, x.Item2, 0));
			// With no segments the points are joined in list order as one polyline, closed only if
			// the first and last points coincide.
			if (segments == null || segments.Count == 0)
				return IfcCurve.fromPolyline(db, new Polyline(points), db.Tolerance, null);
			PolyCurve pc = new PolyCurve();
			// Segments are appended in the given order, so their order in the list is their order
			// along the curve. Indices are 1-based: an arc index (3,4,5) uses points[2], points[3]
			// and points[4].
			foreach (IfcSegmentIndexSelect s in segments)
			{
				if (s is IfcArcIndex a)
					pc.Append(new Arc(points[a[0] - 1], points[a[1] - 1], points[a[2] - 1]));
				else if (s is IfcLineIndex l)
				{
					// A line index of n points becomes n-1 straight pieces; (1,2,4) gives point 1
					// to point 2, then point 2 to point 4. A segment of any other type is passed
					// over.
					for (int i = 1; i < l.Count; i++)
						pc.Append(new Line(points[l[i - 1] - 1], points[l[i] - 1]));
				}
			}
			// The composed curve goes through fromCurve with options built from db, not through
			// the polyline path used when there are no segments.
			return fromCurve(db, pc, new IfcRepresentationItem.ConvertCurveOptions(db), null);
		}
	}

	/// <summary>IfcCartesianTransformationOperator: abstract; Axis1 OPTIONAL IfcDirection; Axis2 OPTIONAL IfcDirection; LocalOrigin IfcCartesianPoint; Scale OPTIONAL IfcReal.</summary>
	[Serializable]
	public abstract partial class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Both axes are optional; when null, Transform falls back to world X or world Y.
		/// </summary>
		internal IfcDirection mAxis1 = null, mAxis2 = null;
		internal IfcCartesianPoint mLocalOrigin = null;
		/// <summary>
		/// NaN marks an unset scale. The Scale getter reports it as 1, while BuildStringSTEP writes
		/// the raw optional value.
		/// </summary>
		internal double mScale = double.NaN;
		public IfcDirection Axis1 { get { return mAxis1; } set { mAxis1 = value; } }
		public IfcDirection Axis2 { get { return mAxis2; } set { mAxis2 = value; } }
		public IfcCartesianPoint LocalOrigin { get { return mLocalOrigin; } set { mLocalOrigin = value; } }
		public double Scale { get { return double.IsNaN(mScale) ? 1 : mScale; } set { mScale = value; } }

		protected IfcCartesianTransformationOperator() : base() { }
		/// <summary>
		/// The optional axes are duplicated only when present, and LocalOrigin is duplicated
		/// unconditionally. mScale is copied raw, so an unset NaN stays unset in the copy.
		/// </summary>
		protected IfcCartesianTransformationOperator(DatabaseIfc db, IfcCartesianTransformationOperator o, DuplicateOptions options) : base(db, o, options)
		{
			if (o.mAxis1 != null)
				Axis1 = db.Factory.Duplicate(o.mAxis1, options);
			if (o.mAxis2 != null)
				Axis2 = db.Factory.Duplicate(o.mAxis2, options);
			LocalOrigin = db.Factory.Duplicate(o.mLocalOrigin, options);
			mScale = o.mScale;
		}
		/// <summary>
		/// The operator joins the database of its origin point, and its axes and scale stay unset.
		/// </summary>
		protected IfcCartesianTransformationOperator(IfcCartesianPoint localOrigin) : base(localOrigin.Database) { mLocalOrigin = localOrigin; }

		/// <summary>The mapping of local to world coordinates.</summary>
		internal virtual Transform Transform()
		{
			// Missing axes fall back to world X and Y before the frame is made orthogonal.
			Vector3d x = mAxis1 == null ? Vector3d.XAxis : mAxis1.Vector3d, y = mAxis2 == null ? Vector3d.YAxis : mAxis2.Vector3d;
			x.Unitize();
			// Removes the part of y that lies along x, so the plane gets perpendicular axes; with
			// x = (1,0,0) and y = (1,1,0), y·x = 1 and y becomes (0,1,0).
			y = y - (y * x) * x;
			y.Unitize();
			// Builds the change of basis between the operator's plane at LocalOrigin and world XY.
			Transform t = Rhino.Geometry.Transform.ChangeBasis(new Plane(mLocalOrigin.Location, x, y), Plane.WorldXY);
			double s = Scale;
			// An exact scale of 1, including the unset default, skips the extra product. Otherwise
			// the uniform scale about the world origin acts on a point before the basis change,
			// because the right-hand factor of a transform product is applied first.
			return s == 1 ? t : t * Rhino.Geometry.Transform.Scale(Point3d.Origin, s);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The attribute order is Axis1, Axis2, LocalOrigin, Scale, and parse reads them back
			// in the same order.
			return ParserSTEP.ObjToLinkString(mAxis1) + "," + ParserSTEP.ObjToLinkString(mAxis2) + ",#" + mLocalOrigin.StepId + "," + ParserSTEP.DoubleOptionalToString(mScale);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Only a positive id is looked up for each optional axis; any other result leaves the
			// field as it was.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mAxis1 = dictionary[id] as IfcDirection;
			id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mAxis2 = dictionary[id] as IfcDirection;
			// LocalOrigin is required, so its id is looked up without a check; an id absent from
			// the dictionary makes the indexer throw.
			mLocalOrigin = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCartesianPoint;
			mScale = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>IfcCartesianTransformationOperator3D: + Axis3 OPTIONAL IfcDirection.</summary>
	[Serializable]
	public partial class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator
	{
		internal IfcDirection mAxis3 = null;
		public IfcDirection Axis3 { get { return mAxis3; } set { mAxis3 = value; } }

		internal IfcCartesianTransformationOperator3D() : base() { }
		/// <summary>
		/// The base attributes are copied first, then Axis3, and Axis3 only when it is present.
		/// </summary>
		internal IfcCartesianTransformationOperator3D(DatabaseIfc db, IfcCartesianTransformationOperator3D o, DuplicateOptions options) : base(db, o, options) { if (o.mAxis3 != null) Axis3 = db.Factory.Duplicate(o.mAxis3, options); }
		public IfcCartesianTransformationOperator3D(IfcCartesianPoint localOrigin) : base(localOrigin) { }

		internal override Transform Transform()
		{
			// Without Axis3, the construction from Axis1 and Axis2 in the base class applies
			// unchanged.
			if (mAxis3 == null)
				return base.Transform();
			// With Axis3 the frame is driven by Z: Axis1, or world X, is projected onto the plane
			// normal to Z. Axis2 is not consulted on this path.
			Vector3d z = mAxis3.Vector3d, x = mAxis1 == null ? Vector3d.XAxis : mAxis1.Vector3d;
			z.Unitize();
			// For example, z = (0,0,2) unitises to (0,0,1), and x = (1,0,1) has x·z = 1, so x
			// becomes (1,0,0).
			x = x - (x * z) * z;
			x.Unitize();
			// The second plane axis is z × x, which completes a right-handed frame; z = (0,0,1)
			// with x = (1,0,0) gives (0,1,0).
			Transform t = Rhino.Geometry.Transform.ChangeBasis(new Plane(mLocalOrigin.Location, x, Vector3d.CrossProduct(z, x)), Plane.WorldXY);
			double s = Scale;
			return s == 1 ? t : t * Rhino.Geometry.Transform.Scale(Point3d.Origin, s);
		}
		/// <summary>
		/// Axis3 is appended after the four base attributes, which matches the read order in parse
		/// below.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mAxis3); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base must consume its four attributes first, so that pos sits on the Axis3 link.
			base.parse(str, ref pos, release, len, dictionary);
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mAxis3 = dictionary[id] as IfcDirection;
		}
	}

	/// <summary>IfcRepresentationMap: MappingOrigin IfcAxis2Placement; MappedRepresentation IfcRepresentation.</summary>
	[Serializable]
	public partial class IfcRepresentationMap : BaseClassIfc
	{
		/// <summary>
		/// Both attributes are required: BuildStringSTEP dereferences them without null checks.
		/// </summary>
		internal IfcAxis2Placement mMappingOrigin = null;
		internal IfcShapeModel mMappedRepresentation = null;
		public IfcAxis2Placement MappingOrigin { get { return mMappingOrigin; } set { mMappingOrigin = value; } }
		public IfcShapeModel MappedRepresentation { get { return mMappedRepresentation; } set { mMappedRepresentation = value; } }

		internal IfcRepresentationMap() : base() { }
		/// <summary>
		/// The base copy is called without the duplicate options, while both referenced entities
		/// are duplicated with them.
		/// </summary>
		internal IfcRepresentationMap(DatabaseIfc db, IfcRepresentationMap m, DuplicateOptions options) : base(db, m)
		{
			MappingOrigin = db.Factory.Duplicate(m.mMappingOrigin, options);
			MappedRepresentation = db.Factory.Duplicate(m.mMappedRepresentation, options);
		}
		/// <summary>
		/// The map joins the database of the representation, not the database of the origin
		/// placement.
		/// </summary>
		public IfcRepresentationMap(IfcAxis2Placement origin, IfcShapeModel representation) : base(representation.Database) { mMappingOrigin = origin; mMappedRepresentation = representation; }

		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mMappingOrigin.StepId + ",#" + mMappedRepresentation.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mMappingOrigin = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcAxis2Placement;
			mMappedRepresentation = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcShapeModel;
		}
	}
	/// <summary>IfcMappedItem: MappingSource IfcRepresentationMap; MappingTarget IfcCartesianTransformationOperator.</summary>
	[Serializable]
	public partial class IfcMappedItem : IfcRepresentationItem
	{
		/// <summary>
		/// Both links are required and are written without null checks. MappingTarget accepts
		/// either the 2D or the 3D operator through the abstract type.
		/// </summary>
		internal IfcRepresentationMap mMappingSource = null;
		internal IfcCartesianTransformationOperator mMappingTarget = null;
		public IfcRepresentationMap MappingSource { get { return mMappingSource; } set { mMappingSource = value; } }
		public IfcCartesianTransformationOperator MappingTarget { get { return mMappingTarget; } set { mMappingTarget = value; } }

		internal IfcMappedItem() : base() { }
		internal IfcMappedItem(DatabaseIfc db, IfcMappedItem i, DuplicateOptions options) : base(db, i, options)
		{
			MappingSource = db.Factory.Duplicate(i.mMappingSource, options);
			MappingTarget = db.Factory.Duplicate(i.mMappingTarget, options);
		}
		/// <summary>
		/// The item joins the database of its source map.
		/// </summary>
		public IfcMappedItem(IfcRepresentationMap source, IfcCartesianTransformationOperator target) : base(source.Database) { mMappingSource = source; mMappingTarget = target; }

		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mMappingSource.StepId + ",#" + mMappingTarget.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mMappingSource = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcRepresentationMap;
			mMappingTarget = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCartesianTransformationOperator;
		}
	}

	/// <summary>IfcGeometricSet: Elements SET [1:?] OF IfcGeometricSetSelect.</summary>
	[Serializable]
	public partial class IfcGeometricSet : IfcGeometricRepresentationItem
	{
		/// <summary>
		/// Backed by a SET. parse adds only links that resolve to the expected type and drops the
		/// rest.
		/// </summary>
		internal SET<IfcGeometricSetSelect> mElements = new SET<IfcGeometricSetSelect>();
		public SET<IfcGeometricSetSelect> Elements { get { return mElements; } }

		internal IfcGeometricSet() : base() { }
		/// <summary>
		/// Each element is duplicated into db and added in the order of the source set.
		/// </summary>
		internal IfcGeometricSet(DatabaseIfc db, IfcGeometricSet s, DuplicateOptions options) : base(db, s, options) { mElements.AddRange(s.mElements.ConvertAll(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database comes from the first element, so the sequence must be non-empty; First
		/// throws on an empty one.
		/// </summary>
		public IfcGeometricSet(IEnumerable<IfcGeometricSetSelect> elements) : base(elements.First().Database) { mElements.AddRange(elements); }

		/// <summary>
		/// Written as one parenthesised list of links, for example (#5,#9).
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", mElements.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Links that do not resolve to an IfcGeometricSetSelect become null through the as
			// cast and are filtered out, so the set can hold fewer entries than the file lists.
			mElements.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcGeometricSetSelect).Where(x => x != null));
		}
	}

	/// <summary>IfcBoundingBox: Corner IfcCartesianPoint; XDim, YDim, ZDim IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcBoundingBox : IfcGeometricRepresentationItem
	{
		internal IfcCartesianPoint mCorner = null;
		/// <summary>
		/// The dimensions default to 0 and are stored as given; nothing here enforces positive
		/// lengths.
		/// </summary>
		internal double mXDim = 0, mYDim = 0, mZDim = 0;
		public IfcCartesianPoint Corner { get { return mCorner; } set { mCorner = value; } }
		public double XDim { get { return mXDim; } set { mXDim = value; } }
		public double YDim { get { return mYDim; } set { mYDim = value; } }
		public double ZDim { get { return mZDim; } set { mZDim = value; } }

		internal IfcBoundingBox() : base() { }
		internal IfcBoundingBox(DatabaseIfc db, IfcBoundingBox b, DuplicateOptions options) : base(db, b, options) { Corner = db.Factory.Duplicate(b.mCorner, options); mXDim = b.mXDim; mYDim = b.mYDim; mZDim = b.mZDim; }
		public IfcBoundingBox(IfcCartesianPoint corner, double xDim, double yDim, double zDim) : base(corner.Database) { mCorner = corner; mXDim = xDim; mYDim = yDim; mZDim = zDim; }

		/// <summary>
		/// The box runs from Corner to Corner plus the three dimensions; corner (1,2,3) with
		/// dimensions (4,5,6) gives a maximum of (5,7,9). The accurate and tol arguments are not
		/// used.
		/// </summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol) { Point3d p = mCorner.Location; return new BoundingBox(p, p + new Vector3d(mXDim, mYDim, mZDim)); }
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mCorner.StepId + "," + ParserSTEP.DoubleToString(mXDim) + "," + ParserSTEP.DoubleToString(mYDim) + "," + ParserSTEP.DoubleToString(mZDim); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The required corner link comes first, then XDim, YDim and ZDim in the order
			// BuildStringSTEP writes them.
			mCorner = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCartesianPoint;
			mXDim = ParserSTEP.StripDouble(str, ref pos, len);
			mYDim = ParserSTEP.StripDouble(str, ref pos, len);
			mZDim = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcShellBasedSurfaceModel: SbsmBoundary SET [1:?] OF IfcShell.</summary>
	[Serializable]
	public partial class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem
	{
		internal SET<IfcShell> mSbsmBoundary = new SET<IfcShell>();
		public SET<IfcShell> SbsmBoundary { get { return mSbsmBoundary; } }

		internal IfcShellBasedSurfaceModel() : base() { }
		/// <summary>
		/// Each shell is duplicated into db, in the source order.
		/// </summary>
		internal IfcShellBasedSurfaceModel(DatabaseIfc db, IfcShellBasedSurfaceModel m, DuplicateOptions options) : base(db, m, options) { mSbsmBoundary.AddRange(m.mSbsmBoundary.ConvertAll(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// The database is taken from the first shell, so an empty sequence makes First throw.
		/// </summary>
		public IfcShellBasedSurfaceModel(IEnumerable<IfcShell> shells) : base(shells.First().Database) { mSbsmBoundary.AddRange(shells); }

		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", mSbsmBoundary.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Links that do not resolve to an IfcShell are dropped after the cast, as in the
			// geometric set.
			mSbsmBoundary.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcShell).Where(x => x != null));
		}
	}
	/// <summary>IfcFaceBasedSurfaceModel: FbsmFaces SET [1:?] OF IfcConnectedFaceSet.</summary>
	[Serializable]
	public partial class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem
	{
		internal SET<IfcConnectedFaceSet> mFbsmFaces = new SET<IfcConnectedFaceSet>();
		public SET<IfcConnectedFaceSet> FbsmFaces { get { return mFbsmFaces; } }

		internal IfcFaceBasedSurfaceModel() : base() { }
		internal IfcFaceBasedSurfaceModel(DatabaseIfc db, IfcFaceBasedSurfaceModel m, DuplicateOptions options) : base(db, m, options) { mFbsmFaces.AddRange(m.mFbsmFaces.ConvertAll(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// As with the shell model, the faces must be non-empty, because First supplies the
		/// database.
		/// </summary>
		public IfcFaceBasedSurfaceModel(IEnumerable<IfcConnectedFaceSet> faces) : base(faces.First().Database) { mFbsmFaces.AddRange(faces); }

		protected override string BuildStringSTEP(ReleaseVersion release) { return "(" + string.Join(",", mFbsmFaces.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Links that are not connected face sets are filtered out rather than kept as nulls.
			mFbsmFaces.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcConnectedFaceSet).Where(x => x != null));
		}
	}

	/// <summary>IfcCsgSolid: TreeRootExpression IfcCsgSelect (a boolean result here).</summary>
	[Serializable]
	public partial class IfcCsgSolid : IfcSolidModel
	{
		/// <summary>
		/// Typed as IfcBooleanResult, so a root link that resolves to any other kind becomes null
		/// through the as cast in parse.
		/// </summary>
		internal IfcBooleanResult mTreeRootExpression = null;
		public IfcBooleanResult TreeRootExpression { get { return mTreeRootExpression; } set { mTreeRootExpression = value; } }

		internal IfcCsgSolid() : base() { }
		internal IfcCsgSolid(DatabaseIfc db, IfcCsgSolid s, DuplicateOptions options) : base(db, s, options) { TreeRootExpression = db.Factory.Duplicate(s.mTreeRootExpression, options); }
		public IfcCsgSolid(IfcBooleanResult tree) : base(tree.Database) { mTreeRootExpression = tree; }

		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mTreeRootExpression.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mTreeRootExpression = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcBooleanResult;
		}
	}

	/// <summary>IfcSweptDiskSolid: Directrix IfcCurve; Radius; InnerRadius OPTIONAL; StartParam OPTIONAL; EndParam OPTIONAL.</summary>
	[Serializable]
	public partial class IfcSweptDiskSolid : IfcSolidModel
	{
		internal IfcCurve mDirectrix = null;
		/// <summary>
		/// Radius is required. The other three default to NaN to mean absent. StartParam and
		/// EndParam have no public property, so only parse or duplication sets them.
		/// </summary>
		internal double mRadius = 0, mInnerRadius = double.NaN, mStartParam = double.NaN, mEndParam = double.NaN;
		public IfcCurve Directrix { get { return mDirectrix; } set { mDirectrix = value; } }
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		public double InnerRadius { get { return mInnerRadius; } set { mInnerRadius = value; } }

		internal IfcSweptDiskSolid() : base() { }
		internal IfcSweptDiskSolid(DatabaseIfc db, IfcSweptDiskSolid s, DuplicateOptions options) : base(db, s, options)
		{
			Directrix = db.Factory.Duplicate(s.mDirectrix, options);
			mRadius = s.mRadius; mInnerRadius = s.mInnerRadius; mStartParam = s.mStartParam; mEndParam = s.mEndParam;
		}
		/// <summary>
		/// Only the directrix and radius are set; the inner radius and both parameters stay absent.
		/// </summary>
		public IfcSweptDiskSolid(IfcCurve directrix, double radius) : base(directrix.Database) { mDirectrix = directrix; mRadius = radius; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Radius is written as a plain number and the other three as optional values, in the
			// order parse reads them.
			return "#" + mDirectrix.StepId + "," + ParserSTEP.DoubleToString(mRadius) + "," + ParserSTEP.DoubleOptionalToString(mInnerRadius) + "," + ParserSTEP.DoubleOptionalToString(mStartParam) + "," + ParserSTEP.DoubleOptionalToString(mEndParam);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mDirectrix = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mInnerRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mStartParam = ParserSTEP.StripDouble(str, ref pos, len);
			mEndParam = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcSectionedSolid (IFC4X3): abstract; Directrix IfcCurve; CrossSections LIST [2:?] OF IfcProfileDef.</summary>
	[Serializable]
	public abstract partial class IfcSectionedSolid : IfcSolidModel
	{
		internal IfcCurve mDirectrix = null;
		internal LIST<IfcProfileDef> mCrossSections = new LIST<IfcProfileDef>();
		/// <summary>
		/// The setter keeps the curve's back-reference list in step: it detaches this solid from
		/// the old directrix before attaching it to the new one, and a null value detaches it
		/// without attaching.
		/// </summary>
		public IfcCurve Directrix { get { return mDirectrix; } set { if (mDirectrix != null) mDirectrix.mDirectrixOfSectionedSolids.Remove(this); mDirectrix = value; if (value != null) value.mDirectrixOfSectionedSolids.Add(this); } }
		public LIST<IfcProfileDef> CrossSections { get { return mCrossSections; } }

		protected IfcSectionedSolid() : base() { }
		protected IfcSectionedSolid(DatabaseIfc db, IfcSectionedSolid s, DuplicateOptions options) : base(db, s, options)
		{
			// Assigning through the property rather than the field registers the copy on the
			// duplicated curve's back-reference list.
			Directrix = db.Factory.Duplicate(s.mDirectrix, options);
			mCrossSections.AddRange(s.mCrossSections.ConvertAll(x => db.Factory.Duplicate(x, options)));
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mDirectrix.StepId + ",(" + string.Join(",", mCrossSections.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Uses the property for the same reason, so parsed solids are registered on their
			// directrix as well.
			Directrix = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCurve;
			// Unlike the set-based classes, the casts are not filtered here, so a link of another
			// type leaves a null at its list position.
			mCrossSections.AddRange(ParserSTEP.StripListLink(str, ref pos, len).Select(x => dictionary[x] as IfcProfileDef));
		}
	}

	/// <summary>IfcExtrudedAreaSolidTapered: + EndSweptArea IfcProfileDef.</summary>
	[Serializable]
	public partial class IfcExtrudedAreaSolidTapered : IfcExtrudedAreaSolid
	{
		internal IfcProfileDef mEndSweptArea = null;
		public IfcProfileDef EndSweptArea { get { return mEndSweptArea; } set { mEndSweptArea = value; } }

		internal IfcExtrudedAreaSolidTapered() : base() { }
		internal IfcExtrudedAreaSolidTapered(DatabaseIfc db, IfcExtrudedAreaSolidTapered s, DuplicateOptions options) : base(db, s, options) { EndSweptArea = db.Factory.Duplicate(s.mEndSweptArea, options); }

		/// <summary>
		/// EndSweptArea is appended after every attribute the extruded-solid base writes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mEndSweptArea.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base attributes are read first, so pos reaches the end profile link.
			base.parse(str, ref pos, release, len, dictionary);
			mEndSweptArea = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcProfileDef;
		}
	}

	/// <summary>IfcSweptSurface: abstract; SweptCurve IfcProfileDef; Position OPTIONAL IfcAxis2Placement3D.</summary>
	[Serializable]
	public abstract partial class IfcSweptSurface : IfcSurface
	{
		internal IfcProfileDef mSweptCurve = null;
		internal IfcAxis2Placement3D mPosition = null;
		public IfcProfileDef SweptCurve { get { return mSweptCurve; } set { mSweptCurve = value; } }
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }

		protected IfcSweptSurface() : base() { }
		/// <summary>
		/// SweptCurve is required and always duplicated; Position is optional and duplicated only
		/// when present.
		/// </summary>
		protected IfcSweptSurface(DatabaseIfc db, IfcSweptSurface s, DuplicateOptions options) : base(db, s, options)
		{
			SweptCurve = db.Factory.Duplicate(s.mSweptCurve, options);
			if (s.mPosition != null)
				Position = db.Factory.Duplicate(s.mPosition, options);
		}
		protected IfcSweptSurface(IfcProfileDef sweptCurve, IfcAxis2Placement3D position) : base(sweptCurve.Database) { mSweptCurve = sweptCurve; mPosition = position; }

		/// <summary>
		/// Position may be null and goes through ObjToLinkString, while SweptCurve is always
		/// written as a direct link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mSweptCurve.StepId + "," + ParserSTEP.ObjToLinkString(mPosition); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mSweptCurve = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcProfileDef;
			// Only a positive id is looked up for the optional position; otherwise mPosition stays
			// null.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mPosition = dictionary[id] as IfcAxis2Placement3D;
		}
	}
	/// <summary>IfcSurfaceOfLinearExtrusion: + ExtrudedDirection IfcDirection; Depth IfcLengthMeasure.</summary>
	[Serializable]
	public partial class IfcSurfaceOfLinearExtrusion : IfcSweptSurface
	{
		/// <summary>
		/// The public constructor sets this to the factory's ZAxis direction, so the surface
		/// extrudes along the local Z of Position.
		/// </summary>
		internal IfcDirection mExtrudedDirection = null;
		internal double mDepth = 0;
		public IfcDirection ExtrudedDirection { get { return mExtrudedDirection; } set { mExtrudedDirection = value; } }
		public double Depth { get { return mDepth; } set { mDepth = value; } }

		internal IfcSurfaceOfLinearExtrusion() : base() { }
		/// <summary>
		/// The direction is duplicated unconditionally, because it is a required attribute.
		/// </summary>
		internal IfcSurfaceOfLinearExtrusion(DatabaseIfc db, IfcSurfaceOfLinearExtrusion s, DuplicateOptions options) : base(db, s, options) { ExtrudedDirection = db.Factory.Duplicate(s.mExtrudedDirection, options); mDepth = s.mDepth; }
		/// <summary>The profile extruded along Z of position by depth.</summary>
		public IfcSurfaceOfLinearExtrusion(IfcProfileDef sweptCurve, IfcAxis2Placement3D position, double depth) : base(sweptCurve, position) { mExtrudedDirection = sweptCurve.Database.Factory.ZAxis; mDepth = depth; }

		/// <summary>
		/// The direction link and the depth follow the base attributes, and parse reads these two
		/// in the same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mExtrudedDirection.StepId + "," + ParserSTEP.DoubleToString(mDepth); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mExtrudedDirection = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcDirection;
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>IfcSurfaceOfRevolution: + AxisPosition IfcAxis1Placement.</summary>
	[Serializable]
	public partial class IfcSurfaceOfRevolution : IfcSweptSurface
	{
		internal IfcAxis1Placement mAxisPosition = null;
		public IfcAxis1Placement AxisPosition { get { return mAxisPosition; } set { mAxisPosition = value; } }

		internal IfcSurfaceOfRevolution() : base() { }
		/// <summary>
		/// AxisPosition is required and is duplicated without a null check.
		/// </summary>
		internal IfcSurfaceOfRevolution(DatabaseIfc db, IfcSurfaceOfRevolution s, DuplicateOptions options) : base(db, s, options) { AxisPosition = db.Factory.Duplicate(s.mAxisPosition, options); }
		public IfcSurfaceOfRevolution(IfcProfileDef sweptCurve, IfcAxis2Placement3D position, IfcAxis1Placement axisPosition) : base(sweptCurve, position) { mAxisPosition = axisPosition; }
		/// <summary>The profile placed on plane revolved about axisPosition; genData receives the new step ids.</summary>
		internal IfcSurfaceOfRevolution(IfcProfileDef sweptCurve, Plane plane, IfcAxis1Placement axisPosition, List<int> genData)
			: base(sweptCurve, new IfcAxis2Placement3D(sweptCurve.Database, plane, genData)) { mAxisPosition = axisPosition; genData?.Add(StepId); }

		/// <summary>
		/// The axis link is the last attribute, after the profile and the placement written by the
		/// base.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mAxisPosition.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base reads the profile and the optional placement first, which leaves pos on the
			// axis link.
			base.parse(str, ref pos, release, len, dictionary);
			mAxisPosition = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcAxis1Placement;
		}
	}

	/// <summary>IfcCylindricalSurface: Position; Radius IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcCylindricalSurface : IfcElementarySurface
	{
		/// <summary>
		/// The radius defaults to 0 and is stored without a positivity check.
		/// </summary>
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }

		internal IfcCylindricalSurface() : base() { }
		internal IfcCylindricalSurface(DatabaseIfc db, IfcCylindricalSurface s, DuplicateOptions options) : base(db, s, options) { mRadius = s.mRadius; }
		public IfcCylindricalSurface(IfcAxis2Placement3D position, double radius) : base(position) { mRadius = radius; }

		/// <summary>The cylinder about Position's Z axis spanning bounds along that axis.</summary>
		internal Cylinder RhinoCylinder(BoundingBox bounds)
		{
			// The cylinder axis is Position's Z axis through Position's origin.
			Plane plane = mPosition.Plane();
			// Starting from the opposite extremes lets the first corner set both min and max.
			double min = double.MaxValue, max = double.MinValue;
			foreach (Point3d corner in bounds.GetCorners())
			{
				// The dot product gives the signed distance of each of the eight box corners along
				// the axis.
				double z = (corner - plane.Origin) * plane.ZAxis;
				min = Math.Min(min, z);
				max = Math.Max(max, z);
			}
			// The base circle slides along the axis to the lowest projection and keeps Position's
			// X and Y directions. For example, with the origin at z = 0, Z pointing up and a box
			// spanning z = 2 to 5, the base sits at z = 2.
			Plane basePlane = new Plane(plane.Origin + plane.ZAxis * min, plane.XAxis, plane.YAxis);
			// The height is the span max - min, 3 in that example, so the cylinder covers the
			// whole box along its axis whatever the radial extent.
			return new Cylinder(new Circle(basePlane, mRadius), max - min);
		}
		/// <summary>
		/// The radius is written after the position that the base class writes, matching the order
		/// parse reads them.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mRadius); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base consumes the position first, so the next value read is the radius.
			base.parse(str, ref pos, release, len, dictionary);
			mRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
}
