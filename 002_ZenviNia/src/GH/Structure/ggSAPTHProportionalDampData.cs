/*
 * Collects a proportional damping type and six numeric coefficients: a ratio, two target period
 * and factor pairs, and a numerator factor. It outputs them as proportional damping data for the
 * damping input of the modal time-history case component. Every input has a registered default, so
 * a value is always available even with nothing connected.
 */
using System;
using System.Linq;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO;
using static ggGHConstants;

namespace ZenviNia.GH.Structure
{
    public class ggSAPTHProportionalDampData : GH_Component
    {
        public ggSAPTHProportionalDampData() : base( ggGHConstants.ComponentPrefix +"THist Proportional Damping DataX", "PTDD", "Define SAP Linear TimeHistory Proportional Damping Data", ggGHConstants.Category, ggGHConstants.SubCategory + "Loading") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] ts = Enum.GetNames(typeof(SAPTimeHistoryDampProportional.PROPORTIONALDAMPTYPE));
            // SolveInstance casts the integer from this input to PROPORTIONALDAMPTYPE, and
            // AddNamedValues lets the user pick the type by name instead of by number.
            pManager.AddIntegerParameter("Type", "IT", "Type\n" + String.Join("\n", ts), GH_ParamAccess.item,0);
            ggGHBasic.AddNamedValues((pManager[0] as Param_Integer), ts);
            pManager.AddNumberParameter("Ratio", "RI", "Ratio", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Target Period1", "TP1", "Target Period1", GH_ParamAccess.item,0.0);
            pManager.AddNumberParameter("Target Factor1", "TF1", "Target Factor1", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("Target Period2", "TP2", "Target Period2", GH_ParamAccess.item, 0.1);
            pManager.AddNumberParameter("Target Factor2", "TF2", "Target Factor2", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Numerator Factor", "F", "Numerator Factor", GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Proportional Damping Data", "PDD", "Proportional Damping Data", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These zeros are replaced by each parameter's registered default when nothing is
            // connected; for example, f1 reads 1.0 and t2 reads 0.1.
            double ratio = 0, t1 = 0, f1 = 0, t2 = 0, f2 =0, f = 0;
            int proptype = 0;
            DA.GetData(0, ref proptype);
            DA.GetData(1, ref ratio);
            DA.GetData(2, ref t1);
            DA.GetData(3, ref f1);
            DA.GetData(4, ref t2);
            DA.GetData(5, ref f2);
            DA.GetData(6, ref f);
            // Arguments are passed in input order: type, ratio, period1, factor1, period2,
            // factor2, then the numerator factor.
            GH_ModalTimeHistoryProportionalDampingData dampingData = new GH_ModalTimeHistoryProportionalDampingData(new SAPTimeHistoryDampProportional((SAPTimeHistoryDampProportional.PROPORTIONALDAMPTYPE)proptype,ratio,t1,f1,t2,f2,f));
            DA.SetData(0, dampingData);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid("379CAFB4-808B-43A4-BAE8-FD6A13A1CA3F");
        protected override System.Drawing.Bitmap Icon => THFICON_;
    }
}
