/*
 * Wraps a two-dimensional structural property as Grasshopper goo, storing it through the
 * GH_StructProp base.
 */
using System;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using GHD = ZenviNia.GH.Structure;

namespace ZenviNia.GH.Structure {
  public class GH_Struct2dProp : GH_StructProp
  {
    public GH_Struct2dProp() { }
    /// <summary>
    /// The Struct2DProp is cast up to StructObj because that is the type the base constructor
    /// takes.
    /// </summary>
    internal GH_Struct2dProp(Struct2DProp structProp) : base((StructObj)structProp) { }
    /// <summary>
    /// Duplicate relies on this constructor, which hands the other wrapper's Value to the base.
    /// </summary>
    internal GH_Struct2dProp(GH_Struct2dProp prop) : base(prop.Value) { }
    public override IGH_Goo Duplicate()
    {
      return new GH_Struct2dProp(this);
    }
    public override string TypeDescription
    {
      get
      {
        return "Structural Property Shell or Wall Object";
      }
    }
    public override string TypeName
    {
      get
      {
        return "StrPropShellGY";
      }
    }
  }
}
