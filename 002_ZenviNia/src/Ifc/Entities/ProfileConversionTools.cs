using System;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	/// <summary>Shape tests the profile conversions use on outlines.</summary>
	internal static class ProfileConversionTools
	{
		/// <summary>The rectangle a closed outline of four corners is, its sides along world X and Y within tol; unset for any other outline.</summary>
		internal static Rectangle3d _getRectangle(Polyline polyline, double tol)
		{
			if (polyline == null || polyline.Count != 5 || polyline[0].DistanceTo(polyline[4]) > tol)
				return Rectangle3d.Unset;
			for (int i = 1; i < 5; i++)
			{
				Vector3d side = polyline[i] - polyline[i - 1];
				bool alongX = Math.Abs(side.Y) < tol && Math.Abs(side.X) > tol, alongY = Math.Abs(side.X) < tol && Math.Abs(side.Y) > tol;
				if (Math.Abs(side.Z) > tol || !(alongX || alongY))
					return Rectangle3d.Unset;
				Vector3d next = polyline[i == 4 ? 1 : i + 1] - polyline[i];
				if (alongX == (Math.Abs(next.Y) < tol && Math.Abs(next.X) > tol))
					return Rectangle3d.Unset;
			}
			BoundingBox box = new BoundingBox(polyline);
			return new Rectangle3d(Plane.WorldXY, box.Min, box.Max);
		}
	}
}
