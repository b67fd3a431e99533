using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.CSIBridge
{
	/// <summary>
	/// One lane of a fixed lane vehicle class: its place across and along the layout line it
	/// follows.
	/// </summary>
	public class BridgeLaneData
	{
		internal const string csLANENAME = "LaneName";
		internal const string csMOTIONLOADSET = "MotionLoadSet";
		internal const string csDISTANCE1 = "Distance1";
		internal const string csDIVISION1 = "Division1";
		internal const string csLONGITUDINALLOCATION = "LongitudinalLocation";
		internal const string csTRANSVERSELOCATION = "TransverseLocation";
		internal const string csDISTANCE2 = "Distance2";
		internal const string csDIVISION2 = "Division2";
		internal const string csSTARTTEMPPROFBOOL = "StartTempProfile";
		internal const string csENDTEMPPROFBOOL = "EndTempProfile";

		internal string mLaneName = "";
		internal SAPLoadPatternMoving mMotionLoadSet;
		internal double mMinDistance, mMaxDistance, mMultiplier;
		public BridgeLayoutLine BridgeLayoutLine { get; set; }
		public double StartDist { get; set; }
		public double EndDist { get; set; }
		public double LongLocation { get; set; }
		/// <summary>
		/// Transverse distance of the lane from the layout line.
		/// </summary>
		public double TransLocation { get; set; }

		public BridgeLaneData() { }
		/// <summary>
		/// Copies the values; the layout line and the motion load set are shared, not copied.
		/// </summary>
		public BridgeLaneData(BridgeLaneData other)
		{
			mLaneName = other.mLaneName;
			mMotionLoadSet = other.mMotionLoadSet;
			mMinDistance = other.mMinDistance;
			mMaxDistance = other.mMaxDistance;
			mMultiplier = other.mMultiplier;
			BridgeLayoutLine = other.BridgeLayoutLine;
			StartDist = other.StartDist;
			EndDist = other.EndDist;
			LongLocation = other.LongLocation;
			TransLocation = other.TransLocation;
		}
		public BridgeLaneData(double distance, double minDistance, double maxDistance, double multiplier)
		{
			TransLocation = distance;
			mMinDistance = minDistance;
			mMaxDistance = maxDistance;
			mMultiplier = multiplier;
		}
	}
}
