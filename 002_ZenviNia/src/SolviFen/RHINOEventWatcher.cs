using System;
using Rhino;

namespace ZenviNia.SolviFen
{
    /// <summary>
    /// Follows the CAD host's documents, so the scales between the host and the model come from
    /// the document in use: the active document when it changes, and a document once it is opened.
    /// </summary>
    public class RHINOEventWatcher
    {
        private bool mActive = false;
        private RhinoDoc mDocument = null;

        /// <summary>
        /// Hooks the host's document events. A second call hooks nothing more.
        /// </summary>
        public void activate()
        {
            if (mActive)
                return;
            RhinoDoc.ActiveDocumentChanged += onActiveDocumentChanged;
            RhinoDoc.EndOpenDocument += onEndOpenDocument;
            mActive = true;
        }

        /// <summary>
        /// Unhooks the events. Returns false when they were not hooked.
        /// </summary>
        public bool deactivate()
        {
            if (!mActive)
                return false;
            RhinoDoc.ActiveDocumentChanged -= onActiveDocumentChanged;
            RhinoDoc.EndOpenDocument -= onEndOpenDocument;
            mActive = false;
            return true;
        }

        /// <summary>
        /// Takes the scales from the active document when it is not the one seen last, or always
        /// when force is set.
        /// </summary>
        public void activeDocChanged(bool force)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null || (!force && doc == mDocument))
                return;
            mDocument = doc;
            SolviFen.setScales(doc);
        }

        private void onActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            activeDocChanged(false);
        }

        private void onEndOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            mDocument = e.Document;
            SolviFen.setScales(e.Document);
        }
    }
}
