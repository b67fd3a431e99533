/// <summary>
/// Extents of a section along one direction: the outer faces mOuterPositive (positive side) and mOuterNegative
/// (negative side), and the inner faces mInnerFaces between them.
/// </summary>
internal class SectionExtents
{
    internal double mOuterPositive, mOuterNegative;
    internal double[] mInnerFaces;
}
