/*
 * Applies cable target-force and tendon force or stress loads. Each create finds the object name
 * in Model.mData.mFrames by id and uses the load pattern's name. Cable end forces pass unscaled,
 * and any exception is printed and reported as false. Tendon loads are converted by the force and
 * length factors, and success means the program returned 0.
 */
using System;
using ZenviNia.Structure.StructLoads;
using CSiAPIv1;

namespace ZenviNia.Structure
{
    class LoadCableForce : StructLoad
    {
        internal double mForceI, mForceJ;
        internal SAP.SAPLoadPattern mSAPLoadPattern;
        internal int mCableLink;
        internal LoadCableForce() {}
        internal LoadCableForce(int objID, SAP.SAPLoadPattern pattern, double forceI, double forceJ) { mCableLink = objID;  mSAPLoadPattern = pattern; mForceI = forceI;  mForceJ = forceJ; mSAPLoadPattern = pattern; }
        internal override bool create(cSapModel sapModel, double lengthFactor, double forceFactor)
        {
            try
            {
                // The end forces are passed by ref, so the call can write back into mForceI and
                // mForceJ. Returns true only for a 0 result.
                return (sapModel.CableObj.SetLoadTargetForce(Model.mData.mFrames[mCableLink].Name, mSAPLoadPattern.Name, ref mForceI, ref mForceJ, eItemType.Objects) == 0);
            }
            catch (Exception e)
            { valleBex.printMessage(e.Message); }
            return false;
        }
    }
}
namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// Holds the seven friction and loss values that SAPLoadTendonForce copies into its own fields.
    /// </summary>
    public class SAPTendonForceAtts 
    {
        internal double mCurvatureCoeff, mWobbleCoeff, mLossAnchorage, mLossShortening, mLossCreep, mLossShrinkage, mLossSteelRelax;
        public SAPTendonForceAtts(double curvatureCoeff, double wobbleCoeff, double lossAnchorage, double lossShortening, double lossCreep, double lossShrinkage, double lossSteelRelax)
        {
            mCurvatureCoeff = curvatureCoeff;  mWobbleCoeff = wobbleCoeff;
            mLossAnchorage = lossAnchorage;   mLossShortening = lossShortening;
            mLossCreep = lossCreep;  mLossShrinkage = lossShrinkage; mLossSteelRelax = lossSteelRelax;
        }
    }
    public class SAPLoadTendonForce : StructLoads.StructLoad
    {
        public enum SAPJACKPOSITION { JACKED_I_END, JACKED_J_END, JACKED_BOTH_ENDS }
        internal SAPJACKPOSITION mJackPosition;
        internal SAPLoadPattern mSAPLoadPattern;
        internal int mTendonID;
        /// <summary>
        /// Sent as the raw ordinal without a shift: FORCE 0, STRESS 1.
        /// </summary>
        public enum SAPTENDONLOADTYPE { FORCE, STRESS }
        internal SAPTENDONLOADTYPE mTendonLoadType;// Type of tendon load pattern TENDON_LOAD_FORCE/TENDON_LOAD_STRESS
        internal double mCurvatureCoeff, mWobbleCoeff, mLossAnchorage, mLossShortening, mLossCreep, mLossShrinkage, mLossSteelRelax;
        internal bool mGetPrestressLossData = true;
        internal SAPLoadTendonForce() { }
        internal SAPLoadTendonForce(int tendonID, SAPLoadPattern pattern, SAPJACKPOSITION pos, SAPTENDONLOADTYPE loadType, double value, SAPTendonForceAtts atts, bool getPrestressLossData)
        {
            mTendonID = tendonID;
            mSAPLoadPattern = pattern;
            mLoad = value;
            mJackPosition = pos; mTendonLoadType = loadType;
            mCurvatureCoeff = atts.mCurvatureCoeff;  mWobbleCoeff = atts.mWobbleCoeff;
            mLossAnchorage = atts.mLossAnchorage;           mLossShortening = atts.mLossShortening;
            mLossCreep = atts.mLossCreep;   mLossShrinkage = atts.mLossShrinkage;      mLossSteelRelax = atts.mLossSteelRelax;
            mGetPrestressLossData = getPrestressLossData;
        }
        internal override bool create(CSiAPIv1.cSapModel sapModel, double lengthFactor, double forceFactor)
        {
            // With forceFactor 1000 and lengthFactor 1000, a FORCE load is multiplied by 1000,
            // while STRESS uses 1000 / 1e6 = 0.001.
            double mul = forceFactor;
            if (mTendonLoadType == SAPTENDONLOADTYPE.STRESS)
                mul = forceFactor / (lengthFactor * lengthFactor);
            // The wobble coefficient is divided by lengthFactor and the anchorage loss multiplied
            // by it. The other four losses use this force-per-area factor.
            double mul2 = forceFactor / (lengthFactor * lengthFactor);
            // Convert.ToBoolean turns 0 into false, so the negation returns true only when the
            // setter returns 0.
            return !Convert.ToBoolean(sapModel.TendonObj.SetLoadForceStress(Model.mData.mFrames[mTendonID].Name, mSAPLoadPattern.Name, (int)mJackPosition + 1, (int)mTendonLoadType, mLoad * mul, mCurvatureCoeff, mWobbleCoeff * 1.0 / lengthFactor, mLossAnchorage * lengthFactor, mLossShortening * mul2, mLossCreep * mul2, mLossShrinkage * mul2, mLossSteelRelax * mul2, mGetPrestressLossData, StructObj.mItemTypeObjects));
        }
    }
}
