/*
 * Base type for area properties: its BakeSAP does nothing and reports success, and subclasses
 * override it to write their own property.
 */
using ZenviNia.Structure.Props;
namespace ZenviNia.Structure.SAP
{
	public class SAPAreaProp : Struct2DProp
	{
		public double mMatAngle;
		public SAPAreaProp()
		{
		}
		internal virtual bool BakeSAP(CSiAPIv1.cSapModel model, double lengthFactor, double units)
		{
			return true;
		}
		internal static SAPAreaProp Parse(StructureAnalysisModel model, string str)
		{
			return null;
		}
	}
}
