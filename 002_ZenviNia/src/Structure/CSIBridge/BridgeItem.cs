using ZenviNia.Structure;

namespace ZenviNia.Ifc.CSIBridge
{
	/// <summary>
	/// An item of the model's bridge register.
	/// </summary>
	internal class BridgeItem : StructObj
	{
	}
}
