/*
 * Creates structural model entities in the data of the static activeGroup model and deletes them
 * again by id. The entities are constraints, section cuts, areas, grid lines and axes, mass
 * sources, vehicles, joint patterns, area loads, response spectra and section designer sections.
 * Most allocate helpers follow the same order: a licence check, an id from the target collection's
 * findLowestAvailableID, construction, setting mID, and Add. The returned object is the stored
 * one. The release helpers call lockable_physdeleteByID on the same collection. Every method reads
 * activeGroup, so it must refer to the model before any call; the Data API helpers also share
 * mCheckedLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using GH_IO.Serialization;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

using static ZenviNia.Structure.SAP.SAPConstraintAxis;
using static ZenviNia.Structure.SAP.SAPSectionCut;
using static ZenviNia.Structure.SAP.SAPMeshOptions;
using ZenviNia.Structure.SAP;
using static ZenviNia.Structure.SAP.JointPattern;
using static ZenviNia.Structure.SAP.JointPatternByXYZ;
using ZenviNia.Structure.Elements;
using static ZenviNia.Structure.StructLoads.StructLoad;
using ZenviNia.Structure.StructLoads;
using StructLists = ZenviNia.Structure.StructLists;
using Licensing;
using static ZenviNia.Structure.Elements.StructElem;
using static ZenviNia.Structure.Props.StructPropSec;

namespace ZenviNia
{ 
    public partial class pelnoVan
    {
#region Constraint
        /// <summary>
        /// Creates a body constraint for the group from the six x to zz flags and stores it in
        /// mConstraints with the lowest free id. Because the returned object is the stored one,
        /// later changes the caller makes to it reach the model.
        /// </summary>
        public static StructConstraint allocateConstraintBody(string name, StructLists.StructList group, bool x, bool y, bool z, bool xx, bool yy, bool zz)
        {
            // Licence gate shared by the allocate helpers. When the check fails,
            // genericLicenseCheck() runs first if bCheck is set, and then the call throws. No id is
            // taken and nothing is added.
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(61323) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            // mID is set after construction and before Add, so the collection receives the object
            // with its final id.
            SAPConstraintBody place = new SAPConstraintBody(name, group, x, y, z, xx, yy, zz);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
        /// <summary>
        /// Follows the same steps as allocateConstraintBody but builds a SAPConstraintEqual. Only
        /// the resource text in the exception differs on the failure path.
        /// </summary>
        public static StructConstraint allocateConstraintEqual(string name, StructLists.StructList group, bool x, bool y, bool z, bool xx, bool yy, bool zz)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(61302) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            SAPConstraintEqual place = new SAPConstraintEqual(name, group, x, y, z, xx, yy, zz);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
        /// <summary>
        /// Follows the same steps as allocateConstraintBody but builds a SAPConstraintLine.
        /// </summary>
        public static StructConstraint allocateConstraintLine(string name, StructLists.StructList group, bool x, bool y, bool z, bool xx, bool yy, bool zz)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(61233) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            SAPConstraintLine place = new SAPConstraintLine(name, group, x, y, z, xx, yy, zz);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
        /// <summary>
        /// Follows the same steps as allocateConstraintBody, with tolerance passed through to the
        /// SAPConstraintWeld constructor. No range check is made on tolerance here.
        /// </summary>
        public static StructConstraint allocateConstraintWeld(string name, StructLists.StructList group, bool x, bool y, bool z, bool xx, bool yy, bool zz, double tolerance)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(59574) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            SAPConstraintWeld place = new SAPConstraintWeld(name, group, x, y, z, xx, yy, zz, tolerance);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }


        /// <summary>
        /// Returns the concrete SAPConstraintDiaphragm type rather than StructConstraint. The
        /// semiRigid flag is stored as mCheckStoreyLevels, and replace defaults to true when it is
        /// omitted.
        /// </summary>
        public static SAPConstraintDiaphragm allocateConstraint(string name, StructLists.StructList group, SAPConstraintAxis.AXIS axis, IStructAxis coordSys, bool semiRigid, bool replace = true)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(59466) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            // The object initializer runs after the constructor, so mCheckStoreyLevels always
            // holds semiRigid, whatever the constructor set it to.
            SAPConstraintDiaphragm place = new SAPConstraintDiaphragm(name, group, axis, coordSys, replace) { mCheckStoreyLevels = semiRigid };
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
        /// <summary>
        /// Follows the same gate and id steps as the diaphragm helper, but replace has no default
        /// here and the plate has no semiRigid setting.
        /// </summary>
        public static SAPConstraintPlate allocateConstraintPlate(string name, StructLists.StructList group, SAPConstraintAxis.AXIS axis, IStructAxis coordSys, bool replace)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(59407) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            SAPConstraintPlate place = new SAPConstraintPlate(name, group, axis, coordSys, replace);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
        /// <summary>
        /// Builds a SAPConstraintBeam from an axis and a coordinate system; the steps are otherwise
        /// the same as for the other constraints.
        /// </summary>
        public static StructConstraint allocateConstraintBeam(string name, StructLists.StructList group, SAPConstraintAxis.AXIS axis, IStructAxis coordSys, bool replace)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(59855) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            SAPConstraintBeam place = new SAPConstraintBeam(name, group, axis, coordSys, replace);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
        /// <summary>
        /// Builds a SAPConstraintRod in the same way as the beam constraint.
        /// </summary>
        public static StructConstraint allocateConstraintRod(string name, StructLists.StructList group, SAPConstraintAxis.AXIS axis, IStructAxis coordSys, bool replace)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(59750) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mConstraints.findLowestAvailableID();
            SAPConstraintRod place = new SAPConstraintRod(name, group, axis, coordSys, replace);
            place.mID = id;
            activeGroup.mData.mConstraints.Add(place);
            return place;
        }
#endregion
#region Section Cut
        /// <summary>
        /// Builds a section cut from the quad polyline and local plane and sets its type. It
        /// applies the direction when that is valid and adds the cut to mSectionCuts.
        /// licenseLevelCheckDesign() runs before anything is built.
        /// </summary>
        public static SAPSectionCut allocateSectionCut(string name, string group, Polyline quadCut, Plane localaxis, Vector3d direction, SAPSectionCutType type)
        {
            licenseLevelCheckDesign();
            SAPSectionCut place = new SAPSectionCut(0, name, group, quadCut, localaxis);
            place.mType = type;
            // A non-positive id, or an id that already has an entry in mSectionCuts, is replaced with one
            // from findLowestAvailableID(), so an existing section cut is never overwritten.
            if (place.mID <= 0 || activeGroup.mData.mSectionCuts[place.ID] != null)
                place.mID = activeGroup.mData.mSectionCuts.findLowestAvailableID();
            // An invalid direction, such as Vector3d.Unset, skips applyAngle and leaves whatever
            // orientation the constructor set.
            if(direction.IsValid)
                place.applyAngle(direction, 0);
            activeGroup.mData.mSectionCuts.Add(place);
            return place;
        }
        /// <summary>
        /// Deletes the section cut with this id from mSectionCuts through lockable_physdeleteByID.
        /// </summary>
        public static void releaseSectionCut(int id)
        {
            activeGroup.mData.mSectionCuts.lockable_physdeleteByID(id);
        }
#endregion
#region Area
        /// <summary>
        /// Creates a meshed area from a perimeter polyline. Repeated points are dropped, and each
        /// remaining point gets a node from allocateNode. It returns null if the licence check
        /// fails, if the perimeter collapses, or if fewer than three distinct points remain.
        /// </summary>
        public static SAPArea allocateArea(Struct2DProp prop, Polyline perim, string name, Vector3d direction, SAPMeshOptions meshOptions, out List<StructNode> nodes)
        {
            // nodes is assigned before any return, so the out list is never null, even when null
            // is returned.
            nodes = new List<StructNode>(4);
            string message = "";
            // Unlike the constraint helpers, this one uses Validate with a message and returns
            // null instead of throwing.
            if (LicenseValidator.Current.Validate(ref message) != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                return null;
            }
            // The value of mJoints.Last, read once before the loop, is passed as the third
            // argument to every allocateNode call.
            int globalAxis = activeGroup.mData.mJoints.Last;
            List<int> nids = new List<int>();
            int c = perim.Count;
            Point3d previous = perim[c - 1];
            double tolerance = activeGroup.mTolerance;
            // Trailing points within tolerance of the first point are trimmed, so a closed
            // polyline is treated as open. For example, a square given as 5 points with perim[4]
            // equal to perim[0] makes c drop from 5 to 4; previous then becomes perim[3] and the
            // loop stops.
            while (previous.DistanceTo(perim[0]) < tolerance)
            {
                c--;
                // If every point lies within tolerance of the first, c reaches 0 and no area is
                // made.
                if (c == 0)
                    return null;
                previous = perim[c - 1];
            }
            // previous starts as the last kept point, so perim[0] is compared with the end of the
            // perimeter, and each later point with the last point kept. For example, points A, A',
            // B, C with A' within tolerance of A give nodes for A, B and C only.
            for (int i = 0; i < c; i++)
            {
                Point3d pt = perim[i];
                if (pt.DistanceTo(previous) < tolerance)
                    continue;

                StructNode nd = allocateNode(pt, null, globalAxis, activeGroup.mTolerance);
                nids.Add(nd.ID);
                nodes.Add(nd);
                previous = pt;
            }
            // With fewer than three points no area is built, but the nodes already obtained from
            // allocateNode are still handed back in nodes.
            if (nids.Count < 3)
                return null;
            // A null prop gives property id 0. The node ids keep perimeter order, and the area id
            // is the lowest free one in mSAPAreas.
            var place = new SAPAreaMeshed(activeGroup.mData.mSAPAreas.findLowestAvailableID(), (prop == null ? 0 : prop.mID), nids.ToArray(), meshOptions);
            place.Model = activeGroup;
            // An invalid direction skips setOrientation, so the area keeps the orientation set by
            // its constructor.
            if (direction.IsValid)
                place.setOrientation(direction, 0);
            activeGroup.mData.AddArea(place);

            // When SaveExtraInformation is set, the name is always the prefix from tdd(59648) plus the id, with the
            // given name appended after a separator if there is one. The inner 'activeGroup.SaveExtraInformation ?' test is
            // always true on this branch.
            if (activeGroup.SaveExtraInformation)
                place.mName = (activeGroup.SaveExtraInformation ? StringResources.Get(59648) : "") + place.mID.ToString() + (string.IsNullOrEmpty(name) ? "" : StringResources.Get(59654) + name);
            else if(string.IsNullOrEmpty(name))
                place.mName = place.mID.ToString();
            else
            {
                // A name already used by another area is not reused. The new area becomes
                // "<id><separator><name>", so names stay unique. If the lookup returns this area,
                // mName is left unchanged.
                StructObj exists = activeGroup.mData.mSAPAreas.getByName(name);
                // getByName is run against mSAPAreas after AddArea.
                if (exists == null)
                    place.mName = name;
                else if (exists != place)
                    place.mName = place.mID.ToString() + StringResources.Get(59654) + name;
            }
            return place;
        }
        /// <summary>
        /// Resolves the property name through mAreaProps.establishByName and forwards everything to
        /// the id-based overload. The direction argument is Vector3d.Unset, and triAdditional is
        /// passed on by ref, so the caller sees whatever that overload assigns.
        /// </summary>
        public static SAPArea allocateFE(string prop, int nodeIDOne, int nodeIDTwo, int nodeIDThree, int nodeIDFour
            , Point3d pt1, Point3d pt2, Point3d pt3, Point3d pt4, IStructNode orientNode, double orientAngle, ref SAPArea triAdditional, StructFiniteElemAtts atts, bool triangulate)
        {
            return allocateFE(activeGroup.mData.mAreaProps.establishByName(prop).mID, nodeIDOne, nodeIDTwo, nodeIDThree, nodeIDFour
                , pt1, pt2, pt3, pt4, orientNode, Vector3d.Unset, orientAngle, ref triAdditional, atts, triangulate);
        }
#endregion
#region Grid
        /// <summary>
        /// loID is the starting value given to findLowestAvailableID. A General line is built from
        /// the curve alone; other types also take the coordinate cOrd. licenseLevelCheckDesign()
        /// runs outside the try, so its exceptions reach the caller, while any exception inside the
        /// try gives null.
        /// </summary>
        public static SAPGridLine allocateGridLine(int loID, string name, int axisID, SAPGridLine.GRIDLINETYPE type, double cOrd, Curve curve)
        {
            licenseLevelCheckDesign();
            try
            {
                SAPGridLine place = null;
                int id = activeGroup.mData.mGridLines.findLowestAvailableID(loID);
                if (type == SAPGridLine.GRIDLINETYPE.General)
                    place = new SAPGridLine(id, name, axisID, curve);
                else
                    place = new SAPGridLine(id, name, axisID, type, cOrd, curve);
                activeGroup.mData.mGridLines.Add(place);
                return place;
            }
            catch (Exception)
            { }
            // Reached only when construction or Add threw.
            return null;
        }
        /// <summary>
        /// Deletes the grid line with this id from mGridLines.
        /// </summary>
        public static void releaseGridLine(int id)
        {
            activeGroup.mData.mGridLines.lockable_physdeleteByID(id);
        }
        /// <summary>
        /// Returns, in collection order, the grid lines whose mAxisID equals axisID. Entries that
        /// are not SAPGridLine are skipped, and an empty list means there is no match.
        /// </summary>
        public static List<SAPGridLine> retrieveGridLines(int axisID)
        {
            List<SAPGridLine> ret = new List<SAPGridLine>();
            foreach (var x in activeGroup.mData.mGridLines)
            {
                SAPGridLine gl = x as SAPGridLine;
                if (gl == null || gl.mAxisID != axisID)
                    continue;
                ret.Add(gl);
            }
            return ret;
        }
        /// <summary>
        /// An invalid plane returns null before any id is taken. As with grid lines, exceptions
        /// inside the try give null, but a failing licence check still throws.
        /// </summary>
        public static SAPGridAxis allocateGridAxis(int loID, string name, Plane plane, STRUCTAXISTYPE type, BuildingStory upstory, BuildingStory lowstory)
        {
            licenseLevelCheckDesign();
            try
            {
                if (!plane.IsValid)
                    return null;
                var place = new SAPGridAxis(activeGroup.mData.mAxes.findLowestAvailableID(loID), name, type, plane, upstory, lowstory);
                activeGroup.mData.mAxes.Add(place);
                return place;
            }
            catch (Exception)
            { }
            return null;
        }
        /// <summary>
        /// This removes from mGridPlanes, not from mAxes where allocateGridAxis stores axes.
        /// </summary>
        public static void releaseReferencePlane(int id)
        {
            activeGroup.mData.mGridPlanes.lockable_physdeleteByID(id);
        }
#endregion
#region Data API
        /// <summary>
        /// Delegates to activeGroup.cleanExternalAfterImport with no further checks.
        /// </summary>
        public static void comRemove()
        {
            activeGroup.cleanExternalAfterImport();
        }
        /// <summary>
        /// Loads results from path with true as the flag. The list given to loadResults is local to
        /// this call and is not handed back.
        /// </summary>
        public static void comExtract(string path)
        {
            List<string> lst = new List<string>();
            activeGroup.loadResults(path, true, lst);
        }
        /// <summary>
        /// Opens a model in the analysis program with the licence level checked last.
        /// </summary>
        public static void remoteOpen(string filePath, bool attachToInstance)
        {
            // licenseLevelCheckDesign() runs before openModel, and mCheckedLevel is whatever level
            // was last stored, for example by comNew.
            licenseLevelCheckDesign();
            activeGroup.openModel(mCheckedLevel, attachToInstance, filePath);
        }
        /// <summary>
        /// Creates or refreshes the analysis model at the given licence level, passing false as the
        /// second argument to updateAnalysisModel.
        /// </summary>
        public static void comNew(LicenseLevel licenseLevel, bool attachToInstance)
        {
            // The licence level is stored before updateAnalysisModel runs, so it is kept even if it reports an
            // error. Errors are printed, not thrown.
            mCheckedLevel = licenseLevel;
            string errorMessage = "";
            activeGroup.updateAnalysisModel(licenseLevel, false, attachToInstance, ref errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
                valleBex.printMessage(errorMessage);
        }
#endregion
#region Mass Source/Vehicle
        /// <summary>
        /// Stores the given mass source and returns its final id. For example, ms.mID of 0 or -3
        /// gives findLowestAvailableID(1), while 7 gives findLowestAvailableID(7). When isReference
        /// is set, the source is marked EXTERNAL before Add.
        /// </summary>
        public static int allocateMassSource(SAPMassSource ms, bool isReference = false)
        {
            licenseLevelCheckDesign();
            SAPMassSource place = ms;
            // Math.Max keeps the value passed to findLowestAvailableID at 1 or above when the incoming id is zero or
            // negative. The object passed in is changed in place and also stored, so the caller's
            // instance and the stored one are the same.
            place.mID = activeGroup.mData.mMassSources.findLowestAvailableID(Math.Max(ms.mID, 1));
            if (isReference)
                ms.Status = StructObj.STATUS.EXTERNAL;
            activeGroup.mData.mMassSources.Add(ms);
            return ms.mID;
        }
        /// <summary>
        /// Deletes the mass source with this id from mMassSources.
        /// </summary>
        public static void releaseMassSource(int id)
        {
            activeGroup.mData.mMassSources.lockable_physdeleteByID(id);
        }
        /// <summary>
        /// Stores the given vehicle in mVehicles and returns the id it ends up with. When
        /// isReference is set, it is marked EXTERNAL before Add.
        /// </summary>
        public static int allocateVehicle(SAPVehicle vehicle, bool isReference = false)
        {
            licenseLevelCheckDesign();
            SAPVehicle place = vehicle;
            // This follows the same id rule as mass sources: the value passed to findLowestAvailableID is never
            // below 1, and the caller's vehicle is the stored object.
            place.mID = activeGroup.mData.mVehicles.findLowestAvailableID(Math.Max(vehicle.mID, 1));
            if (isReference)
                vehicle.Status = StructObj.STATUS.EXTERNAL;
            activeGroup.mData.mVehicles.Add(vehicle);
            return vehicle.mID;
        }
        /// <summary>
        /// Deletes the vehicle with this id from mVehicles.
        /// </summary>
        public static void releaseVehicle(int id)
        {
            activeGroup.mData.mVehicles.lockable_physdeleteByID(id);
        }
        #endregion
#region JointPattern
        /// <summary>
        /// Creates a named joint pattern with the lowest free id. The pattern is always marked
        /// EXTERNAL, with no parameter to choose otherwise.
        /// </summary>
        public static JointPattern allocateJointPattern(string jointPatternName)
        {
            licenseLevelCheckDesign();
            JointPattern place = new JointPattern(activeGroup.mData.mJointPatterns.findLowestAvailableID(), jointPatternName);
            place.Status = StructObj.STATUS.EXTERNAL;
            activeGroup.mData.mJointPatterns.Add(place);
            return place;
        }
        /// <summary>
        /// Deletes the joint pattern with this id from mJointPatterns.
        /// </summary>
        public static void releaseJointPattern(int id)
        {
            activeGroup.mData.mJointPatterns.lockable_physdeleteByID(id);
        }
#endregion
#region Patter By XYZ
        /// <summary>
        /// Stores the caller's pattern object itself and returns the id it was given.
        /// </summary>
        public static int allocateJointPatternByXYZ(JointPatternByXYZ jointPatternByXYZ)
        {
            licenseLevelCheckDesign();
            JointPatternByXYZ place = jointPatternByXYZ;
            // Any id already on the pattern is ignored and a new one is taken from findLowestAvailableID(). The
            // pattern is always marked EXTERNAL.
            place.mID = activeGroup.mData.mJointPatternsByXYZ.findLowestAvailableID();
            jointPatternByXYZ.Status = StructObj.STATUS.EXTERNAL;
            activeGroup.mData.mJointPatternsByXYZ.Add(jointPatternByXYZ);
            return jointPatternByXYZ.mID;
        }
        /// <summary>
        /// Deletes each id in list order, and an empty list does nothing. A null list makes the
        /// foreach throw NullReferenceException.
        /// </summary>
        public static void releasePatternByXYZ(List<int> ids)
        {
            foreach(int id in ids)
                activeGroup.mData.mJointPatternsByXYZ.lockable_physdeleteByID(id);
        }
#endregion
#region Load Area Uniform
        /// <summary>
        /// Creates one uniform load on a single area for load case lc, using area.ID and lc.mID,
        /// and gives it the lowest free id in mLoads.
        /// </summary>
        public static StructLoad allocateLoadAreaUniform(IStructFiniteElement area, StructLoadCase lc, AxisReference axisRef, bool projected, CARTAXIS axis, double val)
        {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mLoads.findLowestAvailableID();
            StructLoad place = new SAPLoadAreaUniform(area.ID, lc.mID, val, axisRef, projected, axis);
            place.mID = id;
            activeGroup.mData.mLoads.Add(place);
            id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            return place;
        }
        /// <summary>
        /// Builds one uniform load per id in elems.mAreaIds with the same case, value, axis and
        /// projection settings. It returns them in that order.
        /// </summary>
        public static List<StructLoad> allocateLoadAreaUniform(StructLists.StructList elems, StructLoadCase lc, AxisReference axisRef, bool projected, CARTAXIS axis, double val)
        {
            licenseLevelCheckDesign();
            List<StructLoad> ret = new List<StructLoad>();
            int id = activeGroup.mData.mLoads.findLowestAvailableID();
            // Each area gets its own load. The id is refreshed with findLowestAvailableID(id) after each Add, so the
            // loads in one call get different ids. An empty mAreaIds returns an empty list.
            foreach (int eid in elems.mAreaIds)
            {
                StructLoad place = new SAPLoadAreaUniform(eid, lc.mID, val, axisRef, projected, axis);
                place.mID = id;
                ret.Add(place);
                activeGroup.mData.mLoads.Add(place);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            }
            return ret;
        }
#endregion
#region Load Area To Frame
        /// <summary>
        /// Creates one load that passes a uniform area load to frames, with twoWay given to the
        /// constructor. A failed licence check throws here, rather than going through
        /// licenseLevelCheckDesign().
        /// </summary>
        public static StructLoad allocateLoadAreaToFrame(IStructFiniteElement area, StructLoadCase lc, AxisReference axisRef, bool twoWay, bool projected, CARTAXIS axis, double val)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(60040) + LicenseSettings.licenseOptionsString);
            }

            int id = activeGroup.mData.mLoads.findLowestAvailableID();
            StructLoad place = new LoadAreaUniformToFrame(area.ID, lc.mID, val, twoWay, axisRef, projected, axis);
            place.mID = id;
            activeGroup.mData.mLoads.Add(place);
            id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            return place;
        }
        /// <summary>
        /// The list form of allocateLoadAreaToFrame. Each id in elems.mAreaIds gets its own load,
        /// with ids refreshed after each Add; an empty mAreaIds returns an empty list.
        /// </summary>
        public static List<StructLoad> allocateLoadAreaToFrame(StructLists.StructList elems, StructLoadCase lc, AxisReference axisRef, bool twoWay, bool projected, CARTAXIS axis, double val)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(59997) + LicenseSettings.licenseOptionsString);
            }

            List<StructLoad> ret = new List<StructLoad>();
            int id = activeGroup.mData.mLoads.findLowestAvailableID();
            foreach (int areaID in elems.mAreaIds)
            {
                StructLoad place = new LoadAreaUniformToFrame(areaID, lc.mID, val, twoWay, axisRef, projected, axis);
                place.mID = id;
                ret.Add(place);
                activeGroup.mData.mLoads.Add(place);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            }
            return ret;
        }
#endregion
#region Load Wind Pressure
        /// <summary>
        /// Creates one gradient pressure load on an area, with Cp and windward passed straight to
        /// SapAreaUniformGradientPressureLoad. No range check is made on Cp.
        /// </summary>
        public static StructLoad allocateLoadWindPressure(IStructFiniteElement area, StructLoadCase lc, bool windward, double Cp)
        {
            // These wind helpers do not run the licence check or licenseLevelCheckDesign() that the
            // other load helpers do.
            int id = activeGroup.mData.mLoads.findLowestAvailableID();
            StructLoad place = new SapAreaUniformGradientPressureLoad(area.ID, lc.mID, Cp, windward);
            place.mID = id;
            activeGroup.mData.mLoads.Add(place);
            id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            return place;
        }
        /// <summary>
        /// The list form: one pressure load per id in elems.mAreaIds, returned in that order, with
        /// a fresh id after each Add.
        /// </summary>
        public static List<StructLoad> allocateLoadWindPressure(StructLists.StructList elems, StructLoadCase lc, bool windward, double Cp)
        {
            List<StructLoad> ret = new List<StructLoad>();
            int id = activeGroup.mData.mLoads.findLowestAvailableID();
            foreach (int areaID in elems.mAreaIds)
            {
                StructLoad place = new SapAreaUniformGradientPressureLoad(areaID, lc.mID, Cp, windward);
                place.mID = id;
                ret.Add(place);
                activeGroup.mData.mLoads.Add(place);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            }
            return ret;
        }
#endregion
#region Response Function
        /// <summary>
        /// Stores the caller's ResponseSpectra object itself and returns the id it ends up with.
        /// </summary>
        public static int allocateResponseFunction(ResponseSpectra rs)
        {
            licenseLevelCheckDesign();
            ResponseSpectra place = rs;
            // The value passed to findLowestAvailableID is kept at 1 or above. A spectrum with no name gets a
            // default name: a fixed prefix followed by its id.
            place.mID = activeGroup.mData.mResponseSpectra.findLowestAvailableID(Math.Max(rs.mID, 1));
            if (String.IsNullOrEmpty(rs.Name))
                rs.mName = StringResources.Get(59927) + rs.mID.ToString();
            activeGroup.mData.mResponseSpectra.Add(rs);
            return rs.mID;
        }
        public static void releaseResponseFunction(int id)
        {
            // Unlike the other release helpers, this one passes true as the second argument to
            // lockable_physdeleteByID.
            activeGroup.mData.mResponseSpectra.lockable_physdeleteByID(id, true);
        }
#endregion

#region Section Designer
        /// <summary>
        /// Creates a section designer section. An empty name is replaced with a default, and any
        /// existing section with the same name, compared without case, makes it throw. With no
        /// shapes it returns null and adds nothing.
        /// </summary>
        public static SAPSectDesignerProp allocateSDSection(List<SAPSectDesignerShape> shapes, string name, StructMaterial material, int designtype, Parameters prms)
        {
            licenseLevelCheckDesign();
            if (string.IsNullOrEmpty(name))
                name = StringResources.Get(60366);
            // The name scan covers ids 1 to Last. For example, with Last = 5 the loop checks ids 1
            // to 5, and an existing "Beam" makes the name "BEAM" throw.
            int id = activeGroup.mData.mSections.Last + 1;
            for (int i = 1; i < id; i++)
            {
                SAPSect p = activeGroup.mData.mSections[i];
                if (p != null && string.Compare(p.mName, name, true) == 0)
                    throw new Exception(StringResources.Get(60333) + i.ToString() + StringResources.Get(60291) + name);
            }
            // The id for the new section comes from findLowestAvailableID with the parameter value mNumber, not from the
            // 'Last + 1' used for the name scan.
            id = activeGroup.mData.mSections.findLowestAvailableID(prms.mNumber);
            SAPSectDesignerProp place = null;
            // The name check and the id lookup run even when shapes is empty, but nothing is added
            // in that case.
            if (shapes.Count > 0)
            {
                // designtype is cast straight to SAPSectDesignerProp.DesignType, with no check
                // that the value is defined.
                place = new SAPSectDesignerProp(id, name, material, (SAPSectDesignerProp.DesignType)designtype, prms, shapes);
                // mDraw is cleared before the section is added to mSections.
                place.mSectionOptions.mDraw = false;
                activeGroup.mData.mSections.Add(place);
            }
            return place;
        }
#endregion
    }
}
