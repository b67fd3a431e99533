/*
 * Wraps a SAPFrameEndLengthOffsets as Grasshopper data; a parameterless construction starts from
 * an instance built with three zero arguments. Duplicate passes the source's Value to a new
 * wrapper, and ToString delegates to the wrapped value, so the text shown comes from
 * SAPFrameEndLengthOffsets itself.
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
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class GH_FrameEndLengthOffsets : GH_Goo<SAPFrameEndLengthOffsets>
    {
        public GH_FrameEndLengthOffsets() : base(new SAPFrameEndLengthOffsets(0, 0,0)) { }
        public GH_FrameEndLengthOffsets(GH_FrameEndLengthOffsets other) : base(other.Value) { }
        public GH_FrameEndLengthOffsets(SAPFrameEndLengthOffsets value) : base(value) { }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_FrameEndLengthOffsets(this);
        }
        /// <summary>
        /// No check is made on the offsets, so every instance reports valid.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "SAP Frame End Length Offsets"; }
        }
        public override string TypeName
        {
            get { return "CSiEndLenOffset"; }
        }
    }
}
