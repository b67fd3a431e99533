/*
 * Builds an NZS 1170.5 response spectrum function from a name, a version and soil index, a
 * probability and several optional constants. SolveInstance builds the function with only version,
 * soil and probability. It then writes zone factor, R, D and spectrum type straight into the
 * object's fields. If the spectrum-type step reports an error, the method returns before any
 * allocation. Otherwise the function is registered with pelnoVan, its handle is added to
 * mExistData, and the function is output as GH_ResponseSpectra. ClearData releases every recorded
 * handle and empties the list.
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
    /// Component that builds an NZS 1170.5 response spectrum function. It registers each built
    /// function with pelnoVan and keeps the handle until ClearData releases it.
    /// </summary>
    public class ggResponseSpectraNZ1170 : ggGHComp
    {
        /// <summary>
        /// The description identifies this spectrum as ESCODE 110.
        /// </summary>
        public ggResponseSpectraNZ1170() : base(mGroupPrefix + "NZS 1170" + mGroupSuffixloads, ".Spectra", "Define a Response Spectra response function using ESCODE = 110 for New Zealand Loading Standard NZS 1170.5:2004 - Structural design actions Part 5: Earthquake actions - New Zealand.", ggGHConstants.Category, mGroupPrefix + "Response") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thq; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ResponseFunction.mNameTag, "N", ResponseFunction.mNameDescription, GH_ParamAccess.item);
            string[] functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumNZ1170.Version));
            int index = pManager.AddIntegerParameter("Code Type", "CT", "Settings for LoadType" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumNZ1170.SOIL));
            // Soil defaults to index 2 here, while SolveInstance's own fallbacks are 3 for the
            // integer and SOIL.C for the enum.
            index = pManager.AddIntegerParameter("Soil", "ST", "Soil Type" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 2); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            pManager.AddNumberParameter("Probability", "mu", "Probability (such that 0<Mu<=1.0)", GH_ParamAccess.item, 0.05);
            pManager.AddNumberParameter("Acceleration", "z", "Seismic-Zone Factor", GH_ParamAccess.item, 0.4);
            pManager.AddNumberParameter("R Coefficient", "R", "R Coefficient", GH_ParamAccess.item, 1.3);
            // Inputs 4 to 6 are optional. SolveInstance reads them directly into fields of the
            // function, so when an input yields nothing, the field keeps whatever the constructor
            // set.
            pManager.AddNumberParameter("D", "D", "Near-Fault Factor", GH_ParamAccess.item, 20); pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
            functionValues = System.Enum.GetNames(typeof(SAPResponseSpectrumNZ1170.SPECTRUMTYPE));
            index = pManager.AddIntegerParameter("Spectrum Type", "ST", "Spectrum Type" + ggGHBasic.createOptionString(functionValues), GH_ParamAccess.item, 0); ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, functionValues);
            // Spectrum type (index 7) is optional as well, so an empty input leaves the local
            // index at 0.
            pManager[7].Optional = true;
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
                int istype = 0; DA.GetData(1, ref istype);
                SAPResponseSpectrumNZ1170.Version _code = SAPResponseSpectrumNZ1170.Version.NZ1170_2004;
                // The version index is cast to the enum inside a try block, and NZ1170_2004 serves
                // as the fallback.
                try { _code = (SAPResponseSpectrumNZ1170.Version)istype; } catch (Exception) { }
                int soil = 3; DA.GetData(2, ref soil);
                SAPResponseSpectrumNZ1170.SOIL _soil = SAPResponseSpectrumNZ1170.SOIL.C;
                try { _soil = (SAPResponseSpectrumNZ1170.SOIL)soil; } catch (Exception) { }
                double probability = 0.05;
                DA.GetData(3, ref probability);

                // The constructor takes only the version, soil and probability. Zone factor, R, D
                // and spectrum type are set on the object afterwards.
                SAPResponseSpectrumNZ1170 func = new SAPResponseSpectrumNZ1170(0, functionName, _code, _soil, probability);
                // mZ, mR and mD can be passed by ref because C# allows this only for fields and
                // locals, not properties. Turning them into properties would break these calls.
                DA.GetData(4, ref func.mZ);
                DA.GetData(5, ref func.mR);
                DA.GetData(6, ref func.mD);
                int spectrumType = 0; DA.GetData(7, ref spectrumType);
                // If this step reports an error, the method returns before allocation, so no
                // handle is recorded and no output is set.
                try { func.mSpectrumType = (SAPResponseSpectrumNZ1170.SPECTRUMTYPE)spectrumType; }
                catch (Exception) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unknown Spectrum type"); return; }
                // Each successful solve registers one function and keeps its handle for ClearData
                // to release.
                int hIndex = pelnoVan.allocateResponseFunction(func);
                mExistData.Add(hIndex);
                DA.SetData(0, new GH_ResponseSpectra(func));
            }
        }
        /// <summary>
        /// Called before Grasshopper recomputes the component, so it releases the functions
        /// allocated on earlier solves.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseResponseFunction(i);
            // Emptying the list after the loop means no handle is released twice on a later
            // ClearData.
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Grasshopper finds this component in saved definitions by this GUID, so it must stay the
        /// same.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("{A9C60FF3-69BB-4D2E-AAD8-70A1AF3595BE}"); } }
    }
}
