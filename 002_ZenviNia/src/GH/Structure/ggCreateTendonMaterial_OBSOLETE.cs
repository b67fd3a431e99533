/*
 * Hidden Grasshopper component that converts a standard tendon choice into a structural material
 * through pelnoVan.allocateTendon. It outputs the material wrapped as GH_StructMaterial, or
 * reports an error when no material is returned.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using ZenviNia.Forms;
using Rhino.DocObjects.Tables;
using Grasshopper;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.Structure
{
    public class ggCreateTendonMaterial_OBSOLETE : ggCreateSAPMaterialBase
    {
        public ggCreateTendonMaterial_OBSOLETE()
          : base(ggGHConstants.ComponentPrefix + "Create Tendon Material", "M_Ten", "Create tendon material")
        {

        }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            ParamStructStandardTendon p = new ParamStructStandardTendon();
            // Persistent default data gives the input a value when no wire is connected, so the
            // component can solve as soon as it is placed.
            p.SetPersistentData(new GH_StdTendon());
            _ = pManager.AddParameter(p, "_rebar", "std", "Tendon material", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "m", "Group", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StdTendon gr = null;
            // When the input cannot be read, nothing is allocated and the output stays empty
            // without a message.
            if(DA.GetData<GH_StdTendon>(0, ref gr))
            {
                StructMaterial m = pelnoVan.allocateTendon(gr.Value);
                // allocateTendon can return null; then no output is set and an error is raised
                // instead.
                if (m != null)
                    DA.SetData(0, new GH_StructMaterial(m));
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to identify section");
            }
            
        }

        /// <summary>
        /// Saved definitions locate this component by its GUID, so changing it orphans existing
        /// instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("137DE80E-170B-4CFD-91B2-E23C1290C440");
    }
}
