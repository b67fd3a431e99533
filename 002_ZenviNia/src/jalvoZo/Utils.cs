using System;
using System.Collections.Generic;
using Rhino.Geometry;
using ZenviNia.Geometry;

namespace jalvoZo
{
    internal static class Utils
    {
        internal static class Loops
        {
            /// <summary>
            /// Joins the frame curves of one bay into a closed outline, with straight runs merged
            /// within angleTolerance. Null when they do not close, or when the enclosed area lies
            /// outside minArea to maxArea (a maxArea of 0 or less sets no upper limit). A non-zero
            /// inset moves a planar outline that far inwards.
            /// </summary>
            internal static Curve createLoopCurve(List<Curve> loop, Double tolerance, Double angleTolerance, Double minArea, Double maxArea, Double inset)
            {
                if (loop == null || loop.Count == 0)
                    return null;
                Curve[] joined = Curve.JoinCurves(loop, tolerance);
                if (joined == null || joined.Length != 1 || !joined[0].IsClosed)
                    return null;
                Curve outline = joined[0];
                if (outline is PolyCurve pc)
                    outline = CurveTools.ToSingleCurve(pc, tolerance, angleTolerance) ?? CurveTools.CleanPolyCurve(pc, tolerance, angleTolerance) ?? outline;
                Plane plane;
                if (!outline.TryGetPlane(out plane, tolerance))
                    return minArea > 0 ? null : outline;
                AreaMassProperties amp = AreaMassProperties.Compute(outline);
                Double area = amp == null ? 0 : Math.Abs(amp.Area);
                if (area < minArea || (maxArea > 0 && area > maxArea))
                    return null;
                if (inset == 0)
                    return outline;
                // Of the two offsets the one enclosing less area lies inside.
                Curve best = null;
                Double bestArea = area;
                foreach (Double d in new Double[] { inset, -inset })
                {
                    Curve[] offsets = outline.Offset(plane, d, tolerance, CurveOffsetCornerStyle.Sharp);
                    if (offsets == null || offsets.Length != 1 || !offsets[0].IsClosed)
                        continue;
                    AreaMassProperties o = AreaMassProperties.Compute(offsets[0]);
                    if (o != null && Math.Abs(o.Area) < bestArea)
                    {
                        best = offsets[0];
                        bestArea = Math.Abs(o.Area);
                    }
                }
                return best;
            }

            /// <summary>
            /// The surface of one bay: a planar surface on the outline from createLoopCurve when the
            /// outline is flat within planarTolerance, otherwise a surface on the two to four frame
            /// curves themselves. Null when neither can be made.
            /// </summary>
            internal static Brep createLoopSurface(List<Curve> loop, Double tolerance, Double angleTolerance, Double minArea, Double maxArea, Double inset, Double planarTolerance)
            {
                Curve outline = createLoopCurve(loop, tolerance, angleTolerance, minArea, maxArea, inset);
                if (outline == null)
                    return null;
                if (outline.IsPlanar(Math.Max(tolerance, planarTolerance)))
                {
                    Brep[] breps = Brep.CreatePlanarBreps(outline, tolerance);
                    return breps != null && breps.Length > 0 ? breps[0] : null;
                }
                if (loop.Count >= 2 && loop.Count <= 4)
                    return Brep.CreateEdgeSurface(loop);
                return null;
            }
        }
    }
}
