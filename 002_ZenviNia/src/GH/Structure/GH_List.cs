/*
 * Holds a structural list whose storage lives in pelnoVan and is addressed by its ID. setList
 * swaps in a newly allocated list, and the remaining members supply the text and labels that
 * Grasshopper shows.
 */
using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using GH_IO.Serialization;

using Rhino.Display;
using Rhino.DocObjects;
using System.Windows;
namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Wraps a StructList whose storage is allocated and released through pelnoVan by ID.
    /// </summary>
    public class GH_List : GH_StructObj
    {
        public GH_List() { }
        internal GH_List(StructList a) : base(a) { }

        /// <summary>
        /// Releases the current list by ID before allocating the replacement, so repeated calls do
        /// not leave earlier allocations in pelnoVan. On the first call there is no list, so
        /// nothing is released.
        /// </summary>
        internal void setList(string name, int loID, List<int> nodes, List<int> frames, List<int> areas, SAPListOptions options, System.Drawing.Color colour)
        {
            if (Value != null)
                pelnoVan.releaseList(Value.ID);
            Value = pelnoVan.allocateList(loID, name, nodes, frames, areas, options, colour);
        }

        public override string ToString()
        {
            if (this.Value != null)
                return Value.ToString();
            return "";
        }
        public override IGH_Goo Duplicate()
        {
            return this;
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "List - Defines a list of interior or boundary objects"; }
        }
        public override string TypeName
        {
            get { return "List"; }
        }
    }
}
