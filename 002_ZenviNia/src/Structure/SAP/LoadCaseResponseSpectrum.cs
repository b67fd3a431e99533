/*
 * Describes a response spectrum load case and writes it to the model through the response spectrum
 * interface of the CSi API. The case holds its modal case, the modal and directional combination
 * options, an eccentricity, a damping constant and a list of applied loads. construct creates the
 * case by name first, then sets each property on that name, and ends with the load arrays built
 * from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;

namespace ZenviNia.Structure.SAP
{
	public class SAPLoadCaseResponseSpectrum : SAPLoadCase
	{
		internal SAPLoadCaseModal mModalCase;
		internal SAPResponseSpectrumModalCombOptions mModalCombOption;
		internal double mDiaphragmEccentricityOverall;
		internal double mDampConstant = 0.05;
		internal List<SAPResponseSpectrumAppliedLoad> mLoads = new List<SAPResponseSpectrumAppliedLoad>(); 
		public SAPLoadCaseResponseSpectrum()
		{ }
		public SAPLoadCaseResponseSpectrum(string name, SAPResponseSpectrumModalCombOptions rsOptions, SAPLoadCaseModal modalCaseRef, List<SAPResponseSpectrumAppliedLoad> appliedloads, double diaEcc, double dampConstant)
			: base(name)
		{
			mLoads.AddRange(appliedloads);
			mModalCombOption = rsOptions;
			mModalCase = modalCaseRef;
			mDiaphragmEccentricityOverall = diaEcc;
			mDampConstant = dampConstant;
		}
		public override string ToString()
		{
			return "Response Spectrum Definition:" + Name.Replace("LOCAL/", "") + "Set";
		}
		internal override bool construct(cSapModel model, double unitsScale)
		{
			cCaseResponseSpectrum RS = model.LoadCases.ResponseSpectrum;
			RS.SetCase(Name);
			// With no modal case the name stays empty and SetModalCase is skipped; GetModalCase
			// then reads the case's current modal case name back into strModalCase.
			string strModalCase = mModalCase == null ? "" : mModalCase.Name;
			if(mModalCase != null)
				RS.SetModalCase(Name, strModalCase);
			RS.GetModalCase(Name, ref strModalCase);

			RS.SetEccentricity(Name, mDiaphragmEccentricityOverall);
			// Both combination enums are zero-based here and shifted by one for the API, so SRSS
			// (1) is sent as 2 and CQC3 (2) as 3.
			RS.SetModalComb(Name, (int)mModalCombOption.mType + 1, mModalCombOption.mFreq1, mModalCombOption.mFreq2, mModalCombOption.mTd);
			RS.SetDirComb(Name, (int)mModalCombOption.mDirectionalType + 1, mModalCombOption.mDirectionalScaleFactor);
			RS.SetDampConstant(Name, mDampConstant);
			string[] names = new string[mLoads.Count];
			double[] scaling = new double[mLoads.Count];
			for (int i = 0; i < mLoads.Count; i++)
			{
				// Loads are named by the enum name of their direction, such as "U1" or "R3", not
				// by the X/Y/Z notation. Only the three translational directions are multiplied by
				// unitsScale, so a scale of 9.81 with a unitsScale of 1000 is sent as 9810, while
				// an R1 load keeps 9.81.
				string direction = mLoads[i].mDirection.ToString();
				names[i] = direction;
				if (direction=="U1" || direction == "U2" || direction=="U3")
					scaling[i] = mLoads[i].mScaleFactor * unitsScale;
				else
					scaling[i] = mLoads[i].mScaleFactor;
			}
			// A load with a null or empty function name is sent with "FunctionRS" instead.
			string[] fctNames = mLoads.Select(x => (!string.IsNullOrEmpty(x.mFunction) ? x.mFunction : "FunctionRS")).ToArray();
			string[] fctCoords = mLoads.Select(x => x.mCoordsytem).ToArray();
			double[] fctAngles = mLoads.Select(x => x.mAngle).ToArray();
			RS.SetLoads(Name, mLoads.Count, ref names, ref fctNames, ref scaling, ref fctCoords, ref fctAngles);
			return true;
		}

	}
	public class SAPResponseSpectrumModalCombOptions
	{
		public enum ModalCombType { CQC, SRSS, ABS, GMC, TENPercent, DoubleSum };
		public enum DirectionalCombination { SRSS, Absolute, CQC3 };
		internal double mFreq2;
		internal ModalCombType mType;
		internal DirectionalCombination mDirectionalType;
		internal double mFreq1 = 1;
		internal double mTd = 60;
		internal double mDirectionalScaleFactor = 1;
		public SAPResponseSpectrumModalCombOptions()
		{ }
		public SAPResponseSpectrumModalCombOptions(ModalCombType type, double f1, double f2, double td, DirectionalCombination dircType, double dircScale)
		{
			mType = type;
			mFreq1 = f1;
			mFreq2 = f2;
			mTd = td;
			mDirectionalType = dircType;
			mDirectionalScaleFactor = dircScale;
		}
	}
}
