/*
 * Holds the settings behind non-interacting hinges. The abstract base carries a symmetry flag and
 * positive and negative limits for immediate occupancy, life safety and collapse prevention, which
 * setAcceptanceCriteria copies from a criteria object. The force-control subclass adds force
 * values and a capacity-loss flag. The deformation-control subclass turns backbone points into
 * mFDCoordDictionary and picks the curve type for a degree of freedom. SAPHingeAutoAssign marks a
 * hinge as automatically assigned.
 */
using CSiAPIv1;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure;
using System.Collections.Generic;

namespace ZenviNia.Structure.SAP
{
	public abstract class SAPNonInteractingHingeControl
	{
		/// <summary>
		/// Values are copied, so later edits to the criteria object do not reach this control.
		/// </summary>
		public void setAcceptanceCriteria(SAPHingeAcceptanceCriteria acceptanceCriteria)
		{
			mImmediateOccupancyPos = acceptanceCriteria.mImmediateOccupancyPos;
			mImmediateOccupancyNeg = acceptanceCriteria.mImmediateOccupancyNeg;
			mLifeSafetyPos = acceptanceCriteria.mLifeSafetyPos;
			mLifeSafetyNeg = acceptanceCriteria.mLifeSafetyNeg;
			mCollapsePreventionPos = acceptanceCriteria.mCollapsePreventionPos;
			mCollapsePreventionNeg = acceptanceCriteria.mCollapsePreventionNeg;
		}
		/// <summary>
		/// Its defaults of ±0.5, ±0.8 and ±1.0 match the base class field defaults.
		/// </summary>
		public class SAPHingeAcceptanceCriteria
		{
			public double mImmediateOccupancyPos = 0.5;
			public double mImmediateOccupancyNeg = -0.5;
			public double mLifeSafetyPos = 0.8;
			public double mLifeSafetyNeg = -0.8;
			public double mCollapsePreventionPos = 1.0;
			public double mCollapsePreventionNeg = -1.0;
		}
		/// <summary>
		/// Read by setDisplacementControl while the deformation control is being constructed.
		/// </summary>
		public bool mIsSymetric = true;
		public double mImmediateOccupancyPos = 0.5;
		public double mImmediateOccupancyNeg = -0.5;
		public double mLifeSafetyPos = 0.8;
		public double mLifeSafetyNeg = -0.8;
		public double mCollapsePreventionPos = 1.0;
		public double mCollapsePreventionNeg = -1.0;
	}
	public class SAPNonInteractingHingeForceControl : SAPNonInteractingHingeControl
	{
		public bool mUserSpecifiedForce;
		public double mPositive = 1, mNegative = 1;
		public bool mLoseCapacityAtMax;
		public SAPNonInteractingHingeForceControl() { }
		/// <summary>
		/// Leaves mPositive and mNegative at 1 and the acceptance limits at their defaults.
		/// </summary>
		public SAPNonInteractingHingeForceControl(bool userSpecifiedForce, bool isSymetric)
		{
			mUserSpecifiedForce = userSpecifiedForce;
			mIsSymetric = isSymetric;
		}
		/// <summary>
		/// Copies every field, including the inherited acceptance limits.
		/// </summary>
		public SAPNonInteractingHingeForceControl(SAPNonInteractingHingeForceControl forceControl)
		{
			mUserSpecifiedForce = forceControl.mUserSpecifiedForce;
			mIsSymetric = forceControl.mIsSymetric;
			mPositive = forceControl.mPositive;
			mNegative = forceControl.mNegative;
			mLoseCapacityAtMax = forceControl.mLoseCapacityAtMax;
			mImmediateOccupancyPos = forceControl.mImmediateOccupancyPos;
			mImmediateOccupancyNeg = forceControl.mImmediateOccupancyNeg;
			mLifeSafetyPos = forceControl.mLifeSafetyPos;
			mLifeSafetyNeg = forceControl.mLifeSafetyNeg;
			mCollapsePreventionPos = forceControl.mCollapsePreventionPos;
			mCollapsePreventionNeg = forceControl.mCollapsePreventionNeg;
		}

		/// <summary>
		/// Uses only its argument: axial and both shears are force hinges, and torsion and the
		/// moments are not. SAPHingeNonInteracting.IsForceHinge applies the same rule.
		/// </summary>
		public bool IsForceHinge(SAPHingeNonInteracting.DOFTYPE dofTYPE)
		{
			switch (dofTYPE)
			{
				case SAPHingeNonInteracting.DOFTYPE.Axial_P:
				case SAPHingeNonInteracting.DOFTYPE.Shear_V2:
				case SAPHingeNonInteracting.DOFTYPE.Shear_V3:
					return true;
				default:
					return false;
			}
		}
	}
	public class SAPNonInteractingHingeDeformationControl : SAPNonInteractingHingeControl
	{
		internal const string csNIHINGELIMITTYPE = "LimitType";
		internal const string csNIHINGERELDEFORMATIONLIMIT1 = "RelDeformationLimit1";
		internal const string csNIHINGERELDEFORMATIONLIMIT2 = "RelDeformationLimit2";
		public enum HYTERESISTYPE { Isotropic, Kinematic, Takeda }
		/// <summary>
		/// The default negative points are the positive ones negated, so with these defaults the
		/// symmetric and non-symmetric settings give the same curve. Z is never read.
		/// </summary>
		public class SAPDisplacementControlParams
		{
			public Point3d mNegE = new Point3d(-0.2, -8, 0);
			public Point3d mNegD = new Point3d(-0.2, -6, 0);
			public Point3d mNegC = new Point3d(-1.25, -6, 0);
			public Point3d mNegB = new Point3d(-1, 0, 0);
			public Point3d mPosA = new Point3d(0, 0, 0);
			public Point3d mPosB = new Point3d(1, 0, 0);
			public Point3d mPosC = new Point3d(1.25, 6, 0);
			public Point3d mPosD = new Point3d(0.2, 6, 0);
			public Point3d mPosE = new Point3d(0.2, 8, 0);
		}
		public class SAPForceDispScaleParams
		{
			public bool mUseYieldForce;
			public bool mUseYieldDisplacement;
			public double mFDPosForSF = 1.0;
			public double mFDPosDisSF = 1.0;
			public double mFDNegForSF = 1.0;
			public double mFDNegDisSF = 1.0;
		}
		public enum FDTYPE { Force_Displacement, Moment_Rot, Stress_Strain, Moment_Curve }

		public bool mTypeIsCurvatureOrStrain;
		public HYTERESISTYPE mHyteresisType;
		public bool mRelativeLength;
		public double mHingeLength = 1.0;
		public bool mCarryCapacityIsExtrapolated;
		public bool mUseYieldForce;
		public bool mUseYieldDisplacement;
		public double mFDPosForSF = 1.0, mFDPosDisSF = 1.0, mFDNegForSF = 1.0, mFDNegDisSF = 1.0;

		public SAPNonInteractingHingeDeformationControl() { }
		/// <summary>
		/// mIsSymetric must be set before setDisplacementControl runs, because that method reads
		/// it. The parameterless constructor leaves mFDCoordDictionary null.
		/// </summary>
		public SAPNonInteractingHingeDeformationControl(SAPDisplacementControlParams points, bool isSymetric)
		{
			mIsSymetric = isSymetric;
			setDisplacementControl(points);
		}
		public void setForceDisplacementSettings(SAPForceDispScaleParams forceDispSettings)
		{
			mUseYieldForce = forceDispSettings.mUseYieldForce;
			mUseYieldDisplacement = forceDispSettings.mUseYieldDisplacement;
			mFDPosForSF = forceDispSettings.mFDPosForSF;
			mFDPosDisSF = forceDispSettings.mFDPosDisSF;
			mFDNegDisSF = forceDispSettings.mFDNegDisSF;
			mFDNegForSF = forceDispSettings.mFDNegForSF;
		}


		/// <summary>
		/// Sorted by key, so iteration runs NEG_A to NEG_E and then POS_B to POS_E, not along the
		/// curve.
		/// </summary>
		internal SortedDictionary<string, Point2d> mFDCoordDictionary;
		/// <summary>
		/// With mIsSymetric false the negative points are read from the given NEG points; when true
		/// they are built by negating the positive points. A and B always sit on zero force.
		/// </summary>
		private void setDisplacementControl(SAPDisplacementControlParams points)
		{
			// Symmetric example: POS_C (1.25, 6) gives NEG_C (-1.25, -6). The Y of both B points
			// is forced to 0 whatever the input.
			mFDCoordDictionary = new SortedDictionary<string, Point2d>
			{
				{"NEG_E", !mIsSymetric ? new Point2d(points.mNegE.X, points.mNegE.Y) : new Point2d(points.mPosE.X * -1, points.mPosE.Y * -1) },
				{"NEG_D", !mIsSymetric ? new Point2d(points.mNegD.X, points.mNegD.Y) : new Point2d(points.mPosD.X * -1, points.mPosD.Y * -1) },
				{"NEG_C", !mIsSymetric ? new Point2d(points.mNegC.X, points.mNegC.Y) : new Point2d(points.mPosC.X * -1, points.mPosC.Y * -1) },
				{"NEG_B", !mIsSymetric ? new Point2d(points.mNegB.X, 0.0) : new Point2d(points.mPosB.X * -1, 0.0) },
				{"NEG_A", new Point2d(0.0,0.0) },
				{"POS_B", new Point2d(points.mPosB.X, 0.0) },
				{"POS_C", new Point2d(points.mPosC.X, points.mPosC.Y) },
				{"POS_D", new Point2d(points.mPosD.X, points.mPosD.Y) },
				{"POS_E", new Point2d(points.mPosE.X, points.mPosE.Y) },
			};
		}

		/// <summary>
		/// Axial and shear map to force types and all other DOFs, including torsion, map to moment
		/// types. For example Shear_V2 with the flag set gives Stress_Strain, and Torsion without
		/// it gives Moment_Rot.
		/// </summary>
		internal FDTYPE getFDType(SAPHingeNonInteracting.DOFTYPE dOFType)
		{
			switch (dOFType)
			{
				case SAPHingeNonInteracting.DOFTYPE.Axial_P:
				case SAPHingeNonInteracting.DOFTYPE.Shear_V2:
				case SAPHingeNonInteracting.DOFTYPE.Shear_V3:
					if (mTypeIsCurvatureOrStrain)
						return FDTYPE.Stress_Strain;
					return FDTYPE.Force_Displacement;
				default:
					if (mTypeIsCurvatureOrStrain)
						return FDTYPE.Moment_Curve;
					return FDTYPE.Moment_Rot;
			}
		}
	}
	public class SAPHingeAutoAssign : SAPHinge
	{
		public SAPHingeAutoAssign(int id, string name) : base(id, name) {
			// Overrides the base default of User_Defined.
			mAssignType = SAPHinge.ASSIGNTYPE.Auto;
		}
	}
}
