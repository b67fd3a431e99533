/*
 * Holds reinforcement settings for concrete frame design. A base class keeps the longitudinal and
 * confinement rebar material names. A column subclass adds confinement type, cover, bar counts,
 * bar sizes and tie data, and a beam subclass adds top and bottom cover and four rebar areas. Each
 * subclass passes both material names to the base constructor and then copies the rest of its
 * arguments into internal fields.
 */
namespace ZenviNia.Structure.Design
{
    public class SAPDesignConcreteElementAtts
    {
        
        internal string mRebarMatLong;
        internal string mRebarMatConf;
        /// <summary>
        /// Leaves both material names null.
        /// </summary>
        public SAPDesignConcreteElementAtts() { }
        public SAPDesignConcreteElementAtts(string rebarMaterialLong, string rebarMaterialConfine)
        {
            mRebarMatLong = rebarMaterialLong;
            mRebarMatConf = rebarMaterialConfine;
        }
    }
    public class SAPDesignConcreteColumnAtts : SAPDesignConcreteElementAtts
    {
        public enum ConfineType
        {
            Ties,
            Spiral
        }
        public enum RebarPattern
        {
            Circular,
            Rectangular
        }
        /// <summary>
        /// No constructor argument sets the pattern, so it keeps the enum default, Circular.
        /// </summary>
        internal RebarPattern mRebarPattern;
        internal ConfineType mConfineType;
        internal double mCover = 0.0635;
        internal int mNumCBars = 5;
        internal int mNumR3Bars = 5;
        internal int mNumR2Bars = 5;
        internal string mSizeLong = "";
        internal string mSizeTie = "";
        internal double mSpacingTies;
        internal int mNumTwoD;
        internal int mNumThreeD;
        internal bool mDesign;
        /// <summary>
        /// Each argument other than the two material names goes one to one into a field; the rebar
        /// pattern is not among them.
        /// </summary>
        public SAPDesignConcreteColumnAtts(string rebarMaterialLong, string rebarMaterialConfine, ConfineType confinetype, double cover, int numCBars, int numR3Bars, int numR2Bars, string rebarSizeLong, string rebarSizeTie, double tieSpacing, int numTiesTwoDirc, int numTiesThreeDirc, bool design) : base(rebarMaterialLong, rebarMaterialConfine)
        {
            mConfineType = confinetype;
            mCover = cover;
            mNumCBars = numCBars;
            mNumR3Bars = numR3Bars;
            mNumR2Bars = numR2Bars;
            mSizeLong = rebarSizeLong;
            mSizeTie = rebarSizeTie;
            mSpacingTies=tieSpacing;
            mNumTwoD=numTiesTwoDirc;
            mNumThreeD=numTiesThreeDirc;
            mDesign=design;
        }
    }
    public class SAPDesignConcreteBeamAtts : SAPDesignConcreteElementAtts 
    {
        internal double mClrTop = 0.0635;
        internal double mClrBot = 0.0635;
        
        /// <summary>
        /// Four rebar areas, one for each top/bottom and left/right pairing, stored exactly as
        /// passed.
        /// </summary>
        internal double mAreaTopLeft;
        internal double mAreaTopRight;
        internal double mAreaBotLeft;
        internal double mAreaBotRight;
        public SAPDesignConcreteBeamAtts(string rebarMaterialLong, string rebarMaterialConfine, double coverTop, double coverBot, double areaTopLeft, double areaTopRight, double areaBotLeft, double areaBotRight) : base(rebarMaterialLong, rebarMaterialConfine) 
        {
            mClrTop = coverTop;
            mClrBot = coverBot;
            mAreaTopLeft = areaTopLeft;
            mAreaTopRight = areaTopRight;
            mAreaBotLeft = areaBotLeft;
            mAreaBotRight = areaBotRight;
        }
    }
}
