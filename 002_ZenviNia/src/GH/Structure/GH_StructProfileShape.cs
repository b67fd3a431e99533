/*
 * Turns a profile's properties into preview geometry for Grasshopper. On construction it asks the
 * properties for a face Brep and an outline curve at the model tolerance, placed by the MID
 * cardinal point, and meshes the Brep once for shaded drawing. These three cached fields drive the
 * bounding boxes, the viewport drawing and the casts, and the Brep takes precedence over the curve
 * wherever both exist. The geometry lies in the profile's own coordinates, not at an element's
 * position. The static convert method turns any goo back into properties, either by unwrapping it
 * or by parsing its text.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino;
using System.Runtime.InteropServices;
using Grasshopper.Kernel.Types.Transforms;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
  /// <summary>
  /// Defines a profile shape, as a geometric object.
  /// This geometry is independent of the element's location and orientation in Grasshopper.
  /// </summary>
  public class GH_StructProfileShape : GH_GeometricGoo<ZenviNia.Structure.Props.StructBaseProperties>, IGH_BakeAwareData, IGH_PreviewData
  {

    /// <summary>
    /// Outline from Profile; it is used for bounds, wires and casts only when there is no Brep.
    /// </summary>
    public Curve mCurve = null;
    public Brep mBrep = null;
    /// <summary>
    /// Shaded preview mesh derived from mBrep; it stays null whenever mBrep is null.
    /// </summary>
    public Mesh mMesh = null;
    public GH_StructProfileShape()
    {
    }
    /// <summary>
    /// Constructor for casting ZenviNia structural profile shape into Grasshopper goo structural profile shape structure.
    /// </summary>
    public GH_StructProfileShape(ZenviNia.Structure.Props.StructBaseProperties v) : base(v)
		{
      // Falls back to 0.0001 when no Rhino document is active.
      double tol = 0.0001; RhinoDoc doc = RhinoDoc.ActiveDoc; if (doc != null) tol = doc.ModelAbsoluteTolerance;
      if (v != null)
      {
        // The true argument is passed to both Face and Profile; its meaning lies in
        // StructBaseProperties.
        mBrep = v.Face(tol, Ifc.IfcCardinalPointReference.MID, true);
        if (mBrep != null)
          mMesh = Mesh.CreateFromBrep(mBrep, MeshingParameters.Minimal)[0];
        mCurve = v.Profile(tol, Ifc.IfcCardinalPointReference.MID, true);
      }
    }
    /// <summary>
    /// Copies are rebuilt from the shared Value, so each duplicate recomputes its Brep, mesh and
    /// curve instead of reusing the cached ones.
    /// </summary>
    public GH_StructProfileShape(GH_StructProfileShape v) : this(v.Value) { }
    /// <summary>
    /// Checks the Brep first, then the curve, and returns an unset box when neither exists.
    /// </summary>
    public override Rhino.Geometry.BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform)
		{
      if (mBrep != null)
      {
        if (xform.IsValid)
        {
          // The transform is applied to a duplicate so the cached geometry keeps its position; the
          // accurate box is then taken from the moved copy.
          GeometryBase g = (GeometryBase)mBrep.DuplicateBrep();
          g.Transform(xform);
          return g.GetBoundingBox(true);
        }
        // For an invalid transform, the untransformed estimated box is returned.
        return mBrep.GetBoundingBox(false);
      }
      if (mCurve != null)
      {
        if (xform.IsValid)
        {
          GeometryBase g = (GeometryBase)mCurve.DuplicateCurve();
          g.Transform(xform);
          return g.GetBoundingBox(true);
        }
        return mCurve.GetBoundingBox(false);
      }
      return Rhino.Geometry.BoundingBox.Unset;
		}
    public override IGH_GeometricGoo DuplicateGeometry() => new GH_StructProfileShape(this);
    public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform) => null;
    public override IGH_GeometricGoo Morph(Rhino.Geometry.SpaceMorph xMorph) => null;
    public override bool LoadGeometry() => false;
    public override bool LoadGeometry(RhinoDoc doc) => false;
    public Rhino.Geometry.BoundingBox CalculateBoundingBox() => Boundingbox;
    /// <summary>
    /// Identity is a valid transform, so this goes through the duplicate-and-transform path.
    /// </summary>
    public override Rhino.Geometry.BoundingBox Boundingbox => GetBoundingBox(Rhino.Geometry.Transform.Identity);
    public override bool IsGeometryLoaded => true;
    public override bool IsReferencedGeometry => false;
    public override System.Guid ReferenceID { get => Guid.Empty; set { } }
    public override bool CastFrom(object source) => false;
    /// <summary>
    /// Hands out duplicates so callers can edit the result without changing the cached geometry. A
    /// target that accepts both Brep and Curve, such as GeometryBase, receives the Brep.
    /// </summary>
    public override bool CastTo<T>(ref T target)
    {
      if (mBrep != null)
      {
        if (typeof(T).IsAssignableFrom(typeof(Brep)))
        {
          target = (T)(object)mBrep.DuplicateBrep();
          return true;
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_brep))
        {
          GH_Brep g = new Grasshopper.Kernel.Types.GH_Brep(mBrep.DuplicateBrep());
          target = (T)(object)g;
          return true;
        }
      }
      // Reached when there is no Brep, or when the target accepts neither Brep nor GH_Brep.
      if (mCurve != null)
      {
        if (typeof(T).IsAssignableFrom(typeof(Curve)))
        {
          target = (T)(object)mCurve.DuplicateCurve();
          return true;
        }
        if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_curve))
        {
          GH_Curve g = new GH_Curve(mCurve.DuplicateCurve());
          target = (T)(object)g;
          return true;
        }
      }
      target = default(T);
      return false;
    }
    public override IGH_Goo Duplicate() => new GH_StructProfileShape(this);

    public override bool IsValid => true;
    /// <summary>
    /// Uses ToString, which returns an empty string when Value is null.
    /// </summary>
    public override string TypeDescription => "Profile Shape: " + this.ToString();
    public override string TypeName => "Profile Shape: " + this.ToString();

    public override bool Read(GH_IO.Serialization.GH_IReader reader) => true;

    public override bool Write(GH_IO.Serialization.GH_IWriter writer) => true;

    public virtual bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
		{
      obj_guid = Guid.Empty;
      return false;
    }
    public override string ToString() => this.Value != null ? this.Value.ToString() : "";
    #region IGH_GeometryPreview
    /// <summary>
    /// Clipping uses the same bounds as Boundingbox.
    /// </summary>
    BoundingBox IGH_PreviewData.ClippingBox => this.Boundingbox;
    void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      if (mMesh != null)
				args.Pipeline.DrawMeshShaded(mMesh, args.Material);
    }
    /// <summary>
    /// Draws the Brep edges when there is a Brep, otherwise the outline curve.
    /// </summary>
    void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
    {
      if (mBrep != null)
        args.Pipeline.DrawBrepWires(mBrep, args.Color);
      else if (mCurve != null)
        args.Pipeline.DrawCurve(mCurve, args.Color);
    }
    #endregion

    /// <summary>
    /// Convert goo to ZenviNia structural object.
    /// </summary>
    public static ZenviNia.Structure.Props.StructBaseProperties convert(IGH_Goo goo)
    {
      // Goo of this type yields its stored properties directly, which may be null.
      GH_StructProfileShape g = (goo as GH_StructProfileShape); if (g != null)
        return g.Value;
      // Any other goo is parsed from its display text, so any goo whose text Parse accepts can be
      // converted.
      return ZenviNia.Structure.Props.StructBaseProperties.Parse(goo.ToString());
    }
  }
}
