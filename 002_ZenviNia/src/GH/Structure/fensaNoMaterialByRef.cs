using System;
using System.Drawing;
using ZenviNia.Structure.SAP;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Wraps a material name as a reference; numeric properties are all zero here and are meant to
    /// be set with another component.
    /// </summary>
    public class fensaNoMaterialByRef : ggGHCompReference
    {
        public fensaNoMaterialByRef() : base("Material by CSi Reference", "SAPMaterialByRef", "Create SAP Material by name reference; material may be added or modified by means of fensaNoMaterial"){}
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Material", "SAPMat", "SAP Material by reference", GH_ParamAccess.item);
        }
        /// <summary>
        /// Each tracked ID must be released once per clear, or references to the material stay
        /// allocated across recomputes.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseMaterial(id);
            mExistData.Clear();
            base.ClearData();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The default grade parameters and null description act only as placeholders for the
            // referenced material.
            GH_MaterialParams matGrade = new GH_MaterialParams();
            string text = null, description = null;
            double temp = 0, mass = 0, weight = 0, e = 0, G = 0, v = 0;
            if (DA.GetData(0, ref text))
            {
                SapMaterial mat = new SapMaterial(0, text, temp, mass, weight, e, G, v, matGrade.Value) { Description = description };
                // The ID comes from allocateMaterial, not from mat.ID, so that returned value is
                // the one ClearData must release.
                mExistData.Add(pelnoVan.allocateMaterial(mat, true));
                GH_StructMaterial material = new GH_StructMaterial(mat);
                DA.SetData(0, material);
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("75E36A14-EFF6-440D-AD5F-666B67D16B57"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.MaterialRef; }
        }
        /// <summary>
        /// Write only defers to the base; no extra state is saved.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
    }
}
