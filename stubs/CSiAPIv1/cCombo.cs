// Stands in for the analysis program's API load combinations (cSapModel.RespCombo) and mass sources (cSapModel.SourceMass).
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>The combinations are the items of the model's "Combo" table; an item's Kind is its combination type.</summary>
    public class cCombo : SettingsPart
    {
        internal cCombo(cSapModel model) : base(model) { }

        ModelItem Combo(string name) => Model.Table("Combo")[name];

        public int Add(string Name, int ComboType)
        {
            ModelTable combos = Model.Table("Combo");
            if (string.IsNullOrEmpty(Name) || combos[Name] != null)
                return 1;
            combos.Add(Name).Kind = ComboType;
            return 0;
        }

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Model.Table("Combo").Names(ref NumberNames, ref MyName);

        public int GetTypeOAPI(string Name, ref int ComboType)
        {
            ModelItem item = Combo(Name);
            if (item != null)
                ComboType = item.Kind;
            return Code(item != null);
        }

        public int SetNote(string Name, string Note) => Put(Combo(Name), "Note", Note ?? "");

        public int GetNote(string Name, ref string Note)
        {
            ModelItem item = Combo(Name);
            if (item != null)
                Note = item.Value("Note", 0, "");
            return Code(item != null);
        }

        /// <summary>Adds a case or combination to the combination, or changes its factor when it is there already; the member must exist.</summary>
        public int SetCaseList(string Name, ref eCNameType CNameType, string CName, double SF)
        {
            ModelItem item = Combo(Name);
            ModelItem member = Model.Table(CNameType == eCNameType.LoadCase ? "LoadCase" : "Combo")[CName];
            if (item == null || member == null || member == item)
                return 1;
            int count = 0;
            eCNameType[] types = null;
            string[] names = null;
            double[] factors = null;
            GetCaseList(Name, ref count, ref types, ref names, ref factors);
            int at = -1;
            for (int i = 0; i < count; i++)
                if (types[i] == CNameType && string.Equals(names[i], member.Name, System.StringComparison.OrdinalIgnoreCase))
                    at = i;
            if (at < 0)
            {
                at = count++;
                System.Array.Resize(ref types, count);
                System.Array.Resize(ref names, count);
                System.Array.Resize(ref factors, count);
            }
            types[at] = CNameType;
            names[at] = member.Name;
            factors[at] = SF;
            return PutArrays(item, "Cases", count, types, names, factors);
        }

        public int GetCaseList(string Name, ref int NumberItems, ref eCNameType[] CNameType, ref string[] CName, ref double[] SF)
        {
            ModelItem item = Combo(Name);
            if (item == null)
                return 1;
            object[] v = item.Get("Cases");
            NumberItems = Count(v);
            CNameType = Give<eCNameType>(v, 1);
            CName = Give<string>(v, 2);
            SF = Give<double>(v, 3);
            return 0;
        }
    }

    /// <summary>The mass sources are the items of the model's "MassSource" table.</summary>
    public class cMassSource : SettingsPart
    {
        internal cMassSource(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Model.Table("MassSource").Names(ref NumberNames, ref MyName);

        /// <summary>Adds or changes the mass source; every load pattern named must exist. The default one is the only default.</summary>
        public int SetMassSource(string Name, bool MassFromElements, bool MassFromMasses, bool MassFromLoads, bool IsDefault, int NumberLoads, ref string[] LoadPat, ref double[] SF)
        {
            ModelTable patterns = Model.Table("LoadPattern");
            if (string.IsNullOrEmpty(Name) || NumberLoads < 0 || (NumberLoads > 0 && (LoadPat == null || SF == null || LoadPat.Length < NumberLoads || SF.Length < NumberLoads || LoadPat.Take(NumberLoads).Any(p => patterns[p] == null))))
                return 1;
            ModelTable sources = Model.Table("MassSource");
            ModelItem item = sources.Add(Name);
            PutArrays(item, "Loads", NumberLoads, LoadPat, SF);
            item.Set("From", MassFromElements, MassFromMasses, MassFromLoads);
            if (IsDefault)
                foreach (ModelItem other in sources.Items)
                    other.Set("IsDefault", other == item);
            else
                item.Set("IsDefault", false);
            return 0;
        }
    }
}
