/*
 * Models IFC products: placement, representation and containment links, with element classes that
 * build member, slab and wall geometry from Rhino lines, arcs, curves, breps and planes, and with
 * the beam, column, member, pile, slab and wall occurrences and types. A product built for a host
 * gets a placement relative to the host's placement and shape representations (an axis curve plus
 * a profile extrusion, optionally cut by half spaces), then is handed to the host through
 * addProduct. Optional genData lists collect the step ids of entities made along the way. Links
 * are kept in both directions, as with placements and their mPlacesObject sets, and DisposeWorker
 * undoes them. GeometryCache stores copies of computed Rhino geometry by entity for reuse. STEP
 * output appends each level's attributes after its base, parse reads them in the same order, and
 * PredefinedTypeText decides by release how an occurrence's predefined type is written.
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
	/// <summary>IfcProduct: IfcObject's attributes; ObjectPlacement OPTIONAL IfcObjectPlacement; Representation OPTIONAL IfcProductRepresentation.</summary>
	[Serializable]
	public abstract partial class IfcProduct : IfcObject
	{
		/// <summary>
		/// Set through ObjectPlacement so the placement's mPlacesObject set stays in step with this
		/// field.
		/// </summary>
		internal IfcObjectPlacement mObjectPlacement = null;
		internal IfcProductDefinitionShape mRepresentation = null;
		/// <summary>
		/// The assignment relations that refer to this product; AddMember reuses the first one and
		/// StructuralMembers reads all of them.
		/// </summary>
		internal SET<IfcRelAssignsToProduct> mReferencedBy = new SET<IfcRelAssignsToProduct>();
		/// <summary>
		/// Containment relations of this product; Host uses the first one and DisposeWorker removes
		/// all of them.
		/// </summary>
		internal SET<IfcRelContainedInSpatialStructure> mContainedInStructure = new SET<IfcRelContainedInSpatialStructure>();

		public IfcObjectPlacement ObjectPlacement
		{
			get { return mObjectPlacement; }
			set
			{
				// Detaching from the old placement first keeps it from listing this product after
				// the switch; null detaches it entirely.
				if (mObjectPlacement != null)
					mObjectPlacement.mPlacesObject.Remove(this);
				mObjectPlacement = value;
				// The Contains check keeps a repeated assignment of the same placement from
				// listing this product twice.
				if (value != null && !value.mPlacesObject.Contains(this))
					value.mPlacesObject.Add(this);
			}
		}
		/// <summary>
		/// Unlike ObjectPlacement, this keeps no back link.
		/// </summary>
		public IfcProductDefinitionShape Representation { get { return mRepresentation; } set { mRepresentation = value; } }
		public SET<IfcRelAssignsToProduct> ReferencedBy { get { return mReferencedBy; } }
		public SET<IfcRelContainedInSpatialStructure> ContainedInStructure { get { return mContainedInStructure; } }

		protected IfcProduct() : base() { }
		protected IfcProduct(DatabaseIfc db) : base(db) { }
		protected IfcProduct(DatabaseIfc db, IfcProduct p, DuplicateOptions options) : base(db, p, options)
		{
			// The placement goes through the property so the duplicated placement lists the copy
			// in mPlacesObject.
			if (p.mObjectPlacement != null)
				ObjectPlacement = db.Factory.Duplicate(p.mObjectPlacement, options);
			if (p.mRepresentation != null)
				Representation = db.Factory.Duplicate(p.mRepresentation, options);
		}
		/// <summary>A product in host (contained when host is a spatial element, aggregated otherwise), placed by placement (or at the host's placement when null).</summary>
		protected IfcProduct(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host.Database)
		{
			// With no placement given and a placed product as host, the new product gets a local
			// placement relative to the host's, using the factory's XYPlanePlacement. Any other
			// host leaves the placement null.
			if (placement == null && host is IfcProduct hostProduct && hostProduct.mObjectPlacement != null)
				placement = new IfcLocalPlacement(hostProduct.mObjectPlacement, mDatabase.Factory.XYPlanePlacement);
			ObjectPlacement = placement;
			Representation = representation;
			// Registers the product with its host only after placement and representation are set;
			// the default addProduct in this document aggregates it.
			host.addProduct(this);
		}

		/// <summary>The spatial element containing this product, else the object it is a part of.</summary>
		public IfcProduct Host
		{
			get
			{
				// Only the first containment relation is looked at.
				IfcRelContainedInSpatialStructure contained = mContainedInStructure.FirstOrDefault();
				if (contained != null)
					return contained.RelatingStructure;
				// With no containment, the decomposition parent is returned if it is a product,
				// else null.
				return DecompositionParent() as IfcProduct;
			}
		}
		/// <summary>A placement of plane relative to this product's placement.</summary>
		internal IfcLocalPlacement placementRelativeTo(Plane plane, List<int> genData)
		{
			// Plane is a struct, so local is a copy and the caller's plane stays unchanged.
			Plane local = plane;
			// ChangeBasis from WorldXY to the placement plane gives the plane in this product's
			// local coordinates. For example, with an unrotated placement at (10,0,0), a plane at
			// (12,0,0) becomes local (2,0,0).
			if (mObjectPlacement != null)
				local.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, mObjectPlacement.PlacementPlane()));
			// The new placement is relative to this product's placement, so the two move together.
			IfcLocalPlacement placement = new IfcLocalPlacement(mObjectPlacement, new IfcAxis2Placement3D(mDatabase, local, genData));
			// genData may be null; when given, it collects the id of each entity made.
			genData?.Add(placement.StepId);
			return placement;
		}
		/// <summary>Keeps this product where it is when the placement parent it is relative to moves by the inverse of trans:
		/// its relative placement is moved by trans (once per placement, recorded in done).</summary>
		internal void translate(Transform trans, IfcLocalPlacement parent, double tol, double angleTol, Dictionary<int, Transform> done)
		{
			// Only local placements relative to parent are moved, each at most once per pass
			// (tracked by step id in done) and only when they have a relative placement.
			IfcLocalPlacement placement = mObjectPlacement as IfcLocalPlacement;
			if (placement == null || placement.PlacementRelTo != parent || done.ContainsKey(placement.StepId) || placement.RelativePlacement == null)
				return;
			// The id is recorded before the distance test, so a placement skipped for a small move
			// still counts as handled.
			done[placement.StepId] = trans;
			Plane plane = placement.RelativePlacement.Plane();
			plane.Transform(trans);
			// A new relative placement is made only when the moved origin lies more than tol from
			// the old one; a transform that keeps the origin in place leaves the placement
			// unchanged.
			if (plane.Origin.DistanceTo(placement.RelativePlacement.Plane().Origin) > tol)
				placement.RelativePlacement = new IfcAxis2Placement3D(mDatabase, plane);
		}
		/// <summary>The world transform of this product's placement (identity without one).</summary>
		public Transform PlacementTransform() { return mObjectPlacement == null ? Rhino.Geometry.Transform.Identity : mObjectPlacement.Transform(); }
		/// <summary>The products contained in or aggregated under this one, all levels down.</summary>
		public List<IfcProduct> getChildElements()
		{
			// Walks depth first, each product followed at once by its own descendants.
			List<IfcProduct> result = new List<IfcProduct>();
			// Aggregated parts are gathered first, at every level.
			foreach (IfcProduct p in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
			{
				result.Add(p);
				result.AddRange(p.getChildElements());
			}
			// Spatial elements also add the elements they contain, after their aggregated parts.
			if (this is IfcSpatialElement spatial)
			{
				foreach (IfcProduct p in spatial.mContainsElements.SelectMany(x => x.RelatedElements))
				{
					result.Add(p);
					result.AddRange(p.getChildElements());
				}
			}
			return result;
		}
		/// <summary>Bounding box of the representation's items in world coordinates.</summary>
		public virtual BoundingBox GetBoundingBox(bool accurate, double tol)
		{
			// BoundingBox.Empty is returned when there is no representation or when no item yields
			// a valid box.
			BoundingBox result = BoundingBox.Empty;
			if (mRepresentation == null)
				return result;
			// One placement transform serves every item, since all items share the product's
			// placement.
			Transform t = PlacementTransform();
			foreach (IfcRepresentationItem item in mRepresentation.Representations.SelectMany(x => x.Items))
			{
				BoundingBox b = item.GetBoundingBox(accurate, tol);
				// Invalid item boxes are skipped so they cannot spoil the union.
				if (!b.IsValid)
					continue;
				// Transforming a box gives the axis-aligned box around its eight moved corners, so
				// a rotated placement can make the result larger than the solid.
				b.Transform(t);
				result.Union(b);
			}
			return result;
		}

		/// <summary>
		/// Placement and representation follow the IfcObject attributes as links.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mObjectPlacement) + "," + ParserSTEP.ObjToLinkString(mRepresentation); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read through the properties so the placement's back link is set during parsing.
			ObjectPlacement = StepText.ReadLink<IfcObjectPlacement>(str, ref pos, len, dictionary);
			Representation = StepText.ReadLink<IfcProductDefinitionShape>(str, ref pos, len, dictionary);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Unset placement or representation is left out of the JSON rather than written empty.
			if (mObjectPlacement != null)
				obj["ObjectPlacement"] = mObjectPlacement.getJson(this, options);
			if (mRepresentation != null)
				obj["Representation"] = mRepresentation.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Only an object value is parsed; other token kinds are ignored and the current value
			// is kept.
			if (obj["ObjectPlacement"] is JObject placement)
				ObjectPlacement = mDatabase.ParseJsonObject<IfcObjectPlacement>(placement);
			if (obj["Representation"] is JObject representation)
				Representation = mDatabase.ParseJsonObject<IfcProductDefinitionShape>(representation);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			// Adds what the representation yields to what the base found.
			if (mRepresentation != null)
				result.AddRange(mRepresentation.Extract<T>());
			return result;
		}
		protected override bool DisposeWorker(bool children)
		{
			// A snapshot of the set is iterated, so the loop stays valid even if removeRelated
			// changes mContainedInStructure.
			foreach (IfcRelContainedInSpatialStructure contained in mContainedInStructure.ToList())
				contained.removeRelated(this);
			// Drops this product from its placement's back links before the base disposes the
			// rest.
			if (mObjectPlacement != null)
				mObjectPlacement.mPlacesObject.Remove(this);
			return base.DisposeWorker(children);
		}
	}

	public abstract partial class IfcProduct
	{
		/// <summary>The geometry generated for entities during one run (by entity), so an entity shared by several products is computed once.</summary>
		public class GeometryCache
		{
			/// <summary>
			/// Single geometry per entity, filled by addCache and read by checkCache.
			/// </summary>
			private Dictionary<BaseClassIfc, GeometryBase> mGeometry = new Dictionary<BaseClassIfc, GeometryBase>();
			/// <summary>
			/// Lists of geometry per entity, filled by SetGeometry and read by GetGeometry.
			/// </summary>
			private Dictionary<BaseClassIfc, List<GeometryBase>> mGeometries = new Dictionary<BaseClassIfc, List<GeometryBase>>();
			/// <summary>
			/// Curve lists per entity, filled by setCurves and read by getCurves.
			/// </summary>
			private Dictionary<BaseClassIfc, List<Curve>> mCurves = new Dictionary<BaseClassIfc, List<Curve>>();

			public GeometryCache() { }

			/// <summary>A copy of the geometry kept for entity, null for none.</summary>
			internal GeometryBase checkCache(BaseClassIfc entity)
			{
				GeometryBase geometry;
				// A null entity, a missing entry or a stored null all give null.
				if (entity == null || !mGeometry.TryGetValue(entity, out geometry) || geometry == null)
					return null;
				// A duplicate is returned so the caller can transform it without changing the
				// cached copy.
				return geometry.Duplicate();
			}
			/// <summary>
			/// Cast to Curve with as, so a non-curve stored for the entity gives null.
			/// </summary>
			internal Curve checkCache(IfcCurve curve) { return checkCache((BaseClassIfc)curve) as Curve; }
			internal Curve checkCache(IfcSegment segment) { return checkCache((BaseClassIfc)segment) as Curve; }
			internal void addCache(BaseClassIfc entity, GeometryBase geometry)
			{
				// A duplicate is stored, so later edits to the caller's geometry do not reach the
				// cache; null entities or geometry are ignored.
				if (entity != null && geometry != null)
					mGeometry[entity] = geometry.Duplicate();
			}
			internal List<GeometryBase> GetGeometry(BaseClassIfc entity)
			{
				List<GeometryBase> geometry;
				// Null means nothing is cached, which is different from a cached empty list.
				if (entity == null || !mGeometries.TryGetValue(entity, out geometry))
					return null;
				// Every element is duplicated and null entries stay null.
				return geometry.Select(x => x == null ? null : x.Duplicate()).ToList();
			}
			internal void SetGeometry(BaseClassIfc entity, List<GeometryBase> geometry)
			{
				if (entity != null && geometry != null)
					mGeometries[entity] = geometry.Select(x => x == null ? null : x.Duplicate()).ToList();
			}
			internal List<Curve> getCurves(BaseClassIfc entity)
			{
				List<Curve> curves;
				if (entity == null || !mCurves.TryGetValue(entity, out curves))
					return null;
				// Curves are duplicated with DuplicateCurve, so the result keeps the Curve type.
				return curves.Select(x => x == null ? null : x.DuplicateCurve()).ToList();
			}
			internal void setCurves(BaseClassIfc entity, List<Curve> curves)
			{
				if (entity != null && curves != null)
					mCurves[entity] = curves.Select(x => x == null ? null : x.DuplicateCurve()).ToList();
			}
		}
	}

	public abstract partial class IfcObjectDefinition
	{
		/// <summary>Puts product in this object: contained in a spatial element, aggregated under anything else.</summary>
		internal virtual void addProduct(IfcProduct product) { AddAggregated(product); }
	}

	/// <summary>IfcElement: IfcProduct's attributes; Tag OPTIONAL IfcIdentifier.</summary>
	[Serializable]
	public abstract partial class IfcElement : IfcProduct
	{
		internal string mTag = "";
		/// <summary>
		/// The setter turns null into an empty string.
		/// </summary>
		public string Tag { get { return mTag; } set { mTag = value ?? ""; } }

		protected IfcElement() : base() { }
		protected IfcElement(DatabaseIfc db) : base(db) { }
		protected IfcElement(DatabaseIfc db, IfcElement e, DuplicateOptions options) : base(db, e, options) { mTag = e.mTag; }
		/// <summary>
		/// Passes host, placement and representation on to IfcProduct, which places the element and
		/// hands it to the host.
		/// </summary>
		protected IfcElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>A straight member of length along the placement's Z axis, with the profile of profile (its cardinal point offsetting the body).</summary>
		protected IfcElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, host.ObjectPlacement == null ? new IfcLocalPlacement(placement) : new IfcLocalPlacement(host.ObjectPlacement, placement), null)
		{
			// The usage is associated with this element.
			profile.Associate(this);
			IfcProfileDef pd = profile.ForProfileSet.PrimaryMaterialProfile().Profile;
			List<IfcShapeModel> representations = new List<IfcShapeModel>();
			// The axis runs along local Z from 0 to length.
			IfcPolyline axis = new IfcPolyline(new IfcCartesianPoint(mDatabase, 0, 0, 0), new IfcCartesianPoint(mDatabase, 0, 0, length));
			representations.Add(new IfcShapeRepresentation(axis));
			// Without a profile only the axis representation is made.
			if (pd != null)
				representations.Add(new IfcShapeRepresentation(new IfcExtrudedAreaSolid(pd, profile.cardinalPlacement(pd), length)));
			Representation = new IfcProductDefinitionShape(representations);
		}
		/// <summary>A member along the arc of angle arcAngle about arcOrigin (x,y in the placement's plane): its axis and material profile usage.</summary>
		protected IfcElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, Tuple<double, double> arcOrigin, double arcAngle) : base(host, host.ObjectPlacement == null ? new IfcLocalPlacement(placement) : new IfcLocalPlacement(host.ObjectPlacement, placement), null)
		{
			// This arc form makes an axis only; no body is extruded.
			profile.Associate(this);
			// The radius is the distance from the placement origin to arcOrigin: (3,4) gives 5.
			double radius = Math.Sqrt(arcOrigin.Item1 * arcOrigin.Item1 + arcOrigin.Item2 * arcOrigin.Item2);
			Point3d centre = new Point3d(arcOrigin.Item1, arcOrigin.Item2, 0);
			// The circle's X axis points from the centre to the placement origin, so the arc
			// starts at that origin, and its Y axis is Z crossed with that direction. For
			// arcOrigin (5,0), X is -X and Y is -Y, so the arc leaves the origin heading along -Y.
			// The Interval is the sweep angle.
			Arc arc = new Arc(new Circle(new Plane(centre, Point3d.Origin - centre, Vector3d.CrossProduct(Vector3d.ZAxis, Point3d.Origin - centre)), radius), new Interval(0, arcAngle));
			// The curve is converted with fresh options and a throwaway id list.
			IfcCurve curve = IfcBoundedCurve.fromCurve(mDatabase, new ArcCurve(arc), new IfcRepresentationItem.ConvertCurveOptions(mDatabase), new List<int>());
			List<IfcShapeModel> representations = new List<IfcShapeModel>();
			// A conversion that does not yield a geometric item leaves the representation with no
			// shapes.
			if (curve is IfcGeometricRepresentationItem item)
				representations.Add(new IfcShapeRepresentation(item));
			Representation = new IfcProductDefinitionShape(representations);
		}
		/// <summary>A member along line, its profile's Y axis along orient, from type's material profile set at cardinal point ip, clipped by clippings (world planes).</summary>
		protected IfcElement(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			// The line's start and direction, with orient, set the member's frame.
			Plane plane = memberPlane(l.From, l.Direction, orient);
			// In that frame the axis runs along local X from 0 to the line's length.
			setMember(host, type, plane, l.Length, new IfcPolyline(new IfcCartesianPoint(mDatabase, 0, 0, 0), new IfcCartesianPoint(mDatabase, l.Length, 0, 0), genData), ip, clippings, genData);
		}
		/// <summary>
		/// The arc is wrapped as a curve and converted with fresh options for the host's database.
		/// </summary>
		protected IfcElement(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : this(host, type, new ArcCurve(a), orient, ip, clippings, new IfcRepresentationItem.ConvertCurveOptions(host.Database), genData) { }
		/// <summary>A member along curve c (swept along its chord when it is straight, else the profile is swept along the curve).</summary>
		protected IfcElement(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			Point3d start = c.PointAtStart;
			// The chord from start to end sets the member's X axis; a closed curve gives a zero
			// chord.
			Vector3d direction = c.PointAtEnd - start;
			Plane plane = memberPlane(start, direction, orient);
			Curve local = c.DuplicateCurve();
			// The copy is moved into the member frame so its start lies at the local origin.
			local.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, plane));
			IfcCurve axis = IfcBoundedCurve.fromCurve(mDatabase, local, options, genData);
			// The extrusion length is the chord length, while the axis keeps the curve's shape; a
			// converted axis that is not a bounded curve is passed as null and omitted.
			setMember(host, type, plane, direction.Length, axis as IfcBoundedCurve, ip, clippings, genData);
		}
		private static Plane memberPlane(Point3d origin, Vector3d direction, Vector3d orient)
		{
			Vector3d x = direction;
			x.Unitize();
			// Vector3d * Vector3d is the dot product, so this removes orient's part along x. For
			// example, x = (1,0,0) and orient = (1,0,1) give y = (0,0,1).
			Vector3d y = orient.IsValid && !orient.IsZero ? orient - (orient * x) * x : Vector3d.Unset;
			if (!y.IsValid || y.Length < 1e-9)
				y = Math.Abs(x.Z) > 0.999 ? Vector3d.CrossProduct(Vector3d.XAxis, x) * -1 : Vector3d.CrossProduct(Vector3d.ZAxis, x);
			y.Unitize();
			return new Plane(origin, x, y);
		}
		private void setMember(IfcObjectDefinition host, IfcTypeProduct type, Plane plane, double length, IfcBoundedCurve axis, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData)
		{
			// The element's own id goes first into genData.
			genData?.Add(StepId);
			IfcProduct hostProduct = host as IfcProduct;
			// A host that is not a product gets an absolute placement at plane; a product host
			// gets one relative to its own placement.
			ObjectPlacement = hostProduct == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(mDatabase, plane, genData), genData) : hostProduct.placementRelativeTo(plane, genData);
			if (type != null)
				setRelatingType(type);
			// Only a type whose material is a profile set gives the member a body.
			IfcMaterialProfileSet profileSet = type == null ? null : type.MaterialSelect as IfcMaterialProfileSet;
			List<IfcShapeModel> representations = new List<IfcShapeModel>();
			if (axis != null)
				representations.Add(new IfcShapeRepresentation(axis));
			if (profileSet != null)
			{
				// A new usage at cardinal point ip is made for each member and associated with it.
				IfcMaterialProfileSetUsage usage = new IfcMaterialProfileSetUsage(profileSet, ip);
				genData?.Add(usage.StepId);
				usage.Associate(this);
				IfcProfileDef pd = profileSet.PrimaryMaterialProfile()?.Profile;
				if (pd != null)
				{
					// The profile lies in the plane normal to the member's axis (local X), its Y axis along the member's local Y.
					Plane position = new Plane(Point3d.Origin, -Vector3d.ZAxis, Vector3d.YAxis);
					Vector3d offset = IfcMaterialProfileSetUsage.cardinalOffset(pd, ip);
					// PointAt moves the origin by offset.X along -Z and offset.Y along Y: an
					// offset of (0.2,0) puts the profile origin at (0,0,-0.2).
					position.Origin = position.PointAt(offset.X, offset.Y);
					IfcExtrudedAreaSolid extrusion = new IfcExtrudedAreaSolid(pd, new IfcAxis2Placement3D(mDatabase, position, genData), length, genData);
					IfcGeometricRepresentationItem body = extrusion;
					if (clippings != null && clippings.Count > 0)
					{
						// The same world-to-member change of basis as the placement, so world
						// clipping planes land in the body's coordinates.
						Transform t = Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, plane);
						IfcBooleanClippingResult result = null;
						foreach (Plane clip in clippings)
						{
							Plane cp = clip;
							cp.Transform(t);
							IfcHalfSpaceSolid halfSpace = new IfcHalfSpaceSolid(mDatabase, cp, false, genData);
							// Each half space cuts the previous result: three planes give three
							// nested results, the last cut outermost.
							result = result == null ? new IfcBooleanClippingResult(extrusion, halfSpace) : new IfcBooleanClippingResult(result, halfSpace);
							genData?.Add(result.StepId);
						}
						// With clippings, the outermost clipping result becomes the body in place
						// of the bare extrusion.
						body = result;
					}
					IfcShapeRepresentation shape = new IfcShapeRepresentation(body);
					genData?.Add(shape.StepId);
					representations.Add(shape);
				}
			}
			// With neither an axis nor a body, the representation is left as the base set it,
			// which is null.
			if (representations.Count > 0)
			{
				Representation = new IfcProductDefinitionShape(representations);
				genData?.Add(Representation.StepId);
			}
		}

		/// <summary>The physical element of structural analysis members: assigns member to this element.</summary>
		public void AddMember(IfcStructuralMember member)
		{
			// A null member is ignored.
			if (member == null)
				return;
			// The first existing assignment relation is reused; otherwise one is made with this
			// element as the relating product.
			IfcRelAssignsToProduct assigns = mReferencedBy.FirstOrDefault();
			if (assigns == null)
				new IfcRelAssignsToProduct(member, this);
			else
				assigns.addRelated(member);
		}
		/// <summary>The analysis members assigned to this element.</summary>
		public List<IfcStructuralMember> StructuralMembers { get { return mReferencedBy.SelectMany(x => x.RelatedObjects).OfType<IfcStructuralMember>().ToList(); } }
		/// <summary>The material of this element, else of its type.</summary>
		public new IfcMaterialSelect MaterialSelect()
		{
			// This method hides the base MaterialSelect, so a call through a base-typed reference
			// gets the element's own material without the type fallback.
			IfcMaterialSelect material = base.MaterialSelect;
			if (material != null)
				return material;
			IfcTypeObject type = RelatingType();
			// Falls back to the related type's material, null without a type.
			return type == null ? null : type.MaterialSelect;
		}
		/// <summary>The material of this element: the material itself, or that of its first layer or profile, null for none.</summary>
		public IfcMaterial Material()
		{
			IfcMaterialSelect material = MaterialSelect();
			if (material is IfcMaterial m)
				return m;
			if (material is IfcMaterialLayerSetUsage layerUsage)
				material = layerUsage.ForLayerSet;
			if (material is IfcMaterialLayerSet layers)
				return layers.MaterialLayers.Select(x => x.Material).FirstOrDefault(x => x != null);
			if (material is IfcMaterialLayer layer)
				return layer.Material;
			// Anything else goes through the profile route, which returns null unless the material
			// is a profile, profile set or profile set usage.
			IfcMaterialProfile profile = getMaterialProfile();
			return profile == null ? null : profile.Material;
		}
		/// <summary>The text of this element's predefined type (its type's when the element's is unset and fromType); "" for none.</summary>
		public string GetPredefinedType(bool fromType)
		{
			string result = predefinedTypeText(this);
			// The type is consulted only when fromType is set and the element's value is empty or
			// NOTDEFINED.
			if ((string.IsNullOrEmpty(result) || result == "NOTDEFINED") && fromType)
			{
				IfcTypeObject type = RelatingType();
				if (type != null)
					result = predefinedTypeText(type);
			}
			// NOTDEFINED from either source comes back as "".
			return result == "NOTDEFINED" ? "" : result;
		}
		private static string predefinedTypeText(BaseClassIfc e)
		{
			// Looks up a PredefinedType property on the runtime type; a class without one gives
			// "".
			System.Reflection.PropertyInfo property = e.GetType().GetProperty("PredefinedType");
			object value = property == null ? null : property.GetValue(e);
			return value == null ? "" : value.ToString();
		}
		/// <summary>The first material profile of this element's material (usage, set or profile), null for none.</summary>
		internal IfcMaterialProfile getMaterialProfile()
		{
			IfcMaterialSelect material = MaterialSelect();
			if (material is IfcMaterialProfileSetUsage usage)
				return usage.ForProfileSet == null ? null : usage.ForProfileSet.PrimaryMaterialProfile();
			if (material is IfcMaterialProfileSet set)
				return set.PrimaryMaterialProfile();
			return material as IfcMaterialProfile;
		}
		/// <summary>The Y axis of this element's placement in world coordinates (the member's orientation).</summary>
		internal Vector3d getAxisDirection()
		{
			// Without a placement, WorldXY's Y axis (0,1,0) is returned.
			Plane plane = mObjectPlacement == null ? Plane.WorldXY : mObjectPlacement.PlacementPlane();
			return plane.YAxis;
		}
		/// <summary>The element's axis curve (from its Axis representation) and its swept solid (unwrapping clippings into items), with ePlane the solid's position in the element.</summary>
		internal IfcBoundedCurve extractCurveSweptAreaSolid(ref Plane ePlane, ref IfcSweptAreaSolid sas, List<IfcBooleanOperand> items)
		{
			// sas is filled only while it is null on entry, so the caller passes null to collect a
			// solid.
			IfcBoundedCurve axis = null;
			if (mRepresentation == null)
				return null;
			foreach (IfcShapeModel shape in mRepresentation.Representations)
			{
				foreach (IfcRepresentationItem item in shape.Items)
				{
					// The first bounded curve in a representation whose identifier is Axis
					// (ignoring case) is the axis; every other item goes to the solid search.
					if (axis == null && item is IfcBoundedCurve curve && string.Compare(shape.RepresentationIdentifier, "Axis", true) == 0)
						axis = curve;
					else if (sas == null)
					{
						IfcRepresentationItem current = item;
						// Boolean results are unwrapped outward in: for clip(clip(extrusion, h1),
						// h2), items gets h2 and then h1, and the extrusion is found last.
						while (current is IfcBooleanResult boolean)
						{
							// Second operands are added even when the chain does not end in a
							// swept area solid.
							items.Add(boolean.SecondOperand);
							current = boolean.FirstOperand as IfcRepresentationItem;
						}
						if (current is IfcSweptAreaSolid solid)
						{
							sas = solid;
							// ePlane is the solid's position, or WorldXY without one.
							ePlane = solid.Position == null ? Plane.WorldXY : solid.Position.Plane();
						}
					}
				}
			}
			return axis;
		}
		/// <summary>Whether an extrusion is looked for among faces when the element's geometry is optimised.</summary>
		internal bool ExtrusionFaceBased { get; set; } = false;

		/// <summary>
		/// Tag follows the product attributes as an optional string.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Opt(mTag); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The tag follows the product attributes, so it is read only after base.parse.
			mTag = StepText.ReadString(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			setAttribute(obj, "Tag", mTag);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Tag is changed only when the JSON has the key.
			JToken token = obj["Tag"];
			if (token != null)
				Tag = JsonIFCExtensions.GetValue<string>(token);
		}
	}

	/// <summary>IfcBuiltElementType (IfcBuildingElementType before IFC4X3): IfcElementType's attributes.</summary>
	[Serializable]
	public abstract partial class IfcBuiltElementType : IfcElementType
	{
		/// <summary>The material profile set at the end of a tapered member of this type (its own set is at the start); not an IFC attribute.</summary>
		internal IfcMaterialProfileSet mTapering = null;
		protected IfcBuiltElementType() : base() { }
		protected IfcBuiltElementType(DatabaseIfc db) : base(db) { }
		protected IfcBuiltElementType(DatabaseIfc db, IfcBuiltElementType t, DuplicateOptions options) : base(db, t, options) { }
		/// <summary>A type named name with the material profile set, declared in the model's context.</summary>
		protected IfcBuiltElementType(string name, IfcMaterialProfileSet profileSet) : base(profileSet.Database)
		{
			// Name and material are set before the type is declared in the context.
			Name = name;
			MaterialSelect = profileSet;
			// Without a context the type is made but not declared.
			if (mDatabase.Context != null)
				mDatabase.Context.AddDeclared(this);
		}
		/// <summary>A type named name with the material layer set, declared in the model's context.</summary>
		protected IfcBuiltElementType(string name, IfcMaterialLayerSet layerSet) : base(layerSet.Database)
		{
			// The same as the profile set form, but with a layer set as the material.
			Name = name;
			MaterialSelect = layerSet;
			if (mDatabase.Context != null)
				mDatabase.Context.AddDeclared(this);
		}
	}

	/// <summary>A predefined type attribute: the value's text, $ for NOTDEFINED on an optional attribute, nothing before IFC4 on occurrences.</summary>
	internal static class PredefinedTypeText
	{
		/// <summary>
		/// Each result includes its leading comma because it is appended to the base attributes.
		/// </summary>
		internal static string Occurrence<T>(T value, ReleaseVersion release) where T : struct
		{
			// Before IFC4 occurrences have no predefined type, so nothing is written.
			if (release < ReleaseVersion.IFC4)
				return "";
			string text = value.ToString();
			// NOTDEFINED and NULL become ",$"; any other value is written as an enumeration:
			// USERDEFINED gives ",.USERDEFINED.".
			return text == "NOTDEFINED" || text == "NULL" ? ",$" : ",." + text + ".";
		}
		/// <summary>
		/// Type attributes are always written, NOTDEFINED included, as ",.NOTDEFINED.".
		/// </summary>
		internal static string Type<T>(T value) where T : struct { return ",." + value.ToString() + "."; }
		internal static void ReadOccurrence<T>(string str, ref int pos, int len, ReleaseVersion release, ref T value) where T : struct
		{
			// Before IFC4 nothing is read, so the field keeps its default of NOTDEFINED.
			if (release < ReleaseVersion.IFC4)
				return;
			StepText.ReadEnum(str, ref pos, len, ref value);
		}
	}

	/// <summary>IfcBeam: IfcBuiltElement's attributes; PredefinedType OPTIONAL IfcBeamTypeEnum (IFC4).</summary>
	[Serializable]
	public partial class IfcBeam : IfcBuiltElement
	{
		/// <summary>
		/// NOTDEFINED until set, copied or parsed.
		/// </summary>
		internal IfcBeamTypeEnum mPredefinedType = IfcBeamTypeEnum.NOTDEFINED;
		public IfcBeamTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcBeam() : base() { }
		internal IfcBeam(DatabaseIfc db, IfcBeam b, DuplicateOptions options) : base(db, b, options) { mPredefinedType = b.mPredefinedType; }
		public IfcBeam(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Builds a straight beam along the placement's Z axis from the profile usage.
		/// </summary>
		public IfcBeam(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, profile, placement, length) { }
		/// <summary>
		/// Builds a beam from a line and a beam type, through the member frame and setMember.
		/// </summary>
		public IfcBeam(IfcObjectDefinition host, IfcBeamType type, Line line, Vector3d orient, IfcCardinalPointReference cardinal, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinal, clippings, genData) { }
		/// <summary>
		/// The occurrence rule applies: nothing before IFC4, $ for NOTDEFINED.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Occurrence(mPredefinedType, release); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Reads the predefined type only for IFC4 and later, matching what BuildStringSTEP
			// writes.
			PredefinedTypeText.ReadOccurrence(str, ref pos, len, release, ref mPredefinedType);
		}
	}
	/// <summary>IfcBeamStandardCase (IFC4 only; IfcBeam in other releases): IfcBeam's attributes.</summary>
	[Serializable]
	public partial class IfcBeamStandardCase : IfcBeam
	{
		/// <summary>
		/// Written as IFCBEAM for releases before IFC4 or after IFC4A1; a standard case without a
		/// database keeps its base name.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && (mDatabase.Release < ReleaseVersion.IFC4 || mDatabase.Release > ReleaseVersion.IFC4A1) ? "IFCBEAM" : base.StepClassName; } }
		internal IfcBeamStandardCase() : base() { }
		internal IfcBeamStandardCase(DatabaseIfc db, IfcBeamStandardCase b, DuplicateOptions options) : base(db, b, options) { }
		public IfcBeamStandardCase(IfcObjectDefinition host, IfcBeamType type, Line line, Vector3d orient, IfcCardinalPointReference cardinal, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinal, clippings, genData) { }
	}
	/// <summary>IfcBeamType: IfcBuiltElementType's attributes; PredefinedType IfcBeamTypeEnum.</summary>
	[Serializable]
	public partial class IfcBeamType : IfcBuiltElementType
	{
		internal IfcBeamTypeEnum mPredefinedType = IfcBeamTypeEnum.NOTDEFINED;
		public IfcBeamTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcBeamType() : base() { }
		internal IfcBeamType(DatabaseIfc db, IfcBeamType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		/// <summary>
		/// Sets only a name and a predefined type, with no material.
		/// </summary>
		public IfcBeamType(DatabaseIfc db, string name, IfcBeamTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }
		/// <summary>
		/// The profile set form declares the type in the model's context.
		/// </summary>
		public IfcBeamType(string name, IfcMaterialProfileSet profileSet, IfcBeamTypeEnum type) : base(name, profileSet) { mPredefinedType = type; }
		/// <summary>
		/// Types always write their predefined type, even when it is NOTDEFINED.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Type(mPredefinedType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read without a release check, because types write the value in every release.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcColumn: IfcBuiltElement's attributes; PredefinedType OPTIONAL IfcColumnTypeEnum (IFC4).</summary>
	[Serializable]
	public partial class IfcColumn : IfcBuiltElement
	{
		/// <summary>
		/// NOTDEFINED until set, copied or parsed.
		/// </summary>
		internal IfcColumnTypeEnum mPredefinedType = IfcColumnTypeEnum.NOTDEFINED;
		public IfcColumnTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcColumn() : base() { }
		internal IfcColumn(DatabaseIfc db, IfcColumn c, DuplicateOptions options) : base(db, c, options) { mPredefinedType = c.mPredefinedType; }
		public IfcColumn(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcColumn(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, profile, placement, length) { }
		/// <summary>
		/// Builds a column from a line and a column type, like the beam form.
		/// </summary>
		public IfcColumn(IfcObjectDefinition host, IfcColumnType type, Line line, Vector3d orient, IfcCardinalPointReference cardinal, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinal, clippings, genData) { }
		/// <summary>
		/// Written by the occurrence rule, so nothing before IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Occurrence(mPredefinedType, release); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later.
			PredefinedTypeText.ReadOccurrence(str, ref pos, len, release, ref mPredefinedType);
		}
	}
	/// <summary>IfcColumnType: IfcBuiltElementType's attributes; PredefinedType IfcColumnTypeEnum.</summary>
	[Serializable]
	public partial class IfcColumnType : IfcBuiltElementType
	{
		internal IfcColumnTypeEnum mPredefinedType = IfcColumnTypeEnum.NOTDEFINED;
		public IfcColumnTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcColumnType() : base() { }
		internal IfcColumnType(DatabaseIfc db, IfcColumnType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcColumnType(DatabaseIfc db, string name, IfcColumnTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }
		/// <summary>
		/// Declares the type in the model's context through IfcBuiltElementType.
		/// </summary>
		public IfcColumnType(string name, IfcMaterialProfileSet profileSet, IfcColumnTypeEnum type) : base(name, profileSet) { mPredefinedType = type; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Type(mPredefinedType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read for every release, matching the type's writer.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcMember: IfcBuiltElement's attributes; PredefinedType OPTIONAL IfcMemberTypeEnum (IFC4).</summary>
	[Serializable]
	public partial class IfcMember : IfcBuiltElement
	{
		/// <summary>
		/// NOTDEFINED until set, copied or parsed.
		/// </summary>
		internal IfcMemberTypeEnum mPredefinedType = IfcMemberTypeEnum.NOTDEFINED;
		public IfcMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcMember() : base() { }
		internal IfcMember(DatabaseIfc db, IfcMember m, DuplicateOptions options) : base(db, m, options) { mPredefinedType = m.mPredefinedType; }
		public IfcMember(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcMember(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, profile, placement, length) { }
		/// <summary>
		/// Builds a member from a line and a member type.
		/// </summary>
		public IfcMember(IfcObjectDefinition host, IfcMemberType type, Line line, Vector3d orient, IfcCardinalPointReference cardinal, List<Plane> clippings, List<int> genData) : base(host, type, line, orient, cardinal, clippings, genData) { }
		/// <summary>
		/// Written by the occurrence rule, so nothing before IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Occurrence(mPredefinedType, release); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later.
			PredefinedTypeText.ReadOccurrence(str, ref pos, len, release, ref mPredefinedType);
		}
	}
	/// <summary>IfcMemberType: IfcBuiltElementType's attributes; PredefinedType IfcMemberTypeEnum.</summary>
	[Serializable]
	public partial class IfcMemberType : IfcBuiltElementType
	{
		internal IfcMemberTypeEnum mPredefinedType = IfcMemberTypeEnum.NOTDEFINED;
		public IfcMemberTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcMemberType() : base() { }
		internal IfcMemberType(DatabaseIfc db, IfcMemberType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcMemberType(DatabaseIfc db, string name, IfcMemberTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }
		/// <summary>
		/// Declares the type in the model's context through IfcBuiltElementType.
		/// </summary>
		public IfcMemberType(string name, IfcMaterialProfileSet profileSet, IfcMemberTypeEnum type) : base(name, profileSet) { mPredefinedType = type; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Type(mPredefinedType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read for every release, matching the type's writer.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcPile: IfcBuiltElement's attributes; PredefinedType OPTIONAL IfcPileTypeEnum; ConstructionType OPTIONAL (written unset).</summary>
	[Serializable]
	public partial class IfcPile : IfcBuiltElement
	{
		/// <summary>
		/// NOTDEFINED until set, copied or parsed.
		/// </summary>
		internal IfcPileTypeEnum mPredefinedType = IfcPileTypeEnum.NOTDEFINED;
		public IfcPileTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcPile() : base() { }
		internal IfcPile(DatabaseIfc db, IfcPile p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcPile(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 the enumeration is always written and NOTDEFINED becomes USERDEFINED;
			// from IFC4 the occurrence rule applies. ConstructionType is always written as $.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "," + StepText.Enum(mPredefinedType == IfcPileTypeEnum.NOTDEFINED ? IfcPileTypeEnum.USERDEFINED : mPredefinedType) : PredefinedTypeText.Occurrence(mPredefinedType, release)) + ",$";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Unlike the beam, the value is read for every release.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
			// ConstructionType is read past and discarded.
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcSlab: IfcBuiltElement's attributes; PredefinedType OPTIONAL IfcSlabTypeEnum.</summary>
	[Serializable]
	public partial class IfcSlab : IfcBuiltElement
	{
		/// <summary>The layer sets made while relocating geometry, by thickness text.</summary>
		internal static Dictionary<string, IfcMaterialLayerSet> mGeneratedLayers = new Dictionary<string, IfcMaterialLayerSet>();
		internal IfcSlabTypeEnum mPredefinedType = IfcSlabTypeEnum.NOTDEFINED;
		public IfcSlabTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcSlab() : base() { }
		internal IfcSlab(DatabaseIfc db, IfcSlab s, DuplicateOptions options) : base(db, s, options) { mPredefinedType = s.mPredefinedType; }
		public IfcSlab(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>A slab of the type's layer set over the planar face of brep (its plane offset by offset), its layers on the positive or negative side.</summary>
		public IfcSlab(IfcObjectDefinition host, IfcSlabType type, Brep brep, double offset, bool positive, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, null, null)
		{
			// The predefined type comes from the type, NOTDEFINED without one.
			mPredefinedType = type == null ? IfcSlabTypeEnum.NOTDEFINED : type.PredefinedType;
			// Starts Unset and is filled by getAreaProfile through ref, then handed to
			// setStandardCase.
			Plane plane = Plane.Unset;
			IfcProfileDef profile = getAreaProfile(mDatabase, type == null ? "" : type.Name, brep, offset, "Slab", options, Vector3d.ZAxis, genData, ref plane);
			setStandardCase(profile, type, offset, positive, plane, clippings, genData);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4, NOTDEFINED is written as $ and other values as an enumeration; from
			// IFC4 the occurrence rule applies.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? (mPredefinedType == IfcSlabTypeEnum.NOTDEFINED ? ",$" : "," + StepText.Enum(mPredefinedType)) : PredefinedTypeText.Occurrence(mPredefinedType, release));
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read for every release, since the slab writes the value in every release.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}
	/// <summary>IfcSlabType: IfcBuiltElementType's attributes; PredefinedType IfcSlabTypeEnum.</summary>
	[Serializable]
	public partial class IfcSlabType : IfcBuiltElementType
	{
		internal IfcSlabTypeEnum mPredefinedType = IfcSlabTypeEnum.NOTDEFINED;
		public IfcSlabTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcSlabType() : base() { }
		internal IfcSlabType(DatabaseIfc db, IfcSlabType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcSlabType(DatabaseIfc db, string name, IfcSlabTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }
		/// <summary>
		/// Slab types take a layer set rather than a profile set.
		/// </summary>
		public IfcSlabType(string name, IfcMaterialLayerSet layerSet, IfcSlabTypeEnum type) : base(name, layerSet) { mPredefinedType = type; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Type(mPredefinedType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcWall: IfcBuiltElement's attributes; PredefinedType OPTIONAL IfcWallTypeEnum (IFC4).</summary>
	[Serializable]
	public partial class IfcWall : IfcBuiltElement
	{
		internal IfcWallTypeEnum mPredefinedType = IfcWallTypeEnum.NOTDEFINED;
		public IfcWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcWall() : base() { }
		internal IfcWall(DatabaseIfc db, IfcWall w, DuplicateOptions options) : base(db, w, options) { mPredefinedType = w.mPredefinedType; }
		public IfcWall(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>A wall of the type's layer set standing on baseLine, height high, its layers offset by offset from the line (on the positive or negative side).</summary>
		public IfcWall(IfcObjectDefinition host, IfcWallType type, Line baseLine, double height, double offset, bool positive, List<Plane> clippings, List<int> genData) : base(host, null, null)
		{
			// The predefined type comes from the type, NOTDEFINED without one.
			mPredefinedType = type == null ? IfcWallTypeEnum.NOTDEFINED : type.PredefinedType;
			Vector3d up = Vector3d.ZAxis * height;
			// A closed vertical rectangle over the base line: (0,0,0)-(4,0,0) with height 3 gives
			// (0,0,0), (4,0,0), (4,0,3), (0,0,3) and back to (0,0,0).
			Polyline outline = new Polyline(new Point3d[] { baseLine.From, baseLine.To, baseLine.To + up, baseLine.From + up, baseLine.From });
			Plane plane = Plane.Unset;
			// Fills plane through ref for setStandardCase, as in the slab constructor.
			IfcProfileDef profile = getAreaProfile(mDatabase, type == null ? "" : type.Name, outline, offset, false, Vector3d.Unset, genData, ref plane);
			setStandardCase(profile, type, offset, positive, plane, clippings, genData);
		}
		/// <summary>
		/// Written by the occurrence rule, so nothing before IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Occurrence(mPredefinedType, release); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later.
			PredefinedTypeText.ReadOccurrence(str, ref pos, len, release, ref mPredefinedType);
		}
	}
	/// <summary>IfcWallType: IfcBuiltElementType's attributes; PredefinedType IfcWallTypeEnum.</summary>
	[Serializable]
	public partial class IfcWallType : IfcBuiltElementType
	{
		internal IfcWallTypeEnum mPredefinedType = IfcWallTypeEnum.NOTDEFINED;
		public IfcWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcWallType() : base() { }
		internal IfcWallType(DatabaseIfc db, IfcWallType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcWallType(DatabaseIfc db, string name, IfcWallTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }
		/// <summary>
		/// Wall types take a layer set, declared in the model's context.
		/// </summary>
		public IfcWallType(string name, IfcMaterialLayerSet layerSet, IfcWallTypeEnum type) : base(name, layerSet) { mPredefinedType = type; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Type(mPredefinedType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read for every release, matching the type's writer.
			StepText.ReadEnum(str, ref pos, len, ref mPredefinedType);
		}
	}

	/// <summary>IfcElementComponent: IfcElement's attributes.</summary>
	[Serializable]
	public abstract partial class IfcElementComponent : IfcElement
	{
		protected IfcElementComponent() : base() { }
		protected IfcElementComponent(DatabaseIfc db) : base(db) { }
		protected IfcElementComponent(DatabaseIfc db, IfcElementComponent c, DuplicateOptions options) : base(db, c, options) { }
		/// <summary>
		/// The host constructor places the component and hands it to its host through IfcProduct.
		/// </summary>
		protected IfcElementComponent(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
	/// <summary>IfcElementComponentType: IfcElementType's attributes.</summary>
	[Serializable]
	public abstract partial class IfcElementComponentType : IfcElementType
	{
		protected IfcElementComponentType() : base() { }
		protected IfcElementComponentType(DatabaseIfc db) : base(db) { }
		protected IfcElementComponentType(DatabaseIfc db, IfcElementComponentType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>IfcDiscreteAccessory: IfcElementComponent's attributes; PredefinedType OPTIONAL IfcDiscreteAccessoryTypeEnum (IFC4).</summary>
	[Serializable]
	public partial class IfcDiscreteAccessory : IfcElementComponent
	{
		/// <summary>
		/// NOTDEFINED until set, copied or parsed.
		/// </summary>
		internal IfcDiscreteAccessoryTypeEnum mPredefinedType = IfcDiscreteAccessoryTypeEnum.NOTDEFINED;
		public IfcDiscreteAccessoryTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		internal IfcDiscreteAccessory() : base() { }
		internal IfcDiscreteAccessory(DatabaseIfc db, IfcDiscreteAccessory a, DuplicateOptions options) : base(db, a, options) { mPredefinedType = a.mPredefinedType; }
		public IfcDiscreteAccessory(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// Written by the occurrence rule, so nothing before IFC4.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + PredefinedTypeText.Occurrence(mPredefinedType, release); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Read only for IFC4 and later.
			PredefinedTypeText.ReadOccurrence(str, ref pos, len, release, ref mPredefinedType);
		}
	}

	/// <summary>IfcDistributionElement: IfcElement's attributes.</summary>
	[Serializable]
	public abstract partial class IfcDistributionElement : IfcElement
	{
		protected IfcDistributionElement() : base() { }
		protected IfcDistributionElement(DatabaseIfc db, IfcDistributionElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcDistributionElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
	/// <summary>IfcDistributionFlowElement: IfcElement's attributes. A system given to a constructor is assigned the element.</summary>
	[Serializable]
	public abstract partial class IfcDistributionFlowElement : IfcDistributionElement
	{
		protected IfcDistributionFlowElement() : base() { }
		protected IfcDistributionFlowElement(DatabaseIfc db, IfcDistributionFlowElement e, DuplicateOptions options) : base(db, e, options) { }
		/// <summary>
		/// The element is placed and given to its host before it joins the system.
		/// </summary>
		protected IfcDistributionFlowElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation)
		{
			// A null system leaves the element outside any system.
			if (system != null)
				system.AddRelated(this);
		}
	}
	/// <summary>IfcFlowController: IfcElement's attributes.</summary>
	[Serializable]
	public partial class IfcFlowController : IfcDistributionFlowElement
	{
		internal IfcFlowController() : base() { }
		internal IfcFlowController(DatabaseIfc db, IfcFlowController c, DuplicateOptions options) : base(db, c, options) { }
		/// <summary>
		/// Passes the system on, so a given system gets the controller after placement.
		/// </summary>
		public IfcFlowController(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
	}
	/// <summary>IfcFlowTerminal: IfcElement's attributes.</summary>
	[Serializable]
	public partial class IfcFlowTerminal : IfcDistributionFlowElement
	{
		internal IfcFlowTerminal() : base() { }
		internal IfcFlowTerminal(DatabaseIfc db, IfcFlowTerminal t, DuplicateOptions options) : base(db, t, options) { }
		/// <summary>
		/// Passes the system on, so a given system gets the terminal after placement.
		/// </summary>
		public IfcFlowTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
	}
	/// <summary>IfcDistributionElementType: IfcElementType's attributes.</summary>
	[Serializable]
	public abstract partial class IfcDistributionElementType : IfcElementType
	{
		protected IfcDistributionElementType() : base() { }
		protected IfcDistributionElementType(DatabaseIfc db) : base(db) { }
		protected IfcDistributionElementType(DatabaseIfc db, IfcDistributionElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>IfcDistributionFlowElementType: IfcElementType's attributes.</summary>
	[Serializable]
	public abstract partial class IfcDistributionFlowElementType : IfcDistributionElementType
	{
		protected IfcDistributionFlowElementType() : base() { }
		protected IfcDistributionFlowElementType(DatabaseIfc db) : base(db) { }
		protected IfcDistributionFlowElementType(DatabaseIfc db, IfcDistributionFlowElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>IfcFlowControllerType: IfcElementType's attributes.</summary>
	[Serializable]
	public abstract partial class IfcFlowControllerType : IfcDistributionFlowElementType
	{
		protected IfcFlowControllerType() : base() { }
		protected IfcFlowControllerType(DatabaseIfc db) : base(db) { }
		protected IfcFlowControllerType(DatabaseIfc db, IfcFlowControllerType t, DuplicateOptions options) : base(db, t, options) { }
	}

	/// <summary>IfcFeatureElement: IfcElement's attributes.</summary>
	[Serializable]
	public abstract partial class IfcFeatureElement : IfcElement
	{
		protected IfcFeatureElement() : base() { }
		protected IfcFeatureElement(DatabaseIfc db, IfcFeatureElement e, DuplicateOptions options) : base(db, e, options) { }
		/// <summary>
		/// Placed and given to the host like other elements, through IfcProduct's host constructor.
		/// </summary>
		protected IfcFeatureElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
	/// <summary>IfcFeatureElementSubtraction: IfcElement's attributes.</summary>
	[Serializable]
	public abstract partial class IfcFeatureElementSubtraction : IfcFeatureElement
	{
		protected IfcFeatureElementSubtraction() : base() { }
		protected IfcFeatureElementSubtraction(DatabaseIfc db, IfcFeatureElementSubtraction e, DuplicateOptions options) : base(db, e, options) { }
		/// <summary>
		/// Passes straight through to IfcFeatureElement, adding nothing of its own.
		/// </summary>
		protected IfcFeatureElementSubtraction(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
	}
}
