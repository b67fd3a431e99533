/*
 * Creates loads on the active group and returns them. There are two kinds, tendon-force loads and
 * beam target-force loads, each made either for every frame id in a struct list or for one beam.
 * Every load gets its mID from mLoads.findLowestAvailableID(1) just before it is added to
 * pelnoVan.activeGroup.mData.mLoads, so an active group must exist before any call. Each method
 * runs a license check first, and a failed check in the list target-force form throws before any
 * load is made. A nested helper groups element and face indices into lanes along a polyline and
 * prints them.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Licensing;

using Rhino;
using Rhino.Geometry;

using ZenviNia.Structure;

namespace ZenviNia
{
    public partial class pelnoVan
    {
        /// <summary>
        /// Adds one tendon-force load per frame id in the list and returns them in the same order
        /// as elems.mFrameIds. An empty id list gives an empty result, but licenseLevelCheckDesign()
        /// still runs first.
        /// </summary>
        public static List<Structure.StructLoads.StructLoad> allocateLoadTendonForce(
          Structure.StructLists.StructList elems,
          Structure.SAP.SAPLoadPattern lc,
          Structure.SAP.SAPLoadTendonForce.SAPJACKPOSITION jackPosition,
          Structure.SAP.SAPLoadTendonForce.SAPTENDONLOADTYPE loadType,
          double forceValue,
          Structure.SAP.SAPTendonForceAtts atts,
          bool replace)
        {
            licenseLevelCheckDesign();
            List<Structure.StructLoads.StructLoad> structLoadList = new List<Structure.StructLoads.StructLoad>();
            foreach (int index in elems.mFrameIds)
            {
                // Takes a fresh number for every load, so each load in one call gets its own mID
                // value.
                int num = pelnoVan.activeGroup.mData.mLoads.findLowestAvailableID(1);
                Structure.SAP.SAPLoadTendonForce sapLoadTendonForce;
                (sapLoadTendonForce = new Structure.SAP.SAPLoadTendonForce(index, lc, jackPosition, loadType, forceValue, atts, replace)).mID = num;
                pelnoVan.activeGroup.mData.mLoads.Add((Structure.StructLoads.StructLoad)sapLoadTendonForce);
                // The same object goes into the group's loads and into the returned list, so a
                // change made through either one is seen in both.
                structLoadList.Add((Structure.StructLoads.StructLoad)sapLoadTendonForce);
            }
            return structLoadList;
        }
        public static Structure.StructLoads.StructLoad allocateLoadTendonForce(
          Structure.Elements.IStructBeam elem,
          Structure.SAP.SAPLoadPattern lc,
          Structure.SAP.SAPLoadTendonForce.SAPJACKPOSITION jackPosition,
          Structure.SAP.SAPLoadTendonForce.SAPTENDONLOADTYPE loadType,
          double forceValue,
          Structure.SAP.SAPTendonForceAtts atts,
          bool replace)
        {
            licenseLevelCheckDesign();
            int num = pelnoVan.activeGroup.mData.mLoads.findLowestAvailableID(1);
            // elem.ID supplies the frame index that the list form takes from mFrameIds.
            Structure.SAP.SAPLoadTendonForce sapLoadTendonForce = new Structure.SAP.SAPLoadTendonForce(elem.ID, lc, jackPosition, loadType, forceValue, atts, replace);
            (sapLoadTendonForce).mID = num;
            pelnoVan.activeGroup.mData.mLoads.Add((Structure.StructLoads.StructLoad)sapLoadTendonForce);
            return (Structure.StructLoads.StructLoad)sapLoadTendonForce;
        }
        /// <summary>
        /// Adds target-force loads only when ValidateQuiet() reports AAC. Any other result throws
        /// before any load is created.
        /// </summary>
        public static List<Structure.StructLoads.StructLoad> allocateLoadBeamTargetForce(
          Structure.StructLists.StructList elems,
          Structure.SAP.SAPLoadPattern lc,
          double targetForce,
          double relativedistance)
        {
	        switch (LicenseValidator.Current.ValidateQuiet()) {
		        case LicenseValidator.VALIDATE.AAC:
			        List<Structure.StructLoads.StructLoad> structLoadList = new List<Structure.StructLoads.StructLoad>();
			        foreach (int index in (elems).mFrameIds) {
				        // Every element gets its own number from findLowestAvailableID(1), in the same order as the
				        // frame ids.
				        int num = pelnoVan.activeGroup.mData.mLoads.findLowestAvailableID(1);
				        Structure.LoadCableForce beamTargetForce;
				        (beamTargetForce = new Structure.LoadCableForce(index, lc, targetForce, relativedistance)).mID = num;
				        pelnoVan.activeGroup.mData.mLoads.Add((Structure.StructLoads.StructLoad)beamTargetForce);
				        structLoadList.Add((Structure.StructLoads.StructLoad)beamTargetForce);
			        }
			        return structLoadList;
		        default:
			        // genericLicenseCheck() runs only when bCheck is set, and the exception
			        // below is thrown either way.
			        if (bCheck) {
				        genericLicenseCheck();
			        }
			        throw new Exception("Licence not valid. " + LicenseSettings.licenseOptionsString);
	        }
        }

        /// <summary>
        /// Single-beam form. Unlike the list form, it calls licenseLevelCheckDesign() rather than
        /// checking the switch result here.
        /// </summary>
        public static Structure.StructLoads.StructLoad allocateLoadBeamTargetForce(
          Structure.Elements.IStructBeam elem,
          Structure.SAP.SAPLoadPattern lc,
          double targetForce,
          double relativedistance)
        {
            licenseLevelCheckDesign();
            int num = pelnoVan.activeGroup.mData.mLoads.findLowestAvailableID(1);
            Structure.LoadCableForce beamTargetForce = new Structure.LoadCableForce(elem.ID, lc, targetForce, relativedistance);
            (beamTargetForce).mID = num;
            pelnoVan.activeGroup.mData.mLoads.Add((Structure.StructLoads.StructLoad)beamTargetForce);
            return (Structure.StructLoads.StructLoad)beamTargetForce;
        }

        /// <summary>
        /// Collects lanes along a polyline. Each lane pairs a list of element indices in
        /// elementLaneIndices with a list of face indices in laneList at the same position. A lane
        /// is opened by the first element that lies on the curve after initialiseLane.
        /// </summary>
        internal class helper
        {
            internal PolylineCurve mPolyCurve;
            internal List<List<int>> elementLaneIndices = new List<List<int>>();
            internal List<List<int>> laneList = new List<List<int>>();
            private int mCurrLane = -1;
            /// <summary>
            /// Largest distance from the curve at which an element's midpoint still counts as lying
            /// on it.
            /// </summary>
            private double tolerance;

            internal helper(PolylineCurve pc, double tol)
            {
                this.tolerance = tol;
                this.mPolyCurve = pc;
            }

            internal bool initialiseLane()
            {
                // Only forgets the open lane; earlier lanes stay in both lists.
                this.mCurrLane = -1;
                return true;
            }

            internal bool setLaneElem(int iElem, Point3d getMidPt)
            {
                double t;
                // ClosestPoint with a maximum distance returns false for points farther away than
                // tolerance, and such elements are left out. Example: on an empty helper, after
                // initialiseLane, a hit for element 5 opens lane 0 and gives elementLaneIndices[0]
                // = [5]. A second hit adds to the same lane.
                if (((Curve)this.mPolyCurve).ClosestPoint(getMidPt, out t, this.tolerance))
                {
                    if (this.mCurrLane == -1)
                    {
                        this.laneList.Add(new List<int>());
                        this.mCurrLane = this.laneList.Count - 1;
                        this.elementLaneIndices.Add(new List<int>());
                    }
                    this.elementLaneIndices[this.mCurrLane].Add(iElem);
                    return true;
                }
                return false;
            }

            internal bool setLaneFace(int iFace)
            {
                // Needs a lane opened by setLaneElem since the last initialiseLane; while
                // mCurrLane is still -1 the indexer throws. Continuing the example above,
                // setLaneFace(2) makes laneList[0] = [2].
                this.laneList[this.mCurrLane].Add(iFace);
                return true;
            }

            internal bool printLanes()
            {
                // Zero or one lane prints only a notice. The table is written only from two lanes
                // up, and the result is true either way.
                if (this.laneList.Count < 1)
                {
                    RhinoApp.Write(string.Format("Previous lane list did not print correctly"));
                    return true;
                }
                if (this.laneList.Count == 1)
                {
                    RhinoApp.Write(string.Format("Previous lane list (backwards) did not print correctly"));
                    return true;
                }
                RhinoApp.Write(string.Format("Lane list size: " + this.laneList.Count.ToString() + "\n"));
                for (int index = 0; index < this.laneList.Count; ++index)
                {
		            int test;
                    string str1 = "";
                    string str2 = "";
                    List<int> intList1 = this.laneList[index];
                    for (int index1 = 0; index1 < intList1.Count; ++index1)
                    {
			            test = intList1[index1];
                        str2 = str2 + test.ToString() + ", ";
                    }
                    List<int> intList2 = this.elementLaneIndices[index];
                    for (int index1 = 0; index1 < intList2.Count; ++index1)
                    {
                        test = intList2[index1];
                        str1 = str1 + test.ToString() + ", ";
                    }
                    // Each row holds the lane index, then its element indices, then its face
                    // indices, separated by tabs, with every index followed by a comma and a
                    // space.
                    RhinoApp.Write(index.ToString() + "\t" + str1 + "\t" + str2 + "\t");
                }
                return true;
            }
        }
    }
}
