/*
 * Wraps a structural object as Grasshopper goo. Casting to an integer target yields the object's
 * ID. The text shown to users comes from the object's ToString, or from its Name when that text is
 * empty. Saving writes only that text. GH_StructProp adds nothing and is the base of the section
 * and shape wrappers further on.
 */
using System;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;
using GH_IO.Types;


namespace ZenviNia.GH.Structure
{
  public class GH_StructObj : GH_Goo<ZenviNia.Structure.StructObj>
  {
    public GH_StructObj() => Value = null;
    internal GH_StructObj(ZenviNia.Structure.StructObj a) => Value = a;
    internal GH_StructObj(GH_StructObj a) => Value = a.Value;
    public override bool CastTo<T>(ref T target)
    {
      // When the target type can hold GH_TypeLib.t_gh_int, the ID is wrapped in a new GH_Integer;
      // the plain integer checks follow.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_int))
      {
        GH_Integer i = new GH_Integer(this.Value.ID); target = (T)(object)i; return true;
      }
      // The boxed ID itself is handed back for these targets.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int16)) { target = (T)(object)(this.Value.ID); return true; }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int32)) { target = (T)(object)(this.Value.ID); return true; }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int64)) { target = (T)(object)(Value.ID); return true; }
      // Any other target gets its default value and the cast reports failure.
      target = default(T);
      return false;
    }
    public override string ToString()
    {
      if (Value == null)
        return "";
      string str = Value.ToString();
      // The Name fallback applies only when the object's own text is empty.
      if (string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(Value.Name))
        return Value.Name;
      // Strips the namespace prefix from the text, so "Structure.Props.X" becomes "X".
      return str.Replace("Structure.Props.", "");
    }
    public override IGH_Goo Duplicate() => new GH_StructObj(this);
    public override bool IsValid => Value != null;
    public override string TypeDescription => "Structure";
    public override string TypeName => "Structure";

    /// <summary>
    /// Read returns false, so nothing written by Write is restored.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader) => false;

    /// <summary>
    /// Only the display text is saved, under a chunk named "StructPropSec" with the key "Type".
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      GH_IO.Serialization.GH_IWriter chunk = writer.CreateChunk("StructPropSec");
      chunk.SetString("Type", this.ToString());
      return true;
    }
  }
  /// <summary>
  /// Has no members of its own; derived wrappers pass their value through to GH_StructObj.
  /// </summary>
  public class GH_StructProp : GH_StructObj
  {
    internal GH_StructProp(ZenviNia.Structure.StructObj a) : base(a)
    {
    }
    internal GH_StructProp()
    {
    }
  }
}
