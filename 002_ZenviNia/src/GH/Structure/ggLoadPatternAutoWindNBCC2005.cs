/*
 * Builds an auto-wind load pattern fixed to the NBCC2005 version of SAPLoadPatternAutoWindNBCC and
 * outputs it as a GH_LoadCase. It has fewer inputs than the general NBCC component and offers no
 * version, case or terrain choice. Its Exposure is hidden, so it does not appear among the toolbar
 * components while definitions that already hold it keep working. Each pattern is registered with
 * pelnoVan.allocateLoadCase and its ID stored in mExistData. ClearData releases every stored ID,
 * empties the list and then clears the base data.
 */
using System;

using Grasshopper.Kernel;

using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class ggLoadPatternAutoWindNBCC2005 : ggGHComp
    {
        public ggLoadPatternAutoWindNBCC2005() : base("SAP AutoWind NBCC 2005", "SAP NBCC 2005", "Create Wind Load Pattern according to NBCC2005", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Properties.ARemainder.cyy, Properties.ARemainder.cyt, Properties.ARemainder.cyy, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Properties.ARemainder.cys, Properties.ARemainder.cyp, Properties.ARemainder.cyq, GH_ParamAccess.item, true);
            pManager.AddNumberParameter(Properties.ARemainder.afa, Properties.ARemainder.aez, Properties.ARemainder.afb, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Properties.ARemainder.ael, Properties.ARemainder.aea, Properties.ARemainder.csx, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Properties.ARemainder.bqw, Properties.ARemainder.bpw, Properties.ARemainder.amn, GH_ParamAccess.item, 0);    
            // Inputs 5 and 6 (this one and the next) have no default and are made optional at the
            // end of the method; SolveInstance writes TopZ and BottomZ only when they hold data.
            pManager.AddNumberParameter(Properties.ARemainder.cgc, Properties.ARemainder.ceu, Properties.ARemainder.bqf, GH_ParamAccess.item);
            pManager.AddNumberParameter(Properties.ARemainder.cff, Properties.ARemainder.cbw, Properties.ARemainder.cbx, GH_ParamAccess.item);
            pManager.AddNumberParameter(Properties.ARemainder.coh, Properties.ARemainder.coh, Properties.ARemainder.coi, GH_ParamAccess.item);
            pManager.AddNumberParameter(Properties.ARemainder.cne, Properties.ARemainder.cmv, Properties.ARemainder.cmw, GH_ParamAccess.item);

            // Input 9 defaults to 1 and is read into ImportanceFactor in SolveInstance.
            pManager.AddNumberParameter(Properties.ARemainder.cnc, Properties.ARemainder.cnc, Properties.ARemainder.cna, GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter(Properties.ARemainder.aki, Properties.ARemainder.cyp, Properties.ARemainder.awe, GH_ParamAccess.item, false);
            ((GH_ParamManager)pManager)[5].Optional = ((GH_ParamManager)pManager)[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Properties.ARemainder.max, Properties.ARemainder.uv, Properties.ARemainder.cqa, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            // The version is fixed to NBCC2005 rather than read from an input; the int round trip
            // casts back to the same enum value.
            int vers = (int)SAPLoadPatternAutoWindNBCC.Version.NBCC2005;
            SAPLoadPatternAutoWindNBCC pat = new SAPLoadPatternAutoWindNBCC(0, name, (SAPLoadPatternAutoWindNBCC.Version)vers);
            bool ExposureFromAreaElements = true;
            DA.GetData(1, ref ExposureFromAreaElements);
            pat.ExposureFromAreaElements = ExposureFromAreaElements;

            double dirangle = 0, peak = 0, pressure = 0;
            DA.GetData(2, ref dirangle);
            pat.DirAngle = dirangle;
            DA.GetData(3, ref peak);
            pat.Cpw = peak;
            DA.GetData(4, ref pressure);
            pat.Cpl = pressure;
            // Top and Bottom are stored as given, without the mScaleFromCAD factor that
            // ggLoadPatternAutoWindNBCC applies to the same properties.
            double Top = double.NaN, Bottom = double.NaN, gust = 0, g1 = 0, imp = 0;
            if (DA.GetData(5, ref Top))
                pat.TopZ = Top;
            if (DA.GetData(6, ref Bottom))
                pat.BottomZ = Bottom;
            // Inputs 7 to 9 map to q, GustFactor and ImportanceFactor. NBCCCase, Terrain,
            // TopographicFactor, CeWindward and CeLeeward are not set by this component.
            DA.GetData(7, ref gust);
            pat.q = gust;
            DA.GetData(8, ref g1);
            pat.GustFactor = g1;
            DA.GetData(9, ref imp);
            pat.ImportanceFactor = imp;
            bool userexp = false;
            DA.GetData(10, ref userexp);
            pat.UserExposure = userexp;
            GH_LoadCase obj = new GH_LoadCase(pat);
            DA.SetData(0, obj);           
            pelnoVan.allocateLoadCase(pat);
            mExistData.Add(pat.ID);
        }
        public override Guid ComponentGuid => new Guid(Properties.ARemainder.cqq);
        protected override System.Drawing.Bitmap Icon => Properties.Resources._5e2f9886_e1a3_4357_90df_b72ac5f11e77;
        public override void ClearData()
        {
            // Releases each stored load-case ID before clearing the list, in the same order as the
            // general NBCC component.
            foreach (int x in mExistData)
                pelnoVan.releaseLoadCase(x);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
