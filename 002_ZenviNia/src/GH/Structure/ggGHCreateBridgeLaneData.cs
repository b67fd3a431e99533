/*
 * Grasshopper component that turns a distance, a minimum and maximum axle spacing and a multiplier
 * into a BridgeLaneData and outputs it wrapped. Unlike the layout line and fixed lane components,
 * it adds nothing to the active group and keeps no IDs, so it needs no ClearData override. The
 * fixed lane component later copies these values and attaches its layout line to the copy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.CSIBridge;
namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Contains example of integrating component with CsiBridge for adding Vehicle Class for bridge analysis using moving load cases.
	/// </summary>
	public class ggGHCreateBridgeLaneData : ggGHCompStructureElement
	{
		public ggGHCreateBridgeLaneData() : base(ggGHConstants.UnderConstructionPrepend + "Create Bridge Lane Data", "Bridge Lane Data", "Create Bridge Lane Data to define Tandem Of axle type lines to apply forces along a defined length") { }
		public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddNumberParameter("Distance From Origin", "D", "Defines transverse distance of these axles from the bridge object defining the vehicle class", GH_ParamAccess.item);
            pManager.AddNumberParameter("Min Distance between axles", "N", "Min Distance between axles", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Distance between axles", "X", "Max Distance between axles", GH_ParamAccess.item);
            // Multiplier defaults to 0, so its GetData call succeeds even when nothing is wired
            // in. The first three inputs have no defaults, and an empty one stops the solve before
            // any output is set.
            pManager.AddNumberParameter("Multiplier", "M", "Multiplier", GH_ParamAccess.item, 0);
        }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Bridge Lane Data", "BLD", "Bridge Lane Data", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			double dDist = 0;
			double dN = 0;
			double dX = 0;
			double dMult = 0;
			if (!DA.GetData<double>(0, ref dDist))
				return;
			if (!DA.GetData<double>(1, ref dN))
				return;
			if (!DA.GetData<double>(2, ref dX))
				return;
			if (!DA.GetData<double>(3, ref dMult))
				return;
			// The values go into the constructor as entered, with no CAD scale factor applied,
			// unlike the load lengths in the fixed lane component.
			BridgeLaneData bld = new BridgeLaneData(dDist, dN, dX, dMult);
			DA.SetData(0, new GH_BridgeLaneData(bld));
		}
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid("{0abc749c-eb41-4a4a-9c3a-0261d6a246f8}"); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.UnderConstruction; } }
	}
}
