/*
 * Defines the abstract root of the IFC entity tree and the object, type and context layers above
 * it, each of which adds its attributes to STEP text and JSON and reads them back. Below IfcRoot,
 * every override of BuildStringSTEP, parse, setJSON and parseJObject calls its base first, so the
 * base's attributes come first and each subclass appends its own after a comma. A change to the
 * order in a writer needs the same change in the matching reader. Inverse relationship sets
 * (aggregation, nesting, association, typing, declaration) are filled by helpers that reuse the
 * first existing relationship or create one. Duplicate constructors copy plain fields and ask the
 * target database's factory to copy linked entities, going down to parts only when the options ask
 * for it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcRoot: GlobalId IfcGloballyUniqueId; OwnerHistory OPTIONAL IfcOwnerHistory (mandatory before IFC4); Name OPTIONAL; Description OPTIONAL.</summary>
	[Serializable]
	public abstract partial class IfcRoot : BaseClassIfc, NamedObjectIfc
	{
		/// <summary>
		/// Every new instance starts with a freshly generated, encoded identifier, so an object is
		/// never without one. parse replaces it only when the file supplies a non-empty value.
		/// </summary>
		internal string mGlobalId = StepText.EncodeGuid(Guid.NewGuid());
		/// <summary>
		/// Null means no owner history. The db constructor, the duplicate constructor and the STEP
		/// writer all fill it from the factory's OwnerHistoryAdded when the release is older than
		/// IFC4.
		/// </summary>
		internal IfcOwnerHistory mOwnerHistory = null;
		/// <summary>
		/// These fields start as empty strings, and the property setters turn null into an empty
		/// string, so code reading them never has to test for null.
		/// </summary>
		internal string mName = "", mDescription = "";

		/// <summary>The 22 character IFC form of Guid.</summary>
		public string GlobalId { get { return mGlobalId; } set { mGlobalId = string.IsNullOrEmpty(value) ? StepText.EncodeGuid(Guid.NewGuid()) : value; } }
		/// <summary>
		/// The getter decodes the stored 22-character text on each call. The setter swaps
		/// Guid.Empty for a new Guid, so assigning the empty Guid gives the object a new identity
		/// rather than an empty one, just as the GlobalId setter does for null or empty text.
		/// </summary>
		public Guid Guid { get { return StepText.DecodeGuid(mGlobalId); } set { mGlobalId = StepText.EncodeGuid(value == Guid.Empty ? Guid.NewGuid() : value); } }
		public IfcOwnerHistory OwnerHistory { get { return mOwnerHistory; } set { mOwnerHistory = value; } }
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }

		/// <summary>
		/// Attaches no owner history. The STEP writer can still supply one later for pre-IFC4
		/// output, as long as the object has a database.
		/// </summary>
		protected IfcRoot() : base() { }
		protected IfcRoot(DatabaseIfc db) : base(db)
		{
			// Attaches the factory's owner history when the database's release is older than IFC4,
			// or when the options ask to generate one. Passing a null database skips this step
			// entirely.
			if (db != null && (db.Release < ReleaseVersion.IFC4 || db.Factory.Options.GenerateOwnerHistory))
				mOwnerHistory = db.Factory.OwnerHistoryAdded;
		}
		protected IfcRoot(DatabaseIfc db, IfcRoot r, DuplicateOptions options) : base(db, r)
		{
			// The copy keeps the source's GlobalId, so the source and the duplicate carry the same
			// identifier.
			mGlobalId = r.mGlobalId;
			mName = r.mName;
			mDescription = r.mDescription;
			// The owner history is never taken from r. It comes from the target factory. From IFC4
			// on, the copy gets one only if the source had one and GenerateOwnerHistory is set,
			// which is stricter than the plain db constructor.
			if (db.Release < ReleaseVersion.IFC4 || (r.mOwnerHistory != null && db.Factory.Options.GenerateOwnerHistory))
				mOwnerHistory = db.Factory.OwnerHistoryAdded;
		}

		public override string ToString() { return base.ToString(); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			IfcOwnerHistory history = mOwnerHistory;
			// Writing pre-IFC4 output without an owner history takes the factory's and also stores
			// it in mOwnerHistory. Writing therefore changes the object, and later writes reuse
			// that same history.
			if (history == null && release < ReleaseVersion.IFC4 && mDatabase != null)
				history = mOwnerHistory = mDatabase.Factory.OwnerHistoryAdded;
			// The field order here is GlobalId, owner history link, Name, Description. parse reads
			// the fields in exactly this order.
			return "'" + mGlobalId + "'," + ParserSTEP.ObjToLinkString(history) + "," + StepText.Opt(mName) + "," + StepText.Opt(mDescription);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// An empty GlobalId in the file leaves the identifier generated at construction in
			// place.
			string globalId = ParserSTEP.StripString(str, ref pos, len);
			if (!string.IsNullOrEmpty(globalId))
				mGlobalId = globalId;
			// The owner history reference is resolved through dictionary, which maps step ids to
			// entities that have already been read.
			mOwnerHistory = StepText.ReadLink<IfcOwnerHistory>(str, ref pos, len, dictionary);
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// GlobalId is set directly on the JSON object, while Name and Description go through
			// setAttribute.
			obj["GlobalId"] = mGlobalId;
			setAttribute(obj, "Name", mName);
			setAttribute(obj, "Description", mDescription);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["GlobalId"];
			if (token != null)
				GlobalId = token.Value<string>();
			token = obj["Name"];
			if (token != null)
				Name = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Description"];
			if (token != null)
				Description = JsonIFCExtensions.GetValue<string>(token);
		}
	}

	/// <summary>IfcObjectDefinition: IfcRoot's attributes; its inverse relationships (assignments, nesting, declaration, decomposition, associations).</summary>
	[Serializable]
	public abstract partial class IfcObjectDefinition : IfcRoot, IfcDefinitionSelect
	{
		/// <summary>
		/// Inverse sets filled by the relationship objects. Decomposes and Nests are single
		/// references, so this object is recorded as a part of at most one aggregation and at most
		/// one nest.
		/// </summary>
		internal SET<IfcRelAssigns> mHasAssignments = new SET<IfcRelAssigns>();
		internal IfcRelNests mNests = null;
		internal SET<IfcRelNests> mIsNestedBy = new SET<IfcRelNests>();
		internal IfcRelDeclares mHasContext = null;
		internal SET<IfcRelAggregates> mIsDecomposedBy = new SET<IfcRelAggregates>();
		internal IfcRelAggregates mDecomposes = null;
		internal SET<IfcRelAssociates> mHasAssociations = new SET<IfcRelAssociates>();

		public SET<IfcRelAssigns> HasAssignments { get { return mHasAssignments; } }
		public IfcRelNests Nests { get { return mNests; } }
		public SET<IfcRelNests> IsNestedBy { get { return mIsNestedBy; } }
		public IfcRelDeclares HasContext { get { return mHasContext; } }
		public SET<IfcRelAggregates> IsDecomposedBy { get { return mIsDecomposedBy; } }
		public IfcRelAggregates Decomposes { get { return mDecomposes; } }
		public SET<IfcRelAssociates> HasAssociations { get { return mHasAssociations; } }

		protected IfcObjectDefinition() : base() { }
		protected IfcObjectDefinition(DatabaseIfc db) : base(db) { }
		protected IfcObjectDefinition(DatabaseIfc db, IfcObjectDefinition o, DuplicateOptions options) : base(db, o, options)
		{
			// Only material associations are carried over. Each one goes through the
			// MaterialSelect setter, which first removes the existing material, so if the source
			// had several, the last one duplicated is the one the copy keeps.
			foreach (IfcRelAssociates associates in o.mHasAssociations.ToList())
			{
				IfcRelAssociatesMaterial material = associates as IfcRelAssociatesMaterial;
				if (material != null && material.RelatingMaterial != null)
					MaterialSelect = db.Factory.Duplicate(material.RelatingMaterial, options);
			}
			// Duplicates parts and nested objects recursively. The copies are attached through
			// AddAggregated and AddNested, so the copy ends up with one aggregation and one nest
			// relationship, even when the source spread its parts over several.
			if (options != null && options.DuplicateDownstream)
			{
				foreach (IfcObjectDefinition related in o.mIsDecomposedBy.SelectMany(x => x.RelatedObjects).ToList())
					AddAggregated(db.Factory.Duplicate(related, options));
				foreach (IfcObjectDefinition related in o.mIsNestedBy.SelectMany(x => x.RelatedObjects).ToList())
					AddNested(db.Factory.Duplicate(related, options));
			}
		}

		/// <summary>The object this one is a part of (aggregation, else nesting); null for none.</summary>
		public IfcObjectDefinition DecompositionParent()
		{
			// Aggregation is checked before nesting, so if both are set, the aggregating object is
			// returned.
			if (mDecomposes != null)
				return mDecomposes.RelatingObject;
			if (mNests != null)
				return mNests.RelatingObject;
			return null;
		}
		/// <summary>Adds o as a part of this object (one aggregation relationship holds all parts).</summary>
		public bool AddAggregated(IfcObjectDefinition o)
		{
			// A null argument returns false. Adding an object that is already a part also returns
			// false, so adding the same o twice returns true and then false.
			if (o == null)
				return false;
			// Only the first aggregation relationship is reused. When there is none, a new
			// IfcRelAggregates is built with this object and o, and true is returned without
			// checking for duplicates.
			IfcRelAggregates aggregates = mIsDecomposedBy.FirstOrDefault();
			if (aggregates == null)
			{
				new IfcRelAggregates(this, o);
				return true;
			}
			if (aggregates.mRelatedObjects.Contains(o))
				return false;
			aggregates.addRelated(o);
			return true;
		}
		public bool AddNested(IfcObjectDefinition o)
		{
			if (o == null)
				return false;
			// Mirrors AddAggregated for nesting: reuses the first nest relationship, creates one
			// when there is none, and returns false for null or for an object already nested.
			IfcRelNests nests = mIsNestedBy.FirstOrDefault();
			if (nests == null)
			{
				new IfcRelNests(this, o);
				return true;
			}
			if (nests.mRelatedObjects.Contains(o))
				return false;
			nests.addRelated(o);
			return true;
		}
		/// <summary>The material associated with this object (the first material association); setting replaces it.</summary>
		public IfcMaterialSelect MaterialSelect
		{
			get
			{
				// Returns the material of the first material association only. Any further
				// material associations are ignored.
				IfcRelAssociatesMaterial material = mHasAssociations.OfType<IfcRelAssociatesMaterial>().FirstOrDefault();
				return material == null ? null : material.RelatingMaterial;
			}
			set
			{
				// The loop walks a copy of the list, because removeRelated can change the
				// association set while it runs. Setting null just clears the material; setting a
				// value removes every existing material association before associating the new
				// one.
				foreach (IfcRelAssociatesMaterial existing in mHasAssociations.OfType<IfcRelAssociatesMaterial>().ToList())
					existing.removeRelated(this);
				if (value != null)
					value.Associate(this);
			}
		}

		/// <summary>
		/// Adds to the base result by recursing into associated materials, then aggregated parts,
		/// then nested objects. The recursion follows downward links only.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcRelAssociates associates in mHasAssociations)
			{
				IfcRelAssociatesMaterial material = associates as IfcRelAssociatesMaterial;
				if (material != null && material.RelatingMaterial is BaseClassIfc m)
					result.AddRange(m.Extract<T>());
			}
			foreach (IfcObjectDefinition o in mIsDecomposedBy.SelectMany(x => x.RelatedObjects))
				result.AddRange(o.Extract<T>());
			foreach (IfcObjectDefinition o in mIsNestedBy.SelectMany(x => x.RelatedObjects))
				result.AddRange(o.Extract<T>());
			return result;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Detaches this object from its parent relationships, associations and assignments,
			// each through a copied list where a set may change. When children is true, it then
			// disposes the aggregated parts, but not the nested objects.
			if (mDecomposes != null)
				mDecomposes.removeRelated(this);
			if (mNests != null)
				mNests.removeRelated(this);
			foreach (IfcRelAssociates associates in mHasAssociations.ToList())
				associates.removeRelated(this);
			foreach (IfcRelAssigns assigns in mHasAssignments.ToList())
				assigns.removeRelated(this);
			if (children)
			{
				foreach (IfcObjectDefinition o in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).ToList())
					o.Dispose(true);
			}
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcDefinitionSelect: SELECT (IfcObjectDefinition, IfcPropertyDefinition).</summary>
	public interface IfcDefinitionSelect : IBaseClassIfc { }

	/// <summary>IfcObject: IfcRoot's attributes; ObjectType OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcObject : IfcObjectDefinition
	{
		/// <summary>
		/// Holds the occurrence's type label. It starts empty, and the setter maps null to an empty
		/// string.
		/// </summary>
		internal string mObjectType = "";
		public string ObjectType { get { return mObjectType; } set { mObjectType = value ?? ""; } }
		internal SET<IfcRelDefinesByProperties> mIsDefinedBy = new SET<IfcRelDefinesByProperties>();
		/// <summary>
		/// A single reference, because an object is typed by at most one IfcRelDefinesByType.
		/// </summary>
		internal IfcRelDefinesByType mIsTypedBy = null;
		public SET<IfcRelDefinesByProperties> IsDefinedBy { get { return mIsDefinedBy; } }
		public IfcRelDefinesByType IsTypedBy { get { return mIsTypedBy; } }
		/// <summary>The type this object is an occurrence of.</summary>
		public IfcTypeObject RelatingType() { return mIsTypedBy == null ? null : mIsTypedBy.RelatingType; }

		protected IfcObject() : base() { }
		protected IfcObject(DatabaseIfc db) : base(db) { }
		protected IfcObject(DatabaseIfc db, IfcObject o, DuplicateOptions options) : base(db, o, options)
		{
			mObjectType = o.mObjectType;
			// Duplicates each property set definition and relates the copy to this object,
			// skipping relationships that have no definition.
			foreach (IfcPropertySetDefinition definition in o.mIsDefinedBy.Select(x => x.RelatingPropertyDefinition).ToList())
			{
				if (definition != null)
					db.Factory.Duplicate(definition, options).RelateObjectDefinition(this);
			}
			// The type is duplicated and linked through setRelatingType, so the copy joins the
			// duplicated type's shared typing relationship.
			if (o.mIsTypedBy != null && o.mIsTypedBy.RelatingType != null)
				setRelatingType(db.Factory.Duplicate(o.mIsTypedBy.RelatingType, options));
		}

		/// <summary>Makes this an occurrence of type (one typing relationship per type holds all its occurrences).</summary>
		public void setRelatingType(IfcTypeObject type)
		{
			// When already typed by the same type, the method returns at once. Otherwise it
			// detaches this object from the old relationship, and a null type stops there, leaving
			// the object untyped.
			if (mIsTypedBy != null)
			{
				if (mIsTypedBy.RelatingType == type)
					return;
				mIsTypedBy.removeRelated(this);
			}
			if (type == null)
				return;
			// Each type has one typing relationship shared by all its occurrences. For example,
			// object A assigned to type T creates the relationship, and object B assigned to T
			// afterwards is added to that same relationship.
			if (type.mObjectTypeOf == null)
				new IfcRelDefinesByType(this, type);
			else
				type.mObjectTypeOf.addRelated(this);
		}
		/// <summary>The property set of this object (or of its type) named name, null for none.</summary>
		public IfcPropertySetDefinition FindPropertySet(string name)
		{
			// Names are compared ignoring case. The object's own sets are searched before the
			// type's, so an occurrence set hides a type set with the same name.
			foreach (IfcRelDefinesByProperties defines in mIsDefinedBy)
			{
				IfcPropertySetDefinition definition = defines.RelatingPropertyDefinition;
				if (definition != null && string.Compare(definition.Name, name, true) == 0)
					return definition;
			}
			IfcTypeObject type = RelatingType();
			return type == null ? null : type.FindPropertySet(name);
		}
		/// <summary>The property named name in any property set of this object (or of its type), null for none.</summary>
		public IfcProperty FindProperty(string name)
		{
			// Only IfcPropertySet definitions are searched, in relationship order, and the first
			// match wins. The type's sets are searched only when no occurrence set has the
			// property.
			foreach (IfcPropertySet set in mIsDefinedBy.Select(x => x.RelatingPropertyDefinition).OfType<IfcPropertySet>())
			{
				IfcProperty property = set.FindProperty(name);
				if (property != null)
					return property;
			}
			IfcTypeObject type = RelatingType();
			return type == null ? null : type.FindProperty(name);
		}
		/// <summary>
		/// A null definition is ignored. The link is made by the definition through
		/// RelateObjectDefinition, not by this object.
		/// </summary>
		public void AddPropertySet(IfcPropertySetDefinition definition) { if (definition != null) definition.RelateObjectDefinition(this); }

		/// <summary>
		/// ObjectType is appended after the root attributes, and parse reads it in that same
		/// position.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Opt(mObjectType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mObjectType = StepText.ReadString(str, ref pos, len);
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			setAttribute(obj, "ObjectType", mObjectType);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["ObjectType"];
			if (token != null)
				ObjectType = JsonIFCExtensions.GetValue<string>(token);
		}
		/// <summary>
		/// Adds the content of each property set linked by a defining relationship, skipping
		/// relationships that have no definition.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcRelDefinesByProperties defines in mIsDefinedBy)
			{
				if (defines.RelatingPropertyDefinition != null)
					result.AddRange(defines.RelatingPropertyDefinition.Extract<T>());
			}
			return result;
		}
		protected override bool DisposeWorker(bool children)
		{
			// Detaches this object from its property relationships and its typing relationship
			// before IfcObjectDefinition detaches the rest.
			foreach (IfcRelDefinesByProperties defines in mIsDefinedBy.ToList())
				defines.removeRelated(this);
			if (mIsTypedBy != null)
				mIsTypedBy.removeRelated(this);
			return base.DisposeWorker(children);
		}
	}

	/// <summary>IfcContext: IfcRoot's attributes; ObjectType, LongName, Phase OPTIONAL IfcLabel; RepresentationContexts OPTIONAL SET; UnitsInContext OPTIONAL IfcUnitAssignment.
	/// Before IFC4 only IfcProject exists, with the same attributes.</summary>
	[Serializable]
	public abstract partial class IfcContext : IfcObjectDefinition
	{
		internal string mObjectType = "", mLongName = "", mPhase = "";
		internal SET<IfcRepresentationContext> mRepresentationContexts = new SET<IfcRepresentationContext>();
		internal IfcUnitAssignment mUnitsInContext = null;
		/// <summary>
		/// The declaration relationships whose relating context is this object. AddDeclared reuses
		/// the first one.
		/// </summary>
		internal SET<IfcRelDeclares> mDeclares = new SET<IfcRelDeclares>();

		public string ObjectType { get { return mObjectType; } set { mObjectType = value ?? ""; } }
		public string LongName { get { return mLongName; } set { mLongName = value ?? ""; } }
		public string Phase { get { return mPhase; } set { mPhase = value ?? ""; } }
		public SET<IfcRepresentationContext> RepresentationContexts { get { return mRepresentationContexts; } }
		public IfcUnitAssignment UnitsInContext { get { return mUnitsInContext; } set { mUnitsInContext = value; } }
		public SET<IfcRelDeclares> Declares { get { return mDeclares; } }

		protected IfcContext() : base() { }
		protected IfcContext(DatabaseIfc db, IfcContext c, DuplicateOptions options) : base(db, c, options)
		{
			mObjectType = c.mObjectType;
			mLongName = c.mLongName;
			mPhase = c.mPhase;
			// Each representation context and the unit assignment are duplicated into the target
			// database.
			foreach (IfcRepresentationContext context in c.mRepresentationContexts)
				mRepresentationContexts.Add(db.Factory.Duplicate(context, options));
			if (c.mUnitsInContext != null)
				mUnitsInContext = db.Factory.Duplicate(c.mUnitsInContext, options);
			// The first context duplicated into a database that has none becomes that database's
			// context.
			if (db.mContext == null)
				db.mContext = this;
			if (options != null && options.DuplicateDownstream)
			{
				// With downstream duplication, every declared definition is copied and declared
				// here. A definition the factory returns as null is skipped.
				foreach (IfcDefinitionSelect definition in c.mDeclares.SelectMany(x => x.RelatedDefinitions).ToList())
				{
					IfcDefinitionSelect copy = db.Factory.Duplicate(definition, options);
					if (copy != null)
						AddDeclared(copy);
				}
			}
		}
		/// <summary>A context named name in db with the model's geometric representation context and SI units in metres (or db's scale).</summary>
		protected IfcContext(DatabaseIfc db, string name) : base(db)
		{
			Name = name;
			setDefaults(db, IfcUnitAssignment.Length.Metre);
		}
		protected IfcContext(DatabaseIfc db, string name, IfcUnitAssignment.Length length) : base(db)
		{
			Name = name;
			setDefaults(db, length);
		}
		protected IfcContext(string name, IfcUnitAssignment units) : base(units.Database)
		{
			Name = name;
			// The units are set before setDefaults runs, so setDefaults keeps them and does not
			// create a metre-based unit assignment.
			mUnitsInContext = units;
			setDefaults(units.Database, IfcUnitAssignment.Length.Metre);
		}
		private void setDefaults(DatabaseIfc db, IfcUnitAssignment.Length length)
		{
			// A null database leaves the context without defaults.
			if (db == null)
				return;
			// The first context given defaults becomes the database's context.
			if (db.mContext == null)
				db.mContext = this;
			IfcGeometricRepresentationContext context = db.Factory.GeometricRepresentationContext;
			// Adds the factory's geometric representation context once, and only when the factory
			// supplies one.
			if (context != null && !mRepresentationContexts.Contains(context))
				mRepresentationContexts.Add(context);
			if (mUnitsInContext == null)
				mUnitsInContext = new IfcUnitAssignment(db).SetUnits(length);
		}

		/// <summary>The products aggregated under this context, all levels down.</summary>
		public List<IfcProduct> getChildElements()
		{
			// Depth first: each product part comes before its own descendants, which
			// IfcProduct.getChildElements supplies. Parts that are not products are skipped,
			// together with everything below them.
			List<IfcProduct> result = new List<IfcProduct>();
			foreach (IfcProduct product in mIsDecomposedBy.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
			{
				result.Add(product);
				result.AddRange(product.getChildElements());
			}
			return result;
		}
		/// <summary>The types (and other definitions) this context declares.</summary>
		public List<IfcDefinitionSelect> DeclaredTypes() { return mDeclares.SelectMany(x => x.RelatedDefinitions).ToList(); }
		/// <summary>
		/// A null definition is ignored. The first declaration relationship is reused, and
		/// duplicates are only checked when one already exists, because a new relationship is
		/// created with the definition directly.
		/// </summary>
		public void AddDeclared(IfcDefinitionSelect definition)
		{
			if (definition == null)
				return;
			IfcRelDeclares declares = mDeclares.FirstOrDefault();
			if (declares == null)
				new IfcRelDeclares(this, definition);
			else if (!declares.mRelatedDefinitions.Contains(definition))
				declares.addRelated(definition);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The written order is root attributes, ObjectType, LongName, Phase, the
			// representation context links, and the unit assignment link. parse must read them in
			// the same order.
			return base.BuildStringSTEP(release) + "," + StepText.Opt(mObjectType) + "," + StepText.Opt(mLongName) + "," + StepText.Opt(mPhase) + "," +
				StepText.Links(mRepresentationContexts, true) + "," + ParserSTEP.ObjToLinkString(mUnitsInContext);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mObjectType = StepText.ReadString(str, ref pos, len);
			mLongName = StepText.ReadString(str, ref pos, len);
			mPhase = StepText.ReadString(str, ref pos, len);
			mRepresentationContexts.AddRange(StepText.ReadLinks<IfcRepresentationContext>(str, ref pos, len, dictionary));
			mUnitsInContext = StepText.ReadLink<IfcUnitAssignment>(str, ref pos, len, dictionary);
			// The context registers itself as the database's context after its attributes are
			// read, and only if the database has none yet.
			if (mDatabase != null && mDatabase.mContext == null)
				mDatabase.mContext = this;
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			setAttribute(obj, "ObjectType", mObjectType);
			setAttribute(obj, "LongName", mLongName);
			setAttribute(obj, "Phase", mPhase);
			createArray(obj, "RepresentationContexts", mRepresentationContexts, this, options);
			if (mUnitsInContext != null)
				obj["UnitsInContext"] = mUnitsInContext.getJson(this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["ObjectType"];
			if (token != null)
				ObjectType = JsonIFCExtensions.GetValue<string>(token);
			token = obj["LongName"];
			if (token != null)
				LongName = JsonIFCExtensions.GetValue<string>(token);
			token = obj["Phase"];
			if (token != null)
				Phase = JsonIFCExtensions.GetValue<string>(token);
			// Representation contexts are added to the set rather than replacing it, and units are
			// read only when the token is a JSON object.
			mRepresentationContexts.AddRange(mDatabase.extractJArray<IfcRepresentationContext>(obj["RepresentationContexts"] as JArray));
			if (obj["UnitsInContext"] is JObject units)
				UnitsInContext = mDatabase.ParseJsonObject<IfcUnitAssignment>(units);
		}
	}

	/// <summary>IfcProjectLibrary (IFC4): IfcContext's attributes.</summary>
	[Serializable]
	public partial class IfcProjectLibrary : IfcContext
	{
		internal IfcProjectLibrary() : base() { }
		internal IfcProjectLibrary(DatabaseIfc db, IfcProjectLibrary l, DuplicateOptions options) : base(db, l, options) { }
		/// <summary>
		/// The parameterless constructor serves parsing. The public constructors go through
		/// IfcContext, which applies the default representation context and units.
		/// </summary>
		public IfcProjectLibrary(DatabaseIfc db, string name) : base(db, name) { }
		public IfcProjectLibrary(DatabaseIfc db, string name, IfcUnitAssignment.Length length) : base(db, name, length) { }
	}

	/// <summary>IfcTypeObject: IfcRoot's attributes; ApplicableOccurrence OPTIONAL IfcIdentifier; HasPropertySets OPTIONAL SET of IfcPropertySetDefinition.</summary>
	[Serializable]
	public abstract partial class IfcTypeObject : IfcObjectDefinition
	{
		internal string mApplicableOccurrence = "";
		internal SET<IfcPropertySetDefinition> mHasPropertySets = new SET<IfcPropertySetDefinition>();
		/// <summary>
		/// The one typing relationship shared by all occurrences of this type. setRelatingType
		/// creates it on first use.
		/// </summary>
		internal IfcRelDefinesByType mObjectTypeOf = null;
		public string ApplicableOccurrence { get { return mApplicableOccurrence; } set { mApplicableOccurrence = value ?? ""; } }
		public SET<IfcPropertySetDefinition> HasPropertySets { get { return mHasPropertySets; } }
		public IfcRelDefinesByType ObjectTypeOf { get { return mObjectTypeOf; } }
		/// <summary>The occurrences of this type.</summary>
		public IEnumerable<IfcObject> Types { get { return mObjectTypeOf == null ? Enumerable.Empty<IfcObject>() : mObjectTypeOf.RelatedObjects; } }

		protected IfcTypeObject() : base() { }
		protected IfcTypeObject(DatabaseIfc db) : base(db) { }
		protected IfcTypeObject(DatabaseIfc db, IfcTypeObject t, DuplicateOptions options) : base(db, t, options)
		{
			mApplicableOccurrence = t.mApplicableOccurrence;
			// Each property set is duplicated and added through AddPropertySet, so back-links are
			// set on the copies.
			foreach (IfcPropertySetDefinition definition in t.mHasPropertySets)
				AddPropertySet(db.Factory.Duplicate(definition, options));
			// The copy is declared in the target database's context only if the source was
			// declared somewhere and the target has a context.
			if (db.Context != null && t.mHasContext != null)
				db.Context.AddDeclared(this);
		}

		public void AddPropertySet(IfcPropertySetDefinition definition)
		{
			// Ignores null and duplicates. It also records this type in the definition's
			// mDefinesType, which keeps both directions in step; this is unlike
			// IfcObject.AddPropertySet, which goes through a relationship.
			if (definition != null && !mHasPropertySets.Contains(definition))
			{
				mHasPropertySets.Add(definition);
				definition.mDefinesType.Add(this);
			}
		}
		/// <summary>
		/// Returns the first property set whose name matches, ignoring case, or null if none does.
		/// </summary>
		public IfcPropertySetDefinition FindPropertySet(string name) { return mHasPropertySets.FirstOrDefault(x => string.Compare(x.Name, name, true) == 0); }
		public IfcProperty FindProperty(string name)
		{
			foreach (IfcPropertySet set in mHasPropertySets.OfType<IfcPropertySet>())
			{
				IfcProperty property = set.FindProperty(name);
				if (property != null)
					return property;
			}
			return null;
		}

		/// <summary>
		/// ApplicableOccurrence comes first, then the property set links. parse re-adds each link
		/// through AddPropertySet so that the back-links are restored.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Opt(mApplicableOccurrence) + "," + StepText.Links(mHasPropertySets, true); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mApplicableOccurrence = StepText.ReadString(str, ref pos, len);
			foreach (IfcPropertySetDefinition definition in StepText.ReadLinks<IfcPropertySetDefinition>(str, ref pos, len, dictionary))
				AddPropertySet(definition);
		}
		/// <summary>
		/// Adds the content of each of the type's property sets to the base result.
		/// </summary>
		protected override List<T> Extract<T>(Type type)
		{
			List<T> result = base.Extract<T>(type);
			foreach (IfcPropertySetDefinition definition in mHasPropertySets)
				result.AddRange(definition.Extract<T>());
			return result;
		}
	}

	/// <summary>IfcTypeProduct: IfcTypeObject's attributes; RepresentationMaps OPTIONAL LIST of IfcRepresentationMap; Tag OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcTypeProduct : IfcTypeObject
	{
		internal LIST<IfcRepresentationMap> mRepresentationMaps = new LIST<IfcRepresentationMap>();
		internal string mTag = "";
		public LIST<IfcRepresentationMap> RepresentationMaps { get { return mRepresentationMaps; } }
		public string Tag { get { return mTag; } set { mTag = value ?? ""; } }

		protected IfcTypeProduct() : base() { }
		protected IfcTypeProduct(DatabaseIfc db) : base(db) { }
		protected IfcTypeProduct(DatabaseIfc db, IfcTypeProduct t, DuplicateOptions options) : base(db, t, options)
		{
			foreach (IfcRepresentationMap map in t.mRepresentationMaps)
				mRepresentationMaps.Add(db.Factory.Duplicate(map, options));
			mTag = t.mTag;
		}

		/// <summary>
		/// The representation maps are written before Tag, and parse reads them in the same order.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Links(mRepresentationMaps, true) + "," + StepText.Opt(mTag); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mRepresentationMaps.AddRange(StepText.ReadLinks<IfcRepresentationMap>(str, ref pos, len, dictionary));
			mTag = StepText.ReadString(str, ref pos, len);
		}
	}

	/// <summary>IfcElementType: IfcTypeProduct's attributes; ElementType OPTIONAL IfcLabel.</summary>
	[Serializable]
	public abstract partial class IfcElementType : IfcTypeProduct
	{
		internal string mElementType = "";
		public string ElementType { get { return mElementType; } set { mElementType = value ?? ""; } }

		protected IfcElementType() : base() { }
		protected IfcElementType(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copies ElementType after the base constructors have copied the type product fields.
		/// </summary>
		protected IfcElementType(DatabaseIfc db, IfcElementType t, DuplicateOptions options) : base(db, t, options) { mElementType = t.mElementType; }

		/// <summary>
		/// ElementType is appended last, after Tag.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + StepText.Opt(mElementType); }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			mElementType = StepText.ReadString(str, ref pos, len);
		}
	}
}
