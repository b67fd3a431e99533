/*
 * Defines the IFC relationship entities, each linking one relating object to a set or list of
 * related objects, and keeps the inverse references on the objects on both sides in step with
 * those links. Most relating-side setters first remove the relation from the old target's inverse
 * collection and then add it to the new one. Each addRelated ignores null and objects already
 * present, then records the inverse on the related object. The duplicate constructors rebuild a
 * relation in another database through db.Factory.Duplicate. parse reads the fields in STEP
 * attribute order after base.parse has consumed the inherited ones. BuildStringSTEP appends fields
 * to the base text and returns an empty string when required content is missing, and subclasses
 * pass that empty result on so the entity is not written.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcRelationship: IfcRoot's attributes.</summary>
	[Serializable]
	public abstract partial class IfcRelationship : IfcRoot
	{
		protected IfcRelationship() : base() { }
		protected IfcRelationship(DatabaseIfc db) : base(db) { }
		protected IfcRelationship(DatabaseIfc db, IfcRelationship r, DuplicateOptions options) : base(db, r, options) { }
	}

	/// <summary>IfcRelAssigns: RelatedObjects SET of IfcObjectDefinition; RelatedObjectsType OPTIONAL IfcObjectTypeEnum (written unset).</summary>
	[Serializable]
	public abstract partial class IfcRelAssigns : IfcRelationship
	{
		/// <summary>
		/// Kept free of duplicates by addRelated, which checks Contains before adding.
		/// </summary>
		internal SET<IfcObjectDefinition> mRelatedObjects = new SET<IfcObjectDefinition>();
		public SET<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }

		protected IfcRelAssigns() : base() { }
		protected IfcRelAssigns(DatabaseIfc db) : base(db) { }
		protected IfcRelAssigns(DatabaseIfc db, IfcRelAssigns r, DuplicateOptions options) : base(db, r, options) { }

		/// <summary>
		/// Adds o and records this relation in o.mHasAssignments. A null object or one already
		/// present is ignored, so the inverse collection is also never given the same relation
		/// twice through this path.
		/// </summary>
		internal void addRelated(IfcObjectDefinition o)
		{
			if (o == null || mRelatedObjects.Contains(o))
				return;
			mRelatedObjects.Add(o);
			o.mHasAssignments.Add(this);
		}
		/// <summary>
		/// Unlike addRelated, there is no null guard here, so callers must pass a non-null object.
		/// Both the forward link and the inverse entry are removed.
		/// </summary>
		internal void removeRelated(IfcObjectDefinition o)
		{
			mRelatedObjects.Remove(o);
			o.mHasAssignments.Remove(this);
		}
		/// <summary>
		/// With no related objects it returns an empty string, which the subclasses check before
		/// appending their own field, so the whole entity is then left out. The trailing $ writes
		/// RelatedObjectsType as unset.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatedObjects.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + StepText.Links(mRelatedObjects) + ",$";
		}
		/// <summary>
		/// After the related links, StripField skips the RelatedObjectsType field so that pos lands
		/// on the first subclass field. Subclass parse methods rely on this order.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			foreach (IfcObjectDefinition o in StepText.ReadLinks<IfcObjectDefinition>(str, ref pos, len, dictionary))
				addRelated(o);
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcRelAssignsToGroup: IfcRelAssigns' attributes; RelatingGroup IfcGroup.</summary>
	[Serializable]
	public partial class IfcRelAssignsToGroup : IfcRelAssigns
	{
		internal IfcGroup mRelatingGroup = null;
		/// <summary>
		/// Removes this relation from the old group's mIsGroupedBy before switching, so a group
		/// never keeps a relation that no longer points to it. Assigning null only detaches.
		/// </summary>
		public IfcGroup RelatingGroup
		{
			get { return mRelatingGroup; }
			set
			{
				if (mRelatingGroup != null)
					mRelatingGroup.mIsGroupedBy.Remove(this);
				mRelatingGroup = value;
				if (value != null && !value.mIsGroupedBy.Contains(this))
					value.mIsGroupedBy.Add(this);
			}
		}
		internal IfcRelAssignsToGroup() : base() { }
		/// <summary>
		/// The base constructor copies the inherited fields. The group and each related object are
		/// then duplicated into db, and addRelated rebuilds the inverse links on the copies in the
		/// target database.
		/// </summary>
		internal IfcRelAssignsToGroup(DatabaseIfc db, IfcRelAssignsToGroup r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingGroup = db.Factory.Duplicate(r.mRelatingGroup, options);
			foreach (IfcObjectDefinition o in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(o, options));
		}
		/// <summary>
		/// The group's database is used as the owner, so group must not be null.
		/// </summary>
		public IfcRelAssignsToGroup(IfcGroup group) : base(group.Database) { RelatingGroup = group; }
		public IfcRelAssignsToGroup(IEnumerable<IfcObjectDefinition> related, IfcGroup group) : this(group)
		{
			foreach (IfcObjectDefinition o in related)
				addRelated(o);
		}
		/// <summary>
		/// An empty base string means there are no related objects, so nothing is written.
		/// Otherwise the group link is appended last, after the unset RelatedObjectsType.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return string.IsNullOrEmpty(str) ? "" : str + "," + ParserSTEP.ObjToLinkString(mRelatingGroup);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The group is the field that follows the RelatedObjectsType that base.parse already
			// skipped.
			RelatingGroup = StepText.ReadLink<IfcGroup>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcRelAssignsToProduct: IfcRelAssigns' attributes; RelatingProduct IfcProductSelect (IfcProduct or IfcTypeProduct).</summary>
	[Serializable]
	public partial class IfcRelAssignsToProduct : IfcRelAssigns
	{
		internal IfcObjectDefinition mRelatingProduct = null;
		/// <summary>
		/// An inverse entry in mReferencedBy is kept only when the product is an IfcProduct. Any
		/// other IfcObjectDefinition, such as a type product, is stored without one.
		/// </summary>
		public IfcObjectDefinition RelatingProduct
		{
			get { return mRelatingProduct; }
			set
			{
				if (mRelatingProduct is IfcProduct old)
					old.mReferencedBy.Remove(this);
				mRelatingProduct = value;
				if (value is IfcProduct product && !product.mReferencedBy.Contains(this))
					product.mReferencedBy.Add(this);
			}
		}
		/// <summary>The relating product when it is an element (the physical element of an analysis member).</summary>
		public IfcElement RelatingElement { get { return mRelatingProduct as IfcElement; } }

		internal IfcRelAssignsToProduct() : base() { }
		/// <summary>
		/// Both the relating product and the related objects are duplicated into db. Setting the
		/// property and calling addRelated restore their inverse references there.
		/// </summary>
		internal IfcRelAssignsToProduct(DatabaseIfc db, IfcRelAssignsToProduct r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingProduct = db.Factory.Duplicate(r.mRelatingProduct, options);
			foreach (IfcObjectDefinition o in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(o, options));
		}
		/// <summary>
		/// If related is null, addRelated ignores it and the set stays empty, so BuildStringSTEP
		/// writes nothing for this relation.
		/// </summary>
		public IfcRelAssignsToProduct(IfcObjectDefinition related, IfcProduct product) : base(product.Database)
		{
			RelatingProduct = product;
			addRelated(related);
		}
		/// <summary>
		/// This is only written when the base found related objects. The product link follows the
		/// unset RelatedObjectsType field.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			return string.IsNullOrEmpty(str) ? "" : str + "," + ParserSTEP.ObjToLinkString(mRelatingProduct);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			// The link is read as IfcObjectDefinition rather than IfcProduct, so a type product in
			// the file still resolves.
			RelatingProduct = StepText.ReadLink<IfcObjectDefinition>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcRelDecomposes: IfcRelationship's attributes (its subtypes hold the relating and related objects).</summary>
	[Serializable]
	public abstract partial class IfcRelDecomposes : IfcRelationship
	{
		protected IfcRelDecomposes() : base() { }
		protected IfcRelDecomposes(DatabaseIfc db) : base(db) { }
		protected IfcRelDecomposes(DatabaseIfc db, IfcRelDecomposes r, DuplicateOptions options) : base(db, r, options) { }
	}

	/// <summary>IfcRelAggregates: IfcRelationship's attributes; RelatingObject IfcObjectDefinition; RelatedObjects SET of IfcObjectDefinition.</summary>
	[Serializable]
	public partial class IfcRelAggregates : IfcRelDecomposes
	{
		internal IfcObjectDefinition mRelatingObject = null;
		/// <summary>
		/// A SET, unlike the LIST in IfcRelNests, so the order of related objects is not
		/// significant here.
		/// </summary>
		internal SET<IfcObjectDefinition> mRelatedObjects = new SET<IfcObjectDefinition>();
		/// <summary>
		/// Maintains mIsDecomposedBy on the relating object, detaching from the old one first. The
		/// Contains check prevents a second entry.
		/// </summary>
		public IfcObjectDefinition RelatingObject
		{
			get { return mRelatingObject; }
			set
			{
				if (mRelatingObject != null)
					mRelatingObject.mIsDecomposedBy.Remove(this);
				mRelatingObject = value;
				if (value != null && !value.mIsDecomposedBy.Contains(this))
					value.mIsDecomposedBy.Add(this);
			}
		}
		public SET<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }

		internal IfcRelAggregates() : base() { }
		internal IfcRelAggregates(DatabaseIfc db, IfcRelAggregates r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingObject = db.Factory.Duplicate(r.mRelatingObject, options);
			foreach (IfcObjectDefinition o in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(o, options));
		}
		/// <summary>
		/// relating must not be null, because its Database is read.
		/// </summary>
		public IfcRelAggregates(IfcObjectDefinition relating) : base(relating.Database) { RelatingObject = relating; }
		public IfcRelAggregates(IfcObjectDefinition relating, IfcObjectDefinition related) : this(relating) { addRelated(related); }
		public IfcRelAggregates(IfcObjectDefinition relating, IEnumerable<IfcObjectDefinition> related) : this(relating)
		{
			foreach (IfcObjectDefinition o in related)
				addRelated(o);
		}

		/// <summary>
		/// An object belongs to at most one aggregate. If o already decomposes another aggregate,
		/// it is removed from that aggregate's set first. For example, with o in aggregate A,
		/// B.addRelated(o) removes o from A, adds it to B and sets o.mDecomposes to B, which can
		/// leave A empty so that A is no longer written.
		/// </summary>
		internal void addRelated(IfcObjectDefinition o)
		{
			if (o == null || mRelatedObjects.Contains(o))
				return;
			if (o.mDecomposes != null && o.mDecomposes != this)
				o.mDecomposes.mRelatedObjects.Remove(o);
			mRelatedObjects.Add(o);
			o.mDecomposes = this;
		}
		/// <summary>
		/// mDecomposes is cleared only when it still points here, so removing from a stale
		/// aggregate cannot unlink o from its current one.
		/// </summary>
		internal void removeRelated(IfcObjectDefinition o)
		{
			mRelatedObjects.Remove(o);
			if (o.mDecomposes == this)
				o.mDecomposes = null;
		}
		/// <summary>
		/// Both the relating object and at least one related object are required. Here the relating
		/// link comes before the related links.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingObject == null || mRelatedObjects.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingObject) + "," + StepText.Links(mRelatedObjects);
		}
		/// <summary>
		/// Fields are read relating first, then related, matching the order BuildStringSTEP writes.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			RelatingObject = StepText.ReadLink<IfcObjectDefinition>(str, ref pos, len, dictionary);
			foreach (IfcObjectDefinition o in StepText.ReadLinks<IfcObjectDefinition>(str, ref pos, len, dictionary))
				addRelated(o);
		}
	}

	/// <summary>IfcRelNests: IfcRelationship's attributes; RelatingObject IfcObjectDefinition; RelatedObjects LIST of IfcObjectDefinition.</summary>
	[Serializable]
	public partial class IfcRelNests : IfcRelDecomposes
	{
		internal IfcObjectDefinition mRelatingObject = null;
		/// <summary>
		/// A LIST keeps the insertion order of the nested objects, and that order is written out as
		/// it stands.
		/// </summary>
		internal LIST<IfcObjectDefinition> mRelatedObjects = new LIST<IfcObjectDefinition>();
		/// <summary>
		/// Keeps mIsNestedBy on the relating object in step, detaching from the previous relating
		/// object first.
		/// </summary>
		public IfcObjectDefinition RelatingObject
		{
			get { return mRelatingObject; }
			set
			{
				if (mRelatingObject != null)
					mRelatingObject.mIsNestedBy.Remove(this);
				mRelatingObject = value;
				if (value != null && !value.mIsNestedBy.Contains(this))
					value.mIsNestedBy.Add(this);
			}
		}
		public LIST<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }

		internal IfcRelNests() : base() { }
		/// <summary>
		/// The related objects are duplicated in list order, so the copy keeps the same nesting
		/// order.
		/// </summary>
		internal IfcRelNests(DatabaseIfc db, IfcRelNests r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingObject = db.Factory.Duplicate(r.mRelatingObject, options);
			foreach (IfcObjectDefinition o in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(o, options));
		}
		public IfcRelNests(IfcObjectDefinition relating, IfcObjectDefinition related) : base(relating.Database)
		{
			RelatingObject = relating;
			addRelated(related);
		}
		public IfcRelNests(IfcObjectDefinition relating, IEnumerable<IfcObjectDefinition> related) : base(relating.Database)
		{
			RelatingObject = relating;
			foreach (IfcObjectDefinition o in related)
				addRelated(o);
		}
		/// <summary>
		/// o.mNests is overwritten to point here. Unlike IfcRelAggregates, any earlier nest's list
		/// is left unchanged.
		/// </summary>
		internal void addRelated(IfcObjectDefinition o)
		{
			if (o == null || mRelatedObjects.Contains(o))
				return;
			mRelatedObjects.Add(o);
			o.mNests = this;
		}
		/// <summary>
		/// mNests is cleared only if it still refers to this nest.
		/// </summary>
		internal void removeRelated(IfcObjectDefinition o)
		{
			mRelatedObjects.Remove(o);
			if (o.mNests == this)
				o.mNests = null;
		}
		/// <summary>
		/// Nothing is written without a relating object and at least one nested object.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatingObject == null || mRelatedObjects.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingObject) + "," + StepText.Links(mRelatedObjects);
		}
		/// <summary>
		/// Nested objects are appended in file order, which gives the LIST its order.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			RelatingObject = StepText.ReadLink<IfcObjectDefinition>(str, ref pos, len, dictionary);
			foreach (IfcObjectDefinition o in StepText.ReadLinks<IfcObjectDefinition>(str, ref pos, len, dictionary))
				addRelated(o);
		}
	}

	/// <summary>IfcRelDeclares (IFC4): IfcRelationship's attributes; RelatingContext IfcContext; RelatedDefinitions SET of IfcDefinitionSelect.
	/// Not written before IFC4.</summary>
	[Serializable]
	public partial class IfcRelDeclares : IfcRelationship
	{
		internal IfcContext mRelatingContext = null;
		/// <summary>
		/// Holds IfcDefinitionSelect values, so both object definitions and property definitions
		/// can be declared in the context.
		/// </summary>
		internal SET<IfcDefinitionSelect> mRelatedDefinitions = new SET<IfcDefinitionSelect>();
		/// <summary>
		/// Keeps mDeclares on the context in step, removing this relation from the previous context
		/// first.
		/// </summary>
		public IfcContext RelatingContext
		{
			get { return mRelatingContext; }
			set
			{
				if (mRelatingContext != null)
					mRelatingContext.mDeclares.Remove(this);
				mRelatingContext = value;
				if (value != null && !value.mDeclares.Contains(this))
					value.mDeclares.Add(this);
			}
		}
		public SET<IfcDefinitionSelect> RelatedDefinitions { get { return mRelatedDefinitions; } }

		internal IfcRelDeclares() : base() { }
		internal IfcRelDeclares(DatabaseIfc db, IfcRelDeclares r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingContext = db.Factory.Duplicate(r.mRelatingContext, options);
			foreach (IfcDefinitionSelect d in r.mRelatedDefinitions)
				addRelated(db.Factory.Duplicate(d, options));
		}
		/// <summary>
		/// context must not be null, since its Database is used.
		/// </summary>
		public IfcRelDeclares(IfcContext context, IfcDefinitionSelect definition) : base(context.Database)
		{
			RelatingContext = context;
			addRelated(definition);
		}
		public IfcRelDeclares(IfcContext context, IEnumerable<IfcDefinitionSelect> definitions) : base(context.Database)
		{
			RelatingContext = context;
			foreach (IfcDefinitionSelect d in definitions)
				addRelated(d);
		}
		/// <summary>
		/// Sets mHasContext on object definitions and property definitions. Any other
		/// IfcDefinitionSelect kind is only stored in the set. A later declaration overwrites
		/// mHasContext without removing the definition from the earlier relation's set.
		/// </summary>
		internal void addRelated(IfcDefinitionSelect definition)
		{
			if (definition == null || mRelatedDefinitions.Contains(definition))
				return;
			mRelatedDefinitions.Add(definition);
			if (definition is IfcObjectDefinition o)
				o.mHasContext = this;
			else if (definition is IfcPropertyDefinition p)
				p.mHasContext = this;
		}
		/// <summary>
		/// For any release before IFC4 the empty string is returned, so the relation is not written
		/// to older files. An empty context or an empty definition set is also not written.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4 || mRelatingContext == null || mRelatedDefinitions.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + ParserSTEP.ObjToLinkString(mRelatingContext) + "," + StepText.Links(mRelatedDefinitions);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			RelatingContext = StepText.ReadLink<IfcContext>(str, ref pos, len, dictionary);
			// Definitions are read as IfcDefinitionSelect, so both kinds resolve and addRelated
			// sets their context.
			foreach (IfcDefinitionSelect d in StepText.ReadLinks<IfcDefinitionSelect>(str, ref pos, len, dictionary))
				addRelated(d);
		}
	}

	/// <summary>IfcRelAssociates: IfcRelationship's attributes; RelatedObjects SET of IfcDefinitionSelect.</summary>
	[Serializable]
	public abstract partial class IfcRelAssociates : IfcRelationship
	{
		/// <summary>
		/// Related objects can be object definitions or property definitions. Each kind keeps its
		/// own mHasAssociations inverse.
		/// </summary>
		internal SET<IfcDefinitionSelect> mRelatedObjects = new SET<IfcDefinitionSelect>();
		public SET<IfcDefinitionSelect> RelatedObjects { get { return mRelatedObjects; } }

		protected IfcRelAssociates() : base() { }
		protected IfcRelAssociates(DatabaseIfc db) : base(db) { }
		protected IfcRelAssociates(DatabaseIfc db, IfcRelAssociates r, DuplicateOptions options) : base(db, r, options) { }

		/// <summary>
		/// Only the IfcObjectDefinition and IfcPropertyDefinition kinds get an inverse entry, each
		/// guarded by Contains. A definition of another kind is only stored in the set.
		/// </summary>
		internal void addRelated(IfcDefinitionSelect definition)
		{
			if (definition == null || mRelatedObjects.Contains(definition))
				return;
			mRelatedObjects.Add(definition);
			if (definition is IfcObjectDefinition o && !o.mHasAssociations.Contains(this))
				o.mHasAssociations.Add(this);
			else if (definition is IfcPropertyDefinition p && !p.mHasAssociations.Contains(this))
				p.mHasAssociations.Add(this);
		}
		/// <summary>
		/// Removes the inverse from whichever of the two kinds the definition is. The null guard of
		/// addRelated is not repeated here.
		/// </summary>
		internal void removeRelated(IfcDefinitionSelect definition)
		{
			mRelatedObjects.Remove(definition);
			if (definition is IfcObjectDefinition o)
				o.mHasAssociations.Remove(this);
			else if (definition is IfcPropertyDefinition p)
				p.mHasAssociations.Remove(this);
		}
		/// <summary>
		/// An empty set gives an empty string, which the subclasses pass on so the whole
		/// association is dropped.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatedObjects.Count == 0)
				return "";
			return base.BuildStringSTEP(release) + "," + StepText.Links(mRelatedObjects);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			foreach (IfcDefinitionSelect d in StepText.ReadLinks<IfcDefinitionSelect>(str, ref pos, len, dictionary))
				addRelated(d);
		}
	}

	/// <summary>IfcRelAssociatesMaterial: IfcRelAssociates' attributes; RelatingMaterial IfcMaterialSelect.</summary>
	[Serializable]
	public partial class IfcRelAssociatesMaterial : IfcRelAssociates
	{
		internal IfcMaterialSelect mRelatingMaterial = null;
		/// <summary>
		/// The inverse mAssociatedTo is maintained for IfcMaterialDefinition and
		/// IfcMaterialUsageDefinition values. Other material selects are stored without an inverse.
		/// </summary>
		public IfcMaterialSelect RelatingMaterial
		{
			get { return mRelatingMaterial; }
			set
			{
				if (mRelatingMaterial is IfcMaterialDefinition old)
					old.mAssociatedTo.Remove(this);
				else if (mRelatingMaterial is IfcMaterialUsageDefinition oldUsage)
					oldUsage.mAssociatedTo.Remove(this);
				mRelatingMaterial = value;
				if (value is IfcMaterialDefinition definition && !definition.mAssociatedTo.Contains(this))
					definition.mAssociatedTo.Add(this);
				else if (value is IfcMaterialUsageDefinition usage && !usage.mAssociatedTo.Contains(this))
					usage.mAssociatedTo.Add(this);
			}
		}

		internal IfcRelAssociatesMaterial() : base() { }
		/// <summary>
		/// The material and each related definition are duplicated into db, and their inverses are
		/// rebuilt through the setter and addRelated.
		/// </summary>
		internal IfcRelAssociatesMaterial(DatabaseIfc db, IfcRelAssociatesMaterial r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingMaterial = db.Factory.Duplicate(r.mRelatingMaterial, options);
			foreach (IfcDefinitionSelect d in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(d, options));
		}
		public IfcRelAssociatesMaterial(IfcMaterialSelect material) : base(material.Database) { RelatingMaterial = material; }
		public IfcRelAssociatesMaterial(IfcMaterialSelect material, IfcDefinitionSelect related) : this(material) { addRelated(related); }

		/// <summary>
		/// Only the written link is substituted, and mRelatingMaterial itself is unchanged. For a
		/// profile set usage, the usage's ForProfileSet is taken, then its PrimaryMaterialProfile,
		/// then that profile's Material. A bare IfcMaterialProfile goes straight to its Material.
		/// If any step yields null, the association is not written.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			IfcMaterialSelect material = mRelatingMaterial;
			if (release < ReleaseVersion.IFC4 && (material is IfcMaterialProfileSetUsage || material is IfcMaterialProfileSet || material is IfcMaterialProfile))
			{
				// Material profiles came with IFC4: before it the elements are associated with the profile's material.
				IfcMaterialProfileSet set = material is IfcMaterialProfileSetUsage usage ? usage.ForProfileSet : material as IfcMaterialProfileSet;
				IfcMaterialProfile profile = set == null ? material as IfcMaterialProfile : set.PrimaryMaterialProfile();
				material = profile == null ? null : profile.Material;
			}
			if (string.IsNullOrEmpty(str) || material == null)
				return "";
			return str + "," + ParserSTEP.ObjToLinkString(material);
		}
		/// <summary>
		/// The material follows the related objects read by base.parse.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			RelatingMaterial = StepText.ReadLink<IfcMaterialSelect>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcRelAssociatesProfileProperties (IFC2x3 only): IfcRelAssociates' attributes; RelatingProfileProperties IfcProfileProperties;
	/// ProfileSectionLocation OPTIONAL IfcShapeAspect; ProfileOrientation OPTIONAL IfcOrientationSelect (both written unset).</summary>
	[Serializable]
	public partial class IfcRelAssociatesProfileProperties : IfcRelAssociates
	{
		internal IfcProfileProperties mRelatingProfileProperties = null;
		/// <summary>
		/// Sets mAssociates on the new properties, but the previous properties keep their
		/// mAssociates. Null only clears this side.
		/// </summary>
		public IfcProfileProperties RelatingProfileProperties { get { return mRelatingProfileProperties; } set { mRelatingProfileProperties = value; if (value != null) value.mAssociates = this; } }

		internal IfcRelAssociatesProfileProperties() : base() { }
		/// <summary>
		/// The profile properties and related definitions are duplicated into db, as in the other
		/// association types.
		/// </summary>
		internal IfcRelAssociatesProfileProperties(DatabaseIfc db, IfcRelAssociatesProfileProperties r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingProfileProperties = db.Factory.Duplicate(r.mRelatingProfileProperties, options);
			foreach (IfcDefinitionSelect d in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(d, options));
		}
		public IfcRelAssociatesProfileProperties(IfcProfileProperties properties) : base(properties.Database) { RelatingProfileProperties = properties; }

		/// <summary>
		/// Written only for IFC2x3 and earlier. For later releases, or without profile properties,
		/// the empty string drops the entity. Both optional trailing attributes are written as $.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release > ReleaseVersion.IFC2x3 || mRelatingProfileProperties == null)
				return "";
			string str = base.BuildStringSTEP(release);
			return string.IsNullOrEmpty(str) ? "" : str + "," + ParserSTEP.ObjToLinkString(mRelatingProfileProperties) + ",$,$";
		}
		/// <summary>
		/// The two StripField calls skip ProfileSectionLocation and ProfileOrientation, which are
		/// not kept.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			RelatingProfileProperties = StepText.ReadLink<IfcProfileProperties>(str, ref pos, len, dictionary);
			ParserSTEP.StripField(str, ref pos, len);
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcRelDefinesByProperties: IfcRelationship's attributes; RelatedObjects SET of IfcObjectDefinition; RelatingPropertyDefinition IfcPropertySetDefinition.</summary>
	[Serializable]
	public partial class IfcRelDefinesByProperties : IfcRelationship
	{
		internal SET<IfcObjectDefinition> mRelatedObjects = new SET<IfcObjectDefinition>();
		/// <summary>
		/// The property set shared by every object in mRelatedObjects.
		/// </summary>
		internal IfcPropertySetDefinition mRelatingPropertyDefinition = null;
		public SET<IfcObjectDefinition> RelatedObjects { get { return mRelatedObjects; } }
		/// <summary>
		/// Keeps mDefinesOccurrence on the property set in step, detaching from the previous set
		/// first.
		/// </summary>
		public IfcPropertySetDefinition RelatingPropertyDefinition
		{
			get { return mRelatingPropertyDefinition; }
			set
			{
				if (mRelatingPropertyDefinition != null)
					mRelatingPropertyDefinition.mDefinesOccurrence.Remove(this);
				mRelatingPropertyDefinition = value;
				if (value != null && !value.mDefinesOccurrence.Contains(this))
					value.mDefinesOccurrence.Add(this);
			}
		}

		internal IfcRelDefinesByProperties() : base() { }
		internal IfcRelDefinesByProperties(DatabaseIfc db, IfcRelDefinesByProperties r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingPropertyDefinition = db.Factory.Duplicate(r.mRelatingPropertyDefinition, options);
			foreach (IfcObjectDefinition o in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(o, options));
		}
		/// <summary>
		/// definition must not be null, since its Database is used.
		/// </summary>
		public IfcRelDefinesByProperties(IfcPropertySetDefinition definition) : base(definition.Database) { RelatingPropertyDefinition = definition; }
		public IfcRelDefinesByProperties(IfcObjectDefinition related, IfcPropertySetDefinition definition) : this(definition) { addRelated(related); }

		/// <summary>
		/// Only an IfcObject gets the mIsDefinedBy inverse. Other object definitions, such as type
		/// objects, are held only in the set.
		/// </summary>
		internal void addRelated(IfcObjectDefinition o)
		{
			if (o == null || mRelatedObjects.Contains(o))
				return;
			mRelatedObjects.Add(o);
			if (o is IfcObject obj && !obj.mIsDefinedBy.Contains(this))
				obj.mIsDefinedBy.Add(this);
		}
		/// <summary>
		/// The inverse is removed only for IfcObject, matching the way addRelated adds it.
		/// </summary>
		internal void removeRelated(IfcObjectDefinition o)
		{
			mRelatedObjects.Remove(o);
			if (o is IfcObject obj)
				obj.mIsDefinedBy.Remove(this);
		}
		/// <summary>
		/// Requires at least one object and a property set. The related objects are written before
		/// the property set, the reverse of IfcRelAggregates.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatedObjects.Count == 0 || mRelatingPropertyDefinition == null)
				return "";
			return base.BuildStringSTEP(release) + "," + StepText.Links(mRelatedObjects) + "," + ParserSTEP.ObjToLinkString(mRelatingPropertyDefinition);
		}
		/// <summary>
		/// The related links come first, then the property set, matching BuildStringSTEP.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			foreach (IfcObjectDefinition o in StepText.ReadLinks<IfcObjectDefinition>(str, ref pos, len, dictionary))
				addRelated(o);
			RelatingPropertyDefinition = StepText.ReadLink<IfcPropertySetDefinition>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcRelDefinesByType: IfcRelationship's attributes; RelatedObjects SET of IfcObject; RelatingType IfcTypeObject.</summary>
	[Serializable]
	public partial class IfcRelDefinesByType : IfcRelationship
	{
		internal SET<IfcObject> mRelatedObjects = new SET<IfcObject>();
		internal IfcTypeObject mRelatingType = null;
		public SET<IfcObject> RelatedObjects { get { return mRelatedObjects; } }
		/// <summary>
		/// The type's mObjectTypeOf is a single reference. It is cleared on the old type only if it
		/// still points here, and it is overwritten on the new type, so a type reflects the most
		/// recent relation assigned to it.
		/// </summary>
		public IfcTypeObject RelatingType
		{
			get { return mRelatingType; }
			set
			{
				if (mRelatingType != null && mRelatingType.mObjectTypeOf == this)
					mRelatingType.mObjectTypeOf = null;
				mRelatingType = value;
				if (value != null)
					value.mObjectTypeOf = this;
			}
		}

		internal IfcRelDefinesByType() : base() { }
		/// <summary>
		/// The type and each typed object are duplicated into db. addRelated then moves each copy
		/// under this relation in the target database.
		/// </summary>
		internal IfcRelDefinesByType(DatabaseIfc db, IfcRelDefinesByType r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingType = db.Factory.Duplicate(r.mRelatingType, options);
			foreach (IfcObject o in r.mRelatedObjects)
				addRelated(db.Factory.Duplicate(o, options));
		}
		/// <summary>
		/// type must not be null, because its Database is read.
		/// </summary>
		public IfcRelDefinesByType(IfcObject related, IfcTypeObject type) : base(type.Database)
		{
			RelatingType = type;
			addRelated(related);
		}
		/// <summary>
		/// An object is typed by at most one relation. If o is already typed elsewhere, it is
		/// removed from that relation's set before mIsTypedBy is pointed here, so the old relation
		/// may end up empty and not be written.
		/// </summary>
		internal void addRelated(IfcObject o)
		{
			if (o == null || mRelatedObjects.Contains(o))
				return;
			if (o.mIsTypedBy != null && o.mIsTypedBy != this)
				o.mIsTypedBy.mRelatedObjects.Remove(o);
			mRelatedObjects.Add(o);
			o.mIsTypedBy = this;
		}
		/// <summary>
		/// mIsTypedBy is cleared only when it refers to this relation.
		/// </summary>
		internal void removeRelated(IfcObject o)
		{
			mRelatedObjects.Remove(o);
			if (o.mIsTypedBy == this)
				o.mIsTypedBy = null;
		}
		/// <summary>
		/// Nothing is written without a type and at least one object. The objects come before the
		/// type.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatedObjects.Count == 0 || mRelatingType == null)
				return "";
			return base.BuildStringSTEP(release) + "," + StepText.Links(mRelatedObjects) + "," + ParserSTEP.ObjToLinkString(mRelatingType);
		}
		/// <summary>
		/// Reading the objects through addRelated detaches them from any earlier typing relation
		/// found in the file.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			foreach (IfcObject o in StepText.ReadLinks<IfcObject>(str, ref pos, len, dictionary))
				addRelated(o);
			RelatingType = StepText.ReadLink<IfcTypeObject>(str, ref pos, len, dictionary);
		}
	}

	/// <summary>IfcRelConnects: IfcRelationship's attributes.</summary>
	[Serializable]
	public abstract partial class IfcRelConnects : IfcRelationship
	{
		protected IfcRelConnects() : base() { }
		protected IfcRelConnects(DatabaseIfc db) : base(db) { }
		protected IfcRelConnects(DatabaseIfc db, IfcRelConnects r, DuplicateOptions options) : base(db, r, options) { }
	}

	/// <summary>IfcRelContainedInSpatialStructure: IfcRelationship's attributes; RelatedElements SET of IfcProduct; RelatingStructure IfcSpatialElement.</summary>
	[Serializable]
	public partial class IfcRelContainedInSpatialStructure : IfcRelConnects
	{
		/// <summary>
		/// Products contained in the structure. A SET, so duplicates are rejected by addRelated.
		/// </summary>
		internal SET<IfcProduct> mRelatedElements = new SET<IfcProduct>();
		internal IfcSpatialElement mRelatingStructure = null;
		public SET<IfcProduct> RelatedElements { get { return mRelatedElements; } }
		/// <summary>
		/// Keeps mContainsElements on the spatial element in step, detaching from the previous
		/// element first.
		/// </summary>
		public IfcSpatialElement RelatingStructure
		{
			get { return mRelatingStructure; }
			set
			{
				if (mRelatingStructure != null)
					mRelatingStructure.mContainsElements.Remove(this);
				mRelatingStructure = value;
				if (value != null && !value.mContainsElements.Contains(this))
					value.mContainsElements.Add(this);
			}
		}

		internal IfcRelContainedInSpatialStructure() : base() { }
		/// <summary>
		/// The structure and each contained product are duplicated into db, and their inverse
		/// collections are rebuilt on the copies.
		/// </summary>
		internal IfcRelContainedInSpatialStructure(DatabaseIfc db, IfcRelContainedInSpatialStructure r, DuplicateOptions options) : base(db, r, options)
		{
			RelatingStructure = db.Factory.Duplicate(r.mRelatingStructure, options);
			foreach (IfcProduct p in r.mRelatedElements)
				addRelated(db.Factory.Duplicate(p, options));
		}
		/// <summary>
		/// structure must not be null, since its Database is read.
		/// </summary>
		public IfcRelContainedInSpatialStructure(IfcSpatialElement structure) : base(structure.Database) { RelatingStructure = structure; }
		/// <summary>
		/// mContainedInStructure on the product is a collection. Unlike aggregation or typing, an
		/// earlier containment relation is not cleared, so a product can appear in more than one.
		/// </summary>
		internal void addRelated(IfcProduct product)
		{
			if (product == null || mRelatedElements.Contains(product))
				return;
			mRelatedElements.Add(product);
			if (!product.mContainedInStructure.Contains(this))
				product.mContainedInStructure.Add(this);
		}
		/// <summary>
		/// No null check is made, so callers pass a non-null product. Both sides of the link are
		/// removed.
		/// </summary>
		internal void removeRelated(IfcProduct product)
		{
			mRelatedElements.Remove(product);
			product.mContainedInStructure.Remove(this);
		}
		/// <summary>
		/// Requires at least one product and a structure. The product links are written before the
		/// structure link.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (mRelatedElements.Count == 0 || mRelatingStructure == null)
				return "";
			return base.BuildStringSTEP(release) + "," + StepText.Links(mRelatedElements) + "," + ParserSTEP.ObjToLinkString(mRelatingStructure);
		}
		/// <summary>
		/// The products are read before the structure, matching the written order.
		/// </summary>
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref pos, release, len, dictionary);
			foreach (IfcProduct p in StepText.ReadLinks<IfcProduct>(str, ref pos, len, dictionary))
				addRelated(p);
			RelatingStructure = StepText.ReadLink<IfcSpatialElement>(str, ref pos, len, dictionary);
		}
	}
}
