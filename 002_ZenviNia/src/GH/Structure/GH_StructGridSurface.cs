/*
 * Wraps a StructGridSurface as Grasshopper data and lets it be read as an integer through the
 * surface's ID. A parameterless construction leaves Value at the base default, and ToString
 * handles a null Value by returning an empty string. Duplicate goes through the copy constructor,
 * which hands the whole source wrapper to the base constructor rather than its Value.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class GH_StructGridSurface : GH_Goo<StructGridSurface>
    {
        public GH_StructGridSurface() { }
        public GH_StructGridSurface(StructGridSurface pl) : base(pl) { }
        public GH_StructGridSurface(GH_StructGridSurface pl) : base(pl) { }
        public override IGH_Goo Duplicate()
        {
            return new GH_StructGridSurface(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string ToString()
        {
            if (Value != null)
                return Value.ToString();
            else
                return "";
        }
        public override string TypeDescription
        {
            get { return "CSi Grid Surface"; }
        }
        public override string TypeName
        {
            get { return "CSiGrid"; }
        }
        public override bool CastTo<T>(ref T target)
        {
            // The GH_Integer test comes first, so a request for a wider type such as object or
            // IGH_Goo receives a GH_Integer holding the ID, and a request for int reaches the
            // second branch and gets the plain ID. For any other T, false is returned and target
            // is left unchanged.
            if (typeof(T).IsAssignableFrom(Grasshopper.Kernel.GH_TypeLib.t_gh_int))
            {
                object ptr = new Grasshopper.Kernel.Types.GH_Integer(Value.ID);
                target = (T)ptr;
                return true;
            }
            if (typeof(T).IsAssignableFrom(Grasshopper.Kernel.GH_TypeLib.t_int))
            {
                object ptr = Value.ID;
                target = (T)ptr;
                return true;
            }
            return false;
        }
    }
}
