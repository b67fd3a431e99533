/*
 * Wraps a DesignSectionAssignment in a Grasshopper goo so it can pass between components and be
 * read back through GetModification. The default holds two empty strings and the concrete frame
 * material of Design.SAPDesignCode.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using Design = ZenviNia.Structure.Design;

namespace ZenviNia.GH.Structure
{
	public class GH_ModifyDesignSection : GH_Goo<DesignSectionAssignment>
	{
#region Constructors
		public GH_ModifyDesignSection() { Value = new DesignSectionAssignment("", "", Design.SAPDesignCode.Material.ConcreteFrame); }
		/// <summary>
		/// Duplicate goes through this constructor, which hands the source's Value to the new
		/// wrapper without cloning it.
		/// </summary>
		public GH_ModifyDesignSection(GH_ModifyDesignSection a)	{ Value = a.Value; }
		public GH_ModifyDesignSection(DesignSectionAssignment a) { Value = a; }
		#endregion
		public override string ToString()
		{
			return (Value != null) ? Value.ToString() : "";
		}
		public override IGH_Goo Duplicate()
		{
			return new GH_ModifyDesignSection(this);
		}

		/// <summary>
		/// Always true, so a null Value still passes as valid and prints as an empty string.
		/// </summary>
		public override bool IsValid { get { return true; } }
		public override string TypeDescription{get { return "Modify Section Size based on Clause"; } }
		public override string TypeName => "DesignSectionAssignment";

		public DesignSectionAssignment GetModification()
        {
			return Value;
        }
    }
}
