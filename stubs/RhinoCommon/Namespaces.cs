// Stands in for parts of the CAD host's library that the project names only in using lines (Rhino.UI, Rhino.Render, Rhino.NodeInCode) and the application settings the project reads.
namespace Rhino.UI
{
    /// <summary>Where dialogs would show; this host has no windows.</summary>
    public static class Dialogs
    {
    }
}

namespace Rhino.Render
{
    public class RenderContent
    {
    }
}

namespace Rhino.NodeInCode
{
    public static class Components
    {
    }
}

namespace Rhino.ApplicationSettings
{
    public static class AppearanceSettings
    {
        static System.Drawing.Color defaultLayerColor = System.Drawing.Color.Black;
        public static System.Drawing.Color DefaultLayerColor { get { return defaultLayerColor; } set { defaultLayerColor = value; } }
    }
}
