/*
 * Wraps one editable model database table: it loads the field definitions and current rows, holds
 * rows in mSecProps as SAPLibrarySectionProp keyed by field key, and writes them back as a flat
 * array. Callers use EnsureRead before adding rows so that mReturnContext holds the column list.
 * They then edit rows with the find, add, insert and remove helpers and call WriteTable,
 * committing with ApplyEditedTables.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using System;
using System.Collections.Generic;

namespace welreLix
{
    internal class EditableTable : SAPLibrarySection
    {
        /// <summary>
        /// Set only when LoadTable reaches one of its success paths; EnsureRead checks it so the
        /// table is loaded at most once.
        /// </summary>
        private bool mLoaded;
        internal string[] FieldKeys = new string[0];
        public string GroupName = "";

        public EditableTable(EditableTable other) : base(other)
        {
            GroupName = other.GroupName;
        }
        public EditableTable(cSapModel sapModel, string tableKey) : base(sapModel, tableKey, tableKey)
        {
            GroupName = "";
        }

        /// <summary>
        /// Loading always runs before clearing, so with clearRecords true the field list is kept
        /// while the model's existing rows are dropped.
        /// </summary>
        public void ReadTable(bool clearRecords)
        {
            LoadTable();
            if (clearRecords)
                ClearRecords();
        }

        internal void LoadTable()
        {
            string[] tableData = new string[0];
            string[] fieldsIncluded = new string[0];
            int numberFields = 0;
            string[] fieldKeys = new string[0];
            string[] fieldNames = new string[0];
            string[] descriptions = new string[0];
            string[] units = new string[0];
            bool[] importable = new bool[0];
            // Descriptions, units and importable flags come from this call and are indexed in
            // parallel with whichever key list is used below.
            int fieldsResult = mSAPModelDelegate.DatabaseTables.GetAllFieldsInTable(mSheetName, ref mIndex, ref numberFields, ref fieldKeys, ref fieldNames, ref descriptions, ref units, ref importable);
            int numberRecords = 0;
            int result = mSAPModelDelegate.DatabaseTables.GetTableForEditingArray(mSheetName, GroupName, ref mIndex, ref fieldsIncluded, ref numberRecords, ref tableData);
            // An empty key anywhere in the editing result marks the result unusable, so the code
            // falls back to the full field list.
            foreach (string key in fieldsIncluded)
            {
                if (string.IsNullOrEmpty(key))
                {
                    result = 1;
                    break;
                }
            }
            // Success path: each included key becomes a field, and tableData is read row-major;
            // with 3 fields, record 2 reads tableData[6] through tableData[8].
            if (result == 0)
            {
                numberFields = fieldsIncluded.Length;
                for (int i = 0; i < fieldsIncluded.Length; i++)
                    mReturnContext.Add(new SAPLibrarySectionField("", fieldsIncluded[i], descriptions[i], units[i], importable[i], i));
                for (int r = 0; r < numberRecords; r++)
                {
                    SAPLibrarySectionProp record = new SAPLibrarySectionProp(this);
                    mSecProps.Add(record);
                    int rowIndex = r * fieldsIncluded.Length;
                    for (int j = 0; j < numberFields; j++)
                    {
                        string key = fieldsIncluded[j];
                        if (!string.IsNullOrEmpty(key))
                            record[key] = tableData[rowIndex + j];
                    }
                }
                mLoaded = true;
                return;
            }
            // Fallback: when the editing fetch failed but the field list succeeded, only fields
            // are loaded and no rows. When both calls fail nothing changes and mLoaded stays
            // false, so a later EnsureRead tries again.
            if (fieldsResult != 0)
                return;
            for (int i = 0; i < fieldKeys.Length; i++)
            {
                string key = fieldKeys[i];
                if (!string.IsNullOrEmpty(key))
                    mReturnContext.Add(new SAPLibrarySectionField("", key, descriptions[i], units[i], importable[i], i));
            }
            mLoaded = true;
        }

        private bool IsValidArray(string[] values)
        {
            if (values == null || values.Length == 0)
                return false;
            foreach (string value in values)
            {
                if (string.IsNullOrEmpty(value))
                    return false;
            }
            return true;
        }

        internal void EnsureRead(bool clearRecords)
        {
            if (!mLoaded)
                ReadTable(clearRecords);
        }

        /// <summary>
        /// Compares case-sensitively and returns the first record whose value for key equals value.
        /// Records without that key are skipped, and null is returned when none match.
        /// </summary>
        public SAPLibrarySectionProp FindRecord(string key, string value)
        {
            foreach (SAPLibrarySectionProp record in mSecProps)
            {
                string existing;
                if (record.tryGetValue(key, out existing) && string.Compare(value, existing, false) == 0)
                    return record;
            }
            return null;
        }

        /// <summary>
        /// When no record matches, a new record is appended with only this one field set.
        /// </summary>
        public SAPLibrarySectionProp GetOrAddRecord(string key, string value)
        {
            SAPLibrarySectionProp record = FindRecord(key, value);
            if (record != null)
                return record;
            record = new SAPLibrarySectionProp(this);
            mSecProps.Add(record);
            record[key] = value;
            return record;
        }

        internal SAPLibrarySectionProp InsertRecord(int index)
        {
            SAPLibrarySectionProp record = new SAPLibrarySectionProp(this);
            mSecProps.Insert(index, record);
            return record;
        }

        internal SAPLibrarySectionProp AddRecord()
        {
            SAPLibrarySectionProp record = new SAPLibrarySectionProp(this);
            mSecProps.Add(record);
            return record;
        }

        /// <summary>
        /// Removes every record whose value for the field is not in keys, and keeps records that
        /// lack the field. Walking from the end lets RemoveAt run without skipping the next
        /// element. A null field leaves the list as it is.
        /// </summary>
        internal void KeepRecords(SAPLibrarySectionField field, HashSet<string> keys)
        {
            if (field == null)
                return;
            for (int i = mSecProps.Count - 1; i >= 0; i--)
            {
                string value;
                if (mSecProps[i].tryGetValue(field.mKey, out value) && !keys.Contains(value))
                    mSecProps.RemoveAt(i);
            }
        }

        /// <summary>
        /// The reverse of KeepRecords: drops records whose value is in keys and keeps records that
        /// lack the field.
        /// </summary>
        internal void RemoveRecords(SAPLibrarySectionField field, HashSet<string> keys)
        {
            if (field == null)
                return;
            for (int i = mSecProps.Count - 1; i >= 0; i--)
            {
                string value;
                if (mSecProps[i].tryGetValue(field.mKey, out value) && keys.Contains(value))
                    mSecProps.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes index 0 once for each record counted at the start, which empties the list
        /// through RemoveRecord.
        /// </summary>
        internal void ClearRecords()
        {
            int count = mSecProps.Count;
            for (int i = 0; i < count; i++)
                RemoveRecord(0);
        }

        internal void RemoveRecord(int index)
        {
            mSecProps.RemoveAt(index);
        }

        internal bool WriteTable()
        {
            return WriteTable(false);
        }

        /// <summary>
        /// Returns false without calling the API when there are no records or no fields. Otherwise
        /// cells are flattened row by row in mReturnContext key order, and a missing value is
        /// written as an empty string; 2 records and 3 fields give a 6-element array.
        /// </summary>
        internal bool WriteTable(bool apply)
        {
            if (mSecProps.Count == 0)
                return false;
            List<string> fields = mReturnContext.ConvertAll(o => o.mKey);
            if (fields.Count == 0)
                return false;
            List<string> values = new List<string>();
            foreach (SAPLibrarySectionProp record in mSecProps)
            {
                foreach (string field in fields)
                {
                    string value;
                    if (record.tryGetValue(field, out value))
                        values.Add(value);
                    else
                        values.Add("");
                }
            }
            // A copy of mIndex is passed by reference, so the write call cannot change mIndex
            // itself.
            int tableVersion = mIndex;
            string[] data = values.ToArray();
            string[] fieldKeys = fields.ToArray();
            mSAPModelDelegate.DatabaseTables.SetTableForEditingArray(mSheetName, ref tableVersion, ref fieldKeys, mSecProps.Count, ref data);
            if (apply)
                ApplyEditedTables(mSAPModelDelegate);
            return true;
        }

        /// <summary>
        /// Commits all pending table edits on the model. The API's integer result is converted to
        /// bool, so zero gives false and any nonzero value gives true. The message counts and the
        /// import log are discarded.
        /// </summary>
        internal static bool ApplyEditedTables(cSapModel sapModel)
        {
            int numberFatalErrors = 0;
            int numberErrorMessages = 0;
            int numberWarningMessages = 0;
            int numberInfoMessages = 0;
            string importLog = "";
            return Convert.ToBoolean(sapModel.DatabaseTables.ApplyEditedTables(true, ref numberFatalErrors, ref numberErrorMessages, ref numberWarningMessages, ref numberInfoMessages, ref importLog));
        }

        /// <summary>
        /// Values 0 to 2; NonlinearTables passes Positive to the hinge table methods.
        /// </summary>
        public enum Direction
        {
            Positive = 0,
            Negative = 1,
            Both = 2,
        }
    }
}
