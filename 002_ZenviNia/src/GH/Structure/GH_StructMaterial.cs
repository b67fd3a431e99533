/*
 * Wraps a StructMaterial as Grasshopper goo, starting from StructMaterial.Default(). Saving writes
 * the material's ToString text into the "StructMaterialGY" chunk. Loading passes that text to
 * SapMaterial.Parse, so the text form has to be one that SapMaterial.Parse accepts.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using GHD = ZenviNia.GH.Structure;

namespace ZenviNia.GH.Structure
{
  public class GH_StructMaterial : GH_Goo<StructMaterial>
  {
    public GH_StructMaterial()
    {
      Value = StructMaterial.Default();
    }
    internal GH_StructMaterial(StructMaterial mat) : base(mat) { }
    internal GH_StructMaterial(GH_StructMaterial mat) : base(mat) { }
    /// <summary>
    /// Any exception thrown by SapMaterial.Parse is swallowed, and null is returned instead.
    /// </summary>
    internal StructMaterial Parse(string str)
    {
      try
      {
        return SapMaterial.Parse(str);
      }
      catch (Exception)
      { }
      return null;
    }
    public override string ToString()
    {
      // A null Value prints as an empty string, and that empty string is also what Write stores.
      if (this.Value != null)
        return this.Value.ToString();
      return "";
    }
    public override IGH_Goo Duplicate()
    {
      return new GH_StructMaterial(this);
    }
    public override bool IsValid
    {
      get { return true; }
    }
    public override string TypeDescription
    {
      get
      {
        return "Structural Material";
      }
    }
    public override string TypeName
    {
      get
      {
        return "StrMatGY";
      }
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      var ghreader = reader.FindChunk("StructMaterialGY");
      if (ghreader != null)
      {
        var str = ghreader.GetString("Value");
        // Read reports success whenever the chunk exists, even when Parse returns null and Value
        // becomes null.
        this.Value = this.Parse(str);
        return true;
      }
      return false;
    }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.CreateChunk("StructMaterialGY").SetString("Value", this.ToString());
      return true;
    }
  }
}
