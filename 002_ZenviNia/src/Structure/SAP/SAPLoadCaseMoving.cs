/*
 * Describes a moving load case as a list of vehicle loads plus multi-lane scale factors, and
 * writes it to the model through the CSi API moving load interface. construct creates the case and
 * sends one row per applied load. It then sends the scale factors and assigns loaded paths to each
 * load by its position in the list just sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.SAP
{
	public class SAPLoadCaseMoving : SAPLoadCase
	{
		/// <summary>
		/// One vehicle load: its scale, its minimum and maximum path counts, and the paths it may
		/// load.
		/// </summary>
		public class SAPMovingLoadApplied
		{
			internal SAPVehicle mSAPVehicle;
			internal double mScaleFactor = 1;
			internal int mMinimumPaths;
			internal int mMaximumPaths;
			internal List<SAPMovingLoadPath> mLoadedPaths = new List<SAPMovingLoadPath>();
			public SAPMovingLoadApplied()
			{ }
			public SAPMovingLoadApplied(SAPVehicle vehicle, List<SAPMovingLoadPath> loadedPaths, double scaleFactor, int minPaths, int maxPaths)
			{
				mSAPVehicle = vehicle;
				mLoadedPaths.AddRange(loadedPaths);
				mScaleFactor = scaleFactor;
				mMinimumPaths = minPaths;
				mMaximumPaths = maxPaths;
			}
		}
		internal List<SAPMovingLoadApplied> mLoads = new List<SAPMovingLoadApplied>();
		internal List<double> mMultiSF = new List<double>();
		public SAPLoadCaseMoving()
		{ }
		public SAPLoadCaseMoving(string name, List<SAPMovingLoadApplied> appliedLoads, List<double> multiPathScaleFactors)
			: base(name)
		{
			mLoads.AddRange(appliedLoads);
			mMultiSF.AddRange(multiPathScaleFactors);
		}
		public override string ToString()
		{
			return "Moving Load Definition:" + Name.Replace("LOCAL/", "") + "Set";
		}
		internal override bool construct(cSapModel model, double unitsScale)
		{
			cCaseMovingLoad m = model.LoadCases.Moving;
			m.SetCase(Name);
			string[] vehicle = new string[mLoads.Count];
			double[] scaling = new double[mLoads.Count];
			double[] min = new double[mLoads.Count];
			double[] max = new double[mLoads.Count];
			for (int i = 0; i < mLoads.Count; i++)
			{
				SAPMovingLoadApplied load = mLoads[i];
				// mSAPVehicle must be set on every load, since its Name is read here; path counts
				// are stored as doubles for the API arrays.
				vehicle[i] = load.mSAPVehicle.Name;
				scaling[i] = load.mScaleFactor;
				min[i] = load.mMinimumPaths;
				max[i] = load.mMaximumPaths;
			}
			m.SetLoads(Name, mLoads.Count, ref vehicle, ref scaling, ref min, ref max);
			double[] sfs = mMultiSF.ToArray();
			m.SetMultiLaneSF(Name, mMultiSF.Count, ref sfs);
			int j;
			for (j = 0; j < mLoads.Count; j++)
			{
				SAPMovingLoadApplied load = mLoads[j];
				if (load.mLoadedPaths.Count > 0)
				{
					string[] paths = load.mLoadedPaths.Select(x => x.Name).ToArray();
					// Loads are referred to by their 1-based position in mLoads, matching the row
					// order sent to SetLoads; a load with no paths is skipped.
					m.SetLanesLoaded(Name, (j + 1), load.mLoadedPaths.Count, ref paths);
				}
			}
			return true;
		}
	}
}
