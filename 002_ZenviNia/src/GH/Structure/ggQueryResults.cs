/*
 * Grasshopper components that turn structural nodes or beams, plus one or more load cases or
 * combinations, into results-extract objects built by pelnoVan. Each SolveInstance reads the
 * element list from input 0 and collects the element IDs. It then reads the load aggregates from
 * input 1 and creates one extract per aggregate, in input order, wrapping each in
 * GH_ResultsExtract before writing them to output 0. The global-reaction component takes no
 * elements and creates a single extract. No state is kept between solves, and when a required
 * input yields no data nothing is written to the outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Requests node displacement results for a set of nodes under each supplied load case or
	/// combination.
	/// </summary>
	public class ggQueryNodeDisp : GH_Component
	{   
		public ggQueryNodeDisp() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result Node Displacement", "QueryNodeDisp", "Query Node Displacement", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		/// <summary>
		/// Places the component in the fifth exposure group of its subcategory; all components here
		/// share this group.
		/// </summary>
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Flattening merges every branch of the incoming tree into one list, so nodes from
			// several branches go into a single extract rather than one per branch.
			pManager.AddGenericParameter("Nodes", "N", "Nodes", GH_ParamAccess.list);
			((Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[0]).DataMapping = GH_DataMapping.Flatten;
			pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("NodeDisp-Extract", "NodeDisp", "Node Displacement Extract", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_StructNode> gnodes = new List<GH_StructNode>();
			// GetDataList returns false when the input has no data, so the whole solve is skipped
			// and no output is set.
			if (DA.GetDataList(0, gnodes))
			{
				List<GH_LoadAggregate> lcs = new List<GH_LoadAggregate>();
				bool lo = DA.GetDataList(1, lcs);
				if (lo)
				{
					// IDs keep the order of the node input, so an extract lists nodes in the order
					// they were wired in.
					List<int> nodeIDs = new List<int>(gnodes.Count);
					for (int i = 0; i < gnodes.Count; i++)
						nodeIDs.Add(gnodes[i].Value.ID);
					List<GH_ResultsExtract> exts = new List<GH_ResultsExtract>(lcs.Count);
					// Two aggregates give two extracts. The last argument is true only when the
					// Grasshopper wrapper is a GH_LoadCaseCombo, which marks the ID as a
					// combination's ID rather than a plain load case's.
					for (int i = 0; i < lcs.Count; i++)
						exts.Add(new GH_ResultsExtract(pelnoVan.createResultNodeDisp(nodeIDs, lcs[i].Value.ID, lcs[i] is GH_LoadCaseCombo)));
					DA.SetDataList(0, exts);
				}
			}
		}
		/// <summary>
		/// The GUID is parsed from text returned by StringResources for the given number. It must
		/// not change, or saved definitions will no longer find this component.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(55684)); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thf; } }
	}
	/// <summary>
	/// Requests nodal reaction forces, one extract per load case or combination.
	/// </summary>
	public class ggQueryNodeReactF : GH_Component
	{   
		public ggQueryNodeReactF() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result Node Reaction F", "QueryNodeReactF", "Query Node Reaction Forces", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Nodes", "N", "Nodes", GH_ParamAccess.list);
			((Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[0]).DataMapping = GH_DataMapping.Flatten;
			pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Reactions-Extract", "Reactions", "Reactions Extract", GH_ParamAccess.list); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_StructNode> gnodes = new List<GH_StructNode>();
			if (DA.GetDataList(0, gnodes))
			{
				List<GH_LoadAggregate> lcs = new List<GH_LoadAggregate>();
				bool lo = DA.GetDataList(1, lcs);
				if (lo)
				{
					// ConvertAll gives the same order-preserving ID list as the explicit loops in
					// the sibling components.
					List<int> nodeIDs = gnodes.ConvertAll(new Converter<GH_StructNode, int>((x) => { return x.Value.ID; }));
					List<GH_ResultsExtract> exts = new List<GH_ResultsExtract>(lcs.Count);
					for (int i = 0; i < lcs.Count; i++)
					{
						// This component passes the aggregate's Name, not its ID, to pelnoVan. It
						// decides whether the aggregate is a combination by testing the model
						// object against StructLoadCaseCombination, not by testing the wrapper
						// type.
						StructLoadAggregate la = lcs[i].Value;
						bool comb = la is StructLoadCaseCombination;
						exts.Add(new GH_ResultsExtract(pelnoVan.createResultNodeReactionF(nodeIDs, la.Name, comb)));
					}
					DA.SetDataList(0, exts);
				}
			}
		}
		/// <summary>
		/// Only defers to the base serializer; this component saves no state of its own.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(55877)); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thf; } }
	}
	/// <summary>
	/// Requests nodal accelerations. Apart from the pelnoVan factory it calls, this follows the
	/// same steps as the displacement query.
	/// </summary>
	public class ggQueryNodeAcceleration : GH_Component
	{   
		public ggQueryNodeAcceleration() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result Node Acceleration", "QueryNodeAcceleration", "Query Node Accelerations", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Nodes", "N", "Nodes", GH_ParamAccess.list);
			((Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[0]).DataMapping = GH_DataMapping.Flatten;
			pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Accelerations-Extract", "Acceleration", "Acceleration Extract", GH_ParamAccess.list); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_StructNode> gnodes = new List<GH_StructNode>();
			if (DA.GetDataList(0, gnodes))
			{
				List<GH_LoadAggregate> lcs = new List<GH_LoadAggregate>();
				bool lo = DA.GetDataList(1, lcs);
				if (lo)
				{
					List<int> nodeIDs = new List<int>(gnodes.Count);
					for (int i = 0; i < gnodes.Count; i++)
						nodeIDs.Add(gnodes[i].Value.ID);
					List<GH_ResultsExtract> exts = new List<GH_ResultsExtract>(lcs.Count);
					for (int i = 0; i < lcs.Count; i++)
						exts.Add(new GH_ResultsExtract(pelnoVan.createResultNodeAcceleration(nodeIDs, lcs[i].Value.ID, lcs[i] is GH_LoadCaseCombo)));
					DA.SetDataList(0, exts);
				}
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(52297)); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thf; } }
	}
	/// <summary>
	/// Requests nodal velocities for each supplied load case or combination, built the same way as
	/// the acceleration query.
	/// </summary>
	public class ggQueryNodeVelocity : GH_Component
	{
		public ggQueryNodeVelocity() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result Node Velocity", "QueryNodeVelocity", "Query Node Velocity", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Nodes", "N", "Nodes", GH_ParamAccess.list);
			((Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[0]).DataMapping = GH_DataMapping.Flatten;
			pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Velocity-Extract", "Velocity", "Velocity Extract", GH_ParamAccess.list); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_StructNode> gnodes = new List<GH_StructNode>();
			if (DA.GetDataList(0, gnodes))
			{
				List<GH_LoadAggregate> lcs = new List<GH_LoadAggregate>();
				bool lo = DA.GetDataList(1, lcs);
				if (lo)
				{
					List<int> nodeIDs = new List<int>(gnodes.Count);
					for (int i = 0; i < gnodes.Count; i++)
						nodeIDs.Add(gnodes[i].Value.ID);
					List<GH_ResultsExtract> exts = new List<GH_ResultsExtract>(lcs.Count);
					for (int i = 0; i < lcs.Count; i++)
						exts.Add(new GH_ResultsExtract(pelnoVan.createResultNodeVelocity(nodeIDs, lcs[i].Value.ID, lcs[i] is GH_LoadCaseCombo)));
					DA.SetDataList(0, exts);
				}
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(47771)); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thf; } }
	}
	/// <summary>
	/// Requests the summed reaction of the whole model for one load case or combination, so no node
	/// input exists.
	/// </summary>
	public class ggQueryGlobalReaction : GH_Component
	{
		public ggQueryGlobalReaction() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result Global Reactions", "QueryGlobalReaction", "Query Global Reactions", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item); }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Reactions-Extract", "Reactions", "Reactions Extract", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_LoadAggregate lo = null;
			// GetData returns false when nothing is connected, which leaves the output empty.
			if (DA.GetData(0, ref lo))
			{
				StructLoadAggregate la = lo.Value;
				// The combination flag comes from the wrapper type, while the load is identified
				// by its Name as in the reaction-force query.
				bool comb = lo is GH_LoadCaseCombo;
				DA.SetData(0, new GH_ResultsExtract(pelnoVan.createResultGlobalReaction(la.Name, comb)));
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(46225)); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thf; } }
	}
	/// <summary>
	/// Requests nodal reaction moments. Like the reaction-force query, it checks the model object's
	/// type for the combination flag, but it passes the aggregate's ID rather than its Name.
	/// </summary>
	public class ggQueryNodeReactM : GH_Component
	{
		public ggQueryNodeReactM() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result Node Reaction M", "QueryNodeReactM", "Query Node Reaction Moments", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Nodes", "N", "Nodes", GH_ParamAccess.list);
			((Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[0]).DataMapping = GH_DataMapping.Flatten;
			pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("ReactionsM-Extract", "ReactionsM", "Moment Reactions Extract", GH_ParamAccess.list); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_StructNode> gnodes = new List<GH_StructNode>();
			if (DA.GetDataList(0, gnodes))
			{
				List<GH_LoadAggregate> lcs = new List<GH_LoadAggregate>();
				bool lo = DA.GetDataList(1, lcs);
				if (lo)
				{
					List<int> nodeIDs = gnodes.ConvertAll(new Converter<GH_StructNode, int>((x) => { return x.Value.ID; }));
					List<GH_ResultsExtract> exts = new List<GH_ResultsExtract>(lcs.Count);
					for (int i = 0; i < lcs.Count; i++)
					{
						StructLoadAggregate la = lcs[i].Value;
						bool comb = la is StructLoadCaseCombination;
						exts.Add(new GH_ResultsExtract(pelnoVan.createResultNodeReactionM(nodeIDs, la.ID, comb)));
					}
					DA.SetDataList(0, exts);
				}
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(46378)); } }
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thf; } }
	}
	/// <summary>
	/// Requests internal forces of beams, letting the user choose which force and moment components
	/// to include.
	/// </summary>
	public class ggQuery1dForce : GH_Component
	{
		/// <summary>
		/// The description string states that the intermediate option is not working; the flag is
		/// still read and passed on below.
		/// </summary>
		public ggQuery1dForce() : base(ggGHConstants.ComponentPrefix + ".Query[Orwin42].Result 1D-Forces", "Query1dForce", "Query1dForce - Intermediate Results currently not working.", ggGHConstants.Category, ggGHConstants.SubCategoryResults) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Flattened like the node inputs, so all beams in a tree become one ID list per
			// extract.
			pManager.AddGenericParameter("Beams", "S1d", "StructBeams", GH_ParamAccess.list);
			((Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[0]).DataMapping = GH_DataMapping.Flatten;
			pManager.AddGenericParameter("Load Case/Combo", "LO", "StructLoadCase or StructCombo", GH_ParamAccess.item);
			// Each component toggle defaults to false, so with nothing wired in, every component
			// is passed as unselected.
			pManager.AddBooleanParameter("Nx", "Nx", "Nx", GH_ParamAccess.item, false);
			pManager.AddBooleanParameter("Vy", "Vy", "Vy", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Vz", "Vz", "Vz", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Mx", "Mx", "Mx", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("My", "My", "My", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Mz", "Mz", "Mz", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Max", "Max", "Max", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Intermediate", "Inter", "Intermediate", GH_ParamAccess.item, false);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Forces-Extract", "Forces", "Force Extract", GH_ParamAccess.item); }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<GH_StructBeam> gbeams = new List<GH_StructBeam>();
			if (DA.GetDataList(0, gbeams))
			{
				List<GH_LoadAggregate> lcs = new List<GH_LoadAggregate>();
				if (DA.GetDataList(1, lcs))
				{
					List<int> beamIDs = gbeams.ConvertAll(new Converter<GH_StructBeam, int>((x) => { return x.Value.ID; }));
					// The locals start false, so a failed GetData leaves the matching component
					// off rather than holding stale data.
					bool nx = false, vy = false, vz = false, mx = false, my = false, mz = false;
					DA.GetData(2, ref nx);
					DA.GetData(3, ref vy);
					DA.GetData(4, ref vz);
					DA.GetData(5, ref mx);
					DA.GetData(6, ref my);
					DA.GetData(7, ref mz);
					// The Max flag goes to the Results1DOption constructor, while the Intermediate
					// flag is assigned to mIntermediate only after construction.
					bool max = false, intermediate = false;
					DA.GetData(8, ref max);
					Results1DOption opt = new Results1DOption(max);
					DA.GetData(9, ref intermediate);
					opt.mIntermediate = intermediate;
					// One option object and the same six flags are shared by every extract; only
					// the aggregate ID and its combination flag vary per load case.
					List<GH_ResultsExtract> exts = lcs.ConvertAll(x => new GH_ResultsExtract(pelnoVan.createResultForce1d(beamIDs, x.Value.ID, nx, vy, vz, mx, my, mz, opt, x is GH_LoadCaseCombo)));
					DA.SetDataList(0, exts);
				}
			}
		}
		public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
		public override Guid ComponentGuid { get { return new Guid(StringResources.GetGuidText(45492)); } }
		/// <summary>
		/// Uses a different icon resource from the node-based queries above.
		/// </summary>
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgw; } }
	}
}
