using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	/// <summary>A brep's prism form: two of its planar faces facing opposite ways as the profile's ends, swept straight between them.</summary>
	internal static class BrepExtrusion
	{
		internal class Settings
		{
			internal double Tolerance { get; }
			/// <summary>Whether the profile's lines that run on into each other are merged.</summary>
			internal bool Simplify { get; set; }
			internal Settings(double tolerance) { Tolerance = tolerance; }
		}

		/// <summary>
		/// The extrusion between two parallel planar faces of the solid whose loops match when moved along the normal,
		/// every vertex of the brep lying on one of their planes within pointDeviation. Null when there is no such pair.
		/// </summary>
		internal static Extrusion Convert(Brep brep, Settings settings, double pointDeviation)
		{
			if (brep == null || !brep.IsSolid)
				return null;
			double deviation = Math.Max(pointDeviation, settings.Tolerance);
			Point3d[] vertices = brep.DuplicateVertices();
			List<BrepFace> faces = brep.Faces.ToList();
			for (int i = 0; i < faces.Count; i++)
			{
				Plane plane0;
				if (!faces[i].TryGetPlane(out plane0, deviation))
					continue;
				for (int j = i + 1; j < faces.Count; j++)
				{
					Plane plane1;
					if (!faces[j].TryGetPlane(out plane1, deviation) || plane0.Normal.IsParallelTo(plane1.Normal, Math.PI / 1800) == 0)
						continue;
					double depth = plane0.DistanceTo(plane1.Origin);
					if (Math.Abs(depth) <= deviation || vertices.Any(v => Math.Abs(plane0.DistanceTo(v)) > deviation && Math.Abs(plane0.DistanceTo(v) - depth) > deviation))
						continue;
					Extrusion extrusion = fromEnds(faces[i], faces[j], plane0, depth, settings, deviation);
					if (extrusion != null)
						return extrusion;
				}
			}
			return null;
		}

		private static Extrusion fromEnds(BrepFace start, BrepFace end, Plane plane, double depth, Settings settings, double deviation)
		{
			// The plane is turned so that its normal runs towards the other end.
			if (depth < 0)
				plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
			Vector3d path = plane.Normal * Math.Abs(depth);
			List<Curve> loops0 = loops(start), loops1 = loops(end);
			if (loops0.Count == 0 || loops0.Count != loops1.Count)
				return null;
			foreach (Curve loop in loops0)
			{
				Curve moved = loop.DuplicateCurve();
				moved.Translate(path);
				if (!loops1.Any(x => alveLor.GeometryExtensions.GetMaxDist(moved, x, deviation) <= deviation))
					return null;
			}
			Transform toPlane = Transform.ChangeBasis(Plane.WorldXY, plane);
			Extrusion extrusion = new Extrusion();
			for (int k = 0; k < loops0.Count; k++)
			{
				Curve profile = loops0[k].DuplicateCurve();
				profile.Transform(toPlane);
				profile = profile.ensure3dPoly(settings.Tolerance);
				if (settings.Simplify && profile is PolyCurve polyCurve)
					profile = CurveTools.CleanPolyCurve(polyCurve, settings.Tolerance, Math.PI / 1800) ?? profile;
				if (!(k == 0 ? extrusion.SetOuterProfile(profile, true) : extrusion.AddInnerProfile(profile)))
					return null;
			}
			return extrusion.SetPathAndUp(plane.Origin, plane.Origin + path, plane.YAxis) ? extrusion : null;
		}

		/// <summary>The face's loops as curves, the outer one first.</summary>
		private static List<Curve> loops(BrepFace face)
		{
			return face.Loops.OrderBy(x => x.LoopType == BrepLoopType.Outer ? 0 : 1).Select(x => x.To3dCurve()).Where(x => x != null).ToList();
		}
	}
}
