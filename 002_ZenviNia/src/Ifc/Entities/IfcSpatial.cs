/*
 * Models the spatial side of an IFC model: spatial elements and structures (site, building,
 * storey, zone), groups and systems, grids with their axes, presentation layers, and map
 * conversion. Each class writes its attributes to STEP text after its base's and parses them back
 * in the same order, with release checks choosing the pre-IFC4 or the later form. Spatial elements
 * take other spatial elements as aggregated parts and all other products through a containment
 * relationship. getChildElements supplies the products for meshing and for moving placements into
 * local coordinates. Relationship objects keep both directions in step: setting or adding on one
 * side also records the link on the other.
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
	/// <summary>IfcSpatialElement: IfcProduct's attributes; LongName OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcSpatialElement : IfcProduct
	{
		/// <summary>
		/// Holds the element's long name. It starts empty, and the setter maps null to an empty
		/// string.
		/// </summary>
		internal string mLongName = "";
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }
		/// <summary>
		/// The containment relationships this element heads, and the system relationships that
		/// serve it. IfcRelServicesBuildings.addRelated fills the second set.
		/// </summary>
		internal SET<IfcRelContainedInSpatialStructure> mContainsElements = new SET<IfcRelContainedInSpatialStructure>();
		internal SET<IfcRelServicesBuildings> mServicedBySystems = new SET<IfcRelServicesBuildings>();
		public SET<IfcRelContainedInSpatialStructure> ContainsElements { get { return mContainsElements; } }
		public SET<IfcRelServicesBuildings> ServicedBySystems { get { return mServicedBySystems; } }

		protected IfcSpatialElement() : base() { }
		protected IfcSpatialElement(DatabaseIfc db) : base(db) { }
		protected IfcSpatialElement(DatabaseIfc db, IfcSpatialElement e, DuplicateOptions options) : base(db, e, options)
		{
			mLongName = e.mLongName;
			// With downstream duplication, each contained product is copied and added through
			// addElement, so the copy gets a single containment relationship.
			if (options != null && options.DuplicateDownstream)
			{
				foreach (IfcProduct p in e.mContainsElements.SelectMany(x => x.RelatedElements).ToList())
					addElement(db.Factory.Duplicate(p, options));
			}
		}
		protected IfcSpatialElement(IfcObjectDefinition host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { Name = name; }
		/// <summary>A spatial element named name at the world origin (the model's first spatial element).</summary>
		protected IfcSpatialElement(DatabaseIfc db, string name) : base(db)
		{
			Name = name;
			// Uses the factory's shared XY-plane placement as the base of a new local placement.
			ObjectPlacement = new IfcLocalPlacement(db.Factory.XYPlanePlacement);
		}

		/// <summary>Spatial elements take products as contained elements (spatial elements as parts).</summary>
		internal override void addProduct(IfcProduct product)
		{
			// Example: a storey added to a building becomes an aggregated part, while a wall added
			// to a storey becomes a contained element.
			if (product is IfcSpatialElement)
				AddAggregated(product);
			else
				addElement(product);
		}
		public void addElement(IfcProduct product)
		{
			// A null product is ignored. The first containment relationship is reused, and one is
			// created with this element as the structure when there is none.
			if (product == null)
				return;
			IfcRelContainedInSpatialStructure contained = mContainsElements.FirstOrDefault();
			if (contained == null)
				contained = new IfcRelContainedInSpatialStructure(this);
			contained.addRelated(product);
		}
		/// <summary>The structural analysis model serving this element (or, with searchChildren, one of its parts), null for none.</summary>
		internal IfcStructuralAnalysisModel FindStructAnalysisModel(bool searchChildren)
		{
			// Looks only at this element's own servicing systems first. When none of them is a
			// structural analysis model and searchChildren is true, it searches aggregated spatial
			// children depth first and returns the first model found.
			IfcStructuralAnalysisModel model = mServicedBySystems.Select(x => x.RelatingSystem).OfType<IfcStructuralAnalysisModel>().FirstOrDefault();
			if (model != null || !searchChildren)
				return model;
			foreach (IfcSpatialElement child in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcSpatialElement>())
			{
				model = child.FindStructAnalysisModel(true);
				if (model != null)
					return model;
			}
			return null;
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			// Adds the content of every contained product to the base result.
			foreach (IfcProduct p in mContainsElements.SelectMany(x => x.RelatedElements))
				result.AddRange(p.Extract<T>());
			return result;
		}

		/// <summary>
		/// LongName is appended after the product attributes.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Opt(mLongName); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mLongName = StepText.ReadString(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			setAttribute(obj, "LongName", mLongName);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["LongName"];
			if (token != null)
				LongName = JsonIFCExtensions.GetValue<string>(token);
		}
	}

	/// <summary>IfcSpatialStructureElement: IfcSpatialElement's attributes; CompositionType OPTIONAL IfcElementCompositionEnum (mandatory before IFC4).</summary>
	[Serializable]
	public abstract partial class IfcSpatialStructureElement : IfcSpatialElement
	{
		/// <summary>
		/// Defaults to ELEMENT. parse sets NOTDEFINED when no enum value can be read.
		/// </summary>
		internal IfcElementCompositionEnum mCompositionType = IfcElementCompositionEnum.ELEMENT;
		public IfcElementCompositionEnum CompositionType { get { return mCompositionType; } set { mCompositionType = value; } }

		protected IfcSpatialStructureElement() : base() { }
		protected IfcSpatialStructureElement(DatabaseIfc db, IfcSpatialStructureElement e, DuplicateOptions options) : base(db, e, options) { mCompositionType = e.mCompositionType; }
		protected IfcSpatialStructureElement(IfcObjectDefinition host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		protected IfcSpatialStructureElement(DatabaseIfc db, string name) : base(db, name) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			IfcElementCompositionEnum composition = mCompositionType;
			// NOTDEFINED has two written forms. Pre-IFC4 output writes .ELEMENT., because the
			// attribute is mandatory there. IFC4 and later write $, leaving it unset.
			if (composition == IfcElementCompositionEnum.NOTDEFINED)
				return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? ",.ELEMENT." : ",$");
			return base.BuildStringSTEP(release) + "," + StepText.Enum(composition);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// When ReadEnum returns false, the field becomes NOTDEFINED, so a later write gives $
			// for IFC4 and later, or .ELEMENT. for older releases.
			if (!StepText.ReadEnum(str, ref pos, len, ref mCompositionType))
				mCompositionType = IfcElementCompositionEnum.NOTDEFINED;
		}
		/// <summary>Lets the elements be placed relative to this element's placement (which becomes the identity placement at its origin).</summary>
		internal void EnableLocalCoordinates()
		{
			foreach (IfcProduct product in getChildElements())
			{
				IfcLocalPlacement placement = product.ObjectPlacement as IfcLocalPlacement;
				// Changes only products whose local placement has no parent and is not this
				// element's own placement. Products already placed relative to something keep
				// their placement.
				if (placement != null && placement.PlacementRelTo == null && mObjectPlacement != null && placement != mObjectPlacement)
				{
					Plane plane = placement.PlacementPlane();
					// Re-expresses the product's world plane in the frame of this element's
					// placement plane before the new relative placement is built from it.
					plane.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, mObjectPlacement.PlacementPlane()));
					// The product gets a new local placement relative to this element's placement,
					// using the transformed plane.
					product.ObjectPlacement = new IfcLocalPlacement(mObjectPlacement, new IfcAxis2Placement3D(mDatabase, plane));
				}
			}
		}
	}

	/// <summary>IfcFacility (IFC4X3): IfcSpatialStructureElement's attributes. Its subtypes add theirs.</summary>
	[Serializable]
	public abstract partial class IfcFacility : IfcSpatialStructureElement
	{
		protected IfcFacility() : base() { }
		protected IfcFacility(DatabaseIfc db, IfcFacility f, DuplicateOptions options) : base(db, f, options) { }
		protected IfcFacility(IfcObjectDefinition host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		protected IfcFacility(DatabaseIfc db, string name) : base(db, name) { }
	}

	/// <summary>IfcSite: IfcSpatialStructureElement's attributes; RefLatitude, RefLongitude OPTIONAL IfcCompoundPlaneAngleMeasure; RefElevation OPTIONAL IfcLengthMeasure;
	/// LandTitleNumber OPTIONAL IfcLabel; SiteAddress OPTIONAL IfcPostalAddress (written unset).</summary>
	[Serializable]
	public partial class IfcSite : IfcSpatialStructureElement
	{
		/// <summary>
		/// Compound angles are stored as integer lists, with null meaning unset. compound writes $
		/// unless the list has at least three parts.
		/// </summary>
		internal List<int> mRefLatitude = null, mRefLongitude = null;
		/// <summary>
		/// Defaults to NaN, and stays NaN unless it is set or parsed.
		/// </summary>
		internal double mRefElevation = double.NaN;
		internal string mLandTitleNumber = "";
		public double RefElevation { get { return mRefElevation; } set { mRefElevation = value; } }
		public string LandTitleNumber { get { return mLandTitleNumber; } set { mLandTitleNumber = value ?? ""; } }

		internal IfcSite() : base() { }
		internal IfcSite(DatabaseIfc db, IfcSite s, DuplicateOptions options) : base(db, s, options)
		{
			mRefLatitude = s.mRefLatitude;
			mRefLongitude = s.mRefLongitude;
			mRefElevation = s.mRefElevation;
			mLandTitleNumber = s.mLandTitleNumber;
		}
		public IfcSite(DatabaseIfc db, string name) : base(db, name) { }
		public IfcSite(IfcSite host, string name) : base(host, name, null, null) { }

		/// <summary>The first building of this site, else a new one named name.</summary>
		internal IfcBuilding getBuilding(string name)
		{
			// Returns the first building among the aggregated parts. Otherwise it constructs a new
			// building with this site as its host.
			IfcBuilding building = mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcBuilding>().FirstOrDefault();
			if (building != null)
				return building;
			building = new IfcBuilding(this, name);
			return building;
		}
		internal List<Mesh> getMesh(Transform xTrans, MeshingParameters mp) { return IfcBuilding.productMeshes(this, xTrans, mp); }

		/// <summary>
		/// Example: [51,30,0] is written as (51,30,0), while null or [51,30] is written as $.
		/// </summary>
		private static string compound(List<int> angle) { return angle == null || angle.Count < 3 ? "$" : "(" + string.Join(",", angle) + ")"; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Written order: latitude, longitude, elevation, land title number, and then $ for the
			// site address, which is never written.
			return base.BuildStringSTEP(release) + "," + compound(mRefLatitude) + "," + compound(mRefLongitude) + "," + StepText.Length(mRefElevation) + "," + StepText.Opt(mLandTitleNumber) + ",$";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			string field = ParserSTEP.StripField(str, ref pos, len);
			// Only a field starting with "(" is parsed as an integer list. Anything else, such as
			// $, leaves the angle null.
			mRefLatitude = field.StartsWith("(") ? ParserSTEP.SplitListSTPIntegers(field) : null;
			field = ParserSTEP.StripField(str, ref pos, len);
			mRefLongitude = field.StartsWith("(") ? ParserSTEP.SplitListSTPIntegers(field) : null;
			mRefElevation = ParserSTEP.StripDouble(str, ref pos, len);
			mLandTitleNumber = StepText.ReadString(str, ref pos, len);
			// Skips the site address field, so the position moves past it without storing
			// anything.
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcBuilding: IfcSpatialStructureElement's attributes; ElevationOfRefHeight, ElevationOfTerrain OPTIONAL IfcLengthMeasure; BuildingAddress OPTIONAL (written unset).</summary>
	[Serializable]
	public partial class IfcBuilding : IfcFacility
	{
		/// <summary>
		/// Both elevations default to NaN until they are set or parsed.
		/// </summary>
		internal double mElevationOfRefHeight = double.NaN, mElevationOfTerrain = double.NaN;
		public double ElevationOfRefHeight { get { return mElevationOfRefHeight; } set { mElevationOfRefHeight = value; } }
		public double ElevationOfTerrain { get { return mElevationOfTerrain; } set { mElevationOfTerrain = value; } }

		internal IfcBuilding() : base() { }
		internal IfcBuilding(DatabaseIfc db, IfcBuilding b, DuplicateOptions options) : base(db, b, options)
		{
			mElevationOfRefHeight = b.mElevationOfRefHeight;
			mElevationOfTerrain = b.mElevationOfTerrain;
		}
		/// <summary>A building named name at the world origin.</summary>
		public IfcBuilding(DatabaseIfc db, string name) : base(db, name) { }
		public IfcBuilding(IfcSpatialStructureElement host, string name) : base(host, name, null, null) { }
		public IfcBuilding(IfcSpatialStructureElement host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }

		/// <summary>The meshes of the products in element (each a product's meshes transformed by its placement and xTrans).</summary>
		internal static List<Mesh> productMeshes(IfcSpatialElement element, Transform xTrans, MeshingParameters mp)
		{
			List<Mesh> result = new List<Mesh>();
			// Products without a representation are skipped.
			foreach (IfcProduct product in element.getChildElements())
			{
				if (product.Representation == null)
					continue;
				// In Rhino, a product of transforms applies the right-hand one first, so each mesh
				// is moved by the product's placement and then by xTrans.
				Transform t = xTrans * product.PlacementTransform();
				foreach (IfcRepresentationItem item in product.Representation.Representations.SelectMany(x => x.Items))
				{
					// Each representation item is meshed with fresh generation options for the
					// product's database and a new geometry cache. Items that give no mesh are
					// skipped.
					Mesh mesh = item.getMeshInstance(new IfcRepresentationItem.GeometryGenerateOptions(product.Database), new IfcProduct.GeometryCache());
					if (mesh == null)
						continue;
					mesh.Transform(t);
					result.Add(mesh);
				}
			}
			return result;
		}
		internal List<Mesh> getMesh(Transform xTrans, MeshingParameters mp) { return productMeshes(this, xTrans, mp); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Written order: elevation of the reference height, elevation of the terrain, and then
			// $ for the building address.
			return base.BuildStringSTEP(release) + "," + StepText.Length(mElevationOfRefHeight) + "," + StepText.Length(mElevationOfTerrain) + ",$";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mElevationOfRefHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mElevationOfTerrain = ParserSTEP.StripDouble(str, ref pos, len);
			// Skips the building address field without storing it.
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcBuildingStorey: IfcSpatialStructureElement's attributes; Elevation OPTIONAL IfcLengthMeasure.</summary>
	[Serializable]
	public partial class IfcBuildingStorey : IfcSpatialStructureElement
	{
		/// <summary>
		/// NaN means no elevation was given. ElevationPlane treats that as 0.
		/// </summary>
		internal double mElevation = double.NaN;
		public double Elevation { get { return mElevation; } set { mElevation = value; } }
		/// <summary>The horizontal plane of the storey's placement (at its elevation when it has no placement).</summary>
		public Plane ElevationPlane
		{
			get
			{
				// With a placement, the plane's origin is kept but its axes are forced to world X
				// and Y, so any rotation of the placement is dropped.
				if (mObjectPlacement != null)
				{
					Plane plane = mObjectPlacement.PlacementPlane();
					return new Plane(plane.Origin, Vector3d.XAxis, Vector3d.YAxis);
				}
				// Example: with no placement and an elevation of 3.2, the plane sits at (0,0,3.2).
				// With NaN, it sits at the origin.
				return new Plane(new Point3d(0, 0, double.IsNaN(mElevation) ? 0 : mElevation), Vector3d.XAxis, Vector3d.YAxis);
			}
		}

		internal IfcBuildingStorey() : base() { }
		internal IfcBuildingStorey(DatabaseIfc db, IfcBuildingStorey s, DuplicateOptions options) : base(db, s, options) { mElevation = s.mElevation; }
		public IfcBuildingStorey(IfcObjectDefinition host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		/// <summary>A storey of host named name at elevation (placed that high above the host's placement).</summary>
		public IfcBuildingStorey(IfcObjectDefinition host, string name, double elevation) : base(host, name, storeyPlacement(host, elevation), null) { mElevation = elevation; }
		private static IfcObjectPlacement storeyPlacement(IfcObjectDefinition host, double elevation)
		{
			DatabaseIfc db = host.Database;
			// An elevation whose absolute value is within the database tolerance reuses the
			// factory's XY-plane placement. Otherwise a new point at (0,0,elevation) is created.
			IfcAxis2Placement3D placement = Math.Abs(elevation) < db.Tolerance ? db.Factory.XYPlanePlacement : new IfcAxis2Placement3D(new IfcCartesianPoint(db, 0, 0, elevation));
			IfcProduct product = host as IfcProduct;
			// When the host is a product with a placement, the storey is placed relative to it.
			// Example: elevation 3.2 under a placed building gives a placement 3.2 above the
			// building's. Otherwise the storey's placement has no parent.
			return product == null || product.ObjectPlacement == null ? new IfcLocalPlacement(placement) : new IfcLocalPlacement(product.ObjectPlacement, placement);
		}

		/// <summary>
		/// Elevation is appended after the composition type.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Length(mElevation); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mElevation = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcSpatialZone (IFC4): IfcSpatialElement's attributes; PredefinedType OPTIONAL IfcSpatialZoneTypeEnum.</summary>
	[Serializable]
	public partial class IfcSpatialZone : IfcSpatialElement
	{
		/// <summary>
		/// Defaults to NOTDEFINED, and is left as it is when parsing reads no value.
		/// </summary>
		internal IfcSpatialZoneTypeEnum mPredefinedType = IfcSpatialZoneTypeEnum.NOTDEFINED;
		public IfcSpatialZoneTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcSpatialZone() : base() { }
		internal IfcSpatialZone(DatabaseIfc db, IfcSpatialZone z, DuplicateOptions options) : base(db, z, options) { mPredefinedType = z.mPredefinedType; }
		public IfcSpatialZone(IfcObjectDefinition host, string name, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, name, placement, representation) { }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Occurrence(mPredefinedType, release); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcGroup: IfcObject's attributes. Its members are assigned by IfcRelAssignsToGroup.</summary>
	[Serializable]
	public partial class IfcGroup : IfcObject
	{
		/// <summary>
		/// The group-assignment relationships whose relating group is this group. AddRelated reuses
		/// the first one.
		/// </summary>
		internal SET<IfcRelAssignsToGroup> mIsGroupedBy = new SET<IfcRelAssignsToGroup>();
		public SET<IfcRelAssignsToGroup> IsGroupedBy { get { return mIsGroupedBy; } }

		internal IfcGroup() : base() { }
		internal IfcGroup(DatabaseIfc db, IfcGroup g, DuplicateOptions options) : base(db, g, options)
		{
			if (options != null && options.DuplicateDownstream)
			{
				// With downstream duplication, each member is copied and added through AddRelated,
				// so the copy gets one assignment relationship.
				foreach (IfcObjectDefinition o in g.mIsGroupedBy.SelectMany(x => x.RelatedObjects).ToList())
					AddRelated(db.Factory.Duplicate(o, options));
			}
		}
		public IfcGroup(DatabaseIfc db, string name) : base(db) { Name = name; }
		/// <summary>A group of the objects (none given: an empty group with no database is not possible, so objects must hold one).</summary>
		public IfcGroup(IEnumerable<IfcObjectDefinition> objects) : base(objects.First().Database)
		{
			// The group takes its database from the first object. Enumerable.First throws on an
			// empty sequence.
			new IfcRelAssignsToGroup(objects, this);
		}

		public void AddRelated(IfcObjectDefinition o)
		{
			if (o == null)
				return;
			// A null object is ignored. The first assignment relationship is reused, and one is
			// created with this group when none exists.
			IfcRelAssignsToGroup assigns = mIsGroupedBy.FirstOrDefault();
			if (assigns == null)
				assigns = new IfcRelAssignsToGroup(this);
			assigns.addRelated(o);
		}
		public void AddRelated(IEnumerable<IfcObjectDefinition> objects)
		{
			foreach (IfcObjectDefinition o in objects)
				AddRelated(o);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcObjectDefinition o in mIsGroupedBy.SelectMany(x => x.RelatedObjects))
			{
				// Skips the group itself, so a group listed among its own members does not recurse
				// into itself.
				if (o != this)
					result.AddRange(o.Extract<T>());
			}
			return result;
		}
	}

	/// <summary>IfcSystem: IfcGroup's attributes.</summary>
	[Serializable]
	public partial class IfcSystem : IfcGroup
	{
		/// <summary>
		/// The IfcRelServicesBuildings relationships with this system as their relating system.
		/// That relationship's RelatingSystem setter keeps this set up to date.
		/// </summary>
		internal SET<IfcRelServicesBuildings> mServicesBuildings = new SET<IfcRelServicesBuildings>();
		public SET<IfcRelServicesBuildings> ServicesBuildings { get { return mServicesBuildings; } }

		internal IfcSystem() : base() { }
		internal IfcSystem(DatabaseIfc db, IfcSystem s, DuplicateOptions options) : base(db, s, options) { }
		public IfcSystem(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>A system named name serving facility.</summary>
		public IfcSystem(IfcSpatialElement facility, string name) : base(facility.Database, name) { new IfcRelServicesBuildings(this, facility); }
	}

	/// <summary>IfcDistributionSystem (IFC4): IfcSystem's attributes; LongName OPTIONAL IfcLabel; PredefinedType OPTIONAL IfcDistributionSystemEnum.</summary>
	[Serializable]
	public partial class IfcDistributionSystem : IfcSystem
	{
		internal string mLongName = "";
		internal IfcDistributionSystemEnum mPredefinedType = IfcDistributionSystemEnum.NOTDEFINED;
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }
		public IfcDistributionSystemEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcDistributionSystem() : base() { }
		internal IfcDistributionSystem(DatabaseIfc db, IfcDistributionSystem s, DuplicateOptions options) : base(db, s, options) { mLongName = s.mLongName; mPredefinedType = s.mPredefinedType; }
		public IfcDistributionSystem(IfcSpatialElement facility, string name, IfcDistributionSystemEnum type) : base(facility, name) { mPredefinedType = type; }
		/// <summary>
		/// A pre-IFC4 database writes this entity as IFCSYSTEM. BuildStringSTEP drops LongName and
		/// PredefinedType for those releases, so the record carries only IfcSystem's attributes.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 ? "IFCSYSTEM" : base.StepClassName; } }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// IFC4 and later append LongName and then the predefined type text.
			return base.BuildStringSTEP(release) + "," + StepText.Opt(mLongName) + PredefinedTypeText.Occurrence(mPredefinedType, release);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mLongName = StepText.ReadString(str, ref pos, len);
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcRelServicesBuildings: IfcRelationship's attributes; RelatingSystem IfcSystem; RelatedBuildings SET of IfcSpatialElement.</summary>
	[Serializable]
	public partial class IfcRelServicesBuildings : IfcRelConnects
	{
		/// <summary>
		/// The setter keeps both sides in step. It removes this relationship from the old system's
		/// set and adds it to the new system's set, without duplicating it.
		/// </summary>
		internal IfcSystem mRelatingSystem = null;
		internal SET<IfcSpatialElement> mRelatedBuildings = new SET<IfcSpatialElement>();
		public IfcSystem RelatingSystem
		{
			get { return mRelatingSystem; }
			set
			{
				if (mRelatingSystem != null)
					mRelatingSystem.mServicesBuildings.Remove(this);
				mRelatingSystem = value;
				if (value != null && !value.mServicesBuildings.Contains(this))
					value.mServicesBuildings.Add(this);
			}
		}
		public SET<IfcSpatialElement> RelatedBuildings { get { return mRelatedBuildings; } }

		internal IfcRelServicesBuildings() : base() { }
		internal IfcRelServicesBuildings(DatabaseIfc db, IfcRelServicesBuildings r, DuplicateOptions options) : base(db, r, options)
		{
			// Both the system and every served element are duplicated and linked through the
			// setter and addRelated, so the back-links are set on the copies.
			RelatingSystem = db.Factory.Duplicate(r.mRelatingSystem, options);
			foreach (IfcSpatialElement e in r.mRelatedBuildings)
				addRelated(db.Factory.Duplicate(e, options));
		}
		public IfcRelServicesBuildings(IfcSystem system, IfcSpatialElement building) : base(system.Database)
		{
			RelatingSystem = system;
			addRelated(building);
		}
		internal void addRelated(IfcSpatialElement building)
		{
			// Ignores null and duplicates. It also records this relationship in the element's
			// mServicedBySystems, which is where FindStructAnalysisModel looks for it.
			if (building == null || mRelatedBuildings.Contains(building))
				return;
			mRelatedBuildings.Add(building);
			building.mServicedBySystems.Add(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns an empty string, instead of attribute text, when there is no system or no
			// served element.
			if (mRelatingSystem == null || mRelatedBuildings.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingSystem) + "," + StepText.Links(mRelatedBuildings);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Reads through the setter and addRelated rather than into the fields directly, so the
			// parsed relationship restores its links on the system and on each element.
			RelatingSystem = StepText.ReadLink<IfcSystem>(str, ref pos, len, dictionary);
			foreach (IfcSpatialElement e in StepText.ReadLinks<IfcSpatialElement>(str, ref pos, len, dictionary))
				addRelated(e);
		}
	}

	/// <summary>IfcGrid: IfcProduct's attributes; UAxes LIST, VAxes LIST, WAxes OPTIONAL LIST of IfcGridAxis; PredefinedType OPTIONAL IfcGridTypeEnum (IFC4).</summary>
	[Serializable]
	public partial class IfcGrid : IfcProduct
	{
		/// <summary>
		/// U and V axes are written as plain lists, while the W axes are written as an optional
		/// list.
		/// </summary>
		internal LIST<IfcGridAxis> mUAxes = new LIST<IfcGridAxis>(), mVAxes = new LIST<IfcGridAxis>(), mWAxes = new LIST<IfcGridAxis>();
		internal IfcGridTypeEnum mPredefinedType = IfcGridTypeEnum.NOTDEFINED;
		public LIST<IfcGridAxis> UAxes { get { return mUAxes; } }
		public LIST<IfcGridAxis> VAxes { get { return mVAxes; } }
		public LIST<IfcGridAxis> WAxes { get { return mWAxes; } }
		public IfcGridTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcGrid() : base() { }
		internal IfcGrid(DatabaseIfc db, IfcGrid g, DuplicateOptions options) : base(db, g, options)
		{
			mUAxes.AddRange(g.mUAxes.Select(x => db.Factory.Duplicate(x, options)));
			mVAxes.AddRange(g.mVAxes.Select(x => db.Factory.Duplicate(x, options)));
			mWAxes.AddRange(g.mWAxes.Select(x => db.Factory.Duplicate(x, options)));
			mPredefinedType = g.mPredefinedType;
		}
		/// <summary>A grid of the axes in host (at its placement), with a geometric curve set of the axes' curves as its representation. genData receives the step ids made.</summary>
		public IfcGrid(IfcObjectDefinition host, IEnumerable<IfcGridAxis> uAxes, IEnumerable<IfcGridAxis> vAxes, IEnumerable<IfcGridAxis> wAxes, List<int> genData) : base(host, null, null)
		{
			if (uAxes != null)
				mUAxes.AddRange(uAxes);
			if (vAxes != null)
				mVAxes.AddRange(vAxes);
			if (wAxes != null)
				mWAxes.AddRange(wAxes);
			// The base is given no placement, so one is created on the factory's XY-plane
			// placement when the base has not set one.
			if (ObjectPlacement == null)
				ObjectPlacement = new IfcLocalPlacement(mDatabase.Factory.XYPlanePlacement);
			// A non-null genData receives this grid's step id.
			genData?.Add(StepId);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The predefined type is written only for IFC4 and later, and parse reads it under the
			// same condition.
			return base.BuildStringSTEP(release) + "," + StepText.Links(mUAxes) + "," + StepText.Links(mVAxes) + "," + StepText.Links(mWAxes, true) +
				(release < ReleaseVersion.IFC4 ? "" : PredefinedTypeText.Occurrence(mPredefinedType, release));
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mUAxes.AddRange(StepText.ReadLinks<IfcGridAxis>(str, ref pos, len, dictionary));
			mVAxes.AddRange(StepText.ReadLinks<IfcGridAxis>(str, ref pos, len, dictionary));
			mWAxes.AddRange(StepText.ReadLinks<IfcGridAxis>(str, ref pos, len, dictionary));
			if (release >= ReleaseVersion.IFC4)
				StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcGridAxis: AxisTag OPTIONAL IfcLabel; AxisCurve IfcCurve; SameSense IfcBoolean.</summary>
	[Serializable]
	public partial class IfcGridAxis : BaseClassIfc, NamedObjectIfc
	{
		internal string mAxisTag = "";
		internal IfcCurve mAxisCurve = null;
		internal bool mSameSense = true;
		public string AxisTag { get { return mAxisTag; } set { mAxisTag = value ?? ""; } }
		/// <summary>
		/// Name is another view of AxisTag, so setting either one changes both.
		/// </summary>
		public string Name { get { return AxisTag; } set { AxisTag = value; } }
		public IfcCurve AxisCurve { get { return mAxisCurve; } set { mAxisCurve = value; } }
		public bool SameSense { get { return mSameSense; } set { mSameSense = value; } }

		internal IfcGridAxis() : base() { }
		internal IfcGridAxis(DatabaseIfc db, IfcGridAxis a, DuplicateOptions options) : base(db, a)
		{
			mAxisTag = a.mAxisTag;
			mAxisCurve = db.Factory.Duplicate(a.mAxisCurve, options);
			mSameSense = a.mSameSense;
		}
		/// <summary>
		/// The axis's database is used, so a null axis throws before any field is set.
		/// </summary>
		public IfcGridAxis(string tag, IfcCurve axis, bool sameSense) : base(axis.Database)
		{
			mAxisTag = tag;
			mAxisCurve = axis;
			mSameSense = sameSense;
		}
		/// <summary>The axis as a curve (reversed when not in the same sense).</summary>
		internal Curve ConvertCurve(double tol)
		{
			// A missing axis curve gives null.
			if (mAxisCurve == null)
				return null;
			// The curve is built with tol as the deviation tolerance and a new geometry cache, and
			// is reversed when SameSense is false.
			Curve curve = mAxisCurve.Curve(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase) { DeviationTolerance = tol }, new IfcProduct.GeometryCache());
			if (curve != null && !mSameSense)
				curve.Reverse();
			return curve;
		}

		/// <summary>
		/// Written order: tag, curve link, sense flag. parse reads them in the same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mAxisTag) + "," + ParserSTEP.ObjToLinkString(mAxisCurve) + "," + ParserSTEP.BoolToString(mSameSense); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mAxisTag = StepText.ReadString(str, ref pos, len);
			mAxisCurve = StepText.ReadLink<IfcCurve>(str, ref pos, len, dictionary);
			mSameSense = ParserSTEP.StripBool(str, ref pos, len);
		}
	}

	/// <summary>IfcLayeredItem: SELECT (IfcRepresentationItem, IfcRepresentation).</summary>
	public interface IfcLayeredItem : IBaseClassIfc { }

	/// <summary>IfcPresentationLayerAssignment: Name IfcLabel; Description OPTIONAL IfcText; AssignedItems SET of IfcLayeredItem; Identifier OPTIONAL IfcIdentifier.</summary>
	[Serializable]
	public partial class IfcPresentationLayerAssignment : BaseClassIfc, NamedObjectIfc
	{
		internal string mName = "", mDescription = "", mIdentifier = "";
		internal SET<IfcLayeredItem> mAssignedItems = new SET<IfcLayeredItem>();
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public string Identifier { get { return mIdentifier; } set { mIdentifier = value ?? ""; } }
		public SET<IfcLayeredItem> AssignedItems { get { return mAssignedItems; } }

		internal IfcPresentationLayerAssignment() : base() { }
		internal IfcPresentationLayerAssignment(DatabaseIfc db, IfcPresentationLayerAssignment a, DuplicateOptions options) : base(db, a)
		{
			mName = a.mName;
			mDescription = a.mDescription;
			mIdentifier = a.mIdentifier;
		}
		public IfcPresentationLayerAssignment(DatabaseIfc db, string name) : base(db) { mName = name; }
		/// <summary>
		/// The layer takes its database from the first item, so items must not be empty.
		/// </summary>
		public IfcPresentationLayerAssignment(string name, IEnumerable<IfcLayeredItem> items) : base(items.First().Database)
		{
			mName = name;
			foreach (IfcLayeredItem item in items)
				addItem(item);
		}
		public void addItem(IfcLayeredItem item)
		{
			// Ignores null and duplicates. Representation items also get this layer set as their
			// LayerAssignment, while other layered items are only listed in the set.
			if (item == null || mAssignedItems.Contains(item))
				return;
			mAssignedItems.Add(item);
			if (item is IfcRepresentationItem representationItem)
				representationItem.LayerAssignment = this;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Returns an empty string when no items are assigned. Name goes through Str rather
			// than Opt, as it is the one required text attribute.
			if (mAssignedItems.Count == 0)
				return "";
			return StepText.Str(mName) + "," + StepText.Opt(mDescription) + "," + StepText.Links(mAssignedItems) + "," + StepText.Opt(mIdentifier);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
			// Items are added through addItem, so parsed representation items get their layer
			// back-link again.
			foreach (IfcLayeredItem item in StepText.ReadLinks<IfcLayeredItem>(str, ref pos, len, dictionary))
				addItem(item);
			mIdentifier = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcMapConversion (IFC4): SourceCRS IfcCoordinateReferenceSystemSelect; TargetCRS IfcCoordinateReferenceSystem; Eastings, Northings, OrthogonalHeight IfcLengthMeasure;
	/// XAxisAbscissa, XAxisOrdinate, Scale OPTIONAL IfcReal.</summary>
	[Serializable]
	public partial class IfcMapConversion : IfcCoordinateOperation
	{
		/// <summary>
		/// Source and target are typed as BaseClassIfc, so any entity can be assigned to them here.
		/// </summary>
		internal BaseClassIfc mSourceCRS = null, mTargetCRS = null;
		/// <summary>
		/// The three required offsets default to 0. The optional axis components and the scale
		/// default to NaN.
		/// </summary>
		internal double mEastings = 0, mNorthings = 0, mOrthogonalHeight = 0, mXAxisAbscissa = double.NaN, mXAxisOrdinate = double.NaN, mScale = double.NaN;
		public BaseClassIfc SourceCRS { get { return mSourceCRS; } set { mSourceCRS = value; } }
		public BaseClassIfc TargetCRS { get { return mTargetCRS; } set { mTargetCRS = value; } }
		public double Eastings { get { return mEastings; } set { mEastings = value; } }
		public double Northings { get { return mNorthings; } set { mNorthings = value; } }
		public double OrthogonalHeight { get { return mOrthogonalHeight; } set { mOrthogonalHeight = value; } }
		public double XAxisAbscissa { get { return mXAxisAbscissa; } set { mXAxisAbscissa = value; } }
		public double XAxisOrdinate { get { return mXAxisOrdinate; } set { mXAxisOrdinate = value; } }
		public double Scale { get { return mScale; } set { mScale = value; } }

		internal IfcMapConversion() : base() { }
		internal IfcMapConversion(DatabaseIfc db, IfcMapConversion c, DuplicateOptions options) : base(db)
		{
			// Both coordinate reference systems are duplicated through the target factory, and the
			// numeric values are copied as they are.
			mSourceCRS = db.Factory.Duplicate(c.mSourceCRS, options);
			mTargetCRS = db.Factory.Duplicate(c.mTargetCRS, options);
			mEastings = c.mEastings;
			mNorthings = c.mNorthings;
			mOrthogonalHeight = c.mOrthogonalHeight;
			mXAxisAbscissa = c.mXAxisAbscissa;
			mXAxisOrdinate = c.mXAxisOrdinate;
			mScale = c.mScale;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Releases older than IFC4 get an empty string in place of attribute text.
			if (release < ReleaseVersion.IFC4)
				return "";
			// The required measures are written with DoubleToString and the optional ones with
			// StepText.Length.
			return ParserSTEP.ObjToLinkString(mSourceCRS) + "," + ParserSTEP.ObjToLinkString(mTargetCRS) + "," + ParserSTEP.DoubleToString(mEastings) + "," + ParserSTEP.DoubleToString(mNorthings) + "," +
				ParserSTEP.DoubleToString(mOrthogonalHeight) + "," + StepText.Length(mXAxisAbscissa) + "," + StepText.Length(mXAxisOrdinate) + "," + StepText.Length(mScale);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the fields in the same order they are written: the two references, the three
			// offsets, the two axis components, and the scale.
			mSourceCRS = StepText.ReadLink<BaseClassIfc>(str, ref pos, len, dictionary);
			mTargetCRS = StepText.ReadLink<BaseClassIfc>(str, ref pos, len, dictionary);
			mEastings = ParserSTEP.StripDouble(str, ref pos, len);
			mNorthings = ParserSTEP.StripDouble(str, ref pos, len);
			mOrthogonalHeight = ParserSTEP.StripDouble(str, ref pos, len);
			mXAxisAbscissa = ParserSTEP.StripDouble(str, ref pos, len);
			mXAxisOrdinate = ParserSTEP.StripDouble(str, ref pos, len);
			mScale = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
}
