/*
 * Grasshopper component that splits one ResultSet1dElementForces into separate outputs. IDs go out
 * as they are, while case, result and unit each go out as a one-item list. Positions and step
 * types become trees with one branch per member. Each of the six force and moment components also
 * becomes a tree with one branch per member, so value k of a branch lines up with position k of
 * the same member. Output order is fixed by RegisterOutputParams, and SolveInstance writes to
 * those indexes.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure.Results;

namespace ZenviNia.GH.Structure
{
	public class ggResult1dForcesDecompose : GH_Component
	{
		public ggResult1dForcesDecompose()
			: base("Decompose ResultSet1dForces", "ResultFM1d", "Decompose ResultSet1dForces", ggGHConstants.Category, ggGHConstants.SubCategoryResults )
		{ }
		public override GH_Exposure Exposure
		{
			// Places the component in the seventh exposure group of its subcategory.
			get { return Grasshopper.Kernel.GH_Exposure.septenary; }
		}
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("ResultSet1dForceMoment", "ResultSet1dForceMoment", "Force Moment Element Result", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			// Registration order sets the output indexes 0 to 11 that SolveInstance writes to.
			// Adding or reordering outputs shifts every later index.
			int paramIndex = pManager.AddIntegerParameter("ID", "ID", "Link Identifier", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("Case", "Case", "Load Case Name", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("Result", "Result", "Result Type", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("Unit", "Unit", "Unit of analysis result", GH_ParamAccess.list);
			paramIndex = pManager.AddNumberParameter("Position", "Position", "Position along link axis", GH_ParamAccess.list);
			paramIndex = pManager.AddTextParameter("StepType", "StepType", "Step Type in case of Pushover (returns Unknown when not applicable)", GH_ParamAccess.list);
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
			// Returns without setting any output when nothing is connected or the input can't be
			// read as this goo type.
			if (!DA.GetData(0, ref inResult)) return;
			ZenviNia.Structure.Results.ResultSet1dElementForces result = inResult.Value;
			DA.SetDataList(0, result.mIDs);
			// These three are single strings on the result, wrapped in one-item lists to match the
			// list-access outputs.
			DA.SetDataList(1, new List<GH_String>() { new GH_String(result.mCase) });
			DA.SetDataList(2, new List<GH_String>() { new GH_String(result.mResult) });
			DA.SetDataList(3, new List<GH_String>() { new GH_String(result.mUnit) });
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treePos = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_String> treeSteps = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_String>();
			// Each member's branch is this target path extended by the member index. For example,
			// with a target path of {0}, member 1 lands in {0;1}.
			GH_Path basePosPath=DA.ParameterTargetPath(4);
			// mStepTypes is indexed with the same counter, so it needs at least as many entries as
			// mPos or indexing throws.
			for (int memberIndex=0; memberIndex<result.mPos.Count; memberIndex++)
            {
				// ConvertAll wraps each double one to one, so the branch length equals that
				// member's number of stations.
				List < Grasshopper.Kernel.Types.GH_Number > strLocs = result.mPos[memberIndex].ConvertAll(x => new Grasshopper.Kernel.Types.GH_Number(x));
				List<Grasshopper.Kernel.Types.GH_String> strSteps = result.mStepTypes[memberIndex].ConvertAll(x => new Grasshopper.Kernel.Types.GH_String(x));

				Grasshopper.Kernel.Data.GH_Path path = basePosPath.AppendElement(memberIndex);
				treePos.AppendRange(strLocs, path);
				treeSteps.AppendRange(strSteps, path);

			}

			DA.SetDataTree(4, treePos);
			DA.SetDataTree(5, treeSteps);

			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeFX = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeFY = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeFZ = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeMXX = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeMYY = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number> treeMZZ = new Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_Number>();
			// Only mResultFx sets the member count. The other five component lists need at least n
			// entries, and their inner lists are expected to follow the stations in mPos.
			int n = result.mResultFx.Count;
			for (int i = 0; i < n; i++)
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
			// Outputs 6 to 11 receive the force and moment trees in the order FX, FY, FZ, MXX,
			// MYY, MZZ.
			DA.SetDataTree(6, treeFX);
			DA.SetDataTree(7, treeFY);
			DA.SetDataTree(8, treeFZ);
			DA.SetDataTree(9, treeMXX);
			DA.SetDataTree(10, treeMYY);
			DA.SetDataTree(11, treeMZZ);
		}


		/// <summary>
		/// Adds nothing to what the base class saves, so the component keeps no extra state in the
		/// file.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}
		/// <summary>
		/// Grasshopper finds this component in saved definitions by this GUID. Changing it would
		/// stop existing files from loading it.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("DF075598-7BA9-4A9E-A494-23079238ED61"); } }
		protected override System.Drawing.Bitmap Icon { get { return global::ZenviNia.Properties.Resources.ResultForceMomentDecompose; } }
	}
}
