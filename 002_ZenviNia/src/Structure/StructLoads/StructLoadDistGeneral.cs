/*
 * Distributed load type whose string overload splits the text into fields and passes new default
 * scale factors to the list overload.
 */
using System.Collections.Generic;
using ZenviNia.Ifc;
namespace ZenviNia.Structure.StructLoads
{
    internal class StructLoadDistGeneral : StructLoadDist, IStructDistributedLoad
    {
        internal double mValue;
        public StructLoadDistGeneral() { }
        internal static StructLoadDistGeneral Parse(string str)
        {
            List<string> fields = getFields(str);
            return Parse(fields, new StructureModel.ScaleFactors());
        }
        internal static StructLoadDistGeneral Parse(List<string> fields, StructureModel.ScaleFactors scale)
        {
            // A null field list returns null before fields[0] is read.
            if (fields == null)
                return null;
            TextParsing.FirstWord(fields[0]);
            return null;
        }
    }
}
