using CSiAPIv1;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenviNia.Structure.Design
{
    /// <summary>
    /// Canadian code used for designing concrete
    /// </summary>
    public class SAPDesignConcreteCSA : SAPDesignCode
    {
        /// <summary>
        /// Indexed by the Version enum's ordinal, so the order of these entries must follow the
        /// order of Version's members.
        /// </summary>
        static List<string> codes = new List<string>() { StringResources.Get(63261), StringResources.Get(63690) };
        internal Version mVersion = Version.CSA_A23_3_04;
        /// <summary>
        /// Controls the version of code used in design
        /// </summary>
        public enum Version
        {
            /// <summary>
            /// Uses A23.3-94
            /// </summary>
            CSA_A23_3_94,
            /// <summary>
            /// Uses A23.3-04
            /// </summary>
            CSA_A23_3_04
        }
        /// <summary>
        /// Indication of the severity of seismic loading
        /// </summary>
        public enum SeismicCategory
        {
            /// <summary>
            /// Category A 
            /// </summary>
            A,
            /// <summary>
            /// Category B 
            /// </summary>
            B,
            /// <summary>
            /// Category C 
            /// </summary>
            C,
            /// <summary>
            /// Category D 
            /// </summary>
            D,
            /// <summary>
            /// Category E 
            /// </summary>
            E,
            /// <summary>
            /// Category F 
            /// </summary>
            F
        }
        /// <summary>
        /// Zero means unset; only values at or above the thresholds checked in setProgramParams are
        /// sent to the program.
        /// </summary>
        internal int mPhi_c, mPhi_s;
        internal SeismicCategory mSeismicCategory = SeismicCategory.A;
        internal bool mIsEnergyDissip = true; //only needs setting if false
        /// <summary>
        /// The live load reduction factor defaults to -1 because zero is a valid value, so only a
        /// negative value leaves the program's default in place.
        /// </summary>
        internal double mUnbracedLengthRatioMajor, mUnbracedLengthRatioMinor, mLiveLoadReductionFactor = -1, mForceModFactorRd; //only needs setting if not default
        internal double mEffectiveLengthFactorMajor, mEffectiveLengthFactorMinor, mMomentCoefficientMajor, mMomentCoefficientMinor; //only needs setting if not default
        internal MultiResponse mMultiResponse = MultiResponse.NotApplicable; //MultiResponse only needs to be set for analysis done using multiple cases
        /// <summary>
        /// Determines interaction methodology when using multiple analysis cases
        /// </summary>
        public enum MultiResponse
        {
            /// <summary>
            /// Not used in design
            /// </summary>
            NotApplicable,
            /// <summary>
            /// Use Load cases that are specified to present enveloped results. 
            /// </summary>
            Envelopes,
            /// <summary>
            /// Design each required Load Combination step by step using any cases designated for Envelopes
            /// </summary>
            StepByStep,
            /// <summary>
            /// Design uses the last step only.
            /// </summary>
            LastStep,
            /// <summary>
            /// Use all Load Cases in an enveloping Load Combination in a multivalued combination
            /// </summary>
            EnvelopesAll,
            /// <summary>
            /// Design each required Load Combination step by step using all Load Cases in a multivalued combination.
            /// </summary>
            StepByStepAll
        }
        public class DesignOverWrite
        {
            /// <summary>
            /// The API's overwrite item number is this ordinal plus one, so members must stay in
            /// the program's item order and new ones go only at the end.
            /// </summary>
            public enum OverWriteNature { FramingType, LiveLoadReductionFactor, UnbracedLengthRatio_Major, UnbracedLengthRatio_Minor, EffectiveLengthFactor_KMajor, EffectiveLengthFactor_KMinor, MomentCoefficient_CmMajor, MomentCoefficient_CmMinor, NonSwayMomentFactor_DbMajor, NonSwayMomentFactor_DbMinor, SwayMomentFactor_DsMajor, SwayMomentFactor_DsMinor, ForceModificationFactor_Rd, ForceModificationFactor_Ro, MaximumAggregateSize }
            internal string mName = "";
            internal OverWriteNature mNature;
            internal double mValue;
            internal bool mIsGroup;
            /// <summary>
            /// The name is the object or group name as known to the analysis program; isGroup picks
            /// which of the two it is.
            /// </summary>
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup)
            {
                mName = name;
                mNature = nature;
                mValue = value;
                mIsGroup = isGroup;
            }
            public override string ToString()
            {
                return mName + StringResources.Get(64415) + mNature.ToString() + StringResources.Get(64415) + mValue.ToString();
            }
        }
        internal List<DesignOverWrite> mDesignOverWrites = new List<DesignOverWrite>();
        public SAPDesignConcreteCSA() : base(Material.ConcreteFrame)
        {
        }
        /// <summary>
        /// Runs the shared initialisation first, then selects the code, because preferences and
        /// overwrites apply to whichever code is currently active.
        /// </summary>
        internal override void initialize(CSiAPIv1.cSapModel model, SAPDesignInputs inputs)
        {
            baseInit(model, inputs);
            model.DesignConcrete.SetCode(codes[(int)mVersion]);
            // Preferences and overwrites are only sent for the 04 version; with the 94 version
            // only the code itself is selected.
            if(mVersion == Version.CSA_A23_3_04)
            {
                // The thresholds of 4 and 5 keep the zero default, and other small values, from
                // being sent.
                if (mPhi_c >= 4)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(1, mPhi_c);
                if (mPhi_s >= 5)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(2, mPhi_s);
                // Always sent, since the program's own default would otherwise stay in force when
                // the flag is false.
                model.DesignConcrete.CSA_A23_3_04.SetPreference(3, mIsEnergyDissip ? 1 : 0);
                // The enum starts at zero but the program numbers categories from one, so A is
                // sent as 1.
                model.DesignConcrete.CSA_A23_3_04.SetPreference(4, (int)mSeismicCategory + 1);
                if (mUnbracedLengthRatioMajor > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(5, mUnbracedLengthRatioMajor);
                if (mUnbracedLengthRatioMinor > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(6, mUnbracedLengthRatioMinor);
                if (mEffectiveLengthFactorMajor > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(7, mEffectiveLengthFactorMajor);
                if (mEffectiveLengthFactorMinor > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(8, mEffectiveLengthFactorMinor);
                if (mMomentCoefficientMajor > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(9, mMomentCoefficientMajor);
                if (mMomentCoefficientMinor > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(10, mMomentCoefficientMinor);

                // Uses greater-or-equal so that an explicit zero is sent, while the -1 default is
                // skipped.
                if (mLiveLoadReductionFactor >= 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(11, mLiveLoadReductionFactor);
                if(mForceModFactorRd > 0)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(12, mForceModFactorRd);
                if (mMultiResponse != MultiResponse.NotApplicable)
                    model.DesignConcrete.CSA_A23_3_04.SetPreference(13, (int)mMultiResponse);
                foreach (DesignOverWrite dow in mDesignOverWrites)
                {
                    // Overwrites are applied in list order, so a later entry for the same name and
                    // item replaces an earlier one.
                    model.DesignConcrete.CSA_A23_3_04.SetOverwrite(dow.mName, (int)dow.mNature + 1, dow.mValue, dow.mIsGroup ? eItemType.Group : eItemType.Objects);
                }
            }
        }
    }
}
