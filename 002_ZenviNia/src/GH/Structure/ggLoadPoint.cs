/*
 * Three Grasshopper components turn nodes, or lists of nodes, into structural loads through
 * pelnoVan. ggLoadPoint and its hidden predecessor ggLoadPoint_OBSOLETE take optional force and
 * moment vectors, convert them from a chosen force unit and call allocateLoadNode. Only
 * ggLoadPoint also applies a global/local flag to each returned load. ggLoadNodeDisp scales a
 * displacement vector by SolviFen.mScaleFromCAD and calls allocateLoadNodeDisplacement. All three
 * store each created load ID in mExistData, and in ClearData they release those IDs through
 * pelnoVan.clearLoads before emptying the list.
 */
using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;
using System.Collections.Generic;
using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// SolveInstance reads the inputs by position: 0 load case, 1 node or list, 2 force, 3 moment,
    /// 4 unit and 5 global flag.
    /// </summary>
    public class ggLoadPoint : ggGHComp
    {
        public ggLoadPoint()
            : base(ggGHConstants.ComponentPrefix + ggGHAENames.LOAD_POINT, ggGHAENames.LOAD_POINT_NAME, ggGHAENames.LOAD_POINT_DESCRIPTION, ggGHConstants.Category, ggGHConstants.SubCategoryLoads + ggGHAENames.LOADS_POINT)
        { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHAENames.LOAD_CASE_NAME, ggGHAENames.LOAD_CASE_NICKNAME, ggGHAENames.LOAD_CASE_DESCRIPTION, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGHAENames.LIST_POINT, ggGHAENames.LIST_POINT_NICKNAME, ggGHAENames.LIST_POINT_DESCRIPTION, GH_ParamAccess.item);
            pManager.AddVectorParameter(ggGHAENames.FORCE_NAME, ggGHAENames.FORCE_NICKNAME, ggGHAENames.FORCE_DESCRIPTION, GH_ParamAccess.item);
            pManager.AddVectorParameter(ggGHAENames.MOMENT_NAME, ggGHAENames.MOMENT_NICKNAME, ggGHAENames.MOMENT_DESCRIPTION, GH_ParamAccess.item);
            // The default unit follows the active Rhino document, kip for imperial and kN
            // otherwise, and it is stored as the enum's integer value.
            Units.Force force = isActiveRhinoImperial() ? Units.Force.kip : Units.Force.kN;
            string[] names = System.Enum.GetNames(typeof(Units.Force));
            pManager.AddIntegerParameter(ggGHAENames.UNITFORCE_NAME, ggGHAENames.UNITFORCE_NICKNAME, ggGHAENames.UNITFORCE_DESCRIPTION + ggGHBasic.createOptionString(names), GH_ParamAccess.item, (int)force);
            // Index 4 has to be the unit parameter registered just above for the named values to
            // land on it.
            ggGHBasic.AddNamedValues(((GH_Component.GH_ParamManager)pManager)[4] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            // Global defaults to true. The force (2) and moment (3) inputs are then made optional,
            // so either can be left unconnected, and SolveInstance requires at least one of them.
            pManager.AddBooleanParameter(ggGHAENames.GLOBAL_NAME, ggGHAENames.GLOBAL_NICKNAME, ggGHAENames.GLOBAL_DESCRIPTION, GH_ParamAccess.item, true);
            ((GH_Component.GH_ParamManager)pManager)[3].Optional = ((GH_Component.GH_ParamManager)pManager)[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHAENames.LOAD_NAME, ggGHAENames.LOAD_NICKNAME, ggGHAENames.LOAD_DESCRIPTION, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo go = null; GH_LoadCase loadcase = null;
            if (DA.GetData<GH_LoadCase>(0, ref loadcase))
                if (DA.GetData<IGH_Goo>(1, ref go))
                {
                    // Vector3d.Unset is not valid, so a vector whose input supplies nothing stays
                    // invalid. That lets the check below detect it and lets the unit conversion
                    // skip it.
                    Vector3d forces = Vector3d.Unset, moments = Vector3d.Unset;
                    DA.GetData<Vector3d>(2, ref forces); DA.GetData<Vector3d>(3, ref moments);
                    // The solve stops only when both vectors are missing. A force alone or a
                    // moment alone is passed on with the other still Unset.
                    if (!forces.IsValid && !moments.IsValid)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHAENames.NO_INPUT);
                        return;
                    }
                    // When the unit input gives nothing, index stays 0 and is cast to the
                    // Units.Force member with value 0.
                    int index = 0; DA.GetData<int>(4, ref index);
                    Units.Force unitForce = Units.Force.kN;
                    try { unitForce = (Units.Force)index; } catch (Exception) { }
                    // kN is the base unit and needs no conversion. Any other unit divides forces
                    // by Units.getForceUnitFactor.
                    if (unitForce != Units.Force.kN)
                    {
                        double factor = Units.getForceUnitFactor(unitForce);
                        if (forces.IsValid) forces /= factor;
                        // Moments are divided the same way and get an extra factor of 0.3048 only
                        // for kip or lbf. With factor f, a moment of 10 becomes 10 / f * 0.3048
                        // for kip, but 10 / f for any other non-kN unit.
                        if (moments.IsValid) moments = moments / factor * (unitForce == Units.Force.kip || unitForce == Units.Force.lbf ? 0.3048 : 1);
                    }
                    bool bGlobal = true;
                    // bGlobal stays true when the input yields nothing.
                    DA.GetData<bool>(5, ref bGlobal);
                    // If a GH_List's Value is not a StructList, list is null and this block is
                    // skipped. The GH_StructNode test then fails too, and the method ends at the
                    // INPUT_NODE error.
                    if (go is GH_List)
                    {
                        StructList list = ((GH_List)go).Value as StructList;
                        if (list != null)
                        {
                            // An empty node list is reported, and no loads are allocated or
                            // recorded.
                            if (list.mPointIds.Count == 0)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List " + list.Name + " must contain at least one node to allocate load to");
                                return;
                            }
                            List<StructLoadNode> lls = pelnoVan.allocateLoadNode(list, loadcase.Value, forces, moments, "");
                            List<GH_StructLoad> ghlls = new List<GH_StructLoad>(lls.Count);
                            foreach (StructLoadNode ll in lls)
                            {
                                // Local axes are set by overwriting mGlobal on each returned load.
                                // When bGlobal is true, the value that allocateLoadNode set is
                                // left unchanged.
                                if (!bGlobal) ll.mGlobal = false;
                                // Each ID is recorded so ClearData can pass it to
                                // pelnoVan.clearLoads.
                                mExistData.Add(ll.ID);
                                ghlls.Add(new GH_StructLoad(ll));
                            }
                            DA.SetDataList(0, ghlls);
                            return;
                        }
                    }
                    if (go is GH_StructNode)
                    {
                        // Even a single node can yield several loads, so the output is sized from
                        // the result rather than fixed at one.
                        List<StructLoadNode> lls = pelnoVan.allocateLoadNode(((GH_StructNode)go).Value, loadcase.Value, forces, moments, "");
                        List<GH_StructLoad> ghlls = new List<GH_StructLoad>(lls.Count);
                        foreach (StructLoadNode ll in lls)
                        {
                            if (!bGlobal) ll.mGlobal = false;
                            mExistData.Add(ll.ID);
                            ghlls.Add(new GH_StructLoad(ll));
                        }
                        DA.SetDataList(0, ghlls);
                        return;
                    }
                    // This is reached when the target is neither a usable StructList nor a node.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHAENames.INPUT_NODE);
                }
        }
        public override void ClearData()
        {
            // clearLoads has to see the recorded IDs before mExistData is emptied, and
            // base.ClearData runs last.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c08b003e-3aa1-46b3-aae7-fdc9ceb14e0c");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.load_nodal;
    }
    /// <summary>
    /// This component works like ggLoadPoint, but it uses the _OLD name strings, has no global
    /// input and never changes mGlobal on the loads it returns.
    /// </summary>
    public class ggLoadPoint_OBSOLETE : ggGHComp
    {
        public ggLoadPoint_OBSOLETE()
            : base(ggGHConstants.ComponentPrefix + ggGHAENames.LOAD_POINT_OLD, ggGHAENames.LOAD_POINT_OLD_NAME, ggGHAENames.LOAD_POINT_DESCRIPTION, ggGHConstants.Category, ggGHConstants.SubCategoryLoads + ggGHAENames.LOADS_POINT)
        { }
        /// <summary>
        /// Hidden exposure keeps the component out of the ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHAENames.LOAD_CASE_NAME_OLD, ggGHAENames.LOAD_CASE_NICKNAME_OLD, ggGHAENames.LOAD_CASE_DESCRIPTION_OLD, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGHAENames.LIST_POINT_OLD, ggGHAENames.LIST_POINT_NICKNAME_OLD, ggGHAENames.LIST_POINT_DESCRIPTION_OLD, GH_ParamAccess.item);
            pManager.AddVectorParameter(ggGHAENames.FORCE_NAME_OLD, ggGHAENames.FORCE_NICKNAME_OLD, ggGHAENames.FORCE_DESCRIPTION_OLD, GH_ParamAccess.item);
            pManager.AddVectorParameter(ggGHAENames.MOMENT_NAME_OLD, ggGHAENames.MOMENT_NICKNAME_OLD, ggGHAENames.MOMENT_DESCRIPTION_OLD, GH_ParamAccess.item);
            Units.Force force = isActiveRhinoImperial() ? Units.Force.kip : Units.Force.kN;
            String[] names = System.Enum.GetNames(typeof(Units.Force));
            pManager.AddIntegerParameter(ggGHAENames.UNITFORCE_NAME_OLD, ggGHAENames.UNITFORCE_NICKNAME_OLD, ggGHAENames.UNITFORCE_DESCRIPTION_OLD + ggGHBasic.createOptionString(names), GH_ParamAccess.item, (int)force);
            // As in ggLoadPoint, index 4 is the unit parameter, and force and moment are then
            // marked optional.
            ggGHBasic.AddNamedValues(((GH_Component.GH_ParamManager)pManager)[4] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            ((GH_Component.GH_ParamManager)pManager)[3].Optional = ((GH_Component.GH_ParamManager)pManager)[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHAENames.LOAD_NAME_OLD, ggGHAENames.LOAD_NICKNAME_OLD, ggGHAENames.LOAD_DESCRIPTION_OLD, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo go = null; GH_LoadCase loadcase = null;
            if (DA.GetData<GH_LoadCase>(0, ref loadcase))
                if (DA.GetData<IGH_Goo>(1, ref go))
                {
                    Vector3d forces = Vector3d.Unset, moments = Vector3d.Unset;
                    DA.GetData<Vector3d>(2, ref forces); DA.GetData<Vector3d>(3, ref moments);
                    // As in ggLoadPoint, the solve stops only when neither vector was supplied.
                    if (!forces.IsValid && !moments.IsValid)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHAENames.NO_INPUT_OLD);
                        return;
                    }
                    int index = 0; DA.GetData<int>(4, ref index);
                    Units.Force unitForce = Units.Force.kN;
                    try { unitForce = (Units.Force)index; } catch (Exception) { }
                    if (unitForce != Units.Force.kN)
                    {
                        double factor = Units.getForceUnitFactor(unitForce);
                        if (forces.IsValid) forces /= factor;
                        // Unit handling matches ggLoadPoint, including the extra 0.3048 moment
                        // factor for kip and lbf.
                        if (moments.IsValid) moments = moments / factor * (unitForce == Units.Force.kip || unitForce == Units.Force.lbf ? 0.3048 : 1);
                    }
                    if (go is GH_List)
                    {
                        StructList list = ((GH_List)go).Value as StructList;
                        if (list != null)
                        {
                            if (list.mPointIds.Count == 0)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List " + list.Name + " must contain at least one node to allocate load to");
                                return;
                            }
                            List<StructLoadNode> lls = pelnoVan.allocateLoadNode(list, loadcase.Value, forces, moments, "");
                            List<GH_StructLoad> ghlls = new List<GH_StructLoad>(lls.Count);
                            // With no global input, each load keeps whatever mGlobal
                            // allocateLoadNode gave it.
                            for (int i = 0; i < lls.Count; i++)
                            {
                                mExistData.Add(lls[i].ID);
                                ghlls.Add(new GH_StructLoad(lls[i]));
                            }
                            DA.SetDataList(0, ghlls);
                            return;
                        }
                    }
                    // A node target gets the same recording and wrapping as a list target.
                    if (go is GH_StructNode)
                    {
                        List<StructLoadNode> lls = pelnoVan.allocateLoadNode(((GH_StructNode)go).Value, loadcase.Value, forces, moments, "");
                        List<GH_StructLoad> ghlls = new List<GH_StructLoad>(lls.Count);
                        for (int i = 0; i < lls.Count; i++)
                        {
                            mExistData.Add(lls[i].ID);
                            ghlls.Add(new GH_StructLoad(lls[i]));
                        }
                        DA.SetDataList(0, ghlls);
                        return;
                    }
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHAENames.INPUT_NODE_OLD);
                }
        }
        public override void ClearData()
        {
            // The IDs are released before the list is emptied, as in ggLoadPoint.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }

        /// <summary>
        /// A GUID distinct from ggLoadPoint's identifies this component in saved definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("79086089-9bf9-4d55-9b2f-7c03c2c2c7e2");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.load_nodal;
    }
    /// <summary>
    /// Creates displacement loads on nodes. Its names are literal strings rather than ggGHAENames
    /// entries, and it has no unit input: the vector is rescaled by the solver's CAD factor
    /// instead.
    /// </summary>
    public class ggLoadNodeDisp : ggGHComp
    {
        public ggLoadNodeDisp()
            : base(ggGHConstants.ComponentPrefix + "Originating Displacement", "OrginDisplacement", "Obtain displacement to perform originating displacement load", ggGHConstants.Category, ggGHConstants.SubCategoryLoads + "Loads")
        { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override Bitmap Icon => ZenviNia.Properties.Resources.load_nodal;
        /// <summary>
        /// None of the three inputs is marked optional, and SolveInstance needs all of them before
        /// it allocates anything.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("LoadCase", "LoadCase", "Load Case", GH_ParamAccess.item);
            pManager.AddGenericParameter("ListPoints", "Points", "Points to assign gravity to", GH_ParamAccess.item);
            pManager.AddVectorParameter("Displacements", "Disps", "Displacement Vector", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Loads", "Load", "Load objects", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo go = null; GH_LoadCase lc = null;
            if (DA.GetData<GH_LoadCase>(0, ref lc))
                if (DA.GetData<IGH_Goo>(1, ref go))
                {
                    // If the displacement input gives nothing, the method ends with no output and
                    // adds no message.
                    Vector3d disp = Vector3d.Zero;
                    if (DA.GetData<Vector3d>(2, ref disp))
                    {
                        // mScaleFromCAD rescales the vector in place. If that factor were 0.001,
                        // an input of (10, 0, 0) would reach the allocator as (0.01, 0, 0).
                        disp *= ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
                        if (go is GH_List)
                        {
                            List<StructLoad> els = pelnoVan.allocateLoadNodeDisplacement((go as GH_List).Value as StructList, lc.Value, disp);
                            // nC is read once and used for both the output capacity and the loop
                            // bound.
                            int nC = els.Count;
                            List<GH_StructLoad> ghels = new List<GH_StructLoad>(nC);
                            for (int i = 0; i < nC; i++)
                            {
                                mExistData.Add(els[i].ID);
                                ghels.Add(new GH_StructLoad(els[i]));
                            }
                            DA.SetDataList(0, ghels);
                            return;
                        }
                        else if (go is GH_StructNode)
                        {
                            // A single node goes through the node overload of
                            // allocateLoadNodeDisplacement and is recorded and wrapped the same
                            // way.
                            List<StructLoad> els = pelnoVan.allocateLoadNodeDisplacement(((GH_StructNode)go).Value, lc.Value, disp);
                            int nC = els.Count;
                            List<GH_StructLoad> ghels = new List<GH_StructLoad>(nC);
                            for (int i = 0; i < nC; i++)
                            {
                                mExistData.Add(els[i].ID);
                                ghels.Add(new GH_StructLoad(els[i]));
                            }
                            DA.SetDataList(0, ghels);
                            return;
                        }
                        else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be node or list of nodes");
                    }
                }
        }
        public override void ClearData()
        {
            // The IDs are released before the list is emptied, as in the point-load components.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("cf72a32e-cb67-4b15-903c-238228791c0d");
    }
}
