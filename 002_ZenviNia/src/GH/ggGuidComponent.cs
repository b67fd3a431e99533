/*
 * Gives each component a list of generated GUIDs that stays stable across recomputes and file
 * saves. MinimizeData keeps the list with three cursors: the next index to hand out in the current
 * solution, the highest count in use, and the count when the string was last built. ggGuidComp
 * hands out ids through getGuid and rewinds the cursor in ClearData. Write stores the list in a
 * chunk named ggGHConstants.SubCategory, prefixed by the InstanceGuid, and Read accepts the list
 * only when that prefix matches. MinimizeUniqueIds trims each list to the ids its latest solution
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using alveLor;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Grasshopper.Kernel.Special;

/// <summary>
/// Holds the unique identifiers of a component and the iterators over them.
/// </summary>
internal class MinimizeData
{
    /// <summary>
    /// Index of the next GUID to return; ClearData sets it to 0, so a recompute returns the same
    /// ids in the same order.
    /// </summary>
    internal int mNewGuidIteratorData;
    /// <summary>
    /// Highest count of ids in use; Write serializes up to this index.
    /// </summary>
    internal int mLastGuidIteratorData;
    /// <summary>
    /// Value of mLastGuidIteratorData when mStringGuid was last built; any mismatch makes Write
    /// rebuild the string.
    /// </summary>
    internal int mSavedGuidIteratorData;
    /// <summary>
    /// Returns the stored GUID at the cursor and advances the cursor, appending a new GUID only at
    /// the list end. With list [a, b] and cursor 0, three calls give a, then b, then a new c.
    /// </summary>
    internal Guid nextGuid()
    {
        if (mNewGuidIteratorData == mListGuids.Count)
            mListGuids.Add(Guid.NewGuid());
        return mListGuids[mNewGuidIteratorData++];
    }
    internal void clear()
    {
        mSavedGuidIteratorData = mLastGuidIteratorData = mNewGuidIteratorData = 0;
        mListGuids.Clear();
        mStringGuid = "";
    }
    /// <summary>
    /// Drops the ids past the cursor: a list of 5 with cursor 3 keeps 3 ids, and
    /// mLastGuidIteratorData becomes 3. Zeroing mSavedGuidIteratorData makes the next Write rebuild
    /// the string whenever mLastGuidIteratorData is nonzero.
    /// </summary>
    internal void minimizeN()
    {
        mListGuids.RemoveRange(mNewGuidIteratorData, mListGuids.Count - mNewGuidIteratorData);
        mLastGuidIteratorData = mNewGuidIteratorData;
        mSavedGuidIteratorData = 0;
    }
    /// <summary>
    /// Ids joined with "_", without the InstanceGuid prefix that Write adds.
    /// </summary>
    internal string mStringGuid = "";
    internal List<Guid> mListGuids = new List<Guid>();
}

namespace ZenviNia.GH
{
    /// <summary>
    /// Provides all bases for all bridge import components.
    /// </summary>
    public abstract class ggGuidCompIFC: ggGuidComp
    {
        /// <summary>
        /// MinimizeUniqueIds trims only components of this class.
        /// </summary>
        public ggGuidCompIFC(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        { }
    }
    public abstract class ggGuidCompBCF : ggGuidComp
    {
        public ggGuidCompBCF(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        { }
    }
    public abstract class ggGuidComp : ggGHComp
    {
        /// <summary>
        /// Works like MinimizeData.nextGuid, but on an empty list it first records InstanceGuid in
        /// mGuidFirst, which marks this instance as owner so ClearData keeps the list.
        /// </summary>
        protected Guid getGuid()
        {
            if (mCMinimizer.mListGuids.Count == 0)
                mGuidFirst = InstanceGuid;
            if (mCMinimizer.mNewGuidIteratorData == mCMinimizer.mListGuids.Count)
                mCMinimizer.mListGuids.Add(Guid.NewGuid());
            return mCMinimizer.mListGuids[mCMinimizer.mNewGuidIteratorData++];
        }
        /// <summary>
        /// Returns the ids handed out in an earlier solution but not in this one. With
        /// mLastGuidIteratorData 5, cursor 3 and 5 stored ids, it returns the ids at indexes 3 and
        /// 4. If this solution used more ids, mLastGuidIteratorData rises to the cursor and the
        /// document is marked modified so the longer list gets saved.
        /// </summary>
        internal List<Guid> minimizeGuids()
        {
            List<Guid> lReturn = new List<Guid>();
            int istart = Math.Min(mCMinimizer.mLastGuidIteratorData, mCMinimizer.mListGuids.Count);
            for (int i = mCMinimizer.mNewGuidIteratorData; i < istart; ++i)
                lReturn.Add(mCMinimizer.mListGuids[i]);
            if (mCMinimizer.mNewGuidIteratorData > mCMinimizer.mLastGuidIteratorData)
            {
                mCMinimizer.mLastGuidIteratorData = mCMinimizer.mNewGuidIteratorData;
                OnPingDocument().Modified();
            }
            return lReturn;
        }
        public override void ClearData()
        {
            // A list started or read under another InstanceGuid is discarded, while the owner only
            // rewinds its cursor and reuses its ids.
            if (mGuidFirst != InstanceGuid)
                mCMinimizer.clear();
            mCMinimizer.mNewGuidIteratorData = 0;
            base.ClearData();
        }
        /// <summary>
        /// Instance GUID under which the current list was started or read; it stays Guid.Empty
        /// until getGuid or Read sets it.
        /// </summary>
        Guid mGuidFirst = Guid.Empty;

        internal MinimizeData mCMinimizer = new MinimizeData();
        
        /// <summary>
        /// Initializes a new instance of the ggGuidComp class.
        /// </summary>
        public ggGuidComp(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
          : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory)
        { }

        /// <summary>
        /// The stored text is "InstanceGuid_id0_id1_…", and the ids are added only when the leading
        /// GUID equals this InstanceGuid. Any exception is caught and its message printed via
        /// valleBex.printMessage, and the method returns true in every case.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            try
            {
                if (base.Read(reader))
                {
                    if (reader.ChunkExists(ggGHConstants.SubCategory))
                    {
                        GH_IReader chunk = reader.FindChunk(ggGHConstants.SubCategory);
                        if (chunk.ItemExists(@"guid"))
                        {
                            string[] items = chunk.GetString(@"guid").Split("_".ToCharArray());
                            int iCount = items.Length;
                            Guid.TryParse(items[0], out mGuidFirst);
                            if (InstanceGuid == mGuidFirst)
                            {
                                for (int i = 1; i < iCount; ++i)
                                    mCMinimizer.mListGuids.Add(new Guid(items[i]));
                            }
                            // Both counters take the restored count, so Write does not rebuild
                            // mStringGuid until the count changes.
                            mCMinimizer.mSavedGuidIteratorData = mCMinimizer.mLastGuidIteratorData = mCMinimizer.mListGuids.Count;
                        }
                    }
                }
            }
            catch (Exception ex) { valleBex.printMessage(ex.Message); }
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            if (mCMinimizer.mSavedGuidIteratorData != mCMinimizer.mLastGuidIteratorData)
            {
                mCMinimizer.mStringGuid = "";
                mCMinimizer.mSavedGuidIteratorData = mCMinimizer.mLastGuidIteratorData;
                if (mCMinimizer.mLastGuidIteratorData > 0)
                {
                    mCMinimizer.mStringGuid = mCMinimizer.mListGuids[0].ToString();
                    // Joins the ids from index 0 up to index mLastGuidIteratorData, capped by the
                    // list length. With mLastGuidIteratorData 2 and 5 stored ids, it writes
                    // indexes 0 to 2.
                    int iend = Math.Min(mCMinimizer.mLastGuidIteratorData + 1, mCMinimizer.mListGuids.Count);
                    for (int i = 1; i < iend; ++i)
                        mCMinimizer.mStringGuid += @"_" + mCMinimizer.mListGuids[i].ToString();
                }
            }
            // No chunk is written while the cached string is empty.
            if (!String.IsNullOrEmpty(mCMinimizer.mStringGuid))
            {
                GH_IWriter IO = writer.CreateChunk(ggGHConstants.SubCategory);
                IO.SetString(@"guid", InstanceGuid.ToString() + @"_" + mCMinimizer.mStringGuid);
            }
            return base.Write(writer);
        }
        
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Index", "I", "Number Of Unique Identifers To Create", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Ids", "I", "Ids", GH_ParamAccess.list);
        }
        /// <summary>
        /// Trims every ggGuidCompIFC in the document to the ids its latest solution used, then
        /// redraws the active canvas.
        /// </summary>
        public static void MinimizeUniqueIds(GH_Document doc)
        {            
            foreach (var x in doc.Objects)
            {
                GH_Component c = x as GH_Component;
                if (c == null)
                    continue;
                ggGuidCompIFC gsi = c as ggGuidCompIFC;
                if (gsi == null)
                    continue;
                gsi.mCMinimizer.minimizeN();
            }
            GH_Canvas canvas = Instances.ActiveCanvas;
            if (canvas != null)
                canvas.Refresh();
        }
        /// <summary>
        /// Lets the user pick a .gh or .ghx file and, in each command of its command stack, removes
        /// the OnRedo chunk nested inside the OnRedo chunk. It then writes the result to a second
        /// chosen path; a cancelled dialog or a failed read ends it without writing.
        /// </summary>
        public static void MinimizeUniqueIdsExternal()
        {
            GH_Archive archive = new GH_Archive();
            string sIFCFilter = @"Grasshopper files (*.gh;*.ghx)|*.gh;*.ghx";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = sIFCFilter;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;
            if (!archive.ReadFromFile(openFileDialog.FileName))
                return;
            GH_Chunk root = archive.GetRootNode;
            GH_Chunk document = root?.FindChunk("DefinitionObjects") as GH_Chunk;
            if (document == null)
                return;
            GH_Chunk m_command_stack = document.FindChunk("Command::CommandStack") as GH_Chunk;
            if (m_command_stack == null)
                return;
            Int32 m_command_count = m_command_stack.GetInt32("m_command_count");
            for (int i = 0; i < m_command_count; i++)
            {
                GH_Chunk command = m_command_stack.FindChunk("Command", i) as GH_Chunk;
                if (command == null)
                    continue;
                GH_Chunk m_on_redo = command.FindChunk("OnRedo") as GH_Chunk;
                if (m_on_redo == null)
                    continue;
                GH_Chunk m_on_redo0 = m_on_redo.FindChunk("OnRedo") as GH_Chunk;
                if (m_on_redo0 == null)
                    continue;
                m_on_redo.RemoveChunk(m_on_redo0);
            }
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = sIFCFilter;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            archive.WriteToFile(saveFileDialog1.FileName, true, false);
        }
    }
}
