/*
 * Abstract base for structural curve-attribute components: it forwards name, abbreviation and
 * description to ggGHComp, fixing the category and a subcategory made by appending a suffix.
 */
using ZenviNia.Ifc;
using ZenviNia.Structure;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

namespace ZenviNia.GH
{
    public abstract class ggGHCompStructureAttributeCurve : ggGHComp {
        protected ggGHCompStructureAttributeCurve(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "<sub category suffix>")) { }
    }
}
