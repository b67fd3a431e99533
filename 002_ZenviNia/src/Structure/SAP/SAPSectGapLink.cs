/*
 * Defines a gap link section. On top of the nonlinear link data, it keeps per-direction gap
 * stiffness and opening arrays, which convert passes to SetGap before running the inherited bake.
 * GapDirParameters carries one direction's values.
 */
namespace ZenviNia.Structure.SAP
{
	public class SAPSectGapLink:SAPSectNonLinearLink
	{
		internal double[] mGapStiffness = new double[6];
		internal double[] mGapOpening = new double[6];
		public SAPSectGapLink(int id, string name, bool[] dof, bool[] fixity, bool[] nonlinear, double[] ke,
			double[] ce, double[] K, double[] Dis, double dj2, double dj3, double massM, double rot1MLL, double rot2MLL,
			double rot3MLL, double springLength, double springArea, string notes)
			: base(id, name, dof, fixity, nonlinear, ke, ce, dj2, dj3, massM, rot1MLL, rot2MLL, rot3MLL, springLength, springArea, notes)
		{
			// The caller's K and Dis arrays replace the six-entry defaults by reference, so later
			// changes to those arrays show up in the bake.
			mGapStiffness = K;
			mGapOpening = Dis;
		}
		internal override bool convert(CSiAPIv1.cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			// Only DJ2 and DJ3 are multiplied by options.factor before they are sent.
			double lengthFactor = options.factor;
			// The gap is created first, then the base bake runs. A nonzero SetGap return means the
			// program rejected the link, and the base bake is not run.
			if (model.PropLink.SetGap(Name, ref mDOF, ref mFixity, ref mNonLinear, ref mKe, ref mCe, ref mGapStiffness, ref mGapOpening, mDJ2 * lengthFactor, mDJ3 * lengthFactor, mNote, "") != 0 || !base.convert(model, options, factory))
			{
				valleBex.printMessage("*Failed to create link: " + Name);
				return false;
			}
			return true;
		}
		public new class GapDirParameters : SAPLinkNonLinearDirParameters
		{
			public double K;
			public double dis;
			public GapDirParameters()
			{
			}
			public GapDirParameters(double Ke, double Ce, bool nonLinear, double K, double dis)
			{
				this.Ke = Ke;
				this.Ce = Ce;
				NonLinear = nonLinear;
				this.K = K;
				this.dis = dis;
			}
			/// <summary>
			/// Copies each of the five values from prms; all are value types, so the new object
			/// does not change when prms does.
			/// </summary>
			public GapDirParameters(SAPSectGapLink.GapDirParameters prms)
			{
				this.Ke = prms.Ke;
				this.Ce = prms.Ce;
				this.NonLinear = prms.NonLinear;
				this.K = prms.K;
				this.dis = prms.dis;
			}
		}
	}
}
