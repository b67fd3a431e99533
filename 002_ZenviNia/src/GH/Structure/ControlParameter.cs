/*
 * Two persistent Grasshopper parameters, one holding a diaphragm constraint axis and one an area
 * face, whose value is set through a custom control inside the right-click menu. Building the menu
 * takes a snapshot of the current persistent data into m_old_options. The key handler then either
 * commits the control's single value on Return, or on Escape or Cancel puts the snapshot back.
 * Closing the drop-down empties the snapshot, so there is only something to restore while the menu
 * is open. Both classes follow the same pattern and differ only in value type, control and
 * default.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace ZenviNia.GH.Structure
{
    public class ParamDiaphragmConstraintAxis : Grasshopper.Kernel.GH_PersistentParam<GH_SAPDiaphragmConstraintAxis>
    {
        /// <summary>
        /// Copy of the persistent items taken when the menu is built; it is appended back when the
        /// user cancels with Escape or Cancel.
        /// </summary>
        protected List<GH_SAPDiaphragmConstraintAxis> m_old_options = new List<GH_SAPDiaphragmConstraintAxis>();
        public ParamDiaphragmConstraintAxis() : base(new GH_InstanceDescription("SAP Diaphragm axis", "SDA", "SAP Diaphragm axis", ggGHConstants.Category, ggGHConstants.SubCategory)) { }
        public override Guid ComponentGuid { get { return new Guid("ce3a91cc-480a-4f62-8b3b-a0f72488334c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thq; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem("Diaphragm Axis");
            ZenviNia.Forms.SAPDiaphragmConstraintAxisUI uiAxis = new ZenviNia.Forms.SAPDiaphragmConstraintAxisUI();
            // The control shows a single value, so it takes the stored item only when there is
            // exactly one; with zero or several items it starts at AUTO.
            if (PersistentData.DataCount == 1)
                uiAxis.SetValue(PersistentData.get_FirstItem(true).Value);
            else
                uiAxis.SetValue(SAPConstraintAxis.AXIS.AUTO);
            // A new list is made on each menu build, so a snapshot from an earlier opening is not
            // reused.
            m_old_options = new List<GH_SAPDiaphragmConstraintAxis>();
            foreach (GH_SAPDiaphragmConstraintAxis option in PersistentData)
                m_old_options.Add(option);
            // Key presses inside the embedded control go to Menu_OptionsKeyDown, which is the only
            // place the persistent data changes.
            GH_DocumentObject.Menu_AppendCustomItem(item.DropDown, uiAxis, new GH_MenuCustomControl.KeyDownEventHandler(Menu_OptionsKeyDown), true, 150, true);
            item.DropDownClosed += new EventHandler(Menu_OptionsClosed);
            return item;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e) { m_old_options.Clear(); }
        /// <summary>
        /// Choosing several values is declined; Prompt_Singular instead supplies a
        /// default-constructed value and reports success.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_SAPDiaphragmConstraintAxis> values) { return GH_GetterResult.cancel; }
        protected override GH_GetterResult Prompt_Singular(ref GH_SAPDiaphragmConstraintAxis value)
        {
            value = new GH_SAPDiaphragmConstraintAxis();
            return GH_GetterResult.success;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        // Return replaces everything stored, even several items, with the one
                        // value read from the control, re-solves, and returns before the restore
                        // step below.
                        this.PersistentData.Clear();
                        ZenviNia.Forms.SAPDiaphragmConstraintAxisUI uiAxis = ((ZenviNia.Forms.SAPDiaphragmConstraintAxisUI)sender.Control);
                        this.PersistentData.Append(new GH_SAPDiaphragmConstraintAxis(uiAxis.GetValue()));
                        this.ExpireSolution(true);
                    }
                    return;
                case Keys.Cancel:
                // Escape and Cancel clear the data and then fall through to append the snapshot
                // again, which leaves the original items in place; any other key returns with no
                // change.
                case Keys.Escape: { this.PersistentData.Clear(); } break;
                default: return;
            }
            if (m_old_options != null)
                this.PersistentData.AppendRange(m_old_options);
            this.ExpireSolution(true);
        }
    }

    /// <summary>
    /// Uses the same menu-editing scheme as ParamDiaphragmConstraintAxis but for an area face, and
    /// starts the control at Top unless exactly one item is stored.
    /// </summary>
    public class ParamAreaFace : Grasshopper.Kernel.GH_PersistentParam<GH_SAPAreaFace>
    {
        protected List<GH_SAPAreaFace> m_old_options = new List<GH_SAPAreaFace>();
        public ParamAreaFace() : base(new GH_InstanceDescription("SAP Area Face", "SAF", "SAP Area Face", ggGHConstants.Category, ggGHConstants.SubCategory)) { }
        public override Guid ComponentGuid { get { return new Guid("84f16acc-eb30-479e-81cb-6697b7176f34"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thq; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem("Area Face");
            ZenviNia.Forms.FaceAreaUI uiFace = new ZenviNia.Forms.FaceAreaUI();
            if (PersistentData.DataCount == 1)
                uiFace.SetValue(PersistentData.get_FirstItem(true).Value);
            else
                uiFace.SetValue(AreaFace.Top);
            m_old_options = new List<GH_SAPAreaFace>();
            foreach (GH_SAPAreaFace option in PersistentData)
                m_old_options.Add(option);
            GH_DocumentObject.Menu_AppendCustomItem(item.DropDown, uiFace, new GH_MenuCustomControl.KeyDownEventHandler(Menu_OptionsKeyDown), true, 150, true);
            item.DropDownClosed += new EventHandler(Menu_OptionsClosed);
            return item;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e) { m_old_options.Clear(); }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_SAPAreaFace> values) { return GH_GetterResult.cancel; }
        protected override GH_GetterResult Prompt_Singular(ref GH_SAPAreaFace value)
        {
            value = new GH_SAPAreaFace();
            return GH_GetterResult.success;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        this.PersistentData.Clear();
                        // sender.Control is the FaceAreaUI instance that was handed to
                        // Menu_AppendCustomItem when the menu was built.
                        AreaFace face = ((ZenviNia.Forms.FaceAreaUI)sender.Control).GetValue();
                        this.PersistentData.Append(new GH_SAPAreaFace(face));
                        this.ExpireSolution(true);
                    }
                    return;
                case Keys.Cancel:
                // As in the axis parameter, cancelling restores the items captured when the menu
                // was built.
                case Keys.Escape: { this.PersistentData.Clear(); } break;
                default: return;
            }
            if (m_old_options != null)
                this.PersistentData.AppendRange(m_old_options);
            this.ExpireSolution(true);
        }
    }
}
