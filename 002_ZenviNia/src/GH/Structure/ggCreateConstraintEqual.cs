/*
 * Grasshopper component that creates an equal constraint on a structural list from a name and six
 * direction flags. Every successful solve allocates one constraint through
 * pelnoVan.allocateConstraintEqual, stores its ID in mExistData and outputs the wrapped object.
 * ClearData hands all stored IDs back to pelnoVan.releaseConstraint, so each re-solve starts
 * without the constraints of the previous one.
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
    public class ggCreateConstraintEqual : ggGHCompStructureElement
    {
        public ggCreateConstraintEqual() : base(string.Concat(ggGHConstants.ComponentPrefix, GH_TitleConstraintEqual), GH_NameConstraintEqual, GH_DescriptionConstraintEqual) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        public override Guid ComponentGuid { get { return new Guid(GH_ComponentGUIDConstraintEqual); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgu; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Optional name; when it is not connected, sName stays the empty string.
            int k = pManager.AddTextParameter(GH_NameConstraint, GH_NameNickConstraint, GH_DescriptionConstraint, GH_ParamAccess.item, "");
            pManager[k].Optional = true;
            pManager.AddGenericParameter(GH_NameStructList, GH_NickNameStructList, GH_DescriptionStructList, GH_ParamAccess.item);
            // The six flags occupy indices 2 to 7 in translation X, Y, Z and then rotation X, Y, Z
            // order, which matches the argument order of the allocator call below.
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
            // The struct list is the only required input; if it is missing, the solve leaves the
            // output empty and allocates nothing.
            if(DA.GetData(1, ref l))
            {
                DA.GetData(2, ref bTX);
                DA.GetData(3, ref bTY);
                DA.GetData(4, ref bTZ);
                DA.GetData(5, ref bRX);
                DA.GetData(6, ref bRY);
                DA.GetData(7, ref bRZ);

                StructConstraint constraint = pelnoVan.allocateConstraintEqual(sName, l.Value as StructLists.StructList, bTX, bTY, bTZ, bRX, bRY, bRZ);
                // Tracking the ID here is what allows ClearData to free this allocation.
                mExistData.Add(constraint.ID);
                DA.SetData(0, new GH_StructObj(constraint));
            }
        }
        public override void ClearData()
        {
            // The IDs are released first and the list is emptied next, so a second clear without a
            // solve in between releases nothing.
            pelnoVan.releaseConstraint(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
