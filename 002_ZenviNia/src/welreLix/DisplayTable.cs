/*
 * Reads a model display table for chosen load cases and combinations and turns each returned row
 * into a SAPLibrarySectionProp in mSecProps. ReadCase and ReadCases set the display selection,
 * fetch the flat result array, match its columns to fields in mReturnContext by key, and copy cell
 * values row by row. GroupName is passed to the fetch call, and CaseName keeps the first requested
 * name.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace welreLix
{
    internal class DisplayTable : SAPLibrarySection
    {
        internal string CaseName;
        internal string GroupName = "";
        public DisplayTable(DisplayTable other) : base(other)
        {
            GroupName = other.GroupName;
            CaseName = other.CaseName;
        }
        public DisplayTable(cSapModel sapModel, string tableKey) : base(sapModel, tableKey, tableKey)
        {
            GroupName = "";
        }
        public DisplayTable(cSapModel sapModel, string tableKey, string groupName) : base(sapModel, tableKey, groupName)
        {
            GroupName = "";
        }
        /// <summary>
        /// Reads one case or combination with resetPatterns false, so no rows are dropped.
        /// </summary>
        public void ReadCase(string name, bool bLoadPattern)
        {
            ReadCases(new List<string>(), new List<string> { name }, new List<bool> { bLoadPattern }, false);
        }

        /// <summary>
        /// isCS needs an entry for each name in rgCS: true sends the name to the combination list
        /// and false to the case list. When rgCS is empty, the display selection is left as it was
        /// before the call.
        /// </summary>
        public void ReadCases(List<string> rgPatternStrings, List<string> rgCS, List<bool> isCS, bool resetPatterns)
        {
            string[] Load = new string[0], FieldsKeysIncluded = new string[0];
            string[] TableData = new string[0];
            int ret = 0;
            if (rgCS.Count > 0)
                CaseName = rgCS[0];

            List<string> caseNames = new List<string>();
            List<string> comboNames = new List<string>();
            int nPatterns;
            List<SAPLibrarySectionField> records;
            for (int i = 0; i < rgCS.Count; i++)
            {
                if (isCS[i])
                    comboNames.Add(rgCS[i]);
                else
                    caseNames.Add(rgCS[i]);
            }
            if (caseNames.Count > 0 || comboNames.Count > 0)
            {
                // Load patterns are always set to a single empty name, and an empty case or
                // combination list is also sent as one empty string rather than an empty array.
                string[] PatternName = new string[] { "" };
                ret = mSAPModelDelegate.DatabaseTables.SetLoadPatternsSelectedForDisplay(ref PatternName);
                string[] CaseName = caseNames.Count > 0 ? caseNames.ToArray() : new string[] { "" };
                ret = mSAPModelDelegate.DatabaseTables.SetLoadCasesSelectedForDisplay(ref CaseName);
                string[] ComboName = comboNames.Count > 0 ? comboNames.ToArray() : new string[] { "" };
                ret = mSAPModelDelegate.DatabaseTables.SetLoadCombinationsSelectedForDisplay(ref ComboName);
            }

            int NumberRecords = 0;
            ret = mSAPModelDelegate.DatabaseTables.GetTableForDisplayArray(mSheetName, ref Load, GroupName, ref mIndex, ref FieldsKeysIncluded, ref NumberRecords, ref TableData);

            getSectionFields();

            // TableData is row-major, with one cell per included field, so record i, field j is at
            // i * nPatterns + j; with 4 fields, record 2 starts at index 8.
            nPatterns = FieldsKeysIncluded.Length;
            records = new List<SAPLibrarySectionField>();
            for (int i = 0; i < nPatterns; i++)
            {
                string k = FieldsKeysIncluded[i];
                // A null entry keeps column positions aligned for empty keys and for keys with no
                // field in mReturnContext (compared ignoring case); those columns are skipped when
                // copying.
                if (string.IsNullOrEmpty(k))
                    records.Add(null);
                else
                {
                    SAPLibrarySectionField ro = mReturnContext.Where(o => string.Compare(o.mKey, k, true) == 0).FirstOrDefault();
                    records.Add(ro);
                }
            }

            // Rows are copied only when the fetch returned 0; otherwise mSecProps is unchanged,
            // though the selection and getSectionFields have already run.
            if (ret == 0)
            {
                for (int i = 0; i < NumberRecords; i++)
                {
                    bool skipCaseRecord = false;
                    SAPLibrarySectionProp rw = new SAPLibrarySectionProp(this);
                    int rowIndex = i * nPatterns;
                    for (int j = 0; j < nPatterns; j++)
                    {
                        int index = rowIndex + j;
                        // With resetPatterns, the first column of each row is tested, and the
                        // whole row is dropped when skipCase matches it.
                        if (resetPatterns && j == 0)
                        {
                            skipCaseRecord = skipCase(TableData[index]);
                            if (skipCaseRecord)
                                break;
                        }
                        SAPLibrarySectionField ro = records[j];
                        if (ro != null)
                        {
                            string value = TableData[index];
                            rw[ro.mKey] = value;
                        }
                    }
                    if(!skipCaseRecord)
                        mSecProps.Add(rw);
                }
            }
        }

        /// <summary>
        /// True when val equals LinStatic or LinModal, ignoring case; any other value, including
        /// null, gives false.
        /// </summary>
        bool skipCase(string val)
        {
            bool ret = false;
            if (string.Compare(val, "LinStatic", true) == 0)
                ret = true;
            else if (string.Compare(val, "LinModal", true) == 0)
                ret = true;
            return ret;
        }
    }
}
