/// <summary>
/// Extents of a section along one direction: the outer faces emd (positive side) and eme
/// (negative side), and the inner faces emf between them.
/// </summary>
internal class SectionExtents
{
    internal double emd, eme;
    internal double[] emf;
}
