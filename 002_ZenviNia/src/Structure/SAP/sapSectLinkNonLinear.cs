/*
 * Shared pieces for nonlinear link sections: a force-displacement curve that snaps near-zero
 * points to exact zero, per-direction parameters that add a nonlinear flag, and a link base that
 * stores stiffness, damping, nonlinear flags and mass data.
 */
using System.Collections.Generic;
namespace ZenviNia.Structure.SAP
{
	public class SAPForceDeformationDefinition
	{
		internal List<double> mForces = new List<double>();
		internal List<double> mDisplacements = new List<double>();
		public SAPForceDeformationDefinition()
		{
		}
		/// <summary>
		/// Reads displacements at each force index, so displacements needs at least forces.Count
		/// entries. A point whose force and displacement are both under 1e-9 in size is stored as
		/// (0, 0): (5e-10, -3e-10) becomes (0, 0), but (5e-10, 0.01) is kept as it is.
		/// </summary>
		public SAPForceDeformationDefinition(List<double> forces, List<double> displacements)
		{
			double epsilon = 1e-9;
			for (int i = 0; i < forces.Count; i++)
			{
				double F = forces[i];
				double D = displacements[i];
				if (System.Math.Abs(F) < epsilon && System.Math.Abs(D) < epsilon)
				{
					mForces.Add(0);
					mDisplacements.Add(0);
					continue;
				}
				mForces.Add(F);
				mDisplacements.Add(D);
			}
		}
	}
	public class SAPLinkNonLinearDirParameters : SAPSectLink.LinearDirParameters
	{
		public bool NonLinear;
		public SAPLinkNonLinearDirParameters()
		{
		}
		public SAPLinkNonLinearDirParameters(double ke, double ce, bool nonLinear)
		{
			Ke = ke;
			Ce = ce;
			NonLinear = nonLinear;
		}
	}
	public class SAPSectNonLinearLink : SAPSectLink
	{
		internal double[] mKe = new double[6];
		internal double[] mCe = new double[6];
		internal bool[] mNonLinear = new bool[6];
		public SAPSectNonLinearLink(int id, string name, bool[] dof, bool[] fixity, bool[] nonlinear, double[] ke,
			double[] ce, double dj2, double dj3, double massM, double rot1MLL, double rot2MLL,
			double rot3MLL, double springLength, double springArea, string notes)
			: base(id, name, dof, fixity, notes)
		{
			mKe = ke;
			mCe = ce;
			mNonLinear = nonlinear;
			mDJ2 = dj2;
			mDJ3 = dj3;
			mMass = massM;
			mRotation1Inertia = rot1MLL;
			mRotation2Inertia = rot2MLL;
			mRotation3Inertia = rot3MLL;
			mSpringLength = springLength;
		}
	}
}
