using System;
using System.Text;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Restraint text is six characters, one per degree of freedom in order X, Y, Z, XX, YY, ZZ,
    /// with 'T' marking restrained.
    /// </summary>
    public class GH_NodeRestraint : GH_Goo<StructNodeRestraint>
    {
        public GH_NodeRestraint()
        {
            this.Value = new StructNodeRestraint();
        }
        internal GH_NodeRestraint(StructNodeRestraint a) : base(a) { }
        internal GH_NodeRestraint(GH_NodeRestraint a) : base(a) { }
        public GH_NodeRestraint DuplicateNodeRestraint() { return new GH_NodeRestraint(this); }
        /// <summary>
        /// Longer text yields no restraints, while text shorter than six characters throws when
        /// indexing past its end; any character other than 'T' leaves that freedom free.
        /// </summary>
        internal StructNodeRestraint Parse(string str)
        {
            if (str.Length > 6)
                return new StructNodeRestraint();
            StructNodeRestraint re = new StructNodeRestraint();
            if (str[0] == 'T')
                re.X = true;
            if (str[1] == 'T')
                re.Y = true;
            if (str[2] == 'T')
                re.Z = true;
            if (str[3] == 'T')
                re.XX = true;
            if (str[4] == 'T')
                re.YY = true;
            if (str[5] == 'T')
                re.ZZ = true;
            return re;
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return DuplicateNodeRestraint();
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Restraint - Defines a generic restraint condition applied at a node"; }
        }
        public override string TypeName
        {
            get { return "Restraint"; }
        }
        /// <summary>
        /// Reads back the text written by Write, so the round trip depends on
        /// StructNodeRestraint.ToString matching the six character layout Parse expects.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IReader chunk = (GH_IReader)reader.FindChunk("GHStructNodeRestraintTag");
            if (chunk != null)
            {
                String data = chunk.GetString("data");
                Value = Parse(data);
                return true;
            }
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("GHStructNodeRestraintTag").SetString("data", this.ToString());
            return true;
        }
    }
}
