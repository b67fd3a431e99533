/*
 * Builds a modal eigen analysis case from Grasshopper inputs and outputs it wrapped in
 * GH_AnalysisCase. SolveInstance first reads the name and does nothing else when it is absent. The
 * other inputs fall back to local defaults that mirror the registered ones. Each new case is
 * passed to pelnoVan.allocateAnalysisCase and its ID is kept in mExistData. ClearData later
 * releases every kept ID, so each allocation is paired with a release.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure;

public class fensaNoAnalysisModalEigen : ggGHComp
{
  public fensaNoAnalysisModalEigen() : base(".Analysis - Modal Eigen", "ModalEigen", "Modal Eigen Analysis for SAP Analysis", "lorbeNex", "4-Analysis")
  { }
  public override GH_Exposure Exposure => GH_Exposure.quarternary;

  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    pManager.AddTextParameter("Analysis Name", "AName", "The name of the Analysis definition or " + Environment.NewLine + " an empty string (\"\") to use the default naming convention", GH_ParamAccess.item);
    pManager.AddGenericParameter("Base Analysis Case", "BCase", "Base Analysis Case of Type Modal Ritz for Eigen", GH_ParamAccess.item);
    pManager.AddGenericParameter("Applied Loads", "Loads", "Applied Loads", GH_ParamAccess.list);
    pManager.AddIntegerParameter("Number of Modes", "Modes", "Specifies a target number of modes to be found.", GH_ParamAccess.item, 12);
    pManager.AddIntegerParameter("Minimum Iterations", "MinIt", "Specifies a minimum number of iterations for the eigenvalue solution method.", GH_ParamAccess.item, 1);
    pManager.AddNumberParameter("Eigen Shift", "Shift", "Specify a frequency shift allowing modal analysis to be performed on a stabilized subspace", GH_ParamAccess.item, default);
    pManager.AddNumberParameter("Cutoff", "Cutoff", "Specifies the cutoff frequency for truncating the frequencies and mode shapes.", GH_ParamAccess.item, default);
    pManager.AddNumberParameter("Tolerance", "Tolerance", "Specifies a convergence tolerance for the modal mass ratios.", GH_ParamAccess.item, 1e-9);
    pManager.AddBooleanParameter("Follower Mode", "Follower Mode", "Specifies to use the follower stiffness matrix in certain eigenvalue and buckling analyses, otherwise use the initial stiffness matrix", GH_ParamAccess.item,false);
    // Only the base case and the loads may be left unconnected. Every other input except the name
    // has a default value, and without a name SolveInstance produces no output.
    pManager[1].Optional = pManager[2].Optional = true;
  }
  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.AddGenericParameter("Analysis", "Analysis", "Analysis", GH_ParamAccess.item);
  }

  protected override void SolveInstance(IGH_DataAccess DA)
  {
    string iGHName = "";
    if (DA.GetData(0, ref iGHName))
    {
      int iModes = 12, iMinIterations = 1;
      double dShift = 0, dCutoff = 0, dTol = 1e-9;
      bool bFollowerMode = false;
      GH_AnalysisCase iGHBase = null;
      SAPLoadCase hbase = null;
      // With no base input, hbase stays null and is passed on as null. A wrapped value that is not
      // a SAPLoadCase makes this cast throw.
      if (DA.GetData(1, ref iGHBase))
        hbase = (SAPLoadCase)iGHBase.Value;
      List<GH_ModalAppliedLoad> iGHDLoads = new List<GH_ModalAppliedLoad>();
      List<SAPModalCaseAppliedLoad> dloads = new List<SAPModalCaseAppliedLoad>();
      // ConvertAll unwraps each load wrapper in input order. With nothing connected, dloads stays
      // an empty list rather than null.
      if (DA.GetDataList(2, iGHDLoads))
        dloads = iGHDLoads.ConvertAll(a => a.Value);
      DA.GetData(3, ref iModes);
      DA.GetData(4, ref iMinIterations);
      DA.GetData(5, ref dShift);
      DA.GetData(6, ref dCutoff);
      DA.GetData(7, ref dTol);
      DA.GetData(8, ref bFollowerMode);
      SAPLoadCaseModalEigen sapCase = new SAPLoadCaseModalEigen(iGHName, iModes, iMinIterations, dShift, dCutoff, dTol, bFollowerMode, hbase, dloads);
      DA.SetData(0, new GH_AnalysisCase(sapCase));
      // The case is registered only after it is set on the output. Its ID is then stored so
      // ClearData can release it later.
      pelnoVan.allocateAnalysisCase(sapCase);
      mExistData.Add(sapCase.ID);
    }
  }
  public override void ClearData()
  {
    // Releases every ID recorded since the last clear, then empties the list before the base
    // clears its own data.
    for (int i = 0; i < mExistData.Count; i++)
      pelnoVan.releaseAnalysisCase(mExistData[i]);
    mExistData.Clear();
    base.ClearData();
  }
  public override Guid ComponentGuid
  {
    get { return new Guid("E8D69EEE-6220-421B-8299-A40505DF6E72"); }
  }

  protected override System.Drawing.Bitmap Icon
  { get { return Properties.Resources.thq; } }
}
