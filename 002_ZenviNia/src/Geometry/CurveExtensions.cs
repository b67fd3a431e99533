using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	internal static class CurveExtensions
	{
		/// <summary>
		/// Runs of three or more segments of about one length (the longest within lengthRatio times the shortest),
		/// turning the same way by less than maxAngle at each corner and lying on one arc within tolerance, become
		/// that arc; the other segments stay lines. Null when no such run is found.
		/// </summary>
		internal static PolyCurve extractSemiRegularPolycurve(this Polyline polyline, double maxAngle, double tolerance, double lengthRatio)
		{
			if (polyline == null || polyline.SegmentCount < 3)
				return null;
			List<Curve> pieces = new List<Curve>();
			if (!fitArcs(polyline.ToList(), 0, maxAngle, tolerance, lengthRatio, double.NaN, pieces))
				return null;
			return join(pieces);
		}

		/// <summary>True when the point lies inside the closed planar polygon (found by crossings in its plane).</summary>
		internal static bool pointInPlanarPolygon(this Polyline polygon, Point3d point, double tolerance)
		{
			Plane plane = CurvePolylineTools.PolylinePlane(polygon, tolerance);
			return plane.IsValid && CurvePolylineTools.IsPointInside(polygon, point, plane, tolerance);
		}

		/// <summary>True when the point lies on the polyline within tolerance; parameter is its place along the polyline.</summary>
		internal static bool isPointOn(this Polyline polyline, Point3d point, double tolerance, out double parameter)
		{
			parameter = polyline.ClosestParameter(point);
			return polyline.PointAt(parameter).DistanceTo(point) <= tolerance;
		}

		/// <summary>
		/// Drops the vertices lying within tolerance of the line between their neighbours where the polyline turns
		/// by less than angleTolerance (for a closed polyline the start too). Null when fewer than two points are left.
		/// </summary>
		internal static Polyline removeColinear(this Polyline polyline, double tolerance, double angleTolerance)
		{
			if (polyline == null)
				return null;
			bool closed = polyline.IsClosedWithinTolerance(tolerance);
			List<Point3d> points = polyline.ToList();
			if (closed)
				points.RemoveAt(points.Count - 1);
			bool removed = true;
			while (removed && points.Count > (closed ? 3 : 2))
			{
				removed = false;
				for (int i = closed ? 0 : 1; i < (closed ? points.Count : points.Count - 1); i++)
				{
					Point3d prior = points[(i + points.Count - 1) % points.Count], point = points[i], next = points[(i + 1) % points.Count];
					if (new Line(prior, next).DistanceTo(point, true) > tolerance)
						continue;
					if (point.DistanceTo(prior) > tolerance && next.DistanceTo(point) > tolerance && Vector3d.VectorAngle(point - prior, next - point) >= angleTolerance)
						continue;
					points.RemoveAt(i);
					removed = true;
					break;
				}
			}
			if (closed)
				points.Add(points[0]);
			return points.Count < 2 ? null : new Polyline(points);
		}

		/// <summary>The plane at the average of the vertices, its normal following the polyline's winding. Unset when it encloses no area.</summary>
		internal static Plane GetCentreNormal(this Polyline polyline, double tolerance)
		{
			List<Point3d> points = polyline.ToList();
			if (points.Count > 1 && points[0].DistanceTo(points[points.Count - 1]) <= tolerance)
				points.RemoveAt(points.Count - 1);
			if (points.Count < 3)
				return Plane.Unset;
			Vector3d normal = Vector3d.Zero;
			for (int i = 0; i < points.Count; i++)
				normal += Vector3d.CrossProduct(new Vector3d(points[i]), new Vector3d(points[(i + 1) % points.Count]));
			// The summed cross products are twice the area vector.
			if (normal.Length / 2 <= tolerance * tolerance || !normal.Unitize())
				return Plane.Unset;
			Point3d centre = Point3d.Origin;
			foreach (Point3d p in points)
				centre += p;
			return new Plane(centre / points.Count, normal);
		}

		/// <summary>A copy of the curve laid in the world XY plane (z = 0), as an extrusion profile needs it; polyline points closer than tolerance merged.</summary>
		internal static Curve ensure3dPoly(this Curve curve, double tolerance)
		{
			if (curve == null)
				return null;
			Polyline polyline;
			if (curve is PolylineCurve && curve.TryGetPolyline(out polyline))
			{
				Polyline flat = new Polyline();
				foreach (Point3d p in polyline)
				{
					Point3d q = new Point3d(p.X, p.Y, 0);
					if (flat.Count == 0 || flat[flat.Count - 1].DistanceTo(q) > tolerance)
						flat.Add(q);
				}
				if (polyline.IsClosed && flat.Count > 1 && flat[0].DistanceTo(flat[flat.Count - 1]) <= tolerance)
					flat[flat.Count - 1] = flat[0];
				return new PolylineCurve(flat);
			}
			Curve result = curve.DuplicateCurve();
			result.Transform(Transform.PlanarProjection(Plane.WorldXY));
			return result;
		}

		/// <summary>
		/// The polycurve as lines and arcs: runs of lines turning the same way by less than 30 degrees whose corners lie on
		/// one arc within deviation (of radius up to maxArcRadius when that is a number) become the arc, lines running on
		/// within angleTolerance are merged, and arcs are kept. Other curves become polylines within deviation when basic,
		/// and are kept otherwise. When closed, lines meeting at the start run on into one.
		/// </summary>
		internal static PolyCurve SimplifyToArcsAndLines(this PolyCurve polyCurve, bool basic, double deviation, double angleTolerance, double maxArcRadius, bool closed)
		{
			List<Curve> pieces = new List<Curve>();
			List<Point3d> run = new List<Point3d>();
			foreach (Curve segment in flatten(polyCurve))
			{
				Polyline polyline = null;
				if (segment.IsLinear(deviation))
					polyline = new Polyline { segment.PointAtStart, segment.PointAtEnd };
				else if (segment.TryGetPolyline(out polyline))
				{ }
				else if (basic && !isArc(segment, deviation, maxArcRadius))
					polyline = CurvePolylineTools.ToPolyline(segment, deviation, deviation, angleTolerance);
				if (polyline != null)
				{
					foreach (Point3d p in polyline)
						if (run.Count == 0 || run[run.Count - 1].DistanceTo(p) > deviation)
							run.Add(p);
					continue;
				}
				flush(run, angleTolerance, deviation, maxArcRadius, pieces);
				pieces.Add(segment.DuplicateCurve());
			}
			flush(run, angleTolerance, deviation, maxArcRadius, pieces);
			if (closed && pieces.Count > 2 && pieces[0] is LineCurve first && pieces[pieces.Count - 1] is LineCurve last && last.PointAtEnd.DistanceTo(first.PointAtStart) <= deviation
				&& (last.PointAtEnd - last.PointAtStart).IsParallelTo(first.PointAtEnd - first.PointAtStart, angleTolerance) == 1)
			{
				pieces[0] = new LineCurve(last.PointAtStart, first.PointAtEnd);
				pieces.RemoveAt(pieces.Count - 1);
			}
			return join(pieces);
		}

		/// <summary>
		/// The pieces of the polycurve one by one (nested polycurves and polylines taken apart), pieces shorter than
		/// shortLineLength dropped and the next piece started where the last one kept ends. Null when that changes
		/// nothing or leaves nothing.
		/// </summary>
		internal static PolyCurve Shatter(this PolyCurve polyCurve, double shortLineLength, double tolerance)
		{
			List<Curve> pieces = new List<Curve>();
			foreach (Curve segment in flatten(polyCurve))
			{
				Polyline polyline;
				if (!(segment is LineCurve) && segment.TryGetPolyline(out polyline))
					pieces.AddRange(Enumerable.Range(0, polyline.SegmentCount).Select(i => (Curve)new LineCurve(polyline[i], polyline[i + 1])));
				else
					pieces.Add(segment.DuplicateCurve());
			}
			List<Curve> kept = new List<Curve>();
			foreach (Curve piece in pieces)
			{
				if (piece.GetLength() < shortLineLength)
					continue;
				if (kept.Count > 0 && piece.PointAtStart.DistanceTo(kept[kept.Count - 1].PointAtEnd) > tolerance)
				{
					piece.MakeDeformable();
					piece.SetStartPoint(kept[kept.Count - 1].PointAtEnd);
				}
				kept.Add(piece);
			}
			if (kept.Count == 0 || kept.Count == polyCurve.SegmentCount && kept.Count == pieces.Count)
				return null;
			return join(kept);
		}

		/// <summary>
		/// The pieces put head to tail: from the first, each next piece is the one starting (or, turned round, ending)
		/// within tolerance of where the chain ends. Pieces shorter than shortLineLength are dropped. Null when the
		/// pieces do not make one chain.
		/// </summary>
		internal static PolyCurve sort(this PolyCurve polyCurve, double shortLineLength, double tolerance)
		{
			List<Curve> pieces = flatten(polyCurve).Where(x => x.GetLength() >= shortLineLength).Select(x => x.DuplicateCurve()).ToList();
			if (pieces.Count == 0)
				return null;
			List<Curve> chain = new List<Curve> { pieces[0] };
			pieces.RemoveAt(0);
			while (pieces.Count > 0)
			{
				Point3d end = chain[chain.Count - 1].PointAtEnd;
				int next = pieces.FindIndex(x => x.PointAtStart.DistanceTo(end) <= tolerance);
				if (next < 0)
				{
					next = pieces.FindIndex(x => x.PointAtEnd.DistanceTo(end) <= tolerance);
					if (next < 0)
						return null;
					pieces[next].Reverse();
				}
				chain.Add(pieces[next]);
				pieces.RemoveAt(next);
			}
			return join(chain);
		}

		/// <summary>The chain walked from its other end (see sort, with length as both the short length and the tolerance), lines running on within angle merged.</summary>
		internal static PolyCurve sortReversed(this PolyCurve polyCurve, double length, double angle)
		{
			PolyCurve reversed = polyCurve.DuplicateCurve() as PolyCurve;
			if (reversed == null || !reversed.Reverse())
				return null;
			PolyCurve sorted = reversed.sort(length, length);
			return sorted == null ? null : CurveTools.CleanPolyCurve(sorted, length, angle);
		}

		private static List<Curve> flatten(PolyCurve polyCurve)
		{
			List<Curve> segments = new List<Curve>();
			for (int i = 0; i < polyCurve.SegmentCount; i++)
			{
				Curve segment = polyCurve.SegmentCurve(i);
				if (segment is PolyCurve inner)
					segments.AddRange(flatten(inner));
				else if (segment != null)
					segments.Add(segment);
			}
			return segments;
		}

		private static PolyCurve join(List<Curve> pieces)
		{
			PolyCurve result = new PolyCurve();
			foreach (Curve piece in pieces)
				result.Append(piece);
			return result;
		}

		private static bool isArc(Curve curve, double tolerance, double maxRadius)
		{
			Arc arc;
			return curve.TryGetArc(out arc, tolerance) && (double.IsNaN(maxRadius) || arc.Radius <= maxRadius);
		}

		/// <summary>Appends the run of points as lines and arcs (turns up to 30 degrees, any segment lengths) and empties it.</summary>
		private static void flush(List<Point3d> run, double angleTolerance, double deviation, double maxArcRadius, List<Curve> pieces)
		{
			if (run.Count > 1)
			{
				List<Curve> fitted = new List<Curve>();
				fitArcs(run, angleTolerance, Math.PI / 6, deviation, double.MaxValue, maxArcRadius, fitted);
				pieces.AddRange(CurveTools.CleanPolyCurve(join(fitted), deviation, angleTolerance) is PolyCurve clean ? flatten(clean) : fitted);
			}
			run.Clear();
		}

		/// <summary>
		/// Adds the polyline through points as pieces: each longest run of three or more segments that turn the same way
		/// by between minAngle and maxAngle, whose lengths stay within lengthRatio and whose points lie on one arc within
		/// tolerance (radius up to maxRadius when that is a number), as that arc; the other segments as lines. True when an
		/// arc was made.
		/// </summary>
		private static bool fitArcs(List<Point3d> points, double minAngle, double maxAngle, double tolerance, double lengthRatio, double maxRadius, List<Curve> pieces)
		{
			bool found = false;
			int count = points.Count - 1, i = 0;
			while (i < count)
			{
				int j = i + 1;
				double shortest = points[i].DistanceTo(points[i + 1]), longest = shortest;
				Vector3d turn = Vector3d.Unset;
				while (j < count)
				{
					Vector3d a = points[j] - points[j - 1], b = points[j + 1] - points[j];
					double angle = Vector3d.VectorAngle(a, b), length = b.Length;
					Vector3d t = Vector3d.CrossProduct(a, b);
					if (angle <= minAngle || angle >= maxAngle || (turn.IsValid && t * turn <= 0))
						break;
					if (Math.Max(longest, length) > lengthRatio * Math.Min(shortest, length))
						break;
					turn = t;
					shortest = Math.Min(shortest, length);
					longest = Math.Max(longest, length);
					j++;
				}
				// The run is shortened from its end until its points lie on one arc.
				for (; j - i >= 3; j--)
				{
					Arc arc = CurvePolylineTools.ArcFromPolyline(new Polyline(points.GetRange(i, j - i + 1)), tolerance);
					if (arc.IsValid && (double.IsNaN(maxRadius) || arc.Radius <= maxRadius))
					{
						pieces.Add(new ArcCurve(arc));
						found = true;
						break;
					}
				}
				if (j - i >= 3)
				{
					i = j;
					continue;
				}
				pieces.Add(new LineCurve(points[i], points[i + 1]));
				i++;
			}
			return found;
		}
	}
}
