namespace ZenviNia.Structure.SAP
{
	/// <summary>
	/// Field keys of the analysis program's load tables.
	/// </summary>
	public static class SAPLoad
	{
		internal const string csLOADPATTERN = "LoadPat";
		internal const string csTRAINTYPE = "TrainType";
		internal const string csLONGITUDINALLOADDIRIECTIONFACTOR = "LongitudinalLoadDirectionFactor";
		internal const string csTRANSVERSELOADDIRIECTIONFACTOR = "TransverseLoadDirectionFactor";
	}
}
