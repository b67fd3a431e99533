/*
 * Two Grasshopper components work with groups. One packs eleven boolean flags into a
 * SAPListOptions wrapped as GH_GroupOptions. The other takes a group apart into its name and the
 * nodes, frames and finite elements it holds. The options component reads its inputs in index
 * order, builds output only when every read succeeds, and passes the values positionally to
 * SAPListOptions. The decompose component outputs the name for any list type, but splits the
 * contents only when the group is a StructList.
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
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
	public class ggGroupOptions : ggGHCompStructureElement
	{

		/// <summary>
		/// Appended to the meshing, node match and selection input descriptions at registration;
		/// while it stays empty those descriptions read unchanged.
		/// </summary>
		private string name = "";
		public ggGroupOptions() : base(LicenseSettings.commandPrefix + "GroupOptions", "GroupOptions", "GroupOptions") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Every input carries a default: true for the first eight and AddRemove, false for
			// steel and group design. An unwired input therefore still yields a value, and the
			// read chain in SolveInstance can succeed.
			pManager.AddBooleanParameter("Deselect", "D", "Deselect group", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForAreaMeshing", "SFAM", "Specified for Area Meshing", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForHingeUntieing", "SFHU", "Specified for hinge Untieing", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForLinkMeshing", "SFLM", "Specified for link Meshing", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForMeshing", "SFM", "Specified for Meshing" + name, GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForNodeMatch", "SFNM", "Specified for Node Match" + name, GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForSectionCut", "SFSC", "Specified for Section Cut", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("SpecifiedForSelection", "SFS", "Specified for Selection" + name, GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("SpecifiedForSteelDesign", "SFSD", "Specified for Modal Load Case", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("SpecifiedForGroupDesign", "SFGD", "Specified for Group Design", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("AddRemove", "AR", "Add (true) or remove (false) specified member types", GH_ParamAccess.item, true);
        }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("GroupOptions", "GroupOptions", "ZenviNia Group Options", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Grasshopper.Kernel.Types.GH_Boolean Deselect = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForAreaMeshing = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForHingeUntieing = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForLinkMeshing = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForMeshing = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForNodeMatch = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForSectionCut = null;
			Grasshopper.Kernel.Types.GH_Boolean SpecifiedForSelection = null;
            Grasshopper.Kernel.Types.GH_Boolean SpecifiedForSteelDesign = null;
            Grasshopper.Kernel.Types.GH_Boolean SpecifiedForGroupDesign = null;
            Grasshopper.Kernel.Types.GH_Boolean AddRemove = null;

            // The && chain stops at the first input that fails to read. Later inputs are then not
            // read and no output is set, so one bad input blanks the whole component.
            if (DA.GetData(0, ref Deselect) && DA.GetData(1, ref SpecifiedForAreaMeshing) && DA.GetData(2, ref SpecifiedForHingeUntieing) && DA.GetData(3, ref SpecifiedForLinkMeshing) && DA.GetData(4, ref SpecifiedForMeshing) && DA.GetData(5, ref SpecifiedForNodeMatch) && DA.GetData(6, ref SpecifiedForSectionCut) && DA.GetData(7, ref SpecifiedForSelection) && DA.GetData(8, ref SpecifiedForSteelDesign) && DA.GetData(9, ref SpecifiedForGroupDesign) && DA.GetData(10, ref AddRemove))
            {
                // Arguments follow input index order 0 to 10. Because the constructor is
                // positional, reordering either side would silently attach flags to the wrong
                // option.
                GH_GroupOptions gh = new GH_GroupOptions(new SAPListOptions(Deselect.Value, SpecifiedForAreaMeshing.Value, SpecifiedForHingeUntieing.Value, SpecifiedForLinkMeshing.Value, SpecifiedForMeshing.Value, SpecifiedForNodeMatch.Value, SpecifiedForSectionCut.Value, SpecifiedForSelection.Value, SpecifiedForSteelDesign.Value, SpecifiedForGroupDesign.Value, AddRemove.Value));
				DA.SetData(0, gh);
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			// Adds nothing of its own to the saved state; the name field is not written.
			return base.Write(writer);
		}
		public override Guid ComponentGuid => new Guid("00217BDB-DF5F-44A6-A4F7-F6D208482F71");
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.gggopt; } }
	}

	public class ggDecomposeGroup : GH_Component, ggGHDecomposeComponent
	{
		protected int mSuffix = -1;

		public ggDecomposeGroup() : base(LicenseSettings.commandPrefix + "DecomposeGroup", "DecomposeGroup", "Decompose Group", ggGHConstants.Category, ggGHConstants.SubCategory) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Group", "Set", "ZenviNia Group", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Name", "N", "Group Name", GH_ParamAccess.item);
			pManager.AddGeometryParameter("GroupNodes", "GroupNodes", "Nodes in Group", GH_ParamAccess.list);
			pManager.AddGeometryParameter("GroupLines", "GroupLines", "Beams and Frames in Group", GH_ParamAccess.list);
			pManager.AddGeometryParameter("GroupCurves", "GroupCurves", "Elements in Group", GH_ParamAccess.list);
			pManager.AddGeometryParameter("GroupSurfaces", "GroupSurfaces", "Area elements in Group", GH_ParamAccess.list);
			pManager.AddGeometryParameter("GroupSolids", "GroupSolids", "Solid elements in Group", GH_ParamAccess.list);
			pManager.AddGeometryParameter("GroupLinks", "GroupLinks", "GroupLinks", GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_List group = null;
			if (DA.GetData<GH_List>(0, ref group))
			{
				// The name is emitted before the type check, so even a group that is not a
				// StructList produces its name.
				DA.SetData(0, group.Value.Name);
				// These start empty so that, when the group is not a StructList, outputs 1 to 3
				// still receive empty lists rather than nothing.
				List<StructNode> nodes = new List<StructNode>();
				List<SAPFrame> frames = new List<SAPFrame>();
				List<IStructFiniteElement> elements = new List<IStructFiniteElement>();
				// The three lists are handed to GetObjects to be filled.
				if(group.Value is StructList sl)
					sl.GetObjects(nodes, frames, elements);
				// Each item is wrapped in its Grasshopper type on outputs 1 to 3: nodes as
				// GH_StructNode, frames as GH_StructBeam and elements as GH_StructFiniteElement.
				DA.SetDataList(1, nodes.Select((a) => new GH_StructNode(a)));
				DA.SetDataList(2, frames.Select((a) => new GH_StructBeam(a)));
				DA.SetDataList(3, elements.Select((a) => new GH_StructFiniteElement(a)));
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}

		public override Guid ComponentGuid => new Guid("793E0197-BAEC-4690-87C7-D23BD9CF910A");
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.gggopt; } }
	}
}
