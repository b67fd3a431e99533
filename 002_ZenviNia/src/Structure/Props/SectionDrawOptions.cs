using Rhino.Geometry;

namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// How the members of a section are drawn, read from keywords in the section's name: whether
    /// they are drawn and merged, mitred or extended at their ends, and tapered.
    /// </summary>
    public class SectionDrawOptions
    {
        internal bool esg = false;
        internal bool mNoMerge = false, mMergeCurved = false, mMiterStart = false, mMiterEnd = false;
        internal bool esl = true;
        internal Vector3d esm = Vector3d.Unset;
        internal double mExtendStart = 0, mExtendEnd = 0;
        /// <summary>Scale of the start section (and inverse of the end section); 1 is prismatic.</summary>
        internal double mTaperRatio = 1;
        internal bool mTapered = false;
        internal bool mDraw = true;
    }
}
