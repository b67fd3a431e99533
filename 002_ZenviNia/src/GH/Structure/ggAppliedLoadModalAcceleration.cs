/*
 * A stripped-down modal load component that always produces an acceleration-type
 * SAPModalCaseAppliedLoad. Only the direction, diaphragm and scale come from inputs. There is no
 * load case or link choice.
 */
using Grasshopper.Kernel;
using ZenviNia.Structure;
using System;
using ZenviNia.Structure.SAP;
using static Grasshopper.Kernel.GH_ParamAccess;
using Rhino.Geometry;
using Rhino;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public class ggAppliedLoadModalAcceleration : ggGHComp
    {
        public ggAppliedLoadModalAcceleration() : base("Modal Acceleration", "ModalAccel", "Returns a modal acceleration as an applied load.", ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] lstDir = Enum.GetNames(typeof(SAPResponseAnalysisAppliedLoad.DIRECTION));
            int index = pManager.AddIntegerParameter("Input Direction", "Direction", "Direction in which the modes are applied: \n" + ggGHBasic.createOptionString(lstDir), GH_ParamAccess.item, 0);
            (pManager[index] as Param_Integer).AddNamedValues(lstDir);
            index = pManager.AddIntegerParameter("Diaphragm", "Diaph", "OPTIONAL: Diaphragm number, default is 0", GH_ParamAccess.item, 0); 
            pManager.AddNumberParameter("Scaling", "Scale", "OPTIONAL: Scale factor, default is 99", GH_ParamAccess.item, 99);
            // Index 1 is Diaphragm.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager){pManager.AddGenericParameter("Load", "Ld", "Modal Response Case", GH_ParamAccess.item);}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Inputs are read by registration position, so direction is 0, diaphragm is 1 and
            // scale is 2. If a read fails, the local defaults 0, 0 and 99 stand.
            int direction = 0; DA.GetData(0, ref direction);
            int diaph = 0; DA.GetData(1, ref diaph);
            double scale = 99; DA.GetData(2, ref scale);
            // The type is fixed to Accel, the case name is empty and add-forces is false. Only the
            // direction, diaphragm and scale vary between runs.
            GH_ModalAppliedLoad lc = new GH_ModalAppliedLoad(new SAPModalCaseAppliedLoad(SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel, (SAPResponseAnalysisAppliedLoad.DIRECTION)direction,"", diaph, false, scale));
            DA.SetData(0, lc);
        }
        public override Guid ComponentGuid { get { return new Guid("6b6cb9aa-efb6-4428-a715-4fe35ab07a17"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.GG_beambllf;
            }
        }
    }
}
