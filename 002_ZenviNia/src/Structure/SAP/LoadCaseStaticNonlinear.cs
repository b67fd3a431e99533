/*
 * Defines nonlinear static load cases, and the staged construction case derived from them, and
 * writes each to the model through the static nonlinear interfaces of the CSi API. construct first
 * calls SetCase on the case name, then sets loads, mass source, geometric nonlinearity, initial
 * case, solution, target force, saved results and hinge unloading on that name. It skips each
 * optional setting whose object is null. The staged case leaves out the load list and load
 * application control, passes true instead of false to the shared option objects, and ends with
 * the stage table and per-stage updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;
using rg = Rhino.Geometry;
using Rhino;

namespace ZenviNia.Structure.SAP
{
	public class SAPLoadCaseNonLinear : SAPLoadCase
	{
		internal const string strKeyLoadType = "LoadType", strKeyResultsSaved = "ResultsSaved";
		/// <summary>
		/// Used when a constructor leaves it unset; construct sends its integer enum value
		/// unshifted.
		/// </summary>
		internal SAPGeometricNonLinearity mGeometricNonLinearity = SAPGeometricNonLinearity.PDeltaLargeDisp;
		internal SAPLoadCaseNonLinear mInitialCase;
		internal SAPFullLoadApplicationControl mLoadApplication;
		internal SAPNonLinearSolutionOptions mSolutionOptions;
		internal SAPTargetForceOptions mTargetForceOptions;
		internal SAPHingeUnloading mUnloading;
		internal SAPMassSource mMassSource;
		public SAPResultsSavedOptions mResultsSaved;
		public SAPLoadCaseNonLinear()
		{ }
		public SAPLoadCaseNonLinear(string name)
			: base(name)
		{ }
		public SAPLoadCaseNonLinear(string name, SAPGeometricNonLinearity geomNonLin, SAPLoadCaseNonLinear initial, SAPFullLoadApplicationControl loadCtrl, SAPNonLinearSolutionOptions solveOpt, SAPTargetForceOptions targetForceOpt, SAPHingeUnloading hingeUnloading, List<SAPLoadPattern> patterns, List<double> factors)
			: base(name, patterns, factors)
		{
			mGeometricNonLinearity = geomNonLin;
			mInitialCase = initial;
			mLoadApplication = loadCtrl;
			mSolutionOptions = solveOpt;
			mTargetForceOptions = targetForceOpt;
			mUnloading = hingeUnloading;
		}
		public SAPLoadCaseNonLinear(string name, SAPGeometricNonLinearity geomNonLin, SAPLoadCaseNonLinear initial, SAPFullLoadApplicationControl loadCtrl, SAPNonLinearSolutionOptions solveOpt, SAPTargetForceOptions targetForceOpt, SAPHingeUnloading hingeUnloading, SAPMassSource sAPMassSource, List<SAPLoadPattern> patterns, List<double> factors)
			: base(name, patterns, factors)
		{
			mMassSource = sAPMassSource;
			mGeometricNonLinearity = geomNonLin;
			mInitialCase = initial;
			mLoadApplication = loadCtrl;
			mSolutionOptions = solveOpt;
			mTargetForceOptions = targetForceOpt;
			mUnloading = hingeUnloading;
		}
		public override string ToString()
		{
			// A staged construction case also reaches this override, so the type label is chosen
			// from the runtime type.
			SAPLoadCaseStagedConstruction sc = this as SAPLoadCaseStagedConstruction;
			string stuff = (sc == null ? "NonLinear" : "StagedConstruction");
			return "Static Definition:" + Name.Replace("LOCAL/","") + "Set " + stuff + " Initial:" + (mInitialCase == null ? "Zero" : mInitialCase.Name);
		}
		internal override bool construct(cSapModel model, double unitsScale)
		{
			model.LoadCases.StaticNonlinear.SetCase(Name);
			// Each entry in mPatternAndFactors refers to a load pattern by index into
			// Model.mData.mLoadPatterns. The outer loop ends with break, so the arrays are built
			// and sent once, and an empty list means SetLoads is not called.
			int size = mPatternAndFactors.Count;
			int n;
			for (n = 0; n < size; n++)
			{
				string[] lstLoadNames = new string[size];
				string[] lstLoadTypes = new string[size];
				double[] lstLoadSFs = new double[size];
				for (int i = 0; i < size; i++)
				{
					PatternAndFactor pattern = mPatternAndFactors[i];
					SAPLoadPattern loadPattern = Model.mData.mLoadPatterns[pattern.mPatternIndex];
					// The array sent first to SetLoads holds the constant type name for every
					// entry, the second holds each pattern's name, and the third the factors, all
					// in pattern-list order.
					lstLoadTypes[i] = loadPattern.Name;
					lstLoadNames[i] = SAPModel.CASE_DISPLACEMENT;
					lstLoadSFs[i] = pattern.mFactor;
				}
				model.LoadCases.StaticNonlinear.SetLoads(Name, size, ref lstLoadNames, ref lstLoadTypes, ref lstLoadSFs);
				break;
			}
			if (mMassSource != null)
				model.LoadCases.StaticNonlinear.SetMassSource(Name, mMassSource.Name);
			model.LoadCases.StaticNonlinear.SetGeometricNonlinearity(Name, (int)mGeometricNonLinearity);
			if(mInitialCase != null)
				model.LoadCases.StaticNonlinear.SetInitialCase(Name, mInitialCase.Name);
			if(mLoadApplication != null)
				mLoadApplication.ApplyLoadApplication(model, Name);
			if(mSolutionOptions != null)
				mSolutionOptions.ApplySolControlParameters(model, Name, false);
			if(mTargetForceOptions != null)
				mTargetForceOptions.ApplyTargetForceParameters(model, Name, false);
			if (mResultsSaved != null)
				model.LoadCases.StaticNonlinear.SetResultsSaved(Name, mResultsSaved.mSaveMultiple, mResultsSaved.mMinSavedStates, mResultsSaved.mMaxSavedStates, mResultsSaved.mPositiveOnly);
			// The hinge unloading enum is shifted by one for the API, so its member with value 0
			// is sent as 1.
			model.LoadCases.StaticNonlinear.SetHingeUnloading(Name, (int)mUnloading + 1);
			return true;
		}
	}
	public class SAPLoadCaseStagedConstruction : SAPLoadCaseNonLinear
	{
		/// <summary>
		/// Member values are sent to the API unshifted, so End_of_each_stage is sent as 1.
		/// </summary>
		public enum ResultsSaved { End_of_final_stage = 0, End_of_each_stage = 1, Start_and_end_of_each_stage = 2 }
		internal ResultsSaved mResults;
		internal List<SAPStage> mStages = new List<SAPStage>();
		internal bool mMaterialNonlinear = true;
		/// <summary>
		/// Chains to the name-only base constructor, so the case has no pattern list and no load
		/// application control; mStages holds the caller's list itself.
		/// </summary>
		public SAPLoadCaseStagedConstruction(string name, SAPGeometricNonLinearity geomNonLin, SAPLoadCaseNonLinear initial, SAPNonLinearSolutionOptions solveOpt, SAPTargetForceOptions targetForceOpt, 
			SAPHingeUnloading hingeUnloading, SAPMassSource sAPMassSource, List<SAPStage> stages, ResultsSaved resultsaved, bool matPropTimeDependent)
			: base(name)
		{
			mMaterialNonlinear = matPropTimeDependent;
			mMassSource = sAPMassSource;
			mGeometricNonLinearity = geomNonLin;
			mInitialCase = initial;
			mSolutionOptions = solveOpt;
			mTargetForceOptions = targetForceOpt;
			mUnloading = hingeUnloading;
			mStages = stages;
			mResults = resultsaved;
		}
		internal override bool construct(cSapModel model, double unitsScale)
		{
			model.LoadCases.StaticNonlinearStaged.SetCase(Name);
			if (mMassSource != null)
			{
				int res = model.LoadCases.StaticNonlinearStaged.SetMassSource(Name, mMassSource.Name);
			}
			model.LoadCases.StaticNonlinearStaged.SetGeometricNonlinearity(Name, (int)mGeometricNonLinearity);
			if(mInitialCase != null)
				model.LoadCases.StaticNonlinearStaged.SetInitialCase(Name, mInitialCase.Name);
			if (mSolutionOptions != null)
				mSolutionOptions.ApplySolControlParameters(model, Name, true);
			if (mTargetForceOptions != null)
				mTargetForceOptions.ApplyTargetForceParameters(model, Name, true);
			model.LoadCases.StaticNonlinearStaged.SetHingeUnloading(Name, (int)mUnloading + 1);
			model.LoadCases.StaticNonlinearStaged.SetResultsSaved(Name, (int)mResults, 1, 1);
			model.LoadCases.StaticNonlinearStaged.SetMaterialNonlinearity(Name, mMaterialNonlinear);  
			// Builds parallel arrays in stage order; the boolean array takes each stage's mOutput
			// flag.
			int size = mStages.Count;
			double[] durations = new double[size];
			bool[] delayDistributions = new bool[size];
			string[] names = new string[size];
			string[] comments = new string[size];
			for (int i = 0; i < size; i++)
			{
				SAPStage stage = mStages[i];
				durations[i] = stage.mDuration;
				delayDistributions[i] = stage.mOutput;
				names[i] = stage.Name;
				comments[i] = stage.mComment;
			}
			// A nonzero return from defining the stages ends construct with false before any stage
			// is updated.
			if (model.LoadCases.StaticNonlinearStaged.SetStageDefinitions_2(Name, mStages.Count, ref durations, ref delayDistributions, ref names, ref comments) != 0)
				return false;
			// Stage numbers passed to updateCOM are 1-based, so the first stage in mStages is
			// stage 1.
			for (int i = 0; i < mStages.Count; i++)
				mStages[i].updateCOM(model, Name, i + 1);
			return true;
		}
	}
	/// <summary>
	/// Load type names the application takes in a case's load list.
	/// </summary>
	internal static class SAPModel
	{
		internal const string CASE_DISPLACEMENT = "Load";
	}
}
