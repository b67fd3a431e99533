/*
 * Wraps an IfcCardinalPointReference enum value through the GH_SSIEnum base class.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    public class GH_StructPropInsertPoint : GH_SSIEnum<IfcCardinalPointReference>
    {
        public GH_StructPropInsertPoint(IfcCardinalPointReference value) : base(value)
        {
            
        }

        /// <summary>
        /// Without an argument, the wrapped value starts as DEFAULT.
        /// </summary>
        public GH_StructPropInsertPoint() : base(IfcCardinalPointReference.DEFAULT)
        {
        }
    }
}
