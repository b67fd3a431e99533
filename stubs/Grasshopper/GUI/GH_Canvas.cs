// Stands in for the add-on's drawing surface (Grasshopper.GUI.Canvas): the canvas, its viewport and the enums of its drawing and mouse passes; nothing is drawn.
using System.Drawing;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel { Objects }

    public enum GH_ObjectResponse { Ignore, Capture, Handled }

    public enum GH_Palette { Normal, Hidden, Grey, Black }

    public enum GH_PickBox { Contains, Intersects }

    public class GH_CanvasDocumentChangedEventArgs
    {
        public GH_CanvasDocumentChangedEventArgs(GH_Document oldDocument, GH_Document newDocument)
        {
            OldDocument = oldDocument;
            NewDocument = newDocument;
        }
        public GH_Document OldDocument { get; }
        public GH_Document NewDocument { get; }
    }

    public class GH_Viewport
    {
        public float Zoom { get; set; } = 1f;
        /// <summary>The part of the canvas in view, in canvas coordinates.</summary>
        public RectangleF VisibleRegion { get; set; } = new RectangleF(0, 0, 1000, 1000);
        public bool IsVisible(ref RectangleF rec, float padding)
        {
            RectangleF r = rec;
            r.Inflate(padding, padding);
            return VisibleRegion.IntersectsWith(r);
        }
    }

    public class GH_Canvas
    {
        public delegate void DocumentChangedEventHandler(GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e);
        public event DocumentChangedEventHandler DocumentChanged;

        GH_Document m_document;
        public GH_Document Document
        {
            get { return m_document; }
            set
            {
                if (value == m_document)
                    return;
                GH_Document old = m_document;
                m_document = value;
                DocumentChanged?.Invoke(this, new GH_CanvasDocumentChangedEventArgs(old, value));
            }
        }
        public GH_Viewport Viewport { get; } = new GH_Viewport();
        /// <summary>The surface of the drawing pass under way; none, since nothing is drawn.</summary>
        public Graphics Graphics { get; }
        public void Refresh() { }
    }
}
