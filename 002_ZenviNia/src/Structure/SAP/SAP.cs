/*
 * Holds the settings for spectrum, function and load-pattern definitions and pushes them into a
 * CSi cSapModel. Most classes do this in an initialize override; the wind user-load pattern
 * instead writes rows into an EditableTable. The CSi setters return 0 on success, so the functions
 * turn that code into true with !Convert.ToBoolean. Enum fields go out as the API's 1-based codes
 * by adding 1, except the NBCC2005 structure type. Lengths are multiplied by unitLength on the way
 * out. The load patterns that push an auto load call base.initialize before the type-specific
 * setter.
 */
using CSiAPIv1;
using static ZenviNia.valleBex;
using welreLix;
using Grasshopper;
using Grasshopper.GUI.Gradient;
using Grasshopper.Kernel.Parameters;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Render;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// Response-spectrum function built from the inputs of the model's NZS 1170 (2004) spectrum
    /// setter.
    /// </summary>
    public class SAPResponseSpectrumNZ1170 : SAPResponseSpectrum
    {
        public enum SPECTRUMTYPE { Horizontal, Vertical };
        public enum SOIL { A, B, C, D, E };
        public enum Version { NZ1170_2004 };

        public Version mVersion;
        /// <summary>
        /// The constructor never sets this, so it keeps the enum default, Horizontal, unless a
        /// caller assigns it.
        /// </summary>
        public SPECTRUMTYPE mSpectrumType;
        public SOIL mGroundType;
        /// <summary>
        /// mZ, mR and mD keep these defaults unless changed after construction, because the
        /// constructor does not take them.
        /// </summary>
        public double mZ = 0.4;
        public double mR = 1.3;
        public double mD = 20;
        public double mDampRatio = 0.05;

        public SAPResponseSpectrumNZ1170(int id, string name, Version version, SOIL soil, double dampratio) : base(id, name) { mVersion = version;  mGroundType = soil; mDampRatio = dampratio; }

        /// <summary>
        /// Spectrum type and ground type become 1-based codes: Vertical (1) gives 2, and ground
        /// type D (3) gives 4. The setter's zero return on success becomes true.
        /// </summary>
        internal override bool initialize(cSapModel model, double unitLength)
        { return !Convert.ToBoolean(model.Func.FuncRS.SetNZS11702004_1(Name, (int)(mSpectrumType + 1), (int)(mGroundType + 1), mZ, mR, mD, false, 0, mDampRatio)); }
    }

    public class SAPFunctionSteadyStateUserDefined : SAPFunctionUserDefined
    {
        public SAPFunctionSteadyStateUserDefined(int id, string name, List<double> frequencies, List<double> values) : base(id, name, frequencies, values) { }
        /// <summary>
        /// The same convention holds for the PSD and time-history functions below: the lists go out
        /// as arrays, the count is taken from mItems, and a zero return means success.
        /// </summary>
        internal override bool initialize(cSapModel model, double unitLength)
        { double[] delF1 = mItems.ToArray(), delF2 = mValues.ToArray(); return !Convert.ToBoolean(model.Func.FuncSS.SetUser(Name, mItems.Count, ref delF1, ref delF2)); }
    }
    public class SAPFunctionPSDUserDefined : SAPFunctionUserDefined
    {
        public SAPFunctionPSDUserDefined(int id, string name, List<double> frequencies, List<double> values) : base(id, name, frequencies, values) { }
        /// <summary>
        /// ToArray hands the setter fresh arrays, so values it writes back through ref never reach
        /// mItems or mValues. The point count comes from mItems alone, even if mValues has a
        /// different length.
        /// </summary>
        internal override bool initialize(cSapModel model, double unitLength)
        { double[] delF1 = mItems.ToArray(), delF2 = mValues.ToArray(); return !Convert.ToBoolean(model.Func.FuncPSD.SetUser(Name, mItems.Count, ref delF1, ref delF2)); }
    }
    public class SAPFunctionTimeHistoryUserDefined : SAPFunctionUserDefined
    {
        public SAPFunctionTimeHistoryUserDefined(int id, string name, List<double> time, List<double> values) : base(id, name, time, values) { }
        internal override bool initialize(cSapModel model, double unitLength)
        { double[] delF1 = mItems.ToArray(), delF2 = mValues.ToArray(); return !Convert.ToBoolean(model.Func.FuncTH.SetUser(Name, mItems.Count, ref delF1, ref delF2)); }
    }

    /// <summary>
    /// Quake pattern that holds per-story user loadsets.
    /// </summary>
    public class SAPLoadPatternAutoSeismicUser : SAPLoadPattern
    {
        internal int mNumLoads;
        private List<SAPAutoSeismicUserLoadset> mLoads = new List<SAPAutoSeismicUserLoadset>();

        public SAPLoadPatternAutoSeismicUser() : base() { }
        /// <summary>
        /// The caller's list is kept as is, not copied. Items added to it later appear in mLoads,
        /// but mNumLoads stays at the count taken here.
        /// </summary>
        public SAPLoadPatternAutoSeismicUser(int id, string name, List<SAPAutoSeismicUserLoadset> loadsets) : base(id, name, LOADTYPE.QUAKE, 0)
        { mNumLoads = loadsets.Count; mLoads = loadsets; }
    }
    /// <summary>
    /// A seismic loadset reuses the wind loadset's story, diaphragm, force and position lists. It
    /// adds an eccentricity ratio and a per-diaphragm flag.
    /// </summary>
    public class SAPAutoSeismicUserLoadset : SAPAutoWindUserLoadset
    {
        internal double mEccRatio = 0.05;
        internal bool mPerDiaphragm = true;

        public SAPAutoSeismicUserLoadset() : base() { }
        public SAPAutoSeismicUserLoadset(List<int> stories, List<int> diaphragms, List<double> fx, List<double> fy, List<double> Mz, List<double> Xpos, List<double> Ypos, double eccratio) : base(stories, diaphragms, fx, fy, Mz, Xpos, Ypos)
        {
            if (Xpos.Count < 1)
                mPerDiaphragm = true;
            mEccRatio = eccratio;
        }
    }
    /// <summary>
    /// Wind pattern whose user loads leave through appendTable as table rows, not through an
    /// initialize call.
    /// </summary>
    public class SAPLoadPatternAutoWindUser : SAPLoadPattern
    {
        /// <summary>
        /// Same text as the column key appendTable uses for the pattern name.
        /// </summary>
        public const string mTableKeyPattern = "LoadPat";

        internal List<SAPAutoWindUserLoad> mLoads = new List<SAPAutoWindUserLoad>();

        public SAPLoadPatternAutoWindUser() : base() { }
        /// <summary>
        /// AddRange copies the references into this pattern's own list, so later changes to the
        /// caller's list do not affect it. The load objects themselves are still shared.
        /// </summary>
        public SAPLoadPatternAutoWindUser(int id, string name, List<SAPAutoWindUserLoad> loads) : base(id, name, LOADTYPE.WIND, 0) { mLoads.AddRange(loads); }
        /// <summary>
        /// Adds one row per stored load, in list order. factor scales the forces only. FzTop and
        /// both force locations are also multiplied by unitLength, so FzTop is scaled by both
        /// values. Numbers are written as strings through ni so the decimal format does not depend
        /// on the current culture. An empty load list adds nothing and still returns true.
        /// </summary>
        internal bool appendTable(EditableTable table, double unitLength, double factor)
        {
            foreach (SAPAutoWindUserLoad load in mLoads)
            {
                LibrarySection.SAPLibrarySectionProp row = table.AddRecord();
                row["LoadPat"] = Name;
                // The Story column receives the diaphragm string held by the load.
                row["Story"] = load.mDiaphragm;
                row["Fx"] = (factor * load.mFx).ToString(ni);
                row["Fy"] = (factor * load.mFy).ToString(ni);
                // With factor 2, mFz 5 and unitLength 1000, the value written is "10000".
                row["FzTop"] = (factor * load.mFz * unitLength).ToString(ni);
                row["ForceLocX"] = (load.mXPos * unitLength).ToString(ni);
                row["ForceLocY"] = (load.mYPos * unitLength).ToString(ni);
            }
            return true;
        }
    }
    public class SAPAutoWindUserLoad
    {
        internal string mDiaphragm = "";
        internal double mFx;
        internal double mFy;
        internal double mFz;
        internal double mXPos;
        internal double mYPos;

        public SAPAutoWindUserLoad() { }
        public SAPAutoWindUserLoad(string diaphragm, double fx, double fy, double fz, double xPos, double yPos) { mDiaphragm = diaphragm; mFx = fx; mFy = fy; mFz = fz; mXPos = xPos; mYPos = yPos; }
        /// <summary>
        /// Numbers here use the current culture's format, unlike the invariant format appendTable
        /// writes. The last two values carry no labels.
        /// </summary>
        public override string ToString()
        { return "Diaphragm=" + mDiaphragm + ", Fx=" + mFx.ToString() + ", Fy=" + mFy.ToString() + ", Fz=" + mFz.ToString() + ", " + mXPos.ToString() + ", " + mYPos.ToString() + ")"; }
    }
    /// <summary>
    /// Every list is stored by reference, so the caller and this loadset share them. The
    /// constructor's fz argument lands in mMz.
    /// </summary>
    public class SAPAutoWindUserLoadset
    {
        internal List<int> mStories = new List<int>();
        internal List<int> mDiaphragms = new List<int>();
        internal List<double> mFx = new List<double>();
        internal List<double> mFy = new List<double>();
        internal List<double> mMz = new List<double>();
        internal List<double> mXPos = new List<double>(), mYPos = new List<double>();

        public SAPAutoWindUserLoadset() { }
        public SAPAutoWindUserLoadset(List<int> stories, List<int> diaphragms, List<double> fx, List<double> fy, List<double> fz, List<double> Xpos, List<double> Ypos)
        { mStories = stories; mDiaphragms = diaphragms; mFx = fx; mFy = fy; mMz = fz; mXPos = Xpos; mYPos = Ypos; }
    }
    /// <summary>
    /// Quake pattern holding user-coefficient settings: direction and eccentricity toggles, a story
    /// range, base-shear coefficient, height exponent and per-story eccentricity overrides.
    /// </summary>
    public class SAPLoadPatternAutoSeismicUserCoeff : SAPLoadPattern
    {
        public int mBottomStoryId, mTopStoryId;
        public bool mXDir = true, mXDirPosEcc = true, mXDirNegEcc = true;
        public bool mYDir = true, mYDirPosEcc = true, mYDirNegEcc = true;
        public double mEccentricity = 0.05;
        public double mBaseShearCoeff = 0.1;
        public double mBuildingHeightExp = 1;
        /// <summary>
        /// The constructor replaces this list with the caller's instance rather than copying it.
        /// </summary>
        public List<SAPEccentricityOverride> mEccOverwrites = new List<SAPEccentricityOverride>();

        public SAPLoadPatternAutoSeismicUserCoeff(int id, string name, bool xDirc, bool xDircPosEcc, bool xDircNegEcc,
            bool yDirc, bool yDircPosEcc, bool yDircNegEcc, double eccentricity, int bottomStory, int topStory,
            double baseShearCoeff, double buildHeighExp, List<SAPEccentricityOverride> eccOverwrites) : base(id, name, LOADTYPE.QUAKE, 0)
        {
            mXDir = xDirc; mXDirPosEcc = xDircPosEcc; mXDirNegEcc = xDircNegEcc;
            mYDir = yDirc; mYDirPosEcc = yDircPosEcc; mYDirNegEcc = yDircNegEcc;
            mEccentricity = eccentricity; mBottomStoryId = bottomStory; mTopStoryId = topStory;
            mBaseShearCoeff = baseShearCoeff; mBuildingHeightExp = buildHeighExp;
            mEccOverwrites = eccOverwrites;
        }
        /// <summary>
        /// Only the base setup runs here. The stored coefficients are not passed to the model, and
        /// the method returns true regardless of what the base call did.
        /// </summary>
        internal override bool initialize(cSapModel model, double unitLength)
        {
            base.initialize(model, unitLength);
            return true;
        }
    }
    /// <summary>
    /// One eccentricity override, addressed by story and diaphragm numbers, with a replacement
    /// length.
    /// </summary>
    public class SAPEccentricityOverride
    {
        public int BuildingStory;
        public int Diaphragm;
        public double OverwriteLength;

        public SAPEccentricityOverride() { }
        public SAPEccentricityOverride(int story, int diaphragm, double overwriteLength) { this.BuildingStory = story; Diaphragm = diaphragm; OverwriteLength = overwriteLength; }
    }

    /// <summary>
    /// Quake pattern storing ASCE 7-16 seismic inputs: period options, Ct type, R, Omega, Cd,
    /// importance, spectral values and site coefficients.
    /// </summary>
    public class SAPLoadPatternAutoSeismicASCE716 : SAPLoadPattern
    {
        public enum PeriodFlag {  Approximate, ProgramCalculated, UserDefined };
        public enum CtType { Ct_0_28ft_x_0_8, Ct_0_16ft_x_0_9, Ct_0_03ft_x_0_75, Ct_0_02ft_x_0_75 };
        public enum SiteClass
        { A, B, C, D, E, F };

        internal bool mGlobalX = true, mT = true;
        internal double mEccentricity;
        internal PeriodFlag mPeriodFlag = PeriodFlag.ProgramCalculated;
        internal CtType mCtType;
        internal double mUserT;
        internal bool mZUser = false;
        internal double mTopZ, mBottomZ, mR, mOmega, mCd;
        internal double mI, mSs, mS1, mTL;
        internal SiteClass mSite;
        internal double mFa, mFv;

        public SAPLoadPatternAutoSeismicASCE716(int id, string name, bool globalX,
            double eccentricity, PeriodFlag period, CtType ctType, double userT, double topZ, double bottomZ, double r, double omega, double cd,
            double i, double ss, double s1, double tl, SiteClass site, double Fa, double Fv) : base(id, name, LOADTYPE.QUAKE, 0)
        {
            mGlobalX = globalX; mEccentricity = eccentricity; mPeriodFlag = period;
            mCtType = ctType; mUserT = userT;
            // A user Z range is recorded when either bound is a number. With topZ 10 and bottomZ
            // NaN, mZUser becomes true, mTopZ is 10 and mBottomZ holds NaN.
            if(!double.IsNaN(topZ) || !double.IsNaN(bottomZ))
            {
                mZUser = true; mTopZ = topZ; mBottomZ = bottomZ;
            }
            mR = r; mOmega = omega; mCd = cd;
            mI = i; mSs = ss; mS1 = s1;
            mSite = site;
            mFa = Fa; mFv = Fv; mI = i; mTL = tl;
        }
        internal override bool initialize(cSapModel model, double unitLength)
        {
            return false;
        }

    }
    /// <summary>
    /// Quake pattern whose NBCC 2005 inputs go to the model's auto-seismic setter in initialize.
    /// </summary>
    public class SAPLoadPatternAutoSeismicNBCC2005 : SAPLoadPattern
    {
        public enum NBCC2005CtType
        {
            SteelMomentFrame, ConcreteMomentFrame, OtherMomentFrame, BracedFrame, ShearWall
        };
        public enum PeriodFlag
        {
            Code, ProgramCalculated, UserDefined,
        };
        public enum SiteClass
        { A, B, C, D, E, F };

        internal string mDir = "X";
        /// <summary>
        /// mZUser only turns true in the constructor when a Z bound is supplied.
        /// </summary>
        internal bool mXDir = true, mZUser = false;
        internal double mEccentricity;
        internal NBCC2005CtType mStructureType = NBCC2005CtType.SteelMomentFrame;
        internal PeriodFlag mPeriodType = PeriodFlag.ProgramCalculated;
        internal double mUserT;
        internal double mTopZ, mBottomZ;
        internal double mPGA, mS02, mS05, mS1, mS2;
        internal SiteClass mSite;
        internal double mFa, mFv;
        internal double mI, mMv, mRd, mRo;

        public SAPLoadPatternAutoSeismicNBCC2005(int id, string name, bool XDir, double eccentricity, NBCC2005CtType structure,
            PeriodFlag period, double userT, double topZ, double bottomZ, double pga, double S02, double s05, double s1, double s2,
            SiteClass site, double Fa, double Fv, double I, double Mv, double Rd, double Ro) : base(id, name, LOADTYPE.QUAKE, 0)
        {
            mXDir = XDir; mEccentricity = eccentricity;
            mStructureType = structure; mPeriodType = period; mUserT = userT;
            // Either bound being a number switches to user Z. A NaN for the other bound is stored
            // as is.
            if (!double.IsNaN(topZ) || !double.IsNaN(bottomZ))
            {
                mZUser = true; mTopZ = topZ; mBottomZ = bottomZ;
            }
            mPGA = pga; mS02 = S02; mS05 = s05; mS1 = s1; mS2 = s2;
            mSite = site; mFa = Fa; mFv = Fv; mI = I; mMv = Mv; mRd = Rd; mRo = Ro;
        }

        internal override bool initialize(cSapModel model, double unitLength)
        {
            base.initialize(model, unitLength);
            // The direction is sent as 1 for X and 2 otherwise. Period type and site class are
            // shifted to 1-based codes: ProgramCalculated (1) gives 2, and site C (2) gives 3. The
            // structure type is sent 0-based, so SteelMomentFrame goes as 0. The Z bounds are
            // passed without unitLength scaling. The setter's return code does not affect the
            // result.
            model.LoadPatterns.AutoSeismic.SetNBCC2005(Name, mXDir ? 1 : 2, mEccentricity, (int)mStructureType, 1 + (int)mPeriodType, mUserT, mZUser, mTopZ, mBottomZ, mPGA, mS02, mS05, mS1, mS2, 1 + (int)mSite, mFa, mFv, mI, mMv, mRd, mRo);
            return true;
        }
    }

    /// <summary>
    /// Wind pattern for the model's ASCE 7-16 auto-wind setter. Only the id and name come through
    /// the constructor; every other input is set through properties that start at the field
    /// defaults.
    /// </summary>
    public class SAPLoadPatternAutoWindASCE7 : SAPLoadPattern
    {
        public enum SourceWindExposure { ExtentsOfRigidDiaphragms, AreaObjects, FrameObjects, AreaObjectsAndFrameObjects }
        public enum TerrainType { Open, Rough, User }
        public enum ExposureType { B, C, D };
        public enum Case { ALL, ONE, TWO, THREE, FOUR };


        /// <summary>
        /// The setter receives this as a 1-based code, so ExtentsOfRigidDiaphragms is sent as 1.
        /// </summary>
        private SourceWindExposure mExposureFrom = SourceWindExposure.ExtentsOfRigidDiaphragms;
        public int mBottomStoryId, mTopStoryId;
        public double SolidGrossRatio = 0.2;

        private double mAngle;
        private double mCpw = 0.8;
        private double mCpl = 0.5;
        /// <summary>
        /// Passed to the setter unchanged, with no 1-based shift.
        /// </summary>
        private int mASCECase = 1;
        private double mTopZ;
        private double mBottomZ;
        private double mGustFactor = 0.85;
        private double mCeWindward;
        private double mCeLeeward;
        private TerrainType mTerrain = TerrainType.Rough;
        private double me1 = 0.15;
        private double me2 = 0.15;
        /// <summary>
        /// Defaults such as the 85 wind speed and 0.85 gust and directionality factors reach the
        /// model unless a caller overrides them.
        /// </summary>
        private double mWindSpeed = 85;
        private double mGroundElevationFactor = 1;
        private double mKzt = 1;
        private ExposureType mExposure;
        private double mKd = 0.85;
        private bool mUserExposure;

        public SourceWindExposure ExposureFrom { get { return mExposureFrom; } set { mExposureFrom = value; } }

        public double DirAngle { get { return mAngle; } set { mAngle = value; } }
        public double Cpw { get { return mCpw; } set { mCpw = value; } }
        public double Cpl { get { return mCpl; } set { mCpl = value; } }
        public int ASCECase { get { return mASCECase; } set { mASCECase = value; } }
        public double TopZ { get { return mTopZ; } set { mTopZ = value; } }
        public double BottomZ { get { return mBottomZ; } set { mBottomZ = value; } }
        public double GustFactor { get { return mGustFactor; } set { mGustFactor = value; } }
        public double CeWindward { get { return mCeWindward; } set { mCeWindward = value; } }
        public double CeLeeward { get { return mCeLeeward; } set { mCeLeeward = value; } }
        public TerrainType Terrain { get { return mTerrain; } set { mTerrain = value; } }
        public double e1 { get { return me1; } set { me1 = value; } }
        public double e2 { get { return me2; } set { me2 = value; } }
        public double WindSpeed { get { return mWindSpeed; } set { mWindSpeed = value; } }
        public double GroundElevationFactor { get { return mGroundElevationFactor; } set { mGroundElevationFactor = value; } }
        public double Kzt { get { return mKzt; } set { mKzt = value; } }
        public ExposureType Exposure { get { return mExposure; } set { mExposure = value; } }
        public double Kd { get { return mKd; } set { mKd = value; } }
        public bool UserExposure { get { return mUserExposure; } set { mUserExposure = value; } }


        public SAPLoadPatternAutoWindASCE7(int id, string name) : base(id, name, LOADTYPE.WIND, 0) { }
        internal override bool initialize(cSapModel model, double unitLength)
        {
            base.initialize(model, unitLength);
            // The absolute values only decide the flag. The signed TopZ and BottomZ are what get
            // scaled and sent.
            double bottomZ = Math.Abs(BottomZ);
            // The flag is true when either bound is nonzero. BottomZ 0 with TopZ 30 gives true;
            // both at 0 gives false.
            bool PMax = bottomZ > 0 ? true : Math.Abs(TopZ) > 0;
            // TopZ and BottomZ are multiplied by unitLength. Exposure B, C and D go as 1, 2 and 3.
            // The call's return value is not checked, and the method always reports true.
            model.LoadPatterns.AutoWind.SetASCE716(Name, 1 + (int)ExposureFrom, DirAngle, Cpw, Cpl,ASCECase, e1, e2, PMax, TopZ * unitLength, BottomZ * unitLength, WindSpeed, 1 + (int)Exposure, Kzt, GustFactor, Kd, SolidGrossRatio, UserExposure);
            return true;
        }
    }
}
