/*
 * Holds a closed planar profile bounded by a single outer curve. It reads and writes that curve in
 * STEP, XML and JSON, and handles duplication, duplicate checks, rounding and disposal alongside
 * the base profile class. The geometry methods turn the outer curve into a Rhino curve, a polyline
 * or a bounding box. The static construct and constructProfile methods take a one-face Brep, bring
 * it into a local plane and join its edge loops into either a plain profile or one with voids,
 * adding each created step id to genData. improve tidies polyline and composite outer curves, and
 * getRectangle tries to read a near-rectangular outline as a rectangle.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;
using ZenviNia.Geometry;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using static ZenviNia.Ifc.ProfileConversionTools;

namespace ZenviNia.Ifc
{
   [Serializable]
   public class IfcArbitraryClosedProfileDef : IfcProfileDef
   {
      private IfcCurve mOuterCurve = null;
      public IfcCurve OuterCurve { get { return mOuterCurve; } set { mOuterCurve = value; } }
      internal IfcArbitraryClosedProfileDef() : base() { }
      /// <summary>
      /// Copy constructor: the outer curve is duplicated through the target database's factory, so
      /// the copy points at a curve that lives in db rather than in the source database.
      /// </summary>
      internal IfcArbitraryClosedProfileDef(DatabaseIfc db, IfcArbitraryClosedProfileDef p, DuplicateOptions options) : base(db, p, options)
      {
         OuterCurve = db.Factory.Duplicate(p.OuterCurve, options);
      }
      public IfcArbitraryClosedProfileDef(string name, IfcCurve boundedCurve) : base(boundedCurve.Database, name) { mOuterCurve = boundedCurve; }
      public override string StepClassName { get { return (this is IfcArbitraryProfileDefWithVoids && (this as IfcArbitraryProfileDefWithVoids).InnerCurves.Count == 0 ? "IfcArbitraryProfileDefWithVoids" : base.StepClassName); } }
      internal override void parseJObject(JObject obj)
      {
         // The JSON "OuterCurve" entry is parsed as a bounded curve, which is narrower than the
         // IfcCurve type the property accepts.
         base.parseJObject(obj); OuterCurve = Database.ParseJsonObject<IfcBoundedCurve>(obj["OuterCurve"] as JObject);
      }
      protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
      {
         base.setJSON(obj, host, options);
         obj["OuterCurve"] = OuterCurve.getJson(this, options);
      }

      /// <summary>
      /// The outer curve is written as a "#id" reference after the base attributes; parse must read
      /// attributes in this same order.
      /// </summary>
      protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + ",#" + mOuterCurve.StepId.ToString(); }
      internal override void parse(string str, ref int pos, ReleaseVersion schema, int currentRep, ConcurrentDictionary<int, BaseClassIfc> dictionary)
      {
         base.parse(str, ref pos, schema, currentRep, dictionary);
         // The next link token is looked up in the dictionary, so the referenced curve must
         // already be there or the indexer throws; a non-curve entry yields null through the as
         // cast.
         mOuterCurve = dictionary[ParserSTEP.StripLink(str, ref pos, currentRep)] as IfcCurve;
      }
      internal override void ParseXml(XmlElement element)
      {
         base.ParseXml(element);
         foreach (XmlNode node in element.ChildNodes)
         {
            // Only children named OuterCurve are read; if several appear, the last one wins.
            if (string.Compare(node.Name, "OuterCurve") == 0)
               OuterCurve = Database.ParseXml<IfcBoundedCurve>(node as XmlElement);
         }
      }
      internal override void SetXML(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> dictionary)
      {
         base.SetXML(element, host, dictionary);
         element.AppendChild(OuterCurve.GetXML(element.OwnerDocument, "OuterCurve", this, dictionary));
      }
      /// <summary>
      /// Two profiles sharing the same curve instance skip the deep comparison; a different class
      /// is never a duplicate; otherwise the base attributes decide.
      /// </summary>
      internal override bool isDuplicate(BaseClassIfc b, double tol)
      {
         if (b is IfcArbitraryClosedProfileDef c)
         {
            if (c.mOuterCurve != mOuterCurve)
            {
               if (!OuterCurve.isDuplicate(c.OuterCurve, tol))
                  return false;
            }
         }
         else return false;
         return base.isDuplicate(b, tol);
      }
      public IfcArbitraryClosedProfileDef(string name, IfcCurve boundedCurve, List<int> genData) : base(boundedCurve.Database, genData) { Name = name; mOuterCurve = boundedCurve; }
      internal override void roundDimensions(int decimalPlaces)
      {
         base.roundDimensions(decimalPlaces);
         OuterCurve.roundDimensions(decimalPlaces);
      }
      protected override bool DisposeWorker(bool children)
      {
         // The outer curve is disposed only when children are requested, and the null check allows
         // a profile without a curve.
         if (children) OuterCurve?.Dispose(children);
         return base.DisposeWorker(children);
      }
      internal override Curve generateCurve(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
      {
         Curve crv = OuterCurve.Curve(options, cache);
         // An open curve that is a polyline is closed by repeating its first point. For example,
         // four corner points become five with the last equal to the first. Other open curves are
         // returned unchanged.
         if (crv.IsClosed == false)
         {
            if (crv.TryGetPolyline(out Polyline pl))
            {
               pl.Add(pl[0]);
               return new PolylineCurve(pl);
            }
         }
         return crv;
      }
      protected override Polyline Polyline(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
      {
         // A polyline outer curve gives its points directly; other curves are sampled below.
         if (OuterCurve is IfcPolyline ip)
            return ip.getPolyline();
         else
         {
            Polyline pl = new Polyline();
            if (options.Precise == false)
            {
               // In the non-precise mode a composite curve becomes the chain of its segment end
               // points, so arcs turn into chords. Four segments give five points: the start plus
               // one end per segment.
               if (OuterCurve is IfcCompositeCurve composite)
               {
                  PolyCurve cmp = composite.basicGeometry(options, cache);
                  pl.Add(cmp.PointAtStart);
                  for (int c = 0; c < cmp.SegmentCount; c++)
                     pl.Add(cmp.SegmentCurve(c).PointAtEnd);
                  return pl;
               }
            }
            Curve crv = OuterCurve.Curve(options, cache);
            if (crv == null)
               return null;
            // Curves that are not exactly polylines give null here, not an approximation.
            if (crv.TryGetPolyline(out pl))
               return pl;
            return null;
         }
      }
      internal IfcArbitraryClosedProfileDef(DatabaseIfc db, string name, Polyline pl, List<int> genData) : base(db, genData)
      {
         Name = name;
         // Before IFC4 the outline is an IfcPolyline. From IFC4 on it is a point list wrapped in
         // an indexed poly curve, and both new step ids are added to genData.
         if (db.Release < ReleaseVersion.IFC4)
            mOuterCurve = new IfcPolyline(db, pl, genData);
         else
         {
            IfcCartesianPointList cpl = new IfcCartesianPointList3D(db, pl);
            genData.Add(cpl.StepId);
            mOuterCurve = new IfcIndexedPolyCurve(cpl);
            genData.Add(mOuterCurve.StepId);
         }
      }
      /// <summary>
      /// The 2D vertices are lifted to z = 0 and converted with the database tolerance and an angle
      /// tolerance of one degree.
      /// </summary>
      public IfcArbitraryClosedProfileDef(DatabaseIfc db, string name, List<Point2d> vertex) : this(name, IfcBoundedCurve.fromCurve(db, new PolylineCurve(vertex.ConvertAll(x => new Point3d(x.X, x.Y, 0))), new IfcRepresentationItem.ConvertCurveOptions(db.Tolerance, db.Tolerance, Math.PI / 180) { MaxDistance = true }, new List<int>())) { }
      internal override BoundingBox GetBoundingBox(Transform transform, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
      {
         // The box is built in profile coordinates and moved by the transform only when it is
         // valid; an invalid box is returned as is.
         var rv = OuterCurve.GetBoundingBox(options.Precise, options.Tolerance);
         if (rv.IsValid)
            rv.Transform(transform);
         return rv;
      }
      internal static IfcProfileDef construct(DatabaseIfc db, string name, Brep brep, IfcRepresentationItem.ConvertCurveOptions options, Vector3d dir, List<int> genData, out Plane pln)
      {
         double tol = options.Tolerance;
         pln = Plane.Unset;
         if (brep == null)
            return null;
         Brep gBrep = brep.DuplicateBrep();
         // Only a single-face Brep is accepted, and that face must be planar within the tolerance.
         if (gBrep.Faces.Count > 1)
            return null;
         if (gBrep.Faces[0].TryGetPlane(out pln, tol) == false)
            return null;
         // If the face normal points more than 90 degrees away from dir, negating the Y axis flips
         // the plane's normal so the profile faces along dir.
         if (dir.IsValid && BasicOpenNurbs.calcAngleBetweenVectors(dir, pln.ZAxis) > Math.PI / 2)
            pln = new Plane(pln.Origin, pln.XAxis, -pln.YAxis);
         BoundingBox bb = gBrep.Faces[0].GetBoundingBox(pln);
         Plane worldPlane = Plane.WorldXY;
         Point3d closestPoint = worldPlane.ClosestPoint(pln.Origin);
         // A face whose plane origin lies on world XY and whose normal is within 0.1 degree of Z
         // is built directly in world coordinates, and pln is reported as WorldXY.
         if (closestPoint.DistanceTo(pln.Origin) < tol)
         {
            Vector3d v = pln.ZAxis;
            if (v.IsParallelTo(Vector3d.ZAxis, Math.PI / 1800) == 1)
            {
               pln = Plane.WorldXY;
               return constructProfile(db, name, gBrep, options, genData);
            }
         }
         // Otherwise the centre of the plane-aligned box becomes the new plane origin. The Brep
         // copy is mapped by a change of basis so constructProfile works on it in world XY, and
         // pln is returned for the caller to place the profile.
         Point3d centre = bb.Center;
         centre.Transform(Rhino.Geometry.Transform.ChangeBasis(pln, Plane.WorldXY));
         pln = new Plane(centre, pln.XAxis, pln.YAxis);
         (gBrep as GeometryBase).Transform(Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, pln));
         return constructProfile(db, name, gBrep, options, genData);
      }

      internal static IfcProfileDef constructProfile(DatabaseIfc db, string name, Brep brep, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData)
      {
         double tol = options.Tolerance;
         // The face's edges are joined into loops within the tolerance. A face with holes gives
         // several loops, and a failed join returns null.
         int[] edges = brep.Faces[0].AdjacentEdges();
         var cvs = new List<Curve>(edges.Length);
         foreach (int i in edges)
            cvs.Add(brep.Edges[i].DuplicateCurve());
         Curve[] crvs = Curve.JoinCurves(cvs, tol);
         if (crvs == null || crvs.Length == 0)
            return null;
         for (int i = 0; i < crvs.Length; i++)
         {
            Curve cv = crvs[i];
            Polyline pl = new Polyline();
            if (cv.TryGetPolyline(out pl))
            {
               // Points that turn by less than 2.5 degrees are dropped; if removal gives null, the
               // joined curve is kept.
               pl = pl.removeColinear(tol, 2.5 * Math.PI / 180);
               if (pl != null)
                  crvs[i] = new PolylineCurve(pl);
            }
         }
         // The options are copied with MaxDistance set, so the caller's options object is left
         // unchanged.
         IfcRepresentationItem.ConvertCurveOptions options1 = new IfcRepresentationItem.ConvertCurveOptions(options) { MaxDistance = true };
         if (crvs.Length == 1)
         {
            Curve crv = crvs[0];
            // A single PolyCurve loop is first reduced to arcs and lines before conversion.
            if (crv is PolyCurve pc)
               crv = pc.SimplifyToArcsAndLines(false, tol, options.AngleTolerance, options.MaxArcRadius, true);
            var obc = IfcBoundedCurve.fromCurve(db, crv, options1, genData);
            IfcArbitraryClosedProfileDef p = new IfcArbitraryClosedProfileDef(name, obc);
            genData.Add(p.StepId);
            return p;
         }
         else
         {
            // The outer loop is the one with the largest bounding-box diagonal. A 10 by 10 loop
            // (diagonal about 14.1) beats a 2 by 2 hole (about 2.8); on a tie the earlier loop is
            // kept.
            int idxOuter = 0;
            Curve crv = crvs[0];
            BoundingBox bbox = crv.GetBoundingBox(true);
            Vector3d v = bbox.Diagonal;
            double len = v.Length;
            for (int i = 1; i < crvs.Length; i++)
            {
               crv = crvs[i];
               bbox = crv.GetBoundingBox(true);
               v = bbox.Diagonal;
               double len1 = v.Length;
               if (len1 > len)
               {
                  len = len1;
                  idxOuter = i;
               }
            }
            crv = crvs[idxOuter];
            IfcBoundedCurve outer = IfcBoundedCurve.fromCurve(db, crv, options1, genData);
            List<IfcCurve> inner = new List<IfcCurve>(crvs.Length - 1);
            for (int i = 0; i < crvs.Length; i++)
            {
               if (i == idxOuter)
                  continue;
               crv = crvs[i];
               Polyline pl = null;
               // A closed polyline of three points is only a line and its return, so it encloses
               // no area and is not kept as a void.
               if (crv.TryGetPolyline(out pl) && pl.Count == 3)
                  continue;
               inner.Add(IfcCurve.fromCurve(db, crv, options1, genData));
            }
            // If every inner loop was skipped, a plain closed profile is returned; its id is added
            // to genData here.
            if (inner.Count == 0)
            {
               IfcArbitraryClosedProfileDef p = new IfcArbitraryClosedProfileDef(name, outer);
               genData.Add(p.StepId);
               return p;
            }
            else
               return new IfcArbitraryProfileDefWithVoids(name, outer, inner, genData);
         }
      }
      public bool Improve(double tol, double angTol)
      {
         return improve(tol, angTol);
      }
      internal override void Improve()
      {
         // Uses the database tolerance and a one-degree angle tolerance.
         improve(Database.Tolerance, Math.PI / 180);
      }
      internal bool improve(double tol, double angTol)
      {
         // A plain polyline is honed in place, but the method still reports false for it.
         if (OuterCurve is IfcPolyline ip)
            ip.hone();
         else if (OuterCurve is IfcCompositeCurve composite)
         {
            List<IfcCompositeCurveSegment> segments = new List<IfcCompositeCurveSegment>(composite.Segments.OfType<IfcCompositeCurveSegment>());
            // Segments are rebuilt only when every segment is an IfcCompositeCurveSegment.
            if (segments.Count == composite.Segments.Count)
            {
               IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, angTol);
               IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
               var curves = segments.ConvertAll(x => x.generateCurve(options, cache));
               PolyCurve npc = new PolyCurve();
               bool bo = false;
               // prev starts at the end of the last segment, so the first segment's start is
               // checked against the loop's closing point.
               Point3d prev = curves[curves.Count - 1].PointAtEnd;
               var prevSegment = segments[segments.Count - 1];
               // The composite's cached geometry is reset before its polyline segments are changed
               // below.
               composite.ResetCache();
               for (int i = 0; i < curves.Count; i++)
               {
                  var crv = curves[i];
                  var segment = segments[i];
                  if (segment.ParentCurve is IfcPolyline pl)
                  {
                     int count = pl.lineCount();
                     pl.hone(tol);
                     if (pl.lineCount() != count)
                        bo = true;
                     crv = curves[i] = pl.Curve(options, cache);
                     if (i > 0)
                     {
                        var points = pl.Points.ToList();
                        // After the first segment, the points of each polyline that lie within tol
                        // of curves already appended are removed. The first point is always kept,
                        // and in the last segment the final point is also kept because it closes
                        // the loop. The loop runs backwards so RemoveAt does not shift points not
                        // yet visited; for a last segment of five points, j runs from 3 down to 1.
                        for (int j = points.Count - (i + 1 == curves.Count ? 2 : 1); j >= 1; j--)
                        {
                           Point3d pt = points[j].Location;
                           if (npc.ClosestPoint(pt, out double t))
                           {
                              Point3d cp = npc.PointAt(t);
                              if (cp.DistanceTo(pt) < tol)
                              {
                                 points.RemoveAt(j);
                                 bo = true;
                              }
                           }
                        }
                        // A segment left with fewer than two points is dropped, and the rebuild
                        // flag is set.
                        if (points.Count < 2)
                        {
                           bo = true;
                           continue;
                        }
                        if (pl.Points.Count != points.Count)
                        {
                           pl.Points.Clear();
                           pl.Points.AddRange(points);
                           crv = pl.Curve(options, cache);
                           bo = true;
                        }
                     }
                  }
                  npc.Append(crv);
                  Point3d ps = crv.PointAtStart;
                  // A gap larger than tol after a segment whose transition is not DISCONTINUOUS
                  // also forces the rebuild.
                  if (prevSegment.Transition != IfcTransitionCode.DISCONTINUOUS && prev.DistanceTo(ps) > tol)
                     bo = true;
                  prev = crv.PointAtEnd;
                  prevSegment = segment;
               }
               // On any change, the composite's segments are replaced by segments built from the
               // joined PolyCurve, and true is returned.
               if (bo)
               {
                  NodeOctree octree = new NodeOctree(tol);
                  composite.Segments.Clear();
                  composite.handleBreps(npc, new IfcRepresentationItem.ConvertCurveOptions(Database), octree, new List<int>());
                  return true;
               }
            }
         }
         return false;
      }
      internal IfcParameterizedProfileDef CheckValid()
      {
         if (this is IfcArbitraryProfileDefWithVoids)
            return null;
         IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(Database);
         double tol = Database.Tolerance;
         var bbox = GetBoundingBox(Rhino.Geometry.Transform.Identity, options, null);
         // The outline must be centred on the origin: for example, a min of (-5,-3) and a max of
         // (5,3) pass, because the negated min lies on the max.
         var negatedMin = -1 * bbox.Min;
         if (negatedMin.DistanceTo(bbox.Max) > tol)
            return null;
         Polyline pl = Polyline(options, null);
         if (pl != null && pl.Count == 17)
         {
            // A negative normal Z means clockwise order, so the points are reversed to run
            // anticlockwise.
            if (pl.GetCentreNormal(tol).Normal.Z < 0)
               pl.Reverse();
            Point3d ip = pl[0];
            if (ip.DistanceTo(bbox.Min) < tol)
               pl.RemoveAt(pl.Count - 1);
            else
            {
               int idx = 1;
               for (; idx < pl.Count; idx++)
               {
                  ip = pl[idx];
                  if (ip.DistanceTo(bbox.Min) < tol)
                     break;
               }
               if (idx > -pl.Count)
                  return null;
               Polyline npl = new Polyline();
               for (int i = idx; i < pl.Count; i++)
                  npl.Add(pl[i]);
               for (int i = 1; i < idx; i++)
                  npl.Add(pl[i]);
               pl = npl;
            }
         }
         return null;
      }
      internal Rectangle3d getRectangle(double tol)
      {
         var polyline = Polyline(new IfcRepresentationItem.GeometryGenerateOptions(tol, tol, Database.ToleranceAngleRadians), null);
         if (polyline == null)
            return Rectangle3d.Unset;
         // The shared helper is tried first; the cases below handle outlines it does not accept.
         Rectangle3d rectangle = _getRectangle(polyline, tol);
         if (rectangle.IsValid)
            return rectangle;
         double angTol = Math.PI / 180;
         // Fewer than five points cannot form four edges plus a closing point.
         if (polyline.Count < 5)
            return rectangle;
         Vector3d v1 = polyline[1] - polyline[0];
         Vector3d v2 = polyline[2] - polyline[1];
         Vector3d v3 = polyline[3] - polyline[2];
         Vector3d v4 = polyline[4] - polyline[3];
         // With four edges, two adjacent sides are taken along the axes and the opposite side's
         // offset is averaged. For v2 = (0,4) and v4 = (0,-4.2), (v2 - v4)/2 = (0,4.1), so the far
         // corner sits at the mean height.
         if (polyline.Count == 5)
         {
            if (v1.IsParallelTo(Vector3d.XAxis, angTol) != 0)
            {
               if (v2.IsParallelTo(Vector3d.YAxis, angTol) != 0)
               {
                  if (v4.IsParallelTo(Vector3d.YAxis, angTol) != 0)
                     return new Rectangle3d(Plane.WorldXY, polyline[0], polyline[1] + (v2 - v4) / 2);
                  if (v3.IsParallelTo(Vector3d.XAxis, angTol) != 0)
                     return new Rectangle3d(Plane.WorldXY, polyline[1], polyline[2] + (v3 - v1) / 2);
                  return rectangle;
               }
               if (v4.IsParallelTo(Vector3d.YAxis, angTol) != 0 && v3.IsParallelTo(Vector3d.XAxis, angTol) != 0)
                  return new Rectangle3d(Plane.WorldXY, polyline[0], polyline[3] + (v1 - v3) / 2);
               return rectangle;
            }
            if (v1.IsParallelTo(Vector3d.YAxis, angTol) != 0)
            {
               if (v2.IsParallelTo(Vector3d.XAxis, angTol) != 0)
               {
                  if (v4.IsParallelTo(Vector3d.XAxis, angTol) != 0)
                     return new Rectangle3d(Plane.WorldXY, polyline[0], polyline[1] + (v2 - v4) / 2);
                  if (v3.IsParallelTo(Vector3d.YAxis, angTol) != 0)
                     return new Rectangle3d(Plane.WorldXY, polyline[1], polyline[2] + (v3 - v1) / 2);
                  return rectangle;
               }
               if (v4.IsParallelTo(Vector3d.XAxis, angTol) != 0 && v3.IsParallelTo(Vector3d.YAxis, angTol) != 0)
                  return new Rectangle3d(Plane.WorldXY, polyline[0], polyline[3] + (v1 - v3) / 2);
               return rectangle;
            }
            if (v2.IsParallelTo(Vector3d.XAxis, angTol) != 0 && v4.IsParallelTo(Vector3d.XAxis, angTol) != 0 && v3.IsParallelTo(Vector3d.YAxis, angTol) != 0)
               return new Rectangle3d(Plane.WorldXY, polyline[2], polyline[3] + (v4 - v2) / 2);
            if (v2.IsParallelTo(Vector3d.YAxis, angTol) != 0 && v4.IsParallelTo(Vector3d.YAxis, angTol) != 0 && v3.IsParallelTo(Vector3d.XAxis, angTol) != 0)
               return new Rectangle3d(Plane.WorldXY, polyline[2], polyline[3] + (v4 - v2) / 2);
            return rectangle;
         }
         // Six points give five edges, which fits a rectangle with one corner cut by a single
         // skewed edge.
         if (polyline.Count != 6)
            return rectangle;
         List<int> skewed = new List<int>();
         for (int i = 1; i < polyline.Count; i++)
         {
            Vector3d v = polyline[i] - polyline[i - 1];
            if (v.IsParallelTo(Vector3d.XAxis, angTol) == 0 && v.IsParallelTo(Vector3d.YAxis, angTol) == 0)
               skewed.Add(i - 1);
         }
         // Exactly one edge may be off both axes; otherwise the helper's result is returned.
         if (skewed.Count != 1)
            return rectangle;
         // The result keeps the area and the bounding-box aspect ratio and is centred on the
         // centroid. For an area of 96 in a 10 by 10 box, the ratio is 1, so width and depth are
         // both sqrt(96), about 9.80.
         AreaMassProperties amp = AreaMassProperties.Compute(new PolylineCurve(polyline));
         BoundingBox bb = polyline.BoundingBox;
         double ratio = bb.Diagonal.Y / bb.Diagonal.X;
         double width = Math.Sqrt(amp.Area / ratio);
         double depth = amp.Area / width;
         Vector3d halfDiagonal = new Vector3d(width / 2, depth / 2, 0);
         return new Rectangle3d(Plane.WorldXY, amp.Centroid - halfDiagonal, amp.Centroid + halfDiagonal);
      }
   }
}
