/*
 * Holds the settings of one load applied in a dynamic analysis case, and converts its direction
 * enum to and from axis text. The base class carries function, coordinate system, scale, angle,
 * direction, type, pattern, phase and time settings. The response spectrum subclass adds nothing.
 * The modal subclass adds cycle, ratio and static correction settings, plus a name chosen by load
 * type. The load case classes read these fields when they write a case to the model.
 */
using CSiAPIv1;
using rg = Rhino.Geometry;
using Rhino;

namespace ZenviNia.Structure.SAP
{
	public class SAPResponseAnalysisAppliedLoad
	{
		public enum DIRECTION { U1 = 0, U2 = 1, U3 = 2, R1 = 3, R2 = 4, R3 = 5, All = 6 };
		public enum SAPAPPLIEDLOADTYPE { Load = 0, Accel = 1, Link = 2 };
		public string mFunction = "";
		public string mCoordsytem = GlobalNames.Global;
		public double mScaleFactor = 1;
		public SAPAPPLIEDLOADTYPE mLoadType = SAPAPPLIEDLOADTYPE.Accel;
		public string mLoadPattern = "";
		public double mPhaseAngle;
		public double mTimeScaleFactor = 1;
		public double mArrivalTime = 1;
		public double mAngle;
		public DIRECTION mDirection;
		public SAPResponseAnalysisAppliedLoad()
		{ }
		/// <summary>
		/// Sets only the fields a response spectrum load needs; the rest keep their initializer
		/// values, so the type stays Accel and the coordinate system stays Global.
		/// </summary>
		public SAPResponseAnalysisAppliedLoad(string functionId, double scalefactor, double angle, DIRECTION direction) 
		{
			mFunction = functionId;
			mScaleFactor = scalefactor;
			mAngle = angle;
			mDirection = direction;
		}
		public SAPResponseAnalysisAppliedLoad(string functionId, SAPAPPLIEDLOADTYPE type, double scalefactor, string loadpattern, DIRECTION direction, double phaseangle, double angle)
			: this(functionId, scalefactor, angle, direction)
		{
			mLoadType = type;
			mLoadPattern = loadpattern;
			mPhaseAngle = phaseangle;
		}
		/// <summary>
		/// Chains through the phase-angle constructor with a phase of 0, so a load built this way
		/// always has mPhaseAngle 0, then sets the time scale and arrival time.
		/// </summary>
		public SAPResponseAnalysisAppliedLoad(string functionId, SAPAPPLIEDLOADTYPE type, double scalefactor, string loadpattern, DIRECTION direction, double timeFactor, double timeArrival, double angle)
			: this(functionId, type, scalefactor, loadpattern, direction, 0, angle)
		{
			mTimeScaleFactor = timeFactor;
			mArrivalTime = timeArrival;
		}
		/// <summary>
		/// Translations map to single letters and rotations to doubled letters, so R2 gives "YY";
		/// All has no case and returns its enum name, "All".
		/// </summary>
		public static string SwitchAxisNotation(DIRECTION direction)
		{
			switch (direction)
			{
				case DIRECTION.U1:
					return "X";
				case DIRECTION.U2:
					return "Y";
				case DIRECTION.U3:
					return "Z";
				case DIRECTION.R1:
					return "XX";
				case DIRECTION.R2:
					return "YY";
				case DIRECTION.R3:
					return "ZZ";
				default:
					return direction.ToString();
			}
		}
		/// <summary>
		/// Exact, case-sensitive inverse of SwitchAxisNotation for the six axis strings; any other
		/// text, including null and "All", gives U1.
		/// </summary>
		public static DIRECTION ReadAxisNotation(string direction)
		{
			if (direction == "X")
				return DIRECTION.U1;
			if (direction == "Y")
				return DIRECTION.U2;
			if (direction == "Z")
				return DIRECTION.U3;
			if (direction == "XX")
				return DIRECTION.R1;
			if (direction == "YY")
				return DIRECTION.R2;
			if (direction == "ZZ")
				return DIRECTION.R3;
			return DIRECTION.U1;
		}
	}
	public class SAPResponseSpectrumAppliedLoad : SAPResponseAnalysisAppliedLoad
	{
		public SAPResponseSpectrumAppliedLoad()
		{ }
		public SAPResponseSpectrumAppliedLoad(string function, double scalefactor, double angle, DIRECTION direction)
			: base(function, scalefactor, angle, direction)
		{ }
	}
	public class SAPModalCaseAppliedLoad : SAPResponseAnalysisAppliedLoad
	{
		public int mMaximumCycles;
		public double mDynamicParRatio = 99;
		public bool mStaticCorrection = true;
		public SAPModalCaseAppliedLoad()
		{ }
		/// <summary>
		/// Does not pass arguments to a base constructor, so mFunction stays empty, mScaleFactor 1
		/// and mAngle 0.
		/// </summary>
		public SAPModalCaseAppliedLoad(SAPAPPLIEDLOADTYPE type, DIRECTION direction, string loadpattern, int maxCycles, bool staticCorrection, double dynamicParRatio)
		{
			mLoadType = type;
			mDirection = direction;
			mLoadPattern = loadpattern;
			mMaximumCycles = maxCycles;
			mDynamicParRatio = dynamicParRatio;
			mStaticCorrection = staticCorrection;
		}
		/// <summary>
		/// Accel gives the axis letters of mDirection, such as "X" for U1; Load gives mLoadPattern;
		/// Link gives the literal "Link". The empty string is reached only for a value outside the
		/// three members.
		/// </summary>
		internal string getLoadTypeName()
		{
			return (mLoadType == SAPAPPLIEDLOADTYPE.Accel ? SAPResponseAnalysisAppliedLoad.SwitchAxisNotation(mDirection) : (mLoadType == SAPAPPLIEDLOADTYPE.Load ? mLoadPattern : (mLoadType == SAPAPPLIEDLOADTYPE.Link ? "Link" : "")));
		}
	}
	/// <summary>
	/// Names the application gives its built-in coordinate systems.
	/// </summary>
	internal static class GlobalNames
	{
		internal const string Global = "Global";
	}
}
