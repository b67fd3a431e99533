using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// References a load combination by name in the model; an empty combination is allocated as a
    /// placeholder for it.
    /// </summary>
    public class fensaNoLoadComboByRef : ggGHCompReference
    {
        public fensaNoLoadComboByRef()
          : base("Load Combination By Reference", "SAPLoadCByRef", "Create SAP Load Combination by reference to model")
        { }
        public override GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Combination", "Combo", "SAP Load Combination", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = "";
            if (DA.GetData(0, ref text))
            {
                // Uses linear additive type with empty case, factor and sub-combination lists, so
                // the reference adds no contents of its own to the combination.
                ZenviNia.Structure.StructLoads.StructLoadCaseCombination comb = pelnoVan.allocateCaseCombination(1, text, ZenviNia.Structure.StructLoads.StructLoadCaseCombination.Type.LinearAdditive, new List<ZenviNia.Structure.StructLoads.StructAnalysisCase>(), new List<double>(), new List<ZenviNia.Structure.StructLoads.StructLoadCaseCombination>(), new List<double>(), "");
                // Marked EXTERNAL so the combination is treated as one that already exists in the
                // model and not as one defined here.
                comb.Status = ZenviNia.Structure.StructObj.STATUS.EXTERNAL;
                GH_LoadCaseCombo lCase = new GH_LoadCaseCombo(comb);
                DA.SetData(0, lCase);
                mExistData.Add(comb.ID);
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("B6251480-2471-46C4-91B6-8F3E4B8B8F86"); }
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
        /// Releases each combination allocated by earlier solves; it must run before base.ClearData
        /// so the tracked IDs are still available.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseCaseCombination(id);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
