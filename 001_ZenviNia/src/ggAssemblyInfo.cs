namespace ZenviNia
{
    internal class ggAssemblyInfo
    {
        /// <summary>
        /// This version string is set by hand and is separate from the assembly version.
        /// </summary>
        internal static string mVersion = "25.10.23.7";
    }
}
