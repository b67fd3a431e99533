/*
 * Shared helpers for the plug-in: number formats and angle constants, text splitting, and parsing
 * of dates, feet-and-inches values and numbers embedded in text. It also covers colour packing,
 * contour colour ramps and name-based GUID generation. TryParse and extractInitialNumber parse
 * with the static ni, which setDot and setComma swap. ReadSettings and the appSettings string
 * constructor call FromString to turn stored text back into field values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using Rhino.Geometry;
using Rhino;
using Rhino.Runtime;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Security.Cryptography;
using System.Drawing;

internal static class ggMathConstants
{
    /// <summary>
    /// 1 - 1/sqrt(2), about 0.2929.
    /// </summary>
    internal static double ONE_MINUS_INV_ROOT2 = 1.0 - 1.0 / Math.Sqrt(2.0);
}

namespace ZenviNia
{
    public static class valleBex
    {
        /// <summary>
        /// ni is the active format. niDOT (en-GB, '.' decimal) and niCOMMA (fr-FR, ',' decimal) are
        /// the presets it can be switched to.
        /// </summary>
        public static NumberFormatInfo ni, niDOT, niCOMMA;
        public static double DEGREES_TO_RADIANS, RADIANS_TO_DEGREES;
        public static double TWOPI, HALFPI;
        // Field separators of the result and load text lines. Their text is hidden in the source:
        // each gives its own name.
        public static readonly string ika = nameof(ika), ikb = nameof(ikb), ike = nameof(ike), ikf = nameof(ikf), ikg = nameof(ikg), ikh = nameof(ikh), ikj = nameof(ikj), ikk = nameof(ikk);
        public static readonly string ikl = nameof(ikl), ikm = nameof(ikm), ikn = nameof(ikn), iko = nameof(iko), iku = nameof(iku), jh = nameof(jh), kha = nameof(kha);
        // Records are split on tabs (see split), and a backslash there ends the line, so names
        // written into a record have both replaced.
        public static readonly string Delimiter = "\t", cls = "\\", DelimiterReplacement = "_";
        public static readonly char[] csComma = new char[] { ',' }, csUnderscore = new char[] { '_' };
        public static void warningsOLE(bool enable) { Rhino.Runtime.HostUtils.DisplayOleAlerts(enable); }
        /// <summary>
        /// Encoding.ASCII replaces characters outside 7-bit ASCII with '?'.
        /// </summary>
        public static string ASCII(string s) { return Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(s)); }
        /// <summary>
        /// Returns the previous format so the caller can restore ni afterwards; setComma below
        /// works the same way.
        /// </summary>
        public static NumberFormatInfo setDot() { NumberFormatInfo info = ni; ni = niDOT; return info; }
        public static NumberFormatInfo setComma() { NumberFormatInfo info = ni; ni = niCOMMA; return info; }
        static valleBex()
        {
            CultureInfo ci = new CultureInfo("en-GB");
            // ni and niDOT are separate clones of the same format, so changing members of one does
            // not affect the other.
            ni = (NumberFormatInfo)ci.NumberFormat.Clone();
            niDOT = (NumberFormatInfo)ci.NumberFormat.Clone();
            niCOMMA = (NumberFormatInfo)new CultureInfo("fr-FR").NumberFormat.Clone();
            DEGREES_TO_RADIANS = (Math.PI / 180.0);
            RADIANS_TO_DEGREES = (180.0 / Math.PI);
            TWOPI = Math.PI * 2.0;
            HALFPI = Math.PI / 2.0;
        }

        static internal System.Windows.Forms.IWin32Window win { get { return RhinoApp.MainApplicationWindow; } }

        public static void SetClipboardText(string text)
        {
            // Null or empty text is ignored, and the clipboard is left unchanged.
            if (String.IsNullOrEmpty(text))
                return;
            System.Windows.Forms.Clipboard.SetText(text);
        }

        /// <summary>
        /// NumberStyles.Integer accepts only digits, an optional sign and surrounding white space.
        /// value keeps its previous content when parsing fails.
        /// </summary>
        public static bool TryParse(string text, ref int value)
        {
            int v;
            if (!int.TryParse(text, NumberStyles.Integer, ni, out v))
                return false;
            value = v;
            return true;
        }

        public static void printMessage(string msg)
        {
            RhinoApp.Write(msg + "\n");
        }

        /// <summary>
        /// Expects an eight-digit year-month-day part, optionally followed by '_' and a four-digit
        /// hour-minute part, which is the shape ggDateToString writes with incTime. Returns false
        /// only when the first part is shorter than eight characters; non-digits make int.Parse
        /// throw. Seconds are always zero.
        /// </summary>
        public static bool parseSSIDate(string dateString, ref DateTime date)
        {
            string[] strVec = dateString.Split(new char[] { '_' });
            string first = strVec[0];
            string second = "";
            if (strVec.GetUpperBound(0) > 0)
                second = strVec[1];
            if (first.Length < 8)
                return false;
            date = new DateTime(int.Parse(dateString.Substring(0, 4)), int.Parse(dateString.Substring(4, 2)), int.Parse(dateString.Substring(6, 2)));
            if (second != "")
                date = new DateTime(date.Year, date.Month, date.Day, int.Parse(second.Substring(0, 2)), int.Parse(second.Substring(2, 2)), 0);
            return true;
        }
        /// <summary>
        /// Zero-pads month, day, hour and minute to two digits. With incTime, the time follows an
        /// underscore.
        /// </summary>
        public static string ggDateToString(DateTime ggDate, bool incTime)
        {
            string month = "";
            if (ggDate.Month < 10)
                month = "0";
            string day = "";
            if (ggDate.Day < 10)
                day = "0";
            string dateStr = ggDate.Year.ToString() + month + ggDate.Month.ToString() + day + ggDate.Day.ToString();
            if (!incTime)
                return dateStr;
            string hour = "";
            string min = "";
            if (ggDate.Hour < 10)
                hour = "0";
            if (ggDate.Minute < 10)
                min = "0";
            dateStr += "_" + hour + ggDate.Hour.ToString() + min + ggDate.Minute.ToString();
            return dateStr;
        }

        /// <summary>
        /// Converts a feet-inches string to decimal feet. Feet end at an apostrophe, whole inches
        /// end at a hyphen before an inch fraction, and a bare fraction counts as inches. Example:
        /// "-5'3-1/2" gives mod -1, ft 5, value1 3 and rest "1/2"; value1 becomes 3.5, so the
        /// result is -(5 + 3.5/12) = -5.2917.
        /// </summary>
        public static double FractionalFeetToNumber(string value)
        {
            double ft = 0.0;
            double mod = 1.0;
            // Only an inch mark preceded by a space is removed.
            value = value.Trim().Replace(" \"", "");
            if (string.IsNullOrEmpty(value))
                return 0;
            if (value[0] == '-')
            {
                mod = -1;
                value = value.Substring(1);
            }
            int index = value.IndexOf('\'');
            if (index >= 0)
            {
                // Parts that fail to parse count as 0, because TryParse sets its out value to 0 on
                // failure. These parses use the current culture, not ni.
                if (index > 0)
                    double.TryParse(value.Substring(0, index).Trim(), out ft);
                value = value.Substring(index + 1);
            }
            double value1 = 0;
            string rest = "";
            index = value.IndexOf('-');
            if (index >= 0)
            {
                if (index > 0)
                    double.TryParse(value.Substring(0, index).Trim(), out value1);
                rest = value.Substring(index + 1);
            }
            else
            {
                // Without a hyphen, text with '/' after its first character is taken as a
                // fraction, so "1/2" gives 0.5 inch; anything else is whole inches.
                index = value.IndexOf('/');
                if (index > 0)
                    rest = value;
                else
                    double.TryParse(value.Trim(), out value1);
            }
            if (!string.IsNullOrEmpty(rest))
            {
                index = rest.IndexOf('/');
                double frac = 0, denom = 0;
                // The fraction is added only when both sides of '/' parse.
                if (index > 0 && double.TryParse(rest.Substring(0, index).Trim(), out frac) && double.TryParse(rest.Substring(index + 1).Trim(), out denom))
                    value1 += frac / denom;
            }
            return mod * (ft + value1 / 12.0);
        }

        /// <summary>
        /// Skips to the first character that can begin a number, then parses ever longer substrings
        /// from there with ni, keeping the last value that parsed. index becomes that start plus
        /// the first length that failed or ran past the string. Example: "ab12.5x" starts at 2;
        /// lengths 1 to 4 parse, and "12.5x" fails at length 5, so the result is 12.5 and index is
        /// 7.
        /// </summary>
        public static double extractInitialNumber(string str, ref int index)
        {
            double result = 0, value = 0;
            string numerals = "0123456789.-+";
            int start = 0;
            while (!numerals.Contains(str[start].ToString()))
                start++;
            int valIndex = start;
            // From here on, start counts substring length rather than position.
            start = 1;
            int remaining = str.Length - valIndex;
            while (start <= remaining && double.TryParse(str.Substring(valIndex, start), NumberStyles.Any, ni, out value))
            {
                result = value;
                start++;
            }
            index = valIndex + start;
            return result;
        }

        public static string RegexPattern(string pattern) { return pattern.Replace(@"?", ".").Replace(".", @"\.").Replace(@"\?", ".").Replace(@"\*", ".*").Replace(@".*.*", @".*"); }
        /// <summary>
        /// The regex is not anchored, so a match anywhere in text counts.
        /// </summary>
        public static bool WildCardMatch(string pattern, string text, bool caseSensitive) { return new Regex(RegexPattern(pattern), caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase).IsMatch(text); }

        /// <summary>
        /// Splits on tabs. A backslash skips to the end of the line and then past any following
        /// tabs. Empty fields between tabs are kept, but a trailing empty field is dropped. A run in
        /// double quotes is read whole, tabs included; its closing quote stays in the field.
        /// </summary>
        public static string[] split(string text)
        {
            string temp = "";
            List<string> result = new List<string>();
            int c = 0;
            while (c < text.Length)
            {
                char c1 = text[c];
                if (c1 == '"')
                {
                    // Text gathered before the opening quote in the same field is dropped.
                    temp = "";
                    c++;
                    while (c < text.Length && text[c] != '"')
                        temp += text[c++].ToString();
                }
                // After a quoted run with a closing quote, c rests on that quote, and the else
                // branch appends it.
                if (text[c] == '\t')
                {
                    result.Add(temp);
                    temp = "";
                }
                else if (text[c] == '\\')
                {
                    while ((++c < text.Length))
                        if (text[c] == '\n')
                            break;
                    while ((++c < text.Length))
                        if (text[c] != '\t')
                            break;
                }
                else
                    temp += text[c].ToString();
                c++;
            }
            // Example: "a\tb\t" yields two fields and "a\t\tb" yields three, the middle one empty.
            if (temp != "")
                result.Add(temp);
            return result.ToArray();
        }
        /// <summary>
        /// Splits on any character in delims. Runs of delimiters, and delimiters at either end,
        /// produce no empty fields. Example: with comma and space as delimiters, "a, b,,c" gives a,
        /// b and c.
        /// </summary>
        public static string[] splitIgnoreConsequtive(string text, char[] delims)
        {
            string temp = "";
            List<string> result = new List<string>();
            int c = 0;
            while (c < text.Length)
            {
                char c1 = text[c];
                if (c1 == '"')
                {
                    temp = "";
                    while (c < text.Length && text[c] != '"')
                        temp += text[c++].ToString();
                }
                bool isDelim2 = false;
                char ch = text[c];
                for (int j = 0; j < delims.Length; j++)
                    if (ch == delims[j])
                    {
                        isDelim2 = true;
                        break;
                    }
                if (isDelim2)
                {
                    if (temp != "")
                    {
                        result.Add(temp);
                        temp = "";
                    }
                }
                else
                    temp += text[c].ToString();
                c++;
            }
            if (temp != "")
                result.Add(temp);
            return result.ToArray();
        }


        /// <summary>
        /// Invokes a public static FromString(string) on the type; without one, an enum is parsed
        /// by name and a number or bool converted in the invariant culture.
        /// </summary>
        public static object FromString(Type type, string value)
        {
            MethodInfo method = type.GetMethod("FromString", new Type[] { typeof(string) });
            if (method == null)
                return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return method.Invoke(null, new object[] { value });
        }

        /// <summary>
        /// Only names that start with '.' are treated as relative and resolved against the
        /// directory of basePath, or basePath itself when it has no extension.
        /// </summary>
        static internal string expandFilename(string filename, string basePath)
        {
            if (string.IsNullOrEmpty(filename))
                return "";
            else if (filename[0] != '.')
                return filename;
            // Example: filename "./data/x.csv" with basePath "folder/model.3dm" resolves against
            // "folder"; a basePath without an extension is taken as the directory itself.
            string baseDirectory = Path.HasExtension(basePath) ? Path.GetDirectoryName(basePath) : basePath;
            return Path.GetFullPath(Path.Combine(baseDirectory, filename));
        }

        /// <summary>
        /// Packs red into the low byte, green into the next and blue into the third, the reverse of
        /// Color.ToArgb's order. Color.Empty maps to -1, so it stays distinct from black, which is
        /// 0. Example: R 1, G 2, B 3 gives 3*65536 + 2*256 + 1 = 197121.
        /// </summary>
        public static int ToRGB(Color color)
        {
            if (color.IsEmpty)
                return -1;
            return color.B * 256 * 256 + color.G * 256 + color.R;
        }
        /// <summary>
        /// Inverse of ToRGB: 197121 splits into b 3 with remainder 513, then g 2 and r 1. Negative
        /// input returns Color.Empty, and alpha is always 255.
        /// </summary>
        public static Color ColorFromRGB(int i)
        {
            if (i < 0)
                return Color.Empty;
            int b = i / 65536;
            int remainder = i % 65536;
            int g = remainder / 256;
            int r = remainder % 256;
            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Non-empty colours give 0-255 components in square brackets; Color.Empty gives the
        /// unbracketed "1 1 1".
        /// </summary>
        public static string colorString(Color color)
        {
            string str = "1 1 1";
            if (color != Color.Empty)
                str = "[" + string.Format("{0:G} {1:G} {2:G}", color.R, color.G, color.B)+"]";
            return str;
        }

    /// <summary>
    /// Maps 0..1 linearly onto hue 270 down to 0 at full saturation and value, clamping outside
    /// that range. For example, 0.5 gives hue 135.
    /// </summary>
    public static Color contourColour(double percent)
        {
            if (percent <= 0)
                return HSVtoRGB(270, 100, 100);
            if (percent >= 1)
                return HSVtoRGB(0, 100, 100);
            return HSVtoRGB((1 - percent) * 270, 100, 100);
        }
        /// <summary>
        /// Grey ramp from black at 0 to white at 1. The channel is truncated, so 0.5 gives 127.
        /// </summary>
        public static Color contourGrey(double percent)
        {
            if (percent <= 0)
                return Color.FromArgb(0, 0, 0);
            if (percent >= 1)
                return Color.FromArgb(255, 255, 255);
            return Color.FromArgb((int)(255 * percent), (int)(255 * percent), (int)(255 * percent));
        }
        /// <summary>
        /// H is in degrees and S and V in percent, each clamped first. The hue is split into
        /// 60-degree sectors i with fraction f, and p, q and t are the channel levels used inside
        /// that sector. Example: H 135, S 100 and V 100 give i 2, f 0.25, p 0, q 0.75 and t 0.25,
        /// so case 2 returns (0, 255, 63).
        /// </summary>
        public static Color HSVtoRGB(double H, double S, double V)
        {
            H = Math.Max(0, Math.Min(360, H));
            S = Math.Max(0, Math.Min(100, S));
            V = Math.Max(0, Math.Min(100, V));
            double r, g, b;
            S /= 100;
            V /= 100;
            // Zero saturation gives grey at level V whatever the hue.
            if (S == 0)
            {
                b = g = r = V;
                return Color.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
            }
            H /= 60;
            int i = (int)Math.Floor(H);
            double f = H - i;
            double p = V * (1 - S);
            double q = V * (1 - S * f);
            double t = V * (1 - S * (1 - f));
            switch (i)
            {
                case 0:
                    r = V;
                    g = t;
                    b = p;
                    break;

                case 1:
                    r = q;
                    g = V;
                    b = p;
                    break;

                case 2:
                    r = p;
                    g = V;
                    b = t;
                    break;

                case 3:
                    r = p;
                    g = q;
                    b = V;
                    break;

                case 4:
                    r = t;
                    g = p;
                    b = V;
                    break;

                default:
                    r = V;
                    g = p;
                    b = q;
                    break;
            }
            return Color.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
        }

        #region Combine
        /// <summary>
        /// Name-based UUID generation as in RFC 4122. The overloads without a version use 5, the
        /// SHA-1 variant. The same namespace and name always give the same Guid.
        /// </summary>
        public static Guid Create(Guid namespaceId, string name)
        {
            return Create(namespaceId, name, 5);
        }

        public static Guid Create(Guid namespaceId, string name, int version)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            // convert the name to a sequence of octets (as defined by the standard or conventions of its namespace) (step 3)
            // ASSUME: UTF-8 encoding is always appropriate
            return Create(namespaceId, Encoding.UTF8.GetBytes(name), version);
        }

        public static Guid Create(Guid namespaceId, byte[] nameBytes)
        {
            return Create(namespaceId, nameBytes, 5);
        }

        public static Guid Create(Guid namespaceId, byte[] nameBytes, int version)
        {
            // Only 3 (MD5) and 5 (SHA-1) are accepted.
            if (version != 3 && version != 5)
                throw new ArgumentOutOfRangeException("version", "version must be either 3 or 5.");

            // convert the namespace UUID to network order (step 3)
            byte[] namespaceBytes = namespaceId.ToByteArray();
            SwapByteOrder(namespaceBytes);

            // comput the hash of the name space ID concatenated with the name (step 4)
            byte[] combinedBytes = namespaceBytes.Concat(nameBytes).ToArray();

            byte[] hash;
            using (HashAlgorithm algorithm = version == 3 ? (HashAlgorithm)MD5.Create() : SHA1.Create())
                hash = algorithm.ComputeHash(combinedBytes);

            // most bytes from the hash are copied straight to the bytes of the new GUID (steps 5-7, 9, 11-12)
            byte[] newGuid = new byte[16];
            // MD5 yields 16 bytes and SHA-1 yields 20, so only the first 16 are used.
            Array.Copy(hash, 0, newGuid, 0, 16);

            // set the four most significant bits (bits 12 through 15) of the time_hi_and_version field to the appropriate 4-bit version number from Section 4.1.3 (step 8)
            newGuid[6] = (byte)((newGuid[6] & 0x0F) | (version << 4));

            // set the two most significant bits (bits 6 and 7) of the clock_seq_hi_and_reserved to zero and one, respectively (step 10)
            newGuid[8] = (byte)((newGuid[8] & 0x3F) | 0x80);

            // convert the resulting UUID to local byte order (step 13)
            SwapByteOrder(newGuid);
            return new Guid(newGuid);
        }

        /// <summary>
        /// Guid.ToByteArray stores the first three fields little-endian. Reversing bytes 0-3, 4-5
        /// and 6-7 converts between that layout and network order, and applying it twice restores
        /// the original.
        /// </summary>
        static internal void SwapByteOrder(byte[] guid)
        {
            swap(guid, 0, 3);
            swap(guid, 1, 2);
            swap(guid, 4, 5);
            swap(guid, 6, 7);
        }

        private static void swap(byte[] guid, int left, int right)
        {
            byte temp = guid[left];
            guid[left] = guid[right];
            guid[right] = temp;
        }
        #endregion
    }
}
