// Stands in for the analysis program's API load patterns (cSapModel.LoadPatterns) with their automatic seismic and wind loads.
namespace CSiAPIv1
{
    /// <summary>The patterns are the items of the model's "LoadPattern" table; an item's Kind is its eLoadPatternType.</summary>
    public class cLoadPatterns : SettingsPart
    {
        internal cLoadPatterns(cSapModel model) : base(model)
        {
            AutoSeismic = new cAutoSeismic(model);
            AutoWind = new cAutoWind(model);
        }

        public cAutoSeismic AutoSeismic { get; }
        public cAutoWind AutoWind { get; }

        /// <summary>A name already in use gives 1. With AddAnalysisCase a linear static case of the same name applies the pattern.</summary>
        public int Add(string Name, eLoadPatternType MyType, double SelfWTMultiplier, bool AddAnalysisCase)
        {
            ModelTable patterns = Model.Table("LoadPattern");
            if (string.IsNullOrEmpty(Name) || patterns[Name] != null)
                return 1;
            ModelItem item = patterns.Add(Name);
            item.Kind = (int)MyType;
            item.Set("SelfWTMultiplier", SelfWTMultiplier);
            if (AddAnalysisCase && Model.Table("LoadCase")[Name] == null)
            {
                string[] types = { "Load" }, names = { Name };
                double[] factors = { 1 };
                Model.LoadCases.StaticLinear.SetCase(Name);
                Model.LoadCases.StaticLinear.SetLoads(Name, 1, ref types, ref names, ref factors);
            }
            return 0;
        }

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Model.Table("LoadPattern").Names(ref NumberNames, ref MyName);

        public int GetLoadType(string Name, ref eLoadPatternType MyType)
        {
            ModelItem item = Model.Table("LoadPattern")[Name];
            if (item != null)
                MyType = (eLoadPatternType)item.Kind;
            return Code(item != null);
        }

        public int SetSelfWTMultiplier(string Name, double SelfWTMultiplier) => Put(Model.Table("LoadPattern")[Name], "SelfWTMultiplier", SelfWTMultiplier);

        public int GetSelfWTMultiplier(string Name, ref double SelfWTMultiplier)
        {
            ModelItem item = Model.Table("LoadPattern")[Name];
            if (item != null)
                SelfWTMultiplier = item.Value("SelfWTMultiplier", 0, 0.0);
            return Code(item != null);
        }
    }

    /// <summary>An automatic load is kept on its pattern as the code's name followed by the values given; the pattern must be of the matching type.</summary>
    public abstract class cAutoLoadPart : SettingsPart
    {
        readonly string key;
        readonly eLoadPatternType type;

        internal cAutoLoadPart(cSapModel model, string key, eLoadPatternType type) : base(model)
        {
            this.key = key;
            this.type = type;
        }

        /// <summary>
        /// Only keeps the code's name and the values on the pattern; no lateral loads are generated
        /// from them in this stub, whereas the analysis program builds the automatic seismic or
        /// wind loads on the structure from these settings.
        /// </summary>
        internal int Assign(string name, string code, params object[] values)
        {
            ModelItem item = Model.Table("LoadPattern")[name];
            if (item == null || item.Kind != (int)type)
                return 1;
            object[] stored = new object[values.Length + 1];
            stored[0] = code;
            values.CopyTo(stored, 1);
            item.Set(key, stored);
            return 0;
        }
    }

    public class cAutoSeismic : cAutoLoadPart
    {
        internal cAutoSeismic(cSapModel model) : base(model, "AutoSeismic", eLoadPatternType.Quake) { }

        public int SetNBCC2005(string Name, int DirFlag, double Eccen, int CtType, int PeriodFlag, double UserT, bool UserZ, double TopZ, double BottomZ, double PGA, double S02, double S05, double S1, double S2, int SiteClass, double Fa, double Fv, double I, double Mv, double Rd, double Ro)
        {
            return Assign(Name, "NBCC2005", DirFlag, Eccen, CtType, PeriodFlag, UserT, UserZ, TopZ, BottomZ, PGA, S02, S05, S1, S2, SiteClass, Fa, Fv, I, Mv, Rd, Ro);
        }

        public int SetAS11702007(string Name, int DirFlag, double Eccen, int PeriodFlag, double Kt, double UserT, bool UserZ, double TopZ, double BottomZ, int SiteClass, double Kp, double Z, double Sp, double Mu)
        {
            return Assign(Name, "AS11702007", DirFlag, Eccen, PeriodFlag, Kt, UserT, UserZ, TopZ, BottomZ, SiteClass, Kp, Z, Sp, Mu);
        }

        public int SetNZS11702004_1(string Name, int DirFlag, double Eccen, int PeriodFlag, double UserT, bool UserZ, double TopZ, double BottomZ, int SiteClass, double Z, double R, double N, double Sp, double Mu, bool UserHeight, double Height)
        {
            return Assign(Name, "NZS11702004", DirFlag, Eccen, PeriodFlag, UserT, UserZ, TopZ, BottomZ, SiteClass, Z, R, N, Sp, Mu, UserHeight, Height);
        }

        public int SetUBC97(string Name, int DirFlag, double Eccen, int PeriodFlag, double CT, double UserT, bool UserZ, double TopZ, double BottomZ, int CoeffFlag, int SoilProfileType, double Z, double Ca, double Cv, int NearSourceFlag, int SourceType, double Distance, double Na, double Nv, double I, double R)
        {
            return Assign(Name, "UBC97", DirFlag, Eccen, PeriodFlag, CT, UserT, UserZ, TopZ, BottomZ, CoeffFlag, SoilProfileType, Z, Ca, Cv, NearSourceFlag, SourceType, Distance, Na, Nv, I, R);
        }
    }

    public class cAutoWind : cAutoLoadPart
    {
        internal cAutoWind(cSapModel model) : base(model, "AutoWind", eLoadPatternType.Wind) { }

        public int SetASCE716(string Name, int ExposureFrom, double DirAngle, double Cpw, double Cpl, int ASCECase, double e1, double e2, bool UserZ, double TopZ, double BottomZ, double WindSpeed, int ExposureType, double Kzt, double GustFactor, double Kd, double SolidGrossRatio, bool UserExposure)
        {
            return Assign(Name, "ASCE716", ExposureFrom, DirAngle, Cpw, Cpl, ASCECase, e1, e2, UserZ, TopZ, BottomZ, WindSpeed, ExposureType, Kzt, GustFactor, Kd, SolidGrossRatio, UserExposure);
        }

        public int SetNBCC2005(string Name, int ExposureFrom, double DirAngle, double Cpw, double Cpl, bool UserZ, double TopZ, double BottomZ, double q, double GustFactor, double I, bool UserExposure)
        {
            return Assign(Name, "NBCC2005", ExposureFrom, DirAngle, Cpw, Cpl, UserZ, TopZ, BottomZ, q, GustFactor, I, UserExposure);
        }

        public int SetNBCC2010_1(string Name, int ExposureFrom, double DirAngle, double Cpw, double Cpl, bool UserZ, double TopZ, double BottomZ, double q, double GustFactor, double I, int Terrain, double CeWindward, double CeLeeward, bool UserExposure)
        {
            return Assign(Name, "NBCC2010", ExposureFrom, DirAngle, Cpw, Cpl, UserZ, TopZ, BottomZ, q, GustFactor, I, Terrain, CeWindward, CeLeeward, UserExposure);
        }

        public int SetNBCC2015(string Name, int ExposureFrom, double DirAngle, double Cpw, double Cpl, int NBCCCase, double e1, double e2, bool UserZ, double TopZ, double BottomZ, double q, double GustFactor, double Ct, double I, int Terrain, double CeWindward, double CeLeeward, bool UserExposure)
        {
            return Assign(Name, "NBCC2015", ExposureFrom, DirAngle, Cpw, Cpl, NBCCCase, e1, e2, UserZ, TopZ, BottomZ, q, GustFactor, Ct, I, Terrain, CeWindward, CeLeeward, UserExposure);
        }
    }
}
