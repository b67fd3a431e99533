/*
 * Builds a StationsFrame from either an offset or a station count, together with the Multiple and
 * Phantom flags, and outputs it wrapped in GH_FrameStations. The offset is converted from model
 * units with mScaleFromCAD. The offset takes precedence when both are given. With neither, an
 * error message is added and the output stays empty.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;

using ZenviNia.Ifc;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class fensaNoFrameStations : ggGHCompStructureAttributeFrame
    {
        public fensaNoFrameStations() : base(AuxGH.Gen, AuxGH.Stat, "Create object to define stations along a beam and defines stations to create at end of merging elements.  Used as input to SAP2000 beam definition components") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(AuxGH.Offset, AuxGH.Off, AuxGH.dOffset, GH_ParamAccess.item); //, 0
            pManager.AddIntegerParameter(AuxGH.Station, AuxGH.S, AuxGH.iStation, GH_ParamAccess.item); //, 1
            pManager.AddBooleanParameter(AuxGH.Multiple, AuxGH.M, AuxGH.bMult, GH_ParamAccess.item, true); // 2
            pManager.AddBooleanParameter(AuxGH.Phantom, AuxGH.P, AuxGH.bPhantom, GH_ParamAccess.item, true); // 3
            // Both are optional so that either one can be supplied. SolveInstance picks whichever
            // is present.
            pManager[0].Optional = pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(AuxGH.Stations, AuxGH.D, AuxGH.dStation, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double offset = double.NaN;
            int num = 0;
            bool mult = true, phantom = true;
            // Both flags default to true, so this returns early only if one of them fails to give
            // a value.
            if (!DA.GetData(2, ref mult) || !DA.GetData(3, ref phantom))
                return;
            ZenviNia.Structure.SAP.StationsFrame fs = null;
            // The offset is checked first. A station count is used only when no offset arrives.
            if (DA.GetData(0, ref offset))
            {
                fs = new ZenviNia.Structure.SAP.StationsFrame(offset * ZenviNia.SolviFen.SolviFen.mScaleFromCAD, mult, phantom);
            }
            else if (DA.GetData(1, ref num))
            {
                fs = new ZenviNia.Structure.SAP.StationsFrame(num, mult, phantom);
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Empty input");
                return;
            }
            DA.SetData(0, new GH.Structure.GH_FrameStations(fs));
        }
        /// <summary>
        /// Delegates to the base class; nothing specific to this component is saved.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("4824655b-9fe8-4fd0-873f-4b0a7ffdb9fc"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.icon_StationFrame;
            }
        }
    }
}
