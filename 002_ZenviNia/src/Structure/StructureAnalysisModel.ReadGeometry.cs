/*
 * Reads the geometry and definitions of the model held by myETABSObject.SapModel through the CSi
 * API and copies them into the mData collections. Points are read first and become SAPNode objects
 * with scaled coordinates, restraints and springs. Frames, links and areas then look up their
 * corner points by name in mData.mJoints, so importGeometry must run before importMembers. Points,
 * frames and links take their Id from the number in their name when that slot is free; the rest
 * are queued and given the lowest free Ids afterwards, and each collection's index is rebuilt once
 * at the end. A failure on one object is added to messages and the loop goes on with the next
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;

using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure.Props;
using System.Drawing;
using ZenviNia.Structure.Elements;
using System.Xml.Serialization;
using CSiAPIv1;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;

#pragma warning disable IDE1006 // Naming Styles
namespace ZenviNia.Structure
{
    public partial class StructureAnalysisModel : StructureModel
    {
        #region Read
        /// <summary>
        /// Every point whose coordinates can be read becomes an SAPNode. The method returns true
        /// whether or not any points were read, and in either case the joint index is rebuilt at
        /// the end.
        /// </summary>
        bool importGeometry(ScaleFactors sc, StructObj.STATUS status, List<string> messages)
        {
            string[] names = new string[0];
            int nPts = 0;
            List<SAPNode> importNodes = new List<SAPNode>();
            // The CSi API calls return 0 on success. A nonzero result here skips the whole loop,
            // so no points are imported.
            if (myETABSObject.SapModel.PointObj.GetNameList(ref nPts, ref names) == 0)
            {
                foreach (string nm in names)
                {
                    // An exception on one point is recorded in messages, and the remaining names
                    // are still processed.
                    try
                    {
                        double d1 = 0, d2 = 0, d3 = 0;
                        if (myETABSObject.SapModel.PointObj.GetCoordCartesian(nm, ref d1, ref d2, ref d3) == 0)
                        {
                            int i;
                            // Only the digits directly after the six-character prefix "Point " are
                            // collected, up to the first non-digit. For example, "Point 12a" gives
                            // "12" and Id 12, while a plain name such as "7" is parsed whole and
                            // gives Id 7.
                            if (nm.StartsWith("Point "))
                            {
                                string ns = "";
                                for (int j = 6; j < nm.Length; j++)
                                {
                                    char c = nm[j];
                                    if (char.IsDigit(c))
                                        ns += c;
                                    else
                                        break;
                                }
                                if (!int.TryParse(ns, out i))
                                    i = -1;
                            }
                            else if (!int.TryParse(nm, out i))
                                i = -1;
                            // Coordinates are scaled by sc.Factor1. Parsing failures leave the Id at
                            // -1.
                            SAPNode sp = new SAPNode(i, new Point3d(d1 * sc.Factor1, d2 * sc.Factor1, d3 * sc.Factor1))
                            {
                                Name = nm,
                                Status = status
                            };
                            // Restraint flags are copied only when the call succeeds and returns
                            // exactly six values. Otherwise the node keeps whatever restraint its
                            // constructor set.
                            bool[] restraint = new bool[6];
                            if (myETABSObject.SapModel.PointObj.GetRestraint(nm, ref restraint) == 0 && restraint.Length == 6)
                                sp.Restraint = new StructNodeRestraint(restraint[0], restraint[1], restraint[2], restraint[3], restraint[4], restraint[5]);
                            double[] spring = new double[6];
                            // The spring is applied only when the call succeeds and returns
                            // exactly six values.
                            if (myETABSObject.SapModel.PointObj.GetSpring(nm, ref spring) == 0 && spring.Length == 6)
                            {
                                // Spring values are multiplied by sc.Factor3 / sc.Factor1. For example,
                                // Factor1 = 0.001 and Factor3 = 1 give a factor of 1000, so a spring of 5
                                // becomes 5000.
                                double fact = sc.Factor3 / sc.Factor1;
                                sp.Support = new StructNodeSupport(spring[0] * fact, spring[1] * fact, spring[2] * fact, spring[3] * fact, spring[4] * fact, spring[5] * fact);
                            }
                            // The && short-circuits, so the joint indexer is never read with -1. A
                            // valid Id whose slot is empty is placed at once through AddJoint. A
                            // -1 Id or an occupied slot sends the node to importNodes, so that an
                            // existing joint is never overwritten.
                            if (i != -1 && mData.mJoints[i] == null)
                                mData.AddJoint(sp);
                            else
                                importNodes.Add(sp);
                        }
                    }
                    catch (Exception ex) { messages.Add("importGeometry: " + ex.Message); }
                }
            }
            // j2 carries the last Id that was handed out. Each search for a free Id therefore
            // starts there instead of going back to 1.
            int j2 = 1;
            foreach(SAPNode sp in importNodes)
            {
                // Deferred nodes go in through mData.mJoints.Add, not through mData.AddJoint as on
                // the direct path. They only take Ids left free after every directly placed node.
                j2 = sp.ID = mData.mJoints.findLowestAvailableID(j2);
                mData.mJoints.Add(sp);
            }
            // The dictionary is rebuilt once after all adds rather than on every mData.mJoints.Add.
            mData.mJoints.createIndex();
            return true;
        }
        /// <summary>
        /// Frames and links go first, then areas, then solids. All of them look up point Ids by
        /// name, so the nodes from importGeometry must already be in mData.mJoints.
        /// </summary>
        bool importMembers(ScaleFactors sc, StructObj.STATUS status, ImportOptions importOptions, List<string> messages) {
            importFrames(sc, status, importOptions, messages);
            importAreaShells(sc, status, messages);
            importSolids(sc, status);
            return false;
        }
        /// <summary>
        /// Reads frame objects and then link objects into mData.mFrames. Both kinds share one
        /// deferred list, so they draw from the same pool of Ids. End points are resolved by name
        /// in mData.mJoints. A section named on a frame but missing from mData.mSections is created
        /// as the frames are read.
        /// </summary>
        bool importFrames(ScaleFactors sc, StructObj.STATUS status, ImportOptions importOptions, List<string> messages)
        {
            // i is shared by both loops. Each name parse sets it before it is used.
            int i = 0;
            string[] names = new string[0];
            int nFrames = 0;
            cFrameObj fm = myETABSObject.SapModel.FrameObj;
            // These ref buffers are reused for every frame and link. name1 first receives the
            // start point name and is later overwritten by the section name.
            string nm = "", name1 = "", name2 = "", propName = "", guid = "";
            List<SAPFrame> frames = new List<SAPFrame>();

            if (fm.GetNameList(ref nFrames, ref names) == 0)
            {
                for (int j = 0; j < nFrames; j++)
                {
                    // A null or empty name is skipped before any API call is made for it.
                    nm = (string)names.GetValue(j);
                    if (string.IsNullOrEmpty(nm))
                        continue;
                    try
                    {
                        // This uses the same digit rule as for points, with the six-character
                        // prefix "Frame ". For example, "Frame 40" gives Id 40.
                        if (nm.StartsWith("Frame "))
                        {
                            string ns = "";
                            for (int k = 6; k < nm.Length; k++)
                            {
                                char c = nm[k];
                                if (char.IsDigit(c))
                                    ns += c;
                                else
                                    break;
                            }
                            if (!int.TryParse(ns, out i))
                                i = -1;
                        }
                        else if (!int.TryParse(nm, out i))
                            i = -1;
                        // Model is set here on frames. Links below are built without it.
                        SAPFrame mem = new SAPFrame(i, -2, -3, -4) {  Model = this, Name = nm, Status = status };
                        // An empty GUID string, or one that Guid cannot parse, is ignored, and the
                        // frame keeps its default Guid.
                        if (fm.GetGUID(nm, ref guid) == 0)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(guid))
                                    mem.Guid = new Guid(guid);
                            }
                            catch (Exception ) { }
                        }
                        if (fm.GetPoints(nm, ref name1, ref name2) == 0)
                        {
                            // A missing end point is only reported through valleBex.printMessage.
                            // The matching mNodes entry keeps the value the constructor gave it.
                            SAPNode g1 = mData.mJoints.getByName(name1);
                            if (g1 == null)
                                valleBex.printMessage("importFrames no point found: " + name1);
                            else
                                mem.mNodes[0] = g1.ID;
                            g1 = mData.mJoints.getByName(name2);
                            if (g1 == null)
                                valleBex.printMessage("importFrames no point found: " + name2);
                            else
                                mem.mNodes[1] = g1.ID;
                        }
                        // After this call name1 holds the section name, not the start point name.
                        if (fm.GetSection(nm, ref name1, ref propName) == 0)
                        {
                            // A frame whose section matches SAPSect.BackgroundName, compared
                            // without case, keeps no PropSetId.
                            if (string.Compare(name1, SAPSect.BackgroundName,true) != 0)
                            {
                                SAPSect sp = mData.mSections.getByName(name1);
                                if (sp == null)
                                {
                                    // A section known so far only by name is created with the
                                    // lowest free Id from 1, marked as not explicit and given the
                                    // import status. Later frames that use the same name then find
                                    // it through getByName and share its Id.
                                    sp = new SAPSect(mData.mSections.findLowestAvailableID(1), name1, "");
                                    sp.mIsExplicit = false;
                                    sp.Status = status;
                                    mem.propID = sp.ID;
                                    mData.mSections.Add(sp);
                                }
                                else
                                    mem.propID = sp.ID;
                            }
                        }
                        double ang = 0;
                        bool adv = true;
                        // The angle is stored only when GetLocalAxes succeeds and reports adv as
                        // false. Otherwise the rotation stays at its constructor value.
                        if (fm.GetLocalAxes(nm, ref ang, ref adv) == 0 && !adv)
                            mem.RotationAngleInternal = ang;
                        int ei = 0;
                        bool bJOffsetFromEndJoint = false, bIOffsetFromEndJoint = false;
                        string DesignOrientation = "";
                        double[] od = new double[3];
                        double[] od2 = new double[3];
                        // The cardinal point returned by GetInsertionPoint is shifted down by one
                        // to the SAPSect.Cardinal value. For example, ei = 10 becomes (Cardinal)9.
                        fm.GetInsertionPoint(nm, ref ei, ref bJOffsetFromEndJoint, ref bIOffsetFromEndJoint, ref od, ref od2, ref DesignOrientation);
                        mem.mCardinal = (SAPSect.Cardinal)(ei - 1);
                        // Offsets are compared after scaling. They are stored only if at least one
                        // of the six components exceeds 0.0001. Otherwise mem.mOffsets is left
                        // unset.
                        double ed = 0.0001;
                        // For example, a raw offset of 0.05 with Factor1 = 0.001 scales to
                        // 0.00005. That is below 0.0001, so a frame whose six components are all
                        // that small stores no offsets.
                        double o1 = od[0] * sc.Factor1;
                        double o2 = od[1] * sc.Factor1;
                        double o3 = od[2] * sc.Factor1;
                        double o21 = od2[0] * sc.Factor1;
                        double o22 = od2[1] * sc.Factor1;
                        double o23 = od2[2] * sc.Factor1;
                        if (Math.Abs(o1) > ed || Math.Abs(o2) > ed || Math.Abs(o3) > ed || Math.Abs(o21) > ed || Math.Abs(o22) > ed || Math.Abs(o23) > ed)
                            mem.mOffsets = new Vector3d[2] { new Vector3d(o1, o2, o3), new Vector3d(o21, o22, o23) };

                        // This is the same Id rule as for points, here written with ||. A -1 Id is
                        // caught first, so the frame indexer is never read with -1. Deferred
                        // frames wait in frames until both loops have finished.
                        if (i == -1 || mData.mFrames[i] != null)
                            frames.Add(mem);
                        else
                            mData.AddFrame(mem);

                        bool[] iRel = new bool[0], jRel = new bool[0];
                        double[] iVal = new double[0], jVal = new double[0];
                        if ( fm.GetReleases(nm, ref iRel, ref jRel, ref iVal, ref jVal) == 0)
                        {
                            // Releases are stored only when at least one of the twelve end flags
                            // is set. Both ends then get a StructElementRelease.
                            if (iRel[0] || iRel[1] || iRel[2] || iRel[3] || iRel[4] || iRel[5] || jRel[0] || jRel[1] || jRel[2] || jRel[3] || jRel[4] || jRel[5])
                            {
                                mem.mReleases = new StructElementRelease[2];
                                mem.mReleases[0] = new StructElementRelease(iRel[0], iRel[2], iRel[1], iRel[3], iRel[5], iRel[4]);
                                mem.mReleases[1] = new StructElementRelease(jRel[0], jRel[1], jRel[2], jRel[3], jRel[4], jRel[5]);
                            }
                        }
                        // Modifiers are read only for a conversion import. They are kept only when
                        // exactly eight values come back and at least one of them differs from 1
                        // by more than 1e-6. For example, seven ones and a 0.5 are stored, while
                        // eight values of 1.0000001 are not.
                        if (importOptions.ImportForConversion)
                        {
                            double tol = 1e-6;
                            double[] mods = new double[0];
                            if (fm.GetModifiers(nm, ref mods) == 0 && mods.Length == 8)
                            {
                                if (Math.Abs(mods[0] - 1) > tol || Math.Abs(mods[1] - 1) > tol || Math.Abs(mods[2] - 1) > tol || Math.Abs(mods[3] - 1) > tol || Math.Abs(mods[4] - 1) > tol || Math.Abs(mods[5] - 1) > tol || Math.Abs(mods[6] - 1) > tol || Math.Abs(mods[7] - 1) > tol)
                                    mem.mPropertyModifier = new StructPropSec.Section_Analysis(mods[0], mods[1], mods[2], mods[3], mods[4], mods[5], mods[6], mods[7]);
                            }
                        }
                    }
                    catch (Exception ex) { messages.Add("importFrames: " + nm + " failed: " + ex.Message); }
                }
            }
            // Links reuse nFrames, names, the point and guid buffers and the frames list from the
            // frame loop. They go into the same mData.mFrames table.
            cLinkObj lm = myETABSObject.SapModel.LinkObj;
            if (lm.GetNameList(ref nFrames, ref names) == 0)
            {
                for (int j = 0; j < nFrames; j++)
                {
                    nm = (string)names.GetValue(j);
                    try
                    {
                        // The prefix "Link " has five characters, so digit collection starts at
                        // index 5. For example, "Link 3" gives Id 3.
                        if (nm.StartsWith("Link "))
                        {
                            string ns = "";
                            for (int k = 5; k < nm.Length; k++)
                            {
                                char c = nm[k];
                                if (char.IsDigit(c))
                                    ns += c;
                                else
                                    break;
                            }
                            if (!int.TryParse(ns, out i))
                                i = -1;
                        }
                        else if (!int.TryParse(nm, out i))
                            i = -1;
                        SAPLink mem = new ZenviNia.Structure.SAP.SAPLink(i, -2, -3, -4)
                        {
                            Name = nm,
                            Status = status
                        };
                        if (lm.GetGUID(nm, ref guid) == 0)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(guid))
                                    mem.Guid = new Guid(guid);
                            }
                            catch (Exception ) { }

                        }
                        if (lm.GetPoints(nm, ref name1, ref name2) == 0)
                        {
                            SAPNode g1 = mData.mJoints.getByName(name1);
                            if (g1 == null)
                                valleBex.printMessage("importFrames no point found: " + name1);
                            else
                                mem.mNodes[0] = g1.ID;
                            g1 = mData.mJoints.getByName(name2);
                            if (g1 == null)
                                valleBex.printMessage("importFrames no point found: " + name2);
                            else
                                mem.mNodes[1] = g1.ID;
                        }
                        // An unknown link property gets a new section with the lowest free Id,
                        // marked explicit and with local axes. Later links with the same property
                        // name then reuse it. Known and new sections both end up in propID.
                        if (lm.GetProperty(nm, ref propName) == 0)
                        {
                            SAPSect sp = mData.mSections.getByName(propName);
                            if (sp == null)
                            {
                                valleBex.printMessage("importFrames has unknown property: " + propName + " failed: " + name2);
                                sp = new SAPSect(mData.mSections.findLowestAvailableID(1), propName);
                                sp.mIsExplicit = true;
                                sp.mIsAxisLocal = true;
                                mData.mSections.Add(sp);
                            }
                            mem.propID = sp.ID;
                        }
                        double ang = 0;
                        bool adv = true;
                        // Unlike for frames, the link angle is taken whenever the call succeeds,
                        // whatever adv reports.
                        if (lm.GetLocalAxes(nm, ref ang, ref adv) == 0)
                            mem.RotationAngleInternal = ang;
                        if (i == -1 || mData.mFrames[i] != null)
                            frames.Add(mem);
                        else
                            mData.AddFrame(mem);
                    }
                    catch (Exception ex) { messages.Add("importFrames: " + nm + " failed: " + ex.Message); }
                }
            }
            // Deferred frames and links are renumbered only after both loops. They therefore take
            // only Ids that no directly placed frame or link has claimed.
            int j2 = 1;
            foreach(SAPFrame mem in frames)
            {
                j2 = mem.ID = mData.mFrames.findLowestAvailableID(j2);
                mData.AddFrame(mem);
            }
            // The frame index is rebuilt once here, after every direct and deferred add.
            mData.mFrames.createIndex();
            return true;
        }
        /// <summary>
        /// Each area gets the lowest free Id from 1 when it is created, rather than an Id parsed
        /// from its name as points and frames do. The area index is rebuilt once after the loop.
        /// </summary>
        bool importAreaShells(ScaleFactors sc, StructObj.STATUS status, List<string> messages)
        {
            string[] names = new string[0];
            cAreaObj area = myETABSObject.SapModel.AreaObj;
            List<SAPArea> areas = new List<SAPArea>();
            int n = 0;
            string propName = "";
            if (area.GetNameList(ref n, ref names) == 0)
            {
                for (int j = 0; j < n; j++)
                {
                    string nm = (string)names.GetValue(j);
                    try
                    {                  
                        SAPArea mem = null;
                        string[] pointNames = new string[0];
                        // numPoints is only a starting value. GetPoints replaces it, and
                        // pointNames, on success.
                        int numPoints = 3;
                        if (area.GetPoints(nm, ref numPoints, ref pointNames) == 0)
                        {
                            // An area with more than four corners becomes an SAPAreaMeshed. One
                            // with up to four corners uses a plain SAPArea.
                            if (numPoints > 4)
                            {
                                string MeshType = "Auto";
                                cAreaObj anm = myETABSObject.SapModel.AreaObj;
                                Double MaxSizeEdge = 1;
                                Int32 NumDivisions1 = 0, NumDivisions2 = 0;
                                Double MaxNumElemSize = 1, UMax = 1, VMax = 1, Circumferential = 0;
                                bool MaintainPtsBasic = true, MaintainPtsGen = true, AdaptiveGen = true, AllowSubdivide = true, EdgesBasic = true, EdgesGen = false, Points = true, PlaneBasic = true;
                                Int32 n2 = 0;
                                anm.GetAutoMesh(nm, ref n2, ref NumDivisions1, ref NumDivisions2, ref MaxNumElemSize, ref UMax, ref MaintainPtsBasic, ref EdgesBasic, ref Points, ref Circumferential, ref VMax, ref AllowSubdivide, ref AdaptiveGen, ref PlaneBasic, ref MaintainPtsGen, ref MeshType, ref EdgesGen, ref MaxSizeEdge);
                                SAPMeshOptions meshOpts = null;
                                // General-divide mesh options are built only when GetAutoMesh
                                // returns 6 in n2. For any other value meshOpts stays null.
                                if (n2 == 6)
                                    meshOpts = SAPMeshOptions.GeneralAreaDivide(null, VMax, MaxSizeEdge, AllowSubdivide, AdaptiveGen, PlaneBasic, MaintainPtsGen);
                                mem = new SAPAreaMeshed(mData.mSAPAreas.findLowestAvailableID(1), -1, new int[numPoints], meshOpts)
                                {
                                    Name = nm,
                                    Status = status
                                };
                            }
                            else
                            {
                                // The plain area starts with room for four nodes. Its mNodes is
                                // replaced below by an array sized to numPoints, so a triangle
                                // ends with three entries.
                                mem = new SAPArea(mData.mSAPAreas.findLowestAvailableID(1), -1, new int[4])
                                {
                                    Name = nm,
                                    Status = status
                                };
                            }
                            mem.mNumNodes = numPoints;
                            mem.mNodes = new int[numPoints];
                            // A corner whose point name is not found keeps 0 in mNodes.
                            for (int i = 0; i < numPoints; i++)
                            {
                                SAPNode g = mData.mJoints.getByName((string)pointNames.GetValue(i));
                                if (g != null)
                                    mem.mNodes[i] = g.ID;
                            }
                        }
                        // An empty or unparsable guid leaves mem.Guid unchanged, and the area is
                        // still imported.
                        string guid = "";
                        area.GetGUID(nm, ref guid);
                        try
                        {
                            if (!string.IsNullOrEmpty(guid))
                                mem.Guid = new Guid(guid);
                        }
                        catch (Exception ) { }

                        // A property named "None", compared without case, leaves propID unset. So
                        // does a property name that mData.mAreaProps does not know.
                        if (area.GetProperty(nm, ref propName) == 0)
                        {
                            if (string.Compare(propName, "None", true) == 0)
                                areas.Add(mem);

                            else
                            {
                                SAPAreaProp sp1 = mData.mAreaProps.getByName(propName);
                                if (sp1 != null)
                                    mem.propID = sp1.ID;
                            }
                        }                        
                        // Every area that reaches this line is added, whichever property branch
                        // ran.
                        mData.AddArea(mem);

                    }
                    catch (Exception ex) { messages.Add("importAreaShells: " + nm + " failed: " + ex.Message); }
                }
            }

            mData.mSAPAreas.createIndex();
            return true;
        }
        bool importSolids(ScaleFactors sc, StructObj.STATUS status)
        {
            return true;
        }

        /// <summary>
        /// Response spectra and load patterns are imported before the load cases and combinations
        /// are read.
        /// </summary>
        bool importDefinitions(ScaleFactors sc, StructObj.STATUS status)
        {
            importResponseSpectra(sc, status);
            importLoadPatterns(sc, status);
            readLoadCases(sc, status);
            readLoadCombos(sc, status);
            return true;
        }
        /// <summary>
        /// Only functions for which GetTypeOAPI returns np equal to 1 are imported. ft selects the
        /// spectrum class: 1 reads user arrays, 8 and 15 map to the two EC8 codes, 17 maps to
        /// NZ1170 with soil D, and any other value gives an empty user-defined spectrum.
        /// </summary>
        bool importResponseSpectra(ScaleFactors sc, StructObj.STATUS status)
        {
            string[] names = new string[0];
            int nFunc = 0;
            if (myETABSObject.SapModel.Func.GetNameList(ref nFunc, ref names) == 0)
            {
                for (int j = 0; j < nFunc; j++)
                {
                    string name = (string)names.GetValue(j);
                    int np = 0, ft = 0;
                    myETABSObject.SapModel.Func.GetTypeOAPI(name, ref np, ref ft);
                    if (np == 1)
                    {
                        SAPResponseSpectrum p = null;
                        switch(ft)
                        {
                            case 1:
                                int v = 0;
                                double[] tp = new double[0];
                                double[] acc = new double[0];
                                // The arrays filled by GetValues are turned into lists for the
                                // user-defined spectrum.
                                myETABSObject.SapModel.Func.GetValues(name, ref v, ref tp, ref acc);
                                // The loop index j is only a provisional Id. It is replaced by the
                                // lowest free Id before the spectrum is added.
                                p = new SAPResponseSpectrumUserDefined(j, name, tp.ToList(), acc.ToList(), 0);
                                break;
                            case 8:
                                p = new SAPResponseSpectrumEuroCode8(j, name, SAPResponseSpectrumEuroCode8.CODE.EC8_1994, 0);
                                break;
                            case 15:
                                p = new SAPResponseSpectrumEuroCode8(j, name, SAPResponseSpectrumEuroCode8.CODE.EC8_2004, 0);
                                break;
                            case 17:
                                p = new SAPResponseSpectrumNZ1170(j, name, SAPResponseSpectrumNZ1170.Version.NZ1170_2004, SAPResponseSpectrumNZ1170.SOIL.D, 0);
                                break;
                            default:
                                p = new SAPResponseSpectrumUserDefined(j, name, new List<double>(), new List<double>(), 0);
                                break;
                        }
                        p.Status = status;
                        p.ID = mData.mResponseSpectra.findLowestAvailableID(1);
                        mData.mResponseSpectra.Add(p);
                    }
                }
            }
            mData.mResponseSpectra.createIndex();
            return true;
        }
        /// <summary>
        /// Each load pattern name becomes an SAPLoadPattern with the lowest free Id from 1. Its API
        /// load type is converted by LOADTYPEFromSAP, and its self-weight multiplier is copied.
        /// </summary>
        bool importLoadPatterns(ScaleFactors sc, StructObj.STATUS status)
        {
            string[] names = new string[0];
            int n = 0;
            if (myETABSObject.SapModel.LoadPatterns.GetNameList(ref n, ref names) == 0)
            {
                foreach(string name in names)
                {
                    eLoadPatternType lt =  eLoadPatternType.Other;
                    // If either read below fails, lt stays Other and sw stays 0, and the pattern
                    // is still added.
                    myETABSObject.SapModel.LoadPatterns.GetLoadType(name, ref lt);
                    double sw = 0;
                    myETABSObject.SapModel.LoadPatterns.GetSelfWTMultiplier(name, ref sw);
                    SAPLoadPattern.LOADTYPE type = SAPLoadPattern.LOADTYPEFromSAP(lt);
                    SAPLoadPattern pattern = new SAPLoadPattern(mData.mLoadPatterns.findLowestAvailableID(1), name, type, sw)
                    {
                        Status = status
                    };
                    mData.mLoadPatterns.Add(pattern);
                }
            }
            // The index is rebuilt even when GetNameList fails and nothing was added.
            mData.mLoadPatterns.createIndex();
            return true;
        }

        #endregion
    }
}
