/*
 * Turns the joints and frames of a structural analysis model into a graph of Node objects, then
 * walks the closed loops of that graph to build face breps, loop curves, meshes, edge surfaces and
 * per-node tributary outlines that turn pressure definitions into nodal loads. initAll fills
 * _Nodes, which is indexed by joint ID, and links the nodes that share a frame; the builders call
 * it lazily through the _Set flag. Each loop walker marks the connection it leaves by in the
 * node's _States array, so within one pass a directed connection starts at most one loop.
 * removeAFs turns Processed marks back to Unset before a new pass and keeps Set marks.
 * createHorizontalBeamAFs marks boundary loops Set, fills _Vertices and stores face centroids in
 * _Center; assignTribLoadDefsToNodes calls it first and reads those results, and setNextNode
 * measures distances to _Vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using System.Drawing;
using Rhino.Display;
using Rhino.Commands;
using Rhino.Collections;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Models;
using ZenviNia.SolviFen;
using ZenviNia.Geometry;

namespace jalvoZo
{
    /// <summary>
    /// Holds the model, the node graph built from it and the options that steer the loop walks;
    /// _Nodes and the per-connection states persist between builder calls, so one call's marks
    /// affect the next.
    /// </summary>
    class TributaryMain
    {
        internal Polyline _LimitPolyline;
        /// <summary>
        /// When set, assignTribLoadDefsToNodes replaces each boundary outline point with its
        /// closest point on this curve instead of using the raw midpoint or node position.
        /// </summary>
        internal Curve _LimitCurve;
        internal Node _StartNode;
        internal Int32 _Level;
        /// <summary>
        /// Model the graph is built from; the walks fetch frames from it by the bay IDs stored on
        /// connections.
        /// </summary>
        internal StructureAnalysisModel _M;
        internal Boolean _OffsetBeams;
        internal Plane plane;
        /// <summary>
        /// Becomes true once initAll has run; the builders call initAll only while it is false.
        /// </summary>
        internal Boolean _Set;
        internal Boolean _PickNodes;
        internal Boolean _UseLimitCurve;
        /// <summary>
        /// When true, initAll links dangling nodes through unsetNode before the final traversal.
        /// </summary>
        internal Boolean _UnsetNodes;
        /// <summary>
        /// Largest edge count a loop may have to count as a face; the walks drop or reclassify
        /// longer loops, and unsetNode also uses it as a step limit.
        /// </summary>
        internal double _MaxBranchLevel;
        /// <summary>
        /// Indexed by joint ID, so slots for missing joints stay null and every loop below skips
        /// them.
        /// </summary>
        internal StructureArray<Node> _Nodes = new StructureArray<Node>(null, 0);
        /// <summary>
        /// Nodes on loops that createHorizontalBeamAFs classes as outlines; that method appends to
        /// this list and does not clear it.
        /// </summary>
        internal List<Node> _Vertices = new List<Node>();
        /// <summary>
        /// One unit scaled by mScaleToCAD; runParametric offers it as the default of the
        /// MinimumArea option.
        /// </summary>
        internal double _MinArea = 1 * ZenviNia.SolviFen.SolviFen.mScaleToCAD;

        /// <summary>
        /// Works on the given model itself, so the graph refers to the caller's joints and frames;
        /// with init true the graph is built at once, otherwise the first builder call builds it.
        /// </summary>
        internal TributaryMain(StructureAnalysisModel m, bool offsetBeams, bool init, bool unsetNodes, int maxBranchLevel)
        {
            _M = m;
            _OffsetBeams = offsetBeams;
            _UnsetNodes = unsetNodes;
            _MaxBranchLevel = maxBranchLevel;
            if (init)
                initAll();
        }
        /// <summary>
        /// Builds a separate model with m's tolerance that holds new frames made from the listed
        /// beams and the joints at their two ends, so loops are found only among the chosen beams.
        /// </summary>
        internal TributaryMain(List<IStructBeam> l, StructureAnalysisModel m, bool offsetBeams, bool init, bool unsetNodes, int maxBranchLevel)
        {
            _M = new StructureAnalysisModel(m.mData.mTolerance);
            _OffsetBeams = offsetBeams;
            _MaxBranchLevel = maxBranchLevel;
            _UnsetNodes = unsetNodes;
            for (Int32 i = 0; i < l.Count; i++)
            {
                // The frame is fetched from m by the beam's ID and a new SAPFrame is built from
                // it; only mNodes[0] and mNodes[1] get joints in the new model.
                SAPFrame o0 = m.mData.mFrames[l[i].ID];
                o0 = new SAPFrame(o0);
                Int32 i0 = o0.mNodes[0];
                // Joints are checked by ID before adding, so a joint shared by several listed
                // beams is not added a second time.
                if (_M.mData.mJoints[i0] == null)
                {
                    SAPNode n = new SAPNode(m.mData.mJoints[i0]);
                    _M.mData.mJoints.Add(n);
                }
                i0 = o0.mNodes[1];
                if (_M.mData.mJoints[i0] == null)
                {
                    SAPNode n = new SAPNode(m.mData.mJoints[i0]);
                    _M.mData.mJoints.Add(n);
                }
                _M.mData.mFrames.Add(o0);
            }
            if (init)
                initAll();
        }

        /// <summary>
        /// Asks for options on the command line, then optionally for a limiting outline and for two
        /// nodes, and finally rebuilds the graph through initAll.
        /// </summary>
        internal void runParametric()
        {
            OptionDouble n = new OptionDouble(_MinArea);
            GetOption go = new GetOption();
            int opOption3 = go.AddOptionDouble("MinimumArea", ref n);
            OptionToggle toggleSloped = new OptionToggle(_UseLimitCurve, "No", "Yes");
            OptionToggle toggleBeams = new OptionToggle(_PickNodes, "None", "Some");
            // The toggle shown as SetUnsetNodes sets _UseLimitCurve and the one shown as None sets
            // _PickNodes.
            int opOption1 = go.AddOptionToggle("SetUnsetNodes", ref toggleSloped);
            int opOption2 = go.AddOptionToggle("None", ref toggleBeams);
            // The loop keeps taking option clicks and ends on any other result, such as Enter or
            // cancel; the chosen values are read back from the option objects afterwards.
            while (go.Get() == GetResult.Option)
            { }
            _UseLimitCurve = toggleSloped.CurrentValue;
            _PickNodes = toggleBeams.CurrentValue;
            _MinArea = n.CurrentValue;

            if (_UseLimitCurve)
            {
                GetObject go0 = new GetObject();
                go0.DisablePreSelect();
                go0.SetCommandPrompt("Select limiting closed outline");
                go0.GeometryFilter = ObjectType.Curve;
                go0.Get();
                // _LimitCurve is replaced only when the pick succeeds, so a cancelled pick keeps
                // any earlier curve.
                if (go0.CommandResult() == Rhino.Commands.Result.Success)
                    _LimitCurve = go0.Object(0).Curve();
            }
            List<Int32> ids = new List<Int32>();
            if (_PickNodes)
            {
                GetObject go1 = new GetObject();
                go1.SetCommandPrompt("Select first node");
                go1.GeometryFilter = ObjectType.Point;
                go1.Get();
                // The node is recovered by parsing, against _M, the user string stored under
                // UserStringKeys.mKey on the picked point object.
                String s = go1.Object(0).Object().Attributes.GetUserString(UserStringKeys.mKey);
                SAPNode node = SAPNode.Parse(_M, s);
                ids.Add(node.ID);
                go1.DisablePreSelect();
                go1.SetCommandPrompt("Select second node");
                go1.Get();
                s = go1.Object(0).Object().Attributes.GetUserString(UserStringKeys.mKey);
                node = SAPNode.Parse(_M, s);
                ids.Add(node.ID);
            }
            // initAll runs even if the graph was already built, so _Nodes is replaced by a fresh
            // graph.
            initAll();
        }
        /// <summary>
        /// Rebuilds _Nodes from the joints, connects nodes along each frame, optionally links
        /// dangling nodes, then runs the getOuter expansion over all nodes; it returns true in
        /// every case.
        /// </summary>
        Boolean initAll()
        {
            _Set = true;
            // Last is treated as the highest joint index, so the array gets Last + 1 slots to
            // allow direct indexing by ID.
            Int32 maxanalysisnum = _M.mData.mJoints.Last;
            _Nodes = new StructureArray<Node>(null, maxanalysisnum + 1);
            for (int nt = 0; nt <= maxanalysisnum; nt++)
            {
                SAPNode n = _M.mData.mJoints[nt];
                if (n != null)
                    _Nodes[nt] = new Node(n.ID, n.Point);
            }
            // Frames are read from index 1; a dummy frame takes part only when _OffsetBeams is
            // true.
            for (Int32 b = 1; b <= _M.mData.mFrames.Last; b++)
            {
                SAPFrame bay = _M.mData.mFrames[b];
                if ((bay != null) && (!bay.mDummy || _OffsetBeams))
                {
                    Int32 i2 = 0;
                    
                    {
                        Int32 bpc = bay.mNodes.Length;
                        // A frame with intermediate nodes is linked pair by pair along mNodes and
                        // i2 ends at the last index, so its two end nodes are also linked directly
                        // below; a plain frame gets i2 = 1 and only the link between its two
                        // nodes. Example: mNodes {4, 9, 7} links 4–9, 9–7 and 4–7.
                        if (!bay.hasIntermediateNodes())
                            i2 = 1;
                        else
                        {
                            for (; i2 < bpc - 1; i2++)
                            {
                                Node aN = _Nodes[bay.mNodes[i2]];
                                Node aN0 = _Nodes[bay.mNodes[i2 + 1]];
                                if ((aN != null) && (aN0 != null))
                                {
                                    // Links are added in both directions and carry the frame ID,
                                    // which later walks use to fetch the frame's curve.
                                    aN.addConnection(aN0, bay.ID);
                                    aN0.addConnection(aN, bay.ID);
                                }
                            }
                        }
                    }
                    Node firstNode = _Nodes[bay.mNodes[0]];
                    Node farNode = _Nodes[bay.mNodes[i2]];
                    // The null checks cover frames whose joints have no slot filled in _Nodes.
                    if ((firstNode != null) && (farNode != null))
                    {
                        firstNode.addConnection(farNode, bay.ID);
                        farNode.addConnection(firstNode, bay.ID);
                    }
                }
            }
            Int32 cc = _Nodes.Last;
            //------- Calculate next node
            List<Int32> IDs = new List<Int32>();
            List<Int32> nextIndices = null;
            // With _UnsetNodes, a first expansion runs, every node with a single connection is
            // passed to unsetNode and all _Processed flags are cleared, so the expansion at the
            // end starts again from unprocessed nodes.
            if (_UnsetNodes)
            {
                for (Int32 cnt = 0; cnt <= cc; cnt++)
                {
                    Node n = _Nodes[cnt];
                    if ((n == null) || n._Processed)
                        continue;
                    // getOuter seeds an expansion: IDs grows as new neighbours are found and the
                    // inner loop keeps running over the growing list, skipping null or already
                    // processed nodes and adding only IDs not yet listed.
                    nextIndices = n.getOuter();
                    if (nextIndices == null)
                        continue;
                    IDs.AddRange(nextIndices);
                    for (Int32 i = 0; i < IDs.Count; i++)
                    {
                        n = _Nodes[IDs[i]];
                        if ((n == null) || n._Processed)
                            continue;
                        nextIndices = n.getOuter();
                        if (nextIndices == null)
                            continue;
                        for (Int32 j = 0; j < nextIndices.Count; j++)
                        {
                            if (!IDs.Contains(nextIndices[j]))
                                IDs.Add(nextIndices[j]);
                        }
                    }
                }
                String msg = "";
                for (Int32 cnt = 0; cnt <= cc; cnt++)
                {
                    Node n = _Nodes[cnt];
                    if (n == null)
                        continue;
                    // Only dangling nodes are handed to unsetNode; msg collects the ID text it
                    // returns.
                    if (n._Connected.Count == 1)
                        msg += unsetNode(n, 0);
                    n._Processed = false;
                }
                msg += "";
            }
            // The same expansion as above, run once more from every unprocessed node.
            for (Int32 cnt = 0; cnt <= cc; cnt++)
            {
                Node n = _Nodes[cnt];
                if ((n == null) || n._Processed)
                    continue;
                nextIndices = n.getOuter();
                if (nextIndices == null)
                    continue;
                IDs.AddRange(nextIndices);
                for (Int32 i = 0; i < IDs.Count; i++)
                {
                    n = _Nodes[IDs[i]];
                    if ((n == null) || n._Processed)
                        continue;
                    nextIndices = n.getOuter();
                    if (nextIndices == null)
                        continue;
                    for (Int32 j = 0; j < nextIndices.Count; j++)
                    {
                        if (!IDs.Contains(nextIndices[j]))
                            IDs.Add(nextIndices[j]);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Walks from the dangling node n through its single neighbour and onward while each
        /// reached node has more than one connection, at most up to _MaxBranchLevel; if the walk
        /// ends on another node within that limit, the two are linked and n is marked as a vertex.
        /// Returns the IDs of the dangling nodes it handled, each followed by ");".
        /// </summary>
        String unsetNode(Node n, Int32 stopID)
        {
            String msg = "";
            Node first = n._Connected[0]._Node;
            // The index returned for n on its neighbour selects the onward connection, the same
            // turning rule the loop walkers use.
            Int32 index = first.getConnectionIndex(n.ID);
            Int32 count = 1;
            Node next = first._Connected[index]._Node;
            Node prev = first;
            // count starts at 1. Example with _MaxBranchLevel 3: the walk can step on three more
            // times, leaving count at 4, and the link below is then skipped because count exceeds
            // the limit.
            while (next._Connected.Count > 1 && count <= _MaxBranchLevel)
            {
                count++;
                index = next.getConnectionIndex(prev.ID);
                prev = next;
                next = next._Connected[index]._Node;
            }
            // The end node is handled first, with stopID set to the first dangling node of the
            // chain (a stopID of 0 means this is the first call), so the recursion stops when it
            // reaches that node again.
            if (next.ID != n.ID && count <= _MaxBranchLevel)
            {
                if (next.ID != stopID)
                {
                    if (stopID > 0)
                        msg = unsetNode(next, stopID);
                    else
                        msg = unsetNode(next, n.ID);
                }
                // These added links carry bay ID 0 in place of a frame ID.
                n.addConnection(next, 0);
                next.addConnection(n, 0);
            }
            // n is marked as a vertex whether or not a link was added.
            n._IsVertex = true;
            return msg + n.ID.ToString() + ");";
        }

        /// <summary>
        /// Turns every Processed connection state back to Unset so a new loop walk can run; Set
        /// states stay, and slot 0 of _Nodes is not visited. Returns true in every case.
        /// </summary>
        internal Boolean removeAFs()
        {
            Int32 maxCount = _Nodes.Last + 1;
            for (Int32 cnt = 1; cnt < maxCount; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                Int32 cz = n._Connected.Count;
                for (Int32 nt = 0; nt < cz; nt++)
                {
                    if (n._States[nt] != ConnectionState.Processed)
                        continue;
                    n._States[nt] = ConnectionState.Unset;
                }
            }
            return true;
        }

        /// <summary>
        /// Linear search for the non-null node nearest pt; the first non-null slot seeds the
        /// minimum, null is returned when there is none, and a tie keeps the lower index.
        /// </summary>
        Node getClosestNode(Point3d pt)
        {
            Int32 count = _Nodes.Last + 1;
            Int32 cnt0 = 0;
            for (; cnt0 < count; cnt0++)
            {
                if (_Nodes[cnt0] == null)
                    continue;
                break;
            }
            if (cnt0 >= count)
                return null;
            Node aN0 = _Nodes[cnt0];
            Double minDist = pt.DistanceTo(aN0.Position);
            cnt0++;
            for (; cnt0 < count; cnt0++)
            {
                if (_Nodes[cnt0] == null)
                    continue;
                Double l = pt.DistanceTo(_Nodes[cnt0].Position);
                if (l < minDist)
                {
                    aN0 = _Nodes[cnt0];
                    minDist = l;
                }
            }
            return aN0;
        }

        /// <summary>
        /// The same nearest search over _Vertices, returning null when the list holds no node.
        /// </summary>
        Node getClosestVertex(Point3d pt)
        {
            Int32 count = _Vertices.Count;
            Int32 cnt0 = 0;
            for (; cnt0 < count; cnt0++)
            {
                if (_Vertices[cnt0] == null)
                    continue;
                break;
            }
            if (cnt0 >= count)
                return null;
            Node aN0 = _Vertices[cnt0];
            Double minDist = pt.DistanceTo(aN0.Position);
            cnt0++;
            for (; cnt0 < count; cnt0++)
            {
                if (_Vertices[cnt0] == null)
                    continue;
                Double l = pt.DistanceTo(_Vertices[cnt0].Position);
                if (l < minDist)
                {
                    aN0 = _Vertices[cnt0];
                    minDist = l;
                }
            }
            return aN0;
        }

        /// <summary>
        /// Walks every loop of the graph once. Loops with 2 to _MaxBranchLevel edges become planar
        /// breps whose centroid is stored for each of their connections; other loops are marked Set
        /// and their nodes recorded as vertices with ring neighbours. Example with _MaxBranchLevel
        /// 4: a 4-edge bay becomes a brep, a 12-edge loop is marked Set. max is the tolerance
        /// handed to CreatePlanarBreps.
        /// </summary>
        internal List<Brep> createHorizontalBeamAFs(Double max)
        {
            if (!_Set)
                initAll();
            List<Brep> breps = new List<Brep>();
            // Clears Processed marks from earlier walks; Set marks from an earlier call stay, so
            // those connections are not walked again.
            Boolean b0 = removeAFs();
            Int32 cc = _Nodes.Last + 1;
            for (Int32 cnt = 1; cnt < cc; cnt++)
            {
                Node n = _Nodes[cnt];
                // Nodes with a single connection start no loop, though a loop started elsewhere
                // may pass through them.
                if ((n == null) || (n._Connected.Count == 1))
                    continue;
                Int32 bc = n._Connected.Count;
                for (Int32 c = 0; c < bc; c++)
                {
                    // Only Unset connections start a walk, so each loop is found once, from
                    // whichever of its nodes is reached first.
                    if (n._States[c] != ConnectionState.Unset)
                        continue;
                    List<Node> ns = new List<Node>();
                    List<Int32> indices = new List<Int32>();
                    List<Point3d> l = new List<Point3d>();
                    
                    Node aNPrev = n;
                    l.Add(n.Position);
                    Node a0 = n._Connected[c]._Node;
                    n._States[c] = ConnectionState.Processed;
                    Int32 areaCount = 1;
                    ns.Add(n);
                    indices.Add(c);
                    // The walk turns at each node by the connection index returned for the node it
                    // came from, marks that connection Processed and records it, until it is back
                    // at n; areaCount ends as the number of edges.
                    while (a0.ID != n.ID)
                    {
                        l.Add(a0.Position);
                        Int32 cs1 = a0.getConnectionIndex(aNPrev.ID);
                        a0._States[cs1] = ConnectionState.Processed;
                        ns.Add(a0);
                        indices.Add(cs1);
                        aNPrev = a0;
                        a0 = a0._Connected[cs1]._Node;
                        areaCount++;
                    }
                    if (areaCount > _MaxBranchLevel || areaCount < 2)
                    {
                        for (Int32 i = 0; i < ns.Count; i++)
                        {
                            Node v = ns[i];
                            // Set keeps these connections out of later walks, because removeAFs
                            // resets only Processed, and it tells assignTribLoadDefsToNodes to
                            // build the outline from edge midpoints there.
                            v._States[indices[i]] = ConnectionState.Set;
                            v._IsVertex = true;
                            _Vertices.Add(v);
                            // _Neighbours[0] and [1] are the previous and next nodes along the
                            // loop, wrapping at both ends of the list.
                            if (i > 0)
                                v._Neighbours[0] = ns[i - 1];
                            else
                                v._Neighbours[0] = ns[ns.Count - 1];
                            if (i + 1 < ns.Count)
                                v._Neighbours[1] = ns[i + 1];
                            else
                                v._Neighbours[1] = ns[0];
                        }
                    }
                    else
                    {
                        // The start point is repeated to close the polyline, and all points are
                        // projected onto a fitted plane so CreatePlanarBreps receives a planar
                        // curve.
                        l.Add(n.Position);
                        Plane plane;
                        Plane.FitPlaneToPoints(l, out plane);
                        for (Int32 lcnt = 0; lcnt < l.Count; lcnt++)
                            l[lcnt] = plane.ClosestPoint(l[lcnt]);
                        Polyline p = new Polyline(l);
                        Brep[] brps = Brep.CreatePlanarBreps(new Rhino.Collections.CurveList() { new PolylineCurve(p) }, max);
                        if (brps != null)
                        {
                            // Only the first brep is kept; its area centroid is stored in _Center
                            // at the connection index each node used, which is where
                            // assignTribLoadDefsToNodes reads it.
                            breps.Add(brps[0]);
                            Point3d center = AreaMassProperties.Compute(brps[0]).Centroid;
                            for (Int32 i = 0; i < ns.Count; i++)
                            {
                                ns[i]._Center[indices[i]] = center;
                            }
                        }
                    }
                }
            }
            return breps;
        }
        /// <summary>
        /// Gives each non-vertex node its distance to the nearest vertex, scales all distances by
        /// the largest and squares them, then sets DeflMomentRatio to the largest such value among
        /// each node's neighbours. Returns false when the largest distance is 0, which includes the
        /// case of no non-vertex nodes.
        /// </summary>
        internal Boolean setNextNode()
        {
            Int32 maxCount = _Nodes.Last + 1;
            Double max = 0;
            for (Int32 cnt = 0; cnt < maxCount; cnt++)
            {
                Node n = _Nodes[cnt];
                if ((n == null) || n._IsVertex)
                    continue;
                Point3d c0 = n.Position;
                Point3d c1 = getClosestVertex(c0).Position;
                n.DistLastNode = c1.DistanceTo(c0);
                if (n.DistLastNode > max)
                    max = n.DistLastNode;
            }
            if (max == 0)
                return false;
            else
            {
                // The scaling also runs over vertices, whose DistLastNode is not recomputed above.
                for (Int32 cnt = 0; cnt < maxCount; cnt++)
                {
                    Node n = _Nodes[cnt];
                    if (n == null)
                        continue;
                    // Example: with max 4, a distance of 2 becomes 0.5 and then 0.25, while the
                    // farthest node gets 1.
                    n.DistLastNode = n.DistLastNode / max;
                    n.DistLastNode = n.DistLastNode * n.DistLastNode;
                }
                for (Int32 cnt = 0; cnt < maxCount; cnt++)
                {
                    Node n0 = _Nodes[cnt];
                    if (n0 == null)
                        continue;
                    Int32 cz = n0._Connected.Count;
                    n0.DeflMomentRatio = 0;
                    for (Int32 nt = 0; nt < cz; nt++)
                    {
                        Double d = n0._Connected[nt]._Node.DistLastNode;
                        if (d > n0.DeflMomentRatio)
                            n0.DeflMomentRatio = d;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns one joined PolyCurve per face loop, built by getLoopCurves.
        /// </summary>
        internal List<Curve> createDesignCurves(Double max)
        {
            return getLoopCurves(max);
        }
        /// <summary>
        /// Adds one mesh vertex per node and turns each loop of 3 to 6 edges into faces: triangles
        /// and quads directly, a pentagon into a triangle plus a quad, a hexagon into two quads;
        /// loops of other sizes add no face.
        /// </summary>
        internal Mesh createMesh(Double max)
        {
            Mesh mesh = new Mesh();
            if (!_Set)
                initAll();
            removeAFs();

            Int32 maxCount = _Nodes.Last + 1;
            // Maps a node ID to its mesh vertex index; slot 0 is never filled and stays 0.
            Int32[] indices = new Int32[maxCount];
            for (Int32 cnt = 1; cnt < maxCount; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                indices[cnt] = mesh.Vertices.Count;
                mesh.Vertices.Add(n.Position);
            }
            for (Int32 cnt = 1; cnt < maxCount; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                Int32 cz = n._Connected.Count;
                for (Int32 nt = 0; nt < cz; nt++)
                {
                    List<Int32> l = new List<Int32>();
                    if (n._States[nt] != ConnectionState.Unset)
                        continue;
                    Node aNPrev = n;
                    Node n0 = n._Connected[nt]._Node;
                    n._States[nt] = ConnectionState.Processed;
                    Int32 eCount = 1;
                    List<Point3d> aNs = new List<Point3d>();
                    aNs.Add(n.Position);
                    l.Add(indices[n.ID]);
                    // The same walk as in the other builders; l gathers mesh vertex indices and
                    // aNs positions in loop order, and eCount counts the edges.
                    while (n0.ID != n.ID)
                    {
                        Int32 nt0 = n0.getConnectionIndex(aNPrev.ID);
                        n0._States[nt0] = ConnectionState.Processed;
                        l.Add(indices[n0.ID]);
                        aNs.Add(n0.Position);
                        aNPrev = n0;
                        n0 = n0._Connected[nt0]._Node;
                        eCount++;
                    }
                    if (eCount == 4)
                        mesh.Faces.AddFace(l[0], l[1], l[2], l[3]);
                    else if (eCount == 3)
                        mesh.Faces.AddFace(l[0], l[1], l[2]);
                    else if (eCount == 5)
                    {
                        // Shortest-edge search: the closing edge from aNs[4] to aNs[0] seeds min
                        // with cs 0, and cs k > 0 stands for the edge from aNs[k-1] to aNs[k].
                        // Example: a closing edge of 5 and edges of 3, 4, 2 and 6 from 0–1 to 3–4
                        // end with cs 3, the edge from aNs[2] to aNs[3].
                        Double min = aNs[0].DistanceTo(aNs[aNs.Count - 1]);
                        Int32 cs = 0;
                        for (Int32 cnt0 = 1; cnt0 < aNs.Count; cnt0++)
                        {
                            Double l2 = aNs[cnt0].DistanceTo(aNs[cnt0 - 1]);
                            if (l2 < min)
                            {
                                min = l2;
                                cs = cnt0;
                            }
                        }
                        // Each branch compares the calcAngleBetweenVectors result at the two
                        // vertices next to the shortest edge's ends, taken between the directions
                        // to those ends, and picks one of two triangle-plus-quad splits from that
                        // comparison.
                        if (cs == 0)
                        {
                            Vector3d v = aNs[4] - aNs[1];
                            Vector3d v0 = aNs[0] - aNs[1];
                            Double min0 = BasicOpenNurbs.calcAngleBetweenVectors(v, v0);
                            Vector3d v1 = aNs[4] - aNs[3];
                            v0 = aNs[0] - aNs[3];
                            if (BasicOpenNurbs.calcAngleBetweenVectors(v1, v0) > min0)
                            {
                                mesh.Faces.AddFace(l[0], l[3], l[4]);
                                mesh.Faces.AddFace(l[0], l[1], l[2], l[3]);
                            }
                            else
                            {
                                mesh.Faces.AddFace(l[0], l[1], l[4]);
                                mesh.Faces.AddFace(l[1], l[2], l[3], l[4]);
                            }
                        }
                        else if (cs == 1)
                        {
                            Vector3d v = aNs[0] - aNs[2];
                            Vector3d v0 = aNs[1] - aNs[2];
                            Double min0 = BasicOpenNurbs.calcAngleBetweenVectors(v, v0);
                            Vector3d v1 = aNs[0] - aNs[4];
                            v0 = aNs[1] - aNs[4];
                            if (BasicOpenNurbs.calcAngleBetweenVectors(v1, v0) > min0)
                            {
                                mesh.Faces.AddFace(l[1], l[4], l[0]);
                                mesh.Faces.AddFace(l[1], l[2], l[3], l[4]);
                            }
                            else
                            {
                                mesh.Faces.AddFace(l[1], l[2], l[3]);
                                mesh.Faces.AddFace(l[3], l[4], l[0], l[1]);
                            }
                        }
                        else if (cs == 2)
                        {
                            Vector3d v = aNs[1] - aNs[3];
                            Vector3d v0 = aNs[2] - aNs[3];
                            Double min0 = BasicOpenNurbs.calcAngleBetweenVectors(v, v0);
                            Vector3d v1 = aNs[1] - aNs[0];
                            v0 = aNs[2] - aNs[0];
                            if (BasicOpenNurbs.calcAngleBetweenVectors(v1, v0) > min0)
                            {
                                mesh.Faces.AddFace(l[2], l[0], l[1]);
                                mesh.Faces.AddFace(l[2], l[3], l[4], l[0]);
                            }
                            else
                            {
                                mesh.Faces.AddFace(l[2], l[3], l[4]);
                                mesh.Faces.AddFace(l[4], l[0], l[1], l[2]);
                            }
                        }
                        else if (cs == 3)
                        {
                            Vector3d v = aNs[2] - aNs[4];
                            Vector3d v0 = aNs[3] - aNs[4];
                            Double min0 = BasicOpenNurbs.calcAngleBetweenVectors(v, v0);
                            Vector3d v1 = aNs[2] - aNs[1];
                            v0 = aNs[3] - aNs[1];
                            if (BasicOpenNurbs.calcAngleBetweenVectors(v1, v0) > min0)
                            {
                                mesh.Faces.AddFace(l[3], l[1], l[2]);
                                mesh.Faces.AddFace(l[3], l[4], l[0], l[1]);
                            }
                            else
                            {
                                mesh.Faces.AddFace(l[3], l[4], l[0]);
                                mesh.Faces.AddFace(l[0], l[1], l[2], l[3]);
                            }
                        }
                        else
                        {
                            Vector3d v = aNs[3] - aNs[0];
                            Vector3d v0 = aNs[4] - aNs[0];
                            Double min0 = BasicOpenNurbs.calcAngleBetweenVectors(v, v0);
                            Vector3d v1 = aNs[3] - aNs[2];
                            v0 = aNs[4] - aNs[2];
                            if (BasicOpenNurbs.calcAngleBetweenVectors(v1, v0) > min0)
                            {
                                mesh.Faces.AddFace(l[4], l[2], l[3]);
                                mesh.Faces.AddFace(l[4], l[0], l[1], l[2]);
                            }
                            else
                            {
                                mesh.Faces.AddFace(l[4], l[0], l[1]);
                                mesh.Faces.AddFace(l[1], l[2], l[3], l[4]);
                            }
                        }
                    }
                    else if (eCount == 6)
                    {
                        // The first point is repeated to close the curve; a non-planar hexagon is
                        // projected onto a fitted plane, and left as it is when the fit fails.
                        aNs.Add(aNs[0]);
                        PolylineCurve pc1 = new PolylineCurve(aNs);
                        if (!pc1.IsPlanar())
                        {
                            Plane fit = Plane.WorldXY;
                            if (Plane.FitPlaneToPoints(aNs, out fit) != PlaneFitResult.Failure)
                            {
                                for (Int32 cnt0 = 0; cnt0 < aNs.Count; cnt0++)
                                    aNs[cnt0] = fit.ClosestPoint(aNs[cnt0]);
                            }
                            pc1 = new PolylineCurve(aNs);
                        }
                        Brep[] breps = Brep.CreatePlanarBreps(new Rhino.Collections.CurveList() { pc1 });
                        if ((breps != null) && (breps.Length > 0))
                        {
                            AreaMassProperties amp = AreaMassProperties.Compute(breps[0]);
                            if (amp != null)
                            {
                                Point3d center = amp.Centroid;
                                // Three splits are scored: for each main diagonal 0–3, 1–4 and
                                // 2–5, its intersection with another diagonal is measured against
                                // the centroid, and the diagonal whose point lies nearest wins; a
                                // pair Intersection.LineLine cannot intersect leaves that case
                                // out.
                                Line l1 = new Line(aNs[0], aNs[3]);
                                Line l2 = new Line(aNs[2], aNs[4]);
                                Double min = Double.MaxValue;
                                Double cut0, cut1;
                                Int32 joinCase = 0;
                                if (Intersection.LineLine(l1, l2, out cut0, out cut1))
                                    min = l1.PointAt(cut0).DistanceTo(center);
                                l1 = new Line(aNs[1], aNs[4]);
                                l2 = new Line(aNs[3], aNs[5]);
                                if (Intersection.LineLine(l1, l2, out cut0, out cut1))
                                {
                                    Double dist = l1.PointAt(cut0).DistanceTo(center);
                                    if (dist < min)
                                    {
                                        min = dist;
                                        joinCase = 1;
                                    }
                                }
                                l1 = new Line(aNs[2], aNs[5]);
                                l2 = new Line(aNs[4], aNs[0]);
                                if (Intersection.LineLine(l1, l2, out cut0, out cut1))
                                {
                                    Double dist = l1.PointAt(cut0).DistanceTo(center);
                                    if (dist < min)
                                        joinCase = 2;
                                }
                                // The chosen diagonal cuts the hexagon into two quads; joinCase 0
                                // stays when neither other case scores nearer.
                                if (joinCase == 0)
                                {
                                    mesh.Faces.AddFace(l[0], l[1], l[2], l[3]);
                                    mesh.Faces.AddFace(l[3], l[4], l[5], l[0]);
                                }
                                else if (joinCase == 1)
                                {
                                    mesh.Faces.AddFace(l[1], l[2], l[3], l[4]);
                                    mesh.Faces.AddFace(l[4], l[5], l[0], l[1]);
                                }
                                else if (joinCase == 2)
                                {
                                    mesh.Faces.AddFace(l[2], l[3], l[4], l[5]);
                                    mesh.Faces.AddFace(l[5], l[0], l[1], l[2]);
                                }
                            }
                        }
                    }
                }
            }
            return mesh;
        }

        /// <summary>
        /// The meaning of each argument is defined by Utils.Loops.createLoopSurface. Note that minArea
        /// is passed to getFrameLoops as its third value.
        /// </summary>
        internal List<Brep> createSurfaces(double tolerance, double angleTolerance, double maxArea, double inset, double minArea, double planarTolerance)
        {
            return buildSurfaces(tolerance, angleTolerance, maxArea, inset, minArea, planarTolerance);
        }

        /// <summary>
        /// minArea is passed to getFrameLoops as its third value. maxArea and inset go only to
        /// createLoopCurve.
        /// </summary>
        internal List<Curve> createCurves(double tolerance, double angleTolerance, double maxArea, double minArea, double inset)
        {
            return buildCurves(tolerance, angleTolerance, maxArea, minArea, inset);
        }

        /// <summary>
        /// Forwards to collectGeometry; alternate is the include flag for the first loop met from
        /// each start node.
        /// </summary>
        internal List<GeometryBase> createGeometry(bool alternate, int level, bool surfaces, double tolerance)
        {
            return buildGeometry(alternate, level, surfaces, tolerance);
        }

        private List<GeometryBase> buildGeometry(bool alternate, int level, bool surfaces, double tolerance)
        {
            return collectGeometry(alternate, level, surfaces, tolerance);
        }

        /// <summary>
        /// Turns each loop from getFrameLoops into one curve through Utils.Loops.createLoopCurve;
        /// loops for which it returns null are dropped.
        /// </summary>
        private List<Curve> buildCurves(double tolerance, double angleTolerance, double maxArea, double minArea, double inset)
        {
            List<Curve> curves = new List<Curve>();
            foreach (List<Curve> loop in getFrameLoops(tolerance, angleTolerance, minArea))
            {
                Curve crv = Utils.Loops.createLoopCurve(loop, tolerance, angleTolerance, minArea, maxArea, inset);
                if (crv == null)
                    continue;
                curves.Add(crv);
            }
            return curves;
        }

        /// <summary>
        /// Builds one Brep per loop from getFrameLoops through Utils.Loops.createLoopSurface, which
        /// also receives planarTolerance; null results are dropped.
        /// </summary>
        private List<Brep> buildSurfaces(double tolerance, double angleTolerance, double maxArea, double inset, double minArea, double planarTolerance)
        {
            List<Brep> breps = new List<Brep>();
            List<List<Curve>> loops = getFrameLoops(tolerance, angleTolerance, minArea);
            for (Int32 i = 0; i < loops.Count; i++)
            {
                Brep brep = Utils.Loops.createLoopSurface(loops[i], tolerance, angleTolerance, minArea, maxArea, inset, planarTolerance);
                if (brep != null)
                    breps.Add(brep);
            }
            return breps;
        }

        /// <summary>
        /// Walks each loop once and returns, for loops of at most _MaxBranchLevel edges, the Curve
        /// of every frame along it in walk order. Longer loops are still walked and marked, only
        /// not returned, and the curves are not reoriented, so their directions follow the frames.
        /// </summary>
        private List<List<Curve>> getFrameLoops(double tolerance, double angleTolerance, double minArea)
        {
            if (!_Set)
                initAll();
            removeAFs();
            List<List<Curve>> loops = new List<List<Curve>>();
            Int32 cc = _Nodes.Last + 1;
            for (Int32 cnt = 1; cnt < cc; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                Int32 bc = n._Connected.Count;
                for (Int32 c = 0; c < bc; c++)
                {
                    if (n._States[c] != ConnectionState.Unset)
                        continue;
                    List<Curve> curves = new List<Curve>();
                    Node n0 = n;
                    Connection con = n._Connected[c];
                    Node n1 = con._Node;
                    n._States[c] = ConnectionState.Processed;
                    Curve crv = _M.mData.mFrames[con._IDBay].Curve;
                    Int32 count = 1;
                    curves.Add(crv);
                    while (n1.ID != n.ID)
                    {
                        Int32 cs = n1.getConnectionIndex(n0.ID);
                        n1._States[cs] = ConnectionState.Processed;
                        crv = _M.mData.mFrames[n1._Connected[cs]._IDBay].Curve;
                        curves.Add(crv);
                        n0 = n1;
                        n1 = n1._Connected[cs]._Node;
                        count++;
                    }
                    if (count <= _MaxBranchLevel)
                        loops.Add(curves);
                }
            }
            return loops;
        }

        /// <summary>
        /// Like getFrameLoops, but copies each frame curve, reverses the copy when its end is
        /// nearer the node it is walked from, and appends it to one PolyCurve per loop, so the
        /// segments run head to tail in walk order.
        /// </summary>
        private List<Curve> getLoopCurves(Double max)
        {
            if (!_Set)
                initAll();
            removeAFs();
            List<Curve> curves = new List<Curve>();
            Int32 cc = _Nodes.Last + 1;
            for (Int32 cnt = 1; cnt < cc; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                Int32 bc = n._Connected.Count;
                for (Int32 c = 0; c < bc; c++)
                {
                    if (n._States[c] != ConnectionState.Unset)
                        continue;
                    PolyCurve pc = new PolyCurve();
                    Node n0 = n;
                    Connection con = n._Connected[c];
                    Node n1 = con._Node;
                    n._States[c] = ConnectionState.Processed;
                    Curve crv = _M.mData.mFrames[con._IDBay].Curve.DuplicateCurve();
                    Int32 count = 1;
                    // Example: walking from a node at (0,0,0) along a curve from (5,0,0) to
                    // (0,0,0), the end is nearer, so the copy is reversed to start at the node.
                    if (crv.PointAtStart.DistanceTo(n.Position) > crv.PointAtEnd.DistanceTo(n.Position))
                        crv.Reverse();
                    pc.Append(crv);
                    while (n1.ID != n.ID)
                    {
                        Int32 cs = n1.getConnectionIndex(n0.ID);
                        n1._States[cs] = ConnectionState.Processed;
                        crv = _M.mData.mFrames[n1._Connected[cs]._IDBay].Curve.DuplicateCurve();
                        if (crv.PointAtStart.DistanceTo(n1.Position) > crv.PointAtEnd.DistanceTo(n1.Position))
                            crv.Reverse();
                        pc.Append(crv);
                        n0 = n1;
                        n1 = n1._Connected[cs]._Node;
                        count++;
                    }
                    if (count <= _MaxBranchLevel)
                        curves.Add(pc);
                }
            }
            return curves;
        }

        /// <summary>
        /// Starts the alternating walk from connection 0 of every node from slot 1 up; connections
        /// already covered by earlier walks return at once.
        /// </summary>
        private List<GeometryBase> collectGeometry(bool alternate, int level, bool surfaces, double tolerance)
        {
            if (!_Set)
                initAll();
            removeAFs();
            List<GeometryBase> geometry = new List<GeometryBase>();
            Int32 cc = _Nodes.Last + 1;
            for (Int32 cnt = 1; cnt < cc; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                collectLoopGeometry(n, 0, alternate, level, ref geometry, surfaces);
            }
            return geometry;
        }

        /// <summary>
        /// Walks the loop leaving n by connection index, outputs it when include is true, then
        /// recurses into the loops around it with the flag flipped, so neighbouring loops alternate
        /// between output and skipped. Recursion ends because each call either returns on a
        /// non-Unset state or first marks at least that connection Processed.
        /// </summary>
        private void collectLoopGeometry(Node n, int index, bool include, int level, ref List<GeometryBase> geometry, bool surfaces)
        {
            if (n._States[index] != ConnectionState.Unset)
                return;
            Node n0 = n;
            Connection con = n._Connected[index];
            Node n1 = con._Node;
            n._States[index] = ConnectionState.Processed;
            List<Node> nodes = new List<Node>();
            List<Int32> indices = new List<Int32>();
            if (include)
            {
                Int32 count = 1;
                List<Curve> curves = new List<Curve>();
                Curve crv = _M.mData.mFrames[con._IDBay].Curve;
                curves.Add(crv);
                while (n1.ID != n.ID)
                {
                    Int32 cs = n1.getConnectionIndex(n0.ID);
                    nodes.Add(n1);
                    // For each node passed, the connection after the one just used, wrapping to 0,
                    // is noted as the start of a neighbouring loop at that node.
                    if (cs == n1._Connected.Count - 1)
                        indices.Add(0);
                    else
                        indices.Add(cs + 1);
                    n1._States[cs] = ConnectionState.Processed;
                    crv = _M.mData.mFrames[n1._Connected[cs]._IDBay].Curve;
                    curves.Add(crv);
                    n0 = n1;
                    n1 = n1._Connected[cs]._Node;
                    count++;
                }
                if (count <= _MaxBranchLevel)
                {
                    if (surfaces)
                    {
                        // With fewer than 5 edges, CreateEdgeSurface takes the loop's curves as
                        // they are.
                        if (count < 5)
                        {
                            Brep brep = Brep.CreateEdgeSurface(curves);
                            if (brep != null)
                                geometry.Add(brep);
                        }
                        else
                        {
                            // Five or more edges are grouped into four sides for
                            // CreateEdgeSurface: count/4 edges per side, and the first count%4
                            // sides take one more. Example: 7 edges give sides of 2, 2, 2 and 1,
                            // and each 2-edge side is joined into one curve.
                            Int32 remainder = 0;
                            Int32 quotient = Math.DivRem(count, 4, out remainder);
                            List<Curve> edges = new List<Curve>();
                            Int32 position = 0;
                            for (Int32 side = 0; side < 4; side++)
                            {
                                Int32 segments = quotient;
                                if (side < remainder)
                                    segments++;
                                if (segments < 2)
                                    edges.Add(curves[position++]);
                                else
                                {
                                    List<Curve> joined = new List<Curve>();
                                    for (Int32 j = 0; j < segments; j++)
                                        joined.Add(curves[position++]);
                                    edges.Add(Curve.JoinCurves(joined)[0]);
                                }
                            }
                            Brep brep = Brep.CreateEdgeSurface(edges);
                            if (brep != null)
                                geometry.Add(brep);
                        }
                    }
                    else
                        geometry.Add(Curve.JoinCurves(curves)[0]);
                }
                // Loops at the visited nodes are walked with include false: marked but not output,
                // and their own neighbours then get include true.
                for (Int32 i = 0; i < nodes.Count; i++)
                    collectLoopGeometry(nodes[i], indices[i], false, level, ref geometry, surfaces);
            }
            else
            {
                // A skipped loop is still marked and its turning indices noted, so its neighbours
                // can be tried with include true.
                while (n1.ID != n.ID)
                {
                    Int32 cs = n1.getConnectionIndex(n0.ID);
                    nodes.Add(n1);
                    if (cs == n1._Connected.Count - 1)
                        indices.Add(0);
                    else
                        indices.Add(cs + 1);
                    n1._States[cs] = ConnectionState.Processed;
                    n0 = n1;
                    n1 = n1._Connected[cs]._Node;
                }
                for (Int32 i = 0; i < nodes.Count; i++)
                    collectLoopGeometry(nodes[i], indices[i], true, level, ref geometry, surfaces);
            }
            // Finally the next connection of n itself is tried with the flag flipped, wrapping
            // from the last index to 0.
            if (index == n._Connected.Count - 1)
                collectLoopGeometry(n, 0, !include, level, ref geometry, surfaces);
            else
                collectLoopGeometry(n, index + 1, !include, level, ref geometry, surfaces);
        }

        /// <summary>
        /// For every node with exactly four connections, adds to doc a line of the given length
        /// along an upward-facing normal estimate: the unit directions to connections 0 and 2 and
        /// to 1 and 3 are averaged pairwise, each average is turned upward, and the two are
        /// averaged again. Returns true in every case.
        /// </summary>
        internal Boolean addNormals(double length, RhinoDoc doc)
        {
            Int32 maxCount = _Nodes.Last + 1;
            for (Int32 cnt = 0; cnt < maxCount; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null || n._Connected.Count != 4)
                    continue;
                Point3d p = n.Position;
                Vector3d v0 = n._Connected[0]._Node.Position - p;
                Vector3d v2 = n._Connected[2]._Node.Position - p;
                Vector3d v1 = n._Connected[1]._Node.Position - p;
                Vector3d v3 = n._Connected[3]._Node.Position - p;
                v0.Unitize();
                v2.Unitize();
                v1.Unitize();
                v3.Unitize();
                Vector3d a = (v0 + v2) / 2;
                Vector3d b = (v1 + v3) / 2;
                a.Unitize();
                b.Unitize();
                // Each pair average is turned to Z ≥ 0 before the final average, so the two do not
                // cancel by facing opposite ways.
                if (a.Z < 0)
                    a.Reverse();
                if (b.Z < 0)
                    b.Reverse();
                Vector3d normal = (a + b) / 2;
                normal.Unitize();
                if (normal.Z < 0)
                    normal.Reverse();
                doc.Objects.AddCurve(new LineCurve(p, p + normal * length));
            }
            return true;
        }

        /// <summary>
        /// Rebuilds _Nodes from the joints with a fitted plane per node, links each node to the
        /// nodes adjacent through its frames, and sizes each _States array one longer than its
        /// connection list.
        /// </summary>
        private void computePlanes(Double scale)
        {
            Int32 cc = _M.mData.mJoints.Last;
            _Nodes = new StructureArray<Node>(null, cc + 1);
            Int32 qc = 0;
            SAPNode sn = null;
            for (; qc <= cc; qc++)
            {
                sn = _M.mData.mJoints[qc];
                if (sn != null)
                    break;
            }
            // The first non-null joint seeds the bounds; a coordinate can update only one of min
            // or max per axis, which holds because every start value is already a joint
            // coordinate.
            Point3d oo = sn.Point;
            Double xmin = oo.X;
            Double xmax = oo.X;
            Double ymin = oo.Y;
            Double ymax = oo.Y;
            Double zmin = oo.Z;
            Double zmax = oo.Z;
            qc++;
            for (; qc <= cc; qc++)
            {
                sn = _M.mData.mJoints[qc];
                if (sn != null)
                {
                    oo = sn.Point;
                    if (oo.X < xmin)
                        xmin = oo.X;
                    else if (oo.X > xmax)
                        xmax = oo.X;
                    if (oo.Y < ymin)
                        ymin = oo.Y;
                    else if (oo.Y > ymax)
                        ymax = oo.Y;
                    if (oo.Z < zmin)
                        zmin = oo.Z;
                    else if (oo.Z > zmax)
                        zmax = oo.Z;
                }
            }
            Point3d center = new Point3d((xmin + xmax) / 2, (ymin + ymax) / 2, (zmin + zmax) / 2);
            List<Int32>[] ncs = new List<Int32>[cc + 1];
            List<Int32>[] ccs = new List<Int32>[cc + 1];
            for (Int32 cnt = 0; cnt <= cc; cnt++)
            {
                SAPNode n = _M.mData.mJoints[cnt];
                if (n == null)
                    continue;
                Int32 cz1, cz;
                Point3d c1 = n.Point;
                cz = n.mFrameIds.Count;
                List<Int32> nextIDs = new List<Int32>();
                List<Int32> ccIDs = new List<Int32>();
                
                for (Int32 nt0 = 0; nt0 < cz; nt0++)
                {
                    SAPFrame bay0 = _M.mData.mFrames[n.mFrameIds[nt0]];
                    if (bay0 == null)
                        continue;
                    // Neighbour IDs are gathered across all frames at the joint without repeats;
                    // ccIDs holds, at the same index, the frame through which each neighbour was
                    // first found.
                    List<Int32> nc0 = bay0.adjacentNodes(cnt);
                    cz1 = nc0.Count;
                    for (Int32 nt00 = 0; nt00 < cz1; nt00++)
                    {
                        if (nextIDs.Contains(nc0[nt00]))
                            continue;
                        nextIDs.Add(nc0[nt00]);
                        ccIDs.Add(bay0.ID);
                    }
                }
                ncs[cnt] = nextIDs;
                ccs[cnt] = ccIDs;
                List<Point3d> pts = new List<Point3d>();
                cz = nextIDs.Count;
                for (Int32 b0 = 0; b0 < cz; b0++)
                {
                    n = _M.mData.mJoints[nextIDs[b0]];
                    if (n == null)
                        continue;
                    Point3d pt1 = n.Point;
                    if (pt1 != Point3d.Unset)
                        pts.Add(pt1);
                }
                // The joint itself is added so the plane is fitted to it and its neighbours
                // together.
                pts.Add(c1);

                Plane plane;
                Plane.FitPlaneToPoints(pts, out plane);
                // When a step along +Z lands farther from the box centre than a step along −Z, the
                // plane is flipped, so its Z axis points toward the centre; the origin is then
                // moved onto the joint.
                if (center.DistanceTo(c1 + plane.ZAxis) > center.DistanceTo(c1 - plane.ZAxis))
                    plane.Flip();
                plane.Origin = c1;
                Node a = new Node(cnt, c1);
                a._Plane = plane;
                _Nodes[cnt] = a;
            }
            
            // Connections are made in a second pass, after every Node exists, so a neighbour with
            // a higher ID is already in _Nodes.
            for (Int32 cnt = 0; cnt <= cc; cnt++)
            {
                SAPNode n = _M.mData.mJoints[cnt];
                Node n0 = _Nodes[cnt];
                if (n != null)
                {
                    List<Int32> nextIDs = ncs[cnt];
                    List<Int32> ccIDs = ccs[cnt];
                    Int32 cz1 = nextIDs.Count;
                    for (Int32 nt0 = 0; nt0 < cz1; nt0++)
                    {
                        Node aN0 = _Nodes[nextIDs[nt0]];
                        n0.appendConnection(aN0, ccIDs[nt0]);
                    }
                }
            }
            cc = _Nodes.Last;

            for (Int32 cnt = 0; cnt <= cc; cnt++)
            {
                if (_Nodes[cnt] == null)
                    continue;
                // States are allocated only now, after every connection list is complete.
                _Nodes[cnt]._States = new ConnectionState[_Nodes[cnt]._Connected.Count + 1];
            }
        }

        /// <summary>
        /// Builds a tributary outline around each connected node and turns every load definition
        /// into a nodal force of outline area times pressure times mass, along dir when it is valid
        /// or along the outline's normal otherwise. curves is cleared first; curves and areas then
        /// receive the outline and its area for each node that gets one, and each such node's
        /// _Normal is set to the upward-facing outline normal.
        /// </summary>
        internal List<StructLoadNode> assignTribLoadDefsToNodes(
        List<TribLoadDefinition> defs,
        List<StructLoadCase> lcs,
        Vector3d dir,
        bool do2dOutlines, double mass,
        List<Curve> curves, List<Double> areas, double nodeMergeTol)
        {
            // Called for its effects on the nodes: it marks outline edges Set and fills _Center
            // with face centroids, both read below; nodeMergeTol is its planar tolerance.
            List<Brep> al = createHorizontalBeamAFs(nodeMergeTol);

            Vector3d v0 = dir;
           
                if (v0.IsValid)
                {
                    v0.Unitize();
                }
                Int32 mnc = _Nodes.Last;
                List<StructLoadNode> nodeLoads = new List<StructLoadNode>();
                curves.Clear();
                for (Int32 cnt = 0; cnt <= mnc; cnt++)
                {
                    Node n = _Nodes[cnt];
                    if (n == null || n._Connected.Count < 1)
                        continue;
                    List<Point3d> l = new List<Point3d>();
                    Point3d pp = n.Position;
                    Int32 cs = n._Connected.Count;
                    for (Int32 nt = 0; nt < cs; nt++)
                    {
                        // A Set connection lies on an outline loop, so the outline takes the
                        // midpoint to that neighbour, the node itself and the midpoint to the next
                        // neighbour; any other connection contributes the centroid stored at its
                        // index. With _LimitCurve set, each of these points is replaced by its
                        // closest point on that curve.
                        if (n._States[nt] == ConnectionState.Set)
                        {
                            Point3d p0 = n._Connected[nt]._Node.Position;
                            Point3d p1 = BasicOpenNurbs.calcMidPoint(pp, p0);
                            if (_LimitCurve == null)
                            {
                                l.Add(p1);
                                l.Add(pp);
                            }
                            else
                            {
                                Double cut;
                                _LimitCurve.ClosestPoint(p1, out cut);
                                l.Add(_LimitCurve.PointAt(cut));
                                _LimitCurve.ClosestPoint(pp, out cut);
                                l.Add(_LimitCurve.PointAt(cut));
                            }
                            // The next neighbour wraps from the last connection to the first.
                            if (nt == cs - 1)
                                p0 = n._Connected[0]._Node.Position;
                            else
                                p0 = n._Connected[nt + 1]._Node.Position;
                            p1 = BasicOpenNurbs.calcMidPoint(pp, p0);
                            if (_LimitCurve == null)
                                l.Add(p1);
                            else
                            {
                                Double cut;
                                _LimitCurve.ClosestPoint(p1, out cut);
                                l.Add(_LimitCurve.PointAt(cut));
                            }
                        }
                        else
                        {
                            l.Add(n._Center[nt]);
                        }
                    }
                    // The first point is repeated to close the outline, which is then projected
                    // onto a fitted plane; a node whose points cannot be fitted is skipped with no
                    // outline or load.
                    l.Add(l[0]);
                    Plane plane;
                    if (Plane.FitPlaneToPoints(l, out plane) == PlaneFitResult.Failure)
                        continue;
                    Polyline p = new Polyline(l.Count);
                    for (Int32 lnt = 0; lnt < l.Count; lnt++)
                        p.Add(plane.ClosestPoint(l[lnt]));
                    PolylineCurve plc = new PolylineCurve(p);
                    Double outlineArea = 0;
                    // With 3D outlines the area is taken from the projected outline itself, and a
                    // node whose area cannot be computed is skipped.
                    if (!do2dOutlines)
                    {
                        AreaMassProperties amp = AreaMassProperties.Compute(plc);
                        if (amp == null)
                            continue;
                        outlineArea = amp.Area;
                    }
                    // bc is the curve's own plane if it has one, else a plane through the first,
                    // second and middle points. When both exist and their normals are more than 90
                    // degrees apart, bc's Y axis is negated, which reverses its Z axis to agree
                    // with the three-point plane.
                    Plane bc;
                    if (!plc.TryGetPlane(out bc))
                        bc = new Plane(l[0], l[1], l[l.Count / 2]);
                    else
                    {
                        Plane plane0 = new Plane(l[0], l[1], l[l.Count / 2]);
                        if (BasicOpenNurbs.calcAngleBetweenVectors(plane0.ZAxis, bc.ZAxis) > Math.PI / 2)
                            bc = new Plane(bc.Origin, bc.XAxis, -bc.YAxis);
                    }
                    Vector3d ax = bc.ZAxis;
                    ax.Unitize();
                    // For 2D outlines the points are projected onto the plane through bc's origin
                    // normal to dir, and the absolute area of that projection is used. Example:
                    // with dir along Z, an outline whose projection onto XY is a 2 by 3 rectangle
                    // gives 6 whatever its slope.
                    if (do2dOutlines && dir.IsValid)
                    {
                        bc = new Plane(bc.Origin, dir);
                        for (Int32 lcnt = 0; lcnt < l.Count; lcnt++)
                            l[lcnt] = bc.ClosestPoint(l[lcnt]);
                        plc = new PolylineCurve(new Polyline(l));
                        outlineArea = Math.Abs(AreaMassProperties.Compute(plc).Area);
                    }
                    curves.Add(plc);
                    areas.Add(outlineArea);
                    // Definition i uses load case i while one exists; further definitions reuse
                    // the last case ID read, starting from lcs[0].
                    Int32 lcID = lcs[0].ID;
                    for (Int32 pcnt = 0; pcnt < defs.Count; pcnt++)
                    {
                        if (pcnt < lcs.Count)
                            lcID = lcs[pcnt].ID;
                        Double val = defs[pcnt].getPressureAt(pp, nodeMergeTol);
                        // Pressures smaller than 1e-9 in magnitude add no load.
                        if (Math.Abs(val) < 10e-10)
                            continue;
                        val *= mass;
                        // Example: area 2.5, pressure 3, mass 1 and dir (0,0,−5), unitized to
                        // (0,0,−1), give a force of (0,0,−7.5) with a zero moment.
                        if (v0.IsValid)
                        {
                            if (ax.Length > nodeMergeTol)
                                nodeLoads.Add(new StructLoadNode(lcID, n.ID, outlineArea * val * v0, new Vector3d(0, 0, 0)));
                        }
                        else
                        {
                            if (ax.Length > nodeMergeTol)
                                nodeLoads.Add(new StructLoadNode(lcID, n.ID, outlineArea * val * ax, new Vector3d(0, 0, 0)));
                        }
                    }
                    // The stored normal is turned to Z ≥ 0; getCentroids offsets nodes along it.
                    Vector3d ax0 = bc.ZAxis;
                    ax0.Unitize();
                    if (ax0.Z < 0)
                        ax0.Reverse();
                    n._Normal = ax0;
                }
                return nodeLoads;
        }

        /// <summary>
        /// Walks each loop once and, for loops of at most _MaxBranchLevel edges, lists one UTFrame
        /// per edge holding the frame, a flip flag and the line from the node the edge is walked
        /// from to the next node.
        /// </summary>
        private List<List<UTFrame>> createHorizontalBeamBF(Double max)
        {
            if (!_Set)
                initAll();
            removeAFs();
            List<List<UTFrame>> bayLoops = new List<List<UTFrame>>();
            Int32 cc = _Nodes.Last + 1;
            for (Int32 cnt = 1; cnt < cc; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    continue;
                Int32 bc = n._Connected.Count;
                for (Int32 c = 0; c < bc; c++)
                {
                    if (n._States[c] != ConnectionState.Unset)
                        continue;
                    List<UTFrame> loopFrames = new List<UTFrame>();
                    Node n0 = n;
                    Connection connection = n._Connected[c];
                    Node n1 = connection._Node;
                    n._States[c] = ConnectionState.Processed;
                    SAPFrame bay = _M.mData.mFrames[connection._IDBay];
                    // flip is true when the frame's NodeA is not the node the edge is walked from,
                    // meaning the frame runs against the walk.
                    Boolean flip = (bay.NodeA != n0.ID);
                    loopFrames.Add(new UTFrame(bay, flip, new Rhino.Geometry.Line(n0.Position, connection._Node.Position)));
                    Int32 count = 1;
                    while (n1.ID != n.ID)
                    {
                        Int32 cs = n1.getConnectionIndex(n0.ID);
                        n1._States[cs] = ConnectionState.Processed;
                        bay = _M.mData.mFrames[n1._Connected[cs]._IDBay];
                        flip = (bay.NodeA != n1.ID);
                        Connection nextConnection = n1._Connected[cs];
                        loopFrames.Add(new UTFrame(bay, flip, new Rhino.Geometry.Line(n1.Position, nextConnection._Node.Position)));
                        n0 = n1;
                        n1 = nextConnection._Node;
                        count++;
                    }
                    if (count <= _MaxBranchLevel)
                        bayLoops.Add(loopFrames);
                }
            }
            return bayLoops;
        }
        /// <summary>
        /// Returns, for every slot of _Nodes, the node position moved by l along its _Normal turned
        /// to Z ≥ 0; empty slots give Point3d.Unset, and nodes without a valid normal keep the
        /// default Point3d. Example: normal (0,0,−1) and l 2 give the position plus (0,0,2), and a
        /// negative l moves downward.
        /// </summary>
        internal Point3d[] getCentroids(double l)
        {
            Int32 cc = _Nodes.Last + 1;
            Point3d[] centroids = new Point3d[cc];
            for (Int32 cnt = 0; cnt < cc; cnt++)
            {
                Node n = _Nodes[cnt];
                if (n == null)
                    centroids[cnt] = Point3d.Unset;
                else if (n._Normal.IsValid)
                {
                    if (l > 0)
                    {
                        if (n._Normal.Z >= 0)
                            centroids[cnt] = n.Position + n._Normal * l;
                        else
                            centroids[cnt] = n.Position - n._Normal * l;
                    }
                    else
                    {
                        if (n._Normal.Z >= 0)
                            centroids[cnt] = n.Position + n._Normal * l;
                        else
                            centroids[cnt] = n.Position - n._Normal * l;
                    }
                }
            }
            return centroids;
        }

        /// <summary>
        /// One edge of a loop listed by createHorizontalBeamBF: the frame, whether its node order
        /// runs against the walk, and the walked line.
        /// </summary>
        internal class UTFrame
        {
            internal SAPFrame _Bay;
            internal Boolean _Flip;
            internal Line _Line = Line.Unset;
            internal UTFrame(SAPFrame b, Boolean f, Line p)
            {
                _Bay = b;
                _Flip = f;
                _Line = p;
            }
            /// <summary>
            /// Prints only the frame ID.
            /// </summary>
            public override String ToString()
            {
                return _Bay.ID.ToString();
            }
        }
    }
        
}
