/*
 * Wraps SAP non-linear solution options as Grasshopper data so they can be passed into the
 * components that set up analysis cases. A parameterless instance starts from a newly constructed
 * options object. The wrapper offers no conversions, reports itself valid in every case, and shows
 * the options' own text.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_NonLinearSolutionOptions : GH_Goo<SAP.SAPNonLinearSolutionOptions>
    {
        public GH_NonLinearSolutionOptions() : base(new SAP.SAPNonLinearSolutionOptions()) { }
        public GH_NonLinearSolutionOptions(SAP.SAPNonLinearSolutionOptions a) : base(a) { }
        public GH_NonLinearSolutionOptions(GH_NonLinearSolutionOptions a) : base(a.Value) { }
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
        public override IGH_Goo Duplicate() { return new GH_NonLinearSolutionOptions(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Non Linear Solution Options";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP NonLinearSolutionOptions";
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
