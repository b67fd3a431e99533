using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// Base of the sections described by a depth h and a width b.
    /// </summary>
    public class StructBasePropertiesTyp : StructBaseProperties
    {
        public double h { get { return mh; } }
        public double b { get { return mb; } }

        internal StructBasePropertiesTyp(string name) : base(name) { }
        protected StructBasePropertiesTyp(StructBasePropertiesTyp p) : base(p)
        {
            mh = p.mh;
            mb = p.mb;
        }

        /// <summary>
        /// Area and second moments about the centroid of a closed outline in the YZ plane, less
        /// any holes. Iyy is taken about the horizontal axis (the integral of z²) and Izz about the
        /// vertical one. Only values still zero are set, so catalogue values are kept.
        /// </summary>
        protected void setFromOutline(List<Point3d> outer, List<Point3d> hole)
        {
            double a, y, z, iy, iz;
            polygonMoments(outer, out a, out y, out z, out iy, out iz);
            if (hole != null)
            {
                double a2, y2, z2, iy2, iz2;
                polygonMoments(hole, out a2, out y2, out z2, out iy2, out iz2);
                a -= a2; y -= y2; z -= z2; iy -= iy2; iz -= iz2;
            }
            if (a <= 0)
                return;
            double cy = y / a, cz = z / a;
            if (A == 0)
                A = a;
            if (Iyy == 0)
                Iyy = iy - a * cz * cz;
            if (Izz == 0)
                Izz = iz - a * cy * cy;
        }
        /// <summary>
        /// Area, first moments (y and z times the area) and second moments about the origin of a
        /// polygon, whichever way round its points run; the last point may repeat the first.
        /// </summary>
        internal static void polygonMoments(List<Point3d> pts, out double area, out double sy, out double sz, out double iyy, out double izz)
        {
            area = sy = sz = iyy = izz = 0;
            int n = pts.Count;
            for (int i = 0; i < n; i++)
            {
                Point3d p = pts[i], q = pts[(i + 1) % n];
                double c = p.Y * q.Z - q.Y * p.Z;
                area += c / 2;
                sy += (p.Y + q.Y) * c / 6;
                sz += (p.Z + q.Z) * c / 6;
                iyy += (p.Z * p.Z + p.Z * q.Z + q.Z * q.Z) * c / 12;
                izz += (p.Y * p.Y + p.Y * q.Y + q.Y * q.Y) * c / 12;
            }
            if (area < 0)
            {
                area = -area; sy = -sy; sz = -sz; iyy = -iyy; izz = -izz;
            }
        }
        /// <summary>
        /// Torsion constant and shear areas of a solid section still zero: A⁴ / 40 Ip, the usual
        /// approximation for compact shapes, and 5/6 of the area.
        /// </summary>
        protected void setSolidDefaults()
        {
            double ip = Iyy + Izz;
            if (It == 0 && ip > 0)
                It = Math.Pow(A, 4) / (40 * ip);
            if (Asy == 0)
                Asy = 5.0 / 6 * A;
            if (Asz == 0)
                Asz = 5.0 / 6 * A;
        }
        /// <summary>
        /// Section geometry from a polygon outline, closed here.
        /// </summary>
        protected void genFromOutline(List<Point3d> outline, bool forceSecCentroid, double tol)
        {
            List<Point3d> pts = new List<Point3d>(outline);
            pts.Add(pts[0]);
            mGeom = calcXSectFromCurve(new List<Curve>() { new PolylineCurve(pts) }, null, forceSecCentroid, tol);
        }
    }

    /// <summary>
    /// Base of the thin-walled sections: a depth and a width with a web thickness tw and a flange
    /// thickness tf.
    /// </summary>
    public class StructBasePropertiesTypPerim : StructBasePropertiesTyp
    {
        internal double mTW, mTF;
        public double tw { get { return mTW; } }
        public double tf { get { return mTF; } }

        internal StructBasePropertiesTypPerim(string name) : base(name) { }
        protected StructBasePropertiesTypPerim(StructBasePropertiesTypPerim p) : base(p)
        {
            mTW = p.mTW;
            mTF = p.mTF;
        }

        /// <summary>
        /// Extents of the section across its depth: the outer faces and the inner faces between
        /// them. Null when the section does not give them.
        /// </summary>
        internal virtual SectionExtents __nd22ac7780c3e6822dc147a2d()
        {
            return null;
        }
        /// <summary>
        /// Extents of the section across its width, as above.
        /// </summary>
        internal virtual SectionExtents __nf5f5dfa21fe4b9119a22ef64()
        {
            return null;
        }
    }
}
