// Stands in for Grasshopper.Kernel.IGH_Param and GH_Param<T>: a parameter holding a goo tree, fed by its sources (wires).
using System;
using System.Collections;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public partial interface IGH_Param : IGH_ActiveObject
    {
        string TypeName { get; }
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        GH_DataMapping DataMapping { get; set; }
        GH_ParamKind Kind { get; }
        /// <summary>The component this parameter is an input or output of; null for a floating parameter.</summary>
        IGH_DocumentObject Owner { get; set; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        int SourceCount { get; }
        void AddSource(IGH_Param source);
        void RemoveSource(IGH_Param source);
        IGH_Structure VolatileData { get; }
        int VolatileDataCount { get; }
        bool AddVolatileData(GH_Path path, object data);
        void AddVolatileDataList(GH_Path path, IEnumerable list);
        void AddVolatileDataTree(IGH_Structure tree);
    }

    public abstract partial class GH_Param<T> : GH_ActiveObject, IGH_Param where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        private readonly List<IGH_Param> m_sources = new List<IGH_Param>();
        private readonly List<IGH_Param> m_recipients = new List<IGH_Param>();

        protected GH_Param(GH_InstanceDescription tag) : base(tag) { }
        protected GH_Param(GH_InstanceDescription tag, GH_ParamAccess access) : base(tag) { Access = access; }

        public virtual string TypeName { get { return typeof(T).Name; } }
        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public GH_DataMapping DataMapping { get; set; }
        public IGH_DocumentObject Owner { get; set; }

        public virtual GH_ParamKind Kind
        {
            get
            {
                GH_Component owner = Owner as GH_Component;
                if (owner == null)
                    return GH_ParamKind.floating;
                return owner.Params.Input.Contains(this) ? GH_ParamKind.input : GH_ParamKind.output;
            }
        }

        public virtual GH_ParamData DataType { get { return m_sources.Count > 0 ? GH_ParamData.remote : GH_ParamData.@void; } }
        public virtual bool IconCapableUI { get { return true; } }

        public IList<IGH_Param> Sources { get { return m_sources; } }
        public IList<IGH_Param> Recipients { get { return m_recipients; } }
        public int SourceCount { get { return m_sources.Count; } }

        public void AddSource(IGH_Param source)
        {
            if (source == null || m_sources.Contains(source))
                return;
            m_sources.Add(source);
            source.Recipients.Add(this);
        }

        public void RemoveSource(IGH_Param source)
        {
            if (m_sources.Remove(source))
                source.Recipients.Remove(this);
        }

        public IGH_Structure VolatileData { get { return m_data; } }
        public int VolatileDataCount { get { return m_data.DataCount; } }

        public override GH_Document OnPingDocument() { return Document ?? Owner?.OnPingDocument(); }

        /// <summary>Stores data in the tree, converted to this parameter's goo type; a null stands as an empty item.</summary>
        public bool AddVolatileData(GH_Path path, object data)
        {
            T goo = null;
            bool converted = data == null || GH_Convert.ToType(data, ref goo);
            if (!converted)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data conversion failed from " + TypeNameOf(data) + " to " + TypeName);
            m_data.Append(goo, path);
            return converted;
        }

        public void AddVolatileDataList(GH_Path path, IEnumerable list)
        {
            m_data.EnsurePath(path);
            if (list != null)
                foreach (object data in list)
                    AddVolatileData(path, data);
        }

        public void AddVolatileDataTree(IGH_Structure tree)
        {
            foreach (GH_Path path in tree.Paths)
                AddVolatileDataList(path, tree.get_Branch(path));
        }

        public override void ClearData()
        {
            m_data.Clear();
            base.ClearData();
        }

        /// <summary>Fills the volatile data from the sources, or from CollectVolatileData_Custom when there are none.</summary>
        public override void CollectData()
        {
            m_data.Clear();
            Phase = GH_SolutionPhase.Collecting;
            if (m_sources.Count > 0)
                CollectVolatileData_FromSources();
            else
                CollectVolatileData_Custom();
            // Only flattening and grafting are applied here. Grasshopper's parameters also have
            // Reverse and Simplify settings, which reorder the collected items and shorten their
            // paths after collection; neither exists in this stub.
            if (DataMapping == GH_DataMapping.Flatten)
            {
                List<T> all = new List<T>(m_data);
                m_data.Clear();
                m_data.AppendRange(all, new GH_Path(0));
            }
            else if (DataMapping == GH_DataMapping.Graft)
            {
                GH_Structure<T> grafted = new GH_Structure<T>();
                foreach (GH_Path path in m_data.Paths)
                {
                    List<T> branch = m_data[path];
                    for (int i = 0; i < branch.Count; i++)
                        grafted.Append(branch[i], path.AppendElement(i));
                }
                m_data = grafted;
            }
            Phase = GH_SolutionPhase.Collected;
        }

        protected virtual void CollectVolatileData_FromSources()
        {
            foreach (IGH_Param source in m_sources)
                AddVolatileDataTree(source.VolatileData);
        }

        protected virtual void CollectVolatileData_Custom() { }

        public override void ComputeData() { Phase = GH_SolutionPhase.Computed; }

        /// <summary>A parameter of a component expires the component; a floating one expires itself.</summary>
        public override void ExpireSolution(bool recompute)
        {
            IGH_ActiveObject owner = Owner as IGH_ActiveObject;
            if (owner == null)
            {
                base.ExpireSolution(recompute);
                return;
            }
            ClearData();
            owner.ExpireSolution(recompute);
        }

        protected override void ExpireDownStreamObjects()
        {
            foreach (IGH_Param recipient in m_recipients.ToArray())
                ((recipient.Owner as IGH_ActiveObject) ?? recipient).ExpireSolution(false);
        }

        private static string TypeNameOf(object data)
        {
            IGH_Goo goo = data as IGH_Goo;
            return goo != null ? goo.TypeName : data.GetType().Name;
        }
    }
}
