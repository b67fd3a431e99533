/*
 * Declares three small Grasshopper-side contracts: one exposes an integer ID, one a material name,
 * and one returns a ZenviNia.Structure.ModifyModel modification.
 */
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo.Actions;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
	public interface IGH_ComboCandidate
	{
		int ID
		{
			get;
		}
	}

	public interface IGH_StructMaterial
	{
		string Name
		{
			get;
		}
	}

	public interface IGH_StructureModification
	{
		ZenviNia.Structure.ModifyModel GetModification();
	}
}
