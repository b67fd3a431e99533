/*
 * Component that assembles SAPSolverOptions from integer-coded Nature and Process choices, an
 * optional override load case and three optional numeric settings. The result is output wrapped in
 * GH_SolverOptions. Nature and Process must both yield data, otherwise nothing is output. Each
 * numeric setting is written only when its input has a value; otherwise the value set by the
 * SAPSolverOptions constructor stays.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoSolverOptions : GH_Component
    {
        public fensaNoSolverOptions() : base(ggGHConstants.ComponentPrefix + "SAP", "Solver Options", "Create SAP Solver Options", ggGHConstants.Category, ggGHConstants.SubCategory + "SAP")
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] natures = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPSolverOptions.Nature));
            // The default 0 selects the first name from Enum.GetNames; the named values let the
            // user pick an entry by name.
            pManager.AddIntegerParameter("Nature", "N", "Nature of Analysis, Enum of type: " + ggGHBasic.createOptionString(natures), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, natures);

            string[] processes = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPSolverOptions.Process));
            pManager.AddIntegerParameter("Process", "P", "Solver Option " + "Process" + ", enumeration of type " + ggGHBasic.createOptionString(processes), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, processes);

            pManager.AddIntegerParameter("Parallel Runs", "R", "Solver Option " + "Parallel Runs", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Max Response File Size", "F", "Solver Option " + "Max Response File Size", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Analysis Threads", "T", "Solver Option " + "Analysis Threads", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Case Override", "O", "Load case to analyse regardless of model selection", GH_ParamAccess.item);
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("Solver Options", "Options", "Solver Options", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // One variable is reused for every integer input; each GetData overwrites it only on
            // success, and each use is guarded by that call's result.
            int intVal = 0;
            if (DA.GetData(0, ref intVal))
            {
                // The enum cast does not range-check, so an index past the last name passes
                // through as an unnamed Nature value; the same holds for Process below.
                SAPSolverOptions.Nature nature = (SAPSolverOptions.Nature)intVal;
                if (DA.GetData(1, ref intVal))
                {
                    SAPSolverOptions.Process proc = (SAPSolverOptions.Process)intVal;
                    GH_AnalysisCase ghcase = null;
                    SAPLoadCase lc = null;
                    // The override is taken only when the item's Value is a SAPLoadCase; otherwise
                    // lc stays null and null goes to the constructor.
                    if (DA.GetData(5, ref ghcase) && ghcase != null)
                        lc = ghcase.Value as SAPLoadCase;
                    SAPSolverOptions options = new SAPSolverOptions(nature, proc, lc);
                    if (DA.GetData(2, ref intVal))
                    {
                        // The allowed range is 0 to 8 inclusive: 8 is accepted, while 9 or -1
                        // stops the solution with an error and no output.
                        if (intVal < 0 || intVal > 8)
                        { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Parallel Runs of " + intVal + " is outside of allowable range [0,8]"); return; }
                        options.NumberParallelRuns = intVal;
                    }
                    if (DA.GetData(3, ref intVal))
                        options.MaximumSizeResponseFile = intVal;
                    if (DA.GetData(4, ref intVal))
                        options.NumberAnalysisThreads = intVal;
                    GH_SolverOptions o = new GH_SolverOptions(options);
                    DA.SetData(0, o);
                }
            }
        }

        /// <summary>
        /// Only the base state is written; the options are rebuilt from the inputs on each
        /// solution.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("b53512b7-5457-45ec-8017-a9d557af20be"); }
        }

        protected override System.Drawing.Bitmap Icon
        { get { return ggGlobal.SAPIcon; } }
    }
}
