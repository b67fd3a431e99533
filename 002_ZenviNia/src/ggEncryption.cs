using System;
using System.Text;

namespace ZenviNia
{
    /// <summary>
    /// Reversible encoding of the date string the settings keep in MelmeBexOptions.binary.
    /// </summary>
    internal static class ggEncryption
    {
        internal static string encrypt(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
        internal static string decrypt(string data)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(data));
        }
    }
}
