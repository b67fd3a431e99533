using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	internal static class BasicOpenNurbs
	{
		/// <summary>
		/// The angle between the two vectors, from 0 to pi.
		/// </summary>
		internal static double calcAngleBetweenVectors(Vector3d a, Vector3d b)
		{
			double la = a.Length, lb = b.Length;
			if (la <= 0 || lb <= 0)
				return 0;
			double c = (a * b) / (la * lb);
			return Math.Acos(Math.Max(-1.0, Math.Min(1.0, c)));
		}
		/// <summary>
		/// The angle turning a to b about normal, counterclockwise seen from the normal's tip, from
		/// 0 up to 2 pi. Both vectors are first projected onto the plane of the normal.
		/// </summary>
		internal static double calcAngleBetweenVectors(Vector3d normal, Vector3d a, Vector3d b)
		{
			Vector3d n = normal;
			if (!n.Unitize())
				return calcAngleBetweenVectors(a, b);
			Vector3d pa = a - (a * n) * n, pb = b - (b * n) * n;
			if (!pa.Unitize() || !pb.Unitize())
				return 0;
			double ang = Math.Atan2(Vector3d.CrossProduct(pa, pb) * n, pa * pb);
			return ang < 0 ? ang + 2 * Math.PI : ang;
		}
		/// <summary>
		/// The signed angle turning a to b in plan (X and Y only), from -pi to pi.
		/// </summary>
		internal static double calcAngleBetweenXYVectors(Vector3d a, Vector3d b)
		{
			return Math.Atan2(a.X * b.Y - a.Y * b.X, a.X * b.X + a.Y * b.Y);
		}
		internal static Point3d calcMidPoint(Point3d a, Point3d b)
		{
			return new Point3d((a.X + b.X) / 2, (a.Y + b.Y) / 2, (a.Z + b.Z) / 2);
		}
		/// <summary>
		/// Reads "x,y,z" (commas, spaces or semicolons between), invariant culture. Anything else
		/// gives Vector3d.Unset.
		/// </summary>
		internal static Vector3d VecFromString(string str)
		{
			if (string.IsNullOrEmpty(str))
				return Vector3d.Unset;
			string[] fields = str.Split(new char[] { ',', ' ', ';', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
			double x, y, z;
			if (fields.Length != 3 || !double.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !double.TryParse(fields[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y) || !double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
				return Vector3d.Unset;
			return new Vector3d(x, y, z);
		}
		/// <summary>
		/// The plane of the perimeter with its X axis along world X, or along world Y when the
		/// plane is normal to world X, so the axes follow the world rather than the first edge.
		/// The normal follows the perimeter's winding.
		/// </summary>
		internal static Plane buildPlanePerimeterXAxisWorld(Polyline perimeter, double tol)
		{
			if (perimeter == null || perimeter.Count < 3)
				return Plane.Unset;
			Vector3d normal = Vector3d.Zero;
			Point3d c = perimeter[0];
			for (int i = 1; i < perimeter.Count - 1; i++)
				normal += Vector3d.CrossProduct(perimeter[i] - c, perimeter[i + 1] - c);
			if (!normal.Unitize())
				return Plane.Unset;
			Vector3d x = Vector3d.XAxis - (Vector3d.XAxis * normal) * normal;
			if (x.Length <= tol)
				x = Vector3d.YAxis - (Vector3d.YAxis * normal) * normal;
			x.Unitize();
			return new Plane(c, x, Vector3d.CrossProduct(normal, x));
		}
		/// <summary>
		/// Width (X) and depth (Y) of a closed four-sided curve whose sides run along world Y and
		/// Z, the section plane; Point2d.Unset for any other curve.
		/// </summary>
		internal static Point2d calcRectangleSize(Curve c, double tol)
		{
			Polyline pl;
			if (c == null || !c.TryGetPolyline(out pl) || !pl.IsClosedWithinTolerance(tol))
				return Point2d.Unset;
			List<Point3d> corners = new List<Point3d>();
			for (int i = 0; i < pl.Count - 1; i++)
			{
				Point3d prev = pl[i == 0 ? pl.Count - 2 : i - 1], next = pl[i + 1];
				if (new Line(prev, next).DistanceTo(pl[i], false) > tol)
					corners.Add(pl[i]);
			}
			if (corners.Count != 4)
				return Point2d.Unset;
			double y0 = double.MaxValue, y1 = double.MinValue, z0 = double.MaxValue, z1 = double.MinValue;
			for (int i = 0; i < 4; i++)
			{
				Point3d p = corners[i], q = corners[(i + 1) % 4];
				if (Math.Abs(p.X - q.X) > tol || (Math.Abs(p.Y - q.Y) > tol && Math.Abs(p.Z - q.Z) > tol))
					return Point2d.Unset;
				y0 = Math.Min(y0, p.Y); y1 = Math.Max(y1, p.Y);
				z0 = Math.Min(z0, p.Z); z1 = Math.Max(z1, p.Z);
			}
			return new Point2d(y1 - y0, z1 - z0);
		}
		internal static List<Curve> GetNakedEdgeCurves(Brep brep)
		{
			if (brep == null)
				return null;
			List<Curve> naked = new List<Curve>();
			for (int i = 0; i < brep.Edges.Count; i++)
			{
				BrepEdge edge = brep.Edges[i];
				if (edge.TrimCount == 1)
					naked.Add(edge.DuplicateCurve());
			}
			return naked;
		}
		/// <summary>
		/// Moves the plane by the rigid part of xform. When xform keeps the axes unit length and
		/// square within angTol it is taken up whole and remainder is Unset; otherwise the plane is
		/// returned unchanged and remainder is xform.
		/// </summary>
		internal static Plane AdjustCartesianData(Plane plane, Transform xform, double angTol, out Transform remainder)
		{
			remainder = xform;
			if (!plane.IsValid || !xform.IsValid)
				return plane;
			Point3d o = plane.Origin, px = plane.Origin + plane.XAxis, py = plane.Origin + plane.YAxis, pz = plane.Origin + plane.ZAxis;
			o.Transform(xform);
			px.Transform(xform);
			py.Transform(xform);
			pz.Transform(xform);
			Vector3d x = px - o, y = py - o, z = pz - o;
			double lenTol = Math.Max(1e-9, Math.Sin(angTol));
			if (Math.Abs(x.Length - 1) > lenTol || Math.Abs(y.Length - 1) > lenTol || Math.Abs(calcAngleBetweenVectors(x, y) - Math.PI / 2) > angTol)
				return plane;
			// A mirror keeps the axes square but turns the plane over, which a plane cannot hold.
			if (Vector3d.CrossProduct(x, y) * z < 0)
				return plane;
			remainder = Transform.Unset;
			return new Plane(o, x, y);
		}
	}
}
