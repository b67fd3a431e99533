/*
 * Exposes the AxisReference enum as a Grasshopper parameter type through ggEnumParam, identified
 * by a GUID built from text fetched by index.
 */
using Grasshopper.Kernel.Expressions;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ParamAxisReference : ggEnumParam<ZenviNia.Structure.StructLoads.AxisReference>
    {
        public ParamAxisReference() { }

        public override System.Guid ComponentGuid
        {
            get { return new System.Guid(gg.ggl.GetGuidText(542)); }
        }
    }
}
