/*
 * An octree that stores items with 3D locations and is searched by location, tolerance, box or
 * line. Insert builds the root around the first point if there is none. While the root has never
 * been grown and is not full, it is refitted to its points. After that it is grown by doubling
 * outward until the new point fits. Queries pass the shared tolerance down to the root branch.
 * NodeOctree keys points by integer index and tracks the highest index in mMaxIndex, so addPoints
 * can hand out fresh indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	public class OcTree<TItem, TLocation> where TItem:IComparable where TLocation:NodeGeometry<TLocation>                 {
		protected OcTreeBranch<TItem, TLocation> mRoot = null;
		internal double mTolerance = 1.0e-8;
		internal int mBranchCapacity = 20;
		protected double mInitHalfWidth = 50;
		/// <summary>
		/// The tolerance is clamped to at least 1e-8, so a tolerance of 0 or a negative one becomes
		/// 1e-8.
		/// </summary>
		public OcTree(double tol) { mTolerance = Math.Max(1.0e-8, tol); }
		/// <summary>
		/// The root is built from the box only when the box is valid and its X and Y extents both
		/// exceed 10*tol. Otherwise mRoot stays null and insert creates it around the first point.
		/// </summary>
		public OcTree(double tol, BoundingBox bb) : this(tol)
		{
			if (bb.IsValid)
			{
				Vector3d v = bb.Diagonal;
				if (Math.Abs(v.X) <= 10 * tol) return;
				if (Math.Abs(v.Y) <= 10 * tol) return;
				mRoot = new OcTreeBranch<TItem, TLocation>(bb.Min.X, bb.Max.X, bb.Min.Y, bb.Max.Y, bb.Min.Z, bb.Max.Z);
			}
		}
		/// <summary>
		/// The corners are first sorted per axis into a (minimum) and c (maximum). Any axis thinner
		/// than tol is then thickened so the root is never flat.
		/// </summary>
		internal OcTree(double tol, int capacity, Point3d min, Point3d max) : this(tol)
		{
			mBranchCapacity = capacity;
			#region Geometry Check
			Point3d a = new Point3d(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
			Point3d c = new Point3d(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
			double dx = Math.Abs(a.X - c.X), dy = Math.Abs(a.Y - c.Y), dz = Math.Abs(a.Z - c.Z);
			// For example, with dx and dy both below tol and dz = 4, c.X and c.Y each grow by 4.
			// If all three axes are below tol, the root becomes a cube of side 10*tol.
			if (dx < tol)
			{
				if (dy < tol)
				{
					if (dz < tol)
						c = a + new Vector3d(10 * tol, 10 * tol, 10 * tol);
					else
					{
						c.X = c.X + dz;
						c.Y = c.Y + dz;
					}
				}
				else if (dz < tol)
				{
					c.X = c.X + dy;
					c.Z = c.Z + dy;
				}
				else
					c.X = c.X + Math.Min(dy, dz);
			}
			else if (dy < tol)
			{
				if (dz < tol)
				{
					c.Y = c.Y + dx;
					c.Z = c.Z + dx;
				}
				else
					c.Y = c.Y + Math.Min(dx, dz);
			}
			else if (dz < tol)
				c.Z = c.Z + Math.Min(dx, dy);
			#endregion
			mRoot = new OcTreeBranch<TItem, TLocation>(a.X, c.X, a.Y, c.Y, a.Z, c.Z);
		}
		internal void insert(TreeNode<TItem, TLocation> node)
		{
			Point3d P = node.Node.Location;
			double x = P.X, y = P.Y, z = P.Z;
			if (mRoot == null)
			{
				// With no root yet, the first point sits at the centre of a cube of side
				// 2*mInitHalfWidth (100 by default).
				double x0 = x - mInitHalfWidth, x1 = x + mInitHalfWidth, y0 = y - mInitHalfWidth, y1 = y + mInitHalfWidth, z0 = z - mInitHalfWidth, z1 = z + mInitHalfWidth;
				mRoot = new OcTreeBranch<TItem, TLocation>(x0, x1, y0, y1, z0, z1);
				mRoot.Insert(node, mTolerance, mBranchCapacity);
				return;
			}
			if(mRoot.Contains(P, mTolerance))
			{
				mRoot.Insert(node, mTolerance, mBranchCapacity);
				return;
			}
			else if (!mRoot.Enlarged && mRoot.mObjects.Count < mBranchCapacity)
			{
				BoundingBox bb = BoundingBox.Empty;
				bb.Union(P);
				foreach (TreeNode<TItem, TLocation> n in mRoot.mObjects)
					bb.Union(n.Node.Location);
				Vector3d diag = bb.Diagonal;
				bb.Inflate(diag.Length / 10);
				mRoot.Reset(bb.Min.X, bb.Max.X, bb.Min.Y, bb.Max.Y, bb.Min.Z, bb.Max.Z);
				mRoot.Insert(node, mTolerance, mBranchCapacity);
				return;
			}
			// Each pass builds a branch twice the size along every axis and places the old root in
			// the child slot matching its place in the new box. A coordinate within mTolerance
			// above a low face counts as lying on the low side. For example, with root [0,10]^3
			// and P = (-5,-5,-5), the new root is [-10,10]^3 with the old root as B000, and the
			// loop ends.
			while(!mRoot.Contains(P, mTolerance))
			{
				double dx = mRoot.X1 - mRoot.X0, dy = mRoot.Y1 - mRoot.Y0, dz = mRoot.Z1 - mRoot.Z0;
				if (z <= mRoot.Z0 || z - mRoot.Z0 <= mTolerance)
				{
					if(y <= mRoot.Y0 || y - mRoot.Y0 <= mTolerance)
					{
						if(x <= mRoot.X0 || z - mRoot.X0 <= mTolerance)
						{
							OcTreeBranch < TItem, TLocation > r= new OcTreeBranch<TItem, TLocation>(mRoot.X0 - dx, mRoot.X1, mRoot.Y0 - dy, mRoot.Y1, mRoot.Z0 - dz, mRoot.Z1);
							r.B000 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
						else
						{
							OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0 - dy, mRoot.Y1, mRoot.Z0 - dz, mRoot.Z1);
							r.B100 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
					}
					else
					{
						if (x <= mRoot.X0 || z - mRoot.X0 <= mTolerance)
						{
							OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0 - dx, mRoot.X1, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0 - dz, mRoot.Z1);
							r.B001 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
						else
						{
							OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0 - dz, mRoot.Z1);
							r.B101 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
					}
				}
				else if(z > mRoot.Z1)
				{
					if(y <= mRoot.Z1 || y - mRoot.Y0 <= mTolerance)
					{
						if(x <= mRoot.Z1 || x - mRoot.X0 <= mTolerance)
						{
							OcTreeBranch < TItem, TLocation > r = new OcTreeBranch< TItem, TLocation >(mRoot.X0 - dx, mRoot.X1, mRoot.Y0 - dy, mRoot.Y1, mRoot.Z0, mRoot.Z1 + dz);
							r.B010 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
						else
						{
							OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0 - dy, mRoot.Y1, mRoot.Z0, mRoot.Z1 + dz);
							r.B110 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
					}
					else
					{
						if (x <= mRoot.X0 || x - mRoot.X0 <= mTolerance)
						{
							OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0 - dx, mRoot.X1, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0, mRoot.Z1 + dz);
							r.B011 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
						else
						{
							OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0, mRoot.Z1 + dz);
							r.B111 = mRoot;
							r.Enlarged = true;
							mRoot = r;
						}
					}
				}
				else if(y <= mRoot.Y0 || y - mRoot.Y0 <= mTolerance)
				{
					if(x <= mRoot.X0 || x - mRoot.X0 <= mTolerance)
					{
						OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0 - dx, mRoot.X1, mRoot.Y0 - dy, mRoot.Y1, mRoot.Z0, mRoot.Z1 + dz);
						r.B010 = mRoot;
						r.Enlarged = true;
						mRoot = r;
					}
					else
					{
						OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0 - dy, mRoot.Y1, mRoot.Z0, mRoot.Z1 + dz);
						r.B110 = mRoot;
						r.Enlarged = true;
						mRoot = r;
					}
				}
				else if(y > mRoot.Y1)
				{
					if (x <= mRoot.X0 || x - mRoot.X0 <= mTolerance)
					{
						OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0 - dx, mRoot.X1, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0, mRoot.Z1 + dz);
						r.B011 = mRoot;
						r.Enlarged = true;
						mRoot = r;
					}
					else
					{
						OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0, mRoot.Z1 + dz);
						r.B111 = mRoot;
						r.Enlarged = true;
						mRoot = r;
					}
				}
				else if (x <= mRoot.X0 || x - mRoot.X0 <= mTolerance)
				{
					OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0 - dx, mRoot.X1, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0, mRoot.Z1 + dz);
					r.B011 = mRoot;
					r.Enlarged = true;
					mRoot = r;
				}
				else
				{
					OcTreeBranch<TItem, TLocation> r = new OcTreeBranch<TItem, TLocation>(mRoot.X0, mRoot.X1 + dx, mRoot.Y0, mRoot.Y1 + dy, mRoot.Z0, mRoot.Z1 + dz);
					r.B111 = mRoot;
					r.Enlarged = true;
					mRoot = r;
				}
			}
			// Marking the root Enlarged stops later inserts from taking the refit path above.
			// getLocations also reads this flag to decide whether to walk a branch's children.
			mRoot.Enlarged = true;
			mRoot.Insert(node, mTolerance, mBranchCapacity);
		}
		/// <summary>
		/// mRoot is used here without a null check, so the tree must already have a root. The
		/// caller's children list is replaced and filled alongside the returned boxes.
		/// </summary>
		internal List<Box> getLeaves(ref List<int> children, bool quadCapacityFilter)
		{
			List<Box> boxes = new List<Box>();
			children = new List<int>();
			mRoot.addChildren(ref boxes, ref children, quadCapacityFilter);
			return boxes;
		}
		/// <summary>
		/// This and the other find overloads return null, or an empty list, while the tree has no
		/// root.
		/// </summary>
		internal TreeNode<TItem, TLocation> find(TLocation node)
		{
			if (mRoot != null)
				return mRoot.find(node, mTolerance);
			return null;
		}
		internal TreeNode<TItem, TLocation> find(TLocation node, double x, double toler)
		{
			if (mRoot != null)
				return mRoot.find(node, x, toler);
			return null;
		}
		
		internal TreeNode<TItem, TLocation> find(TLocation node, double toler)
		{
			if (mRoot != null)
				return mRoot.find(node, toler);
			return null;
		}
		internal List<TreeNode<TItem, TLocation>> find(double x, double r)
		{
			if(mRoot == null)
				return new List<TreeNode<TItem, TLocation>>();
			return mRoot.find(x, r, mTolerance);
		}
		/// <summary>
		/// A null node is ignored. A node is removed only when its location lies inside the root
		/// bounds within mTolerance.
		/// </summary>
		internal void remove(TreeNode<TItem, TLocation> node)
		{
			TreeNode<TItem, TLocation> current = node;
			if (current != null && mRoot.Contains(node.Node.Location, mTolerance))
				mRoot.Remove(node, mTolerance);
		}
	}
	public class NodeOctree : OcTree<int, PointLocation>
	{
		/// <summary>
		/// This is the highest index passed to addPoint. addPoints numbers new points from
		/// mMaxIndex + 1.
		/// </summary>
		internal int mMaxIndex = 0;
		internal double minNodeSize = 0;
		public NodeOctree(double tol) : base(tol)
		{		}
		public NodeOctree(double tol, BoundingBox bb) : base(tol, bb)
		{ }
		internal NodeOctree(double tol, int capacity, Point3d min, Point3d max) : base(tol, capacity, min, max)
		{	}
		/// <summary>
		/// Duplicate locations are not checked here, and mMaxIndex only moves up, never down.
		/// </summary>
		internal TreeNode<int, PointLocation> addPoint(int index, Point3d P)
		{
			TreeNode<int, PointLocation> node = new TreeNode<int, PointLocation>(index, new PointLocation(P));
			if (index > mMaxIndex)
				mMaxIndex = index;
			insert(node);
			return node;
		}
		internal TreeNode<int, PointLocation> findPoint(Point3d P)
		{
			return find(new PointLocation(P), mTolerance);
		}
		internal TreeNode<int, PointLocation> findPoint(Point3d P, double x, double toler)
		{
			return find(new PointLocation(P), x, toler);
		}
		internal TreeNode<int, PointLocation> findPoint(Point3d P, double toler)
		{
			return find(new PointLocation(P), toler);
		}
		/// <summary>
		/// For each end of the line, this finds the stored point nearest to the line. Only points
		/// closer than 1.01*r are accepted, and either output stays null if nothing qualifies. The
		/// whole search is skipped when the root box is not within r of the line.
		/// </summary>
		internal void findPoints(Line ln, double r, out TreeNode<int, PointLocation> node0, out TreeNode<int, PointLocation> node1)
		{
			double t0 = 1.01 * r, t1 = 1.01 * r;
			node0 = null;
			node1 = null;
			if (mRoot.LineIntersects(ln, r))
				findPoints(ln, mRoot, ref t0, ref t1, ref node0, ref node1);
		}
		private void findPoints(Line ln, OcTreeBranch<int, PointLocation> half, ref double t0, ref double t1, ref TreeNode<int, PointLocation> node0, ref TreeNode<int, PointLocation> node1)
		{
			foreach (TreeNode<int, PointLocation> node in half.mObjects)
			{
				Point3d p = node.Node.Location;
				// A point goes to the end whose parameter is nearer. For example, t = 0.3 gives
				// |0.3| < |-0.7|, so the point is a node0 candidate. t = 0.8 makes it a node1
				// candidate.
				double tnew = ln.ClosestParameter(p);
				Point3d pl = ln.PointAt(tnew);
				double dx = p.DistanceTo(pl);
				if(Math.Abs(tnew) < Math.Abs(tnew - 1))
				{
					// The t0 and t1 bounds are passed by ref, so a closer point found anywhere in
					// the recursion tightens them for every later branch.
					if(dx < t0)
					{
						node0 = node;
						t0 = dx;
					}
				}
				else if(dx < t1)
				{
					node1 = node;
					t1 = dx;
				}
			}
			// Subtrees are pruned with the larger of the two best distances found so far. The
			// order of the child checks only changes how soon that bound tightens.
			double tc = Math.Max(t0, t1);
			
			if (half.B111 != null && half.B111.LineIntersects(ln, tc))
				findPoints(ln, half.B111, ref t0, ref t1, ref node0, ref node1);
			if (half.B011 != null && half.B011.LineIntersects(ln, tc))
				findPoints(ln, half.B011, ref t0, ref t1, ref node0, ref node1);
			if (half.B110 != null && half.B110.LineIntersects(ln, tc))
				findPoints(ln, half.B110, ref t0, ref t1, ref node0, ref node1);
			if (half.B010 != null && half.B010.LineIntersects(ln, tc))
				findPoints(ln, half.B010, ref t0, ref t1, ref node0, ref node1);
			if (half.B101 != null && half.B101.LineIntersects(ln, tc))
				findPoints(ln, half.B101, ref t0, ref t1, ref node0, ref node1);
			if (half.B001 != null && half.B001.LineIntersects(ln, tc))
				findPoints(ln, half.B001, ref t0, ref t1, ref node0, ref node1);
			if (half.B100 != null && half.B100.LineIntersects(ln, tc))
				findPoints(ln, half.B100, ref t0, ref t1, ref node0, ref node1);
			if (half.B000 != null && half.B000.LineIntersects(ln, tc))
				findPoints(ln, half.B000, ref t0, ref t1, ref node0, ref node1);
		}
		/// <summary>
		/// Points already present within mTolerance are skipped. Each new point gets the index after
		/// mMaxIndex, which then moves to it.
		/// </summary>
		internal void addPoints(IEnumerable<Point3d> points)
		{
			foreach (Point3d P in points)
			{
				PointLocation loc = new PointLocation(P);
				TreeNode<int, PointLocation> node = findPoint(loc.Location, mTolerance);
				if (node == null)
					addPoint(++mMaxIndex, loc.Location);
			}
		}
		internal List<Point3d> getLocations()
		{
			return getLocations(mRoot);
		}
		private List<Point3d> getLocations(OcTreeBranch<int, PointLocation> half)
		{
			List<Point3d> ret = new List<Point3d>();
			// Only branches flagged Enlarged have their children visited. Every other branch
			// contributes just its own mObjects.
			if(half.Enlarged)
			{
				if (half.B111 != null)
					ret.AddRange(getLocations(half.B111));
				if (half.B011 != null)
					ret.AddRange(getLocations(half.B011));
				if (half.B110 != null)
					ret.AddRange(getLocations(half.B110));
				if (half.B010 != null)
					ret.AddRange(getLocations(half.B010));
				if (half.B101 != null)
					ret.AddRange(getLocations(half.B101));
				if (half.B001 != null)
					ret.AddRange(getLocations(half.B001));
				if (half.B100 != null)
					ret.AddRange(getLocations(half.B100));
				if (half.B000 != null)
					ret.AddRange(getLocations(half.B000));
			}
			else
				ret.AddRange(half.mObjects.Select(x => x.Node.Location));
			return ret;
		}
		/// <summary>
		/// The matches from the root's box query are turned into bare locations, so their indices
		/// are not returned. An empty tree gives an empty list.
		/// </summary>
		internal List<Point3d> findPoints(BoundingBox bb)
		{
			if (mRoot == null)
				return new List<Point3d>();
			return mRoot.find(bb).ConvertAll(x => x.Node.Location).ToList();
		}
	}
}
