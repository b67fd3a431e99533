/*
 * Older Grasshopper component that splits a ResultSet1dElementForces the same way, but without a
 * StepType output. The six force and moment trees therefore sit at outputs 5 to 10. It shows IDs
 * and single-item case, result and unit lists. Positions become a tree with one branch per member,
 * and each force or moment component becomes a tree with one branch per member. It stays
 * registered under its own GUID so that existing definitions which use it still load.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace ZenviNia.GH.Structure
{
	public class ggResult1dForcesDecompose_OBSOLETE : GH_Component
	{
		public ggResult1dForcesDecompose_OBSOLETE()
			: base("Decompose (Obsolete) ResultSet1dForces", "(Obsolete)ResultFM1d", "Decompose ResultSet1dForces - Obsolete replace by ResultFM1d", ggGHConstants.Category, ggGHConstants.SubCategoryResults )
		{ }
		public override GH_Exposure Exposure
		{
			// Hidden exposure keeps the component off the toolbar while saved definitions can
			// still create it.
			get { return Grasshopper.Kernel.GH_Exposure.hidden; }
		}
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("ResultSet1dForceMoment", "ResultSet1dForceMoment", "Force Moment Element Result", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			// Registration order sets the output indexes 0 to 10 used in SolveInstance. There is
			// no StepType slot, so Force X is index 5 here rather than 6.
			int paramIndex = pManager.AddIntegerParameter("ID", "ID", "Link Identifier", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("Case", "Case", "Load Case Name", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("Result", "Result", "Result Type", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("Unit", "Unit", "Unit of analysis result", GH_ParamAccess.list);
			paramIndex = pManager.AddNumberParameter("Position", "Position", "Position along link axis", GH_ParamAccess.list);
			paramIndex = pManager.AddNumberParameter("Force X", "Force X", "Force along Local X-axis", GH_ParamAccess.item);
			paramIndex = pManager.AddNumberParameter("Force Y", "Force Y", "Force along Local Y-axis", GH_ParamAccess.item);
			paramIndex = pManager.AddNumberParameter("Force Z", "Force Z", "Force along Local Z-axis", GH_ParamAccess.item);
			paramIndex = pManager.AddNumberParameter("Moment XX", "Moment XX", "Moment about Local X-axis", GH_ParamAccess.item);
			paramIndex = pManager.AddNumberParameter("Moment YY", "Moment YY", "Moment about Local Y-axis", GH_ParamAccess.item);
			paramIndex = pManager.AddNumberParameter("Moment ZZ", "Moment ZZ", "Moment about Local Z-axis", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_ResultSet1dElementForces inResult = null;
			// Returns without setting outputs when no input is connected or it can't be read as
			// this goo type.
			if (!DA.GetData(0, ref inResult)) return;
			ZenviNia.Structure.Results.ResultSet1dElementForces result = inResult.Value;

			DA.SetDataList(0, result.mIDs);
			// Case, result and unit are single strings, each wrapped in a one-item list for the
			// list-access outputs.
			DA.SetDataList(1, new List<GH_String>() { new GH_String(result.mCase) });
			DA.SetDataList(2, new List<GH_String>() { new GH_String(result.mResult) });
			DA.SetDataList(3, new List<GH_String>() { new GH_String(result.mUnit) });
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treePos = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			// This counter numbers the position branches and is reset and reused as the loop index
			// for the force trees.
			int i = 0;
			GH_Path path = DA.ParameterTargetPath(4);
			// Each member's positions become a branch at the target path plus the member index.
			// For example, with path {0}, the third member goes to {0;2}.
			foreach (List<double> b in result.mPos)
			{
				// Sized to the member's station count, with each double wrapped one to one.
				List<Grasshopper.Kernel.Types.GH_Number> parts = new List<Grasshopper.Kernel.Types.GH_Number>(b.Count);
				for (int i1 = 0; i1 < b.Count; i1++)
					parts.Add(new Grasshopper.Kernel.Types.GH_Number(b[i1]));
				treePos.AppendRange(parts, path.AppendElement(i));
				i++;
			}
			DA.SetDataTree(4, treePos);
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeFX = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeFY = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeFZ = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeMXX = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeMYY = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeMZZ = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			// The member count comes from mResultFx alone. The other five component lists need at
			// least n entries or indexing throws.
			int n = result.mResultFx.Count;
			// Reassigning i to 0 starts the member numbering over for the force trees, matching
			// the position branch indexes.
			for (i = 0; i < n; i++)
			{
				List<Grasshopper.Kernel.Types.GH_Number> fx = result.mResultFx[i].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				List<Grasshopper.Kernel.Types.GH_Number> fy = result.mResultFy[i].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				List<Grasshopper.Kernel.Types.GH_Number> fz = result.mResultFz[i].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				List<Grasshopper.Kernel.Types.GH_Number> mxx = result.mResultMxx[i].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				List<Grasshopper.Kernel.Types.GH_Number> myy = result.mResultMyy[i].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				List<Grasshopper.Kernel.Types.GH_Number> mzz = result.mResultMzz[i].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				treeFX.AppendRange(fx, DA.ParameterTargetPath(5).AppendElement(i));
				treeFY.AppendRange(fy, DA.ParameterTargetPath(6).AppendElement(i));
				treeFZ.AppendRange(fz, DA.ParameterTargetPath(7).AppendElement(i));
				treeMXX.AppendRange(mxx, DA.ParameterTargetPath(8).AppendElement(i));
				treeMYY.AppendRange(myy, DA.ParameterTargetPath(9).AppendElement(i));
				treeMZZ.AppendRange(mzz, DA.ParameterTargetPath(10).AppendElement(i));

			}
			// Outputs 5 to 10 receive FX, FY, FZ, MXX, MYY and MZZ in that order.
			DA.SetDataTree(5, treeFX);
			DA.SetDataTree(6, treeFY);
			DA.SetDataTree(7, treeFZ);
			DA.SetDataTree(8, treeMXX);
			DA.SetDataTree(9, treeMYY);
			DA.SetDataTree(10, treeMZZ);
		}
		/// <summary>
		/// Saves only what the base class writes.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}
		/// <summary>
		/// Distinct from the replacement component's GUID, so both can exist side by side in one
		/// definition.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("61532FCC-909A-4157-B861-56CAE939EB89"); } }
		protected override System.Drawing.Bitmap Icon { get { return global::ZenviNia.Properties.Resources.ResultForceMomentDecompose; } }
	}
}
