using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>IFC-specific attribute text, and the entity classes by schema keyword.</summary>
	public static class ParserIfc
	{
		private static Dictionary<string, Type> mTypes = null;
		private static readonly object mLock = new object();
		/// <summary>Every entity class of ZenviNia.Ifc that can be made (not abstract, with a constructor without parameters), by upper-case name.</summary>
		private static Dictionary<string, Type> types()
		{
			lock (mLock)
			{
				if (mTypes == null)
				{
					Dictionary<string, Type> result = new Dictionary<string, Type>();
					foreach (Type t in typeof(BaseClassIfc).Assembly.GetTypes())
					{
						if (t.IsAbstract || t.IsNested || t.Namespace != typeof(BaseClassIfc).Namespace || !typeof(BaseClassIfc).IsAssignableFrom(t))
							continue;
						if (t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null) == null)
							continue;
						result[t.Name.ToUpper()] = t;
					}
					mTypes = result;
				}
				return mTypes;
			}
		}
		/// <summary>A new entity of the class named by keyword (any case), null for a keyword no class has.</summary>
		internal static BaseClassIfc Construct(string keyword)
		{
			if (string.IsNullOrEmpty(keyword))
				return null;
			if (!types().TryGetValue(keyword.Trim().ToUpper(), out Type type))
				return null;
			return Activator.CreateInstance(type, true) as BaseClassIfc;
		}
		/// <summary>One entity from a single STEP line "#id= KEYWORD(...);" or "KEYWORD(...)", its references looked up in dictionary (may be null).</summary>
		internal static BaseClassIfc parseLine(string line, ReleaseVersion release, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			ParserSTEP.bhSplitStepLine(line, out int id, out string keyword, out string attributes);
			BaseClassIfc entity = Construct(keyword);
			if (entity == null)
				return null;
			entity.StepId = id;
			int pos = 0;
			entity.parse(attributes, ref pos, release, attributes.Length, dictionary ?? new ConcurrentDictionary<int, BaseClassIfc>());
			return entity;
		}

		public static IfcLogicalEnum StripLogical(string s, ref int pos, int len) { return ParseLogical(ParserSTEP.StripField(s, ref pos, len)); }
		internal static IfcLogicalEnum ParseLogical(string field)
		{
			string f = field.Trim().Replace(".", "").ToUpper();
			if (f == "T" || f == "TRUE")
				return IfcLogicalEnum.TRUE;
			if (f == "F" || f == "FALSE")
				return IfcLogicalEnum.FALSE;
			return IfcLogicalEnum.UNKNOWN;
		}
		public static string LogicalToString(IfcLogicalEnum logical) { return logical == IfcLogicalEnum.TRUE ? ".T." : (logical == IfcLogicalEnum.FALSE ? ".F." : ".U."); }
		/// <summary>An enumeration attribute (.VALUE.) as T; false when unset or not a value of T.</summary>
		internal static bool TryParseEnum<T>(string field, out T result) where T : struct
		{
			string f = field.Trim();
			if (f.StartsWith(".") && f.EndsWith(".") && f.Length > 1)
				f = f.Substring(1, f.Length - 2);
			return Enum.TryParse(f, true, out result);
		}
	}

	public static class JsonIFCExtensions
	{
		/// <summary>The value of a JSON token, also when it is wrapped as {"value": ...}.</summary>
		public static T GetValue<T>(this JToken token)
		{
			if (token == null)
				return default(T);
			if (token is JObject o && o["value"] != null)
				return o["value"].ToObject<T>();
			return token.ToObject<T>();
		}
	}

	/// <summary>An entity with a name.</summary>
	public interface NamedObjectIfc : IBaseClassIfc
	{
		string Name { get; set; }
	}
}
