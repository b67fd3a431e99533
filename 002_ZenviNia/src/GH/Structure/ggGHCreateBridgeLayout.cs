/*
 * Grasshopper component that builds a bridge layout line from a name, an offset and a curve. It
 * adds the line to the active group's layout-line collection and outputs it wrapped for the fixed
 * lane component. Like the fixed lane component, it records each ID it adds in mExistData and
 * deletes those IDs in ClearData, so a recompute replaces the line instead of adding another.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.CSIBridge;
using Rhino.Geometry;
namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Contains example of integrating component with CsiBridge for adding Vehicle Class for bridge analysis using moving load cases.
	/// </summary>
	public class ggGHCreateBridgeLayout : ggGHCompStructureElement
	{
		public ggGHCreateBridgeLayout() : base(ggGHConstants.UnderConstructionPrepend + "Create Bridge Layout Line", "Bridge Layout Line", "Create Bridge Layout Line to define location on deck that a Bridge Vehicle load can move along.\nA Bridge Layout Line will create a Moving Load Path which can then be used with other Bridge Vehicle classes (Fixed Lane, Non-Uniform Lane, Transverse Floor Beam).") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
			pManager.AddNumberParameter("Offset", "O", "Offset of vehicle", GH_ParamAccess.item);
			pManager.AddCurveParameter("Curve", "C", "Curve on face of deck", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Bridge Layout Line", "BLL", "Bridge Layout Line", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			string sName = "";
			if (!DA.GetData<string>(0, ref sName))
				return;
			double dOffset = 0;
			if (!DA.GetData<double>(1, ref dOffset))
				return;
			Rhino.Geometry.Curve crv = null;
			if (!DA.GetData<Curve>(2, ref crv))
				return;
			// The polyline check comes only after validate() passes, so a validation failure never
			// produces the curve error.
			if (!validate())
				return;
			Polyline pl;
			// TryGetPolyline succeeds for curves that are exactly polylines, such as a straight
			// line or a polyline curve. An arc or smooth curve fails, and the component reports an
			// error and adds nothing to the model.
			if (!crv.TryGetPolyline(out pl))
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve must be linear");
				return;
			}
			int iPriority = pelnoVan.activeGroup.mData.mLayoutLines.findLowestAvailableID(1);
			// The offset is stored as entered, with no CAD scale factor, and the ID from
			// findLowestAvailableID(1) doubles as the key ClearData deletes by.
			BridgeLayoutLine bll = new BridgeLayoutLine(iPriority, sName, dOffset, pl);
			mExistData.Add(iPriority);
			pelnoVan.activeGroup.mData.mLayoutLines.Add(bll);
			DA.SetData(0, new GH_BridgeLayoutLine(bll));
		}
        /// <summary>
        /// Runs when the solution is expired: each recorded ID is deleted from the layout-line
        /// collection, then the list is emptied so the next solve starts with no IDs tracked.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.activeGroup.mData.mLayoutLines.lockable_physdeleteByID(mExistData[i], false);
			mExistData.Clear();
			base.ClearData();
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid("{e39f97fb-fdee-424d-be5d-3b8fad380c1d}"); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.UnderConstruction; } }
	}
}
