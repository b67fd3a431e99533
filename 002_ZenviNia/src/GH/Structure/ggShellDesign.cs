/*
 * Builds a shell design record from a structural material and a layout choice. The material input
 * is required, and the integer layout input is cast to ShellDesign.LayoutOptions. Only the
 * TwoLayers option reads the four reinforcement numbers; all four must be present, and each is
 * multiplied by SolviFen.mScaleFromCAD before use. Any other layout builds the design from the
 * material name and layout alone.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using ShellDesign = ZenviNia.Structure.SAP.SAPShell.ShellDesign;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component to hold the material design parameters for a shell section
    /// </summary>
    public class ggShellDesign : ggGHCompStructureAttributes
    {
        public ggShellDesign() : base(ggGHConstants.ComponentPrefix + "Shell design", "ShellDesign", "Shell design parameters") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("material", "StrM", "Structural Material", GH_ParamAccess.item);
            // The enum's names are listed in the input description and attached to the integer
            // input as named values through ggGHBasic.
            string[] opt = Enum.GetNames(typeof(ShellDesign.LayoutOptions));
            pManager.AddIntegerParameter("Layout option", "Lo", "Layout option" + ggGHBasic.createOptionString(opt), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, opt);
            pManager.AddNumberParameter("Area of reinforcement top", "RTop", "Area of reinforcement near top", GH_ParamAccess.item);
            pManager.AddNumberParameter("Area of reinforcement bottom", "RBottom", "Area of reinforcement near bottom", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance of center of reinforcement from top", "DTop", "Distance of center of reinforcement from top", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance of center of reinforcement from bottom", "DBottom", "Distance of center of reinforcement from bottom", GH_ParamAccess.item);
            // Inputs 2 to 5 are optional because only the TwoLayers layout reads them.
            Param_Number p = pManager[2] as Param_Number; p.Optional = true;
            Param_Number p2 = pManager[3] as Param_Number; p2.Optional = true;
            Param_Number p3 = pManager[4] as Param_Number; p3.Optional = true;
            Param_Number p4 = pManager[5] as Param_Number; p4.Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Shell Design", "Shell", "Shell Design", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructMaterial mat = null;
            if (!DA.GetData<GH_StructMaterial>(0, ref mat))
                return;
            ShellDesign sd = null;
            int index = 0;
            // The layout input has a default of 0, so this normally succeeds; if it does not, no
            // design is output.
            if (DA.GetData<int>(1, ref index))
            {
                ShellDesign.LayoutOptions layout = ShellDesign.LayoutOptions.Default;
                try { layout = (ShellDesign.LayoutOptions)index; }
                catch { ;}
                if (layout == ShellDesign.LayoutOptions.TwoLayers)
                {
                    double aTop = 0, aBottom = 0, dTop = 0, dBottom = 0;
                    // Short-circuit evaluation stops at the first missing value, and any missing
                    // value aborts the solve with an error instead of building a partial design.
                    if (!DA.GetData<double>(2, ref aTop) || !DA.GetData<double>(3, ref aBottom) || !DA.GetData<double>(4, ref dTop) || !DA.GetData<double>(5, ref dBottom))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Two layers selected, but invalid input received");
                        return;
                    }
                    // All four values use the same factor; for example, with a factor of 2 a DTop
                    // of 30 becomes 60.
                    double mScale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
                    // The design receives only the material's Name.
                    sd = new ShellDesign(mat.Value.Name, aTop * mScale, aBottom * mScale, dTop * mScale, dBottom * mScale);
                }
                else
                    sd = new ShellDesign(mat.Value.Name, layout);
                DA.SetData(0, new GH_ShellDesign(sd));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("CC19B2DA-F93F-4E70-94E1-3535118FA8EC"); } }
        protected override System.Drawing.Bitmap Icon { get { return global::ZenviNia.Properties.Resources.thl; } }
    }
}
