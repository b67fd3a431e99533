/*
 * Builds a Eurocode 8 response spectrum function from a name, four enum choices and a set of
 * numeric spectrum constants. The enum inputs arrive as integer indices and are cast to the
 * matching SAPResponseSpectrumEuroCode8 enums. The numeric inputs are read into locals that start
 * at the same values as most registered defaults. Each solve allocates a new function, records its
 * handle in mExistData, and outputs the function wrapped as GH_ResponseSpectra. Handles accumulate
 * across solves until ClearData is called, which releases all of them and empties the list.
 */
using System;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure;
using ZenviNia.SolviFen;
using static ggGHConstants;
namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component that builds a Eurocode 8 response spectrum function. It registers each built
    /// function with pelnoVan and keeps the handle until ClearData releases it.
    /// </summary>
    public class ggResponseSpectraEuroCode8 : ggGHComp
    {
        /// <summary>
        /// The description names ESCODE 101 for this code type.
        /// </summary>
        public ggResponseSpectraEuroCode8() : base(mGroupPrefix + "EuroCode 8" + mGroupSuffixloads, ".Spectra", "Define a Response Spectra response function using ESCODE = 101 for EuroCode 8 2004 - Eurocode 8: Design of structures for earthquake resistance.", ggGHConstants.Category, mGroupPrefix + "Response") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thq; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The name input has no default and is not optional, so SolveInstance produces nothing
            // until a name is supplied.
            pManager.AddTextParameter(ResponseFunction.mNameTag, "N", ResponseFunction.mNameDescription, GH_ParamAccess.item);
            // Each enum input shows the enum's names as options through createOptionString and
            // AddNamedValues, and SolveInstance casts the chosen integer back to the same enum.
            string[] functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumEuroCode8.CODE));
            int index = pManager.AddIntegerParameter("Code Type", "CT", "This value determines the Eurocode that is to be considered as the governing code" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumEuroCode8.COUNTRY));
            index = pManager.AddIntegerParameter("Country", "CT", "This value determines the National Annex to be applied from the National adjustments to EC8 and the corresponding spectrum constants specified therein" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumEuroCode8.SOIL));
            index = pManager.AddIntegerParameter("Soil Type", "ST", "Soil Type" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumEuroCode8.SPECTRUMTYPE));
            index = pManager.AddIntegerParameter("Spectrum Type", "ST", "Used to consider the seismic surface wave magnitude" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            // When true, this flag marks the numeric inputs below as the values to use, and it is
            // passed on to the function constructor unchanged.
            pManager.AddBooleanParameter("Nat. param.", "NP", "True if Input Parameter Values are to be Specified", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Acceleration", "ag", "Ground Acceleration On Type A Ground, Units Of G", GH_ParamAccess.item, 0.4);
            pManager.AddNumberParameter("Time factor", "S", "Soil Factor To Be Specified", GH_ParamAccess.item, 1.2);
            pManager.AddNumberParameter("Zero Factor", "n", "Subsoil Exponent That Defines The Constant Velocity Branch Of Spectrum", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Force factor", "agR", "Reference Peak, Ground Acceleration To Be Specified", GH_ParamAccess.item, 2);
            pManager.AddNumberParameter("Lower limit", "TB", "Lower Limit Time Period Of Constant Spectral Acceleration Branch (Sec)", GH_ParamAccess.item, 0.15);
            pManager.AddNumberParameter("High Limit", "TC", "Upper Limit Time Period Of Constant Spectral Acceleration Branch (Sec)", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Final limit", "TD", "Corner Period Beyond Which Spectral Displacement Is Constant", GH_ParamAccess.item, 2);
            pManager.AddNumberParameter("Lower Limit", "ad", "Lower-Limit Value Of The Displacement Defining The Constant Displacement Range Of Spectrum", GH_ParamAccess.item, 0.2);
            pManager.AddNumberParameter("Damping Ratio", "Nu", "Viscous Damping Ratio", GH_ParamAccess.item, 0.05);
            pManager.AddNumberParameter("Scale", "D", "Modal Scale Factor Applied To The Spectra Values", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Response Spectra Function", "R", "Define Response Spectra Functions", GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            string functionName = "";
            if (DA.GetData(0, ref functionName))
            {
                // Each enum local starts at a fallback value and is then replaced by casting the
                // input index inside a try block.
                int istype = 0; DA.GetData(1, ref istype);
                SAPResponseSpectrumEuroCode8.CODE _code = SAPResponseSpectrumEuroCode8.CODE.EC8_2004;
                try { _code = (SAPResponseSpectrumEuroCode8.CODE)istype; } catch (Exception) { }
                int country = 0; DA.GetData(2, ref country);
                SAPResponseSpectrumEuroCode8.COUNTRY _country = SAPResponseSpectrumEuroCode8.COUNTRY.Other;
                try { _country = (SAPResponseSpectrumEuroCode8.COUNTRY)country; }
                catch (Exception) { }
                // The local starting values, such as 3 for soil, only matter when GetData supplies
                // nothing. Otherwise the registered default of 0 arrives from the input.
                int soil = 3; DA.GetData(3, ref soil);
                SAPResponseSpectrumEuroCode8.SOIL _soil = SAPResponseSpectrumEuroCode8.SOIL.D;
                try { _soil = (SAPResponseSpectrumEuroCode8.SOIL)soil; } catch (Exception) { }
                int spectrumType = 0; DA.GetData(4, ref spectrumType);
                SAPResponseSpectrumEuroCode8.SPECTRUMTYPE _spectuType = SAPResponseSpectrumEuroCode8.SPECTRUMTYPE.Type_1;
                try { _spectuType = (SAPResponseSpectrumEuroCode8.SPECTRUMTYPE)spectrumType; }
                catch (Exception) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unknown Spectrum type"); }
                bool nationalParams = false; DA.GetData(5, ref nationalParams);
                // These locals hold the constants in input order. Each GetData below overwrites
                // one of them with the value from the input at the same index, from 6 to 15.
                double ag = 0, s = 1.2, n = 1, agR = 2, tB = 0.15, tC = 0.5, tD = 2, ad = 0.2, nu = 0.05, scale = 1;
                DA.GetData(6, ref ag);
                DA.GetData(7, ref s);
                DA.GetData(8, ref n);
                DA.GetData(9, ref agR);
                DA.GetData(10, ref tB);
                DA.GetData(11, ref tC);
                DA.GetData(12, ref tD);
                DA.GetData(13, ref ad);
                DA.GetData(14, ref nu);
                DA.GetData(15, ref scale);
                // The constructor order differs from the input order. agR (input 9) is passed
                // after ad, just before nu, while tB, tC, tD and ad keep their input order. A new
                // call must follow this sequence, not the registration order.
                SAPResponseSpectrumEuroCode8 func = new SAPResponseSpectrumEuroCode8(0, functionName, _code, _country, _spectuType, _soil, nationalParams, ag, s, n, tB, tC, tD, ad, agR, nu, scale);
                // pelnoVan returns a handle for the newly registered function. Storing the handle
                // in mExistData is what lets ClearData release it later. Each successful solve
                // adds one more handle.
                int hIndex = pelnoVan.allocateResponseFunction(func);
                mExistData.Add(hIndex);
                // The output wraps the same func instance that was just registered.
                DA.SetData(0, new GH_ResponseSpectra(func));
            }
        }
        /// <summary>
        /// Grasshopper calls ClearData before a new solution, so functions from the previous run
        /// are released before SolveInstance allocates new ones.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseResponseFunction(mExistData[i]);
            mExistData.Clear();
            // The base call still clears the component's output data after the handles are gone.
            base.ClearData();
        }
        /// <summary>
        /// The fixed GUID is how saved definitions find this component, so it must not change.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{152C6790-5A9B-47E0-A6C3-8996E57E6082}"); } }
    }
}
