/*
 * Wraps bridge lane, moving-load path segment, vehicle and moving-load values in Grasshopper goo
 * types so they can pass between components. It also gives a mesh-backed load-intensity goo that
 * can preview, bake and cast to meshes, and two components that build section properties. The
 * simple goo wrappers all work the same way: their copy constructor passes on the existing Value,
 * every cast out is refused, Read reports failure, and Write reports success without writing
 * anything. Each section component reads its inputs and allocates a section through pelnoVan. It
 * records the new section ID in mExistData, and in ClearData it releases every recorded ID before
 * the base data is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Rhino.Geometry;
using System.Drawing;
using Rhino.Display;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Grasshopper.Kernel.Special;
using GH_IO.Serialization;
using ZenviNia.SolviFen;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;
using System.Reflection;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.CSIBridge;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Goo wrapper for a BridgeFixedLane. Duplicate passes the current Value to a new wrapper and
    /// calls no copy method on the lane itself.
    /// </summary>
    public class GH_MovingLoadPath : GH_Goo<BridgeFixedLane>
    {
        /// <summary>
        /// The parameterless constructor builds a lane from zeros, empty strings, an empty
        /// lane-data list and two true flags, so ToString has an instance to call.
        /// </summary>
        public GH_MovingLoadPath() : base(new BridgeFixedLane(0, "", new List<BridgeLaneData>(), 0, 0, true, true, "")) { }
        public GH_MovingLoadPath(BridgeFixedLane s) : base(s) { }
        public GH_MovingLoadPath(GH_MovingLoadPath a) : base(a.Value) { }
        /// <summary>
        /// Casting out is refused for every target type: target is reset to its default and false
        /// is returned.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_MovingLoadPath(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Moving Load Path"; } }
        public override string TypeName { get { return "MovingLoadPath"; } }
        /// <summary>
        /// Returning false tells Grasshopper that no value was restored on load. Write below
        /// returns true without creating any chunk, so nothing of the lane is written to the file.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Same wrapper pattern as the lane goo, around a SAPMovingLoadPathSegment whose default
    /// instance is built from two zeros.
    /// </summary>
    public class GH_MovingLoadPathSegment : GH_Goo<SAPMovingLoadPathSegment>
    {
        public GH_MovingLoadPathSegment() : base(new SAPMovingLoadPathSegment(0, 0)) { }
        public GH_MovingLoadPathSegment(SAPMovingLoadPathSegment s) : base(s) { }
        public GH_MovingLoadPathSegment(GH_MovingLoadPathSegment a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_MovingLoadPathSegment(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Moving Load Path Segment"; } }
        public override string TypeName { get { return "MovingLoadPathSegment"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Geometric goo around a Mesh that also carries the integer bds. It previews as a false-colour
    /// mesh with wires, bakes as a Rhino mesh, and casts to GH_Mesh or to Mesh.
    /// </summary>
    public class GH_LoadIntensity : GH_GeometricGoo<Mesh>, IGH_BakeAwareData, IGH_PreviewData
    {
        /// <summary>
        /// Carried by the copy constructor and therefore by Duplicate and DuplicateGeometry; no
        /// other member shown here reads it.
        /// </summary>
        internal int bds;
        /// <summary>
        /// The constructors are internal, so only code in this assembly can create instances.
        /// </summary>
        internal GH_LoadIntensity() : base() { }
        internal GH_LoadIntensity(int a, Mesh b) : base(b) { bds = a; }
        /// <summary>
        /// Passes a.Value straight to the base constructor. Unlike GetBoundingBox, it makes no
        /// DuplicateMesh call.
        /// </summary>
        internal GH_LoadIntensity(GH_LoadIntensity a) : this(a.bds, a.Value) { }
        /// <summary>
        /// Transforms a duplicate so the stored mesh is not moved, then measures the duplicate. For
        /// example, a mesh spanning x 0..1 under a translation of 10 along x gives a box spanning x
        /// 10..11. With no mesh the box is empty.
        /// </summary>
        public override BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform)
        {
            if(Value != null)
            {
                Rhino.Geometry.GeometryBase gb = Value.DuplicateMesh();
                gb.Transform(xform);
                return gb.GetBoundingBox(false);
            }
            return BoundingBox.Empty;
        }
        /// <summary>
        /// The morph is ignored and this same instance is returned, with the mesh left undeformed.
        /// </summary>
        public override IGH_GeometricGoo Morph(SpaceMorph xMorph) { return this; }
        public override IGH_GeometricGoo DuplicateGeometry()
        { return new GH_LoadIntensity(this); }
        public BoundingBox CalculateBoundingBox() { return Boundingbox; }
        /// <summary>
        /// xform is not applied. The result is a new wrapper holding the same mesh and bds, so its
        /// geometry matches the input.
        /// </summary>
        public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform)
        {
            return new GH_LoadIntensity(this);
        }
        /// <summary>
        /// Both overloads report that nothing was loaded. This matches IsReferencedGeometry being
        /// false and ReferenceID being Guid.Empty with a setter that discards its value.
        /// </summary>
        public override bool LoadGeometry() { return false; }
        public override bool LoadGeometry(RhinoDoc doc) { return false; }
        /// <summary>
        /// Recomputed on every access from the current mesh with accurate set to false.
        /// CalculateBoundingBox and ClippingBox both return this value.
        /// </summary>
        public override BoundingBox Boundingbox
        {
            get
            {
                if (Value != null)
                    return Value.GetBoundingBox(false);
                return BoundingBox.Empty;
            }
        }
        /// <summary>
        /// Dropping the mesh makes IsValid false and the bounding boxes empty. After that, the
        /// preview draws nothing, baking fails and Write skips its chunk.
        /// </summary>
        public override void ClearCaches() { Value = null; }
        public override bool IsGeometryLoaded { get { return true; } }
        public override bool IsReferencedGeometry { get { return false; } }
        public override Guid ReferenceID { get { return Guid.Empty; } set { } }
        /// <summary>
        /// No conversion into this type is accepted from any source.
        /// </summary>
        public override bool CastFrom(object source)
        {
            return false;
        }
        /// <summary>
        /// The GH_Mesh branch is tested first. Any T that can hold that type, such as object,
        /// receives a new GH_Mesh wrapper and never reaches the raw Mesh branch. Only a T
        /// assignable from the Mesh type gets the stored mesh reference itself.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_mesh))
            {
                object ptr = new GH_Mesh(Value);
                target = (T)ptr;
                return true;
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
            {
                object ptr = Value;
                target = (T)ptr;
                return true;
            }
            target = default(T);
            return false;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_LoadIntensity(this);
        }

        /// <summary>
        /// Validity depends only on whether a mesh is present; bds is not checked.
        /// </summary>
        public override bool IsValid
        {
            get { return Value != null; }
        }
        public override string TypeDescription
        {
            get { return "Generalised Load Intensity"; }
        }
        public override string TypeName
        {
            get { return "GeneralisedLoadIntensity"; }
        }
        /// <summary>
        /// Declared without override, so only calls made on a GH_LoadIntensity-typed reference
        /// reach this method. It returns true without reading, so the mesh text written by Write is
        /// not read back here.
        /// </summary>
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }
        /// <summary>
        /// When a mesh is present, stores the text returned by Value.ToString under "mesh" in a
        /// chunk named "struct". It returns true in either case.
        /// </summary>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (IsValid)
            {
                writer.CreateChunk("struct").SetString("mesh", Value.ToString());
            }
            return true;
        }
        /// <summary>
        /// Adds the mesh to the document's object table with the given attributes and returns its
        /// id. With no mesh, obj_guid is Guid.Empty and the result is false.
        /// </summary>
        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            if (IsValid)
            {
                obj_guid = doc.Objects.AddMesh(Value, att);
                return true;
            }
            obj_guid = Guid.Empty;
            return false;
        }
        public BoundingBox ClippingBox { get { return Boundingbox; } }

        /// <summary>
        /// DrawMeshFalseColors draws the faces using the colours stored on the mesh vertices, so
        /// the preview shows whatever colouring the mesh was built with.
        /// </summary>
        void IGH_PreviewData.DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if(Value != null)
                args.Pipeline.DrawMeshFalseColors(Value);
        }
        void IGH_PreviewData.DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (Value != null)
                args.Pipeline.DrawMeshWires(Value, args.Color, args.Thickness);
        }
        /// <summary>
        /// The label is fixed and does not change with the mesh content.
        /// </summary>
        public override string ToString()
        {
            return "Load Intensity";
        }
    }
    /// <summary>
    /// Same wrapper pattern around SAPVehicle; the default instance comes from its parameterless
    /// constructor.
    /// </summary>
    public class GH_Vehicle : GH_Goo<SAPVehicle>
    {
        public GH_Vehicle() : base(new SAPVehicle()) { }
        public GH_Vehicle(SAPVehicle s) : base(s) { }
        public GH_Vehicle(GH_Vehicle a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_Vehicle(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "SAP2000 Vehicle"; } }
        public override string TypeName { get { return "CSiVehicle"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Same wrapper pattern around SAPVehicleLoad.
    /// </summary>
    public class GH_VehicleLoad : GH_Goo<SAPVehicleLoad>
    {
        public GH_VehicleLoad() : base(new SAPVehicleLoad()) { }
        public GH_VehicleLoad(SAPVehicleLoad s) : base(s) { }
        public GH_VehicleLoad(GH_VehicleLoad a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_VehicleLoad(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "SAP2000 Vehicle Load"; } }
        public override string TypeName { get { return "CsiVehicleLoad"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
    /// <summary>
    /// Same wrapper pattern around the moving-load vehicle data nested in SAPLoadPatternMoving.
    /// </summary>
    public class GH_PatternVehicleLoad : GH_Goo<SAPLoadPatternMoving.MovingLoadVehicleData>
    {
        public GH_PatternVehicleLoad() : base(new SAPLoadPatternMoving.MovingLoadVehicleData()) { }
        public GH_PatternVehicleLoad(SAPLoadPatternMoving.MovingLoadVehicleData s) : base(s) { }
        public GH_PatternVehicleLoad(GH_PatternVehicleLoad a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_PatternVehicleLoad(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "SAP2000 Load Per Point Load for Load Pattern Vehicle Loads"; } }
        public override string TypeName { get { return "LoadPerPointLoad"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }

    /// <summary>
    /// Same wrapper pattern around the applied-load data nested in SAPLoadCaseMoving.
    /// </summary>
    public class GH_MovingLoadCaseAppliedLoad : GH_Goo<SAPLoadCaseMoving.SAPMovingLoadApplied>
    {
        public GH_MovingLoadCaseAppliedLoad() : base(new SAPLoadCaseMoving.SAPMovingLoadApplied()) { }
        public GH_MovingLoadCaseAppliedLoad(SAPLoadCaseMoving.SAPMovingLoadApplied s) : base(s) { }
        public GH_MovingLoadCaseAppliedLoad(GH_MovingLoadCaseAppliedLoad a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString() { return Value.ToString(); }
        public override IGH_Goo Duplicate() { return new GH_MovingLoadCaseAppliedLoad(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "SAP2000 Load Case Moving Applied Load from pattern"; } }
        public override string TypeName { get { return "CsiAppliedLoad"; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }

    /// <summary>
    /// Component that allocates a general section property from a name, an optional material and
    /// modifiers, and fourteen numeric section values.
    /// </summary>
    public class ggCreateSectionGeneral : ggGHCompStructureAttributeFrame
    {
        public ggCreateSectionGeneral() : base(ggGHConstants.ComponentPrefix + "SI Bridge", "Gen Sec", "Creates General Section Property") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Each ID recorded by earlier solves is released first, and only then is the list emptied.
        /// If the list were cleared first, those IDs would be lost and never released.
        /// base.ClearData runs last.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseSectionProperty(id);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Input indices are: 0 name, 1 material, 2 to 15 the numeric values in the order
        /// registered, 16 modifiers. The persistent empty string lets the name supply data even
        /// when nothing is connected.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            Param_String param = new Param_String();
            param.Name = "Name"; param.NickName = "Nam"; param.Description = "Name"; param.Optional = true;
            param.AddPersistentData(new GH_String(""));
            pManager.AddParameter(param);
            pManager.AddGenericParameter("Material", "Mat", "Material (Optional)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Area A", "A", "Area A on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("TorsConst J", "J", "Torsion constant\nJ on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Torsion Warping Constant Cw", "WC", "Torsion Warping Constant\nCw on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Iz", "Iz", "Iz on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Iy", "Iy", "Iy on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("ShearArea Vy", "VY", "Shear Area VY on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("ShearArea Vz", "VZ", "Shear Area VZ on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("SectMod Sz", "SZ", "Section Modulus SZ\non LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("SectMod Sy", "SY", "Section Modulus SY\non LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("SectMod Sez", "SZE", "Section Modulus SZE\non LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("SectMod Sey", "SYE", "Section Modulus SYE\non LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Plastic Modulus Z", "PMZ", "Plastic Modulus Z on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radial Gyration Zz", "rZZ", "Radial Gyration Zz on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddNumberParameter("Radial Gyration Yy", "rYY", "Radial Gyration Yy on LRFD/ASD Steel Section Designer", GH_ParamAccess.item);
            pManager.AddGenericParameter("Section Modifiers", "Mod", "Section Modifiers (Optional)", GH_ParamAccess.item);
            // Index 1 is the material and index 16 the section modifiers input. They are the only
            // numbered inputs marked optional here, and the name is optional through its own parameter.
            pManager[1].Optional = pManager[16].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Section Prop", "Sec", "Section Property", GH_ParamAccess.item);
        }
        /// <summary>
        /// The whole solve depends on input 0 yielding data. Without a connection, its persistent
        /// empty string still makes GetData succeed.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String gstr = new GH_String("");
            if (DA.GetData(0, ref gstr))
            {
                // A fresh Parameters instance is used as the default, and it is kept when input 16
                // supplies nothing because GetData then leaves the reference unchanged.
                GH_StructPropSecParameters modifiers = new GH_StructPropSecParameters(new ZenviNia.Structure.Props.StructPropSec.Parameters());
                DA.GetData(16, ref modifiers);
                GH_StructMaterial gsm = null;
                // The material is optional. Without a GH_StructMaterial the section is allocated
                // with a null material.
                DA.GetData(1, ref gsm);
                // Every number starts at zero, so an input that yields nothing contributes 0 to
                // the section.
                GH_Number ga = new GH_Number(0), gj = new GH_Number(0), gw = new GH_Number(0), giz = new GH_Number(0), giy = new GH_Number(0);
                GH_Number gvy = new GH_Number(0), gvz = new GH_Number(0), gsz = new GH_Number(0), gsy = new GH_Number(0), gsze = new GH_Number(0), gsye = new GH_Number(0);
                GH_Number grzz = new GH_Number(0), gryy = new GH_Number(0), gpmz = new GH_Number(0);
                DA.GetData(2, ref ga);
                DA.GetData(3, ref gj);
                DA.GetData(4, ref gw);
                DA.GetData(5, ref giz);
                DA.GetData(6, ref giy);
                DA.GetData(7, ref gvy);
                DA.GetData(8, ref gvz);
                DA.GetData(9, ref gsz);
                DA.GetData(10, ref gsy);
                DA.GetData(11, ref gsze);
                DA.GetData(12, ref gsye);
                // The read order differs from the index order but matches the registration: index
                // 13 is the plastic modulus, and 14 and 15 are the two radii.
                DA.GetData(14, ref grzz);
                DA.GetData(15, ref gryy);
                DA.GetData(13, ref gpmz);
                // FL is the CAD scale factor, and L2, L3 and L4 are its powers. The call below
                // multiplies A, J and both radii by FL; Cw, Iz and Iy by L2; Vy, Vz and Sz by L4;
                // and Sy, Sze, Sye and the plastic modulus by L3. For example, with FL = 10, an Iz
                // of 3 is passed as 300.
                double FL = SolviFen.SolviFen.mScaleFromCAD;
                double L2 = FL * FL;
                double L3 = FL * FL * FL;
                double L4 = FL * FL * FL * FL;
                ZenviNia.Structure.Props.StructPropSec sps = pelnoVan.allocateGeneralSection(gstr.Value, gsm == null ? null : gsm.Value,
                    ga.Value * FL, gj.Value * FL, gw.Value * L2, giz.Value * L2, giy.Value * L2,
                    gvy.Value * L4, gvz.Value * L4, gsz.Value * L4, gsy.Value * L3, gsze.Value * L3, gsye.Value * L3, gpmz.Value * L3, grzz.Value * FL, gryy.Value * FL, modifiers.Value);
                // A null result means no output is set and no ID is recorded.
                if (sps != null)
                {
                    // Recording the ID lets ClearData release this section before the next solve.
                    mExistData.Add(sps.ID);
                    DA.SetData(0, new GH_StructPropSec(sps));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{9315A7D5-2FDA-436E-992F-E42EDFC5FD59}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
    }
    /// <summary>
    /// Component that allocates a Section Designer section from a list of shapes, with an optional
    /// name, material, design type and modifiers.
    /// </summary>
    public class ggCreateFrameSectionDesignerProperty : ggGHCompStructureAttributeFrame
    {
        public ggCreateFrameSectionDesignerProperty() : base(ggGHConstants.ComponentPrefix + "SI Bridge", "SD Sec", "Creates Section Designer Frame Section Property") { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("FrameObject", "FO", "SAP2000 FrameObject", GH_ParamAccess.item);
        }
        /// <summary>
        /// Lets a caller give its own name, abbreviation and description instead of the defaults
        /// used by the parameterless constructor.
        /// </summary>
        public ggCreateFrameSectionDesignerProperty(string sName, string sAbbreviation, string sDescription)
          : base(sName, sAbbreviation, sDescription)
        {

        }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        /// <summary>
        /// Same release order as the general section component: release each recorded ID, empty the
        /// list, then clear the base data.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseSectionProperty(id);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Input indices are: 0 shapes list, 1 name, 2 material, 3 design type, 4 modifiers. The
        /// SAPSectDesignerProp.DesignType names go both to the description helper and to the named
        /// values on input 3, whose default is 0.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("SD Shapes", "Sh", "SD Shape definition for multiple shapes\nList length must match number of shapes below", GH_ParamAccess.list);
            Param_String param = new Param_String();
            param.Name = "Name"; param.NickName = "Nam"; param.Description = "Name"; param.Optional = true;
            param.AddPersistentData(new GH_String(""));
            pManager.AddParameter(param);
            pManager.AddGenericParameter("Material", "Mat", "Material (Optional)", GH_ParamAccess.item);
            string[] asDesignType = Enum.GetNames(typeof(SAPSectDesignerProp.DesignType));
            pManager.AddIntegerParameter("Design Type", "DgType", "Design Type" + ggGHBasic.createOptionString(asDesignType), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, asDesignType);
            pManager.AddGenericParameter("Section Modifiers", "Mod", "Section Modifiers (Optional)", GH_ParamAccess.item);
            // Only the shape list is required; material, design type and modifiers may be left
            // unconnected.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        /// <summary>
        /// Any exception is caught and reported as an error message with its stack trace attached,
        /// and no output is set.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                List<GH_SectDesignerShape> lshapes = new List<GH_SectDesignerShape>();
                // Nothing happens unless the shape list is read.
                if (DA.GetDataList(0, lshapes))
                {
                    string FriendlyName = "";
                    DA.GetData(1, ref FriendlyName);

                    IGH_Goo input = null;
                    GH_StructMaterial gsm = null;
                    StructMaterial strMaterial = null;
                    // A missing material leaves strMaterial null. A material input that is not a
                    // GH_StructMaterial stops the solve with an error and sets no output.
                    if (DA.GetData(2, ref input))
                    {
                        gsm = input as GH_StructMaterial;
                        if(gsm != null)
                        {
                            strMaterial = gsm.Value;
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to cast Material object to StructMaterial");
                            return;
                        }
                    }
                    GH_StructPropSecParameters modifiers = new GH_StructPropSecParameters(new ZenviNia.Structure.Props.StructPropSec.Parameters());
                    int intCat = 0;
                    DA.GetData(3, ref intCat);
                    DA.GetData(4, ref modifiers);
                    ZenviNia.Structure.Props.StructPropSec sps = null;
                    // Because as is used, any item whose Value is not a SAPSectDesignerShape
                    // becomes null in the converted list, and the count stays the same.
                    List<SAPSectDesignerShape> lshp = lshapes.ConvertAll(x => x.Value as SAPSectDesignerShape);
                    // A section is only allocated for a non-empty list. Otherwise sps stays null
                    // and no output is set.
                    if (lshp.Count > 0)
                        sps = pelnoVan.allocateSDSection(lshp, FriendlyName, strMaterial, intCat, modifiers.Value);
                    if (sps != null)
                    {
                        GH_StructPropSec ghSection = new GH_StructPropSec(sps);
                        // The ID is recorded before the output is set so that ClearData can
                        // release it.
                        mExistData.Add(sps.ID);
                        DA.SetData(0, ghSection);
                    }
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + "\t" + e.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{90EBA480-0C2A-4394-8296-5270233E6A38}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
    }
}
