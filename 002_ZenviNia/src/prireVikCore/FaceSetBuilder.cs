/*
 * Turns welded points and indexed faces into IFC geometry. FaceSetBuilder merges points that lie
 * within tolerance of each other through an octree. It keeps vertex slot 0 empty, so a vertex
 * index n matches the nth entry of the emitted point list. IndexedFace records refer to those
 * indices and are written either as one tessellated face set or as separate IfcFace loops.
 * FaceGroup walks a TopologyModel, copying the edges and vertices of its loops into the owner's
 * maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace prireVikCore {
    /// <summary>
    /// Outer loop indices plus any inner void loops, all pointing into FaceSetBuilder.Vertices.
    /// </summary>
    class IndexedFace {
        internal List<int> Indices { get; private set; } = new List<int>();
        internal List<List<int>> Voids { get; private set; } = new List<List<int>>();

        /// <summary>
        /// The with-voids subtype is used only when at least one void exists.
        /// </summary>
        internal IfcIndexedPolygonalFace ToIfc(DatabaseIfc db) {
            if (Voids.Count > 0) {
                return new IfcIndexedPolygonalFaceWithVoids(db, Indices, Voids);
            }
            return new IfcIndexedPolygonalFace(db, Indices);
        }

        public override string ToString() {
            string result = "IfcIndexedPolygonalFace(("+string.Join(",", Indices)+")";
            if (Voids.Count > 0) {
                result += string.Concat(Voids.Select(x => "("+ string.Join(",", x) +")"));
            }
            return result;
        }
    }

    class FaceGroup {
        internal TopologyModel Owner;
        internal int Index;
        internal Plane FacePlane = Plane.Unset;
        internal List<TopologyLoop> Faces = new List<TopologyLoop>();
        internal List<FaceGroup> Neighbours = new List<FaceGroup>();

        /// <summary>
        /// Registers itself in owner.Faces at the given index, replacing any entry already there.
        /// With a null owner, Owner stays null.
        /// </summary>
        internal FaceGroup(TopologyModel owner, int index, Plane plane) {
            if (owner != null) {
                owner.Faces[index] = this;
                Owner = owner;
            }
            Index = index;
            FacePlane = plane;
        }

        public override string ToString() {
            return Index + (Faces.Count == 1 ? " - " + string.Join(", ", Faces[0].Indices) : "");
        }

        /// <summary>
        /// Marks only this group as visited and merges its edges and end vertices into the owner's
        /// maps, keeping existing entries on duplicate keys. It returns its own index plus
        /// unvisited neighbours, which it does not mark. For example, group 2 with neighbours 1 and
        /// 3 and visited {1} returns [2, 3].
        /// </summary>
        internal List<int> CollectConnected(TopologyModel owner, HashSet<int> visited) {
            List<int> result = new List<int>();
            result.Add(Index);
            visited.Add(Index);
            foreach (TopologyLoop face in Faces) {
                foreach (TopologyEdge edge in face.Edges) {
                    if(!owner.Edges.ContainsKey(edge.Key)) {
                        owner.Edges.Add(edge.Key, edge);
                    }
                    if (!owner.Vertices.ContainsKey(edge.Start.Index)) {
                        owner.Vertices.Add(edge.Start.Index, edge.Start);
                    }
                    if (!owner.Vertices.ContainsKey(edge.End.Index)) {
                        owner.Vertices.Add(edge.End.Index, edge.End);
                    }
                }
            }
            foreach(FaceGroup neighbour in Neighbours) {
                if(!visited.Contains(neighbour.Index)) {
                    result.Add(neighbour.Index);
                }
            }
            return result;
        }
    }

    class FaceSetBuilder {
        internal ZenviNia.Geometry.NodeOctree Octree;
        internal List<TopologyVertex> Vertices = new List<TopologyVertex>();
        internal List<IndexedFace> Faces = new List<IndexedFace>();

        internal FaceSetBuilder(double tolerance, BoundingBox bounds) {
            // Placeholder so the first real vertex gets index 1.
            Vertices.Add(null);
            Octree = new ZenviNia.Geometry.NodeOctree(tolerance, bounds);
        }

        internal TopologyVertex GetVertex(Point3d point) {
            return GetVertex(point, -1);
        }

        /// <summary>
        /// When the octree finds a point within tolerance, the existing vertex is returned and id
        /// is ignored. Otherwise the new vertex takes index Vertices.Count, so indices grow 1, 2,
        /// 3, and so on.
        /// </summary>
        internal TopologyVertex GetVertex(Point3d point, int id) {
            var node = Octree.findPoint(point);
            if (node != null) {
                return Vertices[node.Item];
            }
            TopologyVertex vertex = new TopologyVertex(Vertices.Count, point) { Id = id };
            Vertices.Add(vertex);
            Octree.addPoint(vertex.Index, point);
            return vertex;
        }

        internal IfcTessellatedFaceSet ToTessellatedFaceSet(DatabaseIfc db, List<int> stepIds, bool closed) {
            List<Point3d> points = new List<Point3d>();
            // Skipping the placeholder puts vertex k at points[k-1].
            foreach(TopologyVertex vertex in Vertices.Skip(1)) {
                points.Add(vertex.Point);
            }
            IfcCartesianPointList3D pointList = new IfcCartesianPointList3D(db, points);
            // The triangulated form is chosen when no face has more than three indices or any
            // void, which includes an empty Faces list. Only the first three indices of each face
            // are read.
            if (Faces.Where(x => x.Indices.Count > 3 || x.Voids.Count > 0).FirstOrDefault() == null) {
                List<Tuple<int, int, int>> triangles = Faces.ConvertAll(x => new Tuple<int,int,int>(x.Indices[0], x.Indices[1], x.Indices[2]));
                IfcTriangulatedFaceSet triangulated = new IfcTriangulatedFaceSet(pointList, triangles);
                // stepIds receives the point list and then the face set. The polygonal branch adds
                // each face's id between them.
                if (stepIds != null ) { 
                    stepIds.Add(pointList.StepId);
                    stepIds.Add(triangulated.StepId);
                }
                if (closed) {
                    triangulated.Closed = true;
                }
                return triangulated;
            } else {
                List<IfcIndexedPolygonalFace> polygons = Faces.ConvertAll(x => x.ToIfc(db));
                IfcPolygonalFaceSet polygonal = new IfcPolygonalFaceSet(pointList, polygons);
                if (closed) {
                    polygonal.Closed = true;
                }
                if (stepIds != null) {
                    stepIds.Add(pointList.StepId);
                    stepIds.AddRange(polygons.ConvertAll(x => x.StepId));
                    stepIds.Add(polygonal.StepId);
                }
                return polygonal;
            }
        }

        internal List<IfcFace> ToFaces(DatabaseIfc db) {
            List<IfcCartesianPoint> cartesianPoints = new List<IfcCartesianPoint>();
            // Slot 0 and padding keep cartesianPoints[i] aligned with vertex index i.
            cartesianPoints.Add(null);
            foreach (TopologyVertex vertex in Vertices.Skip(1)) {
                IfcCartesianPoint cartesianPoint = new IfcCartesianPoint(db, vertex.Point);
                while (cartesianPoints.Count <= vertex.Index) {
                    cartesianPoints.Add(null);
                }
                cartesianPoints[vertex.Index] = cartesianPoint;
            }

            List<IfcFace> result = new List<IfcFace>();
            foreach (IndexedFace face in Faces) {
                List<int> indices = face.Indices;
                List<IfcCartesianPoint> loopPoints = new List<IfcCartesianPoint>();
                // Starting from the last index drops consecutive repeats, including a closing
                // repeat of the first index. For example, [4,5,5,6,4] gives [5,6,4].
                int previous = indices.Last();
                foreach (int index in indices) {
                    if(previous != index) {
                        loopPoints.Add(cartesianPoints[index]);
                        previous = index;
                    }
                }
                // Faces left with fewer than three points after removing repeats are omitted from
                // the result.
                if (loopPoints.Count > 2) {
                    IfcFace ifcFace = new IfcFace(new IfcFaceOuterBound(new IfcPolyLoop(loopPoints), true));
                    foreach (List<int> voidIndices in face.Voids) {
                        // Void loops are mapped as given, without removing repeated indices.
                        IfcFaceBound bound = new IfcFaceBound(new IfcPolyLoop(voidIndices.Select(x => cartesianPoints[x])), true);
                        ifcFace.Bounds.Add(bound);
                    }
                    result.Add(ifcFace);
                }
            }
            return result;
        }
    }
}
