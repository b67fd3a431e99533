/*
 * Packs two parallel lists, modal indices and damping ratios, into a SAPTimeHistoryDampOverrides
 * wrapped for Grasshopper, which the modal time-history case component reads on its overrides
 * input. Both inputs are optional, so with nothing connected the overrides are built from two
 * empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using GH_IO;
using static ggGHConstants;

namespace ZenviNia.GH.Structure
{
    public class ggSAPTHDampingOverrides : GH_Component
    {
        public ggSAPTHDampingOverrides() : base(ggGHConstants.ComponentPrefix + "THist Modal Damping OverridesX", "MTDO", "Define SAP Linear TimeHistory Modal Damping Overrides", ggGHConstants.Category, ggGHConstants.SubCategory + "Loading") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Modal Cases", "MC", "Modal Case Indices", GH_ParamAccess.list);
            pManager.AddNumberParameter("Damping", "D", "Damping Ratios", GH_ParamAccess.list);
            pManager[0].Optional = pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TH Modal Damping Overrides", "MDO", "SAP Linear TimeHistory Modal Damping Overrides", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<int> indices = new List<int>();
            List<double> damping = new List<double>();
            DA.GetDataList(0, indices);
            DA.GetDataList(1, damping);
            // A length mismatch only adds an error message. The overrides object is still built
            // and output from the lists as given, for example from 3 indices and 2 ratios.
            if (indices.Count != damping.Count)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Indices and damping must be same length");
            GH_ModalTimeHistoryConstantDampOverrides dampOverrides = new GH_ModalTimeHistoryConstantDampOverrides(new SAPTimeHistoryDampOverrides(indices, damping));
            DA.SetData(0, dampOverrides);
        }
        /// <summary>
        /// Write only defers to the base component, so no extra state is serialized.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid("40A01BDD-6A18-4859-A973-7DB2633D6C84");
        protected override System.Drawing.Bitmap Icon => THFICON_;
    }
}
