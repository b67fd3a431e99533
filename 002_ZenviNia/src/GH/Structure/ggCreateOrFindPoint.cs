/*
 * Grasshopper components for structural nodes. ggCreateOrFindPoint takes a point, an optional
 * attribute bundle and a tolerance, and hands them to pelnoVan.allocateNode. ggPointAtts and its
 * hidden legacy twin build that StructNodeAttributes bundle, wrapped as GH_NodeAtts.
 * ggDeconstructPoint and ggDeconstructRestraint take a node apart again, and ggTransformStructure
 * applies a transform to a beam or a node. IDs obtained from pelnoVan are stored in per-instance
 * lists during SolveInstance, and the ClearData overrides release them before base.ClearData runs,
 * so each Add must stay matched to a release.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.SolviFen;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.GUI;
using System.Windows.Forms;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Gets its node from pelnoVan.allocateNode, passing the point, the attributes, their plane,
    /// low ID, merge mode and a matching tolerance. It outputs the result as GH_StructNode and
    /// records the ID so ClearData can release it.
    /// </summary>
    public class ggCreateOrFindPoint : ggGHCompStructureElement, ggGHFirstSolve
    {
        /// <summary>
        /// ID "PT" is also used by ggPointAtts and ggPointAtts_OBSOLETE to build their names and
        /// descriptions, so changing it renames those components too.
        /// </summary>
        internal static string ID = "PT";
        internal static string ObsoleteString = nameof(ObsoleteString);
        public ggCreateOrFindPoint() : base(ggGHConstants.ComponentPrefix + "Create or find " + ID, "Find " + ID, "ZenviNia " + ID) { }
        public ggCreateOrFindPoint(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Any exception during registration is written to the console and swallowed, so only
            // the parameters added before the failing call stay registered.
            try
            {
                pManager.AddPointParameter("Point", "P", "Point of " + ID, GH_ParamAccess.item );
                // Input 1 is optional so that a bare point is enough; SolveInstance then falls
                // back to low ID 1, merge 0 and Plane.Unset.
                pManager.AddGenericParameter(ID + " Attributes", "Att", "Optional ZenviNia Attributes of " + ID, GH_ParamAccess.item ); pManager[1].Optional = true;
                // This default is computed once, when the inputs are registered, from mScaleToCAD
                // as it is at that moment; for example, a scale of 1000 gives a default of 1.0.
                double tol = 1e-3 * ZenviNia.SolviFen.SolviFen.mScaleToCAD;
                pManager.AddNumberParameter("Tolerance", "Tol", "Base Tolerance for matching points", GH_ParamAccess.item, tol);
            }
            catch (Exception ex) { Console.WriteLine(ex.Message + "\n" + ex.StackTrace); }
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Node", "PT", "ZenviNia Node(s)", GH_ParamAccess.item); }
        /// <summary>
        /// Each node ID recorded by earlier solves is released through pelnoVan.releaseNode and the
        /// list is emptied before base.ClearData, so each allocation in SolveInstance is matched by
        /// one release here.
        /// </summary>
        public override void ClearData() { foreach (int id in mExistData) ZenviNia.pelnoVan.releaseNode(id); mExistData.Clear(); base.ClearData(); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Point geoPoint = null;
            try
            {
                // With a missing or invalid point, nothing is output and the attribute and
                // tolerance inputs are never read.
                if (DA.GetData(0, ref geoPoint) && geoPoint.IsValid)
                {
                    GH_NodeAtts ghNodeAtts = null;
                    StructNodeAttributes atts = null;
                    // These defaults stand when no attributes arrive: low ID 1 and merge 0.
                    int lowID = 1, merge = 0;
                    if (DA.GetData(1, ref ghNodeAtts))
                    {
                        atts = ghNodeAtts.Value;
                        lowID = atts.mLowID;
                    }
                    double tol = 0;
                    DA.GetData(2, ref tol);
                    // A tolerance within 1e-7 of zero counts as unset and becomes half the
                    // registration default; with a scale of 1000 that gives 0.5. A negative value
                    // farther from zero passes through unchanged.
                    if (Math.Abs(tol) < 1e-7)
                        tol = 0.5e-3 * ZenviNia.SolviFen.SolviFen.mScaleToCAD;
                    Plane pln = Plane.Unset;
                    if (atts != null)
                    {
                        merge = atts.mMerge;
                        pln = atts.mPlane;
                    }
                    // The ID is recorded only after allocateNode returns. If allocateNode throws,
                    // the exception is rethrown and nothing is added to mExistData.
                    GH_StructNode node = new GH_StructNode(ZenviNia.pelnoVan.allocateNode(geoPoint.Value, atts, pln, lowID, merge, tol, true));
                    mExistData.Add(node.Value.ID);
                    DA.SetData(0, node);
                }
            }
            catch (Exception ex) { throw ex; }
        }
        public override Guid ComponentGuid { get { return new Guid("373D09B7-7FC1-4F1E-87B0-32FB11B32CF0"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tho_16x16; } }
    }
    
    /// <summary>
    /// Builds a StructNodeAttributes bundle from up to eight optional inputs and outputs it as
    /// GH_NodeAtts, ready for the Att input of ggCreateOrFindPoint.
    /// </summary>
    public class ggPointAtts : ggGHCompStructureAttributePoint
    {
        public ggPointAtts() : base(ggGHConstants.ComponentPrefix + ggCreateOrFindPoint.ID + " Attributes", "Att", "ZenviNia " + ggCreateOrFindPoint.ID + " Attributes") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Node", GH_ParamAccess.item, "");
            pManager.AddPlaneParameter("Plane", "Pln", "Plane", GH_ParamAccess.item, Plane.Unset);
            // The restraint parameter is seeded with a fresh GH_NodeRestraint as persistent data,
            // so an unconnected Res input can still supply a restraint object.
            ggParamNodeRestraint ghParam = new ggParamNodeRestraint(); ghParam.SetPersistentData(new GH_NodeRestraint()); pManager.AddParameter(ghParam, "Restraint", "Res", "Restraint", GH_ParamAccess.item );
            pManager.AddGenericParameter("Stiffness", "K", "Node Stiffness [FT]/[FT]", GH_ParamAccess.item);
                
            pManager.AddBooleanParameter("Local Support", "LSup", "Align stiffness to Global Axes if True", GH_ParamAccess.item );
            pManager.AddGenericParameter("Point Mass", "M", "Point Mass", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Low ID", "LID", "Low ID", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Merge", "M", "Merge", GH_ParamAccess.item, 0);
            // The loop bound must equal the number of inputs added above. SolveInstance reads by
            // index in this registration order: Name, Plane, Restraint, Stiffness, Local Support,
            // Point Mass, Low ID, Merge.
            for (int i = 0; i < 8; i++)
                pManager[i].Optional = true;
            pManager.HideParameter(2);
            pManager.HideParameter(6);
            pManager.HideParameter(7);

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggCreateOrFindPoint.ID + " Attributes", "Att", "ZenviNia Attributes of " + ggCreateOrFindPoint.ID, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String ghName = new GH_String("");
            StructNodeAttributes atts = new StructNodeAttributes();
            // anyValid records whether any input that shapes the attributes was supplied; together
            // with a non-default low ID or merge, it decides whether anything is output.
            bool anyValid = false;
            if (DA.GetData(0, ref ghName))
            { anyValid = true; atts.Name = ghName.Value; }
            GH_NodeRestraint grRes = null;
            if (DA.GetData(2, ref grRes))
            { anyValid = true; atts.Restraint = grRes.Value; }
            GH_NodeSupport grStiff = null;
            if (DA.GetData(3, ref grStiff))
            { anyValid = true; atts.SupportStiffness = grStiff.Value; }
            bool local = false;
            // Local Support only overwrites mLocalAxisSupport when the input yields a value;
            // otherwise the value set by the StructNodeAttributes constructor stays.
            if (DA.GetData(4, ref local)) { atts.mLocalAxisSupport = local; anyValid = true; }
            Plane plane = Plane.Unset;
            // Plane is read last but sits at index 1, because indices follow registration order
            // rather than the order of reading.
            if (DA.GetData(1, ref plane)) { atts.mPlane = plane; anyValid = true; }

            // A point mass alone does not set anyValid, so if it is the only input and low ID and
            // merge keep their defaults, the component outputs nothing.
            GH_PointMass grMass = null;
            if (DA.GetData(5, ref grMass))
                atts.PointMass = grMass.Value;
            // The wrappers start at 1 and 0 and keep those values when GetData finds nothing,
            // which matches the registered defaults.
            GH_Integer ghLowID = new GH_Integer(1), ghMerge = new GH_Integer(0); DA.GetData(6, ref ghLowID); atts.mLowID = ghLowID.Value; DA.GetData(7, ref ghMerge); atts.mMerge = ghMerge.Value;
            // For example, if only Low ID = 5 is given, anyValid stays false but mLowID != 1, so a
            // bundle is still output.
            if (anyValid || atts.mLowID != 1 || atts.mMerge != 0)
                DA.SetData(0, new GH_NodeAtts(atts));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("aea23160-cddb-475b-85e8-38b49c8da9a9"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tho_nax_16x16; } }
    }

    /// <summary>
    /// Hidden variant with seven inputs in a different order and no Local Support input: Name,
    /// Restraint, Stiffness, Plane, Point Mass, Low ID, Merge. It fills StructNodeAttributes with
    /// the same rules as ggPointAtts and has its own ComponentGuid.
    /// </summary>
    public class ggPointAtts_OBSOLETE : ggGHCompStructureAttributePoint
    {
        public ggPointAtts_OBSOLETE() : base(ggGHConstants.ComponentPrefix + ggCreateOrFindPoint.ID + " Attributes", "Att", "Legacy " + ggCreateOrFindPoint.ID + " Attributes") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Node", GH_ParamAccess.item, "");
            ggParamNodeRestraint ghParam = new ggParamNodeRestraint();
            ghParam.SetPersistentData(new GH_NodeRestraint());
            pManager.AddParameter(ghParam, "Restraint", "Res", "Restraint", GH_ParamAccess.item);
            pManager.AddGenericParameter("Stiffness", "K", "Node Stiffness [FT]/[FT]", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Pln", "Plane", GH_ParamAccess.item, Plane.Unset);
            pManager.AddGenericParameter("Point Mass", "M", "Point Mass", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Low ID", "LID", "Low ID", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Merge", "M", "Merge", GH_ParamAccess.item, 0);
            // The bound of 7 matches the seven inputs registered above, all of them optional.
            for (int i = 0; i < 7; i++)
                pManager[i].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggCreateOrFindPoint.ID + " Attributes", "Att", "ZenviNia Attributes of " + ggCreateOrFindPoint.ID, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String ghName = new GH_String("");
            StructNodeAttributes atts = new StructNodeAttributes();
            bool anyValid = false;
            if (DA.GetData(0, ref ghName))
            { anyValid = true; atts.Name = ghName.Value; }
            GH_NodeRestraint grRes = null;
            if (DA.GetData(1, ref grRes))
            { anyValid = true; atts.Restraint = grRes.Value; }
            GH_NodeSupport grStiff = null;
            if (DA.GetData(2, ref grStiff))
            { anyValid = true; atts.SupportStiffness = grStiff.Value; }
            GH_Plane plane = null;
            // The plane arrives here as a GH_Plane wrapper instead of a Plane struct and is
            // unwrapped into the same mPlane field.
            if (DA.GetData(3, ref plane))
            { atts.mPlane = plane.Value; anyValid = true; }
            GH_PointMass grMass = null;
            if (DA.GetData(4, ref grMass))
                atts.PointMass = grMass.Value;
            GH_Integer ghLowID = new GH_Integer(1), ghMerge = new GH_Integer(0); DA.GetData(5, ref ghLowID); atts.mLowID = ghLowID.Value; DA.GetData(6, ref ghMerge); atts.mMerge = ghMerge.Value;
            // The output rule is the same as in ggPointAtts: any shaping input, a low ID other
            // than 1 or a merge other than 0.
            if (anyValid || atts.mLowID != 1 || atts.mMerge != 0)
                DA.SetData(0, new GH_NodeAtts(atts));
        }
        public override bool Write(GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("5fff18f3-c043-42b5-a6b6-37eb137777a1"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tho_nax_16x16; } }
    }
    /// <summary>
    /// Passes the incoming node through and exposes its restraint as a separate output.
    /// </summary>
    public class ggDeconstructPoint : ggGHCompStructureElement
    {
        public ggDeconstructPoint() : base(ggGHConstants.ComponentPrefix + "Deconstruct Node", "Node", "ZenviNia Node") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("Node", "PT", "ZenviNia Node(s), if List then attempts to merge into single Node", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Node[PT]", "PT", "ZenviNia Node", GH_ParamAccess.item);
            pManager.AddGenericParameter("Node Restraint", "Res", "Node Restraints", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructNode ggNode = null;
            try
            {
                if (DA.GetData(0, ref ggNode))
                {
                    // The first output is taken from the wrapper's Node member, not from its
                    // Value.
                    DA.SetData(0, ggNode.Node);
                    ZenviNia.Structure.StructNodeRestraint res = ggNode.Value.Restraint;
                    // Nodes without a restraint leave the second output empty and raise no error.
                    if (res != null)
                        DA.SetData(1, new GH_NodeRestraint(res));
                }
            }
            catch (Exception ex) { throw ex; }
        }
        public override Guid ComponentGuid { get { return new Guid("F6A126B0-93DA-4A98-92A1-8E10E20478AE"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tho_16x16; } }
    }
    /// <summary>
    /// Splits a StructNodeRestraint into six boolean outputs indexed X, Y, Z, XX, YY, ZZ.
    /// </summary>
    public class ggDeconstructRestraint : ggGHCompStructureElement
    {
        public ggDeconstructRestraint() : base(ggGHConstants.ComponentPrefix + "Node Restraint Properties", "Restraints", "ZenviNia Node Restraints") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { pManager.AddGenericParameter("Node Restraint", "Res", "ZenviNia Node Restraint(s)", GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("X", "X", "Restraint in X-translation if true", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Y", "Y", "Restraint in Y-translation if true", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Z", "Z", "Restraint in Z-translation if true", GH_ParamAccess.item);
            pManager.AddBooleanParameter("XX", "XX", "Restraint in X-translation if true", GH_ParamAccess.item);
            pManager.AddBooleanParameter("YY", "YY", "Restraint in Y-rotation if true", GH_ParamAccess.item);
            pManager.AddBooleanParameter("ZZ", "ZZ", "Restraint in X-rotation if true", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_NodeRestraint ghRestraint = null;
            try
            {
                if (DA.GetData(0, ref ghRestraint))
                {
                    ZenviNia.Structure.StructNodeRestraint restraint = ghRestraint.Value;
                    // Each SetData index must match the registration order above; reordering
                    // either side would send each flag to the wrong output.
                    DA.SetData(0, restraint.X);
                    DA.SetData(1, restraint.Y);
                    DA.SetData(2, restraint.Z);
                    DA.SetData(3, restraint.XX);
                    DA.SetData(4, restraint.YY);
                    DA.SetData(5, restraint.ZZ);
                }
            }
            catch (Exception ex) { throw ex; }
        }
        public override Guid ComponentGuid { get { return new Guid("2591C191-F249-4DCC-8562-11D4A0ABB088"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tho_16x16; } }
    }
    /// <summary>
    /// Applies a transform to a beam or a node through pelnoVan and outputs the resulting element.
    /// </summary>
    public class ggTransformStructure : ggGHCompStructureElement
    {
        /// <summary>
        /// Holds the IDs of beams created by TransformBeam; transformed nodes are recorded in the
        /// inherited mExistData instead.
        /// </summary>
        private List<int> invalidData = new List<int>();
        public ggTransformStructure() : base(ggGHConstants.ComponentPrefix + "Transform Structure", "Xform", "Transform Structure") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        public override void ClearData()
        {
            // Each beam ID recorded by earlier solves is released through pelnoVan.releaseElement,
            // before the list is cleared and base.ClearData runs.
            for (int i = 0; i < invalidData.Count; i++)
            {
                int id = invalidData[i];
                pelnoVan.releaseElement(id);
            }
            invalidData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTransformParameter("Transform", "X", "Transformation Matrix", GH_ParamAccess.item);
            pManager.AddGenericParameter("Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Low ID", "LID", "Low ID forced on transformed element", GH_ParamAccess.item, 1);
            // Merge defaults to 1 here, unlike the 0 used when creating points.
            pManager.AddIntegerParameter("Merge", "M", "Merge option", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Element", "E", "Element", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Transform ghTransform = null;
            int lowID = 1, merge = 1;
            // 0.0001 is used only when there is no active Rhino document. Otherwise the model's
            // absolute tolerance is multiplied by mScaleFromCAD; for example, 0.01 with a factor
            // of 0.001 gives 1e-5.
            double tol = 0.0001;
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc != null) tol = doc.ModelAbsoluteTolerance * ZenviNia.SolviFen.SolviFen.mScaleFromCAD;
            // Without a transform, low ID, merge and structure are never read and nothing is
            // output.
            if (DA.GetData(0, ref ghTransform))
            {
                DA.GetData(2, ref lowID);
                DA.GetData(3, ref merge);
                IGH_GeometricGoo ghBase = null;
                if (DA.GetData(1, ref ghBase))
                {
                    // A beam is tested first. Any other input that is not a GH_StructNode is ignored and
                    // gives no output.
                    GH_StructBeam ghBeam = ghBase as GH_StructBeam;
                    if (ghBeam != null)
                    {
                        // The beam path passes both the low ID and the merge mode, together with
                        // the tolerance worked out above.
                        IStructBeam beam = ZenviNia.pelnoVan.TransformBeam(ghBeam.Value.ID, lowID, merge, 0, ghTransform.Value, tol);
                        // A null result leaves the output empty and records no ID to release.
                        if (beam != null)
                        {
                            DA.SetData(0, new GH_StructBeam(beam));
                            invalidData.Add(beam.ID);
                        }
                    }
                    else
                    {
                        GH_StructNode ghNode = ghBase as GH_StructNode;
                        if (ghNode != null)
                        {
                            // The node path uses merge and tolerance but not the low ID, and it
                            // outputs the result without a null check.
                            StructNode node = ZenviNia.pelnoVan.TransformNode(ghNode.Value, merge, ghTransform.Value, tol);
                            DA.SetData(0, new GH_StructNode(node));
                            mExistData.Add(node.ID);
                        }
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("9CBD8ED2-228F-4BB6-8608-F921B263BC8E"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.tho; } }
    }
}
