/*
 * Grasshopper components that build structural section and mass data for the SAP model classes.
 * Two components create section designer shapes: one from a profile, a shape name or a text input,
 * and one from a closed planar polyline with corner radii. Both allocate the shape through
 * pelnoVan.allocateSDShape and wrap it in a GH_SectDesignerShape. The first one records each
 * allocated ID in mExistData, and ClearData hands those IDs back to pelnoVan before the base data
 * is cleared. Two components bundle colour, section modifiers, concrete design attributes, name,
 * GUID and density into a frame property parameter object, and a last component builds a point
 * mass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Geometry;
using System.Linq;
using al = ZenviNia.Properties.Resources;
using SAP = ZenviNia.Structure.SAP;
using Design = ZenviNia.Structure.Design;

namespace ZenviNia.GH.Structure
{

  /// <summary>
  /// Creates one section designer shape. It resolves the shape input first as a profile, then by
  /// its text, and applies offsets, rotation, material and level.
  /// </summary>
  public class ggCreateFrameSectionDesignerShape : ggGHCompStructureAttributeFrame
  {
    public ggCreateFrameSectionDesignerShape() : base(al.ggCreateFrameSectionDesignerShapeName, al.ggCreateFrameSectionDesignerShapeAbbrev, al.ggCreateFrameSectionDesignerShapeDesc)
    {
    }
    /// <summary>
    /// Lets derived or registered variants reuse this component with their own name, abbreviation
    /// and description.
    /// </summary>
    public ggCreateFrameSectionDesignerShape(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription)
    {
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter(al.ggCreateFrameSectionDesignerShapeShName, al.ggCreateFrameSectionDesignerShapeShAbbrev, al.ggCreateFrameSectionDesignerShapeShDesc, GH_ParamAccess.item);
      pManager.AddTextParameter(al.ggCreateFrameSectionDesignerShapeShNameName, al.ggCreateFrameSectionDesignerShapeShNameAbbrev, al.ggCreateFrameSectionDesignerShapeShNameDesc, GH_ParamAccess.item);
      pManager.AddGenericParameter(al.ggCreateFrameSectionDesignerShapeMaterialName, al.ggCreateFrameSectionDesignerShapeMaterialAbbrev, al.ggCreateFrameSectionDesignerShapeMaterialDesc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggCreateFrameSectionDesignerShapeRotName, al.ggCreateFrameSectionDesignerShapeRotAbbrev, al.ggCreateFrameSectionDesignerShapeRotDesc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggCreateFrameSectionDesignerShapeOffset2Name, al.ggCreateFrameSectionDesignerShapeOffset2Abbrev, al.ggCreateFrameSectionDesignerShapeOffset2Desc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggCreateFrameSectionDesignerShapeOffset3Name, al.ggCreateFrameSectionDesignerShapeOffset3Abbrev, al.ggCreateFrameSectionDesignerShapeOffset3Desc, GH_ParamAccess.item);
      pManager.AddTextParameter(al.ggCreateFrameSectionDesignerShapeLevelName, al.ggCreateFrameSectionDesignerShapeLevelAbbrev, al.ggCreateFrameSectionDesignerShapeLevelDesc, GH_ParamAccess.item, "");
      // Only the shape input at index 0 is required. The name, material, rotation, offsets and
      // level may be left unconnected, and the numbers then stay at zero.
      pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(al.ggCreateFrameSectionDesignerShapePropName, al.ggCreateFrameSectionDesignerShapePropAbbrev, al.ggCreateFrameSectionDesignerShapePropDesc, GH_ParamAccess.item);
    }

    /// <summary>
    /// Reads the inputs, allocates the shape through whichever resolution path succeeds, and
    /// outputs it. Any failure leaves the output empty.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        // Converts CAD lengths into model units. It is applied to both offsets but not to the
        // rotation, which is passed through unchanged.
        double scale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;

        double rotation = 0, offset2 = 0, offset3 = 0;
        IGH_Goo gshape = null;
        // With no shape input the solve ends silently and produces no output.
        if (DA.GetData(0, ref gshape) == false)
          return;
        string name = "";
        string level = "";
        DA.GetData(1, ref name);
        IGH_Goo goo = null;
        string mat = "";
        GH_StructMaterial mm = null;
        StructMaterial m = null;
        // An unconnected material leaves m null and mat empty, so allocation continues without a
        // material. A connected value that is not a GH_StructMaterial stops the solve with an
        // error.
        if (DA.GetData(2, ref goo))
        {
          mm = goo as GH_StructMaterial;
          if (mm != null)
          {
            m = mm.Value;
            if (m != null)
              mat = m.Name;
          }
          else
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material input must be valid");
            return;
          }
        }
        // Each GetData leaves its variable at the zero or empty default when the input is
        // unconnected, so the order of these reads does not matter.
        DA.GetData(4, ref offset2);
        DA.GetData(5, ref offset3);
        DA.GetData(3, ref rotation);
        DA.GetData(6, ref level);
        SAP.SAPSect sectd = null;

        // convert returns non-null when the shape input can be read as section properties. In that
        // case the properties-based allocateSDShape overload is used.
        StructBaseProperties perim = GH_StructProfileShape.convert(gshape);
        if (perim != null)
        {
          sectd = pelnoVan.allocateSDShape(perim, name, m, level);
          if (sectd != null)
          {
            // Offsets are scaled into model units here. For example, with a scale of 0.001 an
            // offset of 50 becomes 0.05.
            SAP.SAPSectDesignerShape so = new SAP.SAPSectDesignerShape(sectd, offset2 * scale, offset3 * scale, rotation);
            DA.SetData(0, new GH_SectDesignerShape(so));
            // Recording the ID lets ClearData release this section before the next solve, so
            // repeated solves do not leave allocations behind.
            mExistData.Add(so.ID);
          }
        }
        else
        {
          // Fallback for inputs that are not properties: the shape is looked up by the input's
          // text form.
          sectd = pelnoVan.allocateSDShape(gshape.ToString(), name, m, level);
          if (sectd != null)
          {
            SAP.SAPSectDesignerShape so = new SAP.SAPSectDesignerShape(sectd, offset2 * scale, offset3 * scale, rotation);
            DA.SetData(0, new GH_SectDesignerShape(so));
            mExistData.Add(so.ID);
          }
          else if ((gshape as GH_String) != null)
          {
            sectd = pelnoVan.allocateSDShape(((GH_String)gshape).Value, name, new SAP.SapMaterial(0, mat, 0, 0, 0, 0, 0, 0), level);
            if (sectd != null)
            {
              SAP.SAPSectDesignerShape so = new SAP.SAPSectDesignerShape(sectd, offset2 * scale, offset3 * scale, rotation);
              DA.SetData(0, new GH_SectDesignerShape(so));
              mExistData.Add(so.ID);
            }
            else
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failure to associate desinger shape with input");
          }
          else
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failure to associate desinger shape with input");
        }
      }
      catch (Exception ex)
      {
        // Exceptions become an error message with the stack trace, and the output stays unset.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + "\n" + ex.StackTrace);
      }
    }

    /// <summary>
    /// Releases every section allocated by earlier solves, then empties the list before the base
    /// class clears its data.
    /// </summary>
    public override void ClearData()
    {
      for (int i = 0; i < mExistData.Count; i++)
        pelnoVan.releaseSectionProperty(mExistData[i]);
      mExistData.Clear();
      base.ClearData();
    }

    public override Guid ComponentGuid => new Guid("30C6F525-1FA0-472C-98DA-F730EF8CAA04");

    protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ggCreateFrameSectionDesignerShape;
  }
  /// <summary>
  /// Builds a section designer shape from a closed polyline curve, with optional corner radii and
  /// material. It always sets zero offsets and rotation.
  /// </summary>
  public class ggCreateFrameSectionDesignerShapePolygon : ggGHCompStructureAttributeFrame
  {
    public ggCreateFrameSectionDesignerShapePolygon() : base(al.ggCreateFrameSectionDesignerShapePolygonName, al.ggCreateFrameSectionDesignerShapePolygonAbbrev, al.ggCreateFrameSectionDesignerShapePolygonDesc)
    {
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(al.ggCreateFrameSectionDesignerShapePropName, al.ggCreateFrameSectionDesignerShapePropAbbrev, al.ggCreateFrameSectionDesignerShapePropDesc, GH_ParamAccess.item);
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    /// <summary>
    /// Same release pattern as the shape component: each ID in mExistData is handed back to
    /// pelnoVan, then the list is emptied.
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
      pManager.AddCurveParameter(al.ggCreateFrameSectionDesignerGeomName, al.ggCreateFrameSectionDesignerGeomAbbrev, al.ggCreateFrameSectionDesignerGeomDesc, GH_ParamAccess.item);
      pManager.AddTextParameter(al.ggCreateFrameSectionDesignerShNameName, al.ggCreateFrameSectionDesignerShNameAbbrev, al.ggCreateFrameSectionDesignerShNameDesc, GH_ParamAccess.item);
      pManager.AddGenericParameter(al.ggCreateFrameSectionDesignerShapeMaterialName, al.ggCreateFrameSectionDesignerShapeMaterialAbbrev, al.ggCreateFrameSectionDesignerShapeMaterialDesc, GH_ParamAccess.item);
      // List access, so one radius value can be supplied per polyline vertex. Unconnected, the
      // list stays empty.
      pManager.AddNumberParameter(al.ggCreateFrameSectionDesignerRadiName, al.ggCreateFrameSectionDesignerRadiAbbrev, al.ggCreateFrameSectionDesignerRadiDesc, GH_ParamAccess.list);
      // Only the curve is required. The name, material and radii are optional.
      pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
    }

    /// <summary>
    /// Validates the polyline, scales it and its radii into model units, allocates the shape from
    /// the resulting perimeter, and outputs it.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        Curve geo = null;
        if (DA.GetData(0, ref geo) == false)
          return;
        Polyline line = null;
        // Only closed PolylineCurve inputs are accepted. Other curve types leave line null; they
        // and open polylines raise the polyline error and end the solve.
        if (geo is PolylineCurve)
          line = ((PolylineCurve)geo).ToPolyline();
        if (line == null || !line.IsClosed)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, al.ggCreateFrameSectionDesignerShPolygonErrPL);
          return;
        }
        else
        {
          // Planarity check against the world XY plane: every vertex whose Z exceeds 0.01 in model
          // units, converted to CAD units, adds an error. The solve still continues after these
          // errors.
          for (int i = 0; i < line.Count; ++i)
            if (line[i].Z > 0.01 * ZenviNia.SolviFen.SolviFen.mScaleToCAD)
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, al.ggCreateFrameSectionDesignerShPolygonErrPlPlanar);
        }
        string name = "";
        DA.GetData(1, ref name);
        Grasshopper.Kernel.Types.IGH_Goo goo = null;
        GH_StructMaterial mm = null;
        StructMaterial m = null;
        // The material follows the same rule as the shape component. Unconnected leaves m null,
        // and a connected non-material value stops the solve.
        if (DA.GetData(2, ref goo))
        {
          mm = goo as GH_StructMaterial;
          if (mm != null)
            m = mm.Value;
          else
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material input must be valid");
            return;
          }
        }

        double scale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
        List<double> radii = new List<double>();
        // Radii are in CAD units here. They are multiplied by the same scale as the polyline below
        // so that both end up in model units.
        DA.GetDataList(3, radii);

        SAP.SAPSect sectd = null;
        // The polyline is scaled in place about the world origin, so its coordinates change from
        // CAD units to model units before the perimeter is built from them.
        line.Transform(Transform.Scale(Plane.WorldXY.Origin, scale));
        // The radii are scaled while being copied into the perimeter. For example, a radius of 10
        // with a scale of 0.001 is stored as 0.01.
        StructBaseProperties perim = new StructGeoPerim(line)
        { mPointRadi = radii.Select(a => (a * scale)).ToList() };
        if (perim != null)   
          sectd = pelnoVan.allocateSDShape(perim, name, m, "");
        if (sectd != null)
        {
          // The name from input 1 is written onto the section again after allocation. If that
          // input is unconnected, the name is the empty string.
          sectd.Name = name;
          // This shape is wrapped with zero offsets and zero rotation.
          GH_SectDesignerShape ghShape = new GH_SectDesignerShape(new SAP.SAPSectDesignerShape(sectd, 0, 0, 0));
          DA.SetData(0, ghShape);
        }
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + System.Environment.NewLine + ex.StackTrace);
      }
    }
    public override Guid ComponentGuid => new Guid("DF4E28F3-E9D8-4E6A-A167-DF049CA590FC");

    protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ggCreateFrameSectionDesignerShape;
  }

  /// <summary>
  /// Gathers frame property settings into a StructPropSec.Parameters object. The settings are
  /// colour, section modifiers, concrete design attributes, time-dependent notional size, name, an
  /// identifying GUID and a density value.
  /// </summary>
  public class ggFramePropertyParameters : ggGHCompStructureAttributeFrame
  {
    public ggFramePropertyParameters() : base(al.ggFramePropertyParametersName, al.ggFramePropertyParametersAbbrev, al.ggFramePropertyParametersDesc) { }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(al.ggFramePropertyParametersPropName, al.ggFramePropertyParametersPropAbbrev, al.ggFramePropertyParametersPropDesc, GH_ParamAccess.item);
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Defaults to Color.Empty when nothing is connected.
      pManager.AddColourParameter(al.ggFramePropertyParametersColourName, al.ggFramePropertyParametersColourAbbrev, al.ggFramePropertyParametersColourDesc, GH_ParamAccess.item, Color.Empty);
      pManager.AddGenericParameter(al.ggFramePropertyParametersPropSecModName, al.ggFramePropertyParametersPropSecModAbbrev, al.ggFramePropertyParametersPropSecModDesc, GH_ParamAccess.item);
      pManager.AddGenericParameter(al.ggFramePropertyParametersConcreteAttsName, al.ggFramePropertyParametersConcreteAttsAbbrev, al.ggFramePropertyParametersConcreteAttsDesc, GH_ParamAccess.item);
      pManager.AddGenericParameter(al.ggFramePropertyParametersTimeNotName, al.ggFramePropertyParametersTimeNotAbbrev, al.ggFramePropertyParametersTimeNotDesc, GH_ParamAccess.item);
      pManager.AddTextParameter(al.ggFramePropertyParametersNameName, al.ggFramePropertyParametersNameAbbrev, al.ggFramePropertyParametersNameDesc, GH_ParamAccess.item, "");
      pManager.AddTextParameter(al.ggFramePropertyParametersSetName, al.ggFramePropertyParametersSetAbbrev, al.ggFramePropertyParametersSetDesc, GH_ParamAccess.item, "");
      // The density default is 0.01 converted to CAD units, and it is the same value SolveInstance
      // starts from.
      pManager.AddNumberParameter(al.ggFramePropertyParametersMatDensName, al.ggFramePropertyParametersMatDensAbbrev, al.ggFramePropertyParametersMatDensDesc, GH_ParamAccess.item, 0.01 * ZenviNia.SolviFen.SolviFen.mScaleToCAD);
      // The colour, modifiers, concrete attributes and notional size are optional. The name, GUID
      // text and density fall back to their registered defaults.
      pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Despite its name, this value is only the starting density, used when input 6 supplies
      // nothing.
      double scale = 0.01 * ZenviNia.SolviFen.SolviFen.mScaleToCAD;

      double adensity = scale;
      Grasshopper.Kernel.Types.GH_Colour col = new Grasshopper.Kernel.Types.GH_Colour();
      StructPropSec.Section_Analysis section = null;
      GH_PropSecMod mod = new GH_PropSecMod();
      string name = "";
      string desc = "";
      // The cardinal point is always the centroid, because this component has no input for it.
      SAP.SAPSect.Cardinal cardinal = SAP.SAPSect.Cardinal.CENTROID;
      DA.GetData(0, ref col);
      // A null section or null element attributes are passed on when their inputs are unconnected.
      if (DA.GetData(1, ref mod))
        section = mod.Value;
      GH_FramePropConcreteDesignAtts designAtts = null;
      Design.SAPDesignConcreteElementAtts elementAtts = null;
      if (DA.GetData(2, ref designAtts))          
        elementAtts = designAtts.Value;
      GH_TimeDependentNotionalSize tim = null;
      DA.GetData(4, ref name);
      DA.GetData(5, ref desc);
      DA.GetData(6, ref adensity);
      // The set text at input 5 is parsed as a GUID so that it keeps a stable identity. If the
      // text is empty or fails to parse, the exception is swallowed and a fresh random GUID is
      // used on every solve.
      Guid guid = Guid.NewGuid();
      try
      {
        if (!string.IsNullOrEmpty(desc))
          guid = new Guid(desc);
      }
      catch (Exception)
      { }
      // The modifiers, name, GUID, density, colour, cardinal and design attributes all go into the
      // constructor.
      StructPropSec.Parameters mParameters = new StructPropSec.Parameters(section, name, guid, adensity, col.Value, cardinal, elementAtts);
      // The notional size is attached only when input 3 supplies one. Otherwise the constructed
      // object keeps whatever value it set for it.
      if (DA.GetData(3, ref tim))
        mParameters.mNotionalSize = tim.Value;
      GH_StructPropSecParameters p = new GH_StructPropSecParameters(mParameters);
      DA.SetData(0, p);
    }
    public override Guid ComponentGuid => new Guid("D6B0B218-510C-4649-AED6-2FA5687AC9BC");

    protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ggCreateFrameSectionDesignerShape;
  }

  /// <summary>
  /// Hidden variant kept for existing definitions. It matches ggFramePropertyParameters but has no
  /// notional size input, so the name, set and density inputs sit one index lower.
  /// </summary>
  public class ggFramePropertyParameters4_OBSOLETE : ggGHCompStructureAttributeFrame
  {
    public ggFramePropertyParameters4_OBSOLETE() : base(al.ggFramePropertyParametersName, al.ggFramePropertyParameters4OldAbbrev, al.ggFramePropertyParametersDesc) { }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(al.ggFramePropertyParametersPropName, al.ggFramePropertyParametersPropAbbrev, al.ggFramePropertyParametersPropDesc, GH_ParamAccess.item);
    }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddColourParameter(al.ggFramePropertyParametersColourName, al.ggFramePropertyParametersColourAbbrev, al.ggFramePropertyParametersColourDesc, GH_ParamAccess.item, Color.Empty);
      pManager.AddGenericParameter(al.ggFramePropertyParametersPropSecModName, al.ggFramePropertyParametersPropSecModAbbrev, al.ggFramePropertyParametersPropSecModDesc, GH_ParamAccess.item);
      pManager.AddGenericParameter(al.ggFramePropertyParametersConcreteAttsName, al.ggFramePropertyParametersConcreteAttsAbbrev, al.ggFramePropertyParametersConcreteAttsDesc, GH_ParamAccess.item);
      pManager.AddTextParameter(al.ggFramePropertyParametersNameName, al.ggFramePropertyParametersNameAbbrev, al.ggFramePropertyParametersNameDesc, GH_ParamAccess.item, "");
      pManager.AddTextParameter(al.ggFramePropertyParametersSetName, al.ggFramePropertyParametersSetAbbrev, al.ggFramePropertyParametersSetDesc, GH_ParamAccess.item, "");
      pManager.AddNumberParameter(al.ggFramePropertyParametersMatDensName, al.ggFramePropertyParametersMatDensAbbrev, al.ggFramePropertyParametersMatDensDesc, GH_ParamAccess.item, 0.01 * ZenviNia.SolviFen.SolviFen.mScaleToCAD);
      // Only the colour, modifiers and concrete attributes are optional here. The text and density
      // inputs rely on their defaults.
      pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      double scale = 0.01 * ZenviNia.SolviFen.SolviFen.mScaleToCAD;

      double adensity = scale;
      Grasshopper.Kernel.Types.GH_Colour col = new Grasshopper.Kernel.Types.GH_Colour();
      StructPropSec.Section_Analysis section = null;
      GH_PropSecMod mod = new GH_PropSecMod();
      string name = "";
      string desc = "";
      SAP.SAPSect.Cardinal cardinal = SAP.SAPSect.Cardinal.CENTROID;
      DA.GetData(0, ref col);
      if (DA.GetData(1, ref mod))
        section = mod.Value;
      GH_FramePropConcreteDesignAtts designAtts = null;
      Design.SAPDesignConcreteElementAtts elementAtts = null;
      if (DA.GetData(2, ref designAtts))
        elementAtts = designAtts.Value;
      // These indices differ from the newer component because the notional size input is absent.
      DA.GetData(3, ref name);
      DA.GetData(4, ref desc);
      DA.GetData(5, ref adensity);
      // GUID handling is the same as in the newer component: unparseable or empty text produces a
      // new random GUID.
      Guid guid = Guid.NewGuid();
      try
      {
        if (!string.IsNullOrEmpty(desc))
          guid = new Guid(desc);
      }
      catch (Exception)
      { }
      GH_StructPropSecParameters p = new GH_StructPropSecParameters(new StructPropSec.Parameters(section, name, guid, adensity, col.Value, cardinal, elementAtts));
      DA.SetData(0, p);
    }
    public override Guid ComponentGuid => new Guid("7EDCBA34-E0B2-4144-8BCF-BC83E29B3952");

    protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ggCreateFrameSectionDesignerShape;
  }

  /// <summary>
  /// Builds a point mass from a required mass value, with optional translational masses, optional
  /// mass moments of inertia and a local-coordinates flag.
  /// </summary>
  public class fensaNoPointMass : ggGHCompStructureAttributePoint
  {
    public fensaNoPointMass() : base(al.ggGHStructureSAPPointMassName, al.ggGHStructureSAPPointMassAbbrev, al.ggGHStructureSAPPointMassDesc) { }
    public override GH_Exposure Exposure => GH_Exposure.tertiary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter(al.ggGHStructureSAPPointMassMassPName, al.ggGHStructureSAPPointMassMassPAbbrev, al.ggGHStructureSAPPointMassMassPDesc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggGHStructureSAPPointMassMass2Name, al.ggGHStructureSAPPointMassMass2Abbrev, al.ggGHStructureSAPPointMassMass2Desc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggGHStructureSAPPointMassMass3Name, al.ggGHStructureSAPPointMassMass3Abbrev, al.ggGHStructureSAPPointMassMass3Desc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggGHStructureSAPPointMassMMI1Name, al.ggGHStructureSAPPointMassMMI1Abbrev, al.ggGHStructureSAPPointMassMMI1Desc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggGHStructureSAPPointMassMMI2Name, al.ggGHStructureSAPPointMassMMI2Abbrev, al.ggGHStructureSAPPointMassMMI2Desc, GH_ParamAccess.item);
      pManager.AddNumberParameter(al.ggGHStructureSAPPointMassMMI3Name, al.ggGHStructureSAPPointMassMMI3Abbrev, al.ggGHStructureSAPPointMassMMI3Desc, GH_ParamAccess.item);
      // The local-coordinates flag defaults to false. It is not marked optional, but its default
      // value fills it when it is unconnected.
      pManager.AddBooleanParameter(al.ggGHStructureSAPPointMassLocalName, al.ggGHStructureSAPPointMassLocalAbbrev, al.ggGHStructureSAPPointMassLocalDesc, GH_ParamAccess.item, false);
      // Only the first mass value must be connected. The two other translational masses and the
      // three mass moments of inertia are optional.
      pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter(al.ggGHStructureSAPPointMassPMName, al.ggGHStructureSAPPointMassPMAbbrev, al.ggGHStructureSAPPointMassPMDesc, GH_ParamAccess.item);
    }
    /// <summary>
    /// Without the first mass value, nothing is output.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      double mMass = 0;
      if (DA.GetData(0, ref mMass))
      {
        // The first mass is passed to the constructor. The other values are set afterward only
        // when connected.
        SAP.SAPPointMass pm = new SAP.SAPPointMass(mMass);
        double m2 = 0, m3 = 0, m4 = 0, m5 = 0, m6 = 0;
        bool local = false;
        // Each optional value overrides the point mass only when its input supplies data. An
        // unconnected input keeps whatever the SAPPointMass constructor assigned.
        if (DA.GetData(1, ref m2))
          pm.MassTranslation2 = m2;
        if (DA.GetData(2, ref m3))
          pm.MassTranslation3 = m3;
        if (DA.GetData(3, ref m4))
          pm.MassMomentInertia1 = m4;
        if (DA.GetData(4, ref m5))
          pm.MassMomentInertia2 = m5;
        if (DA.GetData(5, ref m6))
          pm.MassMomentInertia3 = m6;
        // Because input 6 has a default, this assignment takes place even when nothing is
        // connected, and then sets false.
        if (DA.GetData(6, ref local))
          pm.LocalCoordinates = local;
        DA.SetData(0, new GH_PointMass(pm));
      }
    }
    public override Guid ComponentGuid =>  new Guid("8D4A9746-DB7B-4B6C-9A89-9A78F4A4554B");

    protected override System.Drawing.Bitmap Icon => al.ggPointMass2;
  }
}
