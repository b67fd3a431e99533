/*
 * Wraps a ShellType enum value as Grasshopper goo so it can pass between components and be saved
 * with a document. New instances start as ShellThin. Write stores the enum name in the
 * "AreaPropTypeGY" chunk and Read parses it back, so ToString and Parse have to stay symmetric.
 */
using System;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using GHD = ZenviNia.GH.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
  public class GH_AreaPropType : GH_Goo<ShellType>
  {
    public GH_AreaPropType()
    {
      this.Value = ShellType.ShellThin;
    }
    internal GH_AreaPropType(ShellType mat) : base(mat)
    { }
    internal GH_AreaPropType(GH_AreaPropType mat) : base(mat.Value)
    { }
    /// <summary>
    /// Any text that Enum.Parse rejects, such as null or an unknown name, falls back to ShellThin
    /// instead of throwing.
    /// </summary>
    internal ShellType Parse(string str)
    {
      try
      {
        return (ShellType)Enum.Parse(typeof(ShellType), str);
      }
      catch (Exception)
      { }
      return ShellType.ShellThin;
    }
    public override string ToString()
    {
      return this.Value.ToString();
    }
    public override IGH_Goo Duplicate()
    {
      return new GH_AreaPropType(this);
    }
    public override bool IsValid
    {
      get { return true; }
    }
    public override string TypeDescription
    {
      get
      {
        return "Shell Property Type";
      }
    }
    public override string TypeName
    {
      get
      {
        return "PropType";
      }
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      var ghreader = reader.FindChunk("AreaPropTypeGY");
      // When the chunk is absent, Value keeps what it had and false is returned.
      if (ghreader != null)
      {
        var str = ghreader.GetString("Value");
        this.Value = this.Parse(str);
        return true;
      }
      return false;
    }
    public override bool Write (GH_IO.Serialization.GH_IWriter writer)
    {
      writer.CreateChunk("AreaPropTypeGY").SetString("Value", this.ToString());
      return true;
    }
  }
}
