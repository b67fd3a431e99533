/*
 * Builds one structural beam per solution from Grasshopper inputs and outputs it as a
 * GH_StructBeam. SolveInstance reads From first: a curve gives the whole alignment, while an
 * integer, node or point gives only the start, so To must then supply the end. A midpoint of the
 * curve or of the two end points anchors an up point taken from a surface normal, a vector or a
 * point; a node or integer gives an up ID instead. All of these go to pelnoVan.allocateBeam, and
 * each valid beam's ID is stored in mExistData. ClearData hands those IDs to
 * pelnoVan.releaseElement before the next solution.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;
using Grasshopper.Kernel.Parameters;
using System.Windows.Forms;

namespace ZenviNia.GH.Structure
{
    public class ggCreateFrame : ggGHCompStructureElement
    {
        internal static string sName = "Frame";
        internal static string sNickname = "Frame";
        internal static string bhu = nameof(bhu);
        internal static string sHashID = nameof(sHashID);
        /// <summary>
        /// The component name is ComponentPrefix followed by "Frame", and both the nickname and the
        /// category text come from literals here rather than from sName and sNickname.
        /// </summary>
        public ggCreateFrame()
          : base(ggGHConstants.ComponentPrefix + "Frame", "Frame", "Grasshopper wrapper of frame")
        {
        }
        /// <summary>
        /// Quarternary places the component in the fourth group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }

        /// <summary>
        /// SolveInstance reads inputs 0 to 8 by position, so reordering or inserting parameters
        /// means updating every DA.GetData index and the pManager[5] lookup below.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("ID", "ID", "Optional ID specifying non default ID", GH_ParamAccess.item);
            pManager.AddGenericParameter("From", "F", "Curve or geometric primitive defining location of beam,\r\nAlternatively, point, node, node ID or label defining where beam begins", GH_ParamAccess.item);
            pManager.AddGenericParameter("To", "T", "Geometric primitive, node or ID defining where the beam ends", GH_ParamAccess.item);
            pManager.AddGenericParameter("Reference or Z Axis", "A", "Beam local z axis, or value is geometric primitive, node or ID defining a direction from start of beam", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "R", "Rotation angle (degrees) about beam alignment, or g = i x j", GH_ParamAccess.item, 0);
            string[] cardinalHandles = Enum.GetNames(typeof(SAPSect.Cardinal));
            string cardinalUsage = "Cardinal Value, one of:" + ggGHBasic.createOptionString(cardinalHandles);
            pManager.AddIntegerParameter("Cardinal Point", "C", cardinalUsage, GH_ParamAccess.item, 9);
            // Index 5 must be the Cardinal Point parameter just added, so that the enum names
            // attach to the right integer input.
            ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, cardinalHandles);
            pManager.AddTextParameter("Label", "Name", "Beam Name/label (" + ggGHConstants.AppName + ")", GH_ParamAccess.item);
            // The name becomes "First pointAtts" because subHandle is "First point". SolveInstance
            // reads this input at index 7 as a GH_BeamAtts.
            pManager.AddGenericParameter(subHandle + "Atts", "R", "Attributes", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "G", "Guid", GH_ParamAccess.item);
            // From (1) is required. To (2) is optional here but is still needed
            // whenever From is not a curve, otherwise the solve returns with no output.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Frame", "F", "Beam object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                double rotAngle = 0;
                IGH_Goo gFrom = null;
                IGH_Goo gTo = null;
                IGH_Goo gUp = null;
                Point3d pt = Point3d.Unset;
                Point3d other = Point3d.Unset;
                Point3d upPoint = Point3d.Unset;
                // These sentinels change only when the matching input is an integer or a node.
                // With a curve or points they reach allocateBeam unchanged, next to the Unset
                // points or the curve.
                int fromID = -1;
                int toID = -2;
                int upID = -3;
                Curve curve = null;
                int existingID = 0;
                // A missing ID input keeps 0, the default ID.
                DA.GetData(0, ref existingID);
                // If input 7 is empty, a fresh GH_BeamAtts is used. The StructCurveElemAtts built
                // from its Value then receives the cardinal point, name and Guid below.
                GH_BeamAtts gAtts = new GH_BeamAtts();
                DA.GetData(7, ref gAtts);
                StructElem.StructCurveElemAtts atts = new StructElem.StructCurveElemAtts(gAtts.Value);
                Point3d p = new Point3d();
                if (!DA.GetData(1, ref gFrom))
                    return;
                // The curve test runs first, so any input that converts to a curve, a line for
                // example, is used as the full alignment and To is never read. Otherwise the order
                // is integer, then node, then point, and a failed point conversion ends the solve
                // with no output.
                if (!GH_Convert.ToCurve(gFrom, ref curve, GH_Conversion.Both))
                {
                    if (gFrom is GH_Integer)
                        fromID = (gFrom as GH_Integer).Value;
                    else if (gFrom is GH_StructNode)
                        fromID = (gFrom as GH_StructNode).Value.ID;
                    else
                    {
                        if (!GH_Convert.ToPoint3d(gFrom, ref p, GH_Conversion.Both))
                            return;
                        pt = p;
                    }
                }
                // This stays at the origin unless both ends were given as points or From was a
                // curve.
                Point3d midpoint = new Point3d();
                if (curve == null)
                {
                    if (DA.GetData(2, ref gTo))
                    {
                        if (gTo is GH_Integer)
                            toID = (gTo as GH_Integer).Value;
                        else if (gTo is GH_StructNode)
                            toID = (gTo as GH_StructNode).Value.ID;
                        else
                        {
                            if (!GH_Convert.ToPoint3d(gTo, ref p, GH_Conversion.Both))
                                return;
                            other = p;
                        }

                        // Example: From (0,0,0) and To (4,2,6) give a midpoint of (2,1,3).
                        if (pt.IsValid && other.IsValid)
                            midpoint = new Point3d((pt.X + other.X) / 2, (pt.Y + other.Y) / 2, (pt.Z + other.Z) / 2);
                    }
                    else
                        return;
                }
                else
                {
                    // This is the point at the middle of the parameter domain, which for a curve
                    // with non-uniform parameterisation need not lie halfway along its length.
                    Point3d mid = curve.PointAt(curve.Domain.Mid);
                    midpoint = new Point3d(mid.X, mid.Y, mid.Z);
                }
                // The up input is tried in this order: brep or surface, node, vector, point,
                // integer. If none of these conversions succeeds, the solve returns with no
                // output.
                if (DA.GetData(3, ref gUp))
                {
                    Rhino.Geometry.Brep br = null;
                    Surface srf = null;
                    if (!GH_Convert.ToBrep(gUp, ref br, GH_Conversion.Both))
                    {
                        if (GH_Convert.ToSurface(gUp, ref srf, GH_Conversion.Both))
                            br = srf.ToBrep();
                    }
                    if (br != null)
                    {
                        Point3d closest;
                        ComponentIndex ci;
                        double s, t;
                        Vector3d n;
                        // The surface normal at the closest point to the midpoint, scaled by
                        // mScaleToCAD, offsets the midpoint to give upPoint. If no closest point
                        // is found, only a warning is raised and upPoint stays Unset.
                        if (br.ClosestPoint(midpoint, out closest, out ci, out s, out t, 0, out n))
                            upPoint = midpoint + n * SolviFen.SolviFen.mScaleToCAD;
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to locate up point");
                    }
                    else if (gUp is GH_StructNode)
                    {
                        upID = ((gUp as GH_StructNode).Value as IStructObj).ID;
                    }
                    else
                    {
                        // Example: a vector (0,0,5) unitizes to (0,0,1), so upPoint is the
                        // midpoint moved by mScaleToCAD along Z. An invalid vector leaves upPoint
                        // Unset and upID at -3.
                        Vector3d vec = Vector3d.XAxis;
                        if (GH_Convert.ToVector3d(gUp, ref vec, GH_Conversion.Both))
                        {
                            if (vec.IsValid)
                            {
                                vec.Unitize();
                                upPoint = midpoint + vec * SolviFen.SolviFen.mScaleToCAD;
                            }
                        }
                        else if (GH_Convert.ToPoint3d_Primary(gUp, ref p) || GH_Convert.ToPoint3d_Secondary(gUp, ref p))
                            upPoint = p;
                        else if (!GH_Convert.ToInt32(gUp, out upID, GH_Conversion.Both))
                            return;
                    }
                }
                DA.GetData(4, ref rotAngle);
                // The cast replaces CENTROID whenever input 5 delivers a value, and that includes
                // its default of 9.
                SAPSect.Cardinal card = SAPSect.Cardinal.CENTROID;
                int card2 = 9;
                if (DA.GetData(5, ref card2))
                {
                    try { card = (SAPSect.Cardinal)card2; }
                    catch (Exception) { }
                }
                atts.mCardinal = card;
                string handle = "";
                if (DA.GetData(6, ref handle))
                    atts.Name = handle;
                // getGuid supplies the Guid first. Input 8 overrides it only when its text parses,
                // so empty or malformed text keeps the getGuid value.
                atts.mGlobalID = getGuid();

                string gid = "";
                DA.GetData(8, ref gid);
                try { if (Guid.TryParse(gid, out Guid guid)) atts.mGlobalID = guid; }
                catch (Exception) { }
                try
                {
                    // A beam is output and its ID recorded only when the wrapper is valid. An
                    // exception from allocation becomes an error message on the component instead
                    // of ending the solve.
                    GH_StructBeam frm = new GH_StructBeam(pelnoVan.allocateBeam(atts, existingID, fromID, toID, pt, other, curve, upID, upPoint, rotAngle));
                    if (frm.IsValid)
                    {
                        DA.SetData(0, frm);
                        mExistData.Add(frm.Value.ID);
                    }
                }
                catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); }
            }
            catch (Exception e) { Console.WriteLine("Error\r\n" + e.Message + "\r\n" + e.StackTrace); throw e; }
        }
        /// <summary>
        /// Each ID stored by SolveInstance is released, and the list is emptied before the base
        /// clears the outputs.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
            {
                int elemID = mExistData[i];
                pelnoVan.releaseElement(elemID);
            }
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// This Guid identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{CB6D9E5A-6F80-470D-BFA9-3BA401AB24F2}"); } }

        protected override System.Drawing.Bitmap Icon { get { return ggResources.beam; } }
        /// <summary>
        /// This prefixes the attributes input name in RegisterInputParams.
        /// </summary>
        internal static string subHandle = "First point";
    }
}
