/*
 * Grasshopper component that creates patch loads on a single beam or on the beams of a StructList
 * within a given load case. SolveInstance reads the inputs, scales positive distances from CAD
 * units, applies the chosen force-per-length unit factor, and passes everything to
 * pelnoVan.allocateLoadBeamPatch. The IDs of every load it allocates are kept in mExistData.
 * ClearData removes those loads before the next solution, so repeated solves do not pile up loads
 * in the model.
 */
using System;
using System.Collections.Generic;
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
	public partial class ggLoadBeamPatch : ggGHComp
	{
		public ggLoadBeamPatch() : base(ggGHConstants.ComponentPrefix + "LoadBeamPatch", "LoadBeamPatch", "LoadBeamPatch", ggGHConstants.Category, ggGHConstants.SubCategory + "Load")	{}
		public override GH_Exposure Exposure{ get { return GH_Exposure.quinary; } }
		protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Load_Beam_Patch_16; } }
		
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
		
			pManager.AddGenericParameter("LoadCase", "LC", "LoadCase or String Name", GH_ParamAccess.item);
			pManager.AddGenericParameter("Structure", "e", "IStructure Element (Beam,Panel or Brace) or StructList", GH_ParamAccess.item);
			pManager.AddNumberParameter("DistanceStart", "DS", "Distance to Load Beam Start", GH_ParamAccess.item, 0.0);
			pManager.AddNumberParameter("Xa", "Xa", "Precise location if Load Beam Start.  Specify Both Xa and Xb for a specific load location", GH_ParamAccess.item);
			pManager.AddNumberParameter("Xb", "Xb", "Precise location if Load Beam End.  Specify Both Xa and Xb for a specific load location", GH_ParamAccess.item, -1);
			pManager.AddNumberParameter("Value", "Value", "Load Value assuming uniformly distributed loading", GH_ParamAccess.item);
			
			// Index 5 is the Value input, so it may be left unconnected.
			pManager[5].Optional = true;
			// Direction is an integer parameter whose named values come from the DIRECTION enum,
			// and its stored default is Z.
			ParameterDirection ap = new ParameterDirection();
			ap.SetPersistentData(new GH_Direction( DIRECTION.Z ));
			string[] names = Enum.GetNames(typeof(DIRECTION));
			ggGHBasic.AddNamedValues(ap, names);
			pManager.AddParameter(ap, "Direction", "Dir", "Load direction if bool F (Force) true, otherwise incident to surface if false.\n" + ggGHBasic.createOptionString(names), GH_ParamAccess.item);
			pManager.AddBooleanParameter("Projected", "P", "Load value is per unit of Projected Length. Not per horizontal projection, but along plane incident to direction of loading", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("Local", "L", "Load Local Axis.  If false then Global axis regardless of Axis parameter", GH_ParamAccess.item, false);
			ParameterForcePerLength param = new ParameterForcePerLength();
			param.SetPersistentData(1);
			ggGHBasic.AddNamedValues(param, Enum.GetNames(typeof(Units.ForcePerLength)));
			pManager.AddParameter(param, "Unit", "U", "Force per unit length", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("LoadBeamPatch", "LoadBeamPatch", "LoadBeamPatch", GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			IGH_Goo iel = null;
			GH_LoadCase gh_lc = null;
			if (!DA.GetData(0, ref gh_lc))
				return;
			if (!DA.GetData(1, ref iel))
				return;
			double ds = 0, x2 = -1;
			DA.GetData(2, ref ds);
			DA.GetData(4, ref x2);
			double x = 0;
			if (!DA.GetData(3, ref x))
				return;
			double value = x;
			DA.GetData(5, ref value);
			// The remaining inputs are read with a running index that starts at Direction (6), so
			// it must stay in step with the registration order above. The variable type is reused
			// for both the direction integer and the unit integer.
			int index = 6;
			int type = 0;
			DIRECTION dir = DIRECTION.Z;
			if (DA.GetData(index++, ref type))
			{
				try { dir = (DIRECTION)type; }
				catch (Exception) { }
			}
			bool p = false, l = false;
			DA.GetData(index++, ref p);
			DA.GetData(index++, ref l);
			Units.ForcePerLength u = Units.ForcePerLength.KiloNewtonPerMetre;
			if (DA.GetData(index++, ref type))
			{
				try { u = (Units.ForcePerLength)type; }
				catch (Exception) { }
			}

			// NewtonPerMetre keeps a factor of 1, and any other unit takes its factor from Units.
			// Distances are multiplied by the CAD scale only when positive, so zero and the Xb
			// default of -1 reach the allocator unchanged. For example, ds = 2 with a scale of
			// 1000 becomes 2000, while x2 = -1 stays -1.
			double factor = 1.0, scale = SolviFen.SolviFen.mScaleFromCAD;
			if (u != Units.ForcePerLength.NewtonPerMetre)
				factor = Units.getForcePerLengthUnitFactor(u);

			// A StructList with no beams is rejected with an error. Otherwise the returned loads
			// are output as a list, and their IDs are recorded for ClearData.
			if(iel is GH_List)
			{
				GH_List listItems = iel as GH_List;
				StructList list = listItems.Value as StructList;
				if (list != null)
				{
					if (list.mFrameIds.Count == 0)
					{
						AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "StructList (" + list.Name + ") must contain at least one Beam");
						return;
					}
					List<StructLoads.StructLoad> gh = pelnoVan.allocateLoadBeamPatch(listItems.Value as StructList, (StructLoads.StructLoadCase)gh_lc.Value, l ? StructLoads.AxisReference.LOCAL : StructLoads.AxisReference.GLOBAL, dir, ds <= 0 ? ds : scale * ds, factor * x, x2 <= 0 ? x2 : scale * x2, factor * value, p);
					mExistData.AddRange(gh.ConvertAll(new Converter<StructLoads.StructLoad, int>(delegate (StructLoads.StructLoad a) { return a.ID; })));
					DA.SetDataList(0, gh.ConvertAll(new Converter<StructLoads.StructLoad, GH_StructLoad>(delegate (StructLoads.StructLoad a) { return new GH_StructLoad(a); })));
					return;
				}
			}
			// A valid beam yields one load, and an invalid beam reports an error. Input that is
			// neither a StructList nor a beam returns with no output and no message.
			if (iel is GH_StructBeam)
			{
				GH_StructBeam goo_beam = iel as GH_StructBeam;
				if (goo_beam.IsValid)
				{
					StructLoads.StructLoad loadBP = pelnoVan.allocateLoadBeamPatch(goo_beam.Value, (StructLoads.StructLoadCase)gh_lc.Value, l ? StructLoads.AxisReference.LOCAL : StructLoads.AxisReference.GLOBAL, dir, ds <= 0 ? ds : scale * ds, factor * x, x2 <= 0 ? x2 : scale * x2, factor * value, p);
					GH_StructLoad load = new GH_StructLoad(loadBP);
					mExistData.Add(loadBP.ID);
					DA.SetData(0, load);
					return;
				}
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input either single beam or StructList of beams");
			}
		}

		/// <summary>
		/// Deletes the loads this component allocated, using the recorded IDs, before forgetting
		/// them. Clearing mExistData first would leave those loads in the model.
		/// </summary>
		public override void ClearData()
		{
			pelnoVan.clearLoads(mExistData);
			mExistData.Clear();
			base.ClearData();
		}
		public override Guid ComponentGuid { get { return new Guid("{7157476e-f9f9-4ff0-bb97-b5455948055b}"); } }
	}
}
