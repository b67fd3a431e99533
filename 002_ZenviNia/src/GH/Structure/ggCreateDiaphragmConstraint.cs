using System;
using System.Drawing;
using System.Linq;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Every GH component inherits from the GH_Component object.
    /// </summary>
    public class ggCreateDiaphragmConstraint : ggGHCompStructureElement
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public ggCreateDiaphragmConstraint() : base(ggGHConstants.ComponentPrefix + "DiaphragmConstraint", "Diaphragm", "Creates a Jointed Diaphragm constraint, either on Axis or a Plan.")
        {
        }
        /// <summary>
        /// Same panel position as the node components.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            // The name is optional and defaults to empty text.
            pManager[0].Optional = true;
            pManager.AddGenericParameter("Nodes", "Nodes", "Constraint Nodes", GH_ParamAccess.item);
            ParamDiaphragmConstraintAxis axisParam = new ParamDiaphragmConstraintAxis();
            // Persistent data gives the axis input a default value when nothing is wired in.
            axisParam.SetPersistentData(new GH_SAPDiaphragmConstraintAxis());
            pManager.AddParameter(axisParam, "Axis", "Axis", "Axis", GH_ParamAccess.item);
            // An optional plane input; if absent, null is passed on and the axis value is used.
            pManager.AddGenericParameter("Plane", "Plane", "Diaphragm Plane if 'Axis' not provided, Note X-Axis is used if Force direction provided in ModelConfig", GH_ParamAccess.item);
            pManager[3].Optional = true;
            // Defaults to true, so base diaphragms are created unless this input is turned off.
            pManager.AddBooleanParameter("GenerateDiaphragmAtBases", "BaseDiaphragm", "Create separate diaphragm restrained fixed at base, SAP2000 ONLY.  Covers unsupported base of walls", GH_ParamAccess.item, true);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Diaphragm", "D", "Diaphragm", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            GH_SAPDiaphragmConstraintAxis type = new GH_SAPDiaphragmConstraintAxis();
            GH_List nodes = null;
            DA.GetData(0, ref name);
            // With no node list, nothing is allocated or output, and mExistData is left unchanged.
            if (DA.GetData(1, ref nodes))
            {
                // If the axis input yields nothing, the default-constructed axis value is used.
                DA.GetData(2, ref type);
                GH_StructAxis pln = null;
                IStructAxis p = null;
                if (DA.GetData(3, ref pln))
                    p = pln.Value;
                bool baseDiaphram = true;
                DA.GetData(4, ref baseDiaphram);
                // A node list that is not a StructList is passed on as null.
                StructConstraint constraint = pelnoVan.allocateConstraint(name, nodes.Value as ZenviNia.Structure.StructLists.StructList, type.Value, p, baseDiaphram);
                // The ID is recorded so ClearData releases this constraint before the next solve.
                mExistData.Add(constraint.ID);
                DA.SetData(0, new GH_StructObj(constraint));
            }
        }
        public override void ClearData()
        {
            // All constraints from the previous solve are released in one call before the list is
            // cleared.
            pelnoVan.releaseConstraint(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // You can add image files to your project resources and access them like this:
                return ZenviNia.Properties.Resources.cdia;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("b17bb290-4875-451c-8282-5974927e659a"); }
        }
    }
}
