/*
 * Carries AS 4100-1998 steel design settings, mostly as XML attributes, and applies them to a
 * model's steel design through the CSi API. initialize does the shared base setup and makes
 * CodeName the active steel code. It then writes the framing, analysis and steel-type options, the
 * strength reduction factors, the deflection settings, the pattern live load factor and the ratio
 * limit, and finally every overwrite in mOverWrites. Option enums are sent as 1 + value, and
 * numeric settings left at zero (or -1 for the pattern factor) are skipped, so the model keeps its
 * current value.
 */
using CSiAPIv1;
using ZenviNia.Ifc;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenviNia.Structure.Design
{
    public class SAPDesignSteelAS4100 : SAPDesignCode
    {
        /// <summary>
        /// Passed to SetCode in initialize to make this the active steel design code.
        /// </summary>
        public const string CodeName = "AS 4100-1998";

        /// <summary>
        /// A non-default choice is sent as its own value, not 1 + value: Envelopes is 1.0 and
        /// LastStep is 3.0. Default sends nothing.
        /// </summary>
        public enum MultiResponse { Default=0, Envelopes=1, StepByStep=2, LastStep=3, EnvelopesAll=4, StepByStepAll=5 }
        [XmlAttribute]
        public MultiResponse mMultiResponse = MultiResponse.Default;

        /// <summary>
        /// Sent as 1 + value and always written: MomentFrame becomes option 1 and BracedFrame
        /// option 2.
        /// </summary>
        public enum FramingType { MomentFrame=0, BracedFrame=1 }
        [XmlAttribute]
        public FramingType mFramingType = FramingType.MomentFrame;

        /// <summary>
        /// Sent as 1 + value, so the default HotRolled is option 1 and HeavilyWelded is option 6.
        /// </summary>
        public enum SteelType { HotRolled=0, HotFinished=1, ColdForm=2, StressRelieved=3, LightlyWelded=4, HeavilyWelded=5 }
        [XmlAttribute]
        public SteelType mSteelType = SteelType.HotRolled;

        /// <summary>
        /// The default Amplified1stOrder is sent as option 2 and General2ndOrder as option 1.
        /// </summary>
        public enum AnalysisMethod { General2ndOrder=0, Amplified1stOrder=1 }
        [XmlAttribute]
        public AnalysisMethod mAnalysisMethod = AnalysisMethod.Amplified1stOrder;

        /// <summary>
        /// Each strength reduction factor is written only when above zero, so the default 0 keeps
        /// the model's factor.
        /// </summary>
        [XmlAttribute] public double mPhiBending, mPhiCompression, mPhiTension, mPhiTensionFracture, mPhiShear;

        /// <summary>
        /// Always written, as 1 for true and 0 for false, so false turns the check off rather than
        /// leaving the model's setting.
        /// </summary>
        [XmlAttribute] public bool mConsiderDeflection = true;
        /// <summary>
        /// Each limit is written only when above zero, so only the limits set here replace the
        /// model's.
        /// </summary>
        [XmlAttribute] public double mDeflectionDLLimit, mDeflectionSDLLLLimit, mDeflectionLLLimit, mDeflectionLimit, mCamberLimit;
        /// <summary>
        /// -1 means unset. Values of 0 and above are written, so 0 is a real setting.
        /// </summary>
        [XmlAttribute] public double mPatternLiveLoadFactor = -1;
        /// <summary>
        /// Sent as the demand/capacity ratio limit, but only when above zero.
        /// </summary>
        [XmlAttribute] public double mDemandCapacityFactor;
        public class DesignOverWrite
        {
            /// <summary>
            /// The explicit values fix each item number sent, which is 1 + value: Framing_type is
            /// item 1 and Demand_capacity_ratio_limitr_Rd is item 46. Reordering the lines keeps
            /// the numbers, but a new member needs its own unused value.
            /// </summary>
            public enum OverWriteNature { Framing_type = 0, Steel_type = 1, Consider_deflection = 2,
                                        Deflection_check_type = 3,
                                        DL_deflection_limit = 4, SDL_LL_deflection_limit = 5, LL_deflection_limit = 6,
                                        Total_load_deflection_limit = 7, Total_camber_limit = 8,
                                        DL_deflection_limit_absolute = 9, SDL_LL_deflection_limit_absolute = 10, LL_deflection_limit_absolute = 11,
                                        Total_load_deflection_limit_absolute = 12, Total_camber_limit_absolute = 13,
                                        Specified_camber = 14,
                                        Net_area_to_total_area_ratio = 15, Live_load_reduction_factor = 16,
                                        Unbraced_length_ratio_Major = 17, Unbraced_length_ratio_Minor = 18, Unbraced_length_ratio_Lateral_Torsional_Buckling  = 19,
                                        Effective_length_factor_K_Major_Braced = 20, Effective_length_factor_K_Minor_Braced = 21,
                                        Effective_length_factor_K_Major_Sway = 22, Effective_length_factor_K_Minor_Sway = 23,
                                        Twist_Restraint_Factor_for_LTB_kt = 24, Lateral_Rotation_restraint_Factor_kr = 25,
                                        Load_height_factor_for_LTB_kl = 26,
                                        Moment_coefficient_Cm_Major = 27, Moment_coefficient_Cm_Minor = 28, Moment_modification_factor_Alpha_m = 29,
                                        Slender_reduction_factor_Alpha_s = 30,
                                        Nonsway_moment_factor_Ds_Major = 31, Nonsway_moment_factor_Ds_Minor = 32,
                                        Sway_moment_factor_Ds_Major = 33, Sway_moment_factor_Ds_Minor = 34,
                                        Form_Factor_kf = 35,
                                        Axial_capacity_correction_factor_kt = 36,
                                        Yield_stress_Fy = 37,
                                        Compressive_capacity_Nc = 38, Tensile_capacity_Nt = 39,
                                        Major_bending_capacity_Ms33 = 40, Minor_bending_capacity_Ms22 = 41, Major_bending_capacity_Mb33 = 42,
                                        Major_shear_capacity_Vu2 = 43, Minor_shear_capacity_Vu3 = 44,
                                        Demand_capacity_ratio_limitr_Rd = 45,
                                        }
            [XmlAttribute]
            internal string mName = "";
            [XmlAttribute]internal OverWriteNature mNature;
            [XmlAttribute]internal double mValue;
            [XmlAttribute]internal bool mIsGroup = false;
            /// <summary>
            /// A public parameterless constructor lets XmlSerializer create instances.
            /// </summary>
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup){ mName = name; mNature = nature; mValue = value; mIsGroup = isGroup; }
            /// <summary>
            /// Gives name:nature:value; for example, a frame "B1" with Yield_stress_Fy 300 reads
            /// "B1:Yield_stress_Fy:300".
            /// </summary>
            public override string ToString() { return mName + ":" + mNature.ToString() + ":" + mValue.ToString(); }
        }
        internal List<DesignOverWrite> mOverWrites = new List<DesignOverWrite>();
        public SAPDesignSteelAS4100() : base(Material.Steel) { }
        /// <summary>
        /// Copies the given entries into this instance's own list; a null argument makes AddRange
        /// throw ArgumentNullException.
        /// </summary>
        public SAPDesignSteelAS4100(List<DesignOverWrite> overWrites) : this() { mOverWrites.AddRange(overWrites); }
        internal override void initialize(cSapModel model, SAPDesignInputs inputs)
        {
            // The base setup runs first, and the code is set before any Australian_AS4100_98
            // preference or overwrite is written.
            baseInit(model, inputs);
            model.DesignSteel.SetCode(CodeName);
            switch(mMultiResponse)
            {
                case MultiResponse.Default:break;
                default:model.DesignSteel.Australian_AS4100_98.SetPreference((int)(DesignPreferences.AS4100.MultiResponse), (double)mMultiResponse);break;
            }
            // Framing type, analysis method and steel type are always sent, even at their
            // defaults, so they replace whatever the model held.
            model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.FramingType, 1 + (int)mFramingType);
            model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.AnalysisMethod, 1 + (int)mAnalysisMethod);
            model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.SteelType, 1 + (int)mSteelType);

            if (mPhiBending > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.StrengthReductionFactorForBending, mPhiBending);
            if (mPhiCompression > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.StrengthReductionFactorForCompression, mPhiCompression);
            if (mPhiTension > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.StrengthReductionFactorForTensionYield, mPhiTension);
            if (mPhiTensionFracture > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.StrengthReductionFactorForTensionFracture, mPhiTensionFracture);
            if (mPhiShear > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.StrengthReductionFactorForShear, mPhiShear);
            model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.EnableDeflectionCheck, mConsiderDeflection ? 1 : 0);
            if (mDeflectionDLLimit > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.DeflectionLimitForDeadLoad, mDeflectionDLLimit);
            if (mDeflectionSDLLLLimit > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.DeflectionLimitForSuperimposedDeadLoadPlusLiveLoad, mDeflectionSDLLLLimit);
            if (mDeflectionLLLimit > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.DeflectionLimitForLiveLoad, mDeflectionLLLimit);
            if (mDeflectionLimit > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.DeflectionLimitForTotalLoad, mDeflectionLimit);
            if (mCamberLimit > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.DeflectionLimitForPreCamber, mCamberLimit);
            if (mPatternLiveLoadFactor >= 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.PatternLiveLoadFactor, mPatternLiveLoadFactor);
            if (mDemandCapacityFactor > 0)
                model.DesignSteel.Australian_AS4100_98.SetPreference((int)DesignPreferences.AS4100.DemandCapacityRatioLimit, mDemandCapacityFactor);
            // Overwrites are applied last, each to a named group or to the object kind in
            // StructObj.mItemTypeObjects. For example, Yield_stress_Fy (37) is sent as item 38.
            foreach (DesignOverWrite dow in mOverWrites)
                model.DesignSteel.Australian_AS4100_98.SetOverwrite(dow.mName, 1 + (int)dow.mNature, dow.mValue, dow.mIsGroup ? eItemType.Group : StructObj.mItemTypeObjects);
        }
    }
}
