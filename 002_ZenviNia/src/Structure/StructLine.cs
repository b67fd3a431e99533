/*
 * Represents a structural line member between joints and turns it into a Rhino curve. Compose
 * resolves the end and middle points from node ids through Model, falling back on stored points.
 * It then builds a line, a three-point arc or a circle depending on lineType. CentLine and delete
 * move that result into CAD coordinates with mXformToCAD. containsNode and getOtherNode answer
 * connectivity questions from the first two node ids.
 */
using ZenviNia.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using CSiAPIv1;

using System.Runtime.CompilerServices;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Structure.Elements;

namespace ZenviNia.Structure
{
    public class StructLine : StructMergeableGeometry, IStructLine
    {
        public enum LINETYPE
        {
            LINE = 0,
            ARC_RADIUS = 1,
            ARC_THIRD_PT = 2
        };
        internal LINETYPE lineType;
        /// <summary>
        /// Joint ids for start, end and an optional third point; an id of 0 or less means Compose
        /// uses the matching stored point instead.
        /// </summary>
        internal int[] mNodes;
        internal double radius;
        internal int mLCa;
        internal Vector3d alOrientation;
        
        internal Vector3d vecA;
        internal LineAttributes attributes = new LineAttributes();

        internal Vector3d mLocalZ = Vector3d.Unset;
        internal Vector3d centre_firstNode_Normal = Vector3d.Unset;
        internal Point3d centrePoint = Point3d.Unset;
        internal Vector3d[] effectiveLength = new Vector3d[2];
        internal string[] mOffsets = new string[2];
        internal Point3d ptStart = Point3d.Unset;
        internal Point3d ptEnd = Point3d.Unset;
        internal Point3d ptMid = Point3d.Unset;
        internal double axialRotationAngle;
        /// <summary>
        /// Returns a new curve on each call, already in CAD coordinates; it is null when Compose
        /// fails.
        /// </summary>
        public Curve CentLine
        {
            get
            {
                Curve a = Compose();
                if (a == null)
                    return null;
                a.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
                return a;
            }
        }
        public StructLine(int id):base(id)
        { }
        public StructLine(IStructLine line) :base(line)
        { }
        public StructLine() { }
        internal StructLine(int id,string name) : base(id)
        {
            mName = name;
        }
        internal static StructLine Parse(string strDef)
        {
            return null;
        }
        /// <summary>
        /// Copies the node ids into a new array, so the copy and the source do not share it;
        /// attributes and mOffsets keep their initial values.
        /// </summary>
        internal StructLine(StructLine l)
        {
            lineType = l.lineType;
            List<int> nodes = new List<int>();
            nodes.AddRange(l.mNodes);
            mNodes = nodes.ToArray();
            radius = l.radius;
            mLCa = l.mLCa;
            alOrientation = l.alOrientation;
            axialRotationAngle = l.axialRotationAngle;
            effectiveLength = new Vector3d[2];
            effectiveLength[0] = l.effectiveLength[0];
            effectiveLength[1] = l.effectiveLength[1];
            ptStart = l.ptStart;
            ptEnd = l.ptEnd;
            ptMid = l.ptMid;
            mLocalZ = l.mLocalZ;
            vecA = l.vecA;
            centrePoint = l.centrePoint;
            centre_firstNode_Normal = l.centre_firstNode_Normal;
        }
        /// <summary>
        /// Removes the current document object and adds the composed curve again on the line layer,
        /// named with the prefix and id and carrying the serialized member as user string. Guid
        /// receives the new id. When Compose fails, the method returns false without adding
        /// anything, but the old object has already been removed.
        /// </summary>
        internal bool delete(RhinoDoc doc)
        {
            var comp = ToString();
            deleteObj(doc);
            Curve c = Compose();
            if (c == null)
                return false;
            c.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD);
            ObjectAttributes atts = doc.CreateDefaultAttributes();
            atts.Name = StructureAnalysisModel.mNamePrefix + "-" + mID.ToString();
            atts.SetUserString(UserStringKeys.mKey, comp);
            atts.LayerIndex = StructureModel.mLayers.lineLayer.LayerIndex;
            Guid = doc.Objects.AddCurve(c, atts);
            return true;
        }
        /// <summary>
        /// Each point falls back in three steps: the stored point, then the origin if that is
        /// unset, then the joint's model point when the id is positive. A positive id whose joint
        /// is missing returns null.
        /// </summary>
        internal virtual Curve Compose()
        {
            Point3d a = ptStart;
            Point3d b = ptEnd;
            Point3d c = ptMid;
            if (!a.IsValid)
                a = new Point3d();
            if (!b.IsValid)
                b = new Point3d();
            if (!c.IsValid)
                c = new Point3d();
            if (mNodes != null )
            {
                if (mNodes[0] > 0)
                {
                    StructNode node = Model.mData.mJoints[mNodes[0]];
                    if (node == null)
                        return null;
                    a = node.ModelPoint;
                }
                if (mNodes[1] > 0)
                {
                    StructNode node = Model.mData.mJoints[mNodes[1]];
                    if (node == null)
                        return null;
                    b = node.ModelPoint;
                }
                // The third id is read only when the array has more than two entries.
                if (mNodes.GetUpperBound(0) > 1)
                {
                    if(mNodes[2] > 0)
                    {
                        StructNode node = Model.mData.mJoints[mNodes[2]];
                        if (node == null)
                            return null;
                        c = node.ModelPoint;
                    }
                }
            }
            if (lineType == LINETYPE.LINE)
                return new LineCurve(a, b);
            else
            if (lineType == LINETYPE.ARC_THIRD_PT)
                return new ArcCurve(new Arc(a, b, c));
            else
            {
                // ARC_RADIUS yields a full circle of this radius around centrePoint, in the plane
                // whose normal is centre_firstNode_Normal; the end points are not used. A radius
                // of 0 or below prints a message and returns null.
                if(radius>0)
                {
                    return new ArcCurve(new Circle(new Plane(centrePoint,centre_firstNode_Normal),radius));
                }
                else
                {
                    valleBex.printMessage("Failed to add 1D Curve to Rhino Document for Structural Geometry ID: " + mID.ToString() + ". unsupported or invalid definition");
                }
            }
            return null;
        }
        /// <summary>
        /// Checks only the first two ids.
        /// </summary>
        internal bool containsNode(int n)
        {
            if (mNodes == null)
                return false;
            if (mNodes[0] == n)
                return true;
            return (mNodes[1] == n);
        }
        /// <summary>
        /// Example: with nodes [4, 7], n = 4 returns 7 and n = 9 returns -1; -1 is also returned
        /// when mNodes is null.
        /// </summary>
        internal int getOtherNode(int n)
        {
            if (mNodes != null)
            {
                if (n == mNodes[0])
                    return mNodes[1];
                else if (n == mNodes[1])
                    return mNodes[0];
            }
            return -1;
        }
    }
}
