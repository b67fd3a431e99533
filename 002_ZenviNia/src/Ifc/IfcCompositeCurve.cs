/*
 * Models a composite curve as an ordered list of segments plus a self-intersection flag, and reads
 * and writes it as STEP text, XML and JSON. To produce geometry, generateCurve asks the segments
 * for Rhino curves. It returns a single curve, a line or polyline when the segments are linear, or
 * a PolyCurve stitched together by basicGeometry. Going the other way, a Rhino PolyCurve is
 * simplified and sorted, and each piece becomes a composite curve segment through handleBreps.
 * Release conversion, shared-geometry duplication, bounding boxes, scaling and line counts all
 * work through the segments in list order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenviNia.STEP;
using ZenviNia.Geometry;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.DocObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenviNia.Ifc
{
    public partial class IfcCompositeCurve : IfcBoundedCurve
    {
        #region Attributes

        /// <summary>
        /// List order is the traversal order of the curve; generateCurve, basicGeometry and
        /// isDuplicate all walk it front to back.
        /// </summary>
        private LIST<IfcSegment> mSegments = new LIST<IfcSegment> ();
        public LIST<IfcSegment> Segments { get { return mSegments; } set { mSegments = value; } }
        /// <summary>
        /// Stays UNKNOWN unless parsed data sets it, or the PolyCurve constructor finds a
        /// self-intersection and sets it to TRUE; nothing here sets FALSE.
        /// </summary>
        private IfcLogicalEnum mSelfIntersect = IfcLogicalEnum.UNKNOWN;
        public IfcLogicalEnum SelfIntersect { get { return mSelfIntersect; } set { mSelfIntersect = value; } }
        #endregion

        #region Constructors
        internal IfcCompositeCurve() : base() { }

        /// <summary>
        /// Duplicates every segment into the target database and copies the flag. It then
        /// duplicates the owning linear element with DuplicateHost set, so the host comes along. A
        /// positioning element is looked up only when no linear element hosts the curve.
        /// </summary>
        internal IfcCompositeCurve(DatabaseIfc db, IfcCompositeCurve caCurve, DuplicateOptions options) : base(db, caCurve, options)
        {
            mSegments.AddRange(caCurve.Segments.Select(x => db.Factory.Duplicate(x, options) as IfcSegment));
            mSelfIntersect = caCurve.mSelfIntersect;
            IfcLinearElement le = caCurve.FindHost<IfcLinearElement>();
            if (le != null)
                db.Factory.Duplicate(le, new DuplicateOptions(options) { DuplicateHost = true });
            else
            {
                IfcPositioningElement pe = caCurve.FindHost<IfcPositioningElement>();
                if (pe != null)
                    db.Factory.Duplicate(pe, new DuplicateOptions(options) { DuplicateHost = true });
            }
        }

        /// <summary>
        /// The database comes from the first segment, so an empty sequence makes First() throw.
        /// </summary>
        public IfcCompositeCurve(IEnumerable<IfcSegment> segments) : base(segments.First().Database)
        {
            mSegments.AddRange(segments);
        }
        /// <summary>
        /// The database comes from segments[0], so an empty array throws before any segment is
        /// added.
        /// </summary>
        public IfcCompositeCurve(params IfcSegment[] segments)  : base(segments[0].Database)
        {
            mSegments.AddRange(segments);
        }
        #endregion

        #region Methods
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            // The segments are written as a JSON array and the flag as its enum name.
            createArray(obj, StringResources.Get(146402), Segments, this, options);
            obj[StringResources.Get(146416)] = mSelfIntersect.ToString();
        }
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Each segment is emitted as a reference to its StepId, in list order, followed by the
            // logical flag.
            return StringResources.Get(146382) + string.Join(StringResources.Get(146368), Segments.ConvertAll<string>(x => StringResources.Get(151023) + x.StepId.ToString())) + StringResources.Get(146370) + ParserIfc.LogicalToString(mSelfIntersect);
        }
        internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            // For IFC4X3_RC2 gradient curves and segmented reference curves, no segment list is
            // read here, and parsing moves straight to the logical. Every referenced id must
            // already be in the dictionary, or the indexer throws.
            if (!(release == ReleaseVersion.IFC4X3_RC2 && (this is IfcGradientCurve || this is IfcSegmentedReferenceCurve)))
                Segments.AddRange(STEP.ParserSTEP.StripListLink(str, ref pos, len).ConvertAll(x => dictionary[x] as IfcSegment));
            mSelfIntersect = ParserIfc.StripLogical(str, ref pos, len);
        }
        internal override void ParseXml(XmlElement xmlElement)
        {
            base.ParseXml(xmlElement);
            foreach (XmlNode child in xmlElement.ChildNodes)
            {
                // Only children with the matching name hold segments; each nested element is
                // parsed through the database, and null results are dropped.
                if (string.Compare(child.Name, StringResources.Get(146373)) == 0)
                {
                    foreach (XmlNode node in child.ChildNodes)
                    {
                        IfcSegment seg = Database.ParseXml<IfcSegment>(node as XmlElement);
                        if (seg != null)
                            Segments.Add(seg);
                    }
                }
            }
            // The flag is parsed case-insensitively.
            if (xmlElement.HasAttribute(StringResources.Get(146398)))
                Enum.TryParse(xmlElement.Attributes[StringResources.Get(146349)].Value, true, out mSelfIntersect);
        }
        internal override void SetXML(XmlElement xmlParent, BaseClassIfc host, Dictionary<string, XmlElement> dictionary)
        {
            base.SetXML(xmlParent, host, dictionary);
            // A wrapper element for the segments is appended to the parent, and each segment is
            // serialized into it with this curve as host. The flag is written in lower case.
            XmlElement xmlCurve = xmlParent.OwnerDocument.CreateElement(StringResources.Get(146352), Database.mXmlNamespace);
            xmlParent.AppendChild(xmlCurve);
            foreach (IfcSegment seg in Segments)
                xmlCurve.AppendChild(seg.GetXML(xmlParent.OwnerDocument, "", this, dictionary));
            setAttribute(xmlParent, StringResources.Get(146321), mSelfIntersect.ToString().ToLower());
        }


        /// <summary>
        /// Two curves match only with equal segment counts and pairwise duplicate segments in the
        /// same order, so the same segments in reverse order do not match. The base checks run
        /// last.
        /// </summary>
        internal override bool isDuplicate(BaseClassIfc other, double tol)
        {
            if (other is IfcCompositeCurve cCurveOther)
            {
                List<IfcSegment> segs1 = Segments.ToList();
                List<IfcSegment> segs2 = cCurveOther.Segments.ToList();
                if (segs1.Count != segs2.Count)
                    return false;
                for (int i = 0; i < segs1.Count; i++)
                    if (!segs1[i].isDuplicate(segs2[i], tol))
                        return false;
            }
            else
                return false;
            return base.isDuplicate(other, tol);
        }

        internal override IfcRepresentationItem convertForRelease(IfcRoot.ReleaseConversionOptions options)
        {
            // Before IFC4 the composite curve is kept, and each segment is converted in place; the
            // values they return are ignored. From IFC4 on, the curve is re-expressed as an
            // IfcIndexedPolyCurve when its geometry allows.
            if (options.Release < ReleaseVersion.IFC4)
            {
                Segments.ToList().ForEach(x => x.convertForRelease(options));
                return this;
            }

            double tol = options.Settings.Tolerance;
            // If no Rhino curve can be generated, the original item is returned unchanged.
            Curve curve = Curve(options.Settings, options.GeometryCache);
            if (curve == null)
                return this;
            PolyCurve pc = curve as PolyCurve;
            IfcIndexedPolyCurve polyCurve = null;
            if (pc != null)
                polyCurve = IfcIndexedPolyCurve.Convert(Database, pc,
                    new ConvertCurveOptions(tol, tol, Math.PI / 180) { XYSpaceOnly = !containsCurve3ds() },
                    new List<int>());
            else
            {
                Polyline pl = new Polyline();
                // Curves that are neither PolyCurves nor polylines leave polyCurve null, and this
                // item is returned.
                if (curve.TryGetPolyline(out pl))
                {
                    bool is2D = true;
                    // The point list is 2D only if every Z is within tolerance. For example, with
                    // a tolerance of 0.001, Z values of 0 and 0.0005 give a 2D list, but 0.002
                    // forces 3D.
                    for (int i = 0; i < pl.Count; i++)
                        if (Math.Abs(pl[i].Z) > tol)
                        {
                            is2D = false;
                            break;
                        }
                    IfcCartesianPointList cpl = null;
                    if (is2D)
                        cpl = new IfcCartesianPointList2D(Database, pl.ConvertAll(x => new Point2d(x.X, x.Y)));
                    else
                        cpl = new IfcCartesianPointList3D(Database, pl);
                    polyCurve = new IfcIndexedPolyCurve(cpl);
                }
            }

            if (polyCurve != null)
            {
                ReplaceDatabase(polyCurve);
                return polyCurve;
            }

            return this;
        }

        /// <summary>
        /// With CommonGeometry, the copy's STEP string in the target release is used as a cache
        /// key. The key contains segment StepIds, so two curves match only when their duplicated
        /// segments share ids. On a hit, the new copy's slot in the database is cleared and the
        /// cached curve is returned, so identical curves share one instance. Without
        /// CommonGeometry, null is returned.
        /// </summary>
        internal override BaseClassIfc Duplicate(DatabaseIfc db, DuplicateOptions options)
        {
            if (options.CommonGeometry)
            {
                IfcCompositeCurve shared = db.Factory.DuplicateWorker(this, options) as IfcCompositeCurve;
                string key = shared.BuildStringSTEP(db.Release);
                IfcCompositeCurve poly;
                if (options.CommonGeometryCache.CompositeCurves.TryGetValue(key, out poly))
                {
                    db[shared.StepId] = null;
                    return poly;
                }
                options.CommonGeometryCache.CompositeCurves[key] = shared;
                return shared;
            }
            return null;
        }
        internal override int GetCoreStepId()
        {
            // The core id is taken from the last segment, or is the curve's own id when there are
            // no segments.
            IfcSegment seg = Segments.LastOrDefault();
            if (seg != null)
                return seg.GetCoreStepId();
            return StepId;
        }
        internal override Curve generateCurve(GeometryGenerateOptions gOptions, IfcProduct.GeometryCache cache)
        {
            // Segments that produce no curve are skipped until the first real curve is found. If
            // that curve came from the last segment, it is returned alone, even when earlier
            // segments were null.
            List<Point3d> pts = new List<Point3d>(mSegments.Count);
            int i = 0;
            Curve c = null;
            for (; i < mSegments.Count; ++i)
            {
                c = Segments[i].generateCurve(gOptions, cache);
                if (c != null)
                    break;
            }
            if (c == null)
                return null;
            if (i + 1 == mSegments.Count)
                return c;
            bool orig = true;
            // The fast path builds the result from the first curve's start and end plus the end
            // point of each later linear curve. For example, three linear segments give four
            // points and a PolylineCurve. Only two points remain when every later segment is null,
            // which gives a LineCurve. Any non-linear curve falls back to basicGeometry.
            if (c.IsLinear(gOptions.Tolerance))
            {
                pts.Add(c.PointAtStart);
                pts.Add(c.PointAtEnd);
                for (int j = i + 1; j < Segments.Count; j++)
                {
                    c = Segments[j].generateCurve(gOptions, cache);
                    if (c != null)
                    {
                        if (c.IsLinear(gOptions.Tolerance))
                            pts.Add(c.PointAtEnd);
                        else
                        {
                            orig = false;
                            break;
                        }
                    }
                }
            }
            else
                orig = false;
            if (orig)
            {
                if (pts.Count == 2)
                    return new LineCurve(pts[0], pts[1]);
                else
                    return new PolylineCurve(pts);
            }
            else
                return basicGeometry(gOptions, cache);
        }
        /// <summary>
        /// Expects at least one segment. Each segment curve is snapped onto the previous end so the
        /// PolyCurve is continuous, and the loop is closed when the last segment's end lies near
        /// the first segment's start.
        /// </summary>
        internal PolyCurve basicGeometry(GeometryGenerateOptions gOptions, IfcProduct.GeometryCache cache)
        {
            var segs = Segments;
            IfcSegment last = segs[segs.Count - 1];
            Curve firstseg = segs[0].generateCurve(gOptions, cache);
            Point3d end = last.EndPoint(gOptions, cache);
            PolyCurve pc = new PolyCurve();
            double halfTol = gOptions.Tolerance / 2;
            bool first = false;
            Point3d endPrev = Point3d.Unset;
            IfcTransitionCode trans = last.Transition;
            // Closure is tested only when the last segment's transition is not DISCONTINUOUS. On a
            // match, endPrev is seeded with the last end point, so the first segment is snapped to
            // it, and first asks for closing afterwards.
            if (trans != IfcTransitionCode.DISCONTINUOUS && end.IsValid)
            {
                Point3d pt = firstseg.PointAtStart;
                if (pt.DistanceToSquared(end) < gOptions.DeviationTolerance)
                {
                    endPrev = end;
                    first = true;
                }
            }
            foreach (IfcSegment startSeg in segs)
            {
                Curve segCurve = startSeg.generateCurve(gOptions, cache);
                if (segCurve != null)
                {
                    // Closed pieces are dropped when there are several segments. Pieces shorter
                    // than half the tolerance are dropped too: with a tolerance of 0.01, anything
                    // under 0.005 is skipped.
                    if (segCurve.IsClosed && segs.Count > 1)
                        continue;
                    if (segCurve.GetLength() < halfTol)
                        continue;

                    if (endPrev.IsValid)
                    {
                        Point3d start = segCurve.PointAtStart;
                        // A gap larger than half the tolerance is closed by moving the start to
                        // the previous end. Lines are rebuilt, arcs are redrawn through their
                        // mid-domain point and end, and other curves are deformed.
                        if (start.DistanceTo(endPrev) > halfTol)
                        {
                            if (segCurve.IsLinear(gOptions.Tolerance))
                                segCurve = new LineCurve(endPrev, segCurve.PointAtEnd);
                            else if (alveLor.GeometryExtensions.IsArc(segCurve, gOptions.Tolerance, out Arc arc))
                                segCurve = new ArcCurve(new Arc(endPrev, segCurve.PointAt(segCurve.Domain.Mid), segCurve.PointAtEnd));
                            else
                            {
                                segCurve.MakeDeformable();
                                segCurve.SetStartPoint(endPrev);
                            }
                        }
                        pc.Append(segCurve);
                    }
                    else
                        pc.Append(segCurve);
                    // A DISCONTINUOUS transition or a missing curve breaks the chain, so the next
                    // piece is appended as it is, without snapping.
                    endPrev = startSeg.Transition == IfcTransitionCode.DISCONTINUOUS ? Point3d.Unset : segCurve.PointAtEnd;
                }
                else
                    endPrev = Point3d.Unset;
            }
            // When closing was requested and tolerance-based closing fails, a final arc or line is
            // rebuilt to end at the PolyCurve's start. Final segments of other types leave the
            // curve open.
            if (first && !pc.IsClosed)
            {
                if (pc.IsClosable(gOptions.DeviationTolerance))
                {
                    pc.MakeClosed(gOptions.DeviationTolerance);
                    return pc;
                }
                Curve[] orig = pc.DuplicateSegments();
                int n = orig.Length - 1;
                Curve lastSeg = orig[n];
                if (lastSeg is ArcCurve ac)
                {
                    // The replacement arc passes through the old arc's start, its half-length
                    // point and the start of the whole curve.
                    ArcCurve arc = new ArcCurve(new Arc(lastSeg.PointAtStart, ac.PointAtNormalizedLength(0.5), pc.PointAtStart));
                    orig[n] = arc;
                    pc = new PolyCurve();
                    foreach (Curve c in orig)
                        pc.Append(c);
                }
                else if (lastSeg is LineCurve lc)
                {
                    LineCurve arc = new LineCurve(lc.PointAtStart, pc.PointAtStart);
                    orig[n] = arc;
                    pc = new PolyCurve();
                    foreach (Curve c in orig)
                        pc.Append(c);
                }
            }
            return pc;
        }
        internal override bool containsCurve3ds()
        {
            // Only the first segment is consulted, so an empty list throws.
            return Segments[0].containsCurve3ds();
        }

        public IfcCompositeCurve(DatabaseIfc db, PolyCurve polyCurve) : this(db, polyCurve, new ConvertCurveOptions(db.Tolerance, db.Tolerance, Math.PI / 180)) { }
        /// <summary>
        /// Each Rhino segment becomes a CONTINUOUS composite segment with the flag true, without
        /// the self-intersection check or simplification done by the constructor below.
        /// </summary>
        internal IfcCompositeCurve(DatabaseIfc db, PolyCurve polyCurve, ConvertCurveOptions curveOptions) : base(db)
        {
            NodeOctree octree = new NodeOctree(db.Tolerance);
            List<Curve> curves = Enumerable.Range(0, polyCurve.SegmentCount).Select(x => polyCurve.SegmentCurve(x)).ToList();
            foreach (Curve c in curves)
                mSegments.Add(new IfcCompositeCurveSegment(db, c, true, IfcTransitionCode.CONTINUOUS, curveOptions, octree, new List<int>()));
        }

        internal IfcCompositeCurve(DatabaseIfc db, PolyCurve polyCurve, ConvertCurveOptions options, List<int> nmlTrimKeep) : this(db, polyCurve, options, new NodeOctree(db.Tolerance), nmlTrimKeep)
        {
        }
        internal IfcCompositeCurve(DatabaseIfc db, PolyCurve polyCurve, ConvertCurveOptions options, NodeOctree octree, List<int> nmlTrimKeep) : base(db)
        {
            // The new StepId is recorded in the caller's list when one is given.
            if(nmlTrimKeep!=null)
                nmlTrimKeep.Add(StepId);
            // Any self-intersection found by Rhino sets the flag to TRUE; otherwise it stays
            // UNKNOWN.
            CurveIntersections cinters = Intersection.CurveSelf(polyCurve, db.Tolerance);
            if (cinters != null && cinters.Count > 0)
                mSelfIntersect = IfcLogicalEnum.TRUE;
            // Basic simplification is used for releases before IFC4 or when advanced breps are
            // off, and is passed to SimplifyToArcsAndLines.
            bool basic = db.Release < ReleaseVersion.IFC4 || !options.GenerateAdvancedBreps;
            var pc = polyCurve.SimplifyToArcsAndLines(basic, options.DeviationTolerance, options.AngleTolerance, options.MaxArcRadius, false);
            handleBreps(pc, options, octree, nmlTrimKeep);
        }
        internal void handleBreps(PolyCurve polyCurve, ConvertCurveOptions options, NodeOctree octree, List<int> nmlTrimKeep)
        {
            // A null result from sort keeps the input ordering.
            PolyCurve pc = polyCurve.sort(options.ShortLineLength, options.Tolerance);
            if (pc != null)
                polyCurve = pc;
            foreach (Curve c in Enumerable.Range(0, polyCurve.SegmentCount).Select(x => polyCurve.SegmentCurve(x)).ToList())
            {
                IfcCompositeCurveSegment seg = new IfcCompositeCurveSegment(Database, c, true, IfcTransitionCode.CONTINUOUS, options, octree, nmlTrimKeep);
                mSegments.Add(seg);
            }
        }
        /// <summary>
        /// Every segment is reoriented first, and this happens even when false is returned. The
        /// reversed sort is accepted only if it yields fewer segments than the current lineCount;
        /// handleBreps then adds one segment per piece, and the method returns true.
        /// </summary>
        internal bool sortReverse(double length, double angle)
        {
            foreach (IfcCompositeCurveSegment seg in Segments)
                seg.reorient();
            PolyCurve polycurve = basicGeometry(new GeometryGenerateOptions(length, length, angle), null);
            if (polycurve != null)
            {
                PolyCurve pc = polycurve.sortReversed(length, angle);
                if (pc != null && pc.SegmentCount < lineCount())
                {
                    NodeOctree octree = new NodeOctree(length);
                    handleBreps(pc, new ConvertCurveOptions(length, length, angle) { XYSpaceOnly = !containsCurve3ds() }, octree, new List<int>());
                    return true;
                }

            }
            return false;
        }
        internal override Interval parameterInterval()
        {
            // Sums the widths of the segment intervals, skipping null segments. For example, [0,3]
            // and [2,7] give [0,8].
            double max = 0;
            for (int i = 0; i < mSegments.Count; ++i)
            {
                IfcSegment seg = mSegments[i];
                if (seg != null)
                {
                    Interval l = seg.parameterInterval();
                    max += l.Max - l.Min;
                }
            }
            return new Interval(0, max);
        }
        /// <summary>
        /// Adds up the segment lengths and the widths of their domains. The summed domain is
        /// returned when start plus end is below the total length, otherwise NaN. For example,
        /// lengths 10 and 5 with start 4 and end 6 give 10 &lt; 15, so the domain is returned.
        /// </summary>
        internal double knotLength(double start, double end)
        {
            double total = 0;
            double domain = 0;
            foreach (IfcSegment seg in Segments)
            {
                Interval interval = Interval.Unset;
                double len = seg.knotLength(out interval);
                domain += interval.Max - interval.Min;
                total += len;
            }
            if (start + end < total)
                return domain;
            return double.NaN;
        }
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            // Starts from Empty, so a curve with no segments returns an empty box.
            BoundingBox bb = BoundingBox.Empty;
            Segments.ToList().ForEach(x => bb.Union(x.GetBoundingBox(accurate, tol)));
            return bb;
        }

        internal override void transform(double scale)
        {
            // Scaling is delegated to the segments in place; the composite stores no coordinates
            // of its own.
            Segments.ToList().ForEach(x => x.transform(scale));
        }
        internal override int lineCount()
        {
            // The segment counts are summed, and sortReverse compares this total against a
            // re-sorted curve.
            return Segments.Sum(y => y.lineCount());
        }

        #endregion
    }
}
