/*
 * Maps the structural-analysis part of the IFC schema onto objects that can write and read their
 * STEP records: analysis items (members and connections), the relationships that join them,
 * boundary conditions and stiffnesses, loads, load activities and load or result groups. Each
 * entity's BuildStringSTEP writes its attributes after the base class's text, and its parse method
 * reads them back in the same order. Several entities change their attribute list or record name
 * by release, so both sides branch on the same IFC4 test. Relationship objects keep the inverse
 * sets on the linked objects up to date as they are assigned, parsed or duplicated.
 * FactoryIfc.convertRelease and IfcBoundaryNodeCondition.getRelease convert between the program's
 * member-end releases and node boundary conditions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Structure;

namespace ZenviNia.Ifc
{
	/// <summary>IfcStructuralItem: IfcProduct's attributes. Also a structure model object: its number in the analysis model (ID).</summary>
	[Serializable]
	public abstract partial class IfcStructuralItem : IfcProduct, IStructObj
	{
		/// <summary>
		/// Number of the item in the analysis model; it defaults to 0, and the model constructor
		/// sets it from its id argument.
		/// </summary>
		internal int mID = 0;
		/// <summary>
		/// Flag behind the public Dummy property; nothing in this class reads it.
		/// </summary>
		internal bool mDummy = false;
		/// <summary>
		/// Inverse set of the activity relationships that point at this item;
		/// IfcRelConnectsStructuralActivity.connect adds to it when an activity is tied to this
		/// item.
		/// </summary>
		internal SET<IfcRelConnectsStructuralActivity> mAssignedStructuralActivity = new SET<IfcRelConnectsStructuralActivity>();
		public int ID { get { return mID; } set { mID = value; } }
		public bool Dummy { get { return mDummy; } set { mDummy = value; } }
		public SET<IfcRelConnectsStructuralActivity> AssignedStructuralActivity { get { return mAssignedStructuralActivity; } }

		protected IfcStructuralItem() : base() { }
		/// <summary>
		/// A duplicate keeps the source's analysis number. The Dummy flag and the inverse activity
		/// set are left at their defaults here.
		/// </summary>
		protected IfcStructuralItem(DatabaseIfc db, IfcStructuralItem i, DuplicateOptions options) : base(db, i, options) { mID = i.mID; }
		/// <summary>An item numbered id in model (grouped by it, placed at its member placement).</summary>
		protected IfcStructuralItem(IfcStructuralAnalysisModel model, int id) : base(model.Database)
		{
			// The number is stored before the item is added to the model, so the model holds a
			// numbered item from the start.
			mID = id;
			// Adds the item to the analysis model's group, and it takes the model's member
			// placement, so every member and connection made this way shares one placement.
			model.AddRelated(this);
			ObjectPlacement = model.memberPlacement();
		}

		/// <summary>
		/// Both deleteObj overloads return false without touching the Rhino document.
		/// </summary>
		public bool deleteObj(RhinoDoc doc) { return false; }
		public bool deleteObj(RhinoDoc doc, bool removeHigher) { return false; }
		public void Dispose() { Dispose(false); }
		/// <summary>
		/// Serialization writes only three values: the GlobalId, the Name and the analysis number.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("GlobalId", GlobalId);
			info.AddValue("Name", Name);
			info.AddValue("ID", mID);
		}
	}

	/// <summary>IfcStructuralMember: IfcStructuralItem's attributes; the connections it is related to.</summary>
	[Serializable]
	public abstract partial class IfcStructuralMember : IfcStructuralItem
	{
		/// <summary>
		/// Inverse set kept by the setter of
		/// IfcRelConnectsStructuralMember.RelatingStructuralMember. The setter removes the
		/// relationship from the old member's set and adds it to the new one's, so this set only
		/// lists relationships that name this member.
		/// </summary>
		internal SET<IfcRelConnectsStructuralMember> mConnectedBy = new SET<IfcRelConnectsStructuralMember>();
		/// <summary>The relationships connecting this member to structural connections (the schema's ConnectedBy).</summary>
		public SET<IfcRelConnectsStructuralMember> RelatesToStructuralConnection { get { return mConnectedBy; } }
		/// <summary>The assignment of this member to its physical element, null for none.</summary>
		public IfcRelAssignsToProduct DecomposedBy { get { return mHasAssignments.OfType<IfcRelAssignsToProduct>().FirstOrDefault(x => x.RelatingProduct is IfcElement); } }

		protected IfcStructuralMember() : base() { }
		protected IfcStructuralMember(DatabaseIfc db, IfcStructuralMember m, DuplicateOptions options) : base(db, m, options) { }
		/// <summary>A member numbered id in model with material (none when null).</summary>
		protected IfcStructuralMember(IfcStructuralAnalysisModel model, IfcMaterialSelect material, int id) : base(model, id)
		{
			// A null material leaves the member with no material association; otherwise the
			// material associates itself with this member.
			if (material != null)
				material.Associate(this);
		}
		/// <summary>The physical element this member is assigned to, null for none.</summary>
		public IfcElement RelatedElement() { IfcRelAssignsToProduct assigns = DecomposedBy; return assigns == null ? null : assigns.RelatingElement; }

		/// <summary>The straight form of an element taken as a structural member.</summary>
		internal class MemberForm
		{
			/// <summary>
			/// The element that the straight form was taken from.
			/// </summary>
			internal IfcElement mElement = null;
			/// <summary>
			/// Starts as Line.Unset, which is not a valid line, so code that reads it can tell
			/// whether a form has been set yet.
			/// </summary>
			internal Line lineForm = Line.Unset;
			internal MemberForm(IfcElement element) { mElement = element; }
		}
	}

	public partial class IfcStructuralCurveMember
	{
		/// <summary>The attribute and property names the member reads and writes.</summary>
		internal const string strPredefinedType = "PredefinedType", strAxis = "Axis", strElement = "Element", strElementShortDescription = "ElementShortDescription",
			strShearDeformationAreaFactorY = "ShearDeformationAreaFactorY", strShearDeformationAreaFactorZ = "ShearDeformationAreaFactorZ", strTorsionalRigidityFactor = "TorsionalRigidityFactor";
		/// <summary>The member's axis in world coordinates (its edge under its placement).</summary>
		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			// getAxis gives the axis in the member's own coordinates. An invalid axis, such as a
			// member without edge geometry, falls back to the base class's box, and that is the
			// only case where accurate is used.
			Line axis = getAxis(tol);
			if (!axis.IsValid)
				return base.GetBoundingBox(accurate, tol);
			// Line is a value type, so the transform changes only this local copy and not the
			// member's geometry.
			axis.Transform(PlacementTransform());
			// The box spans only the two end points. An axis from (0,0,0) to (6,0,3), moved by a
			// placement at (10,0,0), gives a box from (10,0,0) to (16,0,3).
			return new BoundingBox(new Point3d[] { axis.From, axis.To });
		}
	}

	/// <summary>IfcStructuralSurfaceMember: IfcStructuralMember's attributes; PredefinedType IfcStructuralSurfaceMemberTypeEnum; Thickness OPTIONAL IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcStructuralSurfaceMember : IfcStructuralMember
	{
		/// <summary>The faces of the slabs of one storey, by area property.</summary>
		public class StoreyFaces
		{
			public IfcBuildingStorey Storey { get; }
			/// <summary>
			/// Starts empty and is filled by whoever builds the storey's faces. Each key maps to
			/// one face set.
			/// </summary>
			public Dictionary<int, IfcConnectedFaceSet> FaceSets { get; } = new Dictionary<int, IfcConnectedFaceSet>();
			public StoreyFaces(IfcBuildingStorey storey) { Storey = storey; }
		}

		/// <summary>
		/// Stays NOTDEFINED unless a constructor or the setter gives a type.
		/// </summary>
		internal IfcStructuralSurfaceMemberTypeEnum mPredefinedType = IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED;
		/// <summary>
		/// NaN stands for a thickness that is not given, since the attribute is optional.
		/// </summary>
		internal double mThickness = double.NaN;
		public IfcStructuralSurfaceMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public double Thickness { get { return mThickness; } set { mThickness = value; } }

		internal IfcStructuralSurfaceMember() : base() { }
		internal IfcStructuralSurfaceMember(DatabaseIfc db, IfcStructuralSurfaceMember m, DuplicateOptions options) : base(db, m, options) { mPredefinedType = m.mPredefinedType; mThickness = m.mThickness; }
		/// <summary>
		/// Calls the full constructor with a fresh list, so the step ids it collects are discarded.
		/// </summary>
		public IfcStructuralSurfaceMember(IfcStructuralAnalysisModel model, IfcFace face, IfcStructuralSurfaceMemberTypeEnum type, double thickness, IfcMaterial material, int id) : this(model, face, type, thickness, material, id, new List<int>()) { }
		/// <summary>A member numbered id (the next free number at or above it) of face in model; genData receives the step ids made.</summary>
		public IfcStructuralSurfaceMember(IfcStructuralAnalysisModel model, IfcFace face, IfcStructuralSurfaceMemberTypeEnum type, double thickness, IfcMaterial material, int id, List<int> genData) : base(model, material, model.mSurfaceMembers.findLowestAvailableID(Math.Max(1, id)))
		{
			// genData is optional. With a list, it receives three step ids in order: the member,
			// its topology representation and its product shape.
			genData?.Add(StepId);
			mPredefinedType = type;
			mThickness = thickness;
			// The topology representation is made in the Reference sub-context and holds the face
			// itself, not a copy of it.
			IfcTopologyRepresentation topology = new IfcTopologyRepresentation(mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference), face);
			genData?.Add(topology.StepId);
			// Setting Representation ties the shape to this product before its step id is recorded
			// on the next line.
			Representation = new IfcProductDefinitionShape(topology);
			genData?.Add(Representation.StepId);
			// The number was found in mSurfaceMembers before the base constructor ran. Adding the
			// member here puts it in that same collection. For example, an id of 0 is raised to 1
			// by Math.Max, and the search then starts at 1.
			model.mSurfaceMembers.Add(this);
		}

		public override BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			// Starts as BoundingBox.Empty, so a member with no representation, or no points in it,
			// returns an empty box.
			BoundingBox result = BoundingBox.Empty;
			// The placement transform moves every point from the member's local coordinates into
			// world coordinates.
			Transform t = PlacementTransform();
			if (mRepresentation == null)
				return result;
			// Topology vertices give the face's corners.
			foreach (IfcVertexPoint vertex in mRepresentation.Extract<IfcVertexPoint>())
			{
				Point3d p = vertex.Location;
				p.Transform(t);
				result.Union(p);
			}
			// Cartesian points found in the representation are added as well, so geometry given
			// only by points still contributes to the box.
			foreach (IfcCartesianPoint point in mRepresentation.Extract<IfcCartesianPoint>())
			{
				Point3d p = point.Location;
				p.Transform(t);
				result.Union(p);
			}
			return result;
		}

		/// <summary>
		/// Writes PredefinedType and then Thickness after the inherited attributes. parse below
		/// must read them in this same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Enum(mPredefinedType) + "," + StepText.Length(mThickness); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The inherited attributes come first in the record, so they must be read before the
			// two fields that belong to this class.
			base.parse(str, ref pos, release, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
			mThickness = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcStructuralConnection: IfcStructuralItem's attributes; AppliedCondition OPTIONAL IfcBoundaryCondition.</summary>
	[Serializable]
	public abstract partial class IfcStructuralConnection : IfcStructuralItem
	{
		/// <summary>
		/// Optional; null is written as an unset link.
		/// </summary>
		internal IfcBoundaryCondition mAppliedCondition = null;
		/// <summary>
		/// Inverse set of the relationships naming this connection, kept by the setter of
		/// IfcRelConnectsStructuralMember.RelatedStructuralConnection.
		/// </summary>
		internal SET<IfcRelConnectsStructuralMember> mConnectsStructuralMembers = new SET<IfcRelConnectsStructuralMember>();
		public IfcBoundaryCondition AppliedCondition { get { return mAppliedCondition; } set { mAppliedCondition = value; } }
		public SET<IfcRelConnectsStructuralMember> ConnectsStructuralMembers { get { return mConnectsStructuralMembers; } }

		protected IfcStructuralConnection() : base() { }
		protected IfcStructuralConnection(DatabaseIfc db, IfcStructuralConnection c, DuplicateOptions options) : base(db, c, options)
		{
			// The boundary condition is duplicated into the target database only when there is
			// one, so a null condition stays null.
			if (c.mAppliedCondition != null)
				mAppliedCondition = db.Factory.Duplicate(c.mAppliedCondition, options);
		}
		protected IfcStructuralConnection(IfcStructuralAnalysisModel model, int id) : base(model, id) { }

		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mAppliedCondition); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mAppliedCondition = StepText.ReadLink<IfcBoundaryCondition>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcStructuralPointConnection: IfcStructuralConnection's attributes; ConditionCoordinateSystem OPTIONAL IfcAxis2Placement3D (IFC4).</summary>
	[Serializable]
	public partial class IfcStructuralPointConnection : IfcStructuralConnection
	{
		/// <summary>
		/// Only exists from IFC4 on. Earlier releases neither write nor read it.
		/// </summary>
		internal IfcAxis2Placement3D mConditionCoordinateSystem = null;
		public IfcAxis2Placement3D ConditionCoordinateSystem { get { return mConditionCoordinateSystem; } set { mConditionCoordinateSystem = value; } }
		/// <summary>The vertex of this connection's topology representation.</summary>
		public IfcVertexPoint Vertex { get { return mRepresentation == null ? null : mRepresentation.Extract<IfcVertexPoint>().FirstOrDefault(); } }
		/// <summary>The vertex's location in the analysis model's coordinates.</summary>
		public Point3d Coordinates { get { IfcVertexPoint v = Vertex; return v == null ? Point3d.Unset : v.Location; } }

		internal IfcStructuralPointConnection() : base() { }
		internal IfcStructuralPointConnection(DatabaseIfc db, IfcStructuralPointConnection c, DuplicateOptions options) : base(db, c, options)
		{
			if (c.mConditionCoordinateSystem != null)
				mConditionCoordinateSystem = db.Factory.Duplicate(c.mConditionCoordinateSystem, options);
		}
		/// <summary>
		/// Uses number 0 and discards the generated step ids.
		/// </summary>
		public IfcStructuralPointConnection(IfcStructuralAnalysisModel model, IfcVertexPoint point) : this(model, point, 0, new List<int>()) { }
		/// <summary>A connection numbered id at point in model; genData receives the step ids made.</summary>
		public IfcStructuralPointConnection(IfcStructuralAnalysisModel model, IfcVertexPoint point, int id, List<int> genData) : base(model, id)
		{
			// genData receives the step ids of the connection, its topology representation and its
			// shape, in that order, when a list is given.
			genData?.Add(StepId);
			IfcTopologyRepresentation topology = new IfcTopologyRepresentation(mDatabase.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Reference), point);
			genData?.Add(topology.StepId);
			Representation = new IfcProductDefinitionShape(topology);
			genData?.Add(Representation.StepId);
			// The vertex's location is used both to check validity and to look the point up in the
			// model's octree.
			Point3d location = point.Location;
			// The point is added to the octree under this connection's step id only when it is
			// valid and no point is already found there. If two connections share a location, the
			// first one keeps the octree entry.
			if (location.IsValid && model.mOcTree.findPoint(location) == null)
				model.mOcTree.addPoint(StepId, location);
		}

		/// <summary>
		/// Before IFC4 nothing is appended, so the record ends after the inherited attributes. From
		/// IFC4 on the coordinate system link, or unset, follows them.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : "," + ParserSTEP.ObjToLinkString(mConditionCoordinateSystem)); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The branch must match the one in BuildStringSTEP; otherwise an IFC4 record would
			// leave a field unread, or an earlier one would read past its end.
			if (release >= ReleaseVersion.IFC4)
				mConditionCoordinateSystem = StepText.ReadLink<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcStructuralConnectionCondition: Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcStructuralConnectionCondition : BaseClassIfc, NamedObjectIfc
	{
		internal string mName = "";
		/// <summary>
		/// Null is stored as an empty string, so Name is never null. An empty name is then written
		/// through StepText.Opt.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcStructuralConnectionCondition() : base() { }
		protected IfcStructuralConnectionCondition(DatabaseIfc db) : base(db) { }
		protected IfcStructuralConnectionCondition(DatabaseIfc db, IfcStructuralConnectionCondition c, DuplicateOptions options) : base(db, c) { mName = c.mName; }
		/// <summary>
		/// The record is just the optional name. Subclasses append their own attributes after it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mName); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = StepText.ReadString(str, ref pos, len); }
	}

	/// <summary>IfcBoundaryCondition: Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcBoundaryCondition : BaseClassIfc, NamedObjectIfc
	{
		internal string mName = "";
		/// <summary>
		/// Null becomes an empty string, as in the connection condition above.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcBoundaryCondition() : base() { }
		protected IfcBoundaryCondition(DatabaseIfc db) : base(db) { }
		protected IfcBoundaryCondition(DatabaseIfc db, IfcBoundaryCondition c, DuplicateOptions options) : base(db, c) { mName = c.mName; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mName); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = StepText.ReadString(str, ref pos, len); }
	}

	/// <summary>A stiffness of a support or release: rigid (true), free (false) or a spring of the measure's value.
	/// From IFC4 written IFCBOOLEAN(.T.) or the measure; before IFC4 the number alone (rigid written as unset, free as 0).</summary>
	[Serializable]
	public abstract class IfcStiffnessSelect
	{
		/// <summary>
		/// Used only when no measure is given. The boolean constructor sets it; the measure
		/// constructor leaves it false.
		/// </summary>
		internal bool mRigid = false;
		internal IfcMeasureValue mStiffness = null;
		/// <summary>
		/// Rigid is true only for the boolean form with true. A spring measure is never rigid,
		/// however large its value.
		/// </summary>
		public bool Rigid { get { return mStiffness == null && mRigid; } }
		public IfcMeasureValue Stiffness { get { return mStiffness; } }
		/// <summary>The spring value (infinity when rigid, 0 when free).</summary>
		public double Value { get { return mStiffness != null ? mStiffness.Measure : (mRigid ? double.PositiveInfinity : 0); } }
		protected IfcStiffnessSelect(bool rigid) { mRigid = rigid; }
		protected IfcStiffnessSelect(IfcMeasureValue stiffness) { mStiffness = stiffness; }
		/// <summary>
		/// Writes the select for the given release rather than the database's, so the same object
		/// can be written for either schema.
		/// </summary>
		internal string ToStep(ReleaseVersion release)
		{
			// Before IFC4 the attribute is a plain number. A measure writes its number, a rigid
			// freedom writes "$" and a free one writes "0.".
			if (release < ReleaseVersion.IFC4)
				return mStiffness != null ? ParserSTEP.DoubleToString(mStiffness.Measure) : (mRigid ? "$" : "0.");
			// From IFC4 on a measure writes its own typed value, and a boolean is wrapped as
			// IFCBOOLEAN(.T.) or IFCBOOLEAN(.F.).
			return mStiffness != null ? mStiffness.ToStepValue() : "IFCBOOLEAN(" + ParserSTEP.BoolToString(mRigid) + ")";
		}
		/// <summary>
		/// The two factories let each subclass build its own select type from a boolean or from a
		/// number, so one parser serves both the translational and rotational kinds.
		/// </summary>
		internal static T Parse<T>(string field, Func<bool, T> fromBool, Func<double, T> fromValue) where T : IfcStiffnessSelect
		{
			// Surrounding blanks are trimmed before the field is tested, so " $ " is treated as
			// unset.
			string f = field.Trim();
			// Unset ("$"), derived ("*") and empty fields return null, which means the freedom has
			// no stiffness given.
			if (f == "$" || f == "*" || f.Length == 0)
				return null;
			// For "IFCBOOLEAN(.T.)" the text after the first "(" is ".T.)". Trimming the closing
			// parenthesis leaves ".T.", which goes to ParserSTEP.ParseBool and then to the boolean
			// factory.
			if (f.StartsWith("IFCBOOLEAN", StringComparison.OrdinalIgnoreCase))
				return fromBool(ParserSTEP.ParseBool(f.Substring(f.IndexOf('(') + 1).TrimEnd(')')));
			// Any other field is read as a number. A NaN result gives null instead of a select, so
			// text that is not a number reads as unset.
			double d = StepText.ParseNumber(f);
			return double.IsNaN(d) ? null : fromValue(d);
		}
	}
	/// <summary>IfcTranslationalStiffnessSelect: SELECT (IfcBoolean, IfcLinearStiffnessMeasure).</summary>
	[Serializable]
	public class IfcTranslationalStiffnessSelect : IfcStiffnessSelect
	{
		public IfcTranslationalStiffnessSelect(bool rigid) : base(rigid) { }
		public IfcTranslationalStiffnessSelect(double stiffness) : base(new IfcLinearStiffnessMeasure(stiffness)) { }
		public IfcTranslationalStiffnessSelect(IfcLinearStiffnessMeasure stiffness) : base(stiffness) { }
	}
	/// <summary>IfcRotationalStiffnessSelect: SELECT (IfcBoolean, IfcRotationalStiffnessMeasure).</summary>
	[Serializable]
	public class IfcRotationalStiffnessSelect : IfcStiffnessSelect
	{
		public IfcRotationalStiffnessSelect(bool rigid) : base(rigid) { }
		public IfcRotationalStiffnessSelect(double stiffness) : base(new IfcRotationalStiffnessMeasure(stiffness)) { }
		public IfcRotationalStiffnessSelect(IfcRotationalStiffnessMeasure stiffness) : base(stiffness) { }
	}

	/// <summary>IfcBoundaryNodeCondition: IfcBoundaryCondition's attributes; TranslationalStiffnessX, Y, Z and RotationalStiffnessX, Y, Z OPTIONAL.</summary>
	[Serializable]
	public partial class IfcBoundaryNodeCondition : IfcBoundaryCondition
	{
		/// <summary>
		/// Null stands for an unset freedom. getRelease treats a null freedom as released.
		/// </summary>
		internal IfcTranslationalStiffnessSelect mTranslationalStiffnessX = null, mTranslationalStiffnessY = null, mTranslationalStiffnessZ = null;
		internal IfcRotationalStiffnessSelect mRotationalStiffnessX = null, mRotationalStiffnessY = null, mRotationalStiffnessZ = null;
		public IfcTranslationalStiffnessSelect TranslationalStiffnessX { get { return mTranslationalStiffnessX; } set { mTranslationalStiffnessX = value; } }
		public IfcTranslationalStiffnessSelect TranslationalStiffnessY { get { return mTranslationalStiffnessY; } set { mTranslationalStiffnessY = value; } }
		public IfcTranslationalStiffnessSelect TranslationalStiffnessZ { get { return mTranslationalStiffnessZ; } set { mTranslationalStiffnessZ = value; } }
		public IfcRotationalStiffnessSelect RotationalStiffnessX { get { return mRotationalStiffnessX; } set { mRotationalStiffnessX = value; } }
		public IfcRotationalStiffnessSelect RotationalStiffnessY { get { return mRotationalStiffnessY; } set { mRotationalStiffnessY = value; } }
		public IfcRotationalStiffnessSelect RotationalStiffnessZ { get { return mRotationalStiffnessZ; } set { mRotationalStiffnessZ = value; } }

		internal IfcBoundaryNodeCondition() : base() { }
		internal IfcBoundaryNodeCondition(DatabaseIfc db, IfcBoundaryNodeCondition c, DuplicateOptions options) : base(db, c, options)
		{
			// The select objects are assigned, not duplicated, so the copy and the source refer to
			// the same stiffness instances.
			TranslationalStiffnessX = c.TranslationalStiffnessX;
			TranslationalStiffnessY = c.TranslationalStiffnessY;
			TranslationalStiffnessZ = c.TranslationalStiffnessZ;
			RotationalStiffnessX = c.RotationalStiffnessX;
			RotationalStiffnessY = c.RotationalStiffnessY;
			RotationalStiffnessZ = c.RotationalStiffnessZ;
		}
		public IfcBoundaryNodeCondition(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// A freedom counts as released unless it is rigid. A null entry, a free boolean and any
		/// spring measure are all released.
		/// </summary>
		private static bool released(IfcStiffnessSelect stiffness) { return stiffness == null || !stiffness.Rigid; }
		/// <summary>The member end release of this condition: a freedom is released unless it is rigid.</summary>
		internal ZenviNia.Structure.Elements.StructElementRelease getRelease()
		{
			// The argument order is X, Y and Z translation, then X, Y and Z rotation. If only
			// TranslationalStiffnessX is rigid, the release is (false, true, true, true, true,
			// true).
			return new ZenviNia.Structure.Elements.StructElementRelease(released(TranslationalStiffnessX), released(TranslationalStiffnessY), released(TranslationalStiffnessZ),
				released(RotationalStiffnessX), released(RotationalStiffnessY), released(RotationalStiffnessZ));
		}

		/// <summary>
		/// Null stiffnesses are written as "$". Each written value depends on the release, as
		/// IfcStiffnessSelect.ToStep shows.
		/// </summary>
		private static string stiffness(IfcStiffnessSelect s, ReleaseVersion release) { return s == null ? "$" : s.ToStep(release); }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + stiffness(TranslationalStiffnessX, release) + "," + stiffness(TranslationalStiffnessY, release) + "," + stiffness(TranslationalStiffnessZ, release) + "," +
				stiffness(RotationalStiffnessX, release) + "," + stiffness(RotationalStiffnessY, release) + "," + stiffness(RotationalStiffnessZ, release);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Before IFC4 a rigid freedom is written unset (see IfcStiffnessSelect.ToStep), so it is read back as rigid.
			Func<string, string> field = f => release < ReleaseVersion.IFC4 && f.Trim() == "$" ? "IFCBOOLEAN(.T.)" : f;
			// Each freedom is read in the written order: the three translations, then the three
			// rotations. Before IFC4 a free freedom was written as "0.", so it comes back as a
			// spring measure of value 0 rather than as a false boolean; it still counts as
			// released and its Value is 0.
			TranslationalStiffnessX = IfcStiffnessSelect.Parse(field(ParserSTEP.StripField(str, ref pos, len)), b => new IfcTranslationalStiffnessSelect(b), d => new IfcTranslationalStiffnessSelect(d));
			TranslationalStiffnessY = IfcStiffnessSelect.Parse(field(ParserSTEP.StripField(str, ref pos, len)), b => new IfcTranslationalStiffnessSelect(b), d => new IfcTranslationalStiffnessSelect(d));
			TranslationalStiffnessZ = IfcStiffnessSelect.Parse(field(ParserSTEP.StripField(str, ref pos, len)), b => new IfcTranslationalStiffnessSelect(b), d => new IfcTranslationalStiffnessSelect(d));
			RotationalStiffnessX = IfcStiffnessSelect.Parse(field(ParserSTEP.StripField(str, ref pos, len)), b => new IfcRotationalStiffnessSelect(b), d => new IfcRotationalStiffnessSelect(d));
			RotationalStiffnessY = IfcStiffnessSelect.Parse(field(ParserSTEP.StripField(str, ref pos, len)), b => new IfcRotationalStiffnessSelect(b), d => new IfcRotationalStiffnessSelect(d));
			RotationalStiffnessZ = IfcStiffnessSelect.Parse(field(ParserSTEP.StripField(str, ref pos, len)), b => new IfcRotationalStiffnessSelect(b), d => new IfcRotationalStiffnessSelect(d));
		}
	}

	/// <summary>IfcRelConnectsStructuralMember: IfcRelationship's attributes; RelatingStructuralMember IfcStructuralMember; RelatedStructuralConnection IfcStructuralConnection;
	/// AppliedCondition OPTIONAL IfcBoundaryCondition; AdditionalConditions OPTIONAL IfcStructuralConnectionCondition; SupportedLength OPTIONAL IfcLengthMeasure;
	/// ConditionCoordinateSystem OPTIONAL IfcAxis2Placement3D.</summary>
	[Serializable]
	public partial class IfcRelConnectsStructuralMember : IfcRelConnects
	{
		internal IfcStructuralMember mRelatingStructuralMember = null;
		internal IfcStructuralConnection mRelatedStructuralConnection = null;
		internal IfcBoundaryCondition mAppliedCondition = null;
		internal IfcStructuralConnectionCondition mAdditionalConditions = null;
		internal double mSupportedLength = double.NaN;
		internal IfcAxis2Placement3D mConditionCoordinateSystem = null;
		/// <summary>
		/// Assigning this property moves the relationship between the inverse sets of the old and
		/// the new member.
		/// </summary>
		public IfcStructuralMember RelatingStructuralMember
		{
			get { return mRelatingStructuralMember; }
			set
			{
				// The relationship is first removed from the previous member's set, so it is never
				// listed by two members at once.
				if (mRelatingStructuralMember != null)
					mRelatingStructuralMember.mConnectedBy.Remove(this);
				mRelatingStructuralMember = value;
				// The Contains check stops the relationship from being added twice when the same
				// member is assigned again.
				if (value != null && !value.mConnectedBy.Contains(this))
					value.mConnectedBy.Add(this);
			}
		}
		/// <summary>
		/// Keeps the connection's inverse set in step with this property, in the same way as
		/// RelatingStructuralMember.
		/// </summary>
		public IfcStructuralConnection RelatedStructuralConnection
		{
			get { return mRelatedStructuralConnection; }
			set
			{
				if (mRelatedStructuralConnection != null)
					mRelatedStructuralConnection.mConnectsStructuralMembers.Remove(this);
				mRelatedStructuralConnection = value;
				if (value != null && !value.mConnectsStructuralMembers.Contains(this))
					value.mConnectsStructuralMembers.Add(this);
			}
		}
		public IfcBoundaryCondition AppliedCondition { get { return mAppliedCondition; } set { mAppliedCondition = value; } }
		public IfcStructuralConnectionCondition AdditionalConditions { get { return mAdditionalConditions; } set { mAdditionalConditions = value; } }
		public double SupportedLength { get { return mSupportedLength; } set { mSupportedLength = value; } }
		public IfcAxis2Placement3D ConditionCoordinateSystem { get { return mConditionCoordinateSystem; } set { mConditionCoordinateSystem = value; } }

		internal IfcRelConnectsStructuralMember() : base() { }
		/// <summary>
		/// Member and connection are set through the properties, so the duplicated member and
		/// connection also list the duplicated relationship.
		/// </summary>
		internal IfcRelConnectsStructuralMember(DatabaseIfc db, IfcRelConnectsStructuralMember r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingStructuralMember = db.Factory.Duplicate(r.mRelatingStructuralMember, options);
			RelatedStructuralConnection = db.Factory.Duplicate(r.mRelatedStructuralConnection, options);
			// The optional links are duplicated only when present, so null stays null.
			if (r.mAppliedCondition != null)
				mAppliedCondition = db.Factory.Duplicate(r.mAppliedCondition, options);
			if (r.mAdditionalConditions != null)
				mAdditionalConditions = db.Factory.Duplicate(r.mAdditionalConditions, options);
			// The supported length is a plain number and is copied as it is, including NaN for
			// unset.
			mSupportedLength = r.mSupportedLength;
			if (r.mConditionCoordinateSystem != null)
				mConditionCoordinateSystem = db.Factory.Duplicate(r.mConditionCoordinateSystem, options);
		}
		public IfcRelConnectsStructuralMember(IfcStructuralMember member, IfcStructuralConnection connection) : base(member.Database)
		{
			// Both assignments go through the setters and so register the relationship in the
			// member's and the connection's inverse sets.
			RelatingStructuralMember = member;
			RelatedStructuralConnection = connection;
		}
		/// <summary>The relationship of member's start (or end) to connection with the end's attributes: one with eccentricity when the end has an offset.</summary>
		internal static IfcRelConnectsStructuralMember Create(IfcStructuralMember member, IfcStructuralConnection connection, bool isStart, IfcStructuralCurveMember.ExtremityAttributes attributes)
		{
			IfcRelConnectsStructuralMember result;
			// Only the eccentricity decides between the plain relationship and the eccentric
			// subclass. The other end attributes are applied to either one below.
			if (attributes != null && attributes.Eccentricity != null)
			{
				DatabaseIfc db = member.Database;
				// The tuple holds the X, Y and Z offsets, in that order.
				Tuple<double, double, double> e = attributes.Eccentricity;
				// For a point connection, the eccentricity is measured at its vertex. For any
				// other connection the point is null.
				IfcPointOrVertexPoint point = (connection as IfcStructuralPointConnection)?.Vertex;
				IfcConnectionPointEccentricity eccentricity = new IfcConnectionPointEccentricity(point, e.Item1, e.Item2, e.Item3);
				result = new IfcRelConnectsWithEccentricity(member, connection, eccentricity);
			}
			else
				result = new IfcRelConnectsStructuralMember(member, connection);
			// The name records which end of the member this relationship describes.
			result.Name = isStart ? "Start" : "End";
			if (attributes != null)
			{
				// These conditions are assigned directly to the fields and are not duplicated, so
				// the end attributes and the relationship share the same objects.
				result.mAppliedCondition = attributes.BoundaryCondition;
				result.mAdditionalConditions = attributes.StructuralConnectionCondition;
				// A supported length of zero or less leaves the field at NaN, which means it is
				// not given.
				if (attributes.SupportedLength > 0)
					result.mSupportedLength = attributes.SupportedLength;
				// The end's axis becomes the relationship's condition coordinate system. A null
				// axis leaves it unset.
				result.mConditionCoordinateSystem = attributes.Axis;
			}
			return result;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A relationship missing either end writes an empty string instead of a record.
			if (mRelatingStructuralMember == null || mRelatedStructuralConnection == null)
				return "";
			// The order of the appended attributes is member, connection, applied condition,
			// additional conditions, supported length and coordinate system. parse below reads
			// them in the same order.
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingStructuralMember) + "," + ParserSTEP.ObjToLinkString(mRelatedStructuralConnection) + "," + ParserSTEP.ObjToLinkString(mAppliedCondition) + "," +
				ParserSTEP.ObjToLinkString(mAdditionalConditions) + "," + StepText.Length(mSupportedLength) + "," + ParserSTEP.ObjToLinkString(mConditionCoordinateSystem);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Setting the two ends through the properties during parsing rebuilds the inverse sets
			// on the member and the connection.
			RelatingStructuralMember = StepText.ReadLink<IfcStructuralMember>(str, ref pos, len, dictionary);
			RelatedStructuralConnection = StepText.ReadLink<IfcStructuralConnection>(str, ref pos, len, dictionary);
			mAppliedCondition = StepText.ReadLink<IfcBoundaryCondition>(str, ref pos, len, dictionary);
			mAdditionalConditions = StepText.ReadLink<IfcStructuralConnectionCondition>(str, ref pos, len, dictionary);
			// An unset supported length reads back as NaN.
			mSupportedLength = ParserSTEP.StripDouble(str, ref pos, len);
			mConditionCoordinateSystem = StepText.ReadLink<IfcAxis2Placement3D>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcRelConnectsWithEccentricity: IfcRelConnectsStructuralMember's attributes; ConnectionConstraint IfcConnectionGeometry.</summary>
	[Serializable]
	public partial class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
	{
		internal IfcConnectionGeometry mConnectionConstraint = null;
		public IfcConnectionGeometry ConnectionConstraint { get { return mConnectionConstraint; } set { mConnectionConstraint = value; } }
		internal IfcRelConnectsWithEccentricity() : base() { }
		/// <summary>
		/// The connection geometry is duplicated into the target database, as are the member and
		/// the connection in the base constructor.
		/// </summary>
		internal IfcRelConnectsWithEccentricity(DatabaseIfc db, IfcRelConnectsWithEccentricity r, DuplicateOptions options) : base(db, r, options) { mConnectionConstraint = db.Factory.Duplicate(r.mConnectionConstraint, options); }
		public IfcRelConnectsWithEccentricity(IfcStructuralMember member, IfcStructuralConnection connection, IfcConnectionGeometry constraint) : base(member, connection) { mConnectionConstraint = constraint; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// When the base class writes nothing because an end is missing, this class writes
			// nothing either, so the constraint link is never written on its own.
			string str = base.BuildStringSTEP(release);
			return string.IsNullOrEmpty(str) ? "" : str + "," + ParserSTEP.ObjToLinkString(mConnectionConstraint);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The constraint is the last field, after all the inherited attributes have been read.
			mConnectionConstraint = StepText.ReadLink<IfcConnectionGeometry>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcConnectionGeometry: no attributes.</summary>
	[Serializable]
	public abstract partial class IfcConnectionGeometry : BaseClassIfc
	{
		protected IfcConnectionGeometry() : base() { }
		protected IfcConnectionGeometry(DatabaseIfc db) : base(db) { }
		protected IfcConnectionGeometry(DatabaseIfc db, IfcConnectionGeometry g, DuplicateOptions options) : base(db, g) { }
	}
	/// <summary>IfcConnectionPointGeometry: PointOnRelatingElement IfcPointOrVertexPoint; PointOnRelatedElement OPTIONAL IfcPointOrVertexPoint.</summary>
	[Serializable]
	public partial class IfcConnectionPointGeometry : IfcConnectionGeometry
	{
		/// <summary>
		/// The point on the related element is optional and stays null unless it is set or read.
		/// </summary>
		internal IfcPointOrVertexPoint mPointOnRelatingElement = null, mPointOnRelatedElement = null;
		public IfcPointOrVertexPoint PointOnRelatingElement { get { return mPointOnRelatingElement; } set { mPointOnRelatingElement = value; } }
		public IfcPointOrVertexPoint PointOnRelatedElement { get { return mPointOnRelatedElement; } set { mPointOnRelatedElement = value; } }
		internal IfcConnectionPointGeometry() : base() { }
		internal IfcConnectionPointGeometry(DatabaseIfc db, IfcConnectionPointGeometry g, DuplicateOptions options) : base(db, g, options)
		{
			mPointOnRelatingElement = db.Factory.Duplicate(g.mPointOnRelatingElement, options);
			mPointOnRelatedElement = db.Factory.Duplicate(g.mPointOnRelatedElement, options);
		}
		/// <summary>
		/// The geometry is created in the point's database, and only the point on the relating
		/// element is set.
		/// </summary>
		public IfcConnectionPointGeometry(IfcPointOrVertexPoint point) : base(point.Database) { mPointOnRelatingElement = point; }
		protected IfcConnectionPointGeometry(DatabaseIfc db, IfcPointOrVertexPoint point) : base(db) { mPointOnRelatingElement = point; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mPointOnRelatingElement) + "," + ParserSTEP.ObjToLinkString(mPointOnRelatedElement); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPointOnRelatingElement = StepText.ReadLink<IfcPointOrVertexPoint>(str, ref pos, len, dictionary);
			mPointOnRelatedElement = StepText.ReadLink<IfcPointOrVertexPoint>(str, ref pos, len, dictionary);
		}
	}
	/// <summary>IfcConnectionPointEccentricity: IfcConnectionPointGeometry's attributes; EccentricityInX, Y, Z OPTIONAL IfcLengthMeasure.</summary>
	[Serializable]
	public partial class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
	{
		/// <summary>
		/// NaN marks an offset that is not given. StepText.Length writes each of them.
		/// </summary>
		internal double mEccentricityInX = double.NaN, mEccentricityInY = double.NaN, mEccentricityInZ = double.NaN;
		public double EccentricityInX { get { return mEccentricityInX; } set { mEccentricityInX = value; } }
		public double EccentricityInY { get { return mEccentricityInY; } set { mEccentricityInY = value; } }
		public double EccentricityInZ { get { return mEccentricityInZ; } set { mEccentricityInZ = value; } }
		/// <summary>The eccentricities as a vector (unset ones 0; Vector3d.Unset when none is set).</summary>
		public Vector3d OffsetVector
		{
			get
			{
				// Only when all three offsets are unset is the result Vector3d.Unset.
				if (double.IsNaN(mEccentricityInX) && double.IsNaN(mEccentricityInY) && double.IsNaN(mEccentricityInZ))
					return Vector3d.Unset;
				// Unset components count as 0. Offsets of (NaN, 0.2, NaN) give the vector (0, 0.2,
				// 0).
				return new Vector3d(double.IsNaN(mEccentricityInX) ? 0 : mEccentricityInX, double.IsNaN(mEccentricityInY) ? 0 : mEccentricityInY, double.IsNaN(mEccentricityInZ) ? 0 : mEccentricityInZ);
			}
		}
		internal IfcConnectionPointEccentricity() : base() { }
		internal IfcConnectionPointEccentricity(DatabaseIfc db, IfcConnectionPointEccentricity e, DuplicateOptions options) : base(db, e, options)
		{
			mEccentricityInX = e.mEccentricityInX;
			mEccentricityInY = e.mEccentricityInY;
			mEccentricityInZ = e.mEccentricityInZ;
		}
		/// <summary>
		/// The geometry is created in the database of the given point, so a point is needed here.
		/// </summary>
		public IfcConnectionPointEccentricity(IfcPointOrVertexPoint point, double x, double y, double z) : base(point.Database, point)
		{
			mEccentricityInX = x;
			mEccentricityInY = y;
			mEccentricityInZ = z;
		}
		/// <summary>
		/// The three offsets follow the two point links written by the base class, in the order X,
		/// Y, Z.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Length(mEccentricityInX) + "," + StepText.Length(mEccentricityInY) + "," + StepText.Length(mEccentricityInZ); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mEccentricityInX = ParserSTEP.StripDouble(str, ref pos, len);
			mEccentricityInY = ParserSTEP.StripDouble(str, ref pos, len);
			mEccentricityInZ = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcRelConnectsStructuralActivity: IfcRelationship's attributes; RelatingElement IfcStructuralActivityAssignmentSelect (IfcStructuralItem or IfcElement); RelatedStructuralActivity IfcStructuralActivity.</summary>
	[Serializable]
	public partial class IfcRelConnectsStructuralActivity : IfcRelConnects
	{
		/// <summary>
		/// Typed as IfcProduct so that either a structural item or a building element can carry the
		/// activity.
		/// </summary>
		internal IfcProduct mRelatingElement = null;
		internal IfcStructuralActivity mRelatedStructuralActivity = null;
		public IfcProduct RelatingElement { get { return mRelatingElement; } }
		public IfcStructuralActivity RelatedStructuralActivity { get { return mRelatedStructuralActivity; } }
		internal IfcRelConnectsStructuralActivity() : base() { }
		internal IfcRelConnectsStructuralActivity(DatabaseIfc db, IfcRelConnectsStructuralActivity r, DuplicateOptions options) : base(db, r, options)
		{
			// Both ends are duplicated into the target database before being linked, so the
			// inverse links point at the duplicates.
			connect(db.Factory.Duplicate(r.mRelatingElement, options), db.Factory.Duplicate(r.mRelatedStructuralActivity, options));
		}
		public IfcRelConnectsStructuralActivity(IfcProduct element, IfcStructuralActivity activity) : base(activity.Database) { connect(element, activity); }
		/// <summary>
		/// Used by every constructor and by parse, so the inverse links are set whichever way the
		/// relationship is made.
		/// </summary>
		private void connect(IfcProduct element, IfcStructuralActivity activity)
		{
			mRelatingElement = element;
			mRelatedStructuralActivity = activity;
			// Only structural items keep an inverse set. An IfcElement at the relating end gets no
			// back reference.
			if (element is IfcStructuralItem item)
				item.mAssignedStructuralActivity.Add(this);
			// Each activity keeps one back reference, so connecting it again replaces the earlier
			// relationship in that field.
			if (activity != null)
				activity.mAssignedToStructuralItem = this;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A relationship missing either end writes nothing.
			if (mRelatingElement == null || mRelatedStructuralActivity == null)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingElement) + "," + ParserSTEP.ObjToLinkString(mRelatedStructuralActivity);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The relating end is read before the activity, in the order in which BuildStringSTEP
			// writes them.
			IfcProduct element = StepText.ReadLink<IfcProduct>(str, ref pos, len, dictionary);
			connect(element, StepText.ReadLink<IfcStructuralActivity>(str, ref pos, len, dictionary));
		}
	}

	/// <summary>IfcStructuralLoad: Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcStructuralLoad : BaseClassIfc, NamedObjectIfc
	{
		internal string mName = "";
		/// <summary>
		/// Null becomes an empty string, so Name is never null.
		/// </summary>
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		protected IfcStructuralLoad() : base() { }
		protected IfcStructuralLoad(DatabaseIfc db) : base(db) { }
		protected IfcStructuralLoad(DatabaseIfc db, IfcStructuralLoad l, DuplicateOptions options) : base(db, l) { mName = l.mName; }
		/// <summary>
		/// Every load record starts with the optional name. Subclasses append their components
		/// after it.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mName); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { mName = StepText.ReadString(str, ref pos, len); }
	}
	/// <summary>IfcStructuralLoadOrResult (IFC4): IfcStructuralLoad's attributes.</summary>
	[Serializable]
	public abstract partial class IfcStructuralLoadOrResult : IfcStructuralLoad
	{
		protected IfcStructuralLoadOrResult() : base() { }
		protected IfcStructuralLoadOrResult(DatabaseIfc db) : base(db) { }
		protected IfcStructuralLoadOrResult(DatabaseIfc db, IfcStructuralLoadOrResult l, DuplicateOptions options) : base(db, l, options) { }
	}
	/// <summary>IfcStructuralLoadStatic: IfcStructuralLoad's attributes.</summary>
	[Serializable]
	public abstract partial class IfcStructuralLoadStatic : IfcStructuralLoadOrResult
	{
		protected IfcStructuralLoadStatic() : base() { }
		protected IfcStructuralLoadStatic(DatabaseIfc db) : base(db) { }
		protected IfcStructuralLoadStatic(DatabaseIfc db, IfcStructuralLoadStatic l, DuplicateOptions options) : base(db, l, options) { }
		/// <summary>
		/// Writes the values comma-separated, each through StepText.Length; subclasses rely on this
		/// for their components.
		/// </summary>
		protected static string values(params double[] values) { return string.Join(",", values.Select(x => StepText.Length(x))); }
		/// <summary>
		/// Turns an unset NaN component into 0 for the vector properties, so a partly set load
		/// still gives a usable vector.
		/// </summary>
		protected static double orZero(double d) { return double.IsNaN(d) ? 0 : d; }
	}

	/// <summary>IfcStructuralLoadSingleForce: Name; ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ OPTIONAL.</summary>
	[Serializable]
	public partial class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
	{
		/// <summary>
		/// Each component starts as NaN, which means it is not given.
		/// </summary>
		public double ForceX { get; set; } = double.NaN;
		public double ForceY { get; set; } = double.NaN;
		public double ForceZ { get; set; } = double.NaN;
		public double MomentX { get; set; } = double.NaN;
		public double MomentY { get; set; } = double.NaN;
		public double MomentZ { get; set; } = double.NaN;
		/// <summary>
		/// The getter turns unset components into 0. The setter writes all three components, so
		/// setting a zero vector stores zeros rather than leaving them unset.
		/// </summary>
		public Vector3d Force { get { return new Vector3d(orZero(ForceX), orZero(ForceY), orZero(ForceZ)); } set { ForceX = value.X; ForceY = value.Y; ForceZ = value.Z; } }
		public Vector3d Moment { get { return new Vector3d(orZero(MomentX), orZero(MomentY), orZero(MomentZ)); } set { MomentX = value.X; MomentY = value.Y; MomentZ = value.Z; } }
		internal IfcStructuralLoadSingleForce() : base() { }
		internal IfcStructuralLoadSingleForce(DatabaseIfc db, IfcStructuralLoadSingleForce l, DuplicateOptions options) : base(db, l, options)
		{
			ForceX = l.ForceX; ForceY = l.ForceY; ForceZ = l.ForceZ; MomentX = l.MomentX; MomentY = l.MomentY; MomentZ = l.MomentZ;
		}
		public IfcStructuralLoadSingleForce(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Writes the forces and then the moments, each in X, Y, Z order, after the name. parse
		/// reads them in the same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + values(ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Each component is read in turn from the field after the name.
			ForceX = ParserSTEP.StripDouble(str, ref pos, len); ForceY = ParserSTEP.StripDouble(str, ref pos, len); ForceZ = ParserSTEP.StripDouble(str, ref pos, len);
			MomentX = ParserSTEP.StripDouble(str, ref pos, len); MomentY = ParserSTEP.StripDouble(str, ref pos, len); MomentZ = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>IfcStructuralLoadLinearForce: Name; LinearForceX, Y, Z, LinearMomentX, Y, Z OPTIONAL.</summary>
	[Serializable]
	public partial class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
	{
		public double LinearForceX { get; set; } = double.NaN;
		public double LinearForceY { get; set; } = double.NaN;
		public double LinearForceZ { get; set; } = double.NaN;
		public double LinearMomentX { get; set; } = double.NaN;
		public double LinearMomentY { get; set; } = double.NaN;
		public double LinearMomentZ { get; set; } = double.NaN;
		/// <summary>
		/// As with the single force, the getter reads unset as 0 and the setter fills every
		/// component.
		/// </summary>
		public Vector3d LinearForce { get { return new Vector3d(orZero(LinearForceX), orZero(LinearForceY), orZero(LinearForceZ)); } set { LinearForceX = value.X; LinearForceY = value.Y; LinearForceZ = value.Z; } }
		public Vector3d LinearMoment { get { return new Vector3d(orZero(LinearMomentX), orZero(LinearMomentY), orZero(LinearMomentZ)); } set { LinearMomentX = value.X; LinearMomentY = value.Y; LinearMomentZ = value.Z; } }
		internal IfcStructuralLoadLinearForce() : base() { }
		internal IfcStructuralLoadLinearForce(DatabaseIfc db, IfcStructuralLoadLinearForce l, DuplicateOptions options) : base(db, l, options)
		{
			LinearForceX = l.LinearForceX; LinearForceY = l.LinearForceY; LinearForceZ = l.LinearForceZ; LinearMomentX = l.LinearMomentX; LinearMomentY = l.LinearMomentY; LinearMomentZ = l.LinearMomentZ;
		}
		public IfcStructuralLoadLinearForce(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Six values follow the name: the three linear forces, then the three linear moments.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + values(LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			LinearForceX = ParserSTEP.StripDouble(str, ref pos, len); LinearForceY = ParserSTEP.StripDouble(str, ref pos, len); LinearForceZ = ParserSTEP.StripDouble(str, ref pos, len);
			LinearMomentX = ParserSTEP.StripDouble(str, ref pos, len); LinearMomentY = ParserSTEP.StripDouble(str, ref pos, len); LinearMomentZ = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>IfcStructuralLoadPlanarForce: Name; PlanarForceX, Y, Z OPTIONAL.</summary>
	[Serializable]
	public partial class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
	{
		public double PlanarForceX { get; set; } = double.NaN;
		public double PlanarForceY { get; set; } = double.NaN;
		public double PlanarForceZ { get; set; } = double.NaN;
		/// <summary>
		/// Only three force components; a planar load has no moments.
		/// </summary>
		public Vector3d PlanarForce { get { return new Vector3d(orZero(PlanarForceX), orZero(PlanarForceY), orZero(PlanarForceZ)); } set { PlanarForceX = value.X; PlanarForceY = value.Y; PlanarForceZ = value.Z; } }
		internal IfcStructuralLoadPlanarForce() : base() { }
		internal IfcStructuralLoadPlanarForce(DatabaseIfc db, IfcStructuralLoadPlanarForce l, DuplicateOptions options) : base(db, l, options) { PlanarForceX = l.PlanarForceX; PlanarForceY = l.PlanarForceY; PlanarForceZ = l.PlanarForceZ; }
		public IfcStructuralLoadPlanarForce(DatabaseIfc db) : base(db) { }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + values(PlanarForceX, PlanarForceY, PlanarForceZ); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			PlanarForceX = ParserSTEP.StripDouble(str, ref pos, len); PlanarForceY = ParserSTEP.StripDouble(str, ref pos, len); PlanarForceZ = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>IfcStructuralLoadSingleDisplacement: Name; DisplacementX, Y, Z, RotationalDisplacementRX, RY, RZ OPTIONAL.</summary>
	[Serializable]
	public partial class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
	{
		public double DisplacementX { get; set; } = double.NaN;
		public double DisplacementY { get; set; } = double.NaN;
		public double DisplacementZ { get; set; } = double.NaN;
		public double RotationalDisplacementRX { get; set; } = double.NaN;
		public double RotationalDisplacementRY { get; set; } = double.NaN;
		public double RotationalDisplacementRZ { get; set; } = double.NaN;
		/// <summary>
		/// Unset displacements read as 0. The setter writes all three components, so none of them
		/// stays unset.
		/// </summary>
		public Vector3d Displacement { get { return new Vector3d(orZero(DisplacementX), orZero(DisplacementY), orZero(DisplacementZ)); } set { DisplacementX = value.X; DisplacementY = value.Y; DisplacementZ = value.Z; } }
		public Vector3d RotationalDisplacement { get { return new Vector3d(orZero(RotationalDisplacementRX), orZero(RotationalDisplacementRY), orZero(RotationalDisplacementRZ)); } set { RotationalDisplacementRX = value.X; RotationalDisplacementRY = value.Y; RotationalDisplacementRZ = value.Z; } }
		internal IfcStructuralLoadSingleDisplacement() : base() { }
		internal IfcStructuralLoadSingleDisplacement(DatabaseIfc db, IfcStructuralLoadSingleDisplacement l, DuplicateOptions options) : base(db, l, options)
		{
			DisplacementX = l.DisplacementX; DisplacementY = l.DisplacementY; DisplacementZ = l.DisplacementZ;
			RotationalDisplacementRX = l.RotationalDisplacementRX; RotationalDisplacementRY = l.RotationalDisplacementRY; RotationalDisplacementRZ = l.RotationalDisplacementRZ;
		}
		public IfcStructuralLoadSingleDisplacement(DatabaseIfc db) : base(db) { }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + values(DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			DisplacementX = ParserSTEP.StripDouble(str, ref pos, len); DisplacementY = ParserSTEP.StripDouble(str, ref pos, len); DisplacementZ = ParserSTEP.StripDouble(str, ref pos, len);
			RotationalDisplacementRX = ParserSTEP.StripDouble(str, ref pos, len); RotationalDisplacementRY = ParserSTEP.StripDouble(str, ref pos, len); RotationalDisplacementRZ = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>IfcStructuralLoadTemperature: Name; DeltaTConstant, DeltaTY, DeltaTZ OPTIONAL IfcThermodynamicTemperatureMeasure.</summary>
	[Serializable]
	public partial class IfcStructuralLoadTemperature : IfcStructuralLoadStatic
	{
		/// <summary>
		/// NaN means not given. No vector property combines these three values.
		/// </summary>
		public double DeltaT_Constant { get; set; } = double.NaN;
		public double DeltaT_Y { get; set; } = double.NaN;
		public double DeltaT_Z { get; set; } = double.NaN;
		internal IfcStructuralLoadTemperature() : base() { }
		internal IfcStructuralLoadTemperature(DatabaseIfc db, IfcStructuralLoadTemperature l, DuplicateOptions options) : base(db, l, options) { DeltaT_Constant = l.DeltaT_Constant; DeltaT_Y = l.DeltaT_Y; DeltaT_Z = l.DeltaT_Z; }
		public IfcStructuralLoadTemperature(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Sets all three temperature values at once. Pass NaN for any of them that should stay
		/// unset.
		/// </summary>
		public IfcStructuralLoadTemperature(DatabaseIfc db, double constant, double y, double z) : base(db) { DeltaT_Constant = constant; DeltaT_Y = y; DeltaT_Z = z; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + values(DeltaT_Constant, DeltaT_Y, DeltaT_Z); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			DeltaT_Constant = ParserSTEP.StripDouble(str, ref pos, len); DeltaT_Y = ParserSTEP.StripDouble(str, ref pos, len); DeltaT_Z = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcStructuralLoadConfiguration (IFC4): Name; Values LIST of IfcStructuralLoadOrResult; Locations OPTIONAL LIST of LIST [1:2] of IfcLengthMeasure.</summary>
	[Serializable]
	public partial class IfcStructuralLoadConfiguration : IfcStructuralLoad
	{
		/// <summary>
		/// Each value matches the location list at the same index.
		/// </summary>
		internal LIST<IfcStructuralLoadOrResult> mValues = new LIST<IfcStructuralLoadOrResult>();
		/// <summary>
		/// Each location is an array of one or two lengths along or across the member.
		/// </summary>
		internal List<double[]> mLocations = new List<double[]>();
		public LIST<IfcStructuralLoadOrResult> Values { get { return mValues; } }
		public List<double[]> Locations { get { return mLocations; } }
		internal IfcStructuralLoadConfiguration() : base() { }
		internal IfcStructuralLoadConfiguration(DatabaseIfc db, IfcStructuralLoadConfiguration c, DuplicateOptions options) : base(db, c, options)
		{
			// The values are duplicated into the target database through the factory.
			mValues.AddRange(c.mValues.Select(x => db.Factory.Duplicate(x, options)));
			// Each location array is cloned, so editing the copy's locations does not change the
			// source.
			mLocations.AddRange(c.mLocations.Select(x => (double[])x.Clone()));
		}
		/// <summary>One load at position along the member.</summary>
		public IfcStructuralLoadConfiguration(IfcStructuralLoadOrResult load, double position) : base(load.Database)
		{
			// Each position is stored as a one-element array, which keeps Values and Locations the
			// same length.
			mValues.Add(load);
			mLocations.Add(new double[] { position });
		}
		/// <summary>Two loads at two positions (a varying load between them).</summary>
		public IfcStructuralLoadConfiguration(IfcStructuralLoadOrResult load1, double position1, IfcStructuralLoadOrResult load2, double position2) : base(load1.Database)
		{
			// Two loads, each with its own position, in the order given.
			mValues.Add(load1);
			mLocations.Add(new double[] { position1 });
			mValues.Add(load2);
			mLocations.Add(new double[] { position2 });
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The entity only exists from IFC4 on. An earlier release, or a configuration with no
			// values, writes an empty string.
			if (release < ReleaseVersion.IFC4 || mValues.Count == 0)
				return "";
			// With no locations the attribute is "$". Otherwise each array is written through
			// StepText.Doubles inside one outer pair of parentheses.
			return base.BuildStringSTEP(release) + "," + StepText.Links(mValues) + "," + (mLocations.Count == 0 ? "$" : "(" + string.Join(",", mLocations.Select(x => StepText.Doubles(x))) + ")");
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mValues.AddRange(StepText.ReadLinks<IfcStructuralLoadOrResult>(str, ref pos, len, dictionary));
			// The locations field is read as raw text and parsed by hand, because it is a list of
			// lists.
			string field = ParserSTEP.StripField(str, ref pos, len).Trim();
			// Only a parenthesized list is parsed. "$" or any other text leaves Locations empty.
			if (field.StartsWith("(") && field.EndsWith(")"))
			{
				// The outer parentheses are removed first. For "((0.),(5.))" the inner text
				// "(0.),(5.)" is split into fields, and each field becomes one array of doubles.
				foreach (string location in ParserSTEP.SplitLineFields(field.Substring(1, field.Length - 2)))
					mLocations.Add(ParserSTEP.SplitListDoubles(location).ToArray());
			}
		}
	}

	/// <summary>IfcStructuralActivity: IfcProduct's attributes; AppliedLoad IfcStructuralLoad; GlobalOrLocal IfcGlobalOrLocalEnum.</summary>
	[Serializable]
	public abstract partial class IfcStructuralActivity : IfcProduct
	{
		/// <summary>
		/// The load this activity applies. The duplicate constructor copies it through the factory.
		/// </summary>
		internal IfcStructuralLoad mAppliedLoad = null;
		internal IfcGlobalOrLocalEnum mGlobalOrLocal = IfcGlobalOrLocalEnum.GLOBAL_COORDS;
		/// <summary>
		/// Back reference set by IfcRelConnectsStructuralActivity.connect. Each activity holds at
		/// most one.
		/// </summary>
		internal IfcRelConnectsStructuralActivity mAssignedToStructuralItem = null;
		public IfcStructuralLoad AppliedLoad { get { return mAppliedLoad; } set { mAppliedLoad = value; } }
		public IfcGlobalOrLocalEnum GlobalOrLocal { get { return mGlobalOrLocal; } set { mGlobalOrLocal = value; } }
		public IfcRelConnectsStructuralActivity AssignedToStructuralItem { get { return mAssignedToStructuralItem; } }

		protected IfcStructuralActivity() : base() { }
		protected IfcStructuralActivity(DatabaseIfc db, IfcStructuralActivity a, DuplicateOptions options) : base(db, a, options)
		{
			mAppliedLoad = db.Factory.Duplicate(a.mAppliedLoad, options);
			mGlobalOrLocal = a.mGlobalOrLocal;
		}
		/// <summary>The activity of load on item in load group (its placement and representation those of item).</summary>
		protected IfcStructuralActivity(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global) : base(group.Database)
		{
			// The load is stored as given and is not duplicated.
			mAppliedLoad = load;
			// true chooses global coordinates and false chooses the item's local coordinates.
			mGlobalOrLocal = global ? IfcGlobalOrLocalEnum.GLOBAL_COORDS : IfcGlobalOrLocalEnum.LOCAL_COORDS;
			// Adds the activity to the load group, so the group lists it among its related
			// objects.
			group.AddRelated(this);
			if (item != null)
			{
				// The activity uses the same placement and representation objects as the item, not
				// copies of them.
				ObjectPlacement = item.ObjectPlacement;
				Representation = item.Representation;
				// Creating the relationship links item and activity in both directions through its
				// connect method, so the result needs no variable.
				new IfcRelConnectsStructuralActivity(item, this);
			}
		}
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mAppliedLoad) + "," + StepText.Enum(mGlobalOrLocal); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mAppliedLoad = StepText.ReadLink<IfcStructuralLoad>(str, ref pos, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mGlobalOrLocal);
		}
	}

	/// <summary>IfcStructuralAction: IfcStructuralActivity's attributes; DestabilizingLoad OPTIONAL IfcBoolean (mandatory, and followed by CausedBy OPTIONAL, before IFC4).</summary>
	[Serializable]
	public abstract partial class IfcStructuralAction : IfcStructuralActivity
	{
		/// <summary>
		/// UNKNOWN means the optional attribute is not given. It is written as "$" from IFC4 on.
		/// </summary>
		internal IfcLogicalEnum mDestabilizingLoad = IfcLogicalEnum.UNKNOWN;
		/// <summary>
		/// The getter is true only for TRUE, so UNKNOWN reads as false. Any assignment replaces
		/// UNKNOWN with TRUE or FALSE.
		/// </summary>
		public bool DestabilizingLoad { get { return mDestabilizingLoad == IfcLogicalEnum.TRUE; } set { mDestabilizingLoad = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; } }
		protected IfcStructuralAction() : base() { }
		protected IfcStructuralAction(DatabaseIfc db, IfcStructuralAction a, DuplicateOptions options) : base(db, a, options) { mDestabilizingLoad = a.mDestabilizingLoad; }
		protected IfcStructuralAction(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global) : base(group, item, load, global) { }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the flag is mandatory, so UNKNOWN is written as false, and "$" fills the
			// following CausedBy field.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + "," + ParserSTEP.BoolToString(mDestabilizingLoad == IfcLogicalEnum.TRUE) + ",$";
			// From IFC4 on, UNKNOWN is written as "$" and TRUE or FALSE as a logical value.
			return base.BuildStringSTEP(release) + "," + (mDestabilizingLoad == IfcLogicalEnum.UNKNOWN ? "$" : ParserIfc.LogicalToString(mDestabilizingLoad));
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDestabilizingLoad = ParserIfc.StripLogical(str, ref pos, len);
			// Before IFC4 the extra CausedBy field is skipped, so that the subclasses' fields
			// start at the right place.
			if (release < ReleaseVersion.IFC4)
				ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcStructuralPointAction: IfcStructuralAction's attributes.</summary>
	[Serializable]
	public partial class IfcStructuralPointAction : IfcStructuralAction
	{
		internal IfcStructuralPointAction() : base() { }
		internal IfcStructuralPointAction(DatabaseIfc db, IfcStructuralPointAction a, DuplicateOptions options) : base(db, a, options) { }
		/// <summary>
		/// This overload takes a point connection and a single force. The other overload accepts
		/// any item and any load.
		/// </summary>
		public IfcStructuralPointAction(IfcStructuralLoadGroup group, IfcStructuralPointConnection point, IfcStructuralLoadSingleForce load, bool global) : base(group, point, load, global) { }
		public IfcStructuralPointAction(IfcStructuralLoadGroup group, IfcStructuralItem item, IfcStructuralLoad load, bool global) : base(group, item, load, global) { }
	}

	/// <summary>IfcStructuralCurveAction (IFC4): IfcStructuralAction's attributes; ProjectedOrTrue OPTIONAL IfcProjectedOrTrueLengthEnum; PredefinedType IfcStructuralCurveActivityTypeEnum.
	/// Before IFC4 a linear action is written as IfcStructuralLinearAction and a constant one as IfcStructuralLinearAction too.</summary>
	[Serializable]
	public partial class IfcStructuralCurveAction : IfcStructuralAction
	{
		internal IfcProjectedOrTrueLengthEnum mProjectedOrTrue = IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
		internal IfcStructuralCurveActivityTypeEnum mPredefinedType = IfcStructuralCurveActivityTypeEnum.NOTDEFINED;
		public IfcProjectedOrTrueLengthEnum ProjectedOrTrue { get { return mProjectedOrTrue; } set { mProjectedOrTrue = value; } }
		public IfcStructuralCurveActivityTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		/// <summary>
		/// The record name depends on the database's release, while BuildStringSTEP uses its
		/// release argument. Both refer to the older record before IFC4.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IFCSTRUCTURALLINEARACTION" : base.StepClassName; } }
		internal IfcStructuralCurveAction() : base() { }
		internal IfcStructuralCurveAction(DatabaseIfc db, IfcStructuralCurveAction a, DuplicateOptions options) : base(db, a, options) { mProjectedOrTrue = a.mProjectedOrTrue; mPredefinedType = a.mPredefinedType; }
		/// <summary>The action of load on member in load group, in global or local axes, on the projected or true length.</summary>
		public IfcStructuralCurveAction(IfcStructuralLoadGroup group, IfcStructuralMember member, IfcStructuralLoad load, bool global, bool projected, IfcStructuralCurveActivityTypeEnum type) : base(group, member, load, global)
		{
			// true chooses the projected length, false the true length.
			mProjectedOrTrue = projected ? IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH : IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
			mPredefinedType = type;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 only ProjectedOrTrue follows the inherited attributes. From IFC4 on
			// PredefinedType follows it.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + "," + StepText.Enum(mProjectedOrTrue);
			return base.BuildStringSTEP(release) + "," + StepText.Enum(mProjectedOrTrue) + "," + StepText.Enum(mPredefinedType);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// ProjectedOrTrue is always read. PredefinedType is read only for IFC4 or later,
			// matching what BuildStringSTEP writes.
			StepText.ReadEnum(str, ref pos, len, ref mProjectedOrTrue);
			if (release >= ReleaseVersion.IFC4)
				StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcStructuralLinearAction: IfcStructuralCurveAction's attributes (PredefinedType LINEAR).</summary>
	[Serializable]
	public partial class IfcStructuralLinearAction : IfcStructuralCurveAction
	{
		/// <summary>
		/// The record name is fixed for every release, unlike the release-dependent name of the
		/// parent class.
		/// </summary>
		public override string StepClassName { get { return "IFCSTRUCTURALLINEARACTION"; } }
		internal IfcStructuralLinearAction() : base() { }
		internal IfcStructuralLinearAction(DatabaseIfc db, IfcStructuralLinearAction a, DuplicateOptions options) : base(db, a, options) { }
		/// <summary>
		/// Always passes the type LINEAR to the curve action constructor.
		/// </summary>
		public IfcStructuralLinearAction(IfcStructuralLoadGroup group, IfcStructuralMember member, IfcStructuralLoad load, bool global, bool projected) : base(group, member, load, global, projected, IfcStructuralCurveActivityTypeEnum.LINEAR) { }
	}

	/// <summary>IfcStructuralSurfaceAction (IFC4): IfcStructuralAction's attributes; ProjectedOrTrue OPTIONAL; PredefinedType IfcStructuralSurfaceActivityTypeEnum.
	/// Before IFC4 written as IfcStructuralPlanarAction (ProjectedOrTrue only).</summary>
	[Serializable]
	public partial class IfcStructuralSurfaceAction : IfcStructuralAction
	{
		internal IfcProjectedOrTrueLengthEnum mProjectedOrTrue = IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
		/// <summary>
		/// Defaults to CONST. AddLoad also passes CONST for every surface action it creates.
		/// </summary>
		internal IfcStructuralSurfaceActivityTypeEnum mPredefinedType = IfcStructuralSurfaceActivityTypeEnum.CONST;
		/// <summary>
		/// The name depends on the database's release. Before IFC4 it is the older planar action
		/// record.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IFCSTRUCTURALPLANARACTION" : base.StepClassName; } }
		internal IfcStructuralSurfaceAction() : base() { }
		internal IfcStructuralSurfaceAction(DatabaseIfc db, IfcStructuralSurfaceAction a, DuplicateOptions options) : base(db, a, options) { mProjectedOrTrue = a.mProjectedOrTrue; mPredefinedType = a.mPredefinedType; }
		/// <summary>
		/// Accepts only surface members, so a surface action is always tied to a surface member.
		/// </summary>
		public IfcStructuralSurfaceAction(IfcStructuralLoadGroup group, IfcStructuralSurfaceMember member, IfcStructuralLoad load, bool global, bool projected, IfcStructuralSurfaceActivityTypeEnum type) : base(group, member, load, global)
		{
			mProjectedOrTrue = projected ? IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH : IfcProjectedOrTrueLengthEnum.TRUE_LENGTH;
			mPredefinedType = type;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The release test matches the one in parse below, so both sides agree on whether
			// PredefinedType is present.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + "," + StepText.Enum(mProjectedOrTrue);
			return base.BuildStringSTEP(release) + "," + StepText.Enum(mProjectedOrTrue) + "," + StepText.Enum(mPredefinedType);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mProjectedOrTrue);
			if (release >= ReleaseVersion.IFC4)
				StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcStructuralLoadGroup: IfcGroup's attributes; PredefinedType IfcLoadGroupTypeEnum; ActionType IfcActionTypeEnum; ActionSource IfcActionSourceTypeEnum;
	/// Coefficient OPTIONAL IfcRatioMeasure; Purpose OPTIONAL IfcLabel.</summary>
	[Serializable]
	public partial class IfcStructuralLoadGroup : IfcGroup, IStructObj
	{
		internal IfcLoadGroupTypeEnum mPredefinedType = IfcLoadGroupTypeEnum.LOAD_GROUP;
		internal IfcActionTypeEnum mActionType = IfcActionTypeEnum.NOTDEFINED;
		internal IfcActionSourceTypeEnum mActionSource = IfcActionSourceTypeEnum.NOTDEFINED;
		internal double mCoefficient = double.NaN;
		internal string mPurpose = "";
		/// <summary>
		/// Inverse set of the analysis models that use this group. Nothing in this class adds to
		/// it.
		/// </summary>
		internal SET<IfcStructuralAnalysisModel> mLoadGroupFor = new SET<IfcStructuralAnalysisModel>();
		/// <summary>
		/// The number of this group in the structure model, copied by the duplicate constructor.
		/// </summary>
		internal int mID = 0;
		public IfcLoadGroupTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public IfcActionTypeEnum ActionType { get { return mActionType; } set { mActionType = value; } }
		public IfcActionSourceTypeEnum ActionSource { get { return mActionSource; } set { mActionSource = value; } }
		public double Coefficient { get { return mCoefficient; } set { mCoefficient = value; } }
		public string Purpose { get { return mPurpose; } set { mPurpose = value ?? ""; } }
		public SET<IfcStructuralAnalysisModel> LoadGroupFor { get { return mLoadGroupFor; } }
		/// <summary>The number of this group in the structure model.</summary>
		public int ID { get { return mID; } set { mID = value; } }
		/// <summary>
		/// An auto-property. It is not written to STEP or to serialization data.
		/// </summary>
		public bool Dummy { get; set; }

		internal IfcStructuralLoadGroup() : base() { }
		internal IfcStructuralLoadGroup(DatabaseIfc db, IfcStructuralLoadGroup g, DuplicateOptions options) : base(db, g, options)
		{
			mPredefinedType = g.mPredefinedType; mActionType = g.mActionType; mActionSource = g.mActionSource; mCoefficient = g.mCoefficient; mPurpose = g.mPurpose; mID = g.mID;
		}
		/// <summary>A load group named name of model.</summary>
		public IfcStructuralLoadGroup(IfcStructuralAnalysisModel model, string name, IfcLoadGroupTypeEnum type) : base(model.Database, name)
		{
			mPredefinedType = type;
			// Registers the group with the model once its type is set.
			model.addLoadGroup(this);
		}

		/// <summary>Adds an action of load on each of items (point, curve and surface actions by the item's kind; constant curve actions).</summary>
		public List<IfcStructuralActivity> AddLoad(string name, IEnumerable<IfcStructuralItem> items, IfcStructuralLoad load, bool global, bool projected, List<int> genData)
		{
			// Uses CONST as the curve action type.
			return AddLoad(name, items, load, global, projected, IfcStructuralCurveActivityTypeEnum.CONST, genData);
		}
		/// <summary>Adds an action of load on each of items; curve actions of type.</summary>
		public List<IfcStructuralActivity> AddLoad(string name, IEnumerable<IfcStructuralItem> items, IfcStructuralLoad load, bool global, bool projected, IfcStructuralCurveActivityTypeEnum type, List<int> genData)
		{
			List<IfcStructuralActivity> result = new List<IfcStructuralActivity>();
			// A null items sequence gives an empty result and creates nothing.
			foreach (IfcStructuralItem item in items ?? Enumerable.Empty<IfcStructuralItem>())
			{
				IfcStructuralActivity activity;
				// Surface members must be tested before the general member case because they are
				// members too. Reordering these tests would give surfaces curve actions.
				if (item is IfcStructuralSurfaceMember surface)
					activity = new IfcStructuralSurfaceAction(this, surface, load, global, projected, IfcStructuralSurfaceActivityTypeEnum.CONST);
				else if (item is IfcStructuralMember member)
					activity = new IfcStructuralCurveAction(this, member, load, global, projected, type);
				else
					activity = new IfcStructuralPointAction(this, item, load, global);
				// Every activity created in one call gets the same name.
				activity.Name = name;
				// genData receives one step id per activity, in the order of items, when a list is
				// given.
				genData?.Add(activity.StepId);
				result.Add(activity);
			}
			return result;
		}

		/// <summary>
		/// Both deleteObj overloads return false without touching the Rhino document.
		/// </summary>
		public bool deleteObj(RhinoDoc doc) { return false; }
		public bool deleteObj(RhinoDoc doc, bool removeHigher) { return false; }
		public void Dispose() { Dispose(false); }
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Only three values are written, as for structural items: the GlobalId, the Name and
			// the group's number.
			info.AddValue("GlobalId", GlobalId);
			info.AddValue("Name", Name);
			info.AddValue("ID", mID);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The five appended attributes are written in schema order. parse reads them back in
			// that same order.
			return base.BuildStringSTEP(release) + "," + StepText.Enum(mPredefinedType) + "," + StepText.Enum(mActionType) + "," + StepText.Enum(mActionSource) + "," + StepText.Length(mCoefficient) + "," + StepText.Opt(mPurpose);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The enumerations are read into their fields by reference, in the order in which they
			// were written.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
			StepText.ReadEnum(str, ref pos, len, ref mActionType);
			StepText.ReadEnum(str, ref pos, len, ref mActionSource);
			mCoefficient = ParserSTEP.StripDouble(str, ref pos, len);
			mPurpose = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcStructuralLoadCase (IFC4; IfcStructuralLoadGroup of type LOAD_CASE before): IfcStructuralLoadGroup's attributes; SelfWeightCoefficients OPTIONAL LIST [3] of IfcRatioMeasure.</summary>
	[Serializable]
	public partial class IfcStructuralLoadCase : IfcStructuralLoadGroup
	{
		/// <summary>
		/// Null means no coefficients. Only an array of exactly three values is written.
		/// </summary>
		internal double[] mSelfWeightCoefficients = null;
		public double[] SelfWeightCoefficients { get { return mSelfWeightCoefficients; } set { mSelfWeightCoefficients = value; } }
		/// <summary>
		/// Before IFC4 the case is written as a plain load group record, whose type attribute still
		/// says LOAD_CASE.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IFCSTRUCTURALLOADGROUP" : base.StepClassName; } }
		internal IfcStructuralLoadCase() : base() { }
		/// <summary>
		/// The coefficient array is assigned by reference, so the copy and the source share it.
		/// </summary>
		internal IfcStructuralLoadCase(DatabaseIfc db, IfcStructuralLoadCase c, DuplicateOptions options) : base(db, c, options) { mSelfWeightCoefficients = c.mSelfWeightCoefficients; }
		public IfcStructuralLoadCase(IfcStructuralAnalysisModel model, string name) : base(model, name, IfcLoadGroupTypeEnum.LOAD_CASE) { }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the record ends with the group's attributes and holds no self-weight
			// coefficients.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// A null array, or one whose length is not 3, is written as "$". [0, 0, -1] is written
			// as a list of three numbers.
			return base.BuildStringSTEP(release) + "," + (mSelfWeightCoefficients == null || mSelfWeightCoefficients.Length != 3 ? "$" : StepText.Doubles(mSelfWeightCoefficients));
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
				return;
			// The field is read whole, so that "$" can be told apart from a list.
			string field = ParserSTEP.StripField(str, ref pos, len);
			// Only a parenthesized list is parsed, so "(0.,0.,-1.)" gives [0, 0, -1] and "$"
			// leaves the array null.
			if (field.StartsWith("("))
				mSelfWeightCoefficients = ParserSTEP.SplitListDoubles(field).ToArray();
		}
	}

	/// <summary>IfcStructuralResultGroup: IfcGroup's attributes; TheoryType IfcAnalysisTheoryTypeEnum; ResultForLoadGroup OPTIONAL IfcStructuralLoadGroup; IsLinear IfcBoolean.</summary>
	[Serializable]
	public partial class IfcStructuralResultGroup : IfcGroup
	{
		internal IfcAnalysisTheoryTypeEnum mTheoryType = IfcAnalysisTheoryTypeEnum.NOTDEFINED;
		internal IfcStructuralLoadGroup mResultForLoadGroup = null;
		internal bool mIsLinear = true;
		/// <summary>
		/// Back reference to the model. The constructor below does not set it.
		/// </summary>
		internal IfcStructuralAnalysisModel mResultGroupFor = null;
		public IfcAnalysisTheoryTypeEnum TheoryType { get { return mTheoryType; } set { mTheoryType = value; } }
		public IfcStructuralLoadGroup ResultForLoadGroup { get { return mResultForLoadGroup; } set { mResultForLoadGroup = value; } }
		public bool IsLinear { get { return mIsLinear; } set { mIsLinear = value; } }
		public IfcStructuralAnalysisModel ResultGroupFor { get { return mResultGroupFor; } }
		internal IfcStructuralResultGroup() : base() { }
		internal IfcStructuralResultGroup(DatabaseIfc db, IfcStructuralResultGroup g, DuplicateOptions options) : base(db, g, options)
		{
			mTheoryType = g.mTheoryType;
			// The load group is duplicated only when present, so null stays null.
			if (g.mResultForLoadGroup != null)
				mResultForLoadGroup = db.Factory.Duplicate(g.mResultForLoadGroup, options);
			mIsLinear = g.mIsLinear;
		}
		public IfcStructuralResultGroup(IfcStructuralAnalysisModel model, string name, IfcAnalysisTheoryTypeEnum theory, IfcStructuralLoadGroup loadGroup, bool isLinear) : base(model.Database, name)
		{
			mTheoryType = theory;
			mResultForLoadGroup = loadGroup;
			mIsLinear = isLinear;
			// The group is registered with the model once its fields are set.
			model.addResultGroup(this);
		}
		/// <summary>
		/// The attributes follow the group's own ones in this order: TheoryType, the load group
		/// link and IsLinear.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Enum(mTheoryType) + "," + ParserSTEP.ObjToLinkString(mResultForLoadGroup) + "," + ParserSTEP.BoolToString(mIsLinear); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mTheoryType);
			mResultForLoadGroup = StepText.ReadLink<IfcStructuralLoadGroup>(str, ref pos, len, dictionary);
			// IsLinear is the last field of the record.
			mIsLinear = ParserSTEP.StripBool(str, ref pos, len);
		}
	}

	public partial class FactoryIfc
	{
		/// <summary>The boundary condition of a member end with release: a released freedom is free, or a spring of the release's stiffness
		/// when it has one; a held freedom is rigid. Null when nothing is released.</summary>
		internal IfcBoundaryNodeCondition convertRelease(ZenviNia.Structure.Elements.StructElementRelease release, DatabaseIfc db)
		{
			// A null release, or one that frees none of the six freedoms, gives null, so no
			// boundary condition is made for a fully fixed end.
			if (release == null || !(release.x || release.y || release.z || release.xx || release.yy || release.zz))
				return null;
			// A held freedom is rigid. A released freedom with a stiffness above 0 becomes a
			// spring. With a stiffness that is NaN, 0 or negative it becomes free. For example, x
			// released with Sx = 500 gives a spring of 500, and x released with Sx = 0 gives free.
			Func<bool, double, IfcTranslationalStiffnessSelect> translational = (released, stiffness) => !released ? new IfcTranslationalStiffnessSelect(true) :
				(double.IsNaN(stiffness) || stiffness <= 0 ? new IfcTranslationalStiffnessSelect(false) : new IfcTranslationalStiffnessSelect(stiffness));
			// Rotations follow the same rule as translations, using the rotational stiffness type.
			Func<bool, double, IfcRotationalStiffnessSelect> rotational = (released, stiffness) => !released ? new IfcRotationalStiffnessSelect(true) :
				(double.IsNaN(stiffness) || stiffness <= 0 ? new IfcRotationalStiffnessSelect(false) : new IfcRotationalStiffnessSelect(stiffness));
			// The condition is named after the release's text and is made in the given database,
			// with all six freedoms set from the release.
			return new IfcBoundaryNodeCondition(db)
			{
				Name = release.ToString(),
				TranslationalStiffnessX = translational(release.x, release.Sx),
				TranslationalStiffnessY = translational(release.y, release.Sy),
				TranslationalStiffnessZ = translational(release.z, release.Sz),
				RotationalStiffnessX = rotational(release.xx, release.Sxx),
				RotationalStiffnessY = rotational(release.yy, release.Syy),
				RotationalStiffnessZ = rotational(release.zz, release.Szz),
			};
		}
	}
}
