/*
 * Creates a full load-application control from a structural node and a degree of freedom. The node
 * is read as GH_StructNode and the DOF comes from an ssiDOF parameter seeded with a default value.
 * The result is a SAPFullLoadApplicationControl wrapped in GH_FullLoadApplicationControl, and it
 * is produced only when the node can be read.
 */
using System;
using System.Reflection;

using Grasshopper.Kernel;

using ZenviNia.Structure;

using ZenviNia.Structure.SAP;

using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Grasshopper.Kernel.Special;
using static ZenviNia.GHLocalization;

namespace ZenviNia.GH.Structure
{
    public class ssiFullLoadApplicationControl : GH_Component
    {
        /// <summary>
        /// The internal name is the prefix plus the class name minus its first two characters.
        /// </summary>
        public ssiFullLoadApplicationControl() : base(ggGHConstants.ComponentPrefix + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2), tGH.UI("PS_ssiFullLoadApplicationControl.Nickname"),tGH.UI("PS_ssiFullLoadApplicationControl.Name"), ggGHConstants.Category, ggGHConstants.SubCategory + tGH.UI("PS_SSI.SubCategory")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Node", tGH.UIn("PS_FULL_APC_Node.Name"), tGH.UDe("PS_FULL_APC_Node.Name"), GH_ParamAccess.item);            
            // Seeding the DOF parameter with a default GH_DOF gives input 1 a value before
            // anything is wired to it.
            ssiDOF param = new ssiDOF();
            param.SetPersistentData(new GH_DOF());
            pManager.AddParameter(param);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ApplicationControl", tGH.UIn("PS_FULL_APC.Name"), tGH.UDe("PS_FULL_APC.Name"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructNode node = null;
            // If no node can be read, the solve sets no output.
            if (DA.GetData(0, ref node))
            {
                GH_DOF dof = null;
                // The result of GetData is not checked. The seeded persistent value supplies the
                // DOF when nothing is wired in.
                DA.GetData(1, ref dof);
                SAPFullLoadApplicationControl sapAPC = new SAPFullLoadApplicationControl(node.Value, dof.Value);
                DA.SetData(0, new GH_FullLoadApplicationControl(sapAPC));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// This fixed GUID identifies the component in saved documents.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{6c34f53f-0ca1-45a4-be66-d2c7b25142d8}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.bdv; } }

    }
}
