using System;
using System.Linq;
using System.Drawing;
using Rhino.DocObjects;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Gradient;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    ///<summary>
    ///Component to create SAP pattern vehicle load data
    ///</summary>
    public class ggGHCreateSAPPatternVehicleLoadData : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the ggGHCreateSAPPatternVehicleLoadData class.
        /// </summary>
        public ggGHCreateSAPPatternVehicleLoadData()
            : base("Create SAP Pattern Vehicle Load", "CVehDatas", "Create SAP pattern vehicle load data from a pattern vehicle load displacement", ggGHConstants.Category, ggGHConstants.SubCategoryLoads)
        { }
        /// <summary>
        /// Exposure places this component in the seventh tab section of its subcategory.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.septenary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Vehicle", "Vehicle", "Vehicle", GH_ParamAccess.item);
            pManager.AddGenericParameter("MovingLoadPath", "MLPath", "MovingLoadPath", GH_ParamAccess.item);
            pManager.AddNumberParameter("CGoffsetT", "CGOfst", "Transvers offset of CG of vehicle loads to load path; positive to left of load path, negative for right (ofset occurs before CGoffsetL relative to load path), default = 0", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("CGoffsetL", "CGOfst", "Longitudinal offset of CG of vehicle loads to load path; positive to front of load path, negative for back, default = 0", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("IgnoreBrakeForce", "IgBrake", "Ignore longitudinal force at sufaces having braking loading case when combined with longitudinal vehicle force (default = true)", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("StartStation", "Start", "Station of the load path at which to start applying vehicle loads (default = start of MovingLoadPath)", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("EndStation", "End", "Station of the load path at which to stop applying vehicle loads (default = end of MovingLoadPath)", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("LongitudinalSF", "LongSF", "Longitudinal Load Scale Factor (default=1)", GH_ParamAccess.item);
            pManager.AddNumberParameter("TransverseSF", "TranSF", "Transverse Load Scale Factor (default=1)", GH_ParamAccess.item);
            pManager.AddNumberParameter("CentrifugalSF", "CentSF", "Centrifugal Load Scale Factor (default=1)", GH_ParamAccess.item);
            // Only the three scale factors are optional; the earlier inputs all carry defaults, so
            // they always supply a value.
            pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PatternVehicleLoadData", "PLoadData", "SAP Pattern Vehicle Load Data", GH_ParamAccess.item);
        }

        /// <summary>
        /// Builds vehicle load data only when a vehicle and a load path are both supplied;
        /// otherwise the output stays empty for this iteration.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Vehicle vehicle = null;
            GH_MovingLoadPath mlpath = null;
            if (DA.GetData(0, ref vehicle) && DA.GetData(1, ref mlpath))
            {
                double cgl = 0, cgt = 0, start = 0, end = 0;
                bool brake = true;
                // All five of these inputs have defaults, so this gate fails only on invalid or
                // uncastable input, and then no data is produced.
                if (DA.GetData(2, ref cgt) && DA.GetData(3, ref cgl) && DA.GetData(4, ref brake) && DA.GetData(5, ref start) && DA.GetData(6, ref end))
                {
                    // CGoffsetT is passed before CGoffsetL to match the constructor's parameter
                    // order, although the inputs are registered the other way round.
                    SAPLoadPatternMoving.MovingLoadVehicleData data = new SAPLoadPatternMoving.MovingLoadVehicleData(vehicle.Value, mlpath.Value, cgt, cgl, brake, start, end);
                    // One variable is reused for all three factors; a factor whose input is absent
                    // keeps whatever value the data object was constructed with.
                    double sf = 1;
                    if (DA.GetData(7, ref sf))
                        data.mLongitSF = sf;
                    if (DA.GetData(8, ref sf))
                        data.mTransvSF = sf;
                    if (DA.GetData(9, ref sf))
                        data.mCentrifSF = sf;
                    DA.SetData(0, new GH_PatternVehicleLoad(data));
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base serialization; the component stores no state of its own.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            { return ZenviNia.Properties.Resources.vehicleSM; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("f011f61c-1552-47b2-9d1a-ab2748bea424"); }
        }
    }
}
