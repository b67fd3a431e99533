/*
 * Decomposes one GH_StructBeam per item into seven outputs: its PropID as an integer, its curve,
 * start and end nodes resolved by ID through pelnoVan.RetrieveNode, a reference plane, its name,
 * and its GUID as text. The input's name is built from ggCreateFrame.bhu.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using System;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    public class ggDecomposeFrameSS_OBSOLETE : ggGHCompStructureElement, ggGHDecomposeComponent
    {
        public ggDecomposeFrameSS_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "SSDecomposeBeam", "SSDecomposeBeam",
              "Decomposes the input Structural Frame (Beam or Column) into its constituent parts (Prop Section,Location Curve,Start & End Nodes, Local Plane, Name and GUID)")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The input is a geometry parameter, and SolveInstance reads it as a GH_StructBeam; a
            // value that cannot be read that way leaves all seven outputs empty.
            pManager.AddGeometryParameter(ggCreateFrame.bhu + " Frame", "Beam", "Input " + ggCreateFrame.bhu + " Frame to decompose", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            int k = pManager.AddIntegerParameter("Prop Section", "PropSection", "Propeteries Assigned to Beam (" + ggGHConstants.AppName + ")", Grasshopper.Kernel.GH_ParamAccess.item);
            int i = pManager.AddCurveParameter("Location Curve", "Crv", "Curve Location of Beam", Grasshopper.Kernel.GH_ParamAccess.item);
            int u = pManager.AddGenericParameter("Start Node", "Crv", "Start Node", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("End Node", "EnN", "End Node", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddPlaneParameter("Reference Plane", "Lcs", "Reference Plane dictacting beam orientation loadcases and release directions", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "I", "Unique Id", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_StructBeam elemGH = null; IStructBeam beam = null;
            if(DA.GetData<GH_StructBeam>(0, ref elemGH))
            {
                beam = elemGH.Value;
                // PropID is wrapped in GH_Integer to match the integer parameter registered as
                // output 0.
                DA.SetData(0, new GH_Integer(beam.PropID));
                Curve crv = beam.Curve;
                DA.SetData(1, new GH_Curve(beam.Curve));
                DA.SetData(2, new GH_StructNode(pelnoVan.RetrieveNode(beam.NodeA)));
                DA.SetData(3, new GH_StructNode(pelnoVan.RetrieveNode(beam.NodeB)));
                // The orientation Z and the start tangent are unitized, and their cross product
                // gives the plane's Y axis. For example, Z (0,0,1) and tangent (0,1,0) give Y
                // (-1,0,0), so the plane stays perpendicular to the beam's orientation.
                Vector3d zaxis = beam.OrientationPlane().ZAxis, xaxis = crv.TangentAtStart;
                zaxis.Unitize(); xaxis.Unitize();
                Vector3d yaxis = Vector3d.CrossProduct(zaxis, xaxis);
                DA.SetData(4, new Plane(crv.PointAtStart, xaxis, yaxis));
                DA.SetData(5, beam.Name); DA.SetData(6, beam.Guid.ToString());
            }
        }
        /// <summary>
        /// Saved definitions refer to this component by this GUID, so changing it stops existing
        /// files from matching it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b8067234-6789-1234-4567-90123456789a"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.DecomposeStructuralFrame; } }
    }

}
