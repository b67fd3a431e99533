/*
 * Grasshopper components for SAP moving loads: a path segment built from a structural object's ID
 * and an offset, vehicle loads built from an enum type and optional numbers, and a vehicle that
 * collects vehicle loads. Vehicle loads feed the vehicle component through its list input. Only
 * the vehicle is registered with pelnoVan.allocateVehicle; its ID goes into mExistData and is
 * released in ClearData. Segments and loads are just wrapped and output.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component that pairs a structural object's ID with an offset to form a
    /// SAPMovingLoadPathSegment.
    /// </summary>
    public class ggGHCreateSAPMovingLoadPathSegment : ggGHComp
    {
        public ggGHCreateSAPMovingLoadPathSegment() : base("a" + "b", "c" + "d", "e", "f", "g") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "c", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                GH_StructObj elem = null;
                // The warning below is raised only when no object arrives on input 0.
                if (DA.GetData(0, ref elem))
                {
                    double offset = 0;
                    // If the object is present but the offset is missing, the method returns with
                    // no output and no warning.
                    if (DA.GetData(1, ref offset))
                    {
                        // Only the ID of the wrapped object is kept in the segment, not the object
                        // itself.
                        SAPMovingLoadPathSegment seg = new SAPMovingLoadPathSegment(((GH_StructObj)elem).Value.ID, offset);
                DA.SetData(0, new GH_MovingLoadPathSegment(seg));
                    }
                    return;
                }
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "a");
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("8BAC2BAB-8602-421B-810A-AD17E7774D56"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thpt; } }
    }
    /// <summary>
    /// Component that groups vehicle loads under a name and a gravity flag into a registered
    /// SAPVehicle.
    /// </summary>
    public class ggGHCreateSAPVehicle : ggGHComp
    {
        public ggGHCreateSAPVehicle() : base("a" + "b", "c" + "d", "e", "f" + "g", "h" + "s") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddGenericParameter("a", "b", "c", GH_ParamAccess.list);
            pManager.AddBooleanParameter("a", "b", "c", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "c", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                string name = "";
                // A missing name ends the solve silently; the warning further down covers only a
                // missing load list or gravity flag.
                if (DA.GetData(0, ref name))
                {
                    List<GH_VehicleLoad> lstLoads = new List<GH_VehicleLoad>();
                    if (DA.GetDataList(1, lstLoads))
                    {
                        bool gravity = false;
                        if (DA.GetData(2, ref gravity))
                        {
                            // The LINQ query unwraps each GH_VehicleLoad to its Value for the
                            // SAPVehicle constructor.
                            SAPVehicle v = new SAPVehicle(name, gravity, (from i in lstLoads select i.Value));
                            DA.SetData(0, new GH_Vehicle(v));
                            // The output is set before registration, and v.ID is read only after
                            // allocateVehicle. That ID is what ClearData later passes to
                            // releaseVehicle.
                            pelnoVan.allocateVehicle(v, false);
                            mExistData.Add(v.ID);

                            return;
                        }
                    }
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "a"); return; }
                }
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override Guid ComponentGuid { get { return new Guid("47DFD2C1-B682-441C-8C7E-77F436F49E29"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thpt; } }
        /// <summary>
        /// Releases every vehicle this component registered since the last clear, then empties the
        /// list so no ID is released twice.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseVehicle(i);
            mExistData.Clear();
            base.ClearData();
        }
    }
    /// <summary>
    /// Component that builds a single SAPVehicleLoad from a load type and up to four optional
    /// numeric settings.
    /// </summary>
    public class ggGHCreateSAPVehicleLoad : ggGHComp
    {
        public ggGHCreateSAPVehicleLoad() : base("a" + ",b", "c", "d", "Load", "b") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The enum's names feed the input's description and its named values, so the integer
            // input shows a choice per LoadType member, with 0 as the default.
            string[] names = System.Enum.GetNames(typeof(SAPVehicleLoad.LoadType));
            int iIndex = pManager.AddIntegerParameter("a", "b", "c" +
                ggGHBasic.createOptionString(names), GH_ParamAccess.item, 0);
            // Index 0 is the integer input just added, so this cast finds that parameter.
            Param_Integer param = pManager[0] as Param_Integer;
            ggGHBasic.AddNamedValues(param, names);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a" + "Load", "b", "c", GH_ParamAccess.item);

            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.item);

            // Inputs 1 to 4 are optional, so the component still solves when only the type is
            // given.
            pManager[3].Optional = pManager[4].Optional = true;
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("c", "d", "c", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int value = 0;
            if (DA.GetData(0, ref value))
            {
                SAPVehicleLoad.LoadType type = SAPVehicleLoad.LoadType.unknown;
                try { type = (SAPVehicleLoad.LoadType)value; }
                catch { }
                SAPVehicleLoad load = new SAPVehicleLoad(type);
                // val is reused for every read, but each property is set only when its own read
                // succeeds. An input with no data leaves that property as the constructor set it,
                // not at the previous input's value.
                double val = 0;
                if (DA.GetData(1, ref val))
                    load.MinDistance = val;
                if (DA.GetData(2, ref val))
                    load.MaxDistance = val;
                if (DA.GetData(3, ref val))
                    load.LoadUniform = val;
                if (DA.GetData(4, ref val))
                    load.LoadAxle = val;
                DA.SetData(0, new GH_VehicleLoad(load));
                return;
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("FAEF7773-1D8F-4982-BBDA-884631EC9F12"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thpt; } }
    }
}
