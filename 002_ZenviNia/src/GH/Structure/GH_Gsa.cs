/*
 * Grasshopper goo wrappers for three SAP model inputs: a diaphragm constraint, a user wind load
 * and the model options. Each holds a single value and always reports itself valid. Each
 * duplicates by handing the same Value to a new wrapper instead of cloning it.
 */
using System.Collections.Concurrent;
using Grasshopper.Kernel.Types;
using Rhino;
using ZenviNia.Structure;
namespace ZenviNia.GH.Structure
{
	public class GH_Diaphragm : GH_Goo<ZenviNia.Structure.SAP.SAPConstraintDiaphragm>
	{
		/// <summary>
		/// These constructors assign Value in the body after GH_Goo's parameterless base
		/// constructor has run. The end state matches passing the value to base, as GH_ModelOptions
		/// does.
		/// </summary>
		public GH_Diaphragm() { Value = new ZenviNia.Structure.SAP.SAPConstraintDiaphragm(); }
		public GH_Diaphragm(GH_Diaphragm other) { Value = other.Value; }
		public GH_Diaphragm(ZenviNia.Structure.SAP.SAPConstraintDiaphragm value) { Value = value; }
		/// <summary>
		/// The display text is "Diaphragm: " followed by the constraint's Name, so a diaphragm
		/// named D1 shows as "Diaphragm: D1".
		/// </summary>
		public override string ToString() { return "Diaphragm: " + Value.Name; }
		public override IGH_Goo Duplicate() { return new GH_Diaphragm(this); }
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.SAP.SAPConstraintDiaphragm"; } }
		public override string TypeName { get { return "Diaphragm"; } }
	}
	public class GH_UserWindLoad : GH_Goo<ZenviNia.Structure.SAP.SAPAutoWindUserLoad>
	{
		public GH_UserWindLoad() { Value = new ZenviNia.Structure.SAP.SAPAutoWindUserLoad(); }
		public GH_UserWindLoad(GH_UserWindLoad other) { Value = other.Value; }
		public GH_UserWindLoad(ZenviNia.Structure.SAP.SAPAutoWindUserLoad value) { Value = value; }
		public override IGH_Goo Duplicate() { return new GH_UserWindLoad(this); }
		public override string ToString() { return Value.ToString(); }
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.SAP.SAPAutoWindUserLoad"; } }
		public override string TypeName { get { return "UserWindLoad"; } }
	}
	/// <summary>
	/// Same single-value wrapper, but the value goes through GH_Goo's constructor instead of a body
	/// assignment.
	/// </summary>
	public class GH_ModelOptions : GH_Goo<ZenviNia.Structure.SAP.SAPModelOptions>
	{
		public GH_ModelOptions() : base(new ZenviNia.Structure.SAP.SAPModelOptions()) { }
		public GH_ModelOptions(ZenviNia.Structure.SAP.SAPModelOptions a) : base(a) { }
		public GH_ModelOptions(GH_ModelOptions a) : base(a.Value) { }
		public override string ToString() { return Value.ToString(); }
		public override IGH_Goo Duplicate() { return new GH_ModelOptions(this); }
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.SAP.SAPModelOptions"; } }
		public override string TypeName { get { return "ModelOptions"; } }
	}
}
