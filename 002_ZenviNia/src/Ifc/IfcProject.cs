using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;
using ZenviNia.Structure;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcProject : IfcContext
	{
		internal string ProjectName
		{
			get { return Name; }
			// A null or empty name is stored as "Ifc".
			set { Name = string.IsNullOrEmpty(value) ? "Ifc" : value; }
		}

		internal IfcProject() { }
		internal IfcProject(DatabaseIfc db, IfcProject p, DuplicateOptions options) : base(db, p, options)
		{ }
		/// <summary>Constructor</summary>
		/// <param name="building">Containing building</param>
		/// <param name="name">Name of the object</param>
		public IfcProject(IfcBuilding building, string name) : this(building.Database, name)
		{
			new IfcRelAggregates(this, building);
		}
		/// <summary>Constructor</summary>
		/// <param name="site">Containing site</param>
		/// <param name="name">Name of the object</param>
		public IfcProject(IfcSite site, string name) : this(site.Database, name)
		{
			new IfcRelAggregates(this, site);
		}
		/// <summary>Constructor</summary>
		/// <param name="building">Containing building</param>
		/// <param name="name">Name of the object</param>
		/// <param name="units">Specifies the length units for storing and exchanging model spatial element data</param>
		public IfcProject(IfcBuilding building, string name, IfcUnitAssignment units) : this(name, units)
		{
			new IfcRelAggregates(this, building);
		}
		/// <param name="building">Containing building</param>
		/// <param name="name">Name of the object</param>
		/// <param name="length">Length maesurement after conversion</param>
		public IfcProject(IfcBuilding building, string name, IfcUnitAssignment.Length length) : this(building.Database, name, length) {
			new IfcRelAggregates(this, building);
		}
		/// <param name="facility">Containing facility</param>
		/// <param name="name">Name of the object</param>
		/// <param name="units">Specifies the length units for storing and exchanging model spatial element data</param>
		public IfcProject(IfcFacility facility, string name, IfcUnitAssignment units) : this(name, units)
		{
			new IfcRelAggregates(this, facility);
		}
		/// <param name="facility">Containing facility</param>
		/// <param name="name">Name of the object</param>
		/// <param name="length">Length maesurement after conversion</param>
		public IfcProject(IfcFacility facility, string name, IfcUnitAssignment.Length length) : this(facility.Database, name, length)
		{
			new IfcRelAggregates(this, facility);
		}
		/// <param name="site">Containing site</param>
		/// <param name="name">Name of the object</param>
		/// <param name="units">Specifies the length units for storing and exchanging model spatial element data</param>
		public IfcProject(IfcSite site, string name, IfcUnitAssignment units) : this(name, units)
		{
			new IfcRelAggregates(this, site);
		}
		/// <param name="site">Containing site</param>
		/// <param name="name">Name of the object</param>
		/// <param name="length">Length maesurement after conversion</param>
		public IfcProject(IfcSite site, string name, IfcUnitAssignment.Length length) : this(site.Database, name, length)
		{
			new IfcRelAggregates(this, site);
		}
		/// <param name="zone">Containing spatial zone</param>
		/// <param name="name">Name of the object</param>
		/// <param name="units">Specifies the length units for storing and exchanging model spatial element data</param>
		public IfcProject(IfcSpatialZone zone, string name, IfcUnitAssignment units) : this(name, units)
		{
			new IfcRelAggregates(this, zone);
		}
		/// <param name="zone">Containing spatial zone</param>
		/// <param name="name">Name of the object</param>
		/// <param name="length">Length maesurement after conversion</param>
		public IfcProject(IfcSpatialZone zone, string name, IfcUnitAssignment.Length length) : this(zone.Database, name, length)
		{
			new IfcRelAggregates(this, zone);
		}
		/// <summary>Constructor</summary>
		public IfcProject(DatabaseIfc db, string name) : base(db, name)
		{
			if(string.IsNullOrEmpty(Name))
				Name = "Ifc";
		}
		/// <summary>Constructor</summary>
		/// <param name="length">Length maesurement after conversion</param>
		internal IfcProject(DatabaseIfc db, string name, IfcUnitAssignment.Length length) : base(db, name, length)
		{
			if(string.IsNullOrEmpty(Name))
				Name = "Ifc";
		}

		private IfcProject(string name, IfcUnitAssignment units) : base(name, units)
		{
			if(string.IsNullOrEmpty(Name))
				Name = "Ifc";
		}

		/// <summary>Retrieves the top level spatial element</summary>
		public IfcSpatialStructureElement RootElement()
		{
			// Uses only the first related object of the first aggregation. The result is null when
			// that object is not a spatial structure element.
			if(mIsDecomposedBy.Count > 0)
				return mIsDecomposedBy.First().RelatedObjects.First() as IfcSpatialStructureElement;
			return null;
		}
		/// <summary>Search for the first IfcSite within project structure including nested aggregates</summary>
		/// <returns>Uppermost IfcSite in the hierarchy</returns>
		internal IfcSite uppermostSite()
		{
			// Only the project's direct aggregates are searched, and the result is null when none
			// is a site.
			return mIsDecomposedBy.SelectMany(x=> x.RelatedObjects).OfType<IfcSite>().FirstOrDefault();
		}
		/// <summary>Search for the first IfcSite within project structure including nested aggregates</summary>
		/// <returns>Uppermost IfcSite in the hierarchy</returns>
		public IfcSite UppermostSite()
		{
			return uppermostSite();
		}
		/// <summary>Search for the first IfcBuilding within project structure including IfcSite and nested aggregates</summary>
		/// <returns>Uppermost IfcBuilding in the hierarchy</returns>
		public IfcBuilding UppermostBuilding()
		{
			// Direct children are checked first, then one level under the uppermost site. The
			// result is null if neither holds a building.
			IfcBuilding building = mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcBuilding>().FirstOrDefault();
			if(building != null)
				return building;
			IfcSite site = UppermostSite();
			if(site != null)
				return site.IsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcBuilding>().FirstOrDefault();
			return null;
		}
		/// <summary>Basic duplication of an IfcProject and relevant functional parts 
		/// <param name="options">Options to handle ownership</param>
		/// <returns>A duplicate of this object</returns>
		/// </summary>
		public IfcProject DuplicateProject(DuplicateOptions options)
		{
			DatabaseIfc db = new DatabaseIfc(Database);
			// Header, owner and application data are set on the new database before the project is
			// duplicated into it.
			db.OriginatingFileInformation = Database.OriginatingFileInformation;
			if(Database.Factory.mPerson != null)
				db.Factory.Person = db.Factory.Duplicate<IfcPerson>(Database.Factory.Person);
			if(Database.Factory.Organization != null)
				db.Factory.Organization = db.Factory.Duplicate<IfcOrganization>(Database.Factory.Organization);
			if(Database.Factory.mPersonOrganization != null)
				db.Factory.PersonOrganization = db.Factory.Duplicate<IfcPersonAndOrganization>(Database.Factory.PersonOrganization);
			if(!string.IsNullOrEmpty(Database.Factory.mApplicationFullName))
				db.Factory.ApplicationFullName = Database.Factory.ApplicationFullName;
			if(!string.IsNullOrEmpty(Database.Factory.mApplicationVersion))
				db.Factory.ApplicationVersion = Database.Factory.ApplicationVersion;
			if(!string.IsNullOrEmpty(Database.Factory.mApplicationIdentifier))
				db.Factory.ApplicationIdentifier = Database.Factory.ApplicationIdentifier;
		    IfcApplication app = Database.Factory.mApplication;
			if(app != null)
				db.Factory.Application = IfcApplication.Construct(db.Factory.Duplicate<IfcOrganization>(app.ApplicationDeveloper), app.Version, app.ApplicationFullName, app.ApplicationIdentifier);
			db.Authorization = Database.Authorization;
			return db.Factory.Duplicate<IfcProject>(this, options);
		}

		internal IfcBuilding getBuilding(string name)
		{
			// A null or empty name becomes "Default". With no decomposition, a new building is
			// created and aggregated under the project.
			string nameb = string.IsNullOrEmpty(name) ? "Default" : name;
			if(mIsDecomposedBy == null || mIsDecomposedBy.Count == 0)
			{
				IfcBuilding building = new IfcBuilding(Database, nameb);
				new IfcRelAggregates(this, building);
				return building;
			}
			BaseClassIfc o = mIsDecomposedBy.First().mRelatedObjects.First();
			IfcBuilding b = o as IfcBuilding;
			if(b != null) 
				return b;
			// A first related object that is not a building is cast to IfcSite. If it is neither,
			// the cast throws InvalidCastException.
			return ((IfcSite)o).getBuilding(nameb);
		}

		internal static Transform setUnits(DatabaseIfc db, StructureAnalysisModel sm, IfcStructuralAnalysisModel.ConvertFromIfcOptions options)
		{
			sm.mFirstMap = StructureAnalysisModel.GetUnitMapping(options.MappingMaterialsFilename, false);
			sm.mSecondMap = StructureAnalysisModel.GetUnitMapping(options.MappingProfilesFilename, false);
			List<IfcMaterial> mats = db.OfType<IfcMaterial>().ToList();
			for(int i = 0; i < mats.Count; i++)
			{
				IfcMaterial material = mats[i];
				// Materials that already have a StructMaterial are skipped, including those given
				// one by the inner loop below.
				if(material == null || material.mStructMaterial != null)
					continue;
				string name = material.Name;
				StructMaterial sm1 = material.GetStructMaterial(sm);
				sm1.Name = sm.mFirstMap.GetName(name);
				// Later materials whose names match case-insensitively share this StructMaterial,
				// so "Steel" and "STEEL" map to one entry.
				for(int j = i + 1; j < mats.Count; j++)
				{
					if(string.Compare(name, mats[j].Name, true) == 0)
						mats[j].mStructMaterial = sm1;
				}
			}
			// Scales about the origin by ScaleSI. With 0.001, a coordinate of 5000 becomes 5.
			return Transform.Scale(Point3d.Origin, db.ScaleSI);
		}

		public void extractStructureAnalysis(StructureAnalysisModel sm, IfcStructuralAnalysisModel.ConvertFromIfcOptions options)
		{
			IfcUnitAssignment units = UnitsInContext;
			if(units != null)
			{
				IfcNamedUnit l = units[IfcUnitEnum.LENGTHUNIT];
				if(l != null) {
					IfcConversionBasedUnit iccu = l as IfcConversionBasedUnit;
					if(iccu != null) {
						// A length unit name containing "in." or "ft.", in any case, selects
						// kip-inch or kip-foot. Any other unit leaves mUnits unchanged.
						if(iccu.Name.ToLower().Contains("in.")) sm.mUnits = StructureAnalysisModel.UNITS.kip_in_F;
						else if(iccu.Name.ToLower().Contains("ft.")) sm.mUnits = StructureAnalysisModel.UNITS.kip_ft_F;
					}
				}
			}
			// This fills the material and profile mappings and returns the scale passed to the
			// analysis model.
			Transform scale = setUnits(Database, sm, options);
			List<IfcTypeProduct> products = DeclaredTypes().OfType<IfcTypeProduct>().ToList();
			for(int i = 0; i < products.Count; i++)
				products[i].setStructAnalysis(sm);
			IfcBuilding b = UppermostBuilding();
			// The analysis model is looked for first under the building or root element. Without
			// one it comes from the project's Declares, then from any model in the database.
			IfcSpatialStructureElement se = b == null ? RootElement() : b;
			IfcStructuralAnalysisModel sam = null;
			if(se != null)
				sam = se.FindStructAnalysisModel(false);
			else
				sam = Declares.SelectMany(x => x.RelatedDefinitions).OfType<IfcStructuralAnalysisModel>().FirstOrDefault();
			if(sam == null)
				sam = Database.OfType<IfcStructuralAnalysisModel>().FirstOrDefault();
			if(se != null)
			{
				// Storeys are sorted by elevation, so new ids rise with height, starting from the
				// first id free from 1. Elevation is scaled to SI: 3000 with ScaleSI 0.001 gives
				// 3.
				List<IfcBuildingStorey> stories = se.Extract<IfcBuildingStorey>().OrderBy(x => x.Elevation).ToList();
				se.EnableLocalCoordinates();
				// When a building exists, its detection result replaces any model found above.
				if(b != null)
					sam = b.detectStructureAnalysis(sm, options);
				int id = sm.mData.mStories.findLowestAvailableID(1);
				foreach(IfcBuildingStorey story in stories)
					sm.mData.mStories.Add(new BuildingStory(id++, story.Name, story.mElevation * story.Database.ScaleSI));
			}
			if(sam != null)
				sam.toStructureModel(sm, scale, options);
		}

		internal void relocateGeometry()
		{
			DatabaseIfc db1 = Database;
			IfcSlab.mGeneratedLayers.Clear();
			List<IfcRepresentationContext> ircs = RepresentationContexts.ToList();
			foreach(IfcRepresentationContext irc in ircs) {
				IfcGeometricRepresentationContext context = irc as IfcGeometricRepresentationContext;
				if(context == null)
					continue;
				List<IfcGeometricRepresentationSubContext> roots = new List<IfcGeometricRepresentationSubContext>();
				List<IfcGeometricRepresentationSubContext> myroots = context.HasSubContexts.ToList();
				// Sketch-view subcontexts are detached and disposed. Empty ones have their
				// database slot cleared. Any other subcontext that matches one already kept is
				// merged into it.
				foreach(IfcGeometricRepresentationSubContext subcontext in myroots) {
					if(subcontext.TargetView == IfcGeometricProjectionEnum.SKETCH_VIEW) {
						subcontext.mParentContext = null;
						subcontext.Dispose(true);
					}
					else if(subcontext.HasSubContexts.Count == 0 && subcontext.RepresentationsInContext.Count == 0) {
						db1[subcontext.StepId] = null;
					}
					else {
						bool found = false;
						foreach(IfcGeometricRepresentationSubContext t in roots) {
							if(t.matches(subcontext)) {
								// Child subcontexts and representations are re-pointed to the kept
								// match before this subcontext's slot is cleared.
								List<IfcGeometricRepresentationSubContext> recins = subcontext.HasSubContexts.ToList();
								foreach(IfcGeometricRepresentationSubContext recin in recins)
									recin.ParentContext = t;
								List<IfcShapeModel> ism = subcontext.RepresentationsInContext.ToList();
								foreach(IfcShapeModel ic in ism)
									ic.ContextOfItems = t;
								found = true;
								db1[subcontext.StepId] = null;
								break;
							}
						}
						if(!found) 
							roots.Add(subcontext);
					}
				}
				// The parent's list is rebuilt only when at least one subcontext was dropped or
				// merged.
				if(roots.Count == myroots.Count)
					continue;
				context.mHasSubContexts.Clear();
				context.mHasSubContexts.AddRange(roots);
			}
			// Cleanup runs over a copied list of every entity in the database.
			List<BaseClassIfc> lib = db1.ToList();
			foreach(BaseClassIfc o in lib) {
				if(o != null)
					o.cleanup();
			}
		    HashSet<string> done = new HashSet<string>();
			foreach(IfcProduct ifp in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>().ToList())
				ifp.updateRepresentations(done, this);
		}

		internal void transformCoordSystem(IfcMapConversion ifcmc)
		{
		    IfcGeometricRepresentationContext grc = RepresentationContexts.OfType<IfcGeometricRepresentationContext>().FirstOrDefault();
			if(grc.HasCoordinateOperation != null)
				throw new Exception("Not handled");
		}

		internal void shiftLocation(Point3d delta)
		{
			DatabaseIfc db = Database;
			double tol = db.Tolerance;
			double ang = db.ToleranceAngleRadians;
		    List<IfcProduct> products = db.Project.getChildElements();
		    Dictionary<int, Transform> lpm = new Dictionary<int, Transform>();
			foreach(IfcProduct product in products) {
				IfcObjectPlacement placement = product.ObjectPlacement;
				if(placement == null)
					continue;
				IfcLocalPlacement ilp = product.ObjectPlacement as IfcLocalPlacement;
				if(ilp.PlacementRelTo != null)
					throw new NotImplementedException("not implemented: " + ToString());
				IfcAxis2Placement3D a3d = ilp.RelativePlacement as IfcAxis2Placement3D;
				if(a3d == null)
					throw new NotImplementedException("not implemented: " + ToString());
				Transform trans = Transform.Identity;
				Transform tt;
				// Products can share one placement, and its location is replaced below. The
				// cached transform per placement id stops a second product from shifting it again.
				if(lpm.TryGetValue(ilp.StepId, out tt)) {
					trans = tt;
				}
				else {
					// Example: location (100,0,0) and delta (10,0,0) give a translation of
					// (90,0,0), and the location becomes (10,0,0). When the location already
					// equals delta the transform is identity and the children are skipped.
					trans = Transform.Translation(a3d.Location.Location - delta);
					ilp.RelativePlacement = new IfcAxis2Placement3D(new IfcCartesianPoint(db, delta), a3d.Axis, a3d.RefDirection);
					lpm[ilp.StepId] = trans;
				}
				if(trans.IsIdentity)
					continue;
				foreach(IfcProduct ifp in product.getChildElements())
					ifp.translate(trans, ilp, tol, ang, lpm);
			}
		}

		internal List<Mesh> getMesh(Transform xTrans, MeshingParameters mp)
		{
			// Returns an empty list when there is no decomposition or the first object is neither
			// a site nor a building.
			if(mIsDecomposedBy.Count == 0)
				return new List<Mesh>();
		    IfcObjectDefinition o = mIsDecomposedBy.First().mRelatedObjects.First();
			IfcSite site = o as IfcSite;
			if(site != null) 
				return site.getMesh(xTrans, mp);
		    IfcBuilding building = o as IfcBuilding;
			if(building != null)
				return building.getMesh(xTrans, mp);
			return new List<Mesh>();
		}
	}
}
