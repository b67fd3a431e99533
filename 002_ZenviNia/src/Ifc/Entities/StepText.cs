using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>The attribute text the entity classes write and read: optional strings, enumerations, references and lists of them.</summary>
	internal static class StepText
	{
		/// <summary>A string attribute, unset ($) when empty.</summary>
		internal static string Opt(string s) { return string.IsNullOrEmpty(s) ? "$" : "'" + ParserSTEP.Encode(s) + "'"; }
		/// <summary>A mandatory string attribute ('' when empty).</summary>
		internal static string Str(string s) { return "'" + ParserSTEP.Encode(s ?? "") + "'"; }
		internal static string Enum<T>(T value) where T : struct { return "." + value.ToString() + "."; }
		/// <summary>A list of references; an empty list is written () or, when optional, $.</summary>
		internal static string Links<T>(IEnumerable<T> items, bool optional = false) where T : IBaseClassIfc
		{
			List<string> ids = items == null ? new List<string>() : items.Where(x => x != null).Select(x => "#" + x.StepId).ToList();
			if (ids.Count == 0)
				return optional ? "$" : "()";
			return "(" + string.Join(",", ids) + ")";
		}
		internal static string Length(double d) { return ParserSTEP.DoubleOptionalToString(d); }
		internal static string Doubles(IEnumerable<double> values) { return "(" + string.Join(",", values.Select(x => ParserSTEP.DoubleToString(x))) + ")"; }

		internal static string ReadString(string s, ref int pos, int len) { return ParserSTEP.Decode(ParserSTEP.StripString(s, ref pos, len)); }
		internal static T ReadLink<T>(string s, ref int pos, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) where T : class
		{
			int id = ParserSTEP.StripLink(s, ref pos, len);
			if (id <= 0)
				return null;
			BaseClassIfc e;
			return dictionary.TryGetValue(id, out e) ? e as T : null;
		}
		internal static List<T> ReadLinks<T>(string s, ref int pos, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary) where T : class
		{
			List<T> result = new List<T>();
			foreach (int id in ParserSTEP.StripListLink(s, ref pos, len))
			{
				BaseClassIfc e;
				if (dictionary.TryGetValue(id, out e) && e is T t)
					result.Add(t);
			}
			return result;
		}
		/// <summary>An enumeration attribute; an unset or unknown value leaves value as it was and gives false.</summary>
		internal static bool ReadEnum<T>(string s, ref int pos, int len, ref T value) where T : struct
		{
			string field = ParserSTEP.StripField(s, ref pos, len);
			T result;
			if (field.StartsWith(".") && ParserIfc.TryParseEnum(field, out result))
			{
				value = result;
				return true;
			}
			return false;
		}
		/// <summary>A typed value such as IFCLENGTHMEASURE(2.) or a plain number, as a double.</summary>
		internal static double ParseNumber(string field)
		{
			string f = field.Trim();
			int open = f.IndexOf('(');
			if (open >= 0 && f.EndsWith(")"))
				f = f.Substring(open + 1, f.Length - open - 2);
			double d;
			return double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}

		private const string GuidChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";
		/// <summary>A GUID in IFC's 22 character form: the 128 bits of its hexadecimal text, 2 bits then 21 groups of 6.</summary>
		internal static string EncodeGuid(Guid guid)
		{
			string hex = guid.ToString("N");
			byte[] bytes = new byte[16];
			for (int i = 0; i < 16; i++)
				bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
			char[] result = new char[22];
			// bit position counted from the most significant bit of the 128
			for (int c = 0; c < 22; c++)
			{
				int bits = c == 0 ? 2 : 6;
				int start = c == 0 ? 0 : 2 + (c - 1) * 6;
				int value = 0;
				for (int b = 0; b < bits; b++)
				{
					int bit = start + b;
					value = (value << 1) | ((bytes[bit / 8] >> (7 - bit % 8)) & 1);
				}
				result[c] = GuidChars[value];
			}
			return new string(result);
		}
		internal static Guid DecodeGuid(string globalId)
		{
			if (string.IsNullOrEmpty(globalId) || globalId.Length != 22)
				return Guid.Empty;
			byte[] bytes = new byte[16];
			for (int c = 0; c < 22; c++)
			{
				int value = GuidChars.IndexOf(globalId[c]);
				if (value < 0)
					return Guid.Empty;
				int bits = c == 0 ? 2 : 6;
				int start = c == 0 ? 0 : 2 + (c - 1) * 6;
				for (int b = 0; b < bits; b++)
				{
					int bit = start + b;
					if (((value >> (bits - 1 - b)) & 1) != 0)
						bytes[bit / 8] |= (byte)(1 << (7 - bit % 8));
				}
			}
			return new Guid(string.Concat(bytes.Select(x => x.ToString("x2"))));
		}
	}
}
