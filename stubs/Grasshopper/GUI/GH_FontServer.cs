// Stands in for the add-on's font server (Grasshopper.Kernel.GH_FontServer): the standard font and a text size estimate made without drawing.
using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
    public static class GH_FontServer
    {
        static Font s_standard;
        public static Font Standard
        {
            get { return s_standard ?? (s_standard = new Font(FontFamily.GenericSansSerif, 8f)); }
        }
        /// <summary>About 0.6 em a character and 1.5 em a line.</summary>
        public static Size MeasureString(string text, Font font)
        {
            float em = font.SizeInPoints;
            return new Size((int)Math.Ceiling((text ?? "").Length * 0.6f * em), (int)Math.Ceiling(1.5f * em));
        }
    }
}
