/*
 * Declares three GH_SSIEnum wrappers, one each for SAPAutoSelect.Type, DIRECTION and CARTAXIS.
 * Their parameterless constructors pass STEEL, X and Z to the base respectively, and the second
 * constructor of each wraps a given value.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class GH_SAPAutoSelectType : GH_SSIEnum<SAPAutoSelect.Type>
    {
        public GH_SAPAutoSelectType() : base(SAPAutoSelect.Type.STEEL) { }
        public GH_SAPAutoSelectType(SAPAutoSelect.Type a) : base(a) { }
    }
    public class GH_Direction : GH_SSIEnum<DIRECTION>
    {
        public GH_Direction() : base(DIRECTION.X) { }
        public GH_Direction(DIRECTION a) : base(a) { }
    }
    public class GH_CartAxis : GH_SSIEnum<CARTAXIS>
    {
        public GH_CartAxis() : base(CARTAXIS.Z) { }
        public GH_CartAxis(CARTAXIS a) : base(a) { }
    }
}
