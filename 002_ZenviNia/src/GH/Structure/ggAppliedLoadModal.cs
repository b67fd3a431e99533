/*
 * A Grasshopper component that builds one modal applied load for a SAP response case and outputs
 * it wrapped in a GH_ModalAppliedLoad. Its inputs are a direction, an optional load case, a link
 * flag, a diaphragm number, a CQC flag and a scale. SolveInstance reads the inputs by position 0
 * to 5, so the registration order and the read indices must change together. The applied-load type
 * is chosen from the link flag and from whether a load case name was found.
 */
using Grasshopper.Kernel;
using ZenviNia.Structure;
using System;
using ZenviNia.Structure.SAP;
using Rhino.Geometry;
using Rhino;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public class ggAppliedLoadModal : ggGHComp
    {
        public ggAppliedLoadModal() : base("Modal Load", "ModalLoad", "Returns a load that acts on a diaphragm.", ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The enum names supply both the option text and the named values, so the integer the
            // user picks is the enum's position. SolveInstance casts that integer straight to
            // DIRECTION, so 0 is the first member.
            string[] lstDir = Enum.GetNames(typeof(SAPResponseAnalysisAppliedLoad.DIRECTION));
            int index = pManager.AddIntegerParameter("Direction", "D", "Modal applied load direction: \n" + ggGHBasic.createOptionString(lstDir), GH_ParamAccess.item, 0);
            (pManager[index] as Param_Integer).AddNamedValues(lstDir);

            pManager.AddGenericParameter("Load Case", "LC", Template.LOADCASE, GH_ParamAccess.item);
            pManager.AddBooleanParameter("Link Object?","Link?","Use an existing \"GEN USE MODAL\" link object?",GH_ParamAccess.item,false);
            pManager.AddIntegerParameter("Diaphragm", "Diaph", "OPTIONAL: Diaphragm number, default is 0", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("CQC?","Add Modal Forces","OPTIONAL: add modal forces or not - if we add both accelerations and forces, the structure\nwill be subjected to accelerations and forces at the same time, and the response will be combined CQC", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Scaling", "Scale", "OPTIONAL: Scale factor, default is 99", GH_ParamAccess.item, 99);
            // Index 1 is Load Case; the other inputs carry defaults, so they always yield a value.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Load", "Ld", "Modal Response Case", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int direction = 0; DA.GetData(0, ref direction);
            GH_LoadCase lcGH = null;
            // This stays empty unless a load case arrives with a non-null value, and empty later
            // means that no load case was given.
            string caseName = "";
            if (DA.GetData(1, ref lcGH))
                if (lcGH.Value != null)
                    caseName = lcGH.Value.Name;

            bool isALink = false; DA.GetData(2,ref isALink);
            int diaph = 0; DA.GetData(3, ref diaph);
            bool addForceToo = true; DA.GetData(4, ref addForceToo);
            double scale = 99; DA.GetData(5, ref scale);

            // Priority order: the link flag wins, then a non-empty case name gives Load, and
            // otherwise the type stays Accel. For example, Link set to true with a case connected
            // gives Link, while the case name is still passed along.
            SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE type = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel ;
            if (isALink)
                type = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Link;
            else if(!string.IsNullOrEmpty(caseName))
                type = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load;
            GH_ModalAppliedLoad lc = new GH_ModalAppliedLoad(new SAPModalCaseAppliedLoad(type, (SAPResponseAnalysisAppliedLoad.DIRECTION)direction, caseName, diaph, addForceToo, scale));
            DA.SetData(0, lc);

        }
        /// <summary>
        /// Grasshopper identifies saved instances of the component by this GUID, so changing it
        /// orphans existing definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("eb36632a-fac6-431a-83e2-a65818b39d98"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.GG_beambllf;
            }
        }
    }
}
