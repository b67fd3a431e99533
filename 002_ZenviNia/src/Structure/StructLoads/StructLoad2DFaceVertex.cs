/*
 * Face load subclass that holds a four-entry array of vertex loads, all zero as created.
 */
using System.ServiceModel.Configuration;
using ZenviNia.Ifc;
namespace ZenviNia.Structure.StructLoads
{
    internal class StructLoad2DFaceVertex : StructLoad2DFace
    {
        private double[] mVertexLoads = new double[4];
        internal StructLoad2DFaceVertex() { }
    }
}
