/*
 * Grasshopper parameter over Units.Area values, identified by a fixed component GUID.
 */
using System;

namespace ZenviNia.GH
{
    public class ParameterAreaUnit : ggEnumParam<Units.Area>
    {
        public ParameterAreaUnit()
        {}
        public override Guid ComponentGuid { get { return new Guid(@"5c35f606-63ab-4c96-9b61-fdfe955ba00e"); } }
    }
}
