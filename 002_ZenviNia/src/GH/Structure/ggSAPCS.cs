/*
 * Defines four Grasshopper components that turn wire inputs into structural load and joint-pattern
 * objects through static pelnoVan calls, then pass them downstream as goo wrappers. Each
 * SolveInstance reads its required inputs first and returns without output when any of them is
 * missing. The load components then convert user force and length values using
 * Units.getForceUnitFactor and the SolviFen CAD scale, and allocate either one load for a single
 * beam or a list of loads for a StructList. Each allocated ID is appended to mExistData, and every
 * ClearData override hands those IDs back to pelnoVan before emptying the list and calling the
 * base, so a new solve starts without the previous run's objects.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.DocObjects;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using ZenviNia.GH.Structure;
using ZenviNia.GH;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component that creates tendon force loads for one load case on either a single valid
    /// GH_StructBeam or a StructList, with jack end, load type and tendon attributes taken from its
    /// inputs.
    /// </summary>
    public class fensaNoLoadTendonForce : ggGHComp
    {
        public fensaNoLoadTendonForce() : base(string.Concat(ggGHConstants.ComponentPrefix, StringResources.Get(79069)), StringResources.Get(79039), StringResources.Get(78912), ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, StringResources.Get(78868)))
        {
            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(79329), StringResources.Get(79357), StringResources.Get(79359), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(79308), StringResources.Get(79324), StringResources.Get(79326), GH_ParamAccess.item);
            // The SAPJACKPOSITION names are written into the input description and attached to
            // input 2 as named values, so the integer picks an enum member; the default 0 is the
            // enum's zero value.
            string[] strJackPositions = System.Enum.GetNames(typeof(SAPLoadTendonForce.SAPJACKPOSITION));
            pManager.AddIntegerParameter(StringResources.Get(79281), StringResources.Get(79242), string.Concat(StringResources.Get(79244), ggGHBasic.createOptionString(strJackPositions)), GH_ParamAccess.item, 0);
            // pManager[2], pManager[4] and pManager[12] rely on registration order, and
            // SolveInstance reads inputs by the same indexes, so inserting or moving an input
            // shifts all of them.
            ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, strJackPositions);
            pManager.AddNumberParameter(StringResources.Get(79251), StringResources.Get(79526), StringResources.Get(79544), GH_ParamAccess.item);
            // The same array variable is reused for the SAPTENDONLOADTYPE names of input 4.
            strJackPositions = System.Enum.GetNames(typeof(SAPLoadTendonForce.SAPTENDONLOADTYPE));
            pManager.AddIntegerParameter(StringResources.Get(79509), StringResources.Get(79471), string.Concat(StringResources.Get(79457), ggGHBasic.createOptionString(strJackPositions)), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[4] as Param_Integer, strJackPositions);

            // The default force unit follows the active Rhino document, lbf when it is imperial
            // and kN otherwise; it sets both the pressure defaults below and the default of input
            // 12.
            Units.Force fUnit = isActiveRhinoImperial() ? Units.Force.lbf : Units.Force.kN;
            double scale = ZenviNia.SolviFen.SolviFen.mScaleToCAD;
            // Factor for the built-in pressure defaults: 224.81 for lbf or 1 otherwise, divided
            // twice by mScaleToCAD. With kN and a scale of 1, inputs 9 to 11 default to 34473.79,
            // 48263.31 and 34473.79; with lbf each of these is multiplied by 224.81.
            double dForceToPressure = (double)(fUnit == Units.Force.lbf ? 224.81 : 1.0 )* (1 / scale) * (1 / scale);
            pManager.AddNumberParameter(StringResources.Get(79476), StringResources.Get(79428), StringResources.Get(79430), GH_ParamAccess.item, 0.15);
            // Input 6's default is divided by mScaleToCAD and input 7's default is multiplied by
            // it. SolveInstance later multiplies these inputs by 1/mScaleFromCAD and by
            // mScaleFromCAD respectively.
            pManager.AddNumberParameter(StringResources.Get(79367), StringResources.Get(79380), StringResources.Get(79382), GH_ParamAccess.item, 0.00328 * (1/scale));
            pManager.AddNumberParameter(StringResources.Get(79786), StringResources.Get(79801), StringResources.Get(79804), GH_ParamAccess.item, 0.00635 * scale);
            pManager.AddNumberParameter(StringResources.Get(79768), StringResources.Get(79720), StringResources.Get(79723), GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter(StringResources.Get(79700), StringResources.Get(79663), StringResources.Get(79650), GH_ParamAccess.item, 34473.79 * dForceToPressure);
            pManager.AddNumberParameter(StringResources.Get(79646), StringResources.Get(79720), StringResources.Get(78061), GH_ParamAccess.item, 48263.31 * dForceToPressure);
            pManager.AddNumberParameter(StringResources.Get(78045), StringResources.Get(79720), StringResources.Get(77998), GH_ParamAccess.item, 34473.79 * dForceToPressure);
            strJackPositions = System.Enum.GetNames(typeof(Units.Force));
            // The default index is the unit chosen above, so the pressure defaults and the unit
            // input agree until the user changes one of them.
            pManager.AddIntegerParameter(StringResources.Get(77932), StringResources.Get(77927), string.Concat(StringResources.Get(77945), ggGHBasic.createOptionString(strJackPositions)), GH_ParamAccess.item, (int)fUnit);
            ggGHBasic.AddNamedValues(pManager[12] as Param_Integer, strJackPositions);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(77939), StringResources.Get(77888), StringResources.Get(77939), GH_ParamAccess.list);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Nothing is produced unless both the load case (input 0) and the target (input 1)
            // supply data.
            IGH_Goo source = null; GH_LoadCase lc = null;
            if (DA.GetData(0, ref lc))
            if (DA.GetData(1, ref source))
            {
                double dLength = 0;
                // The length input has no default, so without a value the component stops here and
                // outputs nothing.
                if (!DA.GetData(3, ref dLength))
                    return;
                    
                SAPLoadTendonForce.SAPJACKPOSITION jackEnd = SAPLoadTendonForce.SAPJACKPOSITION.JACKED_I_END;
                int i = 0;
                // If input 2 gives no value, i stays 0 and the jack end becomes the enum's zero
                // member.
                DA.GetData(2, ref i);
                try
                {
                    jackEnd = (SAPLoadTendonForce.SAPJACKPOSITION)i;
                }
                catch (Exception)
                { }

                SAPLoadTendonForce.SAPTENDONLOADTYPE loadType = SAPLoadTendonForce.SAPTENDONLOADTYPE.FORCE;
                i = 0;
                DA.GetData(4, ref i);
                try
                {
                    loadType = (SAPLoadTendonForce.SAPTENDONLOADTYPE)i;
                }
                catch (Exception)
                {
                }

                // Inputs 5 to 11 map in order to these seven values. All of them have defaults, so
                // each read normally succeeds.
                double dFactor = 0, dForceMultiple = 0, dForceNX = 0, dForceMY = 0, dForceMZ = 0, dPressure = 0, dRatio = 0;
                DA.GetData(5, ref dFactor);
                DA.GetData(6, ref dForceMultiple);
                DA.GetData(7, ref dForceNX);
                DA.GetData(8, ref dForceMY);
                DA.GetData(9, ref dForceMZ);
                DA.GetData(10, ref dPressure);
                DA.GetData(11, ref dRatio);

                Units.Force fUnit = Units.Force.kN;
                i = 0;
                DA.GetData(12, ref i);
                try
                {
                    fUnit = (Units.Force)i;
                }
                catch (Exception)
                { }
                double dFactorToSI = 1;
                // Newtons skip the lookup and keep a factor of 1; any other unit uses the factor
                // from Units.getForceUnitFactor.
                if (fUnit != Units.Force.N)
                    dFactorToSI = Units.getForceUnitFactor(fUnit);

                double scale = ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
                // Converts force per squared length into the values handed to pelnoVan: divide by
                // the unit factor, then twice by mScaleFromCAD. For example, with newtons and a
                // scale of 2 the factor is 1 × 0.5 × 0.5 = 0.25.
                double dFactorLtoN = (1 / dFactorToSI) * (1 / scale) * (1 / scale);
                // dFactor passes through unchanged, dForceMultiple is divided by the scale,
                // dForceNX is multiplied by it, and the last four values are multiplied by
                // dFactorLtoN.
                ZenviNia.Structure.SAP.SAPTendonForceAtts atts = new ZenviNia.Structure.SAP.SAPTendonForceAtts(dFactor, dForceMultiple * (1/scale), dForceNX * scale, dForceMY * dFactorLtoN, dForceMZ * dFactorLtoN, dPressure * dFactorLtoN, dRatio * dFactorLtoN);
                if (source is GH_List)
                {
                    // A GH_List whose value is not a StructList gives null here. It then falls
                    // through to the beam check below, which fails and reports the error message.
                    StructList lst = (source as GH_List).Value as StructList;
                    if (lst != null)
                    {
                        // A StructList with no frame IDs is reported as an error that includes the
                        // list's name, and no loads are allocated.
                        if (lst.mFrameIds.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(77890) + lst.Name + StringResources.Get(77912));
                            return;
                        }
                        // The length is scaled by dFactorLtoN for STRESS loads and only divided by
                        // the force factor for other load types. With newtons and a FORCE type, it
                        // passes through unchanged.
                        List<ZenviNia.Structure.StructLoads.StructLoad> loads = pelnoVan.allocateLoadTendonForce(lst, lc.Value, jackEnd, loadType, dLength * (loadType == SAPLoadTendonForce.SAPTENDONLOADTYPE.STRESS ? dFactorLtoN : 1 / dFactorToSI), atts, true);
                        List<GH_StructLoad> lsts = new List<GH_StructLoad>(loads.Count);
                        for (int j = 0; j < loads.Count; ++j)
                        {
                            // Each load ID is recorded so that ClearData can hand it back through
                            // pelnoVan.clearLoads before the next solve.
                            mExistData.Add(loads[j].ID);
                            lsts.Add(new GH_StructLoad(loads[j]));
                        }
                        DA.SetDataList(0, lsts);
                        return;
                    }
                }
                // Only a valid beam gets a single load; any other input type ends in the error
                // message.
                if (source is GH_StructBeam && (source as GH_StructBeam).IsValid)
                {
                    ZenviNia.Structure.StructLoads.StructLoad load = pelnoVan.allocateLoadTendonForce((source as GH_StructBeam).Value, lc.Value, jackEnd, loadType, dLength * (loadType == SAPLoadTendonForce.SAPTENDONLOADTYPE.STRESS ? dFactorLtoN : 1 / dFactorToSI), atts, true);
                    GH_StructLoad str = new GH_StructLoad(load);
                    mExistData.Add(load.ID);
                    DA.SetData(0, str);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(78141));
            }
        }
        /// <summary>
        /// Releases the loads from the last solve before the base class clears its data, so
        /// repeated solves do not keep stale loads.
        /// </summary>
        public override void ClearData()
        {
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(StringResources.GetGuidText(89559)); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.thq;
            }
        }
    }
    /// <summary>
    /// Component that creates beam target force loads for one load case on a single valid beam or
    /// on a StructList, with the force given in a selectable unit.
    /// </summary>
    public class ggLoadTargetForce : ggGHComp
    {
        public ggLoadTargetForce() : base(string.Concat(ggGHConstants.ComponentPrefix, StringResources.Get(67503)), StringResources.Get(67428), StringResources.Get(67449), ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, StringResources.Get(65790)))
        {
            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(65739), StringResources.Get(65735), StringResources.Get(65753), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringResources.Get(65750), StringResources.Get(65702), StringResources.Get(65720), GH_ParamAccess.item);
            pManager.AddNumberParameter(StringResources.Get(65691), StringResources.Get(65640), StringResources.Get(65642), GH_ParamAccess.item);
            pManager.AddNumberParameter(StringResources.Get(65615), StringResources.Get(65629), StringResources.Get(65631), GH_ParamAccess.item, 0.5);
            // A ParameterForceUnit input with persistent value 1 makes index 1 of the Units.Force
            // names the default unit, and it gets the same named values as the integer unit inputs
            // elsewhere.
            ParameterForceUnit pForceType = new ParameterForceUnit();
            pForceType.SetPersistentData(1);
            ggGHBasic.AddNamedValues(pForceType, System.Enum.GetNames(typeof(Units.Force)));
            pManager.AddParameter(pForceType, StringResources.Get(65975), StringResources.Get(65922), StringResources.Get(65913), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(65873), StringResources.Get(66284), StringResources.Get(66286), GH_ParamAccess.list);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            IGH_Goo source = null; GH_LoadCase lc = null;
            if (DA.GetData(0, ref lc))
            if (DA.GetData(1, ref source))
            {
                // The load value is required; without it the component outputs nothing.
                double dLoad = 0;
                if (!DA.GetData(2, ref dLoad))
                    return;

                // The local 0.5 matches the registered default of input 3, so the ratio stays 0.5
                // even if the read returns nothing.
                double dRatio = 0.5;
                DA.GetData(3, ref dRatio);

                Units.Force fUnit = Units.Force.kN;
                // i starts as kN's value, and the cast only runs when input 4 delivers data;
                // otherwise the unit stays kN.
                int i = (int)fUnit;
                if (DA.GetData(4, ref i))
                try
                {
                    fUnit = (Units.Force)i;
                }
                catch (Exception)
                { }
                double dFactorToSI = 1;
                // Newtons keep a factor of 1, so the load is passed through unchanged; other units
                // divide the load by their factor.
                if (fUnit != Units.Force.N)
                    dFactorToSI = Units.getForceUnitFactor(fUnit);
                
                if (source is GH_List)
                {
                    // As in the tendon component, a GH_List that does not hold a StructList falls
                    // through to the beam check and ends in the error message.
                    StructList lst = (source as GH_List).Value as StructList;
                    if (lst != null)
                    {
                        if (lst.mFrameIds.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(66294) + lst.Name + StringResources.Get(78462));
                            return;
                        }
                        // pelnoVan.allocateLoadBeamTargetForce returns a list of loads for the
                        // StructList; each one is wrapped and its ID recorded for ClearData.
                        List<ZenviNia.Structure.StructLoads.StructLoad> loads = pelnoVan.allocateLoadBeamTargetForce(lst, lc.Value, dLoad / dFactorToSI, dRatio);
                        List<GH_StructLoad> lsts = new List<GH_StructLoad>(loads.Count);
                        for (int j = 0; j < loads.Count; ++j)
                        {
                            mExistData.Add(loads[j].ID);
                            lsts.Add(new GH_StructLoad(loads[j]));
                        }
                        DA.SetDataList(0, lsts);
                        return;
                    }
                }
                if (source is GH_StructBeam && (source as GH_StructBeam).IsValid)
                {
                    // For a single valid beam, one load is allocated and output as a single item.
                    ZenviNia.Structure.StructLoads.StructLoad load = pelnoVan.allocateLoadBeamTargetForce((source as GH_StructBeam).Value, lc.Value, dLoad / dFactorToSI, dRatio);
                    GH_StructLoad str = new GH_StructLoad(load);
                    mExistData.Add(load.ID);
                    DA.SetData(0, str);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringResources.Get(78407));
            }
        }
        /// <summary>
        /// Hands the recorded load IDs to pelnoVan.clearLoads, then empties the list and clears
        /// base data, in that order.
        /// </summary>
        public override void ClearData()
        {
            pelnoVan.clearLoads(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(StringResources.GetGuidText(82132)); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.thq;
            }
        }
    }
    /// <summary>
    /// Component that allocates a named joint pattern from a text input and outputs it wrapped as
    /// GH_JointPattern.
    /// </summary>
    public class ggJointPattern : ggGHComp
    {
        public ggJointPattern() : base(string.Concat(ggGHConstants.ComponentPrefix, StringResources.Get(82059)), StringResources.Get(96513), StringResources.Get(96518), ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, StringResources.Get(97003)))
        {
            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(StringResources.Get(97016), StringResources.Get(97021), StringResources.Get(97016), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(97023), StringResources.Get(96972), StringResources.Get(96974), GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            string l = "";
            // Without a text value, no pattern is allocated and no ID is recorded.
            if (DA.GetData(0, ref l))
            {
                ZenviNia.Structure.SAP.JointPattern jp = pelnoVan.allocateJointPattern(l);
                // The pattern's ID is kept so that ClearData can release it later.
                mExistData.Add(jp.ID);
                DA.SetData(0, new GH_JointPattern(jp));
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(StringResources.GetGuidText(96988)); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.thq;
            }
        }
        public override void ClearData()
        {
            // Patterns are released one ID at a time through pelnoVan.releaseJointPattern, unlike
            // the load components, which pass the whole ID list in a single call.
            for (int c1 = 0; c1 < mExistData.Count; ++c1)
            { int patternId = mExistData[c1]; pelnoVan.releaseJointPattern(patternId); }
            mExistData.Clear();
            base.ClearData();
        }
    }
    /// <summary>
    /// Component that builds a JointPatternByXYZ from an optional list name, an existing joint
    /// pattern, three coordinates, an angle and a restriction, and registers it through pelnoVan.
    /// </summary>
    public class ggLoadJointPatternByXYZ : ggGHComp
    {
        public ggLoadJointPatternByXYZ() : base(string.Concat(ggGHConstants.ComponentPrefix, StringResources.Get(65907)), StringResources.Get(65881), StringResources.Get(65853), ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, StringResources.Get(65817)))
        {
            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int c = pManager.AddGenericParameter(StringResources.Get(65814), StringResources.Get(66252), StringResources.Get(66254), GH_ParamAccess.item);
            c = pManager.AddGenericParameter(StringResources.Get(66227), StringResources.Get(66176), StringResources.Get(66178), GH_ParamAccess.item);
            c = pManager.AddNumberParameter(StringResources.Get(66192), StringResources.Get(66192), StringResources.Get(66194), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(StringResources.Get(66121), StringResources.Get(66121), StringResources.Get(66123), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(StringResources.Get(66082), StringResources.Get(66082), StringResources.Get(66084), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(StringResources.Get(66075), StringResources.Get(66075), StringResources.Get(66077), GH_ParamAccess.item, 0);
            string[] s = System.Enum.GetNames(typeof(ZenviNia.Structure.SAP.JointPatternByXYZ.Restriction));
            pManager.AddIntegerParameter(StringResources.Get(66548), StringResources.Get(66496), string.Concat(StringResources.Get(66498), ggGHBasic.createOptionString(s)), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[6] as Param_Integer, s);
            // The list input is optional; when it is absent, the pattern uses the fallback name
            // read at the start of SolveInstance.
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(StringResources.Get(66527), StringResources.Get(66474), StringResources.Get(66527), GH_ParamAccess.list);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Fallback list name from the string resources, replaced by the connected list's Name
            // when input 0 has data.
            string slist = StringResources.Get(66476);
            GH_List l = null;
            if (DA.GetData(0, ref l))
                slist = l.Value.Name;
            GH_JointPattern jp = null;
            if (DA.GetData(1, ref jp))
            {
                double dx = 0, dy = 0, dz = 0, dangle = 0;
                // All four numbers must be read before anything is built. They default to 0, so
                // this normally holds unless an input is fed empty data.
                if (DA.GetData(2, ref dx) && DA.GetData(3, ref dy) && DA.GetData(4, ref dz) && DA.GetData(5, ref dangle))
                {
                    int res = 0;
                    // Without a value on input 6, the restriction stays AllValues.
                    ZenviNia.Structure.SAP.JointPatternByXYZ.Restriction re = ZenviNia.Structure.SAP.JointPatternByXYZ.Restriction.AllValues;
                    if (DA.GetData(6, ref res))
                    {
                        try { re = (ZenviNia.Structure.SAP.JointPatternByXYZ.Restriction)res; }
                        catch { }
                    }
                    // The object is built with 0 as its first argument and is only then passed to
                    // pelnoVan. The ID that pelnoVan returns, not a field of jpb, is what gets
                    // recorded.
                    ZenviNia.Structure.SAP.JointPatternByXYZ jpb = new ZenviNia.Structure.SAP.JointPatternByXYZ(0, slist, jp.Value, dx, dy, dz, dangle, re);
                    int pattId = pelnoVan.allocateJointPatternByXYZ(jpb);
                    DA.SetData(0, new GH_StructObj(jpb));
                    mExistData.Add(pattId);
                }
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(StringResources.GetGuidText(72936)); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.thq;
            }
        }
        public override void ClearData()
        {
            // Releases all recorded patterns in one pelnoVan call before emptying the list and
            // clearing base data.
            pelnoVan.releasePatternByXYZ(mExistData);
            mExistData.Clear();
            base.ClearData();
        }
    }
}
