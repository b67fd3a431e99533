// Stands in for Grasshopper.Kernel.IGH_ActiveObject and GH_ActiveObject: objects that take part in a solution and carry runtime messages.
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    public partial interface IGH_ActiveObject : IGH_DocumentObject
    {
        bool Locked { get; set; }
        GH_SolutionPhase Phase { get; set; }
        GH_RuntimeMessageLevel RuntimeMessageLevel { get; }
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
        void ClearRuntimeMessages();
        void ClearData();
        void CollectData();
        void ComputeData();
    }

    /// <summary>An object whose state a document can hand back to it.</summary>
    public partial interface IGH_StateAwareObject
    {
        void LoadState(string state);
    }

    public abstract partial class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> m_messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_ActiveObject(GH_InstanceDescription tag) : base(tag) { }

        protected GH_ActiveObject(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory) { }

        public virtual bool Locked { get; set; }

        public GH_SolutionPhase Phase { get; set; }

        public GH_RuntimeMessageLevel RuntimeMessageLevel
        {
            get
            {
                GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Blank;
                foreach (var m in m_messages)
                    if (m.Key > level)
                        level = m.Key;
                return level;
            }
        }

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
        {
            List<string> list = new List<string>();
            foreach (var m in m_messages)
                if (m.Key == level)
                    list.Add(m.Value);
            return list;
        }

        public virtual void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            foreach (var m in m_messages)
                if (m.Key == level && m.Value == text)
                    return;
            m_messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        }

        public virtual void ClearRuntimeMessages() { m_messages.Clear(); }

        /// <summary>Drops the data of the last solution and the messages; the object has to be computed again.</summary>
        public virtual void ClearData()
        {
            ClearRuntimeMessages();
            Phase = GH_SolutionPhase.Blank;
        }

        public abstract void CollectData();
        public abstract void ComputeData();

        public override void ExpireSolution(bool recompute)
        {
            if (Phase != GH_SolutionPhase.Blank)
            {
                ClearData();
                ExpireDownStreamObjects();
            }
            base.ExpireSolution(recompute);
        }

        /// <summary>Expires every object fed by this one.</summary>
        protected virtual void ExpireDownStreamObjects() { }
    }
}
