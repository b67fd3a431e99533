/*
 * Indexes structural nodes by position in a sparse octree, so a point can be matched to a stored
 * node ID within a tolerance. NodeHashTree owns the root box, grows it by doubling toward any
 * point that falls outside it, and remembers the last leaf that took a point so later inserts and
 * lookups try that leaf first. Each NodeHashOctree box is either a leaf listing node IDs or an
 * internal box that routes by comparing against its midpoint. A full leaf splits into children
 * when a further point arrives that is not within tol of all the points it already holds. Leaves
 * keep only IDs and read coordinates back through the owner's model, from mNodes or mntNodes
 * depending on boolEXT, so every stored ID must resolve there. Lookups and removals enter both
 * halves of an axis when the query lies within tol of the midpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.SolviFen;
using ZenviNia.Structure;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace AlveLor {
    /// <summary>
    /// Front end for the octree: it holds the settings that every box reads through its owner
    /// reference, and it decides where an incoming point enters the tree.
    /// </summary>
    internal class NodeHashTree {
        /// <summary>
        /// Used by the growth-direction tests in addPoint and by getNode; addPoint and
        /// closestPointIndex test containment with their own tol argument instead.
        /// </summary>
        internal double mTolerance;
        protected NodeHashOctree mRoot;
        internal welreLix.ModelClasses.IModelEditor mModel;
        /// <summary>
        /// Last leaf that accepted a point, set in nodeaddPoint. It can later become an internal
        /// box through a split and still routes correctly. Removals do not reset it.
        /// </summary>
        internal NodeHashOctree mCurrentBox;
        /// <summary>
        /// Half the side of the first root cube: with the default 50, the first point sits at the
        /// centre of a cube 100 units wide.
        /// </summary>
        internal double mHashTolerance = 50;
        /// <summary>
        /// Leaf capacity: a leaf already holding this many IDs splits when a further,
        /// non-coincident point arrives.
        /// </summary>
        internal int mMinObjectPerBranch = 20;
        /// <summary>
        /// Selects which model collection the stored IDs index: mNodes when true, mntNodes when
        /// false.
        /// </summary>
        internal bool boolEXT = true;
        /// <summary>
        /// The default tolerance is 1e-3, shrunk to the active document's absolute tolerance scaled
        /// by SolviFen.mScaleFromCAD when that product is smaller. It is never larger than 1e-3.
        /// </summary>
        public NodeHashTree(welreLix.ModelClasses.IModelEditor modEd, bool extBool) {
            mTolerance = 1e-3;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc != null)
                mTolerance = Math.Min(1e-3, SolviFen.mScaleFromCAD * doc.ModelAbsoluteTolerance);
            mModel = modEd;
            boolEXT = extBool;

        }
        /// <summary>
        /// Runs the first constructor, then replaces the tolerance derived from the document with
        /// tol.
        /// </summary>
        public NodeHashTree(welreLix.ModelClasses.IModelEditor modEd, bool extBool, double tol)
            : this(modEd, extBool) {
            mTolerance = tol;
        }
        /// <summary>
        /// Returns the ID of the first stored node found within tol of pt, which is not necessarily
        /// the nearest one. It returns 0 when nothing matches, including when the tree is empty.
        /// </summary>
        internal int closestPointIndex(Point3d pt, double tol) {
            double x = pt.X, y = pt.Y, z = pt.Z;

            if (mRoot == null)
                return 0;
            // A 0 from the cached leaf may only mean that the match sits in a neighbouring box, so
            // the full search from the root follows.
            if (mCurrentBox != null && mCurrentBox.nodeContains(x, y, z, tol)) {
                int idx = mCurrentBox.closestPointIndex(x, y, z, tol);
                if (idx > 0)
                    return idx;
            }
            return mRoot.closestPointIndex(x, y, z, tol);
        }
        /// <summary>
        /// Inserts the node's ID at its position. The first insert builds the root; later inserts
        /// go to the cached leaf or the root when either contains the point within tol, and
        /// otherwise the root is grown until it does.
        /// </summary>
        internal void addPoint(StructNode n, double tol) {
            double x = n.Point.X, y = n.Point.Y, z = n.Point.Z;
            // The root cube is centred on the first point with half-width mHashTolerance, and that
            // point goes straight into it as a leaf.
            if (mRoot == null) {
                double d = mHashTolerance;
                mRoot = new NodeHashOctree(x - d, x + d, y - d, y + d, z - d, z + d, this);
                mRoot.nodeaddPoint(n.ID, x, y, z, tol);
                return;
            }
            if (mCurrentBox != null && mCurrentBox.nodeContains(x, y, z, tol)) {
                mCurrentBox.nodeaddPoint(n.ID, x, y, z, tol);
                return;
            }
            if (mRoot.nodeContains(x, y, z, tol)) {
                mRoot.nodeaddPoint(n.ID, x, y, z, tol);
                return;
            }
            // Each pass wraps the old root in a parent twice as wide on every axis, extended
            // toward the point's side, and puts the old root in the opposite octant. Example: root
            // [-50,50] on each axis and point (120,0,0). No axis counts as low and z and y are
            // inside, so the final else builds [-50,150] on each axis. The old root becomes the
            // low-x, low-y, low-z child, and the new root now contains the point.
            while (!mRoot.nodeContains(x, y, z, tol)) {
                double size = mRoot.mMaxX - mRoot.mMinX;
                NodeHashOctree newRoot;

                // A coordinate at or below the minimum, or within mTolerance above it, counts as
                // low, so that axis grows downward. Every other case grows the axis upward.
                if (z <= mRoot.mMinZ || z - mRoot.mMinZ <= mTolerance) {
                    if (y <= mRoot.mMinY || y - mRoot.mMinY <= mTolerance) {
                        if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                            newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY - (size), mRoot.mMaxY, mRoot.mMinZ - (size), mRoot.mMaxZ, this);
                            newRoot.mDownRightDownRear = mRoot;
                        }
                        else {
                            newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY - (size), mRoot.mMaxY, mRoot.mMinZ - (size), mRoot.mMaxZ, this);
                            newRoot.mDownRightTopRear = mRoot;
                        }
                    }
                    else if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                        newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ - (size), mRoot.mMaxZ, this);
                        newRoot.mDownLeftDownRear = mRoot;
                    }
                    else {
                        newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ - (size), mRoot.mMaxZ, this);
                        newRoot.mDownLeftTopRear = mRoot;
                    }
                }
                else if (z > mRoot.mMaxZ) {
                    if (y <= mRoot.mMinY || y - mRoot.mMinY <= mTolerance) {
                        if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                            newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY - (size), mRoot.mMaxY, mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                            newRoot.mTopRightDownRear = mRoot;
                        }
                        else {
                            newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY - (size), mRoot.mMaxY, mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                            newRoot.mTopRightTopRear = mRoot;
                        }
                    }
                    else if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                        newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                        newRoot.mTopLeftDownRear = mRoot;
                    }
                    else {
                        newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                        newRoot.mTopLeftTopRear = mRoot;
                    }
                }
                else if (y <= mRoot.mMinY || y - mRoot.mMinY <= mTolerance) {
                    if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                        newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY - (size), mRoot.mMaxY, mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                        newRoot.mTopRightDownRear = mRoot;
                    }
                    else {
                        newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY - (size), mRoot.mMaxY, mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                        newRoot.mTopRightTopRear = mRoot;
                    }
                }
                else if (y > mRoot.mMaxY) {
                    if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                        newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                        newRoot.mTopLeftDownRear = mRoot;
                    }
                    else {
                        newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                        newRoot.mTopLeftTopRear = mRoot;
                    }
                }
                else if (x <= mRoot.mMinX || x - mRoot.mMinX <= mTolerance) {
                    newRoot = new NodeHashOctree(mRoot.mMinX - (size), mRoot.mMaxX, mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                    newRoot.mTopLeftDownRear = mRoot;
                }
                else {
                    newRoot = new NodeHashOctree(mRoot.mMinX, mRoot.mMaxX + (size), mRoot.mMinY, mRoot.mMaxY + (size), mRoot.mMinZ, mRoot.mMaxZ + (size), this);
                    newRoot.mTopLeftTopRear = mRoot;
                }
                // Marks the new root as internal so inserts route to children; its other seven
                // children are created on demand by nodeaddPoint.
                newRoot.mOctrerInit = true;
                mRoot = newRoot;
            }
            mRoot.mOctrerInit = true;
            mRoot.nodeaddPoint(n.ID, x, y, z, tol);
        }
        /// <summary>
        /// Removes n's ID from the index, searching at n's current Point with mTolerance. Nothing
        /// happens for an empty tree or for a point outside the root. The result of the removal is
        /// ignored, and empty leaves and mCurrentBox stay as they are.
        /// </summary>
        internal void getNode(StructNode n) {
            Point3d p = n.Point;
            // The loop body runs once, for the single point p.
            foreach (Point3d pt in new Point3d[] { p }) {
                double x = pt.X, y = pt.Y, z = pt.Z;

                if (mRoot == null)
                    continue;
                if (mRoot.nodeContains(x, y, z, mTolerance)) {
                    mRoot.getNodebyID(n.mID, x, y, z, mTolerance);
                }
            }
        }
    }
    /// <summary>
    /// One axis-aligned box of the octree. While mOctrerInit is false it is a leaf listing node IDs
    /// in mPointsIndexes. Once it is true, the box passes work to up to eight children that cover
    /// the halves of its box.
    /// </summary>
    internal class NodeHashOctree {
        /// <summary>
        /// Octants as nodeaddPoint builds them: TopLeftTopRear is low x, low y, low z;
        /// TopLeftDownRear is high x; TopRightTopRear is high y; TopRightDownRear is high x and
        /// high y. The four Down fields repeat this over the high-z half. Each is null until a
        /// point lands there.
        /// </summary>
        internal NodeHashOctree mTopLeftTopRear, mTopLeftDownRear, mTopRightTopRear, mTopRightDownRear, mDownLeftTopRear, mDownLeftDownRear, mDownRightTopRear, mDownRightDownRear;
        internal bool mOctrerInit = false;
        /// <summary>
        /// Set when addPoints stops splitting; from then on the leaf appends each new ID without
        /// splitting.
        /// </summary>
        internal bool mDepthLimitReached = false;
        /// <summary>
        /// The tree that owns this box; it supplies the model, the choice of node collection and
        /// the leaf capacity.
        /// </summary>
        private NodeHashTree mOwner;
        /// <summary>
        /// IDs into the owner's model node collection, not coordinates.
        /// </summary>
        protected List<int> mPointsIndexes = new List<int>();
        /// <summary>
        /// Formats the min, max and mid corners, each coordinate rounded to three decimals.
        /// </summary>
        public override string ToString() {
            return "< " + Math.Round(mMinX, 3).ToString() + " / " + Math.Round(mMinY, 3).ToString() + " / "
                            + Math.Round(mMinZ, 3).ToString() + " > < " + Math.Round(mMaxX, 3).ToString() + " / "
                            + Math.Round(mMaxY, 3).ToString() + " / " + Math.Round(mMaxZ, 3).ToString() + " > < "
                            + Math.Round(mMidX, 3).ToString()
                            + " / " + Math.Round(mMidY, 3).ToString()
                            + " / " + Math.Round(mMidZ, 3).ToString();
        }
        internal double mMinX, mMaxX, mMinY, mMaxY, mMinZ, mMaxZ, mMidX, mMidY, mMidZ;
        /// <summary>
        /// Stores the bounds and precomputes the midpoints that every routing test uses. The
        /// children start null and are created later by nodeaddPoint or addPoints.
        /// </summary>
        public NodeHashOctree(double minX, double maxX, double minY, double maxY, double minZ, double maxZ, NodeHashTree owner) {
            this.mOwner = owner;
            mTopLeftTopRear = null;
            mTopLeftDownRear = null;
            mTopRightTopRear = null;
            mTopRightDownRear = null;
            mDownLeftTopRear = null;
            mDownLeftDownRear = null;
            mDownRightTopRear = null;
            mDownRightDownRear = null;

            mMinX = minX;
            mMaxX = maxX;
            mMinY = minY;
            mMaxY = maxY;
            mMinZ = minZ;
            mMaxZ = maxZ;
            mMidX = (minX + maxX) / 2;
            mMidY = (minY + maxY) / 2;
            mMidZ = (minZ + maxZ) / 2;

        }
        /// <summary>
        /// True when the point lies inside the box, or within tol outside it, on every axis.
        /// Example: box x in [0,10] with tol 0.001: x = 10.0005 passes and x = 10.002 fails.
        /// </summary>
        public bool nodeContains(double x, double y, double z, double tol) {
            if (x < this.mMinX && this.mMinX - x > tol)
                return false;
            if (x > this.mMaxX && x - this.mMaxX > tol)
                return false;

            if (y < this.mMinY && this.mMinY - y > tol)
                return false;
            if (y > this.mMaxY && y - this.mMaxY > tol)
                return false;

            if (z < this.mMinZ && this.mMinZ - z > tol)
                return false;
            if (z > this.mMaxZ && z - this.mMaxZ > tol)
                return false;
            return true;
        }
        /// <summary>
        /// Creates all eight children at once, each spanning one half of the box on every axis.
        /// </summary>
        private void initOctree() {
            mTopLeftTopRear = new NodeHashOctree(mMinX, mMidX, mMinY, mMidY, mMinZ, mMidZ, mOwner);
            mTopLeftDownRear = new NodeHashOctree(mMidX, mMaxX, mMinY, mMidY, mMinZ, mMidZ, mOwner);
            mTopRightTopRear = new NodeHashOctree(mMidX, mMaxX, mMidY, mMaxY, mMinZ, mMidZ, mOwner);
            mTopRightDownRear = new NodeHashOctree(mMinX, mMidX, mMidY, mMaxY, mMinZ, mMidZ, mOwner);
            mDownLeftTopRear = new NodeHashOctree(mMinX, mMidX, mMinY, mMidY, mMidZ, mMaxZ, mOwner);
            mDownLeftDownRear = new NodeHashOctree(mMidX, mMaxX, mMinY, mMidY, mMidZ, mMaxZ, mOwner);
            mDownRightTopRear = new NodeHashOctree(mMidX, mMaxX, mMidY, mMaxY, mMidZ, mMaxZ, mOwner);
            mDownRightDownRear = new NodeHashOctree(mMinX, mMidX, mMidY, mMaxY, mMidZ, mMaxZ, mOwner);

        }
        /// <summary>
        /// An internal box searches each child the point could match, and the first nonzero ID
        /// returned wins. A leaf scans its IDs linearly.
        /// </summary>
        internal int closestPointIndex(double x, double y, double z, double tol) {
            if (mOctrerInit) {
                // Example: mMidZ 5, tol 0.001, z 5.0004. Both this test and the high-z test below
                // pass, so both halves are searched.
                if (z <= this.mMidZ || z - this.mMidZ <= tol) {
                    if (y <= this.mMidY || y - this.mMidY <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mTopLeftTopRear != null) {
                                int n = this.mTopLeftTopRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mTopLeftDownRear != null) {
                                int n = this.mTopLeftDownRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                    }
                    if (y > this.mMidY || this.mMidY - y <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mTopRightTopRear != null) {
                                int n = this.mTopRightTopRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mTopRightDownRear != null) {
                                int n = this.mTopRightDownRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                    }
                }
                if (z > this.mMidZ || this.mMidZ - z <= tol) {
                    if (y <= this.mMidY || y - this.mMidY <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mDownLeftTopRear != null) {
                                int n = this.mDownLeftTopRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mDownLeftDownRear != null) {
                                int n = this.mDownLeftDownRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                    }
                    if (y > this.mMidY || this.mMidY - y <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mDownRightTopRear != null) {
                                int n = this.mDownRightTopRear.closestPointIndex(x, y, z, tol);
                                if (n > 0)
                                    return n;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mDownRightDownRear != null)
                                return this.mDownRightDownRear.closestPointIndex(x, y, z, tol);
                        }
                    }
                }
                return 0;
            }
            // Comparing squared distances avoids a square root, and adding one axis at a time
            // rejects most distant nodes after one or two axes. Example with tol 0.001 (sqTol
            // 1e-6): offsets 0.0005, 0.0008 and 0.0003 give 2.5e-7, then 8.9e-7, then 9.8e-7. All
            // stay under 1e-6, so the ID matches.
            double sqTol = tol * tol;
            for (int i = 0; i < this.mPointsIndexes.Count; i++) {
                StructNode pt = null;
                if (mOwner.boolEXT == true)
                    pt = mOwner.mModel.mNodes[this.mPointsIndexes[i]];
                else
                    pt = mOwner.mModel.mntNodes[this.mPointsIndexes[i]];
                // Null slots in the model collection are skipped.
                if (pt == null)
                    continue;
                Point3d nodepoint = pt.Point;
                double distsqx = x - nodepoint.X;
                distsqx *= distsqx;
                if (distsqx >= sqTol)
                    continue;
                double distsqy = y - nodepoint.Y; distsqy *= distsqy;
                double distsqxy = distsqx + distsqy;
                if (distsqxy >= sqTol)
                    continue;
                double distsqz = z - nodepoint.Z; distsqz *= distsqz;
                distsqxy += distsqz;
                if (distsqxy < sqTol)
                    return mPointsIndexes[i];
            }
            return 0;
        }
        /// <summary>
        /// Inserts an ID. An internal box routes strictly by midpoint, so a coordinate equal to the
        /// midpoint goes low, and it creates the target child if that child is missing. A leaf
        /// ignores an ID it already holds, appends while it is under capacity, and otherwise
        /// splits.
        /// </summary>
        public void nodeaddPoint(int val, double x, double y, double z, double tol) {
            if (mOctrerInit) {
                if (z <= this.mMidZ) {
                    if (y <= this.mMidY) {
                        if (x <= this.mMidX) {
                            if (this.mTopLeftTopRear == null) {
                                this.mTopLeftTopRear = new NodeHashOctree(mMinX, mMidX, mMinY, mMidY, mMinZ, mMidZ, mOwner);
                            }
                            this.mTopLeftTopRear.nodeaddPoint(val, x, y, z, tol);
                        }
                        else {
                            if (this.mTopLeftDownRear == null) {
                                this.mTopLeftDownRear = new NodeHashOctree(mMidX, mMaxX, mMinY, mMidY, mMinZ, mMidZ, mOwner);
                            }
                            this.mTopLeftDownRear.nodeaddPoint(val, x, y, z, tol);
                        }
                    }
                    else {
                        if (x <= this.mMidX) {
                            if (this.mTopRightTopRear == null) {
                                this.mTopRightTopRear = new NodeHashOctree(mMinX, mMidX, mMidY, mMaxY, mMinZ, mMidZ, mOwner);
                            }
                            this.mTopRightTopRear.nodeaddPoint(val, x, y, z, tol);
                        }
                        else {
                            if (this.mTopRightDownRear == null) {
                                this.mTopRightDownRear = new NodeHashOctree(mMidX, mMaxX, mMidY, mMaxY, mMinZ, mMidZ, mOwner);
                            }
                            this.mTopRightDownRear.nodeaddPoint(val, x, y, z, tol);
                        }
                    }
                }
                else {
                    if (y <= this.mMidY) {
                        if (x <= this.mMidX) {
                            if (this.mDownLeftTopRear == null) {
                                this.mDownLeftTopRear = new NodeHashOctree(mMinX, mMidX, mMinY, mMidY, mMidZ, mMaxZ, mOwner);
                            }
                            this.mDownLeftTopRear.nodeaddPoint(val, x, y, z, tol);
                        }
                        else {
                            if (this.mDownLeftDownRear == null) {
                                this.mDownLeftDownRear = new NodeHashOctree(mMidX, mMaxX, mMinY, mMidY, mMidZ, mMaxZ, mOwner);
                            }
                            this.mDownLeftDownRear.nodeaddPoint(val, x, y, z, tol);
                        }
                    }
                    else {
                        if (x <= this.mMidX) {
                            if (this.mDownRightTopRear == null) {
                                this.mDownRightTopRear = new NodeHashOctree(mMinX, mMidX, mMidY, mMaxY, mMidZ, mMaxZ, mOwner);
                            }
                            this.mDownRightTopRear.nodeaddPoint(val, x, y, z, tol);
                        }
                        else {
                            if (this.mDownRightDownRear == null) {
                                this.mDownRightDownRear = new NodeHashOctree(mMidX, mMaxX, mMidY, mMaxY, mMidZ, mMaxZ, mOwner);
                            }
                            this.mDownRightDownRear.nodeaddPoint(val, x, y, z, tol);
                        }
                    }
                }
            }
            else {
                if (this.mPointsIndexes.Contains(val))
                    return;
                // Recorded before any split, so the cache may end up pointing at a box that has
                // just become internal.
                mOwner.mCurrentBox = this;
                if (this.mPointsIndexes.Count < mOwner.mMinObjectPerBranch || mDepthLimitReached) {
                    this.mPointsIndexes.Add(val);
                    return;
                }
                // Full leaf: each stored node is read back from the model to test whether all of
                // them lie within tol of the new point.
                List<StructNode> nodes = new List<StructNode>(this.mPointsIndexes.Count + 1);
                bool allCoincident = true;
                Point3d point = new Point3d(x, y, z);
                foreach (int index in this.mPointsIndexes) {
                    StructNode pt = null;
                    if (mOwner.boolEXT == true)
                        pt = mOwner.mModel.mNodes[index];
                    else
                        pt = mOwner.mModel.mntNodes[index];
                    if (allCoincident && pt.Point.DistanceTo(point) > tol)
                        allCoincident = false;
                    nodes.Add(pt);
                }
                // If all the points coincide, splitting could never separate them, so the leaf
                // simply grows past capacity.
                if (allCoincident) {
                    this.mPointsIndexes.Add(val);
                    return;
                }
                // The incoming point joins the list as a new StructNode built from its ID and
                // coordinates, because only those values were passed in.
                nodes.Add(new StructNode(val, new Point3d(x, y, z)));
                addPoints(nodes, tol);
                // The top-level addPoints call always splits here: it holds at least capacity + 1
                // nodes and starts with iter 1. Every ID therefore now lives in children, and this
                // box's own list is cleared.
                this.mPointsIndexes.Clear();
            }
        }
        /// <summary>
        /// Removes id from the first leaf that holds it, among the children chosen by tol-widened
        /// midpoint tests. Returns false if no visited leaf had the id. Boxes stay in the tree even
        /// when they become empty.
        /// </summary>
        public bool getNodebyID(int id, double x, double y, double z, double tol) {
            if (mOctrerInit) {
                if (z <= this.mMidZ || z - this.mMidZ <= tol) {
                    if (y <= this.mMidY || y - this.mMidY <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mTopLeftTopRear != null) {
                                if (this.mTopLeftTopRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mTopLeftDownRear != null) {
                                if (this.mTopLeftDownRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                    }
                    if (y > this.mMidY || y - this.mMidY <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mTopRightTopRear != null) {
                                if (this.mTopRightTopRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mTopRightDownRear != null) {
                                if (this.mTopRightDownRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                    }
                }
                if (z > this.mMidZ || this.mMidZ - z <= tol) {
                    if (y <= this.mMidY || y - this.mMidY <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mDownLeftTopRear != null) {
                                if (this.mDownLeftTopRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mDownLeftDownRear != null) {
                                if (this.mDownLeftDownRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                    }
                    if (y > this.mMidY || this.mMidY - y <= tol) {
                        if (x <= this.mMidX || x - this.mMidX <= tol) {
                            if (this.mDownRightTopRear != null) {
                                if (this.mDownRightTopRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                        if (x > this.mMidX || this.mMidX - x <= tol) {
                            if (this.mDownRightDownRear != null) {
                                if (this.mDownRightDownRear.getNodebyID(id, x, y, z, tol))
                                    return true;
                            }
                        }
                    }
                }
                return false;
            }
            else {
                if (!mPointsIndexes.Contains(id))
                    return false;
                mPointsIndexes.Remove(id);
                return true;
            }
        }
        /// <summary>
        /// Spreads a list of nodes below this box, starting the stall counter with the list's own
        /// size.
        /// </summary>
        public void addPoints(List<StructNode> plNodes, double tol) {
            addPoints(plNodes, tol, plNodes.Count, 0);
        }
        /// <summary>
        /// iter counts consecutive levels at which the list did not shrink, meaning every node fell
        /// into one child. Above 10, this box stops splitting and keeps all the IDs, which ends the
        /// recursion for points too close together to be separated. Example: 21 points that stay
        /// together. The first call has iter 1, each level that passes all 21 to one child adds
        /// one, and the box reached at iter 11 keeps them as a depth-limited leaf.
        /// </summary>
        private void addPoints(List<StructNode> plNodes, double tol, int countOrg, int iter) {
            int rememberCount = plNodes.Count;
            if (rememberCount != countOrg) {
                countOrg = rememberCount;
                iter = 0;
            }
            else
                iter++;
            if (iter > 10) {
                mDepthLimitReached = true;
                for (int i = 0; i < plNodes.Count; i++) {
                    this.mPointsIndexes.Add(plNodes[i].mID);
                }
                return;
            }

            {
                // Any existing children are dropped before the box is rebuilt from plNodes.
                this.mTopLeftTopRear = null;
                this.mTopLeftDownRear = null;
                this.mTopRightTopRear = null;
                this.mTopRightDownRear = null;
                this.mDownLeftTopRear = null;
                this.mDownLeftDownRear = null;
                this.mDownRightTopRear = null;
                this.mDownRightDownRear = null;
                // With fewer nodes than the leaf capacity, this box becomes a leaf holding their
                // IDs.
                if (plNodes.Count < this.mOwner.mMinObjectPerBranch) {
                    for (int i = 0; i < plNodes.Count; i++) {
                        this.mPointsIndexes.Add(plNodes[i].mID);
                    }
                    return;
                }
                this.mOctrerInit = true;
                // Each list is paired below with the child whose bounds match the tests that fill
                // it. For the high-z lists, that child's field name differs from the list's name.
                List<StructNode> PointstopLeftTopRear = new List<StructNode>();
                List<StructNode> pointstopLeftDownRear = new List<StructNode>();
                List<StructNode> pointstopRightTopRear = new List<StructNode>();
                List<StructNode> pointstopRightDownRear = new List<StructNode>();
                List<StructNode> pointsdownRightTopRear = new List<StructNode>();
                List<StructNode> pointsdownRightDownRear = new List<StructNode>();
                List<StructNode> pointsdownLeftTopRear = new List<StructNode>();
                List<StructNode> pointsdownLeftDownRear = new List<StructNode>();

                // The partition uses tol-widened tests, so a coordinate up to tol above the
                // midpoint goes to the low half, unlike nodeaddPoint's strict test. Lookups check
                // both halves near a midpoint, so either placement is found.
                for (int i = 0; i < plNodes.Count; i++) {
                    Rhino.Geometry.Point3d p = plNodes[i].Point;
                    double x = p.X, y = p.Y, z = p.Z;
                    if (z <= mMidZ || z - mMidZ <= tol) {
                        if (y <= this.mMidY || y - this.mMidY <= tol) {
                            if (x <= this.mMidX || x - this.mMidX <= tol) {
                                PointstopLeftTopRear.Add(plNodes[i]);
                            }
                            else {
                                pointstopLeftDownRear.Add(plNodes[i]);
                            }
                        }
                        else {
                            if (x <= this.mMidX || x - this.mMidX <= tol) {
                                pointstopRightTopRear.Add(plNodes[i]);
                            }
                            else {
                                pointstopRightDownRear.Add(plNodes[i]);
                            }
                        }
                    }
                    else {
                        if (y <= this.mMidY || y - this.mMidY <= tol) {
                            if (x <= this.mMidX || x - this.mMidX <= tol) {
                                pointsdownRightTopRear.Add(plNodes[i]);
                            }
                            else {
                                pointsdownRightDownRear.Add(plNodes[i]);
                            }
                        }
                        else {
                            if (x <= this.mMidX || x - this.mMidX <= tol) {
                                pointsdownLeftTopRear.Add(plNodes[i]);
                            }
                            else {
                                pointsdownLeftDownRear.Add(plNodes[i]);
                            }
                        }
                    }
                }

                // Children are created only for non-empty lists. Each recursive call passes
                // countOrg and iter on, so the stall count carries across levels.
                if (PointstopLeftTopRear.Count > 0) {
                    this.mTopLeftTopRear = new NodeHashOctree(this.mMinX, this.mMidX, this.mMinY, this.mMidY, this.mMinZ, this.mMidZ, this.mOwner);
                    this.mTopLeftTopRear.addPoints(PointstopLeftTopRear, tol, countOrg, iter);

                }
                if (pointstopLeftDownRear.Count > 0) {
                    this.mTopLeftDownRear = new NodeHashOctree(this.mMidX, this.mMaxX, this.mMinY, this.mMidY, this.mMinZ, this.mMidZ, this.mOwner);
                    this.mTopLeftDownRear.addPoints(pointstopLeftDownRear, tol, countOrg, iter);
                }
                if (pointstopRightTopRear.Count > 0) {
                    this.mTopRightTopRear = new NodeHashOctree(this.mMinX, this.mMidX, this.mMidY, this.mMaxY, this.mMinZ, this.mMidZ, this.mOwner);
                    this.mTopRightTopRear.addPoints(pointstopRightTopRear, tol, countOrg, iter);
                }
                if (pointstopRightDownRear.Count > 0) {
                    this.mTopRightDownRear = new NodeHashOctree(this.mMidX, this.mMaxX, this.mMidY, this.mMaxY, this.mMinZ, this.mMidZ, this.mOwner);
                    this.mTopRightDownRear.addPoints(pointstopRightDownRear, tol, countOrg, iter);
                }
                if (pointsdownRightTopRear.Count > 0) {
                    this.mDownLeftTopRear = new NodeHashOctree(this.mMinX, this.mMidX, this.mMinY, this.mMidY, this.mMidZ, this.mMaxZ, this.mOwner);
                    this.mDownLeftTopRear.addPoints(pointsdownRightTopRear, tol, countOrg, iter);
                }
                if (pointsdownRightDownRear.Count > 0) {
                    this.mDownLeftDownRear = new NodeHashOctree(this.mMidX, this.mMaxX, this.mMinY, this.mMidY, this.mMidZ, this.mMaxZ, this.mOwner);
                    this.mDownLeftDownRear.addPoints(pointsdownRightDownRear, tol, countOrg, iter);
                }
                if (pointsdownLeftTopRear.Count > 0) {
                    this.mDownRightTopRear = new NodeHashOctree(this.mMinX, this.mMidX, this.mMidY, this.mMaxY, this.mMidZ, this.mMaxZ, this.mOwner);
                    this.mDownRightTopRear.addPoints(pointsdownLeftTopRear, tol, countOrg, iter);

                }
                if (pointsdownLeftDownRear.Count > 0) {
                    this.mDownRightDownRear = new NodeHashOctree(this.mMidX, this.mMaxX, this.mMidY, this.mMaxY, this.mMidZ, this.mMaxZ, this.mOwner);
                    this.mDownRightDownRear.addPoints(pointsdownLeftDownRear, tol, countOrg, iter);
                }

            }
        }

        /// <summary>
        /// Distance from the point to the farthest corner of the box.
        /// </summary>
        public double distanceTo_max(double x, double y, double z) {
            return Math.Sqrt(distanceToSquare_max(x, y, z));
        }
        /// <summary>
        /// On each axis, a coordinate below the midpoint is measured to the max face and one above
        /// it to the min face; exactly at the midpoint, the half-extent is used. Example: for box x
        /// in [0,10], x = 2 gives dx = 8 and x = 5 gives 5.
        /// </summary>
        public double distanceToSquare_max(double x, double y, double z) {
            double dx = mMidX - this.mMinX;
            double dy = mMidY - this.mMinY;
            double dz = mMidZ - this.mMinZ;
            if (x < mMidX) {
                dx = this.mMaxX - x;
            }
            else if (x > mMidX) {
                dx = x - this.mMinX;
            }
            if (y < mMidY) {
                dy = this.mMaxY - y;
            }
            else if (y > mMidY) {
                dy = y - this.mMinY;
            }
            if (z < mMidZ) {
                dz = this.mMaxZ - z;
            }
            else if (z > mMidZ) {
                dz = z - this.mMinZ;
            }
            return dx * dx + dy * dy + dz * dz;
        }
        /// <summary>
        /// Distance from the point to the nearest point of the box; 0 for a point inside it.
        /// </summary>
        public double distanceTo_min(double x, double y, double z) {
            return Math.Sqrt(distanceToSquare_min(x, y, z));
        }
        /// <summary>
        /// On each axis, only the gap outside the box counts. Example: for box x in [0,10], x = -3
        /// gives dx = 3 and x = 4 gives 0.
        /// </summary>
        public double distanceToSquare_min(double x, double y, double z) {
            double dx = 0, dy = 0, dz = 0;
            if (x < mMinX) {
                dx = this.mMinX - x;
            }
            else if (x > this.mMaxX) {
                dx = x - this.mMaxX;
            }
            if (y < this.mMinY) {
                dy = this.mMinY - y;
            }
            else if (y > this.mMaxY) {
                dy = y - this.mMaxY;
            }
            if (z < this.mMinZ) {
                dz = this.mMinZ - z;
            }
            else if (z > mMaxZ) {
                dz = z - this.mMaxZ;
            }
            return dx * dx + dy * dy + dz * dz;
        }
    }
}
