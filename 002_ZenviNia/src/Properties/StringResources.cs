using System.Globalization;
using System.Text;

/// <summary>
/// The strings the code looks up by an integer id. Their text is not part of the source: each id
/// gives a stable placeholder that names it, "s" followed by the id.
/// </summary>
internal static class StringResources
{
    internal static string Get(int id)
    {
        return "s" + id.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// For the callers that parse the string as a Guid: the placeholder of the id in Guid form.
    /// </summary>
    internal static string GetGuidText(int id)
    {
        return GuidText(Get(id));
    }

    /// <summary>
    /// A placeholder in Guid form: its characters as hex digits, right-aligned in the 32 digits, so
    /// that each placeholder (up to 16 characters) gives its own stable Guid.
    /// </summary>
    internal static string GuidText(string placeholder)
    {
        StringBuilder hex = new StringBuilder();
        foreach (byte b in Encoding.ASCII.GetBytes(placeholder))
            hex.Append(b.ToString("x2", CultureInfo.InvariantCulture));
        string digits = hex.ToString().PadLeft(32, '0');
        return digits.Substring(0, 8) + "-" + digits.Substring(8, 4) + "-" + digits.Substring(12, 4) + "-" + digits.Substring(16, 4) + "-" + digits.Substring(20);
    }

    /// <summary>
    /// A table of strings looked up by index, such as gg.ggl: each index gives the table's name
    /// followed by the index.
    /// </summary>
    internal sealed class Table
    {
        private readonly string mName;

        internal Table(string name)
        {
            mName = name;
        }

        internal string this[int index]
        {
            get { return mName + index.ToString(CultureInfo.InvariantCulture); }
        }

        internal string GetGuidText(int index)
        {
            return GuidText(this[index]);
        }
    }
}
