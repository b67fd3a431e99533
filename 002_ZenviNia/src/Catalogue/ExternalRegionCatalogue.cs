/*
 * Loads XML-serialized region collections from matching files in a directory or, if none are
 * found, from embedded assembly resources, and turns each into a catalogue region collection.
 * FindSources must run before LoadCollections, because it fills Suffixs and may switch the loader
 * from directory to resource mode. CatalogueBase.load runs both steps in that order and stores
 * each converted collection under its Name. Collection<T> is a separate keyed tree that supports
 * recursive lookup, key listing and menu building.
 */
using ZenviNia.Structure;
using ZenviNia.SectionCatalogue;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace ZenviNia.Catalogue
{
    public abstract class Collection<T> where T : new()
    {
        /// <summary>
        /// Checks this node's own Items first, then searches nested collections depth-first in
        /// dictionary order and returns the first non-null match, or default(T) if nothing matches.
        /// </summary>
        public T Find(string key)
        {
            T ret;
            if (Items.TryGetValue(key, out ret))
                return ret;
            else
            {
                foreach (Collection<T> c in NestedCollections.Values)
                {
                    ret = c.Find(key);
                    if (ret != null)
                        return ret;
                }
            }
            return default(T);
        }
        /// <summary>
        /// Returns only the keys of direct child collections, with no item keys and no deeper
        /// levels.
        /// </summary>
        public List<string> FirstGenerationKeys()
        {
            return System.Linq.Enumerable.ToList<string>(NestedCollections.Keys);
        }
        /// <summary>
        /// Each nested collection becomes a submenu titled with its key, built recursively, and
        /// these submenus come before leaf entries for this node's items, which all share
        /// clickHandler. The returned root item has no text, so the caller must set it.
        /// </summary>
        internal System.Windows.Forms.ToolStripMenuItem BuildMenuItem(System.EventHandler clickHandler)
        {
            System.Windows.Forms.ToolStripMenuItem res = new System.Windows.Forms.ToolStripMenuItem();
            foreach (KeyValuePair<string, Collection<T>> obj in NestedCollections)
            {
                System.Windows.Forms.ToolStripMenuItem tsMenuItem = obj.Value.BuildMenuItem(clickHandler);
                tsMenuItem.Text = obj.Key;
                res.DropDownItems.Add(tsMenuItem);
            }
            foreach (string key in Items.Keys)
                res.DropDownItems.Add(key, null, clickHandler);
            return res;
        }
        /// <summary>
        /// Collects keys depth-first, with nested collections before this node's own items. The
        /// same key can appear more than once if it sits at several levels.
        /// </summary>
        public List<string> AllItemKeys()
        {
            List<string> results = new List<string>();
            foreach (Collection<T> c in NestedCollections.Values)
            {
                results.AddRange(c.AllItemKeys());
            }
            results.AddRange(Items.Keys);
            return results;
        }
        public Dictionary<string, Collection<T>> NestedCollections = new Dictionary<string, Collection<T>>();
        public Dictionary<string, T> Items = new Dictionary<string, T>();
    }
    public abstract class Serializer<T>
    {
        /// <summary>
        /// Builds a new XmlSerializer for typeof(T) on every call. Input that is not valid XML for
        /// T makes Deserialize throw, and the caller must handle that.
        /// </summary>
        public T Deserialize(string input)
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            using (StringReader sr = CreateStringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }
        /// <summary>
        /// Override point that lets subclasses change the text before it is parsed.
        /// </summary>
        public virtual StringReader CreateStringReader(string input)
        {
            return new StringReader(input);
        }
        public virtual string Serialize(T ObjectToSerialize)
        {
            // Uses the object's runtime type, so derived types are written with their own members.
            // A null argument throws.
            XmlSerializer xmlSerializer = new XmlSerializer(ObjectToSerialize.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, ObjectToSerialize);
                return textWriter.ToString();
            }
        }
    }
    public class CatalogueLoader<T> where T : IExternalRegionCollection
    {
        public string LoadDirectory;
        public string FilePrefix;
        public string FileSuffix;
        public bool EmbeddedResourseavailable;
        /// <summary>
        /// Set only when the constructor receives a non-empty directory, and FindSources can clear
        /// it to switch to resources.
        /// </summary>
        private bool loadFromDirectory;
        /// <summary>
        /// Holds full file paths returned by Directory.GetFiles, or manifest resource names,
        /// whichever source FindSources chose.
        /// </summary>
        public List<string> Suffixs = new List<string>();
        public ExternalRegionCatalogueFilter ExternalRegionFilter;
        public Serializer<T> Serializer;
        public CatalogueLoader(Serializer<T> serializer, ExternalRegionCatalogueFilter externalCatalogueFilter, string loadDirectory, string libraryPrefix, bool embeddedResourseavailable)
        {
            ExternalRegionFilter = externalCatalogueFilter;
            if (!string.IsNullOrEmpty(loadDirectory))
            {
                loadFromDirectory = true;
                LoadDirectory = loadDirectory;
            }
            FilePrefix = libraryPrefix;
            Serializer = serializer;
            EmbeddedResourseavailable = embeddedResourseavailable;
        }
        /// <summary>
        /// Sources with empty text are skipped. In directory mode, a failure while deserializing
        /// one file is reported and the loop moves on to the next file. In resource mode,
        /// deserialization exceptions pass up to the caller.
        /// </summary>
        internal virtual List<T> LoadCollections()
        {
            List<T> cs = new List<T>();
            foreach (string suffix in Suffixs)
            {
                string ss = suffix;
                if (loadFromDirectory)
                {
                    string input = ReadFile(ss);
                    if (!string.IsNullOrEmpty(input))
                    {
                        try
                        {
                            cs.Add(DeserializeCollection(input));
                        }
                        catch (Exception e)
                        {
                            valleBex.printMessage(e.Message);
                        }
                    }
                }
                else if (EmbeddedResourseavailable)
                {
                    string input = ReadResource(ss);
                    if (!string.IsNullOrEmpty(input))
                        cs.Add(DeserializeCollection(input));
                }
            }
            return cs;
        }
        /// <summary>
        /// Tries the directory first. If that gives nothing and embedded resources are allowed, it
        /// falls back to resource names that start with FilePrefix. For example, an empty directory
        /// with the embedded flag set yields resources only. Returns whether any source was found.
        /// </summary>
        internal bool FindSources()
        {
            if (loadFromDirectory)
                Suffixs = GetDirectoryFiles();
            if (Suffixs.Count == 0)
            {
                if (EmbeddedResourseavailable)
                {
                    loadFromDirectory = false;
                    Suffixs = GetResourceNames();
                }
            }
            return Suffixs.Count > 0;
        }
        private string SearchPattern()
        {
            return FilePrefix + StringResources.Get(172162) + FileSuffix;
        }
        internal virtual List<string> GetDirectoryFiles()
        {
            // Directory.GetFiles throws if LoadDirectory does not exist.
            return System.Linq.Enumerable.ToList<string>(System.IO.Directory.GetFiles(LoadDirectory, SearchPattern()));
        }
        internal virtual List<string> GetResourceNames()
        {
            Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
            _assembly.GetManifestResourceNames();
            return System.Linq.Enumerable.ToList<string>(System.Linq.Enumerable.Where<string>(_assembly.GetManifestResourceNames(), HasPrefix));
        }
        private static string ResourceFileName(string resourceName)
        {
            string[] ss = resourceName.Split(new char[] { '.' });
            return System.Linq.Enumerable.ElementAt<string>(ss, ss.Length - 2) + StringResources.Get(172123) + System.Linq.Enumerable.Last<string>(ss);
        }
        internal virtual T DeserializeCollection(string input)
        {
            return Serializer.Deserialize(input);
        }
        internal string ReadFile(string path)
        {
            return System.IO.File.ReadAllText(path);
        }
        /// <summary>
        /// A missing resource gives a null stream, so the StreamReader constructor throws. The
        /// exception is caught and reported, and the method returns an empty string, which
        /// LoadCollections then skips.
        /// </summary>
        internal string ReadResource(string resourceName)
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string ret = string.Empty;
            try
            {
                using (var stream = new System.IO.StreamReader(assembly.GetManifestResourceStream(resourceName)))
                {
                    ret = stream.ReadToEnd();
                }
            }
            catch (Exception)
            {
                valleBex.printMessage(StringResources.Get(172125));
            }
            return ret;
        }
        /// <summary>
        /// Case-insensitive under the current culture, and the prefix must start at index 0.
        /// </summary>
        private bool HasPrefix(string name)
        {
            return name.IndexOf(FilePrefix, StringComparison.CurrentCultureIgnoreCase) == 0;
        }
    }
    public abstract class CatalogueBase<T> where T : class, ICatalogueCollectionItem, new()
    {
        private List<string> names = new List<string>();
        public Dictionary<string, CatalogueRegionCollection<T>> RegionCollections = new Dictionary<string, CatalogueRegionCollection<T>>();
        public string Type
        {
            get { return GetType().ToString(); }
        }
        /// <summary>
        /// Adding to RegionCollections throws ArgumentException on a duplicate collection Name.
        /// Because the dictionary is never cleared, repeated calls add to it, and the return value
        /// also counts collections from earlier calls.
        /// </summary>
        public virtual bool load<U>(CatalogueLoader<U> loadInformation) where U : IExternalRegionCollection
        {
            if (loadInformation.FindSources() == false)
            {
                valleBex.printMessage(StringResources.Get(172513) + loadInformation.LoadDirectory);
                return false;
            }
            foreach (U c in loadInformation.LoadCollections())
            {
                CatalogueRegionCollection<T> crc = c.convert<T>(loadInformation.ExternalRegionFilter);
                RegionCollections.Add(crc.Name, crc);
            }
            if (RegionCollections.Count > 0)
                return true;
            return false;
        }
        /// <summary>
        /// The base search and mapping methods return empty lists, so subclasses that support
        /// lookup must override them.
        /// </summary>
        public virtual List<T> searchCatalogue(string Region, string Collection, string ItemName)
        {
            return new List<T>();
        }
        public virtual List<T> searchCatalogue(string Region, string ItemName)
        {
            return new List<T>();
        }
        public virtual List<T> searchCatalogue(string ItemName)
        {
            return new List<T>();
        }
        public virtual List<string> getMappingNames(bool extendedMapping)
        {
            return new List<string>();
        }
    }

    /// <summary>
    /// Groups named CatalogueCollection instances under one region, keyed by collection name.
    /// </summary>
    public class CatalogueRegionCollection<T> where T : class, ICatalogueCollectionItem, new()
    {
        public string Name = "";
        internal System.Collections.Generic.Dictionary<string, CatalogueCollection<T>> Collections = new System.Collections.Generic.Dictionary<string, CatalogueCollection<T>>();
        public CatalogueRegionCollection() { }
    }

    public class ExternalRegionCatalogueFilter
    {
    }

    /// <summary>
    /// Holds items keyed by name for one collection within a region.
    /// </summary>
    public class CatalogueCollection<T> where T : ICatalogueCollectionItem
    {
        public string Name = "";
        internal System.Collections.Generic.Dictionary<string, T> Items = new System.Collections.Generic.Dictionary<string, T>();
    }
}
