/*
 * Creates a link element from a property number and two ends, or from a curve, and outputs it as a
 * GH_StructBeam. An optional reference on input 4 sets pt0 or n2, which are handed to
 * pelnoVan.allocateBeam. The reference can be a Brep or surface, a node, a vector, a point or a
 * node number. Segment count, load division, label and tolerance are packed into
 * StructCurveElemAtts first. As with the cable component, created IDs are held in mExistData and
 * released when the component's data is cleared.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;

using ZenviNia.Ifc;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;

namespace ZenviNia.GH.Structure
{
    public class fensaNoCreateLink : ggGHCompStructureElement
    {
        public fensaNoCreateLink() : base(AuxGH.Gen, AuxGH.Link, "Link two points with prescribed properties") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// Releases every allocated element ID before clearing, so a new solution starts with no
        /// elements left from this component.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseElement(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The loop runs once and adds a single integer property input at index 0.
            for (int i = 0; i < 1; i++)
                pManager.AddIntegerParameter(AuxGH.ProprtyNo, AuxGH.Prop, AuxGH.iSAPProp, GH_ParamAccess.item);
            pManager.AddTextParameter(AuxGH.Label, AuxGH.L, AuxGH.Sting, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(AuxGH.Object, AuxGH.O, AuxGH.dCurveBasePlate, GH_ParamAccess.item);
            for (int i = 0; i < 2; i++)
                pManager.AddGenericParameter(AuxGH.Point, AuxGH.P, AuxGH.dAddRefPoint, GH_ParamAccess.item);
            pManager.AddIntegerParameter(AuxGH.Segments, AuxGH.S, AuxGH.dSegments, GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter(AuxGH.LoadDivision, AuxGH.L, AuxGH.dLoadDivison, GH_ParamAccess.item, 1);
            pManager.AddNumberParameter(AuxGH.Tolerance, AuxGH.T, AuxGH.dTolerence, GH_ParamAccess.item, 0);
            // Inputs 4 (reference), 5 (segments) and 6 (load division) may be left empty. Inputs 5
            // and 6 then keep their default of 1.
            pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(AuxGH.Link, AuxGH.L, AuxGH.dSAPLink, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string sLabel = "";
            // Both default to 1. Input 5 is read into m and input 6 into n, and both are passed
            // on.
            int n = 1, m = 1;
            double tol = 0;
            // Color.Empty is the colour passed into the element attributes.
            GH_Colour gc = new GH_Colour(System.Drawing.Color.Empty);
            DA.GetData(1, ref sLabel);
            DA.GetData(5, ref m);
            DA.GetData(6, ref n);
            DA.GetData(7, ref tol);
            // The attributes are built before the property number is checked, and they take
            // whatever label, counts and tolerance were read above.
            StructElem.StructCurveElemAtts data = new StructElem.StructCurveElemAtts(m, sLabel, gc.Value, false, n, tol);
            int prop = 0;
            IGH_Goo ghCurve = null, ghPoint1 = null, ghPoint2 = null;
            Point3d pt1 = Point3d.Unset, pt2 = Point3d.Unset, pt0 = Point3d.Unset;

            // These defaults remain when an end or the reference is given as a point, curve,
            // vector or surface rather than a node.
            int n0 = -1, n1 = -2, n2 = -3;
            Curve c = null;
            if (DA.GetData(0, ref prop))
            {
                string sExisting = "";
                DA.GetData(1, ref sExisting);
                Point3d pt = new Point3d();
                if (DA.GetData(2, ref ghCurve))
                {
                    if (!GH_Convert.ToCurve(ghCurve, ref c, GH_Conversion.Both))
                    {
                        if (ghCurve is GH_Integer)
                            n0 = ((GH_Integer)ghCurve).Value;
                        else if (ghCurve is GH_StructNode)
                            n0 = ((GH_StructNode)ghCurve).Value.ID;
                        else if (GH_Convert.ToPoint3d(ghCurve, ref pt, GH_Conversion.Both))
                            pt1 = pt;
                        else
                            return;
                    }
                }
                else
                    return;
                // node1 is the midpoint used to place the reference point. It stays at the origin
                // unless both ends are points or a curve is given. For example, ends (0,0,0) and
                // (4,2,0) give (2,1,0).
                Point3d node1 = new Point3d();
                if (c==null)
                {
                    if (DA.GetData(3, ref ghPoint1))
                    {
                        if (ghPoint1 is GH_Integer)
                            n1 = ((GH_Integer)ghPoint1).Value;
                        else if (ghPoint1 is GH_StructNode)
                            n1 = ((GH_StructNode)ghPoint1).Value.ID;
                        else if (GH_Convert.ToPoint3d(ghPoint1, ref pt, GH_Conversion.Both))
                            pt2 = pt;
                        else
                            return;

                        if (pt1.IsValid && pt2.IsValid)
                            node1 = new Point3d((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2, (pt1.Z + pt2.Z) / 2);
                    }
                    else
                        return;
                }
                else
                {
                    // This uses the middle of the parameter domain, not of the length. A domain of
                    // [0,10] evaluates at t = 5.
                    node1 = c.PointAt(c.Domain.Mid);
                    node1 = new Point3d(node1.X, node1.Y, node1.Z);
                }
                if (DA.GetData(4, ref ghPoint2))
                {
                    Brep br = null;
                    Surface sf = null;
                    // A Brep is tried first. If that fails, a surface is converted to a Brep so
                    // both are handled by the same closest-point call.
                    if (!GH_Convert.ToBrep(ghPoint2, ref br, GH_Conversion.Both))
                    {
                        if (GH_Convert.ToSurface(ghPoint2, ref sf, GH_Conversion.Both))
                            br = sf.ToBrep();
                    }
                    if (br != null)
                    {
                        // A maximum distance of 0 means no distance limit in RhinoCommon. pt0 is
                        // then placed from node1 along the surface normal at the closest point,
                        // scaled by mScaleToCAD.
                        if (br.ClosestPoint(node1, out Point3d cp, out ComponentIndex ci, out double u, out double v, 0, out Vector3d normal))
                        {
                            pt0 = node1 + normal * ZenviNia.SolviFen.SolviFen.mScaleToCAD;
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Couldn't find closest point for continuous beam end");
                    }
                    else if (ghPoint2 is IStructNode)
                        n2 = ((IStructNode)ghPoint2).ID;
                    else
                    {
                        // A vector is tried before a point. After Unitize, a vector (0,0,5)
                        // becomes (0,0,1), so pt0 lies one mScaleToCAD unit above node1.
                        Vector3d vec = Vector3d.XAxis;
                        if (GH_Convert.ToVector3d(ghPoint2, ref vec, GH_Conversion.Both))
                        {
                            if (vec.IsValid)
                            {
                                vec.Unitize();
                                pt0 = node1 + vec * ZenviNia.SolviFen.SolviFen.mScaleToCAD;
                            }
                        }
                        else if (GH_Convert.ToPoint3d_Primary(ghPoint2, ref pt) || GH_Convert.ToPoint3d_Secondary(ghPoint2, ref pt))
                            pt0 = pt;
                        else if (!GH_Convert.ToInt32(ghPoint2, out n2, GH_Conversion.Both))
                            return;
                    }
                }

                // Only valid results are output and have their IDs recorded for ClearData.
                GH_StructBeam build = new GH_StructBeam(pelnoVan.allocateBeam(data, prop, n0, n1, pt1, pt2, c, n2, pt0, 0));
                if (build.IsValid)
                {
                    DA.SetData(0, build);
                    mExistData.Add(build.Value.ID);
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("4d1868d6-0f3f-42e9-8060-8d50b8e94d9c"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.icon_SAPCreateLink;
            }
        }
    }
}
