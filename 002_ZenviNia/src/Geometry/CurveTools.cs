using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	internal static class CurveTools
	{
		/// <summary>
		/// Nested polycurves are flattened, pieces shorter than tol dropped, and neighbouring
		/// lines that run on within angleTol merged into one. Null when nothing is left.
		/// </summary>
		internal static PolyCurve CleanPolyCurve(PolyCurve pc, double tol, double angleTol)
		{
			if (pc == null)
				return null;
			List<Curve> segments = new List<Curve>();
			flatten(pc, segments);
			PolyCurve ret = new PolyCurve();
			Line run = Line.Unset;
			foreach (Curve seg in segments)
			{
				if (seg.GetLength() < tol)
					continue;
				if (seg.IsLinear(tol))
				{
					Line ln = new Line(seg.PointAtStart, seg.PointAtEnd);
					if (run.IsValid && run.To.DistanceTo(ln.From) <= tol && run.Direction.IsParallelTo(ln.Direction, angleTol) == 1)
						run = new Line(run.From, ln.To);
					else
					{
						if (run.IsValid)
							ret.Append(run);
						run = ln;
					}
					continue;
				}
				if (run.IsValid)
					ret.Append(run);
				run = Line.Unset;
				ret.Append(seg.DuplicateCurve());
			}
			if (run.IsValid)
				ret.Append(run);
			return ret.SegmentCount > 0 ? ret : null;
		}
		private static void flatten(PolyCurve pc, List<Curve> segments)
		{
			for (int i = 0; i < pc.SegmentCount; i++)
			{
				Curve seg = pc.SegmentCurve(i);
				if (seg is PolyCurve inner)
					flatten(inner, segments);
				else if (seg != null)
					segments.Add(seg);
			}
		}
		/// <summary>
		/// The polycurve as one curve: its only piece, a polyline when every piece is straight, or
		/// one arc when every piece is an arc of the same circle. Null otherwise.
		/// </summary>
		internal static Curve ToSingleCurve(PolyCurve pc, double tol, double angleTol)
		{
			PolyCurve clean = CleanPolyCurve(pc, tol, angleTol);
			if (clean == null)
				return null;
			if (clean.SegmentCount == 1)
				return clean.SegmentCurve(0).DuplicateCurve();
			Polyline pl = new Polyline() { clean.PointAtStart };
			Arc first = Arc.Unset;
			bool lines = true, arcs = true;
			for (int i = 0; i < clean.SegmentCount; i++)
			{
				Curve seg = clean.SegmentCurve(i);
				if (seg.IsLinear(tol))
				{
					arcs = false;
					pl.Add(seg.PointAtEnd);
					continue;
				}
				lines = false;
				Arc arc;
				if (!seg.TryGetArc(out arc, tol))
					return null;
				if (!first.IsValid)
					first = arc;
				else if (first.Center.DistanceTo(arc.Center) > tol || Math.Abs(first.Radius - arc.Radius) > tol)
					arcs = false;
			}
			if (lines)
				return new PolylineCurve(pl);
			if (!arcs)
				return null;
			if (clean.IsClosed)
				return new ArcCurve(new Arc(new Circle(first.Plane, first.Radius), 2 * Math.PI));
			return new ArcCurve(new Arc(clean.PointAtStart, clean.PointAt(clean.Domain.Mid), clean.PointAtEnd));
		}
	}
}
