// Stands in for the add-on's rounded box drawn on the canvas (Grasshopper.GUI.Canvas.GH_Capsule): keeps its box, text and grips; draws nothing.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.GUI.Canvas
{
    public class GH_Capsule : IDisposable
    {
        readonly List<float> m_outputGrips = new List<float>();

        GH_Capsule(RectangleF box, RectangleF textBox, GH_Palette palette, string text)
        {
            Box = Rectangle.Round(box);
            TextBox = Rectangle.Round(textBox);
            Palette = palette;
            Text = text;
        }
        public Rectangle Box { get; }
        public Rectangle TextBox { get; }
        public GH_Palette Palette { get; }
        public string Text { get; }
        public IList<float> OutputGrips { get { return m_outputGrips; } }

        public static GH_Capsule CreateCapsule(RectangleF box, GH_Palette palette)
        {
            return new GH_Capsule(box, box, palette, null);
        }
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textBox, GH_Palette palette, string text)
        {
            return new GH_Capsule(box, textBox, palette, text);
        }
        /// <summary>
        /// This stub ignores radius and highlight. In Grasshopper they set the capsule's corner
        /// rounding and its highlight.
        /// </summary>
        public static GH_Capsule CreateTextCapsule(RectangleF box, RectangleF textBox, GH_Palette palette, string text, int radius, int highlight)
        {
            return new GH_Capsule(box, textBox, palette, text);
        }
        public void AddOutputGrip(float y) { m_outputGrips.Add(y); }
        public void Render(Graphics graphics, bool selected, bool locked, bool hidden) { }
        public void Dispose() { }
    }
}
