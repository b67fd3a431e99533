/*
 * Builds a Grasshopper component that gathers ASCE 7-16 auto seismic inputs and outputs a
 * SAPLoadPatternAutoSeismicASCE716 wrapped in a GH_LoadCase. RegisterInputParams fixes the order
 * of eighteen inputs, and SolveInstance reads them back by the same indices, so the two methods
 * must change together. Each solve registers the new pattern with pelnoVan and stores its ID in
 * mExistData. ClearData releases those IDs before the base clear, so allocations from earlier
 * solves are dropped whenever the component's data is cleared.
 */
using System;

namespace ZenviNia.GH.Structure {
    /// <summary>
    /// Component for creating an ASCE Auto Seismic load pattern
    /// </summary>
	public class ggLoadPatternAutoSeismicASCE716 : ggGHComp {
		public ggLoadPatternAutoSeismicASCE716()
			: base(ggGHConstants.ComponentPrefix + ": Auto Seismic ASCE 7-16", "SL-ASCE7-16", "Create Auto Seismic Load Pattern per ASCE 7-16", ggGHConstants.Category, ggGHConstants.SubCategory) { }
		public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.primary; } }
		/// <summary>
		/// Inputs are indexed 0 to 17 in registration order. Param(3), Param(4) and Param(15) below
		/// point at the integer inputs just added, so inserting a parameter earlier shifts these
		/// indices and also the reads in SolveInstance.
		/// </summary>
		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager) {
			pManager.AddTextParameter("Name", "Nm", "Name of Load Pattern", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddBooleanParameter("ExtraCalc", "XC", "Extra Calculation (must follow 12.8.6.1, 12.8.6.2, and 12.8.6.3", Grasshopper.Kernel.GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Factor", "F", "Scalar multiplied by mass when generating seismic forces", Grasshopper.Kernel.GH_ParamAccess.item, 0.05);
            // The integer input takes its name from the first CtType name, and AddNamedValues
            // attaches every name to it, so renaming that enum member renames the input.
            string[] names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.CtType));
            pManager.AddIntegerParameter(names[0], names[0], "CtType" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager.Param(3) as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // names now holds the PeriodFlag names, and inputs 4 to 7 take their names from
            // entries of this array rather than from CtType.
            names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.PeriodFlag));
            pManager.AddIntegerParameter(names[1], names[1], "PeriodFlag" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager.Param(4) as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddNumberParameter(names[2], names[2], "Period", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(names[0] + "x", names[0] + "x", "Additional eccentricity at diaphragm X", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(names[0] + "y", names[0] + "y", "Additional eccentricity at diaphragm Y", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("R", "R", "Response modification factor", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("I", "I", "Occupancy Importance Factor I", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("SDS", "SDS", "Design Spectral Response Acceleration", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("SD1", "SD1", "Design Spectral Response Acceleration", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Ss", "Ss", "Mapped MCER", Grasshopper.Kernel.GH_ParamAccess.item, 2.29);
            pManager.AddNumberParameter("S1", "S1", "Mapped MCER", Grasshopper.Kernel.GH_ParamAccess.item, 0.869);
            pManager.AddNumberParameter("TL", "TL", "Long-Period Transition Period", Grasshopper.Kernel.GH_ParamAccess.item, 8);
            names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.SiteClass));
            pManager.AddIntegerParameter(names[0], names[0], "Site Class" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager.Param(15) as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddNumberParameter("CS_max", "CS_max", "Maximum seismic force scaling factor when Direct Analysis is used", Grasshopper.Kernel.GH_ParamAccess.item, 0.8);
            pManager.AddNumberParameter("CS_min", "CS_min", "Minimum seismic force scaling factor when Direct Analysis is used", Grasshopper.Kernel.GH_ParamAccess.item, 0.9);
            // Only the two eccentricity inputs are optional, and they have no default, so when
            // they are left unconnected SolveInstance keeps its NaN starting values.
            pManager[6].Optional = pManager[7].Optional = true;
        }
		protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Load Pattern", "LPat", "Load Pattern", Grasshopper.Kernel.GH_ParamAccess.item); }
		protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA) {
			string name = "";
			// Without a name the solve ends here, and no pattern is created, allocated or
			// recorded.
			if (!DA.GetData(0, ref name))
				return;
            // The return values of these GetData calls are ignored, so each local keeps its
            // starting value when nothing is read.
            bool extraCalc = true;
            DA.GetData(1, ref extraCalc);
			double factor = 0;
			DA.GetData(2, ref factor);
			int iT = 0;
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.CtType ct = ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.CtType.Ct_0_02ft_x_0_75;
            // iT is reused for inputs 3, 4 and 15. Each cast runs only when that input's GetData
            // succeeds, so a value left from an earlier input is never cast; when input 3 yields
            // nothing, ct stays Ct_0_02ft_x_0_75.
            if (DA.GetData(3, ref iT))
            {
                try { ct = (ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.CtType)iT; }
                catch (Exception) { }
            }
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.PeriodFlag pFlag = ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.PeriodFlag.ProgramCalculated;
            if (DA.GetData(4, ref iT)) {
                try { pFlag = (ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.PeriodFlag)iT; }
                catch (Exception) { }
            }
			double period = 0;
			DA.GetData(5, ref period);
            // x and y start as NaN, so an absent eccentricity is still NaN after scaling, because
            // NaN times any scale is NaN; the other values start at 0.
            double x = double.NaN, y = double.NaN, r = 0, i = 0, sDS = 0, sD1 = 0, tl = 0, sS = 0, s1 = 0, csMax = 0, csMin = 0;
            DA.GetData(6, ref x);
            DA.GetData(7, ref y);
            DA.GetData(8, ref r);
            DA.GetData(9, ref i);
            DA.GetData(10, ref sDS);
            DA.GetData(11, ref sD1);
            DA.GetData(12, ref sS);
            DA.GetData(13, ref s1);
            DA.GetData(14, ref tl);
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.SiteClass siteClass = ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.SiteClass.A;
            if (DA.GetData(15, ref iT)) {
                try { siteClass = (ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716.SiteClass)iT; }
                catch (Exception) { }
            }
			DA.GetData(16, ref csMax);
			DA.GetData(17, ref csMin);
            double scale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
			// The pattern is built with ID 0, and pFlag comes before ct in the argument list; the
			// NBCC component passes these two the other way round.
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716 lp = new ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicASCE716(0, name, extraCalc, factor, pFlag, ct, period, x * scale, y * scale, r, i, sDS, sD1, sS, s1, tl, siteClass, csMax, csMin);
			GH_LoadCase ghlp = new GH_LoadCase(lp);
			DA.SetData(0, ghlp);
			// The ID is recorded after allocateLoadCase so that ClearData can hand each allocated
			// pattern back through releaseLoadCase.
			pelnoVan.allocateLoadCase(lp);
			mExistData.Add(lp.ID); 
		}
		/// <summary>
		/// Grasshopper identifies the component type by this GUID in saved definitions, so it must
		/// stay fixed and differ from the NBCC component's GUID.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("1CC785EC-FF61-449B-A68B-A09026258008"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thq; } }
		/// <summary>
		/// Releases each ID recorded by earlier solves, then empties the list so no ID is released
		/// twice, before the base clearing runs.
		/// </summary>
		public override void ClearData() {
			foreach (int id in mExistData)
				pelnoVan.releaseLoadCase(id);
			mExistData.Clear();
            base.ClearData();
        }
	}
}
