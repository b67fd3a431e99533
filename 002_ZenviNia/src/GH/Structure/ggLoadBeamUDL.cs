/*
 * Grasshopper component that builds uniformly distributed beam loads in a given load case, either
 * for one valid beam or for every frame of a structure list. It reads the load case, host,
 * magnitude, direction, eccentricity flag, local/global flag and force-per-length unit. It scales
 * the magnitude by a unit factor and passes everything to pelnoVan.allocateLoadBeamUDL. The ID of
 * each load it creates is stored in mExistData so that ClearData can hand those IDs back to
 * pelnoVan.clearLoads before the next solution.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;
using Grasshopper;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.StructLists;
using System.Linq;
using Grasshopper.Kernel.Data;

namespace ZenviNia.GH.Structure
{
    public class ggLoadBeamUDL : ggGHComp
    {
        public ggLoadBeamUDL()
          : base(gg.ggt + gg.ggs[215], gg.ggl[187], gg.ggl[157], gg.ggc, gg.ggSubCategoryPrefix + gg.ggs[216])
        { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 takes the load case and input 1 the host; both are generic so the host can
            // be either a beam or a list.
            int index0 = pManager.AddGenericParameter(gg.ggl[59], gg.ggl[37], gg.ggl[55], GH_ParamAccess.item);
            int index1 = pManager.AddGenericParameter(gg.ggl[52], gg.ggl[34], gg.ggl[35], GH_ParamAccess.item);
            // Input 2 is the load magnitude, given in the unit chosen on input 6.
            int index2 = pManager.AddNumberParameter(gg.ggl[246], gg.ggl[239], gg.ggl[246], GH_ParamAccess.item);
            // The direction input starts at Z and lists every DIRECTION name as a selectable
            // value, and those names also go into its description.
            ParameterDirection pd = new ParameterDirection();
            pd.SetPersistentData(new object[] { new GH_Direction(DIRECTION.Z) });
            string[] uts = Enum.GetNames(typeof(DIRECTION));
            ggGHBasic.AddNamedValues(pd, uts);
            pManager.AddParameter(pd, gg.ggl[429], gg.ggl[181], gg.ggl[407] + ggGHBasic.createOptionString(uts), GH_ParamAccess.item);
            // Inputs 4 and 5 default to false; SolveInstance reads them as the eccentricity flag
            // and the local-axis flag.
            pManager.AddBooleanParameter(gg.ggl[38], gg.ggl[37], gg.ggl[72], GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(gg.ggl[48], gg.ggl[418], gg.ggl[48], GH_ParamAccess.item, false);
            // The default unit follows the active Rhino document: kip per inch when it is
            // imperial, kilonewton per metre otherwise.
            ParameterForcePerLength pu = new ParameterForcePerLength();
            pu.SetPersistentData(new object[] { isActiveRhinoImperial() ? (int)Units.ForcePerLength.KipPerInch : (int)Units.ForcePerLength.KiloNewtonPerMetre });
            ggGHBasic.AddNamedValues(pu, Enum.GetNames(typeof(Units.ForcePerLength)));
            pManager.AddParameter(pu, gg.ggl[256], gg.ggl[408], gg.ggl[408], GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output is a list even for a single beam, so both host kinds produce the same
            // shape of data.
            global::System.Int32 index0 = pManager.AddGenericParameter(gg.ggl[59], gg.ggl[233], gg.ggl[59], GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LoadCase lc = null;
            // A missing load case, host or magnitude ends the solution with no output and no
            // message.
            if (!DA.GetData<GH_LoadCase>(0, ref lc))
                return;
            IGH_Goo host = null;
            if (!DA.GetData<IGH_Goo>(1, ref host))
                return;
            double val = 0;
            if (!DA.GetData(2, ref val))
                return;
            // Without data on input 3 the direction stays Z; otherwise the integer read is taken
            // as the DIRECTION value.
            DIRECTION dir = DIRECTION.Z;
            int ind = 0;
            if (DA.GetData(3, ref ind))
            {
                try
                {
                    dir = (DIRECTION)ind;
                }
                catch (Exception) { }
            }
            bool ecc = false;
            bool cs = false;
            // Kilonewton per metre is the starting unit, and it is replaced by the integer read
            // from input 6.
            Units.ForcePerLength unit = ZenviNia.Units.ForcePerLength.KiloNewtonPerMetre;
            DA.GetData(4, ref ecc);
            DA.GetData(5, ref cs);
            DA.GetData(6, ref ind);
            try
            {
                unit = (ZenviNia.Units.ForcePerLength)ind;
            }
            catch (Exception) { }
            // Newton per metre keeps a factor of 1, and any other unit uses its conversion factor.
            // If that factor were 1000, an input of 2.5 would be passed on as 2500.
            double p = 1;
            if (unit != Units.ForcePerLength.NewtonPerMetre)
                p = Units.getForcePerLengthUnitFactor(unit);
            // A GH_List whose Value is not a StructList skips this branch and is then checked as a
            // beam below.
            if (host is GH_List)
            {
                StructList str = (host as GH_List).Value as StructList;
                if (str != null)
                {
                    // A structure list with no frame IDs produces an error naming the list, and no
                    // loads are created.
                    if (str.mFrameIds.Count == 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gg.kge[39] + str.Name + gg.kge[359]);
                        return;
                    }
                    // The local-axis flag chooses LOCAL or GLOBAL, and the scaled magnitude p *
                    // val goes on to the allocator.
                    List<StructLoad> loads = pelnoVan.allocateLoadBeamUDL(str, (ZenviNia.Structure.StructLoads.StructLoadCase)lc.Value, cs ? AxisReference.LOCAL : AxisReference.GLOBAL, dir, p * val, ecc);
                    List<GH_StructLoad> ghLoads = new List<GH_StructLoad>(loads.Count);
                    for (int i = 0; i < loads.Count; i++)
                    {
                        // Recording every new ID here lets ClearData release these loads before
                        // the component solves again.
                        mExistData.Add(loads[i].ID);
                        ghLoads.Add(new GH_StructLoad(loads[i]));
                    }
                    DA.SetDataList(0, ghLoads);
                    return;
                }
            }
            // A beam host is used only when IsValid is true; an invalid beam falls through to the
            // error below.
            if (host is GH_StructBeam && ((GH_StructBeam)host).IsValid)
            {
                StructLoad load = pelnoVan.allocateLoadBeamUDL(((GH_StructBeam)host).Value, (ZenviNia.Structure.StructLoads.StructLoadCase)lc.Value, cs ? AxisReference.LOCAL : AxisReference.GLOBAL, dir, p * val, ecc, "");
                mExistData.Add(load.ID);
                DA.SetDataList(0, new List<GH_StructLoad>() { new GH_StructLoad(load) });
                return;
            }
            // Reached for any host that is neither a structure list with frames nor a valid beam.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, gg.kge[330]);
        }

        public override void ClearData()
        {
            // The recorded loads are released before the ID list is emptied; emptying it first
            // would leave those loads allocated.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(gg.kge.GetGuidText(507)); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources._113;
            }
        }
    }
}
