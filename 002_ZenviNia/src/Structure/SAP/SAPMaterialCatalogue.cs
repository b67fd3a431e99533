/*
 * Manages standard materials that a SAP model already knows by region, standard and grade.
 * SapMaterialCatalogue reads ".sdb" files from a folder. SAPMaterialLibrary bakes by asking the
 * model to add a library material rather than setting values itself. Its static methods share one
 * lazily loaded library: the first menu or lookup call triggers LoadStandardMaterials. Later calls
 * then read the regions and nested collections of that library to build menu items or to find a
 * material by name.
 */
using System;
using System.Windows.Forms;
using CSiAPIv1;
using System.Collections.Generic;
using ZenviNia.Catalogue;
using ZenviNia.Structure.SAP.LibraryMaterial;

namespace ZenviNia.Structure.SAP
{
  public class SapMaterialCatalogue : CatalogueBase<SAPMaterialLibrary>
  {
    public SapMaterialCatalogue(string directory)
    {
      // The loader is restricted to "*.sdb" files, and the same suffix is set on FileSuffix.
      CatalogueLoader<LibraryMaterial.propertyFile> loader = new CatalogueLoader<LibraryMaterial.propertyFile>(new SAPMaterialFileSerializer(), null, directory, "*.sdb", true);
      loader.FileSuffix = ".sdb";
      load(loader);
    }
  }
  public class SAPMaterialLibrary : SapMaterial, ICatalogueCollectionItem
  {
    internal string m_Region = "";
    internal string m_Standard = "";
    internal string m_Grade = "";
    /// <summary>
    /// Shared by all static methods; it stays null when no library folder exists.
    /// </summary>
    static ZenviNia.Structure.SAP.LibraryMaterial.SAPLibraryMaterials m_Materials = null;
    /// <summary>
    /// LoadStandardMaterials sets this before searching, so a missing folder is not searched again
    /// on later calls.
    /// </summary>
    static bool materialsLoaded = false;
    public SAPMaterialLibrary() : base() { }
    public SAPMaterialLibrary(string region, string name, string standard, string grade, SAPMaterialType type)
    {
      m_Region = region; Name = name; m_Standard = standard; this.mSAPMaterialType = type; m_Grade = grade;
    }
    internal override bool BakeToSap(cSapModel sm, double scale, double scaleload, StructureAnalysisModel.BakeFactory factory)
    {
      // Success means AddMaterial returned 0. Because mName is passed by ref, any name the call
      // writes back replaces it.
      return (sm.PropMaterial.AddMaterial(ref mName, (eMatType)mSAPMaterialType, m_Region, m_Standard, m_Grade, "") == 0);
    }
    public static void LoadStandardMaterials()
    {
      materialsLoaded = true;
      string libDir = StructureAnalysisModel.GetPath();
      if (!string.IsNullOrEmpty(libDir))
        libDir = System.IO.Path.Combine(libDir, "Data");
      // A "SAP" folder inside "Data" is preferred; otherwise "Data" itself is used when it exists.
      string libDir2 = System.IO.Path.Combine(libDir, "SAP");
      if (System.IO.Directory.Exists(libDir2))
        libDir = libDir2;
      if (System.IO.Directory.Exists(libDir))
        m_Materials = new SAPLibraryMaterials(libDir);
    }
    public static List<ToolStripMenuItem> GenerateRegions(EventHandler handler)
    {
      if (!materialsLoaded)
        LoadStandardMaterials();
      List<ToolStripMenuItem> ret = new List<ToolStripMenuItem>();
      // Gives an empty list when no library folder was
      // found.
      if (m_Materials != null)
      foreach(var kvp in m_Materials.NestedCollections)
        ret.Add(new ToolStripMenuItem(kvp.Key, null, handler));    
      return ret;
    }
    public static List<ToolStripMenuItem> GenerateMaterialKeys(string region, EventHandler handler)
    {
      if (!materialsLoaded)
        LoadStandardMaterials();        
      List<ToolStripMenuItem> ret = new List<ToolStripMenuItem>();
      if (m_Materials == null)
        return ret;
      // With no region, one item is built per region from that region's whole collection.
      // Otherwise, one item is built per nested collection of the named region, and an unknown
      // region gives an empty list.
      if (string.IsNullOrEmpty(region))
      {
        foreach (var kvp in m_Materials.NestedCollections)
        {
          var col = kvp.Value;
          ToolStripMenuItem tsmi = col.BuildMenuItem(handler);
          tsmi.Text = kvp.Key;
          ret.Add(tsmi);
        }
      }
      else
      {
        Collection<SAPMaterialLibrary> reg = null;
        if (m_Materials.NestedCollections.TryGetValue(region, out reg))
        {
          foreach (var kvp in reg.NestedCollections)
          {
            var col = kvp.Value;
            ToolStripMenuItem tsmi = col.BuildMenuItem(handler);
            tsmi.Text = kvp.Key;
            ret.Add(tsmi);
          }
        }
      }
      return ret;
    }
    public static SAPMaterialLibrary FindLibraryMaterial(string region, string name)
    {
      if (!materialsLoaded)
        LoadStandardMaterials();
      // A given region limits the search to that region, and an unknown region yields null.
      // Without a region, the whole library is searched.
      if (!string.IsNullOrEmpty(region))
      {
        Collection<SAPMaterialLibrary> reg = null;
        if (m_Materials != null && m_Materials.NestedCollections.TryGetValue(region, out reg))
          return reg.Find(name);
      }
      else if (m_Materials != null)
        return m_Materials.Find(name);
      return null;
    }
  }
}
