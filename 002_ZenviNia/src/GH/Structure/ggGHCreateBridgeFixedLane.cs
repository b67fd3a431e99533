/*
 * Grasshopper component that builds a CSiBridge fixed-lane vehicle class from a name, a layout
 * line, a list of lane data and load settings. It adds the lane to the active group's fixed-lane
 * collection and outputs it as a moving load path. Each solve takes an ID from that collection,
 * adds the lane under that ID and records the ID in mExistData. ClearData deletes every recorded
 * ID from the collection, so lanes from earlier solves do not stay in the model once the component
 * recomputes or is cleared.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.CSIBridge;
namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Contains example of integrating component with CsiBridge for adding Vehicle Class for bridge analysis using moving load cases.
	/// </summary>
	public class ggGHCreateBridgeFixedLane : ggGHCompStructureElement
	{
		public ggGHCreateBridgeFixedLane() : base(ggGHConstants.UnderConstructionPrepend +"Create Bridge Fixed lane", "Bridge Fixed Lane", "Create Bridge Fixed Lane type vehicle class for bridge based analysis.\nDefines a vehicle load using a collection of Tandem of axle type lines to apply forces along a defined length") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Unique name for Bridge Vehicle", GH_ParamAccess.item);
			pManager.AddGenericParameter("Bridge Layout Line", "BLL", "Bridge Layout Line to define location of vehicle. Use Rhino to relocate truck after analysis", GH_ParamAccess.item);
			pManager.AddGenericParameter("Bridge Lane Datas", "BLDs", "Bridge Lane Data to define lane layout.  Signifies the lanes of the vehicle class", GH_ParamAccess.list);
			pManager.AddNumberParameter("MinLoadLength", "MnL", "Specify the minimum length along the line over which the vehicle loads are uniformly applied.", GH_ParamAccess.item);
			pManager.AddNumberParameter("MaxLoadLength", "MxL", "Specify the maximum length along the line over which the vehicle loads are uniformly applied. If the distance between successive lanes defined by lane Data is greater than MAX, lanes are not loaded together when CSiBridge lives the vehicle load case.", GH_ParamAccess.item);
			pManager.AddNumberParameter("Gap", "G", "Specify the minimum gap between successive axles in the vehicle", GH_ParamAccess.item);
			pManager.AddNumberParameter("Extreme Lane Strip", "E", "Specify the width of the extreme lane strip", GH_ParamAccess.item);
			pManager.AddBooleanParameter("Include Impact", "I", "Specifies whether impact is to be considered or not", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Steady State", "S", "Generate a live load vehicle plot function causing peak response at the influence point for the specified truck, lane and response quantity.", GH_ParamAccess.item, true);
			pManager.AddTextParameter("P_String", "PS", "A load pattern used as one of the ways of converting Moving Loads and Bridge Live Loads to load combinations and when envelopes are computed.", GH_ParamAccess.item, "Default");

            // Gap and Extreme Lane Strip are optional; when they are empty, SolveInstance leaves
            // those properties as the BridgeFixedLane constructor set them. The inputs with
            // defaults, both booleans and P_String, always yield data.
            Params.Input[5].Optional = Params.Input[6].Optional = true;
        }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Bridge Fixed Lane", "BFL", "Bridge Fixed Lane", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
            // Every required input is read before the model is touched; if one is missing, GetData
            // returns false and the method returns with no lane added and no ID recorded.
            string sName = "";
            if (!DA.GetData<string>(0, ref sName))
                return;
            GH_BridgeLayoutLine bll = new GH_BridgeLayoutLine();
            List<GH_BridgeLaneData> laneData = new List<GH_BridgeLaneData>();
            if (!DA.GetData<GH_BridgeLayoutLine>(1, ref bll))
                return;
            if (!DA.GetDataList<GH_BridgeLaneData>(2, laneData))
                return;
            double minLoad = 0, maxLoad = 0;
            string pstring = "";
            if (!DA.GetData<double>(3, ref minLoad) || !DA.GetData<double>(4, ref maxLoad) || !DA.GetData<string>(9, ref pstring))
                return;
            // validate() runs after the inputs are read but before the model changes, so a failed
            // check also leaves the collection untouched.
            if (!validate())
                return;
            // Only the min and max load lengths are multiplied by this factor; the gap and extreme
            // strip values below are stored as entered. With a factor of 1000, for example, a min
            // length of 2.5 becomes 2500.
            double dFactor = SolviFen.SolviFen.mScaleFromCAD;
            bool bGap = true, bImpact = true;
            if (!DA.GetData<bool>(7, ref bGap) || !DA.GetData<bool>(8, ref bImpact))
                return;
            // This ID serves twice: as the lane's first constructor argument and as the key
            // ClearData later uses to delete the lane.
            int iPriority = pelnoVan.activeGroup.mData.mFixedLanes.findLowestAvailableID(1);
            // Each incoming lane data is copied with new BridgeLaneData(x.Value), and the layout
            // line is set on the copy, not on the wrapped object arriving on the wire.
            BridgeFixedLane fl = new BridgeFixedLane(iPriority,
                sName, laneData.ConvertAll(x => new BridgeLaneData(x.Value) { BridgeLayoutLine = bll.Value }), minLoad * dFactor, maxLoad * dFactor, bGap, bImpact, pstring);
            double gap = 0, extreme = 0;
            if (DA.GetData<double>(5, ref gap))
                fl.MinGapAxles = gap;
            if (DA.GetData<double>(6, ref extreme))
                fl.ExtremeLaneStrip = extreme;
            // Recording the ID is what lets ClearData remove this lane before the next solve;
            // without it the lane would stay in the collection.
            mExistData.Add(iPriority);
            pelnoVan.activeGroup.mData.mFixedLanes.Add(fl);
            DA.SetData(0, new GH_MovingLoadPath(fl));
        }
        public override void ClearData()
        {
            // Grasshopper calls ClearData when the solution is expired, so this loop removes each
            // lane this component added before SolveInstance runs again. The list is then emptied
            // so no ID is deleted twice.
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.activeGroup.mData.mFixedLanes.lockable_physdeleteByID(mExistData[i], false);
            mExistData.Clear();
            base.ClearData();
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("{101233bf-0013-46c8-9935-d7f5533bf8b7}"); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.UnderConstruction; } }
	}
}
