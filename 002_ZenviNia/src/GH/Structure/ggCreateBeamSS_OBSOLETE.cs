/*
 * Builds one beam per solution from a mark number, a location curve or two endpoints, an optional
 * orientation input, a rotation angle, a cardinal point and beam attributes. The inputs are read
 * in index order, and several early returns leave the output empty when a required value is
 * missing or cannot be converted. The gathered values go to pelnoVan.allocateBeam. Each valid
 * beam's ID is recorded in mExistData, and ClearData releases every recorded ID through
 * pelnoVan.releaseElement, so elements allocated by one solution are freed before the component's
 * data is cleared.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using System;
using Grasshopper.Kernel.Types;
using System.Linq;
using ZenviNia.Structure;
using ZenviNia.SolviFen;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component that creates a Beam object from referenced nodes, points or curves
    /// </summary>
    public class ggCreateBeamSS_OBSOLETE : ggGHCompStructureElement
    {
        /// <summary>
        /// The constructor to be used
        /// </summary>
        public ggCreateBeamSS_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "SSCreateBeam", "SSCreateBeam", "Creates new Beam object from referenced nodes or points") { }

        /// <summary>
        /// The exposure determines where the component appears in the Grasshopper ribbon
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }

        /// <summary>
        /// Remove all data associated with component
        /// </summary>
        public override void ClearData()
        {
            // Every ID in mExistData was added by a successful SolveInstance. Releasing all of
            // them before the list is cleared keeps pelnoVan from holding elements that no output
            // refers to anymore.
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseElement(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// This function registers all input parameters and hints their nature
        /// </summary>
        /// <param name="pManager">variable referring to the input parameters to be set</param>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            int mark = pManager.AddIntegerParameter("Mark Number", "Mk#", "Assigns a mark number to groups of elements that inherit the same properties, for lists booleans can be used (e.g.[True, False]).", Grasshopper.Kernel.GH_ParamAccess.item);
            int frame = pManager.AddGenericParameter("Location Curve", "Crv", "Curve input which can utilise geometry and structural curves, lines, arcs and polylines", Grasshopper.Kernel.GH_ParamAccess.item);
            int node1 = pManager.AddGenericParameter("Start Node", "StN", "Start node of the beam/column element, you can input lists of structural node or points", Grasshopper.Kernel.GH_ParamAccess.item);
            int node2 = pManager.AddGenericParameter("End Node", "EnN", "End node of the beam/column element or a rotation vector to offset node A from curve, you can input lists of structural node or points or vectors", Grasshopper.Kernel.GH_ParamAccess.item);
                // Inputs 2 and 3 are optional because a curve on input 1 makes a second endpoint
                // unnecessary, and the orientation input is never required.
                pManager[2].Optional = pManager[3].Optional = true;
            int rotate = pManager.AddNumberParameter("End Node Rotation", "RA", "Rotates the local plane around the local Z-axis (from global X-axis to global Y-axis is positive)", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            {
                string[] cardinalOptions = Enum.GetNames(typeof(SAPSect.Cardinal));
                pManager.AddIntegerParameter("Cardinal", "Crd", "How the element is attached to the curve\n" + ggGHBasic.createOptionString(cardinalOptions), Grasshopper.Kernel.GH_ParamAccess.item, 9);
                // pManager[5] is the cardinal parameter added just above; AddNamedValues gives it
                // the SAPSect.Cardinal names, so users can pick a name instead of typing the
                // integer. The default of 9 matches the fallback value in SolveInstance.
                Param_Integer param = (pManager[5] as Param_Integer);
                ggGHBasic.AddNamedValues(param, cardinalOptions);
            }
            pManager.AddGenericParameter(ObsoleteInputPrefix + "Changed Local Axis", "RA", "If Geometry Types (eg Rhino lines) are input then the changed local axis to face the vertical component of the curve (if vertical) or towards global Z but perpendicular to the curve", Grasshopper.Kernel.GH_ParamAccess.item);
            // Rotation (4) has a default of 0 and input 6 is also optional, so neither blocks a
            // solution when it is unconnected.
            pManager[4].Optional = pManager[6].Optional = true;

        }

        /// <summary>
        /// This function registers all output parameters
        /// </summary>
        /// <param name="pManager">variable referring to the output parameters to be set</param>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Frame", "Beam", "New Beam element", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the function where the component algorithm is specified
        /// </summary>
        /// <param name="DA">variable where data can be retrieved from and added to</param>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            double rotate = 0; IGH_Goo node1Goo = null, node2Goo = null;
            Point3d p1 = Point3d.Unset, p2 = Point3d.Unset, vecRot = Point3d.Unset;
            // The ID sentinels are distinct negative values. Each one reaches allocateBeam
            // unchanged when its input supplies a point, a curve or nothing instead of an ID.
            int subIDA = -1, subIDB = -2, subIDRot = -3;
            Curve crv = null;
            int mark = 0;
            if (!DA.GetData<int>(0, ref mark)) return;
            Point3d pTemp = new Point3d();
            if (!DA.GetData(1, ref node1Goo)) return;
            // Input 1 is tried first as a curve, then as an integer ID, then as a structural node
            // whose ID is taken, and last as a point. If none of these conversions succeeds, the
            // method returns without output.
            if (!GH_Convert.ToCurve(node1Goo, ref crv, GH_Conversion.Both))
            {
                if (node1Goo is GH_Integer ghInt) subIDA = (ghInt as GH_Integer).Value;
                else
                {
                    if (node1Goo is GH_StructNode ggNa)
                        subIDA = ggNa.Value.ID;
                    else
                    {
                        if (!GH_Convert.ToPoint3d(node1Goo, ref pTemp, GH_Conversion.Both)) return;
                        p1 = pTemp;
                    }
                }
            }
            Point3d pointOffset = new Point3d();
            // Without a curve, input 2 must supply the second endpoint as an ID, a node or a
            // point; if it is missing, the method returns.
            if (crv == null)
            {
                IGH_Goo endGoo = null;
                if (DA.GetData(2, ref endGoo))
                {
                    if (endGoo is GH_Integer ghInt) subIDB = (ghInt as GH_Integer).Value;
                    else
                    {
                        if (endGoo is GH_StructNode ggNb)
                            subIDB = ggNb.Value.ID;
                        else
                        {
                            if (!GH_Convert.ToPoint3d(endGoo, ref pTemp, GH_Conversion.Both)) return;
                            p2 = pTemp;
                        }
                    }
                    // The midpoint is computed only when both ends are points. For example, p1
                    // (0,0,0) and p2 (4,2,0) give (2,1,0). When either end is an ID, pointOffset
                    // stays at the origin.
                    if (p1.IsValid && p2.IsValid)
                        pointOffset = new Point3d((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);
                }
                else
                    return;
            }
            else
            {
                // The curve point is taken at the middle of the parameter domain, not at half the
                // arc length. For a domain of 0 to 10, this is the point at t = 5.
                Rhino.Geometry.Point3d pt = crv.PointAt(crv.Domain.Mid);
                pointOffset = new Point3d(){ X=pt.X, Y=pt.Y, Z=pt.Z };
            }
            if (DA.GetData(3, ref node2Goo))
            {
                Brep brep = null;
                Rhino.Geometry.Surface surface = null;
                // A surface that does not convert directly to a Brep is converted to one, so both
                // kinds take the same closest-point path below.
                if (!GH_Convert.ToBrep(node2Goo, ref brep, GH_Conversion.Both))
                {
                    if (GH_Convert.ToSurface(node2Goo, ref surface, GH_Conversion.Both))
                        brep = surface.ToBrep();
                }
                if (brep != null)
                {
                    Rhino.Geometry.Point3d pointAt;
                    Rhino.Geometry.ComponentIndex ci = new Rhino.Geometry.ComponentIndex(); double s = 0, t = 0; Rhino.Geometry.Vector3d n;
                    // A maximum distance of 0 puts no limit on the closest-point search. The
                    // normal found at the closest point to pointOffset is scaled by mScaleToCAD
                    // and added to pointOffset to give the orientation target.
                    if (brep.ClosestPoint(pointOffset, out pointAt, out ci, out s, out t, 0, out n))
                        vecRot = pointOffset + n * SolviFen.SolviFen.mScaleToCAD;
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No point on Brep or Surface is closer to 'End Node' than 'Start Node'");
                }
                else if (node2Goo is GH_StructNode ggNb)
                    subIDRot = ggNb.Value.ID;
                else
                {
                    // A vector input is unitized before scaling, so only its direction counts. For
                    // example, (0,0,5) becomes (0,0,1), and vecRot is pointOffset moved by
                    // mScaleToCAD along Z. An invalid vector leaves vecRot unset.
                    Vector3d v = Vector3d.XAxis;
                    if (GH_Convert.ToVector3d(node2Goo, ref v, GH_Conversion.Both))
                    {
                        if (v.IsValid)
                        {
                            v.Unitize();
                            vecRot = pointOffset + v * SolviFen.SolviFen.mScaleToCAD;
                        }
                    }
                    else
                    {
                        // After the vector conversion fails, a primary point conversion, then a
                        // secondary point conversion, then an integer ID are tried in order, and
                        // the first success ends the chain. If all three fail, the method returns.
                        if (!GH_Convert.ToPoint3d_Primary(node2Goo, ref pTemp) && !GH_Convert.ToPoint3d_Secondary(node2Goo, ref pTemp)
                            && !GH_Convert.ToInt32(node2Goo, out subIDRot, GH_Conversion.Both))
                            return;
                        vecRot = pTemp;
                    }
                }
            }
            // If input 4 is missing, rotate keeps its initial value of 0.
            DA.GetData(4, ref rotate);

            GH_BeamAtts prop = new GH_BeamAtts();
            SAPSect.Cardinal cardinal = SAPSect.Cardinal.CENTROID;
            int c = 9;
            // The integer from input 5 is cast directly to SAPSect.Cardinal. When the input cannot
            // be read, CENTROID is used.
            if (DA.GetData(5, ref c))
            {
                try { cardinal = (SAPSect.Cardinal)c; }
                catch (Exception) { }
            }

            // If input 6 is missing or cannot be read, prop stays a new GH_BeamAtts, and its Value
            // seeds the beam attributes.
            DA.GetData(6, ref prop);

            // The attributes receive a fresh GUID from getGuid() and the chosen cardinal. Every
            // endpoint, curve and orientation value gathered above is passed to allocateBeam,
            // whether or not it was set.
            GH_StructBeam output = new GH_StructBeam(pelnoVan.allocateBeam(new StructElem.StructCurveElemAtts(prop.Value) { mGlobalID = getGuid(), mCardinal = cardinal }, mark, subIDA, subIDB, p1, p2, crv, subIDRot, vecRot, rotate));
            // Only a valid beam is output and recorded, so ClearData releases only IDs that this
            // component actually emitted.
            if (output.IsValid)
            {
                DA.SetData(0, output);
                mExistData.Add(output.Value.ID);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.DecomposeStructuralFrame; } }

        /// <summary>
        /// This Guid is unique for this component.  Do not change it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("a5167234-6789-1234-4567-90123456789b"); } }
        /// <summary>
        /// This text is prepended to the name of input 6, so the input's displayed name begins with
        /// it.
        /// </summary>
        internal static string ObsoleteInputPrefix = "Function describing how to retrieve collapse edge of wall/floor objects - **OBSOLETE** (Only retained to support past definitions, please use Collapse Function input) - ";
    }
}
