// Stands in for Grasshopper.DataTree<T>: a tree of plain values (not goo) addressed by GH_Path.
using Grasshopper.Kernel.Data;

namespace Grasshopper
{
    public partial class DataTree<T> : GH_TreeData<T>
    {
        public DataTree() { }

        public void Add(T data, GH_Path path) { EnsurePath(path).Add(data); }
    }
}
