/*
 * Four pieces for SAP design attributes on frames. Two components turn one number into a
 * time-dependent notional size, either as a user value or as a scale factor. The third gathers at
 * least two section properties into an auto-select property allocated through pelnoVan, and
 * records its ID so ClearData can release it. A persistent parameter supplies the auto-select type
 * and is edited through a drop-down control in its context menu. The auto-select component's fifth
 * input is an instance of that parameter seeded with a default type, so its value reaches
 * SolveInstance like any other input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using ZenviNia.Forms;
using Grasshopper.GUI;
namespace ZenviNia.GH.Structure
{   
    public class fensaNoTimeDependentNotionalSizeUser : ggGHCompStructureAttributeFrame
    {
        public fensaNoTimeDependentNotionalSizeUser() : base(ggGHConstants.ComponentPrefix + "SAP Desing Notional Size User", "TNSU", "Define SAP Design Notional Size as User") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddNumberParameter("Time Dependent NotionalSize", "TNS", "Time Dependent NotionalSize", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Time Dependent NotionalSize", "TNS", "Time Dependent NotionalSize", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The default of 1 is overwritten by GetData and is never output when the input is
            // missing, since the output is set only inside the if.
            double def = 1;
            double val = def;
            if (DA.GetData(0, ref val))
                DA.SetData(0, new GH_TimeDependentNotionalSize(new TimeDependentNotionalSizeUser(val)));
        }

        public override Guid ComponentGuid { get { return new Guid("CE4FCCFB-F3E8-4290-B393-40AA68118187"); } }
        protected override System.Drawing.Bitmap Icon { get { return ggGHConstants.IconSAP; } }
    }
    public class fensaNoTimeDependentNotionalSizeScale : ggGHCompStructureAttributeFrame
    {
        public fensaNoTimeDependentNotionalSizeScale() : base(ggGHConstants.ComponentPrefix + "SAP Desing Notional Size Scale", "TNSU", "Define SAP Design Notional Size as User Specified Scale") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddNumberParameter("Scale", "S", "Scale Factor by which Notional Size will be factored, System based Factors will be ignored", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Time Dependent NotionalSize", "TNS", "Time Dependent NotionalSize", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double def = 1;
            double val = def;
            // This follows the same path as the user variant, but the value is wrapped as an
            // auto-scale notional size, which the input description says replaces system-based
            // factors.
            if (DA.GetData(0, ref val))
                DA.SetData(0, new GH_TimeDependentNotionalSize(new TimeDependentNotionalSizeAutoScale(val)));
        }

        public override Guid ComponentGuid { get { return new Guid("0ce87b05-4382-49a3-9061-890c6f649ef7"); } }
        protected override System.Drawing.Bitmap Icon { get { return ggGHConstants.IconSAP; } }
    }
    public class fensaNoAutoSelect : ggGHCompStructureAttributeFrame
    {
        public fensaNoAutoSelect() : base(ggGHConstants.ComponentPrefix + "SAP Section Auto-Select Property", "SAP-AS", "Section Auto-Select Property") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Auto-Select Property", GH_ParamAccess.item);
            pManager.AddGenericParameter("Section Properties", "P", "List of Section Properties", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Prop Index", "PI", "Index of Property to use when MaterialSpecOverwrite flag is set", GH_ParamAccess.item, -1);
            pManager.AddTextParameter("Overwrite Material", "N", "Overwrite Material", GH_ParamAccess.item, "");
            // The type input is added as a custom parameter object, and its persistent data is
            // seeded with a default GH_SAPAutoSelectType so the input holds a value before the
            // user picks one.
            fensaNoAutoSelectType type = new fensaNoAutoSelectType();
            type.SetPersistentData(new GH_SAPAutoSelectType());
            pManager.AddParameter(type);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Auto Select Property", "SAP-AS", "Auto Select Property", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            String sName = "";
            // Both the name and the section list must be present; otherwise nothing is allocated
            // and no message appears.
            if (DA.GetData(0, ref sName))
            {
                List<GH_StructPropSec> pps = new List<GH_StructPropSec>();
                if (DA.GetDataList(1, pps))
                {
                    // The count check runs before any allocation, so a rejected solve leaves
                    // mExistData unchanged.
                    if (pps.Count < 2)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Requires at least 2 Section Properties as inputs");
                        return;
                    }
                    int iMaterialOverrideProp = 0;
                    DA.GetData(2, ref iMaterialOverrideProp);
                    // Only the upper bound is tested. The input's default of -1 passes, and with
                    // three properties any index from -1 to 2 is accepted while 3 is rejected. If
                    // the GetData call fails, the local keeps 0.
                    if (iMaterialOverrideProp > pps.Count - 1)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Property index specified is out of range");
                        return;
                    }
                    String material = "";
                    DA.GetData(3, ref material);
                    List<StructPropSec> props = new List<StructPropSec>();
                    // Entries whose Value is not a StructPropSec become null through the as-cast,
                    // so props keeps the same length and order as the input list and the index
                    // still lines up.
                    for (int i = 0; i < pps.Count; i++)
                        props.Add(pps[i].Value as StructPropSec);

                    // A fresh default type is used if input 4 yields nothing; when it does yield a
                    // value, the chosen type is also shown as the component's message.
                    GH_SAPAutoSelectType type = new GH_SAPAutoSelectType();
                    if (DA.GetData(4, ref type))
                        Message = type.Value.ToString();

                    StructObj st = pelnoVan.allocateAutoSelect(sName, props, iMaterialOverrideProp, material, type.Value);
                    // Recording the allocated ID lets ClearData later hand it back to pelnoVan.
                    mExistData.Add(st.ID);
                    DA.SetData(0, new GH_StructObj(st));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("5F111B5F-8073-4DC9-BFF1-0356280B0DCC"); } }
        protected override System.Drawing.Bitmap Icon { get { return ggGHConstants.IconSAP; } }
        /// <summary>
        /// Releases every recorded section-property ID in one call before emptying the list, so IDs
        /// from earlier solves are returned once and not released again.
        /// </summary>
        public override void ClearData()
        {
            pelnoVan.releaseSectionProperty(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
    }
    /// <summary>
    /// This parameter holds the auto-select type; its hidden exposure keeps it off the toolbar, and
    /// it is edited through its context menu.
    /// </summary>
    public class fensaNoAutoSelectType : GH_PersistentParam<GH_SAPAutoSelectType>
    {
        /// <summary>
        /// A snapshot of the persistent data is taken when the menu item is built so that Escape
        /// can restore it; the snapshot is emptied when the drop-down closes.
        /// </summary>
        protected List<GH_SAPAutoSelectType> m_old_options = new List<GH_SAPAutoSelectType>();
        public fensaNoAutoSelectType() : base(new GH_InstanceDescription("SAP Auto-Select-Type", "SAP", "SAP Auto-Select-Type", ggGHConstants.Category, ggGHConstants.SubCategory)) { }
        public override Guid ComponentGuid { get { return new Guid("C013358E-1477-49F2-B96A-7902AAC0C52A"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thh; } }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem("Type");
            SAPAutoSelectTypeUI ui = new SAPAutoSelectTypeUI();
            // The control shows the stored type only when exactly one value is held; with none or
            // several, it starts at STEEL.
            if (this.PersistentData.DataCount == 1)
            {
                ui.SetValue(this.PersistentData.get_FirstItem(true).Value);
            }
            else
                ui.SetValue(SAPAutoSelect.Type.STEEL);
            m_old_options = new List<GH_SAPAutoSelectType>();
            foreach (var item2 in this.PersistentData)
                m_old_options.Add(item2);
            Grasshopper.Kernel.GH_DocumentObject.Menu_AppendCustomItem(item.DropDown, ui, new GH_MenuCustomControl.KeyDownEventHandler(Menu_OptionsKeyDown), true, 150, true);

            item.DropDownClosed += new EventHandler(Menu_OptionsClosed);
            return item;
        }
        protected void Menu_OptionsClosed(object sender, EventArgs e) { m_old_options.Clear(); }
        /// <summary>
        /// Picking multiple values through the prompt is refused, and the single-value prompt
        /// returns a default type without asking.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_SAPAutoSelectType> values) { return GH_GetterResult.cancel; }
        protected override GH_GetterResult Prompt_Singular(ref GH_SAPAutoSelectType value)
        {
            value = new GH_SAPAutoSelectType();
            return GH_GetterResult.accept;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            // Escape or Cancel restores the snapshot, and Enter replaces all persistent data with
            // the control's single value. Both expire the solution so downstream components
            // recompute; other keys do nothing here.
            switch (e.KeyCode)
            {
                case Keys.Cancel:
                case Keys.Escape:
                    this.PersistentData.Clear();
                    if (m_old_options != null)
                        this.PersistentData.AppendRange(m_old_options);
                    this.ExpireSolution(true);
                    break;
                case Keys.Enter:
                    this.PersistentData.Clear();
                    this.PersistentData.Append(new GH_SAPAutoSelectType(((SAPAutoSelectTypeUI)sender.Control).GetValue()));
                    this.ExpireSolution(true);
                    break;
            }
        }
    }
}
