/*
 * Models an alignment's 3D path as a horizontal base curve plus a list of vertical segments drawn
 * in a (distance along, elevation) plane, where X is the distance along and Y is the elevation.
 * The class reads and writes that pairing as JSON, STEP and XML, and the STEP layout changes with
 * the release. Geometry comes from the nested Align cursor, which walks the horizontal and
 * vertical curves in step. Each time either one ends, Align cuts a tangent polyline, and those
 * pieces are joined into one curve or trimmed to a station range. positionAt and GetBoundingBox
 * combine the two views directly instead of building the full 3D curve.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using ZenviNia.Geometry;
using Rhino.Runtime;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcGradientCurve : IfcCompositeCurve
    {
        /// <summary>
        /// Horizontal geometry that the vertical profile is draped over; most geometry methods here
        /// need it to be an IfcCompositeCurve.
        /// </summary>
        private IfcBoundedCurve mBaseCurve;
        public IfcBoundedCurve BaseCurve { get { return mBaseCurve; } set { mBaseCurve = value; } }

        /// <summary>
        /// Optional end placement; JSON, STEP and XML output skip it or write it as null when
        /// unset.
        /// </summary>
        private IfcPlacement mEndPoint = null;
        public IfcPlacement EndPoint { get { return mEndPoint; } set { mEndPoint = value; } }

        public IfcGradientCurve() : base() { }
        /// <summary>
        /// Copy constructor used by the factory: after the base curve and end point are copied, the
        /// hosting linear element is duplicated with DuplicateHost. If there is no such host, the
        /// hosting positioning element is duplicated instead, so the copy keeps its owning element
        /// in the target database.
        /// </summary>
        internal IfcGradientCurve(DatabaseIfc db, IfcGradientCurve p, DuplicateOptions options) : base(db, p, options)
        {
            mBaseCurve = db.Factory.Duplicate(p.mBaseCurve) as IfcBoundedCurve;
            mEndPoint = db.Factory.Duplicate(p.mEndPoint) as IfcPlacement;

            IfcLinearElement l = p.FindHost<IfcLinearElement>();
            if (l != null)
                db.Factory.Duplicate(l, new DuplicateOptions(options) { DuplicateHost = true });
            else
            {
                IfcPositioningElement pos = p.FindHost<IfcPositioningElement>();
                if (pos != null)
                    db.Factory.Duplicate(pos, new DuplicateOptions(options) { DuplicateHost = true });
            }
        }

        public IfcGradientCurve(IfcBoundedCurve baseCurve, IEnumerable<IfcCurveSegment> segments)
            : base(segments)
        {
            BaseCurve = baseCurve;
        }
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj["BaseCurve"] = BaseCurve.getJson(this, options);
            if (EndPoint != null)
                obj["EndPoint"] = EndPoint.getJson(this, options);
        }
        internal override void parseJObject(JObject obj)
        {
            base.parseJObject(obj);
            JObject obase = obj["BaseCurve"] as JObject;
            if (obase != null)
                BaseCurve = Database.ParseJsonObject<IfcBoundedCurve>(obase);
            JObject oend = obj["EndPoint"] as JObject;
            if (oend != null)
                EndPoint = Database.ParseJsonObject<IfcPlacement>(oend);
        }
        /// <summary>
        /// Releases before IFC4X3_RC3 skip the inherited composite-curve attributes. Only
        /// IFC4X3_RC2 writes the segment list, as its own attribute after BaseCurve. A null end
        /// point is written as $.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            return (release < ReleaseVersion.IFC4X3_RC3 ? "" : base.BuildStringSTEP(release)) + ",#"
            + mBaseCurve.StepId.ToString() + (release == ReleaseVersion.IFC4X3_RC2 ? ",(#" + string.Join(",#", Segments.ConvertAll(x => x.StepId.ToString())) + ")" : "")
            + (mEndPoint == null ? ",$" : ",#" + mEndPoint.StepId.ToString());
        }
        /// <summary>
        /// Mirrors the STEP layout by release: IFC4X3_RC2 reads Segments from the list after
        /// BaseCurve, and every other release reads them through the base parse. An EndPoint link
        /// that is not in the dictionary, such as $, leaves EndPoint null.
        /// </summary>
        internal override void parse(string value, ref int pos, ReleaseVersion release, int index, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            if (release != ReleaseVersion.IFC4X3_RC2)
                base.parse(value, ref pos, release, index, dictionary);

            BaseCurve = dictionary[ParserSTEP.StripLink(value, ref pos, index)] as IfcBoundedCurve;
            if (release == ReleaseVersion.IFC4X3_RC2)
                Segments.AddRange(ParserSTEP.StripListLink(value, ref pos, index).ConvertAll(x => dictionary[x] as IfcCurveSegment));
            EndPoint = dictionary.TryGetValue(ParserSTEP.StripLink(value, ref pos, index), out BaseClassIfc endObj) ? endObj as IfcPlacement : null;
        }
        internal override void SetXML(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> props)
        {
            base.SetXML(element, host, props);
            element.AppendChild(BaseCurve.GetXML(element.OwnerDocument, "BaseCurve", this, props));
            if (EndPoint != null)
                element.AppendChild(EndPoint.GetXML(element.OwnerDocument, "EndPoint", this, props));
        }

        /// <summary>
        /// Child element names are matched without regard to case, and unrecognised children are
        /// ignored.
        /// </summary>
        internal override void ParseXml(XmlElement element)
        {
            base.ParseXml(element);
            foreach (XmlNode node in element.ChildNodes)
            {
                string name = node.Name;
                if (string.Compare(name, "BaseCurve", true) == 0)
                    BaseCurve = Database.ParseXml<IfcBoundedCurve>(node as XmlElement);
                else if (string.Compare(name, "EndPoint", true) == 0)
                    EndPoint = Database.ParseXml<IfcPlacement>(node as XmlElement);
            }
        }

        /// <summary>
        /// Total horizontal length is known only when the base curve is a composite curve hosted by
        /// an IfcAlignmentHorizontal; it is the sum of that host's segment lengths, and NaN is
        /// returned in every other case.
        /// </summary>
        internal double calcLength()
        {
            IfcCompositeCurve cc = BaseCurve as IfcCompositeCurve;
            if (cc == null)
                return double.NaN;
            IfcAlignmentHorizontal a = cc.FindHost<IfcAlignmentHorizontal>();
            if (a != null)
                return a.HorizontalSegments.Sum(x => x.SegmentLength);
            return double.NaN;
        }

        /// <summary>
        /// Builds the full-length curve by passing NaN for both distances, so Align runs from the
        /// first vertical start to the last vertical end. Each tangent polyline is then fitted to a
        /// curve and appended in order.
        /// </summary>
        internal override Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions settings, IfcProduct.GeometryCache cache)
        {
            List<TangentPolyline> segs = curveSegments(settings, double.NaN, double.NaN, cache);
            if (segs == null || segs.Count == 0)
                return null;
            double ang = settings.AngleTolerance;
            PolyCurve p = new PolyCurve();
            foreach (TangentPolyline seg in segs)
            {
                Curve c = CurvePolylineTools.ToCurve(seg, settings.Tolerance, settings.DeviationTolerance, ang);
                p.Append(c);
            }
            return p;
        }

        /// <summary>
        /// Evaluates the base curve at distAlong for the plan position and frame, then reads the
        /// elevation from the vertical segment in force at that station. The returned plane is
        /// tilted by the grade; tangent is returned as the horizontal X axis, and location combines
        /// the plan X and Y with the profile elevation.
        /// </summary>
        internal Plane positionAt(double distAlong, out Point3d location, out Vector3d tangent, IfcRepresentationItem.GeometryGenerateOptions settings, IfcProduct.GeometryCache cache)
        {
            location = Point3d.Unset;
            tangent = Vector3d.Unset;
            IfcBoundedCurve bc = BaseCurve;
            IfcCurve c = bc as IfcCurve;
            if (c != null)
            {
                Plane p = c.Curve(distAlong, out location, out tangent, settings, cache);
                if (!p.IsValid)
                    return Plane.Unset;
                // Picks the last segment whose placement X, its starting station, is not beyond
                // distAlong. For example, with segment starts at 0, 100 and 250 and distAlong 120,
                // the loop keeps the second segment and stops at the third.
                IfcCurveSegment seg = Segments.First() as IfcCurveSegment;
                foreach (IfcCurveSegment s in Segments.Skip(1))
                {
                    if (s.Placement.Plane().Origin.X + settings.Tolerance > distAlong)
                        break;
                    seg = s;
                }
                // Segment curves are looked up in the geometry cache first, and a newly generated
                // curve is added so later station queries reuse it.
                Curve ci = null;
                if (cache != null)
                    ci = cache.checkCache(seg);
                if (ci == null)
                {
                    ci = seg.generateCurve(settings, cache);
                    if (cache != null)
                        cache.addCache(seg, ci);
                }
                if (ci == null || !ci.IsValid)
                    return Plane.Unset;
                // The profile curve's X is the station and its Y is the elevation, so its start
                // point's Y is the elevation whenever distAlong is within tolerance of the segment
                // start.
                double z = ci.PointAtStart.Y;
                tangent = ci.TangentAtStart;
                if (distAlong > ci.PointAtStart.X + settings.Tolerance)
                {
                    if (Math.Abs(distAlong - ci.PointAtEnd.X) < settings.Tolerance)
                    {
                        z = ci.PointAtEnd.Y;
                        tangent = ci.TangentAtEnd;
                    }
                    else
                    {
                        // Between the ends, the elevation comes from cutting the profile with the
                        // plane X = distAlong. Anything other than exactly one hit is treated as
                        // failure.
                        CurveIntersections cis = Intersection.CurvePlane(ci, new Plane(new Point3d(distAlong, 0, 0), Vector3d.YAxis, Vector3d.ZAxis), settings.Tolerance);
                        if (cis != null && cis.Count == 1)
                        {
                            IntersectionEvent ie = cis.First();
                            z = ie.PointA.Y;
                            tangent = ci.TangentAt(ie.ParameterA);
                        }
                        else
                            return Plane.Unset;
                    }
                }
                location = new Point3d(p.Origin.X, p.Origin.Y, z);
                // The grade angle of the profile tangent, measured against the X axis, is used to
                // rotate the plan frame about its Y axis so the plane's X axis follows the slope.
                double ang = BasicOpenNurbs.calcAngleBetweenXYVectors(tangent, Vector3d.XAxis);
                Plane p0 = new Plane(location, p.XAxis, p.YAxis);
                p0.Rotate(ang, p.YAxis);
                tangent = p.XAxis;
                return p0;
            }
            return Plane.Unset;
        }
        /// <summary>
        /// Stateful cursor that advances the same distance along both the horizontal and the
        /// vertical curve lists. Each align call emits the piece up to the next break in either
        /// list, so an instance serves one calc run only.
        /// </summary>
        internal class Align
        {
            IfcGradientCurve gradCurve;
            /// <summary>
            /// ih and sh are the index and start distance of the current horizontal curve, and eh
            /// is its end distance; iv and sv do the same for the vertical curve.
            /// </summary>
            int ih = 0;
            int iv = 0;
            double sh, sv;
            /// <summary>
            /// dist is where the next piece starts and is moved to each piece's end; endDist is
            /// where generation stops.
            /// </summary>
            double dist, endDist;
            Curve hor, vert;
            double eh;
            /// <summary>
            /// Kept index-aligned with horizontal, so align can look up the IFC segment behind
            /// horizontal[ih], such as whether its parent curve is a clothoid.
            /// </summary>
            List<IfcSegment> segs = new List<IfcSegment>();
            List<Curve> horizontal = new List<Curve>(), vertical = new List<Curve>();
            /// <summary>
            /// Start point and tangents handed from one piece to the next, so consecutive polylines
            /// share their joint.
            /// </summary>
            Point3d start = Point3d.Unset;
            Vector3d startTangent = Vector3d.Unset;
            Vector3d vertTangent = Vector3d.Unset;
            internal Align(IfcGradientCurve gc)
            {
                gradCurve = gc;
            }
            /// <summary>
            /// NaN start or end distances mean the first vertical start and the last vertical end.
            /// A trailing segment that yields no curve is dropped from both lists before walking.
            /// </summary>
            internal List<TangentPolyline> calc(IfcRepresentationItem.GeometryGenerateOptions settings, double start_dist, double end_dist, IfcProduct.GeometryCache cache)
            {
                IfcCompositeCurve cc = gradCurve.BaseCurve as IfcCompositeCurve;
                if (cc == null)
                    return null;
                List<Curve> crvsh = cc.Segments.ConvertAll(x => x.generateCurve(settings, cache));
                segs.AddRange(cc.Segments);
                if (crvsh.Last() == null)
                    crvsh.RemoveAt(crvsh.Count - 1);
                foreach (Curve h in crvsh)
                    horizontal.Add(h);
                vertical = gradCurve.Segments.ConvertAll(x => x.generateCurve(settings, cache));
                if (vertical.Last() == null)
                    vertical.RemoveAt(vertical.Count - 1);
                if (!double.IsNaN(start_dist))
                    dist = start_dist;
                else
                    dist = vertical.First().PointAtStart.X;
                // Finds the horizontal curve that contains dist by adding up lengths. For example,
                // with lengths 50 and 80 and dist 70, the first test 0+50 < 70 moves to the second
                // curve with sh 50, so eh becomes 130 and the start point lies 20 along it.
                double tot = horizontal[ih].GetLength();
                while (sh + tot + settings.DeviationTolerance < dist)
                {
                    sh += tot;
                    tot = horizontal[++ih].GetLength();
                }
                hor = horizontal[ih];
                eh = sh + hor.GetLength();
                start = hor.PointAtStart;
                startTangent = hor.TangentAtStart;
                if (dist > sh + settings.DeviationTolerance)
                {
                    double param;
                    hor.LengthParameter(dist - sh, out param);
                    start = hor.PointAt(param);
                    startTangent = hor.TangentAt(param);
                }
                if (double.IsNaN(end_dist))
                    endDist = vertical.Last().PointAtEnd.X;
                else
                    endDist = end_dist;
                // Moves to the vertical curve whose X range reaches dist, but never past the last
                // one; the start elevation is then read from it.
                while (vertical[iv].PointAtEnd.X + settings.DeviationTolerance < dist && iv + 1 < vertical.Count)
                    iv++;
                vert = vertical[iv];
                start.Z = vert.PointAtStart.Y;
                vertTangent = vert.TangentAtStart;
                if (dist > vert.PointAtStart.X + settings.DeviationTolerance)
                {
                    double param;
                    start.Z = calcX(dist, settings.DeviationTolerance, out param);
                    vertTangent = vert.TangentAt(param);
                }
                List<TangentPolyline> res = new List<TangentPolyline>();
                TangentPolyline al = align(settings.DeviationTolerance);
                while (al != null)
                {
                    res.Add(al);
                    al = align(settings.DeviationTolerance);
                }
                return res;
            }
            /// <summary>
            /// Returns the elevation of the current vertical curve at station x and its curve
            /// parameter. A station within t of either end is clamped to that end. Otherwise the
            /// curve is cut with the plane X = x and the first hit is used, and NaN comes back when
            /// there is no hit.
            /// </summary>
            private double calcX(double x, double t, out double param)
            {
                if (x + t > vert.PointAtEnd.X)
                {
                    param = vert.Domain.Max;
                    return vert.PointAtEnd.Y;
                }
                double d = (x - t);
                if (d < vert.PointAtStart.X)
                {
                    param = vert.Domain.Min;
                    return vert.PointAtStart.Y;
                }
                Plane pl = new Plane(new Point3d(x, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
                CurveIntersections cis = Intersection.CurvePlane(vert, pl, t);
                if (cis != null && cis.Count > 0)
                {
                    param = cis[0].ParameterA;
                    return cis[0].PointA.Y;
                }
                param = double.NaN;
                return double.NaN;
            }
            /// <summary>
            /// Produces the next 3D piece from dist to whichever ends first: the current horizontal
            /// curve at eh or the current vertical curve at its end X. It returns null once dist is
            /// within t of endDist, or when either list runs out or its next curve starts past the
            /// end.
            /// </summary>
            internal TangentPolyline align(double t)
            {
                if (dist + t > endDist)
                    return null;
                if (dist + t > eh)
                {
                    ih++;
                    if (ih == horizontal.Count)
                        return null;
                    hor = horizontal[ih];
                    sh = eh;
                    eh = sh + hor.GetLength();
                    if (sh > endDist - t)
                        return null;
                }
                if (dist > vert.PointAtEnd.X - t)
                {
                    iv++;
                    if (iv == vertical.Count)
                        return null;
                    vert = vertical[iv];
                    sv = vert.PointAtStart.X;
                    if (sv > endDist - t)
                        return null;
                }
                Vector3d horstart = Vector3d.Unset;
                Point3d end = hor.PointAtEnd;
                Vector3d tanstart = startTangent;
                Vector3d vertTanStart = vertTangent;
                // A straight profile keeps one grade along its whole length, so its own start
                // tangent replaces the carried one.
                if (vert is LineCurve)
                    vertTanStart = vert.TangentAtStart;
                Vector3d endtan = hor.TangentAtEnd;
                Vector3d vertTanEnd = Vector3d.XAxis;
                double segEnd = eh;
                double paramHorStart = double.NaN, paramHorEnd = double.NaN;
                double paramVertStart = double.NaN, paramVertEnd = double.NaN;
                double hh;
                Curve horC = hor;
                Curve vertC = vert;
                // Start parameters are taken only when dist is past the curve start by more than
                // t; NaN parameters later mean the trim keeps that end of the domain.
                if (sh < dist - t)
                    horC.LengthParameter(dist - sh, out paramHorStart);
                if (sv < dist - t)
                {
                    calcX(dist, t, out paramVertStart);
                    vertTanStart = vert.TangentAt(paramVertStart);
                }
                // The horizontal curve ends first. After a clothoid, the piece ends on the next
                // curve's start point and tangent so the joint matches. After any other segment,
                // the next curve's start tangent is saved as horstart for the following piece.
                if (eh < vert.PointAtEnd.X)
                {
                    if (ih + 1 < horizontal.Count)
                    {
                        IfcCurveSegment seg = segs[ih] as IfcCurveSegment;
                        Curve c = horizontal[ih + 1];
                        if (seg != null && seg.ParentCurve is IfcClothoid)
                        {
                            end = c.PointAtStart;
                            endtan = c.TangentAtStart;
                        }
                        else
                            horstart = c.TangentAtStart;
                    }
                    end.Z = calcX(eh, t, out paramVertEnd);
                    vertTanEnd = vert.TangentAt(paramVertEnd);
                }
                else
                {
                    // The vertical curve ends first or at the same station. If the horizontal end
                    // lies within 5t of that station, the horizontal end is used directly. For
                    // example, with t 0.01 and a gap of 0.03, this avoids a sliver piece.
                    double length = horC.GetLength();
                    segEnd = vert.PointAtEnd.X;
                    double remaining = segEnd - sh;
                    if (Math.Abs(length - remaining) < 5 * t)
                    {
                        end = hor.PointAtEnd;
                        endtan = hor.TangentAtEnd;
                    }
                    else
                    {
                        horC.LengthParameter(segEnd - sh, out paramHorEnd);
                        end = hor.PointAt(paramHorEnd);
                        endtan = hor.TangentAt(paramHorEnd);
                    }
                    end.Z = vert.PointAtEnd.Y;
                    vertTanEnd = vert.TangentAtEnd;
                }
                if (!double.IsNaN(paramHorStart) || !double.IsNaN(paramHorEnd))
                    horC = horC.Trim(double.IsNaN(paramHorStart) ? horC.Domain.Min : paramHorStart, double.IsNaN(paramHorEnd) ? horC.Domain.Max : paramHorEnd);
                if (!double.IsNaN(paramVertStart) || !double.IsNaN(paramVertEnd))
                    vertC = vertC.Trim(double.IsNaN(paramVertStart) ? vertC.Domain.Min : paramVertStart, double.IsNaN(paramVertEnd) ? vertC.Domain.Max : paramVertEnd);
                // Both trimmed curves are flattened with tolerance t and a 2 degree angle limit;
                // tsep, a tenth of the horizontal polyline's length, is the minimum spacing kept
                // between merged vertices.
                Polyline horP = CurvePolylineTools.ToPolyline(horC, t, t, 2 * Math.PI / 180);
                Polyline vertP = CurvePolylineTools.ToPolyline(vertC, t, t, 2 * Math.PI / 180);
                double tsep = horP.Length / 10;

                List<Point3d> lst = new List<Point3d>();
                lst.Add(start);
                int vi = 1;
                Point3d vpnt = vertP[vi];
                // Merges the vertices by station. Profile vertices more than tsep before a
                // horizontal vertex are placed on the plan curve at their station with their
                // elevation. Profile vertices within tsep after it are skipped. The horizontal
                // vertex itself gets its elevation from calcX.
                for (int i = 1; i < horP.Count - 1; i++)
                {
                    hor.ClosestPoint(horP[i], out hh);
                    double ht = sh + hor.GetLength(new Interval(hor.Domain.Min, hh));
                    while (vpnt.X + tsep < ht)
                    {
                        Point3d q = hor.PointAtLength(vpnt.X - sh);
                        q.Z = vpnt.Y;
                        lst.Add(q);
                        vpnt = vertP[++vi];
                    }
                    while (vpnt.X < ht + tsep)
                    {
                        if (++vi >= vertP.Count) break;
                        vpnt = vertP[vi];
                    }
                    Point3d p = horP[i];
                    p.Z = calcX(ht, t, out hh);
                    lst.Add(p);
                }
                // Adds the profile vertices left over after the last interior horizontal vertex,
                // as long as they lie more than tsep before the piece's end station.
                while (vpnt.X + tsep < segEnd)
                {
                    Point3d q = hor.PointAtLength(vpnt.X - sh);
                    q.Z = vpnt.Y;
                    lst.Add(q);
                    if (++vi >= vertP.Count) break;
                    vpnt = vertP[vi];
                }
                lst.Add(end);
                // The grade angle of the profile tangent is measured in the XY plane and then used
                // to rotate the plan tangent about its horizontal normal, which gives the piece's
                // 3D end tangents.
                double ptan = Vector3d.VectorAngle(Vector3d.XAxis, vertTanStart, Plane.WorldXY);
                // startTangent for the next piece is set here, before endtan is rotated below,
                // because the next call applies its own grade rotation to it.
                if (horstart.IsValid)
                {
                    startTangent = horstart;
                    startTangent.Z = endtan.Z;
                }
                else
                    startTangent = endtan;
                Vector3d pp = Vector3d.CrossProduct(tanstart, Vector3d.ZAxis);
                tanstart.Rotate(ptan, pp);
                ptan = Vector3d.VectorAngle(Vector3d.XAxis, vertTanEnd, Plane.WorldXY);
                pp = Vector3d.CrossProduct(endtan, Vector3d.ZAxis);
                endtan.Rotate(ptan, pp);
                // Advances the cursor: the next piece starts at this piece's last point, with this
                // end's grade tangent and at station segEnd.
                start = lst.Last();
                vertTangent = vertTanEnd;
                dist = segEnd;
                return new TangentPolyline(new Polyline(lst), tanstart, endtan);
            }
        }

        /// <summary>
        /// A new Align is created on every call because the cursor keeps its position from one
        /// align call to the next.
        /// </summary>
        internal List<TangentPolyline> curveSegments(IfcRepresentationItem.GeometryGenerateOptions settings, double start_dist, double end_dist, IfcProduct.GeometryCache cache)
        {
            Align a = new Align(this);
            return a.calc(settings, start_dist, end_dist, cache);
        }

        /// <summary>
        /// The quick box takes X and Y from the base curve and Z from the elevations at each
        /// vertical segment's placement, which is the Y of the profile location. Only segment
        /// starts are sampled; the accurate box is left to the base class.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate,double tol)
        {
            if (!accurate)
            {
                BoundingBox b = BaseCurve.GetBoundingBox(false, tol);
                double minZ = double.MaxValue, maxZ = double.MinValue;
                foreach (IfcCurveSegment d in Segments)
                {
                    Point3d p = d.Placement.Location.Location;
                    double z = p.Y;
                    minZ = Math.Min(z, minZ);
                    maxZ = Math.Max(z, maxZ);
                }
                return new BoundingBox(new Point3d(b.Min.X, b.Min.Y, minZ), new Point3d(b.Max.X, b.Max.Y, maxZ));
            }
            return base.GetBoundingBox(accurate, tol);
        }

        /// <summary>
        /// Trims the 3D curve to a station range. Both distances are located on the plan curve, and
        /// planes normal to the plan tangent there cut the full gradient curve. Where a plane cuts
        /// it more than once, the hit nearest the plan point is used. Null is returned if any step
        /// fails.
        /// </summary>
        internal Curve generateBoundedCurve(IfcNonNegativeLengthMeasure StartDistAlong, IfcNonNegativeLengthMeasure EndDistAlong, IfcRepresentationItem.GeometryGenerateOptions settings, IfcProduct.GeometryCache cache)
        {
            Curve c = BaseCurve.generateCurve(settings, cache);
            if (c != null)
            {
                double startCurveParam = 0, endCurveParam = 0;
                if (c.LengthParameter(StartDistAlong.Measure, out startCurveParam) && c.LengthParameter(EndDistAlong.Measure, out endCurveParam))
                {
                    Curve gradcurve = generateCurve(settings, cache);
                    if (gradcurve != null)
                    {
                        Vector3d vstart = c.TangentAt(startCurveParam);
                        Vector3d vend = c.TangentAt(endCurveParam);
                        Plane pstart = new Plane(c.PointAt(startCurveParam), vstart);
                        Plane pend = new Plane(c.PointAt(endCurveParam), vend);
                        CurveIntersections cis0 = Intersection.CurvePlane(gradcurve, pstart, settings.Tolerance);
                        CurveIntersections cis = Intersection.CurvePlane(gradcurve, pend, settings.Tolerance);
                        if (cis0 != null && cis != null)
                        {
                            startCurveParam = cis0.Count == 1 ? cis0[0].ParameterA : cis0.OrderBy(x => gradcurve.PointAt(x.ParameterA).DistanceTo(pstart.Origin)).First().ParameterA;
                            endCurveParam = cis.Count == 1 ? cis[0].ParameterA : cis.OrderBy(x => gradcurve.PointAt(x.ParameterA).DistanceTo(pend.Origin)).First().ParameterA;
                            return gradcurve.Trim(startCurveParam, endCurveParam);
                        }
                    }
                }
            }
            return null;
        }
    }
}
