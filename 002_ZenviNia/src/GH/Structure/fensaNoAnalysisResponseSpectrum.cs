/*
 * Builds a response spectrum analysis case on top of an existing modal case and outputs it wrapped
 * in GH_AnalysisCase. The name and the base case are both required, and the base must be a
 * SAPLoadCaseModal; otherwise the component reports an error and outputs nothing. Applied loads
 * must also be present, while damping, period and options fall back to defaults. As in the modal
 * components, each case is allocated through pelnoVan, its ID is kept in mExistData, and ClearData
 * releases it.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure;

public class fensaNoAnalysisResponseSpectrum : ggGHComp
{
  public fensaNoAnalysisResponseSpectrum()
    : base(".Analysis - Response Spectrum", "RSpectrum", "Definition defining an area load on one or more Structural Surface for SAP Analysis", "lorbeNex", "4-Analysis")
  { }
  public override GH_Exposure Exposure => GH_Exposure.quarternary;

  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    pManager.AddTextParameter("Analysis Name", "AName", "The name of the Analysis definition or " + Environment.NewLine + " an empty string (\"\") to use the default naming convention", GH_ParamAccess.item);
    pManager.AddGenericParameter("Base Analysis Case", "BCase", "Base of Response Spectrum Analysis", GH_ParamAccess.item);
    pManager.AddGenericParameter("Response Spectra Applied Loads", "RSLoads", "Response Spectra Applied Loads", GH_ParamAccess.list);
    pManager.AddNumberParameter("Damping Coefficient", "Damping", "Uniform viscous damping coefficient for all modes", GH_ParamAccess.item, 0.1);
    pManager.AddNumberParameter("Period", "Period", "Period of Response Spectrum", GH_ParamAccess.item, 0.05);
    pManager.AddGenericParameter("Response Spectrum Options", "Options", "Response Spectrum Options" ,GH_ParamAccess.item);
    // The name, base case and loads list are required inputs. Damping, period and options may be
    // left out.
    pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
  }
  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.AddGenericParameter("Analysis", "Analysis", "Nonlinear Analysis Case to perform static analysis for Building Surface load for.", GH_ParamAccess.item);
  }

  protected override void SolveInstance(IGH_DataAccess DA)
  {
    string iGHName = "";
    GH_AnalysisCase iGHBase = null;
    double coeff = 0, period = 0.05;
    // These default modal combination options are kept unless input 5 supplies a value.
    SAPResponseSpectrumModalCombOptions options = new SAPResponseSpectrumModalCombOptions();
    GH_ResponseSpectrumOptions iGHRSOptions = new GH_ResponseSpectrumOptions();
    if (DA.GetData(0, ref iGHName) && DA.GetData(1, ref iGHBase))
    {
      // The pattern match checks the base type and binds it in one step. Any other case type goes
      // to the error branch below.
      if (iGHBase.Value is SAPLoadCaseModal loadmodal)
      {
        List<GH_ResponseSpectraAppliedLoad> tmps = new List<GH_ResponseSpectraAppliedLoad>();
        // If no loads arrive, the solve ends silently with no output and no message, unlike the
        // wrong-type case.
        if (DA.GetDataList(2, tmps))
        {
          DA.GetData(3, ref coeff);

          DA.GetData(4, ref period);
          if (DA.GetData(5, ref iGHRSOptions))
            options = iGHRSOptions.Value;
          // Each spectra load wrapper is unwrapped in input order before being passed to the
          // constructor.
          SAPLoadCaseResponseSpectrum sapCase = new SAPLoadCaseResponseSpectrum(iGHName, options, loadmodal, tmps.ConvertAll(a => a.Value), coeff, period);
          DA.SetData(0, new GH_AnalysisCase(sapCase));
          pelnoVan.allocateAnalysisCase(sapCase);
          mExistData.Add(sapCase.ID);
        }
      }
      else
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Analysis case is not a Modal Analysis case");
    }
  }
  public override Guid ComponentGuid
  {
    get { return new Guid("73FCF4AE-0367-42CF-9805-20E654D1D049"); }
  }

  protected override System.Drawing.Bitmap Icon
  { get { return Properties.Resources.thq; } }
  public override void ClearData()
  {
    for (int i = 0; i < mExistData.Count; i++)
      pelnoVan.releaseAnalysisCase(mExistData[i]);
    mExistData.Clear();
    base.ClearData();
  }
}
