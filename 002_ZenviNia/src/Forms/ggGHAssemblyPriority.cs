/*
 * Sets up the library when Grasshopper loads it. The constructor checks the signing public key of
 * the assembly that holds ggPlugin and then initialises GGRhinoUtil, with the plugin object on a
 * match and with null otherwise. PriorityLoad then registers the category's short name and symbol,
 * hooks document add and remove events to m_ggRAP, starts the Rhino event watcher, and lets
 * loading proceed only when the Rhino plugin is loaded or the host runs headless.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZenviNia.SolviFen;

namespace ZenviNia.GH
{
    /// <summary>ZenviNia priority load</summary>
    public class ggGHAssemblyPriority : Grasshopper.Kernel.GH_AssemblyPriority
    {
        /// <summary>ZenviNia priority load</summary>
        public ggGHAssemblyPriority()
        {
            // Instance is assigned before any check, so it refers to this object whatever the
            // checks below find.
            Instance = this;

            bool trusted = false;
            string version = "";
            // When this file does not exist, the flag stays false and the fallback branch below
            // runs.
            string plugPath = typeof(ggPlugin).Assembly.Location;
            if (File.Exists(plugPath))
            {
                try
                {
                    string pk = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(plugPath).GetPublicKeyString();
                    string ggPublicKeyString = "00240000048000009400000006020000002400005253413100040000010001007BB52020241B23B9CE668AD1EFF850F8D70DAE994773B3D54B02241B49191065A73D77D561E192DAE28909D8BF542609A94518B30B1C61ABAB9387FFD956C7B7A37ED2F205BDF78F4885A6A43F1BF7098B8C9EA504191B05F971B877EC9749D7E85B10A29E42C48D838020F376098D0272A68832CE01E4E0A7EAE125CC39AD5A";
                    // Only an exact match with the stored key string initialises GGRhinoUtil with
                    // the plugin object.
                    if (string.Compare(pk, ggPublicKeyString) == 0)
                    {
                        trusted = true;
                        GGRhinoUtil ru = new GGRhinoUtil(ggPlugin.mPlugin);
                        ru.init(ref version);
                    }
                }
                catch {
                    // CreateFromSignedFile throws when the file carries no signature; on macOS the
                    // plugin object is used anyway, while elsewhere the flag stays false.
                    if (Rhino.Runtime.HostUtils.RunningOnOSX)
                    {
                        trusted = true;
                        GGRhinoUtil ru = new GGRhinoUtil(ggPlugin.mPlugin);
                        ru.init(ref version);
                    }
                }
            }
            if (!trusted)
            {
                // Without a match, initialisation still runs, but with no plugin object, and a
                // message is printed before LinkProvider is asked for its link.
                GGRhinoUtil ru = new GGRhinoUtil(null);
                ru.init(ref version);
                valleBex.printMessage("ZenviNia native dependencies not found" + System.Environment.NewLine + ggSupport.ticketGH + System.Environment.NewLine);

                var linkProvider = new LinkProvider();
                linkProvider.GetLink();
            }

        }
        /// <summary>Static instance of priority instance</summary>
        public static ggGHAssemblyPriority Instance { get; private set; }
        internal ggRhinoAssemblyPriority m_ggRAP = new ggRhinoAssemblyPriority();
        internal bool m_adding = false;
        internal bool m_setup = false;
        /// <summary>Initialisation process undertaken as part of Grasshopper loading</summary>
        public override Grasshopper.Kernel.GH_LoadingInstruction PriorityLoad()
        {
            if (m_setup)
                return Grasshopper.Kernel.GH_LoadingInstruction.Proceed;
            // The flag is set before the work inside try, so every later call returns Proceed at
            // once, even after an earlier call threw and returned Abort.
            m_setup = true;
            try
            {
                Grasshopper.Kernel.GH_ComponentServer ccs = Grasshopper.Instances.ComponentServer;
                ccs.AddCategoryShortName(ggGHInfo.GGshortcut, ggGHInfo.ggName);
                string ggshort = ggGHInfo.GGshortcut;
                ccs.AddCategorySymbolName(ggshort, 'A');

                Grasshopper.Kernel.GH_DocumentServer dc = Grasshopper.Instances.DocumentServer;
                if (dc != null)
                {
                    // The handlers belong to m_ggRAP, which is created with this object.
                    dc.DocumentAdded += new Grasshopper.Kernel.GH_DocumentServer.DocumentAddedEventHandler(m_ggRAP.documentAdded);
                    dc.DocumentRemoved += new Grasshopper.Kernel.GH_DocumentServer.DocumentRemovedEventHandler(m_ggRAP.documentRemoved);
                }
                
                
                if (Rhino.RhinoDoc.ActiveDoc != null)
                    SolviFen.SolviFen.setScales(Rhino.RhinoDoc.ActiveDoc);

                RHINOEventWatcher rew = new RHINOEventWatcher();
                rew.setup();
                rew.onEnableRhinoCache(true);
                // A missing or unloaded Rhino plugin stops interactive loading, but not headless
                // loading.
                Rhino.PlugIns.PlugInInfo pii = Rhino.PlugIns.PlugIn.GetPlugInInfo(ggRhinoInfo.ggPluginID);
                if (pii == null || !pii.IsLoaded)
                {
                    if (Rhino.RhinoApp.IsRunningHeadless)
                    {
                        string version = "";
                        // Headless runs write a note to the console only when initialisation
                        // fails, and proceed either way.
                        if (new GGRhinoUtil(null).init(ref version) != Rhino.PlugIns.LoadReturnCode.Success)
                            Console.WriteLine("ZenviNia native dependencies not found" + System.Environment.NewLine + ggSupport.ticketGH + System.Environment.NewLine + version);
                        return Grasshopper.Kernel.GH_LoadingInstruction.Proceed;
                    }
                    // An empty Location gives an empty folder here, because Path.GetDirectoryName
                    // is not called on it.
                    string rh = string.IsNullOrEmpty(this.GetType().Assembly.Location) ? "" : Path.GetDirectoryName(this.GetType().Assembly.Location);
                    string info = ("ZenviNia native dependencies (rhino.inside and Eto) not loaded." + System.Environment.NewLine + ggSupport.ticketGH + System.Environment.NewLine + "See nested loading directory at:");
                    valleBex.printMessage(info + System.Environment.NewLine + rh);
                    MessageBox.Show(info);
                    return Grasshopper.Kernel.GH_LoadingInstruction.Abort;
                }
                return Grasshopper.Kernel.GH_LoadingInstruction.Proceed;
            }
            catch (Exception ex)
            {
                // After the message, control falls through to the Abort below.
                MessageBox.Show("Unexpected exception occurred" + System.Environment.NewLine + ggSupport.ticketGH + System.Environment.NewLine + ex.Message + System.Environment.NewLine + ex.StackTrace);
            }
            return Grasshopper.Kernel.GH_LoadingInstruction.Abort;
        }
    }
}
