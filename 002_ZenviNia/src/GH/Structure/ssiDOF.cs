/*
 * Defines a persistent Grasshopper parameter that stores GH_DOF values and edits them through a
 * DOFUI control embedded in its context menu. Opening that menu item loads the control and
 * snapshots the current persistent data into m_old_options. Pressing Enter in the control replaces
 * the data with the control's value. Escape or Cancel clears the data and restores the snapshot.
 * Closing the dropdown empties the snapshot, so it only lives for one menu session.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using System.Drawing;

using static ZenviNia.GHLocalization;

namespace ZenviNia.GH.Structure
{
    public class ssiDOF : GH_PersistentParam<GH_DOF>
    {
        /// <summary>
        /// Holds a snapshot of the persistent data from when the menu was built. Escape restores
        /// it, and closing the dropdown clears it.
        /// </summary>
        protected List<GH_DOF> m_old_options = new List<GH_DOF>();
        /// <summary>
        /// The subcategory is the shared constant plus the class name minus its first two
        /// characters, giving "DOF".
        /// </summary>
        public ssiDOF() : base(new GH_InstanceDescription(tGH.UI("PS_ssiDOF.Name"), tGH.UI("PS_ssiFullLoadApplicationControl.Nickname"), tGH.UI("PS_ssiDOF.Name"), ggGHConstants.Category, ggGHConstants.SubCategory + MethodBase.GetCurrentMethod().DeclaringType.Name.Substring(2))) { }
        public override Guid ComponentGuid { get { return new Guid("{F9635822-42F9-44CA-85BE-BC3BF505C4FD}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thh; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        
        /// <summary>
        /// The control shows the stored value only when exactly one item is present. With zero or
        /// several items it starts at DOF.U1.
        /// </summary>
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem(tGH.UI("PS_RestraintUI.Title"));
            Forms.DOFUI ui = new Forms.DOFUI();
            int count = this.PersistentData.DataCount;
            int current = 1;
            if (count == current)
                ui.SetValue(this.PersistentData.get_FirstItem(true).Value);
            else
                ui.SetValue(ZenviNia.Structure.SAP.SAPFullLoadApplicationControl.DOF.U1);

            // A new list is made each time the menu opens, so the snapshot always reflects the
            // data at that moment.
            m_old_options = new List<GH_DOF>();
            foreach (GH_DOF rho in this.PersistentData)
                m_old_options.Add(rho);

            // The control is added with Menu_OptionsKeyDown as its key handler, at a width of 150.
            Grasshopper.Kernel.GH_DocumentObject.Menu_AppendCustomItem((ToolStrip)item.DropDown, (Control)ui,Menu_OptionsKeyDown, true, 150, true);
            item.DropDownClosed += Menu_OptionsClosed;

            return item;
        }

        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            this.m_old_options.Clear();
        }

        /// <summary>
        /// Setting multiple values through the prompt is always cancelled.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_DOF> values)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// A single-value prompt accepts a default-constructed GH_DOF without asking the user.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_DOF value)
        {
            value = new GH_DOF();
            return GH_GetterResult.accept;
        }

        /// <summary>
        /// Enter commits the control value as the only item and returns early, skipping the
        /// restore. Escape and Cancel fall through to the restore below. All other keys do nothing.
        /// </summary>
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    this.PersistentData.Clear();
                    this.PersistentData.Append(new GH_DOF(((Forms.DOFUI)sender.Control).GetValue()));
                    this.ExpireSolution(true);
                    return;
                case Keys.Cancel:
                case Keys.Escape:
                    this.PersistentData.Clear();
                    break;
                default:
                    return;
            }
            // After the clear, this puts back the items snapshotted when the menu opened, then
            // recomputes.
            if (this.m_old_options != null)
                this.PersistentData.AppendRange(this.m_old_options);

            this.ExpireSolution(true);
        }
    }
}
