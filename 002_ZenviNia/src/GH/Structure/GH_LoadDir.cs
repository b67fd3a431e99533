/*
 * Wraps a StructLoadDirection, which pairs an axis reference with a direction, as Grasshopper
 * data. A parameterless instance points along global Z. The wrapper offers no conversions, reports
 * itself valid in every case, and takes its display text from the wrapped direction.
 */
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_LoadDir : GH_Goo<StructLoadDirection>
    {
        /// <summary>
        /// The default direction is built from AxisReference.GLOBAL and DIRECTION.Z.
        /// </summary>
        public GH_LoadDir() : base(new StructLoadDirection(AxisReference.GLOBAL, DIRECTION.Z)) { }
        public GH_LoadDir(StructLoadDirection a) : base(a) { }
        public GH_LoadDir(GH_LoadDir a) : base(a.Value) { }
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
        public override IGH_Goo Duplicate() { return new GH_LoadDir(this); }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get
            {
                return "ZenviNia SAP2000 LoadDir";
            }
        }
        public override string TypeName
        {
            get
            {
                return "SAP Load Direction";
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
