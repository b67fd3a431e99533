/*
 * Defines a simple spring support for solids from a stiffness, a spring type, an integer direction
 * and a universal flag, and outputs it as GH_SolidSupport. The stiffness is required; the type is
 * cast to its enum, while the direction code goes to SAPSolidSpring unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class ggSolidSpringSimple : ggGHCompStructureAttributes
    {
        public ggSolidSpringSimple() : base("ggSolidSpringSimple", "SSprngS", "Define a simple spring property; use within GSA only") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddNumberParameter("Stiffness", "K", "Spring stiffness", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(SAPSpring.SIMPLESPRINGTYPE));
            pManager.AddIntegerParameter("Spring Type", "Type", "Define how the spring act " + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            (pManager[1] as Param_Integer).AddNamedValues(names);
            // Unlike Type, Direction has no named values, so the code receives whatever integer is
            // supplied, by default 1.
            pManager.AddIntegerParameter("Direction", "Dir", "Direction of spring; 1,2 and 3 represent so called local axis, and 11, 22 and 33 as global directions, with 4,5,and 6 being rotational directions", GH_ParamAccess.item, 1);       
            pManager.AddBooleanParameter("Universal", "U", "Set if all degrees of freedom should have an active spring", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("SolidSupport", "SolidSupport", "Output Solid support", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA){
            double i0 = 0;
            // When Stiffness has no value, nothing is output and no message is raised.
            if (DA.GetData(0, ref i0)) {
                SAPSpring.SIMPLESPRINGTYPE st = SAPSpring.SIMPLESPRINGTYPE.TENSION_COMPRESSION;
                int temp = 0;
                DA.GetData(1, ref temp);
                try { st = (SAPSpring.SIMPLESPRINGTYPE)temp; } catch (Exception) { }
                // -2 is kept only if Direction yields no data; the registered default 1 normally
                // replaces it.
                int d = -2;
                DA.GetData(2, ref d);
                // Universal defaults to true both here and on the input, unlike the line spring
                // components, where it defaults to false.
                bool u = true;
                DA.GetData(3, ref u);
                // The stiffness is passed without CAD scaling.
                SAPSolidSpring spring = new SAPSolidSpring(i0, st, d, u);
                DA.SetData(0, new GH_SolidSupport(spring));
            }
        }
        /// <summary>
        /// Baking to the Rhino document is turned off for this component.
        /// </summary>
        public override bool IsBakeCapable { get { return false; } }
        public override Guid ComponentGuid { get { return new Guid("DD93EE37-D7EA-4083-945C-12341B453190"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.SolidY; } }
    }
}
