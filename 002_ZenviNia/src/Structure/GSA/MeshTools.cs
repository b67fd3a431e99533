/*
 * Holds mesh-generation settings for a region. RegionAttributes gathers the element, CAD, offset,
 * soil-spring and grid choices and points at a MESHTOOLS object, which holds either the
 * CM2_MESHTOOLS tuning values or the QUADBUILD step, speed and density choices.
 */
namespace ZenviNia.Structure.GSA
{
    public class MESHTOOLS { }
    public class CM2_MESHTOOLS : MESHTOOLS
    {
        public bool mCreateTriangles;
        public bool mOddElements;
        public bool mSplitQuads = true;
        public int mOptimumLevel = 3;
        public double mTarget = 1, mMaxGradient = 0.5, mShapeWeight = 0.6;
    }
    public class QUADBUILD : MESHTOOLS
    {
        public MESHGENSTEP mStep;
        public MESHGENSPEED mSpeed;
        public MESHGENDENSITY mDensity = MESHGENDENSITY.SPARSE;
    }
    public class RegionAttributes
    {
        public RegionAttributes() { }
        /// <summary>
        /// Copies ten settings. mLoID, mName, mCol, mQuadMesh and mElementSize keep their defaults
        /// instead of taking the source's values. mMeshTools is shared by reference, so edits to
        /// its fields show in both objects.
        /// </summary>
        public RegionAttributes(RegionAttributes atts)
        {
            mType = atts.mType;
            mMeshTools = atts.mMeshTools;
            mElem = atts.mElem;
            mCad = atts.mCad;
            mBandWidth = atts.mBandWidth;
            mOffset = atts.mOffset;
            mMemb = atts.mMemb;
            mSoilSpring = atts.mSoilSpring;
            mOption = atts.mOption;
            mGrid = atts.mGrid;
        }
        public MESHGenElem mElem;
        public MESHGENCAD mCad;
        public MESHINGOPTION mOption;
        public int mGrid;
        public int mLoID = 1;
        public string mName = "";
        public System.Drawing.Color mCol = System.Drawing.Color.Empty;
        public REGIONTYPE mType = REGIONTYPE.TWOD_MESH;
        public MESHGENBANDWIDTH mBandWidth = MESHGENBANDWIDTH.NO;
        public MESHGENOFFSET mOffset = MESHGENOFFSET.NO;
        public MESHGENMEMB mMemb = MESHGENMEMB.NO;
        public MESHGENSS mSoilSpring = MESHGENSS.NO;
        public bool mQuadMesh = true;
        /// <summary>
        /// New regions start with the CM2 tuning settings.
        /// </summary>
        public MESHTOOLS mMeshTools = new CM2_MESHTOOLS();
        public double mElementSize = 0.1;
    }
}
