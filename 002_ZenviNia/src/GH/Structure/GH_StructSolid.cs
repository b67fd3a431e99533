/*
 * Wraps a plain integer as Grasshopper data labelled as a solid name, with no parameterless
 * constructor. Duplicate goes through DuplicateSolid, IsValid is always true, and ToString
 * prefixes the number, so a value of 12 prints as "CSiSolidName: 12".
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

namespace ZenviNia.GH.Structure
{
    public class GH_StructSolid : GH_Goo<int>
    {
        public GH_StructSolid(int pl) : base(pl) { }
        /// <summary>
        /// Copies the integer out of the source wrapper, so the two wrappers hold independent
        /// values.
        /// </summary>
        public GH_StructSolid(GH_StructSolid pl) : base(pl.Value) { }
        public GH_StructSolid DuplicateSolid()
        {
            return new GH_StructSolid(this);
        }
        public override IGH_Goo Duplicate()
        {
            return DuplicateSolid();
        }

        public override  bool IsValid
        {
            get{ return true; }
        }
        public override  string ToString()
        {
            return "CSiSolidName: " + Value.ToString();
        }

        public override string TypeDescription
        {
            get { return "CSi Solid Name"; }
        }

        public override string TypeName
        {
            get { return "CSiSolidName"; }
        }
    }
}
