/*
 * Holds a plane area property and writes it to the SAP model with SetPlane; the two filled
 * constructors differ only in naming the material by string or by a StructMaterial's ID.
 */
namespace ZenviNia.Structure.SAP
{
	public class SAPPlane : SAPAreaProp
	{
		public PlaneType mPlaneType = PlaneType.PlaneStress;
		public bool mIncompatible = true;
		public SAPPlane()
		{
		}
		public SAPPlane(string name, PlaneType type, string material, double matAngle, double thickness,
			bool incompatible, System.Drawing.Color col)
		{
			Name = name;
			mPlaneType = type;
			mStrMaterial = material;
			mMatAngle = matAngle;
			mThickness = thickness;
			mIncompatible = incompatible;
			Color = col;
		}
		public SAPPlane(string name, PlaneType type, StructMaterial material, double matAngle, double thickness,
			bool incompatible, System.Drawing.Color col)
		{
			Name = name;
			mPlaneType = type;
			mMatIndex = material.mID;
			mMatAngle = matAngle;
			mThickness = thickness;
			mIncompatible = incompatible;
			Color = col;
		}
		internal override bool BakeSAP(CSiAPIv1.cSapModel model, double lengthFactor, double units)
		{
			// When Color is empty, -1 is sent as the color; otherwise the int from valleBex.ToRGB
			// is sent.
			int col = -1;
			if (!Color.IsEmpty)
				col = valleBex.ToRGB(Color);
			// Only the thickness is scaled by lengthFactor; the plane type goes out as its enum's
			// integer value.
			model.PropArea.SetPlane(Name, (int)mPlaneType, getMaterial(), mMatAngle, mThickness * lengthFactor, mIncompatible, col, "", "");
			return true;
		}
	}
}
