/*
 * Grasshopper component that assigns a temperature-change load to areas under a load case.
 * SolveInstance needs the load case, a target and ΔT, and reads an optional gradient flag that
 * defaults to false. It passes them to the pelnoVan.allocateLoadAreaThermal overload that matches
 * the target type. The IDs of the created loads are recorded in mExistData so that ClearData can
 * hand them to pelnoVan.clearLoads before the next solution.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.Structure
{
    /*********************************************/
    public class ggLoadAreaTemp : ggGHComp
    {
        public ggLoadAreaTemp() : base(ggGHConstants.ComponentPrefix+"13. Loads - Assignments¦Structure", "ggLoadAreaTemp", "Apply Area Thermal Load", ggGHConstants.Category, ggGHConstants.SubCategory)
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return Grasshopper.Kernel.GH_Exposure.senary; }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.AreaLoad;
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case","LC","Thermal Load Case",Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter( "Area", "Are" , "Target Area(s)",Grasshopper.Kernel.GH_ParamAccess.item);
            // Input 2 is read as a GH_Number goo rather than a double, and its Value is what
            // reaches the allocator.
            pManager.AddNumberParameter("ΔT(°C)", "ΔT°C" , "0.00001 per degree Celsius for steel ",Grasshopper.Kernel.GH_ParamAccess.item);
            // The gradient flag defaults to false, so an unwired input still yields a value.
            pManager.AddBooleanParameter("Gradient", "Gradient" , "Temperature gradient through thickness",Grasshopper.Kernel.GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load","l" , "Load created",Grasshopper.Kernel.GH_ParamAccess.list);
        }
        protected override void SolveInstance( Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.IGH_Goo target = null;
            GH_LoadCase lc = null;
            if (DA.GetData(0, ref lc))
            {
                if (DA.GetData(1, ref target))
                {
                    Grasshopper.Kernel.Types.GH_Number temp = null;
                    if (DA.GetData(2, ref temp))
                    {
                        bool gradient = false;
                        // The result is not checked, because gradient keeps false when no value
                        // arrives.
                        DA.GetData(3, ref gradient);
                        // A single SAP area is tested first and gives one load.
                        if (target is GH_SAPAreaGoo)
                        {
                            ZenviNia.Structure.StructLoads.StructLoad load = pelnoVan.allocateLoadAreaThermal((target as GH_SAPAreaGoo).Value, lc.Value, gradient, temp.Value);
                            mExistData.Add(load.ID);
                            DA.SetData(0, new GH_StructLoad(load));
                            return;
                        }
                        if (target is GH_List)
                        {
                            // If the list value is not a StructList, list is null and control
                            // falls through to the finite-element test, then to the error.
                            ZenviNia.Structure.StructLists.StructList list = (target as GH_List).Value as ZenviNia.Structure.StructLists.StructList;
                            if (list != null)
                            {
                                // A list with no area IDs is rejected with an error that names it,
                                // and no load is created.
                                if (list.mAreaIds.Count == 0)
                                {
                                    AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "List " +list.Name+" does not contain areas");
                                    return;
                                }
                                else
                                {
                                    List<ZenviNia.Structure.StructLoads.StructLoad> loads = pelnoVan.allocateLoadAreaThermal(list, lc.Value, gradient, temp.Value);
                                    // ConvertAll collects every returned ID, so that ClearData
                                    // removes all of these loads.
                                    mExistData.AddRange(loads.ConvertAll(x => x.ID));
                                    DA.SetDataList(0, loads.ConvertAll(x => new GH_StructLoad(x)));
                                    return;
                                }
                            }
                        }
                        // A finite element must also report IsValid; an invalid one falls through
                        // to the error.
                        if (target is GH_StructFiniteElement && (target as GH_StructFiniteElement).IsValid)
                        {
                            ZenviNia.Structure.StructLoads.StructLoad load = pelnoVan.allocateLoadAreaThermal((target as GH_StructFiniteElement).Value, lc.Value, gradient, temp.Value);
                            mExistData.Add(load.ID);
                            DA.SetData(0, new GH_StructLoad(load));
                            return;
                        }
                        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Unable to apply load");
                    }
                }
            }
        }
        public override void ClearData()
        {
            // The IDs are passed to clearLoads before the list is emptied, because clearLoads
            // needs them.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get => new Guid("dec0dba1-a18b-42ea-89e9-f18533565e48"); }
    }
    /*********************************************/
}
