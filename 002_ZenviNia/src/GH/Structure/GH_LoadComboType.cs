/*
 * Presents the StructLoadCaseCombination Type enum to Grasshopper through GH_SSIEnum, and a
 * parameterless instance holds LinearAdditive.
 */
using System;

using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_LoadComboType : GH_SSIEnum<StructLoadCaseCombination.Type>
    {
        public GH_LoadComboType() : base(StructLoadCaseCombination.Type.LinearAdditive) { }
        public GH_LoadComboType(StructLoadCaseCombination.Type a) : base(a) { }
    }
}
