/*
 * Turns a user-defined power spectral density function into a SAP response-analysis applied
 * loading for the chosen direction. A function input that is not a SAPFunctionPSDUserDefined
 * produces a warning and no output. Connecting a load case switches the type from Accel to Load
 * and supplies the case name. For the U1 to U3 directions with no load case, the factor is
 * multiplied by the CAD scale before the load is built.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.SolviFen;
using ZenviNia.Structure.SAP;
using static Grasshopper.Kernel.GH_ParamAccess;
using ZenviNia.Structure;
using Grasshopper.Kernel.Parameters;
using Rhino;

namespace ZenviNia.GH.Structure
{
    public class ggAppliedLoadPSD : ggGHComp
    {
        public ggAppliedLoadPSD() : base("PSD Earthquake", "PSDEarthquake", "Add Earthquake action based on PSD Loading.", ggGHConstants.Category, ggGHConstants.SubCategory) {}
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Power Spectral Density Function", "PSD", "PSD Function to be used, check Misc - Response Spectrum", GH_ParamAccess.item);

            string[] lstDir = Enum.GetNames(typeof(SAPResponseAnalysisAppliedLoad.DIRECTION));
            index = pManager.AddIntegerParameter("Direction", "D", "Direction of the applied function:\n" + ggGHBasic.createOptionString(lstDir), GH_ParamAccess.item, 0);
            (pManager[index] as Param_Integer).AddNamedValues(lstDir);

            pManager.AddGenericParameter("Load Case", "LC", Template.LOADCASE, GH_ParamAccess.item);
            pManager.AddNumberParameter("Scaling Factor", "SF", "Scaling Factor of the PSD", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Fraction of Critical Damping", ".", "Fraction of Critical Damping", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Function", "F", "OPTIONAL: Additional function input, not used by this component.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Quad Opt", ".", "OPTIONAL - Number of times to integrate the PSD to get the SRSS", GH_ParamAccess.item, 0);

            // Load Case (index 2) and Function (index 5) are optional. SolveInstance never reads
            // index 5.
            pManager[2].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Applied Loading", "AL", "Applied Loading", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResponseFunction fun = new GH_ResponseFunction();
            ZenviNia.Structure.SAP.SAPFunctionPSDUserDefined psd = null;
            // Everything below runs only when the first input was read, so a missing PSD leaves
            // the output empty with no message.
            if (DA.GetData(0, ref fun))
            {
                // Only the user-defined PSD type is accepted. Any other response function ends the
                // solve with a warning.
                if (fun.Value is SAPFunctionPSDUserDefined psd1)
                    psd= psd1;
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "PSD Function Not Set");
                    return;
                }

                int dirindex = 0;
                DA.GetData(1, ref dirindex);

                ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE  lType = ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel;
              
                string 
                    lcString = "";
                GH_LoadCase lc  = null;

                // Factor starts at 1, which is also the registered default for index 3.
                double Factor = 1;
                DA.GetData(3, ref Factor);
                // A connected load case turns the load into type Load and supplies the case name
                // from its value. Without a case, the type stays Accel and the name stays empty.
                if(DA.GetData(2, ref lc) )
                {
                    lType = ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load;
                    lcString = lc.Value.Name;
                }

                double fractionOfCritDamping = 0, quadOpt = 0; 
                DA.GetData(4, ref fractionOfCritDamping);
                DA.GetData(6, ref quadOpt);
                // The switch below scales only the three translational directions, and only when
                // no load case name was set. For example, with U2, no case and SF 2, the factor
                // becomes 2 × mScaleFromCAD. With a case connected, it stays 2. Every other
                // direction value leaves the factor as entered.
                double scale = SolviFen.SolviFen.mScaleFromCAD;
                switch (dirindex)
                {

                    case (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U1:
                    case (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U2:
                    case (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U3:
                        if (string.IsNullOrEmpty(lcString))
                            Factor *= scale;
                        break;
                } 

                // Only the PSD's name is passed, so the function is referenced by name rather than
                // by object.
                GH_PSDAppliedLoading psdLoad = new GH_PSDAppliedLoading(new SAPResponseAnalysisAppliedLoad(psd.Name, lType, Factor, lcString, (SAPResponseAnalysisAppliedLoad.DIRECTION)dirindex, fractionOfCritDamping, quadOpt));

                DA.SetData(0, psdLoad);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("2af1e19b-06c2-4678-a0ca-689e171e90ec"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.GG_beambllf;
            }
        }
    }
}
