/*
 * Wraps a PlaneType enum value so it can move through Grasshopper parameters and be saved with a
 * document. Write stores the value's name as text in a named chunk. Read finds that chunk and
 * turns the text back into the enum through Parse. A new instance starts at PlaneStress, which is
 * also what Parse returns when it cannot read the text, so the default and the fallback agree.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Text;
using GH_IO.Serialization;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
namespace ZenviNia.GH.Structure
{
    public class GH_AreaPlaneType : GH_Goo<PlaneType>
    {
        public GH_AreaPlaneType()
        {
            this.Value = PlaneType.PlaneStress;
        }
        internal GH_AreaPlaneType(PlaneType a) : base(a) { }
        internal GH_AreaPlaneType(GH_AreaPlaneType a) : base(a.Value) { }
        /// <summary>
        /// Enum.Parse matches member names case-sensitively, so text that is not a member name,
        /// including null or empty, throws; the exception is caught and PlaneStress is returned.
        /// </summary>
        internal PlaneType Parse(string str)
        {
            try
            {
                return (PlaneType)Enum.Parse(typeof(PlaneType), str);
            }
            catch (Exception) { }
            return PlaneType.PlaneStress;
        }
        public override string ToString()
        {
            return this.Value.ToString();
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_AreaPlaneType(this);
        }
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return "Plane Type, determines the bending and membrane behaviour of a model area object"; }
        }
        public override string TypeName
        {
            get { return "Area Plane Type"; }
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Reads the chunk named "GH_AreaPlaneType" with item "Data", matching what Write emits.
            GH_IReader chunk = (GH_IReader)reader.FindChunk("GH_AreaPlaneType");
            if (chunk != null)
            {
                string s = chunk.GetString("Data");
                this.Value = Parse(s);
                return true;
            }
            // A missing chunk returns false and leaves Value as it was.
            return false;
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk("GH_AreaPlaneType").SetString("Data", this.ToString());
            return true;
        }
    }
}
