/*
 * Builds uniform area loads in a Grasshopper definition. It reads a load case, a target, a
 * magnitude, a projection axis, opening and global flags and a stress unit, scales the magnitude
 * by the unit factor, and passes everything to pelnoVan.allocateLoadAreaUniform. The target's type
 * picks the branch: a list can return several loads, while a single SAP area or finite element
 * returns one. Each created load ID goes into mExistData so that ClearData can hand those IDs to
 * pelnoVan.clearLoads.
 */
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;
using System.Collections.Generic;
using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure.Elements;
using System.Drawing;
using ZenviNia.SolviFen;
using System.Windows.Forms;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// SolveInstance reads the inputs by position (0 load case through 6 stress unit), so
    /// reordering the registrations means changing both methods.
    /// </summary>
    public class ggLoadAreaUniform : ggGHComp
    {
        public ggLoadAreaUniform()
            : base(ggGHConstants.ComponentPrefix + ggGHAENames.LOAD_AREA_UNIFORM, ggGHAENames.LOAD_AREA_UNIFORM_NAME, ggGHAENames.LOAD_AREA_UNIFORM_DESCRIPTION, ggGHConstants.Category, ggGHConstants.SubCategoryLoads + ggGHAENames.LOADS_AREA_UNIFORM)
        { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHAENames.LOAD_CASE_NAME, ggGHAENames.LOAD_CASE_NICKNAME, ggGHAENames.LOAD_CASE_DESCRIPTION, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGHAENames.LIST_SURFACES, ggGHAENames.LIST_SURFACES_NICKNAME, ggGHAENames.LIST_SURFACES_DESCRIPTION, GH_ParamAccess.item);
            pManager.AddNumberParameter(ggGHAENames.FORCE_NAME, ggGHAENames.FORCE_NICKNAME, ggGHAENames.FORCE_DESCRIPTION, GH_ParamAccess.item);

            string[] axes = System.Enum.GetNames(typeof(CARTAXIS));
            pManager.AddIntegerParameter(ggGHAENames.PROJECTED_NAME, ggGHAENames.PROJECTED_NICKNAME, ggGHAENames.PROJECTED_DESCRIPTION + ggGHBasic.createOptionString(axes), GH_ParamAccess.item, (int)CARTAXIS.Z);
            // Index 3 has to be the axis parameter registered just above, or the named values
            // attach to the wrong input.
            ggGHBasic.AddNamedValues(((GH_Component.GH_ParamManager)pManager)[3] as Grasshopper.Kernel.Parameters.Param_Integer, axes);
            pManager.AddBooleanParameter(ggGHAENames.OPENING_NAME, ggGHAENames.OPENING_NICKNAME, ggGHAENames.OPENING_DESCRIPTION, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(ggGHAENames.GLOBAL_NAME, ggGHAENames.GLOBAL_LOCAL_NICKNAME, ggGHAENames.GLOBAL_LOCAL_DESCRIPTION, GH_ParamAccess.item, false);
            // The persistent data of 1 gives an unconnected unit input a value of 1, and the named
            // values follow Units.Stress in declaration order.
            ParameterPressure p = new ParameterPressure();
            p.SetPersistentData(1);
            ggGHBasic.AddNamedValues(p, System.Enum.GetNames(typeof(Units.Stress)));
            pManager.AddParameter(p, ggGHAENames.FORCE_UNIT_NAME, ggGHAENames.FORCE_UNIT_NICKNAME, ggGHAENames.FORCE_UNIT_DESCRIPTION, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHAENames.LOAD_NAME, ggGHAENames.LOAD_NICKNAME, ggGHAENames.LOAD_DESCRIPTION, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The nested GetData checks stop silently on a missing load case, target or force, so
            // nothing is output and no message is raised.
            IGH_Goo go = null; GH_LoadCase loadcase = null;
            if (DA.GetData<GH_LoadCase>(0, ref loadcase))
                if (DA.GetData<IGH_Goo>(1, ref go))
                {
                    double force = 0;
                    if (DA.GetData<double>(2, ref force))
                    {
                        int index = 0;
                        CARTAXIS axis = CARTAXIS.Z;
                        if (DA.GetData<int>(3, ref index))
                            try { axis = (CARTAXIS)index; } catch (Exception) { }
                        bool bOpening = false, bGlobal = false;
                        DA.GetData<bool>(4, ref bOpening);
                        DA.GetData<bool>(5, ref bGlobal);
                        // Resetting index to 0 means a unit read that yields nothing is cast from
                        // 0 rather than from the leftover axis index.
                        index = 0;
                        Units.Stress unitStress = Units.Stress.kPa;
                        DA.GetData<int>(6, ref index);
                        try { unitStress = (Units.Stress)index; } catch (Exception) { }
                        // kPa keeps the magnitude unchanged. Any other unit divides it by
                        // Units.GetPressureUnitFactor: if that returned 1000, a force of 5 would
                        // reach the allocator as 0.005.
                        double factor = (unitStress == Units.Stress.kPa ? 1 : 1 / Units.GetPressureUnitFactor(unitStress)) ;
                        AxisReference bGlobal2 = bGlobal? AxisReference.GLOBAL : AxisReference.LOCAL;
                        // The list, SAP area and finite element tests run in that order, and each
                        // branch returns. The error below is reached only when none of them match.
                        if (go is GH_List)
                        {
                            List<StructLoad> loads = pelnoVan.allocateLoadAreaUniform((go as GH_List).Value as StructList, loadcase.Value, bGlobal2, bOpening, axis, factor * force);
                            List<GH_StructLoad> ghLoads = new List<GH_StructLoad>(loads.Count);
                            for (int i = 0; i < loads.Count; i++)
                            {
                                ghLoads.Add(new GH_StructLoad(loads[i]));
                                // Recording the ID lets ClearData pass this load to
                                // pelnoVan.clearLoads.
                                mExistData.Add(loads[i].ID);
                            }
                            DA.SetDataList(0, ghLoads);
                            return;
                        }
                        else if (go is GH_SAPAreaGoo)
                        {
                            StructLoad load = pelnoVan.allocateLoadAreaUniform((IStructFiniteElement)((GH_SAPAreaGoo)go).Value, loadcase.Value, bGlobal2, bOpening, axis, factor * force);
                            List<GH_StructLoad> ghLoads = new List<GH_StructLoad>(1);
                            ghLoads.Add(new GH_StructLoad(load));
                            mExistData.Add(load.ID);
                            DA.SetDataList(0, ghLoads);
                            return;
                        }
                        else if (go is GH_StructFiniteElement)
                        {
                            StructLoad load = pelnoVan.allocateLoadAreaUniform(((GH_StructFiniteElement)go).Value, loadcase.Value, bGlobal2, bOpening, axis, factor * force);
                            List<GH_StructLoad> ghLoads = new List<GH_StructLoad>(1);
                            ghLoads.Add(new GH_StructLoad(load));
                            mExistData.Add(load.ID);
                            DA.SetDataList(0, ghLoads);
                            return;
                        }
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Load types that should be supplied are StructArea or List of Areas");
                    }
                }
        }
        public override void ClearData()
        {
            // clearLoads has to run while mExistData still holds the IDs, because clearing the
            // list first would pass it nothing.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("f71e0176-2e9e-40fc-8b8f-b9d63ecc0db9");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.load_nodal;
    }
}
