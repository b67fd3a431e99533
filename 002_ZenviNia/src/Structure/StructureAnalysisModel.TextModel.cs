using System;
using System.Collections.Generic;
using System.IO;

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        /// <summary>
        /// Extensions of the analysis program's text models, read here without the program.
        /// </summary>
        internal static string[] textModelExtensions = { ".$2k", ".s2k", ".b2k" };

        internal static bool isTextModelFile(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            foreach (string ext in textModelExtensions)
                if (string.Compare(extension, ext, true) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Reads a model file into this model (the file import, ggImportCSiBridge and the IFC
        /// conversion of a model file come here through readModel(path, ...)). A text model (.$2k,
        /// .s2k, .b2k) is read from the file itself; any other model file is opened in the analysis
        /// program and read from there by ImportSap, with its objects given status. Returns false,
        /// with a message in errors, when a text model is missing or cannot be read.
        /// </summary>
        internal bool readModel(StructObj.STATUS status, string filePath, ImportOptions options, List<string> errors)
        {
            if (!string.IsNullOrEmpty(filePath) && isTextModelFile(filePath))
            {
                if (readTextModel(filePath))
                    return true;
                errors.Add("Failed to read " + filePath);
                return false;
            }
            // An empty path reads the model open in the program.
            return ImportSap(status, filePath, options, errors);
        }

        /// <summary>
        /// Reads the analysis program's text model. The file holds tables: a heading line, then one
        /// record a line, and a blank line after the table. A line ending in the continuation
        /// character goes on in the next line, so the two are joined before the records are read.
        /// The units, material, load pattern and load case tables are read by readTextTables, and the joints,
        /// frames, areas and sections line by line by readTextRecords.
        /// </summary>
        internal bool readTextModel(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return false;
            // The lines are read here rather than through TextParsing.ReadLines, which takes its
            // encoding and line separators from the string table.
            List<string> lines = TextParsing.JoinContinuedLines(File.ReadAllLines(filePath));
            try
            {
                readTextTables(filePath);
            }
            catch (Exception e) { valleBex.printMessage(e.Message); }
            return readTextRecords(lines);
        }
    }
}
