using System.Xml.Serialization;

using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;


namespace zalteZa
{
    public class GH_ggPoint : GH_Point
    {
        public GH_ggPoint() { }
        public GH_ggPoint(GH_Point point) : base(point.Value) { }
    }

    public class GH_ggString : GH_String
    {
        public GH_ggString(string value) : base(value) { }
    }

    public class GH_ggValue : GH_Number
    {
        public GH_ggValue(double value) : base(value) { }
    }

    /// <summary>
    /// A data tree of goo that a component keeps and hands on as one output.
    /// </summary>
    public class GH_PersistentDataTree<T> : GH_Structure<T> where T : class, IGH_Goo
    {
    }
}
