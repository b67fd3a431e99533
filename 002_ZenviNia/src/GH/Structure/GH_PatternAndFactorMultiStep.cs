/*
 * Wraps an SAP PatternAndFactorMultiStep as Grasshopper data, and a parameterless instance starts
 * from a newly constructed object. The wrapper offers no conversions and reports itself valid in
 * every case. Its display text comes from the wrapped object.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_PatternAndFactorMultiStep : GH_Goo<SAP.PatternAndFactorMultiStep>
    {
        public GH_PatternAndFactorMultiStep() : base(new SAP.PatternAndFactorMultiStep()) { }
        public GH_PatternAndFactorMultiStep(SAP.PatternAndFactorMultiStep a) : base(a) { }
        public GH_PatternAndFactorMultiStep(GH_PatternAndFactorMultiStep a) : base(a.Value) { }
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
        public override IGH_Goo Duplicate() { return new GH_PatternAndFactorMultiStep(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Pattern and Factor Multi Step";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP Pattern and Factor Multi Step";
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
