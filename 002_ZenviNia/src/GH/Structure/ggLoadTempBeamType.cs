/*
 * Persistent Grasshopper parameter that holds a beam temperature load type and is edited through a
 * custom drop-down menu instead of the usual prompts. Opening the menu seeds the editor with the
 * single stored value, or TEMP, and snapshots the current persistent data into m_old_options.
 * Enter replaces the data with the editor's value, Escape or Cancel restore the snapshot, and both
 * expire the solution. Closing the drop-down discards the snapshot. Prompt_Singular always
 * cancels, and Prompt_Plural accepts without changing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;
using Grasshopper.GUI.Base;

using ZenviNia.Structure;
using ZenviNia.SolviFen;
using ZenviNia.GH;
using StructLoads = ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
	public class ggLoadTempBeamType : GH_PersistentParam<GH_LoadTempBeamType>
	{
		/// <summary>
		/// Copy of the persistent data taken when the menu opens, used to undo edits on Escape or
		/// Cancel.
		/// </summary>
		protected List<GH_LoadTempBeamType> m_old_options = new List<GH_LoadTempBeamType>();
		public ggLoadTempBeamType() : base(new GH_InstanceDescription("Load Beam Temperature Type", "TBL", "Load Beam Temperature Type", ggGHConstants.Category, ggGHConstants.SubCategory)) { }

		public override Guid ComponentGuid { get { return new Guid("{b210ef00-079f-42dd-bce2-b269f2f9a7b3}"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Load_Beam_Thermal_Type_24x24; } }
		public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
		protected override ToolStripMenuItem Menu_CustomSingleValueItem()
		{
			ToolStripMenuItem item = new ToolStripMenuItem("Load Beam Temperature Type");
			var options = new Forms.LoadTempBeamTypeUI();
			// With zero or several stored values, the editor starts at TEMP.
			if (PersistentData.DataCount == 1)
				options.SetValue(PersistentData.get_FirstItem(true).Value);
			else
				options.SetValue(StructLoads.StructLoadBeamTemp.TYPE.TEMP);

			m_old_options = new List<GH_LoadTempBeamType>();
			foreach (var shape in PersistentData)
				m_old_options.Add(shape);
			Menu_AppendCustomItem(item.DropDown, options, Menu_OptionsKeyDown, true, 150, true);
			item.DropDownClosed += Menu_OptionsClosed;
			return item;
		}
		protected void Menu_OptionsClosed(object sender, EventArgs e)
		{
			m_old_options.Clear();
		}
		protected override GH_GetterResult Prompt_Plural(ref List<GH_LoadTempBeamType> values)
		{
			return GH_GetterResult.accept;
		}

		protected override GH_GetterResult Prompt_Singular(ref GH_LoadTempBeamType value)
		{
			value = new GH_LoadTempBeamType();
			return GH_GetterResult.cancel;
		}
		protected void Menu_OptionsKeyDown(GH_MenuCustomControl sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Cancel:
				case Keys.Escape:
					break;
				case Keys.Enter:
					PersistentData.Clear();
					PersistentData.Append(new GH_LoadTempBeamType(((Forms.LoadTempBeamTypeUI)sender.Control).GetValue()));
					ExpireSolution(true);
					return;
				// Other keys return without touching the data or re-solving.
				default:

					return;
			}
			PersistentData.Clear();
			if (m_old_options != null)
				PersistentData.AppendRange(m_old_options);
			ExpireSolution(true);
		}
	}
}
