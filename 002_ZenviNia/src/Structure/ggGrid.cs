namespace ZenviNia.Structure
{
    /// <summary>
    /// Options for turning a mesh into finite elements: the tolerance factor (negative for the
    /// document's tolerance), the first element and node ids, and whether each face stays a single
    /// element.
    /// </summary>
    public class ggGrid
    {
        public double mToleranceFactor = -1;
        public int mDescription = 1;
        public int mBeamIndexMinDistance = 1;
        public bool mSingleFE = false;
        public ggGrid() { }
    }
}
