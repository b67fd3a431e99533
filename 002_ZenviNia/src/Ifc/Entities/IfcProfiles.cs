/*
 * Models the parameterised, open-curve, voided, composite and derived 2D profile definitions as a
 * class hierarchy rooted in IfcProfileDef, each holding its attributes in internal fields behind
 * public properties. Every class chains to its base first: parse consumes the base attributes and
 * then its own from the STEP text in a fixed order, and BuildStringSTEP appends its own values
 * after the base string. setJSON and parseJObject chain the same way for JSON. Optional double
 * attributes start as NaN, which the JSON writers treat as unset, while ProfileDepth, ProfileWidth
 * and Transform report each profile's extents and placement.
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
	/// <summary>IfcParameterizedProfileDef: IfcProfileDef's attributes; Position OPTIONAL IfcAxis2Placement2D (mandatory before IFC4). Its outline is centred at the origin.</summary>
	[Serializable]
	public abstract partial class IfcParameterizedProfileDef : IfcProfileDef
	{
		/// <summary>
		/// Optional placement of the profile in its own 2D space. Null means none: Transform then
		/// returns identity, and BuildStringSTEP falls back to the database's origin placement for
		/// releases before IFC4.
		/// </summary>
		internal IfcAxis2Placement2D mPosition = null;
		public IfcAxis2Placement2D Position { get { return mPosition; } set { mPosition = value; } }

		/// <summary>
		/// Chained from each subclass's parameterless constructor; every field then keeps its
		/// declared default until something sets it.
		/// </summary>
		protected IfcParameterizedProfileDef() : base() { }
		/// <summary>
		/// Copy constructor used when duplicating into db. The base copies the common profile
		/// attributes, and Position is duplicated through db's factory only when the source has
		/// one, so a source without a placement yields a copy without one.
		/// </summary>
		protected IfcParameterizedProfileDef(DatabaseIfc db, IfcParameterizedProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			if (p.mPosition != null)
				mPosition = db.Factory.Duplicate(p.mPosition, options);
		}
		/// <summary>
		/// Creates a profile in db with the given name and no Position; each subclass constructor
		/// sets its dimensions after this returns.
		/// </summary>
		protected IfcParameterizedProfileDef(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>genData receives the step ids made (general profile properties before IFC4, then the profile).</summary>
		protected IfcParameterizedProfileDef(DatabaseIfc db, string name, List<int> genData) : base(db, genData) { ProfileName = name; }

		/// <summary>
		/// With no Position the outline is used as-is (identity). Otherwise the result is Rhino's
		/// change of basis between the Position plane and world XY, so subclasses need only
		/// describe their outline about the origin.
		/// </summary>
		internal override Transform Transform() { return mPosition == null ? Rhino.Geometry.Transform.Identity : Rhino.Geometry.Transform.ChangeBasis(mPosition.Plane(), Plane.WorldXY); }
		/// <summary>
		/// Every parameterised profile reports itself centred at the origin, whatever its Position;
		/// the placement is applied separately through Transform.
		/// </summary>
		internal override bool centredAtOrigin() { return true; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Works on a local copy so that substituting a default placement for output never
			// writes it back into mPosition.
			IfcAxis2Placement2D position = mPosition;
			// Before IFC4 Position was mandatory, so a missing one is written as the database's
			// shared 2D origin placement. Without a database there is nothing to fall back on and
			// the null is passed on; from IFC4 on a null stays null.
			if (position == null && release < ReleaseVersion.IFC4 && mDatabase != null)
				position = mDatabase.Factory.Origin2dPlace;
			// Position is the last inherited attribute, so every subclass's own values follow this
			// link in the STEP record.
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(position);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base attributes must be consumed first because pos is shared; reading Position
			// before them would misalign every following field.
			base.parse(str, ref pos, release, len, dictionary);
			// Reads the Position reference, which is looked up in dictionary among the entities
			// already read.
			mPosition = StepText.ReadLink<IfcAxis2Placement2D>(str, ref pos, len, dictionary);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Position is written as a nested JSON object only when set, so an absent key on
			// reading means no placement.
			if (mPosition != null)
				obj["Position"] = mPosition.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Only a JSON object is parsed. A missing key or a value of another type leaves
			// Position as it was, and the assignment goes through the property into mPosition.
			if (obj["Position"] is JObject position)
				Position = mDatabase.ParseJsonObject<IfcAxis2Placement2D>(position);
		}
	}

	/// <summary>IfcRectangleProfileDef: IfcParameterizedProfileDef's attributes; XDim; YDim.</summary>
	[Serializable]
	public partial class IfcRectangleProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Full extents of the rectangle along the profile's local X and Y. Both default to 0 until
		/// a constructor, parse or parseJObject sets them.
		/// </summary>
		internal double mXDim = 0, mYDim = 0;
		public double XDim { get { return mXDim; } set { mXDim = value; } }
		public double YDim { get { return mYDim; } set { mYDim = value; } }
		internal IfcRectangleProfileDef() : base() { }
		/// <summary>
		/// Copies both dimensions after the base has duplicated Position and the common attributes.
		/// </summary>
		internal IfcRectangleProfileDef(DatabaseIfc db, IfcRectangleProfileDef p, DuplicateOptions options) : base(db, p, options) { mXDim = p.mXDim; mYDim = p.mYDim; }
		public IfcRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim) : base(db, name) { mXDim = xDim; mYDim = yDim; }
		internal IfcRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim, List<int> genData) : base(db, name, genData) { mXDim = xDim; mYDim = yDim; }
		/// <summary>
		/// YDim is the depth and XDim the width. For example, a rectangle with XDim 200 and YDim
		/// 400 reports width 200 and depth 400.
		/// </summary>
		internal override double ProfileDepth { get { return mYDim; } }
		internal override double ProfileWidth { get { return mXDim; } }
		/// <summary>
		/// Writes XDim then YDim, in that order, after Position; parse reads them back in the same
		/// order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mXDim) + "," + ParserSTEP.DoubleToString(mYDim); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Each StripDouble advances pos past one value, so these two calls must stay in the
			// written order.
			mXDim = ParserSTEP.StripDouble(str, ref pos, len);
			mYDim = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Both dimensions are always written, even while still 0.
			obj["XDim"] = mXDim;
			obj["YDim"] = mYDim;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Keys missing from the JSON leave the current values untouched, so a partial object
			// only updates what it names. The same pattern runs through every parseJObject below.
			if (obj["XDim"] != null)
				mXDim = extractDouble(obj["XDim"]);
			if (obj["YDim"] != null)
				mYDim = extractDouble(obj["YDim"]);
		}
	}

	/// <summary>IfcRectangleHollowProfileDef: IfcRectangleProfileDef's attributes; WallThickness; InnerFilletRadius OPTIONAL; OuterFilletRadius OPTIONAL.</summary>
	[Serializable]
	public partial class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
	{
		/// <summary>
		/// WallThickness is required and starts at 0. The two fillet radii are optional and start
		/// at NaN, meaning unset.
		/// </summary>
		internal double mWallThickness = 0, mInnerFilletRadius = double.NaN, mOuterFilletRadius = double.NaN;
		public double WallThickness { get { return mWallThickness; } set { mWallThickness = value; } }
		public double InnerFilletRadius { get { return mInnerFilletRadius; } set { mInnerFilletRadius = value; } }
		public double OuterFilletRadius { get { return mOuterFilletRadius; } set { mOuterFilletRadius = value; } }
		internal IfcRectangleHollowProfileDef() : base() { }
		/// <summary>
		/// Copies the hollow-section values after the rectangle constructor has copied XDim and
		/// YDim.
		/// </summary>
		internal IfcRectangleHollowProfileDef(DatabaseIfc db, IfcRectangleHollowProfileDef p, DuplicateOptions options) : base(db, p, options) { mWallThickness = p.mWallThickness; mInnerFilletRadius = p.mInnerFilletRadius; mOuterFilletRadius = p.mOuterFilletRadius; }
		public IfcRectangleHollowProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double wallThickness) : base(db, name, xDim, yDim) { mWallThickness = wallThickness; }
		internal IfcRectangleHollowProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double wallThickness, List<int> genData) : base(db, name, xDim, yDim, genData) { mWallThickness = wallThickness; }
		/// <summary>
		/// Appends three values after XDim and YDim. The required thickness goes through
		/// DoubleToString, and the two optional radii go through StepText.Length, which receives
		/// NaN when a radius is unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mWallThickness) + "," + StepText.Length(mInnerFilletRadius) + "," + StepText.Length(mOuterFilletRadius); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Reads WallThickness, then the inner and then the outer fillet radius, matching the
			// written order after the rectangle's two dimensions.
			mWallThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mInnerFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mOuterFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["WallThickness"] = mWallThickness;
			// NaN radii are left out of the JSON entirely, so on reading an absent key keeps the
			// NaN default of a fresh instance.
			if (!double.IsNaN(mInnerFilletRadius))
				obj["InnerFilletRadius"] = mInnerFilletRadius;
			if (!double.IsNaN(mOuterFilletRadius))
				obj["OuterFilletRadius"] = mOuterFilletRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["WallThickness"] != null)
				mWallThickness = extractDouble(obj["WallThickness"]);
			if (obj["InnerFilletRadius"] != null)
				mInnerFilletRadius = extractDouble(obj["InnerFilletRadius"]);
			if (obj["OuterFilletRadius"] != null)
				mOuterFilletRadius = extractDouble(obj["OuterFilletRadius"]);
		}
	}

	/// <summary>IfcRoundedRectangleProfileDef: IfcRectangleProfileDef's attributes; RoundingRadius.</summary>
	[Serializable]
	public partial class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef
	{
		/// <summary>
		/// Required corner rounding radius, 0 until set. The rectangle's ProfileDepth and
		/// ProfileWidth are inherited unchanged, so rounding does not alter the reported extents.
		/// </summary>
		internal double mRoundingRadius = 0;
		public double RoundingRadius { get { return mRoundingRadius; } set { mRoundingRadius = value; } }
		internal IfcRoundedRectangleProfileDef() : base() { }
		/// <summary>
		/// Copies the radius after the rectangle constructor has duplicated Position and copied
		/// both dimensions.
		/// </summary>
		internal IfcRoundedRectangleProfileDef(DatabaseIfc db, IfcRoundedRectangleProfileDef p, DuplicateOptions options) : base(db, p, options) { mRoundingRadius = p.mRoundingRadius; }
		public IfcRoundedRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double roundingRadius) : base(db, name, xDim, yDim) { mRoundingRadius = roundingRadius; }
		internal IfcRoundedRectangleProfileDef(DatabaseIfc db, string name, double xDim, double yDim, double roundingRadius, List<int> genData) : base(db, name, xDim, yDim, genData) { mRoundingRadius = roundingRadius; }
		/// <summary>
		/// One extra value after the rectangle's XDim and YDim.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mRoundingRadius); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mRoundingRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// RoundingRadius is always written, even while still 0.
			obj["RoundingRadius"] = mRoundingRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["RoundingRadius"] != null)
				mRoundingRadius = extractDouble(obj["RoundingRadius"]);
		}
	}

	/// <summary>IfcCircleProfileDef: IfcParameterizedProfileDef's attributes; Radius.</summary>
	[Serializable]
	public partial class IfcCircleProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Radius of the circle, 0 until set.
		/// </summary>
		internal double mRadius = 0;
		public double Radius { get { return mRadius; } set { mRadius = value; } }
		internal IfcCircleProfileDef() : base() { }
		internal IfcCircleProfileDef(DatabaseIfc db, IfcCircleProfileDef p, DuplicateOptions options) : base(db, p, options) { mRadius = p.mRadius; }
		public IfcCircleProfileDef(DatabaseIfc db, string name, double radius) : base(db, name) { mRadius = radius; }
		internal IfcCircleProfileDef(DatabaseIfc db, string name, double radius, List<int> genData) : base(db, name, genData) { mRadius = radius; }
		/// <summary>
		/// Depth and width are both the diameter: a radius of 50 reports 100 for each.
		/// </summary>
		internal override double ProfileDepth { get { return 2 * mRadius; } }
		internal override double ProfileWidth { get { return 2 * mRadius; } }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mRadius); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Radius is the only own attribute and is read after Position.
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
			if (obj["Radius"] != null)
				mRadius = extractDouble(obj["Radius"]);
		}
	}

	/// <summary>IfcCircleHollowProfileDef: IfcCircleProfileDef's attributes; WallThickness.</summary>
	[Serializable]
	public partial class IfcCircleHollowProfileDef : IfcCircleProfileDef
	{
		/// <summary>
		/// Required wall thickness, 0 until set. Extents come from the inherited radius, so a
		/// hollow circle of radius 50 still reports 100 by 100.
		/// </summary>
		internal double mWallThickness = 0;
		public double WallThickness { get { return mWallThickness; } set { mWallThickness = value; } }
		internal IfcCircleHollowProfileDef() : base() { }
		internal IfcCircleHollowProfileDef(DatabaseIfc db, IfcCircleHollowProfileDef p, DuplicateOptions options) : base(db, p, options) { mWallThickness = p.mWallThickness; }
		public IfcCircleHollowProfileDef(DatabaseIfc db, string name, double radius, double wallThickness) : base(db, name, radius) { mWallThickness = wallThickness; }
		internal IfcCircleHollowProfileDef(DatabaseIfc db, string name, double radius, double wallThickness, List<int> genData) : base(db, name, radius, genData) { mWallThickness = wallThickness; }
		/// <summary>
		/// Written after the circle's radius, so the record ends with Position, Radius and
		/// WallThickness.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mWallThickness); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mWallThickness = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["WallThickness"] = mWallThickness;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["WallThickness"] != null)
				mWallThickness = extractDouble(obj["WallThickness"]);
		}
	}

	/// <summary>IfcEllipseProfileDef: IfcParameterizedProfileDef's attributes; SemiAxis1; SemiAxis2.</summary>
	[Serializable]
	public partial class IfcEllipseProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Semi-axis lengths, half of the full extents. SemiAxis1 drives the reported width and
		/// SemiAxis2 the reported depth.
		/// </summary>
		internal double mSemiAxis1 = 0, mSemiAxis2 = 0;
		public double SemiAxis1 { get { return mSemiAxis1; } set { mSemiAxis1 = value; } }
		public double SemiAxis2 { get { return mSemiAxis2; } set { mSemiAxis2 = value; } }
		internal IfcEllipseProfileDef() : base() { }
		internal IfcEllipseProfileDef(DatabaseIfc db, IfcEllipseProfileDef p, DuplicateOptions options) : base(db, p, options) { mSemiAxis1 = p.mSemiAxis1; mSemiAxis2 = p.mSemiAxis2; }
		public IfcEllipseProfileDef(DatabaseIfc db, string name, double semiAxis1, double semiAxis2) : base(db, name) { mSemiAxis1 = semiAxis1; mSemiAxis2 = semiAxis2; }
		internal IfcEllipseProfileDef(DatabaseIfc db, string name, double semiAxis1, double semiAxis2, List<int> genData) : base(db, name, genData) { mSemiAxis1 = semiAxis1; mSemiAxis2 = semiAxis2; }
		/// <summary>
		/// Doubles each semi-axis: semi-axes 30 and 20 give width 60 and depth 40.
		/// </summary>
		internal override double ProfileDepth { get { return 2 * mSemiAxis2; } }
		internal override double ProfileWidth { get { return 2 * mSemiAxis1; } }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mSemiAxis1) + "," + ParserSTEP.DoubleToString(mSemiAxis2); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// SemiAxis1 is read before SemiAxis2, matching the writer.
			mSemiAxis1 = ParserSTEP.StripDouble(str, ref pos, len);
			mSemiAxis2 = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["SemiAxis1"] = mSemiAxis1;
			obj["SemiAxis2"] = mSemiAxis2;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["SemiAxis1"] != null)
				mSemiAxis1 = extractDouble(obj["SemiAxis1"]);
			if (obj["SemiAxis2"] != null)
				mSemiAxis2 = extractDouble(obj["SemiAxis2"]);
		}
	}

	/// <summary>IfcIShapeProfileDef: IfcParameterizedProfileDef's attributes; OverallWidth; OverallDepth; WebThickness; FlangeThickness; FilletRadius OPTIONAL; FlangeEdgeRadius OPTIONAL (IFC4); FlangeSlope OPTIONAL (IFC4).</summary>
	[Serializable]
	public partial class IfcIShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// The four leading dimensions are required and start at 0. Fillet radius, flange edge
		/// radius and flange slope are optional and start at NaN.
		/// </summary>
		internal double mOverallWidth = 0, mOverallDepth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN, mFlangeEdgeRadius = double.NaN, mFlangeSlope = double.NaN;
		public double OverallWidth { get { return mOverallWidth; } set { mOverallWidth = value; } }
		public double OverallDepth { get { return mOverallDepth; } set { mOverallDepth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double FlangeEdgeRadius { get { return mFlangeEdgeRadius; } set { mFlangeEdgeRadius = value; } }
		public double FlangeSlope { get { return mFlangeSlope; } set { mFlangeSlope = value; } }
		internal IfcIShapeProfileDef() : base() { }
		/// <summary>
		/// Copies all seven values, including the IFC4-only ones, whatever release the source came
		/// from.
		/// </summary>
		internal IfcIShapeProfileDef(DatabaseIfc db, IfcIShapeProfileDef p, DuplicateOptions options) : base(db, p, options) { mOverallWidth = p.mOverallWidth; mOverallDepth = p.mOverallDepth; mWebThickness = p.mWebThickness; mFlangeThickness = p.mFlangeThickness; mFilletRadius = p.mFilletRadius; mFlangeEdgeRadius = p.mFlangeEdgeRadius; mFlangeSlope = p.mFlangeSlope; }
		public IfcIShapeProfileDef(DatabaseIfc db, string name, double overallWidth, double overallDepth, double webThickness, double flangeThickness) : base(db, name) { mOverallWidth = overallWidth; mOverallDepth = overallDepth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		internal IfcIShapeProfileDef(DatabaseIfc db, string name, double overallWidth, double overallDepth, double webThickness, double flangeThickness, List<int> genData) : base(db, name, genData) { mOverallWidth = overallWidth; mOverallDepth = overallDepth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		/// <summary>
		/// Reports the overall depth and width directly: a section 150 wide and 300 deep gives
		/// width 150 and depth 300.
		/// </summary>
		internal override double ProfileDepth { get { return mOverallDepth; } }
		internal override double ProfileWidth { get { return mOverallWidth; } }
		/// <summary>
		/// Before IFC4 the record ends after FilletRadius. From IFC4 on, FlangeEdgeRadius and
		/// FlangeSlope follow, each through StepText.Length so that NaN reaches it when unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mOverallWidth) + "," + ParserSTEP.DoubleToString(mOverallDepth) + "," + ParserSTEP.DoubleToString(mWebThickness) + "," + ParserSTEP.DoubleToString(mFlangeThickness) + "," + StepText.Length(mFilletRadius) + (release < ReleaseVersion.IFC4 ? "" : "," + StepText.Length(mFlangeEdgeRadius)) + (release < ReleaseVersion.IFC4 ? "" : "," + StepText.Length(mFlangeSlope)); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mOverallWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mOverallDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			// FilletRadius is present in every release and is the last field before the IFC4
			// additions.
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			// Only IFC4 and later records carry the two extra values. When they are skipped, the
			// fields keep their previous values, which are NaN on a freshly made instance.
			if (release >= ReleaseVersion.IFC4)
				mFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			if (release >= ReleaseVersion.IFC4)
				mFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["OverallWidth"] = mOverallWidth;
			obj["OverallDepth"] = mOverallDepth;
			obj["WebThickness"] = mWebThickness;
			obj["FlangeThickness"] = mFlangeThickness;
			// Optional values are emitted only when set. The JSON carries the IFC4-only fields
			// too, independent of any release.
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mFlangeEdgeRadius))
				obj["FlangeEdgeRadius"] = mFlangeEdgeRadius;
			if (!double.IsNaN(mFlangeSlope))
				obj["FlangeSlope"] = mFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["OverallWidth"] != null)
				mOverallWidth = extractDouble(obj["OverallWidth"]);
			if (obj["OverallDepth"] != null)
				mOverallDepth = extractDouble(obj["OverallDepth"]);
			if (obj["WebThickness"] != null)
				mWebThickness = extractDouble(obj["WebThickness"]);
			if (obj["FlangeThickness"] != null)
				mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			if (obj["FilletRadius"] != null)
				mFilletRadius = extractDouble(obj["FilletRadius"]);
			if (obj["FlangeEdgeRadius"] != null)
				mFlangeEdgeRadius = extractDouble(obj["FlangeEdgeRadius"]);
			if (obj["FlangeSlope"] != null)
				mFlangeSlope = extractDouble(obj["FlangeSlope"]);
		}
	}

	/// <summary>IfcCShapeProfileDef: IfcParameterizedProfileDef's attributes; Depth; Width; WallThickness; Girth; InternalFilletRadius OPTIONAL; before IFC4 also CentreOfGravityInX OPTIONAL.</summary>
	[Serializable]
	public partial class IfcCShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Depth, width, wall thickness and girth are required and are 0 until set.
		/// InternalFilletRadius and the pre-IFC4 CentreOfGravityInX are optional and start at NaN.
		/// </summary>
		internal double mDepth = 0, mWidth = 0, mWallThickness = 0, mGirth = 0, mInternalFilletRadius = double.NaN, mCentreOfGravityInX = double.NaN;
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double Width { get { return mWidth; } set { mWidth = value; } }
		public double WallThickness { get { return mWallThickness; } set { mWallThickness = value; } }
		public double Girth { get { return mGirth; } set { mGirth = value; } }
		public double InternalFilletRadius { get { return mInternalFilletRadius; } set { mInternalFilletRadius = value; } }
		public double CentreOfGravityInX { get { return mCentreOfGravityInX; } set { mCentreOfGravityInX = value; } }
		internal IfcCShapeProfileDef() : base() { }
		internal IfcCShapeProfileDef(DatabaseIfc db, IfcCShapeProfileDef p, DuplicateOptions options) : base(db, p, options) { mDepth = p.mDepth; mWidth = p.mWidth; mWallThickness = p.mWallThickness; mGirth = p.mGirth; mInternalFilletRadius = p.mInternalFilletRadius; mCentreOfGravityInX = p.mCentreOfGravityInX; }
		public IfcCShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double wallThickness, double girth) : base(db, name) { mDepth = depth; mWidth = width; mWallThickness = wallThickness; mGirth = girth; }
		internal IfcCShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double wallThickness, double girth, List<int> genData) : base(db, name, genData) { mDepth = depth; mWidth = width; mWallThickness = wallThickness; mGirth = girth; }
		/// <summary>
		/// Depth and Width are reported as they are stored.
		/// </summary>
		internal override double ProfileDepth { get { return mDepth; } }
		internal override double ProfileWidth { get { return mWidth; } }
		/// <summary>
		/// Before IFC4 one more optional value, CentreOfGravityInX, is appended after
		/// InternalFilletRadius; from IFC4 on the record ends there.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mDepth) + "," + ParserSTEP.DoubleToString(mWidth) + "," + ParserSTEP.DoubleToString(mWallThickness) + "," + ParserSTEP.DoubleToString(mGirth) + "," + StepText.Length(mInternalFilletRadius) + (release < ReleaseVersion.IFC4 ? "," + StepText.Length(mCentreOfGravityInX) : ""); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWallThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mGirth = ParserSTEP.StripDouble(str, ref pos, len);
			mInternalFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			// Mirrors the writer: only pre-IFC4 records hold the extra value.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Depth"] = mDepth;
			obj["Width"] = mWidth;
			obj["WallThickness"] = mWallThickness;
			obj["Girth"] = mGirth;
			if (!double.IsNaN(mInternalFilletRadius))
				obj["InternalFilletRadius"] = mInternalFilletRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Depth"] != null)
				mDepth = extractDouble(obj["Depth"]);
			if (obj["Width"] != null)
				mWidth = extractDouble(obj["Width"]);
			if (obj["WallThickness"] != null)
				mWallThickness = extractDouble(obj["WallThickness"]);
			if (obj["Girth"] != null)
				mGirth = extractDouble(obj["Girth"]);
			if (obj["InternalFilletRadius"] != null)
				mInternalFilletRadius = extractDouble(obj["InternalFilletRadius"]);
		}
	}

	/// <summary>IfcUShapeProfileDef: IfcParameterizedProfileDef's attributes; Depth; FlangeWidth; WebThickness; FlangeThickness; FilletRadius OPTIONAL; EdgeRadius OPTIONAL; FlangeSlope OPTIONAL; before IFC4 also CentreOfGravityInX OPTIONAL.</summary>
	[Serializable]
	public partial class IfcUShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Four required dimensions start at 0 and four optional values start at NaN. The last of
		/// these, CentreOfGravityInX, exists only in records before IFC4.
		/// </summary>
		internal double mDepth = 0, mFlangeWidth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN, mEdgeRadius = double.NaN, mFlangeSlope = double.NaN, mCentreOfGravityInX = double.NaN;
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double FlangeWidth { get { return mFlangeWidth; } set { mFlangeWidth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double EdgeRadius { get { return mEdgeRadius; } set { mEdgeRadius = value; } }
		public double FlangeSlope { get { return mFlangeSlope; } set { mFlangeSlope = value; } }
		public double CentreOfGravityInX { get { return mCentreOfGravityInX; } set { mCentreOfGravityInX = value; } }
		internal IfcUShapeProfileDef() : base() { }
		internal IfcUShapeProfileDef(DatabaseIfc db, IfcUShapeProfileDef p, DuplicateOptions options) : base(db, p, options) { mDepth = p.mDepth; mFlangeWidth = p.mFlangeWidth; mWebThickness = p.mWebThickness; mFlangeThickness = p.mFlangeThickness; mFilletRadius = p.mFilletRadius; mEdgeRadius = p.mEdgeRadius; mFlangeSlope = p.mFlangeSlope; mCentreOfGravityInX = p.mCentreOfGravityInX; }
		public IfcUShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness) : base(db, name) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		internal IfcUShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness, List<int> genData) : base(db, name, genData) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		/// <summary>
		/// Width is the flange width: FlangeWidth 90 gives width 90 whatever the web thickness.
		/// </summary>
		internal override double ProfileDepth { get { return mDepth; } }
		internal override double ProfileWidth { get { return mFlangeWidth; } }
		/// <summary>
		/// Seven values are written for every release, with CentreOfGravityInX as an eighth only
		/// before IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mDepth) + "," + ParserSTEP.DoubleToString(mFlangeWidth) + "," + ParserSTEP.DoubleToString(mWebThickness) + "," + ParserSTEP.DoubleToString(mFlangeThickness) + "," + StepText.Length(mFilletRadius) + "," + StepText.Length(mEdgeRadius) + "," + StepText.Length(mFlangeSlope) + (release < ReleaseVersion.IFC4 ? "," + StepText.Length(mCentreOfGravityInX) : ""); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Reads in writing order: the four required dimensions, then fillet radius, edge
			// radius and flange slope, then the pre-IFC4 extra.
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Depth"] = mDepth;
			obj["FlangeWidth"] = mFlangeWidth;
			obj["WebThickness"] = mWebThickness;
			obj["FlangeThickness"] = mFlangeThickness;
			// Each optional value is omitted while NaN, so a fresh section with only its four
			// dimensions set produces just those four keys beyond the base ones.
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mEdgeRadius))
				obj["EdgeRadius"] = mEdgeRadius;
			if (!double.IsNaN(mFlangeSlope))
				obj["FlangeSlope"] = mFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Depth"] != null)
				mDepth = extractDouble(obj["Depth"]);
			if (obj["FlangeWidth"] != null)
				mFlangeWidth = extractDouble(obj["FlangeWidth"]);
			if (obj["WebThickness"] != null)
				mWebThickness = extractDouble(obj["WebThickness"]);
			if (obj["FlangeThickness"] != null)
				mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			if (obj["FilletRadius"] != null)
				mFilletRadius = extractDouble(obj["FilletRadius"]);
			if (obj["EdgeRadius"] != null)
				mEdgeRadius = extractDouble(obj["EdgeRadius"]);
			if (obj["FlangeSlope"] != null)
				mFlangeSlope = extractDouble(obj["FlangeSlope"]);
		}
	}

	/// <summary>IfcLShapeProfileDef: IfcParameterizedProfileDef's attributes; Depth; Width OPTIONAL; Thickness; FilletRadius OPTIONAL; EdgeRadius OPTIONAL; LegSlope OPTIONAL; before IFC4 also CentreOfGravityInX, CentreOfGravityInY OPTIONAL.</summary>
	[Serializable]
	public partial class IfcLShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Width starts at NaN, unlike the other profiles' widths, because it is optional here. The
		/// two centre of gravity values exist only before IFC4.
		/// </summary>
		internal double mDepth = 0, mWidth = double.NaN, mThickness = 0, mFilletRadius = double.NaN, mEdgeRadius = double.NaN, mLegSlope = double.NaN, mCentreOfGravityInX = double.NaN, mCentreOfGravityInY = double.NaN;
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double Width { get { return mWidth; } set { mWidth = value; } }
		public double Thickness { get { return mThickness; } set { mThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double EdgeRadius { get { return mEdgeRadius; } set { mEdgeRadius = value; } }
		public double LegSlope { get { return mLegSlope; } set { mLegSlope = value; } }
		public double CentreOfGravityInX { get { return mCentreOfGravityInX; } set { mCentreOfGravityInX = value; } }
		public double CentreOfGravityInY { get { return mCentreOfGravityInY; } set { mCentreOfGravityInY = value; } }
		internal IfcLShapeProfileDef() : base() { }
		/// <summary>
		/// Copies every field, NaN values included, so unset optional values stay unset in the
		/// copy.
		/// </summary>
		internal IfcLShapeProfileDef(DatabaseIfc db, IfcLShapeProfileDef p, DuplicateOptions options) : base(db, p, options) { mDepth = p.mDepth; mWidth = p.mWidth; mThickness = p.mThickness; mFilletRadius = p.mFilletRadius; mEdgeRadius = p.mEdgeRadius; mLegSlope = p.mLegSlope; mCentreOfGravityInX = p.mCentreOfGravityInX; mCentreOfGravityInY = p.mCentreOfGravityInY; }
		/// <summary>
		/// The public constructor takes width as a plain double, so passing NaN keeps it unset.
		/// </summary>
		public IfcLShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double thickness) : base(db, name) { mDepth = depth; mWidth = width; mThickness = thickness; }
		internal IfcLShapeProfileDef(DatabaseIfc db, string name, double depth, double width, double thickness, List<int> genData) : base(db, name, genData) { mDepth = depth; mWidth = width; mThickness = thickness; }
		internal override double ProfileDepth { get { return mDepth; } }
		/// <summary>
		/// An unset width falls back to the depth. Depth 100 with width NaN reports 100 by 100,
		/// while width 75 reports width 75.
		/// </summary>
		internal override double ProfileWidth { get { return (double.IsNaN(mWidth) ? mDepth : mWidth); } }
		/// <summary>
		/// Width is optional and goes through StepText.Length. Before IFC4, CentreOfGravityInX and
		/// then CentreOfGravityInY are appended after LegSlope.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mDepth) + "," + StepText.Length(mWidth) + "," + ParserSTEP.DoubleToString(mThickness) + "," + StepText.Length(mFilletRadius) + "," + StepText.Length(mEdgeRadius) + "," + StepText.Length(mLegSlope) + (release < ReleaseVersion.IFC4 ? "," + StepText.Length(mCentreOfGravityInX) : "") + (release < ReleaseVersion.IFC4 ? "," + StepText.Length(mCentreOfGravityInY) : ""); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mLegSlope = ParserSTEP.StripDouble(str, ref pos, len);
			// Both centre of gravity values are read only from pre-IFC4 records, X before Y,
			// matching the writer.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len);
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Depth"] = mDepth;
			// Width joins the JSON only when set, so a missing Width key on reading keeps the
			// fallback to depth.
			if (!double.IsNaN(mWidth))
				obj["Width"] = mWidth;
			obj["Thickness"] = mThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mEdgeRadius))
				obj["EdgeRadius"] = mEdgeRadius;
			if (!double.IsNaN(mLegSlope))
				obj["LegSlope"] = mLegSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Depth"] != null)
				mDepth = extractDouble(obj["Depth"]);
			if (obj["Width"] != null)
				mWidth = extractDouble(obj["Width"]);
			if (obj["Thickness"] != null)
				mThickness = extractDouble(obj["Thickness"]);
			if (obj["FilletRadius"] != null)
				mFilletRadius = extractDouble(obj["FilletRadius"]);
			if (obj["EdgeRadius"] != null)
				mEdgeRadius = extractDouble(obj["EdgeRadius"]);
			if (obj["LegSlope"] != null)
				mLegSlope = extractDouble(obj["LegSlope"]);
		}
	}

	/// <summary>IfcTShapeProfileDef: IfcParameterizedProfileDef's attributes; Depth; FlangeWidth; WebThickness; FlangeThickness; FilletRadius OPTIONAL; FlangeEdgeRadius OPTIONAL; WebEdgeRadius OPTIONAL; WebSlope OPTIONAL; FlangeSlope OPTIONAL; before IFC4 also CentreOfGravityInY OPTIONAL.</summary>
	[Serializable]
	public partial class IfcTShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Four required dimensions start at 0. Five optional radii and slopes, plus
		/// CentreOfGravityInY for pre-IFC4 records, start at NaN until set.
		/// </summary>
		internal double mDepth = 0, mFlangeWidth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN, mFlangeEdgeRadius = double.NaN, mWebEdgeRadius = double.NaN, mWebSlope = double.NaN, mFlangeSlope = double.NaN, mCentreOfGravityInY = double.NaN;
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double FlangeWidth { get { return mFlangeWidth; } set { mFlangeWidth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double FlangeEdgeRadius { get { return mFlangeEdgeRadius; } set { mFlangeEdgeRadius = value; } }
		public double WebEdgeRadius { get { return mWebEdgeRadius; } set { mWebEdgeRadius = value; } }
		public double WebSlope { get { return mWebSlope; } set { mWebSlope = value; } }
		public double FlangeSlope { get { return mFlangeSlope; } set { mFlangeSlope = value; } }
		public double CentreOfGravityInY { get { return mCentreOfGravityInY; } set { mCentreOfGravityInY = value; } }
		internal IfcTShapeProfileDef() : base() { }
		/// <summary>
		/// Copies all ten values, including CentreOfGravityInY, regardless of release.
		/// </summary>
		internal IfcTShapeProfileDef(DatabaseIfc db, IfcTShapeProfileDef p, DuplicateOptions options) : base(db, p, options) { mDepth = p.mDepth; mFlangeWidth = p.mFlangeWidth; mWebThickness = p.mWebThickness; mFlangeThickness = p.mFlangeThickness; mFilletRadius = p.mFilletRadius; mFlangeEdgeRadius = p.mFlangeEdgeRadius; mWebEdgeRadius = p.mWebEdgeRadius; mWebSlope = p.mWebSlope; mFlangeSlope = p.mFlangeSlope; mCentreOfGravityInY = p.mCentreOfGravityInY; }
		public IfcTShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness) : base(db, name) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		internal IfcTShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness, List<int> genData) : base(db, name, genData) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		/// <summary>
		/// Depth and flange width are the reported extents, so the web thickness never widens the
		/// profile.
		/// </summary>
		internal override double ProfileDepth { get { return mDepth; } }
		internal override double ProfileWidth { get { return mFlangeWidth; } }
		/// <summary>
		/// Nine values are written in every release, the last five through StepText.Length; before
		/// IFC4, CentreOfGravityInY makes a tenth.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mDepth) + "," + ParserSTEP.DoubleToString(mFlangeWidth) + "," + ParserSTEP.DoubleToString(mWebThickness) + "," + ParserSTEP.DoubleToString(mFlangeThickness) + "," + StepText.Length(mFilletRadius) + "," + StepText.Length(mFlangeEdgeRadius) + "," + StepText.Length(mWebEdgeRadius) + "," + StepText.Length(mWebSlope) + "," + StepText.Length(mFlangeSlope) + (release < ReleaseVersion.IFC4 ? "," + StepText.Length(mCentreOfGravityInY) : ""); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mWebEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mWebSlope = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			// Only older records carry CentreOfGravityInY after FlangeSlope.
			if (release < ReleaseVersion.IFC4)
				mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Depth"] = mDepth;
			obj["FlangeWidth"] = mFlangeWidth;
			obj["WebThickness"] = mWebThickness;
			obj["FlangeThickness"] = mFlangeThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mFlangeEdgeRadius))
				obj["FlangeEdgeRadius"] = mFlangeEdgeRadius;
			if (!double.IsNaN(mWebEdgeRadius))
				obj["WebEdgeRadius"] = mWebEdgeRadius;
			if (!double.IsNaN(mWebSlope))
				obj["WebSlope"] = mWebSlope;
			if (!double.IsNaN(mFlangeSlope))
				obj["FlangeSlope"] = mFlangeSlope;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Depth"] != null)
				mDepth = extractDouble(obj["Depth"]);
			if (obj["FlangeWidth"] != null)
				mFlangeWidth = extractDouble(obj["FlangeWidth"]);
			if (obj["WebThickness"] != null)
				mWebThickness = extractDouble(obj["WebThickness"]);
			if (obj["FlangeThickness"] != null)
				mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			if (obj["FilletRadius"] != null)
				mFilletRadius = extractDouble(obj["FilletRadius"]);
			if (obj["FlangeEdgeRadius"] != null)
				mFlangeEdgeRadius = extractDouble(obj["FlangeEdgeRadius"]);
			if (obj["WebEdgeRadius"] != null)
				mWebEdgeRadius = extractDouble(obj["WebEdgeRadius"]);
			if (obj["WebSlope"] != null)
				mWebSlope = extractDouble(obj["WebSlope"]);
			if (obj["FlangeSlope"] != null)
				mFlangeSlope = extractDouble(obj["FlangeSlope"]);
		}
	}

	/// <summary>IfcZShapeProfileDef: IfcParameterizedProfileDef's attributes; Depth; FlangeWidth; WebThickness; FlangeThickness; FilletRadius OPTIONAL; EdgeRadius OPTIONAL.</summary>
	[Serializable]
	public partial class IfcZShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Four required dimensions start at 0 and two optional radii start at NaN. No field
		/// depends on the release.
		/// </summary>
		internal double mDepth = 0, mFlangeWidth = 0, mWebThickness = 0, mFlangeThickness = 0, mFilletRadius = double.NaN, mEdgeRadius = double.NaN;
		public double Depth { get { return mDepth; } set { mDepth = value; } }
		public double FlangeWidth { get { return mFlangeWidth; } set { mFlangeWidth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double FlangeThickness { get { return mFlangeThickness; } set { mFlangeThickness = value; } }
		public double FilletRadius { get { return mFilletRadius; } set { mFilletRadius = value; } }
		public double EdgeRadius { get { return mEdgeRadius; } set { mEdgeRadius = value; } }
		internal IfcZShapeProfileDef() : base() { }
		internal IfcZShapeProfileDef(DatabaseIfc db, IfcZShapeProfileDef p, DuplicateOptions options) : base(db, p, options) { mDepth = p.mDepth; mFlangeWidth = p.mFlangeWidth; mWebThickness = p.mWebThickness; mFlangeThickness = p.mFlangeThickness; mFilletRadius = p.mFilletRadius; mEdgeRadius = p.mEdgeRadius; }
		public IfcZShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness) : base(db, name) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		internal IfcZShapeProfileDef(DatabaseIfc db, string name, double depth, double flangeWidth, double webThickness, double flangeThickness, List<int> genData) : base(db, name, genData) { mDepth = depth; mFlangeWidth = flangeWidth; mWebThickness = webThickness; mFlangeThickness = flangeThickness; }
		internal override double ProfileDepth { get { return mDepth; } }
		/// <summary>
		/// Width is 2 × FlangeWidth − WebThickness, which counts the web only once across both
		/// flanges. For example, FlangeWidth 80 and WebThickness 6 give 154.
		/// </summary>
		internal override double ProfileWidth { get { return (2 * mFlangeWidth - mWebThickness); } }
		/// <summary>
		/// The same six values are written in every release.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mDepth) + "," + ParserSTEP.DoubleToString(mFlangeWidth) + "," + ParserSTEP.DoubleToString(mWebThickness) + "," + ParserSTEP.DoubleToString(mFlangeThickness) + "," + StepText.Length(mFilletRadius) + "," + StepText.Length(mEdgeRadius); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Depth"] = mDepth;
			obj["FlangeWidth"] = mFlangeWidth;
			obj["WebThickness"] = mWebThickness;
			obj["FlangeThickness"] = mFlangeThickness;
			if (!double.IsNaN(mFilletRadius))
				obj["FilletRadius"] = mFilletRadius;
			if (!double.IsNaN(mEdgeRadius))
				obj["EdgeRadius"] = mEdgeRadius;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["Depth"] != null)
				mDepth = extractDouble(obj["Depth"]);
			if (obj["FlangeWidth"] != null)
				mFlangeWidth = extractDouble(obj["FlangeWidth"]);
			if (obj["WebThickness"] != null)
				mWebThickness = extractDouble(obj["WebThickness"]);
			if (obj["FlangeThickness"] != null)
				mFlangeThickness = extractDouble(obj["FlangeThickness"]);
			if (obj["FilletRadius"] != null)
				mFilletRadius = extractDouble(obj["FilletRadius"]);
			if (obj["EdgeRadius"] != null)
				mEdgeRadius = extractDouble(obj["EdgeRadius"]);
		}
	}

	/// <summary>IfcTrapeziumProfileDef: IfcParameterizedProfileDef's attributes; BottomXDim; TopXDim; YDim; TopXOffset.</summary>
	[Serializable]
	public partial class IfcTrapeziumProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// All four dimensions are required and start at 0. TopXOffset is a plain double with no
		/// range check, so any value reaches ProfileWidth.
		/// </summary>
		internal double mBottomXDim = 0, mTopXDim = 0, mYDim = 0, mTopXOffset = 0;
		public double BottomXDim { get { return mBottomXDim; } set { mBottomXDim = value; } }
		public double TopXDim { get { return mTopXDim; } set { mTopXDim = value; } }
		public double YDim { get { return mYDim; } set { mYDim = value; } }
		public double TopXOffset { get { return mTopXOffset; } set { mTopXOffset = value; } }
		internal IfcTrapeziumProfileDef() : base() { }
		/// <summary>
		/// Copies all four dimensions as plain values after the base handles Position.
		/// </summary>
		internal IfcTrapeziumProfileDef(DatabaseIfc db, IfcTrapeziumProfileDef p, DuplicateOptions options) : base(db, p, options) { mBottomXDim = p.mBottomXDim; mTopXDim = p.mTopXDim; mYDim = p.mYDim; mTopXOffset = p.mTopXOffset; }
		public IfcTrapeziumProfileDef(DatabaseIfc db, string name, double bottomXDim, double topXDim, double yDim, double topXOffset) : base(db, name) { mBottomXDim = bottomXDim; mTopXDim = topXDim; mYDim = yDim; mTopXOffset = topXOffset; }
		internal IfcTrapeziumProfileDef(DatabaseIfc db, string name, double bottomXDim, double topXDim, double yDim, double topXOffset, List<int> genData) : base(db, name, genData) { mBottomXDim = bottomXDim; mTopXDim = topXDim; mYDim = yDim; mTopXOffset = topXOffset; }
		internal override double ProfileDepth { get { return mYDim; } }
		/// <summary>
		/// Width is the larger of BottomXDim and TopXOffset + TopXDim. Bottom 200 with top 120 at
		/// offset 100 gives max(200, 220) = 220; with offset −50 the sum is 70 and the width is
		/// 200.
		/// </summary>
		internal override double ProfileWidth { get { return Math.Max(mBottomXDim, mTopXOffset + mTopXDim); } }
		/// <summary>
		/// Written in BottomXDim, TopXDim, YDim, TopXOffset order, which parse reads back
		/// identically.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mBottomXDim) + "," + ParserSTEP.DoubleToString(mTopXDim) + "," + ParserSTEP.DoubleToString(mYDim) + "," + ParserSTEP.DoubleToString(mTopXOffset); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mBottomXDim = ParserSTEP.StripDouble(str, ref pos, len);
			mTopXDim = ParserSTEP.StripDouble(str, ref pos, len);
			mYDim = ParserSTEP.StripDouble(str, ref pos, len);
			mTopXOffset = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["BottomXDim"] = mBottomXDim;
			obj["TopXDim"] = mTopXDim;
			obj["YDim"] = mYDim;
			obj["TopXOffset"] = mTopXOffset;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["BottomXDim"] != null)
				mBottomXDim = extractDouble(obj["BottomXDim"]);
			if (obj["TopXDim"] != null)
				mTopXDim = extractDouble(obj["TopXDim"]);
			if (obj["YDim"] != null)
				mYDim = extractDouble(obj["YDim"]);
			if (obj["TopXOffset"] != null)
				mTopXOffset = extractDouble(obj["TopXOffset"]);
		}
	}

	/// <summary>IfcAsymmetricIShapeProfileDef: IfcParameterizedProfileDef's attributes; from IFC4 BottomFlangeWidth, OverallDepth, WebThickness, BottomFlangeThickness,
	/// BottomFlangeFilletRadius OPTIONAL, TopFlangeWidth, TopFlangeThickness OPTIONAL, TopFlangeFilletRadius OPTIONAL, BottomFlangeEdgeRadius, BottomFlangeSlope, TopFlangeEdgeRadius,
	/// TopFlangeSlope OPTIONAL; before IFC4 (an IfcIShapeProfileDef) OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius OPTIONAL, TopFlangeWidth,
	/// TopFlangeThickness OPTIONAL, TopFlangeFilletRadius OPTIONAL, CentreOfGravityInY OPTIONAL.</summary>
	[Serializable]
	public partial class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// Fields cover both schemas: widths, depth, web and bottom flange thickness start at 0,
		/// and optional values start at NaN. CentreOfGravityInY belongs only to pre-IFC4 records,
		/// and the four edge and slope values only to IFC4 and later.
		/// </summary>
		internal double mBottomFlangeWidth = 0, mOverallDepth = 0, mWebThickness = 0, mBottomFlangeThickness = 0, mBottomFlangeFilletRadius = double.NaN, mTopFlangeWidth = 0;
		internal double mTopFlangeThickness = double.NaN, mTopFlangeFilletRadius = double.NaN, mBottomFlangeEdgeRadius = double.NaN, mBottomFlangeSlope = double.NaN;
		internal double mTopFlangeEdgeRadius = double.NaN, mTopFlangeSlope = double.NaN, mCentreOfGravityInY = double.NaN;
		public double BottomFlangeWidth { get { return mBottomFlangeWidth; } set { mBottomFlangeWidth = value; } }
		public double OverallDepth { get { return mOverallDepth; } set { mOverallDepth = value; } }
		public double WebThickness { get { return mWebThickness; } set { mWebThickness = value; } }
		public double BottomFlangeThickness { get { return mBottomFlangeThickness; } set { mBottomFlangeThickness = value; } }
		public double BottomFlangeFilletRadius { get { return mBottomFlangeFilletRadius; } set { mBottomFlangeFilletRadius = value; } }
		public double TopFlangeWidth { get { return mTopFlangeWidth; } set { mTopFlangeWidth = value; } }
		public double TopFlangeThickness { get { return mTopFlangeThickness; } set { mTopFlangeThickness = value; } }
		public double TopFlangeFilletRadius { get { return mTopFlangeFilletRadius; } set { mTopFlangeFilletRadius = value; } }
		public double BottomFlangeEdgeRadius { get { return mBottomFlangeEdgeRadius; } set { mBottomFlangeEdgeRadius = value; } }
		public double BottomFlangeSlope { get { return mBottomFlangeSlope; } set { mBottomFlangeSlope = value; } }
		public double TopFlangeEdgeRadius { get { return mTopFlangeEdgeRadius; } set { mTopFlangeEdgeRadius = value; } }
		public double TopFlangeSlope { get { return mTopFlangeSlope; } set { mTopFlangeSlope = value; } }
		public double CentreOfGravityInY { get { return mCentreOfGravityInY; } set { mCentreOfGravityInY = value; } }

		internal IfcAsymmetricIShapeProfileDef() : base() { }
		internal IfcAsymmetricIShapeProfileDef(DatabaseIfc db, IfcAsymmetricIShapeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mBottomFlangeWidth = p.mBottomFlangeWidth; mOverallDepth = p.mOverallDepth; mWebThickness = p.mWebThickness; mBottomFlangeThickness = p.mBottomFlangeThickness;
			mBottomFlangeFilletRadius = p.mBottomFlangeFilletRadius; mTopFlangeWidth = p.mTopFlangeWidth; mTopFlangeThickness = p.mTopFlangeThickness; mTopFlangeFilletRadius = p.mTopFlangeFilletRadius;
			mBottomFlangeEdgeRadius = p.mBottomFlangeEdgeRadius; mBottomFlangeSlope = p.mBottomFlangeSlope; mTopFlangeEdgeRadius = p.mTopFlangeEdgeRadius; mTopFlangeSlope = p.mTopFlangeSlope;
			mCentreOfGravityInY = p.mCentreOfGravityInY;
		}
		/// <summary>
		/// Sets the five values every release needs. The optional thicknesses, radii and slopes
		/// stay NaN until set through their properties.
		/// </summary>
		public IfcAsymmetricIShapeProfileDef(DatabaseIfc db, string name, double bottomFlangeWidth, double overallDepth, double webThickness, double bottomFlangeThickness, double topFlangeWidth) : base(db, name)
		{
			mBottomFlangeWidth = bottomFlangeWidth;
			mOverallDepth = overallDepth;
			mWebThickness = webThickness;
			mBottomFlangeThickness = bottomFlangeThickness;
			mTopFlangeWidth = topFlangeWidth;
		}
		internal override double ProfileDepth { get { return mOverallDepth; } }
		/// <summary>
		/// Width is the wider flange, so bottom 200 and top 150 give 200. Depth is OverallDepth.
		/// </summary>
		internal override double ProfileWidth { get { return Math.Max(mBottomFlangeWidth, mTopFlangeWidth); } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The first eight values are shared by both schemas. Before IFC4 the first and fourth
			// positions hold the record's overall width and flange thickness, and these
			// bottom-flange fields fill them.
			string str = base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mBottomFlangeWidth) + "," + ParserSTEP.DoubleToString(mOverallDepth) + "," + ParserSTEP.DoubleToString(mWebThickness) + "," +
				ParserSTEP.DoubleToString(mBottomFlangeThickness) + "," + StepText.Length(mBottomFlangeFilletRadius) + "," + ParserSTEP.DoubleToString(mTopFlangeWidth) + "," +
				StepText.Length(mTopFlangeThickness) + "," + StepText.Length(mTopFlangeFilletRadius);
			// Pre-IFC4 records end with CentreOfGravityInY, making nine own values. IFC4 and later
			// instead end with the four bottom and top edge radii and slopes, twelve in all.
			if (release < ReleaseVersion.IFC4)
				return str + "," + StepText.Length(mCentreOfGravityInY);
			return str + "," + StepText.Length(mBottomFlangeEdgeRadius) + "," + StepText.Length(mBottomFlangeSlope) + "," + StepText.Length(mTopFlangeEdgeRadius) + "," + StepText.Length(mTopFlangeSlope);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mBottomFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mOverallDepth = ParserSTEP.StripDouble(str, ref pos, len);
			mWebThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mBottomFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mBottomFlangeFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeWidth = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeFilletRadius = ParserSTEP.StripDouble(str, ref pos, len);
			// Older records stop after CentreOfGravityInY, so the method returns before reading
			// the IFC4 tail. The edge and slope fields then keep their prior values, which are NaN
			// on a fresh instance.
			if (release < ReleaseVersion.IFC4)
			{
				mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
				return;
			}
			mBottomFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mBottomFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeEdgeRadius = ParserSTEP.StripDouble(str, ref pos, len);
			mTopFlangeSlope = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcArbitraryOpenProfileDef: IfcProfileDef's attributes (type CURVE); Curve IfcBoundedCurve.</summary>
	[Serializable]
	public partial class IfcArbitraryOpenProfileDef : IfcProfileDef
	{
		/// <summary>
		/// The open curve that forms the profile; null until set.
		/// </summary>
		internal IfcBoundedCurve mCurve = null;
		public IfcBoundedCurve Curve { get { return mCurve; } set { mCurve = value; } }
		internal IfcArbitraryOpenProfileDef() : base() { }
		/// <summary>
		/// Duplicates the curve into db through the factory, so the copy references whatever the
		/// factory returns for db.
		/// </summary>
		internal IfcArbitraryOpenProfileDef(DatabaseIfc db, IfcArbitraryOpenProfileDef p, DuplicateOptions options) : base(db, p, options) { mCurve = db.Factory.Duplicate(p.mCurve, options); }
		/// <summary>
		/// The database comes from the curve, so the curve must already belong to one. The profile
		/// type is set to CURVE after the base constructor has run.
		/// </summary>
		public IfcArbitraryOpenProfileDef(string name, IfcBoundedCurve curve) : base(curve.Database, name) { mCurve = curve; mProfileType = IfcProfileTypeEnum.CURVE; }
		/// <summary>
		/// Curve is the only own attribute and is written as a link after the base profile
		/// attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mCurve); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mCurve = StepText.ReadLink<IfcBoundedCurve>(str, ref pos, len, dictionary);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// The curve is embedded as nested JSON only when present.
			if (mCurve != null)
				obj["Curve"] = mCurve.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Only a JSON object is parsed, through the database, into an IfcBoundedCurve; other
			// token types leave Curve unchanged.
			if (obj["Curve"] is JObject curve)
				Curve = mDatabase.ParseJsonObject<IfcBoundedCurve>(curve);
		}
	}

	/// <summary>IfcCenterLineProfileDef: IfcArbitraryOpenProfileDef's attributes (type AREA); Thickness IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef
	{
		/// <summary>
		/// Required thickness, 0 until set.
		/// </summary>
		internal double mThickness = 0;
		public double Thickness { get { return mThickness; } set { mThickness = value; } }
		internal IfcCenterLineProfileDef() : base() { }
		internal IfcCenterLineProfileDef(DatabaseIfc db, IfcCenterLineProfileDef p, DuplicateOptions options) : base(db, p, options) { mThickness = p.mThickness; }
		/// <summary>
		/// The base constructor sets the type to CURVE. Assigning AREA afterwards is what makes
		/// this profile an area, so the order of these assignments matters.
		/// </summary>
		public IfcCenterLineProfileDef(string name, IfcBoundedCurve curve, double thickness) : base(name, curve) { mProfileType = IfcProfileTypeEnum.AREA; mThickness = thickness; }
		/// <summary>
		/// Thickness follows the curve link, and parse reads it from the same place.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleToString(mThickness); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mThickness = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcArbitraryProfileDefWithVoids: IfcArbitraryClosedProfileDef's attributes; InnerCurves SET of IfcCurve.</summary>
	[Serializable]
	public partial class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
	{
		/// <summary>
		/// Inner boundaries of the voids. The set is created empty and only added to, never
		/// replaced, so the property has no setter.
		/// </summary>
		internal SET<IfcCurve> mInnerCurves = new SET<IfcCurve>();
		public SET<IfcCurve> InnerCurves { get { return mInnerCurves; } }
		internal IfcArbitraryProfileDefWithVoids() : base() { }
		/// <summary>
		/// Each inner curve is passed through db's factory, and the results are added in source
		/// order to the empty set.
		/// </summary>
		internal IfcArbitraryProfileDefWithVoids(DatabaseIfc db, IfcArbitraryProfileDefWithVoids p, DuplicateOptions options) : base(db, p, options) { mInnerCurves.AddRange(p.mInnerCurves.Select(x => db.Factory.Duplicate(x, options))); }
		/// <summary>
		/// Single-void form: the outer curve goes to the closed-profile base, and the one inner
		/// curve becomes the only entry.
		/// </summary>
		public IfcArbitraryProfileDefWithVoids(string name, IfcCurve outer, IfcCurve inner) : base(name, outer) { mInnerCurves.Add(inner); }
		public IfcArbitraryProfileDefWithVoids(string name, IfcCurve outer, IEnumerable<IfcCurve> inner) : base(name, outer) { mInnerCurves.AddRange(inner); }
		/// <summary>
		/// Runs the matching public constructor first, then appends this profile's StepId to
		/// genData when a list is given. A null genData is skipped by the null-conditional call.
		/// </summary>
		internal IfcArbitraryProfileDefWithVoids(string name, IfcCurve outer, IfcCurve inner, List<int> genData) : this(name, outer, inner) { genData?.Add(StepId); }
		internal IfcArbitraryProfileDefWithVoids(string name, IfcCurve outer, IEnumerable<IfcCurve> inner, List<int> genData) : this(name, outer, inner) { genData?.Add(StepId); }
		/// <summary>
		/// The inner curves are written as one list of links after the outer curve and the base
		/// attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Links(mInnerCurves); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Adds the links read to the existing set rather than replacing it. On an instance
			// created empty, this yields exactly the record's curves.
			mInnerCurves.AddRange(StepText.ReadLinks<IfcCurve>(str, ref pos, len, dictionary));
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// createArray writes the curves as a JSON array under InnerCurves.
			createArray(obj, "InnerCurves", mInnerCurves, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The token is cast with as JArray, so a missing or non-array InnerCurves key hands
			// null to extractJArray.
			mInnerCurves.AddRange(mDatabase.extractJArray<IfcCurve>(obj["InnerCurves"] as JArray));
		}
	}

	/// <summary>IfcCompositeProfileDef: IfcProfileDef's attributes; Profiles SET of IfcProfileDef; Label OPTIONAL IfcLabel.</summary>
	[Serializable]
	public partial class IfcCompositeProfileDef : IfcProfileDef
	{
		/// <summary>
		/// Member profiles, filled by the constructors, parse or parseJObject and never replaced.
		/// </summary>
		internal SET<IfcProfileDef> mProfiles = new SET<IfcProfileDef>();
		/// <summary>
		/// Label is kept as a string, with empty meaning unset; the setter turns null into empty.
		/// </summary>
		internal string mLabel = "";
		public SET<IfcProfileDef> Profiles { get { return mProfiles; } }
		public string Label { get { return mLabel; } set { mLabel = value ?? ""; } }
		internal IfcCompositeProfileDef() : base() { }
		/// <summary>
		/// Each member profile is duplicated into db through the factory, and Label is copied as
		/// is.
		/// </summary>
		internal IfcCompositeProfileDef(DatabaseIfc db, IfcCompositeProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mProfiles.AddRange(p.mProfiles.Select(x => db.Factory.Duplicate(x, options)));
			mLabel = p.mLabel;
		}
		/// <summary>
		/// Takes its database from the first profile, so the sequence must hold at least one; First
		/// throws InvalidOperationException on an empty sequence. AddRange then enumerates the
		/// sequence again.
		/// </summary>
		public IfcCompositeProfileDef(string name, IEnumerable<IfcProfileDef> profiles) : base(profiles.First().Database, name) { mProfiles.AddRange(profiles); }
		/// <summary>
		/// The cast selects the IEnumerable overload, so the params form forwards to it instead of
		/// calling itself.
		/// </summary>
		public IfcCompositeProfileDef(string name, params IfcProfileDef[] profiles) : this(name, (IEnumerable<IfcProfileDef>)profiles) { }
		/// <summary>
		/// Extents are the largest among the members, each measured on its own, so members of depth
		/// 300 and 200 give 300. An empty set gives 0 instead of calling Max, which throws on an
		/// empty sequence.
		/// </summary>
		internal override double ProfileDepth { get { return mProfiles.Count == 0 ? 0 : mProfiles.Max(x => x.ProfileDepth); } }
		internal override double ProfileWidth { get { return mProfiles.Count == 0 ? 0 : mProfiles.Max(x => x.ProfileWidth); } }
		/// <summary>
		/// Writes the profiles as a list of links, then Label through StepText.Opt, which receives
		/// the empty string when no label is set.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Links(mProfiles) + "," + StepText.Opt(mLabel); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mProfiles.AddRange(StepText.ReadLinks<IfcProfileDef>(str, ref pos, len, dictionary));
			// Label follows the profile list and is read as a string.
			mLabel = StepText.ReadString(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			createArray(obj, "Profiles", mProfiles, this, options);
			// The members go out as an array first, then setAttribute handles Label.
			setAttribute(obj, "Label", mLabel);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mProfiles.AddRange(mDatabase.extractJArray<IfcProfileDef>(obj["Profiles"] as JArray));
			JToken token = obj["Label"];
			// Assignment through the property turns a null value into the empty string.
			if (token != null)
				Label = JsonIFCExtensions.GetValue<string>(token);
		}
	}

	/// <summary>IfcDerivedProfileDef: IfcProfileDef's attributes; ParentProfile IfcProfileDef; Operator IfcCartesianTransformationOperator2D; Label OPTIONAL IfcLabel.</summary>
	[Serializable]
	public partial class IfcDerivedProfileDef : IfcProfileDef
	{
		/// <summary>
		/// The profile this one is derived from; null until set.
		/// </summary>
		internal IfcProfileDef mParentProfile = null;
		/// <summary>
		/// Typed as the general transformation operator; null makes Transform return identity.
		/// </summary>
		internal IfcCartesianTransformationOperator mOperator = null;
		internal string mLabel = "";
		public IfcProfileDef ParentProfile { get { return mParentProfile; } set { mParentProfile = value; } }
		public IfcCartesianTransformationOperator Operator { get { return mOperator; } set { mOperator = value; } }
		public string Label { get { return mLabel; } set { mLabel = value ?? ""; } }
		internal IfcDerivedProfileDef() : base() { }
		/// <summary>
		/// Duplicates the parent into db unconditionally, and the operator only when the source has
		/// one. A mirrored profile made through its public constructor has no operator to copy.
		/// </summary>
		internal IfcDerivedProfileDef(DatabaseIfc db, IfcDerivedProfileDef p, DuplicateOptions options) : base(db, p, options)
		{
			mParentProfile = db.Factory.Duplicate(p.mParentProfile, options);
			if (p.mOperator != null)
				mOperator = db.Factory.Duplicate(p.mOperator, options);
			mLabel = p.mLabel;
		}
		/// <summary>
		/// Takes the parent's database and name and copies its profile type, so a profile derived
		/// from an AREA profile is itself AREA.
		/// </summary>
		public IfcDerivedProfileDef(IfcProfileDef parent, IfcCartesianTransformationOperator op, string label) : base(parent.Database, parent.Name)
		{
			mProfileType = parent.ProfileType;
			mParentProfile = parent;
			mOperator = op;
			// Set through the property so that a null label becomes empty.
			Label = label;
		}
		/// <summary>
		/// Extents come straight from the parent, without consulting the operator: a parent 300
		/// deep reports 300 whatever the operator does. With no parent, both extents are 0.
		/// </summary>
		internal override double ProfileDepth { get { return mParentProfile == null ? 0 : mParentProfile.ProfileDepth; } }
		internal override double ProfileWidth { get { return mParentProfile == null ? 0 : mParentProfile.ProfileWidth; } }
		/// <summary>
		/// Delegates to the operator's own transform; with no operator, the parent is used
		/// untransformed.
		/// </summary>
		internal override Transform Transform() { return mOperator == null ? Rhino.Geometry.Transform.Identity : mOperator.Transform(); }
		/// <summary>
		/// A mirrored profile writes * in place of the operator, since its operator is derived;
		/// every other derived profile writes a link to mOperator. The record ends with Label
		/// through StepText.Opt.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mParentProfile) + "," + (this is IfcMirroredProfileDef ? "*" : ParserSTEP.ObjToLinkString(mOperator)) + "," + StepText.Opt(mLabel); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Parent, operator and label are read in the order they are written.
			mParentProfile = StepText.ReadLink<IfcProfileDef>(str, ref pos, len, dictionary);
			mOperator = StepText.ReadLink<IfcCartesianTransformationOperator>(str, ref pos, len, dictionary);
			mLabel = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcMirroredProfileDef: IfcDerivedProfileDef's attributes, its Operator derived (a mirror about the profile's Y axis, written *).</summary>
	[Serializable]
	public partial class IfcMirroredProfileDef : IfcDerivedProfileDef
	{
		internal IfcMirroredProfileDef() : base() { }
		internal IfcMirroredProfileDef(DatabaseIfc db, IfcMirroredProfileDef p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// Passes a null operator to the base, so mOperator stays null and Transform below supplies
		/// the mirror. The base constructor's handling of name, type and label applies.
		/// </summary>
		public IfcMirroredProfileDef(IfcProfileDef parent, string label) : base(parent, null, label) { }
		/// <summary>
		/// Always reflects across the world YZ plane and ignores mOperator. A point (3, 2) becomes
		/// (−3, 2), flipping the profile about its Y axis.
		/// </summary>
		internal override Transform Transform() { return Rhino.Geometry.Transform.Mirror(Plane.WorldYZ); }
	}
}
