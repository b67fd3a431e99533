/*
 * Exposes the DIRECTION enum as a Grasshopper parameter through ggEnumParam, with its GUID built
 * from text fetched by index.
 */
using Grasshopper.Kernel.Expressions;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ParameterDirection : ggEnumParam<DIRECTION>
    {
        public ParameterDirection() { }

        public override System.Guid ComponentGuid
        {
            get { return new System.Guid(gg.ggl.GetGuidText(503)); }
        }
    }
}
