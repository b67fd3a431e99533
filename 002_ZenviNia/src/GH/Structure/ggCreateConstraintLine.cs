/*
 * Grasshopper component that creates a line constraint on a structural list, taking an optional
 * name and six degree-of-freedom switches. Each solve that receives a list calls
 * pelnoVan.allocateConstraintLine, remembers the new ID in mExistData and passes the constraint on
 * as a GH_StructObj. ClearData releases those IDs before the base reset, so each solution owns
 * only the constraints it allocated.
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
    public class ggCreateConstraintLine : ggGHCompStructureElement
    {
        public ggCreateConstraintLine() : base(string.Concat(ggGHConstants.ComponentPrefix, GH_TitleConstraintLine), GH_NameConstraintLine, GH_DescriptionConstraintLine) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        public override Guid ComponentGuid { get { return new Guid(GH_ComponentGUIDConstraintLine); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgu; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The name falls back to an empty string when it is not connected.
            int k = pManager.AddTextParameter(GH_NameConstraint, GH_NameNickConstraint, GH_DescriptionConstraint, GH_ParamAccess.item, "");
            pManager[k].Optional = true;
            pManager.AddGenericParameter(GH_NameStructList, GH_NickNameStructList, GH_DescriptionStructList, GH_ParamAccess.item);
            // Unwired flags stay false; the six values are passed to the allocator in the same
            // order they are registered.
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
            // Without a struct list at index 1, no constraint is allocated and the output stays
            // unset.
            if(DA.GetData(1, ref l))
            {
                DA.GetData(2, ref bTX);
                DA.GetData(3, ref bTY);
                DA.GetData(4, ref bTZ);
                DA.GetData(5, ref bRX);
                DA.GetData(6, ref bRY);
                DA.GetData(7, ref bRZ);

                StructConstraint constraint = pelnoVan.allocateConstraintLine(sName, l.Value as StructLists.StructList, bTX, bTY, bTZ, bRX, bRY, bRZ);
                // Each allocated ID is kept so that ClearData can release it later.
                mExistData.Add(constraint.ID);
                DA.SetData(0, new GH_StructObj(constraint));
            }
        }

        public override void ClearData()
        {
            // The release must come before base.ClearData; clearing mExistData afterwards prevents
            // the same IDs from being released a second time.
            pelnoVan.releaseConstraint(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
