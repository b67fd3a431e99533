using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	internal static class Constants
	{
		internal const string NOT_EXPECTED_GEOMETRY_EXCEPTION = "The geometry is not of the expected form.";
	}

	internal static class FaceUtils
	{
		/// <summary>The face's plane within the deviation (never below tolerance), its normal turned to the face's orientation. Unset when the face is not planar.</summary>
		internal static Plane planeOfFace(BrepFace face, double deviation, double tolerance)
		{
			Plane plane;
			if (face == null || !face.TryGetPlane(out plane, Math.Max(deviation, tolerance)))
				return Plane.Unset;
			if (face.OrientationIsReversed)
				plane.Flip();
			return plane;
		}
	}

	internal static class BrepUtils
	{
		/// <summary>The surface bounded by two to four edge curves meeting at corners (neighbours not running on within angleTolerance). Null otherwise.</summary>
		internal static Brep CreateFromEdgeCurves(List<Curve> curves, double angleTolerance)
		{
			if (curves == null || curves.Count < 2 || curves.Count > 4 || curves.Any(x => x == null))
				return null;
			for (int i = 0; i < curves.Count; i++)
			{
				Curve curve = curves[i], next = curves[(i + 1) % curves.Count];
				if (curve.TangentAtEnd.IsParallelTo(next.TangentAtStart, angleTolerance) == 1)
					return null;
			}
			return Brep.CreateEdgeSurface(curves);
		}
	}

	/// <summary>Simpler forms of a closed shell's faces.</summary>
	internal class FaceSetOptimizer
	{
		private readonly IfcClosedShell mShell;
		internal FaceSetOptimizer(IfcClosedShell shell) { mShell = shell; }

		/// <summary>The shell as an extruded area solid (clipped where side faces slant) when it is one, in db. Null otherwise.</summary>
		internal List<IfcRepresentationItem> optimize(DatabaseIfc db, IfcRepresentationItem.GeometryOptimizeOptions options)
		{
			if (mShell == null || mShell.Database != db)
				return null;
			IfcGeometricRepresentationItem item = mShell.buildFacetedBRep(options);
			return item == null ? null : new List<IfcRepresentationItem> { item };
		}
	}
}
