/*
 * Wraps Options2D as Grasshopper data; with no argument it starts from a new Options2D.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_Options2D : GH_GG_Goo<Options2D>
    {
        public GH_Options2D() : base(new Options2D()) { }
        public GH_Options2D(Options2D a) : base(a) { }
        public GH_Options2D(GH_Options2D a) : base(a.Value) { }
        /// <summary>
        /// Duplicate goes through the copy constructor, which passes the source's Value to the
        /// base.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_Options2D(this); }
        public override string TypeDescription => "2D generation options";
        public override string TypeName => "GH_Options2D";
    }
}
