/*
 * Wraps a StructMaterialFabric as Grasshopper goo so fabric materials can flow between components.
 * The parameterless constructor starts from a newly constructed fabric, and the other constructors
 * take an existing fabric or another wrapper.
 */
using System.Windows.Forms;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using GHD = ZenviNia.GH.Structure;

namespace ZenviNia.GH.Structure
{
  public class GH_StructFabricMaterial : GH_Goo<StructMaterialFabric>
  {
    public GH_StructFabricMaterial()
    {
      this.Value = new StructMaterialFabric();
    }
    internal GH_StructFabricMaterial(StructMaterialFabric fabric) : base(fabric) { }
    public override string TypeDescription
    {
      get
      {
        return "Structural Fabric Material";
      }
    }
    public override string TypeName
    {
      get
      {
        return "StrFabricMatGY";
      }
    }
    /// <summary>
    /// Duplicate uses this constructor, which hands the other wrapper to the base constructor.
    /// </summary>
    internal GH_StructFabricMaterial(GH_StructFabricMaterial mat) : base(mat) { }
    internal StructMaterialFabric Parse(string str)
    {
      return null;
    }
    /// <summary>
    /// Value is not checked for null here, so this expects a wrapper built by one of the
    /// constructors with a fabric.
    /// </summary>
    public override string ToString()
    {
      return this.Value.ToString();
    }
    public override IGH_Goo Duplicate()
    {
      return new GH_StructFabricMaterial(this);
    }
    public override bool IsValid
    {
      get { return true; }
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      return false;
    }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      return true;
    }
  }
}
