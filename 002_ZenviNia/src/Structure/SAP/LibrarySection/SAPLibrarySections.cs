/*
 * Reads SAP section library XML as PROPERTY_FILE data and builds Windows Forms menus from the
 * collection's keys. The text comes either from the top-level *.xml files of a directory or from
 * embedded resources of the executing assembly, and each text goes through
 * SAPSectionFileSerializer.Deserialize. The menu builders use the key lists and NestedCollections
 * from the Collection base class.
 */
namespace ZenviNia.Structure.SAP.LibrarySection
{
    using ZenviNia.Catalogue;
    using ZenviNia.Structure.SAP.LibrarySection;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using System.IO;
    using System.Reflection;
    /// <summary>
    /// Gives the base Serializer a plain StringReader over the whole input, so PROPERTY_FILE XML is
    /// parsed directly from a string.
    /// </summary>
    public class SAPSectionFileSerializer : Serializer<PROPERTY_FILE>
    {
        public override StringReader CreateStringReader(string input)
        {
            return new StringReader(input);
        }
    }
    public class SAPLibrarySections : Collection<SAPSectionLibrary>
    {
        private string getFilePattern()
        {
            return "*.xml";
        }
        public enum Nature { region, standard, materials }
        /// <summary>
        /// Defaults to region; only the Nature constructor changes it, so the directory and
        /// resource constructors keep region.
        /// </summary>
        internal Nature mNature = Nature.region;
        public SAPLibrarySections(Nature nature)
        {
            mNature = nature;
        }
        public SAPLibrarySections(string directory)
        {
            // A missing directory leaves the collection empty without raising an error.
            if(Directory.Exists(directory))
            {
                SAPSectionFileSerializer ser = new SAPSectionFileSerializer();
                string[] fs = Directory.GetFiles(directory, getFilePattern(), SearchOption.TopDirectoryOnly);
                for(int i = 0; i < fs.Length; ++i)
                {
                    string fi = fs[i];
                    ser.Deserialize(File.ReadAllText(fi));
                }
            }
        }
        public SAPLibrarySections(List<string> resourceNames)
        {
            SAPSectionFileSerializer ser = new SAPSectionFileSerializer();
            var assembly = Assembly.GetExecutingAssembly();
            foreach (string resourceName in resourceNames)
            {
                string content = string.Empty;
                // An unknown resource name yields a null stream and the StreamReader throws; the
                // message is printed and content stays empty, which is still passed to
                // Deserialize.
                try
                {
                    using (var stream = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
                        content = stream.ReadToEnd();
                }
                catch (Exception)
                {
                    valleBex.printMessage("Failed to load resource");
                }
                ser.Deserialize(content);
            }
        }
        
        internal ToolStripMenuItem getLibraryMenu(EventHandler handler)
        {
            ToolStripMenuItem temp = new ToolStripMenuItem("Manage Library .. ");
            // One dropdown entry per first-generation key, each wired to the same handler.
            foreach (string key in FirstGenerationKeys())
                temp.DropDownItems.Add(key, null, handler);
            return temp;
        }
        internal ToolStripMenuItem getItemMenu(string key, EventHandler handler)
        {
            ToolStripMenuItem temp = new ToolStripMenuItem("Manage Library ..");
            List<string> keys = new List<string>();
            // A null or empty key lists every item key; an unknown key leaves the menu without
            // entries.
            if(string.IsNullOrEmpty(key))
                keys = AllItemKeys();
            else
            {
                Collection<SAPSectionLibrary> col = null;
                if(NestedCollections.TryGetValue(key, out col))
                    keys = col.AllItemKeys();
            }
            foreach(var str in keys)
                temp.DropDownItems.Add(str, null, handler);
        
            return temp;
        }
    }
}
