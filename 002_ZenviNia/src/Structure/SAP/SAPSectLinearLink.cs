/*
 * Defines a linear link section and writes it to the SAP model with SetLinear, reporting failure
 * through valleBex.printMessage and a false return; DirParameters carries one direction's linear
 * stiffness and damping.
 */
using System;
namespace ZenviNia.Structure.SAP
{
	public class SAPSectLinearLink : SAPSectLink
	{
		internal double[] mKe = new double[6];
		internal double[] mCe = new double[6];
		internal bool mKeCoupled, mCeCoupled;
		public SAPSectLinearLink(int id, string name, bool[] dof, bool[] fixity, double[] ke,
			double[] ce, double dj2, double dj3, double massM, double rot1MLL, double rot2MLL,
			double rot3MLL, double springLength, double springArea, string notes)
			: base(id, name, dof, fixity, massM, rot1MLL, rot2MLL, rot3MLL, springLength, springArea, notes)
		{
			mKe = ke;
			mCe = ce;
			// A six-entry array gives false and any longer array gives true, so the array length
			// alone selects the coupled form.
			mKeCoupled = mKe.Length > 6;
			mCeCoupled = mCe.Length > 6;
			mDJ2 = dj2;
			mDJ3 = dj3;
		}
		internal override bool convert(CSiAPIv1.cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			double lengthFactor = options.factor;
			// An empty Guid is sent as an empty string; any other Guid is sent in its string form.
			if (model.PropLink.SetLinear(Name, ref mDOF, ref mFixity, ref mKe, ref mCe, mDJ2 * lengthFactor, mDJ3 * lengthFactor, mKeCoupled, mCeCoupled, mNote, Guid == Guid.Empty ? "" : Guid.ToString()) != 0)
			{
				valleBex.printMessage("*Failed to create link: " + Name);
				return false;
			}
			return true;
		}
		public new class DirParameters : SAPSectLink.LinearDirParameters
		{
			public DirParameters()
			{
			}
			public DirParameters(double Ke, double Ce)
			{
				this.Ke = Ke;
				this.Ce = Ce;
			}
		}
	}
}
