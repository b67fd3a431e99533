/*
 * A Grasshopper component builds a cold-formed profile as StructColdZProperties from a height,
 * flange width, inner radius, lip depth and thickness. It outputs the profile wrapped in
 * GH_StructProfileShape. Unlike the section components, it allocates nothing through pelnoVan and
 * keeps no state between solves, so it has no ClearData override.
 */
using System;

using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using Rhino.Geometry;


namespace ZenviNia.GH.Structure
{
    public class ggGenerateColdFormedZ : GH_Component, ggGHFirstSolve
    {
        public ggGenerateColdFormedZ() : base(ggGHConstants.ComponentPrefix + "GenerateProfile", "ZProfile2", "Generate Z Cold Formed Section Profile", ggGHConstants.Category, ggGHConstants.SubCategory + "4") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Height1", "h1", "Overall Height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange", "b", "Flange Width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Inner", "r2", "Inner Radius of Curvature", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lip", "d", "Lip Depth", GH_ParamAccess.item);
            pManager.AddNumberParameter("Outer", "r1", "Outer Radius of Curvature", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "t", "Section Thickness", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("SectionProfile", "P", "Structural Section Profile", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double height = 0, width = 0, length = 0, InnerRoC = 0, OuterRoC = 0, thickness = 0;
            if (!DA.GetData(0, ref height))
                return;
            // A height of zero or less ends the solve with no output, and the width check below
            // does the same.
            if (height <= 0)
                return;
            // This read's result is not checked. An unconnected width stays 0 and is then rejected
            // by the test below.
            DA.GetData(1, ref width);
            if (width <= 0)
                return;
            // None of these inputs has a default, so any unconnected one stops the solve before a
            // profile is built.
            if (!DA.GetData(2, ref InnerRoC) || !DA.GetData(3, ref length) || !DA.GetData(4, ref OuterRoC) || !DA.GetData(5, ref thickness))
                return;
            double scale = SolviFen.SolviFen.mScaleFromCAD;
            // Every length is scaled to analysis units; the inner radius is the root radius (the
            // outer one is it plus the thickness) and the lips stand at right angles.
            StructColdZProperties prof = new StructColdZProperties("", height * scale, width * scale, thickness * scale, InnerRoC * scale, length * scale, 90);
            if (prof == null)
                return;

            DA.SetData(0, new GH_StructProfileShape(prof));
        }
        public override Guid ComponentGuid { get { return new Guid("3f8b8499-11c3-4829-865a-bf01ed4915a7"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thl; } }
    }
}
