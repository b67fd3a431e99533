/*
 * Grasshopper component that builds a tendon section property from a name, area and material, plus
 * an optional SOD flag, notes and colour. It allocates the property through
 * pelnoVan.allocatePropertyTendon and outputs it as a GH_StructPropSec. The IDs of created
 * properties are kept in mExistData, and ClearData passes each one to
 * pelnoVan.releaseSectionProperty before the component's data is cleared.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using Grasshopper.Kernel.Types;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Create Tendon section
    /// </summary>
    public class fensaNoCreatePropTendon : ggGHCompStructureAttributeFrame
    {
        public fensaNoCreatePropTendon() : base(ggGHConstants.ComponentPrefix + "SAP_CreateTendon", "ypTendon", "Create tendon property") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Na", "Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Area", "A", "Area", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Mat", "Material", GH_ParamAccess.item);
            pManager.AddBooleanParameter("SOD", "SOD", "SOD", GH_ParamAccess.item, false);
            pManager.AddTextParameter("Notes", "No", "Notes", GH_ParamAccess.item);
            pManager.AddColourParameter("Colour", "Col", "Colour", GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "Prop", "Tendon Property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            double area = 0;
            GH_StructMaterial ghmat = null;
            // Name, area and material are required, and if any is missing nothing is allocated or
            // output.
            if (DA.GetData(0, ref name) && DA.GetData(1, ref area) && DA.GetData(2, ref ghmat))
            {
                bool sod = false;
                DA.GetData(3, ref sod);
                string notes = "";
                DA.GetData(4, ref notes);
                GH_Colour ghcol = new GH_Colour(Color.Empty);
                DA.GetData(5, ref ghcol);
                double scale = SolviFen.SolviFen.mScaleFromCAD;
                // The area is a length squared, so it is scaled by the CAD scale twice; with a
                // scale of 0.001, an area of 100 becomes 0.0001.
                StructPropSec prop = pelnoVan.allocatePropertyTendon(name, area * scale * scale, ghmat.Value, sod, ghcol.Value, notes);
                GH_StructPropSec res = new GH_StructPropSec(prop);
                DA.SetData(0, res);
                mExistData.Add(prop.ID);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("5b31caea-d4df-4760-83c9-5c3a51b7e629"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
        public override void ClearData()
        {
            // Every section recorded in earlier solutions is released before the list is emptied
            // and the base data is cleared.
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseSectionProperty(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
