// Stands in for Grasshopper.Kernel.Data.IGH_Structure and GH_Structure<T>: a tree of goo lists addressed by GH_Path.
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public partial interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int PathCount { get; }
        int DataCount { get; }
        IList get_Branch(GH_Path path);
        void Clear();
    }

    /// <summary>The branches, sorted by path, that GH_Structure and DataTree keep.</summary>
    public abstract class GH_TreeData<T> : IGH_Structure
    {
        private readonly SortedList<GH_Path, List<T>> m_data = new SortedList<GH_Path, List<T>>();

        public IList<GH_Path> Paths { get { return m_data.Keys; } }
        public int PathCount { get { return m_data.Count; } }

        public int DataCount
        {
            get
            {
                int n = 0;
                foreach (List<T> branch in m_data.Values)
                    n += branch.Count;
                return n;
            }
        }

        public IList get_Branch(GH_Path path)
        {
            List<T> branch;
            return m_data.TryGetValue(path, out branch) ? branch : null;
        }

        public List<T> EnsurePath(GH_Path path)
        {
            List<T> branch;
            if (!m_data.TryGetValue(path, out branch))
            {
                branch = new List<T>();
                m_data.Add(new GH_Path(path), branch);
            }
            return branch;
        }

        public void Clear() { m_data.Clear(); }

        protected GH_Path LastPath { get { return m_data.Count == 0 ? new GH_Path(0) : m_data.Keys[m_data.Count - 1]; } }
        protected IEnumerable<List<T>> BranchLists { get { return m_data.Values; } }
    }

    public partial class GH_Structure<T> : GH_TreeData<T>, IEnumerable<T> where T : IGH_Goo
    {
        public GH_Structure() { }

        public List<T> this[GH_Path path] { get { return get_Branch(path) as List<T>; } }

        public void Append(T data) { Append(data, LastPath); }
        public void Append(T data, GH_Path path) { EnsurePath(path).Add(data); }

        public void AppendRange(IEnumerable<T> data) { AppendRange(data, LastPath); }

        public void AppendRange(IEnumerable<T> data, GH_Path path)
        {
            List<T> branch = EnsurePath(path);
            if (data != null)
                branch.AddRange(data);
        }

        public T get_FirstItem(bool skipNulls)
        {
            foreach (T item in this)
                if (!skipNulls || item != null)
                    return item;
            return default(T);
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (List<T> branch in BranchLists)
                foreach (T item in branch)
                    yield return item;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
