using CSiAPIv1;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenviNia.Structure.Design
{
    /// <summary>
    /// The European code used for designing concrete
    /// </summary>
    public class SAPDesignConcreteEurocode : SAPDesignCode
    {
        /// <summary>
        /// Which version of Eurocode standard to use for design
        /// </summary>
        public enum Version
        {
            /// <summary>
            /// Uses EC2-2004
            /// </summary>
            EC2_2004 };
        /// <summary>
        /// Set the Eurocode version to use for concrete design
        /// </summary>
        public Version mVersion;
        /// <summary>
        /// The national annex version of Eurocode 2
        /// </summary>
        public enum Country
        {
            /// <summary>
            /// Uses EC2-2004 CEN default
            /// </summary>
            CEN_Default,
            /// <summary>
            /// UK
            /// </summary>
            United_Kingdom,
            /// <summary>
            /// Slovenia
            /// </summary>
            Slovenia,
            /// <summary>
            /// Norway
            /// </summary>
            Norway,
            /// <summary>
            /// Singapore
            /// </summary>
            Singapore,
            /// <summary>
            /// Sweden
            /// </summary>
            Sweden,
            /// <summary>
            /// Finland
            /// </summary>
            Finland,
            /// <summary>
            /// Denmark
            /// </summary>
            Denmark,
            /// <summary>
            /// Portugal
            /// </summary>
            Portugal,
            /// <summary>
            /// Germany
            /// </summary>
            Germany
        }
        public Country mCountry;
        /// <summary>
        /// Maps each Country ordinal to the program's country number. The jump from 3 to 5 skips
        /// one program value, so a new country needs both an enum member and an entry here at the
        /// matching position.
        /// </summary>
        public int[] CountryIndex = new int[] { 1, 2, 3, 5, 6, 7, 8, 9, 10, 11 };
        /// <summary>
        /// Types of Reliability Class according to EC0
        /// </summary>
        public enum ReliabilityClass { Class_1, Class_2, Class_3 };
        /// <summary>
        /// Specifies the Load Combination factor Equation
        /// </summary>
        public enum CombosEquation
        {
            /// <summary>
            /// Load combinations for EQ 6.10
            /// </summary>
            Eq_6_10,
            /// <summary>
            /// Uses the maximum of combinations for EQ 6.10a and EQ 6.10b
            /// </summary>
            Max_6_10a_and_6_10b
        };
        /// <summary>
        /// Specifies method of determining the consequences of second order effects
        /// </summary>
        public enum SecondOrderMethod { Nominal_stiffness, Nominal_curvature, None };
        /// <summary>
        /// Specifies interaction methodology for Analysis involving multiple Cases
        /// </summary>
        public enum MultiResponse
        {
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
        };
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
        /// Zero means unset; only at least 4 curves and at least 5 points are sent.
        /// </summary>
        public int mNumberInteractionCurves, mNumberInteractionPoints;
        public class DesignOverWrite
        {
            /// <summary>
            /// The API item number is this ordinal plus one, so the member order must match the
            /// program's item list.
            /// </summary>
            public enum OverWriteNature {
                Framing_type, Live_load_reduction_factor, Unbraced_length_ratio_Major, Unbraced_length_ratio_Minor,
                Effective_length_factor_Beta_Major, Effective_length_factor_Beta_Minor,  Moment_coefficient_Cm_Major,
                Moment_coefficient_Cm_Minor, Nonsway_moment_factor_Dns_Major,
                Nonsway_moment_factor_Dns_Minor, Sway_moment_factor_Ds_Major, Sway_moment_factor_Ds_Minor,
                Correction_factor_depending_on_axial_load_in_Nominal_Curvature_method_Kr_Major,
                Correction_factor_depending_on_axial_load_in_Nominal_Curvature_method_KPhi_Major,
                Shear_compressive_strut_angle_TanTheta,
                Factor_accounting_for_creep_in_Nominal_Curvature_method_Kr_Minor,
                Factor_accounting_for_creep_in_Nominal_Curvature_method_KPhi_Minor,
                Coefficient_depending_on_the_distribution_of_firstorder_moment_in_both_Nominal_Stiffness_and_Nominal_Curvature_methods_c_Major,
                Coefficient_depending_on_the_distribution_of_firstorder_moment_in_both_Nominal_Stiffness_and_Nominal_Curvature_methods_c_Minor,
                Factor_for_contribution_of_reinforcement_Ks_Major,
                Factor_for_contribution_of_reinforcement_Ks_Minor,
                Factor_for_effects_of_cracking_creep_etc_Kc_Major,
                Factor_for_effects_of_cracking_creep_etc_Kc_Minor,
                Effective_creep_coefficient_Phief
            };
            internal string mName = "";
            internal OverWriteNature mNature;
            internal double mValue;
            internal bool mIsGroup;
            public DesignOverWrite()
            {
            }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup)
            {
                mName = name;
                mNature = nature;
                mValue = value;
                mIsGroup = isGroup;
            }
            public override string ToString()
            {
                return mName + StringResources.Get(64266) + mNature.ToString() + StringResources.Get(64266) + mValue.ToString();
            }
        }
        /// <summary>
        /// The list of overwrites to be used during design
        /// </summary>
        public List<DesignOverWrite> mDesignOverWrites = new List<DesignOverWrite>();
        /// <summary>
        /// Each default here matches the value that setProgramParams skips, so leaving a field at
        /// its default leaves the program's own setting in place.
        /// </summary>
        public SecondOrderMethod mSecondOrderMethod = SecondOrderMethod.Nominal_curvature;
        public MultiResponse mMultiResponse = MultiResponse.StepByStepAll;
        /// <summary>
        /// -1 marks this as unset; only positive values are sent.
        /// </summary>
        public double mPatternLiveLoadFactor = -1;
        public bool mMinimumEccentricity = true;
        public ReliabilityClass mReliabilityClass = ReliabilityClass.Class_2;
        public double mTheta0 = .005;
        public double mGammaS = 1.15, mGammaC = 1.5;
        public double mAlphaCC = 1, mAlphaCT = 1, mAlphaLCC = .85, mAlphaLCT = .85;
        public double mUtilizationFactor;
        public CombosEquation mComboEquation = CombosEquation.Eq_6_10;
        /// <summary>
        /// Indexed by the Version ordinal; the single entry serves EC2_2004.
        /// </summary>
        public string[] mCodes = new string[] { StringResources.Get(64480) };
        /// <summary>
        /// The list is stored by reference, not copied, so later changes by the caller are seen at
        /// design time, and a null list makes setProgramParams throw.
        /// </summary>
        public SAPDesignConcreteEurocode(Version version, List<DesignOverWrite> overWrites) : base(Material.ConcreteFrame)
        {
            this.mVersion = version;
            this.mDesignOverWrites = overWrites;
        }
        internal override void initialize(CSiAPIv1.cSapModel model, SAPDesignInputs inputs)
        {
            baseInit(model, inputs);
            //Specify Design Code
            model.DesignConcrete.SetCode(mCodes[(int)this.mVersion]);

            //Set Eurocode paramaters
            if (mCountry != Country.CEN_Default)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(1, CountryIndex[(int)mCountry]);
            // The plus-one maps the zero-based enum to the program's one-based option numbers, so
            // Max_6_10a_and_6_10b is sent as 2.
            if (mComboEquation != CombosEquation.Eq_6_10)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(2, ((int)this.mComboEquation + 1));
            if (mSecondOrderMethod != SecondOrderMethod.Nominal_curvature)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(3, (int)this.mSecondOrderMethod + 1);
            if (mNumberInteractionCurves >= 4)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(4, mNumberInteractionCurves);
            if (mNumberInteractionPoints >= 5)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(5, mNumberInteractionPoints);
            // Always sent, so that a false value actually turns the option off.
            model.DesignConcrete.Eurocode_2_2004.SetPreference(6, mMinimumEccentricity ? 1 : 0);
            if (mTheta0 > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(7, mTheta0);
            if (mGammaS > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(8, mGammaS);
            if (mGammaC > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(9, mGammaC);
            if (mAlphaCC > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(10, mAlphaCC);
            if (mAlphaCT > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(11, mAlphaCT);
            if (mAlphaLCC > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(12, mAlphaLCC);
            // Unlike the other alpha factors, zero is accepted and sent here.
            if (mAlphaLCT >= 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(13, mAlphaLCT);
            if (mPatternLiveLoadFactor > 0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(14, mPatternLiveLoadFactor);
            if(mUtilizationFactor >0)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(15, mUtilizationFactor);
            // Envelopes is sent as 1 because of the plus-one offset, unlike the CSA class, which
            // sends the raw ordinal.
            if (mMultiResponse != MultiResponse.StepByStepAll)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(16, (int)mMultiResponse + 1);
            if (mReliabilityClass != ReliabilityClass.Class_2)
                model.DesignConcrete.Eurocode_2_2004.SetPreference(17, (int)mReliabilityClass + 1);

            /*applying design overWrites*/
            for (int i = 0; i < mDesignOverWrites.Count; i++)
            {
                DesignOverWrite dow = mDesignOverWrites[i];
                model.DesignConcrete.Eurocode_2_2004.SetOverwrite(dow.mName, (int)dow.mNature + 1, dow.mValue, dow.mIsGroup ? eItemType.Group : eItemType.Objects);
            }
        }
    }
}
