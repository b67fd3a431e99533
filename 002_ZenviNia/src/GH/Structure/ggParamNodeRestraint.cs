/*
 * Two Grasshopper pieces for node restraints: a persistent parameter with a right-click editor,
 * and a component that builds a restraint from six boolean flags. Opening the parameter's menu
 * seeds a NodeRestraintUI from the stored value and snapshots the stored data. Enter replaces the
 * data with the edited restraint, and Escape or Cancel restores the snapshot while the drop-down
 * is open. The component reads translation and rotation flags in X, Y, Z order and outputs one
 * GH_NodeRestraint per solve.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using ZenviNia.Structure;
using ZenviNia.Forms;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Grasshopper Parameter to allow for the capture of node restraints.
    /// </summary>
    public class ggParamNodeRestraint : GH_PersistentParam<GH_NodeRestraint>
    {
        /// <summary>
        /// Holds the result of DuplicateNodeRestraint for each stored item at menu build time, so
        /// Escape can put back what was there before editing.
        /// </summary>
        protected List<GH_NodeRestraint> m_old_options = new List<GH_NodeRestraint>();
        public ggParamNodeRestraint() : base(new GH_InstanceDescription("Node restraint", "Nres", "Contains a collection of data values for node restraints", ggGHConstants.Category, ggGHConstants.SubCategory + " Params")) { }
        public override Guid ComponentGuid { get { return new Guid("69231BC1-F8F8-4861-925B-B195052D874D"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thh; } }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override ToolStripMenuItem Menu_CustomSingleValueItem()
        {
            ToolStripMenuItem itemSingle = new ToolStripMenuItem("Set one restraint");
            NodeRestraintUI ui = new NodeRestraintUI();
            // Only a single stored restraint is shown in the editor; an empty or multi-item
            // parameter opens the editor on a new default restraint.
            if (PersistentDataCount == 1)
                ui.Set(PersistentData.get_FirstItem(true));
            else
                ui.Set(new GH_NodeRestraint());

            m_old_options = new List<GH_NodeRestraint>();
            foreach (GH_NodeRestraint bl in PersistentData)
                m_old_options.Add(bl.DuplicateNodeRestraint());
            GH_DocumentObject.Menu_AppendCustomItem(itemSingle.DropDown, ui, Menu_OptionsKeyDown, true, 150, true);

            itemSingle.DropDownClosed += Menu_OptionsClosed;
            return itemSingle;
        }

        protected void Menu_OptionsClosed(object sender, EventArgs e)
        {
            // Ties the snapshot's lifetime to one opening of the drop-down; the next menu build
            // takes a fresh one.
            m_old_options.Clear();
        }

        protected override GH_GetterResult Prompt_Plural(ref List<GH_NodeRestraint> values)
        {
            return GH_GetterResult.accept;
        }
        protected override GH_GetterResult Prompt_Singular(ref GH_NodeRestraint value)
        {
            value = new GH_NodeRestraint();
            return GH_GetterResult.cancel;
        }
        protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    PersistentData.Clear();
                    // Enter leaves exactly one restraint, the editor's current Value(), and
                    // expiring the solution makes downstream components recompute with it.
                    PersistentData.Append(((NodeRestraintUI)(sender.Control)).Value());
                    ExpireSolution(true);
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    // Escape and Cancel clear and then re-append the snapshot, so the parameter
                    // ends with the items it held when the menu was built.
                    PersistentData.Clear();
                    if (m_old_options != null)
                        PersistentData.AppendRange(m_old_options);
                    ExpireSolution(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Component to define node restraint
    /// </summary>
    public class ggNodeRestraint : ggGHCompStructureAttributePoint
    {
        public ggNodeRestraint() : base(ggGHConstants.ComponentPrefix + ggCreateOrFindPoint.ObsoleteString + "Restraint", "Restraint", "Creates node restraint for nodial degree of freedom in global coordinate system" + ggCreateOrFindPoint.ObsoleteString + "Restraint") { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Node restraint", "NR", GgGhExamples.OutputPrefix + "Restraint", GH_ParamAccess.item); }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Every flag defaults to false, so an unconnected input leaves that degree of freedom
            // out of the restraint.
            pManager.AddBooleanParameter("X", "X", "Include in constraint Translation in X", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Y", "Y", "Include in constraint Translation in Y", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Z", "Z", "Include in constraint Translation in Z", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(StrCollection.strrRX, "RX", "Include in constraint Rotation in X", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(StrCollection.strrRY, "RY", "Include in constraint Rotation in Y", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(StrCollection.strrRZ, "RZ", "Include in constraint Rotation in Z", GH_ParamAccess.item, false);
            Param_Boolean p = pManager[0] as Param_Boolean; p.Optional = true;
            Param_Boolean p2 = pManager[1] as Param_Boolean; p2.Optional = true;
            Param_Boolean p3 = pManager[2] as Param_Boolean; p3.Optional = true;
            Param_Boolean p4 = pManager[3] as Param_Boolean; p4.Optional = true;
            Param_Boolean p5 = pManager[4] as Param_Boolean; p5.Optional = true;
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each GH_Boolean is created up front so its Value is defined even if a GetData call
            // below fails and leaves it untouched.
            GH_Boolean x = new GH_Boolean(), y = new GH_Boolean(), z = new GH_Boolean(), xx = new GH_Boolean(), yy = new GH_Boolean(), zz = new GH_Boolean();
            DA.GetData<GH_Boolean>(0, ref x); DA.GetData<GH_Boolean>(1, ref y); DA.GetData<GH_Boolean>(2, ref z); DA.GetData<GH_Boolean>(3, ref xx); DA.GetData<GH_Boolean>(4, ref yy); DA.GetData<GH_Boolean>(5, ref zz);
            // Argument order is translation in X, Y, Z, then rotation in X, Y, Z; for example X, Y
            // and Z true with the three rotations false gives a restraint with only the
            // translations included.
            ZenviNia.Structure.StructNodeRestraint r = new ZenviNia.Structure.StructNodeRestraint(x.Value, y.Value, z.Value, xx.Value, yy.Value, zz.Value);
            DA.SetData(0, new GH_NodeRestraint(r));
        }
        public override bool IsBakeCapable { get { return false; } }
        public override Guid ComponentGuid { get { return new Guid("A4AF9308-E45D-4141-9EEE-E4EEF692D943"); } }
        protected override System.Drawing.Bitmap Icon { get { return GgGhExamples.Icon_NodeRestraint; } }
    }
}
