/*
 * Describes a joint pattern value set from X, Y and Z start coordinates and a scale factor over a
 * group of points, and sends it to SAP through PointObj.SetPatternByXYZ. Every constructor and the
 * field initialiser use the group item type, and the group name is ALL unless the group
 * constructor replaces it.
 */
namespace ZenviNia.Structure.SAP
{
    public class JointPatternByXYZ : StructObj
    {
        public enum Restriction { AllValues, ZeroNegativeValues, ZeroPositiveValues }
        double mStartX, mStartY, mStartZ, mScaleF;
        JointPatternByXYZ.Restriction mExclRestrain;
        string mGroupName = "ALL";
        string mJointPattern = "";
        CSiAPIv1.eItemType mItemType = StructObj.mItemTypeGroup;
        public JointPatternByXYZ() : base() { }
        /// <summary>
        /// Only the pattern's name is copied, so renaming the JointPattern afterwards does not
        /// change this object; a, b and c become the start coordinates and d the scale factor.
        /// </summary>
        public JointPatternByXYZ(int id, JointPattern pattern, double a, double b, double c, double d, JointPatternByXYZ.Restriction restriction) : base(id, "")
        {
            mGroupName = "ALL";
            mJointPattern = "";
            mItemType = StructObj.mItemTypeGroup;
            mJointPattern = pattern.Name;
            mStartX = a;
            mStartY = b;
            mStartZ = c;
            mScaleF = d;
            mExclRestrain = restriction;
        }
        /// <summary>
        /// Runs the group-less constructor first, then replaces the default ALL group with
        /// groupName.
        /// </summary>
        public JointPatternByXYZ(int id, string groupName, JointPattern pattern, double a, double b, double c, double d, JointPatternByXYZ.Restriction restriction) : this(id, pattern, a, b, c, d, restriction)
        {
            mGroupName = groupName;
           mItemType = StructObj.mItemTypeGroup;
        }

      /// <summary>
      /// Restriction is passed as its enum ordinal plus one, so the order of the enum members must stay
      /// AllValues, ZeroNegativeValues, ZeroPositiveValues.
      /// </summary>
      internal bool addToModel(CSiAPIv1.cSapModel model) => model.PointObj.SetPatternByXYZ(mGroupName, mJointPattern, mStartX, mStartY, mStartZ, mScaleF, mItemType, (int)mExclRestrain + 1, false) == 0;
   }
}
