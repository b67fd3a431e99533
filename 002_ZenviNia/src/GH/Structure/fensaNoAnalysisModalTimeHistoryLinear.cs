/*
 * Builds a linear modal time-history load case from the Grasshopper inputs and outputs it wrapped
 * as a GH_AnalysisCase. SolveInstance requires a name and a modal case. It gathers the optional
 * applied loads, step count, step size, constant damping ratio, modal damping overrides and one
 * damping-data object, then passes them all to the SAPLoadCaseModalTimeHistoryLinear constructor.
 * Each built case goes to pelnoVan.allocateAnalysisCase and its ID is kept in mExistData.
 * ClearData later releases every recorded ID before the base clears its data, so each allocation
 * is paired with a release.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO;
using Grasshopper.Kernel.Parameters;
using static ggGHConstants;

namespace ZenviNia.GH.Structure
{
    public class fensaNoAnalysisModalTimeHistoryLinear : ggGHComp
    {
        public fensaNoAnalysisModalTimeHistoryLinear() : base(ggGHConstants.ComponentPrefix + "Modal History CaseX", "MTH", "Define SAP Modal THistory Analysis Case", ggGHConstants.Category, ggGHConstants.SubCategory + "Analysis") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Prev Case" + HISTORYCASEPRIME_, "CPre", "Previous History Case (STATIC/NONLINEAR/MODAL)", GH_ParamAccess.item);
            pManager.AddGenericParameter("And Mode Shapes Case", "CMod", "Modal Case", GH_ParamAccess.item);
            // Motion-type names come from the enum, and SolveInstance casts the integer from input
            // 3 straight to MOTIONTYPE, so picking the first listed name gives value 0.
            string[] ts = Enum.GetNames(typeof(SAPLoadCaseModalTimeHistoryLinear.MOTIONTYPE));
            pManager.AddIntegerParameter("Motion Type", "MTy", "Motion Type\n" + String.Join("\n", ts), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues((pManager[3] as Param_Integer), ts);
            pManager.AddGenericParameter("Applied Loading", "ALd", "Applied Loading Parameters", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Num Steps", "NSt", "Number of Steps", GH_ParamAccess.item, 100);
            pManager.AddNumberParameter("Step Size", "dt", "Integration step size (seconds)", GH_ParamAccess.item, 0.1);
            pManager.AddNumberParameter("Constant Damping", "CDa", "Constant damping ratio of every mode", GH_ParamAccess.item, 0.05);
            pManager.AddGenericParameter("Constant Damping Overrides", "CDO", "Constant Modal Damping Overrides", GH_ParamAccess.item);
            pManager.AddGenericParameter("Damping Data", "DD", "Damping Data", GH_ParamAccess.item);
            // Grafting input 4 puts each incoming applied-loading item on its own branch.
            pManager[4].DataMapping = GH_DataMapping.Graft;
            // The previous case, applied loading, step count, overrides and damping data may be
            // left unconnected; the name and modal case must be supplied.
            pManager[1].Optional = pManager[4].Optional = pManager[5].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case" + HISTORYCASEPRIME_, "HC", "Load Case" + HISTORYCASEPRIME_, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List <GH_ModalTimeHistoryAppliedLoading> oaload = new List<GH_ModalTimeHistoryAppliedLoading>();
            List<SAPResponseAnalysisAppliedLoad> load = new List<SAPResponseAnalysisAppliedLoad>();
            GH_ModalTimeHistoryConstantDampOverrides gghdo = new GH_ModalTimeHistoryConstantDampOverrides();

            string name = "";
            // Without a name nothing is output and no case is allocated.
            if (DA.GetData(0, ref name))
            {
                GH_AnalysisCase static_ = null;
                DA.GetData(1, ref static_);
                SAPLoadCaseModal modal = null;
                GH_AnalysisCase gca_modal = null;
                // A missing modal case ends the solution quietly, while a connected value that is
                // not a SAPLoadCaseModal raises the error below.
                if (!DA.GetData(2, ref gca_modal))
                    return;
                if ((gca_modal.Value as SAPLoadCaseModal) != null)
                    modal = (gca_modal.Value as SAPLoadCaseModal);
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input : Mode Shapes Case , requires a valid modal case");
                    return;
                }
                int mt = 1;
                DA.GetData(3, ref mt);
                // Applied loads are unwrapped from their goo only when input 4 yielded data;
                // otherwise load stays an empty list.
                if (DA.GetDataList(4, oaload))
                    load = oaload.ConvertAll(x => x.Value);
                int ns = 100;
                DA.GetData(5, ref ns);
                double step = 0.1;
                DA.GetData(6, ref step);
                // The constant damping ratio from input 7 is held here and passed to the
                // constructor as its second argument.
                double tmax = 0.05;
                DA.GetData(7, ref tmax);
                SAPTimeHistoryDampOverrides over = null;
                if (DA.GetData(8, ref gghdo))
                    over = gghdo.Value;
                SAPTimeHistoryInterpolatedData interp = null;
                SAPTimeHistoryDampProportional prop = null;
                IGH_Goo gg = null;
                // Input 9 accepts either interpolated or proportional damping data. The type test
                // fills at most one of interp or prop, and any other goo type leaves both null.
                if (DA.GetData(9, ref gg))
                {
                    var itd = gg as GH_ModalTimeHistoryInterpolatedDampingData;
                    if (itd != null)
                        interp = itd.Value;
                    else
                    {
                        var ptd = gg as GH_ModalTimeHistoryProportionalDampingData;
                        if (ptd != null)
                            prop = ptd.Value;
                    }
                }
                // Only the modal case's Name is handed to the new case, not the modal object
                // itself.
                SAPLoadCaseModalTimeHistoryLinear lc = new SAPLoadCaseModalTimeHistoryLinear(name, tmax, modal.Name, (SAPLoadCaseModalTimeHistoryLinear.MOTIONTYPE)mt, ns, step,over,interp, prop, load);
                DA.SetData(0, new GH_AnalysisCase(lc));
                // Registering the case and recording its ID lets ClearData release it when the
                // component recomputes.
                pelnoVan.allocateAnalysisCase(lc);
                mExistData.Add(lc.ID);
            }

        }
        public override Guid ComponentGuid => new Guid("27548B6A-F650-42A6-B5F0-47C162260DCF");
        protected override Bitmap Icon => Properties.Resources.thq;
        public override void ClearData()
        {
            // Every ID allocated by earlier solutions is released before the list is emptied,
            // matching each allocation made in SolveInstance.
            for (int i = 0; i < mExistData.Count; ++i)
            {
                int id = mExistData[i];
                pelnoVan.releaseAnalysisCase(id);
            }
            mExistData.Clear();
            base.ClearData();
        }
    }
}
