// Stands in for the add-on's list of open definitions (Grasshopper.Kernel.GH_DocumentServer) and its events.
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
    /// <summary>
    /// The library's server also counts, indexes and enumerates its open documents; this one only
    /// adds and removes them.
    /// </summary>
    public class GH_DocumentServer
    {
        public delegate void DocumentAddedEventHandler(GH_DocumentServer sender, GH_Document doc);
        public delegate void DocumentRemovedEventHandler(GH_DocumentServer sender, GH_Document doc);

        readonly List<GH_Document> m_documents = new List<GH_Document>();

        public event DocumentAddedEventHandler DocumentAdded;
        public event DocumentRemovedEventHandler DocumentRemoved;

        public void AddDocument(GH_Document doc)
        {
            if (doc == null || m_documents.Contains(doc))
                return;
            m_documents.Add(doc);
            DocumentAdded?.Invoke(this, doc);
        }

        public void RemoveDocument(GH_Document doc)
        {
            if (m_documents.Remove(doc))
                DocumentRemoved?.Invoke(this, doc);
        }
    }
}
