/*
 * Per-document settings for the plugin live in a hidden, obsolete document object that stores bake
 * options and the Rhino model unit system. Grasshopper parameter and goo wrappers are also
 * declared for the force, moment, force-per-length, stress, pressure and mass unit enums. The
 * static _settings field caches one settings object: FindSettings returns it before searching the
 * document, and FinishOpeningDoc moves a cached instance into a document once that document is
 * open. EnsureSettings adds a new settings object when a document has none, and Write and Read
 * persist the values in a "Values" chunk.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Grasshopper.Kernel;
using Rhino.Geometry;

using GH_IO.Serialization;
using ZenviNia.Structure;
using Rhino;

namespace ZenviNia.GH
{
    public sealed class ggGHSettingsDocObject : GH_DocumentObject
    {
        /// <summary>
        /// Refreshed from the active Rhino document on each Write; otherwise it keeps the value
        /// read from file. Its default, UnitSystem.None, is never written.
        /// </summary>
        public UnitSystem DocumentUnits;
        public StructureAnalysisModel.BakeOptions BakeOptions = new StructureAnalysisModel.BakeOptions();
        public ggGHSettingsDocObject() : base("ggSettingDocobject", "ggSettingDocobject", "ggSettingDocobject", string.Empty, string.Empty)
        { }
        public override void CreateAttributes()
        {
            m_attributes = new ggGHSettingsAttributes(this);
        }
        public override Guid ComponentGuid => new Guid("3A6D3489-258B-4A6E-A5A5-70CAD9221DDB");
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override bool Obsolete => true;
        /// <summary>
        /// Lookup order: the cached _settings first; then, for a null document, a freshly cached
        /// instance; then the first settings object found among doc.Objects. Returns null when the
        /// document has none. A settings object found in the document is not cached.
        /// </summary>
        public static ggGHSettingsDocObject FindSettings(GH_Document doc)
        {
            if (_settings != null)
                return _settings;
            if (doc == null)
                return _settings = new ggGHSettingsDocObject();
            foreach (IGH_DocumentObject obj in doc.Objects)
            {
                if (obj is ggGHSettingsDocObject)
                    return (ggGHSettingsDocObject)obj;
            }
            return null;
        }
        public static ggGHSettingsDocObject EnsureSettings(GH_DocumentObject docObject)
        { return EnsureSettings(docObject.OnPingDocument()); }
        /// <summary>
        /// With a null doc, FindSettings always returns a cached object, so doc.AddObject is never
        /// reached with null. A new object is added at index int.MaxValue, which places it at the
        /// end of the object list.
        /// </summary>
        public static ggGHSettingsDocObject EnsureSettings(GH_Document doc)
        {
            ggGHSettingsDocObject att = FindSettings(doc);
            if (att == null)
            {
                att = new ggGHSettingsDocObject();
                doc.AddObject(att, false, int.MaxValue);
            }
            return att;
        }
        /// <summary>
        /// Iterates over a snapshot array so removing objects does not alter the collection being
        /// traversed. Every settings object found is removed, not only the first.
        /// </summary>
        public static void RemoveSettings(GH_Document doc)
        {
            IGH_DocumentObject[] objs = doc.Objects.ToArray();
            for (int i = 0; i < objs.Length; ++i)
            {
                IGH_DocumentObject obj = objs[i];
                if (obj is ggGHSettingsDocObject)
                    doc.RemoveObject(obj, false);
            }
        }
        /// <summary>
        /// Holds a settings object not yet placed in a document, such as one created by
        /// FindSettings(null); FinishOpeningDoc clears it.
        /// </summary>
        internal static ggGHSettingsDocObject _settings;
        public static void FinishOpeningDoc(GH_Document doc)
        {
            if (_settings != null)
            {
                // The cache is cleared before calling FindSettings; otherwise FindSettings would
                // return the pending object itself and it would never be added.
                ggGHSettingsDocObject pending = _settings;
                _settings = null;
                if (FindSettings(doc) == null)
                    doc.AddObject(pending, false, int.MaxValue);
                _settings = null;
            }
        }
        /// <summary>
        /// Bake options are written before the units. The try block keeps a failure while reading
        /// Rhino units from stopping the base write.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            GH_IO.Serialization.GH_IWriter chunk = writer.CreateChunk("Values");
            chunk.SetBoolean("PlaceInClipboard", BakeOptions.PlaceInClipboard);
            chunk.SetBoolean("NewFile", BakeOptions.NewFile);
            try
            {
                if (!RhinoApp.IsRunningHeadless)
                {
                    RhinoDoc doc = RhinoDoc.ActiveDoc;
                    if (doc != null)
                        DocumentUnits = doc.ModelUnitSystem;
                }
                // UnitSystem.None is not stored, so Read leaves DocumentUnits unchanged when the
                // key is absent.
                if (DocumentUnits != UnitSystem.None)
                    chunk.SetString("DocUnits", DocumentUnits.ToString());
            }
            catch
            { }
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("Values");
            // The while loop runs at most once and acts as a block that break can leave early. A
            // missing or unparsable DocUnits value keeps the bake options already read and skips
            // only the units.
            while(chunk != null)
            {
                bool tmp = false;
                if(chunk.TryGetBoolean("PlaceInClipboard", ref tmp))
                    BakeOptions.PlaceInClipboard = tmp;
                if (chunk.TryGetBoolean("NewFile", ref tmp))
                    BakeOptions.NewFile = tmp;
                string docUnits = "";
                if (!chunk.TryGetString ("DocUnits", ref docUnits))
                    break;
                UnitSystem us;
                // Units are stored as the enum name, so "Meters" parses back to UnitSystem.Meters.
                if (!Enum.TryParse(docUnits, out us))
                    break;
                DocumentUnits = us;
                break;
            }
            return base.Read(reader);
        }
    }
    /// <summary>
    /// Each unit parameter type is identified to Grasshopper by its fixed GUID, which saved files
    /// use to find it again.
    /// </summary>
    public class ParameterForceUnit : ggEnumParam<Units.Force>
    {
        public ParameterForceUnit() : base() { }
        public override Guid ComponentGuid => new Guid("EDC6DB4E-6BC8-4079-93A5-E9358F49327C");
    }
    public class ParameterMomentUnit : ggEnumParam<Units.Moment>
    {
        public ParameterMomentUnit() : base() { }
        public override Guid ComponentGuid => new Guid("93173F74-7C35-4F10-8A10-CD3D581E9AB1");
    }
    public class ParameterForcePerLength : ggEnumParam<Units.ForcePerLength>
    {
        public ParameterForcePerLength() : base() { }
        public override Guid ComponentGuid => new Guid("ACA8C05C-9DFC-42A2-A92C-58C776E64E47");
    }
    public class ParameterStress : ggEnumParam<Units.Stress>
    {
        public ParameterStress() : base() { }
        public override Guid ComponentGuid => new Guid("C2138724-0FCD-43F4-BB87-AEB6123641E8");
    }
    /// <summary>
    /// Pressure uses the same Units.Stress enum as stress and differs only by its own GUID.
    /// </summary>
    public class ParameterPressure : ggEnumParam<Units.Stress>
    {
        public ParameterPressure() : base() { }
        public override Guid ComponentGuid => new Guid("F7D0E511-97DF-41E1-80E8-D513EB12C1D5");
    }
    public class ParameterMass : ggEnumParam<Units.Mass>
    {
        public ParameterMass() : base() { }
        public override Guid ComponentGuid => new Guid("69FAF7CC-9EBB-4F54-BEAB-C85AD4DE0C40");
    }
    public class GH_ForcePerLength : GH_SSIEnum<Units.ForcePerLength>
    {
        /// <summary>
        /// The parameterless constructors set default units: kN/m here, kPa for stress and
        /// pressure, kN for force, kNm for moment and kg for mass.
        /// </summary>
        public GH_ForcePerLength() : base(Units.ForcePerLength.KiloNewtonPerMetre) { }
        public GH_ForcePerLength(Units.ForcePerLength a) : base(a) { }
    }
    public class GH_Stress : GH_SSIEnum<Units.Stress>
    {
        public GH_Stress() : base(Units.Stress.kPa) { }
        public GH_Stress(Units.Stress a) : base(a) { }
    }
    public class GH_Pressure : GH_SSIEnum<Units.Stress>
    {
        public GH_Pressure() : base(Units.Stress.kPa) { }
        public GH_Pressure(Units.Stress a) : base(a) { }
    }
    public class GH_ForceUnit : GH_SSIEnum<Units.Force>
    {
        public GH_ForceUnit() : base(Units.Force.kN) { }
        public GH_ForceUnit(Units.Force a) : base(a) { }
    }
    public class GH_MomentUnit : GH_SSIEnum<Units.Moment>
    {
        public GH_MomentUnit() : base(Units.Moment.kNm) { }
        public GH_MomentUnit(Units.Moment a) : base(a) { }
    }
    public class GH_MassUnit : GH_SSIEnum<Units.Mass>
    {
        public GH_MassUnit() : base(Units.Mass.kg) { }
        public GH_MassUnit(Units.Mass a) : base(a) { }
    }
}
