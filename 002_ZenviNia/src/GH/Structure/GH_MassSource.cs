/*
 * Wraps an SAP mass source as Grasshopper data, and a parameterless instance starts from a newly
 * constructed SAPMassSource. The wrapper offers no conversions and reports itself valid in every
 * case. Its display text comes from the wrapped object.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_MassSource : GH_Goo<SAP.SAPMassSource>
    {
        public GH_MassSource() : base(new SAP.SAPMassSource()) { }
        public GH_MassSource(SAP.SAPMassSource a) : base(a) { }
        public GH_MassSource(GH_MassSource a) : base(a.Value) { }
        /// <summary>
        /// Every cast request fails and resets target to its default.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_MassSource(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Mass Source";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP MassSource";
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
