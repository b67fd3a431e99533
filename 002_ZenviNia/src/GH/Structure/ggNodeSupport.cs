/*
 * Produces node support descriptions for the structural model from plain numeric inputs, without
 * geometry. The single support component reads six values, U1 to U3 and R1 to R3, into a
 * StructNodeSupport. The coupled component reads twenty-one values into a
 * StructNodeSupportCoupled: three full sets of six, then a fourth set holding only U1 to U3. Both
 * wrap the result in GH_NodeSupport as their only output and keep no state between solutions.
 * Every input is optional with a default of 0, so an unconnected component still emits a support
 * whose values are all zero.
 */
using System;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Runtime;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ggNodeSupport : ggGHCompStructureAttributes
    {
        public ggNodeSupport() :base(ggGHConstants.ComponentPrefix + "Add Node Support", "Support", "Create Node Support")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// Each value is optional and defaults to 0, so any subset can be wired. How a given number
        /// is interpreted is left to StructNodeSupport.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("U1", "U1", "Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U2", "U2", "Supports movement right or left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U3", "U3", "Supports movement vertically", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R1", "R1", "Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R2", "R2", "Supports turning around the axis from right to left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R3", "R3", "Supports turning around the axis from foreground to background", GH_ParamAccess.item, 0);
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Node Support", "(N)Support", "Node Support", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Locals start at 0, so an input that yields nothing keeps that value and the
            // constructor call always receives six numbers.
            double u1 = 0;
            double u2 = 0;
            double u3 = 0;
            double r1 = 0;
            double r2 = 0;
            double r3 = 0;
            DA.GetData<double>(0, ref u1);
            DA.GetData<double>(1, ref u2);
            DA.GetData<double>(2, ref u3);
            DA.GetData<double>(3, ref r1);
            DA.GetData<double>(4, ref r2);
            DA.GetData<double>(5, ref r3);
            // The argument order must match input indices 0 to 5. Swapping two arguments would
            // move a value to another part of the support without any error, since all six are
            // doubles.
            GH_NodeSupport ns = new GH_NodeSupport(new StructNodeSupport(u1, u2, u3, r1, r2, r3));
            DA.SetData(0, ns);
        }
        /// <summary>
        /// Only a data object is produced, with no geometry, so the component opts out of baking.
        /// </summary>
        public override bool IsBakeCapable { get { return false; } }
        /// <summary>
        /// This fixed GUID identifies the component type in saved definitions. Changing it stops
        /// existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("f3245182-5826-4227-8387-d94fe4c443da"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ggNodeSupport;
            }
        }
    }

    public class ggNodeSupportCoupled : ggGHCompStructureAttributes
    {
        public ggNodeSupportCoupled() :base(ggGHConstants.ComponentPrefix + "Add Coupled Node Support", "CSupport", "Create Coupled Node Support")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        /// <summary>
        /// Inputs are grouped by position: 0 to 5 form the first line, 6 to 11 the second, 12 to 17
        /// the third, and 18 to 20 a fourth line with only U1 to U3. Names repeat in every group,
        /// so only the index and the ordinal word in the description tell groups apart. Inserting
        /// or moving an input shifts every later index read in SolveInstance.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("U1", "U1", "1st line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U2", "U2", "1st line Supports movement right or left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U3", "U3", "1st line Supports movement vertically", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R1", "R1", "1st line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R2", "R2", "1st line Supports turning around the axis from right to left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R3", "R3", "1st line Supports turning around the axis from foreground to background", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U1", "U1", "2nd line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U2", "U2", "2nd line Supports movement right or left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U3", "U3", "2nd line Supports movement vertically", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R1", "R1", "2nd line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R2", "R2", "2nd line Supports turning around the axis from right to left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R3", "R3", "2nd line Supports turning around the axis from foreground to background", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U1", "U1", "3rd line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U2", "U2", "3rd line Supports movement right or left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U3", "U3", "3rd line Supports movement vertically", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R1", "R1", "3rd line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R2", "R2", "3rd line Supports turning around the axis from right to left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("R3", "R3", "3rd line Supports turning around the axis from foreground to background", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U1", "U1", "4th line Supports the press against", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U2", "U2", "4th line Supports movement right or left", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("U3", "U3", "4th line Supports movement vertically", GH_ParamAccess.item, 0);
            // These four statements together mark all 21 inputs, 0 to 20, optional. Any input
            // added later needs its own Optional assignment, or it will be required.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
            pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = true;
            pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = pManager[14].Optional = pManager[15].Optional = true;
            pManager[16].Optional = pManager[17].Optional = pManager[18].Optional = pManager[19].Optional = pManager[20].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Node Support", "(N)CSupport", "Node Coupled Support", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Naming by group: lowercase for the first line, uppercase for the second, suffix b
            // for the third and suffix c for the fourth. The fourth line has no R values.
            double u1 = 0;
            double u2 = 0;
            double u3 = 0;
            double r1 = 0;
            double r2 = 0;
            double r3 = 0;

            double U1 = 0;
            double U2 = 0;
            double U3 = 0;
            double R1 = 0;
            double R2 = 0;
            double R3 = 0;

            double U1b = 0;
            double U2b = 0;
            double U3b = 0;
            double R1b = 0;
            double R2b = 0;
            double R3b = 0;

            double U1c = 0;
            double U2c = 0;
            double U3c = 0;
            // Each index here must track the registration order. For example, input 12 is the
            // third line's U1 and lands in U1b, and input 18 is the fourth line's U1 and lands in
            // U1c.
            DA.GetData<double>(0, ref u1);
            DA.GetData<double>(1, ref u2);
            DA.GetData<double>(2, ref u3);
            DA.GetData<double>(3, ref r1);
            DA.GetData<double>(4, ref r2);
            DA.GetData<double>(5, ref r3);

            DA.GetData<double>(6, ref U1);
            DA.GetData<double>(7, ref U2);
            DA.GetData<double>(8, ref U3);
            DA.GetData<double>(9, ref R1);
            DA.GetData<double>(10, ref R2);
            DA.GetData<double>(11, ref R3);

            DA.GetData<double>(12, ref U1b);
            DA.GetData<double>(13, ref U2b);
            DA.GetData<double>(14, ref U3b);
            DA.GetData<double>(15, ref R1b);
            DA.GetData<double>(16, ref R2b);
            DA.GetData<double>(17, ref R3b);

            DA.GetData<double>(18, ref U1c);
            DA.GetData<double>(19, ref U2c);
            DA.GetData<double>(20, ref U3c);
            // The arguments follow the group order (first, second, third, then the three
            // fourth-line values), 21 in all. Because every parameter is a double, a mismatch with
            // the constructor's expected order would compile and pass silently.
            GH_NodeSupport ns = new GH_NodeSupport(new StructNodeSupportCoupled(u1, u2, u3, r1, r2, r3, U1, U2, U3, R1, R2, R3, U1b, U2b, U3b, R1b, R2b, R3b, U1c, U2c, U3c));
            DA.SetData(0, ns);
        }
        public override bool IsBakeCapable { get { return false; } }
        /// <summary>
        /// This fixed GUID identifies the coupled component in saved definitions. It must stay
        /// distinct from the single support component's GUID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("5ae519cb-fd0c-48ba-966f-0dd6c0ae5640"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // Reuses the single support component's icon, so the two differ on the toolbar
                // only by name.
                return Properties.Resources.ggNodeSupport;
            }
        }
    }
}
