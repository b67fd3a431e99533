/*
 * Carries the group flags that StructList.create passes to the analysis program's group
 * definition, in the order select, cut, steel, concrete, aluminum, cold-formed, nonlinear, bridge,
 * auto seismic, auto wind, mass and weight.
 */
namespace ZenviNia.Structure.StructLists
{
    public class SAPListOptions
    {
        /// <summary>
        /// These two default to false, while every flag on the last field line defaults to true.
        /// </summary>
        internal bool mAutoSeismic, mAutoWind;
        public SAPListOptions() { }
        public SAPListOptions(bool select, bool cut, bool steelDes, bool concrDes, bool alumDes, bool coldFormDes,
            bool nonLinActive, bool bridge, bool autoSeis, bool autoWind, bool massWeight)
        {
            mSelect = select;
            mCut = cut;
            mSteelDesign = steelDes;
            mConcreteDesign = concrDes;
            mAlumDesign = alumDes;
            mColdFormDesign = coldFormDes;
            mNonLinActive = nonLinActive; mBridge = bridge; mAutoSeismic = autoSeis; mAutoWind = autoWind; mMassWeight = massWeight;
        }
        internal bool mSelect = true, mCut = true, mSteelDesign = true, mConcreteDesign = true, mAlumDesign = true, mColdFormDesign = true, mNonLinActive = true, mBridge = true, mMassWeight = true;
    }
}
