/*
 * Fills named editable tables on the model with rows built from in-memory hinge, layout line,
 * lane, load pattern and vehicle objects. Each class binds to one table through its constructor.
 * Its push methods call AddRecord once per row and then assign string cells by column key. Lists
 * fan out through a private per-item push, and several tables expand one item into many rows:
 * three limit states per hinge, one row per vehicle load, per lane segment or per moving-load
 * vehicle. Numbers become strings through ToString, some with a valleBex format and some with
 * none, and only some push methods call EnsureRead(true) before adding records.
 */
using System;
using System.Collections.Generic;
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.SAP.LibrarySection;
using welreLix;

namespace ZenviNia.Structure.CSIBridge
{
	class CSBridgeDeformationControlsNonInteracting : EditableTable
	{
		public CSBridgeDeformationControlsNonInteracting(cSapModel oModel) : base(oModel, "NonInteractingHingeDeformationControls")
		{
		}
		/// <summary>
		/// Writes three rows for one hinge, one per limit state. ap comes from an as-cast, so a
		/// control of any other type gives null and the first read of ap throws
		/// NullReferenceException.
		/// </summary>
		public void push(SAPHingeNonInteracting o, EditableTable.Direction options)
		{
			EnsureRead(true);
			SAPNonInteractingHingeDeformationControl ap = o.mHingeControl as SAPNonInteractingHingeDeformationControl;

			// The order of these labels must match the switch cases below, because index i picks
			// both the label and the pair of limits.
			string[] limits1 = new string[] { "ImmediateOccupancy", "LifeSafety", "CollapsePrevention" };
			for (int i = 0; i < 3; i++)
			{
				double limitPos = 0, limitNeg = 0;
				switch (i)
				{
					case 0:
						limitPos = ap.mImmediateOccupancyPos;
						// For a symmetric control the negative limit mirrors the positive one and
						// the stored negative value is ignored: a positive limit of 0.005 writes
						// -0.005.
						limitNeg = ap.mIsSymetric ? (limitPos * -1) : ap.mImmediateOccupancyNeg;
						break;
					case 1:
						limitPos = ap.mLifeSafetyPos;
						limitNeg = ap.mIsSymetric ? (limitPos * -1) : ap.mLifeSafetyNeg;
						break;
					case 2:
						limitPos = ap.mCollapsePreventionPos;
						limitNeg = ap.mIsSymetric ? (limitPos * -1) : ap.mCollapsePreventionNeg;
						break;
				}
				SAPLibrarySectionProp dRow = AddRecord();
				dRow[SAPHinge.csHINGEPROPERTYNAME] = o.Name;
				dRow[SAPNonInteractingHingeDeformationControl.csNIHINGELIMITTYPE] = limits1[i];
				// These limits are formatted with valleBex.ni, while the load and vehicle tables
				// use valleBex.niDOT. The number format is chosen per table.
				dRow[SAPNonInteractingHingeDeformationControl.csNIHINGERELDEFORMATIONLIMIT1] = limitPos.ToString(valleBex.ni);
				dRow[SAPNonInteractingHingeDeformationControl.csNIHINGERELDEFORMATIONLIMIT2] = limitNeg.ToString(valleBex.ni);
			}
		}
	}
	class CSBridgeDeformationControlsAxial : EditableTable
	{
		public CSBridgeDeformationControlsAxial(cSapModel oModel) : base(oModel, "AxialHingeDeformationControls")
		{
			FieldKeys = new string[] { "", "", "", "", "", "", "", "", "", "", "" };
		}
	}
	class CSBridgeDeformationControlsMoment : EditableTable
	{
		public CSBridgeDeformationControlsMoment(cSapModel oModel) : base(oModel, "MomentHingeDeformationControls")
		{
		}
	}
	class CSBridgePoints : EditableTable
	{
		public CSBridgePoints(cSapModel oModel) : base(oModel, "SelPoints")
		{
		}
		/// <summary>
		/// Writes one point row per layout line. Its coordinates come only from mFirstPoint, and
		/// the object type cell is fixed text.
		/// </summary>
		public void push(BridgeLayoutLine o)
		{
			EnsureRead(true);
			SAPLibrarySectionProp dRow = AddRecord();
			dRow[SAPPoint.csLABEL] = o.Name;
			dRow[SAPPoint.csBRIDGEOBJECTTYPE] = "Point Object";
			// ToString with no format argument follows the current culture, unlike the cells
			// written with valleBex.
			dRow[SAPPoint.csXORDINATE] = o.mFirstPoint.X.ToString();
			dRow[SAPPoint.csY] = o.mFirstPoint.Y.ToString();
			dRow[SAPPoint.csZ] = o.mFirstPoint.Z.ToString();
		}
	}
	class CSBridgeEntries : EditableTable
	{
		public CSBridgeEntries(cSapModel oModel) : base(oModel, "")
		{
		}
		public void push(List<BridgeTableEntry> lst)
		{
			EnsureRead(true);
			foreach (BridgeTableEntry o in lst)
			{
				SAPLibrarySectionProp dRow = AddRecord();
				dRow[""] = o.Label;
				dRow[""] = o.Reference;
				dRow[""] = o.Value.ToString();
				// An OptionalValue of zero or below writes no number into this cell.
				dRow[""] = o.OptionalValue > 0 ? o.OptionalValue.ToString() : "";
				dRow[""] = o.Description;
			}
		}
	}
	class CSBridgeMovingLoadPatterns : EditableTable
	{
		public CSBridgeMovingLoadPatterns(cSapModel oModel) : base(oModel, "")
		{
		}
		public void push(List<SAPLoadPatternMoving> lst)
		{
			// No EnsureRead() call comes before these rows, unlike the collections that start with
			// EnsureRead(true).
			foreach (SAPLoadPatternMoving o in lst)
				push(o);
		}
		/// <summary>
		/// Adds one row per pattern. Only the name comes from the pattern, and the other cells get
		/// fixed text.
		/// </summary>
		private void push(SAPLoadPatternMoving o)
		{
			SAPLibrarySectionProp dRow = AddRecord();
			dRow[""] = o.Name;
			dRow[""] = "";
			dRow[""] = "";
			dRow[""] = "";
		}
	}
	class CSBridgeBridgeMotionTrains : EditableTable
	{
		public CSBridgeBridgeMotionTrains(cSapModel oModel) : base(oModel, "BridgeMotionTrains")
		{
		}
		public void push(List<SAPLoadPatternMoving> lst)
		{
			foreach (SAPLoadPatternMoving o in lst)
				push(o);
		}
		/// <summary>
		/// One row per pattern with a fixed train type, and both direction factors formatted with
		/// valleBex.niDOT.
		/// </summary>
		private void push(SAPLoadPatternMoving o)
		{
			SAPLibrarySectionProp dRow = AddRecord();
			dRow[SAPLoad.csLOADPATTERN] = o.Name;
			dRow[SAPLoad.csTRAINTYPE] = SAPLoadPatternMoving.csNORMALLOADVEHICLE;
			dRow[SAPLoad.csLONGITUDINALLOADDIRIECTIONFACTOR] = o.LongitudinalFactor.ToString(valleBex.niDOT);
			dRow[SAPLoad.csTRANSVERSELOADDIRIECTIONFACTOR] = o.TransverseFactor.ToString(valleBex.niDOT);
		}
	}
	class CSBridgeMovingLoadAssignments : EditableTable
	{
		public CSBridgeMovingLoadAssignments(cSapModel oModel) : base(oModel, "")
		{
		}
		public void push(List<SAPLoadPatternMoving> lst)
		{
			foreach (SAPLoadPatternMoving o in lst)
				push(o);
		}
		/// <summary>
		/// Expands a pattern into one row per entry in mloadData. An empty list writes no rows, and
		/// three entries give three rows that each repeat the pattern name.
		/// </summary>
		private void push(SAPLoadPatternMoving o)
		{
			foreach (SAPLoadPatternMoving.MovingLoadVehicleData vd in o.mloadData)
			{
				SAPLibrarySectionProp dRow = AddRecord();
				dRow[""] = o.Name;
				dRow[""] = vd.mvehicle.Name;
				dRow[""] = vd.mlane.Name;
				dRow[""] = vd.mstartTime.ToString(valleBex.niDOT);
				dRow[""] = vd.mstartDistance.ToString(valleBex.niDOT);
				dRow[""] = vd.mforwardDirection ? "" : "";
				dRow[""] = vd.mspeed.ToString(valleBex.niDOT);
				dRow[""] = "";
				dRow[""] = vd.Duration.ToString(valleBex.niDOT);
				dRow[""] = vd.mLongitSF.ToString(valleBex.niDOT);
				dRow[""] = vd.mTransvSF.ToString(valleBex.niDOT);
				dRow[""] = vd.mCentrifSF.ToString(valleBex.niDOT);
			}
		}
	}
	class CSBridgeVehicles : EditableTable
	{
		public CSBridgeVehicles(cSapModel oModel) : base(oModel, "")
		{
		}
		public void push(List<SAPVehicle> lst)
		{
			foreach (SAPVehicle o in lst)
				push(o);
		}
		private void push(SAPVehicle o)
		{
			SAPLibrarySectionProp dRow = AddRecord();
			dRow[""] = o.Name;
			// The load count written here equals the number of rows CSBridgeVehicleLoads adds for
			// the same vehicle, since both walk o.Loads.
			dRow[""] = o.Loads.Count.ToString();
			dRow[""] = o.StayInLane ? "" : "";
		}
	}
	class CSBridgeVehicleLoads : EditableTable
	{
		public CSBridgeVehicleLoads(cSapModel oModel) : base(oModel, "")
		{
		}
		public void push(List<SAPVehicle> lst)
		{
			foreach (SAPVehicle o in lst)
				push(o);
		}
		private void push(SAPVehicle o)
		{
			// One row per load, and which cells are filled depends on VehicleLoadType. A type
			// matching none of the four branches still gets a row holding only the vehicle name.
			foreach (SAPVehicleLoad load in o.Loads)
			{
				SAPLibrarySectionProp dRow = AddRecord();
				dRow[""] = o.Name;
				if (load.VehicleLoadType == SAPVehicleLoad.LoadType.FixedLength)
				{
					dRow[""] = "";
					dRow[""] = load.MinDistance.ToString(valleBex.niDOT);
					// A value equal to double.MinValue is skipped and leaves its cell unwritten.
					// Any larger value, including zero, is written.
					if (load.LoadUniform > double.MinValue)
						dRow[""] = load.LoadUniform.ToString(valleBex.niDOT);
					if (load.LoadAxle > double.MinValue)
						dRow[""] = load.LoadAxle.ToString(valleBex.niDOT);
				}
				else if (load.VehicleLoadType == SAPVehicleLoad.LoadType.Leading)
				{
					dRow[""] = "";
					if (load.LoadUniform > double.MinValue)
						dRow[""] = load.LoadUniform.ToString(valleBex.niDOT);
					if (load.LoadAxle > double.MinValue)
						dRow[""] = load.LoadAxle.ToString(valleBex.niDOT);
				}
				else if (load.VehicleLoadType == SAPVehicleLoad.LoadType.Trailing)
				{
					dRow[""] = "";
					// This branch writes LoadUniform without the double.MinValue check the other
					// branches apply.
					dRow[""] = load.LoadUniform.ToString(valleBex.niDOT);
				}
				else if (load.VehicleLoadType == SAPVehicleLoad.LoadType.VariableLength)
				{
					dRow[""] = "";
					dRow[""] = load.MinDistance.ToString(valleBex.niDOT);
					dRow[""] = load.MaxDistance.ToString(valleBex.niDOT);
					dRow[""] = load.LoadUniform.ToString(valleBex.niDOT);
					if (load.LoadAxle > double.MinValue)
						dRow[""] = load.LoadAxle.ToString(valleBex.niDOT);
				}
			}
		}
	}
	class CSBridgeGirderLanes : EditableTable
	{
		public CSBridgeGirderLanes(cSapModel oModel) : base(oModel, "FixedLanes")
		{
		}
		/// <summary>
		/// dimFactor scales only the two grid locations on the first row, while distances and lane
		/// locations are written unscaled. For example, StartLocalX 12.5 with dimFactor 1000 writes
		/// 12500.
		/// </summary>
		public void push(BridgeFixedLane o, double dimFactor)
		{
			EnsureRead(true);
			bool getInitial = true;
			foreach (BridgeLaneData laneData in o.mLaneData)
			{
				push(o, laneData, dimFactor, getInitial);
				// Cleared after the first segment, so later segments of the same lane skip the
				// lane-level cells.
				getInitial = false;
			}
		}
		/// <summary>
		/// getInitial is true only for the first element of o.mLaneData. When mLaneData is empty, no row is
		/// written for the lane.
		/// </summary>
		private void push(BridgeFixedLane bl, BridgeLaneData o, double dimFactor, bool getInitial)
		{
			SAPLibrarySectionProp dRow = AddRecord();
			dRow[BridgeLayoutLine.csLABEL] = bl.Name;
			dRow[BridgeLaneData.csLANENAME] = o.mLaneName;
			dRow[BridgeLaneData.csMOTIONLOADSET] = o.mMotionLoadSet.Name;
			dRow[BridgeLaneData.csDISTANCE1] = o.StartDist.ToString();
			if (getInitial)
				dRow[BridgeLaneData.csDIVISION1] = "Straight Longitudinal";
			dRow[BridgeLaneData.csLONGITUDINALLOCATION] = o.LongLocation.ToString();
			dRow[BridgeLaneData.csTRANSVERSELOCATION] = o.TransLocation.ToString();
			dRow[BridgeLaneData.csDISTANCE2] = o.EndDist.ToString();
			dRow[BridgeLaneData.csDIVISION2] = "Straight Longitudinal";
			if (getInitial)
			{
				dRow[BridgeFixedLane.csGRIDXLOCATION] = (bl.StartLocalX * dimFactor).ToString();
				dRow[BridgeFixedLane.csGRIDYLOCATION] = (bl.EndLocalX * dimFactor).ToString();
				// NaN selects the calculated value ("Yes") and leaves the width cell unwritten.
				// Any other width, including 0, writes "No" together with that width.
				if(double.IsNaN(bl.StartUlsBearingWidth))
					dRow[BridgeFixedLane.csUSECALCULATEDSTART] = "Yes";
				else
				{
					dRow[BridgeFixedLane.csUSECALCULATEDSTART] = "No";
					dRow[BridgeFixedLane.csBEARINGFRONTDISTULS] = bl.StartUlsBearingWidth.ToString();
				}
				if (double.IsNaN(bl.EndUlsBearingWidth))
					dRow[BridgeFixedLane.csUSECALCULATEDEND] = "Yes";
				else
				{
					dRow[BridgeFixedLane.csUSECALCULATEDEND] = "No";
					dRow[""] = bl.EndUlsBearingWidth.ToString();
				}
				// The temperature flags use the csYESFF and csNOFF constants, not the literal
				// Yes/No written for the bearing flags above.
				dRow[BridgeLaneData.csSTARTTEMPPROFBOOL] = bl.UseStartTempGradient ? BridgeFixedLane.csYESFF : BridgeFixedLane.csNOFF;
				dRow[BridgeLaneData.csENDTEMPPROFBOOL] = bl.UseEndTempGradient ? BridgeFixedLane.csYESFF : BridgeFixedLane.csNOFF;
				dRow[""] = bl.TempGradientName;
			}
		}
	}
}
