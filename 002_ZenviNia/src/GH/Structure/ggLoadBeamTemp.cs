/*
 * Grasshopper component that assigns a temperature load, whose kind is chosen from
 * StructLoadBeamTemp.TYPE, to a beam or to the beams of a StructList in a load case through
 * pelnoVan.allocateLoadBeamThermal. Load IDs are collected in mExistData, and ClearData deletes
 * those loads before the next solution.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using ZenviNia.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;
using ZenviNia.GH;
using StructLoads = ZenviNia.Structure.StructLoads;

using Rhino.Geometry;

namespace ZenviNia.GH.Structure
{
	public partial class ggLoadBeamTemp : ggGHComp
	{
		public ggLoadBeamTemp() : base(ggGHConstants.ComponentPrefix + "LoadBeamTemp", "LoadBeamTemp", "LoadBeamTemp", ggGHConstants.Category, ggGHConstants.SubCategory + "Load")	{}
		public override GH_Exposure Exposure{ get { return GH_Exposure.quinary; } }
		protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Load_Beam_Patch_16; } }
		
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
		
			pManager.AddGenericParameter("LoadCase", "LC", "LoadCase or String Name", GH_ParamAccess.item);
			pManager.AddGenericParameter("Structure", "e", "IStructure Element (Beam,Panel or Brace) or StructList", GH_ParamAccess.item);
			pManager.AddNumberParameter("Value", "Value", "Load Value assuming uniformly distributed loading", GH_ParamAccess.item);
			string[] names = Enum.GetNames(typeof(StructLoads.StructLoadBeamTemp.TYPE));
			// Type is an integer input with a named value for each TYPE enum member and a default
			// of 0. pManager[3] refers to this parameter, so it must be added before
			// AddNamedValues is called.
			pManager.AddIntegerParameter("Type", "Type", "Temperature change value or gradient\n" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
			ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, names);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("LoadBeamTemp", "LoadBeamTemp", "LoadBeamTemp Load", GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			IGH_Goo iel = null;
			GH_LoadCase gh_lc = null;
			if (!DA.GetData(0, ref gh_lc))
				return;
			if (!DA.GetData(1, ref iel))
				return;
			// Value is not checked for presence, so an unconnected value stays 0. It is passed on
			// without unit conversion.
			double value = 0;
			DA.GetData(2, ref value);
			StructLoads.StructLoadBeamTemp.TYPE type = StructLoads.StructLoadBeamTemp.TYPE.TEMP;
			int ityp = 0;
			// Type defaults to TEMP when no integer is supplied. A supplied integer is cast
			// directly to the enum.
			if (DA.GetData(3, ref ityp))
			{
				try { type = (StructLoads.StructLoadBeamTemp.TYPE)ityp; }
				catch (Exception) { }
			}

			// The beam test is an else-if, so a GH_List whose value is not a StructList skips the
			// beam branch and ends at the error message. An invalid beam or any other input also
			// ends there.
			if (iel is GH_List)
			{
				GH_List listItems = iel as GH_List;
				StructList list = listItems.Value as StructList;
				if (list != null)
				{
					if (list.mFrameIds.Count == 0)
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "StructList (" + list.Name +") must contain at least one Beam");
						return;
					}
					List<StructLoads.StructLoad> loads = pelnoVan.allocateLoadBeamThermal(list, (StructLoads.StructLoadCase)gh_lc.Value, type, value);
					mExistData.AddRange(loads.ConvertAll(new Converter<StructLoads.StructLoad, int>(delegate (StructLoads.StructLoad a) { return a.ID; })));
					DA.SetDataList(0, loads.ConvertAll(new Converter<StructLoads.StructLoad, GH_StructLoad>(delegate (StructLoads.StructLoad a) { return new GH_StructLoad(a); })));
					return;
				}
			}
			else if (iel is GH_StructBeam)
			{
				GH_StructBeam goo_beam = iel as GH_StructBeam;
				if (goo_beam.IsValid)
				{
					StructLoads.StructLoad loadBP = pelnoVan.allocateLoadBeamThermal(goo_beam.Value, (StructLoads.StructLoadCase)gh_lc.Value, type, value);
					mExistData.Add(loadBP.ID);
					DA.SetData(0, new GH_StructLoad(loadBP));
					return;
				}
			}
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input either single beam or StructList of beams");
		}

		/// <summary>
		/// Deletes the loads recorded in mExistData before clearing the record, so each solve
		/// starts without this component's earlier loads.
		/// </summary>
		public override void ClearData()
		{
			pelnoVan.clearLoads(mExistData);
			mExistData.Clear();
			base.ClearData();
		}
		public override Guid ComponentGuid { get { return new Guid("{C58B0601-BDBF-49F2-97F5-A7FE8BC80B38}"); } }
	}
}
