/*
 * Grasshopper component that builds a body constraint over a structural list, with six switches
 * choosing which translational and rotational directions are involved. Each solve allocates one
 * constraint through pelnoVan, records its ID in mExistData and outputs it wrapped in
 * GH_StructObj. ClearData releases every recorded ID before the next solution, so constraints from
 * an earlier run do not build up.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using ZenviNia.Structure;
using StructLists = ZenviNia.Structure.StructLists;
using static ggGHConstants;

namespace ZenviNia.GH.Structure
{
    public class ggCreateConstraintBody : ggGHCompStructureElement
    {
        public ggCreateConstraintBody() : base(string.Concat(ggGHConstants.ComponentPrefix, GH_TitleBodyConstraint), GH_NameBodyConstraint, GH_DescriptionBodyConstraint) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The name input is optional and defaults to an empty string, which is what reaches
            // the allocator when nothing is wired.
            int k = pManager.AddTextParameter(GH_NameConstraint, GH_NameNickConstraint, GH_DescriptionConstraint, GH_ParamAccess.item, "");
            pManager[k].Optional = true;
            pManager.AddGenericParameter(GH_NameStructList, GH_NickNameStructList, GH_DescriptionStructList, GH_ParamAccess.item);
            // Inputs 2 to 7 are the six flags, and each defaults to false, so with nothing wired
            // the constraint is allocated with all six set to false.
            pManager.AddBooleanParameter(GH_NameBodyConstraintX, GH_NickNameBodyConstraintX, GH_DescriptionBodyConstraintX, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintY, GH_NickNameBodyConstraintY, GH_DescriptionBodyConstraintY, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintZ, GH_NickNameBodyConstraintZ, GH_DescriptionBodyConstraintZ, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintXRot, GH_NickNameBodyConstraintXRot, GH_DescriptionBodyConstraintXRot, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintYRot, GH_NickNameBodyConstraintYRot, GH_DescriptionBodyConstraintYRot, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintZRot, GH_NickNameBodyConstraintZRot, GH_DescriptionBodyConstraintZRot, GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(GH_NameConstraint, GH_NickNameConstraint, GH_NameConstraint, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string sName = "";
            bool bTX = false, bTY = false, bTZ = false, bRX = false, bRY = false, bRZ = false;
            DA.GetData(0, ref sName);
            GH_List l = null;
            // Nothing is allocated and nothing is output unless the struct list at index 1
            // arrives; the flags are read only after that.
            if(DA.GetData(1, ref l))
            {
                DA.GetData(2, ref bTX);
                DA.GetData(3, ref bTY);
                DA.GetData(4, ref bTZ);
                DA.GetData(5, ref bRX);
                DA.GetData(6, ref bRY);
                DA.GetData(7, ref bRZ);
                
                StructConstraint constraint = pelnoVan.allocateConstraintBody(sName, l.Value as StructLists.StructList, bTX, bTY, bTZ, bRX, bRY, bRZ);
                // The ID is recorded before output so that ClearData can release this constraint
                // later.
                mExistData.Add(constraint.ID);
                DA.SetData(0, new GH_StructObj(constraint));
            }
        }

        public override void ClearData()
        {
            // The release happens before base.ClearData, and clearing the list afterwards keeps
            // the same IDs from being released twice.
            pelnoVan.releaseConstraint(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid(GH_ComponentGUIDBodyConstraint); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgu; } }
    }
}
