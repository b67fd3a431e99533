/*
 * Grasshopper components for structural frame data. The create component allocates a frame element
 * in pelnoVan from its two ends, an optional orientation reference, a rotation and a GH_BeamAtts,
 * and records each allocated ID so that ClearData can release it. The attribute components only
 * assemble values and emit them: fensaNoFrameAtts produces the GH_BeamAtts that the create
 * component reads on its Attributes input, and the two offset components emit
 * GH_FrameEndLengthOffsets. Lengths typed in CAD units are multiplied by GGRH.mScaleFromCAD before
 * being stored, and force limits are divided by a unit factor.
 */
#pragma warning disable CS8625
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GGRH = ZenviNia.SolviFen.SolviFen;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;
using SAP = ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Hidden frame-creation component. It turns mixed geometry or ID inputs into the arguments of
    /// pelnoVan.allocateBeam.
    /// </summary>
    public class fensaNoCreateFrameSS_OBSOLETE : ggGHCompStructureElement
    {
        public fensaNoCreateFrameSS_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "CreateFrameSS", "Frame SS", "Creates a Frame on supplied structural section from CSI-ETABS/SAP into model")
        { }

        /// <summary>
        /// Hidden exposure removes the component from the toolbar, but saved definitions that
        /// contain it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Grasshopper calls ClearData before re-solving, so each element ID allocated by an
        /// earlier solve is released from pelnoVan before new ones are allocated. This prevents
        /// earlier elements from piling up in the model.
        /// </summary>
        public override void ClearData()
        {
            foreach (int i in mExistData)
                pelnoVan.releaseElement(i);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Level", "L", "Level for which new frame is in, must exist in model", GH_ParamAccess.item);
            pManager.AddGenericParameter("End 0", "S", "Start of Frame Elem - either a point or integer reference", GH_ParamAccess.item);
            pManager.AddGenericParameter("End 1", "E", "End of Frame Elem - either a point or integer reference", GH_ParamAccess.item);
            pManager.AddGenericParameter("Orientation", "O", "Optional Orientation supplied as Curve, Brep, Surface, Point, Node or Rhino Vector - used to reference angle w.r.t. the global axis", GH_ParamAccess.item);
            // End 1 is optional because it is not read at all when End 0 converts to a curve.
            // Orientation is optional because, without it, the reference point and ID keep their
            // unset values.
            pManager[2].Optional = pManager[3].Optional = true;
            pManager.AddNumberParameter("Rotation", "R", "Optional rotation of the member about its local x-axis with respect to the setting in the orientation reference where positive uses the right hand rule with the local x-axis pointing towards the second node.\rInput as an angle", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Attributes", "A", "Frame Element Attribute to be applied to new finite element", GH_ParamAccess.item);
            // Rotation has a default of 0. When Attributes is missing, SolveInstance falls back to
            // a freshly constructed GH_BeamAtts.
            pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Element", "F", "Reference to Element in Model", GH_ParamAccess.item);
        }
        /// <summary>
        /// Each end is resolved in a fixed order: curve first, then integer, then struct node ID,
        /// then point. The result goes either into an ID (n0/n1) or a point (p0/p1). Any input that
        /// fails to convert stops the solve with no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int level = 0;
            if (!DA.GetData(0, ref level))
                return;

            // pt is a scratch point reused for every point conversion below. Its value is copied
            // out right after each successful conversion.
            Point3d p0 = Point3d.Unset, p1 = Point3d.Unset, pt = new Point3d();
            IGH_Goo gh = null;
            if (!DA.GetData(1, ref gh))
                return;
            int n0 = -1;
            Curve crv = null;
            // The curve test comes first, so a curve on End 0 defines the whole member and End 1
            // is skipped.
            if (!GH_Convert.ToCurve(gh, ref crv, GH_Conversion.Both))
            {
                if (gh is GH_Integer)
                    n0 = (gh as GH_Integer).Value;
                else if (gh is GH_StructNode)
                    n0 = (gh as GH_StructNode).Value.ID;
                else
                {
                    if (!GH_Convert.ToPoint3d(gh, ref pt, GH_Conversion.Both))
                        return;
                    p0 = pt;
                }
            }
            // n0 = -1, n1 = -2 and n_Ref = -3 remain unchanged whenever the matching input is
            // given as a point or a curve rather than an ID.
            int n1 = -2;
            
            // pMid is the base point for the orientation reference. It is computed only when both
            // ends are points or a curve was given; otherwise it keeps the default origin.
            Point3d pMid = new Point3d();
            if (crv is null)
            {
                if (!DA.GetData(2, ref gh))
                    return;

                if (gh is GH_Integer)
                    n1 = (gh as GH_Integer).Value;
                else if (gh is GH_StructNode)
                    n1 = (gh as GH_StructNode).Value.ID;
                else
                {
                    if (!GH_Convert.ToPoint3d(gh, ref pt, GH_Conversion.Both))
                        return;
                    p1 = pt;
                }
                if (p0.IsValid && p1.IsValid)
                    pMid = new Point3d((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2, (p0.Z + p1.Z) / 2);
            }
            else
            {
                // The midpoint is taken at the middle of the parameter domain, not at half the arc
                // length. For example, a domain of [0,10] evaluates at t = 5.
                Point3d pc = crv.PointAt(crv.Domain.Mid);
                pMid = new Point3d(pc.X, pc.Y, pc.Z);
            }
            Point3d p_Ref = Point3d.Unset;
            int n_Ref = -3;
            // The orientation input is tried as a Brep, then as a Surface converted to a Brep,
            // then as a struct node, then as a vector, and finally as a point or integer. Only one
            // of p_Ref or n_Ref is set.
            if (DA.GetData(3, ref gh))
            {
                Brep brep = null;
                if (!GH_Convert.ToBrep(gh, ref brep, GH_Conversion.Both))
                {
                    Surface surf = null;
                    if (GH_Convert.ToSurface(gh, ref surf, GH_Conversion.Both))
                        brep = surf.ToBrep();
                }
                if (brep is object)
                {
                    // The closest point on the Brep to pMid supplies the surface normal there. A
                    // maximum distance of 0 places no limit on the search.
                    if (brep.ClosestPoint(pMid, out Point3d ptOnBrep, out ComponentIndex ci, out _, out _, 0, out Vector3d normal))
                    {
                        // The reference point sits off the member midpoint along the normal,
                        // scaled by GGRH.mScaleToCAD.
                        p_Ref = pMid + normal * GGRH.mScaleToCAD;
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to perform closed point calculation to Orientation reference geometry");
                }
                else if(gh is GH_StructNode)
                    n_Ref = (gh as GH_StructNode).Value.ID;
                else 
                {
                    // XAxis is only a placeholder; it is overwritten when the conversion succeeds.
                    Vector3d vec = Vector3d.XAxis;
                    if (GH_Convert.ToVector3d(gh, ref vec, GH_Conversion.Both))
                    {
                        if (vec.IsValid)
                        {
                            vec.Unitize();
                            // The vector is unitized first, so only its direction matters. For
                            // example, (0,0,5) becomes (0,0,1), and p_Ref = pMid +
                            // (0,0,1)·mScaleToCAD.
                            p_Ref = pMid + vec * GGRH.mScaleToCAD;
                        }
                    }
                    else
                    {
                        // When the input converts as a point, short-circuit evaluation skips the
                        // integer conversion, so n_Ref keeps -3. An input that is neither a point
                        // nor an integer ends the solve.
                        bool isPoint = GH_Convert.ToPoint3d_Primary(gh, ref pt) || GH_Convert.ToPoint3d_Secondary(gh, ref pt);
                        if (!isPoint && !GH_Convert.ToInt32(gh, out n_Ref, GH_Conversion.Both))
                            return;
                        if (isPoint)
                            p_Ref = pt;
                    }
                }
            }
            double angle = 0;
            // When Rotation is absent, angle keeps 0.
            DA.GetData(4, ref angle);
            GH_BeamAtts a = new GH_BeamAtts();
            DA.GetData(5, ref a);
            // A fresh GUID from getGuid() is stamped on the attribute value on every solve, before
            // allocation.
            a.Value.mGlobalID = getGuid();

            // All collected ends, the curve, the orientation reference and the angle are handed to
            // pelnoVan.allocateBeam. Unused ends arrive as their sentinel IDs or Point3d.Unset.
            GH_StructBeam e = new GH_StructBeam(pelnoVan.allocateBeam(a.Value, level, n0, n1, p0, p1, crv, n_Ref, p_Ref, angle));
            // An invalid element produces no output, and its ID is not recorded for release.
            if (!e.IsValid)
                return;
            DA.SetData(0, e);
            // Recording the ID here is what lets ClearData release this element before the next
            // solve.
            mExistData.Add(e.Value.ID);
        }

        /// <summary>
        /// This fixed GUID identifies the component in saved definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("afc3c476-baae-4a52-8b97-abd9ac89faaa");
        protected override Bitmap Icon => Properties.Resources.Create1DSteel;
    }
    /// <summary>
    /// Gathers optional frame settings into a StructElem.StructCurveElemAtts and outputs it wrapped
    /// in GH_BeamAtts. Inputs left unconnected leave the constructor's values in place.
    /// </summary>
    public class fensaNoFrameAtts : ggGHCompStructureAttributeFrame 
    {
        public fensaNoFrameAtts() : base(ggGHConstants.ComponentPrefix + ggCreateFrame.sName + "Attribute", "Frame Attrib", "Structural Attributes for Creating Frame Elements in ETABS/SAP")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each release parameter gets a persistent default GH_ElemRelease, so an unconnected
            // release still yields a value in SolveInstance.
            ggParamBeamRelease releaseStart = new ggParamBeamRelease();
            releaseStart.SetPersistentData(new GH_ElemRelease());
            ggParamBeamRelease releaseEnd = new ggParamBeamRelease();
            releaseEnd.SetPersistentData(new GH_ElemRelease());
            pManager.AddParameter(releaseStart, "End Release Start", "RS", "Logic Element of Start Releases" + Environment.NewLine + ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddParameter(releaseEnd, "End Release End", "RE", "Logic Element of End Release" + Environment.NewLine + ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddVectorParameter("Stiffness Orientation", "Os", "Set the orientation used by the beam and column stiffness value for the joint. Optional" + ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddVectorParameter("Local Orinetation", "Oo", "Set the orientation of the element's local axes. Optional" + ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddBooleanParameter("Stiffness Transform", "Ts", "Toggle that determines whether the element's stiffness properties and stiffness-based internal forces are transformed to the global coordinate system. Defaults to false", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Area Load Transform", "Ta", "Toggle that determines whether the element's area load forces are transformed to the global coordinate system. Default is True", GH_ParamAccess.item, true);
            pManager.AddGenericParameter("Release Non Constant", "RNC", "Release Non Constant values", GH_ParamAccess.item);
            pManager.AddGenericParameter("Final Analysis Section", "Sec", "Property Modifier for the Element", GH_ParamAccess.item);
            string[] sa = Enum.GetNames(typeof(SAPElem.DESIGNPROCEDURE));
            // The integer value is cast directly to SAPElem.DESIGNPROCEDURE, so the position of
            // each name in the enum sets its number.
            pManager.AddIntegerParameter("Design Procedure", "DP", "Design Procedure" + ggGHBasic.createOptionString(sa), GH_ParamAccess.item, 0);
            // Index 8 is the Design Procedure input just added. The enum names become selectable
            // named values.
            ggGHBasic.AddNamedValues(pManager[8] as Param_Integer, sa);
            pManager.AddNumberParameter("Compression Limit", "Cl", "Compression limit", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tension Limit", "Tl", "Tension limit", GH_ParamAccess.item);
            pManager.AddGenericParameter("Line Support", "LS", "Line Support Attributes"+ ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddGenericParameter("Lateral Bracing", "LB", "Assembly of Lateral Bracing" + ggGHBasic.pOptional, GH_ParamAccess.list);
            pManager.AddGenericParameter("Hinge Assignments", "HA", "Hinge Assignments to Element" + ggGHBasic.pOptional, GH_ParamAccess.list);
            // The default force unit is lbf when the active Rhino document is imperial, and kN
            // otherwise.
            Units.Force force = isActiveRhinoImperial() ? Units.Force.lbf : Units.Force.kN;
            sa = Enum.GetNames(typeof(Units.Force));
            pManager.AddIntegerParameter("Force Units", "FU", "Force units of Auto Design Force Limits" + ggGHBasic.createOptionString(sa), GH_ParamAccess.item, (int)force);
            // Index 14 is the Force Units input. Its integer is cast to Units.Force in
            // SolveInstance.
            ggGHBasic.AddNamedValues(pManager[14] as Param_Integer, sa);
            pManager.AddIntegerParameter("Automeshing", "AM", "Specify Automeshing of element" + Environment.NewLine + "0 = No Automeshing" + Environment.NewLine + "1 = Automesh at Crossing Points" + Environment.NewLine + "2 = Automesh by Maximum Length", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Rigid Offset", "RO", "Apply a rigid offset/end factor to end of the objects" + Environment.NewLine + "0 = None" + Environment.NewLine + "1 = at Frame Faces" + Environment.NewLine + "2 = at Frame/Joint Intersections", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Auto Mesh Length", "AL", "Approximate size of auto-generated mesh areas or frame segments.", GH_ParamAccess.item, 0);
            pManager.AddGenericParameter("Frame Stations", "FS", "Specific length or percentage station positions on a frame object" + ggGHBasic.pOptional, GH_ParamAccess.item);
            // Inputs 4, 5 and 14–17 carry defaults and are not marked optional. Input 18 is
            // optional even though it is registered after them.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = pManager[18].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggCreateFrame.sName + " Attributes", ggCreateFrame.sNickname + "Atts", "Finite Element Attributes for " + ggCreateFrame.sName +  " Elements", GH_ParamAccess.item);
        }
        /// <summary>
        /// The attributes are first constructed from the release, orientation, mesh and offset
        /// inputs. Further inputs then overwrite individual fields only when they are supplied.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string source = "";
            GH_Colour c = new GH_Colour(System.Drawing.Color.Empty);
            bool b0 = true;
            GH_ElemRelease eReleaseStart = new GH_ElemRelease(), eReleaseEnd = new GH_ElemRelease();
            DA.GetData(0, ref eReleaseStart);
            DA.GetData(1, ref eReleaseEnd);
            Vector3d orient0 = new Vector3d(), orient1 = new Vector3d();
            DA.GetData(2, ref orient0);
            DA.GetData(3, ref orient1);
            int iMesh = 1;
            int iOffset = 1;
            // b1 starts false and goes into the constructor; input 4 overwrites
            // mTransformFrameStiff afterwards.
            bool b1 = false;
            // Indices 15–17 are Automeshing, Rigid Offset and Auto Mesh Length. Their values must
            // be read before the constructor call below.
            DA.GetData(15, ref iMesh);
            DA.GetData(16, ref iOffset);
            double size = 0;
            DA.GetData(17, ref size);

            double lenFactor = GGRH.mScaleFromCAD;
            double dLimit0 = Double.NaN;
            double dLimit1 = Double.NaN;
            double dForceFactor = 1;
            // Orientation vectors and the mesh size are multiplied by mScaleFromCAD. For example,
            // a size of 2 with a factor of 0.001 is stored as 0.002. The source, colour and b1
            // arguments are fixed values here.
            StructElem.StructCurveElemAtts a = new StructElem.StructCurveElemAtts(iOffset, source, c.Value, b1, iMesh, eReleaseStart.Value, eReleaseEnd.Value, orient0 * lenFactor, orient1 * lenFactor, size * lenFactor);
            GH_AutoMesh? gh_mesh = null;
            GH_LineSupport? gh_ls = null;
            Units.Force units = Units.Force.kN;
            int ical = 0;
            // Force units must be resolved before the limits at indices 9 and 10, because the
            // limits are divided by dForceFactor. The factor stays 1 for N or when no unit is
            // given.
            if (DA.GetData(14, ref ical))
            {
                try
                {
                    units = (Units.Force)ical;
                }
                catch (Exception) { }
                if (units != Units.Force.N)
                    dForceFactor = Units.getForceUnitFactor(units);
            }
            if (DA.GetData(4, ref b1))
                a.mTransformFrameStiff = b1;
            if (DA.GetData(5, ref b0))
                a.mTransformAreaLoads = b0;
            // Input 6 is read as a GH_AutoMesh and stored in mAutoMesh.
            if (DA.GetData(6, ref gh_mesh))
                a.mAutoMesh = gh_mesh!.Value;
            GH_PropSecMod secMod = new GH_PropSecMod();
            // Input 7 is read as a GH_PropSecMod and stored in mPropertyModifier.
            if (DA.GetData(7, ref secMod))
                a.mPropertyModifier = secMod.Value;
            int designIndex = 0;
            SAPElem.DESIGNPROCEDURE designSpec = SAPElem.DESIGNPROCEDURE.Default;
            if (DA.GetData(8, ref designIndex))
            {
                try
                {
                    designSpec = (SAPElem.DESIGNPROCEDURE)designIndex;
                    a.mDesignProcedure = designSpec;
                }
                catch (Exception) { }
            }

            // A supplied limit is divided by dForceFactor; with N it passes through unchanged. An
            // absent limit leaves the attribute property untouched.
            if(DA.GetData(9, ref dLimit0))
                a.CompressionLimit = dLimit0/dForceFactor;
            if (DA.GetData(10, ref dLimit1))
                a.TensionLimit = dLimit1 / dForceFactor;
            if (DA.GetData(11, ref gh_ls))
                a.mLineSpring = gh_ls!.Value;
            List<GH_LateralBracing> lBracing = new List<GH_LateralBracing>();
            // Bracing and hinge lists are appended to the attribute's existing collections, and
            // only when they contain items.
            if (DA.GetDataList(12, lBracing) && lBracing.Count > 0)
                a.mBracing.AddRange(lBracing.Select(x => x.Value));
            List<GH_HingeAssign> lAssigns = new List<GH_HingeAssign>();
            if (DA.GetDataList(13, lAssigns) && lAssigns.Count > 0)
                a.mHingeAssignments.AddRange(lAssigns.Select(x => x.Value));
            GH_FrameStations gh_FrameStations = null;
            if (DA.GetData(18, ref gh_FrameStations))
                a.mFrameStations = gh_FrameStations.Value;

            // The wrapped attributes are what the frame-creation component reads on its Attributes
            // input.
            DA.SetData(0, new GH_BeamAtts(a));
        }
        /// <summary>
        /// Adds nothing to serialization and defers entirely to the base class.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid("00f60173-d7ab-45c1-b311-12b202d95b90");
        protected override Bitmap Icon => Properties.Resources.Attribute1DSteel;
    }

    /// <summary>
    /// Emits an automatic end length offset built from a toggle and a rigid zone factor.
    /// </summary>
    public class fensaNoFrameEndLengthOffsetsAuto: ggGHCompStructureAttributeFrame
    {
        public fensaNoFrameEndLengthOffsetsAuto() : base(ggGHConstants.ComponentPrefix + "FrameEndLengthOffsA", "FrameEndOffA", "Assign Automatic Frame End Length Offsets in ETABS/SAP")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Auto Offset", "A", "Automatic Offsets" + ggGHBasic.pOptional, GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Rigid Zone Factor", "RZF", "Flexible zone caused by connection shape. Larger values produce stiffer connection. Defaults to zero" + ggGHBasic.pOptional, GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("LengthOffsetAutomatic", "FreeFormFrameLengthOffsetAuto", "Length Offset to supply to Attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double length = 0;
            bool bAuto = false;
            // Both inputs carry defaults, so output is produced unless a value is missing or
            // invalid. The rigid zone factor is passed without unit scaling.
            if (DA.GetData(0, ref bAuto) && DA.GetData(1, ref length))
            {
                double leafFactor = GGRH.mScaleFromCAD;
                SAP.SAPFrameEndLengthOffsets reg = new SAP.SAPFrameEndLengthOffsets(bAuto, length);
                DA.SetData(0, new GH_FrameEndLengthOffsets(reg));
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid("39d0c0a6-10b2-49c7-b101-9dac8d49d95d");
        protected override Bitmap Icon => Properties.Resources.Attribute1DSteel;
    }
    /// <summary>
    /// Emits explicit end length offsets for the i-end and j-end of a frame.
    /// </summary>
    public class fensaNoFrameEndLengthOffsets : ggGHCompStructureAttributeFrame
    {
        public fensaNoFrameEndLengthOffsets() : base(ggGHConstants.ComponentPrefix + "FrameEndLengthOffs", "FrameEndOff", "Assign Frame End Length Offsets in ETABS/SAP")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The I-End and J-End inputs have no defaults and are not marked optional, so both
            // must be connected.
            pManager.AddNumberParameter("I-End", "i", "Length of offset along the element, measured from the i-End joint of the element" + ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddNumberParameter("J-End", "j", "Length of offset along the element, measured from the j-End joint of the element" + ggGHBasic.pOptional, GH_ParamAccess.item);
            pManager.AddNumberParameter("Rigid Zone Factor", "RZF", "Flexible zone caused by connection shape. Larger values produce stiffer connection. Defaults to zero" + ggGHBasic.pOptional, GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("LengthOffset", "FreeFormFrameLengthOffset", "Length Offset to supply to Attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double iVal = 0;
            // The nested reads stop at the first missing value, leaving the output empty.
            if (DA.GetData(0, ref iVal))
            {
                double jVal = 0;
                if (DA.GetData(1, ref jVal))
                {
                    double rigidZone = 0;
                    if (DA.GetData(2, ref rigidZone))
                    {
                        double leafFactor = GGRH.mScaleFromCAD;
                        // The i-end and j-end lengths are scaled by mScaleFromCAD, while the rigid
                        // zone factor is not. For example, i = 300 with a factor of 0.001 is
                        // stored as 0.3.
                        SAP.SAPFrameEndLengthOffsets reg = new SAP.SAPFrameEndLengthOffsets(iVal * leafFactor, jVal * leafFactor, rigidZone);
                        DA.SetData(0, new GH_FrameEndLengthOffsets(reg));
                    }
                }
            }
        }

        /// <summary>
        /// Serialization is left entirely to the base class.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid => new Guid("9b2afd93-bee1-466a-8696-37b25f7f3e1d");
        protected override Bitmap Icon => Properties.Resources.Attribute1DSteel;
    }
}
