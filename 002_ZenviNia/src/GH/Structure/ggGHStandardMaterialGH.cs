/*
 * Four Grasshopper parameters hold standard material choices for steel, rebar, tendon and
 * concrete, each editable through a custom control in its context menu. Building the menu item
 * seeds the control with the single stored value, or with a fixed standard when there are zero or
 * several. It also snapshots the current persistent data and wires key handling. Enter replaces
 * the stored data with the control's value and recomputes, Escape or Cancel restores the snapshot
 * and recomputes, and closing the dropdown empties the snapshot. Plural prompting returns cancel,
 * so values are set one at a time.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Parameters;
using ZenviNia.SolviFen;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using ZenviNia.Forms;
using System.Drawing;
using ZenviNia.Structure.SAP;
using static ZenviNia.Structure.SAP.SapMaterial;
namespace ZenviNia.GH.Structure
{
    public class ParamStructStandardSteel : GH_PersistentParam<GH_StdSteel>
    {
        /// <summary>
        /// Snapshot of persistent data taken each time the menu item is built; Escape or Cancel
        /// uses it to undo edits, and closing the dropdown clears it.
        /// </summary>
        protected List<GH_StdSteel> m_old_options = new List<GH_StdSteel>();
        public ParamStructStandardSteel()
          : base(new GH_InstanceDescription("std_Steel", "std_Steel", "std_Steel", ggGHConstants.Category, ggGHConstants.SubCategory))
        {

        }
        /// <summary>
        /// Saved definitions locate this parameter by its GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("fe60a337-2574-4cd1-9362-aaa54b92ed90");
        protected override Bitmap Icon => Properties.Resources.thh;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem tsi = new ToolStripMenuItem("std_Steel_steel");
            StructureStandardSteelUI c = new StructureStandardSteelUI();
            // Exactly one stored item seeds the control. With none, or with several (for example
            // two), the control starts at ASTM_A36.
            if (PersistentData.DataCount == 1)
                c.SetValue(PersistentData.get_FirstItem(true).Value);
            else
                c.SetValue(SapMaterialStdSteel.ASTM_A36);

            // Records every item currently stored, so Escape can put all of them back and not just
            // one.
            m_old_options = new List<GH_StdSteel>();
            foreach (GH_StdSteel gr in PersistentData)
                m_old_options.Add(gr);

            // The control is embedded in the dropdown with Menu_OptionsKeyDown as its key handler,
            // which is how edits are committed or undone.
            GH_DocumentObject.Menu_AppendCustomItem(tsi.DropDown, c, new GH_MenuCustomControl.KeyDownEventHandler(this.Menu_OptionsKeyDown), true, 150, true);
            // Clearing on close means the snapshot only holds items while the dropdown is open.
            tsi.DropDownClosed += Menu_OptionsClosed;
            return tsi;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            m_old_options.Clear();
        }
        /// <summary>
        /// Returning cancel refuses set-multiple prompting, so persistent data is only ever set as
        /// a single value.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_StdSteel> values)
        {
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_StdSteel value)
        {
            // Set-one prompting shows no dialog and stores a default GH_StdSteel.
            value = new GH_StdSteel();
            return GH_GetterResult.success;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Enter discards every stored item, even when there are several, and keeps
                    // just the control's current value; ExpireSolution(true) then recomputes
                    // downstream.
                    PersistentData.Clear();
                    PersistentData.Append(new GH_StdSteel(((StructureStandardSteelUI)sender.Control).GetValue()));
                    ExpireSolution(true);
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    // Escape and Cancel share this branch. Stored data is replaced with the
                    // snapshot taken when the menu was built, which also undoes any Enter pressed
                    // since then; other keys fall through the switch with no effect.
                    PersistentData.Clear();
                    if(m_old_options != null)
                        PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }
    }
    /// <summary>
    /// Same menu editing pattern as the steel parameter, applied to rebar; the control starts at
    /// ASTM_A615Gr40 unless exactly one value is stored.
    /// </summary>
    public class ParamStructStandardRebar : GH_PersistentParam<GH_StdRebar>
    {
        protected List<GH_StdRebar> m_old_options = new List<GH_StdRebar>();
        public ParamStructStandardRebar()
          : base(new GH_InstanceDescription("std_Rebar", "std_Rebar", "std_Rebar", ggGHConstants.Category, ggGHConstants.SubCategory))
        {

        }
        public override Guid ComponentGuid => new Guid("5c729ab1-0a0e-4359-8c84-5f775a783d7b");
        protected override Bitmap Icon => Properties.Resources.thh;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem tsi = new ToolStripMenuItem("std_Rebar_rebar");
            StructureStandardRebarUI c = new StructureStandardRebarUI();
            // A single stored rebar seeds the control; any other count falls back to
            // ASTM_A615Gr40.
            if (PersistentData.DataCount == 1)
                c.SetValue(PersistentData.get_FirstItem(true).Value);
            else
                c.SetValue(SapMaterialStdRebar.ASTM_A615Gr40);

            // Snapshot of all stored rebar items, taken anew each time the menu is built.
            m_old_options = new List<GH_StdRebar>();
            foreach (GH_StdRebar gr in PersistentData)
                m_old_options.Add(gr);

            GH_DocumentObject.Menu_AppendCustomItem(tsi.DropDown, c, new GH_MenuCustomControl.KeyDownEventHandler(this.Menu_OptionsKeyDown), true, 150, true);
            tsi.DropDownClosed += Menu_OptionsClosed;
            return tsi;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            m_old_options.Clear();
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_StdRebar> values)
        {
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_StdRebar value)
        {
            value = new GH_StdRebar();
            return GH_GetterResult.success;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    PersistentData.Clear();
                    // Commits the control's value as a fresh GH_StdRebar, replacing whatever was
                    // stored.
                    PersistentData.Append(new GH_StdRebar(((StructureStandardRebarUI)sender.Control).GetValue()));
                    ExpireSolution(true);
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    // Restores the items saved when the menu was built, then recomputes.
                    PersistentData.Clear();
                    if (m_old_options != null)
                        PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }
    }
    /// <summary>
    /// Same menu editing pattern for tendons; ggCreateTendonMaterial_OBSOLETE uses this parameter
    /// with a default GH_StdTendon.
    /// </summary>
    public class ParamStructStandardTendon : GH_PersistentParam<GH_StdTendon>
    {
        protected List<GH_StdTendon> m_old_options = new List<GH_StdTendon>();
        public ParamStructStandardTendon()
          : base(new GH_InstanceDescription("std_Ten", "std_Ten", "std_Ten", ggGHConstants.Category, ggGHConstants.SubCategory))
        {

        }
        public override Guid ComponentGuid => new Guid("7e7ee417-eade-40ef-bab9-7b031a5f1ac0");
        protected override Bitmap Icon => Properties.Resources.thh;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem tsi = new ToolStripMenuItem("std_Ten_Ten");
            StructureStandardTendonUI c = new StructureStandardTendonUI();
            // The control starts at ASTM_A416Gr250 unless exactly one tendon value is stored.
            if (PersistentData.DataCount == 1)
                c.SetValue(PersistentData.get_FirstItem(true).Value);
            else
                c.SetValue(SapMaterialStdTendon.ASTM_A416Gr250);

            m_old_options = new List<GH_StdTendon>();
            foreach (GH_StdTendon gr in PersistentData)
                m_old_options.Add(gr);

            GH_DocumentObject.Menu_AppendCustomItem(tsi.DropDown, c, new GH_MenuCustomControl.KeyDownEventHandler(this.Menu_OptionsKeyDown), true, 150, true);
            tsi.DropDownClosed += Menu_OptionsClosed;
            return tsi;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            m_old_options.Clear();
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_StdTendon> values)
        {
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_StdTendon value)
        {
            return GH_GetterResult.success;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    PersistentData.Clear();
                    // Enter keeps only the control's current tendon value and expires the solution
                    // so downstream components recompute.
                    PersistentData.Append(new GH_StdTendon(((StructureStandardTendonUI)sender.Control).GetValue()));
                    ExpireSolution(true);
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    // Escape and Cancel restore the snapshot taken when the menu was built.
                    PersistentData.Clear();
                    if (m_old_options != null)
                        PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }
    }
    /// <summary>
    /// Same menu editing pattern for concrete; ggCreateConcrete_OBSOLETE uses this parameter with a
    /// default GH_StdConcrete.
    /// </summary>
    public class ParamStructStandardConcrete : GH_PersistentParam<GH_StdConcrete>
    {
        protected List<GH_StdConcrete> m_old_options = new List<GH_StdConcrete>();
        public ParamStructStandardConcrete()
          : base(new GH_InstanceDescription("std_Conc", "std_Conc", "std_Conc", ggGHConstants.Category, ggGHConstants.SubCategory))
        {

        }
        public override Guid ComponentGuid => new Guid("19de26df-7489-4685-b656-7f51f6dbbc15");
        protected override Bitmap Icon => Properties.Resources.thh;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem tsi = new ToolStripMenuItem("std_Conc_conc");
            StructureStandardConcreteUI c = new StructureStandardConcreteUI();
            // The control starts at EN_C35_NORMALWEIGHT unless exactly one concrete value is
            // stored.
            if (PersistentData.DataCount == 1)
                c.SetValue(PersistentData.get_FirstItem(true).Value);
            else
                c.SetValue(SapMaterialStdConcrete.EN_C35_NORMALWEIGHT);

            m_old_options = new List<GH_StdConcrete>();
            foreach (GH_StdConcrete gr in PersistentData)
                m_old_options.Add(gr);

            GH_DocumentObject.Menu_AppendCustomItem(tsi.DropDown, c, new GH_MenuCustomControl.KeyDownEventHandler(this.Menu_OptionsKeyDown), true, 150, true);
            tsi.DropDownClosed += Menu_OptionsClosed;
            return tsi;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            m_old_options.Clear();
        }
        protected override GH_GetterResult Prompt_Plural(ref List<GH_StdConcrete> values)
        {
            return GH_GetterResult.cancel;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_StdConcrete value)
        {
            // Set-one prompting shows no dialog and stores a default GH_StdConcrete.
            value = new GH_StdConcrete();
            return GH_GetterResult.success;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    PersistentData.Clear();
                    // Enter replaces all stored concrete items with the control's single value and
                    // recomputes.
                    PersistentData.Append(new GH_StdConcrete(((StructureStandardConcreteUI)sender.Control).GetValue()));
                    ExpireSolution(true);
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    // Escape and Cancel put back the items recorded when the menu was built,
                    // undoing any committed edit.
                    PersistentData.Clear();
                    if (m_old_options != null)
                        PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }
    }
}
