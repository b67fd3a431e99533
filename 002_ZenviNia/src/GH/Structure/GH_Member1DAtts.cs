/*
 * Wraps a StructMember1dAtts as Grasshopper data, defaulting to a new StructMember1dAtts when
 * built without arguments. Duplicate passes the source's Value to a new wrapper, IsValid is always
 * true, and ToString returns a fixed label instead of describing the attributes.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia.Structure;
using static ZenviNia.Structure.Elements.StructMember1d;

namespace ZenviNia.GH.Structure
{
    public class GH_Member1DAtts : GH_Goo<StructMember1dAtts>
    {
        public GH_Member1DAtts() : base(new StructMember1dAtts()) { }
        public GH_Member1DAtts(GH_Member1DAtts other) : base(other.Value) { }
        public GH_Member1DAtts(StructMember1dAtts value) : base(value) { }
        public override string ToString()
        {
            return "CSi Member";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_Member1DAtts(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        /// <summary>
        /// The description string is returned exactly as written, independent of Value.
        /// </summary>
        public override string TypeDescription
        {
            get { return "CSi Meber"; }
        }
        public override string TypeName
        {
            get { return "CSiMbrAtts"; }
        }
    }
}
