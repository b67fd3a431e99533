/*
 * Holds the IFC4X3 alignment entities: positioning elements, the alignment with its horizontal,
 * vertical and cant layouts, alignment segments with their design parameters, and points placed by
 * a distance along a curve. Each class writes its own attributes in BuildStringSTEP after those of
 * its base, and parse reads them after calling base.parse, so the read order must mirror the write
 * order. IfcLinearElement turns its axis curve into a Rhino curve and gives the plane at a length
 * along it. IfcAlignmentHorizontal collects horizontal segment parameters through its nesting
 * relations, and IfcPointByDistanceExpression locates itself from its basis curve and its offsets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcAlignmentTypeEnum (IFC4X3).</summary>
	public enum IfcAlignmentTypeEnum { USERDEFINED, NOTDEFINED }

	/// <summary>IfcPositioningElement (IFC4X3): abstract; IfcProduct's attributes.</summary>
	[Serializable]
	public abstract partial class IfcPositioningElement : IfcProduct
	{
		/// <summary>
		/// The class is abstract, so ParserIfc's keyword table skips it and only its concrete
		/// subclasses are created from STEP text.
		/// </summary>
		protected IfcPositioningElement() : base() { }
		protected IfcPositioningElement(DatabaseIfc db, IfcPositioningElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcPositioningElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}

	/// <summary>IfcLinearPositioningElement (IFC4X3): IfcPositioningElement's attributes.</summary>
	[Serializable]
	public partial class IfcLinearPositioningElement : IfcPositioningElement
	{
		/// <summary>
		/// The internal parameterless constructors here and below let ParserIfc.Construct create
		/// each class by keyword, since it only accepts types with a constructor that takes no
		/// parameters.
		/// </summary>
		internal IfcLinearPositioningElement() : base() { }
		internal IfcLinearPositioningElement(DatabaseIfc db, IfcLinearPositioningElement e, DuplicateOptions options) : base(db, e, options) { }
		public IfcLinearPositioningElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}

	/// <summary>IfcAlignment (IFC4X3): IfcLinearPositioningElement's attributes; PredefinedType OPTIONAL IfcAlignmentTypeEnum. Its layouts
	/// (horizontal, vertical, cant) are nested in it.</summary>
	[Serializable]
	public partial class IfcAlignment : IfcLinearPositioningElement, IfcLinearAxisSelect
	{
		/// <summary>
		/// NOTDEFINED also means unset: it is written as "$", and it is kept when parse finds
		/// nothing to read.
		/// </summary>
		internal IfcAlignmentTypeEnum mPredefinedType = IfcAlignmentTypeEnum.NOTDEFINED;
		public IfcAlignmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlignment() : base() { }
		internal IfcAlignment(DatabaseIfc db, IfcAlignment a, DuplicateOptions options) : base(db, a, options) { mPredefinedType = a.mPredefinedType; }
		public IfcAlignment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>
		/// PredefinedType is appended after the base attributes, so USERDEFINED gives the enum text
		/// and NOTDEFINED gives "$".
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + (mPredefinedType == IfcAlignmentTypeEnum.NOTDEFINED ? "$" : StepText.Enum(mPredefinedType)); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// PredefinedType is read only when text remains after the base attributes, so a line
			// that ends there keeps NOTDEFINED.
			if (pos < len)
				StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcLinearElement (IFC4X3): IfcProduct's attributes; an element laid out along its axis curve.</summary>
	[Serializable]
	public partial class IfcLinearElement : IfcProduct
	{
		internal IfcLinearElement() : base() { }
		internal IfcLinearElement(DatabaseIfc db, IfcLinearElement e, DuplicateOptions options) : base(db, e, options) { }
		public IfcLinearElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }

		/// <summary>The first curve of the representation (the axis representation first), null for none.</summary>
		internal IfcCurve AxisCurve()
		{
			if (mRepresentation == null)
				return null;
			// OrderBy is stable, so representations whose identifier is "Axis" in any letter case
			// move to the front and the rest keep their order. The first curve item across all of
			// them wins.
			IEnumerable<IfcShapeModel> models = mRepresentation.Representations.OrderBy(x => string.Compare(x.RepresentationIdentifier, "Axis", true) == 0 ? 0 : 1);
			return models.SelectMany(x => x.Items).OfType<IfcCurve>().FirstOrDefault();
		}
		/// <summary>The plane at length along the axis curve (in the element's placement): its origin on the curve, X along the curve and Z as
		/// near up as the tangent allows. Unset without an axis or beyond its ends.</summary>
		internal Plane planeAt(double length, double tol)
		{
			IfcCurve axis = AxisCurve();
			if (axis == null)
				return Plane.Unset;
			// π/1800, a tenth of a degree, is the angle tolerance when the element has no
			// database.
			double angleTol = mDatabase == null ? Math.PI / 1800 : mDatabase.ToleranceAngleRadians;
			Curve curve = axis.Curve(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, angleTol));
			// A length may lie up to tol beyond either end. On a curve of length 100 with tol
			// 0.001, 100.0005 passes, while -0.01 gives Unset.
			if (curve == null || length < -tol || length > curve.GetLength() + tol)
				return Plane.Unset;
			double t;
			// The accepted length is clamped into [0, curve length], so 100.0005 is evaluated at
			// 100.
			if (!curve.LengthParameter(Math.Max(0, Math.Min(length, curve.GetLength())), out t))
				return Plane.Unset;
			Point3d point = curve.PointAt(t);
			Vector3d tangent = curve.TangentAt(t);
			// Y is horizontal and lies to the left of the tangent. A tangent of (1,0,0) gives Y =
			// (0,1,0) and a plane normal of (0,0,1). A sloped tangent (a,0,c) gives Y = (0,a,0),
			// and the normal tilts to (-c,0,a).
			Vector3d y = Vector3d.CrossProduct(Vector3d.ZAxis, tangent);
			// A vertical tangent makes the cross product zero, so Unitize fails. The fallback
			// tangent × X then gives Y = (0,1,0) for a tangent of (0,0,1).
			if (!y.Unitize())
				y = Vector3d.CrossProduct(tangent, Vector3d.XAxis);
			Plane plane = new Plane(point, tangent, y);
			// The plane is computed in the curve's coordinates and then moved by the element's
			// PlacementTransform.
			plane.Transform(PlacementTransform());
			return plane;
		}
	}

	/// <summary>IfcAlignmentHorizontal (IFC4X3): IfcLinearElement's attributes; its segments are nested in it.</summary>
	[Serializable]
	public partial class IfcAlignmentHorizontal : IfcLinearElement
	{
		/// <summary>The design parameters of the nested segments, in order.</summary>
		public IEnumerable<IfcAlignmentHorizontalSegment> HorizontalSegments
		{
			// Goes through every nesting relation and keeps the related objects that are
			// IfcAlignmentSegment. It yields their design parameters only when those are
			// horizontal, so segments with vertical, cant or null parameters are dropped by
			// OfType. The order follows the relations and their RelatedObjects.
			get { return mIsNestedBy.SelectMany(x => x.RelatedObjects).OfType<IfcAlignmentSegment>().Select(x => x.DesignParameters).OfType<IfcAlignmentHorizontalSegment>(); }
		}
		internal IfcAlignmentHorizontal() : base() { }
		internal IfcAlignmentHorizontal(DatabaseIfc db, IfcAlignmentHorizontal a, DuplicateOptions options) : base(db, a, options) { }
	}

	/// <summary>IfcAlignmentVertical (IFC4X3): IfcLinearElement's attributes.</summary>
	[Serializable]
	public partial class IfcAlignmentVertical : IfcLinearElement
	{
		internal IfcAlignmentVertical() : base() { }
		internal IfcAlignmentVertical(DatabaseIfc db, IfcAlignmentVertical a, DuplicateOptions options) : base(db, a, options) { }
	}

	/// <summary>IfcAlignmentCant (IFC4X3): IfcLinearElement's attributes; RailHeadDistance IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcAlignmentCant : IfcLinearElement
	{
		internal double mRailHeadDistance = 0;
		public double RailHeadDistance { get { return mRailHeadDistance; } set { mRailHeadDistance = value; } }
		internal IfcAlignmentCant() : base() { }
		internal IfcAlignmentCant(DatabaseIfc db, IfcAlignmentCant a, DuplicateOptions options) : base(db, a, options) { mRailHeadDistance = a.mRailHeadDistance; }

		/// <summary>
		/// RailHeadDistance is required, so it is always written as a number after the base
		/// attributes; its default is 0.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mRailHeadDistance); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read after the base attributes, in the same order as the write.
			mRailHeadDistance = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcAlignmentSegment (IFC4X3): IfcLinearElement's attributes; DesignParameters IfcAlignmentParameterSegment.</summary>
	[Serializable]
	public partial class IfcAlignmentSegment : IfcLinearElement
	{
		internal IfcAlignmentParameterSegment mDesignParameters = null;
		public IfcAlignmentParameterSegment DesignParameters { get { return mDesignParameters; } set { mDesignParameters = value; } }
		internal IfcAlignmentSegment() : base() { }
		/// <summary>
		/// The design parameters are duplicated through db's factory, so the copy links to an
		/// entity in db.
		/// </summary>
		internal IfcAlignmentSegment(DatabaseIfc db, IfcAlignmentSegment s, DuplicateOptions options) : base(db, s, options) { DesignParameters = db.Factory.Duplicate(s.DesignParameters, options); }

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mDesignParameters); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDesignParameters = StepText.ReadLink<IfcAlignmentParameterSegment>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcAlignmentParameterSegment (IFC4X3): abstract; StartTag, EndTag OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcAlignmentParameterSegment : BaseClassIfc
	{
		internal string mStartTag = "", mEndTag = "";
		public string StartTag { get { return mStartTag; } set { mStartTag = value ?? ""; } }
		public string EndTag { get { return mEndTag; } set { mEndTag = value ?? ""; } }
		protected IfcAlignmentParameterSegment() : base() { }
		protected IfcAlignmentParameterSegment(DatabaseIfc db, IfcAlignmentParameterSegment s, DuplicateOptions options) : base(db, s) { mStartTag = s.mStartTag; mEndTag = s.mEndTag; }

		/// <summary>
		/// Both tags are written with Opt. Subclasses append their attributes after these two.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mStartTag) + "," + StepText.Opt(mEndTag); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mStartTag = StepText.ReadString(str, ref pos, len);
			mEndTag = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcAlignmentHorizontalSegment (IFC4X3): IfcAlignmentParameterSegment's attributes; StartPoint IfcCartesianPoint; StartDirection
	/// IfcPlaneAngleMeasure; StartRadiusOfCurvature, EndRadiusOfCurvature IfcLengthMeasure; SegmentLength IfcNonNegativeLengthMeasure;
	/// GravityCenterLineHeight OPTIONAL IfcPositiveLengthMeasure; PredefinedType IfcAlignmentHorizontalSegmentTypeEnum.</summary>
	[Serializable]
	public partial class IfcAlignmentHorizontalSegment : IfcAlignmentParameterSegment
	{
		internal IfcCartesianPoint mStartPoint = null;
		/// <summary>
		/// GravityCenterLineHeight starts as NaN, which marks it as unset; the required doubles
		/// start at 0.
		/// </summary>
		internal double mStartDirection = 0, mStartRadiusOfCurvature = 0, mEndRadiusOfCurvature = 0, mSegmentLength = 0, mGravityCenterLineHeight = double.NaN;
		internal IfcAlignmentHorizontalSegmentTypeEnum mPredefinedType = IfcAlignmentHorizontalSegmentTypeEnum.LINE;
		public IfcCartesianPoint StartPoint { get { return mStartPoint; } set { mStartPoint = value; } }
		public double StartDirection { get { return mStartDirection; } set { mStartDirection = value; } }
		public double StartRadiusOfCurvature { get { return mStartRadiusOfCurvature; } set { mStartRadiusOfCurvature = value; } }
		public double EndRadiusOfCurvature { get { return mEndRadiusOfCurvature; } set { mEndRadiusOfCurvature = value; } }
		public double SegmentLength { get { return mSegmentLength; } set { mSegmentLength = value; } }
		public double GravityCenterLineHeight { get { return mGravityCenterLineHeight; } set { mGravityCenterLineHeight = value; } }
		public IfcAlignmentHorizontalSegmentTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcAlignmentHorizontalSegment() : base() { }
		internal IfcAlignmentHorizontalSegment(DatabaseIfc db, IfcAlignmentHorizontalSegment s, DuplicateOptions options) : base(db, s, options)
		{
			StartPoint = db.Factory.Duplicate(s.StartPoint, options);
			mStartDirection = s.mStartDirection;
			mStartRadiusOfCurvature = s.mStartRadiusOfCurvature;
			mEndRadiusOfCurvature = s.mEndRadiusOfCurvature;
			mSegmentLength = s.mSegmentLength;
			mGravityCenterLineHeight = s.mGravityCenterLineHeight;
			mPredefinedType = s.mPredefinedType;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Fields are written in this order: tags, StartPoint, StartDirection, the two radii,
			// SegmentLength, GravityCenterLineHeight, PredefinedType. parse must read them in the
			// same order.
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mStartPoint) + "," + ParserSTEP.DoubleToString(mStartDirection) + "," + ParserSTEP.DoubleToString(mStartRadiusOfCurvature) + "," +
				ParserSTEP.DoubleToString(mEndRadiusOfCurvature) + "," + ParserSTEP.DoubleToString(mSegmentLength) + "," + StepText.Length(mGravityCenterLineHeight) + "," + StepText.Enum(mPredefinedType);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mStartPoint = StepText.ReadLink<IfcCartesianPoint>(str, ref pos, len, dictionary);
			mStartDirection = ParserSTEP.StripDouble(str, ref pos, len);
			mStartRadiusOfCurvature = ParserSTEP.StripDouble(str, ref pos, len);
			mEndRadiusOfCurvature = ParserSTEP.StripDouble(str, ref pos, len);
			mSegmentLength = ParserSTEP.StripDouble(str, ref pos, len);
			// Read in its place after SegmentLength, like the required doubles, so PredefinedType
			// that follows stays aligned.
			mGravityCenterLineHeight = ParserSTEP.StripDouble(str, ref pos, len);
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcPointByDistanceExpression (IFC4X3): DistanceAlong IfcCurveMeasureSelect; OffsetLateral, OffsetVertical, OffsetLongitudinal
	/// OPTIONAL IfcLengthMeasure; BasisCurve IfcCurve.</summary>
	[Serializable]
	public partial class IfcPointByDistanceExpression : IfcPoint
	{
		internal double mDistanceAlong = 0;
		/// <summary>
		/// This is the keyword of the typed value DistanceAlong is wrapped in. With the default, a
		/// distance of 12.5 is written as IFCLENGTHMEASURE(12.5).
		/// </summary>
		internal string mDistanceAlongType = "IFCLENGTHMEASURE";
		/// <summary>
		/// NaN marks an offset as unset, and Location treats it as 0.
		/// </summary>
		internal double mOffsetLateral = double.NaN, mOffsetVertical = double.NaN, mOffsetLongitudinal = double.NaN;
		internal IfcCurve mBasisCurve = null;
		public double DistanceAlong { get { return mDistanceAlong; } set { mDistanceAlong = value; } }
		public double OffsetLateral { get { return mOffsetLateral; } set { mOffsetLateral = value; } }
		public double OffsetVertical { get { return mOffsetVertical; } set { mOffsetVertical = value; } }
		public double OffsetLongitudinal { get { return mOffsetLongitudinal; } set { mOffsetLongitudinal = value; } }
		public IfcCurve BasisCurve { get { return mBasisCurve; } set { mBasisCurve = value; } }
		/// <summary>The point on its basis curve at the distance, moved by the offsets (lateral along the plane's Y, vertical along its Z,
		/// longitudinal along the curve); unset when the curve can't place it.</summary>
		public override Point3d Location
		{
			get
			{
				if (mBasisCurve == null)
					return Point3d.Unset;
				// 1e-5, together with π/1800 for angles, is the tolerance used when the point has
				// no database.
				double tol = mDatabase == null ? 1e-5 : mDatabase.Tolerance;
				try
				{
					// The plane comes from the basis curve, which is given this entity and the
					// tolerances. An invalid plane means the curve couldn't place the point.
					Plane plane = mBasisCurve.planeAtDistance(this, new GeometryGenerateOptions(tol, tol, mDatabase == null ? Math.PI / 1800 : mDatabase.ToleranceAngleRadians), null);
					if (!plane.IsValid)
						return Point3d.Unset;
					// Plane.PointAt(u,v,w) adds u·X + v·Y + w·Z to the origin, so the longitudinal
					// offset runs along the curve's X, lateral along Y and vertical along Z. For
					// example, offsets of NaN, 2 and 0.5 give origin + 2·Y + 0.5·Z.
					return plane.PointAt(double.IsNaN(mOffsetLongitudinal) ? 0 : mOffsetLongitudinal, double.IsNaN(mOffsetLateral) ? 0 : mOffsetLateral, double.IsNaN(mOffsetVertical) ? 0 : mOffsetVertical);
				}
				catch (Exception)
				{
					// Any exception while evaluating the curve gives Unset instead of reaching the
					// caller.
					return Point3d.Unset;
				}
			}
		}

		internal IfcPointByDistanceExpression() : base() { }
		internal IfcPointByDistanceExpression(DatabaseIfc db, IfcPointByDistanceExpression p, DuplicateOptions options) : base(db, p, options)
		{
			mDistanceAlong = p.mDistanceAlong;
			// The type is copied so the duplicate writes the same wrapper as the source.
			mDistanceAlongType = p.mDistanceAlongType;
			mOffsetLateral = p.mOffsetLateral;
			mOffsetVertical = p.mOffsetVertical;
			mOffsetLongitudinal = p.mOffsetLongitudinal;
			BasisCurve = db.Factory.Duplicate(p.BasisCurve, options);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// DistanceAlong goes first as the typed value, then the three offsets, then the link
			// to the basis curve.
			return mDistanceAlongType + "(" + ParserSTEP.DoubleToString(mDistanceAlong) + ")," + StepText.Length(mOffsetLateral) + "," + StepText.Length(mOffsetVertical) + "," +
				StepText.Length(mOffsetLongitudinal) + "," + ParserSTEP.ObjToLinkString(mBasisCurve);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Takes the whole DistanceAlong field, wrapper included.
			string field = ParserSTEP.StripField(str, ref pos, len);
			int open = field.IndexOf('(');
			// Only a keyword before "(" replaces the type. "IFCPARAMETERVALUE(0.5)" sets
			// IFCPARAMETERVALUE, while a bare "12.5" (open is -1) or "(12.5)" (open is 0) keeps
			// the current type.
			if (open > 0)
				mDistanceAlongType = field.Substring(0, open).Trim().ToUpper();
			// The number is parsed from the whole field, not from the text after the parenthesis.
			mDistanceAlong = ParserSTEP.ParseDouble(field);
			mOffsetLateral = ParserSTEP.StripDouble(str, ref pos, len);
			mOffsetVertical = ParserSTEP.StripDouble(str, ref pos, len);
			mOffsetLongitudinal = ParserSTEP.StripDouble(str, ref pos, len);
			mBasisCurve = StepText.ReadLink<IfcCurve>(str, ref pos, len, dictionary);
		}
	}
}
