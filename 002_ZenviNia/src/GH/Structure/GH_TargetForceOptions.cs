/*
 * Wraps SAP target-force options as Grasshopper data, and a parameterless instance starts from a
 * newly constructed SAPTargetForceOptions. The wrapper offers no conversions and reports itself
 * valid in every case. Its display text comes from the wrapped options.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_TargetForceOptions : GH_Goo<SAP.SAPTargetForceOptions>
    {
        public GH_TargetForceOptions() : base(new SAP.SAPTargetForceOptions()) { }
        public GH_TargetForceOptions(SAP.SAPTargetForceOptions a) : base(a) { }
        public GH_TargetForceOptions(GH_TargetForceOptions a) : base(a.Value) { }
        /// <summary>
        /// Every cast request fails and resets target to its default, so no other type can be
        /// obtained from this wrapper.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_TargetForceOptions(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Target Force Options";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP TargetForceOptions";
            }
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
}
