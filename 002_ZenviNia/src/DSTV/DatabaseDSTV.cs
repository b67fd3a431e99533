/*
 * Reads a STEP-style DSTV text file into a database of BaseClassDSTV records keyed by step id,
 * converts those records into an IFC4 structural analysis model, and writes them back out. Read
 * joins physical lines into whole records ending in ';' and removes block comments. parseLine then
 * sends each data record to ParserDSTV and stores the result through the indexer, which links it
 * back to this database. bhAnalysisModel first lets every record add itself through AddIfcEntity
 * into one shared IfcConversion, then resolves boundary conditions, beams and loads from the maps
 * that pass filled. Reading and writing run under the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Globalization;
using ZenviNia.STEP;
using ZenviNia.Ifc;

namespace ZenviNia.DSTV
{

    public class DatabaseDSTV : DatabaseSTEP<BaseClassDSTV>
    {
        public DatabaseDSTV() : base() { }
        public DatabaseDSTV(string fileName) : this() { Read(fileName); }
        internal string bhFileInfo(string filename)
        {
            // Builds the text up to and including the DATA line. FILE_NAME holds the given path
            // with each backslash doubled, a local timestamp, the current user name and the
            // organization from IfcOrganization, and the schema is fixed to IFC4.
            string ans = "ISO-10303-21;" + Environment.NewLine + "HEADER;" + Environment.NewLine + "/* Written by ZenviNia.dotnet.DSTV Version 22.11.26 */";
            ans += Environment.NewLine + "FILE_DESCRIPTION((/* View Definition */ 'CoordinationView'),'2;1');";
            ans += Environment.NewLine + "FILE_NAME('" + filename.Replace("\\", "\\\\") + "',";
            DateTime now = DateTime.Now;
            // Each part below 10 gets a leading zero, so month 3 and minute 7 are written 03 and
            // 07, giving a fixed yyyy-MM-ddTHH:mm:ss layout.
            ans += "'" + now.Year.ToString() + "-" + (now.Month < 10 ? "0" : "") + now.Month.ToString() + "-" + (now.Day < 10 ? "0" : "") + now.Day.ToString() + "T" + (now.Hour < 10 ? "0" : "") + now.Hour.ToString() + ":" + (now.Minute < 10 ? "0" : "") + now.Minute.ToString() + ":" + (now.Second < 10 ? "0" : "") + now.Second.ToString() + "',";
            ans += "('" + Environment.UserName + "'),";
            ans += "('" + Ifc.IfcOrganization.Organization + "'),";
            ans += "'<PreprocessorVersion>','<OriginatingSystem>','<Authorization>');";
            ans += Environment.NewLine + "FILE_SCHEMA(('IFC4'));";
            ans += Environment.NewLine + "ENDSEC;";
            ans += Environment.NewLine + "DATA;";
            return ans;
        }
        /// <summary>
        /// Closes the DATA section and the exchange structure opened by bhFileInfo.
        /// </summary>
        internal string bhFileEnd() { return Environment.NewLine + "ENDSEC;" + Environment.NewLine + "END-ISO-10303-21;"; }
        /// <summary>
        /// Storing a record also sets its mDB, so records created by Parse without a database
        /// become linked to this one.
        /// </summary>
        public override BaseClassDSTV this[int index] { set { base[index] = value; if (value != null) value.mDB = this; } }
        internal void Read(string filename)
        {
            // The file is decoded as ISO-8859-1.
            Read(new StreamReader(filename, Encoding.GetEncoding("iso-8859-1")));
        }
        private void Read(TextReader textReader)
        {
            // The culture is switched to invariant so that numbers with a decimal point parse the
            // same on any machine. The finally block restores the caller's culture even if reading
            // throws.
            CultureInfo save = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                if (textReader.Peek() < 0) return;
                string line = textReader.ReadLine();
                while (line != null)
                {
                    int index = line.IndexOf("/*");
                    if (index >= 0)
                    {
                        string pre = "";
                        string post = line;
                        if (index > 0)
                            pre = line.Substring(0, index);
                        int eIndex = post.IndexOf("*/");
                        while (eIndex < 0)
                        {
                            post = textReader.ReadLine();
                            if (line == null)
                                break;
                            eIndex = post.IndexOf("*/");
                        }
                        line = pre;
                        if (line != null)
                        {
                            if (eIndex + 2 < post.Length)
                                line += post.Substring(eIndex + 2);
                        }
                    }
                    line = line.Trim();
                    // Blank lines and lines that held only a comment are skipped.
                    if (string.IsNullOrEmpty(line))
                    {
                        line = textReader.ReadLine();
                        continue;
                    }
                    HashSet<string> types = new HashSet<string>() { "HEADER", "ENDSEC", "DATA", "ISO-10303-21", "END-ISO-10303-21" };
                    // Section keywords such as HEADER or ENDSEC, matched regardless of case, carry
                    // no record and are skipped; a line of 20 or more characters is never treated
                    // as a keyword.
                    if (line.Length < 20 && types.Contains(line.ToUpper()))
                    {
                        line = textReader.ReadLine();
                        continue;
                    }
                    // A record may span several lines, so following lines, with comments stripped
                    // the same way, are appended until the text ends in ';'. If input runs out
                    // first, a ';' is added so the partial record is still parsed.
                    while (!line.EndsWith(";"))
                    {
                        string extension = textReader.ReadLine();
                        if (extension != null)
                        {
                            index = extension.IndexOf("/*");
                            if (index >= 0)
                            {
                                string pre = "";
                                string post = extension;
                                if (index > 0)
                                    pre = extension.Substring(0, index);
                                int eIndex = post.IndexOf("*/");
                                while (eIndex < 0)
                                {
                                    post = textReader.ReadLine();
                                    if (line == null)
                                        break;
                                    eIndex = post.IndexOf("*/");
                                }
                                extension = pre;
                                if (line != null)
                                {
                                    if (eIndex + 2 < post.Length)
                                        extension += post.Substring(eIndex + 2);
                                }
                            }
                            line += extension;
                            line = line.Trim();
                        }
                        else
                        {
                            line = line.Trim();
                            line += ";";
                            break;
                        }
                    }
                    // A failure on one record is logged through logParseError, and reading goes on
                    // with the next line.
                    try
                    {
                        parseLine(line);
                    }
                    catch(Exception exception)
                    {
                        logParseError("Exception parsing line: " + line + " " + exception.Message);
                    }

                    line = textReader.ReadLine();
                }
                textReader.Close();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = save;
            }
        }
        internal BaseClassDSTV parseLine(string str)
        {
            if(str.StartsWith("FILE_"))
                return null;
            // Spaces are removed and the checks below ignore case, so a form such as "iso -
            // 10303-21;" is also recognised as a header line.
            string legit = str.Trim().Replace(" ", "");
            if (legit.StartsWith("END-ISO-10303-21;", true, CultureInfo.CurrentCulture))
                return null;
            if (legit.StartsWith("ISO-10303-21;", true, CultureInfo.CurrentCulture))
                return null;
            if (legit.StartsWith("FILE_", true, CultureInfo.CurrentCulture))
            {
                if (OriginatingFileInformation == null)
                    OriginatingFileInformation = new STEPFileInformation();
                // Drops the 10-character record name with its opening bracket, as in FILE_NAME(,
                // and the closing ');'. It then takes the sixth field, the originating system in
                // FILE_NAME order, with quotes removed; with fewer than 7 fields the value is set
                // empty.
                List<string> fields = ParserSTEP.SplitLineFields(legit.Substring(10, legit.Length - 12));
                OriginatingFileInformation.OriginatingSystem = fields.Count > 6 ? fields[5].Replace("'", "") : "";
                return null;
            }
            // Data records go to ParserDSTV, and a null result, such as for an unknown type name,
            // stores nothing. Otherwise the object is assigned at its StepId, which also sets its
            // mDB.
            BaseClassDSTV ans = ParserDSTV.Parse(str);
            if (ans == null)
                return null;
            this[ans.StepId] = ans;
            return ans;
        }

        /// <summary>
        /// Working state for one conversion: the first pass fills it through AddIfcEntity, and the
        /// later passes in bhAnalysisModel read it. The maps are keyed by DSTV StepId, so a record
        /// reached through a link can be matched with the IFC entity made for it.
        /// </summary>
        internal class IfcConversion
        {
            internal Dictionary<int, IfcStructuralPointConnection> mNodeMap = new Dictionary<int, IfcStructuralPointConnection>();
            internal List<Element> _beams = new List<Element>();
            internal List<Boundary_Condition> mBCs = new List<Boundary_Condition>();
            internal List<Nodal_Action> mNodeActions = new List<Nodal_Action>();
            internal List<Element_Action> mElementActions = new List<Element_Action>();
            internal Dictionary<int, IfcProfileDef> mProfiles = new Dictionary<int, IfcProfileDef>();
            internal Dictionary<int, IfcMaterial> mMaterials = new Dictionary<int, IfcMaterial>();
            internal Dictionary<int, IfcStructuralLoadCase> mLoadCases = new Dictionary<int, IfcStructuralLoadCase>();
            internal Dictionary<int, IfcStructuralLoadGroup> mLoadGroups = new Dictionary<int, IfcStructuralLoadGroup>();
        }
        internal IfcStructuralAnalysisModel bhAnalysisModel(ReleaseVersion schema)
        {
            // Builds a new IFC4 database with angles in degrees and lengths in millimetres, and
            // creates the analysis model under a new building and project.
            DatabaseIfc db = new DatabaseIfc(true, ReleaseVersion.IFC4);
            db.Factory.Options.AngleUnitsInRadians = false;
            IfcBuilding building = new IfcBuilding(db, "");
            IfcProject project = new IfcProject(building, "", IfcUnitAssignment.Length.Millimetre);
            project.UnitsInContext.SetStructuralUnits();
            IfcStructuralAnalysisModel model = new IfcStructuralAnalysisModel(building, "", IfcAnalysisModelTypeEnum.LOADING_3D);
            IfcConversion conversion = new IfcConversion();
            // First pass: every record adds its own entities and registers itself in the
            // IfcConversion maps and lists. The passes below look records up in those maps, so
            // they must run after this loop.
            foreach (BaseClassDSTV obj in this)
                obj.AddIfcEntity(model, conversion);
            foreach (Boundary_Condition bc in conversion.mBCs)
                bc.AssignCondition(conversion.mNodeMap[bc.N.StepId]);
            // Now create Beams
            Dictionary<string, IfcMaterialProfileSetUsage> mMatSetMap = new Dictionary<string, IfcMaterialProfileSetUsage>();
            Dictionary<int, IfcStructuralCurveMember> mBeamMap = new Dictionary<int, IfcStructuralCurveMember>();
            foreach (Element beam in conversion._beams)
            {
                Material material = beam.MAT;
                Cross_Section profile = beam.CS1;
                // Beams with the same cross-section and material share one
                // IfcMaterialProfileSetUsage. For example, profile 12 with material 7 gives the
                // key "12=7"; that usage is built once and reused for later beams with the same
                // pair.
                string key = profile.StepId.ToString() + "=" + material.StepId.ToString();
                IfcMaterialProfileSetUsage mpsu = null;
                if (mMatSetMap.ContainsKey(key))
                    mpsu = mMatSetMap[key];
                else
                {
                    IfcProfileDef profDef = conversion.mProfiles[profile.StepId];
                    IfcMaterial ifcMaterial = conversion.mMaterials[material.StepId];
                    mpsu = new IfcMaterialProfileSetUsage(new IfcMaterialProfileSet(profDef.Name, new IfcMaterialProfile(profDef.Name, ifcMaterial, profDef)));
                    mMatSetMap.Add(key, mpsu);
                }
                List<Node> nodes = beam.N;
                // The first two nodes in N become the member's ends. The member is kept in
                // mBeamMap under the element's StepId so that element actions can find it.
                mBeamMap.Add(beam.StepId, beam.ToIFC(model, conversion.mNodeMap[nodes[0].StepId], conversion.mNodeMap[nodes[1].StepId], mpsu));
            }
            // Loads come last because element actions look up members in mBeamMap, which only the
            // loop above fills.
            foreach (Nodal_Action na in conversion.mNodeActions)
                na.CreateIfcPointAction(db, conversion);
            foreach (Element_Action ea in conversion.mElementActions)
                ea.CreateIfcMember(db, conversion, mBeamMap);

            return model;
        }
        /// <summary>
        /// Writes the header, then one line per stored record from StringSTEP, then the footer, all
        /// under the invariant culture. Invalid file-name characters in the name part are replaced
        /// with '_', while the directory and extension are kept; FolderPath is set to that
        /// directory.
        /// </summary>
        public bool WriteFile(string filename)
        {
            StreamWriter sw = null;
            string folderName = Path.GetDirectoryName(filename);
            FolderPath = folderName;
            string fileName = Path.GetFileNameWithoutExtension(filename);
            foreach (char c in Path.GetInvalidFileNameChars())
                fileName = fileName.Replace(c, '_');
            sw = new StreamWriter(Path.Combine(FolderPath, fileName + Path.GetExtension(filename)));
            CultureInfo save = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            sw.Write(bhFileInfo(filename) + Environment.NewLine);
            foreach (BaseClassDSTV aa in this)
            {
                // Null entries, records whose StringSTEP throws and records that give empty text
                // are left out, and the write goes on with the next record.
                if(aa != null)
                {
                    try
                    {
                        string str = aa.StringSTEP();
                        if (!string.IsNullOrEmpty(str))
                            sw.WriteLine(str);
                    }
                    catch(Exception) { }
                }
            }
            sw.Write(bhFileEnd());
            sw.Close();
            // The caller's culture is restored after the stream is closed, and true is returned
            // whenever this point is reached.
            Thread.CurrentThread.CurrentCulture = save;
            return true;
        }
    }
}
