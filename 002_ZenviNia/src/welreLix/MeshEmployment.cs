/*
 * Holds meshing settings (an auto flag, a size, and row and column counts) and wraps them as
 * Grasshopper data through GH_MeshEmployment. A parameterless MeshEmployment starts with Auto
 * true, Size 0 and a 1 by 1 grid.
 */
using ZenviNia.Structure;
using Grasshopper.Kernel.Types;

namespace welreLix
{
    class MeshEmployment
    {
        internal double Size;
        internal bool Auto = true;
        internal int Rows= 1;
        internal int Columns = 1;
        internal MeshEmployment() { }
        internal MeshEmployment(bool auto, double size, int rows, int columns) { 
            Auto = auto;
            Size = size;
            Rows = rows;
            Columns = columns;
        }
        public override string ToString()
        {
            // For example, Auto true, Size 4, Rows 2 and Columns 3 print as "auto True - 4 - 2 -
            // 3".
            return "auto " + Auto.ToString() + " - " + Size.ToString() + " - " + Rows.ToString() + " - " + Columns.ToString();
        }
    }
    class GH_MeshEmployment : GH_Goo<MeshEmployment>
    {
        internal GH_MeshEmployment() : base(new MeshEmployment()) { }
        internal GH_MeshEmployment(MeshEmployment a) : base(a) { }

        public override IGH_Goo Duplicate()
        {
            // The duplicate wraps the same MeshEmployment instance, so setting a field through one
            // wrapper's Value is seen by the other.
            return new GH_MeshEmployment(Value);
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override string TypeDescription
        {
            get { return "CSi Mesh Employment"; }
        }

        public override string TypeName
        {
            get { return "CSiMeshEmp"; }
        }
    }
}
