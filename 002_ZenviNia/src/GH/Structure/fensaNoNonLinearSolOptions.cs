/*
 * Gathers ten nonlinear solver settings and packages them as a SAPNonLinearSolutionOptions wrapped
 * in GH_NonLinearSolutionOptions. Unlike the analysis components, it registers nothing with
 * pelnoVan and keeps no per-solve state, so nothing needs releasing when data is cleared. Every
 * input carries a default, so the output appears unless an input holds no usable value.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure;

public class fensaNoNonLinearSolOptions : GH_Component
{
  public fensaNoNonLinearSolOptions()
    : base(".NL Solution Options", "NLSolOptions", "Generates Nonlinear Solution Options for SAP Analysis", "lorbeNex", "4-Analysis")
  { }
  public override GH_Exposure Exposure => GH_Exposure.tertiary;

  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    // SolveInstance reads these inputs by index, so their order here must match the argument order
    // passed to SAPNonLinearSolutionOptions.
    pManager.AddIntegerParameter("Max Total Steps", "MSteps", "Max Total Steps", GH_ParamAccess.item, 200);
    pManager.AddIntegerParameter("Max Null Steps", "NULLLimit", "Max Null Steps", GH_ParamAccess.item, 50);
    pManager.AddIntegerParameter("Max Iterations Per Step", "MIters", "Max Iterations Per Step", GH_ParamAccess.item, 10);
    pManager.AddIntegerParameter("Max Iterations Per Event", "NULLLimit", "Max Iterations Per Event", GH_ParamAccess.item, 40);
    pManager.AddNumberParameter("Relative Convergence Tolerance", "Tol", "Relative Convergence Tolerance", GH_ParamAccess.item, 1E-4);
    pManager.AddBooleanParameter("Force Convergence Check","FConvergence", "Force Convergence Check", GH_ParamAccess.item,true);
    pManager.AddNumberParameter("Relative Force Error Tolerance","FEConvergence", "Relative Force Error Tolerance", GH_ParamAccess.item, 0.01);
    pManager.AddIntegerParameter("Iterations per Newton-Raphson update","MSteps", "Iterations per Newton-Raphson update", GH_ParamAccess.item, 20);
    // Per its description, this value is a minimum line search acceleration factor between 0 and
    // 1, where 1 means no line search acceleration.
    pManager.AddNumberParameter("Newton-Raphson tolerance", "FEConvergence", "Specifies the minimum line search acceleration factor. Specify a value between 0 and 1. A value of 1 requires no line search acceleration. Smaller values provide more conservative line search acceleration.", GH_ParamAccess.item, 0.1);
    pManager.AddNumberParameter("Golden section factor", "MSteps", "Golden section factor", GH_ParamAccess.item, 1.618);
  }
  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.AddGenericParameter("Solution Options", "SolOptions", "Solution Options", GH_ParamAccess.item);
  }
  protected override void SolveInstance(IGH_DataAccess DA)
  {
    // The wrappers start null and are dereferenced only after every GetData call has succeeded.
    GH_Integer iGHMaxSteps = null, iGHFailureSteps = null, iGHMaxIterations = null, iGHMaxIterationsPerEvent = null,iGHIterationsNRUpdate = null; ;
    GH_Number iGHTolConvergence = null, iGHTolForces = null, iGHNRTol=null, iGHGoldenSectionNR=null;
    GH_Boolean iGHFConvergence = null;
    // The && chain stops at the first input that fails to read and leaves the later wrappers null.
    // In that case no output is set for this solve.
    if (DA.GetData(0, ref iGHMaxSteps) && DA.GetData(1, ref iGHFailureSteps) && DA.GetData(2, ref iGHMaxIterations)&& DA.GetData(3, ref iGHMaxIterationsPerEvent) 
      && DA.GetData(4, ref iGHTolConvergence) 
      && DA.GetData(5, ref iGHFConvergence)
      && DA.GetData(6, ref iGHTolForces) 
      && DA.GetData(7, ref iGHIterationsNRUpdate) 
      && DA.GetData(8, ref iGHNRTol) && DA.GetData(9, ref iGHGoldenSectionNR))
    {
      // Arguments follow input indices 0 to 9. For example, index 1, Max Null Steps, is the second
      // argument and defaults to 50.
      SAPNonLinearSolutionOptions sol = new SAPNonLinearSolutionOptions(iGHMaxSteps.Value, iGHFailureSteps.Value, iGHMaxIterations.Value,iGHMaxIterationsPerEvent.Value, 
        iGHTolConvergence.Value, iGHFConvergence.Value, iGHTolForces.Value, iGHIterationsNRUpdate.Value, iGHNRTol.Value, iGHGoldenSectionNR.Value);
      DA.SetData(0, new GH_NonLinearSolutionOptions(sol));
    }
  }

  public override bool Write(GH_IO.Serialization.GH_IWriter writer)
  {
    return base.Write(writer);
  }

  public override Guid ComponentGuid
  {
    get { return new Guid("44116A69-07EE-47DB-8002-FEB2E3731234"); }
  }

  protected override System.Drawing.Bitmap Icon
  { get { return Properties.Resources.th; } }

}
