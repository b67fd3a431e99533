/*
 * Models the representation side of an IFC schema: contexts, sub contexts, shape and topology
 * representations, product shapes and styled items, each able to write its attributes as a STEP
 * instance string and read them back. BuildStringSTEP joins attributes with commas, writes empty
 * labels as $ and links as # plus StepId. parse reads the same fields in the same order with
 * ParserSTEP and resolves links through a dictionary of entities keyed by step id. Inverse sets
 * are kept in step by property setters and CollectionChanged handlers, so a sub context appears in
 * its parent's HasSubContexts and a representation appears in its context's
 * RepresentationsInContext and in its product shapes' OfProductRepresentation. Duplicating
 * constructors copy plain values and pass linked entities through db.Factory.Duplicate, while
 * DisposeWorker removes the inverse links and, when asked, disposes children that nothing else
 * uses.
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
	/// <summary>IfcRepresentationContext: abstract; ContextIdentifier OPTIONAL IfcLabel; ContextType OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcRepresentationContext : BaseClassIfc
	{
		/// <summary>
		/// Both labels start empty and the setters turn null into "", so they are never null; an
		/// empty label is written as $.
		/// </summary>
		internal string mContextIdentifier = "", mContextType = "";
		public string ContextIdentifier { get { return mContextIdentifier; } set { mContextIdentifier = value ?? ""; } }
		public string ContextType { get { return mContextType; } set { mContextType = value ?? ""; } }
		//INVERSE
		internal SET<IfcShapeModel> mRepresentationsInContext = new SET<IfcShapeModel>();
		/// <summary>
		/// Inverse of IfcShapeModel.ContextOfItems; it is filled by that setter, not by this class,
		/// and is never written to STEP.
		/// </summary>
		public SET<IfcShapeModel> RepresentationsInContext { get { return mRepresentationsInContext; } }

		protected IfcRepresentationContext() : base() { }
		protected IfcRepresentationContext(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies only the two labels; the inverse set starts empty and fills as duplicated
		/// representations set their context.
		/// </summary>
		protected IfcRepresentationContext(DatabaseIfc db, IfcRepresentationContext c, DuplicateOptions options) : base(db, c) { mContextIdentifier = c.mContextIdentifier; mContextType = c.mContextType; }

		/// <summary>
		/// Empty or null gives the STEP unset marker $; other text is passed through
		/// ParserSTEP.Encode and wrapped in single quotes.
		/// </summary>
		protected static string labelToString(string label) { return string.IsNullOrEmpty(label) ? "$" : "'" + ParserSTEP.Encode(label) + "'"; }
		/// <summary>
		/// Writes the two labels in schema order; subclasses append their own attributes after
		/// these.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return labelToString(mContextIdentifier) + "," + labelToString(mContextType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the two fields in the order BuildStringSTEP wrote them; pos advances past each
			// field.
			mContextIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mContextType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	/// <summary>IfcGeometricRepresentationContext: + CoordinateSpaceDimension IfcDimensionCount; Precision OPTIONAL IfcReal;
	/// WorldCoordinateSystem IfcAxis2Placement; TrueNorth OPTIONAL IfcDirection.</summary>
	[Serializable]
	public partial class IfcGeometricRepresentationContext : IfcRepresentationContext
	{
		/// <summary>
		/// Defaults to 3 dimensions; parse and the public constructor overwrite it.
		/// </summary>
		internal int mCoordinateSpaceDimension = 3;
		/// <summary>
		/// NaN stands for no precision given and is passed as-is to DoubleOptionalToString when
		/// writing.
		/// </summary>
		internal double mPrecision = double.NaN;
		internal IfcAxis2Placement mWorldCoordinateSystem = null;
		internal IfcDirection mTrueNorth = null;
		public int CoordinateSpaceDimension { get { return mCoordinateSpaceDimension; } set { mCoordinateSpaceDimension = value; } }
		public double Precision { get { return mPrecision; } set { mPrecision = value; } }
		public IfcAxis2Placement WorldCoordinateSystem { get { return mWorldCoordinateSystem; } set { mWorldCoordinateSystem = value; } }
		public IfcDirection TrueNorth { get { return mTrueNorth; } set { mTrueNorth = value; } }
		//INVERSE
		internal SET<IfcGeometricRepresentationSubContext> mHasSubContexts = new SET<IfcGeometricRepresentationSubContext>();
		/// <summary>
		/// Filled by IfcGeometricRepresentationSubContext.ParentContext, which adds and removes
		/// entries here.
		/// </summary>
		public SET<IfcGeometricRepresentationSubContext> HasSubContexts { get { return mHasSubContexts; } }
		internal SET<IfcCoordinateOperation> mHasCoordinateOperation = new SET<IfcCoordinateOperation>();
		/// <summary>
		/// Inverse list of coordinate operations; this class never adds to it.
		/// </summary>
		public SET<IfcCoordinateOperation> HasCoordinateOperation { get { return mHasCoordinateOperation; } }

		internal IfcGeometricRepresentationContext() : base() { }
		protected IfcGeometricRepresentationContext(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Plain values are copied; the placement and true north are duplicated into db only when
		/// present, so a null stays null.
		/// </summary>
		internal IfcGeometricRepresentationContext(DatabaseIfc db, IfcGeometricRepresentationContext c, DuplicateOptions options) : base(db, c, options)
		{
			mCoordinateSpaceDimension = c.mCoordinateSpaceDimension;
			mPrecision = c.mPrecision;
			if (c.mWorldCoordinateSystem != null)
				WorldCoordinateSystem = db.Factory.Duplicate(c.mWorldCoordinateSystem, options);
			if (c.mTrueNorth != null)
				TrueNorth = db.Factory.Duplicate(c.mTrueNorth, options);
		}
		/// <summary>
		/// Builds a new model context: ContextType becomes "Model" and the world coordinate system
		/// is the factory's shared XY plane placement rather than a new placement.
		/// </summary>
		public IfcGeometricRepresentationContext(DatabaseIfc db, int dimension, double precision) : base(db)
		{
			mCoordinateSpaceDimension = dimension;
			mPrecision = precision;
			mContextType = "Model";
			mWorldCoordinateSystem = db.Factory.XYPlanePlacement;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Appends dimension, precision, world placement link and true north link after the two
			// base labels, in the order parse reads them.
			return base.BuildStringSTEP(release) + "," + mCoordinateSpaceDimension + "," + ParserSTEP.DoubleOptionalToString(mPrecision) + "," + ParserSTEP.ObjToLinkString(mWorldCoordinateSystem) + "," + ParserSTEP.ObjToLinkString(mTrueNorth);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base reads the two labels first, so pos is at the dimension field when this
			// method continues.
			base.parse(str, ref pos, release, len, dictionary);
			mCoordinateSpaceDimension = ParserSTEP.StripInt(str, ref pos, len);
			mPrecision = ParserSTEP.StripDouble(str, ref pos, len);
			// Only a positive id is looked up; otherwise the reference keeps its null default,
			// which is how an omitted placement or true north stays unset.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mWorldCoordinateSystem = dictionary[id] as IfcAxis2Placement;
			id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				mTrueNorth = dictionary[id] as IfcDirection;
		}
	}

	/// <summary>IfcGeometricRepresentationSubContext: ContextIdentifier; ContextType; the four of IfcGeometricRepresentationContext derived (*);
	/// ParentContext IfcGeometricRepresentationContext; TargetScale OPTIONAL; TargetView IfcGeometricProjectionEnum; UserDefinedTargetView OPTIONAL IfcLabel.</summary>
	[Serializable]
	public partial class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
	{
		/// <summary>The usual identifiers of sub contexts.</summary>
		public enum SubContextIdentifier { Axis, Body, Box, FootPrint, Reference, Annotation }

		/// <summary>
		/// Set through ParentContext so the parent's HasSubContexts stays in step.
		/// </summary>
		internal IfcGeometricRepresentationContext mParentContext = null;
		/// <summary>
		/// NaN means no target scale; matches treats two NaN scales as equal.
		/// </summary>
		internal double mTargetScale = double.NaN;
		internal IfcGeometricProjectionEnum mTargetView = IfcGeometricProjectionEnum.MODEL_VIEW;
		internal string mUserDefinedTargetView = "";
		public IfcGeometricRepresentationContext ParentContext
		{
			get { return mParentContext; }
			// Detaches from the old parent before attaching to the new one, so a sub context is
			// listed under at most one parent; the Contains check stops a second entry when the
			// same parent is set twice.
			set
			{
				if (mParentContext != null)
					mParentContext.mHasSubContexts.Remove(this);
				mParentContext = value;
				if (value != null && !value.mHasSubContexts.Contains(this))
					value.mHasSubContexts.Add(this);
			}
		}
		public double TargetScale { get { return mTargetScale; } set { mTargetScale = value; } }
		public IfcGeometricProjectionEnum TargetView { get { return mTargetView; } set { mTargetView = value; } }
		public string UserDefinedTargetView { get { return mUserDefinedTargetView; } set { mUserDefinedTargetView = value ?? ""; } }

		internal IfcGeometricRepresentationSubContext() : base() { }
		internal IfcGeometricRepresentationSubContext(DatabaseIfc db, IfcGeometricRepresentationSubContext c, DuplicateOptions options) : base(db, c, options)
		{
			// Goes through the setter so the duplicated parent's HasSubContexts gains this copy.
			ParentContext = db.Factory.Duplicate(c.mParentContext, options);
			mTargetScale = c.mTargetScale;
			mTargetView = c.mTargetView;
			mUserDefinedTargetView = c.mUserDefinedTargetView;
		}
		/// <summary>
		/// Takes the parent's database and ContextType; dimension, precision and placement keep
		/// their field defaults, since BuildStringSTEP writes them as derived.
		/// </summary>
		public IfcGeometricRepresentationSubContext(IfcGeometricRepresentationContext parent, string identifier, IfcGeometricProjectionEnum targetView) : base(parent.Database)
		{
			mContextIdentifier = identifier;
			mContextType = parent.mContextType;
			mTargetView = targetView;
			// Set last, through the property, so the parent's HasSubContexts gains this sub
			// context.
			ParentContext = parent;
		}

		/// <summary>Whether other has the same parent, identifier, type, scale and view.</summary>
		internal bool matches(IfcGeometricRepresentationSubContext other)
		{
			// Parents compare by reference; identifier and type ignore case, while the
			// user-defined view is case-sensitive. For example, "Body" and "body" under the same
			// parent, with equal view and scale, match.
			return other != null && other.mParentContext == mParentContext && string.Compare(other.mContextIdentifier, mContextIdentifier, true) == 0 && string.Compare(other.mContextType, mContextType, true) == 0 &&
				other.mTargetView == mTargetView && (double.IsNaN(other.mTargetScale) ? double.IsNaN(mTargetScale) : other.mTargetScale == mTargetScale) && string.Compare(other.mUserDefinedTargetView, mUserDefinedTargetView) == 0;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Does not call the base; writes the two labels, then * for each of the four
			// attributes derived from the parent, then the parent link, the optional scale, the
			// view enum between dots such as .MODEL_VIEW., and the user-defined view label.
			return labelToString(mContextIdentifier) + "," + labelToString(mContextType) + ",*,*,*,*,#" + mParentContext.StepId + "," + ParserSTEP.DoubleOptionalToString(mTargetScale) + ",." + mTargetView + ".," + labelToString(mUserDefinedTargetView);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mContextIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mContextType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Skips the four derived fields written as *, so pos reaches the parent link.
			for (int i = 0; i < 4; i++)
				ParserSTEP.StripField(str, ref pos, len);
			// Sets the parent through the property so the parent's HasSubContexts is updated
			// during parsing too.
			ParentContext = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcGeometricRepresentationContext;
			mTargetScale = ParserSTEP.StripDouble(str, ref pos, len);
			ParserIfc.TryParseEnum(ParserSTEP.StripField(str, ref pos, len), out mTargetView);
			mUserDefinedTargetView = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		/// <summary>
		/// Removes this from the parent's HasSubContexts before the base disposal runs.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			if (mParentContext != null)
				mParentContext.mHasSubContexts.Remove(this);
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcCoordinateOperation: abstract; SourceCRS IfcCoordinateReferenceSystemSelect; TargetCRS IfcCoordinateReferenceSystem.</summary>
	[Serializable]
	public abstract partial class IfcCoordinateOperation : BaseClassIfc
	{
		protected IfcCoordinateOperation() : base() { }
		protected IfcCoordinateOperation(DatabaseIfc db) : base(db) { }
	}

	/// <summary>IfcRepresentation: abstract; ContextOfItems IfcRepresentationContext; RepresentationIdentifier OPTIONAL IfcLabel;
	/// RepresentationType OPTIONAL IfcLabel; Items SET [1:?] OF IfcRepresentationItem.</summary>
	[Serializable]
	public abstract partial class IfcShapeModel : BaseClassIfc
	{
		internal IfcRepresentationContext mContextOfItems = null;
		internal string mRepresentationIdentifier = "", mRepresentationType = "";
		/// <summary>
		/// Changes to this set are mirrored into each item's Represents by the handler hooked in
		/// initialize.
		/// </summary>
		internal SET<IfcRepresentationItem> mItems = new SET<IfcRepresentationItem>();
		/// <summary>The context; setting it moves this representation to the new context's RepresentationsInContext.</summary>
		public IfcRepresentationContext ContextOfItems
		{
			get { return mContextOfItems; }
			set
			{
				// Same detach-then-attach pattern as ParentContext: the old context drops this,
				// and the new one gains it once.
				if (mContextOfItems != null)
					mContextOfItems.mRepresentationsInContext.Remove(this);
				mContextOfItems = value;
				if (value != null && !value.mRepresentationsInContext.Contains(this))
					value.mRepresentationsInContext.Add(this);
			}
		}
		public string RepresentationIdentifier { get { return mRepresentationIdentifier; } set { mRepresentationIdentifier = value ?? ""; } }
		public string RepresentationType { get { return mRepresentationType; } set { mRepresentationType = value ?? ""; } }
		public SET<IfcRepresentationItem> Items { get { return mItems; } }
		//INVERSE
		internal SET<IfcProductDefinitionShape> mOfProductRepresentation = new SET<IfcProductDefinitionShape>();
		public SET<IfcProductDefinitionShape> OfProductRepresentation { get { return mOfProductRepresentation; } }

		protected IfcShapeModel() : base() { }
		/// <summary>
		/// Context and items are duplicated into db and attached through ContextOfItems and mItems,
		/// so the copies' inverse sets are filled.
		/// </summary>
		protected IfcShapeModel(DatabaseIfc db, IfcShapeModel s, DuplicateOptions options) : base(db, s)
		{
			ContextOfItems = db.Factory.Duplicate(s.mContextOfItems, options);
			mRepresentationIdentifier = s.mRepresentationIdentifier;
			mRepresentationType = s.mRepresentationType;
			foreach (IfcRepresentationItem item in s.mItems)
				mItems.Add(db.Factory.Duplicate(item, options));
		}
		/// <summary>
		/// The context supplies the database; each item is added to mItems in turn.
		/// </summary>
		protected IfcShapeModel(IfcRepresentationContext context, string identifier, string type, IEnumerable<IfcRepresentationItem> items) : base(context.Database)
		{
			ContextOfItems = context;
			mRepresentationIdentifier = identifier;
			mRepresentationType = type;
			foreach (IfcRepresentationItem item in items)
				mItems.Add(item);
		}
		protected override void initialize()
		{
			base.initialize();
			// Adding an item adds this to the item's Represents, and removing it removes this;
			// null entries are skipped by the ?. calls.
			mItems.CollectionChanged += (sender, e) =>
			{
				if (e.NewItems != null)
					foreach (IfcRepresentationItem item in e.NewItems)
						item?.Represents.Add(this);
				if (e.OldItems != null)
					foreach (IfcRepresentationItem item in e.OldItems)
						item?.Represents.Remove(this);
			};
		}

		protected static string labelToString(string label) { return string.IsNullOrEmpty(label) ? "$" : "'" + ParserSTEP.Encode(label) + "'"; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the context link, the two labels and the item links in parentheses; for
			// example, context #10, empty labels and items #20 and #21 give #10,$,$,(#20,#21).
			return "#" + mContextOfItems.StepId + "," + labelToString(mRepresentationIdentifier) + "," + labelToString(mRepresentationType) + ",(" + string.Join(",", mItems.Select(x => "#" + x.StepId)) + ")";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The context link is read first and set through the property so the context's
			// RepresentationsInContext gains this.
			ContextOfItems = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcRepresentationContext;
			mRepresentationIdentifier = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mRepresentationType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Links that resolve to something other than a representation item are skipped rather
			// than added.
			foreach (int id in ParserSTEP.StripListLink(str, ref pos, len))
			{
				if (dictionary[id] is IfcRepresentationItem item)
					mItems.Add(item);
			}
		}
		/// <summary>
		/// Collects matches from the base first, then from each item in turn.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcRepresentationItem item in mItems)
				result.AddRange(item.Extract<T>());
			return result;
		}
		/// <summary>
		/// Detaches from the context first, then from each item.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			if (mContextOfItems != null)
				mContextOfItems.mRepresentationsInContext.Remove(this);
			// Iterates a copy of mItems made with ToList.
			foreach (IfcRepresentationItem item in mItems.ToList())
			{
				item.Represents.Remove(this);
				// With children set, an item is disposed only once no representation is left in
				// its Represents.
				if (children && item.Represents.Count == 0)
					item.Dispose(true);
			}
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcShapeRepresentation: a shape of items of a geometric context.</summary>
	[Serializable]
	public partial class IfcShapeRepresentation : IfcShapeModel
	{
		internal IfcShapeRepresentation() : base() { }
		internal IfcShapeRepresentation(DatabaseIfc db, IfcShapeRepresentation s, DuplicateOptions options) : base(db, s, options) { }
		public IfcShapeRepresentation(IfcGeometricRepresentationContext context, string identifier, string type, IEnumerable<IfcRepresentationItem> items) : base(context, identifier, type, items) { }
		/// <summary>The shape of one item in the model's context: identifier Axis for a curve, Body otherwise, and the type the item's kind gives.</summary>
		public IfcShapeRepresentation(IfcGeometricRepresentationItem item)
			: base(item.Database.Factory.SubContext(item is IfcCurve ? IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis : IfcGeometricRepresentationSubContext.SubContextIdentifier.Body),
				  item is IfcCurve ? "Axis" : "Body", representationType(item), new IfcRepresentationItem[] { item }) { }

		/// <summary>
		/// Tests run in order and the first match wins, so IfcBooleanClippingResult is checked
		/// before its base IfcBooleanResult. For example, a clipping result gives Clipping, while a
		/// plain boolean result gives CSG.
		/// </summary>
		internal static string representationType(IfcRepresentationItem item)
		{
			// Curves split on Is2D: a 2D curve gives Curve2D, and any other curve gives Curve3D.
			if (item is IfcCurve)
				return item is IfcCurve c && c.Is2D() ? "Curve2D" : "Curve3D";
			if (item is IfcBooleanClippingResult)
				return "Clipping";
			if (item is IfcBooleanResult)
				return "CSG";
			if (item is IfcSweptAreaSolid)
				return "SweptSolid";
			if (item is IfcFacetedBrep)
				return "Brep";
			if (item is IfcTessellatedItem)
				return "Tessellation";
			if (item is IfcHalfSpaceSolid)
				return "CSG";
			// Surfaces and connected face sets are both reported as SurfaceModel.
			if (item is IfcSurface || item is IfcConnectedFaceSet)
				return "SurfaceModel";
			// An item that matches none of the tests above falls back to GeometricSet.
			return "GeometricSet";
		}
	}

	/// <summary>IfcTopologyRepresentation: a shape of topological items.</summary>
	[Serializable]
	public partial class IfcTopologyRepresentation : IfcShapeModel
	{
		internal IfcTopologyRepresentation() : base() { }
		internal IfcTopologyRepresentation(DatabaseIfc db, IfcTopologyRepresentation s, DuplicateOptions options) : base(db, s, options) { }
		/// <summary>The topology of item in context (identifier Reference; type Edge, Vertex, Face or FaceSet).</summary>
		public IfcTopologyRepresentation(IfcGeometricRepresentationContext context, IfcTopologicalRepresentationItem item) : base(context, "Reference", topologyType(item), new IfcRepresentationItem[] { item }) { }

		/// <summary>
		/// Tests run in order and the first match decides; an item of any other kind gives
		/// Undefined.
		/// </summary>
		internal static string topologyType(IfcTopologicalRepresentationItem item)
		{
			if (item is IfcVertex)
				return "Vertex";
			if (item is IfcEdge)
				return "Edge";
			if (item is IfcConnectedFaceSet)
				return "FaceSet";
			if (item is IfcFace)
				return "Face";
			return "Undefined";
		}
	}

	/// <summary>IfcProductDefinitionShape (IfcProductRepresentation): Name OPTIONAL IfcLabel; Description OPTIONAL IfcText; Representations LIST [1:?] OF IfcRepresentation.</summary>
	[Serializable]
	public partial class IfcProductDefinitionShape : BaseClassIfc
	{
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Ordered list whose changes are mirrored into each representation's
		/// OfProductRepresentation by the handler hooked in initialize.
		/// </summary>
		internal LIST<IfcShapeModel> mRepresentations = new LIST<IfcShapeModel>();
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public LIST<IfcShapeModel> Representations { get { return mRepresentations; } }
		//INVERSE
		internal SET<IfcProduct> mShapeOfProduct = new SET<IfcProduct>();
		public SET<IfcProduct> ShapeOfProduct { get { return mShapeOfProduct; } }

		internal IfcProductDefinitionShape() : base() { }
		/// <summary>
		/// Each representation is duplicated into db and appended, keeping the source order.
		/// </summary>
		internal IfcProductDefinitionShape(DatabaseIfc db, IfcProductDefinitionShape s, DuplicateOptions options) : base(db, s)
		{
			mName = s.mName;
			mDescription = s.mDescription;
			foreach (IfcShapeModel rep in s.mRepresentations)
				mRepresentations.Add(db.Factory.Duplicate(rep, options));
		}
		/// <summary>
		/// Takes the database from the representation.
		/// </summary>
		public IfcProductDefinitionShape(IfcShapeModel representation) : base(representation.Database) { mRepresentations.Add(representation); }
		/// <summary>
		/// Takes the database from the first representation, so the sequence must not be empty,
		/// since First throws on an empty sequence.
		/// </summary>
		public IfcProductDefinitionShape(IEnumerable<IfcShapeModel> representations) : base(representations.First().Database) { mRepresentations.AddRange(representations); }
		protected override void initialize()
		{
			base.initialize();
			// A new representation gains this in OfProductRepresentation once, guarded by
			// Contains; a removed one loses it; null entries are skipped.
			mRepresentations.CollectionChanged += (sender, e) =>
			{
				if (e.NewItems != null)
					foreach (IfcShapeModel rep in e.NewItems)
						if (rep != null && !rep.mOfProductRepresentation.Contains(this))
							rep.mOfProductRepresentation.Add(this);
				if (e.OldItems != null)
					foreach (IfcShapeModel rep in e.OldItems)
						rep?.mOfProductRepresentation.Remove(this);
			};
		}

		protected static string textToString(string text) { return string.IsNullOrEmpty(text) ? "$" : "'" + ParserSTEP.Encode(text) + "'"; }
		/// <summary>
		/// Writes name, description and the representation links in list order; for example, no
		/// name or description with representations #30 and #31 gives $,$,(#30,#31).
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return textToString(mName) + "," + textToString(mDescription) + ",(" + string.Join(",", mRepresentations.Select(x => "#" + x.StepId)) + ")"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDescription = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// Links that resolve to something other than an IfcShapeModel are skipped.
			foreach (int id in ParserSTEP.StripListLink(str, ref pos, len))
			{
				if (dictionary[id] is IfcShapeModel rep)
					mRepresentations.Add(rep);
			}
		}
		/// <summary>
		/// Collects from the base, then from each representation, which in turn collects from its
		/// items.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcShapeModel rep in mRepresentations)
				result.AddRange(rep.Extract<T>());
			return result;
		}
		/// <summary>
		/// Works on a copy of the list; with children set, a representation that no other product
		/// shape uses is disposed along with its own children.
		/// </summary>
		protected override bool DisposeWorker(bool children)
		{
			foreach (IfcShapeModel rep in mRepresentations.ToList())
			{
				rep.mOfProductRepresentation.Remove(this);
				if (children && rep.mOfProductRepresentation.Count == 0)
					rep.Dispose(true);
			}
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcStyleAssignmentSelect: SELECT (IfcPresentationStyle, IfcPresentationStyleAssignment).</summary>
	public interface IfcStyleAssignmentSelect : IBaseClassIfc { }

	/// <summary>IfcStyledItem: Item OPTIONAL IfcRepresentationItem; Styles SET [1:?] OF IfcStyleAssignmentSelect; Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public partial class IfcStyledItem : IfcRepresentationItem
	{
		/// <summary>Styles an item takes over from what contains it.</summary>
		internal class InheritedStyles
		{
			internal List<IfcStyledItem> mStyledItems = new List<IfcStyledItem>();
		}

		/// <summary>
		/// Set through Item so the item's mStyledByItem points back here.
		/// </summary>
		internal IfcRepresentationItem mItem = null;
		internal SET<IfcStyleAssignmentSelect> mStyles = new SET<IfcStyleAssignmentSelect>();
		internal string mName = "";
		/// <summary>The item styled; setting it sets the item's StyledByItem.</summary>
		public IfcRepresentationItem Item
		{
			get { return mItem; }
			set
			{
				// The old item is released only if its mStyledByItem still points to this, so an
				// item restyled elsewhere keeps its newer styled item; the new item is then
				// pointed at this, replacing any earlier one.
				if (mItem != null && mItem.mStyledByItem == this)
					mItem.mStyledByItem = null;
				mItem = value;
				if (value != null)
					value.mStyledByItem = this;
			}
		}
		public SET<IfcStyleAssignmentSelect> Styles { get { return mStyles; } }
		public string Name { get { return mName; } set { mName = value ?? ""; } }

		internal IfcStyledItem() : base() { }
		/// <summary>
		/// Each style is duplicated into db in turn, and the name is copied.
		/// </summary>
		internal IfcStyledItem(DatabaseIfc db, IfcStyledItem i, DuplicateOptions options) : base(db, i, options)
		{
			foreach (IfcStyleAssignmentSelect style in i.mStyles)
				mStyles.Add(db.Factory.Duplicate(style, options));
			mName = i.mName;
		}
		/// <summary>
		/// Item is set through the property so the item's mStyledByItem points here.
		/// </summary>
		public IfcStyledItem(IfcRepresentationItem item, IfcStyleAssignmentSelect style) : base(item.Database) { Item = item; mStyles.Add(style); }
		public IfcStyledItem(IfcRepresentationItem item, IEnumerable<IfcStyleAssignmentSelect> styles) : base(item.Database) { Item = item; mStyles.AddRange(styles); }

		/// <summary>
		/// Two styled items are duplicates when their names match exactly, their style counts are
		/// equal and their styles compare pairwise within tol; the styled items themselves are not
		/// compared.
		/// </summary>
		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcStyledItem s = e as IfcStyledItem;
			if (s == null || string.Compare(s.mName, mName) != 0 || s.mStyles.Count != mStyles.Count)
				return false;
			// Styles compare by position, so the same styles in a different order are not
			// duplicates; a style that is not a BaseClassIfc also fails the test.
			for (int i = 0; i < mStyles.Count; i++)
			{
				if (!(mStyles[i] is BaseClassIfc a) || !a.isDuplicate(s.mStyles[i] as BaseClassIfc, tol))
					return false;
			}
			return true;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Writes the optional item link, the style links in parentheses and then the name or
			// $; for example, style #41 with no name ends the string with ,(#41),$.
			return ParserSTEP.ObjToLinkString(mItem) + ",(" + string.Join(",", mStyles.Select(x => "#" + x.StepId)) + ")," + (string.IsNullOrEmpty(mName) ? "$" : "'" + ParserSTEP.Encode(mName) + "'");
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Only a positive id is looked up, so an absent item leaves Item null; otherwise the
			// property links the item back to this.
			int id = ParserSTEP.StripLink(str, ref pos, len);
			if (id > 0)
				Item = dictionary[id] as IfcRepresentationItem;
			// Links that resolve to anything other than a style assignment select are skipped.
			foreach (int s in ParserSTEP.StripListLink(str, ref pos, len))
			{
				if (dictionary[s] is IfcStyleAssignmentSelect style)
					mStyles.Add(style);
			}
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
}
