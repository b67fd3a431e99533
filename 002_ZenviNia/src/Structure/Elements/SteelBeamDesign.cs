namespace ZenviNia.Structure.Elements
{
    /// <summary>
    /// Class defining design properties for StructSteelBeam  
    /// </summary>
    public class SteelBeamDesign : StructObj
    {
        /// <summary>
        /// Enumeration for how much surface area exposed to fire during fare resistance calculations done by GSA
        /// </summary>
        public enum Exposure { EXPO_ALL, EXPO_3SIDES_PROTECT, EXPO_3SIDES_UNPROTECT }
        /// <summary>
        /// These defaults apply only to the parameterless constructor; the other constructors set
        /// the same values again explicitly.
        /// </summary>
        internal string mGrade = "S355";
        internal double mAreaRatio = 1;
        internal double mPlasticElasticIndex = 1;
        /// <summary>
        /// Left at its first enum value, EXPO_ALL, unless the full constructor supplies one.
        /// </summary>
        internal Exposure mExposure;
        private double mLyy; 
        /// <summary> Effective length about axis 1 for buckling check </summary>
        public double Lyy { get => mLyy; set => mLyy = value; }
        private double mLzz;
        /// <summary> Effective length about axis 2 for buckling check </summary>
        public double Lzz { get => mLzz; set => mLzz = value; }
        private double mLlt;
        /// <summary> Effective length for lateral torsional buckling check </summary>
        public double Llt { get => mLlt; set => mLlt = value; }
        private double mTemperature;
        /// <summary> Design Temperature for steel beam design </summary>
        public double Temperature { get => mTemperature; set => mTemperature = value; }
        /// <summary>
        /// True by default, so the designer calculates effective lengths unless this is cleared.
        /// </summary>
        private bool mCalculatedEffectiveLength = true;
        /// <summary> Flag indicating if effective length is to be calculated by the designer </summary>
        public bool CalculatedEffectiveLength { get => mCalculatedEffectiveLength; set => mCalculatedEffectiveLength = value; }
        /// <summary> Constructor </summary>
        public SteelBeamDesign() : base() { }
        /// <summary> Constructor </summary>
        public SteelBeamDesign(int id, string name) : base(id, name) {
            mGrade = "S355";
            mAreaRatio = 1;
            mPlasticElasticIndex = 1;
            mCalculatedEffectiveLength = true;
        }
        /// <summary> Constructor </summary>
        public SteelBeamDesign(int id, string name, string grade, double areaRatio, double plasticElastic, Exposure exposure) : base(id, name)
        {
            // These defaults are overwritten straight away by the arguments below, apart from
            // mCalculatedEffectiveLength, which stays true.
            mGrade = "S355";
            mAreaRatio = 1;
            mPlasticElasticIndex = 1;
            mCalculatedEffectiveLength = true;
            mGrade = grade;
            mAreaRatio = areaRatio;
            mPlasticElasticIndex = plasticElastic;
            mExposure = exposure;
        }
    }
}
