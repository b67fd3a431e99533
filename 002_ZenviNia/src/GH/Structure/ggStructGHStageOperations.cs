/*
 * Grasshopper components that build SAPStageOperation values for staged analysis: loading a group
 * with load cases, removing a group, and changing the frame section of a group. Each reads a group
 * as GH_List and refers to it only by its Name string. Outputs are wrapped as
 * GH_StructStageOperation. The load component emits one operation per load case as a list, and the
 * other two emit a single operation.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino.Geometry;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;
using Rhino.Collections;
using Eto.Forms;

namespace ZenviNia.GH.Structure
{
	public class ggCreateStageOpLoad : ggGHCompStructureElement
	{
		public ggCreateStageOpLoad() : base(LicenseSettings.commandPrefix + "StageLoad", "StageLoad", "StageLoad") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("StageOperation", "StageOperation", "ZenviNia Stage Operation", GH_ParamAccess.item);
			pManager.AddGenericParameter("LoadCases", "LoadCases", "LoadCase to include in operation", GH_ParamAccess.list);
			pManager.AddNumberParameter("Factors", "Factors", "Factors to use for respective LoadCases", GH_ParamAccess.list);
			pManager.AddBooleanParameter("AddNew", "AddNew", "If true stage will only add new members (default: false)", GH_ParamAccess.item, false);
			// Factors and AddNew are optional; load cases without a matching factor fall back to
			// 1, and AddNew defaults to false.
			pManager[2].Optional = pManager[3].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("StageOperation", "StageOperation", "ZenviNia Stage Operation", GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<SAPStageOperation> ret = new List<SAPStageOperation>();
			// GetData replaces this placeholder when a group is read.
			GH_List obj = new GH_List();
			string groupName = "";
			List<GH_LoadCase> loadCases = new List<GH_LoadCase>();
			List<Double> factors = new List<Double>();
			if(DA.GetData<GH_List>(0, ref obj))
			{
				groupName = obj.Value.Name;
				// With no load cases the loops are skipped, but the output below still runs and
				// emits an empty list.
				if (DA.GetDataList(1, loadCases))
				{
					DA.GetDataList(2, factors);
					bool addNew = false;
					DA.GetData<bool>(3, ref addNew);
					List<SAPLoadPattern> loadPatterns = new List<SAPLoadPattern>(loadCases.Count);
					List<double> lFactors = new List<Double>(loadCases.Count);
					// Factors pair with load cases by index, and missing ones become 1. For
					// example, three load cases with factors [0.9] give 0.9, 1, 1, and factors
					// beyond the load case count are ignored.
					for (int i = 0; i < loadCases.Count; i++)
					{
						loadPatterns.Add(loadCases[i].Value);
						if (i < factors.Count)
							lFactors.Add(factors[i]);
						else
							lFactors.Add(1);
					}
					for (int i = 0; i < loadPatterns.Count; i++)
					{
						SAPLoadPattern lp = loadPatterns[i];
						SAPStageOperation stageOp = new SAPStageOperation();
						// AddNew only switches the operation type between Load_Objects_If_New and
						// Load_Objects; all other arguments are identical.
						if (addNew)
							stageOp = new SAPStageOperation(SAPStageOperationType.Load_Objects_If_New, SAPStageOperation.ObjectType.Group, groupName, SAPStageOperation.LoadType.Load, lp, lFactors[i]);
						else
							stageOp = new SAPStageOperation(SAPStageOperationType.Load_Objects, SAPStageOperation.ObjectType.Group, groupName, SAPStageOperation.LoadType.Load, lp, lFactors[i]);
						ret.Add(stageOp);
					}
				}
				// This sits outside the load case check, so any group that is read produces an
				// output, possibly an empty list.
				DA.SetDataList(0, new List<GH_StructStageOperation>(ret.ConvertAll<GH_StructStageOperation>((a) => new GH_StructStageOperation(a))));
			}
		}
		public override void ClearData()
		{
			base.ClearData();
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}
		public override Guid ComponentGuid => new Guid("786B471D-A15B-4013-BBCB-ED9777769677");
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.gggload; } }
	}

	public class ggCreateStageOpRemove : ggGHCompStructureElement
	{
		public ggCreateStageOpRemove() : base(LicenseSettings.commandPrefix + "StageRemove", "StageRemove", "StageRemove") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Group", "G", "Group to remove from current stage model", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("StageOperation", "StageOperation", "ZenviNia Stage Operation", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// Stays null when the group has no name, and that null is still wrapped and output.
			SAPStageOperation stageOp = null;
			GH_List group = null;
			if(DA.GetData<GH_List>(0, ref group))
			{
				string groupName = "";
				groupName = group.Value.Name;
				if (!string.IsNullOrEmpty(groupName))
					stageOp = new SAPStageOperation(SAPStageOperationType.Remove_Structure, SAPStageOperation.ObjectType.Group, groupName, 0);
				DA.SetData(0, new GH_StructStageOperation(stageOp));
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}
		public override Guid ComponentGuid => new Guid("5074FC29-4F71-4773-A462-CA1ECBB3B3B5");
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.gggrem; } }
	}

	public class ggCreateStageOpChangeFrameProp : ggGHCompStructureElement
	{
		public ggCreateStageOpChangeFrameProp() : base(LicenseSettings.commandPrefix + "StageFrameProp", "StageFrameProp", "StageFrameProp") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Group", "G", "Group to affect", GH_ParamAccess.item);
			pManager.AddGenericParameter("FrameProperty", "FP", "New FrameProperty", GH_ParamAccess.item);
			pManager.AddNumberParameter("Age", "A", "Age of new FrameProperty", GH_ParamAccess.item);
			pManager[2].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("StageOperation", "StageOperation", "ZenviNia Stage Operation", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// Unlike the remove component, the fallback here is a default-constructed operation.
			// It is output when the group name is empty or no frame property is read.
			SAPStageOperation stageOp = new SAPStageOperation();
			var group = new GH_List();
			if(DA.GetData<GH_List>(0, ref group))
			{
				string groupName = "";
				groupName = group.Value.Name;
				if(!string.IsNullOrEmpty(groupName))
				{
					GH_StructPropSec secProp = new GH_StructPropSec();
					// The operation is given the property's Name, so it refers to the section by
					// name rather than holding the object.
					if (DA.GetData<GH_StructPropSec>(1, ref secProp))
					{
						double age = 0;
						// A supplied age selects Change_Section_Properties_and_Age. Without it,
						// Change_Section_Properties is used and age is passed as its initial 0.
						if(DA.GetData<double>(2, ref age))
							stageOp = new SAPStageOperation(SAPStageOperationType.Change_Section_Properties_and_Age, SAPStageOperation.ObjectType.Group, groupName, SAPStageOperation.ObjectType.Frame, secProp.Value.Name, age);
						else
							stageOp = new SAPStageOperation(SAPStageOperationType.Change_Section_Properties, SAPStageOperation.ObjectType.Group, groupName, SAPStageOperation.ObjectType.Frame, secProp.Value.Name, age);
					}
				}
				// Runs whenever a group was read, so the fallback operation is emitted when the
				// inner checks fail.
				DA.SetData(0, new GH_StructStageOperation(stageOp));
			}
		}
		public override void ClearData()
		{
			base.ClearData();
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}
		public override Guid ComponentGuid => new Guid("05F49E87-B9A2-4F17-8C5B-F5D54061248E");
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.gggsecp; } }
	}
}
