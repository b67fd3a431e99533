/*
 * Wraps a MemberFireParams as Grasshopper data, starting from a default MemberFireParams when no
 * value is given. Duplicate passes the source's Value to a new wrapper and IsValid is always true.
 * ToString always returns the label "Fire Parameters", so the wrapped values are not shown in text
 * form.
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
using static ZenviNia.Structure.Elements.StructMember;

namespace ZenviNia.GH.Structure
{
    public class GH_MemberFireParams : GH_Goo<MemberFireParams>
    {
        public GH_MemberFireParams() : base(new MemberFireParams()) { }
        public GH_MemberFireParams(GH_MemberFireParams other) : base(other.Value) { }
        public GH_MemberFireParams(MemberFireParams value) : base(value) { }
        public override string ToString()
        {
            return "Fire Parameters";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_MemberFireParams(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Member Fire Parameters"; }
        }
        public override string TypeName
        {
            // TypeName is a fixed label unrelated to the wrapped contents.
            get { return "CSiMbrFireParams"; }
        }
    }
}
