/*
 * Holds an IFC model's entities under their step ids, with its release, model view, tolerances and
 * units, and moves them to and from ISO 10303-21 text, JSON and XML. Writing emits a header built
 * from the release, the view and the factory's application names, then each entity's StringSTEP
 * line, then the footer, all under the invariant culture. Reading splits the text into records
 * with stepRecords and constructs each entity from its keyword under its id. Only after every
 * record is placed are attributes parsed against the id dictionary, and the length scale is then
 * taken from the context's units.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>An IFC model: its entities by step id, its schema release, model view, tolerances and units, and the
	/// factory that makes and copies entities. It writes and reads the ISO 10303-21 text form (.ifc).</summary>
	public partial class DatabaseIfc : DatabaseSTEP<BaseClassIfc>
	{
		internal const string DefaultXmlNamespace = "http://www.buildingsmart-tech.org/ifcXML/IFC4/final";
		/// <summary>The class name filter of the element types the IFC conversion looks for.</summary>
		internal static string mElementType = "IfcElement";
		/// <summary>The class name filter of the building storeys.</summary>
		internal static string mStorey_Type = "IfcBuildingStorey";

		/// <summary>
		/// The release chooses the schema name written in FILE_SCHEMA and is passed to every
		/// entity's StringSTEP and parse.
		/// </summary>
		internal ReleaseVersion mRelease = ReleaseVersion.IFC4;
		public ReleaseVersion Release { get { return mRelease; } set { mRelease = value; } }
		internal ModelView mModelView = ModelView.Ifc4NotAssigned;
		public ModelView ModelView { get { return mModelView; } set { mModelView = value; } }
		internal string mXmlNamespace = DefaultXmlNamespace;
		/// <summary>Length tolerance in model units.</summary>
		public double Tolerance { get; set; } = 0.0001;
		/// <summary>
		/// Pi/1800 radians is 0.1 degree.
		/// </summary>
		public double ToleranceAngleRadians { get; set; } = Math.PI / 1800;
		/// <summary>Metres per model length unit (0.001 for millimetres).</summary>
		public double ScaleSI { get; set; } = 1;
		/// <summary>Radians per model angle unit.</summary>
		public double ScaleAngle() { return Factory.Options.AngleUnitsInRadians ? 1 : Math.PI / 180; }
		/// <summary>
		/// Written as the last field of FILE_NAME in the header.
		/// </summary>
		public string Authorization { get; set; } = "";
		/// <summary>
		/// Interlocked.Increment makes each model made in the session get its own mID, even when
		/// models are made on several threads at once.
		/// </summary>
		private static int mLastID = 0;
		/// <summary>A number of this model, different for each model made in the session.</summary>
		internal readonly int mID = System.Threading.Interlocked.Increment(ref mLastID);
		/// <summary>
		/// Set only by Dispose; nothing is released here, the flag is only read back through
		/// IsDisposed.
		/// </summary>
		private bool mDisposed = false;
		internal bool IsDisposed() { return mDisposed; }

		/// <summary>
		/// Made once in the constructor and not replaced afterwards.
		/// </summary>
		private FactoryIfc mFactory = null;
		public FactoryIfc Factory { get { return mFactory; } }
		/// <summary>
		/// Filled lazily by Context with the first IfcContext found, or set directly.
		/// </summary>
		internal IfcContext mContext = null;
		/// <summary>The project (or project library) of this model.</summary>
		public IfcContext Context { get { return mContext ?? (mContext = this.OfType<IfcContext>().FirstOrDefault()); } set { mContext = value; } }
		/// <summary>
		/// Null when there is no context or the context is a project library rather than a project.
		/// </summary>
		public IfcProject Project { get { return Context as IfcProject; } }

		public DatabaseIfc() : this(true, ModelView.Ifc4NotAssigned) { }
		public DatabaseIfc(ModelView view) : this(true, view) { }
		/// <summary>generate: shared placements and directions are made once and reused by the factory.</summary>
		public DatabaseIfc(bool generate, ModelView view) : this(generate, view == ModelView.Ifc2x3Coordination || view == ModelView.Ifc2x3NotAssigned ? ReleaseVersion.IFC2x3 : ReleaseVersion.IFC4) { mModelView = view; }
		public DatabaseIfc(bool generate, ReleaseVersion release) : base()
		{
			mRelease = release;
			// Releases ordered before IFC4 in ReleaseVersion get the 2x3 view. The ModelView
			// constructor then overwrites this with the view it was given.
			mModelView = release < ReleaseVersion.IFC4 ? ModelView.Ifc2x3NotAssigned : ModelView.Ifc4NotAssigned;
			// With mShareCommon false, each shared getter of the factory makes a new entity on
			// every call instead of reusing its cached one.
			mFactory = new FactoryIfc(this) { mShareCommon = generate };
		}
		/// <summary>An empty model with the settings of db.</summary>
		public DatabaseIfc(DatabaseIfc db) : this(true, db.mRelease)
		{
			mModelView = db.mModelView;
			Tolerance = db.Tolerance;
			ToleranceAngleRadians = db.ToleranceAngleRadians;
			ScaleSI = db.ScaleSI;
			// Copied because ScaleAngle reads this option; the new model holds none of db's
			// entities.
			Factory.Options.AngleUnitsInRadians = db.Factory.Options.AngleUnitsInRadians;
		}
		/// <summary>Reads an IFC file.</summary>
		public DatabaseIfc(string fileName) : this(true, ReleaseVersion.IFC4) { ReadFile(fileName); }

		/// <summary>Setting an entity puts it in this model under that id.</summary>
		public override BaseClassIfc this[int index]
		{
			set
			{
				base[index] = value;
				// The entity learns its model here; a null value clears the slot without touching
				// any entity.
				if (value != null)
					value.mDatabase = this;
			}
		}
		internal void Dispose() { mDisposed = true; }

		#region Writing
		/// <summary>
		/// Maps the release to its FILE_SCHEMA name, e.g. IFC4X3 writes IFC4X3_ADD2. Any release
		/// not listed, IFC4 included, writes IFC4.
		/// </summary>
		internal static string SchemaIdentifier(ReleaseVersion release)
		{
			switch (release)
			{
				case ReleaseVersion.IFC2x2: return "IFC2X2_FINAL";
				case ReleaseVersion.IFC2x3: return "IFC2X3";
				case ReleaseVersion.IFC4X3_RC2: return "IFC4X3_RC2";
				case ReleaseVersion.IFC4X3_RC3: return "IFC4X3_RC3";
				case ReleaseVersion.IFC4X3: return "IFC4X3_ADD2";
				default: return "IFC4";
			}
		}
		/// <summary>
		/// Uppercases and strips quotes and brackets, then tests substrings in order. The RC tests
		/// must precede the general 4X3 test, else "('IFC4X3_RC2')" would become IFC4X3. IFC4X2 and
		/// IFC4X1 read as IFC4X3; anything unmatched, empty text included, reads as IFC4.
		/// </summary>
		internal static ReleaseVersion ParseSchema(string schema)
		{
			string s = schema.ToUpper().Replace("'", "").Replace("(", "").Replace(")", "").Trim();
			if (s.Contains("2X2"))
				return ReleaseVersion.IFC2x2;
			if (s.Contains("2X3"))
				return ReleaseVersion.IFC2x3;
			if (s.Contains("4X3_RC2"))
				return ReleaseVersion.IFC4X3_RC2;
			if (s.Contains("4X3_RC3"))
				return ReleaseVersion.IFC4X3_RC3;
			if (s.Contains("4X3") || s.Contains("4X2") || s.Contains("4X1"))
				return ReleaseVersion.IFC4X3;
			return ReleaseVersion.IFC4;
		}
		/// <summary>
		/// parseHeaderRecord reads these back by looking for DESIGNTRANSFER, REFERENCEVIEW or
		/// COORDINATIONVIEW in the uppercased text; NotAssigned matches none of them.
		/// </summary>
		internal static string ViewDefinition(ModelView view)
		{
			switch (view)
			{
				case ModelView.Ifc4Reference: return "ReferenceView_V1.2";
				case ModelView.Ifc4DesignTransfer: return "DesignTransferView_V1.0";
				case ModelView.Ifc2x3Coordination: return "CoordinationView_V2.0";
				default: return "NotAssigned";
			}
		}
		/// <summary>
		/// Local time to the second with no zone, formatted invariantly so separators don't follow
		/// the thread culture.
		/// </summary>
		private static string stepDateTime(DateTime time) { return time.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture); }

		/// <summary>The HEADER section of a file written now under fileName.</summary>
		internal string getHeaderString(string fileName)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ISO-10303-21;\r\nHEADER;\r\n");
			sb.Append("FILE_DESCRIPTION(('ViewDefinition [" + ViewDefinition(mModelView) + "]'),'2;1');\r\n");
			// Fields in order: file name without folder (empty for null), time, author,
			// organization, preprocessor text, originating system, authorization. This is the
			// order parseHeaderRecord reads them, and each string is passed through
			// ParserSTEP.Encode.
			sb.Append("FILE_NAME('" + ParserSTEP.Encode(Path.GetFileName(fileName ?? "")) + "','" + stepDateTime(DateTime.Now) + "',('" + ParserSTEP.Encode(Environment.UserName) + "'),('" +
				ParserSTEP.Encode(Factory.ApplicationDeveloper) + "'),'" + ParserSTEP.Encode(Factory.ApplicationFullName + " " + Factory.ApplicationVersion) + "','" +
				ParserSTEP.Encode(Factory.ApplicationFullName) + "','" + ParserSTEP.Encode(Authorization) + "');\r\n");
			// The DATA section opens here, so entity lines follow directly, and getFooterString
			// closes it with ENDSEC.
			sb.Append("FILE_SCHEMA(('" + SchemaIdentifier(mRelease) + "'));\r\nENDSEC;\r\n\r\nDATA;\r\n");
			return sb.ToString();
		}
		internal static string getFooterString() { return "ENDSEC;\r\n\r\nEND-ISO-10303-21;\r\n"; }

		/// <summary>Writes the model as an ISO 10303-21 text file (.ifc). Returns false when it can't be written.</summary>
		public bool WriteFile(string fileName)
		{
			// Only these two checks give false; the folder isn't created. An error opening or
			// writing the file is thrown, not returned.
			if (string.IsNullOrEmpty(fileName))
				return false;
			string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
			if (!Directory.Exists(folder))
				return false;
			FolderPath = folder;
			// Overwrites any existing file, in UTF-8 without a byte order mark.
			using (StreamWriter sw = new StreamWriter(fileName, false, new UTF8Encoding(false)))
				WriteStepFile(sw, fileName);
			return true;
		}
		/// <summary>Writes the whole file (header, one line per entity in id order, footer) to textWriter.</summary>
		public void WriteStepFile(TextWriter textWriter, string fileName)
		{
			// Numbers in StringSTEP follow the thread culture, so it is switched to invariant
			// (decimal point) and restored in finally, even when writing throws.
			CultureInfo current = Thread.CurrentThread.CurrentCulture;
			try
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				textWriter.Write(getHeaderString(fileName));
				foreach (BaseClassIfc e in this)
				{
					string line = e.StringSTEP(mRelease);
					// An entity that gives empty text writes no line.
					if (!string.IsNullOrEmpty(line))
						textWriter.WriteLine(line);
				}
				textWriter.Write(getFooterString());
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = current;
			}
		}
		/// <summary>The model as the text of an .ifc file.</summary>
		public string ToStepString()
		{
			// The empty file name leaves the FILE_NAME name field empty.
			using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
			{
				WriteStepFile(sw, "");
				return sw.ToString();
			}
		}
		#endregion

		#region Reading
		/// <summary>Reads an ISO 10303-21 text file (.ifc) into this model.</summary>
		public void ReadFile(string fileName)
		{
			FolderPath = Path.GetDirectoryName(Path.GetFullPath(fileName));
			// The reader detects a byte order mark and otherwise decodes as UTF-8.
			using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8, true))
				ReadStepFile(sr);
		}
		/// <summary>Splits the text into records, each ending with a semicolon outside quotes, comments left out.</summary>
		internal static IEnumerable<string> stepRecords(TextReader reader)
		{
			StringBuilder sb = new StringBuilder();
			// quoted flips at every apostrophe, so a doubled apostrophe inside a string such as
			// 'it''s' flips twice and leaves the string still open.
			bool quoted = false, comment = false;
			int c, previous = -1;
			while ((c = reader.Read()) >= 0)
			{
				char ch = (char)c;
				if (comment)
				{
					if (ch == '/' && previous == '*')
					{
						comment = false;
						previous = -1;
						continue;
					}
					previous = c;
					continue;
				}
				if (!quoted && ch == '*' && previous == '/')
				{
					sb.Length--;
					comment = true;
					previous = -1;
					continue;
				}
				previous = c;
				if (ch == '\'')
					quoted = !quoted;
				// Line breaks outside strings are dropped, so a record spread over several lines
				// becomes one line; inside strings they are kept.
				if (!quoted && (ch == '\r' || ch == '\n'))
					continue;
				sb.Append(ch);
				if (!quoted && ch == ';')
				{
					// The record loses its ';' and surrounding space, e.g. "#1=IFCWALL(...);"
					// gives "#1=IFCWALL(...)". A lone ";" gives nothing, and HEADER, ENDSEC and
					// DATA come through as plain records.
					string record = sb.ToString().Trim();
					sb.Clear();
					if (record.Length > 1)
						yield return record.Substring(0, record.Length - 1).Trim();
				}
			}
			// Text after the last ';' is returned as is. Records are produced lazily as the caller
			// iterates.
			string rest = sb.ToString().Trim();
			if (rest.Length > 0)
				yield return rest;
		}
		/// <summary>Reads the text of an .ifc file into this model. Entities are made first and their attributes read after,
		/// so a reference to an entity further down the file is resolved too.</summary>
		public void ReadStepFile(TextReader reader)
		{
			CultureInfo current = Thread.CurrentThread.CurrentCulture;
			try
			{
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				// Every id read so far, passed to each entity's parse so that "#n" references can
				// be resolved.
				ConcurrentDictionary<int, BaseClassIfc> dictionary = new ConcurrentDictionary<int, BaseClassIfc>();
				// Each entity with its raw attribute text, in file order, kept for the second
				// pass.
				List<Tuple<BaseClassIfc, string>> parsed = new List<Tuple<BaseClassIfc, string>>();
				foreach (string record in stepRecords(reader))
				{
					// Only records starting with '#' are entity instances; HEADER, ENDSEC, DATA
					// and FILE_ records all go to parseHeaderRecord.
					if (record.StartsWith("#"))
					{
						ParserSTEP.bhSplitStepLine(record, out int id, out string keyword, out string attributes);
						BaseClassIfc entity = ParserIfc.Construct(keyword);
						// An unknown keyword is logged and skipped, so references to its id find
						// nothing in the dictionary.
						if (entity == null)
						{
							logParseError("Unknown entity #" + id + " " + keyword);
							continue;
						}
						// The indexer also sets the entity's mDatabase. A repeated id replaces the
						// earlier entity in both maps, but both still appear in parsed.
						this[id] = entity;
						dictionary[id] = entity;
						parsed.Add(new Tuple<BaseClassIfc, string>(entity, attributes));
					}
					else
						parseHeaderRecord(record);
				}
				// mRelease here is whatever FILE_SCHEMA set, since in a file laid out header first
				// it was read before any entity.
				foreach (Tuple<BaseClassIfc, string> t in parsed)
				{
					int pos = 0;
					try
					{
						// Each entity parses its whole attribute text from position 0. A failure
						// is logged with id and class and the loop goes on, leaving that entity
						// partly read.
						t.Item1.parse(t.Item2, ref pos, mRelease, t.Item2.Length, dictionary);
					}
					catch (Exception x)
					{
						logParseError("Error parsing #" + t.Item1.StepId + " " + t.Item1.StepClassName + ": " + x.Message);
					}
				}
				// The units are read before the units they list, so the length scale is taken once everything is read.
				IfcUnitAssignment units = Context == null ? null : Context.UnitsInContext;
				// With no length unit assigned, ScaleSI keeps its earlier value (1 by default).
				if (units != null && units[IfcUnitEnum.LENGTHUNIT] != null)
					ScaleSI = units.ScaleSI(IfcUnitEnum.LENGTHUNIT);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = current;
			}
		}
		/// <summary>
		/// Takes the text between the first '(' and the last ')' and splits it into top-level
		/// fields. Records without '(' such as HEADER, ENDSEC and DATA are ignored.
		/// </summary>
		private void parseHeaderRecord(string record)
		{
			string upper = record.ToUpper();
			int open = record.IndexOf('(');
			if (open < 0)
				return;
			string inner = record.Substring(open + 1, record.LastIndexOf(')') - open - 1);
			List<string> fields = ParserSTEP.SplitLineFields(inner);
			if (upper.StartsWith("FILE_SCHEMA"))
			{
				if (fields.Count > 0)
					mRelease = ParseSchema(fields[0]);
				// The schema list is recorded only if an earlier FILE_DESCRIPTION or FILE_NAME
				// record already created the information object.
				if (OriginatingFileInformation != null)
					OriginatingFileInformation.Schema = ParserSTEP.SplitLineFields(fields[0].Trim('(', ')')).Select(x => ParserSTEP.ParseString(x)).ToList();
			}
			else if (upper.StartsWith("FILE_DESCRIPTION"))
			{
				// The information object is created by whichever of FILE_DESCRIPTION or FILE_NAME
				// comes first.
				if (OriginatingFileInformation == null)
					OriginatingFileInformation = new STEPFileInformation();
				if (fields.Count > 0)
				{
					List<string> description = ParserSTEP.SplitLineFields(fields[0].Trim('(', ')')).Select(x => ParserSTEP.Decode(ParserSTEP.ParseString(x))).ToList();
					OriginatingFileInformation.Description = description;
					// Joins the decoded description strings and looks for view keywords. With no
					// match, the view keeps its earlier value.
					string view = string.Join(" ", description).ToUpper();
					if (view.Contains("DESIGNTRANSFER"))
						mModelView = ModelView.Ifc4DesignTransfer;
					else if (view.Contains("REFERENCEVIEW"))
						mModelView = ModelView.Ifc4Reference;
					else if (view.Contains("COORDINATIONVIEW"))
						mModelView = ModelView.Ifc2x3Coordination;
				}
				if (fields.Count > 1)
					OriginatingFileInformation.ImplementationLevel = ParserSTEP.ParseString(fields[1]);
			}
			else if (upper.StartsWith("FILE_NAME"))
			{
				if (OriginatingFileInformation == null)
					OriginatingFileInformation = new STEPFileInformation();
				STEPFileInformation info = OriginatingFileInformation;
				if (fields.Count > 0)
					info.Name = ParserSTEP.Decode(ParserSTEP.ParseString(fields[0]));
				// An unparseable time leaves TimeStamp unchanged.
				if (fields.Count > 1 && DateTime.TryParse(ParserSTEP.ParseString(fields[1]), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
					info.TimeStamp = time;
				if (fields.Count > 2)
					info.Author = ParserSTEP.SplitLineFields(fields[2].Trim('(', ')')).Select(x => ParserSTEP.Decode(ParserSTEP.ParseString(x))).ToList();
				if (fields.Count > 3)
					info.Organization = ParserSTEP.SplitLineFields(fields[3].Trim('(', ')')).Select(x => ParserSTEP.Decode(ParserSTEP.ParseString(x))).ToList();
				if (fields.Count > 4)
					info.PreProcessorVersion = ParserSTEP.Decode(ParserSTEP.ParseString(fields[4]));
				if (fields.Count > 5)
					info.OriginatingSystem = ParserSTEP.Decode(ParserSTEP.ParseString(fields[5]));
				if (fields.Count > 6)
					info.Authorization = ParserSTEP.Decode(ParserSTEP.ParseString(fields[6]));
			}
		}
		#endregion

		#region JSON and XML
		/// <summary>The entity written by getJson (a reference "href" gives the entity already read).</summary>
		public T ParseJsonObject<T>(JObject obj) where T : IBaseClassIfc
		{
			if (obj == null)
				return default(T);
			JToken href = obj["href"];
			// A reference is resolved by step id against entities already in this model. A missing
			// id or a wrong type gives default.
			if (href != null)
			{
				int id = ParserSTEP.ParseLink(href.ToString());
				return this[id] is T t ? t : default(T);
			}
			string type = obj["type"]?.ToString();
			BaseClassIfc entity = string.IsNullOrEmpty(type) ? null : ParserIfc.Construct(type);
			if (entity == null)
				return default(T);
			JToken jid = obj["id"];
			int stepId = jid == null ? 0 : ParserSTEP.ParseLink(jid.ToString());
			// The entity keeps the JSON id when that slot is free; otherwise it goes to
			// appendObject. It is registered before parseJObject, so a nested href back to it
			// resolves.
			if (stepId > 0 && this[stepId] == null)
				this[stepId] = entity;
			else
				appendObject(entity);
			entity.parseJObject(obj);
			return entity is T result ? result : default(T);
		}
		/// <summary>The entities of a JSON array written by createArray.</summary>
		public List<T> extractJArray<T>(JArray array) where T : IBaseClassIfc
		{
			List<T> result = new List<T>();
			if (array == null)
				return result;
			foreach (JToken token in array)
			{
				// Tokens that aren't objects are skipped, and entries resolving to null are
				// dropped.
				if (token is JObject o)
				{
					T t = ParseJsonObject<T>(o);
					if (t != null)
						result.Add(t);
				}
			}
			return result;
		}
		/// <summary>The entity written by GetXML (a reference gives the entity already read).</summary>
		public T ParseXml<T>(XmlElement xml) where T : IBaseClassIfc
		{
			if (xml == null)
				return default(T);
			string href = xml.GetAttribute("href");
			// XML references are resolved through mXmlRead by the XML id text, not by step id.
			if (!string.IsNullOrEmpty(href))
				return mXmlRead.TryGetValue(href, out BaseClassIfc read) && read is T r ? r : default(T);
			// The xsi:type attribute wins; without it the element's own name is the class.
			string type = xml.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
			if (string.IsNullOrEmpty(type))
				type = xml.LocalName;
			BaseClassIfc entity = ParserIfc.Construct(type);
			if (entity == null)
				return default(T);
			appendObject(entity);
			string id = xml.GetAttribute("id");
			// Registered before ParseXml so nested references back to this entity resolve.
			if (!string.IsNullOrEmpty(id))
				mXmlRead[id] = entity;
			entity.ParseXml(xml);
			return entity is T result ? result : default(T);
		}
		/// <summary>
		/// XML id to entity, kept for the model's life so references across calls resolve. A
		/// repeated id overwrites the earlier one.
		/// </summary>
		private Dictionary<string, BaseClassIfc> mXmlRead = new Dictionary<string, BaseClassIfc>();
		#endregion
	}
}
