/*
 * Builds interpolated damping data from a damping-type index and parallel lists of rates and
 * damping ratios. It outputs the result wrapped as GH_ModalTimeHistoryInterpolatedDampingData, one
 * of the two damping-data kinds that the modal time-history case component accepts on its damping
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO;
using static ggGHConstants;

namespace ZenviNia.GH.Structure
{
    public class ggSAPTHInterpolatedDampData : GH_Component
    {
        public ggSAPTHInterpolatedDampData() : base( ggGHConstants.ComponentPrefix+ "THist Interpolated Damping DataX", "ITDD", "Define SAP Linear TimeHistory Interpolted Damping Data", ggGHConstants.Category, ggGHConstants.SubCategory + "Loading") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Type names come from DAMPTYPE, and SolveInstance casts the chosen integer back to
            // that enum, so the first listed name corresponds to value 0.
            string[] ts = Enum.GetNames(typeof(SAPTimeHistoryInterpolatedData.DAMPTYPE));
            pManager.AddIntegerParameter("Type", "T", "Type\n" + String.Join("\n", ts), GH_ParamAccess.item,0);
            ggGHBasic.AddNamedValues((pManager[0] as Param_Integer), ts);
            pManager.AddNumberParameter("Rate", "R", "Rate", GH_ParamAccess.list);
            pManager.AddNumberParameter("Damping", "D", "Damping Ratio", GH_ParamAccess.list);
            // Rates and damping may be left empty, while the type input falls back to its default
            // of 0.
            pManager[1].Optional = pManager[2].Optional= true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Interpolated Damping Data", "INI", "Interpolated Damping Data", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int dampType = 0;
            DA.GetData(0, ref dampType);
            List<double> rates = new List<double>(), damping = new List<double>();
            DA.GetDataList(1, rates);
            DA.GetDataList(2, damping);
            // A count mismatch is reported but does not stop the method; the data object is still
            // created from both lists as they are.
            if (rates.Count != damping.Count)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Rate and damping inputs must be same length");
            GH_ModalTimeHistoryInterpolatedDampingData dampingData = new GH_ModalTimeHistoryInterpolatedDampingData(new SAPTimeHistoryInterpolatedData((SAPTimeHistoryInterpolatedData.DAMPTYPE)dampType, rates, damping));
            DA.SetData(0, dampingData);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid("F2C69D11-6014-42E3-B740-B04D2B924623");
        protected override System.Drawing.Bitmap Icon => THFICON_;
    }
}
