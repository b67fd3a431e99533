/*
 * Wraps an SAP load pattern as Grasshopper data and lets it be read as an integer ID. The integer
 * casts and the ID property all read the same Value.ID. This lets a load pattern feed any input
 * that expects a number. The wrapper reports itself valid in every case.
 */
using System.Reflection;

using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_LoadCase : GH_Goo<SAP.SAPLoadPattern>
    {
        /// <summary>
        /// A parameterless instance wraps a DEAD-type pattern with an empty name.
        /// </summary>
        public GH_LoadCase() : base(new SAP.SAPLoadPattern(0, "", SAP.SAPLoadPattern.LOADTYPE.DEAD, 0)) { }
        public GH_LoadCase(SAP.SAPLoadPattern a) : base(a) { }
        public GH_LoadCase(GH_LoadCase a) : base(a.Value) { }
        /// <summary>
        /// The GH_TypeLib.t_gh_int test runs first. When T can hold that type, a new GH_Integer
        /// carrying Value.ID is returned. When T can hold t_int32 instead, the bare ID is boxed and
        /// returned. Because typeof(object) accepts both, a request with T as object takes the
        /// first branch and gets the GH_Integer form.
        /// </summary>
        public override bool CastTo<T>(ref T target)
        {
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_int))
            {
                target = (T)(object)new Grasshopper.Kernel.Types.GH_Integer(Value.ID); return true;
            }
            else if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int32)) { target = (T)(object)Value.ID; return true; }
            // Any other target type fails and target is reset to its default.
            target = default(T); return false;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        public override IGH_Goo Duplicate() { return new GH_LoadCase(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 LoadCase";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP LoadCase";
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
        /// <summary>
        /// Gives the wrapped pattern's ID, the same number the integer casts hand out.
        /// </summary>
        public int ID { get { return Value.ID; } }
    }
}
