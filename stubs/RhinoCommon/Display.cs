// Stands in for the CAD host's viewport drawing (Rhino.Display): there are no viewports here, so nothing is drawn.
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle
    {
        X = 1,
        ActivePoint = 2,
    }

    public class DisplayMaterial
    {
    }

    public class DisplayPipeline
    {
        /// <summary>
        /// Each draw method has an empty body here, where in RhinoCommon it draws into the
        /// viewport.
        /// </summary>
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) { }
        public void DrawBrepWires(Brep brep, Color color) { }
        public void DrawBrepWires(Brep brep, Color color, int wireDensity) { }
        public void DrawCurve(Curve curve, Color color) { }
        public void DrawCurve(Curve curve, Color color, int thickness) { }
        public void DrawMeshFalseColors(Mesh mesh) { }
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { }
        public void DrawMeshWires(Mesh mesh, Color color, int thickness) { }
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) { }
        public void DrawPolyline(Polyline polyline, Color color, int thickness) { }
    }
}
