using System.Drawing;
using System.Linq;

namespace ZenviNia.Structure.Elements
{
    /// <summary>
    /// Class defining line to be meshed inside forward analysis software
    /// </summary>
    public class LineAttributes
    {
        /// <summary> StructAxis.iD of restraints local axis </summary>
        public int mAxisID;
        /// <summary> StructStep to define Release 1</summary>
        public GSA.STEPDEFINITION mStepDefinition;
        /// <summary> Load Case/Combination Id </summary>
        public int mLoID = 1;
        /// <summary> Load Case/Combination Node Id </summary>
        public int mLoNodeID = 1;
        /// <summary> Name </summary>
        public string mName = "";
        /// <summary> Colour </summary>
        public System.Drawing.Color mCol = System.Drawing.Color.Empty;
        /// <summary> Node restraints along member </summary>
        public StructNodeRestraint mRestraint = new StructNodeRestraint();
        /// <summary> Node support along member </summary>
        public StructNodeSupport mSupport = new StructNodeSupport();
        /// <summary> Element length at start</summary>
        public double mElemLenStart = 1;
        /// <summary> Element length at end</summary>
        public double mElemLenEnd = 1;
        /// <summary> Number of elements</summary>
        public int mNumElements = 5;
        /// <summary> Nominal length of child elements</summary>
        public double mSize = 1;
        /// <summary> Ratio of Start Nodes Spacing to End Node Spacing</summary>
        public double mRatio = 1;
        /// <summary> Tied interface option</summary>
        public GSA.LINETIEDINT mTiedInterface = GSA.LINETIEDINT.NO;

        /// <summary>
        /// Constructor - empty
        /// </summary>
        /// 
        public LineAttributes()
        {
        }
        /// <summary>
        /// Constructs instance from Another instance
        /// </summary>
        /// <param name="atts"></param>
        public LineAttributes(LineAttributes atts)
        {
            // The restraint and support objects are shared with the source rather than copied, so
            // a change through either instance is seen by both.
            mRestraint = atts.mRestraint;
            mSupport = atts.mSupport;
            mStepDefinition = atts.mStepDefinition;
            mElemLenStart = atts.mElemLenStart;
            mElemLenEnd = atts.mElemLenEnd;
            // mAxisID, mLoID, mLoNodeID, mName, mCol, mSize and mRatio are not copied and keep
            // their field defaults, e.g. mLoID stays 1 and mSize stays 1.
            mNumElements = atts.mNumElements;
            mTiedInterface = atts.mTiedInterface;
        }
    }
}
