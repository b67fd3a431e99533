// Stands in for the add-on's viewport preview arguments (Grasshopper.Kernel.GH_PreviewWireArgs, GH_PreviewMeshArgs): what a preview pass hands an object to draw with.
using System.Drawing;
using Rhino.Display;

namespace Grasshopper.Kernel
{
    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(DisplayPipeline pipeline, Color color, int thickness)
        {
            Pipeline = pipeline;
            Color = color;
            Thickness = thickness;
        }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(DisplayPipeline pipeline, DisplayMaterial material)
        {
            Pipeline = pipeline;
            Material = material;
        }
        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
    }
}
