/*
 * Wraps a SAPFullLoadApplicationControl so it can pass between Grasshopper components; the
 * parameterless constructor starts from a freshly constructed control object. The wrapper offers
 * no conversions, reports itself valid in every case, and takes its display text from the wrapped
 * object.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_FullLoadApplicationControl : GH_Goo<SAP.SAPFullLoadApplicationControl>
    {
        public GH_FullLoadApplicationControl() : base(new SAP.SAPFullLoadApplicationControl()) { }
        public GH_FullLoadApplicationControl(SAP.SAPFullLoadApplicationControl a) : base(a) { }
        public GH_FullLoadApplicationControl(GH_FullLoadApplicationControl a) : base(a.Value) { }
        /// <summary>
        /// Every cast request fails and resets target to its default, so no other type can be
        /// obtained from this wrapper through CastTo.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        /// <summary>
        /// Display text comes from the wrapped control object's own ToString, so what users see
        /// depends on that class.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_FullLoadApplicationControl(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Full Load Applicaton Control";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP FullLoadApplicationControl";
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
