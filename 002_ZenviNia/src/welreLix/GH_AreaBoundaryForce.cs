/*
 * Wraps an IStructArea as Grasshopper geometric goo so area forces can be previewed, bounded, cast
 * to breps and baked. The constructor copies the area's face brep into mFace. Bounding boxes,
 * preview drawing and casts all read that copy rather than the area. Transform and Morph return
 * the goo unchanged, and baking is handed to the bakeArea helper with the area itself.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using GH_IO.Serialization;
using ZenviNia.GH;
using ZenviNia.Structure;
using SolviFen=ZenviNia.SolviFen.SolviFen;
using ggUtil=ZenviNia.pelnoVan;

namespace welreLix
{
  internal class GH_AreaBoundaryForce : GH_GeometricGoo<IStructArea>, IGH_BakeAwareData, IGH_PreviewData
  {
    /// <summary>
    /// Copy of the area's face taken at construction. It is null when there is no area or no face,
    /// and then boxes are empty and nothing is drawn.
    /// </summary>
    internal Brep mFace;
    internal GH_AreaBoundaryForce() { }
    internal GH_AreaBoundaryForce(IStructArea a) : base(a)
    {
      if (this.Value != null)
      {
        var f = this.Value.Face;
        if (f != null)
          this.mFace = f.DuplicateBrep();
      }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if (this.mFace != null)
      {
        // The face is duplicated before transforming so that mFace itself is never moved by a
        // bounding-box query.
        var brep = this.mFace.DuplicateBrep();
        brep.Transform(xform);
        return brep.GetBoundingBox(false);
      }
      return BoundingBox.Empty;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      return this;
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      // Duplicates are rebuilt from Value, so each one takes its own fresh copy of the face.
      return new GH_AreaBoundaryForce(this.Value);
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
    public override bool LoadGeometry(RhinoDoc doc)
    {
      return false;
    }
    public override BoundingBox Boundingbox
    {
      get
      {

        if (this.mFace != null)
          return this.mFace.GetBoundingBox(false);
        return BoundingBox.Empty;
      }
    }
    public override void ClearCaches()
    {
      // Only Value is dropped; mFace stays, so previews and boxes still show the old face while
      // IsValid turns false.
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
      return false;
    }
    public override bool CastTo<T>(ref T target)
    {
      // T is tested for whether it can receive a GH_Brep and then a Rhino Brep. Both routes hand
      // out mFace and report success even when mFace is null.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_brep))
      {
        var gHbrep = new GH_Brep(this.mFace);
        target = (T)(Object)gHbrep;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brep))
      {
        var brep = this.mFace;
        // The receiver gets the mFace object itself, not a copy, so it shares the brep used for
        // preview.
        target = (T)(object)brep;
        return true;
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate()
    {
      return new GH_AreaBoundaryForce(this.Value);
    }
    public override bool IsValid
    {
      get { return Value != null; }
    }
    public override string TypeDescription
    {
      get
      {
        return "StructAreaBoundaryForce or StructAreaBoundaryForceLocal";
      }
    }
    public override string TypeName
    {
      get
      {
        return "AreaForceGY";
      }
    }
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      // Baking needs a non-null Value. Without one, obj_guid is Guid.Empty and false is returned.
      if (IsValid)
      {
        obj_guid = ggUtil.bakeArea(doc, this.Value);
        return true;
      }
      obj_guid = Guid.Empty;
      return false;
    }
    /// <summary>
    /// The clipping box reuses Boundingbox, so the viewport clips to the face's extent.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get
      {
        return Boundingbox;
      }
    }
    void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs a)
    {
      if (this.mFace != null)
        a.Pipeline.DrawBrepShaded(this.mFace, a.Material);
    }
    void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs a)
    {
      if (this.mFace != null)
        a.Pipeline.DrawBrepWires(this.mFace, a.Color, a.Thickness);
    }
    public override string ToString()
    {
      if (IsValid)
        return this.Value.ToString();
      return "";
    }
  }
}
