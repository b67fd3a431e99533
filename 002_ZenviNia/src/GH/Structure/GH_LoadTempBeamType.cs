/*
 * Grasshopper value holding a StructLoadBeamTemp.TYPE through GH_SSIEnum, set to TEMP when built
 * without an argument.
 */
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
	public class GH_LoadTempBeamType : GH_SSIEnum<StructLoadBeamTemp.TYPE>
	{
		public GH_LoadTempBeamType() : base(StructLoadBeamTemp.TYPE.TEMP)
		{
		}
		
		public GH_LoadTempBeamType(StructLoadBeamTemp.TYPE v) : base(v)
		{
		}
	}
}
