/*
 * Wraps a named joint pattern; addToModel defines it in a SAP model and reports success when the
 * API returns zero.
 */
namespace ZenviNia.Structure.SAP
{
   public class JointPattern : StructObj
   {
      public JointPattern() : base() { }
      public JointPattern(string name) : base(0, name) { } 
      public JointPattern(int id, string name) : base(id, name) { }

      internal bool addToModel(CSiAPIv1.cSapModel model) => model.PatternDef.SetPattern(Name) == 0;
   }
}
