/*
 * Reads and writes the attribute text of STEP data lines. bhSplitStepLine first splits a line into
 * its id, keyword and attribute text. StripField then walks that text one top-level attribute at a
 * time, advancing a shared position, and the Strip* wrappers convert each field through the Parse*
 * helpers into a link id, number, bool or string. Unset values become 0 for links, int.MinValue
 * for integers and NaN for reals, and the matching writers turn these back into $. Encode and
 * Decode convert between .NET text and STEP string escapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ZenviNia.STEP
{
	/// <summary>Reading and writing the attribute text of ISO 10303-21 (STEP) lines.</summary>
	public static class ParserSTEP
	{
		/// <summary>Splits "#12= KEYWORD(attributes);" into 12, "KEYWORD" and the attributes inside the outer parentheses.</summary>
		internal static void bhSplitStepLine(string line, out int step, out string type, out string attributes)
		{
			// The outputs are reset first, so any early return leaves step 0 and an empty type and
			// attributes.
			step = 0;
			type = "";
			attributes = "";
			if (string.IsNullOrEmpty(line))
				return;
			string str = line.Trim();
			int pos = 0;
			if (str.StartsWith("#"))
			{
				int equals = str.IndexOf('=');
				if (equals < 0)
					return;
				// An id that does not parse leaves step at 0, since TryParse sets it to 0 on
				// failure.
				int.TryParse(str.Substring(1, equals - 1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out step);
				pos = equals + 1;
			}
			// Without a leading #id the keyword is read from the start, so a bare "KEYWORD(...)"
			// also splits, with step 0.
			int open = str.IndexOf('(', pos);
			if (open < 0)
				return;
			type = str.Substring(pos, open - pos).Trim();
			// LastIndexOf finds the outer closing parenthesis even when there are nested ones:
			// "#12= CARTESIAN_POINT('',(0.,1.));" gives 12, CARTESIAN_POINT and "'',(0.,1.)". With
			// no ')' at all, close is -1 and the rest of the line is taken.
			int close = str.LastIndexOf(')');
			if (close < open)
				close = str.Length;
			attributes = str.Substring(open + 1, close - open - 1);
		}

		/// <summary>The next top-level attribute from pos (quotes and nested parentheses kept whole); pos moves past the comma that ends it.</summary>
		public static string StripField(string s, ref int pos, int len)
		{
			if (s == null)
				return "";
			if (len > s.Length)
				len = s.Length;
			while (pos < len && char.IsWhiteSpace(s[pos]))
				pos++;
			int start = pos, depth = 0;
			bool quoted = false;
			// Parentheses and commas inside quotes are ignored, and only a comma at depth 0 ends
			// the field. So "'a,b',(1,2),$" yields "'a,b'" (leaving pos at 6), then "(1,2)", then
			// "$".
			while (pos < len)
			{
				char c = s[pos];
				if (quoted)
				{
					if (c == '\'')
					{
						// Inside quotes a doubled '' is an escaped quote, and the extra pos++
						// skips its second half so the string stays open.
						if (pos + 1 < len && s[pos + 1] == '\'')
							pos++;
						else
							quoted = false;
					}
				}
				else if (c == '\'')
					quoted = true;
				else if (c == '(')
					depth++;
				else if (c == ')')
					depth--;
				else if (c == ',' && depth <= 0)
					break;
				pos++;
			}
			string field = s.Substring(start, pos - start).Trim();
			// pos steps over the ending comma; at the end of the text it stays at len, which is
			// what ends the callers' loops.
			if (pos < len)
				pos++;
			return field;
		}
		/// <summary>The top-level attributes of a list of attributes.</summary>
		public static List<string> SplitLineFields(string s)
		{
			List<string> result = new List<string>();
			if (string.IsNullOrEmpty(s))
				return result;
			int pos = 0, len = s.Length;
			while (pos < len)
				result.Add(StripField(s, ref pos, len));
			// After a final comma pos already equals len, so the loop cannot produce the empty
			// last attribute and it is added here. Empty input gives an empty list, not a single
			// empty field.
			if (s.TrimEnd().EndsWith(","))
				result.Add("");
			return result;
		}
		private static string stripParentheses(string field)
		{
			field = field.Trim();
			// Only one outer pair is removed, and only when the text both starts and ends with
			// one.
			if (field.StartsWith("(") && field.EndsWith(")"))
				return field.Substring(1, field.Length - 2);
			return field;
		}

		internal static int ParseLink(string field)
		{
			field = field.Trim();
			// Anything other than # followed by an integer, such as $ or *, gives 0.
			if (field.StartsWith("#") && int.TryParse(field.Substring(1).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
				return id;
			return 0;
		}
		/// <summary>A reference #id as id; an unset attribute ($ or *) gives 0.</summary>
		public static int StripLink(string s, ref int pos, int len) { return ParseLink(StripField(s, ref pos, len)); }
		public static List<int> StripListLink(string s, ref int pos, int len) { return SplitListLinks(stripParentheses(StripField(s, ref pos, len))); }
		public static List<int> SplitListLinks(string s)
		{
			List<int> result = new List<int>();
			foreach (string field in SplitLineFields(s))
			{
				// Unset and non-reference entries are dropped, so "(#3,$,#5)" gives [3, 5] and
				// list positions are not kept.
				int id = ParseLink(field);
				if (id > 0)
					result.Add(id);
			}
			return result;
		}
		public static List<int> SplitListSTPIntegers(string s)
		{
			List<int> result = new List<int>();
			foreach (string field in SplitLineFields(stripParentheses(s)))
			{
				// Non-integer fields are skipped here, whereas ParseInt returns int.MinValue for
				// them.
				if (int.TryParse(field.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
					result.Add(i);
			}
			return result;
		}
		public static List<double> SplitListDoubles(string s)
		{
			List<double> result = new List<double>();
			foreach (string field in SplitLineFields(stripParentheses(s)))
				result.Add(ParseDouble(field));
			return result;
		}

		/// <summary>An unset integer ($) is read as int.MinValue.</summary>
		public static int StripInt(string s, ref int pos, int len) { return ParseInt(StripField(s, ref pos, len)); }
		internal static int ParseInt(string field)
		{
			field = field.Trim();
			if (int.TryParse(field, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
				return i;
			// A real in an integer slot is truncated toward zero: "3.7" gives 3 and "-3.7" gives
			// -3.
			if (double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
				return (int)d;
			return int.MinValue;
		}
		/// <summary>An unset real ($) is read as NaN.</summary>
		public static double StripDouble(string s, ref int pos, int len) { return ParseDouble(StripField(s, ref pos, len)); }
		internal static double ParseDouble(string field)
		{
			field = field.Trim();
			// A typed value such as "LENGTH_MEASURE(2.5)" is unwrapped to "2.5". open must be past
			// 0, so a bare parenthesized list is not unwrapped and reads as NaN.
			int open = field.IndexOf('(');
			if (open > 0 && field.EndsWith(")"))
				field = field.Substring(open + 1, field.Length - open - 2);
			if (double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
				return d;
			return double.NaN;
		}
		public static List<double> StripListDouble(string s, ref int pos, int len) { return SplitListDoubles(StripField(s, ref pos, len)); }
		public static bool StripBool(string s, ref int pos, int len) { return ParseBool(StripField(s, ref pos, len)); }
		internal static bool ParseBool(string field)
		{
			// Dots are removed, so ".T." and "T" both read as true; .F., .U. and $ read as false.
			string f = field.Trim().Replace(".", "").ToUpper();
			return f == "T" || f == "TRUE";
		}
		/// <summary>A quoted string without its quotes (still STEP-encoded); an unset string gives "".</summary>
		public static string StripString(string s, ref int pos, int len) { return ParseString(StripField(s, ref pos, len)); }
		internal static string ParseString(string field)
		{
			field = field.Trim();
			// Requiring a length of at least 2 stops a lone quote from matching both ends. Doubled
			// quotes and escapes inside are kept for Decode.
			if (field.Length >= 2 && field.StartsWith("'") && field.EndsWith("'"))
				return field.Substring(1, field.Length - 2);
			int open = field.IndexOf("('");
			// A typed string such as "LABEL('abc')" gives abc; $ and other text give "".
			if (open > 0 && field.EndsWith("')"))
				return field.Substring(open + 2, field.Length - open - 4);
			return "";
		}

		public static string DoubleToString(double d)
		{
			if (double.IsNaN(d) || double.IsInfinity(d))
				return "$";
			// The "R" format gives text that parses back to the same double. A decimal point is
			// added before any exponent when missing, so 2 gives "2." and 1E+20 gives "1.E+20".
			string str = d.ToString("R", CultureInfo.InvariantCulture);
			if (str.Contains("."))
				return str;
			int e = str.IndexOfAny(new char[] { 'E', 'e' });
			return e < 0 ? str + "." : str.Substring(0, e) + "." + str.Substring(e);
		}
		public static string DoubleOptionalToString(double d) { return double.IsNaN(d) ? "$" : DoubleToString(d); }
		public static string IntToString(int i) { return i.ToString(CultureInfo.InvariantCulture); }
		/// <summary>
		/// int.MinValue, which ParseInt returns for $, and int.MaxValue are both written as unset.
		/// </summary>
		public static string IntOptionalToString(int i) { return (i == int.MinValue || i == int.MaxValue) ? "$" : IntToString(i); }
		public static string BoolToString(bool b) { return b ? ".T." : ".F."; }
		public static string LinkToString(int id) { return id > 0 ? "#" + id : "$"; }
		public static string ObjToLinkString(ISTEPEntity entity) { return entity == null ? "$" : "#" + entity.StepId; }
		public static string ListLinksToString(IEnumerable<int> ids) { return "(" + string.Join(",", ids.Select(x => "#" + x)) + ")"; }

		/// <summary>Text as a STEP string body: quotes and backslashes doubled, other than printable ASCII as \X2\hhhh\X0\.</summary>
		public static string Encode(string str)
		{
			if (string.IsNullOrEmpty(str))
				return "";
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < str.Length)
			{
				char c = str[i];
				if (c == '\'')
					sb.Append("''");
				else if (c == '\\')
					sb.Append("\\\\");
				else if (c >= 32 && c < 127)
					sb.Append(c);
				else
				{
					// A whole run of characters outside printable ASCII shares one \X2\...\X0\
					// group, with four upper-case hex digits per UTF-16 unit, so "é" gives
					// \X2\00E9\X0\.
					sb.Append("\\X2\\");
					while (i < str.Length && (str[i] < 32 || str[i] >= 127))
					{
						sb.Append(((int)str[i]).ToString("X4"));
						i++;
					}
					sb.Append("\\X0\\");
					// The inner loop has already moved i past the run, so the shared i++ is
					// skipped.
					continue;
				}
				i++;
			}
			return sb.ToString();
		}
		/// <summary>The reverse of Encode, also reading \X\hh and \S\c.</summary>
		public static string Decode(string str)
		{
			if (string.IsNullOrEmpty(str))
				return "";
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < str.Length)
			{
				char c = str[i];
				if (c == '\'' && i + 1 < str.Length && str[i + 1] == '\'')
				{
					sb.Append('\'');
					i += 2;
				}
				else if (c == '\\')
				{
					if (string.CompareOrdinal(str, i, "\\\\", 0, 2) == 0)
					{
						sb.Append('\\');
						i += 2;
					}
					else if (string.CompareOrdinal(str, i, "\\X2\\", 0, 4) == 0)
					{
						// Without a closing \X0\ the group runs to the end of the text. A last
						// chunk of fewer than four digits is dropped, and a non-hex chunk makes
						// Convert.ToInt32 throw FormatException.
						int end = str.IndexOf("\\X0\\", i + 4, StringComparison.Ordinal);
						if (end < 0)
							end = str.Length;
						string hex = str.Substring(i + 4, end - i - 4);
						for (int j = 0; j + 4 <= hex.Length; j += 4)
							sb.Append((char)Convert.ToInt32(hex.Substring(j, 4), 16));
						i = Math.Min(str.Length, end + 4);
					}
					else if (string.CompareOrdinal(str, i, "\\X\\", 0, 3) == 0 && i + 5 <= str.Length)
					{
						// \X\hh is one character from two hex digits; for example, \X\E9 gives é.
						sb.Append((char)Convert.ToInt32(str.Substring(i + 3, 2), 16));
						i += 5;
					}
					else if (string.CompareOrdinal(str, i, "\\S\\", 0, 3) == 0 && i + 3 < str.Length)
					{
						// \S\c shifts c up by 128: \S\i (105) gives character 233, é.
						sb.Append((char)(str[i + 3] + 128));
						i += 4;
					}
					else
					{
						// Any other backslash is copied literally.
						sb.Append(c);
						i++;
					}
				}
				else
				{
					sb.Append(c);
					i++;
				}
			}
			return sb.ToString();
		}
	}
}
