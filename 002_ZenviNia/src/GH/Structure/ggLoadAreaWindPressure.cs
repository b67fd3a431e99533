/*
 * Grasshopper component that assigns a unitary wind pressure to areas. It reads a load case, an
 * area selection, a pressure value and an add flag, and it calls the matching
 * pelnoVan.allocateLoadWindPressure overload. The selection can be a list, a single SAP area or a
 * single finite element. Each returned load is wrapped for the one list output, and its ID is
 * stored in mExistData. ClearData passes those IDs to pelnoVan.clearLoads. There is no unit input,
 * so the pressure is passed on without scaling.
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
    public class ggLoadAreaWindPressure : ggGHComp
    {
        /// <summary>
        /// senary places the component in the sixth toolbar section of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        public ggLoadAreaWindPressure()
          : base("fensaNoLoadAreaWindPressure", "WindPres", "Load Area Wind Pressure", ggGHConstants.Category, ggGHConstants.SubCategoryLoads)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.LoadCase + ggGH.Vert, ggGH.LoadCase + ggGH.Vert, ggGH.LoadCase + ggGH.Vert, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGH.Area + ggGH.Selection, ggGH.Area + ggGH.Selection, ggGH.Area + ggGH.Selection, GH_ParamAccess.item);
            // This input has no default. When it is empty, SolveInstance stops before allocating
            // anything.
            pManager.AddNumberParameter(ggGH.Value, ggGH.P, ggGH.Unitary_Wind_Pressure, GH_ParamAccess.item);
            // The add flag defaults to true and is passed unchanged to every
            // allocateLoadWindPressure call.
            pManager.AddBooleanParameter(ggGH.Property, ggGH.Mode, ggGH.Add, GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGH.Load, ggGH.Load, ggGH.Load, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LoadCase lc = null;
            // A missing load case, selection or pressure makes the method return with no output
            // and no message.
            if (!DA.GetData(0, ref lc))
                return;
            IGH_Goo obj = null;
            if (DA.GetData(1, ref obj))
            {
                double WindPressure = 0;
                if(DA.GetData(2, ref WindPressure))
                {
                    bool add = true;
                    DA.GetData(3, ref add);
                    // The type tests run GH_List first, then GH_SAPAreaGoo, then
                    // GH_StructFiniteElement. An object that matches none of them gets an error
                    // message.
                    GH_List ghl = obj as GH_List;
                    if (ghl != null)
                    {
                        // ghl.Value and lc.Value are cast with as, so contents of another type
                        // reach allocateLoadWindPressure as null. Every returned load's ID is
                        // recorded so that ClearData can pass it to clearLoads.
                        List<StructLoad> ListSL = pelnoVan.allocateLoadWindPressure(ghl.Value as StructList, lc.Value as StructLoadCase, add, WindPressure);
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
                        GH_SAPAreaGoo ghArea = obj as GH_SAPAreaGoo;
                        if (ghArea != null)
                        {
                            sl = pelnoVan.allocateLoadWindPressure(ghArea.Value, lc.Value as StructLoadCase, add, WindPressure);
                            ghSLs = new List<GH_StructLoad>(1) { new GH_StructLoad(sl) };
                            // sl.ID is read without a null test, so this branch requires
                            // allocateLoadWindPressure to return a load.
                            mExistData.Add(sl.ID);
                            DA.SetDataList(0, ghSLs);
                        }
                        else
                        {
                            GH_StructFiniteElement ghfe = obj as GH_StructFiniteElement;
                            if (ghfe != null)
                            {
                                sl = pelnoVan.allocateLoadWindPressure(ghfe.Value, lc.Value as StructLoadCase, add, WindPressure);
                                ghSLs = new List<GH_StructLoad>(1) { new GH_StructLoad(sl) };
                                // This branch records the ID in the same way as the area branch,
                                // so ClearData can pass it to clearLoads.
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
            // The recorded IDs go to clearLoads before the list is emptied.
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
            get { return new Guid("f3663197-7e31-4ece-a30f-fc853d08a4ef"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.ggDecompose; }

        }
    }
}
