// Stands in for the add-on's application-wide services (Grasshopper.Instances, Kernel.GH_ComponentServer).
using System.Collections.Generic;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper
{
    public static class Instances
    {
        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
        public static GH_DocumentServer DocumentServer { get; } = new GH_DocumentServer();
        /// <summary>The canvas on screen; none unless a host sets one.</summary>
        public static GH_Canvas ActiveCanvas { get; set; }
    }
}

namespace Grasshopper.Kernel
{
    /// <summary>Keeps the short names and symbols that loaded assemblies give their ribbon categories.</summary>
    public class GH_ComponentServer
    {
        readonly Dictionary<string, string> m_shortNames = new Dictionary<string, string>();
        readonly Dictionary<string, char> m_symbols = new Dictionary<string, char>();

        public void AddCategoryShortName(string category, string shortName) { m_shortNames[category] = shortName; }
        public void AddCategorySymbolName(string category, char symbol) { m_symbols[category] = symbol; }
    }
}
