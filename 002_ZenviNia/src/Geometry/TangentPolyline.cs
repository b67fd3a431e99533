using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>
	/// A polyline with the tangents of the curve it follows at its two ends.
	/// </summary>
	internal class TangentPolyline
	{
		internal Polyline Polyline;
		internal Vector3d StartTangent;
		internal Vector3d EndTangent;
		internal TangentPolyline(Polyline polyline, Vector3d startTangent, Vector3d endTangent)
		{
			Polyline = polyline;
			StartTangent = startTangent;
			EndTangent = endTangent;
		}
	}
}
