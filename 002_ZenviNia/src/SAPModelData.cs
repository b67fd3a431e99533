/*
 * Holds one model's structural data while it moves between Rhino and an external analysis format.
 * Each kind of object sits in its own id-indexed array, and positions are matched through two
 * JointTree indexes, one for SAPNode joints and one for StructNode nodes. The Add, Remove, Detach
 * and Delete methods keep each joint's reference lists (frame ids, element ids, load ids,
 * other-load ids, lines) in step with the elements that use it, so RemoveJointIfUnused can drop a
 * joint once nothing points at it. The GetOrCreate methods search by position within a tolerance
 * before giving out a new id. Reset must run before node lookups, because only Reset creates the
 * node tree, while the joint tree is also built on first use.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using Rhino;

using ZenviNia.Geometry;
using ZenviNia.Ifc;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.CSIBridge;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Ifc.CSIBridge;

using ZenviNia.SolviFen;

namespace ZenviNia
{
    /// <summary>
    /// SAP2000/ETABS/SAFE/CSIBridge structural analysis model import/export engine.  
    /// This library allows the transfer of models between Rhino and SAP2000/ETABS/SAFE/PririZo
    /// </summary>
    internal class SAPModelData
    {
        /// <summary>
        /// Sections use their own list type and are not registered in mArrays, so Reset resets them
        /// separately.
        /// </summary>
        internal BindListStructProp<SAPSect> mSections = null;

        internal StructureArrayAdvanced<SAPAreaProp> mAreaProps = null;

        /// <summary>
        /// Owning model, passed to every array at construction and set on each joint as it is
        /// added.
        /// </summary>
        internal StructureAnalysisModel mModel = null;
        internal StructureArray<SAPFrame> mFrames = null;
        internal StructureArray<StructGridLine> mGridLines = null;
        internal StructureArray<BuildingStory> mStories = null;
        internal StructureArrayAdvanced<SAPNode> mJoints = null;
        internal StructureArray<StructLine> mLines = null;
        internal StructureArray<StructNode> mNodes = null;
        internal StructureArray<StructPropSpring> mSpringProps = null;
        internal StructureArray<StructAxis> mAxes = null;
        internal StructureArray<StructGridPlane> mGridPlanes = null;
        internal StructureArray<StructArea> mAreas = null;
        internal StructureArrayAdvanced<StructMaterial> mMaterials = null;
        internal StructureArray<StructStage> mStages = null;
        internal StructureArray<StructMember> mMembers = null;
        internal StructureArray<StructPolyLine> mPolyLines = null;
        internal StructureArray<ResponseSpectra> mResponseSpectra = null;
        internal StructureArray<SAPLoadPattern> mLoadPatterns = null;
        internal StructureArray<StructLoad> mLoads = null;
        internal StructureArrayAdvanced<StructLoadCaseCombination> mLoadCombinations = null;
        internal StructureArray<SAPLoadCase> mLoadCases = null;
        internal StructureArray<StructTask> mTasks = null;
        internal StructureArray<SAPArea> mSAPAreas = null;
        internal StructureArray<SAPSolid> mSolids = null;
        internal StructureArray<SAPSolidProp> mLinks = null;
        internal StructureArray<SAPMassSource> mMassSources = null;
        internal StructureArray<JointPattern> mJointPatterns = null;
        internal StructureArray<JointPatternByXYZ> mJointPatternsByXYZ = null;
        internal StructureArray<SAPSectionCut> mSectionCuts = null;
        internal StructureArray<BridgeItem> mBridgeItems = null;
        internal StructureArray<BridgeLayoutLine> mLayoutLines = null;
        internal StructureArray<BridgeFixedLane> mFixedLanes = null;
        internal StructureArray<SAPVehicle> mVehicles = null;
        internal StructureArray<SAPConstraint> mConstraints = null;
        internal StructureArray<StructList> mLists = null;
        /// <summary>
        /// Every array built in the constructor except mSections is registered here, so Reset can
        /// reset all of them in one loop.
        /// </summary>
        internal List<IStructureArray> mArrays = new List<IStructureArray>();

        internal string mNameText = "";
        internal string mNoteText = "";

        /// <summary>
        /// Fixed when the instance is built: 0.001 with no active document, otherwise the
        /// document's absolute tolerance times SolviFen.SolviFen.mScaleFromCAD; for example 0.01
        /// times 0.001 gives 0.00001.
        /// </summary>
        internal double mTolerance = RhinoDoc.ActiveDoc == null ? 0.001 : RhinoDoc.ActiveDoc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD;
        /// <summary>
        /// mJointTree indexes mJoints and is filled from them when built. mNodeTree starts empty
        /// and only receives nodes through AddNode.
        /// </summary>
        private JointTree mNodeTree = null, mJointTree = null;

        internal BindingList<string> mNameListA = new BindingList<string>();
        internal BindingList<string> mNameListB = new BindingList<string>();
        internal BindingList<string> mNameListC = new BindingList<string>();

        internal List<string> mNotes = new List<string>();
        internal Units mUnits = new Units();
        internal List<NodeSupportItem> mExtraItems = new List<NodeSupportItem>();

        #region Constructor
        /// <summary>
        /// Create new instance of <see cref="SAPModelData"/>
        /// </summary>
        internal SAPModelData(StructureAnalysisModel model)
        {
            // Each array is created against the same model, and its registration order in mArrays
            // sets the order in which Reset visits them.
            mModel = model;


            mFrames = new StructureArray<SAPFrame>(model, 0);
            mArrays.Add(mFrames);
            mGridLines = new StructureArray<StructGridLine>(model, 0);
            mArrays.Add(mGridLines);
            mAreaProps = new StructureArrayAdvanced<SAPAreaProp>(model, 0);
            mArrays.Add(mAreaProps);
            mSections = new BindListStructProp<SAPSect>(model);
            mStories = new StructureArray<BuildingStory>(model, 0);
            mArrays.Add(mStories);

            mFrames = new StructureArray<SAPFrame>(model, 0);
            mArrays.Add(mFrames);
            mJoints = new StructureArrayAdvanced<SAPNode>(model, 0);
            mArrays.Add(mJoints);
            mLines = new StructureArray<StructLine>(model, 0);
            mArrays.Add(mLines);
            mNodes = new StructureArray<StructNode>(model, 0);
            mArrays.Add(mNodes);
            mSpringProps = new StructureArray<StructPropSpring>(model, 0);
            mArrays.Add(mSpringProps);
            mAxes = new StructureArray<StructAxis>(model, 0);
            mArrays.Add(mAxes);
            mGridPlanes = new StructureArray<StructGridPlane>(model, 0);
            mArrays.Add(mGridPlanes);
            mAreas = new StructureArray<StructArea>(model, 0);
            mArrays.Add(mAreas);
            mMaterials = new StructureArrayAdvanced<StructMaterial>(model, 0);
            mArrays.Add(mMaterials);
            mStages = new StructureArray<StructStage>(model, 0);
            mArrays.Add(mStages);
            mSAPAreas = new StructureArray<SAPArea>(model, 0);
            mArrays.Add(mSAPAreas);
            mMassSources = new StructureArray<SAPMassSource>(model, 0);
            mArrays.Add(mMassSources);
            mJointPatterns = new StructureArray<JointPattern>(model, 0);
            mArrays.Add(mJointPatterns);
            mJointPatternsByXYZ = new StructureArray<JointPatternByXYZ>(model, 0);
            mArrays.Add(mJointPatternsByXYZ);
            mConstraints = new StructureArray<SAPConstraint>(model, 0);
            mArrays.Add(mConstraints);
            mLayoutLines = new StructureArray<BridgeLayoutLine>(model, 0);
			mArrays.Add(mLayoutLines);
			mFixedLanes = new StructureArray<BridgeFixedLane>(model, 0);
            mArrays.Add(mFixedLanes);
            mVehicles = new StructureArray<SAPVehicle>(model, 0);
            mArrays.Add(mVehicles);
			mBridgeItems = new StructureArray<BridgeItem>(model, 0);
			mArrays.Add(mBridgeItems);
			mSectionCuts = new StructureArray<SAPSectionCut>(model, 0);
			mArrays.Add(mSectionCuts);
			mMembers = new StructureArray<StructMember>(model, 0);
			mArrays.Add(mMembers);
			mPolyLines = new StructureArray<StructPolyLine>(model, 0);
			mArrays.Add(mPolyLines);
            mResponseSpectra = new StructureArray<ResponseSpectra>(model, 0);
            mArrays.Add(mResponseSpectra);
            mLoadPatterns = new StructureArray<SAPLoadPattern>(model, 0);
            mArrays.Add(mLoadPatterns);
            mLoads = new StructureArray<StructLoad>(model, 0);
            mArrays.Add(mLoads);
            mLoadCombinations = new StructureArrayAdvanced<StructLoadCaseCombination>(model, 0);
            mArrays.Add(mLoadCombinations);
            mLoadCases = new StructureArray<SAPLoadCase>(model, 0);
            mArrays.Add(mLoadCases);
            mTasks = new StructureArray<StructTask>(model, 0);
            mArrays.Add(mTasks);
            mLists = new StructureArray<StructList>(model, 0);
            mArrays.Add(mLists);
			// Solids and link properties are built with the one-argument array constructor instead
			// of the (model, 0) form used above.
			mSolids = new StructureArray<SAPSolid>(model);
			mArrays.Add(mSolids);
			mLinks = new StructureArray<SAPSolidProp>(model);
			mArrays.Add(mLinks);
        }

        /// <summary>
        /// Builds a copy of source attached to model. Each array is filled through addAll from its
        /// counterpart in source. Sections are re-added one by one because they use a different list
        /// type.
        /// </summary>
        internal SAPModelData(StructureAnalysisModel model, SAPModelData source) : this(model)
        {
            // addAll fills the arrays directly rather than going through AddJoint or AddFrame. No
            // tree is built here, so the joint tree is created from mJoints on the first
            // FindJoint.
            mGridLines.addAll(source.mGridLines);
            mStories.addAll(source.mStories);
            mJoints.addAll(source.mJoints);
            mLines.addAll(source.mLines);
            mNodes.addAll(source.mNodes);
            mSpringProps.addAll(source.mSpringProps);
            mAxes.addAll(source.mAxes);
            mGridPlanes.addAll(source.mGridPlanes);
            mAreas.addAll(source.mAreas);
            mMaterials.addAll(source.mMaterials);
            mAreaProps.addAll(source.mAreaProps);
            foreach (SAPSect prop in source.mSections)
                mSections.Add(prop);
            mStages.addAll(source.mStages);
            mFrames.addAll(source.mFrames);
            mSAPAreas.addAll(source.mSAPAreas);
            mMembers.addAll(source.mMembers);
            mPolyLines.addAll(source.mPolyLines);
            mResponseSpectra.addAll(source.mResponseSpectra);
            mLoadPatterns.addAll(source.mLoadPatterns);
            mLoads.addAll(source.mLoads);
            mLoadCombinations.addAll(source.mLoadCombinations);
            mLoadCases.addAll(source.mLoadCases);
            mTasks.addAll(source.mTasks);
            mSolids.addAll(source.mSolids);
            mLinks.addAll(source.mLinks);
            mMassSources.addAll(source.mMassSources);
            mBridgeItems.addAll(source.mBridgeItems);
            mSectionCuts.addAll(source.mSectionCuts);
            mLayoutLines.addAll(source.mLayoutLines);
            mFixedLanes.addAll(source.mFixedLanes);
            mVehicles.addAll(source.mVehicles);
            mConstraints.addAll(source.mConstraints);
            mLists.addAll(source.mLists);
            mJointPatterns.addAll(source.mJointPatterns);
            mJointPatternsByXYZ.addAll(source.mJointPatternsByXYZ);
        }
        #endregion
        /// <summary>
        /// reset is passed on to every registered array, while sections are always reset with true.
        /// Both trees are then rebuilt, which discards any earlier position index.
        /// </summary>
        internal void Reset(bool reset)
        {
            mSections.Reset(mModel, true);
            foreach (IStructureArray sa in mArrays)
                sa.Reset(mModel, reset);
            mJointTree = new JointTree(this, true);
            // The joint tree's own tolerance is capped at 0.001 and is not scaled. A document
            // tolerance of 0.01 gives 0.001 and 0.0001 gives 0.0001. It can therefore differ from
            // mTolerance, which FindJoint uses for its searches.
            mJointTree.mTolerance = RhinoDoc.ActiveDoc == null ? 0.001 : Math.Min(0.001, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
            // The node tree starts empty with mTolerance. Only this line creates it, so FindNode
            // and AddNode need Reset to have run first.
            mNodeTree = new JointTree(this, false);
        }

        /// <summary>
        /// Looks up an existing joint within mTolerance. Otherwise the new joint takes the id
        /// mJoints.findLowestAvailableID(1) returns and is registered through AddJoint, which also
        /// enters it in the joint tree.
        /// </summary>
        internal SAPNode GetOrCreateJoint(Point3d vertex1)
        {
            SAPNode node = FindJoint(vertex1);
            if (node == null)
            {
                node = new SAPNode(mJoints.findLowestAvailableID(1), vertex1);
                AddJoint(node);
            }
            return node;
        }
        /// <summary>
        /// created reports whether a new joint was made. icount only changes on that path, through
        /// CreateJoint.
        /// </summary>
        internal SAPNode GetOrCreateJoint(Point3d vertex1, ref int icount, out bool created)
        {
            SAPNode node = FindJoint(vertex1);
            if (node == null)
            {
                created = true;
                node = CreateJoint(vertex1, ref icount);
            }
            else
                created = false;
            return node;
        }

        internal SAPNode GetOrCreateJoint(Point3d vertex1, ref int icount, double tol, out bool created)
        {
            // A negative tol skips the search entirely, so a new joint is created even when one
            // already sits at that point.
            if (tol >= 0)
            {
                SAPNode node = FindJoint(vertex1, tol);
                if (node != null)
                {
                    created = false;
                    return node;
                }
                created = true;
                return CreateJoint(vertex1, ref icount);
            }
            created = true;
            return CreateJoint(vertex1, ref icount);
        }
        /// <summary>
        /// icount is first passed through mJoints.findLowestAvailableID, and the joint takes the value that comes
        /// back. icount then ends one past it, so repeated calls hand out ascending ids.
        /// </summary>
        internal SAPNode CreateJoint(Point3d vertex1, ref int icount)
        {
            // Example: with icount 5 and 5 returned, the joint gets id 5 and icount leaves at 6.
            icount = mJoints.findLowestAvailableID(icount);
            SAPNode node = new SAPNode(icount++, vertex1);
            AddJoint(node);
            return node;
        }

        internal SAPNode FindJoint(Point3d vertex1)
        {
            // The tree is built on first use, filled from mJoints, so lookups also work on an
            // instance that has not been Reset.
            if (mJointTree == null)
            {
                mJointTree = new JointTree(this, true, mTolerance);
            }
            // FindId returns 0 when nothing lies within range, and joint ids start at 1, so any id
            // below 1 means no match.
            int id = mJointTree.FindId(vertex1, mTolerance);
            if (id < 1)
                return null;
            return mJoints[id];
        }
        
        internal SAPNode FindJoint(Point3d vertex1, double tol)
        {
            // tol only sets the tree's tolerance when the tree is built here. An existing tree
            // keeps its own tolerance and only the search radius changes.
            if (mJointTree == null)
            {
                mJointTree = new JointTree(this, true, tol);
            }
            int id = mJointTree.FindId(vertex1, tol);
            if (id < 1)
                return null;
            return mJoints[id];
        }
        /// <summary>
        /// Needs mNodeTree, which only Reset creates. A new node takes the id
        /// mNodes.findLowestAvailableID(1) returns.
        /// </summary>
        internal StructNode GetOrCreateNode(Point3d vertex1)
        {
            StructNode node = FindNode(vertex1);
            if (node == null)
            {
                node = new StructNode(mNodes.findLowestAvailableID(1), vertex1);
                AddNode(node);
            }
            return node;
        }
        internal StructNode GetOrCreateNode(Point3d vertex1, ref int icount, double tol, out bool created)
        {
            // Only the sign of tol matters here. FindNode always searches with the node tree's own
            // tolerance.
            if (tol >= 0)
            {
                StructNode node = FindNode(vertex1);
                if (node != null)
                {
                    created = false;
                    return node;
                }
                created = true;
                // icount goes through findLowestAvailableID before and after the node is built,
                // without the post-increment that CreateNode applies.
                icount = mNodes.findLowestAvailableID(icount);
                node = new StructNode(icount, vertex1);
                icount = mNodes.findLowestAvailableID(icount);
                AddNode(node);
                return node;
            }
            created = true;
            // With a negative tol, no search is made and a node is always created.
            return CreateNode(vertex1, ref icount);
        }
        internal StructNode FindNode(Point3d vertex1)
        {
            // The search radius is the tree's own tolerance, which SetTolerance can change.
            int id = mNodeTree.FindId(vertex1, mNodeTree.mTolerance);
            if (id < 1)
                return null;
            return mNodes[id];
        }
        internal StructNode CreateNode(Point3d vertex1, ref int icount)
        {
            // Same id scheme as CreateJoint: take the id returned for icount, then leave icount
            // one past it.
            icount = mNodes.findLowestAvailableID(icount);
            StructNode node = new StructNode(icount++, vertex1);
            AddNode(node);
            return node;
        }

        internal StructPropSec GetOrCreateSection(string name, IfcProfileDef profile, IfcMaterial material, Guid guid)
        {
            // The name falls back to the profile's name, then to "PROF" plus the lowest free
            // section id, or the profile's StepId when a profile exists. For example, an empty
            // name with a nameless profile of StepId 57 gives "PROF57".
            string sname = string.IsNullOrEmpty(name) && profile != null ? profile.Name : name;
            if (string.IsNullOrEmpty(sname))
                sname = profile == null ? "PROF" + mSections.findLowestAvailableID(1).ToString() : "PROF" + profile.StepId.ToString();
            // Without a profile, base properties are parsed from the raw name argument, not from
            // the resolved sname.
            StructBaseProperties sbp = profile == null? StructBaseProperties.Parse(name) : StructBaseProperties.GetBaseProperties(profile);

            StructMaterial sm = null;
            // With no IFC material, the section uses the material named "S235JR", created with
            // all-zero values and the lowest free material id if it is not there yet.
            if (material == null)
            {
                string mname = "S235JR";
                sm = mMaterials.getByName(mname);
                if(sm == null)
                {
                    sm = new StructMaterialElasticIso(mMaterials.findLowestAvailableID(1), mname, 0, 0, 0, 0, 0, 0);
                    mMaterials.Add(sm);
                }
            }
            else
                sm = material.mStructMaterial;
            
            // Section slots run from 1 to Last inclusive, and empty slots are skipped.
            int count = mSections.Last + 1;
            for (int i = 1; i < count; i++)
            {
                SAPSect sect = mSections[i];
                // An existing section is reused when its name matches case-insensitively and it
                // uses the same material id, even if its profile differs.
                if (sect != null && string.Compare(sect.Name, sname, true) == 0 && sect.mMatIndex == sm.mID)
                    return sect;
            }
            SAPSect section = new SAPSect(mSections.findLowestAvailableID(1), sname, sm, new StructPropSec.Parameters());
            section.mMatIndex = sm.mID;
            section.mStructProperty = sbp;
            section.mParseDef = false;
            if (profile != null)
            {
                // Only the first property set named "Structural_Section_Properties"
                // (case-insensitive) is read. Each value found overrides the one taken from the
                // profile.
                IfcProfileProperties ifcsect = profile.HasProperties.Where(x => string.Compare(x.Name, "Structural_Section_Properties", true) == 0).FirstOrDefault();
                if (ifcsect != null)
                {
                    IfcPropertySingleValue psv = ifcsect.FindProperty("Area") as IfcPropertySingleValue;
                    if (psv != null)
                        section.mStructProperty.A = Convert.ToDouble(psv.NominalValue.ValueString);
                    psv = ifcsect.FindProperty("AsY") as IfcPropertySingleValue;
                    if (psv != null)
                        section.mStructProperty.Asy = Convert.ToDouble(psv.NominalValue.ValueString);
                    psv = ifcsect.FindProperty("AsZ") as IfcPropertySingleValue;
                    if (psv != null)
                        section.mStructProperty.Asz = Convert.ToDouble(psv.NominalValue.ValueString);
                    psv = ifcsect.FindProperty("InertiaYY") as IfcPropertySingleValue;
                    if (psv != null)
                        section.mStructProperty.Iyy = Convert.ToDouble(psv.NominalValue.ValueString);
                    psv = ifcsect.FindProperty("InertiaZZ") as IfcPropertySingleValue;
                    if (psv != null)
                        section.mStructProperty.Izz = Convert.ToDouble(psv.NominalValue.ValueString);
                    psv = ifcsect.FindProperty("TorsionalConstant") as IfcPropertySingleValue;
                    if (psv != null)
                        section.mStructProperty.It = Convert.ToDouble(psv.NominalValue.ValueString);
                }
            }
            // An empty Guid leaves the section's own Guid unchanged.
            if (guid != Guid.Empty)
                section.Guid = guid;
            mSections.Add(section);
            return section;
        }


        /// <summary>
        /// Each joint of the solid that exists records the solid's id among its load ids, and ids
        /// with no joint are skipped. RemoveSolid undoes this.
        /// </summary>
        internal bool AddSolid(SAPSolid solidelem)
        {
            for (int i = 0; i < solidelem.mNodes.Length; i++)
            {
                SAPNode vert = mJoints[solidelem.mNodes[i]];
                if (vert != null)
                    vert.AddLoadId(solidelem.mID);
            }
            return mSolids.Add(solidelem);
        }
        /// <summary>
        /// Area ids go into each corner joint's other-load ids, which RemoveArea and DetachArea
        /// later take out.
        /// </summary>
        internal bool AddArea(SAPArea areaElem)
        {
            for (int i = 0; i <= areaElem.mNodes.GetUpperBound(0); ++i)
            {
                SAPNode v = mJoints[areaElem.mNodes[i]];
                if (v != null)
                    v.AddOtherLoadId(areaElem.mID);
            }
            return mSAPAreas.Add(areaElem);
        }
        /// <summary>
        /// A null element is refused. A line without nodes is still stored, but no joint records
        /// it.
        /// </summary>
        internal bool AddLine(StructLine elem)
        {
            if (elem == null)
                return false;
            if (elem.mNodes != null)
            {
                for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
                {
                    SAPNode v = mJoints[elem.mNodes[i]];
                    if (v != null)
                        v.AddLine(elem);
                }
            }
            
            return mLines.Add(elem);
        }
        /// <summary>
        /// Besides its end joints, a frame is recorded once in the reference list of the joint
        /// named by mOrientNode, when that id is positive. Duplicates are avoided with the Contains check.
        /// </summary>
        internal bool AddFrame(SAPFrame elem)
        {
            if (elem == null)
                return false;
            if (elem.mNodes != null)
            {
                for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
                {
                    SAPNode v = mJoints[elem.mNodes[i]];
                    if (v != null)
                        v.AddFrameId(elem.mID);
                }
            }
            int inA = elem.mOrientNode;
            if (inA > 0)
            {
                SAPNode v = mJoints[inA];
                if (v != null && !v.mElementIds.Contains(elem.mID))
                    v.mElementIds.Add(elem.mID);
            }

            return mFrames.Add(elem);
        }
        internal bool AddJoint(SAPNode node)
        {
            // When a joint already holds this id, its element ids, frame ids, other-load ids, load
            // ids and lines are appended to the incoming node so no references are lost. The old
            // joint's tree entry is then removed.
            SAPNode test = mJoints[node.mID];
            if (test != null)
            {
                SAPNode existing = test;
                List<int> grids = node.mElementIds;
                List<int> e2 = existing.mElementIds;
                grids.AddRange(e2);
                node.mFrameIds.AddRange(existing.mFrameIds);
                node.mOtherLoadIds.AddRange(existing.mOtherLoadIds);
                node.mLoadIds.AddRange(existing.mLoadIds);
                foreach (StructLine sl in existing.mLines)
                    node.mLines.Add(sl);
                mJointTree.Remove(existing);
            }
            if (mJointTree == null)
            {
                mJointTree = new JointTree(this, true);
            }
            // The joint is tied to this data's model and entered at its ModelPoint with the tree's
            // own tolerance.
            node.Model = mModel;

            mJointTree.Insert(node, mJointTree.mTolerance);
            return mJoints.Add(node);
        }
        internal bool AddNode(StructNode node)
        {
            // Same hand-over as AddJoint, but without load ids, and the node tree must already
            // exist.
            StructNode existing = mNodes[node.mID];
            if (existing!=null)
            {
                List<int> grids = node.mElementIds;
                List<int> e2 = existing.mElementIds;
                grids.AddRange(e2);
                node.mFrameIds.AddRange(existing.mFrameIds);
                foreach (StructLine sl in existing.mLines)
                    node.mLines.Add(sl);
                mNodeTree.Remove(existing);
            }
            mNodeTree.Insert(node, mNodeTree.mTolerance);
            return mNodes.Add(node);
        }

        /// <summary>
        /// The joint is removed from the position index and the array whether or not anything still
        /// refers to it. RemoveJointIfUnused is the variant that checks. both is passed on
        /// unchanged to the array delete.
        /// </summary>
        internal bool RemoveJoint(SAPNode node, bool both)
        {
            JointTree tree = mJointTree;
            tree.Remove(node);
            mJoints.lockable_physdeleteByID(node.mID, both);
            return true;
        }
 
        /// <summary>
        /// An id with no joint returns false. Otherwise it behaves like the node overload.
        /// </summary>
        internal bool RemoveJoint(int id, bool both)
        {
            SAPNode node = mJoints[id];
            if (node == null)
                return false;
            mJointTree.Remove(node);
            
            mJoints.lockable_physdeleteByID(node.mID, both);
            return true;
        }
        /// <summary>
        /// Uses mNodeTree, so Reset must have run. The result is true whatever the array delete
        /// returns.
        /// </summary>
        internal bool RemoveNode(StructNode node, bool both)
        {
            JointTree tree = mNodeTree;
            tree.Remove(node);
            mNodes.lockable_physdeleteByID(node.mID, both);
            return true;
        }
 

        /// <summary>
        /// Returns false for an id with no node. Otherwise the node leaves both the node tree and
        /// mNodes.
        /// </summary>
        internal bool RemoveNode(int id, bool both)
        {
            StructNode node = mNodes[id];
            if (node == null)
                return false;
            mNodeTree.Remove(node);
            mNodes.lockable_physdeleteByID(node.mID, both);
            return true;
        }


        /// <summary>
        /// Sets model absolute tolerance for comparing points.
        /// </summary>
        internal bool SetTolerance(double value)
        {
            // Returns false, changing nothing, when this instance has no joint tree. The new value
            // is written to the trees reached through mModel.mData, and mTolerance itself keeps
            // its value.
            if (mJointTree != null)
            {
                mModel.mData.mJointTree.mTolerance = value;

                if (mNodeTree != null)
                    mModel.mData.mNodeTree.mTolerance = value;

                return true;
            }
            return false;
        }


        internal void RemoveJointIfUnused(SAPNode node)
        {
            if (node == null)
                return;
            // mIndex acts as a use count and is lowered on every call. Example: mIndex 1 with all
            // lists empty becomes 0, and the joint is removed. mIndex 2 becomes 1, and the joint
            // stays.
            node.mIndex--;
            if (node.mFrameIds.Count == 0 && node.mElementIds.Count == 0 && node.mLines.Count == 0 && node.mIndex < 1 && node.mOtherLoadIds.Count == 0 && node.mLoadIds.Count == 0)
                RemoveJoint(node, false);
        }


        /// <summary>
        /// The joint ids are copied before the line is removed. Then each joint's mIndex is
        /// lowered, and once it falls below 1 RemoveJointIfUnused decides whether the joint goes.
        /// For example, mIndex 1 drops to 0 here, then to -1 there, and the joint is removed only
        /// if no references remain.
        /// </summary>
        public void DeleteLine(int id)
        {
            StructLine elem = mLines[id];
            if (elem == null)
                return;
            List<int> nodeids = new List<int>();
            if (elem.mNodes != null)
                nodeids.AddRange(elem.mNodes);
            RemoveLine(elem, false);
            for (int i = 0; i < nodeids.Count; i++)
            {
                SAPNode node = mJoints[nodeids[i]];
                if (node == null)
                    continue;
                node.mIndex--;
                if (node.mIndex < 1)
                    RemoveJointIfUnused(node);
            }
        }
        /// <summary>
        /// Takes the line off every joint that exists, then deletes it. Returns false when the
        /// array delete returns null.
        /// </summary>
        internal bool RemoveLine(StructLine elem, bool both)
        {
            if (elem.mNodes != null)
            {
                for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
                {
                    SAPNode v = mJoints[elem.mNodes[i]];
                    if (v != null)
                        v.RemoveLine(elem);
                }
            }
            if (mLines.lockable_physdeleteByID(elem.mID, both) == null)
                return false;
            return true;
        }

        /// <summary>
        /// The search runs from the highest id down, so the newest match wins. The ends match in
        /// either order, and the third node entry must equal custom: a line with nodes [4, 7, 0]
        /// matches (7, 4, 0) as well as (4, 7, 0).
        /// </summary>
        internal StructLine FindLine(StructLine.LINETYPE type, int node1, int node2, int custom)
        {
            int i = mLines.Last;
            for (; i > 0; --i)
            {
                StructLine elem = mLines[i];
                if (elem == null || elem.lineType != type)
                    continue;
                if (elem.mNodes[2] == custom && ((elem.mNodes[0] == node1 && elem.mNodes[1] == node2) || (elem.mNodes[0] == node2 && elem.mNodes[1] == node1)))
                    break;
            }
            // The loop ends at 0 when nothing matched, so i below 1 means no line.
            if (i < 1)
                return null;
            return mLines[i];
        }


        /// <summary>
        /// A grid plane with mAxisId equal to 0 is stored but gets no named construction plane. With a
        /// document open, a named construction plane is added at the origin scaled to CAD units,
        /// keeping the same axis directions.
        /// </summary>
        internal bool AddGridPlane(StructGridPlane sg)
        {
            // The plane is stored first, so a plane that is kept out of Rhino is still part of the
            // data.
            bool b = mGridPlanes.Add(sg);
            if (sg.mAxisId == 0)
                return true; // grid plane is not to transfer to SAP2000 so dont bother
            StructAxis ax = sg.Axis;
            if (ax == null)
                return true;
            Plane rp = ax.mPlane;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc != null)
                doc.NamedConstructionPlanes.Add(sg.mName, new Plane(rp.Origin * SolviFen.SolviFen.mScaleToCAD, rp.XAxis, rp.YAxis));
            return true;
        }

        /// <summary>
        /// Only joints and frames are searched, in that order, and the first Guid match is
        /// returned. Null means neither array holds the id.
        /// </summary>
        internal StructObj FindObject(Guid id)
        {
            for (int i = 1; i <= mJoints.Last; ++i)
            {
                SAPNode node = mJoints[i];
                if (node == null)
                    continue;
                if (node.Guid == id)
                    return node;
            }
            for (int i = 1; i <= mFrames.Last; ++i)
            {
                StructElem sel = mFrames[i];
                if (sel == null)
                    continue;
                if (sel.Guid == id)
                    return sel;
            }
            return null;
        }
        internal bool DeleteRhinoObject(RhinoDoc doc, Guid id)
        {
            // An id not found in the document's object table is left alone. A found object is
            // deleted with the quiet flag set.
            if (doc.Objects.Find(id) == null)
                return false;
            doc.Objects.Delete(id, true);
            return false;
        }

        /// <summary>
        /// Reverses AddSolid: the solid id leaves each joint's load ids, then the solid leaves
        /// mSolids.
        /// </summary>
        internal bool RemoveSolid(SAPSolid elem, bool both)
        {
            for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
            {
                SAPNode node = mJoints[elem.mNodes[i]];
                if (node != null)
                    node.RemoveLoadId(elem.mID);
            }
            if (mSolids.lockable_physdeleteByID(elem.mID, both) == null)
                return false;
            return true;
        }
        /// <summary>
        /// Only corner joints are cleared. The joint named by mOrientNode keeps the id; DetachArea
        /// also handles that joint.
        /// </summary>
        internal bool RemoveArea(SAPArea elem, bool both)
        {
            for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
            {
                SAPNode node = mJoints[elem.mNodes[i]];
                if (node != null)
                    node.RemoveOtherLoadId(elem.mID);
            }
            if (mSAPAreas.lockable_physdeleteByID(elem.mID, both) == null)
                return false;
            return true;
        }
 
        /// <summary>
        /// Always true; the result of mAxes.Add is not passed on.
        /// </summary>
        internal bool AddAxis(StructAxis axis)
        {
            mAxes.Add(axis);
            return true;
        }
        /// <summary>
        /// Unlike RemoveArea, this also drops the area from the reference list of the joint named
        /// by mOrientNode.
        /// </summary>
        private void DetachArea(SAPArea elem, bool both)
        {
            // A null area is ignored, so DeleteArea only reaches the array delete with a real
            // element.
            if (elem == null)
                return;
            for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
            {
                SAPNode node = mJoints[elem.mNodes[i]];
                if (node != null)
                    node.RemoveOtherLoadId(elem.mID);
            }
            if (elem.mOrientNode > 0)
            {
                SAPNode node = mJoints[elem.mOrientNode];
                if (node != null)
                    node.mElementIds.Remove(elem.mID);
            }
        }
        /// <summary>
        /// The area is detached from its joints first so no joint keeps its id. Returns false when
        /// the array delete returns null.
        /// </summary>
        internal bool DeleteArea(SAPArea elem, bool both)
        {
            DetachArea(elem, both);
            if (mSAPAreas.lockable_physdeleteByID(elem.mID, both) == null)
                return false;
            return true;
        }
        /// <summary>
        /// Detaching first clears the frame id from both end joints and the orientation joint
        /// before the frame leaves mFrames.
        /// </summary>
        internal bool DeleteFrame(SAPFrame elem, bool both)
        {
            DetachElement(elem, both);
            if (mFrames.lockable_physdeleteByID(elem.mID, both) == null)
                return false;
            return true;
        }

        /// <summary>
        /// Frames are detached from their end joints, and from the mOrientNode joint when that id is
        /// positive.
        /// </summary>
        private void DetachElement(StructElem elem, bool both)
        {
            if (elem == null)
                return;
            for (int i = 0; i <= elem.mNodes.GetUpperBound(0); ++i)
            {
                SAPNode node = mJoints[elem.mNodes[i]];
                if (node != null)
                    node.RemoveFrameId(elem.mID);
            }
            if (elem.mOrientNode > 0)
            {
                SAPNode node = mJoints[elem.mOrientNode];
                if (node != null)
                    node.mElementIds.Remove(elem.mID);
            }
        }

        /// <summary>
        /// The list is added to the model's data through mModel.mData, not directly to this
        /// instance's mLists, and true is always returned.
        /// </summary>
        internal bool AddList(StructList load)
        {
            mModel.mData.mLists.Add(load);
            return true;
        }

        /// <summary>
        /// Picks the frame that best continues a sweep through the joint nodeId at p1. Only frames
        /// within 45 degrees of the sweep direction qualify, and the smallest angle wins. flip is
        /// set to true when the match runs backwards, meaning it ends at the joint instead of
        /// starting there. flip is left untouched when nothing qualifies, so callers should
        /// initialise it.
        /// </summary>
        internal StructElem FindContinuingFrame(Vector3d sweep_vector, Point3d p1, int excludeId, int nodeId, ref bool flip)
        {
            StructElem bestFrame = null;
            // Start at 45 degrees in radians, about 0.785. A frame only becomes a candidate if its
            // angle is strictly smaller.
            double lowangle = valleBex.DEGREES_TO_RADIANS * 45;
            // With both vectors of unit length, their dot product is the cosine of the angle
            // between them, so Acos gives that angle directly.
            sweep_vector.Unitize();
            double tol = mTolerance;
            for (int i = 1; i <= mFrames.Last; ++i)
            {
                StructElem elem = mFrames[i];
                if (elem == null || !elem.IsCurve() || elem.mID == excludeId)
                    continue;
                Curve crv = elem.curveLoc;
                // Frames that start at the joint are compared by their start tangent, but only if
                // the curve's start point lies within dNodeTol of p1.
                if (elem.mNodes[0] == nodeId)
                {
                    Point3d srt = crv.PointAtStart;
                    if (srt.DistanceTo(p1) < StructureModel.mDocOptions.dNodeTol)
                    {
                        Vector3d t = crv.TangentAtStart;
                        t.Unitize();
                        Vector3d tDif = t - sweep_vector;
                        // A direction equal to the sweep within mTolerance sets the angle to 0 and
                        // is taken at once. A later exact match replaces it, because this branch
                        // does not compare angles.
                        if (tDif.IsTiny(tol))
                        {
                            lowangle = 0;
                            flip = false;
                            bestFrame = elem;
                            continue;
                        }
                        double d = Math.Acos(Vector3d.Multiply(sweep_vector, t));
                        if (d < lowangle)
                        {
                            lowangle = d;
                            flip = false;
                            bestFrame = elem;
                        }

                    }
                }
                // Frames that end at the joint are compared by their chord from end to start, not
                // by their end tangent. A frame whose two ends are both nodeId is tested in both
                // branches.
                if (elem.mNodes[1] != nodeId)
                    continue;
                Point3d end = crv.PointAtEnd;
                if (!(end.DistanceTo(p1) < StructureModel.mDocOptions.dNodeTol))
                    continue;
                Vector3d t1 = (crv.PointAtStart - crv.PointAtEnd);
                t1.Unitize();
                Vector3d t1Difference = t1 - sweep_vector;
                if (t1Difference.IsTiny(tol))
                {
                    lowangle = 0;
                    flip = true;
                    bestFrame = elem;
                    continue;
                }
                // Both vectors are unit length here, so the divisions change nothing. Example: a
                // sweep of (1,0,0) against a chord of (0.8,0.6,0) gives acos(0.8), about 36.9
                // degrees, which qualifies with flip true.
                double d1 = Math.Acos(Vector3d.Multiply(sweep_vector, t1) / sweep_vector.Length / t1.Length);
                if (d1 < lowangle)
                {
                    lowangle = d1;
                    flip = true;
                    bestFrame = elem;
                }

            }
            return bestFrame;
        }
    }
    /// <summary>
    /// Finds the model data's joints by position. With fill set, the joints already held are
    /// entered when the tree is made.
    /// </summary>
    internal class JointTree
    {
        /// <summary>
        /// Radius used when callers insert joints and when FindNode searches. Changing it later
        /// does not rebuild mTree, which keeps the tolerance it was built with.
        /// </summary>
        internal double mTolerance;
        private readonly NodeOctree mTree;
        /// <summary>
        /// Maps each joint id to its octree entry, so Remove can find it by id without a spatial
        /// search.
        /// </summary>
        private readonly Dictionary<int, TreeNode<int, PointLocation>> mEntries = new Dictionary<int, TreeNode<int, PointLocation>>();
        /// <summary>
        /// Defaults to the model data's mTolerance.
        /// </summary>
        internal JointTree(SAPModelData data, bool fill) : this(data, fill, data.mTolerance) { }
        internal JointTree(SAPModelData data, bool fill, double tol)
        {
            mTolerance = tol;
            mTree = new NodeOctree(tol);
            // Only mJoints are used for filling, so the node tree is always made with fill false.
            if (fill)
                foreach (SAPNode node in data.mJoints)
                    Insert(node, tol);
        }
        /// <summary>
        /// The id of the joint within tol of the point, or 0 when there is none.
        /// </summary>
        internal int FindId(Point3d pt, double tol)
        {
            TreeNode<int, PointLocation> entry = mTree.findPoint(pt, tol);
            // Item holds the id stored by addPoint, which is the joint's mID.
            return entry == null ? 0 : entry.Item;
        }
        /// <summary>
        /// A joint entered again replaces its earlier entry.
        /// </summary>
        internal void Insert(StructNode node, double tol)
        {
            // Removing first keeps a single octree entry per id even when a node is inserted
            // again.
            Remove(node);
            mEntries[node.mID] = mTree.addPoint(node.mID, node.ModelPoint);
        }
        internal void Remove(StructNode node)
        {
            TreeNode<int, PointLocation> entry;
            if (node != null && mEntries.TryGetValue(node.mID, out entry))
            {
                mTree.remove(entry);
                mEntries.Remove(node.mID);
            }
        }
    }
    /// <summary>
    /// An extra item of the model data that ties two nodes; drawing the nodes marks both of its
    /// nodes as used.
    /// </summary>
    internal class NodeSupportItem
    {
        /// <summary>
        /// Ids of the two nodes this item ties together.
        /// </summary>
        internal int mNodeA, mNodeB;
    }
}
