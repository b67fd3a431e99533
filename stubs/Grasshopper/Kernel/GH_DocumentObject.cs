// Stands in for Grasshopper.Kernel.IGH_DocumentObject and GH_DocumentObject: any object that lives in a definition.
using System;
using System.Drawing;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
    public partial interface IGH_DocumentObject : GH_ISerializable
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }
        Guid InstanceGuid { get; }
        Guid ComponentGuid { get; }
        GH_Exposure Exposure { get; }
        bool Obsolete { get; }
        IGH_Attributes Attributes { get; set; }
        void CreateAttributes();
        GH_Document OnPingDocument();
        void ExpireSolution(bool recompute);
    }

    public abstract partial class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        private Guid m_instanceGuid = Guid.NewGuid();

        protected GH_DocumentObject(GH_InstanceDescription tag) : base(tag) { }

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subcategory)
            : base(name, nickname, description, category, subcategory) { }

        public abstract Guid ComponentGuid { get; }
        public Guid InstanceGuid { get { return m_instanceGuid; } }

        public virtual GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected virtual Bitmap Icon { get { return null; } }
        public virtual bool Obsolete { get { return false; } }

        /// <summary>The document this object was added to; set by GH_Document.</summary>
        public GH_Document Document { get; set; }

        public virtual GH_Document OnPingDocument() { return Document; }

        public IGH_Attributes Attributes
        {
            get
            {
                if (m_attributes == null)
                    CreateAttributes();
                return m_attributes;
            }
            set { m_attributes = value; }
        }

        /// <summary>
        /// This stub creates no attributes, so Attributes stays null unless a subclass overrides
        /// this or assigns them. In Grasshopper, each concrete object creates attributes that hold
        /// its position and bounds on the canvas.
        /// </summary>
        public virtual void CreateAttributes() { }

        public virtual void ExpireSolution(bool recompute)
        {
            if (recompute)
                OnPingDocument()?.NewSolution(false);
        }

        /// <summary>
        /// This is empty in the stub. In Grasshopper, it drops the object's cached preview and,
        /// when redraw is true, redraws the Rhino viewports.
        /// </summary>
        public virtual void ExpirePreview(bool redraw) { }

        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetString("Name", Name ?? "");
            writer.SetString("NickName", NickName ?? "");
            writer.SetString("Description", Description ?? "");
            writer.SetString("InstanceGuid", m_instanceGuid.ToString());
            return true;
        }

        public virtual bool Read(GH_IReader reader)
        {
            string s = null;
            if (reader.TryGetString("Name", ref s)) Name = s;
            if (reader.TryGetString("NickName", ref s)) NickName = s;
            if (reader.TryGetString("Description", ref s)) Description = s;
            if (reader.TryGetString("InstanceGuid", ref s)) Guid.TryParse(s, out m_instanceGuid);
            return true;
        }
    }
}
