/*
 * Defines a multilinear link section, elastic or plastic, and writes it to the SAP model in two
 * stages. The constructor stores the shared nonlinear link data and the plastic flag, and
 * SetForceDeformationDefs then places per-direction curves into a six-slot array. convert first
 * creates the link with the elastic or plastic call and returns false if that fails. It then sends
 * each filled slot's force-displacement points and hysteresis values. MultiLinearDirParameters
 * bundles one direction's stiffness, damping, curve and hysteresis settings.
 */
using System;
using System.Collections.Generic;
namespace ZenviNia.Structure.SAP
{
	public class SAPSectMultiLinearLink : SAPSectNonLinearLink
	{
		internal bool mIsPlastic;
		public MultiLinearDirParameters[] mForceDeformationDefinitions = new MultiLinearDirParameters[6];
		public SAPSectLink.StiffnessOptions mStiffnessOptions;
		public SAPSectMultiLinearLink(int id, string name, bool[] dof, bool[] fixity, bool[] nonlinear, double[] ke,
			double[] ce, bool isPlastic, double dj2, double dj3, double massM, double rot1MLL, double rot2MLL,
			double rot3MLL, double springLength, double springArea, string notes)
			: base(id, name, dof, fixity, nonlinear, ke, ce, dj2, dj3, massM, rot1MLL, rot2MLL, rot3MLL, springLength, springArea, notes)
		{
			mIsPlastic = isPlastic;
		}
		/// <summary>
		/// DOF numbers are 1-based, so DOF 3 fills slot 2. A number outside 1 to 6 throws, prms
		/// needs at least as many entries as DOFs, and a repeated DOF keeps its last entry.
		/// </summary>
		public void SetForceDeformationDefs(List<int> DOFs, List<SAPSectMultiLinearLink.MultiLinearDirParameters> prms)
		{
			for (int i = 0; i < DOFs.Count; i++)
				mForceDeformationDefinitions[DOFs[i] - 1] = prms[i];
		}
		internal override bool convert(CSiAPIv1.cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			double lengthFactor = options.factor;
			int iret = -1;
			if (mIsPlastic)
				iret = model.PropLink.SetMultiLinearPlastic(Name, ref mDOF, ref mFixity, ref mNonLinear, ref mKe, ref mCe, mDJ2 * lengthFactor, mDJ3 * lengthFactor, mNote, Guid == Guid.Empty ? "" : Guid.ToString());
			else
				iret = model.PropLink.SetMultiLinearElastic(Name, ref mDOF, ref mFixity, ref mNonLinear, ref mKe, ref mCe, mDJ2 * lengthFactor, mDJ3 * lengthFactor, mNote, Guid == Guid.Empty ? "" : Guid.ToString());
			if (iret != 0)
			{
				valleBex.printMessage("*Failed to create link: " + Name);
				return false;
			}
			double[] displacements = new double[0];
			double[] forces = new double[0];
			// Empty slots are skipped, so only directions set through SetForceDeformationDefs get
			// points. A failure for one direction is reported but does not stop the others or
			// change the true return.
			for (int i = 0; i < mForceDeformationDefinitions.Length; i++)
			{
				MultiLinearDirParameters prms = mForceDeformationDefinitions[i];
				if (prms == null)
					continue;
				forces = prms.forceDeformationDefinition.mForces.ToArray();
				displacements = prms.forceDeformationDefinition.mDisplacements.ToArray();
				// Slot i goes out as DOF i+1, and the point count is the displacement count. The
				// hysteresis enum is shifted by one: Kinematic 1, Takeda 2, Pivot 3.
				iret = model.PropLink.SetMultiLinearPoints(Name, i + 1, displacements.Length, ref forces, ref displacements,
					(int)prms.mHysteresisType + 1, prms.mA1, prms.mA2, prms.mB1, prms.mB2, prms.mEta);
				if (iret != 0)
					valleBex.printMessage("**Failed to set force deformation def: " + Name + ": ");
			}
			return true;
		}
		public new class MultiLinearDirParameters : SAPLinkNonLinearDirParameters
		{
			public enum MyType
			{
				Kinematic,
				Takeda,
				Pivot
			}
			public SAPForceDeformationDefinition forceDeformationDefinition;
			internal MyType mHysteresisType;
			internal double mA1;
			internal double mA2;
			internal double mB1;
			internal double mB2;
			internal double mEta;

			public MultiLinearDirParameters()
				: base()
			{
			}
			public MultiLinearDirParameters(double Ke, double Ce, bool nonLinear, SAPForceDeformationDefinition definition)
				: base(Ke, Ce, nonLinear)
			{
				this.Ke = Ke;
				this.Ce = Ce;
				NonLinear = nonLinear;
				forceDeformationDefinition = definition;
			}
			public MultiLinearDirParameters(double Ke, double Ce, bool nonLinear, SAPForceDeformationDefinition definition,
				MyType pType, double a1, double a2, double b1, double b2, double eta)
				: base(Ke, Ce, nonLinear)
			{
				this.Ke = Ke;
				this.Ce = Ce;
				NonLinear = nonLinear;
				mHysteresisType = pType;
				forceDeformationDefinition = definition;
				mA1 = a1;
				mA2 = a2; 
				mB1 = b1;
				mB2 = b2;
				mEta = eta;
			}
			/// <summary>
			/// Copies every value but shares the same SAPForceDeformationDefinition object with
			/// prms.
			/// </summary>
			public MultiLinearDirParameters(SAPSectMultiLinearLink.MultiLinearDirParameters prms)
			{
				this.Ke = prms.Ke;
				this.Ce = prms.Ce;
				NonLinear = prms.NonLinear;
				this.forceDeformationDefinition = prms.forceDeformationDefinition;
				this.mHysteresisType = prms.mHysteresisType;
				this.mA1 = prms.mA1;
				this.mA2 = prms.mA2;
				this.mB1 = prms.mB1;
				this.mB2 = prms.mB2;
				this.mEta = prms.mEta;
			}
		}
	}
}
