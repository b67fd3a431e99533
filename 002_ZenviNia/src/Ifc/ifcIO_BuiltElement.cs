/*
 * Implements IFC built elements and building element parts, and how they are written to and read
 * from STEP. A beam, member, column or pile can have its arbitrary extrusion profile replaced by a
 * catalogue section. The three getAreaProfile overloads build a profile from a Brep face, polyline
 * or curve. Each sets the element's ObjectPlacement and returns the plane it used by ref. That
 * plane is then passed to setStandardCase, which extrudes the profile by the material layer set
 * thickness, clips it and replaces both representation and placement. geometryAsStructuralMember
 * reduces an element's geometry to a straight structural line.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.Geometry;
using ZenviNia.Structure;
namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcBuiltElement : IfcElement
	{
		/// <summary>The name of the property holding an element's catalogue section name.</summary>
		internal const string sSectionProperty = "SectionProperty";
		protected IfcBuiltElement() : base() { }
		public IfcBuiltElement(DatabaseIfc db) : base(db) {  }
		protected IfcBuiltElement(DatabaseIfc db, IfcBuiltElement e, DuplicateOptions options) : base(db, e, options) {  }
		public IfcBuiltElement(IfcObjectDefinition host, IfcObjectPlacement p, IfcProductDefinitionShape r) : base(host, p, r) {  }
		public IfcBuiltElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, double length) : base(host, profile, placement, length) { }
		public IfcBuiltElement(IfcProduct host, IfcMaterialProfileSetUsage profile, IfcAxis2Placement3D placement, Tuple<double, double> arcOrigin, double arcAngle) : base(host, profile, placement, arcOrigin, arcAngle) { }
		/// <summary>
		/// Only beams, members, columns and piles are processed. The section name comes from the
		/// profile's own name, or else from the SectionProperty property. The generated catalogue
		/// profile takes the old one's place only when an orientation plane can be fitted between
		/// the two.
		/// </summary>
		internal void aliasOptimiseProfiles(IfcRepresentationItem.GeometryOptimizeOptions options, IfcProduct.GeometryCache entities)
		{
			// Falls back to 0.00001 when the element belongs to no database.
			double tolerance = Database != null ? Database.Tolerance : 0.00001;
			if (this is IfcBeam || this is IfcMember || this is IfcColumn || this is IfcPile)
			{
				IfcSweptAreaSolid sas = null;
				Plane pln = Plane.Unset;
				var items = new List<IfcBooleanOperand>();
				// Fills pln and sas through the ref arguments. Only an extruded area solid takes
				// the catalogue path below.
				extractCurveSweptAreaSolid(ref pln, ref sas, items);
				var extrusion = sas as IfcExtrudedAreaSolid;
				if (extrusion != null)
				{
					var ap = extrusion.SweptArea as IfcArbitraryClosedProfileDef;
					if (ap != null)
					{
						string name = ap.Name;
						// The property search that follows runs only when the profile has no name
						// of its own.
						if (string.IsNullOrEmpty(name))
						foreach (var p in this.Extract<IfcPropertySingleValue>())
						{
							// The comparison ignores case, and the first matching property wins.
							if (string.Compare(p.Name, sSectionProperty, true) == 0)
							{
								name = p.NominalValue.Value.ToString();
								break;
							}
						}
						if (!string.IsNullOrEmpty(name))
						{
							ZenviNia.Structure.Props.StructBaseProperties prov = ZenviNia.Structure.StructureModel.mCatalogue.FindSection(name);
							if (prov == null)
								valleBex.printMessage("Could not find catalogue entry for property " + name);
							else
							{
								IfcProfileDef prof = prov.GenerateIfc(Database, name, Database.ScaleSI, new List<int>());
								// Fits the generated profile onto the existing profile's curves.
								// An invalid plane means they could not be matched, and the new
								// profile is then disposed.
								var pl = prof.orientationPlane(ap.ProfileCurves(new IfcRepresentationItem.GeometryGenerateOptions(Database), entities));
								if (pl.IsValid)
								{
									extrusion.SweptArea = prof;
									Point3d pt = pl.Origin;
									Vector3d v = pl.XAxis;
									// IsParallelTo returns 1 only for vectors pointing the same
									// way. For example, a plane at origin (0.5,0,0) or with its X
									// axis along -X needs a new position.
									if (pt.DistanceTo(Point3d.Origin) > tolerance || v.IsParallelTo(Vector3d.XAxis) != 1)
									{
										IfcAxis2Placement3D axis = extrusion.Position;
										// The position is only replaced when the existing one is
										// absent or is the XY plane. Any other existing position
										// is left as it is and only a message is printed, although
										// the swept area has already been swapped.
										if (axis == null || axis.IsXYPlane(tolerance))
										{
											extrusion.Position = new IfcAxis2Placement3D(Database, pl);
										}
										else
											valleBex.printMessage("TODO(3227)");
									}
								}
								else
									prof.Dispose(true);
							}
						}
					}
				}
				else foreach (IfcShapeModel shape in Representation.Representations)
				{
					// Applies when the representation is not an extrusion. Each shape model's
					// items are checked to see whether they are all faceted breps.
					List<IfcFacetedBrep> breps = new List<IfcFacetedBrep>(shape.Items.Count);
					foreach (IfcRepresentationItem item in shape.Items)
					{
						var brep = item as IfcFacetedBrep;
						if (brep != null)
							breps.Add(brep);
					}
					// Needs at least one brep, and every item must be one. An empty shape model or
					// one with mixed items is skipped.
					if (breps.Count > 0 && breps.Count == shape.Items.Count)
					{
						string sectionProp = "";
						foreach (var p in this.Extract<IfcPropertySingleValue>())
						{
							if (string.Compare(p.Name, sSectionProperty, true) == 0)
							{
								sectionProp = p.NominalValue.Value.ToString();
								break;
							}
						}
					}
				}
			}
		}

		protected IfcBuiltElement(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, l, orient, ip, clippings, genData) { }
		protected IfcBuiltElement(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, a, orient, ip, clippings, genData) { }
		protected IfcBuiltElement(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, c, orient, ip, clippings, options, genData) { }

		/// <summary>
		/// Only the face count is checked before the profile is built. construct returns the
		/// profile's plane through pln, and this method then shifts that plane by offset and places
		/// the element on it.
		/// </summary>
		protected IfcProfileDef getAreaProfile(DatabaseIfc db, string name, Brep face, double offset, string nature, IfcRepresentationItem.ConvertCurveOptions options, Vector3d guidance, List<int> genData, ref Plane pln)
		{
			if(face.Faces.Count != 1)
				throw new Exception(nature + " can only be specified by planar Brep with 1 face (no voids)");
			IfcProfileDef ap = IfcArbitraryClosedProfileDef.construct(db, name, face, options, guidance, genData, out pln);
			// Offsets within tolerance are ignored. For example, an offset of 0.2 with a normal of
			// (0,0,2) unitizes to (0,0,1) and moves the origin up by 0.2.
			if(Math.Abs(offset) > options.Tolerance)
			{
				Vector3d dir = pln.ZAxis;
				dir.Unitize();
				pln = new Plane(pln.Origin + offset * dir, pln.XAxis, pln.YAxis);
			}
			IfcProduct host = Host;
			// With no host the placement is absolute at pln. Otherwise the host builds a placement
			// relative to itself.
			ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(db, pln, genData), genData) : host.placementRelativeTo(pln, genData);
			return ap;
		}
		/// <summary>
		/// Fits a plane to the polyline and orients its normal. With forceUp, a mostly vertical
		/// normal is made to point upward. Otherwise the normal is turned toward the guidance
		/// vector when that vector is valid. The points are then re-expressed in that plane's
		/// coordinates.
		/// </summary>
		protected IfcProfileDef getAreaProfile(DatabaseIfc db, string name, Polyline p, double offset, bool forceUp, Vector3d guidance, List<int> genData, ref Plane pln)
		{
			Plane ppp = CurvePolylineTools.PolylinePlane(p, Database.Tolerance);
			pln = ppp;
			bool flip = forceUp;
			if(flip)
			{
				Vector3d orient = pln.ZAxis;
				// For example, normal (0,0.3,-0.95) has |Z| > 0.5 and Z < 0, so it is flipped.
				// Normal (0.9,0,-0.44) has |Z| ≤ 0.5 and is left as it is.
				if(Math.Abs(orient.Z) > 0.5)
				{
					orient = pln.ZAxis;
					if(orient.Z < 0)
						pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
				}
			}
			else if (guidance.IsValid && BasicOpenNurbs.calcAngleBetweenVectors(pln.ZAxis, guidance) > Math.PI / 2)
				pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);

			// Copying keeps the caller's polyline unchanged by the transform below.
			Polyline pl = new Polyline(p);
			// Maps world coordinates into pln's frame, so the profile lies in local XY.
			pl.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
			// The offset is applied after the transform, so only the placement moves and the
			// profile's local coordinates stay the same.
			if (Math.Abs(offset) > Database.Tolerance)
			{
				Vector3d dir = pln.ZAxis;
				dir.Unitize();
				pln = new Plane(pln.Origin + offset * dir, pln.XAxis, pln.YAxis);
			}
			IfcProduct host = Host;
			ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(db, pln, genData), genData) : host.placementRelativeTo(pln, genData);
			return new IfcArbitraryClosedProfileDef(db, name, pl, genData);
		}

		/// <summary>
		/// Returns null when no plane fits the curve. A downward normal is flipped, while a
		/// horizontal one (Z = 0) is kept. The curve is duplicated so that the input is not
		/// transformed.
		/// </summary>
		protected IfcProfileDef getAreaProfile(DatabaseIfc db, string name, Curve c, double offset, string nature, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData, ref Plane pln)
		{
			double toleranceLinear = options.Tolerance;
			Plane planeFit = CurvePolylineTools.CurvePlane(c, toleranceLinear);
			pln = planeFit;
			if (!pln.IsValid)
				return null;
			if (pln.ZAxis.Z < 0)
				pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
			Curve ca = c.DuplicateCurve();
			ca.Transform(Transform.ChangeBasis(Plane.WorldXY, pln));
			if (Math.Abs(offset) > toleranceLinear)
			{
				Vector3d dir = pln.ZAxis;
				dir.Unitize();
				pln = new Plane(pln.Origin + offset * dir, pln.XAxis, pln.YAxis);
			}
			IfcProduct host = Host;
			ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(db, pln, genData), genData) : host.placementRelativeTo(pln, genData);
			return IfcProfileDef.ConvertCurve(db, name, ca, options, genData);
		}

		/// <summary>
		/// Searches the type's associations for a material layer set and throws if there is none.
		/// The layer set then drives setStandardCase.
		/// </summary>
		protected void setStandardCaseAreaExtrusion(IfcProfileDef pd, IfcBuiltElementType type, double offset, bool positive, Plane pln, List<Plane> clippings, List<int> genData)
		{
			IfcMaterialLayerSet mls = null;
			// Associations other than IfcRelAssociatesMaterial are skipped. The first layer set
			// found wins.
			foreach(IfcRelAssociates ass in type.mHasAssociations)
			{
				IfcRelAssociatesMaterial ram = ass as IfcRelAssociatesMaterial;
				mls = ram == null ? null : ram.RelatingMaterial as IfcMaterialLayerSet;
				if (mls != null)
					break;
			}
			if(mls == null)
				throw new Exception("No IfcMaterialLayerSet found on profile " + type.ToString());
			setStandardCase(pd, mls, offset, positive, pln, clippings, genData);
		}
		/// <summary>
		/// Records every new entity's step id in genData. The solid's depth and layer direction
		/// come from the layer set. Any previous representation and placement of the element are
		/// replaced.
		/// </summary>
		protected void setStandardCase(IfcProfileDef pd, IfcMaterialLayerSet ls, double offset, bool positive, Plane pln, List<Plane> clippings, List<int> genData)
		{
			IfcMaterialLayerSetUsage mlsu = new IfcMaterialLayerSetUsage(ls, IfcLayerSetDirectionEnum.AXIS3, positive ? IfcDirectionSenseEnum.POSITIVE : IfcDirectionSenseEnum.NEGATIVE, offset);
			genData.Add(mlsu.StepId);
			mlsu.Associate(this);
			// The extrusion is built in WorldXY because the profile is already in pln coordinates.
			// Its depth is the total thickness; for example, layers of 0.1 and 0.05 give 0.15.
			IfcExtrudedAreaSolid ext = new IfcExtrudedAreaSolid(pd, Plane.WorldXY, ls.TotalThickness, genData);
			if(clippings != null)
			{
				if(clippings.Count > 0)
				{
					List<Plane> clipps = new List<Plane>(clippings.Count);
					if(clippings != null)
					{
						// Each clipping plane is moved into local coordinates by transforming its
						// origin and the points one unit along X and Y, then rebuilding the plane
						// from those three points.
						Transform t = Transform.ChangeBasis(Plane.WorldXY, pln);
						for (int j = 0; j < clippings.Count; j++)
						{
							Plane cp = clippings[j];
							Point3d p1 = cp.Origin;
							Point3d p2 = p1 + cp.XAxis;
							Point3d p3 = p1 + cp.YAxis;
							p1.Transform(t);
							p2.Transform(t);
							p3.Transform(t);
							cp = new Plane(p1, p2, p3);
							clipps.Add(cp);
						}
					}
					// The clips nest in list order. With three planes the result is ((ext − h0) −
					// h1) − h2, each half-space using agreement flag false.
					IfcBooleanClippingResult bcr = new IfcBooleanClippingResult(ext, new IfcHalfSpaceSolid(Database, clipps[0], false, genData));
					genData.Add(bcr.StepId);
					for (int j = 1; j < clipps.Count; j++)
					{
						bcr = new IfcBooleanClippingResult(bcr, new IfcHalfSpaceSolid(Database, clipps[j], false, genData));
						genData.Add(bcr.StepId);
					}
					IfcShapeRepresentation sr = new IfcShapeRepresentation(bcr);
					genData.Add(sr.StepId);
					Representation = new IfcProductDefinitionShape(sr);
					genData.Add(Representation.StepId);
				}
				else
				{
					IfcShapeRepresentation sr = new IfcShapeRepresentation(ext);
					genData.Add(sr.StepId);
					Representation = new IfcProductDefinitionShape(sr);
					genData.Add(Representation.StepId);
				}
			}
			else
			{
				IfcShapeRepresentation sr = new IfcShapeRepresentation(ext);
				genData.Add(sr.StepId);
				Representation = new IfcProductDefinitionShape(sr);
				genData.Add(Representation.StepId);
			}
			IfcObjectPlacement op = ObjectPlacement;
			if(op != null)
			{
				// The old placement is detached from this element before it is disposed, so it no
				// longer lists the element.
				op.mPlacesObject.Remove(this);
				op.Dispose(true);
			}
			IfcProduct host = Host;
			ObjectPlacement = host == null ? new IfcLocalPlacement(new IfcAxis2Placement3D(Database, pln, genData), genData) : host.placementRelativeTo(pln, genData);
		}

		/// <summary>
		/// Does the same as setStandardCaseAreaExtrusion, but also relates the element to the type.
		/// That assignment happens before the layer set check, so it already holds when the
		/// exception is thrown.
		/// </summary>
		protected void setStandardCase(IfcProfileDef pd, IfcBuiltElementType type, double offset, bool positive, Plane pln, List<Plane> clippings, List<int> genData)
		{
			IfcMaterialLayerSet mls = null;
			foreach (IfcRelAssociates ass in type.mHasAssociations)
			{
				IfcRelAssociatesMaterial ram = ass as IfcRelAssociatesMaterial;
				mls = ram == null ? null : ram.RelatingMaterial as IfcMaterialLayerSet;
				if (mls != null)
					break;
			}
			setRelatingType(type);
			if (mls == null)
				throw new Exception("No IfcMaterialLayerSet found on profile " + type.ToString());
			setStandardCase(pd, mls, offset, positive, pln, clippings, genData);
		}

		/// <summary>
		/// Returns null when neither an axis curve nor a swept solid can be found. Otherwise only
		/// the curve's end points are kept, so an arc becomes its chord, in world coordinates.
		/// </summary>
		internal IfcStructuralMember.MemberForm geometryAsStructuralMember(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache entities)
		{
			Plane ePlane = Plane.Unset;
			IfcSweptAreaSolid sas = null;
			IfcBoundedCurve bc = extractCurveSweptAreaSolid(ref ePlane, ref sas, new List<IfcBooleanOperand>());
			IfcColumn ic = this as IfcColumn;
			// A column with neither gets its representation optimised in place, and extraction is
			// then tried once more.
			if (ic != null && bc == null && sas == null)
			{
				var r = Representation;
				if(r != null)
				{
					IfcRepresentationItem.GeometryOptimizeOptions opt = new IfcRepresentationItem.GeometryOptimizeOptions(Database.Tolerance, Database.Tolerance, Database.ToleranceAngleRadians);
					opt.ExtrusionFaceBased = ExtrusionFaceBased;
					r.optimiseGeometry(opt);
					bc = extractCurveSweptAreaSolid(ref ePlane, ref sas, new List<IfcBooleanOperand>());
				}
			}
			if (bc == null && sas == null)
				return null;
			Transform t = PlacementTransform();
			IfcStructuralMember.MemberForm res = new IfcStructuralMember.MemberForm(this);
			if (bc != null)
			{
				Curve cp = bc.Curve(options, entities);
				if (cp != null)
				{
					cp.Transform(t);
					res.lineForm = new Line(cp.PointAtStart, cp.PointAtEnd);
				}
			}
			// The swept solid's curve is used only when the axis curve did not give a valid line.
			if (!res.lineForm.IsValid && sas != null)
			{
				Curve c = sas.getCurve(t, options, entities);
				if (c != null)
					res.lineForm = new Line(c.PointAtStart, c.PointAtEnd);
			}
			return res;
		}

		/// <summary>Splits an element into its components based on the heights entered</summary>
		public List<IfcBuiltElement> SplitAtHeights(List<double> heights, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			DatabaseIfc db = Database;
			// Returns null when there is no representation, or when the brep built from its items
			// is not a valid closed solid.
			if (Representation == null)
				return null;
			IfcRepresentationItem.GeometryToIfcOptions opts1 = new IfcRepresentationItem.GeometryToIfcOptions(options.DeviationTolerance, Database);
			// With extrusion detection off, the brep is built directly from the representation
			// items.
			opts1.DetectExtrusions = false;
			Brep b = Representation.getBrepBasedOnItems(opts1, cache);
			if (b == null || !b.IsValid || !b.IsSolid)
				return null;
			double tol = Database.Tolerance;

			Plane pln = ObjectPlacement.PlacementPlane();
			// Each height becomes a horizontal plane relative to the placement origin. For
			// example, height 3.0 with origin Z 1.0 gives a plane at z = 2.0.
			heights.ConvertAll<Plane>(delegate(double d) { return new Plane(new Point3d(0, 0, d - pln.OriginZ), Vector3d.XAxis, Vector3d.YAxis); });
			BoundingBox bb = b.GetBoundingBox(false);
			// Grows the box by a tenth of its diagonal. A diagonal of 10 inflates it by 1 on each
			// side.
			bb.Inflate(bb.Diagonal.Length / 10);
			return null;
		}
	}

	[Obsolete("DELETED IFC4", false)]
	public abstract class IfcBuildingElementComponent : IfcBuiltElement
	{
		protected IfcBuildingElementComponent() : base() { }
	}

	[Serializable]
	public class IfcBuildingElementPart : IfcElementComponent
	{
		private IfcBuildingElementPartTypeEnum mPredefinedType;

		public IfcBuildingElementPartTypeEnum PredefinedType
		{
			get { return mPredefinedType; } 
			// Validates against the database's release, or against IFC4X3 when there is no
			// database.
			set { mPredefinedType = this.validPredefinedType(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } 
		}
		internal IfcBuildingElementPart() : base() { }
		/// <summary>
		/// Copies through the setter, so the value is checked against the target database's
		/// release.
		/// </summary>
		internal IfcBuildingElementPart(DatabaseIfc db, IfcBuildingElementPart e, DuplicateOptions options) : base(db, e, options)	{		PredefinedType = e.PredefinedType;	}
		public IfcBuildingElementPart(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) {	}
		/// <summary>
		/// No field is added before IFC4. ELEMENT is written as $, and any other value as .NAME.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcBuildingElementPartTypeEnum.ELEMENT) ? ",$" : ",." + mPredefinedType.ToString() + "."); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			ReleaseVersion r = release;
			// IFC2x3 files have no predefined type field, so nothing more is read for them.
			if (r != ReleaseVersion.IFC2x3)
			{
				string s = ZenviNia.STEP.ParserSTEP.StripField(str, ref pos, len);
				if (s.StartsWith("."))
					Enum.TryParse<IfcBuildingElementPartTypeEnum>(s.Substring(1, s.Length - 2), true, out mPredefinedType);
			}
		}
	}

	[Serializable]
	public class IfcBuildingElementPartType : IfcElementComponentType
	{
		private IfcBuildingElementPartTypeEnum mPredefinedType;

		public IfcBuildingElementPartTypeEnum PredefinedType
		{
			get { return mPredefinedType; } 
			set { mPredefinedType = this.validPredefinedType(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } 
		}
		internal IfcBuildingElementPartType() : base() { }
		internal IfcBuildingElementPartType(DatabaseIfc db, IfcBuildingElementPartType e, DuplicateOptions options) : base(db, e, options)	{	PredefinedType = e.PredefinedType;	}
		public IfcBuildingElementPartType(DatabaseIfc db, string name, IfcBuildingElementPartTypeEnum type) : base(db)
		{
			Name = name;
			PredefinedType = type;
		}
		/// <summary>
		/// The predefined type is always written, whatever the release.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",." + mPredefinedType.ToString() + "."; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The field is read for every release.
			string s = ZenviNia.STEP.ParserSTEP.StripField(str, ref pos, len);
			if (s.StartsWith("."))
				Enum.TryParse<IfcBuildingElementPartTypeEnum>(s.Substring(1, s.Length - 2), true, out mPredefinedType);
		}
	}
}
