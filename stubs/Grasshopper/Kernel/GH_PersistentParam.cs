// Stands in for Grasshopper.Kernel.GH_PersistentParam<T>: a parameter that keeps values of its own, used when nothing is wired in.
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        private readonly GH_Structure<T> m_persistent = new GH_Structure<T>();

        protected GH_PersistentParam(GH_InstanceDescription tag) : base(tag) { }
        protected GH_PersistentParam(GH_InstanceDescription tag, GH_ParamAccess access) : base(tag, access) { }

        public GH_Structure<T> PersistentData { get { return m_persistent; } }
        public int PersistentDataCount { get { return m_persistent.DataCount; } }

        public override GH_ParamData DataType
        {
            get { return SourceCount > 0 ? GH_ParamData.remote : m_persistent.DataCount > 0 ? GH_ParamData.local : GH_ParamData.@void; }
        }

        /// <summary>Replaces the persistent data with the values given, each converted to T (a number, text, point, goo...).</summary>
        public void SetPersistentData(params object[] values)
        {
            m_persistent.Clear();
            if (values == null)
                return;
            GH_Path path = new GH_Path(0);
            foreach (object value in values)
                AddPersistentData(value, path);
        }

        public void AddPersistentData(T data) { m_persistent.Append(data, new GH_Path(0)); }

        private void AddPersistentData(object value, GH_Path path)
        {
            T goo = null;
            if (value == null || GH_Convert.ToType(value, ref goo))
                m_persistent.Append(goo, path);
        }

        protected override void CollectVolatileData_Custom()
        {
            foreach (GH_Path path in m_persistent.Paths)
            {
                List<T> branch = m_data.EnsurePath(path);
                foreach (T goo in m_persistent[path])
                    branch.Add(goo == null ? null : (goo.Duplicate() as T ?? goo));
            }
        }

        protected virtual GH_GetterResult Prompt_Singular(ref T value) { return GH_GetterResult.cancel; }
        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) { return GH_GetterResult.cancel; }
        protected virtual ToolStripMenuItem Menu_CustomSingleValueItem() { return null; }
    }
}
