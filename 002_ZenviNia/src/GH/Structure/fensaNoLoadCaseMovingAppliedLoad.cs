/*
 * Bundles a vehicle, one or more moving-load paths and three scalar settings into an
 * SAPLoadCaseMoving.SAPMovingLoadApplied and outputs it as a GH_MovingLoadCaseAppliedLoad. That is
 * the item type fensaNoLoadCaseMoving reads as its list of applied loads. Unlike the case
 * components, nothing is allocated through pelnoVan here and ClearData is not overridden, so no
 * IDs are tracked.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoLoadCaseMovingAppliedLoad : ggGHComp
    {
        public fensaNoLoadCaseMovingAppliedLoad() : base("SAP Moving Loads Set Up", "SAP Moving Loads", "Creates SAP Moving Vehicle with Paths", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Properties.ARemainder.bmj, Properties.ARemainder.bqw, Properties.ARemainder.bmj, GH_ParamAccess.item);
            pManager.AddGenericParameter(Properties.ARemainder.bmd, Properties.ARemainder.bnb, Properties.ARemainder.bmy, GH_ParamAccess.list);
            // Inputs 2 to 4 each carry a registered default of 1, so they yield a value even when
            // left unconnected.
            pManager.AddNumberParameter(Properties.ARemainder.bmc, Properties.ARemainder.vu, Properties.ARemainder.bmc, GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(Properties.ARemainder.vu, Properties.ARemainder.vv, Properties.ARemainder.aij, GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(Properties.ARemainder.aii, Properties.ARemainder.vv, Properties.ARemainder.aih, GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Properties.ARemainder.cib, Properties.ARemainder.cie, Properties.ARemainder.cig, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Vehicle Vehicle = null;
            System.Collections.Generic.List<GH_MovingLoadPath> loadPaths = new List<GH_MovingLoadPath>();
            if (!DA.GetData(0, ref Vehicle))
                return;
            // Vehicle and paths are both required; if either is missing, the component returns
            // before building anything and the output stays empty.
            if (!DA.GetDataList(1, loadPaths))
                return;
            // These locals start at 1, matching the registered defaults, so a failed GetData on
            // inputs 2 to 4 still leaves 1 in place. Below, the Value of each wrapper is
            // unwrapped: the vehicle directly and each path through ConvertAll.
            double factor = 1;
            DA.GetData(2, ref factor);
            int modifierAxle = 1;
            DA.GetData(3, ref modifierAxle);
            int modifiedPersistent = 1;
            DA.GetData(4, ref modifiedPersistent);
            SAPLoadCaseMoving.SAPMovingLoadApplied movingLoad = new SAPLoadCaseMoving.SAPMovingLoadApplied(Vehicle.Value, loadPaths.ConvertAll<SAPMovingLoadPath>(a => a.Value), factor, modifierAxle, modifiedPersistent);
            DA.SetData(0, new GH_MovingLoadCaseAppliedLoad(movingLoad));
        }
        public override Guid ComponentGuid => new Guid(Properties.ARemainder.cif);
        protected override System.Drawing.Bitmap Icon => Properties.Resources._5e2f9886_e1a3_4357_90df_b72ac5f11e77;
    }
}
