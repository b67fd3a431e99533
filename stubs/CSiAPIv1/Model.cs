// Stands in for the analysis program's API: the in-memory model store that every API object reads and writes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>One load assigned to a model item: its kind (the setter's name), pattern and values.</summary>
    [Serializable]
    public class ModelLoad
    {
        public string Kind, Pattern;
        public object[] Values;
    }

    /// <summary>One named thing of the model (object, property, definition): what its setters stored, by key.</summary>
    [Serializable]
    public class ModelItem
    {
        public string Name;
        /// <summary>The sub-type the item was defined as (section shape, material type, area property type...).</summary>
        public int Kind;
        public bool Selected;
        public readonly Dictionary<string, object[]> Values = new Dictionary<string, object[]>(StringComparer.OrdinalIgnoreCase);
        public readonly HashSet<string> Groups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<ModelLoad> Loads = new List<ModelLoad>();

        public ModelItem(string name) { Name = name; }
        public static object Copy(object value) => value is Array a ? a.Clone() : value;
        public void Set(string key, params object[] values) { Values[key] = values.Select(Copy).ToArray(); }
        public object[] Get(string key) => Values.TryGetValue(key, out object[] v) ? v.Select(Copy).ToArray() : null;
        public T Value<T>(string key, int index, T fallback = default(T))
        {
            return Values.TryGetValue(key, out object[] v) && index < v.Length && v[index] is T t ? (T)Copy(t) : fallback;
        }
        /// <summary>Adds a load; with replace, the loads of the same kind and pattern go first.</summary>
        public void AddLoad(string kind, string pattern, bool replace, params object[] values)
        {
            if (replace)
                Loads.RemoveAll(l => l.Kind == kind && string.Equals(l.Pattern, pattern, StringComparison.OrdinalIgnoreCase));
            Loads.Add(new ModelLoad { Kind = kind, Pattern = pattern, Values = values.Select(Copy).ToArray() });
        }
        public void DeleteLoads(string kind, string pattern)
        {
            Loads.RemoveAll(l => l.Kind == kind && string.Equals(l.Pattern, pattern, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The named items of one kind, in the order they were added; names compare without case.</summary>
    [Serializable]
    public class ModelTable
    {
        readonly Dictionary<string, ModelItem> byName = new Dictionary<string, ModelItem>(StringComparer.OrdinalIgnoreCase);
        readonly List<ModelItem> items = new List<ModelItem>();
        int lastNumber;

        public ModelItem this[string name] => name != null && byName.TryGetValue(name, out ModelItem item) ? item : null;
        public IEnumerable<ModelItem> Items => items;
        public int Count => items.Count;

        /// <summary>Finds the named item or adds it; an empty name gets the next free number.</summary>
        public ModelItem Add(string name)
        {
            if (string.IsNullOrEmpty(name))
                name = NewName();
            ModelItem item = this[name];
            if (item == null)
            {
                item = new ModelItem(name);
                byName[name] = item;
                items.Add(item);
            }
            return item;
        }
        public string NewName()
        {
            string name;
            do name = (++lastNumber).ToString(); while (byName.ContainsKey(name));
            return name;
        }
        public bool Remove(string name)
        {
            ModelItem item = this[name];
            if (item == null)
                return false;
            byName.Remove(name);
            items.Remove(item);
            return true;
        }
        public bool Rename(string name, string newName)
        {
            ModelItem item = this[name], other = this[newName];
            if (item == null || string.IsNullOrEmpty(newName) || (other != null && other != item))
                return false;
            byName.Remove(name);
            item.Name = newName;
            byName[newName] = item;
            return true;
        }
        /// <summary>Fills a name list the way the API's GetNameList calls return it.</summary>
        public int Names(ref int count, ref string[] names, Func<ModelItem, bool> which = null)
        {
            names = items.Where(which ?? (i => true)).Select(i => i.Name).ToArray();
            count = names.Length;
            return 0;
        }
    }

    /// <summary>Base of the API's sub-objects: the model they belong to and the return codes they give.</summary>
    public abstract class ModelPart
    {
        protected readonly cSapModel Model;
        protected ModelPart(cSapModel model) { Model = model; }
        /// <summary>0 when done, 1 when not (a name that is not there, a value that does not fit).</summary>
        protected static int Code(bool done) => done ? 0 : 1;
        /// <summary>Stores values under key on the named item of a table; 1 when the name is not there.</summary>
        protected static int Put(ModelTable table, string name, string key, params object[] values)
        {
            ModelItem item = table[name];
            item?.Set(key, values);
            return Code(item != null);
        }
        /// <summary>Adds the named item to a table, or redefines it, as the given kind with values under key; 1 for an empty name.</summary>
        protected static int Define(ModelTable table, string name, int kind, string key, params object[] values)
        {
            if (string.IsNullOrEmpty(name))
                return 1;
            ModelItem item = table.Add(name);
            item.Kind = kind;
            item.Set(key, values);
            return 0;
        }
        /// <summary>Gives back the values stored under key on the named item, or null when there are none.</summary>
        protected static object[] Take(ModelTable table, string name, string key) => table[name]?.Get(key);
        /// <summary>One column of a list of rows, as the typed array a getter hands back.</summary>
        protected static T[] Column<T>(List<object[]> rows, int index) => rows.Select(r => (T)r[index]).ToArray();
    }

    /// <summary>Base of the object sub-objects (points, frames, areas...): the calls by name, group or selection.</summary>
    public abstract class ObjectPart : ModelPart
    {
        readonly string kind;
        protected ObjectPart(cSapModel model, string kind) : base(model) { this.kind = kind; }
        protected ModelTable Table => Model.Table(kind);

        /// <summary>The items a call addresses: the named object, a group's objects or the selected ones; null when the name is not there.</summary>
        protected List<ModelItem> Targets(string name, eItemType itemType)
        {
            switch (itemType)
            {
                case eItemType.Group:
                    return Model.GroupExists(name) ? Table.Items.Where(i => Model.InGroup(i, name)).ToList() : null;
                case eItemType.SelectedObjects:
                    return Table.Items.Where(i => i.Selected).ToList();
                default:
                    ModelItem item = Table[name];
                    return item == null ? null : new List<ModelItem> { item };
            }
        }
        protected int ForEach(string name, eItemType itemType, Action<ModelItem> action)
        {
            List<ModelItem> targets = Targets(name, itemType);
            targets?.ForEach(action);
            return Code(targets != null);
        }
        protected int Assign(string name, eItemType itemType, string key, params object[] values) => ForEach(name, itemType, i => i.Set(key, values));
        protected int Names(ref int count, ref string[] names) => Table.Names(ref count, ref names);
        protected int Remove(string name, eItemType itemType) => ForEach(name, itemType, i => Table.Remove(i.Name));
        protected int Rename(string name, string newName) => Code(Table.Rename(name, newName));
        protected int GroupAssign(string name, string group, bool remove, eItemType itemType)
        {
            if (!Model.GroupExists(group))
                return 1;
            return ForEach(name, itemType, i => { if (remove) i.Groups.Remove(group); else i.Groups.Add(group); });
        }
        /// <summary>Adds a load of the given load pattern to the addressed objects; 1 when the pattern or the name is not there.</summary>
        protected int AddLoad(string name, eItemType itemType, string kind, string pattern, bool replace, params object[] values)
            => ForPattern(name, itemType, pattern, i => i.AddLoad(kind, pattern, replace, values));
        /// <summary>Runs a load change of the given load pattern on the addressed objects; 1 when the pattern or the name is not there.</summary>
        protected int ForPattern(string name, eItemType itemType, string pattern, Action<ModelItem> add)
            => Model.Table("LoadPattern")[pattern] == null ? 1 : ForEach(name, itemType, add);
        protected int DeleteLoads(string name, eItemType itemType, string kind, string pattern) => ForPattern(name, itemType, pattern, i => i.DeleteLoads(kind, pattern));
        /// <summary>The loads of one kind on the addressed objects, one row each: object names and patterns filled, the stored values returned.</summary>
        protected List<object[]> Loads(string name, eItemType itemType, string kind, ref int count, ref string[] names, ref string[] patterns)
        {
            List<ModelItem> targets = Targets(name, itemType);
            if (targets == null)
                return null;
            var loads = targets.SelectMany(i => i.Loads.Where(l => l.Kind == kind).Select(l => new { i.Name, l.Pattern, l.Values })).ToList();
            names = loads.Select(l => l.Name).ToArray();
            patterns = loads.Select(l => l.Pattern).ToArray();
            count = loads.Count;
            return loads.Select(l => l.Values).ToList();
        }
        /// <summary>Adds an object joining the named points under the user name, or the next free number when it is empty or taken; 1 when a point is not there.</summary>
        protected int AddByPoints(string[] points, ref string name, string propName, string userName)
        {
            ModelTable pointTable = Model.Table("Point");
            if (points.Any(p => pointTable[p] == null))
                return 1;
            ModelItem item = Table.Add(string.IsNullOrEmpty(userName) || Table[userName] != null ? Table.NewName() : userName);
            item.Set("Points", (object)points.Select(p => pointTable[p].Name).ToArray());
            item.Set("Property", propName);
            name = item.Name;
            return 0;
        }
        protected string[] PointsOf(string name) => Table[name]?.Value<string[]>("Points", 0);
        protected int GetTwoPoints(string name, ref string point1, ref string point2)
        {
            string[] points = PointsOf(name);
            if (points == null)
                return 1;
            point1 = points[0];
            point2 = points.Length > 1 ? points[1] : "";
            return 0;
        }
        protected int GetProp(string name, ref string propName)
        {
            ModelItem item = Table[name];
            propName = item?.Value("Property", 0, "") ?? propName;
            return Code(item != null);
        }
        /// <summary>Sets the local axis angle; advanced local axes set before are dropped.</summary>
        protected int LocalAxes(string name, double angle, eItemType itemType) => ForEach(name, itemType, i => { i.Set("LocalAxes", angle); i.Values.Remove("LocalAxesAdvanced"); });
        /// <summary>The local axis angle, and whether advanced local axes are active.</summary>
        protected int GetAxes(string name, ref double angle, ref bool advanced)
        {
            ModelItem item = Table[name];
            if (item == null)
                return 1;
            angle = item.Value("LocalAxes", 0, 0.0);
            advanced = item.Value("LocalAxesAdvanced", 0, false);
            return 0;
        }
        protected int GetGuid(string name, ref string guid)
        {
            ModelItem item = Table[name];
            guid = item?.Value("GUID", 0, "") ?? guid;
            return Code(item != null);
        }
        protected int SetGuid(string name, string guid) => Put(Table, name, "GUID", string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid);
    }
}
