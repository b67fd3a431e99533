/*
 * Builds a Ritz modal analysis case from a name, an optional base case, optional applied loads, a
 * target vector count and a minimum iteration count, and outputs it wrapped in GH_AnalysisCase.
 * The flow matches the eigen component: the name gates the whole solve, and each created case is
 * allocated through pelnoVan with its ID recorded in mExistData. ClearData then releases those
 * IDs.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure;

public class fensaNoAnalysisModalRitz : ggGHComp
{
  public fensaNoAnalysisModalRitz() : base(".Analysis - Modal Ritz", "ModalRitz", "Ritz Modal Analysis for SAP Analysis", "lorbeNex", "4-Analysis")
  { }
  public override GH_Exposure Exposure => GH_Exposure.quarternary;

  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    pManager.AddTextParameter("Analysis Name", "AName", "The name of the Analysis definition or " + Environment.NewLine + " an empty string (\"\") to use the default naming convention", GH_ParamAccess.item);
    pManager.AddGenericParameter("Base Analysis Case", "BCase", "Base Analysis Case of Type Modal Ritz for Ritz", GH_ParamAccess.item);
    pManager.AddGenericParameter("Applied Loads", "Loads", "Applied Loads", GH_ParamAccess.list);
    pManager.AddIntegerParameter("Number of RITZ vectors", "Ritz", "Specifies a target number of RITZ vectors to be found.", GH_ParamAccess.item, 12);
    pManager.AddIntegerParameter("Minimum Iterations", "MinIt", "Specifies a minimum number of iterations for the RITZ subspace solution method.", GH_ParamAccess.item, 1);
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
      // These match the registered defaults, so an empty count input still yields 12 vectors and 1
      // iteration.
      int iModes = 12, iMinIterations=1;
      GH_AnalysisCase iGHBase = null;
      SAPLoadCase hbase = null;
      // Without a base case, hbase is passed on as null. A value that is not a SAPLoadCase makes
      // the cast throw.
      if (DA.GetData(1, ref iGHBase))
        hbase = (SAPLoadCase)iGHBase.Value;
      List<GH_ModalAppliedLoad> iGHDLoads = new List<GH_ModalAppliedLoad>();
      List<SAPModalCaseAppliedLoad> dloads = new List<SAPModalCaseAppliedLoad>();
      if (DA.GetDataList(2, iGHDLoads))
        dloads = iGHDLoads.ConvertAll(a => a.Value);
      DA.GetData(3, ref iModes);
      DA.GetData(4, ref iMinIterations);
      // Here iModes carries the Ritz vector count read from input 3.
      SAPLoadCaseModalRitz sapCase = new SAPLoadCaseModalRitz(iGHName, iModes, iMinIterations, hbase, dloads);
      DA.SetData(0, new GH_AnalysisCase(sapCase));
      pelnoVan.allocateAnalysisCase(sapCase);
      mExistData.Add(sapCase.ID);
    }
  }
  public override void ClearData()
  {
    // Every allocation recorded in SolveInstance is released here once, before the list is
    // emptied.
    for (int i = 0; i < mExistData.Count; i++)
      pelnoVan.releaseAnalysisCase(mExistData[i]);
    mExistData.Clear();
    base.ClearData();
  }
  public override Guid ComponentGuid
  {
    get { return new Guid("08F2FA64-31C1-44C4-8A1A-C5846DCFDD12"); }
  }

  protected override System.Drawing.Bitmap Icon
  { get { return Properties.Resources.thq; } }
}
