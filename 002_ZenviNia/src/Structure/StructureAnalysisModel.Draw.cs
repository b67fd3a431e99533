/*
 * Imports groups from a CSi API model into the model's lists, reads a text table file of
 * materials, load patterns and load cases into mData, and draws the model's contents into a Rhino
 * document. drawModel is the drawing entry point: it sets up layers, then calls the node, centre
 * line, 3D, line, area, polyline and grid line methods according to the shared static
 * StructureModel.mDocOptions flags. Node, centre line and 3D drawing check the licence first, and
 * without a valid licence node and frame centre line output stops at a fixed count. The mData
 * collections are indexed from 1 to Last, and new items read from text take the ID Last + 1.
 * findContinuingFrame and showModelObjects work on frames already held in mData and on objects
 * already in the document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Licensing;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using Rhino.Commands;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.Elements;
using Commands = Rhino.Commands;

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        /// <summary>
        /// Builds one StructList per group name in the connected model, holding the IDs of the
        /// model's nodes, frames and SAP areas whose names appear in that group's assignments. It
        /// returns true in every case, including when the group name list cannot be read.
        /// </summary>
        bool SapSetGroups(StructureModel.ScaleFactors sf, StructObj.STATUS status)
        {
            int num = 0;
            string[] groupNames = new string[1];
            // A nonzero return code from GetNameList makes the method return at once, so no lists
            // are added.
            if (myETABSObject.SapModel.GroupDef.GetNameList(ref num, ref groupNames) != 0)
                return true;
            for (int i = 0; i < num; i++)
            {
                string groupName = (string)groupNames.GetValue(i);
                int nAssigns = 0;
                string[] elemNames = new string[0];
                int[] elmType = new int[0];
                // The return code of GetAssignments is not checked, and the loop below runs over
                // as many entries as nAssigns reports.
                myETABSObject.SapModel.GroupDef.GetAssignments(groupName, ref nAssigns, ref elmType, ref elemNames);
                List<int> joints = new List<int>();
                List<int> frames = new List<int>();
                List<int> areas = new List<int>();
                List<StructObj> objs = new List<StructObj>();
                for (int j = 0; j < nAssigns; j++)
                {
                    // The try block wraps a single assignment, so an exception skips only that
                    // element and the rest of the group is still collected.
                    try
                    {
                        int type = (int)elmType.GetValue(j);
                        string name = elemNames.GetValue(j) as string;
                        // Type code 1 is looked up in mNodes, 2 in mFrames and 5 in mSAPAreas. Any
                        // other code, or a name that has no match in the model, adds nothing.
                        if (type == 1)
                        {
                            StructNode sn = mData.mNodes.getByName(name);
                            if (sn != null)
                                joints.Add(sn.ID);
                        }
                        else if (type == 2)
                        {
                            ZenviNia.Structure.SAP.SAPFrame sn = mData.mFrames.getByName(name);
                            if (sn != null)
                                frames.Add(sn.ID);
                        }
                        else if (type == 5)
                        {
                            ZenviNia.Structure.SAP.SAPArea sn = mData.mSAPAreas.getByName(name);
                            if (sn != null)
                                areas.Add(sn.ID);
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
                // A new ID is taken from findLowestAvailableID(1) for each group, and the group is added even when
                // all three lists are empty.
                StructList sg = new StructList(mData.mLists.findLowestAvailableID(1), groupName, joints, frames, areas);
                mData.mLists.Add(sg);
            }

            return true;
        }
        /// <summary>
        /// Parses the text file line by line. Units start as kN, mm and C, and a units row resets
        /// them for every row after it. A row beginning with one of three headings opens a block of
        /// materials, load patterns or load cases, and that block ends at the first blank line.
        /// Rows outside a block that match neither case are ignored.
        /// </summary>
        internal void readTextTables(string texts)
        {
            eForce unitForce = eForce.kN;
            eLength unitLength = eLength.mm;
            eTemperature unitTemperature = eTemperature.C;
            // Worked example: if sf.Factor1 is 1000 and sf.Factor3 is 1, then scaleMass is 0.001,
            // scaleForce is 1 and scaleAcceleration is 1 / 9.8061 / 1e-9, which is about 1.0198e8.
            StructureModel.ScaleFactors sf = ScaleFactors(unitForce, unitLength, unitTemperature);
            double scale;
            double scaleMass = 1 / sf.Factor1;
            double scaleForce = 1 / sf.Factor3;
            double scaleAcceleration = scaleForce / 9.8061 / scaleMass / scaleMass / scaleMass;
            string[] allLines = System.IO.File.ReadAllLines(texts);
            for (int i = 0; i < allLines.Length; i++)
            {
                string str = allLines[i].Trim();
                if (string.IsNullOrEmpty(str))
                    continue;
                List<string> pItems = TextParsing.SplitWords(str);
                if (string.Compare(pItems[0], StringResources.Get(149886), true) == 0)
                {
                    // The units row needs at least four words. Enum.TryParse sets a unit to its
                    // enum default when the word does not parse, so the previous unit is not kept.
                    Enum.TryParse(pItems[1], out unitForce);
                    Enum.TryParse(pItems[2], out unitLength);
                    Enum.TryParse(pItems[3], out unitTemperature);
                    sf = ScaleFactors(unitForce, unitLength, unitTemperature);
                    scaleMass = 1 / sf.Factor1;
                    scaleForce = 1 / sf.Factor3;
                    scaleAcceleration = scaleForce / 9.8061 / scaleMass / scaleMass / scaleMass;
                }
                else if (str.ToUpper().StartsWith(StringResources.Get(149827)))
                {
                    // Each block reads allLines[++i] without a bound check. The file therefore
                    // needs a blank line after each block, because reading past the last line
                    // throws.
                    str = allLines[++i].Trim();
                    StructMaterialElasticIso sm = null;
                    while (!string.IsNullOrEmpty(str.Trim()))
                    {
                        pItems = TextParsing.SplitWords(str);
                        if (string.Compare(pItems[0], StringResources.Get(149803), true) == 0)
                        {

                            // Consecutive rows naming the same material reuse sm. Otherwise the
                            // material is looked up by name. If none is found, or the one found is
                            // not a StructMaterialElasticIso, a new one with ID Last + 1 and that
                            // name is added.
                            if (sm == null || string.Compare(sm.Name, pItems[1], true) != 0)
                            {
                                sm = mData.mMaterials[pItems[1]] as StructMaterialElasticIso;
                                if (sm == null)
                                    mData.mMaterials.Add(sm = new StructMaterialElasticIso(mData.mMaterials.Last + 1) { Name = pItems[1] });
                            }
                            // Properties come as key and value pairs from the third word on, so j
                            // steps by 2 and the value is read at j + 1. A key left without a
                            // value indexes past the end of the list.
                            for (int j = 2; j < pItems.Count; j += 2)
                            {
                                if (string.Compare(pItems[j], StringResources.Get(149796), true) == 0)
                                {
                                    // If the value does not parse, TryParse leaves sm.mMaterialType at its
                                    // enum default.
                                    Enum.TryParse(pItems[j + 1], true, out sm.mMaterialType);
                                }
                                else if (string.Compare(pItems[j], StringResources.Get(149817), true) == 0)
                                {
                                    if (double.TryParse(pItems[j + 1], out scale))
                                        sm.mDensity = scale * scaleAcceleration;
                                }
                                else if (string.Compare(pItems[j], StringResources.Get(150241), true) == 0)
                                {
                                    if (double.TryParse(pItems[j + 1], out scale))
                                        sm.mE = scale * scaleForce / scaleMass / scaleMass;
                                }
                                else if (string.Compare(pItems[j], StringResources.Get(150245), true) == 0)
                                {
                                    // Poisson's ratio and the thermal coefficient are stored
                                    // without unit scaling. double.TryParse writes 0 into the
                                    // field when the text does not parse.
                                    double.TryParse(pItems[j + 1], out sm.mPoisson);
                                }
                                else if (string.Compare(pItems[j], StringResources.Get(150148), true) == 0)
                                {
                                    double.TryParse(pItems[j + 1], out sm.mThermalCoefficient);
                                }
                            }
                        }
                        str = allLines[++i].Trim();
                    }
                }
                else if (str.ToUpper().StartsWith(StringResources.Get(150150)))
                {
                    // In each pattern row, word 1 is the name, word 3 the type and word 5 the
                    // number passed as sw. Each row adds a new SAPLoadPattern with ID Last + 1,
                    // even when the name repeats.
                    str = allLines[++i].Trim();
                    while (!string.IsNullOrEmpty(str.Trim()))
                    {
                        pItems = TextParsing.SplitWords(str);
                        if (string.Compare(pItems[0], StringResources.Get(150117), true) == 0)
                        {
                            string name = pItems[1];
                            SAPLoadPattern.LOADTYPE type = SAPLoadPattern.LOADTYPE.DEAD;
                            // A type word that does not match a LOADTYPE name, ignoring case,
                            // falls back to OTHER instead of the DEAD initial value.
                            if (!Enum.TryParse(pItems[3], true, out type))
                                type = SAPLoadPattern.LOADTYPE.OTHER;
                            double sw = 0;
                            double.TryParse(pItems[5], out sw);
                            SAPLoadPattern sp = new SAPLoadPattern(mData.mLoadPatterns.Last + 1, name, type, sw);
                            mData.mLoadPatterns.Add(sp);
                        }
                        str = allLines[++i].Trim();
                    }
                }
                else if (str.ToUpper().StartsWith(StringResources.Get(150134)))
                {
                    str = allLines[++i].Trim();
                    // Consecutive rows for the same case reuse sc, so a case split over several
                    // rows is added once and each row adds its patterns to it.
                    SAPLoadCase sc = null;
                    while (!string.IsNullOrEmpty(str.Trim()))
                    {
                        pItems = TextParsing.SplitWords(str);
                        if (string.Compare(pItems[0], StringResources.Get(150083), true) == 0)
                        {
                            string name = pItems[1];
                            if (sc == null || string.Compare(name, sc.Name, true) != 0)
                            {
                                // Word 3, with the text of resource 150108 removed, chooses the
                                // class. Only two type words create a case. For any other type sc
                                // stays null, and every pattern on those rows is skipped.
                                string type = pItems[3].Replace(StringResources.Get(150108), "");
                                sc = null;
                                if (string.Compare(type, StringResources.Get(150096), true) == 0)
                                    sc = new SAPLoadCaseStatic(name, new List<SAPLoadPattern>(), new List<double>());
                                else if (string.Compare(type, StringResources.Get(150076), true) == 0)
                                    sc = new SAPLoadCaseModalEigen() { Name = name };
                                if (sc != null)
                                {
                                    sc.mID = mData.mLoadCases.Last + 1;
                                    mData.mLoadCases.Add(sc);
                                }
                            }
                            if (sc != null)
                            {
                                // From the third word on, a word matching resource 150042 is
                                // followed by a pattern name. If the next word matches resource
                                // 150034, the word after that is the factor and j skips past both.
                                // For example, a row ending "key DEAD factorKey 1.2" adds
                                // PatternAndFactor(ID of DEAD, 1.2), and without the factor pair
                                // the factor stays 1.
                                for (int j = 2; j < pItems.Count; j++)
                                {
                                    if (string.Compare(pItems[j], StringResources.Get(150042), true) == 0)
                                    {
                                        j++;
                                        string sLoadCase = pItems[j];
                                        // Patterns are found by name among those already read. A
                                        // load case row must therefore come after its pattern rows
                                        // in the file, or the pattern is skipped.
                                        SAPLoadPattern sp = mData.mLoadPatterns[sLoadCase];
                                        if (sp != null)
                                        {
                                            double scaleFactor = 1;
                                            // At least one more word must follow the pattern name,
                                            // because pItems[j + 1] is read without a count check.
                                            if (string.Compare(pItems[j + 1], StringResources.Get(150034), true) == 0)
                                            {
                                                if (double.TryParse(pItems[j + 2], out scale))
                                                    scaleFactor = scale;
                                                j += 2;
                                            }
                                            sc.mPatternAndFactors.Add(new PatternAndFactor(sp.ID, scaleFactor));
                                        }
                                    }
                                }
                            }
                        }
                        str = allLines[++i].Trim();
                    }
                }
            }
        }
        /// <summary>
        /// The tolerance is the active document's absolute tolerance scaled by
        /// SolviFen.mScaleFromCAD, or 0.001 when there is no active document. The constructor below
        /// replaces it when document options already exist.
        /// </summary>
        internal StructureAnalysisModel() : this((RhinoDoc.ActiveDoc != null ? RhinoDoc.ActiveDoc.ModelAbsoluteTolerance * SolviFen.SolviFen.mScaleFromCAD : 0.001)){ }
        internal UNITS mUnits = UNITS.kN_m_C;
        internal bool SaveExtraInformation = true;
        internal double mCurvedFrameSagitta = 5.0e-3;
        internal string mApplicationPath = "";
        internal ModelInformation Info = new ModelInformation();
         internal bool czm = true;
        internal int czo = 1;
        internal StructureAnalysisModel(double tolerance) : base(tolerance)
        {
            // pointTol is read from the options present before this constructor replaces them at
            // its end. A second model therefore takes its tolerance from the options created by
            // the first one.
            if (StructureModel.mDocOptions != null)
                mTolerance = StructureModel.mDocOptions.pointTol;
            // mCosAngleTolerance is the cosine of 1 degree, so it can be compared directly with dot products of
            // unit vectors.
            mCosAngleTolerance = Math.Cos(Math.PI / 180 * 1);
            // CleanModel runs after the tolerances are set and before the shared options are
            // replaced.
            CleanModel();
            // mDocOptions is static and shared by every StructureModel. Every construction
            // discards the option values set so far, including through the copy constructor, which
            // chains here.
            StructureModel.mDocOptions = new StructDocOptions();
        }
        /// <summary>
        /// The copy shares the tolerance of other and deep-builds its own data container from
        /// other.mData.
        /// </summary>
        internal StructureAnalysisModel(StructureAnalysisModel other) : this(other.mData.mTolerance) { mData = new SAPModelData(this, other.mData); }
        #region Member functions

        /// <summary>
        /// Prepares the layer and clears or resets the model data, then marks mLayers.initialized false. It
        /// always returns 0.
        /// </summary>
        internal int resetModelData(RhinoDoc doc, bool clear)
        {
            if (doc != null)
            {
                Layer lSAP = StructureModel.mLayers.GetRootLayer(doc, mNamePrefix, false);
            }
            if (mData != null)
                mData.Reset(clear);
            StructureModel.mLayers.initialized = false;
            return 0;
        }
        /// <summary>
        /// Draws each kind of model content into doc in a fixed order: nodes, then centre lines, 3D
        /// elements, lines, areas, polylines and grid lines. It returns Result.Success on every
        /// path that reaches the end.
        /// </summary>
        internal Result drawModel(RhinoDoc doc)
        {
            // Number formatting is switched to the dot decimal format while drawing and restored
            // at the end. An exception before then leaves the dot format in place.
            NumberFormatInfo ni = valleBex.ni;
            valleBex.ni = valleBex.niDOT;
            StructureModel.mLayers.SetupLayers(doc, this, true, false);
            // The test adds the Last values of mJoints and mNodes, but drawNodes only walks
            // mJoints.
            if (StructureModel.mDocOptions.optDrawNodes && mData.mJoints.Last + mData.mNodes.Last > 0)
            {
                drawNodes(doc);
                if(doc!=null) doc.Views.Redraw();
            }

            // Centre lines and 3D elements are drawn only when there is at least one frame or SAP
            // area. dcr and dct only return a constant, so the calls around the drawing have no
            // other effect.
            if (mData.mFrames.Last > 0 || mData.mSAPAreas.Last > 0)
            {
                if (StructureModel.mDocOptions.optDrawCL)
                {
                    if (StructureModel.mDocOptions.optDrawCLon3dLayer)
                        dcr(doc);
                    drawCentreLines(doc, StructureModel.mDocOptions.optDraw2DCL, StructureModel.mDocOptions.optDrawCLon3dLayer);
                    if (StructureModel.mDocOptions.optDrawCLon3dLayer)
                        dct(doc);
                    if (doc != null) doc.Views.Redraw();
                }
                if (StructureModel.mDocOptions.optDraw3D)
                {
                    dcr(doc);
                    draw3DElements(doc);
                    dct(doc);
                    if (doc != null) doc.Views.Redraw();
                }
            }

            // Lines and areas each depend on their own option, while polylines and grid lines are
            // drawn whenever any exist.
            if (mData.mLines.Last > 0 && StructureModel.mDocOptions.optDrawLines)
                drawLines(doc);
            if (mData.mAreas.Last > 0 && StructureModel.mDocOptions.optDrawArea)
                drawAreas(doc);
            if (mData.mPolyLines.Last > 0)
                drawPolyLines(doc);
            if (mData.mGridLines.Last > 0)
                drawGridLines(doc);
            valleBex.ni = ni;
            return Result.Success;
        }
        /// <summary>
        /// Bakes joints into the document. The while loop never repeats, because every branch of
        /// the switch returns true.
        /// </summary>
        internal bool drawNodes(RhinoDoc doc)
        {
            while (true)
            {
                int count = mData.mJoints.Last;
                string errMsg = "";
                switch (LicenseValidator.Current.ValidateAnalysis(ref errMsg))
                {
                    case LicenseValidator.VALIDATE.VALID:
                        {
                            // With the licence valid and both dummy and unused nodes requested,
                            // every non-null joint is baked and the filtering below is skipped.
                            if (StructureModel.mDocOptions.optDrawDummyNodes && StructureModel.mDocOptions.optDrawUnused)
                            {
                                for (int i = 1; i <= count; i++)
                                {
                                    StructNode sn = mData.mJoints[i];
                                    if (sn != null)
                                        sn.bimBake(doc);
                                }
                                return true;
                            }
                            int countFrames = mData.mFrames.Last;
                            // The arrays have count + 1 entries, so joint IDs 1 to count index
                            // them directly. Index 0 passes the range checks but is never baked,
                            // because the final loop starts at 1.
                            bool[] addNode = new bool[count + 1];
                            bool[] dummyNode = new bool[count + 1];
                            for (int j = 1; j <= countFrames; j++)
                            {
                                SAPFrame frame = mData.mFrames[j];
                                if (frame != null)
                                {
                                    // Nodes of frames flagged mDummy are kept apart as dummy nodes,
                                    // unless dummy nodes are drawn anyway.
                                    if (frame.mDummy && !StructureModel.mDocOptions.optDrawDummyNodes)
                                    {
                                        // When dummy nodes are drawn, the nodes of dummy frames go
                                        // to addNode instead, so dummyNode stays all false. A node
                                        // shared by a dummy frame and another frame lands in both
                                        // arrays, and addNode decides for it.
                                        for (int i = 0, num1 = frame.mNodes.GetUpperBound(0); i <= num1; i++)
                                        {
                                            int iPoint = frame.mNodes[i];
                                            if (iPoint <= count && iPoint >= 0)
                                                dummyNode[iPoint] = true;
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0, num1 = frame.mNodes.GetUpperBound(0); i <= num1; i++)
                                        {
                                            int iPoint = frame.mNodes[i];
                                            if (iPoint <= count && iPoint >= 0)
                                                addNode[iPoint] = true;
                                        }
                                    }
                                }
                            }
                            int countSup = mData.mConstraints.Count;
                            // Only mExtraItems is walked; the count read from mConstraints is overwritten.
                            countSup = mData.mExtraItems.Count;
                            for (int i = 0; i < countSup; i++)
                            {
                                // Both end nodes of each support item count as used, whatever
                                // frames refer to them.
                                NodeSupportItem nodeSupport = mData.mExtraItems[i];
                                if (nodeSupport != null)
                                {
                                    int iPoint = nodeSupport.mNodeB;
                                    if (iPoint >= 0 && iPoint <= count)
                                        addNode[iPoint] = true;
                                    iPoint = nodeSupport.mNodeA;
                                    if (iPoint >= 0 && iPoint <= count)
                                        addNode[iPoint] = true;
                                }
                            }
                            bool drawUnused = StructureModel.mDocOptions.optDrawUnused;
                            bool drawDummy = StructureModel.mDocOptions.optDrawDummyNodes;
                            // A joint is baked if a frame or support uses it, or if it is a dummy
                            // node and dummy nodes are drawn, or if it is not a dummy node and
                            // unused nodes are drawn. For example, with drawUnused true and
                            // drawDummy false, an orphan joint is baked and a joint used only by
                            // dummy frames is not.
                            for (int iPoint = 1; iPoint <= count; iPoint++)
                            {
                                SAPNode sn = mData.mJoints[iPoint];
                                if (sn != null && ((addNode[iPoint])
                                  || (drawDummy && dummyNode[iPoint])
                                  || (!dummyNode[iPoint] && drawUnused)))
                                    sn.bimBake(doc);
                            }
                            return true;
                        }
                    default:
                        {
                            // Without a valid licence the count is compared only after a bake. The
                            // message is printed and the method returns after the 151st joint is
                            // baked.
                            int maxCountNodes = 150;
                            int countNodes = 0;
                            for (int i = 1; i <= count; i++)
                            {
                                StructNode sn = mData.mJoints[i];
                                if (sn != null)
                                {
                                    sn.bimBake(doc);
                                    if (++countNodes > maxCountNodes)
                                    {
                                        valleBex.printMessage(StringResources.Get(150504) + maxCountNodes.ToString() + StringResources.Get(150473));
                                        return true;
                                    }
                                }
                            }
                            return true;
                        }
                }
            }
        }
        /// <summary>
        /// Draws frame centre lines and, when mDocOptions.optDraw2DCL is set, SAP area outlines.
        /// Frames go to centreLineLayer, or with draw3dCL to the 3D layer of their section, which
        /// is layer 0 when the section is missing. Areas always go to centreLineLayer. Without a
        /// valid licence the method returns false once more than 150 frames are drawn.
        /// </summary>
        internal bool drawCentreLines(RhinoDoc doc,bool show2d, bool draw3dCL)
        {
            int countFrames = mData.mFrames.Last;
            bool ok = LicenseValidator.Current.ValidateQuiet() == LicenseValidator.VALIDATE.VALID;
            int draws = 0;
            int maxDraws = 150;
            while (true)
            {
                if (!draw3dCL)
                {
                    if (ok)
                    {
                        for (int i = 1; i <= countFrames; i++)
                        {
                            StructElem se = mData.mFrames[i];
                            if (se != null)
                                se.drawAnalytical(doc, StructureModel.mLayers.centreLineLayer.LayerIndex);
                        }
                        if (StructureModel.mDocOptions.optDraw2DCL)
                        {
                            // countFrames is reused here for the SAP area count.
                            countFrames = mData.mSAPAreas.Last;
                            for (int i = 1; i <= countFrames; i++)
                            {
                                SAPArea sa = mData.mSAPAreas[i];
                                if (sa != null)
                                    sa.drawAnalytical(doc, StructureModel.mLayers.centreLineLayer.LayerIndex);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= countFrames; i++)
                        {
                            StructElem se = mData.mFrames[i];
                            if (se != null)
                            {
                                se.drawAnalytical(doc, StructureModel.mLayers.centreLineLayer.LayerIndex);
                                if (++draws > maxDraws)
                                    return false;
                            }
                        }
                        if (StructureModel.mDocOptions.optDraw2DCL)
                        {
                            countFrames = mData.mSAPAreas.Last;
                            for (int i = 1; i <= countFrames; i++)
                            {
                                SAPArea sa = mData.mSAPAreas[i];
                                if (sa != null)
                                {
                                    sa.drawAnalytical(doc, StructureModel.mLayers.centreLineLayer.LayerIndex);
                                    // In the area loops draws is compared but not incremented, so
                                    // only the frame loop moves it toward the limit.
                                    if (draws > maxDraws)
                                        return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (ok)
                    {
                        for (int i = 1; i <= countFrames; i++)
                        {
                            StructElem se = mData.mFrames[i];
                            if (se != null)
                            {
                                StructPropSec sp = mData.mSections[se.propID];
                                int layer = 0;
                                if (sp != null)
                                    layer = sp.get3DLayer(doc);
                                se.drawAnalytical(doc, layer);
                            }
                        }
                        if (StructureModel.mDocOptions.optDraw2DCL)
                        {
                            countFrames = mData.mSAPAreas.Last;
                            for (int i = 1; i <= countFrames; i++)
                            {
                                SAPArea sa = mData.mSAPAreas[i];
                                if (sa != null)
                                    sa.drawAnalytical(doc, StructureModel.mLayers.centreLineLayer.LayerIndex);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= countFrames; i++)
                        {
                            StructElem se = mData.mFrames[i];
                            if (se != null)
                            {
                                StructPropSec sp = mData.mSections[se.propID];
                                int layer = 0;
                                if (sp != null)
                                    layer = sp.get3DLayer(doc);
                                se.drawAnalytical(doc, layer);
                                if (++draws > maxDraws)
                                    return false;
                            }
                        }
                        if (StructureModel.mDocOptions.optDraw2DCL)
                        {
                            countFrames = mData.mSAPAreas.Last;
                            for (int i = 1; i <= countFrames; i++)
                            {
                                SAPArea sa = mData.mSAPAreas[i];
                                if (sa != null)
                                {
                                    sa.drawAnalytical(doc, StructureModel.mLayers.centreLineLayer.LayerIndex);
                                    if (draws > maxDraws)
                                        return false;
                                }
                            }
                        }
                    }
                }
                // The redraw runs only when no limit was hit, and the break ends the one-pass
                // loop.
                doc.Views.Redraw();
                break;
            }
            return true;
        }
        /// <summary>
        /// For each non-null line this calls delete on it and writes nothing. The inner while is
        /// left by its break on the first pass, so it acts as an if.
        /// </summary>
        internal bool drawLines(RhinoDoc doc)
        {
            int countFrames = mData.mLines.Last;
            for (int i = 1; i <= countFrames; i++)
            {
                StructLine sl = mData.mLines[i];
                while (sl != null)
                {
                    sl.delete(doc);
                    break;
                }
            }
            doc.Views.Redraw();
            return true;
        }
        /// <summary>
        /// Writes every non-null polyline to the load layer. The inner while runs at most once.
        /// </summary>
        internal bool drawPolyLines(RhinoDoc doc)
        {
            int countFrames = mData.mPolyLines.Last;
            for (int i = 1; i <= countFrames; i++)
            {
                StructPolyLine sl = mData.mPolyLines[i];
                while (sl != null)
                {
                    sl.WriteObj(doc, StructureModel.mLayers.loadLayer.LayerIndex);
                    break;
                }
            }
            doc.Views.Redraw();
            return true;
        }
        /// <summary>
        /// Writes each grid line and keeps a named construction plane for it. The plane starts at
        /// the curve start, its x axis follows the start tangent and it passes through the point
        /// one unit above the start, so it stands vertical along the line.
        /// </summary>
        internal bool drawGridLines(RhinoDoc doc)
        {
            int count = mData.mGridLines.Last;
            for (int i = 1; i <= count; i++)
            {
                StructGridLine sgl = mData.mGridLines[i];
                if (sgl != null)
                {
                    sgl.WriteObj(doc);
                    Curve crv = sgl.getCurve(true);
                    if (crv != null)
                    {
                        Point3d pt = crv.PointAtStart;
                        Plane pln = new Plane(pt, pt + crv.TangentAt(crv.Domain.Min), pt +new Vector3d(0, 0, 1));
                        string name = StringResources.Get(150465) + sgl.mName;
                        // The plane name is the resource prefix followed by mName. A plane with
                        // that name already in the document is updated in place, otherwise a new
                        // one is added. For example, grid line "A" always maps to the same named
                        // plane.
                        int cplaneIndex = doc.NamedConstructionPlanes.Find(name);
                        if (cplaneIndex < 0)
                            doc.NamedConstructionPlanes.Add(StringResources.Get(150465) + sgl.mName, pln);
                        else doc.NamedConstructionPlanes[cplaneIndex].Plane = pln;
                    }
                }
            }

            doc.Views.Redraw();
            return true;
        }
        /// <summary>
        /// Calls delete on each non-null area. The area is added to the 3D layer only when both
        /// optDraw3D and optExtrudeArea are set.
        /// </summary>
        internal bool drawAreas(RhinoDoc doc)
        {
            int countFrames = mData.mAreas.Last;
            for (int i = 1; i <= countFrames; i++)
            {
                StructArea sl = mData.mAreas[i];
                while (sl != null)
                {
                    sl.delete(doc);
                    if (StructureModel.mDocOptions.optDraw3D && StructureModel.mDocOptions.optExtrudeArea)
                        sl.addTo3DLayer(doc);
                    break;
                }
            }
            doc.Views.Redraw();
            return true;
        }
        /// <summary>
        /// Creates 3D geometry only with a valid licence. Frames that report IsArea are built only
        /// when optExtrude2d is set. Contour sublayers are made whenever optContourLayers is set,
        /// whatever the licence result.
        /// </summary>
        internal bool draw3DElements(RhinoDoc doc)
        {
            LicenseValidator.VALIDATE what = LicenseValidator.Current.ValidateQuiet();
            if (what == LicenseValidator.VALIDATE.VALID)
            {
                int countFrames = mData.mFrames.Last;
                for (int i = 1; i <= countFrames; i++)
                {
                    SAPFrame sf = mData.mFrames[i];
                    while (true)
                    {
                        if (sf != null)
                        {
                            if(sf.IsArea())
                            {
                                if (StructureModel.mDocOptions.optExtrude2d)
                                    sf.CreateElem(doc);
                            }
                            else i = sf.CreateElem(doc);
                        }
                        break;
                    }
                }
                if (StructureModel.mDocOptions.optExtrude2d)
                {
                    // countFrames is Last + 1 and the loop test is strict, so SAP areas 1 to Last
                    // are visited.
                    countFrames = mData.mSAPAreas.Last + 1;
                    for (int i = 1; i < countFrames; i++)
                    {
                        SAPArea sa = mData.mSAPAreas[i];
                        if (sa != null)
                            sa.CreateElem(doc);
                    }
                }
            }
            if(StructureModel.mDocOptions.optContourLayers)
                SolviFen.SolviFen.contourSubLayers(doc, StructureModel.mLayers.layer3D, true, 0, 1);
            doc.Views.Redraw();
            return true;
        }
        /// <summary>
        /// Always returns false and has no other effect.
        /// </summary>
        internal bool dcr(RhinoDoc doc)
        {
            return false;
        }
        /// <summary>
        /// Cuts five characters starting at the first match of resource 150471, ignoring case,
        /// whatever that resource's length is. For example, a match at index 5 of "abcdeXXXXXfg"
        /// gives "abcdefg". It returns "" when there is no match.
        /// </summary>
        string dcs(string name)
        {
            while (true)
            {
                int index = name.IndexOf(StringResources.Get(150471), System.StringComparison.InvariantCultureIgnoreCase);
                while (0<= index)
                    return name.Substring(0, index) + name.Substring(index +5, name.Length - index -5);
                break;
            }
            return "";
        }
        /// <summary>
        /// Always returns true and has no other effect.
        /// </summary>
        internal bool dct(RhinoDoc doc)
        {
            return true;
        }
        #endregion //Member functions
        /// <summary>
        /// Looks for the curve frame, other than excludeInt, that meets node index at point and
        /// best continues direction vecDir. Only frames whose angle is under 45 degrees qualify.
        /// When the chosen frame matched through its second node, it is flipped and returnStart is
        /// true. It returns null when nothing qualifies. SearchStart and angleTol are not read.
        /// </summary>
        internal StructElem findContinuingFrame(Vector3d vecDir, Point3d point, int excludeInt, int index, bool SearchStart, double angleTol, ref bool returnStart)
        {
            StructElem otherSE = null;
            while (true)
            {
                double smallestAngle = System.Math.PI * 45 / 180;
                double dTiny = 0.00001;
                // vecDir is a struct passed by value, so unitizing it here does not change the
                // caller's vector.
                vecDir.Unitize();
                int count = mData.mFrames.Last;
                // The loop runs from 1 to Last - 1.
                for (int i = 1; i < count; i++)
                {
                    StructElem sf = mData.mFrames[i];
                    if (sf == null || !sf.IsCurve() || sf.mID == excludeInt) continue;
                    if (sf.mNodes[0] == index)
                    {
                        Curve c = sf.curveLoc;
                        // Transform changes the curve returned by curveLoc in place before the distance
                        // test.
                        c.Transform(SolviFen.SolviFen.mXformToCAD);
                        // Both node checks measure the distance from the transformed curve's end
                        // point, compared with mDocOptions.dNodeTol.
                        if (c.PointAtEnd.DistanceTo(point) < mDocOptions.dNodeTol)
                        {
                            Vector3d v2 = c.TangentAtEnd;
                            v2.Unitize();
                            Vector3d vD = v2 - vecDir;
                            // Nearly equal unit directions count as angle 0. A later exact match
                            // replaces an earlier one, because this branch does not compare
                            // angles. The continue skips the second node check for this frame.
                            if (vD.IsTiny(dTiny))
                            {
                                smallestAngle = 0;
                                returnStart = false;
                                otherSE = sf;
                                continue;
                            }
                            else
                            {
                                // Worked example: a tangent 30 degrees away gives about 0.5236,
                                // which is below the 0.7854 limit and becomes the candidate. A dot
                                // product just above 1 makes Acos return NaN, and NaN fails the
                                // comparison.
                                double angle = System.Math.Acos(vecDir * v2);
                                if (angle < smallestAngle)
                                {
                                    smallestAngle = angle;
                                    returnStart = false;
                                    otherSE = sf;
                                }
                            }
                        }
                    }
                    if (sf.mNodes[1] == index)
                    {
                        Curve c = sf.curveLoc;
                        c.Transform(SolviFen.SolviFen.mXformToCAD);
                        if (c.PointAtEnd.DistanceTo(point) < mDocOptions.dNodeTol)
                        {
                            // For the second node the chord from start to end is compared, not the
                            // end tangent.
                            Vector3d v2 = c.PointAtEnd - c.PointAtStart;
                            v2.Unitize();
                            if ((v2 - vecDir).IsTiny(dTiny))
                            {
                                smallestAngle = 0;
                                returnStart = true;
                                otherSE = sf;
                            }
                            else
                            {
                                double angle = System.Math.Acos(Vector3d.Multiply(vecDir, v2) / vecDir.Length / v2.Length);
                                if (angle < smallestAngle)
                                {
                                    smallestAngle = angle;
                                    returnStart = true;
                                    otherSE = sf;
                                }
                            }
                        }
                    }
                }
                // returnStart keeps the value set by the last accepted candidate, so the flip
                // applies to the frame that is finally returned.
                if (otherSE != null && returnStart)
                    otherSE.flipElem();
                break;
            }
            return otherSE;
        }
        /// <summary>
        /// Shows every document object whose user string under key UserStringKeys.mKey parses as a frame or node
        /// link ID. For frames it also shows the stored object of the matching model frame. Objects
        /// without that user string are skipped.
        /// </summary>
        internal bool showModelObjects(RhinoDoc doc)
        {
            ObjectEnumeratorSettings obj_settings = new ObjectEnumeratorSettings();
            obj_settings.IncludeGrips = false;
            obj_settings.IncludeLights = false;

            string userString="";
            foreach (RhinoObject obj in doc.Objects.GetObjectList(obj_settings))
            {
                userString = obj.Attributes.GetUserString(UserStringKeys.mKey);
                if (userString == null)
                    continue;
                // The link ID is the text before the first of the separator characters taken from
                // resource 150493.
                string linkId = userString.Split(StringResources.Get(150493).ToCharArray())[0];
                // Parsing as a frame is tried first, and parsing as a node happens only when that
                // returns null.
                SAPFrame sf = SAPFrame.Parse(linkId, this);
                if (sf != null)
                {
                    doc.Objects.Show(obj, true);
                    // The parsed ID picks the model frame from mFrames, and that frame's own Guid
                    // object is shown as well.
                    SAPFrame sf2 = mData.mFrames[sf.mID];
                    if (sf2 != null)
                        doc.Objects.Show(sf2.Guid, true);
                }
                else
                {
                    SAPNode s = SAPNode.Parse(this, linkId);
                    if (s != null)
                       doc.Objects.Show(obj, true);
                }
            }
            return true;
        }
    }
}
