/*
 * Packs frequency-sweep settings into a GH_FrequencyOptions output for the load-case components to
 * consume. SolveInstance reads the step, the base frequency and the step count, an optional modal
 * case, a boolean flag, and two number lists. It builds one SAPResponseAnalysisFrequencyData from
 * these values. Nothing is allocated or tracked.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class fensaNoFreqData : GH_Component
    {
        public fensaNoFreqData()
          : base(ggConstStrings.ProjectTabNameSAP, ggConstStrings.FrequencyAnalysisData, ggConstStrings.FrequencyAnalysisDataNickName, ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The first three inputs default to step 0, base frequency 1 and a count of 1. The
            // local defaults in SolveInstance match these values.
            pManager.AddNumberParameter(ggConstStrings.FrequencyStep, ggConstStrings.FrequencyStepNickName, ggConstStrings.FrequencyStepHelp, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(ggConstStrings.BaseFrequency, ggConstStrings.BaseFrequencyNickName, ggConstStrings.FundamentalFrequency, GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(ggConstStrings.numStep, ggConstStrings.numStepNickName, ggConstStrings.numStepHelp, GH_ParamAccess.item, 1);
            pManager.AddGenericParameter(ggConstStrings.sfOld, ggConstStrings.sfOldNickName, ggConstStrings.LoadCaseHelp, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ggConstStrings.cData, ggConstStrings.cDataNickName, ggConstStrings.CalculateDirectResponse, GH_ParamAccess.item, false);
            pManager.AddNumberParameter(ggConstStrings.referencenodeDescription, ggConstStrings.referencenodeNickname, ggConstStrings.referencenodeHelp, GH_ParamAccess.list);
            pManager.AddNumberParameter(ggConstStrings.skipFrequencyDescription, ggConstStrings.skipFrequencyNickName, ggConstStrings.skipFrequencyHelp, GH_ParamAccess.list);
            // Only the flag and the two lists are marked optional. The modal case at index 3 is
            // not, yet SolveInstance still tolerates its absence.
            pManager[4].Optional = (pManager[5].Optional = (pManager[6].Optional = true));
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggConstStrings.FrequencyAnalysisDataName, ggConstStrings.FrequencyAnalysisDataOutputNickName, ggConstStrings.FrequencyAnalysisDataOutputHelp, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double freqStep = 0;
            double baseFreq = 1;
            int numStep = 1;
            bool oldLogic = false;
            // Both lists stay empty when their inputs carry no data, and empty lists are then
            // passed on.
            List<double> referencenode = new List<double>();
            List<double> skipFreq = new List<double>();
            DA.GetData(ggConstStrings.FrequencyStep, ref freqStep);
            DA.GetData(ggConstStrings.BaseFrequency, ref baseFreq);
            DA.GetData(ggConstStrings.numStep, ref numStep);
            SAPLoadCaseModal modal = null;
            GH_AnalysisCase modalCase = null;
            // A connected case is only accepted when its value is a SAPLoadCaseModal. A PSD case,
            // for example, leaves modal null, and the name passed becomes the empty string.
            if (DA.GetData(ggConstStrings.sfOld, ref modalCase) && modalCase.Value is SAPLoadCaseModal)
                modal = modalCase.Value as SAPLoadCaseModal;
            // The cData input is read into oldLogic and forwarded as the constructor's fifth
            // argument.
            DA.GetData(ggConstStrings.cData, ref oldLogic);
            DA.GetDataList(ggConstStrings.referencenodeDescription, referencenode);
            DA.GetDataList(ggConstStrings.skipFrequencyDescription, skipFreq);
            // Only the modal case's name is stored, not the case object itself.
            GH_FrequencyOptions frequencyData = new GH_FrequencyOptions(new SAPResponseAnalysisFrequencyData(freqStep, baseFreq, numStep, modal == null ? "" : modal.Name, oldLogic, referencenode, skipFreq));
            DA.SetData(0, frequencyData);
        }
        /// <summary>
        /// Write adds nothing of its own and returns the base serialization result.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid(ggConstStrings.ComponentIDFrequencyAnalysisData);
        protected override System.Drawing.Bitmap Icon => ggGHConfig.ResponseSpectrumOptions;
    }
}
