/*
 * Hidden variant of the solver options component that takes a 32-bit solver flag in place of the
 * three numeric settings. It builds SAPSolverOptions from Nature, Process and an optional override
 * case, sets m32BitSolver from the boolean input and outputs the result wrapped in
 * GH_SolverOptions. Hidden exposure keeps it out of the ribbon, but placed instances still solve.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoSolverOptions2_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Names and description match fensaNoSolverOptions; only the GUID tells the two apart.
        /// </summary>
        public fensaNoSolverOptions2_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "SAP", "Solver Options", "Create SAP Solver Options", ggGHConstants.Category, ggGHConstants.SubCategory + "SAP")
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] natures = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPSolverOptions.Nature));
            pManager.AddIntegerParameter("Nature", "N", "Nature of Analysis, Enum of type: " + ggGHBasic.createOptionString(natures), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, natures);

            string[] processes = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPSolverOptions.Process));
            pManager.AddIntegerParameter("Process", "P", "Solver Option " + "Process" + ", enumeration of type " + ggGHBasic.createOptionString(processes), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, processes);
            // The default false means input 2 normally yields data, so output depends mainly on
            // Nature and Process being present.
            pManager.AddBooleanParameter("32 Bit Solver", "32", "32 Bit Solver, also serves to disable parallel execution in pre-25 " +ggGlobal.SAP + "", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Load Case Override", "O", "Load case to analyse regardless of model selection", GH_ParamAccess.item);
            // Only the override case is optional; the three inputs before it must produce data,
            // otherwise no output is set.
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("Base Story","Base Story", "Base Story", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            int intVal = 0;
            if (DA.GetData(0, ref intVal))
            {
                // The cast is not range-checked, so an out-of-range index becomes an unnamed
                // Nature value; the same holds for Process.
                SAPSolverOptions.Nature nature = (SAPSolverOptions.Nature)intVal;
                if (DA.GetData(1, ref intVal))
                {
                    SAPSolverOptions.Process proc = (SAPSolverOptions.Process)intVal;
                    GH_Boolean b = new GH_Boolean(false);
                    if (DA.GetData(2, ref b))
                    {
                        GH_AnalysisCase ghcase = null;
                        SAPLoadCase lc = null;
                        // A missing or non-SAPLoadCase override leaves lc null, and null goes to
                        // the constructor.
                        if (DA.GetData(3, ref ghcase))
                        {
                            if (ghcase != null)
                                lc = ghcase.Value as SAPLoadCase;
                        }
                        // The object initializer sets m32BitSolver after the constructor has run,
                        // so the boolean input overrides whatever value the constructor gave it.
                        GH_SolverOptions o = new GH_SolverOptions(new SAPSolverOptions(nature, proc,lc ) { m32BitSolver = b.Value });
                        DA.SetData(0, o);
                    }
                }
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid
        {
            // This GUID differs from fensaNoSolverOptions, so both components can exist in one
            // definition.
            get { return new Guid("b78ee1e9-f012-4a92-a3b0-b154aabcd8da"); }
        }

        protected override System.Drawing.Bitmap Icon
        { get { return ggGlobal.SAPIcon; } }
    }
}
