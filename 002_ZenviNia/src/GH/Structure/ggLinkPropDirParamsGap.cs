using Grasshopper.Kernel;
using System;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Grasshopper component that packages the gap settings for one direction into a parameter
    /// object, which the link property component takes as one of its six direction inputs.
    /// </summary>
    public class ggLinkPropDirParamsGap : ggGHCompStructureAttributeCurveLink
    {
        public ggLinkPropDirParamsGap() : base(GHStrings.NamePrefix + altzdd("tdd(14024)"), altzdd("tdd(14035)"), altzdd("tdd(14260)")) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(altzdd("tdd(12524)"), altzdd("tdd(12498)"), altzdd("tdd(12501)"), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(altzdd("tdd(12401)"), altzdd("tdd(12311)"), altzdd("tdd(12772)"), GH_ParamAccess.item, 0.0);
            pManager.AddBooleanParameter(altzdd("tdd(12725)"), altzdd("tdd(12654)"), altzdd("tdd(12658)"), GH_ParamAccess.item, false);
            pManager.AddNumberParameter(altzdd("tdd(13053)"), altzdd("tdd(13047)"), altzdd("tdd(13001)"), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(altzdd("tdd(12870)"), altzdd("tdd(19546)"), altzdd("tdd(19548)"), GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(altzdd("tdd(19892)"), altzdd("tdd(19844)"), altzdd("tdd(19846)"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Every input has a registered default, so unconnected inputs leave these zeros and
            // false in place.
            double distance = 0, krs = 0, power = 0, width = 0;
            bool nonLinear = false;
            DA.GetData(0, ref distance);
            DA.GetData(1, ref krs);
            DA.GetData(2, ref nonLinear);
            DA.GetData(3, ref power);
            DA.GetData(4, ref width);
            // Constructor argument order is distance, krs, nonlinear flag, power, width. The
            // combining component later reads these back as Ke, Ce, NonLinear, K and dis, and the
            // width is left unscaled here because scaling happens when the directions are
            // combined.
            SAPSectGapLink.GapDirParameters dp = new SAPSectGapLink.GapDirParameters(distance, krs, nonLinear, power, width);
            DA.SetData(0, new GH_LinkPropDirParamsGap(dp));
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(altzdd("tdd(19835)")); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thl; } }
    }
}
