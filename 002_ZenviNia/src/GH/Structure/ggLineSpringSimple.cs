/*
 * Defines a line spring support from a stiffness alone, without a link property. The user chooses
 * a simple spring type, a global axis and whether all degrees of freedom are active. The stiffness
 * input gates the solve; the type and axis integers are cast to their enums, and the result is
 * wrapped as GH_LineSupport.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    public class ggLineSpringSimple : ggGHCompStructureAttributeFrame
    {
        public ggLineSpringSimple() : base("ggLineSpringSimple", "LSnglS", "Define a simple spring property; use within GSA only") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddNumberParameter("Stiffness", "K", "Spring stiffness", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(SAPSpring.SIMPLESPRINGTYPE));
            // Type and Axis are integer inputs with named values, so a user can choose by name
            // while the code receives the enum's integer.
            pManager.AddIntegerParameter("Spring Type", "Type", "Define how the spring act " + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            (pManager[1] as Param_Integer).AddNamedValues(names);
            names = Enum.GetNames(typeof(CARTAXIS));
            pManager.AddIntegerParameter("Global Axis", "Axis", "Define the direction the spring acts in " + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            (pManager[2] as Param_Integer).AddNamedValues(names);
            pManager.AddBooleanParameter("Universal", "U", "Set if all degrees of freedom should have an active spring. E.g. If the X-axis is selected then so will XX, XY and XZ if set to true.", GH_ParamAccess.item, false);
        }
        /// <summary>
        /// The output description is built from the component's Name when the outputs are
        /// registered.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Support", "Support", "Output " + Name, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA) {
            double i0 = 0;
            // When Stiffness has no value, nothing is output and no message is raised.
            if (DA.GetData(0, ref i0)){
                // left is never read from an input, so this spring is always built with left set
                // to true.
                bool u = false, left = true;
                SAPSpring.SIMPLESPRINGTYPE st = SAPSpring.SIMPLESPRINGTYPE.TENSION_COMPRESSION;
                int temp = 0;
                DA.GetData(1, ref temp);
                // An unconnected Type reads its registered default 0; the local
                // TENSION_COMPRESSION stays only when no data arrives.
                try { st = (SAPSpring.SIMPLESPRINGTYPE)temp; } catch (Exception) { }
                CARTAXIS d = CARTAXIS.X;
                int axis = 0;
                DA.GetData(2, ref axis);
                try { d = (CARTAXIS)axis; } catch (Exception) { }
                DA.GetData(3, ref u);
                // The stiffness is passed as given, with no CAD scaling, and the final argument is
                // always false.
                SAPLineSpring spring = new SAPLineSpring(i0, st, d, u, left, false);
                DA.SetData(0, new GH_LineSupport(spring));
            }
        }
        public override bool IsBakeCapable { get { return false; } }
        public override Guid ComponentGuid { get { return new Guid("B964701E-D08F-43DB-989E-6E77170F833B"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Frame; } }
    }
}
