using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;
using ZenviNia.Structure;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcProfileProperties : IfcExtendedProperties
	{
		private IfcProfileDef mProfileDefinition = null;

		internal IfcRelAssociatesProfileProperties mAssociates = null;

		public override string StepClassName
		{
			get
			{
				DatabaseIfc db = Database;
				// With no database, or IFC4 and later, the entity is written under its own name.
				// Earlier releases use the base class name.
				if(db == null || Database.Release >= ReleaseVersion.IFC4)
					return "IFCPROFILEPROPERTIES";
				return base.StepClassName;
			}
		}

		/// <summary>Profile this property set is for</summary>
		/// <value>IfcProfile</value>
		public IfcProfileDef ProfileDefinition { 
			get { return mProfileDefinition; } 
			set { 
				// Keeps the profile's mHasProperties list in step with this link. This set is
				// removed from the old profile's list before it is added to the new one, so a
				// profile never lists a set that points elsewhere. Assigning null only detaches.
				if(mProfileDefinition != null)
					mProfileDefinition.mHasProperties.Remove(this);
				mProfileDefinition = value;
				if(mProfileDefinition != null)
					value.mHasProperties.Add(this);
			} 
		}
		internal IfcProfileProperties() : base() { }
		internal IfcProfileProperties(DatabaseIfc db, IfcProfileProperties p, DuplicateOptions options) : base(db, p, options) { ProfileDefinition = db.Factory.Duplicate<IfcProfileDef>(p.ProfileDefinition); }
		/// <summary>Constructor</summary>
		/// <param name="profile">Profile this property set is for</param>
		public IfcProfileProperties(IfcProfileDef profile) : base(profile.Database)
		{
			ProfileDefinition = profile;
			// Before IFC4 the profile link is also carried by an IfcRelAssociatesProfileProperties
			// relation named after the profile. From IFC4 on, none is created.
			if(Database != null && Database.mRelease < ReleaseVersion.IFC4)
				mAssociates = new IfcRelAssociatesProfileProperties(this) { Name = profile.ProfileName };
		}
		/// <summary>Constructor</summary>
		/// <param name="properties">List of properties</param>
		/// <param name="profile">Profile this property set is for</param>
		public IfcProfileProperties(List<IfcProperty> properties, IfcProfileDef profile) : this(profile)
		{
			foreach(IfcProperty p in properties)
				AddProperty(p);
		}
		/// <summary>Constructor</summary>
		/// <param name="profile">Profile this property set is for</param>
		/// <param name="properties">List of properties</param>
		public IfcProfileProperties(IfcProfileDef profile, params IfcProperty[] properties) : this(profile)
		{
			foreach(IfcProperty property in properties)
				AddProperty(property);
		}
	#region Methods
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			JToken token = obj["SP_NAME"];
			if(token != null)
				Name = token.GetValue<string>();
			JObject jperimeter = obj["PROFILE_DEFINITION"] as JObject;
			if(jperimeter != null)
				ProfileDefinition = extractObject<IfcProfileDef>(jperimeter);
		}

		protected override void setJSON(JObject obj, BaseClassIfc host, BaseClassIfc.SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Name goes to JSON only for releases after IFC2x3. parseJObject reads it whenever
			// SP_NAME is present.
			if(options.Version > ReleaseVersion.IFC2x3)
				setAttribute(obj, "SP_NAME", Name);
			obj["PROFILE_DEFINITION"] = ProfileDefinition.getJson(this, options);
		}

		/// <summary>Inherited from IfcExtendedProperties</summary>
		/// <remarks>Overridden</remarks>
		protected override string BuildStringSTEP(ReleaseVersion release) 
		{
			IfcProfileDef profile = ProfileDefinition;
			// Without a profile this set writes nothing.
			if(profile == null)
				return "";
			// The field order here must match parse. Before IFC4 an optional name is
			// followed by the profile reference, and a null or empty name adds no field. From IFC4
			// on, only the reference follows the base fields.
			if(release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) 
					+ (string.IsNullOrEmpty(mName) ? "" : ",'" + ParserSTEP.Encode(mName) + "'") 
					+ ",#" + profile.StepId;
			return base.BuildStringSTEP(release) + ",#" + profile.StepId;
		}

		internal override void parse(string p, ref int i, ReleaseVersion release, int length, ConcurrentDictionary<int, BaseClassIfc> d)
		{
			base.parse(p, ref i, release, length, d);
			// Before IFC4 a name field comes before the profile link, so it has to be consumed
			// first or the link would be read from the wrong field.
			if(release < ReleaseVersion.IFC4) 
				Name = ParserSTEP.Decode(ParserSTEP.StripString(p, ref i, length));
			ProfileDefinition = d[ParserSTEP.StripLink(p, ref i, length)] as IfcProfileDef;
		}
		/// <summary>Dispose of object</summary>
		/// <remarks>Handled by IfcPropertySetDefinitions.Dispose</remarks>
		/// <param name="children">dispose children also</param>
		/// <returns>Success status</returns>
		protected override bool DisposeWorker(bool children)
		{
			// The pre-IFC4 associating relation is disposed together with this set.
			if(mAssociates != null)
				mAssociates.Dispose(children);
			return base.DisposeWorker(children);
		}

	#endregion
	}
}
