/*
 * Defines automatic wind and seismic load patterns and sends their parameters to the analysis
 * program through its auto-load setters. Each class keeps its design-code parameters as fields or
 * properties with defaults, and its constructor fixes the load type and a few key choices.
 * initialize runs the base pattern setup first, then calls the single setter that matches the
 * code. Enum values go out as one-based codes (ordinal + 1), and many boolean flags go out as 1 or
 * 2. Elevations are multiplied by lengthFactor, while factors and coefficients pass unchanged. The
 * seismic classes report whether the setter returned 0, while the wind class always returns true.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using static ZenviNia.Ifc.DatabaseIfc;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Rhino.Display;

namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// Code-based automatic wind pattern for the NBCC versions; initialize picks the matching program
    /// call from mVersion. Elevations are scaled by lengthFactor, while pressures and factors are
    /// passed through unchanged.
    /// </summary>
    public class SAPLoadPatternAutoWindNBCC : SAPLoadPattern
    {
        /// <summary>
        /// Picks which NBCC setter initialize calls; only these three values lead to a setter call.
        /// </summary>
        public enum Version { NBCC2005, NBCC2010, NBCC2015 }
        internal Version mVersion;
        /// <summary>If true Exposure if from area element, if false exposure is from averaging frame elements on the specified direction side</summary>
        public bool ExposureFromAreaElements { get { return mExposureFromAreaElements; } set { mExposureFromAreaElements = value; } }
        /// <summary>
        /// True is sent to the program as exposure code 2 and false as 1.
        /// </summary>
        private bool mExposureFromAreaElements = true;
        /// <summary>Wind direction in degrees</summary>
        public double DirAngle { get { return mDirAngle; } set { mDirAngle = value; } }
        private double mDirAngle;
        public double Cpw { get { return mCpw; } set { mCpw = value; } }
        private double mCpw;
        public double Cpl { get { return mCpl; } set { mCpl = value; } }
        private double mCpl;
        /// <summary>The elevation of the top of the structure above the base of the structure</summary>
        public double TopZ { get { return mTopZ; } set { mTopZ = value; } }
        private double mTopZ;
        /// <summary>The elevation below which the wind is not to be calculated</summary>
        public double BottomZ { get { return mBottomZ; } set { mBottomZ = value; } }
        private double mBottomZ;
        /// <summary>Wind Pressure</summary>
        public double q { get { return mQ; } set { mQ = value; } }
        private double mQ;
        /// <summary>Gust Factor</summary>
        public double GustFactor { get { return mGustFactor; } set { mGustFactor = value; } }
        private double mGustFactor;
        /// <summary>Importance Factor</summary>
        public double ImportanceFactor { get { return mImportanceFactor; } set { mImportanceFactor = value; } }
        private double mImportanceFactor;
        public double CeWindward { get { return mCeWindward; } set { mCeWindward = value; } }
        private double mCeWindward;
        public double CeLeeward { get { return mCeLeeward; } set { mCeLeeward = value; } }
        private double mCeLeeward;
        public enum TerrainType { Open, Rough, User }
        /// <summary>
        /// Sent as 1 + ordinal (Open 1, Rough 2, User 3), and only by the 2010 and 2015 setters.
        /// </summary>
        private TerrainType mTerrain = TerrainType.Rough;
        public TerrainType Terrain { get { return mTerrain; } set { mTerrain = value; } }
        public enum Case
        {
            ONE,
            TWO,
            THREE,
            FOUR,
            ALL
        }
        /// <summary>
        /// Sent as 1 + ordinal, so the default ALL becomes 5; only the NBCC2015 setter receives it,
        /// together with e1 and e2.
        /// </summary>
        private Case mCase = Case.ALL;
        public Case NBCCCase { get { return mCase; } set { mCase = value; } }
        /// <summary>
        /// Both eccentricities default to 0.15 and are passed unscaled, only to the NBCC2015
        /// setter.
        /// </summary>
        private double mE1 = 0.15;
        public double e1 { get { return mE1; } set { mE1 = value; } }
        private double mE2 = 0.15;
        public double e2 { get { return mE2; } set { mE2 = value; } }
        /// <summary>Topographic Factor</summary>
        public double TopographicFactor { get { return mTopographicFactor; } set { mTopographicFactor = value; } }
        /// <summary>
        /// Defaults to 1 and is sent only by the NBCC2015 setter.
        /// </summary>
        private double mTopographicFactor = 1;
        public bool UserExposure { get { return mUserExposure; } set { mUserExposure = value; } }
        private bool mUserExposure;

        /// <summary>
        /// Fixes the load type as wind; the version can only be set here or through the internal
        /// field.
        /// </summary>
        public SAPLoadPatternAutoWindNBCC(int id, string name, Version version) : base(id, name, LOADTYPE.WIND, 0)
        {
            mVersion = version;
        }
        internal override bool initialize(CSiAPIv1.cSapModel sapModel, double lengthFactor)
        {
            // The base setup runs before the code-specific setter, which names the pattern by
            // mName.
            base.initialize(sapModel, lengthFactor);
            // A nonzero value in either elevation switches user elevations on. For example, TopZ
            // 30, BottomZ 0 and lengthFactor 1000 give userZ true and send 30000 and 0; both zero
            // send false.
            bool userZ = Math.Abs(BottomZ) > 0 || Math.Abs(TopZ) > 0;
            if (mVersion == Version.NBCC2005)
                sapModel.LoadPatterns.AutoWind.SetNBCC2005(mName, ExposureFromAreaElements ? 2 : 1, DirAngle, Cpw, Cpl, userZ, TopZ * lengthFactor, BottomZ * lengthFactor, q, GustFactor, ImportanceFactor, UserExposure);
            else if (mVersion == Version.NBCC2015)
                sapModel.LoadPatterns.AutoWind.SetNBCC2015(mName, ExposureFromAreaElements ? 2 : 1, DirAngle, Cpw, Cpl, 1 + (int)NBCCCase, e1, e2, userZ, TopZ * lengthFactor, BottomZ * lengthFactor, q, GustFactor, TopographicFactor, ImportanceFactor, 1 + (int)Terrain, CeWindward, CeLeeward, UserExposure);
            else if (mVersion == Version.NBCC2010)
                sapModel.LoadPatterns.AutoWind.SetNBCC2010_1(mName, ExposureFromAreaElements ? 2 : 1, DirAngle, Cpw, Cpl, userZ, TopZ * lengthFactor, BottomZ * lengthFactor, q, GustFactor, ImportanceFactor, 1 + (int)Terrain, CeWindward, CeLeeward, UserExposure);
            // The setter's return value is not checked, so this reports true whatever the program
            // answers.
            return true;
        }
    }
    /// <summary>
    /// Automatic AS1170 seismic pattern. The constructor fixes the site class and period flag, and
    /// the remaining parameters are public fields that are read in initialize.
    /// </summary>
    public class SAPLoadPatternAutoSeismicAS1170 : SAPLoadPattern
    {
        public enum Version { AS1170_2007 }
        internal Version mVersion;
        public int mBottomStoryId = 0, mTopStoryId = 0;
        /// <summary>
        /// True sends direction code 1 and false sends 2.
        /// </summary>
        public bool mXDir = true;
        public bool mYDir = true;
        public bool mXDirPosEcc = true;
        public bool mXDirNegEcc = true;
        public bool mYDirPosEcc = true;
        public bool mYDirNegEcc = true;
        /// <summary>
        /// Passed unchanged; only the elevations are scaled by lengthFactor.
        /// </summary>
        public double mEccentricity = 0.1;
        public enum PeriodFlag { Approximate, Program_Calculated, User_Defined }
        internal PeriodFlag mPeriodFlag = PeriodFlag.Program_Calculated;
        public double kt;
        public double mUserT;
        public bool mUserZ = false;
        /// <summary>
        /// Scaled by lengthFactor when sent, alongside mUserZ, which defaults to false.
        /// </summary>
        public double mTopZ = 0, mBottomZ = 0;
        public enum SiteClass { A, B, C, D, E }
        internal SiteClass mSiteClass;
        /// <summary>
        /// kp, Z, Sp and DuctilityFactor are sent with these defaults unless reassigned, with no
        /// unit scaling.
        /// </summary>
        public double kp = 1.3;
        public double Z = 0.4;
        public double Sp = 0.7;
        public double DuctilityFactor = 3;

        public SAPLoadPatternAutoSeismicAS1170(int id, string name, SiteClass siteclass, PeriodFlag period) : base(id, name, LOADTYPE.QUAKE, 0)
        {
            mPeriodFlag = period;
            mSiteClass = siteclass;
        }
        internal override bool initialize(CSiAPIv1.cSapModel sapModel, double lengthFactor)
        {
            base.initialize(sapModel, lengthFactor);
            // Period flag and site class are shifted by one to the program's one-based codes, so
            // Approximate becomes 1 and site class A becomes 1. The program returns 0 on success,
            // so this returns true only when the call succeeds.
            return sapModel.LoadPatterns.AutoSeismic.SetAS11702007(mName, mXDir ? 1 : 2, mEccentricity, 1 + (int)mPeriodFlag, kt, mUserT, mUserZ, mTopZ * lengthFactor, mBottomZ * lengthFactor, 1 + (int)mSiteClass, kp, Z, Sp, DuctilityFactor) == 0;
        }
    }
    /// <summary>
    /// Automatic NZS1170 seismic pattern. Like the AS1170 class, it converts enums to one-based
    /// codes and reports success when the setter returns 0.
    /// </summary>
    public class SAPLoadPatternAutoSeismicNZ1170 : SAPLoadPattern
    {
        public enum Version { NZ1170_2004 }
        internal Version mVersion;
        public int mBottomStoryId = 0, mTopStoryId = 0;
        public bool mXDir = true;
        public bool mYDir = true;
        public bool mXDirPosEcc = true;
        public bool mXDirNegEcc = true;
        public bool mYDirPosEcc = true;
        public bool mYDirNegEcc = true;
        public double mEccentricity = 0.1;
        public enum PeriodFlag { Approximate, Program_Calculated, User_Defined }
        internal PeriodFlag mPeriodFlag = PeriodFlag.Program_Calculated;
        public double mUserT;
        public bool mUserZ = false;
        public double mTopZ = 0, mBottomZ = 0;
        public enum SiteClass { A, B, C, D, E }
        internal SiteClass mSiteClass;
        public double mZ = 0.4;
        public double mR = 1.3;
        /// <summary>
        /// Passed without lengthFactor scaling, unlike mTopZ and mBottomZ.
        /// </summary>
        public double mDistance = 20;
        public double mSp = 0.7;
        public double mDuctilityFactor = 3;

        public SAPLoadPatternAutoSeismicNZ1170(int id, string name, Version version, SiteClass siteclass, PeriodFlag period) : base(id, name, LOADTYPE.QUAKE, 0)
        {
            mVersion = version;
            mPeriodFlag = period;
            mSiteClass = siteclass;
        }
        internal override bool initialize(CSiAPIv1.cSapModel sapModel, double lengthFactor)
        {
            base.initialize(sapModel, lengthFactor);
            // Period flag and site class are shifted by one (Program_Calculated 2, site class C
            // 3), and the last two arguments are fixed at false and 0. Returns true only when the
            // setter returns 0.
            return sapModel.LoadPatterns.AutoSeismic.SetNZS11702004_1(mName, mXDir ? 1 : 2, mEccentricity, 1 + (int)mPeriodFlag, mUserT, mUserZ, mTopZ * lengthFactor, mBottomZ * lengthFactor, 1 + (int)mSiteClass, mZ, mR, mDistance, mSp, mDuctilityFactor, false, 0) == 0;
        }
    }
    /// <summary>
    /// Automatic UBC97 seismic pattern. The constructor fixes version, period flag and soil
    /// profile, and initialize maps every enum and flag to the program's integer codes.
    /// </summary>
    public class SAPLoadPatternAutoSeismicUBC : SAPLoadPattern
    {
        public enum Version { UBC_97 }
        internal Version mVersion;
        public int mBottomStoryId = 0, mTopStoryId = 0;
        public double mUserT;
        public bool mUserZ = false;
        public double mTopZ = 0, mBottomZ = 0;
        /// <summary>
        /// Sent as 1 + ordinal, so SA is 1 and SE is 5.
        /// </summary>
        public enum SoilProfileType { SA, SB, SC, SD, SE }
        public SoilProfileType mSoilProfileType;
        public enum SourceType { A, B, C }
        /// <summary>
        /// The constructor does not set it, so it stays A (code 1) unless assigned.
        /// </summary>
        public SourceType mSourceType;
        public double mDistanceToSource, mNa, mNv;
        public double mEccentricity = 0.1;
        public enum PeriodFlag { Approximate, Program_Calculated, User_Defined }
        internal PeriodFlag mPeriodFlag = PeriodFlag.Program_Calculated;
        public double mCT = 0.035;
        public double mR = 1.3;
        public bool mXDir = true;
        public bool mYDir = true;
        public bool mXDirPosEcc = true;
        public bool mXDirNegEcc = true;
        public bool mYDirPosEcc = true;
        public bool mYDirNegEcc = true;
        /// <summary>
        /// This flag and mNearSourceFlagPerCode send 1 when true and 2 when false.
        /// </summary>
        public bool mSeismicCoeffFlagPerCode = true;
        public double mSeismicZoneFactor = 0.04;
        public double mCa = 0.09, mCv = 0.13;
        public bool mNearSourceFlagPerCode = true;
        public double mImportance = 1;

        public SAPLoadPatternAutoSeismicUBC(int id, string name, Version version, SoilProfileType soilProfile, PeriodFlag period) : base(id, name, LOADTYPE.QUAKE, 0)
        {
            mVersion = version;
            mPeriodFlag = period;
            mSoilProfileType = soilProfile;
        }
        internal override bool initialize(CSiAPIv1.cSapModel sapModel, double lengthFactor)
        {
            base.initialize(sapModel, lengthFactor);
            // For example, Program_Calculated becomes 2 and soil profile SD becomes 4. Ca, Cv, Na,
            // Nv and the source distance are passed without unit scaling, and true is returned
            // only for a 0 result.
            return sapModel.LoadPatterns.AutoSeismic.SetUBC97(mName, mXDir ? 1 : 2, mEccentricity, 1 + (int)mPeriodFlag, mCT, mUserT, mUserZ, mTopZ * lengthFactor, mBottomZ * lengthFactor, mSeismicCoeffFlagPerCode ? 1 : 2, 1 + (int)mSoilProfileType, mSeismicZoneFactor, mCa, mCv, mNearSourceFlagPerCode ? 1 : 2, 1 + (int)mSourceType, mDistanceToSource, mNa, mNv, mImportance, mR) == 0;
        }
    }
}
