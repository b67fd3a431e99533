using System;
using Rhino;
using Rhino.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

internal class AppStrings
{
    internal static string AppTitle { get { return kAppTitle; } }
    internal static string kAppName = "APP_NAME";
    internal static string kAppTitle = "APP_TITLE";
}

namespace ZenviNia
{
    public static class Timestamp
    {
        /// <summary>
        /// Ticks are fixed at build time; MelmeBexOptions turns this value into its stored date
        /// string.
        /// </summary>
        public static DateTime BuildAt => new DateTime(639258650919047149L); // read-only
        public static string TimeStampedBy => "builder@build.example";
    }
}
