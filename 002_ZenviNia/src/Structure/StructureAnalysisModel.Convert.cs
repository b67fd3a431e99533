/*
 * Converts the model held in mData into other forms and brings curves and text records into it.
 * Every mData table is read from index 1 up to its Last, and empty slots are skipped. The outputs
 * are caller-supplied lists with per-table text summaries, an IFC database with grid, storeys,
 * analytic members, slabs and loads, and a model baked into the analysis program through the
 * shared myETABSObject. bakeVirtual must pass the analysis license check and get a BakeFactory
 * before its bake steps run in a fixed order, and it swaps the shared number format valleBex.ni
 * until it returns. prepareNewRun and drawAndReport set up a run in the Rhino document and report
 * on it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Licensing;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        /// <summary>
        /// Walks the mData tables from index 1 to Last and adds every non-null entry to the
        /// matching caller list. Each entry's ToString text is collected into a summary, and each
        /// summary appended to ret becomes one element of the result. The appended summaries come
        /// in this order: joints, sections, area properties, frames, areas, lists, load patterns,
        /// load cases, load combinations. For example, a joint table with Last 3 and an empty slot
        /// 2 adds joints 1 and 3 and gives a two-line summary.
        /// </summary>
        internal List<List<string>> Decompose(List<StructNode> structNodes, List<ZenviNia.Structure.Elements.IStructBeam> frames, List<ZenviNia.Structure.SAP.SAPArea> areas, List<StructMaterial> materials, List<ZenviNia.Structure.Props.StructPropSec> frameSections, List<ZenviNia.Structure.Props.Struct2DProp> areaSections, List<ZenviNia.Structure.StructLists.StructList> lists, List<ZenviNia.Structure.SAP.SAPLoadPattern> loadPatterns, List<ZenviNia.Structure.SAP.SAPLoadCase> loadCases, List<ZenviNia.Structure.StructLoads.StructLoadCaseCombination> loadCombinations)
        {
            int Last = mData.mJoints.Last;
            List<List<string>> ret = new List<List<string>>();
            // The capacity Last + 1 covers every slot of a 1-based table; slot 0 is never read by
            // these loops.
            List<string> summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                SAPNode node = mData.mJoints[i];
                if (node != null)
                {
                    structNodes.Add(node);
                    summary.Add(node.ToString());
                }
            }
            ret.Add(summary);

            Last = mData.mSections.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.SAP.SAPSect sec = mData.mSections[i];
                if (sec != null)
                {
                    frameSections.Add(sec);
                    summary.Add(sec.ToString());
                }
            }
            ret.Add(summary);
            summary = new List<string>();
            Last = mData.mMaterials.Last;
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.StructMaterial mat = mData.mMaterials[i];
                if (mat != null)
                {
                    materials.Add(mat);
                    summary.Add(mat.ToString());
                }
            }
            Last = mData.mAreaProps.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.SAP.SAPAreaProp sec = mData.mAreaProps[i];
                if (sec != null)
                {
                    areaSections.Add(sec);
                    summary.Add(sec.ToString());
                }
            }
            ret.Add(summary);

            Last = mData.mFrames.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.SAP.SAPFrame rf = mData.mFrames[i];
                if (rf != null)
                {
                    frames.Add(rf);
                    summary.Add(rf.ToString());
                }
            }
            ret.Add(summary);

            Last = mData.mSAPAreas.Last;
            summary = new List<string>(Last + 1);
            // Writing the bound as i < Last + 1 is the same as i <= Last used by the other loops.
            for (int i = 1; i < Last + 1; ++i)
            {
                ZenviNia.Structure.SAP.SAPArea ra = mData.mSAPAreas[i];
                if (ra != null)
                {
                    areas.Add(ra);
                    summary.Add(ra.ToString());
                }
            }
            ret.Add(summary);
            Last = mData.mLists.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.StructLists.StructList rl = mData.mLists[i];
                if (rl != null)
                {
                    lists.Add(rl);
                    summary.Add(rl.ToString());
                }
            }
            ret.Add(summary);
            
            Last = mData.mLoadPatterns.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.SAP.SAPLoadPattern rl = mData.mLoadPatterns[i];
                if (rl != null)
                {
                    loadPatterns.Add(rl);
                    summary.Add(rl.ToString());
                }
            }
            ret.Add(summary);

            Last = mData.mLoadCases.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.SAP.SAPLoadCase rl = mData.mLoadCases[i];
                if (rl != null)
                {
                    loadCases.Add(rl);
                    summary.Add(rl.ToString());
                }
            }
            ret.Add(summary);

            Last = mData.mLoadCombinations.Last;
            summary = new List<string>(Last + 1);
            for (int i = 1; i <= Last; ++i)
            {
                ZenviNia.Structure.StructLoads.StructLoadCaseCombination lcc = mData.mLoadCombinations[i];
                if (lcc != null)
                {
                    loadCombinations.Add(lcc);
                    summary.Add(lcc.ToString());
                }
            }
            ret.Add(summary);            

            return ret;
        }
        /// <summary>
        /// Asks the running analysis program to exit with ApplicationExit(false) and then clears
        /// the static reference. Any exception is swallowed, including one thrown by
        /// ApplicationExit before the reference is cleared.
        /// </summary>
        internal static void closeAnalysisProgram()
        {
            try
            {
                if (myETABSObject != null)
                    myETABSObject.ApplicationExit(false);
                myETABSObject = null;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Prepares the document and model data according to mDocOptions. With optMultipleModel,
        /// resetModelData gets false and, if optDeleteExisting is set, objects under rootLayer are
        /// deleted. Otherwise optDeleteExisting leads to resetModelData with true, and without it
        /// the earlier output is selected. It returns true on every path.
        /// </summary>
        internal bool prepareNewRun(RhinoDoc work)
        {
            if (mDocOptions.optMultipleModel)
            {
                resetModelData(work, false);
                if (mDocOptions.optDeleteExisting)
                {
                    if (mLayers.rootLayer != null)
                        ModelUtils.DeleteModelObjects(this, mLayers.rootLayer, work);
                }
            }
            else
            {
                if (mDocOptions.optDeleteExisting)
                    resetModelData(work, true);
                else if (work != null)
                {
                    // Without deleting, every object tagged with a user string under key UserStringKeys.mKey is
                    // selected, so the earlier output can be seen.
                    foreach (RhinoObject ro in work.Objects.GetObjectList(new ObjectEnumeratorSettings() { }))
                    {
                        // Any object whose user string under this key is non-empty counts as model
                        // output.
                        if (!string.IsNullOrEmpty(ro.Attributes.GetUserString(UserStringKeys.mKey)))
                            work.Objects.Select(ro.Id);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Draws the model into the document and then prints two notes from ModelTexts. The
        /// kept-output note appears only when optDeleteExisting is off; the model-key note is
        /// printed every time. It returns true whatever drawModel reports.
        /// </summary>
        internal bool drawAndReport(RhinoDoc work)
        {
            Rhino.Commands.Result rc = drawModel(work);
            if (!mDocOptions.optDeleteExisting)
                valleBex.printMessage(ModelTexts.printLinesToAnalysis);
            valleBex.printMessage(ModelTexts.printLinesToModelKey);
            return true;
        }
        /// <summary>
        /// Builds a new IFC database from mData in a fixed order. It creates the building and
        /// project, the grid, the storeys and the materials, then joints in an analysis model if
        /// asked, then frames and areas, slabs per storey, and finally loads, combinations and
        /// lists. perm is one IfcLookup passed to every conversion; slab types are stored in it by
        /// property ID, so each is created only once.
        /// </summary>
        internal ZenviNia.Ifc.DatabaseIfc convertToIfc(ZenviNia.Ifc.ModelView mw, ConvertToIfcOptions opt)
        {
            // The unit mappings are stored in fields before any member or joint conversion runs.
            mFirstMap = GetUnitMapping(opt.BoundaryConditionsModifier, true);
            mSecondMap = GetUnitMapping(opt.MemberReleaseStartModifier, true);
            IfcLookup perm = new IfcLookup();
            ZenviNia.Ifc.ModelView mView = mw;
            // With GenerateStructureAnalysis, Ifc2x3Coordination becomes Ifc2x3NotAssigned, and
            // any other view whose enum value is below 5 becomes Ifc4NotAssigned. Views at 5 or
            // above are kept as passed in.
            if (opt.GenerateStructureAnalysis)
            {
                if (mView == ZenviNia.Ifc.ModelView.Ifc2x3Coordination)
                    mView = ZenviNia.Ifc.ModelView.Ifc2x3NotAssigned;
                else if ((int)mView < 5)
                    mView = ZenviNia.Ifc.ModelView.Ifc4NotAssigned;
            }
            ZenviNia.Ifc.DatabaseIfc db = new ZenviNia.Ifc.DatabaseIfc(mView);
            db.Factory.Options.GenerateOwnerHistory = false;
            string fileName = "";
            string title = "Default", name = "SAP Model", desc = "Exported by SAP20.";
            // A non-empty Info.Title names both the project and the building; otherwise the
            // defaults on the line above are used.
            if (Info != null && !string.IsNullOrEmpty(Info.Title)) { title = Info.Title; name = Info.Title; }

            ZenviNia.Ifc.IfcBuilding building = new ZenviNia.Ifc.IfcBuilding(db, name) { Description = desc };
            ZenviNia.Ifc.IfcProject project = new ZenviNia.Ifc.IfcProject(building, title, ZenviNia.Ifc.IfcUnitAssignment.Length.Metre);
            project.UnitsInContext.SetStructuralUnits();
            // Here Last is one past the final index, so these loops run while i < Last. A grid
            // line whose name holds any digit goes to the first axis list, and any other name goes
            // to the second. For example, "A1" joins the first list and "B" the second.
            int Last = mData.mGridLines.Last + 1;
            List<ZenviNia.Ifc.IfcGridAxis> ifcGridAxesX = new List<ZenviNia.Ifc.IfcGridAxis>(), ifcGridAxesY = new List<ZenviNia.Ifc.IfcGridAxis>();
            for (int i = 1; i < Last; ++i)
            {
                StructGridLine sgl = mData.mGridLines[i];
                if (sgl == null)
                    continue;
                ZenviNia.Ifc.IfcGridAxis iga = sgl.GetIfc(db);
                if (iga == null)
                    continue;
                if (sgl.Name.Any(char.IsDigit))
                    ifcGridAxesX.Add(iga);
                else
                    ifcGridAxesY.Add(iga);
            }
            // A grid is only created when at least one axis was produced.
            if (ifcGridAxesX.Count > 0 || ifcGridAxesY.Count > 0)
                new ZenviNia.Ifc.IfcGrid(building, ifcGridAxesX, ifcGridAxesY, null, new List<int>());
            Last = mData.mGridPlanes.Last + 1;
            List<ZenviNia.Ifc.IfcBuildingStorey> storeys = new List<ZenviNia.Ifc.IfcBuildingStorey>();
            Dictionary<string, ZenviNia.Ifc.IfcBuildingStorey> dictStoreys = new Dictionary<string, ZenviNia.Ifc.IfcBuildingStorey>();
            for (int i = 1; i < Last; ++i)
            {
                StructGridPlane sgp = mData.mGridPlanes[i];
                // Only grid planes with mIsStorey set become storeys.
                if (sgp == null || !sgp.mIsStorey)
                    continue;
                // Keeps storeys sorted by elevation: index stops at the first storey that is
                // higher than the new level. Equal levels keep the order in which they were added.
                // For example, elevations [0, 6] and level 3 give index 1 and the list [0, 3, 6].
                int index = 0;
                for (; index < storeys.Count; ++index)
                {
                    if (storeys[index].Elevation > sgp.mLevel)
                        break;
                }
                ZenviNia.Ifc.IfcLocalPlacement lp = new ZenviNia.Ifc.IfcLocalPlacement(building.ObjectPlacement, new ZenviNia.Ifc.IfcAxis2Placement3D(new ZenviNia.Ifc.IfcCartesianPoint(db, 0, 0, sgp.mLevel)));
                ZenviNia.Ifc.IfcBuildingStorey storey = new ZenviNia.Ifc.IfcBuildingStorey(building, sgp.Name, lp, null) { Elevation = sgp.mLevel };
                storeys.Insert(index, storey);
                // dictStoreys is keyed by name, so a later storey with the same name replaces the
                // earlier entry here, while both stay in storeys.
                dictStoreys[storey.Name] = storey;
            }
            // Building stories join the same sorted list as the storey grid planes, placed by
            // mElevation instead of mLevel.
            Last = mData.mStories.Last + 1;
            for (int i = 1; i < Last; ++i)
            {
                BuildingStory sgp = mData.mStories[i];
                if (sgp == null)
                    continue;
                int index = 0;
                for (; index < storeys.Count; ++index)
                {
                    if (storeys[index].Elevation > sgp.mElevation)
                        break;
                }
                ZenviNia.Ifc.IfcLocalPlacement lp = new ZenviNia.Ifc.IfcLocalPlacement(building.ObjectPlacement, new ZenviNia.Ifc.IfcAxis2Placement3D(new ZenviNia.Ifc.IfcCartesianPoint(db, 0, 0, sgp.mElevation)));
                ZenviNia.Ifc.IfcBuildingStorey storey = new ZenviNia.Ifc.IfcBuildingStorey(building, sgp.Name, lp, null) { Elevation = sgp.mElevation };
                storeys.Insert(index, storey);
                dictStoreys[storey.Name] = storey;
            }
            // Materials are converted before any member, with perm passed to every conversion.
            Last = mData.mMaterials.Last + 1;
            for (int i = 1; i < Last; ++i)
            {
                StructMaterial sm = mData.mMaterials[i];
                if (sm != null)
                    sm.ToIfc(db, perm);
            }
            ZenviNia.Ifc.IfcStructuralAnalysisModel sam = null;
            // sam stays null unless GenerateStructureAnalysis is set, and joints are converted
            // only in that case.
            if (opt.GenerateStructureAnalysis)
            {
                sam = new ZenviNia.Ifc.IfcStructuralAnalysisModel(building, "", ZenviNia.Ifc.IfcAnalysisModelTypeEnum.LOADING_3D);
                Last = mData.mJoints.Last + 1;
                for (int i = 1; i < Last; ++i)
                {
                    StructNode sn = mData.mJoints[i];
                    if (sn == null)
                        continue;
                    sn.ToIfc(sam, opt, new List<int>());
                }
            }
            // There is one face collector per storey, in elevation order, and element conversion
            // fills them. With no storeys at all, a single storey named PRIMARY is created to
            // collect every face.
            List<ZenviNia.Ifc.IfcStructuralSurfaceMember.StoreyFaces> actions = storeys.ConvertAll(x => new ZenviNia.Ifc.IfcStructuralSurfaceMember.StoreyFaces(x));
            if (storeys.Count == 0)
                actions.Add(new ZenviNia.Ifc.IfcStructuralSurfaceMember.StoreyFaces(new ZenviNia.Ifc.IfcBuildingStorey(building, "PRIMARY", 0)));

            Last = mData.mFrames.Last + 1;
            List<ZenviNia.Structure.Elements.StructElem> retainedItems = new List<ZenviNia.Structure.Elements.StructElem>();

            // In this first pass every non-null frame is converted analytically; placing the
            // physical elements waits for the second pass below.
            for (int i = 1; i < Last; ++i)
            {
                ZenviNia.Structure.Elements.StructElem sf = mData.mFrames[i];
                if (sf != null)
                {
                    // The cached references mIfcElement and mIfcMember are cleared so each export builds fresh
                    // IFC objects.
                    sf.mIfcElement = null;
                    sf.mIfcMember = null;
                    if (opt.GenerateStructureAnalysis)
                        sf.convertIfcAnalytic(sam, opt, perm);
                    // Elements with suppressRepresentation set stay in the analysis model but are not placed in the
                    // building.
                    if (!sf.suppressRepresentation)
                        retainedItems.Add(sf);
                }
            }
            // The second pass places the kept frames in the building, after every frame's analytic
            // conversion has run, and lets them add faces to the storey collectors.
            for (int index = 0; index < retainedItems.Count; index++)
                retainedItems[index].convertIfcElement(building, opt, perm, actions);
            // Areas are converted both analytically and as elements in one pass. sam is null here
            // when GenerateStructureAnalysis is off.
            Last = mData.mSAPAreas.Last + 1;
            for (int i = 1; i < Last; ++i)
            {
                ZenviNia.Structure.SAP.SAPArea sa = mData.mSAPAreas[i];
                if (sa != null)
                {
                    sa.mIfcElement = null;
                    sa.mIfcMember = null;
                    sa.convertIfcAnalytic(sam, opt, perm);
                    sa.convertIfcElement(building, opt, perm, actions);
                }
            }

            // Turns the collected faces into slabs. Each FaceSets key is an area property index:
            // its material gives the layer, and its thickness and name give the slab type. With
            // exactly one storey the slabs go into the building itself instead of that storey.
            foreach (ZenviNia.Ifc.IfcStructuralSurfaceMember.StoreyFaces action in actions)
            {
                ZenviNia.Ifc.IfcSpatialElement spatialElement = action.Storey;
                if (storeys.Count == 1)
                    spatialElement = building;
                foreach (KeyValuePair<int, ZenviNia.Ifc.IfcConnectedFaceSet> kvp in action.FaceSets)
                {
                    ZenviNia.Structure.SAP.SAPAreaProp sap2d = mData.mAreaProps[kvp.Key];
                    StructMaterial material = sap2d == null ? null : mData.mMaterials[sap2d.mMatIndex];
                    // Face sets whose property or material cannot be found are skipped.
                    if (material == null) continue;

                    ZenviNia.Ifc.IfcMaterial ifcMaterial = material.ToIfc(db, perm);
                    ZenviNia.Ifc.IfcSlabType slabType = null;
                    // Slab types are cached in perm.mSlabTypes by property ID. The first use
                    // creates a FLOOR type with one material layer of mThickness, and later sets
                    // with the same property reuse it.
                    if (!perm.mSlabTypes.TryGetValue(sap2d.ID, out slabType) && slabType == null)
                    {
                        slabType = new ZenviNia.Ifc.IfcSlabType(sap2d.Name, new ZenviNia.Ifc.IfcMaterialLayerSet(new ZenviNia.Ifc.IfcMaterialLayer(ifcMaterial, sap2d.mThickness, ""), sap2d.Name), ZenviNia.Ifc.IfcSlabTypeEnum.FLOOR);
                        perm.mSlabTypes[sap2d.ID] = slabType;
                    }
                    ZenviNia.Ifc.IfcMaterialLayerSet ifcLayerSet = slabType.MaterialSelect as ZenviNia.Ifc.IfcMaterialLayerSet;
                    // The faces are optimized within mData.mTolerance, using an octree sized to
                    // the set's bounding box, before each is turned into a Brep.
                    ZenviNia.Geometry.NodeOctree ot = new ZenviNia.Geometry.NodeOctree(mData.mTolerance, kvp.Value.GetBoundingBox(false));
                    kvp.Value.optimizeFaces(new ZenviNia.Ifc.IfcRepresentationItem.GeometryOptimizeOptions(mData.mTolerance, db.Tolerance, db.ToleranceAngleRadians), ot);

                    foreach (ZenviNia.Ifc.IfcFace face in kvp.Value.CfsFaces)
                    {
                        // A face that yields no Brep is skipped without a message.
                        Brep brep = face.GetBrep(new ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions(mData.mTolerance, db.Tolerance, db.ToleranceAngleRadians) { Precise = true });
                        if (brep != null)
                        {
                            try
                            {
                                ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions ccopt = new ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions(db);
                                // The slab is offset by the negative of the layer set TotalThickness. A
                                // failure on one face is printed, and the remaining faces still go
                                // out.
                                ZenviNia.Ifc.IfcSlab slab = new ZenviNia.Ifc.IfcSlab(spatialElement, slabType, brep, -ifcLayerSet.TotalThickness, true, null, ccopt, new List<int>());
                            }
                            catch (Exception e) { valleBex.printMessage(e.Message); }
                        }
                    }
                }
            }
            if (opt.GenerateStructureAnalysis)
            {
                // Load patterns are converted before loads, because each load below looks up the
                // IFC load case stored on its pattern.
                Last = mData.mLoadPatterns.Last + 1;
                for (int i = 1; i < Last; ++i)
                {
                    ZenviNia.Structure.SAP.SAPLoadPattern sa = mData.mLoadPatterns[i];
                    if (sa != null)
                        sa.Ifc(sam);
                }
                Last = mData.mLoads.Last + 1;
                for (int i = 1; i < Last; ++i)
                {
                    ZenviNia.Structure.StructLoads.StructLoad sl = mData.mLoads[i];
                    if (sl != null)
                    {
                        // Uniform load set assignments are added without a load case; every other
                        // load needs the pattern at index CaseId to have a case mIfcLoadCase.
                        if(sl is ZenviNia.Structure.SAP.SAPUniformLoadSetAssign)
                            sl.Ifc(sam, null);
                        else
                        {
                            try
                            {
                                // CaseId indexes the load pattern table. Any exception from the
                                // lookup or from the conversion is swallowed, and that load is
                                // left out.
                                ZenviNia.Structure.StructLoads.StructLoadCase slc = mData.mLoadPatterns[sl.CaseId];
                                if(slc != null && slc.mIfcLoadCase != null)
                                    sl.Ifc(sam, slc.mIfcLoadCase);
                            }
                            catch (Exception) { }
                        }
                    }
                }
                // Combinations and lists are converted last, once the loads are in the analysis
                // model.
                Last = mData.mLoadCombinations.Last + 1;
                for (int i = 1; i < Last; ++i)
                {
                    ZenviNia.Structure.StructLoads.StructLoadCaseCombination lc = mData.mLoadCombinations[i];
                    if (lc != null)
                        lc.Ifc(sam, new List<int>());
                }
                Last = mData.mLists.Last + 1;
                for (int i = 1; i < Last; ++i)
                {
                    ZenviNia.Structure.StructLists.StructList sl = mData.mLists[i];
                    if (sl != null)
                        sl.createIfc(sam);
                }
            }
            if (fileName != "")
                valleBex.SetClipboardText(fileName);
            return db;
        }

        /// <summary>
        /// Makes one frame per curve that is at least minlength long, joining its end points to
        /// joints found or created within gap. When split is set, a curve whose end joints already
        /// share a line is skipped. Frame IDs count up from 1 within each call, and ptInd is passed
        /// by reference through both end lookups.
        /// </summary>
        internal bool addFramesFromCurves(List<Curve> curves, bool split, double minlength)
        {
            double gap = minlength;
            // A negative minlength gives gap 0.001, and every curve then passes the length test
            // below. For example, minlength -1 keeps even a zero-length curve.
            if (gap < 0)
                gap = 0.001;
            int Last = curves.Count;
            int ptInd = 1, nodeInd = 1;
            bool create;
            for (int i = 0; i < Last; ++i)
            {
                Curve c = curves[i];
                if (c.GetLength() < minlength) continue;
                SAPNode start = mData.GetOrCreateJoint(c.PointAtStart, ref ptInd, gap, out create);
                SAPNode end = mData.GetOrCreateJoint(c.PointAtEnd, ref ptInd, gap, out create);
                // start.FindLine(end.mID) checks only from the start joint toward the end joint.
                if (split && start.FindLine(end.mID) != null) continue;
                ZenviNia.Structure.SAP.SAPFrame f = ZenviNia.Structure.SAP.SAPFrame.CreateDefault(nodeInd++);
                f.mNodes = new int[] { start.mID, end.mID };
                f.mAxisCurve = c;
                mData.AddFrame(f);
            }
            return true;
        }
        /// <summary>
        /// Shows a message box when quiet license validation does not return VALID; in any other
        /// case nothing happens.
        /// </summary>
        internal void ddc()
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
                System.Windows.Forms.MessageBox.Show("The installed Xbim version isnt compatible with ZenviNia's release build " + LicenseSettings.licenseOptionsString + ", contact ZenviNia, otherwise opening ifc files may fail", ModelTexts.titleErrorXbim, MessageBoxButtons.OK);
        }
        /// <summary>
        /// Parses one line and returns only a frame. An empty line, a line with no tokens, or a
        /// line that SAPNode.parseFields accepts gives null before frame parsing is tried.
        /// </summary>
        internal StructObj parseTextLine(string line)
        {
            if (line != "")
            {
                List<string> tokens = TextParsing.SplitWords(line);
                if (tokens.Count < 1)
                    return null;
                if (SAPNode.parseFields(this, tokens) != null)
                    return null;
                ZenviNia.Structure.SAP.SAPFrame frame = ZenviNia.Structure.SAP.SAPFrame.Parse(tokens, this);
                if (frame != null)
                    return frame;
                return null;
            }
            return null;
        }
        /// <summary>
        /// Each line is tried as a node, frame, area, section and then material, and the first
        /// parser that accepts it takes it. Empty lines and lines IsSkipLine matches are skipped.
        /// </summary>
        internal bool readTextRecords(List<string> fileText)
        {
            // An exception stops reading at the current line and is printed, and true is still
            // returned. Records read before it stay in mData.
            try
            {
                List<List<string>> sect2Lines = new List<List<string>>();
                for (int k = 0; k < fileText.Count; k++)
                {
                    string line = fileText[k];
                    if (line == "")
                        continue;
                    if (TextParsing.IsSkipLine(line))
                        continue;
                    List<string> tokens = TextParsing.SplitWords(line);
                    // A line with no tokens is skipped before any parser sees it.
                    if (tokens.Count < 1 || SAPNode.parseFields(this, tokens) != null)
                        continue;
                    if (ZenviNia.Structure.SAP.SAPFrame.Parse(tokens, this) != null)
                        continue;
                    if (ZenviNia.Structure.SAP.SAPArea.Parse(tokens, this, 1) != null)
                        continue;
                    if (ZenviNia.Structure.SAP.SAPSect.Parse(this, tokens) != null)
                        continue;
                    // Materials are tried last, and an accepted one is added to mData directly. A
                    // line no parser accepts is collected in sect2Lines.
                    StructMaterial mat = StructMaterial.parseFields(tokens);
                    if (mat != null)
                        mData.mMaterials.Add(mat);
                    else
                        sect2Lines.Add(tokens);
                }
            }
            catch (Exception e) { valleBex.printMessage(e.Message); }
            return true;
        }
        /// <summary>
        /// Reads the setting stored under the ProgramPath key from ModelTexts.
        /// </summary>
        internal string getProgramPathSetting()
        {
            return GetSettingString(ModelTexts.strProgramKeyPath);
        }
        /// <summary>
        /// Sends the model to the analysis program through myETABSObject and returns false on
        /// license failure, on a null BakeFactory or on any exception. btOpt is a copy of opt with
        /// license level and template path copied again; opt itself is only marked ComBake. OLE
        /// warnings go off first. After the license check passes, the finally block restores them
        /// and valleBex.ni on every way out, including the early false return.
        /// </summary>
        internal bool bakeVirtual(BakeOptions opt, ref string remark)
        {
            valleBex.warningsOLE(false);
            BakeOptions btOpt = new BakeOptions(opt);
            opt.ComBake = true;
            System.Globalization.NumberFormatInfo numberFormat = valleBex.ni;
            btOpt.LicenseLevel = opt.LicenseLevel;
            btOpt.TemplatePath = opt.TemplatePath;
            // The .US setting switches the shared number format to the comma variant. It is put
            // back when the run ends.
            if(GGRhinoUtil.Instance.GetSetting(AppName + ".US", false))
                valleBex.ni = valleBex.niCOMMA;
            string state = "";
            // The license failure path returns before the try block, so it restores the number
            // format and warnings itself.
            if (LicenseValidator.Current.ValidateAnalysis(ref state) != LicenseValidator.VALIDATE.VALID)
            {
                valleBex.printMessage(state);
                valleBex.ni = numberFormat;
                valleBex.warningsOLE(true);
                return false;
            }
            try
            {
                bool newModel = true;
                // newModel is passed by reference, so CreateBakeFactory can change it before
                // SetUpModel receives it.
                BakeFactory sapJSON = CreateBakeFactory(btOpt, ref newModel, ref remark);
                if (sapJSON == null)
                    return false;
                // The steps below fill the opened model in order; bakeMaterialData sends materials before
                // sections and members that use them.
                SetUpModel(btOpt, sapJSON, newModel, ref remark);

                bakeGroups(btOpt);
                bakeMaterialData(btOpt, sapJSON);
                bakeSectionDataWriteCSV(btOpt, sapJSON);
                bakeLinkPropData(btOpt, sapJSON);
                bakeJointData(btOpt);
                bakeFrameData(btOpt, sapJSON);
                bakeStructLineAndAreaData(btOpt);
                bakeGridLineData(btOpt, sapJSON);
                bakeConstraintData(btOpt, sapJSON);

                bakeSectionCutData(btOpt);
                BakeLoadPatterns(btOpt, sapJSON);
                bakeResponseSpectrumData(btOpt);

                int lastKey = 0;
                // When writing into an existing file, restraints and special-point flags are
                // removed from leftover points. Only points named "ggNode_..." (case-insensitive)
                // are affected; points whose node has mAutoMesh set, or that are shared with other
                // objects, are left alone.
                if (!opt.NewFile)
                {
                    string[] key = new string[1];
                    // GetNameList returns 0 on success and replaces key, through ref, with the
                    // full list of point names. The one-element starting array is only a
                    // placeholder.
                    int ret1 = myETABSObject.SapModel.PointObj.GetNameList(ref lastKey, ref key);
                    if (ret1 == 0)
                    {
                        int length = key.Length;
                        int isCommon = 0;
                        for (int k = 0; k < length; k++)
                        {
                            string value = (string)key.GetValue(k);
                            if (string.IsNullOrEmpty(value))
                                continue;
                            // The match ignores case under the current culture, so "GGNODE_5" is
                            // handled like "ggNode_5", while a name such as "P1" is skipped.
                            if (!value.StartsWith("ggNode_", true, System.Globalization.CultureInfo.CurrentCulture))
                                continue;
                            SAPNode node = mData.mJoints.getByName(value);
                            if (node != null && node.mAutoMesh)
                                continue;
                            ret1 = myETABSObject.SapModel.PointObj.GetCommonTo(value, ref isCommon);
                            // The point is skipped when the query fails or when isCommon reports
                            // other objects connected to it.
                            if (ret1 != 0 || isCommon != 0)
                                continue;
                            myETABSObject.SapModel.PointObj.DeleteRestraint(value, StructObj.mItemTypeObjects);
                            myETABSObject.SapModel.PointObj.DeleteSpecialPoint(value, StructObj.mItemTypeObjects);
                        }
                    }
                }
                // Settings text is added to the messages, and the whole message text is then
                // copied to the clipboard after saving.
                if (btOpt.messages != null)
                    btOpt.messages.Append(getSetting());
                myETABSObject.SapModel.View.RefreshView(0, false);
                // Saving happens only when a DocumentPath is given; otherwise the model is left
                // open unsaved.
                if(!string.IsNullOrEmpty(opt.DocumentPath))
                    myETABSObject.SapModel.File.Save(opt.DocumentPath);
                valleBex.warningsOLE(true);
                if (btOpt.messages != null)
                    Clipboard.SetText(btOpt.messages.ToString());
                // Entries in errorLog start with "; ", so Substring(2) drops the first separator.
                // For example, "; Materials:3" prints as "Materials:3".
                valleBex.printMessage(btOpt.errorLog.ToString().Substring(2));
            }
            catch (Exception e)
            {
                // The partial log is printed only when it holds more than the leading separator,
                // and then the failure text with its stack trace follows.
                string msg = btOpt.errorLog.ToString();
                if (!string.IsNullOrEmpty(msg) && msg.Length > 2)
                    valleBex.printMessage(msg.Substring(2));
                valleBex.printMessage(string.Concat("SAP Baked Model Failed ", e.Message, "\r\n", e.StackTrace, "\r\n"));
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early false return and the catch.
                valleBex.ni = numberFormat;
                valleBex.warningsOLE(true);
            }
            valleBex.ni = numberFormat;
            valleBex.warningsOLE(true);
            return true;
        }
        /// <summary>
        /// Bakes each mData material that the analysis model lacks. Steel and concrete names
        /// already there are gathered first. External materials are never baked: they are skipped
        /// silently if present and reported if missing. Catalogue materials, names already present
        /// and materials with empty text are also skipped. For example, existing steel "A" with
        /// model materials "A" and "B" bakes only "B" and logs "; Materials:1".
        /// </summary>
        void bakeMaterialData(BakeOptions opt, BakeFactory model)
        {
            try
            {
                int actCount = 0;
                int modLast = mData.mMaterials.Last + 1;
                System.Collections.Generic.HashSet<string> added = new System.Collections.Generic.HashSet<string>();
                string[] pre = new string[0];
                // pre and actCount are filled by reference on each call, so the concrete names
                // come from the second call's own result.
                if (myETABSObject.SapModel.PropMaterial.GetNameList(ref actCount, ref pre, CSiAPIv1.eMatType.Steel) == 0)
                {
                    foreach (string existing in pre)
                        added.Add(existing);
                }
                if (myETABSObject.SapModel.PropMaterial.GetNameList(ref actCount, ref pre, CSiAPIv1.eMatType.Concrete) == 0)
                {
                    foreach (string existing in pre)
                        added.Add(existing);
                }
                // actCount is reset here because the name queries above overwrote it; from this
                // point it counts baked materials.
                actCount = 0;
                for (int k = 1; k < modLast; ++k)
                {
                    ZenviNia.Structure.StructMaterial mat = mData.mMaterials[k];
                    if (mat == null)
                        continue;
                    if (mat.Status == StructObj.STATUS.EXTERNAL)
                    {
                        if (added.Contains(mat.Name))
                            continue;
                        valleBex.printMessage("External Material " + mat.Name);
                        continue;
                    }
                    if (added.Contains(mat.Name) || mat.IsCatalouge)
                        continue;
                    string line = mat.ToString();
                    if (line == "")
                        continue;
                    ++actCount;
                    // opt.messages may be null; in that case ?. skips the append, and the material
                    // is still baked.
                    opt.messages?.Append(line + ";235;345;0\r\n");

                    // The length and load factors from the options are passed to each material's
                    // bake along with the factory.
                    mat.BakeToSap(myETABSObject.SapModel, opt.factor, opt.factorLoads, model);
                }
                // Any exception in this method is printed, and the count is then not logged, so
                // bakeVirtual continues with its next step.
                opt.errorLog.Append("; Materials:" + actCount.ToString());
            }
            catch (Exception e) { valleBex.printMessage("Failure in Written Properties:" + e.Message); }
        }
    }
    /// <summary>
    /// Texts of the model's messages to the user and the key of the program path setting.
    /// </summary>
    internal static class ModelTexts
    {
        internal static string printLinesToAnalysis = "Earlier output kept: objects of the model are selected.";
        internal static string printLinesToModelKey = "Model objects carry the model key in their user text.";
        /// <summary>
        /// The key read by getProgramPathSetting.
        /// </summary>
        internal static string strProgramKeyPath = "ProgramPath";
        /// <summary>
        /// Used as the caption of the message box shown by ddc.
        /// </summary>
        internal static string titleErrorXbim = "Ifc library version";
    }
}
