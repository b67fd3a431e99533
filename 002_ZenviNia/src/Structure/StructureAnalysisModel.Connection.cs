/*
 * Connects this structural model to SAP2000 through the CSi API helper, opens model files in it,
 * pulls analysis results back and pushes model and design changes into it. The shared
 * myETABSObject holds the live connection, and mUnits holds the active unit system. launchAPI and
 * its wrappers (connectAPI, updateAnalysisModel, openAPI, importModel) fill myETABSObject, and
 * most other methods dereference it without a null check, so a connection must exist before they
 * run. openFile resets mUnits from the opened model's database units. setFactors turns mUnits into
 * the length and load multipliers used when sending geometry and loads, and extractResults turns
 * it into the unit names passed to result extraction. cleanExternalAfterImport strips objects
 * flagged EXTERNAL from the local lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rhino.Geometry;
using ZenviNia.Geometry;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;
using CSiAPIv1;

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        /// <summary>
        /// Returns one entry in results per extract, in the same order as extracts. A missing
        /// connection is relaunched first, and OLE warnings are switched off for the duration of
        /// the calls.
        /// </summary>
        internal bool extractResults(LicenseLevel license, bool noGUIWindow, List<Results.ResultsExtract> extracts, List<List<object>> results, ref string failMessage)
        {
            valleBex.warningsOLE(false);
            // A missing connection is relaunched with an empty path, so launchAPI falls back to
            // mApplicationPath or the install folder. A failed launch still leaves myETABSObject null, and the first
            // extract then throws.
            if (myETABSObject == null)
            {
                string message = "";
                launchAPI(license, "", noGUIWindow, ref message);
            }
            double loadFactor = 1, lengthFactor = 1;
            setFactors(mUnits, out lengthFactor, out loadFactor);
            // Units without a case here, including the default branch, keep "Force" and "Meter" as
            // the names passed to the extractors.
            string force = "Force", length = "Meter";
            switch (mUnits)
            {
                case UNITS.kgf_cm_C:
                    force = "KgF";
                    length = "Centimeter";
                    break;
                case UNITS.kgf_mm_C:
                    force = "KgF";
                    length = "Millimeter";
                    break;
                case UNITS.kgf_m_C:
                    force = "KgF";
                    length = "Meter";
                    break;
                case UNITS.kip_ft_F:
                    force = "Kip1";
                    length = "Foot";
                    break;
                case UNITS.kip_in_F:
                    force = "Kip1";
                    length = "Inch";
                    break;
                case UNITS.kN_cm_C:
                    force = "KN";
                    length = "Centimeter";
                    break;
                case UNITS.kN_m_C:
                    force = "KN";
                    length = "Meter";
                    break;
                case UNITS.kN_mm_C:
                    force = "KN";
                    length = "Millimeter";
                    break;
                case UNITS.lb_ft_F:
                    force = "Lb";
                    length = "Foot";
                    break;
                case UNITS.lb_in_F:
                    force = "Lb";
                    length = "Inch";
                    break;
                case UNITS.N_cm_C:
                    length = "Centimeter";
                    break;
                case UNITS.N_mm_C:
                    length = "Millimeter";
                    break;
                case UNITS.Ton_cm_C:
                    force = "Ton";
                    length = "Centimeter";
                    break;
                case UNITS.Ton_mm_C:
                    force = "Ton";
                    length = "Millimeter";
                    break;
                default: break;
            }
            // The type checks run in a fixed order, so an extract is handled by the first test it
            // matches. Line and 2D results come back as lists and are added as they are. Principal
            // stress and generic extracts are wrapped in a one-item list so every entry in results
            // is still a list.
            foreach (Results.ResultsExtract r in extracts)
            {
                Results.ResultsExtract1dForce r1d = r as Results.ResultsExtract1dForce;
                if (r1d != null)
                    results.Add(r1d.getResults(myETABSObject.SapModel, force, length));
                else
                {
                    Results.ResultsExtract2dPrincipalStress r2dP = r as Results.ResultsExtract2dPrincipalStress;
                    if (r2dP != null)
                        results.Add(new List<Object> { r2dP.extractResults(myETABSObject.SapModel) });
                    else
                    {
                        Results.ResultsExtract2d r2d = r as Results.ResultsExtract2d;
                        if (r2d != null)
                            results.Add(r2d.ExtractResults(myETABSObject.SapModel, force, length));
                        else
                            results.Add(new List<Object>() { r.extractResults(myETABSObject.SapModel, force, length) });
                    }
                }
            }
            valleBex.warningsOLE(true);
            return true;
        }
        /// <summary>
        /// Connects through launchAPI using the model file location, then shows the SAP2000 window.
        /// When open is true, a blank model is initialized in the current units. Any exception is
        /// logged with mApplicationPath, its message and stack trace go into failMessage, and the
        /// method returns false.
        /// </summary>
        internal bool updateAnalysisModel(LicenseLevel license, bool open, bool noGUIWindow, ref string failMessage)
        {
            try
            {
                // UNITS values sit one below the matching eUnits values, as in setFactors.
                eUnits un = (eUnits)((int)mUnits + 1);
                string filePath = GetFileLoc();
                launchAPI(license, filePath, noGUIWindow, ref failMessage);
                // launchAPI leaves myETABSObject null when every connection attempt failed, so
                // this is the only failure signal checked here.
                if (myETABSObject == null)
                    return false;
                if (open)
                    myETABSObject.SapModel.InitializeNewModel(un);
                myETABSObject.Unhide();
                return true;
            }
            catch (Exception e) { valleBex.printMessage("Failed to update Analysis Model through the API.\nModel = " + mApplicationPath); failMessage = e.Message + "\n" + e.StackTrace; }
            return false;
        }
        /// <summary>
        /// Connection attempts run in order: attach to a running instance, start the given
        /// executable, start by program id, then start from the install folder. Each later step
        /// runs only while myETABSObject is still null, and a started object with no SapModel counts as a
        /// failure.
        /// </summary>
        private bool launchAPI(LicenseLevel license, string filePath, bool attachToInstance, ref string failMessage)
        {
            // fileFound is set only when a concrete executable was resolved. It gates the second
            // connection attempt, which starts that exact file.
            bool fileFound = false;
            string exePath = "";
            string path = filePath;
            // With no path given, mApplicationPath is tried as the executable or its folder.
            if (string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(mApplicationPath))
                path = mApplicationPath;
            string programName = "SAP2000";
            if (!string.IsNullOrEmpty(path))
            {
                // The path may name the executable itself or its folder. For a folder, SAP2000.exe
                // inside it is expected. A path that is neither is only reported, and the later
                // attempts still run.
                if (File.Exists(path))
                {
                    exePath = path;
                    fileFound = true;
                }
                else if (!Directory.Exists(path))
                {
                    failMessage = "Filepath '" + AppName + "'\nnot found\n   " + path + "\n";
                    if (!string.IsNullOrEmpty(mApplicationPath))
                        failMessage = failMessage + "\nUsing model file path instead";
                    valleBex.printMessage(failMessage);
                }
                else
                {
                    exePath = Path.Combine(path, programName + ".exe");
                    if (!File.Exists(exePath))
                    {
                        failMessage = "Filepath '" + AppName + "'\nexecutable not found\n   " + exePath + "\n";
                        if (!string.IsNullOrEmpty(mApplicationPath))
                            failMessage = failMessage + "\nUsing model file path instead";
                        valleBex.printMessage(failMessage);
                    }
                    else
                        fileFound = true;
                }
            }
            // The runtime description is used only to word the failure message when the helper
            // cannot be created.
            string framework = RuntimeInformation.FrameworkDescription;
            bool isNetFramework = string.IsNullOrEmpty(framework) || framework.ToLower().Contains(".net framework");
            string versionName = "";
            double versionNumber = 0;
            cHelper helper = null;
            try
            {
                // The helper is needed for every connection step, so a failure here ends the
                // method before any attempt is made.
                helper = new Helper();
            }
            catch
            {
                helper = null;
            }
            if (helper == null)
            {
                if (!isNetFramework)
                {
                    failMessage = "Failed to create the API helper, the runtime is not .NET Framework";
                    return false;
                }
                failMessage = "Failed to create the API helper";
                return false;
            }
            if (attachToInstance)
            {
                valleBex.printMessage("Attaching to running instance of " + programName);
                try
                {
                    // Attaching only accepts an instance that already exposes a SapModel.
                    // Otherwise myETABSObject stays null and the next attempt runs.
                    cOAPI instance = helper.GetObject("CSI.SAP2000.API.SapObject");
                    if (instance != null && instance.SapModel != null)
                    {
                        myETABSObject = instance;
                        valleBex.printMessage("Attached to running instance of " + programName);
                    }
                    else
                        valleBex.printMessage("No running instance found of " + programName);
                }
                catch (Exception)
                {
                    valleBex.printMessage("Failed to retrieved running Analysis Model, instance of " + programName);
                    failMessage = "Failed to attach to running instance";
                }
            }
            if (myETABSObject == null)
            {
                if (fileFound)
                {
                    try
                    {
                        valleBex.printMessage("Starting " + AppName + " from " + exePath);
                        // The version query is only a probe on the new object. Its values are not
                        // used afterwards in this method.
                        myETABSObject = helper.CreateObject(exePath);
                        if (myETABSObject == null || myETABSObject.SapModel == null)
                            myETABSObject = null;
                        else
                            myETABSObject.SapModel.GetVersion(ref versionName, ref versionNumber);
                    }
                    catch (Exception)
                    {
                        myETABSObject = null;
                        failMessage = "Failed to start " + exePath;
                    }
                }
            }
            if (myETABSObject == null)
            {
                try
                {
                    // Starting by program id needs no path, so it is tried even when no executable
                    // was found.
                    myETABSObject = helper.CreateObjectProgID("CSI.SAP2000.API.SapObject");
                    if (myETABSObject == null || myETABSObject.SapModel == null)
                        myETABSObject = null;
                    else
                        myETABSObject.SapModel.GetVersion(ref versionName, ref versionNumber);
                }
                catch (Exception e)
                {
                    myETABSObject = null;
                    valleBex.printMessage("Failed to start from program id: " + e.Message.ToString());
                }
            }
            if (myETABSObject == null)
            {
                // Last attempt: the install folder from GetPath(). If SAP2000.exe is not there,
                // the method returns false at once, without the final message or retry.
                exePath = Path.Combine(GetPath(), programName + ".exe");
                if (!File.Exists(exePath))
                    return false;
                try
                {
                    valleBex.printMessage("Starting from installation folder " + exePath);
                    myETABSObject = helper.CreateObject(exePath);
                    if (myETABSObject == null || myETABSObject.SapModel == null)
                        myETABSObject = null;
                    else
                        myETABSObject.SapModel.GetVersion(ref versionName, ref versionNumber);
                }
                catch
                {
                    failMessage = "Failed to start " + exePath;
                }
            }
            // A LicenseLevel.txt is written only for the duration of ApplicationStart. Any
            // existing file is first moved to LicenseLevel.bak, and afterwards the temporary file
            // is deleted and the backup moved back. File errors at each step are swallowed, so a
            // failure here never stops the start.
            if (myETABSObject != null)
            {
                string licenseFile = "", backupFile = "";
                if (license != LicenseLevel.NOTDEFINED)
                {
                    string folder = exePath;
                    // When exePath is not an existing directory, the install folder from GetPath()
                    // supplies the folder name for the per-user settings path.
                    if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                        folder = GetPath();
                    if (Directory.Exists(folder))
                    {
                        string folderName = new DirectoryInfo(folder).Name;
                        licenseFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Computers and Structures", folderName, "LicenseLevel.txt");
                        if (File.Exists(licenseFile))
                        {
                            backupFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Computers and Structures", folderName, "LicenseLevel.bak");
                            if (File.Exists(backupFile))
                            {
                                try
                                {
                                    File.Delete(backupFile);
                                }
                                catch { }
                            }
                            try
                            {
                                File.Move(licenseFile, backupFile);
                            }
                            catch { }
                        }
                        try
                        {
                            // Underscores in the enum name become spaces, so a value such as A_B
                            // is written as "A B".
                            File.WriteAllText(licenseFile, license.ToString().Replace("_", " "));
                        }
                        catch { }
                    }
                }
                try
                {
                    // Start errors are ignored. The SapModel check further down decides success.
                    myETABSObject.ApplicationStart();
                }
                catch { }
                if (!string.IsNullOrEmpty(licenseFile))
                {
                    try
                    {
                        File.Delete(licenseFile);
                        if (!string.IsNullOrEmpty(backupFile))
                            File.Move(backupFile, licenseFile);
                    }
                    catch { }
                }
            }
            // A connection counts as made only if SapModel is still reachable after
            // ApplicationStart. Otherwise the object is dropped.
            if (myETABSObject != null)
            {
                if (myETABSObject.SapModel != null)
                    return true;
                myETABSObject = null;
            }
            else if (string.IsNullOrEmpty(filePath))
                return launchAPI(license, GetPath(), attachToInstance, ref failMessage);
            valleBex.printMessage("Could not connected to SAP2000" + (string.IsNullOrEmpty(exePath) ? "" : " " + exePath));
            return false;
        }
        /// <summary>
        /// Throws if myETABSObject is null, so call it only after a connection attempt has succeeded.
        /// </summary>
        internal bool isAPIConnected() { return myETABSObject.SapModel != null; }
        /// <summary>
        /// Imports the model into the local lists with EXTERNAL status, and only when opening the
        /// file in SAP2000 succeeded. The attach flag also reaches the import options.
        /// </summary>
        internal void loadResults(string s, bool attach, List<string> errors)
        {
            if (importModel(LicenseLevel.NOTDEFINED, attach, s))
                ImportSap(StructObj.STATUS.EXTERNAL, s, new ImportOptions() { AttachToInstance = attach }, errors);
        }
        /// <summary>
        /// Removes every object whose Status is EXTERNAL, list by list. Slots run from 1 through
        /// Last, so slot 0 is never examined.
        /// </summary>
        internal void cleanExternalAfterImport()
        {
            // Sections are cleared by nulling their slot at the object's own ID, not by the list's
            // delete call that the other lists use.
            int count = mData.mSections.Last + 1;
            for (int i = 1; i < count; i++)
            {
                SAPSect section = mData.mSections[i];
                StructPropSec prop = section;
                if (prop != null && prop.Status == StructObj.STATUS.EXTERNAL)
                    mData.mSections[prop.ID] = null;
            }
            count = mData.mAreaProps.Last + 1;
            // The other lists go through their own delete routines with false as the second
            // argument. Null slots are skipped in every loop.
            for (int i = 1; i < count; i++)
            {
                Struct2DProp prop = mData.mAreaProps[i];
                if (prop != null && prop.Status == StructObj.STATUS.EXTERNAL)
                    mData.mAreaProps.lockable_physdeleteByID(prop.ID, false);
            }
            count = mData.mFrames.Last + 1;
            for (int i = 1; i < count; i++)
            {
                SAPFrame frame = mData.mFrames[i];
                if (frame != null && frame.Status == StructObj.STATUS.EXTERNAL)
                    mData.DeleteFrame(frame, false);
            }
            count = mData.mSAPAreas.Last + 1;
            for (int i = 1; i < count; i++)
            {
                SAPArea area = mData.mSAPAreas[i];
                if (area != null && area.Status == StructObj.STATUS.EXTERNAL)
                    mData.RemoveArea(area, false);
            }
            count = mData.mJoints.Last + 1;
            for (int i = 1; i < count; i++)
            {
                StructNode sn = mData.mJoints[i];
                if (sn != null && sn.Status == StructObj.STATUS.EXTERNAL)
                    mData.RemoveJoint(sn.ID, false);
            }
            count = mData.mLoadPatterns.Last + 1;
            for (int i = 1; i < count; i++)
            {
                StructLoadCase slc = mData.mLoadPatterns[i];
                if (slc != null && slc.Status == StructObj.STATUS.EXTERNAL)
                    mData.mLoadPatterns.lockable_physdeleteByID(slc.ID, false);
            }
            count = mData.mLoadCases.Last + 1;
            for (int i = 1; i < count; i++)
            {
                StructAnalysisCase sac = mData.mLoadCases[i];
                if (sac == null)
                    continue;
                if (sac.Status == StructObj.STATUS.EXTERNAL)
                    mData.mLoadCases.lockable_physdeleteByID(sac.ID, false);
            }
        }
        /// <summary>
        /// Returns true whenever some instance is held afterwards. The failure text from launchAPI
        /// is discarded.
        /// </summary>
        internal bool connectAPI(LicenseLevel license, bool attach)
        {
            string filePath = GetFileLoc();
            string message = "";
            launchAPI(license, filePath, attach, ref message);
            return myETABSObject != null;
        }
        /// <summary>
        /// An empty path opens a file dialog, and cancelling returns false. The connection is made
        /// only if none exists, and any message from that attempt is printed.
        /// </summary>
        internal bool importModel(LicenseLevel license, bool attach, string filePath)
        {
            string path = filePath;
            if (string.IsNullOrEmpty(path))
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.CheckFileExists = true;
                dialog.Filter = csvFilter;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                path = dialog.FileName;
            }
            valleBex.warningsOLE(false);
            if (myETABSObject == null)
            {
                string message = "";
                // attach is passed in the noGUIWindow position, which updateAnalysisModel forwards
                // to launchAPI as the attach-to-instance flag.
                updateAnalysisModel(license, false, attach, ref message);
                if (!string.IsNullOrEmpty(message))
                    valleBex.printMessage(message);
            }
            return openFile(path);
        }
        /// <summary>
        /// Compares case-insensitively with the model already open in SAP2000. When they match, the
        /// file is not reopened and mUnits is not reread.
        /// </summary>
        private bool openFile(string path)
        {
            if (string.Compare(myETABSObject.SapModel.GetModelFilename(true), path, true) == 0)
                return true;
            // The API reports success as 0, so any other return is treated as a failed open.
            int ret = myETABSObject.SapModel.File.OpenFile(path);
            if (ret != 0)
            {
                valleBex.printMessage("Failed to open " + path);
                return false;
            }
            // The database unit name is parsed into the local UNITS enum by name. A name with no
            // matching member falls back to kN_m_C.
            if (!Enum.TryParse<UNITS>(myETABSObject.SapModel.GetDatabaseUnits().ToString(), out mUnits))
                mUnits = UNITS.kN_m_C;
            valleBex.printMessage(path + " opened in " + AppName + ".");
            valleBex.warningsOLE(true);
            return true;
        }
        /// <summary>
        /// Any path that is not an existing file, including null or empty, brings up the file
        /// dialog. Unlike importModel, this always goes through updateAnalysisModel before opening.
        /// </summary>
        internal void openModel(LicenseLevel license, bool attach, string filePath)
        {
            string path = filePath;
            if (!File.Exists(path))
            {
                OpenFileDialog dialog = new OpenFileDialog() { CheckFileExists = true, Filter = csvFilter };
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                path = dialog.FileName;
            }
            valleBex.warningsOLE(false);
            string message = "";
            updateAnalysisModel(license, false, attach, ref message);
            if (!string.IsNullOrEmpty(message))
                valleBex.printMessage(message);
            myETABSObject.SapModel.File.OpenFile(path);
            valleBex.printMessage(path + " opened.");
            valleBex.warningsOLE(true);
        }
        /// <summary>
        /// Maps the local enum onto eUnits with the same +1 offset used in updateAnalysisModel.
        /// </summary>
        public static bool setFactors(StructureAnalysisModel.UNITS units, out double lengthFactor, out double loadFactor)
        {
            return setFactors((eUnits)((int)units + 1), out lengthFactor, out loadFactor);
        }
        /// <summary>
        /// Factors multiply a value in meters and newtons into the target units. For example,
        /// kN_cm_C gives lengthFactor 100 and loadFactor 0.001, so 2.5 m becomes 250 cm and 4000 N
        /// becomes 4 kN. An unlisted unit prints a message and returns false with both factors left
        /// at 1.
        /// </summary>
        internal static bool setFactors(eUnits eu, out double lengthFactor, out double loadFactor)
        {
            lengthFactor = 1;
            loadFactor = 1;
            switch (eu)
            {
                case eUnits.kgf_cm_C: loadFactor = 0.10197162129779283; lengthFactor = 100; break;
                case eUnits.kgf_m_C: lengthFactor = 1; loadFactor = 0.10197162129779283; break;
                case eUnits.kgf_mm_C: loadFactor = 0.10197162129779283; lengthFactor = 1000; break;
                case eUnits.kip_ft_F: lengthFactor = 3.28084; loadFactor = 0.000224809; break;
                case eUnits.kip_in_F: lengthFactor = 39.37007874; loadFactor = 0.000224809; break;
                case eUnits.kN_cm_C: loadFactor = 0.001; lengthFactor = 100; break;
                case eUnits.kN_m_C: loadFactor = 0.001; break;
                case eUnits.kN_mm_C: loadFactor = 0.001; lengthFactor = 1000; break;
                case eUnits.lb_ft_F: lengthFactor = 3.28084; loadFactor = 0.22480894387; break;
                case eUnits.lb_in_F: lengthFactor = 39.37007874; loadFactor = 0.22480894387; break;
                case eUnits.N_cm_C: lengthFactor = 100; break;
                case eUnits.N_m_C: break;
                case eUnits.N_mm_C: lengthFactor = 1000.0; break;
                case eUnits.Ton_cm_C: lengthFactor = 100; loadFactor = 0.000101972; break;
                case eUnits.Ton_m_C: loadFactor = 0.000101972; break;
                case eUnits.Ton_mm_C: lengthFactor = 1000; loadFactor = 0.000101972; break;
                default:
                    valleBex.printMessage("Unrecognized units of " + eu.ToString() + "\nCurrent implementation of plugin limits these to Metric or Imperial");
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Applies the modifications in three groups: plain changes first, then hinge definitions
        /// through NonlinearTables, then frame hinge assignments written as one table. The model is
        /// unlocked first if it was locked.
        /// </summary>
        internal void updateAnalysisModel(List<ModifyModel> modify, ref string sectionMessage)
        {
            UNITS au = mUnits;
            double lengthFactor = 1, loadFactor = 1;
            setFactors(au, out lengthFactor, out loadFactor);
            bool wasLocked = myETABSObject.SapModel.GetModelIsLocked();
            if (wasLocked)
                myETABSObject.SapModel.SetModelIsLocked(false);
            List<ModifyModel> everythingElse = new List<ModifyModel>();
            List<SetHinge> setHinge = new List<SetHinge>();
            List<AssignHinge> assignHinge = new List<AssignHinge>();
            // Separates the two hinge kinds from the rest, so each kind is collected into one
            // table object and applied in a single call, not item by item.
            foreach (ModifyModel mm in modify)
            {
                SetHinge sh = mm as SetHinge;
                if (sh != null)
                    setHinge.Add(sh);
                else
                {
                    AssignHinge ah = mm as AssignHinge;
                    if (ah != null)
                        assignHinge.Add(ah);
                    else
                        everythingElse.Add(mm);
                }
            }

            foreach (ModifyModel mm in everythingElse)
                mm.Apply(myETABSObject.SapModel, lengthFactor, loadFactor, ref sectionMessage);
            if (setHinge.Count > 0)
            {
                global::welreLix.NonlinearTables sah = new global::welreLix.NonlinearTables(myETABSObject.SapModel, lengthFactor, loadFactor);
                foreach (SetHinge sh in setHinge)
                    sah.AddHinge(sh.hinge);
                sah.Apply(myETABSObject.SapModel);
            }
            if (assignHinge.Count > 0)
            {
                global::welreLix.FrameHingeAssignments ah = new global::welreLix.FrameHingeAssignments(myETABSObject.SapModel);
                foreach (AssignHinge hh in assignHinge)
                    ah.AddHinges(hh.frame, new List<SAPHingeAssign> { hh.hinge }, lengthFactor);
                ah.WriteTable(true);
            }
            myETABSObject.SapModel.View.RefreshWindow(0);
        }

        /// <summary>
        /// Applies each modification in order, then starts steel and concrete design at most once
        /// each. A design runs only if at least one DesignSectionAssignment of that material was
        /// applied.
        /// </summary>
        internal void updateDesignModel(List<ModifyModel> modify, ref string sectionMessage)
        {
            bool bDesignSteel = false;
            bool bDesignConcrete = false;
            UNITS au = mUnits;
            double lengthFactor = 1, loadFactor = 1;
            setFactors(au, out lengthFactor, out loadFactor);
            myETABSObject.SapModel.GetModelIsLocked();
            foreach (ModifyModel mm in modify)
            {
                mm.Apply(myETABSObject.SapModel, lengthFactor, loadFactor, ref sectionMessage);
                DesignSectionAssignment assign = mm as DesignSectionAssignment;
                if (assign != null)
                {
                    if (assign.designType == SAPDesignCode.Material.Steel)
                        bDesignSteel = true;
                    else if (assign.designType == SAPDesignCode.Material.ConcreteFrame)
                        bDesignConcrete = true;
                }
            }
            myETABSObject.SapModel.View.RefreshWindow(0);
            if (bDesignSteel)
                myETABSObject.SapModel.DesignSteel.StartDesign();
            if (bDesignConcrete)
                myETABSObject.SapModel.DesignConcrete.StartDesign();
        }
        /// <summary>
        /// Runs the design that matches the code's material. The API returns 0 on success, so the
        /// result is true only then. Materials other than concrete frame, steel and cold formed set
        /// a nonzero code and give false.
        /// </summary>
        internal bool setDesignOptions(SAPDesignCode dCode, SAPDesignCode.SAPDesignInputs dxInputs)
        {
            int red = 0;
            for (int i = 1; i <= 1; i++)
            {
                switch (dCode.mMaterial)
                {
                    case SAPDesignCode.Material.ConcreteFrame:
                        red = myETABSObject.SapModel.DesignConcrete.StartDesign();
                        break;
                    case SAPDesignCode.Material.Steel:
                        red = myETABSObject.SapModel.DesignSteel.StartDesign();
                        break;
                    case SAPDesignCode.Material.ColdFormed:
                        red = myETABSObject.SapModel.DesignColdFormed.StartDesign();
                        break;
                    default:
                        red = 1;
                        break;
                }
            }
            return !Convert.ToBoolean(red);
        }
        /// <summary>
        /// Moves the SAP2000 point for joint index tolRequired onto its model point. If the octree
        /// already finds an item at that location, that item is handled first by recursion. Past
        /// 100 nested calls the chain stops with a message and false.
        /// </summary>
        internal static bool reassignAnalyticalModel(int count, StructureAnalysisModel model, double lengthFactor, int tolRequired, NodeOctree octree, StructureArray<StructNode> coordinates)
        {
            if (count > 100)
            {
                valleBex.printMessage("Unbalanced Octree");
                return false;
            }
            StructNode node = model.mData.mJoints[tolRequired];
            int tReq = 0;
            Point3d pt;
            if (node != null)
            {
                pt = node.ModelPoint;
                TreeNode<int, PointLocation> oo = octree.findPoint(pt);
                if (oo != null)
                    reassignAnalyticalModel(count + 1, model, lengthFactor, oo.Item, octree, coordinates);
                // A non-empty mStoryName is applied as a rename of the SAP2000 point before it is
                // moved, and then cleared so it is used only once.
                if (node.mStoryName != string.Empty)
                {
                    myETABSObject.SapModel.PointObj.ChangeName(node.mStoryName, node.Name);
                    node.mStoryName = string.Empty;
                }
                // The current merge number is saved, a fixed value is set while the coordinates
                // change, and the saved value is restored afterwards.
                myETABSObject.SapModel.PointObj.GetMergeNumber(node.Name, ref tReq);
                myETABSObject.SapModel.PointObj.SetMergeNumber(node.Name, 1977, StructObj.mItemTypeObjects);
                if (myETABSObject.SapModel.EditPoint.ChangeCoordinates_1(node.Name, pt.X * lengthFactor, pt.Y * lengthFactor, pt.Z * lengthFactor, true) != 0)
                    valleBex.printMessage(node.Name + " failed to connect analytical model to structural model");
                myETABSObject.SapModel.PointObj.SetMergeNumber(node.Name, tReq, StructObj.mItemTypeObjects);
                return true;
            }
            // Indices with no joint in the model fall back to the coordinates array. Such points
            // are placed one length unit above their stored Z before scaling, so Z = 3 with
            // lengthFactor 100 is sent as 400.
            node = coordinates[tolRequired];
            if (node == null)
                return true;
            pt = node.ModelPoint;
            myETABSObject.SapModel.PointObj.GetMergeNumber(node.Name, ref tReq);
            myETABSObject.SapModel.PointObj.SetMergeNumber(node.Name, 1977, StructObj.mItemTypeObjects);
            myETABSObject.SapModel.EditPoint.ChangeCoordinates_1(node.Name, pt.X * lengthFactor, pt.Y * lengthFactor, (pt.Z + 1) * lengthFactor, true);
            myETABSObject.SapModel.PointObj.SetMergeNumber(node.Name, tReq, StructObj.mItemTypeObjects);
            return true;
        }
        /// <summary>
        /// Reads the run of digits starting at begin. For example, "P12a" with begin 1 gives 12. A
        /// start past the end, a non-digit at begin, or digits too long for Int32 all give -1.
        /// </summary>
        internal static int getIntegerFromName(string name, int begin)
        {
            string intStr = "";
            if (name.Length <= begin)
                return -1;
            int j = begin;
            char c1 = name[j];
            while (char.IsDigit(c1))
            {
                intStr += c1.ToString();
                j++;
                if (j >= name.Length)
                    break;
                c1 = name[j];
            }
            Int32 iReturn;
            if (Int32.TryParse(intStr, out iReturn))
                return iReturn;
            return -1;
        }
        /// <summary>
        /// Connects only when no instance is held, asking for a new blank model and an attach
        /// attempt, and then hides the SAP2000 window.
        /// </summary>
        internal void openAPI()
        {
            if (myETABSObject == null)
            {
                string message = "";
                updateAnalysisModel(LicenseLevel.NOTDEFINED, true, true, ref message);
                if (!string.IsNullOrEmpty(message))
                    valleBex.printMessage(message);
            }
            if (myETABSObject != null)
                myETABSObject.Hide();
        }
        internal void showAPI()
        {
            myETABSObject.Unhide();
        }
        /// <summary>
        /// Creates SAP2000 groups for stored lists whose names are not already defined there, so
        /// existing groups are left as they are. Inactive lists are skipped unless BakeAll is set,
        /// and names are matched exactly, including case.
        /// </summary>
        private void bakeGroups(StructureAnalysisModel.BakeOptions options)
        {
            int count = 0;
            string[] names = new string[0];
            int last = mData.mLists.Last;
            myETABSObject.SapModel.GroupDef.GetNameList(ref count, ref names);
            HashSet<string> existing = count == 0 ? new HashSet<string>() : new HashSet<string>(names);
            for (int i = 1; i <= last; i++)
            {
                StructList list = mData.mLists[i];
                if (list == null || (list.Status != StructObj.STATUS.ACTIVE && !options.BakeAll))
                    continue;
                if (!existing.Contains(list.Name))
                    list.create(myETABSObject.SapModel);
            }
        }
        /// <summary>
        /// Reads the file with imported objects marked ACTIVE. cleanExternalAfterImport does not
        /// remove these, unlike the EXTERNAL objects loaded by loadResults.
        /// </summary>
        internal bool readModel(string filePath, ImportOptions options, List<string> errors)
        {
            return readModel(StructObj.STATUS.ACTIVE, filePath, options, errors);
        }
    }
}
