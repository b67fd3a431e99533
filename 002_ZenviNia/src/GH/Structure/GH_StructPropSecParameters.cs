/*
 * Wraps the Parameters of a section as goo. Duplicate wraps the same Parameters instance instead
 * of copying it. The display text and type name are fixed to "Circular", whatever the parameters
 * hold.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
  class GH_StructPropSecParameters : GH_Goo<ZenviNia.Structure.Props.StructPropSec.Parameters>
  {
    public GH_StructPropSecParameters(ZenviNia.Structure.Props.StructPropSec.Parameters a) : base(a) { }
    public override IGH_Goo Duplicate() => new GH_StructPropSecParameters(this.Value);
    public override bool IsValid => true;
    public override string ToString() => "Circular";
    public override string TypeDescription => "Rectangular/Circular Parameterised Section";
    public override string TypeName => "Circular";
  }
}
