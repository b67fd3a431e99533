// Stands in for the add-on's canvas mouse event and custom menu control (Grasshopper.GUI.GH_CanvasMouseEvent, GH_MenuCustomControl).
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent
    {
        public GH_CanvasMouseEvent(MouseButtons button, PointF canvasLocation)
        {
            Button = button;
            CanvasLocation = canvasLocation;
        }
        public MouseButtons Button { get; }
        public PointF CanvasLocation { get; }
    }

    /// <summary>A control hosted in a menu; its key presses go to the handler it was added with.</summary>
    public class GH_MenuCustomControl
    {
        public delegate void KeyDownEventHandler(GH_MenuCustomControl sender, KeyEventArgs e);

        public GH_MenuCustomControl(ToolStrip menu, Control control, KeyDownEventHandler keyDown, bool enabled, int height)
        {
            Control = control;
            control.Enabled = enabled;
            if (height > 0)
                control.Height = height;
            if (keyDown != null)
                control.KeyDown += (s, e) => keyDown(this, e);
            Host = new ToolStripControlHost(control);
            menu.Items.Add(Host);
        }
        public Control Control { get; }
        public ToolStripControlHost Host { get; }
    }
}
