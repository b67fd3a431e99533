using Grasshopper.Kernel;

namespace ZenviNia.GH
{
    //
    // Summary:
    //     Public class ggGHCompStructureAttributeMaterial.
    public abstract class ggGHCompStructureAttributeMaterial : ggGHComp
    {
        //
        // Summary:
        //     Initializes a new instance of the ggGHCompStructureAttributeMaterial class.
        protected ggGHCompStructureAttributeMaterial(string sName, string sAbbreviation, string sDescription)
              :base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Attributes : Material")
        {  }
    }
}
