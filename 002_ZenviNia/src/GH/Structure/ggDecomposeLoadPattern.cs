/*
 * Grasshopper components for SAP load patterns and analysis options. One component splits an
 * existing load pattern into its ID, name, loads, formatted strings, type and self-weight
 * multiplier. Two components build new patterns, a moving vehicle pattern and an NZ 1170 auto
 * seismic pattern. Each of these registers the new pattern with pelnoVan and records its ID in
 * mExistData, and ClearData releases every recorded ID. The last two components fill option
 * objects for target forces and saved results. Every component reads inputs through IGH_DataAccess
 * and emits its results wrapped in the project's Goo types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLoads;


using Rhino.Geometry;
using Rhino.Display;
using Rhino.UI;
using Rhino;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;
namespace ZenviNia.GH.Structure
{
	/// <summary>
	/// Reads one load pattern wrapped in GH_LoadCase and exposes its stored values on six outputs
	/// without changing the pattern.
	/// </summary>
	public class ggDecomposeLoadPattern : ggGHComp
    {
        /// <summary>
        /// Used to build the component name, nickname and description, so these three share the
        /// same wording.
        /// </summary>
        private const string _LoadPattern = "Load Pattern";
        public ggDecomposeLoadPattern()
            : base(gg.Sap + Scripting._Decompose + @" " + _LoadPattern, Scripting._Decompose + @" " + _LoadPattern, _LoadPattern, ggGHConstants.Category, gg.SubAssembly + Scripting.SubAssemlySAP + @"\" + @"Special Items")
        { }

		/// <summary>
		/// Secondary exposure puts this component in the lower group of its ribbon panel, after the
		/// primary pattern builders.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
            // The input is generic, but SolveInstance asks for a GH_LoadCase, so outputs are set
            // only when GetData can deliver the input as that type.
            pManager.AddGenericParameter(@"Load Case", @"Load", @"Load Case", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddIntegerParameter(@"ID", @"I", @"ID (unique number) of load case", GH_ParamAccess.item);
			pManager.AddTextParameter(@"Name", @"N", @"Name of load case", GH_ParamAccess.item);
            pManager.AddGenericParameter(@"Loads", @"S", @"StructLoads applying to load case in list sorted by type", GH_ParamAccess.list);
            pManager.AddTextParameter(@"Formats", @"F", @"StructLoads formatted with distances in axis of pattern", GH_ParamAccess.list);
            pManager.AddTextParameter(@"Type", @"T", @"Load Case Type supporting direct, moving, response spectrum, static or time history", GH_ParamAccess.item);
            pManager.AddNumberParameter(@"Self Weight Multipl.",@"*",@"Self Weight Multiplier", GH_ParamAccess.item);
        }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
            GH_LoadCase wLC = null;
            // When the input is missing or cannot be read as a GH_LoadCase, no output is set and
            // the component yields nothing for this iteration.
            if (DA.GetData(0, ref wLC))
            {
                SAPLoadPattern SAPload = wLC.Value;
                DA.SetData(0, SAPload.ID);
                DA.SetData(1, SAPload.Name);
                // The formatted strings come from the same getLoads call that returns the loads,
                // so the Loads and Formats outputs always describe a single pass over the pattern.
                List<string> lStrings = new List<string>();
                List<StructLoad> loads = SAPload.getLoads(lStrings);
                // Each StructLoad is wrapped in a GH_StructLoad so that downstream components
                // receive Grasshopper data rather than raw objects.
                DA.SetDataList(2, loads.ConvertAll(x => new GH_StructLoad(x)));
                DA.SetDataList(3, lStrings);
                DA.SetData(4, SAPload.mLoadType);
                DA.SetData(5, SAPload.mSelfWeightMltpr);
            }
        }
        /// <summary>
        /// Grasshopper uses this GUID to find the component again when a saved definition is
        /// opened, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("c709689a-41b3-4a95-9f87-e28ca10993ff"); } }
        protected override Bitmap Icon => Properties.Resources.thq;
    }
    /// <summary>
    /// Builds a moving load pattern from a name, start distance, overall structure length and a
    /// list of vehicle loads, and then registers it for the life of the component's data.
    /// </summary>
    public class fensaNoLoadPatternMoving : ggGHComp
    {
        public fensaNoLoadPatternMoving()
            : base(gg.Sap + Scripting._SAP + @" " + Scripting._Define + @" " + Scripting._Load + @" " + Scripting._Pattern + @" " + Scripting._Moving, Scripting._SAP + @" " + Scripting._Define + @" " + Scripting._Load + @" " + Scripting._Pattern + @" " + Scripting._Moving, Scripting._SAP + @" " + Scripting._Pattern + @" " + Scripting._Moving, ggGHConstants.Category, gg.SubAssembly + Scripting.SubAssemlySAP + @"\" + Scripting._Define + @"\" + Scripting._Load + @" " + Scripting._Pattern)
        { }

		public override GH_Exposure Exposure => GH_Exposure.primary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
            pManager.AddTextParameter(@"Name", @"N", @"Load Pattern Name", GH_ParamAccess.item);
            // This value is passed to the pattern unscaled, unlike the elevations in the seismic
            // component, which are multiplied by the CAD scale.
            pManager.AddNumberParameter(@"Distance From Start",@"S",@"Vehicle wheel closest to the start of the structure. When vehicle|traffic direction is negative will be Vehicle Length length greater than the overall structure to return the end of the structure as its datum ", GH_ParamAccess.item);
            pManager.AddNumberParameter(@"Overall Length", @"L", @"Overall Length of Structure", GH_ParamAccess.item);
            pManager.AddGenericParameter(@"Vehicle Loads", @"V", @"Vehicle Load Data", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
            pManager.AddGenericParameter(@"Load", @"K", @"Load Case set to Moving", GH_ParamAccess.item);
        }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			string wName = "";
            double wStartDistance = 0;
            double wLengthOverall = 0;
            List<GH_PatternVehicleLoad> loads = new List<GH_PatternVehicleLoad>();
            // All four inputs are required. The && chain stops at the first failed read, so no
            // pattern is built, output or registered unless every input arrives.
            if (DA.GetData(0, ref wName) && DA.GetData(1, ref wStartDistance) && DA.GetData(2, ref wLengthOverall) && DA.GetDataList(3, loads))
            {
                // The pattern is constructed with ID 0. The vehicle list is passed as the Value of
                // each GH_PatternVehicleLoad, and Select yields these lazily.
                SAPLoadPatternMoving lp = new SAPLoadPatternMoving(0, wName, wStartDistance, wLengthOverall, loads.Select(x => x.Value));
                GH_LoadCase wLC = new GH_LoadCase(lp);
                DA.SetData(0, wLC);
                // The ID is read only after allocateLoadCase has run, so whatever value lp.ID
                // holds at that point is the one ClearData later passes to releaseLoadCase.
                pelnoVan.allocateLoadCase(lp);
                mExistData.Add(lp.ID);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("b3291630-25ce-411e-9ad7-1648ddfa918a"); } }
        protected override Bitmap Icon => Properties.Resources.thq;
        public override void ClearData()
        {
            // Every ID recorded by a solve is released before the list is emptied. Clearing first
            // would leave those registrations in pelnoVan.
            for (int i = 0; i < mExistData.Count; i++)
            {
                int wLoadCase = mExistData[i];
                pelnoVan.releaseLoadCase(wLoadCase);
            }
            mExistData.Clear();
            base.ClearData();
        }
    }
    /// <summary>
    /// Builds an NZ 1170 auto seismic load pattern from enum choices and numeric factors, scales
    /// the base and cap elevations by the CAD scale, and registers the pattern the same way the
    /// moving pattern component does.
    /// </summary>
    public class ggLoadPatternAutoSeismicNZ1170 : ggGHComp
    {
        public ggLoadPatternAutoSeismicNZ1170()
            : base(gg.Sap + Scripting._SAP + @" " + Scripting._Load + @" " + Scripting._Pattern + @" Auto " + Scripting._Seismic + @" NZ1170", Scripting._SAP + @" " + Scripting._Load + @" " + Scripting._Pattern + @" Auto " + Scripting._Seismic + @" NZ1170", Scripting._SAP + @" " + Scripting._Load + @" " + Scripting._Pattern + @" Auto " + Scripting._Seismic + @" NZ1170", ggGHConstants.Category, gg.SubAssembly + Scripting.SubAssemlySAP + @"\" + Scripting._Define + @"\" + Scripting._Load + @" " + Scripting._Pattern)
        { }

		public override GH_Exposure Exposure => GH_Exposure.primary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
            pManager.AddTextParameter(@"Name", @"N", @"Load Pattern Name", GH_ParamAccess.item);
            // Enum.GetNames lists members in order of their underlying value, so each integer
            // shown by the named values maps back to the enum member cast from it in
            // SolveInstance.
            string[] names = Enum.GetNames(typeof(SAPLoadPatternAutoSeismicNZ1170.Version));
            // A default of 0 selects the first Version member unless the user picks another.
            int wPI = pManager.AddIntegerParameter(@"Version", @"V", @"Version of NZS 1170", GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues((pManager[wPI] as Param_Integer), names);
            names = Enum.GetNames(typeof(SAPLoadPatternAutoSeismicNZ1170.SiteClass));
            wPI = pManager.AddIntegerParameter(@"Site Soil Class", @"S", @"Site Soil Class" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues((pManager[wPI] as Param_Integer), names);
            names = Enum.GetNames(typeof(SAPLoadPatternAutoSeismicNZ1170.PeriodFlag));
            wPI = pManager.AddIntegerParameter(@"Period Flag", @"P", @"Period |" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues((pManager[wPI] as Param_Integer), names);
            // This Nt input is index 4 and is written to lp.mEccentricity.
            pManager.AddNumberParameter(@"Nt", @"Nt", @"Eccentricity of load perpendicular to savety factor. Deafult 0.1", GH_ParamAccess.item, .1);
            pManager.AddNumberParameter(@"User Period", @"T", @"User defined Period (if code option selected above)", GH_ParamAccess.item);
            pManager.AddNumberParameter(@"Hazard Factor", @"Z", @"Hazard Factor. Default 0.09", GH_ParamAccess.item, 0.09);
            pManager.AddNumberParameter(@"Return Period Factor", @"Rp", @"Return Period Factor, Default 0.77 (504 years)", GH_ParamAccess.item);
            pManager.AddNumberParameter(@"Distance Factor", @"D", @"Distance Factor. Default 2", GH_ParamAccess.item);
            pManager.AddNumberParameter(@"Sp", @"Sp", @"Area Risk Factor Sp", GH_ParamAccess.item, 0.77);
            pManager.AddNumberParameter(@"Ductility Factor", @"Ds", @"Ductility Factor, Ss", GH_ParamAccess.item, 2);
            // This boolean is index 11 and is written to lp.mUserZ.
            pManager.AddBooleanParameter(@"User Define (Y/Z)", @"Y", "User can define the modified seismic weight for load pattern (useful for non-building structures)", GH_ParamAccess.item, false);
            pManager.AddNumberParameter(@"Base Elevation", @"Lo", "Top elevation of base node line when modified seismic weight is not being generated by program", GH_ParamAccess.item);
            pManager.AddNumberParameter(@"Cap Elevation", @"Hc", "Modified seismic weight spans user defined, or assigned, height between Lo and Hc", GH_ParamAccess.item);
            // This input is index 14 and is written to lp.mXDir. It is not marked optional, but
            // its default of true supplies a value when it is unconnected.
            pManager.AddBooleanParameter(@"Apply To Z", @"A", "When Load Actual direction set to Global, is the load also applied in transverse direction (at scale of Cos(68°)|equals transverse factor of .4 as per code)", GH_ParamAccess.item, true);
            // Inputs 4 to 13 may stay unconnected. For each one that does, GetData returns false
            // and the matching field keeps the value set by the constructor.
            pManager[12].Optional = pManager[13].Optional = true;
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
            pManager.AddGenericParameter(@"Load", @"L", "Load Pattern|" + @"|Z≡K•Z |  Z = hazard factor (Table 3.1)" + @"|K≡Rp^(1-1/(2.5Ss))+ (Rp/10)^(1-1/Su) ≥ 0.3 |    Su = 1.33Ss |" + @"Rp = the return period factor given in Table 3.3" + @"Kp = 1 |Ss = ductility factor | " + @"Cp = 0.4(1-Z) " + @"Ch(T) = 0.4 Sp Z • 3.0/T^0.67³" + @"Nt = _.1|Lt = 0.4°" + @"Hazard Factor Min = 0.4. Max = 1|Hazard Factor = 1.8 - 10Z", GH_ParamAccess.item);
        }
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			string wName = "";
			// Only the name is required. Without it nothing is built or registered.
			if (DA.GetData(0, ref wName))
			{
				int wVersion = 0;
				SAPLoadPatternAutoSeismicNZ1170.Version wV = SAPLoadPatternAutoSeismicNZ1170.Version.NZ1170_2004;
				// The integer is cast to the enum only when the input is read. Otherwise the
				// NZ1170_2004 value set just above stays.
				if (DA.GetData(1, ref wVersion))
				{
                    try { wV = (SAPLoadPatternAutoSeismicNZ1170.Version)wVersion; }
					catch (Exception) { }
				}
				SAPLoadPatternAutoSeismicNZ1170.SiteClass wSite = SAPLoadPatternAutoSeismicNZ1170.SiteClass.A;
				// wVersion is reused as the integer holder for the site class and the period flag
				// inputs.
				if (DA.GetData(2, ref wVersion))
				{
					try { wSite = (SAPLoadPatternAutoSeismicNZ1170.SiteClass)wVersion; }
					catch (Exception) { }
				}
				SAPLoadPatternAutoSeismicNZ1170.PeriodFlag wPeriodFlag = SAPLoadPatternAutoSeismicNZ1170.PeriodFlag.Program_Calculated;
				if (DA.GetData(3, ref wVersion))
                {
					try { wPeriodFlag = (SAPLoadPatternAutoSeismicNZ1170.PeriodFlag)wVersion; }
					catch (Exception) { }
				}
				// The pattern starts with ID 0 and the three chosen enums. Every later GetData
				// writes directly into its public fields.
				SAPLoadPatternAutoSeismicNZ1170 lp = new SAPLoadPatternAutoSeismicNZ1170(0, wName, wV, wSite, wPeriodFlag);
				// This scale applies only to the two elevations. For example, an input of 3 with a
				// scale of 1000 stores 3000. All other numbers are stored as entered.
				double wReferenceL = SolviFen.SolviFen.mScaleFromCAD;
				
				double wTemp = 0;
                // GetData with a field passed by ref leaves the field unchanged when the input is
                // empty, so constructor defaults survive for unconnected optional inputs.
                DA.GetData(4, ref lp.mEccentricity);
				// The user period is read only for the User_Defined flag. When it is absent, an
				// error is shown, but the pattern is still built, output and registered.
				if (wPeriodFlag == SAPLoadPatternAutoSeismicNZ1170.PeriodFlag.User_Defined)
				{
					if(!DA.GetData(5, ref lp.mUserT))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "User Period value required for load pattern");
                }
                DA.GetData(6, ref lp.mZ);
                DA.GetData(7, ref lp.mR);
                DA.GetData(8, ref lp.mDistance);
                DA.GetData(9, ref lp.mSp);
                DA.GetData(10, ref lp.mDuctilityFactor);
                DA.GetData(11, ref lp.mUserZ);
                // Input 12, the base elevation, is written to mBottomZ and input 13, the cap
                // elevation, to mTopZ. Each is assigned only when supplied; otherwise the
                // constructor's value stays.
                if (DA.GetData(12, ref wTemp))
                    lp.mBottomZ = wTemp * wReferenceL;
                if (DA.GetData(13, ref wTemp))
                    lp.mTopZ = wTemp * wReferenceL;
                DA.GetData(14, ref lp.mXDir);
				GH_LoadCase wLC = new GH_LoadCase(lp);
				DA.SetData(0, wLC);
                // The pattern is registered with pelnoVan and its ID is recorded, so ClearData can
                // release it before the next solve.
                pelnoVan.allocateLoadCase(lp);
                mExistData.Add(lp.ID);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("c4df18ed-4ee4-4c9d-aa92-fd6479b111ec"); } }
        protected override Bitmap Icon => Properties.Resources.thq;
        /// <summary>
        /// The release step matches the moving pattern component: every recorded ID is released,
        /// then the list is cleared, then the base class clears its own data.
        /// </summary>
        public override void ClearData()
        {
            foreach(int wLoadCase in mExistData)
                pelnoVan.releaseLoadCase(wLoadCase);
            mExistData.Clear();
            base.ClearData();
        }
    }
    /// <summary>
    /// Collects the iteration limit, relax factor, percentage difference and eccentricity flag into
    /// a SAPTargetForceOptions object. It derives from GH_Component directly, not from ggGHComp,
    /// and keeps no registration list.
    /// </summary>
    public class fensaNoTargetForceOptions : GH_Component
    {
        public fensaNoTargetForceOptions() : base(gg.Sap + Scripting._SAP + @" " + Scripting._Target + @" " + Scripting._Force + @" " + Scripting._Options, Scripting._SAP + @" " + Scripting._Target + @" " + Scripting._Force + @" " + Scripting._Options, Scripting._SAP + @" " + Scripting._Target + @" "+ Scripting._Force+ @" " + Scripting._Options, ggGHConstants.Category, gg.SubAssembly + Scripting.SubAssemlySAP + @"\" + Scripting._Special + @" Items")
        { }

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
            // All four inputs have defaults (10 iterations, relax factor 0.01, 1 percent, no
            // eccentricity), so they normally produce values even when unconnected.
            pManager.AddIntegerParameter(@"Max Iterations", @"#", "Maximum number of iterations", GH_ParamAccess.item, 10);
            pManager.AddNumberParameter(@"Relax Factor", @"R", "The step within which loads are to be adjusted", GH_ParamAccess.item, .01);
            pManager.AddNumberParameter(@"Percentage Force", @"Δ", "Percentage difference between the load case base reaction and target base reaction", GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter(@"Apply Eccentricity", @"E", "Apply Eccentricity", GH_ParamAccess.item, false);
		}
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Target Force Options", "TFO", "Dictate how SAP should deal with eccentricity and target forces.  Return as Data, Data Tree, Data Matrix or List to component EccentricityOverrides input", GH_ParamAccess.item);
        }

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Integer wMaxIterations = null;	
			// The nested reads produce output only when all four inputs are read. A failure at any
			// level leaves the output empty.
			if (DA.GetData(0, ref wMaxIterations))
            {
                GH_Number wRelaxFactor = null;
                if(DA.GetData(1,ref wRelaxFactor))
                {
                    GH_Number wDivergenceFactor = null;
                    if (DA.GetData(2,ref wDivergenceFactor))
                    {
                        GH_Boolean wApplyEccentricity = null;

                        if (DA.GetData(3,ref wApplyEccentricity))
                        {
                            // The constructor order differs from the input order: relax factor,
                            // then max iterations, then the percentage value held in
                            // wDivergenceFactor, then the eccentricity flag.
                            SAPTargetForceOptions options = new SAPTargetForceOptions(wRelaxFactor.Value, wMaxIterations.Value, wDivergenceFactor.Value, wApplyEccentricity.Value);
                            DA.SetData(0, new GH_TargetForceOptions(options));
                        }
                        
                    }
                }

            }

        }
		/// <summary>
		/// Serialization is delegated unchanged to the base class, so nothing beyond the standard
		/// component state is written.
		/// </summary>
		public override bool Write(GH_IO.Serialization.GH_IWriter writer)
		{
			return base.Write(writer);
		}
		public override Guid ComponentGuid { get { return new Guid("2e075883-9102-47d9-abec-fffd87b4118f"); } }
        protected override Bitmap Icon => gg.SapIcon;
    }
    public class fensaNoResultsSavedOptions : GH_Component
    {
        public fensaNoResultsSavedOptions() : base(gg.Sap + Scripting._SAP + @" " + Scripting._Advanced + @" " + Scripting._Options + @" " + Scripting._Results, Scripting._SAP + @" " + Scripting._Advanced + @" " + Scripting._Options + @" " + Scripting._Results, Scripting._SAP + @" " + Scripting._Advanced + @" " + Scripting._Options + @" " + Scripting._Results, ggGHConstants.Category, gg.SubAssembly + Scripting.SubAssemlySAP + @"\" + Scripting._Special + @" Items")
        { }

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
            pManager.AddBooleanParameter(@"Save Multiple", @"S", "Allows user to save multiple results", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter(@"Min Saved States", @"N", "Minimum number of multiple saved results (ignored if SaveMultiple set False)", GH_ParamAccess.item, 10);     
            pManager.AddIntegerParameter(@"Max Saved States", @"X", "Maximum number of multiple saved results (ignored if SaveMultiple set False)", GH_ParamAccess.item, 100);
            pManager.AddBooleanParameter(@"Positve Only", @"P", "Save only positive results pertaining to the model coordinate system z-axis.", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Results Saved Options", "RSO", "Save Multiple Results", GH_ParamAccess.item);
        }
		/// <summary>
		/// There is no guard here. The options object is always created and output, even when some
		/// inputs fail to read.
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each GetData writes straight into a field of this object. A field whose input cannot
            // be read keeps the value given by the SAPResultsSavedOptions constructor.
            SAPResultsSavedOptions options = new SAPResultsSavedOptions();
            DA.GetData(0, ref options.mSaveMultiple);
            DA.GetData(1, ref options.mMinSavedStates);
            DA.GetData(2, ref options.mMaxSavedStates);
            DA.GetData(3, ref options.mPositiveOnly);
            // The filled options are wrapped in GH_ResultsSavedOptions and output on every solve.
            DA.SetData(0, new GH_ResultsSavedOptions(options));
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("1ab3fb82-6076-441d-8ea1-5d9517e16262"); } }
        protected override Bitmap Icon => gg.SapIcon;
    }

}
