/*
 * Stores structural objects so that an object's ID is also its position. StructureArray keeps them
 * in a 1-based array where slot i holds the object with ID i and slot 0 stays empty; the array
 * grows when an object with a larger ID is added. Name lookups try a dictionary built by
 * createIndex, then the last match found, then a linear scan. Add is not reflected in that
 * dictionary until createIndex runs again. StructureArrayAdvanced and BindListStructProp can
 * create missing entries with new T(); BindListStructProp pads ID gaps in its BindingList with
 * dummy items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure
{
    public class StructureArray<T> : IEnumerable<T>, IStructureArray
    where T : class, IStructObj, IDisposable
    {
        /// <summary>
        /// Highest usable ID. Apart from right after the model-only constructor, the backing array
        /// has lockable_max_id + 1 slots.
        /// </summary>
        private int lockable_max_id;
        private int _lockable_min_id;
        /// <summary>
        /// Caches the object from the last successful getByName scan; cleared when that object is
        /// deleted and on Reset.
        /// </summary>
        private T _lockable_Last;
        /// <summary>
        /// Name index filled only by createIndex; null before that and after Reset.
        /// </summary>
        private Dictionary<string, T> _lockable_names;
        private StructureAnalysisModel StructureAnalysisModel;
        /// <summary>
        /// Slot 0 is never filled because Add rejects IDs of zero or below.
        /// </summary>
        private T[] _lockable_list = new T[0];
        internal StructureArray(StructureAnalysisModel model)
        {
            StructureAnalysisModel = model;
            lockable_max_id = 0;
            _lockable_list = new T[0];
        }
        /// <summary>
        /// A negative initSize is clamped to 0; initSize 10 gives 11 slots for IDs 1 to 10.
        /// </summary>
        public StructureArray(StructureAnalysisModel m, int initSize)
        {
            StructureAnalysisModel = m;
            lockable_max_id = Math.Max(0, initSize);
            _lockable_list = new T[lockable_max_id + 1];
        }
        /// <summary>
        /// The setter ignores index and stores value at its own ID through Add.
        /// </summary>
        public T this[int index]
        {
            get { return getByID(index); }
            set { Add(value); }
        }
        public T this[string name]
        {
            get
            {
                // Case-insensitive scan in ascending ID order, unlike getByName, which is
                // case-sensitive and uses the index and cache.
                for (int i = 1; i <= lockable_max_id; i++)
                {
                    T ste = _lockable_list[i];
                    if (ste != null)
                        if (string.Compare(ste.Name, name, true) == 0)
                            return ste;
                }
                return default(T);
            }
            set
            {
                for (int i = 1; i < lockable_max_id; i++)
                {
                    T ste = _lockable_list[i];
                    if (ste != null)
                        if (string.Compare(ste.Name, null, true) == 0)
                        {
                            Add(value);
                        }
                }
            }
        }

        /// <summary>
        /// Only grows: any newSize up to the current maximum returns false. For example, max 10 and
        /// newSize 20 give 21 slots with the old 11 copied in, but only if some slot is occupied.
        /// </summary>
        public bool resize(int newSize)
        {
            if (newSize <= lockable_max_id) return false;
            T[] arrayFilled = new T[newSize + 1];
            int last = Last;
            if (last > 0)
                Array.Copy(_lockable_list, arrayFilled, lockable_max_id + 1);
            _lockable_list = arrayFilled;
            lockable_max_id = newSize;
            return true;
        }
        /// <summary>
        /// IDs above the maximum or below zero give null instead of throwing.
        /// </summary>
        public T getByID(int ID)
        {
            if (ID > lockable_max_id)
                return default(T);
            if (ID < 0)
                return default(T);
            return _lockable_list[ID];
        }
        /// <summary>
        /// Lookup order is the name index, then the cached last match, then a case-sensitive scan.
        /// The scan returns the lowest-ID match and caches it.
        /// </summary>
        public T getByName(string name)
        {
            if (_lockable_names != null)
                if (_lockable_names.ContainsKey(name))
                    return _lockable_names[name];
            if (_lockable_Last != null)
                if (string.Compare(_lockable_Last.Name, name) == 0)
                    return _lockable_Last;
            int count = lockable_max_id;
            for (int i = 1; i <= count; i++)
            {
                T ste = _lockable_list[i];
                if (ste != null)
                    if (string.Compare(ste.Name, name) == 0)
                    {
                        _lockable_Last = ste;
                        return ste;
                    }
            }
            return default(T);
        }
        /// <summary>
        /// Returns the first empty slot at or above min, where min is at least 1. Otherwise it
        /// returns the ID just past the end. With IDs 1 to 3 filled and max 3 it returns 4; with
        /// min 7 it returns 7.
        /// </summary>
        internal int findLowestAvailableID(int min = 1)
        {
            int max = lockable_max_id;
            min = Math.Max(1, min);
            for(int i=min; i<=max;i++)
                if (_lockable_list[i] == null)
                    return i;
            return Math.Max(max+1, min);
        }
        /// <summary>
        /// newObj is stored at newObj.ID, not at ID, so the caller must give it the same ID for the
        /// result to sit in the slot that was checked.
        /// </summary>
        public T establishByID(int ID, T newObj)
        {
            T ret = getByID(ID);
            if (ret == null)
            {
                Add(newObj);
                ret = newObj;
            }
            return (ret);
        }
        /// <summary>
        /// Each object goes to its own ID, so objects already stored under the same IDs are
        /// replaced; the objects themselves are shared between both containers.
        /// </summary>
        internal void addAll(StructureArray<T> source)
        {
            foreach (T obj in source)
                if (obj != null)
                    Add(obj);
        }
        /// <summary>
        /// Null objects and IDs of zero or below are refused with false.
        /// </summary>
        public bool Add(T obj)
        {
            if (obj == null)
                return false;
            if (obj.ID <= 0)
                return false;
            if (obj.ID > lockable_max_id)
            {
                // Grows with about 15% headroom: ID 100 with max 50 calls resize(115). Because of
                // truncation, ID 1 gives resize(1).
                int size = (int)(obj.ID * 1.15);
                resize(size);
            }
            // An object already in this slot is replaced without being disposed.
            _lockable_list[obj.ID] = obj;
            // Only StructObj instances receive the back reference to the owning model.
            StructObj so = obj as StructObj;
            if (so != null)
                so.Model = StructureAnalysisModel;
            return true;
        }
        /// <summary>
        /// Empties the slot and returns what was in it, which is null for empty or out-of-range
        /// IDs. With deleteObjs, the object's geometry is removed from the active Rhino document if
        /// one is open.
        /// </summary>
        internal T lockable_physdeleteByID(int ID, bool deleteObjs = true)
        {
            if (ID > lockable_max_id)
                return default(T);
            if(ID < 0)
                return default(T);
            T obj = _lockable_list[ID];
            if (obj != null && obj == _lockable_Last)
                _lockable_Last = null;
            if (obj != null && deleteObjs)
            {
                if (obj == _lockable_Last)
                    _lockable_Last = null; //Don't delete obj as this can screw up anything else that references the object i.e. a load case that has a load applied to this object
                Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
                if (doc != null)
                    obj.deleteObj(doc);
            }
            _lockable_list[ID] = null;
            return obj;
        }
        /// <summary>
        /// Counted by scanning every slot on each call.
        /// </summary>
        public int Count
        {
            get
            {
                int ret=0;
                for (int i = 1; i <= lockable_max_id; i++)
                    if (_lockable_list[i] != null)
                        ret++;
                return ret;
            }
        }
        /// <summary>
        /// Highest occupied ID, or 0 when empty. With max 115 and objects only at IDs 1 to 100, it
        /// returns 100.
        /// </summary>
        public int Last
        {
            get
            {
                int id = lockable_max_id;
                if (id <= 0)
                    return 0;
                while (_lockable_list[id] == null)
                {
                    id--;
                    if (id == 0)
                        return 0;
                }
                return id;
            }
        }
        /// <summary>
        /// Yields occupied slots in ascending ID order and skips empty ones; foreach and LINQ over
        /// IEnumerable&lt;T&gt; use this.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            for (int i = 1; i <= lockable_max_id; i++)
                if (_lockable_list[i] != null)
                    yield return (_lockable_list[i]);
        }
        /// <summary>
        /// Unlike the generic enumerator, this one yields every array slot, including slot 0 and
        /// empty slots.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _lockable_list.GetEnumerator();
        }
        /// <summary>
        /// Keys are case-sensitive. Null or empty names are skipped, and among duplicate names the
        /// lowest ID wins.
        /// </summary>
        internal void createIndex()
        {
            _lockable_names = new Dictionary<string, T>();
            int c = lockable_max_id;
            for (int i = 1; i <= c; ++i)
            {
                T ste = _lockable_list[i];
                if (ste != null)
                    if (!string.IsNullOrEmpty(ste.Name))
                        if (!_lockable_names.ContainsKey(ste.Name))
                            _lockable_names.Add(ste.Name, ste);
            }
        }
        /// <summary>
        /// Every stored object is disposed. With deleteObjs, each object is first removed from the
        /// active document if one is open. Afterwards the array is one empty slot with max 0.
        /// </summary>
        public void Reset(StructureAnalysisModel owner, bool deleteObjs)
        {
            StructureAnalysisModel = owner;
            _lockable_min_id = 0;
            _lockable_Last = null;
            _lockable_names = null;
            if (deleteObjs)
            {
                Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
                int c = this.lockable_max_id;
                for (int i = 1; i <= c; i++)
                {
                    T obj = _lockable_list[i];
                    if (obj != null)
                    {
                        if (doc != null)
                            obj.deleteObj(doc, true);
                        obj.Dispose();
                    }
                }
            }
            else
            {
                int c = this.lockable_max_id;
                for (int i = 1; i <= c; i++)
                {
                    T obj = _lockable_list[i];
                    if (obj != null)
                        obj.Dispose();
                }
            }
            lockable_max_id = 0;
            _lockable_list = new T[1];
        }
        /// <summary>
        /// Returns occupied entries in ID order as a new list, so changing the list does not change
        /// the container.
        /// </summary>
        public List<T> GetAll()
        {
            List<T> ret = new List<T>();
            for (int i = 1; i < _lockable_list.Length; i++)
            {
                if (_lockable_list[i] != null)
                    ret.Add(_lockable_list[i]);
            }
            return ret;
        }
        public List<int> GetAllIDs()
        {
            List<int> ret = new List<int>();
            for (int i = 1; i < _lockable_list.Length; i++)
            {
                if (_lockable_list[i] != null)
                    ret.Add(_lockable_list[i].ID);
            }
            return ret;
        }
    }
    /// <summary>
    /// The new() constraint lets missing entries be created on demand.
    /// </summary>
    public class StructureArrayAdvanced<T> : StructureArray<T> where T : class, IStructObj, new()
    {
        internal StructureArrayAdvanced(StructureAnalysisModel m, int initSize) : base(m, initSize)
        {
        }
        internal StructureArrayAdvanced(StructureAnalysisModel m) : base(m) { }
        /// <summary>
        /// If the slot is empty, a new default object with the requested ID is created and stored.
        /// </summary>
        public T establishByID(int ID)
        {
            T ret = getByID(ID);
            if (ret == null)
            {
                ret = new T();
                ret.ID = ID;
                Add(ret);
            }
            return (ret);
        }
        /// <summary>
        /// getByName is case-sensitive, so "Beam" and "beam" produce two objects. The new one takes
        /// the lowest free ID.
        /// </summary>
        public T establishByName(string name)
        {
            T ret = getByName(name);
            if (ret == null)
            {
                ret = new T();
                ret.ID = findLowestAvailableID(1);
                ret.Name = name;
                Add(ret);
            }
            return (ret);
        }
    }
    /// <summary>
    /// A BindingList where position ID-1 holds the item with that ID; gaps are filled with
    /// placeholder items flagged Dummy.
    /// </summary>
    public class BindListStructProp<T> : System.ComponentModel.BindingList<T> where T : class, IStructObj, new()
    {
        /// <summary>
        /// Raised after each accepted Add, with null event arguments.
        /// </summary>
        public event EventHandler OnAdd;
        private Dictionary<string, T> _dictionary;
        private StructureAnalysisModel StructureAnalysisModel;
        public BindListStructProp(StructureAnalysisModel model)
        {
            StructureAnalysisModel = model;
        }
        public void Add(T item)
        {
            if(item == null)
                return;
            // For example, with Count 2, an item with ID 2 replaces position 1. An item with ID 5
            // first appends dummies with IDs 3 and 4, then lands at position 4.
            int id = item.ID - 1;
            if (id < this.Count)
                this.SetItem(id, item);
            else
            {
                for (int i = this.Count; i < id; i++)
                {
                    T t = new T();
                    t.ID = i + 1;
                    t.Dummy = true;
                    base.Add(t);
                }
                base.Add(item);
            }
            if (OnAdd != null)
                OnAdd(this, null);
            StructObj so = item as StructObj;
            if (so != null)
                so.Model = StructureAnalysisModel;
        }
        /// <summary>
        /// Equal to Count, so dummy placeholders are included.
        /// </summary>
        public int Last
        {
            get { return this.Count; }
        }
        /// <summary>
        /// Goes through the 1-based indexer below, so an out-of-range ID returns null and dummies
        /// are returned as they are.
        /// </summary>
        public T getByID(int ID)
        {
            return this[ID];
        }
        /// <summary>
        /// Returns the first position from min that is null or a dummy, otherwise the one past the
        /// end. With Count 4 and a dummy at 2, it returns 2.
        /// </summary>
        internal int findLowestAvailableID(int min)
        {
            int max = this.Count;
            if (max < 1)
                return Math.Max(1, min);
            for (int i = min; i <= max; i++)
            {
                T obj = this[i];
                if (obj != null && !obj.Dummy)
                    continue;
                return i;
            }
            return Math.Max(max + 1, min);
        }
        /// <summary>
        /// Hides BindingList's 0-based indexer; only calls made through this type get 1-based IDs.
        /// The setter ignores index and goes through Add.
        /// </summary>
        public new T this[int index]
        {
            get
            {
                if (index < 1)
                    return default(T);
                if (index > this.Count)
                    return default(T);
                return this.Items[index - 1];
            }
            set
            {
                Add(value);
            }
        }
        public T establishByName(string name)
        {
            T ret = getByName(name);
            if (ret == null)
            {
                ret = new T();
                ret.ID = findLowestAvailableID(1);
                ret.Name = name;
                // The new item is cached before Add, so an immediate getByName finds it without
                // scanning.
                _last = ret; _lastInd = ret.ID;
                Add(ret);
            }
            return (ret);
        }
        /// <summary>
        /// Dummies are indexed too if they have names; among duplicate names the lowest position
        /// wins.
        /// </summary>
        internal void createIndex()
        {
            _dictionary = new Dictionary<string, T>();
            int c = this.Count;
            for (int i = 1; i <= c; ++i)
            {
                T ste = this[i];
                if (ste != null)
                    if (!string.IsNullOrEmpty(ste.Name))
                        if (!_dictionary.ContainsKey(ste.Name))
                            _dictionary.Add(ste.Name, ste);
            }
        }
        int _lastInd; T _last = null;
        /// <summary>
        /// The dictionary lookup is case-sensitive, but the cache check and the scan ignore case. A
        /// scan hit is cached.
        /// </summary>
        public T getByName(string name)
        {
            if (_dictionary != null)
                if (_dictionary.ContainsKey(name))
                    return _dictionary[name];
            if (_last != null)
                if (string.Compare(name, _last.Name, true) == 0)
                    return _last;
            int c = this.Count;
            for (int i = 1; i <= c; i++)
            {
                T obj = this[i];
                if (obj != null && string.Compare(obj.Name, name, true) == 0)
                {
                    _lastInd = i;
                    _last = obj;
                    return obj;
                }
            }
            return null;
        }
        /// <summary>
        /// Only clears the entries and the name index. The delete flag is not used and no item is
        /// disposed.
        /// </summary>
        public void Reset(StructureAnalysisModel owner, bool delete)
        {
            StructureAnalysisModel = owner;
            // BindingList.Clear raises a reset ListChanged notification for bound controls.
            this.Clear();
            _dictionary = null;
            _lastInd = 0;
            _last = null;
        }
    }
}
