/*
 * Collects the inputs for an NBCC auto-wind load pattern, copies each onto a
 * SAPLoadPatternAutoWindNBCC, and outputs the result as a GH_LoadCase, which the static case
 * component accepts. The version, NBCC case and terrain are chosen by integer inputs whose named
 * values come from the matching enums on SAPLoadPatternAutoWindNBCC. Each pattern built is
 * registered with pelnoVan.allocateLoadCase and its ID kept in mExistData. ClearData later
 * releases every stored ID through releaseLoadCase, then clears the list and the base data.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class ggLoadPatternAutoWindNBCC : ggGHComp
    {
        public ggLoadPatternAutoWindNBCC() : base("SAP AutoWind NBCC", "SAP NBCC Wind", "Create Wind Load Pattern according to NBCC", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Properties.ARemainder.adl, Properties.ARemainder.bju, Properties.ARemainder.adl, GH_ParamAccess.item);
            // The option text and named values are built from Enum.GetNames, so they follow the
            // enum's member order. pManager[1] must stay the index of this integer input for
            // AddNamedValues to attach to it.
            string[] names = Enum.GetNames(typeof(SAPLoadPatternAutoWindNBCC.Version));              
            pManager.AddIntegerParameter(Properties.ARemainder.bms, Properties.ARemainder.adh, Properties.ARemainder.bmt + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 2);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, names);
            pManager.AddBooleanParameter(Properties.ARemainder.adg, Properties.ARemainder.bjq, Properties.ARemainder.ajb, GH_ParamAccess.item, true);
            pManager.AddNumberParameter(Properties.ARemainder.aix, Properties.ARemainder.aiw, Properties.ARemainder.aiy, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Properties.ARemainder.aiu, Properties.ARemainder.aiv, Properties.ARemainder.ala, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Properties.ARemainder.dvf, Properties.ARemainder.brc, Properties.ARemainder.brd, GH_ParamAccess.item, 0);

            // The same setup repeats for the Case enum at input 6 and the TerrainType enum at
            // input 15. Adding or removing an input before them shifts these indices and the
            // hard-coded ones in SolveInstance.
            names = Enum.GetNames(typeof(SAPLoadPatternAutoWindNBCC.Case));
            pManager.AddIntegerParameter(Properties.ARemainder.bvf, Properties.ARemainder.bvc, Properties.ARemainder.bvd + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 4);
            ggGHBasic.AddNamedValues(pManager[6] as Param_Integer, names);
            pManager.AddNumberParameter(Properties.ARemainder.bve, Properties.ARemainder.bjq, Properties.ARemainder.bvg, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(Properties.ARemainder.bva, Properties.ARemainder.bjq, Properties.ARemainder.bur, GH_ParamAccess.item, 0);
            // Inputs 9 and 10 (this one and the next) have no default and are made optional at the
            // end of the method; SolveInstance writes them only when they hold data.
            pManager.AddNumberParameter(Properties.ARemainder.dbc, Properties.ARemainder.cfc, Properties.ARemainder.aox, GH_ParamAccess.item);
            pManager.AddNumberParameter(Properties.ARemainder.cat, Properties.ARemainder.bsv, Properties.ARemainder.bsw, GH_ParamAccess.item);
            pManager.AddNumberParameter(Properties.ARemainder.dcr, Properties.ARemainder.dcr, Properties.ARemainder.dcs, GH_ParamAccess.item);
            pManager.AddNumberParameter(Properties.ARemainder.dbm, Properties.ARemainder.bzx, Properties.ARemainder.bzy, GH_ParamAccess.item, 2);
            pManager.AddNumberParameter(Properties.ARemainder.dac, Properties.ARemainder.cfc, Properties.ARemainder.ahd, GH_ParamAccess.item, 1);
            pManager.AddNumberParameter(Properties.ARemainder.czz, Properties.ARemainder.cyr, Properties.ARemainder.amp, GH_ParamAccess.item, 1);
            names = Enum.GetNames(typeof(SAPLoadPatternAutoWindNBCC.TerrainType));
            pManager.AddIntegerParameter(Properties.ARemainder.dby, Properties.ARemainder.cfc, Properties.ARemainder.dbq + ggGHBasic.createOptionString(names), GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager[15] as Param_Integer, names);
            pManager.AddNumberParameter(Properties.ARemainder.pt, Properties.ARemainder.aiv, Properties.ARemainder.amj, GH_ParamAccess.item, 1);

            pManager.AddNumberParameter(Properties.ARemainder.buv, Properties.ARemainder.brc, Properties.ARemainder.bux, GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter(Properties.ARemainder.we, Properties.ARemainder.bjq, Properties.ARemainder.auq, GH_ParamAccess.item, false);
            ((GH_ParamManager)pManager)[9].Optional = ((GH_ParamManager)pManager)[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Properties.ARemainder.hd, Properties.ARemainder.sb, Properties.ARemainder.sc, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            // version is set from the integer at input 1; with its registered default of 2, an
            // unconnected input still yields 2 here.
            int vers = 2;
            SAPLoadPatternAutoWindNBCC.Version version = (SAPLoadPatternAutoWindNBCC.Version)vers;
            int y = 0;
            DA.GetData(1, ref y);
            try
            {
                version = (SAPLoadPatternAutoWindNBCC.Version)y;
            }
            catch (Exception) { }
            // The pattern is created with the chosen version first, and every later input is then
            // written onto it as a property, read in input order.
            SAPLoadPatternAutoWindNBCC pat = new SAPLoadPatternAutoWindNBCC(0, name, version);
            bool ExposureFromAreaElements = true;
            DA.GetData(2, ref ExposureFromAreaElements);
            pat.ExposureFromAreaElements = ExposureFromAreaElements;
            double dirangle = 0;
            // Top and Bottom start as NaN but reach the pattern only when inputs 9 and 10 have
            // data, so an empty input leaves TopZ and BottomZ untouched.
            double peak = 0, pressure = 0, h1 = 0, h2 = 0, Top = double.NaN, Bottom = double.NaN, gust = 0, g1 = 0, g2 = 0, kt = 0, kw = 0, imp = 0;
            DA.GetData(3, ref dirangle);
            pat.DirAngle = dirangle;
            DA.GetData(4, ref peak);
            pat.Cpw = peak;
            DA.GetData(5, ref pressure);
            pat.Cpl = pressure;
            // y is reused for each enum input; the registered defaults are 4 for the case at input
            // 6 and 1 for the terrain at input 15.
            DA.GetData(6, ref y);
            SAPLoadPatternAutoWindNBCC.Case cas = SAPLoadPatternAutoWindNBCC.Case.ALL;
            try
            {
                cas = (SAPLoadPatternAutoWindNBCC.Case)y;
            }
            catch (Exception) { }
            pat.NBCCCase = cas;
            DA.GetData(7, ref h1);
            pat.e1 = h1;
            DA.GetData(8, ref h2);
            pat.e2 = h2;
            // Elevations are multiplied by SolviFen.mScaleFromCAD before storing; for example,
            // with a scale of 0.5, a Top of 10 is stored as 5.
            if (DA.GetData(9, ref Top))
                pat.TopZ = Top * ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
            if (DA.GetData(10, ref Bottom))
                pat.BottomZ = Bottom * ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
            // Inputs 11 to 14 map in order to q, GustFactor, TopographicFactor and
            // ImportanceFactor. The local names do not follow that order, so go by the index when
            // changing a mapping.
            DA.GetData(11, ref gust);
            pat.q = gust;
            DA.GetData(12, ref g1);
            pat.GustFactor = g1;
            DA.GetData(13, ref kt);
            pat.TopographicFactor = kt;
            DA.GetData(14, ref g2);
            pat.ImportanceFactor = g2;
            SAPLoadPatternAutoWindNBCC.TerrainType terrain = SAPLoadPatternAutoWindNBCC.TerrainType.Rough;
            DA.GetData(15, ref y);
            try
            {
                terrain = (SAPLoadPatternAutoWindNBCC.TerrainType)y;
            }
            catch (Exception) { }
            pat.Terrain = terrain;
            // Inputs 16 and 17 set CeWindward and CeLeeward, each with a registered default of 1.
            DA.GetData(16, ref kw);
            pat.CeWindward = kw;
            DA.GetData(17, ref imp);
            pat.CeLeeward = imp;
            bool userexp = false;
            // UserExposure defaults to false both here and at registration, so an unconnected
            // input 18 leaves it false.
            DA.GetData(18, ref userexp);
            pat.UserExposure = userexp;
            GH_LoadCase obj = new GH_LoadCase(pat);
            DA.SetData(0, obj);           
            pelnoVan.allocateLoadCase(pat);
            mExistData.Add(pat.ID);
        }
        public override Guid ComponentGuid => new Guid(Properties.ARemainder.byw);      
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources._5e2f9886_e1a3_4357_90df_b72ac5f11e77;
        public override void ClearData()
        {
            // Releases every load-case ID recorded since the last clear before the list is
            // emptied, so none is left allocated.
            foreach (int x in mExistData)
                pelnoVan.releaseLoadCase(x);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
