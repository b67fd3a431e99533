namespace ZenviNia.Structure
{
    /// <summary>
    /// Options for meshing a brep into finite elements: the planar tolerance of the brep (negative
    /// for the document's tolerance), the first element and node ids, and the drilling flag.
    /// </summary>
    public class Options2D
    {
        public bool mDrilling = true;
        public double mBrepTol = -1;
        public int mBrepRelative = 1;
        public int mRestraint = 1;
        public Options2D() { }
        public Options2D(bool drilling, double brepTol, int brepRelative, int restraint)
        {
            mDrilling = drilling;
            mBrepTol = brepTol;
            mBrepRelative = brepRelative;
            mRestraint = restraint;
        }
    }
}
