/*
 * Converts Rhino curves into polylines and tests whether a curve is an arc. It also closes,
 * extends and reorders open curves and polylines. CurveToPolyline adds the start point and tries
 * TryAppendSimpleCurve for lines, arcs, polylines and polycurves. Otherwise it splits the domain
 * at a C2 break and hands each span to AppendBisected, which halves spans recursively until each
 * piece is short, straight or simple. Every appending step adds only points after the piece's
 * start, so the shared polyline grows in parameter order. The remaining helpers stand on their
 * own: arc fitting, polycurve closing and extension, polyline rotation and triangle offsetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

internal static partial class CurvePolylineTools
{

    #region Curve

    /// <summary>
    /// Reports whether crv is planar within tol and matches a single arc or full circle, writing
    /// the fit to curveArc; Arc.Unset is left there on every false result. The checks run from
    /// cheapest to costliest: exact ArcCurve, library arc fit for open curves, agreement between
    /// polycurve segments, NURBS tangent and radius sampling, then a general distance fit.
    /// </summary>
    internal static bool IsArc(Rhino.Geometry.Curve crv, double tol, double ang, double fitTol, out Rhino.Geometry.Arc curveArc)
    {
        curveArc = Rhino.Geometry.Arc.Unset;
        if (crv is null || !crv.TryGetPlane(out Rhino.Geometry.Plane pl, tol))
            return false;

        // An ArcCurve already stores its arc, so that arc is returned without fitting.
        if (crv is Rhino.Geometry.ArcCurve && crv is Rhino.Geometry.ArcCurve ac)
        {
            curveArc = ac.Arc;
            return true;
        }
        // A curve that is straight within ang is not an arc; rejecting it here keeps collinear
        // points out of the three-point arc constructions below.
        if (crv.IsLinear(ang))
            return false;

        // The library fit is tried only on open curves, first with ang and then with tol as its
        // tolerance; closed curves go on to the checks below.
        if (!crv.IsClosed)
        {
            if (crv.TryGetArc(out curveArc, ang))
                return true;
            if (crv.TryGetArc(out curveArc, tol))
                return true;
        }
        // Closure is judged by the distance between the ends, so a curve whose ends merely meet
        // within tol is treated as a full circle even if IsClosed is false.
        bool isClosed = crv.PointAtStart.DistanceTo(crv.PointAtEnd) < tol;
        // A polycurve counts as one arc only when each segment is itself an arc (checked
        // recursively) whose centre and radius match the first segment's within tol. Example: two
        // quarter arcs with centres 0.0005 apart pass with tol 0.001. If any segment fails,
        // control falls through to the general fit at the end.
        if (crv is Rhino.Geometry.PolyCurve pc)
        {
            Rhino.Geometry.Arc seg0 = Rhino.Geometry.Arc.Unset;
            Rhino.Geometry.Arc segn = Rhino.Geometry.Arc.Unset;
            if (IsArc(pc.SegmentCurve(0), tol, ang, fitTol, out seg0))
            {
                bool segmentsMatch = true;
                for (int i = 1; i < pc.SegmentCount; i++)
                {
                    if (!IsArc(pc.SegmentCurve(i), tol, ang, fitTol, out segn))
                    {
                        segmentsMatch = false;
                        break;
                    }
                    if (seg0.Center.DistanceTo(segn.Center) > tol || Math.Abs(seg0.Radius - segn.Radius) > tol)
                    {
                        segmentsMatch = false;
                        break;
                    }
                }
                if (segmentsMatch)
                {
                    if (isClosed)
                    {
                        // For a closed curve, the start point, start tangent and mid-domain point
                        // fix the circle's plane and radius; the second construction widens the
                        // arc to a full TWOPI sweep in that plane. An open curve instead gets the
                        // arc through its start, mid-domain and end points.
                        curveArc = new Rhino.Geometry.Arc(crv.PointAtStart, crv.TangentAtStart, crv.PointAt(crv.Domain.Mid));
                        curveArc = new Rhino.Geometry.Arc(curveArc.Plane, curveArc.Radius, ZenviNia.valleBex.TWOPI);
                    }
                    else
                        curveArc = new Rhino.Geometry.Arc(crv.PointAtStart, crv.PointAt(crv.Domain.Mid), crv.PointAtEnd);
                    return true;
                }
            }
        }

        // A NURBS curve is fitted with the same constructions. It is accepted only if the arc's
        // end tangents point the same way as the curve's (IsParallelTo returns 1 within fitTol)
        // and sampled points keep within tol of the radius.
        if (crv is Rhino.Geometry.NurbsCurve nc)
        {
            if (isClosed)
            {
                curveArc = new Rhino.Geometry.Arc(crv.PointAtStart, crv.TangentAtStart, crv.PointAt(crv.Domain.Mid));
                curveArc = new Rhino.Geometry.Arc(curveArc.Plane, curveArc.Radius, ZenviNia.valleBex.TWOPI);
            }
            else
                curveArc = new Rhino.Geometry.Arc(crv.PointAtStart, crv.PointAt(crv.Domain.Mid), crv.PointAtEnd);
            if (curveArc.IsValid)
            {
                Vector3d t1 = curveArc.TangentAt(curveArc.AngleDomain.Min);
                if (t1.IsParallelTo(crv.TangentAtStart, fitTol) != 1)
                {
                    curveArc = Rhino.Geometry.Arc.Unset;
                    return false;
                }
                Vector3d t2 = curveArc.TangentAt(curveArc.AngleDomain.Max);
                if (t2.IsParallelTo(crv.TangentAtEnd, fitTol) != 1)
                {
                    curveArc = Rhino.Geometry.Arc.Unset;
                    return false;
                }
                // The domain is sampled in 40 equal parameter steps from its minimum. Example:
                // domain 0 to 1 gives step 0.025 and samples at 0, 0.025, 0.05 and so on while
                // below 1.
                double inv = crv.Domain.Length / 40;
                double r = curveArc.Radius;
                for (double d = crv.Domain.Min; d < crv.Domain.Max; d += inv)
                {
                    Rhino.Geometry.Point3d pt = crv.PointAt(d);
                    if (Math.Abs(pt.DistanceTo(curveArc.Center) - r) > tol)
                    {
                        curveArc = Rhino.Geometry.Arc.Unset;
                        return false;
                    }
                }
                return true;
            }
        }

        // General fallback. When the distance between the ends is below ang, a full circle is
        // built about the centre of the curve's bounding box in its own plane, with the x axis
        // pointing at the start point.
        if (crv.PointAtStart.DistanceTo(crv.PointAtEnd) < ang)
        {
            BoundingBox bb = crv.GetBoundingBox(pl);
            Rhino.Geometry.Point3d cen = pl.PointAt(bb.Center.X, bb.Center.Y);
            Vector3d xdir = crv.PointAtStart - cen;
            xdir.Unitize();
            Vector3d ydir = Rhino.Geometry.Vector3d.CrossProduct(pl.Normal, xdir);
            Rhino.Geometry.Plane plnew = new Rhino.Geometry.Plane(cen, xdir, ydir);
            curveArc = new Rhino.Geometry.Arc(plnew, crv.PointAtStart.DistanceTo(cen), 2 * Math.PI);
            // The circle's direction at angle 0 and its reverse are each compared with the curve's
            // start tangent, and each angle is folded against TWOPI so the smaller reading counts.
            // When the reversed direction is closer, the plane is rebuilt with a negated y axis so
            // the circle runs the same way as the curve.
            Vector3d tng = curveArc.TangentAt(0);
            double ang0 = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(pl.Normal, tng, crv.TangentAtStart);
            double ang1 = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(pl.Normal, -tng, crv.TangentAtStart);
            double temp = Math.Abs(ZenviNia.valleBex.TWOPI - ang0);
            if (temp < ang0) ang0 = temp;
            temp = Math.Abs(ZenviNia.valleBex.TWOPI - ang1);
            if (temp < ang1) ang1 = temp;
            if (ang1 < ang0)
            {
                plnew = new Rhino.Geometry.Plane(cen, xdir, -ydir);
                curveArc = new Rhino.Geometry.Arc(plnew, crv.PointAtStart.DistanceTo(cen), 2 * Math.PI);
            }
            // The circle is accepted only if GetMaxDist between it and the curve is below tol.
            if (alveLor.GeometryExtensions.GetMaxDist(new Rhino.Geometry.ArcCurve(curveArc), crv, tol) < tol)
                return true;
        }
        else
        {
            // Open case: an arc through the start, the mid-domain point and the end, checked at
            // one third and two thirds of the curve's length and by GetMaxDist; all three
            // distances must be below tol.
            Rhino.Geometry.Point3d pt = crv.PointAt(crv.Domain.Mid);
            curveArc = new Rhino.Geometry.Arc(crv.PointAtStart, pt, crv.PointAtEnd);
            Rhino.Geometry.Point3d pt1 = crv.PointAtNormalizedLength(0.33);
            Rhino.Geometry.Point3d pt2 = crv.PointAtNormalizedLength(0.66);
            Rhino.Geometry.Point3d cp1 = curveArc.ClosestPoint(pt1);
            Rhino.Geometry.Point3d cp2 = curveArc.ClosestPoint(pt2);
            double dist = alveLor.GeometryExtensions.GetMaxDist(new Rhino.Geometry.ArcCurve(curveArc), crv, tol);
            double dist1 = cp1.DistanceTo(pt1);
            double dist2 = cp2.DistanceTo(pt2);
            if (dist1 < tol && dist2 < tol && dist < tol)
                return true;
        }
        curveArc = Rhino.Geometry.Arc.Unset;
        return false;
    }
    /// <summary>
    /// Uses a loops value of 1, which also enables the straight-line shortcut in
    /// TryAppendSimpleCurve.
    /// </summary>
    internal static Rhino.Geometry.Polyline CurveToPolyline(Rhino.Geometry.Curve crv, double tol, double ang, double ptol, double fitTol) { return CurveToPolyline(crv, tol, ang, ptol, 1, fitTol); }
    /// <summary>
    /// Approximates crv by a polyline whose added points lie on the curve. Existing polyline data
    /// is returned as is; otherwise the start point goes in first and later steps append only piece
    /// end points. ptol bounds piece length and distance from a chord, while tol and fitTol are
    /// passed to the fitting tests.
    /// </summary>
    internal static Rhino.Geometry.Polyline CurveToPolyline(Rhino.Geometry.Curve crv, double tol, double ang, double ptol, int loops, double fitTol)
    {
        if (crv is Rhino.Geometry.PolylineCurve && crv is Rhino.Geometry.PolylineCurve pc)
            return pc.ToPolyline();
        if (crv.TryGetPolyline(out Rhino.Geometry.Polyline pl))
            return pl;

        Rhino.Geometry.Polyline ret = new Rhino.Geometry.Polyline
        {
            crv.PointAtStart
        };
        if (TryAppendSimpleCurve(crv, ret, tol, ptol, fitTol, loops))
            return ret;

        // The span list ts starts at the domain minimum, gains at most one interior split at the
        // first C2 break, and ends at the maximum. A break within 2 × tol of the end point or of
        // the mid-domain point is ignored. Example: domain 0 to 10 with a kink at 3 gives ts = {0,
        // 3, 10}.
        double max = crv.Domain.Max;
        double min = crv.Domain.Min;
        double dt = 0;
        Rhino.Geometry.Point3d mid = crv.PointAt(crv.Domain.Mid);
        List<double> ts = new List<double> { min };
        // pts holds the mid-domain point and the end point; the pruning pass below walks pts while
        // making its removals in ts.
        List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>() { mid };
        if (crv.GetNextDiscontinuity(Rhino.Geometry.Continuity.C2_continuous, min, max, out dt))
        {
            Rhino.Geometry.Point3d pt = crv.PointAt(dt);
            if (pt.DistanceTo(crv.PointAtEnd) > 2 * tol && pt.DistanceTo(mid) > 2 * tol)
            {
                ts.Add(dt);
                mid = pt;
            }
        }
        pts.Add(crv.PointAt(max));
        ts.Add(max);

        if (ts.Count > 2)
        {
            // For each index i, working backwards, the inner loop finds the lowest earlier index
            // j, at least two before i, such that every point strictly between j and i lies within
            // ptol of the segment from i to j. The ts entries strictly between j and i are then
            // removed.
            for (int i = pts.Count - 1; i >= 0; i--) // go backwards through list
            {
                Rhino.Geometry.Point3d endPoint = pts[i];
                int farthestIndex = i;
                for (int j = i - 2; j >= 0; j--)
                {
                    Rhino.Geometry.Line ln = new Rhino.Geometry.Line(endPoint, pts[j]);
                    for (int k = j + 1; k < i; k++)
                    {
                        Rhino.Geometry.Point3d pts1 = pts[k];
                        double dist = pts1.DistanceTo(ln.ClosestPoint(pts[k], true));
                        if (dist > ptol)
                        {
                            ln = Rhino.Geometry.Line.Unset;
                            break;
                        }
                    }
                    if (ln.IsValid)
                        farthestIndex = j;
                }
                if (farthestIndex < i)
                {
                    for (int j = i - 1; j > farthestIndex; j--)
                        ts.RemoveAt(j);
                    // The loop's i-- follows this, so i resumes at farthestIndex and continues from the kept
                    // point.
                    i = farthestIndex + 1;
                }
            }
        }

        // With an interior split, each span is bisected in turn; ptz carries the previous span's
        // end point forward as the start of the next span's chord.
        if (ts.Count > 2)
        {
            double t0 = ts[0];
            Rhino.Geometry.Point3d ptz = crv.PointAt(t0);
            for (int i = 1; i < ts.Count; i++)
            {
                Rhino.Geometry.Point3d pt = crv.PointAt(ts[i]);
                AppendBisected(crv, ret, tol, ptol, fitTol, t0, ts[i], ptz, pt);
                t0 = ts[i];
                ptz = pt;
            }
        }
        else
            AppendBisected(crv, ret, tol, ptol, fitTol, crv.Domain.Min, crv.Domain.Max, crv.PointAtStart, crv.PointAtEnd);
        return ret;
    }
    /// <summary>
    /// Appends the points after crv's start to poly when crv is a line (tested only when loops is
    /// 1), an arc, a polyline or a polycurve, and returns false if none of these applies. In the
    /// arc case, each arcToPolyline vertex after the first is projected onto crv by closest point,
    /// so the added points lie on the curve rather than on the fitted arc.
    /// </summary>
    private static bool TryAppendSimpleCurve(Rhino.Geometry.Curve crv, Rhino.Geometry.Polyline poly, double tol, double ptol, double fitTol, int loops)
    {
        if (loops == 1)
        {
            if (crv.IsLinear(tol))
            {
                poly.Add(crv.PointAtEnd);
                return true;
            }
        }
        if (alveLor.GeometryExtensions.IsArc(crv, tol, out Rhino.Geometry.Arc arc))
        {
            // When arcToPolyline returns null, the arc is still reported as handled even though no points
            // were added.
            Rhino.Geometry.Polyline arcPolyline = arcToPolyline(arc, loops, tol);
            if (arcPolyline is object)
            {
                double tt = 0;
                for (int i = 1; i <= arcPolyline.SegmentCount; i++)
                {
                    _ = crv.ClosestPoint(arcPolyline[i], out tt);
                    poly.Add(crv.PointAt(tt));
                }
            }
            return true;
        }
        Rhino.Geometry.Polyline ln = new Rhino.Geometry.Polyline();
        if (crv.TryGetPolyline(out ln))
        {
            // The polyline start is skipped because the caller has already added the start point.
            poly.AddRange(ln.Skip(1));
            return true;
        }
        // Each polycurve segment is bisected separately, so the joins between segments become
        // polyline vertices.
        if (crv is Rhino.Geometry.PolyCurve pc)
        {
            for (int i = 0; i < pc.SegmentCount; i++)
            {
                Rhino.Geometry.Curve cv = pc.SegmentCurve(i);
                AppendBisected(cv, poly, tol, ptol, fitTol, cv.Domain.Min, cv.Domain.Max, cv.PointAtStart, cv.PointAtEnd);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Appends points approximating crv between parameters t0 and t1 to poly. st is never added and
    /// serves only for the chord; end is added when a piece is accepted. Pieces split at the
    /// parameter midpoint and recurse left then right, which keeps the points in order; e.g. t0 = 0
    /// and t1 = 4 split into [0, 2] and [2, 4].
    /// </summary>
    private static void AppendBisected(Rhino.Geometry.Curve crv, Rhino.Geometry.Polyline poly, double tol, double ptol, double fitTol, double t0, double t1, Rhino.Geometry.Point3d st, Rhino.Geometry.Point3d end)
    {
        Rhino.Geometry.Curve subcrv = crv.Trim(t0, t1);
        if (subcrv is null)
            return;

        // Pieces shorter than ptol add no point at all.
        if (curveLength(subcrv, tol) < ptol)
            return;

        if (TryAppendSimpleCurve(subcrv, poly, tol, ptol, fitTol, 1))
            return;

        double ptStr = (t0 + t1) / 2;
        Rhino.Geometry.Line line = new Rhino.Geometry.Line(st, end);
        bool fullLoop = false;
        // fullLoop marks a piece whose ends sit at the start and end of a closed curve, i.e. the
        // whole loop; its chord is degenerate, so the straightness tests that follow are skipped.
        if (crv.IsClosed)
        {
            Rhino.Geometry.Point3d ptc = crv.PointAtStart;
            if (ptc.DistanceTo(crv.PointAt(t0)) < tol)
            {
                ptc = crv.PointAtEnd;
                if (ptc.DistanceTo(crv.PointAt(t1)) < tol)
                    fullLoop = true;
            }
        }
        if (!fullLoop)
        {
            if (subcrv.IsLinear(tol))
            {
                poly.Add(end);
                return;
            }

            // When the arc length is within ptol of the chord length, the nine interior parameters
            // from DivideByCount(10, false) must each give a point within tol of the chord segment
            // before the piece is replaced by its end point.
            double tlen = subcrv.GetLength();
            if (Math.Abs(tlen - line.Length) < ptol)
            {
                double[] ts = subcrv.DivideByCount(10, false);
                bool ok = true;
                foreach (double d in ts)
                {
                    Rhino.Geometry.Point3d pt = subcrv.PointAt(d);
                    Rhino.Geometry.Point3d cp = line.ClosestPoint(pt, true);
                    if (pt.DistanceTo(cp) > tol)
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok)
                {
                    poly.Add(end);
                    return;
                }
            }
        }

        // Second test for near-straight pieces: if calcAngleBetweenVectors of the chord direction
        // and crv's start tangent is below fitTol, samples at every tenth of the piece's domain
        // are checked against the infinite chord line.
        if (ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(line.Direction, crv.TangentAtStart) < fitTol)
        {
            double inc = subcrv.Domain.Length / 10;
            bool doit = false;
            for (double d = subcrv.Domain.Min + inc; d < subcrv.Domain.Max; d += inc)
            {
                Rhino.Geometry.Point3d pt = subcrv.PointAt(d);
                Rhino.Geometry.Point3d cp = line.ClosestPoint(pt, false);
                if (pt.DistanceTo(cp) > tol)
                {
                    doit = true;
                    break;
                }
            }

            // If no interior sample strays more than tol from the infinite chord line, the end
            // of the piece is appended.
            if (!doit)
            {
                poly.Add(end);
                return;
            }

        }
        // The split is at the parameter midpoint, not the length midpoint; the point there becomes
        // the end of the left half and the start of the right half.
        Rhino.Geometry.Point3d mid = crv.PointAt(ptStr);

        AppendBisected(crv, poly, tol, ptol, fitTol, t0, ptStr, st, mid);
        AppendBisected(crv, poly, tol, ptol, fitTol, ptStr, t1, mid, end);
    }

    #endregion

    #region Polylines 
    /// <summary>
    /// Builds one line segment for each pair of neighbouring points; a polyline with fewer than two
    /// points yields an empty polycurve.
    /// </summary>
    internal static Rhino.Geometry.PolyCurve PolylineToPolyCurve(Rhino.Geometry.Polyline pl)
    {
        Rhino.Geometry.PolyCurve ret = new Rhino.Geometry.PolyCurve();
        for (int i = 1; i < pl.Count; i++)
            _ = ret.Append(new Line(pl[i - 1], pl[i]));
        return ret;
    }
    #endregion

    #region PolyCurve
    /// <summary>
    /// Closes pc in place with straight segments and returns true on every path. The strategies are
    /// tried in turn: a direct chord when both ends lie past the same side of bb1; a detour through
    /// a shared corner of pc's own bounding box; a direct chord when the gap is parallel to vec;
    /// otherwise a three-segment loop pushed out along vec.
    /// </summary>
    internal static bool ClosePolyCurve(Rhino.Geometry.PolyCurve pc, Rhino.Geometry.Vector3d vec, double angtol, Rhino.Geometry.BoundingBox bb1)
    {
        BoundingBox bb = pc.GetBoundingBox(true);
        Rhino.Geometry.Point3d pt0, pt1;
        Rhino.Geometry.Point3d pt = Rhino.Geometry.Point3d.Unset;
        Rhino.Geometry.Point3d ptStart = pc.PointAtStart;
        Rhino.Geometry.Point3d ptEnd = pc.PointAtEnd;
        if (bb1.IsValid)
        {
            // If both ends lie past the same bound of bb1 on X or Y (for example both Y values
            // below bb1.Min.Y), the chord between them stays entirely outside bb1.
            if ((ptEnd.Y < bb1.Min.Y && ptStart.Y < bb1.Min.Y) || (ptEnd.Y > bb1.Max.Y && ptStart.Y > bb1.Max.Y) ||
                (ptEnd.X < bb1.Min.X && ptStart.X < bb1.Min.X) || (ptEnd.X > bb1.Max.X && ptStart.X > bb1.Max.X))
            {
                pc.Append(new Line(ptEnd, ptStart));
                return true;
            }
        }
        // Each end is matched to the nearest of four corners of pc's bounding box: Min, Max, (max
        // X, min Y, max Z) and (min X, max Y, max Z); the mix of Z values matters only for
        // non-flat curves.
        pt0 = bb.Min;
        pt1 = bb.Min;
        double dist0 = ptStart.DistanceTo(bb.Min);
        double dist1 = ptEnd.DistanceTo(bb.Min);
        double tmp = ptStart.DistanceTo(bb.Max);
        if (tmp < dist0)
        {
            dist0 = tmp;
            pt0 = bb.Max;
        }
        tmp = ptEnd.DistanceTo(bb.Max);
        if (tmp < dist1)
        {
            dist1 = tmp;
            pt1 = bb.Max;
        }
        pt = bb.Corner(false, true, false);
        tmp = ptStart.DistanceTo(pt);
        if (tmp < dist0)
        {
            dist0 = tmp;
            pt0 = pt;
        }
        tmp = ptEnd.DistanceTo(pt);
        if (tmp < dist1)
        {
            dist1 = tmp;
            pt1 = pt;
        }
        pt = bb.Corner(true, false, false);
        tmp = ptStart.DistanceTo(pt);
        if (tmp < dist0)
        {
            dist0 = tmp;
            pt0 = pt;
        }
        tmp = ptEnd.DistanceTo(pt);
        if (tmp < dist1)
        {
            dist1 = tmp;
            pt1 = pt;
        }
        // When both ends pick the same corner, or corners closer than angtol, the curve is closed
        // through pt0 with two segments.
        if (pt0.DistanceTo(pt1) < angtol)
        {
            pc.Append(new Line(ptEnd, pt0));
            pc.Append(new Line(pt0, ptStart));
            return true;
        }

        Rhino.Geometry.Vector3d vect = vec;
        _ = vect.Unitize();

        Rhino.Geometry.Vector3d vec1 = ptEnd - ptStart;
        // IsParallelTo returns 1 or -1 for same or opposite directions, so != 0 accepts either;
        // such a gap already runs along vec and is closed straight.
        if (vec1.IsParallelTo(vec, 0.0017453292519943296) != 0)
        {
            pc.Append(new Line(ptEnd, ptStart));
            return true;
        }

        // Otherwise both ends are pushed along the unit vec by 1.2 × the bounding-box diagonal,
        // which places them outside the box, and then joined. Example: diagonal 10 and vec (0, 1,
        // 0) give an offset of (0, 12, 0).
        Rhino.Geometry.Point3d pct = pc.PointAtEnd + vect * bb.Diagonal.Length * 1.2;
        Rhino.Geometry.Point3d pct0 = pc.PointAtStart + vect * bb.Diagonal.Length * 1.2;
        pc.Append(new Line(pc.PointAtEnd, pct));
        pc.Append(new Line(pct, pct0));
        pc.Append(new Line(pct0, pc.PointAtStart));
        return true;
    }
    #endregion

    #region Arc functions
    /// <summary>
    /// Arc is a struct, so the modified copy is returned and the caller's arc is unchanged. len is
    /// an arc length, converted to a sweep angle in radians; e.g. radius 5 and len 2 add 0.4 rad at
    /// each chosen end. CurveEnd.None leaves the arc as is.
    /// </summary>
    internal static Rhino.Geometry.Arc ExtendArc(Rhino.Geometry.Arc arc, Rhino.Geometry.CurveEnd ce, double len)
    {
        double ang = len / arc.Radius;
        switch (ce)
        {
            case Rhino.Geometry.CurveEnd.Start:
                arc.StartAngle -= ang;
                break;
            case Rhino.Geometry.CurveEnd.Both:
                arc.EndAngle += ang;
                arc.StartAngle -= ang;
                break;
            case Rhino.Geometry.CurveEnd.End:
                arc.EndAngle += ang;
                break;
        }
        return arc;
    }
    #endregion

    #region Curve
    /// <summary>
    /// Returns a new polycurve in which only the first segment can be extended at the start and
    /// only the last at the end, as ce asks. A segment for which Extend returns null is kept as is,
    /// and CurveEnd.None returns pc itself.
    /// </summary>
    internal static Rhino.Geometry.PolyCurve ExtendPolyCurve(Rhino.Geometry.PolyCurve pc, CurveEnd ce, double len, Rhino.Geometry.CurveExtensionStyle ces, double angtol)
    {
        switch (ce)
        {
            case CurveEnd.None:
                return pc;
            default:
                PolyCurve ret = new PolyCurve();
                Rhino.Geometry.Curve cSt0 = pc.SegmentCurve(0);
                Rhino.Geometry.Curve cSt = cSt0;
                if (pc.SegmentCount == 1)
                {
                    Rhino.Geometry.Curve et = cSt.Extend(ce, len, ces);
                    if (et is null) ret.Append(cSt);
                    else ret.Append(et);
                }
                else
                {
                    if (ce is CurveEnd.Start || ce is CurveEnd.Both)
                    {
                        Rhino.Geometry.Curve etEnd = cSt.Extend(CurveEnd.Start, len, ces);
                        if (etEnd is null) ret.Append(cSt);
                        else ret.Append(etEnd);
                    }
                    else ret.Append(cSt);

                    for (int i = 1; i < pc.SegmentCount - 1; i++)
                        ret.Append(pc.SegmentCurve(i));
                    cSt = pc.SegmentCurve(pc.SegmentCount - 1);
                    if (ce is CurveEnd.Both || ce is CurveEnd.End)
                    {
                        Rhino.Geometry.Curve etSt = cSt.Extend(CurveEnd.End, len, ces);
                        if (etSt is null) ret.Append(cSt);
                        else ret.Append(etSt);
                    }
                    else ret.Append(cSt);
                }
                return ret;
        }
    }
    #endregion

    #region  Polyline

    /// <summary>
    /// Rotates a polyline so it starts at the vertex with the largest turn. An edge parallel to the
    /// last kept direction (IsParallelTo == 1) is skipped without updating vec0, so a collinear run
    /// acts as one edge. Only vertices 1 to Count - 2 are candidates, ties keep the first, and at
    /// least two points are required.
    /// </summary>
    internal static Rhino.Geometry.Polyline StartAtSharpestCorner(Rhino.Geometry.Polyline ply)
    {
        Rhino.Geometry.Vector3d vec0 = ply[1] - ply[0];
        double ang0 = 0;
        int index = 0;
        for (int j = 2; j < ply.Count; j++)
        {
            Rhino.Geometry.Vector3d vec1 = ply[j] - ply[j - 1];
            if (vec1.IsParallelTo(vec0, 0.0017453292519943296) != 1)
            {
                double ang1 = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenVectors(vec0, vec1);
                if (ang1 > ang0)
                {
                    index = j - 1;
                    ang0 = ang1;
                }
                vec0 = vec1;
            }
        }
        // index 0 means no turn was found, and the input instance itself is returned.
        if (index == 0)
            return ply;

        // The new list runs from ply[index] to the last point, then from ply[1] to ply[index],
        // skipping ply[0]; this suits a closed polyline whose last point repeats its first.
        // Example: closed square P0..P4 with P4 = P0 and index 1 gives P1, P2, P3, P4, P1.
        Rhino.Geometry.Polyline plnew = new Rhino.Geometry.Polyline();
        for (int i = index; i < ply.Count; i++)
            plnew.Add(ply[i]);
        for (int i = 1; i <= index; i++)
            plnew.Add(ply[i]);
        return plnew;
    }

    #endregion

    /// <summary>
    /// Offsets each edge of a 2D triangle sideways by offset and returns the triangle formed by the
    /// moved edge lines. Each normal is ZAxis × edge tangent and points to the left of the edge, so
    /// a positive offset moves the edges of a counter-clockwise triangle inward. Example: edge
    /// (0,0) to (1,0) gets normal (0,1,0) and, with offset 0.1, moves to y = 0.1.
    /// </summary>
    internal static Rhino.Geometry.Triangle3d OffsetTriangle(Rhino.Geometry.Point2d t0, Rhino.Geometry.Point2d t1, Rhino.Geometry.Point2d t2, double offset)
    {
        double x0 = t0.X, y0 = t0.Y, z0 = 0, x1 = t1.X, y1 = t1.Y, z1 = 0, x2 = t2.X, y2 = t2.Y, z2 = 0;
        Rhino.Geometry.Line l01 = new Rhino.Geometry.Line(x0, y0, z0, x1, y1, z1);
        Rhino.Geometry.Line l12 = new Rhino.Geometry.Line(x1, y1, z1, x2, y2, z2);
        Rhino.Geometry.Line l22 = new Rhino.Geometry.Line(x2, y2, z2, x0, y0, z0);

        Rhino.Geometry.Vector3d vec0 = Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.ZAxis, l01.UnitTangent);
        Rhino.Geometry.Vector3d vec1 = Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.ZAxis, l12.UnitTangent);
        Rhino.Geometry.Vector3d vec2 = Rhino.Geometry.Vector3d.CrossProduct(Rhino.Geometry.Vector3d.ZAxis, l22.UnitTangent);
        l01.Transform(Rhino.Geometry.Transform.Translation(offset * vec0));
        l12.Transform(Rhino.Geometry.Transform.Translation(offset * vec1));
        l22.Transform(Rhino.Geometry.Transform.Translation(offset * vec2));

        // Adjacent moved edges are intersected as infinite lines. The new corner at t0 is where
        // l22 meets l01, read on l01 by parameter b; the other two corners are found the same way.
        Rhino.Geometry.Intersect.Intersection.LineLine(l22, l01, out double a, out double b);
        Rhino.Geometry.Point3d pt0 = l01.PointAt(b);

        Rhino.Geometry.Intersect.Intersection.LineLine(l01, l12, out a, out b);
        Rhino.Geometry.Point3d pt1 = l01.PointAt(a);

        Rhino.Geometry.Intersect.Intersection.LineLine(l12, l22, out a, out b);
        Rhino.Geometry.Point3d pt2 = l22.PointAt(b);

        Triangle3d tri = new Rhino.Geometry.Triangle3d(pt0, pt1, pt2);
        return tri;
    }
}
