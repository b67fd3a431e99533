/*
 * Provides the base for shell (area) result queries: it keeps the reporting option, fixes the
 * labels used for strain result sets, and declares ExtractResults for subclasses to implement
 * against a live model. Three nested holders each wrap one shell query for a single area element:
 * stress, strain, or resultant force and moment. Each Extract call requests that element's rows
 * for whatever load cases are currently selected for output. It returns null when the call fails
 * or yields no rows; otherwise it copies every returned array into a list tagged with the caller's
 * case name.
 */
using System.Collections.Generic;
using ZenviNia.Structure.SAP;
namespace ZenviNia.Structure.Results
{
	public abstract class ResultsExtract2d : ResultsExtract
	{
		/// <summary>
		/// Set by the parameterized constructor and left null by the parameterless one.
		/// </summary>
		internal Results2DOption mOption;
		/// <summary>
		/// Labels of the shell strain result sets and their unit.
		/// </summary>
		internal const string sDerivedStrain = "Derived Strain ", sStrainUnit = "dimless";
		/// <summary>
		/// Labels for projected strain results, one per component named in the string.
		/// </summary>
		internal const string sVpe11 = "Projected Strain E11", sVpe22 = "Projected Strain E22", sVpe12 = "Projected Strain G12", sVpe13 = "Projected Strain G13", sVpe23 = "Projected Strain G23";
		public ResultsExtract2d()
		{
		}

		/// <summary>
		/// Passes elements, case index, combination flag and model to the base and keeps opt for
		/// subclasses.
		/// </summary>
		public ResultsExtract2d(List<int> elements, int resultcase, Results2DOption opt, bool combo, StructureAnalysisModel mb)
			: base(elements, resultcase, combo, mb)
		{
			mOption = opt;
		}

		/// <summary>
		/// Implementations receive the live model plus the caller's loc and ident strings, and
		/// return their result sets as untyped objects.
		/// </summary>
		internal abstract List<object> ExtractResults(CSiAPIv1.cSapModel model, string loc, string ident);

		/// <summary>
		/// Holds one area's shell stresses as parallel lists: top and bottom face components with
		/// their maximum, minimum and angle values, plus averaged transverse values.
		/// </summary>
		internal class ResultsExtractAreaStress
		{
			internal string mResultCase;
			internal List<double> mS11Top, mS22Top, mS12Top, mS11Bot, mS22Bot, mS12Bot, mSMaxTop, mSMinTop, mSMaxBot, mSMinBot, mSAngleTop, mSAngleBot, mSVMTop, mSVMBot, mS13Avg, mS23Avg, mSMaxAvg, mSAngleAvg;
			internal ResultsExtractAreaStress(string resultcase, List<double> s11Top, List<double> s22Top, List<double> s12Top, List<double> s11Bot, List<double> s22Bot, List<double> s12Bot, List<double> sMaxTop, List<double> sMinTop, List<double> sMaxBot, List<double> sMinBot, List<double> sAngleTop, List<double> sAngleBot, List<double> sVMTop, List<double> sVMBot, List<double> s13Avg, List<double> s23Avg, List<double> sMaxAvg, List<double> sAngleAvg)
			{
				// Stores the given list references as they are; Extract passes freshly built lists
				// each time.
				mResultCase = resultcase; mS11Top = s11Top; mS22Top = s22Top; mS12Top = s12Top; mS11Bot = s11Bot; mS22Bot = s22Bot; mS12Bot = s12Bot; mSMaxTop = sMaxTop; mSMinTop = sMinTop; mSMaxBot = sMaxBot; mSMinBot = sMinBot; mSAngleTop = sAngleTop; mSAngleBot = sAngleBot;
				mSVMTop = sVMTop; mSVMBot = sVMBot; mS13Avg = s13Avg; mS23Avg = s23Avg; mSMaxAvg = sMaxAvg; mSAngleAvg = sAngleAvg;
			}

			/// <summary>
			/// Returns null when the API call reports a non-zero status or no rows, so callers must
			/// check for null before reading any list, and a list they read is never empty.
			/// </summary>
			internal static ResultsExtractAreaStress Extract(CSiAPIv1.cSapModel s, StructureAnalysisModel i, SAPArea j, string resultcase)
			{
				// The count and one-element arrays only give the ref arguments a starting value;
				// the call can replace them with arrays sized to the rows it returns.
				int NumberResults = 1;
				string[] Obj = new string[1], Elm = new string[1], PointElm = new string[1], LoadCase = new string[1], StepType = new string[1];
				double[] StepNum = new double[1], S11Top = new double[1], S22Top = new double[1], S12Top = new double[1], SMaxTop = new double[1], SMinTop = new double[1], SAngleTop = new double[1], SVMTop = new double[1], S11Bot = new double[1], S22Bot = new double[1], S12Bot = new double[1], SMaxBot = new double[1], SMinBot = new double[1], SAngleBot = new double[1], SVMBot = new double[1], S13Avg = new double[1], S23Avg = new double[1], SMaxAvg = new double[1], SAngleAvg = new double[1];
				// Results are requested by element name (j.mName) with Element item type, so only
				// that single element's rows come back, for whatever cases are currently selected
				// for output.
				if (s.Results.AreaStressShell(j.mName, CSiAPIv1.eItemTypeElm.Element, ref NumberResults, ref Obj, ref Elm, ref PointElm, ref LoadCase, ref StepType, ref StepNum, ref S11Top, ref S22Top, ref S12Top, ref SMaxTop, ref SMinTop, ref SAngleTop, ref SVMTop, ref S11Bot, ref S22Bot, ref S12Bot, ref SMaxBot, ref SMinBot, ref SAngleBot, ref SVMBot, ref S13Avg, ref S23Avg, ref SMaxAvg, ref SAngleAvg) != 0 || NumberResults <= 0)
					return null;
				// Each array becomes its own list, so a call returning arrays of 4 values yields
				// 18 lists of 4 values. mResultCase is the caller's resultcase, not the LoadCase
				// array the call filled.
				return new ResultsExtractAreaStress(resultcase, new List<double>(S11Top), new List<double>(S22Top), new List<double>(S12Top), new List<double>(S11Bot), new List<double>(S22Bot), new List<double>(S12Bot), new List<double>(SMaxTop), new List<double>(SMinTop), new List<double>(SMaxBot), new List<double>(SMinBot), new List<double>(SAngleTop), new List<double>(SAngleBot), new List<double>(SVMTop), new List<double>(SVMBot), new List<double>(S13Avg), new List<double>(S23Avg), new List<double>(SMaxAvg), new List<double>(SAngleAvg));
			}
		}
		/// <summary>
		/// Strain counterpart of the stress holder, with E and G lists in the same top, bottom and
		/// averaged layout.
		/// </summary>
		internal class ResultsExtractAreaStrain
		{
			internal string mResultCase;
			internal List<double> mE11Top, mE22Top, mG12Top, mE11Bot, mE22Bot, mG12Bot, mEMaxTop, mEMinTop, mEMaxBot, mEMinBot, mEAngleTop, mEAngleBot, mEVMTop, mEVMBot, mG13Avg, mG23Avg, mGMaxAvg, mGAngleAvg;
			internal ResultsExtractAreaStrain(string resultcase, List<double> e11Top, List<double> e22Top, List<double> g12Top, List<double> e11Bot, List<double> e22Bot, List<double> g12Bot, List<double> eMaxTop, List<double> eMinTop, List<double> eMaxBot, List<double> eMinBot, List<double> eAngleTop, List<double> eAngleBot, List<double> eVMTop, List<double> eVMBot, List<double> g13Avg, List<double> g23Avg, List<double> gMaxAvg, List<double> gAngleAvg)
			{
				mResultCase = resultcase; mE11Top = e11Top; mE22Top = e22Top; mG12Top = g12Top; mE11Bot = e11Bot; mE22Bot = e22Bot; mG12Bot = g12Bot; mEMaxTop = eMaxTop; mEMinTop = eMinTop; mEMaxBot = eMaxBot; mEMinBot = eMinBot; mEAngleTop = eAngleTop; mEAngleBot = eAngleBot;
				mEVMTop = eVMTop; mEVMBot = eVMBot; mG13Avg = g13Avg; mG23Avg = g23Avg; mGMaxAvg = gMaxAvg; mGAngleAvg = gAngleAvg;
			}
			/// <summary>
			/// Same calling pattern as the stress extract: non-zero status or no rows gives null,
			/// otherwise each array is copied into a list.
			/// </summary>
			internal static ResultsExtractAreaStrain Extract(CSiAPIv1.cSapModel s, StructureAnalysisModel i, SAPArea j, string resultcase)
			{
				int NumberResults = 1;
				string[] Obj = new string[1], Elm = new string[1], PointElm = new string[1], LoadCase = new string[1], StepType = new string[1];
				double[] StepNum = new double[1], E11Top = new double[1], E22Top = new double[1], G12Top = new double[1], EMaxTop = new double[1], EMinTop = new double[1], EAngleTop = new double[1], EVMTop = new double[1], E11Bot = new double[1], E22Bot = new double[1], G12Bot = new double[1], EMaxBot = new double[1], EMinBot = new double[1], EAngleBot = new double[1], EVMBot = new double[1], G13Avg = new double[1], G23Avg = new double[1], GMaxAvg = new double[1], GAngleAvg = new double[1];
				// Requested by element name like the stress query, so only this area's rows are
				// asked for.
				if (s.Results.AreaStrainShell(j.mName, CSiAPIv1.eItemTypeElm.Element, ref NumberResults, ref Obj, ref Elm, ref PointElm, ref LoadCase, ref StepType, ref StepNum, ref E11Top, ref E22Top, ref G12Top, ref EMaxTop, ref EMinTop, ref EAngleTop, ref EVMTop, ref E11Bot, ref E22Bot, ref G12Bot, ref EMaxBot, ref EMinBot, ref EAngleBot, ref EVMBot, ref G13Avg, ref G23Avg, ref GMaxAvg, ref GAngleAvg) != 0 || NumberResults <= 0)
					return null;
				// The strain lists keep the array order of the call, so index k in every list
				// refers to the same returned row.
				return new ResultsExtractAreaStrain(resultcase, new List<double>(E11Top), new List<double>(E22Top), new List<double>(G12Top), new List<double>(E11Bot), new List<double>(E22Bot), new List<double>(G12Bot), new List<double>(EMaxTop), new List<double>(EMinTop), new List<double>(EMaxBot), new List<double>(EMinBot), new List<double>(EAngleTop), new List<double>(EAngleBot), new List<double>(EVMTop), new List<double>(EVMBot), new List<double>(G13Avg), new List<double>(G23Avg), new List<double>(GMaxAvg), new List<double>(GAngleAvg));
			}
		}
		/// <summary>
		/// Holds one area's F, M and V results as 17 parallel lists, with no top and bottom split.
		/// </summary>
		internal class ResultsExtractAreaForce
		{
			internal string mResultCase;
			internal List<double> mF11, mF22, mF12, mFMax, mFMin, mFAngle, mFVM, mM11, mM22, mM12, mMMax, mMMin, mMAngle, mV13, mV23, mVMax, mVAngle;
			internal ResultsExtractAreaForce(string resultcase, List<double> f11, List<double> f22, List<double> f12, List<double> fMax, List<double> fMin, List<double> fAngle, List<double> fVM, List<double> m11, List<double> m22, List<double> m12, List<double> mMax, List<double> mMin, List<double> mAngle, List<double> v13, List<double> v23, List<double> vMax, List<double> vAngle)
			{
				// Like the other holders, the constructor keeps references to the lists it is
				// given rather than copying them.
				mResultCase = resultcase; mF11 = f11; mF22 = f22; mF12 = f12; mFMax = fMax; mFMin = fMin; mFAngle = fAngle; mFVM = fVM; mM11 = m11; mM22 = m22; mM12 = m12; mMMax = mMax; mMMin = mMin; mMAngle = mAngle; mV13 = v13; mV23 = v23; mVMax = vMax; mVAngle = vAngle;
			}
			/// <summary>
			/// Uses the same contract as the stress and strain extracts: null on a non-zero status
			/// or no rows, otherwise a holder labelled with resultcase.
			/// </summary>
			internal static ResultsExtractAreaForce Extract(CSiAPIv1.cSapModel s, StructureAnalysisModel i, SAPArea j, string resultcase)
			{
				int NumberResults = 1;
				string[] Obj = new string[1], Elm = new string[1], PointElm = new string[1], LoadCase = new string[1], StepType = new string[1];
				double[] StepNum = new double[1], F11 = new double[1], F22 = new double[1], F12 = new double[1], FMax = new double[1], FMin = new double[1], FAngle = new double[1], FVM = new double[1], M11 = new double[1], M22 = new double[1], M12 = new double[1], MMax = new double[1], MMin = new double[1], MAngle = new double[1], V13 = new double[1], V23 = new double[1], VMax = new double[1], VAngle = new double[1];
				if (s.Results.AreaForceShell(j.mName, CSiAPIv1.eItemTypeElm.Element, ref NumberResults, ref Obj, ref Elm, ref PointElm, ref LoadCase, ref StepType, ref StepNum, ref F11, ref F22, ref F12, ref FMax, ref FMin, ref FAngle, ref FVM, ref M11, ref M22, ref M12, ref MMax, ref MMin, ref MAngle, ref V13, ref V23, ref VMax, ref VAngle) != 0 || NumberResults <= 0)
					return null;
				// Every returned array is copied into a list in the order the call produced its
				// values, so equal indices across lists describe the same row.
				return new ResultsExtractAreaForce(resultcase, new List<double>(F11), new List<double>(F22), new List<double>(F12), new List<double>(FMax), new List<double>(FMin), new List<double>(FAngle), new List<double>(FVM), new List<double>(M11), new List<double>(M22), new List<double>(M12), new List<double>(MMax), new List<double>(MMin), new List<double>(MAngle), new List<double>(V13), new List<double>(V23), new List<double>(VMax), new List<double>(VAngle));
			}
		}
	}
}
