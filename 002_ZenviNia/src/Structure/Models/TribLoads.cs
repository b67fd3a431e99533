using Rhino.Geometry;

namespace ZenviNia.Structure.Models
{
    /// <summary>
    /// Defines how tributary pressure is derived for a roof load.
    /// Subclass to add new definition types.
    /// </summary>
    public abstract class TribLoadDefinition
    {
        /// <summary>
        /// Return the pressure at a given 3D point,
        /// using the given geometric tolerance.
        /// </summary>
        internal virtual double getPressureAt(Point3d pt, double tolerance)
        {
            // Base definitions give zero pressure everywhere, so a subclass that doesn't override
            // this contributes no load.
            return 0;
        }
    }

    /// <summary>
    /// Returns the same pressure value for every query point.
    /// Useful for simple rectangular roof tests or when
    /// no per-location variation is needed.
    /// </summary>
    public class TribLoadConstantPressure : TribLoadDefinition
    {
        private double mPressure;

        public TribLoadConstantPressure(double pressure)
        {
            mPressure = pressure;
        }

        /// <summary>
        /// The query point and tolerance are ignored, so every point gets the same pressure.
        /// </summary>
        internal override double getPressureAt(Point3d pt, double tolerance)
        {
            return mPressure;
        }
    }

    /// <summary>
    /// Evaluates the pressure at a point as the height of a brep
    /// above the layout plane, measured along the plane normal
    /// through the point.
    /// </summary>
    public class TribLoadByBrep : TribLoadDefinition
    {
        /// <summary>
        /// Both planes start as world XY. With both equal, the point's u,v are its world X and Y.
        /// </summary>
        Brep mBrep; Plane mBrepBasePlane = Plane.WorldXY, mLayoutPlane = Plane.WorldXY;

        public TribLoadByBrep(Brep brep, Plane sRef, Plane lRef)
        {
            mBrep = brep;
            mBrepBasePlane = sRef;
            mLayoutPlane = lRef;
        }

        /// <summary>
        /// Intersect the brep along the layout plane normal through the point
        /// and return the height of the hit in layout plane coordinates.
        /// Returns 0 if the brep is not hit.
        /// </summary>
        internal override double getPressureAt(Point3d pt, double tolerance)
        {
            // Project the query point onto the base plane and carry its u,v over to the layout
            // plane, so the ray starts at the matching spot on the layout.
            double u, v;
            mBrepBasePlane.ClosestParameter(pt, out u, out v);
            Point3d intPt = mLayoutPlane.PointAt(u, v);
            // The ray is one unit long along the layout normal. If the brep lies beyond that span,
            // the direct intersection misses and the extension steps below handle it.
            Curve c = new LineCurve(intPt, intPt + mLayoutPlane.ZAxis);
            c.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
            Curve[] olc = new Curve[0]; Point3d[] olp = new Point3d[0];
            // When several hits exist, only the first returned point is used.
            if (Rhino.Geometry.Intersect.Intersection.CurveBrep(c, mBrep, tolerance, out olc, out olp) && olp.Length >= 1)
                intPt = olp[0];
            else
            {
                // On a miss, extend the ray back from its start to the brep, then forward from its
                // end. Only if both fail is there no surface over the point, and zero pressure is
                // returned.
                Curve ext = c.ExtendByLine(CurveEnd.Start, new Brep[] { mBrep });
                if (ext != null)
                    intPt = ext.PointAtStart;
                else
                {
                    ext = c.ExtendByLine(CurveEnd.End, new Brep[] { mBrep });
                    if (ext != null)
                        intPt = ext.PointAtEnd;
                    else
                        return 0;
                }
            }
            // Express the hit in layout plane coordinates, so its Z is the height along the layout
            // normal and is returned as the pressure.
            intPt.Transform(Transform.ChangeBasis(Plane.WorldXY, mLayoutPlane));
            return intPt.Z;
        }
    }
}
