namespace ZenviNia.Structure.SAP
{
	/// <summary>
	/// Field keys of the analysis program's point object table.
	/// </summary>
	public static class SAPPoint
	{
		internal const string csLABEL = "Label";
		internal const string csBRIDGEOBJECTTYPE = "BridgeObjectType";
		internal const string csXORDINATE = "XOrdinate";
		internal const string csY = "Y";
		internal const string csZ = "Z";
	}
}
