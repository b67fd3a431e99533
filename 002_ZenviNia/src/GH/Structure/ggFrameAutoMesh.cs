/*
 * Produces a frame auto-meshing setting from two booleans, an optional minimum object count and an
 * optional maximum length, and outputs it as a SAPFrame.AutoMesh wrapped in GH_AutoMesh. Of the
 * four values, only the length is converted by SolviFen.mScaleFromCAD.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
    public class ggFrameAutoMesh : ggGHCompStructureAttributes
    {
        public ggFrameAutoMesh() : base("ggFrameAutoMesh", "FrameAutoMesh", "Defines how frames automatically subdivide when meshing") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)   {
            pManager.AddBooleanParameter("MeshAtPointLoads", "PL", "Set true to if frames should automatically be meshed at point loads", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("MeshAtLineLoads", "LL", "Set true to if frames should automatically be meshed at line loads", GH_ParamAccess.item, true);
            pManager.AddIntegerParameter("MinimumObjects", "Min", "Set the minimum number of objects frames should mesh too", GH_ParamAccess.item);
            pManager.AddNumberParameter("Maximum Object Length", "Max", "Set the maximum length of objects after meshing", GH_ParamAccess.item);
            // Min and Max are registered without defaults, so they are made optional and fall back
            // to the local initial values when unconnected.
            pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("FrameAutoMesh", "FrameAutoMesh", "Class defining how frames automatically subdivide when meshing", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA) {
            bool atPoints = true, atLines = true;
            DA.GetData(0, ref atPoints);
            DA.GetData(1, ref atLines);
            // When Min is unconnected the count stays 3; when Max is unconnected the length stays
            // 0, which remains 0 after scaling.
            int min = 3;
            DA.GetData(2, ref min);
            double max = 0; DA.GetData(3, ref max);
            double scale = SolviFen.SolviFen.mScaleFromCAD;
            // Max is multiplied by the CAD scale, while min is a count and passes unchanged; for
            // example, Max 2.5 with scale 1000 becomes 2500.
            DA.SetData(0, new GH_AutoMesh(new SAPFrame.AutoMesh(atPoints, atLines, min, max * scale)));
        }
        /// <summary>
        /// Adds nothing and leaves serialization entirely to the base class.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("9BEBCC6D-55A2-4FF8-8812-ED6A2096C94B"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Frame; } }
    }
}
