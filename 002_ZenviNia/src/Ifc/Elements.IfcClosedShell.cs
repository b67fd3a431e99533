/*
 * Recognises when a closed shell of planar faces can be described as a simpler solid: an IFC
 * extruded area solid, optionally cut by half-space clips, or a Rhino Extrusion. Both entry points
 * save the face list, swap in the list returned by optimizeFaces, run detection and restore the
 * saved list before returning. Extrusion detection tries specific shapes in turn: a circular
 * cylinder or tube, two capping faces with holes, two matching large caps joined by side faces,
 * and a six-quad block. Its last resort is an extrusion recognised from a brep of the faces, tried
 * only when there are fewer than 150 faces. Detectors signal failure by returning null, so the
 * caller falls through to the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino;
using ZenviNia.Geometry;
using ZenviNia.STEP;
using alveLor;

namespace ZenviNia.Ifc
{

   [Serializable]
   public partial class IfcClosedShell : IfcConnectedFaceSet, IfcSolidOrShell
   {
      internal IfcClosedShell() : base() { }
      public IfcClosedShell(IEnumerable<IfcFace> faces) : base(faces)
      {
      }
      
   internal IfcClosedShell(DatabaseIfc db, IfcClosedShell s, DuplicateOptions o) : base(db, s, o) { }
   /// <summary>
   /// Collects faces that are face surfaces lying on an IfcPlane; any other face type is skipped
   /// and CfsFaces itself is not changed.
   /// </summary>
   internal List<IfcFace> getPlanarFaces()
   {
      List<IfcFace> results = new List<IfcFace>();
      foreach (IfcFace f in CfsFaces)
      {
         IfcFaceSurface fs = f as IfcFaceSurface;
         if (fs == null || !(fs.FaceSurface is IfcPlane))
            continue;
         results.Add(f);
      }
      return results;
   }

      internal IfcClosedShell(DatabaseIfc db, Mesh m) : base(db, m) { }
      internal IfcClosedShell(DatabaseIfc db, Mesh m, IfcRepresentationItem.GeometryToIfcOptions o) : base(db, m, o) { }
      public Rhino.Geometry.Brep getBrep(int maxFaces, double tol, double angTol) { return getBrep(maxFaces, false, tol, angTol); }
      /// <summary>
      /// Searches for a prism. The candidate base face has an outline of n edges, the shell has n
      /// plus 2 faces, and a parallel face with the same edge count lies opposite. The largest
      /// qualifying face becomes the profile of an IfcExtrudedAreaSolid, and the remaining tilted
      /// faces clip it through nested IfcBooleanClippingResult items. Returns null when no pair
      /// qualifies.
      /// </summary>
      internal IfcGeometricRepresentationItem buildFacetedBRep(IfcRepresentationItem.GeometryOptions options)
      {
         DatabaseIfc db = Database;
         // Copied before optimization so the original faces can be put back at the end; the
         // optimized faces are used only for this search.
         List<IfcFace> oldCfsFaces = CfsFaces.ToList();
         NodeOctree ot = new NodeOctree(Database.Tolerance);
         // When optimizeFaces returns null the current faces stay in place.
         List<IfcFace> newCfsFaces = optimizeFaces(new IfcRepresentationItem.GeometryOptimizeOptions(options), ot);
         if (newCfsFaces != null)
         {
            mCfsFaces.Clear();
            mCfsFaces.AddRange(newCfsFaces);
         }
         IfcGeometricRepresentationItem brep = null;
         SET<IfcFace> cfsFaces = CfsFaces;
         double angle = options.AngleTolerance, tol = options.Tolerance;
         List<Plane> planes = new List<Plane>();
         List<Polyline> polylines = new List<Polyline>();
         List<double> areas = new List<double>();
         IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(options);
         // Only each face's first ordered bound is used, so holes play no part; faces whose
         // outline or plane cannot be built are dropped.
         foreach (IfcFace face in cfsFaces)
         {
            Polyline pl0 = face.OrderedBounds()[0].Bound.Polyline(tol);
            if (pl0 == null)
               continue;
            Plane plane = CurvePolylineTools.PolylinePlane(pl0, tol);
            if (!plane.IsValid)
               continue;
            double area = AreaMassProperties.Compute(new PolylineCurve(pl0)).Area;
            // Insertion keeps the three lists parallel and sorted by descending area. With areas
            // 12, 6, 6, a new area 8 stops at index 1 because 6 < 8, giving 12, 8, 6, 6. An equal
            // area goes after the existing ones.
            int j = 0;
            for (; j < areas.Count; j++)
               if (areas[j] < area)
                  break;
            areas.Insert(j, area);
            polylines.Insert(j, pl0);
            planes.Insert(j, plane);
         }
         for (int i = 0; i < polylines.Count; i++)
         {
            if (brep != null)
               break;
            Polyline pl0 = polylines[i];
            // An n-edged profile gives n side faces plus two caps; for a box, 4 + 2 = 6 faces.
            if (pl0.SegmentCount + 2 == cfsFaces.Count)
            {
               Plane plane0 = planes[i];
               for (int j = i + 1; j < polylines.Count; j++)
               {
                  if (polylines[j].SegmentCount == pl0.SegmentCount)
                  {
                     // The opposite cap needs the same edge count and a normal parallel or
                     // antiparallel to plane0 within the angle tolerance.
                     if (planes[j].Normal.IsParallelTo(plane0.Normal, angle) != 0)
                     {
                        Point3d pt = Point3d.Unset;
                        // The height of the opposite cap's first vertex above plane0 gives the
                        // depth. When that vertex lies below, flipping the Y axis reverses the
                        // normal so the extrusion heads toward that cap.
                        plane0.RemapToPlaneSpace(polylines[j][0], out pt);
                        if (pt.Z < 0)
                           plane0 = new Plane(plane0.Origin, plane0.XAxis, -plane0.YAxis);
                        // Expresses the profile in plane0's local coordinates, matching the
                        // placement built from plane0 below.
                        pl0.Transform(Transform.ChangeBasis(Plane.WorldXY, plane0));
                        List<Plane> clips = new List<Plane>();
                        for (int k = 0; k < polylines.Count; k++)
                        {
                           if (k == i || k == j)
                              continue;
                           Plane plk = planes[k];
                           // Side faces perpendicular to the cap are already produced by the
                           // extrusion; every other face becomes a clipping plane.
                           if (plk.Normal.IsPerpendicularTo(plane0.Normal))
                              continue;
                           // Clipping is accepted only for four-edged profiles; any other profile
                           // that has a tilted face raises this exception.
                           if (pl0.SegmentCount != 4)
                              throw new Exception(Constants.NOT_EXPECTED_GEOMETRY_EXCEPTION);
                           clips.Add(plk);
                        }
                        // Depth is the absolute height found above, so a cap vertex at local Z =
                        // -3 gives a depth of 3.
                        IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid(IfcProfileDef.ConvertCurve(db, "", new PolylineCurve(pl0), cco, new List<int>()), new IfcAxis2Placement3D(db, plane0, new List<int>()), Math.Abs(pt.Z));
                        brep = eas;
                        if (clips.Count <= 0)
                           break;
                        // Each further clip wraps the previous result, so three planes give
                        // clip(clip(clip(extrusion))).
                        IfcBooleanClippingResult bcr = new IfcBooleanClippingResult(eas, new IfcHalfSpaceSolid(db, clips[0], false, new List<int>()));
                        brep = bcr;
                        for (int k = 1; k < clips.Count; k++)
                        {
                           bcr = new IfcBooleanClippingResult(bcr, new IfcHalfSpaceSolid(db, clips[k], false, new List<int>()));
                           brep = bcr;
                        }

                        break;
                     }
                  }
               }


            }
         }

         // Puts back the faces saved before optimization.
         CfsFaces.Clear();
         CfsFaces.AddRange(oldCfsFaces);
         return brep;
      }
      /// <summary>
      /// Runs getExtrusions on the optimized faces, then restores the original list. The ref brep
      /// may receive the fallback brep built along the way.
      /// </summary>
      internal Extrusion buildExtrusion(double s, Transform t, ref Brep brep, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
      {
         List<IfcFace> cfsFaces = CfsFaces.ToList();
         {
            NodeOctree ot = new NodeOctree(Database.Tolerance);
            List<IfcFace> newCfsFaces = optimizeFaces(new IfcRepresentationItem.GeometryOptimizeOptions((IfcRepresentationItem.GeometryOptions)options), ot);
            if (newCfsFaces != null)
            {
               CfsFaces.Clear();
               CfsFaces.AddRange(newCfsFaces);
            }
         }
         Extrusion extr = null;
         // Fewer than three faces cannot enclose a solid, so detection is skipped and null is
         // returned.
         if (mCfsFaces != null && mCfsFaces.Count > 2)
            extr = getExtrusions(s, t, ref brep, options, cache);
         // Restores the saved faces and resets mOptimized to false whether or not an extrusion was
         // found; getExtrusions catches every exception, so this point is always reached.
         mCfsFaces.Clear();
         mCfsFaces.AddRange(cfsFaces);
         mOptimized = false;
         return extr;
      }



      /// <summary>
      /// Tries the detectors in order and returns the first success. Any exception is swallowed and
      /// yields null, and brep keeps whatever was last assigned to it.
      /// </summary>
      private Extrusion getExtrusions(double scale, Transform trans, ref Brep brep, IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
      {
         try
         {
            
            // Handles circular cylinders and tubes first; on null the general checks below follow.
            Extrusion extr = getExtrusion(scale, trans, options);
            if (extr != null)
               return extr;
            SET<IfcFace> cfsFaces = CfsFaces;
            List<Polyline> sPolylines = new List<Polyline>();
            List<Polyline> lPolylines = new List<Polyline>();
            List<Plane> bbPlanes = new List<Plane>();
            bool isSimpleFace = true, error = false;
            double angle = options.AngleTolerance, tol = options.Tolerance;
            // Sorts faces by outline size. Five points is a closed four-edge loop and goes to
            // sPolylines. More points marks a large cap, stored in lPolylines with its plane in
            // bbPlanes. Setting error skips every shape test and leads to the brep fallback at l0.
            foreach (IfcFace ff in cfsFaces)
            {
               List<IfcFaceBound> bounds = ff.OrderedBounds();
               if (bounds.Count != 1)
               {
                  // A face with several bounds sends the whole shell to getExtrusionGeneral, whose
                  // result is placed with trans.
                  extr = getExtrusionGeneral(cfsFaces, options);
                  if (extr != null)
                  {
                     extr.Transform(trans);
                     return extr;
                  }
                  isSimpleFace = false;
                  error = true;
                  break;
               }
               Polyline cl = bounds[0].Bound.Polyline(tol);
               if (cl == null)
               {
                  isSimpleFace = false;
                  error = true;
                  break;
               }
               Plane plane = CurvePolylineTools.PolylinePlane(cl, tol);
               if (!plane.IsValid)
               {
                  isSimpleFace = false;
                  error = true;
                  break;
               }
               if (cl.Count == 5)
                  sPolylines.Add(cl);
               else if (cl.Count > 5)
               {
                  // A third large outline ends the scan without setting error, so the two-cap test
                  // below can still run on the first two.
                  if (lPolylines.Count == 2)
                  {
                     isSimpleFace = false;
                     break;           
                  }
                  bbPlanes.Add(plane);
                  lPolylines.Add(cl);
               }
               else
               {
                  // Outlines under five points clear isSimpleFace, but the scan continues so the
                  // second test below can accept them as side faces.
                  isSimpleFace = false;
               }
            }
            bool simplefaces = false;
            // Second test for shells whose faces are not all quads. The shell still counts as two
            // capped ends if every face under six points has all of its vertices on one cap plane
            // or the other within tol; simplefaces records that this passed.
            if (!isSimpleFace && !error  && lPolylines.Count==2)
            {
               isSimpleFace =true;
               foreach (IfcFace ff in cfsFaces)
               {
                  Polyline cl = ff.Bounds.First().Bound.Polyline(tol);
                  if (cl.Count < 6)
                  {
                     Point3d pt0 = Point3d.Unset, pt1 = Point3d.Unset;
                     foreach (Point3d pt in cl)
                     {
                        bbPlanes[0].RemapToPlaneSpace(pt, out pt0);
                        bbPlanes[1].RemapToPlaneSpace(pt, out pt1);
                        if (Math.Abs(pt0.Z) > tol && Math.Abs(pt1.Z) > tol)
                        {
                           isSimpleFace = false;
                           break;
                        }
                     }
                     if (!isSimpleFace)
                        break;
                  }
               }
               if (isSimpleFace)
               {
                  simplefaces = true;
               }
            }
            if (isSimpleFace)
            {
               if (lPolylines.Count == 2)
               {
                  Vector3d zv = bbPlanes[0].ZAxis;
                  // The caps must be parallel within the fixed radian tolerance; otherwise only
                  // the six-quad test below remains.
                  if (zv.IsParallelTo(bbPlanes[1].ZAxis, 0.0017453292519943296) != 0)
                  {
                     Polyline bb0 = lPolylines[0];
                     Polyline bb1 = lPolylines[1];

                     // Caps with different vertex counts are compared through the polycurves
                     // returned by extractSemiRegularPolycurve; any mismatch goes to the brep
                     // fallback at l0.
                     if (bb0.SegmentCount != bb1.SegmentCount)
                     {
                        PolyCurve pc0 = bb0.extractSemiRegularPolycurve(Math.PI / 6, tol, 1.5);
                        PolyCurve pc1 = bb1.extractSemiRegularPolycurve(Math.PI / 6, tol, 1.5);
                        if (pc0 != null && pc1 != null && pc0.SegmentCount == pc1.SegmentCount)
                        {
                           Point3d pt_ = Point3d.Unset;
                           Plane plane = bbPlanes[0];
                           // Measures the second cap's height above the first. A negative height
                           // flips the plane and the sign so that depth stays positive and the
                           // normal points to the second cap.
                           plane.RemapToPlaneSpace(bbPlanes[1].Origin, out pt_);
                           if (pt_.Z < 0)
                           {
                              plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
                              pt_.Z *= -1;
                           }
                           // Moving the second cap back by that height puts it on the first cap's
                           // plane, where GetMaxDist against the first must stay below tol.
                           pc1.Translate(-pt_.Z * plane.ZAxis);
                           double threshold = pc0.GetMaxDist(pc1, tol);
                           if (threshold < tol)
                           {
                              pc0.Transform(Transform.ChangeBasis(Plane.WorldXY, plane));
                              Extrusion extru = new Extrusion();
                              extru.SetOuterProfile(pc0.ensure3dPoly(tol), true); 
                              extru.SetPathAndUp(plane.Origin, plane.Origin + plane.Normal * pt_.Z, plane.YAxis);
                              return extru;
                           }
                        }
                        goto l0;
                     }
                     else if (simplefaces == false && (bb0.SegmentCount != sPolylines.Count || cfsFaces.Count != (sPolylines.Count + 2)))
                        goto l0;
                     // The offset from the first cap's start vertex to the nearest vertex of the
                     // other cap must run along the cap normal, which rejects oblique prisms.
                     // Removing that offset must then make the caps coincide.
                     Vector3d vector = bb1[bb1.ClosestIndex(bb0[0])] - bb0[0];
                     zv = bbPlanes[0].ZAxis;
                     if (zv.IsParallelTo(vector, 0.0017453292519943296) == 0)
                        goto l0;
                     bb1.Transform(Transform.Translation(-vector));
                     isSimpleFace = bb0.GetMaxDist(bb1, tol) < tol;
                     if (!isSimpleFace)
                        goto l0;
                     // X runs along the first edge and Y is the offset crossed with that edge, so
                     // X cross Y points along the offset itself.
                     Plane pl = new Plane(bb0[0], bb0[1] - bb0[0], Vector3d.CrossProduct(vector, bb0[1] - bb0[0]));
                     bb0.Transform(Transform.ChangeBasis(Plane.WorldXY, pl));
                     // Dropping local Z puts the profile exactly in the XY plane. A semi-regular
                     // polycurve is used when one can be extracted; otherwise the flat polyline is
                     // used.
                     bb0 = new Polyline(bb0.Select(x => new Point3d(x.X, x.Y, 0)));
                     Extrusion extru2 = new Extrusion();
                     PolyCurve temp = bb0.extractSemiRegularPolycurve(Math.PI / 6, tol, 1.3);
                     if (temp != null)
                        extru2.SetOuterProfile(temp, true);
                     else
                        extru2.SetOuterProfile(new PolylineCurve(bb0), true);
                     extru2.SetPathAndUp(pl.Origin, pl.Origin + vector, pl.YAxis);
                     return extru2;
                  }
               }

               // Six quads form a block whose opposite faces are parallel. Sorting by bounding-box
               // diagonal puts the smallest faces first, or last when ExtrusionFaceBased is set,
               // so the first qualifying pair decides the direction.
               if (sPolylines.Count == 6)
               {
                  sPolylines = sPolylines.OrderBy(x => x.BoundingBox.Diagonal.Length).ToList();
                  if (options.ExtrusionFaceBased)
                     sPolylines.Reverse();
                  List<Plane> sPlanes = new List<Plane>(6);
                  for (int i = 0; i < 6; i++)
                     sPlanes.Add(CurvePolylineTools.PolylinePlane(sPolylines[i], tol));
                  for (int i = 0; i < 5; i++)
                  {
                     Plane pi = sPlanes[i];
                     Polyline pli = sPolylines[i];
                     for (int j = i + 1; j < 6; j++)
                     {
                        Plane pj = sPlanes[j];
                        if (pi.ZAxis.IsParallelTo(pj.ZAxis, angle) != 0)
                        {
                           Polyline plj = sPolylines[j];
                           Point3d pt = Point3d.Unset;
                           pi.RemapToPlaneSpace(plj[0], out pt);
                           Vector3d vec = pi.Normal * pt.Z;
                           isSimpleFace = true;
                           // Vertices 1 to 3 of face i must sit at the pair's separation from face
                           // j's outline; for faces 2 apart, each distance must be 2 within tol. A
                           // failure abandons this i and moves on to the next.
                           for (int k = 1; k < 4; k++)
                           {
                              Point3d pt0 = plj.ClosestPoint(pli[k]);
                              if (Math.Abs(pt0.DistanceTo(pli[k]) - vec.Length) > tol)
                              {
                                 isSimpleFace = false;
                                 break;
                              }
                           }
                           if (!isSimpleFace)
                              break;
                           // When the offset is antiparallel to world Z, the pair is swapped so
                           // the profile comes from face j and the offset points up.
                           if (vec.IsParallelTo(Vector3d.ZAxis, 0.0017453292519943296) == -1)
                           {
                              vec = -vec;
                              pli = plj;
                              pi = pj;
                           }
                           // The profile and the path ends are both transformed by trans and then
                           // scaled about the world origin, so they stay consistent.
                           pli.Transform(trans);
                           // after  verification that extrusion can be generated
                           PolylineCurve pc = new PolylineCurve(pli); pc.Scale(scale);

                           Point3d pt1 = pi.Origin;
                           Point3d pt2 = pt1 + vec;
                           pt1.Transform(trans); pt2.Transform(trans);
                           pt2 *= scale; pt1 *= scale;
                           // The plane's normal is the extrusion direction, and the profile is
                           // mapped into its local coordinates.
                           Plane pl = new Plane(pt1, pt2 - pt1);
                           pc.Transform(Transform.ChangeBasis(Plane.WorldXY, pl));
                           Extrusion extru = new Extrusion();
                           extru.SetOuterProfile(pc.ensure3dPoly(tol), true);
                           extru.SetPathAndUp(pl.Origin, pt2, pl.YAxis);
                           return extru;

                        }
                     }
                  }

                  // No parallel pair of quads qualified, so a brep is built; with fewer than 150
                  // faces the fallback below replaces it.
                  brep= getBrep(options,false, cache);
                  brep.Transform(trans);
               }
            }
         l0:
            if (cfsFaces.Count < 150)// if too many faces (in general is a non-extrusion brep, because too many sampling points
            {
               // The ref brep is replaced by this brep, transformed and scaled, which is then
               // searched for an extrusion using DeviationTolerance.
               brep = getBrepWorker(options, cache);
               if (brep != null)
               {
                  brep.Transform(trans); brep.Scale(scale);
                  extr = IfcExtrudedAreaSolid.extrusionFromBrep(brep, tol, false, options.DeviationTolerance);
                  if (extr != null)
                     return extr;
               }
            }
         }
         catch (Exception)
         {

         }
         // Reached when every detector failed or an exception was caught.
         return null;
      }
      /// <summary>
      /// Recognises a circular cylinder or tube. It needs exactly two caps with more than six
      /// outline points, each with at most one inner loop, and side faces of at most six points
      /// with a single bound. Vertices must lie at the outer or inner radius from a shared axis
      /// within DeviationTolerance. Returns circles extruded along that axis, transformed and
      /// scaled, or null.
      /// </summary>
      internal Extrusion getExtrusion(double scale, Transform trans, IfcRepresentationItem.GeometryOptions options)
      {
         SET<IfcFace> cfsFaces = CfsFaces;
         List<Polyline> polylines0 = new List<Polyline>();
         List<Polyline> polylines1 = new List<Polyline>();
         List<Polyline> polylines2 = new List<Polyline>();

         double tol = options.Tolerance;
         foreach (IfcFace face in cfsFaces)
         {
            List<IfcFaceBound> bounds = face.OrderedBounds();
            if (bounds.Count > 2)
            {
               return null;
            }
            Polyline pl = bounds[0].Bound.Polyline(tol);
            if (pl == null)
               return null;
            // An inner loop, if present, also needs seven points. polylines2 stores it, or null,
            // so its entries stay aligned with polylines0.
            if (pl.Count > 6)
            {
               polylines0.Add(pl);
               if (bounds.Count > 1)
               {
                  pl = bounds[1].Bound.Polyline(tol);
                  if (pl == null || pl.Count < 7)
                     return null;
                  polylines2.Add(pl);
               }
               else
                  polylines2.Add(null);
            }
            else
            {
               if (bounds.Count > 1)
                  return null;
               polylines1.Add(pl);
            }
         }
         if (polylines0.Count != 2)
            return null;
         Polyline pll0 = polylines0[0];
         // A circle is fitted through three spread vertices; with 24 segments these are vertices
         // 0, 12 and 18.
         int i = pll0.SegmentCount >> 1;
         int j = (int)((pll0.SegmentCount * 3) / 4.0);
         Arc arc = new Arc(pll0[0], pll0[i], pll0[j]);
         Arc arc2 = Arc.Unset;
         // The outline's bounding box in the arc's plane must be near square, with height over
         // width between 0.95 and 1.05; 10 wide by 10.3 high gives 1.03 and passes.
         BoundingBox bb = new PolylineCurve(pll0).GetBoundingBox(arc.Plane);
         double dx = bb.Max.X - bb.Min.X;
         if (dx < options.DeviationTolerance)// two close to each other
            return null;
         double dxy = (bb.Max.Y - bb.Min.Y) / dx;
         if (dxy < 0.95 || dxy > 1.05)//not circular
            return null;
         // Skips index 0, which is one of the three points the arc was fitted through, and the
         // last index.
         for (int k = 1; k < pll0.Count - 1; k++)
            if (Math.Abs(pll0[k].DistanceTo(arc.Center) - arc.Radius) > options.DeviationTolerance)
               return null;

         // The axis starts at the circle centre along the fitted normal; it is later cut where it
         // meets the second cap's plane.
         Line crv = new Line(arc.Center, arc.Plane.Normal);
         Polyline pll1 = polylines0[1];
         i = pll1.SegmentCount >> 1;
         j = (int)((pll1.SegmentCount * 3) / 4.0);
         // The second cap's plane uses the same index positions and must be parallel or
         // antiparallel to the first.
         Plane plane = new Plane(pll1[0], pll1[i], pll1[j]);
         Vector3d vec = plane.ZAxis;
         if (vec.IsParallelTo(arc.Plane.ZAxis, 0.0017453292519943296) == 0)
            return null;
         double ch1 = 0;
         // ch1 is the axis parameter at the second cap's plane. The axis is rebuilt to end there,
         // which fixes the extrusion length.
         Intersection.LinePlane(crv, plane, out ch1);
         crv = new Line(arc.Center, crv.PointAt(ch1));
         // Second-cap vertices are measured against the unbounded axis line.
         for (int k = 0; k < pll1.Count; k++)
         {
            if (Math.Abs(pll1[k].DistanceTo(crv.ClosestPoint(pll1[k], false)) - arc.Radius) > options.DeviationTolerance)
               return null;
         }

         Extrusion extr = new Extrusion();
         // The outer radius is scaled here, and the inner radius added below is scaled too.
         extr.SetOuterProfile(new ArcCurve(new Circle(Plane.WorldXY, arc.Radius * scale)), true);

         // pt1 lies one unit along the arc plane's Y axis, so after transformation pt1 - pt0 gives
         // the path's up direction.
         Point3d pt0 = arc.Center;
         Point3d pt2 = crv.To;
         Point3d pt1 = arc.Center + arc.Plane.YAxis;
         // Only the first cap's inner loop is checked. It must share the outer circle's centre, be
         // near square in its own plane and keep its vertices at its own radius from that centre.
         pll0 = polylines2[0];
         if (pll0 != null)
         {
            i = pll0.SegmentCount >> 1;
            j = (int)((pll0.SegmentCount * 3) / 4.0);
            arc2 = new Arc(pll0[0], pll0[i], pll0[j]);
            if (arc2.Center.DistanceTo(arc.Center) > options.DeviationTolerance)
               return null;
            bb = new PolylineCurve(pll0).GetBoundingBox(arc2.Plane);
            dx = bb.Max.X - bb.Min.X;
            if (dx < options.DeviationTolerance)// close points
               return null;
            dxy = (bb.Max.Y - bb.Min.Y) / dx;
            if (dxy < 0.95 || dxy > 1.05)
               return null;
            for (int k = 1; k < pll0.Count - 1; k++)
               if (Math.Abs(pll0[k].DistanceTo(arc.Center) - arc2.Radius) > options.DeviationTolerance)
                  return null;
            extr.AddInnerProfile(new ArcCurve(new Circle(Plane.WorldXY, arc2.Radius * scale)));
         }



         // A side vertex may sit on either circle. With no inner loop, arc2 stays unset, so only
         // the outer radius passes.
         for (int k = 0; k < polylines1.Count; k++)
         {
            pll1 = polylines1[k];
            for (int h = 0; h < pll1.Count; h++)
            {
               Point3d pt = pll1[h];
               Point3d pt3 = crv.ClosestPoint(pt, true);
               double dist = pt.DistanceTo(pt3);
               if (Math.Abs(dist - arc.Radius) > options.DeviationTolerance)
               {
                  if (!arc2.IsValid || Math.Abs(dist - arc2.Radius) > options.DeviationTolerance)
                     return null;
               }
            }
         }
         // Path ends are transformed by trans and then scaled about the world origin.
         pt0.Transform(trans);
         pt2.Transform(trans);
         pt1.Transform(trans);
         extr.SetPathAndUp(pt0 * scale, pt2 * scale, pt1 - pt0);

         return extr;
      }
      /// <summary>
      /// Handles shells with exactly two multi-bound faces that have equal bound counts. Every
      /// vertex of the single-bound faces must lie on one cap plane or the other within Tolerance.
      /// Building is tried with the first cap as base, then with the second when that fails and the
      /// caps are not parallel.
      /// </summary>
      private Extrusion getExtrusionGeneral(SET<IfcFace> cfsFaces, IfcRepresentationItem.GeometryOptions options)
      {
         double tol = options.Tolerance;
         List<List<IfcFaceBound>> boundsLists = new List<List<IfcFaceBound>>();
         NodeOctree ot = new NodeOctree(tol);
         foreach (IfcFace ff in cfsFaces)
         {
            List<IfcFaceBound> bounds = ff.OrderedBounds();
            // Single-bound faces only supply points for the plane test; an outline that cannot be
            // built fails the whole check.
            if (bounds.Count == 1)
            {
               Polyline cl = bounds[0].Bound.Polyline(tol);
               if (cl == null)
                  return null;
               ot.addPoints(cl);
            }
            else
               boundsLists.Add(bounds.ToList());
         }
         if (boundsLists.Count == 2 && boundsLists[0].Count == boundsLists[1].Count)
         {
            Polyline cl0 = boundsLists[0][0].Bound.Polyline(tol);
            Polyline cl1 = boundsLists[1][0].Bound.Polyline(tol);
            if (cl0 != null && cl1 != null)
            {
               // Cap planes are fitted from the first bound of each multi-bound face, using
               // DeviationTolerance.
               Plane plane0 = CurvePolylineTools.PolylinePlane(cl0, options.DeviationTolerance), plane1 = CurvePolylineTools.PolylinePlane(cl1, options.DeviationTolerance);
               if (!plane0.IsValid || !plane1.IsValid)
                  return null;
               Point3d pt = Point3d.Unset;
               foreach (Point3d p in ot.getLocations())
               {
                  plane0.RemapToPlaneSpace(p, out pt);
                  if (Math.Abs(pt.Z) > options.Tolerance)
                  {
                     plane1.RemapToPlaneSpace(p, out pt);
                     if (Math.Abs(pt.Z) > options.Tolerance)
                        return null;
                  }
               }

               List<Polyline> cls0 = boundsLists[0].ConvertAll(x => x.Bound.Polyline(tol));
               List<Polyline> cls1 = boundsLists[1].ConvertAll(x => x.Bound.Polyline(tol));
               Extrusion extr1 = getExtrusion(plane0, cl0, cls0, cl1, cls1, plane1, options);
               if (extr1 == null)
               {
                  if (plane0.Normal.IsParallelTo(plane1.Normal, 0.0017453292519943296) == 0)
                  {
                     extr1 = getExtrusion(plane1, cl1, cls1, cl0, cls0, plane0, options);
                  }
               }

               return extr1;
            }
         }

         return null;
      }
      /// <summary>
      /// Builds an extrusion from base plane p0 toward cap plane pp. The opposite cap's outline and
      /// holes, projected onto p0, must match the base's outline and holes one to one within
      /// DeviationTolerance. The path runs along p0's normal to pp, with a miter at the end when pp
      /// is tilted.
      /// </summary>
      private Extrusion getExtrusion(Plane p0, Polyline cl0, List<Polyline> cls0, Polyline cl1, List<Polyline> cls1, Plane pp, IfcRepresentationItem.GeometryOptions options)
      {
         // cl1 is copied before projection, so the polyline the caller passed is left unchanged.
         Transform trans = Transform.PlanarProjection(p0);
         Polyline cl11 = new Polyline(cl1);
         cl11.Transform(trans);
         if (cls0.Count != cls1.Count)
            return null;
         // outer profiles
         double angle = Math.PI / 6, tol = 5;
         // Both outer outlines go through extractSemiRegularPolycurve with angle π/6 and the value
         // 5 held in tol. If either returns null or the two differ, the raw polylines are compared
         // instead.
         var pc3 = cl0.extractSemiRegularPolycurve(angle, options.DeviationTolerance, tol);
         var pc4 = cl11.extractSemiRegularPolycurve(angle, options.DeviationTolerance, tol);

         if (pc3 == null || pc4 == null || !(pc3.GetMaxDist(pc4, options.DeviationTolerance) < options.DeviationTolerance))
         {
            if (cl0.GetMaxDist(cl11, options.DeviationTolerance) > options.DeviationTolerance)
               return null;
         }
         List<Polyline> cls2 = new List<Polyline>(); //to be safe, do not overwrite the list of polylines of the ifcFace
         cls2.AddRange(cls0);
         //inner profiles
         List<PolyCurve> pc1 = new List<PolyCurve>(), pc2 = new List<PolyCurve>(); 
         // Starts at 1 because index 0 is the bound already used as the outline; a null hole on
         // either side rejects the shell.
         for (int i = 1; i < cls0.Count; i++)
         {
            if (cls0[i] == null)
               return null;
            if (cls1[i] == null)
               return null;
            pc1.Add(cls0[i].extractSemiRegularPolycurve(angle, options.DeviationTolerance, tol));
         }
         // cls2 and pc2 are worklists, and matched entries are removed so each base hole pairs
         // with at most one opposite hole. pc2[j - 1] lines up with cls2[j] because cls2 keeps the
         // outline at index 0.
         pc2.AddRange(pc1);

         // remove inner profiles already considered
         for (int i = 1; i < cls1.Count; i++)
         {
            // Each projected opposite hole must match a remaining base hole, first by polycurve
            // distance and then by raw polyline distance; an unmatched hole rejects the shell.
            Polyline cl1i = new Polyline(cls1[i]); cl1i.Transform(trans);
            bool simpleFace = false;
            for (int j = 1; j < cls2.Count; j++)
            {
               Polyline cpl = cls2[j]; PolyCurve pc5 = pc2[j - 1];
               PolyCurve pc6 = cl1i.extractSemiRegularPolycurve(angle, options.DeviationTolerance, tol);
               if (pc5 != null && pc6 != null && pc5.GetMaxDist(pc6, options.DeviationTolerance) < options.DeviationTolerance)
               {
                  simpleFace = true;
               }
               else if (cl1i.GetMaxDist(cpl, options.DeviationTolerance) < options.DeviationTolerance)
               {
                  simpleFace = true;
               }
               if (simpleFace)
               {
                  cls2.RemoveAt(j);
                  pc2.RemoveAt(j - 1);
                  break;
               }
            }
            if (!simpleFace)
               return null;
         }

         // pt is where the normal through p0's origin meets pp. If pt lies below p0, the plane is
         // flipped so the extrusion runs toward pp.
         double ch = 0;
         Line l = new Line(p0.Origin, p0.Origin + p0.Normal);
         Intersection.LinePlane(l, pp, out ch);
         Point3d pt = l.PointAt(ch), pt0 = Point3d.Unset;
         p0.RemapToPlaneSpace(pt, out pt0);
         if (pt0.Z < -options.Tolerance)
            p0 = new Plane(p0.Origin, p0.XAxis, -p0.YAxis);
         Extrusion extr = new Extrusion();
         
         // Maps the outline into p0's local coordinates, preferring the semi-regular polycurve
         // over the raw outline.
         if (pc3 != null)
         {
            pc3.Transform(Transform.ChangeBasis(Plane.WorldXY, p0));
            extr.SetOuterProfile(pc3.ensure3dPoly(options.Tolerance), true);
         }
         else
         {
            cl0.Transform(Transform.ChangeBasis(Plane.WorldXY, p0));
            extr.SetOuterProfile(new PolylineCurve(cl0).ensure3dPoly(options.Tolerance), true);
         }

         // Holes come from the base cap. A null polycurve falls back to a copy of the hole
         // polyline, mapped into p0's frame and flattened to Z = 0.
         for (int i = 1; i < cls0.Count; i++)
         {
            PolyCurve pc7 = pc1[i - 1];
            if (pc7!=null)
            {
               pc7.Transform(Transform.ChangeBasis(Plane.WorldXY, p0));
               extr.AddInnerProfile(pc7.ensure3dPoly(options.Tolerance));
            }
            else
            {
               Polyline cpl = new Polyline(cls0[i]);
               cpl.Transform(Transform.ChangeBasis(Plane.WorldXY, p0));
               extr.AddInnerProfile(new PolylineCurve(cpl.ConvertAll(x=>new Point3d (x.X, x.Y, 0.0)))); 
            }
         }
         
         // The path ends at pt on pp, so the extrusion length is the distance from p0's origin to
         // that point.
         extr.SetPathAndUp(p0.Origin, pt, p0.YAxis);
         Vector3d normal = p0.Normal;
         // For caps that are not parallel, pp's normal is expressed in p0's local frame and set as
         // the end miter normal, which slants the end face to lie on pp.
         if (normal.IsParallelTo(pp.Normal, 0.0017453292519943296) == 0)
         {
            Point3d normal_ = p0.Origin + pp.Normal;

            p0.RemapToPlaneSpace(normal_, out normal_);
            extr.MiterPlaneNormalAtEnd = new Vector3d(normal_.X, normal_.Y, normal_.Z);
         }

         return extr;
      }

   }
}
