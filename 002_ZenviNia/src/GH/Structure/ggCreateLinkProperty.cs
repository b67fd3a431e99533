/*
 * Builds a link section property from a name, six end conditions, six spring stiffnesses, two mass
 * factors and a text, and outputs it as GH_StructPropSec. SolveInstance reads the inputs by fixed
 * index and splits each end condition into release, fixity and stiffness arrays. It applies the
 * CAD scale to some of the values and passes everything to pelnoVan.allocatePropertyLink. A
 * non-null result has its ID recorded in mExistData and goes to the single output; a null result
 * raises an error message instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using Grasshopper.Kernel.Undo;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Creates a link property from end release codes, end spring stiffnesses, mass factors and a
    /// scale factor text. It outputs the property wrapped as GH_StructPropSec.
    /// </summary>
    public class ggCreateLinkProperty : ggGHCompStructureAttributeCurveLink
    {
        public ggCreateLinkProperty() : base("ggCreateLinkProperty", "SLinkPrp", "Create a Link Property") { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddTextParameter("Name", "Name", "User defined name", GH_ParamAccess.item);
            pManager.AddNumberParameter("ReleaseSZI", "SZI", "Release condition start on local Z axis (Ei=0) or fixed (Ei=1)", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("ReleaseEZI", "EZI", "Release condition end on local Z axis (Ei=0) or fixed (Ei=1)", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("ReleaseSYI", "SYI", "Release condition start on local Y axis (Ei=0) or fixed (Ei=1)", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("ReleaseEYI", "EYI", "Release condition end on local Y axis (Ei=0) or fixed (Ei=1)", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("ReleaseSXI", "SXI", "Release condition start on local X axis (Ei=0) or fixed (Ei=1)", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("ReleaseEXI", "EXI", "Release condition end on local X axis (Ei=0) or fixed (Ei=1)", GH_ParamAccess.item, 1);
            // The returned index (7) anchors the Optional assignments below, so adding an input
            // before this one shifts which inputs become optional.
            int optional = pManager.AddGenericParameter("Reserved", "R", "Reserved input", GH_ParamAccess.item);
            pManager.AddNumberParameter("SpringSZ", "KZI", "Spring Start Z", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("SpringEZ", "KZJ", "Spring End Z", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("SpringSY", "KYI", "Spring Start Y", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("SpringEY", "KYJ", "Spring End Y", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("SpringSX", "KXI", "Spring Start X", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("SpringEX", "KXJ", "Spring End X", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("MassStart", "MxSrt", "Mass Factor s1 Axis", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("MassEnd", "MxEnd", "Mass Facotr s3 Axis", GH_ParamAccess.item, 1);
            pManager.AddTextParameter("ScaleFactor", "SF", "Scale Factor (From \"DISPLACEMENT,ROT ZI,ROT ZJ....\")", GH_ParamAccess.item, "");
            // Marks inputs 7 through 16 (Reserved, the six springs, both mass factors and the
            // scale text) as optional; Name and the six end conditions are not flagged.
            pManager[optional].Optional = pManager[optional + 1].Optional = pManager[optional + 2].Optional = pManager[optional + 3].Optional = pManager[optional + 4].Optional = pManager[optional + 5].Optional = pManager[optional + 6].Optional = pManager[optional + 7].Optional = pManager[optional + 8].Optional = pManager[optional + 9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGenericParameter("Link", "Link", "Link", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA) {
            string name = "";
            string desc = "";
            // Name is the only input whose absence stops the solve; the output then stays empty
            // and no message is added.
            if (!DA.GetData(0, ref name))
                return;
            // These initial values apply only when an input yields no data; connected or defaulted
            // inputs overwrite them.
            double kzi = 0, kzj = 0, kyi = 0, kyj = 0, kxi = 0, kxj = 0, mi = 1, mj = 1;
            double szi = 0, szj = 0, syi = 0, syj = 0, sxi = 0, sxj = 0;
            double scale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
            DA.GetData(1, ref szi);
            DA.GetData(2, ref szj);
            DA.GetData(3, ref syi);
            DA.GetData(4, ref syj);
            DA.GetData(5, ref sxi);
            DA.GetData(6, ref sxj);
            // Index 7, the Reserved input, is never read, so the springs start at index 8.
            DA.GetData(8, ref kzi);
            DA.GetData(9, ref kzj);
            DA.GetData(10, ref kyi);
            DA.GetData(11, ref kyj);
            DA.GetData(12, ref kxi);
            DA.GetData(13, ref kxj);
            DA.GetData(14, ref mi);
            DA.GetData(15, ref mj);
            DA.GetData(16, ref desc);
            // Each end value fills three arrays: 0 gives released false, fixed false and stiffness
            // 0; 1 gives released true, fixed true and stiffness 0; any other value, such as 0.5,
            // gives released true, fixed false and stiffness 0.5.
            bool[] release = new bool[] { szi != 0, szj !=0, syi!=0, syj!=0, sxi!=0, sxj!= 0};
            bool[] fixity = new bool[] { szi==1, szj==1, syi==1,syj==1,sxi==1, sxj==1 };
            double[] stiffnesses = new double[] { szi==1 ? 0 : szi, szj==1 ? 0 : szj, syi==1 ? 0 : syi, syj==1 ? 0 : syj, sxi==1 ? 0 : sxi, sxj==1 ? 0:sxj };
            // Damping is always six zeros; no input feeds it.
            double[] damping = new double[6];
            // Only the Z springs and the masses are scaled. With scale 1000, KZI 2 becomes 2000
            // but KYI 2 stays 2. MassStart 1 becomes 1000, while MassEnd 1 becomes 1000000 because
            // it is multiplied by the scale twice. The ScaleFactor text goes in last as desc.
            ZenviNia.Structure.Props.StructPropSec ls = pelnoVan.allocatePropertyLink(name, release, fixity, stiffnesses, damping, kzi * scale, kzj * scale, kyi, kyj, kxi, kxj, mi*scale, mj* scale * scale, desc);
            if (ls != null) {
                GH_StructPropSec gh = new GH_StructPropSec(ls);
                mExistData.Add(ls.ID);
                DA.SetData(0, gh);
            }
            else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Attempt to construct Link Property failed");
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// breaks existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("BD860D62-CD68-4574-A183-59A8B20C6D06"); } }
        protected override Bitmap Icon { get { return Properties.Resources.thl; } }
    }
}
