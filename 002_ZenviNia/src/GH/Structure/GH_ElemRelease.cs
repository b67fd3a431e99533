/*
 * Wraps a StructElementRelease, six boolean release flags, and stores it as a six-character text
 * code in which each position is 'R' when released and '_' when not. ToString builds the code in
 * the order x, y, z, xx, yy, zz, Write saves it under the chunk "object", and Read hands it back
 * to Parse, so ToString and Parse must keep the same order.
 */
using System.Text;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO;
using GH_IO.Serialization;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    public class GH_ElemRelease : GH_Goo<StructElementRelease>
    {
        public GH_ElemRelease() : base() { Value = new StructElementRelease(); }
        internal GH_ElemRelease(GH_ElemRelease a) : base() { Value = a.Value; }
        internal GH_ElemRelease(StructElementRelease a) : base() { Value = a; }
        public GH_ElemRelease DuplicateElemRelease()
        {
            return new GH_ElemRelease(this);
        }
        /// <summary>
        /// Only the exact character 'R' sets a flag, and any other character leaves it false. The
        /// string must have at least six characters, because indexes 0 to 5 are read without a
        /// length check and a shorter string throws. For example, "R____R" sets x and zz.
        /// </summary>
        internal StructElementRelease Parse(string str)
        {
            StructElementRelease rel = new StructElementRelease();
            if (str[0] == 'R')
                rel.x = true;
            if (str[1] == 'R') 
                rel.y = true;
            if (str[2] == 'R') 
                rel.z = true;
            if (str[3] == 'R') 
                rel.xx = true;
            if (str[4] == 'R') 
                rel.yy = true;
            if (str[5] == 'R') 
                rel.zz = true;
            return rel;
        }
        public override string ToString()
        {
            return (Value.x ? "R" : "_") + (Value.y ? "R" : "_") + (Value.z ? "R" : "_") + (Value.xx ? "R" : "_") + (Value.yy ? "R" : "_") + (Value.zz ? "R" : "_");
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_ElemRelease(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Element release"; }
        }
        public override string TypeName
        {
            get { return "CSiElemRel"; }
        }
        public override bool Read(GH_IReader reader)
        {
            // With no "object" chunk the current Value is kept and the read still reports success.
            GH_IReader header_chunk = reader.FindChunk("object");
            if (header_chunk != null)
                Value = Parse(header_chunk.GetString("definition"));
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            writer.CreateChunk("object").SetString("definition", this.ToString());
            return true;
        }
    }
}
