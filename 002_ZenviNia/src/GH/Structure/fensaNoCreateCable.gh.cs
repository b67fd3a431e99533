/*
 * Grasshopper component that builds a cable section property from a name, area, material, three
 * spring/mass multipliers, notes and an optional colour. It allocates the property through
 * pelnoVan.allocatePropertyCable and outputs it as a GH_StructPropSec. The ID of each created
 * property is added to the inherited mExistData list.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Create cable section
    /// </summary>
    public class fensaNoCreatePropCable : ggCreatePropFrame
    {
        public fensaNoCreatePropCable() : base(ggGHConstants.ComponentPrefix + "SAP_CreatePropCable", "ypCable", "Create cable section") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Na", "Name", GH_ParamAccess.item);
            pManager.AddNumberParameter("Area", "A", "Area", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Mat", "Material", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpringF1", "SW1", "Spring/mass multiplier for vertical direction", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("SpringF2", "SW2", "Spring/mass multiplier for horizontal in-plane direction", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("SpringF3", "SW3", "Spring/mass multiplier for horizontal out-of-plane direction", GH_ParamAccess.item, 1);
            pManager.AddTextParameter("Notes", "No", "Notes", GH_ParamAccess.item, "");
            pManager.AddColourParameter("Colour", "Col", "Colour", GH_ParamAccess.item);
            pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "Prop", "Cable Property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String ghname = null;
            GH_Number gharea = null;
            GH_StructMaterial ghmat = null;
            // Each multiplier starts at 1, matching the input defaults, so an input that gives no
            // data leaves its factor at 1.
            GH_Number[] spring = new GH_Number[3] { new GH_Number(1), new GH_Number(1), new GH_Number(1) };
            GH_String ghnotes = new GH_String("");

            // Name, area and material are required, and if any is missing nothing is output. The
            // && chain also stops reading the later required inputs as soon as one fails.
            if (DA.GetData(0, ref ghname) && DA.GetData(1, ref gharea) && DA.GetData(2, ref ghmat))
            {
                DA.GetData(3, ref spring[0]);
                DA.GetData(4, ref spring[1]);
                DA.GetData(5, ref spring[2]);
                DA.GetData(6, ref ghnotes);
                // The colour stays Color.Empty when the optional colour input gives no data.
                GH_Colour ghcol = new GH_Colour(Color.Empty);
                DA.GetData(7, ref ghcol);
                // The cable section is given by its diameter, a length, so the area is turned into
                // the diameter of a circle of that area before the CAD scale is applied once; for a
                // scale of 0.001, an area of 100 gives a section area of 0.0001, as the tendon does.
                StructPropSec prop = pelnoVan.allocatePropertyCable(ghname.Value, Math.Sqrt(gharea.Value / Math.PI) * 2 * SolviFen.SolviFen.mScaleFromCAD, ghmat.Value, spring[0].Value, spring[1].Value, spring[2].Value, ghcol.Value, ghnotes.Value);
                GH_StructPropSec res = new GH_StructPropSec(prop);
                DA.SetData(0, res);
                // The new property's ID is recorded in mExistData after it is output, so the
                // sections made by this component are listed there.
                mExistData.Add(prop.ID);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("960dbc96-ef15-4698-8e4c-76da0b70c398"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
    }
}
