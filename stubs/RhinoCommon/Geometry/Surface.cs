// Stands in for the CAD host's geometry library: Surface, PlaneSurface, Extrusion and SweepOneRail.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public abstract class Surface : GeometryBase
    {
        public abstract Interval Domain(int direction);
        public abstract Point3d PointAt(double u, double v);
        public abstract Brep ToBrep();

        /// <summary>
        /// Every surface reports degree 1 here, since no subclass overrides this. RhinoCommon
        /// returns the surface's actual degree in each direction.
        /// </summary>
        public virtual int Degree(int direction) { return 1; }
        /// <summary>
        /// Always false here, since no subclass overrides it, so the seam handling in Pullback
        /// never takes effect. RhinoCommon reports whether the surface really is closed in that
        /// direction.
        /// </summary>
        public virtual bool IsClosed(int direction) { return false; }

        /// <summary>Normal from the partial derivatives, taken numerically.</summary>
        public virtual Vector3d NormalAt(double u, double v)
        {
            Interval du = Domain(0), dv = Domain(1);
            double hu = 1e-6 * du.Length, hv = 1e-6 * dv.Length;
            double u0 = Math.Max(du.Min, u - hu), u1 = Math.Min(du.Max, u + hu), v0 = Math.Max(dv.Min, v - hv), v1 = Math.Min(dv.Max, v + hv);
            Vector3d n = Vector3d.CrossProduct(PointAt(u1, v) - PointAt(u0, v), PointAt(u, v1) - PointAt(u, v0));
            n.Unitize();
            return n;
        }

        internal List<Point3d> Grid(int n)
        {
            Interval du = Domain(0), dv = Domain(1);
            List<Point3d> pts = new List<Point3d>();
            for (int i = 0; i <= n; i++)
                for (int j = 0; j <= n; j++) pts.Add(PointAt(du.ParameterAt(i / (double)n), dv.ParameterAt(j / (double)n)));
            return pts;
        }

        internal override IEnumerable<Point3d> BoxPoints() { return Grid(16); }

        public bool IsPlanar(double tolerance) { Plane p; return TryGetPlane(out p, tolerance); }
        public bool TryGetPlane(out Plane plane) { return TryGetPlane(out plane, RhinoMath.ZeroTolerance); }

        public virtual bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            Plane fit; double dev;
            List<Point3d> pts = Grid(8);
            if (Plane.FitPlaneToPoints(pts, out fit, out dev) == PlaneFitResult.Failure) return false;
            if (dev > Math.Max(tolerance, 1e-12 * Math.Max(1, new BoundingBox(pts).Diagonal.Length))) return false;
            Interval du = Domain(0), dv = Domain(1);
            Vector3d n = NormalAt(du.Mid, dv.Mid);
            plane = new Plane(PointAt(du.Min, dv.Min), n * fit.Normal < 0 ? -fit.Normal : fit.Normal);
            return true;
        }

        /// <summary>Parameters of the closest point: a grid search refined by halving the step.</summary>
        public virtual bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            // The result is approximate: a 17 by 17 grid, then 60 rounds of a step search. On a
            // curved surface this can stop at a local minimum. RhinoCommon solves for the closest
            // point itself.
            Interval du = Domain(0), dv = Domain(1);
            const int n = 16;
            u = du.Min; v = dv.Min;
            double best = double.MaxValue;
            for (int i = 0; i <= n; i++)
                for (int j = 0; j <= n; j++)
                {
                    double uu = du.ParameterAt(i / (double)n), vv = dv.ParameterAt(j / (double)n), d = PointAt(uu, vv).DistanceToSquared(testPoint);
                    if (d < best) { best = d; u = uu; v = vv; }
                }
            double su = du.Length / n, sv = dv.Length / n;
            for (int it = 0; it < 60; it++)
            {
                bool moved = false;
                foreach (double[] step in new[] { new[] { su, 0 }, new[] { -su, 0 }, new[] { 0, sv }, new[] { 0, -sv } })
                {
                    double uu = Math.Max(du.Min, Math.Min(du.Max, u + step[0])), vv = Math.Max(dv.Min, Math.Min(dv.Max, v + step[1]));
                    double d = PointAt(uu, vv).DistanceToSquared(testPoint);
                    if (d < best) { best = d; u = uu; v = vv; moved = true; }
                }
                if (!moved) { su /= 2; sv /= 2; }
            }
            return true;
        }

        /// <summary>
        /// Gives null for any surface that does not override it; only PlaneSurface does.
        /// RhinoCommon's Surface.Split splits general surfaces.
        /// </summary>
        public virtual Surface[] Split(int direction, double parameter) { return null; }

        /// <summary>The curve in this surface's parameters (x = u, y = v): a polyline through the closest parameters of points along it.</summary>
        public virtual Curve Pullback(Curve curve3d, double tolerance)
        {
            if (curve3d == null) return null;
            Interval du = Domain(0), dv = Domain(1);
            List<Point3d> uv = new List<Point3d>();
            // The tolerance argument is never read here, whereas RhinoCommon uses it to fit the
            // pulled-back curve.
            foreach (Point3d p in curve3d.Samples(16))
            {
                double u, v;
                if (!ClosestPoint(p, out u, out v)) return null;
                if (uv.Count > 0)
                {
                    // across the seam of a closed direction the parameters carry on rather than jump back
                    Point3d q = uv[uv.Count - 1];
                    if (IsClosed(0) && Math.Abs(u - q.X) > du.Length / 2) u += u < q.X ? du.Length : -du.Length;
                    if (IsClosed(1) && Math.Abs(v - q.Y) > dv.Length / 2) v += v < q.Y ? dv.Length : -dv.Length;
                }
                uv.Add(new Point3d(u, v, 0));
            }
            return new PolylineCurve(uv);
        }
    }

    /// <summary>A rectangle of a plane: u and v are the plane's x and y coordinates.</summary>
    public class PlaneSurface : Surface
    {
        Plane m_plane;
        Interval m_x, m_y;

        public PlaneSurface(Plane plane, Interval xExtents, Interval yExtents) { m_plane = plane; m_x = xExtents; m_y = yExtents; }

        /// <summary>The plane's rectangle that covers the box's projection onto it.</summary>
        public static PlaneSurface CreateThroughBox(Plane plane, BoundingBox box)
        {
            if (!plane.IsValid || !box.IsValid) return null;
            BoundingBox local = new BoundingBox(box.GetCorners().Select(c => { double s, t; plane.ClosestParameter(c, out s, out t); return new Point3d(s, t, 0); }));
            double pad = 0.01 * Math.Max(local.Diagonal.Length, RhinoMath.SqrtEpsilon);
            return new PlaneSurface(plane, new Interval(local.Min.X - pad, local.Max.X + pad), new Interval(local.Min.Y - pad, local.Max.Y + pad));
        }

        internal Plane Plane { get { return m_plane; } }
        public override Interval Domain(int direction) { return direction == 0 ? m_x : m_y; }
        public override Point3d PointAt(double u, double v) { return m_plane.PointAt(u, v); }
        public override Vector3d NormalAt(double u, double v) { return m_plane.Normal; }
        public override bool TryGetPlane(out Plane plane, double tolerance) { plane = m_plane; return m_plane.IsValid; }
        public override bool ClosestPoint(Point3d testPoint, out double u, out double v) { return m_plane.ClosestParameter(testPoint, out u, out v); }
        internal override IEnumerable<Point3d> BoxPoints() { return Corners(); }
        internal List<Point3d> Corners() { return new List<Point3d> { PointAt(m_x.T0, m_y.T0), PointAt(m_x.T1, m_y.T0), PointAt(m_x.T1, m_y.T1), PointAt(m_x.T0, m_y.T1) }; }

        public override bool Transform(Transform xform)
        {
            List<Point3d> c = Corners().Select(p => xform * p).ToList();
            Plane p2 = new Plane(c[0], c[1] - c[0], c[3] - c[0]);
            if (!p2.IsValid) return false;
            Plane moved = m_plane;
            moved.Transform(xform);
            double u0, v0, u1, v1;
            moved.ClosestParameter(c[0], out u0, out v0);
            moved.ClosestParameter(c[2], out u1, out v1);
            m_plane = moved; m_x = new Interval(u0, u1); m_y = new Interval(v0, v1);
            return true;
        }

        public override GeometryBase Duplicate() { return new PlaneSurface(m_plane, m_x, m_y); }

        /// <summary>The curve in the plane's coordinates, exactly.</summary>
        public override Curve Pullback(Curve curve3d, double tolerance)
        {
            if (curve3d == null) return null;
            Curve c = curve3d.DuplicateCurve();
            c.Transform(Geometry.Transform.PlanarProjection(Plane.WorldXY) * Geometry.Transform.ChangeBasis(Plane.WorldXY, m_plane));
            return c;
        }

        public override Brep ToBrep()
        {
            List<Point3d> c = Corners();
            c.Add(c[0]);
            return Brep.FromLoops(m_plane, new List<List<Curve>> { Brep.Segments(new PolylineCurve(c)) }, RhinoMath.SqrtEpsilon);
        }

        public override Surface[] Split(int direction, double parameter)
        {
            Interval d = Domain(direction);
            if (parameter <= d.Min || parameter >= d.Max) return null;
            return direction == 0
                ? new Surface[] { new PlaneSurface(m_plane, new Interval(d.Min, parameter), m_y), new PlaneSurface(m_plane, new Interval(parameter, d.Max), m_y) }
                : new Surface[] { new PlaneSurface(m_plane, m_x, new Interval(d.Min, parameter)), new PlaneSurface(m_plane, m_x, new Interval(parameter, d.Max)) };
        }
    }

    /// <summary>
    /// Profiles (drawn in world XY) swept along a straight path; the path plane at a point has
    /// its z axis along the path and its y axis towards the up direction.
    /// </summary>
    public class Extrusion : Surface
    {
        Point3d m_a = Point3d.Unset, m_b = Point3d.Unset;
        Vector3d m_up = Vector3d.Unset;
        readonly List<Curve> m_profiles = new List<Curve>();
        bool m_cap;
        Vector3d m_miterStart = Vector3d.Unset, m_miterEnd = Vector3d.Unset;

        public Extrusion() { }

        public bool SetPathAndUp(Point3d a, Point3d b, Vector3d up)
        {
            if (a.DistanceTo(b) <= RhinoMath.ZeroTolerance || up.IsParallelTo(b - a) != 0) return false;
            m_a = a; m_b = b; m_up = up;
            return true;
        }

        public bool SetOuterProfile(Curve outerProfile, bool cap)
        {
            if (outerProfile == null) return false;
            m_profiles.Clear();
            m_profiles.Add(outerProfile.DuplicateCurve());
            m_cap = cap && outerProfile.IsClosed;
            return true;
        }

        public bool AddInnerProfile(Curve innerProfile)
        {
            if (innerProfile == null || m_profiles.Count == 0 || !innerProfile.IsClosed) return false;
            m_profiles.Add(innerProfile.DuplicateCurve());
            return true;
        }

        public int ProfileCount { get { return m_profiles.Count; } }
        public Point3d PathStart { get { return m_a; } }
        public Point3d PathEnd { get { return m_b; } }
        public bool IsMiteredAtStart { get { return m_miterStart.IsValid && m_miterStart.IsParallelTo(Vector3d.ZAxis) == 0; } }
        public bool IsMiteredAtEnd { get { return m_miterEnd.IsValid && m_miterEnd.IsParallelTo(Vector3d.ZAxis) == 0; } }
        /// <summary>
        /// The miter normals are only stored and reported. Profile3d and ToBrep ignore them, so
        /// both ends stay square to the path. RhinoCommon cuts mitered ends on these planes.
        /// </summary>
        public Vector3d MiterPlaneNormalAtStart { get { return m_miterStart; } set { m_miterStart = value; } }
        public Vector3d MiterPlaneNormalAtEnd { get { return m_miterEnd; } set { m_miterEnd = value; } }

        Plane PathPlane(double s)
        {
            Vector3d z = m_b - m_a;
            Vector3d x = Vector3d.CrossProduct(m_up, z);
            return new Plane(m_a + s * z, x, Vector3d.CrossProduct(z, x));
        }

        public Plane GetPathPlane(double s) { return PathPlane(s); }

        public Curve Profile3d(int profileIndex, double s)
        {
            if (profileIndex < 0 || profileIndex >= m_profiles.Count) return null;
            Curve c = m_profiles[profileIndex].DuplicateCurve();
            c.Transform(Geometry.Transform.ChangeBasis(PathPlane(s), Plane.WorldXY));
            return c;
        }

        public override Interval Domain(int direction) { return direction == 0 ? (m_profiles.Count > 0 ? m_profiles[0].Domain : new Interval(0, 1)) : new Interval(0, m_a.DistanceTo(m_b)); }
        public override Point3d PointAt(double u, double v)
        {
            if (m_profiles.Count == 0) return Point3d.Unset;
            return Profile3d(0, v / m_a.DistanceTo(m_b)).PointAt(u);
        }

        internal override IEnumerable<Point3d> BoxPoints()
        {
            for (int i = 0; i < m_profiles.Count; i++)
                foreach (double s in new[] { 0.0, 1.0 })
                    foreach (Point3d p in Profile3d(i, s).ShapePoints()) yield return p;
        }

        public override bool Transform(Transform xform)
        {
            Plane p0 = PathPlane(0);
            Point3d ua = xform * (m_a + p0.YAxis);
            m_a = xform * m_a; m_b = xform * m_b;
            m_up = ua - m_a;
            return true;
        }

        public override GeometryBase Duplicate()
        {
            Extrusion e = new Extrusion { m_a = m_a, m_b = m_b, m_up = m_up, m_cap = m_cap, m_miterStart = m_miterStart, m_miterEnd = m_miterEnd };
            e.m_profiles.AddRange(m_profiles.Select(c => c.DuplicateCurve()));
            return e;
        }

        /// <summary>Side faces between the end profiles (polyline profiles), and caps when asked for.</summary>
        public override Brep ToBrep()
        {
            List<Brep> parts = new List<Brep>();
            for (int i = 0; i < m_profiles.Count; i++)
            {
                Brep[] side = Brep.CreateFromLoft(new[] { Profile3d(i, 0), Profile3d(i, 1) }, Point3d.Unset, Point3d.Unset, LoftType.Straight, false);
                if (side == null) return null;
                parts.AddRange(side);
            }
            if (m_cap)
                foreach (double s in new[] { 0.0, 1.0 })
                {
                    Brep[] cap = Brep.CreatePlanarBreps(Enumerable.Range(0, m_profiles.Count).Select(i => Profile3d(i, s)), RhinoMath.SqrtEpsilon);
                    if (cap != null) parts.AddRange(cap);
                }
            return Brep.MergeBreps(parts, RhinoMath.SqrtEpsilon);
        }
    }

    public class SweepOneRail
    {
        /// <summary>
        /// AngleToleranceRadians, ClosedSweep, GlobalShapeBlending and MiterType are stored but
        /// never read by PerformSweep, unlike RhinoCommon's sweep, which uses them.
        /// SetRoadlikeUpDirection stores nothing and only checks that the direction is valid.
        /// </summary>
        public double AngleToleranceRadians { get; set; }
        public bool ClosedSweep { get; set; }
        public bool GlobalShapeBlending { get; set; }
        public int MiterType { get; set; }
        public double SweepTolerance { get; set; }

        /// <summary>The rail is straight here, so the shapes keep their orientation whatever the up direction.</summary>
        public bool SetRoadlikeUpDirection(Vector3d up) { return up.IsValid; }

        /// <summary>Sweeps along a straight rail only: one shape is carried to the rail's end, several are lofted.</summary>
        public Brep[] PerformSweep(Curve rail, Curve crossSection) { return PerformSweep(rail, new[] { crossSection }); }

        public Brep[] PerformSweep(Curve rail, IEnumerable<Curve> crossSections)
        {
            List<Curve> shapes = crossSections == null ? new List<Curve>() : crossSections.Where(c => c != null).ToList();
            // A rail that is not straight within the tolerance gives an empty array here, whereas
            // RhinoCommon sweeps along curved rails. Several shapes are lofted where they stand,
            // not moved onto the rail.
            if (rail == null || shapes.Count == 0 || !rail.IsLinear(Math.Max(SweepTolerance, RhinoMath.SqrtEpsilon))) return new Brep[0];
            if (shapes.Count == 1)
            {
                Curve end = shapes[0].DuplicateCurve();
                end.Translate(rail.PointAtEnd - rail.PointAtStart);
                shapes.Add(end);
            }
            return Brep.CreateFromLoft(shapes, Point3d.Unset, Point3d.Unset, LoftType.Straight, false) ?? new Brep[0];
        }
    }
}
