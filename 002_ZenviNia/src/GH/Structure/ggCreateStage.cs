/*
 * Builds construction-stage data for a SAP structural model in Grasshopper. One component turns a
 * group, a stiffness scale and load patterns into a list of stage operations. The other wraps a
 * name, an order, operations and optional duration, notes and running flag into a SAPStage. The
 * add component outputs GH_StructStageOperation wrappers, the type the stage component reads from
 * its Operation input and unwraps back to SAPStageOperation. Each stage created is handed to
 * pelnoVan.allocateStage and its ID kept in mExistData, and ClearData later passes every recorded
 * ID to pelnoVan.releaseStage, so allocation and release stay paired across recomputes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggCreateStage : ggGHCompStructureElement
    {
        public ggCreateStage() : base(ggGHConstants.ComponentPrefix + "Create SAP Stage", "Stage", "Create a stage from model components")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        /// <summary>
        /// Only Duration, Notes and Running are marked optional. Order, Duration, Notes and Running
        /// carry defaults (1, 0 days, empty text, false) that apply when nothing is connected.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of Stage", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Order", "Order", "Order of Stage", GH_ParamAccess.item, 1);
            pManager.AddGenericParameter("Operation", "Operation", "SAP Stage Operation(s)", GH_ParamAccess.list);
            pManager.AddNumberParameter("Duration", "Duration", "Duration of stage in days", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("Notes", "Notes", "Stage notes", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Running", "Running", "Mark stage for running analysis", GH_ParamAccess.item, false);
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Stage", "Stage", "Stage", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Without a name the method ends before allocating anything, so no ID is recorded and
            // the output stays empty for this iteration.
            string name = "";
            if (DA.GetData(0, ref name))
            {
                int order = 1;
                DA.GetData(1, ref order);

                List<GH_StructStageOperation> ops = new List<GH_StructStageOperation>();
                List<SAPStageOperation> op = new List<SAPStageOperation>();
                double duration=0;
                string note = "";
                bool running = false;
                // Duration, notes and running are read only after the operation list has been
                // retrieved. If no operations arrive, the stage is still built, but with an empty
                // list and the defaults 0, empty text and false, whatever is wired to inputs 3 to
                // 5.
                if (DA.GetDataList(2, ops))
                {
                    op = ops.ConvertAll(x => x.Value);
                    DA.GetData(3, ref duration);
                    DA.GetData(4, ref note);
                    DA.GetData(5,ref running);
                }
                // The stage is registered and its ID stored before output so that ClearData can
                // release it. Dropping the Add would leave the allocation without a matching
                // release.
                var st = new SAPStage( order, name, op, duration, note, running);
                pelnoVan.allocateStage(st);
                mExistData.Add(st.ID);

                DA.SetData(0, new GH_SAPStructStage(st));
            }
        }
        /// <summary>
        /// Releases every recorded ID before emptying the list, so each stage allocated since the
        /// last clear is released once. The base call comes last and does the standard clearing.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
            {
                int guid = mExistData[i];
                pelnoVan.releaseStage(guid);
            }
            mExistData.Clear();
            base.ClearData();
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// This fixed GUID identifies the component type in saved definitions. Changing it stops
        /// existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("1f026bcb-24d3-4e88-8421-a57804e47856"); } }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ggCreateNewStage;
            }
        }
    }

    public class ggCreateStageOpAdd : ggGHCompStructureElement
    {
        public ggCreateStageOpAdd() : base(ggGHConstants.ComponentPrefix + "Create Stage Ad Op", "Add", "Create an operation to add an object group to a stage")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Group", "Gr", "SAP Group", GH_ParamAccess.item);
            pManager.AddNumberParameter("Stiff Scale", "Stiff", "Stiffness Scale factor to multiply element stiffness by", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Load Case", "Load", "Load Cases to apply in stage", GH_ParamAccess.list);
            pManager.AddNumberParameter("Load Cases Factor", "LoadF", "Load Case Factors", GH_ParamAccess.list);
            pManager.AddBooleanParameter("If New", "IfNew", "Flag to apply load to brand new instances of group", GH_ParamAccess.item, false);
            // The group and all load inputs are optional. Stiff Scale must resolve but defaults to
            // 0.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional  = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Stage Operation(s)", "Operations", "SAP Stage Operation(s)", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<SAPStageOperation> ops = new List<SAPStageOperation>();
            GH_List groupIn = new GH_List();
            double stiff = 0;
            List<GH_LoadCase> loads = new List<GH_LoadCase>();
            List<double> factors = new List<double>();

            // With no group connected, every operation targets the group named ALL instead of
            // producing nothing.
            string groupName = "ALL";
            if (DA.GetData(0, ref groupIn))
                groupName = groupIn.Value.Name;
            DA.GetData(1, ref stiff);
            // The Add_Structure operation is always created and always first in the output, even
            // when no load cases arrive.
            SAPStageOperation stiffOp = new SAPStageOperation(SAPStageOperationType.Add_Structure, SAPStageOperation.ObjectType.Group, groupName, stiff);
            ops.Add(stiffOp);
            // Load operations are made only when at least one load case arrives. The factors and
            // the IfNew flag are not read otherwise.
            if (DA.GetDataList(2, loads))
            {
                DA.GetDataList(3, factors);
                bool loadOnlyIfNew = false;
                DA.GetData(4,ref loadOnlyIfNew);
                List<SAPLoadPattern> lps = new List<SAPLoadPattern>(loads.Count);
                List<double> lpfs = new List<double>(loads.Count);
                // Loads and factors are paired by index. Missing factors become 1.0 and surplus
                // factors are ignored, e.g. three load cases with factors [0.5] give 0.5, 1.0,
                // 1.0.
                for (int i = 0; i < loads.Count; i++)
                {
                    lps.Add(loads[i].Value);
                    if (i < factors.Count)
                        lpfs.Add(factors[i]);
                    else
                        lpfs.Add(1.0);
                }
                for (int i = 0; i < lps.Count; i++)
                {
                    var lp = lps[i];
                    SAPStageOperation op = new SAPStageOperation();
                    // IfNew picks Load_Objects_If_New or Load_Objects for every load in this call,
                    // so one component never mixes the two kinds.
                    if (loadOnlyIfNew)
                        op = new SAPStageOperation(SAPStageOperationType.Load_Objects_If_New, SAPStageOperation.ObjectType.Group, groupName, SAPStageOperation.LoadType.Load, lp, lpfs[i]);
                    else
                        op = new SAPStageOperation(SAPStageOperationType.Load_Objects, SAPStageOperation.ObjectType.Group, groupName, SAPStageOperation.LoadType.Load, lp, lpfs[i]);
                    ops.Add(op);
                }
            }
            // With one stiffness operation and two loads, this yields a three-item list in
            // creation order.
            DA.SetDataList(0, new List<GH_StructStageOperation>( ops.ConvertAll(x => new GH_StructStageOperation(x))));
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("9fa04485-5a6e-4e9c-8e20-3855ce3829fb"); } }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ggStageAddOp;
            }
        }
    }
}
