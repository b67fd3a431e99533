using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace ZenviNia.welreLix
{
    /// <summary>
    /// A row of picked points.
    /// </summary>
    internal class PickedPointRow
    {
        private readonly List<PointObject> mObjects;
        private readonly List<Point3d> mPoints;
        internal PickedPointRow(List<PointObject> points)
        {
            mObjects = points.Where(p => p != null && p.PointGeometry != null).ToList();
            mPoints = mObjects.Select(p => p.PointGeometry.Location).ToList();
        }
        /// <summary>
        /// The picked point object nearest to pt.
        /// </summary>
        internal PointObject ClosestObject(Point3d pt)
        {
            return mObjects.OrderBy(p => p.PointGeometry.Location.DistanceTo(pt)).FirstOrDefault();
        }
        /// <summary>
        /// The points in order along the row, with points closer than tol to one already kept left
        /// out. The row runs between its two points farthest apart, starting at the end nearer the
        /// first point picked.
        /// </summary>
        internal List<Point3d> OrderedPoints(double tol)
        {
            List<Point3d> pts = new List<Point3d>();
            foreach (Point3d p in mPoints)
                if (!pts.Any(q => q.DistanceTo(p) < tol))
                    pts.Add(p);
            if (pts.Count < 2)
                return pts;
            Point3d a = pts.OrderByDescending(p => p.DistanceTo(pts[0])).First();
            Point3d b = pts.OrderByDescending(p => p.DistanceTo(a)).First();
            if (b.DistanceTo(pts[0]) < a.DistanceTo(pts[0]))
            {
                Point3d t = a;
                a = b;
                b = t;
            }
            Vector3d dir = b - a;
            return pts.OrderBy(p => (p - a) * dir).ToList();
        }
    }
}
