/*
 * Carries NZS 3404-1997 steel design settings, mostly as XML attributes, and applies them to a
 * model's steel design through the CSi API. initialize follows the same sequence as the other
 * design codes: base setup, code selection, option enums sent as 1 + value, then numeric
 * preferences skipped when left at zero or -1, and finally each overwrite in mOverWrites. The
 * overwrite enum here relies on implicit ordinals, so its member order alone decides the item
 * numbers sent.
 */
using CSiAPIv1;
using ZenviNia.Ifc;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenviNia.Structure.Design
{
    public class SAPDesignSteelNZ3404 : SAPDesignCode
    {
        /// <summary>
        /// initialize passes the same text as a literal rather than this constant, so the two must
        /// be kept identical.
        /// </summary>
        public const string CodeName = "NZS 3404-1997";
        /// <summary>
        /// A non-default choice is sent as its raw value, not 1 + value: StepByStep goes as 2.0.
        /// Default sends nothing.
        /// </summary>
        public enum MultiResponse { Default=0, Envelopes=1, StepByStep=2, LastStep=3, EnvelopesAll=4, StepByStepAll=5 }
        [XmlAttribute]
        public MultiResponse mMultiResponse = MultiResponse.Default;

        /// <summary>
        /// Sent as 1 + value: MomentFrame is option 1 and BracedFrame is option 2.
        /// </summary>
        public enum FramingType { MomentFrame=0, BracedFrame=1 }
        [XmlAttribute]
        public FramingType mFramingType = FramingType.MomentFrame;

        /// <summary>
        /// Sent as 1 + value, so the default HotRolled is option 1 and ColdForm is option 3.
        /// </summary>
        public enum SteelType { HotRolled=0, HotFinished=1, ColdForm=2, StressRelieved=3, LightlyWelded=4, HeavilyWelded=5 }
        [XmlAttribute]
        public SteelType mSteelType = SteelType.HotRolled;

        /// <summary>
        /// The default Amplified1stOrder is sent as option 2.
        /// </summary>
        public enum AnalysisMethod { General2ndOrder=0, Amplified1stOrder=1 }
        [XmlAttribute]
        public AnalysisMethod mAnalysisMethod = AnalysisMethod.Amplified1stOrder;

        /// <summary>
        /// Each factor is written only when above zero, so the default 0 keeps the model's factor.
        /// </summary>
        [XmlAttribute] public double mPhiBending, mPhiCompression, mPhiTension, mPhiTensionFracture, mPhiShear;

        /// <summary>
        /// Always written, as 1 or 0, so false switches the check off rather than keeping the
        /// model's setting.
        /// </summary>
        [XmlAttribute] public bool mConsiderDeflection = true;
        /// <summary>
        /// Each limit is written only when above zero.
        /// </summary>
        [XmlAttribute] public double mDeflectionDLLimit, mDeflectionSDLLLLimit, mDeflectionLLLimit, mDeflectionLimit, mCamberLimit;
        /// <summary>
        /// -1 means unset. Any value from 0 up, including 0 itself, is written.
        /// </summary>
        [XmlAttribute] public double mPatternLiveLoadFactor = -1;
        /// <summary>
        /// Sent as the demand/capacity ratio limit, but only when above zero.
        /// </summary>
        [XmlAttribute] public double mDemandCapacityFactor;
        public class DesignOverWrite
        {
            /// <summary>
            /// There are no explicit values, so each item number is 1 + position in this list:
            /// Framing_type is item 1 and Demand_capacity_ratio_limitr_Rd is item 46. Inserting or
            /// moving a member shifts every later item number.
            /// </summary>
            public enum OverWriteNature
            {
                Framing_type,
                Steel_type,
                Consider_deflection,
                Deflection_check_type,
                DL_deflection_limit,
                SDL_LL_deflection_limit,
                LL_deflection_limit,
                Total_load_deflection_limit,
                Total_camber_limit,
                DL_deflection_limit_absolute,
                SDL_LL_deflection_limit_absolute,
                LL_deflection_limit_absolute,
                Total_load_deflection_limit_absolute,
                Total_camber_limit_absolute,
                Specified_camber,
                Net_area_to_total_area_ratio,
                Live_load_reduction_factor,
                Unbraced_length_ratio_Major,
                Unbraced_length_ratio_Minor,
                Unbraced_length_ratio_Lateral_Torsional_Buckling ,
                Effective_length_factor_K_Major_Braced,
                Effective_length_factor_K_Minor_Braced,
                Effective_length_factor_K_Major_Sway,
                Effective_length_factor_K_Minor_Sway,
                Twist_Restraint_Factor_for_LTB_kt,
                Lateral_Rotation_restraint_Factor_kr,
                Load_height_factor_for_LTB_kl,
                Moment_coefficient_Cm_Major,
                Moment_coefficient_Cm_Minor,
                Moment_modification_factor_Alpha_m,
                Slender_reduction_factor_Alpha_s,
                Nonsway_moment_factor_Ds_Major,
                Nonsway_moment_factor_Ds_Minor,
                Sway_moment_factor_Ds_Major,
                Sway_moment_factor_Ds_Minor,
                Form_Factor_kf,
                Axial_capacity_correction_factor_kt,
                Yield_stress_Fy,
                Compressive_capacity_Nc,
                Tensile_capacity_Nt,
                Major_bending_capacity_Ms33,
                Minor_bending_capacity_Ms22,
                Major_bending_capacity_Mb33,
                Major_shear_capacity_Vu2,
                Minor_shear_capacity_Vu3,
                Demand_capacity_ratio_limitr_Rd,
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
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup) { mName = name; mNature = nature; mValue = value; mIsGroup = isGroup; }
            /// <summary>
            /// Gives name:nature:value, such as "G2:Steel_type:1".
            /// </summary>
            public override string ToString() { return mName + ":" + mNature.ToString() + ":" + mValue.ToString(); }
        }
        internal List<DesignOverWrite> mOverWrites = new List<DesignOverWrite>();
        public SAPDesignSteelNZ3404() : base(Material.Steel) { }
        /// <summary>
        /// Copies the given entries into this instance's own list; a null argument makes AddRange
        /// throw ArgumentNullException.
        /// </summary>
        public SAPDesignSteelNZ3404(List<DesignOverWrite> overWrites) : this() { mOverWrites.AddRange(overWrites); }
        internal override void initialize(cSapModel model, SAPDesignInputs inputs)
        {
            baseInit(model, inputs);
            string code = "";
            model.DesignSteel.GetCode(ref code);
            // Selects the code before any NewZealand_NZS3404_97 preference or overwrite is
            // written.
            model.DesignSteel.SetCode("NZS 3404-1997");
            if (mMultiResponse != MultiResponse.Default)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.MultiResponse, (double)mMultiResponse);
            // The framing type is always sent; for example, BracedFrame (1) goes out as 2.
            int FrmTyp = (1 + (int)mFramingType);
            model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.FramingType, FrmTyp);
            model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.AnalysisMethod, 1 + (int)mAnalysisMethod);
            model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.SteelType, 1 + (int)mSteelType);
            // From here on, each numeric preference is sent only when set: phi factors, deflection
            // limits and the ratio limit when above zero, and the pattern factor when at least 0.
            if (mPhiBending > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.StrengthReductionFactorForBending, mPhiBending);
            if (mPhiCompression > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.StrengthReductionFactorForCompression, mPhiCompression);
            if (mPhiTension > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.StrengthReductionFactorForTensionYield, mPhiTension);
            if (mPhiTensionFracture > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.StrengthReductionFactorForTensionFracture, mPhiTensionFracture);
            if (mPhiShear > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.StrengthReductionFactorForShear, mPhiShear);
            // The deflection check is always written, as 1 for true and 0 for false.
            model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.EnableDeflectionCheck, mConsiderDeflection ? 1 : 0);
            if (mDeflectionDLLimit > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.DeflectionLimitForDeadLoad, mDeflectionDLLimit);
            if (mDeflectionSDLLLLimit > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.DeflectionLimitForSuperimposedDeadLoadPlusLiveLoad, mDeflectionSDLLLLimit);
            if (mDeflectionLLLimit > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.DeflectionLimitForLiveLoad, mDeflectionLLLimit);
            if (mDeflectionLimit > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.DeflectionLimitForTotalLoad, mDeflectionLimit);
            if (mCamberLimit > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.DeflectionLimitForPreCamber, mCamberLimit);
            if (mPatternLiveLoadFactor >= 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.PatternLiveLoadFactor, mPatternLiveLoadFactor);
            if (mDemandCapacityFactor > 0)
                model.DesignSteel.NewZealand_NZS3404_97.SetPreference((int)DesignPreferences.NZS3404.DemandCapacityRatioLimit, mDemandCapacityFactor);
            // Overwrites go last, to a named group or to the object kind in
            // StructObj.mItemTypeObjects. For example, Steel_type (ordinal 1) is sent as item 2.
            foreach (DesignOverWrite dow in mOverWrites)
                model.DesignSteel.NewZealand_NZS3404_97.SetOverwrite(dow.mName, 1 + (int)dow.mNature, dow.mValue, dow.mIsGroup ? eItemType.Group : StructObj.mItemTypeObjects);
        }
    }
}
