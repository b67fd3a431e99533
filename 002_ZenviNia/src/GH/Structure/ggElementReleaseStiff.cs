/*
 * Two Grasshopper components build a StructElementRelease for beam ends and output it wrapped in
 * GH_ElemRelease. ggBeamRelease takes six boolean release flags: axial, two shear directions,
 * torsion and two bending directions. ggBeamReleaseStiffness takes the same flags interleaved with
 * optional spring values, and any spring that is supplied also sets the matching flag field on the
 * release to true. Neither component can bake its output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Structure;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    public class ggBeamReleaseStiffness : ggGHCompStructureAttributeFrame
    {
        public ggBeamReleaseStiffness() : base(ggGHConstants.ComponentPrefix + ggGHShared.ElementPrefix + "ElementRelease.SpringEnds.gg", "ReleaseSprngs", ggGHShared.ElementPrefix + "Create Structural Beam End Release Stiffness") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// Inputs alternate flag and spring for each of the six directions, so flags sit at even
        /// indices 0–10 and springs at odd indices 1–11.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Fx", "Fx", "Release Axial Force", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Sx", "Sx", "Release Axial Spring", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fy", "Fy", "Release Shear Force Y", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Sy", "Sy", "Release Shear Spring Y", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Fz", "Fz", "Release Shear Force Z", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Sz", "Sz", "Release Shear Spring Z", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Mxx", "Mxx", "Release Torsion", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Sxx", "Sxx", "Release Torsion Spring Z", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Myy", "Myy", "Release Moment Y", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Syy", "Syy", "Release Moment Spring Y", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Mzz", "Mzz", "Release Moment Z", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Szz", "Szz", "Release Moment Spring Z", GH_ParamAccess.item);

            // Springs have no default, so marking all six optional lets a release be built from
            // flags alone.
            pManager[1].Optional = pManager[3].Optional = pManager[5].Optional = pManager[7].Optional = pManager[9].Optional = pManager[11].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("Release", "Release", ggGHShared.ElementPrefix + "Beam-end release stiffenss", GH_ParamAccess.item); }
        /// <summary>
        /// All six flags are read before any spring so the constructor receives them together.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Locals start at false or zero, so any value GetData does not fill keeps a neutral
            // setting.
            bool fx = false, fy = false, fz = false;
            bool mxx = false, myy = false, mzz = false;
            double sx = 0, sy = 0, sz = 0;
            double sxx = 0, syy = 0, szz = 0;
            DA.GetData(0, ref fx);
            DA.GetData(2, ref fy);
            DA.GetData(4, ref fz);
            DA.GetData(6, ref mxx);
            DA.GetData(8, ref myy);
            DA.GetData(10, ref mzz);
            // The release is created from the flags first; spring values are then layered on top
            // of it.
            StructElementRelease rls= new StructElementRelease(fx, fy, fz, mxx, myy, mzz);
            // GetData returns false when the optional spring is unconnected, leaving Sx and x as
            // the constructor set them. If Sx = 5000 is supplied with Fx false, the result has Sx
            // = 5000 and x = true even though the Fx input was false.
            if (DA.GetData(1, ref sx))
            {
                rls.Sx = sx;
                rls.x = true;
            }
            if (DA.GetData(3, ref sy))
            {
                rls.Sy = sy;
                rls.y = true;
            }
            if (DA.GetData(5, ref sz))
            {
                rls.Sz = sz;
                rls.z = true;
            }
            // Index 7 is the torsion spring Sxx, paired with the xx field; it follows the same
            // pattern as the force springs.
            if (DA.GetData(7, ref sxx))
            {
                rls.Sxx = sxx;
                rls.xx = true;
            }
            if (DA.GetData(9, ref syy))
            {
                rls.Syy = syy;
                rls.yy = true;
            }
            if (DA.GetData(11, ref szz))
            {
                rls.Szz = szz;
                rls.zz = true;
            }
            GH_ElemRelease ghRelease = new GH_ElemRelease(rls);
            DA.SetData(0, ghRelease);             
        }
        public override bool IsBakeCapable => false;
        public override Guid ComponentGuid => new Guid("85C13E60-1962-4468-871F-CD2B5B84A000");
        protected override System.Drawing.Bitmap Icon => ggGHShared.ReleaseIcon;
    }
    public class ggBeamRelease : ggGHCompStructureAttributeFrame
    {
        public ggBeamRelease() : base(ggGHConstants.ComponentPrefix + ggGHShared.ElementPrefix + "ElementRelease.Fixed.gg", "Release", ggGHShared.ElementPrefix + "Create Structural Beam Fixed End Release") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// Flags occupy consecutive indices 0–5 here, unlike the interleaved layout of the
        /// stiffness component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Fx", "Fx", "Release Axial Force", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Fy", "Fy", "Release Shear Force Y", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Fz", "Fz", "Release Shear Force Z", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Mxx", "Mxx", "Release Torsion", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Myy", "Myy", "Release Moment Y", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Mzz", "Mzz", "Release Moment Z", GH_ParamAccess.item, false);

            // Every flag input carries a default of false, so an unconnected input still yields
            // false for its direction.
            pManager[1].Optional = pManager[3].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("Release", "Release", ggGHShared.ElementPrefix + "Beam-end release stiffenss", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool fx = false, fy = false, fz = false;
            bool mxx = false, myy = false, mzz = false;
            DA.GetData(0, ref fx);
            DA.GetData(1, ref fy);
            DA.GetData(2, ref fz);
            DA.GetData(3, ref mxx);
            DA.GetData(4, ref myy);
            DA.GetData(5, ref mzz);
            // The wrapper is built empty and then given a release that has only flags set, with no
            // spring values.
            GH_ElemRelease ghRelease = new GH_ElemRelease();
            ghRelease.Value = new StructElementRelease(fx,fy,fz, mxx, myy, mzz);
            DA.SetData(0, ghRelease);
        }
        public override bool IsBakeCapable => false;
        public override Guid ComponentGuid => new Guid("B33E6686-4B0F-4D9E-AE97-98478FCD8BF0");
        protected override System.Drawing.Bitmap Icon => ggGHShared.ReleaseIcon;
    }
}
