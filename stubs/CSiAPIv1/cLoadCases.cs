// Stands in for the analysis program's API load case list (cSapModel.LoadCases) and the base of its case kinds.
namespace CSiAPIv1
{
    /// <summary>The cases are the items of the model's "LoadCase" table; an item's Kind is its case type times ten plus its subtype.</summary>
    public class cLoadCases : SettingsPart
    {
        internal cLoadCases(cSapModel model) : base(model)
        {
            StaticLinear = new cCaseStaticLinear(model);
            StaticLinearMultistep = new cCaseStaticLinearMultistep(model);
            StaticNonlinear = new cCaseStaticNonlinear(model);
            StaticNonlinearStaged = new cCaseStaticNonlinearStaged(model);
            ModalEigen = new cCaseModalEigen(model);
            ModalRitz = new cCaseModalRitz(model);
            ResponseSpectrum = new cCaseResponseSpectrum(model);
            ModHistLinear = new cCaseModalHistoryLinear(model);
            Buckling = new cCaseBuckling(model);
            SteadyState = new cCaseSteadyState(model);
            PSD = new cCasePSD(model);
            Moving = new cCaseMovingLoad(model);
            HyperStatic = new cCaseHyperStatic(model);
        }

        public cCaseStaticLinear StaticLinear { get; }
        public cCaseStaticLinearMultistep StaticLinearMultistep { get; }
        public cCaseStaticNonlinear StaticNonlinear { get; }
        public cCaseStaticNonlinearStaged StaticNonlinearStaged { get; }
        public cCaseModalEigen ModalEigen { get; }
        public cCaseModalRitz ModalRitz { get; }
        public cCaseResponseSpectrum ResponseSpectrum { get; }
        public cCaseModalHistoryLinear ModHistLinear { get; }
        public cCaseBuckling Buckling { get; }
        public cCaseSteadyState SteadyState { get; }
        public cCasePSD PSD { get; }
        public cCaseMovingLoad Moving { get; }
        public cCaseHyperStatic HyperStatic { get; }

        internal bool IsModal(string name) => ModalEigen.Case(name) != null || ModalRitz.Case(name) != null;

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Model.Table("LoadCase").Names(ref NumberNames, ref MyName);

        public int GetTypeOAPI(string Name, ref eLoadCaseType CaseType, ref int SubType)
        {
            ModelItem item = Model.Table("LoadCase")[Name];
            if (item == null)
                return 1;
            CaseType = (eLoadCaseType)(item.Kind / 10);
            SubType = item.Kind % 10;
            return 0;
        }
    }

    /// <summary>One kind of load case: its cases are the "LoadCase" items of its type and subtype.</summary>
    public abstract class cLoadCaseKind : SettingsPart
    {
        readonly int kind;

        internal cLoadCaseKind(cSapModel model, eLoadCaseType type, int subType) : base(model) { kind = (int)type * 10 + subType; }

        internal ModelItem Case(string name)
        {
            ModelItem item = Model.Table("LoadCase")[name];
            return item != null && item.Kind == kind ? item : null;
        }

        /// <summary>Adds the case, or makes an existing case of that name a fresh case of this kind.</summary>
        public int SetCase(string Name)
        {
            if (string.IsNullOrEmpty(Name))
                return 1;
            ModelItem item = Model.Table("LoadCase").Add(Name);
            item.Kind = kind;
            item.Values.Clear();
            return 0;
        }

        internal int Put(string name, string key, params object[] values) => Put(Case(name), key, values);

        internal int Read(string name, string key, out object[] values) => Read(Case(name), key, out values);

        internal int PutArrays(string name, string key, int count, params System.Array[] arrays) => PutArrays(Case(name), key, count, arrays);

        /// <summary>0 for an existing case, with values null when no arrays were stored (no loads, say).</summary>
        internal int GetArrays(string name, string key, out object[] values)
        {
            ModelItem item = Case(name);
            values = item?.Get(key);
            return Code(item != null);
        }

        /// <summary>The case named must exist; an empty name starts from zero conditions.</summary>
        internal int PutCaseName(string name, string key, string other)
        {
            if (!string.IsNullOrEmpty(other) && Model.Table("LoadCase")[other] == null)
                return 1;
            return Put(name, key, other ?? "");
        }

        internal int GetCaseName(string name, string key, ref string other)
        {
            ModelItem item = Case(name);
            if (item != null)
                other = item.Value(key, 0, "");
            return Code(item != null);
        }

        /// <summary>The loads stored under "Loads": a count, the load types and names, and one more array.</summary>
        internal int ReadLoads<T>(string name, ref int count, ref string[] loadType, ref string[] loadName, ref T[] third)
        {
            object[] v;
            int ret = GetArrays(name, "Loads", out v);
            if (ret == 0)
            {
                count = Count(v);
                loadType = Give<string>(v, 1);
                loadName = Give<string>(v, 2);
                third = Give<T>(v, 3);
            }
            return ret;
        }

        internal int ReadLoads<T, U>(string name, ref int count, ref string[] loadType, ref string[] loadName, ref T[] third, ref U[] fourth)
        {
            object[] v;
            int ret = ReadLoads(name, ref count, ref loadType, ref loadName, ref third);
            if (ret == 0 && GetArrays(name, "Loads", out v) == 0)
                fourth = Give<U>(v, 4);
            return ret;
        }
    }
}
