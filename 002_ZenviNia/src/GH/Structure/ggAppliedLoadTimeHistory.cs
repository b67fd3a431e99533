/*
 * Builds an applied-load object for a modal time-history analysis from a user-defined time-history
 * function. Inputs are registered in a fixed order and read back by index in SolveInstance. That
 * method rejects any function other than a user-defined time history. It then chooses acceleration
 * or load-case loading from whether a load case is given, and scales acceleration loads in the
 * first three directions by the CAD factor. The result is one SAPResponseAnalysisAppliedLoad,
 * built with arrival time and mode variation and wrapped in GH_ModalTimeHistoryAppliedLoading.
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
    public class ggAppliedLoadTimeHistory : ggGHComp
    {
        /// <summary>
        /// The subcategory matches the steady-state component, so both applied-load components are
        /// filed under the same "\\Applied" group.
        /// </summary>
        public ggAppliedLoadTimeHistory() : base(mGroupPrefix + "Modal Time History" + mGroupSuffixloads, ".Load", "Define Applied Load Modal Time History.", ggGHConstants.Category, mGroupPrefix + "Response" + mGroupSuffixloads + "\\Applied") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Function", "F", "Response function describing modal spectrum", GH_ParamAccess.item);
            // The integer direction index is cast directly to this enum in SolveInstance, so
            // reordering the enum changes what every saved index means.
            string[] funcValues = System.Enum.GetNames(typeof(SAPResponseAnalysisAppliedLoad.DIRECTION));
            int index = pManager.AddIntegerParameter("Direction", "D", "Global Coordinate" + ggGHBasic.createOptionString(funcValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, funcValues);
            pManager.AddGenericParameter("Load case", "LC", "LoadCase to apply to", GH_ParamAccess.item);
            pManager.AddNumberParameter("Scale factor", "S", "Applied loading will be factored by this amount", GH_ParamAccess.item, 1);
            // Arrival time defaults to 1, and the local variable in SolveInstance starts from the
            // same value.
            pManager.AddNumberParameter("Arrival time", "t0", "Arrival time", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Mode variation", "MV", "Spatial variation of excitation over height", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Name", "N", "Name for analysis case", GH_ParamAccess.item);
            pManager.AddNumberParameter("Modal damping", "hm", "Added to modal damping (percentage)", GH_ParamAccess.item, 0);
            // The load case (index 2) and name (index 6) inputs are optional. Leaving the load
            // case empty makes the load an acceleration.
            pManager[2].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Applied Load", "AL", "Applied Load Time History", GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_ResponseFunction ghf = new GH_ResponseFunction();
            // Without a function at input 0 the method does nothing and leaves the output empty.
            if (DA.GetData(0, ref ghf))
            {
                SAPFunctionTimeHistoryUserDefined f;
                // Only SAPFunctionTimeHistoryUserDefined passes. Other response functions raise an
                // error and return with no output.
                if (ghf.Value is SAPFunctionTimeHistoryUserDefined)
                {
                    f = ghf.Value as SAPFunctionTimeHistoryUserDefined;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input Function needs to be Time History User Defined");
                    return;
                }
                int iDir = 0; DA.GetData(1, ref iDir);
                GH_LoadCase ghLoadCase = null;
                // Acceleration is assumed until a load case is read, which switches the type to
                // Load and supplies the load name.
                SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE sapLoadType = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel;
                string loadName = "";
                if (DA.GetData(2, ref ghLoadCase))
                { sapLoadType = SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load; loadName = ghLoadCase.Value.Name; }
                double scaleFactor = 1; DA.GetData(3, ref scaleFactor);
                double arrivalTime = 1; DA.GetData(4, ref arrivalTime);
                double modeVariation = 0; DA.GetData(5, ref modeVariation);
                double phaseAngle = 0; DA.GetData(7, ref phaseAngle);
                double siScale = SolviFen.SolviFen.mScaleFromCAD;
                // The CAD conversion applies only when there is no load case and the direction
                // index is 0, 1 or 2. For example, scale 3 with mScaleFromCAD 0.01 gives 0.03,
                // while a connected load case leaves 3 unchanged.
                if (iDir == 0 || iDir == 1 || iDir == 2)
                {
                    if (String.IsNullOrEmpty(loadName))
                        scaleFactor *= siScale;
                }
                // This constructor overload takes arrival time and mode variation before the phase
                // angle, and it has no modal damping argument.
                GH_ModalTimeHistoryAppliedLoading gha = new GH_ModalTimeHistoryAppliedLoading(new SAPResponseAnalysisAppliedLoad(f.Name, sapLoadType, scaleFactor, loadName, (SAPResponseAnalysisAppliedLoad.DIRECTION)iDir, arrivalTime, modeVariation, phaseAngle));
                DA.SetData(0, gha);
            }
        }
        /// <summary>
        /// This GUID ties the component to saved definitions and must stay fixed for them to load.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{C7041085-2665-4E8E-8289-1EA6C9D7C09B}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thq; } }
    }
}
