/*
 * Wraps a MemberTimeExposureParams as Grasshopper data, starting from a default
 * MemberTimeExposureParams when built without arguments. Duplicate passes the source's Value to a
 * new wrapper, and IsValid is always true.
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
    public class GH_MemberTimeExposureParams : GH_Goo<MemberTimeExposureParams>
    {
        public GH_MemberTimeExposureParams() : base(new MemberTimeExposureParams()) { }
        public GH_MemberTimeExposureParams(GH_MemberTimeExposureParams other) : base(other.Value) { }
        public GH_MemberTimeExposureParams(MemberTimeExposureParams value) : base(value) { }
        /// <summary>
        /// ToString returns the same fixed text as TypeName, so two instances with different
        /// exposure parameters print identically.
        /// </summary>
        public override string ToString()
        {
            return "CSiFireExposure";
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_MemberTimeExposureParams(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        /// <summary>
        /// The description is a constant and does not read the wrapped parameters.
        /// </summary>
        public override string TypeDescription
        {
            get { return "Member Fire Exposure Parameters"; }
        }
        public override string TypeName
        {
            get { return "CSiFireExposure"; }
        }
    }
}
