/*
 * Three Grasshopper components over structural properties. Two of them unpack an existing frame
 * section property or 2d property into name, ID, material, and either shape or thickness. The
 * third packs eight factors into a section-property modifier. Materials are resolved by passing
 * the property's Material value to pelnoVan.findMaterial and wrapping the result. The 2d
 * deconstruct converts thickness with the model-to-CAD scale, so thickness leaves in CAD length
 * units. The two deconstruct components set outputs only when their input is present and holds the
 * expected type; otherwise they stay silent.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using System.Drawing;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.SolviFen;
namespace ZenviNia.GH.Structure
{
    public class ggDeconstructFrameProp : ggGHCompStructureAttributeFrame
    {
        public ggDeconstructFrameProp() : base(ggGHConstants.ComponentPrefix + "Deconstruct Frame Property", "dFP", "Deconstruct a Frame Section Property") { Hidden = true; }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Frame Property Name", GH_ParamAccess.item);
            pManager.AddIntegerParameter("ID", "ID", "Frame Property IDentification number", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile/Shape", "PS", "Resulting Profile/Shape", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Resulting Material", GH_ParamAccess.item);
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }   
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("Frame Section Property", "FSP", "Frame Property to deconstruct", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructPropSec goFP = null;
            if (DA.GetData(0, ref goFP))
            {
                // A wrapper holding anything other than a StructPropSec yields no outputs and no
                // runtime message.
                StructPropSec fp = goFP.Value as StructPropSec;
                if (fp != null)
                {
                    DA.SetData(0, fp.Name);
                    DA.SetData(1, fp.ID);
                    // The profile is simply re-wrapped, but the material output is found by
                    // looking up fp.Material through pelnoVan rather than read directly from the
                    // property.
                    DA.SetData(2, new GH_StructProfileShape(fp.StructProperty));
                    DA.SetData(3, new GH_StructMaterial(pelnoVan.findMaterial(fp.Material)));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2A493AFE-66E5-4CDE-868F-0422F0CE07A6"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
    public class ggDeconstructAreaProp : ggGHCompStructureAttributes
    {
        public ggDeconstructAreaProp() : base(ggGHConstants.ComponentPrefix + "Deconstruct 2d Property", "d2dP", "Deconstruct a Structural 2d Property") { Hidden = true; }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "2d Property Name", GH_ParamAccess.item);
            pManager.AddIntegerParameter("ID", "ID", "2d Property IDentification number", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Resulting Material", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "Thickness of 2d Property.  Unit: length", GH_ParamAccess.item);
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Deconstruct 2d Property", "d2dP", "Input 2d property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Struct2dProp goFP = null;
            if (DA.GetData(0, ref goFP))
            {
                // This uses the same type filter as the frame deconstruct: a value that is not a
                // Struct2DProp leaves all four outputs unset.
                Struct2DProp fp = goFP.Value as Struct2DProp;
                if (fp != null)
                {
                    DA.SetData(0, fp.Name);
                    DA.SetData(1, fp.ID);
                    DA.SetData(2, new GH_StructMaterial(pelnoVan.findMaterial(fp.Material)));
                    // Thickness is multiplied by the to-CAD factor before output. With a factor of
                    // 0.001, a stored thickness of 200 comes out as 0.2.
                    double dUnitScale = SolviFen.SolviFen.mScaleToCAD;
                    DA.SetData(3, fp.mThickness * dUnitScale);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("4ed2d68a-110d-4fb8-9c42-b1b948950a43"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
    /// <summary>
    /// Builds a section-property modifier from eight factors, each of which defaults to 1 when left
    /// unconnected.
    /// </summary>
    public class fensaNoPropSecMod : ggGHCompStructureAttributeFrame
    {
        public fensaNoPropSecMod() : base(ggGHConstants.ComponentPrefix + ggGHConstants.Separator + "SAP Section Property Modifier", "FSP;PM", "Structural Section Property Modifier" + ggGHConstants.Separator + "Create a modifier of cross-sectional properties of a frame section") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads these inputs by position 0 to 7, so the registration order here
            // must match the order of the reads and of the Section_Analysis arguments.
            int iArea = pManager.AddNumberParameter("Area", "A", "Area", GH_ParamAccess.item, 1);
            int iArea2 = pManager.AddNumberParameter("Area-Shear-2", "A2", "Area-Shear-2", GH_ParamAccess.item, 1);
            int iArea3 = pManager.AddNumberParameter("Area-Shear-3", "A3", "Area-Shear-3", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("J", "J", "J", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("I-22", "I2", "Moment of Inertia 22 modifier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("I-33", "I3", "Moment of Inertia 33 modifier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Mass", "M", "Mass", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Weight", "W", "Weight", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("PropSec Mod", "PM", "PropSec Mod", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each local starts at 1, so a factor whose GetData call fails still enters the
            // modifier as 1 rather than 0.
            Grasshopper.Kernel.Types.GH_Number area = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number areashear2 = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number areashear3 = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number j = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number i2 = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number i3 = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number m = new Grasshopper.Kernel.Types.GH_Number(1);
            Grasshopper.Kernel.Types.GH_Number w = new Grasshopper.Kernel.Types.GH_Number(1);

            DA.GetData(0, ref area);
            DA.GetData(1, ref areashear2);
            DA.GetData(2, ref areashear3);
            DA.GetData(3, ref j);
            DA.GetData(4, ref i2);
            DA.GetData(5, ref i3);
            DA.GetData(6, ref m);
            DA.GetData(7, ref w);
            // Arguments follow the input order: area, the two shear areas, J, I-22, I-33, mass and
            // weight. Reordering the inputs without changing this call would swap factors.
            StructPropSec.Section_Analysis sa = new StructPropSec.Section_Analysis(area.Value, areashear2.Value, areashear3.Value, 
                j.Value, i2.Value, i3.Value, m.Value, w.Value);
            DA.SetData(0, new GH_PropSecMod(sa));
        }
        public override Guid ComponentGuid { get { return new Guid("8117e96c-5faa-44f9-9a94-09712e2fd46b"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
}
