/*
 * Packs five per-direction gap-link values into a SAPSectGapLink.GapDirParameters and outputs it
 * wrapped as GH_LinkPropDirParamsGap. The gap-property component accepts that wrapper on each of
 * its direction inputs.
 */
using Grasshopper.Kernel;
using System;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggLinkPropDirParamsGap : ggGHCompStructureAttributeCurveLink
    {
        public ggLinkPropDirParamsGap() : base(ggGHConstants.ComponentPrefix + StringResources.Get(14024), StringResources.Get(14035), StringResources.Get(14260)) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(StringResources.Get(12524), StringResources.Get(12498), StringResources.Get(12501), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(12401), StringResources.Get(12311), StringResources.Get(12772), GH_ParamAccess.item, 0.0);
            pManager.AddBooleanParameter(StringResources.Get(12725), StringResources.Get(12654), StringResources.Get(12658), GH_ParamAccess.item, false);
            pManager.AddNumberParameter(StringResources.Get(13053), StringResources.Get(13047), StringResources.Get(13001), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(12870), StringResources.Get(19546), StringResources.Get(19548), GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(19892), StringResources.Get(19844), StringResources.Get(19846), GH_ParamAccess.item);
        }
        /// <summary>
        /// All five inputs have registered defaults (0, 0, false, 0, 0), so an unconnected input
        /// supplies its default rather than stopping the solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double distance = 0, krs = 0, power = 0, width = 0;
            bool nonLinear = false;
            DA.GetData(0, ref distance);
            DA.GetData(1, ref krs);
            DA.GetData(2, ref nonLinear);
            DA.GetData(3, ref power);
            DA.GetData(4, ref width);
            // The constructor takes the values in input order: distance, krs, nonLinear, power,
            // width. The width is stored unscaled; ggCreateLinkGapProperty scales it later.
            SAPSectGapLink.GapDirParameters dp = new SAPSectGapLink.GapDirParameters(distance, krs, nonLinear, power, width);
            DA.SetData(0, new GH_LinkPropDirParamsGap(dp));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(StringResources.GetGuidText(19835)); }
        }
        /// <summary>
        /// The component icon comes from the project's embedded resources.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
}
