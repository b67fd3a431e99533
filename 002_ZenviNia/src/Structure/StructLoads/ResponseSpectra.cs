/*
 * Names a response spectrum through the ID and name kept by StructObj, with no data of its own.
 */
namespace ZenviNia.Structure.StructLoads
{
    public class ResponseSpectra : StructObj
    {
        public ResponseSpectra() { }
        public ResponseSpectra(ResponseSpectra a) : base(a) { }
        public ResponseSpectra(int id, string name) : base(id, name) { }
    }
}
