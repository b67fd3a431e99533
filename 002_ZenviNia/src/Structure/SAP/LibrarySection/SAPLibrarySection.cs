/*
 * Wraps one table of the analysis model's database as a library section whose sheet name is the
 * table key. getSectionFields asks the model's DatabaseTables for that table's fields and appends
 * each one as a SAPLibrarySectionField to mReturnContext, which findFieldData and
 * findFieldDataIndex then search. Records are SAPLibrarySectionProp objects in mSecProps that hold
 * field-key/value strings, and findRecord scans them for one field's value. Record keys pass
 * through the owning section's mFieldAliases on both write and read, so aliases should be filled
 * before any record is written.
 */
using CSiAPIv1;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ZenviNia.Structure.SAP.LibrarySection
{
	internal class SAPLibrarySection
	{
		internal static string FileNameField = "FileName";
		internal static string SheetNameField = "SheetName";

		/// <summary>
		/// Copies references. mSecProps ends up as the same list object, so records added through
		/// either copy appear in both, while mReturnContext and mFieldAliases start empty.
		/// </summary>
		public SAPLibrarySection(SAPLibrarySection section)
		{
			mFileName = section.mFileName;
			mSheetName = section.mSheetName;
			mIndex = section.mIndex;
			mSAPModelDelegate = section.mSAPModelDelegate;
			mSecProps = section.mSecProps;
		}

		/// <summary>
		/// mIndex stays 0 until getSectionFields passes it by ref to the model.
		/// </summary>
		public SAPLibrarySection(cSapModel model, string fileName, string sheetName)
		{
			mSAPModelDelegate = model;
			mFileName = fileName;
			mSheetName = sheetName;
		}
		internal cSapModel mSAPModelDelegate;
		internal List<SAPLibrarySectionField> mReturnContext = new List<SAPLibrarySectionField>();
		internal List<SAPLibrarySectionProp> mSecProps = new List<SAPLibrarySectionProp>();
		internal Dictionary<string, string> mFieldAliases = new Dictionary<string, string>();
		#region Methods
		/// <summary>
		/// Returns false with an empty set when version is below 23 (for example 22.5) without
		/// querying the model, and also when DatabaseTables is null or GetAllTables returns
		/// nonzero. On success the set holds every key, and duplicate keys collapse.
		/// </summary>
		internal static bool getTableKeys(cSapModel model, double version, out HashSet<string> tableKeys)
		{
			tableKeys = new HashSet<string>();
			if (version < 23)
				return false;
			int count = 0;
			string[] tableNames = new string[0];
			int[] importTypes = new int[0];
			bool[] isEmpty = new bool[0];
			string[] keys = new string[0];
			cDatabaseTables tables = model.DatabaseTables;
			if (tables == null || tables.GetAllTables(ref count, ref keys, ref tableNames, ref importTypes, ref isEmpty) != 0)
				return false;
			foreach (string key in keys)
				tableKeys.Add(key);
			return true;
		}
		public void getSectionFields()
		{
			string[] fieldKeys = new string[0];
			string[] fieldNames = new string[0];
			string[] descriptions = new string[0];
			string[] units = new string[0];
			bool[] isImportable = new bool[0];
			int count = 0;
			// mIndex is passed by ref, so the model's call can overwrite it.
			mSAPModelDelegate.DatabaseTables.GetAllFieldsInTable(mSheetName, ref mIndex, ref count, ref fieldKeys, ref fieldNames, ref descriptions, ref units, ref isImportable);
			// Each call appends, so a second call duplicates every field. The loop runs over
			// fieldNames.Length and reads the other arrays at the same i, which gives each field
			// its position as mIndex.
			for (int i = 0; i < fieldNames.Length; i++)
			{
				SAPLibrarySectionField field = new SAPLibrarySectionField(fieldNames[i], fieldKeys[i], descriptions[i], units[i], isImportable[i], i);
				mReturnContext.Add(field);
			}
		}
		/// <summary>
		/// The bool from getTableKeys is ignored, because a failed call leaves the set empty and
		/// this returns false. The sheet-name match is case-sensitive.
		/// </summary>
		internal bool hasTable(double version)
		{
			HashSet<string> tableKeys = new HashSet<string>();
			getTableKeys(mSAPModelDelegate, version, out tableKeys);
			return tableKeys.Contains(mSheetName);
		}
		/// <summary>
		/// Fields are tried in list order, name first and then key, both ignoring case. The first
		/// field matching either one wins, and a field with an empty key can only match by name.
		/// </summary>
		public SAPLibrarySectionField findFieldData(string name)
		{
			foreach (SAPLibrarySectionField dataField in mReturnContext)
			{
				if (dataField.mName.ToLower() == name.ToLower())
					return dataField;
				if (!string.IsNullOrEmpty(dataField.mKey) && dataField.mKey.ToLower() == name.ToLower())
					return dataField;
			}
			return null;
		}
		/// <summary>
		/// Matches on key only and does not stop early, so the last match is returned. For example,
		/// keys "A" then "a" searched with "A" give 1, and no match gives -1.
		/// </summary>
		public int findFieldDataIndex(string key)
		{
			int i = -1;
			for (int j = 0; j < mReturnContext.Count; j++)
				if (mReturnContext[j].mKey.ToString().ToLower() == key.ToLower())
					i = j;
			return i;
		}
		/// <summary>
		/// Looks records up by the field's key, so aliases apply, and skips records lacking that
		/// key. The value comparison ignores case, and the first matching record is returned.
		/// </summary>
		public SAPLibrarySectionProp findRecord(SAPLibrarySectionField field, string value)
		{
			foreach (SAPLibrarySectionProp record in mSecProps)
			{
				if (!record.tryGetValue(field.mKey, out string recordValue))
					continue;
				if (string.Compare(recordValue, value, true) == 0)
					return record;
			}
			return null;
		}
		#endregion

		#region Fields
		internal string mFileName;
		internal string mSheetName;
		internal int mIndex;
		#endregion
	}

	internal class SAPLibrarySectionProp
	{
		private SAPLibrarySection mLibrary;
		private Dictionary<string, string> mPropertyValues = new Dictionary<string, string>();

		public SAPLibrarySectionProp(SAPLibrarySection library)
		{
			mLibrary = library;
		}

		/// <summary>
		/// Write-only indexer. A failed alias lookup sets resolvedKey to null, so it is reset to
		/// the raw key. With alias "W"→"Width", this["W"] = "3" stores under "Width", and writing
		/// the same key again overwrites.
		/// </summary>
		public virtual string this[string key]
		{
			set
			{
				string resolvedKey = key;
				if (mLibrary != null && !mLibrary.mFieldAliases.TryGetValue(key, out resolvedKey))
					resolvedKey = key;
				mPropertyValues[resolvedKey] = value;
			}
		}

		#region Methods
		/// <summary>
		/// A missing key yields "" rather than null, so callers can compare the value without a
		/// null check.
		/// </summary>
		public bool tryGetValue(string key, out string value)
		{
			string resolvedKey = key;
			if (mLibrary != null && !mLibrary.mFieldAliases.TryGetValue(key, out resolvedKey))
				resolvedKey = key;
			if (mPropertyValues.TryGetValue(resolvedKey, out value))
				return true;
			value = "";
			return false;
		}
		/// <summary>
		/// Returns a new list of the stored keys, which are the alias-resolved ones.
		/// </summary>
		public List<string> getKeys()
		{
			return mPropertyValues.Keys.ToList();
		}
		#endregion
	}

	internal class SAPLibrarySectionField
	{
		public SAPLibrarySectionField() { }
		public SAPLibrarySectionField(string fieldName, string fieldKey, string fieldDescription, string units, bool isImportable, int index)
		{
			mName = fieldName;
			mKey = fieldKey;
			mDescription = fieldDescription;
			mUnits = units;
			mIsImportable = isImportable;
			mIndex = index;
		}

		#region Methods
		public override string ToString()
		{
			// Empty parts are dropped with their separator. Key "t", name "Thickness" and an empty
			// description give "t - Thickness".
			return mKey + (string.IsNullOrEmpty(mName) ? "" : " - " + mName) + (string.IsNullOrEmpty(mDescription) ? "" : " - " + mDescription);
		}
		#endregion

		#region Fields
		internal bool mIsImportable;
		internal int mIndex;
		internal string mName = "";
		internal string mKey = "";
		internal string mDescription = "";
		internal string mUnits = "";
		#endregion
	}

	internal class SAPLibrarySectionFieldValue
	{
		internal SAPLibrarySectionField mField = new SAPLibrarySectionField();
		internal string mValue = "";

		public SAPLibrarySectionFieldValue() { }
		public SAPLibrarySectionFieldValue(SAPLibrarySectionField field, string value)
		{
			mField = field;
			mValue = value;
		}

		public override string ToString()
		{
			// Key "b" with value "2" gives "b = 2", and an empty value gives just "b".
			return mField.mKey + (string.IsNullOrEmpty(mValue) ? "" : " = " + mValue);
		}
	}
}
