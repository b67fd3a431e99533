namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// How frame results are reported: at every station or at the frame ends only, and signed or
    /// as magnitudes.
    /// </summary>
    public class Results1DOption
    {
        public bool mIntermediate = false;
        public bool mAbsoluteXYZ = false;
        public Results1DOption() { }
        public Results1DOption(bool absoluteXYZ) { mAbsoluteXYZ = absoluteXYZ; }
    }
}
