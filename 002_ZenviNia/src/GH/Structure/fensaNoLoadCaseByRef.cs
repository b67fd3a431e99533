using System;
using System.Drawing;
using ZenviNia.Structure.SAP;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// References an analysis case by name; a nonlinear case object is used as the holder for the
    /// reference.
    /// </summary>
    public class fensaNoLoadCaseByRef : ggGHCompReference
    {
        public fensaNoLoadCaseByRef() : base("Load Case By Reference", "SAPLCByRef", "Create SAP Load Case by reference to model"){}
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of Load Case", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Analysis Case ByRef", "SAPACaseByRef", "SAP Analysis Case ByRef", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Read as GH_String so that text.Value can be passed on directly; GetData returning
            // true means text is not null.
            GH_String text = null;
            if (DA.GetData(0, ref text))
            {
                SAPLoadCaseNonLinear sLCase = new SAPLoadCaseNonLinear(text.Value);
                GH_AnalysisCaseNL aCase  = new GH_AnalysisCaseNL(sLCase);
                DA.SetData(0, aCase);
                // Allocation comes after the wrapper is created, so the ID recorded below is taken
                // after allocation.
                pelnoVan.allocateAnalysisCase(sLCase);
                sLCase.Status = ZenviNia.Structure.StructObj.STATUS.EXTERNAL;
                mExistData.Add(sLCase.ID);
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("F32473F6-47FD-4ae6-AC9A-38687A7F07B0"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.LoadCaseRef; }
        }
        /// <summary>
        /// Releases allocated analysis cases through releaseAnalysisCase, matching
        /// allocateAnalysisCase in SolveInstance.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseAnalysisCase(id);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
