/*
 * Reads section cut forces and moments from a live analysis model into result sets, and declares
 * plain result-set types for frame utilisation summaries. For each requested id, extractResults
 * looks up the cut, makes it the only cut selected for output, and calls the analysis or design
 * query depending on the cut's type. A two-row answer whose first step type is max or min is split
 * into maximum and minimum lists, and any other answer adds its first row to the plain lists. The
 * envelope set is returned once any cut produced a max/min pair; otherwise the plain set is
 * returned.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.Results
{
	/// <summary>
	/// Base of the frame result queries: the queried frames and the options the results are
	/// reported with.
	/// </summary>
	public abstract class ResultsExtract1d : ResultsExtract
	{
		/// <summary>
		/// Set only by the parameterized constructor; the parameterless one leaves it null.
		/// </summary>
		internal Results1DOption _options;
		public ResultsExtract1d() { }
		public ResultsExtract1d(List<int> elements, int resultcase, Results1DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, combo, mb) { _options = opt; }
	}
	public class SAPResultsExtractSectionCut : ResultsExtract
	{
		public SAPResultsExtractSectionCut(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb) { }

		/// <summary>
		/// A cut is added to mTagsValid, cutTypes and cutNames only when its query succeeds with at
		/// least one row, so index k of those three lists refers to the same cut.
		/// </summary>
		internal override object extractResults(CSiAPIv1.cSapModel s, string unit, string ident)
		{
			string caseName = "";
			// Only the ref output caseName is used here; it labels the returned set and seeds the
			// LoadCase argument.
			setCaseSelectedReturnFalse(s, ref caseName);
			List<int> mTagsValid = new List<int>();
			List<string> cutNames = new List<string>(), cutTypes = new List<string>();
			List<double> f1 = new List<double>(), f2 = new List<double>(), f3 = new List<double>(), f1Min = new List<double>(), f2Min = new List<double>(), f3Min = new List<double>();
			List<double> m1 = new List<double>(), m2 = new List<double>(), m3 = new List<double>(), m1Min = new List<double>(), m2Min = new List<double>(), m3Min = new List<double>();
			List<double> f1Max = new List<double>(), f2Max = new List<double>(), f3Max = new List<double>(), m1Max = new List<double>(), m2Max = new List<double>(), m3Max = new List<double>();
			foreach (int id in ids)
			{
				// A null entry in the table is skipped and adds nothing to any output list.
				SAPSectionCut sectionCut = mModel.mData.mSectionCuts[id];
				if (sectionCut == null)
					continue;
				int i, NumberItems = 1;
				// LoadCase is seeded with the case name, but the result still depends on what
				// setCaseSelectedReturnFalse selected for output.
				string[] LoadCase = new string[] { caseName }, SCut = new string[0], StepType = new string[0]; double[] StepNum = new double[0], F1 = new double[0], F2 = new double[0], F3 = new double[0], M1 = new double[0], M2 = new double[0], M3 = new double[0];
				// Deselecting every cut before selecting this one limits the result arrays to this
				// cut's rows; without the first call, cuts selected earlier would add rows.
				i = s.Results.Setup.SelectAllSectionCutsForOutput(false);
				i = s.Results.Setup.SetSectionCutSelectedForOutput(sectionCut.mName, true);
				// An mType value of 0 uses analysis-type results; any other value uses design-type
				// results.
				if (sectionCut.mType == 0)
					i = s.Results.SectionCutAnalysis(ref NumberItems, ref SCut, ref LoadCase, ref StepType, ref StepNum, ref F1, ref F2, ref F3, ref M1, ref M2, ref M3);
				else
					i = s.Results.SectionCutDesign(ref NumberItems, ref SCut, ref LoadCase, ref StepType, ref StepNum, ref F1, ref F2, ref F3, ref M1, ref M2, ref M3);
				if (i == 0 && NumberItems > 0)
				{
					mTagsValid.Add(id);
					cutTypes.Add(sectionCut.mType.ToString());
					cutNames.Add(sectionCut.mName);
					string stepType = StepType[0];
					// With two rows the first step type fixes the order: StepType[0] = "Max" with
					// F1 = {120, -80} puts 120 in f1Max and -80 in f1Min. The comparison ignores
					// case.
					if (NumberItems == 2)
					{
						if (String.Compare(stepType, "max", true) == 0)
						{
							f1Max.Add(F1[0]); f1Min.Add(F1[1]); f2Max.Add(F2[0]); f2Min.Add(F2[1]); f3Max.Add(F3[0]); f3Min.Add(F3[1]);
							m1Max.Add(M1[0]); m1Min.Add(M1[1]); m2Max.Add(M2[0]); m2Min.Add(M2[1]); m3Max.Add(M3[0]); m3Min.Add(M3[1]);
							// continue keeps the pair out of the plain lists below.
							continue;
						}
						else if (String.Compare(stepType, "min", true) == 0)
						{
							// A leading "Min" row reverses the mapping, so row 1 supplies the
							// maxima and row 0 the minima.
							f1Max.Add(F1[1]); f1Min.Add(F1[0]); f2Max.Add(F2[1]); f2Min.Add(F2[0]); f3Max.Add(F3[1]); f3Min.Add(F3[0]);
							m1Max.Add(M1[1]); m1Min.Add(M1[0]); m2Max.Add(M2[1]); m2Min.Add(M2[0]); m3Max.Add(M3[1]); m3Min.Add(M3[0]);
							continue;
						}
					}
					// Reached for a single row, or for two rows whose first step type is neither
					// max nor min; only row 0 is kept.
					f1.Add(F1[0]); f2.Add(F2[0]); f3.Add(F3[0]); m1.Add(M1[0]); m2.Add(M2[0]); m3.Add(M3[0]);
				}
			}
			// One max/min pair from any cut is enough for the envelope set, which is built from
			// the max and min lists.
			if (f1Min.Count > 0)
				return new SAPResultsSetSectionCutEnvelope(mTagsValid, cutNames, caseName, "Section Cut Result", "", cutTypes, f1Max, f2Max, f3Max, m1Max, m2Max, m3Max, f1Min, f2Min, f3Min, m1Min, m2Min, m3Min);
			return new SAPResultsSetSectionCut(mTagsValid, cutNames, caseName, "Section Cut Result", "", cutTypes, f1, f2, f3, m1, m2, m3);
		}
	}


	/// <summary>
	/// Holds one force and moment value per cut, at the same index as the cut's id, name and type.
	/// </summary>
	public class SAPResultsSetSectionCut : ResultSet
	{
		public List<string> mCutNames = null, mCutTypes = null;
		public List<double> mF1 = null, mF2 = null, mF3 = null, mM1 = null, mM2 = null, mM3 = null;
		public SAPResultsSetSectionCut() { }
		public SAPResultsSetSectionCut(List<int> ids, List<string> cutNames, string resultcase, string result, string unit, List<string> cutTypes, List<double> f1, List<double> f2, List<double> f3, List<double> m1, List<double> m2, List<double> m3)
			: base(ids, resultcase, result, unit) { mCutNames = cutNames; mCutTypes = cutTypes; mF1 = f1; mF2 = f2; mF3 = f3; mM1 = m1; mM2 = m2; mM3 = m3; }
	}

	/// <summary>
	/// Envelope form of the section cut set, with maximum and minimum lists at matching indices.
	/// </summary>
	public class SAPResultsSetSectionCutEnvelope : ResultSet
	{
		public List<string> mCutNames = null, mCutTypes = null;
		public List<double> mF1Max = null, mF2Max = null, mF3Max = null, mM1Max = null, mM2Max = null, mM3Max = null;
		public List<double> mF1Min = null, mF2Min = null, mF3Min = null, mM1Min = null, mM2Min = null, mM3Min = null;
		public SAPResultsSetSectionCutEnvelope() { }
		public SAPResultsSetSectionCutEnvelope(List<int> ids, List<string> cutNames, string resultcase, string result, string unit, List<string> cutTypes, List<double> f1Max, List<double> f2Max, List<double> f3Max, List<double> m1Max, List<double> m2Max, List<double> m3Max
			, List<double> f1Min, List<double> f2Min, List<double> f3Min, List<double> m1Min, List<double> m2Min, List<double> m3Min)
			: base(ids, resultcase, result, unit)
		{
			mCutNames = cutNames; mCutTypes = cutTypes;
			mF1Max = f1Max; mF2Max = f2Max; mF3Max = f3Max; mM1Max = m1Max; mM2Max = m2Max; mM3Max = m3Max;
			mF1Min = f1Min; mF2Min = f2Min; mF3Min = f3Min; mM1Min = m1Min; mM2Min = m2Min; mM3Min = m3Min;
		}
	}
	/// <summary>
	/// Base for design utilisation summaries listed by design section; the parameterless
	/// constructor reports in "Ratio" units.
	/// </summary>
	public abstract class SAPResultsSetSectionUtilisationSummary : ResultSet
	{
		public List<string> mDesignSections = new List<string>();
		public SAPResultsSetSectionUtilisationSummary() { mUnit = "Ratio"; }
		/// <summary>
		/// AddRange copies the given section names into this set's own list, so later changes to
		/// the caller's list do not reach it.
		/// </summary>
		public SAPResultsSetSectionUtilisationSummary(List<int> ids, List<string> designSections, string result, string unit) : base(ids, result, unit) { mDesignSections.AddRange(designSections); }
	}
	public abstract class SAPResultsSetFrameUtilisationSummary : SAPResultsSetSectionUtilisationSummary
	{
		/// <summary>
		/// PMM is 0 and the remaining members follow in order, up to Other at 5.
		/// </summary>
		public enum RatioType { PMM = 0, Major_shear, Minor_shear, Major_beam_column_capacity_ratio, Minor_beam_column_capacity_ratio, Other };
		public double mMax = 0, mMin = 0;
		public List<string> mRatioType = new List<string>();
		public List<double> mLocation = new List<double>(), mRatio = new List<double>();
		public List<string> mCases = new List<string>();
		public List<string> mErrorSummaries = new List<string>();
		public List<string> mWarningSummaries = new List<string>();
		protected SAPResultsSetFrameUtilisationSummary() { }
	}
	/// <summary>
	/// Both concrete summaries fix the result label to "Max Combined Ratio" and keep the inherited
	/// Ratio unit.
	/// </summary>
	public class SAPResultsSetColdFormedUtilisationSummary : SAPResultsSetFrameUtilisationSummary
	{
		public SAPResultsSetColdFormedUtilisationSummary() : base() { mResult = "Max Combined Ratio"; }
	}
	public class SAPResultsSetSteelUtilisationSummary : SAPResultsSetFrameUtilisationSummary
	{
		public SAPResultsSetSteelUtilisationSummary() : base() { mResult = "Max Combined Ratio"; }
	}
}
