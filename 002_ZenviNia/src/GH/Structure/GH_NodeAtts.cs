/*
 * Wraps node attributes as Grasshopper data, starting from a fresh StructNodeAttributes when made
 * with no argument. Duplicating passes the wrapper to the base constructor, and the text shown is
 * always the fixed label NodeAttribute.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using GH_IO.Serialization;
namespace ZenviNia.GH.Structure
{
    public class GH_NodeAtts : GH_Goo<StructNodeAttributes>
    {
        public GH_NodeAtts()
        {
            this.Value = new StructNodeAttributes();
        }
        public GH_NodeAtts(GH_NodeAtts na) : base(na) { }
        public GH_NodeAtts(StructNodeAttributes na) : base(na) { }

        public override string ToString()
        {
            return "NodeAttribute";
        }
        public GH_NodeAtts DuplicateNodeAtts() { return new GH_NodeAtts(this); }
        public override IGH_Goo Duplicate() { return DuplicateNodeAtts(); }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "Node Attribute - Contains attribute information for a node object"; } }
        public override string TypeName { get { return "Node Attribute"; } }
        /// <summary>
        /// Read and Write both report success without touching the archive, so no attribute values
        /// are stored in a saved document.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
}
