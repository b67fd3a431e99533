/*
 * Creates point loads for a load case on either a single beam or every beam in a beam list,
 * through pelnoVan.allocateLoadBeamPoint. The IDs of the loads it creates are kept in mExistData.
 * ClearData hands them to pelnoVan.clearLoads, so the loads from one solve are removed before the
 * next solve. Inputs are read by position 0 to 7, and the direction and unit integers are cast to
 * their enums. Positive distances are multiplied by the CAD scale, and the load is scaled by a
 * unit factor.
 */
using System.Collections.Generic;
using System;
using Grasshopper.Kernel;
using ZenviNia.Structure;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using static Grasshopper.Kernel.GH_ParamAccess;
using Eto.Forms;
using ZenviNia.SolviFen;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.Elements;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.Structure
{
    public class ggLoadBeamPoint : ggGHComp
    {
        public ggLoadBeamPoint() : base("Point load on beam", "PointLoad", "Adds point load to a beam or beams.", ggGHConstants.Category, ggGHConstants.SubCategory) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.GG_beambllf; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddGenericParameter("Load Case", "LC", Template.LOADCASE, GH_ParamAccess.item);

            index = pManager.AddGenericParameter("Beam List", "L", "List of Beams.", GH_ParamAccess.item);
            // The default of -0.5 is not positive, so it is passed on without CAD scaling.
            index = pManager.AddNumberParameter("Distance", "x", "Distance of the point load", GH_ParamAccess.item, -0.5);
            index = pManager.AddNumberParameter("Load", "Q", "The magnitude of the point load", GH_ParamAccess.item);

            string[] aoadir = Enum.GetNames(typeof(DIRECTION));
            // The default 2 is the enum member at position 2 of DIRECTION. If the input cannot be
            // read, the code falls back to DIRECTION.Z.
            index = pManager.AddIntegerParameter("Dir", "D", "Direction of the point load:\n" + ggGHBasic.createOptionString(aoadir), GH_ParamAccess.item, 2);
            (pManager[index] as Param_Integer).AddNamedValues(aoadir);

            index = pManager.AddBooleanParameter("Absolute Distance", "#", "Set to True to apply point load at distance x from beam's start or to False to apply at relative distance x/length of beam", GH_ParamAccess.item, false);
            index = pManager.AddBooleanParameter("Local Axes", "local", "TRUE to apply value in local coordinate system, FALSE to apply value in global coordinate system.", GH_ParamAccess.item, false);
            

            aoadir = Enum.GetNames(typeof(Units.Force));
            // The default 1 is the Units.Force member at position 1.
            index = pManager.AddIntegerParameter("Load Unit", "Unit", "OPTIONAL:In case loads are assigned in another unit, default value is the current Units setting.\n" + ggGHBasic.createOptionString(aoadir), GH_ParamAccess.item, 1);
            (pManager[index] as Param_Integer).AddNamedValues(aoadir);  
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Loads", "Ld", "List of Loads allocated to the beam list.", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LoadCase loadCase = null;
            // No load case means no output at all.
            if (!DA.GetData(0, ref loadCase))
                return;

            IGH_Goo obj = null;
            if (DA.GetData(1, ref obj))
            {
                double distance = 0, load = 0;
                // Load has no default, so an unconnected Load input ends the solve silently with
                // no output.
                if (DA.GetData(2, ref distance))
                    if (DA.GetData(3, ref load))
                    {

                        StructLoad sload;
                        DIRECTION dir = DIRECTION.Z;
                        // This variable is reused for both the direction and the load unit reads.
                        int enumVal = 0;
                        if (DA.GetData(4, ref enumVal))
                        {
                            try { dir = (DIRECTION)enumVal; }
                            catch (Exception) { }
                        }

                        bool absoluteDist = false;
                        bool localAxes = false;
                        // Index 6 is the "Local Axes" input and index 5 is "Absolute Distance", so
                        // each variable is filled from its own input.
                        DA.GetData(5, ref absoluteDist);
                        DA.GetData(6, ref localAxes);

                        Units.Force loadUnit = Units.Force.kN;
                        if (DA.GetData(7, ref enumVal))
                        {
                            try { loadUnit = (Units.Force)enumVal; }
                            catch (Exception) { }
                        }
                        
                        // When the unit is the enum's zero value, the factor stays 1. Otherwise it
                        // is 1 / getForceUnitFactor(unit); if that call returns f, a load Q is
                        // passed as Q / f.
                        double factor = 1;
                        if(loadUnit != default(Units.Force))
                            factor = (1.0 / Units.getForceUnitFactor(loadUnit));


                        // A GH_List whose value is not a StructList falls through to the
                        // single-beam test and then ends in the "No valid Beam" warning.
                        GH_List list = obj as GH_List;
                        if (list != null)
                        {
                            StructList strList = list.Value as StructList;
                            if (strList != null)
                            {
                                // An empty beam list warns and returns before any load is created.
                                if (strList.mFrameIds.Count == 0)
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No beams in ggBeamList: " + strList.Name);
                                    return;
                                }
                                else
                                {
                                    // The relative-distance flag is the negation of Absolute
                                    // Distance. For example, x = 3 becomes 3 × mScaleFromCAD,
                                    // while x = -0.5 passes unchanged, and the load becomes factor
                                    // × Q. One load is returned per allocated beam.
                                    List<StructLoad> loads = pelnoVan.allocateLoadBeamPoint(strList, (StructLoadCase)loadCase.Value, !absoluteDist, dir, distance > 0 ? SolviFen.SolviFen.mScaleFromCAD * distance : distance, factor * load, localAxes);
                                    // The IDs are recorded so that ClearData can delete these
                                    // loads later.
                                    mExistData.AddRange(loads.ConvertAll(x => x.ID));
                                    DA.SetDataList(0, loads.ConvertAll(x => new GH_StructLoad(x)));
                                }
                                return;
                            }
                        }
                        GH_StructBeam beam = obj as GH_StructBeam;
                        if (beam != null && beam.IsValid)
                        {
                            // The single-beam path makes the same distance and load conversions as
                            // the list path, but yields one load.
                            sload = pelnoVan.allocateLoadBeamPoint(beam.Value, (StructLoadCase)loadCase.Value, !absoluteDist, dir, distance > 0 ? SolviFen.SolviFen.mScaleFromCAD * distance : distance, factor * load, localAxes);
                            mExistData.Add(sload.ID);
                            DA.SetDataList(0, new List<GH_StructLoad>() { new GH_StructLoad(sload) });
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No valid Beam provided");
                        }
                    }
            }
        }
        public override void ClearData()
        {
            // Loads are deleted using the recorded IDs before the list is emptied. Reversing the
            // order would lose the IDs and leave the loads in place.
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("85003e43-9f18-4a29-8cfb-fa56823e51c3"); } }
    }
}
