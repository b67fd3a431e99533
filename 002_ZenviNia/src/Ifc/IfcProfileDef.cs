/*
 * Defines the shared base for 2D cross-section profiles in an IFC model. It keeps the profile type
 * and name, links to external references, property sets and constraints, and reads and writes them
 * for STEP text, JSON and XML. Geometry goes from generateCurve and generatePolylines through
 * ProfileCurve and ProfileCurves, which store results per profile in the product geometry cache,
 * and then on to bounding boxes and orientation detection. The static ConvertCurve and
 * ConvertCurves go the other way: they look for circles, rectangles and hollow forms in Rhino
 * curves before falling back to arbitrary profiles. Duplicate shares identical parameterised
 * profiles across a copy by keying a cache on their STEP string, while scaleDimensions,
 * prepareForRelease and LastStepId each branch on the concrete subclass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Structure.Props;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Root of the profile hierarchy. Subclasses override virtuals such as ProfileDepth,
	/// ProfileWidth, Transform and Polyline, while several methods here test for specific
	/// subclasses with "as" casts instead.
	/// </summary>
	[Serializable]
	public class IfcProfileDef : BaseClassIfc, IfcResourceObjectSelect, IBaseClassIfc, ISTEPEntity, NamedObjectIfc
	{
		internal SET<IfcResourceConstraintRelationship> HasConstraintRelationships { get { return mHasConstraintRelationships; } }
		public IfcProfileTypeEnum ProfileType { get { return mProfileType; } set { mProfileType = value; } }
		public string ProfileName { get { return mProfileName; } set { mProfileName = value; } }
		/// <summary>
		/// Name is only an alias for ProfileName, so code that uses NamedObjectIfc reads and writes
		/// the same field.
		/// </summary>
		public string Name { get { return ProfileName; } set { ProfileName = value; } }
		public SET<IfcExternalReferenceRelationship> HasExternalReference { get { return mHasExternalReference; } }
		public SET<IfcProfileProperties> HasProperties { get { return mHasProperties; } set { mHasProperties = value; } }

		/// <summary>
		/// Defaults to AREA, but the parsers pass this field straight to Enum.TryParse, and a
		/// failed parse overwrites it with the enum's default value rather than keeping AREA.
		/// </summary>
		internal IfcProfileTypeEnum mProfileType = IfcProfileTypeEnum.AREA;
		/// <summary>
		/// Starts empty; isDuplicate compares names case-insensitively, so the default empty name
		/// matches another empty name.
		/// </summary>
		private string mProfileName = "";
		/// <summary>
		/// Every change to this set runs mHasExternalReference_CollectionChanged, which keeps each
		/// relationship's RelatedResourceObjects in step with it.
		/// </summary>
		private SET<IfcExternalReferenceRelationship> mHasExternalReference = new SET<IfcExternalReferenceRelationship>();
		internal SET<IfcProfileProperties> mHasProperties = new SET<IfcProfileProperties>();
		internal SET<IfcResourceConstraintRelationship> mHasConstraintRelationships = new SET<IfcResourceConstraintRelationship>();
		internal SET<IfcSweptAreaSolid> mSweptSolids = new SET<IfcSweptAreaSolid>();

		protected IfcProfileDef() { }
		/// <summary>
		/// Copy constructor: it copies the type and name, then duplicates each property set into
		/// the target database; external references and constraint relationships are not carried
		/// over here.
		/// </summary>
		protected IfcProfileDef(DatabaseIfc db, IfcProfileDef p, DuplicateOptions options) : base(db, p)
		{
			mProfileType = p.mProfileType;
			mProfileName = p.mProfileName;
			// Setting ProfileDefinition to this on each duplicated property set attaches the copy
			// to the new profile rather than to the source profile p.
			foreach (IfcProfileProperties properties in p.mHasProperties)
				db.Factory.Duplicate<IfcProfileProperties>(properties, options).ProfileDefinition = this;
		}
		public IfcProfileDef(DatabaseIfc db, string name) : base(db)
		{
			ProfileName = name;
		}
		/// <summary>
		/// genData collects the step ids of created entities in creation order; a null list simply
		/// records nothing.
		/// </summary>
		protected internal IfcProfileDef(DatabaseIfc db, List<int> genData) : base(db)
		{
			// For releases before IFC4, a general profile properties object is created for this
			// profile, and its id is recorded before the profile's own id.
			if (db != null && db.mRelease < ReleaseVersion.IFC4)
			{
				IfcGeneralProfileProperties generalProperties = new IfcGeneralProfileProperties(this);
				if (genData != null)
					genData.Add(generalProperties.StepId);
			}
			if (genData != null)
				genData.Add(StepId);
		}

		/// <summary>
		/// The handler is attached after base.initialize; without it, references added to
		/// HasExternalReference would not appear on the relationship side.
		/// </summary>
		protected override void initialize()
		{
			base.initialize();
			mHasExternalReference.CollectionChanged += mHasExternalReference_CollectionChanged;
		}
		/// <summary>
		/// Keeps both ends of the link consistent: each added relationship gains this profile once
		/// (the Contains check prevents a second entry), and each removed one drops it. Nothing
		/// happens once the database is disposed, so teardown does not set off further edits.
		/// </summary>
		private void mHasExternalReference_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (mDatabase != null && mDatabase.IsDisposed())
				return;
			if (e.NewItems != null)
			{
				foreach (IfcExternalReferenceRelationship reference in e.NewItems)
				{
					if (!reference.RelatedResourceObjects.Contains(this))
						reference.RelatedResourceObjects.Add(this);
				}
			}
			if (e.OldItems != null)
			{
				foreach (IfcExternalReferenceRelationship reference in e.OldItems)
					reference.RelatedResourceObjects.Remove(this);
			}
		}

		/// <summary>
		/// Returns a placement that shifts the profile so the chosen cardinal point lands on the
		/// origin, using the negated position of that point. For example, width 200 and depth 100
		/// with BOTLEFT gives (100, 50, 0), which moves the corner at (-100, -50) to the origin.
		/// MID and any value not listed return null, meaning no shift.
		/// </summary>
		internal IfcAxis2Placement3D CardinalPointPlacement(IfcCardinalPointReference cardinalPoint)
		{
			double halfDepth = ProfileDepth / 2;
			double halfWidth = ProfileWidth / 2;
			if (cardinalPoint == IfcCardinalPointReference.MID)
				return null;
			if (cardinalPoint == IfcCardinalPointReference.BOTLEFT)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, halfWidth, halfDepth, 0));
			if (cardinalPoint == IfcCardinalPointReference.BOTMID)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, 0, halfDepth, 0));
			if (cardinalPoint == IfcCardinalPointReference.BOTRIGHT)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, -halfWidth, halfDepth, 0));
			if (cardinalPoint == IfcCardinalPointReference.MIDLEFT)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, halfWidth, 0, 0));
			if (cardinalPoint == IfcCardinalPointReference.MIDRIGHT)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, -halfWidth, 0, 0));
			if (cardinalPoint == IfcCardinalPointReference.TOPLEFT)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, halfWidth, -halfDepth, 0));
			if (cardinalPoint == IfcCardinalPointReference.TOPMID)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, 0, -halfDepth, 0));
			if (cardinalPoint == IfcCardinalPointReference.TOPRIGHT)
				return new IfcAxis2Placement3D(new IfcCartesianPoint(mDatabase, -halfWidth, -halfDepth, 0));
			return null;
		}
		/// <summary>
		/// Both extents are 0 by default, so for a kind that does not override them every cardinal
		/// placement is at the origin.
		/// </summary>
		internal virtual double ProfileDepth { get { return 0; } }
		internal virtual double ProfileWidth { get { return 0; } }

		public void AddConstraintRelationShip(IfcResourceConstraintRelationship constraintRelationship)
		{
			mHasConstraintRelationships.Add(constraintRelationship);
		}

		/// <summary>
		/// Keys that are absent leave the current values in place. Adding through
		/// HasExternalReference runs the collection handler, so each parsed relationship also gets
		/// a link back to this profile.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj[StringResources.Get(238966)];
			if (token != null)
				Enum.TryParse<IfcProfileTypeEnum>(JsonIFCExtensions.GetValue<string>(token), true, out mProfileType);
			token = obj[StringResources.Get(238929)];
			if (token != null)
				ProfileName = JsonIFCExtensions.GetValue<string>(token);
			HasExternalReference.AddRange(mDatabase.extractJArray<IfcExternalReferenceRelationship>(obj[StringResources.Get(238893)] as JArray));
			HasProperties.AddRange(mDatabase.extractJArray<IfcProfileProperties>(obj[StringResources.Get(238898)] as JArray));
		}
		/// <summary>
		/// Type and name are always written. For releases older than IFC2x3 nothing else is
		/// written, and the reference and property arrays are only added when they are not empty.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj[StringResources.Get(238848)] = mProfileType.ToString();
			setAttribute(obj, StringResources.Get(238876), ProfileName);
			if (mDatabase != null && mDatabase.Release < ReleaseVersion.IFC2x3)
				return;
			JArray array = new JArray();
			foreach (IfcExternalReferenceRelationship reference in mHasExternalReference)
			{
				// host is the object that is already serialising this profile; writing it again
				// inside this profile would nest it within itself.
				if (reference != host)
					array.Add(reference.getJson(this, options));
			}
			if (array.Count > 0)
				obj[StringResources.Get(239336)] = array;
			array = new JArray();
			foreach (IfcProfileProperties properties in mHasProperties)
				array.Add(properties.getJson(this, options));
			if (array.Count > 0)
				obj[StringResources.Get(239357)] = array;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// This string is also the sharing key in Duplicate, so changing its layout
			// changes which profiles count as identical. A null or empty name takes a separate
			// token instead of a quoted, encoded name.
			return StringResources.Get(239307) + mProfileType.ToString() + (string.IsNullOrEmpty(mProfileName) ? StringResources.Get(239299) : StringResources.Get(239309) + ParserSTEP.Encode(mProfileName) + StringResources.Get(239297));
		}
		/// <summary>
		/// Reads the two STEP fields in order, type then name; pos moves past each field, so the
		/// order of these reads must not change.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			string field = ParserSTEP.StripField(str, ref pos, len);
			// The type is parsed only when the field starts with the expected marker; Substring(1,
			// Length - 2) removes one character from each end. Any other field leaves the type
			// unchanged.
			if (field.StartsWith(StringResources.Get(239303)))
				Enum.TryParse<IfcProfileTypeEnum>(field.Substring(1, field.Length - 2), true, out mProfileType);
			ProfileName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}

		/// <summary>
		/// Attributes are read first and child elements after them, so a matching child element
		/// overrides the attribute value. Element names are compared case-insensitively.
		/// </summary>
		internal override void ParseXml(XmlElement xml)
		{
			base.ParseXml(xml);
			if (xml.HasAttribute(StringResources.Get(239321)))
				Enum.TryParse<IfcProfileTypeEnum>(xml.Attributes[StringResources.Get(239321)].Value, true, out mProfileType);
			if (xml.HasAttribute(StringResources.Get(239317)))
				ProfileName = xml.Attributes[StringResources.Get(239317)].Value;
			foreach (XmlNode child in xml.ChildNodes)
			{
				string name = child.Name;
				if (string.Compare(name, StringResources.Get(239321), true) == 0)
					Enum.TryParse<IfcProfileTypeEnum>(child.InnerText, true, out mProfileType);
				else if (string.Compare(name, StringResources.Get(239265), true) == 0)
					ProfileName = child.InnerText;
			}
		}
		/// <summary>
		/// The type is written in lower case. References and property sets each go into a wrapper
		/// element, which is appended only if at least one child was produced; null results from
		/// GetXML are skipped.
		/// </summary>
		internal override void SetXML(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.SetXML(xml, host, processed);
			xml.SetAttribute(StringResources.Get(239271), mProfileType.ToString().ToLower());
			setAttribute(xml, StringResources.Get(239283), ProfileName);
			if (mDatabase.Release < ReleaseVersion.IFC2x3)
				return;
			XmlElement element = xml.OwnerDocument.CreateElement(StringResources.Get(239247), mDatabase.mXmlNamespace);
			foreach (IfcExternalReferenceRelationship reference in mHasExternalReference)
			{
				if (reference != host)
				{
					XmlElement child = reference.GetXML(xml.OwnerDocument, "", this, processed);
					if (child != null)
						element.AppendChild(child);
				}
			}
			if (element.ChildNodes.Count > 0)
				xml.AppendChild(element);
			element = xml.OwnerDocument.CreateElement(StringResources.Get(239252), mDatabase.mXmlNamespace);
			foreach (IfcProfileProperties properties in mHasProperties)
			{
				XmlElement child = properties.GetXML(xml.OwnerDocument, "", this, processed);
				if (child != null)
					element.AppendChild(child);
			}
			if (element.ChildNodes.Count > 0)
				xml.AppendChild(element);
		}

		/// <summary>
		/// Identity by default. Subclasses that place their profile override this; the curve
		/// builders apply it after the change of basis when it is valid.
		/// </summary>
		internal virtual Rhino.Geometry.Transform Transform() { return Rhino.Geometry.Transform.Identity; }

		/// <summary>
		/// The type must match exactly and the name only case-insensitively (for example "HEA200"
		/// matches "hea200"); the remaining comparison within tol is left to the base class.
		/// </summary>
		internal override bool isDuplicate(BaseClassIfc e, double tol)
		{
			IfcProfileDef profile = e as IfcProfileDef;
			if (profile == null || mProfileType != profile.mProfileType || string.Compare(ProfileName, profile.ProfileName, true) != 0)
				return false;
			return base.isDuplicate(e, tol);
		}

		/// <summary>
		/// Arbitrary closed profiles convert their outer curve and any inner curves, then stop.
		/// Parameterised profiles only have their Position adjusted, and every other kind is left
		/// unchanged.
		/// </summary>
		internal void prepareForRelease(IfcRoot.ReleaseConversionOptions options)
		{
			IfcArbitraryClosedProfileDef arbitraryClosed = this as IfcArbitraryClosedProfileDef;
			if (arbitraryClosed != null)
			{
				arbitraryClosed.OuterCurve.convertForRelease(options);
				IfcArbitraryProfileDefWithVoids withVoids = arbitraryClosed as IfcArbitraryProfileDefWithVoids;
				if (withVoids != null)
				{
					foreach (IfcCurve curve in withVoids.InnerCurves)
						curve.convertForRelease(options);
				}
				return;
			}
			IfcParameterizedProfileDef parameterized = this as IfcParameterizedProfileDef;
			if (parameterized == null)
				return;
			IfcAxis2Placement2D position = parameterized.Position;
			// Before IFC4, a missing Position is filled with the factory's shared 2D origin
			// placement. From IFC4 on, a Position that equals the XY plane within tolerance is
			// removed.
			if (options.Release < ReleaseVersion.IFC4)
			{
				if (position == null)
					parameterized.Position = mDatabase.Factory.Origin2dPlace;
			}
			else if (position != null && position.IsXYPlane(options.Settings.Tolerance))
				parameterized.Position = null;
		}

		/// <summary>
		/// Passing a null host means no external reference is skipped as the host.
		/// </summary>
		public string ToJSON()
		{
			return getJson(null, new SetJsonOptions()).ToString();
		}

		/// <summary>
		/// Returns null unless common geometry is being shared and the profile is a parameterised
		/// one with no external references or property sets, leaving every other case to the
		/// caller.
		/// </summary>
		internal override BaseClassIfc Duplicate(DatabaseIfc db, DuplicateOptions options)
		{
			if (!options.CommonGeometry)
				return null;
			if (HasExternalReference.Count != 0 || HasProperties.Count != 0)
				return null;
			if (!(this is IfcParameterizedProfileDef))
				return null;
			// The copy is built first so that its STEP text can serve as the key. On a cache hit,
			// the new copy's slot in db is set to null and the cached profile is returned, so any
			// number of identical profiles end up as one.
			IfcProfileDef duplicate = db.Factory.DuplicateWorker(this, options) as IfcProfileDef;
			string step = duplicate.BuildStringSTEP(db.Release);
			IfcProfileDef existing;
			if (options.CommonGeometryCache.Profiles.TryGetValue(step, out existing))
			{
				db[duplicate.StepId] = null;
				return existing;
			}
			options.CommonGeometryCache.Profiles[step] = duplicate;
			return duplicate;
		}

		/// <summary>
		/// Finds the step id of the last entity that belongs to this profile's geometry: the last
		/// inner curve, otherwise the outer curve, the open curve, the last member of a composite
		/// (recursively) or the parent of a derived profile. A composite with no members falls
		/// through to the checks below it.
		/// </summary>
		internal int LastStepId()
		{
			IfcArbitraryClosedProfileDef arbitraryClosed = this as IfcArbitraryClosedProfileDef;
			if (arbitraryClosed != null)
			{
				IfcArbitraryProfileDefWithVoids withVoids = arbitraryClosed as IfcArbitraryProfileDefWithVoids;
				if (withVoids != null)
					return withVoids.InnerCurves.LastOrDefault().GetCoreStepId();
				return arbitraryClosed.OuterCurve.GetCoreStepId();
			}
			IfcArbitraryOpenProfileDef arbitraryOpen = this as IfcArbitraryOpenProfileDef;
			if (arbitraryOpen != null)
				return arbitraryOpen.Curve.GetCoreStepId();
			IfcCompositeProfileDef composite = this as IfcCompositeProfileDef;
			if (composite != null)
			{
				IfcProfileDef last = composite.Profiles.LastOrDefault();
				if (last != null)
					return last.LastStepId();
			}
			IfcDerivedProfileDef derived = this as IfcDerivedProfileDef;
			if (derived != null)
				return derived.ParentProfile.LastStepId();
			return StepId;
		}

		internal virtual void roundDimensions(int digits) { }

		/// <summary>
		/// Uses a new list that is thrown away, so callers do not receive the created step ids.
		/// </summary>
		public static IfcProfileDef Generate(DatabaseIfc db, string profile)
		{
			return Generate(db, profile, new List<int>());
		}
		internal static IfcProfileDef Generate(DatabaseIfc db, string profile, List<int> genData)
		{
			// The descriptor is parsed into structural section properties; its Title, if any,
			// becomes the profile name, at scale 1.
			StructBaseProperties properties = StructBaseProperties.Parse(profile);
			if (properties != null)
			{
				IfcProfileDef result = generate(db, properties.Title, properties, genData, 1);
				if (result != null)
					return result;
			}
			// Reached when the descriptor cannot be parsed or no profile can be generated from it;
			// a message containing the descriptor is printed and null is returned.
			valleBex.printMessage(StringResources.Get(239202) + profile + StringResources.Get(239177));
			return null;
		}

		/// <summary>
		/// Multiplies every linear dimension of the known parameterised kinds by factor; for
		/// example, factor 1000 turns a 0.2 by 0.1 rectangle into 200 by 100. Hollow circles and
		/// hollow or rounded rectangles are handled inside their parent kind's branch, and each
		/// branch returns so that only one branch applies.
		/// </summary>
		internal void scaleDimensions(double factor)
		{
			IfcAsymmetricIShapeProfileDef asymmetric = this as IfcAsymmetricIShapeProfileDef;
			if (asymmetric != null)
			{
				asymmetric.BottomFlangeWidth = asymmetric.BottomFlangeWidth * factor;
				asymmetric.OverallDepth = asymmetric.OverallDepth * factor;
				asymmetric.WebThickness = asymmetric.WebThickness * factor;
				asymmetric.BottomFlangeThickness = asymmetric.BottomFlangeThickness * factor;
				asymmetric.BottomFlangeFilletRadius = asymmetric.BottomFlangeFilletRadius * factor;
				asymmetric.TopFlangeWidth = asymmetric.TopFlangeWidth * factor;
				asymmetric.TopFlangeThickness = asymmetric.TopFlangeThickness * factor;
				asymmetric.TopFlangeFilletRadius = asymmetric.TopFlangeFilletRadius * factor;
				asymmetric.BottomFlangeEdgeRadius = asymmetric.BottomFlangeEdgeRadius * factor;
				asymmetric.TopFlangeEdgeRadius = asymmetric.TopFlangeEdgeRadius * factor;
				return;
			}
			IfcCShapeProfileDef cShape = this as IfcCShapeProfileDef;
			if (cShape != null)
			{
				cShape.Depth = cShape.Depth * factor;
				cShape.Width = cShape.Width * factor;
				cShape.WallThickness = cShape.WallThickness * factor;
				cShape.Girth = cShape.Girth * factor;
				cShape.InternalFilletRadius = cShape.InternalFilletRadius * factor;
				return;
			}
			IfcCenterLineProfileDef centerLine = this as IfcCenterLineProfileDef;
			if (centerLine != null)
			{
				centerLine.Thickness = centerLine.Thickness * factor;
				return;
			}
			IfcCircleProfileDef circle = this as IfcCircleProfileDef;
			if (circle != null)
			{
				circle.Radius = circle.Radius * factor;
				IfcCircleHollowProfileDef circleHollow = circle as IfcCircleHollowProfileDef;
				if (circleHollow != null)
					circleHollow.WallThickness = circleHollow.WallThickness * factor;
				return;
			}
			IfcIShapeProfileDef iShape = this as IfcIShapeProfileDef;
			if (iShape != null)
			{
				iShape.OverallDepth = iShape.OverallDepth * factor;
				iShape.OverallWidth = iShape.OverallWidth * factor;
				iShape.WebThickness = iShape.WebThickness * factor;
				iShape.FlangeThickness = iShape.FlangeThickness * factor;
				// Optional radii are stored as NaN when absent and are only scaled when set; these
				// fields are written directly rather than through properties.
				if (!double.IsNaN(iShape.mFilletRadius))
					iShape.mFilletRadius = iShape.mFilletRadius * factor;
				if (!double.IsNaN(iShape.mFlangeEdgeRadius))
					iShape.mFlangeEdgeRadius = iShape.mFlangeEdgeRadius * factor;
				return;
			}
			IfcRectangleProfileDef rectangle = this as IfcRectangleProfileDef;
			if (rectangle != null)
			{
				rectangle.XDim = rectangle.XDim * factor;
				rectangle.YDim = rectangle.YDim * factor;
				IfcRectangleHollowProfileDef rectangleHollow = rectangle as IfcRectangleHollowProfileDef;
				if (rectangleHollow != null)
				{
					rectangleHollow.WallThickness = rectangleHollow.WallThickness * factor;
					if (!double.IsNaN(rectangleHollow.mInnerFilletRadius))
						rectangleHollow.mInnerFilletRadius = rectangleHollow.mInnerFilletRadius * factor;
					if (!double.IsNaN(rectangleHollow.mOuterFilletRadius))
						rectangleHollow.mOuterFilletRadius = rectangleHollow.mOuterFilletRadius * factor;
				}
				IfcRoundedRectangleProfileDef rounded = rectangle as IfcRoundedRectangleProfileDef;
				if (rounded != null)
					rounded.RoundingRadius = rounded.RoundingRadius * factor;
				return;
			}
			IfcUShapeProfileDef uShape = this as IfcUShapeProfileDef;
			if (uShape != null)
			{
				uShape.Depth = uShape.Depth * factor;
				uShape.FlangeWidth = uShape.FlangeWidth * factor;
				uShape.WebThickness = uShape.WebThickness * factor;
				uShape.FlangeThickness = uShape.FlangeThickness * factor;
				if (!double.IsNaN(uShape.mFilletRadius))
					uShape.mFilletRadius = uShape.mFilletRadius * factor;
				if (!double.IsNaN(uShape.EdgeRadius))
					uShape.EdgeRadius = uShape.EdgeRadius * factor;
				return;
			}
			// Arbitrary closed profiles and their subclasses are left unchanged without error; any
			// other kind not handled above throws, naming its STEP class.
			if (!(this is IfcArbitraryClosedProfileDef))
				throw new Exception(StringResources.Get(239186) + StepClassName);
		}

		protected override bool DisposeWorker(bool children)
		{
			// Iterates over a ToList snapshot, so the loop stays valid even if disposing a
			// property set removes it from mHasProperties.
			foreach (IfcProfileProperties properties in mHasProperties.ToList())
				properties.Dispose(children);
			return base.DisposeWorker(children);
		}

		/// <summary>
		/// Decides whether the section builder uses the MID or the DEFAULT insertion point; false
		/// by default.
		/// </summary>
		internal virtual bool centredAtOrigin() { return false; }
		/// <summary>Simplifies the profile's geometry where the profile kind can (nothing by default).</summary>
		internal virtual void Improve() { }

		internal static IfcProfileDef generate(DatabaseIfc db, string name, StructBaseProperties properties, List<int> genData, double scale)
		{
			// An empty or null name falls back to the string form of the properties.
			string profileName = string.IsNullOrEmpty(name) ? properties.ToString() : name;
			return properties.GenerateIfc(db, profileName, scale, genData);
		}

		/// <summary>
		/// A cached entry is reused only when it holds exactly one curve; otherwise the curve is
		/// generated again. A non-null result replaces the cache entry with a one-curve list, and
		/// ProfileCurves reads and writes that same entry.
		/// </summary>
		internal Curve ProfileCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			if (cache != null)
			{
				List<Curve> cached = cache.getCurves(this);
				if (cached != null && cached.Count == 1)
					return cached[0];
			}
			Curve curve = generateCurve(options, cache);
			if (cache != null && curve != null)
				cache.setCurves(this, new List<Curve>() { curve });
			return curve;
		}
		/// <summary>
		/// Makes up to three attempts: the precise section outline when options.Precise is set,
		/// then the first polyline from generatePolylines, then the section outline again. Only the
		/// first polyline is used, even if more are returned.
		/// </summary>
		internal virtual Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			if (options.Precise)
			{
				StructPropSec section = new StructPropSec(0, mProfileName);
				section.mParseDef = false;
				section.StructProperty = StructBaseProperties.GetBaseProperties(this);
				// The section builder draws the outline in the YZ plane; ChangeBasis below
				// re-expresses it in XY before the profile's own Transform is applied.
				section.IP = centredAtOrigin() ? IfcCardinalPointReference.MID : IfcCardinalPointReference.DEFAULT;
				section.initSection(true);
				Curve preciseCurve = section.getOuterProfile();
				if (preciseCurve != null)
				{
					preciseCurve.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ));
					Rhino.Geometry.Transform preciseTransform = Transform();
					if (preciseTransform.IsValid)
						preciseCurve.Transform(preciseTransform);
					return preciseCurve;
				}
			}
			List<Rhino.Geometry.Polyline> polylines = generatePolylines(options, cache);
			if (polylines != null && polylines.Count != 0)
				return new PolylineCurve(polylines[0]);
			// Fallback when no polyline is available, for example with the base Polyline, which
			// returns null.
			StructPropSec fallback = new StructPropSec(0, mProfileName);
			fallback.mParseDef = false;
			fallback.StructProperty = StructBaseProperties.GetBaseProperties(this);
			fallback.IP = centredAtOrigin() ? IfcCardinalPointReference.MID : IfcCardinalPointReference.DEFAULT;
			fallback.initSection(true);
			Curve curve = fallback.getOuterProfile();
			if (curve == null)
				return null;
			curve.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ));
			Rhino.Geometry.Transform transform = Transform();
			if (transform.IsValid)
				curve.Transform(transform);
			return curve;
		}
		/// <summary>
		/// Wraps Polyline in a list of one item, or returns null when Polyline gives nothing.
		/// </summary>
		internal virtual List<Rhino.Geometry.Polyline> generatePolylines(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Rhino.Geometry.Polyline polyline = Polyline(options, cache);
			if (polyline != null)
				return new List<Rhino.Geometry.Polyline>() { polyline };
			return null;
		}
		protected virtual Rhino.Geometry.Polyline Polyline(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }

		/// <summary>
		/// Any cached list is returned, even one with several curves or none. The generated result
		/// is stored whether or not it is null.
		/// </summary>
		internal List<Curve> ProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			if (cache != null)
			{
				List<Curve> cached = cache.getCurves(this);
				if (cached != null)
					return cached;
			}
			List<Curve> curves = getProfileCurves(options, cache);
			if (cache != null)
				cache.setCurves(this, curves);
			return curves;
		}
		/// <summary>
		/// Returns the single curve from generateCurve when one exists. Otherwise it uses the full
		/// set of curves from the section builder, each scaled, turned into XY and transformed.
		/// </summary>
		protected virtual List<Curve> getProfileCurves(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve curve = generateCurve(options, cache);
			if (curve != null)
				return new List<Curve>() { curve };
			StructPropSec section = new StructPropSec(0, mProfileName);
			section.mParseDef = false;
			section.StructProperty = StructBaseProperties.GetBaseProperties(this);
			section.IP = centredAtOrigin() ? IfcCardinalPointReference.MID : IfcCardinalPointReference.DEFAULT;
			section.initSection(true);
			List<Curve> curves = section.getProfileCurves();
			if (curves == null)
				return null;
			Rhino.Geometry.Transform transform = Transform();
			// The curves are scaled by the inverse of ScaleSI; for example, ScaleSI 0.001 gives a
			// factor of 1000.
			double scale = 1 / mDatabase.ScaleSI;
			for (int i = 0; i < curves.Count; i++)
			{
				curves[i].Scale(scale);
				curves[i].Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ));
				if (transform.IsValid)
					curves[i].Transform(transform);
			}
			return curves;
		}

		/// <summary>
		/// Returns an empty box when no curve can be produced; otherwise it returns the accurate
		/// box of the transformed copy.
		/// </summary>
		internal virtual BoundingBox GetBoundingBox(Rhino.Geometry.Transform transform, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
		{
			Curve curve = ProfileCurve(options, cache);
			if (curve == null)
				return BoundingBox.Empty;
			// The profile's own transform is applied first, then the caller's. A copy of the
			// curve is transformed before measuring.
			curve = curve.DuplicateCurve();
			curve.Transform(transform * Transform());
			return curve.GetBoundingBox(true);
		}
		internal virtual BoundingBox GetBoundingBox(Plane plane, Rhino.Geometry.Transform transform, double tol)
		{
			// With a null cache, ProfileCurve generates a fresh curve on every call, so
			// transforming it in place does not affect any other user; precise mode is turned off
			// here.
			Curve curve = ProfileCurve(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase) { Precise = false }, null);
			if (curve == null)
				return BoundingBox.Empty;
			curve.Transform(transform * Transform());
			// The box is measured in the coordinates of plane rather than world XY.
			return curve.GetBoundingBox(plane);
		}

		internal static IfcProfileDef ConvertCurve(DatabaseIfc db, string name, Curve curve, IfcProfileTypeEnum profileType, double tol)
		{
			return null;
		}
		/// <summary>
		/// Converts one Rhino curve into a profile. The options are copied with Planar and
		/// XYSpaceOnly forced on, and the curve is prepared before three checks in turn: circle,
		/// then polyline (rectangle first), then general bounded curve. A placement is only created
		/// when the centre lies more than tol from the origin or the shape is rotated.
		/// </summary>
		internal static IfcProfileDef ConvertCurve(DatabaseIfc db, string name, Curve curve, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData)
		{
			IfcRepresentationItem.ConvertCurveOptions convertOptions = new IfcRepresentationItem.ConvertCurveOptions((IfcRepresentationItem.GeometryOptions)options) { Planar = true, XYSpaceOnly = true };
			double tol = convertOptions.Tolerance;
			double angleTol = convertOptions.AngleTolerance;
			double deviationTol = convertOptions.DeviationTolerance;
			if (curve == null)
				return null;
			Curve prepared = CurvePolylineTools.PrepareCurve(curve, tol);
			if (prepared == null)
				return null;
			Circle circle;
			if (prepared.TryGetCircle(out circle, deviationTol))
			{
				// In the Ifc4Reference model view, a circle becomes an arbitrary closed profile
				// around an IfcCircle rather than a circle profile.
				if (db.ModelView == ModelView.Ifc4Reference)
					return new IfcArbitraryClosedProfileDef(name, new IfcCircle(db, circle));
				IfcCircleProfileDef circleProfile = new IfcCircleProfileDef(db, name, circle.Radius, genData);
				circleProfile.Position = circle.Center.DistanceTo(Point3d.Origin) > tol ? new IfcAxis2Placement2D(db, new Point2d(circle.Center.X, circle.Center.Y), genData) : null;
				return circleProfile;
			}
			IfcBoundedCurve boundedCurve = null;
			Rhino.Geometry.Polyline polyline = null;
			if (prepared.TryGetPolyline(out polyline))
			{
				if (db.ModelView != ModelView.Ifc4Reference)
				{
					// Rectangle detection is skipped in the Ifc4Reference view; a polyline that is
					// not close enough to a rectangle within deviationTol becomes an IfcPolyline
					// below.
					Rectangle3d rectangle = alveLor.GeometryExtensions.RectangularApproximation(polyline, deviationTol);
					if (rectangle.IsValid)
					{
						IfcRectangleProfileDef rectangleProfile = new IfcRectangleProfileDef(db, name, rectangle.Height, rectangle.Width, genData);
						// The centre is the plane origin plus the midpoints of the X and Y
						// intervals; for example, origin (0,0) with X [-100,100] and Y [-50,50]
						// gives the origin itself, so no Position is set.
						Point3d centre = rectangle.Plane.Origin + rectangle.X.Mid * rectangle.Plane.XAxis + rectangle.Y.Mid * rectangle.Plane.YAxis;
						if (centre.DistanceTo(Point3d.Origin) > tol || rectangle.Plane.XAxis.IsParallelTo(Vector3d.XAxis, angleTol) == 0)
						{
							IfcAxis2Placement2D position = new IfcAxis2Placement2D(new IfcCartesianPoint(db, new Point2d(centre.X, centre.Y), genData));
							// RefDirection is left null when the X axis is parallel to world X
							// within a fixed angle that is separate from angleTol, so only a real
							// rotation is recorded.
							position.RefDirection = rectangle.Plane.XAxis.IsParallelTo(Vector3d.XAxis, 0.0017453292519943296) != 0 ? null : new IfcDirection(db, new Vector2d(rectangle.Plane.XAxis.X, rectangle.Plane.XAxis.Y), genData);
							rectangleProfile.Position = position;
						}
						return rectangleProfile;
					}
				}
				boundedCurve = IfcPolyline.constructPolyline(db, polyline, true, new ZenviNia.Geometry.NodeOctree(deviationTol), tol, genData);
			}
			else
				boundedCurve = IfcBoundedCurve.fromCurve(db, prepared, convertOptions, genData);
			if (boundedCurve == null)
				return null;
			IfcProfileDef profile = null;
			// An open curve still counts as closed when its ends are less than tol apart.
			if (prepared.IsClosed || prepared.PointAtStart.DistanceTo(prepared.PointAtEnd) < tol)
				profile = new IfcArbitraryClosedProfileDef(name, boundedCurve);
			else
				profile = new IfcArbitraryOpenProfileDef(name, boundedCurve);
			// Only this final path adds the profile's id here; the circle and rectangle
			// constructors above receive genData themselves.
			if (genData != null)
				genData.Add(profile.StepId);
			return profile;
		}

		/// <summary>
		/// A single curve is passed to ConvertCurve. With several curves, the one with the largest
		/// box is treated as outer. If all other boxes lie inside its box, they become voids, with
		/// special handling for one concentric circle or one rectangle with an even wall; otherwise
		/// each curve becomes its own closed profile.
		/// </summary>
		internal static List<IfcProfileDef> ConvertCurves(DatabaseIfc db, string name, List<Curve> curves, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData)
		{
			IfcRepresentationItem.ConvertCurveOptions convertOptions = new IfcRepresentationItem.ConvertCurveOptions((IfcRepresentationItem.GeometryOptions)options) { XYSpaceOnly = true, Planar = true };
			if (curves == null || curves.Count == 0)
				return null;
			if (curves.Count == 1)
				return new List<IfcProfileDef>() { ConvertCurve(db, name, curves[0], convertOptions, genData) };
			List<Curve> sortedCurves = new List<Curve>();
			List<BoundingBox> boxes = new List<BoundingBox>();
			double tol = convertOptions.Tolerance;
			double angleTol = 0.0017453292519943296;
			for (int i = 0; i < curves.Count; i++)
			{
				Curve curve = curves[i];
				BoundingBox box = curve.GetBoundingBox(true);
				// Only the front element is compared, so only the first entry is sure to be the
				// largest. Diagonals 10, 5, 8 give the order [10, 5, 8], and 5, 10, 3 give [10, 5,
				// 3].
				if (sortedCurves.Count == 0 || box.Diagonal.Length > boxes[0].Diagonal.Length)
				{
					sortedCurves.Insert(0, curve);
					boxes.Insert(0, box);
				}
				else
				{
					sortedCurves.Add(curve);
					boxes.Add(box);
				}
			}
			Curve outer = sortedCurves[0];
			BoundingBox outerBox = boxes[0];
			bool nested = true;
			// Nesting is judged from bounding boxes alone, not from the curves themselves.
			foreach (BoundingBox box in boxes.Skip(1))
			{
				if (!outerBox.Contains(box))
				{
					nested = false;
					break;
				}
			}
			if (nested)
			{
				List<Curve> voids = sortedCurves.Skip(1).ToList();
				if (db.ModelView != ModelView.Ifc4Reference && voids.Count == 1)
				{
					Circle outerCircle, innerCircle;
					if (outer.TryGetCircle(out outerCircle, tol) && voids[0].TryGetCircle(out innerCircle, tol))
					{
						if (db.ModelView != ModelView.Ifc4Reference && outerCircle.Plane.Origin.DistanceTo(innerCircle.Plane.Origin) < tol)
						{
							// The wall thickness is the difference of the radii; for example,
							// radii 100 and 90 give a wall of 10.
							IfcCircleHollowProfileDef hollow = new IfcCircleHollowProfileDef(db, name, outerCircle.Radius, outerCircle.Radius - innerCircle.Radius, genData);
							hollow.Position = outerCircle.Plane.Origin.DistanceTo(Point3d.Origin) > tol ? new IfcAxis2Placement2D(db, new Point2d(outerCircle.Center.X, outerCircle.Center.Y), genData) : null;
							return new List<IfcProfileDef>() { hollow };
						}
						// Two circles that are not concentric keep their exact form as IfcCircle
						// outer and inner boundaries.
						return new List<IfcProfileDef>() { new IfcArbitraryProfileDefWithVoids(name, new IfcCircle(db, outerCircle), new IfcCircle(db, innerCircle)) };
					}
					if (db.ModelView != ModelView.Ifc4Reference)
					{
						Rhino.Geometry.Polyline outerPolyline = null, innerPolyline = null;
						if (outer.TryGetPolyline(out outerPolyline) && voids[0].TryGetPolyline(out innerPolyline))
						{
							Rectangle3d outerRectangle = alveLor.GeometryExtensions.RectangularApproximation(outerPolyline, tol);
							Rectangle3d innerRectangle = alveLor.GeometryExtensions.RectangularApproximation(innerPolyline, tol);
							// The wall must be the same on both axes (the outer minus inner
							// lengths in X and Y agree within tol), the origins must coincide and
							// the axes must be parallel. For example, outer 200 by 100 and inner
							// 180 by 80 give 20 and 20, so the wall is 10.
							if (outerRectangle.IsValid && innerRectangle.IsValid &&
								Math.Abs(outerRectangle.X.Length - innerRectangle.X.Length - (outerRectangle.Y.Length - innerRectangle.Y.Length)) < tol &&
								outerRectangle.Plane.Origin.DistanceTo(innerRectangle.Plane.Origin) < tol &&
								outerRectangle.Plane.XAxis.IsParallelTo(innerRectangle.Plane.XAxis, angleTol) != 0)
							{
								Point3d centre = outerRectangle.Plane.Origin + outerRectangle.X.Mid * outerRectangle.Plane.XAxis + outerRectangle.Y.Mid * outerRectangle.Plane.YAxis;
								IfcAxis2Placement2D position = null;
								if (centre.DistanceTo(Point3d.Origin) > tol || outerRectangle.Plane.XAxis.IsParallelTo(Vector3d.XAxis, angleTol) == 0)
								{
									position = new IfcAxis2Placement2D(db, new Point2d(centre.X, centre.Y), genData);
									position.RefDirection = outerRectangle.Plane.XAxis.IsParallelTo(Vector3d.XAxis, angleTol) != 0 ? null : new IfcDirection(db, new Vector2d(outerRectangle.Plane.XAxis.X, outerRectangle.Plane.XAxis.Y), genData);
								}
								return new List<IfcProfileDef>() { new IfcRectangleHollowProfileDef(db, name, outerRectangle.Y.Length, outerRectangle.X.Length, (outerRectangle.Y.Length - innerRectangle.Y.Length) / 2, genData) { Position = position } };
							}
						}
					}
				}
				// General case for nested curves: the outer curve becomes a bounded curve and each
				// void a curve, in sorted order, under one profile with an empty name.
				IfcArbitraryProfileDefWithVoids profileWithVoids = new IfcArbitraryProfileDefWithVoids("", IfcBoundedCurve.fromCurve(db, outer, convertOptions, genData), voids.ConvertAll(x => IfcCurve.fromCurve(db, x, convertOptions, genData)));
				if (genData != null)
					genData.Add(profileWithVoids.StepId);
				return new List<IfcProfileDef>() { profileWithVoids };
			}
			// The curves are not nested, so each one becomes a separate unnamed closed profile,
			// largest first.
			return sortedCurves.ConvertAll(x => (IfcProfileDef)new IfcArbitraryClosedProfileDef("", IfcBoundedCurve.fromCurve(db, x, convertOptions, genData)));
		}

		/// <summary>
		/// Returns a copy of the curve moved into world XY, or null for a null curve or a
		/// non-planar one that does not already lie within tol of z = 0. A plane whose normal is
		/// parallel to world Z, X or Y is re-expressed through a plane at its offset along that
		/// axis; other tilts are returned unmoved.
		/// </summary>
		internal static Curve alignToXY(Curve curve, double tol)
		{
			if (curve == null)
				return null;
			Curve result = curve.DuplicateCurve();
			Plane plane;
			if (!result.TryGetPlane(out plane, tol))
			{
				BoundingBox box = result.GetBoundingBox(true);
				if (box.Max.Z > tol || box.Min.Z < -tol)
					return null;
			}
			if (plane.ZAxis.IsParallelTo(Vector3d.ZAxis) != 0)
			{
				if (Math.Abs(plane.Origin.Z) > tol)
					result.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, new Plane(new Point3d(0, 0, plane.Origin.Z), Vector3d.XAxis, Vector3d.YAxis)));
			}
			else if (plane.ZAxis.IsParallelTo(Vector3d.XAxis) != 0)
				result.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, new Plane(new Point3d(plane.Origin.X, 0, 0), Vector3d.YAxis, Vector3d.ZAxis)));
			else if (plane.ZAxis.IsParallelTo(Vector3d.YAxis) != 0)
				result.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, new Plane(new Point3d(0, plane.Origin.Y, 0), Vector3d.XAxis, Vector3d.ZAxis)));
			return result;
		}
		/// <summary>
		/// Same alignment for a Brep, using the plane of its first face only; returns null when
		/// that face is not planar.
		/// </summary>
		internal static Brep alignToXY(Brep brep, double tol)
		{
			if (brep == null)
				return null;
			Brep result = brep.DuplicateBrep();
			Plane plane;
			if (!result.Faces[0].TryGetPlane(out plane, tol))
				return null;
			if (plane.ZAxis.IsParallelTo(Vector3d.ZAxis) != 0)
			{
				if (Math.Abs(plane.Origin.Z) > tol)
					result.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, new Plane(new Point3d(0, 0, plane.Origin.Z), Vector3d.XAxis, Vector3d.YAxis)));
			}
			else if (plane.ZAxis.IsParallelTo(Vector3d.XAxis) != 0)
				result.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, new Plane(new Point3d(plane.Origin.X, 0, 0), Vector3d.YAxis, Vector3d.ZAxis)));
			else if (plane.ZAxis.IsParallelTo(Vector3d.YAxis) != 0)
				result.Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, new Plane(new Point3d(0, plane.Origin.Y, 0), Vector3d.XAxis, Vector3d.ZAxis)));
			return result;
		}

		internal virtual Plane orientationPlane(List<Curve> profileCurves)
		{
			return detectOrientationPlane(profileCurves);
		}
		/// <summary>
		/// Finds the plane that places this profile's own outline onto the first given curve, or
		/// Plane.Unset if none fits. The active Rhino document's tolerance is used when a document
		/// exists, otherwise the database tolerance. If the minimum corners already coincide,
		/// WorldXY is kept.
		/// </summary>
		protected Plane detectOrientationPlane(List<Curve> profileCurves)
		{
			if (profileCurves == null || profileCurves.Count == 0)
				return Plane.Unset;
			double tol = mDatabase.Tolerance;
			double documentTolerance = tol;
			Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
			if (doc != null)
				documentTolerance = doc.ModelAbsoluteTolerance;
			Plane plane = Plane.WorldXY;
			Curve curve = profileCurves[0];
			BoundingBox profileBox = GetBoundingBox(Rhino.Geometry.Transform.Identity, new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, 0.017453292519943295), null);
			BoundingBox curveBox = curve.GetBoundingBox(true);
			Point3d[] profileCorners = profileBox.GetCorners();
			Point3d[] curveCorners = curveBox.GetCorners();
			// The distances from corner 0 to corners 1 and 3 are the box widths in X and Y. When
			// both match, only a shift is needed, and the plane origin is the offset between the
			// box centres.
			if (profileCorners[0].DistanceTo(curveCorners[0]) > documentTolerance)
			{
				if (Math.Abs(curveCorners[1].DistanceTo(curveCorners[0]) - profileCorners[1].DistanceTo(profileCorners[0])) < documentTolerance &&
					Math.Abs(curveCorners[3].DistanceTo(curveCorners[0]) - profileCorners[3].DistanceTo(profileCorners[0])) < documentTolerance)
				{
					Vector3d offset = curveBox.Center - profileBox.Center;
					plane = new Plane(new Point3d(offset.X, offset.Y, 0), Vector3d.XAxis, Vector3d.YAxis);
					curveBox.Transform(Rhino.Geometry.Transform.Translation(-offset));
				}
				else
				{
					// Sizes differ, so the curve may be rotated. Its straight edges, taken from
					// the polyline or from linear segments of the simplified curve, are each tried
					// as the X direction.
					List<Line> lines = new List<Line>();
					Rhino.Geometry.Polyline polyline = new Rhino.Geometry.Polyline();
					if (curve.TryGetPolyline(out polyline))
					{
						for (int i = 1; i < polyline.Count; i++)
							lines.Add(new Line(polyline[i - 1], polyline[i]));
					}
					else
					{
						PolyCurve polyCurve = CurvePolylineTools.SimplifyCurve(curve, tol, tol, 0.0017453292519943296, false) as PolyCurve;
						if (polyCurve != null)
						{
							for (int i = 0; i < polyCurve.SegmentCount; i++)
							{
								Curve segment = polyCurve.SegmentCurve(i);
								if (segment.IsLinear(tol))
									lines.Add(new Line(segment.PointAtStart, segment.PointAtEnd));
							}
						}
					}
					for (int i = 0; i < lines.Count; i++)
					{
						Line line = lines[i];
						Plane linePlane = new Plane(line.From, line.To - line.From, Vector3d.CrossProduct(Vector3d.ZAxis, line.To - line.From));
						// The curve's box is measured in the plane of each edge; the first edge
						// whose box matches the profile's width and height is taken.
						BoundingBox lineBox = curve.GetBoundingBox(linePlane);
						curveCorners = lineBox.GetCorners();
						if (Math.Abs(curveCorners[1].DistanceTo(curveCorners[0]) - profileCorners[1].DistanceTo(profileCorners[0])) < documentTolerance &&
							Math.Abs(curveCorners[3].DistanceTo(curveCorners[0]) - profileCorners[3].DistanceTo(profileCorners[0])) < documentTolerance)
						{
							Point3d centre = linePlane.PointAt(lineBox.Center.X, lineBox.Center.Y);
							// The caller's curve is moved and rotated in place to test the match,
							// so the list passed in is changed.
							curve.Translate(-centre.X, -centre.Y, 0);
							Vector3d direction = line.To - line.From;
							double angle = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(Vector3d.ZAxis, direction, Vector3d.XAxis);
							curve.Rotate(angle, Vector3d.ZAxis, Point3d.Origin);
							plane = new Plane(centre, direction, Vector3d.CrossProduct(Vector3d.ZAxis, direction));
							curveBox = curve.GetBoundingBox(true);
							break;
						}
					}
				}
			}
			// The final check requires both the minimum and maximum corners to agree within
			// document tolerance. If no edge matched, curveBox was never updated, so this usually
			// returns Unset.
			if (profileBox.Corner(true, true, true).DistanceTo(curveBox.Corner(true, true, true)) > documentTolerance ||
				profileBox.Corner(false, false, false).DistanceTo(curveBox.Corner(false, false, false)) > documentTolerance)
				return Plane.Unset;
			return plane;
		}
	}
}
