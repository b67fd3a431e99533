// Stands in for the analysis program's API enums for load patterns, load cases, combinations, result items and units.
namespace CSiAPIv1
{
    public enum eLoadPatternType
    {
        Dead = 1, SuperDead, Live, ReduceLive, Quake, Wind, Snow, Other, Move, Temperature, Rooflive, Notional, PatternLive, Wave,
        Braking, Centrifugal, Friction, Ice, WindOnLiveLoad, HorizontalEarthPressure, VerticalEarthPressure, EarthSurcharge, DownDrag,
        VehicleCollision, VesselCollision, TemperatureGradient, Settlement, Shrinkage, Creep, WaterloadPressure, LiveLoadSurcharge, LockedInForces
    }

    public enum eLoadCaseType
    {
        LinearStatic = 1, NonlinearStatic, Modal, ResponseSpectrum, LinearHistory, Moving, Buckling, SteadyState, PowerSpectralDensity,
        LinearStaticMultiStep, HyperStatic, NonlinearStaged
    }

    public enum eCNameType { LoadCase, LoadCombo }

    /// <summary>
    /// The API's enum also has SelectionElm, for the selected elements; this stub has no such
    /// member.
    /// </summary>
    public enum eItemTypeElm { ObjectElm, Element, GroupElm }

    public enum eForce { lb = 1, kip, N, kN, kgf, tonf }

    public enum eLength { inch = 1, ft, micron, mm, cm, m }

    public enum eTemperature { F = 1, C }
}
