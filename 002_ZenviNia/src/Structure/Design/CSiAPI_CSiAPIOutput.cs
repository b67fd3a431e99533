/*
 * Holds design-code settings and writes them into a SAP model through the CSi API when initialize
 * is called. Every initialize override first calls baseInit. It then selects a design code by its
 * name string. The Eurocode and the two ACI classes then send numbered preferences, taken from
 * private enums, and apply per-object or per-group overwrites from their DesignOverWrite lists.
 * Optional numeric settings left at zero, or at -1 for the pattern live load factor, are not sent,
 * so the model keeps its own value. Most choice enums start at 0 and are passed to the API as
 * value plus one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino.Geometry;
using CSiAPIv1;
using Rhino;

namespace ZenviNia.Structure.Design
{
    /// <summary>
    /// Eurocode 3 steel frame settings. initialize picks one of two preference numbering schemes
    /// from the running program's numeric version, then writes the preferences and overwrites
    /// through the model's Eurocode_3_2005 design object.
    /// </summary>
    public class SAPDesignSteelEurocode : SAPDesignCode
    {
        /// <summary>
        /// Indexed by (int)mVersion, so the order must follow the Version enum: Eurocode_3_2005 (0)
        /// gives "Eurocode 3-2005" and Eurocode_3_1993 (1) gives "Eurocode 3-1993".
        /// </summary>
        static List<string> keys = new List<string>() { "Eurocode 3-2005", "Eurocode 3-1993" };
        /// <summary>
        /// With the parameterless constructor this stays at its default, Eurocode_3_2005 (0).
        /// </summary>
        internal Version mVersion;
        public Country mCountry;
        public MultiResponse mMultiResponse;
        public CombosEquation mComboEquation;
        public FramingType mFramingType;
        public bool mConsiderDeflection = true;
        public KFactorMethod mKFactorMethod;
        public ReliabilityClass mReliabilityClass;
        /// <summary>
        /// Each partial factor is sent only when it is greater than zero. The default 0 leaves the
        /// model's value in place.
        /// </summary>
        public double mGammaM0, mGammaM1, mGammaM2;

        /// <summary>
        /// mConsiderPDelta and mConsiderTorsion are written only in the branch for program version
        /// 23 and later.
        /// </summary>
        public bool mConsiderPDelta = true;
        public bool mConsiderTorsion = true;
        /// <summary>
        /// mIgnoreSeismic, like mIgnoreSpecialSeismic below, is written only in the branch for
        /// version 23 and later.
        /// </summary>
        public bool mIgnoreSeismic = true;
        public bool mSlenderSectionModifedFy = true;

        /// <summary>
        /// mBehaviourQ and mOmega are written only in the version 23 and later branch, and only
        /// when positive.
        /// </summary>
        public double mBehaviourQ;
        public double mOmega;
        public bool mIgnoreSpecialSeismic;
        public double mSpectralAccelerationRatio;
        public double mRd;
        public double mRo;

        public double mPhiBending;
        public double mPhiCompression;
        public double mPhiTension;
        public double mPhiShear;
        public bool mDoublePlatePlugWelded = true;
        /// <summary>
        /// Each limit is sent only when it is greater than zero. Both numbering schemes carry all
        /// five.
        /// </summary>
        public double mDeflectionDLLimit, mDeflectionSDLLLLimit, mDeflectionLLLimit, mDeflectionLimit,mCamberLimit;
        /// <summary>
        /// The default -1 means not sent. The check is &gt;= 0, so an explicit 0 is sent as a real
        /// value.
        /// </summary>
        public double mPatternLiveLoadFactor = -1;
        /// <summary>
        /// Sent only when positive, under a different item number in each scheme (15 in the older,
        /// 24 in the newer).
        /// </summary>
        public double mDemandCapacityFactor;
        /// <summary>
        /// Applied after all preferences. The order of the list is the order in which the
        /// overwrites are sent.
        /// </summary>
        internal List<DesignOverWrite> mDesignOverWrites = new List<DesignOverWrite>();

        /// <summary>
        /// Preference item numbers used when the program's numeric version is below 23.
        /// </summary>
        enum ePrefLRFDVers2005
        {
            Country = 1,
            CombosEquation = 2,
            KFactorMethod = 3,
            FramingType = 4,
            GammaM0 = 5,
            GammaM1 = 6,
            GammaM2 = 7,
            DeflectionCheck = 8,
            DeflectionDL = 9,
            DeflectionSDLLL = 10,
            DeflectionLL = 11,
            Deflection = 12,
            Camber = 13,
            PatternLLFactor = 14,
            DemandCapacityFactor = 15,
            MultiResponse = 16,
            ReliabilityClass = 17
        }
        /// <summary>
        /// Preference item numbers used when the program's numeric version is 23 or higher. The
        /// same settings sit at different positions, for example GammaM0 is 5 in the older scheme
        /// and 11 here, and the seismic and P-Delta items exist only here.
        /// </summary>
        enum ePrefLRFDVers1933
        {
            Country = 1,
            CombosEquation = 2,
            ReliabilityClass = 3,
            KFactorMethod = 4,
            MultiResponse = 5,
            FramingType = 6,
            BehaviourQ = 7,
            Omega0 = 8,
            ConsiderPDelta = 9,
            ConsiderTorsion = 10,
            GammaM0 = 11,
            GammaM1 = 12,
            GammaM2 = 13,
            IgnoreSeismic = 14,
            IgnoreSpecialSeismic = 15,
            DoublePlatePlugWelded = 16,
            DeflectionCheck = 17,
            DeflectionDL = 18,
            DeflectionSDLLL = 19,
            DeflectionLL = 20,
            Deflection = 21,
            Camber = 22,
            PatternLLFactor = 23,
            DemandCapacity = 24
        }

        /// <summary>
        /// Passes Material.Steel to the base, which marks this as a steel frame design code.
        /// </summary>
        public SAPDesignSteelEurocode() : base(Material.Steel) { }
        /// <summary>
        /// Chains to this() so the material is set. The overwrites are copied into this object's
        /// own list with AddRange, so later changes to the caller's list do not change what is
        /// applied. A null list makes AddRange throw.
        /// </summary>
        public SAPDesignSteelEurocode(Version version , List<DesignOverWrite> overWrites ) : this()
        {
            mVersion = version;
            mDesignOverWrites.AddRange(overWrites);
        }
        /// <summary>
        /// The steps run in this order: read the program version, run the base setup, select the
        /// code, then send the preferences and overwrites for the scheme chosen by version.
        /// </summary>
        internal override void initialize(cSapModel m, SAPDesignInputs inputs)
        {
            string ver = "";
            double ver2 = 0;
            // ver2 receives the numeric program version, which decides between the two numbering
            // schemes at the version test below.
            int ret = m.GetVersion(ref ver, ref ver2);
            baseInit(m, inputs);

            // Both Version values write their preferences through this Eurocode_3_2005 object.
            // Only the code name passed to SetCode differs.
            cDStEurocode_3_2005 steelEC3 = m.DesignSteel.Eurocode_3_2005;
            // A Version value outside 0..1, for example from a cast integer, throws
            // ArgumentOutOfRangeException on the list index.
            m.DesignSteel.SetCode(keys[(int)mVersion]);
            // The Country enum is 0-based and the API number is 1-based, with one number skipped
            // after 5. For example, CEN_Default 0 gives 1, Sweden 5 gives 6, Finland 6 gives 7 and
            // then 8, and Germany 9 gives 11.
            int country = 1 + (int)mCountry;
            if (country > 5)
                country++;
            // Sent with the older enum even when the newer scheme applies. This works because
            // Country is 1 and CombosEquation is 2 in both enums.
            steelEC3.SetPreference((int)ePrefLRFDVers2005.Country, country);

            // Eq_6_10 (0) is sent as 1 and Max_6_10a_and_6_10b (1) as 2.
            steelEC3.SetPreference((int)ePrefLRFDVers2005.CombosEquation, 1 + (int)mComboEquation);
            // Version 22.x takes this older scheme. Version 23.0 or later takes the newer one in
            // the else branch.
            if (ver2 < 23)
            {
                steelEC3.SetPreference((int)ePrefLRFDVers2005.KFactorMethod, 1 + (int)mKFactorMethod);
                steelEC3.SetPreference((int)ePrefLRFDVers2005.FramingType, 1 + (int)mFramingType);
                // The same positive-only rule holds for all three gammas, so a zero or negative
                // value never reaches the model.
                if (mGammaM0 > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.GammaM0, mGammaM0);
                if (mGammaM1 > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.GammaM1, mGammaM1);
                if (mGammaM2 > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.GammaM2, mGammaM2);
                
                // Always sent, as 1 or 0, so the model's own deflection-check setting is replaced
                // on every call.
                steelEC3.SetPreference((int)ePrefLRFDVers2005.DeflectionCheck, mConsiderDeflection ? 1 : 0);
                if (mDeflectionDLLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.DeflectionDL, mDeflectionDLLimit);
                if (mDeflectionSDLLLLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.DeflectionSDLLL, mDeflectionSDLLLLimit);
                if (mDeflectionLLLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.DeflectionLL, mDeflectionLLLimit);
                if (mDeflectionLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.Deflection, mDeflectionLimit);
                if (mCamberLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.Camber, mCamberLimit);
                
                // Using >= 0 lets 0 through. Only the -1 default, or any negative value, is
                // skipped.
                if (mPatternLiveLoadFactor >= 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.PatternLLFactor, mPatternLiveLoadFactor);
                if (mDemandCapacityFactor > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.DemandCapacityFactor, mDemandCapacityFactor);

                // Default (0) is not sent. The other values are passed unshifted, so Envelopes is
                // 1 and StepByStepAll is 5. This differs from the ACI classes, which add one.
                if (mMultiResponse != MultiResponse.Default)
                    steelEC3.SetPreference((int)ePrefLRFDVers2005.MultiResponse, (int)mMultiResponse);

                // Class_1 (0) is sent as 1, Class_2 as 2 and Class_3 as 3.
                steelEC3.SetPreference((int)ePrefLRFDVers2005.ReliabilityClass, 1 + (int)mReliabilityClass);
                
                // The item number is the nature's position plus one, for example Framing_type (0)
                // gives item 1. isGroup decides whether name is read as a group name or as an
                // object name.
                foreach (DesignOverWrite dow in mDesignOverWrites)
                    steelEC3.SetOverwrite(dow.name, 1 + (int)dow.nature, dow.value, dow.isGroup ? eItemType.Group : eItemType.Objects);
            }
            else
            {
                // The newer scheme sends the same kinds of values as the older one, plus the
                // seismic, P-Delta, torsion and plug-weld items. Each uses its renumbered index,
                // for example ReliabilityClass is 3 here and 17 in the older scheme.
                steelEC3.SetPreference((int)ePrefLRFDVers1933.ReliabilityClass, 1 + (int)mReliabilityClass);
                steelEC3.SetPreference((int)ePrefLRFDVers1933.KFactorMethod, 1 + (int)mKFactorMethod);

                // Same rule as the older scheme: Default is skipped and the other values go
                // unshifted.
                if (mMultiResponse != MultiResponse.Default)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.MultiResponse, (int)mMultiResponse);
                steelEC3.SetPreference((int)ePrefLRFDVers1933.FramingType, 1 + (int)mFramingType);
                // The behaviour factor and Omega0 are sent only when positive, so a default 0
                // leaves the model's values.
                if (mBehaviourQ > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.BehaviourQ, mBehaviourQ);
                if (mOmega > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.Omega0, mOmega);
                // Both flags are always sent as 1 or 0.
                steelEC3.SetPreference((int)ePrefLRFDVers1933.ConsiderPDelta, mConsiderPDelta ? 1 : 0);
                steelEC3.SetPreference((int)ePrefLRFDVers1933.ConsiderTorsion, mConsiderTorsion ? 1 : 0);
                if (mGammaM0 > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.GammaM0, mGammaM0);
                if (mGammaM1 > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.GammaM1, mGammaM1);
                if (mGammaM2 > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.GammaM2, mGammaM2);

                // Both seismic flags are always sent. mIgnoreSpecialSeismic defaults to false,
                // while mIgnoreSeismic defaults to true.
                steelEC3.SetPreference((int)ePrefLRFDVers1933.IgnoreSeismic, mIgnoreSeismic ? 1 : 0);
                steelEC3.SetPreference((int)ePrefLRFDVers1933.IgnoreSpecialSeismic, mIgnoreSpecialSeismic ? 1 : 0);

                // Always sent as 1 or 0. The field defaults to true.
                steelEC3.SetPreference((int)ePrefLRFDVers1933.DoublePlatePlugWelded, mDoublePlatePlugWelded ? 1 : 0);
                // The deflection limits below follow the same positive-only rule as the older
                // scheme, using the newer indexes 18 to 22.
                steelEC3.SetPreference((int)ePrefLRFDVers1933.DeflectionCheck, mConsiderDeflection ? 1 : 0);
                if (mDeflectionDLLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.DeflectionDL, mDeflectionDLLimit);
                if (mDeflectionSDLLLLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.DeflectionSDLLL, mDeflectionSDLLLLimit);
                if (mDeflectionLLLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.DeflectionLL, mDeflectionLLLimit);
                if (mDeflectionLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.Deflection, mDeflectionLimit);
                if (mCamberLimit > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.Camber, mCamberLimit);
                
                // Same >= 0 rule as the older scheme, with item 23 here.
                if (mPatternLiveLoadFactor >= 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.PatternLLFactor, mPatternLiveLoadFactor);
                if (mDemandCapacityFactor > 0)
                    steelEC3.SetPreference((int)ePrefLRFDVers1933.DemandCapacity, mDemandCapacityFactor);

                // Identical to the older-scheme loop. The overwrite item numbers do not depend on
                // the preference scheme.
                foreach (DesignOverWrite dow in mDesignOverWrites)
                    steelEC3.SetOverwrite(dow.name, 1 + (int)dow.nature, dow.value, dow.isGroup ? eItemType.Group : eItemType.Objects);
            }
        }
        /// <summary>
        /// One overwrite entry. name is a group name when isGroup is true and an object name
        /// otherwise. nature picks the item, sent as its position plus one, and value is sent as
        /// given.
        /// </summary>
        public class DesignOverWrite
        {
            internal string name = "";
            internal OverWriteNature nature;
            internal double value;
            internal bool isGroup;
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup)
            {
                this.name = name;
                this.nature = nature;
                this.value = value;
                this.isGroup = isGroup;
            }
            /// <summary>
            /// For example, name "B1", nature Yield_stress_Fy and value 355 give
            /// "B1-Yield_stress_Fy-355".
            /// </summary>
            public override string ToString()
            {
                return name + "-" + nature.ToString() + "-" + value.ToString();
            }
            /// <summary>
            /// Order matters because position plus one is the API item number. For example,
            /// Yield_stress_Fy is at position 25 and is sent as item 26. Inserting or reordering
            /// members shifts every later item.
            /// </summary>
            public enum OverWriteNature
            {
                Framing_type,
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
                Unbraced_length_ratio_yy,
                Unbraced_length_ratio_zz,
                Effective_length_factor_K2y,
                Effective_length_factor_K2z,
                Moment_coefficient_kyy,
                Moment_coefficient_kzz,
                Bending_coefficient_C1,
                Moment_coefficient_kzy,
                Moment_coefficient_kyz,
                Yield_stress_Fy,
                Compressive_capacity_NcRd,
                Tensile_capacity_NtRd,
                Major_bending_capacity_Mc3Rd,
                Minor_bending_capacity_Mc2Rd,
                Buckling_resistance_moment_MbRd,
                Major_shear_capacity_V2Rd,
                Minor_shear_capacity_V3RD,
                Demandcapacity_ratio_limit,
                Section_class,
                Column_buckling_curve_yy,
                Column_buckling_curve_zz,
                Buckling_curve_for_LTB,
                System_overstrength_factor_Omega,
                Is_rolled_section,
                Unbraced_length_ratio_LTB,
                Effective_length_factor_braced_K1_Major,
                Effective_length_factor_braced_K1_Minor,
                Effective_length_factor_K_LTB,
                Material_overstrength_factor_GammaOV,
                Warping_constant_Iw,
                Elastic_torsional_buckling_force_Ncr_T,
                Elastic_torsional_flexural_buckling_force_Ncr_TF,
                Bending_coefficient_c2,
                Bending_coefficient_c3,
                Warping_Coefficient_kw,
                Coordinate_load_application_za,
                Shear_centre_coordinate_zs,
                Laterial_torsional_buckling_moment_capacity_Mcr
            }
        }
        /// <summary>
        /// Sent as value plus one, so the API sees 1 or 2.
        /// </summary>
        public enum CombosEquation
        {
            Eq_6_10 = 0,
            Max_6_10a_and_6_10b = 1,
        }
        /// <summary>
        /// Positions feed the country mapping in initialize, which adds one and skips one number
        /// after Sweden. Reordering changes the country sent.
        /// </summary>
        public enum Country
        {
            CEN_Default = 0,
            United_Kingdom = 1,
            Slovenia = 2,
            Bulgaria = 3,
            Norway = 4,
            Sweden = 5,
            Finland = 6,
            Denmark = 7,
            Portugal = 8,
            Germany = 9,
        }
        public enum FramingType
        {
            Moment_Frame = 0,
            Braced_Frame = 1,
        }
        public enum KFactorMethod
        {
            Method_1_Annex_A = 0,
            Method_2_Annex_B = 1,
        }
        /// <summary>
        /// Values are sent unshifted, and Default (0) is never sent.
        /// </summary>
        public enum MultiResponse
        {
            Default = 0,
            Envelopes = 1,
            StepByStep = 2,
            LastStep = 3,
            EnvelopesAll = 4,
            StepByStepAll = 5,
        }
        public enum ReliabilityClass
        {
            Class_1 = 0,
            Class_2 = 1,
            Class_3 = 2,
        }
        /// <summary>
        /// The value is used as an index into keys, so the two must stay in the same order.
        /// </summary>
        public enum Version
        {
            Eurocode_3_2005 = 0,
            Eurocode_3_1993 = 1,
        }
    }

    /// <summary>
    /// Selects a steel or concrete frame design code by its exact name string, with no preferences.
    /// A failed selection is reported as a message rather than an exception.
    /// </summary>
    public class SAPDesignCodeByReference : SAPDesignCode
    {
        internal string name = "";
        internal List<DesignOverWrite> mDesignOverWrites = new List<DesignOverWrite>();
        /// <summary>
        /// material decides which design module receives the code name in initialize.
        /// </summary>
        public SAPDesignCodeByReference(string name, Material material) : base(material) { this.name = name; }
        internal override void initialize(cSapModel m, SAPDesignInputs inputs)
        {
            baseInit(m, inputs);
            int ret = 0;
            Material mat = mMaterial;
            // A material other than Steel or ConcreteFrame matches no case. ret then stays 0, so
            // no code is set and no message is shown.
            switch (mat)
            {
                case Material.Steel:
                    ret = m.DesignSteel.SetCode(name);
                    break;
                case Material.ConcreteFrame:
                    ret = m.DesignConcrete.SetCode(name);
                    break;
            }
            // A nonzero return from SetCode, for example for a code name the model does not know,
            // shows this message. initialize still returns normally.
            if (ret != 0)
                valleBex.printMessage("Failed to apply the design code. Please choose a valid code for the analysis model");
        }
        /// <summary>
        /// The same shape as the Eurocode overwrite entry. Its nature list uses Major/Minor names
        /// for the unbraced length, K2 and moment items, and ends at
        /// Elastic_torsional_flexural_buckling_force_Ncr_TF.
        /// </summary>
        public class DesignOverWrite
        {
            internal string name = "";
            internal OverWriteNature nature;
            internal double value;
            internal bool isGroup;
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup)
            {
                this.name = name;
                this.nature = nature;
                this.value = value;
                this.isGroup = isGroup;
            }
            public override string ToString()
            {
                return name + "-" + nature.ToString() + "-" + value.ToString();
            }
            /// <summary>
            /// As in the other overwrite types, the position plus one would be the API item number.
            /// For example, Yield_stress_Fy sits at position 25.
            /// </summary>
            public enum OverWriteNature
            {
                Framing_type,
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
                Effective_length_factor_K2_Major,
                Effective_length_factor_K2_Minor,
                Moment_coefficient_kyy_Major,
                Moment_coefficient_kzz_Minor,
                Bending_coefficient_C1,
                Moment_coefficient_kzy,
                Moment_coefficient_kyz,
                Yield_stress_Fy,
                Compressive_capacity_NcRd,
                Tensile_capacity_NtRd,
                Major_bending_capacity_Mc3Rd,
                Minor_bending_capacity_Mc2Rd,
                Buckling_resistance_moment_MbRd,
                Major_shear_capacity_V2Rd,
                Minor_shear_capacity_V3RD,
                Demandcapacity_ratio_limit,
                Section_class,
                Column_buckling_curve_yy,
                Column_buckling_curve_zz,
                Buckling_curve_for_LTB,
                System_overstrength_factor_Omega,
                Is_rolled_section,
                Unbraced_length_ratio_LTB,
                Effective_length_factor_braced_K1_Major,
                Effective_length_factor_braced_K1_Minor,
                Effective_length_factor_K_LTB,
                Material_overstrength_factor_GammaOV,
                Warping_constant_Iw,
                Elastic_torsional_buckling_force_Ncr_T,
                Elastic_torsional_flexural_buckling_force_Ncr_TF
            }
        }
    }
    /// <summary>
    /// ACI 318 concrete frame settings. initialize selects the code from keys and, for three of the
    /// five versions, sends preferences and overwrites using that version's own numbering.
    /// </summary>
    public class SAPDesignConcreteACI318 : SAPDesignCode
    {
        public bool mMinimumEccentricity = true;
        public bool mDesignForBCCapacityRatio;
        public double mDesignSystemOmega0;
        public double mDesignSystemRho;
        public double mDesignSytemSds;
        public bool mConsiderICC_ESR2017;
        /// <summary>
        /// The interaction curve and point counts are sent only when they reach the minimums in
        /// initialize (4 and 5), so the default 0 is not sent.
        /// </summary>
        public int mNumberInteractionCurves;
        public int mNumberInteractionPoints;
        public SeismicCategory mSeismicCategory;
        public double mPhiTensionControlled;
        public double mPhiCompressionControlledTied;
        public double mPhiCompressionControlledSpiral;
        public double mPhiShearTorsion;
        public double mPhiShearSeismic;
        public double mPhiJointShear;

        /// <summary>
        /// The default selects "ACI318-08/IBC2009", one of the three versions that also get
        /// preferences.
        /// </summary>
        public Version mVersion = Version.ACI318_08_IBC2009;
        /// <summary>
        /// The default -1 means not sent. An explicit 0 is sent.
        /// </summary>
        public double mPatternLiveLoadFactor = -1;
        /// <summary>
        /// Sent as the demand/capacity preference, and only when positive.
        /// </summary>
        public double mUtilizationFactor;
        /// <summary>
        /// Envelopes (0) is not sent. The other values are sent as value plus one.
        /// </summary>
        public MultiResponse mMultiResponse;
        public List<DesignOverWrite> mDesignOverWrites = new List<DesignOverWrite>();

        /// <summary>
        /// Indexed by (int)mVersion, so it must follow the Version enum order. For example,
        /// ACI318_14 (0) gives "ACI318-14" and ACI318_25 (4) gives "ACI318-25".
        /// </summary>
        static List<string> keys = new List<string>() { "ACI318-14", "ACI318-11", "ACI318-08/IBC2009", "ACI318-19", "ACI318-25" };

        /// <summary>
        /// Preference item numbers for the 08/IBC2009 branch.
        /// </summary>
        enum ePrefACI318_08_IBC2009
        {
            NumCurves = 1,
            NumPoints = 2,
            ConsiderMinEccentricity = 3,
            SeismicCategory = 4,
            PhiTensionControlled = 5,
            PhiCompControlledTied = 6,
            PhiCompControlledSpiral = 7,
            PhiShearTorsion = 8,
            PhiShearSeismic = 9,
            PhiJointShear = 10,
            PatternLLFactor = 11,
            DemandCapacityFactor = 12,
            MultiResponse = 13
        }
        /// <summary>
        /// The same numbers as 08/IBC2009 for items 1 to 13, with DesignSystemRho and
        /// DesignSystemSds added as 14 and 15.
        /// </summary>
        enum ePrefACI318_11
        {
            NumCurves = 1,
            NumPoints = 2,
            ConsiderMinEccentricity = 3,
            SeismicCategory = 4,
            PhiTensionControlled = 5,
            PhiCompControlledTied = 6,
            PhiCompControlledSpiral = 7,
            PhiShearTorsion = 8,
            PhiShearSeismic = 9,
            PhiJointShear = 10,
            PatternLLFactor = 11,
            DemandCapacityFactor = 12,
            MultiResponse = 13,
            DesignSystemRho = 14,
            DesignSystemSds = 15
        }
        /// <summary>
        /// Renumbered to make room for the seismic system items. For example, SeismicCategory is 5
        /// here but 4 in the older two enums, and MultiResponse moves from 13 to 18.
        /// </summary>
        enum ePrefACI318_19
        {
            NumCurves = 1,
            NumPoints = 2,
            ConsiderMinEccentricity = 3,
            DesignSystemForBCC = 4,
            SeismicCategory = 5,
            DesignSystemOmega0 = 6,
            DesignSystemRho = 7,
            DesignSystemSds = 8,
            ConsiderICCESR2017 = 9,
            PhiTensionControlled = 10,
            PhiCompControlledTied = 11,
            PhiCompControlledSpiral = 12,
            PhiShearTorsion = 13,
            PhiShearSeismic = 14,
            PhiJointShear = 15,
            PatternLLFactor = 16,
            DemandCapacityFactor = 17,
            MultiResponse = 18
        }

        /// <summary>
        /// Passes Material.ConcreteFrame to the base. The overwrite list starts empty rather than
        /// null.
        /// </summary>
        public SAPDesignConcreteACI318() : base(Material.ConcreteFrame) { }
        /// <summary>
        /// The caller's list is stored as it is, not copied, so later changes to it affect what
        /// gets applied. A null list throws when initialize loops over it.
        /// </summary>
        public SAPDesignConcreteACI318(Version version, List<DesignOverWrite> overWrites) : base(Material.ConcreteFrame)
        {
            mVersion = version;
            mDesignOverWrites = overWrites;
        }
        internal override void initialize(cSapModel m, SAPDesignInputs inputs)
        {
            StructureAnalysisModel.getCSIVersion(m);
            baseInit(m, inputs);
            // The code is selected for all five versions. ACI318_14 and ACI318_25 have no branch
            // below, so for them no preferences or overwrites are sent.
            m.DesignConcrete.SetCode(keys[(int)mVersion]);
            // Minimums for sending the counts. For example, 3 curves or 4 points are below them
            // and are skipped, while 4 curves and 5 points are sent.
            int ninteractioncurves = 4, ninteractionpoints = 5;

            // Each version branch repeats the same skip rules with its own enum, because the item
            // numbers differ between versions.
            if (mVersion == Version.ACI318_08_IBC2009)
            {
                cDCoACI318_08_IBC2009 concrete = m.DesignConcrete.ACI318_08_IBC2009;
                if (mNumberInteractionCurves >= ninteractioncurves)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.NumCurves, mNumberInteractionCurves);
                if (mNumberInteractionPoints >= ninteractionpoints)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.NumPoints, mNumberInteractionPoints);
                concrete.SetPreference((int)ePrefACI318_08_IBC2009.ConsiderMinEccentricity, mMinimumEccentricity ? 1 : 0);
                // Always sent. A (0) becomes 1 and F (5) becomes 6.
                concrete.SetPreference((int)ePrefACI318_08_IBC2009.SeismicCategory, 1 + (int)mSeismicCategory);
                // Each phi factor is sent only when positive. The default 0 keeps the model's
                // value.
                if (mPhiTensionControlled > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PhiTensionControlled, mPhiTensionControlled);
                if (mPhiCompressionControlledTied > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PhiCompControlledTied, mPhiCompressionControlledTied);
                if (mPhiCompressionControlledSpiral > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PhiCompControlledSpiral, mPhiCompressionControlledSpiral);
                if (mPhiShearTorsion > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PhiShearTorsion, mPhiShearTorsion);
                if (mPhiShearSeismic > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PhiShearSeismic, mPhiShearSeismic);
                if (mPhiJointShear > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PhiJointShear, mPhiJointShear);
                if (mPatternLiveLoadFactor >= 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.PatternLLFactor, mPatternLiveLoadFactor);
                if (mUtilizationFactor > 0)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.DemandCapacityFactor, mUtilizationFactor);
                // Envelopes is skipped. For example, StepByStep (1) is sent as 2 and StepByStepAll
                // (4) as 5.
                if (mMultiResponse != MultiResponse.Envelopes)
                    concrete.SetPreference((int)ePrefACI318_08_IBC2009.MultiResponse, 1 + (int)mMultiResponse);

                // The item number is the nature position plus one. An empty list sends nothing.
                foreach (DesignOverWrite dow in mDesignOverWrites)
                    concrete.SetOverwrite(dow.name, 1 + (int)dow.nature, dow.value, dow.isGroup ? eItemType.Group : eItemType.Objects);
            }
            else if (mVersion == Version.ACI318_11)
            {
                // Reached through m.DesignConcrete.ACI318_11 on each call rather than a local. The
                // item numbers match 08/IBC2009 up to MultiResponse.
                if (mNumberInteractionCurves >= ninteractioncurves)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.NumCurves, mNumberInteractionCurves);
                if (mNumberInteractionPoints >= ninteractionpoints)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.NumPoints, mNumberInteractionPoints);
                m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.ConsiderMinEccentricity, mMinimumEccentricity ? 1 : 0);
                m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.SeismicCategory, 1 + (int)mSeismicCategory);
                if (mPhiTensionControlled > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PhiTensionControlled, mPhiTensionControlled);
                if (mPhiCompressionControlledTied > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PhiCompControlledTied, mPhiCompressionControlledTied);
                if (mPhiCompressionControlledSpiral > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PhiCompControlledSpiral, mPhiCompressionControlledSpiral);
                if (mPhiShearTorsion > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PhiShearTorsion, mPhiShearTorsion);
                if (mPhiShearSeismic > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PhiShearSeismic, mPhiShearSeismic);
                if (mPhiJointShear > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PhiJointShear, mPhiJointShear);
                if (mPatternLiveLoadFactor >= 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.PatternLLFactor, mPatternLiveLoadFactor);
                if (mUtilizationFactor > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.DemandCapacityFactor, mUtilizationFactor);
                if (mMultiResponse != MultiResponse.Envelopes)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.MultiResponse, 1 + (int)mMultiResponse);
                // Rho and Sds exist only from this version on, and each is sent only when
                // positive. Omega0 and the two 2/1 flags are not sent for 318-11.
                if (mDesignSystemRho > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.DesignSystemRho, mDesignSystemRho);
                if (mDesignSytemSds > 0)
                    m.DesignConcrete.ACI318_11.SetPreference((int)ePrefACI318_11.DesignSystemSds, mDesignSytemSds);
                foreach (DesignOverWrite dow in mDesignOverWrites)
                    m.DesignConcrete.ACI318_11.SetOverwrite(dow.name, 1 + (int)dow.nature, dow.value, dow.isGroup ? eItemType.Group : eItemType.Objects);
            }
            else if (mVersion == Version.ACI318_19)
            {
                // The 318-19 branch adds the seismic system items and the two 2/1 flags to the
                // common preferences.
                cDCoACI318_19 concrete = m.DesignConcrete.ACI318_19;
                if (mNumberInteractionCurves >= ninteractioncurves)
                    concrete.SetPreference((int)ePrefACI318_19.NumCurves, mNumberInteractionCurves);
                if (mNumberInteractionPoints >= ninteractionpoints)
                    concrete.SetPreference((int)ePrefACI318_19.NumPoints, mNumberInteractionPoints);
                concrete.SetPreference((int)ePrefACI318_19.ConsiderMinEccentricity, mMinimumEccentricity ? 1 : 0);
                // This flag is encoded as 2 for true and 1 for false, unlike the 1/0 encoding of
                // the eccentricity flag just above.
                concrete.SetPreference((int)ePrefACI318_19.DesignSystemForBCC, mDesignForBCCapacityRatio ? 2 : 1);
                concrete.SetPreference((int)ePrefACI318_19.SeismicCategory, 1 + (int)mSeismicCategory);
                // Omega0, Rho and Sds are sent only when positive.
                if (mDesignSystemOmega0 > 0)
                    concrete.SetPreference((int)ePrefACI318_19.DesignSystemOmega0, mDesignSystemOmega0);
                if (mDesignSystemRho > 0)
                    concrete.SetPreference((int)ePrefACI318_19.DesignSystemRho, mDesignSystemRho);
                if (mDesignSytemSds > 0)
                    concrete.SetPreference((int)ePrefACI318_19.DesignSystemSds, mDesignSytemSds);
                // Uses the same 2/1 encoding as the capacity-ratio flag.
                concrete.SetPreference((int)ePrefACI318_19.ConsiderICCESR2017, mConsiderICC_ESR2017 ? 2 : 1);

                if (mPhiTensionControlled > 0)
                    concrete.SetPreference((int)ePrefACI318_19.PhiTensionControlled, mPhiTensionControlled);
                if (mPhiCompressionControlledTied > 0)
                    concrete.SetPreference((int)ePrefACI318_19.PhiCompControlledTied, mPhiCompressionControlledTied);
                if (mPhiCompressionControlledSpiral > 0)
                    concrete.SetPreference((int)ePrefACI318_19.PhiCompControlledSpiral, mPhiCompressionControlledSpiral);
                if (mPhiShearTorsion > 0)
                    concrete.SetPreference((int)ePrefACI318_19.PhiShearTorsion, mPhiShearTorsion);
                if (mPhiShearSeismic > 0)
                    concrete.SetPreference((int)ePrefACI318_19.PhiShearSeismic, mPhiShearSeismic);
                if (mPhiJointShear > 0)
                    concrete.SetPreference((int)ePrefACI318_19.PhiJointShear, mPhiJointShear);
                // Same >= 0 rule as the other branches, so an explicit 0 is sent.
                if (mPatternLiveLoadFactor >= 0)
                    concrete.SetPreference((int)ePrefACI318_19.PatternLLFactor, mPatternLiveLoadFactor);
                if (mUtilizationFactor > 0)
                    concrete.SetPreference((int)ePrefACI318_19.DemandCapacityFactor, mUtilizationFactor);
                if (mMultiResponse != MultiResponse.Envelopes)
                    concrete.SetPreference((int)ePrefACI318_19.MultiResponse, 1 + (int)mMultiResponse);
                foreach (DesignOverWrite dow in mDesignOverWrites)
                    concrete.SetOverwrite(dow.name, 1 + (int)dow.nature, dow.value, dow.isGroup ? eItemType.Group : eItemType.Objects);
            }
        }

        /// <summary>
        /// Frame overwrite entry for the ACI 318 design. It has the same fields and item rule as
        /// the other overwrite types, but its own list of natures.
        /// </summary>
        public class DesignOverWrite
        {
            internal string name = "";
            internal OverWriteNature nature;
            internal double value;
            internal bool isGroup;
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup)
            {
                this.name = name;
                this.nature = nature;
                this.value = value;
                this.isGroup = isGroup;
            }
            public override string ToString()
            {
                return name + "-" + nature.ToString() + "-" + value.ToString();
            }
            /// <summary>
            /// Position plus one is the item number. For example, Framing_type is item 1 and
            /// Consider_minimum_eccentricity (position 12) is item 13.
            /// </summary>
            public enum OverWriteNature
            {
                Framing_type,
                Live_load_reduction_factor,
                Unbraced_length_ratio_Major,
                Unbraced_length_ratio_Minor,
                Effective_length_factor_K_Major,
                Effective_length_factor_K_Minor,
                Moment_coefficient_Cm_Major,
                Moment_coefficient_Cm_Minor,
                Nonsway_moment_factor_Db_Major,
                Nonsway_moment_factor_Db_Minor,
                Sway_moment_factor_Ds_Major,
                Sway_moment_factor_Ds_Minor,
                Consider_minimum_eccentricity
            }
        }
        /// <summary>
        /// 0-based, and sent as value plus one. Envelopes is the unsent default.
        /// </summary>
        public enum MultiResponse
        {
            Envelopes = 0,
            StepByStep = 1,
            LastStep = 2,
            EnvelopesAll = 3,
            StepByStepAll = 4
        }
        /// <summary>
        /// Sent as position plus one, so A is 1 and F is 6.
        /// </summary>
        public enum SeismicCategory
        {
            A,
            B,
            C,
            D,
            E,
            F,
        }
        /// <summary>
        /// Positions index keys. Only ACI318_11, ACI318_08_IBC2009 and ACI318_19 have preference
        /// branches in initialize.
        /// </summary>
        public enum Version
        {
            ACI318_14,
            ACI318_11,
            ACI318_08_IBC2009,
            ACI318_19,
            ACI318_25
        }
    }

    /// <summary>
    /// ACI 350 concrete shell design settings. initialize always selects "ACI350-20" and writes its
    /// six preferences and the overwrites through the ACI350_20 shell design object.
    /// </summary>
    public class SAPDesignConcreteACI350 : SAPDesignCode
    {
        public MultiResponse mMultiResponse;
        public List<DesignOverWrite> mDesignOverWrites = new List<DesignOverWrite>();

        public bool mConsiderEnvironmentalDurability = true;
        public bool mConsiderShearDesign = true;
        /// <summary>
        /// true is sent as method 1 and false as method 2.
        /// </summary>
        public bool mShearDesignMethod1 = true;
        /// <summary>
        /// Sent on every call, with no positive-only check, so the default 1 always replaces the
        /// model's value.
        /// </summary>
        public double mCotTheta = 1;
        public bool mAddTensileForceDueToShear = true;

        enum ePrefACI350_20
        {
            MultiResponse = 1,
            ConsiderEnvironmentalDurbility = 2,
            ConsiderShearDesign = 3,
            ShearDesignMethod = 4,
            CotTheta = 5,
            AddTensileForceDueToShear = 6
        }

        public SAPDesignConcreteACI350() : base(Material.ConcreteShell) { }
        /// <summary>
        /// Stores the caller's list itself, not a copy. A null list throws when initialize loops
        /// over it.
        /// </summary>
        public SAPDesignConcreteACI350(List<DesignOverWrite> overWrites) : base(Material.ConcreteShell)
        {
            mDesignOverWrites = overWrites;
        }
        internal override void initialize(cSapModel m, SAPDesignInputs inputs)
        {
            baseInit(m, inputs);
            // The code name is fixed, so there is no version choice as in the frame classes.
            int ret = m.DesignConcreteShell.SetCode("ACI350-20");
            cDConcShellACI350_20 concreteshell = m.DesignConcreteShell.ACI350_20;
            // Envelopes (0) is skipped. The others are sent as value plus one, for example
            // LastStep (2) as 3.
            if(mMultiResponse!= MultiResponse.Envelopes)
                concreteshell.SetPreference((int)ePrefACI350_20.MultiResponse, 1 + (int)mMultiResponse);
            // These five preferences are sent on every call, with no skip rule, so each call
            // overwrites the model's values.
            concreteshell.SetPreference((int)ePrefACI350_20.ConsiderEnvironmentalDurbility, mConsiderEnvironmentalDurability ? 1 : 0);
            concreteshell.SetPreference((int)ePrefACI350_20.ConsiderShearDesign, mConsiderShearDesign ? 1 : 0);
            concreteshell.SetPreference((int)ePrefACI350_20.ShearDesignMethod, mShearDesignMethod1 ? 1 : 2);
            concreteshell.SetPreference((int)ePrefACI350_20.CotTheta, mCotTheta);
            concreteshell.SetPreference((int)ePrefACI350_20.AddTensileForceDueToShear, mAddTensileForceDueToShear ? 1 : 0);
            // As elsewhere, the item number is the nature position plus one, and isGroup picks a
            // group name or an object name.
            foreach (DesignOverWrite dow in mDesignOverWrites)
                concreteshell.SetOverwrite(dow.name, 1 + (int)dow.nature, dow.value, dow.isGroup ? eItemType.Group : eItemType.Objects);
        }
        /// <summary>
        /// Shell overwrite entry with the same fields and item rule as the other overwrite types.
        /// </summary>
        public class DesignOverWrite
        {
            internal string name = "";
            internal OverWriteNature nature;
            internal double value;
            internal bool isGroup;
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup)
            {
                this.name = name;
                this.nature = nature;
                this.value = value;
                this.isGroup = isGroup;
            }
            public override string ToString()
            {
                return name + "-" + nature.ToString() + "-" + value.ToString();
            }
            /// <summary>
            /// Position plus one is the item number. For example, Number_rebar_layer is 1 and
            /// Consider_shear_forces (position 10) is 11.
            /// </summary>
            public enum OverWriteNature
            {
                Number_rebar_layer,
                Concrete_cover_top_direction1,
                Concrete_cover_top_direction2,
                Concrete_cover_bottom_direction1,
                Concrete_cover_bottom_direction2,
                Longitudinal_bar_size,
                Envionmental_exposure_conditions,
                Environmental_durability_axial_forces,
                Environmental_durability_moments,
                Environmental_durability_shear,
                Consider_shear_forces
            }
        }
        /// <summary>
        /// 0-based, with Envelopes as the unsent default. The other values are sent as value plus
        /// one.
        /// </summary>
        public enum MultiResponse
        {
            Envelopes = 0,
            StepByStep = 1,
            LastStep = 2,
            EnvelopesAll = 3,
            StepByStepAll = 4
        }
    }
}
