/*
 * Grasshopper components that turn a load case, a target and a scalar into uniform area loads
 * registered through pelnoVan. ggLoadAreaPressure reads a face selector, a pressure unit and an
 * optional joint pattern. It scales the value by the unit factor, then dispatches on the target's
 * runtime type to the matching allocateLoad2dFace overload. ggLoad2dFace_OBSOLETE follows the same
 * path, but it takes the face as a goo and handles only list targets. Both record the ID of every
 * load they create in mExistData, so that ClearData can pass those IDs to pelnoVan.clearLoads
 * before the component solves again.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.Structure
{
    public class ggLoadAreaPressure : ggGHComp
    {
        /// <summary>
        /// The first argument places the component in the loads assignment group of the structure
        /// toolbar.
        /// </summary>
        public ggLoadAreaPressure() : base(ggGHConstants.ComponentPrefix+"13. Loads - Assignments¦Structure", 
            "ggLoadAreaPressure","Apply Uniform Face Pressure",ggGHConstants.Category, ggGHConstants.SubCategory)
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            // Senary places the component in the sixth section of its toolbar panel.
            get { return Grasshopper.Kernel.GH_Exposure.senary; }
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The order of these Add calls fixes input indices 0 to 5, which SolveInstance reads
            // and pManager[3], pManager[4] and pManager[5] refer to; inserting a parameter shifts
            // every later index.
            pManager.AddGenericParameter("Load Case", "LC", "Device/Link(s) or List", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Loaded Area(s)", "Are(s)", "Elements included in the load (or list of elements)", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Uniform Pressure", "P", "Load Value", Grasshopper.Kernel.GH_ParamAccess.item);
            // The AreaFace names feed the named-value list of input 3, so a picked name supplies
            // its integer.
            var names = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.AreaFace));
            // The integer is later cast straight to AreaFace, so the enum's numeric values, not
            // this description text, decide which face a given number selects.
            pManager.AddIntegerParameter("Local Axis", "A", "1 (default) Top, 2 Bottom, 3 Plane 3/ Offset 1, 4 Offset 2, 5 Both", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddGenericParameter("LoadUnits", "U", "Load multiplication factor", Grasshopper.Kernel.GH_ParamAccess.item);
            names = System.Enum.GetNames(typeof(Units.Stress));
            // The default integer 1 matches names[1], which the description shows as the default
            // unit.
            pManager.AddIntegerParameter("PressureUnit", "pu", "Default " + names[1] + "; Use same units as for area properteis.\n" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager[5] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // Only the joint pattern is optional; the face and unit inputs have defaults, so they
            // still supply data when unwired.
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load(s)", "l", "New Load pattern(s) created", Grasshopper.Kernel.GH_ParamAccess.list);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.IGH_Goo target = null;
            GH_LoadCase lc = null;
            // Each required input is read in turn; if the load case, target, value or face is
            // missing, the method ends with no output and adds no message of its own.
            if (DA.GetData(0, ref lc))
            {
                if (DA.GetData(1, ref target))
                {
                    double sfVal = 0;
                    if (DA.GetData(2, ref sfVal))
                    {
                        int axis = 0;
                        // Top is the fallback face.
                        ZenviNia.Structure.SAP.AreaFace local = ZenviNia.Structure.SAP.AreaFace.Top;
                        if (DA.GetData(3, ref axis))
                        {
                            try { local = (ZenviNia.Structure.SAP.AreaFace)axis; } catch { }
                            Units.Stress lunits = Units.Stress.kPa;
                            // The axis variable is reused for the unit index; input 5 defaults to
                            // 1, so it is normally overwritten here.
                            DA.GetData(5, ref axis);
                            try { lunits = (Units.Stress)axis; } catch (Exception) { }
                            double factor = 1;
                            // kPa needs no scaling; any other unit divides the value by its unit
                            // factor, so with a factor of 1000 a pressure of 5 is passed on as
                            // 0.005.
                            if (lunits != Units.Stress.kPa)
                                factor = 1 / Units.GetPressureUnitFactor(lunits);
                            // The empty name stands when no joint pattern is supplied on input 4.
                            string joint = "";
                            GH_JointPattern jp = null;
                            if (DA.GetData<GH_JointPattern>(4, ref jp))
                                joint = jp.Value.Name;
                            // Target types are tested in this order: list, SAP area, finite
                            // element; a list yields as many loads as the allocator returns for
                            // it.
                            if (target is GH_List)
                            {
                                List<ZenviNia.Structure.StructLoads.StructLoad> loads = pelnoVan.allocateLoad2dFace((target as GH_List).Value as ZenviNia.Structure.StructLists.StructList, lc.Value, local, factor * sfVal, joint);
                                List<GH_StructLoad> list = new List<GH_StructLoad>(loads.Count);
                                for (int i = 0; i < loads.Count; i++)
                                {
                                    list.Add(new GH_StructLoad(loads[i]));
                                    // Every created ID is kept so that ClearData can remove the
                                    // load on the next solution.
                                    mExistData.Add(loads[i].ID);
                                }
                                DA.SetDataList(0, list);
                                return;
                            }
                            if (target is GH_SAPAreaGoo)
                            {
                                // A single area gives one load, wrapped in a one-item list so the
                                // output shape matches the list case.
                                ZenviNia.Structure.StructLoads.StructLoad load = pelnoVan.allocateLoad2dFace((target as GH_SAPAreaGoo).Value, lc.Value, local, factor * sfVal, joint);
                                mExistData.Add(load.ID);
                                DA.SetDataList(0, new List<GH_StructLoad> { new GH_StructLoad(load) });
                                return;
                            }
                            if (target is GH_StructFiniteElement)
                            {
                                ZenviNia.Structure.StructLoads.StructLoad load = pelnoVan.allocateLoad2dFace((target as GH_StructFiniteElement).Value, lc.Value, local, factor * sfVal, joint);
                                mExistData.Add(load.ID);
                                DA.SetDataList(0, new List<GH_StructLoad> { new GH_StructLoad(load) });
                                return;
                            }
                            // Reached for any target that is none of the three handled goo types.
                            AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Unable to apply load");
                        }
                    }
                }
            }
        }
        public override void ClearData()
        {
            // clearLoads must run before mExistData is emptied, because it needs the recorded IDs;
            // the base class clears the outputs last.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Grasshopper uses this GUID to identify the component in saved definitions; changing it
        /// stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get => new Guid("f844bc08-a166-4a71-8260-0ef7b5201fae"); }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.AreaLoad;
    }
    /*********************************************/
    public class ggLoad2dFace_OBSOLETE : ggGHComp
    {
        public ggLoad2dFace_OBSOLETE() : base(ggGHConstants.ComponentPrefix+"13. Loads - Assignments¦Structure", "ggLoadUniform","Apply Uniform Area Load",ggGHConstants.Category, ggGHConstants.SubCategory)
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            // Hidden keeps the component off the toolbar, while definitions that already contain
            // it can still load it.
            get { return Grasshopper.Kernel.GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case", "LC", "Device/Link(s) or List", Grasshopper.Kernel.GH_ParamAccess.item);
            // These indices are read in SolveInstance as 0 to 4 in the same order.
            pManager.AddGenericParameter("Loaded Element(s)", "Ele", "Target element (or list of elements) to assign load", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Load Value", "Val", "Load Value", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGeometryParameter("Direction", "Dir", "Load Direction", Grasshopper.Kernel.GH_ParamAccess.item);
            var names = System.Enum.GetNames(typeof(Units.Stress));
            // The default unit is kPa (kN/m^2), the same unit as the fallback inside
            // SolveInstance. The default only applies when input 4 is left unconnected.
            pManager.AddIntegerParameter("Unit", "Stress", "Defaults to kN/M^2\n" + ggGHBasic.createOptionString(names), Grasshopper.Kernel.GH_ParamAccess.item, (int)Units.Stress.kPa);
            ggGHBasic.AddNamedValues(pManager[4] as Grasshopper.Kernel.Parameters.Param_Integer, names);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load(s)", "l" , "New load pattern(s) created", Grasshopper.Kernel.GH_ParamAccess.list);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.IGH_Goo target = null;
            GH_LoadCase lc = null;
            if (DA.GetData(0, ref lc))
            {
                if (DA.GetData(1, ref target))
                {
                    double sfVal = 0;
                    if (DA.GetData(2, ref sfVal))
                    {
                        GH_SAPAreaFace local = null;
                        // Input 3 is registered as a geometry parameter but is read here as
                        // GH_SAPAreaFace; local.Value supplies the face passed to the allocator.
                        if (DA.GetData(3, ref local))
                        {
                            Units.Stress lunits = Units.Stress.kPa;
                            int i = 0;
                            // The integer i receives the unit index here and is reused as the loop
                            // counter below.
                            DA.GetData(4, ref i);
                            try { lunits = (Units.Stress)i; } catch (Exception) { }
                            double factor = 1;
                            if (lunits != Units.Stress.kPa)
                                factor = 1 / Units.GetPressureUnitFactor(lunits);
                            // Only list targets are handled; any other target ends at the error
                            // message.
                            if (target is GH_List)
                            {
                                // The joint name is always empty here, because this component has
                                // no joint-pattern input.
                                List<ZenviNia.Structure.StructLoads.StructLoad> loads = pelnoVan.allocateLoad2dFace((target as GH_List).Value as ZenviNia.Structure.StructLists.StructList, lc.Value, local.Value, factor * sfVal, "");
                                List<GH_StructLoad> list = new List<GH_StructLoad>(loads.Count);
                                for (i = 0; i < loads.Count; i++)
                                {
                                    list.Add(new GH_StructLoad(loads[i]));
                                    mExistData.Add(loads[i].ID);
                                }
                                DA.SetDataList(0, list);
                                return;
                            }
                            AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Unable to apply load");
                        }
                    }
                }
            }
        }
        public override void ClearData()
        {
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get => new Guid("972a2248-f579-400d-81d2-295d31ad6195"); }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.AreaLoad;
    }

}
