/*
 * Wraps a StructMember2dAtts as Grasshopper data, defaulting to a new StructMember2dAtts for a
 * parameterless construction. Duplicate passes the source's Value to a new wrapper and IsValid is
 * always true. ToString returns the same fixed text as TypeName, so instances with different
 * values print identically.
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
using static ZenviNia.Structure.Elements.StructMember2d;

namespace ZenviNia.GH.Structure
{
    public class GH_Member2DAtts : GH_Goo<StructMember2dAtts>
    {
        public GH_Member2DAtts() : base(new StructMember2dAtts()) { }
        public GH_Member2DAtts(GH_Member2DAtts other) : base(other.Value) { }
        public GH_Member2DAtts(StructMember2dAtts value) : base(value) { }
        public override string ToString()
        {
            return "CSiShellAtts";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_Member2DAtts(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "CSi shell attributes"; }
        }
        public override string TypeName
        {
            get { return "CSiShellAtts"; }
        }
    }
}
