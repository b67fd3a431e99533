/*
 * Writes a solid-type area property to the SAP model through SetAsolid, with the arc and
 * incompatible-mode settings starting at 1 and true.
 */
namespace ZenviNia.Structure.SAP
{
	public class SAPASolid:SAPAreaProp
	{
		public double mArc = 1;
		public bool mIncompatible = true;
		public SAPASolid()
		{
		}
		internal override bool BakeSAP(CSiAPIv1.cSapModel model, double lengthFactor, double units)
		{
			int col = -1;
			if (!Color.IsEmpty)
				col = valleBex.ToRGB(Color);
			int ret = model.PropArea.SetAsolid(Name, getMaterial(), mMatAngle, mArc, mIncompatible, "Default", col, "", "");
			return ret == 0;
		}
	}
}
