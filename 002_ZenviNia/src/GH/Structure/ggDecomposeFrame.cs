/*
 * Takes a single GH_StructBeam whose Value is a SAPFrame and writes the frame's parts to nine
 * outputs: analysis section, centre-line curve, both end nodes, a section plane, label, Guid text,
 * the transfer-area-loads flag and any auto-mesh settings. Nothing happens when no beam arrives.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel.Parameters;
using ZenviNia.SolviFen;
using ZenviNia.Ifc;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public class ggDecomposeFrame : ggGHCompStructureElement, ggGHDecomposeComponent
    {
        public ggDecomposeFrame()
          : base(ggGHConstants.ComponentPrefix + "DecomposeFrame", "Frame", "Grasshopper decomposition of frame")
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Beam", "B", "Beam object", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Class", "C", "Profile Class (" + ggGHConstants.AppName + ")", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Center Line Curve", GH_ParamAccess.item);
            pManager.AddGenericParameter("From", "C", "First end", GH_ParamAccess.item);
            pManager.AddGenericParameter("To", "T", "Second end", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Section plane", "P", "Section plane", GH_ParamAccess.item);
            pManager.AddTextParameter("Label", "L", "Label", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "G", "GloballyUniqueID", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Loads", "Tf", "Transfer Area Loads", GH_ParamAccess.item);
            pManager.AddGenericParameter("AutoMesh", "AM", "Automatically mesh between elements attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructBeam beam = null;
            if (DA.GetData(0, ref beam))
            {
                SAPFrame frame = beam.Value as SAPFrame;
                DA.SetData(0, frame.AnalysisSection);

                Curve crv = frame.Curve;
                DA.SetData(1, new GH_Curve(frame.Curve));
                DA.SetData(2, new GH_StructNode(frame.PointA()));
                DA.SetData(3, new GH_StructNode(frame.PointB()));
                // The plane's X axis is the start tangent, and its Y axis is the orientation Z
                // axis crossed with that tangent, both unitized. Example: tangent (1,0,0) and
                // orientation Z (0,0,1) give Y = (0,1,0), so the plane at the start point is the
                // world XY plane.
                Vector3d y = frame.OrientationPlane().ZAxis;
                Vector3d tngt = crv.TangentAtStart;
                y.Unitize(); tngt.Unitize();
                Vector3d x = Vector3d.CrossProduct(y, tngt);
                DA.SetData(4, new Plane(crv.PointAtStart, tngt, x));

                DA.SetData(5, frame.Name);
                DA.SetData(6, frame.Guid.ToString());
                DA.SetData(7, frame.mTransferAreaLoads);
                // The AutoMesh output is left empty when the frame carries no auto-mesh settings.
                if (frame.mAutoMesh != null)
                    DA.SetData(8, new GH_AutoMesh(frame.mAutoMesh));
            }
        }
        /// <summary>
        /// This Guid identifies the component in saved definitions and must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{60B380FF-8155-42D7-8EED-E8A1F3FEA977}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ggResources.beam; } }
    }
}
