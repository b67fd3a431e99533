/*
 * Gives each steel design code's preference items fixed integer values, one enum per code, so a
 * named item can stand for its number.
 */
namespace ZenviNia.Structure.Design
{
    /// <summary>
    /// Preference items of the design codes, numbered as SetPreference and GetPreference take
    /// them: from 1, in the order listed.
    /// </summary>
    internal static class DesignPreferences
    {
        /// <summary>
        /// Twelve items: Country is 1, so BucklingEquation is 12; inserting a member renumbers
        /// every member after it.
        /// </summary>
        internal enum EC3
        {
            Country = 1,
            /// <summary>
            /// MultiResponse is 2 here but 1 in the other two codes, because Country takes 1.
            /// </summary>
            MultiResponse,
            DemandCapacityRatioLimit,
            CombinationEquation,
            ReliabilityClass,
            KFactorMethod,
            ConsiderPdeltaEffect,
            PartialSafetyM0,
            PartialSafetyM1,
            PartialSafetyM2,
            PatternLiveLoadFactor,
            BucklingEquation
        }
        /// <summary>
        /// Seventeen items, from MultiResponse at 1 to DemandCapacityRatioLimit at 17.
        /// </summary>
        internal enum AS4100
        {
            MultiResponse = 1,
            FramingType,
            AnalysisMethod,
            SteelType,
            StrengthReductionFactorForBending,
            StrengthReductionFactorForCompression,
            StrengthReductionFactorForTensionYield,
            StrengthReductionFactorForTensionFracture,
            StrengthReductionFactorForShear,
            /// <summary>
            /// EnableDeflectionCheck is 10, and the five deflection limits below take 11 to 15.
            /// </summary>
            EnableDeflectionCheck,
            DeflectionLimitForDeadLoad,
            DeflectionLimitForSuperimposedDeadLoadPlusLiveLoad,
            DeflectionLimitForLiveLoad,
            DeflectionLimitForTotalLoad,
            DeflectionLimitForPreCamber,
            PatternLiveLoadFactor,
            DemandCapacityRatioLimit
        }
        /// <summary>
        /// Same names in the same order as AS4100, so each item has the same number as its AS4100
        /// counterpart; changing one list alone breaks that match.
        /// </summary>
        internal enum NZS3404
        {
            MultiResponse = 1,
            FramingType,
            AnalysisMethod,
            SteelType,
            StrengthReductionFactorForBending,
            StrengthReductionFactorForCompression,
            StrengthReductionFactorForTensionYield,
            StrengthReductionFactorForTensionFracture,
            StrengthReductionFactorForShear,
            EnableDeflectionCheck,
            DeflectionLimitForDeadLoad,
            DeflectionLimitForSuperimposedDeadLoadPlusLiveLoad,
            DeflectionLimitForLiveLoad,
            DeflectionLimitForTotalLoad,
            DeflectionLimitForPreCamber,
            PatternLiveLoadFactor,
            DemandCapacityRatioLimit
        }
    }
}
