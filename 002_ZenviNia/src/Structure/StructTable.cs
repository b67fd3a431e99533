namespace ZenviNia.Structure
{
    /// <summary>
    /// Field keys the grid axis and grid line tables share; they carry plain names.
    /// </summary>
    internal static class StructTable
    {
        internal const string key_force = "Force";
        internal const string key_componentModel = "ComponentModel";
    }
}
