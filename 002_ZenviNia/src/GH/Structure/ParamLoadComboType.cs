/*
 * Exposes the load case combination type enumeration as a Grasshopper parameter by reusing the
 * generic enum parameter base, registered under a fixed GUID.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using StructLoads = ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
	public class ParamLoadComboType : ggEnumParam<StructLoads.StructLoadCaseCombination.Type>
	{
		public ParamLoadComboType() { }
		public override Guid ComponentGuid { get { return new Guid("{7F476494-2F8C-43DB-B865-ADA7487DAC3C}"); } }
	}
}
