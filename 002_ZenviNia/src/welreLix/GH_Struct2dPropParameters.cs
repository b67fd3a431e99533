/*
 * Wraps Struct2DProp.Parameters as Grasshopper goo so shell meshing settings can pass between
 * components. IsValid always reports true.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace welreLix {
  internal class GH_Struct2dPropParameters : GH_Goo<Struct2DProp.Parameters>
  {
    public GH_Struct2dPropParameters(Struct2DProp.Parameters parameters) : base(parameters) { }
    public override IGH_Goo Duplicate()
    {
      // The new wrapper is built around the same Value reference.
      return new GH_Struct2dPropParameters(Value);
    }
    public override bool IsValid
    {
      get { return true; }
    }
    public override string ToString()
    {
      // The display text is a fixed label; it does not show the parameter values.
      return "Shell Mesh Parameters";
    }
    public override string TypeDescription
    {
      get
      {
        return "Parameters Setting Shell Mesh";
      }
    }
    public override string TypeName
    {
      get
      {
        return "2dProp Mesh";
      }
    }
  }
}
