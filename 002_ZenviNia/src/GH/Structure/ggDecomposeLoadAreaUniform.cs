/*
 * Grasshopper component that splits a uniform area load into its parts. It reads a wrapped load
 * and a stress-unit choice, and it scales the load value by a unit factor. It then writes the load
 * pattern, the loaded area, the value, the direction, the axis reference and the projection flag
 * to six outputs. It accepts only a SAPLoadAreaUniform inside the wrapper. Any other content
 * raises an error message and leaves the outputs empty.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.SAP;
using GH_IO.Serialization;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
    public class ggDecomposeLoadAreaUniform : ggGHComp
    {
        /// <summary>
        /// quinary places the component in the fifth toolbar section of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        public ggDecomposeLoadAreaUniform()
          : base("fensaNoDecomposeLoadAreaUniform", "LoadAreaUnif", "Decompose : Area Load Uniform", ggGHConstants.Category, ggGHConstants.SubCategoryLoads) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.Load, ggGH.Load, ggGH.Load, GH_ParamAccess.item);
            string[] names = System.Enum.GetNames(typeof(Units.Stress));
            // The unit input defaults to ksf when the active Rhino document is imperial and to kPa
            // otherwise. SolveInstance casts its integer to Units.Stress.
            pManager.AddIntegerParameter(ggGH.Stress_, ggGH.Stress_, "Stress" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, (int)(isActiveRhinoImperial() ? Units.Stress.ksf : Units.Stress.kPa));
            // pManager[1] must remain the integer unit input registered just above. An input
            // inserted before it would attach the named values to the wrong parameter.
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.LoadPattern, ggGH.LoadPattern, ggGH.LoadPattern, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.Area, ggGH.Area, ggGH.Area, GH_ParamAccess.list);
            pManager.AddNumberParameter(ggGH.Value, ggGH.P, ggGH.Value, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.Direction, ggGH.AX, ggGH.Direction, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.AxisRef, ggGH.Load, ggGH.Reference, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ggGH.IsProjected, ggGH.P, ggGH.Is_Projected, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructLoad ghL = null;
            if (!DA.GetData(0, ref ghL))
                return;
            // With kPa the factor stays 1, so the stored value passes through unchanged. Any other
            // unit takes its factor from GetPressureUnitFactor. An exception inside the try leaves
            // the factor at 1.
            double UnitsFactor = 1;
            int unitsInt = 0;
            if (DA.GetData(1, ref unitsInt))
                try
                {
                    Units.Stress unit = (Units.Stress)unitsInt;
                    if (unit != Units.Stress.kPa)
                        UnitsFactor = Units.GetPressureUnitFactor(unit);
                }
                catch (Exception) { }
            SAPLoadAreaUniform ld = ghL.Value as SAPLoadAreaUniform;
            if (ld != null)
            {
                List<SAPArea> areas = new List<SAPArea>();
                // The one applied-to element goes into a list because output 1 is registered with
                // list access. If the result of FE is not a SAPArea, the list holds a wrapper
                // around null.
                areas.Add(pelnoVan.FE(ld.mAppliedTo) as SAPArea);
                DA.SetData(0, new GH_LoadCase(ld.getLoadCase() as SAPLoadPattern));
                DA.SetDataList(1, new List<GH_SAPAreaGoo>(areas.ConvertAll(x => new GH_SAPAreaGoo(x))));
                // getLoad receives the factor computed above. With kPa that factor is 1.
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
            get { return new Guid("b34242a6-b7fa-4a34-96e7-a52b8886f4cd"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.ggDecompose; }
        }
    }
}
