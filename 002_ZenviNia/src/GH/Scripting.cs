/*
 * Keeps the name words as compile-time constants, so each component that joins them into a name
 * embeds the values when it is built.
 */
namespace ZenviNia.GH
{
    /// <summary>
    /// The words the load pattern and analysis option components build their names from.
    /// </summary>
    internal static class Scripting
    {
        /// <summary>
        /// Unlike the others, this value comes from nameof and equals its identifier, while the
        /// underscore names hold literals without the underscore: _Load yields "Load".
        /// </summary>
        internal const string SubAssemlySAP = nameof(SubAssemlySAP);
        internal const string _Advanced = "Advanced";
        internal const string _Decompose = "Decompose";
        internal const string _Define = "Define";
        internal const string _Force = "Force";
        internal const string _Load = "Load";
        internal const string _Moving = "Moving";
        internal const string _Options = "Options";
        internal const string _Pattern = "Pattern";
        internal const string _Results = "Results";
        internal const string _SAP = "SAP";
        internal const string _Seismic = "Seismic";
        internal const string _Special = "Special";
        internal const string _Target = "Target";
    }
}
