using System.Collections.Generic;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.CSIBridge
{
	/// <summary>
	/// Fixed lane vehicle class: lanes laid along a layout line, with the load lengths over which
	/// its loads spread. Moving load cases load it as a path.
	/// </summary>
	public class BridgeFixedLane : SAPMovingLoadPath
	{
		internal const string csGRIDXLOCATION = "GridXLocation";
		internal const string csGRIDYLOCATION = "GridYLocation";
		internal const string csUSECALCULATEDSTART = "UseCalculatedStart";
		internal const string csBEARINGFRONTDISTULS = "BearingFrontDistULS";
		internal const string csUSECALCULATEDEND = "UseCalculatedEnd";
		internal const string csYESFF = "Yes";
		internal const string csNOFF = "No";

		internal List<BridgeLaneData> mLaneData = new List<BridgeLaneData>();
		internal double mMinLoadLength, mMaxLoadLength;
		internal bool mIncludeImpact = true, mSteadyState = true;
		internal string mPatternString = "";
		public double MinGapAxles { get; set; }
		public double ExtremeLaneStrip { get; set; }
		public double StartLocalX { get; set; }
		public double EndLocalX { get; set; }
		/// <summary>
		/// NaN when no width is given, and the calculated width is then used.
		/// </summary>
		public double StartUlsBearingWidth { get; set; } = double.NaN;
		public double EndUlsBearingWidth { get; set; } = double.NaN;
		public bool UseStartTempGradient { get; set; }
		public bool UseEndTempGradient { get; set; }
		public string TempGradientName { get; set; } = "";

		public BridgeFixedLane(int priority, string name, List<BridgeLaneData> laneData, double minLoadLength, double maxLoadLength, bool includeImpact, bool steadyState, string patternString) : base(priority, name)
		{
			mLaneData.AddRange(laneData);
			mMinLoadLength = minLoadLength;
			mMaxLoadLength = maxLoadLength;
			mIncludeImpact = includeImpact;
			mSteadyState = steadyState;
			mPatternString = patternString;
		}
	}
}
