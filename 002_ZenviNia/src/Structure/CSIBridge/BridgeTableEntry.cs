namespace ZenviNia.Structure.CSIBridge
{
	/// <summary>
	/// One row of a bridge data table: a labelled value with an optional second value.
	/// </summary>
	public class BridgeTableEntry
	{
		public string Label { get; set; } = "";
		public string Reference { get; set; } = "";
		public double Value { get; set; }
		/// <summary>
		/// Zero or below means not given.
		/// </summary>
		public double OptionalValue { get; set; }
		public string Description { get; set; } = "";
	}
}
