/*
 * Holds a named coordinate axis as a plane, read from a line of text fields and sent to a CSi
 * model as a coordinate system. Parse checks the leading prefix, reads origin, X direction and
 * normal, and derives the Y axis from them. setCoordSys scales the origin and sets at most a
 * rotation about Z, while the Axis property returns the plane with its origin scaled to CAD units.
 */
using System;
using System.Collections.Generic;

using ZenviNia.SolviFen;

using CSiAPIv1;
using ZenviNia.Geometry;
using Rhino.Geometry;

namespace ZenviNia.Structure
{
    public class StructAxis : StructObj, IStructAxis
    {
        /// <summary>
        /// Unset until given, so setCoordSys returns false for an axis made with the public
        /// constructor.
        /// </summary>
        internal Plane mPlane = Plane.Unset;
        /// <summary>
        /// Global axis information
        /// </summary>
        public Plane Axis { get { return new Plane(mPlane.Origin * SolviFen.SolviFen.mScaleToCAD, mPlane.XAxis, mPlane.YAxis); } }
        public STRUCTAXISTYPE mType;

        public StructAxis() : base() { }

        /// <summary>
        /// Sets the fields directly, so the name is stored exactly as passed.
        /// </summary>
        internal StructAxis(int id, string name, STRUCTAXISTYPE type, Plane a)
           : base()
        {
            mID = id;
            mName = name;
            mType = type;
            mPlane = a;
        }
        internal bool setCoordSys(cSapModel M, double scaleFactor)
        {
            if (mPlane.IsValid)
            {
                Point3d pt = mPlane.Origin;
                // Only the origin is scaled, about the world origin; the plane axes keep their
                // directions.
                Transform T = Transform.Scale(Point3d.Origin, scaleFactor);
                pt.Transform(T);
                // IsParallelTo returns 1 only for the same direction, so a plane whose Z points
                // opposite to world Z also takes this branch and gets no rotation.
                if (Vector3d.ZAxis.IsParallelTo(mPlane.ZAxis) != 1)
                {
                    valleBex.printMessage("ZAxis and Axis.ZDirection are not parallel for Axis " + mName);
                    M.CoordSys.SetCoordSys(mName, pt.X, pt.Y, pt.Z, 0, 0, 0);
                }
                else if (Vector3d.XAxis.IsParallelTo(mPlane.XAxis) == 1)
                    M.CoordSys.SetCoordSys(mName, pt.X, pt.Y, pt.Z, 0, 0, 0);
                else
                    M.CoordSys.SetCoordSys(mName, pt.X, pt.Y, pt.Z, BasicOpenNurbs.calcAngleBetweenVectors(Vector3d.ZAxis, Vector3d.XAxis, mPlane.XAxis), 0, 0);
                return true;
            }
            return false;
        }
        internal static StructAxis Parse(string str)
        {
            // getFields returns null for text with no words, which the overload below turns into a
            // null result.
            return Parse(getFields(str));
        }
        internal static StructAxis Parse(List<string> fields)
        {
            return Parse(fields, 1);
        }
        /// <summary>
        /// Reads fields 1 to 12, so a matching line needs at least 13 fields; only the origin is
        /// multiplied by scaleFactor, and a type name not in STRUCTAXISTYPE makes Enum.Parse throw.
        /// </summary>
        internal static StructAxis Parse(List<string> fields, double scaleFactor)
        {
            if (fields == null)
                return null;
            if (fields.Count < 1)
                return null;
            // Field 0 must match the model name prefix, ignoring case; any other leading word
            // gives null.
            if (string.Compare(TextParsing.TrimAtMarker(fields[0]), StructureAnalysisModel.mNamePrefix, true) != 0)
                return null;
            Point3d pt = new Point3d(double.Parse(fields[4], valleBex.ni) * scaleFactor, double.Parse(fields[5], valleBex.ni) * scaleFactor, double.Parse(fields[6], valleBex.ni) * scaleFactor);
            Vector3d xVec = new Vector3d(double.Parse(fields[7], valleBex.ni), double.Parse(fields[8], valleBex.ni), double.Parse(fields[9], valleBex.ni));
            Vector3d normal = new Vector3d(double.Parse(fields[10], valleBex.ni), double.Parse(fields[11], valleBex.ni), double.Parse(fields[12], valleBex.ni));

            // This Plane constructor takes the Y direction as its third argument, and the Y axis is
            // derived from the normal and the X direction.
            Plane a = new Plane(pt, xVec, Vector3d.CrossProduct(normal, xVec));
            return new StructAxis(int.Parse(fields[1]), fields[2], (STRUCTAXISTYPE)Enum.Parse(typeof(STRUCTAXISTYPE), fields[3]), a);
        }

    }
}
