/*
 * Looks up a structural material in a library by region and material name, and outputs it as a
 * one-item list of GH_StructMaterial. SolveInstance passes both strings to
 * pelnoVan.allocateLibraryMaterial. A null result gives an error, and an exception is written to
 * the console and thrown again.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ggMaterialLibrary : ggCreateSAPMaterialBase
    {
    /// <summary>
    /// Holds the last region read, starting from an empty string. The region input is optional, and
    /// GetData leaves this field unchanged when nothing is supplied, so an unwired region keeps the
    /// previous value.
    /// </summary>
    internal string mLibraryValue = "";
      public ggMaterialLibrary() : base(@"ganit_" + "Material from Library", "Library", @"ganit_" + "Material from Library") { }
      public override GH_Exposure Exposure => GH_Exposure.secondary;
      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
        ParameterMaterialRegion region = new ParameterMaterialRegion();
        int index = pManager.AddParameter(region, "Region", "Region", "Region or Country", GH_ParamAccess.item);

        pManager[0].Optional = true;
 
        ParameterMaterialNames mats = new ParameterMaterialNames(this);
        // The material parameter starts with this name as persistent data, so the component yields
        // a result before any material is chosen.
        mats.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("Concrete (Grade C5000 : Fc=5000psi)"));
        pManager.AddParameter(mats, "Material", "Material", "Library Material ", GH_ParamAccess.item);
      }

      protected override void RegisterOutputParams(GH_OutputParamManager pManager)
      {
        pManager.AddGenericParameter("Material", "M", "SAP compatible Material", GH_ParamAccess.list);
      }

      protected override void SolveInstance(IGH_DataAccess DA)
      {
      string material = "";
        DA.GetData(0, ref mLibraryValue);
        // Without a material name, nothing is output and no message is added.
        if (DA.GetData(1, ref material))
        {
          try
          {
            ZenviNia.Structure.StructMaterial mat = pelnoVan.allocateLibraryMaterial(mLibraryValue, material);
            if (mat == null)
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No Library item found");
            else
              DA.SetDataList(0, new List<GH_StructMaterial>() { new GH_StructMaterial(mat) });
          }
          catch (Exception ex)
          {
            System.Console.WriteLine("Error in Material constructor " + ex.Message + ex.StackTrace);
            throw ex;
          }
        }
      }

      public override Guid ComponentGuid => new Guid(@"318a33ef-d82b-462c-bd7c-58031afcd1aa");
      protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;
    }
}
