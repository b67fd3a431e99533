/*
 * Places frame attribute components under ggGHConstants.Category, with the subcategory suffix " :
 * Attributes : Frame" or " : Attributes : Frame Advanced" and the thl resource as icon. The
 * curve-link base builds on the advanced one. When it clears, it passes each integer stored in
 * mExistData to pelnoVan.releaseSectionProperty and then empties the list.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using System.Drawing;
using ZenviNia.Structure;
using alveLor;

namespace ZenviNia.GH
{
    public abstract class ggGHCompStructureAttributeFrame : ggGHComp
    {
        protected ggGHCompStructureAttributeFrame(string sName, string sAbbreviation, string sDescription)
              :base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Attributes : Frame")
        {  }
        protected override Bitmap Icon
        {
            get { return Properties.Resources.thl; }
        }
    }
    public abstract class ggGHCompStructureAttributeFrameAdvanced : ggGHComp
    {
        protected ggGHCompStructureAttributeFrameAdvanced(string sName, string sAbbreviation, string sDescription)
              : base(sName, sAbbreviation, sDescription, ggGHConstants.Category, ggGHConstants.SubCategory + @" : Attributes : Frame Advanced")
        { }
        protected override Bitmap Icon
        {
            get { return Properties.Resources.thl; }
        }
    }
    public abstract class ggGHCompStructureAttributeCurveLink : ggGHCompStructureAttributeFrameAdvanced
    {
        protected ggGHCompStructureAttributeCurveLink(string sName, string sAbbreviation, string sDescription)
              : base(sName, sAbbreviation, sDescription)
        { }
        /// <summary>
        /// The release loop runs before mExistData.Clear(), because clearing first would leave
        /// nothing to release; base.ClearData() runs last.
        /// </summary>
        public override void ClearData()
        {
            foreach(int iData in mExistData)
                pelnoVan.releaseSectionProperty(iData);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Quinary is the fifth exposure tier of the ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
    }
}
