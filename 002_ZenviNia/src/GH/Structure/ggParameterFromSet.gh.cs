using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    #region Parameters

    /// <summary>
    /// Abstract base class for generic parameters
    /// </summary>
    public abstract class ParameterFromSet : GH_PersistentParam<GH_String>
    {
        public ParameterFromSet(GH_InstanceDescription desc) : base(desc) { }
        /// <summary>
        /// Each derived parameter supplies its own list of choices; every item it returns gets the
        /// shared click handler.
        /// </summary>
        public abstract List<ToolStripMenuItem> getMenu(EventHandler handler);
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override Guid ComponentGuid { get { return new Guid("{CCF16E69-CC9F-4476-A7C5-4CAAF62DBD70}"); } }

        /// <summary>
        /// The choices are placed between two separators ahead of the standard parameter menu
        /// items.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            EventHandler handler = new EventHandler(handler_MenuItemClick);
            menu.Items.Add(new ToolStripSeparator());
            foreach (var mi in getMenu(handler))
                menu.Items.Add(mi);
            menu.Items.Add(new ToolStripSeparator());
            base.AppendAdditionalMenuItems(menu);
        }
        internal void handler_MenuItemClick(object sender, EventArgs e)
        {
            ToolStripDropDownItem tsi = sender as ToolStripDropDownItem;
            // Persistent data is cleared first, so the parameter only ever holds the single value
            // just picked.
            PersistentData.Clear();
            string name = tsi.Text;
            // Picking "<None>" in any letter case stores an empty string instead of the label
            // text.
            if (string.Compare(name, "<None>", true) == 0)
                name = "";
            ClearData();
            this.PersistentData.Append(new GH_String(name));
            // Expiring with recompute starts a new solution so downstream components see the new
            // pick at once.
            ExpireSolution(true); // Kicks off the solution
        }

        /// <summary>
        /// Prompt for user input (this functionality occurs outside of a solution) when there are multiple values
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_String> values)
        {
            // Values are only set through the drop-down menu, so the standard prompt is always
            // cancelled.
            return GH_GetterResult.cancel;
        }
        /// <summary>
        /// Prompt for user input (this functionality occurs outside of a solution) when there is only one value
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_String value)
        {
            return GH_GetterResult.cancel;
        }
    }

    /// <summary>
    /// Parameter of region in library
    /// Don't use this component for anything but connecting to ggMaterialLibrary
    /// </summary>
    public class ParameterMaterialRegion : ParameterFromSet
    {
        public ParameterMaterialRegion() : base(new GH_InstanceDescription("MatLibRegion", "MatRegion", "MatLibRegion", ggGHConstants.Category, ggGHConstants.SubCategory)) { }
        public override List<ToolStripMenuItem> getMenu(EventHandler handler)
        {
            return ZenviNia.Structure.SAP.SAPMaterialLibrary.GenerateRegions(handler);
        }
        public override Guid ComponentGuid { get { return new Guid("f61b1f33-993f-43a9-8b0c-04bead6f2c8d"); } }
    }

    /// <summary>
    /// Parameter of material key in library
    /// Don't use this component for anything but connecting to ggMaterialLibrary
    /// </summary>
    public class ParameterMaterialNames : ParameterFromSet
    {
        private ggMaterialLibrary mComponent;
        public ParameterMaterialNames(ggMaterialLibrary component) : base(new GH_InstanceDescription("MatLibNames", "MatNames", "MatLibNames", ggGHConstants.Category, ggGHConstants.SubCategory))
        {
            mComponent = component;
        }
        public override List<ToolStripMenuItem> getMenu(EventHandler handler)
        {
            // Keys are listed for the region currently held by the owning library component, so
            // the menu follows the region chosen there.
            return ZenviNia.Structure.SAP.SAPMaterialLibrary.GenerateMaterialKeys(mComponent.mLibraryValue, handler);
        }
        public override Guid ComponentGuid { get { return new Guid("A44EE037-1D96-43A3-8C72-5F4D02870E43"); } }
    }
    #endregion
}
