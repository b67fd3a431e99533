// Stands in for the analysis program's API functions (cSapModel.Func): response spectrum, time history, steady state and power spectral density.
namespace CSiAPIv1
{
    /// <summary>
    /// The functions are the items of the model's "Function" table. An item's Kind is the function kind (1 response spectrum,
    /// 2 time history, 3 power spectral density, 4 steady state) and its "FuncType" the way it was defined (1 user values, 8 and
    /// 15 the two Eurocode 8 spectra, 17 the NZS 1170 spectrum).
    /// </summary>
    public class cFunction : SettingsPart
    {
        internal cFunction(cSapModel model) : base(model)
        {
            FuncRS = new cFunctionRS(model);
            FuncTH = new cFunctionTH(model);
            FuncPSD = new cFunctionPSD(model);
            FuncSS = new cFunctionSS(model);
        }

        public cFunctionRS FuncRS { get; }
        public cFunctionTH FuncTH { get; }
        public cFunctionPSD FuncPSD { get; }
        public cFunctionSS FuncSS { get; }

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Model.Table("Function").Names(ref NumberNames, ref MyName);

        public int GetTypeOAPI(string Name, ref int FuncType, ref int AddType)
        {
            ModelItem item = Model.Table("Function")[Name];
            if (item != null)
            {
                FuncType = item.Kind;
                AddType = item.Value("FuncType", 0, 0);
            }
            return Code(item != null);
        }

        /// <summary>The values a user function was given; a function defined by a code gives no values.</summary>
        public int GetValues(string Name, ref int NumberItems, ref double[] MyTime, ref double[] Value)
        {
            ModelItem item = Model.Table("Function")[Name];
            if (item == null)
                return 1;
            object[] v = item.Get("Values");
            NumberItems = Count(v);
            MyTime = Give<double>(v, 1);
            Value = Give<double>(v, 2);
            return 0;
        }
    }

    public abstract class cFunctionKind : SettingsPart
    {
        readonly int kind;

        internal cFunctionKind(cSapModel model, int kind) : base(model) { this.kind = kind; }

        /// <summary>Adds the function, or defines an existing one anew, with the settings given.</summary>
        internal int Define(string name, int funcType, params object[] settings)
        {
            if (string.IsNullOrEmpty(name))
                return 1;
            ModelItem item = Model.Table("Function").Add(name);
            item.Kind = kind;
            item.Values.Clear();
            item.Set("FuncType", funcType);
            item.Set("Settings", settings);
            return 0;
        }

        /// <summary>A function of user values; 1 when an array is shorter than the count.</summary>
        internal int DefineUser(string name, int count, double[] x, double[] y, params object[] settings)
        {
            if (count < 0 || (count > 0 && (x == null || y == null || x.Length < count || y.Length < count)) || Define(name, 1, settings) != 0)
                return 1;
            return PutArrays(Model.Table("Function")[name], "Values", count, x, y);
        }
    }

    public class cFunctionRS : cFunctionKind
    {
        internal cFunctionRS(cSapModel model) : base(model, 1) { }

        public int SetUser(string Name, int NumberItems, ref double[] Period, ref double[] Value, double DampRatio) => DefineUser(Name, NumberItems, Period, Value, DampRatio);

        public int SetEuroCode8(string Name, double AG, int S, double n, double DampRatio) => Define(Name, 8, AG, S, n, DampRatio);

        public int SetEurocode82004_1(string Name, int Country, int Direction, int SpectrumType, int GroundType, double ag, double S, double AvgOverAg, double Tb, double Tc, double Td, double Beta, double q, double DampRatio)
        {
            return Define(Name, 15, Country, Direction, SpectrumType, GroundType, ag, S, AvgOverAg, Tb, Tc, Td, Beta, q, DampRatio);
        }

        public int SetNZS11702004_1(string Name, int SpectrumType, int SiteClass, double Z, double R, double D, bool UserPeriod, double Period, double DampRatio)
        {
            return Define(Name, 17, SpectrumType, SiteClass, Z, R, D, UserPeriod, Period, DampRatio);
        }
    }

    public class cFunctionTH : cFunctionKind
    {
        internal cFunctionTH(cSapModel model) : base(model, 2) { }

        public int SetUser(string Name, int NumberItems, ref double[] MyTime, ref double[] Value) => DefineUser(Name, NumberItems, MyTime, Value);
    }

    public class cFunctionPSD : cFunctionKind
    {
        internal cFunctionPSD(cSapModel model) : base(model, 3) { }

        public int SetUser(string Name, int NumberItems, ref double[] Frequency, ref double[] Value) => DefineUser(Name, NumberItems, Frequency, Value);
    }

    public class cFunctionSS : cFunctionKind
    {
        internal cFunctionSS(cSapModel model) : base(model, 4) { }

        public int SetUser(string Name, int NumberItems, ref double[] Frequency, ref double[] Value) => DefineUser(Name, NumberItems, Frequency, Value);
    }
}
