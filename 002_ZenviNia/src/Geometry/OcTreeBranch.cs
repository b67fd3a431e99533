using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	public class TreeNode<TItem, TLocation>
	{
		internal TItem Item;
		internal TLocation Node;
		public TreeNode(TItem item, TLocation node)
		{
			Item = item;
			Node = node;
		}
	}

	public class PointLocation : NodeGeometry<PointLocation>
	{
		private Point3d mLocation;
		public PointLocation(Point3d location) { mLocation = location; }
		public Point3d Location { get { return mLocation; } }
		public bool Coincident(PointLocation other, double tol)
		{
			return other != null && mLocation.DistanceTo(other.mLocation) <= tol;
		}
		/// <summary>
		/// xyTol is measured in plan and zTol along Z.
		/// </summary>
		public bool Coincident(PointLocation other, double xyTol, double zTol)
		{
			if (other == null)
				return false;
			double dx = mLocation.X - other.mLocation.X, dy = mLocation.Y - other.mLocation.Y;
			return Math.Sqrt(dx * dx + dy * dy) <= xyTol && Math.Abs(mLocation.Z - other.mLocation.Z) <= zTol;
		}
		/// <summary>
		/// The octant follows the child names B[x][z][y] of OcTreeBranch, where 1 is the half
		/// below the mid plane: A is B000 and H is B111.
		/// </summary>
		public OcTreeZone Zone(IOcTreeBranch branch)
		{
			int zone = (mLocation.X < branch.XMid ? 4 : 0) + (mLocation.Z < branch.ZMid ? 2 : 0) + (mLocation.Y < branch.YMid ? 1 : 0);
			return (OcTreeZone)zone;
		}
	}

	/// <summary>
	/// A box of the octree. Until it holds more than the capacity it keeps its nodes in mObjects;
	/// then it is Enlarged and its nodes live in the child octants B000 to B111. The digits of a
	/// child name are x, z and y, and 1 is the half below the mid plane.
	/// </summary>
	public class OcTreeBranch<TItem, TLocation> : IOcTreeBranch where TItem : IComparable where TLocation : NodeGeometry<TLocation>
	{
		internal OcTreeBranch<TItem, TLocation> B000, B001, B010, B011, B100, B101, B110, B111;
		internal List<TreeNode<TItem, TLocation>> mObjects = new List<TreeNode<TItem, TLocation>>();
		internal bool Enlarged = false;

		public double X0 { get; private set; }
		public double X1 { get; private set; }
		public double Y0 { get; private set; }
		public double Y1 { get; private set; }
		public double Z0 { get; private set; }
		public double Z1 { get; private set; }
		public double XMid { get { return (X0 + X1) / 2; } }
		public double YMid { get { return (Y0 + Y1) / 2; } }
		public double ZMid { get { return (Z0 + Z1) / 2; } }

		internal OcTreeBranch(double x0, double x1, double y0, double y1, double z0, double z1)
		{
			Reset(x0, x1, y0, y1, z0, z1);
		}
		internal void Reset(double x0, double x1, double y0, double y1, double z0, double z1)
		{
			X0 = x0; X1 = x1; Y0 = y0; Y1 = y1; Z0 = z0; Z1 = z1;
		}
		internal bool Contains(Point3d P, double tol)
		{
			return P.X >= X0 - tol && P.X <= X1 + tol && P.Y >= Y0 - tol && P.Y <= Y1 + tol && P.Z >= Z0 - tol && P.Z <= Z1 + tol;
		}
		private IEnumerable<OcTreeBranch<TItem, TLocation>> branches()
		{
			foreach (OcTreeBranch<TItem, TLocation> b in new OcTreeBranch<TItem, TLocation>[] { B000, B001, B010, B011, B100, B101, B110, B111 })
			{
				if (b != null)
					yield return b;
			}
		}
		private OcTreeBranch<TItem, TLocation> child(TLocation location)
		{
			switch (location.Zone(this))
			{
				case OcTreeZone.A: return B000 ?? (B000 = octant(false, false, false));
				case OcTreeZone.B: return B001 ?? (B001 = octant(false, false, true));
				case OcTreeZone.C: return B010 ?? (B010 = octant(false, true, false));
				case OcTreeZone.D: return B011 ?? (B011 = octant(false, true, true));
				case OcTreeZone.E: return B100 ?? (B100 = octant(true, false, false));
				case OcTreeZone.F: return B101 ?? (B101 = octant(true, false, true));
				case OcTreeZone.G: return B110 ?? (B110 = octant(true, true, false));
				default: return B111 ?? (B111 = octant(true, true, true));
			}
		}
		private OcTreeBranch<TItem, TLocation> octant(bool lowX, bool lowZ, bool lowY)
		{
			return new OcTreeBranch<TItem, TLocation>(lowX ? X0 : XMid, lowX ? XMid : X1, lowY ? Y0 : YMid, lowY ? YMid : Y1, lowZ ? Z0 : ZMid, lowZ ? ZMid : Z1);
		}
		/// <summary>
		/// A box is not split once its sides are within tol, so coincident nodes stay together.
		/// </summary>
		internal void Insert(TreeNode<TItem, TLocation> node, double tol, int capacity)
		{
			if (Enlarged)
			{
				child(node.Node).Insert(node, tol, capacity);
				return;
			}
			mObjects.Add(node);
			if (mObjects.Count <= capacity || Math.Max(X1 - X0, Math.Max(Y1 - Y0, Z1 - Z0)) <= 2 * tol)
				return;
			Enlarged = true;
			foreach (TreeNode<TItem, TLocation> n in mObjects)
				child(n.Node).Insert(n, tol, capacity);
			mObjects.Clear();
		}
		internal bool Remove(TreeNode<TItem, TLocation> node, double tol)
		{
			if (mObjects.Remove(node))
				return true;
			foreach (OcTreeBranch<TItem, TLocation> b in branches())
			{
				if (b.Contains(node.Node.Location, tol) && b.Remove(node, tol))
					return true;
			}
			return false;
		}
		internal TreeNode<TItem, TLocation> find(TLocation location, double tol)
		{
			TreeNode<TItem, TLocation> best = null;
			double dist = double.MaxValue;
			find(location, tol, (n) => n.Node.Coincident(location, tol), ref best, ref dist);
			return best;
		}
		internal TreeNode<TItem, TLocation> find(TLocation location, double xyTol, double zTol)
		{
			TreeNode<TItem, TLocation> best = null;
			double dist = double.MaxValue;
			find(location, Math.Max(xyTol, zTol), (n) => n.Node.Coincident(location, xyTol, zTol), ref best, ref dist);
			return best;
		}
		private void find(TLocation location, double reach, Func<TreeNode<TItem, TLocation>, bool> match, ref TreeNode<TItem, TLocation> best, ref double dist)
		{
			Point3d P = location.Location;
			foreach (TreeNode<TItem, TLocation> n in mObjects)
			{
				double d = n.Node.Location.DistanceTo(P);
				if (d < dist && match(n))
				{
					best = n;
					dist = d;
				}
			}
			foreach (OcTreeBranch<TItem, TLocation> b in branches())
			{
				if (b.Contains(P, reach))
					b.find(location, reach, match, ref best, ref dist);
			}
		}
		/// <summary>
		/// The nodes whose elevation lies within r of x.
		/// </summary>
		internal List<TreeNode<TItem, TLocation>> find(double x, double r, double tol)
		{
			List<TreeNode<TItem, TLocation>> ret = new List<TreeNode<TItem, TLocation>>();
			if (x + r < Z0 - tol || x - r > Z1 + tol)
				return ret;
			foreach (TreeNode<TItem, TLocation> n in mObjects)
			{
				if (Math.Abs(n.Node.Location.Z - x) <= r + tol)
					ret.Add(n);
			}
			foreach (OcTreeBranch<TItem, TLocation> b in branches())
				ret.AddRange(b.find(x, r, tol));
			return ret;
		}
		internal List<TreeNode<TItem, TLocation>> find(BoundingBox bb)
		{
			List<TreeNode<TItem, TLocation>> ret = new List<TreeNode<TItem, TLocation>>();
			if (bb.Max.X < X0 || bb.Min.X > X1 || bb.Max.Y < Y0 || bb.Min.Y > Y1 || bb.Max.Z < Z0 || bb.Min.Z > Z1)
				return ret;
			foreach (TreeNode<TItem, TLocation> n in mObjects)
			{
				if (bb.Contains(n.Node.Location))
					ret.Add(n);
			}
			foreach (OcTreeBranch<TItem, TLocation> b in branches())
				ret.AddRange(b.find(bb));
			return ret;
		}
		/// <summary>
		/// True when the segment passes within r of the box (the box grown by r on each side).
		/// </summary>
		internal bool LineIntersects(Line ln, double r)
		{
			double t0 = 0, t1 = 1;
			return clip(ln.From.X, ln.To.X, X0 - r, X1 + r, ref t0, ref t1) && clip(ln.From.Y, ln.To.Y, Y0 - r, Y1 + r, ref t0, ref t1) && clip(ln.From.Z, ln.To.Z, Z0 - r, Z1 + r, ref t0, ref t1);
		}
		private static bool clip(double a, double b, double lo, double hi, ref double t0, ref double t1)
		{
			double d = b - a;
			if (Math.Abs(d) < 1e-12)
				return a >= lo && a <= hi;
			double ta = (lo - a) / d, tb = (hi - a) / d;
			if (ta > tb)
			{
				double t = ta;
				ta = tb;
				tb = t;
			}
			t0 = Math.Max(t0, ta);
			t1 = Math.Min(t1, tb);
			return t0 <= t1;
		}
		/// <summary>
		/// Adds the box of every leaf and, in children, the number of nodes it holds. With
		/// quadCapacityFilter, empty leaves are left out.
		/// </summary>
		internal void addChildren(ref List<Box> boxes, ref List<int> children, bool quadCapacityFilter)
		{
			if (Enlarged)
			{
				foreach (OcTreeBranch<TItem, TLocation> b in branches())
					b.addChildren(ref boxes, ref children, quadCapacityFilter);
				return;
			}
			if (quadCapacityFilter && mObjects.Count == 0)
				return;
			boxes.Add(new Box(new BoundingBox(X0, Y0, Z0, X1, Y1, Z1)));
			children.Add(mObjects.Count);
		}
	}
}
