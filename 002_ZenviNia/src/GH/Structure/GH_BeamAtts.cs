/*
 * Wraps a StructCurveElemAtts as Grasshopper data under the label BeamAtts so it can travel along
 * component wires. A new instance starts from a default StructCurveElemAtts, and Duplicate builds
 * a new wrapper around the source's Value.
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
    public class GH_BeamAtts : GH_Goo<StructCurveElemAtts>
    {
        public GH_BeamAtts() : base(new StructCurveElemAtts()) { }
        public GH_BeamAtts(GH_BeamAtts other) : base(other.Value) { }
        public GH_BeamAtts(StructCurveElemAtts value) : base(value) { }
        /// <summary>
        /// ToString ignores the wrapped attributes and always shows the fixed label.
        /// </summary>
        public override string ToString()
        {
            return "BeamAtts";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_BeamAtts(this);
        }
        /// <summary>
        /// Every instance reports itself valid, whatever its Value holds.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Beam Attributes"; }
        }
        public override string TypeName
        {
            get { return "BeamAtts"; }
        }

    }
}
