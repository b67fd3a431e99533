/*
 * Creates, registers and removes the structural objects of the model held in activeGroup.mData:
 * spring properties, materials, area (shell) properties, solids and many kinds of load in mLoads.
 * Most new objects get their id from the target collection's findLowestAvailableID, have it
 * written to mID and are then passed to Add, so the id is settled before the collection sees the
 * object. Single-object methods seed the search with a caller value or 1, while list methods walk
 * the ids in a StructList and pass each result back as the next seed. Most allocation methods
 * begin with license gating, either licenseLevelCheckDesign or a ValidateQuiet check that throws.
 * Most release methods delete by id with lockable_physdeleteByID, and the closing properties read
 * and write settings on activeGroup.
 */
using System;
using System.Drawing;
using System.Linq;
using Licensing;
using System.Collections.Generic;

using Rhino.Geometry;

namespace ZenviNia  {
    public partial class pelnoVan {   
        #region StructProps
        /// <summary>
        /// Registers a lock-up spring property under an id from findLowestAvailableID seeded with loid. The new
        /// property is added to mSpringProps and returned.
        /// </summary>
        public static ZenviNia.Structure.StructObj allocateSpringProp(int loid, string name, System.Drawing.Color col, int axis, double posLockUP, double negLockUp, double stiffness, double damping) {
            // licenseLevelCheckDesign is called before any id is taken, so if it throws,
            // mSpringProps is left as it was.
            licenseLevelCheckDesign();
            // loid only seeds the search; the value returned by findLowestAvailableID becomes the
            // spring's id and the suffix of its default name.
            int id = activeGroup.mData.mSpringProps.findLowestAvailableID(loid);
            // A null or empty name is replaced by resource string 54760 followed by the id, so id
            // 7 gives that text with "7" appended; a nonempty name is kept as passed. The spring
            // is built with TYPE.LOCKUP and both lock-up limits.
            ZenviNia.Structure.Props.StructPropSpring prop = new ZenviNia.Structure.Props.StructPropSpring(id, string.IsNullOrEmpty(name) ? StringResources.Get(54760) + id.ToString() : name, col, axis, ZenviNia.Structure.Props.StructPropSpring.TYPE.LOCKUP, posLockUP, negLockUp, stiffness, damping);
            // Add receives the spring with its final id and name, and that same object is returned
            // to the caller.
            activeGroup.mData.mSpringProps.Add(prop);
            return prop;
        }
        /// <summary>
        /// Builds a TENSION, COMPRESSION or SHEAR spring from an AXIALTYPE and registers it in
        /// mSpringProps the same way as the lock-up variant, with resource string 54757 as the
        /// default name prefix.
        /// </summary>
        public static ZenviNia.Structure.StructObj allocateSpringProp(int loid, string name, System.Drawing.Color col, int axis, ZenviNia.Structure.Props.StructPropSpring.AXIALTYPE type, double stiffness, double damping) {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mSpringProps.findLowestAvailableID(loid);
            // AXIAL maps to TYPE.TENSION and COMPRESSION maps to TYPE.COMPRESSION; every other
            // AXIALTYPE value falls through to TYPE.SHEAR.
            ZenviNia.Structure.Props.StructPropSpring.TYPE springType = (type == ZenviNia.Structure.Props.StructPropSpring.AXIALTYPE.AXIAL ? ZenviNia.Structure.Props.StructPropSpring.TYPE.TENSION : (type == ZenviNia.Structure.Props.StructPropSpring.AXIALTYPE.COMPRESSION ? ZenviNia.Structure.Props.StructPropSpring.TYPE.COMPRESSION : ZenviNia.Structure.Props.StructPropSpring.TYPE.SHEAR));
            ZenviNia.Structure.Props.StructPropSpring prop = new ZenviNia.Structure.Props.StructPropSpring(id, string.IsNullOrEmpty(name) ? StringResources.Get(54757) + id.ToString() : name, col, axis, springType, stiffness, damping);
            activeGroup.mData.mSpringProps.Add(prop);
            return prop;
        }
        /// <summary>
        /// Builds a spring from three values and a translational flag, both handed to the
        /// constructor, and registers it with resource string 55099 as the default name prefix.
        /// </summary>
        public static ZenviNia.Structure.StructObj allocateSpringProp(int loid, string name, System.Drawing.Color col, int axis, bool translational, double x, double y, double z, double damping) {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mSpringProps.findLowestAvailableID(loid);
            // x, y and z go into the second, fourth and sixth of the six value slots after the
            // flag, with 0 in the first, third and fifth.
            ZenviNia.Structure.Props.StructPropSpring prop = new ZenviNia.Structure.Props.StructPropSpring(id, string.IsNullOrEmpty(name) ? StringResources.Get(55099) + id.ToString() : name, col, axis, translational, 0, x, 0, y, 0, z, damping);
            activeGroup.mData.mSpringProps.Add(prop);
            return prop;
        }
        /// <summary>
        /// Builds a TYPE.GENERAL spring from six values and registers it with resource string 55043
        /// as the default name prefix.
        /// </summary>
        public static ZenviNia.Structure.StructObj allocateSpringPropGeneral(int loid, string name, System.Drawing.Color col, int axis, double x, double y, double z, double xx, double yy, double zz, double damping) {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mSpringProps.findLowestAvailableID(loid);
            // The twelve value slots alternate between a caller value and 0, in the order x, y, z,
            // xx, yy, zz.
            ZenviNia.Structure.Props.StructPropSpring prop = new ZenviNia.Structure.Props.StructPropSpring(id, string.IsNullOrEmpty(name) ? StringResources.Get(55043) + id.ToString() : name, col, axis, ZenviNia.Structure.Props.StructPropSpring.TYPE.GENERAL, x, 0, y, 0, z, 0, xx, 0, yy, 0, zz, 0, damping);
            activeGroup.mData.mSpringProps.Add(prop);
            return prop;
        }

        /// <summary>
        /// Stores a spring that was built elsewhere. Its mID is overwritten with the id returned by
        /// findLowestAvailableID, so any id it carried is only used as the seed.
        /// </summary>
        public static ZenviNia.Structure.StructObj allocateSpringProp(ZenviNia.Structure.Props.StructPropSpring spring) {
            licenseLevelCheckDesign();
            ZenviNia.Structure.Props.StructPropSpring prop = spring;
            // Math.Max keeps the seed at 1 or more, so a spring whose mID is 0 or negative is
            // seeded from 1.
            int id = activeGroup.mData.mSpringProps.findLowestAvailableID(System.Math.Max(1, spring.mID));
            prop.mID = id;
            activeGroup.mData.mSpringProps.Add(prop);
            return prop;
        }

        /// <summary>
        /// Deletes a spring by id with false as the second argument; any exception is printed and
        /// not rethrown, so nothing in the return tells the caller whether the delete went through.
        /// </summary>
        public static void releaseSpringProperty(int id) {
            try {
                activeGroup.mData.mSpringProps.lockable_physdeleteByID(id, false);
            }
            catch (Exception ex) {
                // The message is resource 53484, the id, then the exception message and stack
                // trace, each separated by resource 53440.
                valleBex.printMessage(StringResources.Get(53484) + id + StringResources.Get(53440) + ex.Message + StringResources.Get(53440) + ex.StackTrace);
            }
        }
        #endregion StructProps
        #region StructMaterial
        /// <summary>
        /// Registers a material and returns its id. A material that already has a nonzero mID keeps
        /// that id unchanged, and only 0 asks findLowestAvailableID for a new one seeded with 1.
        /// </summary>
        public static int allocateMaterial(ZenviNia.Structure.StructMaterial sm, bool isReference = false) {
            licenseLevelCheckDesign();
            if (sm.mID == 0)
                sm.mID = activeGroup.mData.mMaterials.findLowestAvailableID(1);
            // No comparison against ids already in mMaterials is made here before Add.
            activeGroup.mData.mMaterials.Add(sm);
            // The EXTERNAL status is set after the material has been added to mMaterials, so the object
            // Add receives still holds its earlier status at that moment.
            if (isReference)
                sm.Status = ZenviNia.Structure.StructObj.STATUS.EXTERNAL;
            // The returned value is the id the material ends with: a material passed in with mID
            // 12 returns 12 with no search, while one with mID 0 returns the id found from seed 1.
            return sm.mID;
        }
        /// <summary>
        /// Deletes a material by id; exceptions are printed with resources 53422 and 53392 and
        /// swallowed.
        /// </summary>
        public static void releaseMaterial(int id) {
            try {
                activeGroup.mData.mMaterials.lockable_physdeleteByID(id, false);
            }
            catch (Exception ex) {
                valleBex.printMessage(StringResources.Get(53422) + id + StringResources.Get(53392) + ex.Message + StringResources.Get(53392) + ex.StackTrace);
            }
        }
        #endregion StructMaterial
        #region StructProp2d
        /// <summary>
        /// Always assigns a fresh id seeded with loID, replacing whatever mID the shell held
        /// before, and returns that id.
        /// </summary>
        public static int allocate2dProp(ZenviNia.Structure.SAP.SAPShell p, int loID) {
            licenseLevelCheckDesign();
            // loID only seeds the search; the found id is written to p.mID before Add, so the
            // collection receives the shell with its final id.
            int g = activeGroup.mData.mAreaProps.findLowestAvailableID(loID);
            int id = g;
            p.mID = id;
            activeGroup.mData.mAreaProps.Add(p);
            return id;
        }
        /// <summary>
        /// Keeps a nonzero mID and only asks findLowestAvailableID for an id when mID is 0. Nothing is returned, so
        /// the caller reads p.mID to get the id.
        /// </summary>
        public static void allocate2dProp(ZenviNia.Structure.SAP.SAPShell p) {
            licenseLevelCheckDesign();
            // A shell with mID 0 gets the id found from seed 1, while a shell with mID 5 is added
            // with 5.
            if (p.mID == 0)
                p.mID = activeGroup.mData.mAreaProps.findLowestAvailableID(1);
            activeGroup.mData.mAreaProps.Add(p);
        }
        /// <summary>
        /// Creates a named shell marked EXTERNAL before it is added to mAreaProps. The name is passed
        /// through without any default.
        /// </summary>
        public static ZenviNia.Structure.SAP.SAPShell allocate2dPropByRef(string name) {
            licenseLevelCheckDesign();
            // The id is found from seed 1 and handed to the SAPShell constructor rather than set
            // afterwards.
            ZenviNia.Structure.SAP.SAPShell p = new ZenviNia.Structure.SAP.SAPShell(activeGroup.mData.mAreaProps.findLowestAvailableID(1), name);
            p.Status = ZenviNia.Structure.StructObj.STATUS.EXTERNAL;
            activeGroup.mData.mAreaProps.Add(p);
            return p;
        }
        /// <summary>
        /// Deletes an area property by id; exceptions are printed with resources 53337 and 53248
        /// and not rethrown.
        /// </summary>
        public static void release2dProp(int id) {
            try {
                activeGroup.mData.mAreaProps.lockable_physdeleteByID(id, false);
            }
            catch (Exception ex) {
                valleBex.printMessage(StringResources.Get(53337) + id + StringResources.Get(53248) + ex.Message + StringResources.Get(53248) + ex.StackTrace);
            }
        }
        #endregion StructProp2d
        #region StructProp3d
        /// <summary>
        /// Unlike the other release methods there is no try block here, so exceptions from lockable_physdeleteByID
        /// reach the caller.
        /// </summary>
        public static void release3dProp(int id) {
            activeGroup.mData.mLinks.lockable_physdeleteByID(id, false);
        }
        #endregion StructProp3d
      #region StructElement3d
        /// <summary>
        /// Removes a solid and then each entry of mJoints whose id was listed in the solid's mNodes.
        /// Exceptions are printed and swallowed.
        /// </summary>
        public static void releaseSolid(int id) {
            try {
                // The solid is read from mSolids by id; the null check below handles an id that
                // yields no solid.
                ZenviNia.Structure.SAP.SAPSolid solid = activeGroup.mData.mSolids[id];
                // The mNodes ids are copied into a separate list before RemoveSolid is called, so the loop
                // below uses the ids as they stood before removal.
                List<int> nodeIds = new List<int>();
                if(solid != null) {
                    nodeIds.AddRange(solid.mNodes);
                    // This first RemoveSolid call passes false and comes before the joint pass;
                    // the second call, with true, comes after it.
                    activeGroup.mData.RemoveSolid(solid, false);
                    for(int h = 0; h < nodeIds.Count; h++) {
                        // Each id is looked up in mJoints after the solid has already been removed
                        // with false.
                        Structure.SAPNode joint = activeGroup.mData.mJoints[nodeIds[h]];
                        // Ids that no longer resolve in mJoints are skipped.
                        if(joint != null)
                            activeGroup.mData.RemoveJointIfUnused(joint);
                    }
                }
                // This call runs after the if block whether or not a solid was found.
                activeGroup.mData.RemoveSolid(solid, true);
            }
            catch(Exception ex) {
                // The message is resource 53266, the id, the exception message and stack trace,
                // separated by resource 53749.
                valleBex.printMessage(StringResources.Get(53266) + id + StringResources.Get(53749) + ex.Message + StringResources.Get(53749) + ex.StackTrace);
            }

        }

        #endregion StructElement3d
        #region StructLoads
        /// <summary>
        /// Creates one nodal load from a force vector and a moment vector and returns it in a
        /// one-item list, so callers get the same return type as the StructList form.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoadNode> allocateLoadNode(ZenviNia.Structure.IStructNode node, ZenviNia.Structure.StructLoads.StructLoadCase lc, Rhino.Geometry.Vector3d dir, Rhino.Geometry.Vector3d moment, string name = "") {
            licenseLevelCheckDesign();
            List<ZenviNia.Structure.StructLoads.StructLoadNode> lis = new List<ZenviNia.Structure.StructLoads.StructLoadNode>();
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            // The constructor takes the load case id first and the node id second.
            ZenviNia.Structure.StructLoads.StructLoadNode load = new ZenviNia.Structure.StructLoads.StructLoadNode(lc.mID, node.ID, dir, moment);
            load.mID = id;
            lis.Add(load);
            activeGroup.mData.mLoads.Add(load);
            return lis;
        }

        /// <summary>
        /// Creates one nodal load per point id in nodes.mPointIds, all sharing the same case, force
        /// and moment vectors, and returns them in mPointIds order.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoadNode> allocateLoadNode(ZenviNia.Structure.StructLists.StructList nodes, ZenviNia.Structure.StructLoads.StructLoadCase lc, Rhino.Geometry.Vector3d dir, Rhino.Geometry.Vector3d moment, string name = "") {
            licenseLevelCheckDesign();
            List<ZenviNia.Structure.StructLoads.StructLoadNode> lis = new List<ZenviNia.Structure.StructLoads.StructLoadNode>();
            // The first id is found before the loop, so even an empty mPointIds costs one search
            // and then returns an empty list.
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            foreach (int ii in nodes.mPointIds) {
                ZenviNia.Structure.StructLoads.StructLoadNode load = new ZenviNia.Structure.StructLoads.StructLoadNode(lc.mID, ii, dir, moment);
                load.mID = id;
                lis.Add(load);
                activeGroup.mData.mLoads.Add(load);
                // The next id is searched only after the current load has been added, seeded with
                // the id just used; with three point ids the seeds are 1, then the first, second
                // and third load ids, and the last result is not used.
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            }
            return lis;
        }

        /// <summary>
        /// Creates one face load on a single area and stores it in mLoads.
        /// </summary>
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoad2dFace(ZenviNia.Structure.Elements.IStructFiniteElement area, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.SAP.AreaFace face, double val, string jointPattern) {
            // The id comes from seed 1; the load is built from area.ID, the load case id, the
            // value, the face and the joint pattern.
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            ZenviNia.Structure.StructLoads.StructLoad load = new ZenviNia.Structure.SAP.Sap2DAreaLoad(area.ID, lc.mID, val, face, jointPattern);
            load.mID = id;
            activeGroup.mData.mLoads.Add(load);
            id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            return load;
        }
        /// <summary>
        /// Creates one face load per area id in elems.mAreaIds, all with the same case, face, value
        /// and joint pattern, and returns them in that order.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoad2dFace(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.SAP.AreaFace face, double val, string jointPattern) {
            List<ZenviNia.Structure.StructLoads.StructLoad> lis = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            // Unlike the nodal list method, the search runs inside the loop before each
            // assignment: with two area ids it is seeded first with 1 and then with the first
            // load's id. An empty mAreaIds means no search and an empty list.
            int id = 1;
            foreach (int ii in elems.mAreaIds) {
                ZenviNia.Structure.StructLoads.StructLoad load = new ZenviNia.Structure.SAP.Sap2DAreaLoad(ii, lc.mID, val, face, jointPattern);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                load.mID = id;
                lis.Add(load);
                activeGroup.mData.mLoads.Add(load);
            }
            return lis;
        }
        #region LoadNodeDispl
        /// <summary>
        /// Creates one displacement load per point id in nodes.mPointIds, with the same direction
        /// vector for each.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadNodeDisplacement(ZenviNia.Structure.StructLists.StructList nodes, ZenviNia.Structure.StructLoads.StructLoadCase lc, Vector3d dir) {
            licenseLevelCheckDesign();
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            int id = 1;
            foreach (int ii in nodes.mPointIds) {
                // The constructor takes the node id before the load case id, the reverse of
                // StructLoadNode, and its fourth argument is new Vector3d(), the zero vector.
                ZenviNia.Structure.StructLoads.StructLoadNodeDisp load = new ZenviNia.Structure.StructLoads.StructLoadNodeDisp(ii, lc.mID, dir, new Vector3d());
                // The search is seeded with 1 on the first pass and with the previous load's id
                // after that, as in the face-load list method.
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                load.mID = id;
                activeGroup.mData.mLoads.Add(load);
                loads.Add(load);
            }
            return loads;
        }
        /// <summary>
        /// Single-node form of the displacement method; it returns a one-item list and seeds the id
        /// search with 1.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadNodeDisplacement(ZenviNia.Structure.IStructNode node, ZenviNia.Structure.StructLoads.StructLoadCase lc, Vector3d dir) {
            licenseLevelCheckDesign();
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            int id = 1;
            ZenviNia.Structure.StructLoads.StructLoadNodeDisp load = new ZenviNia.Structure.StructLoads.StructLoadNodeDisp(node.ID, lc.mID, dir, new Vector3d());
            id = activeGroup.mData.mLoads.findLowestAvailableID(id);
            load.mID = id;
            activeGroup.mData.mLoads.Add(load);
            loads.Add(load);
            return loads;
        }
        #endregion LoadNodeDispl
        #region LoadBeamUDL
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadBeamUDL(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.StructLoads.AxisReference axis, ZenviNia.Structure.DIRECTION dir, double load, bool projected) {
            // Unlike most methods here, this one checks the license with
            // LicenseValidator.Current.ValidateQuiet directly rather than through
            // licenseLevelCheckDesign.
            LicenseValidator.VALIDATE tempVar = LicenseValidator.Current.ValidateQuiet();
            // The check runs before any load is created, so on failure mLoads is left unchanged and
            // the exception text ends with LicenseSettings.licenseOptionsString.
            if (tempVar != LicenseValidator.VALIDATE.VALID) {
                // genericLicenseCheck runs only when bCheck is set. The exception is thrown
                // either way.
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(53668) + LicenseSettings.licenseOptionsString);
            }
            // The loop walks elems.mFrameIds by index, so each frame id gets one UDL load and the
            // returned list keeps that order.
            List<int> beamIdS = elems.mFrameIds;
            int id = 1;
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            for (int ii = 0; ii < beamIdS.Count; ii++) {
                // This constructor takes the load case object lc itself, not lc.mID as most other
                // loads here do.
                ZenviNia.Structure.StructLoads.StructLoadBeamUDL tempLoad = new ZenviNia.Structure.StructLoads.StructLoadBeamUDL(beamIdS[ii], lc, axis, projected, dir, load);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                tempLoad.mID = id;
                activeGroup.mData.mLoads.Add(tempLoad);
                loads.Add(tempLoad);
            }
            return loads;
        }

        /// <summary>
        /// The optional name is stored in mName. An empty string is stored as it is.
        /// </summary>
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoadBeamUDL(ZenviNia.Structure.Elements.IStructBeam elem, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.StructLoads.AxisReference axis, ZenviNia.Structure.DIRECTION dir, double load, bool projected, string name = "") {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            // Same constructor as the list form; the id is found from seed 1 before the load is
            // built.
            ZenviNia.Structure.StructLoads.StructLoadBeamUDL load1 = new ZenviNia.Structure.StructLoads.StructLoadBeamUDL(elem.ID, lc, axis, projected, dir, load);
            load1.mID = id;
            load1.mName = name;
            activeGroup.mData.mLoads.Add(load1);
            return load1;
        }
        #endregion LoadBeamUDL
        #region LoadBeamPatch
        /// <summary>
        /// Creates one patch load per frame id in elems.mFrameIds, each with the same two positions
        /// and two load values.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadBeamPatch(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.StructLoads.AxisReference axis, ZenviNia.Structure.DIRECTION dir, double pos1, double load1, double pos2, double load2, bool projected) {
            licenseLevelCheckDesign();
            int id = 1;
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            List<int> beamIdS = elems.mFrameIds;
            for (int ii = 0; ii < beamIdS.Count; ii++) {
                // The constructor takes the load case id, then the frame id, then axis, projected,
                // dir and the pos1/load1 and pos2/load2 pairs.
                ZenviNia.Structure.Extension.GGBridgetrax load = new ZenviNia.Structure.Extension.GGBridgetrax(lc.mID, beamIdS[ii], axis, projected, dir, pos1, load1, pos2, load2);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                load.mID = id;
                activeGroup.mData.mLoads.Add(load);
                loads.Add(load);
            }
            return loads;
        }
        /// <summary>
        /// Single-beam form of the patch load; the id is found from seed 1.
        /// </summary>
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoadBeamPatch(ZenviNia.Structure.Elements.IStructBeam elem, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.StructLoads.AxisReference axis, ZenviNia.Structure.DIRECTION dir, double pos1, double load1, double pos2, double load2, bool projected) {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            ZenviNia.Structure.Extension.GGBridgetrax load = new ZenviNia.Structure.Extension.GGBridgetrax(lc.mID, elem.ID, axis, projected, dir, pos1, load1, pos2, load2);
            load.mID = id;
            activeGroup.mData.mLoads.Add(load);
            return load;
        }
        #endregion LoadBeamPatch
        #region LoadBeamPoint
        /// <summary>
        /// Creates one point load per frame id in elems.mFrameIds, with the same position and value
        /// on each.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadBeamPoint(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, bool global, ZenviNia.Structure.DIRECTION dir, double pos, double load, bool projected) {
            licenseLevelCheckDesign();
            int id = 1;
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            foreach (int beamId in elems.mFrameIds) {
                // global chooses the axis reference: true gives AxisReference.GLOBAL and false
                // gives AxisReference.LOCAL.
                ZenviNia.Structure.StructLoads.StructLoadBeamPoint concentrated = new ZenviNia.Structure.StructLoads.StructLoadBeamPoint(lc.mID, beamId, global ? ZenviNia.Structure.StructLoads.AxisReference.GLOBAL : ZenviNia.Structure.StructLoads.AxisReference.LOCAL, projected, dir, pos, load);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                concentrated.mID = id;
                activeGroup.mData.mLoads.Add(concentrated);
                loads.Add(concentrated);
            }
            return loads;
        }
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoadBeamPoint(ZenviNia.Structure.Elements.IStructBeam elem, ZenviNia.Structure.StructLoads.StructLoadCase lc, bool global, ZenviNia.Structure.DIRECTION dir, double pos, double load, bool projected) {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            ZenviNia.Structure.StructLoads.StructLoadBeamPoint concentrated = new ZenviNia.Structure.StructLoads.StructLoadBeamPoint(lc.mID, elem.ID, global ? ZenviNia.Structure.StructLoads.AxisReference.GLOBAL : ZenviNia.Structure.StructLoads.AxisReference.LOCAL, projected, dir, pos, load);
            concentrated.mID = id;
            activeGroup.mData.mLoads.Add(concentrated);
            return concentrated;
        }
        #endregion LoadBeamPoint
        #region LoadBeamStrain
        /// <summary>
        /// Creates one strain load per frame id in elems.mFrameIds with the same value.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadBeamStrain(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, double load) {
            licenseLevelCheckDesign();
            List<int> beamIdS = elems.mFrameIds;
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            int id = 1;
            foreach (int beamId in beamIdS) {
                // The direction is fixed at DIRECTION.X; no parameter selects another.
                ZenviNia.Structure.StructLoads.StructLoadBeamStrain strain = new ZenviNia.Structure.StructLoads.StructLoadBeamStrain(lc.mID, beamId, load, ZenviNia.Structure.DIRECTION.X);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                strain.mID = id;
                activeGroup.mData.mLoads.Add(strain);
                loads.Add(strain);
            }
            return loads;
        }
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoadBeamStrain(ZenviNia.Structure.Elements.IStructBeam beam, ZenviNia.Structure.StructLoads.StructLoadCase lc, double load) {
            licenseLevelCheckDesign();
            // The load is built before its id is found; since mID is set before Add, the order
            // makes no difference to what the collection receives.
            ZenviNia.Structure.StructLoads.StructLoadBeamStrain strain = new ZenviNia.Structure.StructLoads.StructLoadBeamStrain(lc.mID, beam.ID, load, ZenviNia.Structure.DIRECTION.X);
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            strain.mID = id;
            activeGroup.mData.mLoads.Add(strain);
            return strain;
        }
        #endregion LoadBeamStrain
        #region LoadAreaThermal
        /// <summary>
        /// Requires a VALID result from cqg before any thermal load is created. On failure nothing
        /// is added to mLoads.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadAreaThermal(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, bool gradient, double load) {
            LicenseValidator.VALIDATE tempVar = LicenseValidator.Current.ValidateQuiet();
            if (tempVar != LicenseValidator.VALIDATE.VALID) {
                if (bCheck)
                    genericLicenseCheck();
                // The exception text is resource 53562 followed by
                // LicenseSettings.licenseOptionsString; as with the UDL method,
                // genericLicenseCheck runs first only when bCheck is set.
                throw new Exception(StringResources.Get(53562) + LicenseSettings.licenseOptionsString);
            }
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            int id = 1;
            foreach (int ii in elems.mAreaIds) {
                // gradient is passed to LoadAreaAmbientT as given, with the area id after the load
                // case id.
                ZenviNia.Structure.LoadAreaAmbientT temp = new ZenviNia.Structure.LoadAreaAmbientT(lc.mID, ii, load, gradient);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                temp.mID = id;
                activeGroup.mData.mLoads.Add(temp);
                loads.Add(temp);
            }
            return loads;
        }

        /// <summary>
        /// Single-area thermal form with the same ValidateQuiet gate as the list form; its failure
        /// text uses resource 53979.
        /// </summary>
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoadAreaThermal(ZenviNia.Structure.Elements.IStructFiniteElement area, ZenviNia.Structure.StructLoads.StructLoadCase lc, bool gradient, double load) {
            LicenseValidator.VALIDATE tempVar = LicenseValidator.Current.ValidateQuiet();
            if (tempVar != LicenseValidator.VALIDATE.VALID) {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(53979) + LicenseSettings.licenseOptionsString);
            }
            ZenviNia.Structure.StructLoads.StructLoad temp = new ZenviNia.Structure.LoadAreaAmbientT(lc.mID, area.ID, load, gradient);
            // The id is found from seed 1 and set on the load before Add.
            temp.mID = activeGroup.mData.mLoads.findLowestAvailableID(1);
            activeGroup.mData.mLoads.Add(temp);
            return temp;
        }
        #endregion LoadAreaThermal
        #region LoadBeamThermal
        /// <summary>
        /// Creates one beam temperature load per frame id in elems.mFrameIds with the same TYPE and
        /// value; it is gated by ValidateQuiet and throws with resource 53866 on failure.
        /// </summary>
        public static List<ZenviNia.Structure.StructLoads.StructLoad> allocateLoadBeamThermal(ZenviNia.Structure.StructLists.StructList elems, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.StructLoads.StructLoadBeamTemp.TYPE type, double load) {
            LicenseValidator.VALIDATE tempVar = LicenseValidator.Current.ValidateQuiet();
            if (tempVar != LicenseValidator.VALIDATE.VALID) {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception(StringResources.Get(53866) + LicenseSettings.licenseOptionsString);
            }
            List<ZenviNia.Structure.StructLoads.StructLoad> loads = new List<ZenviNia.Structure.StructLoads.StructLoad>();
            int id = 1;
            foreach (int ii in elems.mFrameIds) {
                ZenviNia.Structure.StructLoads.StructLoadBeamTemp temp = new ZenviNia.Structure.StructLoads.StructLoadBeamTemp(lc.mID, ii, load, type);
                id = activeGroup.mData.mLoads.findLowestAvailableID(id);
                temp.mID = id;
                activeGroup.mData.mLoads.Add(temp);
                loads.Add(temp);
            }
            return loads;
        }

        /// <summary>
        /// Unlike the list form, this single-beam method gates with licenseLevelCheckDesign instead
        /// of ValidateQuiet.
        /// </summary>
        public static ZenviNia.Structure.StructLoads.StructLoad allocateLoadBeamThermal(ZenviNia.Structure.Elements.IStructBeam beam, ZenviNia.Structure.StructLoads.StructLoadCase lc, ZenviNia.Structure.StructLoads.StructLoadBeamTemp.TYPE type, double load) {
            licenseLevelCheckDesign();
            ZenviNia.Structure.StructLoads.StructLoad temp = new ZenviNia.Structure.StructLoads.StructLoadBeamTemp(lc.mID, beam.ID, load, type);
            int id = activeGroup.mData.mLoads.findLowestAvailableID(1);
            temp.mID = id;
            activeGroup.mData.mLoads.Add(temp);
            return temp;
        }
        #endregion LoadBeamThermal
        #endregion StructLoads
        /// <summary>
        /// Reads and writes the model units held in activeGroup.mUnits.
        /// </summary>
        public static ZenviNia.Structure.StructureAnalysisModel.UNITS Units {
            // Reads the units straight from activeGroup, so a change made to activeGroup.mUnits
            // elsewhere shows here; defaultSet is not read.
            get { return activeGroup.mUnits; }
            // The setter stores the value in both defaultSet and activeGroup.mUnits, so the two hold the same value
            // after each assignment.
            set { defaultSet = activeGroup.mUnits = value; }
        }
        /// <summary>
        /// Passes reads and writes straight through to activeGroup.SaveExtraInformation, with no
        /// value kept on pelnoVan itself.
        /// </summary>
        public static bool UpdateTag {
            get { return activeGroup.SaveExtraInformation; }
            set { activeGroup.SaveExtraInformation = value; }
        }
        /// <summary>
        /// Write-only property. The path is stored in activeGroup.mApplicationPath and cannot be read back through this
        /// property.
        /// </summary>
        public static string ApplicationPath {
            set { activeGroup.mApplicationPath = value; }
        }
    }
}
