// Stands in for the analysis program's API: the model object (cSapModel), its own members and its object, property and definition sub-objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace CSiAPIv1
{
    /// <summary>
    /// The model, kept in memory as named tables of items. Values are kept as they are given, in
    /// the present units. Saving writes the tables to the file, and opening reads back a file
    /// written that way.
    /// </summary>
    public partial class cSapModel
    {
        public const string ProgramVersion = "25.0.0";
        public const string AllGroup = "ALL";
        Dictionary<string, ModelTable> tables = new Dictionary<string, ModelTable>(StringComparer.OrdinalIgnoreCase);
        eUnits databaseUnits = eUnits.kN_m_C, presentUnits = eUnits.kN_m_C;
        string fileName = "";
        bool locked;

        public cSapModel()
        {
            File = new cFile(this);
            PointObj = new cPointObj(this);
            FrameObj = new cFrameObj(this);
            CableObj = new cCableObj(this);
            TendonObj = new cTendonObj(this);
            AreaObj = new cAreaObj(this);
            SolidObj = new cSolidObj(this);
            LinkObj = new cLinkObj(this);
            PropFrame = new cPropFrame(this);
            PropArea = new cPropArea(this);
            PropMaterial = new cPropMaterial(this);
            PropCable = new cPropCable(this);
            PropTendon = new cPropTendon(this);
            PropLink = new cPropLink(this);
            PropSolid = new cPropSolid(this);
            GroupDef = new cGroup(this);
            ConstraintDef = new cConstraint(this);
            CoordSys = new cCoordSys(this);
            PatternDef = new cPatternDef(this);
            SectCut = new cSectCut(this);
            SelectObj = new cSelect(this);
            View = new cView(this);
            EditPoint = new cEditPoint(this);
            EditFrame = new cEditFrame(this);
            EditArea = new cEditArea(this);
            Clear();
        }

        public cFile File { get; }
        public cPointObj PointObj { get; }
        public cFrameObj FrameObj { get; }
        public cCableObj CableObj { get; }
        public cTendonObj TendonObj { get; }
        public cAreaObj AreaObj { get; }
        public cSolidObj SolidObj { get; }
        public cLinkObj LinkObj { get; }
        public cPropFrame PropFrame { get; }
        public cPropArea PropArea { get; }
        public cPropMaterial PropMaterial { get; }
        public cPropCable PropCable { get; }
        public cPropTendon PropTendon { get; }
        public cPropLink PropLink { get; }
        public cPropSolid PropSolid { get; }
        public cGroup GroupDef { get; }
        public cConstraint ConstraintDef { get; }
        public cCoordSys CoordSys { get; }
        public cPatternDef PatternDef { get; }
        public cSectCut SectCut { get; }
        public cSelect SelectObj { get; }
        public cView View { get; }
        public cEditPoint EditPoint { get; }
        public cEditFrame EditFrame { get; }
        public cEditArea EditArea { get; }

        /// <summary>The model's table of one kind of item ("Point", "Frame", "PropMaterial", "LoadPattern"...), made when first asked for.</summary>
        public ModelTable Table(string kind)
        {
            if (!tables.TryGetValue(kind, out ModelTable table))
                tables[kind] = table = new ModelTable();
            return table;
        }
        /// <summary>The tables of the objects, by the API's object type numbers (1 point, 2 frame, 3 cable, 4 tendon, 5 area, 6 solid, 7 link).</summary>
        public static readonly string[] ObjectKinds = { "Point", "Frame", "Cable", "Tendon", "Area", "Solid", "Link" };
        public IEnumerable<ModelItem> AllObjects => ObjectKinds.SelectMany(k => Table(k).Items);

        public bool GroupExists(string group) => Table("Group")[group] != null;
        public bool InGroup(ModelItem item, string group) => string.Equals(group, AllGroup, StringComparison.OrdinalIgnoreCase) || item.Groups.Contains(group);

        /// <summary>Empties the model: no objects, properties or definitions, only the global coordinate system and the group ALL.</summary>
        public void Clear()
        {
            tables.Clear();
            Table("CoordSys").Add("GLOBAL");
            Table("Group").Add(AllGroup);
            fileName = "";
            locked = false;
        }

        public int InitializeNewModel(eUnits Units)
        {
            Clear();
            databaseUnits = presentUnits = Units;
            return 0;
        }
        public int GetVersion(ref string Version, ref double MyVersionNumber)
        {
            Version = ProgramVersion;
            MyVersionNumber = double.Parse(ProgramVersion.Substring(0, ProgramVersion.LastIndexOf('.')), System.Globalization.CultureInfo.InvariantCulture);
            return 0;
        }
        public eUnits GetPresentUnits() => presentUnits;
        public int SetPresentUnits(eUnits Units)
        {
            presentUnits = Units;
            return 0;
        }
        public eUnits GetDatabaseUnits() => databaseUnits;
        public string GetPresentCoordSystem() => "GLOBAL";
        public string GetModelFilename(bool IncludePath) => IncludePath ? fileName : Path.GetFileName(fileName);
        public string GetModelFilepath() => string.IsNullOrEmpty(fileName) ? "" : Path.GetDirectoryName(fileName);
        public bool GetModelIsLocked() => locked;
        public int SetModelIsLocked(bool LockIt)
        {
            locked = LockIt;
            return 0;
        }

        /// <summary>Writes the model's tables and units to the file; an empty path writes to the model's own file.</summary>
        public int SaveModel(string path)
        {
            if (string.IsNullOrEmpty(path))
                path = fileName;
            if (string.IsNullOrEmpty(path))
                return 1;
            try
            {
                using (FileStream stream = System.IO.File.Create(path))
                    new BinaryFormatter().Serialize(stream, new object[] { tables, databaseUnits });
            }
            catch (Exception)
            {
                return 1;
            }
            fileName = Path.GetFullPath(path);
            return 0;
        }
        /// <summary>Reads a model written by SaveModel; any other file, or none, gives 1 and leaves the model as it was.</summary>
        public int OpenModel(string path)
        {
            try
            {
                object[] saved;
                using (FileStream stream = System.IO.File.OpenRead(path))
                    saved = (object[])new BinaryFormatter().Deserialize(stream);
                tables = (Dictionary<string, ModelTable>)saved[0];
                databaseUnits = presentUnits = (eUnits)saved[1];
            }
            catch (Exception)
            {
                return 1;
            }
            fileName = Path.GetFullPath(path);
            locked = false;
            return 0;
        }
    }
}
