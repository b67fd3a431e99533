/*
 * Defines the hinge hierarchy. SAPHinge is an abstract section with an assign type that defaults
 * to User_Defined. SAPHingeNonInteracting pairs one degree of freedom with a control object, and
 * IsForceHinge treats axial and both shears as force hinges. SAPHingeAssign places a hinge along a
 * member by relative distance or by an offset from either end.
 */
using CSiAPIv1;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.SAP
{
	public abstract class SAPHinge : SAPSect
	{
		internal const string csHINGEPROPERTYNAME = "HingeProperty";
		public enum ASSIGNTYPE { Auto, User_Defined}
		public ASSIGNTYPE mAssignType = ASSIGNTYPE.User_Defined;

		public SAPHinge() { }
		public SAPHinge(int id, string name) : base(id, name)
		{ }
		
	}

	public class SAPHingeNonInteracting : SAPHingeUser
	{
		public enum DOFTYPE
		{
			Axial_P, Shear_V2, Shear_V3, Torsion, Moment_M2, Moment_M3
		}

		public SAPNonInteractingHingeControl mHingeControl;
		public DOFTYPE mDOFType;

		public SAPHingeNonInteracting(int id, string name, SAPNonInteractingHingeControl hingeControl, DOFTYPE forceOrMomentInteraction) : base(id, name)
		{
			mHingeControl = hingeControl;
			mDOFType = forceOrMomentInteraction;
		}

		public bool IsForceHinge()
		{
			switch (mDOFType)
			{
				case DOFTYPE.Axial_P:
				case DOFTYPE.Shear_V2:
				case DOFTYPE.Shear_V3:
					return true;
				default:
					return false;
			}
		}
	}

	public class SAPHingeAssign
	{
		public enum DISTTYPE { RelDist, IEndOffset, JEndOffset }

		public SAPHinge mHingeProp;
		public DISTTYPE mDistType;
		public double mDistance;

		public SAPHingeAssign() { }
		public SAPHingeAssign(SAPHinge hinge)
		{
			mHingeProp = hinge;
		}
		/// <summary>
		/// The two-argument form leaves mDistType at RelDist and mDistance at 0.
		/// </summary>
		public SAPHingeAssign(SAPHinge hinge, DISTTYPE distType, double distance) : this(hinge)
		{
			mDistType = distType;
			mDistance = distance;
		}
	}

}
