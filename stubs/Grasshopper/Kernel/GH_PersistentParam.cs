// Stands in for Grasshopper.Kernel.GH_PersistentParam<T>: a parameter that keeps values of its own, used when nothing is wired in.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GH_IO.Serialization;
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

        /// <summary>Writes the persistent data: one chunk a branch, one chunk an item with the goo's type and what it writes.</summary>
        public override bool Write(GH_IWriter writer)
        {
            if (!base.Write(writer))
                return false;
            if (m_persistent.PathCount == 0)
                return true;
            GH_IWriter data = writer.CreateChunk("PersistentData");
            data.SetInt32("PathCount", m_persistent.PathCount);
            for (int i = 0; i < m_persistent.PathCount; i++)
            {
                GH_Path path = m_persistent.Paths[i];
                List<T> items = m_persistent[path];
                GH_IWriter branch = data.CreateChunk("Branch", i);
                branch.SetString("Path", path.ToString());
                branch.SetInt32("Count", items.Count);
                for (int j = 0; j < items.Count; j++)
                {
                    GH_IWriter item = branch.CreateChunk("Item", j);
                    if (items[j] == null)
                        continue;
                    item.SetString("Type", items[j].GetType().AssemblyQualifiedName);
                    items[j].Write(item);
                }
            }
            return true;
        }

        /// <summary>Reads back what Write stored; an item whose goo cannot be made or read stands as an empty item.</summary>
        public override bool Read(GH_IReader reader)
        {
            if (!base.Read(reader))
                return false;
            GH_IReader data = reader.FindChunk("PersistentData");
            if (data == null)
                return true;
            m_persistent.Clear();
            int pathCount = 0;
            data.TryGetInt32("PathCount", ref pathCount);
            for (int i = 0; i < pathCount; i++)
            {
                GH_IReader branch = data.FindChunk("Branch", i);
                GH_Path path = new GH_Path();
                if (branch == null || !path.FromString(branch.GetString("Path")))
                    continue;
                List<T> items = m_persistent.EnsurePath(path);
                int count = 0;
                branch.TryGetInt32("Count", ref count);
                for (int j = 0; j < count; j++)
                {
                    GH_IReader item = branch.FindChunk("Item", j);
                    string typeName = null;
                    Type type = item != null && item.TryGetString("Type", ref typeName) ? Type.GetType(typeName) : null;
                    T goo = type == null ? null : Activator.CreateInstance(type, true) as T;
                    items.Add(goo != null && goo.Read(item) ? goo : null);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns cancel without asking for anything, so no value is ever picked here; in
        /// Grasshopper this method and Prompt_Plural are abstract, and each parameter type prompts
        /// the user in Rhino for its values.
        /// </summary>
        protected virtual GH_GetterResult Prompt_Singular(ref T value) { return GH_GetterResult.cancel; }
        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) { return GH_GetterResult.cancel; }
        protected virtual ToolStripMenuItem Menu_CustomSingleValueItem() { return null; }

        /// <summary>The menu's item that sets one value, when the parameter makes its own (the other value items are left out).</summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            ToolStripMenuItem single = Menu_CustomSingleValueItem();
            if (single != null)
                menu.Items.Add(single);
        }
    }
}
