using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Collections;

internal static partial class CurvePolylineTools
{
    /// <summary>
    /// Determines if a point lies inside a closed polyline on the given plane by counting the crossings of a ray.
    /// </summary>
    internal static bool IsPointInside(Polyline polyline, Point3d point, Plane plane, double tolerance)
    {
        // The first three vertices define no test here; only vertices from index 3 on are checked
        // against the plane, and any point off it by more than tolerance makes the result false.
        for (int i = 3; i < polyline.Count; i++)
        {
            if (!plane.RemapToPlaneSpace(polyline[i], out Point3d local) || Math.Abs(local.Z) > tolerance) return false;
        }

        Polyline mapped = new (polyline);
        mapped.Transform(Transform.ChangeBasis(Plane.WorldXY, plane));
        BoundingBox box = new PolylineCurve(mapped).GetBoundingBox(true);
        // The ray starts at the inflated box corner, 100 tolerances outside the outline in plane X
        // and Y, so its start is never inside or on an edge.
        double margin = 100d * tolerance;
        box.Inflate(margin, margin, 0d);
        Point3d target = point;
        target.Transform(Transform.ChangeBasis(Plane.WorldXY, plane));

        // cast a ray from outside of the outline to the point and count the edges it crosses
        Line ray = new (box.Min, target);
        int crossings = 0;
        for (int i = 1; i < mapped.Count; i++)
        {
            Line edge = new (mapped[i - 1], mapped[i]);
            if (!Intersection.LineLine(ray, edge, out _, out double edgeParam, tolerance, true)) continue;
            Point3d hit = edge.PointAt(edgeParam);
            // A hit at an edge's end vertex is not counted, so a ray through a shared vertex
            // counts once for the next edge rather than twice. A hit at the target point itself is
            // not counted either, so a point on an edge is not reported as crossing it.
            if (hit.DistanceTo(edge.To) > tolerance && hit.DistanceTo(ray.To) > tolerance) crossings++;
        }
        // An odd number of crossings means the ray entered the outline and did not leave before
        // reaching the point.
        return crossings % 2 == 1;
    }

    /// <summary>
    /// Reports whether any two non-adjacent segments of the polyline meet within tolerance. Needs
    /// at least two vertices, since segments[0] is read unconditionally.
    /// </summary>
    internal static bool SelfIntersects(Polyline polyline, double tolerance)
    {
        List<Line> segments = new ();
        Point3d start = polyline[0], end;
        foreach (Point3d pt in polyline.Skip(1)) { end = pt; segments.Add(new (start, end)); start = end; }
        Line current = segments[0];
        // For a closed polyline the last segment shares its end with the first one, so that pair
        // is adjacent and is left out of the first pass.
        int skipLast = polyline.IsClosed ? 1 : 0;
        // Starting at index 2 skips segment 1, which touches segment 0 at their shared vertex.
        for (int i = 2 ; i < segments.Count - skipLast ; i++)
        {
            if (LinesTouch(segments[i], current, tolerance)) return true;
        }
        for (int i = 1 ; i < segments.Count ; i++)
        {
            current = segments[i];
            // j starts at i + 2 for the same reason: neighbouring segments always share a vertex.
            for (int j = i + 2; j < segments.Count; j++)
            {
                if (LinesTouch(segments[j], current, tolerance)) return true;
            }
        }
        return false;
    }
    private static bool LinesTouch(Line first, Line second, double tolerance)
    {
        if (Intersection.LineLine(first, second, out var t0, out var t1, tolerance, true)) 
        {
            Point3d p0 = first.PointAt(t0) , p1 = second.PointAt(t1);
            // LineLine with finite segments returns the closest pair, which may still be apart;
            // only pairs whose closest points are within tolerance count as touching.
            if (p0.DistanceTo(p1) < tolerance) return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the points where the polyline segments meet the plane, in segment order. A vertex
    /// lying on the plane can be reported twice, once by each segment ending there.
    /// </summary>
    internal static List<Point3d> PlaneIntersectionPoints(Polyline polyline, Plane plane, double tolerance)
    {
        List<Point3d> points = new ();
        double t;
        for (int i = 1 ; i < polyline.Count ; i++)
        {
            Point3d i0 = polyline[i-1], i1 = polyline[i];
            Line lnr = new(i0, i1);
            Point3d start_near_plane = plane.ClosestPoint(lnr.From);
            if (start_near_plane.DistanceTo(lnr.From) < tolerance)
            {
                Point3d end_near_plane = plane.ClosestPoint(lnr.To);
                if (end_near_plane.DistanceTo(lnr.To) < tolerance) continue; // the segment lies in the plane, so it is not necessary to check it
            }
            if (!Intersection.LinePlane(lnr, plane, out t)) continue;
            Point3d ip = lnr.PointAt(t);
            // Parameters strictly inside 0..1 are interior hits; hits at or past an end are kept
            // only when within tolerance of that end.
            if ( t > 0 && t < 1 ) { points.Add(ip); continue; } // intersects inside of the segment
            if (ip.DistanceTo(lnr.From) < tolerance || ip.DistanceTo(lnr.To) < tolerance) points.Add(ip);
        }
        return points;
    }
    internal static Plane CurvePlane(Curve curve, double tolerance)
    {
        if (curve is PolylineCurve cv) return CurvePolylineTools.PolylineCurvePlane(cv, tolerance); // overload for PolylineCurve
        Polyline p = new ();
        if (curve.TryGetPolyline(out p)) return CurvePolylineTools.PolylinePlane(p, tolerance);
        Plane d = Plane.Unset;
        if (curve.TryGetPlane(out d, tolerance)) return d; // get plane from already flat curve (planar curves like circles or ellipses)
        // A straight curve only fixes one axis: the second axis is world X when the chord is
        // within 0.1 degree of world Z, otherwise Z cross chord, so the plane contains the chord
        // and stays horizontal.
        if (CurvePolylineTools.isLinear(curve, tolerance)) { var v = curve.PointAtEnd - curve.PointAtStart; return new (curve.PointAtStart, v, v.IsParallelTo(Vector3d.ZAxis, 0.0017453292519943296) != 0 ? Vector3d.XAxis : Vector3d.CrossProduct(Vector3d.ZAxis, v)); }
        if (alveLor.GeometryExtensions.IsArc(curve, tolerance, out Arc arc)) return arc.Plane; // is the curve an arc?
        // For polycurves, fit a plane through the segment points and check that the curve stays within tolerance of it
        List<Point3d> pts = new ();
        if (curve is PolyCurve pc)
        {
            for (int i = 0 ; i < pc.SegmentCount ; i++)
            {
                Curve segment = pc.SegmentCurve(i);
                pts.Add(segment.PointAtStart);
                if (CurvePolylineTools.isLinear(segment, tolerance)) continue;
                if (!alveLor.GeometryExtensions.IsArc(segment, tolerance, out arc))
                {
                    Plane segmentPlane = CurvePolylineTools.CurvePlane(segment, tolerance);
                    if (!segmentPlane.IsValid) return Plane.Unset;
                }
                pts.Add(segment.PointAt(segment.Domain.Mid));
            }
        }
        // For a curve that is not a polycurve the list is empty here, so the fitted plane is
        // invalid and Unset is returned by the next check.
        Plane.FitPlaneToPoints(pts, out d);
        if (!d.IsValid) return d;
        BoundingBox bb = curve.GetBoundingBox(d);
        Point3d pt = bb.Min;
        // In the fitted plane's own coordinates, a box reaching more than tolerance above or below
        // Z = 0 means the curve is not flat.
        if (Math.Abs(pt.Z) > tolerance) return Plane.Unset;
        pt = bb.Max;
        if (Math.Abs(pt.Z) > tolerance) return Plane.Unset;
        return d;
    }
    internal static Plane PolylineCurvePlane(PolylineCurve curve, double tolerance)
    {
        Plane c = Plane.Unset;
        if (curve.TryGetPlane(out c, tolerance)) return c; // get plane from already flat curve
        return CurvePolylineTools.PolylinePlane(curve.ToPolyline(), tolerance);
    }
    internal static Plane PolylinePlane(Polyline polyline, double tolerance) => CurvePolylineTools.PolylinePlane(polyline, tolerance, tolerance);
    internal static Plane PolylinePlane(Polyline polyline, double tolerance, double planarTolerance)
    {
        Point3d p3 = polyline[0];
        if (polyline.Count < 3) return Plane.Unset;
        // Three vertices, or four where the last closes onto the first, give a triangle, and its
        // three points fix the plane directly.
        if (polyline.Count == 3 || polyline.Count is 4 && polyline[0].DistanceTo(polyline[3]) < tolerance) return new (p3, polyline[1], polyline[2]);
        List<Point2d> projected = new ();
        double rad = ZenviNia.valleBex.DEGREES_TO_RADIANS; // 1 degree in radians
        // A negative planar tolerance asks for the plane with the least summed out-of-plane
        // distance instead of the first plane within tolerance.
        if (planarTolerance < 0)
        {
            double minOffPlaneSum = double.MaxValue;
            Plane bestpl = Plane.Unset;
            for (int i = 0; i < polyline.Count - 1; i++)
            {
                Point3d curpt = polyline[i];
                Vector3d curdir = polyline[i + 1 < polyline.Count ? i + 1 : polyline.IsClosed ? 1 : 0] - curpt;
                for (int j = i + 2; j < polyline.Count; j++)
                {
                    Vector3d newdir = polyline[j] - curpt;
                    // Direction pairs within 1 degree of parallel would give an unstable plane, so
                    // they are skipped.
                    if (curdir.IsParallelTo(newdir, rad) == 0)
                    {
                        newdir.Unitize();
                        Plane pl = new (curpt, curdir, newdir);
                        if (pl.IsValid)
                        {
                            double offPlaneSum = 0.0;
                            List<Point2d> newpts = new ();
                            foreach (Point3d pt in polyline)
                            {
                                pl.RemapToPlaneSpace(pt, out Point3d spt);
                                newpts.Add(new (spt.X, spt.Y));
                                offPlaneSum += Math.Abs(spt.Z);
                            }
                            if (offPlaneSum < minOffPlaneSum)
                            {
                                minOffPlaneSum = offPlaneSum;
                                projected = newpts;
                                bestpl = pl;
                            }
                        }
                    }
                }
            }
            if (!bestpl.IsValid) return bestpl;
            if (polyline.IsClosed && CurvePolylineTools.SignedArea(projected) < 0) bestpl = new (bestpl.Origin, bestpl.XAxis, -bestpl.YAxis);
            return bestpl;
        }
        else
        {
            for (int i = 0; i < polyline.Count; i++)
            {
                Point3d curpt = polyline[i];
                Vector3d curdir = polyline[i + 1 < polyline.Count ? i + 1 : polyline.IsClosed ? 1 : 0] - curpt;
                for (int j = i + 2; j < polyline.Count; j++)
                {
                    Vector3d newdir = polyline[j] - curpt;
                    if (curdir.IsParallelTo(newdir, rad) == 0)
                    {
                        newdir.Unitize();
                        Plane pl = new (curpt, curdir, newdir);
                        if (pl.IsValid)
                        {
                            projected.Clear();
                            foreach (Point3d pt in polyline)
                            {
                                pl.RemapToPlaneSpace(pt, out Point3d spt);
                                if (Math.Abs(spt.Z) > planarTolerance) { projected.Clear(); break; }
                                projected.Add(new (spt.X, spt.Y));
                            }
                            if (projected.Count > 0)
                            {
                                // A negative signed area means the outline runs clockwise in the
                                // plane; flipping Y makes it counterclockwise, so the normal
                                // follows the winding.
                                if (polyline.IsClosed && CurvePolylineTools.SignedArea(projected) < 0) pl = new (pl.Origin, pl.XAxis, -pl.YAxis);
                                return pl;
                            }
                        }
                    }
                }
            }
        }
        return Plane.Unset;
    }
    /// <summary>
    /// Calculate the area of a closed 2d polyline
    /// </summary>
    private static double SignedArea(List<Point2d> points)
    {
        double sum = 0;
        Point2d prev = points.Last();
        foreach (Point2d item in points)
        {
            // Shoelace sum. It is positive for counterclockwise order, e.g. the unit square
            // (0,0),(1,0),(1,1),(0,1) gives 2, so the area is 1.
            sum += prev.X * item.Y - item.X * prev.Y;
            prev = item;
        }
        return sum / 2.0;
    }
    /// <summary>
    /// Straightens out a polyline by snapping segments that are nearly horizontal or vertical onto the axis directions
    /// </summary>
    /// <param name="polyline">the polyline to be straightened</param>
    /// <param name="tolerance">the distance tolerance for the segment ends to count as aligned</param>
    /// <param name="angleTolerance">the angle tolerance in radians for a segment to count as parallel with the horizontal or vertical axis</param>
    internal static Polyline StraightenPolyline(Polyline polyline, double tolerance, double angleTolerance)
    {
        Polyline p = alveLor.GeometryExtensions.PruneClosePoints(polyline, tolerance);
        Point3d prevpt = p[p.Count - 1], curpt = p[0];
        Vector3d dir = curpt - prevpt;
        double np = 0d;
        for (int i = 1; i < p.Count; i++)
        {
            Point3d nextpt = p[i];
            // horizontal
            if (Math.Abs(curpt.Y - prevpt.Y) < tolerance && dir.IsParallelTo(Vector3d.XAxis, angleTolerance) != 0)
            {
                // A segment near both axes at once can only occur with a large angle tolerance;
                // then the vertex is moved along Y onto the line through the previous point
                // parallel to X.
                if (dir.IsParallelTo(Vector3d.YAxis, angleTolerance) != 0)
                {
                    Plane pl = new(prevpt, Vector3d.XAxis, Vector3d.ZAxis);
                    Line ln = new(nextpt, nextpt + Vector3d.YAxis);
                    if (Intersection.LinePlane(ln, pl, out np)) p[i-1] = ln.PointAt(np);
                }
                else
                {
                    // Copying the previous Y onto the current vertex makes the segment exactly
                    // horizontal.
                    p[i-1] = new (curpt.X, prevpt.Y, curpt.Z);
                }
            }
            // vertical
            else if (Math.Abs(curpt.X - prevpt.X) < tolerance && dir.IsParallelTo(Vector3d.YAxis, angleTolerance) != 0)
            {
                if (dir.IsParallelTo(Vector3d.XAxis, angleTolerance) != 0)
                {
                    Plane pl = new(prevpt, Vector3d.YAxis, Vector3d.ZAxis);
                    Line ln = new(nextpt, nextpt + Vector3d.XAxis);
                    if (Intersection.LinePlane(ln, pl, out np)) p[i-1] = ln.PointAt(np);
                }
                else
                {
                    p[i-1] = new (prevpt.X, curpt.Y, curpt.Z);
                }
            }
            prevpt = curpt;
            curpt = nextpt;
            dir = curpt - prevpt;
        }
        
        return p;
    }
    /// <summary>
    /// Compute a list of common division points to a line.
    /// </summary>
    internal static List<Point3d> LineDivisionPoints(Line line, double length)
    {
        // The extra 0.25 rounds fractional counts up from 0.25 on, e.g. length 10 with spacing 4
        // gives 2.5 + 0.25, which rounds to 3 segments.
        int cuts = (int)Math.Round(line.Length / length + 0.25, 0);
        List<Point3d> pts = new () { line.From };
        Vector3d xx = line.To - line.From;
        // Zero cuts or one cut adds no inner points, so only the two ends are returned.
        for (int i = 1; i < cuts; pts.Add(line.From + xx * i++ / cuts));
        pts.Add(line.To);
        return pts;
    }
    /// <summary>
    /// Compute a list of common division points to a curve
    /// </summary>
    internal static List<Point3d> CurveDivisionPoints(Curve curve, double length)
    {
        // Plain rounding, e.g. length 10 and spacing 4 gives 2.5, which rounds to even and yields
        // 2 segments.
        int n = (int)(Math.Round(curve.GetLength() / length, 0));
        // number of segments

        if (n < 2) return new () { curve.PointAtStart, curve.PointAtEnd };
        // for 1 segment, return the two endpoints

        Point3d midpoint = curve.PointAtNormalizedLength(.5);
        
        if (n == 2) return new (){curve.PointAtStart, midpoint, curve.PointAtEnd};
        // for 2 segments, return the endpoints and the midpoint

        // split the curve into two halves
        double t = curve.DivideByCount(2, false)[0];

        Curve first_segment = curve.Trim(curve.Domain.Min, t),
              second_segment = curve.Trim(t, curve.Domain.Max);
        // local resulting list
        List<Point3d> ptlist = new ();
        double[] tlist;
        
        // an even count puts a division point in the middle, an odd count puts the middle of a segment there

        if (n % 2 == 0)
        {
            tlist = first_segment.DivideByLength(length, true, true);
            ptlist.AddRange(tlist.Select(tval => first_segment.PointAt(tval)));
            tlist = second_segment.DivideByLength(length, true);
            ptlist.AddRange(tlist.Select(tval => second_segment.PointAt(tval)).Skip(1)); // the middle point is already added
        }
        else
        {
            // Halving the spacing and taking every other point from index 1 leaves a half spacing
            // next to the middle, so the middle falls at the centre of a segment.
            tlist = first_segment.DivideByLength(length / 2d, false, true);
            ptlist.Add(curve.PointAtStart);
            for (int i = 1; i < tlist.Length; i += 2) ptlist.Add(first_segment.PointAt(tlist[i]));
            tlist = second_segment.DivideByLength(length / 2d, false);
            for (int i = 0; i < tlist.Length; i += 2) ptlist.Add(second_segment.PointAt(tlist[i]));
            ptlist.Add(curve.PointAtEnd);
        }

        return ptlist;
    }
    private static Tuple<Line, Line> TrimLinesToMeet(Line first, Line second, double tolerance)
    {
        Point3d p = second.ClosestPoint(first.From, true), p2 = second.ClosestPoint(first.To, true);
        if (p.DistanceTo(p2) < tolerance) return Tuple.Create(first, second);
        // When first starts on second, the lines are joined at a shared point midway between
        // first's start and the nearer end of second.
        if (p.DistanceTo(first.From) < tolerance) return p2.DistanceTo(first.To) < tolerance ? Tuple.Create(Line.Unset, second) : first.To.DistanceTo(second.To) < first.To.DistanceTo(second.From) ? Tuple.Create(new Line((second.To + first.From) / 2, first.To), new Line(second.From, (second.To + first.From) / 2)) : Tuple.Create(new Line((second.From + first.From) / 2, first.To), new Line((second.From + first.From) / 2, second.To));
        if (p2.DistanceTo(first.To) < tolerance) return first.From.DistanceTo(second.To) < first.From.DistanceTo(second.From) ? Tuple.Create(new Line(first.From, (first.To + second.To) / 2), new Line(second.From, (first.To + second.To) / 2)) : Tuple.Create(new Line(first.From, (first.To + second.From) / 2), new Line((first.To + second.From) / 2, second.To));
        double t0 = 0, t1 = 0;
        if (Intersection.LineLine(first, second, out t0, out t1, tolerance, true))
        {
            Point3d ip = first.PointAt(t0);
            // Each line keeps its end farther from the intersection and is cut at the intersection
            // point.
            return ip.DistanceTo(first.To) < ip.DistanceTo(first.From) ? (ip.DistanceTo(second.To) < ip.DistanceTo(second.From) ? Tuple.Create(new Line(first.From, ip), new Line(second.From, ip)) : Tuple.Create(new Line(first.From, ip), new Line(ip, second.To))) : (ip.DistanceTo(second.To) < ip.DistanceTo(second.From) ? Tuple.Create(new Line(ip, first.To), new Line(second.From, ip)) : Tuple.Create(new Line(ip, first.To), new Line(ip, second.To)));
        }
        return Tuple.Create(first, second);
    }
    /// <summary>
    /// True when the curve lies within tolerance of the chord between its ends.
    /// </summary>
    internal static bool isLinear(Curve curve, double tolerance) => curve is not null && curve.IsLinear(tolerance);
    internal static double curveLength(Curve curve, double tolerance) => curve is null ? 0d : curve.GetLength();
    /// <summary>
    /// Divides the arc so that no chord strays more than tolerance from it, with at least minSegments chords.
    /// </summary>
    internal static Polyline arcToPolyline(Arc arc, int minSegments, double tolerance)
    {
        if (!arc.IsValid) return null;
        // The sagitta of a chord spanning angle a is r(1 - cos(a/2)); the largest angle keeping it within tolerance sets the count.
        double step = tolerance > 0 && tolerance < arc.Radius ? 2 * Math.Acos(1 - tolerance / arc.Radius) : arc.Angle;
        int n = Math.Max(Math.Max(1, minSegments), (int)Math.Ceiling(arc.Angle / step));
        Polyline pl = new ();
        for (int i = 0; i <= n; i++) pl.Add(arc.PointAt(arc.AngleDomain.T0 + arc.Angle * i / n));
        return pl;
    }
    internal static Polyline ToPolyline(Curve curve, double tolerance, double pointTolerance, double angleTolerance) => CurvePolylineTools.CurveToPolyline(curve, tolerance, angleTolerance, pointTolerance, angleTolerance);
    /// <summary>
    /// A straight run becomes a line, anything else a polyline curve through the points.
    /// </summary>
    internal static Curve ToCurve(ZenviNia.Geometry.TangentPolyline polyline, double tolerance, double deviationTolerance, double angleTolerance)
    {
        Polyline pl = polyline.Polyline;
        if (pl is null || pl.Count < 2) return null;
        Line chord = new (pl[0], pl[pl.Count - 1]);
        if (pl.All(p => chord.DistanceTo(p, true) <= deviationTolerance) && polyline.StartTangent.IsParallelTo(chord.Direction, angleTolerance) == 1 && polyline.EndTangent.IsParallelTo(chord.Direction, angleTolerance) == 1) return new LineCurve(chord);
        return new PolylineCurve(alveLor.GeometryExtensions.PruneClosePoints(pl, tolerance));
    }
    /// <summary>
    /// True when every vertex of inner lies inside outer or on it within tolerance, and not all of them lie on it.
    /// </summary>
    internal static bool IsInside(Polyline outer, Polyline inner, Plane plane, double tolerance)
    {
        bool strictly = false;
        foreach (Point3d pt in inner)
        {
            if (outer.ClosestPoint(pt).DistanceTo(pt) <= tolerance) continue;
            if (!CurvePolylineTools.IsPointInside(outer, pt, plane, tolerance)) return false;
            strictly = true;
        }
        return strictly;
    }
    /// <summary>
    /// True when the polyline encloses no area: fewer than three distinct points, or all within tolerance of one line.
    /// </summary>
    internal static bool IsDegenerate(Polyline polyline, double tolerance)
    {
        if (polyline is null || polyline.Count < 3) return true;
        Point3d a = polyline[0], b = polyline.OrderByDescending(p => p.DistanceTo(a)).First();
        if (a.DistanceTo(b) <= tolerance) return true;
        Line ln = new (a, b);
        return polyline.All(p => ln.DistanceTo(p, false) <= tolerance);
    }
    /// <summary>
    /// Closes a nearly closed curve and turns a polycurve that is one line, polyline or arc into that single curve.
    /// </summary>
    internal static Curve PrepareCurve(Curve curve, double tolerance)
    {
        if (curve is null || !curve.IsValid) return null;
        Curve c = curve.DuplicateCurve();
        if (!c.IsClosed && c.IsClosable(tolerance)) c.MakeClosed(tolerance);
        if (c is PolyCurve pc) return ZenviNia.Geometry.CurveTools.ToSingleCurve(pc, tolerance, 0.0017453292519943296) ?? c;
        return c;
    }
    /// <summary>
    /// Gives a polycurve of lines and arcs, with runs of collinear lines merged; with toLines the arcs become chords too.
    /// </summary>
    internal static Curve SimplifyCurve(Curve curve, double tolerance, double pointTolerance, double angleTolerance, bool toLines)
    {
        if (curve is null) return null;
        PolyCurve pc = curve as PolyCurve;
        if (pc is null || toLines)
        {
            Polyline pl = toLines || !(curve is ArcCurve) ? CurvePolylineTools.CurveToPolyline(curve, tolerance, angleTolerance, pointTolerance, angleTolerance) : null;
            if (pl is null) { pc = new PolyCurve(); pc.Append(curve.DuplicateCurve()); }
            else pc = CurvePolylineTools.PolylineToPolyCurve(alveLor.GeometryExtensions.PruneColinear(alveLor.GeometryExtensions.PruneClosePoints(pl, pointTolerance), tolerance));
        }
        return ZenviNia.Geometry.CurveTools.CleanPolyCurve(pc, tolerance, angleTolerance);
    }
    /// <summary>
    /// The arc (a full circle for a closed polyline) through the polyline's points, or Arc.Unset when a point strays more than tolerance from it.
    /// </summary>
    internal static Arc ArcFromPolyline(Polyline polyline, double tolerance)
    {
        if (polyline is null || polyline.Count < 3) return Arc.Unset;
        int n = polyline.Count - 1;
        Arc arc;
        if (polyline.IsClosedWithinTolerance(tolerance))
        {
            if (n < 3) return Arc.Unset;
            Circle circle = new (polyline[0], polyline[n / 3], polyline[2 * n / 3]);
            if (!circle.IsValid) return Arc.Unset;
            arc = new (circle, 2 * Math.PI);
        }
        else arc = new (polyline[0], polyline[n / 2], polyline[n]);
        if (!arc.IsValid) return Arc.Unset;
        foreach (Point3d pt in polyline)
        {
            if (arc.ClosestPoint(pt).DistanceTo(pt) > tolerance) return Arc.Unset;
        }
        return arc;
    }
    /// <summary>
    /// A polyline curve with its points spaced about length apart along the polyline, corners kept at their places.
    /// </summary>
    internal static Curve SubdividePolyline(Polyline polyline, double length)
    {
        if (polyline is null || polyline.Count < 2) return null;
        if (length <= 0) return new PolylineCurve(polyline);
        Polyline pl = new () { polyline[0] };
        for (int i = 1; i < polyline.Count; i++)
        {
            Line seg = new (polyline[i - 1], polyline[i]);
            int cuts = Math.Max(1, (int)Math.Round(seg.Length / length));
            for (int j = 1; j <= cuts; j++) pl.Add(seg.PointAt((double)j / cuts));
        }
        return new PolylineCurve(pl);
    }
    /// <summary>
    /// True when the point lies on the polyline within tolerance.
    /// </summary>
    internal static bool IsOnPolyline(Polyline polyline, Point3d point, double tolerance) => polyline.ClosestPoint(point).DistanceTo(point) <= tolerance;
    /// <summary>
    /// The section plane at parameter t: X along the curve, Z the up direction towards the origin point (world Z when the origin is unset or on the axis, world X for an upright curve), turned by beta degrees about X.
    /// </summary>
    internal static Plane SectionPlaneAt(double t, Point3d origin, double beta, Curve curve)
    {
        Point3d pt = curve.PointAt(t);
        Vector3d x = curve.TangentAt(t);
        Vector3d up = origin.IsValid ? origin - pt : Vector3d.Unset;
        if (up.IsValid) up -= (up * x) * x;
        if (!up.IsValid || up.Length < RhinoMath.ZeroTolerance)
        {
            up = x.IsParallelTo(Vector3d.ZAxis, 0.0017453292519943296) != 0 ? Vector3d.XAxis : Vector3d.ZAxis;
            up -= (up * x) * x;
        }
        up.Unitize();
        Plane plane = new (pt, x, Vector3d.CrossProduct(up, x));
        if (beta != 0) plane.Rotate(beta * Math.PI / 180, x);
        return plane;
    }
}
