/*
 * Wraps a base-reaction result as Grasshopper data so analysis output can flow to later
 * components. A parameterless instance starts from a newly constructed ResultBaseReaction. The
 * wrapper offers no conversions, reports itself valid in every case, and shows the result's own
 * text.
 */
using ZenviNia.Structure;
using Results = ZenviNia.Structure.Results;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_ResultBaseReaction : GH_Goo<Results.ResultBaseReaction>
    {
        public GH_ResultBaseReaction() : base(new Results.ResultBaseReaction()) { }
        public GH_ResultBaseReaction(Results.ResultBaseReaction a) : base(a) { }
        public GH_ResultBaseReaction(GH_ResultBaseReaction a) : base(a.Value) { }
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
        public override IGH_Goo Duplicate() { return new GH_ResultBaseReaction(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Base Reaction";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP BaseReaction";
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
