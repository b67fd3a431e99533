// Stands in for the add-on's assembly loading hooks (Grasshopper.Kernel.GH_AssemblyPriority, GH_AssemblyInfo, GH_LoadingInstruction).
using System.Drawing;

namespace Grasshopper.Kernel
{
    public enum GH_LoadingInstruction { Proceed, Abort }

    /// <summary>Run by the loader before an assembly's components are loaded; Abort stops the assembly.</summary>
    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    /// <summary>What a component assembly says about itself.</summary>
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name { get { return GetType().Assembly.GetName().Name; } }
        public virtual string Version { get { return GetType().Assembly.GetName().Version.ToString(); } }
        public virtual string AssemblyVersion { get { return Version; } }
        public virtual string Description { get { return ""; } }
        public virtual Bitmap Icon { get { return null; } }
        public virtual string AuthorName { get { return ""; } }
        public virtual string AuthorContact { get { return ""; } }
    }
}
