namespace ZenviNia.Structure.Props
{
    internal static class StructConstants
    {
        /// <summary>
        /// cos 45°: the middle of a quarter-circle fillet lies this fraction of the radius from
        /// its centre along each axis.
        /// </summary>
        internal const double ArcMidFactor = 0.70710678118654757;
    }
}
