/*
 * Builds a frequency-dependent damping curve from parallel lists of frequencies, damping values
 * and angles, and outputs it as GH_DampingData. Input 0 is an integer selecting a FREQUENCYUNITS
 * member, with named values taken from the enum's names. SolveInstance reads all four inputs by
 * index, reports a mismatch in list lengths, and wraps a SAPResponseAnalysisInterpolatedData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class fensaNoInterpolatedDampData : GH_Component
    {
        public fensaNoInterpolatedDampData()
          : base(ggConstStrings.ProjectTabNameSAP, ggConstStrings.FreqDependentDamping, ggConstStrings.FrequencyAnalysisDataNickName, ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The enum names supply both the help-text option list and the named values on the
            // integer input, so they follow the enum's declared order.
            string[] opts = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPResponseAnalysisInterpolatedData.FREQUENCYUNITS));
            pManager.AddIntegerParameter(ggConstStrings.FreqUnits, ggConstStrings.type, ggConstStrings.FrequencyUnitsHelp + ggGHBasic.createOptionString(opts), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, opts);
            pManager.AddNumberParameter(ggConstStrings.FrequencyBaseUnitData, ggConstStrings.FrequencySi, ggConstStrings.FrequencyHelp, GH_ParamAccess.list);
            pManager.AddNumberParameter(ggConstStrings.freqDampingData, ggConstStrings.dampingvalues_nickname, ggConstStrings.curveDampingValuesHelp, GH_ParamAccess.list);
            pManager.AddNumberParameter(ggConstStrings.DampingAngleData, ggConstStrings.angle_nickname, ggConstStrings.dampingAngelsHelp, GH_ParamAccess.list);
            // The three lists are optional, so an unconnected curve yields empty lists.
            pManager[1].Optional = (pManager[2].Optional = (pManager[3].Optional = true));
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggConstStrings.ResultantDampingData, ggConstStrings.InterpolatedResults, ggConstStrings.InterpolatedResultsHelp, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int freqUnits = 0;
            // The default of 0 selects the first FREQUENCYUNITS member once it is cast in the
            // constructor call below.
            DA.GetData(0, ref freqUnits);
            List<double> freq = new List<double>();
            List<double> damping = new List<double>();
            List<double> angle = new List<double>();
            DA.GetDataList(1, freq);
            DA.GetDataList(2, damping);
            DA.GetDataList(3, angle);
            // A mismatch only raises an error message; the data is still built and output. For
            // example, three frequencies with two damping values gives the error and a curve built
            // from those unequal lists.
            if (freq.Count != damping.Count || freq.Count != angle.Count)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggConstStrings.DampingDataError);
            GH_DampingData dampingData = new GH_DampingData(new SAPResponseAnalysisInterpolatedData((ZenviNia.Structure.SAP.SAPResponseAnalysisInterpolatedData.FREQUENCYUNITS)freqUnits, freq, damping, angle));
            DA.SetData(0, dampingData);
        }
        /// <summary>
        /// Write only forwards to the base implementation.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid(ggConstStrings.ComponentIDInterpolateDamping);
        protected override System.Drawing.Bitmap Icon => ggGHConfig.ResponseSpectrumOptions;
    }
}
