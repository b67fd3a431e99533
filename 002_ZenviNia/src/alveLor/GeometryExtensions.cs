using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alveLor
{
    /// <summary>
    /// Collection of geometry related extension methods
    /// </summary>
    internal static partial class GeometryExtensions
    {
        /// <summary>
        /// Joins the lines and outputs combined polylines
        /// </summary>
        /// <param name="lines">Lines to join</param>
        /// <param name="joinTolerance">Join tolerance</param>
        /// <returns>Combined lines as polylines</returns>
        internal static List<Polyline> CombineLinesIntoPolylines(this List<Line> lines, double joinTolerance)
        {
            var filteredLines = lines.FilterOutShortLines(joinTolerance);
            var retList = new List<Polyline>();
            try
            {
                // Lines shorter than the join tolerance were removed above before joining.
                Curve[] joinedCurves = Curve.JoinCurves(filteredLines.Select(l => new LineCurve(l)), joinTolerance);

                if(joinedCurves is null)
                {
                    return null;
                }

                foreach (Curve joinedCurve in joinedCurves)
                {
                    Polyline joinedPolyline = new Polyline();
                    // If any joined curve is not a polyline, the whole result is null rather than
                    // a partial list.
                    if (joinedCurve.TryGetPolyline(out joinedPolyline))
                    {
                        retList.Add(joinedPolyline);
                    }
                    else
                    {
                        //If can't join into polyline abort
                        return null;
                    }
                }
                return retList;
            }
            catch (Exception)
            {
                // Any exception raised while joining also produces null, so callers must check for
                // null in every failure case.
                return null;
            }
        }

        /// <summary>
        /// Computes the bounding box of polyline with respect to plane
        /// </summary>
        /// <param name="polyline">Polyline</param>
        /// <param name="plane">Plane</param>
        /// <returns>Bounding box</returns>
        internal static BoundingBox GetBoundingBox(this Polyline polyline, Plane plane)
        {
            BoundingBox retBB = BoundingBox.Empty;
            foreach (Point3d wp in polyline)
            {
                Point3d pp = Point3d.Unset;
                // Points that cannot be remapped are skipped. The box is in plane coordinates, not
                // world coordinates.
                bool pass = plane.RemapToPlaneSpace(wp, out pp);

                if (!pass) continue;
                retBB.Union(pp);
            }
            return retBB;
        }

        /// <summary>
        /// Removes consecutive close points from collections of points
        /// </summary>
        /// <param name="points">points</param>
        /// <param name="tolerance">tolerance</param>
        /// <returns>Pruned points</returns>
        internal static Polyline PruneClosePoints(this IEnumerable<Point3d> points, double tolerance)
        {
            List<Point3d> testPts = points.ToList();
            // First() throws on an empty sequence, so at least one point is required.
            Point3d first = points.First();
            Point3d last = points.Last();

            // The input counts as closed when its end points are within tolerance of each other.
            // Only then is the first point appended again at the end.
            bool isClosed = first.DistanceTo(last) < tolerance;

            int lastIndex = testPts.Count;
            if (isClosed)
            {
                // The search walks back from the second-to-last point over points that lie near
                // the first point, so the closing point appears once. For example, A, B, C, A'
                // with A' near A and C far from A keeps A, B, C and then adds A.
                int closedEndRemovalIndex = lastIndex - 2;
                Point3d test_p = testPts[closedEndRemovalIndex];
                double dist = test_p.DistanceTo(first);
                while (dist < tolerance && closedEndRemovalIndex > 0)
                {
                    closedEndRemovalIndex--;
                    test_p = testPts[closedEndRemovalIndex];
                    dist = test_p.DistanceTo(first);
                }
                lastIndex = closedEndRemovalIndex + 1;
            }

            Polyline prunedPolyline = new Polyline();
            prunedPolyline.Add(first);
            Point3d lastPruneablePoint = first;
            for (int i = 1; i < lastIndex; i++)
            {
                Point3d testPoint = testPts[i];

                // Each point is compared with the last kept point, not with its immediate
                // neighbour, so a run of small steps collapses until the spacing reaches the
                // tolerance.
                if (testPoint.DistanceTo(lastPruneablePoint) >= tolerance)
                {
                    prunedPolyline.Add(testPoint);
                    lastPruneablePoint = testPoint;
                }
            }
            if (isClosed)
            {
                prunedPolyline.Add(first);
            }

            return prunedPolyline;
        }

        /// <summary>
        /// Provides a collection of points then take the first and last and connect them
        /// Go to next point until the next point is too far away from this line
        /// This point is then added to the loop and set as the start
        /// </summary>
        /// <param name="points">points</param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        internal static Polyline PruneColinear(this IEnumerable<Point3d> points, double tolerance)
        {
            Polyline l = new Polyline(points);

            //Declare data
            //This polyline stores the output of this function, points at each line segment corner
            Polyline prunedPolyline = new Polyline();

            //Special Cases - 3 or two points
            int stop = l.Count;
            // Two points are returned as they are. Three points are reduced by testing whether the
            // middle point lies within tolerance of the segment joining the ends.
            if (stop == 2)
            {
                //Input is only two, thus return as is
                prunedPolyline.Add(l[0]);
                prunedPolyline.Add(l[1]);
                return prunedPolyline;
            }
            else if (stop == 3)
            {
                Line testLine = new Line(l[0], l[2]);
                //Do the check to see if the center point will output something without the middle point
                if (testLine.ClosestPoint(l[1], true).DistanceTo(l[1]) > tolerance)
                {
                    //Return if the middle is a corner, or if it was a point on a plane
                    return l;
                }
                //If the middle is colinear prune it
                else
                {
                    prunedPolyline.Add(l[0]);
                    prunedPolyline.Add(l[2]);

                    return prunedPolyline;
                }
            }

            //Actual Operation
            Point3d lineStart = l[0];

            //Get the farthest point as the test endpoint for this loop
            Point3d testPtFrTheEnd = points.OrderByDescending(x => lineStart.DistanceTo(x)).First();

            Line innerLine = new Line(lineStart, testPtFrTheEnd);
            double distance = 1;
            double distance2 = 0;
            bool isLine = true;
            for (int i = 0; i < l.Count; i++)
            {
                Point3d tPt = l[i];

                // This is a parameter along innerLine, not a length: 0 at lineStart and 1 at
                // testPtFrTheEnd.
                double memberedDistance = innerLine.ClosestParameter(tPt);

                if (l[i].DistanceTo(innerLine.PointAt(memberedDistance)) > tolerance)
                {
                    isLine = false;
                    break;
                }
                else if (memberedDistance < distance)
                {
                    // distance starts at 1 and distance2 at 0, so together they record the lowest
                    // and highest parameters seen. For example, parameters 0.2, 0.5 and 1.0 give a
                    // returned segment from parameter 0.2 to parameter 1.0.
                    distance = memberedDistance;
                }
                else if (memberedDistance > distance2)
                {
                    distance2 = memberedDistance;
                }
            }

            //If it all worked out as a line, return it there
            if (isLine)
            {
                Polyline retL = new Polyline();
                // For a straight input the result is only two points, the extreme projections on
                // the chord, whatever the input order was.
                retL.Add(innerLine.PointAt(distance));
                retL.Add(innerLine.PointAt(distance2));
                return retL;
            }

            //---

            //Trim the end, so early aborts won't cause problems 
            bool lastPointMatchesBeginning = false;
            // Trailing points within tolerance of the first point are detected here, so the chord
            // walk below does not treat a closing point as a separate corner.
            for (int i = l.Count - 1; i > 0; i--)
            {
                if (l[i].DistanceTo(l[0]) > tolerance)
                {
                    break;
                }
                else
                {
                    lastPointMatchesBeginning = true;
                }
            }
            if (lastPointMatchesBeginning)
            {
                l = l.TrimPolyline();
            }

            //---

            //Initialize
            int lastPruneablePointIndex = 0;

            int iterateStart = 1;

            //Store first point into the pruned line
            prunedPolyline.Add(l[0]);

            for (int i = iterateStart; i < l.Count; i++)
            {
                // A point too close to the last kept corner is skipped, except the final point,
                // which is always handled so the polyline end is kept.
                if (l[i].DistanceTo(prunedPolyline[prunedPolyline.Count - 1]) < tolerance && i != l.Count - 1)
                {
                    continue;
                }

                //Iterate through until the point Pt is far away from the line created by the two points
                bool endPointIterationSucceeded = true;
                // The end index k keeps advancing while every point between the last corner and
                // l[k] stays within tolerance of the chord between them. i is moved to the last k
                // that passed, so those points are dropped and l[i] becomes the next corner.
                for (int k = i + 1; k < l.Count - 0; k++)
                {
                    Line testLine = new Line(l[lastPruneablePointIndex], l[k]);

                    endPointIterationSucceeded = true;
                    for (int m = lastPruneablePointIndex + 1; m < k; m++)
                    {
                        if (testLine.ClosestPoint(l[m], false).DistanceTo(l[m]) > tolerance)
                        {
                            endPointIterationSucceeded = false;
                            break;
                        }
                    }

                    if (!endPointIterationSucceeded)
                    {
                        break;
                    }
                    i = k;
                }
                prunedPolyline.Add(l[i]);
                lastPruneablePointIndex = i;
            }

            return prunedPolyline;
        }

        /// <summary>
        /// True or false to determine if two curves are geomtrically the same
        /// </summary>
        /// <param name="curveA">Curve 1</param>
        /// <param name="curveB">Curve 2</param>
        /// <param name="distTol">Tolerance</param>
        /// <param name="checkReverses"></param>)
        /// <returns></returns>
        internal static bool IsGeometricallySame(this Curve curveA, Curve curveB, double distTol, bool checkReverses)
        {
            if (checkReverses == true)
            {
                Point3d test = curveA.PointAtStart;

                // When A starts where B ends, an open A is compared with a reversed copy of B. The
                // copy leaves the caller's curveB unchanged. The recursive call passes false, so
                // it cannot reverse again.
                if (test.DistanceTo(curveB.PointAtEnd) < distTol)
                {
                    if (curveA.IsClosed == false)
                    {
                        Curve curveBReverse = curveB.DuplicateCurve();
                        curveBReverse.Reverse();
                        return curveA.IsGeometricallySame(curveBReverse, distTol, false);
                    }
                }
            }

            BoundingBox aBBox = curveA.GetBoundingBox(true);
            BoundingBox bBBox = curveB.GetBoundingBox(true);

            // The bounding boxes are a quick rejection: if either corner differs by more than
            // distTol, the curves cannot match.
            if (aBBox.Min.DistanceTo(bBBox.Min) > distTol || aBBox.Max.DistanceTo(bBBox.Max) > distTol)
            {
                return false;
            }

            //Direct polyline comparision, save some extras calcs and silly false negatives, likely some precision errors
            Polyline polyA;
            Polyline polyB;
            if (curveA.TryGetPolyline(out polyA) && curveB.TryGetPolyline(out polyB))
            {
                // The vertex-by-vertex comparison needs the same vertex count and the same closed
                // state on both sides.
                if (polyA.Count != polyB.Count || polyA.IsClosed != polyB.IsClosed)
                {
                    return false;
                }

                // Closed polylines whose first vertices differ may still be the same loop with a
                // different start, so they fall through to the general distance check instead of
                // failing here.
                if (polyA[0].DistanceTo(polyB[0]) > distTol)
                {
                    if (polyA.IsClosed == false)
                    {
                        return false;
                    }
                }
                else
                {
                    // Check all points besides the first
                    bool allMatch = true;
                    for (int i = 1; i < polyA.Count; i++)
                    {
                        if (polyA[i].DistanceTo(polyB[i]) > distTol)
                        {
                            if (polyA.IsClosed == false)
                            {
                                return false;
                            }
                            allMatch = false;
                            break;
                        }
                    }
                    if (allMatch)
                    {
                        return true;
                    }
                }

            }

            //Default comparision check
            double minOverlap = 0;
            double maxOverlap = 0;
            double maxAOverlap = 0;
            double maxBOverlap = 0;
            double aError= 0;
            double bError= 0;
            if (!Rhino.Geometry.Curve.GetDistancesBetweenCurves(curveA, curveB, distTol, out minOverlap, out maxAOverlap, out maxBOverlap, out maxOverlap, out aError, out bError))
            {
                return false;
            }
            // The first out value of GetDistancesBetweenCurves is the maximum distance between the
            // curves, so this returns true only when the whole of each curve lies within distTol
            // of the other.
            if (minOverlap < distTol)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check to see if two ploylines are geometrically the same
        /// </summary>
        /// <param name="polylineA"></param>
        /// <param name="polylineB"></param>
        /// <param name="distTol"></param>
        /// <returns></returns>
        internal static bool IsGeometricallySame(this Polyline polylineA, Polyline polylineB, double distTol)
        {
            //Point check
            foreach (Point3d a in polylineA)
            {
                // Only vertices are tested. Every vertex of each polyline must lie within distTol
                // of the other polyline, checked in both directions.
                if (polylineB.ClosestPoint(a).DistanceTo(a) > distTol)
                {
                    return false;
                }
            }
            //Point check the reverse, in case a is bigger
            foreach (Point3d bb in polylineB)
            {
                if (polylineA.ClosestPoint(bb).DistanceTo(bb) > distTol)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Closest point 
        /// </summary>
        /// <param name="polyCurve">Poly curve where solution points lie</param>
        /// <param name="testPoint">Test point</param>
        /// <param name="tol">Tolerance</param>
        /// <returns>Closest point to test on the poly curve, unset if none was found</returns>
        internal static Point3d ClosestPointOnCurve(this PolyCurve polyCurve, Point3d testPoint, double tol)
        {
            double t = 0.0;
            if (polyCurve.ClosestPoint(testPoint, out t))
            {
                return polyCurve.PointAt(t);
            }

            return Point3d.Unset;
        }

        /// <summary>
        /// determine if two polycurves are the same
        /// </summary>
        /// <param name="a">Polycurve a</param>
        /// <param name="b">Polycurve b</param>
        /// <param name="distTol">Tolerance</param>
        /// <returns>Success</returns>
        internal static bool IsEquivalentTo(this PolyCurve a, PolyCurve b, double distTol)
        {
            // Each segment of a must lie on b at its start, end and midpoint. The second loop
            // repeats this from b to a, so extra geometry on either side fails the test.
            for (int i = 0; i < a.SegmentCount; i++)
            {
                Curve testA = a.SegmentCurve(i);

                //If the curve in question is linear, dead end here, no other options to test
                if (testA.IsLinear(distTol))
                {
                    //Start Point
                    Point3d goodStart = ClosestPointOnCurve(b, testA.PointAtStart, distTol);
                    if (!goodStart.IsValid || goodStart.DistanceTo(testA.PointAtStart) > distTol)
                    {
                        return false;
                    }

                    //End point
                    goodStart = ClosestPointOnCurve(b, testA.PointAtEnd, distTol);
                    if (!goodStart.IsValid || goodStart.DistanceTo(testA.PointAtEnd) > distTol)
                    {
                        return false;
                    }

                    //Midpoint
                    Point3d test_mp = ((testA.PointAtStart + testA.PointAtEnd) / 2);
                    goodStart = ClosestPointOnCurve(b, test_mp, distTol);
                    if (!goodStart.IsValid || goodStart.DistanceTo(test_mp) > distTol)
                    {
                        return false;
                    }
                }
                //Not linear
                else
                {
                    //Can't be linear and curved
                    Arc goodArc = Arc.Unset;
                    if (testA.IsArc(distTol, out goodArc))
                    {
                        //Start point
                        Point3d goodStart = ClosestPointOnCurve(b, goodArc.StartPoint, distTol);
                        if (!goodStart.IsValid || goodStart.DistanceTo(goodArc.StartPoint) > distTol)
                        {
                            return false;
                        }

                        //End point
                        goodStart = ClosestPointOnCurve(b, goodArc.EndPoint, distTol);
                        if (!goodStart.IsValid || goodStart.DistanceTo(goodArc.EndPoint) > distTol)
                        {
                            return false;
                        }

                        //Midpoint
                        goodStart = ClosestPointOnCurve(b, goodArc.MidPoint, distTol);
                        if (!goodStart.IsValid || goodStart.DistanceTo(goodArc.MidPoint) > distTol)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A segment that is neither linear nor an arc within distTol makes the
                        // curves count as not equivalent.
                        return false;
                    }
                }
            }

            for (int i = 0; i < b.SegmentCount; i++)
            {
                Curve testB = b.SegmentCurve(i);

                //If the curve in question is linear, dead end here, no other options to test
                if (testB.IsLinear(distTol))
                {
                    //Start Point
                    Point3d goodStart = ClosestPointOnCurve(a, testB.PointAtStart, distTol);
                    if (!goodStart.IsValid || goodStart.DistanceTo(testB.PointAtStart) > distTol)
                    {
                        return false;
                    }

                    //End point
                    goodStart = ClosestPointOnCurve(a, testB.PointAtEnd, distTol);
                    if (!goodStart.IsValid || goodStart.DistanceTo(testB.PointAtEnd) > distTol)
                    {
                        return false;
                    }

                    //Midpoint
                    Point3d test_mp = ((testB.PointAtStart + testB.PointAtEnd) / 2);
                    goodStart = ClosestPointOnCurve(a, test_mp, distTol);
                    if (!goodStart.IsValid || goodStart.DistanceTo(test_mp) > distTol)
                    {
                        return false;
                    }
                }
                //Not linear
                else
                {
                    //Can't be linear and curved
                    Arc goodArc = Arc.Unset;
                    if (testB.IsArc(distTol, out goodArc))
                    {
                        //Start point
                        Point3d goodStart = ClosestPointOnCurve(a, goodArc.StartPoint, distTol);
                        if (!goodStart.IsValid || goodStart.DistanceTo(goodArc.StartPoint) > distTol)
                        {
                            return false;
                        }

                        //End point
                        goodStart = ClosestPointOnCurve(a, goodArc.EndPoint, distTol);
                        if (!goodStart.IsValid || goodStart.DistanceTo(goodArc.EndPoint) > distTol)
                        {
                            return false;
                        }

                        //Midpoint
                        goodStart = ClosestPointOnCurve(a, goodArc.MidPoint, distTol);
                        if (!goodStart.IsValid || goodStart.DistanceTo(goodArc.MidPoint) > distTol)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Between two polylines, get the max distance
        /// </summary>
        /// <param name="polylineA"></param>
        /// <param name="polylineB"></param>
        /// <returns></returns>
        internal static double GetMaxDist(this Polyline polylineA, Polyline polylineB, double distTol)
        {
            double maxDist = 0;
            double aError;
            double bError;

            double minOtherDist;
            double maxOtherDistA;
            double maxOtherDistB;
            
            // The first out value is the maximum distance between the two curves. The vertex scan
            // below runs only when that call fails.
            if (Rhino.Geometry.Curve.GetDistancesBetweenCurves(new PolylineCurve(polylineA), new PolylineCurve(polylineB), distTol, out maxDist, out minOtherDist, out maxOtherDistA, out maxOtherDistB, out aError, out bError))
            {
                return maxDist;
            }

            double c = 0.0f;

            //Point check
            foreach (Point3d a in polylineA)
            {
                // The fallback measures only the vertices of each polyline against the other
                // polyline, in both directions, and keeps the largest gap.
                c = Math.Max(polylineB.ClosestPoint(a).DistanceTo(a), c);
            }
            //Point check the reverse, in case a is bigger
            foreach (Point3d bb in polylineB)
            {
                c = Math.Max(polylineA.ClosestPoint(bb).DistanceTo(bb), c);
            }

            return c;
        }

        /// <summary>
        /// Between two Curves, get the max distance
        /// </summary>
        /// <param name="polylineA"></param>
        /// <param name="polylineB"></param>
        /// <returns></returns>
        internal static double GetMaxDist(this Curve curveA, Curve curveB, double distTol)
        {
            double maxDist = 0;
            double curveMaxDist;
            double minOtherDist;
            double maxOtherDistA;
            double maxOtherDistB;
            double aError;
            double bError;

            if (Rhino.Geometry.Curve.GetDistancesBetweenCurves(curveA, curveB, distTol, out curveMaxDist, out minOtherDist, out maxOtherDistA, out maxOtherDistB, out aError, out bError))
            {
                return curveMaxDist;
            }

            // Two polycurves are compared segment by segment. Each segment of B must match one
            // unused segment of A of the same kind, either in the same direction or reversed. Any
            // unmatched segment yields double.MaxValue.
            if (curveA is PolyCurve polyA && curveB is PolyCurve polyB)
            {
                List<Line> straightLines = new List<Line>();
                List<Arc> arcs = new List<Arc>();
                List<Curve> others = new List<Curve>();

                for (int i = 0; i < polyA.SegmentCount; i++)
                {
                    Curve c = polyA.SegmentCurve(i);

                    if (c.IsLinear(distTol))
                    {
                        straightLines.Add(new Line(c.PointAtStart, c.PointAtEnd));
                    }
                    else
                    {
                        Arc tArc = Arc.Unset;
                        if (c.IsArc(distTol, out tArc))
                        {
                            arcs.Add(tArc);
                        }
                        else
                        {
                            others.Add(c);
                        }
                    }
                }

                for (int i = 0; i < polyB.SegmentCount; i++)
                {
                    Curve c = polyB.SegmentCurve(i);

                    Point3d testAPt = c.PointAtStart;
                    Point3d testBPt = c.PointAtEnd;

                    if (c.IsLinear(distTol))
                    {
                        bool found = false;
                        for (int j = 0; j < straightLines.Count; j++)
                        {
                            var kk = straightLines[j];
                            double aDist = kk.From.DistanceTo(testAPt);
                            double bDist = kk.To.DistanceTo(testBPt);

                            // When both ends are far apart in the same direction, the ends are
                            // compared crosswise so that a reversed segment can still match.
                            if (aDist > distTol && bDist > distTol)
                            {
                                aDist = kk.From.DistanceTo(testBPt);
                                bDist = kk.To.DistanceTo(testAPt);
                            }

                            if (aDist < distTol && bDist < distTol)
                            {
                                maxDist = Math.Max(bDist, Math.Max(aDist, maxDist));
                                // A matched segment is removed, so no single segment of A can pair
                                // with two segments of B.
                                straightLines.RemoveAt(j);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            return double.MaxValue;
                        }
                    }
                    else
                    {
                        Arc tArc = Arc.Unset;
                        if (c.IsArc(distTol, out tArc))
                        {
                            bool found = false;
                            for (int j = 0; j < arcs.Count; j++)
                            {
                                Arc kk = arcs[j];
                                double aDist = kk.StartPoint.DistanceTo(testAPt);
                                double bDist = kk.EndPoint.DistanceTo(testBPt);

                                if (aDist > distTol && bDist > distTol)
                                {
                                    aDist = kk.StartPoint.DistanceTo(testBPt);
                                    bDist = kk.EndPoint.DistanceTo(testAPt);
                                }

                                if (aDist < distTol && bDist < distTol)
                                {
                                    // Arcs with matching end points also need their midpoints
                                    // within distTol, because two arcs between the same ends can
                                    // bulge differently.
                                    double mDist = kk.MidPoint.DistanceTo(tArc.MidPoint);
                                    if (mDist < distTol)
                                    {
                                        maxDist = Math.Max(mDist, Math.Max(bDist, Math.Max(aDist, maxDist)));
                                        arcs.RemoveAt(j);
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (!found)
                            {
                                return double.MaxValue;
                            }
                        }
                        else
                        {
                            bool found = false;
                            for (int j = 0; j < others.Count; j++)
                            {
                                // Segments that are neither lines nor arcs are compared through a
                                // recursive GetMaxDist call.
                                if (c.GetMaxDist(others[j], distTol) < distTol)
                                {
                                    found = true;
                                    others.RemoveAt(j);
                                    break;
                                }
                            }
                            if (!found)
                            {
                                return double.MaxValue;
                            }
                        }
                    }
                }
                return maxDist;
            }

            Polyline testPolyA = null;
            Polyline testPolyB = null;

            if (curveA.TryGetPolyline(out testPolyA) && curveB.TryGetPolyline(out testPolyB))
            {
                return testPolyA.GetMaxDist(testPolyB, distTol);
            }

            Point3d testPtA = curveA.PointAtStart;
            // The start-to-start and end-to-end distances seed the maximum before the interior
            // samples are added.
            maxDist = testPtA.DistanceTo(curveB.PointAtStart);


            Point3d testPtB = curveA.PointAtEnd;
            maxDist = Math.Max(testPtB.DistanceTo(curveB.PointAtEnd), maxDist);

            int divisions = 20;
            // The last fallback samples both curves at equal steps in parameter. For example, with
            // 20 divisions and a domain from 0 to 10, the step is 0.5 and the samples are taken at
            // parameters 0.5 to 9.0. The result is a maximum only when both curves are
            // parameterised alike.
            double aStep = (curveA.Domain.Max - curveA.Domain.Min)/divisions;
            double bStep = (curveB.Domain.Max - curveB.Domain.Min)/divisions;

            //All curvatures are the same, much fewer tests needed
            for (int i = 1; i < divisions-1; i++)
            {
                Point3d aPt = curveA.PointAt(curveA.Domain.Min + (aStep * i));
                Point3d bPt = curveB.PointAt(curveB.Domain.Min + (bStep * i));

                maxDist = Math.Max(aPt.DistanceTo(bPt), maxDist);
            }

            return maxDist;
        }

        /// <summary>
        /// Determines if a nurbs curve is uniform or not
        /// </summary>
        /// <param name="nurbs"></param>
        /// <returns></returns>
        internal static bool IsUniform(this NurbsCurve nurbs)
        {
            int startK = nurbs.Knots.Count;
            // In RhinoCommon a curve has control point count plus degree minus 1 knots. Any other
            // count is rejected as non-uniform.
            int endK = nurbs.Points.Count + nurbs.Degree - 1;

            if (startK != endK)
            {
                return false;
            }

            if (nurbs.IsPeriodic)
            {
                //Assume uniform spacing starting from second knot
                double b = nurbs.Knots[1] - nurbs.Knots[0];

                int nurbsKCount = nurbs.Knots.Count;
                double range = b / 100.0f;

                for (int i = 2; i < nurbsKCount; i++)
                {
                    if (Math.Abs(nurbs.Knots[i] - nurbs.Knots[i - 1] - b) > range)
                    {
                        return false;
                    }
                }
            }
            //Is Clamped, Evaluate the center and then go outwards
            else
            {
                // A clamped curve is required to have an end knot multiplicity equal to the degree
                // at both ends.
                if (nurbs.Knots.KnotMultiplicity(0) != nurbs.Degree)
                {
                    return false;
                }
                if (nurbs.Knots.KnotMultiplicity(nurbs.Knots.Count - 1) != nurbs.Degree)
                {
                    return false;
                }

                //Assume uniform spacing starting from degree+1 knot
                double knotSpacing = nurbs.Knots[nurbs.Degree] - nurbs.Knots[nurbs.Degree - 1];

                int max = nurbs.Knots.Count - nurbs.Degree + 1;
                double range = knotSpacing / 100.0f;

                for (int i = nurbs.Degree + 1; i < max; i++)
                {
                    if (Math.Abs(nurbs.Knots[i] - nurbs.Knots[i - 1] - knotSpacing) > range)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Attempts to get a close rectangle
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        internal static Rectangle3d RectangularApproximation(this Polyline polyline, double tol)
        {
            // Only closed polylines with exactly four segments can qualify as rectangles.
            if (!polyline.IsClosed)
            {
                return Rectangle3d.Unset;
            }

            if (polyline.SegmentCount != 4)
            {
                return Rectangle3d.Unset;
            }

            double maxInflection;
            double maxDeviation;

            Rectangle3d rect = Rectangle3d.CreateFromPolyline(polyline, out maxInflection, out maxDeviation);

            if (rect.IsValid == false)
            {
                return Rectangle3d.Unset;
            }
            if (maxInflection >= tol)
            {
                return Rectangle3d.Unset;
            }

            Plane plane = rect.Plane;
            // The rectangle's plane origin must lie within tol of world Z = 0.
            if (Math.Abs(plane.OriginZ) >= tol)
            {
                return Rectangle3d.Unset;
            }

            plane = rect.Plane;
            Vector3d testDir = plane.ZAxis;
            //Normal is aligned with world Z
            if (testDir.IsParallelTo(Vector3d.ZAxis, Rhino.RhinoMath.ToRadians(0.1)) == 0)
            {
                return Rectangle3d.Unset;
            }

            //Check points 
            for (int i = 0; i < 4; i++)
            {
                Point3d testPt = rect.Corner(i);

                // Each rectangle corner must coincide, within tol, with its nearest polyline
                // vertex.
                if (polyline[polyline.ClosestIndex(testPt)].DistanceTo(testPt) > tol)
                {
                    return Rectangle3d.Unset;
                }
            }

            return rect;
        }

        /// <summary>
        /// Keeps the lines at least as long as the tolerance
        /// </summary>
        /// <param name="lines">Lines</param>
        /// <param name="tolerance">Shortest length kept</param>
        /// <returns>Lines not shorter than tolerance</returns>
        internal static List<Line> FilterOutShortLines(this List<Line> lines, double tolerance)
        {
            return lines.Where(l => l.Length >= tolerance).ToList();
        }

        /// <summary>
        /// Drops the last point, the one that repeats the start of a closed loop
        /// </summary>
        /// <param name="polyline">Polyline</param>
        /// <returns>Polyline without its last point</returns>
        internal static Polyline TrimPolyline(this Polyline polyline)
        {
            Polyline trimmed = new Polyline(polyline);
            if (trimmed.Count > 0)
            {
                trimmed.RemoveAt(trimmed.Count - 1);
            }
            return trimmed;
        }

        /// <summary>
        /// True when the curve is an arc, or a full circle, within tolerance
        /// </summary>
        /// <param name="curve">Curve</param>
        /// <param name="tolerance">Distance tolerance</param>
        /// <param name="arc">The arc found, or Arc.Unset</param>
        /// <returns></returns>
        internal static bool IsArc(this Curve curve, double tolerance, out Arc arc)
        {
            // One degree is allowed between the end tangents of the curve and of the fitted arc.
            return global::CurvePolylineTools.IsArc(curve, tolerance, tolerance, ZenviNia.valleBex.DEGREES_TO_RADIANS, out arc);
        }
    }

}
