/*
 * Models structural grid objects and a node connectivity graph. Grid lines and polylines keep
 * their geometry in model units. Scaled copies are handed out or transformed by `mXformToCAD` and
 * added to the Rhino document with the object's text form in a user string. Grid planes and grid
 * surfaces mostly hold settings, and grid surfaces can be rebuilt from parsed text fields.
 * `NodeConnectivity` reads the joints and frames of an analysis model into `RingNode` adjacency,
 * and records each accepted node-to-node link as an `Edge` that can be sorted by length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CSiAPIv1;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.SolviFen;
using ZenviNia.Ifc;
using ZenviNia.Structure.StructLists;

namespace ZenviNia.Structure
{
    public class StructGridLine : StructObj
    {
        /// <summary>
        /// Guid of the text dot that `WriteObj` adds next to the curve. `deleteObj` uses it to
        /// remove the dot along with the curve.
        /// </summary>
        internal Guid mTextDot = Guid.Empty;
        public Curve mCurve = null;
        public StructGridLine()
            : base()
        {

        }
        public StructGridLine(int id, string name)
            : base(id, name)
        { }
        /// <summary>
        /// The curve is duplicated, so later edits to the caller's curve do not change this grid
        /// line. A null curve leaves `mCurve` null.
        /// </summary>
        internal StructGridLine(int id, string name, Curve curve) : base(id, name)
        {
            if (curve != null)
                mCurve = curve.DuplicateCurve();
        }
        /// <summary>
        /// Always returns a fresh copy, or null when no curve is set, so callers may transform the
        /// result without touching `mCurve`. With `scale` true the copy is scaled by `mScaleToCAD`
        /// through Rhino's `Curve.Scale`.
        /// </summary>
        public Curve getCurve(bool scale)
        {
            double scale_factor = 1;
            if (scale)
                scale_factor = ZenviNia.SolviFen.SolviFen.mScaleToCAD;
            Curve ret = mCurve;
            if(ret != null)
            {
                ret = mCurve.DuplicateCurve();
                if(scale)
                    ret.Scale(scale_factor);
            }
            return ret;
        }
        static internal StructGridLine Parse(int id, string name, Curve curve) { return null; }
        /// <summary>
        /// Returns the angle in radians of the vector's XY direction from the X axis, in the range
        /// -π to π, and ignores Z. Example: (-1, 1) gives atan(-1) = -π/4, its absolute value π/4,
        /// then π - π/4 = 3π/4 because x &lt; 0, and the value stays positive because y ≥ 0.
        /// </summary>
        static internal double Angle(Vector3d p)
        {
            double x = p.X;
            double y = p.Y;
            double ret, a;
            a = Math.Abs(x);
            double tol = 1e-8;
            // When |x| is below 1e-8 the direction is taken as vertical, giving π/2, or -π/2 once
            // the sign of y is applied.
            if (a < tol)
                ret = Math.PI / 2;
            else
            {
                ret = Math.Abs(Math.Atan(y / x));
                if (x < 0)
                    ret = Math.PI - ret;
            }
            // The sign of y alone picks the half plane, so (−1, 0) returns π and (−1, −0.001)
            // returns a value just above −π.
            if (y < 0)
                ret *= -1;
            return ret;
        }
        internal IfcGridAxis GetIfc(DatabaseIfc db)
        {
            // Uses the unscaled curve, so the IFC axis stays in model units. The conversion
            // options pass the database tolerance twice and an angular tolerance of π/180, which
            // is one degree.
            IfcGridAxis ret = new IfcGridAxis(Name, IfcBoundedCurve.fromCurve( db, getCurve(false), new Ifc.IfcRepresentationItem.ConvertCurveOptions(db.Tolerance, db.Tolerance, Math.PI / 180), new List<int>()), true);
            return ret;
        }
        /// <summary>
        /// Adds the grid line to the document as a curve plus a text dot at the curve's start. Both
        /// share one attribute set, so they get the same layer, name and user string. Returns true
        /// even when no curve is set or the transform fails, in which case nothing is added.
        /// </summary>
        internal bool WriteObj(RhinoDoc doc)
        {
            Curve crv = getCurve(false);
            if (crv != null)
            {
                if (crv.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD))
                {
                    ObjectAttributes att = doc.CreateDefaultAttributes();
                    att.LayerIndex = StructureModel.mLayers.gridLayer.LayerIndex;
                    att.Name = mName;
                    att.SetUserString(UserStringKeys.mKey, this.ToString());
                    // Stores the new curve's document id in `Guid` for later deletion.
                    Guid = doc.Objects.AddCurve(crv, att);
                    TextDot td = new TextDot(mName, crv.PointAtStart);
                    mTextDot = doc.Objects.AddTextDot(td, att);
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes the text dot before the base class removes the curve. The `true` argument is
        /// Rhino's quiet flag.
        /// </summary>
        public bool deleteObj(RhinoDoc doc)
        {
            doc.Objects.Delete(mTextDot, true);
            return base.deleteObj(doc);
        }
    }
    public class StructPolyLine : StructObj
    {
        internal string mLabel = "";
        internal Polyline mPoints = null;
        /// <summary>
        /// Returns a copy of `mPoints` scaled about the world origin by `mScaleToCAD`. The stored
        /// points are left unchanged.
        /// </summary>
        public Polyline Polyline
        {
            get
            {
                Polyline ret = new Polyline(mPoints);
                ret.Transform(Transform.Scale(Point3d.Origin, ZenviNia.SolviFen.SolviFen.mScaleToCAD));
                return ret;
            }
        }
        /// <summary>
        /// -1 is the default when no index is given, as in the shorter constructor and `Parse`.
        /// </summary>
        internal int mIndex = -1;
        internal SEGMENTTYPE mType = SEGMENTTYPE.LINE;
        public StructPolyLine()
            : base()
        { }
        /// <summary>
        /// Every point is copied with its Z set to 0, so the stored polyline always lies in the XY
        /// plane.
        /// </summary>
        internal StructPolyLine(int id, string label, Polyline points)
            : base()
        {
            mID = id;
            mLabel = label;
            mPoints = new Polyline();
            for (int i = 0; i < points.Count; i++)
            {
                Point3d p = points[i];
                mPoints.Add(p.X, p.Y, 0);
            }
        }
        internal StructPolyLine(int id, string label, Polyline points, int index, Color colour, SEGMENTTYPE type)
            : base()
        {
            mID = id;
            mLabel = label;
            mIndex = index;
            mType = type;
            mColor = colour;
            mPoints = new Polyline();
            for (int i = 0; i < points.Count; i++)
            {
                Point3d p = points[i];
                mPoints.Add(p.X, p.Y, 0);
            }
        }
        internal enum SEGMENTTYPE
        {
            LINE = 2,
            ARC = 3
        }
        static internal StructPolyLine Parse(string str)
        {
            List<string> fields = getFields(str);
            return Parse(fields);
        }
        static internal StructPolyLine Parse(List<string> fields)
        {
            return Parse(fields, 1);
        }
        /// <summary>
        /// `fields[0]` must name `GL_POLYLINE`, ignoring case and any trailing number. `fields[1]`
        /// is the id and `fields[2]` the label. Returns null for a null list or another type.
        /// </summary>
        static internal StructPolyLine Parse(List<string> fields, double scale)
        {
            if (fields != null)
            {
                int i1 = 0;
                string type = TextParsing.SplitTrailingNumber(fields[0], ref i1);
                if (string.Compare(STRUCTOBJECTTYPE.GL_POLYLINE.ToString(), type, true) != 0)
                    return null;
                Polyline pts = new Polyline();
                // With exactly four fields, all coordinates are packed into `fields[3]`, split
                // into pieces and read in pairs as x, y. This branch does not apply `scale`.
                if (fields.Count == 4)
                {
                    string tmp = 46.ToString();
                    if (valleBex.ni.NumberDecimalSeparator != tmp)
                        tmp += @"\" + valleBex.ni.NumberDecimalSeparator;
                    string[] values = fields[3].Split(tmp.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < values.Length; i += 2)
                        pts.Add(new Point3d(double.Parse(values[i], valleBex.ni), double.Parse(values[i + 1], valleBex.ni), 0));
                }
                else
                {
                    // Otherwise the text from field 3 on is a point count followed by x, y pairs,
                    // with empty fields skipped before each value. Example: with `fields[3..]`
                    // equal to "", "2", "0", "0", "3", "4" and scale 2, the result is (0,0) and
                    // (6,8). Too few fields raise an index exception.
                    int p = 3;
                    while (fields[p] == "") p++;
                    int np = int.Parse(fields[p++]);
                    for (int j = 0; j < np; j++)
                    {
                        while (fields[p] == "") p++;
                        double x = double.Parse(fields[p++], valleBex.ni) * scale;
                        while (fields[p] == "") p++;
                        double y = double.Parse(fields[p++], valleBex.ni) * scale;
                        Point3d location = new Point3d(x, y, 0);
                        pts.Add(location);
                    }
                }
                return new StructPolyLine(int.Parse(fields[1]), fields[2], pts);
            }
            return null;
        }
        /// <summary>
        /// Builds a curve from the stored points, transforms it to CAD space and adds it on the
        /// given layer under `mLabel`. The document id of the new curve is not kept, and the method
        /// returns true whether or not the transform succeeds.
        /// </summary>
        internal bool WriteObj(RhinoDoc doc, int layer)
        {
            PolylineCurve crv = new PolylineCurve(mPoints);
            if (crv.Transform(ZenviNia.SolviFen.SolviFen.mXformToCAD))
            {
                ObjectAttributes att = doc.CreateDefaultAttributes();
                att.Name = mLabel;
                att.SetUserString(UserStringKeys.mKey, this.ToString());
                att.LayerIndex = layer;
                doc.Objects.AddCurve(crv, att);
            }
            return true;
        }
    }
    public class StructGridPlane : StructObj
    {
        internal string mElements = "ALL";
        internal int mAxisId = 0;
        internal SPAN mSpan = SPAN.MULTI;
        internal string mDescription = "{NONE}";
        internal double mLevel = 0;
        internal double mAngle = 0;
        internal double mPlaneTolerance = 0.01;
        internal bool mIsStorey = true;
        internal GRID mGrid = GRID.PLANE_CORNER;
        internal double mBelow = 0, mAbove = 0;
        public StructAxis Axis
        {
            get
            {
                // Axis id 0 stands for a global Cartesian axis, built fresh on each call with its
                // plane at height `mLevel` and a Z normal. Any other id is looked up in
                // `pelnoVan.activeGroup.mData.mAxes`.
                if (mAxisId == 0)
                    return new StructAxis(0, "GLOBAL", STRUCTAXISTYPE.CART, new Plane(new Point3d(0, 0, mLevel), Vector3d.ZAxis));
                return pelnoVan.activeGroup.mData.mAxes[mAxisId];
            }
        }
        /// <summary>
        /// A null list resets the selection to "ALL". Otherwise it becomes "GROUP &lt;name&gt; "
        /// with a trailing space.
        /// </summary>
        public StructList Elements { set { mElements = value == null ? "ALL" : "GROUP " + value.Name + " "; } }
        public SPAN Span
        {
            get { return mSpan; }
            set { mSpan = value; }
        }
        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }
        public double PlaneTolerance
        {
            get { return mPlaneTolerance; }
            set { mPlaneTolerance = value; }
        }
        public bool IsStorey
        {
            get { return mIsStorey; }
            set { mIsStorey = value; }
        }
        public GRID Grid
        {
            get { return mGrid; }
            set { mGrid = value; }
        }
        public double Below
        {
            get { return mBelow; }
            set { mBelow = value; }
        }
        public double Above
        {
            get { return mAbove; }
            set { mAbove = value; }
        }
        public enum SPAN { ONE, TWO, MULTI };
        public enum GRID { RIPPLE, PLANE_ASPECT, PLANE_SMOOTH, PLANE_CORNER };
        private enum SPANWAY { ONE = 0, TWO = 1 };

        public StructGridPlane()
            : base()
        { }

        internal StructGridPlane(int id, string name, int axisId, double level)
            : base()
        {
            mID = id;
            mName = name;
            mAxisId = axisId;
            mLevel = level;
        }
    }
    public class StructGridSurface : StructObj
    {
        public StructList Elements { set { mElements = value == null ? "ALL" : "GROUP " + value.Name + " "; } }
        internal string mElements = "ALL";
        internal string mDescription = "{NONE}";
        internal double mAngle = 0;
        internal double mPlaneTolerance = 0.01;
        internal bool mIsStorey = true;
        internal GRID mGrid = GRID.PLANE_CORNER;
        internal LOADELEMENTS mLoadElementType = 0;
        internal SPAN mSpan = 0;
        public bool mSimpleTribAreas = true;
        public SPAN Span
        {
            get { return mSpan; }
            set { mSpan = value; }
        }
        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }
        public double PlaneTolerance
        {
            get { return mPlaneTolerance; }
            set { mPlaneTolerance = value; }
        }
        public bool IsStorey
        {
            get { return mIsStorey; }
            set { mIsStorey = value; }
        }
        public GRID Grid
        {
            get { return mGrid; }
            set { mGrid = value; }
        }
        public double Below
        {
            get { return mBelow; }
            set { mBelow = value; }
        }
        public double Above
        {
            get { return mAbove; }
            set { mAbove = value; }
        }
        public LOADELEMENTS LoadElementType
        {
            get { return mLoadElementType; }
            set { mLoadElementType = value; }
        }
        internal double mBelow = 0, mAbove = 0;
        internal int mAxisId = 0;

        public StructGridSurface()
            : base()
        { }
        internal static StructGridSurface Parse(string str)
        {
            List<string> field = getFields(str);
            return Parse(field);
        }
        /// <summary>
        /// Accepts only `GL_GRIDSURFACE` fields whose type token ends in the number 1, and returns
        /// null otherwise. Fields 1 to 9 are read in order: id, name, axis id, load element type,
        /// elements, plane tolerance, span pair, angle and grid.
        /// </summary>
        internal static StructGridSurface Parse(List<string> fields)
        {
            if (fields != null)
            {
                int i = 0;
                string type = TextParsing.SplitTrailingNumber(fields[0], ref i);
                if (string.Compare(STRUCTOBJECTTYPE.GL_GRIDSURFACE.ToString(), type, true) != 0)
                    return null;
                if (i == 1)
                {
                    StructGridSurface ret = new StructGridSurface(int.Parse(fields[1]), fields[2], int.Parse(fields[3]));
                    // Only the value 1 selects D1. Every other number selects D2.
                    ret.mLoadElementType = int.Parse(fields[4]) == 1 ? LOADELEMENTS.D1 : LOADELEMENTS.D2;
                    ret.mElements = fields[5];
                    ret.mPlaneTolerance = double.Parse(fields[6], valleBex.ni);
                    // Field 7 has the form "SPAN_FLAG". For example, "TWO_S1" sets span TWO and
                    // turns simple tributary areas off, while any other flag leaves them on. A
                    // field without an underscore makes the `s1_s2[1]` index fail.
                    string[] s1_s2 = fields[7].Split('_');
                    // If the span text does not match, `Enum.TryParse` writes the default value 0,
                    // which is `SPAN.ONE`.
                    Enum.TryParse(s1_s2[0], true, out ret.mSpan);
                    if (string.Compare(s1_s2[1], "S1") == 0) ret.mSimpleTribAreas = false;
                    ret.mAngle = double.Parse(fields[8], valleBex.ni);
                    // An unknown grid name likewise becomes value 0, `GRID.LEGACY`, replacing the
                    // `PLANE_CORNER` default.
                    Enum.TryParse(fields[9], true, out ret.mGrid);

                    return ret;
                }
            }
            return null;
        }

        internal StructGridSurface(int id, string name, int axisId)
            : base()
        {
            mID = id;
            mName = name;
            mAxisId = axisId;
        }
        public enum LOADELEMENTS { D1, D2 };
        public enum SPAN { ONE, TWO };
        public enum GRID { LEGACY, PLANE_ASPECT, PLANE_SMOOTH, PLANE_CORNER };
    }
}

internal class NodeConnectivity
{
    internal ZenviNia.Structure.StructureAnalysisModel mModel;
    internal int mFirstNode;
    internal bool mIncludeDummies;
    /// <summary>
    /// Indexed directly by joint id after `Build`. Slot 0 and ids with no joint stay null.
    /// </summary>
    internal RingNode[] mNodes = new RingNode[0];
    internal EdgeList mEdges = new EdgeList();

    internal NodeConnectivity(ZenviNia.Structure.StructureAnalysisModel model, bool includeDummies)
    {
        mModel = model;
        mIncludeDummies = includeDummies;
        Build();
    }
    /// <summary>
    /// Must run before the graph is used, so the constructor calls it. It first creates one
    /// `RingNode` per existing joint, then links the nodes of each frame element.
    /// </summary>
    private bool Build()
    {
        int lastNode = mModel.mData.mJoints.Last;
        mNodes = new RingNode[lastNode + 1];
        mFirstNode = 1;
        // `mFirstNode` becomes the lowest id with a joint, or stays 1 if there is none.
        for (int i = 1; i <= lastNode; i++)
        {
            if (mModel.mData.mJoints[i] != null)
            {
                mFirstNode = i;
                break;
            }
        }
        for (int i = mFirstNode; i <= mModel.mData.mJoints.Last; i++)
        {
            ZenviNia.Structure.StructNode node = mModel.mData.mJoints[i];
            if (node != null)
                mNodes[i] = new RingNode(node.mID, node.ModelPoint);
        }
        int lastElement = mModel.mData.mFrames.Last;
        for (int i = 1; i <= lastElement; i++)
        {
            ZenviNia.Structure.Elements.StructElem element = mModel.mData.mFrames[i];
            // Null slots are skipped. Dummy elements are skipped unless the connectivity was built
            // with dummies included.
            if (element == null || element.mDummy && !mIncludeDummies)
                continue;
            RingNode first = mNodes[element.mNodes[0]];
            RingNode second = mNodes[element.mNodes[1]];
            Link(first, second, element.mID);
            // The node count comes from the array's upper bound, so two-node elements stop after a
            // single link.
            int count = element.mNodes.GetUpperBound(0) + 1;
            if (count <= 2)
                continue;
            RingNode third = mNodes[element.mNodes[2]];
            Link(second, third, element.mID);
            // Four-node elements are linked around their outline, with no diagonals. For example,
            // nodes 5, 6, 7, 8 give the links 5–6, 6–7, 7–8 and 5–8. Three-node elements close
            // their triangle with a first–third link.
            if (count > 3)
            {
                RingNode fourth = mNodes[element.mNodes[3]];
                Link(third, fourth, element.mID);
                Link(first, fourth, element.mID);
            }
            else
                Link(first, third, element.mID);
        }
        return true;
    }
    /// <summary>
    /// The forward `addLink` result decides the rest of the step. Only a positive length adds the
    /// reverse link and records an `Edge`, so each recorded edge has a link in both directions.
    /// </summary>
    private void Link(RingNode from, RingNode to, int elementId)
    {
        double length = from.addLink(to, elementId);
        if (length > 0)
        {
            to.addLink(from, elementId);
            mEdges.Add(new Edge(length, from.mID, to.mID));
        }
    }

    /// <summary>
    /// Holds a link's length and its end node ids, in the order they were passed to `Link`.
    /// </summary>
    internal class Edge
    {
        internal double mLength;
        internal int mStartNode;
        internal int mEndNode;
        internal Edge(double length, int startNode, int endNode)
        {
            mLength = length;
            mStartNode = startNode;
            mEndNode = endNode;
        }
    }
    internal class EdgeList : List<Edge>
    {
        /// <summary>
        /// Longest edges first. `List.Sort` is not stable, so edges of equal length may end up in
        /// any order, and the same holds for `SortAscending`.
        /// </summary>
        internal void SortDescending()
        {
            Sort(new Comparison<Edge>(CompareDescending));
        }
        private static int CompareDescending(Edge a, Edge b)
        {
            if (a.mLength > b.mLength)
                return -1;
            if (a.mLength < b.mLength)
                return 1;
            return 0;
        }
        internal void SortAscending()
        {
            Sort(new Comparison<Edge>(CompareAscending));
        }
        private static int CompareAscending(Edge a, Edge b)
        {
            if (a.mLength < b.mLength)
                return -1;
            if (a.mLength > b.mLength)
                return 1;
            return 0;
        }
        public EdgeList()
        {
        }
    }
}
