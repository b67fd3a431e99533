/*
 * Wraps an SAP JointPattern as Grasshopper data, and a parameterless instance starts from a newly
 * constructed pattern. It offers no conversions and reports itself valid in every case. It labels
 * itself with the pattern's name, not with the object's own text.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_JointPattern : GH_Goo<SAP.JointPattern>
    {
        public GH_JointPattern() : base(new SAP.JointPattern()) { }
        public GH_JointPattern(SAP.JointPattern a) : base(a) { }
        public GH_JointPattern(GH_JointPattern a) : base(a.Value) { }
        /// <summary>
        /// Every cast request fails and resets target to its default.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            target = default(T); return false;
        }
        /// <summary>
        /// Shows only the wrapped pattern's Name, so two patterns with equal names look alike in
        /// the interface.
        /// </summary>
        public override string ToString()
        {
            return Value.Name.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_JointPattern(this); }
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 Joint Pattern";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP Joint Pattern";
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
