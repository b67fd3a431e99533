/*
 * Builds an IFC face from one or more bounding loops and turns it into Rhino geometry, either as
 * mesh faces or as a planar Brep. Bounds are held in an observable set whose change handler keeps
 * each bound's back-reference to this face. Several routines read or write the face in STEP, JSON
 * and XML form, and one shares identical faces when duplicating into another database.
 * OrderedBounds is the shared step before meshing and Brep building: it puts the outer loop first,
 * and the rest of the geometry code reads bounds[0] as the outline and the other bounds as holes.
 * Mesh vertices are shared between faces, either by point step id through an indices dictionary or
 * by position through a NodeOctree.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using ZenviNia.STEP;
using Triangulation = ZenviNia.Ifc.IfcTessellatedFaceSet.Triangulation;

namespace ZenviNia.Ifc
{
    [Serializable]
    public partial class IfcFace : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// Loops that bound the face. Adding or removing a bound updates that bound's mBoundOf
        /// through mBounds_CollectionChanged.
        /// </summary>
        private SET<IfcFaceBound> mBounds = new SET<IfcFaceBound>();
        /// <summary>
        /// If this set holds any entry, Duplicate returns null and the face is not shared through
        /// the common-geometry cache.
        /// </summary>
        private SET<IfcTextureMap> mHasTextureMaps = new SET<IfcTextureMap>();

        public SET<IfcFaceBound> Bounds { get { return mBounds; } }
        public SET<IfcTextureMap> HasTextureMaps { get { return mHasTextureMaps; } }

        internal IfcFace() { }
        internal IfcFace(DatabaseIfc db, IfcFace face, DuplicateOptions options) : base(db, face, options)
        {
            // Each bound of the source face is duplicated through the target database's factory,
            // so the copy refers only to bounds in db.
            Bounds.AddRange(face.Bounds.ConvertAll(x => db.Factory.Duplicate<IfcFaceBound>(x, options)));
        }
        public IfcFace(IfcFaceOuterBound outer) : base(outer.mDatabase) { mBounds.Add(outer); }
        public IfcFace(IfcFaceOuterBound outer, IfcFaceBound inner) : this(outer) { mBounds.Add(inner); }
        /// <summary>
        /// The list must hold at least one bound, because its first bound supplies the database.
        /// </summary>
        public IfcFace(List<IfcFaceBound> bounds) : base(bounds[0].mDatabase) { mBounds.AddRange(bounds); }

        /// <summary>
        /// The caller's stepIds list receives the ids of the new poly loop, its outer bound and
        /// then this face, in that order.
        /// </summary>
        internal IfcFace(IEnumerable<IfcCartesianPoint> points, List<int> stepIds) : base(points.First().mDatabase)
        {
            IfcPolyLoop polyLoop = new IfcPolyLoop(points);
            stepIds.Add(polyLoop.StepId);
            IfcFaceOuterBound outer = new IfcFaceOuterBound(polyLoop, true);
            mBounds.Add(outer);
            stepIds.Add(outer.StepId);
            stepIds.Add(StepId);
        }
        /// <summary>
        /// Uses a poly loop when every vertex carries a Cartesian point, and an edge loop built
        /// from the vertices otherwise; stepIds receives the new ids, with this face's id added
        /// last.
        /// </summary>
        internal IfcFace(List<IfcVertexPoint> vertices, List<int> stepIds) : base(vertices[0].mDatabase)
        {
            List<IfcCartesianPoint> points = new List<IfcCartesianPoint>(vertices.Count);
            // The loop stops at the first vertex whose geometry is not a Cartesian point, so a
            // shorter points list marks the fallback. Example: with 4 vertices where the third is
            // not a Cartesian point, points ends with 2 entries, 2 ≠ 4, and the edge-loop branch
            // runs.
            foreach (IfcVertexPoint vertex in vertices)
            {
                IfcCartesianPoint point = vertex.VertexGeometry as IfcCartesianPoint;
                if (point == null)
                    break;
                points.Add(point);
            }
            if (points.Count == vertices.Count)
            {
                IfcPolyLoop polyLoop = new IfcPolyLoop(points);
                stepIds.Add(polyLoop.StepId);
                IfcFaceOuterBound outer = new IfcFaceOuterBound(polyLoop, true);
                Bounds.Add(outer);
                stepIds.Add(outer.StepId);
            }
            else
            {
                // The edge loop adds its own ids to stepIds before the outer bound's id is added.
                IfcFaceOuterBound outer = new IfcFaceOuterBound(new IfcEdgeLoop(vertices, stepIds), true);
                Bounds.Add(outer);
                stepIds.Add(outer.StepId);
            }
            stepIds.Add(StepId);
        }

        /// <summary>
        /// Hooks the handler that keeps each bound's back-reference to its owning face.
        /// </summary>
        protected override void initialize()
        {
            base.initialize();
            mBounds.CollectionChanged += mBounds_CollectionChanged;
        }
        private void mBounds_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When the database is already disposed, back-references are left untouched.
            if (mDatabase != null && mDatabase.IsDisposed())
                return;
            if (e.NewItems != null)
            {
                foreach (IfcFaceBound bound in e.NewItems)
                    bound.mBoundOf = this;
            }
            if (e.OldItems != null)
            {
                foreach (IfcFaceBound bound in e.OldItems)
                {
                    // A removed bound is cleared only if it still points at this face, so a bound
                    // that already belongs to another face keeps that link.
                    if (bound.mBoundOf == this)
                        bound.mBoundOf = null;
                }
            }
        }

        /// <summary>
        /// Adds whatever each bound yields for T to what the base class extracts.
        /// </summary>
        protected override List<T> Extract<T>(Type type)
        {
            List<T> result = base.Extract<T>(type);
            foreach (IfcFaceBound bound in Bounds)
                result.AddRange(bound.Extract<T>());
            return result;
        }

        internal override void parseJObject(JObject obj)
        {
            base.parseJObject(obj);
            // Bounds are read from a JSON array under a resource key, and each element becomes an
            // IfcFaceBound through the database.
            Bounds.AddRange(mDatabase.extractJArray<IfcFaceBound>(obj[StringResources.Get(158423)] as JArray));
        }
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            createArray(obj, StringResources.Get(158382), Bounds, this, options);
        }

        /// <summary>
        /// Writes the bounds as a list of step-id references. A face with no bounds gets a separate
        /// fixed string.
        /// </summary>
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            if (mBounds.Count != 0)
                return StringResources.Get(158373) + string.Join(StringResources.Get(158397), Bounds.Select(x => StringResources.Get(161480) + x.StepId.ToString())) + StringResources.Get(158399);
            return StringResources.Get(158346);
        }
        internal override void parse(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            // Each link parsed from the STEP text is looked up in dictionary. An id that is not
            // present makes the indexer throw, and an entry that is not an IfcFaceBound is added
            // as null.
            Bounds.AddRange(ParserSTEP.StripListLink(str, ref pos, str.Length).Select(x => dictionary[x] as IfcFaceBound));
        }

        internal override void ParseXml(XmlElement xml)
        {
            base.ParseXml(xml);
            foreach (XmlNode child in xml.ChildNodes)
            {
                // Only child elements whose name matches the resource string hold bounds, and any
                // element that does not parse to a bound is skipped.
                if (string.Compare(child.Name, StringResources.Get(158349)) == 0)
                {
                    foreach (XmlNode node in child.ChildNodes)
                    {
                        IfcFaceBound bound = mDatabase.ParseXml<IfcFaceBound>(node as XmlElement);
                        if (bound != null)
                            Bounds.Add(bound);
                    }
                }
            }
        }
        internal override void SetXML(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
        {
            base.SetXML(xml, host, processed);
            // Bounds are written under one wrapper element in the database's XML namespace, and
            // processed is passed down so each bound can use it.
            XmlElement element = xml.OwnerDocument.CreateElement(StringResources.Get(158315), mDatabase.mXmlNamespace);
            xml.AppendChild(element);
            foreach (IfcFaceBound bound in Bounds)
                element.AppendChild(bound.GetXML(xml.OwnerDocument, "", this, processed));
        }

        /// <summary>
        /// Faces match when they have the same number of bounds and every bound here matches a
        /// different bound there within tol; the base comparison must also pass.
        /// </summary>
        internal override bool isDuplicate(BaseClassIfc e, double tol)
        {
            IfcFace face = e as IfcFace;
            if (face == null || mBounds.Count != face.mBounds.Count)
                return false;
            List<IfcFaceBound> bounds = face.Bounds.ToList();
            foreach (IfcFaceBound bound in Bounds)
            {
                bool found = false;
                for (int i = 0; i < bounds.Count; i++)
                {
                    // A matched bound is removed so it cannot match twice. Example: with A = {a1,
                    // a2} and B = {b1, b2}, if a1 matches b2, then a2 can only be compared with
                    // b1.
                    if (bound.isDuplicate(bounds[i], tol))
                    {
                        found = true;
                        bounds.RemoveAt(i);
                        break;
                    }
                }
                if (!found)
                    return false;
            }
            return base.isDuplicate(e, tol);
        }

        /// <summary>
        /// True only for a single poly loop of exactly three points. Any face with inner bounds or
        /// a non-polygon loop returns false.
        /// </summary>
        internal bool IsTriangle()
        {
            SET<IfcFaceBound> bounds = Bounds;
            if (bounds.Count > 1)
                return false;
            IfcPolyLoop polyLoop = bounds.First().Bound as IfcPolyLoop;
            if (polyLoop == null)
                return false;
            return polyLoop.Polygon.Count == 3;
        }
        /// <summary>
        /// Accepts a single poly loop of fewer than five points.
        /// </summary>
        internal bool IsTriangleOrQuad()
        {
            SET<IfcFaceBound> bounds = Bounds;
            if (bounds.Count > 1)
                return false;
            IfcPolyLoop polyLoop = bounds.First().Bound as IfcPolyLoop;
            if (polyLoop == null)
                return false;
            return polyLoop.Polygon.Count < 5;
        }
        /// <summary>
        /// True when no bound's outline crosses or touches itself away from its neighbouring
        /// segments, so each winds round once.
        /// </summary>
        internal bool unwound()
        {
            // Uses the database tolerance when there is a database, otherwise 1e-5.
            double tol = Database == null ? 1e-5 : Database.Tolerance;
            foreach (IfcFaceBound bound in Bounds)
            {
                Polyline polyline = bound.Bound.Polyline(tol);
                // A bound fails when its loop gives no polyline, a polyline of fewer than two
                // points, or a polyline that self-intersects within tol.
                if (polyline == null || polyline.Count < 2 || CurvePolylineTools.SelfIntersects(polyline, tol))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null, so that normal duplication is used, unless common geometry is enabled,
        /// there are no texture maps and StepClassName matches the resource name ignoring case.
        /// Otherwise it shares faces whose duplicated bounds are identical.
        /// </summary>
        internal override BaseClassIfc Duplicate(DatabaseIfc db, DuplicateOptions options)
        {
            if (!options.CommonGeometry || mHasTextureMaps.Count != 0 || string.Compare(StepClassName, StringResources.Get(158277), true) != 0)
                return null;
            IfcFace face = db.Factory.DuplicateWorker(this, options) as IfcFace;
            // The cache key joins the step ids of the duplicated bounds. Example: bounds with ids
            // 12 and 15 give "12", the separator, then "15". Because bounds are shared through the
            // factory, equal keys mean the same bound objects.
            string key = string.Join(StringResources.Get(162394), face.mBounds.Select(x => x.StepId));
            IfcFace existing;
            if (options.CommonGeometryCache.Faces.TryGetValue(key, out existing))
            {
                // The fresh copy is removed from db by clearing its step slot, and the cached face
                // is returned in its place.
                db[face.StepId] = null;
                return existing;
            }
            options.CommonGeometryCache.Faces[key] = face;
            return face;
        }

        protected override bool DisposeWorker(bool children)
        {
            if (children)
            {
                // Iterates over a copy so the loop still works if disposing a bound changes
                // Bounds.
                foreach (IfcFaceBound bound in Bounds.ToList())
                {
                    if (bound != null)
                        bound.Dispose(children);
                }
            }
            return base.DisposeWorker(children);
        }

        internal override int GetCoreStepId()
        {
            // The last bound's step id stands for the face; with no bounds the base id is used.
            IfcRepresentationItem item = Bounds.LastOrDefault();
            if (item != null)
                return item.StepId;
            return base.GetCoreStepId();
        }

        /// <summary>
        /// The first of OrderedBounds, or null when the face has no bounds.
        /// </summary>
        internal IfcFaceBound OuterBound
        {
            get
            {
                List<IfcFaceBound> bounds = OrderedBounds();
                if (bounds != null && bounds.Count != 0)
                    return bounds[0];
                return null;
            }
        }

        /// <summary>
        /// Concatenates the points of every bound in set order, skipping any bound whose loop gives
        /// null.
        /// </summary>
        internal List<Point3d> Points(double tol)
        {
            List<Point3d> result = new List<Point3d>();
            foreach (IfcFaceBound bound in Bounds)
            {
                List<Point3d> points = bound.Bound.GeneratePoints(tol);
                if (points != null)
                    result.AddRange(points);
            }
            return result;
        }

        internal bool Optimize(IfcRepresentationItem.GeometryOptimizeOptions options, ZenviNia.Geometry.NodeOctree octree)
        {
            bool changed = false;
            // The non-short-circuit | makes sure every bound is optimized even after one has
            // already reported a change.
            foreach (IfcFaceBound bound in Bounds)
                changed = bound.Optimize(options, octree) | changed;
            return changed;
        }

        /// <summary>
        /// Returns a new list with the outer loop first: as is if bounds[0] is already an
        /// IfcFaceOuterBound, else with the first IfcFaceOuterBound found moved to the front, else
        /// with the bound of largest bounding-box diagonal moved to the front. The Bounds set
        /// itself is never reordered.
        /// </summary>
        internal List<IfcFaceBound> OrderedBounds()
        {
            double tol = mDatabase == null ? 1e-05 : mDatabase.Tolerance;
            List<IfcFaceBound> bounds = Bounds.ToList();
            if (bounds.Count <= 1)
                return bounds;
            if (bounds[0] is IfcFaceOuterBound)
                return bounds;
            for (int i = 1; i < bounds.Count; i++)
            {
                IfcFaceOuterBound outer = bounds[i] as IfcFaceOuterBound;
                if (outer != null)
                {
                    bounds.RemoveAt(i);
                    bounds.Insert(0, outer);
                    return bounds;
                }
            }
            // No bound is marked outer, so size decides. Example: diagonals 2, 5 and 3 give index
            // 1, and the result is ordered 5, 2, 3. On equal diagonals the earlier bound wins
            // because the test is a strict >.
            BoundingBox largest = bounds[0].GetBoundingBox(true, tol);
            int index = 0;
            IfcFaceBound largestBound = bounds[0];
            for (int i = 1; i < bounds.Count; i++)
            {
                BoundingBox box = bounds[i].GetBoundingBox(true, tol);
                if (box.Diagonal.Length > largest.Diagonal.Length)
                {
                    index = i;
                    largest = box;
                    largestBound = bounds[i];
                }
            }
            if (index != 0)
            {
                bounds.RemoveAt(index);
                bounds.Insert(0, largestBound);
            }
            return bounds;
        }

        public override BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            // Starts from an empty box, so a face with no bounds returns BoundingBox.Empty.
            BoundingBox result = BoundingBox.Empty;
            foreach (IfcFaceBound bound in Bounds)
                result.Union(bound.GetBoundingBox(accurate, tol));
            return result;
        }

        /// <summary>
        /// Maps each polygon point to a mesh vertex index and a 2D position in plane. Indices is
        /// keyed by point step id, so a point shared with faces meshed earlier reuses its vertex.
        /// Example: if step id 40 is new and the mesh has 10 vertices, it gets index 10, and later
        /// faces that reach id 40 reuse 10.
        /// </summary>
        private List<Triangulation.Vertex> loopVertices(IfcPolyLoop polyLoop, Plane plane, Dictionary<int, int> indices, Mesh mesh, bool reverse)
        {
            List<Triangulation.Vertex> result = new List<Triangulation.Vertex>();
            foreach (IfcCartesianPoint point in polyLoop.Polygon)
            {
                Point3d location = point.Location;
                Point3d local;
                plane.RemapToPlaneSpace(location, out local);
                int index;
                if (!indices.TryGetValue(point.StepId, out index))
                {
                    index = mesh.Vertices.Count;
                    mesh.Vertices.Add(location);
                    indices[point.StepId] = index;
                }
                result.Add(new Triangulation.Vertex(index, new Point2d(local.X, local.Y)) { PointId = point.StepId });
            }
            // Reversing after the vertices have been added changes only the loop direction, not
            // the mesh vertex order.
            if (reverse)
                result.Reverse();
            return result;
        }
        private Triangulation.OuterLoop createOuterLoop(IfcPolyLoop polyLoop, Plane plane, Dictionary<int, int> indices, Mesh mesh, bool reverse, double tol)
        {
            return new Triangulation.OuterLoop(loopVertices(polyLoop, plane, indices, mesh, reverse), tol);
        }
        private Triangulation.InnerLoop createInnerLoop(IfcPolyLoop polyLoop, Plane plane, Dictionary<int, int> indices, Mesh mesh, bool reverse, double tol)
        {
            return new Triangulation.InnerLoop(loopVertices(polyLoop, plane, indices, mesh, reverse), tol);
        }

        /// <summary>
        /// Two paths. With usePolyLoops, the loops are poly loops and vertices are shared by step
        /// id through indices; otherwise loops are turned into polylines and vertices are shared by
        /// position through octree. A return of false means this path cannot mesh the face; true
        /// with nothing added covers empty or degenerate input.
        /// </summary>
        internal bool AddToMesh(Mesh mesh, IfcRepresentationItem.GeometryGenerateOptions options, bool usePolyLoops, Dictionary<int, int> indices, ZenviNia.Geometry.NodeOctree octree)
        {
            List<IfcFaceBound> bounds = OrderedBounds();
            if (bounds == null || bounds.Count < 1)
                return true;
            IfcFaceBound outer = bounds[0];
            IfcLoop loop = outer.Bound;
            Plane plane = Plane.Unset;
            if (loop == null)
                return true;
            IfcPolyLoop polyLoop = loop as IfcPolyLoop;
            if (usePolyLoops)
            {
                if (polyLoop == null)
                    return false;
                LIST<IfcCartesianPoint> polygon = polyLoop.Polygon;
                // Three points give an exact plane. Larger polygons use a plane fitted to the
                // loop's polyline within DeviationTolerance.
                if (polyLoop.Polygon.Count == 3)
                    plane = new Plane(polygon[0].Location, polygon[1].Location, polygon[2].Location);
                else
                {
                    Polyline polyline = loop.Polyline(options.Tolerance);
                    if (polyline == null)
                        return true;
                    plane = CurvePolylineTools.PolylinePlane(polyline, options.DeviationTolerance, -1);
                }
                if (!plane.IsValid)
                    return false;
                // A false Orientation reverses the outline so all loops are triangulated with a
                // consistent winding.
                Triangulation.OuterLoop outerLoop = createOuterLoop(polyLoop, plane, indices, mesh, !outer.Orientation, options.Tolerance);
                List<Triangulation.InnerLoop> holeLoops = new List<Triangulation.InnerLoop>();
                if (bounds.Count == 1)
                {
                    // A lone quad is added as one quad face and a lone triangle as one triangle,
                    // without triangulating. Larger polygons fall through to triangulate with no
                    // holes.
                    if (polyLoop.Polygon.Count == 4)
                    {
                        List<Triangulation.Node> nodes = outerLoop.Nodes();
                        mesh.Faces.AddFace(nodes[0].Index, nodes[1].Index, nodes[2].Index, nodes[3].Index);
                        return true;
                    }
                    if (polyLoop.Polygon.Count == 3)
                    {
                        List<Triangulation.Node> nodes = outerLoop.Nodes();
                        mesh.Faces.AddFace(nodes[0].Index, nodes[1].Index, nodes[2].Index);
                        return true;
                    }
                }
                else
                {
                    foreach (IfcFaceBound bound in bounds.Skip(1))
                    {
                        // Every inner bound must also be a poly loop; one that is not fails the
                        // whole path.
                        polyLoop = bound.Bound as IfcPolyLoop;
                        if (polyLoop == null)
                            return false;
                        holeLoops.Add(createInnerLoop(polyLoop, plane, indices, mesh, !bound.Orientation, options.Tolerance));
                    }
                }
                return triangulate(outerLoop, holeLoops, mesh, options.Tolerance);
            }

            double tol = options.Tolerance;
            Polyline boundary = loop.Polyline(tol);
            if (boundary == null)
                return true;
            if (!outer.Orientation)
                boundary.Reverse();
            // The plane is fitted before close points are pruned, and with more than one bound it
            // is also the projection plane for every loop below.
            plane = CurvePolylineTools.PolylinePlane(boundary, options.DeviationTolerance, -1);
            boundary = alveLor.GeometryExtensions.PruneClosePoints(boundary, options.Tolerance);
            // A closed polyline repeats its first point, so fewer than 4 points means fewer than
            // three distinct corners and nothing is meshed.
            if (boundary.Count < 4)
                return true;
            List<int> vertexIndices = new List<int>();
            // The repeated closing point is skipped. A point already in the octree reuses its
            // stored index; a new point is added to both the octree, under the index after
            // mMaxIndex, and the mesh.
            foreach (Point3d point in boundary.Take(boundary.Count - 1))
            {
                ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.findPoint(point);
                if (node != null)
                    vertexIndices.Add(node.Item);
                else
                {
                    octree.addPoint(octree.mMaxIndex + 1, point);
                    mesh.Vertices.Add(point);
                    vertexIndices.Add(octree.mMaxIndex);
                }
            }
            // A single bound is meshed here on its own. With inner bounds, all loops are
            // triangulated together below.
            if (bounds.Count == 1)
            {
                if (vertexIndices.Count == 3)
                    mesh.Faces.AddFace(vertexIndices[0], vertexIndices[1], vertexIndices[2]);
                else if (vertexIndices.Count == 4)
                    mesh.Faces.AddFace(vertexIndices[0], vertexIndices[1], vertexIndices[2], vertexIndices[3]);
                else
                {
                    // Larger single outlines are fitted again with the tighter Tolerance. If the
                    // fit is invalid, the face adds nothing and still returns true.
                    Plane fitPlane = CurvePolylineTools.PolylinePlane(boundary, options.Tolerance, -1);
                    if (fitPlane.IsValid)
                    {
                        List<Triangulation.Vertex> vertices = new List<Triangulation.Vertex>();
                        for (int i = 0; i < vertexIndices.Count; i++)
                        {
                            Point3d local;
                            // boundary[i] and vertexIndices[i] stay aligned because both come from
                            // the same first Count-1 points.
                            fitPlane.RemapToPlaneSpace(boundary[i], out local);
                            vertices.Add(new Triangulation.Vertex(vertexIndices[i], new Point2d(local.X, local.Y)));
                        }
                        Triangulation triangulation = new Triangulation();
                        Triangulation.OuterLoop fitLoop = new Triangulation.OuterLoop(vertices, tol);
                        foreach (Tuple<int, int, int> triangle in triangulation.Triangulate(fitLoop, tol))
                            mesh.Faces.AddFace(triangle.Item1, triangle.Item2, triangle.Item3);
                    }
                }
                return true;
            }

            List<IfcFaceBound> innerBounds = new List<IfcFaceBound>();
            foreach (IfcFaceBound bound in bounds.Skip(1))
            {
                // An outer bound met among the remaining bounds takes the outer role, and the
                // earlier outer becomes an inner loop.
                if (bound is IfcFaceOuterBound)
                {
                    innerBounds.Add(outer);
                    outer = bound;
                }
                else
                    innerBounds.Add(bound);
            }
            Polyline outerPolyline = loop.Polyline(tol);
            if (outerPolyline != null && !outer.Orientation)
                outerPolyline.Reverse();
            List<Triangulation.Vertex> outerVertices = new List<Triangulation.Vertex>();
            // As above, the closing point is dropped and each point is projected into the plane
            // fitted to the outer boundary. Vertices are shared through the octree.
            foreach (Point3d point in outerPolyline.Take(outerPolyline.Count - 1))
            {
                Point3d local;
                plane.RemapToPlaneSpace(point, out local);
                ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.findPoint(point);
                if (node == null)
                {
                    node = octree.addPoint(octree.mMaxIndex + 1, point);
                    mesh.Vertices.Add(point);
                }
                outerVertices.Add(new Triangulation.Vertex(node.Item, new Point2d(local.X, local.Y)));
            }
            List<Triangulation.InnerLoop> innerLoops = new List<Triangulation.InnerLoop>();
            foreach (IfcFaceBound bound in innerBounds)
            {
                List<Triangulation.Vertex> vertices = new List<Triangulation.Vertex>();
                Polyline polyline = bound.Bound.Polyline(tol);
                // A false Orientation reverses a hole the same way as the outline.
                if (!bound.Orientation)
                    polyline.Reverse();
                foreach (Point3d point in polyline.Take(polyline.Count - 1))
                {
                    Point3d local;
                    plane.RemapToPlaneSpace(point, out local);
                    ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.findPoint(point);
                    if (node == null)
                    {
                        node = octree.addPoint(octree.mMaxIndex + 1, point);
                        mesh.Vertices.Add(point);
                    }
                    vertices.Add(new Triangulation.Vertex(node.Item, new Point2d(local.X, local.Y)));
                }
                innerLoops.Add(new Triangulation.InnerLoop(vertices, tol));
            }
            return triangulate(new Triangulation.OuterLoop(outerVertices, tol), innerLoops, mesh, tol);
        }

        /// <summary>
        /// First tries merging all holes into the outline and triangulating it as one polygon. If
        /// any hole is left in unmerged, that result is dropped and the loops are regrouped into
        /// separate regions, each triangulated on its own. It always returns true.
        /// </summary>
        private bool triangulate(Triangulation.OuterLoop outer, List<Triangulation.InnerLoop> holes, Mesh mesh, double tol)
        {
            List<Triangulation.OuterLoop> loops = new List<Triangulation.OuterLoop>();
            // Copies of every loop's nodes are taken before MergeHoles is called, so the fallback
            // starts from loops built before the merge.
            loops.Add(new Triangulation.OuterLoop(outer.Nodes(), tol));
            loops.AddRange(holes.Select(x => new Triangulation.OuterLoop(x.Nodes(), tol)));
            Triangulation triangulation = new Triangulation();
            List<Triangulation.InnerLoop> unmerged = new List<Triangulation.InnerLoop>();
            outer.MergeHoles(holes, tol, ref unmerged);
            List<Tuple<int, int, int>> triangles = triangulation.Triangulate(outer, tol);
            if (unmerged.Count > 0)
            {
                triangles.Clear();
                // Larger loops by bounding-box diagonal come first, so every loop is tested
                // against the bigger regions already created. Containment is tested in world XY.
                List<Triangulation.OuterLoop> sorted = loops.OrderByDescending(x => x.BoundingBox().Diagonal.Length).ToList();
                List<Tuple<Triangulation.OuterLoop, Polyline, List<Triangulation.InnerLoop>>> regions = new List<Tuple<Triangulation.OuterLoop, Polyline, List<Triangulation.InnerLoop>>>();
                foreach (Triangulation.OuterLoop loop in sorted)
                {
                    List<Triangulation.Node> nodes = loop.Nodes();
                    Polyline polyline = new Polyline(nodes.Select(x => x.Location()));
                    Plane plane = CurvePolylineTools.PolylinePlane(polyline, tol);
                    bool contained = false;
                    foreach (Tuple<Triangulation.OuterLoop, Polyline, List<Triangulation.InnerLoop>> region in regions)
                    {
                        if (CurvePolylineTools.IsInside(region.Item2, polyline, Plane.WorldXY, tol))
                        {
                            // A loop inside an existing region becomes one of its holes, reversed
                            // when its normal Z is positive.
                            if (plane.Normal.Z > 0)
                                nodes.Reverse();
                            region.Item3.Add(new Triangulation.InnerLoop(nodes, tol));
                            contained = true;
                            break;
                        }
                    }
                    if (!contained)
                    {
                        // A loop inside no region starts a new region and is reversed when its
                        // normal points down. A loop whose plane is invalid is kept as it is.
                        if (plane.IsValid && plane.Normal.Z < 0)
                        {
                            nodes.Reverse();
                            polyline.Reverse();
                            regions.Add(Tuple.Create(new Triangulation.OuterLoop(nodes, tol), polyline, new List<Triangulation.InnerLoop>()));
                        }
                        else
                            regions.Add(Tuple.Create(loop, polyline, new List<Triangulation.InnerLoop>()));
                    }
                }
                foreach (Tuple<Triangulation.OuterLoop, Polyline, List<Triangulation.InnerLoop>> region in regions)
                {
                    Triangulation.OuterLoop regionLoop = region.Item1;
                    List<Triangulation.InnerLoop> remaining = new List<Triangulation.InnerLoop>();
                    if (region.Item3.Count > 0)
                        regionLoop.MergeHoles(region.Item3, tol, ref remaining);
                    Triangulation regionTriangulation = new Triangulation();
                    List<Tuple<int, int, int>> result = regionTriangulation.Triangulate(regionLoop, tol);
                    if (result != null && result.Count > 0)
                        triangles.AddRange(result);
                }
            }
            if (triangles.Count > 0)
            {
                foreach (Tuple<int, int, int> triangle in triangles)
                    mesh.Faces.AddFace(triangle.Item1, triangle.Item2, triangle.Item3);
            }
            return true;
        }

        /// <summary>
        /// Meshes a planar face through a planar Brep and MeshTools.TessellateLoops. Zero bounds
        /// return false, and a single bound is passed to its loop's own AddToMesh.
        /// </summary>
        internal bool AddPlanarToMesh(Mesh mesh, double tol, ZenviNia.Geometry.NodeOctree octree)
        {
            if (mBounds.Count == 0)
                return false;
            if (mBounds.Count <= 1)
                return Bounds.First().Bound.AddToMesh(mesh, octree, tol);
            List<Curve> curves = OrderedBounds().ConvertAll(x => x.Bound.getCurve(tol));
            Plane plane = Plane.Unset;
            // The plane is taken from the first ordered curve, the outline. A non-planar outline
            // returns false.
            if (!curves[0].TryGetPlane(out plane, tol))
                return false;
            List<Polyline> polylines = new List<Polyline>();
            Polyline polyline = null;
            foreach (Curve curve in curves)
            {
                // Every bound must convert to a polyline, otherwise the face is not meshed here.
                if (!curve.TryGetPolyline(out polyline))
                    return false;
                Polyline cleaned = new Polyline();
                Point3d last = polyline[0];
                cleaned.Add(last);
                foreach (Point3d point in polyline.Skip(1))
                {
                    // Drops each point within tol of the last kept point. Example: with tol 0.001,
                    // (0,0,0), (0,0,0.0001), (1,0,0) keeps only the first and third points.
                    if (point.DistanceTo(last) > tol)
                    {
                        last = point;
                        cleaned.Add(point);
                    }
                }
                polyline = cleaned;
                // A loop reduced to fewer than three points, or to three collinear points, ends
                // the method with true, so no mesh faces are added for the face.
                if (polyline.Count < 3)
                    return true;
                if (polyline.Count == 3)
                {
                    Point3d third = polyline[2];
                    if (new Line(polyline[0], polyline[1]).ClosestPoint(third, true).DistanceTo(third) < tol)
                        return true;
                }
                // New points are added to the mesh and the octree under the same index, the mesh
                // vertex count before the add.
                foreach (Point3d point in polyline)
                {
                    ZenviNia.Geometry.TreeNode<int, ZenviNia.Geometry.PointLocation> node = octree.findPoint(point);
                    if (node == null)
                    {
                        int index = mesh.Vertices.Count;
                        mesh.Vertices.Add(point);
                        octree.addPoint(index, point);
                    }
                }
                polylines.Add(polyline);
            }
            // The Brep is built from the uncleaned curves, while TessellateLoops gets the cleaned
            // polylines and all their points.
            Brep[] breps = Brep.CreatePlanarBreps(curves, tol);
            Brep brep = breps != null && breps.Length != 0 ? breps[0] : null;
            if (brep == null)
                return false;
            string message = "";
            return global::welreLix.MeshTools.TessellateLoops(brep, plane, polylines.SelectMany(x => x), polylines, octree, new global::welreLix.MeshTools.MeshingOptions(tol) { Spacing = tol, ConvertToQuads = false }, null, ref mesh, ref message);
        }

        /// <summary>
        /// Builds a planar Brep from the ordered bounds, trying simpler constructions first: corner
        /// points, then planar Breps from all curves, then the outer curve trimmed by the inner
        /// curves, then fitting by curve type. It prints a message and returns null when nothing
        /// works.
        /// </summary>
        internal override Brep getBrepWorker(IfcRepresentationItem.GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            List<IfcFaceBound> bounds = OrderedBounds();
            List<Curve> curves = new List<Curve>(bounds.Count);
            double tol = options.Tolerance;
            double deviation = options.DeviationTolerance;
            foreach (IfcFaceBound bound in bounds)
            {
                // A bound with no curve stops the whole face.
                Curve curve = bound.Bound.getCurve(tol);
                if (curve == null)
                    return null;
                Polyline polyline = null;
                if (curve.TryGetPolyline(out polyline))
                {
                    try
                    {
                        // A short polyline (under 10 points) that PruneColinear reduces to 2
                        // points is a sliver and is left out. If pruning throws, the curve is
                        // kept.
                        if (polyline.Count < 10 && alveLor.GeometryExtensions.PruneColinear(polyline, tol).Count == 2)
                            continue;
                    }
                    catch (Exception) { }
                }
                // Open curves that can be closed within tol are closed with the database tolerance
                // before use.
                if (!curve.IsClosed && curve.IsClosable(tol))
                    curve.MakeClosed(mDatabase.Tolerance);
                curves.Add(curve);
            }
            if (curves.Count == 0)
                return null;
            if (curves.Count == 1)
            {
                Polyline polyline = new Polyline();
                if (curves[0].TryGetPolyline(out polyline))
                {
                    // A closed polyline repeats its start, so 5 points is a quad and 4 a triangle,
                    // and each goes to CreateFromCornerPoints.
                    if (polyline.Count == 5)
                    {
                        Brep brep = Brep.CreateFromCornerPoints(polyline[0], polyline[1], polyline[2], polyline[3], tol);
                        if (brep != null)
                            return brep;
                    }
                    if (polyline.Count == 4)
                    {
                        Brep brep = Brep.CreateFromCornerPoints(polyline[0], polyline[1], polyline[2], tol);
                        if (brep != null)
                            return brep;
                    }
                }
            }
            Brep[] breps = Brep.CreatePlanarBreps(curves, deviation);
            // Only a single resulting Brep is accepted; none or several fall through to the
            // outer/inner split below.
            if (breps != null && breps.Length == 1)
                return breps[0];

            Curve outer = null;
            List<Curve> inner = new List<Curve>();
            // This pass reads mBounds in set order, not OrderedBounds. The last IfcFaceOuterBound
            // becomes the outer curve and curves from the other bounds become inner curves.
            foreach (IfcFaceBound bound in mBounds)
            {
                Curve curve = bound.Bound.getCurve(tol);
                if (bound is IfcFaceOuterBound)
                    outer = curve;
                else if (curve != null)
                    inner.Add(curve);
            }
            // With no outer bound, the inner curve of largest bounding-box diagonal is promoted to
            // outer. With just one inner curve, that curve becomes the outer and no holes remain.
            if (outer == null && inner.Count > 0)
            {
                outer = inner[0];
                if (inner.Count == 1)
                    inner.Clear();
                else
                {
                    int index = 0;
                    double length = outer.GetBoundingBox(true).Diagonal.Length;
                    for (int i = 1; i < inner.Count; i++)
                    {
                        double diagonal = inner[i].GetBoundingBox(true).Diagonal.Length;
                        if (diagonal > length)
                        {
                            index = i;
                            length = diagonal;
                        }
                    }
                    outer = inner[index];
                    inner.RemoveAt(index);
                }
            }
            if (outer == null)
            {
                valleBex.printMessage(StringResources.Get(162360) + ToString());
                return null;
            }
            breps = Brep.CreatePlanarBreps(outer, deviation);
            if (breps != null)
            {
                Brep result = breps[0];
                if (inner.Count > 0)
                {
                    // The planar outline is split by the inner curves, and the piece with the
                    // largest bounding-box diagonal is kept as the face.
                    Brep split = result.Faces[0].Split(inner, tol);
                    if (split != null)
                    {
                        result = split.Faces[0].DuplicateFace(true);
                        double length = result.GetBoundingBox(true).Diagonal.Length;
                        for (int i = 1; i < split.Faces.Count; i++)
                        {
                            Brep face = split.Faces[i].DuplicateFace(true);
                            double diagonal = face.GetBoundingBox(true).Diagonal.Length;
                            if (diagonal > length)
                            {
                                result = face;
                                length = diagonal;
                            }
                        }
                    }
                }
                if (result.IsValid)
                    return result;
            }
            PolylineCurve polylineCurve = outer as PolylineCurve;
            if (polylineCurve != null)
            {
                // Same point-count rules as above: under 4 points gives null, 5 gives a quad, 4
                // gives a triangle.
                if (polylineCurve.PointCount < 4)
                    return null;
                if (polylineCurve.PointCount == 5)
                    return Brep.CreateFromCornerPoints(polylineCurve.Point(0), polylineCurve.Point(1), polylineCurve.Point(2), polylineCurve.Point(3), tol);
                if (polylineCurve.PointCount == 4)
                    return Brep.CreateFromCornerPoints(polylineCurve.Point(0), polylineCurve.Point(1), polylineCurve.Point(2), tol);
                Plane plane = Plane.WorldXY;
                List<Point3d> points = new List<Point3d>();
                for (int i = 0; i < polylineCurve.PointCount; i++)
                    points.Add(polylineCurve.Point(i));
                // Larger outlines are projected onto a fitted plane before a planar Brep is tried.
                // A degenerate projected outline returns null.
                Plane.FitPlaneToPoints(points, out plane);
                for (int i = 0; i < points.Count; i++)
                    points[i] = plane.ClosestPoint(points[i]);
                breps = Brep.CreatePlanarBreps(new PolylineCurve(points), tol);
                if (breps != null)
                    return breps[0];
                if (CurvePolylineTools.IsDegenerate(new Polyline(points), tol))
                    return null;
            }
            PolyCurve polyCurve = outer as PolyCurve;
            if (polyCurve != null)
            {
                // A three- or four-segment polycurve is tried as a surface built from its edge
                // curves.
                if (polyCurve.SegmentCount == 3 || polyCurve.SegmentCount == 4)
                {
                    List<Curve> segments = new List<Curve>();
                    for (int i = 0; i < polyCurve.SegmentCount; i++)
                        segments.Add(polyCurve.SegmentCurve(i));
                    Brep brep = BrepUtils.CreateFromEdgeCurves(segments, options.AngleTolerance);
                    if (brep != null)
                        return brep;
                }
            }
            valleBex.printMessage(StringResources.Get(162328) + ToString());
            return null;
        }

        internal void PopulateOctree(ZenviNia.Geometry.NodeOctree octree)
        {
            // Adds the points of every bound's loop to octree.
            foreach (IfcFaceBound bound in Bounds)
                bound.Bound.PopulateOctree(octree);
        }
    }
}
