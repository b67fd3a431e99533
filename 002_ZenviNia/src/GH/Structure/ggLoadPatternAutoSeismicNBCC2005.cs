/*
 * Builds a Grasshopper component that gathers NBCC 2005 auto seismic inputs and outputs a
 * SAPLoadPatternAutoSeismicNBCC2005 wrapped in a GH_LoadCase. RegisterInputParams fixes the order
 * of twenty inputs, and SolveInstance reads them back by the same indices, so any insertion or
 * removal must be mirrored in both. Each solve creates a pattern, publishes it as the single
 * output, registers it with pelnoVan and records its ID in mExistData. ClearData walks that list
 * to release every recorded pattern before the base clearing.
 */
using System;

namespace ZenviNia.GH.Structure {
    /// <summary>
    /// Component for creating an NBCC Auto Seismic load pattern
    /// </summary>
	public class ggLoadPatternAutoSeismicNBCC2005 : ggGHComp {
		public ggLoadPatternAutoSeismicNBCC2005()
			: base(ggGHConstants.ComponentPrefix + ": Auto Seismic NBCC 2005", "SL-NBCC2005", "Create Auto Seismic Load Pattern for NBCC 2005", ggGHConstants.Category, ggGHConstants.SubCategory) { }
		public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.primary; } }
		/// <summary>
		/// Inputs are indexed 0 to 19 in registration order. Param(3), Param(4) and Param(13) refer
		/// to the integer inputs registered just before them, so shifting the order breaks both the
		/// named-value lists and the reads in SolveInstance.
		/// </summary>
		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager) {
			pManager.AddTextParameter("Name", "Nm", "Name of Load Pattern", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddBooleanParameter("ExtraCalc", "XC", "Extra Calculation (must follow Cl. 4.1.8.11.2, 4.1.8.11.3, and 4.1.8.11.4", Grasshopper.Kernel.GH_ParamAccess.item, true);
			pManager.AddNumberParameter("Factor", "F", "Scalar apllied to calulated Base Shear before applying in lateral direction", Grasshopper.Kernel.GH_ParamAccess.item, 0.05);
			// The Ct input is named after the first NBCC2005CtType name, and the same array feeds
			// the option text and the named values, so enum renames show up directly on the
			// component.
			string[] names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.NBCC2005CtType));
			pManager.AddIntegerParameter(names[0], names[0], names[0] + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 0);
			ggGHBasic.AddNamedValues(pManager.Param(3) as Grasshopper.Kernel.Parameters.Param_Integer, names);
			// After this reassignment the period flag input is named from the third PeriodFlag
			// name, while the period and both eccentricity inputs take their names from the first.
			names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.PeriodFlag));
			pManager.AddIntegerParameter(names[2], names[2], "PeriodFlag" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 1);
			ggGHBasic.AddNamedValues(pManager.Param(4) as Grasshopper.Kernel.Parameters.Param_Integer, names);
			pManager.AddNumberParameter(names[0], names[0], "User Defined Fundamental Period", Grasshopper.Kernel.GH_ParamAccess.item, 0);
			pManager.AddNumberParameter(names[0]+"x", names[0] + "x", "Accidental Eccentricity at Diaphragm in X", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddNumberParameter(names[0]+"y", names[0] + "y", "Accidental Eccentricity at Diaphragm in Y", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddNumberParameter("Sa0_PGA", "Sa0_PGA", "PGA", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddNumberParameter("Sa(0.2)", "Sa(0.2)", "Acceleration based site coefficient", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddNumberParameter("Sa(0.5)", "Sa(0.5)", "Acceleration based site coefficient", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddNumberParameter("Sa(1.0)", "Sa(1.0)", "Acceleration based site coefficient", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddNumberParameter("Sa(2.0)", "Sa(2.0)", "Acceleration based site coefficient", Grasshopper.Kernel.GH_ParamAccess.item);
			// The site class input and inputs 14 and 15 take their names from the first SiteClass
			// name, with T and V appended for the site period and site velocity.
			names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.SiteClass));
			pManager.AddIntegerParameter(names[0], names[0], "Site Class" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 0);
			ggGHBasic.AddNamedValues(pManager.Param(13) as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddNumberParameter(names[0] + "T", names[0] + "T", "Site Period", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(names[0] + "V", names[0] + "V", "Site Velocity", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("FXi", "FXi", "Bulding Force Correction Factor (X-Dir)", Grasshopper.Kernel.GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("FYi", "FYi", "Bulding Force Correction Factor (Y-Dir)", Grasshopper.Kernel.GH_ParamAccess.item, 1);
			pManager.AddNumberParameter("FMi", "FMi", "Bulding Moment Correction Factor (X-Dir)", Grasshopper.Kernel.GH_ParamAccess.item, 1);
			pManager.AddNumberParameter("FIi", "FIi", "Bulding Moment Correction Factor (Y-Dir)", Grasshopper.Kernel.GH_ParamAccess.item, 1);
			// Only the eccentricity inputs are optional, and they have no default, so an
			// unconnected X or Y leaves the NaN starting value in place.
			pManager[6].Optional = pManager[7].Optional = true;
        }
		protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Load Pattern", "LPat", "Load Pattern", Grasshopper.Kernel.GH_ParamAccess.item); }
		protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA) {
			string name = "";
			// A missing name stops the solve before anything is allocated, so mExistData gains no
			// entry for this run.
			if (!DA.GetData(0, ref name))
				return;
            bool extraCalc = true;
            DA.GetData(1, ref extraCalc);
			double factor = 0;
			DA.GetData(2, ref factor);
			int iT = 0;
			// If input 13 or input 3 supplies nothing, the defaults SteelMomentFrame here and site
			// class A below remain. iT is cast only inside a successful GetData, so an earlier
			// value is never reused by mistake.
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.NBCC2005CtType ct = ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.NBCC2005CtType.SteelMomentFrame;
			if (DA.GetData(3, ref iT)) {
                try { ct = (ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.NBCC2005CtType)iT; }
				catch (Exception) { }
			}
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.PeriodFlag pFlag = ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.PeriodFlag.ProgramCalculated;
            if (DA.GetData(4, ref iT)) {
                try { pFlag = (ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.PeriodFlag)iT; }
                catch (Exception) { }
            }
            double period = 0;
            DA.GetData(5, ref period);
            // The Sa values start at 0, and NaN is reserved for the eccentricities so that an
            // absent value survives scaling as NaN.
            double x = double.NaN, y = double.NaN, sa0_pga = 0, sa02 = 0, sa05 = 0, sa10 = 0, sa20 = 0;
            DA.GetData(6, ref x);
            DA.GetData(7, ref y);
            DA.GetData(8, ref sa0_pga);
            DA.GetData(9, ref sa02);
            DA.GetData(10, ref sa05);
            DA.GetData(11, ref sa10);
            DA.GetData(12, ref sa20);
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.SiteClass siteClass = ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.SiteClass.A;
			if (DA.GetData(13, ref iT)) {
                try { siteClass = (ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005.SiteClass)iT; }
                catch (Exception) {  }
            }
            // The registered defaults of 0 and 1 normally supply these inputs; these 0 starting
            // values stay only when GetData reads nothing.
            double sitePeriod = 0, siteVelocity = 0, fxi = 0, fyi = 0, fmxi = 0, fmyi = 0;
            DA.GetData(14, ref sitePeriod);
            DA.GetData(15, ref siteVelocity);
            DA.GetData(16, ref fxi);
            DA.GetData(17, ref fyi);
            DA.GetData(18, ref fmxi);
            DA.GetData(19, ref fmyi);
            // Only the two eccentricities are converted by mScaleFromCAD. For example, a scale of
            // 0.001 turns 2000 into 2, while the spectral accelerations, site values and
            // correction factors are passed as entered.
            double scale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
			// Here ct comes before pFlag, the reverse of the ASCE component; the pattern starts
			// with ID 0.
			ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005 lp = new ZenviNia.Structure.SAP.SAPLoadPatternAutoSeismicNBCC2005(0, name, extraCalc, factor, ct, pFlag, period, x * scale, y * scale, sa0_pga, sa02, sa05, sa10, sa20, siteClass, sitePeriod, siteVelocity, fxi, fyi, fmxi, fmyi);
			GH_LoadCase ghlp = new GH_LoadCase(lp);
			DA.SetData(0, ghlp);
			// allocateLoadCase runs after the output is set, and the ID recorded next is what
			// ClearData later passes to releaseLoadCase.
			pelnoVan.allocateLoadCase(lp);
			mExistData.Add(lp.ID); 
		}
		/// <summary>
		/// The GUID ties saved Grasshopper definitions to this component type, so changing it would
		/// stop existing files from finding it.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("3CDDC3FD-B194-4832-9598-6CB65F03761B"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thq; } }
		/// <summary>
		/// Every ID from earlier solves is released and the list is cleared before the base
		/// clearing, so a later solve starts with an empty record and no ID is released twice.
		/// </summary>
		public override void ClearData() {
			foreach (int id in mExistData)
				pelnoVan.releaseLoadCase(id);
			mExistData.Clear();
            base.ClearData();
        }
	}
}
