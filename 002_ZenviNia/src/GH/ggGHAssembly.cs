/*
 * Hooks the plug-in into Grasshopper before its components load, and decides whether loading may
 * continue. The constructor publishes the singleton and runs a Rhino utility initialisation.
 * PriorityLoad runs its setup once: it registers category names, attaches the document monitor to
 * document add and remove events, applies scales from the active Rhino document and starts a Rhino
 * event watcher. It then requires a companion Rhino plug-in, identified by a GUID from the license
 * settings, to be loaded, and aborts otherwise.
 */
using ZenviNia.SolviFen;
using ZenviNia.GH.Structure;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.PlugIns;
using Rhino.Render;
using System;
using System.Windows.Forms;

namespace ZenviNia.GH {
    public class ggGHAssembly : GH_AssemblyPriority {
        /// <summary>
        /// secure turns true on the first PriorityLoad call, so later calls return Proceed without
        /// repeating the registration.
        /// </summary>
        internal bool _lnk = false, secure = false;
        public ggGHAssembly() {
            // Instance is assigned before init runs, so the static accessor is already set from
            // here on.
            ggGHAssembly.Instance = this;
            GGRhinoUtil lif = new GGRhinoUtil(null);
            string message = "";
            lif.init(ref message);
        }
        /// <summary>
        /// Created with the assembly; its handlers are attached to the document server only inside
        /// PriorityLoad.
        /// </summary>
        internal DocumentSolutionMonitor documentWatcher = new DocumentSolutionMonitor();
        public override GH_LoadingInstruction PriorityLoad() {
            if (secure)
                return GH_LoadingInstruction.Proceed;
            secure = true;
            try {
                Instances.ComponentServer.AddCategoryShortName(ggGHConstants.Category, ggGHConstants.Abbreviation);
                Instances.ComponentServer.AddCategorySymbolName(ggGHConstants.Category, 'A');
                GH_DocumentServer documentServer = Instances.DocumentServer;
                // Event wiring is skipped when no document server exists, but the checks below
                // still run.
                if (documentServer != null) {
                    documentServer.DocumentAdded += new GH_DocumentServer.DocumentAddedEventHandler(documentWatcher.DocumentAdded);
                    documentServer.DocumentRemoved += new GH_DocumentServer.DocumentRemovedEventHandler(documentWatcher.DocumentRemoved);
                }
                // Scales are applied only when a Rhino document is already open at load time.
                if(RhinoDoc.ActiveDoc != null)
                    SolviFen.SolviFen.setScales(RhinoDoc.ActiveDoc);
                RHINOEventWatcher rhinoWatcher = new RHINOEventWatcher();
                rhinoWatcher.activate();
                rhinoWatcher.activeDocChanged(true);
                Guid ggrhinoID = new Guid(LicenseSettings.pluginId);
                PlugIn.GetInstalledPlugInFolders();
                Rhino.PlugIns.PlugInInfo pi = PlugIn.GetPlugInInfo(ggrhinoID);
                // A missing plug-in record and one that is installed but not loaded both lead to
                // Abort.
                if (pi == null || !pi.IsLoaded) {
                    // In headless mode no message is printed or shown, but loading still aborts.
                    if (!RhinoApp.IsRunningHeadless) {
                        // Example: a null or empty Location gives an empty folder; otherwise the
                        // assembly's directory is used.
                        string folder = GetType().Assembly.Location == null || string.IsNullOrEmpty(GetType().Assembly.Location) ? "" : System.IO.Path.GetDirectoryName(GetType().Assembly.Location);
                        string sMessage = "<plug-in not loaded message start>" + ggGHConstants.AppName + "<plug-in not loaded message end>";
                        valleBex.printMessage(sMessage + "<separator>" + folder);
                        MessageBox.Show(sMessage);
                    }
                    return GH_LoadingInstruction.Abort;
                }
                return GH_LoadingInstruction.Proceed;
            }
            catch (Exception e) {
                // Any exception from the setup steps is shown with its stack trace, and control
                // then falls through to Abort below.
                MessageBox.Show("<load error message start>" + ggGHConstants.AppName + "<load error message middle>" + e.Message + "<separator>" + e.StackTrace);
            }
            return GH_LoadingInstruction.Abort;
        }
        static ggGHAssembly _Instance;
        public static ggGHAssembly Instance { get { return _Instance; } private set { _Instance = value; } }
    }
    /// <summary>
    /// Supplies the icon, name and metadata Grasshopper shows for the assembly; Version and
    /// AssemblyVersion both come from the same constant.
    /// </summary>
    public class sdrGHBanner : GH_AssemblyInfo {
        public override System.Drawing.Bitmap Icon { get { return Properties.Resources.sgr; } }
        public override string Description {get { return "<assembly description>"; }} public override string Name {get {return ggGHConstants.AppName;}} public override string Version {get {return ggGHConstants.Version;}} public override string AssemblyVersion {get {return ggGHConstants.Version;}} public override string AuthorContact {get {return "<author contact>";}} public override string AuthorName { get { return "<author name>"; } }
    }
}
