/*
 * Wraps an IStructBeam as Grasshopper geometric goo for previewing, bounding, casting and baking
 * beam elements. Mesh and curve copies are taken lazily: the first getMesh or getCurve call runs
 * cacheGeometry once. After that mCached stays set and later changes to the beam are not picked
 * up. Casts expose the curve, a brep from GetBrep, the object Guid, the ID, the mesh and an
 * orientation plane whose origin is scaled by SolviFen.mScaleToCAD. Duplicates copy the beam
 * through duplicateBeam, and the copy starts with an empty cache.
 */
using System;
using System.Runtime.CompilerServices;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using GH_IO.Serialization;
using ZenviNia.GH;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using SolviFen=ZenviNia.SolviFen.SolviFen;
using ggUtil=ZenviNia.pelnoVan;

namespace welreLix
{
  internal class GH_SegmentedBeam : GH_GeometricGoo<IStructBeam>, IGH_BakeAwareData, IGH_PreviewData
  {
    /// <summary>
    /// Set before any copying, so cacheGeometry runs at most once even when the beam has no mesh or
    /// curve.
    /// </summary>
    internal bool mCached;
    /// <summary>
    /// mMesh and mCurve hold copies of MeshRep and Curve. mDisplayCurve is drawn in wire previews,
    /// but only when there is no mesh.
    /// </summary>
    internal Mesh mMesh; internal Curve mCurve; internal Curve mDisplayCurve;
    internal GH_SegmentedBeam(IStructBeam b) : base(b) { }
    public GH_SegmentedBeam() { }
    /// <summary>
    /// An invalid source leaves Value null. The new wrapper starts with mCached false, so it builds
    /// its own cache from the duplicated beam on first use.
    /// </summary>
    internal GH_SegmentedBeam (GH_SegmentedBeam beam)
    {
      if (beam.IsValid)
        Value = ggUtil.duplicateBeam(beam.Value);
    }
    private void cacheGeometry()
    {
      // A null Value is also remembered as cached, and mMesh and mCurve then stay null for good.
      this.mCached = true;
      if(this.Value !=null)
      {
        var mesh = this.Value.MeshRep;
        if (mesh != null)
          this.mMesh = mesh.DuplicateMesh();
        var curve = this.Value.Curve;
        if(curve!=null)
          this.mCurve = curve.DuplicateCurve();
      }
    }
    private Mesh getMesh()
    {
      if (!this.mCached)
        cacheGeometry();
      return this.mMesh;
    }
    private Curve getCurve()
    {
      if (!this.mCached)
        cacheGeometry();
      return this.mCurve;
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      // The mesh is preferred here, and the curve is used only when no mesh exists. The cached
      // copy is duplicated first so that the transform leaves the cache untouched.
      var a = getMesh();
      if (a != null)
      {
        a = a.DuplicateMesh();
        a.Transform(xform);
        return a.GetBoundingBox(false);
      }
      else
      {
        var b = getCurve();
        if (b != null)
        {
          b = b.DuplicateCurve();
          b.Transform(xform);
          return b.GetBoundingBox(false);
        }
      }
      return BoundingBox.Empty;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      return this;
    }
    public override IGH_GeometricGoo DuplicateGeometry ()
    {
      return new GH_SegmentedBeam(this);
    }
    public BoundingBox getBoundingbox()
    {
      return this.Boundingbox;
    }
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      return this;
    }
    public override bool LoadGeometry()
    {
      return false;
    }
    public override bool LoadGeometry(Rhino.RhinoDoc doc)
    {
      return false;
    }
    public override BoundingBox Boundingbox
    {
      get
      {
        // Unlike GetBoundingBox, the curve takes priority here, and the mesh is used only when
        // there is no curve.
        var curve2 = this.getCurve();
        if(curve2 !=null)
          return curve2.GetBoundingBox(false);
        var mesh = this.getMesh();
        if (mesh != null)
          return mesh.GetBoundingBox(false);
        return BoundingBox.Empty;
      }
    }
    public override void ClearCaches()
    {
      // Only Value is cleared. The cached mesh, the curve and mCached stay, so previews and boxes
      // keep drawing from them.
      this.Value = null;
    }
    public override bool IsGeometryLoaded
    {
      get { return true; }
    }
    public override bool IsReferencedGeometry
    {
      get { return false; }
    }
    public override Guid ReferenceID
    {
      get { return Guid.Empty; }
      set { }
    }
    public override bool CastFrom(Object source)
    {
      GH_Curve gHCurve = new GH_Curve();
      GH_Convert.ToGHCurve(RuntimeHelpers.GetObjectValue(source), GH_Conversion.Secondary, ref gHCurve);
      return false; 
    }
    public override bool CastTo<T>(ref T target)
    {
      // If there is no cached curve, this check falls through and the later target types are
      // tried.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_curve))
      {
        var ghCurve = this.getCurve();
        if (ghCurve != null)
        {
          GH_Curve curve = new GH_Curve(ghCurve);
          target = (T)(Object)curve;
          return true;
        }
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_curve))
      {
        var curve = this.getCurve();
        if (curve != null)
        {
          // The receiver gets the cached curve itself, the same object the wire preview draws.
          target = (T)(Object)curve;
          return true;
        }
      }
      // From here on, Value is dereferenced directly, so these casts expect a valid beam.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brep))
      {
        var brep = this.Value.GetBrep(true);
        if (brep != null)
        {
          target = (T)(Object)brep;
          return true;
        }
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_brep))
      {
        var brep = this.Value.GetBrep(true);
        if (brep != null)
        {
          GH_Brep gHBrep = new GH_Brep(brep);
          target = (T)(Object)gHBrep;
          return true;
        }
      }
      // target is reset before the remaining checks, so it holds a defined default if the Guid
      // test below does not match.
      target = default(T);
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_guid))
      {
        // A Guid is only available when the beam is also a StructObj; otherwise the search
        // continues.
        if (this.Value is StructObj o)
        {
          var ghguid = o.Guid;
          target = (T)(Object)ghguid;
          return true;
        }
      }
      // Both the GH_Integer target and the plain Int32 target carry Value.ID.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_int))
      {
        GH_Integer gH_Integer = new GH_Integer(Value.ID);
        target = (T)(Object)gH_Integer;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int32))
      {
        var id = Value.ID;
          target = (T)(Object)id;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_mesh))
      {
        // Mesh casts read MeshRep live from Value rather than the cached mMesh.
        var gHmesh = new GH_Mesh(this.Value.MeshRep);
        target = (T)(Object)gHmesh;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
      {
        var mesh = this.Value.MeshRep;
        target = (T)(Object)mesh;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_plane))
      {
        // Only the origin is scaled, and the axes are kept. For example, with a factor of 1000, an
        // origin of (2, 0, 3) becomes (2000, 0, 3000).
        var p = this.Value.OrientationPlane();
        var ghp = new GH_Plane(new Plane(p.Origin * SolviFen.mScaleToCAD, p.XAxis, p.YAxis));
        target = (T)(Object)ghp;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_plane))
      {
        var p = this.Value.OrientationPlane();
        var ghp = new Plane(p.Origin * SolviFen.mScaleToCAD, p.XAxis, p.YAxis);
        target = (T)(Object)ghp;
        return true;
      }
      return false;
    }
    public override IGH_Goo Duplicate()
    {
      return new GH_SegmentedBeam(this);
    }
    public override bool IsValid
    {
      get { return Value != null; }
    }
    public override string TypeDescription
    {
      get
      {
        return "Structural Beam Element or Segmented Beam or both";
      }
    }
    public override string TypeName
    {
      get
      {
        return "SegBeamGY";
      }
    }
    /// <summary>
    /// The beam's text is written under "BeamGY" only when Value is set, but true is returned
    /// either way.
    /// </summary>
    public bool WriteChunk(GH_IO.Serialization.GH_IWriter a)
    {
      if (IsValid)
        a.CreateChunk("BeamGY").SetString("Value", this.Value.ToString());
      return true;
    }
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (IsValid)
      {
        // Baking is handed to bakeElement. An invalid beam gives Guid.Empty and false.
        obj_guid = ggUtil.bakeElement(doc, this.Value);
        return true;
      }
      obj_guid = Guid.Empty;
      return false;
    }
    public BoundingBox ClippingBox
    {
      get
      {
        return Boundingbox;
      }
    }
    void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs a)
    {
      // The shaded pass draws only the mesh, so a beam with only a curve shows nothing here.
      var mesh = this.getMesh();
      if (mesh != null)
        a.Pipeline.DrawMeshShaded(mesh, a.Material);
    }
    void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs a)
    {
      // With a mesh, its wires are drawn and the method returns early, which skips mDisplayCurve.
      // Without a mesh, the cached curve and then mDisplayCurve are drawn.
      var mesh = this.getMesh();
      if (mesh != null)
      {
        a.Pipeline.DrawMeshWires(mesh, a.Color, a.Thickness);
        return;
      }
      else
      {
        var curve = this.getCurve();
        if (curve != null)
          a.Pipeline.DrawCurve(curve, a.Color, a.Thickness);
      }
      if (mDisplayCurve != null)
        a.Pipeline.DrawCurve(mDisplayCurve, a.Color, a.Thickness);
    }
    public override string ToString()
    {
      if (IsValid)
        return this.Value.ToString();
      return "";
    }
  }
}
