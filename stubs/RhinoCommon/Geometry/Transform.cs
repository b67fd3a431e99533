// Stands in for the CAD host's geometry library: Transform (4x4 affine/projective matrix).
using System;

namespace Rhino.Geometry
{
    public struct Transform : IEquatable<Transform>
    {
        public double M00, M01, M02, M03;
        public double M10, M11, M12, M13;
        public double M20, M21, M22, M23;
        public double M30, M31, M32, M33;

        /// <summary>
        /// Internal in this stub, whereas the library's constructor of this shape is public, so
        /// code outside this assembly cannot call it here.
        /// </summary>
        internal Transform(double diagonalValue) : this()
        {
            M00 = M11 = M22 = diagonalValue;
            M33 = 1.0;
        }

        /// <summary>
        /// Internal in this stub, whereas the library's indexer is public. Only the flattened index
        /// row * 4 + column is checked here, so an out-of-range pair still reads or writes some
        /// element: [0, 5] gives 5 and reaches M11, and [1, -1] gives 3 and reaches M03. The
        /// library rejects such a row or column with IndexOutOfRangeException; this stub throws
        /// only when the flattened index falls outside 0 to 15.
        /// </summary>
        internal double this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return M00; case 1: return M01; case 2: return M02; case 3: return M03;
                    case 4: return M10; case 5: return M11; case 6: return M12; case 7: return M13;
                    case 8: return M20; case 9: return M21; case 10: return M22; case 11: return M23;
                    case 12: return M30; case 13: return M31; case 14: return M32; case 15: return M33;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: M00 = value; break; case 1: M01 = value; break; case 2: M02 = value; break; case 3: M03 = value; break;
                    case 4: M10 = value; break; case 5: M11 = value; break; case 6: M12 = value; break; case 7: M13 = value; break;
                    case 8: M20 = value; break; case 9: M21 = value; break; case 10: M22 = value; break; case 11: M23 = value; break;
                    case 12: M30 = value; break; case 13: M31 = value; break; case 14: M32 = value; break; case 15: M33 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static Transform Identity { get { return new Transform(1.0); } }

        public static Transform Unset
        {
            get
            {
                Transform t = new Transform();
                for (int i = 0; i < 16; i++) t[i / 4, i % 4] = RhinoMath.UnsetValue;
                return t;
            }
        }

        public bool IsValid
        {
            get
            {
                for (int i = 0; i < 16; i++) if (!RhinoMath.IsValidDouble(this[i / 4, i % 4])) return false;
                return true;
            }
        }

        public bool IsIdentity { get { return Equals(Identity); } }

        public static Transform Translation(Vector3d motion) { return Translation(motion.X, motion.Y, motion.Z); }
        public static Transform Translation(double dx, double dy, double dz)
        {
            Transform t = Identity;
            t.M03 = dx; t.M13 = dy; t.M23 = dz;
            return t;
        }

        public static Transform Scale(Point3d anchor, double scaleFactor)
        {
            return Scale(new Plane(anchor, Vector3d.XAxis, Vector3d.YAxis), scaleFactor, scaleFactor, scaleFactor);
        }

        public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor)
        {
            Transform s = Identity;
            s.M00 = xScaleFactor; s.M11 = yScaleFactor; s.M22 = zScaleFactor;
            return ChangeBasis(plane, Plane.WorldXY) * s * ChangeBasis(Plane.WorldXY, plane);
        }

        /// <summary>Rotation about the axis through the centre, right-handed.</summary>
        public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
        {
            Vector3d k = rotationAxis;
            if (!k.Unitize()) return Identity;
            double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians), t = 1 - c;
            Transform r = Identity;
            r.M00 = c + k.X * k.X * t; r.M01 = k.X * k.Y * t - k.Z * s; r.M02 = k.X * k.Z * t + k.Y * s;
            r.M10 = k.Y * k.X * t + k.Z * s; r.M11 = c + k.Y * k.Y * t; r.M12 = k.Y * k.Z * t - k.X * s;
            r.M20 = k.Z * k.X * t - k.Y * s; r.M21 = k.Z * k.Y * t + k.X * s; r.M22 = c + k.Z * k.Z * t;
            Vector3d o = new Vector3d(rotationCenter);
            return Translation(o) * r * Translation(-o);
        }

        public static Transform Mirror(Plane mirrorPlane) { return Mirror(mirrorPlane.Origin, mirrorPlane.Normal); }
        public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normalToMirrorPlane)
        {
            Vector3d n = normalToMirrorPlane;
            n.Unitize();
            return Translation(new Vector3d(pointOnMirrorPlane)) * Householder(n, 2.0) * Translation(-new Vector3d(pointOnMirrorPlane));
        }

        public static Transform PlanarProjection(Plane plane)
        {
            Vector3d o = new Vector3d(plane.Origin);
            return Translation(o) * Householder(plane.Normal, 1.0) * Translation(-o);
        }

        // I - f * n n^T
        static Transform Householder(Vector3d n, double f)
        {
            Transform h = Identity;
            h.M00 -= f * n.X * n.X; h.M01 -= f * n.X * n.Y; h.M02 -= f * n.X * n.Z;
            h.M10 -= f * n.Y * n.X; h.M11 -= f * n.Y * n.Y; h.M12 -= f * n.Y * n.Z;
            h.M20 -= f * n.Z * n.X; h.M21 -= f * n.Z * n.Y; h.M22 -= f * n.Z * n.Z;
            return h;
        }

        /// <summary>
        /// Maps coordinates given in plane0 to coordinates in plane1, as the project reads it: ChangeBasis(WorldXY, plane)
        /// takes world points into the plane's own coordinates, ChangeBasis(plane, WorldXY) takes them back to the world.
        /// </summary>
        public static Transform ChangeBasis(Plane plane0, Plane plane1)
        {
            // world point from plane0 coordinates
            Transform from0 = Identity;
            from0.M00 = plane0.XAxis.X; from0.M01 = plane0.YAxis.X; from0.M02 = plane0.ZAxis.X; from0.M03 = plane0.Origin.X;
            from0.M10 = plane0.XAxis.Y; from0.M11 = plane0.YAxis.Y; from0.M12 = plane0.ZAxis.Y; from0.M13 = plane0.Origin.Y;
            from0.M20 = plane0.XAxis.Z; from0.M21 = plane0.YAxis.Z; from0.M22 = plane0.ZAxis.Z; from0.M23 = plane0.Origin.Z;
            // plane1 coordinates from a world point (the axes are orthonormal)
            Vector3d o = new Vector3d(plane1.Origin);
            Transform to1 = Identity;
            to1.M00 = plane1.XAxis.X; to1.M01 = plane1.XAxis.Y; to1.M02 = plane1.XAxis.Z; to1.M03 = -(plane1.XAxis * o);
            to1.M10 = plane1.YAxis.X; to1.M11 = plane1.YAxis.Y; to1.M12 = plane1.YAxis.Z; to1.M13 = -(plane1.YAxis * o);
            to1.M20 = plane1.ZAxis.X; to1.M21 = plane1.ZAxis.Y; to1.M22 = plane1.ZAxis.Z; to1.M23 = -(plane1.ZAxis * o);
            return to1 * from0;
        }

        /// <summary>Inverse by Gauss-Jordan elimination with partial pivoting; false when the matrix is singular.</summary>
        public bool TryGetInverse(out Transform inverse)
        {
            inverse = Unset;
            double[,] m = new double[4, 8];
            for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) m[i, j] = this[i, j]; m[i, 4 + i] = 1; }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++) if (Math.Abs(m[r, col]) > Math.Abs(m[pivot, col])) pivot = r;
                if (Math.Abs(m[pivot, col]) <= 1e-300) return false;
                for (int j = 0; j < 8; j++) { double t = m[col, j]; m[col, j] = m[pivot, j]; m[pivot, j] = t; }
                double p = m[col, col];
                for (int j = 0; j < 8; j++) m[col, j] /= p;
                for (int r = 0; r < 4; r++)
                {
                    if (r == col || m[r, col] == 0) continue;
                    double f = m[r, col];
                    for (int j = 0; j < 8; j++) m[r, j] -= f * m[col, j];
                }
            }
            Transform inv = new Transform();
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) inv[i, j] = m[i, 4 + j];
            inverse = inv;
            return true;
        }

        public static Transform operator *(Transform a, Transform b)
        {
            Transform r = new Transform();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }

        public static Point3d operator *(Transform m, Point3d p)
        {
            double x = m.M00 * p.X + m.M01 * p.Y + m.M02 * p.Z + m.M03;
            double y = m.M10 * p.X + m.M11 * p.Y + m.M12 * p.Z + m.M13;
            double z = m.M20 * p.X + m.M21 * p.Y + m.M22 * p.Z + m.M23;
            double w = m.M30 * p.X + m.M31 * p.Y + m.M32 * p.Z + m.M33;
            if (w != 0 && w != 1) { x /= w; y /= w; z /= w; }
            return new Point3d(x, y, z);
        }

        public static Vector3d operator *(Transform m, Vector3d v)
        {
            return new Vector3d(m.M00 * v.X + m.M01 * v.Y + m.M02 * v.Z,
                                m.M10 * v.X + m.M11 * v.Y + m.M12 * v.Z,
                                m.M20 * v.X + m.M21 * v.Y + m.M22 * v.Z);
        }

        public bool Equals(Transform other)
        {
            for (int i = 0; i < 16; i++) if (this[i / 4, i % 4] != other[i / 4, i % 4]) return false;
            return true;
        }
        public override bool Equals(object obj) { return obj is Transform && Equals((Transform)obj); }
        public override int GetHashCode() { int h = 0; for (int i = 0; i < 16; i++) h = h * 31 + this[i / 4, i % 4].GetHashCode(); return h; }
        public static bool operator ==(Transform a, Transform b) { return a.Equals(b); }
        public static bool operator !=(Transform a, Transform b) { return !a.Equals(b); }
    }
}
