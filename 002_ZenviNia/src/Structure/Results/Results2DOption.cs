namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// How shell results are reported: from the top or the bottom face, and signed or as
    /// magnitudes.
    /// </summary>
    public class Results2DOption
    {
        public bool mTopSurface = true;
        public bool mAbsoluteXYZ = false;
        public Results2DOption() { }
        public Results2DOption(bool topSurface, bool absoluteXYZ, int i, int j)
        {
            mTopSurface = topSurface;
            mAbsoluteXYZ = absoluteXYZ;
        }
    }
}
