/*
 * Grasshopper component, hidden from the toolbar, that builds one beam per solution and outputs it
 * as a GH_StructBeam. From is read first: a curve gives the whole alignment, while an integer,
 * node or point gives only the start, and To then supplies the end. A midpoint of the curve or of
 * the two points anchors an up point derived from a surface normal, a vector or a point; a node or
 * integer gives an up ID instead. pelnoVan.allocateBeam receives everything, mExistData collects
 * each valid beam's ID, and ClearData releases those IDs through pelnoVan.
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
    public class ggCreateFrameSS_OBSOLETE : ggGHCompStructureElement
    {
        public ggCreateFrameSS_OBSOLETE()
          : base(ggGHConstants.ComponentPrefix + "FrameSS", "Frame", "Grasshopper wrapper of frame (obsolete)")
        {
        }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// SolveInstance reads these eight inputs by position, so their order must match the
        /// GetData indices and the pManager[5] lookup.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("ID", "ID", "Optional ID specifying non default ID", GH_ParamAccess.item);
            pManager.AddGenericParameter("From", "F", "Geometric primitive, node or ID defining where the beam begins", GH_ParamAccess.item);
            pManager.AddGenericParameter("To", "T", "Geometric primitive, node or ID defining where the beam ends", GH_ParamAccess.item);
            pManager.AddGenericParameter("Reference or Z Axis", "A", "Beam local z axis, or value is geometric primitive, node or ID defining a direction from start of beam", GH_ParamAccess.item);
            pManager.AddNumberParameter("Rotation", "R", "Rotation angle (degrees) about beam alignment, or g = i x j", GH_ParamAccess.item, 0);
            string[] cardinalHandles = Enum.GetNames(typeof(SAPSect.Cardinal));
            string cardinalUsage = "Cardinal Value, one of:" + ggGHBasic.createOptionString(cardinalHandles);
            pManager.AddIntegerParameter("Cardinal Point", "C", cardinalUsage, GH_ParamAccess.item, 9);
            // Index 5 has to be the Cardinal Point input just added, so that the enum names attach
            // to it.
            ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, cardinalHandles);
            pManager.AddTextParameter("Label", "L", "Beam Name/label (" + ggGHConstants.AppName + ")", GH_ParamAccess.item);
            // The name becomes "First pointAtts". This input is read at index 7 as a GH_BeamAtts.
            pManager.AddGenericParameter(subHandle + "Atts", "R", "Attributes", GH_ParamAccess.item);
            // Every input except From (1) is optional. To is still needed whenever From
            // is not a curve.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Beam", "B", "Beam object", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double rotAngle = 0;
            IGH_Goo gFrom = null;
            IGH_Goo gTo = null;
            IGH_Goo gUp = null;
            Point3d pt = Point3d.Unset;
            Point3d other = Point3d.Unset;
            Point3d upPoint = Point3d.Unset;
            // These sentinels change only when the matching input is an integer or a node.
            // Otherwise they reach allocateBeam unchanged.
            int fromID = -1;
            int toID = -2;
            int upID = -3;
            Curve curve = null;
            int existingID = 0;
            DA.GetData(0, ref existingID);
            // If input 7 is empty, a fresh GH_BeamAtts is used, and its Value seeds the
            // StructCurveElemAtts that later steps fill.
            GH_BeamAtts gAtts = new GH_BeamAtts();
            DA.GetData(7, ref gAtts);
            StructElem.StructCurveElemAtts atts = new StructElem.StructCurveElemAtts(gAtts.Value);
            Point3d p = new Point3d();
            if (!DA.GetData(1, ref gFrom))
                return;
            // A curve is checked before anything else, so a curve input ignores To entirely.
            // Otherwise the order is integer, then node, then point, and a failed point conversion
            // returns with no output.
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
            // This stays at the origin unless both ends are points or From is a curve.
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

                    // Example: From (1,1,0) and To (3,5,0) give a midpoint of (2,3,0).
                    if (pt.IsValid && other.IsValid)
                        midpoint = new Point3d((pt.X + other.X) / 2, (pt.Y + other.Y) / 2, (pt.Z + other.Z) / 2);
                }
                else
                    return;
            }
            else
            {
                // The point sits at the middle of the curve's parameter domain.
                Point3d mid = curve.PointAt(curve.Domain.Mid);
                midpoint = new Point3d(mid.X, mid.Y, mid.Z);
            }
            // The up input is tried as brep or surface, node, vector, point, then integer. If none
            // of these works, the solve returns with no output.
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
                    // The surface normal at the point closest to the midpoint, scaled by
                    // mScaleToCAD, sets upPoint. If that fails, only a warning is raised.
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
                    // Example: a vector (3,0,4) unitizes to (0.6,0,0.8), and the midpoint is
                    // offset by it times mScaleToCAD. An invalid vector leaves upPoint Unset.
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
            SAPSect.Cardinal card = SAPSect.Cardinal.CENTROID;
            // The cast replaces CENTROID whenever input 5 delivers a value, including its default
            // of 9.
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
            // The Guid always comes from getGuid, because no Guid input is registered.
            atts.mGlobalID = getGuid();
            try
            {
                // The beam is output and its ID recorded only when the wrapper is valid.
                // Allocation exceptions become an error message on the component.
                GH_StructBeam frm = new GH_StructBeam(pelnoVan.allocateBeam(atts, existingID, fromID, toID, pt, other, curve, upID, upPoint, rotAngle));
                if (frm.IsValid)
                {
                    DA.SetData(0, frm);
                    mExistData.Add(frm.Value.ID);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); }
        }
        /// <summary>
        /// Every recorded ID is released before the list is cleared and the base clears the
        /// outputs.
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
        /// This Guid is the component's identity in saved definitions and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{FC03088B-4848-484B-9D69-835B9BB449B1}"); } }

        protected override System.Drawing.Bitmap Icon { get { return ggResources.beam; } }
        internal static string subHandle = "First point";
    }
}
