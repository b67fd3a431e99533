/*
 * Static text helpers that read line-based input and pick values out of it. Input comes from a
 * path, a file chosen in a dialog, or the clipboard. Both ReadLines and ReadClipboardLines pass
 * the raw text to SplitLines, which splits it at separator characters and then lets
 * JoinContinuedLines merge continued lines. Single lines are then broken up by SplitWords or
 * SplitFields, the tag helpers read and rewrite {key:value} groups, and the point parsers turn
 * bracketed coordinate lists into tuples. The static char fields are shared, mutable settings that
 * change splitting and skipping for every caller.
 */
using ZenviNia;
using ZenviNia.SolviFen;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;

internal static class TextParsing
{
    /// <summary>
    /// Same character as newLine; JoinContinuedLines puts it between the parts of a continued line.
    /// </summary>
    internal static char lineFeed = (char)10;  //Line feed
    /// <summary>
    /// IsSkipLine runs its blank-line check only when this has been set to something other than
    /// '\n'.
    /// </summary>
    internal static char newLine = '\n';
    /// <summary>
    /// A line ending with this character is joined to the next one; setting it to '~' turns joining
    /// off in JoinContinuedLines.
    /// </summary>
    internal static char continuationChar = '_';
    /// <summary>
    /// Every character of the resource string is a separator for SplitLines, so any single one of
    /// them ends a line.
    /// </summary>
    internal static char[] lineSeparators = StringResources.Get(191766).ToCharArray();
    /// <summary>
    /// Splits text at the first opening marker: the part before it is returned, and the part after
    /// it, up to the closing marker or the end, is parsed into number. For a name, the marker, 12
    /// and the closing marker, it returns the name and sets number to 12. A part that does not
    /// parse sets number to 1. The + 1 skips one character, so the opening marker is taken as one
    /// character long.
    /// </summary>
    internal static string SplitTrailingNumber(string text, ref int number)
    {
        int markerIndex = text.IndexOf(StringResources.Get(191939));
        if (markerIndex >= 0)
        {
            int closeIndex = text.IndexOf(StringResources.Get(191941));
            string value = "";
            if (closeIndex < 0)
            {
                value = text.Substring(markerIndex + 1);
            }
            else
            {
                value = text.Substring(markerIndex + 1, closeIndex - markerIndex - 1);
            }
            if (!int.TryParse(value, out number))
            {
                number = 1;
            }
            return text.Substring(0, markerIndex);
        }
        // With no opening marker, number falls back to 1, and the text is still cut at a closing
        // marker if one is present.
        number = 1;
        markerIndex = text.IndexOf(StringResources.Get(191941));
        if (markerIndex < 0)
        {
            return text;
        }
        return text.Substring(0, markerIndex);
    }
    /// <summary>
    /// Cuts text at the first occurrence of the first marker; the second marker is tried only when
    /// the first is absent, and with neither the text comes back whole.
    /// </summary>
    internal static string TrimAtMarker(string text)
    {
        int markerIndex = text.IndexOf(StringResources.Get(191943));
        if (markerIndex < 0)
        {
            markerIndex = text.IndexOf(StringResources.Get(191961));
            if (markerIndex < 0)
            {
                return text;
            }
        }
        return text.Substring(0, markerIndex);
    }
    /// <summary>
    /// GetRange keeps Count - count - 1 words, so count + 1 words go from the end: five words with
    /// count 1 leave the first three. JoinWords needs at least one word left.
    /// </summary>
    internal static string DropLastWords(string text, int count)
    {
        List<string> list = TextParsing.SplitWords(text);
        return TextParsing.JoinWords(list.GetRange(0, list.Count - count - 1));
    }
    /// <summary>
    /// Reads words[0] directly, so the list must not be empty; a single word comes back unchanged.
    /// </summary>
    internal static string JoinWords(List<string> words)
    {
        string text = words[0];
        for (int i = 1; i < words.Count; i++)
        {
            text = text + StringResources.Get(191954) + words[i];
        }
        return text;
    }
    /// <summary>
    /// Expects exactly three parts after splitting on the resource characters, each parsed with
    /// NumberStyles.Any. A wrong part count or any part that fails to parse yields Vector3d.Unset,
    /// which callers can test for.
    /// </summary>
    internal static Vector3d ParseVector(string text)
    {
        string[] parts = text.Split(StringResources.Get(191956).ToCharArray());
        if (parts.GetUpperBound(0) == 2)
        {
            if (double.TryParse(parts[0], NumberStyles.Any, valleBex.ni, out double x))
            {
                if (double.TryParse(parts[1], NumberStyles.Any, valleBex.ni, out double y))
                {
                    if (double.TryParse(parts[2], NumberStyles.Any, valleBex.ni, out double z))
                    {
                        Vector3d vector = default(Vector3d);
                        vector.X = x;
                        vector.Y = y;
                        vector.Z = z;
                        return vector;
                    }
                }
            }
        }
        return Vector3d.Unset;
    }
    /// <summary>
    /// Skips everything up to the first letter and returns the run of letters that starts there:
    /// 12abc3d gives abc, and text with no letter gives an empty string.
    /// </summary>
    internal static string FirstWord(string value)
    {
        int i = 0;
        while (i < value.Length)
        {
            char c = value[i++];
            bool is_ = char.IsLetter(c);
            if (is_)
            {
                string text = c.ToString();
                while (i < value.Length)
                {
                    c = value[i++];
                    if (!char.IsLetter(c))
                    {
                        return text;
                    }
                    text += c.ToString();
                }
                return text;
            }
        }
        return "";
    }
    /// <summary>
    /// Inserts the resource separator wherever a run of digits meets a run of letters, in either
    /// order: 12ab gives 12, the separator, then ab. Any other character clears both flags, so
    /// 12-ab comes back unchanged.
    /// </summary>
    internal static string SeparateDigitsAndLetters(string value)
    {
        string text = "";
        bool inDigits = false;
        bool inLetters = false;
        char[] chars = value.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            char c = chars[i];
            if (char.IsDigit(c))
            {
                inDigits = true;
                if (inLetters)
                {
                    inLetters = false;
                    text = text + StringResources.Get(191918) + c.ToString();
                    continue;
                }
                text += c.ToString();
                continue;
            }
            if (char.IsLetter(c))
            {
                inLetters = true;
                if (inDigits)
                {
                    inDigits = false;
                    text = text + StringResources.Get(191918) + c.ToString();
                    continue;
                }
                text += c.ToString();
                continue;
            }
            inDigits = false;
            inLetters = false;
            text += c.ToString();
        }
        return text;
    }
    /// <summary>
    /// Returns the text before the first ')' that has no matching '(' earlier in str, so a(b)c)d
    /// gives a(b)c; with no such bracket the result is empty. It suits a string that begins just
    /// after an opening bracket.
    /// </summary>
    public static string TextBeforeClosingBracket(string str)
    {
        int depth = 0;
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if (c == '(')
            {
                depth++;
            }
            if (c == ')')
            {
                if (depth == 0)
                {
                    return str.Substring(0, i);
                }
                depth--;
            }
        }
        return "";
    }

    /// <summary>
    /// Splits on runs of whitespace after removing every occurrence of a resource string and
    /// skipping leading whitespace. A double-quoted section keeps its spaces, and the closing quote
    /// ends the word, so a "b c" d gives a, b c and d. An empty pair of quotes adds an empty entry,
    /// and an unclosed quote runs to the end of the line.
    /// </summary>
    internal static List<string> SplitWords(string line)
    {
        string text = "";
        List<string> list = new List<string>();
        line = line.Replace(StringResources.Get(191928), "");
        int length = line.Length;
        int i;
        for (i = 0; i < length && char.IsWhiteSpace(line[i]); i++)
        {
        }
        while (i < length)
        {
            if (line[i] == '"')
            {
                i++;
                while (i < length && line[i] != '"')
                {
                    text += line[i++].ToString();
                }
            }
            if (i >= length)
            {
                break;
            }
            if (char.IsWhiteSpace(line[i]) || line[i] == '"')
            {
                list.Add(text.Trim());
                text = "";
                // Skips the rest of the whitespace run; stepping back one lets the i++ at the loop
                // end land on the next word's first character.
                for (i++; i < length && char.IsWhiteSpace(line[i]); i++)
                {
                }
                if (i < length && !char.IsWhiteSpace(line[i]))
                {
                    i--;
                }
            }
            else
            {
                text += line[i].ToString();
            }
            i++;
        }
        // The last word has no whitespace after it, so it is added here; trailing whitespace
        // leaves text empty and adds nothing.
        if (text != "")
        {
            list.Add(text.Trim());
        }
        return list;
    }
    /// <summary>
    /// Splits on separator after removing every occurrence of a resource string and skipping
    /// leading whitespace. A run of separators counts as one, so a,,b gives a and b, while a
    /// leading separator adds an empty first field.
    /// </summary>
    internal static List<string> SplitFields(string line, char separator)
    {
        string text = "";
        List<string> result = new List<string>();
        line = line.Replace(StringResources.Get(191922), "");
        int length = line.Length;
        int i;
        for (i = 0; i < length && char.IsWhiteSpace(line[i]); i++)
        {
        }
        while (i < length)
        {
            // A quoted section replaces whatever the field held so far, starting from a
            // resource-string prefix; the else branch below then appends the closing quote as
            // ordinary text.
            if (line[i] == '"')
            {
                text = StringResources.Get(191924);
                i++;
                while (i < line.Length && line[i] != '"')
                {
                    text += line[i++].ToString();
                }
            }
            if (line[i] == separator)
            {
                result.Add(text);
                text = "";
                // Steps past the whole run of separators, then back one so the i++ below lands on
                // the next field's first character.
                for (i++; i < length && line[i] == separator; i++)
                {
                }
                i--;
            }
            else
            {
                if (i < length)
                {
                    text += line[i].ToString();
                }
            }
            i++;
        }
        if (text != "")
        {
            result.Add(text);
        }
        return result;
    }
    /// <summary>
    /// Removes one leading and one trailing marker character when present; both ends are tested on
    /// the original value.
    /// </summary>
    internal static string StripQuotes(string value)
    {
        string text = value;
        if (value.StartsWith(StringResources.Get(191886)))
        {
            text = value.Substring(1);
        }
        if (value.EndsWith(StringResources.Get(191886)))
        {
            text = text.Substring(0, text.Length - 1);
        }
        return text;
    }
    /// <summary>
    /// Accepts every name.
    /// </summary>
    internal static bool IsValidName(string name)
    {
        return true;
    }
    /// <summary>
    /// True for a line that begins with the resource prefix, compared without case in the current
    /// culture. When newLine has been changed from '\n', a line with only whitespace before a
    /// newLine character is also skipped; an all-whitespace line without that character is not.
    /// </summary>
    internal static bool IsSkipLine(string line)
    {
        if (line.StartsWith(StringResources.Get(191876), StringComparison.CurrentCultureIgnoreCase))
        {
            return true;
        }
        if (TextParsing.newLine != '\n')
        {
            int i = 0;
            while (i < line.Length)
            {
                char c = line[i];
                if (c == TextParsing.newLine)
                {
                    return true;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns null for a null or empty path or a missing file, so an empty result from ChooseFile
    /// also ends here as null. The whole file is read with the encoding named by a resource string,
    /// and the reader is closed before splitting.
    /// </summary>
    internal static List<string> ReadLines(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        if (!File.Exists(path))
        {
            return null;
        }
        StreamReader streamReader = new StreamReader(path, Encoding.GetEncoding(StringResources.Get(191859)));
        string content = streamReader.ReadToEnd();
        streamReader.Close();
        return TextParsing.SplitLines(content);
    }
    /// <summary>
    /// value receives the chosen path, or an empty string when the dialog is cancelled, in which
    /// case the list is null.
    /// </summary>
    internal static List<string> ReadLinesFromUserFile(string filter, out string value)
    {
        value = TextParsing.ChooseFile(filter);
        return ReadLines(value);
    }
    /// <summary>
    /// CheckFileExists makes the dialog itself refuse names of missing files; a null filter leaves
    /// the dialog's default filter in place.
    /// </summary>
    internal static string ChooseFile(string filter)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        if (filter != null)
        {
            openFileDialog.Filter = filter;
        }
        openFileDialog.CheckFileExists = true;
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            return openFileDialog.FileName;
        }
        return "";
    }
    /// <summary>
    /// Reads the clipboard as plain text and splits it the same way as file content.
    /// </summary>
    internal static List<string> ReadClipboardLines()
    {
        IDataObject dataObject = Clipboard.GetDataObject();
        return SplitLines(dataObject.GetData(DataFormats.Text).ToString());
    }
    /// <summary>
    /// Removes every occurrence of a resource string, splits at any separator character, then
    /// merges continued lines.
    /// </summary>
    internal static List<string> SplitLines(string content)
    {
        string[] array = content.Replace(StringResources.Get(191808), string.Empty).Split(TextParsing.lineSeparators);
        return JoinContinuedLines(array);
    }
    /// <summary>
    /// With continuationChar set to '~', the lines are copied as they are, untrimmed. Otherwise
    /// each line is trimmed, and while it ends with the continuation character, that character is
    /// dropped and the next trimmed line is appended after lineFeed. Lines "a _", "b", "c" give "a
    /// " plus lineFeed plus "b", then "c". A last line ending in the character simply loses it.
    /// </summary>
    internal static List<string> JoinContinuedLines(string[] lines)
    {
        List<string> list = new List<string>();
        int upperBound = lines.GetUpperBound(0);
        if (TextParsing.continuationChar == '~')
        {
            list.AddRange(lines);
            return list;
        }
        string continuation = Convert.ToString(TextParsing.continuationChar);
        for (int i = 0; i <= upperBound; i++)
        {
            string line = lines[i];
            line = line.Trim();
            while (line.EndsWith(continuation))
            {
                line = line.Substring(0, line.Length - 1);
                // Advancing i here also makes the for loop skip the line just merged.
                i++;
                if (i > upperBound)
                {
                    break;
                }
                string nextLine = lines[i];
                nextLine = nextLine.Trim();
                line = line + Convert.ToString(TextParsing.lineFeed) + nextLine;
            }
            list.Add(line);
        }
        return list;
    }
    /// <summary>
    /// Returns everything after the first marker, taken as one character long, or an empty string
    /// when the marker is absent.
    /// </summary>
    internal static string TextAfterMarker(string text)
    {
        int markerIndex = text.IndexOf(StringResources.Get(191810));
        if (markerIndex < 0)
        {
            return "";
        }
        return text.Substring(markerIndex + 1);
    }
    /// <summary>
    /// Reads tags written as {key:value} groups, ignoring text between them, and returns the value
    /// of the first key that matches without case: {a:1}{B:2} with key b gives 2. Null or empty
    /// tags give an empty string, but a missing key gives null, so callers can tell the two apart.
    /// </summary>
    internal static string GetTagValue(string tags, string key)
    {
        if (string.IsNullOrEmpty(tags))
        {
            return "";
        }
        int i = 0;
        int length = tags.Length;
        char c;
        while (i < length)
        {
            while (i < length && '{' != tags[i++])
            {
            }
            string tagKey = "";
            while (i < length && ':' != (c = tags[i++]))
            {
                tagKey += c.ToString();
            }
            string tagValue = "";
            while (i < length && '}' != (c = tags[i++]))
            {
                tagValue += c.ToString();
            }
            if (string.Compare(tagKey, key, true) == 0)
            {
                return tagValue;
            }
        }
        return null;
    }
    /// <summary>
    /// Rebuilds tags without any group whose key matches without case. Text before each '{' is
    /// copied through, and each kept group is rewritten from its key and value with resource-string
    /// delimiters. tags must not be null.
    /// </summary>
    internal static string RemoveTag(string tags, string key)
    {
        int i = 0;
        int length = tags.Length;
        string text = "";
        while (i < length)
        {
            char c;
            while (i < length && '{' != (c = tags[i++]))
            {
                text += c.ToString();
            }
            string tagKey = "";
            while (i < length && ':' != (c = tags[i++]))
            {
                tagKey += c.ToString();
            }
            string tagValue = "";
            while (i < length && '}' != (c = tags[i++]))
            {
                tagValue += c.ToString();
            }
            if (string.Compare(tagKey, key, true) != 0)
            {
                text = text + StringResources.Get(191812) + tagKey + StringResources.Get(191814) + tagValue + StringResources.Get(191832);
            }
        }
        return text;
    }
    /// <summary>
    /// Rewrites each group from its key, putting value in place of the old value for every key that
    /// matches without case. A new key and value group is appended when none matched, so empty tags
    /// yield just that group. Output delimiters come from resource strings, while input is read
    /// with literal '{', ':' and '}'.
    /// </summary>
    internal static string SetTagValue(string tags, string key, string value)
    {
        int i = 0;
        int length = tags.Length;
        string text = "";
        bool found = false;
        while (i < length)
        {
            string tagValue = "";
            char c;
            while (i < length && '{' != (c = tags[i++]))
            {
                text += c.ToString();
            }
            string tagKey = "";
            while (i < length && ':' != (c = tags[i++]))
            {
                tagKey += c.ToString();
            }
            text = text + StringResources.Get(191834) + tagKey + StringResources.Get(191836);
            while (i < length && '}' != (c = tags[i++]))
            {
                tagValue += c.ToString();
            }
            if (string.Compare(tagKey, key, true) == 0)
            {
                found = true;
                text = text + value + StringResources.Get(191838);
            }
            else
            {
                text = text + tagValue + StringResources.Get(191838);
            }
        }
        if (!found)
        {
            text = text + StringResources.Get(191834) + key + StringResources.Get(191836) + value + StringResources.Get(191838);
        }
        return text;
    }
    /// <summary>
    /// Parses text shaped like ((1,2,3),(4,5,6)). Parsing starts at index 2, past both opening
    /// brackets, and each point is read as x up to ',', y up to ',' and z up to ')'. A ')' directly
    /// after a point ends the list; otherwise i skips two characters, the separator and the next
    /// '('. No other characters may sit between points. Text equal to a resource string gives an
    /// empty array.
    /// </summary>
    internal static Tuple<double, double, double>[] ParsePoints3d(string points)
    {
        double x = 0.0;
        double y = 0.0;
        double z = 0.0;
        int length = points.Length;
        int capacity = 100;
        Tuple<double, double, double>[] buffer = new Tuple<double, double, double>[capacity];
        if (points == StringResources.Get(191785))
        {
            return new Tuple<double, double, double>[0];
        }
        string text = "";
        int i = 2;
        int j = 0;
        while (true)
        {
            char c;
            x = 0.0;
            y = 0.0;
            z = 0.0;
            while (true)
            {
                c = points[i];
                if (c == ',')
                {
                    x = double.Parse(text, valleBex.niDOT);
                    text = "";
                    break;
                }
                text += c.ToString();
                i++;
            }
            for (i++; i < length; i++)
            {
                c = points[i];
                if (c == ',')
                {
                    y = double.Parse(text, valleBex.niDOT);
                    text = "";
                    break;
                }
                text += c.ToString();
            }
            for (i++; i < length; i++)
            {
                c = points[i];
                if (c == ')')
                {
                    z = double.Parse(text, valleBex.niDOT);
                    text = "";
                    // The buffer starts with 100 slots and grows a hundredfold when full, from 100
                    // to 10000, keeping the points so far; at the end the result is cut down to j
                    // entries.
                    if (j == capacity)
                    {
                        Tuple<double, double, double>[] fullBuffer = buffer;
                        capacity *= 100;
                        buffer = new Tuple<double, double, double>[capacity];
                        fullBuffer.CopyTo(buffer, 0);
                    }
                    buffer[j++] = new Tuple<double, double, double>(x, y, z);
                    break;
                }
                text += c.ToString();
            }
            c = points[++i];
            if (c == ')')
            {
                break;
            }
            i++;
            i++;
        }
        Tuple<double, double, double>[] result = new Tuple<double, double, double>[j];
        for (int k = 0; k < j; k++)
        {
            result[k] = buffer[k];
        }
        return result;
    }
    /// <summary>
    /// Same scan as ParsePoints3d, but for pairs shaped like ((1,2),(3,4)), with the same
    /// resource-string check for an empty array and the same buffer growth.
    /// </summary>
    internal static Tuple<double, double>[] ParsePoints2d(string points)
    {
        double x = 0.0;
        double y = 0.0;
        int length = points.Length;
        int capacity = 100;
        Tuple<double, double>[] buffer = new Tuple<double, double>[capacity];
        if (points == StringResources.Get(191762))
        {
            return new Tuple<double, double>[0];
        }
        string text = "";
        int i = 2;
        int j = 0;
        while (true)
        {
            char c;
            x = 0.0;
            y = 0.0;
            while (true)
            {
                c = points[i];
                if (c == ',')
                {
                    x = double.Parse(text, valleBex.niDOT);
                    text = "";
                    break;
                }
                text += c.ToString();
                i++;
            }
            for (i++; i < length; i++)
            {
                c = points[i];
                if (c == ')')
                {
                    y = double.Parse(text, valleBex.niDOT);
                    text = "";
                    if (j == capacity)
                    {
                        Tuple<double, double>[] fullBuffer = buffer;
                        capacity *= 100;
                        buffer = new Tuple<double, double>[capacity];
                        fullBuffer.CopyTo(buffer, 0);
                    }
                    buffer[j++] = new Tuple<double, double>(x, y);
                    break;
                }
                text += c.ToString();
            }
            c = points[++i];
            if (c == ')')
            {
                break;
            }
            i++;
            i++;
        }
        Tuple<double, double>[] result = new Tuple<double, double>[j];
        for (int k = 0; k < j; k++)
        {
            result[k] = buffer[k];
        }
        return result;
    }
    /// <summary>
    /// Looser than ParsePoints3d: leading and trailing whitespace is ignored, and text not starting
    /// with '(' gives an empty list. After that, only characters inside each inner pair of brackets
    /// are read, so spaces, other separators and the outer ')' are passed over: ( (1,2,3) ; (4,5,6)
    /// ) gives two points.
    /// </summary>
    internal static List<Tuple<double, double, double>> ParsePointList(string points)
    {
        List<Tuple<double, double, double>> result = new List<Tuple<double, double, double>>();
        if (points == StringResources.Get(191764))
        {
            return result;
        }
        string text = "";
        int length = points.Length;
        int i;
        for (i = 0; i < length && char.IsWhiteSpace(points[i]); i++)
        {
        }
        while (char.IsWhiteSpace(points[length - 1]))
        {
            length--;
        }
        if (points[i] != '(')
        {
            return result;
        }
        i++;
        while (i < length)
        {
            if (points[i] == '(')
            {
                double x = 0.0;
                double y = 0.0;
                double z = 0.0;
                for (i++; i < length; i++)
                {
                    char c;
                    if ((c = points[i]) == ',')
                    {
                        x = double.Parse(text, valleBex.niDOT);
                        text = "";
                        break;
                    }
                    text += c.ToString();
                }
                for (i++; i < length; i++)
                {
                    char c;
                    if ((c = points[i]) == ',')
                    {
                        y = double.Parse(text, valleBex.niDOT);
                        text = "";
                        break;
                    }
                    text += c.ToString();
                }
                for (i++; i < length; i++)
                {
                    char c;
                    if ((c = points[i]) == ')')
                    {
                        z = double.Parse(text, valleBex.niDOT);
                        text = "";
                        result.Add(new Tuple<double, double, double>(x, y, z));
                        break;
                    }
                    text += c.ToString();
                }
            }
            i++;
        }
        return result;
    }
    /// <summary>
    /// Reads a reference made of '#' followed by digits and returns those digits as a number,
    /// stopping at the first non-digit: #12a gives 12. Text shorter than two characters, or not
    /// starting with '#', gives 0.
    /// </summary>
    internal static int ParseReferenceNumber(string reference)
    {
        if (reference.Length >= 2)
        {
            if (reference[0] != '#')
            {
                return 0;
            }
            int length = reference.Length;
            int i = 1;
            string text = "";
            while (i < length)
            {
                char c;
                if (!char.IsDigit(c = reference[i]))
                {
                    break;
                }
                text += c.ToString();
                i++;
            }
            return int.Parse(text);
        }
        return 0;
    }
}
