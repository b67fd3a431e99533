/*
 * Wraps a beam section property as goo that Grasshopper can cast and convert. CastTo returns the
 * wrapper itself for a GH_StructPropSec target and otherwise falls back to the ID casts of
 * GH_StructObj. The IConvertible members give the numeric conversions the section's ID and report
 * Int32 as the type code. Most other conversions throw InvalidCastException.
 */
using System;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.Structure
{
  class GH_StructPropSec : GH_StructProp, IConvertible
  {
    /// <summary>
    /// The section is stored through GH_StructObj as its Value.
    /// </summary>
    internal GH_StructPropSec(ZenviNia.Structure.Props.StructPropSec a) : base(a) { }
    /// <summary>
    /// Leaves Value null, so IsValid reports false.
    /// </summary>
    public GH_StructPropSec() => Value = null;
    internal GH_StructPropSec(GH_StructPropSec a) => Value = a.Value;
    public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_StructPropSec(this);
    public override string TypeDescription => "Generic steel profiled beam section: Section Profile name followed by geometry";
    public override string TypeName => "Beam Section";
    /// <summary>
    /// Same chunk name and content as GH_StructObj.Write: only the display text is saved.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      GH_IO.Serialization.GH_IWriter chunk = writer.CreateChunk("StructPropSec");
      chunk.SetString("Type", this.ToString());
      return true;
    }

    public override bool CastTo<T>(ref T target)
    {
      // Exact type match only; a request for any other type, derived wrappers included, falls
      // through to the base ID casts.
      if (typeof(T) == typeof(GH_StructPropSec))
      {
        object o = this;
        target = (T)o;
        return true;
      }
      target = default(T);
      return base.CastTo<T>(ref target);
    }
    /// <summary>
    /// Int32 matches the ID-based numeric conversions below.
    /// </summary>
    TypeCode IConvertible.GetTypeCode() => TypeCode.Int32;
    /// <summary>
    /// ToBoolean, ToByte, ToChar and ToDateTime return fixed values that do not depend on the
    /// section.
    /// </summary>
    bool IConvertible.ToBoolean(IFormatProvider provider) => false;

    byte IConvertible.ToByte(IFormatProvider provider) => 0;

    char IConvertible.ToChar(IFormatProvider provider) => 'a';

    DateTime IConvertible.ToDateTime(IFormatProvider provider) => DateTime.Now;

    decimal IConvertible.ToDecimal(IFormatProvider provider) => throw new InvalidCastException();

    double IConvertible.ToDouble(IFormatProvider provider) => this.Value.ID;

    /// <summary>
    /// The narrowing is unchecked unless the project enables overflow checking, so an ID of 40000
    /// comes out as -25536.
    /// </summary>
    short IConvertible.ToInt16(IFormatProvider provider) => (short)this.Value.ID;

    int IConvertible.ToInt32(IFormatProvider provider) => this.Value.ID;

    long IConvertible.ToInt64(IFormatProvider provider) => this.Value.ID;

    sbyte IConvertible.ToSByte(IFormatProvider provider) => throw new InvalidCastException();

    float IConvertible.ToSingle(IFormatProvider provider) => throw new InvalidCastException();

    /// <summary>
    /// The remaining conversions, like ToDecimal, throw InvalidCastException.
    /// </summary>
    string IConvertible.ToString(IFormatProvider provider) => throw new InvalidCastException();

    object IConvertible.ToType(Type conversionType, IFormatProvider provider) => throw new InvalidCastException();

    ushort IConvertible.ToUInt16(IFormatProvider provider) => throw new InvalidCastException();

    uint IConvertible.ToUInt32(IFormatProvider provider) => throw new InvalidCastException();

    ulong IConvertible.ToUInt64(IFormatProvider provider) => throw new InvalidCastException();

  }
}
