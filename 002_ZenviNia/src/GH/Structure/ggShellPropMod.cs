/*
 * Builds a SAP shell property modifier from ten numeric multipliers and outputs it wrapped as
 * GH_ShellPropMod. Every input defaults to 1. The values go to the PROP_SHELL_MOD constructor in
 * input order: membrane f11, f22, f12, then bending m11, m22, m12, then shear f13, f23, and
 * finally mass and weight.
 */
using System;

using Grasshopper.Kernel;

using SAPShell = ZenviNia.Structure.SAP.SAPShell;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component to define property modifiers
    /// </summary>
    public class ggShellPropMod : ggGHCompStructureAttributes
    {
        public ggShellPropMod() : base(ggGHConstants.ComponentPrefix + "Property Modifier", "ShModifier", "Create SAP shell property modifier") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A default of 1 on each input means an unconnected input contributes the value 1
            // rather than zero.
            pManager.AddNumberParameter("Membrane f11 multiplier", "M11", "Membrane f11 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Membrane f22 multiplier", "M22", "Membrane f22 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Membrane f12 multiplier", "M12", "Membrane f12 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Bending m11 multiplier", "P11", "Bending m11 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Bending m22 multiplier", "P22", "Bending m22 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Bending m12 multiplier", "P12", "Bending m12 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Shear f13 multiplier", "V13", "Shear f13 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Shear f23 multiplier", "V23", "Shear f23 multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Mass multiplier", "Mass", "Mass multiplier", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Weight multiplier", "Wm", "Weight multiplier", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Shell Property Modifier", "Spm", "Shell Property Modifier", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The local variables also start at 1, matching the input defaults, so a failed
            // GetData leaves the same value a missing input would.
            double f11_multiple = 1, f22_multiple = 1, f12_multiple = 1, m11_multiple = 1, m22_multiple = 1, m12_multiple = 1, v13_multiple = 1, v23_multiple = 1, mass_multiple = 1, weight_multiple = 1;
            DA.GetData<double>(0, ref f11_multiple); DA.GetData<double>(1, ref f22_multiple); DA.GetData<double>(2, ref f12_multiple);
            DA.GetData<double>(3, ref m11_multiple); DA.GetData<double>(4, ref m22_multiple); DA.GetData<double>(5, ref m12_multiple);
            DA.GetData<double>(6, ref v13_multiple); DA.GetData<double>(7, ref v23_multiple); DA.GetData<double>(8, ref mass_multiple); DA.GetData<double>(9, ref weight_multiple);

            // The constructor takes the ten values by position, so reordering either the inputs or
            // these arguments would swap multipliers. For example, M11 = 0.5 with the rest unset
            // gives 0.5 as the first argument and 1 for the other nine.
            SAPShell.PROP_SHELL_MOD mod = new SAPShell.PROP_SHELL_MOD(f11_multiple, f22_multiple, f12_multiple, m11_multiple, m22_multiple, m12_multiple, v13_multiple, v23_multiple, mass_multiple, weight_multiple);
            DA.SetData(0, new GH_ShellPropMod(mod));
        }
        public override Guid ComponentGuid { get { return new Guid("A44305FC-F50B-45BA-8E56-7D510424E5F3"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
}
