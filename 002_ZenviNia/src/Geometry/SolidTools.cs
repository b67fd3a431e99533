using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	internal static class SolidTools
	{
		/// <summary>
		/// The face made a closed solid of the given thickness, on the side its normal points to
		/// (taken at the middle of the first face). Null when the brep cannot be thickened.
		/// </summary>
		internal static Brep thicken(Brep face, double thickness, double tol)
		{
			if (face == null || face.Faces.Count == 0)
				return null;
			BrepFace f = face.Faces[0];
			Vector3d normal = f.NormalAt(f.Domain(0).Mid, f.Domain(1).Mid);
			normal.Unitize();
			return face.CreateThickSolid(thickness * normal, true, tol);
		}
	}
}
