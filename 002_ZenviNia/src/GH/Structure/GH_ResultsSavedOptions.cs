/*
 * Wraps SAP results-saved options as Grasshopper data. There is no parameterless constructor, so
 * an instance can only be made from existing options or from another wrapper. The wrapper offers
 * no conversions and reports itself valid in every case.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_ResultsSavedOptions : GH_Goo<SAP.SAPResultsSavedOptions>
    {
        /// <summary>
        /// Takes the options object as given; there is no default to fall back on.
        /// </summary>
        public GH_ResultsSavedOptions(SAP.SAPResultsSavedOptions a) : base(a) { }
        public GH_ResultsSavedOptions(GH_ResultsSavedOptions a) : base(a.Value) { }
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_ResultsSavedOptions(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 ResultsSaved Options";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP2000 ResultsSaved";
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
