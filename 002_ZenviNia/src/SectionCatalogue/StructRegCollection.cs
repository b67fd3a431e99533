using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZenviNia.Structure.Props;

namespace ZenviNia.SectionCatalogue
{
    /// <summary>A region of the catalogue: its profile collections by name.</summary>
    public class StructRegCollection
    {
        internal string mStrTitle = "";
        internal Dictionary<string, StructPropCollection> profileList = new Dictionary<string, StructPropCollection>(StringComparer.OrdinalIgnoreCase);
        public string Title { get { return mStrTitle; } }

        internal StructRegCollection(string title)
        {
            mStrTitle = title;
        }
        internal void AddCollection(StructPropCollection collection)
        {
            profileList[collection.mName] = collection;
        }
        internal StructPropCollection GetCollection(string name)
        {
            StructPropCollection ans;
            return name != null && profileList.TryGetValue(name, out ans) ? ans : null;
        }
        /// <summary>Copies of the sections whose names the pattern matches.</summary>
        internal List<StructBaseProperties> FindSections(Regex regex)
        {
            List<StructBaseProperties> ans = new List<StructBaseProperties>();
            foreach (StructPropCollection collection in profileList.Values)
                foreach (KeyValuePair<string, StructBaseProperties> pair in collection.mSections)
                    if (regex.IsMatch(pair.Key))
                        ans.Add(copy(pair.Value));
            return ans;
        }
        /// <summary>
        /// A copy of the section of that name (case ignored) in the collection of that type, or
        /// in any collection when the type is empty or unknown; null when there is none.
        /// </summary>
        internal StructBaseProperties FindSection(string type, string name)
        {
            StructPropCollection collection = GetCollection(type);
            if (collection != null)
            {
                StructBaseProperties sp = collection.find(name);
                if (sp != null)
                    return copy(sp);
            }
            foreach (StructPropCollection c in profileList.Values)
            {
                StructBaseProperties sp = c.find(name);
                if (sp != null)
                    return copy(sp);
            }
            return null;
        }
        /// <summary>
        /// Name of the first I section whose depth and width are both within tol of the given
        /// one, or an empty string.
        /// </summary>
        internal string FindMatchingSection(StructIProperties section, double tol)
        {
            foreach (StructPropCollection collection in profileList.Values)
                foreach (KeyValuePair<string, StructBaseProperties> pair in collection.mSections)
                {
                    StructIProperties ip = pair.Value as StructIProperties;
                    if (ip != null && Math.Abs(ip.mh - section.mh) < tol && Math.Abs(ip.mb - section.mb) < tol)
                        return pair.Key;
                }
            return "";
        }
        /// <summary>
        /// Menu of the region: a submenu for each collection with an entry for each section, all
        /// sharing the one click handler.
        /// </summary>
        internal ToolStripMenuItem CreateMenuItem(EventHandler handler)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(mStrTitle);
            foreach (StructPropCollection collection in profileList.Values)
            {
                ToolStripMenuItem sub = new ToolStripMenuItem(collection.mName);
                foreach (string name in collection.mSections.Keys)
                    sub.DropDownItems.Add(name, null, handler);
                item.DropDownItems.Add(sub);
            }
            return item;
        }
        /// <summary>
        /// Writes every section's profile into the library's file; the sections are in metres
        /// and the file's length unit is unit millimetres (25.4 for inches).
        /// </summary>
        internal void ExportToIfc(ZenviNia.Ifc.IfcProjectLibrary library, double unit)
        {
            double scale = 1000 / unit;
            foreach (StructPropCollection collection in profileList.Values)
                foreach (KeyValuePair<string, StructBaseProperties> pair in collection.mSections)
                    pair.Value.GenerateIfc(library.Database, pair.Key, scale, new List<int>());
        }
        /// <summary>
        /// A copy for the caller, so later changes leave the catalogue entry alone; a type that
        /// Duplicate does not copy as itself is handed out as it is.
        /// </summary>
        private static StructBaseProperties copy(StructBaseProperties sp)
        {
            StructBaseProperties ans = sp.Duplicate();
            if (ans == null || ans.GetType() != sp.GetType())
                ans = sp;
            ans.mIsCatalogue = true;
            ans.Title = sp.Title;
            return ans;
        }
    }

    /// <summary>A named collection of catalogue sections, keyed by section name.</summary>
    public class StructPropCollection
    {
        internal string mName = "", mDescription = "";
        internal Dictionary<string, StructBaseProperties> mSections = new Dictionary<string, StructBaseProperties>(StringComparer.OrdinalIgnoreCase);

        internal StructPropCollection(string name, string description)
        {
            mName = name;
            mDescription = description;
        }
        internal void AddSection(StructBaseProperties section)
        {
            mSections[section.Title] = section;
        }
        internal StructBaseProperties find(string name)
        {
            StructBaseProperties ans;
            return name != null && mSections.TryGetValue(name, out ans) ? ans : null;
        }
    }
}
