/*
 * Hidden Grasshopper component that takes a material type and an optional library key, builds a
 * structural material with pelnoVan.allocateLibraryMaterial, and outputs it wrapped in
 * GH_StructMaterial.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    #region Obsolete

    /// <summary>
    /// Component for creating materials from international materials library
    /// This cannot create materials with composition (e.g. typical rebar)
    /// </summary>
    public class ggMaterialLibrary_OBSOLETE : ggCreateSAPMaterialBase
    {
        public ggMaterialLibrary_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "OBSOLETE_Library", "MatLib", "Create structural material from CSiBridge library. Note that this cannot be used for materials requiring composition (e.g. Concrete or Rebar).") { }    
        
        /// <summary>
        /// Hidden exposure keeps this component off the toolbar tabs.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Type", "Ty", "Material type", GH_ParamAccess.item);
            pManager.AddTextParameter("Key", "Key", "Key for material from library", GH_ParamAccess.item, "");
            // The key may be left unconnected, in which case it keeps the empty default given
            // above.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "Mat", "welreLix Structural Material", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string type = "";
            string key = "";
            bool tok = DA.GetData(0, ref type);
            // Without a type nothing is built and the output stays empty, with no runtime message.
            if (!tok)
                return;
            DA.GetData(1, ref key);
            // The key is passed first and the type second, which is the reverse of the input
            // order.
            StructMaterial mat = pelnoVan.allocateLibraryMaterial(key, type);
            // A null result from the library lookup is reported as an error and the output is left
            // unset.
            if (mat == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to create material");
                return;
            }
            DA.SetData(0, new GH_StructMaterial(mat));
        }
        public override Guid ComponentGuid { get { return new Guid("25ef16a1-ca39-46e8-2a35-4e053a385adc"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thm; } }
    }
    #endregion
}
