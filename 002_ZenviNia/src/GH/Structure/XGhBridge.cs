/*
 * Grasshopper goo wrappers for bridge lane data and bridge layout lines, the values passed between
 * the bridge components. The layout line component outputs a GH_BridgeLayoutLine. The fixed lane
 * component reads one of these plus a list of GH_BridgeLaneData. Both wrappers always report valid
 * and duplicate by passing on the same Value.
 */
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Defines a Grasshopper type wrapper for a CSIBridge.BridgeLaneData class.
	/// </summary>
	public class GH_BridgeLaneData : GH_Goo<ZenviNia.Structure.CSIBridge.BridgeLaneData>
	{
		public GH_BridgeLaneData() { Value = new ZenviNia.Structure.CSIBridge.BridgeLaneData(); }
		public GH_BridgeLaneData(GH_BridgeLaneData a) { Value = a.Value; }
		public GH_BridgeLaneData(ZenviNia.Structure.CSIBridge.BridgeLaneData a) { Value = a; }
		/// <summary>
		/// A null Value gives an empty string instead of calling ToString on null.
		/// </summary>
		public override string ToString() { if (Value != null) return Value.ToString(); return ""; }
		/// <summary>
		/// Duplicate passes this wrapper's Value on to the new one; the lane data object itself is
		/// not cloned here.
		/// </summary>
		public override IGH_Goo Duplicate() { return new GH_BridgeLaneData(this); }
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.Model.BridgeLaneData"; } }
		public override string TypeName { get { return "BridgeLaneData"; } }
	}
	/// <summary>
	/// Defines a Grasshopper type wrapper for a CSIBridge.BridgeLayoutLine class.
	/// </summary>
	public class GH_BridgeLayoutLine : GH_Goo<ZenviNia.Structure.CSIBridge.BridgeLayoutLine>
	{
		public GH_BridgeLayoutLine() { Value = new ZenviNia.Structure.CSIBridge.BridgeLayoutLine(); }
		public GH_BridgeLayoutLine(GH_BridgeLayoutLine a) { Value = a.Value; }
		public GH_BridgeLayoutLine(ZenviNia.Structure.CSIBridge.BridgeLayoutLine a) { Value = a; }
		/// <summary>
		/// Same null guard as the lane data wrapper, so an empty wrapper displays as an empty
		/// string.
		/// </summary>
		public override string ToString() { if (Value != null) return Value.ToString(); else return ""; }
		public override IGH_Goo Duplicate() { return new GH_BridgeLayoutLine(this); }
		public override bool IsValid { get { return true; } }
		public override string TypeDescription { get { return "Contains a collection of ZenviNia.Structure.CSIBridge.BridgeLayoutLine"; } }
		public override string TypeName { get { return "BridgeLayoutLine"; } }
	}
}
