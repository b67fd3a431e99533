/*
 * Grasshopper component that splits a uniform frame load into its parts, in the same way as the
 * area-load component. It reads a wrapped load and a force-per-length unit, and it scales the
 * value. It then outputs the load pattern, the beam element, the value, the direction, the axis
 * reference and the projection flag. It accepts only a StructLoadBeamUDL. Any other content
 * produces an error message and no outputs.
 */
using System;

using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.SAP;
using ZenviNia.Ifc;
using Rhino.Geometry;
using GH_IO.Serialization;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public class ggDecomposeLoadFrameUniform : ggGHComp
    {
        /// <summary>
        /// quinary places the component in the fifth toolbar section of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        public ggDecomposeLoadFrameUniform()
          : base("fensaNoDecomposeLoadBeamUniform", "LoadFrameUnif", "Decompose : Frame Load Uniform", ggGHConstants.Category, ggGHConstants.SubCategoryLoads) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.Load, ggGH.Load, ggGH.Load, GH_ParamAccess.item);
            string[] names = System.Enum.GetNames(typeof(Units.ForcePerLength));
            // The unit input defaults to KipPerInch for an imperial Rhino document and to
            // KiloNewtonPerMetre otherwise. SolveInstance casts its integer to
            // Units.ForcePerLength.
            pManager.AddIntegerParameter(ggGH.Force_Per_Length, ggGH.UI, "Stress" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, (int)(isActiveRhinoImperial() ? Units.ForcePerLength.KipPerInch : Units.ForcePerLength.KiloNewtonPerMetre));
            // Index 1 must match the unit input registered above. The named values turn that
            // integer into a pick list of ForcePerLength names.
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.LoadPattern, ggGH.LoadPattern, ggGH.LoadPattern, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.Element, ggGH.Elem, ggGH.Element, GH_ParamAccess.item);
            pManager.AddNumberParameter(ggGH.Value, ggGH.P, ggGH.Value, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.Direction, ggGH.P, ggGH.Direction, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.AxisRef, ggGH.Load, ggGH.Reference, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ggGH.IsProjected, ggGH.P, ggGH.Is_Projected, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructLoad ghL = null;
            if (!DA.GetData(0, ref ghL))
                return;
            // The factor stays 1 for KiloNewtonPerMetre. For other units it is the reciprocal of
            // getForcePerLengthUnitFactor, whereas the area component uses the pressure factor
            // directly. If that function returned 2, getLoad would receive 0.5.
            double UnitsFactor = 1;
            int unitsInt = 0;
            if (DA.GetData(1, ref unitsInt))
                try
                {
                    Units.ForcePerLength unit = (Units.ForcePerLength)unitsInt;
                    if (unit != Units.ForcePerLength.KiloNewtonPerMetre)
                        UnitsFactor = 1/Units.getForcePerLengthUnitFactor(unit);
                }
                catch (Exception) { }
            StructLoadBeamUDL ld = ghL.Value as StructLoadBeamUDL;
            if (ld != null)
            {
                DA.SetData(0, new GH_LoadCase(ld.getLoadCase() as SAPLoadPattern));
                // Element() is cast to IStructBeam with as. A non-beam element therefore gives a
                // GH_StructBeam wrapping null, not an exception.
                DA.SetData(1, new GH_StructBeam(ld.Element() as IStructBeam));
                // getLoad receives the factor computed above and produces the value for output 2.
                DA.SetData(2, ld.getLoad(UnitsFactor));
                DA.SetData(3, new GH_Direction(ld.mDir));
                DA.SetData(4, new GH_AxisReference(ld.mAxisRef));
                DA.SetData(5, ld.mProjected);
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Incorrect input");
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID. Changing it
        /// breaks existing files that use the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("1597368f-6fc2-4a7a-8d11-49e2248ceadc"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.ggDecompose; }
        }
    }
}
