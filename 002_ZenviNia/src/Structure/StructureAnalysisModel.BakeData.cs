using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
#if (!CSiBridge)
using Grasshopper.Kernel;
using Rhino.Collections;
using Rhino.Geometry;
#endif
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.CSIBridge;
#pragma warning disable IDE1006

namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        void bakeSectionDataWriteCSV(BakeOptions o, BakeFactory f)
        {
            try
            {
                List<SapSectFilledPipe> pipes = new List<SapSectFilledPipe>();
                List<SapSectFilledTube> tubes = new List<SapSectFilledTube>();
                List<SAPSect> geoms = new List<SAPSect>();
                List<SAPHingeDefinitionFiber> fhinges = new List<SAPHingeDefinitionFiber>();
                List<SAPHingeDefinitionFiberDeformation> ihinges = new List<SAPHingeDefinitionFiberDeformation>();
                List<SAPSectMultiLinearLink> multiLinearLinks = new List<SAPSectMultiLinearLink>();
                int numNames = 0;
                global::welreLix.NonlinearTables hingeFactory = new global::welreLix.NonlinearTables(myETABSObject.SapModel, o.factor, o.factorLoads);
                List<string> rigidZonesOverColumns = new List<string>();
                string[] names = new string[0];
                myETABSObject.SapModel.PropFrame.GetNameList(ref numNames, ref names);
                HashSet<string> existingFrameSections = new HashSet<string>(names);
                myETABSObject.SapModel.PropArea.GetNameList(ref numNames, ref names);
                HashSet<string> existingAreaSections = new HashSet<string>(names);
                int count = mData.mSections.Last + 1, numSections = 0;
                for (int i = 1; i < count; i++)
                {
                    SAPSect ss = mData.mSections[i];
                    if (ss == null || (!o.BakeAll && ss.Status != StructObj.STATUS.ACTIVE))
                        continue;
                    if (ss.StoreoType || ss.Status == StructObj.STATUS.EXTERNAL)
                        continue;
                    if (ss is SapSectFilledPipe)
                    {
                        pipes.Add(ss as SapSectFilledPipe);
                        numSections++;
                    }
                    else if (ss is SapSectFilledTube)
                    {
                        tubes.Add(ss as SapSectFilledTube);
                        numSections++;
                    }
                    else
                    {
                        ss.initSection(false);
                        string sa = ss.ToString();
                        if (sa != "")
                        {
                            numSections++;
                            if (o.messages != null)
                                o.messages.Append(sa + StringResources.Get(149058));
                            if (!existingFrameSections.Contains(ss.Name))
                            {
                                if (ss is SAPHinge h)
                                {
                                    if (h is SAPHingeDefinitionFiber)
                                    {
                                        fhinges.Add(h as SAPHingeDefinitionFiber);
                                        if (h is SAPHingeDefinitionFiberDeformation)
                                            ihinges.Add(h as SAPHingeDefinitionFiberDeformation);
                                    }
                                    else
                                        hingeFactory.AddHinge(h);
                                }
                                else
                                {
                                    if (ss.convert(myETABSObject.SapModel, o, f))
                                    {
                                        if (ss.mIncAutomaticRigidZoneOverCol)
                                            rigidZonesOverColumns.Add(ss.mName);
                                    }
                                    else if (ss.mStructProperty is StructRHSProperties)
                                    {
                                        geoms.Add(ss);
                                        continue;
                                    }

                                    if (ss is SAPSectMultiLinearLink && (ss as SAPSectMultiLinearLink).mStiffnessOptions != null)
                                        multiLinearLinks.Add(ss as SAPSectMultiLinearLink);
                                }
                            }
                        }
                    }
                }
                if (numSections > 0)
                    o.errorLog.Append(StringResources.Get(149061) + numSections);
                numSections = 0;
                count = mData.mLoadPatterns.Last + 1;
                for (int i = 1; i < count; ++i)
                {
                    SAPLoadPattern p = mData.mLoadPatterns[i];
                    if (p == null)
                        continue;
                    ++numSections;
                    p.initialize(myETABSObject.SapModel, o.factor);
                }
                if (numSections > 0)
                    o.errorLog.Append(StringResources.Get(149039) + numSections);

                numSections = 0;
                count = mData.mAreaProps.Last + 1;
                for (int i = 1; i < count; ++i)
                {
                    SAPAreaProp s = mData.mAreaProps[i];
                    if (s == null || (!o.BakeAll && s.Status != StructObj.STATUS.ACTIVE))
                        continue;
                    string sa = s.ToString();
                    if (sa == "")
                        continue;
                    ++numSections;
                    if (o.messages != null)
                        o.messages.Append(sa + StringResources.Get(149058));
                    if (!existingAreaSections.Contains(s.Name))
                        s.BakeSAP(myETABSObject.SapModel, o.factor, o.factorLoads);
                }
                if (numSections > 0)
                    o.errorLog.Append(StringResources.Get(148994) + numSections);
            }
            catch (Exception ex)
            {
                valleBex.printMessage(StringResources.Get(149478) + ex.Message);
            }
        }
        void bakeLinkPropData(BakeOptions o, BakeFactory f)
        {
            int count = mData.mLinks.Last;
            int added = 0;
            GridSystemTable linkFactory = new GridSystemTable(myETABSObject.SapModel);
            if (f.existingNames.Contains(linkFactory.mSheetName))
                linkFactory.LoadTable();
            else
            {
                valleBex.printMessage(StringResources.Get(149352) + linkFactory.mFileName);
                return;
            }

            count = mData.mAxes.Last;
            HashSet<string> autoList = new HashSet<string>();
            List<ZenviNia.Structure.SAP.SAPGridAxis> gridAxes = new List<ZenviNia.Structure.SAP.SAPGridAxis>();
            for (int i = 1; i <= count; ++i)
                if (mData.mAxes[i] is ZenviNia.Structure.SAP.SAPGridAxis gridLine && (gridLine.Status == StructObj.STATUS.ACTIVE || o.BakeAll))
                {
                    ++added;
                    string s = gridLine.ToString();
                    if (o.messages != null)
                        o.messages.Append(s + StringResources.Get(149315));
                    autoList.Add(gridLine.mName);
                    gridAxes.Add(gridLine);
                }

            if (autoList.Count > 0)
            {
                linkFactory.KeepRecords(linkFactory.findFieldData(StringResources.Get(149318)), autoList);
                linkFactory.ClearRecords();
                foreach (ZenviNia.Structure.SAP.SAPGridAxis gridAxis in gridAxes)
                    gridAxis.addToModel(myETABSObject.SapModel, o.factor, linkFactory);
                linkFactory.WriteTable(true);
            }

            if (added > 0)
                o.errorLog.Append(StringResources.Get(149339) + added);

            if (autoList.Count > 0)
            {
                GridLineTable gridLineFactory = new GridLineTable(myETABSObject.SapModel);
                if (f.existingNames.Contains(gridLineFactory.mSheetName))
                    gridLineFactory.LoadTable();
                else
                    valleBex.printMessage(StringResources.Get(149295) + gridLineFactory.mFileName);
                gridLineFactory.KeepRecords(gridLineFactory.findFieldData(StringResources.Get(149278)), autoList);
                gridLineFactory.WriteTable(true);

                GridGeneratorTable gridGeneratorFactory = new GridGeneratorTable(myETABSObject.SapModel);
                if (f.existingNames.Contains(gridGeneratorFactory.mSheetName))
                    gridGeneratorFactory.LoadTable();
                else
                    valleBex.printMessage(StringResources.Get(149295) + gridGeneratorFactory.mFileName);
                gridGeneratorFactory.KeepRecords(gridLineFactory.findFieldData(StringResources.Get(149278)), autoList);
                gridGeneratorFactory.WriteTable(true);

                count = mData.mGridLines.Last;
                HashSet<string> generalLines = new HashSet<string>();
                HashSet<string> generatedLines = new HashSet<string>();
                for (int i = 1; i <= count; ++i)
                    if (mData.mGridLines[i] is ZenviNia.Structure.SAP.SAPGridLine gridLine)
                    {
                        ++added;
                        string s = gridLine.ToString();
                        if (o.messages != null)
                            o.messages.Append(s + StringResources.Get(149315));
                        if (gridLine.mGridLineType == ZenviNia.Structure.SAP.SAPGridLine.GRIDLINETYPE.General)
                        {
                            generalLines.Add(gridLine.mName);
                            gridLine.addToModel(myETABSObject.SapModel, o.factor, gridLineFactory);
                        }
                        else
                        {
                            generatedLines.Add(gridLine.mName);
                            gridLine.addToModel(myETABSObject.SapModel, o.factor, gridGeneratorFactory);
                        }
                    }
                if (generalLines.Count > 0)
                {
                    gridLineFactory.KeepRecords(gridLineFactory.findFieldData(StringResources.Get(147706)), generalLines);
                    gridLineFactory.WriteTable(true);
                }
                if (generatedLines.Count > 0)
                {
                    gridGeneratorFactory.KeepRecords(gridGeneratorFactory.findFieldData(StringResources.Get(147706)), generatedLines);
                    gridGeneratorFactory.WriteTable(true);
                }
                if (added > 0)
                    o.errorLog.Append(StringResources.Get(153911) + added);
            }
            count = mData.mLayoutLines.Last;
            if (count > 0)
            {
                HashSet<string> bridgeAutoLists = new HashSet<string>();
                List<ZenviNia.Structure.CSIBridge.BridgeLayoutLine> layoutLines = new List<ZenviNia.Structure.CSIBridge.BridgeLayoutLine>();
                for (int i = 1; i <= count; ++i)
                {
                    ZenviNia.Structure.CSIBridge.BridgeLayoutLine layoutLine = mData.mLayoutLines[i];
                    if (layoutLine == null)
                        continue;
                    layoutLines.Add(layoutLine);
                    bridgeAutoLists.Add(layoutLine.mName);
                }

                CSBridgePoints bridgeLayoutFactory = new CSBridgePoints(myETABSObject.SapModel);
                if (f.existingNames.Contains(bridgeLayoutFactory.mSheetName))
                    bridgeLayoutFactory.LoadTable();

                bridgeLayoutFactory.KeepRecords(bridgeLayoutFactory.findFieldData(StringResources.Get(154353)), bridgeAutoLists);
                List<BridgeTableEntry> bridgeLayoutGuidedData = new List<BridgeTableEntry>();
                foreach (ZenviNia.Structure.CSIBridge.BridgeLayoutLine layoutLine in layoutLines)
                {
                    bridgeLayoutFactory.push(layoutLine);
                    bridgeLayoutGuidedData.AddRange(layoutLine.GuidedData);
                }
                bridgeLayoutFactory.WriteTable(true);

                CSBridgeEntries spanLayoutuidedDataFactory = new CSBridgeEntries(myETABSObject.SapModel);
                if (f.existingNames.Contains(spanLayoutuidedDataFactory.mSheetName))
                {
                    spanLayoutuidedDataFactory.LoadTable();
                    spanLayoutuidedDataFactory.RemoveRecords(bridgeLayoutFactory.findFieldData(StringResources.Get(154353)), bridgeAutoLists);
                    spanLayoutuidedDataFactory.push(bridgeLayoutGuidedData);
                    spanLayoutuidedDataFactory.WriteTable(true);
                }
            }

            count = mData.mFixedLanes.Last;
            if (count > 0)
            {
                HashSet<string> bridgeAutoLists = new HashSet<string>();
                List<ZenviNia.Structure.CSIBridge.BridgeFixedLane> fixedLanes = new List<ZenviNia.Structure.CSIBridge.BridgeFixedLane>();
                for (int i = 1; i <= count; ++i)
                {
                    ZenviNia.Structure.CSIBridge.BridgeFixedLane fixedLane = mData.mFixedLanes[i];
                    if (fixedLane == null)
                        continue;
                    fixedLanes.Add(fixedLane);
                    bridgeAutoLists.Add(fixedLane.mName);
                }

                CSBridgeGirderLanes bridgeLayoutFactory = new CSBridgeGirderLanes(myETABSObject.SapModel);
                if (f.existingNames.Contains(bridgeLayoutFactory.mSheetName))
                    bridgeLayoutFactory.LoadTable();

                bridgeLayoutFactory.KeepRecords(bridgeLayoutFactory.findFieldData(StringResources.Get(154272)), bridgeAutoLists);
                foreach (ZenviNia.Structure.CSIBridge.BridgeFixedLane fixedLane in fixedLanes)
                    bridgeLayoutFactory.push(fixedLane, o.factor);

                bridgeLayoutFactory.WriteTable(true);
            }
        }
        void bakeJointData(BakeOptions o)
        {
            int count = mData.mJoints.Last + 1;
            int added = 0;
            for (int i = 1; i < count; i++)
            {
                SAPNode ni = mData.mJoints[i];
                if (ni == null || (ni.Status != StructObj.STATUS.ACTIVE && !o.BakeAll))
                    continue;
                ++added;
                string s = ni.ToString();
                if (o.messages != null)
                    o.messages.Append(s + StringResources.Get(154152));
                ni.addToModel(myETABSObject.SapModel, o.nodeTree, o.BoundaryNodes, o.factor, o.factorLoads);
            }
            o.errorLog.Append(StringResources.Get(154159) + added);
        }
        void bakeConstraintData(BakeOptions o, BakeFactory f)
        {
            foreach (SAPConstraint sc in mData.mConstraints)
            {
                sc?.apply(myETABSObject.SapModel);
            }
        }
        void bakeFrameData(BakeOptions o, BakeFactory f)
        {
            global::welreLix.FrameHingeAssignments beamSplitPointFactory = new global::welreLix.FrameHingeAssignments(myETABSObject.SapModel);
            bool addedSplits = false;
            int count = 0, numElem = mData.mFrames.Last + 1;
            for (int i = 1; i < numElem; i++)
            {
                StructElem e = mData.mFrames[i];
                if (e == null || (!o.BakeAll && e.Status != StructObj.STATUS.ACTIVE))
                    continue;
                count++;
                string s = e.ToString();
                if (o.messages != null)
                    o.messages.Append(s + StringResources.Get(154127));
                if (!e.bakeToSAP(myETABSObject.SapModel, o, f))
                    continue;

                SAPFrame fe = e as SAPFrame;
                if (fe == null || fe.mHinges.Count <= 0)
                    continue;

                beamSplitPointFactory.AddHinges(fe, fe.mHinges, o.factor);
                addedSplits = true;
            }
            o.errorLog.Append(StringResources.Get(154133) + count);

            if (addedSplits)
                beamSplitPointFactory.WriteTable(true);

            numElem = mData.mSolids.Last + 1;
            for (int i = 1; i < numElem; i++)
            {
                SAPSolid se = mData.mSolids[i];
                if (se == null || (!o.BakeAll && se.Status != StructObj.STATUS.ACTIVE))
                    continue;
                count++;
                string s = se.ToString();
                if (o.messages != null)
                    o.messages.Append(s + StringResources.Get(154127));
                se.bakeToSAP(myETABSObject.SapModel, o, f);
            }
            List<LayeredShellArea> layerAreas = new List<LayeredShellArea>();
            int count2 = mData.mSAPAreas.Last + 1;
            for (int i = 1; i < count2; i++)
            {
                SAPArea ea = mData.mSAPAreas[i];
                if (ea == null || (!o.BakeAll && ea.Status != StructObj.STATUS.ACTIVE))
                    continue;
                ++count;
                if (o.messages != null)
                    o.messages.Append(ea + StringResources.Get(154127));
                ea.bakeToSAP(myETABSObject.SapModel, o, f);
                LayeredShellArea layerArea = ea as LayeredShellArea;
                if (layerArea != null && layerArea.mLayeredShell != null)
                    layerAreas.Add(layerArea);
            }
            o.errorLog.Append(StringResources.Get(156695) + count);

            bakeListData(o);

            foreach (LayeredShellArea layerArea in layerAreas)
                layerArea.mLayeredShell.setLayeredShellAssignment(this, myETABSObject.SapModel, layerArea.mName, o.factor);
        }
        void bakeGridLineData(BakeOptions o, BakeFactory f)
        {
        }
        void bakeStructLineAndAreaData(BakeOptions o)
        {
            int count = mData.mLines.Last + 1;
            int added = 0;
            for (int i = 1; i < count; i++)
            {
                StructLine line = mData.mLines[i];
                if (line == null || (line.Status != StructObj.STATUS.ACTIVE && !o.BakeAll))
                    continue;
                ++added;
                string s = line.ToString();
                if (o.messages != null)
                    o.messages.Append(s + StringResources.Get(157031));
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(157050) + added);

            added = 0;
            count = mData.mAreas.Last + 1;
            for (int i = 1; i < count; i++)
            {
                StructArea area = mData.mAreas[i];
                if (area == null || (area.Status != StructObj.STATUS.ACTIVE && !o.BakeAll))
                    continue;
                ++added;
                string s = area.ToString();
                if (o.messages != null)
                    o.messages.Append(s + StringResources.Get(157031));
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(157001) + added);
        }
        void bakeListData(BakeOptions o)
        {
            int count = mData.mLists.Last;
            int added = 0;
            for (int i = 1; i <= count; i++)
            {
                StructList list = mData.mLists[i];
                if (list == null || (list.Status != StructObj.STATUS.ACTIVE && !o.BakeAll))
                    continue;
                ++added;
                string s = list.ToString();
                if (o.messages != null)
                    o.messages.Append(s + StringResources.Get(157020));
                list._assignToCSi(myETABSObject.SapModel);
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(156988) + added);
        }
        void bakeSectionCutData(BakeOptions o)
        {
            int count = mData.mSectionCuts.Last;
            int added = 0;
            for (int i = 1; i <= count; i++)
            {
                SAPSectionCut cut = mData.mSectionCuts[i];
                if (cut == null || (cut.Status != StructObj.STATUS.ACTIVE && !o.BakeAll))
                    continue;
                ++added;
                cut.updateCOM(myETABSObject.SapModel, o.factor);
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(156929) + added);
        }
        void bakeResponseSpectrumData(BakeOptions o)
        {
            int count = mData.mResponseSpectra.Last + 1;
            {
                for (int i = 1; i < count; i++)
                {
                    StructLoads.ResponseSpectra rs = mData.mResponseSpectra[i];
                    if (rs == null)
                        continue;
                    SAPResponseSpectrum respSpec = rs as SAPResponseSpectrum;
                    string s = respSpec.ToString();
                    if (s != "")
                    {
                        if (o.messages != null)
                            o.messages.Append(s + StringResources.Get(157421));

                        respSpec.initialize(myETABSObject.SapModel, o.factor);
                    }
                }
            }

            int added = 0;
            int numberNames = 0;
            string[] loadCaseNames = new string[0], massSourceNames = new string[0];

            myETABSObject.SapModel.LoadCases.GetNameList(ref numberNames, ref loadCaseNames);
            myETABSObject.SapModel.SourceMass.GetNameList(ref numberNames, ref massSourceNames);

            HashSet<string> existingCaseNames = new HashSet<string>();
            HashSet<string> existingMassSources = new HashSet<string>();
            foreach (string s in loadCaseNames)
                existingCaseNames.Add(s.ToLower());

            foreach (string s in massSourceNames)
                existingMassSources.Add(s.ToLower());

            count = mData.mMassSources.Last + 1;
            for (int i = 1; i < count; i++)
            {
                SAPMassSource ms = mData.mMassSources[i];
                if (ms == null)
                    continue;
                try
                {
                    string s = ms.ToString();
                    if (s == "")
                        continue;
                    if (o.messages != null)
                        o.messages.Append(s + StringResources.Get(157421));

                    if (!existingMassSources.Contains(ms.Name.ToLower()))
                    {
                        existingMassSources.Add(ms.Name.ToLower());
                        ms.initialize(myETABSObject.SapModel);
                        ++added;
                    }
                }
                catch (Exception ex)
                {
                    valleBex.printMessage(StringResources.Get(157410) + ms.Name.ToString() + StringResources.Get(157391) + ex.Message);
                }
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(157405) + added);

            List<SAPLoadCase> newLoadCases = new List<SAPLoadCase>();
            count = mData.mLoadCases.Last + 1;
            for (int i = 1; i < count; i++)
            {
                SAPLoadCase lc = mData.mLoadCases[i];
                if (lc == null)
                    continue;
                try
                {
                    string s = lc.ToString();
                    if (s == "")
                        continue;
                    if (lc.Status == StructObj.STATUS.EXTERNAL)
                        continue;
                    if (o.messages != null)
                        o.messages.Append(s + StringResources.Get(157421));

                    string key = lc.Name.ToLower();
                    if (!existingCaseNames.Contains(key))
                    {
                        existingCaseNames.Add(key);
                        newLoadCases.Add(lc);
                        ++added;
                    }
                }
                catch (Exception ex)
                {
                    valleBex.printMessage(StringResources.Get(157346) + lc.Name.ToString() + StringResources.Get(157391) + ex.Message);
                }
            }
            foreach (SAPLoadCase ms in newLoadCases)
            {
                try
                {
                    ms.construct(myETABSObject.SapModel, o.factor);
                }
                catch (Exception ex)
                {
                    valleBex.printMessage(StringResources.Get(157346) + ms.Name.ToString() + StringResources.Get(157391) + ex.Message);
                }
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(157325) + added);

            count = mData.mLoadCombinations.Last + 1;
            added = 0;
            for (int i = 1; i < count; i++)
            {
                ZenviNia.Structure.StructLoads.StructLoadCaseCombination ms = mData.mLoadCombinations[i];
                if (ms == null) continue;
                try
                {
                    if (ms.Status == StructObj.STATUS.EXTERNAL)
                        continue;
                    string s = ms.ToString();
                    if (s == "")
                        continue;
                    if (o.messages != null)
                        o.messages.Append(s + StringResources.Get(157421));
                    ms.create(myETABSObject.SapModel);
                    ++added;
                }
                catch (Exception ex)
                {
                    valleBex.printMessage(StringResources.Get(157335) + ms.ToString() + StringResources.Get(157391) + ex.Message);
                }
            }
            if (added > 0)
                o.errorLog.Append(StringResources.Get(157228) + added);
        }
    }
}
