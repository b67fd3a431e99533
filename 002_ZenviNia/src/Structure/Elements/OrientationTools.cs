using System;
using Rhino.Geometry;

namespace ZenviNia.Structure.Elements
{
	internal static class OrientationTools
	{
		/// <summary>
		/// The local frame of a member from start to end: X runs along the member. A valid unity
		/// vector, or else a valid pt, gives the reference direction; otherwise it is
		/// defaultWhenVertical for a member within cosTol of verticalDirection and
		/// defaultWhenNonVertical for any other. The reference, taken square to X, becomes the
		/// local axis named by the matching orientAxis (Y or Z), the third axis follows by the
		/// right-hand rule, and the frame is then turned about X by rotationAngle degrees.
		/// Plane.Unset for a member of no length or a reference along the member.
		/// </summary>
		internal static Plane generateElemPlane(Point3d start, Point3d end, Point3d pt, Vector3d unity, double rotationAngle,
			Vector3d verticalDirection, Vector3d defaultWhenVertical, AXIS orientAxisWhenVertical,
			Vector3d defaultWhenNonVertical, AXIS orientAxisWhenNonVertical, double cosTol)
		{
			Vector3d x = end - start;
			if (!x.Unitize())
				return Plane.Unset;
			Vector3d vertical = verticalDirection;
			bool isVertical = vertical.Unitize() && Math.Abs(x * vertical) > cosTol;
			AXIS axis = isVertical ? orientAxisWhenVertical : orientAxisWhenNonVertical;
			Vector3d reference = isVertical ? defaultWhenVertical : defaultWhenNonVertical;
			if (unity.IsValid && unity.Length > 0)
				reference = unity;
			else if (pt.IsValid && pt.DistanceTo(start) > 0)
				reference = pt - start;
			reference -= (reference * x) * x;
			if (!reference.Unitize())
				return Plane.Unset;
			Vector3d y = axis == AXIS.Z ? Vector3d.CrossProduct(reference, x) : reference;
			Plane plane = new Plane(start, x, y);
			if (Math.Abs(rotationAngle) > 1e-6)
				plane.Rotate(rotationAngle * Math.PI / 180, x, start);
			return plane;
		}
	}
}
