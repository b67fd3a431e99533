using CSiAPIv1;
using System;
using System.Text;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.SAP;
using ZenviNia.Geometry;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.CSIBridge;
namespace ZenviNia.Structure
{

    /// <summary>
    /// Extension of <see cref="StructureModel"/> class to represent model interaction between Ifc and CSI SAP2000
    /// </summary>
    public partial class StructureAnalysisModel : StructureModel
    {
        /// <summary>
        /// Class with basic model information such as Title, Subtitle and Job Number
        /// </summary>

        public class ModelInformation
        {
            string title = "";
            /// <summary>
            /// The title of the model
            /// </summary>
            public string Title { get { return title; } set { title = value; } }
            string subTitle = "";
            /// <summary>
            /// The subtitle (description) of the model
            /// </summary>
            public string SubTitle { get { return subTitle; } set { subTitle = value; } }
            string jobNumber = "";
            /// <summary>
            /// The job number of the model
            /// </summary>
            public string JobNumber { get { return jobNumber; } set { jobNumber = value; } }

        }
        /// <summary>
        /// Options triggering how a SAP model is converted to ifc
        /// </summary>
        public class ConvertToIfcOptions
        {
            internal bool modified = false;
            /// <summary>
            /// Indicates wheter to consider any elements labelled as Dummy in the ifc model
            /// </summary>
            public bool IgnoreDummyElements = true;
            /// <summary>
            /// If true vertical frame elements will be assigned to columns, otherwise will remain as beams
            /// </summary>
            public bool VerticalElementsAsColumns = true;
            /// <summary>
            /// Indicates whether to export a Structural Analysis View
            /// </summary>
            public bool GenerateStructureAnalysis = true;
            /// <summary>
            /// Indicates wheter adjcaent frame elements can be merged into single frame element
            /// </summary>
            public bool MergeAdjacentCurveElements = true;
            /// <summary>
            /// Indicates whether horizontal beams without rotation or orientation node are placed by their top
            /// </summary>
            public bool AlignBeamsToTop = false;
            internal string BoundaryConditionsModifier = "";
            internal string MemberReleaseStartModifier = "";
        }
        /// <summary>
        /// Enumeration of the unit system uses in SAP2000
        /// </summary>
        public enum UNITS
        {
            lb_in_F, lb_ft_F, kip_in_F, kip_ft_F, kN_mm_C, kN_m_C, kgf_mm_C, kgf_m_C, N_mm_C, N_m_C, Ton_mm_C, Ton_m_C, kN_cm_C, kgf_cm_C, N_cm_C, Ton_cm_C
        }

        internal class NameLookup
        {
            internal NameLookup()
            {
            }
            private System.Collections.Generic.Dictionary<string, string> names = new Dictionary<string, string>();
            /// <summary>
            /// Keys are lower-cased, trimmed and passed through valleBex.ASCII, so keys differing
            /// only in case or surrounding spaces share one entry. A repeated key overwrites the
            /// stored value.
            /// </summary>
            internal void SetName(string key, string value)
            {
                this.names[valleBex.ASCII(key.ToLower().Trim())] = value.Trim();
            }
            internal string GetName(string key)
            {
                // Look-ups use the same key normalisation as SetName.
                string s = valleBex.ASCII(key.ToLower().Trim());
                string result = "";
                if (names.TryGetValue(s, out result))
                    return result;
                // An unknown key comes back unchanged, in its original form rather than the
                // normalised one, so callers always get a usable name.
                return key;
            }
        }
        /// <summary>
        /// Reads a name mapping file, one pair of names a line separated by a comma. With keyFirst
        /// the first name of a pair is looked up and the second returned; otherwise the other way
        /// round. A missing file gives an empty lookup, which returns every name unchanged.
        /// </summary>
        internal static NameLookup GetUnitMapping(string fileName, bool keyFirst)
        {
            NameLookup lookup = new NameLookup();
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
                return lookup;
            foreach (string line in System.IO.File.ReadAllLines(fileName))
            {
                string[] pair = line.Split(',');
                if (pair.Length < 2 || string.IsNullOrWhiteSpace(pair[0]) || string.IsNullOrWhiteSpace(pair[1]))
                    continue;
                if (keyFirst)
                    lookup.SetName(pair[0], pair[1]);
                else
                    lookup.SetName(pair[1], pair[0]);
            }
            return lookup;
        }
        /// <summary>
        /// Options triggering how a StructureAnalysisModel object is baked
        /// </summary>
        public class BakeOptions
        {
            /// <summary>
            /// Constructs default bake options
            /// </summary>
            public BakeOptions() { BoundaryNodes = new StructureArray<StructNode>(null); }
            /// <summary>
            /// Used for an actual bake: boundary nodes are tied to the model, and each bake starts
            /// with a fresh error log.
            /// </summary>
            internal BakeOptions(StructureAnalysisModel model, bool withCom, bool newFile, bool prevent, bool exportAll)
                : this()
            {
                ComBake = withCom;
                BoundaryNodes = new StructureArray<StructNode>(model);
                NewFile = newFile;
                BakeAll = exportAll;
                errorLog = new StringBuilder();
            }
            /// <summary>
            /// Creates a copy of the given options
            /// </summary>
            public BakeOptions(StructureAnalysisModel.BakeOptions options)
            {
                ComBake = options.ComBake;
                PlaceInClipboard = options.PlaceInClipboard;
                NewFile = options.NewFile;
                BakeAll = options.BakeAll;
                // The copy gets its own empty message buffer only when the source collects
                // messages, so it never carries the source's text. The error log also starts
                // empty.
                if (options.messages != null)
                    messages = new StringBuilder();
                errorLog = new StringBuilder();
                DocumentPath = options.DocumentPath;
                TemplatePath = options.TemplatePath;
                // Boundary nodes are shared by reference with the source options, not duplicated.
                BoundaryNodes = options.BoundaryNodes;
                AttachToInstance = options.AttachToInstance;
                factor = options.factor;
                factorLoads = options.factorLoads;
                ApplicationPath = options.ApplicationPath;
            }
            /// <summary>
            /// Indicates whether the model is saved when baked
            /// </summary>
            public bool SaveModelOnBake = false;
            /// <summary>
            /// The license level of the application
            /// </summary>
            public LicenseLevel LicenseLevel;
            /// <summary>
            /// Indicates wheter all objects or model elements are to be baked regardless if they are flagged as to be exported
            /// </summary>
            public bool BakeAll = true;
            /// <summary>
            /// Indicates whether it is to be baked to a new SAP2000 file
            /// </summary>
            public bool NewFile = true;
            /// <summary>
            /// The file path to save the baked SAP2000 model to
            /// </summary>
            public string DocumentPath = "";
            /// <summary>
            /// The template file path to be used when creating a new model
            /// </summary>
            public string TemplatePath = "";
            /// <summary>
            /// The location to the SAP2000 application. If left blank a new instance will be created
            /// </summary>
            public string ApplicationPath = "";
            internal StringBuilder errorLog = new StringBuilder();
            /// <summary>
            /// Length factor, where 1 means no scaling. Load values are scaled by factorLoads and
            /// divided by factor when written.
            /// </summary>
            internal double factor = 1;
            internal double factorLoads = 1;
            internal StructureArray<StructNode> BoundaryNodes;
            /// <summary>
            /// Nodes closer together than the point tolerance fall in the same cell of this tree.
            /// </summary>
            internal NodeOctree nodeTree = new NodeOctree(StructureModel.mDocOptions.pointTol);

            /// <summary>
            /// Null means progress messages are not collected.
            /// </summary>
            internal StringBuilder messages = null;
            /// <summary>
            /// The group and the load case recipe that auto-select sections are delimited by, by
            /// name; empty when none is given.
            /// </summary>
            internal string delimitingGroup = "", delimitingLCRecipe = "";

            private bool attInstance = false;
            /// <summary>
            /// Indicates to attach to a running instance of SAP2000
            /// </summary>
            public bool AttachToInstance { get { return attInstance; } set { attInstance = value; } }

            private bool comBake = false;
            /// <summary>
            /// Indicates to bake via a com based connection to the running application. 
            /// </summary>
            public bool ComBake { get { return comBake; } set { comBake = value; } }

            /// <summary>
            /// Indicates the model is to be copied to the clipboard for subsequent pasting into the application
            /// </summary>
            public bool PlaceInClipboard = false;
        }

        internal enum Mode
        {
            First,
            Second,
            Third
        }
        /// <summary>
        /// Helper class used in baking the model
        /// </summary>
        public class BakeFactory
        {
            internal double version;
            internal string versionName = "";
            /// <summary>
            /// Constructs an class instance based on its model
            /// </summary>
            public BakeFactory(cSapModel model)
            {
                version = StructureAnalysisModel.getCSIVersion(model, out versionName);
                existingNames = new HashSet<string>();
                if (version < 23)
                    return;
                global::ZenviNia.Structure.SAP.LibrarySection.SAPLibrarySection.getTableKeys(model, version, out existingNames);
            }
            internal HashSet<string> existingNames;
            /// <summary>
            /// Area section names this bake adds to the model, and the area section names the
            /// model holds (read when the model is set up).
            /// </summary>
            internal HashSet<string> ProjectElements = new HashSet<string>(), SapAreaSectNames = new HashSet<string>();
        }
        /// <summary>
        /// Writes joint patterns, vehicles and load patterns into the open model. Patterns already
        /// in the model are reused: their old loads are cleared so that loads baked later are not
        /// added on top of stale ones. Progress is appended to options.messages when it is set, and
        /// counts go to options.errorLog.
        /// </summary>
        void BakeLoadPatterns(StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
        {
            int sapCount = 0;
            int count = 0;
            // The API fills names and count by reference, so they start empty and are replaced.
            string[] names = new string[0];
            myETABSObject.SapModel.PatternDef.GetNameList(ref count, ref names);
            // Existing names are stored lower-case, so look-ups against this set must be
            // lower-case too.
            System.Collections.Generic.HashSet<string> jointPatternNames = new HashSet<string>();
            foreach (string s in names)
                jointPatternNames.Add(s.ToLower());
            // Joint patterns already defined in the model are not written again.
            foreach (JointPattern jp in mData.mJointPatterns)
                if (jp != null && !jointPatternNames.Contains(jp.Name))
                    jp.addToModel(myETABSObject.SapModel);
            foreach (JointPatternByXYZ jp in mData.mJointPatternsByXYZ)
                if (jp != null)
                    jp.addToModel(myETABSObject.SapModel);

            names = new string[0];
            myETABSObject.SapModel.LoadPatterns.GetNameList(ref count, ref names);
            HashSet<string> loadPatternNames = new HashSet<string>();
            foreach (string s in names)
                loadPatternNames.Add(s.ToLower());

            // The vehicle collection is indexed from 1 up to and including Last, and its slots may
            // be null.
            int vehicleCount = mData.mVehicles.Last;
            if (vehicleCount > 0)
            {
                System.Collections.Generic.List<SAPVehicle> veh = new System.Collections.Generic.List<SAPVehicle>();
                for (int i = 1; i <= vehicleCount; i++)
                {
                    SAPVehicle sv = mData.mVehicles[i];
                    if (sv != null)
                        veh.Add(sv);
                }
                // If the factory found this table among the model's existing names, LoadTable runs
                // on it before the vehicles are written. When the model version is below 23, that
                // name set is empty and the step never runs.
                CSBridgeVehicles moving = new CSBridgeVehicles(myETABSObject.SapModel);
                if (factory.existingNames.Contains(moving.mSheetName))
                    moving.LoadTable();
                moving.push(veh);
                moving.WriteTable(true);
                CSBridgeVehicleLoads offset = new CSBridgeVehicleLoads(myETABSObject.SapModel);
                if (factory.existingNames.Contains(offset.mSheetName))
                    offset.LoadTable();
                offset.push(veh);
                offset.WriteTable(true);
            }
            System.Collections.Generic.List<SAPLoadPatternMoving> movings = new System.Collections.Generic.List<SAPLoadPatternMoving>();
            foreach (SAPLoadPattern st in mData.mLoadPatterns)
            {
                // Only patterns that are not flagged mDummy and not EXTERNAL are baked. Patterns
                // whose ToString gives an empty name are skipped and not counted.
                if (st != null && !st.mDummy && st.Status != StructObj.STATUS.EXTERNAL)
                {
                    string name = st.ToString();
                    if (!string.IsNullOrEmpty(name))
                    {
                        sapCount++;
                        if (options.messages != null)
                            options.messages.Append(name + StringResources.Get(157605));
                        // Moving patterns are collected and written together in one pass after
                        // this loop, not one by one.
                        SAPLoadPatternMoving mov = st as SAPLoadPatternMoving;
                        if (mov != null)
                        {
                            movings.Add(mov);
                            sapCount++;
                        }
                        else
                        {
                            // For a pattern that already exists, every object is selected so the
                            // delete calls can act on "selected objects". That clears this
                            // pattern's point, frame and area loads and updates its self-weight
                            // multiplier. The selection is then cleared so later calls do not act
                            // on it.
                            if (loadPatternNames.Contains(st.Name.ToLower()))
                            {
                                if (st.Status != StructObj.STATUS.EXTERNAL)
                                {
                                    myETABSObject.SapModel.SelectObj.All(false);
                                    myETABSObject.SapModel.PointObj.DeleteLoadForce("", st.Name, eItemType.SelectedObjects);
                                    myETABSObject.SapModel.LoadPatterns.SetSelfWTMultiplier(st.Name, st.mSelfWeightMltpr);
                                    myETABSObject.SapModel.FrameObj.DeleteLoadDistributed("", st.Name, eItemType.SelectedObjects);
                                    myETABSObject.SapModel.FrameObj.DeleteLoadPoint("", st.Name, eItemType.SelectedObjects);
                                    myETABSObject.SapModel.AreaObj.DeleteLoadSurfacePressure("", st.Name, eItemType.SelectedObjects);

                                }
                                myETABSObject.SapModel.SelectObj.ClearSelection();
                            }
                            else
                            {
                                // The name is recorded before creating the pattern, so a second
                                // entry with the same name, in any letter case, is treated as
                                // existing instead of being created twice.
                                loadPatternNames.Add(st.Name.ToLower());
                                // Pattern values are scaled by options.factor when written.
                                st.initialize(myETABSObject.SapModel, options.factor);
                            }
                        }
                    }
                }
            }

            if (movings.Count > 0)
            {
                // Each of the three tables has LoadTable run on it before it is filled from the
                // same moving patterns. Only the last one is finished with WriteTable(true), after
                // the other two with WriteTable(false).
                CSBridgeMovingLoadPatterns axles = new CSBridgeMovingLoadPatterns(myETABSObject.SapModel);
                axles.LoadTable();
                axles.push(movings);
                CSBridgeBridgeMotionTrains areaLoads = new CSBridgeBridgeMotionTrains(myETABSObject.SapModel);
                areaLoads.LoadTable();
                areaLoads.push(movings);
                CSBridgeMovingLoadAssignments ll = new CSBridgeMovingLoadAssignments(myETABSObject.SapModel);
                ll.LoadTable();
                ll.push(movings);

                axles.WriteTable(false);
                areaLoads.WriteTable(false);
                ll.WriteTable(true);
            }
            // sapCount is reset here so the same counter can be reused for the structural loads
            // below.
            if (sapCount > 0)
                options.errorLog.Append(StringResources.Get(157447) + sapCount.ToString());
            sapCount = 0;

            // Load slots run from 1 up to and including Last, and slots may be null.
            int type = mData.mLoads.Last + 1;

            for (int j = 1; j < type; j++)
            {
                StructLoad sl = mData.mLoads[j];
                if (sl != null)
                {
                    // Loads flagged INTERNAL are always baked. Other loads are baked only when
                    // BakeAll is set.
                    if (sl.Status == StructObj.STATUS.INTERNAL || options.BakeAll)
                    {
                        string name = sl.ToString();
                        if (options.messages != null)
                            options.messages.Append(name + StringResources.Get(157605));
                        // Loads are scaled by both the length factor and the load factor. A failed
                        // write is reported and is not counted.
                        if (sl.create(myETABSObject.SapModel, options.factor, options.factorLoads))
                            sapCount++;
                        else
                            valleBex.printMessage(StringResources.Get(155858) + sl.ToString());
                    }
                }
            }
            if (sapCount > 0)
                options.errorLog.Append(StringResources.Get(155755) + sapCount.ToString());
        }
        /// <summary>
        /// Sets the shared static fields once, before any member of the type is used. myETABSObject
        /// starts null and must be assigned before BakeLoadPatterns runs.
        /// </summary>
        static StructureAnalysisModel()
        {
            AppName = StringResources.Get(156099);
            saveAs = StringResources.Get(156125);
            FileTypeDescription = StringResources.Get(156116);
            csvFilter = StringResources.Get(156091);
            mNamePrefix = StringResources.Get(156099);
            UserStringKeys.mKey = StringResources.Get(156099);
            detailedModelVersion = "";
            myETABSObject = null;
            SettingSection = StringResources.Get(156056);
        }
    }
    /// <summary>
    /// Helpers over the application object's model.
    /// </summary>
    internal static class cOAPIUtils
    {
        /// <summary>
        /// Gives the area section names the model holds together with the given ones; false when
        /// the model's names cannot be read.
        /// </summary>
        internal static bool GetAllAreaSections(cSapModel model, ICollection<string> include, out HashSet<string> names)
        {
            names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            int count = 0;
            string[] areaNames = new string[0];
            if (model == null || model.PropArea.GetNameList(ref count, ref areaNames) != 0)
                return false;
            names.UnionWith(areaNames);
            if (include != null)
                names.UnionWith(include);
            return true;
        }
    }
    /// <summary>
    /// Options for solving a model in SAP2000
    /// </summary>
    public class SolveOptions
    {
        internal bool defaultCases = false;
        internal System.Collections.Generic.List<SAPLoadCase> loadCases = new System.Collections.Generic.List<SAPLoadCase>();
        internal StructNodeRestraint globalRestraint;
        internal ZenviNia.Structure.SAP.SAPSolverOptions solverOptions = null;
        /// <summary>
        /// Create an instance of the Solve options class
        /// </summary>
        /// <param name="tasks">Lost of Load cases to solve. If empty the default load cases will be analysed (if any). If null all load cases will be solved</param>
        /// <param name="globalRestraint">Reactions to be checked, if null reactions are checked at all restained nodes</param>
        /// <param name="solverOptions">Options to pass to the solver</param>
        public SolveOptions(System.Collections.Generic.List<SAPLoadCase> tasks, StructNodeRestraint globalRestraint, ZenviNia.Structure.SAP.SAPSolverOptions solverOptions)
        {
            loadCases = tasks;
            if (tasks == null || tasks.Count == 0)
                defaultCases = true;
            this.globalRestraint = globalRestraint;
            this.solverOptions = solverOptions;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public SolveOptions(SolveOptions solveOptions)
        {
            defaultCases = solveOptions.defaultCases;
            loadCases = solveOptions.loadCases;
            globalRestraint = solveOptions.globalRestraint;
            solverOptions = solveOptions.solverOptions;
        }
    }
    /// <summary>
    /// Options used in reading an SAP2000 model into welreLix model and subsequent conversion
    /// </summary>
    public class ImportOptions
    {
        bool forConversion = false;
        /// <summary>
        /// Indicates the imported model is done so solely for futher conversion to Ifc
        /// </summary>
        public bool ImportForConversion { get { return forConversion; } set { forConversion = value; } }
        private bool attInstance = false;
        /// <summary>
        /// Indicates to attach to a running instance of SAP2000
        /// </summary>
        public bool AttachToInstance { get { return attInstance; } set { attInstance = value; } }
    }
    /// <summary>
    /// Base for edits applied to an open model. Failures are appended to errorMessage rather than
    /// thrown, so a batch of edits can carry on after one fails.
    /// </summary>
    public abstract class ModifyModel
    {
        internal abstract void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage);
    }
    public class RelocateNode : ModifyModel
    {
        internal StructNode node;
        internal Vector3d translation = Vector3d.Unset;
        public RelocateNode(StructNode node, Vector3d translation)
        {
            this.node = node;
            this.translation = translation;
        }
        /// <summary>
        /// The new coordinates come from the node's current point. The node is found in the model
        /// by its name.
        /// </summary>
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                Point3d p = node.Point;
                model.EditPoint.ChangeCoordinates_1(node.Name, p.X, p.Y, p.Z, false);
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(172262); }
        }
    }
    public abstract class SectionAssignment : ModifyModel
    {
        string sectionName = "";
        public string SectionName { get { return sectionName; } set { sectionName = value; } }
    }
    public class SectionAssignmentByName : SectionAssignment
    {
        string frame = "";
        public string FrameName { get { return frame; } set { frame = value; } }
        public SectionAssignmentByName(string frameName, string sectionName)
        {
            FrameName = frameName;
            SectionName = sectionName;
        }
        public override string ToString()
        {
            return FrameName + StringResources.Get(172281) + SectionName;
        }
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                // The name is used as a single frame object name.
                model.FrameObj.SetSection(FrameName, SectionName, eItemType.Objects, 0, 0);
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(172277); }
        }
    }
    public class SectionAssignmentByGroup : SectionAssignment
    {
        string grp = "";
        public string GroupName { get { return grp; } set { grp = value; } }
        public SectionAssignmentByGroup(string groupName, string sectionName)
        {
            GroupName = groupName;
            SectionName = sectionName;
        }
        public override string ToString()
        {
            return GroupName + StringResources.Get(172232) + SectionName;
        }
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                // The name is used as a group name, so every frame in that group gets the section.
                model.FrameObj.SetSection(GroupName, SectionName, eItemType.Group, 0, 0);
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(172236); }
        }
    }

    public class SetHinge : ModifyModel
    {
        internal SAPHinge hinge;
        public SetHinge(SAPHinge hinge)
        {
            this.hinge = hinge;
        }
        public override string ToString()
        {
            return hinge.ToString();
        }

        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
        }
    }
    public class AssignHinge : ModifyModel
    {
        internal SAPFrame frame;
        internal SAPHingeAssign hinge;
        public AssignHinge(SAPFrame frame, SAPHingeAssign hinge)
        {
            this.frame = frame;
            this.hinge = hinge;
        }
        public override string ToString()
        {
            return frame.mName.ToString() + StringResources.Get(172249) + hinge.ToString();
        }

        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
        }
    }
    public class DesignSectionAssignment : ModifyModel
    {
        internal ZenviNia.Structure.Design.SAPDesignCode.Material designType;
        string frame = "";
        public string FrameName { get { return frame; } set { frame = value; } }
        string sectionName = "";
        public string SectionName { get { return sectionName; } set { sectionName = value; } }
        public DesignSectionAssignment(string frameName, string sectionName, ZenviNia.Structure.Design.SAPDesignCode.Material designType)
        {
            FrameName = frameName;
            SectionName = sectionName;
            this.designType = designType;
        }
        public override string ToString()
        {
            return designType.ToString() + StringResources.Get(172251) + FrameName + StringResources.Get(180547) + SectionName;
        }
        /// <summary>
        /// Only Concrete and Steel are handled; any other material type leaves the model unchanged.
        /// The design section value read back after setting it is discarded.
        /// </summary>
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                switch (designType)
                {
                    case ZenviNia.Structure.Design.SAPDesignCode.Material.ConcreteFrame:
                        model.DesignConcrete.SetDesignSection(FrameName, SectionName, false, eItemType.Objects);
                        {
                            string s = "";
                            model.DesignConcrete.GetDesignSection(FrameName, ref s);
                        }
                        break;
                    case ZenviNia.Structure.Design.SAPDesignCode.Material.Steel:
                        model.DesignSteel.SetDesignSection(FrameName, SectionName, false, eItemType.Objects);
                        {
                            string s = "";
                            model.DesignSteel.GetDesignSection(FrameName, ref s);
                        }
                        break;
                }
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(180960); }
        }
    }
    public class DeleteFrameElement : ModifyModel
    {
        string frame = "";
        public string FrameName { get { return frame; } set { frame = value; } }
        public DeleteFrameElement(string frameName)
        {
            FrameName = frameName;
        }
        public override string ToString()
        {
            return StringResources.Get(180957) + FrameName;
        }
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                // Deletes the named frame object only, not a group.
                model.FrameObj.Delete(FrameName, eItemType.Objects);
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(180910); }
        }
    }
    public abstract class ModifyAppendLoad : ModifyModel
    {
        string pattern = "";
        public string Pattern { get { return pattern; } set { pattern = value; } }
        string name = "";
        public string Name { get { return name; } set { name = value; } }
        protected bool mIsGroup = false;
        /// <summary>
        /// mIsGroup decides whether Name refers to a group or to a single object when the load is
        /// applied.
        /// </summary>
        protected ModifyAppendLoad(string pattern, string name, bool isGroup)
        {
            Pattern = pattern;
            Name = name;
            mIsGroup = isGroup;
        }
    }
    public class ModifyAppendPointForce : ModifyAppendLoad
    {
        public Vector3d Force;

        public ModifyAppendPointForce(string pattern, string name, bool isGroup, Vector3d force)
            : base(pattern, name, isGroup)
        {
            Force = force;
        }
        public override string ToString()
        {
            return StringResources.Get(172087) + Pattern + StringResources.Get(172450) + Name;
        }

        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                string replace = StringResources.Get(172446);
                // Force components are multiplied by loadFactor only. For example, a force of (0,
                // 0, -10) with loadFactor 1.5 is written as (0, 0, -15).
                double[] value = new double[] { Force.X * loadFactor, Force.Y * loadFactor, Force.Z * loadFactor };
                eItemType eIt = mIsGroup ? eItemType.Group : eItemType.Objects;
                // The loads are added to any loads already on the object rather than replacing
                // them. A non-zero return code is a failure, and it is logged with the pattern and
                // the name.
                if (model.PointObj.SetLoadForce(Name, Pattern, ref value, false, replace, eIt) != 0)
                    errorMessage += StringResources.Get(177007) + Pattern + StringResources.Get(177015) + Name;
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(176966); }
        }
    }
    public abstract class ModifyAppendFrameLoad : ModifyAppendLoad
    {
        protected AxisReference mAxis;
        protected bool mProjected;
        protected double mLoad1 = 0;
        protected double mStartPos = 0;
        protected DIRECTION mDirection = DIRECTION.Z;

        public ModifyAppendFrameLoad(string pattern, string name, bool isGroup, AxisReference axisReference, bool projected, DIRECTION dir, double load1, double startPos)
            : base(pattern, name, isGroup)
        {
            mAxis = axisReference;
            mProjected = projected;
            mDirection = dir;
            mLoad1 = load1;
            mStartPos = startPos;
        }
    }
    public class ModifyAppendFrameLoadDistributed : ModifyAppendFrameLoad
    {
        private double mLoad2 = 0;
        /// <summary>
        /// An end position of -1 by default means a relative distance of 1 when applied.
        /// </summary>
        internal double mEndPos = -1.0;
        public ModifyAppendFrameLoadDistributed(string pattern, string name, bool isGroup, AxisReference axisReference, bool projected, DIRECTION dir, double load1, double startPos, double load2, double endPos)
            : base(pattern, name, isGroup, axisReference, projected, dir, load1, startPos)
        {
            mLoad2 = load2;
            mEndPos = endPos;
        }
        public override string ToString()
        {
            return StringResources.Get(176985) + Pattern + StringResources.Get(176950) + Name;
        }
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                int eMyType = 1, mydir = 1;
                string Myname = StringResources.Get(176904);
                // Maps the axis, projection and direction onto the API's load type, direction code
                // and coordinate system, replacing the placeholders set above.
                ZenviNia.Structure.StructLoads.StructLoadDist.IdentifyDirection(mAxis, mProjected, mDirection, out mydir, out Myname, out eMyType);
                eItemType it = mIsGroup ? eItemType.Group : eItemType.Objects;
                // A negative position is passed as its absolute value without scaling; a positive
                // one is multiplied by factor. Loads are multiplied by loadFactor and divided by
                // factor. For example, with factor 1000 and loadFactor 1, start 2 gives 2000, end
                // -1 gives 1, and a load of 5 gives 0.005. The load is added to existing loads
                // rather than replacing them.
                if (model.FrameObj.SetLoadDistributed(Name, Pattern, eMyType, mydir, mStartPos < 0 ? -mStartPos : mStartPos * factor, mEndPos < 0 ? -mEndPos : mEndPos * factor, mLoad1 * loadFactor / factor, mLoad2 * loadFactor / factor,
                    Myname, true, false, it) != 0)
                    errorMessage += StringResources.Get(176911) + Pattern + StringResources.Get(176919) + Name;
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(183520); }
        }
    }
    public class ModifyAppendFrameLoadPoint : ModifyAppendFrameLoad
    {
        public ModifyAppendFrameLoadPoint(string pattern, string name, bool isGroup, AxisReference axisReference, bool projected, DIRECTION dir, double load1, double startPos)
            : base(pattern, name, isGroup, axisReference, projected, dir, load1, startPos)
        {
        }
        public override string ToString()
        {
            return StringResources.Get(172476) + Pattern + StringResources.Get(172397) + Name;
        }
        internal override void Apply(cSapModel model, double factor, double loadFactor, ref string errorMessage)
        {
            try
            {
                int eMyType = 1, mydir = 1;
                string Myname = StringResources.Get(172385);
                ZenviNia.Structure.StructLoads.StructLoadDist.IdentifyDirection(mAxis, mProjected, mDirection, out mydir, out Myname, out eMyType);
                eItemType it = mIsGroup ? eItemType.Group : eItemType.Objects;
                // Same rules as the distributed load: a negative start is used as its absolute
                // value, a positive one is multiplied by factor, and the load is multiplied by
                // loadFactor and divided by factor. It is added to existing loads.
                if (model.FrameObj.SetLoadPoint(Name, Pattern, eMyType, mydir, mStartPos < 0 ? -mStartPos : mStartPos * factor, mLoad1 * loadFactor / factor, Myname, true, false, it) != 0)
                    errorMessage += StringResources.Get(172356) + Pattern + StringResources.Get(172332) + Name;
            }
            catch (Exception ex) { errorMessage += ex.Message + StringResources.Get(172325); }
        }
    }
}
