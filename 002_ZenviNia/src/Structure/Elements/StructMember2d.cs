/*
 * Models a two-dimensional structural member: its topology as node ID lists, its Z offset, its
 * element and analysis type, and mesh, fire and exposure settings. Attribute data travels in
 * StructMember2dAtts and is copied onto the member by setAttributes. The internal constructor sets
 * the low and high IDs and the topology. Topology2dMember also has static helpers that read the
 * outer and inner boundary curves from a Brep.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System.Windows.Forms;

namespace ZenviNia.Structure.Elements
{
  public class StructMember2d : StructMember
  {
    public enum ANALYSISTYPE { LINEAR = 0, PARABOLIC, RIGID };
    public enum ELEM2DTYPE { SLAB = 0, WALL, GENERIC_2D, VOID_CUTTER_2D };
    internal ANALYSISTYPE mAnalysisType = ANALYSISTYPE.LINEAR;
    /// <summary>
    /// The ID string is built once in the constructor, so nodes added later do not change what
    /// ToString returns.
    /// </summary>
    public class NodeList : List<StructNode>
    {
      internal string mstrId = "";
      public NodeList(IEnumerable<StructNode> list)
      {
        AddRange(list);
        // Nodes with IDs 3, 7 and 9 give "3,7,9".
        mstrId = string.Join(",", list.Select(a => a.ID));
      }
      public override string ToString()
      {
        return mstrId;
      }

    }
    public class Topology2dMember
    {
      private List<int> mNodeIDs = new List<int>();
      private List<List<int>> mVoidIDs = new List<List<int>>();
      private List<List<int>> mLineIDs = new List<List<int>>();
      private List<int> mPointIDs = new List<int>();
      /// <summary>
      /// Only node IDs are kept, not the nodes. Perimeter must be non-null; null voids, lines or
      /// points leave those lists empty.
      /// </summary>
      public Topology2dMember(List<StructNode> perimeter, List<NodeList> voids, List<NodeList> lines, List<StructNode> points)
      {
        mNodeIDs = perimeter.ConvertAll(a => a.ID);
        if (voids != null)
          foreach (List<StructNode> l in voids) mVoidIDs.Add(l.ConvertAll(a => a.ID));
        if(lines != null)
        foreach (List<StructNode> l in lines)
          mLineIDs.Add(l.ConvertAll(a => a.ID));
        if(points != null)
          mPointIDs = points.ConvertAll(a => a.ID);
      }
      /// <summary>
      /// Writes the perimeter IDs first, then each void opening with "(", each line with "{" and
      /// the points with "["; a perimeter 1,2,3 with one void 4,5 gives "1,2,3(4,5)".
      /// </summary>
      public override string ToString()
      {
        string res = string.Join(",", mNodeIDs);
        foreach (List<int> l in mVoidIDs)
          res += "(" + string.Join(",", l) + ")";
        foreach (List<int> l in mLineIDs)
          res += "{" + string.Join(",", l) + ")";
        if (mPointIDs.Count > 0)
          res += "[" + string.Join(",", mPointIDs) + ")";
        return res;
      }

      /// <summary>
      /// All outer loops are joined and the first joined curve is returned; with no outer loop the
      /// joined array is empty and indexing it throws.
      /// </summary>
      public static Curve GetPerimeterCurve(Brep brep)
      {
        List<Curve> edges = new List<Curve>();
        foreach (BrepLoop loop in brep.Loops)
          if (loop.LoopType == BrepLoopType.Outer)
            edges.Add(loop.To3dCurve());
        return Curve.JoinCurves(edges)[0];
      }
      /// <summary>
      /// Inner loops are joined and all the results returned; a Brep with no inner loop gives an
      /// empty list.
      /// </summary>
      public static List<Curve> GetVoidCurves(Brep brep)
      {
        List<Curve> res = new List<Curve>();
        foreach (BrepLoop loop in brep.Loops)
          if (loop.LoopType == BrepLoopType.Inner)
            res.Add(loop.To3dCurve());
        return Curve.JoinCurves(res).ToList();
      }
    }

    internal Topology2dMember mTopology;

    /// <summary>
    /// Vertical offset, copied from the attributes' mOffZ in setAttributes.
    /// </summary>
    internal double mOffsetZ;

    internal bool mOffAutoInternal = true;

    /// <summary>
    /// Paired with the low ID, which goes to the base constructor.
    /// </summary>
    internal int mHighID;

    public StructMember2d() { }
    internal StructMember2d(int lowID, int highID, Topology2dMember topology) : base(lowID)
    {
      mHighID = highID;
      mTopology = topology;
    }
    public class StructMember2dAtts : StructAtts
    {
      public double mOffZ;
      public bool mOffAutoInternal = true;
      public ELEM2DTYPE mType = ELEM2DTYPE.GENERIC_2D;
      public ANALYSISTYPE mAnalysisType2d = ANALYSISTYPE.LINEAR;

      public StructMember.MemberMeshParams mMeshParams = new StructMember.MemberMeshParams();
      public StructMember.MemberFireParams mFireParams = new StructMember.MemberFireParams();
      public StructMember.MemberTimeExposureParams mTimeExposureParams = new StructMember.MemberTimeExposureParams();
      public StructMember2dAtts() { }
      /// <summary>
      /// The copy keeps ID, group, colour and dummy, but passes an empty name to the base.
      /// </summary>
      public StructMember2dAtts(StructMember2dAtts atts)
        : base(atts.mLowID, "", atts.mGroup, atts.mColor, atts.mDummy)
      {
        mType = atts.mType;
        mOffAutoInternal = atts.mOffAutoInternal;
        mOffZ = atts.mOffZ;
        mAnalysisType2d = atts.mAnalysisType2d;
        mMeshParams = atts.mMeshParams;
        mFireParams = atts.mFireParams;
        mTimeExposureParams = atts.mTimeExposureParams;
      }
      public StructMember2dAtts(int lowID, string name, int group, Color col, bool dummy, double offset,
        bool autoInternalOffset, ELEM2DTYPE memberType, ANALYSISTYPE analysisType,
        StructMember.MemberMeshParams meshParams, StructMember.MemberFireParams fireParams, StructMember.MemberTimeExposureParams timeParams)
        : base(lowID, name, group, col, dummy)
      {
        mType = memberType;
        mOffAutoInternal = autoInternalOffset;
        mOffZ = offset;
        mAnalysisType2d = analysisType;
        mMeshParams = meshParams;
        mFireParams = fireParams;
        mTimeExposureParams = timeParams;
      }
    }
    /// <summary>
    /// The member keeps its current name when the attributes carry an empty or null one. The fire,
    /// mesh and exposure parameter objects must be non-null, since their members are read directly.
    /// The element type goes through StructMember.convert, and IncludeInAnalysis takes the mesh
    /// parameters' IsIntersector flag.
    /// </summary>
    internal void setAttributes(StructMember2dAtts a)
    {
      if (!string.IsNullOrEmpty(a.Name))
        Name = a.Name;
      mOffsetZ = a.mOffZ;
      mOffAutoInternal = a.mOffAutoInternal;
      mResistanceTime = a.mFireParams.ResistanceTime;
      mTemperature = a.mFireParams.Temperature;
      mMeshSize = a.mMeshParams.TargetMeshSize;
      IncludeInAnalysis = a.mMeshParams.IsIntersector;
      mExposure = a.mTimeExposureParams.mExposure;
      mTimeParams = a.mTimeExposureParams;
      mType = StructMember.convert(a.mType);
      mAnalysisType = a.mAnalysisType2d;
      Group = a.mGroup;
      Color = a.mColor;
      mDummy = a.mDummy;
    }
  }
}
