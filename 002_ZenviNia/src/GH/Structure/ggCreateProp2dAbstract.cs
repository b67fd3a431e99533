/*
 * Base for components that create 2d structural properties. It gives them one generic output, a
 * shared exposure tier and icon, and cleanup that hands every 2d property ID listed in mExistData
 * back to pelnoVan.
 */
using Grasshopper.Kernel;
using System.Drawing;
using ZenviNia.Structure;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.Structure
{   
    public abstract class ggCreateProp2dAbstract : ggGHCompStructureAttributes
    {
        public ggCreateProp2dAbstract(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Resulting Property", "d2dP", "Resulting Property", GH_ParamAccess.item);
        }
        /// <summary>
        /// IDs are released one at a time, and the list is then emptied so no ID is released twice.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.release2dProp(id);
            mExistData.Clear();
            base.ClearData();
        }
        protected override Bitmap Icon { get { return ggGHConstants.Icon2dProp; } }
    }
}
