/*
 * Writes steel frame design settings into a model through the CSiAPIv1 design interfaces, for AISC
 * 360 or CSA S16. Each class holds public preference fields plus a list of per-group or per-object
 * overwrites. initialize runs the base class's group and combination setup, sets the code string
 * picked by version, writes preferences by item number, and then applies each overwrite. Numeric
 * fields left at zero, or negative for those that default to -1, are not sent, so the model keeps
 * its own value. Most enum and boolean fields are always sent, so fields must be set before
 * initialize reads them.
 */
using CSiAPIv1;
using System.Collections.Generic;

namespace ZenviNia.Structure.Design
{
    public class SAPDesignSteelAISC360 : SAPDesignCode
    {
        public enum Version { AISC360_05_IBC2006, AISC360_10}
        /// <summary>
        /// Indexed by (int)mVersion, so the order must match Version: AISC360_05_IBC2006 (0)
        /// selects the first string and AISC360_10 (1) the second.
        /// </summary>
        private static List<string> mCodes = new List<string>() { "AISC 360-05/IBC 2006", "AISC 360-10" };
        internal Version mVersion;
        public enum FramingType {  SMF, IMF,  OMF,  SCBF,  OCBF,  OCBFI,  EBF, }
        /// <summary>
        /// Sent as item 3 with value position plus one; the ASD default (position 1) goes out as 2.
        /// </summary>
        public DesignProvision mDesignProvision = DesignProvision.ASD;
        public FramingType mFramingType;
        public enum SeismicCategory { A, B, C, D,  E,  F,}
        public SeismicCategory mSeismicCategory;
        public enum DesignProvision { LRFD,  ASD}
        public enum AnalysisMethod { Direct_Analysis , Effective_Length ,  Limited_1st_Order , }
        public AnalysisMethod mAnalysisMethod;
        public enum MultiResponse { Envelopes, StepByStep, LastStep, EnvelopesAll, StepByStepAll}
        public MultiResponse mMultiResponse;
        public enum SecondOrderMethod { General_2nd_Order ,  Amplified_1st_Order ,  }
        public SecondOrderMethod mSecondOrder;
        public double mNotionalLoadCoefficient;
        public double mPhiBending;
        public double mPhiCompression;
        public double mPhiTensionYield;
        public double mPhiTensionFracture;
        public double mPhiShear;
        public double mPhiShearSortWebbedRolledI;
        public double mPhiTorsion;
        
        public bool mIgnoreSeismic;
        public bool mIgnoreSpecialSeismic;
        
        public enum HSSWeldingType { ERW, SAW,}
        public HSSWeldingType mHSSWeldingType;
        public bool mReduceHSSThick;
        public enum StiffnessReductionMethod { Taub_Variable, Taub_Fixed ,  No_Modification}
        /// <summary>
        /// Sent as item 29; the default Taub_Fixed (position 1) goes out as 2.
        /// </summary>
        public StiffnessReductionMethod mStiffnessReductionMethod = StiffnessReductionMethod.Taub_Fixed;
        public bool mDoublePlatePlugWelded = true;
        public bool mConsiderDeflection = true;
        public double mDeflectionDLLimit;
        public double mDeflectionSDLLLLimit;
        public double mDeflectionLLLimit;
        public double mDeflectionLimit;
        public double mCamberLimit;

        public double mDemandCapacityFactor;

        public double mImportanceFactor;
        public double mDesignSystemRho;
        public double mDesignSystemSds;
        public double mDesignSystemR;
        /// <summary>
        /// Uses -1 as the "not set" marker because item 34 is written when the value is &gt;= 0, so
        /// an explicit 0 is sent while -1 is skipped.
        /// </summary>
        public double mDesignSystemOmega0 = -1;
        public double mDesignSystemCd;

        /// <summary>
        /// Same marker rule as Omega0: item 24 is sent for any value &gt;= 0, including 0.
        /// </summary>
        public double mPatternLiveLoadFactor = -1;
        /// <summary>
        /// Applied in list order after all preferences, one SetOverwrite call per entry; two
        /// entries for the same name and nature are both sent.
        /// </summary>
        internal List<DesignOverWrite> mOverWrites = new List<DesignOverWrite>();
        /// <summary>
        /// One overwrite: a group or object name, which overwrite it sets, and its value.
        /// </summary>
        public class DesignOverWrite
        {
            /// <summary>
            /// The position in this enum plus one is the overwrite item number sent, so
            /// Framing_type is 1, Bending_coefficient_Cb is 28 and Demand_capacity_ratio_limit is
            /// 43. Inserting or reordering members shifts every number after it.
            /// </summary>
            public enum OverWriteNature
            {
                Framing_type, Omega0, Consider_deflection, Deflection_check_type, DL_deflection_limit, SDL_LL_deflection_limit,
                LL_deflection_limit, Total_load_deflection_limit, Total_camber_limit, DL_deflection_limit_absolute,
                SDL_LL_deflection_limit_absolute, LL_deflection_limit_absolute, Total_load_deflection_limit_absolute,
                Total_camber_limit_absolute, Specified_camber, Net_area_to_total_area_ratio, Live_load_reduction_factor,
                Unbraced_length_ratio_Major, Unbraced_length_ratio_Minor_LTB, Unbraced_length_ratio_Lateral_Torsional_Buckling,
                Effective_length_factor_K1_Major, Effective_length_factor_K1_Minor, Effective_length_factor_K2_Major,
                Effective_length_factor_K2_Minor, Effective_length_factor_K_LTB, Moment_coefficient_Cm_Major,
                Moment_coefficient_Cm_Minor, Bending_coefficient_Cb, Nonsway_moment_factor_B1_Major, Nonsway_moment_factor_B1_Minor,
                Sway_moment_factor_B2_Major, Sway_moment_factor_B2_Minor, Reduce_HSS_thickness, HSS_welding_type,
                Yield_stress_Fy, Expected_to_specified_Fy_ratio_Ry, Compressive_capacity_Pnc,
                Tensile_capacity_Pnt, Major_bending_capacity_Mn3, Minor_bending_capacity_Mn2, Major_shear_capacity_Vn2, Minor_shear_capacity_Vn3, Demand_capacity_ratio_limit
            };
            internal string mName = "";
            internal OverWriteNature mNature;
            internal double mValue;
            /// <summary>
            /// True sends mName as eItemType.Group, false as eItemType.Objects.
            /// </summary>
            internal bool mIsGroup;
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup) { mName = name; mNature = nature; mValue = value; mIsGroup = isGroup; }
            /// <summary>
            /// Gives the same number initialize computes inline, for example Omega0 (position 1)
            /// gives 2.
            /// </summary>
            internal int overwriteItem(double x) { return 1 + (int)mNature; }
            public override string ToString()
            {
                // Joins name, nature and value with single spaces; the value uses the current
                // culture's number format.
                return mName + " " + mNature.ToString() + " " + mValue.ToString();
            }
        }

        /// <summary>
        /// Passing Material.Steel makes baseInit take its steel branch. Built this way, mVersion is
        /// AISC360_05_IBC2006 and no overwrites are held.
        /// </summary>
        public SAPDesignSteelAISC360() : base(SAPDesignCode.Material.Steel) { }
        /// <summary>
        /// Copies the entries into this object's own list; a null list makes AddRange throw.
        /// </summary>
        public SAPDesignSteelAISC360(Version version, List<DesignOverWrite> overWrites) : this()
        {
            mVersion = version;
            mOverWrites.AddRange(overWrites);
        }
        internal override void initialize(cSapModel model, SAPDesignInputs inputs)
        {
            StructureAnalysisModel.getCSIVersion(model);
            // Groups and combinations are set up before the design code is chosen.
            baseInit(model, inputs);
            // The code string comes from mCodes by version position.
            model.DesignSteel.SetCode(mCodes[(int)mVersion]);
            // Both version branches write the same item numbers with the same rules; only the
            // interface differs.
            if (mVersion == Version.AISC360_10)
            {
                // Enum position plus one: SCBF (3) is sent as 4, SMF (0) as 1.
                model.DesignSteel.AISC360_10.SetPreference(1, (int)mFramingType + 1);
                // SeismicCategory D (position 3) is sent as 4.
                model.DesignSteel.AISC360_10.SetPreference(2, (int)mSeismicCategory + 1);
                model.DesignSteel.AISC360_10.SetPreference(3, (int)mDesignProvision + 1);
                // Items 5 to 12 are written only for values above zero, so a field left at its 0
                // default leaves the model's setting as it is.
                if (mNotionalLoadCoefficient > 0)
                    model.DesignSteel.AISC360_10.SetPreference(5, mNotionalLoadCoefficient);
                if (mPhiBending > 0)
                    model.DesignSteel.AISC360_10.SetPreference(6, mPhiBending);
                if (mPhiCompression > 0)
                    model.DesignSteel.AISC360_10.SetPreference(7, mPhiCompression);
                if (mPhiTensionYield > 0)
                    model.DesignSteel.AISC360_10.SetPreference(8, mPhiTensionYield);
                if (mPhiTensionFracture > 0)
                    model.DesignSteel.AISC360_10.SetPreference(9, mPhiTensionFracture);
                if (mPhiShear > 0)
                    model.DesignSteel.AISC360_10.SetPreference(10, mPhiShear);
                if (mPhiShearSortWebbedRolledI > 0)
                    model.DesignSteel.AISC360_10.SetPreference(11, mPhiShearSortWebbedRolledI);
                if (mPhiTorsion > 0)
                    model.DesignSteel.AISC360_10.SetPreference(12, mPhiTorsion);
                // Flags go out as 1 or 0 and are always written, including the defaults true for
                // items 15 and 18.
                model.DesignSteel.AISC360_10.SetPreference(13, mIgnoreSeismic ? 1 : 0);
                model.DesignSteel.AISC360_10.SetPreference(14, mIgnoreSpecialSeismic ? 1 : 0);
                model.DesignSteel.AISC360_10.SetPreference(15, mDoublePlatePlugWelded ? 1 : 0);
                model.DesignSteel.AISC360_10.SetPreference(16, (int)mHSSWeldingType + 1);
                model.DesignSteel.AISC360_10.SetPreference(17, mReduceHSSThick ? 1 : 0);
                model.DesignSteel.AISC360_10.SetPreference(18, mConsiderDeflection ? 1 : 0);
                // Items 19 to 23 and 25 follow the above-zero rule; a value of 0 cannot be sent
                // for them.
                if (mDeflectionDLLimit > 0)
                    model.DesignSteel.AISC360_10.SetPreference(19, mDeflectionDLLimit);
                if (mDeflectionSDLLLLimit > 0)
                    model.DesignSteel.AISC360_10.SetPreference(20, mDeflectionSDLLLLimit);
                if (mDeflectionLLLimit > 0)
                    model.DesignSteel.AISC360_10.SetPreference(21, mDeflectionLLLimit);
                if (mDeflectionLimit > 0)
                    model.DesignSteel.AISC360_10.SetPreference(22, mDeflectionLimit);
                if (mCamberLimit > 0)
                    model.DesignSteel.AISC360_10.SetPreference(23, mCamberLimit);
                // Written for 0 and above.
                if (mPatternLiveLoadFactor >= 0)
                    model.DesignSteel.AISC360_10.SetPreference(24, mPatternLiveLoadFactor);
                if (mDemandCapacityFactor > 0)
                    model.DesignSteel.AISC360_10.SetPreference(25, mDemandCapacityFactor);
                // MultiResponse has no Default member here, so Envelopes (0) is sent as 1 and
                // StepByStepAll (4) as 5.
                model.DesignSteel.AISC360_10.SetPreference(26, (int)mMultiResponse + 1);
                model.DesignSteel.AISC360_10.SetPreference(27, (int)mAnalysisMethod + 1);
                model.DesignSteel.AISC360_10.SetPreference(28, (int)mSecondOrder + 1);
                model.DesignSteel.AISC360_10.SetPreference(29, (int)mStiffnessReductionMethod + 1);
                // Items 30 to 33 and 35 need a positive value; item 34 is checked against >= 0 to
                // match its -1 default.
                if (mImportanceFactor > 0)
                    model.DesignSteel.AISC360_10.SetPreference(30, mImportanceFactor);
                if (mDesignSystemRho > 0)
                    model.DesignSteel.AISC360_10.SetPreference(31, mDesignSystemRho);
                if (mDesignSystemSds > 0)
                    model.DesignSteel.AISC360_10.SetPreference(32, mDesignSystemSds);
                if (mDesignSystemR > 0)
                    model.DesignSteel.AISC360_10.SetPreference(33, mDesignSystemR);
                if (mDesignSystemOmega0 >= 0)
                    model.DesignSteel.AISC360_10.SetPreference(34, mDesignSystemOmega0);
                if (mDesignSystemCd > 0)
                    model.DesignSteel.AISC360_10.SetPreference(35, mDesignSystemCd);
                // For example, an entry with nature Omega0, value 2.5 and mIsGroup true sets item
                // 2 on the group named in mName.
                foreach (DesignOverWrite dw in mOverWrites)
                    model.DesignSteel.AISC360_10.SetOverwrite(dw.mName, 1 + (int)dw.mNature, dw.mValue, dw.mIsGroup ? eItemType.Group : eItemType.Objects);

            }
            else if (mVersion == Version.AISC360_05_IBC2006)
            {
                // Same item numbers and value rules as the AISC360_10 branch.
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(1, (int)mFramingType + 1);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(2, (int)mSeismicCategory + 1);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(3, (int)mDesignProvision + 1);
                if (mNotionalLoadCoefficient > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(5, mNotionalLoadCoefficient);
                if (mPhiBending > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(6, mPhiBending);
                if (mPhiCompression > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(7, mPhiCompression);
                if (mPhiTensionYield > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(8, mPhiTensionYield);
                if (mPhiTensionFracture > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(9, mPhiTensionFracture);
                if (mPhiShear > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(10, mPhiShear);
                if (mPhiShearSortWebbedRolledI > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(11, mPhiShearSortWebbedRolledI);
                if (mPhiTorsion > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(12, mPhiTorsion);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(13, mIgnoreSeismic ? 1 : 0);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(14, mIgnoreSpecialSeismic ? 1 : 0);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(15, mDoublePlatePlugWelded ? 1 : 0);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(16, (int)mHSSWeldingType + 1);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(17, mReduceHSSThick ? 1 : 0);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(18, mConsiderDeflection ? 1 : 0);
                if (mDeflectionDLLimit > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(19, mDeflectionDLLimit);
                if (mDeflectionSDLLLLimit > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(20, mDeflectionSDLLLLimit);
                if (mDeflectionLLLimit > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(21, mDeflectionLLLimit);
                if (mDeflectionLimit > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(22, mDeflectionLimit);
                if (mCamberLimit > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(23, mCamberLimit);
                if (mPatternLiveLoadFactor >= 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(24, mPatternLiveLoadFactor);
                if (mDemandCapacityFactor > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(25, mDemandCapacityFactor);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(26, (int)mMultiResponse + 1);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(27, (int)mAnalysisMethod + 1);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(28, (int)mSecondOrder + 1);
                model.DesignSteel.AISC360_05_IBC2006.SetPreference(29, (int)mStiffnessReductionMethod + 1);
                if (mImportanceFactor > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(30, mImportanceFactor);
                if (mDesignSystemRho > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(31, mDesignSystemRho);
                if (mDesignSystemSds > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(32, mDesignSystemSds);
                if (mDesignSystemR > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(33, mDesignSystemR);
                if (mDesignSystemOmega0 >= 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(34, mDesignSystemOmega0);
                if (mDesignSystemCd > 0)
                    model.DesignSteel.AISC360_05_IBC2006.SetPreference(35, mDesignSystemCd);
                foreach (DesignOverWrite dw in mOverWrites)
                    model.DesignSteel.AISC360_05_IBC2006.SetOverwrite(dw.mName, 1 + (int)dw.mNature, dw.mValue, dw.mIsGroup ? eItemType.Group : eItemType.Objects);
            }
        }
    }
    /// <summary>
    /// CSA S16 counterpart: the same base setup and code selection, with its own preference item
    /// numbering and overwrite list.
    /// </summary>
    public class SAPDesignSteelCSA : SAPDesignCode
    {
        public enum Version {  CSA_S16_14 , CSA_S16_09 }
        /// <summary>
        /// The order must match Version: CSA_S16_14 (0) selects the first string, CSA_S16_09 (1)
        /// the second.
        /// </summary>
        private static List<string> mCodes = new List<string>() { "CSA S16-14", "CSA S16-09" };
        internal Version mVersion;
        public enum FramingType
        {
            /// <summary>
            /// Sent as item 2 with position plus one, so LD_MRF is 1 and EBF (11) is 12.
            /// </summary>
            LD_MRF, MD_MRF, D_MRF, LD_CBF_V, LD_CBF_TC, LD_CBF_TO, LD_CBF_OT, MD_CBF_V, MD_CBF_TC, MD_CBF_TO, MD_CBF_OT, EBF, Cantilever_Column, Conventional_MF, Conventional_BF
        }
        public FramingType mFramingType;
        /// <summary>
        /// Default takes position 0, so the other members are sent without adding one: Envelopes
        /// (1) goes out as 1. Default means item 1 is not written.
        /// </summary>
        public enum MultiResponse { Default, Envelopes, StepByStep, LastStep, EnvelopesAll, StepByStepAll}
        public MultiResponse mMultiResponse;
        
        /// <summary>
        /// Items 3 to 9 are written only for values above zero; a 0 left here keeps the model's
        /// value.
        /// </summary>
        public double mSpectralAccelerationRatio;
        public double mRd;
        public double mRo;
        public double mPhiBending;
        public double mPhiCompression;
        public double mPhiTension;
        public double mPhiShear;
        /// <summary>
        /// Defaults to true, so item 10 is sent as 1 unless cleared.
        /// </summary>
        public bool mSlenderSectionModifedFy = true;
        public bool mIgnoreSeismic;
        public bool mIgnoreSpecialSeismic;
        public bool mDoublePlatePlugWelded = true;
        
        public bool mConsiderDeflection = true;
        public double mDeflectionDLLimit;
        public double mDeflectionSDLLLLimit;
        public double mDeflectionLLLimit;
        public double mDeflectionLimit;
        public double mCamberLimit;

        public double mDemandCapacityFactor;
        /// <summary>
        /// The -1 marker means item 20 is skipped; any value &gt;= 0, including 0, is sent.
        /// </summary>
        public double mPatternLiveLoadFactor = -1;
        internal List<DesignOverWrite> mOverWrites = new List<DesignOverWrite>();
        public class DesignOverWrite
        {
            /// <summary>
            /// Position plus one is the item number, for example Framing_type 1,
            /// Consider_deflection 2 and Yield_stress_Fy 31. This numbering differs from the AISC
            /// enum, which has Omega0 at 2.
            /// </summary>
            public enum OverWriteNature
            {
                Framing_type, Consider_deflection, Deflection_check_type, DL_deflection_limit,
                SDL_LL_deflection_limit, LL_deflection_limit, Total_load_deflection_limit, Total_camber_limit,
                DL_deflection_limit_absolute, SDL_LL_deflection_limit_absolute, LL_deflection_limit_absolute,
                Total_load_deflection_limit_absolute, Total_camber_limit_absolute, Specified_camber,
                Net_area_to_total_area_ratio, Live_load_reduction_factor, Unbraced_length_ratio_Major,
                Unbraced_length_ratio_Minor_LTB, Unbraced_length_ratio_Lateral_Torsional_Buckling, Effective_length_factor_K_Major,
                Effective_length_factor_K_Minor, Effective_length_factor_K_LTB, Moment_coefficient_Omega1_Major,
                Moment_coefficient_Omega1_Minor, Bending_coefficient_Omega2, Nonsway_moment_factor_U1_Major,
                Nonsway_moment_factor_U1_Minor, Sway_moment_factor_U2_Major, Sway_moment_factor_U2_Minor,
                Parameter_for_compressive_resistance_n, Yield_stress_Fy, Expected_to_specified_Fy_ratio_Ry,
                Compressive_resistance_Cr, Tensile_resistance_Tr, Major_bending_resistance_Mr3, Minor_bending_resistance_Mr2,
                Major_shear_resistance_Vr2, Minor_shear_resistance_Vr3, Demand_capacity_ratio_limitr_Rd
            };
            internal string mName = "";
            internal OverWriteNature mNature;
            internal double mValue;
            internal bool mIsGroup;
            /// <summary>
            /// Building it this way leaves mNature at Framing_type, mValue at 0 and mIsGroup false
            /// until the internal fields are set.
            /// </summary>
            public DesignOverWrite() { }
            public DesignOverWrite(string name, OverWriteNature nature, double value, bool isGroup) { mName = name; mNature = nature; mValue = value; mIsGroup = isGroup; }

            public override string ToString()
            {
                return mName + " " + mNature.ToString() + " " + mValue.ToString();
            }
        }

        /// <summary>
        /// Passing Material.Steel selects baseInit's steel branch; mVersion defaults to CSA_S16_14
        /// (position 0).
        /// </summary>
        public SAPDesignSteelCSA() : base(SAPDesignCode.Material.Steel) { }
        public SAPDesignSteelCSA(Version version, List<DesignOverWrite> overWrites) : this()
        {
            mVersion = version;
            // Entries are copied into this object's list; a null list makes AddRange throw.
            mOverWrites.AddRange(overWrites);
        }
        /// <summary>
        /// Unlike the AISC class, this does not call getCSIVersion before baseInit.
        /// </summary>
        internal override void initialize(cSapModel model, SAPDesignInputs inputs)
        {
            baseInit(model, inputs);
            model.DesignSteel.SetCode(mCodes[(int)mVersion]);

            // Only a non-Default MultiResponse writes item 1, with its raw enum position as the
            // value.
            switch (mMultiResponse)
            {
                case MultiResponse.Default: break;
                default: model.DesignSteel.Canadian_S16_09.SetPreference(1, (int)mMultiResponse);break;
            }
            model.DesignSteel.Canadian_S16_09.SetPreference(2, (int)mFramingType + 1);

            if (mSpectralAccelerationRatio > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(3, mSpectralAccelerationRatio);
            if (mRd > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(4, mRd);
            if (mRo > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(5, mRo);

            if (mPhiBending > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(6, mPhiBending);
            if (mPhiCompression > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(7, mPhiCompression);
            if (mPhiTension > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(8, mPhiTension);
            if (mPhiShear > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(9, mPhiShear);


            // Items 10 to 14 are flags written as 1 or 0 on every call.
            model.DesignSteel.Canadian_S16_09.SetPreference(10, mSlenderSectionModifedFy ? 1 : 0);
            model.DesignSteel.Canadian_S16_09.SetPreference(11, mIgnoreSeismic ? 1 : 0);
            model.DesignSteel.Canadian_S16_09.SetPreference(12, mIgnoreSpecialSeismic ? 1 : 0);
            model.DesignSteel.Canadian_S16_09.SetPreference(13, mDoublePlatePlugWelded ? 1 : 0);
            model.DesignSteel.Canadian_S16_09.SetPreference(14, mConsiderDeflection ? 1 : 0);
            // Items 15 to 19 and 21 follow the above-zero rule.
            if (mDeflectionDLLimit > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(15, mDeflectionDLLimit);
            if (mDeflectionSDLLLLimit > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(16, mDeflectionSDLLLLimit);
            if (mDeflectionLLLimit > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(17, mDeflectionLLLimit);
            if (mDeflectionLimit > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(18, mDeflectionLimit);
            if (mCamberLimit > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(19, mCamberLimit);
            if (mPatternLiveLoadFactor >= 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(20, mPatternLiveLoadFactor);
            if (mDemandCapacityFactor > 0)
                model.DesignSteel.Canadian_S16_09.SetPreference(21, mDemandCapacityFactor);
            // Overwrites run after all preferences, one call per list entry, using position plus
            // one as the item and mIsGroup to choose Group or Objects.
            foreach (DesignOverWrite dw in mOverWrites)
                model.DesignSteel.Canadian_S16_09.SetOverwrite(dw.mName, 1 + (int)dw.mNature, dw.mValue, dw.mIsGroup ? eItemType.Group : eItemType.Objects);
        }
    }
}
