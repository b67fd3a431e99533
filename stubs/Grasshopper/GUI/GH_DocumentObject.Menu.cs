// Stands in for the add-on's menu helpers of a document object (Grasshopper.Kernel.GH_DocumentObject.Menu_*): plain Windows Forms menu items.
using System;
using System.Windows.Forms;
using Grasshopper.GUI;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_DocumentObject
    {
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text)
        {
            return Menu_AppendItem(menu, text, null, true, false);
        }
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click)
        {
            return Menu_AppendItem(menu, text, click, true, false);
        }
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (click != null)
                item.Click += click;
            item.Enabled = enabled;
            item.Checked = @checked;
            menu.Items.Add(item);
            return item;
        }
        public static ToolStripSeparator Menu_AppendSeparator(ToolStrip menu)
        {
            ToolStripSeparator separator = new ToolStripSeparator();
            menu.Items.Add(separator);
            return separator;
        }
        /// <summary>
        /// This stub ignores keepOpen. In Grasshopper it keeps the dropdown menu open while the
        /// hosted control is in use.
        /// </summary>
        public static GH_MenuCustomControl Menu_AppendCustomItem(ToolStrip menu, Control control, GH_MenuCustomControl.KeyDownEventHandler keyDown, bool enabled, int height, bool keepOpen)
        {
            return new GH_MenuCustomControl(menu, control, keyDown, enabled, height);
        }
    }
}
