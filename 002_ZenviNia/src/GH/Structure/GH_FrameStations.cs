/*
 * Wraps a StationsFrame as Grasshopper data, and without arguments it starts from StationsFrame(9,
 * true, true). Duplicate passes the source's Value to a new wrapper, ToString delegates to the
 * wrapped StationsFrame, and IsValid is always true.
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
    public class GH_FrameStations : GH_Goo<StationsFrame>
    {
        public GH_FrameStations() : base(new StationsFrame(9, true, true)) { }
        public GH_FrameStations(GH_FrameStations other) : base(other.Value) { }
        public GH_FrameStations(StationsFrame value) : base(value) { }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_FrameStations(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            // TypeDescription and TypeName are fixed labels, and TypeName differs from the class
            // name.
            get { return "SAP Frame Stations"; }
        }
        public override string TypeName
        {
            get { return "CSiStations"; }
        }
    }
}
