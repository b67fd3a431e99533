/*
 * Connects the plug-in to Rhino. One object, reached through the static Instance, holds the
 * plug-in, the current structure model and a document event watcher. The load step init does
 * several things in order. It sets up the options host, enables the highlight-list helper, starts
 * the event watcher and calls pelnoVan.initStructs. It then copies product files into a shared
 * Rhino data folder and moves a stored encrypted date forward to today. Any exception there
 * becomes a load error carrying its message. The other methods serve commands: license-gated IFC
 * export and import, opening analysis model files, document option text, support and license
 * requests, and typed get/set access to the plug-in's persistent settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Eto.Forms;
using Eto.Drawing;

using ZenviNia.Structure;
using ZenviNia.SolviFen;
using Licensing;

namespace ZenviNia
{
    public class GGRhinoUtil
    {
        /// <summary>
        /// Backs Instance. Each constructor call overwrites it, so Instance is the most recently
        /// built object.
        /// </summary>
        private static GGRhinoUtil mGGRhinoUtil;
        /// <summary>
        /// Replaced by openModel only after a file reads successfully. ConvertToIFC and
        /// convertFromIFC build their own models and leave this one alone.
        /// </summary>
        internal ZenviNia.Structure.StructureAnalysisModel model = new ZenviNia.Structure.StructureAnalysisModel();
        /// <summary>
        /// Started by doEventWatcherInit during init and turned off by disableEventWatcher.
        /// </summary>
        internal ZenviNia.SolviFen.RHINOEventWatcher eventWatcher = new ZenviNia.SolviFen.RHINOEventWatcher();
        /// <summary>
        /// Source of the persistent settings. When it is null, every GetSetting returns its default
        /// and every SetSetting does nothing.
        /// </summary>
        private Rhino.PlugIns.PlugIn mPlugin;
        public static GGRhinoUtil Instance { get { return mGGRhinoUtil; } private set { mGGRhinoUtil = value; } }
        public GGRhinoUtil(Rhino.PlugIns.PlugIn rcPlugin)
        {
			Instance = this;
			// Without a passed plug-in, the plug-in is looked up by the license settings' plug-in
			// id. If the object found isn't a PlugIn, the field stays null.
			if (rcPlugin != null) this.mPlugin = rcPlugin;
			else {
				object plug = Rhino.RhinoApp.GetPlugInObject(LicenseSettings.pluginId);
				this.mPlugin = plug as Rhino.PlugIns.PlugIn;
			}
            new LicenseValidator();
        }
        public Rhino.PlugIns.LoadReturnCode init(ref string errorMessage)
        {
            try
            {
                // The options host must exist before anything below reads
                // OptionsHost.Current.Options, including the stored date.
                OptionsHost.Current = new OptionsHost();
                OptionsHost.Current.Options = new MelmeBexOptions();
                // The first write runs ssiUtilListApply's static constructor, because the class
                // declares one, and that fills its command words. After both writes init is true,
                // so its list commands are enabled.
                ssiUtilListApply.init = false;
                ssiUtilListApply.init = true;
                Boolean doneInit = doEventWatcherInit();
                pelnoVan.initStructs();
                readProductRegistry();
                DateTime today = DateTime.Today;
                // The decrypted text is read as a four-digit year, a two-digit month, and the
                // remaining characters as the day. Text that is too short or not numeric throws,
                // and the catch below turns that into a load failure.
                string stored = ggEncryption.decrypt(OptionsHost.Current.Options.binary);
                DateTime storedDate = new DateTime(int.Parse(stored.Substring(0, 4)), int.Parse(stored.Substring(4, 2)), int.Parse(stored.Substring(6)));
                // Only a later day is written back. The stored date therefore only moves forward
                // and is never set back by an earlier system clock.
                if (today.CompareTo(storedDate) > 0)
                {
                    // Rebuilt in the same layout the parse above expects: the year padded to four
                    // digits, the month and day to two.
                    string newValue = today.Year.ToString("D4") + today.Month.ToString("D2") + today.Day.ToString("D2");
                    OptionsHost.Current.Options.binary = ggEncryption.encrypt(newValue);
                }
                return Rhino.PlugIns.LoadReturnCode.Success;
            }
            catch (Exception ex)
            {
                // Only the message goes back to the caller, and the result becomes
                // ErrorShowDialog.
                errorMessage = ex.Message;
            }
            return Rhino.PlugIns.LoadReturnCode.ErrorShowDialog;
        }
        public bool IsRunningOnOSX() => Rhino.Runtime.HostUtils.RunningOnOSX;

        private void readProductRegistry()
        {
            try
            {
                // The destination folder is named after Rhino's major version under the
                // machine-wide application data folder; for major version 8 the last part is
                // Rhinoceros8.
                string productRegistryWritePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "McNeel", "Rhinoceros" + RhinoApp.Version.Major.ToString());
                string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // All file names come from the assembly's own name. For an assembly named A, A.xml
                // is copied as A.registry.xml, and A._ProductID.txt keeps its name.
                string text = Path.GetFileNameWithoutExtension(location);
                string directoryName = Path.GetDirectoryName(location);
                string registryName = text + ".xml";
                string registryCopyName = text + ".registry.xml";
                string productIdName = text + "._ProductID.txt";
                string sourceFileName = Path.Combine(directoryName, registryName);
                string productIdFileName = Path.Combine(directoryName, productIdName);
                if (!File.Exists(productIdFileName))
                {
                    // If the product id file isn't found, a name with the text Rhinoceros removed
                    // is tried instead. The copy below still writes under the unchanged name.
                    productIdFileName = Path.Combine(directoryName, productIdName.Replace("Rhinoceros", ""));
                }
                if (File.Exists(sourceFileName))
                {
                    // Each copy overwrites an existing target and swallows its own errors. A
                    // failed registry copy doesn't stop the product id copy, and neither one fails
                    // plug-in loading.
                    try
                    {
                        if (!Directory.Exists(productRegistryWritePath))
                        {
                            Directory.CreateDirectory(productRegistryWritePath);
                        }
                        File.Copy(sourceFileName, Path.Combine(productRegistryWritePath, registryCopyName), true);
                    }
                    catch
                    {
                    }
                }
                if (File.Exists(productIdFileName))
                {
                    try
                    {
                        if (!Directory.Exists(productRegistryWritePath))
                        {
                            Directory.CreateDirectory(productRegistryWritePath);
                        }
                        File.Copy(productIdFileName, Path.Combine(productRegistryWritePath, productIdName), true);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        public void SaveAppSettings()
        {
            try
            {
                // The file path returned by the save is echoed to the command line. A failure is
                // printed with its stack trace instead of being thrown.
                string str = OptionsHost.Current.Options.SaveAppSettingsFile(AppStrings.kAppName);
                valleBex.printMessage("Settings saved: " + str);
            }
            catch (Exception ex)
            {
                valleBex.printMessage("Error Saving settings file: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        public bool unload()
        {
			// The analysis program is closed only when the bCloseApp option is set. Settings are
			// saved either way, and the result is always true.
			if (OptionsHost.Current.Options.bCloseApp) {
				StructureAnalysisModel.closeAnalysisProgram();
            }
            this.SaveAppSettings();
            return true;
        }

        public bool ConvertToIFC()
        {
	        // Either license check returning AAC is enough to continue.
	        if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.AAC && LicenseValidator.Current.ValidateAnalysisQuiet() != LicenseValidator.VALIDATE.AAC)
		        return false;
	        valleBex.printMessage("Reading from Grasshopper model");
	        StructureAnalysisModel GMmodel = new StructureAnalysisModel();
	        List<string> messages = new List<string>();
	        // The messages are printed even when the read fails, so the user sees why it stopped.
	        bool working = GMmodel.readModel("", new ImportOptions() { ImportForConversion = true, AttachToInstance=true }, messages);
	        foreach (string msg in messages) {
		        valleBex.printMessage(msg);
	        }
	        if(!working)
		        return false;

	        string saveFileName = ZenviNia.Ifc.UtilityIFC.SeekSavePath();
	        // A cancelled or empty save path ends the export with false before any conversion is
	        // done.
	        if (string.IsNullOrEmpty(saveFileName))
		        return false;

	        StructureAnalysisModel.ConvertToIfcOptions ifcOptions = new StructureAnalysisModel.ConvertToIfcOptions();
	        // The result is whatever WriteFile reports for the model converted under the
	        // Ifc4DesignTransfer view.
	        return GMmodel.convertToIfc(ZenviNia.Ifc.ModelView.Ifc4DesignTransfer, ifcOptions).WriteFile(saveFileName);
        }

        public bool convertFromIFC()
        {
	        // Same gate as ConvertToIFC: either check returning AAC lets the import go on.
	        if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.AAC && LicenseValidator.Current.ValidateAnalysisQuiet() != LicenseValidator.VALIDATE.AAC)
		        return false;
	        string errmsg = "Reading from Grasshopper model";
	        valleBex.printMessage(errmsg);
	        string filePath = ZenviNia.Ifc.UtilityIFC.SeekOpenPath();
	        if (string.IsNullOrEmpty(filePath))
		        return false;
	        ZenviNia.Ifc.DatabaseIfc db = new ZenviNia.Ifc.DatabaseIfc(filePath);
	        ZenviNia.Ifc.IfcContext context = db.Context;
	        // A file without an IfcContext can't yield a model, so the import stops here.
	        if (context == null) {
		        valleBex.printMessage("Could not find IfcContext in file");
		        return false;
	        }
	        ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions ifcOptions = new ZenviNia.Ifc.IfcStructuralAnalysisModel.ConvertFromIfcOptions(db.ScaleSI);

	        ZenviNia.Ifc.IfcProject project = context as ZenviNia.Ifc.IfcProject;
	        ZenviNia.Ifc.IfcStructuralAnalysisModel sam = null;
	        // Search order: first the analysis model under the root spatial element, otherwise the
	        // first one declared by the project. The loop below runs only when a root exists but
	        // yielded no model.
	        ZenviNia.Ifc.IfcSpatialElement rootStructure = project.RootElement();
	        if (rootStructure != null)
		        sam = rootStructure.FindStructAnalysisModel(false);
	        else
		        sam = project.Declares.SelectMany(x => x.RelatedDefinitions).OfType<ZenviNia.Ifc.IfcStructuralAnalysisModel>().FirstOrDefault();
	        // Fallback: takes the first analysis model found among the root's Database items.
	        if (sam == null && rootStructure != null) {
		        foreach (ZenviNia.Ifc.BaseClassIfc bc in rootStructure.Database) {
			        sam = bc as ZenviNia.Ifc.IfcStructuralAnalysisModel;
			        if (sam != null)
				        break;
		        }
	        }
	        // The toggle starts true exactly when an analysis model was found. AnalysisMembersOnly
	        // below takes its current value.
	        OptionToggle analysisOnly_option = new OptionToggle(sam != null, "FromAnalysisOnly", "FromCompleteModel");
	        if (sam != null) {
		        GetOption getOption = new GetOption();
		        getOption.AcceptNothing(true);
		        getOption.SetCommandPrompt("Extract All Structure or Analytical only");
		        if (sam != null)
			        getOption.AddOptionToggle("AnalytaicalOnly", ref analysisOnly_option);
	        }
	        ifcOptions.AnalysisMembersOnly = analysisOnly_option.CurrentValue;

	        StructureAnalysisModel GMmodel = new StructureAnalysisModel();
	        // Extraction fills a fresh model, and the plug-in's own model field isn't touched.
	        project.extractStructureAnalysis(GMmodel, ifcOptions);

	        StructureAnalysisModel.BakeOptions bOptions= new StructureAnalysisModel.BakeOptions();
	        string message = "";
	        // Any text returned in message counts as failure: it is printed and the method returns
	        // false.
	        GMmodel.bakeVirtual(bOptions, ref message);
	        if (!string.IsNullOrEmpty(message)) {
		        valleBex.printMessage(message);
		        return false;
	        }
	        return true;
        }


        public bool ReadDocument(string xmlString)
        {
            try
            {
                // An empty string leaves the current document options as they are.
                if (string.IsNullOrEmpty(xmlString))
                    return false;
                StructureModel.mDocOptions = new StructDocOptions(xmlString);
                // A zero point tolerance is replaced by 0.001, so the options never keep a zero
                // tolerance.
                if (StructureModel.mDocOptions.pointTol == 0) {
                    StructureModel.mDocOptions.pointTol = .001;

                }
            }
            catch(Exception)
            {
                // Text that fails to parse resets the options to those built from an empty string.
                // The result is false on every path; the effect lies in the replaced
                // StructureModel.mDocOptions.
                StructureModel.mDocOptions = new StructDocOptions("");
            }
            return false;
        }
        public string writeDoc()
        {
            try
            {
                // Any exception while writing the options yields an empty string.
                return StructureModel.mDocOptions.getXMLString();
            }
            catch(Exception) { }
            return "";
        }

        public string AddFileType(ref string extension)
        {
            // The extension comes back through the ref parameter, and the description comes back
            // as the result.
            extension =StructureAnalysisModel.saveAs;
            return StructureAnalysisModel.FileTypeDescription;
        }

        /// <summary>
        /// Reads an analysis program's text model file into the model and draws the model into the
        /// document. Without a file name the file is asked for: in a dialog when interactive, on the
        /// command line otherwise. Returns false when no file is given or the file can't be read.
        /// </summary>
        public bool openModel(RhinoDoc doc, string filename, bool interactive)
        {
            string path = filename;
            if (string.IsNullOrEmpty(path))
            {
                if (interactive)
                {
                    System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog() { CheckFileExists = true, Filter = LicenseSettings.modelFileFilter };
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return false;
                    path = dialog.FileName;
                }
                else if (RhinoGet.GetString("Model file", false, ref path) != Rhino.Commands.Result.Success)
                    return false;
            }
            if (!File.Exists(path))
            {
                valleBex.printMessage("File not found: " + path);
                return false;
            }
            // The scales come from the document's units, so the model is drawn in them.
            ZenviNia.SolviFen.SolviFen.setScales(doc);
            StructureAnalysisModel read = new StructureAnalysisModel();
            List<string> messages = new List<string>();
            bool working = read.readModel(path, new ImportOptions(), messages);
            foreach (string msg in messages)
                valleBex.printMessage(msg);
            if (!working)
                return false;
            // The model field is replaced only after a successful read, so a failed open keeps the
            // previous model.
            model = read;
            return model.drawModel(doc) == Rhino.Commands.Result.Success;
        }

        /// <summary>
        /// The object other programs script the plug-in through: the plug-in loaded under the id.
        /// An empty id stands for this plug-in, and its id is passed back.
        /// </summary>
        public static object GetPlugInObjectInterface(ref Guid id)
        {
            if (id == Guid.Empty)
                id = new Guid(LicenseSettings.pluginId);
            return Rhino.PlugIns.PlugIn.Find(id);
        }
        public int updateLicense()
        {
	        // Failure maps to 3 and success to 0.
	        bool success = LicenseValidator.Current.UpdateLicense();
	        if(!success)
		        return 3;
            return 0;
        }

        public Rhino.Commands.Result requestSupport()
        {
	        int iRhinoMajor = RhinoApp.ExeVersion;
	        int iRhinoMinor = RhinoApp.ExeServiceRelease;
	        string rhinoMajor = iRhinoMajor.ToString();
	        string rhinoMinor = iRhinoMinor.ToString();
	        string rhinoBuildDate = RhinoApp.BuildDate.ToString("yyyy-MM-dd");
	        string rhinoVersion = RhinoApp.Version.ToString();
	        // The version line combines the executable's major version and service release with
	        // the full version and the build date.
	        string strVersion = string.Format("Rhinoceros {0} SR {1}, version {2} built {3}", rhinoMajor, rhinoMinor, rhinoVersion, rhinoBuildDate);

	        string mailBody = "";
	        mailBody += "(please add details below this line)\n\n\n\n\n\n";
	        mailBody += "Library: " + ggGHConstants.AppName + ggGHConstants.Version.ToString() + "\n\n";
	        mailBody += "Rhino Version: " + strVersion + "\n\n";
	        mailBody += "Details of Issue:";
	        mailBody += "\n\n\n\n\n\n";

	        // The body is appended to the mailto URI as assembled, and the URI is started as a
	        // process.
	        System.Diagnostics.Process outlook = new System.Diagnostics.Process();
	        string strProc = "mailto:support@vendor.example?subject=Support%20Request";
	        strProc += "&body=" + mailBody;
	        outlook.StartInfo.FileName = strProc;
	        outlook.Start();

	        return Rhino.Commands.Result.Success;
        }

        public Rhino.Commands.Result requestLicense()
        {
	        // Always reports Success, whatever RequestLicense does.
	        LicenseValidator.RequestLicense();
            return Rhino.Commands.Result.Success;
        }

        public int disableEventWatcher()
        {
            // Works through the static Instance rather than this object. Returns 3 when
            // deactivation fails and 0 otherwise.
            if (!Instance.eventWatcher.deactivate())
                return 3;
            return 0;
        }
        internal bool doEventWatcherInit()
        {
            // activate() runs before activeDocChanged(true), and init calls this before reading the
            // product registry.
            this.eventWatcher.activate();
            this.eventWatcher.activeDocChanged(true);
            // Always true. init stores the result in doneInit without testing it.
            return true;
        }
        /// <summary>
        /// Reads a string setting. A missing key is written with the default, so later reads find
        /// it. Without a plug-in or settings object, nothing is stored and the default comes back.
        /// </summary>
        public string GetSetting(string key, string defaultValue)
        {
            PersistentSettings settings = null;
            if (this.mPlugin != null)
                settings = this.mPlugin.Settings;
            if (settings != null)
            {
                if (settings.TryGetString(key, out string result))
                    return result;
                settings.SetString(key, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Does nothing when there is no plug-in or settings object.
        /// </summary>
        public void SetSetting(string key, string value)
        {
            PersistentSettings settings = null;
            if (this.mPlugin != null)
                settings = this.mPlugin.Settings;
            if (settings != null)
                settings.SetString(key, value);
        }

        /// <summary>
        /// Same read-then-store-default pattern as the string form, for doubles.
        /// </summary>
        public double GetSetting(string key, double defaultValue)
        {
            PersistentSettings settings = null;
            if (this.mPlugin != null)
                settings = this.mPlugin.Settings;
            if (settings != null)
            {
                if (settings.TryGetDouble(key, out double result))
                    return result;
                settings.SetDouble(key, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Like the string setter, this does nothing without a settings object.
        /// </summary>
        public void SetSetting(string key, double value)
        {
            PersistentSettings settings = null;
            if (this.mPlugin != null)
                settings = this.mPlugin.Settings;
            if (settings != null)
                settings.SetDouble(key, value);
        }

        /// <summary>
        /// Boolean form of the same pattern: an absent key is stored as defaultValue, and that
        /// value is returned.
        /// </summary>
        public bool GetSetting(string key, bool defaultValue)
        {
            PersistentSettings settings = null;
            if (this.mPlugin != null)
                settings = this.mPlugin.Settings;
            if (settings != null)
            {
                if (settings.TryGetBool(key, out bool result))
                    return result;
                settings.SetBool(key, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Silently skipped when no settings object is available.
        /// </summary>
        public void SetSetting(string key, bool value)
        {
            PersistentSettings settings = null;
            if (this.mPlugin != null)
                settings = this.mPlugin.Settings;
            if (settings != null)
                settings.SetBool(key, value);
        }
    }
}
