/*
 * Wraps a StructFiniteElemAtts as Grasshopper data, starting from a default StructFiniteElemAtts
 * when built without arguments. Duplicate passes the source's Value into a new wrapper, IsValid is
 * always true, and ToString shows a fixed label rather than anything from the wrapped attributes.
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
using static ZenviNia.Structure.Elements.StructElem;

namespace ZenviNia.GH.Structure
{
    public class GH_FiniteElemAtts : GH_Goo<StructFiniteElemAtts>
    {
        public GH_FiniteElemAtts() : base(new StructFiniteElemAtts()) { }
        public GH_FiniteElemAtts(GH_FiniteElemAtts other) : base(other.Value) { }
        public GH_FiniteElemAtts(StructFiniteElemAtts value) : base(value) { }
        public override string ToString()
        {
            return "CSi shell";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_FiniteElemAtts(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "CSi finite element level attributes"; }
        }
        /// <summary>
        /// TypeName and TypeDescription are fixed strings that do not depend on the wrapped value.
        /// </summary>
        public override string TypeName
        {
            get { return "CSiFiniteElemAtts"; }
        }
    }
}
