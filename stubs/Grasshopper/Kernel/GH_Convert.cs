// Stands in for Grasshopper.Kernel.GH_Convert: conversion of raw values and goo into numbers, text, points, curves... and back into goo.
using System;
using System.Drawing;
using System.Globalization;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public static partial class GH_Convert
    {
        /// <summary>
        /// Converts data (a raw value or goo) into <typeparamref name="Q"/>: the same type, then the goo's own CastTo,
        /// then numbers, text, booleans and geometry between each other, then into goo (a new Q that casts from the data,
        /// or the goo that wraps the value).
        /// </summary>
        public static bool ToType<Q>(object data, ref Q target)
        {
            if (data == null)
                return false;
            if (data is Q)
            {
                target = (Q)data;
                return true;
            }
            IGH_Goo goo = data as IGH_Goo;
            if (goo != null)
            {
                Q cast;
                if (goo.CastTo(out cast) && cast != null)
                {
                    target = cast;
                    return true;
                }
            }
            object raw = goo != null ? goo.ScriptVariable() : data;
            if (raw == null)
                return false;
            if (raw is Q)
            {
                target = (Q)raw;
                return true;
            }
            object result = null;
            Type q = typeof(Q);
            if (q == typeof(int)) { int v; if (ToInt32(raw, out v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(double)) { double v; if (ToDouble(raw, out v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(bool)) { bool v; if (ToBoolean(raw, out v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(string)) { string v; if (ToString(goo ?? raw, out v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(Point3d)) { Point3d v = Point3d.Unset; if (ToPoint3d(raw, ref v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(Vector3d)) { Vector3d v = Vector3d.Unset; if (ToVector3d(raw, ref v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(Plane)) { Plane v = Plane.Unset; if (ToPlane(raw, ref v, GH_Conversion.Both)) result = v; }
            else if (q == typeof(Brep)) { Brep v = null; if (ToBrep(raw, ref v, GH_Conversion.Both)) result = v; }
            else if (typeof(IGH_Goo).IsAssignableFrom(q))
            {
                if (!q.IsAbstract && !q.IsInterface && q.GetConstructor(Type.EmptyTypes) != null)
                {
                    IGH_Goo made = (IGH_Goo)Activator.CreateInstance(q);
                    if (made.CastFrom(data) || (goo != null && made.CastFrom(raw)))
                        result = made;
                }
                else
                    result = ToGoo(raw);
            }
            if (!(result is Q))
                return false;
            target = (Q)result;
            return true;
        }

        /// <summary>Wraps a value in the goo made for its type; other objects go into a GH_ObjectWrapper.</summary>
        public static IGH_Goo ToGoo(object data)
        {
            if (data == null) return null;
            if (data is IGH_Goo) return (IGH_Goo)data;
            if (data is int || data is short || data is long) return new GH_Integer(Convert.ToInt32(data));
            if (data is double || data is float || data is decimal) return new GH_Number(Convert.ToDouble(data));
            if (data is string) return new GH_String((string)data);
            if (data is bool) return new GH_Boolean((bool)data);
            if (data is Color) return new GH_Colour((Color)data);
            if (data is Point3d) return new GH_Point((Point3d)data);
            if (data is Vector3d) return new GH_Vector((Vector3d)data);
            if (data is Plane) return new GH_Plane((Plane)data);
            if (data is Transform) return new GH_Transform((Transform)data);
            if (data is Curve) return new GH_Curve((Curve)data);
            if (data is Brep) return new GH_Brep((Brep)data);
            if (data is Surface) return new GH_Brep(((Surface)data).ToBrep());
            if (data is Mesh) return new GH_Mesh((Mesh)data);
            return new GH_ObjectWrapper(data);
        }

        private static object Raw(object data)
        {
            IGH_Goo goo = data as IGH_Goo;
            return goo != null ? goo.ScriptVariable() : data;
        }

        /// <summary>Lets the goo cast itself first (project goo knows its own conversions).</summary>
        private static bool FromGoo<Q>(object data, ref Q target)
        {
            IGH_Goo goo = data as IGH_Goo;
            Q cast;
            if (goo == null || !goo.CastTo(out cast) || cast == null)
                return false;
            target = cast;
            return true;
        }

        public static bool ToBoolean(object data, out bool destination, GH_Conversion conversion_level)
        {
            destination = false;
            if (FromGoo(data, ref destination))
                return true;
            object raw = Raw(data);
            if (raw is bool) { destination = (bool)raw; return true; }
            if (conversion_level == GH_Conversion.Primary)
                return false;
            if (raw is int || raw is short || raw is long) { destination = Convert.ToInt64(raw) != 0; return true; }
            if (raw is double || raw is float) { destination = Convert.ToDouble(raw) != 0.0; return true; }
            string s = raw as string;
            if (s == null) return false;
            switch (s.Trim().ToLowerInvariant())
            {
                case "true": case "yes": case "y": case "1": destination = true; return true;
                case "false": case "no": case "n": case "0": destination = false; return true;
            }
            return false;
        }

        public static bool ToInt32(object data, out int destination, GH_Conversion conversion_level)
        {
            destination = 0;
            if (FromGoo(data, ref destination))
                return true;
            object raw = Raw(data);
            if (raw is int || raw is short) { destination = Convert.ToInt32(raw); return true; }
            if (raw is long) { long l = (long)raw; if (l < int.MinValue || l > int.MaxValue) return false; destination = (int)l; return true; }
            if (raw is Enum) { destination = Convert.ToInt32(raw); return true; }
            if (conversion_level == GH_Conversion.Primary)
                return false;
            double d;
            if (raw is double || raw is float) d = Convert.ToDouble(raw);
            else if (raw is bool) d = (bool)raw ? 1 : 0;
            else if (!(raw is string) || !TryParse((string)raw, out d)) return false;
            if (double.IsNaN(d) || d < int.MinValue || d > int.MaxValue) return false;
            destination = (int)Math.Round(d);
            return true;
        }

        public static bool ToDouble(object data, out double destination, GH_Conversion conversion_level)
        {
            destination = 0.0;
            if (FromGoo(data, ref destination))
                return true;
            object raw = Raw(data);
            if (raw is double || raw is float || raw is decimal || raw is int || raw is short || raw is long) { destination = Convert.ToDouble(raw); return true; }
            if (conversion_level == GH_Conversion.Primary)
                return false;
            if (raw is bool) { destination = (bool)raw ? 1.0 : 0.0; return true; }
            string s = raw as string;
            return s != null && TryParse(s, out destination);
        }

        public static bool ToString(object data, out string destination, GH_Conversion conversion_level)
        {
            destination = null;
            object raw = Raw(data);
            if (raw is string) { destination = (string)raw; return true; }
            if (conversion_level == GH_Conversion.Primary || data == null)
                return false;
            if (raw is double) destination = ((double)raw).ToString(CultureInfo.InvariantCulture);
            else
                destination = data.ToString();
            return destination != null;
        }

        public static bool ToPoint3d(object data, ref Point3d point, GH_Conversion type)
        {
            return type == GH_Conversion.Primary ? ToPoint3d_Primary(data, ref point)
                : type == GH_Conversion.Secondary ? ToPoint3d_Secondary(data, ref point)
                : ToPoint3d_Primary(data, ref point) || ToPoint3d_Secondary(data, ref point);
        }

        /// <summary>A point, a point goo, anything whose goo casts to a point, or a point object.</summary>
        public static bool ToPoint3d_Primary(object data, ref Point3d point)
        {
            if (FromGoo(data, ref point))
                return true;
            object raw = Raw(data);
            if (raw is Point3d) { point = (Point3d)raw; return true; }
            Rhino.Geometry.Point pt = raw as Rhino.Geometry.Point;
            if (pt != null) { point = pt.Location; return true; }
            return false;
        }

        /// <summary>A vector or the text "x,y,z" read as a point.</summary>
        public static bool ToPoint3d_Secondary(object data, ref Point3d point)
        {
            object raw = Raw(data);
            if (raw is Vector3d) { Vector3d v = (Vector3d)raw; point = new Point3d(v.X, v.Y, v.Z); return true; }
            double[] xyz;
            if (raw is string && TryParseTriple((string)raw, out xyz)) { point = new Point3d(xyz[0], xyz[1], xyz[2]); return true; }
            return false;
        }

        public static bool ToVector3d(object data, ref Vector3d vector, GH_Conversion conversion_level)
        {
            if (FromGoo(data, ref vector))
                return true;
            object raw = Raw(data);
            if (raw is Vector3d) { vector = (Vector3d)raw; return true; }
            if (conversion_level == GH_Conversion.Primary)
                return false;
            if (raw is Point3d) { Point3d p = (Point3d)raw; vector = new Vector3d(p.X, p.Y, p.Z); return true; }
            double[] xyz;
            if (raw is string && TryParseTriple((string)raw, out xyz)) { vector = new Vector3d(xyz[0], xyz[1], xyz[2]); return true; }
            return false;
        }

        public static bool ToPlane(object data, ref Plane plane, GH_Conversion conversion_level)
        {
            if (FromGoo(data, ref plane))
                return true;
            object raw = Raw(data);
            if (raw is Plane) { plane = (Plane)raw; return true; }
            if (conversion_level == GH_Conversion.Primary)
                return false;
            Point3d origin = Point3d.Unset;
            if (ToPoint3d_Primary(raw, ref origin)) { plane = new Plane(origin, Vector3d.ZAxis); return true; }
            return false;
        }

        /// <summary>
        /// The conversion level is never read here. A raw Line, Arc, Circle or Polyline value
        /// returns false unless it arrives as goo whose CastTo gives a curve, whereas Grasshopper's
        /// ToCurve turns such values into curves.
        /// </summary>
        public static bool ToCurve(object data, ref Curve curve, GH_Conversion conversion_level)
        {
            if (FromGoo(data, ref curve))
                return true;
            Curve c = Raw(data) as Curve;
            if (c == null)
                return false;
            curve = c;
            return true;
        }

        public static bool ToSurface(object data, ref Surface surface, GH_Conversion conversion_level)
        {
            if (FromGoo(data, ref surface))
                return true;
            Surface s = Raw(data) as Surface;
            if (s == null)
                return false;
            surface = s;
            return true;
        }

        public static bool ToBrep(object data, ref Brep brep, GH_Conversion conversion_level)
        {
            if (FromGoo(data, ref brep))
                return true;
            object raw = Raw(data);
            if (raw is Brep) { brep = (Brep)raw; return true; }
            if (conversion_level != GH_Conversion.Primary && raw is Surface) { brep = ((Surface)raw).ToBrep(); return brep != null; }
            return false;
        }

        public static bool ToGHCurve(object data, GH_Conversion conversion_level, ref GH_Curve target)
        {
            Curve curve = null;
            if (!ToCurve(data, ref curve, conversion_level))
                return false;
            target = new GH_Curve(curve);
            return true;
        }

        public static bool ToGHPoint(object data, GH_Conversion conversion_level, ref GH_Point target)
        {
            Point3d point = Point3d.Unset;
            if (!ToPoint3d(data, ref point, conversion_level))
                return false;
            target = new GH_Point(point);
            return true;
        }

        public static Rectangle ToRectangle(RectangleF rectangle) { return Rectangle.Round(rectangle); }

        private static bool TryParse(string s, out double value)
        {
            return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        private static bool TryParseTriple(string s, out double[] xyz)
        {
            xyz = new double[3];
            string[] parts = s.Trim().TrimStart('{', '(').TrimEnd('}', ')').Split(',');
            if (parts.Length != 3)
                return false;
            for (int i = 0; i < 3; i++)
                if (!double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[i]))
                    return false;
            return true;
        }
    }
}
