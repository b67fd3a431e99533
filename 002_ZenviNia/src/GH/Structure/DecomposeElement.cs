/*
 * Two Grasshopper components split structural objects back into their parts.
 * ggDecomposeFrame_OBSOLETE reads one GH_StructBeam and writes seven outputs: its analysis
 * section, its curve, start and end nodes looked up by ID through pelnoVan.RetrieveNode, a
 * reference plane built from the beam's orientation and the curve's start tangent, its name, and
 * its GUID as text. ggDecomposeFrameRelease reads one GH_ElemRelease and writes its six release
 * flags as booleans. Both use item access, so Grasshopper runs SolveInstance once per input item,
 * and a release item that cannot be read leaves all six outputs empty.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using System;
using ZenviNia.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// The output indices registered below are the same indices SolveInstance writes to, so
    /// reordering the registrations changes which value lands on which output.
    /// </summary>
    public class ggDecomposeFrame_OBSOLETE : ggGHCompStructureElement, ggGHDecomposeComponent
    {
        public ggDecomposeFrame_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "DecomposeBeam", "DecomposeBeam", "Decomposes the input Structural Frame (Beam or Column) into its constituent parts (Analysis Section,Location Curve,Start & End Nodes, Local Plane, Name and GUID)") { }
        /// <summary>
        /// GH_Exposure.hidden keeps the component off the ribbon, while definitions that already
        /// contain it still load and run.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Frame", "Beam", "Input Structural Frame to decompose", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            int k = pManager.AddTextParameter("Analysis Section", "ASect", "Analysis Section Assigned to Beam (" + ggGHConstants.AppName + ")", Grasshopper.Kernel.GH_ParamAccess.item);
            int i = pManager.AddCurveParameter("Location Curve", "Crv", "Curve Location of Beam", Grasshopper.Kernel.GH_ParamAccess.item);
            int u = pManager.AddGenericParameter("Start Node", "Crv", "Start Node", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("End Node", "EnN", "End Node", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddPlaneParameter("Reference Plane", "Lcs", "Reference Plane dictacting beam orientation loadcases and release directions", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "I", "Unique Id", Grasshopper.Kernel.GH_ParamAccess.item);

        }
        /// <summary>
        /// Writes nothing when input 0 cannot be read as a GH_StructBeam, so every output stays empty for
        /// that item.
        /// </summary>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_StructBeam elemGH = null; IStructBeam beam = null;
            if (DA.GetData<GH_StructBeam>(0, ref elemGH))
            {
                beam = elemGH.Value;
                DA.SetData(0, beam.AnalysisSection);
                Rhino.Geometry.Curve crv = beam.Curve;
                DA.SetData(1, new GH_Curve(beam.Curve));
                // The beam stores node IDs in NodeA and NodeB, not nodes; RetrieveNode on pelnoVan
                // resolves each ID to a node object so it can be wrapped in GH_StructNode.
                DA.SetData(2, new GH_StructNode(pelnoVan.RetrieveNode(beam.NodeA)));
                DA.SetData(3, new GH_StructNode(pelnoVan.RetrieveNode(beam.NodeB)));
                // Both axes are unitized before the cross product, so yaxis = zaxis × xaxis is
                // perpendicular to the curve's start tangent. For example, an orientation Z of
                // (0,0,1) and a tangent of (1,0,0) give a yaxis of (0,1,0), and the plane's normal
                // then matches the beam's orientation Z.
                Vector3d zaxis = beam.OrientationPlane().ZAxis, xaxis = crv.TangentAtStart;
                zaxis.Unitize(); xaxis.Unitize();
                Vector3d yaxis = Vector3d.CrossProduct(zaxis, xaxis);
                // The plane's origin is the curve's start point, and its X axis follows the start
                // tangent, so for a curved beam it reflects only the direction at the start.
                DA.SetData(4, new Plane(crv.PointAtStart, xaxis, yaxis));
                DA.SetData(5, beam.Name); DA.SetData(6, beam.Guid.ToString());
            }
        }
        /// <summary>
        /// Grasshopper uses ComponentGuid to match saved definitions to this component type, so
        /// changing it stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("a4011234-6789-1234-4567-90123456789c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.DecomposeStructuralFrame; } }
    }
    
    /// <summary>
    /// Outputs 0 to 5 map to the release's x, y, z, xx, yy and zz fields in that order, which is
    /// the order of the Fx to Mzz outputs registered below.
    /// </summary>
    public class ggDecomposeFrameRelease : ggGHCompStructureElement, ggGHDecomposeComponent
    {
        public ggDecomposeFrameRelease() : base(ggGHConstants.ComponentPrefix + "DecomposeBeamRelease", "DecomposeBeamRelease", "DecomposeBeamRelease") { }
        /// <summary>
        /// quarternary places the component in the fourth section of its ribbon panel.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Frame Release", "Rls", "Frame Release", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            int i = pManager.AddBooleanParameter("Fx", "Fx", "True if Release in Fx", Grasshopper.Kernel.GH_ParamAccess.item);
            int j = pManager.AddBooleanParameter("Fy", "Fy", "True if Release in Fy", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fz", "Fz", "True if Release in Fz", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Mxx", "Mxx", "True if Release in Mxx", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Myy", "Myy", "True if Release in Myy", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Mzz", "Mzz", "True if Release in Mzz", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_ElemRelease elemGH = null; StructElementRelease release = null;
            // When input 0 cannot be read as a GH_ElemRelease, nothing is written and all six
            // boolean outputs stay empty for that item.
            if (DA.GetData<GH_ElemRelease>(0, ref elemGH))
            {
                release = elemGH.Value;
                DA.SetData(0, release.x);
                DA.SetData(1, release.y);
                DA.SetData(2, release.z);
                DA.SetData(3, release.xx);
                DA.SetData(4, release.yy);
                DA.SetData(5, release.zz);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("a4011894-6789-1234-4567-90654666789c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.DecomposeStructuralFrame; } }
    }
}
