/*
 * Turns a faceted solid, a single closed shell of polygon faces, into Rhino geometry and also
 * repairs that shell in place. convertToBrep welds nearby vertices with an octree, sorts each face
 * into outer and inner loops with a plane, builds one planar Brep per face and joins the pieces.
 * getBrepWorker uses that result and falls back to the base class. convertFacetedBrep first tries
 * getBrepWorker; if the result is not a valid manifold solid, it edits the shell's shared points,
 * loops and faces and tries again. RemoveDegenerate edits the same shell by dropping short edges
 * and splitting faces along edges taken from other faces. Other members convert the solid for
 * later releases, mesh it, bound it, move its points or replace it with optimized items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using gg = welreLix;
using Rhino.Geometry;
using ZenviNia.Geometry;

namespace ZenviNia.Ifc
{
    /// <summary>
    /// A solid whose boundary is the closed shell reached through Outer and mOuter. The conversion
    /// and repair code below only works with faces whose bounds are IfcPolyLoop.
    /// </summary>
    [Serializable()]
    public class IfcFacetedBrep : IfcManifoldSolidBrep
    {
        #region Constructors
        internal IfcFacetedBrep()
        { }
        /// <summary>
        /// Copies an existing faceted Brep into database m; all the work is done by the base
        /// constructor.
        /// </summary>
        internal IfcFacetedBrep(DatabaseIfc m, IfcFacetedBrep f, DuplicateOptions options) : base(m, f, options) { }
        public IfcFacetedBrep(IfcClosedShell c) : base(c) { }
        /// <summary>
        /// Builds the closed shell from a Rhino mesh, using the database's own tolerance for the
        /// conversion options.
        /// </summary>
        public IfcFacetedBrep(DatabaseIfc db, Rhino.Geometry.Mesh mesh) : this(db, mesh, new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db)) { }
        internal IfcFacetedBrep(DatabaseIfc db, Rhino.Geometry.Mesh mesh, IfcRepresentationItem.GeometryToIfcOptions options) : base(new IfcClosedShell(db, mesh, options)) { }
        #endregion

        #region Methods
        /// <summary>
        /// Returns null for IFC4 and earlier. For later releases, the faces of the outer shell are
        /// triangulated into a tessellated face set at the settings tolerance and marked closed
        /// with IfcLogicalEnum.TRUE. The new item is passed to ReplaceDatabase and then returned.
        /// If triangulation gives null, the method also returns null.
        /// </summary>
        internal override IfcRepresentationItem convertForRelease(IfcRoot.ReleaseConversionOptions options)
        {
            if (options.Release <= ReleaseVersion.IFC4)
                return null;
            IfcConnectedFaceSet cfs = Outer;
            IfcTessellatedFaceSet mesh = IfcRepresentationItem.makeTriFaceSet(Database, cfs.CfsFaces, IfcLogicalEnum.TRUE, options.Settings.Tolerance);
            if (mesh != null)
            {
                ReplaceDatabase(mesh);
                return mesh;
            }
            return null;
        }

        /// <summary>
        /// Returns true only when every face of the shell reports IsTriangle. A shell with no faces
        /// also returns true.
        /// </summary>
        internal bool isFaceTriangles()
        {
            foreach (IfcFace ff in mOuter.mCfsFaces)
                if (!ff.IsTriangle())
                    return false;
            return true;
        }
        /// <summary>
        /// Follows the same pattern as isFaceTriangles but uses each face's unwound check, so an
        /// empty face list also gives true.
        /// </summary>
        internal bool isFaceWinding()
        {
            foreach (IfcFace f in mOuter.mCfsFaces)
                if (!f.unwound())
                    return false;
            return true;
        }
        /// <summary>
        /// Checks closure by counting directed edges. Each edge is stored under the key "from_to"
        /// for the direction it is first met. Meeting the opposite direction later raises that
        /// key's count. Meeting the same direction again is reported as a duplicate. For example,
        /// loop 1,2,3 stores 3_1, 1_2 and 2_3 at count 1. A neighbouring loop 4,2,1 then meets
        /// 2-&gt;1, finds 1_2 and raises it to 2. A closed, consistently oriented shell leaves
        /// every key at exactly 2.
        /// </summary>
        internal bool isClosedShell()
        {
            List<string> issues = new List<string>();
            try
            {
                Dictionary<string, int> dict = new Dictionary<string, int>();
                foreach (IfcFace ff in mOuter.mCfsFaces)
                {
                    List<IfcFaceBound> bounds = ff.OrderedBounds();
                    // An empty bound list makes First throw. The catch at the end turns any
                    // exception into a false result.
                    IfcFaceBound b = bounds.First();
                    IfcPolyLoop p = b.Bound as IfcPolyLoop;
                    List<IfcCartesianPoint> pts = null;
                    IfcCartesianPoint lastPt = null;
                    int count = 0;
                    if (p != null)
                    {
                        pts = p.Polygon.ToList();
                        // A bound whose Orientation is false is walked in reverse, so edge
                        // directions follow the face and not the stored point order.
                        if (!b.Orientation)
                            pts.Reverse();
                        // Starting from the last point makes the first pair the closing edge of
                        // the loop.
                        lastPt = pts.Last();
                        count = 0;
                        foreach (IfcCartesianPoint pt in pts)
                        {
                            string key = lastPt.StepId + "_" + pt.StepId;
                            string key2 = pt.StepId + "_" + lastPt.StepId;
                            if (dict.TryGetValue(key2, out count))
                                dict[key2] = count + 1;
                            else if (dict.ContainsKey(key))
                                issues.Add("DuplicatePt(" + lastPt.StepId + ", " + pt.StepId);
                            else
                                dict[key] = 1;
                            lastPt = pt;
                        }
                    }
                    // Inner bounds are counted with the same rule. Only the variable names of the
                    // two keys are swapped: keyrev holds the forward key and key holds the reverse
                    // one.
                    foreach (IfcFaceBound b2 in bounds.Skip(1))
                    {
                        p = b2.Bound as IfcPolyLoop;
                        if (p != null)
                        {
                            pts = p.Polygon.ToList();
                            if (!b2.Orientation)
                                pts.Reverse();
                            lastPt = pts.Last();
                            count = 0;
                            foreach (IfcCartesianPoint pt in pts)
                            {
                                string keyrev = lastPt.StepId + "_" + pt.StepId;
                                string key = pt.StepId + "_" + lastPt.StepId;
                                if (dict.TryGetValue(key, out count))
                                    dict[key] = count + 1;
                                else if (dict.ContainsKey(keyrev))
                                    issues.Add("DuplicatePt(" + lastPt + ", " + pt);
                                else
                                    dict[keyrev] = 1;
                                lastPt = pt;
                            }
                        }
                    }
                }
                // A count of 1 means the edge was met in only one direction. A count above 2 means
                // more than two faces use it. Both are reported.
                foreach (KeyValuePair<string, int> kvp in dict)
                    if (kvp.Value != 2)
                        issues.Add("Edge " + kvp.Key + " not closed (" + kvp.Value);
                // Returns true only when nothing was reported. Otherwise each issue goes to
                // valleBex.printMessage and the method returns false.
                if (issues.Count == 0)
                    return true;
                foreach (string s in issues)
                    valleBex.printMessage(s);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Uses the Brep built by convertToBrep and calls the base implementation only when that
        /// returns null.
        /// </summary>
        internal override Rhino.Geometry.Brep getBrepWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Rhino.Geometry.Brep b = convertToBrep(options);
            if (b != null)
                return b;
            return base.getBrepWorker(options, cache);
        }
        /// <summary>
        /// Builds a Brep face by face. repair records that some loop, point or face was dropped or
        /// adjusted. It only affects the message printed at the end, not the result. pts maps a
        /// point StepId to its location, but only for points that became weld targets. Every id
        /// stored in a face list is a key of pts, so the later lookups by id succeed.
        /// </summary>
        private Rhino.Geometry.Brep convertToBrep(IfcRepresentationItem.GeometryGenerateOptions options)
        {
            bool repair = false;
            IfcClosedShell closedShell = Outer;
            try
            {
                double deviation = options.DeviationTolerance;
                double tolerance = options.Tolerance;
                List<IfcFace> faces = closedShell.CfsFaces.ToList();
                Dictionary<int, Point3d> pts = new Dictionary<int, Point3d>();
                // The octree welds at the deviation tolerance. A point that lands within deviation
                // of an earlier point takes that point's id and location.
                NodeOctree octree = new NodeOctree(deviation);
                List<CoPlanarList> faceList = new List<CoPlanarList>();
                List<SmallFace> smallFaces = new List<SmallFace>();
                foreach (IfcFace mOuterFace in faces)
                {
                    List<IfcFaceBound> bounds = mOuterFace.OrderedBounds();
                    // A face with no bounds, or whose outer bound is not a polygon loop, is
                    // skipped and flagged for repair.
                    if (bounds.Count < 1) { repair = true; continue; }
                    IfcPolyLoop pl = bounds[0].Bound as IfcPolyLoop;
                    if (pl == null) { repair = true; continue; }
                    List<int> pInts = new List<int>();
                    // localPints removes repeated vertices within one face after welding. For
                    // example, a quad with two corners closer than deviation ends up with three
                    // ids.
                    HashSet<int> localPints = new HashSet<int>();
                    Polyline pPoly = new Rhino.Geometry.Polyline();
                    foreach (IfcCartesianPoint p in pl.Polygon)
                    {
                        Point3d P = p.Location;
                        int i = p.StepId;
                        // A point already in pts keeps its own StepId. A point that was welded
                        // onto another is not stored under its own id, so each visit repeats the
                        // octree lookup and gets the same result.
                        if (!pts.TryGetValue(p.StepId, out P))
                        {
                            P = p.Location;
                            TreeNode<int, PointLocation> octreeNode = octree.findPoint(P);
                            if (octreeNode == null)
                            {
                                pts[p.StepId] = P;
                                octree.addPoint(i, P);
                            }
                            else
                            {
                                i = octreeNode.Item;
                                P = octreeNode.Node.Location;
                            }
                        }
                        if (localPints.Add(i))
                        {
                            pInts.Add(i);
                            pPoly.Add(P);
                        }
                    }
                    // Closing the polyline lets it be used to fit a plane.
                    pPoly.Add(pPoly.First());
                    // pInts holds distinct vertices, so a triangle has Count 3 and gets in here.
                    // Faces with fewer than 3 distinct points are dropped with no repair flag.
                    if (pInts.Count >= 3)
                    {
                        // For a four-vertex face with no holes, the plane comes from the first
                        // three corners without a fit test. If those three points are collinear
                        // the plane is invalid, and the code falls through to the general fit.
                        if (pInts.Count == 4 && bounds.Count == 1)
                        {
                            Plane plane1 = new Plane(pPoly[0], pPoly[1], pPoly[2]);
                            if (plane1.IsValid)
                            {
                                faceList.Add(new CoPlanarList(pInts, plane1));
                                continue;
                            }
                        }
                        // Tries a plane fit at the model tolerance first. If that fails and
                        // deviation is larger, it retries at half the deviation.
                        Plane plane = CurvePolylineTools.PolylinePlane(pPoly, tolerance);
                        if (!plane.IsValid && deviation > tolerance)
                            plane = CurvePolylineTools.PolylinePlane(pPoly, deviation / 2);
                        if (plane.IsValid)
                        {
                            if (bounds.Count == 1)
                                faceList.Add(new CoPlanarList(pInts, plane));
                            else
                            {
                                // The first entry of ptList is the outer loop. Each inner loop
                                // follows as its own id list.
                                List<List<int>> ptList = new List<List<int>>() { pInts };
                                pInts = new List<int>();
                                foreach (IfcFaceBound bound in bounds.Skip(1))
                                {
                                    if (bound.Bound as IfcPolyLoop == null)
                                    { repair = true; continue; }
                                    foreach (IfcCartesianPoint ic in (bound.Bound as IfcPolyLoop).Polygon)
                                    {
                                        Point3d p = Point3d.Unset;
                                        int ii = ic.StepId;
                                        // New points from inner loops are recorded in pts but not
                                        // added to the octree, so later points cannot weld onto
                                        // them.
                                        if (!pts.TryGetValue(ic.StepId, out p))
                                        {
                                            p = ic.Location;
                                            TreeNode<int, PointLocation> octreeNode = octree.findPoint(p);
                                            if (octreeNode != null)
                                            {
                                                p = octreeNode.Node.Location;
                                                ii = octreeNode.Item;
                                            }
                                            else
                                            {
                                                p = ic.Location;
                                                pts[ic.StepId] = p;
                                            }
                                        }
                                        // Inner vertices share localPints with the outer loop, so
                                        // an inner vertex welded onto an outer one is dropped. A
                                        // vertex more than half a deviation from the face plane is
                                        // also dropped and flagged for repair.
                                        if (localPints.Add(ii))
                                        {
                                            Point3d pNew = plane.ClosestPoint(p);
                                            if (pNew.DistanceTo(p) <= 0.5 * deviation)
                                                pInts.Add(ii);
                                            else
                                                repair = true;
                                        }
                                    }
                                    // An inner loop whose vertices were all dropped is stored
                                    // empty. The Brep stage skips empty loops.
                                    ptList.Add(pInts);
                                    pInts = new List<int>();
                                }
                                faceList.Add(new CoPlanarList(ptList, plane));
                            }
                        }
                        else if (bounds.Count == 1)
                        {
                            // pInts.Count is at least 3 here, so only a triangle with no valid
                            // plane reaches smallFaces, where it yields no candidate plane.
                            if (pInts.Count >= 4)
                                faceList.Add(new CoPlanarList(pInts, plane));
                            else
                                smallFaces.Add(new SmallFace(mOuterFace, pInts));
                        }
                        else
                        { repair = true; continue; }
                    }
                }
                // Larger vertex sets are handled first. For each triple of vertices that spans a
                // valid plane, the other vertices are tested against it. The plane is kept as a
                // candidate only when exactly one vertex lies farther than tolerance from it. That
                // vertex is stored as the candidate's odd vertex.
                foreach (SmallFace sf in smallFaces.OrderByDescending(x => x.mPts.Count))
                {
                    List<int> intPts = sf.mPts;
                    List<Tuple<Plane, int>> planes = new List<Tuple<Plane, int>>();
                    List<Point3d> P = intPts.ConvertAll(x => pts[x]);
                    for (int i = 0; i < intPts.Count - 2; i++)
                    {
                        Point3d P1 = P[i];
                        for (int j = i + 1; j < intPts.Count - 1; j++)
                        {
                            Point3d P2 = P[j];
                            for (int k = j + 1; k < intPts.Count; k++)
                            {
                                Point3d P3 = P[k];
                                Plane plane = new Plane(P1, P2, P3);
                                if (plane.IsValid)
                                {
                                    List<int> others = new List<int>();
                                    for (int index = 0; index < intPts.Count; index++)
                                        if (index != i && index != j && index != k)
                                        {
                                            Point3d ptClosest = P[index];
                                            if (plane.ClosestPoint(ptClosest).DistanceTo(ptClosest) > tolerance)
                                                others.Add(intPts[index]);
                                        }
                                    if (others.Count == 1)
                                    {
                                        planes.Add(new Tuple<Plane, int>(plane, others[0]));
                                    }
                                }
                            }
                        }
                    }
                    // With no candidate plane the face is dropped and flagged. Otherwise the first
                    // candidate is used and every vertex is projected onto it.
                    if (planes.Count == 0)
                    { repair = true; continue; }
                    else
                    {
                        Plane plane = planes[0].Item1;
                        int other = planes[0].Item2;
                        Polyline poly = new Polyline();
                        foreach (Point3d p in P)
                            poly.Add(plane.ClosestPoint(p));
                        poly.Add(poly[0]);
                        int index = intPts.IndexOf(other);
                        // poly ends with a copy of its first point, so Count-2 is the last
                        // distinct index. With 5 distinct vertices, poly.Count is 6. Index 0 then
                        // has prior 4, and index 4 has post 0.
                        int prior = index == 0 ? poly.Count - 2 : index - 1;
                        int post = index == poly.Count - 2 ? 0 : index + 1;
                        Point3d ptOther = poly[index], ptPrior = poly[prior], ptPost = poly[post];
                        Line tstLine = new Line(ptPrior, ptPost);
                        Point3d tstPt = tstLine.ClosestPoint(ptOther, true);
                        // If the odd vertex lies on the line from prior to post, two triangles are
                        // cut off: prior2-prior-odd and odd-post-post2. The centroid of each must
                        // lie inside the projected polygon, or the face is dropped and flagged.
                        if (tstPt.DistanceTo(ptOther) < tolerance)
                        {
                            int prior2 = prior == 0 ? poly.Count - 2 : prior - 1;
                            int post2 = post == poly.Count - 2 ? 0 : post + 1;
                            Point3d pt2 = poly[prior2], pt3 = poly[post2];
                            Point3d ptTst1 = (pt2 + ptPrior + ptOther) / 3;
                            Point3d ptTst2 = (ptOther + ptPost + pt3) / 3;
                            if (!poly.pointInPlanarPolygon(ptTst1, tolerance) || !poly.pointInPlanarPolygon(ptTst2, tolerance))
                            {
                                repair = true;
                                continue;
                            }
                            faceList.Add(new CoPlanarList(new List<int>() { intPts[prior2], intPts[prior], intPts[index] }, Plane.Unset));
                            faceList.Add(new CoPlanarList(new List<int>() { intPts[index], intPts[post], intPts[post2] }, Plane.Unset));
                            // Removes prior and post from the loop, keeping the odd vertex. The
                            // higher index is removed first so the lower index stays valid. When
                            // one of them is index 0, the closing copy of poly is rebuilt from the
                            // new first point.
                            if (post == 0)
                            {
                                poly.RemoveAt(prior);
                                poly.RemoveAt(0);
                                poly.RemoveAt(poly.Count - 1);
                                poly.Add(poly[0]);
                                intPts.RemoveAt(prior);
                                intPts.RemoveAt(0);
                            }
                            else if (prior == 0)
                            {
                                poly.RemoveAt(post);
                                poly.RemoveAt(0);
                                poly.RemoveAt(poly.Count - 1);
                                poly.Add(poly[0]);
                                intPts.RemoveAt(post);
                                intPts.RemoveAt(0);
                            }
                            else if (prior < post)
                            {
                                intPts.RemoveAt(post);
                                intPts.RemoveAt(prior);
                                poly.RemoveAt(post);
                                poly.RemoveAt(prior);
                            }
                            else
                            {
                                intPts.RemoveAt(prior);
                                intPts.RemoveAt(post);
                                poly.RemoveAt(prior);
                                poly.RemoveAt(post);
                            }
                        }
                        else
                        {
                            // Otherwise a single triangle prior-odd-post is cut off, provided its
                            // centroid lies inside the polygon, and the odd vertex is removed from
                            // the loop.
                            Point3d ptCenter = (ptPrior + ptOther + ptPost) / 3;
                            if (!poly.pointInPlanarPolygon(ptCenter, tolerance))
                            {
                                repair = true;
                                continue;
                            }
                            faceList.Add(new CoPlanarList(new List<int>() { intPts[prior], intPts[index], intPts[post] }, Plane.Unset));
                            intPts.RemoveAt(index);
                            if (index == 0)
                            {
                                poly.RemoveAt(0);
                                poly.RemoveAt(poly.Count - 1);
                                poly.Add(poly[0]);
                            }
                            else
                                poly.RemoveAt(index);
                        }
                        // The rest of the loop becomes a face on the candidate plane.
                        faceList.Add(new CoPlanarList(intPts, plane));
                    }
                }

                List<Brep> breps = new List<Brep>();
                foreach (CoPlanarList cpl in faceList)
                {
                    // Turns every id list back into welded locations through pts.
                    List<List<Point3d>> plT = cpl.mPts.ConvertAll(x => x.ConvertAll(y => pts[y]));
                    Brep b = null;
                    if (plT.Count == 1)
                    {
                        List<Point3d> boundary = plT[0];
                        // Three or four corners give a Brep directly from the corner points.
                        if (boundary.Count == 3)
                            b = Brep.CreateFromCornerPoints(boundary[0], boundary[1], boundary[2], tolerance);
                        else if (boundary.Count == 4)
                            b = Brep.CreateFromCornerPoints(boundary[0], boundary[1], boundary[2], boundary[3], tolerance);
                        else
                        {
                            // Larger single loops are closed and made planar. The tolerance is
                            // tried in order as the model tolerance, the deviation, 2.01 times the
                            // deviation and finally an absolute 0.1. A face for which no attempt
                            // gives exactly one Brep is skipped and flagged.
                            Polyline poly = new Polyline(boundary);
                            poly.Add(boundary[0]);

                            PolylineCurve curve = new PolylineCurve(poly);
                            Brep[] bPlanar = Brep.CreatePlanarBreps(curve, tolerance);
                            b = null;
                            if (bPlanar == null || bPlanar.Length != 1)
                            {
                                bPlanar = Brep.CreatePlanarBreps(curve, options.DeviationTolerance);
                                if (bPlanar != null && bPlanar.Length == 1) b = bPlanar[0];
                                if (bPlanar == null || bPlanar.Length != 1)
                                {
                                    bPlanar = Brep.CreatePlanarBreps(curve, options.DeviationTolerance * 2.01);
                                    if (bPlanar != null && bPlanar.Length == 1) b = bPlanar[0];
                                }
                                if (b == null)
                                {
                                    bPlanar = Brep.CreatePlanarBreps(curve, 0.1);
                                    if (bPlanar != null && bPlanar.Length == 1) b = bPlanar[0];
                                    else
                                    {
                                        repair = true;
                                        continue;
                                    }
                                }
                            }
                            b = bPlanar[0];
                        }
                    }
                    else
                    {
                        // For a face with holes, the non-empty loops are closed into curves. The
                        // planar Brep is tried at the deviation, at ten times the deviation, and
                        // at 0.1. Every valid Brep produced is kept and invalid ones are flagged.
                        // If every attempt gives null, control falls through to the check below
                        // with b still null.
                        List<Curve> pc = new List<Curve>();
                        foreach (List<Point3d> l in plT)
                        {
                            if (l.Count == 0)
                                continue;
                            Polyline poly = new Polyline(l);
                            poly.Add(l[0]);
                            pc.Add(new PolylineCurve(poly));
                        }
                        Brep[] bPlanar = Brep.CreatePlanarBreps(pc, deviation);
                        if (bPlanar == null || bPlanar.Length == 0)
                        {
                            bPlanar = Brep.CreatePlanarBreps(pc, 10 * deviation);
                            if (bPlanar == null || bPlanar.Length == 0)
                                bPlanar = Brep.CreatePlanarBreps(pc, 0.1);
                        }
                        if (bPlanar != null)
                        {
                            foreach (Brep bpl in bPlanar)
                            {
                                if (!bpl.IsValid) { repair = true; continue; }
                                breps.Add(bpl);
                            }
                            continue;
                        }
                    }
                    // An invalid Brep is flagged but still kept. A null Brep is skipped.
                    if (b == null || !b.IsValid)
                    { repair = true; if (b == null) continue; }
                    breps.Add(b);
                }
                // Returns null when no face produced any Brep.
                if (breps.Count == 0)
                    return null;
                // Joins the face Breps at the deviation tolerance. A single joined piece is taken
                // as the result.
                Brep[] faceFormedBreps = Brep.JoinBreps(breps, options.DeviationTolerance);
                if (faceFormedBreps != null && faceFormedBreps.Length != 0)
                {
                    Brep brep = null;
                    if (faceFormedBreps.Length == 1)
                        brep = faceFormedBreps[0];
                    if (brep == null || !brep.IsValid)
                    {
                        if (options.DeviationTolerance > options.Tolerance)
                        {
                            Brep[] breps2 = Brep.JoinBreps(breps, options.DeviationTolerance);
                            if (breps2 != null && breps2.Length == 1)
                            {
                                if (breps2[0].IsValid)
                                    brep = breps2[0];
                            }
                        }
                    }
                    // If joining left several pieces, MergeBreps puts all the faces into one Brep
                    // without joining them. If that Brep is invalid, it is repaired at 2.1 times
                    // the deviation, and it is returned at once if the repair makes it valid.
                    if (brep == null && faceFormedBreps.Length > 1)
                    {
                        brep = Brep.MergeBreps(breps, options.DeviationTolerance);
                        if (brep != null && !brep.IsValid)
                        {
                            brep.Repair(2.1 * options.DeviationTolerance);
                            if (brep.IsValid)
                                return brep;
                        }
                    }
                    // Any non-null Brep is returned, even an invalid one. The message is printed
                    // when something was flagged or the Brep is invalid.
                    if (brep != null)
                    {
                        if (repair || !brep.IsValid)
                            valleBex.printMessage("Error repairing Brep for " + ToString());
                        return brep;
                    }
                }
                return null;
            }
            catch (Exception) { }
            // Any exception gives null, and getBrepWorker then falls back to the base
            // implementation.
            return null;
        }
        /// <summary>
        /// Returns the plain conversion when it is already a valid manifold solid. Otherwise it
        /// rewrites the shell: it welds points, groups coplanar faces, turns self-touching outlines
        /// into holes, absorbs small coplanar faces into larger ones, and rebuilds. These edits
        /// change the shared IfcCartesianPoint lists, loops and faces of the model itself.
        /// </summary>
        internal Brep convertFacetedBrep(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            double tolerance = options.Tolerance, deviation = options.DeviationTolerance;
            double angleTol = options.AngleTolerance;

            Brep brep = getBrepWorker(options, cache);
            if (brep != null && brep.IsValid && brep.IsSolid && brep.IsManifold)
                return brep;

            // This welding uses the tighter model tolerance, not the deviation used by
            // convertToBrep. dictPoints maps every StepId seen to the point object it merged into,
            // so loops end up sharing the same point objects.
            NodeOctree octree = new NodeOctree(tolerance);
            Dictionary<int, IfcCartesianPoint> dictPoints = new Dictionary<int, IfcCartesianPoint>();
            IfcClosedShell closedShell = Outer;
            List<IfcFace> faces = closedShell.CfsFaces.ToList();
            List<OuterPlaneSet> outerPlaneList = new List<OuterPlaneSet>();
            foreach (IfcFace face in faces)
            {
                List<IfcFaceBound> faceBounds = face.OrderedBounds();
                if (faceBounds.Count == 0)
                    continue;
                foreach (IfcFaceBound bound in faceBounds)
                {
                    IfcPolyLoop plLoop = bound.Bound as IfcPolyLoop;
                    List<IfcCartesianPoint> replacement = new List<IfcCartesianPoint>();
                    IfcCartesianPoint previousPoint = null;
                    foreach (IfcCartesianPoint p in plLoop.Polygon)
                    {
                        IfcCartesianPoint mappedPoint;
                        if (!dictPoints.TryGetValue(p.StepId, out mappedPoint))
                        {
                            Point3d pNew = p.Location;
                            TreeNode<int, PointLocation> octreeTreeNode = octree.findPoint(pNew);
                            if (octreeTreeNode != null)
                            {
                                mappedPoint = dictPoints[octreeTreeNode.Item];
                                if (mappedPoint.StepId != p.StepId)
                                    dictPoints[p.StepId] = mappedPoint;
                            }
                            else
                            {
                                dictPoints[p.StepId] = mappedPoint = p;
                                octree.insert(new TreeNode<int, PointLocation>(p.StepId, new PointLocation(pNew)));
                            }
                        }
                        // Consecutive vertices that map to the same point are collapsed. If the
                        // last kept point equals the first, it is removed. For example,
                        // A,B,B',C,A' with B' welded to B and A' to A becomes A,B,C.
                        if (previousPoint == null || previousPoint.StepId != mappedPoint.StepId)
                        {
                            replacement.Add(mappedPoint);
                            previousPoint = mappedPoint;
                        }
                    }
                    if (replacement[0].StepId == previousPoint.StepId)
                        replacement.RemoveAt(replacement.Count - 1);
                    plLoop.Polygon.Clear(); plLoop.Polygon.AddRange(replacement);
                }
                // The OuterPlane constructor throws when a face has no valid plane or no single
                // planar Brep, and nothing in this method catches that.
                OuterPlane outerPlane = new OuterPlane(face, options.Tolerance);
                bool found = false;
                // A face joins every set whose plane passes within deviation of the face's plane
                // origin and whose normal is parallel or antiparallel within angleTol. The loop
                // does not stop at the first match, so a face can join more than one set. A face
                // that matches none starts a new set.
                foreach (OuterPlaneSet op in outerPlaneList)
                {
                    Point3d ptClosest = op.mPlane.ClosestPoint(outerPlane.mPlane.Origin);
                    if (ptClosest.DistanceTo(outerPlane.mPlane.Origin) < deviation)
                    {
                        if (op.mPlane.Normal.IsParallelTo(outerPlane.mPlane.Normal, angleTol) != 0)
                        { op.mOuterPlanes.Add(outerPlane); found = true; }
                    }
                }
                if (!found)
                    outerPlaneList.Add(new OuterPlaneSet(outerPlane));
            }
            foreach (OuterPlaneSet op in outerPlaneList)
            {
                // Within a set, faces are handled from the largest in-plane size down.
                var orderedOP = op.mOuterPlanes.OrderByDescending(x => x.mDimension).ToList();
                foreach (OuterPlane outerPlane in orderedOP)
                {
                    IfcPolyLoop firstPolyLoop = outerPlane.mPolyLoop;
                    List<IfcCartesianPoint> outerPoints = firstPolyLoop.Polygon.ToList();
                    bool update = true;
                    // Repeats until the outer loop has no repeated vertex. When vertex p appears
                    // again at j after first appearing at index, the loop is cut into two loops
                    // that both start with p. For example, A,B,C,D,B,E with p = B, index 1 and j 4
                    // gives newSet B,E,A and set1 B,C,D.
                    while (update)
                    {
                        HashSet<int> usedIds = new HashSet<int>();
                        Dictionary<int, int> indexOfIfcCartesianPoints = new Dictionary<int, int>();
                        update = false;
                        for (int j = 0; j < firstPolyLoop.Polygon.Count; j++)
                        {
                            IfcCartesianPoint p = firstPolyLoop.Polygon[j];
                            if (!usedIds.Add(p.StepId))
                            {
                                update = true;

                                int index = indexOfIfcCartesianPoints[p.StepId];
                                List<IfcCartesianPoint> newSet = Enumerable.Range(j, outerPoints.Count - j).Select(x => outerPoints[x]).ToList();
                                List<IfcCartesianPoint> beginningSet = new List<IfcCartesianPoint>();
                                if (index > 0)
                                    beginningSet = Enumerable.Range(0, index).Select(x => outerPoints[x]).ToList();
                                List<IfcCartesianPoint> set1 = Enumerable.Range(index, j - index).Select(x => outerPoints[x]).ToList();
                                newSet.AddRange(beginningSet);

                                Polyline pl1 = new Polyline(newSet.Select(x => x.Location)), pl2 = new Polyline(set1.Select(x => x.Location));
                                double dim1 = pl1.BoundingBox.Diagonal.Length, dim2 = pl2.BoundingBox.Diagonal.Length;
                                // The piece with the larger bounding-box diagonal stays as the
                                // outer loop. The other piece becomes a hole.
                                if (dim1 > dim2)
                                    outerPoints = newSet;
                                else
                                {
                                    outerPoints = set1;
                                    set1 = newSet;
                                }
                                // Looks for another face in the same set whose loop also passes
                                // through p.
                                OuterPlane foundPlane = null;
                                foreach (OuterPlane otherPlane in orderedOP)
                                {
                                    if (otherPlane.mFace.StepId != outerPlane.mFace.StepId && otherPlane.mPolyLoop.Polygon.Contains(p))
                                    {
                                        foundPlane = otherPlane;
                                        break;
                                    }
                                }
                                // listBefore takes the found face's points in order starting after
                                // p, leaving out the point just before p and that loop's last
                                // point when the loop has more than three points.
                                List<IfcCartesianPoint> originPolygon = foundPlane.mPolyLoop.Polygon.ToList();
                                int indexStep = originPolygon.IndexOf(p);
                                List<IfcCartesianPoint> listBefore = new List<IfcCartesianPoint>();
                                if (originPolygon.Count > 3)
                                {
                                    if (indexStep < originPolygon.Count - 2)
                                        listBefore.AddRange(Enumerable.Range(indexStep + 1, originPolygon.Count - indexStep - 2).Select(x => originPolygon[x]));
                                    if (indexStep > 1)
                                        listBefore.AddRange(Enumerable.Range(0, indexStep - 1).Select(x => originPolygon[x]));
                                }
                                IfcCartesianPoint pNext = originPolygon[indexStep == originPolygon.Count - 1 ? 0 : indexStep + 1];
                                // The found face's points are added to whichever of the two pieces
                                // contains the point that follows p in the found face, replacing
                                // that piece's leading p.
                                if (outerPoints.Contains(pNext))
                                {
                                    outerPoints.RemoveAt(0);
                                    foreach (IfcCartesianPoint pt in listBefore.Skip(1).Take(listBefore.Count - 1))
                                        outerPoints.Add(pt);
                                }
                                else
                                {
                                    set1.RemoveAt(0);
                                    foreach (IfcCartesianPoint pt in listBefore.Skip(1).Take(listBefore.Count - 1))
                                        set1.Add(pt);
                                }

                                // The found face is removed from the set and from the shell. The
                                // outer loop is rewritten, and the other piece is added as a bound
                                // with orientation false. Its curve is recorded so later steps
                                // treat the face as having a hole.
                                op.mOuterPlanes.Remove(foundPlane);
                                closedShell.CfsFaces.Remove(foundPlane.mFace);
                                firstPolyLoop.Polygon.Clear();
                                firstPolyLoop.Polygon.AddRange(outerPoints);
                                IfcPolyLoop polyLoop = new IfcPolyLoop(set1); outerPlane.mFace.Bounds.Add(new IfcFaceBound(polyLoop, false));
                                Polyline pl3 = new Polyline(set1.Select(x => x.Location)); pl3.Add(pl3[0]);
                                outerPlane.mPolylineCurves.Add(new PolylineCurve(pl3));
                                // Breaking out restarts the scan on the rewritten loop, because
                                // update is true.
                                break;
                            }
                            else
                                indexOfIfcCartesianPoints[p.StepId] = j;
                        }
                    }
                }
                // Sorts again after the removals. Each face without holes then absorbs smaller
                // hole-free faces whose every vertex lies within deviation of its Brep.
                orderedOP = op.mOuterPlanes.OrderByDescending(x => x.mDimension).ToList();
                for (int i = 0; i < orderedOP.Count; i++)
                {
                    OuterPlane planeOuter = orderedOP[i];
                    if (planeOuter.mPolylineCurves.Count == 0)
                    {
                        Brep planeOuterBrep = planeOuter.mBrep;
                        // Walking j downward means RemoveAt(j) never shifts an entry that has not
                        // been visited yet.
                        for (int j = orderedOP.Count - 1; j > i; j--)
                        {
                            OuterPlane planeOuterNext = orderedOP[j];
                            if (planeOuterNext.mPolylineCurves.Count <= 0)
                            {
                                bool allInside = true;
                                Polyline pl = planeOuterNext.mPolyline;
                                foreach (Point3d pt in pl)
                                {
                                    double dist = planeOuterBrep.ClosestPoint(pt).DistanceTo(pt);
                                    if (dist > deviation)
                                    { allInside = false; break; }
                                }
                                if (allInside)
                                {
                                    // The smaller face always leaves the shell. If its outline
                                    // matches the larger face's outline, it is just dropped as a
                                    // coincident copy. Otherwise its loop becomes a new hole,
                                    // unless an existing hole curve already matches it.
                                    closedShell.CfsFaces.Remove(planeOuterNext.mFace);
                                    orderedOP.RemoveAt(j);
                                    if (!planeOuter.mPolyline.EpsilonEquals(pl, tolerance))
                                    {
                                        bool threaded = false;
                                        foreach (PolylineCurve ppc in planeOuter.mPolylineCurves)
                                        {
                                            if (ppc.ToPolyline().EpsilonEquals(pl, tolerance))
                                            {
                                                threaded = true;
                                                break;
                                            }
                                        }
                                        if (!threaded)
                                        {
                                            planeOuter.mFace.Bounds.Add(new IfcFaceBound(planeOuterNext.mPolyLoop, false));
                                            planeOuter.mPolylineCurves.Add(planeOuterNext.mPolylineCurve);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Rebuilds from the edited shell. If that is still not a valid manifold solid, it
            // retries with ShortLineLength and DeviationTolerance lowered to the model tolerance.
            // These changes are made on the caller's options object and stay after the call.
            brep = getBrepWorker(options, cache);
            if (brep == null || !brep.IsValid || !brep.IsSolid || !brep.IsManifold)
            {
                options.ShortLineLength = options.Tolerance;
                options.DeviationTolerance = options.Tolerance;
                brep = getBrepWorker(options, cache);
                if (brep == null)
                    return null;
            }
            // Returns null unless the rebuilt Brep is a valid manifold solid.
            if (!brep.IsValid || !brep.IsSolid || !brep.IsManifold)
                return null;
            Brep duplicate = brep.DuplicateBrep();
            // Merging coplanar faces works on a copy; the merged copy is returned if it is valid,
            // solid and manifold, and the unmerged solid is kept otherwise.
            if (duplicate.MergeCoplanarFaces(tolerance))
                if (duplicate.IsValid && duplicate.IsSolid && duplicate.IsManifold)
                    return duplicate;
            return brep;
        }
        /// <summary>
        /// A mesh is made when meshes are requested for connected face sets, or when the face count
        /// exceeds a positive MaxFacesFacetedAsBrep. A limit of zero or less turns the count test
        /// off. A valid mesh built from the faces gets unified normals. Otherwise a tessellation at
        /// the model tolerance is tried, and then the base implementation.
        /// </summary>
        internal override Rhino.Geometry.GeometryBase GetGeometryWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            IfcClosedShell cs = Outer;
            if (options.ConnectedFaceSetsAsMesh || (options.MaxFacesFacetedAsBrep > 0 && cs.CfsFaces.Count > options.MaxFacesFacetedAsBrep))
            {
                Rhino.Geometry.Mesh mm = Outer.makeMeshFromFaces(Outer.CfsFaces, options);
                if (mm != null && mm.IsValid)
                {
                    mm.UnifyNormals();
                    return mm;
                }
                Rhino.Geometry.Mesh m = TessellateBRep(new MeshingParameters() { Tolerance = options.Tolerance });
                if (m != null)
                    return m;
            }
            return base.GetGeometryWorker(options, cache);
        }
        /// <summary>
        /// Meshes the faces of the outer shell directly.
        /// </summary>
        protected override Rhino.Geometry.Mesh getMeshWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            return makeMeshFromFaces(Outer.CfsFaces, options);
        }
        /// <summary>
        /// Delegates the test to the outer shell.
        /// </summary>
        internal override bool areBoundingBoxEdgesSmallerThanInstance(double tolerance)
        {
            return mOuter.areBoundingBoxEdgesSmallerThanInstance(tolerance);
        }
        /// <summary>
        /// Only the first ordered bound of each face is measured, and faces without bounds are
        /// skipped. The box stays Empty when the shell has no faces.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            BoundingBox bbox = BoundingBox.Empty;
            foreach (IfcFace ff in Outer.CfsFaces)
            {
                List<IfcFaceBound> bounds = ff.OrderedBounds();
                if (bounds.Count > 0)
                    bbox.Union(bounds[0].GetBoundingBox(false, tol));
            }
            return bbox;
        }
        /// <summary>
        /// Same as the overload above, but each first bound's box is taken in the given plane's
        /// coordinates.
        /// </summary>
        public override BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
        {
            BoundingBox bbox = BoundingBox.Empty;
            foreach (IfcFace ff in Outer.CfsFaces)
            {
                List<IfcFaceBound> bounds = ff.OrderedBounds();
                bbox.Union(bounds[0].GetBoundingBox(plane, false, tol));
            }
            return bbox;
        }
        /// <summary>
        /// Points are shared between faces, so they are first collected once per StepId. Moving
        /// them loop by loop would apply the transform to a shared point once for every loop that
        /// uses it.
        /// </summary>
        internal void transformPoints(Transform transform)
        {
            List<int> ids = new List<int>();
            List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
            foreach (IfcFace face in Outer.CfsFaces)
            {
                foreach (IfcPolyLoop loop in face.OrderedBounds().Select(x => x.Bound).OfType<IfcLoop>())
                {
                    foreach (IfcCartesianPoint point in loop.Polygon)
                    {
                        if (ids.Contains(point.StepId))
                            continue;
                        ids.Add(point.StepId);
                        points.Add(point);
                    }
                }
            }
            foreach (IfcCartesianPoint point in points)
                point.transform(transform);
        }
        /// <summary>
        /// First tries tessellating the shell at the deviation tolerance and converting that mesh
        /// into representation items. If the conversion returns no items, the faces are optimized
        /// in place with an octree at the database tolerance, and the result comes from
        /// FaceSetOptimizer.
        /// </summary>
        internal override List<IfcRepresentationItem> OptimizeWorker(IfcRepresentationItem.GeometryOptimizeOptions options)
        {
            Rhino.Geometry.Mesh mesh = Outer.TessellateBRep(new MeshingParameters() { Tolerance = options.DeviationTolerance });
            if (mesh != null && mesh.IsValid)
            {
                IEnumerable<IfcGeometricRepresentationItem> ieSheets = IfcSolidModel.convertMeshToItems(Database, mesh, new IfcRepresentationItem.GeometryToIfcOptions(options.DeviationTolerance, Database), new List<int>());
                if (ieSheets != null && ieSheets.Count() > 0)
                    return ieSheets.Select(x => x as IfcRepresentationItem).ToList();
            }
            Outer.optimizeFaces(options, new NodeOctree(Database.Tolerance));
            return new FaceSetOptimizer(Outer).optimize(Database, options);
        }
        /// <summary>
        /// Works in two passes over the shell. The first pass welds points within shortLength,
        /// drops edges shorter than shortLength, and collects every remaining edge once. The second
        /// pass splits each face along collected edges that cross it or end on its outline, then
        /// removes spikes and duplicate faces. Only the outer loop of each face is rewritten.
        /// </summary>
        public void RemoveDegenerate(double shortLength)
        {
            IfcClosedShell closedShell = Outer;
            NodeOctree octree = new NodeOctree(shortLength, closedShell.GetBoundingBox(false, shortLength));
            Dictionary<int, IfcCartesianPoint> dictPoints = new Dictionary<int, IfcCartesianPoint>();
            List<Line> lines = new List<Line>();
            List<IfcPolyLoop> polyLoops = new List<IfcPolyLoop>();
            List<IfcFace> faces = new List<IfcFace>();
            foreach (IfcFace face in closedShell.CfsFaces.ToList())
            {
                List<IfcFaceBound> bounds = face.OrderedBounds();
                if (bounds.Count < 1)
                {
                    // Faces without bounds are removed from the shell. Faces whose outer bound is
                    // not a polygon loop are kept unchanged and left out of the second pass.
                    closedShell.CfsFaces.Remove(face);
                    continue;
                }
                IfcPolyLoop polyLoop = bounds[0].Bound as IfcPolyLoop;
                if (polyLoop == null)
                    continue;
                List<IfcCartesianPoint> points = new List<IfcCartesianPoint>();
                Point3d previous = polyLoop.Polygon[polyLoop.Polygon.Count - 1].Location;
                for (int i = 0; i < polyLoop.Polygon.Count; i++)
                {
                    IfcCartesianPoint p = polyLoop.Polygon[i];
                    IfcCartesianPoint mappedPoint;
                    if (!dictPoints.TryGetValue(p.StepId, out mappedPoint))
                    {
                        TreeNode<int, PointLocation> octreeNode = octree.findPoint(p.Location);
                        if (octreeNode == null)
                        {
                            mappedPoint = p;
                            octree.addPoint(p.StepId, p.Location);
                            dictPoints[p.StepId] = mappedPoint;
                        }
                        else
                            mappedPoint = dictPoints[octreeNode.Item];
                    }
                    // Each edge runs from previous to the mapped point. A short edge drops the
                    // point and leaves previous unchanged, so the next edge is measured from the
                    // last kept vertex.
                    Line line = new Line(previous, mappedPoint.Location);
                    if (line.Length < shortLength)
                        continue;
                    points.Add(mappedPoint);
                    // An edge within shortLength of a collected edge, in either direction, is not
                    // collected again.
                    foreach (Line existing in lines)
                    {
                        if ((existing.From.DistanceTo(line.From) < shortLength && existing.To.DistanceTo(line.To) < shortLength) ||
                            (existing.To.DistanceTo(line.From) < shortLength && existing.From.DistanceTo(line.To) < shortLength))
                        {
                            line = Line.Unset;
                            break;
                        }
                    }
                    if (line.IsValid)
                        lines.Add(line);
                    previous = p.Location;
                }
                // A face left with fewer than three points is removed. Otherwise its loop is
                // rewritten with the kept points.
                if (points.Count < 3)
                    closedShell.CfsFaces.Remove(face);
                else
                {
                    polyLoops.Add(polyLoop);
                    faces.Add(face);
                    polyLoop.Polygon.Clear();
                    polyLoop.Polygon.AddRange(points);
                }
            }
            Dictionary<string, IfcFace> dictFaces = new Dictionary<string, IfcFace>();
            for (int i = 0; i < polyLoops.Count; i++)
            {
                IfcPolyLoop polyLoop = polyLoops[i];
                IfcFace face = faces[i];
                // A face whose loop yields no polyline is removed.
                Polyline polyline = polyLoop.Polyline(shortLength);
                if (polyline == null)
                {
                    closedShell.CfsFaces.Remove(face);
                    continue;
                }
                Dictionary<int, int> insertions = new Dictionary<int, int>();
                foreach (Line line in lines)
                {
                    double startParameter = 0, endParameter = 0;
                    IfcCartesianPoint start = null, end = null;
                    // Each end of a collected edge that lies on the outline is mapped back to its
                    // welded point. The returned parameter is used as a position along the loop,
                    // with whole numbers at vertices.
                    if (polyline.isPointOn(line.From, shortLength, out startParameter))
                        start = dictPoints[octree.findPoint(line.From).Item];
                    if (polyline.isPointOn(line.To, shortLength, out endParameter))
                        end = dictPoints[octree.findPoint(line.To).Item];
                    if (start != null)
                    {
                        if (end != null)
                        {
                            int startIndex = polyLoop.Polygon.IndexOf(start), endIndex = polyLoop.Polygon.IndexOf(end);
                            // Both ends on adjacent vertices, including the last and first, means
                            // the edge is already part of the outline.
                            if (startIndex >= 0 && endIndex >= 0 && (Math.Abs(startIndex - endIndex) == 1 || Math.Abs(startIndex - endIndex) == polyLoop.Polygon.Count - 1))
                                continue;
                            // Otherwise the edge is a chord. Its ends are ordered by parameter,
                            // and the loop is split into a retained part and a new face. For
                            // example, on a six-vertex loop with start at 1.5 and end at 3.5, the
                            // retained loop is P0,P1,S,E,P4,P5 and the new face is E,S,P2,P3.
                            if (endParameter < startParameter)
                            {
                                IfcCartesianPoint swapPoint = start;
                                start = end;
                                end = swapPoint;
                                double swapParameter = startParameter;
                                startParameter = endParameter;
                                endParameter = swapParameter;
                            }
                            List<IfcCartesianPoint> retained = new List<IfcCartesianPoint>();
                            List<IfcCartesianPoint> split = new List<IfcCartesianPoint>();
                            for (int j = 0; j < startParameter; j++)
                                retained.Add(polyLoop.Polygon[j]);
                            retained.Add(start);
                            retained.Add(end);
                            for (int j = (int)Math.Ceiling(endParameter); j < polyLoop.Polygon.Count; j++)
                                retained.Add(polyLoop.Polygon[j]);
                            split.Add(end);
                            split.Add(start);
                            for (int j = (int)Math.Ceiling(startParameter); j < endParameter; j++)
                                split.Add(polyLoop.Polygon[j]);
                            polyLoop.Polygon.Clear();
                            polyLoop.Polygon.AddRange(retained);
                            IfcPolyLoop splitLoop = new IfcPolyLoop(split);
                            IfcFace splitFace = new IfcFace(new IfcFaceOuterBound(splitLoop, true));
                            closedShell.CfsFaces.Add(splitFace);
                            insertions.Clear();
                            // The new face is checked for duplicates. Further edges for this face
                            // are not processed, and pending insertions are discarded.
                            removeDuplicateFace(splitFace, splitLoop, closedShell, dictFaces);
                            break;
                        }
                        // An edge with only one end on the outline adds that point as a new vertex
                        // at the next whole parameter. Insertions into the same loop are made from
                        // the highest position down, so the lower positions stay valid.
                        insertions[start.StepId] = (int)Math.Ceiling(startParameter);
                    }
                    else if (end != null)
                        insertions[end.StepId] = (int)Math.Ceiling(endParameter);
                }
                foreach (KeyValuePair<int, int> kvp in insertions.OrderByDescending(x => x.Value))
                    polyLoop.Polygon.Insert(kvp.Value, dictPoints[kvp.Key]);
                // Removes spikes where the loop goes out and straight back. For example, A,B,C,B,D
                // becomes A,B,D.
                for (int j = polyLoop.Polygon.Count - 1; j > 1; j--)
                {
                    if (polyLoop.Polygon[j - 2].StepId == polyLoop.Polygon[j].StepId)
                    {
                        polyLoop.Polygon.RemoveAt(j);
                        polyLoop.Polygon.RemoveAt(j - 1);
                        j--;
                    }
                }
                if (polyLoop.Polygon.Count > 3)
                {
                    // Removes spikes that wrap past the end of the loop. For example, A,B,C,A,X
                    // becomes A,B,C.
                    while (polyLoop.Polygon[0].StepId == polyLoop.Polygon[polyLoop.Polygon.Count - 2].StepId)
                    {
                        polyLoop.Polygon.RemoveAt(polyLoop.Polygon.Count - 1);
                        polyLoop.Polygon.RemoveAt(polyLoop.Polygon.Count - 1);
                        if (polyLoop.Polygon.Count < 3)
                            break;
                    }
                }
                // A face that falls below three vertices is removed. The others go through the
                // duplicate check.
                if (polyLoop.Polygon.Count < 3)
                    closedShell.CfsFaces.Remove(face);
                else
                    removeDuplicateFace(face, polyLoop, closedShell, dictFaces);
            }
        }
        /// <summary>
        /// Builds a key that does not depend on the starting vertex or the direction. The loop is
        /// rotated to start at the vertex nearest the world origin, keeping the earliest one on
        /// ties. The reversed key keeps that start and reverses the rest. For example, ids 7,3,9
        /// with 3 nearest give "3,9,7" and "3,7,9".
        /// </summary>
        private void removeDuplicateFace(IfcFace face, IfcPolyLoop polyLoop, IfcConnectedFaceSet faceSet, Dictionary<string, IfcFace> dictFaces)
        {
            double minDistance = polyLoop.Polygon[0].Location.DistanceTo(Point3d.Origin);
            List<IfcCartesianPoint> leading = new List<IfcCartesianPoint>();
            List<IfcCartesianPoint> ordered = new List<IfcCartesianPoint>() { polyLoop.Polygon[0] };
            foreach (IfcCartesianPoint p in polyLoop.Polygon.Skip(1))
            {
                double distance = p.Location.DistanceTo(Point3d.Origin);
                if (distance < minDistance)
                {
                    // Points before the new nearest vertex move to the tail. For example,
                    // distances 5,3,4 order the points as second, third, first.
                    leading.AddRange(ordered);
                    ordered.Clear();
                    minDistance = distance;
                }
                ordered.Add(p);
            }
            ordered.AddRange(leading);
            string key = string.Join(",", ordered.Select(x => x.StepId));
            IfcCartesianPoint first = ordered[0];
            ordered.RemoveAt(0);
            ordered.Reverse();
            ordered.Insert(0, first);
            string keyReversed = string.Join(",", ordered.Select(x => x.StepId));
            IfcFace existing = null;
            // Two faces with the same vertex cycle, in either direction, are both removed from the
            // shell. Otherwise both keys are registered for this face.
            if (dictFaces.TryGetValue(key, out existing) || dictFaces.TryGetValue(keyReversed, out existing))
            {
                faceSet.CfsFaces.Remove(existing);
                faceSet.CfsFaces.Remove(face);
                return;
            }
            dictFaces[key] = face;
            dictFaces[keyReversed] = face;
        }
        /// <summary>
        /// One face for the Brep stage. The first id list is the outer loop and any further lists
        /// are holes. Triangles cut off by the small-face code use Plane.Unset.
        /// </summary>
        private class CoPlanarList
        {
            internal List<List<int>> mPts = new List<List<int>>();
            internal Plane mPlane;
            internal CoPlanarList(List<int> pt, Plane pl)
            {
                mPts.Add(pt);
                mPlane = pl;
            }
            internal CoPlanarList(List<List<int>> pt, Plane pl)
            {
                mPts.AddRange(pt);
                mPlane = pl;
            }
        }
        /// <summary>
        /// A face with no valid plane, kept with its welded vertex ids for the small-face step.
        /// </summary>
        internal class SmallFace
        {
            internal IfcFace mFace;
            internal List<int> mPts = new List<int>();
            internal SmallFace(IfcFace f, List<int> pts)
            {
                mFace = f;
                mPts = pts;
            }
        }
        /// <summary>
        /// A group of faces that lie in the plane of the first face added.
        /// </summary>
        internal class OuterPlaneSet
        {
            internal Plane mPlane = Plane.Unset;
            internal List<OuterPlane> mOuterPlanes = new List<OuterPlane>();
            internal OuterPlaneSet(OuterPlane p)
            {
                mPlane = p.mPlane;
                mOuterPlanes.Add(p);
            }
        }
        /// <summary>
        /// The outer outline, plane, hole curves, planar Brep and in-plane size of one face. These
        /// are used for grouping and absorbing faces in convertFacetedBrep.
        /// </summary>
        internal class OuterPlane
        {
            internal IfcFace mFace;
            internal IfcPolyLoop mPolyLoop;
            internal PolylineCurve mPolylineCurve;
            internal Polyline mPolyline;
            internal double mDimension;
            internal Brep mBrep;
            internal Plane mPlane = Plane.Unset;
            internal List<PolylineCurve> mPolylineCurves = new List<PolylineCurve>();
            /// <summary>
            /// Throws when the outer loop has no valid plane.
            /// </summary>
            internal OuterPlane(IfcFace f, double tol)
            {
                mFace = f;
                List<IfcPolyLoop> polyLoops = f.OrderedBounds().ConvertAll(x => x.Bound as IfcPolyLoop);
                mPolyLoop = polyLoops[0];
                mPolyline = mPolyLoop.Polyline(tol);
                mPolylineCurve = new PolylineCurve(mPolyline);
                mPlane = CurvePolylineTools.PolylinePlane(mPolyline, tol);
                if (!mPlane.IsValid) throw new Exception("faceplane for polyloop not valid" + polyLoops[0].ToString());
                // Hole loops are projected onto the face plane so the planar Brep gets curves in
                // one plane.
                foreach (IfcPolyLoop p in polyLoops.Skip(1))
                {
                    Polyline polyline = p.Polyline(tol);
                    Polyline poly = new Polyline();
                    foreach (Point3d pt in polyline)
                    {
                        Point3d pNew = mPlane.ClosestPoint(pt);
                        poly.Add(pNew);
                    }
                    mPolylineCurves.Add(new PolylineCurve(poly));
                }

                createBrep(tol);
                // Measures the outline in coordinates aligned with the face plane, so the size
                // fits the face and not the world axes.
                Transform transform = Transform.ChangeBasis(Plane.WorldXY, mPlane);
                Polyline pl2 = mPolyline.Duplicate();
                pl2.Transform(transform);
                mDimension = pl2.BoundingBox.Diagonal.Length;
            }
            /// <summary>
            /// With no holes, a closed polyline of 5 points (a quad) or 4 points (a triangle) is
            /// built from its corners. If that fails, or the face has holes, a planar Brep is made
            /// from the outer and hole curves. Anything other than exactly one result throws.
            /// </summary>
            internal void createBrep(double tol)
            {
                int iCount = mPolylineCurves.Count;
                switch (iCount)
                {
                    case 0:
                        switch (mPolyline.Count)
                        {
                            case 5:
                                mBrep = Brep.CreateFromCornerPoints(mPolyline[0], mPolyline[1], mPolyline[2], mPolyline[3], tol);
                                break;
                            case 4:
                                mBrep = Brep.CreateFromCornerPoints(mPolyline[0], mPolyline[1], mPolyline[2], tol);
                                break;
                        }
                        if (mBrep != null) return;
                        break;
                }
                List<Curve> crv = new List<Curve>() { mPolylineCurve };
                crv.AddRange(mPolylineCurves);
                Brep[] brep = Brep.CreatePlanarBreps(crv, tol);
                if (brep == null || brep.Length != 1)
                    throw new Exception("issue getting planar breps of " + mFace.ToString());
                else
                    mBrep = brep[0];
            }
            public override string ToString()
            {
                return mFace.ToString();
            }
        }
        #endregion
    }
}
