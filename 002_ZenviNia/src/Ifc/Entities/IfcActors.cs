/*
 * Models who owns and made the data of an IFC model: a person, an organization, the pairing of the
 * two, the writing application, and an owner history that ties a user and an application to a
 * change action and a creation time. Each entity writes its attributes as comma-separated STEP
 * text in BuildStringSTEP, and parse reads them back in the same order, skipping the attributes
 * that are written as unset. Copy constructors bring referenced entities into the target database
 * through that database's factory. FactoryIfc creates these entities lazily, and each getter pulls
 * in the entities it depends on, so reading OwnerHistoryAdded can build the whole chain from
 * person to owner history.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IfcPerson: Identification, FamilyName, GivenName OPTIONAL; MiddleNames, PrefixTitles, SuffixTitles OPTIONAL LIST; Roles, Addresses OPTIONAL (written unset).</summary>
	[Serializable]
	public partial class IfcPerson : BaseClassIfc
	{
		/// <summary>
		/// The property setters turn null into "", so any value that goes through them is never
		/// null.
		/// </summary>
		internal string mIdentification = "", mFamilyName = "", mGivenName = "";
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string FamilyName { get { return mFamilyName; } set { mFamilyName = value ?? ""; } }
		public string GivenName { get { return mGivenName; } set { mGivenName = value ?? ""; } }
		/// <summary>
		/// ParserIfc.Construct needs this parameterless constructor to create an IfcPerson from its
		/// keyword before parse fills it in.
		/// </summary>
		internal IfcPerson() : base() { }
		internal IfcPerson(DatabaseIfc db, IfcPerson p, DuplicateOptions options) : base(db, p) { mIdentification = p.mIdentification; mFamilyName = p.mFamilyName; mGivenName = p.mGivenName; }
		/// <summary>
		/// The arguments go through the properties, so a null name is stored as "".
		/// </summary>
		public IfcPerson(DatabaseIfc db, string identification, string familyName, string givenName) : base(db)
		{
			Identification = identification;
			FamilyName = familyName;
			GivenName = givenName;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The five trailing "$" stand for MiddleNames, PrefixTitles, SuffixTitles, Roles and
			// Addresses, which this class doesn't keep. The count must match the five fields that
			// parse skips.
			return StepText.Opt(mIdentification) + "," + StepText.Opt(mFamilyName) + "," + StepText.Opt(mGivenName) + ",$,$,$,$,$";
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mIdentification = StepText.ReadString(str, ref pos, len);
			mFamilyName = StepText.ReadString(str, ref pos, len);
			mGivenName = StepText.ReadString(str, ref pos, len);
			// Skips the five attributes after GivenName, so pos ends past all of this entity's
			// fields, matching the five "$" that are written.
			for (int i = 0; i < 5; i++)
				ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcOrganization: Identification OPTIONAL; Name IfcLabel; Description OPTIONAL; Roles, Addresses OPTIONAL (written unset).</summary>
	[Serializable]
	public partial class IfcOrganization : BaseClassIfc, NamedObjectIfc
	{
		/// <summary>The organization named in the files this program writes.</summary>
		public static string Organization { get; set; } = "ZenviNia";
		internal string mIdentification = "", mName = "", mDescription = "";
		public string Identification { get { return mIdentification; } set { mIdentification = value ?? ""; } }
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
		internal IfcOrganization() : base() { }
		internal IfcOrganization(DatabaseIfc db, IfcOrganization o, DuplicateOptions options) : base(db, o) { mIdentification = o.mIdentification; mName = o.mName; mDescription = o.mDescription; }
		/// <summary>
		/// Only Name is set here; Identification and Description stay "".
		/// </summary>
		public IfcOrganization(DatabaseIfc db, string name) : base(db) { Name = name; }
		/// <summary>
		/// Name is written with Str, while the two optional strings use Opt. The two trailing "$"
		/// are Roles and Addresses.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return StepText.Opt(mIdentification) + "," + StepText.Str(mName) + "," + StepText.Opt(mDescription) + ",$,$"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mIdentification = StepText.ReadString(str, ref pos, len);
			mName = StepText.ReadString(str, ref pos, len);
			mDescription = StepText.ReadString(str, ref pos, len);
			// These two strips skip Roles and Addresses, which BuildStringSTEP writes as "$".
			ParserSTEP.StripField(str, ref pos, len);
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcPersonAndOrganization: ThePerson IfcPerson; TheOrganization IfcOrganization; Roles OPTIONAL (written unset).</summary>
	[Serializable]
	public partial class IfcPersonAndOrganization : BaseClassIfc
	{
		/// <summary>
		/// Links to the person and organization of the pair; parse resolves them through the
		/// dictionary of entities already read.
		/// </summary>
		internal IfcPerson mThePerson = null;
		internal IfcOrganization mTheOrganization = null;
		public IfcPerson ThePerson { get { return mThePerson; } set { mThePerson = value; } }
		public IfcOrganization TheOrganization { get { return mTheOrganization; } set { mTheOrganization = value; } }
		internal IfcPersonAndOrganization() : base() { }
		internal IfcPersonAndOrganization(DatabaseIfc db, IfcPersonAndOrganization p, DuplicateOptions options) : base(db, p)
		{
			// Referenced entities are duplicated through the target database's factory, so the
			// copy links to entities in db.
			mThePerson = db.Factory.Duplicate(p.mThePerson, options);
			mTheOrganization = db.Factory.Duplicate(p.mTheOrganization, options);
		}
		/// <summary>
		/// The new entity belongs to the person's database. A null person throws, because its
		/// Database is read.
		/// </summary>
		public IfcPersonAndOrganization(IfcPerson person, IfcOrganization organization) : base(person.Database) { mThePerson = person; mTheOrganization = organization; }
		/// <summary>
		/// The trailing "$" is Roles, which parse skips with its third StripField.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserSTEP.ObjToLinkString(mThePerson) + "," + ParserSTEP.ObjToLinkString(mTheOrganization) + ",$"; }
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mThePerson = StepText.ReadLink<IfcPerson>(str, ref pos, len, dictionary);
			mTheOrganization = StepText.ReadLink<IfcOrganization>(str, ref pos, len, dictionary);
			ParserSTEP.StripField(str, ref pos, len);
		}
	}

	/// <summary>IfcApplication: ApplicationDeveloper IfcOrganization; Version, ApplicationFullName IfcLabel; ApplicationIdentifier IfcIdentifier.</summary>
	[Serializable]
	public partial class IfcApplication : BaseClassIfc
	{
		internal IfcOrganization mApplicationDeveloper = null;
		internal string mVersion = "", mApplicationFullName = "", mApplicationIdentifier = "";
		public IfcOrganization ApplicationDeveloper { get { return mApplicationDeveloper; } set { mApplicationDeveloper = value; } }
		public string Version { get { return mVersion; } set { mVersion = value ?? ""; } }
		public string ApplicationFullName { get { return mApplicationFullName; } set { mApplicationFullName = value ?? ""; } }
		public string ApplicationIdentifier { get { return mApplicationIdentifier; } set { mApplicationIdentifier = value ?? ""; } }
		internal IfcApplication() : base() { }
		internal IfcApplication(DatabaseIfc db, IfcApplication a, DuplicateOptions options) : base(db, a)
		{
			mApplicationDeveloper = db.Factory.Duplicate(a.mApplicationDeveloper, options);
			mVersion = a.mVersion;
			mApplicationFullName = a.mApplicationFullName;
			mApplicationIdentifier = a.mApplicationIdentifier;
		}
		/// <summary>
		/// Private, so new applications are made only through Construct, which reuses a match.
		/// </summary>
		private IfcApplication(IfcOrganization developer, string version, string fullName, string identifier) : base(developer.Database)
		{
			mApplicationDeveloper = developer;
			Version = version;
			ApplicationFullName = fullName;
			ApplicationIdentifier = identifier;
		}
		/// <summary>The application of developer's model with these names (an existing one with the same names is given back).</summary>
		public static IfcApplication Construct(IfcOrganization developer, string version, string fullName, string identifier)
		{
			DatabaseIfc db = developer.Database;
			// Searches the developer's database for an application with the same developer entity,
			// compared by reference, and the same three strings, compared exactly. The first match
			// is returned. For example, two calls of Construct(org, "1.0", "Tool", "T") yield the
			// same entity.
			IfcApplication existing = db.OfType<IfcApplication>().FirstOrDefault(x => x.mApplicationDeveloper == developer && x.mVersion == version && x.mApplicationFullName == fullName && x.mApplicationIdentifier == identifier);
			return existing ?? new IfcApplication(developer, version, fullName, identifier);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// All four attributes are required, so each is written with Str or as a link, and none
			// is written as "$".
			return ParserSTEP.ObjToLinkString(mApplicationDeveloper) + "," + StepText.Str(mVersion) + "," + StepText.Str(mApplicationFullName) + "," + StepText.Str(mApplicationIdentifier);
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mApplicationDeveloper = StepText.ReadLink<IfcOrganization>(str, ref pos, len, dictionary);
			mVersion = StepText.ReadString(str, ref pos, len);
			mApplicationFullName = StepText.ReadString(str, ref pos, len);
			mApplicationIdentifier = StepText.ReadString(str, ref pos, len);
		}
	}

	public enum IfcChangeActionEnum { NOCHANGE, MODIFIED, ADDED, DELETED, NOTDEFINED }

	/// <summary>IfcOwnerHistory: OwningUser IfcPersonAndOrganization; OwningApplication IfcApplication; State OPTIONAL (unset); ChangeAction IfcChangeActionEnum (optional from IFC4);
	/// LastModifiedDate, LastModifyingUser, LastModifyingApplication OPTIONAL (unset); CreationDate IfcTimeStamp.</summary>
	[Serializable]
	public partial class IfcOwnerHistory : BaseClassIfc
	{
		internal IfcPersonAndOrganization mOwningUser = null;
		internal IfcApplication mOwningApplication = null;
		/// <summary>
		/// New owner histories default to ADDED.
		/// </summary>
		internal IfcChangeActionEnum mChangeAction = IfcChangeActionEnum.ADDED;
		/// <summary>
		/// The creation time is kept as whole seconds since the Unix epoch in UTC, which is written
		/// to STEP as a bare integer.
		/// </summary>
		internal int mCreationDate = 0;
		public IfcPersonAndOrganization OwningUser { get { return mOwningUser; } set { mOwningUser = value; } }
		public IfcApplication OwningApplication { get { return mOwningApplication; } set { mOwningApplication = value; } }
		public IfcChangeActionEnum ChangeAction { get { return mChangeAction; } set { mChangeAction = value; } }
		/// <summary>
		/// The getter adds the stored seconds to the epoch. The setter converts to UTC first, and
		/// the int cast drops fractions, so a time 90.7 seconds after the epoch is stored as 90. A
		/// local time is stored by its UTC instant.
		/// </summary>
		public DateTime CreationDate { get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(mCreationDate); } set { mCreationDate = (int)(value.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; } }

		internal IfcOwnerHistory() : base() { }
		internal IfcOwnerHistory(DatabaseIfc db, IfcOwnerHistory o, DuplicateOptions options) : base(db, o)
		{
			mOwningUser = db.Factory.Duplicate(o.mOwningUser, options);
			mOwningApplication = db.Factory.Duplicate(o.mOwningApplication, options);
			mChangeAction = o.mChangeAction;
			mCreationDate = o.mCreationDate;
		}
		public IfcOwnerHistory(IfcPersonAndOrganization user, IfcApplication application, IfcChangeActionEnum action) : base(user.Database)
		{
			mOwningUser = user;
			mOwningApplication = application;
			mChangeAction = action;
			// The creation time is set to the moment of construction.
			CreationDate = DateTime.Now;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// NOTDEFINED is written as "$" from IFC4 on; earlier releases always get the enum
			// text. For example, NOTDEFINED under IFC2x3 is written as the enum, and under IFC4 as
			// "$". The comparison relies on ReleaseVersion listing releases oldest first.
			string action = mChangeAction == IfcChangeActionEnum.NOTDEFINED && release >= ReleaseVersion.IFC4 ? "$" : StepText.Enum(mChangeAction);
			// The four "$" fields are State, LastModifiedDate, LastModifyingUser and
			// LastModifyingApplication. CreationDate is written last as the bare integer.
			return ParserSTEP.ObjToLinkString(mOwningUser) + "," + ParserSTEP.ObjToLinkString(mOwningApplication) + ",$," + action + ",$,$,$," + mCreationDate;
		}
		internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mOwningUser = StepText.ReadLink<IfcPersonAndOrganization>(str, ref pos, len, dictionary);
			mOwningApplication = StepText.ReadLink<IfcApplication>(str, ref pos, len, dictionary);
			// Skips State.
			ParserSTEP.StripField(str, ref pos, len);
			// When ReadEnum reports failure, the action becomes NOTDEFINED, which is the value
			// written as "$" from IFC4 on.
			if (!StepText.ReadEnum(str, ref pos, len, ref mChangeAction))
				mChangeAction = IfcChangeActionEnum.NOTDEFINED;
			// Skips LastModifiedDate, LastModifyingUser and LastModifyingApplication.
			for (int i = 0; i < 3; i++)
				ParserSTEP.StripField(str, ref pos, len);
			int date = ParserSTEP.StripInt(str, ref pos, len);
			// int.MinValue is treated as no readable date and stored as 0, which is the epoch
			// itself.
			mCreationDate = date == int.MinValue ? 0 : date;
		}
	}

	public partial class FactoryIfc
	{
		/// <summary>
		/// These fields cache the entities of this factory's model; each is created on the first
		/// read of its property.
		/// </summary>
		internal IfcPerson mPerson = null;
		internal IfcOrganization mOrganization = null;
		internal IfcPersonAndOrganization mPersonOrganization = null;
		internal IfcApplication mApplication = null;
		internal IfcOwnerHistory mOwnerHistoryAdded = null;

		/// <summary>The person of the model's owner history (the user running the program, made on first use).</summary>
		public IfcPerson Person
		{
			// Created with the current account's user name as Identification and empty family and
			// given names.
			get { return mPerson ?? (mPerson = new IfcPerson(mDatabase, Environment.UserName, "", "")); }
			set { mPerson = value; }
		}
		/// <summary>The organization of the model's owner history (the application's developer, made on first use).</summary>
		public IfcOrganization Organization
		{
			// The organization is named after ApplicationDeveloper.
			get { return mOrganization ?? (mOrganization = new IfcOrganization(mDatabase, ApplicationDeveloper)); }
			set { mOrganization = value; }
		}
		public IfcPersonAndOrganization PersonOrganization
		{
			// Reading this also creates Person and Organization if they don't exist yet.
			get { return mPersonOrganization ?? (mPersonOrganization = new IfcPersonAndOrganization(Person, Organization)); }
			set { mPersonOrganization = value; }
		}
		public IfcApplication Application
		{
			// Goes through IfcApplication.Construct, so an application in the database with the
			// same developer and names is reused instead of a new one being added.
			get { return mApplication ?? (mApplication = IfcApplication.Construct(Organization, ApplicationVersion, ApplicationFullName, ApplicationIdentifier)); }
			set { mApplication = value; }
		}
		/// <summary>The owner history the entities made by this program share (change action ADDED).</summary>
		public IfcOwnerHistory OwnerHistoryAdded
		{
			get
			{
				// The cached history is rebuilt when it is missing or when it belongs to a
				// database other than this factory's.
				if (mOwnerHistoryAdded == null || mOwnerHistoryAdded.mDatabase != mDatabase)
					mOwnerHistoryAdded = new IfcOwnerHistory(PersonOrganization, Application, IfcChangeActionEnum.ADDED);
				return mOwnerHistoryAdded;
			}
		}
	}
}
