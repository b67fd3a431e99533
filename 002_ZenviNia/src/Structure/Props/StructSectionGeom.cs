/*
 * Builds structural cross-sections from coded section names or from polylines. Parse reads the
 * fifth character of a name to choose an L-type, a FRAME or a perimeter subclass. The L-type
 * subclass writes its name from polyline coordinates and thicknesses. When the section geometry is
 * requested, it splits that name into strip rectangles, unions them into one Brep and traces the
 * outline into mGeom. The frame subclass reads rectangles from a FRAME name into frameRects and
 * exports them to IFC as a composite profile of rectangle profiles.
 */
using CSiAPIv1;
using Rhino.Collections;
using Rhino.Geometry;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.Props
{
    public abstract class StructGeomProperties : StructBaseProperties
    {
        public double mScaleFactor = 1;
        protected StructGeomProperties() { }
        protected StructGeomProperties(StructGeomProperties p) : base(p) { mScaleFactor = p.mScaleFactor; }
        protected StructGeomProperties(string denom, double ScaleFactor)
        {
            mName = denom;
            mScaleFactor = ScaleFactor;
        }
        /// <summary>
        /// denom must have at least five characters, since index 4 is read without a length check.
        /// Any character other than 'L' or 'F' falls through to StructGeoPerim.
        /// </summary>
        internal static StructGeomProperties Parse(string denom, double scaleFactor)
        {
            char type = denom[4];
            switch (type)
            {
                case 'L':
                    return new StructGeomLProperties(denom, scaleFactor);
                case 'F':
                    return new StructGeomFrameProperties(denom, scaleFactor);
                default:
                    return new StructGeoPerim(denom, scaleFactor);
            }
        }
        public override StructBaseProperties scale(double scale)
        {
            return null ;
        }
    }

    internal class StructGeomLProperties : StructGeomProperties
    {
        internal StructGeomLProperties() { }
        internal StructGeomLProperties(StructGeomLProperties p) : base(p) { }
        internal StructGeomLProperties(string name, double scaleFactor) : base(name, scaleFactor) { }
        /// <summary>
        /// Builds the name from the thickness, then the Y and Z of the first vertex, then the Y and
        /// Z of each later vertex. A vertex is left out when it lies 0.0005 or less from the vertex
        /// before it in the polyline, whether or not that vertex was itself written.
        /// </summary>
        internal StructGeomLProperties(Polyline polyline, double thickness)
        {
            mName = "" + thickness.ToString(valleBex.ni) + "" + polyline[0].Y.ToString(valleBex.ni) + "" + polyline[0].Z.ToString(valleBex.ni);
            for (int i = 1; i < polyline.Count; i++)
            {
                if (polyline[i].DistanceTo(polyline[i - 1]) > 0.0005)
                    mName = mName + "" + polyline[i].Y.ToString(valleBex.ni) + "" + polyline[i].Z.ToString(valleBex.ni);
            }
            mName += "";
        }
        /// <summary>
        /// If thicknesses is null or empty, 0.01 is used. A thickness is written again before a
        /// polyline only when it differs by more than 0.0001 from the last one written. Each
        /// polyline's vertices are filtered as in the single-polyline constructor.
        /// </summary>
        internal StructGeomLProperties(List<Polyline> polylines, List<double> thicknesses)
        {
            double thickness = (thicknesses != null && thicknesses.Count >= 1) ? thicknesses[0] : 0.01;
            mName = "" + thickness.ToString(valleBex.ni) + "";
            for (int i = 0; i < polylines.Count; i++)
            {
                if (thicknesses != null && thicknesses.Count > i)
                {
                    double t = thicknesses[i];
                    if (Math.Abs(t - thickness) > 0.0001)
                    {
                        mName = mName + "" + t.ToString(valleBex.ni) + "";
                        thickness = t;
                    }
                }
                Polyline pl = polylines[i];
                mName = mName + "" + pl[0].Y.ToString(valleBex.ni) + "" + pl[0].Z.ToString(valleBex.ni);
                for (int j = 1; j < pl.Count; j++)
                {
                    if (pl[j].DistanceTo(pl[j - 1]) > 0.0005)
                        mName = mName + "" + pl[j].Y.ToString(valleBex.ni) + "" + pl[j].Z.ToString(valleBex.ni);
                }
                mName += "";
            }
        }
        /// <summary>
        /// Runs only when a name exists, mGeom is not yet built, and the name contains at least one
        /// 'L'. Otherwise mGeom stays as it was.
        /// </summary>
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            if (!string.IsNullOrEmpty(this.mName) && mGeom == null)
            {
                if (this.mName.Split('L').Length > 1)
                {
                    parseName(forceSecCentroid, tol);
                }
            }
        }
        /// <summary>
        /// Fields are separated by 'L' and values by commas. Field 2 gives the starting width and
        /// field 3 the starting point, with X negated. From field 4 on, OffsetX moves the current
        /// point, WebThickness replaces the width, and FlangeDimensions adds a strip from the
        /// current point to a new point. Strips chain end to start. Every value is multiplied by
        /// mScaleFactor times SolviFen.mScaleToCAD.
        /// </summary>
        private void parseName(bool forceSecCentroid, double tol)
        {
            string[] geoms = this.mName.Split('L');
            double subScale = mScaleFactor * SolviFen.SolviFen.mScaleToCAD;
            string[] vars = geoms[2].Split(',');
            double width = double.Parse(vars[1], valleBex.niDOT) * subScale;
            vars = geoms[3].Split(',');
            Point2d loc = new Point2d(-double.Parse(vars[1], valleBex.niDOT) * subScale, double.Parse(vars[2], valleBex.niDOT) * subScale);
            List<StructGeomLRect> rects = new List<StructGeomLRect>();
            for (int i = 4; i <= geoms.GetUpperBound(0); i++)
            {
                vars = geoms[i].Split(',');
                if (string.Compare(vars[0], "OffsetX", true) == 0)
                    loc = new Point2d(-double.Parse(vars[1], valleBex.niDOT) * subScale, double.Parse(vars[2], valleBex.niDOT) * subScale);
                else if (string.Compare(vars[0], "WebThickness", true) == 0)
                    width = double.Parse(vars[1], valleBex.niDOT) * subScale;
                else if (string.Compare(vars[0], "FlangeDimensions", true) == 0)
                {
                    Point2d loc2 = new Point2d(-double.Parse(vars[1], valleBex.niDOT) * subScale, double.Parse(vars[2], valleBex.niDOT) * subScale);
                    rects.Add(new StructGeomLRect(loc, loc2, width));
                    loc = loc2;
                }
            }
            calcLSection(rects, forceSecCentroid, tol) ;
        }
        /// <summary>
        /// Each strip becomes a planar rectangle at x = 0. Its length runs from P1 to P2 and its
        /// Depth is centred across that line. If a rectangle cannot be made it is skipped. The
        /// pieces are unioned; if the union fails, the method returns and mGeom is left unchanged.
        /// </summary>
        internal void calcLSection(List<StructGeomLRect> rects, bool forceSecCentroid, double tol)
        {
            Transform tr = new Transform();
            List<Brep> subBreps = new List<Brep>();
            foreach (StructGeomLRect rect in rects)
            {
                Vector3d v = new Vector3d(0, rect.P2.X - rect.P1.X, rect.P2.Y - rect.P1.Y);
                double length = rect.P1.DistanceTo(rect.P2);
                // Maps the rectangle, drawn along world Y from the origin, into a plane at P1
                // whose X axis follows P1→P2.
                tr = Rhino.Geometry.Transform.ChangeBasis(new Plane(new Point3d(0, rect.P1.X, rect.P1.Y), v, Vector3d.CrossProduct(v, Vector3d.XAxis)), Plane.WorldYZ);
                List<Point3d> pts = new List<Point3d>() { new Point3d(0, 0, -rect.Depth / 2), new Point3d(0, 0, rect.Depth / 2), new Point3d(0, length, rect.Depth / 2), new Point3d(0, length, -rect.Depth / 2), new Point3d(0, 0, -rect.Depth / 2) };
                Brep[] bs = Brep.CreatePlanarBreps(new CurveList(new Curve[] { new PolylineCurve(pts) }), tol);
                if (bs == null)
                    continue;
                bs[0].Transform(tr);
                subBreps.Add(bs[0]) ;
            }
            new GeomXsect(this.mName);
            List<Curve> toJoin = new List<Curve>();
            Brep[] bs1 = Brep.CreateBooleanUnion(subBreps, tol);
            if (bs1 == null)
                return ;
            Brep joinedBrep = bs1[0];

            foreach (BrepEdge e in joinedBrep.Edges)
            {
                // Only edges with a single trim lie on the boundary of the unioned face, so these
                // make up the outline. The first joined curve is taken as the section curve.
                if (e.TrimCount != 1)
                    continue;
                Curve edgeCurve = e.DuplicateCurve();
                toJoin.Add(edgeCurve);
            }
            Curve[] ret = Curve.JoinCurves(toJoin, tol);

            mGeom = calcXSectFromCurve(new List<Curve>() { ret[0] }, null, forceSecCentroid, tol);
        }
    }

    internal class StructGeomFrameProperties : StructGeomProperties
    {
        internal List<StructGeomPolyRect> frameRects = new List<StructGeomPolyRect>();
        internal StructGeomFrameProperties() { }
        internal StructGeomFrameProperties(StructGeomFrameProperties p) : base(p) { frameRects.AddRange(p.frameRects); }

        /// <summary>
        /// Names shorter than six characters, or not starting with FRAME, leave frameRects empty.
        /// An optional "(unit)" right after FRAME sets MM to the reciprocal of that unit's length
        /// factor.
        /// </summary>
        internal StructGeomFrameProperties(string name, double scaleFactor) : base(name, scaleFactor)
        {
            if (name.Length < 6)
                return;
            string verb = "FRAME";
            if (name.StartsWith(verb))
            {
                double MM = 1;
                if (name[5] == '(')
                {
                    int end = name.IndexOf(')');
                    Units.Length unit = Units.getLength(name.Substring(6, end - 6), 1);
                    MM = 1/Units.getLengthUnitFactor(unit);
                }
                // Each part after a '|' loses ";ENDDEF" and its first and last characters, then
                // gives x0, y0, x1, y1 and depth. For example, "(0,0,100,0,10)" gives a strip from
                // (0,0) to (100,0) with depth 10, each value times MM.
                foreach (string s in name.Split('|').Skip(1))
                {
                    string trimmed = s.Replace(";ENDDEF", "");
                    string[] values = trimmed.Substring(1, trimmed.Length - 2).Split(new char[] { ',' });
                    double x0 = parseStringDouble(values[0]), y0 = parseStringDouble(values[1]), x1 = parseStringDouble(values[2]), y1 = parseStringDouble(values[3]), z0 = parseStringDouble(values[4]);
                    frameRects.Add(new StructGeomPolyRect(new Point2d(x0 * MM, y0 * MM), new Point2d(x1 * MM, y1 * MM), z0 * MM));
                }
            }
        }
        /// <summary>
        /// Unparseable text yields 0 rather than an exception.
        /// </summary>
        private double parseStringDouble(string s)
        {
            double d;
            if (s.Contains(','))
            {
                if (double.TryParse(s, System.Globalization.NumberStyles.Any, valleBex.niCOMMA, out d))
                    return d;
                return 0;
            }
            if (double.TryParse(s, System.Globalization.NumberStyles.Any, valleBex.niDOT, out d))
                return d;
            return 0;
        }
        /// <summary>
        /// Rectangles whose profile comes back null are dropped. If none remain, the base class
        /// export is used instead.
        /// </summary>
        internal override IfcProfileDef GenerateIfc(DatabaseIfc db, string name, double scale, List<int> entities)
        {
            List<IfcProfileDef> ipds = new List<IfcProfileDef>();
            foreach (StructGeomPolyRect spr in frameRects)
            {
                IfcProfileDef ipd = spr.createProfile(db, scale, entities);
                if (ipd != null)
                    ipds.Add(ipd);
            }
            if (ipds.Count > 0)
            {
                IfcCompositeProfileDef result = new IfcCompositeProfileDef(name, ipds);
                entities.Add(result.StepId);
                doSecProps(result, scale, entities);
                return result;
            }
            return base.GenerateIfc(db, name, scale, entities);
        }
    }
}
