/*
 * Creates a displacement load-application control for a structural node. The component reads an
 * exponential flag, a power, a node and a degree of freedom from an ssiDOF parameter. It builds a
 * SAPDisplacementLoadApplicationControl from them and outputs it wrapped in
 * GH_FullLoadApplicationControl. The exponential flag, power and node must all yield values before
 * anything is output.
 */
using System;
using System.Reflection;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Structure;

using ZenviNia.Structure.SAP;

using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Grasshopper.Kernel.Special;
using static ZenviNia.GHLocalization;

namespace ZenviNia.GH.Structure
{
    public class ssiDisplacementLoadApplicationControl : GH_Component
    {
        /// <summary>
        /// The internal name is the prefix plus the class name without its first two characters.
        /// </summary>
        public ssiDisplacementLoadApplicationControl() : base(ggGHConstants.ComponentPrefix + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2), tGH.UI("PS_ssiDisplacementLoadApplicationControl.Nickname"),tGH.UI("PS_ssiDisplacementLoadApplicationControl.Name"), ggGHConstants.Category, ggGHConstants.SubCategory + tGH.UI("PS_SSI.SubCategory")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The defaults are Exponential true and a power of 2.88. These are used when nothing
            // is wired in.
            pManager.AddBooleanParameter("Exponential", tGH.UIn("PS_DPC.Exponent"), tGH.UDe("PS_DPC.Exponent"), GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Power", tGH.UIn("PS_DPC.Power"), tGH.UDe("PS_DPC.Power"), GH_ParamAccess.item, 2.88);
            pManager.AddGeometryParameter("Node", tGH.UIn("PS_DPC.Guide"), tGH.UDe("PS_DPC.Guide"), GH_ParamAccess.item);
            // The DOF input is seeded with a default GH_DOF, so it carries a value without a wire.
            // Its menu can then replace that value.
            ssiDOF param = new ssiDOF();
            param.SetPersistentData(new GH_DOF());
            pManager.AddParameter(param);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ApplicationControl", tGH.UIn("PS_DPC.Control"), tGH.UDe("PS_DPC.Control"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Boolean exp = null;
            if (DA.GetData(0, ref exp))
            {
                GH_Number power = null;
                if (DA.GetData(1, ref power))
                {
                    GH_StructNode node = null;
                    // The geometry input is read as GH_StructNode. If it cannot be read that way,
                    // nothing is output.
                    if (DA.GetData(2, ref node))
                    {
                        GH_DOF dof = null;
                        // The return value is not checked. The DOF comes from the wire or from the
                        // seeded persistent value.
                        DA.GetData(3, ref dof);
                        // The constructor arguments are, in order, the flag, the power, the node
                        // and the DOF, each unwrapped from its Grasshopper type.
                        SAPDisplacementLoadApplicationControl sapAPC = new SAPDisplacementLoadApplicationControl(exp.Value, power.Value, node.Value, dof.Value);
                        // The result uses the same output wrapper as the full load-application
                        // control.
                        DA.SetData(0, new GH_FullLoadApplicationControl(sapAPC));
                    }
                }
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("{042398c6-5d5e-40b4-bd2b-406ea47e2d45}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.bdv; } }

    }
}
