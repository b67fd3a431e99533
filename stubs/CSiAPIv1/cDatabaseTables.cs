// Stands in for the analysis program's API database tables (cSapModel.DatabaseTables): tables given for editing are kept, and applying them makes them the model's tables.
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>
    /// A table is an item of the model's "DatabaseTable" table, keyed by its table key, with its version, field keys and
    /// records (flat, row after row). Edits wait on the "DatabaseTableEdit" table until ApplyEditedTables. There are only the
    /// tables written this way.
    /// </summary>
    public class cDatabaseTables : SettingsPart
    {
        internal cDatabaseTables(cSapModel model) : base(model) { }

        ModelItem Table(string key) => Model.Table("DatabaseTable")[key];

        public int GetAllTables(ref int NumberTables, ref string[] TableKey, ref string[] TableName, ref int[] ImportType, ref bool[] IsEmpty)
        {
            ModelItem[] tables = Model.Table("DatabaseTable").Items.ToArray();
            NumberTables = tables.Length;
            TableKey = tables.Select(t => t.Name).ToArray();
            TableName = tables.Select(t => t.Name).ToArray();
            ImportType = new int[tables.Length];
            IsEmpty = tables.Select(t => t.Value("Records", 0, 0) == 0).ToArray();
            return 0;
        }

        /// <summary>The fields of a table are its field keys; they have no description or units and can all be imported.</summary>
        public int GetAllFieldsInTable(string TableKey, ref int TableVersion, ref int NumberFields, ref string[] FieldKey, ref string[] FieldName, ref string[] Description, ref string[] UnitsString, ref bool[] IsImportable)
        {
            ModelItem table = Table(TableKey);
            if (table == null)
                return 1;
            string[] fields = table.Value("Fields", 0, new string[0]);
            TableVersion = table.Value("Version", 0, 0);
            NumberFields = fields.Length;
            FieldKey = fields;
            FieldName = (string[])fields.Clone();
            Description = Enumerable.Repeat("", fields.Length).ToArray();
            UnitsString = (string[])Description.Clone();
            IsImportable = Enumerable.Repeat(true, fields.Length).ToArray();
            return 0;
        }

        public int GetTableForEditingArray(string TableKey, string GroupName, ref int TableVersion, ref string[] FieldsKeysIncluded, ref int NumberRecords, ref string[] TableData)
        {
            string[] all = new string[0];
            return GetTableForDisplayArray(TableKey, ref all, GroupName, ref TableVersion, ref FieldsKeysIncluded, ref NumberRecords, ref TableData);
        }

        /// <summary>The fields asked for that the table has, in the table's order; no fields asked for (or only empty keys) gives them all.</summary>
        public int GetTableForDisplayArray(string TableKey, ref string[] FieldKeyList, string GroupName, ref int TableVersion, ref string[] FieldsKeysIncluded, ref int NumberRecords, ref string[] TableData)
        {
            ModelItem table = Table(TableKey);
            if (table == null)
                return 1;
            string[] fields = table.Value("Fields", 0, new string[0]), data = table.Value("Data", 0, new string[0]);
            string[] wanted = (FieldKeyList ?? new string[0]).Where(f => !string.IsNullOrEmpty(f)).ToArray();
            int[] columns = Enumerable.Range(0, fields.Length).Where(c => wanted.Length == 0 || wanted.Contains(fields[c], System.StringComparer.OrdinalIgnoreCase)).ToArray();
            int records = table.Value("Records", 0, 0);
            TableVersion = table.Value("Version", 0, 0);
            FieldsKeysIncluded = columns.Select(c => fields[c]).ToArray();
            NumberRecords = records;
            TableData = Enumerable.Range(0, records).SelectMany(r => columns.Select(c => data[r * fields.Length + c])).ToArray();
            return 0;
        }

        /// <summary>Keeps the edited table until ApplyEditedTables; 1 when the data is shorter than the fields times the records.</summary>
        public int SetTableForEditingArray(string TableKey, ref int TableVersion, ref string[] FieldsKeysIncluded, int NumberRecords, ref string[] TableData)
        {
            int width = FieldsKeysIncluded?.Length ?? 0;
            if (string.IsNullOrEmpty(TableKey) || width == 0 || NumberRecords < 0 || (TableData?.Length ?? 0) < width * NumberRecords)
                return 1;
            ModelItem edit = Model.Table("DatabaseTableEdit").Add(TableKey);
            edit.Set("Version", TableVersion);
            edit.Set("Fields", (object)FieldsKeysIncluded);
            edit.Set("Records", NumberRecords);
            edit.Set("Data", (object)TableData.Take(width * NumberRecords).ToArray());
            return 0;
        }

        /// <summary>The edited tables replace the model's tables of the same keys; nothing is found wrong, and the log stays empty.</summary>
        public int ApplyEditedTables(bool FillImportLog, ref int NumFatalErrors, ref int NumErrorMsgs, ref int NumWarnMsgs, ref int NumInfoMsgs, ref string ImportLog)
        {
            ModelTable edits = Model.Table("DatabaseTableEdit"), tables = Model.Table("DatabaseTable");
            foreach (ModelItem edit in edits.Items.ToArray())
            {
                ModelItem table = tables.Add(edit.Name);
                table.Values.Clear();
                foreach (var value in edit.Values)
                    table.Set(value.Key, value.Value);
                edits.Remove(edit.Name);
            }
            NumFatalErrors = NumErrorMsgs = NumWarnMsgs = NumInfoMsgs = 0;
            ImportLog = "";
            return 0;
        }

        public int SetLoadPatternsSelectedForDisplay(ref string[] Name) => SelectForDisplay("LoadPatterns", Name);

        public int SetLoadCasesSelectedForDisplay(ref string[] Name) => SelectForDisplay("LoadCases", Name);

        public int SetLoadCombinationsSelectedForDisplay(ref string[] Name) => SelectForDisplay("LoadCombinations", Name);

        int SelectForDisplay(string key, string[] names)
        {
            Model.Table("DatabaseTableDisplay").Add("Selection").Set(key, (object)(names ?? new string[0]));
            return 0;
        }
    }
}
