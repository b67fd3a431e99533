/*
 * Wraps an applied load of a SAP modal case as Grasshopper data. Both constructors take an
 * existing load or wrapper and pass its value to the base, so a duplicate holds the same Value.
 */
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class GH_ModalAppliedLoad : GH_Goo<SAPModalCaseAppliedLoad>
    {
        public GH_ModalAppliedLoad(SAPModalCaseAppliedLoad rs) : base(rs) { }
        public GH_ModalAppliedLoad(GH_ModalAppliedLoad rs) : base(rs.Value) { }
        public GH_ModalAppliedLoad DuplicateModalRitzAppliedLoad() { return new GH_ModalAppliedLoad(this); }
        public override IGH_Goo Duplicate() { return DuplicateModalRitzAppliedLoad(); }
        public override bool IsValid { get { return true; } }
        /// <summary>
        /// Shows the fixed tag MOD rather than any load detail, or empty text when no load is
        /// wrapped.
        /// </summary>
        public override string ToString()
        {
            if (this.Value != null)
                return "MOD";
            return "";
        }
        public override string TypeDescription { get { return "Modal Applied Load - Defines a modal applied load"; } }
        public override string TypeName { get { return "Modal Applied Load"; } }
    }
}
