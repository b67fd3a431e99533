/*
 * Builds one tendon beam element per solve and passes every input to pelnoVan.allocateTendon. The
 * inputs are a section, two ends or a curve, an orientation reference, a friction factor, layout
 * points and attributes. Input 1 is first tried as a curve; if that works, input 2 is never read
 * and the midpoint is taken at the curve's mid-domain. Otherwise inputs 1 and 2 each become a node
 * ID or a point. Input 3 is then resolved against that midpoint into an offset point or a
 * reference node ID. Each created element ID is kept in mExistData so that ClearData can release
 * it through pelnoVan.releaseElement.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;
namespace ZenviNia.GH.Structure
{
    public class fensaNoCreateTendon : ggGHCompStructureElement
    {
        public fensaNoCreateTendon()
          : base("gg Structure Tendon " + ggGlobal.SAP + ": Create", "Tendon Create", "Create SAP Beam object of type Tendon")
        {
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Section", "Sec", "Prestree Section", GH_ParamAccess.item);
            pManager.AddGenericParameter("I", "I", "First point.\nUse wildcard '*' for end connectivity - see tooltip", GH_ParamAccess.item);
            pManager.AddGenericParameter("J", "J", "Second point.\nUse wildcard '*' for end connectivity - see tooltip", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile", "C", "Line or Arc: Specify this instead of I and J when defining a curved tendon.\nNo check performed to confirm the connectvity is consistent with I and J points.\nProfile line will be modified to ensure tangency to torsionalAxis", GH_ParamAccess.item);
            // The NaN default means GetData at index 4 yields NaN when nothing is connected, and
            // that value reaches allocateTendon unchanged.
            pManager.AddNumberParameter("Factor", "F", "Curvature friction coefficient : default value 0.0125 typical values are 0.0050–0.0250 per radian", GH_ParamAccess.item, double.NaN);
            pManager.AddGenericParameter("Tendon Data", "TL", "Tendon Layout Definition List", GH_ParamAccess.list);
            pManager.AddGenericParameter("Attributes", "Att", "Attributes", GH_ParamAccess.item);
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Tendon", "G", "Tendon", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double factor = 0;
            // Distinct negative values that are passed to allocateTendon as they are when an end
            // or the reference is not given as an ID.
            int start = -1, end = -2, reference = -3;
            Curve c = null;
            Point3d pt = Point3d.Unset, final = Point3d.Unset, offsetPt = Point3d.Unset;
            GH_StructPropSec sec = null;
            if (!DA.GetData(0, ref sec))
                return;
            Point3d converted = new Point3d();
            IGH_Goo II = null;
            if (!DA.GetData(1, ref II))
                return;
            if (!GH_Convert.ToCurve(II, ref c, GH_Conversion.Both))
            {
                if (II is GH_Integer)
                    start = (II as GH_Integer).Value;
                else if (II is GH_StructNode)
                    start = (II as GH_StructNode).Value.ID;
                else if (GH_Convert.ToPoint3d(II, ref converted, GH_Conversion.Both))
                    pt = converted;
                else
                    return;
            }
            // mid stays at the origin when either end is an ID, because the average is only taken
            // when both ends are points; for ends (0,0,0) and (4,2,6) it is (2,1,3).
            Point3d mid = new Point3d();
            if (c == null)
            {
                IGH_Goo JJ = null;
                if (!DA.GetData(2, ref JJ))
                    return;
                if (JJ is GH_Integer)
                    end = (JJ as GH_Integer).Value;
                else if (JJ is GH_StructNode)
                    end = (JJ as GH_StructNode).Value.ID;
                else if (GH_Convert.ToPoint3d(JJ, ref converted, GH_Conversion.Both))
                    final = converted;
                else
                    return;
                if (pt.IsValid && final.IsValid)
                    mid = new Point3d((pt.X + final.X) / 2, (pt.Y + final.Y) / 2, (pt.Z + final.Z) / 2);
            }
            else
                mid = c.PointAt(c.Domain.Mid);

            IGH_Goo axis = null;
            // Input 3 is read as the orientation reference and tried as a Brep, then a surface, a
            // structure node, a vector, and finally a point or integer.
            if (DA.GetData(3, ref axis))
            {
                Brep brep = null;
                Surface surface = null;
                // Surface conversion is attempted only when Brep conversion fails, and the surface
                // is then wrapped as a Brep so both share the closest-point path.
                if (!GH_Convert.ToBrep(axis, ref brep, GH_Conversion.Both) && GH_Convert.ToSurface(axis, ref surface, GH_Conversion.Both))
                    brep = surface.ToBrep();
                if (brep != null)
                {
                    Point3d closest;
                    ComponentIndex ci;
                    double s, t;
                    Vector3d normal;
                    // A maximum distance of 0 lets ClosestPoint search without limit; the offset
                    // point is mid moved along the surface normal at the closest point, scaled by
                    // mScaleToCAD.
                    if (brep.ClosestPoint(mid, out closest, out ci, out s, out t, 0, out normal))
                        offsetPt = mid + normal * SolviFen.SolviFen.mScaleToCAD;
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Closest point on reference surface not found");
                }
                else if (axis is IStructNode)
                    reference = (axis as IStructNode).ID;
                else
                {
                    Vector3d retV = Vector3d.XAxis;
                    if (GH_Convert.ToVector3d(axis, ref retV, GH_Conversion.Both))
                    {
                        if (retV.IsValid)
                        {
                            // The vector is normalised first so the offset from mid depends on
                            // mScaleToCAD and not on the input's length.
                            retV.Unitize();
                            offsetPt = mid + retV * SolviFen.SolviFen.mScaleToCAD;
                        }
                    }
                    else
                    {
                        // Point conversions are tried before the integer one, so a value readable
                        // as both is taken as a point; if only the integer succeeds, offsetPt
                        // stays Unset.
                        bool isPoint = GH_Convert.ToPoint3d_Primary(axis, ref converted) || GH_Convert.ToPoint3d_Secondary(axis, ref converted);
                        if (!isPoint && !GH_Convert.ToInt32(axis, out reference, GH_Conversion.Both))
                            return;
                        if (isPoint)
                            offsetPt = converted;
                    }
                }
            }
            DA.GetData(4, ref factor);

            List<GH_TendonLayoutPoint> ghList = new List<GH_TendonLayoutPoint>();
            List<SAPTendonLayoutPoint> layoutPts = null;
            // layoutPts stays null unless the list is read, so allocateTendon then receives null
            // rather than an empty list.
            if (DA.GetDataList(5, ghList))
                layoutPts = ghList.ConvertAll(lp => lp.Value);

            // A fresh GH_TendonAtts is the fallback when input 6 is empty; its value is copied
            // into a new SAPTendonAtts, which gets a new global ID on every solve.
            GH_TendonAtts ghAtts = new GH_TendonAtts();
            DA.GetData(6, ref ghAtts);
            SAPTendonAtts atts = new SAPTendonAtts(ghAtts.Value);
            atts.mGlobalID = getGuid();

            GH_StructBeam x = new GH_StructBeam(pelnoVan.allocateTendon(layoutPts, atts, sec.Value.ID, start, end, pt, final, c, reference, offsetPt, factor));
            // An invalid result leaves the output empty and its ID unrecorded.
            if (!x.IsValid)
                return;

            DA.SetData(0, x);

            // Recording the ID lets ClearData release this element before the next solve.
            mExistData.Add(x.Value.ID);
        }
        /// <summary>
        /// Releases every element created since the last clear, then empties the list so no ID is
        /// released twice, before the base class clears its data.
        /// </summary>
        public override void ClearData()
        {
            foreach (int id in mExistData)
                pelnoVan.releaseElement(id);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{A0CE53F4-ECEF-4284-8CD8-8E2C1973380C}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.template;
            }
        }
    }
}
