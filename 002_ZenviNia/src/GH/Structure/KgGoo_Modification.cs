/*
 * Wraps structural-analysis model objects (frame deletion, auto-meshing, shell layers, lateral
 * bracing, plastic hinges, material standards, solver and group options, notional size, concrete
 * design attributes, construction stages and response-analysis data) in Grasshopper GH_Goo types
 * so they can travel through component wires. Each wrapper keeps one Value: the parameterless
 * constructor fills in a default, and the other constructors take a raw object or another wrapper,
 * which is what Duplicate uses. ToString gives the canvas text, and TypeName and TypeDescription
 * come from the resource table or string literals. Only some wrappers override Read and Write. The
 * four material-standard wrappers save their enum member name in a named chunk and parse it back,
 * falling back to a fixed default.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using RhinoCommon = Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using CSI = CSiAPIv1;
using ZenviNia.Properties;
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Design = ZenviNia.Structure.Design;
using StructLists = ZenviNia.Structure.StructLists;

namespace ZenviNia.GH.Structure
{
    #region GEOMETRY
    /// <summary>
    /// Grasshopper wrapper for a frame-deletion request. It also implements
    /// IGH_StructureModification, so code that gathers mixed modification inputs can handle it
    /// through GetModification without knowing the concrete wrapper type.
    /// </summary>
    public class GH_ModificationDeleteFrame : GH_Goo<DeleteFrameElement>, IGH_StructureModification
    {
        /// <summary>
        /// The default wrapper holds a DeleteFrameElement built from an empty string argument, so
        /// Value is never null after default construction.
        /// </summary>
        public GH_ModificationDeleteFrame() { Value = new DeleteFrameElement(""); }
        /// <summary>
        /// Copy constructor used by Duplicate. It assigns the source's Value directly and adds no
        /// cloning step of its own.
        /// </summary>
        public GH_ModificationDeleteFrame(GH_ModificationDeleteFrame a) { Value = a.Value; }
        public GH_ModificationDeleteFrame(DeleteFrameElement a) { Value = a; }
        public override string ToString()
        {
            // This is the only ToString in the file that guards against a null Value. A null Value
            // gives empty text instead of an exception.
            if (Value != null)
                return Value.ToString();
            return "";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_ModificationDeleteFrame(this);
        }
        /// <summary>
        /// As in every wrapper in this file, validity is hard-wired to true, so Grasshopper never
        /// flags the data as invalid, whatever Value holds.
        /// </summary>
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_StructModDeleteBaseName; } }
        /// <summary>
        /// Returns the wrapped element typed as ModifyModel, the form consumers of
        /// IGH_StructureModification expect.
        /// </summary>
        public ModifyModel GetModification() { return Value; }
    }
    #endregion

    /// <summary>
    /// Wraps the frame auto-mesh settings. The default constructor creates a new settings object,
    /// so there is always something to display.
    /// </summary>
    public class GH_AutoMesh : GH_Goo<SAP.SAPFrame.AutoMesh>
    {
        public GH_AutoMesh() { Value = new ZenviNia.Structure.SAP.SAPFrame.AutoMesh(); }
        public GH_AutoMesh(GH_AutoMesh a) { Value = a.Value; }
        public GH_AutoMesh(SAP.SAPFrame.AutoMesh a) { Value = a; }
        public override string ToString()
        {
            // There is no null check here, unlike the frame-deletion wrapper, so the text relies
            // on Value having been set by one of the constructors.
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_AutoMesh(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_AutoMeshName; } }
    }

    #region NLFEA
    /// <summary>
    /// Wraps the layered shell reinforcement definition used for nonlinear shell material
    /// behaviour. The display text is fixed rather than derived from Value.
    /// </summary>
    public class GH_ShellMaterialLayer : GH_Goo<SAP.SapShellMaterialLayer>
    {
        public GH_ShellMaterialLayer() { Value = new SAP.SapShellMaterialLayer(); }
        public GH_ShellMaterialLayer(GH_ShellMaterialLayer a) { Value = a.Value; }
        public GH_ShellMaterialLayer(SAP.SapShellMaterialLayer a) { Value = a; }
        public override string ToString()
        {
            return "Shell Reinforcement Layers";
        }
        public override IGH_Goo Duplicate() { return new GH_ShellMaterialLayer(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_ShellReinforcingLayerName; } }
    }
    #endregion NLFEA
    #region NLFEXP
    /// <summary>
    /// Wraps automatic lateral-bracing settings for frames. ToString returns a constant label, so
    /// all instances look alike on the canvas.
    /// </summary>
    public class GH_LateralBracing : GH_Goo<SAP.SAPFrameLateralBracing>
    {
        public GH_LateralBracing() { Value = new SAP.SAPFrameLateralBracing(); }
        public GH_LateralBracing(GH_LateralBracing a) { Value = a.Value; }
        public GH_LateralBracing(SAP.SAPFrameLateralBracing a) { Value = a; }
        public override string ToString()
        {
            return "Frame Automatic Lateral Bracing";
        }
        public override IGH_Goo Duplicate() { return new GH_LateralBracing(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_LateralBracingName; } }
    }
    /// <summary>
    /// Wraps a plastic hinge assignment. Like the other hinge wrappers, it shows a constant label
    /// and passes the object through untouched.
    /// </summary>
    public class GH_HingeAssign : GH_Goo<SAP.SAPHingeAssign>
    {
        public GH_HingeAssign() { Value = new SAP.SAPHingeAssign(); }
        public GH_HingeAssign(GH_HingeAssign a) { Value = a.Value; }
        public GH_HingeAssign(SAP.SAPHingeAssign a) { Value = a; }
        public override string ToString()
        {
            return "Plastic Hinge Assignment";
        }
        public override IGH_Goo Duplicate() { return new GH_HingeAssign(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_HingeAssignmentName; } }
    }
    /// <summary>
    /// Wraps fiber hinge data. Unlike most hinge wrappers, its text comes from Value.ToString(), so
    /// it depends on Value being non-null.
    /// </summary>
    public class GH_HingeFiberData : GH_Goo<SAP.SAPFiberHingeData>
    {
        public GH_HingeFiberData() { Value = new SAP.SAPFiberHingeData(); }
        public GH_HingeFiberData(GH_HingeFiberData a) { Value = a.Value; }
        public GH_HingeFiberData(SAP.SAPFiberHingeData a) { Value = a; }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_HingeFiberData(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_FiberHingeDataName; } }
    }
    /// <summary>
    /// The wrapped type is the general non-interacting hinge control. This lets one parameter type
    /// carry any control variant that fits that declared type.
    /// </summary>
    public class GH_HingeNonIteractingControl : GH_Goo<SAP.SAPNonInteractingHingeControl>
    {
        /// <summary>
        /// The default is the force-control variant, so a freshly created parameter carries a
        /// concrete control object rather than null.
        /// </summary>
        public GH_HingeNonIteractingControl() { Value = new SAP.SAPNonInteractingHingeForceControl(); }
        public GH_HingeNonIteractingControl(GH_HingeNonIteractingControl a) { Value = a.Value; }
        public GH_HingeNonIteractingControl(SAP.SAPNonInteractingHingeControl a) { Value = a; }
        public override string ToString()
        {
            return "Plastic Hinge Non-interacting Control";
        }
        public override IGH_Goo Duplicate() { return new GH_HingeNonIteractingControl(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_HingeNonIControlName; } }
    }
    /// <summary>
    /// Wraps the displacement-control parameters nested in the deformation-control hinge type. Its
    /// TypeName is a literal string rather than a resource entry.
    /// </summary>
    public class GH_HingeNonIteractingDeformationPoints : GH_Goo<SAP.SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams>
    {
        public GH_HingeNonIteractingDeformationPoints() { Value = new SAP.SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams(); }
        public GH_HingeNonIteractingDeformationPoints(GH_HingeNonIteractingDeformationPoints a) { Value = a.Value; }
        public GH_HingeNonIteractingDeformationPoints(SAP.SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams a) { Value = a; }
        public override string ToString()
        {
            return "Plastic Hinge Non-interacting Control Deformation Points";
        }
        public override IGH_Goo Duplicate() { return new GH_HingeNonIteractingDeformationPoints(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return "(G5) Hinge Non-interacting Deformation Points"; } }
    }
    /// <summary>
    /// Wraps hinge acceptance criteria, a type nested in the non-interacting hinge control class.
    /// The default constructor creates empty criteria.
    /// </summary>
    public class GH_HingeAcceptanceCriteria : GH_Goo<SAP.SAPNonInteractingHingeControl.SAPHingeAcceptanceCriteria>
    {
        public GH_HingeAcceptanceCriteria() { Value = new SAP.SAPNonInteractingHingeControl.SAPHingeAcceptanceCriteria(); }
        public GH_HingeAcceptanceCriteria(GH_HingeAcceptanceCriteria a) { Value = a.Value; }
        public GH_HingeAcceptanceCriteria(SAP.SAPNonInteractingHingeControl.SAPHingeAcceptanceCriteria a) { Value = a; }
        public override string ToString()
        {
            return "Hinge Non-Interacting Acceptance Criteria";
        }
        public override IGH_Goo Duplicate() { return new GH_HingeAcceptanceCriteria(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return "(G5) Hinge Non-interacting Acceptance Criteria"; } }
    }
    /// <summary>
    /// Wraps the force and displacement scale parameters for deformation-controlled non-interacting
    /// hinges. Only the constructors touch Value.
    /// </summary>
    public class GH_HingeNonInteractDeformScaleParams : GH_Goo<SAP.SAPNonInteractingHingeDeformationControl.SAPForceDispScaleParams>
    {
        public GH_HingeNonInteractDeformScaleParams() { Value = new SAP.SAPNonInteractingHingeDeformationControl.SAPForceDispScaleParams(); }
        public GH_HingeNonInteractDeformScaleParams(GH_HingeNonInteractDeformScaleParams a) { Value = a.Value; }
        public GH_HingeNonInteractDeformScaleParams(SAP.SAPNonInteractingHingeDeformationControl.SAPForceDispScaleParams a) { Value = a; }
        public override string ToString()
        {
            return "Plastic Hinge Non-interacting Control Deformation Scale Parameters";
        }
        public override IGH_Goo Duplicate() { return new GH_HingeNonInteractDeformScaleParams(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return "(G5) Hinge Non-interacting Deformation Scale Parameters"; } }
    }
    /// <summary>
    /// Wraps solver options. Its Write stores only the display text, and its Read returns true
    /// without touching the reader, so Value keeps whatever the constructor set.
    /// </summary>
    public class GH_SolverOptions : GH_Goo<SAP.SAPSolverOptions>
    {
        /// <summary>
        /// The default options are built with Standard nature, Auto process and null for the third
        /// constructor argument.
        /// </summary>
        public GH_SolverOptions() { Value = new SAP.SAPSolverOptions(SAP.SAPSolverOptions.Nature.Standard, SAP.SAPSolverOptions.Process.Auto, null); }
        /// <summary>
        /// These constructors pass the object to the GH_Goo base constructor, which sets Value,
        /// instead of assigning Value in the body.
        /// </summary>
        internal GH_SolverOptions(SAP.SAPSolverOptions a) : base(a) { }
        internal GH_SolverOptions(GH_SolverOptions a) : base(a.Value) { }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_SolverOptions(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_SolverOptionsName; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Writes one chunk with a single "Serial" string holding ToString() of Value. Nothing
            // else about the options is stored.
            writer.CreateChunk("KarambaGoo").SetString("Serial", ToString());
            return true;
        }
    }
    #endregion //NLFEXP

    /// <summary>
    /// Wraps general material parameters. Its display text depends on the material type field of
    /// Value.
    /// </summary>
    public class GH_MaterialParams : GH_Goo<SAP.SapMaterialParams>
    {
        public GH_MaterialParams() { Value = new SAP.SapMaterialParams(); }
        public GH_MaterialParams(GH_MaterialParams other) { Value = other.Value; }
        public GH_MaterialParams(SAP.SapMaterialParams value) { Value = value; }
        public override string ToString()
        {
            // Appends the material type enum's name. For example, a type member named Steel would
            // show as "Material Params - Steel".
            return "Material Params - " + Value.mSAPMaterialType.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_MaterialParams(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_MaterialParamsName; } }
    }
    /// <summary>
    /// Wraps the steel material standard enum. This is the first of four near-identical standard
    /// wrappers (steel, rebar, tendon, concrete) that persist the enum by name.
    /// </summary>
    public class GH_StdSteel : GH_Goo<SAP.SapMaterial.SapMaterialStdSteel>
    {
        /// <summary>
        /// ASTM_A36 is both the default for new instances and the fallback that Parse returns.
        /// </summary>
        public GH_StdSteel() { Value = SAP.SapMaterial.SapMaterialStdSteel.ASTM_A36; }
        internal GH_StdSteel(SAP.SapMaterial.SapMaterialStdSteel a) : base(a) { }
        internal GH_StdSteel(GH_StdSteel a) : base(a.Value) { }
        /// <summary>
        /// Turns a stored name back into the enum. Enum.Parse throws on null, empty or unrecognised
        /// text, and this method catches that and returns ASTM_A36. So "ASTM_A36" round-trips to
        /// the same member, while "XYZ" or a missing string becomes ASTM_A36.
        /// </summary>
        internal SAP.SapMaterial.SapMaterialStdSteel Parse(string str)
        {
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings. A digit
                // string therefore yields whatever integer value it names, even if no member
                // defines it.
                return (SAP.SapMaterial.SapMaterialStdSteel)Enum.Parse(typeof(SAP.SapMaterial.SapMaterialStdSteel), str);
            }
            catch (Exception) { }
            return SAP.SapMaterial.SapMaterialStdSteel.ASTM_A36;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_StdSteel(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_SteelStandardsName; } }
        /// <summary>
        /// Reads back what Write stored. A missing STEELSTANDARD chunk returns false and leaves
        /// Value at its constructor default.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("STEELSTANDARD");
            // The loop body returns on its first pass, so this acts as a single null test: it runs
            // at most once.
            while (chunk != null)
            {
                string str = chunk.GetString("Code");
                Value = Parse(str);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the enum member name (ToString of an enum) under "Code", which is exactly the
        /// form Parse expects when Read runs.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("STEELSTANDARD").SetString("Code", ToString());
            return true;
        }
    }
    /// <summary>
    /// Rebar counterpart of the steel wrapper, using the same chunk-and-parse scheme with
    /// ASTM_A615Gr40 as default and fallback.
    /// </summary>
    public class GH_StdRebar : GH_Goo<SAP.SapMaterial.SapMaterialStdRebar>
    {
        public GH_StdRebar() { Value = SAP.SapMaterial.SapMaterialStdRebar.ASTM_A615Gr40; }
        internal GH_StdRebar(SAP.SapMaterial.SapMaterialStdRebar a) : base(a) { }
        internal GH_StdRebar(GH_StdRebar a) : base(a.Value) { }
        /// <summary>
        /// Any unparseable text, including null, falls back to ASTM_A615Gr40 through the caught
        /// exception rather than propagating an error.
        /// </summary>
        internal SAP.SapMaterial.SapMaterialStdRebar Parse(string str)
        {
            try
            {
                return (SAP.SapMaterial.SapMaterialStdRebar)Enum.Parse(typeof(SAP.SapMaterial.SapMaterialStdRebar), str);
            }
            catch (Exception) { }
            return SAP.SapMaterial.SapMaterialStdRebar.ASTM_A615Gr40;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_StdRebar(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_RebarStandardsName; } }
        /// <summary>
        /// Returns false when the REBARSTANDARD chunk is absent. Otherwise it reads "Code", parses
        /// it and always reports success, even when Parse fell back to the default.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("REBARSTANDARD");
            while (chunk != null)
            {
                string str = chunk.GetString("Code");
                Value = Parse(str);
                return true;
            }
            return false;
        }
        /// <summary>
        /// The chunk name and the "Code" key must match those used in Read, or saved files will
        /// load with the default standard.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("REBARSTANDARD").SetString("Code", ToString());
            return true;
        }
    }
    /// <summary>
    /// Tendon counterpart of the standard wrappers, with ASTM_A416Gr250 as default and fallback.
    /// </summary>
    public class GH_StdTendon : GH_Goo<SAP.SapMaterial.SapMaterialStdTendon>
    {
        public GH_StdTendon() { Value = SAP.SapMaterial.SapMaterialStdTendon.ASTM_A416Gr250; }
        internal GH_StdTendon(SAP.SapMaterial.SapMaterialStdTendon a) : base(a) { }
        internal GH_StdTendon(GH_StdTendon a) : base(a.Value) { }
        /// <summary>
        /// It follows the same pattern as the other standards: any parse exception is swallowed and
        /// the default member is returned.
        /// </summary>
        internal SAP.SapMaterial.SapMaterialStdTendon Parse(string str)
        {
            try
            {
                return (SAP.SapMaterial.SapMaterialStdTendon)Enum.Parse(typeof(SAP.SapMaterial.SapMaterialStdTendon), str);
            }
            catch (Exception) { }
            return SAP.SapMaterial.SapMaterialStdTendon.ASTM_A416Gr250;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_StdTendon(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_TendonStandardName; } }
        /// <summary>
        /// Returns false if the TENDONSTANDARD chunk is missing, leaving Value at its current
        /// setting.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("TENDONSTANDARD");
            while (chunk != null)
            {
                // Unlike the other three standard wrappers, the tendon name is stored under the
                // key "TENDON" rather than "Code". Read and Write here must stay in step on that
                // key.
                string str = chunk.GetString("TENDON");
                Value = Parse(str);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Saves the enum member name under "TENDON" inside the TENDONSTANDARD chunk.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("TENDONSTANDARD").SetString("TENDON", ToString());
            return true;
        }
    }

    /// <summary>
    /// Concrete counterpart of the standard wrappers, with EN_C35_NORMALWEIGHT as default and
    /// fallback.
    /// </summary>
    public class GH_StdConcrete : GH_Goo<SAP.SapMaterial.SapMaterialStdConcrete>
    {
        public GH_StdConcrete() { Value = SAP.SapMaterial.SapMaterialStdConcrete.EN_C35_NORMALWEIGHT; }
        internal GH_StdConcrete(SAP.SapMaterial.SapMaterialStdConcrete a) : base(a) { }
        internal GH_StdConcrete(GH_StdConcrete a) : base(a.Value) { }
        /// <summary>
        /// An unrecognised name returns EN_C35_NORMALWEIGHT, so a file saved with a member name
        /// that this enum lacks still loads.
        /// </summary>
        internal SAP.SapMaterial.SapMaterialStdConcrete Parse(string str)
        {
            try
            {
                return (SAP.SapMaterial.SapMaterialStdConcrete)Enum.Parse(typeof(SAP.SapMaterial.SapMaterialStdConcrete), str);
            }
            catch (Exception) { }
            return SAP.SapMaterial.SapMaterialStdConcrete.EN_C35_NORMALWEIGHT;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_StdConcrete(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_ConcreteStandardName; } }
        /// <summary>
        /// The structure matches the steel and rebar readers: it looks for the CONCRETESTANDARD
        /// chunk, reads "Code" and parses it, returning false only when the chunk is absent.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("CONCRETESTANDARD");
            while (chunk != null)
            {
                string str = chunk.GetString("Code");
                Value = Parse(str);
                return true;
            }
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("CONCRETESTANDARD").SetString("Code", ToString());
            return true;
        }
    }

    /// <summary>
    /// Wraps group (list) options. Like the solver options wrapper, its Write stores only text and
    /// its Read returns true without touching Value.
    /// </summary>
    public class GH_GroupOptions : GH_Goo<StructLists.SAPListOptions>
    {
        /// <summary>
        /// Passes a new options object to the base constructor so Value is set before any other
        /// member runs.
        /// </summary>
        public GH_GroupOptions() : base(new StructLists.SAPListOptions()) { }
        internal GH_GroupOptions(StructLists.SAPListOptions a) : base(a) { }
        internal GH_GroupOptions(GH_GroupOptions a) : base(a.Value) { }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_GroupOptions(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_GroupOptionsName; } }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Stores ToString() of the options under "Serial" in a "GroupOptions" chunk.
            writer.CreateChunk("GroupOptions").SetString("Serial", ToString());
            return true;
        }
    }
    /// <summary>
    /// Wraps the time-dependent notional size setting. The wrapped type is general, so any variant
    /// that fits it can be held.
    /// </summary>
    public class GH_TimeDependentNotionalSize : GH_Goo<SAP.TimeDependentNotionalSize>
    {
        /// <summary>
        /// The default is the auto-scale variant with an argument of 1.
        /// </summary>
        public GH_TimeDependentNotionalSize() { Value = new SAP.TimeDependentNotionalSizeAutoScale(1); }
        public GH_TimeDependentNotionalSize(GH_TimeDependentNotionalSize s) { Value = s.Value; }
        public GH_TimeDependentNotionalSize(SAP.TimeDependentNotionalSize s) { Value = s; }
        public override string ToString()
        {
            return "Notional Size";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_TimeDependentNotionalSize(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_NotionalSizeName; } }
    }

    /// <summary>
    /// Wraps concrete design attributes for frame properties. The canvas text is a constant
    /// resource string rather than anything taken from Value.
    /// </summary>
    public class GH_FramePropConcreteDesignAtts : GH_Goo<ZenviNia.Structure.Design.SAPDesignConcreteElementAtts>
    {
        public GH_FramePropConcreteDesignAtts() { Value = new Design.SAPDesignConcreteElementAtts(); }
        public GH_FramePropConcreteDesignAtts(GH_FramePropConcreteDesignAtts other) { Value = other.Value; }
        public GH_FramePropConcreteDesignAtts(Design.SAPDesignConcreteElementAtts value) { Value = value; }
        public override string ToString()
        {
            return Resources.GH_ConcreteDesignName;
        }
        public override IGH_Goo Duplicate() { return new GH_FramePropConcreteDesignAtts(this); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_FramePropConcreteDesignAttsName; } }

    }
    /// <summary>
    /// Wraps one staged-construction operation. Its text joins a resource label with the operation
    /// type.
    /// </summary>
    public class GH_StructStageOperation : GH_Goo<SAP.SAPStageOperation>
    {
        public GH_StructStageOperation() { Value = new ZenviNia.Structure.SAP.SAPStageOperation(); }
        public GH_StructStageOperation(GH_StructStageOperation other) { Value = other.Value; }
        public GH_StructStageOperation(SAP.SAPStageOperation value) { Value = value; }
        public override string ToString()
        {
            // The operation type name is appended directly to the resource label with no separator
            // added here, so any spacing must come from the resource string.
            return Resources.GH_StructStageOperationName + Value.mOperationType.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_StructStageOperation(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_StructStageOperationName; } }
    }
    /// <summary>
    /// Wraps a whole construction stage. Its display text identifies the stage by its ID.
    /// </summary>
    public class GH_SAPStructStage : GH_Goo<SAP.SAPStage>
    {
        public GH_SAPStructStage() { Value = new SAP.SAPStage(); }
        public GH_SAPStructStage(GH_SAPStructStage other) { Value = other.Value; }
        public GH_SAPStructStage(SAP.SAPStage value) { Value = value; }
        public override string ToString()
        {
            // Joins the stage resource name with the ID's text. For example, an ID of 3 appends
            // "3" to that name.
            return Resources.GH_StructStageName + Value.ID.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_SAPStructStage(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_StructStageName; } }
    }
    /// <summary>
    /// Wraps the frequency data of a response analysis. Its ToString and TypeName come from
    /// different resource entries.
    /// </summary>
    public class GH_FrequencyOptions : GH_Goo<ZenviNia.Structure.SAP.SAPResponseAnalysisFrequencyData>
    {
        public GH_FrequencyOptions() { Value = new ZenviNia.Structure.SAP.SAPResponseAnalysisFrequencyData(); }
        public GH_FrequencyOptions(GH_FrequencyOptions other) { Value = other.Value; }
        public GH_FrequencyOptions(SAP.SAPResponseAnalysisFrequencyData value) { Value = value; }
        public override string ToString()
        {
            return Resources.GH_FrequencyName;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_FrequencyOptions(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_ModalCaseFreqName; } }
    }
    /// <summary>
    /// Wraps response-analysis damping. The declared type is general, so different damping
    /// definitions can share this parameter type.
    /// </summary>
    public class GH_DampingData : GH_Goo<ZenviNia.Structure.SAP.SAPResponseAnalysisDamping>
    {
        /// <summary>
        /// The default damping object is the interpolated-data variant.
        /// </summary>
        public GH_DampingData() { Value = new ZenviNia.Structure.SAP.SAPResponseAnalysisInterpolatedData(); }
        public GH_DampingData(GH_DampingData other) { Value = other.Value; }
        public GH_DampingData(SAP.SAPResponseAnalysisDamping value) { Value = value; }
        public override string ToString()
        {
            return Resources.GH_DampingName;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_DampingData(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_ModalCaseDampName; } }
    }
    /// <summary>
    /// Wraps applied loading for a power spectral density analysis. It holds the same data type as
    /// the steady-state wrapper below but is a separate Grasshopper type, so parameters can tell
    /// the two kinds of input apart.
    /// </summary>
    public class GH_PSDAppliedLoading : GH_Goo<ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad>
    {
        public GH_PSDAppliedLoading() { Value = new SAP.SAPResponseAnalysisAppliedLoad(); }
        public GH_PSDAppliedLoading(GH_PSDAppliedLoading other) { Value = other.Value; }
        public GH_PSDAppliedLoading(SAP.SAPResponseAnalysisAppliedLoad value) { Value = value; }
        public override string ToString()
        {
            return Resources.GH_AppliedLoadName;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_PSDAppliedLoading(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return Resources.GH_PSDAppliedLoadingName; } }
    }
    /// <summary>
    /// Steady-state counterpart of the PSD loading wrapper. Both its display text and TypeName are
    /// the same literal rather than resource strings.
    /// </summary>
    public class GH_SteadyStateAppliedLoading : GH_Goo<ZenviNia.Structure.SAP.SAPResponseAnalysisAppliedLoad>
    {
        public GH_SteadyStateAppliedLoading() { Value = new SAP.SAPResponseAnalysisAppliedLoad(); }
        public GH_SteadyStateAppliedLoading(GH_SteadyStateAppliedLoading other) { Value = other.Value; }
        public GH_SteadyStateAppliedLoading(SAP.SAPResponseAnalysisAppliedLoad value) { Value = value; }
        public override string ToString()
        {
            return "Steady State Applied Loading";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_SteadyStateAppliedLoading(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return Resources.ConstructorString; } }
        public override string TypeName { get { return "Steady State Applied Loading"; } }
    }
}
