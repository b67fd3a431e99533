/*
 * Holds an indexed poly curve as a shared point list, an optional ordered list of line and arc
 * index segments, and a three-state self-intersection flag. The same state is read from and
 * written to JSON, STEP text and XML. Line segments are stored as runs of 1-based point indices
 * and arcs as three indices. Two static Convert methods build the curve from a Rhino PolyCurve by
 * collecting points in order. PolyCurve, generateCurve and generateTrimmedCurve turn the indices
 * back into Rhino geometry, and Deviation replaces the curve for releases before IFC4.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Text;
using System.Collections.Concurrent;
using ZenviNia.STEP;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
   /// <summary>IfcIndexedPolyCurve represents a list of points in 3D or 2D spaces.</summary>
   /// <remarks>
   /// If supplied the indexing follows the sequence defined for instances of IfcCartesianPointList.
   /// In case of curve segments defined by a line, the IfcLineIndex is used; it consists of two indices only.
   /// The indexing of the point list shall be kept order-preserving and continuous. Jumps in the indices are not allowed.
   /// In case of curve segments defined by an arc which becomes a circle with zero radius, the curve itself becomes degenerate.
   /// Depending on the market conjunction, a degenerate curve object may be not acceptable.
  /// In case of curve segments defined by an arc, the IfcArcIndex is used; it consists of three indices.
  /// The SelfIntersect flag indicates whether an arbitrary pair of non-neighbouring segments have an intersection.
  ///</remarks>
  [Serializable]
   public class IfcIndexedPolyCurve : IfcBoundedCurve
   {
        /// <summary>
        /// Point list that every segment index refers to. Indices are 1-based, so index 1 is
        /// element 0 of Points.Points().
        /// </summary>
        private IfcCartesianPointList mPoints = null;
        /// <summary>Semantics: Ordered sequence of the point coordinates.</summary>
        /// <value>IfcCartesianPointList</value>
        public IfcCartesianPointList Points { get { return mPoints; } set { mPoints = value; } }
      /// <summary>
      /// Each entry is either an IfcLineIndex, a run of point indices that Convert can extend past
      /// two, or an IfcArcIndex of three indices. When the list is empty, PolyCurve and
      /// generateCurve join all points in order with straight lines.
      /// </summary>
      internal LIST<IfcSegmentIndexSelect> mSegments = new LIST<IfcSegmentIndexSelect>();
        /// <summary>Semantics: If not provided, the curve is interpreted in the order of the provided list of points.</summary>
        /// <value>Collection of IfcSegmentIndexSelect</value>
        public LIST<IfcSegmentIndexSelect> Segments { get { return mSegments; } }
        /// <summary>
        /// Three-state flag. The public SelfIntersect getter reports UNKNOWN as false, and its
        /// setter can only store TRUE or FALSE.
        /// </summary>
        internal IfcLogicalEnum mSelfIntersect = IfcLogicalEnum.UNKNOWN;
        /// <summary>Semantics: If false, it is geometrically guaranteed that this curve does not self-intersect. If true, self intersections are not excluded.</summary>
        /// <value>Default is UNKNOWN</value>
        public bool SelfIntersect { get { return mSelfIntersect == IfcLogicalEnum.TRUE; } set { mSelfIntersect = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; } }
        internal IfcIndexedPolyCurve() : base() { }
        /// <summary>
        /// Duplicates the point list into the target database through its factory. The segment
        /// entries are added from the other curve's list as they are.
        /// </summary>
        internal IfcIndexedPolyCurve(DatabaseIfc db, IfcIndexedPolyCurve other, DuplicateOptions options) : base(db, other, options)
        {
            Points = db.Factory.Duplicate(other.Points) as IfcCartesianPointList;
            mSegments.AddRange(other.mSegments);
            mSelfIntersect = other.mSelfIntersect;
        }
        /// <summary>Constructor from a collection of points and no segments for a 2D polycurve</summary>
        public IfcIndexedPolyCurve(IfcCartesianPointList pl) : base(pl.Database) { Points = pl; }
        /// <summary>Constructor from a collection of points and collection of segments for a 2D polycurve</summary>
        public IfcIndexedPolyCurve(IfcCartesianPointList pl, IEnumerable<IfcSegmentIndexSelect> segments) : this(pl)
        {
            mSegments.AddRange(segments);
        }
        /// <summary>Constructor from a collection of points and segments for a 2D polycurve</summary>
        public IfcIndexedPolyCurve(IfcCartesianPointList pl, params IfcSegmentIndexSelect[] segments) : this(pl)
        {
            mSegments.AddRange(segments);
        }

      /// <summary>
      /// Reads the point list from the "ref" key. Each element of "Segments" is an object holding
      /// either "SegmentIndexLine" or "SegmentIndexArc" as space-separated integers; tokens that
      /// are not objects, or that have neither key, are skipped.
      /// </summary>
      internal override void parseJObject(JObject jO)
      {
         base.parseJObject(jO);
         JObject jO1 = jO["ref"] as JObject;
         if(jO1 != null)
            Points = Database.ParseJsonObject<IfcCartesianPointList>(jO1);
         JArray ja = jO["Segments"] as JArray;
         if(ja != null)
         {
            foreach (JToken token in ja)
            {
               JObject jiI = token as JObject;
               if (jiI != null)
               {
                  JToken j = jiI["SegmentIndexLine"];
                  if (j != null)
                     mSegments.Add(new IfcLineIndex(j.GetValue<string>().Split(' ').Select(x => int.Parse(x))));
                  else
                  {
                     j = jiI["SegmentIndexArc"];
                     if (j != null)
                     {
                        // Only the first three values are used; fewer than three makes l[2] throw.
                        List<int> l = j.GetValue<string>().Split(' ').Select(x => int.Parse(x)).ToList();
                        mSegments.Add(new IfcArcIndex(l[0], l[1], l[2]));
                     }
                  }
               }
            }
         }
         JToken jtB = jO["SelfIntersect"];
         if(jtB != null)
            Enum.TryParse<IfcLogicalEnum>(jtB.GetValue<string>(), true, out mSelfIntersect);
      }
      /// <summary>
      /// Mirrors parseJObject. Each segment is written as one space-joined string under the key for
      /// its type, and SelfIntersect is written only when it is not UNKNOWN.
      /// </summary>
      protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
      {
         base.setJSON(obj, host, options);
         obj["ref"] = Points.getJson(this, options);
         if(mSegments.Count > 0)
         {
            JArray ja = new JArray();
            obj["Segments"] = ja;
            foreach (IfcSegmentIndexSelect si in Segments)
            {
               JObject joO = new JObject();
               IfcArcIndex ai = si as IfcArcIndex;
               if (ai != null)
                  joO["SegmentIndexArc"] = (ai[0].ToString() + " " + ai[1].ToString() + " " + ai[2].ToString());
               else
               {
                  IfcLineIndex li = si as IfcLineIndex;
                  // Any segment that is not an arc is treated as a line index and joined, so
                  // indices 1, 2, 3 become "1 2 3".
                  joO["SegmentIndexLine"] = string.Join(" ", li.ConvertAll(x => x.ToString()));
               }
               ja.Add(joO);
            }
         }
         if (mSelfIntersect != IfcLogicalEnum.UNKNOWN)
            obj["SelfIntersect"] = mSelfIntersect.ToString();
      }
      /// <summary>
      /// Writes three fields in order: the point list reference, the segment list or $, and the
      /// logical value. UNKNOWN is written as $ except for IFC4X3, where it goes through
      /// LogicalToString.
      /// </summary>
      protected override string BuildStringSTEP(ReleaseVersion release)
      {
        return "#" + mPoints.StepId.ToString() +
                            (mSegments.Count == 0 ? ",$" : ",(" + string.Join(",", mSegments) + ")") +
                            (mSelfIntersect == IfcLogicalEnum.UNKNOWN && release != ReleaseVersion.IFC4X3 ? ",$" : "," + ParserIfc.LogicalToString(mSelfIntersect));
      }
        /// <summary>
        /// Reads the three fields in the order BuildStringSTEP writes them, because each Strip call
        /// advances pos. The dictionary indexer throws if the referenced point list id was not
        /// loaded.
        /// </summary>
        internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            Points = dictionary[ParserSTEP.StripLink(str, ref pos, len)] as IfcCartesianPointList;
            string f = ParserSTEP.StripField(str, ref pos, len);
            if (f != "$")
            {
                // Removes the outer parentheses of the list field before splitting it into segment
                // entries.
                List<string> lst = ParserSTEP.SplitLineFields(f.Substring(1, f.Length - 2));
                foreach (string s in lst)
                {
                    // "IFCLINEINDEX" has 12 characters, so Substring(13, Length - 14) drops the
                    // type name, its opening parenthesis and the final closing parenthesis.
                    if (s.ToUpper().StartsWith("IFCLINEINDEX"))
                        mSegments.Add(new IfcLineIndex(ParserSTEP.SplitListSTPIntegers(s.Substring(13, s.Length - 14))));
                    else
                    {
                        // Every entry that is not a line index is read as an arc. "IFCARCINDEX"
                        // has 11 characters, hence the offsets 12 and 13.
                        List<int> l = ParserSTEP.SplitListSTPIntegers(s.Substring(12, s.Length - 13));
                        mSegments.Add(new IfcArcIndex(l[0], l[1], l[2]));
                    }
                }
            }
            f = ParserSTEP.StripField(str, ref pos, len);
            // A dotted value of .T. gives TRUE and any other dotted value gives FALSE. A $ leaves
            // the field as it was.
            if (f[0] == '.')
                mSelfIntersect = f[1] == 'T' ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE;
        }
        /// <summary>
        /// If the SelfIntersect attribute is missing, the flag is UNKNOWN. If present, it must be
        /// "true" or "false" in any case, or bool.Parse throws.
        /// </summary>
        internal override void ParseXml(XmlElement xe)
        {
            base.ParseXml(xe);
            mSelfIntersect = xe.HasAttribute("SelfIntersect") ? (bool.Parse(xe.Attributes["SelfIntersect"].Value) ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE) : IfcLogicalEnum.UNKNOWN;
            foreach (XmlNode xn in xe.ChildNodes)
            {
                switch (xn.Name)
                {
                    case "Points":
                        Points = Database.ParseXml<IfcCartesianPointList>(xn as XmlElement);
                        break;
                    case "Segments":
                        foreach (XmlNode x in xn.ChildNodes)
                        {
                            // Each segment element holds space-separated integers. A name starting
                            // with "IfcLineIndex" (SetXML adds a suffix) is read as a line, and every
                            // other name as an arc.
                            List<int> l = x.InnerText.Split(" ".ToCharArray()).ToList().ConvertAll(y => int.Parse(y));
                            if (x.Name.StartsWith("IfcLineIndex"))
                                Segments.Add(new IfcLineIndex(l));
                            else
                                Segments.Add(new IfcArcIndex(l[0], l[1], l[2]));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes each segment as an element named by its type plus "Value", such as
        /// IfcArcIndexValue, which ParseXml tells apart by name prefix.
        /// </summary>
        internal override void SetXML(XmlElement xp, BaseClassIfc host, Dictionary<string, XmlElement> lookup)
        {
            base.SetXML(xp, host, lookup);
            xp.AppendChild(Points.GetXML(xp.OwnerDocument, "Points", this, lookup));
            if (mSegments.Count > 0)
            {
                XmlElement xe = xp.OwnerDocument.CreateElement("Segments", Database.mXmlNamespace);
                xp.AppendChild(xe);
                foreach (IfcSegmentIndexSelect si in Segments)
                {
                    XmlElement xe1 = xp.OwnerDocument.CreateElement(si.GetType().Name + "Value", Database.mXmlNamespace);
                    xe.AppendChild(xe1);
                    IfcArcIndex ai = si as IfcArcIndex;
                    if (ai != null)
                        xe1.InnerText = ai[0].ToString() + " " + ai[1].ToString() + " " + ai[2].ToString();
                    else
                    {
                        IfcLineIndex li = si as IfcLineIndex;
                        xe1.InnerText = string.Join(" ", li.ConvertAll(x => x.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Explodes pc and rebuilds each piece as an exact Line or Arc. It returns null as soon as
        /// a curved piece is not an arc within the database tolerance. When is2d is true, Z
        /// coordinates are dropped.
        /// </summary>
        internal static IfcIndexedPolyCurve Convert(DatabaseIfc db, PolyCurve pc, bool is2d)
        {
            double tol = db.Tolerance;
            Curve[] segments = pc.Explode();
            PolyCurve pcNew = new PolyCurve();
            foreach (Curve curve in segments)
            {
                if (curve.IsLinear(tol))
                    pcNew.Append(new Line(curve.PointAtStart, curve.PointAtEnd));
                else
                {
                    Arc arc = Arc.Unset;
                    if (curve.TryGetArc(out arc, tol))
                        pcNew.Append(arc);
                    else
                        return null;
                }
            }
            List<IfcSegmentIndexSelect> segs = new List<IfcSegmentIndexSelect>();
            IfcCartesianPointList pts = null;
            // For a closed curve, the last segment ends on index 1 instead of adding a copy of the
            // start point.
            bool closed = pcNew.PointAtStart.DistanceTo(pcNew.PointAtEnd) < tol;
            if (is2d)
            {
                Point3d pt = pcNew.PointAtStart;
                Point2d pt2d = new Point2d(pt.X, pt.Y);
                // prev is the 1-based index of the last point added, and starts at the curve's
                // start point. The expression new IfcLineIndex(prev++, prev) evaluates left to
                // right, giving (k, k+1) and leaving prev at k+1.
                int prev = 1;
                List<Point2d> pts2d = new List<Point2d>();
                pts2d.Add(pt2d);
                // Consecutive lines are gathered into one running line index. For a closed square
                // of four lines, the result is four points and a single index (1,2,3,4,1).
                IfcLineIndex currLine = null;
                for (int i = 0; i < pcNew.SegmentCount; i++)
                {
                    Curve seg = pcNew.SegmentCurve(i);
                    if (seg.IsLinear(tol))
                    {
                        // Zero-length lines add no point and no index.
                        if (seg.PointAtStart.DistanceTo(seg.PointAtEnd) < tol)
                            continue;
                        if (closed && i + 1 == segments.Length)
                        {
                            if (currLine != null)
                                currLine.Add(1);
                            else
                                currLine = new IfcLineIndex(prev, 1);
                        }
                        else
                        {
                            pts2d.Add(new Point2d(seg.PointAtEnd.X, seg.PointAtEnd.Y));
                            if (currLine != null)
                                currLine.Add(++prev);
                            else
                                currLine = new IfcLineIndex(prev++, prev);
                        }
                    }
                    else
                    {
                        // An arc ends the running line index, which is flushed first so that
                        // segments keep their order.
                        if (currLine != null)
                        {
                            segs.Add(currLine);
                            currLine = null;
                        }
                        // The point at the middle of the arc's domain becomes the arc's middle
                        // defining point. For example, after a line (1,2), an arc adds its mid and
                        // end points and gives IfcArcIndex(2,3,4).
                        Point3d ptX = seg.PointAt(seg.Domain.Mid);
                        pts2d.Add(new Point2d(ptX.X, ptX.Y));
                        // A closing arc adds only its mid point and ends on index 1.
                        if (closed && i + 1 == segments.Length)
                            segs.Add(new IfcArcIndex(prev++, prev++, 1));
                        else
                        {
                            pts2d.Add(new Point2d(seg.PointAtEnd.X, seg.PointAtEnd.Y));
                            segs.Add(new IfcArcIndex(prev++, prev++, prev));
                        }
                    }
                }
                // Flushes a line run that reaches the end of the curve.
                if (currLine != null)
                    segs.Add(currLine);
                pts = new IfcCartesianPointList2D(db, pts2d.ToArray());
            }
            else
            {
                // Same walk as the 2D branch, but keeps full 3D points.
                Point3d pt = pcNew.PointAtStart;
                int prev = 1;
                List<Point3d> pts3d = new List<Point3d>();
                pts3d.Add(pt);
                IfcLineIndex currLine = null;
                for (int i = 0; i < pcNew.SegmentCount; i++)
                {
                    Curve seg = pcNew.SegmentCurve(i);
                    if (seg.IsLinear(tol))
                    {
                        if (seg.PointAtStart.DistanceTo(seg.PointAtEnd) < tol)
                            continue;
                        if (closed && i + 1 == segments.Length)
                        {
                            if (currLine != null)
                                currLine.Add(1);
                            else
                                currLine = new IfcLineIndex(prev, 1);
                        }
                        else
                        {
                            pts3d.Add(seg.PointAtEnd);
                            if (currLine != null)
                                currLine.Add(++prev);
                            else
                                currLine = new IfcLineIndex(prev++, prev);
                        }
                    }
                    else
                    {
                        if (currLine != null)
                        {
                            segs.Add(currLine);
                            currLine = null;
                        }
                        pts3d.Add(seg.PointAt(seg.Domain.Mid));
                        // A closing arc gives (k, k+1, 1), where k+1 is the mid point just added.
                        if (closed && i + 1 == segments.Length)
                            segs.Add(new IfcArcIndex(prev++, prev, 1));
                        else
                        {
                            pts3d.Add(seg.PointAtEnd);
                            segs.Add(new IfcArcIndex(prev++, prev++, prev));
                        }
                    }
                }
                if (currLine != null)
                    segs.Add(currLine);
                pts = new IfcCartesianPointList3D(db, pts3d.ToArray());
            }
            return new IfcIndexedPolyCurve(pts, segs);
        }
        /// <summary>
        /// Equal only if the point lists match within tol, the flags match, and the segments match
        /// one by one in the same order. The base comparison then has the last word.
        /// </summary>
        internal override bool isDuplicate(BaseClassIfc entity, double tol)
        {
            IfcIndexedPolyCurve ipc = entity as IfcIndexedPolyCurve;
            if (ipc == null || !Points.isDuplicate(ipc.Points, tol))
                return false;
            if (mSelfIntersect != ipc.mSelfIntersect || mSegments.Count != ipc.mSegments.Count)
                return false;
            for (int i = 0; i < mSegments.Count; i++)
            {
                if(!mSegments[i].isDuplicate(ipc.mSegments[i]))
                    return false;
            }
            return base.isDuplicate(entity, tol);
        }
        /// <summary>
        /// For releases before IFC4, an equivalent bounded curve is built with Deviation, lenMm is
        /// passed as the scale factor, and ReplaceDatabase is called with it. This instance is
        /// still returned.
        /// </summary>
        internal override IfcRepresentationItem convertForRelease(IfcRoot.ReleaseConversionOptions ar)
        {
            IfcRepresentationItem irI = base.convertForRelease(ar);
            if (ar.Release < ReleaseVersion.IFC4)
            {
                IfcBoundedCurve ibc = Deviation(Database, ar.lenMm);
                ReplaceDatabase(ibc);
            }
            return this;
        }
        /// <summary>
        /// With 2D points, the raw coordinates and segments go to IfcBoundedCurve.Generate.
        /// Otherwise the Rhino curve is evaluated and converted back through fromCurve. It returns
        /// null if no curve can be generated.
        /// </summary>
        internal IfcBoundedCurve Deviation(DatabaseIfc db, double factorSI)
        {
            IfcCartesianPointList2D pts2d = Points as IfcCartesianPointList2D;
            if (pts2d != null)
                return IfcBoundedCurve.Generate(db, pts2d.mCoordList, Segments.ToList());
            else
            {
                Curve c = Curve(new GeometryGenerateOptions(factorSI, db.Tolerance, db.ToleranceAngleRadians), null);
                if (c != null)
                    return IfcBoundedCurve.fromCurve(db, c, new ConvertCurveOptions(factorSI, db.Tolerance, db.ToleranceAngleRadians), new List<int>());
            }
            return null;
        }

        /// <summary>Constructs deep copy of IFC entity</summary>
        /// <param name="db">Destination Database</param>
        /// <param name="options">Deep copy options</param>
        /// <returns>Duplicate IfcRepresentationItem</returns>
        protected override IfcRepresentationItem DuplicateWorker(DatabaseIfc db, DuplicateOptions options)
        {
            // Only target databases below IFC4 get a replacement curve; for newer releases this
            // method returns null.
            if (db.Release < ReleaseVersion.IFC4)
                return Deviation(db, options.DeviationTolerance);
            return null;
        }
        internal override int GetCoreStepId()
        {
            // Adds the segment count to this entity's StepId.
            return StepId + Segments.Count();
        }
        /// <summary>Returns a polycurve built from Points and Segments</summary>
        public PolyCurve PolyCurve()
        {
            // Points.Points() gives all coordinates as Point3d, so 2D lists come back with Z set
            // by that conversion.
            List<Point3d> pts = Points.Points();
            PolyCurve pc = new PolyCurve();
            if (mSegments.Count == 0)
            {
                for (int i = 1; i < pts.Count; i++)
                    pc.Append(new Line(pts[i - 1], pts[i]));
                return pc;
            }
            foreach (IfcSegmentIndexSelect i in mSegments)
            {
                IfcLineIndex li = i as IfcLineIndex;
                if (li != null)
                {
                    Point3d prev = pts[li[0] - 1];
                    foreach (int ii in li.Skip(1))
                    {
                        int j = ii - 1;
                        Point3d pt = pts[j];
                        pc.Append(new Line(prev, pt));
                        prev = pt;
                    }
                }
                else
                {
                    IfcArcIndex ai = i as IfcArcIndex;
                    if (ai != null)
                    {
                        Arc a = new Arc(pts[ai[0] - 1], pts[ai[1] - 1], pts[ai[2] - 1]);
                        pc.Append(a);
                    }
                }
            }
            return pc;
        }
        /// <summary>
        /// Without segments, it drops each point within tolerance of the last kept point. For
        /// example, A, A' (within tolerance of A) and B reduce to A and B, which gives a LineCurve.
        /// More points give a PolylineCurve, and an empty point list makes pts[0] throw.
        /// </summary>
        internal override Curve generateCurve(GeometryGenerateOptions options, IfcProduct.GeometryCache cache = null)
        {
            List<Point3d> pts = Points.Points();
            if (mSegments.Count == 0)
            {
                List<Point3d> tempPts = new List<Point3d>();
                Point3d pt = pts[0];
                tempPts.Add(pt);
                for (int i = 1; i < pts.Count; i++)
                {
                    if (pts[i].DistanceTo(pt) > options.Tolerance)
                    {
                        tempPts.Add(pts[i]);
                        pt = pts[i];
                    }
                }
                if (tempPts.Count == 2)
                    return new LineCurve(tempPts[0], tempPts[1]);
                return new PolylineCurve(tempPts);
            }
            // A single arc or line segment gets a lighter curve type. Every other case goes
            // through PolyCurve().
            if(mSegments.Count == 1)
            {
                IfcSegmentIndexSelect ai = mSegments[0];
                IfcArcIndex ssai = ai as IfcArcIndex;
                if (ssai != null)
                    return new ArcCurve(new Arc(pts[ssai[0] - 1], pts[ssai[1] - 1], pts[ssai[2] - 1]));
                IfcLineIndex lsai = ai as IfcLineIndex;
                if (lsai != null)
                    return new PolylineCurve(lsai.ConvertAll(x => pts[x - 1]));
            }
            return PolyCurve();
        }
        /// <summary>
        /// Trim parameters count each line segment as one unit and each arc by its sweep angle, in
        /// radians or degrees according to the factory's angle option. A curve that is entirely a
        /// polyline is trimmed directly with Polyline.Trim.
        /// </summary>
        internal override Curve generateTrimmedCurve(double t0, double t1, GeometryGenerateOptions options, IfcProduct.GeometryCache cache = null)
        {
            bool angUnitsRad = Database.Factory.Options.AngleUnitsInRadians;
            PolyCurve pc = PolyCurve();
            Polyline pl = null;
            if (pc.TryGetPolyline(out pl))
                return new PolylineCurve(pl.Trim(new Interval(t0, t1)));
            double distance = 0;
            PolyCurve pc2 = new PolyCurve();
            for (int i = 0; i < pc.SegmentCount; i++)
            {
                Curve sc = pc.SegmentCurve(i);
                if (sc.IsLinear(Database.Tolerance))
                {
                    Vector3d v3d = sc.PointAtEnd - sc.PointAtStart;
                    // d is the parameter at the end of this line. If t0 lies inside it, the start
                    // moves by the fraction t0 - distance along the line, and the end moves by t1
                    // - distance when t1 ends before d.
                    double d = distance + 1;
                    if (d > t0)
                    {
                        Line sub = new Line(sc.PointAtStart + (distance > t0 ? 0 : t0 - distance) * v3d, d <= t1 ? sc.PointAtEnd : sc.PointAtStart + (t1 - distance) * v3d);
                        // Pieces no longer than the database tolerance are dropped.
                        if (sub.Length > Database.Tolerance)
                            pc2.Append(sub);
                    }
                    if (t1 <= d)
                        return pc2;
                    distance = d;
                    continue;
                }
                Arc arc = Arc.Unset;
                // A segment that is neither a line nor an arc is skipped and adds no parameter
                // length.
                if (!sc.TryGetArc(out arc, Database.Tolerance))
                    continue;
                // a is the parameter at the end of this arc. For example, in degree mode, a line
                // followed by a 90-degree arc spans 0..1 and 1..91.
                double a = distance + (angUnitsRad ? arc.Angle : arc.AngleDegrees);
                if (a > t0)
                {
                    // Arc.PointAt takes radians, so degree offsets are converted. With t0=0.5 and
                    // t1=46, aa is 0 and bb is 45 degrees in radians.
                    double aa = t0 > distance ? (t0 - distance) * (angUnitsRad ? 1 : Math.PI / 180) : 0;
                    double bb = ((a <= t1 ? a : t1) - distance) * (angUnitsRad ? 1 : Math.PI / 180);

                    Point3d p1 = arc.PointAt(aa);
                    Point3d p3 = arc.PointAt(bb);
                    Point3d p2 = arc.PointAt((aa + bb) / 2);
                    // The trimmed arc is rebuilt through its start, its end and the point at half
                    // the angle between them.
                    arc = new Arc(p1, p2, p3);
                    if (arc.Length > Database.Tolerance)
                        pc2.Append(arc);
                    if (t1 <= a)
                        return pc2;
                }
                // Stops once the trim end lies before this arc's end, even if the arc was skipped.
                if (a > t1)
                    return pc2;
                distance = a;
            }
            return pc2;
        }
        /// <summary>
        /// Records the new curve's StepId in nums.
        /// </summary>
        internal IfcIndexedPolyCurve(IfcCartesianPointList pl, List<int> nums) : this(pl) { nums.Add(StepId); }
        /// <summary>
        /// Shatters at the short-line length when possible, then simplifies to arcs and lines
        /// within the deviation, angle and maximum-radius limits. Each piece is rebuilt exactly,
        /// and it returns null if any curved piece is not an arc. Unlike the other Convert, it also
        /// records self-intersection and skips pieces shorter than ShortLineLength.
        /// </summary>
        internal static IfcIndexedPolyCurve Convert(DatabaseIfc db, PolyCurve pc, ConvertCurveOptions options, List<int> cache)
        {
            double tol = options.Tolerance;

            PolyCurve shattered = pc.Shatter(options.ShortLineLength, tol);
            if (shattered != null)
                pc = shattered;
            Curve[] segments = pc.SimplifyToArcsAndLines(false, options.DeviationTolerance, options.AngleTolerance, options.MaxArcRadius, false).Explode();
            PolyCurve pcNew = new PolyCurve();
            foreach (Curve curve in segments)
            {
                if (curve.IsLinear(tol))
                    pcNew.Append(new Line(curve.PointAtStart, curve.PointAtEnd));
                else
                {
                    Arc arc = Arc.Unset;
                    if (curve.TryGetArc(out arc, tol))
                        pcNew.Append(arc);
                    else
                        return null;
                }
            }
            if (pcNew == null)
                return null;
            // TRUE only when Rhino's self-intersection test returns a non-empty result. A null
            // result gives FALSE, so the flag is never UNKNOWN here.
            IfcLogicalEnum selfIntersect = Intersection.CurveSelf(pcNew, tol) is CurveIntersections cri && cri.Count > 0 ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE;
            List<IfcSegmentIndexSelect> segs = new List<IfcSegmentIndexSelect>();
            IfcCartesianPointList pts = null;
            // Closure is judged with the database tolerance, not options.Tolerance.
            bool closed = pcNew.PointAtStart.DistanceTo(pcNew.PointAtEnd) < db.Tolerance;
            if (options.XYSpaceOnly)
            {
                Point3d pt = pcNew.PointAtStart;
                Point2d pt2d = new Point2d(pt.X, pt.Y);
                int prev = 1;
                List<Point2d> pts2d = new List<Point2d>();
                pts2d.Add(pt2d);
                IfcLineIndex currLine = null;
                for (int i = 0; i < pcNew.SegmentCount; i++)
                {
                    Curve seg = pcNew.SegmentCurve(i);
                    // A skipped piece adds no point, so the next piece's indices continue from the
                    // last point added.
                    if (seg.GetLength() < options.ShortLineLength)
                        continue;
                    if (seg.IsLinear(tol))
                    {
                        if (closed && i + 1 == segments.Length)
                        {
                            if (currLine != null)
                                currLine.Add(1);
                            else
                                currLine = new IfcLineIndex(prev, 1);
                        }
                        else
                        {
                            pts2d.Add(new Point2d(seg.PointAtEnd.X, seg.PointAtEnd.Y));
                            if (currLine != null)
                                currLine.Add(++prev);
                            else
                                currLine = new IfcLineIndex(prev++, prev);
                        }
                    }
                    else
                    {
                        // An arc whose mid point lies within tolerance of its chord is extended
                        // into the running line index instead of being stored as an arc.
                        Line l = new Line(seg.PointAtStart, seg.PointAtEnd);
                        Point3d mid = seg.PointAt(seg.Domain.Mid);
                        Point3d ptClosest = l.ClosestPoint(mid, false);
                        if (ptClosest.DistanceTo(mid) < tol)
                        {
                            pts2d.Add(new Point2d(mid.X, mid.Y));
                            if (currLine != null)
                                currLine.Add(++prev);
                            else
                                currLine = new IfcLineIndex(prev++, prev);
                        }
                        else
                        {
                            if (currLine != null)
                            {
                                segs.Add(currLine);
                                currLine = null;
                            }
                            pts2d.Add(new Point2d(mid.X, mid.Y));
                            if (closed && i + 1 == segments.Length)
                                segs.Add(new IfcArcIndex(prev++, prev++, 1));
                            else
                            {
                                pts2d.Add(new Point2d(seg.PointAtEnd.X, seg.PointAtEnd.Y));
                                segs.Add(new IfcArcIndex(prev++, prev++, prev));
                            }
                        }
                    }
                }

                if (currLine != null)
                    segs.Add(currLine);
                pts = new IfcCartesianPointList2D(db, pts2d.ToArray());
            }
            else
            {
                Point3d pt = pcNew.PointAtStart;
                int prev = 1;
                List<Point3d> pts3d = new List<Point3d> { pt };
                IfcLineIndex currLine = null;
                for (int i = 0; i < pcNew.SegmentCount; i++)
                {
                    Curve seg = pcNew.SegmentCurve(i);
                    if (seg.GetLength() < options.ShortLineLength)
                        continue;
                    if (seg.IsLinear(tol))
                    {
                        if (closed && i + 1 == segments.Length)
                        {
                            if (currLine != null)
                                currLine.Add(1);
                            else
                                currLine = new IfcLineIndex(prev, 1);
                        }
                        else
                        {
                            pts3d.Add(seg.PointAtEnd);
                            if (currLine != null)
                                currLine.Add(++prev);
                            else
                                currLine = new IfcLineIndex(prev++, prev);
                        }
                    }
                    else
                    {
                        Line l = new Line(seg.PointAtStart, seg.PointAtEnd);
                        Point3d mid = seg.PointAt(seg.Domain.Mid);
                        Point3d ptClosest = l.ClosestPoint(mid, false);
                        // In 3D, a nearly flat arc adds its end point to the line run.
                        if (ptClosest.DistanceTo(mid) < tol)
                        {
                            pts3d.Add(seg.PointAtEnd);
                            if (currLine != null)
                                currLine.Add(++prev);
                            else
                                currLine = new IfcLineIndex(prev++, prev);
                        }
                        else
                        {
                            if (currLine != null)
                            {
                                segs.Add(currLine);
                                currLine = null;
                            }
                            pts3d.Add(seg.PointAt(seg.Domain.Mid));
                            if (closed && i + 1 == segments.Length)
                                segs.Add(new IfcArcIndex(prev++, prev, 1));
                            else
                            {
                                pts3d.Add(seg.PointAtEnd);
                                segs.Add(new IfcArcIndex(prev++, prev++, prev));
                            }
                        }
                    }
                }
                if (currLine != null)
                    segs.Add(currLine);
                pts = new IfcCartesianPointList3D(db, pts3d.ToArray());
            }

            // The flag is stored through the public setter, so the computed value is kept as TRUE
            // or FALSE.
            IfcIndexedPolyCurve temp = new IfcIndexedPolyCurve(pts, segs) { SelfIntersect = selfIntersect == IfcLogicalEnum.TRUE };
            // The cache receives the StepIds of the new point list and of the curve itself.
            if (cache != null)
            {
                cache.Add(pts.StepId);
                cache.Add(temp.StepId);

            }
            return temp;
        }
        /// <summary>Bounding box of points</summary>
        public override BoundingBox GetBoundingBox(bool accurate, double tol) { return Points.GetBoundingBox(accurate, tol); }
        /// <summary>
        /// Returns the segment count, or the number of points when there are no segments.
        /// </summary>
        internal override int lineCount() { return mSegments.Count > 0 ? mSegments.Count : Points.Points().Count; }
    }
}
