/*
 * Defines two frame cross-section property types: a tee whose web may taper from top to bottom,
 * and a section bounded by an arbitrary polygon perimeter. Each one builds outline points, turns
 * them into section geometry with calcXSectFromCurve, and builds wireframe meshes with
 * GeomXsect.genMesh. Each one also writes its dimensions to the CSi analysis model through
 * cSapModel.PropFrame calls, which count as success only when the API returns 0. IFC export
 * creates profile entities in the given DatabaseIfc and appends their StepId values to the
 * caller's styleIDs list. The perimeter section can also rebuild its polygon from a ';'-separated
 * name string when its geometry is generated.
 */
using CSiAPIv1;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.Structure
{
    namespace Props
    {
        public class StructTapTeeProperties : StructBasePropertiesTypPerim
        {
            /// <summary>
            /// Web thickness at the underside of the flange and at the bottom tip; when they
            /// differ, the web tapers linearly between them.
            /// </summary>
            internal double mWebThickTop, mWebThickBot;
            /// <summary>
            /// Sends depth, width, flange and web thickness multiplied by bo.factor as a tee to the
            /// analysis model; n, k1 and k2 are passed through unchanged.
            /// </summary>
            internal override bool getProperty(cSapModel model, string sname, string filename, int n, string k1, string k2, StructureAnalysisModel.BakeOptions bo, StructureAnalysisModel.BakeFactory bf)
            {
                double scale = bo.factor;
                return model.PropFrame.SetTee(sname, filename, h * scale, b * scale, tf * scale, tw * scale, n, k1, k2) == 0;
            }
            /// <summary>
            /// The tw argument acts as the length factor here: t3, t2 and the section's own h, b,
            /// tf and tw are all multiplied by it, while the tf argument is passed as given.
            /// </summary>
            internal override bool SetConcrete(cSapModel model, string sname, string matProp, string filename, string groupName, int color, double t3, double t2, double tf, double tw)
            {
                int ret = model.PropFrame.SDShape.SetTee(sname, ref matProp, filename, groupName, t3 * tw, t2 * tw, tf, color, h * tw, b * tw, this.tf * tw, this.tw * tw);
                return ret == 0;
            }
            public StructTapTeeProperties(StructTapTeeProperties p) : base(p)
            {
                mWebThickTop = p.mWebThickTop;
                mWebThickBot = p.mWebThickBot;
                // The flange thickness is copied from p.tf into mTF, which is the field the other
                // constructors set with the flange value.
                mTF = p.tf;
            }
            /// <summary>
            /// mTW is set to the mean of the two web thicknesses, so a web tapering from 12 to 8
            /// gets mTW = 10.
            /// </summary>
            public StructTapTeeProperties(string name, double depth, double width, double webThickTop, double webThickBot, double flangeThick) : base(name)
            {
                mh = depth;
                mb = width;
                mWebThickTop = webThickTop;
                mWebThickBot = webThickBot;
                mTW = (webThickTop + webThickBot) / 2;
                mTF = flangeThick;
            }
            /// <summary>
            /// Expects at least 19 entries in catalogue order; index 5 is not read, and a shorter
            /// array throws IndexOutOfRangeException. The web is taken as uniform, so top, bottom
            /// and mTW share dims[3].
            /// </summary>
            public StructTapTeeProperties(string name, double[] dims) : base(name)
            {
                weight = dims[0];
                mh = dims[1];
                mb = dims[2];
                mTW = mWebThickBot = mWebThickTop = dims[3];
                mTF = dims[4];
                A = dims[6];
                Iyy = dims[7];
                Welyy = dims[8];
                Wplyy = dims[9];
                iy = dims[10];
                Avz = dims[11];
                Izz = dims[12];
                Welzz = dims[13];
                Wplzz = dims[14];
                iz = dims[15];
                ss = dims[16];
                It = dims[17];
                Iw = dims[18];
            }

            /// <summary>
            /// Interpolates linearly between this section and sect2 by scale, but only for depth
            /// and width; web and flange thicknesses keep this section's values. For example, mh =
            /// 300, sect2 depth = 500 and scale = 0.5 give a new depth of 400. The cast throws if
            /// sect2 is not a tapered tee.
            /// </summary>
            public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
            {
                StructTapTeeProperties ni = (StructTapTeeProperties)sect2;
                double newD = mh + (ni.mh - mh) * scale;
                double newB = mb + (ni.mb - mb) * scale;
                return new StructTapTeeProperties("", newD, newB, mWebThickTop, mWebThickBot, mTF);
            }
            /// <summary>
            /// Scales only depth and width, keeping thicknesses, unlike scale below, which scales
            /// every dimension.
            /// </summary>
            public override StructBaseProperties extrapSect2d(double scale) { return new StructTapTeeProperties("", mh * scale, mb * scale, mWebThickTop, mWebThickBot, mTF); }
            public override StructBaseProperties scale(double scale) { return new StructTapTeeProperties("", mh * scale, mb * scale, mWebThickTop * scale, mWebThickBot * scale, mTF * scale); }
            protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
            {
                // The outline lies in the x = 0 plane with Y across the flange and Z along the
                // depth, centred at mid-depth. The flange spans Z from mh/2 down to mh/2 - tf, and
                // the web narrows from mWebThickTop there to mWebThickBot at Z = -mh/2. For mh =
                // 400 and tf = 20, the flange underside sits at Z = 180.
                List<Point3d> points = new List<Point3d>();

                points.Add(new Point3d(0, mb / 2, mh / 2));
                points.Add(new Point3d(0, -mb / 2, mh / 2));
                points.Add(new Point3d(0, -mb / 2, mh / 2 - tf));
                points.Add(new Point3d(0, -mWebThickTop / 2, mh / 2 - tf));
                points.Add(new Point3d(0, -mWebThickBot / 2, -mh / 2));
                points.Add(new Point3d(0, mWebThickBot / 2, -mh / 2));
                points.Add(new Point3d(0, mWebThickTop / 2, mh / 2 - tf));
                points.Add(new Point3d(0, mb / 2, mh / 2 - tf));
                // Repeats the first point so the polyline is closed before it becomes a curve.
                points.Add(new Point3d(0, mb / 2, mh / 2));

                List<Curve> cu = new List<Curve>() { new PolylineCurve(points) };
                mGeom = calcXSectFromCurve(cu, null, forceSecCentroid, tol);
            }
            internal override bool wireframeMesh(double tol, ref Mesh extMesh, ref Mesh mesh, ref Mesh inner, ref Mesh simple)
            {
                // The same eight outline points as the geometry outline, without the closing
                // duplicate; the edge pairs below close the loop from point 7 back to 0.
                List<Point3d> pts = new List<Point3d>(8);
                pts.Add(new Point3d(0, mb / 2, mh / 2));
                pts.Add(new Point3d(0, -mb / 2, mh / 2));
                pts.Add(new Point3d(0, -mb / 2, mh / 2 - tf));
                pts.Add(new Point3d(0, -mWebThickTop / 2, mh / 2 - tf));
                pts.Add(new Point3d(0, -mWebThickBot / 2, -mh / 2));
                pts.Add(new Point3d(0, mWebThickBot / 2, -mh / 2));
                pts.Add(new Point3d(0, mWebThickTop / 2, mh / 2 - tf));
                pts.Add(new Point3d(0, mb / 2, mh / 2 - tf));
                List<int> faces = new List<int>(new int[] { 0, 1, 2, 7, 3, 4, 5, 6 });
                List<int> edges = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 0 });
                Mesh m = GeomXsect.genMesh(new StructSectMesh(pts, faces, edges), 1);
                extMesh = m;
                // The second mesh is built from the same points and edges with no face indices;
                // inner and simple are copies of the two meshes rather than shared references.
                Mesh m1 = GeomXsect.genMesh(new StructSectMesh(pts, new List<int>(), edges), 1);
                mesh = m1;
                inner = extMesh.DuplicateMesh();
                simple = mesh.DuplicateMesh();
                return true;
            }
            public override string ToString()
            {
                if (mIsCatalogue) return mName;
                System.Globalization.NumberFormatInfo ni = valleBex.ni;
                // Exact comparison: any difference between the web thicknesses switches to the
                // tapered label and adds Wt-Bot.
                bool symW = mWebThickTop == mWebThickBot;
                return (symW ? "Tap Tee D=" : "Tap Tee D-Tapered=") + mh.ToString(ni) + " B=" + mb.ToString(ni)
                        + " Wt-Top=" + mWebThickTop.ToString(ni) + (symW ? "" : " Wt-Bot=" + mWebThickBot.ToString(ni)) + " T=" + tf.ToString(ni);
            }
            internal override IfcProfileDef GenerateIfc(DatabaseIfc db, string desc, double scale, List<int> styleIDs)
            {
                // Only a web that is uniform within 0.00001 becomes an IfcTShapeProfileDef, using
                // the bottom thickness. A tapered web yields null, and nothing is added to
                // styleIDs.
                double difR = Math.Abs(mWebThickTop - mWebThickBot), tol = 0.00001;
                if (difR < tol)
                {
                    IfcTShapeProfileDef td = new IfcTShapeProfileDef(db, desc, mh * scale, mb * scale, mWebThickBot * scale, mTF * scale);
                    styleIDs.Add(td.StepId);
                    return td;
                }
                return null;
            }
        }

        /// <summary>
        /// Section property item with customizable perimeter
        /// </summary>
        public class StructGeoPerim : StructGeomProperties
        {
            /// <summary>
            /// Corner radius per perimeter vertex, matched by index; missing or non-positive
            /// entries become 0 when sent to the model.
            /// </summary>
            public List<double> mPointRadi = new List<double>();
            Polyline mPerim;
            /// <summary>
            /// The name lists each distinct vertex's X and Y rounded to 3 decimals. For a closed
            /// polyline the final point is skipped because it repeats the first, so a closed square
            /// of 5 points lists 4 pairs. An open input gets a closing point appended to mPerim,
            /// while all its points are named.
            /// </summary>
            public StructGeoPerim(Polyline pl)
            {
                mPerim = new Polyline(pl);
                mName = "SD Section - Geometric: PERIM=";
                Point3d pt = pl[0];
                mName += "(" + Math.Round(pt.X, 3).ToString(valleBex.ni) + "," + Math.Round(pt.Y, 3).ToString(valleBex.ni) + ")";
                int n = pl.Count;

                if (pl.IsClosed) n = pl.Count - 1;
                else mPerim.Add(mPerim[0]);
                for (int i = 1; i < n; i++)
                {
                    pt = pl[i];
                    mName += ",(" + Math.Round(pt.X, 3).ToString(valleBex.ni) + "," + Math.Round(pt.Y, 3).ToString(valleBex.ni) + ")";
                }
            }
            /// <summary>
            /// Drops the closing duplicate vertex, then chooses plane coordinates. If the perimeter
            /// has no X extent (within 1e-05), it lies in the Y-Z plane, and Y and Z become the
            /// API's x and y; otherwise X and Y are used. Every coordinate and radius is multiplied
            /// by the tw argument.
            /// </summary>
            internal override bool SetConcrete(cSapModel model, string sname, string matProp, string filename, string groupName, int color, double t3, double t2, double tf, double tw)
            {
                int n = mPerim.Count;
                if (mPerim.IsClosed) n--;
                List<double> x = new List<double>(), y = new List<double>();
                BoundingBox bb = mPerim.BoundingBox;
                if (Math.Abs(bb.Max.X - bb.Min.X) < 1e-05)
                    for (int i = 0; i < n; i++)
                    {
                        x.Add(mPerim[i].Y * tw);
                        y.Add(mPerim[i].Z * tw);
                    }
                else
                    for (int i = 0; i < n; i++)
                    {
                        x.Add(mPerim[i].X * tw);
                        y.Add(mPerim[i].Y * tw);
                    }
                double[] xVal = x.ToArray(), yVal = y.ToArray(), radi = new double[xVal.Length];
                // With 4 vertices and mPointRadi holding 2 values, vertices 2 and 3 get radius 0.
                for (int i = 0; i < xVal.Length; i++)
                    if (mPointRadi.Count > i)
                    {
                        if (mPointRadi[i] > 0) radi[i] = mPointRadi[i] * tw;
                        else radi[i] = 0;
                    }
                    else radi[i] = 0;
                int ret = model.PropFrame.SDShape.SetPolygon(sname, ref matProp, filename, "", xVal.Length, ref xVal, ref yVal, ref radi, color, false, "");
                return ret == 0;
            }
            /// <summary>
            /// The setter stores the given polyline as is, without copying it or closing it.
            /// </summary>
            public Polyline Perimeter { get { return mPerim; } set { mPerim = value; } }
            internal StructGeoPerim(StructGeoPerim sect) : base(sect)
            {
                mPerim = new Polyline(sect.mPerim);
            }
            internal StructGeoPerim(Polyline child, double inc)
            {
                mPerim = new Polyline(child);
            }
            /// <summary>
            /// Only the first polyline is used and it is closed if open; with an empty list mPerim
            /// stays null.
            /// </summary>
            internal StructGeoPerim(List<Polyline> children, double inc, double spacing)
            {
                if (children.Count > 0)
                {
                    mPerim = new Polyline(children[0]);
                    if (!mPerim.IsClosed)
                        mPerim.Add(mPerim[0]);
                }
            }
            internal StructGeoPerim(string filename, double scale) : base(filename, scale)
            {
            }

            protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
            {
                // Geometry is computed once and cached; later calls return early while mGeom is
                // set.
                if (mGeom != null) return;
                // An empty name, or a name with no ';' on a section that has its perimeter (the
                // label the polyline constructor writes), means the shape comes straight from
                // mPerim. A name containing ';' is treated as an encoded point list and parsed
                // instead. Any other name leaves mGeom unchanged.
                if (string.IsNullOrEmpty(mName) || (mPerim != null && !mName.Contains(";")))
                {
                    List<Curve> crvs = new List<Curve>();
                    crvs.Add(new PolylineCurve(mPerim));
                    mGeom = calcXSectFromCurve(crvs, null, forceSecCentroid, tol);
                }
                else if (mName.Split(new Char[] { ';' }).Length > 1)
                    ParseGenerateISectionString(tol);
            }
            internal override bool wireframeMesh(double tol, ref Mesh extMesh, ref Mesh mesh, ref Mesh inner, ref Mesh simple)
            {
                // Builds a closed edge loop over every stored vertex: edges i to i+1, then last
                // back to 0. Returns false with the meshes untouched when there is no perimeter.
                List<int> faces = new List<int>(), edges = new List<int>();
                List<Point3d> pts = new List<Point3d>();
                Polyline pl = mPerim;
                if (pl == null) return false;
                int last = mPerim.Count - 1;
                for (int i = 0; i < last; i++)
                {
                    pts.Add(mPerim[i]);
                    edges.Add(i);
                    edges.Add(i + 1);
                }
                pts.Add(mPerim[last]);
                edges.Add(last);
                edges.Add(0);
                extMesh = GeomXsect.genMesh(new StructSectMesh(pts, faces, edges), 1);
                mesh = GeomXsect.genMesh(new StructSectMesh(pts, new List<int>(), edges), 1);
                simple = mesh.DuplicateMesh();
                inner = extMesh.DuplicateMesh();
                return true;
            }
            private void ParseGenerateISectionString(double tol)
            {
                // Expects entries from index 2 shaped like label=a=b; each becomes the point (0,
                // -a, b), parsed with valleBex.niDOT. For example, P=10=20 gives (0, -10, 20).
                string[] vals = mName.Split(new Char[] { ';' });
                List<Point3d> pts = new List<Point3d>();
                double mScale = 1.0;
                string[] sq = vals[2].Split(new Char[] { '=' });
                pts.Add(new Point3d(0, -double.Parse(sq[1], valleBex.niDOT)
                    * mScale, double.Parse(sq[2], valleBex.niDOT) * mScale));
                // Reading stops at the first empty entry or at one whose label starts with S or s.
                for (int i = 3; i <= vals.GetUpperBound(0); i++)
                {
                    if (string.IsNullOrEmpty(vals[i]))
                        break;
                    sq = vals[i].Split(new Char[] { '=' });
                    if (String.Compare(sq[0].Substring(0, 1), "S", true) == 0)
                        break;
                    pts.Add(new Point3d(0, -double.Parse(sq[1], valleBex.niDOT)
                        * mScale, double.Parse(sq[2], valleBex.niDOT) * mScale));
                }
                // Closes the polygon when its ends are farther apart than tol.
                if (pts[0].DistanceTo(pts[pts.Count - 1]) > tol)
                    pts.Add(pts[0]);
                mPerim = new Polyline(pts);
                List<Curve> crvs = new List<Curve>();
                crvs.Add(new PolylineCurve(mPerim));
                // Uses a fixed tolerance of 0.005 and does not force the centroid, whatever the
                // caller passed to the worker.
                mGeom = calcXSectFromCurve(crvs, null, false, 0.005);
            }
            internal override IfcProfileDef GenerateIfc(DatabaseIfc db, string desc, double scale, List<int> styleIDs)
            {
                // Reads a different encoding from the parser above: at least 4 ';' entries, each
                // from index 2 made of two leading characters, an x,y pair and one trailing
                // character. For example, P(3,4) gives x = 3 and y = 4. Values are parsed with
                // double.TryParse in the current culture.
                string[] vals = mName.Split(new Char[] { ';' });
                if (vals.Length < 4)
                    return null;
                try
                {
                    List<Polyline> lst = new List<Polyline>();
                    Polyline pl = new Polyline();
                    string p = vals[2];
                    double x = 0, y = 0;
                    string[] val = p.Substring(2, p.Length - 3).Split(new Char[] { ',' });
                    if (!double.TryParse(val[0].Trim(), out x) || !double.TryParse(val[1].Trim(), out y))
                        return null;
                    pl.Add(new Point3d(x, y, 0));
                    for (int i = 3; i < vals.Length; i++)
                    {
                        p = vals[i];
                        // An entry starting with M closes the current loop and starts a new one
                        // that begins with that entry's point; the first loop is the outer
                        // boundary and the later loops are voids.
                        if (p[0] == 'M')
                        {
                            lst.Add(pl);
                            pl = new Polyline();
                        }
                        val = p.Substring(2, p.Length - 3).Split(new Char[] { ',' });
                        if (!double.TryParse(val[0].Trim(), out x) || !double.TryParse(val[1].Trim(), out y))
                            return null;
                        pl.Add(new Point3d(x, y, 0));
                    }
                    lst.Add(pl);
                    pl = lst[0];
                    BoundingBox bb = pl.BoundingBox;
                    // Every loop is shifted by the same vector, so the outer loop's bounding-box
                    // centre lands on the origin and the voids keep their positions relative to
                    // it.
                    Transform move = Rhino.Geometry.Transform.Translation(-bb.Center.X, -bb.Center.Y, 0);
                    List<IfcPolyline> polylines = new List<IfcPolyline>();
                    foreach (Polyline poly in lst)
                    {
                        poly.Transform(move);
                        // Appends the first point to each loop, closing it for the IFC polyline.
                        poly.Add(poly[0]);
                        polylines.Add(new IfcPolyline(db, poly));
                    }
                    IfcProfileDef ip = null;

                    // Each loop's StepId is added first, then the profile's StepId, so styleIDs
                    // gains one more entry than there are loops.
                    styleIDs.AddRange(polylines.Select(line => line.StepId));
                    if (polylines.Count == 1)
                        ip = new IfcArbitraryClosedProfileDef(desc, polylines[0]);
                    else ip = new IfcArbitraryProfileDefWithVoids(desc, polylines[0], polylines.Skip(1));
                    styleIDs.Add(ip.StepId);
                    return ip;
                }
                catch (Exception) { }
                // Any exception while parsing or building the entities ends in null, the same
                // result as a malformed entry.
                return null;
            }
        }
    }
}
