namespace ZenviNia.Structure {

    public enum DesignCode {
        AASHTO_Steel_04,
        AISCvASD01,
        AISCvASD89,
        AISC360v05xIBC2006,
        AISCvLRFD99,
        AISCvLRFD93,
        API_RP2AvLRFD_97,
        API_RP2AvWSD2000,
        ASCE_10v97,
        BS5950_90,
        BS5950_2000,
        Chinese_2002,
        CISC_95,
        EUROCODE_3v1993,
        EUROCODE_3v2005,
        Indian_ISz800v1998,
        Italian_UNI_10011,
        Norsok_Nv004,
        UBC97vASD,
        UBC97vLRFD,
    }

    public interface IStructArea : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        Rhino.Geometry.Brep Face { get; }
    }

    public interface IStructAxis : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        Rhino.Geometry.Plane Axis { get; }
    }

    public interface IStructLine : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        Rhino.Geometry.Curve CentLine { get; }
    }

    public interface IStructNode : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        Rhino.Geometry.Point3d Point {
            get; set;
        }
    }

    public interface IStructObj : System.Runtime.Serialization.ISerializable, System.IDisposable {
        int ID { get; set; }

        bool deleteObj(Rhino.RhinoDoc doc);

        bool deleteObj(Rhino.RhinoDoc doc, bool removeHigher);

        System.Guid Guid { get; set; }

        string Name {
            get; set;
        }

        bool Dummy {
            get; set;
        }
    }

    public interface IStructRegion : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        System.Collections.Generic.List<IStructArea> Areas { get; }
    }

    public interface IStructureArray {
        void Reset(StructureAnalysisModel owner, bool deleteObjs);
    }

    public enum LicenseLevel {
        NOTDEFINED,
        ADVANCED_RATING,
        ADVANCED,
        PLUS_RATING
    }

    public enum STRUCTAXISTYPE {
        CART,
        CYL,
        SPH
    }

    public enum UNITFORCE {
        N,
        kN,
        MN,
        lbf,
        kip,
    }

    public enum UNITPRESSURE {
        Pa,
        kPa,
        MPa,
        GPa,
        psi,
        psf,
        ksi,
    }

    public enum CARTAXIS {
        X,
        Y,
        Z,
    }

    public enum DIRECTION {
        X, Y, Z,
        XX, YY, ZZ,
    }
}

namespace ZenviNia.Structure.CSIBridge {
    public enum SAPSectionCutType {
        ANALYSIS,
        DESIGN_WALL,
        DESIGN_SPANDREL,
        DESIGN
    }
}

namespace ZenviNia.Structure.Elements {
    public interface IStructBeam : IStructElement, IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        Rhino.Geometry.Curve Curve { get; }

        Rhino.Geometry.Mesh MeshRep { get; }

        Rhino.Geometry.Plane OrientationPlane();

        Rhino.Geometry.Brep GetBrep(bool accurate);

        string AnalysisSection { get; }
    }

    public interface IStructBeamAtts {
        string Name { get; set; }

        int Group { get; set; }

        StructElementRelease ReleaseA { get; set; }

        StructElementRelease ReleaseB { get; set; }

        Rhino.Geometry.Vector3d OffsetA { get; set; }

        Rhino.Geometry.Vector3d OffsetB { get; set; }

        System.Drawing.Color Color { get; set; }

        bool Dummy { get; set; }
    }

    public interface IStructElement : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        int PropID { get; }

        int NodeA { get; }

        int NodeB { get; }
    }

    public interface IStructFiniteElement : IStructElement, IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        Rhino.Geometry.Mesh Face { get; }

        int NodeC { get; }

        int NodeD { get; }
    }

    public interface IStructRigidLink : IStructObj, System.Runtime.Serialization.ISerializable, System.IDisposable {
        System.Collections.Generic.List<Rhino.Geometry.Line> LinkLines {
            get;
        }
    }

    public enum ORIENTLOCALAXIS {
        y,
        z
    }
}

namespace ZenviNia.Structure.GSA {
    public enum AREATYPE {
        UNDEF,
        VOID,
        ONE_WAY,
        TWO_WAY,
        MULTI_WAY
    }

    public enum ELEMTYPE {
        BAR,
        BEAM,
        CABLE,
        LINK,
        SPACER,
        STRUT,
        TIE,
        QUAD4,
        QUAD8,
        TRI3,
        TRI6,
        MASS,
        GROUND,
        SPRING,
        BRICK8,
        GRD_SPRING,
        DAMPER,
    }

    public enum GSARIGIDLINKTYPE {
        ALL,
        XY,
        YZ,
        ZX,
        PIN,
        XY_PIN,
        YZ_PIN,
        ZX_PIN,
    }

    public enum LINETIEDINT {
        YES,
        NO
    }

    public enum MESHGENBANDWIDTH {
        YES,
        NO
    }

    public enum MESHGENCAD {
        YES,
        NO
    }

    public enum MESHGENDENSITY {
        FINE,
        DENSE,
        SPARSE
    }

    public enum MESHGENMEMB {
        YES,
        NO
    }

    public enum MESHGENOFFSET {
        YES,
        NO
    }

    public enum MESHGENSPEED {
        FAST,
        RIGOROUS
    }

    public enum MESHGENSS {
        YES,
        NO
    }

    public enum MESHGENSTEP {
        CONSTANT,
        LINEAR
    }

    public enum MESHGenElem {
        QUAD4,
        QUAD8,
        QUAD9
    }

    public enum MESHINGOPTION {
        SIMPLE,
        QUAD_BUILD,
        UNDEF,
    }

    public enum REGIONTYPE {
        UNDEF,
        GENERAL,
        TWOD_MESH,
        RIGID
    }

    public enum STEPDEFINITION {
        USE_REGION_STEP_SIZE,
        STEP_SIZE,
        NUM_SEGMENTS,
    }
}

namespace ZenviNia.Structure.Props {
    public enum AreaFunction {
        SLAB,
        WALL,
        SHEET,
        Other
    }

    public enum InsertPoint {
        DEFAULT,
        CENTROID,
        TOPLEFT,
        TOPMID,
        TOPRIGHT,
        MIDLEFT,
        MID,
        MIDRIGHT,
        BOTLEFT,
        BOTMID,
        BOTRIGHT,
    }
}

namespace ZenviNia.Structure.SAP {
    public enum AreaFace {
        Top,
        Bottom,
        Zero,
        One,
        Two,
        Three
    }

    public enum PlaneType {
        PlaneStress = 1,
        PlaneStrain
    }

    public enum SAPCableType {
        MinTensionI,
        MinTensionJ,
        TensionI,
        TensionJ,
        HorizontalTension,
        MaxVertSag,
        LowVertSag,
        UndeformedLen,
        RelUndeformLen
    }

    public enum SAPGeometricNonLinearity {
        None,
        PDelta,
        PDeltaLargeDisp
    }

    public enum SAPHingeUnloading {
        UnloadEntire,
        LocalRedistribution,
        RestartSecant
    }

    public enum SAPMaterialType {
        MATERIAL_STEEL = 1,
        MATERIAL_CONCRETE,
        MATERIAL_NODESIGN,
        MATERIAL_ALUMINUM,
        MATERIAL_COLDFORMED,
        MATERIAL_REBAR,
        MATERIAL_TENDON
    }

    public enum SAPSectionCutType { ANALYSIS, DESIGN_WALL, DESIGN_SPANDREL, DESIGN };

    public enum SAPStageOperationType {
        Add_Structure,
        Remove_Structure,
        Load_Objects_If_New,
        Load_Objects,
        Change_Section_Properties,
        Change_Section_Property_Modifiers,
        Change_Releases,
        Change_Section_Properties_and_Age
    }

    public enum ShellType {
        ShellThin,
        ShellThick,
        PlateThin,
        PlateThick,
        Membrane,
        ShellLayeredNonlinear
    }
}

namespace ZenviNia.Structure.SAP.LibrarySection {
    [System.Serializable()]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum CBBRB_Shape {
        Rectangular,
        Circular,
        Other
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum CONCRETE_SECTION_CLASSIFICATION {
        Column,
        Beam,
        Other
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum SECTION_TYPE {
        ALUMINUM_CHANNEL,
        ALUMINUM_I_SECTION,
        COLDFORMED_C_SECTION,
        COLDFORMED_HAT,
        COLDFORMED_Z_SECTION,
        CONCRETE_CIRCLE,
        CONCRETE_L_SECTION,
        CONCRETE_RECTANGLE,
        CONCRETE_TEE,
        CONCRETE_TRAPEZOID,
        STEEL_ANGLE,
        STEEL_BOX,
        STEEL_CHANNEL,
        STEEL_TEE,
        STEEL_DOUBLE_ANGLE,
        STEEL_DOUBLE_CHANNEL,
        STEEL_I_SECTION,
        STEEL_PIPE,
        STEEL_JOIST,
        COREBRACE_BRB,
        GENERAL,
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://www.csiamerica.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.csiamerica.com", IsNullable = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    public enum STEELAUTOSELECT_SECTION_CLASSIFICATION {
        [System.Xml.Serialization.XmlEnumAttribute("Lateral Column")]
        LateralColumn,
        [System.Xml.Serialization.XmlEnumAttribute("Lateral Girder")]
        LateralGirder,
        [System.Xml.Serialization.XmlEnumAttribute("Gravity Column")]
        GravityColumn,
        [System.Xml.Serialization.XmlEnumAttribute("Gravity Girder")]
        GravityGirder,
        [System.Xml.Serialization.XmlEnumAttribute("Secondary Beam")]
        SecondaryBeam,
        Other
    }
}

namespace ZenviNia.Structure.StructLoads {
    public enum AxisReference {
        GLOBAL, LOCAL, ELEMENT, AXIS
    }

    public enum DIRECTION2d {
        BOTH,
        X,
        Y,
    }

    public enum FORMFINDING {
        FORM_FIND,
        SOAP_FORM,
        FORCE_FORM,
    }

    public enum SAVESPACERLOAD {
        SAVE_SPACER_FORCE_TO_ELEM,
        SAVE_SPACER_FORCE_TO_SPACER,
        SAVE_SPACER_FORCE_TO_NONE,
    }

    public enum SOLUTION {
        UNDEF,
        STATIC,
        MODAL,
        RITZ,
        BUCKLING,
        STATIC_PD,
        MODAL_PD,
        RITZ_PD,
        MASS,
        STATIC_NL_PD,
        INFLUENCE,
    }

    public enum SOLUTIONRELAX {
        UNDEF,
        STATIC_NL,
        BUCKLING_NL,
        FORM_FINDING,
        BUCKLING_MEMB,
    }
}
