using alveLor;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;

namespace ZenviNia.GH
{
    /// <summary>
    /// Public class ggGHCompStructureAttributes.
    /// </summary>
    public abstract class ggGHCompStructureAttributes : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the ggGHCompStructureAttributes class.
        /// </summary>
        protected ggGHCompStructureAttributes(string sName, string sAbbreviation, string sDescription)
              :base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Attributes")
        {  }
    }
}
