/*
 * Grasshopper component that creates a weld constraint on a structural list from a name, six
 * direction flags and a tolerance. Each solve that receives a list calls
 * pelnoVan.allocateConstraintWeld, stores the returned ID in mExistData and outputs the constraint
 * wrapped in GH_StructObj. ClearData releases all stored IDs before the base reset, so re-solving
 * does not leave earlier constraints allocated.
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
    public class ggCreateConstraintWeld : ggGHCompStructureElement
    {
        public ggCreateConstraintWeld() : base(string.Concat(ggGHConstants.ComponentPrefix, GH_TitleWeldConstraint), GH_NameWeldConstraint, GH_DescriptionWeldConstraint) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        public override Guid ComponentGuid { get { return new Guid(GH_ComponentGUIDConstraintWeld); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgu; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Optional name input; it is passed on as an empty string when nothing is wired.
            int k = pManager.AddTextParameter(GH_NameConstraint, GH_NameNickConstraint, GH_DescriptionConstraint, GH_ParamAccess.item, "");
            pManager[k].Optional = true;
            pManager.AddGenericParameter(GH_NameStructList, GH_NickNameStructList, GH_DescriptionStructList, GH_ParamAccess.item);
            // Indices 2 to 7 are the six flags, each defaulting to false, in translation X, Y, Z
            // then rotation X, Y, Z order.
            pManager.AddBooleanParameter(GH_NameBodyConstraintX, GH_NickNameBodyConstraintX, GH_DescriptionBodyConstraintX, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintY, GH_NickNameBodyConstraintY, GH_DescriptionBodyConstraintY, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintZ, GH_NickNameBodyConstraintZ, GH_DescriptionBodyConstraintZ, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintXRot, GH_NickNameBodyConstraintXRot, GH_DescriptionBodyConstraintXRot, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintYRot, GH_NickNameBodyConstraintYRot, GH_DescriptionBodyConstraintYRot, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(GH_NameBodyConstraintZRot, GH_NickNameBodyConstraintZRot, GH_DescriptionBodyConstraintZRot, GH_ParamAccess.item, false);
            // The tolerance at index 8 is the only input the other constraint components lack, and
            // it defaults to 0.01.
            pManager.AddNumberParameter(GH_NameConstraintWeldTolerance, GH_NickNameConstraintWeldTolerance, GH_NameConstraintWeldTolerance, GH_ParamAccess.item, 0.01);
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
            // Allocation and output happen only when the struct list arrives; otherwise the solve
            // does nothing.
            if(DA.GetData(1, ref l))
            {
                DA.GetData(2, ref bTX);
                DA.GetData(3, ref bTY);
                DA.GetData(4, ref bTZ);
                DA.GetData(5, ref bRX);
                DA.GetData(6, ref bRY);
                DA.GetData(7, ref bRZ);
                // The local value repeats the 0.01 default, so dTol keeps that value if GetData
                // does not fill it.
                double dTol = 0.01;
                DA.GetData(8, ref dTol);

                StructConstraint constraint = pelnoVan.allocateConstraintWeld(sName, l.Value as StructLists.StructList, bTX, bTY, bTZ, bRX, bRY, bRZ, dTol);
                // Recording the ID lets ClearData release this weld constraint on the next reset.
                mExistData.Add(constraint.ID);
                DA.SetData(0, new GH_StructObj(constraint));
            }
        }
        public override void ClearData()
        {
            // The IDs are released before base.ClearData, then the list is emptied so they are not
            // released again.
            pelnoVan.releaseConstraint(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
