/*
 * Models an IFC tessellated face set (a shared coordinate list addressed by 1-based indices, a
 * closed flag, and optional colour and texture maps) and moves it between STEP, JSON, XML and
 * Rhino geometry. STEP output writes the coordinate reference and, for IFC4X3 only, the closed
 * flag, and parse reads them back in the same order. convertMesh turns a Rhino mesh into a
 * triangulated or polygonal face set, optionally merging close vertices and splitting quads.
 * getMeshWorker goes the other way: triangles and quads become mesh faces directly, while larger
 * polygons and polygons with voids are projected onto a fitted plane and passed through
 * StripTriangulator. StripTriangulator holds each polygon as a ring of linked frames, joins hole
 * rings into the outer ring, then clips ears until three frames remain.
 */
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace ZenviNia.Ifc
{
    [Serializable]
    public abstract partial class IfcTessellatedFaceSet : IfcTessellatedItem, IfcBooleanOperand
    {
        /// <summary>
        /// Shared point list. Every face index in this class and its subclasses is 1-based into its
        /// points, which is why each lookup subtracts 1.
        /// </summary>
        internal IfcCartesianPointList mCoordinates;
        public IfcCartesianPointList Coordinates { get { return mCoordinates; } set { mCoordinates = value; } }
        /// <summary>
        /// Reads true only for IfcLogicalEnum.TRUE, so UNKNOWN and FALSE both read as false.
        /// Setting never yields UNKNOWN, so after any assignment IFC4X3 output writes a boolean
        /// instead of the unset token.
        /// </summary>
        public bool Closed { get { return mClosed == IfcLogicalEnum.TRUE; } set { mClosed = (value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE); } }//IfcLogical
        /// <summary>
        /// Stays UNKNOWN unless Closed is assigned or an IFC4X3 line is parsed.
        /// </summary>
        internal IfcLogicalEnum mClosed = IfcLogicalEnum.UNKNOWN;
        internal IfcIndexedColourMap mHasColours = null;
        public IfcIndexedColourMap HasColours { get { return mHasColours; } set { mHasColours = value; } }
        /// <summary>
        /// Starts as an empty set, so setJSON can test Count without a null check.
        /// </summary>
        internal ZenviNia.STEP.SET<IfcIndexedTextureMap> mHasTextures = new ZenviNia.STEP.SET<IfcIndexedTextureMap>();
        public ZenviNia.STEP.SET<IfcIndexedTextureMap> HasTextures { get { return mHasTextures; } }

        protected IfcTessellatedFaceSet() : base() { }
        /// <summary>
        /// Only the coordinate list is duplicated into the target database here, through its
        /// Factory; the base constructor handles the rest of the copy.
        /// </summary>
        protected IfcTessellatedFaceSet(DatabaseIfc db, IfcTessellatedFaceSet s, DuplicateOptions options) : base(db, s, options)
        { Coordinates = db.Factory.Duplicate(s.Coordinates); }
        /// <summary>
        /// Takes the database from the point list, so the face set and its coordinates always live
        /// in the same database.
        /// </summary>
        protected IfcTessellatedFaceSet(IfcCartesianPointList pl) : base(pl.Database) { Coordinates = pl; }
        /// <summary>
        /// Coordinates are written every time; colours only when a map is attached, and textures
        /// only when the set is non-empty, as an array in set order.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            obj[global::StringResources.Get(204817)] = Coordinates.getJson(this, options);
            if (mHasColours != null)
                obj[global::StringResources.Get(205250)] = mHasColours.getJson(this, options);
            if (mHasTextures.Count > 0)
            {
                JArray jat = new JArray(mHasTextures.Count);
                foreach (IfcIndexedTextureMap v in HasTextures)
                    jat.Add(v.getJson(this, options));
                obj[global::StringResources.Get(205221)] = jat;
            }
        }
        /// <summary>
        /// Writes the coordinate reference as a resource-string prefix plus the point list's
        /// StepId. For IFC4X3 only, a second attribute follows: one token when the flag is UNKNOWN,
        /// otherwise a separator and the boolean text of Closed. Other releases get no second
        /// attribute.
        /// </summary>
        protected virtual void WriteStepLineWorker(System.IO.TextWriter textWriter, ReleaseVersion release)
        {
            textWriter.Write(global::StringResources.Get(205152) + mCoordinates.StepId.ToString());
            if (release == ReleaseVersion.IFC4X3)
                textWriter.Write(mClosed == IfcLogicalEnum.UNKNOWN ? global::StringResources.Get(205129) : global::StringResources.Get(205175) + STEP.ParserSTEP.BoolToString(Closed));
        }
        /// <summary>
        /// Builds the same attributes as WriteStepLineWorker, in the same order, as a single
        /// string.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        { return global::StringResources.Get(205132) + mCoordinates.StepId.ToString() + (release == ReleaseVersion.IFC4X3 ? (mClosed == IfcLogicalEnum.UNKNOWN ? global::StringResources.Get(205058) : global::StringResources.Get(205102) + STEP.ParserSTEP.BoolToString(Closed)) : ""); }

        /// <summary>
        /// pos is advanced by ref, so callers can go on parsing later attributes. The coordinate
        /// link must already be in dict: the indexer throws for a missing key, and a wrong entity
        /// type gives null through the as cast.
        /// </summary>
        internal override void parse(string line, ref int pos, ReleaseVersion schema, int len, ConcurrentDictionary<int, BaseClassIfc> dict)
        {
            mCoordinates = dict[STEP.ParserSTEP.StripLink(line, ref pos, len)] as IfcCartesianPointList;
            // The closed flag is read only for IFC4X3, mirroring the writers, so lines from other
            // releases keep mClosed at UNKNOWN.
            if (schema == ReleaseVersion.IFC4X3)
                mClosed = ParserIfc.StripLogical(line, ref pos, len);
        }
        /// <summary>
        /// Only the coordinate list is added as a child element here, after the base attributes.
        /// </summary>
        internal override void SetXML(XmlElement root, BaseClassIfc host, Dictionary<string, XmlElement> dict)
        {
            base.SetXML(root, host, dict);
            root.AppendChild(Coordinates.GetXML(root.OwnerDocument, global::StringResources.Get(205562), this, dict));
        }
        /// <summary>
        /// A non-face-set gives false before any base comparison. A match needs both the base test
        /// and coordinate equality within tolerance.
        /// </summary>
        internal override bool isDuplicate(BaseClassIfc obj, double tolerance)
        {
            if (!(obj is IfcTessellatedFaceSet other)) return false;
            if (!base.isDuplicate(obj, tolerance)) return false;
            return Coordinates.isDuplicate(other.Coordinates, tolerance);
        }
        /// <summary>
        /// With no coordinates the entity's own StepId is the hash, so such sets only match
        /// themselves.
        /// </summary>
        internal override int hashGeometry()
        {
            IfcRepresentationItem coordinates = Coordinates;
            return coordinates != null ? coordinates.hashGeometry() : StepId;
        }
        /// <summary>
        /// Coordinates are disposed only when children is true, and before the base worker runs.
        /// </summary>
        protected override bool DisposeWorker(bool children)
        {
            if (children)
                Coordinates.Dispose(true);
            return base.DisposeWorker(children);
        }
        /// <summary>
        /// Looks at the first face only. If that face's box is wider than tolerance on any axis the
        /// answer is false at once; otherwise the base test decides. Example: first triangle
        /// spanning 0.002 on X with tolerance 0.001 returns false.
        /// </summary>
        internal override bool areBoundingBoxEdgesSmallerThanInstance(double tolerance)
        {
            List<Point3d> pts = Coordinates.Points();
            if(this is IfcTriangulatedFaceSet tri)
            {
                // FirstOrDefault gives null for an empty index list, which skips straight to the
                // base test.
                Tuple<int, int, int> f = tri.CoordIndex.FirstOrDefault();
                if(f!=null)
                {
                    BoundingBox f0 = BoundingBox.Empty;
                    // Indices are 1-based, so each is reduced by 1 before reading pts.
                    f0.Union(pts[f.Item1 - 1]);
                    f0.Union(pts[f.Item2 - 1]);
                    f0.Union(pts[f.Item3 - 1]);
                    Vector3d d = f0.Diagonal;
                    if (d.X > tolerance || d.Y > tolerance || d.Z > tolerance)
                        return false;
                }
            }
            else if(this is IfcPolygonalFaceSet pfs)
            {
                IfcIndexedPolygonalFace ppf = pfs.Faces.FirstOrDefault();
                if(ppf!=null)
                {
                    BoundingBox f0 = BoundingBox.Empty;
                    foreach (int i in ppf.CoordIndex)
                        f0.Union(pts[i - 1]);
                    Vector3d d = f0.Diagonal;
                    if (d.X > tolerance || d.Y > tolerance || d.Z > tolerance)
                        return false;
                }
            }
            return base.areBoundingBoxEdgesSmallerThanInstance(tolerance);
        }
        /// <summary>
        /// Unions only points some face refers to; the HashSet keeps each index once. Example: five
        /// points with triangles (1,2,3) and (1,3,4) leave point 5 out. When no indices are found
        /// (no faces, or another subclass) every point is used.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            List<Point3d> pts = Coordinates.Points();
            HashSet<int> indices = new HashSet<int>();
            if(this is IfcTriangulatedFaceSet tfs)
            {
                foreach (Tuple<int, int, int> i in tfs.CoordIndex)
                {
                    indices.Add(i.Item1);
                    indices.Add(i.Item2);
                    indices.Add(i.Item3);
                }
            }
            else if(this is IfcPolygonalFaceSet pfs)
            {
                foreach (IfcIndexedPolygonalFace f in pfs.Faces)
                    foreach (int i in f.CoordIndex)
                        indices.Add(i);
            }
            BoundingBox b = BoundingBox.Empty;
            if (indices.Count == 0)
                foreach (Point3d pt in pts)
                    b.Union(pt);
            else
            {
                foreach (int i in indices)
                    b.Union(pts[i - 1]);
            }
            return b;
        }
        /// <summary>
        /// Unlike the overload above, this delegates to the coordinate list, so points no face uses
        /// are included.
        /// </summary>
        public override BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
        { return Coordinates.GetBoundingBox(plane, accurate, tol); }
        /// <summary>
        /// Adds every point in order, so mesh vertex k is coordinate index k+1; the shared-vertex
        /// branch of getMeshWorker relies on this.
        /// </summary>
        protected void setVertices(Mesh m)
        { m.Vertices.AddVertices(Coordinates.Points()); }
        internal override GeometryBase GetGeometryWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        { return GetBrep(options); }

        #region Meshing
        /// <summary>
        /// Returns null for releases before IFC4 and when no face survives. When ls is given, it
        /// receives the new StepIds in creation order: point list, then polygonal faces if any,
        /// then the face set.
        /// </summary>
        internal static IfcTessellatedFaceSet convertMesh(DatabaseIfc m, Mesh mesh, IfcRepresentationItem.GeometryToIfcOptions options, List<int> ls)
        {
            if (m.Release < ReleaseVersion.IFC4)
                return null;

            // TriangulateAllFaces forces triangles; otherwise quads may stay four-sided only for
            // releases after IFC4A1.
            bool bPolyFaceSet = options.TriangulateAllFaces ? false : m.Release > ReleaseVersion.IFC4A1;
            // Database tolerance, used below as the distance a fourth quad corner may lie off the
            // plane of the first three.
            double tol = m.Tolerance;
            List<Point3d> vertices = new List<Point3d>();
            List<List<int>> indices = new List<List<int>>();
            // Optimised path: corners closer than DeviationTolerance are merged through the
            // octree, and indMap maps each original mesh vertex index to its merged 0-based index.
            if (options.OptimizeMesh)
            {
                ZenviNia.Geometry.NodeOctree no = new ZenviNia.Geometry.NodeOctree(options.DeviationTolerance);
                // With mMaxIndex at −1, the first new index is 0, matching the first entry of vertices.
                no.mMaxIndex = -1;
                List<int> indMap = new List<int>();
                foreach (Point3d pt in mesh.Vertices.ToPoint3dArray())
                {
                    // A hit means an earlier vertex lies within tolerance, so this vertex reuses
                    // that vertex's merged index.
                    ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = no.findPoint(pt);
                    if (node != null)
                        indMap.Add(node.Item);
                    else
                    {
                        // A new index is one past mMaxIndex, and the point is appended to vertices
                        // so the index also locates it there for the plane and distance tests
                        // below.
                        int i = no.mMaxIndex + 1;
                        no.addPoint(i, pt);
                        indMap.Add(i);
                        vertices.Add(pt);
                    }
                }
                foreach (MeshFace f in mesh.Faces)
                {
                    int mA = indMap[f.A], mB = indMap[f.B], mC = indMap[f.C];
                    // Drops faces whose first three corners collapsed after merging. Example: if A
                    // and B both map to 7, the face is skipped.
                    if (mA == mB || mB == mC || mA == mC) continue;
                    // +1 converts to IFC's 1-based indices.
                    List<int> tr = new List<int>() { mA + 1, mB + 1, mC + 1 };
                    if (f.IsQuad)
                    {
                        int mD = indMap[f.D];
                        // A fourth corner equal to any of the others leaves the face as the
                        // triangle A,B,C.
                        if (!(mD == mA || mB == mD || mC == mD))
                        {
                            Point3d v0 = vertices[mA], v1 = vertices[mB], v2 = vertices[mC], v3 = vertices[mD];
                            // b4 means the quad must be split. It is forced when polygonal faces
                            // are not allowed; otherwise it is set only when
                            // TriangulateNonPlanarQuads is on and D lies more than tol off the
                            // plane of A,B,C (pt.Z after remapping is that offset).
                            bool b4 = false;
                            if (!bPolyFaceSet)
                                b4 = true;
                            if (!b4 && options.TriangulateNonPlanarQuads)
                            {
                                Plane p = new Plane(v0, v1, v2);
                                if (p.IsValid && p.RemapToPlaneSpace(v3, out Point3d pt) && Math.Abs(pt.Z) > tol)
                                    b4 = true;
                            }
                            if (b4)
                            {// Quad dissection - minimum distance
                                // If AC is shorter than BD, triangles A,B,D and B,C,D are made;
                                // otherwise C,D,A is added and tr stays A,B,C. Example: AC 1.2 and
                                // BD 1.5 give A,B,D plus B,C,D.
                                if (v0.DistanceTo(v2) < v1.DistanceTo(v3))
                                {
                                    indices.Add(new List<int>() { mA + 1, mB + 1, mD + 1 });
                                    tr = new List<int>() { mB + 1, mC + 1, mD + 1 };
                                }
                                else
                                    indices.Add(new List<int>() { mC + 1, mD + 1, mA + 1 });
                            }
                            else
                                tr.Add(mD + 1);
                        }
                    }
                    // The face, or the second triangle of a split quad, is added after any first
                    // triangle.
                    indices.Add(tr);
                }
            }
            else
            {
                // Unoptimised path: vertices are taken as they are and only faces with repeated
                // indices are dropped; quads keep four indices in this branch whatever the release
                // or triangulation options.
                vertices = mesh.Vertices.ToPoint3dArray().ToList();
                foreach (MeshFace f in mesh.Faces)
                {
                    int a = f.A, b = f.B, c = f.C;
                    if (a == b || b == c || a == c) continue;
                    List<int> tr = new List<int>() { a + 1, b + 1, c + 1 };
                    if (f.IsQuad)
                    {
                        int d = f.D;
                        if (!(d == a || b == d || c == d))
                            tr.Add(d + 1);
                    }
                    indices.Add(tr);
                }
            }
            // Returns before any entity is created, so nothing is added to the database or to ls
            // when every face was degenerate.
            if (indices.Count == 0) return null;

            // The point list is created first, so it gets the lowest StepId of the entities made
            // here.
            IfcCartesianPointList cpl = new IfcCartesianPointList3D(m, vertices);
            if (ls != null) ls.Add(cpl.StepId);
            // One face with more than three indices makes the whole result polygonal, with every
            // face, triangles included, becoming an IfcIndexedPolygonalFace.
            if (indices.Where(list => list.Count > 3).FirstOrDefault() != null)
            {
                List<IfcIndexedPolygonalFace> faces = indices.ConvertAll(x => new IfcIndexedPolygonalFace(m, x));
                IfcPolygonalFaceSet ipf = new IfcPolygonalFaceSet(cpl, faces);
                if (ls != null)
                {
                    ls.AddRange(faces.Select(x => x.StepId));
                    ls.Add(ipf.StepId);
                }
                return ipf;
            }
            else
            {
                // Each list has exactly three entries here, since none exceeds three and every
                // list starts with three.
                IEnumerable<Tuple<int, int, int>> ints = indices.Select(x => new Tuple<int, int, int>(x[0], x[1], x[2]));
                IfcTriangulatedFaceSet tfs = new IfcTriangulatedFaceSet(cpl, ints);
                if (ls != null)
                    ls.Add(tfs.StepId);
                return tfs;
            }
        }

        /// <summary>
        /// An index pair whose key ignores order, used by addNatureData to group pairs that name
        /// the same two indices.
        /// </summary>
        private class NatureData
        {
            private int mInd;
            private int mSibling;

            internal int ind { get { return mInd; } private set { mInd = value; } }
            internal int sib { get { return mSibling; } private set { mSibling = value; } }
            internal NatureData(int ind, int sib)
            {
                this.ind = ind;
                this.sib = sib;
            }
            internal string SortableKey()
            {
                // Smaller value first, so (5,3) and (3,5) both give "3_5".
                if (ind < sib)
                    return ind.ToString() + "_" + sib.ToString();
                return sib.ToString() + "_" + ind.ToString();
            }
        }

        internal partial class StripTriangulator
        {
            /// <summary>
            /// Copy of the input ring taken before clipping, since triangulateStrip relinks the
            /// input's own frames.
            /// </summary>
            internal Strip Original { get; set; }
            internal Strip Working { get; set; }
            /// <summary>
            /// Set when no ear can be clipped; there is no reset, so it stays true for later calls
            /// on the same instance.
            /// </summary>
            internal bool Failed { get; private set; }

            internal StripTriangulator() { }

            /// <summary>
            /// Records Original, then clips ears with mode 0, which makes AddBranch keep branches
            /// turning up to π/2.
            /// </summary>
            internal List<Tuple<int, int, int>> Triangulate(Strip strip, double tol)
            {
                // Strip's constructor wraps each frame in a new StripFrame, so Original shares no
                // frame objects with strip.
                Original = new Strip(strip.Frames(), tol);
                return triangulateStrip(strip, 0, tol);
            }

            /// <summary>
            /// Called after ear was clipped: records branch pairs on the three corners, relinks
            /// prior and sib around the ear, and returns a frame to try first next round, or null
            /// when prior and sib lack a shared non-General nature.
            /// </summary>
            internal StripFrame removeEar(StripFrame ear, int mode, double tol)
            {
                StripFrame prior = ear.mPrior;
                StripFrame sib = ear.mSib;
                // Each corner stores the other two as a from/to pair; AddBranch drops pairs
                // turning more than the mode allows.
                ear.AddBranch(sib, prior, mode);
                sib.AddBranch(prior, ear, mode);
                prior.AddBranch(ear, sib, mode);

                StripFrame priorPrior = prior.mPrior, sibSib = sib.mSib;
                // When only one neighbour has a direction nature, the General one takes it, so a
                // nature spreads along the ring as ears are clipped.
                if (sib.mNature != StripVertex.Nature.General && prior.mNature == StripVertex.Nature.General)
                    prior.SetNature(sib.mNature);
                else if (prior.mNature != StripVertex.Nature.General && sib.mNature == StripVertex.Nature.General)
                    sib.SetNature(prior.mNature);

                // force recomputes candidacy regardless of nature, so both neighbours get a fresh
                // angle and triangle test.
                prior.SetNeighbours(priorPrior, sib, tol, true);
                sib.SetNeighbours(prior, sibSib, tol, true);

                StripVertex.Nature sn = prior.mNature;
                // A mismatch between the two natures ends the hint.
                if (sn != StripVertex.Nature.General && sib.mNature != sn)
                    sn = StripVertex.Nature.General;
                if (sn == StripVertex.Nature.General)
                    return null;

                // If sib is reflex, prior is suggested unless prior and priorPrior lie on the same
                // side of sib: Y is compared for EastWestFocus, and ear and priorPrior on X
                // otherwise.
                if (sib.mAngle > Math.PI)
                {
                    if (sn == StripVertex.Nature.EastWestFocus)
                    {
                        if ((prior.pt2d.Y > sib.pt2d.Y && priorPrior.pt2d.Y > sib.pt2d.Y) || (prior.pt2d.Y < sib.pt2d.Y && priorPrior.pt2d.Y < sib.pt2d.Y))
                            return null;
                    }
                    else if ((ear.pt2d.X > sib.pt2d.X && priorPrior.pt2d.X > sib.pt2d.X) || (ear.pt2d.X < sib.pt2d.X && priorPrior.pt2d.X < sib.pt2d.X))
                        return null;
                    return prior;
                }
                // The same test with the roles mirrored, for a reflex prior, suggesting sib.
                if (prior.mAngle > Math.PI)
                {
                    if (sn == StripVertex.Nature.EastWestFocus)
                    {
                        if ((sib.pt2d.Y > prior.pt2d.Y && sibSib.pt2d.Y > prior.pt2d.Y) || (sib.pt2d.Y < prior.pt2d.Y && sibSib.pt2d.Y < prior.pt2d.Y))
                            return null;
                    }
                    else if ((sib.pt2d.X > prior.pt2d.X && sibSib.pt2d.X > prior.pt2d.X) || (sib.pt2d.X < prior.pt2d.X && sibSib.pt2d.X < prior.pt2d.X))
                        return null;
                    return sib;
                }
                // With neither reflex, compares the gap each next clip would span: sibSib to prior
                // versus sib to priorPrior, on X for NorthSouthFocus and Y otherwise. Example: d0
                // = 2 and d1 = 5 suggests sib.
                double d0 = 0, d1 = 0;
                if (sn == StripVertex.Nature.NorthSouthFocus)
                {
                    d0 = Math.Abs(sibSib.pt2d.X - prior.pt2d.X);
                    d1 = Math.Abs(sib.pt2d.X - priorPrior.pt2d.X);
                }
                else
                {
                    d0 = Math.Abs(sibSib.pt2d.Y - prior.pt2d.Y);
                    d1 = Math.Abs(sib.pt2d.Y - priorPrior.pt2d.Y);
                }
                if (d0 < d1)
                    return sib;
                return prior;
            }

            /// <summary>
            /// Clips ears from the strip's own frames until three remain. Each round, the hint from
            /// removeEar goes first, then preferred ears, then other candidates; non-candidates are
            /// the points each ear's triangle must not contain. On failure, Failed is set and the
            /// triangles found so far are returned.
            /// </summary>
            private List<Tuple<int, int, int>> triangulateStrip(Strip strip, int mode, double tol)
            {
                List<StripFrame> frames = strip.Frames();
                // Working is a fresh copy of the current ring; the clipping below works on frames,
                // not on this copy.
                Working = new Strip(frames, tol);
                // lib holds the live frames, so clipping changes the input strip's links.
                List<StripFrame> lib = new List<StripFrame>(frames);
                List<Tuple<int, int, int>> results = new List<Tuple<int, int, int>>();
                StripFrame e = null;
                // About 1.5865 rad (about 90.9°), so corners at a right angle plus slight noise
                // still count as preferred.
                double angThreshold = 1.01 * valleBex.HALFPI;
                bool modifyStripCross = false;
                while (lib.Count > 3)
                {
                    List<StripFrame> prior = new List<StripFrame>();
                    List<StripFrame> others = new List<StripFrame>();
                    // Ascending angle, so within each group the sharpest corners are tried first.
                    List<StripFrame> orderedLib = lib.OrderBy(x => x.mAngle).ToList();
                    List<StripFrame> nl = new List<StripFrame>();
                    if (e != null)
                    {
                        // The hint is tried first, even if it is not marked as a candidate, and is
                        // left out of the obstacle list by its key.
                        nl.Add(e);
                        foreach (StripFrame f in orderedLib)
                        {
                            if (f.mKey == e.mKey)
                                continue;
                            if (f.mCandidate)
                            {
                                // Preferred ears need both neighbours to carry a non-General
                                // nature and an angle under the threshold.
                                if (f.PreferredEar(angThreshold))
                                    nl.Add(f);
                                else
                                    prior.Add(f);
                            }
                            else
                                others.Add(f);
                        }
                    }
                    else
                    {
                        foreach (StripFrame f in orderedLib)
                        {
                            if (f.mCandidate)
                            {
                                if (f.PreferredEar(angThreshold))
                                    nl.Add(f);
                                else
                                    prior.Add(f);
                            }
                            else
                                others.Add(f);
                        }
                    }
                    // Puts the hint and preferred ears ahead of the other candidates.
                    if (nl.Count > 0)
                    {
                        nl.AddRange(prior);
                        prior = nl;
                    }
                    // No candidate at all, for example when every remaining corner is reflex, ends
                    // in failure.
                    if (prior.Count == 0)
                    {
                        Failed = true;
                        return results;
                    }

                    bool bRemoved = false;
                    foreach (StripFrame f in prior)
                    {
                        // The first candidate whose triangle contains no non-candidate is clipped;
                        // IsClear marks rejected frames as non-candidates.
                        if (f.IsClear(others, tol))
                        {
                            bRemoved = true;
                            // Triangle order is frame, next, previous; the final triangle below
                            // uses the same cyclic order.
                            results.Add(new Tuple<int, int, int>(f.item, f.mSib.item, f.mPrior.item));
                            lib.Remove(f);
                            // The frame is removed from lib before relinking; the returned hint
                            // leads the next round.
                            e = removeEar(f, mode, tol);
                            break;
                        }
                    }
                    if (!bRemoved)
                    {
                        // One recovery per call: convex frames are relinked with force so frames
                        // blocked only by their nature become candidates, and the round is
                        // retried. A second stall fails.
                        if (!modifyStripCross)
                        {
                            modifyStripCross = true;
                            bool bModified = false;
                            foreach (StripFrame f in lib)
                            {
                                if (f.mAngle < Math.PI)
                                {
                                    f.SetNeighbours(f.mPrior, f.mSib, tol, true);
                                    bModified = true;
                                }
                            }
                            if (bModified) continue;
                        }
                        Failed = true;
                        return results;
                    }
                }
                // Clears the strip's entry on success, so the consumed strip then lists no frames;
                // on failure First is left as it was.
                strip.First = null;
                // With three frames left, lib[0]'s neighbours are the other two.
                StripFrame last = lib[0];
                results.Add(new Tuple<int, int, int>(last.mPrior.item, last.item, last.mSib.item));
                return results;
            }

            /// <summary>
            /// item is the caller's index and is carried into triangles. labelIndex −1 means unset, and
            /// Label then falls back to item.
            /// </summary>
            internal class StripVertex
            {
                internal int item;
                internal int labelIndex { get; set; } = -1;
                /// <summary>
                /// Unset until a constructor or SetPoint gives a position.
                /// </summary>
                internal Point2d pt2d { get; private set; } = Point2d.Unset;
                /// <summary>
                /// Unset unless assigned; connectOpenings copies it from the opening point.
                /// </summary>
                internal Point3d p3d { get; set; } = Point3d.Unset;
                internal Nature mNature { get; private set; }
                /// <summary>
                /// NorthSouthFocus makes InsertOpenings and removeEar compare X coordinates;
                /// EastWestFocus makes them compare Y. General opts a frame into candidacy without
                /// force.
                /// </summary>
                internal enum Nature
                {
                    General = 0,
                    NorthSouthFocus = 1,
                    EastWestFocus = 2
                }

                /// <summary>
                /// Copies every field, so StripFrame and Duplicate can start from a vertex whose
                /// frame links are not carried over.
                /// </summary>
                internal StripVertex(StripVertex v)
                {
                    item = v.item;
                    pt2d = v.pt2d;
                    p3d = v.p3d;
                    mNature = v.mNature;
                    labelIndex = v.labelIndex;
                }

                /// <summary>
                /// Nature defaults to General.
                /// </summary>
                internal StripVertex(int i, Point2d pt) { item = i; pt2d = pt; }
                internal StripVertex(int i, Point2d pt, Nature x) : this(i, pt) { mNature = x; }
                internal StripVertex(int i, double x, double y) : this(i, new Point2d(x, y)) { }
                internal StripVertex(int i, double x, double y, Nature n) : this(i, new Point2d(x, y), n) { }
                internal string Label()
                { return (labelIndex < 0 ? item : labelIndex).ToString(); }
                internal void ClearNature()
                { mNature = Nature.General; }
                internal void SetNature(Nature n)
                { mNature = n; }
                /// <summary>
                /// Debug text: the label (with item in brackets when a label index is set), then
                /// for frames the neighbour labels, the angle in degrees rounded to three places
                /// and a candidacy tag, then the point and any non-General nature.
                /// </summary>
                public override string ToString()
                {
                    string result = Label() + (labelIndex == -1 ? "" : "(" + item.ToString() + ")");
                    StripFrame frame = this as StripFrame;
                    if (frame != null)
                    {
                        result = result + global::StringResources.Get(261423) + (frame.mPrior == null ? global::StringResources.Get(261410) : frame.mPrior.Label()) + global::StringResources.Get(261412) + (frame.mSib == null ? global::StringResources.Get(261410) : frame.mSib.Label()) + global::StringResources.Get(261431);
                        double degrees = valleBex.RADIANS_TO_DEGREES * frame.mAngle;
                        result += Math.Round(degrees, 3).ToString();
                        // Three tags: a candidate under π/2, any other candidate, and a
                        // non-candidate.
                        result += frame.mCandidate ? (frame.mAngle < valleBex.HALFPI ? global::StringResources.Get(259129) : global::StringResources.Get(259157)) : global::StringResources.Get(259163);
                    }
                    result = result + global::StringResources.Get(259123) + pt2d.ToString();
                    if (mNature != Nature.General)
                        result = result + global::StringResources.Get(259123) + mNature.ToString();
                    return result;
                }
                internal Point3d ToPoint3d()
                { return new Point3d(pt2d.X, pt2d.Y, 0); }
                internal void SetPoint(double x, double y)
                { pt2d = new Point2d(x, y); }
            }

            /// <summary>
            /// A node in a ring linked both ways through mPrior and mSib. Angle, candidacy and edge
            /// lines are cached by SetNeighbours and stay stale until it runs again.
            /// </summary>
            internal class StripFrame : StripVertex
            {
                /// <summary>
                /// Ordered chains of neighbours gathered as ears around this frame are clipped;
                /// AddOpenings places points along them.
                /// </summary>
                private List<List<StripFrame>> branchChains = new List<List<StripFrame>>();
                /// <summary>
                /// Identity for traversal and chain joining, needed because copies made when
                /// bridging voids or inserting openings share an item.
                /// </summary>
                internal Guid mKey { get; private set; } = Guid.NewGuid();
                /// <summary>
                /// Counter-clockwise angle about Z from the direction of mSib to the direction of
                /// mPrior, in [0, 2π). For a counter-clockwise ring, convex corners fall below π:
                /// the corner (1,0) of the unit square (0,0),(1,0),(1,1),(0,1) gets π/2.
                /// </summary>
                internal double mAngle { get; private set; }
                internal StripFrame mPrior { get; private set; }
                internal StripFrame mSib { get; private set; }
                internal bool mCandidate { get; private set; }
                internal Line mSibLine { get; private set; } = Line.Unset;
                internal Line mPriorLine { get; private set; } = Line.Unset;
                internal double mLength { get; private set; }
                internal StripFrame(StripVertex v) : base(v)
                {
                }
                /// <summary>
                /// Copies the links but not the cached angle, lines or candidacy, which stay at
                /// defaults until SetNeighbours is called.
                /// </summary>
                internal StripFrame(StripFrame v) : base(v)
                {
                    mPrior = v.mPrior;
                    mSib = v.mSib;
                }

                /// <summary>
                /// Without force, only frames of General nature can become candidates.
                /// </summary>
                internal void SetNeighbours(StripFrame pri, StripFrame sib, double tol)
                { SetNeighbours(pri, sib, tol, false); }
                /// <summary>
                /// Sets both links and recomputes the cached values from the neighbours' positions
                /// alone, so the neighbours need not be linked yet.
                /// </summary>
                internal void SetNeighbours(StripFrame pri, StripFrame sib, double tol, bool force)
                {
                    mPrior = pri;
                    mSib = sib;
                    Point2d priPt = pri.pt2d, main = pt2d, sibPt = sib.pt2d;
                    Vector3d p0 = new Vector3d(priPt.X - main.X, priPt.Y - main.Y, 0);
                    Vector3d p1 = new Vector3d(sibPt.X - main.X, sibPt.Y - main.Y, 0);
                    mSibLine = new Line(main.X, main.Y, 0, sibPt.X, sibPt.Y, 0);
                    mPriorLine = new Line(priPt.X, priPt.Y, 0, main.X, main.Y, 0);
                    mLength = mSibLine.Length + mPriorLine.Length;
                    p0.Unitize();
                    p1.Unitize();
                    // Both neighbours being the same vertex marks a spike, such as the tip of an
                    // inserted slit; it gets 2π and is never a candidate.
                    mAngle = pri.item == sib.item ? valleBex.TWOPI : Vector3d.VectorAngle(p1, p0, Vector3d.ZAxis);
                    if (sib.item == pri.item)
                        mCandidate = false;
                    else if (force || mNature == Nature.General)
                    {
                        // Neighbours closer than tol would give a degenerate triangle, so the
                        // frame is not a candidate.
                        if (sibPt.DistanceTo(pri.pt2d) < tol)
                            mCandidate = false;
                        else
                            mCandidate = mAngle < Math.PI;
                    }
                    else
                        mCandidate = false;
                }
                /// <summary>
                /// True only when both neighbours carry a direction nature and the angle is below
                /// limit.
                /// </summary>
                internal bool PreferredEar(double limit)
                {
                    if (mSib.mNature == Nature.General)
                        return false;
                    if (mPrior.mNature == Nature.General)
                        return false;
                    return mAngle < limit;
                }
                /// <summary>
                /// A failing frame is also marked non-candidate, so later rounds skip it until
                /// SetNeighbours recomputes it.
                /// </summary>
                internal bool IsClear(List<StripFrame> others, double tol)
                {
                    foreach (StripFrame other in others)
                    {
                        if (Encloses(other, tol))
                        {
                            mCandidate = false;
                            return false;
                        }
                    }
                    return true;
                }
                /// <summary>
                /// The triangle's own corners, matched by item, and points within tol of either
                /// neighbour (copies from bridging) never count as enclosed.
                /// </summary>
                internal bool Encloses(StripFrame other, double tol)
                {
                    int index = other.item;
                    if (index == mPrior.item || index == mSib.item || index == item)
                        return false;
                    if (other.pt2d.DistanceTo(mSib.pt2d) < tol)
                        return false;
                    if (other.pt2d.DistanceTo(mPrior.pt2d) < tol)
                        return false;
                    return pointInTriangle(other.pt2d, mPrior.pt2d, pt2d, mSib.pt2d, tol);
                }
                /// <summary>
                /// Check if {p} lies on or inside {p0p1p2}
                /// </summary>
                private bool pointInTriangle(Point2d p, Point2d p0, Point2d p1, Point2d p2, double tol)
                {
                    // Within tol of any edge counts as inside, so points on the border block the
                    // ear.
                    Point3d x = new Point3d(p.X, p.Y, 0), x0 = new Point3d(p0.X, p0.Y, 0), x1 = new Point3d(p1.X, p1.Y, 0), x2 = new Point3d(p2.X, p2.Y, 0);
                    // Linear test
                    Line l0 = new Line(x0, x1), l1 = new Line(x1, x2), l2 = new Line(x2, x0);
                    Point3d cp = l0.ClosestPoint(x, true);
                    if (cp.DistanceTo(x) < tol)
                        return true;
                    cp = l1.ClosestPoint(x, true);
                    if (cp.DistanceTo(x) < tol)
                        return true;
                    cp = l2.ClosestPoint(x, true);
                    if (cp.DistanceTo(x) < tol)
                        return true;

                    // All three cross products must be non-negative, which holds for points inside
                    // a counter-clockwise triangle; the call passes prior, this, sib in that
                    // order.
                    Vector2d v0 = p0 - p, v1 = p1 - p, v2 = p2 - p;
                    if (v0.X * v1.Y - v0.Y * v1.X < 0)
                        return false;
                    if (v1.X * v2.Y - v1.Y * v2.X < 0)
                        return false;
                    if (v2.X * v0.Y - v2.Y * v0.X < 0)
                        return false;
                    return true;
                }
                /// <summary>
                /// Unit vector halfway between the directions to mPrior and mSib.
                /// </summary>
                internal Vector3d Bisector()
                {
                    Vector2d V0 = mPrior.pt2d - pt2d, V1 = mSib.pt2d - pt2d;
                    V0.Unitize(); V1.Unitize();
                    Vector2d v2 = V1 + V0;
                    v2.Unitize();
                    return new Vector3d(v2.X, v2.Y, 0);
                }
                /// <summary>
                /// plDist is a running limit: a point farther away fails, and a success lowers
                /// plDist to this distance, so repeated calls keep only nearer points.
                /// </summary>
                internal bool CanReach(StripVertex p, ref double plDist)
                {
                    Vector2d dist = p.pt2d - pt2d;
                    if (dist.Length > plDist)
                        return false;
                    // A spike accepts every direction.
                    if (mSib.item == mPrior.item)
                    {
                        plDist = dist.Length;
                        return true;
                    }
                    Vector2d toPrior = mPrior.pt2d - pt2d, toSib = mSib.pt2d - pt2d;
                    double pA = Math.Atan2(toPrior.Y, toPrior.X), sA = Math.Atan2(toSib.Y, toSib.X), p2A = Math.Atan2(dist.Y, dist.X);
                    bool mustTry = false;
                    // Accepts directions in the wedge swept counter-clockwise from mSib to mPrior,
                    // handling the ±π wrap of Atan2. Example: sib at 0 and prior at π/2 accept [0,
                    // π/2]; sib at π/2 and prior at 0 accept the other 3π/2.
                    if (sA < pA)
                        mustTry = sA <= p2A && p2A <= pA;
                    else
                        mustTry = p2A >= sA || p2A <= pA;
                    if (mustTry)
                    {
                        plDist = dist.Length;
                        return true;
                    }
                    return false;
                }
                /// <summary>
                /// Only branches turning from from to to by at most π/2 (mode 0) or π/18 (any other
                /// mode) are kept. Chains in branchChains are joined end to end by mKey. A chain
                /// starting at to gets from in front, a chain ending at from gets to appended, and
                /// anything else starts a new pair.
                /// </summary>
                internal void AddBranch(StripFrame from, StripFrame to, int mode)
                {// For sibling pairs, could have many vertices coming off each sibling - break up strip until reach
                    Point2d main = pt2d;
                    Point2d pri = from.pt2d, sib = to.pt2d;

                    Vector3d p0 = new Vector3d(pri.X - main.X, pri.Y - main.Y, 0);
                    Vector3d p1 = new Vector3d(sib.X - main.X, sib.Y - main.Y, 0);
                    // Counter-clockwise angle from the direction to from to the direction to to.
                    // Example in mode 0: 1.2 rad is kept, being below π/2 ≈ 1.571.
                    double angle = Vector3d.VectorAngle(p0, p1, Vector3d.ZAxis);
                    double div = Math.PI / (mode == 0 ? 2 : 18);
                    if (angle > div)
                        return;

                    // Loops over a snapshot, since the branches below change branchChains.
                    foreach (List<StripFrame> s in branchChains.ToList())
                    {
                        // to already heads a chain: if some chain ends at from, the two chains are
                        // joined; otherwise from is put in front.
                        if (s[0].mKey == to.mKey)
                        {
                            foreach (List<StripFrame> sR in branchChains.ToList())
                            {
                                if (sR.Last().mKey == from.mKey)
                                {
                                    sR.AddRange(s);
                                    branchChains.Remove(s);
                                    return;
                                }
                            }
                            s.Insert(0, from);
                            return;
                        }
                        if (s.Last().mKey == from.mKey)
                        {
                            foreach (List<StripFrame> sR in branchChains.ToList())
                            {
                                if (s[0].mKey == to.mKey)
                                {
                                    s.AddRange(sR);
                                    branchChains.Remove(sR);
                                    return;
                                }
                            }
                            s.Add(to);
                            return;
                        }
                    }
                    branchChains.Add(new List<StripFrame>() { from, to });
                }
                /// <summary>
                /// Every chain longer than four frames gets points placed halfway to this frame, or
                /// two thirds of the way if none could be placed halfway. True when any chain added
                /// a point.
                /// </summary>
                internal bool AddOpenings(int mode, Strip strip, double tol, ref List<Point2d> lis, ref List<IfcRepresentationItem.OpeningPoint> lipo)
                {
                    if (branchChains.Count == 0)
                        return false;
                    bool bGoodStrips = false;
                    foreach (List<StripFrame> ls in branchChains)
                    {
                        int d = 4, k = ls.Count;
                        if (k > d)
                        {
                            if (addStripOpenings(ls, k, d, ref lis, true, tol, ref lipo))
                                bGoodStrips = true;
                            else if (addStripOpenings(ls, k, d, ref lis, false, tol, ref lipo))
                                bGoodStrips = true;
                        }
                    }
                    return bGoodStrips;
                }
                /// <summary>
                /// Moves each chain frame towards this frame by the given fraction, runs a polyline
                /// through the moved points, and places points at its interior division points.
                /// Points within tol of one already in lis are skipped, and lis and lipo grow
                /// together.
                /// </summary>
                private bool addStripOpenings(List<StripFrame> l, int k, int d, ref List<Point2d> lis, bool halfway, double tol, ref List<IfcRepresentationItem.OpeningPoint> lipo)
                {
                    bool ret = false;
                    Polyline pl = new Polyline();
                    foreach (StripFrame f in l)
                    {
                        Point2d main = f.pt2d;
                        Vector2d offset = pt2d - main;
                        // Example: this frame at (0,0) and a chain frame at (4,0) give (2,0)
                        // halfway, or (1.32,0) at 0.67.
                        Point2d f0 = main + (halfway ? 0.5 : 0.67) * offset;
                        pl.Add(new Point3d(f0.X, f0.Y, 0));
                    }
                    PolylineCurve plc = new PolylineCurve(pl);
                    // At least two segments. Example: a chain of 9 with d = 4 gives 2 segments, so
                    // one point at the middle; ends are excluded.
                    int count = Math.Max(k / d, 2);
                    foreach (double t in plc.DivideByCount(count, false))
                    {
                        Point3d p = plc.PointAt(t);
                        Point2d pt = new Point2d(p.X, p.Y);
                        bool b = true;
                        foreach (Point2d v in lis)
                        {
                            if (v.DistanceTo(pt) < tol)
                            {
                                b = false;
                                break;
                            }
                        }
                        if (b)
                        {
                            IfcRepresentationItem.OpeningPoint op = new IfcRepresentationItem.OpeningPoint(pt);
                            lipo.Add(op);
                            lis.Add(pt);
                            ret = true;
                        }
                    }
                    return ret;
                }
            }

            /// <summary>
            /// A ring of frames entered at First. Traversals follow mSib until a frame with First's
            /// key returns, so the ring must close through mSib.
            /// </summary>
            internal class Strip
            {
                internal StripFrame First;
                /// <summary>
                /// Smallest distance between consecutive vertices, the closing last-to-first edge
                /// included, divided by 100. Example: edges 2, 5 and 3 give 0.02.
                /// </summary>
                internal double MinimumSpacing(IEnumerable<StripVertex> lib)
                {
                    double sw = double.MaxValue;
                    Point2d p0 = lib.Last().pt2d;
                    foreach (StripVertex osv in lib)
                    {
                        Point2d p1 = osv.pt2d;
                        sw = Math.Min(p1.DistanceTo(p0), sw);
                        p0 = p1;
                    }
                    return sw / 100;
                }
                /// <summary>
                /// Each vertex is wrapped in a new StripFrame and the new frames are linked into a
                /// ring; the input objects are not linked.
                /// </summary>
                internal Strip(IEnumerable<StripVertex> points, double tol)
                {
                    initialize(points, tol);
                }
                private void initialize(IEnumerable<StripVertex> points, double tol)
                {
                    List<StripFrame> lib = points.Select(x => new StripFrame(x)).ToList();
                    link(lib, tol);

                    First = lib[0];
                }
                /// <summary>
                /// Going through StripVertex drops the links, so the duplicate gets its own ring.
                /// </summary>
                internal Strip Duplicate(double tol)
                {
                    return new Strip(Frames().ConvertAll(x => new StripVertex(x)), tol);
                }
                /// <summary>
                /// Frames in mSib order from First; empty when First is null.
                /// </summary>
                internal List<StripFrame> Frames()
                {
                    List<StripFrame> res = new List<StripFrame>();
                    if (First != null)
                    {
                        res.Add(First);
                        StripFrame f = First.mSib;
                        while (f.mKey != First.mKey)
                        {
                            res.Add(f);
                            f = f.mSib;
                        }
                    }
                    return res;
                }
                /// <summary>
                /// Needs a non-null First; the box lies at z = 0.
                /// </summary>
                internal BoundingBox GetBoundingBox()
                {
                    Point3d p0 = First.ToPoint3d();
                    BoundingBox b = new BoundingBox(p0, p0);
                    StripFrame f = First.mSib;
                    while (f.mKey != First.mKey)
                    {
                        b.Union(f.ToPoint3d());
                        f = f.mSib;
                    }
                    return b;
                }
                /// <summary>
                /// Tries joining the gaps along X on a copy of this ring with copied gaps, and
                /// along Y on this ring with the original gaps. The split with the smaller total
                /// bridge length wins, unless it left gaps unconnected while the other left none.
                /// Unconnected gaps keep Width 0, so they add nothing to the sums.
                /// </summary>
                internal void ConnectVoids(List<StripGap> sgs, double tol, ref List<StripGap> lisg)
                {
                    // Copies keep the X trial apart from the Y trial, because ConnectTo relinks
                    // frames and SetExtents only narrows extents it has already set.
                    Strip hold = new Strip(Frames(), tol);
                    List<StripGap> newg = new List<StripGap>();
                    foreach (StripGap osg in sgs)
                        newg.Add(new StripGap(osg.Frames(), tol));

                    List<StripGap> p1x = new List<StripGap>();
                    List<StripGap> p1y = new List<StripGap>();
                    hold.SplitVoids(newg, SplitAxis.X, tol, ref p1x);
                    SplitVoids(sgs, SplitAxis.Y, tol, ref p1y);
                    bool bUseX = false;
                    double d1x = newg.Sum(x => x.Width), d1y = sgs.Sum(x => x.Width);
                    // Example: widths 4 along X and 6 along Y, with nothing unconnected, pick X.
                    if (d1x < d1y)
                    {
                        if (p1x.Count > 0 && p1y.Count == 0)
                            bUseX = false;
                        else
                            bUseX = true;
                    }
                    else if (p1y.Count > 0 && p1x.Count == 0)
                        bUseX = true;
                    if (bUseX)
                    {
                        // The Y trial has already relinked this ring, so choosing X swaps in the
                        // copy's ring.
                        First = hold.First;
                        lisg.AddRange(p1x);
                        return;
                    }
                    lisg.AddRange(p1y);
                }
                /// <summary>
                /// For a direction nature, each opening is snapped to the nearest frame lying
                /// within alignTol of it on that nature's axis, then inserted as a slit after that
                /// frame. General nature hands off to connectOpenings. Returns the inserted frames.
                /// </summary>
                internal List<StripFrame> InsertOpenings(List<IfcRepresentationItem.OpeningPoint> openings, StripVertex.Nature nature, double alignTol, double spacing, double tol, ref int nextIndex)
                {
                    if (nature == StripVertex.Nature.General)
                        return connectOpenings(openings, tol, ref nextIndex);
                    List<StripFrame> frames = Frames();
                    HashSet<int> indices = new HashSet<int>();
                    List<Point2d> placed = new List<Point2d>();
                    foreach (StripFrame frame in frames)
                    {
                        // placed starts with one point per distinct item, so copies from bridging
                        // count once.
                        if (!indices.Add(frame.item))
                            continue;
                        placed.Add(frame.pt2d);
                    }
                    List<Tuple<StripFrame, List<StripVertex>>> groups = frames.ConvertAll(x => new Tuple<StripFrame, List<StripVertex>>(x, new List<StripVertex>()));
                    Polyline boundary = new Polyline(frames.Select(x => x.ToPoint3d()));
                    // Repeats the first point so the boundary is closed for the inside test.
                    boundary.Add(boundary[0]);
                    foreach (IfcRepresentationItem.OpeningPoint opening in openings)
                    {
                        Point2d pt = opening.pt2d;
                        double x = pt.X, y = pt.Y;
                        Tuple<StripFrame, List<StripVertex>> nearest = null;
                        double nearestDist = double.MaxValue;
                        foreach (Tuple<StripFrame, List<StripVertex>> group in groups)
                        {
                            Point2d framePt = group.Item1.pt2d;
                            // Example for NorthSouthFocus with alignTol 0.05: a frame at (2,0)
                            // takes an opening at (2.01,5), which becomes (2,5).
                            if (Math.Abs(nature == StripVertex.Nature.NorthSouthFocus ? framePt.X - x : framePt.Y - y) < alignTol)
                            {
                                double dist = framePt.DistanceTo(pt);
                                if (dist < nearestDist)
                                {
                                    nearest = group;
                                    nearestDist = dist;
                                }
                            }
                        }
                        if (nearest != null)
                        {
                            Point2d aligned = nature == StripVertex.Nature.NorthSouthFocus ? new Point2d(nearest.Item1.pt2d.X, pt.Y) : new Point2d(pt.X, nearest.Item1.pt2d.Y);
                            // nextIndex grows for every assigned opening, even one later skipped
                            // by the inside or spacing tests.
                            nearest.Item2.Add(new StripVertex(nextIndex++, aligned, opening.nature));
                        }
                    }
                    List<StripFrame> result = new List<StripFrame>();
                    foreach (Tuple<StripFrame, List<StripVertex>> group in groups)
                    {
                        List<StripVertex> vertices = group.Item2;
                        if (vertices.Count == 0)
                            continue;
                        StripFrame current = group.Item1;
                        // A frame that receives openings loses its nature, so without force it can
                        // no longer become a candidate.
                        current.ClearNature();
                        // Nearest first; each insert follows the previous one, since current moves
                        // to the added frame.
                        foreach (StripVertex v in vertices.OrderBy(x => x.pt2d.DistanceTo(current.pt2d)))
                        {
                            // Vertices failing the CurvePolylineTools.IsPointInside check against the closed boundary are
                            // skipped.
                            if (global::CurvePolylineTools.IsPointInside(boundary, v.ToPoint3d(), Plane.WorldXY, alignTol))
                            {
                                bool add = true;
                                Point2d vPt = v.pt2d;
                                // Points closer than spacing to any placed point, ring corners
                                // included, are skipped; spacing 0 or less disables the test.
                                if (spacing > 0)
                                {
                                    foreach (Point2d p in placed)
                                    {
                                        if (p.DistanceTo(vPt) < spacing)
                                        {
                                            add = false;
                                            break;
                                        }
                                    }
                                }
                                if (add)
                                {
                                    placed.Add(vPt);
                                    Tuple<StripFrame, StripFrame> inserted = insertVertex(current, v, tol);
                                    result.Add(inserted.Item2);
                                    current = inserted.Item2;
                                }
                            }
                        }
                    }
                    return result;
                }
                /// <summary>
                /// Makes the ring run frame, added, copy of frame, old sib, forming a slit out to
                /// the vertex and back. frame is relinked last because the earlier steps read its
                /// old mSib. added is a spike (both neighbours have frame's item) and so never a
                /// candidate.
                /// </summary>
                private Tuple<StripFrame, StripFrame> insertVertex(StripFrame frame, StripVertex vertex, double tol)
                {
                    StripFrame copy = new StripFrame(frame);
                    StripFrame added = new StripFrame(vertex);
                    frame.mSib.SetNeighbours(copy, frame.mSib.mSib, tol);
                    copy.SetNeighbours(added, frame.mSib, tol);
                    added.SetNeighbours(frame, copy, tol);
                    frame.SetNeighbours(frame.mPrior, added, tol);
                    return new Tuple<StripFrame, StripFrame>(frame, added);
                }
                /// <summary>
                /// Greedy: each pass joins the opening and ring frame with the shortest reachable
                /// link that crosses no listed edge away from its ends, inserts it as a slit, and
                /// lists the new link as an edge. Stops when nothing can be joined and returns the
                /// frames added so far.
                /// </summary>
                private List<StripFrame> connectOpenings(List<IfcRepresentationItem.OpeningPoint> openings, double tol, ref int nextIndex)
                {
                    List<StripFrame> frames = Frames();
                    List<StripVertex> vertices = new List<StripVertex>();
                    foreach (IfcRepresentationItem.OpeningPoint opening in openings)
                        vertices.Add(new StripVertex(nextIndex++, opening.pt2d) { p3d = opening.p3d });
                    HashSet<string> keys = new HashSet<string>();
                    List<Line> edges = new List<Line>();
                    // Starts from the frame before the first, so the closing edge is included.
                    StripFrame previous = frames[0].mPrior;
                    Point3d previousPt = previous.ToPoint3d();
                    foreach (StripFrame frame in frames)
                    {
                        Point3d pt = frame.ToPoint3d();
                        // The key ignores direction, so the two sides of a slit produce one edge.
                        string key = frame.item < previous.item ? frame.item.ToString() + global::StringResources.Get(258274) + previous.item.ToString() : previous.item.ToString() + global::StringResources.Get(258274) + frame.item.ToString();
                        if (keys.Add(key))
                            edges.Add(new Line(previousPt, pt));
                        previous = frame;
                        previousPt = pt;
                    }
                    List<StripFrame> result = new List<StripFrame>();
                    while (vertices.Count > 0)
                    {
                        double bestDist = double.MaxValue;
                        StripFrame bestFrame = null;
                        StripVertex bestVertex = null;
                        Line bestLine = Line.Unset;
                        foreach (StripVertex v in vertices)
                        {
                            Point3d vPt = v.ToPoint3d();
                            foreach (StripFrame frame in frames)
                            {
                                // Passing the current best makes CanReach accept only nearer
                                // links.
                                double dist = bestDist;
                                if (frame.CanReach(v, ref dist))
                                {
                                    Line connection = new Line(frame.ToPoint3d(), vPt);
                                    bool crosses = false;
                                    foreach (Line edge in edges)
                                    {
                                        double ta, tb;
                                        if (Rhino.Geometry.Intersect.Intersection.LineLine(connection, edge, out ta, out tb, tol, true))
                                        {
                                            Point3d cp = edge.PointAt(tb);
                                            // Meeting an edge within tol of one of its ends is not
                                            // treated as crossing.
                                            if (cp.DistanceTo(edge.From) > tol && cp.DistanceTo(edge.To) > tol)
                                            {
                                                crosses = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (!crosses)
                                    {
                                        bestDist = dist;
                                        bestFrame = frame;
                                        bestVertex = v;
                                        bestLine = connection;
                                    }
                                }
                            }
                        }
                        if (bestVertex == null)
                            return result;
                        vertices.Remove(bestVertex);
                        Tuple<StripFrame, StripFrame> inserted = insertVertex(bestFrame, bestVertex, tol);
                        // The new frame can anchor later links.
                        frames.Add(inserted.Item2);
                        frames.Add(inserted.Item1);
                        edges.Add(bestLine);
                        result.Add(inserted.Item2);
                    }
                    return result;
                }
                /// <summary>
                /// Gaps sorted by their minimum on the axis are "near" until the first one reaching
                /// past the box centre. From then on every gap is "far", whatever its extent.
                /// Example with centre 5: A(0–2) is near, while B(1–6) and C(3–4) are both far.
                /// Near gaps enter at their min frame and far gaps at their max frame. Far gaps are
                /// processed first, largest maximum first. Any gap ConnectTo rejects is reported.
                /// </summary>
                internal void SplitVoids(List<StripGap> gaps, SplitAxis axis, double tol, ref List<StripGap> unconnected)
                {
                    // Only the ring's own box sets the centre; gap extents are filled in first.
                    BoundingBox box = GetBoundingBox();
                    double centre = axis == SplitAxis.X ? box.Center.X : box.Center.Y;
                    List<StripGap> far = new List<StripGap>();
                    List<StripGap> near = new List<StripGap>();
                    foreach (StripGap gap in gaps)
                        gap.SetExtents(axis);
                    if (axis == SplitAxis.X)
                    {
                        List<StripGap> ordered = gaps.OrderBy(x => x.MinX).ToList();
                        bool before = true;
                        List<StripGap> after = new List<StripGap>();
                        foreach (StripGap gap in ordered)
                        {
                            if (gap.MaxX > centre)
                                before = false;
                            if (before)
                            {
                                gap.First = gap.MinFrame;
                                near.Add(gap);
                            }
                            else
                            {
                                after.Add(gap);
                                gap.First = gap.MaxFrame;
                            }
                        }
                        far.AddRange(after.OrderByDescending(x => x.MaxX));
                    }
                    else
                    {
                        List<StripGap> ordered = gaps.OrderBy(x => x.MinY).ToList();
                        bool before = true;
                        List<StripGap> after = new List<StripGap>();
                        foreach (StripGap gap in ordered)
                        {
                            if (gap.MaxY > centre)
                                before = false;
                            if (before)
                            {
                                near.Add(gap);
                                gap.First = gap.MinFrame;
                            }
                            else
                            {
                                after.Add(gap);
                                gap.First = gap.MaxFrame;
                            }
                        }
                        far.AddRange(after.OrderByDescending(x => x.MaxY));
                    }
                    // The diagonal bounds how far a link may reach.
                    double len = box.Diagonal.Length;
                    foreach (StripGap gap in far)
                    {
                        if (!gap.ConnectTo(this, axis, true, len, tol))
                            unconnected.Add(gap);
                    }
                    foreach (StripGap gap in near)
                    {
                        if (!gap.ConnectTo(this, axis, false, len, tol))
                            unconnected.Add(gap);
                    }
                }
                /// <summary>
                /// Links the list as a ring, last back to first. Example with A, B, C: A(C,B),
                /// B(A,C), C(B,A). One pass suffices because SetNeighbours reads only the
                /// neighbours' positions.
                /// </summary>
                internal void link(List<StripFrame> lib, double tol)
                {
                    StripFrame prior = lib.Last();
                    StripFrame current = lib[0];
                    for (int i = 1; i < lib.Count; i++)
                    {
                        StripFrame next = lib[i];
                        current.SetNeighbours(prior, next, tol);
                        prior = current;
                        current = next;
                    }
                    current.SetNeighbours(prior, lib[0], tol);
                }
                /// <summary>
                /// Closed by repeating the first point, at z = 0.
                /// </summary>
                internal Polyline ToPolyline()
                {
                    Polyline pl = new Polyline();
                    foreach (StripFrame sf in Frames())
                        pl.Add(sf.ToPoint3d());
                    pl.Add(pl[0]);
                    return pl;
                }
                public override string ToString()
                {
                    if (First == null)
                        return "Not Good";
                    // "B" marks frames that are not candidates.
                    return string.Join(" > ", Frames().Select(x => (x.mCandidate ? "" : "B") + x.Label()));
                }
            }

            internal partial class StripGap : Strip
            {
                internal double MaxX { get; private set; } = double.MinValue;
                internal double MinX { get; private set; } = double.MaxValue;
                internal double MaxY { get; private set; } = double.MinValue;
                internal double MinY { get; private set; } = double.MaxValue;
                internal double Width { get; private set; }
                internal StripFrame MaxFrame { get; private set; }
                internal StripFrame MinFrame { get; private set; }
                /// <summary>
                /// A single vertex is linked to itself, making a spike with angle 2π.
                /// </summary>
                internal StripGap(StripVertex osv, double tol) : base(new List<StripVertex>() { osv }, tol)
                { }
                internal StripGap(IEnumerable<StripVertex> points, double tol) : base(points, tol)
                { }

                /// <summary>
                /// Links this gap into strip's ring at First: to the nearest ring frame within
                /// length whose corner opens towards First and whose link crosses no edge of the
                /// ring or the gap, taken on the far (positive) or near side of First along the
                /// axis, or on either side when none lies there. The ring then runs from that
                /// frame to First, round the gap against the ring's turn, back to a copy of First
                /// and on from a copy of the frame. Width becomes the link's length. False when
                /// no frame can be linked.
                /// </summary>
                internal bool ConnectTo(Strip strip, SplitAxis axis, bool far, double length, double tol)
                {
                    StripFrame start = First;
                    if (start == null || strip.First == null)
                        return false;
                    List<StripFrame> ring = strip.Frames(), gap = Frames();
                    // Every edge of both rings, from each frame to its mSib; links may not cross
                    // them.
                    List<Line> edges = ring.Concat(gap).Select(x => new Line(x.ToPoint3d(), x.mSib.ToPoint3d())).ToList();
                    Point3d startPt = start.ToPoint3d();
                    StripFrame best = null;
                    // The side-restricted pass runs first; the unrestricted pass runs only if it
                    // found nothing.
                    foreach (bool sideOnly in new[] { true, false })
                    {
                        // Reset each pass; CanReach lowers it as nearer frames are found.
                        double bestDist = length;
                        foreach (StripFrame frame in ring)
                        {
                            double offset = axis == SplitAxis.X ? frame.pt2d.X - start.pt2d.X : frame.pt2d.Y - start.pt2d.Y;
                            // Far skips frames behind start on the axis, near skips frames ahead
                            // of it.
                            if (sideOnly && (far ? offset < 0 : offset > 0))
                                continue;
                            double dist = bestDist;
                            if (!frame.CanReach(start, ref dist))
                                continue;
                            Line link = new Line(frame.ToPoint3d(), startPt);
                            if (edges.Any(x => crosses(link, x, tol)))
                                continue;
                            bestDist = dist;
                            best = frame;
                        }
                        if (best != null)
                            break;
                    }
                    if (best == null)
                        return false;
                    // Twice the signed area. Positive means counter-clockwise and the walk then
                    // follows mPrior, so the gap is always walked clockwise. Example: the square
                    // (0,0),(1,0),(1,1),(0,1) sums to 2.
                    double area = gap.Sum(x => x.pt2d.X * x.mSib.pt2d.Y - x.mSib.pt2d.X * x.pt2d.Y);
                    List<StripFrame> walk = new List<StripFrame>() { start };
                    for (StripFrame f = area > 0 ? start.mPrior : start.mSib; f.mKey != start.mKey; f = area > 0 ? f.mPrior : f.mSib)
                        walk.Add(f);
                    StripFrame prior = best.mPrior, sib = best.mSib;
                    // Example: ring P → B → S with gap walk G, G1, G2 becomes P → B → G → G1 → G2
                    // → G′ → B′ → S.
                    List<StripFrame> chain = new List<StripFrame>() { prior, best };
                    chain.AddRange(walk);
                    // The copies go through StripVertex so they start unlinked, and each gets its
                    // own key.
                    chain.Add(new StripFrame((StripVertex)start));
                    chain.Add(new StripFrame((StripVertex)best));
                    chain.Add(sib);
                    // Relinks every interior chain entry; the first entry already points to best
                    // and keeps its links.
                    for (int i = 1; i + 1 < chain.Count; i++)
                        chain[i].SetNeighbours(chain[i - 1], chain[i + 1], tol);
                    // sib's new prior is the copy of best.
                    sib.SetNeighbours(chain[chain.Count - 2], sib.mSib, tol);
                    Width = best.pt2d.DistanceTo(start.pt2d);
                    return true;
                }
                /// <summary>
                /// True when the lines cross at a point away from all four of their ends.
                /// </summary>
                private static bool crosses(Line link, Line edge, double tol)
                {
                    double ta, tb;
                    if (!Rhino.Geometry.Intersect.Intersection.LineLine(link, edge, out ta, out tb, tol, true))
                        return false;
                    Point3d lp = link.PointAt(ta), ep = edge.PointAt(tb);
                    return lp.DistanceTo(ep) <= tol && ep.DistanceTo(edge.From) > tol && ep.DistanceTo(edge.To) > tol && lp.DistanceTo(link.From) > tol && lp.DistanceTo(link.To) > tol;
                }

                /// <summary>
                /// Strict comparisons, so the first frame with the extreme value is kept. Extents
                /// only narrow from their current values, and MinFrame and MaxFrame serve both
                /// axes.
                /// </summary>
                internal void SetExtents(SplitAxis axis)
                {
                    List<StripFrame> frames = Frames();
                    int count = frames.Count;
                    if (axis == SplitAxis.X)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            StripFrame f = frames[i];
                            double v = f.pt2d.X;
                            if (v < MinX)
                            {
                                MinX = v;
                                MinFrame = f;
                            }
                            if (v > MaxX)
                            {
                                MaxFrame = f;
                                MaxX = v;
                            }
                        }
                        return;
                    }
                    for (int i = 0; i < count; i++)
                    {
                        StripFrame f = frames[i];
                        double v = f.pt2d.Y;
                        if (v < MinY)
                        {
                            MinY = v;
                            MinFrame = f;
                        }
                        if (v > MaxY)
                        {
                            MaxY = v;
                            MaxFrame = f;
                        }
                    }
                }
            }

            internal enum SplitAxis
            {
                Y = 0,
                X = 1
            }
        }

        /// <summary>
        /// Uses per-face colouring when the colour map holds more than one colour and, for
        /// polygonal sets, no face has voids or more than four indices. Otherwise it builds a
        /// shared-vertex mesh. Normals are unified at the end when the mesh is valid and closed, or
        /// for a triangulated set flagged Closed.
        /// </summary>
        protected override Mesh getMeshWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Mesh m = new Mesh();
            bool bCanDoFaceColors = false;
            if (mHasColours != null && mHasColours.mColours.mColourList.Count > 1)
                bCanDoFaceColors = true;
            if (bCanDoFaceColors)
            {
                if (this is IfcPolygonalFaceSet)
                {
                    if (((IfcPolygonalFaceSet)this).Faces.OfType<IfcIndexedPolygonalFaceWithVoids>().FirstOrDefault() != null)
                        bCanDoFaceColors = false;
                    else if (((IfcPolygonalFaceSet)this).Faces.Where(x => x.CoordIndex.Count > 4).FirstOrDefault() != null)
                        bCanDoFaceColors = false;
                }
            }
            if (bCanDoFaceColors)
            {
                List<Color> colors = mHasColours.Colours.getColours();
                List<Point3d> pts = Coordinates.Points();
                if (this is IfcTriangulatedFaceSet ts)
                {
                    if (this is IfcTriangulatedIrregularNetwork tin)
                    {
                        // TIN faces flagged -1 or -2 are skipped; mColourIndex is 1-based per
                        // face.
                        for (int i = 0; i < ts.mCoordIndex.Count; i++)
                        {
                            int flag = tin.mFlags[i];
                            if (flag == -2 || flag == -1) continue;
                            Tuple<int, int, int> tri = ts.mCoordIndex[i];
                            // Each face gets its own vertices so neighbouring faces can have
                            // different colours; a colour is added per vertex to keep both lists
                            // in step.
                            int a = m.Vertices.Add(pts[tri.Item1 - 1]), b = m.Vertices.Add(pts[tri.Item2 - 1]), c = m.Vertices.Add(pts[tri.Item3 - 1]);
                            m.Faces.AddFace(a, b, c);
                            Color col = colors[mHasColours.mColourIndex[i] - 1];
                            m.VertexColors.Add(col); m.VertexColors.Add(col); m.VertexColors.Add(col);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ts.mCoordIndex.Count; i++)
                        {
                            Tuple<int, int, int> tri = ts.mCoordIndex[i];
                            int a = m.Vertices.Add(pts[tri.Item1 - 1]), b = m.Vertices.Add(pts[tri.Item2 - 1]), c = m.Vertices.Add(pts[tri.Item3 - 1]);
                            m.Faces.AddFace(a, b, c);
                            Color col = colors[mHasColours.mColourIndex[i] - 1];
                            m.VertexColors.Add(col); m.VertexColors.Add(col); m.VertexColors.Add(col);
                        }
                    }
                }
                else
                {
                    if (this is IfcPolygonalFaceSet pfs)
                    {
                        double tol = options.Tolerance;
                        for (int i = 0; i < pfs.mFaces.Count; i++)
                        {
                            List<int> face = pfs.mFaces[i].mCoordIndex;
                            // The first three corners and their colours are added before the face
                            // count is checked.
                            int ind = m.Vertices.Add(pts[face[0] - 1]), b = m.Vertices.Add(pts[face[1] - 1]), c = m.Vertices.Add(pts[face[2] - 1]);
                            Color col = colors[mHasColours.mColourIndex[i] - 1];
                            m.VertexColors.Add(col);
                            m.VertexColors.Add(col);
                            m.VertexColors.Add(col);
                            if (face.Count == 3)
                                m.Faces.AddFace(ind, b, c);
                            else if (face.Count == 4)
                            {
                                // Quads with one edge shorter than tol become triangles, though
                                // the fourth vertex and colour are still added. Example: p1 ≈ p2
                                // gives the triangle face[0], face[2], face[3].
                                int d = m.Vertices.Add(pts[face[3] - 1]);
                                m.VertexColors.Add(col);
                                int i1 = face[0] - 1, i2 = face[1] - 1, i3 = face[2] - 1, i4 = face[3] - 1;
                                Point3d p1 = pts[i1], p2 = pts[i2], p3 = pts[i3], p4 = pts[i4];
                                if (p1.DistanceTo(p2) < tol)
                                    m.Faces.AddFace(ind, c, d);
                                else if (p1.DistanceTo(p4) < tol)
                                    m.Faces.AddFace(ind, b, c);
                                else if (p2.DistanceTo(p3) < tol)
                                    m.Faces.AddFace(ind, c, d);
                                else if (p3.DistanceTo(p4) < tol)
                                    m.Faces.AddFace(ind, b, c);
                                else
                                    m.Faces.AddFace(ind, b, c, d);
                            }
                        }
                    }
                }
            }
            else
            {
                // Shared vertices, so index − 1 addresses mesh vertices directly.
                setVertices(m);
                if (this is IfcTriangulatedFaceSet)
                {
                    if (this is IfcTriangulatedIrregularNetwork tin)
                    {
                        IfcTriangulatedFaceSet itfs = (IfcTriangulatedFaceSet)this;
                        for (int i = 0; i < itfs.mCoordIndex.Count; i++)
                        {
                            int flag = tin.mFlags[i];
                            if (flag == -2 || flag == -1) continue;
                            Tuple<int, int, int> tri = itfs.mCoordIndex[i];
                            m.Faces.AddFace(tri.Item1 - 1, tri.Item2 - 1, tri.Item3 - 1);
                        }
                    }
                    else
                    {
                        foreach (Tuple<int, int, int> tri in ((IfcTriangulatedFaceSet)this).mCoordIndex)
                            m.Faces.AddFace(tri.Item1 - 1, tri.Item2 - 1, tri.Item3 - 1);
                        // A non-TIN set with no triangles gives null.
                        if (m.Faces.Count == 0) return null;
                    }
                    // An invalid mesh is rebuilt without triangles that repeat an index or have an
                    // edge shorter than DeviationTolerance; null if none remain.
                    if (!m.IsValid)
                    {
                        m.Faces.Clear();
                        double collT = options.DeviationTolerance;
                        foreach (Tuple<int, int, int> tri in ((IfcTriangulatedFaceSet)this).mCoordIndex)
                            if (tri.Item1 != tri.Item2 && tri.Item2 != tri.Item3 && tri.Item1 != tri.Item3)
                            {
                                Point3f f1 = m.Vertices[tri.Item1 - 1], f2 = m.Vertices[tri.Item2 - 1], f3 = m.Vertices[tri.Item3 - 1];
                                if (!(f1.DistanceTo(f2) < collT || f2.DistanceTo(f3) < collT || f3.DistanceTo(f1) < collT))
                                    m.Faces.AddFace(tri.Item1 - 1, tri.Item2 - 1, tri.Item3 - 1);
                            }
                        if (m.Faces.Count == 0) return null;
                    }
                }
                else
                {
                    if (this is IfcPolygonalFaceSet)
                    {
                        double collT = options.DeviationTolerance;
                        // Built on the first face that needs it, keyed by 0-based point index.
                        ZenviNia.Geometry.NodeOctree no = null;
                        List<Point3d> pts = Coordinates.Points();
                        foreach (IfcIndexedPolygonalFace f in ((IfcPolygonalFaceSet)this).mFaces)
                        {
                            List<int> cis = f.mCoordIndex;
                            IfcIndexedPolygonalFaceWithVoids withVoid = f as IfcIndexedPolygonalFaceWithVoids;
                            // Triangles without voids are added directly.
                            if (withVoid == null && cis.Count == 3)
                                m.Faces.AddFace(cis[0] - 1, cis[1] - 1, cis[2] - 1);
                            else
                            {
                                // Quads with one edge shorter than DeviationTolerance become the
                                // triangle without that edge; other quads stay four-sided.
                                if (withVoid == null && cis.Count == 4)
                                {// Check triangular could be better to triangulate
                                    int i0 = cis[0] - 1, i1 = cis[1] - 1, i2 = cis[2] - 1, i3 = cis[3] - 1;
                                    Point3d p0 = pts[i0], p1 = pts[i1], p2 = pts[i2], p3 = pts[i3];
                                    if (p0.DistanceTo(p1) < collT)
                                        m.Faces.AddFace(i0, i2, i3);
                                    else if (p0.DistanceTo(p3) < collT)
                                        m.Faces.AddFace(i0, i1, i2);
                                    else if (p1.DistanceTo(p2) < collT)
                                        m.Faces.AddFace(i0, i2, i3);
                                    else if (p2.DistanceTo(p3) < collT)
                                        m.Faces.AddFace(i0, i1, i2);
                                    else
                                        m.Faces.AddFace(i0, i1, i2, i3);
                                }
                                else
                                {
                                    if (no == null)
                                    {
                                        no = new ZenviNia.Geometry.NodeOctree(collT);
                                        int ind = 0;
                                        foreach (Point3d pt in pts)
                                            no.addPoint(ind++, pt);
                                    }
                                    List<Point3d> lp = new List<Point3d>();
                                    foreach (int ci in cis)
                                        lp.Add(pts[ci - 1]);
                                    // Closes the loop for plane fitting.
                                    lp.Add(lp[0]);
                                    Plane p = global::CurvePolylineTools.PolylinePlane(new Polyline(lp), options.DeviationTolerance);
                                    // No fitted plane means the face adds no triangles.
                                    if (p.IsValid)
                                    {
                                        List<StripTriangulator.StripVertex> lv = new List<StripTriangulator.StripVertex>();
                                        double sX = double.MaxValue, lX = double.MinValue;
                                        foreach (int ci in cis)
                                        {
                                            Point3d pt = pts[ci - 1];
                                            Point3d ptOut;
                                            // Only the in-plane X and Y are kept; the offset from
                                            // the plane is dropped.
                                            p.RemapToPlaneSpace(pt, out ptOut);
                                            if (ptOut.X < sX)
                                                sX = ptOut.X;
                                            else if (ptOut.X > lX)
                                                lX = ptOut.X;
                                            // item is the 0-based mesh vertex, so triangulator
                                            // output goes straight into AddFace.
                                            lv.Add(new StripTriangulator.StripVertex(ci - 1, new Point2d(ptOut.X, ptOut.Y)));
                                        }
                                        StripTriangulator.Strip f0 = new StripTriangulator.Strip(lv, collT);
                                        StripTriangulator triangulator = new StripTriangulator();
                                        // Each inner loop is projected onto the outer loop's plane
                                        // and bridged into the outer ring. If any gap stays
                                        // unconnected, the whole mesh is null, not just this face.
                                        if (withVoid != null)
                                        {
                                            List<StripTriangulator.StripGap> lipts = new List<StripTriangulator.StripGap>();
                                            foreach (List<int> cis2 in withVoid.InnerCoordIndices)
                                            {
                                                List<StripTriangulator.StripVertex> holder = new List<StripTriangulator.StripVertex>();
                                                foreach (int ch in cis2)
                                                {
                                                    Point3d pt = pts[ch - 1];
                                                    Point3d ptOut;
                                                    p.RemapToPlaneSpace(pt, out ptOut);
                                                    holder.Add(new StripTriangulator.StripVertex(ch - 1, new Point2d(ptOut.X, ptOut.Y)));
                                                }
                                                lipts.Add(new StripTriangulator.StripGap(holder, collT));
                                            }
                                            List<StripTriangulator.StripGap> rstr = new List<StripTriangulator.StripGap>();
                                            f0.ConnectVoids(lipts, collT, ref rstr);
                                            if (rstr.Count > 0)
                                                return null;
                                        }
                                        // Whatever triangles Triangulate returns are added; Failed
                                        // is not consulted.
                                        List<Tuple<int, int, int>> tri = triangulator.Triangulate(f0, collT);
                                        if (tri.Count > 0)
                                            foreach (Tuple<int, int, int> tr in tri)
                                                m.Faces.AddFace(tr.Item1, tr.Item2, tr.Item3);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (m.IsValid)
            {
                // Closed reads false for UNKNOWN, so only an explicit TRUE flag forces unification
                // on an open mesh.
                if (m.IsClosed || (this is IfcTriangulatedFaceSet closedSet && closedSet.Closed))
                    m.UnifyNormals();
            }
            return m;
        }

        /// <summary>
        /// Groups pairs under their order-free key; a repeated pair is appended to its existing
        /// list. Example: (4,2) and (2,4) both go under "2_4".
        /// </summary>
        private void addNatureData(int i, int j, Dictionary<string, List<NatureData>> dict)
        {
            NatureData nd = new NatureData(i, j);
            string key = nd.SortableKey();
            if (dict.TryGetValue(key, out List<NatureData> ds))
            {
                ds.Add(nd);
                return;
            }
            dict[key] = new List<NatureData>() { nd };
        }
        #endregion
    }
}
