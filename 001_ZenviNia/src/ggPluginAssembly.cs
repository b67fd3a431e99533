/*
 * Registers a Rhino file-import plug-in for .b2k data and hands all of its work to the GGRhinoUtil
 * singleton. Rhino loads it at startup. OnLoad builds a GGRhinoUtil around the plug-in and runs
 * its init, and later overrides reach that helper through GGRhinoUtil.Instance. The plug-in also
 * keeps a single string in the 3dm file: WriteDocument stores it under chunk version 1.0, and
 * ReadDocument reads it back in the same order.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

using Rhino;
using Rhino.FileIO;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino.Input.Custom;
using Rhino.Display;

namespace ZenviNia
{
    public class ggPluginAssembly : Rhino.PlugIns.FileImportPlugIn
    {
        /// <summary>
        /// Prefix for every command name except GGInterpret's; for example, strCmdPref + "Version"
        /// gives "welreLixVersion".
        /// </summary>
        internal static string strCmdPref = "welreLix";
        public static System.Guid mPlugInID = new System.Guid("02916f47-2a5b-4c6a-ae08-e739c66000b8");
        internal static string mName = "alveLor";
        internal static string abrev = "CSIBridge";
        internal static string mExt = ".b2k";
        internal static string fileDesc = "CSIBridge Data (*.b2k)";
        internal static string dlgFileDesc = "CSIBridge Data (*.b2k)|*.b2k";
        /// <summary>
        /// Evaluates to "ggCSIBridge".
        /// </summary>
        internal static string mSSITAG = "gg" + abrev;
        internal static string mLicRequest = strCmdPref + "ZZLicenseRequest";
        /// <summary>
        /// Read from the running assembly's metadata when the type initializes, so it is separate
        /// from ggAssemblyInfo.mVersion.
        /// </summary>
        internal static string mVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        internal static bool mInit = true;
        public override Rhino.PlugIns.PlugInLoadTime LoadTime
        {
            // AtStartup makes Rhino call OnLoad when Rhino starts, rather than waiting for first
            // use.
            get { return Rhino.PlugIns.PlugInLoadTime.AtStartup; }
        }
        protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string errorMessage)
        {
            try
            {
                GGRhinoUtil t = new GGRhinoUtil(this);
                // The load result comes from init, and errorMessage is passed by reference so init
                // can report a reason.
                return t.init(ref errorMessage);
            }
            catch (Exception e)
            {
                errorMessage = "Exception " + mName + " " + e.Message;
            }
            return LoadReturnCode.Success;
        }
        protected override void OnShutdown()
        {
            GGRhinoUtil.Instance.unload();
            return;
        }
        protected override Rhino.PlugIns.FileTypeList AddFileTypes(Rhino.FileIO.FileReadOptions options)
        {
            Rhino.PlugIns.FileTypeList types = new Rhino.PlugIns.FileTypeList();
            string extensionName = "";
            string strFileType = "";
            // AddFileType returns the extension and fills strFileType with the description through
            // its ref parameter. Only one entry is added to the list.
            extensionName = GGRhinoUtil.Instance.AddFileType(ref strFileType);
            types.AddFileType(extensionName, strFileType);
            return types;
        }
        protected override bool ReadFile(string filename, int index,
                                         Rhino.RhinoDoc doc, Rhino.FileIO.FileReadOptions options)
        {
            // Always passes true for the flag that GGInterpret sets from its run mode.
            return GGRhinoUtil.Instance.openModel(doc, filename, true);
        }
        protected override bool ShouldCallWriteDocument(Rhino.FileIO.FileWriteOptions options)
        {
            // Saving as file version 2 or 3, or saving selected objects only, stores none of the
            // plug-in's document data.
            if (options.FileVersion == 2 || options.FileVersion == 3)
                return false;
            if (options.WriteSelectedObjectsOnly)
                return false;
            return true;
        }
        protected override void WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions options)
        {
            string content = GGRhinoUtil.Instance.writeDoc();
            // Nothing is written when writeDoc returns null or an empty string.
            if (!string.IsNullOrEmpty(content))
            {
                archive.Write3dmChunkVersion(1, 0);
                archive.WriteString(content);
            }
        }
        protected override void ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options)
        {
            int majorVersion = 0;
            int minorVersion = 0;
            try
            {
                // The version has to be read first to step past the chunk header written by
                // Write3dmChunkVersion. Its values are not checked.
                archive.Read3dmChunkVersion(out majorVersion, out minorVersion);
                string content = archive.ReadString();
                if (!string.IsNullOrEmpty(content))
                    GGRhinoUtil.Instance.ReadDocument(content);
            }
            catch (Exception)
            { }
        }

        public override object GetPlugInObject()
        {
            // An empty Guid is passed by reference to GetPlugInObjectInterface, and the object it
            // returns is what other code receives from GetPlugInObject.
            Guid id = Guid.Empty;
            return GGRhinoUtil.GetPlugInObjectInterface(ref id);
        }
    }
}
