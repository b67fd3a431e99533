/*
 * Models IFC property definitions and the resource-level relationships around them: property sets
 * attached to objects and types, extended property collections for materials and profiles,
 * single-value properties, profile property variants, external references and constraint
 * relationships. Entities write their attributes as comma-separated STEP text in BuildStringSTEP
 * and read them back in parse in the same order, advancing a shared position in the input string,
 * so a subclass usually lets the base consume its fields first and then handles its own. Many
 * classes also round-trip through JSON with setJSON and parseJObject, and copy themselves into
 * another database through constructors that take DuplicateOptions and pass referenced entities
 * through db.Factory.Duplicate. Several write and read paths branch on ReleaseVersion, returning
 * an empty string or stopping early before IFC4, and setters such as Material and
 * RelatingReference keep the inverse collections on the other side of a link in step.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcPropertyDefinition: IfcRoot's attributes.</summary>
	[Serializable]
	public abstract partial class IfcPropertyDefinition : IfcRoot, IfcDefinitionSelect
	{
		/// <summary>
		/// Inverse links to the declaring and associating relationships; nothing in this class
		/// fills them.
		/// </summary>
		internal IfcRelDeclares mHasContext = null;
		internal SET<IfcRelAssociates> mHasAssociations = new SET<IfcRelAssociates>();
		public SET<IfcRelAssociates> HasAssociations { get { return mHasAssociations; } }
		protected IfcPropertyDefinition() : base() { }
		protected IfcPropertyDefinition(DatabaseIfc db) : base(db) { }
		protected IfcPropertyDefinition(DatabaseIfc db, IfcPropertyDefinition p, DuplicateOptions options) : base(db, p, options) { }
	}

	/// <summary>IfcPropertySetDefinition: IfcRoot's attributes; the objects and types it defines.</summary>
	[Serializable]
	public abstract partial class IfcPropertySetDefinition : IfcPropertyDefinition
	{
		/// <summary>
		/// Inverse collections: the types that list this set, and the defining-by-properties
		/// relationships for occurrences; RelateObjectDefinition reads the latter to reuse an
		/// existing relationship.
		/// </summary>
		internal SET<IfcTypeObject> mDefinesType = new SET<IfcTypeObject>();
		internal SET<IfcRelDefinesByProperties> mDefinesOccurrence = new SET<IfcRelDefinesByProperties>();
		public SET<IfcTypeObject> DefinesType { get { return mDefinesType; } }
		public SET<IfcRelDefinesByProperties> DefinesOccurrence { get { return mDefinesOccurrence; } }
		protected IfcPropertySetDefinition() : base() { }
		protected IfcPropertySetDefinition(DatabaseIfc db, string name) : base(db) { Name = name; }
		protected IfcPropertySetDefinition(DatabaseIfc db, IfcPropertySetDefinition p, DuplicateOptions options) : base(db, p, options) { }

		/// <summary>Makes this set define o (one defining relationship holds all the objects of a set).</summary>
		public void RelateObjectDefinition(IfcObjectDefinition o)
		{
			// A null object is ignored rather than raising.
			if (o == null)
				return;
			// Types are linked through their own AddPropertySet, so a type never enters the
			// occurrence relationship.
			if (o is IfcTypeObject type)
			{
				type.AddPropertySet(this);
				return;
			}
			// Occurrences share one relationship: when one exists, the first in mDefinesOccurrence
			// gains o, and only when none exists yet is a new IfcRelDefinesByProperties built for
			// o and this set.
			IfcRelDefinesByProperties defines = mDefinesOccurrence.FirstOrDefault();
			if (defines == null)
				new IfcRelDefinesByProperties(o, this);
			else
				defines.addRelated(o);
		}
	}

	/// <summary>IfcPropertySet: IfcRoot's attributes; HasProperties SET of IfcProperty (kept by name).</summary>
	[Serializable]
	public partial class IfcPropertySet : IfcPropertySetDefinition
	{
		/// <summary>
		/// Keyed by property name, with a null name stored under the empty string; a second,
		/// different property whose name is already present is stored under name#StepId, so the
		/// dictionary can hold both.
		/// </summary>
		internal Dictionary<string, IfcProperty> mHasProperties = new Dictionary<string, IfcProperty>();
		public Dictionary<string, IfcProperty> HasProperties { get { return mHasProperties; } }

		internal IfcPropertySet() : base() { }
		/// <summary>
		/// Each source property is duplicated into db through the factory and then re-added, so the
		/// copy's keys are rebuilt by AddProperty rather than taken from the source dictionary.
		/// </summary>
		internal IfcPropertySet(DatabaseIfc db, IfcPropertySet s, DuplicateOptions options) : base(db, s, options)
		{
			foreach (IfcProperty property in s.mHasProperties.Values)
				AddProperty(db.Factory.Duplicate(property, options));
		}
		public IfcPropertySet(DatabaseIfc db, string name) : base(db, name) { }
		/// <summary>A set named name defining o.</summary>
		public IfcPropertySet(IfcObjectDefinition o, string name) : base(o.Database, name) { RelateObjectDefinition(o); }
		/// <summary>
		/// The database comes from the first property, so properties must hold at least one element
		/// or First throws InvalidOperationException; the sequence is then enumerated again to add
		/// each property.
		/// </summary>
		public IfcPropertySet(string name, IEnumerable<IfcProperty> properties) : base(properties.First().Database, name)
		{
			foreach (IfcProperty property in properties)
				AddProperty(property);
		}

		/// <summary>Adds property (a property of the same name is replaced).</summary>
		public void AddProperty(IfcProperty property)
		{
			// A null property is ignored.
			if (property == null)
				return;
			// Example: adding A named "Width" stores it under "Width"; adding a different B also
			// named "Width" with StepId 42 stores it under "Width#42", while adding A again
			// overwrites its own entry.
			string key = property.Name ?? "";
			if (mHasProperties.ContainsKey(key) && mHasProperties[key] != property)
				key = key + "#" + property.StepId;
			mHasProperties[key] = property;
			// The property records this set in its PartOfPset inverse on every call, including
			// when the same property is added again.
			property.mPartOfPset.Add(this);
		}
		public IfcProperty FindProperty(string name)
		{
			IfcProperty property;
			// Exact key lookup comes first; Dictionary.TryGetValue throws on a null key, so name
			// must not be null.
			if (mHasProperties.TryGetValue(name, out property))
				return property;
			// The fallback scans the values for a case-insensitive match on Name, which also finds
			// properties stored under a #StepId key; with several matches the first in dictionary
			// enumeration order wins, and null is returned when nothing matches.
			return mHasProperties.Values.FirstOrDefault(x => string.Compare(x.Name, name, true) == 0);
		}
		protected override List<T> Extract<T>(Type type)
		{
			// Starts with the inherited results, then appends whatever each held property yields
			// for T, so entities nested inside properties are collected too.
			List<T> result = base.Extract<T>(type);
			foreach (IfcProperty property in mHasProperties.Values)
				result.AddRange(property.Extract<T>());
			return result;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A set with no properties yields an empty string instead of attribute text; otherwise
			// the inherited attributes are followed by the list of property links.
			if (mHasProperties.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + StepText.Links(mHasProperties.Values);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The inherited attributes are consumed first so pos sits at the property list; each
			// linked property then goes through AddProperty, which applies the same name keying as
			// in code-built sets.
			base.parse(str, ref pos, release, len, dictionary);
			foreach (IfcProperty property in StepText.ReadLinks<IfcProperty>(str, ref pos, len, dictionary))
				AddProperty(property);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Properties are written under the HasProperties key, the same key parseJObject reads
			// back.
			createArray(obj, "HasProperties", mHasProperties.Values, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// The as cast yields null when the HasProperties token is absent or is not an array.
			foreach (IfcProperty property in mDatabase.extractJArray<IfcProperty>(obj["HasProperties"] as JArray))
				AddProperty(property);
		}
	}

	/// <summary>IfcPropertyAbstraction (IFC4): no attributes; the external references of a property or property set.</summary>
	[Serializable]
	public abstract partial class IfcPropertyAbstraction : BaseClassIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// Inverse set of the external reference relationships that name this object; nothing in
		/// this class adds to it.
		/// </summary>
		internal SET<IfcExternalReferenceRelationship> mHasExternalReferences = new SET<IfcExternalReferenceRelationship>();
		public SET<IfcExternalReferenceRelationship> HasExternalReferences { get { return mHasExternalReferences; } }
		protected IfcPropertyAbstraction() : base() { }
		protected IfcPropertyAbstraction(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// The options are accepted but the base is called with only the database and the source.
		/// </summary>
		protected IfcPropertyAbstraction(DatabaseIfc db, IfcPropertyAbstraction p, DuplicateOptions options) : base(db, p) { }
	}

	/// <summary>IfcExtendedProperties (IFC4): Name OPTIONAL IfcIdentifier; Description OPTIONAL IfcText; Properties SET of IfcProperty (kept by name).
	/// Its subtypes write nothing of it before IFC4.</summary>
	[Serializable]
	public abstract partial class IfcExtendedProperties : IfcPropertyAbstraction, NamedObjectIfc
	{
		/// <summary>
		/// The public setters turn null into the empty string, so values assigned through Name and
		/// Description are never null.
		/// </summary>
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Keyed by property name with null mapped to the empty string; unlike IfcPropertySet, a
		/// later property with the same name replaces the earlier entry.
		/// </summary>
		internal Dictionary<string, IfcProperty> mProperties = new Dictionary<string, IfcProperty>();
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public Dictionary<string, IfcProperty> Properties { get { return mProperties; } }

		protected IfcExtendedProperties() : base() { }
		protected IfcExtendedProperties(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Name and description are copied directly; each property is duplicated into db and
		/// re-added, which also points its owner reference at this copy.
		/// </summary>
		protected IfcExtendedProperties(DatabaseIfc db, IfcExtendedProperties p, DuplicateOptions options) : base(db, p, options)
		{
			mName = p.mName;
			mDescription = p.mDescription;
			foreach (IfcProperty property in p.mProperties.Values)
				AddProperty(db.Factory.Duplicate(property, options));
		}

		public void AddProperty(IfcProperty property)
		{
			if (property == null)
				return;
			// Same-name entries overwrite each other: adding two properties named "Mass" leaves
			// only the second in the dictionary.
			mProperties[property.Name ?? ""] = property;
			// The property remembers a single owner, so adding it to another extended set moves
			// this back-reference to the most recent one.
			property.mHasExternalReferencesOwner = this;
		}
		public IfcProperty FindProperty(string name)
		{
			IfcProperty property;
			// Exact key first, then a case-insensitive scan on Name; null is returned when nothing
			// matches, and a null name makes TryGetValue throw.
			if (mProperties.TryGetValue(name, out property))
				return property;
			return mProperties.Values.FirstOrDefault(x => string.Compare(x.Name, name, true) == 0);
		}
		/// <summary>The entity written by getJson in obj.</summary>
		internal T extractObject<T>(JObject obj) where T : IBaseClassIfc { return mDatabase.ParseJsonObject<T>(obj); }
		/// <summary>
		/// Hook for subclasses, called last in parseJObject after the description and properties
		/// are loaded; this version does nothing.
		/// </summary>
		internal virtual void loadJSONData(JObject obj) { }
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Description is set only when its key is present, so a missing key leaves the current
			// value.
			JToken token = obj["Description"];
			if (token != null)
				Description = JsonIFCExtensions.GetValue<string>(token);
			foreach (IfcProperty property in mDatabase.extractJArray<IfcProperty>(obj["Properties"] as JArray))
				AddProperty(property);
			loadJSONData(obj);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Description and the Properties array are added after the inherited attributes;
			// parseJObject reads the same two keys.
			setAttribute(obj, "Description", mDescription);
			createArray(obj, "Properties", mProperties.Values, this, options);
		}
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcProperty property in mProperties.Values)
				result.AddRange(property.Extract<T>());
			return result;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 this class writes no attributes at all; IfcMaterialProperties tests for
			// this empty result.
			if (release < ReleaseVersion.IFC4)
				return "";
			// Order is Name, Description, then the property links; parse reads the same three
			// fields in this order.
			return StepText.Opt(mName) + "," + StepText.Opt(mDescription) + "," + StepText.Links(mProperties.Values);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Mirrors BuildStringSTEP: before IFC4 nothing is read and pos is left unchanged, so a
			// subclass reading after base.parse starts at the same place.
			if (release < ReleaseVersion.IFC4)
				return;
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
			foreach (IfcProperty property in StepText.ReadLinks<IfcProperty>(str, ref pos, len, dictionary))
				AddProperty(property);
		}
	}

	/// <summary>IfcMaterialProperties (IFC4): IfcExtendedProperties' attributes; Material IfcMaterialDefinition.</summary>
	[Serializable]
	public partial class IfcMaterialProperties : IfcExtendedProperties
	{
		/// <summary>
		/// The material side keeps the inverse list mHasProperties; assigning through Material
		/// keeps both ends consistent.
		/// </summary>
		internal IfcMaterialDefinition mMaterial = null;
		public IfcMaterialDefinition Material
		{
			get { return mMaterial; }
			set
			{
				// The old material drops this set before the new one is stored, and the Contains
				// check keeps a second entry out of the new material's list; reassigning the same
				// material removes it and adds it back once.
				if (mMaterial != null)
					mMaterial.mHasProperties.Remove(this);
				mMaterial = value;
				if (value != null && !value.mHasProperties.Contains(this))
					value.mHasProperties.Add(this);
			}
		}
		internal IfcMaterialProperties() : base() { }
		internal IfcMaterialProperties(DatabaseIfc db, IfcMaterialProperties p, DuplicateOptions options) : base(db, p, options) { }
		/// <summary>
		/// material must not be null, since its Database is read before Material is assigned.
		/// </summary>
		public IfcMaterialProperties(string name, IfcMaterialDefinition material) : base(material.Database) { Name = name; Material = material; }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// Empty when the base wrote nothing (before IFC4) or when there are no properties;
			// otherwise the material link follows the three inherited attributes.
			return string.IsNullOrEmpty(str) || mProperties.Count == 0 ? "" : str + "," + ParserSTEP.ObjToLinkString(mMaterial);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The material link is read through the setter, so the material's inverse list is
			// filled during parsing.
			base.parse(str, ref pos, release, len, dictionary);
			Material = StepText.ReadLink<IfcMaterialDefinition>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcProperty: Name IfcIdentifier; Description OPTIONAL IfcText.</summary>
	[Serializable]
	public abstract partial class IfcProperty : IfcPropertyAbstraction, NamedObjectIfc
	{
		/// <summary>
		/// Both strings default to empty, and the setters map null to empty as well.
		/// </summary>
		internal string mName = "", mDescription = "";
		/// <summary>
		/// Sets that list this property, filled by IfcPropertySet.AddProperty.
		/// </summary>
		internal SET<IfcPropertySet> mPartOfPset = new SET<IfcPropertySet>();
		/// <summary>
		/// Owner set by IfcExtendedProperties.AddProperty; NonSerialized leaves it out of binary
		/// serialization, so a deserialized property has no owner recorded.
		/// </summary>
		[NonSerialized]
		internal IfcExtendedProperties mHasExternalReferencesOwner = null;
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public SET<IfcPropertySet> PartOfPset { get { return mPartOfPset; } }

		protected IfcProperty() : base() { }
		protected IfcProperty(DatabaseIfc db, string name) : base(db) { Name = name; }
		/// <summary>
		/// Copies only name and description; subclasses copy their own values.
		/// </summary>
		protected IfcProperty(DatabaseIfc db, IfcProperty p, DuplicateOptions options) : base(db, p, options) { mName = p.mName; mDescription = p.mDescription; }

		/// <summary>
		/// Name is written with Str and Description with Opt, in the order parse reads them;
		/// subclasses append their fields after these two.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Str(mName) + "," + StepText.Opt(mDescription); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Name is always written, even when empty, while Description goes through
			// setAttribute.
			obj["Name"] = mName;
			setAttribute(obj, "Description", mDescription);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Each attribute is applied through its setter only when its key is present.
			JToken token = obj["Name"];
			if (token != null)
				Name = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Description"];
			if (token != null)
				Description = JsonIFCExtensions.GetValue<string>(token);
		}
	}

	/// <summary>IfcSimpleProperty: IfcProperty's attributes.</summary>
	[Serializable]
	public abstract partial class IfcSimpleProperty : IfcProperty
	{
		protected IfcSimpleProperty() : base() { }
		protected IfcSimpleProperty(DatabaseIfc db, string name) : base(db, name) { }
		protected IfcSimpleProperty(DatabaseIfc db, IfcSimpleProperty p, DuplicateOptions options) : base(db, p, options) { }
	}

	/// <summary>IfcPropertySingleValue: IfcProperty's attributes; NominalValue OPTIONAL IfcValue; Unit OPTIONAL IfcUnit.</summary>
	[Serializable]
	public partial class IfcPropertySingleValue : IfcSimpleProperty
	{
		/// <summary>
		/// Both are optional: a null NominalValue is written as $ in STEP and left out of JSON.
		/// </summary>
		internal IfcValue mNominalValue = null;
		internal IfcUnit mUnit = null;
		public IfcValue NominalValue { get { return mNominalValue; } set { mNominalValue = value; } }
		public IfcUnit Unit { get { return mUnit; } set { mUnit = value; } }

		internal IfcPropertySingleValue() : base() { }
		internal IfcPropertySingleValue(DatabaseIfc db, IfcPropertySingleValue p, DuplicateOptions options) : base(db, p, options)
		{
			// The nominal value is assigned directly, while a unit is duplicated into db through
			// the factory.
			mNominalValue = p.mNominalValue;
			if (p.mUnit != null)
				mUnit = db.Factory.Duplicate(p.mUnit, options);
		}
		public IfcPropertySingleValue(DatabaseIfc db, string name, IfcValue value) : base(db, name) { mNominalValue = value; }
		public IfcPropertySingleValue(DatabaseIfc db, string name, IfcValue value, IfcUnit unit) : base(db, name) { mNominalValue = value; mUnit = unit; }
		/// <summary>
		/// Convenience constructors wrap the value: a string becomes IfcLabel, a double IfcReal and
		/// a bool IfcBoolean.
		/// </summary>
		public IfcPropertySingleValue(DatabaseIfc db, string name, string value) : base(db, name) { mNominalValue = new IfcLabel(value); }
		public IfcPropertySingleValue(DatabaseIfc db, string name, double value) : base(db, name) { mNominalValue = new IfcReal(value); }
		public IfcPropertySingleValue(DatabaseIfc db, string name, bool value) : base(db, name) { mNominalValue = new IfcBoolean(value); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Order is Name, Description, nominal value, unit link; a property with no value
			// writes $ in the value field.
			return base.BuildStringSTEP(release) + "," + (mNominalValue == null ? "$" : mNominalValue.ToStepValue()) + "," + ParserSTEP.ObjToLinkString(mUnit);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The value field is taken as raw text and handed to IfcValue.Parse, then the unit is
			// read as a link.
			mNominalValue = IfcValue.Parse(ParserSTEP.StripField(str, ref pos, len));
			mUnit = StepText.ReadLink<IfcUnit>(str, ref pos, len, dictionary);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Example: an IfcReal value is written as an object with "type" set to "IfcReal" and
			// "value" set to its ValueString; a null value adds no NominalValue key.
			if (mNominalValue != null)
			{
				JObject value = new JObject();
				value["type"] = mNominalValue.GetType().Name;
				value["value"] = mNominalValue.ValueString;
				obj["NominalValue"] = value;
			}
			if (mUnit != null)
				obj["Unit"] = mUnit.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Rebuilt from the type name and string that setJSON wrote; the null-conditional
			// access passes null to IfcValue.Create when either key is missing.
			if (obj["NominalValue"] is JObject value)
				mNominalValue = IfcValue.Create(value["type"]?.ToString(), value["value"]?.ToString());
			// The unit is parsed only when present as a JSON object.
			if (obj["Unit"] is JObject unit)
				mUnit = mDatabase.ParseJsonObject<IfcUnit>(unit);
		}
	}

	/// <summary>The property set Pset_ProfileMechanical of a profile (IfcProfileProperties from IFC4): its values as IfcPropertySingleValue of the measure types.</summary>
	[Serializable]
	public partial class Pset_ProfileMechanical : IfcProfileProperties
	{
		internal Pset_ProfileMechanical() : base() { }
		public Pset_ProfileMechanical(IfcProfileDef profile) : base(profile) { Name = "Pset_ProfileMechanical"; }
		/// <summary>
		/// Written under the STEP class name IFCPROFILEPROPERTIES, with its Name set to
		/// Pset_ProfileMechanical by the public constructor.
		/// </summary>
		public override string StepClassName { get { return "IFCPROFILEPROPERTIES"; } }
		private double get(string name)
		{
			// Returns double.NaN when the property is absent, is not a single value, or holds a
			// value that is not an IfcMeasureValue; callers should test with double.IsNaN, since
			// NaN never compares equal.
			IfcPropertySingleValue property = FindProperty(name) as IfcPropertySingleValue;
			return property != null && property.NominalValue is IfcMeasureValue measure ? measure.Measure : double.NaN;
		}
		private void set(string name, IfcValue value)
		{
			// The first assignment of a name adds a new single-value property; later assignments
			// replace only its NominalValue. Example: MassPerLength = 12.5 creates "MassPerLength"
			// holding IfcMassPerLengthMeasure(12.5), and a second assignment changes that value in
			// place.
			IfcPropertySingleValue property = FindProperty(name) as IfcPropertySingleValue;
			if (property == null)
				AddProperty(new IfcPropertySingleValue(mDatabase, name, value));
			else
				property.NominalValue = value;
		}
		/// <summary>
		/// Each property name is the key used by both get and set; TorsionalConstantX and
		/// MomentOfInertiaYZ use IfcMomentOfInertiaMeasure like the inertia values.
		/// </summary>
		public double MassPerLength { get { return get("MassPerLength"); } set { set("MassPerLength", new IfcMassPerLengthMeasure(value)); } }
		public double CrossSectionArea { get { return get("CrossSectionArea"); } set { set("CrossSectionArea", new IfcAreaMeasure(value)); } }
		public double MomentOfInertiaY { get { return get("MomentOfInertiaY"); } set { set("MomentOfInertiaY", new IfcMomentOfInertiaMeasure(value)); } }
		public double MomentOfInertiaZ { get { return get("MomentOfInertiaZ"); } set { set("MomentOfInertiaZ", new IfcMomentOfInertiaMeasure(value)); } }
		public double TorsionalConstantX { get { return get("TorsionalConstantX"); } set { set("TorsionalConstantX", new IfcMomentOfInertiaMeasure(value)); } }
		public double MomentOfInertiaYZ { get { return get("MomentOfInertiaYZ"); } set { set("MomentOfInertiaYZ", new IfcMomentOfInertiaMeasure(value)); } }
		public double WarpingConstant { get { return get("WarpingConstant"); } set { set("WarpingConstant", new IfcWarpingConstantMeasure(value)); } }
		public double ShearAreaY { get { return get("ShearAreaY"); } set { set("ShearAreaY", new IfcAreaMeasure(value)); } }
		public double ShearAreaZ { get { return get("ShearAreaZ"); } set { set("ShearAreaZ", new IfcAreaMeasure(value)); } }
	}

	/// <summary>IfcGeneralProfileProperties (before IFC4): ProfileName OPTIONAL; ProfileDefinition OPTIONAL; PhysicalWeight, Perimeter, MinimumPlateThickness, MaximumPlateThickness, CrossSectionArea OPTIONAL.
	/// From IFC4 it is written as IfcProfileProperties with the values as properties.</summary>
	[Serializable]
	public partial class IfcGeneralProfileProperties : IfcProfileProperties
	{
		/// <summary>
		/// All five start as double.NaN, the unset state.
		/// </summary>
		internal double mPhysicalWeight = double.NaN, mPerimeter = double.NaN, mMinimumPlateThickness = double.NaN, mMaximumPlateThickness = double.NaN, mCrossSectionArea = double.NaN;
		public double PhysicalWeight { get { return mPhysicalWeight; } set { mPhysicalWeight = value; } }
		public double Perimeter { get { return mPerimeter; } set { mPerimeter = value; } }
		public double MinimumPlateThickness { get { return mMinimumPlateThickness; } set { mMinimumPlateThickness = value; } }
		public double MaximumPlateThickness { get { return mMaximumPlateThickness; } set { mMaximumPlateThickness = value; } }
		public double CrossSectionArea { get { return mCrossSectionArea; } set { mCrossSectionArea = value; } }

		internal IfcGeneralProfileProperties() : base() { }
		internal IfcGeneralProfileProperties(DatabaseIfc db, IfcGeneralProfileProperties p, DuplicateOptions options) : base(db, p, options)
		{
			mPhysicalWeight = p.mPhysicalWeight;
			mPerimeter = p.mPerimeter;
			mMinimumPlateThickness = p.mMinimumPlateThickness;
			mMaximumPlateThickness = p.mMaximumPlateThickness;
			mCrossSectionArea = p.mCrossSectionArea;
		}
		public IfcGeneralProfileProperties(IfcProfileDef profile) : base(profile) { }

		/// <summary>Before IFC4 the attributes of IfcProfileProperties (name, profile) then these; from IFC4 those of IfcProfileProperties.</summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// From IFC4 the inherited IfcProfileProperties layout is written and the five values
			// are not written by this method.
			if (release >= ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// Before IFC4 the layout is name, profile link, then the five values from
			// generalValues, which supplies its own leading comma.
			return StepText.Opt(mName) + "," + ParserSTEP.ObjToLinkString(ProfileDefinition) + generalValues();
		}
		internal string generalValues()
		{
			// Fixed order PhysicalWeight, Perimeter, MinimumPlateThickness, MaximumPlateThickness,
			// CrossSectionArea; parse reads them in this order, and IfcStructuralProfileProperties
			// appends its values after this string.
			return "," + StepText.Length(mPhysicalWeight) + "," + StepText.Length(mPerimeter) + "," + StepText.Length(mMinimumPlateThickness) + "," + StepText.Length(mMaximumPlateThickness) + "," + StepText.Length(mCrossSectionArea);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// From IFC4 the base layout is read and none of the five fields are read here.
			if (release >= ReleaseVersion.IFC4)
			{
				base.parse(str, ref pos, release, len, dictionary);
				return;
			}
			// Before IFC4 the base parse is not called; name and profile are read here so the
			// order matches BuildStringSTEP.
			mName = StepText.ReadString(str, ref pos, len);
			ProfileDefinition = StepText.ReadLink<IfcProfileDef>(str, ref pos, len, dictionary);
			mPhysicalWeight = ParserSTEP.StripDouble(str, ref pos, len);
			mPerimeter = ParserSTEP.StripDouble(str, ref pos, len);
			mMinimumPlateThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mMaximumPlateThickness = ParserSTEP.StripDouble(str, ref pos, len);
			mCrossSectionArea = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcStructuralProfileProperties (before IFC4): IfcGeneralProfileProperties' attributes; TorsionalConstantX, MomentOfInertiaYZ, MomentOfInertiaY, MomentOfInertiaZ,
	/// WarpingConstant, ShearCentreZ, ShearCentreY, ShearDeformationAreaZ, ShearDeformationAreaY, MaximumSectionModulusY, MinimumSectionModulusY, MaximumSectionModulusZ,
	/// MinimumSectionModulusZ, TorsionalSectionModulus, CentreOfGravityInX, CentreOfGravityInY OPTIONAL.</summary>
	[Serializable]
	public partial class IfcStructuralProfileProperties : IfcGeneralProfileProperties
	{
		/// <summary>
		/// The values declared here all start as double.NaN, the unset state.
		/// </summary>
		internal double mTorsionalConstantX = double.NaN, mMomentOfInertiaYZ = double.NaN, mMomentOfInertiaY = double.NaN, mMomentOfInertiaZ = double.NaN, mWarpingConstant = double.NaN;
		internal double mShearCentreZ = double.NaN, mShearCentreY = double.NaN, mShearDeformationAreaZ = double.NaN, mShearDeformationAreaY = double.NaN;
		internal double mMaximumSectionModulusY = double.NaN, mMinimumSectionModulusY = double.NaN, mMaximumSectionModulusZ = double.NaN, mMinimumSectionModulusZ = double.NaN;
		internal double mTorsionalSectionModulus = double.NaN, mCentreOfGravityInX = double.NaN, mCentreOfGravityInY = double.NaN;
		public double TorsionalConstantX { get { return mTorsionalConstantX; } set { mTorsionalConstantX = value; } }
		public double MomentOfInertiaY { get { return mMomentOfInertiaY; } set { mMomentOfInertiaY = value; } }
		public double MomentOfInertiaZ { get { return mMomentOfInertiaZ; } set { mMomentOfInertiaZ = value; } }
		public double WarpingConstant { get { return mWarpingConstant; } set { mWarpingConstant = value; } }
		public double ShearDeformationAreaY { get { return mShearDeformationAreaY; } set { mShearDeformationAreaY = value; } }
		public double ShearDeformationAreaZ { get { return mShearDeformationAreaZ; } set { mShearDeformationAreaZ = value; } }

		internal IfcStructuralProfileProperties() : base() { }
		internal IfcStructuralProfileProperties(DatabaseIfc db, IfcStructuralProfileProperties p, DuplicateOptions options) : base(db, p, options)
		{
			mTorsionalConstantX = p.mTorsionalConstantX; mMomentOfInertiaYZ = p.mMomentOfInertiaYZ; mMomentOfInertiaY = p.mMomentOfInertiaY; mMomentOfInertiaZ = p.mMomentOfInertiaZ;
			mWarpingConstant = p.mWarpingConstant; mShearCentreZ = p.mShearCentreZ; mShearCentreY = p.mShearCentreY; mShearDeformationAreaZ = p.mShearDeformationAreaZ;
			mShearDeformationAreaY = p.mShearDeformationAreaY; mMaximumSectionModulusY = p.mMaximumSectionModulusY; mMinimumSectionModulusY = p.mMinimumSectionModulusY;
			mMaximumSectionModulusZ = p.mMaximumSectionModulusZ; mMinimumSectionModulusZ = p.mMinimumSectionModulusZ; mTorsionalSectionModulus = p.mTorsionalSectionModulus;
			mCentreOfGravityInX = p.mCentreOfGravityInX; mCentreOfGravityInY = p.mCentreOfGravityInY;
		}
		public IfcStructuralProfileProperties(IfcProfileDef profile) : base(profile) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// From IFC4 only the inherited layout is written.
			if (release >= ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			// Before IFC4 the general layout from the base comes first, then these sixteen values
			// in this fixed order, which parse reads back unchanged; MomentOfInertiaYZ precedes Y
			// and Z, and ShearCentreZ precedes ShearCentreY.
			double[] values = { mTorsionalConstantX, mMomentOfInertiaYZ, mMomentOfInertiaY, mMomentOfInertiaZ, mWarpingConstant, mShearCentreZ, mShearCentreY, mShearDeformationAreaZ, mShearDeformationAreaY,
				mMaximumSectionModulusY, mMinimumSectionModulusY, mMaximumSectionModulusZ, mMinimumSectionModulusZ, mTorsionalSectionModulus, mCentreOfGravityInX, mCentreOfGravityInY };
			return base.BuildStringSTEP(release) + "," + string.Join(",", values.Select(x => StepText.Length(x)));
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The base reads the general layout first, leaving pos at the first structural value;
			// from IFC4 nothing more is read.
			base.parse(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				return;
			mTorsionalConstantX = ParserSTEP.StripDouble(str, ref pos, len); mMomentOfInertiaYZ = ParserSTEP.StripDouble(str, ref pos, len);
			mMomentOfInertiaY = ParserSTEP.StripDouble(str, ref pos, len); mMomentOfInertiaZ = ParserSTEP.StripDouble(str, ref pos, len);
			mWarpingConstant = ParserSTEP.StripDouble(str, ref pos, len); mShearCentreZ = ParserSTEP.StripDouble(str, ref pos, len);
			mShearCentreY = ParserSTEP.StripDouble(str, ref pos, len); mShearDeformationAreaZ = ParserSTEP.StripDouble(str, ref pos, len);
			mShearDeformationAreaY = ParserSTEP.StripDouble(str, ref pos, len); mMaximumSectionModulusY = ParserSTEP.StripDouble(str, ref pos, len);
			mMinimumSectionModulusY = ParserSTEP.StripDouble(str, ref pos, len); mMaximumSectionModulusZ = ParserSTEP.StripDouble(str, ref pos, len);
			mMinimumSectionModulusZ = ParserSTEP.StripDouble(str, ref pos, len); mTorsionalSectionModulus = ParserSTEP.StripDouble(str, ref pos, len);
			mCentreOfGravityInX = ParserSTEP.StripDouble(str, ref pos, len); mCentreOfGravityInY = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}

	/// <summary>IfcResourceObjectSelect: SELECT of the resources that take external references and constraints.</summary>
	public interface IfcResourceObjectSelect : IBaseClassIfc { }

	/// <summary>IfcResourceLevelRelationship (IFC4): Name OPTIONAL IfcLabel; Description OPTIONAL IfcText.</summary>
	[Serializable]
	public abstract partial class IfcResourceLevelRelationship : BaseClassIfc, NamedObjectIfc
	{
		internal string mName = "", mDescription = "";
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		protected IfcResourceLevelRelationship() : base() { }
		protected IfcResourceLevelRelationship(DatabaseIfc db) : base(db) { }
		protected IfcResourceLevelRelationship(DatabaseIfc db, IfcResourceLevelRelationship r, DuplicateOptions options) : base(db, r) { mName = r.mName; mDescription = r.mDescription; }
		/// <summary>
		/// Name then Description; subclasses append their own fields, and parse reads the same
		/// order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mName) + "," + StepText.Opt(mDescription); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcExternalReference: Location OPTIONAL IfcURIReference; Identification OPTIONAL IfcIdentifier; Name OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcExternalReference : BaseClassIfc, NamedObjectIfc, IfcResourceObjectSelect
	{
		/// <summary>
		/// Relationships in which this reference is itself a related object, filled by
		/// IfcExternalReferenceRelationship.addRelated.
		/// </summary>
		internal SET<IfcExternalReferenceRelationship> mHasExternalReference = new SET<IfcExternalReferenceRelationship>();
		/// <summary>The references of this reference (e.g. the library a reference is in).</summary>
		public SET<IfcExternalReferenceRelationship> HasExternalReference { get { return mHasExternalReference; } }
		internal string mLocation = "", mIdentification = "", mName = "";
		public string Location { get { return mLocation; } set { mLocation = value ?? ""; } }
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		/// <summary>
		/// Relationships in which this reference is the RelatingReference, kept in step by that
		/// property's setter.
		/// </summary>
		internal SET<IfcExternalReferenceRelationship> mExternalReferenceForResources = new SET<IfcExternalReferenceRelationship>();
		protected IfcExternalReference() : base() { }
		protected IfcExternalReference(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies the three strings; the relationship sets are not copied.
		/// </summary>
		protected IfcExternalReference(DatabaseIfc db, IfcExternalReference r, DuplicateOptions options) : base(db, r) { mLocation = r.mLocation; mIdentification = r.mIdentification; mName = r.mName; }
		/// <summary>
		/// Location, Identification, Name in that order; parse reads them back the same way.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mLocation) + "," + StepText.Opt(mIdentification) + "," + StepText.Opt(mName); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mLocation = StepText.ReadString(str, ref pos, len);
			mIdentification = StepText.ReadString(str, ref pos, len);
			mName = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcClassificationReference: IfcExternalReference's attributes; ReferencedSource OPTIONAL IfcClassificationReferenceSelect; Description, Sort OPTIONAL (IFC4).</summary>
	[Serializable]
	public partial class IfcClassificationReference : IfcExternalReference
	{
		/// <summary>
		/// ReferencedSource accepts any entity; the duplicating constructor copies it through the
		/// factory only when present.
		/// </summary>
		internal BaseClassIfc mReferencedSource = null;
		internal string mDescription = "", mSort = "";
		public BaseClassIfc ReferencedSource { get { return mReferencedSource; } set { mReferencedSource = value; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		public string Sort { get { return mSort; } set { mSort = value ?? ""; } }
		internal IfcClassificationReference() : base() { }
		internal IfcClassificationReference(DatabaseIfc db, IfcClassificationReference r, DuplicateOptions options) : base(db, r, options)
		{
			if (r.mReferencedSource != null)
				mReferencedSource = db.Factory.Duplicate(r.mReferencedSource, options);
			mDescription = r.mDescription;
			mSort = r.mSort;
		}
		public IfcClassificationReference(DatabaseIfc db) : base(db) { }
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mReferencedSource);
			// Before IFC4 four attributes are written, the three inherited ones and
			// ReferencedSource; from IFC4 Description and Sort follow, six in all.
			return release < ReleaseVersion.IFC4 ? str : str + "," + StepText.Opt(mDescription) + "," + StepText.Opt(mSort);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mReferencedSource = StepText.ReadLink<BaseClassIfc>(str, ref pos, len, dictionary);
			// Mirrors the write: before IFC4 reading stops after the source link.
			if (release < ReleaseVersion.IFC4)
				return;
			mDescription = StepText.ReadString(str, ref pos, len);
			mSort = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcExternalReferenceRelationship (IFC4): Name, Description OPTIONAL; RelatingReference IfcExternalReference; RelatedResourceObjects SET of IfcResourceObjectSelect.</summary>
	[Serializable]
	public partial class IfcExternalReferenceRelationship : IfcResourceLevelRelationship
	{
		/// <summary>
		/// RelatingReference's setter keeps mExternalReferenceForResources on the reference in
		/// step.
		/// </summary>
		internal IfcExternalReference mRelatingReference = null;
		internal SET<IfcResourceObjectSelect> mRelatedResourceObjects = new SET<IfcResourceObjectSelect>();
		public IfcExternalReference RelatingReference
		{
			get { return mRelatingReference; }
			set
			{
				// The old reference drops this relationship before the new one gains it, and the
				// Contains check keeps a second entry out.
				if (mRelatingReference != null)
					mRelatingReference.mExternalReferenceForResources.Remove(this);
				mRelatingReference = value;
				if (value != null && !value.mExternalReferenceForResources.Contains(this))
					value.mExternalReferenceForResources.Add(this);
			}
		}
		public SET<IfcResourceObjectSelect> RelatedResourceObjects { get { return mRelatedResourceObjects; } }

		internal IfcExternalReferenceRelationship() : base() { }
		internal IfcExternalReferenceRelationship(DatabaseIfc db, IfcExternalReferenceRelationship r, DuplicateOptions options) : base(db, r, options)
		{
			// The relating reference is duplicated through the factory and assigned via the setter
			// so its inverse set is updated; related resources are not added by this constructor.
			RelatingReference = db.Factory.Duplicate(r.mRelatingReference, options);
		}
		/// <summary>
		/// reference must not be null, since its Database is read before anything else.
		/// </summary>
		public IfcExternalReferenceRelationship(IfcExternalReference reference, IfcResourceObjectSelect related) : base(reference.Database)
		{
			RelatingReference = reference;
			// addRelated ignores a null related, which leaves a relationship with no related
			// objects.
			addRelated(related);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Empty before IFC4, or when the relationship lacks a reference or has no related
			// objects.
			if (release < ReleaseVersion.IFC4 || mRelatingReference == null || mRelatedResourceObjects.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingReference) + "," + StepText.Links(mRelatedResourceObjects);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// Assigned through the setter so the reference's inverse set is filled while parsing.
			RelatingReference = StepText.ReadLink<IfcExternalReference>(str, ref pos, len, dictionary);
			foreach (IfcResourceObjectSelect related in StepText.ReadLinks<IfcResourceObjectSelect>(str, ref pos, len, dictionary))
				addRelated(related);
		}
		/// <summary>Relates the resource to this reference (and this relationship to a referenced profile or reference).</summary>
		internal void addRelated(IfcResourceObjectSelect related)
		{
			// Null and already present resources are skipped, so adding the same resource twice
			// leaves one entry.
			if (related == null || mRelatedResourceObjects.Contains(related))
				return;
			mRelatedResourceObjects.Add(related);
			// Only external references and profiles get the inverse link; for any other related
			// object only this relationship's own set changes.
			if (related is IfcExternalReference reference && !reference.mHasExternalReference.Contains(this))
				reference.mHasExternalReference.Add(this);
			else if (related is IfcProfileDef profile && !profile.HasExternalReference.Contains(this))
				profile.HasExternalReference.Add(this);
		}
	}

	/// <summary>IfcResourceConstraintRelationship (IFC4): Name, Description OPTIONAL; RelatingConstraint IfcConstraint; RelatedResourceObjects SET of IfcResourceObjectSelect.</summary>
	[Serializable]
	public partial class IfcResourceConstraintRelationship : IfcResourceLevelRelationship
	{
		/// <summary>
		/// Typed as BaseClassIfc, so the constraint is not checked against a type here.
		/// </summary>
		internal BaseClassIfc mRelatingConstraint = null;
		internal SET<IfcResourceObjectSelect> mRelatedResourceObjects = new SET<IfcResourceObjectSelect>();
		public BaseClassIfc RelatingConstraint { get { return mRelatingConstraint; } set { mRelatingConstraint = value; } }
		public SET<IfcResourceObjectSelect> RelatedResourceObjects { get { return mRelatedResourceObjects; } }
		internal IfcResourceConstraintRelationship() : base() { }
		internal IfcResourceConstraintRelationship(DatabaseIfc db, IfcResourceConstraintRelationship r, DuplicateOptions options) : base(db, r, options)
		{
			// The constraint goes through the factory; the related objects are not copied.
			mRelatingConstraint = db.Factory.Duplicate(r.mRelatingConstraint, options);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Empty before IFC4, or when the constraint is missing or there are no related
			// objects.
			if (release < ReleaseVersion.IFC4 || mRelatingConstraint == null || mRelatedResourceObjects.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingConstraint) + "," + StepText.Links(mRelatedResourceObjects);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mRelatingConstraint = StepText.ReadLink<BaseClassIfc>(str, ref pos, len, dictionary);
			// Related objects are added in bulk, without the duplicate check and inverse
			// bookkeeping that IfcExternalReferenceRelationship.addRelated performs.
			mRelatedResourceObjects.AddRange(StepText.ReadLinks<IfcResourceObjectSelect>(str, ref pos, len, dictionary));
		}
	}
}
