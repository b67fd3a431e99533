/*
 * Defines five Grasshopper components that put structural analysis results on the canvas. The
 * first splits a global base reaction into its load case text, force vector, moment vector and
 * centre point. The second packs two booleans into a 2D results options object. The other three
 * share one pattern: each reads a list of area objects and a list of load aggregates, collects
 * boolean flags and an optional options object, then calls a pelnoVan factory once per aggregate.
 * Each result is wrapped as a GH_ResultsExtract, and the output list keeps the order of the
 * aggregates.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Gradient;
using GHIO = GH_IO.Serialization;
using ZenviNia.Structure;
using Rhino.Geometry.Collections;
using CSiAPIv1;

using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Results;
using ZenviNia.Structure;

using DBG = System.Diagnostics.Debug;

namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Takes one base reaction result and spreads its fields over four separate outputs.
	/// </summary>
	public class fensaNoResultGlobalReactionDecompose : GH_Component
	{
		public fensaNoResultGlobalReactionDecompose() : base(ggGHConstants.ComponentPrefix + "Result Global Reaction Decompose", "RGRD", "Returns Load Case and reaction component of global reaction", ggGHConstants.Category, ggGHConstants.SubCategory + "Result")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.septenary;

		/// <summary>
		/// A single generic item input, read in SolveInstance as a GH_ResultBaseReaction.
		/// </summary>
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter(StringResources.Get(-19010), StringResources.Get(-18995), StringResources.Get(-18993), GH_ParamAccess.item);
		}
		/// <summary>
		/// The outputs register as text (index 0), force vector (1), moment vector (2) and point
		/// (3). SolveInstance writes to these indices by number, so reordering them here changes
		/// which value lands where. The inner braces only group the two vector outputs and have no
		/// effect on the result.
		/// </summary>
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter(StringResources.Get(-18816), StringResources.Get(-18749), StringResources.Get(-18816), GH_ParamAccess.item);
			{
				pManager.AddVectorParameter(StringResources.Get(-18821), StringResources.Get(-18731), StringResources.Get(-18833), GH_ParamAccess.item);
				pManager.AddVectorParameter(StringResources.Get(-18842), StringResources.Get(-18860), StringResources.Get(-18858), GH_ParamAccess.item);
			}
			pManager.AddPointParameter(StringResources.Get(-18792), StringResources.Get(-18749), StringResources.Get(-18792), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_ResultBaseReaction input = null;
			// If the input is empty or cannot be read as a GH_ResultBaseReaction, no output is set
			// on this pass.
			if (DA.GetData(0, ref input))
			{
				ZenviNia.Structure.Results.ResultBaseReaction rbr = input.Value;
				DA.SetData(0, rbr.mCase);
				// The force components RX, RY and RZ become one vector. For example, RX=0, RY=0,
				// RZ=12.5 gives (0, 0, 12.5).
				DA.SetData(1, new Vector3d(rbr.RX, rbr.RY, rbr.RZ));
				// The moment components go into a second vector in the same way.
				DA.SetData(2, new Vector3d(rbr.MX, rbr.MY, rbr.MZ));
				DA.SetData(3, rbr.Centre);
			}
		}

		/// <summary>
		/// Write only defers to the base class, so no extra state is stored with the component.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}

		/// <summary>
		/// The GUID is rebuilt from resource text on every access. It must stay stable, because
		/// Grasshopper matches saved definitions to components by this id.
		/// </summary>
		public override Guid ComponentGuid => new Guid(StringResources.GetGuidText(-78990));

		protected override System.Drawing.Bitmap Icon => Properties.Resources.ResultGlobalReaction;
	}
	/// <summary>
	/// Builds a Results2DOption from two boolean inputs and wraps it so the result components below
	/// can take it as their optional options input.
	/// </summary>
	public class fensaNoResult2dOptions : GH_Component
	{
		public fensaNoResult2dOptions() : base(ggGHConstants.ComponentPrefix + "Result 2d Option", "R2O", "Results of derived quanties of 2d elements", ggGHConstants.Category, ggGHConstants.SubCategory + "Result")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.senary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddBooleanParameter(StringResources.Get(-19164), StringResources.Get(-19160), StringResources.Get(-19136), GH_ParamAccess.item, true);
			pManager.AddBooleanParameter(StringResources.Get(-22492), StringResources.Get(-22372), StringResources.Get(-22404), GH_ParamAccess.item, false);
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(StringResources.Get(-22381), StringResources.Get(-22326), StringResources.Get(-22381), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// These starting values match the registered defaults (true and false). They stand
			// whenever GetData finds nothing.
			bool midStrip = true, joinPlates = false;
			DA.GetData(0, ref midStrip);
			DA.GetData(1, ref joinPlates);
			// The two trailing arguments are always zero here, so this component only controls the
			// first two settings of the options object.
			GH_Results2dOptions res = new GH_Results2dOptions(new ZenviNia.Structure.Results.Results2DOption(midStrip, joinPlates, 0, 0));
			DA.SetData(0, res);
		}

		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}

		public override Guid ComponentGuid => new Guid(StringResources.GetGuidText(-22338));

		protected override System.Drawing.Bitmap Icon => Properties.Resources._0a53;
	}
	/// <summary>
	/// Projects forces onto 2D areas for every load aggregate, with eight boolean flags choosing
	/// which quantities the pelnoVan call produces.
	/// </summary>
	public class fensaNoResult2dProjForces : GH_Component
	{
		public fensaNoResult2dProjForces() : base(ggGHConstants.ComponentPrefix + "Result 2d Plate Forces", "R2PF", "Results of projected forces of 2d elements", ggGHConstants.Category, ggGHConstants.SubCategory + "Result + Beta")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.senary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			{
				int index = pManager.AddGenericParameter(StringResources.Get(-22320), StringResources.Get(-22378), StringResources.Get(-22320), GH_ParamAccess.list);
				// Graft mapping puts each incoming item on its own branch. With list access,
				// SolveInstance then runs once per branch pairing instead of once on the whole
				// list.
				pManager[index].DataMapping = GH_DataMapping.Graft;
			}
			{
				int index = pManager.AddGenericParameter(StringResources.Get(-22408), StringResources.Get(-22373), StringResources.Get(-22491), GH_ParamAccess.list);
				pManager[index].DataMapping = GH_DataMapping.Graft;
			}
			{
				pManager.AddBooleanParameter(StringResources.Get(-22437), StringResources.Get(-22437), StringResources.Get(-22359), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-18656), StringResources.Get(-18656), StringResources.Get(-18660), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-18700), StringResources.Get(-18700), StringResources.Get(-18704), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-18708), StringResources.Get(-18708), StringResources.Get(-18712), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-18964), StringResources.Get(-18964), StringResources.Get(-18968), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-18909), StringResources.Get(-18909), StringResources.Get(-18905), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-19159), StringResources.Get(-19159), StringResources.Get(-19163), GH_ParamAccess.item, false);
			}
			{
				pManager.AddBooleanParameter(StringResources.Get(-20198), StringResources.Get(-20198), StringResources.Get(-20226), GH_ParamAccess.item, false);
				pManager.AddGenericParameter(StringResources.Get(-12868), StringResources.Get(-12900), StringResources.Get(-12868), GH_ParamAccess.item);
			}
			// Index 10 is the eleventh registered input, the options object. This hard-coded index
			// must move if inputs are inserted before it.
			pManager[10].Optional = true;
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(StringResources.Get(-19142), StringResources.Get(-19163), StringResources.Get(-19142), GH_ParamAccess.item);
		}

		/// <summary>
		/// Holds the flags, area ids and options so that one instance method can act as the
		/// converter passed to ConvertAll.
		/// </summary>
		class Comp
		{
			public List<int> areas;
			public bool membranes, plateBending, shellBending, out13, out23, outMaxPrincipal, out33, outVonMises;
			public GH_Results2dOptions options;
			public Comp()
			{ }
			/// <summary>
			/// The last argument is true only when the aggregate is a load combination.
			/// </summary>
			public GH_ResultsExtract query(GH_LoadAggregate la)
			{
				// The aggregate's ID selects the case or combination. All other arguments come
				// unchanged from the fields set in SolveInstance.
				return new GH_ResultsExtract(pelnoVan.createResult2dProjectForces(areas, la.Value.ID, membranes, plateBending, shellBending, out13, out23, outMaxPrincipal, out33, outVonMises, options.Value, la is GH_LoadCaseCombo));
			}
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_SAPAreaGoo> input = new List<GH_SAPAreaGoo>();
			if (DA.GetDataList(0, input))
			{
				List<GH_LoadAggregate> cases = new List<GH_LoadAggregate>();
				if (DA.GetDataList(1, cases))
				{
					Comp c = new Comp();
					// The output flags are cleared before reading, so any input GetData cannot
					// read leaves its flag false.
					c.out13 = c.out23 = c.outMaxPrincipal = c.out33 = c.outVonMises = false;
					// Input indices 2 to 9 map in order to membranes, plateBending, shellBending,
					// out13, out23, outMaxPrincipal, out33 and outVonMises. This order must match
					// the registration order above.
					DA.GetData(2, ref c.membranes);
					DA.GetData(3, ref c.plateBending);
					DA.GetData(4, ref c.shellBending);
					DA.GetData(5, ref c.out13);
					DA.GetData(6, ref c.out23);
					DA.GetData(7, ref c.outMaxPrincipal);
					DA.GetData(8, ref c.out33);
					DA.GetData(9, ref c.outVonMises);
					// A fresh wrapper is made first. If the optional options input is unconnected,
					// GetData returns false and this default-constructed wrapper is what gets
					// passed on.
					c.options = new GH_Results2dOptions();
					DA.GetData(10, ref c.options);
					// OfType drops null entries from the list before each area's ID is read.
					c.areas = input.OfType<GH_SAPAreaGoo>().Select(x => x.Value.ID).ToList();
					// ConvertAll calls query once per load aggregate. Two aggregates therefore
					// give two extracts, in input order.
					List<GH_ResultsExtract> res = cases.ConvertAll(c.query);
					DA.SetDataList(0, res);
				}
			}
		}

		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}

		public override Guid ComponentGuid => new Guid(StringResources.GetGuidText(-78814));

		protected override System.Drawing.Bitmap Icon => Properties.Resources._0a53;
	}
	/// <summary>
	/// Same flow as the projected forces component, but it reads six boolean flags and calls the
	/// derived forces factory instead.
	/// </summary>
	public class fensaNoResult2dDerivedForces : GH_Component
	{
		public fensaNoResult2dDerivedForces() : base(ggGHConstants.ComponentPrefix + "Result 2d Derived Forces", "R2DF", "Results of derived forces of 2d elements", ggGHConstants.Category, ggGHConstants.SubCategory + "Result + Beta")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.senary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			{
				int index = pManager.AddGenericParameter(StringResources.Get(-12863), StringResources.Get(-12849), StringResources.Get(-12863), GH_ParamAccess.list);
				// Grafted like the area input, so each load aggregate can be paired with area
				// branches on its own solve.
				pManager[index].DataMapping = GH_DataMapping.Graft;
			}
			{
				int index = pManager.AddGenericParameter(StringResources.Get(-12869), StringResources.Get(-12808), StringResources.Get(-12859), GH_ParamAccess.list);
				pManager[index].DataMapping = GH_DataMapping.Graft;
			}
			{
				pManager.AddBooleanParameter(StringResources.Get(-12812), StringResources.Get(-12812), StringResources.Get(-12874), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-11776), StringResources.Get(-11776), StringResources.Get(-11763), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-11830), StringResources.Get(-11830), StringResources.Get(-11841), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-10714), StringResources.Get(-10714), StringResources.Get(-10726), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-10759), StringResources.Get(-10759), StringResources.Get(-10756), GH_ParamAccess.item, false);
			}
			{
				// Unlike the other inputs, this boolean's names are literal text rather than
				// resource lookups. Its value is read at index 7.
				pManager.AddBooleanParameter("Additional", "Additional", "Include additional results", GH_ParamAccess.item, false);
				pManager.AddGenericParameter(StringResources.Get(-10724), StringResources.Get(-10736), StringResources.Get(-10724), GH_ParamAccess.item);
			}
			// Index 8 is the options input. It follows the two lists, the five flags and the
			// Additional flag.
			pManager[8].Optional = true;
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(StringResources.Get(-3803), StringResources.Get(-56458), StringResources.Get(-56144), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_SAPAreaGoo> input = new List<GH_SAPAreaGoo>();
			if (DA.GetDataList(0, input))
			{
				List<GH_LoadAggregate> cases = new List<GH_LoadAggregate>();
				if (DA.GetDataList(1, cases))
				{
					// The flags are read from inputs 2 to 7 in registration order and passed
					// positionally in that same order.
					bool id = false, ic = false, ir = false, im = false, iv = false, ix = false;
					DA.GetData(2, ref id);
					DA.GetData(3, ref ic);
					DA.GetData(4, ref ir);
					DA.GetData(5, ref im);
					DA.GetData(6, ref iv);
					DA.GetData(7, ref ix);
					GH_Results2dOptions options = new GH_Results2dOptions();
					DA.GetData(8, ref options);
					// ConvertAll keeps one area ID per input item, in input order.
					List<int> areas = input.ConvertAll(x => x.Value.ID);
					// The capacity is preset to the number of aggregates, since exactly one
					// extract is added per aggregate.
					List<GH_ResultsExtract> res = new List<GH_ResultsExtract>(cases.Count);
					// Each aggregate's ID and its GH_LoadCaseCombo test select the case passed to
					// the derived forces call.
					for (int i = 0; i < cases.Count; i++)
						res.Add(new GH_ResultsExtract(pelnoVan.createResult2dDerivedForces(areas, cases[i].Value.ID, id, ic, ir, im, iv, ix, options.Value, cases[i] is GH_LoadCaseCombo)));
					DA.SetDataList(0, res);
				}
			}
		}

		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}

		public override Guid ComponentGuid => new Guid(StringResources.GetGuidText(-10692));

		protected override System.Drawing.Bitmap Icon => Properties.Resources._0a53;
	}
	/// <summary>
	/// Same flow again for projected stress, with five boolean flags and the projected stress
	/// factory.
	/// </summary>
	public class fensaNoResult2dProjStress : GH_Component
	{
		public fensaNoResult2dProjStress() : base(ggGHConstants.ComponentPrefix + "Result 2d Projected Stress", "R2PS", "Results of projected stress of 2d elements", ggGHConstants.Category, ggGHConstants.SubCategory + "Result + Beta")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.senary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			{
				int index = pManager.AddGenericParameter(StringResources.Get(-12894), StringResources.Get(-12842), StringResources.Get(-12894), GH_ParamAccess.list);
				pManager[index].DataMapping = GH_DataMapping.Graft;
			}
			{
				int index = pManager.AddGenericParameter(StringResources.Get(-10658), StringResources.Get(-10719), StringResources.Get(-10653), GH_ParamAccess.list);
				pManager[index].DataMapping = GH_DataMapping.Graft;
			}
			{
				pManager.AddBooleanParameter(StringResources.Get(-10675), StringResources.Get(-10675), StringResources.Get(-10815), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-9419), StringResources.Get(-9419), StringResources.Get(-9480), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-9463), StringResources.Get(-9463), StringResources.Get(-9427), GH_ParamAccess.item, false);
				pManager.AddBooleanParameter(StringResources.Get(-10923), StringResources.Get(-10923), StringResources.Get(-10919), GH_ParamAccess.item, false);
			}
			{
				pManager.AddBooleanParameter("Additional", "Additional", "Include additional results", GH_ParamAccess.item, false);
				pManager.AddGenericParameter(StringResources.Get(-10866), StringResources.Get(-10807), StringResources.Get(-10866), GH_ParamAccess.item);
			}
			// Index 7 is the options input. It follows the two lists, four flags and the
			// Additional flag.
			pManager[7].Optional = true;
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(StringResources.Get(-11730), StringResources.Get(-11741), StringResources.Get(-11730), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_SAPAreaGoo> input = new List<GH_SAPAreaGoo>();
			if (DA.GetDataList(0, input))
			{
				List<GH_LoadAggregate> cases = new List<GH_LoadAggregate>();
				if (DA.GetDataList(1, cases))
				{
					// Five flags are read from inputs 2 to 6. The fifth is the Additional toggle
					// registered with literal names.
					bool id = false, ic = false, ir = false, im = false, iv = false;
					DA.GetData(2, ref id);
					DA.GetData(3, ref ic);
					DA.GetData(4, ref ir);
					DA.GetData(5, ref im);
					DA.GetData(6, ref iv);
					GH_Results2dOptions options = new GH_Results2dOptions();
					DA.GetData(7, ref options);
					// The area IDs are gathered once and shared by every per-aggregate call below.
					List<int> areas = input.ConvertAll(x => x.Value.ID);
					List<GH_ResultsExtract> res = new List<GH_ResultsExtract>(cases.Count);
					// One stress extract is built per aggregate, in the same order as the
					// aggregates arrived.
					for (int i = 0; i < cases.Count; i++)
						res.Add(new GH_ResultsExtract(pelnoVan.createResult2dProjectStress(areas, cases[i].Value.ID, id, ic, ir, im, iv, options.Value, cases[i] is GH_LoadCaseCombo)));
					DA.SetDataList(0, res);
				}
			}
		}

		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}

		public override Guid ComponentGuid => new Guid(StringResources.GetGuidText(-11700));

		protected override System.Drawing.Bitmap Icon => Properties.Resources._0a53;
	}
}
