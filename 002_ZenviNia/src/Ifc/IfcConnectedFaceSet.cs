/*
 * Holds an IFC connected face set as a set of IfcFace objects and converts it between STEP, JSON
 * and XML and Rhino meshes, Breps and topology models. Serialization reads and writes the single
 * CfsFaces list. Meshes come from each face's planar triangulation, and Breps come from joining
 * one Brep per face. In the other direction, meshToFaces, brepToFaces and convertToFaces build
 * faces from Rhino geometry. createTopology builds planar face groups: createLoop and getEdges
 * share an octree, a vertex dictionary and an edge cache keyed by Brep edge index, so an edge
 * shared by two faces is subdivided only once. optimizeFaces merges coplanar polygon faces, and
 * triangulateLoop meshes one loop either in a plane or in the face's parameter space.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

using ZenviNia.STEP ;
using ZenviNia.Geometry;
using prireVikCore;

using static ZenviNia.Ifc.IfcFace;

using Triangulator = ZenviNia.Ifc.IfcTessellatedFaceSet.Triangulator;
using Nature = ZenviNia.Ifc.IfcTessellatedFaceSet.Triangulator.Vertex.Nature;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// Set together with mOriginalFaces the first time OptimizeWorker runs, and never
        /// overwritten by later runs.
        /// </summary>
        internal TopologyModel mOriginalBrep = null ;
        internal SET<IfcFace> mOriginalFaces = null ;
        /// <summary>
        /// Makes optimizeFaces do its work at most once per instance; getBrep clears it again after
        /// its second Brep attempt.
        /// </summary>
        internal bool mOptimized = false ;
        public SET<IfcFace> CfsFaces { get { return mCfsFaces; } }
        /// <summary>
        /// OptimizeWorker can replace this whole SET with a new one, so a reference to CfsFaces
        /// taken before optimizing may no longer be the live face set afterwards.
        /// </summary>
        internal SET<IfcFace> mCfsFaces = new SET<IfcFace>() ;
        internal IfcConnectedFaceSet() : base() { }

        /// <summary>
        /// Each face is duplicated through the target database's factory with the same options, so
        /// the copy never shares face objects with the source set.
        /// </summary>
        internal IfcConnectedFaceSet(DatabaseIfc db, IfcConnectedFaceSet fs, DuplicateOptions duplicateOptions) : base(db, fs, duplicateOptions)
        {
            CfsFaces.AddRange(fs.CfsFaces.ConvertAll(x => db.Factory.Duplicate(x, duplicateOptions))) ;
        }

        /// <summary>
        /// The database is taken from the first face, so an empty sequence throws from First(). The
        /// given face instances are added as they are, not duplicated.
        /// </summary>
        public IfcConnectedFaceSet(IEnumerable<IfcFace> faces) : base(faces.First().mDatabase)
        {
            mCfsFaces.AddRange(faces) ;
        }
        
        /// <summary>
        /// Adds each face's own extraction to the base result, so a search for points, loops and so
        /// on reaches into every face of the set.
        /// </summary>
        protected override List<T> Extract<T>(Type type)
        {
            List<T> list = base.Extract<T>(type) ;
            foreach (IfcFace f in CfsFaces)
                list.AddRange(f.Extract<T>()) ;
            return list ;
        }

        /// <summary>
        /// The base fields are read first, then the "CfsFaces" array is turned into faces through
        /// the database.
        /// </summary>
        internal override void parseJObject(JObject jObject)
        {
            base.parseJObject(jObject);
            CfsFaces.AddRange(mDatabase.extractJArray<IfcFace>(jObject["CfsFaces"] as JArray));
        }
        /// <summary>
        /// Writes the base attributes and then the faces as the "CfsFaces" array.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host = null, SetJsonOptions options = null)
        {
            base.setJSON(obj, host, options);
            createArray(obj, "CfsFaces", CfsFaces, this, options) ;
        }

        /// <summary>
        /// Writes the set's only attribute as a STEP list of references, for example
        /// "(#12,#15,#20)" for faces with ids 12, 15 and 20.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // An empty set gives an empty string, not "()".
            if (mCfsFaces.Count == 0)
                return "";
            return "(" + String.Join(",", CfsFaces.ConvertAll(x => "#" + x.StepId.ToString())) + ")";
        }
        /// <summary>
        /// Each referenced id is looked up in the dictionary of already parsed entities. An id that
        /// is absent makes the indexer throw, and an entity that is not a face becomes a null entry
        /// through the as cast.
        /// </summary>
        internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            CfsFaces.AddRange(ParserSTEP.StripListLink(str, ref pos, len).ConvertAll(x => dictionary[x] as IfcFace));
        }
        internal override void ParseXml(XmlElement xml)
        {
            base.ParseXml(xml);
            foreach (XmlNode node in xml.ChildNodes)
            {
                // Only child elements named CfsFaces are read. Every element inside them is parsed
                // as a face.
                if (string.Compare(node.Name, "CfsFaces") == 0)
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        IfcFace obj = mDatabase.ParseXml<IfcFace>(child as XmlElement);
                        // Children that do not parse to a face are skipped rather than added as
                        // null.
                        if(obj != null)
                            CfsFaces.Add(obj);
                    }
                }
            }
        }
        /// <summary>
        /// Every face is written into one CfsFaces container element, with host and idDictionary
        /// passed on to each face's GetXML.
        /// </summary>
        internal override void SetXML(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> idDictionary)
        {
            base.SetXML(element, host, idDictionary);
            XmlElement node = element.OwnerDocument.CreateElement("CfsFaces", mDatabase.mXmlNamespace);
            element.AppendChild(node);
            foreach(IfcFace f in CfsFaces)
                node.AppendChild(f.GetXML(element.OwnerDocument, "", host, idDictionary));
        }
        /// <summary>
        /// Compares the face sets as multisets, ignoring order. Each face of this set must match a
        /// distinct face of the other set. For example, {A, A} against {A, B} fails: the first A
        /// takes the other set's A, and the second A finds only B.
        /// </summary>
        internal override bool isDuplicate(BaseClassIfc obj, double tol)
        {
            IfcConnectedFaceSet cfs = obj as IfcConnectedFaceSet;
            // Differing face counts fail early, before any per-face comparison.
            if (cfs == null || mCfsFaces.Count != cfs.mCfsFaces.Count)
                return false;
            List<IfcFace> faces = cfs.CfsFaces.ToList();
            foreach (IfcFace f in CfsFaces)
            {
                bool found = false;
                for (int i = 0; i < faces.Count; i++)
                    if (f.isDuplicate(faces[i], tol))
                    {
                        found = true;
                        // Removing the matched face stops it from being counted as the match for a
                        // second face of this set.
                        faces.RemoveAt(i);
                        break;
                    }
                if (!found)
                    return false;
            }
            // The base comparison runs only after every face has found a partner.
            return base.isDuplicate(obj, tol);
        }
        /// <summary>
        /// Converts the set to a triangulated face set for a release that needs tessellation. The
        /// closed flag comes from the runtime subclass: an IfcClosedShell gives TRUE, an
        /// IfcOpenShell gives FALSE, and any other face set gives UNKNOWN.
        /// </summary>
        internal override IfcRepresentationItem convertForRelease(IfcRoot.ReleaseConversionOptions options)
        {
            IfcLogicalEnum isClosed = IfcLogicalEnum.UNKNOWN;
            if (this is IfcClosedShell)
                isClosed = IfcLogicalEnum.TRUE;
            else if (this is IfcOpenShell)
                isClosed = IfcLogicalEnum.FALSE;
            // Triangulation uses the database tolerance. A null result means the faces could not
            // be tessellated, and then null is returned with no replacement made.
            IfcTessellatedFaceSet tessellatedFaceSet = IfcRepresentationItem.makeTriFaceSet(mDatabase, CfsFaces, isClosed, mDatabase.Tolerance);
            if (tessellatedFaceSet != null)
            {
                // On success the new item is handed to ReplaceDatabase before being returned as
                // the converted representation.
                ReplaceDatabase(tessellatedFaceSet);
                return tessellatedFaceSet;
            }
            return null;
        }

        /// <summary>
        /// Shares identical face sets when duplicating with CommonGeometry. Otherwise, or when the
        /// set carries a style or a layer assignment, it returns null and does not copy.
        /// </summary>
        internal override BaseClassIfc Duplicate(DatabaseIfc db, DuplicateOptions options)
        {
            bool allDuplicate = options.CommonGeometry;
            if(allDuplicate)
            {
                if (StyledByItem != null)
                    return null;
                if (LayerAssignment != null)
                    return null;
                // The set is first copied normally, so its faces are already duplicated into the
                // target database before the key is built.
                IfcConnectedFaceSet fs = db.Factory.DuplicateWorker(this, options) as IfcConnectedFaceSet;
                // The key joins the copied faces' step ids in the set's enumeration order. For
                // example, faces 12, 15 and 20 give "12;15;20", so the same faces in another order
                // produce a different key.
                string key = string.Join(";", fs.mCfsFaces.Select(x => x.StepId));
                if(options.CommonGeometryCache.FaceSets.TryGetValue(key, out IfcConnectedFaceSet other))
                {
                    // A set with the same key is already cached, so the fresh copy's slot in the
                    // target database is cleared and the cached set is returned in its place.
                    db[fs.StepId] = null ;
                    return other; 
                }
                // The first set seen for a key becomes the shared instance for every later
                // duplicate with that key.
                options.CommonGeometryCache.FaceSets[key] = fs;
                return fs ;
            }
            return null;
        }

        /// <summary>
        /// Delegates to the last face in the set. An empty set falls back to its own StepId.
        /// </summary>
        internal override int GetCoreStepId()
        {
            IfcFace f = mCfsFaces.LastOrDefault();
            if (f != null)
                return f.GetCoreStepId();
            return StepId;
        }
        protected override bool DisposeWorker(bool children)
        {
            if(children)
            {
                // Loops over a copied list so the iteration is not affected if disposing a face
                // changes mCfsFaces. Null entries are skipped by the conditional call.
                foreach (IfcFace obj in mCfsFaces.ToList())
                    obj?.Dispose(children) ;
            }
            return base.DisposeWorker(children);
        }
        /// <summary>
        /// Gathers the cartesian points of every bound of every face, keeping one entry per StepId.
        /// When an id repeats, the first instance is kept.
        /// </summary>
        internal IEnumerable<IfcCartesianPoint> getCartesianPoints()
        {
            Dictionary<int, IfcCartesianPoint> dictionary = new Dictionary<int, IfcCartesianPoint>();
            IfcCartesianPoint cp = null ;
            foreach (IfcFace face in CfsFaces)
            {
                foreach (IfcFaceBound loop in face.Bounds)
                {
                    foreach (IfcCartesianPoint pt in loop.Bound.Extract<IfcCartesianPoint>())
                    {
                        if(!dictionary.TryGetValue(pt.StepId, out cp))
                            dictionary[pt.StepId] = pt;
                    }
                }
            }
            return dictionary.Values;
        }

        /// <summary>
        /// Uses default conversion options built from the database tolerance.
        /// </summary>
        internal IfcConnectedFaceSet(DatabaseIfc db, Mesh m) : base(db)
        {
            CfsFaces.AddRange(meshToFaces(db, m, new GeometryToIfcOptions(db.Tolerance, db))) ;
        }
        /// <summary>
        /// Converts the mesh with the given options, so merging coplanar faces and splitting
        /// non-planar quads follow gto.
        /// </summary>
        internal IfcConnectedFaceSet(DatabaseIfc db, Mesh m, GeometryToIfcOptions gto) : base(db)
        {
            CfsFaces.AddRange(meshToFaces(db, m, gto));
        }
        /// <summary>
        /// Converts a Brep to advanced faces with edge-curve topology. A single-face Brep is
        /// handled by chaining its edge curves end to end. Any other Brep gets shared vertex points
        /// and one edge curve per Brep edge, and each face is then built from its trims.
        /// </summary>
        internal static List<IfcFace> brepToFaces(DatabaseIfc model, Brep b, GeometryToIfcOptions gto)
        {
            double tol = gto.Tolerance;
            Brep br = b ;  
            // ocTree merges vertex positions within tolerance. ocTreeC is passed only to
            // IfcEdgeCurve.Create on the single-face path.
            NodeOctree ocTree = new NodeOctree(tol);
            NodeOctree ocTreeC = new NodeOctree(tol);
            GeometryToIfcOptions gto2 = new GeometryToIfcOptions(gto);
            List<IfcFace> faces = new List<IfcFace>() ;
            // The first curve's direction is worked out against the last curve and curves[1] is
            // read, so this path expects the face to have at least two adjacent edges.
            if(br.Faces.Count == 1)
            {
                BrepFace f = br.Faces[0] ;
                // The curves keep the order in which AdjacentEdges returns them. Only each curve's
                // direction is worked out below.
                List<Curve> curves = f.AdjacentEdges().ToList().ConvertAll(x => br.Edges[x].DuplicateCurve()) ; 
                List<IfcOrientedEdge> edges = new List<IfcOrientedEdge>() ;
                Point3d pt2 = Point3d.Unset ;
                for(int i = 0; i < curves.Count; i++)
                {
                    Curve c = curves[i] ;
                    bool start = true ;
                    if(i == 0)
                    {
                        Curve c1 = curves[1] ;
                        Curve c2 = curves[curves.Count - 1] ;
                        Point3d spt = c.PointAtStart ;
                        Point3d ept = c.PointAtEnd ;
                        Point3d spt2 = c2.PointAtStart ;
                        Point3d ept2 = c2.PointAtEnd ;
                        // The first curve runs forward when its start lies nearer to either end of
                        // the last curve than its end does. Example: the last curve ends at
                        // (0,0,0) and curve 0 runs from (0,0,0) to (1,0,0); the start distance is
                        // 0 against 1 for the end, so start is true.
                        start = Math.Min(spt.DistanceTo(spt2), spt.DistanceTo(ept2)) < Math.Min(ept.DistanceTo(spt2), ept.DistanceTo(ept2)) ; 
                    }
                    else
                        start = c.PointAtStart.DistanceTo(pt2) < c.PointAtEnd.DistanceTo(pt2) ;
                    // pt2 is the end where this curve is left. The next curve is run forward if
                    // its start is the end nearer to pt2.
                    pt2 = start ? c.PointAtEnd : c.PointAtStart ;
                    // The chosen direction goes into the edge curve itself, and the oriented edge
                    // is always marked true.
                    IfcOrientedEdge e = new IfcOrientedEdge(IfcEdgeCurve.Create(model, c, ocTree, start, tol, gto2.AngleTolerance, ocTreeC), true) ;
                    edges.Add(e); 
                }

                IfcFaceOuterBound loop = new IfcFaceOuterBound(new IfcEdgeLoop(edges), true) ;
                // The face surface is converted from the Rhino face. The sense is true unless
                // Rhino marks the face orientation as reversed.
                IfcSurface s = IfcSurface.convertBrepFaceSurface(model, f, gto2, new List<int>()) ;
                IfcAdvancedFace af = new IfcAdvancedFace(loop, s, !f.OrientationIsReversed) ;
                faces.Add(af) ;
                return faces ;
            }
                

            // Multi-face path: every Brep vertex becomes an IfcVertexPoint unless a point within
            // tolerance is already in the octree. The octree item is the new vertex point's
            // StepId, which later code looks up with model[node.Item].
            Point3d[] verts = br.DuplicateVertices() ;
            List<IfcVertexPoint> vertexPoints = new List<IfcVertexPoint>() ;
            foreach(Point3d point in verts)
            {
                if(ocTree.findPoint(point) == null)
                {
                    IfcVertexPoint vp = new IfcVertexPoint(model, point) ;
                    vertexPoints.Add(vp) ;
                    ocTree.addPoint(vp.StepId, point) ;
                }
            }
            
            // Holds the converted edge curves for the face loops below, which look them up by Brep
            // edge index.
            Dictionary<int, IfcEdgeCurve> edgesDict = new Dictionary<int, IfcEdgeCurve>();

            // Edges are converted with a tolerance check and without a deviation check.
            ConvertCurveOptions cco = new ConvertCurveOptions(gto2) { ToleranceCheck = true, DeviationCheck = false } ;
            // A Brep with a single 3D curve is converted from that curve alone rather than from
            // the Brep edge list.
            if(br.Curves3D.Count == 1)
            {
                Curve c = br.Curves3D[0];
                PolyCurve pc = c as PolyCurve ;
                // For a polycurve, each segment's end point is found in or added to the octree,
                // and an edge curve joins it to the previous end vertex. These entries are keyed
                // by the end vertex's StepId.
                if (pc != null)
                {
                    TreeNode<int, PointLocation> node = ocTree.findPoint(pc.PointAtStart);
                    if (node == null)
                    {
                        IfcVertexPoint vp = new IfcVertexPoint(model, pc.PointAtStart);
                        vertexPoints.Add(vp);
                        node = ocTree.addPoint(vp.StepId, pc.PointAtStart);
                    }
                    // The starting vertex is resolved through the database from the octree item,
                    // whether it was just created or already existed.
                    IfcVertexPoint vp1 = model[node.Item] as IfcVertexPoint;
                    for (int i = 0; i < pc.SegmentCount; i++)
                    {
                        Curve sc = pc.SegmentCurve(i);
                        node = ocTree.findPoint(sc.PointAtEnd);
                        if (node == null)
                        {
                            IfcVertexPoint vp = new IfcVertexPoint(model, sc.PointAtEnd);
                            vertexPoints.Add(vp);
                            node = ocTree.addPoint(vp.StepId, sc.PointAtEnd);
                        }
                        IfcVertexPoint vp2 = model[node.Item] as IfcVertexPoint;
                        edgesDict[vp2.StepId] =  new IfcEdgeCurve(vp1, vp2, c, cco);
                        vp1 = vp2;
                    }
                }
                else
                {
                    // A plain curve gives one edge curve between its start and end vertex points,
                    // stored under key 0.
                    IfcVertexPoint vp1 = null, vp2 = null;
                    TreeNode<int, PointLocation> node = ocTree.findPoint(c.PointAtStart);
                    if (node == null)
                    {
                        vp1 = new IfcVertexPoint(model, c.PointAtStart);
                        vertexPoints.Add(vp1);
                        node = ocTree.addPoint(vp1.StepId, c.PointAtStart);
                    }
                    else
                        vp1 = model[node.Item] as IfcVertexPoint;
                    node = ocTree.findPoint(c.PointAtEnd);
                    if (node == null)
                    {
                        vp2 = new IfcVertexPoint(model, c.PointAtEnd);
                        vertexPoints.Add(vp2);
                        node = ocTree.addPoint(vp2.StepId, c.PointAtEnd);
                    }
                    else
                        vp2 = model[node.Item] as IfcVertexPoint;
                    edgesDict[0] = new IfcEdgeCurve(vp1, vp2, c, cco);
                }
            }
            else
            {
                // The general case converts every Brep edge. Edges shorter than tolerance are
                // skipped, so a trim that uses one simply has no entry in edgesDict and is left
                // out of its loop.
                foreach(BrepEdge be in br.Edges)
                {
                    Curve c = be;
                    if (c == null || c.GetLength() < gto.Tolerance)
                        continue;
                    // Both end points are looked up before anything is inserted. A vertex point is
                    // created only for an end that the octree does not already hold.
                    TreeNode<int, PointLocation> ptStart = ocTree.findPoint(c.PointAtStart), ptEnd = ocTree.findPoint(c.PointAtEnd);
                    if (ptStart == null)
                    {
                        IfcVertexPoint vp = new IfcVertexPoint(model, c.PointAtStart);
                        ptStart = ocTree.addPoint(vp.StepId, c.PointAtStart);
                    }
                    if (ptEnd == null)
                    {
                        IfcVertexPoint vp = new IfcVertexPoint(model, c.PointAtEnd);
                        ptEnd = ocTree.addPoint(vp.StepId, c.PointAtEnd);
                    }

                    IfcVertexPoint vp1 = model[ptStart.Item] as IfcVertexPoint;
                    IfcVertexPoint vp2 = model[ptEnd.Item] as IfcVertexPoint;
                    // An edge with its own tolerance tighter than the global one, but above 1e-8,
                    // is converted at that tolerance. For example, with tol 0.001 and an edge
                    // tolerance of 0.0001, that edge uses 0.0001.
                    if (be.Tolerance > 0.00000001 && be.Tolerance < tol)
                        cco.Tolerance = be.Tolerance;
                    edgesDict[be.EdgeIndex] = new IfcEdgeCurve(vp1, vp2, c, cco);
                    // Restored after each edge so the next edge starts again from the global
                    // tolerance.
                    cco.Tolerance = tol ;
                }
            }
            
            // Builds one advanced face per Brep face. The outer loop becomes an IfcFaceOuterBound
            // and every other loop becomes an IfcFaceBound.
            foreach (var face in br.Faces)
            {
                // The face's underlying surface is converted, not the trimmed face.
                var surface = br.Surfaces[face.SurfaceIndex];
                BrepLoop loop = face.OuterLoop;
                if (loop != null)
                {
                    List<IfcOrientedEdge> openEdges = new List<IfcOrientedEdge>();
                    foreach (var trim in loop.Trims)
                    {
                        BrepEdge edge = trim.Edge;
                        // The oriented edge's flag is the opposite of the trim's reversal, so a
                        // reversed trim uses its edge curve backwards.
                        if (edge != null && edgesDict.TryGetValue(edge.EdgeIndex, out IfcEdgeCurve i))
                            openEdges.Add(new IfcOrientedEdge(i, !trim.IsReversed()));
                    }
                    // A face whose outer loop yielded no converted edges is dropped, even if it
                    // has inner loops.
                    if (openEdges.Count > 0)
                    {
                        IfcFaceOuterBound ol = new IfcFaceOuterBound(new IfcEdgeLoop(openEdges), true);
                        List<IfcFaceBound> loops = new List<IfcFaceBound>() { ol };
                    
                        foreach(BrepLoop l in face.Loops)
                        {
                            // The outer loop is already in loops, so it is skipped here by
                            // comparing loop indices.
                            if(l.LoopIndex != loop.LoopIndex)
                            {
                                openEdges = new List<IfcOrientedEdge>();
                                foreach(BrepTrim trim in l.Trims)
                                {
                                    BrepEdge edge = trim.Edge;
                                    if (edge != null && edgesDict.TryGetValue(edge.EdgeIndex, out IfcEdgeCurve i))
                                        openEdges.Add(new IfcOrientedEdge(i, !trim.IsReversed()));
                                }
                                if (openEdges.Count > 0)
                                {
                                    IfcFaceBound fb = new IfcFaceBound(new IfcEdgeLoop(openEdges), true);
                                    loops.Add(fb);
                                }
                            }
                        }
                        if (loops.Count > 0)
                        {
                            IfcSurface s = IfcSurface.convertBrepFaceSurface(model, surface, gto2, new List<int>());
                            // The face sense is true unless Rhino reports the face orientation as
                            // reversed.
                            IfcAdvancedFace fc = new IfcAdvancedFace(loops, s, !face.OrientationIsReversed);
                            faces.Add(fc);
                        }

                    }
                }
            }

            return faces;
        }
        /// <summary>
        /// Tries to turn a Brep into planar pieces, working on a copy so the input is left
        /// unchanged. Kinked faces are split first. Then the first non-linear edge found is split
        /// at its domain midpoint and the function recurses on that copy, passing tol as the angle
        /// tolerance in recursive calls.
        /// </summary>
        internal static Brep splitKinkBrep(Brep brep, double tol, double angleTol)
        {
            Brep b = brep.DuplicateBrep();
            b.Faces.SplitKinkyFaces();
            for (int i = 0; i < b.Edges.Count; i++)
            {
                BrepEdge edge = b.Edges[i];
                if (!edge.IsLinear(angleTol))
                {
                    Brep split = b.DuplicateBrep();
                    split.Edges.SplitEdgeAtParameters(edge.EdgeIndex, new List<double>() { edge.Domain.Mid });
                    // Only one edge is split per call; each recursion starts again with a fresh
                    // edge scan.
                    return splitKinkBrep(split, tol, tol);
                }
            }
            // Once every edge is linear, any face that is still not planar within tol makes the
            // result null.
            for (int i = 0; i < b.Faces.Count; i++)
            {
                if (!b.Faces[i].IsPlanar(tol))
                    return null;
            }
            return b;
        }
        /// <summary>
        /// Triangulates the current faces through makeMeshFromFaces, which is imported statically
        /// from IfcFace.
        /// </summary>
        internal Mesh getTriangulatedMesh(GeometryGenerateOptions options)
        {
            return makeMeshFromFaces(CfsFaces, options);
        }
        /// <summary>
        /// Builds a TopologyModel of planar face groups from a Brep. It returns null when any face
        /// has no usable plane, when no face could be built, for a single-face solid such as a
        /// closed sphere, or when any exception is thrown inside.
        /// </summary>
        internal static TopologyModel createTopology(Brep brep, GeometryOptions options)
        {
            try
            {
                TopologyModel model = new TopologyModel();
                if (brep.IsSolid && brep.Faces.Count == 1)
                    return null;
                // deviation is never smaller than tol. It is used when fitting a plane to each
                // loop polyline.
                double deviation = options.DeviationTolerance;
                double tol = options.Tolerance;
                if (deviation < tol)
                    deviation = tol;
                Dictionary<int, List<TopologyEdge>> edges = new Dictionary<int, List<TopologyEdge>>();
                Dictionary<int, TopologyVertex> vertices = new Dictionary<int, TopologyVertex>();
                // Vertex merging uses the raw DeviationTolerance and the Brep's bounding box.
                NodeOctree ocTree = new NodeOctree(options.DeviationTolerance, brep.GetBoundingBox(false));
                // nextIndex ends up one past the highest Brep vertex index; for indices 0 to 7 it
                // becomes 8. This keeps the new vertices that getEdges adds for edge subdivisions
                // from reusing a Brep vertex index.
                int nextIndex = 1;
                foreach (BrepVertex brepVertex in brep.Vertices)
                {
                    nextIndex = Math.Max(nextIndex, brepVertex.VertexIndex + 1);
                    TreeNode<int, PointLocation> node = ocTree.findPoint(brepVertex.Location);
                    // A vertex within tolerance of an earlier one is aliased to it in the vertices
                    // dictionary. Only the first of them is stored in model.Vertices.
                    if (node != null)
                        vertices[brepVertex.VertexIndex] = vertices[node.Item];
                    else
                    {
                        TopologyVertex vertex = new TopologyVertex(brepVertex.VertexIndex, brepVertex.Location);
                        model.Vertices[brepVertex.VertexIndex] = vertex;
                        vertices[brepVertex.VertexIndex] = vertex;
                        ocTree.addPoint(brepVertex.VertexIndex, brepVertex.Location);
                    }
                }
                Dictionary<int, BrepFace> failedFaces = new Dictionary<int, BrepFace>();
                // Faces are handled from the largest outer-loop box diagonal down. getEdges caches
                // each edge the first time it is split and projects its interior points onto that
                // face's plane, so larger faces fix the subdivision of shared edges.
                foreach (BrepFace face in brep.Faces.Where(x => x.OuterLoop != null).OrderByDescending(x => x.OuterLoop.GetBoundingBox(true).Diagonal.Length).ToList())
                {
                    // A face with no valid plane is recorded and skipped. The whole conversion
                    // still fails after the loop.
                    Plane plane = FaceUtils.planeOfFace(face, options.DeviationTolerance, tol);
                    if (!plane.IsValid)
                    {
                        failedFaces[face.FaceIndex] = face;
                        continue;
                    }
                    BrepLoop outerLoop = face.OuterLoop;
                    if (outerLoop == null)
                        return null;
                    // The group is created at index model.Faces.Count. If its outer loop can't be
                    // built, the entry at that index is removed from model.Faces and the face is
                    // skipped.
                    FaceGroup topologyFace = new FaceGroup(model, model.Faces.Count, plane);
                    TopologyLoop loop = createLoop(outerLoop, model, topologyFace, face.OrientationIsReversed, options, ocTree, vertices, edges, ref nextIndex);
                    if (loop == null)
                    {
                        model.Faces.Remove(topologyFace.Index);
                        continue;
                    }
                    // The group's plane is flipped when the outer loop polyline's own plane normal
                    // differs from it by more than 45 degrees, so the plane follows the loop's
                    // winding.
                    Plane loopPlane = CurvePolylineTools.PolylinePlane(loop.Polyline, deviation);
                    if (loopPlane.IsValid && BasicOpenNurbs.calcAngleBetweenVectors(loopPlane.Normal, plane.Normal) > Math.PI / 4)
                        topologyFace.FacePlane.Flip();
                    topologyFace.Faces.Add(loop);
                    // Every loop other than the outer one is added as a hole. Inner loops that
                    // can't be built are left out, and the face is kept.
                    foreach (BrepLoop innerLoop in face.Loops)
                    {
                        if (innerLoop.LoopIndex != outerLoop.LoopIndex)
                        {
                            loop = createLoop(innerLoop, model, topologyFace, face.OrientationIsReversed, options, ocTree, vertices, edges, ref nextIndex);
                            if (loop != null)
                                topologyFace.Faces.Add(loop);
                        }
                    }
                }
                // A single face without a plane invalidates the whole topology.
                if (failedFaces.Count > 0)
                    return null;
                if (model.Faces.Count > 0)
                    return model;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Same as the full overload with seam trims included.
        /// </summary>
        internal static PointLoop getLoopPoints(BrepFace face, BrepLoop loop, TopologyModel model, GeometryOptions options, int segments, NodeOctree ocTree, Dictionary<int, List<TopologyEdge>> edges, Dictionary<int, TopologyVertex> vertices, Dictionary<string, TopologyEdge> edgeKeys, List<List<TopologyOrientedEdge>> orientedEdges, ref double maxTolerance, ref List<TopologyVertex> loopVertices, ref int nextIndex, ref Plane plane, ref Nature nature)
        {
            return getLoopPoints(face, loop, model, options, segments, ocTree, edges, vertices, edgeKeys, true, orientedEdges, ref maxTolerance, ref loopVertices, ref nextIndex, ref plane, ref nature);
        }
        /// <summary>
        /// Walks a Brep loop's trims and returns one LoopPoint per topology vertex, carrying both
        /// the 3D location and the (u, v) parameter on the face. Alongside, it fills edgeKeys,
        /// orientedEdges and loopVertices, raises maxTolerance, and may set plane and nature for
        /// the caller.
        /// </summary>
        internal static PointLoop getLoopPoints(BrepFace face, BrepLoop loop, TopologyModel model, GeometryOptions options, int segments, NodeOctree ocTree, Dictionary<int, List<TopologyEdge>> edges, Dictionary<int, TopologyVertex> vertices, Dictionary<string, TopologyEdge> edgeKeys, bool includeSeams, List<List<TopologyOrientedEdge>> orientedEdges, ref double maxTolerance, ref List<TopologyVertex> loopVertices, ref int nextIndex, ref Plane plane, ref Nature nature)
        {
            // Edges created here are tied to a placeholder group with index -1 and an unset plane,
            // so getEdges does not project their points onto any plane.
            FaceGroup unassignedFace = new FaceGroup(null, -1, Plane.Unset);
            List<BrepTrim> trims = loop.Trims.ToList();
            PointLoop result = new PointLoop();
            bool closedU = face.IsClosed(0);
            bool closedV = face.IsClosed(1);
            Interval domainU = face.Domain(0);
            Interval domainV = face.Domain(1);
            // Parameter tolerances are one thousandth of each domain. For example, a U domain from
            // 0 to 6.283 gives tolU of about 0.00628.
            double tolU = domainU.Length / 1000.0;
            double tolV = domainV.Length / 1000.0;
            int degreeU = face.Degree(0);
            int degreeV = face.Degree(1);
            // nature is chosen only when the caller passes Unknown. Closed in U gives
            // NorthSouthFocus, otherwise closed in V gives EastWestFocus, otherwise degree 1 in U
            // gives EastWestFocus and degree 1 in V gives NorthSouthFocus. If none of these apply,
            // it stays Unknown.
            if (nature == Nature.Unknown)
            {
                if (closedU)
                    nature = Nature.NorthSouthFocus;
                else if (closedV)
                    nature = Nature.EastWestFocus;
                else if (degreeU == 1)
                    nature = Nature.EastWestFocus;
                else if (degreeV == 1)
                    nature = Nature.NorthSouthFocus;
            }
            // plane stays Unset unless the loop contains a singular trim.
            plane = Plane.Unset;
            for (int i = 0; i < trims.Count; i++)
            {
                BrepTrim trim = trims[i];
                // A singular trim collapses to one point on the surface. Its plane uses that point
                // with the face normal there, and it adds no loop points.
                if (trim.TrimType == BrepTrimType.Singular)
                {
                    double u = trim.PointAtStart.X;
                    double v = trim.PointAtStart.Y;
                    Point3d origin = face.PointAt(u, v);
                    Vector3d normal = face.NormalAt(u, v);
                    plane = new Plane(origin, normal);
                    // Negating the Y axis flips the plane normal, so a reversed face gets a plane
                    // facing the other way.
                    if (face.OrientationIsReversed)
                        plane = new Plane(plane.Origin, plane.XAxis, -plane.YAxis);
                    continue;
                }
                if (!includeSeams && trim.TrimType == BrepTrimType.Seam)
                    continue;
                BrepEdge edge = trim.Edge;
                if (edge == null)
                    continue;
                // The edge tolerance counts toward maxTolerance even when the edge is then skipped
                // as too short.
                maxTolerance = Math.Max(maxTolerance, edge.Tolerance);
                if (edge.EdgeCurve.GetLength() < options.Tolerance)
                    continue;
                bool reversed = trim.IsReversed();
                List<TopologyEdge> topologyEdges = getEdges(edge, model, unassignedFace, options, segments, ocTree, vertices, edges, ref nextIndex);
                if (topologyEdges == null || topologyEdges.Count == 0)
                    continue;
                // Every sub-edge of this trim gets the same reversal flag as the trim.
                List<TopologyOrientedEdge> oriented = topologyEdges.ConvertAll(x => new TopologyOrientedEdge(x, reversed));
                Curve trimCurve = trim.TrimCurve;
                bool atMinU = false, atMaxU = false, atMinV = false, atMaxV = false;
                // On a surface closed in U, a trim lying entirely along the low or high U boundary
                // sits on the seam. Its points are later snapped to that exact boundary. For
                // example, with U from 0 to 6.283, a trim box spanning X 0 to 0.001 is on the low
                // seam, so a ClosestPoint result of u = 6.283 is reset to 0.
                if (closedU)
                {
                    BoundingBox bb = trimCurve.GetBoundingBox(true);
                    if (Math.Abs(bb.Max.X - domainU.Min) < tolU)
                        atMinU = true;
                    else if (Math.Abs(bb.Min.X - domainU.Max) < tolU)
                        atMaxU = true;
                }
                if (closedV)
                {
                    BoundingBox bb = trimCurve.GetBoundingBox(true);
                    if (Math.Abs(bb.Max.Y - domainV.Min) < tolV)
                        atMinV = true;
                    else if (Math.Abs(bb.Min.Y - domainV.Max) < tolV)
                        atMaxV = true;
                }
                int count = oriented.Count;
                // For a reversed trim, the sub-edge list is reversed so its points are visited in
                // the trim's direction. count is taken first and does not change.
                if (reversed)
                    oriented.Reverse();
                for (int j = 0; j < count; j++)
                {
                    TopologyOrientedEdge orientedEdge = oriented[j];
                    edgeKeys[orientedEdge.Edge.Key] = orientedEdge.Edge;
                    TopologyVertex vertex = orientedEdge.StartVertex;
                    double u = 0, v = 0;
                    // The first point of each trim uses the trim's own start parameter exactly.
                    // Later points come from ClosestPoint on the face and are then snapped to a
                    // seam.
                    if (j == 0)
                    {
                        u = trim.PointAtStart.X;
                        v = trim.PointAtStart.Y;
                    }
                    else
                    {
                        face.ClosestPoint(vertex.Point, out u, out v);
                        if (atMinU)
                            u = domainU.Min;
                        else if (atMaxU)
                            u = domainU.Max;
                        if (atMinV)
                            v = domainV.Min;
                        else if (atMaxV)
                            v = domainV.Max;
                    }
                    // Each vertex is appended in loop order, so loopVertices and the result stay
                    // in step.
                    loopVertices.Add(vertex);
                    LoopPoint loopPoint = new LoopPoint(vertex.Point) { Parameter = new Point2d(u, v) };
                    // Every point gets the face's focus except the first point of an outer loop.
                    if (loop.LoopType != BrepLoopType.Outer || j > 0)
                        loopPoint.Focus = nature;
                    result.Add(loopPoint);
                    // A new octree node is inserted for every loop point, and its item is set to
                    // the vertex index after insertion.
                    TreeNode<int, PointLocation> node = new TreeNode<int, PointLocation>(-1, new PointLocation(vertex.Point));
                    ocTree.insert(node);
                    node.Item = vertex.Index;
                }
                // One list of oriented edges is recorded per trim that produced any edges.
                orientedEdges.Add(oriented);
            }
            return result;
        }
        /// <summary>
        /// Triangulates an outer loop with its holes and no interior points, and returns the
        /// resulting mesh or null.
        /// </summary>
        internal static Mesh meshLoop(PointLoop outer, List<PointLoop> inners, BrepFace face, Plane plane, NodeOctree ocTree, Dictionary<int, TopologyVertex> vertices, ref int nextIndex, TopologyModel model, ref List<int> indices, GeometryOptions options, double tol, Nature nature)
        {
            Triangulator triangulator = null;
            Plane resultPlane = Plane.Unset;
            Mesh mesh = triangulateLoop(face, outer, inners, null, plane, ref triangulator, ref resultPlane, options, nature);
            if (mesh == null)
                return null;
            return mesh;
        }
        /// <summary>
        /// Uses the deviation tolerance as both the maximum edge length and the maximum edge
        /// deviation.
        /// </summary>
        internal static Mesh triangulateLoop(BrepFace face, PointLoop outer, List<PointLoop> inners, List<Point3d> interiorPoints, Plane plane, ref Triangulator triangulator, ref Plane resultPlane, GeometryOptions options, Nature nature)
        {
            return triangulateLoop(face, outer, inners, interiorPoints, plane, ref triangulator, ref resultPlane, options, options.DeviationTolerance, options.DeviationTolerance, nature);
        }
        /// <summary>
        /// Triangulates a loop with holes, trying a 2D plane first and then the face's (u, v)
        /// parameters. Mesh vertices are added in the same order as the triangulator's vertex
        /// indices: outer points, then hole points, then interior points. This lets the returned
        /// triangle indices index the mesh directly.
        /// </summary>
        internal static Mesh triangulateLoop(BrepFace face, PointLoop outer, List<PointLoop> inners, List<Point3d> interiorPoints, Plane plane, ref Triangulator triangulator, ref Plane resultPlane, GeometryOptions options, double maxEdgeLength, double maxEdgeDeviation, Nature nature)
        {
            double tol = options.Tolerance;
            double deviation = options.DeviationTolerance;
            resultPlane = plane;
            // The outer boundary is closed by repeating its first point. Only the first count
            // points become mesh vertices, so the closing point is never duplicated.
            Polyline boundary = new Polyline(outer.Select(x => x.Location));
            boundary.Add(boundary[0]);
            // With no plane given, a plane is fitted to the boundary within the deviation
            // tolerance.
            if (!resultPlane.IsValid)
                resultPlane = CurvePolylineTools.PolylinePlane(boundary, deviation);
            Polyline planarBoundary = null;
            // Only when no plane fits and the surface nature is Unknown is a looser plane fit
            // tried. It is accepted only if the face is thin compared with its extent in that
            // plane.
            if (!resultPlane.IsValid && nature == Nature.Unknown)
            {
                resultPlane = CurvePolylineTools.PolylinePlane(boundary, deviation, -1);
                BoundingBox bb = face.GetBoundingBox(resultPlane);
                double height = Math.Max(bb.Max.Z, bb.Min.Z);
                Vector2d extents = new Vector2d(bb.Max.X - bb.Min.X, bb.Max.Y - bb.Min.Y);
                // Example: extents of 10 by 0 have length 10. A height of 0.5 gives 12.5, which is
                // more than 10, so the plane is rejected; a height of 0.3 gives 7.5 and is
                // accepted.
                if (25 * height > extents.Length)
                    resultPlane = Plane.Unset;
                else
                    planarBoundary = new Polyline();
            }
            triangulator = new Triangulator();
            List<Tuple<int, int, int>> triangles = new List<Tuple<int, int, int>>();
            Mesh mesh = new Mesh();
            int count = outer.Count;
            // Planar strategy: each point is mapped into the plane's 2D coordinates while its 3D
            // location is kept on the triangulator vertex.
            if (resultPlane.IsValid)
            {
                List<Triangulator.Vertex> polygonVertices = new List<Triangulator.Vertex>();
                bool valid = true;
                int index = 0;
                for (int i = 0; i < count; i++)
                {
                    Point3d pt = boundary[i];
                    mesh.Vertices.Add(pt);
                    Point3d local;
                    resultPlane.RemapToPlaneSpace(pt, out local);
                    polygonVertices.Add(new Triangulator.Vertex(index++, new Point2d(local.X, local.Y)) { Location = pt });
                    // For a loosely fitted plane, the flattened boundary is also collected so a
                    // self-overlap caused by projecting can be detected.
                    if (planarBoundary != null)
                        planarBoundary.Add(new Point3d(local.X, local.Y, 0));
                }
                if (planarBoundary != null)
                {
                    planarBoundary.Add(planarBoundary[0]);
                    // A projected boundary that crosses itself rules out the planar strategy.
                    if (CurvePolylineTools.SelfIntersects(planarBoundary, tol))
                        valid = false;
                }
                if (valid)
                {
                    Triangulator.Polygon polygon = new Triangulator.Polygon(polygonVertices, tol);
                    // Holes are mapped into the same plane. If any hole cannot be added to the
                    // polygon, the planar strategy is abandoned.
                    if (inners.Count > 0)
                    {
                        List<Triangulator.Hole> holes = new List<Triangulator.Hole>();
                        foreach (PointLoop inner in inners)
                        {
                            List<Triangulator.Vertex> holeVertices = new List<Triangulator.Vertex>();
                            for (int i = 0; i < inner.Count; i++)
                            {
                                Point3d pt = inner[i].Location;
                                mesh.Vertices.Add(pt);
                                Point3d local;
                                resultPlane.RemapToPlaneSpace(pt, out local);
                                holeVertices.Add(new Triangulator.Vertex(index++, new Point2d(local.X, local.Y)) { Location = pt });
                            }
                            holes.Add(new Triangulator.Hole(holeVertices, tol));
                        }
                        List<Triangulator.Hole> failedHoles = new List<Triangulator.Hole>();
                        polygon.addHoles(holes, tol, ref failedHoles);
                        if (failedHoles.Count > 0)
                            valid = false;
                    }
                    // Interior points are mapped into the plane and added only when the polygon
                    // and holes are valid.
                    if (valid && interiorPoints != null && interiorPoints.Count > 0)
                    {
                        List<LoopPoint> points = new List<LoopPoint>();
                        foreach (Point3d pt in interiorPoints)
                        {
                            mesh.Vertices.Add(pt);
                            Point3d local;
                            resultPlane.RemapToPlaneSpace(pt, out local);
                            points.Add(new LoopPoint(new Point2d(local.X, local.Y)));
                        }
                        polygon.addInteriorPoints(points, nature, maxEdgeLength, maxEdgeLength, tol, ref index);
                    }
                    if (valid)
                    {
                        triangulator = new Triangulator();
                        triangles = triangulator.triangulate(polygon, tol);
                        // On triangulator failure, the triangles are cleared and resultPlane is
                        // unset, so the caller can tell that the parameter-space path was used.
                        if (triangulator.Failed)
                        {
                            triangles.Clear();
                            resultPlane = Plane.Unset;
                        }
                    }
                    else
                        resultPlane = Plane.Unset;
                }
            }
            // Parameter-space strategy: the mesh is rebuilt from scratch, so vertices from a
            // failed planar attempt are discarded. The loop points' (u, v) parameters and focus
            // values are used.
            if (triangles.Count == 0)
            {
                List<Triangulator.Vertex> polygonVertices = new List<Triangulator.Vertex>();
                mesh = new Mesh();
                int index = 0;
                for (; index < count; index++)
                {
                    LoopPoint loopPoint = outer[index];
                    mesh.Vertices.Add(loopPoint.Location);
                    polygonVertices.Add(new Triangulator.Vertex(index, loopPoint.Parameter, loopPoint.Focus) { Location = loopPoint.Location });
                }
                Triangulator.Polygon polygon = new Triangulator.Polygon(polygonVertices, tol);
                triangulator = new Triangulator();
                if (inners.Count > 0)
                {
                    List<Triangulator.Hole> holes = new List<Triangulator.Hole>();
                    foreach (PointLoop inner in inners)
                    {
                        List<Triangulator.Vertex> holeVertices = new List<Triangulator.Vertex>();
                        for (int i = 0; i < inner.Count; i++)
                        {
                            LoopPoint loopPoint = inner[i];
                            mesh.Vertices.Add(loopPoint.Location);
                            holeVertices.Add(new Triangulator.Vertex(index++, loopPoint.Parameter, loopPoint.Focus) { Location = loopPoint.Location });
                        }
                        holes.Add(new Triangulator.Hole(holeVertices, tol));
                    }
                    List<Triangulator.Hole> failedHoles = new List<Triangulator.Hole>();
                    // Holes are joined to the outer polygon along the direction that matches the
                    // surface nature. EastWestFocus gives EastWest, and anything else gives
                    // NorthSouth.
                    Triangulator.Direction direction = nature == Nature.EastWestFocus ? Triangulator.Direction.EastWest : Triangulator.Direction.NorthSouth;
                    // In this path, any hole that cannot be added makes the whole result null.
                    polygon.addHolesInDirection(holes, direction, tol, ref failedHoles);
                    if (failedHoles.Count > 0)
                        return null;
                    if (interiorPoints != null && interiorPoints.Count > 0)
                    {
                        List<LoopPoint> points = new List<LoopPoint>();
                        foreach (Point3d pt in interiorPoints)
                        {
                            mesh.Vertices.Add(pt);
                            double u, v;
                            face.ClosestPoint(pt, out u, out v);
                            points.Add(new LoopPoint(new Point2d(u, v)));
                        }
                        polygon.addInteriorPoints(points, nature, options.DeviationTolerance, options.DeviationTolerance, tol, ref index);
                    }
                }
                // A triangulator failure here gives null, since no other strategy is left.
                triangles = triangulator.triangulate(polygon, tol);
                if (triangulator.Failed)
                    return null;
            }
            // Null also covers a triangulation that succeeds without producing any triangle.
            if (triangles.Count == 0)
                return null;
            foreach (Tuple<int, int, int> triangle in triangles)
                mesh.Faces.AddFace(triangle.Item1, triangle.Item2, triangle.Item3);
            return mesh;
        }
        /// <summary>
        /// Creates a vertex with the next free index and registers it in the vertex dictionary, the
        /// model and the octree. It also records the index in indices when a list is given.
        /// </summary>
        private static TopologyVertex addVertex(Point3d pt, NodeOctree ocTree, Dictionary<int, TopologyVertex> vertices, TopologyModel model, ref List<int> indices, ref int nextIndex)
        {
            TopologyVertex vertex = new TopologyVertex(nextIndex, pt);
            vertices[nextIndex] = vertex;
            nextIndex++;
            TreeNode<int, PointLocation> node = new TreeNode<int, PointLocation>(-1, new PointLocation(pt));
            ocTree.insert(node);
            model.Vertices[vertex.Index] = vertex;
            node.Item = vertex.Index;
            if (indices != null)
                indices.Add(node.Item);
            return vertex;
        }
        /// <summary>
        /// Returns the vertex already within octree tolerance of pt, or adds a new one. Either way,
        /// the index is appended to indices when a list is given.
        /// </summary>
        private static TopologyVertex getVertex(Point3d pt, NodeOctree ocTree, Dictionary<int, TopologyVertex> vertices, TopologyModel model, ref List<int> indices, ref int nextIndex)
        {
            TreeNode<int, PointLocation> node = ocTree.findPoint(pt);
            if (node == null)
                return addVertex(pt, ocTree, vertices, model, ref indices, ref nextIndex);
            if (indices != null)
                indices.Add(node.Item);
            return vertices[node.Item];
        }
        /// <summary>
        /// Turns a Brep edge into a chain of topology edges between its end vertices, resolved
        /// through the aliased vertex dictionary. The vertices dictionary must therefore hold
        /// entries for both end vertex indices.
        /// </summary>
        private static List<TopologyEdge> getEdges(BrepEdge edge, TopologyModel model, FaceGroup face, GeometryOptions options, int segments, NodeOctree ocTree, Dictionary<int, TopologyVertex> vertices, Dictionary<int, List<TopologyEdge>> edges, ref int nextIndex)
        {
            int startIndex = edge.StartVertex.VertexIndex;
            int endIndex = edge.EndVertex.VertexIndex;
            double deviation = options.DeviationTolerance;
            double tol = options.Tolerance;
            List<TopologyEdge> existing;
            // An edge already converted for another face is reused with the same TopologyEdge
            // objects, and their Face is reassigned to the requesting group. A copied list is
            // returned so callers can reverse it without changing the cache.
            if (edges.TryGetValue(edge.EdgeIndex, out existing))
            {
                foreach (TopologyEdge topologyEdge in existing)
                    topologyEdge.Face = face;
                List<TopologyEdge> copy = new List<TopologyEdge>();
                copy.AddRange(existing);
                return copy;
            }
            List<TopologyEdge> result = new List<TopologyEdge>();
            Curve curve = edge;
            // A missing curve or one shorter than tolerance gives null, and nothing is cached for
            // it.
            if (curve == null)
                return null;
            if (CurvePolylineTools.curveLength(curve, tol) < options.Tolerance)
                return null;
            Polyline polyline = null;
            // A polyline curve keeps its own points. A curve that is linear within deviation
            // becomes just its two end points. Any other curve is sampled at half the deviation
            // tolerance.
            PolylineCurve polylineCurve = curve as PolylineCurve;
            if (polylineCurve != null)
                polyline = polylineCurve.ToPolyline();
            else if (CurvePolylineTools.isLinear(curve, options.DeviationTolerance))
            {
                Polyline line = new Polyline();
                line.Add(curve.PointAtStart);
                line.Add(curve.PointAtEnd);
                polyline = line;
            }
            else
                polyline = CurvePolylineTools.CurveToPolyline(curve, deviation / 2, tol, options.ShortLineLength, segments, options.AngleTolerance);
            if (polyline == null)
                return null;
            TopologyVertex start = vertices[startIndex];
            Plane plane = face.FacePlane;
            TopologyVertex end = vertices[endIndex];
            // Only interior points are visited, since the end points come from the Brep vertices.
            // Each one is projected onto the face plane when that plane is valid, then snapped to
            // an existing vertex.
            for (int i = 1; i < polyline.Count - 1; i++)
            {
                Point3d pt = polyline[i];
                if (plane.IsValid)
                    pt = plane.ClosestPoint(pt);
                List<int> indices = null;
                TopologyVertex vertex = getVertex(pt, ocTree, vertices, model, ref indices, ref nextIndex);
                // A point that snaps onto the current start or the end vertex adds no edge. For
                // example, if A, P, Q, B has Q snapping onto B, the result is A-P and P-B.
                if (start.Index != vertex.Index && end.Index != vertex.Index)
                {
                    result.Add(new TopologyEdge(face, start, vertex));
                    start = vertex;
                }
            }
            // An edge that produced no segments and starts and ends at the same vertex is treated
            // as degenerate and returns null.
            if (result.Count == 0 && start.Index == end.Index)
                return null;
            result.Add(new TopologyEdge(face, start, end));
            // The cache stores the original list and the caller gets a copy.
            edges[edge.EdgeIndex] = result;
            List<TopologyEdge> edgesCopy = new List<TopologyEdge>();
            edgesCopy.AddRange(result);
            return edgesCopy;
        }
        /// <summary>
        /// Builds a closed topology loop of vertex indices, edges and a polyline for one Brep loop.
        /// An inner loop whose edges all lie on one arc and border only this face and one other
        /// face is handled as a full circle. Every other loop is assembled from getEdges trim by
        /// trim.
        /// </summary>
        private static TopologyLoop createLoop(BrepLoop loop, TopologyModel model, FaceGroup face, bool reversed, GeometryOptions options, NodeOctree ocTree, Dictionary<int, TopologyVertex> vertices, Dictionary<int, List<TopologyEdge>> edges, ref int nextIndex)
        {
            List<BrepTrim> trims = loop.Trims.ToList();
            double deviation = options.DeviationTolerance;
            double tol = options.Tolerance;
            double angleTol = options.AngleTolerance;
            List<int> indices = new List<int>();
            Polyline polyline = new Polyline();
            List<TopologyEdge> loopEdges = new List<TopologyEdge>();
            if (loop.LoopType == BrepLoopType.Inner)
            {
                int firstIndex = 0;
                BrepEdge firstEdge = trims[firstIndex].Edge;
                // Leading trims without an edge are skipped. The loop assumes at least one trim
                // has an edge.
                while (firstEdge == null)
                    firstEdge = trims[++firstIndex].Edge;
                if (trims.Count > 1 && !firstEdge.IsLinear(tol))
                {
                    Arc arc = Arc.Unset;
                    Arc otherArc = Arc.Unset;
                    // The first edge must be an arc, found either directly or by fitting its NURBS
                    // form within deviation.
                    if (firstEdge.TryGetArc(out arc, deviation) || CurvePolylineTools.IsArc(firstEdge.ToNurbsCurve(), deviation, tol, angleTol, out arc))
                    {
                        int[] adjacentFaces = firstEdge.AdjacentFaces();
                        // The circular case needs exactly two faces on the first edge. The face
                        // other than this loop's face is the one whose seam later fixes where the
                        // circle starts.
                        if (adjacentFaces.Length == 2)
                        {
                            int otherFace = adjacentFaces[0] == loop.Face.FaceIndex ? adjacentFaces[1] : adjacentFaces[0];
                            bool sameArc = true;
                            List<BrepEdge> brepEdges = trims.Select(x => x.Edge).ToList();
                            foreach (BrepEdge brepEdge in brepEdges.Skip(firstIndex + 1))
                            {
                                if (brepEdge == null)
                                    continue;
                                if (!(brepEdge.TryGetArc(out otherArc, deviation) || CurvePolylineTools.IsArc(brepEdge, deviation, tol, angleTol, out otherArc)))
                                {
                                    sameArc = false;
                                    break;
                                }
                                // Every later edge must be an arc with the same centre and the
                                // same radius, each within deviation.
                                if (arc.Center.DistanceTo(otherArc.Center) > deviation || Math.Abs(arc.Radius - otherArc.Radius) > deviation)
                                {
                                    sameArc = false;
                                    break;
                                }
                                // Every later edge must also touch only this face and the other
                                // face. A third face rules out the circular case.
                                foreach (int faceIndex in brepEdge.AdjacentFaces())
                                {
                                    if (faceIndex != otherFace && faceIndex != loop.Face.FaceIndex)
                                    {
                                        sameArc = false;
                                        break;
                                    }
                                }
                            }
                            if (sameArc)
                            {
                                loopEdges = new List<TopologyEdge>();
                                Polyline arcPolyline = new Polyline();
                                List<int> arcIndices = new List<int>();
                                // If the first edge was already converted, the cached edges are
                                // reused in trim order and reassigned to this group, and no new
                                // circle is built.
                                if (edges.ContainsKey(firstEdge.EdgeIndex))
                                {
                                    foreach (BrepTrim trim in trims)
                                    {
                                        BrepEdge trimEdge = trim.Edge;
                                        if (trimEdge == null)
                                            continue;
                                        List<TopologyEdge> existing = edges[trimEdge.EdgeIndex];
                                        if (existing.Count == 0)
                                            continue;
                                        // A trim's reversal is inverted again when the face is
                                        // reversed. Reversed trims contribute their cached edges
                                        // backwards, taking end points.
                                        bool trimReversed = trim.IsReversed();
                                        if (reversed)
                                            trimReversed = !trimReversed;
                                        if (trimReversed)
                                        {
                                            foreach (TopologyEdge topologyEdge in Enumerable.Reverse(existing))
                                            {
                                                arcIndices.Add(topologyEdge.End.Index);
                                                arcPolyline.Add(topologyEdge.End.Point);
                                                topologyEdge.Face = face;
                                                loopEdges.Add(topologyEdge);
                                            }
                                            continue;
                                        }
                                        foreach (TopologyEdge topologyEdge in existing)
                                        {
                                            arcIndices.Add(topologyEdge.Start.Index);
                                            arcPolyline.Add(topologyEdge.Start.Point);
                                            topologyEdge.Face = face;
                                            loopEdges.Add(topologyEdge);
                                        }
                                    }
                                    // The polyline is closed by repeating its first point before
                                    // the loop is returned.
                                    if (brepEdges.Count > 0)
                                    {
                                        arcPolyline.Add(arcPolyline[0]);
                                        return new TopologyLoop(face, arcIndices, loopEdges, arcPolyline);
                                    }
                                }
                                // Otherwise the circle's start is taken from a seam trim on the
                                // other face's outer loop, for example the seam of a cylinder
                                // meeting the hole.
                                foreach (BrepTrim trim in loop.Brep.Faces[otherFace].OuterLoop.Trims)
                                {
                                    if (trim.TrimType != BrepTrimType.Seam)
                                        continue;
                                    BrepEdge seam = trim.Edge;
                                    if (seam == null)
                                        continue;
                                    // The seam end nearer the arc centre is the one whose
                                    // direction from the centre becomes the circle's X axis, so
                                    // the sampled circle starts at that seam point.
                                    bool atStart = seam.PointAtStart.DistanceTo(arc.Center) < seam.PointAtEnd.DistanceTo(arc.Center);
                                    Vector3d xAxis = (atStart ? seam.PointAtStart : seam.PointAtEnd) - arc.Center;
                                    // A full circle is sampled at half the deviation tolerance, on
                                    // a plane built from the seam direction and the arc's normal.
                                    arcPolyline = CurvePolylineTools.arcToPolyline(new Arc(new Circle(new Plane(arc.Center, xAxis, Vector3d.CrossProduct(arc.Plane.Normal, xAxis)), arc.Radius), valleBex.TWOPI), 1, deviation / 2);
                                    TopologyVertex previous = model.Vertices[atStart ? seam.StartVertex.VertexIndex : seam.EndVertex.VertexIndex];
                                    arcIndices.Add(atStart ? seam.StartVertex.VertexIndex : seam.EndVertex.VertexIndex);
                                    for (int i = 1; i < arcPolyline.Count - 1; i++)
                                    {
                                        // New vertices for the circle are numbered from
                                        // model.Vertices.Count + 1 upward.
                                        TopologyVertex vertex = new TopologyVertex(model.Vertices.Count + 1, arcPolyline[i]);
                                        model.Vertices[vertex.Index] = vertex;
                                        loopEdges.Add(new TopologyEdge(face, previous, vertex));
                                        arcIndices.Add(vertex.Index);
                                        previous = vertex;
                                    }
                                    loopEdges.Add(new TopologyEdge(face, previous, model.Vertices[seam.EndVertex.VertexIndex]));
                                    // The whole circle is cached under the first edge. The other
                                    // edges get empty lists, so later lookups of them return
                                    // nothing and the circle is not added twice.
                                    edges[firstEdge.EdgeIndex] = loopEdges;
                                    foreach (BrepEdge brepEdge in brepEdges.Skip(1))
                                    {
                                        if (brepEdge != null)
                                            edges[brepEdge.EdgeIndex] = new List<TopologyEdge>();
                                    }
                                    // If the first trim is reversed, the circle is walked the
                                    // other way.
                                    if (trims[0].IsReversed())
                                    {
                                        arcPolyline.Reverse();
                                        arcIndices.Reverse();
                                    }
                                    return new TopologyLoop(face, arcIndices, loopEdges, arcPolyline);
                                }
                            }
                        }
                    }
                }
            }
            // General case: each trim's edge is split by getEdges with one segment. Edges that are
            // missing, shorter than tolerance or degenerate are skipped.
            foreach (BrepTrim trim in trims)
            {
                BrepEdge edge = trim.Edge;
                if (edge == null || edge.EdgeCurve.GetLength() < options.Tolerance)
                    continue;
                List<TopologyEdge> trimEdges = getEdges(edge, model, face, options, 1, ocTree, vertices, edges, ref nextIndex);
                if (trimEdges == null)
                    continue;
                // A reversed trim adds its sub-edges backwards, taking each one's end vertex, so
                // the polyline follows the loop direction.
                if (trim.IsReversed())
                {
                    foreach (TopologyEdge topologyEdge in Enumerable.Reverse(trimEdges))
                    {
                        polyline.Add(topologyEdge.End.Point);
                        indices.Add(topologyEdge.End.Index);
                        loopEdges.Add(topologyEdge);
                    }
                    continue;
                }
                foreach (TopologyEdge topologyEdge in trimEdges)
                {
                    polyline.Add(topologyEdge.Start.Point);
                    indices.Add(topologyEdge.Start.Index);
                    loopEdges.Add(topologyEdge);
                }
            }
            // Fewer than three edges cannot enclose an area, so no loop is returned.
            if (loopEdges.Count < 3)
                return null;
            polyline.Add(polyline[0]);
            // For a reversed face, the points, indices and edges are all reversed together, so
            // they stay aligned.
            if (reversed)
            {
                polyline.Reverse();
                indices.Reverse();
                loopEdges.Reverse();
            }
            return new TopologyLoop(face, indices, loopEdges, polyline);
        }
        /// <summary>
        /// Appends each face point that is not yet within the octree tolerance of a collected
        /// point. The octree item is the point's index in points.
        /// </summary>
        internal void addPoints(List<Point3d> points, NodeOctree ocTree)
        {
            double tol = mDatabase.Tolerance;
            foreach (IfcFace face in CfsFaces)
            {
                foreach (Point3d pt in face.Points(tol))
                {
                    if (ocTree.findPoint(pt) == null)
                    {
                        // The item is points.Count taken before the Add, so it equals the index
                        // the point receives.
                        ocTree.addPoint(points.Count, pt);
                        points.Add(pt);
                    }
                }
            }
        }
        /// <summary>
        /// Records the original topology and faces on the first call only. It then runs
        /// optimizeFaces and swaps in a new face SET when that returns faces. It returns null in
        /// every case.
        /// </summary>
        internal override List<IfcRepresentationItem> OptimizeWorker(GeometryOptimizeOptions options)
        {
            Mesh mesh = TessellateBRep(new MeshingParameters() { Tolerance = options.DeviationTolerance });
            if (mOriginalBrep == null)
            {
                mOriginalBrep = new TopologyModel(this);
                mOriginalFaces = CfsFaces;
            }
            NodeOctree ocTree = new NodeOctree(mDatabase.Tolerance);
            List<IfcFace> faces = optimizeFaces(options, ocTree);
            if (faces == null)
                return null;
            mCfsFaces = new SET<IfcFace>(faces);
            return null;
        }
        /// <summary>
        /// Merges coplanar polygon faces once per instance. The first call sets mOptimized, and
        /// every later call returns null at once. On success, the current face set is cleared and
        /// refilled with the merged faces, and they are also returned. Any failure returns null and
        /// leaves the set as it was.
        /// </summary>
        internal List<IfcFace> optimizeFaces(GeometryOptimizeOptions options, NodeOctree ocTree)
        {
            if (mOptimized)
                return null;
            mOptimized = true;
            List<IfcFace> faces = new List<IfcFace>();
            foreach (IfcFace face in CfsFaces)
            {
                if (face == null)
                    continue;
                // Each face is optimized in place first. A face is kept unless its first ordered
                // bound is a poly loop with fewer than three points.
                face.Optimize(options, ocTree);
                IfcPolyLoop polyLoop = face.OrderedBounds()[0].Bound as IfcPolyLoop;
                if (polyLoop == null || polyLoop.Polygon.Count >= 3)
                    faces.Add(face);
            }
            double tol = mDatabase.Tolerance;
            new TopologyModel(this);
            Dictionary<string, Math2.EdgeInfo> edgeInfos = new Dictionary<string, Math2.EdgeInfo>();
            List<Point3d> points = new List<Point3d>();
            List<Math2.EdgeKey> edgeKeys = new List<Math2.EdgeKey>();
            List<List<int>> faceIndices = new List<List<int>>();
            List<HashSet<int>> faceEdges = new List<HashSet<int>>();
            List<Plane> planes = new List<Plane>();
            int nextIndex = 1;
            BoundingBox bb = GetBoundingBox(false, tol);
            NodeOctree pointTree = new NodeOctree(tol, bb);
            // Index 0 holds a placeholder origin. The octree items start at nextIndex 1, so each
            // item equals its point's index in points.
            points.Add(new Point3d(0, 0, 0));
            List<IfcFace> facesWithHoles = new List<IfcFace>();
            HashSet<int> holeFaceIndices = new HashSet<int>();
            for (int i = 0; i < faces.Count; i++)
            {
                IfcFace face = faces[i];
                // Only the first bound of each face goes into the edge graph. Holes are handled
                // through holeFaceIndices and rebuilt separately.
                Polyline polyline = face.Bounds.First().Bound.Polyline(tol);
                if (polyline == null)
                    continue;
                Plane plane = CurvePolylineTools.PolylinePlane(polyline, tol);
                // A face without a fitted plane aborts the merge entirely.
                if (!plane.IsValid)
                    return null;
                planes.Add(plane);
                HashSet<int> edgeIndices = new HashSet<int>();
                List<int> indices = new List<int>(polyline.Count);
                TreeNode<int, PointLocation> node = pointTree.findPoint(polyline[0]);
                if (node == null)
                {
                    node = pointTree.addPoint(nextIndex++, polyline[0]);
                    points.Add(polyline[0]);
                }
                indices.Add(node.Item);
                for (int j = 1; j < polyline.Count; j++)
                {
                    TreeNode<int, PointLocation> next = pointTree.findPoint(polyline[j]);
                    if (next == null)
                    {
                        next = pointTree.addPoint(nextIndex++, polyline[j]);
                        points.Add(polyline[j]);
                    }
                    indices.Add(next.Item);
                    // Each consecutive pair of points on the face outline becomes an edge keyed by
                    // its two point indices.
                    Math2.EdgeKey key = new Math2.EdgeKey(node.Item, next.Item);
                    Math2.EdgeInfo info;
                    if (edgeInfos.TryGetValue(key.Key, out info))
                    {
                        // An edge already shared by two faces and met again belongs to a
                        // non-manifold set, so the merge is abandoned.
                        if (info.Faces.Count > 1)
                            return null;
                        info.Faces.Add(i);
                        edgeIndices.Add(info.Index);
                    }
                    else
                    {
                        // A new edge records its length, its index in edgeKeys and the first face
                        // that uses it.
                        edgeInfos.Add(key.Key, new Math2.EdgeInfo(node.Node.Location.DistanceTo(next.Node.Location), edgeKeys.Count, i));
                        edgeIndices.Add(edgeKeys.Count);
                        edgeKeys.Add(key);
                    }
                    node = next;
                }
                // Faces with more than one bound are remembered by their position in faceEdges and
                // rebuilt unchanged at the end.
                if (face.Bounds.Count > 1)
                {
                    facesWithHoles.Add(face);
                    holeFaceIndices.Add(faceEdges.Count);
                }
                faceEdges.Add(edgeIndices);
                faceIndices.Add(indices);
            }
            List<List<Polyline>> merged = null;
            if (faceIndices.Count == 0)
                return null;
            try
            {
                // Any exception from the merge leaves merged null, so the method returns null.
                merged = Math2.mergeCoplanarFaces(edgeInfos, points, edgeKeys, faceIndices, faceEdges, planes, holeFaceIndices, bb, options.DeviationTolerance, options.Tolerance);
            }
            catch (Exception) { }
            // The merge is applied only if it reduces the face count. For example, a box split
            // into 12 triangles that merges into 6 faces gives 6 + 0 < 12 and is accepted.
            if (merged != null && merged.Count + facesWithHoles.Count < faces.Count)
            {
                List<IfcFace> result = new List<IfcFace>();
                NodeOctree loopTree = new NodeOctree(tol);
                foreach (IfcFace face in facesWithHoles)
                {
                    List<IfcFaceBound> bounds = face.OrderedBounds();
                    List<IfcFaceBound> newBounds = new List<IfcFaceBound>();
                    // One octree is shared by all polyline conversions. An outer loop that doesn't
                    // come out as exactly one poly loop aborts the rebuild.
                    List<IfcPolyLoop> loops = IfcPolyLoop.convertPolyline(mDatabase, bounds[0].Bound.Polyline(tol), loopTree, tol, null);
                    if (loops.Count != 1)
                        return null;
                    newBounds.Add(new IfcFaceOuterBound(loops[0], true));
                    foreach (IfcFaceBound bound in bounds.Skip(1))
                    {
                        loops = IfcPolyLoop.convertPolyline(mDatabase, bound.Bound.Polyline(tol), loopTree, tol, null);
                        foreach (IfcPolyLoop pl in loops)
                            newBounds.Add(new IfcFaceBound(pl, true));
                    }
                    result.Add(new IfcFace(newBounds));
                }
                foreach (List<Polyline> polylines in merged)
                {
                    List<IfcPolyLoop> loops = IfcPolyLoop.convertPolyline(mDatabase, polylines[0], loopTree, tol, null);
                    // An outline that converts to several loops is accepted only if it has no
                    // holes, and each loop becomes its own face.
                    if (loops.Count > 1)
                    {
                        if (polylines.Count > 1)
                            return null;
                        result.AddRange(loops.ConvertAll(x => new IfcFace(new IfcFaceOuterBound(x, true))));
                    }
                    else if (loops.Count == 1)
                    {
                        IfcFaceOuterBound outer = new IfcFaceOuterBound(loops[0], true);
                        if (polylines.Count == 1)
                            result.Add(new IfcFace(outer));
                        else
                        {
                            List<IfcFaceBound> bounds = new List<IfcFaceBound>() { outer };
                            foreach (Polyline hole in polylines.Skip(1))
                            {
                                foreach (IfcPolyLoop pl in IfcPolyLoop.convertPolyline(mDatabase, hole, loopTree, tol, null))
                                    bounds.Add(new IfcFaceBound(pl, true));
                            }
                            result.Add(new IfcFace(bounds));
                        }
                    }
                }
                // The current set is refilled with the merged faces and the faces rebuilt with
                // holes.
                CfsFaces.Clear();
                CfsFaces.AddRange(result);
                return result;
            }
            return null;
        }
        /// <summary>
        /// Adds each face's planar triangulation to the caller's mesh, passing the caller's octree
        /// to every face.
        /// </summary>
        public void setMesh(ref Mesh mesh, double tol, NodeOctree ocTree)
        {
            foreach (IfcFace face in CfsFaces)
                face.AddPlanarToMesh(mesh, tol, ocTree);
        }

        /// <summary>
        /// Returns one list per face, each holding one curve per bound in Bounds order.
        /// </summary>
        internal List<List<Curve>> getEdgeCurves(double tol)
        {
            List<List<Curve>> result = new List<List<Curve>>(mCfsFaces.Count);
            foreach (IfcFace face in CfsFaces)
            {
                result.Add(face.Bounds.ToList().ConvertAll(x => x.Bound.getCurve(tol)));
            }
            return result ;
        }
        /// <summary>
        /// Meshes every face into one mesh, sharing a fresh octree built at the options tolerance.
        /// It returns null when no face produced triangles.
        /// </summary>
        protected override Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Mesh m = new Mesh();
            double tol = options.Tolerance ;
            NodeOctree ocTree = new NodeOctree(tol);
            foreach (IfcFace face in CfsFaces)
                face.AddPlanarToMesh(m, tol, ocTree);
            if (m.Faces.Count == 0)
                return null;
            // Planar ngons are added on a copy. The copy is returned only when at least one ngon
            // was added and the mesh is valid; otherwise the plain triangle mesh is returned.
            Mesh m2 = m.DuplicateMesh() ;
            if (m2.Ngons.AddPlanarNgons(tol) > 0 && m2.IsValid)
                return m2 ;
            return m ;
        }
        /// <summary>
        /// Converts a Rhino mesh into IfcFace objects with poly loops. When gto asks for it,
        /// coplanar mesh faces are merged into polygon faces. If the merge returns null or throws,
        /// every mesh face is converted on its own instead.
        /// </summary>
        internal static List<IfcFace> meshToFaces(DatabaseIfc model, Mesh mesh, GeometryToIfcOptions gto)
        {
            List<IfcFace> faces = new List<IfcFace>();
            bool merge = gto.MergeMeshCoPlanarFaces;
            if (merge)
            {
                try
                {
                    // The merge uses the model tolerance and the smaller of the model tolerance
                    // and 1e-7.
                    List<List<Polyline>> loops = Math2.mergeMeshCoplanarFaces(mesh, true, model.Tolerance, System.Math.Min(model.Tolerance, 1e-7));
                    if(loops != null)
                    {
                        NodeOctree ocTree = new NodeOctree(model.Tolerance);

                        foreach(List<Polyline> ll in loops)
                        {
                            // In each merged region, the first polyline is the outer boundary and
                            // any further polylines are holes.
                            Polyline boundary = ll[0] ;
                            List<IfcPolyLoop> pls = IfcPolyLoop.convertPolyline(model, boundary, ocTree, gto.DeviationTolerance, null);
                            // An outline that splits into several loops becomes one face per loop,
                            // and its holes are dropped.
                            if (pls.Count > 1)
                            {
                                faces.AddRange(pls.Select(y => new IfcFace(new IfcFaceOuterBound(y, true))));
                                continue;
                            }
                            // An outline that converts to no loop is skipped.
                            if (pls.Count != 1)
                                continue ;
                            IfcFaceOuterBound ob = new IfcFaceOuterBound(pls[0], true) ;
                            if(ll.Count == 1)
                            {
                                faces.Add(new IfcFace(ob)); 
                                continue ;
                            }
                            List<IfcFaceBound> bounds = new List<IfcFaceBound>() { ob } ;
                            foreach (Polyline hole in ll.Skip(1))
                            {
                                foreach (IfcPolyLoop pl in IfcPolyLoop.convertPolyline(model, hole, ocTree, gto.DeviationTolerance, null))
                                    bounds.Add(new IfcFaceBound(pl, true));
                            }
                            faces.Add(new IfcFace(bounds)) ;
                        }
                        return faces;
                    }
                }
                catch(Exception ) { }
            }
            // The mesh is duplicated so the caller's mesh keeps its unused vertices. After
            // culling, each remaining vertex gets one IfcCartesianPoint, and mesh face indices
            // index the vertices list directly.
            mesh = mesh.DuplicateMesh();
            mesh.Vertices.CullUnused();

            List<IfcCartesianPoint> vertices = new List<IfcCartesianPoint>(mesh.Vertices.Count);
            Point3d[] pts = mesh.Vertices.ToPoint3dArray();
            double tol = model.Tolerance ;
            foreach (Point3d pt in pts)
                vertices.Add(new IfcCartesianPoint(model, pt));
            for(int i = 0; i < mesh.Faces.Count; i++)
            {
                MeshFace mf = mesh.Faces.GetFace(i);
                IfcPolyLoop pl = null;
                // A quad stays a four-point loop unless TriangulateNonPlanarQuads is set. In that
                // case it still stays whole when D lies within tol of the plane through A, B and
                // C.
                if (mf.IsQuad)
                {
                    if (!gto.TriangulateNonPlanarQuads)
                        pl = new IfcPolyLoop(vertices[mf.A], vertices[mf.B], vertices[mf.C], vertices[mf.D]);
                    else
                    {
                        Point3d ptA = pts[mf.A] ;
                        Point3d ptB = pts[mf.B] ;
                        Point3d ptC = pts[mf.C] ;
                        Point3d ptD = pts[mf.D] ;
                        Plane p = new Plane(ptA, ptB, ptC) ;
                        // A non-planar quad is split in two, with one triangle added here and the
                        // other added as pl below. When A–C is shorter than B–D, as with lengths
                        // of 1.0 and 1.4, the triangles are A,B,D and B,C,D, which share B–D.
                        // Otherwise they are A,B,C and C,D,A, which share A–C.
                        if(ptD.DistanceTo(p.ClosestPoint(ptD)) < tol)
                            pl = new IfcPolyLoop(vertices[mf.A], vertices[mf.B], vertices[mf.C], vertices[mf.D]);
                        else if(ptA.DistanceTo(ptC) < ptB.DistanceTo(ptD))
                        {
                            IfcFaceOuterBound ob1 = new IfcFaceOuterBound(new IfcPolyLoop(vertices[mf.A], vertices[mf.B], vertices[mf.D]), true) ;
                            faces.Add(new IfcFace(ob1)) ;
                            pl = new IfcPolyLoop(vertices[mf.B], vertices[mf.C], vertices[mf.D]);
                        }
                        else
                        {
                            IfcFaceOuterBound ob1 = new IfcFaceOuterBound(new IfcPolyLoop(vertices[mf.A], vertices[mf.B], vertices[mf.C]), true);
                            faces.Add(new IfcFace(ob1));
                            pl = new IfcPolyLoop(vertices[mf.C], vertices[mf.D], vertices[mf.A]);
                        }
                    }
                }
                else
                    pl = new IfcPolyLoop(vertices[mf.A], vertices[mf.B], vertices[mf.C]);
                IfcFaceOuterBound ob = new IfcFaceOuterBound(pl as IfcLoop, true);
                faces.Add(new IfcFace(ob));
            }

            return faces;
        }
        /// <summary>
        /// Wraps the tolerances and face limit in generation options and builds the Brep without a
        /// cache.
        /// </summary>
        internal Brep getBrep(int maxFacesFacetedAsBrep, bool simplify, double tol, double angleTol) { return getBrep(new GeometryGenerateOptions(tol, tol, angleTol) { MaxFacesFacetedAsBrep = maxFacesFacetedAsBrep}, simplify,null) ;}
        /// <summary>
        /// Builds a Brep by joining the per-face Breps. A cached Brep is returned as is, while a
        /// newly built one is cached and a duplicate is returned.
        /// </summary>
        internal Brep getBrep(GeometryGenerateOptions options, bool simplify, IfcProduct.GeometryCache cache)
        {
            if(cache != null)
            {
                List<GeometryBase> cachedData = cache.GetGeometry(this);
                if (cachedData != null)
                {
                    // Only a Brep in the first cached slot counts. Anything else falls through to
                    // a fresh build.
                    Brep cachedBrep = cachedData.First() as Brep;
                    if (cachedBrep != null)
                        return cachedBrep;
                }
            }
            Brep resultBrep = null;
            // A positive MaxFacesFacetedAsBrep limits the number of faces. A larger set prints a
            // message and returns null without trying.
            if (options.MaxFacesFacetedAsBrep > 0 && mCfsFaces.Count > options.MaxFacesFacetedAsBrep)
            {
                valleBex.printMessage("Surface has too many faces to convert to Brep: " + mCfsFaces.Count.ToString() + " > " + options.MaxFacesFacetedAsBrep.ToString() + ": " + StepId.ToString());
                return null;
            }
            // Above 1000 faces, a slowness message is printed unless the limit is int.MaxValue.
            if (options.MaxFacesFacetedAsBrep < int.MaxValue && mCfsFaces.Count > 1000)
            {
                valleBex.printMessage("Converting surface with " + mCfsFaces.Count.ToString() + " faces to Brep: " + StepId.ToString() + " - might be very slow");
            }
            resultBrep = getBrepInner(options, simplify, cache);
            // Only a valid first result is cached and returned at this stage.
            if (resultBrep != null && resultBrep.IsValid)
            {
                if(cache != null)
                    cache.SetGeometry(this, new List<GeometryBase>() { resultBrep }) ;
                return resultBrep.DuplicateBrep();
            }
            // The face list is copied so it can be restored after the second attempt.
            List<IfcFace> faces = CfsFaces.ToList();
            NodeOctree ocTree = new NodeOctree(mDatabase.Tolerance) ;

            // The second attempt's result is accepted whenever it is not null, whether valid or
            // not. Afterwards mOptimized is cleared and the faces are restored from the copy.
            resultBrep = getBrepInner(options, simplify, cache);
            mOptimized = false ;
            CfsFaces.Clear();
            CfsFaces.AddRange(faces) ;
            if (resultBrep == null)
                return null;
            if (cache != null)
                cache.SetGeometry(this, new List<GeometryBase>() { resultBrep });
            return resultBrep.DuplicateBrep();
        }
        /// <summary>
        /// Builds one Brep per face, joins them within the deviation tolerance, and turns any
        /// inward-facing solids outward.
        /// </summary>
        private Brep getBrepInner(GeometryGenerateOptions options, bool simplify, IfcProduct.GeometryCache cache)
        {
            List<Brep> breps = new List<Brep>(mCfsFaces.Count);
            foreach(IfcFace face in CfsFaces.ToList())
            {
                Brep b = face.getBrepWorker(options, cache);
                if (b != null)
                    breps.Add(b);
            }
            if (breps.Count == 0)
                return null ;
            Brep [] joinedBreps = Brep.JoinBreps(breps, options.DeviationTolerance);
            if(joinedBreps != null && joinedBreps.Length > 0)
            {
                for(int i = 0; i < joinedBreps.Length; i++)
                {
                    Brep b = joinedBreps[i];
                    if (b.IsSolid && b.SolidOrientation.Equals(BrepSolidOrientation.Inward))
                        b.Flip();
                }
                // Several joined pieces are merged only when there are fewer than max(10,
                // faceCount / 20) of them. For example, 400 faces allow up to 19 pieces.
                if (joinedBreps.Length == 1)
                    return joinedBreps[0] as Brep;
                else if(joinedBreps.Length < Math.Max(10, mCfsFaces.Count / 20))
                {
                    // A merge at deviation tolerance must be valid. The fallback merge at the
                    // plain tolerance is returned whenever it is not null.
                    Brep merged = Brep.MergeBreps(joinedBreps, options.DeviationTolerance);
                    if (merged != null && merged.IsValid)
                        return merged ;
                    merged = Brep.MergeBreps(joinedBreps, options.Tolerance);
                    if (merged != null)
                        return merged ;
                }
            }
            return null;
        }
        /// <summary>
        /// Converts a Brep into faceted IfcFace objects with poly loops, one cartesian point per
        /// Brep vertex. It adds the step ids of the points and of every created loop, bound and
        /// face to highestStepId.
        /// </summary>
        internal static List<IfcFace> convertToFaces(DatabaseIfc model, Brep brep, List<int> highestStepId)
        {
            List<IfcFace> faces = new List<IfcFace>();
            double tol = model.Tolerance;
            Brep b = brep;

            Point3d[] vertices = b.DuplicateVertices();
            List<IfcCartesianPoint> vpts = new List<IfcCartesianPoint>(vertices.Length);
            NodeOctree ocTree = new NodeOctree(model.Tolerance);
            for (int j = 0; j < vertices.Length; j++)
            {
                // Octree items are positions in vpts, so a found node's item indexes the matching
                // cartesian point.
                vpts.Add(new IfcCartesianPoint(model, vertices[j], highestStepId));
                ocTree.addPoint(j, vertices[j]);
            }

            int nf = b.Faces.Count;
            for (int fi = 0; fi < nf; fi++)
            {
                BrepFace f = b.Faces[fi];
                int nl = f.Loops.Count;
                List<IfcFaceBound> outerMostBoundaries = new List<IfcFaceBound>(nl);
                for (int li = 0; li < nl; li++)
                {
                    BrepLoop loop = f.Loops[li];
                    int nti = loop.Trims.Count;
                    // Loops with fewer than three trims are skipped.
                    if (nti < 3)
                        continue;
                    List<IfcCartesianPoint> verts = new List<IfcCartesianPoint>();
                    for (int j = 0; j < nti; j++)
                    {
                        BrepEdge edge = loop.Trims[j].Edge;
                        if (edge == null)
                            continue;
                        // Each edge's start point is matched to a vertex through the octree. Trims
                        // without an edge add no point.
                        verts.Add(vpts[ocTree.findPoint(edge.PointAtStart).Item]);
                    }
                    IfcPolyLoop pl = new IfcPolyLoop(verts);
                    highestStepId.Add(pl.StepId);
                    if (pl != null)
                    {
                        if (loop.LoopType == BrepLoopType.Outer)
                        {
                            IfcFaceOuterBound ob = new IfcFaceOuterBound(pl, true);
                            highestStepId.Add(ob.StepId);
                            outerMostBoundaries.Add(ob);
                        }
                        else
                        {
                            IfcFaceBound fb = new IfcFaceBound(pl, true);
                            highestStepId.Add(fb.StepId);
                            outerMostBoundaries.Add(fb);
                        }
                    }
                }
                // A face is created only when at least one of its loops produced a bound.
                if (outerMostBoundaries.Count > 0)
                {
                    IfcFace fc = new IfcFace(outerMostBoundaries);
                    highestStepId.Add(fc.StepId);
                    faces.Add(fc);
                }
            }
            return faces;
        }

        /// <summary>
        /// Only the first face is checked before the base check runs.
        /// </summary>
        internal override bool isWatertight(double tol)
        {
            IfcFace f = mCfsFaces.FirstOrDefault();
            if (f != null && !f.isWatertight(tol))
                return false;
            return base.isWatertight(tol);
        }
        /// <summary>
        /// Unions the face boxes. With accurate set, or with at most 20 faces, every face is
        /// included.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            BoundingBox b = BoundingBox.Empty ;
            if (accurate || mCfsFaces.Count <= 20)
            {
                foreach (IfcFace face in CfsFaces)
                    b.Union(face.GetBoundingBox(accurate, tol));
                return b;
            }
            int count = mCfsFaces.Count;
            const int THRESHOLD = 20 ;

            List<IfcFace> faces = CfsFaces.ToList() ;
            // Larger sets are sampled at a stride of max(1, count / 20) using fast boxes, so the
            // result can miss faces between samples. For example, 105 faces give a stride of 5,
            // and faces 0, 5, …, 100 are used.
            int SKIP = Math.Max(1, (int)(mCfsFaces.Count / (double)THRESHOLD)) ;
            for (int i = 0; i < count; i += SKIP)
            {
                IfcFace f = faces[i];
                if (f == null)
                    continue;
                b.Union(f.GetBoundingBox(false, tol));
            }
            
            return b ;
        }
    }
}
