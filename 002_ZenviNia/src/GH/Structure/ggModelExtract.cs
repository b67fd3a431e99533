/*
 * Hidden Grasshopper component that runs an extraction on a model file through pelnoVan.comExtract
 * and reports whether it finished without throwing. Extraction runs only when the second input is
 * true and a file path is present. On failure, the exception message becomes an error on the
 * component and the output is false. ClearData calls pelnoVan.comRemove before the base reset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class ggModelExtract : GH_Component
    {
        public ggModelExtract() : base(string.Concat(ggGHConstants.ComponentPrefix, "Model extract"), ggGHConstants.GH_NameModelExtract, ggGHConstants.GH_DescriptionModelExtract, ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, ggGHConstants.GH_Panels.Etabs)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ggGHConstants.GH_NameFile, ggGHConstants.GH_NickNameFile, ggGHConstants.GH_DescriptionFile, GH_ParamAccess.item);
            // This flag defaults to true, so a file path alone is enough to start an extraction.
            pManager.AddBooleanParameter(ggGHConstants.GH_NameKeepModelSAP, ggGHConstants.GH_NickNameKeepModelSAP, ggGHConstants.GH_NameKeepModelSAP, GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Extraction succeeded", "Ext. Success", "Extraction succeeded", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Boolean b = null;
            // When the flag is false or cannot be read, nothing is extracted and the output is
            // left unset rather than false.
            if (DA.GetData(1, ref b) && b.Value)
            {
                GH_String sFile = null;
                if (DA.GetData(0, ref sFile))
                {
                    try
                    {
                        // On success the output is set to true and the method returns at once;
                        // only the catch path sets false.
                        pelnoVan.comExtract(sFile.Value);
                        DA.SetData(0, new GH_Boolean(true));
                        return;
                    }
                    catch (Exception ex)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                        DA.SetData(0, new GH_Boolean(false));
                    }
                }
            }
        }
        public override void ClearData()
        {
            // This runs on every data clear, whether or not an extraction took place in the last
            // solve.
            pelnoVan.comRemove();
            base.ClearData();
        }
        /// <summary>
        /// Adds nothing to what the base class writes.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("c8c1cc8a-09e5-46fd-98ff-c2ff15b250e2"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thc; } }
    }
}
