/*
 * Holds cold-formed Eurocode design settings, mostly as XML attributes, and writes them into a CSi
 * API model. initialize runs the shared base setup, selects the "Euro Cold 06" code, sends each
 * preference, and then sends every member or group overwrite in mOverWrites. Most option enums
 * become the program's option numbers as 1 + ordinal. Numeric settings left at zero, or at the -1
 * sentinel, are not sent, so the model keeps its own value for them.
 */
using CSiAPIv1;
using ZenviNia.Ifc;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenviNia.Structure.Design
{
    public class SAPDesignColdFormedEurocode : SAPDesignCode
    {
        /// <summary>
        /// Sent as 1 + ordinal, so Eq_6_10 becomes 1 and Max_6_10a_and_6_10b becomes 2. It is
        /// always written, unlike the zero-skipped numbers below.
        /// </summary>
        public enum CombosEquation { Eq_6_10, Max_6_10a_and_6_10b }
        /// <summary>
        /// The country is sent as 1 + its enum value, skipping the program's number 6 from Sweden
        /// on, as the steel Eurocode does. CEN_Default is never sent, so the model keeps its country.
        /// </summary>
        public enum Country { CEN_Default, United_Kingdom, Slovenia, Bulgaria, Norway, Sweden, Finland, Denmark, Portugal, Germany }
        /// <summary>
        /// A worked case of the offset: Norway (ordinal 4) goes out as 1 + 4 = 5, and Germany
        /// (ordinal 9) as 2 + 9 = 11.
        /// </summary>
        [XmlAttribute] public Country mCountry = Country.CEN_Default;
        /// <summary>
        /// Unlike the other enums, a non-default choice is sent as its own number, not 1 + ordinal.
        /// Envelopes goes as 1.0 and StepByStepAll as 5.0; Default sends nothing.
        /// </summary>
        public enum MultiResponse { Default=0, Envelopes=1, StepByStep=2, LastStep=3, EnvelopesAll=4, StepByStepAll=5 }
        [XmlAttribute] public MultiResponse mMultiResponse = MultiResponse.Default;
        /// <summary>
        /// Written only when above zero, so the unset 0 leaves the model's demand/capacity ratio
        /// limit as it is.
        /// </summary>
        [XmlAttribute] public double DemandCapacityRatio;
        [XmlAttribute] public CombosEquation mComboEquation = CombosEquation.Eq_6_10;
        public enum ReliabilityClass { Class_1, Class_2, Class_3 }
        /// <summary>
        /// This field has no initializer, so it starts at Class_1, which is still always sent, as
        /// option 1.
        /// </summary>
        [XmlAttribute] public ReliabilityClass mReliabilityClass;
        public enum KFactorMethod { Method_1_Annex_A, Method_2_Annex_B }
        [XmlAttribute] public KFactorMethod mKFactorMethod = KFactorMethod.Method_1_Annex_A;
        /// <summary>
        /// Backing field for ConsiderPDelta. The property carries the XmlAttribute, and initialize
        /// always writes the value as 1 or 0.
        /// </summary>
        private bool mConsiderPDelta = false;
        [XmlAttribute]
        public bool ConsiderPDelta { get { return mConsiderPDelta; } set { mConsiderPDelta = value; } }
        /// <summary>
        /// Each partial factor is written only when above zero, so the default 0, or any negative
        /// value, keeps the model's factor.
        /// </summary>
        [XmlAttribute] public double mGammaM0;
        [XmlAttribute] public double mGammaM1, mGammaM2;
        /// <summary>
        /// -1 marks the factor as unset. Any value from 0 up is written, so 0 is a real setting
        /// here, not a skip.
        /// </summary>
        [XmlAttribute] public double mPatternLiveLoadFactor = -1;
        /// <summary>
        /// Sent as 1 + ordinal: the default Equations6_61And6_62 is option 1 and
        /// Equations6_61And6_62Simultaneously is option 5.
        /// </summary>
        public enum BucklingEquation { Equations6_61And6_62, Equation6_36Separately, Equation6_36Simultaneously, Equations6_61And6_62Separately, Equations6_61And6_62Simultaneously }
        [XmlAttribute] public BucklingEquation mBucklingEquation = BucklingEquation.Equations6_61And6_62;
        public class DesignOverWrite
        {
            /// <summary>
            /// The overwrite item number is 1 + ordinal, so Demand_capacity_ratio_limit is item 1
            /// and Member_buckling_interaction_equation is item 34. Inserting or reordering members
            /// shifts every later item.
            /// </summary>
            public enum OverWriteNature
            {
                Demand_capacity_ratio_limit,
                Live_load_reduction_factor,
                Yield_stress_Fy,
                Net_area_to_total_area_ratio,
                Unbraced_length_ratio_yy,
                Unbraced_length_ratio_zz,
                Unbraced_length_ratio_ltb,
                Effective_length_factor_sway_K2y,
                Effective_length_factor_sway_K2z,
                Effective_length_factor_ltb,
                Effective_length_factor_braced_K1y,
                Effective_length_factor_braced_K1z,
                Bending_coefficient_C1,
                Bending_coefficient_C2,
                Bending_coefficient_C3,
                Moment_coefficient_kyy,
                Moment_coefficient_kzz,
                Moment_coefficient_kzy,
                Moment_coefficient_kyz,
                Column_buckling_curve_yy,
                Column_buckling_curve_zz,
                Buckling_curve_for_LTB,
                Elastic_torsional_buckling_force_Ncr_T,
                Elastic_torsional_flexural_buckling_force_Ncr_TF,
                Compressive_capacity_NRk,
                Tensile_capacity_NtRd,
                Bending_capacity_yy_MyRk,
                Bending_capacity_MzRk,
                Shear_capacity_zz_VbzRd,
                Shear_capacity_VbyRd,
                Warping_coefficient_kw,
                Coordinate_of_load_application_za,
                Lateral_torsional_buckling_moment_capacity_Mcr,
                Member_buckling_interaction_equation,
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
            /// Gives name:nature:value; for example, a group "G1" with Yield_stress_Fy 355 reads
            /// "G1:Yield_stress_Fy:355".
            /// </summary>
            public override string ToString() { return mName + ":" + mNature.ToString() + ":" + mValue.ToString(); }
        }
        internal List<DesignOverWrite> mOverWrites = new List<DesignOverWrite>();
        public SAPDesignColdFormedEurocode() : base(Material.ColdFormed) { }
        /// <summary>
        /// Copies the given entries into this instance's own list; a null argument makes AddRange
        /// throw ArgumentNullException.
        /// </summary>
        public SAPDesignColdFormedEurocode(List<DesignOverWrite> overWrites) : this() { mOverWrites.AddRange(overWrites); }
        internal override void initialize(cSapModel model, SAPDesignInputs inputs)
        {
            // The shared base setup runs first, then the code is selected before any EuroCold06
            // preference or overwrite is written.
            baseInit(model, inputs);
            model.DesignColdFormed.SetCode("Euro Cold 06");
            switch(mCountry)
            {
                case Country.CEN_Default:break;
                // Sent as 1 + the value, like the enums that follow, with the program's number 6 skipped.
                default:model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.Country, (mCountry > Country.Norway ? 2 : 1) + (int)mCountry);break;
            }
            switch (mMultiResponse)
            {
                case MultiResponse.Default: break;
                default: model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.MultiResponse, (double)mMultiResponse); break;
            }
            if (DemandCapacityRatio > 0)
                model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.DemandCapacityRatioLimit, DemandCapacityRatio);
            model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.CombinationEquation, 1 + (int)mComboEquation);
            model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.ReliabilityClass, 1 + (int)mReliabilityClass);
            model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.KFactorMethod, 1 + (int)mKFactorMethod);
            model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.ConsiderPdeltaEffect, ConsiderPDelta ? 1 : 0);   
            if (mGammaM0 > 0)
                model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.PartialSafetyM0, mGammaM0);
            if (mGammaM1 > 0)
                model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.PartialSafetyM1, mGammaM1);
            if (mGammaM2 > 0)
                model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.PartialSafetyM2, mGammaM2);
            if (mPatternLiveLoadFactor >= 0)
                model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.PatternLiveLoadFactor, mPatternLiveLoadFactor);
            model.DesignColdFormed.EuroCold06.SetPreference((int)DesignPreferences.EC3.BucklingEquation, 1 + (int)mBucklingEquation);
            // Overwrites go last, each addressed by name either as a group or as the object kind
            // held in StructObj.mItemTypeObjects. For example, Yield_stress_Fy (ordinal 2) is sent
            // as item 3.
            foreach (DesignOverWrite dow in mOverWrites)
                model.DesignColdFormed.EuroCold06.SetOverwrite(dow.mName, 1 + (int)dow.mNature, dow.mValue, dow.mIsGroup ? eItemType.Group : StructObj.mItemTypeObjects);
        }
    }
}
