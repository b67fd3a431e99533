/*
 * Drives a CSi structural analysis application through its COM API, using the static myETABSObject
 * connection that every method here shares. CreateBakeFactory reconnects or starts the application
 * and tells the caller whether the connection is new. SetUpModel then opens a template or a blank
 * model, or keeps the open one. It also reconciles the objects already in the model against mData
 * by name or by parsed ID before baking. UpdateModel pushes sections, joints, frames and areas
 * into the open model. BakeModel saves the model, sets solver options, active DOFs and run-case
 * flags, then runs the analysis. Static helpers find the install folder, read the application
 * version and build unit scale factors from SI.
 */
using alveLor;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;
using Rhino.Geometry;
using Rhino.UI;
using CSiAPIv1;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rhino;
using valleBex = ZenviNia.valleBex;

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        internal bool IsValid = false;
        internal bool IsVirtual = false;
        internal string AppPath = "";
        internal static string filepath;
        /// <summary>
        /// saveAs is the extension SaveModel requires before it will save, and csvFilter is the
        /// dialog filter used by SaveLoads.
        /// </summary>
        internal static string saveAs = ".edb", csvFilter = "csv files (*.csv)|*.csv";
        internal static string NewFile, SolverOptions, CombinationMethod, detailedModelVersion;
        /// <summary>
        /// One connection shared by every instance and static helper. Some methods check it for
        /// null before use, while DesignModel, checkModel and the load-case helpers dereference it
        /// directly.
        /// </summary>
        internal static CSiAPIv1.cOAPI myETABSObject = null;
        internal static string SettingSection;
        internal static string AppName, FileTypeDescription, mNamePrefix;

        /// <summary>
        /// Returns a BakeFactory bound to the live model, or null if no connection could be made.
        /// StartApplication is set to true only when a new connection was obtained here, and
        /// SetUpModel uses it to decide whether to initialise a blank model.
        /// </summary>
        private BakeFactory CreateBakeFactory(StructureAnalysisModel.BakeOptions Opts, ref bool StartApplication, ref string warningString)
        {
            try
            {
                // Unhide acts as a liveness probe. If the remote process no longer answers, the
                // call throws and the handle is dropped, so the block below reconnects.
                if (myETABSObject != null)
                    myETABSObject.Unhide();
            }
            catch (Exception) { myETABSObject = null; }
            StartApplication = false;
            if (myETABSObject == null)
            {
                // updateAnalysisModel is expected to assign myETABSObject. If it fails, the null
                // check below returns null to the caller.
                updateAnalysisModel(Opts.LicenseLevel, false, Opts.AttachToInstance, ref warningString);
                StartApplication = true;
            }
            if (myETABSObject == null)
                return null;
            return new BakeFactory(myETABSObject.SapModel);
        }
        /// <summary>
        /// Prepares the model before baking. With a template path, a successful openFile returns at
        /// once and skips all reconciliation. If openFile fails, control falls through and
        /// reconciles the model that is currently open. Without a template, a blank model is made
        /// only for a new file or a freshly started application. When none of these apply, the
        /// existing model is kept and all of its analysis results are deleted.
        /// </summary>
        private void SetUpModel(StructureAnalysisModel.BakeOptions Opts, StructureAnalysisModel.BakeFactory Factory, bool StartApplication, ref string warningString)
        {
            string path = Opts.TemplatePath;
            if ((StartApplication || Opts.NewFile || !string.IsNullOrEmpty(path)))
            {
                if (!string.IsNullOrEmpty((path)))
                {
                    if (openFile(path))
                        return;
                }
                else
                {
                    // The unit enum is taken as mUnits plus one. The numeric order of mUnits's values
                    // must stay aligned with eUnits, or every model gets the wrong units.
                    eUnits unit = (eUnits)((int)mUnits + 1);
                    if (Opts.NewFile || StartApplication)
                    {
                        myETABSObject.SapModel.InitializeNewModel(unit);
                        myETABSObject.SapModel.File.NewBlank();
                        myETABSObject.SapModel.SetPresentUnits(unit);
                        // All six DOFs are active, so a blank model starts as a full 3D model;
                        // BakeModel may narrow this later.
                        bool[] structDOFs = { true, true, true, true, true, true };
                        myETABSObject.SapModel.Analyze.SetActiveDOF(ref structDOFs);
                    }
                }
            }
            else
            {
                myETABSObject.SapModel.Analyze.DeleteResults("", true);
            }
            // The length factor converts model units to application units. Coordinates read back
            // are divided by it: with scaleT 1000, an X of 2500 becomes 2.5 in the model.
            double scaleT = 1, scaleF = 1;
            setFactors((eUnits)((int)mUnits + 1), out scaleT, out scaleF);
            Opts.factor = scaleT;
            Opts.factorLoads = scaleF;

            // number and ObjectNames are reused by every GetNameList call below. Each call
            // overwrites both, so no loop sees names from an earlier object type.
            int number = 0;
            int iGG = 0;
            double X = 0, Y = 0, Z = 0;
            string[] ObjectNames = new string[1];
            if (myETABSObject.SapModel.PointObj.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    // When SaveExtraInformation is set, objects are matched by the integer parsed from their name.
                    // Otherwise they are matched by their full name against the database.
                    if (SaveExtraInformation)
                    {
                        iGG = getIntegerFromName(name, 5);
                        if (iGG <= 0) continue;
                        myETABSObject.SapModel.PointObj.GetCoordCartesian(name, ref X, ref Y, ref Z);
                        Point3d coord = new Point3d(X / scaleT, Y / scaleT, Z / scaleT);
                        Opts.nodeTree.addPoint(iGG, coord);
                        // nodeTree receives every ID-matched point, including those that have no
                        // joint and so become boundary nodes.
                        StructNode n = mData.mJoints[iGG];
                        if (n == null)
                        {
                            StructNode node = new StructNode(iGG, coord); node.mName = name;
                            Opts.BoundaryNodes.Add(node);
                            myETABSObject.SapModel.PointObj.SetSpecialPoint(name, false, StructObj.mItemTypeObjects);
                        }
                        else if (n.mName != name)
                            n.mReference = name;
                    }
                    else
                    {
                        // In name mode, only points that already exist as joints become boundary
                        // nodes. Each one is a fresh StructNode carrying the joint's ID and model
                        // point, not the joint itself.
                        StructNode node = mData.mJoints.getByName(name);
                        if (node != null)
                        {
                            StructNode n = new StructNode(node.ID, node.ModelPoint);
                            Opts.BoundaryNodes.Add(n);
                            myETABSObject.SapModel.PointObj.SetSpecialPoint(name, false, StructObj.mItemTypeObjects);
                        }
                    }
                }
            }
            // Frames are reconciled by prefix. In ID mode, a case-insensitive "GG" name with a
            // positive ID is deleted if mFrames has no entry for that ID, and is otherwise flagged
            // mExisting. Other names are not touched in this mode. In name mode, any frame found
            // by name is flagged.
            if (myETABSObject.SapModel.FrameObj.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (SaveExtraInformation)
                    {
                        if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                        {
                            iGG = getIntegerFromName(name, 7);
                            if (iGG > 0)
                            {
                                SAPElem beam = mData.mFrames[iGG];
                                // A failed delete is only reported, and the loop goes on with the
                                // next name.
                                if (beam == null) { if (myETABSObject.SapModel.FrameObj.Delete(name, StructObj.mItemTypeObjects) != 0) valleBex.printMessage("Error deleting element " + name); }
                                else
                                {
                                    beam.mExisting = true;
                                    if (beam.mName != name)
                                        beam.mReference = name;
                                }
                            }
                        }
                    }
                    else
                    {
                        SAPElem beam = mData.mFrames.getByName(name);
                        if (beam != null)
                            beam.mExisting = true;
                    }
                }
            }
            // Link objects are matched against mFrames exactly as frames are, so a link and a
            // frame with the same ID set the same mExisting flag.
            if (myETABSObject.SapModel.LinkObj.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (SaveExtraInformation)
                    {
                        if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                        {
                            iGG = getIntegerFromName(name, 7);
                            if (iGG > 0)
                            {
                                SAPElem beam = mData.mFrames[iGG];
                                if (beam == null) { if (myETABSObject.SapModel.LinkObj.Delete(name, StructObj.mItemTypeObjects) != 0) valleBex.printMessage("Error deleting element " + name); }
                                else
                                {
                                    beam.mExisting = true;
                                    if (beam.mName != name)
                                        beam.mReference = name;
                                }
                            }
                        }
                    }
                    else
                    {
                        SAPElem beam = mData.mFrames.getByName(name);
                        if (beam != null)
                            beam.mExisting = true;
                    }
                }
            }
            // Areas are reconciled whatever the SaveExtraInformation setting. A "GG" area whose ID
            // has no mSAPAreas entry is deleted. Otherwise the frame with the same ID, if there is
            // one, is flagged mExisting. Areas without the prefix are left alone.
            if (myETABSObject.SapModel.AreaObj.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                    {
                        iGG = getIntegerFromName(name, 5);
                        if (iGG > 0)
                        {
                            if (mData.mSAPAreas[iGG] == null)
                                myETABSObject.SapModel.AreaObj.Delete(name, StructObj.mItemTypeObjects);
                            else
                            {
                                if (mData.mFrames[iGG] != null)
                                    mData.mFrames[iGG].mExisting = true;
                            }
                        }
                    }
                }
            }
            // Factory.SapAreaSectNames is only replaced when GetAllAreaSections reports success;
            // otherwise it keeps its previous value.
            HashSet<string> areaSectNames;
            if (cOAPIUtils.GetAllAreaSections(myETABSObject.SapModel, Factory.ProjectElements, out areaSectNames))
                Factory.SapAreaSectNames = areaSectNames;

            // Every "GG" cable with a positive ID is deleted, since nothing in mData is checked
            // for cables.
            if (myETABSObject.SapModel.CableObj.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                    {
                        iGG = getIntegerFromName(name, 7);
                        if (iGG > 0)
                            myETABSObject.SapModel.CableObj.Delete(name, StructObj.mItemTypeObjects);
                    }
                }
            }
            // Solids, constraints and coordinate systems with a "GG" prefix are deleted without
            // parsing an ID, so any such name is removed.
            if (myETABSObject.SapModel.SolidObj.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                        myETABSObject.SapModel.SolidObj.Delete(name, StructObj.mItemTypeObjects);
                }
            }
            if (myETABSObject.SapModel.ConstraintDef.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                        myETABSObject.SapModel.ConstraintDef.Delete(name);
                }
            }
            if (myETABSObject.SapModel.CoordSys.GetNameList(ref number, ref ObjectNames) == 0)
            {
                for (int i = 0; i < number; i++)
                {
                    string name = (string)ObjectNames.GetValue(i);
                    if (name.StartsWith("GG", true, System.Globalization.CultureInfo.CurrentCulture))
                        myETABSObject.SapModel.CoordSys.Delete(name);
                }
            }
        }
        private void CleanModel()
        {
        }

        /// <summary>
        /// Resolves the application folder. A directory from the saved setting wins. Otherwise the
        /// default value of the first registered CSiAPI class key is used. If that is not a folder,
        /// the last ETABS* folder under the CSi Program Files folder is tried, then its Program and
        /// Program32 subfolders. The collected candidates are printed only when every attempt
        /// fails, and the last candidate is returned even then.
        /// </summary>
        internal static string GetPath()
        {
            string path = GetFileLoc();
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                string instPath = "";
                // The count runs down from 50, so the highest registered version number found is
                // the one used.
                for (int x = 50; x > 0; x--)
                {
                    object key = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\CSI.CSiAPI.v1." + x.ToString(), "", "");
                    if (key != null) { instPath = key.ToString(); break; }
                }
                if (!Directory.Exists(instPath))
                {
                    List<string> msgs = new List<string>();
                    if (!string.IsNullOrEmpty(instPath))
                        msgs.Add(instPath);
                    if (!Directory.Exists(instPath))
                    {
                        string newPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Computers and Structures");
                        string sub = "ETABS";
                        string[] dirs = Directory.GetDirectories(newPath, sub + "*");
                        if (dirs.Length > 0)
                        {
                            // Takes the last folder name in default string order among the
                            // matches.
                            instPath = dirs.OrderBy(x => x).Last();
                            msgs.Add(instPath);
                        }
                    }
                    if (!Directory.Exists(instPath))
                    {
                        msgs.Add(instPath);
                        string test = instPath + "\\Program";
                        if (Directory.Exists(test))
                            instPath = test;
                        else
                        {
                            msgs.Add(instPath);
                            test = instPath + "\\Program32";
                            if (Directory.Exists(test))
                                instPath = test;
                            else
                            {
                                msgs.Add(instPath);
                                test = instPath + "\\Program";
                                if (Directory.Exists(test))
                                    instPath = test;
                                else
                                {
                                    msgs.Add(instPath);
                                    test = instPath + "\\Program32";
                                    if (Directory.Exists(test))
                                        instPath = test;
                                    else
                                    {
                                        valleBex.printMessage("none");
                                        foreach (string msg in msgs)
                                            valleBex.printMessage(msg);
                                    }
                                }
                            }
                        }
                    }
                }
                path = instPath;
            }
            return path;
        }

        /// <summary>
        /// The setting may hold a directory or a file path. A file yields its containing folder if
        /// that folder exists. Anything else, including an unset value, yields an empty string,
        /// which GetPath treats as not configured.
        /// </summary>
        internal static string GetFileLoc()
        {
            string str = GGRhinoUtil.Instance.GetSetting(SettingSection, "");
            if (!string.IsNullOrEmpty(str))
            {
                if (!Directory.Exists(str))
                {
                    if (File.Exists(str))
                    {
                        str = Path.GetDirectoryName(str);
                        if (Directory.Exists(str))
                            return str;
                    }
                    return "";
                }
                return str;
            }

            return "";
        }

        internal static double getCSIVersion(cSapModel SapModel)
        {
            string version = "";
            return getCSIVersion(SapModel, out version);
        }
        /// <summary>
        /// Returns 0 when GetVersion fails. A string like "22.1.0" parses as a Version and gives 22
        /// + 1/10 = 22.1. If parsing fails, for example with "22.1.0 beta", the string is cut at
        /// its second dot to "22.1". That text is parsed only when the API's own number is below
        /// 1e-05. checkModel and BakeModel compare the result against 22 and 23.
        /// </summary>
        internal static double getCSIVersion(cSapModel SapModel, out string version)
        {
            double versionNumber = 0;
            version = "";
            if (SapModel.GetVersion(ref version, ref versionNumber) != 0)
                return 0;
            Version parsed;
            if (Version.TryParse(version, out parsed))
            {
                versionNumber = parsed.Major + parsed.Minor / 10.0;
                return versionNumber;
            }
            int index = version.IndexOf('.');
            if (index > 0)
            {
                index = version.IndexOf('.', index + 1);
                if (index > 0)
                    version = version.Substring(0, index);
            }
            if (versionNumber < 1e-05)
                double.TryParse(version, out versionNumber);
            return versionNumber;
        }

        internal string GetSettingString(string key)
        {
            return SettingSection;
        }
        internal string getSetting()
        {
            return "Load Data";
        }
        /// <summary>
        /// Returns false without writing anything if the dialog is cancelled. Otherwise the chosen
        /// file is overwritten with one line per entry in mData.mLoads, using each entry's string
        /// form and ISO-8859-1 encoding.
        /// </summary>
        internal bool SaveLoads()
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = csvFilter;
            StreamWriter f;
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                f = new StreamWriter(saveFileDialog.FileName, false, System.Text.Encoding.GetEncoding("iso-8859-1"));
            else
                return false;
            int i;
            for (i = 0; i < mData.mLoads.Count; i++)
                f.WriteLine(mData.mLoads[i]);
            f.Close();
            return true;
        }

        /// <summary>
        /// Returns -1 when the "Units: [" marker is absent, matched without regard to case.
        /// Otherwise the text up to the closing bracket is split on spaces and colons. The second
        /// token is taken as the unit name, and its SI transform is cached in mUnitScale as well as
        /// returned.
        /// </summary>
        internal double ReadLengthUnits(string str)
        {
            string find = "Units: [";
            int p = str.IndexOf(find, StringComparison.CurrentCultureIgnoreCase);
            double scale;
            if (p < 0) return -1;
            else
            {
                string substr = str.Substring(p + find.Length);
                p = substr.IndexOf("]");
                string[] parts = substr.Substring(0, p).Split(" :".ToCharArray());

                mUnitScale = scale = Units.getXformUnitToSI(parts[1]);
            }
            return scale;
        }
        /// <summary>
        /// Builds conversion factors from SI units: Factor3 is the amount per newton and Factor1
        /// the amount per metre. For example, kN gives 0.001, so 5000 N becomes 5 kN, and ft gives
        /// 3.28084 per metre. Units not listed leave the field at the ScaleFactors default.
        /// </summary>
        internal static StructureModel.ScaleFactors ScaleFactors(eForce Force, eLength Length, eTemperature tTemp)
        {
            StructureModel.ScaleFactors s = new StructureModel.ScaleFactors();
            if (Force == eForce.kip)
                s.Factor3 = 0.00022480894387;
            else if (Force == eForce.kN)
                s.Factor3 = 0.001;
            else if (Force == eForce.lb)
                s.Factor3 = 0.22480894387;
            else if (Force == eForce.tonf)
                s.Factor3 = 0.001;
            if (Length == eLength.cm)
                s.Factor1 = 100;
            else if (Length == eLength.ft)
                s.Factor1 = 3.28084;
            else if (Length == eLength.inch)
                s.Factor1 = 39.3708;
            else if (Length == eLength.micron)
                s.Factor1 = 1000000;
            else if (Length == eLength.mm)
                s.Factor1 = 1000;
            return s;
        }
        /// <summary>
        /// Same factors, keyed on the combined unit enum. A combination in metres sets only
        /// Factor3, and newton or kgf combinations set only Factor1. UpdateModel multiplies
        /// coordinates by Factor1, so with kN_mm_C a point at x = 2.5 is sent as 2500.
        /// </summary>
        internal static StructureModel.ScaleFactors ScaleFactors(eUnits i)
        {
            if (i == eUnits.kgf_cm_C)
                return new StructureModel.ScaleFactors() { Factor1 = 100 };
            if (i == eUnits.kgf_mm_C)
                return new StructureModel.ScaleFactors() { Factor1 = 1000 };
            if (i == eUnits.kip_ft_F)
                return new StructureModel.ScaleFactors() { Factor3 = 0.00022480894387, Factor1 = 3.28084 };
            if (i == eUnits.kip_in_F)
                return new StructureModel.ScaleFactors() { Factor3 = 0.00022480894387, Factor1 = 39.3708 };
            if (i == eUnits.kN_cm_C)
                return new StructureModel.ScaleFactors() { Factor3 = 0.001, Factor1 = 100 };
            if (i == eUnits.kN_mm_C)
                return new StructureModel.ScaleFactors() { Factor3 = 0.001, Factor1 = 1000 };
            if (i == eUnits.kN_m_C)
                return new StructureModel.ScaleFactors() { Factor3 = 0.001 };
            if (i == eUnits.lb_ft_F)
                return new StructureModel.ScaleFactors() { Factor3 = 0.22480894387, Factor1 = 3.28084 };
            if (i == eUnits.lb_in_F)
                return new StructureModel.ScaleFactors() { Factor3 = 0.22480894387, Factor1 = 39.3708 };
            if (i == eUnits.N_cm_C)
                return new StructureModel.ScaleFactors() { Factor1 = 100 };
            if (i == eUnits.N_mm_C)
                return new StructureModel.ScaleFactors() { Factor1 = 1000 };
            if (i == eUnits.Ton_cm_C)
                return new StructureModel.ScaleFactors() { Factor1 = 100 };
            if (i == eUnits.Ton_mm_C)
                return new StructureModel.ScaleFactors() { Factor1 = 1000 };
            return new StructureModel.ScaleFactors();
        }
        /// <summary>
        /// Does nothing when the section has no StructProperty or the API call fails. Areas scale
        /// by LengthFactor squared and inertias by its fourth power. With LengthFactor 0.001, an
        /// area of 5000 becomes 0.005 and an inertia of 1e8 becomes 1e-4.
        /// </summary>
        private void GetSectProps(CSiAPIv1.cSapModel SapModel, SAPSect section, double LengthFactor)
        {
            if (section.StructProperty == null) return;
            double area = 0, asy = 0, asz = 0, torsion = 0, izz = 0, iyy = 0;
            double s22 = 0, s33 = 0, z22 = 0, z33 = 0, r22 = 0, r33 = 0;
            if (myETABSObject.SapModel.PropFrame.GetSectProps(section.Name, ref area, ref asy, ref asz, ref torsion, ref izz, ref iyy, ref s22, ref s33, ref z22, ref z33, ref r22, ref r33) != 0)
            {
                return;
            }
            double scale = LengthFactor * LengthFactor, scale2 = scale * scale;
            section.StructProperty.A = scale * area;
            section.StructProperty.Asz = scale * asy;
            section.StructProperty.Asy = scale * asz;
            section.StructProperty.It = torsion * scale2;
            section.StructProperty.Iyy = iyy * scale2;
            section.StructProperty.Izz = izz * scale2;
        }

        /// <summary>
        /// Ensures a connection and tries importModel. If that throws, the handle is dropped, the
        /// application is reconnected once and the import is retried. Exceptions from both attempts
        /// are swallowed, and false means neither import returned a result.
        /// </summary>
        private bool foundCSi(LicenseLevel LogLevel, string modelLoc, bool attachToInstance, ref string warningString)
        {
            cOAPI oAPIVal = myETABSObject;
            if (oAPIVal == null)
                updateAnalysisModel(LogLevel, false, attachToInstance, ref warningString);
            try
            {
                return importModel(LogLevel, attachToInstance, modelLoc);
            }
            catch { }
            try
            {
                myETABSObject = null;
                updateAnalysisModel(LogLevel, false, attachToInstance, ref warningString);
                if (myETABSObject != null)
                    return importModel(LogLevel, attachToInstance, modelLoc);
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Pushes the current data into the open model without the reconciliation that SetUpModel
        /// does. OLE warnings are suppressed for the whole push and restored on both exits shown.
        /// Scale factors come from the model's present units rather than mUnits.
        /// </summary>
        internal void UpdateModel(LicenseLevel Level)
        {
            valleBex.warningsOLE(false);
            if (myETABSObject == null)
            {
                string warningString = "";
                updateAnalysisModel(Level, true, false, ref warningString);
                if (!string.IsNullOrEmpty(warningString))
                    valleBex.printMessage(warningString);
            }
            if (myETABSObject == null)
            {
                valleBex.warningsOLE(true);
                return;
            }
            StructureModel.ScaleFactors factors = ScaleFactors(myETABSObject.SapModel.GetPresentUnits());
            StructureAnalysisModel.BakeOptions Opts = new StructureAnalysisModel.BakeOptions(this, true, false, false, false);
            double scale = Opts.factor = factors.Factor1;
            Opts.factorLoads = factors.Factor3;
            StructureAnalysisModel.BakeFactory Factory = new StructureAnalysisModel.BakeFactory(myETABSObject.SapModel);
            int last = mData.mSections.Last;
            // Collections are indexed from 1 to Last inclusive, and empty slots are null and
            // skipped.
            for (int i = 1; i <= last; i++)
            {
                SAPSect section = mData.mSections[i];
                if (section != null && section.ToString() != "")
                {
                    // A colour of -1 and an empty guid string are what getProperty receives when
                    // the section has no colour or Guid.
                    int colour = -1;
                    if (!section.Color.IsEmpty)
                        colour = valleBex.ToRGB(section.Color);
                    string guid = section.Guid == Guid.Empty ? "" : section.Guid.ToString();
                    section.StructProperty.getProperty(myETABSObject.SapModel, section.mName, section.Material, colour, section.Description, guid, Opts, Factory);
                }
            }
            string coordSystem = myETABSObject.SapModel.GetPresentCoordSystem();
            last = mData.mJoints.Last;
            for (int i = 1; i <= last; i++)
            {
                StructNode node = mData.mJoints[i];
                if (node != null)
                {
                    Point3d pt = node.ModelPoint;
                    string name = node.mName;
                    double x = 0, y = 0, z = 0;
                    // A successful coordinate lookup is the existence test: a known point is
                    // moved, and an unknown one is added under the joint's own name with merging
                    // turned off.
                    if (myETABSObject.SapModel.PointObj.GetCoordCartesian(node.mName, ref x, ref y, ref z, coordSystem) == 0)
                        myETABSObject.SapModel.EditPoint.ChangeCoordinates_1(node.mName, pt.X * scale, pt.Y * scale, pt.Z * scale, true);
                    else
                        myETABSObject.SapModel.PointObj.AddCartesian(pt.X * scale, pt.Y * scale, pt.Z * scale, ref node.mName, node.mName, MergeOff: true, MergeNumber: 0);
                    StructNodeRestraint restraint = node.Restraint;
                    if (restraint != null)
                    {
                        // Restraints are written only when at least one direction is fixed, so an
                        // all-free restraint leaves the point's current restraint as it is.
                        if (restraint.X || restraint.Y || restraint.Z || restraint.XX || restraint.YY || restraint.ZZ)
                        {
                            bool[] dofs = { restraint.X, restraint.Y, restraint.Z, restraint.XX, restraint.YY, restraint.ZZ };
                            myETABSObject.SapModel.PointObj.SetRestraint(name, ref dofs, StructObj.mItemTypeObjects);
                        }
                    }
                }
            }
            last = mData.mFrames.Last;
            for (int i = 1; i <= last; i++)
            {
                SAPElem beam = mData.mFrames[i];
                if (beam != null)
                    beam.bakeToSAP(myETABSObject.SapModel, Opts, Factory);
            }
            // Adding one to Last with a strict bound covers the same range as the other loops: 1
            // to Last inclusive.
            last = mData.mSAPAreas.Last + 1;
            for (int i = 1; i < last; i++)
            {
                SAPArea area = mData.mSAPAreas[i];
                if (area != null)
                    area.bakeToSAP(myETABSObject.SapModel, Opts, Factory);
            }
            valleBex.warningsOLE(true);
            myETABSObject.SapModel.View.RefreshView(0, false);
        }
        /// <summary>
        /// Hands the connected model and the length scale to each non-null design, which fills the
        /// shared results, messages and beams lists. The method itself returns true in every case.
        /// </summary>
        internal bool DesignModel(List<StructDesign> designs, List<string> results, List<string> messages, List<IStructBeam> beams)
        {
            double scaleLength = 1, scaleForce = 1;
            setFactors(mUnits, out scaleLength, out scaleForce);
            for (int i = 0; i < designs.Count; i++)
            {
                if (designs[i] != null)
                    designs[i].set(myETABSObject.SapModel, scaleLength, results, messages, beams);
            }
            return true;
        }
        /// <summary>
        /// Saves only when connected and the path ends with the saveAs extension, compared without
        /// regard to case; otherwise it does nothing.
        /// </summary>
        internal void SaveModel(string modelLoc)
        {
            if (myETABSObject != null && !string.IsNullOrEmpty(modelLoc) && modelLoc.EndsWith(saveAs, true, System.Globalization.CultureInfo.CurrentCulture))
                myETABSObject.SapModel.File.Save(modelLoc);
        }
        /// <summary>
        /// Returns true when the model has no file path yet. Versions below 22, for example 21.2,
        /// read it through GetModelFilepath, and newer ones through File.GetFilePath.
        /// </summary>
        internal bool checkModel()
        {
            string version;
            double v = getCSIVersion(myETABSObject.SapModel, out version);
            string file = "";
            if ((v < 22))
            {
                file = myETABSObject.SapModel.GetModelFilepath();
            }
            else
            {
                myETABSObject.SapModel.File.GetFilePath(ref file);
            }
            return string.IsNullOrEmpty(file);
        }

        /// <summary>
        /// Returns false at once when there is no connection. Otherwise it optionally saves, picks
        /// the solver-option call by version, narrows the active DOFs, flags load cases and runs
        /// the analysis. The version string is kept in the static detailedModelVersion.
        /// </summary>
        internal bool BakeModel(string modelLoc, bool saveModel, SolveOptions Opts, ref string warnings)
        {
            valleBex.warningsOLE(false);
            if (myETABSObject == null)
            {
                warnings = "CSi application not available";
                return false;
            }
            cSapModel sapModel = myETABSObject.SapModel;
            if (saveModel)
            {
                // With a null or empty modelLoc, the temp file in AppData\ETABSBridge is chosen
                // here as the save location.
                if (string.IsNullOrEmpty(modelLoc))
                {
                    if (modelLoc == null || !modelLoc.EndsWith(".edb", true, System.Globalization.CultureInfo.CurrentCulture))
                    {
                        // The temp folder is created on demand, and tmpModel.edb is overwritten on
                        // every save that falls back to it.
                        string tempfolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ETABSBridge");
                        if (!Directory.Exists(tempfolder))
                            Directory.CreateDirectory(tempfolder);
                        modelLoc = Path.Combine(tempfolder, "tmpModel.edb");
                    }
                    // This assignment replaces any text already in warnings rather than appending
                    // to it.
                    warnings = "modelLoc is empty - do saving to " + modelLoc + "\n";
                }
                sapModel.File.Save(modelLoc);
            }
            double version = getCSIVersion(sapModel, out detailedModelVersion);
            SAPSolverOptions SolverOpts = Opts.solverOptions;
            // Below version 23 the older call, which takes the 32-bit flag, is used. From 23 on,
            // the newer call takes the parallel run, response file size and thread settings
            // instead.
            if (version < 23)
                myETABSObject.SapModel.Analyze.SetSolverOption_1((int)SolverOpts.mSolverNature, (int)SolverOpts.mSolverProcess, SolverOpts.m32BitSolver, SolverOpts.memoryUsageLimited);
            else
                myETABSObject.SapModel.Analyze.SetSolverOption_3((int)SolverOpts.mSolverNature, (int)SolverOpts.mSolverProcess, SolverOpts.NumberParallelRuns, SolverOpts.MaximumSizeResponseFile, SolverOpts.NumberAnalysisThreads, SolverOpts.memoryUsageLimited);

            StructNodeRestraint DOF = Opts.globalRestraint;
            if (DOF != null)
            {
                // A restrained direction becomes an inactive DOF. For example, restraining Z, XX
                // and YY gives active flags {true, true, false, false, false, true}, which is a
                // planar XY model. When nothing is restrained, the DOFs set earlier stay as they
                // are.
                if (DOF.X || DOF.Y || DOF.Z || DOF.XX || DOF.YY || DOF.ZZ)
                {
                    bool[] structDOFs = { !DOF.X, !DOF.Y, !DOF.Z, !DOF.XX, !DOF.YY, !DOF.ZZ };
                    myETABSObject.SapModel.Analyze.SetActiveDOF(ref structDOFs);
                }
            }
            ApplyLoadCombinations(Opts.loadCases, Opts.defaultCases);
            if (myETABSObject.SapModel.Analyze.RunAnalysis() == 0)
            {
                valleBex.printMessage("Successfully ran model, verify analysis results are stored correctly");
            }
            else
            {
                valleBex.printMessage("Model failed to run.");
                return false;
            }
            valleBex.warningsOLE(true);
            return true;
        }
        /// <summary>
        /// When clearing, all results are deleted and every case is flagged to run. Otherwise every
        /// case is unflagged first, and then each listed case has its results deleted and is
        /// flagged on its own. ret holds only the last call's code, so the result reflects that
        /// call alone. With three cases, only the third SetRunCaseFlag decides it.
        /// </summary>
        private bool ApplyLoadCombinations(List<SAPLoadCase> loadCombinations, bool clearPreexistingResults)
        {
            cSapModel sapModel = myETABSObject.SapModel;

            int ret = 0;
            if (clearPreexistingResults)
            {
                ret = myETABSObject.SapModel.Analyze.DeleteResults("", true);
                ret = sapModel.Analyze.SetRunCaseFlag("", true, true);
            }
            else
            {
                ret = sapModel.Analyze.SetRunCaseFlag("", false, true);
                foreach (SAPLoadCase lc in loadCombinations)
                {
                    ret = sapModel.Analyze.DeleteResults(lc.mName, false);
                    ret = sapModel.Analyze.SetRunCaseFlag(lc.mName, true, false);
                }
            }
            return (!System.Convert.ToBoolean(ret));
        }
        /// <summary>
        /// Reads the current run flags and switches on each listed case that exists but is not
        /// flagged. Names not found in the model are ignored, and the result reflects only the
        /// GetRunCaseFlag call.
        /// </summary>
        private bool UpdateLoadCombinations(List<SAPLoadCase> loadCombinations)
        {
            int number = 0;
            string[] names = new string[0];
            bool[] flags = new bool[0];
            int result = myETABSObject.SapModel.Analyze.GetRunCaseFlag(ref number, ref names, ref flags);
            List<string> nms = names.ToList();
            foreach (SAPLoadCase lc in loadCombinations)
            {
                int index = nms.IndexOf(lc.Name);
                if (index > -1 && !flags[index])
                    myETABSObject.SapModel.Analyze.SetRunCaseFlag(lc.Name, true, false);
            }
            return (!System.Convert.ToBoolean(result));
        }
    }
}
