/*
 * Wraps mass sources, load patterns, moving-load patterns and response spectrum functions so they
 * can be written into a CSi model through cSapModel. Each class keeps its settings in fields and
 * pushes them to the model in initialize, which returns true only when the API call returns 0. The
 * mass source and load pattern versions catch exceptions, print the message and return false; the
 * spectrum versions let exceptions propagate. SAPLoadPattern also converts load types between its
 * own enum, the CSi eLoadPatternType and IFC action sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using CSiAPIv1;
using ZenviNia.Structure.CSIBridge;
using ZenviNia.Ifc;
using static ZenviNia.valleBex;

namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// Settings for one mass source; mloadPatterns and mloadFactors are parallel lists, so the
    /// factor at index i belongs to the pattern name at index i.
    /// </summary>
    public class SAPMassSource : StructObj
    {

        internal bool mdefault;
        /// <summary>
        /// The lateral, vertical, lump and move-centroid flags and the dx/dy offsets are set only
        /// by the longest constructor; all default to true except lump, which defaults to false.
        /// </summary>
        internal bool mlatMass = true;
        internal bool mvertMass = true;
        internal bool mlump;
        internal bool mselfMass = true;
        internal bool mmassMass = true;
        internal bool mmassLoads = true;
        internal bool mmoveMass = true;
        internal double mdx;
        internal double mdy;
        internal List<string> mloadPatterns = new List<string>(); 
        internal List<double> mloadFactors= new List<double>();
        public SAPMassSource() : base() { }
        public SAPMassSource(string name) : base() {
            Name = name;
        }
        /// <summary>
        /// Copies each pattern's name and pairs it with the factor at the same index, using 1 when
        /// patternFactors runs short. For example, three patterns with factors {0.5} give 0.5, 1,
        /// 1; extra factors beyond the pattern count are ignored.
        /// </summary>
        public SAPMassSource(string name, bool selfMass, bool massMass, bool massLoads, bool isDefault,  List<SAPLoadPattern> patterns, List<double> patternFactors) : this(name) {
            mselfMass = selfMass; mmassMass = massMass; mmassLoads = massLoads; mdefault = isDefault;
            for(int i = 0; i < patterns.Count; i++) {
                mloadPatterns.Add(patterns[i].Name);
                mloadFactors.Add(i<patternFactors.Count? patternFactors[i] : 1);
            }
        }
        /// <summary>
        /// Runs the shorter constructor first, so name, flags and pattern lists are filled before
        /// the lateral, vertical, lump and centroid-shift options are applied.
        /// </summary>
        public SAPMassSource(string name, bool selfMass, bool massMass, bool massLoads, bool isDefault, bool includeLateralMass, bool includeVerticalMass, bool lumpMassAtStories, bool moveMassCentroid, double moveX, double moveY, List<SAPLoadPattern> patterns, List<double> patternFactors) : this(name, selfMass, massMass, massLoads, isDefault, patterns, patternFactors) {
            mlatMass = includeLateralMass; mvertMass = includeVerticalMass; mmoveMass= moveMassCentroid; mlump= lumpMassAtStories;  mdx = moveX; mdy = moveY;
        }
        /// <summary>
        /// The "\\n" literal is a backslash followed by n, not a newline, so only that
        /// two-character sequence is stripped from the name.
        /// </summary>
        public override string ToString() { return "SAPMassSource: " + Name.Replace("\\n", "") + "\n Self-Mass: " + (mselfMass ? "Yes" : "No") +", Load Mass: " + (mmassMass ? "Yes" : "No") + ", Loads as Mass: " + (mmassLoads ? "Yes" : "No") + ", Default: " + (mdefault ? "Yes" : "No"); }
        /// <summary>
        /// Registers this mass source with the model using the name, the three mass flags, the
        /// default flag and the pattern/factor arrays.
        /// </summary>
        internal bool initialize(cSapModel model)
        {
            try
            {
                // The API takes the arrays by ref, so the lists are copied into locals first. The
                // count sent is the number of pattern names, which equals the factor count when
                // the lists are filled by the constructor.
                string[] loadParts = mloadPatterns.ToArray();
                double[] loadsToMass = mloadFactors.ToArray();

                return model.SourceMass.SetMassSource(Name, mselfMass, mmassMass, mmassLoads, mdefault, mloadPatterns.Count, ref loadParts, ref loadsToMass) == 0;
            }
            catch (Exception ex) { printMessage(ex.Message); }
            return false;
        }
    }
    /// <summary>
    /// A named load case with a load type and a self-weight multiplier, plus static converters that
    /// translate the type to and from CSi and IFC enums.
    /// </summary>
    public class SAPLoadPattern : StructLoadCase
    {
        public enum LOADTYPE { DEAD, SUPERDEAD, LIVE, REDUCELIVE, QUAKE, WIND, SNOW, OTHER, MOVE, TEMPERATURE, ROOFLIVE, NOTIONAL, PATTERNLIVE, WAVE, BRAKING, CENTRIFUGAL, FRICTION, ICE, WINDONLIVELOAD, HORIZONTALEARTHPRESSURE, VERTICALEARTHPRESSURE, EARTHSURCHARGE, DOWNDRAG, VEHICLECOLLISION, VESSELCOLLISION, TEMPERATUREGRADIENT, SETTLEMENT, SHRINKAGE, CREEP, WATERLOADPRESSURE, LIVELOADSURCHARGE, LOCKEDINFORCES }
        /// <summary>
        /// Defaults to OTHER, which the CSi converter sends as eLoadPatternType.Other.
        /// </summary>
        public LOADTYPE mLoadType = LOADTYPE.OTHER;
        public double mSelfWeightMltpr;

        public SAPLoadPattern() : base() { }
        public SAPLoadPattern(int caseID, string name, LOADTYPE type, double slfwght) : base(caseID, name) { mLoadType = type; mSelfWeightMltpr = slfwght; }
        /// <summary>
        /// The multiplier is formatted with niDOT rather than the current culture.
        /// </summary>
        public override string ToString() { return "SAPLoadPattern: " + Name.Replace("\\n", "") + "; Type: " + mLoadType.ToString() + "; Self-Weight: " + mSelfWeightMltpr.ToString(niDOT); }
        /// <summary>
        /// Converts the load type first, then adds the pattern under its Name. A nonzero return
        /// prints a failure message naming the pattern and returns false.
        /// </summary>
        internal virtual bool initialize(cSapModel model, double tol)
        {
            try
            {
                eLoadPatternType loadType = LOADTYPEToSAP(mLoadType);
                if (model.LoadPatterns.Add(Name, loadType, mSelfWeightMltpr, false) != 0)
                {
                    printMessage("Add load pattern failed for " + Name);
                    return false;
                }
                return true;
            }
            catch (Exception ex) { printMessage(ex.Message); }
            return false;
        }
        /// <summary>
        /// Maps IFC action sources onto load types. Prestressing becomes LOCKEDINFORCES, while
        /// COMPLETION_G1 and any source not listed become OTHER.
        /// </summary>
        internal static LOADTYPE LOADTYPEFromIFC(IfcActionSourceTypeEnum actionSource)
        {
            switch (actionSource)
            {
                case IfcActionSourceTypeEnum.DEAD_LOAD_G: return LOADTYPE.DEAD;
                case IfcActionSourceTypeEnum.COMPLETION_G1: return LOADTYPE.OTHER;
                case IfcActionSourceTypeEnum.LIVE_LOAD_Q: return LOADTYPE.LIVE;
                case IfcActionSourceTypeEnum.SNOW_S: return LOADTYPE.SNOW;
                case IfcActionSourceTypeEnum.WIND_W: return LOADTYPE.WIND;
                case IfcActionSourceTypeEnum.PRESTRESSING_P: return LOADTYPE.LOCKEDINFORCES;
                case IfcActionSourceTypeEnum.SETTLEMENT_U: return LOADTYPE.SETTLEMENT;
                case IfcActionSourceTypeEnum.TEMPERATURE_T: return LOADTYPE.TEMPERATURE;
                case IfcActionSourceTypeEnum.EARTHQUAKE_E: return LOADTYPE.QUAKE;
                case IfcActionSourceTypeEnum.CREEP: return LOADTYPE.CREEP;
                case IfcActionSourceTypeEnum.SHRINKAGE: return LOADTYPE.SHRINKAGE;
            }
            return LOADTYPE.OTHER;
        }
        /// <summary>
        /// Writes the IFC action source for the nine types that have one, and only DEAD and LIVE
        /// also set ActionType (permanent and variable). Every other type leaves the IFC case
        /// untouched. This is not an exact inverse of LOADTYPEFromIFC: LOCKEDINFORCES is read from
        /// PRESTRESSING_P but writes nothing back.
        /// </summary>
        internal void assignToCase(IfcStructuralLoadCase ifc)
        {
            switch (mLoadType)
            {
                case LOADTYPE.DEAD: ifc.ActionSource = IfcActionSourceTypeEnum.DEAD_LOAD_G; ifc.ActionType = IfcActionTypeEnum.PERMANENT_G; break;
                case LOADTYPE.LIVE: ifc.ActionSource = IfcActionSourceTypeEnum.LIVE_LOAD_Q; ifc.ActionType = IfcActionTypeEnum.VARIABLE_Q; break;
                case LOADTYPE.SNOW: ifc.ActionSource = IfcActionSourceTypeEnum.SNOW_S; break;
                case LOADTYPE.WIND: ifc.ActionSource = IfcActionSourceTypeEnum.WIND_W; break;
                case LOADTYPE.QUAKE: ifc.ActionSource = IfcActionSourceTypeEnum.EARTHQUAKE_E; break;
                case LOADTYPE.TEMPERATURE: ifc.ActionSource = IfcActionSourceTypeEnum.TEMPERATURE_T; break;
                case LOADTYPE.SETTLEMENT: ifc.ActionSource = IfcActionSourceTypeEnum.SETTLEMENT_U; break;
                case LOADTYPE.SHRINKAGE: ifc.ActionSource = IfcActionSourceTypeEnum.SHRINKAGE; break;
                case LOADTYPE.CREEP: ifc.ActionSource = IfcActionSourceTypeEnum.CREEP; break;
                default: {
                        break;
                    }
            }
        }
        /// <summary>
        /// One case per CSi load pattern type; OTHER and any value not listed fall through to
        /// eLoadPatternType.Other.
        /// </summary>
        internal static eLoadPatternType LOADTYPEToSAP(LOADTYPE type)
        {
            switch (type)
            {
                case LOADTYPE.DEAD: return eLoadPatternType.Dead;
                case LOADTYPE.SUPERDEAD: return eLoadPatternType.SuperDead;
                case LOADTYPE.LIVE: return eLoadPatternType.Live;
                case LOADTYPE.REDUCELIVE: return eLoadPatternType.ReduceLive;
                case LOADTYPE.QUAKE: return eLoadPatternType.Quake;
                case LOADTYPE.WIND: return eLoadPatternType.Wind;
                case LOADTYPE.SNOW: return eLoadPatternType.Snow;
                case LOADTYPE.MOVE: return eLoadPatternType.Move;
                case LOADTYPE.TEMPERATURE: return eLoadPatternType.Temperature;
                case LOADTYPE.ROOFLIVE: return eLoadPatternType.Rooflive;
                case LOADTYPE.NOTIONAL: return eLoadPatternType.Notional;
                case LOADTYPE.PATTERNLIVE: return eLoadPatternType.PatternLive;
                case LOADTYPE.WAVE: return eLoadPatternType.Wave;
                case LOADTYPE.BRAKING: return eLoadPatternType.Braking;
                case LOADTYPE.CENTRIFUGAL: return eLoadPatternType.Centrifugal;
                case LOADTYPE.FRICTION: return eLoadPatternType.Friction;
                case LOADTYPE.ICE: return eLoadPatternType.Ice;
                case LOADTYPE.WINDONLIVELOAD: return eLoadPatternType.WindOnLiveLoad;
                case LOADTYPE.HORIZONTALEARTHPRESSURE: return eLoadPatternType.HorizontalEarthPressure;
                case LOADTYPE.VERTICALEARTHPRESSURE: return eLoadPatternType.VerticalEarthPressure;
                case LOADTYPE.EARTHSURCHARGE: return eLoadPatternType.EarthSurcharge;
                case LOADTYPE.DOWNDRAG: return eLoadPatternType.DownDrag;
                case LOADTYPE.VEHICLECOLLISION: return eLoadPatternType.VehicleCollision;
                case LOADTYPE.VESSELCOLLISION: return eLoadPatternType.VesselCollision;
                case LOADTYPE.TEMPERATUREGRADIENT: return eLoadPatternType.TemperatureGradient;
                case LOADTYPE.SETTLEMENT: return eLoadPatternType.Settlement;
                case LOADTYPE.SHRINKAGE: return eLoadPatternType.Shrinkage;
                case LOADTYPE.CREEP: return eLoadPatternType.Creep;
                case LOADTYPE.WATERLOADPRESSURE: return eLoadPatternType.WaterloadPressure;
                case LOADTYPE.LIVELOADSURCHARGE: return eLoadPatternType.LiveLoadSurcharge;
                case LOADTYPE.LOCKEDINFORCES: return eLoadPatternType.LockedInForces;
            }
            return eLoadPatternType.Other;
        }
        /// <summary>
        /// Mirrors LOADTYPEToSAP case by case, so every LOADTYPE, OTHER included, comes back
        /// unchanged after a round trip through both methods.
        /// </summary>
        internal static LOADTYPE LOADTYPEFromSAP(eLoadPatternType type)
        {
            switch (type)
            {
                case eLoadPatternType.Dead: return LOADTYPE.DEAD;
                case eLoadPatternType.SuperDead: return LOADTYPE.SUPERDEAD;
                case eLoadPatternType.Live: return LOADTYPE.LIVE;
                case eLoadPatternType.ReduceLive: return LOADTYPE.REDUCELIVE;
                case eLoadPatternType.Quake: return LOADTYPE.QUAKE;
                case eLoadPatternType.Wind: return LOADTYPE.WIND;
                case eLoadPatternType.Snow: return LOADTYPE.SNOW;
                case eLoadPatternType.Move: return LOADTYPE.MOVE;
                case eLoadPatternType.Temperature: return LOADTYPE.TEMPERATURE;
                case eLoadPatternType.Rooflive: return LOADTYPE.ROOFLIVE;
                case eLoadPatternType.Notional: return LOADTYPE.NOTIONAL;
                case eLoadPatternType.PatternLive: return LOADTYPE.PATTERNLIVE;
                case eLoadPatternType.Wave: return LOADTYPE.WAVE;
                case eLoadPatternType.Braking: return LOADTYPE.BRAKING;
                case eLoadPatternType.Centrifugal: return LOADTYPE.CENTRIFUGAL;
                case eLoadPatternType.Friction: return LOADTYPE.FRICTION;
                case eLoadPatternType.Ice: return LOADTYPE.ICE;
                case eLoadPatternType.WindOnLiveLoad: return LOADTYPE.WINDONLIVELOAD;
                case eLoadPatternType.HorizontalEarthPressure: return LOADTYPE.HORIZONTALEARTHPRESSURE;
                case eLoadPatternType.VerticalEarthPressure: return LOADTYPE.VERTICALEARTHPRESSURE;
                case eLoadPatternType.EarthSurcharge: return LOADTYPE.EARTHSURCHARGE;
                case eLoadPatternType.DownDrag: return LOADTYPE.DOWNDRAG;
                case eLoadPatternType.VehicleCollision: return LOADTYPE.VEHICLECOLLISION;
                case eLoadPatternType.VesselCollision: return LOADTYPE.VESSELCOLLISION;
                case eLoadPatternType.TemperatureGradient: return LOADTYPE.TEMPERATUREGRADIENT;
                case eLoadPatternType.Settlement: return LOADTYPE.SETTLEMENT;
                case eLoadPatternType.Shrinkage: return LOADTYPE.SHRINKAGE;
                case eLoadPatternType.Creep: return LOADTYPE.CREEP;
                case eLoadPatternType.WaterloadPressure: return LOADTYPE.WATERLOADPRESSURE;
                case eLoadPatternType.LiveLoadSurcharge: return LOADTYPE.LIVELOADSURCHARGE;
                case eLoadPatternType.LockedInForces: return LOADTYPE.LOCKEDINFORCES;
            }
            return LOADTYPE.OTHER;
        }
    }
    /// <summary>
    /// A moving-load pattern that is always of type MOVE with a self-weight multiplier of 0. It
    /// inherits the base initialize unchanged, so initialize sends only the name, MOVE type and
    /// multiplier.
    /// </summary>
    public class SAPLoadPatternMoving : SAPLoadPattern
    {
        internal const string csNORMALLOADVEHICLE = "Normal Load Vehicle";
        internal double mduration, mdiscrete;
        internal List<MovingLoadVehicleData> mloadData = new List<MovingLoadVehicleData>();
        /// <summary>
        /// Both factors default to 1, leaving loads unscaled unless set.
        /// </summary>
        public double LongitudinalFactor { get; set; } = 1;
        public double TransverseFactor { get; set; } = 1;
        public SAPLoadPatternMoving(int caseID, string name, double duration, double discreteLoadEvery, IEnumerable<MovingLoadVehicleData> loadData) : base(caseID, name, SAPLoadPattern.LOADTYPE.MOVE, 0) {
            mduration = duration;
            mdiscrete = discreteLoadEvery;
            // The vehicle entries are appended in the order the sequence yields them; a null
            // sequence makes AddRange throw.
            mloadData.AddRange(loadData);
        }
        /// <summary>
        /// One vehicle on one fixed lane, with its start distance, start time, direction, speed and
        /// vertical scale factor. The longitudinal, transverse and centrifugal factors and Duration
        /// are properties the constructor does not set.
        /// </summary>
        public class MovingLoadVehicleData
        {
            internal SAPVehicle mvehicle;
            internal BridgeFixedLane mlane;
            internal double mstartDistance, mstartTime, mspeed, mverticalSF;
            public double mLongitSF { get; set; }
            public double mTransvSF { get; set; }
            public double mCentrifSF { get; set; }
            public double Duration { get; set; }
            /// <summary>
            /// Defaults to true, so an instance from the parameterless constructor runs forward.
            /// </summary>
            internal bool mforwardDirection=true;
            public MovingLoadVehicleData() { }
            public MovingLoadVehicleData(SAPVehicle vehicle, BridgeFixedLane lane, double startDistance, double startTime, bool forwardDirection, double speed, double verticalSF) {
                mvehicle = vehicle;
                mlane = lane;
                mstartDistance = startDistance;
                mstartTime = startTime;
                mforwardDirection = forwardDirection;
                mspeed = speed;
                mverticalSF = verticalSF;
            }
        }
    }
    /// <summary>
    /// Base for response spectrum functions. Its initialize writes nothing and returns true, so
    /// subclasses that define an actual function override it.
    /// </summary>
    public class SAPResponseSpectrum : ResponseSpectra
    {
        public SAPResponseSpectrum() : base() { }
        public SAPResponseSpectrum(SAPResponseSpectrum item) : base(item) { }
        public SAPResponseSpectrum(int id, string name) : base(id, name) { }
        internal virtual bool initialize(cSapModel model, double tol) { return true; }
        /// <summary>
        /// Returns the full runtime type name, namespace included, rather than the function's Name.
        /// </summary>
        public override string ToString() { return GetType().ToString(); }
    }
    public class SAPFunctionUserDefined : SAPResponseSpectrum
    {
        /// <summary>
        /// Periods or other abscissae, paired index by index with mValues.
        /// </summary>
        internal List<double> mItems = new List<double>();
        internal List<double> mValues = new List<double>();
        /// <summary>
        /// Keeps the caller's list references rather than copies, so later changes to those lists
        /// are seen here.
        /// </summary>
        public SAPFunctionUserDefined(int id, string name, List<double> functionItems, List<double> values) : base(id, name) { mItems = functionItems; mValues = values; }
    }
    public class SAPResponseSpectrumUserDefined : SAPFunctionUserDefined
    {
        /// <summary>
        /// Defaults to 5%, but every constructor overwrites it with the dampratio argument.
        /// </summary>
        public double mDampRatio = 0.05;
        public SAPResponseSpectrumUserDefined(int id, string name, List<double> periods, List<double> values, double dampratio) : base(id, name, periods, values) {
            mDampRatio = dampratio;
        }
        /// <summary>
        /// Sends the periods and values as arrays under this function's Name. The count comes from
        /// mItems, so mValues needs at least as many entries.
        /// </summary>
        internal override bool initialize(cSapModel model, double tol)
        {
            double[] items = mItems.ToArray();
            double[] values = mValues.ToArray();
            return model.Func.FuncRS.SetUser(Name, mItems.Count, ref items, ref values, mDampRatio) == 0;
        }
    }
    public class SAPResponseSpectrumEuroCode8 : SAPResponseSpectrum
    {
        public enum CODE { EC8_2004, EC8_1994};
        public enum COUNTRY { Other,CEN_Default, Norway, Singapore, Portugal };
        public enum SPECTRUMTYPE { Type_1, Type_2 }
        public enum SOIL { A, B, C, D, E, S1 };
        /// <summary>
        /// Maps each COUNTRY member by its ordinal to the integer the 2004 call expects: Other→0,
        /// CEN_Default→1, Norway→5, Singapore→6, Portugal→10. It must keep one entry per COUNTRY
        /// member in the same order.
        /// </summary>
        public int[] CountryIndex = { 0, 1, 5, 6, 10 };

        public CODE mVersion;
        public COUNTRY mCountry;
        public SPECTRUMTYPE mSpectrumType;
        public SOIL mGroundType;
        public bool mVerticalDirection;
        /// <summary>
        /// The field initialisers give working defaults (ag 0.4, S 1.2, Tb 0.15, Tc 0.5, Td 2.0,
        /// beta 0.2, behaviour factor 2.0) for instances made with the short constructor.
        /// </summary>
        public double mAg=0.4;
        public double mS=1.2;
        public double mAvgOverAg;
        public double mTb=0.15;
        public double mTc = 0.5;
        public double mTd = 2.0;
        public double mBeta = 0.2;
        public double mBehaviourFactor = 2.0;
        public double mDampRatio = 0.05;
        public double mDampCorrectionFactor = 1.0;
        /// <summary>
        /// Sets only the code version and damping ratio. Country, spectrum type and ground type
        /// stay at their first enum members and the numeric parameters keep their field defaults.
        /// </summary>
        public SAPResponseSpectrumEuroCode8(int id, string name, CODE code, double dampratio) : base(id, name) {
            mVersion = code;
            mDampRatio = dampratio;
        }
        public SAPResponseSpectrumEuroCode8(int id, string name, CODE code, COUNTRY country, SPECTRUMTYPE type, SOIL soil, bool vertical, double ag, double s, double avgoverag, double tb, double tc, double td, double beta, double behaviourfactor, double dampratio, double dampcorrection) : base(id, name)
        {
            mVersion = code;
            mCountry = country;
            mSpectrumType = type;
            mGroundType = soil;
            mVerticalDirection = vertical;
            mAg = ag;
            mS = s;
            mAvgOverAg = avgoverag;
            mTb = tb;
            mTc = tc;
            mTd = td;
            mBeta = beta;
            mBehaviourFactor = behaviourfactor;
            mDampRatio = dampratio;
            mDampCorrectionFactor = dampcorrection;
        }
        /// <summary>
        /// EC8_2004 is the first CODE member, so mVersion &lt; EC8_1994 selects the 2004 function.
        /// That call translates the country through CountryIndex, sends 2 for vertical and 1 for
        /// horizontal, and shifts the spectrum and ground type ordinals up by one (Type_2 → 2, soil
        /// C → 3). The 1994 function takes only ag, ground type, damping correction and damping
        /// ratio. Either branch yields true only when the API returns 0.
        /// </summary>
        internal override bool initialize(cSapModel model, double tol)
        {
            return ((mVersion < CODE.EC8_1994) ?
                model.Func.FuncRS.SetEurocode82004_1(Name, CountryIndex[(int)mCountry], mVerticalDirection? 2 : 1, ((int)mSpectrumType)+1, ((int)mGroundType) + 1, mAg, mS, mAvgOverAg, mTb,mTc,mTd,mBeta, mBehaviourFactor, mDampRatio) :
                model.Func.FuncRS.SetEuroCode8(Name, mAg, ((int)mGroundType) + 1, mDampCorrectionFactor, mDampRatio)) == 0;
        }
    }

}
