/*
 * A persistent Grasshopper parameter for beam end releases whose right-click menu embeds a
 * BeamReleaseUI editor. Building the menu seeds the editor from the stored value and takes a
 * snapshot of the stored data. Enter in the editor replaces the stored data with the edited
 * release, while Escape or Cancel puts the snapshot back. Closing the drop-down discards the
 * snapshot, and both key branches expire the solution so downstream components recompute.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Forms;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Grasshopper Parameter to allow for the capture of beam end releases.
    /// </summary>
    public class ggParamBeamRelease : GH_PersistentParam<GH_ElemRelease>
    {
        /// <summary>
        /// Snapshot of the persistent data, rebuilt each time the custom menu item is built; only
        /// the Escape and Cancel branch reads it.
        /// </summary>
        protected List<GH_ElemRelease> m_old_options = new List<GH_ElemRelease>();
        public ggParamBeamRelease() : base(new GH_InstanceDescription("Beam release", "BRel", "Contains a collection of data values for beam end releases", ggGHConstants.Category, ggGHConstants.SubCategory)) { }
        public override Guid ComponentGuid { get { return new Guid("5E0C8B1A-3F2D-4C6E-9A7B-1D2E3F4A5B6C"); } }
        protected override System.Drawing.Bitmap Icon { get { return GgGhExamples.Icon_BeamRelease; } }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem itemSingle = new ToolStripMenuItem("Set one release");
            BeamReleaseUI ui = new BeamReleaseUI();
            // The editor starts from the stored release only when exactly one is stored; with none
            // or several it starts from a new default release.
            if (PersistentData.DataCount == 1)
                ui.SetRelease(PersistentData.get_FirstItem(true));
            else
                ui.SetRelease(new GH_ElemRelease());

            m_old_options = new List<GH_ElemRelease>();
            foreach (GH_ElemRelease release in PersistentData)
                m_old_options.Add(release.DuplicateElemRelease());
            // Hooks the key handler to the embedded editor, so key presses inside it drive the
            // Enter and Escape behaviour below.
            GH_DocumentObject.Menu_AppendCustomItem(itemSingle.DropDown, ui, Menu_OptionsKeyDown, true, 150, true);

            itemSingle.DropDownClosed += Menu_OptionsClosed;
            return itemSingle;
        }

        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            m_old_options.Clear();
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_ElemRelease> values)
        {
            return GH_GetterResult.accept;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_ElemRelease value)
        {
            value = new GH_ElemRelease();
            return GH_GetterResult.cancel;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    PersistentData.Clear();
                    // Clearing first means Enter always leaves exactly one release, whatever was
                    // stored before.
                    PersistentData.Append(((BeamReleaseUI)(sender.Control)).GetRelease());
                    ExpireSolution(true);
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    PersistentData.Clear();
                    if (m_old_options != null)
                        PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }
    }
}
