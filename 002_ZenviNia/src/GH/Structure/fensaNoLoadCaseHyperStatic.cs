/*
 * A Grasshopper component builds a SAPLoadCaseHyperStatic from a name and an existing static load
 * case, which it references only by that case's Name. Any other kind of analysis case raises an
 * error message and produces no output. Each case built is allocated through pelnoVan and its ID
 * kept in mExistData, and ClearData releases all of them.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Properties;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public partial class fensaNoLoadCaseHyperStatic : ggGHComp
    {
        private const string CommandName = nameof(fensaNoLoadCaseHyperStatic);
        private const string CommandDescription = nameof(CommandDescription);
        private const string CommandHelp = nameof(CommandHelp);
        /// <summary>
        /// The base constructor takes the prefixed class name, the nickname "LSH", the description
        /// constant, the category, and the subcategory joined with CommandHelp.
        /// </summary>
        public fensaNoLoadCaseHyperStatic() : base(ggGHConstants.ComponentPrefix + CommandName, "LSH", CommandDescription, ggGHConstants.Category, ggGHConstants.SubCategory + CommandHelp) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Load Case Name", GH_ParamAccess.item); 
            pManager.AddGenericParameter("Load Case", "LC", "Static Load Case providing initial conditions", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case", "LC", "Load Case", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            
            GH_AnalysisCase gh = null;
            // Both inputs are required, and a missing one ends the solve with nothing allocated.
            if (!DA.GetData(1, ref gh))
                return;
            // The as-cast yields null for any analysis case that is not a SAPLoadCaseStatic, which
            // triggers the error below.
            ZenviNia.Structure.SAP.SAPLoadCaseStatic glcBase = gh.Value as ZenviNia.Structure.SAP.SAPLoadCaseStatic;
            if (glcBase == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Load Case[1] is not of expected type.  It should be a static Load Case");
                return;
            }
            // Only the base case's Name is passed, so the hyperstatic case refers to it by name.
            ZenviNia.Structure.SAP.SAPLoadCaseHyperStatic lc = new ZenviNia.Structure.SAP.SAPLoadCaseHyperStatic(name, glcBase.Name);
            GH_AnalysisCase ghlc = new GH_AnalysisCase(lc as SAPLoadCase);
            DA.SetData(0, ghlc);

            // The case is allocated and its ID recorded so that ClearData can release it.
            pelnoVan.allocateAnalysisCase(lc);
            mExistData.Add(lc.ID);
        }
        public override Guid ComponentGuid { get { return new Guid("{3208b295-b8ca-4a30-b76c-5b55f55c30f6}"); } }
        protected override Bitmap Icon { get { return Resources.thq; } }
        public override void ClearData()
        {
            // Every recorded ID is released, then the list is emptied.
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseAnalysisCase(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
