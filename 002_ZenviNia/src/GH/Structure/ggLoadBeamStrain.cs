/*
 * Grasshopper component that applies a strain load with one numeric value to a single beam or to
 * the beams of a StructList in a given load case, through pelnoVan.allocateLoadBeamStrain. The ID
 * of every allocated load is stored in mExistData, so ClearData can remove those loads before the
 * next solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using ZenviNia.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;
using ZenviNia.GH;
using StructLoads = ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
	public partial class ggLoadBeamStrain : ggGHComp
	{
		public ggLoadBeamStrain() : base(ggGHConstants.ComponentPrefix + "LoadBeamStrain", "LoadBeamStrain", "LoadBeamStrain", ggGHConstants.Category, ggGHConstants.SubCategory + "Load")	{}
		public override GH_Exposure Exposure{ get { return GH_Exposure.quinary; } }
		protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Load_Beam_Patch_16; } }
		
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
		
			pManager.AddGenericParameter("LoadCase", "LC", "LoadCase or String Name", GH_ParamAccess.item);
			pManager.AddGenericParameter("Structure", "e", "IStructure Element (Beam,Panel or Brace) or StructList", GH_ParamAccess.item);
			pManager.AddNumberParameter("Value", "Value", "Load Value assuming uniformly distributed loading", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("LoadBeamStrain", "LoadBeamStrain", "LoadBeamStrain Load", GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			IGH_Goo host = null;
			GH_LoadCase gh_lc = null;
			if (!DA.GetData(0, ref gh_lc))
				return;
			if (!DA.GetData(1, ref host))
				return;
			// All three inputs are required. The value is read as a GH_Number and passed on
			// without unit conversion.
			GH_Number gh_num = null;
			if (!DA.GetData(2, ref gh_num))
				return;

			// A StructList with no beams is rejected. Otherwise each returned load is recorded by
			// ID and wrapped for the output list in a single pass.
			if(host is GH_List)
			{
				GH_List listItems = host as GH_List;
				StructList list = listItems.Value as StructList;
				if (list != null)
				{
					if (list.mFrameIds.Count == 0)
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "StructList (" + list.Name +") must contain at least one Beam");
						return;
					}
					List<StructLoads.StructLoad> loads = pelnoVan.allocateLoadBeamStrain(list, (StructLoads.StructLoadCase)gh_lc.Value, gh_num.Value);
					List<GH_StructLoad> gh = new List<GH_StructLoad>(loads.Count);
					for(int i = 0; i < loads.Count; i++)
					{
						mExistData.Add(loads[i].ID);
						gh.Add(new GH_StructLoad(loads[i]));
					}
					DA.SetDataList(0, gh);
					return;
				}
			}
			// Anything else falls through to the error message below, including a list whose value
			// is not a StructList and an invalid beam.
			if (host is GH_StructBeam)
			{
				GH_StructBeam goo_beam = host as GH_StructBeam;
				if (goo_beam.IsValid)
				{
					StructLoads.StructLoad loadBP = pelnoVan.allocateLoadBeamStrain(goo_beam.Value, (StructLoads.StructLoadCase)gh_lc.Value, gh_num.Value);
					GH_StructLoad load = new GH_StructLoad(loadBP);
					mExistData.Add(loadBP.ID);
					DA.SetData(0, load);
					return;
				}
			}
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input either single beam or StructList of beams");
		}

		/// <summary>
		/// Removes the previously allocated loads by ID before emptying the ID record and running
		/// the base clear.
		/// </summary>
		public override void ClearData()
		{
			pelnoVan.clearLoads(mExistData);
			mExistData.Clear();
			base.ClearData();
		}
		public override Guid ComponentGuid { get { return new Guid("{9081d982-3e5f-4ab1-ba13-cd83d509c6d5}"); } }
	}
}
