/*
 * Defines point and distributed structural loads that can be written into a CSi model through
 * cSapModel, exported as IFC loads, or printed as text lines. The node loads find their joint and
 * load pattern through Model.mData, using mAppliedTo and _CaseId. They then send six-value arrays
 * to PointObj, scaled by the converters passed to create. create returns false, without touching
 * the model, when the joint entry is null. The distributed-load base turns an axis reference, a
 * projection flag and a DIRECTION into the direction code, coordinate system name and type used
 * when distributed loads are applied.
 */
using System;
using System.Collections.Generic;
using CSiAPIv1;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.Structure.StructLoads
{
	#region Variations
	public class StructLoadNode : StructLoad, IStructPointLoad, IStructLoadDirected
	{
		int mAxisID;
		Vector3d mLoad, mMoment;
		/// <summary>
		/// create reads this flag to choose the coordinate system name "GLOBAL" or "LOCAL".
		/// </summary>
		public bool mGlobal = true;
		/// <summary>
		/// An invalid vector becomes zero, and any component below 1e-6 in magnitude is set to 0.
		/// For example, a load of (4e-7, 5, -2e-7) is stored as (0, 5, 0). The base load value is
		/// 0.0.
		/// </summary>
		public StructLoadNode(int node, int caseID, int axisID, Vector3d load, Vector3d moment) : base(node, caseID, 0.0) { double TOL = 0.000001; mLoad = load.IsValid ? new Vector3d(Math.Abs(load.X) < TOL ? 0 : load.X, Math.Abs(load.Y) < TOL ? 0 : load.Y, Math.Abs(load.Z) < TOL ? 0 : load.Z) : Vector3d.Zero; mMoment = moment.IsValid ? new Vector3d(Math.Abs(moment.X) < TOL ? 0 : moment.X, Math.Abs(moment.Y) < TOL ? 0 : moment.Y, Math.Abs(moment.Z) < TOL ? 0 : moment.Z) : Vector3d.Zero; mAxisID = axisID; }
		/// <summary>
		/// Takes the case before the node and always uses axis 0.
		/// </summary>
		internal StructLoadNode(int caseID, int node, Vector3d load, Vector3d moment) : this(node, caseID, 0, load, moment) { }
		public override string ToString()
		{
			// Model.mData.mJoints is indexed by mAppliedTo, and a null entry gives an empty name. The
			// load case lookup has no such null check.
			StructNode node = Model.mData.mJoints[mAppliedTo];
			string nodeName = node != null ? node.mName : "";
			return "StructLoadNode\t" + nodeName.Replace(valleBex.Delimiter, "") + valleBex.iku + Model.mData.mLoadPatterns[_CaseId].mName.Replace(valleBex.Delimiter, "") + valleBex.iku + mLoad.X.ToString(valleBex.niDOT) + valleBex.iku + mLoad.Y.ToString(valleBex.niDOT) + valleBex.iku + mLoad.Z.ToString(valleBex.niDOT) + valleBex.iku + mMoment.X.ToString(valleBex.niDOT) + valleBex.iku + mMoment.Y.ToString(valleBex.niDOT) + valleBex.iku + mMoment.Z.ToString(valleBex.niDOT);
		}
		internal override bool create(cSapModel m, double massConverter, double forceConverter)
		{
			StructNode sn = Model.mData.mJoints[mAppliedTo];
			if (sn == null)
				return false;
			// Forces are multiplied by forceConverter, and moments by forceConverter times
			// massConverter. For example, with forceConverter 1000 and massConverter 0.001, a
			// force X of 3 becomes 3000 and a moment X of 2 stays 2.
			double[] values = new double[6] { (mLoad.IsValid ? mLoad : Vector3d.Zero).X * forceConverter, (mLoad.IsValid ? mLoad : Vector3d.Zero).Y * forceConverter, (mLoad.IsValid ? mLoad : Vector3d.Zero).Z * forceConverter,
												(mMoment.IsValid ? mMoment : Vector3d.Zero).X * forceConverter * massConverter, (mMoment.IsValid ? mMoment : Vector3d.Zero).Y * forceConverter * massConverter, (mMoment.IsValid ? mMoment : Vector3d.Zero).Z * forceConverter * massConverter};
			string loadCase = Model.mData.mLoadPatterns[_CaseId].mName;
			string cs = mGlobal ? "GLOBAL" : "LOCAL";
			// Passing false as the replace argument means repeated calls for the same joint and
			// pattern add to earlier loads instead of overwriting them.
			m.PointObj.SetLoadForce(sn.mName, loadCase, ref values, false, cs, eItemType.Objects);

			return true;
		}
		internal override void Ifc(ZenviNia.Ifc.IfcStructuralAnalysisModel sm, IfcStructuralLoadCase loadcase)
		{
			// Uses the stored vectors without the converters. For case 4 and a load named N1, the
			// name is "Load: 4-N1".
			IfcStructuralLoadSingleForce structload = new IfcStructuralLoadSingleForce(sm.mDatabase) { Name = "Load: " + _CaseId.ToString() + "-" + mName, Force = mLoad, Moment = mMoment };
			loadcase.AddLoad(mName, parents(), structload, true, false, new List<int>());
		}
		protected StructLoadNode(int node, int caseID) : base(node, caseID, 0.0) { }
		internal static StructLoadNode Parse(string str, StructureModel.ScaleFactors scale)
		{
			// Splits the text with getFields and hands the fields to the list overload.
			return Parse(getFields(str), scale);
		}
		internal static StructLoadNode Parse(List<string> lstr, StructureModel.ScaleFactors scale)
		{
			return null;
		}
	}
	public class StructLoadNodeDisp : StructLoad
	{
		Vector3d mDisplacement, mRotation;

		/// <summary>
		/// An invalid vector is skipped, so that field keeps its default zero vector.
		/// </summary>
		public StructLoadNodeDisp(int node, int caseID, Vector3d disp, Vector3d rotation) : base(node, caseID, 0.0) { if (disp.IsValid) mDisplacement = disp; if (rotation.IsValid) mRotation = rotation; }
		internal override bool create(cSapModel m, double massConverter, double forceConverter)
		{
			StructNode sn = Model.mData.mJoints[mAppliedTo];
			if (sn == null)
				return false;
			string loadCase = Model.mData.mLoadPatterns[_CaseId].mName;
			// Only the translations are multiplied by massConverter. The rotations pass through
			// unscaled, and the coordinate system is always GLOBAL.
			double[] values = new double[6] { mDisplacement.X * massConverter, mDisplacement.Y * massConverter, mDisplacement.Z * massConverter, mRotation.X, mRotation.Y, mRotation.Z };
			m.PointObj.SetLoadDispl(sn.mName, loadCase, ref values, false, "GLOBAL", eItemType.Objects);
			return true;
		}
		internal override void Ifc(ZenviNia.Ifc.IfcStructuralAnalysisModel sm, IfcStructuralLoadCase loadcase)
		{
			IfcStructuralLoadSingleDisplacement structload = new IfcStructuralLoadSingleDisplacement(sm.mDatabase) { Name = "Displacement: " + _CaseId.ToString() + "-" + mName, Displacement = mDisplacement, RotationalDisplacement = mRotation };
			loadcase.AddLoad(mName, parents(), structload, true, false, new List<int>());
		}
		public override string ToString()
		{
			StructNode node = Model.mData.mJoints[mAppliedTo];
			string nodeName = node != null ? node.mName : "";
			// Has the same field layout as the node load line but uses the valleBex.ikj separator.
			return "StructLoadNodeDisp\t" + nodeName.Replace(valleBex.Delimiter, "") + valleBex.ikj + Model.mData.mLoadPatterns[_CaseId].mName.Replace(valleBex.Delimiter, "") + valleBex.ikj + mDisplacement.X.ToString(valleBex.niDOT) + valleBex.ikj + mDisplacement.Y.ToString(valleBex.niDOT) + valleBex.ikj + mDisplacement.Z.ToString(valleBex.niDOT) + valleBex.ikj + mRotation.X.ToString(valleBex.niDOT) + valleBex.ikj + mRotation.Y.ToString(valleBex.niDOT) + valleBex.ikj + mRotation.Z.ToString(valleBex.niDOT);
		}
	}
	#endregion

	#region BaseClasses
	public abstract class StructLoadDist : StructLoad, IStructLoadDirected, IStructDistributedLoad
	{
		public AxisReference mAxisRef;
		int mAxis;
		public DIRECTION mDir;
		public bool mProjected = false;
		/// <summary>
		/// Calls the static overload with this load's own reference, projection flag and direction.
		/// </summary>
		protected void IdentifyDirection(out int dir, out string csys, out int type)
		{
			IdentifyDirection(mAxisRef, mProjected, mDir, out dir, out csys, out type);
		}
		/// <summary>
		/// XX, YY and ZZ give type 2, and every other direction gives type 1. LOCAL gives csys
		/// "LOCAL" and dir 1 to 3. Every other reference, including AXIS and ELEMENT, gives
		/// "GLOBAL" with dir 4 to 6, or 7 to 9 when projected. For example, GLOBAL, projected and Z
		/// give dir 9, "GLOBAL" and type 1.
		/// </summary>
		internal static void IdentifyDirection(AxisReference reference, bool projected, DIRECTION direction, out int dir, out string csys, out int type)
		{
			dir = 1; type = 1;
			if (direction == DIRECTION.XX || direction == DIRECTION.YY || direction == DIRECTION.ZZ)
				type = 2;
			dir = 1;
			csys = "GLOBAL";
			if (reference == AxisReference.LOCAL)
			{
				csys = "LOCAL";
				// The default branch covers Z, ZZ and any other direction value, giving 3.
				switch (direction)
				{
					case (DIRECTION.X):
					case (DIRECTION.XX):
						dir = 1; break;
					case (DIRECTION.Y):
					case (DIRECTION.YY):
						dir = 2; break;
					default:
						dir = 3; break;
				}
			}
			else
			{
				if (!projected)
				{
					if (direction == DIRECTION.X || direction == DIRECTION.XX)
						dir = 4;
					else if (direction == DIRECTION.Y || direction == DIRECTION.YY)
						dir = 5;
					else
						dir = 6;
				}
				else
				{
					switch (direction)
					{
						case (DIRECTION.X):
						case (DIRECTION.XX):
							dir = 7; break;
						case (DIRECTION.Y):
						case (DIRECTION.YY):
							dir = 8; break;
						default:
							dir = 9; break;
					}
				}
			}
		}

		public StructLoadDist() { }
		/// <summary>
		/// Copies the axis and direction fields here, after the base copy constructor has run.
		/// </summary>
		protected StructLoadDist(StructLoadDist ld) : base(ld) { mAxis = ld.mAxis; mDir = ld.mDir; mAxisRef = ld.mAxisRef; mProjected = ld.mProjected; }
		/// <summary>
		/// The sign of axis picks the reference: a negative value gives LOCAL, a positive value
		/// gives AXIS (for example, 3), and 0 gives GLOBAL.
		/// </summary>
		protected StructLoadDist(int frameId, int caseID, int axis, bool projected, DIRECTION dir, double load) : this(frameId, caseID, projected, dir, load)
		{
			mAxis = axis;
			if (axis < 0) mAxisRef = AxisReference.LOCAL;
			else if (axis > 0) mAxisRef = AxisReference.AXIS;
			else mAxisRef = AxisReference.GLOBAL;
		}

		protected StructLoadDist(int frameId, int caseID, AxisReference axisref, bool projected, DIRECTION dir, double load) : this(frameId, caseID, projected, dir, load) { mAxisRef = axisref; }
		/// <summary>
		/// The private chain target, which sets the direction and projection flag and passes the
		/// load value to the base.
		/// </summary>
		StructLoadDist(int frameId, int caseID, bool projected, DIRECTION dir, double load) : base(frameId, caseID, load) { mDir = dir; mProjected = projected; }

		/// <summary>
		/// Appends the direction, then one of two fixed texts chosen by mProjected.
		/// </summary>
		public override string ToString() { return base.ToString() + valleBex.iko + mDir.ToString() + (mProjected ? "\texcluding shell self weight" : "\tintegrated shell self weight"); }
		public Structure.StructAxis StructAxis()
		{
			// Only LOCAL looks up Model.mData.mAxes by mAxis. Every other reference gets a new
			// global axis on WorldXY with ID 0 on each call.
			if (mAxisRef == AxisReference.LOCAL)
				return Model.mData.mAxes[mAxis];
			return new StructAxis(0, "GLOBAL", STRUCTAXISTYPE.CART, Plane.WorldXY);
		}

		internal static AxisReference identifyAxisRef(string str, ref int axis)
		{
			// The keywords are matched case-insensitively, so "local" also returns LOCAL and
			// leaves axis unchanged.
			if (string.Compare(str, "GLOBAL", true) == 0)
				return AxisReference.GLOBAL;
			if (string.Compare(str, "LOCAL", true) == 0)
				return AxisReference.LOCAL;
			if (string.Compare(str, "ELEMENT", true) == 0)
				return AxisReference.ELEMENT;
			// "7" gives AXIS with axis set to 7. Text that is neither a keyword nor a number gives
			// GLOBAL, and TryParse resets axis to 0.
			if (Int32.TryParse(str, out axis))
				return AxisReference.AXIS;
			return AxisReference.GLOBAL;
		}
	}
	#endregion
}
