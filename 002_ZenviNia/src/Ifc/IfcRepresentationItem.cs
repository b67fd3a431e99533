/*
 * Models a shape item in an IFC model and keeps its two presentation links: an optional layer
 * assignment and an inverse styled-item link. It carries those links through duplication, JSON and
 * XML serialization, and disposal. Subclasses override the virtual workers (DuplicateWorker,
 * OptimizeWorker, getBrepWorker, GetGeometryWorker, getMeshWorker), and the public entry points
 * route into them: GetBrep or GetGeometry pass a license check and then call the workers; the
 * bounding-box and axis-line helpers build on the generated geometry; Optimize asks OptimizeWorker
 * for lighter replacement items. It also holds the faceted-to-tessellated conversion, a per-type
 * coordinate transformer, and the option classes and point helpers that these paths share.
 */
using ZenviNia.Geometry;
using ZenviNia.STEP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZenviNia.Ifc
{
    /// <summary>Abstract base class for any shape or representation</summary>
    //ENTITY IfcRepresentationItem
    [Serializable]
    public abstract partial class IfcRepresentationItem : BaseClassIfc, IfcLayeredItem
    {
        /// <summary>
        /// The layer this item is drawn on, or null. The setter only stores the reference. The
        /// parse paths add this item to the layer's AssignedItems list instead, and DisposeWorker
        /// removes it from that list.
        /// </summary>
        private IfcPresentationLayerAssignment mLayerAssignment = null;
        public IfcPresentationLayerAssignment LayerAssignment { get { return mLayerAssignment; } set { mLayerAssignment = value; } }
        /// <summary>
        /// Back-reference to the styled item whose Item is this shape. It is compared in
        /// isDuplicate, written by setJSON and SetXML, and disposed together with this item.
        /// </summary>
        internal IfcStyledItem mStyledByItem = null; //Inverse
        /// <summary>DEPRECATED IFC4.  From IfcRepresentationItem (inverse)</summary>
        public IfcStyledItem StyledByItem { get { return mStyledByItem; } set { if (value != null) value.Item = this; else mStyledByItem = null; } }
        /// <summary>
        /// Shape models whose item lists contain this item. The set holds each model at most once.
        /// </summary>
        public HashSet<IfcShapeModel> Represents { get { return mRepresents; } }

        /// <summary>
        /// Created empty with the item, so Represents is never null.
        /// </summary>
        private HashSet<IfcShapeModel> mRepresents = new HashSet<IfcShapeModel>();
        protected IfcRepresentationItem() : base() { }
        /// <summary>
        /// Copies the source item i into db. The layer and style are carried over only when
        /// DuplicatePresentationStyling is set.
        /// </summary>
        protected IfcRepresentationItem(DatabaseIfc db, IfcRepresentationItem i, DuplicateOptions options) : base(db, i)
        {
            // The layer assignment is copied with DuplicateDownstream off, so the copy does not
            // bring the source's other assigned items along. This new item is then added to the
            // copy's AssignedItems.
            if (options.DuplicatePresentationStyling && i.mLayerAssignment != null)
                db.Factory.Duplicate(i.mLayerAssignment, new DuplicateOptions(db.Tolerance) { DuplicateDownstream = false }).AssignedItems.Add(this);
            // The style is copied with the caller's options, and its Item is pointed at this new
            // item, which links the inverse side.
            if (options.DuplicatePresentationStyling && i.mStyledByItem != null)
                db.Factory.Duplicate(i.mStyledByItem, options).Item = this;
        }
        protected IfcRepresentationItem(DatabaseIfc db) : base(db) { }
        /// <summary>
        /// Two items count as duplicates only when both have no style, or both have styles that are
        /// duplicates within tol. The remaining fields are then left to the base comparison.
        /// </summary>
        internal override bool isDuplicate(BaseClassIfc obj, double tol)
        {
            IfcRepresentationItem item = obj as IfcRepresentationItem;
            if (item == null)
                return false;
            // A style on only one side fails at once, without running the base comparison.
            if (mStyledByItem != null)
            {
                if (item.mStyledByItem == null)
                    return false;
                if (!mStyledByItem.isDuplicate(item.mStyledByItem, tol))
                    return false;
            }
            else if (item.mStyledByItem != null)
                return false;
            return base.isDuplicate(obj, tol);
        }
        /// <summary>
        /// Duplicates into db through the subclass worker. When a subclass supplies no worker, the
        /// generic factory duplicate is used, and that call handles styling itself.
        /// </summary>
        internal IfcRepresentationItem DuplicateDown(DatabaseIfc db, DuplicateOptions options)
        {
            IfcRepresentationItem item = DuplicateWorker(db, options);
            if (item == null)
                return db.Factory.Duplicate(this as IfcRepresentationItem, options);
            // The style is copied with default duplicate options here, not with the caller's
            // options, and is then attached to the new item.
            if (mStyledByItem != null)
                db.Factory.Duplicate(mStyledByItem).Item = item;
            return item;
        }
        /// <summary>
        /// The base returns null, which makes DuplicateDown fall back to the factory.
        /// </summary>
        protected virtual IfcRepresentationItem DuplicateWorker(DatabaseIfc db, DuplicateOptions options) { return null; }
        /// <summary>
        /// Reads the base fields, then the presentation links. LayerAssignment is read as an array
        /// even though this item holds a single layer reference.
        /// </summary>
        internal override void parseJObject(JObject a)
        {
            base.parseJObject(a);
            // Each parsed layer assignment takes this item into its own AssignedItems list, rather
            // than assigning mLayerAssignment directly.
            foreach (IfcPresentationLayerAssignment i in Database.extractJArray<IfcPresentationLayerAssignment>(a["LayerAssignment"] as JArray))
                i.AssignedItems.Add(this);
            JObject styled = a["StyledByItem"] as JObject;
            if (styled != null)
                StyledByItem = Database.ParseJsonObject<IfcStyledItem>(styled);
        }
        /// <summary>
        /// Writes the layer as a one-element array so the result matches the array form that
        /// parseJObject reads.
        /// </summary>
        protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
        {
            base.setJSON(obj, host, options);
            if (mLayerAssignment != null)
                obj["LayerAssignment"] = new JArray(mLayerAssignment.getJson(this, options));
            if (mStyledByItem != null)
                obj["StyledByItem"] = mStyledByItem.getJson(this, options);
        }
        /// <summary>
        /// Scans the direct children of e for wrapper elements named LayerAssignment and
        /// StyledByItem. Each child of a wrapper is parsed as an entity and linked back to this
        /// item.
        /// </summary>
        internal override void ParseXml(XmlElement e)
        {
            base.ParseXml(e);
            foreach (XmlNode x in e.ChildNodes)
            {
                string h = x.Name;
                // string.Compare with no options gives an exact, case-sensitive match, so a
                // wrapper whose name differs only in case is ignored.
                if (string.Compare(h, "LayerAssignment") == 0)
                {
                    foreach (XmlNode i in x.ChildNodes)
                    {
                        IfcPresentationLayerAssignment j = Database.ParseXml<IfcPresentationLayerAssignment>(i as XmlElement);
                        // Children that do not parse to the expected type come back null and are
                        // skipped.
                        if (j != null)
                            j.AssignedItems.Add(this);
                    }
                }
                else if (string.Compare(h, "StyledByItem") == 0)
                {
                    foreach (XmlNode i in x.ChildNodes)
                    {
                        IfcStyledItem j = Database.ParseXml<IfcStyledItem>(i as XmlElement);
                        // Setting Item on the style is what links it to this item. If more than
                        // one style child is present, the last one handled decides the link.
                        if (j != null)
                            j.Item = this;
                    }
                }
            }
        }
        /// <summary>
        /// Emits each link inside a wrapper element named like the property, which is the same
        /// shape ParseXml reads back.
        /// </summary>
        internal override void SetXML(XmlElement entity, BaseClassIfc host, Dictionary<String, XmlElement> idMapping)
        {
            base.SetXML(entity, host, idMapping);
            if (mLayerAssignment != null)
            {
                XmlElement subElem = entity.OwnerDocument.CreateElement("LayerAssignment", mXmlNamespace);
                entity.AppendChild(subElem);
                // This item is passed as host when the assignment is serialized.
                subElem.AppendChild(mLayerAssignment.GetXML(entity.OwnerDocument, "", this, idMapping));
            }
            if (mStyledByItem != null)
            {
                XmlElement subElem = entity.OwnerDocument.CreateElement("StyledByItem", mXmlNamespace);
                entity.AppendChild(subElem);
                subElem.AppendChild(mStyledByItem.GetXML(entity.OwnerDocument, "", this, idMapping));
            }
        }
        /// <summary>
        /// The base treats the item itself as its core model. Subclasses that wrap other items can
        /// return the wrapped one.
        /// </summary>
        internal virtual IfcRepresentationItem GetCoreModel(IfcShapeModel item) { return this; }
        internal virtual int GetCoreStepId() { return StepId; }
        /// <summary>
        /// An item is worth exporting when Optimize yields a replacement list. Calling Optimize
        /// creates replacement entities in the database, and may also create styles and layer
        /// entries.
        /// </summary>
        internal virtual bool WorthExporting(GeometryOptimizeOptions options) { return (Optimize(options) != null); }
        /// <summary>Generate a Rhino.Geometry.Brep representation of this item</summary>
        public Brep GetBrep(GeometryGenerateOptions options)
        {
            string s = "";
            string r = s;
            // The license check runs before any geometry work. On failure the validator's message,
            // filled into r, starts the thrown exception's text.
            if (global::Licensing.LicenseValidator.Current.Validate(ref r) != global::Licensing.LicenseValidator.VALIDATE.VALID)
                throw new Exception(r + "\nInvalid Options " + global::LicenseSettings.licenseOptionsString + " in nomination " + "Brep generateBrep(GeometryGenerateOptions)");
            // No geometry cache is passed, so each call builds the Brep again.
            return getBrepWorker(options, null);
        }
        /// <summary>Generate a Rhino.Geometry.GeometryBase representation of this item</summary>
        public List<GeometryBase> GetGeometry(GeometryGenerateOptions options)
        {
            string s = "";
            string r = s;
            if (global::Licensing.LicenseValidator.Current.Validate(ref r) != global::Licensing.LicenseValidator.VALIDATE.VALID)
                throw new Exception(r + "\nInvalid Options " + global::LicenseSettings.licenseOptionsString + " in nomination " + "Brep generateBrep(GeometryGenerateOptions)");   
            // Items that produce no geometry are collected in items, but this method returns only
            // the geometry list.
            List<IfcRepresentationItem> items = new List<IfcRepresentationItem>();
            return getGeometryInstances(options, null, ref items);
        }

        /// <summary>
        /// Tries to replace this item with cheaper geometry and returns the new items, or null when
        /// nothing better is found. The new items receive a copy of this item's style and join its
        /// layer.
        /// </summary>
        internal List<IfcRepresentationItem> Optimize(GeometryOptimizeOptions options)
        {
            List<IfcRepresentationItem> profilecreated = new List<IfcRepresentationItem>();
            // Special case: a shell-based surface model with exactly one shell that holds exactly
            // one advanced face.
            IfcShellBasedSurfaceModel sb = this as IfcShellBasedSurfaceModel;
            if (sb != null)
            {
                List<IfcShell> shells = sb.SbsmBoundary.ToList();
                if (shells.Count == 1)
                {
                    List<IfcFace> faces = shells[0].CfsFaces.ToList();
                    if (faces.Count == 1)
                    {
                        IfcAdvancedFace af = faces[0] as IfcAdvancedFace;
                        if (af != null)
                        {
                            BoundingBox box = af.GetBoundingBox(true, options.Tolerance);
                            // The face is tested against a cylinder within the deviation
                            // tolerance, using the face's bounding box as a hint. An invalid
                            // cylinder means the face does not match.
                            Cylinder cyl = af.getRhinoCylinder(box, options.DeviationTolerance);
                            if (cyl.IsValid)
                            {
                                // The placement plane moves along the cylinder axis by Height1.
                                // For example, base origin (0,0,0), normal +Z and Height1 = 2 give
                                // an origin at (0,0,2). The circle profile is then extruded from
                                // there by TotalHeight.
                                Plane p = new Plane(cyl.BasePlane.Origin + cyl.BasePlane.Normal * cyl.Height1, cyl.BasePlane.XAxis, cyl.BasePlane.YAxis);
                                profilecreated.Add(new IfcSurfaceOfLinearExtrusion(new IfcCircleProfileDef(Database, "", cyl.Radius), new IfcAxis2Placement3D(Database, p), cyl.TotalHeight));
                            }
                        }
                    }
                }
            }
            // When the cylinder test does not apply or fails, the subclass optimizer is used.
            if (profilecreated.Count == 0)
            {
                // Faceted kinds (shell or face based surface models, faceted Breps, tessellated
                // face sets) are left as they are unless OptimizeFaceted is set.
                if (!options.OptimizeFaceted && (this is IfcShellBasedSurfaceModel || this is IfcFacetedBrep || this is IfcFaceBasedSurfaceModel || this is IfcTessellatedFaceSet))
                    return null;
                profilecreated = OptimizeWorker(options);
            }

            // The worker may return null or an empty list. Both mean no replacement.
            if (profilecreated == null || profilecreated.Count == 0)
                return null;
            if (mStyledByItem != null)
                foreach (IfcRepresentationItem i in profilecreated)
                    new IfcStyledItem(i, mStyledByItem.Styles) { Name = mStyledByItem.Name };
            if (mLayerAssignment != null)
                mLayerAssignment.AssignedItems.AddRange(profilecreated);
            return profilecreated;
        }
        /// <summary>
        /// Subclass hook for Optimize. The base offers no optimization.
        /// </summary>
        internal virtual List<IfcRepresentationItem> OptimizeWorker(GeometryOptimizeOptions options)
        {
            return null;
        }
        /// <summary>
        /// Disposes the style together with the item, and removes the item from its layer's list so
        /// the layer no longer points at it.
        /// </summary>
        protected override bool DisposeWorker(bool children)
        {
            if (mStyledByItem != null)
                mStyledByItem.Dispose(children);
            if(mLayerAssignment != null)
                mLayerAssignment.mAssignedItems.Remove(this);
            return base.DisposeWorker(children);
        }
        /// <summary>
        /// Converts faceted faces into a tessellated face set that shares one point list, and
        /// returns null when a face loop is not a polyloop. When every face has one loop of exactly
        /// three points, it builds a triangulated face set. Otherwise it falls back to a polygonal
        /// face set that allows holes. Points closer together than tol share one index.
        /// </summary>
        internal static IfcTessellatedFaceSet makeTriFaceSet(DatabaseIfc m, IEnumerable<IfcFace> faces, IfcLogicalEnum closedtest, double tol)
        {
            // This point cloud is kept across both passes. Points indexed during the triangle pass
            // keep their numbers, and stay in Pnts, if the polygonal pass runs.
            PointLocationInfo pointlocation = new PointLocationInfo(tol);
            List<Tuple<int, int, int>> triface = new List<Tuple<int, int, int>>();
            foreach (IfcFace jb in faces)
            {
                SET<IfcFaceBound> bounds = jb.Bounds;
                // A face with more than one loop rules out the triangle form. Setting triface to
                // null switches to the polygonal pass.
                if (bounds.Count > 1)
                {
                    triface = null;
                    break;
                }
                // Only the first loop is read here. A non-polyloop bound means the faces cannot be
                // converted, and the whole call returns null.
                IfcPolyLoop i = bounds.First().Bound as IfcPolyLoop;
                if (i == null)
                    return null;
                LIST<IfcCartesianPoint> poly = i.Polygon;
                // Any loop with other than three points also switches to the polygonal pass.
                if (poly.Count != 3)
                {
                    triface = null;
                    break;//must be triangle loops
                }
                IfcCartesianPoint pA = poly[0], pB = poly[1], pC = poly[2];
                int iA = pointlocation.GetIndex(pA), iB = pointlocation.GetIndex(pB), iC = pointlocation.GetIndex(pC);
                // A triangle whose corners merge within tolerance is degenerate and is dropped.
                if (iA == iB || iB == iC || iC == iA)
                    continue;
                triface.Add(new Tuple<int, int, int>(iA, iB, iC));
            }
            if (triface != null)
            {
                // No triangles survive when every face was degenerate, and then no face set is
                // made.
                if (triface.Count == 0)
                    return null;
                // The closed flag is taken from the caller unchanged.
                return new IfcTriangulatedFaceSet(new IfcCartesianPointList3D(m, pointlocation.Pnts), triface) { mClosed = closedtest };
            }
            List<IfcIndexedPolygonalFace> polyfaces = new List<IfcIndexedPolygonalFace>();
            foreach (IfcFace jb in faces)
            {
                // The first ordered loop is used as the outer boundary, and any further loops
                // become voids.
                List<IfcFaceBound> loops = jb.OrderedBounds();
                List<int> indices = new List<int>();
                IfcPolyLoop j = loops[0].Bound as IfcPolyLoop;
                if (j == null)
                    return null;
                // Consecutive points that merge to the same index are collapsed. For example,
                // indices 1,2,2,3 become 1,2,3.
                int lastind = -1;
                foreach (IfcCartesianPoint p in j.Polygon)
                {
                    int index = pointlocation.GetIndex(p);
                    if (index == lastind)
                        continue;
                    indices.Add(index);
                    lastind = index;
                }
                if (indices.Count < 1)
                    continue;
                // A closing point that repeats the first index is dropped. For example, 1,2,3,1
                // becomes 1,2,3.
                if (indices[0] == indices[indices.Count - 1])
                    indices.RemoveAt(indices.Count - 1);
                // Faces left with fewer than three distinct corners are skipped.
                if (indices.Count < 3)
                    continue;
                if(loops.Count == 1)
                    polyfaces.Add(new IfcIndexedPolygonalFace(m, indices));
                else
                {
                    // Void loops keep every point index as read, with no collapsing of repeats.
                    List<List<int>> voids = new List<List<int>>();
                    foreach (IfcFaceBound fl in loops.Skip(1))
                    {
                        List<int> list = new List<int>();
                        IfcPolyLoop outerCurve = fl.Bound as IfcPolyLoop;
                        if (outerCurve == null)
                            return null;
                        foreach (IfcCartesianPoint p in outerCurve.Polygon)
                        {
                            int index = pointlocation.GetIndex(p);
                            list.Add(index);
                        }
                        voids.Add(list);
                    }
                    polyfaces.Add(new IfcIndexedPolygonalFaceWithVoids(m, indices, voids));
                }
            }
            // A polygonal set is returned even when every face was skipped.
            return new IfcPolygonalFaceSet(new IfcCartesianPointList3D(m, pointlocation.Pnts), polyfaces) { mClosed = closedtest };
        }

        /// <summary>
        /// An item qualifies as a curve loop if it is a curve, a mapped item whose mapped items all
        /// qualify (checked recursively), or a geometric set made only of curves.
        /// </summary>
        internal bool IsSuitableCurveLoop()
        {
            if (this is IfcCurve)
                return true;
            if(this is IfcMappedItem)
            {
                // For a mapping source with no items, the loop finds nothing to reject and returns
                // true.
                foreach (IfcRepresentationItem rep in (this as IfcMappedItem).MappingSource.MappedRepresentation.Items)
                    if (!rep.IsSuitableCurveLoop())
                        return false;
                return true;
            }
            if (this is IfcGeometricSet)
            {
                foreach (IfcGeometricSetSelect el in ((this as IfcGeometricSet).Elements))
                    if (!(el is IfcCurve))
                        return false;
                return true;
            }
            return false;
        }
        #region GetGeometry
        /// <summary>
        /// By default, generic geometry is just the Brep.
        /// </summary>
        internal virtual GeometryBase GetGeometryWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return getBrepWorker(options, cache); }
        /// <summary>
        /// The base produces no Brep. Subclasses that can build one override this.
        /// </summary>
        internal virtual Brep getBrepWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
        /// <summary>
        /// Returns the geometry for this item, using cache when one is given. Items that yield
        /// nothing are appended to denied by createGeometryInstances.
        /// </summary>
        internal virtual List<GeometryBase> getGeometryInstances(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> denied)
        {
            if (cache != null)
            {
                // A non-null cached list is returned as it is. A cached null counts as a miss.
                List<GeometryBase> cached = cache.GetGeometry(this);
                if (cached != null)
                    return cached;
            }
            List<GeometryBase> geometry = createGeometryInstances(options, cache, ref denied);
            // The result, which may be null, is stored so later calls with the same cache can
            // reuse it.
            if (cache != null)
                cache.SetGeometry(this, geometry);
            return geometry;
        }
        /// <summary>
        /// Wraps the single worker result in a list. When the worker returns null, this item is
        /// added to denied and null is returned.
        /// </summary>
        internal virtual List<GeometryBase> createGeometryInstances(GeometryGenerateOptions options, IfcProduct.GeometryCache cache, ref List<IfcRepresentationItem> denied)
        {
            GeometryBase br = GetGeometryWorker(options, cache);
            if (br != null)
                return new List<GeometryBase>() { br };
            denied.Add(this);
            return null;
        }

        /// <summary>
        /// Cleans up a generated mesh, and returns the input unchanged when it is null. The result
        /// may be a different object from the one passed in.
        /// </summary>
        protected Mesh adjustMesh(Mesh mesh, GeometryGenerateOptions options)
        {
            if (mesh != null)
            {
                // The quad conversion runs on a copy. The copy replaces the input only when the
                // conversion reports success and the copy is still valid.
                Mesh m = mesh.DuplicateMesh();
                bool isTri = m.Faces.ConvertTrianglesToQuads(options.AngleTolerance, 0.875);
                if (isTri && m.IsValid)
                    mesh = m;
                // When the mesh is invalid, its ngons are cleared, and validity is then checked
                // again.
                if (!mesh.IsValid)
                    mesh.Ngons.Clear();
                if (mesh.IsValid)
                {
                    // Only a valid mesh gets cleaned: unused vertices are removed and face normals
                    // are made consistent.
                    mesh.Vertices.CullUnused();
                    mesh.UnifyNormals();
                    if (mesh.IsClosed)
                    {
                        // In RhinoCommon, a SolidOrientation of -1 means a closed mesh faces
                        // inward, so it is flipped to face outward.
                        if (mesh.SolidOrientation() == -1)
                            mesh.Flip(true, true, true);
                    }
                    // A positive unweld angle splits vertices at edges sharper than that angle.
                    // Zero or less skips unwelding.
                    if (options.MeshUnweldAngleRadians > 0)
                        mesh.Unweld(options.MeshUnweldAngleRadians, false);
                }
            }
            return mesh;
        }
        /// <summary>
        /// Calls the subclass mesh worker and passes its result through adjustMesh. A null result
        /// stays null.
        /// </summary>
        internal virtual Mesh getMeshInstance(GeometryGenerateOptions options, IfcProduct.GeometryCache cache)
        {
            Mesh outmesh = getMeshWorker(options, cache);
            outmesh = adjustMesh(outmesh, options);
            return outmesh;
        }
        /// <summary>
        /// The base has no mesh form.
        /// </summary>
        protected virtual Mesh getMeshWorker(GeometryGenerateOptions options, IfcProduct.GeometryCache cache) { return null; }
        /// <summary>
        /// Like tryMakeMeshFromFaces, but throws when no mesh can be made, so callers never receive
        /// null.
        /// </summary>
        internal Mesh makeMeshFromFaces(IEnumerable<IfcFace> faces, GeometryGenerateOptions options)
        {
            Mesh result = tryMakeMeshFromFaces(faces, options);
            if (result == null)
                throw new Exception("Invalid mesh created from faces");
            return result;
        }
        private Mesh tryMakeMeshFromFaces(IEnumerable<IfcFace> faces, GeometryGenerateOptions options)
        {
            // The first attempt skips the spatial tree. When that mesh is null or invalid, a
            // second pass builds it again with the octree, and that result is returned whether
            // valid or not.
            Mesh mesh = makeMeshFromFaces(faces, options, true);
            if (mesh != null && mesh.IsValid)
                return mesh;
            mesh = makeMeshFromFaces(faces, options, false);
            return mesh;
        }

        /// <summary>
        /// Builds one mesh by letting each face add itself. The octree (null when skipSpatialTree
        /// is set) and vertexCentroidMap are shared by all faces so they can reuse vertices.
        /// </summary>
        private Mesh makeMeshFromFaces(IEnumerable<IfcFace> faces, GeometryGenerateOptions options, bool skipSpatialTree)
        {
            double tolerance = options.Tolerance;
            Mesh mesh = new Mesh();
            NodeOctree spatialTree = null;
            // minNodeSize of -1 is passed to the octree as given. With mMaxIndex at -1, the first
            // new point is numbered 0, in step with the mesh's first vertex.
            if (!skipSpatialTree)
                spatialTree = new NodeOctree(tolerance) { minNodeSize = -1, mMaxIndex = -1 };
            Dictionary<int, int> vertexCentroidMap = new Dictionary<int, int>();
            foreach (IfcFace f in faces)
                f.AddToMesh(mesh, options, skipSpatialTree, vertexCentroidMap, spatialTree);
            // The combined mesh is cleaned once, after all faces have been added.
            mesh = adjustMesh(mesh, options);
            return mesh;
        }
        /// <summary>Tessellate a Brep representation of this item into a mesh</summary>
        internal Mesh TessellateBRep(MeshingParameters mp)
        {
            // The meshing tolerance becomes the deviation tolerance, and the database supplies the
            // base and angle tolerances.
            GeometryGenerateOptions o = new GeometryGenerateOptions(mp.Tolerance, Database.Tolerance, Database.ToleranceAngleRadians);
            Brep b = getBrepWorker(o, null);
            if (b == null)
                return null;
            // Each Brep face can give its own mesh. The pieces are joined into one mesh.
            Mesh[] ss = Mesh.CreateFromBrep(b, mp);
            return global::welreLix.MeshTools.JoinMeshes(ss);
        }
        /// <summary>
        /// Uses a tolerance of 1e-5 when the item is not in a database.
        /// </summary>
        public BoundingBox GetBoundingBox(bool accurate) { return GetBoundingBox(accurate, Database == null ? 1e-5 : Database.Tolerance); }

        public bool AreBoundingBoxEdgesSmallerThan(double d) { return areBoundingBoxEdgesSmallerThanInstance(d); }
        internal virtual bool areBoundingBoxEdgesSmallerThanInstance(double tol)
        {
            // Uses the quicker, less exact box.
            BoundingBox b = GetBoundingBox(false, Database.Tolerance);
            Vector3d v = b.Diagonal;
            // True only when all three box extents are below tol. For example, a diagonal of (0.5,
            // 0.2, 0) with tol 1 gives true, and (0.5, 1.2, 0) gives false.
            return v.X < tol && v.Y < tol && v.Z < tol;
        }

        /// <summary>Get the bounding box of this shape</summary>
        /// <param name="accurate">If true, accurate cloud calculation is used. If false, a good bounding box estimate using decent calculation is returned.</param>
        public virtual BoundingBox GetBoundingBox(bool accurate, double tol)
        {
            // Starts empty and grows by the box of each generated piece. An item that yields no
            // geometry returns the empty, invalid box.
            BoundingBox bb = BoundingBox.Empty;
            List<IfcRepresentationItem> denied = new List<IfcRepresentationItem>();

            // The options are built from the database's tolerances, and accurate controls the
            // Precise flag.
            GeometryGenerateOptions options = new GeometryGenerateOptions(Database.Tolerance, Database.Tolerance, Database.ToleranceAngleRadians);
            options.Precise = accurate;
            // No cache is passed, so the geometry is generated again on every call.
            List<GeometryBase> geom = getGeometryInstances(options, null, ref denied);
            if (geom != null)
                foreach (GeometryBase g in geom)
                    bb.Union(g.GetBoundingBox(accurate));
            return bb;
        }

        public virtual BoundingBox GetBoundingBox(Plane plane, bool accurate, double tol)
        {
            List<IfcRepresentationItem> denied = new List<IfcRepresentationItem>();

            // This constructor falls back to default tolerances when there is no database.
            GeometryGenerateOptions options = new GeometryGenerateOptions(Database);
            options.Precise = accurate;
            List<GeometryBase> geom = getGeometryInstances(options, null, ref denied);
            BoundingBox bb = BoundingBox.Empty;
            if (geom != null)
            {
                foreach (GeometryBase g in geom)
                    bb.Union(g.GetBoundingBox(plane));
            }
            return bb;
        }
        #endregion

        #region Transformations

        /// <summary>
        /// Applies the transform in ct to this item's coordinates in place, dispatching on the
        /// concrete type and recursing into operands, boundaries and sub-curves. Shared points are
        /// moved only once, through ct's point map. Types with no branch throw
        /// NotImplementedException.
        /// </summary>
        internal void adjustCartesianTransforms(AdjustCartesianData ct)
        {
            // Passed as the angle tolerance to every AdjustCartesianData call below.
            double tolAngle = 0.0017453292519943296;
            // The clipping result is tested before the general boolean result. In IFC it is a
            // subtype of the boolean result, so the generic branch would otherwise catch it first.
            if (this is IfcBooleanClippingResult)
            {
                (((IfcBooleanClippingResult)this).FirstOperand as IfcRepresentationItem).adjustCartesianTransforms(ct);
                (((IfcBooleanClippingResult)this).SecondOperand as IfcRepresentationItem).adjustCartesianTransforms(ct);
            }
            else if (this is IfcBoundingBox)
            {
                ct.adjustPoint(((IfcBoundingBox)this).Corner);
            }
            else if (this is IfcCartesianPoint)
                ct.adjustPoint(this as IfcCartesianPoint);
            else if (this is IfcCartesianPointList2D)
            {
                // 2D coordinates are lifted to z = 0, transformed, and then stored as x and y
                // only, so any out-of-plane part of the transform is dropped.
                IfcCartesianPointList2D cpList = this as IfcCartesianPointList2D;
                List<Tuple<double, double>> newCoords = new List<Tuple<double, double>>();
                foreach (Tuple<double, double> pt in cpList.CoordList)
                {
                    Point3d p1 = new Point3d(pt.Item1, pt.Item2, 0);
                    p1.Transform(ct.cartesianTransform);
                    newCoords.Add(new Tuple<double, double>(p1.X, p1.Y));
                }
                // The coordinate list is replaced in place, keeping the same list object.
                cpList.CoordList.Clear();
                cpList.CoordList.AddRange(newCoords);
            }
            else if (this is IfcCartesianPointList3D)
            {
                IfcCartesianPointList3D cpList = this as IfcCartesianPointList3D;
                List<Tuple<double, double, double>> newCoords = new List<Tuple<double, double, double>>();
                foreach (Tuple<double, double, double> pt in cpList.CoordList)
                {
                    Point3d p1 = new Point3d(pt.Item1, pt.Item2, pt.Item3);
                    p1.Transform(ct.cartesianTransform);
                    newCoords.Add(new Tuple<double, double, double>(p1.X, p1.Y, p1.Z));
                }
                cpList.CoordList.Clear();
                cpList.CoordList.AddRange(newCoords);
            }
            else if (this is IfcConnectedFaceSet || this is IfcFaceBasedSurfaceModel || this is IfcShellBasedSurfaceModel)
            {
                // Every Cartesian point reachable from this item is moved through ct.
                foreach (IfcCartesianPoint cp in Extract<IfcCartesianPoint>())
                    ct.adjustPoint(cp);
            }
            else if (this is IfcExtrudedAreaSolid)
            {
                // The solid's placement absorbs as much of the transform as it can. Whatever is
                // left over (chk) is then applied to the profile.
                IfcExtrudedAreaSolid sweep = this as IfcExtrudedAreaSolid;
                Transform xForm = ct.cartesianTransform;
                Transform chk = Transform.Unset;
                IfcAxis2Placement3D place = sweep.Position;
                if (place != null)
                {
                    Plane p = place.Plane();
                    Plane pp = BasicOpenNurbs.AdjustCartesianData(p, ct.cartesianTransform, tolAngle, out chk);
                    sweep.Position = new IfcAxis2Placement3D(Database, pp);
                    // An invalid leftover means the placement took the whole transform, so the
                    // profile is not touched. With no placement at all, the full transform goes to
                    // the profile.
                    xForm = chk.IsValid ? chk : Transform.Unset;
                }
                if (xForm.IsValid)
                {
                    AdjustCartesianData newData = new AdjustCartesianData(xForm);
                    IfcProfileDef prof = sweep.SweptArea;
                    // When more than one swept solid uses this profile, it is copied first so the
                    // other solids keep the original.
                    if (prof.mSweptSolids.Count > 1)
                        sweep.SweptArea = prof = Database.Factory.ForcedDuplicate(prof, new DuplicateOptions(Database.Tolerance), Guid.NewGuid().ToString()) as IfcProfileDef;
                    if (prof is IfcParameterizedProfileDef)
                    {
                        IfcParameterizedProfileDef pr = prof as IfcParameterizedProfileDef;
                        IfcAxis2Placement2D ax = pr.Position;
                        if (ax != null)
                        {
                            Plane p = ax.Plane();
                            Transform x = Transform.Unset;
                            Plane pp = BasicOpenNurbs.AdjustCartesianData(p, xForm, tolAngle, out x);
                            pr.Position = new IfcAxis2Placement2D(Database, new Point2d(pp.Origin.X, pp.Origin.Y), new Vector2d(pp.XAxis.X, pp.XAxis.Y));
                            // A parameterized profile only has its 2D position changed, taken from
                            // the adjusted plane's origin and x axis. This branch returns straight
                            // away.
                            return;
                        }
                    }
                    else if (prof is IfcArbitraryClosedProfileDef)
                    {
                        (prof as IfcArbitraryClosedProfileDef).OuterCurve.adjustCartesianTransforms(newData);
                        // Voids are moved with the same leftover transform as the outer curve.
                        if (prof is IfcArbitraryProfileDefWithVoids)
                            foreach (IfcCurve k in (prof as IfcArbitraryProfileDefWithVoids).InnerCurves)
                                k.adjustCartesianTransforms(newData);
                    }
                    else
                        throw new NotImplementedException("Unhandled profile type in adjustCartesianTransforms" + prof.ToString());
                }
            }
            else if (this is IfcGeometricSet)
            {
                // Each set element is cast to a representation item and adjusted.
                foreach (IfcGeometricSetSelect el in (this as IfcGeometricSet).Elements)
                    (el as IfcRepresentationItem).adjustCartesianTransforms(ct);
            }
            else if (this is IfcHalfSpaceSolid)
                (this as IfcHalfSpaceSolid).BaseSurface.adjustCartesianTransforms(ct);
            else if (this is IfcBooleanResult)
            {
                (((IfcBooleanResult)this).FirstOperand as IfcRepresentationItem).adjustCartesianTransforms(ct);
                (((IfcBooleanResult)this).SecondOperand as IfcRepresentationItem).adjustCartesianTransforms(ct);
            }
            else if (this is IfcIndexedPolyCurve)
            {
                (this as IfcIndexedPolyCurve).Points.adjustCartesianTransforms(ct);
            }
            else if (this is IfcManifoldSolidBrep)
                (this as IfcManifoldSolidBrep).Outer.adjustCartesianTransforms(ct);
            else if (this is IfcSweptDiskSolid)
                (this as IfcSweptDiskSolid).Directrix.adjustCartesianTransforms(ct);
            else if (this is IfcMappedItem)
            {
                // The new mapping target is ct times the existing target. In RhinoCommon this
                // applies the existing operator first and ct after it. The mapped source items
                // themselves are not changed.
                Transform t = ct.cartesianTransform;
                IfcCartesianTransformationOperator mt = (this as IfcMappedItem).MappingTarget;
                if (mt != null)
                {
                    Transform mstran = mt.Transform();
                    t *= mstran;
                }
                (this as IfcMappedItem).MappingTarget = IfcCartesianTransformationOperator3D.construct(Database, t, new List<int>());
            }
            else if (this is IfcPlane)
            {
                // A plane's placement is rebuilt from the adjusted plane.
                Transform chk = Transform.Unset;
                Plane pp = BasicOpenNurbs.AdjustCartesianData((this as IfcPlane).Position.Plane(), ct.cartesianTransform, tolAngle, out chk);
                (this as IfcPlane).Position = new IfcAxis2Placement3D(Database, pp);
            }
            else if (this is IfcPolyline)
            {
                // Polyline points go through adjustPoint, so a point shared with another curve
                // moves only once.
                foreach (IfcCartesianPoint csn in (this as IfcPolyline).Points)
                    ct.adjustPoint(csn);
            }
            else if (this is IfcCompositeCurve)
            {
                // Each segment is adjusted on its own.
                foreach (IfcSegment seg in (this as IfcCompositeCurve).Segments)
                    seg.adjustCartesianTransforms(ct);
            }
            else if (this is IfcCompositeCurveSegment)
                (this as IfcCompositeCurveSegment).ParentCurve.adjustCartesianTransforms(ct);
            else if (this is IfcTessellatedFaceSet)
                (this as IfcTessellatedFaceSet).Coordinates.adjustCartesianTransforms(ct);
            else if (this is IfcConic)
            {
                Transform chk = Transform.Unset;
                Plane pp = BasicOpenNurbs.AdjustCartesianData((this as IfcConic).Position.Plane(), ct.cartesianTransform, tolAngle, out chk);
                (this as IfcConic).Position = new IfcAxis2Placement3D(Database, pp);
            }
            else if (this is IfcLine)
            {
                // The line becomes a new start point plus a new direction vector from the
                // transformed endpoints, replacing the old point and vector entities.
                IfcLine ln = this as IfcLine;
                Line plane = ln.Line();
                plane.Transform(ct.cartesianTransform);
                ln.Pnt = new IfcCartesianPoint(Database, plane.From);
                ln.mDir = new IfcVector(Database, plane.To - plane.From);
            } 
            else if (this is IfcTrimmedCurve)
            {
                IfcTrimmedCurve tr = this as IfcTrimmedCurve;
                Arc arc, newarc;
                if (tr.TryGetArc(out arc, Database.Tolerance))
                {
                    // An arc-shaped trim is rebuilt: the arc is transformed, a temporary trimmed
                    // curve is made from it, and that curve's trim parameters, sense and basis
                    // curve are copied across.
                    newarc = new Arc(new Circle(arc.Plane, arc.Radius), arc.AngleDomain);
                    newarc.Transform(ct.cartesianTransform);
                    bool reversed = tr.IsReversed();
                    IfcTrimmedCurve newtrim = new IfcTrimmedCurve(Database, newarc, reversed);
                    tr.mTrim1.ParameterValue = newtrim.Trim1.ParameterValue;
                    tr.mTrim2.ParameterValue = newtrim.Trim2.ParameterValue;
                    tr.SenseAgreement = newtrim.SenseAgreement;
                    IfcTrimmingSelect tf = tr.Trim1;
                    // Trim points, when present, are moved as well, so they stay on the
                    // transformed curve.
                    if (tf.CartesianPoint != null)
                        tf.CartesianPoint.adjustCartesianTransforms(ct);
                    tf = tr.Trim2;
                    if (tf.CartesianPoint != null)
                        tf.CartesianPoint.adjustCartesianTransforms(ct);
                    tr.BasisCurve = newtrim.BasisCurve;
                    // The temporary curve is disposed without children, so the basis curve now
                    // used by tr is kept.
                    newtrim.Dispose(false);
                }
                else
                {
                    // For a non-arc trim, the trim points and the basis curve are moved directly.
                    IfcTrimmingSelect tf = tr.Trim1;
                    if (tf.CartesianPoint != null)
                        tf.CartesianPoint.adjustCartesianTransforms(ct);
                    tf = tr.Trim2;
                    if (tf.CartesianPoint != null)
                        tf.CartesianPoint.adjustCartesianTransforms(ct);
                    tr.BasisCurve.adjustCartesianTransforms(ct);
                }
            } 
            else if (this is IfcTextLiteralWithExtent)
            {
                IfcTextLiteralWithExtent l = this as IfcTextLiteralWithExtent;
                IfcAxis2Placement place = l.Placement;
                Transform chk = Transform.Unset;
                // With no placement, the plane passed in is Plane.Unset. In both cases the literal
                // ends up with a new 3D placement.
                Plane pp = BasicOpenNurbs.AdjustCartesianData(place == null ? Plane.Unset : place.Plane(), ct.cartesianTransform, tolAngle, out chk);
                l.Placement = new IfcAxis2Placement3D(Database, pp);
            }
            else if (this is IfcAnnotationFillArea)
            {
                // The outer boundary and every inner boundary go through the same transform data.
                IfcAnnotationFillArea afa = this as IfcAnnotationFillArea;
                afa.OuterBoundary.adjustCartesianTransforms(ct);
                foreach (IfcCurve k in afa.mInnerBoundaries)
                    k.adjustCartesianTransforms(ct);
            }
            else
                throw new NotImplementedException("Unhandled type in adjustCartesianTransforms " + this.StepClassName);
            
        }
        #endregion Transformations

        /// <summary>
        /// Estimates an axis line. For a mapped item with exactly one mapped item, it takes that
        /// item's axis and applies the mapping target. Otherwise the axis runs through the
        /// bounding-box centre along the box's longest extent. It returns Line.Unset when no valid
        /// box exists.
        /// </summary>
        internal Line GetAxisLine()
        {
            IfcMappedItem mapped = this as IfcMappedItem;
            if (mapped != null)
            {
                IfcShapeModel representation = mapped.MappingSource.MappedRepresentation;
                // A mapping of several items has no single axis, so Line.Unset is returned without
                // trying the box.
                if (representation.Items.Count != 1)
                    return Line.Unset;
                Line line = representation.Items.First().GetAxisLine();
                if (line.IsValid)
                {
                    // When the inner axis is invalid, this step is skipped and the mapped item's
                    // own bounding box is used instead.
                    Transform t = mapped.MappingTarget.Transform();
                    line.Transform(t);
                    return line;
                }
            }
            BoundingBox bb = GetBoundingBox(true);
            if (!bb.IsValid)
                return Line.Unset;
            Point3d center = bb.Center;
            Vector3d diagonal = bb.Diagonal;
            // Z wins only when it is strictly larger than both x and y, and x wins only when it
            // beats z and is strictly larger than y. Ties go to y. For example, a diagonal of
            // (4,4,1) gives a y axis, and (6,2,2) around centre (1,1,1) gives the line from
            // (-2,1,1) to (4,1,1).
            double x = diagonal.X, y = diagonal.Y, z = diagonal.Z;
            Vector3d half = Vector3d.Zero;
            if (z > x)
            {
                if (z > y)
                    half = new Vector3d(0, 0, z / 2);
                else
                    half = new Vector3d(0, y / 2, 0);
            }
            else if (x > y)
                half = new Vector3d(x / 2, 0, 0);
            else
                half = new Vector3d(0, y / 2, 0);
            return new Line(center - half, center + half);
        }

        /// <summary>
        /// A tolerance value paired with a flag. The constructor overrides the default tolerance.
        /// </summary>
        internal class FlaggedTolerance
        {
            internal bool Flag;
            internal double Tolerance = 1e-06;
            internal FlaggedTolerance(double tolerance) { Tolerance = tolerance; }
        }

        #region Options
        /// <summary>
        /// Options for Optimize. Faceted items are optimized only when OptimizeFaceted is set.
        /// </summary>
        public class GeometryOptimizeOptions : GeometryOptions
        { 
            public bool OptimizeFaceted { get; set; } = false;
            /// <summary>
            /// An internal switch that the copy constructor carries over.
            /// </summary>
            internal bool UseMeshedExtrusion = false;
            /// <summary>Initialise the geometric options with default values.</summary>
            public GeometryOptimizeOptions(DatabaseIfc db) : base(db.Tolerance, db.Tolerance, db.ToleranceAngleRadians) { }
            /// <summary>Initialise the geometric options with specific values.</summary>
            public GeometryOptimizeOptions(double deviationTolerance, double tolerance, double angTol) : base(deviationTolerance, tolerance, angTol) { }
            /// <summary>Copy constructor</summary>
            public GeometryOptimizeOptions(GeometryOptimizeOptions options) : base(options)
            {
                OptimizeFaceted = options.OptimizeFaceted;
                UseMeshedExtrusion = options.UseMeshedExtrusion;
            }
            /// <summary>Copy constructor</summary>
            public GeometryOptimizeOptions(GeometryOptions options) : base(options) { }
            /// <summary>
            /// The clone uses the copy constructor, so both optimize flags are kept.
            /// </summary>
            internal override GeometryOptions Clone() { return new GeometryOptimizeOptions(this); }
        }
        public partial class ConvertCurveOptions : GeometryOptions
        {
            internal bool SplineAsPolyline { get; set; } = false;
            internal bool XYSpaceOnly { get; set; } = false;
            internal bool ConvertCompositeToPolyCurve { get; set; } = true;
            internal bool IncludeConics { get; set; } = false;
            internal ConvertCurveOptions(DatabaseIfc db) : base(db.Tolerance, db.Tolerance, db.ToleranceAngleRadians) { }
            internal ConvertCurveOptions(double deviationTolerance, double tolerance, double angTol) : base(deviationTolerance, tolerance, angTol) { }
            /// <summary>Copy constructor</summary>
            public ConvertCurveOptions(GeometryOptions options) : base(options)
            {
                // The curve flags are copied only when the source is itself a ConvertCurveOptions.
                // Otherwise they keep their defaults.
                ConvertCurveOptions c = options as ConvertCurveOptions;
                if (c != null)
                {
                    SplineAsPolyline = c.SplineAsPolyline;
                    XYSpaceOnly = c.XYSpaceOnly;
                    ConvertCompositeToPolyCurve = c.ConvertCompositeToPolyCurve;
                    IncludeConics = c.IncludeConics;
                }
            }
            /// <summary>
            /// Sets the curve flags and MaxArcRadius again on top of the copy constructor.
            /// </summary>
            internal override GeometryOptions Clone() { return new ConvertCurveOptions(this) { SplineAsPolyline = SplineAsPolyline, XYSpaceOnly = XYSpaceOnly, ConvertCompositeToPolyCurve = ConvertCompositeToPolyCurve, IncludeConics = IncludeConics, MaxArcRadius = MaxArcRadius }; }
        }
        /// <summary>Utility class for reporting geometric options</summary>
        public class GeometryGenerateOptions : GeometryOptions
        {
            /// <summary>
            /// When set, connected face sets are expected to be produced as meshes.
            /// </summary>
            public bool ConnectedFaceSetsAsMesh { get; set; } = false;
            internal bool AppendNormal { get; set; } = false;
            /// <summary>
            /// Precise is true by default. GetBoundingBox sets it from its accurate argument.
            /// </summary>
            public bool Precise { get; set; } = true;
            public bool FixAndImproveGeometry { get; set; } = false;
            private IfcStyledItem.InheritedStyles mInheritStyle;
            /// <summary>
            /// The style inherited from enclosing items, carried through the copy constructor.
            /// </summary>
            internal IfcStyledItem.InheritedStyles InheritedStyle { get { return mInheritStyle; } set { mInheritStyle = value; } }
            public bool IgnoreUnsuccessfulBooleanDifference { get; set; } = false;
            public bool ReviewIneffectiveBooleans { get; set; } = true;
            public bool ProfileFillets { get; set; } = true;
            public bool EnforceSolids { get; set; } = true;
            /// <summary>Initialise the geometric options with default values.</summary>
            public GeometryGenerateOptions(DatabaseIfc db) : base(db == null ? 1e-5 : db.Tolerance, db == null ? 1e-5 : db.Tolerance, db == null ? 0.017453292519943295 : db.ToleranceAngleRadians) { }
            /// <summary>Initialise the geometric options with specific values.</summary>
            public GeometryGenerateOptions(double deviationTolerance, double tolerance, double angTol) : base(deviationTolerance, tolerance, angTol) { }
            /// <summary>Initialise the geometric options from other options with a given precision.</summary>
            public GeometryGenerateOptions(GeometryOptions options, bool precise) : base(options) { Precise = precise; }
            /// <summary>Copy constructor</summary>
            public GeometryGenerateOptions(GeometryGenerateOptions options) : base(options)
            {
                // Copies the generation flags from another GeometryGenerateOptions.
                ConnectedFaceSetsAsMesh = options.ConnectedFaceSetsAsMesh;
                Precise = options.Precise;
                FixAndImproveGeometry = options.FixAndImproveGeometry;
                InheritedStyle = options.InheritedStyle;
                IgnoreUnsuccessfulBooleanDifference = options.IgnoreUnsuccessfulBooleanDifference;
                ReviewIneffectiveBooleans = options.ReviewIneffectiveBooleans;
                ProfileFillets = options.ProfileFillets;
                AppendNormal = options.AppendNormal;
            }
            internal override GeometryOptions Clone() { return new GeometryGenerateOptions(this); }
        }
        /// <summary>Utility class for reporting geometric options</summary>
        public class GeometryToIfcOptions : GeometryOptions
        {
            /// <summary>
            /// Meshing settings for conversion to IFC. Null means none were given.
            /// </summary>
            public MeshingParameters MeshingParameters { get; set; } = null;
            public bool DetectVoidingFeatures { get; set; } = true;
            public bool DetectExtrusions { get; set; } = true;
            public bool GenerateSweptSolids { get; set; } = true;
            public bool MergeMeshCoPlanarFaces { get; set; } = false;
            public bool OptimizeMesh { get; set; } = true;
            public bool TriangulateNonPlanarQuads { get; set; } = true;
            public bool TriangulateAllFaces { get; set; } = true;
            /// <summary>
            /// NaN means no target edge length.
            /// </summary>
            public double MeshTargetEdgeLength { get; set; } = double.NaN;
            public bool ExportCurves { get; set; } = false;
            public bool ExportText { get; set; } = false;
            public bool IsReferenceModelView { get; set; } = false;
            public bool DetectToleranceBasedOnEdgeLength { get; set; } = false;
            internal GeometryToIfcOptions() : base() { }
            /// <summary>Initialise the geometric options with specific values.</summary>
            public GeometryToIfcOptions(double deviationTolerance, double tolerance, double angTolerance, ModelView modelView) : base(deviationTolerance, tolerance, angTolerance) { setModel(modelView); }
            /// <summary>Initialise the geometric options with default values.</summary>
            public GeometryToIfcOptions(double deviationTolerance, DatabaseIfc db) : this(deviationTolerance, db == null ? 1.0e-6 : db.Tolerance, db == null ? 0.0017453292519943296 : db.ToleranceAngleRadians, db.ModelView) { }
            /// <summary>
            /// Without a database, the stated fallback tolerances are used and no model view is
            /// applied.
            /// </summary>
            public GeometryToIfcOptions(double deviationTolerance, MeshingParameters meshingParameters, DatabaseIfc db) : base(deviationTolerance, db == null ? 1.0e-6 : db.Tolerance, db == null ? 0.0017453292519943296 : db.ToleranceAngleRadians)
            {
                MeshingParameters = meshingParameters;
                if(db != null)
                    setModel(db.ModelView);
            }
            public GeometryToIfcOptions(GeometryToIfcOptions options) : base(options)
            {
                MeshingParameters = options.MeshingParameters;
                DetectVoidingFeatures = options.DetectVoidingFeatures;
                DetectExtrusions = options.DetectExtrusions;
                GenerateSweptSolids = options.GenerateSweptSolids;
                MergeMeshCoPlanarFaces = options.MergeMeshCoPlanarFaces;
                TriangulateNonPlanarQuads = options.TriangulateNonPlanarQuads;
                TriangulateAllFaces = options.TriangulateAllFaces;
                MeshTargetEdgeLength = options.MeshTargetEdgeLength;
                ExportCurves = options.ExportCurves;
                ExportText = options.ExportText;
                IsReferenceModelView = options.IsReferenceModelView;
                DetectToleranceBasedOnEdgeLength = options.DetectToleranceBasedOnEdgeLength;
            }
            internal void setModel(ModelView modelView)
            {
                // setModel can only switch advanced Breps off. It keeps them on only for the IFC4
                // design transfer view, and never turns them on.
                if (GenerateAdvancedBreps)
                    GenerateAdvancedBreps = (modelView == ModelView.Ifc4DesignTransfer);
                // Marks whether the target is the IFC4 reference view.
                IsReferenceModelView = (modelView == ModelView.Ifc4Reference);
            }
            internal override GeometryOptions Clone() { return new GeometryToIfcOptions(this); }
        }
        /// <summary>
        /// Options with length limits and flags, plus a copy constructor that keeps them when
        /// copying.
        /// </summary>
        internal class BuildingBoxOptions : GeometryOptions
        {
            internal bool BasePointToFront { get; set; } = false;
            internal bool IgnoreArcs { get; set; } = false;
            internal double MinLength { get; set; } = 0.01;
            internal double MaxLength { get; set; } = 6;
            internal BuildingBoxOptions(GeometryOptions options) : base(options)
            {
                // The length limits and flags are copied only from another BuildingBoxOptions.
                BuildingBoxOptions b = options as BuildingBoxOptions;
                if (b != null)
                {
                    BasePointToFront = b.BasePointToFront;
                    IgnoreArcs = b.IgnoreArcs;
                    MinLength = b.MinLength;
                    MaxLength = b.MaxLength;
                }
            }
            /// <summary>
            /// Tolerance is set before DeviationTolerance. The Tolerance setter may raise the
            /// stored deviation, and the explicit devTol then overwrites it.
            /// </summary>
            internal BuildingBoxOptions(double tol, double angTol, double devTol, double minLength) { Tolerance = tol; AngleTolerance = angTol; DeviationTolerance = devTol; MinLength = minLength; }
            internal override GeometryOptions Clone() { return new BuildingBoxOptions(this); }
        }
        /// <summary>Abstract base class for geometric options</summary>
        public abstract class GeometryOptions
        {
            protected GeometryOptions() : base() { }
            /// <summary>
            /// ShortLineLength starts equal to the deviation tolerance that was given.
            /// </summary>
            protected GeometryOptions(double deviationTolerance, double tolerance, double angTolerance)
            {
                mDeviationTolerance = deviationTolerance;
                mTolerance = tolerance;
                mShortLineLength = deviationTolerance;
                mAngleTolerance = angTolerance;
            }
            /// <summary>
            /// Copies the tolerances and the shared option fields from another options object.
            /// </summary>
            protected GeometryOptions(GeometryOptions options)
            {
                mTolerance = options.mTolerance;
                mDeviationTolerance = options.mDeviationTolerance;
                mAngleTolerance = options.mAngleTolerance;
                mShortLineLength = options.mShortLineLength;
                mExtrusionFaceBased = options.mExtrusionFaceBased;
                mPermanentChange = options.mPermanentChange;
                mTargetExtrusionDepth = options.mTargetExtrusionDepth;
                mNominatedProfile = options.mNominatedProfile;
                mGenerateAdvancedBreps = options.mGenerateAdvancedBreps;
                mForceVertical = options.mForceVertical;
                mMeshUnweldAngleRadians = options.mMeshUnweldAngleRadians;
                MaxArcRadius = options.MaxArcRadius;
                SplitKinkyMaximumFaceCount = options.SplitKinkyMaximumFaceCount;
            }
            public override string ToString()
            {
                // Serializes the options' public properties to compact JSON as their text form.
                return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.None);
            }
            internal bool ImproveGeometry { get; set; } = true;
            public bool TryToImproveAdvancedBreps { get; set; } = false;
            private double mDeviationTolerance = 0;
            /// <summary>Maximum allowed deviation of shapes from IFC geometry.</summary>
            public double DeviationTolerance
            {
                // The deviation reads as at least Tolerance. For example, Tolerance 0.001 with a
                // stored deviation of 0.0001 reads as 0.001.
                get { return (mDeviationTolerance < mTolerance ? mTolerance : mDeviationTolerance); }
                set { mDeviationTolerance = value; }
            }
            private double mAngleTolerance = 0.0017453292519943296;
            /// <summary>Maximum allowed angle from IFC geometry.</summary>
            public double AngleTolerance { get { return mAngleTolerance; } set { mAngleTolerance = value; } }
            private double mShortLineLength = 0;
            public double ShortLineLength { get { return mShortLineLength; } set { mShortLineLength = value; } }
            private double mTolerance = 1.0e-6;
            public double Tolerance
            {
                get { return mTolerance; }
                // Raising Tolerance also raises the stored deviation tolerance when it is smaller.
                set { mTolerance = value; if (mDeviationTolerance < mTolerance) mDeviationTolerance = mTolerance; }
            }
            private double mTargetExtrusionDepth = double.NaN;
            public double TargetExtrusionDepth { get { return mTargetExtrusionDepth; } set { mTargetExtrusionDepth = value; } }
            internal Guid mGuid = Guid.Empty;
            protected bool mPermanentChange = false;
            private double mMaxArcRadius = double.NaN;
            public double MaxArcRadius { get { return mMaxArcRadius; } set { mMaxArcRadius = value; } }
            private bool mExtrusionFaceBased = false;
            public bool ExtrusionFaceBased
            {
                get { return mExtrusionFaceBased; }
                set { mExtrusionFaceBased = value; }
            }
            private IfcProfileDef mNominatedProfile = null;
            public IfcProfileDef NominatedProfile
            {
                get { return mNominatedProfile; }
                set
                {
                    // Nominating a profile turns off face-based extrusion. Clearing it with null
                    // leaves that flag as it is.
                    if (value != null)
                        mExtrusionFaceBased = false;
                    mNominatedProfile = value;
                }
            }
            private int mMaxFacesFacetedBrep = 0;
            public int MaxFacesFacetedAsBrep { get { return mMaxFacesFacetedBrep; } set { mMaxFacesFacetedBrep = value; } }
            private double mMeshUnweldAngleRadians = 0.3839724354387525;
            public double MeshUnweldAngleRadians { get { return mMeshUnweldAngleRadians; } set { mMeshUnweldAngleRadians = value; } }
            private bool mGenerateAdvancedBreps = false;
            public bool GenerateAdvancedBreps { get { return mGenerateAdvancedBreps; } set { mGenerateAdvancedBreps = value; } }
            private bool mForceVertical = false;
            public bool ForceVertical { get { return mForceVertical; } set { mForceVertical = value; } }
            private int mSplitKinkyMaximumFaceCount = 100;
            public int SplitKinkyMaximumFaceCount { get { return mSplitKinkyMaximumFaceCount; } set { mSplitKinkyMaximumFaceCount = value; } }
            internal abstract GeometryOptions Clone();
        }
        #endregion
        /// <summary>
        /// Gives points indices by position. Points within tolerance of one already stored share
        /// its index, and Pnts holds one location per index.
        /// </summary>
        internal class PointLocationInfo
        {
            protected NodeOctree mLocationCloud;
            internal List<Point3d> Pnts = new List<Point3d>();
            private Dictionary<int, int> mLocationMap = new Dictionary<int, int>();
            internal PointLocationInfo(double tol) { mLocationCloud = new NodeOctree(tol); }

            /// <summary>
            /// Looks up first by the point's StepId, then by location in the octree, and appends a
            /// new point only when both miss. Indices start at 1, as IFC point lists do. For
            /// example: a first point gives 1, a distinct second point gives 2, and a third within
            /// tolerance of the first gives 1.
            /// </summary>
            internal int GetIndex(IfcCartesianPoint p)
            {
                int index = 0;
                if (mLocationMap.TryGetValue(p.StepId, out index))
                    return index;
                TreeNode<int, PointLocation> match = mLocationCloud.findPoint(p.Location);
                if (match != null)
                    return mLocationMap[p.StepId] = match.Item;
                Pnts.Add(p.Location);
                // The index is read after Add, so it equals the new count.
                index = Pnts.Count;
                mLocationCloud.addPoint(index, p.Location);
                mLocationMap[p.StepId] = index;
                return index;
            }
        }
        /// <summary>
        /// Carries one transform plus maps keyed by StepId, so a point or list shared by several
        /// items is moved only once per transform pass.
        /// </summary>
        internal class AdjustCartesianData
        {
            private Dictionary<int, IfcCartesianPoint> mPointMap = new Dictionary<int, IfcCartesianPoint>();
            private Dictionary<int, IfcCartesianPointList> mListMap = new Dictionary<int, IfcCartesianPointList>();
            internal Transform cartesianTransform { get; }
            internal AdjustCartesianData(Transform t) { cartesianTransform = t; }
            /// <summary>
            /// Moves a point once. Later calls with the same StepId return straight away.
            /// </summary>
            internal void adjustPoint(IfcCartesianPoint point)
            {
                if (mPointMap.ContainsKey(point.StepId))
                    return;
                Point3d pp = point.Location;
                pp.Transform(cartesianTransform);
                // The stored location changes only when the move exceeds the database tolerance.
                // The point is recorded as handled either way.
                if (pp.DistanceTo(point.Location) > point.Database.Tolerance)
                {
                    // For a 2D point, z is dropped after the transform.
                    if (point.is2D)
                        point.Location2d = new Point2d(pp.X, pp.Y);
                    else
                        point.Location3d = pp;
                }
                mPointMap[point.StepId] = point;
            }
            /// <summary>
            /// Transforms every coordinate of the list once, keyed by StepId, and replaces the
            /// coordinate list in place.
            /// </summary>
            internal void adjustListPoints(IfcCartesianPointList3D list)
            {
                if (mListMap.ContainsKey(list.StepId))
                    return;
                mListMap[list.StepId] = list;
                List<Point3d> list1 = list.Points();
                List<Tuple<double, double, double>> newCoords = new List<Tuple<double, double, double>>();
                foreach (Point3d pt in list1)
                {
                    Point3d pp = pt;
                    pp.Transform(cartesianTransform);
                    newCoords.Add(new Tuple<double, double, double>(pp.X, pp.Y, pp.Z));
                }
                list.CoordList.Clear();
                list.CoordList.AddRange(newCoords);
            }
        }
        /// <summary>
        /// A list of contour points.
        /// </summary>
        internal class Contour2dInfo : List<ContourPointInfo>
        {
            internal Contour2dInfo() : base() { }
            internal Contour2dInfo(IEnumerable<ContourPointInfo> coll) { AddRange(coll); }
            /// <summary>
            /// Compares the 3D positions of the last and first points, so it needs at least one
            /// point and set 3D locations.
            /// </summary>
            internal bool IsClosed(double tol) { return this[this.Count - 1].Point.DistanceTo(this[0].Point) < tol; }
        }

        /// <summary>
        /// A contour point that holds either a 2D or a 3D position. The one not given stays Unset.
        /// </summary>
        internal class ContourPointInfo
        {
            internal IfcTessellatedFaceSet.Triangulation.TriangulationNode.Nature Nature;
            internal Point2d Point2d = Point2d.Unset;
            internal Point3d Point = Point3d.Unset;
            internal ContourPointInfo(Point3d p) { Point = p; }
            internal ContourPointInfo(Point2d p) { Point2d = p; }
            public override string ToString()
            {
                // Prints the 2D coordinates when they are set, and the 3D ones otherwise.
                return Point2d.IsValid ?  Point2d.X + "," + Point2d.Y : Point.X + "," + Point.Y + "," + Point.Z;
            }

        }
    }
}
