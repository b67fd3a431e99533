/*
 * Builds user-defined non-interacting hinge properties for a structural model as a chain of
 * Grasshopper components. The deformation-point, scale-parameter and acceptance-criteria
 * components each fill one small value object and output it wrapped in a goo type. The
 * force-control and deformation-control components combine those objects into a hinge control,
 * which is output as a GH_HingeNonIteractingControl. The first component takes a name, such a
 * control and a DOF index and passes them to pelnoVan.allocationPropertyHingeUserNonIterating. It
 * records the ID of every property it allocates in mExistData, and ClearData hands each recorded
 * ID back through pelnoVan.releaseSectionProperty.
 */
using System;
using System.Drawing;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Props;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using static ZenviNia.GH.ggGHBasic;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Turns a finished hinge control into a named section property. It is the only component here
    /// that allocates anything, and so the only one that overrides ClearData.
    /// </summary>
    public class fensaNoPropHingeUserNonInteracting : ggGHCompStructureAttributeFrameAdvanced
    {
        /// <summary>
        /// The object type and the menu and subcategory strings go to the base component. Every
        /// component in this file uses the same menu and hinge sub-subcategory, so they are grouped
        /// together.
        /// </summary>
        public fensaNoPropHingeUserNonInteracting() : base(ggGHObjectType.SAPHingeUserNonInteracting, Menu_SAP, ggGHBasic.Subcategory17_StructProp + SUBSUB_SAPHinges) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "n", ggGHBasic.Description_ObjectName, GH_ParamAccess.item);
            pManager.AddGenericParameter(ggGHBasic.Menu_StructControl, ggGHBasic.Description_StructControl, ggGHBasic.Menu_StructControl, GH_ParamAccess.item);
            // Enum.GetNames returns the DOFTYPE names in order of their underlying values. The
            // same array feeds both the description text and the named values, so the two cannot
            // disagree.
            string[] dofTypes = System.Enum.GetNames(typeof(SAPHingeNonInteracting.DOFTYPE));
            pManager.AddIntegerParameter(ggGHBasic.Description_TypedDOFTag, "t", "DOF to define properties for, Options - " + ggGHBasic.createOptionString(dofTypes), GH_ParamAccess.item, 0);
            // Index 2 is the DOF integer input registered on the line above. The cast to
            // Param_Integer holds because AddIntegerParameter creates that parameter type.
            ggGHBasic.AddNamedValues(pManager.Param(2) as Param_Integer, dofTypes);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggGHBasic.Description_StructProp, ggGHBasic.Description_StructProp, ggGHBasic.Description_StructProp, GH_ParamAccess.item); }
        /// <summary>
        /// The name and the control are both required. If either is missing, the solve returns
        /// before allocating anything, so no output is set and mExistData is left unchanged.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (!DA.GetData(0, ref name))
                return;
            GH_HingeNonIteractingControl gh = null;
            if (!DA.GetData(1, ref gh))
                return;
            // source starts as the control taken from the input. The block below may replace it
            // before allocation.
            SAPNonInteractingHingeControl source = null;
            SAPHingeNonInteracting.DOFTYPE type = SAPHingeNonInteracting.DOFTYPE.Axial_P;
            int iType = (int)type;
            // The DOF input has a default of 0, so iType is normally overwritten by the input
            // value. The result of GetData is not checked.
            DA.GetData(2, ref iType);
            double m = 1.0;
            double mm = 1.0;
            source = gh.Value;
            if (gh.Value is SAPNonInteractingHingeForceControl)
            {
                SAPNonInteractingHingeForceControl sfc = gh.Value as SAPNonInteractingHingeForceControl;
                if (sfc.mUserSpecifiedForce == true)
                {
                    SAPNonInteractingHingeForceControl springFC = new SAPNonInteractingHingeForceControl(gh.Value as SAPNonInteractingHingeForceControl);
                    if (type == SAPHingeNonInteracting.DOFTYPE.Axial_P || type == SAPHingeNonInteracting.DOFTYPE.Shear_V2 || type == SAPHingeNonInteracting.DOFTYPE.Shear_V3)
                    {
                        springFC.mPositive *= m;
                        springFC.mNegative *= m;
                    }
                    else
                    {
                        springFC.mPositive *= mm;
                        springFC.mNegative *= mm;
                    }
                    source = springFC;
                }
            }
            // The DOF handed to the allocator is the integer input cast straight to DOFTYPE. An
            // integer that matches no named member is still passed through as a value.
            StructPropSec s = pelnoVan.allocationPropertyHingeUserNonIterating(name, source, (SAPHingeNonInteracting.DOFTYPE)iType);
            // When the allocator returns null, nothing is output and no ID is recorded, so
            // ClearData has nothing to release for this solve.
            if (s != null)
            {
                // Recording the ID lets ClearData release this property when Grasshopper clears
                // the component's data before the next solve. Without it, each recompute would
                // allocate again and leave the earlier properties allocated.
                mExistData.Add(s.ID);
                DA.SetData(0, new GH_StructPropSec(s));
            }
        }
        public override void ClearData()
        {
            // Each recorded ID is released once, in allocation order. The list is cleared
            // immediately afterwards so that a later ClearData call does not release the same IDs
            // a second time.
            for (int i = 0; i < mExistData.Count; i++) { int j = mExistData[i]; pelnoVan.releaseSectionProperty(j); }
            mExistData.Clear();
            base.ClearData();
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        /// <summary>
        /// Grasshopper uses this GUID to match saved definitions to this component type, so it must
        /// never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("AE06705F-D27A-46D9-B239-D87351C8C0C6"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.htwL; } }
    }
    /// <summary>
    /// Produces a force-based hinge control from yield forces, loading flags and optional
    /// acceptance criteria. Its output is meant for the control input of the property component
    /// above.
    /// </summary>
    public class fensaNoPropHingeUserNonInteractingControlForce : ggGHCompStructureAttributeFrameAdvanced
    {
        public fensaNoPropHingeUserNonInteractingControlForce() : base(ggGHObjectType.SAPHingeUserNonInteractingControlForce, Menu_SAP, ggGHBasic.Subcategory17_StructProp + SUBSUB_SAPHinges) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This flag and the one below are read before anything else, because they are
            // constructor arguments that fix the kind of control created.
            pManager.AddBooleanParameter("NonIterating", "I", "False creates IterateNone type, True creates IterateForceDisplacement type", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Complex Loading", "L", "False for simple Force-Displacement loading, True for cyclic/complex loading", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Positive Yield Force", "+f", "Yield force in positive direction", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Negative Yield Force", "-f", "Yield force in negative direction", GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter("Lose Capacity at Max", "L", "False to continue with same stiffness past yielding, True to lose yielding with same stiffness as un yeilding", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Acceptance Criteria", "Ac", "Optional Acceptance Criteria", GH_ParamAccess.item);
            // Acceptance criteria has no default value. When the input is unconnected, GetData
            // returns false and setAcceptanceCriteria is skipped.
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("SAP Control", "SAP Control", "SAP Control", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool iterating = false;
            DA.GetData(0, ref iterating);
            bool complex = true;
            bool b = DA.GetData(1, ref complex);
            // The control is created first so that the calls below can write the input values
            // directly into its public fields through ref.
            SAPNonInteractingHingeForceControl control = new SAPNonInteractingHingeForceControl(iterating, complex);
            // Inputs 2 to 4 all have defaults, so each GetData call overwrites the matching field.
            // For example, with nothing connected, both yield forces become 1 and
            // mLoseCapacityAtMax becomes false.
            DA.GetData(2, ref control.mPositive);
            DA.GetData(3, ref control.mNegative);
            DA.GetData(4, ref control.mLoseCapacityAtMax);
            GH_HingeAcceptanceCriteria gh = null;
            if (DA.GetData(5, ref gh))
                control.setAcceptanceCriteria(gh.Value);
            DA.SetData(0, new GH_HingeNonIteractingControl(control));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("43F5F277-ED36-4CFC-B71B-1A47D068E35A"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.htwL; } }
    }
    /// <summary>
    /// Produces a deformation-based hinge control from a set of backbone points plus flags, a hinge
    /// length, and optional hysteresis, scaling and acceptance inputs.
    /// </summary>
    public class fensaNoPropHingeUserNonInteractingControlDeformation : ggGHCompStructureAttributeFrameAdvanced
    {
        public fensaNoPropHingeUserNonInteractingControlDeformation() : base(ggGHObjectType.SAPHingeUserNonInteractingControlDeformation, Menu_SAP, ggGHBasic.Subcategory17_StructProp + SUBSUB_SAPHinges) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Deformation Points", "Dp", ggGHObjectType.SAPHingeUserNonInteractingDeformationPoints.ToDescriptronym(), GH_ParamAccess.item);
            pManager.AddBooleanParameter("Complex Loading", "L", "False for simple Force-Displacement loading, True for cyclic/complex loading", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Carrying Extrapolated", "E", "Identifies capacity curve is to be extrapolated when strain/curvature greater than max", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Using Curvature/Strain", "C", "Define type as curvature or strain", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("L", "L", "Length of hinge, Or 0 for spring", GH_ParamAccess.item, 1.0);
            pManager.AddBooleanParameter("Length Relative", "R", "If true then length L is as multiplier of length for line through VC", GH_ParamAccess.item, false);
            string[] sa = System.Enum.GetNames(typeof(SAPNonInteractingHingeDeformationControl.HYTERESISTYPE));
            pManager.AddGenericParameter("Hysteresis", "H", "Options - " + ggGHBasic.createOptionString(sa) + ". ", GH_ParamAccess.item);
            pManager.AddGenericParameter("Scale Params", "S", ggGHObjectType.SAPHingeUserNonInteractingDeformScaleParams.ToDescriptronym() +". Optional parameters allowing scaling of constants given forces and displacements to be in actual value if they give as scale factors of the limits", GH_ParamAccess.item);
            pManager.AddGenericParameter("Acceptance Criteria", "A", ggGHObjectType.SAPHingeUserNonInteractingAcceptCriteria.ToDescriptronym(), GH_ParamAccess.item);
            // Hysteresis, scale params and acceptance criteria (inputs 6 to 8) are optional. Each
            // is applied only when GetData succeeds, so an unconnected input leaves the control's
            // own value in place.
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggGHBasic.Description_StructControl, ggGHBasic.Description_StructControl, ggGHBasic.Description_StructControl, GH_ParamAccess.item); }

        /// <summary>
        /// The deformation points are the only required input. Without them the solve returns early
        /// and produces no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_HingeNonIteractingDeformationPoints gh = null;
            if (!DA.GetData(0, ref gh))
                return;
            bool complex = true;
            DA.GetData(1, ref complex);
            // The point set and the complex-loading flag are constructor arguments. The remaining
            // fields are filled through ref afterwards.
            SAPNonInteractingHingeDeformationControl deformationControl = new SAPNonInteractingHingeDeformationControl(gh.Value, complex);
            DA.GetData(2, ref deformationControl.mCarryCapacityIsExtrapolated);
            DA.GetData(3, ref deformationControl.mTypeIsCurvatureOrStrain);
            double l = 0;
            DA.GetData(4, ref l);
            DA.GetData(5, ref deformationControl.mRelativeLength);
            // A relative length is stored unchanged as a multiplier. An absolute length is
            // multiplied by SolviFen.mScaleFromCAD. For example, l = 2 with a scale of 0.001
            // stores 0.002, while l = 2 with R true stores 2.
            if (deformationControl.mRelativeLength == true)
                deformationControl.mHingeLength = l;
            else
            {
                double m = SolviFen.SolviFen.mScaleFromCAD;
                deformationControl.mHingeLength = l * m;
            }
            // The hysteresis input is generic, so it is converted with GH_Conversion.Both. This
            // accepts integers as well as values that convert to one through a secondary
            // conversion. If the input is absent or the conversion fails, mHyteresisType keeps its
            // constructed value.
            IGH_Goo iH = null;
            int i = 0;
            // The converted integer is cast straight to HYTERESISTYPE, so 1 selects the member
            // whose underlying value is 1. No range check is made.
            if (DA.GetData(6, ref iH) && Grasshopper.Kernel.GH_Convert.ToInt32(iH, out i, GH_Conversion.Both))
                deformationControl.mHyteresisType = (SAPNonInteractingHingeDeformationControl.HYTERESISTYPE)i;
            GH_HingeNonInteractDeformScaleParams gh2 = null;
            // The scale parameters come from the scaling component further down. They are applied
            // through setForceDisplacementSettings rather than by writing fields directly.
            if (DA.GetData(7, ref gh2))
                deformationControl.setForceDisplacementSettings(gh2.Value);
            GH_HingeAcceptanceCriteria gh3 = null;
            if (DA.GetData(8, ref gh3))
                deformationControl.setAcceptanceCriteria(gh3.Value);
            
            // The same goo wrapper is used for force and deformation controls, so either can feed
            // the control input of the property component.
            DA.SetData(0, new GH_HingeNonIteractingControl(deformationControl));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("AC9C688F-BE6C-4361-80C4-449295A51A33"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.htwL; } }
    }
    /// <summary>
    /// Collects nine backbone-curve points into one SAPDisplacementControlParams. That object goes
    /// to the deformation-control component's first input.
    /// </summary>
    public class fensaNoPropHingeUserNonInteractingDeformationPoints : ggGHCompStructureAttributeFrameAdvanced
    {
        public fensaNoPropHingeUserNonInteractingDeformationPoints() : base(ggGHObjectType.SAPHingeUserNonInteractingDeformationPoints, Menu_SAP, ggGHBasic.Subcategory17_StructProp + SUBSUB_SAPHinges) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The defaults give a complete point set, so the component outputs a usable curve even
            // with nothing connected.
            pManager.AddPointParameter("Failure in Shear E", "E", "Define the point for failure in shear along its backbone curve in negative/upper axis", GH_ParamAccess.item, new Point3d(-0.2, -8, 0));
            pManager.AddPointParameter("Residual Strength End 2", "D", "Define the point for residual force failure along its backbone curve in negative/upper axis", GH_ParamAccess.item, new Point3d(-0.2, -6, 0));
            pManager.AddPointParameter("Residual Strength Begin 2", "C", "Define the point for residual force failure along its backbone curve in negative/upper axis", GH_ParamAccess.item, new Point3d(-1.25, -6, 0));
            pManager.AddPointParameter("Yield Point Negative", "B", "Define the point for yielding along its backbone curve in negative/upper axis", GH_ParamAccess.item, new Point3d(-1, 0, 0));
            pManager.AddPointParameter("Yield Point Positive", "A", "Define the point for yielding along its backbone curve in positive/lower axis", GH_ParamAccess.item, new Point3d(0, 0, 0));
            pManager.AddPointParameter("Residual Strength Begin 1", "C", "Define the point for residual force failure along its backbone curve in positive/lower axis", GH_ParamAccess.item, new Point3d(1, 0, 0));
            pManager.AddPointParameter("Residual Strength End 1", "D", "Define the point for residual force failure along its backbone curve in positive/lower axis", GH_ParamAccess.item, new Point3d(1.25, 6, 0));
            pManager.AddPointParameter("Failure in Shear B", "E", "Define the point for failure in shear along its backbone curve in positive/lower axis", GH_ParamAccess.item, new Point3d(0.2, 6, 0));
            pManager.AddPointParameter("Failure in Shear B", "E", "Define the point for failure in shear along its backbone curve in positive/lower axis", GH_ParamAccess.item, new Point3d(0.2, 8, 0));
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Deformation Points", "Dp", "Deformation Points", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The inputs are read by index into fields in a fixed order: index 0 is mNegE, then D,
            // C, B, and index 4 is mPosA, followed by B, C, D and E. Reordering the inputs
            // requires changing these indices to match.
            SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams dp = new SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams();
            DA.GetData(0, ref dp.mNegE);
            DA.GetData(1, ref dp.mNegD);
            DA.GetData(2, ref dp.mNegC);
            DA.GetData(3, ref dp.mNegB);
            DA.GetData(4, ref dp.mPosA);
            DA.GetData(5, ref dp.mPosB);
            DA.GetData(6, ref dp.mPosC);
            DA.GetData(7, ref dp.mPosD);
            DA.GetData(8, ref dp.mPosE);

            // Every input has a default, so this component always sets its output; there is no
            // early return.
            DA.SetData(0, new GH_HingeNonIteractingDeformationPoints( dp));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("799E6B8C-7792-45BB-9E6B-8DE589B24B54"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.htwL; } }
    }
    /// <summary>
    /// Builds a SAPHingeAcceptanceCriteria from three pairs of positive and negative levels. Its
    /// output feeds the optional acceptance input of either control component.
    /// </summary>
    public class fensaNoPropHingeUserAcceptanceCriteria : ggGHCompStructureAttributeFrameAdvanced
    {
        public fensaNoPropHingeUserAcceptanceCriteria() : base(ggGHObjectType.SAPHingeUserNonInteractingAcceptCriteria, Menu_SAP, ggGHBasic.Subcategory17_StructProp + SUBSUB_SAPHinges) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The defaults are symmetric about zero and grow from immediate occupancy (±0.5)
            // through life safety (±0.8) to collapse prevention (±1.0). The component reads the
            // values only and does not enforce any ordering between them.
            pManager.AddNumberParameter("Immediate Occupancy Pos", "+I", "Immediate Occupancy ductility level in positive direction", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Immediate Occupancy Neg", "-I", "Immediate Occupancy ductility level in negative direction", GH_ParamAccess.item, -0.5);
            pManager.AddNumberParameter("Life Saftey Pos", "+S", "Life Saftey ductility level in positive direction", GH_ParamAccess.item, 0.8);
            pManager.AddNumberParameter("Life Saftey Neg", "-S", "Life Saftey ductility level in negative direction", GH_ParamAccess.item, -0.8);
            pManager.AddNumberParameter("Collapse Prevention Pos", "+C", "Collapse Prevention ductility level in positive direction", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("Collapse Prevention Neg", "-C", "Collapse Prevention ductility level in negative direction", GH_ParamAccess.item, -1.0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggGHBasic.Menu_StructControl, ggGHBasic.Menu_StructControl, ggGHBasic.Menu_StructControl, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Inputs 0 to 5 map in order onto the Pos and Neg fields for immediate occupancy, life
            // safety and collapse prevention. Every input has a default, so every field is
            // written.
            SAPNonInteractingHingeControl.SAPHingeAcceptanceCriteria ac = new SAPNonInteractingHingeControl.SAPHingeAcceptanceCriteria();
            DA.GetData(0, ref ac.mImmediateOccupancyPos);
            DA.GetData(1, ref ac.mImmediateOccupancyNeg);
            DA.GetData(2, ref ac.mLifeSafetyPos);
            DA.GetData(3, ref ac.mLifeSafetyNeg);
            DA.GetData(4, ref ac.mCollapsePreventionPos);
            DA.GetData(5, ref ac.mCollapsePreventionNeg);
            DA.SetData(0, new GH_HingeAcceptanceCriteria(ac));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("EAB9831A-652B-4AAD-8904-BE45AE86C0DC"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.htwL; } }
    }
    /// <summary>
    /// Builds a SAPForceDispScaleParams for the optional scale input of the deformation-control
    /// component.
    /// </summary>
    public class fensaNoPropHingeUserNonInteractingDeformScalingParams: ggGHCompStructureAttributeFrameAdvanced
    {
        public fensaNoPropHingeUserNonInteractingDeformScalingParams() : base(ggGHObjectType.SAPHingeUserNonInteractingDeformScaleParams, Menu_SAP, ggGHBasic.Subcategory17_StructProp + SUBSUB_SAPHinges) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The two flags and the four factors are read independently. The factors keep their
            // default of 1.0 whichever flags are set.
            pManager.AddBooleanParameter("Use Yield Force", "F", "False to define yield forces given in terms of positive and negative direction. True to define yield force as a multiple of the AISC yield force", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Use Yield Displacement", "D", "False to define yield displacement given in terms of positive and negative direction. True to define yield displacement as a multiple of the AISC yield displacement ", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Force Scale Factor Positive", "+F", "Multiplier to scale the positive direction forces by", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("Force Scale Factor Negative", "-F", "Multiplier to scale the negative direction forces by", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("Displacement Scale Factor Positive", "+D", "Multiplier to scale the positive direction displacements by", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("Displacement Scale Factor Negative", "-D", "Multiplier to scale the negative direction displacements by", GH_ParamAccess.item, 1.0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Force Disp Scale Params", "SP", "Force Disp Scale Parameters", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Inputs 2 to 5 fill, in order, the positive and negative force factors and then the
            // positive and negative displacement factors. With nothing connected, all four are
            // 1.0.
            SAPNonInteractingHingeDeformationControl.SAPForceDispScaleParams sp = new SAPNonInteractingHingeDeformationControl.SAPForceDispScaleParams();
            DA.GetData(0, ref sp.mUseYieldForce);
            DA.GetData(1, ref sp.mUseYieldDisplacement);
            DA.GetData(2, ref sp.mFDPosForSF);
            DA.GetData(3, ref sp.mFDNegForSF);
            DA.GetData(4, ref sp.mFDPosDisSF);
            DA.GetData(5, ref sp.mFDNegDisSF);

            DA.SetData(0, new GH_HingeNonInteractDeformScaleParams( sp));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("1D851E8E-3621-4D51-956F-56F67F0E5285"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.htwL; } }
    }
}
