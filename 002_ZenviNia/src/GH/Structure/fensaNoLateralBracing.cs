/*
 * Two Grasshopper components turn a brace location, an offset and an absolute/relative flag into a
 * SAPFrameLateralBracing wrapped in GH_LateralBracing: one builds a point brace, the other also
 * takes a uniform gravity load. Both read the location as an integer whose named values come from
 * the BraceLocation enum. Both stop without output when an input can't be read. Both multiply
 * length-like inputs by SolviFen.SolviFen.mScaleFromCAD only in relative mode. Neither component
 * keeps state between solves.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class fensaNoLateralBracingPoint : ggGHCompStructureAttributeFrame
    {
        public fensaNoLateralBracingPoint() : base(ggGHConstants.ComponentPrefix + "SAPLateralBracing", "LB c/w Point", "Generate a set of SAP Lateral Bracing options") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The enum's member names become both the description text and the named values on the
            // integer input. The chosen integer is cast straight to the enum, so reordering or
            // adding members changes what stored integers refer to.
            string[] options = Enum.GetNames(typeof(SAPFrameLateralBracing.BraceLocation));
            int id = pManager.AddIntegerParameter("BraceLocation", "BL", "Lateral Bracing Type:\n" + ggGHBasic.createOptionString(options), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer, options);
            // Offset has no default value, so if it is not connected, SolveInstance returns with
            // no output.
            pManager.AddNumberParameter("Offset", "O", "Offset from Centreline / Shear Centre", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Absolute", "A", "Absolute (true) or relative (false)", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Lateral Bracing", "LB", "SAP Lateral Bracing", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int value = 0;
            if (!DA.GetData(0, ref value))
                return;
            SAPFrameLateralBracing.BraceLocation location = SAPFrameLateralBracing.BraceLocation.TOP;
            try { location = (SAPFrameLateralBracing.BraceLocation)value; } catch { };
            double offset = 0;
            bool abs = false;
            if (!DA.GetData(1, ref offset) || !DA.GetData(2, ref abs))
                return;

            // In relative mode (abs false) the offset is multiplied by the scale factor; in
            // absolute mode it passes through unchanged. For example, with a factor of 0.001 a
            // relative offset of 150 becomes 0.15, while an absolute 150 stays 150. This variant
            // passes false and 0 as the first and fourth arguments, where the uniform variant
            // passes true and its shear-centre offset.
            SAPFrameLateralBracing br = new SAPFrameLateralBracing(false, location, offset * (abs? 1 : SolviFen.SolviFen.mScaleFromCAD), 0, abs);
            DA.SetData(0, new GH_LateralBracing(br));
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Grasshopper uses this GUID to match saved definitions to this component, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("adb55fc9-6383-4b93-91af-9c74f73867ad"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.tgw; } }
    }
    public class fensaNoLateralBracingUniform : ggGHCompStructureAttributeFrame
    {
        public fensaNoLateralBracingUniform() : base(ggGHConstants.ComponentPrefix + "SAPLateralBracing", "LB c/w UDL", "Generate a set of SAP Lateral Bracing options") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] options = Enum.GetNames(typeof(SAPFrameLateralBracing.BraceLocation));
            int id = pManager.AddIntegerParameter("BraceLocation", "BL", "SAP Lateral Bracing Type:\n" + ggGHBasic.createOptionString(options), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer, options);
            // Every input here has a default, so the solve goes ahead unless a read fails; the
            // location defaults to 0.
            pManager.AddNumberParameter("Overload", "O", "Additional Gravity Load", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Shear Centre", "O", "Offset from Centreline / Shear Centre", GH_ParamAccess.item,0);
            pManager.AddBooleanParameter("Absolute", "A", "Absolute (true) or relative (false)", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP Lateral Bracing", "LB", "SAP Lateral Bracing", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int v = 0;
            if (!DA.GetData(0, ref v))
                return;
            SAPFrameLateralBracing.BraceLocation location = SAPFrameLateralBracing.BraceLocation.TOP;
            try { location = (SAPFrameLateralBracing.BraceLocation)v; } catch { };
            double W = 0, o = 0;
            bool absolute = false;
            if (!DA.GetData(1, ref W) || !DA.GetData(2, ref o) || !DA.GetData(3, ref absolute))
                return;

            // The overload and the shear-centre offset share one absolute flag. When it is false
            // both are scaled; when it is true both are passed as given.
            SAPFrameLateralBracing br = new SAPFrameLateralBracing(true, location, W * (absolute ? 1 : SolviFen.SolviFen.mScaleFromCAD), o * (absolute ? 1 : SolviFen.SolviFen.mScaleFromCAD), absolute);
            DA.SetData(0, new GH_LateralBracing(br));
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override Guid ComponentGuid { get { return new Guid("db7d9fb5-a78c-474e-9f71-aada23274a54"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.tgw; } }
    }
}
