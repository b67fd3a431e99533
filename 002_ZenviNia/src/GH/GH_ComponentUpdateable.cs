/*
 * Abstract bases that differ only in their parent class and in the suffix added to
 * ggGHConstants.SubCategory; ggGHCompProject uses the bare subcategory. ggGHCompStructureModify
 * derives straight from GH_Component, so it has none of ggGHComp's license check, bake replacement
 * or hidden exposure. The Element and Reference bases derive from ggGuidCompIFC, so they keep
 * their generated ids across saves and MinimizeUniqueIds trims them.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper;
using alveLor;
using ZenviNia.Structure;

namespace ZenviNia.GH
{
    /// <summary>
    /// Derived classes must supply inputs, outputs and SolveInstance themselves, since GH_Component
    /// leaves these abstract.
    /// </summary>
    public abstract class ggGHCompStructureModify : GH_Component
    {
        public ggGHCompStructureModify(string sName, string sAbbreviation, string sDescription)
              : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Modify")
        { }
    }

    public abstract class ggGHCompStructureElement : ggGuidCompIFC
    {
        public ggGHCompStructureElement(string sName, string sAbbreviation, string sDescription)
        : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Elements")
        { }
    }

    public abstract class ggGHCompReference : ggGuidCompIFC
    {
        public ggGHCompReference(string sName, string sAbbreviation, string sDescription)
              : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Reference")
        { }
    }

    public abstract class ggGHCompStructureDesign : ggGHComp
    {
        public ggGHCompStructureDesign(string sName, string sAbbreviation, string sDescription)
        : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Design")
        { }
    }
    public abstract class ggGHCompProject : ggGHComp
    {
        public ggGHCompProject(string sName, string sAbbreviation, string sDescription)
              : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
    }
}
