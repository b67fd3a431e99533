/*
 * Describes a tendon between two joints and writes it to the analysis program. bakeToSAP creates
 * missing end joints, adds the tendon and applies its optional settings. It then sends the layout
 * points through SetTendonData, first building a straight two-point layout when none are given.
 * SAPTendonLayoutPoint pairs a point with a layout type whose program code comes from
 * TENDONPOINTVALUE, and SAPTendonAtts carries the tendon settings as element attributes.
 */
using CSiAPIv1;
using Grasshopper.Kernel.Parameters.Hints;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Structure.StructLists;
using Rhino.Geometry;
using ZenviNia.Structure;
using RhinoMatrix = Rhino.Geometry.Transform;

namespace ZenviNia.Structure.SAP
{
	public class SAPTendon : SAPFrame
	{
		/// <summary>
		/// Discretization length, sent only when greater than zero.
		/// </summary>
		public double mDiscretization;
		public List<SAPTendonLayoutPoint> mLayoutPoints = new List<SAPTendonLayoutPoint>();
		public string mGroupLoadedByTendon = "";
		public SAPTendon() : base() { }
		internal SAPTendon(int nodeA, int nodeB, int elemID, int groupID) : base(nodeA, nodeB, elemID, groupID) { }
		
		internal override bool bakeToSAP(cSapModel itsModel, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			// factor scales lengths, including the layout point coordinates in createTendon.
			double scaleForNz = options.factor;
			double scaleForOtherUnits = options.factorLoads;
			string name = Name;
			StructPropSec frmProp = Model.mData.mSections[propID];
			// Fallback property name used when no section is found for propID.
			string sapFrmName = "Unnamed_" + propID.ToString();
			if (frmProp != null)//should be always true as all elements should be given a property.  Just in case.
				sapFrmName = frmProp.Name;
			SAPNode point1 = Model.mData.mJoints[mNodes[0]];
			SAPNode point2 = Model.mData.mJoints[mNodes[1]];
			bool DOF = true;
			//if a joint doesn't already exist there, create it.
			if (itsModel.PointObj.GetSpecialPoint(point1.Name, ref DOF) != 0)
				point1.addToModel(itsModel, null, null, scaleForNz, scaleForOtherUnits);
			if (itsModel.PointObj.GetSpecialPoint(point2.Name, ref DOF) != 0)
				point2.addToModel(itsModel, null, null, scaleForNz, scaleForOtherUnits);
			
			itsModel.TendonObj.AddByPoint(point1.Name, point2.Name, ref mName, sapFrmName, name);
			// The program may give another name than the one asked for, so the calls below use the given one.
			name = Name;
			// Local axes, GUID, discretization and loaded group are each sent only when they
			// differ from their defaults.
			if(RotationAngleInternal != 0)
				itsModel.TendonObj.SetLocalAxes(name, RotationAngleInternal, StructObj.mItemTypeObjects);
			if (Guid != System.Guid.Empty)
				itsModel.TendonObj.SetGUID(name, Guid.ToString());
			if (mDiscretization > 0)
				itsModel.TendonObj.SetDiscretization(name, mDiscretization, eItemType.Objects);
			if (!string.IsNullOrEmpty(mGroupLoadedByTendon))
				itsModel.TendonObj.SetLoadedGroup(name, mGroupLoadedByTendon, StructObj.mItemTypeObjects);
			// Without layout points, a straight layout from the first node to the second is built
			// before the data is sent.
			if (mLayoutPoints == null || mLayoutPoints.Count < 1)
				calculateLinear(point1, point2);
			createTendon(itsModel, scaleForNz, scaleForOtherUnits);
			return true;
		}
		/// <summary>
		/// Fills one entry per valid layout point with its X, Y and Z scaled by scale0 and the
		/// program's type code, then sends all entries under the tendon's name.
		/// </summary>
		private bool createTendon(CSiAPIv1.cSapModel itsModel, double scale0, double scale1)
		{
			int l = mLayoutPoints.Count;
			int[] PointType = new int[l];
			double[] posX = new double[l];
			double[] posY = new double[l];
			double[] xGlobal = new double[l];
			for (int i = 0; i < mLayoutPoints.Count; i++)
			{
				SAPTendonLayoutPoint p = mLayoutPoints[i];
				if (p.mPoint.IsValid)
				{
					posX[i] = p.mPoint.X * scale0;
					posY[i] = p.mPoint.Y * scale0;
					xGlobal[i] = p.mPoint.Z * scale0;
					PointType[i] = SAPTendonLayoutPoint.TENDONPOINTVALUE[(int)p.mPointType];
				}
			}
			itsModel.TendonObj.SetTendonData(Name, mLayoutPoints.Count, ref PointType, ref posX, ref posY, ref xGlobal, String.Empty);
			return true;
		}
		/// <summary>
		/// Replaces the layout with two points: the first node as the tendon start and the second
		/// as the end of a linear segment.
		/// </summary>
		private void calculateLinear(SAPNode a, SAPNode b)
		{
			List<SAPTendonLayoutPoint> result = new List<SAPTendonLayoutPoint>();
			result.Add(new SAPTendonLayoutPoint(a.Point, SAPTendonLayoutPoint.TENDONPOINTTYPE.TENDON_START));
			result.Add(new SAPTendonLayoutPoint(b.Point, SAPTendonLayoutPoint.TENDONPOINTTYPE.LINEAR_SEGMENT_PRIOR));
			mLayoutPoints = result;
		}
	}
	public class SAPTendonAtts : StructElem.StructCurveElemAtts
	{
		public double mDiscretization;
		public string mGroupLoadedByTendon = "";
		public SAPTendonAtts() : base() { }
		public SAPTendonAtts(string name, double compLimit, double tensionLimit, string groupLoadedByTendon, double discretization, System.Drawing.Color col, int loNode, int loElem, double tol)
			: base(loElem, name, col, false, loNode, tol)
		{
			mDiscretization=discretization;
			mGroupLoadedByTendon = groupLoadedByTendon;
		}
		/// <summary>
		/// Copies the base attributes, then the discretization and loaded group.
		/// </summary>
		public SAPTendonAtts(SAPTendonAtts atts) : base(atts)
		{
			mDiscretization = atts.mDiscretization;
			mGroupLoadedByTendon = atts.mGroupLoadedByTendon;
		}
	}
	public class SAPTendonLayoutPoint
	{
		public enum TENDONPOINTTYPE { TENDON_START, LINEAR_SEGMENT_PRIOR, END_OF_PARABOLA, INTERMEDIATE_OF_PARABOLA, END_OF_CIRCLE, INTERMEDIATE_OF_CIRCLE };
		/// <summary>
		/// Index i is the program code for TENDONPOINTTYPE member i, so END_OF_PARABOLA, ordinal 2,
		/// maps to 6; the table must keep the enum's order and length.
		/// </summary>
		public static int[] TENDONPOINTVALUE = { 1, 2, 6, 7, 8, 9 };
		public TENDONPOINTTYPE mPointType;
		/// <summary>
		/// Starts unset, which createTendon treats as not valid.
		/// </summary>
		public Rhino.Geometry.Point3d mPoint = Rhino.Geometry.Point3d.Unset;
		public SAPTendonLayoutPoint() { }
		public SAPTendonLayoutPoint(Rhino.Geometry.Point3d point, TENDONPOINTTYPE pointType)
		{
			mPoint = point;
			mPointType = pointType;
		}
	}
}
