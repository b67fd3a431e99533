/*
 * Grasshopper component that turns area loads into frame loads. It takes a load case, an area
 * selection, a unitary value, a normal axis, a projection flag and a stress unit, and passes them
 * to pelnoVan.allocateLoadAreaToFrame. The selection can be a list, a single finite element or a
 * single SAP area. Each load that comes back is wrapped for the one list output, and its ID is
 * recorded in mExistData. ClearData later passes those recorded IDs to pelnoVan.clearLoads and
 * empties the record. Loads made in one solution are therefore handed on before the data is
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure;
using System.Drawing;
using GH_IO.Serialization;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    public class ggLoadAreaToFrame : ggGHComp
    {
        /// <summary>
        /// senary places the component in the sixth toolbar section of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        public ggLoadAreaToFrame()
          : base("fensaNoLoadAreaToFrame", "AreaToFrame", "Load Area To Frame", ggGHConstants.Category, ggGHConstants.SubCategoryLoads)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.LoadCase + ggGH.Vert, ggGH.LoadCase + ggGH.Vert, ggGH.LoadCase + ggGH.Vert, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.Area + ggGH.Selection, ggGH.Area + ggGH.Selection, ggGH.Area + ggGH.Selection, GH_ParamAccess.item);
            // This input is registered without a default. When it is empty, SolveInstance stops
            // before any load is made.
            pManager.AddNumberParameter(ggGH.Value, ggGH.V, "Unitary load to be applied to outer edges of opening area (default: 0)", GH_ParamAccess.item);
            string[] ads = System.Enum.GetNames(typeof(ZenviNia.Structure.CARTAXIS));
            // The axis defaults to Z. SolveInstance casts the integer to CARTAXIS.
            pManager.AddIntegerParameter(ggGH.Vector, ggGH.V, "Direction of Normal for area extrutions" + ggGHBasic.createOptionString(ads), GH_ParamAccess.item, (int)ZenviNia.Structure.CARTAXIS.Z);
            ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, ads);
            pManager.AddBooleanParameter(ggGH.AsProjection, ggGH.P, "True for projection, False for using element local axis", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(ggGH.Mode, ggGH.Model, "True to replace in model", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(ggGH.Submode, ggGH.Model, "True to add to existing, False to replace existing", GH_ParamAccess.item, false);
            string[] names = System.Enum.GetNames(typeof(Units.Stress));
            pManager.AddIntegerParameter(ggGH.Stress_, ggGH.Stress_, "Stress" + ggGHBasic.createOptionString(names), GH_ParamAccess.item, (int)(isActiveRhinoImperial() ? Units.Stress.ksf : Units.Stress.kPa));
            // The indices 3 and 7 must stay in step with the registration order above.
            // SolveInstance also reads the inputs by position, 0 to 7.
            ggGHBasic.AddNamedValues(pManager[7] as Grasshopper.Kernel.Parameters.Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.Load, ggGH.Load, ggGH.Load, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A missing load case, selection or value makes the method return with no output and
            // no message.
            GH_LoadCase lc = null;
            if (!DA.GetData(0, ref lc))
                return;
            IGH_Goo obj = null;
            if (DA.GetData(1, ref obj))
            {
                double Load = 0;
                if (DA.GetData(2, ref Load))
                {
                    int dirInt = 0;
                    ZenviNia.Structure.CARTAXIS cAx = ZenviNia.Structure.CARTAXIS.Z;
                    if (DA.GetData(3, ref dirInt))
                        try
                        {
                            cAx = (ZenviNia.Structure.CARTAXIS)dirInt;
                        }
                        catch (Exception) { }
                    // These defaults match the registered ones.
                    bool asProj = true, combine = false, replace = false;
                    DA.GetData(4, ref asProj);
                    DA.GetData(5, ref replace);
                    DA.GetData(6, ref combine);
                    double UnitsFactor = 1;
                    int unitsInt = 0;
                    Units.Stress unit = Units.Stress.kPa;
                    if (DA.GetData(7, ref unitsInt))
                        try
                        {
                            unit = (Units.Stress)unitsInt;
                        }
                        catch (Exception) { }
                    // With kPa the factor is 1. Otherwise it is the reciprocal of
                    // GetPressureUnitFactor. If that factor were 2, a Value of 10 would reach
                    // allocateLoadAreaToFrame as 5, through UnitsFactor * Load.
                    if (unit != Units.Stress.kPa)
                        UnitsFactor = 1 / Units.GetPressureUnitFactor(unit);
                    // The AsProjection flag picks the axis reference: true gives GLOBAL, false gives
                    // LOCAL, and it also makes global loads projected. The Mode and Submode flags
                    // do not reach the load.
                    AxisReference axR = asProj ? AxisReference.GLOBAL : AxisReference.LOCAL;
                    // The selection is tested as GH_List first, then GH_StructFiniteElement, then
                    // GH_SAPAreaGoo. Only the list branch can return several loads.
                    GH_List ghl = obj as GH_List;
                    if (ghl != null)
                    {
                        // The list's Value and the load case's Value are cast with as, so contents
                        // of another type arrive as null. The loop records every returned ID so
                        // that ClearData can pass it to clearLoads.
                        List<StructLoad> ListSL = pelnoVan.allocateLoadAreaToFrame(ghl.Value as StructList, lc.Value as StructLoadCase, axR, asProj, asProj, cAx, UnitsFactor * Load);
                        List<GH_StructLoad> ghSLs = new List<GH_StructLoad>(ListSL.Count);
                        for (int ii = 0; ii < ListSL.Count; ii++)
                        {
                            ghSLs.Add(new GH_StructLoad(ListSL[ii]));
                            mExistData.Add(ListSL[ii].ID);
                        }
                        DA.SetDataList(0, ghSLs);
                    }
                    else
                    {
                        StructLoad sl = null;
                        List<GH_StructLoad> ghSLs = null;
                        GH_StructFiniteElement ghfe = obj as GH_StructFiniteElement;
                        if (ghfe != null)
                        {
                            sl = pelnoVan.allocateLoadAreaToFrame(ghfe.Value, lc.Value as StructLoadCase, axR, asProj, asProj, cAx, UnitsFactor * Load);
                            ghSLs = new List<GH_StructLoad>(1) { new GH_StructLoad(sl) };
                            // sl.ID is read without a null test, so this branch requires
                            // allocateLoadAreaToFrame to return a load.
                            mExistData.Add(sl.ID);
                            DA.SetDataList(0, ghSLs);
                        }
                        else
                        {
                            GH_SAPAreaGoo ghArea = obj as GH_SAPAreaGoo;
                            if (ghArea != null)
                            {
                                sl = pelnoVan.allocateLoadAreaToFrame(ghArea.Value, lc.Value as StructLoadCase, axR, asProj, asProj, cAx, UnitsFactor * Load);
                                ghSLs = new List<GH_StructLoad>(1) { new GH_StructLoad(sl) };
                                mExistData.Add(sl.ID);
                                DA.SetDataList(0, ghSLs);
                            }
                            else
                                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Valid input not provided");
                        }
                    }
                }
            }
        }

        public override void ClearData()
        {
            // The IDs must reach clearLoads before mExistData.Clear(). Otherwise the loads from
            // the last solution could no longer be passed on.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID. Changing it
        /// breaks existing files that use the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("238fc946-e886-47cc-a2bb-5a8f69c82747"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.ggDecompose; }

        }
    }
}
