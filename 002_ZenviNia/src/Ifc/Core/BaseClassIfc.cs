using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>Base of every IFC entity: its id and database, and the hooks each class overrides to write and read its attributes
	/// (STEP text, JSON and XML), to duplicate itself and to dispose of itself.</summary>
	[Serializable]
	public abstract partial class BaseClassIfc : STEPEntity, IBaseClassIfc
	{
		[NonSerialized]
		internal DatabaseIfc mDatabase = null;
		public DatabaseIfc Database { get { return mDatabase; } }
		internal string mXmlNamespace { get { return mDatabase == null ? DatabaseIfc.DefaultXmlNamespace : mDatabase.mXmlNamespace; } }
		/// <summary>The schema keyword of this entity, e.g. IFCCARTESIANPOINT.</summary>
		public override string StepClassName { get { return GetType().Name.ToUpper(); } }

		protected BaseClassIfc() : base() { initialize(); }
		protected BaseClassIfc(DatabaseIfc db) : base()
		{
			initialize();
			if (db != null)
				db.appendObject(this);
		}
		/// <summary>A copy of e in db (the copying of attributes is left to each class's own duplicate constructor).</summary>
		protected BaseClassIfc(DatabaseIfc db, BaseClassIfc e) : this(db)
		{
			if (db != null && e != null)
				db.Factory.registerDuplicate(e, this);
		}
		/// <summary>Sets up what every constructor needs (collections' change handlers), before any attribute is set.</summary>
		protected virtual void initialize() { }

		#region STEP
		/// <summary>The attributes in schema order, comma separated, without the keyword and outer parentheses. A class adds its own to those of its base with a leading comma. An empty result means the entity is not written.</summary>
		protected virtual string BuildStringSTEP(ReleaseVersion release) { return ""; }
		protected override string BuildStringSTEP() { return BuildStringSTEP(mDatabase == null ? ReleaseVersion.IFC4 : mDatabase.Release); }
		internal string StringSTEP(ReleaseVersion release)
		{
			string str = BuildStringSTEP(release);
			if (string.IsNullOrEmpty(str))
				return "";
			return "#" + StepId + "= " + StepClassName + "(" + str + ");";
		}
		public override string StringSTEP() { return StringSTEP(mDatabase == null ? ReleaseVersion.IFC4 : mDatabase.Release); }
		/// <summary>Reads the attributes written by BuildStringSTEP, in the same order, from str (the text inside the outer parentheses), starting at pos.
		/// dictionary holds every entity of the file by id.</summary>
		internal virtual void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) { }
		/// <summary>A length as STEP text.</summary>
		internal string formatLength(double length) { return ParserSTEP.DoubleToString(length); }
		/// <summary>value when release has it (no VersionAdded later than release on its member), else NOTDEFINED (or the enum's default).</summary>
		internal T validPredefinedType<T>(T value, ReleaseVersion release) where T : struct
		{
			FieldInfo field = typeof(T).GetField(value.ToString());
			VersionAddedAttribute added = field == null ? null : field.GetCustomAttribute<VersionAddedAttribute>();
			if (added == null || added.Release <= release)
				return value;
			return Enum.TryParse("NOTDEFINED", out T notDefined) ? notDefined : default(T);
		}
		#endregion

		#region JSON
		/// <summary>Options of writing an entity as JSON.</summary>
		public class SetJsonOptions
		{
			public ReleaseVersion Version { get; set; } = ReleaseVersion.IFC4X3;
			/// <summary>Entities already written (by global id or step id); a second occurrence is written as a reference.</summary>
			internal HashSet<string> Encountered { get; } = new HashSet<string>();
			public SetJsonOptions() { }
			public SetJsonOptions(DatabaseIfc db) { if (db != null) Version = db.Release; }
		}
		internal string JsonId { get { return StepId > 0 ? "#" + StepId : ""; } }
		/// <summary>This entity as a JSON object ("type" the class name); a second occurrence in one write is a reference ("href").</summary>
		public JObject getJson(BaseClassIfc host, SetJsonOptions options)
		{
			if (options == null)
				options = new SetJsonOptions(mDatabase);
			JObject obj = new JObject();
			string id = JsonId;
			if (!string.IsNullOrEmpty(id) && options.Encountered.Contains(id))
			{
				obj["href"] = id;
				return obj;
			}
			obj["type"] = GetType().Name;
			if (!string.IsNullOrEmpty(id))
			{
				options.Encountered.Add(id);
				obj["id"] = id;
			}
			setJSON(obj, host, options);
			return obj;
		}
		/// <summary>Writes the attributes into obj. host is the entity this one is written inside (its back reference is left out).</summary>
		protected virtual void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options) { }
		/// <summary>Reads the attributes written by setJSON.</summary>
		internal virtual void parseJObject(JObject obj) { }
		protected static void createArray(JObject obj, string name, IEnumerable<IBaseClassIfc> items, BaseClassIfc host, SetJsonOptions options)
		{
			if (items == null)
				return;
			JArray array = new JArray();
			foreach (IBaseClassIfc item in items)
			{
				if (item != null && item != host)
					array.Add(item.getJson(host, options));
			}
			if (array.Count > 0)
				obj[name] = array;
		}
		protected static void setAttribute(JObject obj, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
				obj[name] = value;
		}
		internal static double extractDouble(JToken token)
		{
			if (token == null)
				return double.NaN;
			if (token.Type == JTokenType.Float || token.Type == JTokenType.Integer)
				return token.Value<double>();
			if (token is JObject o)
				return extractDouble(o["value"]);
			double d;
			return double.TryParse(token.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}
		#endregion

		#region XML
		/// <summary>This entity as an XML element named name (or its class name); a second occurrence in one write is a reference.</summary>
		internal XmlElement GetXML(XmlDocument doc, string name, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			string id = "i" + StepId;
			XmlElement element = doc.CreateElement(string.IsNullOrEmpty(name) ? GetType().Name : name, mXmlNamespace);
			if (processed.ContainsKey(id))
			{
				element.SetAttribute("href", id);
				return element;
			}
			if (!string.IsNullOrEmpty(name))
				element.SetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance", GetType().Name);
			element.SetAttribute("id", id);
			processed[id] = element;
			SetXML(element, host, processed);
			return element;
		}
		/// <summary>Writes the attributes into the element.</summary>
		internal virtual void SetXML(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed) { }
		/// <summary>Reads the attributes written by SetXML.</summary>
		internal virtual void ParseXml(XmlElement xml) { }
		protected static void setAttribute(XmlElement xml, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
				xml.SetAttribute(name, value);
		}
		#endregion

		#region Duplicate and dispose
		/// <summary>The copy of this entity in db when the class makes its own (shared common geometry); null lets the factory copy it.</summary>
		internal virtual BaseClassIfc Duplicate(DatabaseIfc db, DuplicateOptions options) { return null; }
		/// <summary>Whether e holds the same attributes as this entity, lengths within tol.</summary>
		internal virtual bool isDuplicate(BaseClassIfc e, double tol) { return e != null && e.GetType() == GetType(); }
		/// <summary>Puts replacement in this entity's place: it takes this entity's id and this entity leaves the database.</summary>
		internal void ReplaceDatabase(BaseClassIfc replacement)
		{
			DatabaseIfc db = mDatabase;
			if (db == null || replacement == null || replacement == this)
				return;
			int id = StepId;
			if (replacement.mDatabase == db && replacement.StepId > 0)
				db[replacement.StepId] = null;
			db[id] = replacement;
			mDatabase = null;
		}
		/// <summary>Removes this entity from its database (and with children, the entities only it uses). Returns false when it stays.</summary>
		public bool Dispose(bool children)
		{
			if (mDatabase == null)
				return false;
			return DisposeWorker(children);
		}
		protected virtual bool DisposeWorker(bool children)
		{
			if (mDatabase != null && StepId > 0 && mDatabase[StepId] == this)
				mDatabase[StepId] = null;
			return true;
		}
		#endregion

		/// <summary>This entity and the entities it refers to that are of type T.</summary>
		public List<T> Extract<T>() where T : IBaseClassIfc { return Extract<T>(typeof(T)); }
		protected virtual List<T> Extract<T>(Type type) where T : IBaseClassIfc
		{
			List<T> result = new List<T>();
			if (this is T t && type.IsAssignableFrom(GetType()))
				result.Add(t);
			return result;
		}
	}
}
