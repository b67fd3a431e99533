// Stands in for the CAD host's plug-in classes (Rhino.PlugIns): loading, shutdown, file import and document data, called by a host program.
using System;
using System.Collections.Generic;
using System.IO;
using Rhino.FileIO;

namespace Rhino.PlugIns
{
    public enum LoadReturnCode
    {
        Success = 0,
        ErrorShowDialog = 1,
    }

    public enum PlugInLoadTime
    {
        AtStartup = 1,
        WhenNeeded = 2,
    }

    public class PlugInInfo
    {
        internal PlugInInfo(PlugIn plugIn)
        {
            Id = plugIn.Id;
            Name = plugIn.Name;
            IsLoaded = plugIn.IsLoaded;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public bool IsLoaded { get; private set; }
    }

    public class FileTypeList
    {
        readonly List<string> descriptions = new List<string>();
        readonly List<string> extensions = new List<string>();

        public FileTypeList() { }

        /// <summary>Returns the new type's index, which ReadFile is given back.</summary>
        public int AddFileType(string description, string extension)
        {
            descriptions.Add(description);
            extensions.Add(extension);
            return descriptions.Count - 1;
        }

        public IReadOnlyList<string> Descriptions { get { return descriptions; } }
        public IReadOnlyList<string> Extensions { get { return extensions; } }
    }

    /// <summary>
    /// A host loads a plug-in with Load, and calls its overridable parts through the public
    /// Call* methods and Shutdown.
    /// </summary>
    public abstract class PlugIn
    {
        static readonly List<PlugIn> plugIns = new List<PlugIn>();

        protected PlugIn()
        {
            Settings = new PersistentSettings();
        }

        public Guid Id { get; private set; }
        public string Name { get { return GetType().Assembly.GetName().Name; } }
        public bool IsLoaded { get; private set; }
        public PersistentSettings Settings { get; private set; }

        public virtual PlugInLoadTime LoadTime { get { return PlugInLoadTime.WhenNeeded; } }
        protected virtual LoadReturnCode OnLoad(ref string errorMessage) { return LoadReturnCode.Success; }
        protected virtual void OnShutdown() { }
        public virtual object GetPlugInObject() { return null; }
        protected virtual bool ShouldCallWriteDocument(FileWriteOptions options) { return false; }
        protected virtual void WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions options) { }
        protected virtual void ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options) { }

        /// <summary>
        /// Calls OnLoad under the given id. On success the plug-in counts as loaded and one of each
        /// command class in its assembly is made and registered.
        /// </summary>
        public LoadReturnCode Load(Guid id, out string errorMessage)
        {
            Id = id;
            plugIns.RemoveAll(p => p.Id == id);
            plugIns.Add(this);
            errorMessage = "";
            LoadReturnCode code = OnLoad(ref errorMessage);
            IsLoaded = code == LoadReturnCode.Success;
            if (IsLoaded)
                foreach (Type type in GetType().Assembly.GetTypes())
                    if (type.IsSubclassOf(typeof(Commands.Command)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                        Activator.CreateInstance(type);
            return code;
        }

        public void Shutdown()
        {
            if (!IsLoaded)
                return;
            OnShutdown();
            IsLoaded = false;
        }

        /// <summary>Asks ShouldCallWriteDocument, then calls WriteDocument; true when it was called.</summary>
        public bool CallWriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions options)
        {
            if (!ShouldCallWriteDocument(options))
                return false;
            WriteDocument(doc, archive, options);
            return true;
        }

        public void CallReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options)
        {
            ReadDocument(doc, archive, options);
        }

        public static PlugIn Find(Guid id) { return plugIns.Find(p => p.Id == id); }

        public static PlugIn FindByName(string name)
        {
            return plugIns.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Null for a plug-in the host has not given to Load.</summary>
        public static PlugInInfo GetPlugInInfo(Guid pluginId)
        {
            PlugIn found = Find(pluginId);
            return found == null ? null : new PlugInInfo(found);
        }

        /// <summary>The folders the loaded plug-ins' assemblies are in.</summary>
        public static string[] GetInstalledPlugInFolders()
        {
            List<string> folders = new List<string>();
            foreach (PlugIn plugIn in plugIns)
            {
                string location = plugIn.GetType().Assembly.Location;
                string folder = string.IsNullOrEmpty(location) ? null : Path.GetDirectoryName(location);
                if (folder != null && !folders.Contains(folder))
                    folders.Add(folder);
            }
            return folders.ToArray();
        }
    }

    public abstract class FileImportPlugIn : PlugIn
    {
        protected abstract FileTypeList AddFileTypes(FileReadOptions options);
        protected abstract bool ReadFile(string filename, int index, RhinoDoc doc, FileReadOptions options);

        public FileTypeList CallAddFileTypes(FileReadOptions options) { return AddFileTypes(options); }

        /// <summary>Reads the file into the document; index is the file type's index in the list AddFileTypes gave.</summary>
        public bool CallReadFile(string filename, int index, RhinoDoc doc, FileReadOptions options)
        {
            return ReadFile(filename, index, doc ?? RhinoDoc.ActiveDoc, options ?? new FileReadOptions());
        }
    }
}
