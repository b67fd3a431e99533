/*
 * Holds a solid property with material angle, bending and incompatible-mode settings, and writes
 * it to the SAP model through PropSolid.SetProp. The two filled constructors differ only in naming
 * the material by string or by a StructMaterial's ID.
 */
using ZenviNia.Structure.Props;
namespace ZenviNia.Structure.SAP
{
	internal class SAPSolidProp : StructProp
	{
		internal double mMatAngle;
		internal double mBendingMod;
		internal double mBendFix;
		internal bool mIncompatible = true;
		public SAPSolidProp()
		{
		}
		internal SAPSolidProp(string name, string material, double matAngle, double bendingMod, double bendFix, bool incompatible, System.Drawing.Color col)
		{
			Name = name;
			mStrMaterial = material;
			mMatAngle = matAngle;
			mBendingMod = bendingMod;
			mBendFix = bendFix;
			mIncompatible = incompatible;
			Color = col;
		}
		internal SAPSolidProp(string name, StructMaterial material, double matAngle, double bendingMod, double bendFix, bool incompatible, System.Drawing.Color col)
		{
			Name = name;
			mMatIndex = material.mID;
			mMatAngle = matAngle;
			mBendingMod = bendingMod;
			mBendFix = bendFix;
			mIncompatible = incompatible;
			Color = col;
		}
		/// <summary>
		/// Unlike the area properties' BakeSAP, this takes no length factor and sends every value
		/// unscaled; an empty Color is sent as -1.
		/// </summary>
		internal virtual bool BakeSAP(CSiAPIv1.cSapModel model)
		{
			int col = -1;
			if (!Color.IsEmpty)
				col = valleBex.ToRGB(Color);
			model.PropSolid.SetProp(Name, getMaterial(), mMatAngle, mBendingMod, mBendFix, mIncompatible, col, "", "");
			return true;
		}

		internal static SAPAreaProp Parse(string str)
		{

			return null;
		}
	}
}
