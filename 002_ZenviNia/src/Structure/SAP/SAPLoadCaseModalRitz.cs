/*
 * Writes a Ritz modal case to the model through the CSi API: it creates the case, sets the mode
 * count range and the optional initial case, then sends the applied loads as parallel arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.SAP
{
	public class SAPLoadCaseModalRitz : SAPLoadCaseModal
	{
		public SAPLoadCaseModalRitz()
		{ }
		public SAPLoadCaseModalRitz(string name)
			: base(name)
		{ }
		public SAPLoadCaseModalRitz(string name, int maxModes, int minModes, SAPLoadCase initial, List<SAPModalCaseAppliedLoad> appliedLoads)
			: base(name, maxModes, minModes, initial, appliedLoads)
		{ }
		public override string ToString()
		{
			return "Modal Ritz Definition:" + Name.Replace("LOCAL/","") + "Set";
		}
		internal override bool construct(cSapModel model, double unitsScale)
		{
			model.LoadCases.ModalRitz.SetCase(Name);
			model.LoadCases.ModalRitz.SetNumberModes(Name, mMaxModes, mMinModes);
			if (mInitial != null)
				model.LoadCases.ModalRitz.SetInitialCase(Name, mInitial.Name);
			if (mAppliedLoads.Count > 0)
			{
				// Each load is sent as its type name, such as "Accel", and a name from
				// getLoadTypeName, such as "X" for an Accel load in U1. With no loads, SetLoads is
				// not called.
				string[] strings = mAppliedLoads.Select(x => x.mLoadType.ToString()).ToArray();
				string[] names = mAppliedLoads.Select(x => x.getLoadTypeName()).ToArray();
				int[] maxCycles = mAppliedLoads.Select(x => x.mMaximumCycles).ToArray();
				double[] ratios = mAppliedLoads.Select(x => x.mDynamicParRatio).ToArray();
				model.LoadCases.ModalRitz.SetLoads(Name, mAppliedLoads.Count(), ref strings, ref names, ref maxCycles, ref ratios); 
			}
			return true;
		}
	}
}
