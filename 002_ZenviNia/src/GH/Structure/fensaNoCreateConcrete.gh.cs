/*
 * Grasshopper component that collects concrete material-model inputs into a
 * SapMaterialParamsConcrete object and outputs it wrapped in GH_MaterialParams. The strength and
 * the lightweight and nonlinear flags go into the constructor. Every other value is written onto
 * the object's fields afterwards, and an optional input only overrides a field when it delivers
 * data. A friction or dilation angle outside its range raises an error message, but the parameters
 * are still output without that angle.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using ZenviNia.Structure;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using fensaNo = ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Creates material model parameters for concrete
    /// </summary>
    public class ggMaterialParametersConcrete : ggGHCompStructureAttributeMaterial
    {
        public ggMaterialParametersConcrete() : base(ggGHConstants.ComponentPrefix + "MatParamsConcrete", "pConcrete", "Create parameters for concrete") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("fc", "fc", "Cylinder Strength (MPa)", GH_ParamAccess.item, 32);
            pManager.AddBooleanParameter("lightweight", "lightweight", "If lightweight concrete is true", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Weight", "Weight", "Weight per length cubed for lightweight concrete (equal zero for default)", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Nonlinear", "NL", "If model is nonlinear", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("fcs Factor", "fcs", "fcs/fc factor. This is a ratio of the expected to the minimum concrete strength. If not provided, expected strengths are equal to specified strengths", GH_ParamAccess.item);

            // The stress-strain choices come from the enum's names, so the integer input's named
            // values follow the enum order, and the default 2 selects the third name.
            string[] unitnames = System.Enum.GetNames(typeof(fensaNo.SapMaterialParamsConcrete.ConcreteSSType));
            pManager.AddIntegerParameter("ssType", "ssType", "Stress-strain model type -" + ggGHBasic.createOptionString(unitnames), GH_ParamAccess.item, 2);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Param_Integer, unitnames);

            pManager.AddNumberParameter("StrainAtfc", "StrainAtfc", "Strain at fc for elastic plastic", GH_ParamAccess.item, 0.002219);
            pManager.AddNumberParameter("strainUltimate", "strainUltimate", "", GH_ParamAccess.item, 0.005);
            pManager.AddNumberParameter("FinalSlope", "FinalSlope", "if negative use hard coded value of (-0.1 * 0.5 * fc)/(strainUltimate - 0.005)", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("FrictionAngle", "FrictionAngle", "Friction angle in degrees", GH_ParamAccess.item);
            pManager.AddNumberParameter("DilationAngle", "DilationAngle", "Dilation angle in degrees", GH_ParamAccess.item);
            // The friction angle, dilation angle, fcs factor and weight may stay unconnected, in
            // which case the object keeps its own values for them.
            pManager[9].Optional = true;
            pManager[10].Optional = true;
            pManager[4].Optional = true;
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Concrete Parameters", "Params", "Concrete Parameters for model", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These starting values only matter when an input yields no data; otherwise fc's input
            // default of 32 replaces the 30 here.
            double fc = 30, weight = 0, sfc = 0, angle = 0, dilation = 0;
            bool light = false, nlFlag = false;

            DA.GetData(0, ref fc);
            DA.GetData(1, ref light);
            DA.GetData(3, ref nlFlag);
            // fc arrives in MPa and is multiplied by 10^6 to give pascals, so 32 MPa becomes
            // 3.2e7.
            fensaNo.SapMaterialParamsConcrete us = new fensaNo.SapMaterialParamsConcrete(fc * Math.Pow(10, 6), nlFlag, light);
            // The weight is read only for lightweight concrete and is multiplied by 1000, so an
            // input of 18 gives 18000.
            if (light && DA.GetData(2, ref weight))
                us.mWeight = weight * 1000;
            if (DA.GetData(4, ref sfc))
                us.mFcsFactor = sfc;
            int iunit = 0;
            DA.GetData(5, ref iunit);
            try { us.mConcreteSSType = (fensaNo.SapMaterialParamsConcrete.ConcreteSSType)iunit; } catch (Exception) { }
            // These inputs read straight into the object's fields, and a field keeps the value set
            // by the constructor if no data arrives.
            DA.GetData(6, ref us.mStrainAtfc);
            DA.GetData(7, ref us.mStrainUltimate);
            DA.GetData(8, ref us.mFinalSlope);
            // The angle must lie between 0 and 90 degrees inclusive. A value such as 95 or -5
            // raises an error and leaves mFrictionAngle as the constructor set it.
            if (DA.GetData(9, ref angle))
            {
                if (angle > 90 || angle < 0) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid friction angle");
                else us.mFrictionAngle = angle;
            }
            // The dilation angle follows the same 0 to 90 degree rule, and an invalid value leaves
            // mDilationAngle unchanged.
            if (DA.GetData(10, ref dilation))
            {
                if (dilation > 90 || dilation < 0) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid dilation angle");
                else us.mDilationAngle = dilation;
            }
            GH_MaterialParams ghres = new GH_MaterialParams(us);
            DA.SetData(0, ghres);
        }

        /// <summary>
        /// Write only calls the base class, so the component stores no extra state of its own.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("79FDC103-38B4-4291-946A-0D38BAF4249F"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thm; } }
    }
}
