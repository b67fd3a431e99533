/*
 * Grasshopper component that allocates a local equal constraint from a group and six
 * degree-of-freedom flags, and releases what it allocated when its data is cleared. SolveInstance
 * passes the inputs to pelnoVan.allocateConstraintLocal and appends the returned ID to mExistData.
 * ClearData hands that list to pelnoVan.releaseConstraint, empties it, then defers to the base
 * class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Geometry;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;
using Rhino.Collections;
using ZenviNia.Structure.StructLists;

namespace ZenviNia.GH.Structure
{
	public class ggCreateConstraintLocal : ggGHCompStructureElement
	{
		public ggCreateConstraintLocal() : base(LicenseSettings.commandPrefix + "EqualToX", "EqualToX", "LocalEqualTo") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Optional name for constraint", GH_ParamAccess.item, "");
			// Making the name optional lets the component solve with no name wired; the
			// empty-string default then reaches the allocation as the name.
			Grasshopper.Kernel.IGH_Param param = pManager[0];
			param.Optional = true;
			pManager.AddGenericParameter("Group", "Set", "ZenviNia Group to include in constraint", GH_ParamAccess.item);
			pManager.AddBooleanParameter("X", "X", "Constrain translation in global X-axis", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("Y", "Y", "Constrain translation in global Y-axis", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("Z", "Z", "Constrain translation in global Z-axis", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("XX", "XX", "Constrain rotation about global X-axis", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("YY", "YY", "Constrain rotation about global Y-axis", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("ZZ", "ZZ", "Constrain rotation about global Y-axis", GH_ParamAccess.item, false);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Constraint", "Constraint", "ZenviNia Constraint", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			string name = "";
			DA.GetData<string>(0, ref name);
			GH_List group = null;
			// With no group nothing is allocated, no ID is recorded and the output stays empty.
			if (DA.GetData<GH_List>(1, ref group))
			{
				bool x = false, y = false, z = false;
				bool xx = false, yy = false, zz = false;
				DA.GetData<bool>(2, ref x);
				DA.GetData<bool>(3, ref y);
				DA.GetData<bool>(4, ref z);
				DA.GetData<bool>(5, ref xx);
				DA.GetData<bool>(6, ref yy);
				DA.GetData<bool>(7, ref zz);

                // The as-cast gives null when the group holds a list type other than StructList,
                // and that null is passed on unchanged.
                var cnst = pelnoVan.allocateConstraintLocal(name, group.Value as StructList, x, y, z, xx, yy, zz);
                // The ID is kept so ClearData can hand this constraint back for release later.
                mExistData.Add(cnst.ID);
				DA.SetData(0, new GH_StructObj(cnst));
			}
		}
		public override void ClearData()
		{
			// Release has to come before Clear, otherwise releaseConstraint would receive an empty
			// list.
			pelnoVan.releaseConstraint(mExistData);
			mExistData.Clear();
			base.ClearData();
		}
		public override Guid ComponentGuid => new Guid("6458F5F5-3A35-4D77-8EC7-0AB386364E42");
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgu; } }
	}
}
