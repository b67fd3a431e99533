/*
 * Builds an earthquake applied load from a response spectrum, a direction, a scaling factor and a
 * time offset, and outputs it as a GH_ResponseSpectraAppliedLoad. The spectrum is carried only by
 * its name. For the U1 to U3 directions, the factor is always multiplied by the CAD scale, with no
 * load-case condition.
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
    public class ggAppliedLoadResponseSpectrum : ggGHComp
    {
        public ggAppliedLoadResponseSpectrum() : base("Earthquake", "Earthquake", "Add Earthquake action based on Response Spectrum.", ggGHConstants.Category, ggGHConstants.SubCategory) {}
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Response Spectrum", "RS", "Response Spectrum to be used, check Misc - Response Spectrum", GH_ParamAccess.item);

            string[] lstDir = Enum.GetNames(typeof(SAPResponseAnalysisAppliedLoad.DIRECTION));
            index = pManager.AddIntegerParameter("Direction", "D", "Direction of the earthquake:\n" + ggGHBasic.createOptionString(lstDir), GH_ParamAccess.item, 0);
            (pManager[index] as Param_Integer).AddNamedValues(lstDir);

            pManager.AddNumberParameter("Scaling Factor", "SF", "Scaling Factor of the Record", GH_ParamAccess.item, 1);

            //OPTIONAL
            pManager.AddGenericParameter("Time Function", "TF", "OPTIONAL: Time varying function that controls the amplitude of the earthquake:\n" +
                " - If left empty, the function is 1 for all times, and the amplitude of the earthquake is constant.\n" +
                " - If used, it should match the name of an existing time history, and the amplitude of the earthquake will vary with time.", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Time Offset", "To", "OPTIONAL: The start time of the load, relative to the load-case start time.\n- Default is 0.0.", GH_ParamAccess.item, 0);

            // Indices 2, 3 and 4 are Scaling Factor, Time Function and Time Offset. Only the
            // spectrum and the direction must be supplied.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Earthquake", "E", "Earthquake action", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResponseSpectra spec = new GH_ResponseSpectra();
            // Without a spectrum, nothing is set on the output.
            if (DA.GetData(0, ref spec))
            {
                int dirindex = 0;
                DA.GetData(1, ref dirindex);

                double Factor = 1;
                DA.GetData(2, ref Factor);

                double timeoffset = 0;
                // Index 4 is Time Offset. The time-function input at index 3 is not read here.
                DA.GetData(4, ref timeoffset);

                double scale = SolviFen.SolviFen.mScaleFromCAD;
                // Example: with U1 and SF 1.5, the stored factor is 1.5 × mScaleFromCAD. Any other
                // direction value keeps 1.5.
                switch (dirindex)
                {
                    case (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U1:
                    case (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U2:
                    case (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U3:
                        Factor *= scale;
                        break;
                }

                // The argument order is name, factor, time offset, then direction.
                GH_ResponseSpectraAppliedLoad responseSpectrumAppliedLoad = new GH_ResponseSpectraAppliedLoad(new SAPResponseSpectrumAppliedLoad(spec.Value.Name, Factor, timeoffset, (SAPResponseAnalysisAppliedLoad.DIRECTION)dirindex));

                DA.SetData(0, responseSpectrumAppliedLoad);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("a237b9da-ed03-4bf5-a377-9956638ad97c"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.GG_beambllf;
            }
        }
    }
}
