/*
 * Holds the strip records that section builders use: a segment P1→P2 with a Depth across it.
 * StructGeomPolyRect can also emit itself as a placed IFC rectangle profile, adding every created
 * entity's StepId to the caller's list.
 */
using CSiAPIv1;
using Rhino.Geometry;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.Structure.Props
{
    internal class StructGeomLRect
    {
        internal StructGeomLRect(Point2d p1, Point2d p2, double depth)
        {
            P1 = p1;
            P2 = p2;
            Depth = depth;
        }
        internal Point2d P1;
        internal Point2d P2;
        internal double Depth;
    }
    internal class StructGeomPolyRect
    {
        internal StructGeomPolyRect(Point2d p1, Point2d p2, double depth)
        {
            P1 = p1;
            P2 = p2;
            Depth = depth;
        }
        internal Point2d P1, P2;
        internal double Depth;

        /// <summary>
        /// The rectangle's first dimension is Depth and its second is the segment length, both
        /// times scale. It is centred on the segment midpoint, with RefDirection = tangent × Z. For
        /// P1 (0,0), P2 (4,0) and Depth 1: midpoint (2,0), direction (0,-1), so the length runs
        /// along the segment.
        /// </summary>
        internal IfcProfileDef createProfile(DatabaseIfc db, double scale, List<int> ids)
        {
            double x1 = P1.X, y1 = P1.Y, z1 = 0 ;
            double x2 = P2.X, y2 = P2.Y, z2 = 0;
            Line subLine = new Line(x1, y1, z1, x2, y2, z2);
            IfcRectangleProfileDef sr = new IfcRectangleProfileDef(db, "", Depth * scale, subLine.Length * scale);
            ids.Add(sr.StepId);

            Point3d p3 = (subLine.From + subLine.To) / 2;
            IfcCartesianPoint cp = new IfcCartesianPoint(db, p3.X * scale, p3.Y * scale);
            ids.Add(cp.StepId);
            IfcAxis2Placement2D ip = new IfcAxis2Placement2D(cp);
            ids.Add(ip.StepId);
            Vector3d v3 = Vector3d.CrossProduct(subLine.UnitTangent, Vector3d.ZAxis);
            IfcDirection id = new IfcDirection(db, v3.X, v3.Y);
            ip.RefDirection = id;
            ids.Add(id.StepId);
            sr.Position = ip;
            return sr;
        }
    }
}
