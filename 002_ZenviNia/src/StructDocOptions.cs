/*
 * Holds the option flags, tolerances and default values for a structural document as internal
 * fields with initializers, on top of appSettings. One constructor leaves every field at its
 * initializer, and the other passes an XML string to the base constructor.
 */
namespace ZenviNia
{
    public class StructDocOptions : appSettings
    {
        internal enum EmbedIFC { NONE, ALL, COMPACT }
        internal bool optDrawCLon3dLayer = false;
        internal bool optExtrude2d = false;
        internal bool optDrawNodes = true;
        internal bool optDrawCL = true;
        internal bool optDraw3D = true;
        internal bool optExtrudeArea = true;
        internal bool optDrawArea = true;
        internal bool optDrawLines = true;
        internal bool optDraw3DbyLayer = true;
        internal bool optDraw2DCL = true;
        internal bool optDrawGridLine = true;
        internal int iDocumentIFC = 0;
        internal double dNodeTol = 0.001;
        internal double dLenTol = 0.5;
        internal double dAngAlignAccept = 0.5;
        internal double dAngAlignIgnoreThreshold = 25;
        internal double dResultsFloor = 0.1;
        internal double dResultsCeiling = 0.9;
        internal double dResultsScale = 0.00000001;
        internal bool bFileDeviationTolerance = false;
        internal bool bOptimizeMesh = false;
        internal double dMinMeshEdgeLen = 2;
        internal double dMeshMaxRatio = 100;
        internal double dMaxMeshEdgeDist = 0.025;
        internal double dGeometryDetectionTolerance = 0.0005;
        internal double dTolerance = 0.00001;
        internal int SplitKinkyMaxFacesCount = 200;
        /// <summary>
        /// The three strings start empty rather than null, so code that reads them before they are
        /// assigned gets "".
        /// </summary>
        internal string CurrentRegion = "", CurrentProfileSet = "", strExportIgnoreClassesIFC = "";
        internal bool bResultsSigned = true;
        internal double pointTol = 0.001;
        internal bool bConnCurves = true;
        internal bool optMultipleModel = false, optDrawDummy = false, optDrawMeshElements = false, optSimpleProfiles = false;
        internal bool bVisNodeLabels = false, bVisElemLabels = false, bVisCountourConn = false, bVisNameLabels = false, bVisElemOrients = false;
        internal bool bGenerateNodes = false;
        internal bool optDeleteExisting = true;
        internal int defaultProperty = 1;
        internal int defaultGroup = 1;
        internal bool optDrawDummyNodes = true;
        internal bool optDrawUnused = true;
        internal bool optContourLayers = true;
        internal string strColAxis = "Center_Line";
        /// <summary>
        /// It has no initializer, so it stays 0 until something assigns it.
        /// </summary>
        internal int iVer;
        /// <summary>
        /// Leaves every field at the default written beside it.
        /// </summary>
        internal StructDocOptions() { }
        /// <summary>
        /// C# runs the field initializers above before it calls base(xmlString), so the defaults do
        /// not overwrite any value the base constructor assigns to these fields.
        /// </summary>
        internal StructDocOptions(string xmlString) : base(xmlString) { }
    }
}
