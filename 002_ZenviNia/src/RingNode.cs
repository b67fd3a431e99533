/*
 * Represents a node in a graph of RingNode links and orders its links by angle around the node.
 * sortLinks fits a local plane through the unit directions to the neighbours, turns its normal to
 * agree with mReferenceNormal, and stores the angle of each link in that plane before sorting the
 * links. It then hands the normal on to neighbours not yet sorted and returns their IDs, so a
 * caller can work outward from one node. insertLinkSorted relies on the plane that sortLinks
 * leaves in mLocalPlane, and previousIndex and nextIndex walk the sorted links as a cycle.
 */
using System;
using System.Collections.Generic;

using ZenviNia.Geometry;
using ZenviNia.Structure;

#pragma warning disable 1591
internal class RingNode : StructNode
{
    /// <summary>
    /// mSorted is set by sortLinks and cleared by appendLink, so a node is sorted again after a
    /// link is appended.
    /// </summary>
    internal bool mSorted = false, mVisited = false;

    internal Rhino.Geometry.Brep mBrep;
    internal List<RingNodeLink > mLinks = new List<RingNodeLink >();
    internal RingNodeLink[] mSegments;
    internal Rhino.Geometry.Point3d[] mLinkPoints;
    internal int mLinkCount = 0;
    internal double mParameter0, mParameter1;
    /// <summary>
    /// mReferenceNormal gives the side the fitted normal must face; sortLinks sets it on the
    /// neighbours it reaches, or from its own fit when it is unset.
    /// </summary>
    internal Rhino.Geometry.Vector3d mFitNormal = Rhino.Geometry.Vector3d.Unset, mDirection = Rhino.Geometry.Vector3d.Unset, mReferenceNormal = Rhino.Geometry.Vector3d.Unset;
    internal RingNode[] mNeighbours = new RingNode[2];
    /// <summary>
    /// Stays Plane.Unset until sortLinks runs; insertLinkSorted measures its angles in this plane.
    /// </summary>
    internal Rhino.Geometry.Plane mLocalPlane = Rhino.Geometry.Plane.Unset;
    public RingNode()
        : base()
    { }
    internal RingNode(int id, Rhino.Geometry.Point3d pt)
        : base(id, pt)
    { }

    /// <summary>
    /// Adds a link with angle 0 unless one to the same node ID exists, and returns the distance to
    /// the target, or 0 for a duplicate; mLinkCount grows in both cases.
    /// </summary>
    internal double addLink(RingNode target, int merge)
    {
        mLinkCount++;

        RingNodeLink end = new RingNodeLink(target, 0, merge);
        for (int iBeg = 0; iBeg < mLinks.Count; iBeg++)
        {
            int n = mLinks[iBeg].mNode.mID, m = end.mNode.mID;
            if (n == m)
                return 0;
        }
        mLinks.Add(end);
        return ModelPoint.DistanceTo(end.mNode.ModelPoint);
    }
    internal bool insertLinkSorted(RingNode target, int merge)
    {
        mLinkCount++;

        // Projects the target onto the local plane and takes the result in the plane's own
        // coordinates, so X and Y run along the plane axes and the point is read as a direction
        // from the node.
        Rhino.Geometry.Transform T = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, mLocalPlane);
        Rhino.Geometry.Point3d cp = mLocalPlane.ClosestPoint(target.ModelPoint);
        cp.Transform(T);
        Rhino.Geometry.Vector3d v = new Rhino.Geometry.Vector3d(cp.X, cp.Y, cp.Z);
        v.Unitize();
        // Acos of the X component gives 0 to π, and a negative Y maps it to 2π minus that, so
        // angles run counter-clockwise over [0, 2π); local direction (0, -1, 0) gives acos 0 =
        // π/2, then 3π/2.
        double ang = Math.Acos(v * Rhino.Geometry.Vector3d.XAxis);
        if (v.Y < 0)
            ang = 2 * Math.PI - ang;
        RingNodeLink end = new RingNodeLink(target, ang, merge);
        // Stops at the first link with a larger angle, so an equal angle goes after the existing
        // ones and an ascending list stays ascending.
        int iBeg = 0;
        for (; iBeg < mLinks.Count; iBeg++)
        {
            if (mLinks[iBeg].mNode.mID == end.mNode.mID)
                return false;
            if (ang < mLinks[iBeg].mAngle)
                break;
        }
        mLinks.Insert(iBeg, end);
        return true;
    }
    /// <summary>
    /// Adds an unsorted link with angle 0; mSorted is cleared even when the target is a duplicate
    /// and nothing is added.
    /// </summary>
    internal bool appendLink(RingNode target, int merge)
    {
        mSorted = false;

        for (int beg = 0; beg < mLinks.Count; beg++)
        {
            int n = mLinks[beg].mNode.mID, m = target.mID;
            if (n == m)
                return false;
        }
        mLinkCount++;
        mLinks.Add(new RingNodeLink(target, 0, merge));
        return true;
    }

    internal List<int > sortLinks()
    {
        if (!mSorted)
        {
            Rhino.Geometry.Point3d pt = ModelPoint;
            List<Rhino.Geometry.Point3d > pts = new List<Rhino.Geometry.Point3d >();
            mSegments = new RingNodeLink[mLinks.Count];
            mLinkPoints = new Rhino.Geometry.Point3d[mLinks.Count];
            // Each neighbour becomes a point one unit from the node in its direction, so near and
            // far neighbours weigh the same in the plane fit.
            for (int iBeg = 0; iBeg < mLinks.Count; iBeg++)
            {
                Rhino.Geometry.Vector3d vPerp = (mLinks[iBeg].mNode.ModelPoint - pt);
                vPerp.Unitize();
                pts.Add(pt + vPerp);
            }
            pts.Add(pt);
            mLocalPlane = new Rhino.Geometry.Plane();
            Rhino.Geometry.Vector3d zAxis = mReferenceNormal;
            if (!zAxis.IsValid)
                zAxis = Rhino.Geometry.Vector3d.ZAxis;
            // The node point itself is in pts, so a plane is fitted only with at least two links;
            // with one or none the normal stays the reference normal or world Z.
            if (pts.Count > 2)
            {
                Rhino.Geometry.Plane.FitPlaneToPoints(pts, out mLocalPlane);
                zAxis = mLocalPlane.ZAxis;
                zAxis.Unitize();
            }
            if (mReferenceNormal.IsValid)
            {
                // IsParallelTo gives -1 for opposite directions; when the vectors are not
                // parallel, an angle over π/2 also flips the normal, keeping it on the reference
                // side.
                int equ = zAxis.IsParallelTo(mReferenceNormal);
                if (equ == -1)
                    zAxis.Reverse();
                else if (equ == 0 && BasicOpenNurbs.calcAngleBetweenVectors(zAxis, mReferenceNormal) > Math.PI / 2)
                    zAxis.Reverse();
            }
            else
                mReferenceNormal = zAxis;
            mFitNormal = zAxis;
            // The plane is rebuilt from the node point and normal alone, so its X axis, where
            // angle 0 lies, is chosen by Plane and not by the links.
            mLocalPlane = new Rhino.Geometry.Plane(pt, zAxis);
            Rhino.Geometry.Transform T = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, mLocalPlane);
            for (int iBeg = 0; iBeg < mLinks.Count; iBeg++)
            {
                // pts[iBeg] still lines up with mLinks[iBeg] here because the sort comes
                // afterwards.
                Rhino.Geometry.Point3d cp = mLocalPlane.ClosestPoint(pts[iBeg]);
                cp.Transform(T);
                Rhino.Geometry.Vector3d v = new Rhino.Geometry.Vector3d(cp.X, cp.Y, cp.Z);
                v.Unitize();
                double ang = Math.Acos(v * Rhino.Geometry.Vector3d.XAxis);
                if (v.Y < 0)
                    ang = 2 * Math.PI - ang;
                mLinks[iBeg].mAngle = ang;
            }

            // List.Sort is not stable, so links with equal angles may end up in any order.
            mLinks.Sort(RingNodeLink.compareAngle);
            mSorted = true;

            int n = mLinks.Count;
            List<int > unsortedIds = new List<int >(mLinks.Count);
            for (int iBeg = 0; iBeg < n; iBeg++)
            {
                // Neighbours already sorted keep their own normal and are not returned.
                if (!mLinks[iBeg].mNode.mSorted)
                {
                    mLinks[iBeg].mNode.mReferenceNormal = zAxis;
                    unsortedIds.Add(mLinks[iBeg].mNode.mID);
                }
            }

            return unsortedIds;
        }
        // null, rather than an empty list, means this node had already been sorted.
        return null;
    }



    public override string ToString()
    {
        string res = "[" + mID.ToString() + "] ";
        for (int iBeg = 0; iBeg < mLinks.Count; iBeg++)
            res += mLinks[iBeg].mNode.mID.ToString() + ",";
        return res;
    }

    /// <summary>
    /// Returns the index before the link to id, wrapping from 0 to the last index; with 4 links and
    /// id at index 0 the result is 3.
    /// </summary>
    internal int previousIndex(int id)
    {
        int count = mLinks.Count;
        int n = 0;
        for (; n < count; n++)
        {
            if (mLinks[n].mNode.mID == id)
                break;
        }
        if (n == 0)
            n = count;
        return n - 1;
    }
    /// <summary>
    /// Returns the index after the link to id, wrapping from the last index back to 0.
    /// </summary>
    internal int nextIndex(int id)
    {
        int count = mLinks.Count;
        int n = 0;
        for (; n < count; n++)
        {
            if (mLinks[n].mNode.mID == id)
                break;
        }
        if (n == count - 1)
            return 0;
        return n + 1;
    }
}

internal class RingNodeLink
{
    internal RingNode mNode;
    internal double mAngle;
    internal int mMerge;

    public override string ToString()
    {
        return "[" + mNode.mID.ToString() + "] " + mAngle.ToString() + ", " + mMerge.ToString();
    }
    internal RingNodeLink(RingNode n, double ang, int merge)
    {
        mNode = n;
        mAngle = ang;
        mMerge = merge;
    }
    /// <summary>
    /// Orders links by ascending mAngle, for use with List.Sort.
    /// </summary>
    internal static int compareAngle(RingNodeLink a, RingNodeLink b)
    {
        if (a.mAngle < b.mAngle)
            return -1;
        if (a.mAngle > b.mAngle)
            return 1;
        return 0;
    }
}

#pragma warning restore 1591
