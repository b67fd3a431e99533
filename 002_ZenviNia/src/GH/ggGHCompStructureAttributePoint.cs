using Grasshopper.Kernel;

namespace ZenviNia.GH
{
    //
    // Summary:
    //     Public class ggGHCompStructureAttributePoint.
    public abstract class ggGHCompStructureAttributePoint : ggGHComp
    {
        //
        // Summary:
        //     Initializes a new instance of the ggGHCompStructureAttributePoint class.
        protected ggGHCompStructureAttributePoint(string sName, string sAbbreviation, string sDescription)
              :base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Attributes : Point")
        {  }
    }
}
