/*
 * Wraps a MemberMeshParams as Grasshopper data, starting from a default MemberMeshParams when
 * built without arguments. Duplicate passes the source's Value to a new wrapper, IsValid is always
 * true, and ToString returns a fixed short label rather than the parameter values.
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
    public class GH_MemberMeshParams : GH_Goo<MemberMeshParams>
    {
        public GH_MemberMeshParams() : base(new MemberMeshParams()) { }
        public GH_MemberMeshParams(GH_MemberMeshParams other) : base(other.Value) { }
        public GH_MemberMeshParams(MemberMeshParams value) : base(value) { }
        public override string ToString()
        {
            return "MbrMeshParams";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_MemberMeshParams(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        /// <summary>
        /// Both the description and the type name are constant strings, the same for every
        /// instance.
        /// </summary>
        public override string TypeDescription
        {
            get { return "Member Mesh parameters"; }
        }
        public override string TypeName
        {
            get { return "CSiMbrMeshParams"; }
        }
    }
}
