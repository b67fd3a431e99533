/*
 * Models IFC material definitions (plain materials, layers and layer sets, profiles and profile
 * sets) and the usages that place a layer set or profile set on an element. Each type writes its
 * attributes as STEP text with the attribute list chosen by release, and reads them back in the
 * same order; several also read and write JSON. Sets take members through private add methods that
 * also set each member's back-link to the set. Every definition and usage links to objects through
 * MaterialAssociation, which keeps one association relation per material. Materials carry
 * mechanical property sets that SetMechanical writes and GetStructMaterial reads back to build and
 * cache a structure-model material.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Structure;

namespace ZenviNia.Ifc
{
	/// <summary>IfcMaterialSelect: SELECT (IfcMaterialDefinition, IfcMaterialList, IfcMaterialUsageDefinition).</summary>
	public interface IfcMaterialSelect : IBaseClassIfc
	{
		/// <summary>Associates this material with related (through one material association per material).</summary>
		void Associate(IfcDefinitionSelect related);
	}

	/// <summary>Associations of a material: one IfcRelAssociatesMaterial holds all the objects of a material.</summary>
	internal static class MaterialAssociation
	{
		/// <summary>
		/// Reuses the first relation already in associatedTo, so every object associated with one
		/// material shares a single IfcRelAssociatesMaterial rather than getting its own. A null
		/// related returns at once, changing nothing and creating no relation.
		/// </summary>
		internal static void Associate(IfcMaterialSelect material, SET<IfcRelAssociatesMaterial> associatedTo, IfcDefinitionSelect related)
		{
			if (related == null)
				return;
			IfcRelAssociatesMaterial associates = associatedTo.FirstOrDefault();
			// An empty set means the material has no relation yet; a new one is built for this
			// material before related is added to it.
			if (associates == null)
				associates = new IfcRelAssociatesMaterial(material);
			associates.addRelated(related);
		}
	}

	/// <summary>IfcMaterialDefinition (IFC4): no attributes; its associations, external references and property sets.</summary>
	[Serializable]
	public abstract partial class IfcMaterialDefinition : BaseClassIfc, IfcMaterialSelect
	{
		/// <summary>
		/// Relations linking this definition to objects; Associate reuses the first entry.
		/// </summary>
		internal SET<IfcRelAssociatesMaterial> mAssociatedTo = new SET<IfcRelAssociatesMaterial>();
		/// <summary>
		/// Property sets of this definition; the duplicate constructor copies each one, and
		/// mechanical searches them in set order.
		/// </summary>
		internal SET<IfcMaterialProperties> mHasProperties = new SET<IfcMaterialProperties>();
		public SET<IfcRelAssociatesMaterial> AssociatedTo { get { return mAssociatedTo; } }
		public SET<IfcMaterialProperties> HasProperties { get { return mHasProperties; } }

		protected IfcMaterialDefinition() : base() { }
		protected IfcMaterialDefinition(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// After base copying, each property set of m is duplicated into db and its Material is
		/// pointed at this new definition, so the copies belong to the duplicate and not to the
		/// source.
		/// </summary>
		protected IfcMaterialDefinition(DatabaseIfc db, IfcMaterialDefinition m, DuplicateOptions options) : base(db, m)
		{
			foreach (IfcMaterialProperties properties in m.mHasProperties)
				db.Factory.Duplicate(properties, options).Material = this;
		}
		public void Associate(IfcDefinitionSelect related) { MaterialAssociation.Associate(this, mAssociatedTo, related); }
	}

	/// <summary>IfcMaterialUsageDefinition (IFC4; the usages before it): no attributes; its associations.</summary>
	[Serializable]
	public abstract partial class IfcMaterialUsageDefinition : BaseClassIfc, IfcMaterialSelect
	{
		internal SET<IfcRelAssociatesMaterial> mAssociatedTo = new SET<IfcRelAssociatesMaterial>();
		public SET<IfcRelAssociatesMaterial> AssociatedTo { get { return mAssociatedTo; } }
		protected IfcMaterialUsageDefinition() : base() { }
		protected IfcMaterialUsageDefinition(DatabaseIfc db) : base(db) { }
		protected IfcMaterialUsageDefinition(DatabaseIfc db, IfcMaterialUsageDefinition u, DuplicateOptions options) : base(db, u) { }
		public void Associate(IfcDefinitionSelect related) { MaterialAssociation.Associate(this, mAssociatedTo, related); }
	}

	/// <summary>IfcMaterial: Name IfcLabel; Description, Category OPTIONAL (IFC4).</summary>
	[Serializable]
	public partial class IfcMaterial : IfcMaterialDefinition, NamedObjectIfc
	{
		/// <summary>
		/// The setters store an empty string for null; GetStructMaterial relies on a non-null name
		/// or category when it calls IndexOf.
		/// </summary>
		internal string mName = "", mDescription = "", mCategory = "";
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public string Category { get { return mCategory; } set { mCategory = value ?? ""; } }
		/// <summary>The structure model material made from this one when an IFC model is read.</summary>
		[NonSerialized]
		internal StructMaterial mStructMaterial = null;

		internal IfcMaterial() : base() { }
		/// <summary>
		/// Copies the three labels after the base constructor has duplicated the property sets;
		/// mStructMaterial stays null, so the duplicate builds its own structure material when
		/// first asked.
		/// </summary>
		internal IfcMaterial(DatabaseIfc db, IfcMaterial m, DuplicateOptions options) : base(db, m, options)
		{
			mName = m.mName;
			mDescription = m.mDescription;
			mCategory = m.mCategory;
		}
		/// <summary>
		/// Goes through the Name setter, so a null name is stored as an empty string.
		/// </summary>
		public IfcMaterial(DatabaseIfc db, string name) : base(db) { Name = name; }

		/// <summary>Writes the mechanical properties (Pset_MaterialMechanical, or IfcMechanicalMaterialProperties before IFC4): values of zero or less are left out.
		/// genData receives the step ids made.</summary>
		public void SetMechanical(double dynamicViscosity, double youngModulus, double shearModulus, double poissonRatio, double thermalExpansion, double massDensity, List<int> genData)
		{
			// Only strictly positive values become properties; zero or a negative number leaves
			// one out. Example: youngModulus 210e9, poissonRatio 0.3 and the rest 0 give two
			// properties, YoungModulus then PoissonRatio, in the order of these checks rather than
			// the parameter order.
			List<IfcProperty> properties = new List<IfcProperty>();
			if (youngModulus > 0)
				properties.Add(new IfcPropertySingleValue(mDatabase, "YoungModulus", new IfcModulusOfElasticityMeasure(youngModulus)));
			if (shearModulus > 0)
				properties.Add(new IfcPropertySingleValue(mDatabase, "ShearModulus", new IfcModulusOfElasticityMeasure(shearModulus)));
			if (poissonRatio > 0)
				properties.Add(new IfcPropertySingleValue(mDatabase, "PoissonRatio", new IfcPositiveRatioMeasure(poissonRatio)));
			if (thermalExpansion > 0)
				properties.Add(new IfcPropertySingleValue(mDatabase, "ThermalExpansionCoefficient", new IfcThermalExpansionCoefficientMeasure(thermalExpansion)));
			if (dynamicViscosity > 0)
				properties.Add(new IfcPropertySingleValue(mDatabase, "DynamicViscosity", new IfcDynamicViscosityMeasure(dynamicViscosity)));
			// When none of the five values is positive, no Pset_MaterialMechanical is made and the
			// method stops here.
			if (properties.Count == 0)
				return;
			// The set is made for this material before its properties are added to it.
			IfcMaterialProperties pset = new IfcMaterialProperties("Pset_MaterialMechanical", this);
			foreach (IfcProperty property in properties)
			{
				// genData may be null; when given, it gets each property's step id before the
				// set's own id, so the two-property example above adds three ids.
				genData?.Add(property.StepId);
				pset.AddProperty(property);
			}
			genData?.Add(pset.StepId);
			// Mass density goes into its own Pset_MaterialCommon set, adding the property's id and
			// then that set's id to genData.
			if (massDensity > 0)
			{
				IfcPropertySingleValue density = new IfcPropertySingleValue(mDatabase, "MassDensity", new IfcMassDensityMeasure(massDensity));
				IfcMaterialProperties common = new IfcMaterialProperties("Pset_MaterialCommon", this);
				common.AddProperty(density);
				genData?.Add(density.StepId);
				genData?.Add(common.StepId);
			}
		}
		/// <summary>The number of the property named name in this material's property sets, NaN when it has none.</summary>
		internal double mechanical(string name)
		{
			// Scans property sets in the order of mHasProperties and returns the first match that
			// yields a number, so a name present in two sets resolves to the earlier one; a match
			// whose value is not numeric is passed over and the search goes on.
			foreach (IfcMaterialProperties properties in mHasProperties)
			{
				IfcPropertySingleValue value = properties.FindProperty(name) as IfcPropertySingleValue;
				if (value != null && value.NominalValue != null)
				{
					double d;
					// A double value is returned as is; otherwise the value's text is parsed with
					// invariant culture, so "7850" or "2.1E11" read the same under any machine
					// locale, while "7,850" fails and the search continues.
					if (value.NominalValue.Value is double v)
						return v;
					if (double.TryParse(value.NominalValue.ValueString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
						return d;
				}
			}
			// NaN rather than zero lets GetStructMaterial tell a missing property from a real zero
			// and pick its own default.
			return double.NaN;
		}
		/// <summary>The structure model's material for this one, made (elastic isotropic, from the mechanical properties in SI units) and added to sm on first call.</summary>
		internal StructMaterial GetStructMaterial(StructureAnalysisModel sm)
		{
			// Cached per IfcMaterial, not per model: after the first call any sm gets the same
			// object back and nothing more is added to it.
			if (mStructMaterial != null)
				return mStructMaterial;
			// mechanical searches all property sets, so MassDensity, which SetMechanical puts in
			// Pset_MaterialCommon, is found here like the others.
			double e = mechanical("YoungModulus"), g = mechanical("ShearModulus"), nu = mechanical("PoissonRatio"), rho = mechanical("MassDensity"), alpha = mechanical("ThermalExpansionCoefficient");
			StructMaterial.MaterialTypes type = StructMaterial.MaterialTypes.UNDEF;
			// The material type is matched against Category, or against Name when Category is
			// empty.
			string category = string.IsNullOrEmpty(mCategory) ? mName : mCategory;
			// Takes the first enum member, in Enum.GetValues order (ascending underlying value),
			// whose name occurs anywhere in the text, ignoring case; a longer word that merely
			// contains a member's name still matches. With no match the type stays UNDEF.
			foreach (StructMaterial.MaterialTypes t in Enum.GetValues(typeof(StructMaterial.MaterialTypes)))
			{
				if (category.IndexOf(t.ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
				{
					type = t;
					break;
				}
			}
			// The new material takes the lowest id not yet used in the model's material list,
			// searching upward from 1.
			int id = sm.mData.mMaterials.findLowestAvailableID(1);
			// Each missing (NaN) value becomes 0, except Poisson's ratio, which becomes 0.3. So a
			// material with only YoungModulus 210e9 gets E 210e9, nu 0.3, and zero density,
			// expansion and shear modulus.
			StructMaterial material = new StructMaterialElasticIso(id, mName, type, double.IsNaN(e) ? 0 : e, double.IsNaN(nu) ? 0.3 : nu, double.IsNaN(rho) ? 0 : rho, double.IsNaN(alpha) ? 0 : alpha, double.IsNaN(g) ? 0 : g, 0);
			material.Description = mDescription;
			sm.mData.mMaterials.Add(material);
			// Cached before returning, so a repeat call neither builds a second material nor takes
			// another id.
			mStructMaterial = material;
			return material;
		}

		/// <summary>
		/// Releases before IFC4 have only Name; from IFC4, Description and Category follow. Name
		/// goes through StepText.Str and the other two through Opt, and parse reads the same fields
		/// in the same order for each release.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return StepText.Str(mName);
			return StepText.Str(mName) + "," + StepText.Opt(mDescription) + "," + StepText.Opt(mCategory);
		}
		/// <summary>
		/// Before IFC4 only Name is read, and Description and Category keep their empty defaults.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = StepText.ReadString(str, ref pos, len);
			if (release < ReleaseVersion.IFC4)
				return;
			mDescription = StepText.ReadString(str, ref pos, len);
			mCategory = StepText.ReadString(str, ref pos, len);
		}
		/// <summary>
		/// Name is set on obj directly, so its key is present even when empty, while Description
		/// and Category go through setAttribute.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Name"] = mName;
			setAttribute(obj, "Description", mDescription);
			setAttribute(obj, "Category", mCategory);
		}
		/// <summary>
		/// Only keys present in obj overwrite a field; the setters store an empty string when a
		/// token's value is null.
		/// </summary>
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["Name"];
			if (token != null)
				Name = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Description"];
			if (token != null)
				Description = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Category"];
			if (token != null)
				Category = JsonIFCExtensions.GetValue<string>(token);
		}
		public override string ToString() { return mName; }
	}

	/// <summary>IfcMaterialLayer: Material OPTIONAL IfcMaterial; LayerThickness IfcNonNegativeLengthMeasure; IsVentilated OPTIONAL IfcLogical;
	/// Name, Description, Category OPTIONAL; Priority OPTIONAL IfcInteger (the last four from IFC4).</summary>
	[Serializable]
	public partial class IfcMaterialLayer : IfcMaterialDefinition, NamedObjectIfc
	{
		internal IfcMaterial mMaterial = null;
		internal double mLayerThickness = 0;
		/// <summary>
		/// UNKNOWN also serves as the unset value: BuildStringSTEP writes it as $ rather than as a
		/// logical.
		/// </summary>
		internal IfcLogicalEnum mIsVentilated = IfcLogicalEnum.UNKNOWN;
		internal string mName = "", mDescription = "", mCategory = "";
		/// <summary>
		/// Priority is optional and starts at int.MinValue, which is written through
		/// ParserSTEP.IntOptionalToString.
		/// </summary>
		internal int mPriority = int.MinValue;
		/// <summary>
		/// Back-link filled by IfcMaterialLayerSet when the layer is added to a set; null until
		/// then.
		/// </summary>
		internal IfcMaterialLayerSet mToMaterialLayerSet = null;
		public IfcMaterial Material { get { return mMaterial; } set { mMaterial = value; } }
		public double LayerThickness { get { return mLayerThickness; } set { mLayerThickness = value; } }
		public IfcLogicalEnum IsVentilated { get { return mIsVentilated; } set { mIsVentilated = value; } }
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public string Category { get { return mCategory; } set { mCategory = value ?? ""; } }
		public IfcMaterialLayerSet ToMaterialLayerSet { get { return mToMaterialLayerSet; } }

		internal IfcMaterialLayer() : base() { }
		/// <summary>
		/// The material is duplicated through db's factory only when present. The set back-link is
		/// not copied; it is set again when the owning set's duplicate adds this layer.
		/// </summary>
		internal IfcMaterialLayer(DatabaseIfc db, IfcMaterialLayer l, DuplicateOptions options) : base(db, l, options)
		{
			if (l.mMaterial != null)
				mMaterial = db.Factory.Duplicate(l.mMaterial, options);
			mLayerThickness = l.mLayerThickness;
			mIsVentilated = l.mIsVentilated;
			mName = l.mName;
			mDescription = l.mDescription;
			mCategory = l.mCategory;
			mPriority = l.mPriority;
		}
		public IfcMaterialLayer(DatabaseIfc db, double thickness, string name) : base(db) { mLayerThickness = thickness; Name = name; }
		/// <summary>
		/// Takes its database from material, so material must not be null.
		/// </summary>
		public IfcMaterialLayer(IfcMaterial material, double thickness, string name) : base(material.Database) { mMaterial = material; mLayerThickness = thickness; Name = name; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The first three attributes exist in every release; IFC4 appends Name, Description,
			// Category and Priority in that order, which parse reads back in the same order.
			string str = ParserSTEP.ObjToLinkString(mMaterial) + "," + ParserSTEP.DoubleToString(mLayerThickness) + "," + (mIsVentilated == IfcLogicalEnum.UNKNOWN ? "$" : ParserIfc.LogicalToString(mIsVentilated));
			if (release < ReleaseVersion.IFC4)
				return str;
			return str + "," + StepText.Opt(mName) + "," + StepText.Opt(mDescription) + "," + StepText.Opt(mCategory) + "," + ParserSTEP.IntOptionalToString(mPriority);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mMaterial = StepText.ReadLink<IfcMaterial>(str, ref pos, len, dictionary);
			mLayerThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mIsVentilated = ParserIfc.StripLogical(str, ref pos, len);
			if (release < ReleaseVersion.IFC4)
				return;
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
			mCategory = StepText.ReadString(str, ref pos, len);
			mPriority = ParserSTEP.StripInt(str, ref pos, len);
		}
		/// <summary>
		/// Falls back to the material's name and the thickness when the layer has no name. Example:
		/// no name, material "Brick" and thickness 100 give "Brick 100"; with no material either,
		/// the result is " 100".
		/// </summary>
		public override string ToString() { return string.IsNullOrEmpty(mName) ? (mMaterial == null ? "" : mMaterial.Name) + " " + mLayerThickness : mName; }
	}

	/// <summary>IfcMaterialLayerSet: MaterialLayers LIST of IfcMaterialLayer; LayerSetName OPTIONAL IfcLabel; Description OPTIONAL (IFC4).</summary>
	[Serializable]
	public partial class IfcMaterialLayerSet : IfcMaterialDefinition, NamedObjectIfc
	{
		/// <summary>
		/// Layers keep the order they were added in. Layers added through addLayer get their
		/// back-link set; adding straight to MaterialLayers does not set it.
		/// </summary>
		internal LIST<IfcMaterialLayer> mMaterialLayers = new LIST<IfcMaterialLayer>();
		internal string mLayerSetName = "", mDescription = "";
		public LIST<IfcMaterialLayer> MaterialLayers { get { return mMaterialLayers; } }
		public string LayerSetName { get { return mLayerSetName; } set { mLayerSetName = value ?? ""; } }
		/// <summary>
		/// Name is another view of LayerSetName, so both read and write the same field.
		/// </summary>
		public string Name { get { return LayerSetName; } set { LayerSetName = value; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		/// <summary>The sum of the layers' thicknesses.</summary>
		public double TotalThickness { get { return mMaterialLayers.Sum(x => x.LayerThickness); } }

		internal IfcMaterialLayerSet() : base() { }
		/// <summary>
		/// Each layer is duplicated into db before being added, so the copy's layers point back to
		/// the copy, not to s.
		/// </summary>
		internal IfcMaterialLayerSet(DatabaseIfc db, IfcMaterialLayerSet s, DuplicateOptions options) : base(db, s, options)
		{
			foreach (IfcMaterialLayer layer in s.mMaterialLayers)
				addLayer(db.Factory.Duplicate(layer, options));
			mLayerSetName = s.mLayerSetName;
			mDescription = s.mDescription;
		}
		public IfcMaterialLayerSet(IfcMaterialLayer layer, string name) : base(layer.Database) { addLayer(layer); mLayerSetName = name; }
		/// <summary>
		/// The database is taken from the first layer, so layers must not be empty (First throws
		/// InvalidOperationException) and its first entry must not be null; null entries later on
		/// are skipped by addLayer. layers is enumerated twice.
		/// </summary>
		public IfcMaterialLayerSet(IEnumerable<IfcMaterialLayer> layers, string name) : base(layers.First().Database)
		{
			foreach (IfcMaterialLayer layer in layers)
				addLayer(layer);
			mLayerSetName = name;
		}
		/// <summary>
		/// Ignores null and sets the layer's back-link to this set; a layer added to a second set
		/// keeps only the later link.
		/// </summary>
		private void addLayer(IfcMaterialLayer layer)
		{
			if (layer == null)
				return;
			mMaterialLayers.Add(layer);
			layer.mToMaterialLayerSet = this;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Layers are written as a list of links in their stored order, then the optional name;
			// IFC4 adds Description.
			string str = StepText.Links(mMaterialLayers) + "," + StepText.Opt(mLayerSetName);
			return release < ReleaseVersion.IFC4 ? str : str + "," + StepText.Opt(mDescription);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Layers read from the links go through addLayer, so each gets its back-link and any
			// null is dropped.
			foreach (IfcMaterialLayer layer in StepText.ReadLinks<IfcMaterialLayer>(str, ref pos, len, dictionary))
				addLayer(layer);
			mLayerSetName = StepText.ReadString(str, ref pos, len);
			if (release >= ReleaseVersion.IFC4)
				mDescription = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcMaterialLayerSetUsage: ForLayerSet IfcMaterialLayerSet; LayerSetDirection IfcLayerSetDirectionEnum; DirectionSense IfcDirectionSenseEnum;
	/// OffsetFromReferenceLine IfcLengthMeasure; ReferenceExtent OPTIONAL IfcPositiveLengthMeasure (IFC4).</summary>
	[Serializable]
	public partial class IfcMaterialLayerSetUsage : IfcMaterialUsageDefinition
	{
		internal IfcMaterialLayerSet mForLayerSet = null;
		/// <summary>
		/// Defaults for a new usage: AXIS3, POSITIVE, zero offset, and a ReferenceExtent of NaN
		/// until one is set or read.
		/// </summary>
		internal IfcLayerSetDirectionEnum mLayerSetDirection = IfcLayerSetDirectionEnum.AXIS3;
		internal IfcDirectionSenseEnum mDirectionSense = IfcDirectionSenseEnum.POSITIVE;
		internal double mOffsetFromReferenceLine = 0, mReferenceExtent = double.NaN;
		public IfcMaterialLayerSet ForLayerSet { get { return mForLayerSet; } set { mForLayerSet = value; } }
		public IfcLayerSetDirectionEnum LayerSetDirection { get { return mLayerSetDirection; } set { mLayerSetDirection = value; } }
		public IfcDirectionSenseEnum DirectionSense { get { return mDirectionSense; } set { mDirectionSense = value; } }
		public double OffsetFromReferenceLine { get { return mOffsetFromReferenceLine; } set { mOffsetFromReferenceLine = value; } }
		public double ReferenceExtent { get { return mReferenceExtent; } set { mReferenceExtent = value; } }

		internal IfcMaterialLayerSetUsage() : base() { }
		internal IfcMaterialLayerSetUsage(DatabaseIfc db, IfcMaterialLayerSetUsage u, DuplicateOptions options) : base(db, u, options)
		{
			// The layer set is duplicated through db's factory along with the usage's own values.
			mForLayerSet = db.Factory.Duplicate(u.mForLayerSet, options);
			mLayerSetDirection = u.mLayerSetDirection;
			mDirectionSense = u.mDirectionSense;
			mOffsetFromReferenceLine = u.mOffsetFromReferenceLine;
			mReferenceExtent = u.mReferenceExtent;
		}
		public IfcMaterialLayerSetUsage(IfcMaterialLayerSet layerSet, IfcLayerSetDirectionEnum direction, IfcDirectionSenseEnum sense, double offset) : base(layerSet.Database)
		{
			mForLayerSet = layerSet;
			mLayerSetDirection = direction;
			mDirectionSense = sense;
			mOffsetFromReferenceLine = offset;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// ForLayerSet, direction, sense and offset are written for every release;
			// ReferenceExtent only from IFC4, through StepText.Length.
			string str = ParserSTEP.ObjToLinkString(mForLayerSet) + "," + StepText.Enum(mLayerSetDirection) + "," + StepText.Enum(mDirectionSense) + "," + ParserSTEP.DoubleToString(mOffsetFromReferenceLine);
			return release < ReleaseVersion.IFC4 ? str : str + "," + StepText.Length(mReferenceExtent);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mForLayerSet = StepText.ReadLink<IfcMaterialLayerSet>(str, ref pos, len, dictionary);
			// ReadEnum writes into the field through ref rather than returning a value.
			StepText.ReadEnum(str, ref pos, len, ref mLayerSetDirection);
			StepText.ReadEnum(str, ref pos, len, ref mDirectionSense);
			mOffsetFromReferenceLine = ParserSTEP.StripDouble(str, ref pos, len);
			// Older releases stop after the offset, leaving ReferenceExtent at its initial NaN.
			if (release >= ReleaseVersion.IFC4)
				mReferenceExtent = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcMaterialProfile (IFC4): Name, Description OPTIONAL; Material OPTIONAL IfcMaterial; Profile IfcProfileDef; Priority OPTIONAL IfcInteger; Category OPTIONAL IfcLabel.</summary>
	[Serializable]
	public partial class IfcMaterialProfile : IfcMaterialDefinition, NamedObjectIfc
	{
		internal string mName = "", mDescription = "", mCategory = "";
		internal IfcMaterial mMaterial = null;
		internal IfcProfileDef mProfile = null;
		internal int mPriority = int.MinValue;
		/// <summary>
		/// Back-link set by IfcMaterialProfileSet.addProfile; null until the profile is put in a
		/// set.
		/// </summary>
		internal IfcMaterialProfileSet mToMaterialProfileSet = null;
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public string Category { get { return mCategory; } set { mCategory = value ?? ""; } }
		public IfcMaterial Material { get { return mMaterial; } set { mMaterial = value; } }
		public IfcProfileDef Profile { get { return mProfile; } set { mProfile = value; } }
		public int Priority { get { return mPriority; } set { mPriority = value; } }
		/// <summary>The set this profile is in (null until it is put in one).</summary>
		public IfcMaterialProfileSet ToMaterialProfileSet { get { return mToMaterialProfileSet; } }

		internal IfcMaterialProfile() : base() { }
		/// <summary>
		/// The profile is duplicated into db, and so is the material when present; the set
		/// back-link is not copied.
		/// </summary>
		internal IfcMaterialProfile(DatabaseIfc db, IfcMaterialProfile p, DuplicateOptions options) : base(db, p, options)
		{
			mName = p.mName;
			mDescription = p.mDescription;
			mCategory = p.mCategory;
			if (p.mMaterial != null)
				mMaterial = db.Factory.Duplicate(p.mMaterial, options);
			mProfile = db.Factory.Duplicate(p.mProfile, options);
			mPriority = p.mPriority;
		}
		public IfcMaterialProfile(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Takes its database from profile, so profile must not be null; material may be null.
		/// </summary>
		public IfcMaterialProfile(string name, IfcMaterial material, IfcProfileDef profile) : base(profile.Database)
		{
			Name = name;
			mMaterial = material;
			mProfile = profile;
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The entity is written only from IFC4; earlier releases get an empty attribute
			// string.
			if (release < ReleaseVersion.IFC4)
				return "";
			// Attribute order is Name, Description, Material, Profile, Priority, Category, which
			// differs from the field order above; parse reads them back in this same order.
			return StepText.Opt(mName) + "," + StepText.Opt(mDescription) + "," + ParserSTEP.ObjToLinkString(mMaterial) + "," + ParserSTEP.ObjToLinkString(mProfile) + "," + ParserSTEP.IntOptionalToString(mPriority) + "," + StepText.Opt(mCategory);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
			mMaterial = StepText.ReadLink<IfcMaterial>(str, ref pos, len, dictionary);
			mProfile = StepText.ReadLink<IfcProfileDef>(str, ref pos, len, dictionary);
			mPriority = ParserSTEP.StripInt(str, ref pos, len);
			mCategory = StepText.ReadString(str, ref pos, len);
		}
		/// <summary>
		/// Material and Profile are nested as full JSON objects with this as host, and are left out
		/// when null.
		/// </summary>
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			setAttribute(obj, "Name", mName);
			setAttribute(obj, "Description", mDescription);
			if (mMaterial != null)
				obj["Material"] = mMaterial.getJson(this, options);
			if (mProfile != null)
				obj["Profile"] = mProfile.getJson(this, options);
			setAttribute(obj, "Category", mCategory);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["Name"];
			if (token != null)
				Name = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Description"];
			if (token != null)
				Description = JsonIFCExtensions.GetValue<string>(token);
			// Nested objects are parsed through the database; a Material or Profile key that is
			// not a JSON object is ignored.
			if (obj["Material"] is JObject material)
				Material = mDatabase.ParseJsonObject<IfcMaterial>(material);
			if (obj["Profile"] is JObject profile)
				Profile = mDatabase.ParseJsonObject<IfcProfileDef>(profile);
			token = obj["Category"];
			if (token != null)
				Category = JsonIFCExtensions.GetValue<string>(token);
		}
	}

	/// <summary>IfcMaterialProfileSet (IFC4): Name, Description OPTIONAL; MaterialProfiles LIST of IfcMaterialProfile; CompositeProfile OPTIONAL IfcCompositeProfileDef.</summary>
	[Serializable]
	public partial class IfcMaterialProfileSet : IfcMaterialDefinition, NamedObjectIfc
	{
		internal string mName = "", mDescription = "";
		internal LIST<IfcMaterialProfile> mMaterialProfiles = new LIST<IfcMaterialProfile>();
		internal IfcCompositeProfileDef mCompositeProfile = null;
		/// <summary>The set at the end of a tapered member (this set is at its start); not an IFC attribute.</summary>
		internal IfcMaterialProfileSet mTaperEnd = null;
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public LIST<IfcMaterialProfile> MaterialProfiles { get { return mMaterialProfiles; } }
		public IfcCompositeProfileDef CompositeProfile { get { return mCompositeProfile; } set { mCompositeProfile = value; } }

		internal IfcMaterialProfileSet() : base() { }
		/// <summary>
		/// Profiles are duplicated and added through addProfile, so their back-links point to the
		/// new set; the composite profile is duplicated only when present.
		/// </summary>
		internal IfcMaterialProfileSet(DatabaseIfc db, IfcMaterialProfileSet s, DuplicateOptions options) : base(db, s, options)
		{
			mName = s.mName;
			mDescription = s.mDescription;
			foreach (IfcMaterialProfile profile in s.mMaterialProfiles)
				addProfile(db.Factory.Duplicate(profile, options));
			if (s.mCompositeProfile != null)
				mCompositeProfile = db.Factory.Duplicate(s.mCompositeProfile, options);
		}
		public IfcMaterialProfileSet(string name, IfcMaterialProfile profile) : base(profile.Database) { Name = name; addProfile(profile); }
		/// <summary>
		/// Takes its database from the first profile, so an empty sequence throws
		/// InvalidOperationException; profiles is enumerated twice.
		/// </summary>
		public IfcMaterialProfileSet(string name, IEnumerable<IfcMaterialProfile> profiles) : base(profiles.First().Database)
		{
			Name = name;
			foreach (IfcMaterialProfile profile in profiles)
				addProfile(profile);
		}
		/// <summary>
		/// Ignores null and points the profile's ToMaterialProfileSet at this set; a profile added
		/// to a second set keeps only the later link.
		/// </summary>
		private void addProfile(IfcMaterialProfile profile)
		{
			if (profile == null)
				return;
			mMaterialProfiles.Add(profile);
			profile.mToMaterialProfileSet = this;
		}
		/// <summary>The first material profile, null for an empty set.</summary>
		public IfcMaterialProfile PrimaryMaterialProfile() { return mMaterialProfiles.FirstOrDefault(); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Earlier releases get an empty attribute string. mTaperEnd is never written, since it
			// is not an IFC attribute.
			if (release < ReleaseVersion.IFC4)
				return "";
			return StepText.Opt(mName) + "," + StepText.Opt(mDescription) + "," + StepText.Links(mMaterialProfiles) + "," + ParserSTEP.ObjToLinkString(mCompositeProfile);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
			foreach (IfcMaterialProfile profile in StepText.ReadLinks<IfcMaterialProfile>(str, ref pos, len, dictionary))
				addProfile(profile);
			mCompositeProfile = StepText.ReadLink<IfcCompositeProfileDef>(str, ref pos, len, dictionary);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			setAttribute(obj, "Name", mName);
			setAttribute(obj, "Description", mDescription);
			// Writes each profile as an element of a MaterialProfiles array, with this as host.
			createArray(obj, "MaterialProfiles", mMaterialProfiles, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["Name"];
			if (token != null)
				Name = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Description"];
			if (token != null)
				Description = JsonIFCExtensions.GetValue<string>(token);
			// Profiles from the array are added through addProfile so their back-links are set.
			foreach (IfcMaterialProfile profile in mDatabase.extractJArray<IfcMaterialProfile>(obj["MaterialProfiles"] as JArray))
				addProfile(profile);
		}
	}

	/// <summary>IfcMaterialProfileSetUsage (IFC4): ForProfileSet IfcMaterialProfileSet; CardinalPoint OPTIONAL IfcCardinalPointReference; ReferenceExtent OPTIONAL IfcPositiveLengthMeasure.</summary>
	[Serializable]
	public partial class IfcMaterialProfileSetUsage : IfcMaterialUsageDefinition
	{
		internal IfcMaterialProfileSet mForProfileSet = null;
		internal IfcCardinalPointReference mCardinalPoint = IfcCardinalPointReference.DEFAULT;
		internal double mReferenceExtent = double.NaN;
		public IfcMaterialProfileSet ForProfileSet { get { return mForProfileSet; } set { mForProfileSet = value; } }
		public IfcCardinalPointReference CardinalPoint { get { return mCardinalPoint; } set { mCardinalPoint = value; } }
		public double ReferenceExtent { get { return mReferenceExtent; } set { mReferenceExtent = value; } }

		internal IfcMaterialProfileSetUsage() : base() { }
		internal IfcMaterialProfileSetUsage(DatabaseIfc db, IfcMaterialProfileSetUsage u, DuplicateOptions options) : base(db, u, options)
		{
			mForProfileSet = db.Factory.Duplicate(u.mForProfileSet, options);
			mCardinalPoint = u.mCardinalPoint;
			mReferenceExtent = u.mReferenceExtent;
		}
		public IfcMaterialProfileSetUsage(IfcMaterialProfileSet profileSet) : base(profileSet.Database) { mForProfileSet = profileSet; }
		/// <summary>
		/// Chains to the one-argument constructor for the database and set, then replaces the
		/// DEFAULT cardinal point.
		/// </summary>
		public IfcMaterialProfileSetUsage(IfcMaterialProfileSet profileSet, IfcCardinalPointReference cardinalPoint) : this(profileSet) { mCardinalPoint = cardinalPoint; }

		/// <summary>The shift of a profile that puts the cardinal point at the origin (in profile coordinates; none for the middle, centroid or an unset point).</summary>
		internal static Vector3d cardinalOffset(IfcProfileDef profile, IfcCardinalPointReference cardinalPoint)
		{
			// Half width and half depth; the sign of each component moves the named point onto the
			// origin. Example: width 0.2, depth 0.4 and BOTLEFT give (0.1, 0.2, 0), which moves
			// the point (-0.1, -0.2) to the origin.
			double x = profile.ProfileWidth / 2, y = profile.ProfileDepth / 2;
			switch (cardinalPoint)
			{
				case IfcCardinalPointReference.BOTLEFT: return new Vector3d(x, y, 0);
				case IfcCardinalPointReference.BOTMID: return new Vector3d(0, y, 0);
				case IfcCardinalPointReference.BOTRIGHT: return new Vector3d(-x, y, 0);
				case IfcCardinalPointReference.MIDLEFT: return new Vector3d(x, 0, 0);
				case IfcCardinalPointReference.MIDRIGHT: return new Vector3d(-x, 0, 0);
				case IfcCardinalPointReference.TOPLEFT: return new Vector3d(x, -y, 0);
				case IfcCardinalPointReference.TOPMID: return new Vector3d(0, -y, 0);
				case IfcCardinalPointReference.TOPRIGHT: return new Vector3d(-x, -y, 0);
			}
			// DEFAULT and every point not listed above give no shift.
			return Vector3d.Zero;
		}
		/// <summary>The position of an extrusion of profile along Z that puts this usage's cardinal point on the axis (null for none).</summary>
		internal IfcAxis2Placement3D cardinalPlacement(IfcProfileDef profile) { return profile.CardinalPointPlacement(mCardinalPoint); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return "";
			// DEFAULT is written as $; any other point as its integer value.
			return ParserSTEP.ObjToLinkString(mForProfileSet) + "," + (mCardinalPoint == IfcCardinalPointReference.DEFAULT ? "$" : ((int)mCardinalPoint).ToString()) + "," + StepText.Length(mReferenceExtent);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mForProfileSet = StepText.ReadLink<IfcMaterialProfileSet>(str, ref pos, len, dictionary);
			int cardinal = ParserSTEP.StripInt(str, ref pos, len);
			// Only 1 to 19 become a cardinal point; anything else becomes DEFAULT. Example: 5 is
			// cast to the point with value 5, while 0 or 25 become DEFAULT.
			mCardinalPoint = cardinal > 0 && cardinal < 20 ? (IfcCardinalPointReference)cardinal : IfcCardinalPointReference.DEFAULT;
			mReferenceExtent = ParserSTEP.StripDouble(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			if (mForProfileSet != null)
				obj["ForProfileSet"] = mForProfileSet.getJson(this, options);
			// Omitted for DEFAULT; parseJObject then leaves the field at its initial DEFAULT.
			if (mCardinalPoint != IfcCardinalPointReference.DEFAULT)
				obj["CardinalPoint"] = (int)mCardinalPoint;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			if (obj["ForProfileSet"] is JObject set)
				ForProfileSet = mDatabase.ParseJsonObject<IfcMaterialProfileSet>(set);
			JToken token = obj["CardinalPoint"];
			if (token != null)
				mCardinalPoint = (IfcCardinalPointReference)JsonIFCExtensions.GetValue<int>(token);
		}
	}
}
