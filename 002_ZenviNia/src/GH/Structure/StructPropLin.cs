/*
 * Wraps a section designer shape as goo, with the same casting and IConvertible behaviour as
 * GH_StructPropSec but saving under a "StructPropLin" chunk. GH_StructPropSecParameterA and
 * GH_StructPropSecParameterB add only a constructor. They therefore behave as GH_StructPropSec in
 * every cast, conversion and save.
 */
using ZenviNia.GH.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;
using System;
using System.ComponentModel;
using GH_IO.Serialization;
using Eto.Forms;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
  class GH_SectDesignerShape : GH_StructProp, IConvertible
  {
    /// <summary>
    /// The shape is handed to the base as a StructObj and stored as Value, so ToString and the ID
    /// casts come from it.
    /// </summary>
    internal GH_SectDesignerShape(ZenviNia.Structure.SAP.SAPSectDesignerShape a) : base(a) { }
    /// <summary>
    /// Leaves Value null; IsValid then reports false.
    /// </summary>
    public GH_SectDesignerShape() => Value = null;
    internal GH_SectDesignerShape(GH_SectDesignerShape a) => Value = a.Value;
    public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_SectDesignerShape(this);
    public override string TypeDescription => "Filename of shp file";
    public override string TypeName => "Section Designer Shape";
    /// <summary>
    /// Only the display text is saved, under a chunk name of its own instead of "StructPropSec".
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      GH_IO.Serialization.GH_IWriter chunk = writer.CreateChunk("StructPropLin");
      chunk.SetString("Type", this.ToString());
      return true;
    }

    /// <summary>
    /// Only an exact GH_SectDesignerShape target gets this instance back; integer targets get the
    /// ID through GH_StructObj.
    /// </summary>
    public override bool CastTo<T>(ref T target)
    {
      if (typeof(T) == typeof(GH_SectDesignerShape))
      {
        object o = this;
        target = (T)o;
        return true;
      }
      target = default(T);
      return base.CastTo<T>(ref target);
    }
    /// <summary>
    /// Int32 matches the ID returned by the numeric conversions. The boolean, byte, char and date
    /// conversions return fixed values unrelated to the shape.
    /// </summary>
    TypeCode IConvertible.GetTypeCode() => TypeCode.Int32;
    bool IConvertible.ToBoolean(IFormatProvider provider) => false;

    byte IConvertible.ToByte(IFormatProvider provider) => 0;

    char IConvertible.ToChar(IFormatProvider provider) => 'a';

    DateTime IConvertible.ToDateTime(IFormatProvider provider) => DateTime.Now;

    decimal IConvertible.ToDecimal(IFormatProvider provider) => throw new InvalidCastException();

    double IConvertible.ToDouble(IFormatProvider provider) => this.Value.ID;

    /// <summary>
    /// Same unchecked narrowing as the section wrapper: an ID of 40000 becomes -25536 unless
    /// overflow checking is enabled.
    /// </summary>
    short IConvertible.ToInt16(IFormatProvider provider) => (short)this.Value.ID;

    int IConvertible.ToInt32(IFormatProvider provider) => this.Value.ID;

    long IConvertible.ToInt64(IFormatProvider provider) => this.Value.ID;

    sbyte IConvertible.ToSByte(IFormatProvider provider) => throw new InvalidCastException();

    float IConvertible.ToSingle(IFormatProvider provider) => throw new InvalidCastException();

    /// <summary>
    /// The text, type and unsigned conversions, like ToDecimal and ToSByte, throw
    /// InvalidCastException.
    /// </summary>
    string IConvertible.ToString(IFormatProvider provider) => throw new InvalidCastException();

    object IConvertible.ToType(Type conversionType, IFormatProvider provider) => throw new InvalidCastException();

    ushort IConvertible.ToUInt16(IFormatProvider provider) => throw new InvalidCastException();

    uint IConvertible.ToUInt32(IFormatProvider provider) => throw new InvalidCastException();

    ulong IConvertible.ToUInt64(IFormatProvider provider) => throw new InvalidCastException();
  }
  #region parameter
  /// <summary>
  /// A cast to GH_StructPropSec returns this object itself through the inherited exact-type check,
  /// because that check compares against the base class.
  /// </summary>
  class GH_StructPropSecParameterA : GH_StructPropSec
  {
    internal GH_StructPropSecParameterA(ZenviNia.Structure.Props.StructPropSec a) : base(a)
    {
    }
  }
  class GH_StructPropSecParameterB : GH_StructPropSec
  {
    internal GH_StructPropSecParameterB(ZenviNia.Structure.Props.StructPropSec a) : base(a)
    {
    }
  }
  #endregion
}
