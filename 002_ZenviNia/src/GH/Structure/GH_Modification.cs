/*
 * Wraps a ModifyModel in a Grasshopper goo so it can pass between components and be read back
 * through GetModification. The default holds a SectionAssignmentByName built from two empty
 * strings.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
	public class GH_Modification : GH_Goo<ModifyModel>, IGH_StructureModification
	{
		#region Constructors
		public GH_Modification() { Value = new SectionAssignmentByName("", ""); }
		/// <summary>
		/// Duplicate goes through this constructor, which assigns the source's Value as is rather
		/// than cloning it.
		/// </summary>
		public GH_Modification(GH_Modification a)	{ Value = a.Value; }
		public GH_Modification(ModifyModel a) { Value = a; }
		#endregion
		public override string ToString()
		{
			return (Value != null) ? Value.ToString() : "";
		}
		public override IGH_Goo Duplicate()
		{
			return new GH_Modification(this);
		}

		/// <summary>
		/// Reports valid even when Value is null, in which case ToString returns an empty string.
		/// </summary>
		public override bool IsValid { get { return true; } }
		public override string TypeDescription{get { return "Modify Design/Analysis Model adding to Modify/Show Tables"; } }
		public override string TypeName => "ModifyModel";

		public ModifyModel GetModification()
        {
			return Value;
        }
    }
}
