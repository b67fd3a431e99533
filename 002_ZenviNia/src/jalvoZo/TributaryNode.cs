using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Geometry;

namespace jalvoZo
{
    /// <summary>
    /// State of a connection while the bays of the beam graph are traced: Unset is still free,
    /// Processed has been walked, Set lies on the outer boundary.
    /// </summary>
    internal enum ConnectionState
    {
        Unset = 0,
        Processed,
        Set
    }

    /// <summary>
    /// One end of a frame seen from a node: the node at the far end and the frame (bay) ID.
    /// </summary>
    internal class Connection
    {
        internal Node _Node;
        internal Int32 _IDBay;
        internal Connection(Node node, Int32 idBay)
        {
            _Node = node;
            _IDBay = idBay;
        }
    }

    /// <summary>
    /// A node of the beam graph. Its connections are kept in turning order about the node's
    /// normal, so that the connection after the one a walk came in on leads round one bay.
    /// _States and _Center run in step with _Connected.
    /// </summary>
    internal class Node : IStructObj
    {
        internal Point3d Position;
        internal List<Connection> _Connected = new List<Connection>();
        internal ConnectionState[] _States = new ConnectionState[0];
        internal Point3d[] _Center = new Point3d[0];
        internal Node[] _Neighbours = new Node[2];
        internal Boolean _IsVertex;
        internal Boolean _Processed;
        internal Vector3d _Normal = Vector3d.Unset;
        internal Plane _Plane = Plane.Unset;
        internal Double DistLastNode;
        internal Double DeflMomentRatio;

        internal Node(Int32 id, Point3d position)
        {
            ID = id;
            Position = position;
        }

        public Int32 ID { get; set; }
        public Guid Guid { get; set; }
        public String Name { get { return ID.ToString(); } set { } }
        public Boolean Dummy { get; set; }
        public Boolean deleteObj(RhinoDoc doc) { return false; }
        public Boolean deleteObj(RhinoDoc doc, Boolean removeHigher) { return false; }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", ID);
            info.AddValue("X", Position.X);
            info.AddValue("Y", Position.Y);
            info.AddValue("Z", Position.Z);
        }
        public void Dispose()
        {
            _Connected.Clear();
        }

        /// <summary>
        /// Adds the connection in turning order. A second connection to the same node over the same
        /// bay is not added.
        /// </summary>
        internal void addConnection(Node node, Int32 idBay)
        {
            if (node == null || _Connected.Any(c => c._Node.ID == node.ID && c._IDBay == idBay))
                return;
            appendConnection(node, idBay);
            sortConnections();
        }

        /// <summary>
        /// Adds the connection at the end, leaving the order as it is.
        /// </summary>
        internal void appendConnection(Node node, Int32 idBay)
        {
            if (node == null)
                return;
            _Connected.Add(new Connection(node, idBay));
            Array.Resize(ref _States, _Connected.Count);
            Array.Resize(ref _Center, _Connected.Count);
            _Center[_Connected.Count - 1] = Point3d.Unset;
        }

        /// <summary>
        /// Index of the connection that a walk arriving from node fromID leaves on: the one after
        /// the connection to fromID in turning order. -1 when fromID is not connected.
        /// </summary>
        internal Int32 getConnectionIndex(Int32 fromID)
        {
            Int32 count = _Connected.Count;
            for (Int32 i = 0; i < count; i++)
            {
                if (_Connected[i]._Node.ID == fromID)
                    return (i + 1) % count;
            }
            return -1;
        }

        /// <summary>
        /// Marks the node processed, puts its connections in turning order and gives the IDs of the
        /// nodes it is connected to; null when it was already processed or has no connections.
        /// </summary>
        internal List<Int32> getOuter()
        {
            if (_Processed)
                return null;
            _Processed = true;
            if (_Connected.Count == 0)
                return null;
            sortConnections();
            return _Connected.Select(c => c._Node.ID).ToList();
        }

        /// <summary>
        /// Turning order about the node's plane normal, or about the normal of the plane through
        /// the node and its neighbours, taken pointing up.
        /// </summary>
        private void sortConnections()
        {
            Int32 count = _Connected.Count;
            if (count < 3)
                return;
            Vector3d normal = _Plane.IsValid ? _Plane.ZAxis : Vector3d.Unset;
            if (!normal.IsValid)
            {
                List<Point3d> pts = _Connected.Select(c => c._Node.Position).ToList();
                pts.Add(Position);
                Plane fit;
                normal = Plane.FitPlaneToPoints(pts, out fit) == PlaneFitResult.Success ? fit.ZAxis : Vector3d.ZAxis;
                if (normal.Z < 0)
                    normal.Reverse();
            }
            Vector3d first = _Connected[0]._Node.Position - Position;
            Int32[] order = Enumerable.Range(0, count).OrderBy(i => BasicOpenNurbs.calcAngleBetweenVectors(normal, first, _Connected[i]._Node.Position - Position)).ToArray();
            _Connected = order.Select(i => _Connected[i]).ToList();
            _States = order.Select(i => _States[i]).ToArray();
            _Center = order.Select(i => _Center[i]).ToArray();
        }

        public override String ToString()
        {
            return ID.ToString();
        }
    }
}
