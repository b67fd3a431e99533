/*
 * Turns a user-defined steady-state response function into an applied-load object for a
 * steady-state analysis. Inputs are registered in a fixed order, and SolveInstance reads them back
 * by that same index. SolveInstance first checks the function type and stops with an error if it
 * does not match. It then picks acceleration or load-case loading, depending on whether a load
 * case is connected, and adjusts the scale factor. Finally it packs everything into one
 * SAPResponseAnalysisAppliedLoad, wrapped in GH_SteadyStateAppliedLoading, on the single output.
 */
using System;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;
using ZenviNia.Structure;
using static ggGHConstants;
namespace ZenviNia.GH.Structure
{
    public class ggAppliedLoadSteadyState : ggGHComp
    {
        /// <summary>
        /// The subcategory string ends in "\\Applied" and is built the same way as in the
        /// time-history component.
        /// </summary>
        public ggAppliedLoadSteadyState() : base(mGroupPrefix + "Response" + mGroupSuffixloads, ".Load", "Define Applied Load Steady State.", ggGHConstants.Category, mGroupPrefix + "Response" + mGroupSuffixloads + "\\Applied") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Function", "F", "Response function describing steady state spectrum", GH_ParamAccess.item);
            // The direction input is an integer index, and SolveInstance casts it straight to this
            // enum, so the order of the enum decides what each index means.
            string[] funcValues = System.Enum.GetNames(typeof(SAPResponseAnalysisAppliedLoad.DIRECTION));
            int index = pManager.AddIntegerParameter("Direction", "D", "Global Coordinate" + ggGHBasic.createOptionString(funcValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, funcValues);
            pManager.AddGenericParameter("Load case", "LC", "LoadCase to apply to", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scale factor", "S", "Applied loading will be factored by this amount", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Phase angle", "PA", "", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Name", "N", "Name for analysis case", GH_ParamAccess.item);
            pManager.AddNumberParameter("Modal damping", "hm", "Added to modal damping (percentage)", GH_ParamAccess.item, 0);
            // Only the load case (index 2) and name (index 5) inputs may be left empty. With no
            // load case, SolveInstance treats the loading as acceleration.
            pManager[2].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Applied Load", "AL", "Applied Load Steady State", GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_ResponseFunction ghf = new GH_ResponseFunction();
            // If no function arrives at input 0, nothing is computed and the output stays empty.
            if (DA.GetData(0, ref ghf))
            {
                SAPFunctionSteadyStateUserDefined f;
                // Only SAPFunctionSteadyStateUserDefined is accepted. Any other function kind
                // raises an error and returns before the output is set.
                if (ghf.Value is SAPFunctionSteadyStateUserDefined)
                    f = ghf.Value as SAPFunctionSteadyStateUserDefined;
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Function needs to be Steady State User Defined");
                    return;
                }
                int iDir = 0; DA.GetData(1, ref iDir);
                GH_LoadCase ghLoadCase = null;
                // Acceleration with an empty load name is the default. A connected load case
                // switches the type to Load and supplies its name.
                SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE sapLoadType = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel;
                string loadName = "";
                if (DA.GetData(2, ref ghLoadCase))
                { sapLoadType = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load; loadName = ghLoadCase.Value.Name; }
                double scaleFactor = 1; DA.GetData(3, ref scaleFactor);
                double phaseAngle = 0; DA.GetData(4, ref phaseAngle);
                double modalDamping = 0; DA.GetData(6, ref modalDamping);
                double siScale = SolviFen.SolviFen.mScaleFromCAD;
                // Only acceleration loading in directions 0, 1 or 2 is converted by the CAD scale.
                // For example, direction 0, no load case, scale 2 and mScaleFromCAD 0.001 give
                // 0.002. With a load case connected, or with a direction index above 2, the factor
                // stays at 2.
                if (iDir == 0 || iDir == 1 || iDir == 2)
                {
                    if (String.IsNullOrEmpty(loadName))
                        scaleFactor *= siScale;
                }
                // The argument order is function name, load type, scale, load name (empty for
                // acceleration), direction, phase angle, then modal damping.
                GH_SteadyStateAppliedLoading gha = new GH_SteadyStateAppliedLoading(new SAPResponseAnalysisAppliedLoad(f.Name, sapLoadType, scaleFactor, loadName, (SAPResponseAnalysisAppliedLoad.DIRECTION)iDir, phaseAngle, modalDamping));
                DA.SetData(0, gha);
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this fixed GUID, so
        /// changing it would stop existing files from finding it.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{2A512243-71B4-480E-8A78-98C38F9F8C22}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thq; } }
    }
}
