/*
 * Presents the DIRECTION2d enum to Grasshopper through GH_SSIEnum, and a parameterless instance
 * holds BOTH.
 */
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_Load2dDir : GH_SSIEnum<DIRECTION2d>
    {
        public GH_Load2dDir() :base(DIRECTION2d.BOTH) { }
        public GH_Load2dDir(DIRECTION2d v) :base(v) { }
    }
}
