/*
 * Wraps a BuildingStory as Grasshopper geometric goo whose visible form is the story's plane. The
 * story constructor copies getPlane() into mPlane, which previews and plane casts then use.
 * Bounding boxes are always empty, and transforms and morphs return the goo unchanged. Baking
 * builds a new plane surface straight from the story and adds it to the Rhino document.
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

namespace welreLix
{
  internal class GH_Story : GH_GeometricGoo<BuildingStory>, IGH_BakeAwareData, IGH_PreviewData
  {
    /// <summary>
    /// Plane copied at construction. It stays at its default value when no story, or a null story,
    /// was given.
    /// </summary>
    internal Plane mPlane;
    internal GH_Story()
    {
      // A new empty story is created here, but mPlane is not filled from it.
      Value = new BuildingStory();
    }
    internal GH_Story(BuildingStory story) : base(story)
    {
      if (Value != null)
      {
        var p = Value.getPlane();
        mPlane = new Plane(p);
      }
    }
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      // The result is empty whatever the transform, and Boundingbox and ClippingBox are empty as
      // well.
      return BoundingBox.Empty;
    }
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      return this;
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      // Duplicates are rebuilt from Value, so mPlane is read again from getPlane().
      return new GH_Story(this.Value);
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

        return BoundingBox.Empty;
      }
    }
    public override void ClearCaches()
    {
      // Only Value is dropped, so the plane preview remains while IsValid turns false.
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
      // Plane is a struct, so each receiver gets its own copy of mPlane.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_plane))
      {
        var ghp = new GH_Plane(this.mPlane);
        target = (T)(object)ghp;
        return true;
      }
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_plane))
      {
        var plane = this.mPlane;
        target = (T)(Object)plane;
        return true;
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate()
    {
      return new GH_Story(this.Value);
    }
    public override bool IsValid
    {
      get { return Value != null; }
    }
    public override string TypeDescription
    {
      get
      {
        return "Structural Story Level";
      }
    }
    public override string TypeName
    {
      get
      {
        return "StoryGY";
      }
    }
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (IsValid)
      {
        // Baking reads getPlane() again rather than mPlane. It builds a surface spanning 0 to 500
        // along the plane's X and Y axes, with one corner at the plane origin.
        var p = Value.getPlane();
        var surface = new PlaneSurface(p, new Interval(0, 500), new Interval(0, 500));
        // The given attributes go straight to doc.Objects.Add, which returns the new object's id.
        obj_guid = doc.Objects.Add(surface, att);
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
    void IGH_PreviewData.DrawViewportMeshes (GH_PreviewMeshArgs args)
    {
      // The shaded and wire passes draw the same plane glyph through GH_Plane.DrawPlane.
      GH_Plane.DrawPlane(args.Pipeline, mPlane);
    }
    void IGH_PreviewData.DrawViewportWires (GH_PreviewWireArgs args)
    {
      GH_Plane.DrawPlane(args.Pipeline, mPlane);
    }
    public override string ToString()
    {
      if (IsValid)
        return this.Value.ToString();
      return "";
    }
  }
}
