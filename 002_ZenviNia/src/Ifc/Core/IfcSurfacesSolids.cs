/*
 * Defines surfaces and solids (elementary surfaces and planes, B-rep, swept, half space and
 * boolean solids) with their STEP writing and parsing, duplication, and for some of them JSON
 * reading and writing and disposal. Each parse reads fields in the order its BuildStringSTEP
 * writes them and resolves links through a dictionary keyed by step id. Constructors that take a
 * Rhino Plane build the needed IfcAxis2Placement3D and IfcPlane entities and append the step ids
 * they create to an optional genData list. A swept solid registers itself in its profile's
 * mSweptSolids through the SweptArea setter and removes itself on disposal.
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
	/// <summary>IfcSurface: abstract supertype of surfaces.</summary>
	[Serializable]
	public abstract partial class IfcSurface : IfcGeometricRepresentationItem, IfcGeometricSetSelect
	{
		protected IfcSurface() : base() { }
		protected IfcSurface(DatabaseIfc db) : base(db) { }
		protected IfcSurface(DatabaseIfc db, IfcSurface s, DuplicateOptions options) : base(db, s, options) { }
	}

	/// <summary>IfcElementarySurface: abstract; Position IfcAxis2Placement3D.</summary>
	[Serializable]
	public abstract partial class IfcElementarySurface : IfcSurface
	{
		/// <summary>
		/// BuildStringSTEP and setJSON both use this without a null check.
		/// </summary>
		internal IfcAxis2Placement3D mPosition = null;
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }

		protected IfcElementarySurface() : base() { }
		/// <summary>
		/// Position is duplicated into db and set through the property.
		/// </summary>
		protected IfcElementarySurface(DatabaseIfc db, IfcElementarySurface s, DuplicateOptions options) : base(db, s, options) { Position = db.Factory.Duplicate(s.Position, options); }
		protected IfcElementarySurface(IfcAxis2Placement3D position) : base(position.Database) { mPosition = position; }

		/// <summary>
		/// Writes only the position link; for example, position #12 gives #12.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mPosition.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mPosition = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcAxis2Placement3D;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Position is written as a nested JSON object under the key "Position", with this as
			// host.
			obj["Position"] = mPosition.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Reads the nested object back into Position through the database's JSON parser.
			Position = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(obj["Position"] as JObject);
		}
	}

	/// <summary>IfcPlane: Position.</summary>
	[Serializable]
	public partial class IfcPlane : IfcElementarySurface
	{
		internal IfcPlane() : base() { }
		internal IfcPlane(DatabaseIfc db, IfcPlane p, DuplicateOptions options) : base(db, p, options) { }
		public IfcPlane(IfcAxis2Placement3D position) : base(position) { }
		/// <summary>genData receives the step ids of the entities made.</summary>
		internal IfcPlane(DatabaseIfc db, Plane plane, List<int> genData) : base(new IfcAxis2Placement3D(db, plane, genData)) { genData?.Add(StepId); }

		/// <summary>
		/// Returns the plane of the position placement.
		/// </summary>
		public Plane Plane() { return mPosition.Plane(); }
		internal override GeometryBase GetGeometryWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Plane plane = Plane();
			// A finite square patch of the plane from -1 to 1 along each of its axes, 2 by 2 units
			// around its origin in the plane's own frame.
			return new PlaneSurface(plane, new Interval(-1, 1), new Interval(-1, 1));
		}
	}

	/// <summary>IfcSolidModel: abstract supertype of solids.</summary>
	[Serializable]
	public abstract partial class IfcSolidModel : IfcGeometricRepresentationItem, IfcBooleanOperand, IfcSolidOrShell
	{
		protected IfcSolidModel() : base() { }
		protected IfcSolidModel(DatabaseIfc db) : base(db) { }
		protected IfcSolidModel(DatabaseIfc db, IfcSolidModel s, DuplicateOptions options) : base(db, s, options) { }
	}

	/// <summary>IfcManifoldSolidBrep: abstract; Outer IfcClosedShell.</summary>
	[Serializable]
	public abstract partial class IfcManifoldSolidBrep : IfcSolidModel
	{
		/// <summary>
		/// BuildStringSTEP and setJSON both use this without a null check.
		/// </summary>
		internal IfcClosedShell mOuter = null;
		public IfcClosedShell Outer { get { return mOuter; } set { mOuter = value; } }

		protected IfcManifoldSolidBrep() : base() { }
		protected IfcManifoldSolidBrep(DatabaseIfc db, IfcManifoldSolidBrep b, DuplicateOptions options) : base(db, b, options) { Outer = db.Factory.Duplicate(b.Outer, options); }
		protected IfcManifoldSolidBrep(IfcClosedShell outer) : base(outer.Database) { mOuter = outer; }

		/// <summary>
		/// Writes only the outer shell link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mOuter.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mOuter = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcClosedShell;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Outer"] = mOuter.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			Outer = mDatabase.ParseJsonObject<IfcClosedShell>(obj["Outer"] as JObject);
		}
		/// <summary>
		/// Adds what the outer shell extracts to the base's result when a shell is set.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			if (mOuter != null)
				result.AddRange(mOuter.Extract<T>());
			return result;
		}
		protected override bool DisposeWorker(bool children)
		{
			// With children set, the outer shell is disposed along with this solid.
			if (children && mOuter != null)
				mOuter.Dispose(true);
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcSweptAreaSolid: abstract; SweptArea IfcProfileDef; Position OPTIONAL IfcAxis2Placement3D.</summary>
	[Serializable]
	public abstract partial class IfcSweptAreaSolid : IfcSolidModel
	{
		/// <summary>
		/// Set through SweptArea so the profile's mSweptSolids lists this solid.
		/// </summary>
		internal IfcProfileDef mSweptArea = null;
		internal IfcAxis2Placement3D mPosition = null;
		/// <summary>The profile swept (the profile knows the solids that sweep it).</summary>
		public IfcProfileDef SweptArea
		{
			get { return mSweptArea; }
			set
			{
				// Detaches from the old profile before attaching to the new one; the Contains
				// check stops a duplicate entry.
				if (mSweptArea != null)
					mSweptArea.mSweptSolids.Remove(this);
				mSweptArea = value;
				if (value != null && !value.mSweptSolids.Contains(this))
					value.mSweptSolids.Add(this);
			}
		}
		public IfcAxis2Placement3D Position { get { return mPosition; } set { mPosition = value; } }

		protected IfcSweptAreaSolid() : base() { }
		/// <summary>
		/// The profile is always duplicated; the position only when the source has one, so a
		/// missing position stays null.
		/// </summary>
		protected IfcSweptAreaSolid(DatabaseIfc db, IfcSweptAreaSolid s, DuplicateOptions options) : base(db, s, options)
		{
			SweptArea = db.Factory.Duplicate(s.SweptArea, options);
			if (s.mPosition != null)
				Position = db.Factory.Duplicate(s.Position, options);
		}
		/// <summary>
		/// The profile supplies the database and goes through the setter so it lists this solid.
		/// </summary>
		protected IfcSweptAreaSolid(IfcProfileDef sweptArea) : base(sweptArea.Database) { SweptArea = sweptArea; }
		/// <summary>
		/// Chains to the profile constructor, then stores position directly; null is allowed and
		/// means no position.
		/// </summary>
		protected IfcSweptAreaSolid(IfcProfileDef sweptArea, IfcAxis2Placement3D position) : this(sweptArea) { mPosition = position; }
		/// <summary>Placed on plane (no position for the world XY plane); genData receives the step ids of the entities made.</summary>
		protected IfcSweptAreaSolid(IfcProfileDef sweptArea, Plane plane, List<int> genData) : this(sweptArea)
		{
			DatabaseIfc db = sweptArea.Database;
			// A position is made only when the plane differs from world XY: its origin lies
			// farther than db.Tolerance from the world origin, or an axis is not parallel in the
			// same direction within the angle tolerance (IsParallelTo gives 1 only then). For
			// example, a plane at the origin with its X axis along -X gives -1 and still gets a
			// position, while the world XY plane gets none.
			if (plane.Origin.DistanceTo(Point3d.Origin) > db.Tolerance || plane.XAxis.IsParallelTo(Vector3d.XAxis, db.ToleranceAngleRadians) != 1 || plane.YAxis.IsParallelTo(Vector3d.YAxis, db.ToleranceAngleRadians) != 1)
				mPosition = new IfcAxis2Placement3D(db, plane, genData);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// With no position, releases before IFC4 link to the factory's shared XY plane
			// placement, and IFC4 and later write $; for example, a shared placement #5 under an
			// earlier release gives #profile,#5.
			string position = mPosition == null ? (release < ReleaseVersion.IFC4 ? "#" + mDatabase.Factory.XYPlanePlacement.StepId : "$") : "#" + mPosition.StepId;
			return "#" + mSweptArea.StepId + "," + position;
		}
		/// <summary>
		/// The profile goes through the setter so its mSweptSolids is updated; the position is
		/// looked up only for a positive id.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			SweptArea = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcProfileDef;
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mPosition = dictionary[id] as IfcAxis2Placement3D;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["SweptArea"] = mSweptArea.getJson(this, options);
			if (mPosition != null)
				obj["Position"] = mPosition.getJson(this, options);
		}
		/// <summary>
		/// The profile is parsed and set through the setter; Position is read only when the key
		/// holds a JSON object.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			SweptArea = mDatabase.ParseJsonObject<IfcProfileDef>(obj["SweptArea"] as JObject);
			if (obj["Position"] is JObject p)
				Position = mDatabase.ParseJsonObject<IfcAxis2Placement3D>(p);
		}
		/// <summary>
		/// Removes this from the profile's mSweptSolids before the base disposal runs.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			if (mSweptArea != null)
				mSweptArea.mSweptSolids.Remove(this);
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcHalfSpaceSolid: BaseSurface IfcSurface; AgreementFlag IfcBoolean.</summary>
	[Serializable]
	public partial class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IfcBooleanOperand
	{
		/// <summary>
		/// BuildStringSTEP writes this link without a null check.
		/// </summary>
		internal IfcSurface mBaseSurface = null;
		/// <summary>
		/// Defaults to false; it is written with ParserSTEP.BoolToString and read with StripBool.
		/// </summary>
		internal bool mAgreementFlag = false;
		public IfcSurface BaseSurface { get { return mBaseSurface; } set { mBaseSurface = value; } }
		public bool AgreementFlag { get { return mAgreementFlag; } set { mAgreementFlag = value; } }

		internal IfcHalfSpaceSolid() : base() { }
		internal IfcHalfSpaceSolid(DatabaseIfc db, IfcHalfSpaceSolid s, DuplicateOptions options) : base(db, s, options) { BaseSurface = db.Factory.Duplicate(s.BaseSurface, options); mAgreementFlag = s.mAgreementFlag; }
		public IfcHalfSpaceSolid(IfcSurface baseSurface, bool agreementFlag) : base(baseSurface.Database) { mBaseSurface = baseSurface; mAgreementFlag = agreementFlag; }
		/// <summary>The half space on one side of plane; genData receives the step ids of the entities made.</summary>
		internal IfcHalfSpaceSolid(DatabaseIfc db, Plane plane, bool agreementFlag, List<int> genData) : base(db)
		{
			// Builds a new IfcPlane on plane, whose constructor adds its ids to genData before
			// this solid adds its own id last.
			mBaseSurface = new IfcPlane(db, plane, genData);
			mAgreementFlag = agreementFlag;
			genData?.Add(StepId);
		}

		protected override string BuildStringSTEP(ReleaseVersion release) { return "#" + mBaseSurface.StepId + "," + ParserSTEP.BoolToString(mAgreementFlag); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mBaseSurface = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcSurface;
			mAgreementFlag = ParserSTEP.StripBool(str, ref pos, len);
		}
	}

	/// <summary>IfcBooleanResult: Operator IfcBooleanOperator; FirstOperand, SecondOperand IfcBooleanOperand.</summary>
	[Serializable]
	public partial class IfcBooleanResult : IfcGeometricRepresentationItem, IfcBooleanOperand
	{
		/// <summary>
		/// Defaults to DIFFERENCE until set or parsed.
		/// </summary>
		internal IfcBooleanOperator mOperator = IfcBooleanOperator.DIFFERENCE;
		internal IfcBooleanOperand mFirstOperand = null, mSecondOperand = null;
		public IfcBooleanOperator Operator { get { return mOperator; } set { mOperator = value; } }
		public IfcBooleanOperand FirstOperand { get { return mFirstOperand; } set { mFirstOperand = value; } }
		public IfcBooleanOperand SecondOperand { get { return mSecondOperand; } set { mSecondOperand = value; } }

		internal IfcBooleanResult() : base() { }
		/// <summary>
		/// Copies the operator and duplicates both operands into db.
		/// </summary>
		internal IfcBooleanResult(DatabaseIfc db, IfcBooleanResult b, DuplicateOptions options) : base(db, b, options)
		{
			mOperator = b.mOperator;
			FirstOperand = db.Factory.Duplicate(b.FirstOperand, options);
			SecondOperand = db.Factory.Duplicate(b.SecondOperand, options);
		}
		/// <summary>
		/// The first operand supplies the database.
		/// </summary>
		public IfcBooleanResult(IfcBooleanOperator op, IfcBooleanOperand first, IfcBooleanOperand second) : base(first.Database) { mOperator = op; mFirstOperand = first; mSecondOperand = second; }

		/// <summary>
		/// Writes the operator between dots, then both operand links; for example, a DIFFERENCE of
		/// #50 and #51 gives .DIFFERENCE.,#50,#51.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return "." + mOperator + ".,#" + mFirstOperand.StepId + ",#" + mSecondOperand.StepId; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the operator, then the two operand links in the order they were written.
			ParserIfc.TryParseEnum(ParserSTEP.StripField(str, ref pos, len), out mOperator);
			mFirstOperand = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcBooleanOperand;
			mSecondOperand = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcBooleanOperand;
		}
	}

	/// <summary>IfcBooleanClippingResult: a DIFFERENCE of a solid and a half space.</summary>
	[Serializable]
	public partial class IfcBooleanClippingResult : IfcBooleanResult
	{
		internal IfcBooleanClippingResult() : base() { }
		internal IfcBooleanClippingResult(DatabaseIfc db, IfcBooleanClippingResult b, DuplicateOptions options) : base(db, b, options) { }
		/// <summary>
		/// Accepts an earlier clipping result as the first operand, so cuts chain: each new result
		/// subtracts one more half space from the one before.
		/// </summary>
		public IfcBooleanClippingResult(IfcBooleanClippingResult first, IfcHalfSpaceSolid second) : base(IfcBooleanOperator.DIFFERENCE, first, second) { }
		/// <summary>
		/// The start of such a chain: a swept solid with one half space subtracted.
		/// </summary>
		public IfcBooleanClippingResult(IfcSweptAreaSolid first, IfcHalfSpaceSolid second) : base(IfcBooleanOperator.DIFFERENCE, first, second) { }
	}
}
