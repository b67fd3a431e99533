/*
 * Collects the modal-combination settings for a response spectrum and outputs them as
 * GH_ResponseSpectrumOptions. Two integer inputs choose members of the ModalCombType and
 * DirectionalCombination enums, and the remaining inputs are numbers with defaults. SolveInstance
 * reads the six inputs by index and passes them in order to a SAPResponseSpectrumModalCombOptions.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class fensaNoResponseSpectrumOptions : GH_Component
    {
        public fensaNoResponseSpectrumOptions()
          : base(ggConstStrings.ProjectTabNameSAP, ggConstStrings.MethodType, ggConstStrings.ComponentResponseSpectrumOptionsNickName, ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The names of ModalCombType feed both the help text and the named values of input 0,
            // so index 0 means the first declared member.
            string[] comb = Enum.GetNames(typeof(SAPResponseSpectrumModalCombOptions.ModalCombType));
            pManager.AddIntegerParameter(ggConstStrings.sType, ggConstStrings.type, ggConstStrings.messType + ggGHBasic.createOptionString(comb), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, comb);
            pManager.AddNumberParameter(ggConstStrings.mess_period_shifting, ggConstStrings.mess_period_shifting, ggConstStrings.period_shifting, GH_ParamAccess.item, 1);
            pManager.AddNumberParameter(ggConstStrings.omega2, ggConstStrings.omega2, ggConstStrings.omega2_help, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(ggConstStrings.rhoValue, ggConstStrings.rhoValue, ggConstStrings.rhoDescription, GH_ParamAccess.item, 60);
            // The names of DirectionalCombination serve input 4 in the same way as the combination
            // type uses its enum names.
            string[] dircomb = Enum.GetNames(typeof(SAPResponseSpectrumModalCombOptions.DirectionalCombination));
            pManager.AddIntegerParameter(ggConstStrings.dircombtype, ggConstStrings.type, ggConstStrings.dircombtype_help + ggGHBasic.createOptionString(dircomb), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[4] as Param_Integer, dircomb);
            pManager.AddNumberParameter(ggConstStrings.gtu_percent, ggConstStrings.description, ggConstStrings.gtu_percent_help, GH_ParamAccess.item, 1);
            // All six inputs are optional and each has a default, so the component yields options
            // with nothing connected at all.
            pManager[0].Optional = (pManager[1].Optional = (pManager[2].Optional = (pManager[3].Optional = (pManager[4].Optional = (pManager[5].Optional = true)))));
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggConstStrings.ResponseSpectrumOptionsName, ggConstStrings.ResponseSpectrumOptionsNickName, ggConstStrings.Output_Help_ResponseSpectrumOptions, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These initial values repeat the registered defaults: 0, 1, 0, 60, 0 and 1.
            int combType = 0;
            double periodShifting = 1;
            double omega2 = 0;
            double rhoVal = 60;
            int dirType = 0;
            double gmtVal = 1;
            // The reads use indices 0 to 5 in registration order, so reordering or inserting an
            // input would shift every value after it.
            DA.GetData(0, ref combType);
            DA.GetData(1, ref periodShifting);
            DA.GetData(2, ref omega2);
            DA.GetData(3, ref rhoVal);
            DA.GetData(4, ref dirType);
            DA.GetData(5, ref gmtVal);
            // The two integers are cast straight to their enums. The arguments follow the input
            // order, with the directional type placed before the value of the last input.
            GH_ResponseSpectrumOptions ghRSOptions = new GH_ResponseSpectrumOptions(new SAPResponseSpectrumModalCombOptions((SAPResponseSpectrumModalCombOptions.ModalCombType)combType, periodShifting, omega2, rhoVal, (SAPResponseSpectrumModalCombOptions.DirectionalCombination)dirType, gmtVal));
            DA.SetData(0, ghRSOptions);
        }
        /// <summary>
        /// Write delegates to the base class without storing extra state.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid(ggConstStrings.ComponentIDResponseSpectrumOptions);
        protected override System.Drawing.Bitmap Icon => ggGHConfig.ResponseSpectrumOptions;
    }
}
