/*
 * Grasshopper components that turn canvas inputs into structural-model objects: section cuts,
 * frame section properties and cold-formed C profile shapes. Geometry and dimensions are moved or
 * scaled from CAD units into the model's frame through SolviFen.SolviFen before use. The
 * section-cut and property components get their objects from pelnoVan allocate calls and record
 * each returned ID in mExistData. ClearData passes those IDs back to the matching pelnoVan release
 * call, so objects from one solution are handed back before the next one allocates.
 */
using System;
using Rhino.Geometry.Intersect;
using System.ComponentModel.Design;
using System.Drawing;
using System.Xml.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using Eto.Drawing;

namespace ZenviNia.GH.Structure
{
  /// <summary>
  /// Current section-cut component; ggCreateSectionCut_OBSOLETE below has the same core logic but
  /// lacks the result-side, location and angle inputs.
  /// </summary>
  public class ggCreateSectionCut : ggGHCompStructureElement
  {
    public ggCreateSectionCut() : base(ggGHConstants.ComponentPrefix + cs._w, cs._u, cs._jj) { }
    public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(cs._w7, cs._w0, cs._w1, GH_ParamAccess.item); pManager.AddGenericParameter(cs._xz, cs._xv, cs._xx, GH_ParamAccess.item);
      int position = pManager.AddGenericParameter(cs._w4, cs._w2, cs._w3, GH_ParamAccess.item);
      pManager.AddVectorParameter(cs._x4, cs._x3, cs._x2, GH_ParamAccess.item);
      string[] names = Enum.GetNames(typeof(SAPSectionCutType));
      // The enum names are attached to integer input 4 as named values, so the user can pick a cut
      // type by name while SolveInstance still receives the integer and casts it to
      // SAPSectionCutType.
      pManager.AddIntegerParameter(cs._x7, cs._x3, cs._x5 + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager.Param(4) as Param_Integer, names);
      pManager.AddIntegerParameter(cs._x9, cs._x1, cs._x8, GH_ParamAccess.item, 1);
      pManager.AddBooleanParameter(cs._x6, cs._x0, cs._yb, GH_ParamAccess.item, true);
      pManager.AddAngleParameter(cs._ya, cs._x9, cs._x8, GH_ParamAccess.item);
      pManager.AddGenericParameter(cs._y9, cs._y2, cs._y0 + ggGHBasic.TWIN + cs._x7, GH_ParamAccess.item);
      // Inputs 4 and 5 need no Optional flag because they carry defaults (0 and 1); input 6 also
      // has a default, and the cut geometry, direction, angle and the last generic input may all
      // be left empty.
      pManager.Param(2).Optional = pManager.Param(3).Optional = pManager.Param(6).Optional = pManager.Param(7).Optional = pManager.Param(8).Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter(cs._y7, cs._zf, cs._zg, GH_ParamAccess.item); }
    private bool mUseDegrees = false;
    /// <summary>
    /// The angle parameter's degree toggle is read here, before any solve, because SolveInstance
    /// only receives a plain number and could not otherwise tell which unit it is in.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      Param_Number param_Number = Params.Input[7] as Param_Number;
      if (param_Number != null)
        mUseDegrees = param_Number.UseDegrees;
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Both the ID and the list input are required; if either is missing the component returns
      // without output or message.
      string id = "";
      if (DA.GetData(0, ref id))
      {
        GH_List list = null;
        if (DA.GetData(1, ref list))
        {
          IGH_Goo goo = null;
          // Without cut geometry, plane stays Plane.Unset and poly stays null, and both are still
          // passed to allocateSectionCut.
          Plane plane = Plane.Unset;
          Polyline poly = null;
          if (DA.GetData(2, ref goo))
          {
            if (goo is GH_Brep )
            {
              GH_Brep brep = goo as GH_Brep;
              // When the brep is accepted, it is duplicated so the Transform into the model frame
              // does not modify the geometry that came in from the canvas.
              if (GH_Convert.ToPlane(brep, ref plane, GH_Conversion.Both) || brep.Value.Vertices.Count != 4)
              {
                Brep c = brep.Value.DuplicateBrep();
                c.Transform(SolviFen.SolviFen.mXformFromCAD);
                plane.Transform(SolviFen.SolviFen.mXformFromCAD);
                // The polyline is built only for a brep with exactly four vertices, from those
                // vertices in their stored order; with any other count poly remains null and only
                // the plane is used.
                if (c.Vertices.Count == 4)
                  poly = new Polyline(new List<Point3d>() { c.Vertices[0].Location, c.Vertices[1].Location, c.Vertices[2].Location, c.Vertices[3].Location });
              }
              else
              {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, cs._y5);
                return;
              }
            }
            else if (goo is GH_Plane)
            {
              plane = (goo as GH_Plane).Value;
              plane.Transform(SolviFen.SolviFen.mXformFromCAD);
            }
            else
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, cs._y3);
              return;
            }
          }
          // If input 3 is empty, v stays Vector3d.Unset and that value goes to allocateSectionCut.
          Vector3d v = Vector3d.Unset;
          DA.GetData(3, ref v);
          int sel = 0;
          SAPSectionCutType sct = SAPSectionCutType.ANALYSIS;
          if (DA.GetData(4, ref sel))
          {
            try { sct = (SAPSectionCutType)sel; }
            catch { }
          }
          // A null result means no cut was allocated; the component reports an error and sets no
          // output.
          SAPSectionCut sc = pelnoVan.allocateSectionCut(id, list.Value.Name, poly, plane, v, sct);
          if (sc == null)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, cs._y4);
            return;
          }
          bool res = true;
          int side = 0;
          if (DA.GetData(5, ref side))
            sc.ResultSide = side;
          if (DA.GetData(6, ref res))
            sc.DefaultResultLocation = res;
          double angle = 0;
          if (DA.GetData(7, ref angle))
            sc.AngleDesign = mUseDegrees ? angle : Rhino.RhinoMath.ToDegrees(angle);
          DA.SetData(0, new GH_SectionCut(sc));
          // The ID is recorded so ClearData can release this cut before the next solution.
          mExistData.Add(sc.ID);
        }
      }
    }
    /// <summary>
    /// Each recorded cut ID is released before the list is cleared and base.ClearData runs, so cuts
    /// from the previous solution are handed back before new ones are allocated.
    /// </summary>
    public override void ClearData()
    {
      foreach (int i in mExistData)
        pelnoVan.releaseSectionCut(i);
      mExistData.Clear();
      base.ClearData();
    }
    /// <summary>
    /// Writing only delegates to the base class; no extra component state is stored.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
    /// <summary>
    /// The GUID identifies the component in saved definitions, so changing it would stop existing
    /// files from finding this component.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("be937076-C1f2-49a1-801b-9c798d0cf005"); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.tgt; } }
  }

  /// <summary>
  /// Kept with hidden exposure so definitions that still use it can load, while it no longer
  /// appears among the visible components.
  /// </summary>
  public class ggCreateSectionCut_OBSOLETE : ggGHCompStructureElement
  {
    public ggCreateSectionCut_OBSOLETE() : base(ggGHConstants.ComponentPrefix + cs._o5, cs._pc, cs._o8) { }
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(cs._og, cs._of, cs._oh, GH_ParamAccess.item); pManager.AddGenericParameter(cs._pr, cs._pp, cs._pq, GH_ParamAccess.item);
      int position = pManager.AddGenericParameter(cs._n7, cs._nw, cs._nx, GH_ParamAccess.item);
      pManager.AddVectorParameter(cs._py, cs._pw, cs._px, GH_ParamAccess.item);
      string[] names = Enum.GetNames(typeof(SAPSectionCutType));
      pManager.AddIntegerParameter(cs._nh, cs._ni, cs._nj + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
      ggGHBasic.AddNamedValues(pManager.Param(4) as Param_Integer, names);
      pManager.AddGenericParameter(cs._nt, cs._nf, cs._ng + ggGHBasic.TWIN + cs._og, GH_ParamAccess.item);
      pManager.Param(2).Optional = pManager.Param(3).Optional = pManager.Param(5).Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter(cs._mz, cs._n3, cs._mx, GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string id = "";
      if (DA.GetData(0, ref id))
      {
        GH_List list = null;
        if (DA.GetData(1, ref list))
        {
          IGH_Goo goo = null;
          Plane plane = Plane.Unset;
          Polyline poly = null;
          if (DA.GetData(2, ref goo))
          {
            if (goo is GH_Brep)
            {
              GH_Brep brep = goo as GH_Brep;
              if (GH_Convert.ToPlane(brep, ref plane, GH_Conversion.Both) || brep.Value.Vertices.Count != 4)
              {
                Brep c = brep.Value.DuplicateBrep();
                c.Transform(SolviFen.SolviFen.mXformFromCAD);
                plane.Transform(SolviFen.SolviFen.mXformFromCAD);
                if (c.Vertices.Count == 4)
                  poly = new Polyline(new List<Point3d>() { c.Vertices[0].Location, c.Vertices[1].Location, c.Vertices[2].Location, c.Vertices[3].Location });
              }
              else
              {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, cs._n1);
                return;
              }
            }
            else if (goo is GH_Plane)
            {
              plane = (goo as GH_Plane).Value;
              plane.Transform(SolviFen.SolviFen.mXformFromCAD);
            }
            else
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, cs._nu);
              return;
            }
          }
          // Unlike the current component, the direction is read as GH_Vector goo and unwrapped
          // only when present; otherwise v stays Vector3d.Unset.
          Vector3d v = Vector3d.Unset;
          GH_Vector v_ = null;
          if(DA.GetData(3, ref v_))
            v = v_.Value;
          int sel = 0;
          SAPSectionCutType sct = SAPSectionCutType.ANALYSIS;
          if (DA.GetData(4, ref sel))
          {
            try { sct = (SAPSectionCutType)sel; }
            catch { }
          }
          SAPSectionCut sc = pelnoVan.allocateSectionCut(id, list.Value.Name, poly, plane, v, sct);
          if (sc == null)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, cs._mv);
            return;
          }
          DA.SetData(0, new GH_SectionCut(sc));
          mExistData.Add(sc.ID);
        }
      }
    }
    /// <summary>
    /// Same release order as in ggCreateSectionCut: every recorded ID first, then the list, then
    /// the base data.
    /// </summary>
    public override void ClearData()
    {
      for (int i = 0; i < mExistData.Count; i++)
        pelnoVan.releaseSectionCut(mExistData[i]);
      mExistData.Clear();
      base.ClearData();
    }
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
    public override Guid ComponentGuid { get { return new Guid("c960166b-7c31-47a2-85d0-fa46043bf1f2"); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.tgt; } }
  }

  /// <summary>
  /// Builds a frame section property from a profile shape, a section name and a material, trying
  /// several ways to interpret the first input.
  /// </summary>
  public class ggCreatePropFrame : ggGHCompStructureAttributeFrame, ggGHFirstSolve
  {
    public ggCreatePropFrame() : base(ggGHConstants.ComponentPrefix + cs._pa, cs._pd, cs._ox) { }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGenericParameter(cs._p8, cs._p6, cs._ph, GH_ParamAccess.item); }

    /// <summary>
    /// Lets another component reuse this logic under a different name, abbreviation and
    /// description.
    /// </summary>
    public ggCreatePropFrame(string sName, string sAbbreviation, string sDescription)
      : base(sName, sAbbreviation, sDescription)
    {
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

    /// <summary>
    /// Releases the section properties allocated in earlier solutions through pelnoVan before
    /// clearing the ID list.
    /// </summary>
    public override void ClearData()
    {
      for (int i = 0; i < mExistData.Count; i++)
        pelnoVan.releaseSectionProperty(mExistData[i]);
      mExistData.Clear();
      base.ClearData();
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(cs._pn, cs._oz, cs._o7, GH_ParamAccess.item);
      pManager.AddTextParameter(cs._pg, cs._pe, cs._p7, GH_ParamAccess.item);
      pManager.AddGenericParameter(cs._pi, cs._oz, cs._ol, GH_ParamAccess.item);
      pManager.AddGenericParameter(cs._pj, cs._oz, _cs._43 + ggGHBasic.TWIN + cs._ox, GH_ParamAccess.item);
      pManager.AddTextParameter(_cs._54, _cs._42, _cs._55, GH_ParamAccess.item, "");
      // Only the parameter set and the ID text are optional; the ID text defaults to an empty
      // string.
      pManager.Param(3).Optional = pManager.Param(4).Optional = true;
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        IGH_Goo a = null;
        if (DA.GetData(0, ref a))
        {
          string id = "";
          string secName = "";
          DA.GetData(1, ref secName);
          IGH_Goo goo = null;
          string material = "";
          GH_StructMaterial ghMaterial = null;
          StructMaterial mat = null;
          // Material input 2 is optional only in effect: when it is absent mat stays null and
          // material stays empty, but anything other than GH_StructMaterial there is an error.
          if (DA.GetData(2, ref goo))
          {
            ghMaterial = goo as GH_StructMaterial;
            if (ghMaterial != null)
            {
              mat = ghMaterial.Value;
              if (mat != null)
                material = mat.Name;
            }
            else
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, _cs._61);
              return;
            }
          }

          // A default parameter set is created first, so the optional input 3 replaces it only
          // when it is connected.
          GH_StructPropSecParameters parameters = new GH_StructPropSecParameters(new StructPropSec.Parameters());
          DA.GetData(3, ref parameters);
          DA.GetData(4, ref id);

          // First attempt: if the input converts to a profile shape, that shape is used and the
          // method returns even when allocateSection gives null, in which case no error is shown.
          StructBaseProperties profile = GH_StructProfileShape.convert(a);
          if (profile != null)
          {
            StructPropSec sp = pelnoVan.allocateSection(profile, secName, mat, id, parameters.Value);
            if (sp != null)
            {
              GH_StructPropSec ghSection = new GH_StructPropSec(sp);
              mExistData.Add(sp.ID);
              DA.SetData(0, ghSection);
            }
            return;
          }
          // Second attempt: the input's text form is used as a section name together with the
          // material object, which may be null.
          StructPropSec spp = pelnoVan.allocateSection(a.ToString(), secName, mat, id, parameters.Value);
          if (spp != null)
          {
            GH_StructPropSec ghSection = new GH_StructPropSec(spp);
            mExistData.Add(spp.ID);
            DA.SetData(0, ghSection);
            return;
          }
          // Third attempt, only for text input: the section is allocated again with a SapMaterial
          // built from the material name alone and zeros for its numeric arguments.
          GH_String input = a as GH_String;
          if (input != null)
          {
            spp = pelnoVan.allocateSection(input.Value, secName, new SapMaterial(0, material, 0, 0, 0, 0, 0, 0), id, parameters.Value);
            if (spp != null)
            {
              GH_StructPropSec ghSection = new GH_StructPropSec(spp);
              mExistData.Add(spp.ID);
              DA.SetData(0, ghSection);
              return;
            }
          }
          // Reached only when no route produced a section.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, _cs._64);
        }
      }
      catch (Exception e)
      { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + _cs._63 + e.StackTrace); }
    }
    public override Guid ComponentGuid { get { return new Guid("2FFE5FB2-40A7-4a72-95D8-232179765BBE"); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
  }

  /// <summary>
  /// Makes a cold-formed C profile shape from five dimensions in CAD units; the result can feed the
  /// profile input of ggCreatePropFrame.
  /// </summary>
  public class ggGenerateColdFormedC : ggGHCompStructureAttributeFrame, ggGHFirstSolve
  {
    public ggGenerateColdFormedC() : base(ggGHConstants.ComponentPrefix + _cs._47, _cs._48, _cs._4) { }
    public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      int position = pManager.AddNumberParameter(_cs._o1, _cs._onp13, _cs._o1, GH_ParamAccess.item);
      position = pManager.AddNumberParameter(_cs._on, _cs._oon14, _cs._ov, GH_ParamAccess.item); pManager.AddNumberParameter(_cs._o2, _cs._oom12, _cs._o2, GH_ParamAccess.item);
      pManager.AddNumberParameter(_cs._ot, _cs._os11, _cs._ot, GH_ParamAccess.item);
      pManager.AddNumberParameter(_cs._ow, _cs._omp26, _cs._y, GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { pManager.AddGeometryParameter(_cs._y, _cs._oom19, _cs._x, GH_ParamAccess.item); }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // A missing or non-positive height or width ends the solve silently; since w starts at 0, an
      // empty width input also returns here.
      double h = 0, w = 0, tw = 0;
      if (DA.GetData(0, ref h))
      {
        if (h <= 0)
          return;
        DA.GetData(1, ref w);
        if (w <= 0)
          return;
        double rm = 0, rw = 0;
        // Input 2 is read into rw and input 3 into rm, then the thickness into tw; all three must
        // be present or nothing is produced.
        if (DA.GetData(2, ref rw) && DA.GetData(3, ref rm) && DA.GetData(4, ref tw))
        {
          // Every dimension is multiplied by the same CAD-to-model scale; if mScaleFromCAD were
          // 0.001, h = 200 would become 0.2.
          double SCALE = SolviFen.SolviFen.mScaleFromCAD;
          StructCProperties sp = new StructCProperties("", h * SCALE, w  * SCALE, rw * SCALE, rm * SCALE, tw * SCALE);
          if (sp != null)
            DA.SetData(0, new GH_StructProfileShape(sp));
        }
      }
    }
    public override Guid ComponentGuid { get { return new Guid("2EBC6FD1-BBE3-4fa3-83F6-3313925C1134"); } }
    protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
  }
}
