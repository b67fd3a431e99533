/*
 * Describes steel angle sections and back-to-back double angles in a cross-section plane where x
 * is always 0, y spans the width and z the depth. Each class turns its dimensions into a frame
 * section through the CSiAPIv1 model, an exact outline for section properties, a simple fill and
 * outline mesh for display, and an IFC profile. The single angle builds its outline in getCurve.
 * The double angle reuses that outline, reflecting and copying it into two halves. It also builds
 * an IFC profile by mirroring a positioned single angle into a composite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;


namespace ZenviNia.Structure.Props
{
    public class StructAngleProperties : StructBasePropertiesTypPerim
    {
        /// <summary>
        /// Root fillet radius (inner corner between the legs) and edge radius (toe of each leg), as
        /// used by getCurve; both default to 0.
        /// </summary>
        internal double mFilletRadius = 0, mEdgeRadius = 0;
        public double r { get { return mFilletRadius; } }
        public double er { get { return mEdgeRadius; } }
        internal override string GetCatalogueFile()
        {
            // Writes a tab-separated catalogue line of the four dimensions, each formatted with
            // valleBex.ni, so that the text does not depend on the current culture.
            return "Angle   h=" + h.ToString(valleBex.ni) + "\tb=" + b.ToString(valleBex.ni) + "\tt_f=" + tf.ToString(valleBex.ni) + "\tt_w=" + tw.ToString(valleBex.ni);
        }
        internal override bool getProperty(CSiAPIv1.cSapModel sapModel, string name, string material, int color, string notes, string guid, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
        {
            // Dimensions are stored in model units and multiplied by options.factor, so the frame
            // property gets sizes in the analysis model's units. The result is true only when the
            // call returns 0.
            double scale = options.factor;
            return sapModel.PropFrame.SetAngle(name, material, h * scale, b * scale, tf * scale, tw * scale, color, notes, guid) == 0;
        }
        internal override bool SetConcrete(CSiAPIv1.cSapModel sapModel, string name, string shapeName, string material, string sectionProp, int color, double xCenter, double yCenter, double rotation, double scale)
        {
            // The centre offsets are scaled like the dimensions, while the rotation is passed as
            // given.
            return sapModel.PropFrame.SDShape.SetAngle(name, ref shapeName, material, sectionProp, xCenter * scale, yCenter * scale, rotation, color, h * scale, b * scale, tf * scale, tw * scale) == 0;
        }

        public StructAngleProperties() : base("") { }
        /// <summary>
        /// Dimension order here matches the array constructor: depth, width, web, flange, then the
        /// fillet and edge radii.
        /// </summary>
        public StructAngleProperties(string name, double depth, double width, double webThick, double flangeThick, double rr, double redge) : base(name) { mh = depth; mb = width; mTW = webThick; mTF = flangeThick; mFilletRadius = rr; mEdgeRadius = redge; }
        public StructAngleProperties(string name, double depth, double width, double webThick, double flangeThick) : base(name) { mh = depth; mb = width; mTW = webThick; mTF = flangeThick; }
        /// <summary>
        /// The base copy constructor handles the remaining shared data, so only the thicknesses and
        /// the two radii are copied here.
        /// </summary>
        public StructAngleProperties(StructAngleProperties p) : base(p) { mTW = p.tw; mTF = p.tf; mFilletRadius = p.mFilletRadius; mEdgeRadius = p.mEdgeRadius; }
        /// <summary>
        /// dims needs at least six entries in the order h, b, tw, tf, fillet radius, edge radius; a
        /// shorter array throws.
        /// </summary>
        public StructAngleProperties(string name, double[] dims) : base(name) { mh = dims[0]; mb = dims[1]; mTW = dims[2]; mTF = dims[3]; mFilletRadius = dims[4]; mEdgeRadius = dims[5]; }
        /// <summary>
        /// Parses a catalogue name: the first two characters are skipped and the rest is split on
        /// 'x'. Part 0 gives both legs and part 2 the thickness, each divided by 1000; part 1 is
        /// not read. For example, a remainder of "100x100x10" gives h = b = 0.1 and tw = tf = 0.01.
        /// </summary>
        public StructAngleProperties(string def) : base("")
        {
            mName = def;
            string[] strs = def.Substring(2, def.Length - 2).Split('x');
            mh = mb = double.Parse(strs[0], valleBex.niDOT) / 1000;
            mTW = double.Parse(strs[2], valleBex.niDOT) / 1000;
            mTF = mTW;
        }
        /// <summary>
        /// Interpolates the depth and width linearly toward sect2, while the thicknesses stay at
        /// this section's values. For example, mh 0.1, sect2 mh 0.2 and scale 0.5 give 0.15; scale
        /// 1 gives sect2's size. The radii are not carried into the result.
        /// </summary>
        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale) { StructAngleProperties sect2d = (StructAngleProperties)sect2; return new StructAngleProperties("", (mh + (sect2d.mh - mh) * scale), (mb + (sect2d.mb - mb) * scale), tw, tf); }
        /// <summary>
        /// Only depth and width grow with scale; the thicknesses are kept.
        /// </summary>
        public override StructBaseProperties extrapSect2d(double scale) { return new StructAngleProperties("", mh * scale, mb * scale, tw, tf); }
        /// <summary>
        /// Scales all four dimensions uniformly, unlike extrapSect2d.
        /// </summary>
        public override StructBaseProperties scale(double scale) { return new StructAngleProperties("", mh * scale, mb * scale, tw * scale, tf * scale); }

        /// <summary>
        /// The angle is centred on its bounding box: the vertical leg lies along y = -mb/2 with
        /// width tw, and the horizontal leg lies along z = -mh/2 with height tf. With fillet set,
        /// the trace starts at the top of the vertical leg and runs counter-clockwise, rounding
        /// each toe with the edge radius and the inner corner with the fillet radius.
        /// </summary>
        protected Curve getCurve(bool fillet)
        {
            PolyCurve crv = new PolyCurve();
            // NaN radii are treated as zero, so a section with unset radii still yields sharp
            // corners instead of invalid points.
            double r = double.IsNaN(mFilletRadius) ? 0 : mFilletRadius;
            double rad = double.IsNaN(mEdgeRadius) ? 0 : mEdgeRadius;
            Point3d p, p1, p2; Arc arc;

            if (fillet)
            {
                p = new Point3d(0, -mb / 2 + tw - rad, mh / 2);
                p1 = new Point3d(0, -mb / 2, mh / 2);
                crv.Append(new LineCurve(p, p1));
                crv.Append(new LineCurve(p1, p = new Point3d(0, -mb / 2, -mh / 2)));
                crv.Append(new LineCurve(p, p1 = new Point3d(0, mb / 2, -mh / 2)));
                // The outer face of the horizontal leg stops rad below the top so that the toe arc
                // can take over.
                crv.Append(new LineCurve(p1, p = new Point3d(0, mb / 2, -mh / 2 + (tf - rad))));
                if (rad > 0)
                {
                    p1 = new Point3d(0, mb / 2 - rad, -mh / 2 + tf);
                    // Each corner arc is a three-point arc through its 45-degree midpoint. Here
                    // the centre is (mb/2 - rad, -mh/2 + tf - rad), which makes a convex quarter
                    // circle.
                    p2 = new Point3d(0, mb / 2 - rad + rad / Math.Sqrt(2), -mh / 2 + tf - rad + rad / Math.Sqrt(2));
                    arc = new Arc(p, p2, p1);
                    crv.Append(new ArcCurve(arc));
                }
                else
                    p1 = p;
                crv.Append(new LineCurve(p1, p = new Point3d(0, -mb / 2 + tw + r, -mh / 2 + tf)));
                if (r > 0)
                {
                    p1 = new Point3d(0, -mb / 2 + tw, -mh / 2 + tf + r);
                    // The sign is reversed from the toe arcs because the root fillet is concave.
                    // Its centre is at (-mb/2 + tw + r, -mh/2 + tf + r).
                    p2 = new Point3d(0, -mb / 2 + tw + r - r / Math.Sqrt(2), -mh / 2 + tf + r - r / Math.Sqrt(2));
                    arc = new Arc(p, p2, p1);
                    crv.Append(new ArcCurve(arc));
                }
                else
                    p1 = p;

                crv.Append(new LineCurve(p1, p = new Point3d(0, -mb / 2 + tw, mh / 2 - rad)));
                if (rad > 0)
                {
                    p1 = new Point3d(0, -mb / 2 + tw - rad, mh / 2);
                    p2 = new Point3d(0, -mb / 2 + tw - rad + rad / Math.Sqrt(2), mh / 2 - rad + rad / Math.Sqrt(2));
                    arc = new Arc(p, p2, p1);
                    // This arc ends at the starting point of the trace, which closes the curve.
                    // When rad is 0, the previous line already ends there.
                    crv.Append(new ArcCurve(arc));
                }
            }
            else
            {
                // Without fillet, the same six corners as the filleted trace are joined by
                // straight segments.
                crv.Append(new LineCurve(p = new Point3d(0, -mb / 2 + tw, mh / 2), p1 = new Point3d(0, -mb / 2, mh / 2)));
                crv.Append(new LineCurve(p1, p = new Point3d(0, -mb / 2, -mh / 2)));
                crv.Append(new LineCurve(p, p1 = new Point3d(0, mb / 2, -mh / 2)));
                crv.Append(new LineCurve(p1, p = new Point3d(0, mb / 2, -mh / 2 + tf)));
                crv.Append(new LineCurve(p, p1 = new Point3d(0, -mb / 2 + tw, -mh / 2 + tf)));
                crv.Append(new LineCurve(p1, p = new Point3d(0, -mb / 2 + tw, mh / 2)));
            }

            return crv;

        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            Curve crv = getCurve(true), crvInt = getCurve(false);
             // The filleted outline goes in the first list and the sharp polygon in the second.
             // The computed section is stored in mGeom.
             mGeom=calcXSectFromCurve(new List<Curve>() { crv }, new List<Curve>() { crvInt }, forceSecCentroid, tol);
        }
        internal override bool wireframeMesh(double scale, ref Mesh fillMesh, ref Mesh outlineMesh, ref Mesh fillMeshCopy, ref Mesh outlineMeshCopy)
        {
            List<Point3d> vertices = new List<Point3d>(6);
            vertices.Add(new Point3d(0, -mb / 2 + tw, mh / 2));
            vertices.Add(new Point3d(0, -mb / 2, mh / 2));
            vertices.Add(new Point3d(0, -mb / 2, -mh / 2));
            vertices.Add(new Point3d(0, mb / 2, -mh / 2));
            vertices.Add(new Point3d(0, mb / 2, -mh / 2 + tf));
            vertices.Add(new Point3d(0, -mb / 2 + tw, -mh / 2 + tf));
            // Read in fours, these indices name two pieces: 0-1-2-5 for the vertical leg and
            // 2-3-4-5 for the horizontal leg. The two pieces share the edge from 2 to 5.
            List<int> outer = new List<int>() { 0, 1, 2, 5, 2, 3, 4, 5 };
            // Consecutive index pairs form the closed boundary 0 to 5 and back to 0.
            List<int> segments = new List<int>() { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 0 };

            StructSectMesh secr = new StructSectMesh(vertices, outer, segments);
            Mesh m = GeomXsect.genMesh(secr, scale);
            fillMesh = m;
            // With an empty fill list, the second mesh carries only the boundary segments and is
            // used as the outline.
            secr = new StructSectMesh(vertices, new List<int>(), segments);
            Mesh mi = GeomXsect.genMesh(secr, scale);
            outlineMesh = mi;
            outlineMeshCopy = outlineMesh.DuplicateMesh();
            fillMeshCopy = fillMesh.DuplicateMesh();
            return true;
        }

        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            else
                return "2L" + mh.ToString(valleBex.ni) + "x" + mb.ToString(valleBex.ni) + "x" + tw.ToString(valleBex.ni) + "x" + tf.ToString(valleBex.ni);
        }

        internal override Ifc.IfcProfileDef GenerateIfc(Ifc.DatabaseIfc db, string name, double scale, List<int> stepIds)
        {
            // The profile takes depth mh, width mb and thickness tw. Every entity created here
            // adds its StepId to stepIds, which the caller collects.
            Ifc.IfcLShapeProfileDef angle = new Ifc.IfcLShapeProfileDef(db, name, (mh) * scale, mb * scale, tw * scale);
            angle.FilletRadius = (mFilletRadius) * scale;
            angle.EdgeRadius = (mEdgeRadius) * scale;
            stepIds.Add(angle.StepId);
            return angle;
        }
    }

    /// <summary>
    /// Two angles set back to back, with mGap as the gap between them.
    /// </summary>
    public class StructAngleDoubleProperties : StructAngleProperties
    {
        /// <summary>
        /// Clear distance between the backs of the two angles, in the same units as the other
        /// dimensions.
        /// </summary>
        internal double mGap = 0;
        internal override bool getProperty(CSiAPIv1.cSapModel sapModel, string name, string material, int color, string notes, string guid, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
        {
            double scale = options.factor;
            // The gap is passed to the frame property with the unit scale, like the other
            // dimensions.
            return sapModel.PropFrame.SetDblAngle(name, material, h * scale, b * scale, tf * scale, tw * scale, mGap * scale, color, notes, guid) == 0;
        }
        internal override bool SetConcrete(CSiAPIv1.cSapModel sapModel, string name, string shapeName, string material, string sectionProp, int color, double xCenter, double yCenter, double rotation, double scale)
        {

            // The gap is scaled like the other sizes; the final 2.4 is passed as a fixed value.
            int result = sapModel.PropFrame.SDShape.SetDblAngle(name, ref shapeName, material, sectionProp, xCenter * scale, yCenter * scale, rotation, color, h * scale, b * scale, tf * scale, tw * scale, mGap * scale, 2.4);
            return result == 0;
        }
        public StructAngleDoubleProperties() : base() { }
        public StructAngleDoubleProperties(string name, double depth, double width, double webThick, double flangeThick, double spacing) : base(name, depth, width, webThick, flangeThick) { mGap = spacing; }
        public StructAngleDoubleProperties(StructAngleDoubleProperties p) : base(p) { mGap = p.mGap; }
        /// <summary>
        /// Leaves the name and dimensions to this body, so dims needs at least seven entries, with
        /// the gap at index 6.
        /// </summary>
        public StructAngleDoubleProperties(string name, double[] dims) { mName = name; mh = dims[0]; mb = dims[1]; mTW = dims[2]; mTF = dims[3]; mFilletRadius = dims[4]; mEdgeRadius = dims[5]; mGap = dims[6]; }
        /// <summary>
        /// Interpolates depth and width as the single angle does, while tw, tf and mGap stay
        /// unchanged.
        /// </summary>
        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale) { StructAngleDoubleProperties sect2d = (StructAngleDoubleProperties)sect2; return new StructAngleDoubleProperties("", (mh + (sect2d.mh - mh) * scale), (mb + (sect2d.mb - mb) * scale), tw, tf, mGap); }
        public override StructBaseProperties extrapSect2d(double scale) { return new StructAngleDoubleProperties("", mh * scale, mb * scale, tw, tf, mGap); }
        /// <summary>
        /// Unlike extrapSect2d, scale also multiplies the gap.
        /// </summary>
        public override StructBaseProperties scale(double scale) { return new StructAngleDoubleProperties("", mh * scale, mb * scale, tw * scale, tf * scale, mGap * scale); }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            Curve crv = getCurve(true);
            // Reflecting in the world XY plane flips z, which puts the horizontal leg at the top.
            // Shifting y by mb/2 then moves the vertical leg to span 0 to tw, so its back sits on
            // y = 0.
            crv.Transform(Rhino.Geometry.Transform.Mirror(Plane.WorldXY));
            crv.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mb / 2, 0)));
            Curve crv1 = crv.DuplicateCurve();
            // Reflecting in the ZX plane flips y, so the copy lies back to back on the other side
            // of y = 0.
            crv1.Transform(Rhino.Geometry.Transform.Mirror(Plane.WorldZX));
            if (mGap != 0)
            {
                // Each half moves out by half the gap. For example, mb 0.1 and mGap 0.01 give
                // spans from 0.005 to 0.105 and from -0.105 to -0.005.
                crv.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mGap / 2, 0)));
                crv1.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, -mGap / 2, 0)));
            }
            List<Curve> crvs = new List<Curve>() { crv, crv1 };
            // The sharp outlines get the same transforms, so both lists passed to
            // calcXSectFromCurve line up.
            crv = getCurve(false);
            crv.Transform(Rhino.Geometry.Transform.Mirror(Plane.WorldXY));
            crv.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mb / 2, 0)));
            crv1 = crv.DuplicateCurve();
            crv1.Transform(Rhino.Geometry.Transform.Mirror(Plane.WorldZX));
            if (mGap != 0)
            {
                crv.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mGap / 2, 0)));
                crv1.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, -mGap / 2, 0)));
            }
            mGeom=calcXSectFromCurve(crvs, new List<Curve>() { crv, crv1 }, forceSecCentroid, tol);
        }
        internal override bool wireframeMesh(double scale, ref Mesh fillMesh, ref Mesh outlineMesh, ref Mesh fillMeshCopy, ref Mesh outlineMeshCopy)
        {
            List<Point3d> vertices = new List<Point3d>(8);
            // Eight corners trace both halves as one shape: a top band of thickness tf from -mb to
            // mb, and below it a stem from -tw to tw.
            vertices.Add(new Point3d(0, -mb, mh / 2));
            vertices.Add(new Point3d(0, mb, mh / 2));
            vertices.Add(new Point3d(0, mb, mh / 2 - tf));
            vertices.Add(new Point3d(0, tw, mh / 2 - tf));
            vertices.Add(new Point3d(0, tw, -mh / 2));
            vertices.Add(new Point3d(0, -tw, -mh / 2));
            vertices.Add(new Point3d(0, -tw, mh / 2 - tf));
            vertices.Add(new Point3d(0, -mb, mh / 2 - tf));

            // The first four indices cover the full-width top band; the last four cover the stem
            // below it.
            List<int> outer = new List<int>() { 0, 1, 2, 7, 3, 4, 5, 6 };
            List<int> segments = new List<int>() { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 0 };

            StructSectMesh secr = new StructSectMesh(vertices, outer, segments);
            Mesh m = GeomXsect.genMesh(secr, scale);
            fillMesh = m;
            secr = new StructSectMesh(vertices, new List<int>(), segments);
            outlineMesh = GeomXsect.genMesh(secr, scale);
            outlineMeshCopy = outlineMesh.DuplicateMesh();
            fillMeshCopy = fillMesh.DuplicateMesh();
            return true;
        }
        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            else
                return "2L" + mh.ToString(valleBex.ni) + "x" + mb.ToString(valleBex.ni) + "x" + tw.ToString(valleBex.ni) + "x" + tf.ToString(valleBex.ni);
        }
        internal override Ifc.IfcProfileDef GenerateIfc(Ifc.DatabaseIfc db, string name, double scale, List<int> stepIds)
        {
            // The first angle is placed at -(mGap + mb)/2 and turned to face -X, so the mirror of
            // it lands on the other side of the gap.
            Ifc.IfcCartesianPoint location = new Ifc.IfcCartesianPoint(db, -(mGap + mb) / 2 * scale, 0);
            Ifc.IfcDirection refD = new Ifc.IfcDirection(db, -1, 0);
            Ifc.IfcAxis2Placement2D placement = new Ifc.IfcAxis2Placement2D(location);
            placement.RefDirection = refD;
            Ifc.IfcParameterizedProfileDef comp1 = null;
            // The single angle is built by the base class, which already records its StepId, and
            // its Position is then replaced. For example, mb 0.1 and mGap 0.01 place it at x =
            // -0.055 times scale.
            comp1 = base.GenerateIfc(db, "Single", scale, stepIds) as Ifc.IfcParameterizedProfileDef;
            comp1.Position = placement;
            stepIds.Add(location.StepId);
            stepIds.Add(refD.StepId);
            stepIds.Add(placement.StepId);

            // The mirrored copy and the composite each add their StepId too, so stepIds covers
            // every new entity.
            Ifc.IfcMirroredProfileDef comp2 = new Ifc.IfcMirroredProfileDef(comp1, "Mirror");
            stepIds.Add(comp2.StepId);
            Ifc.IfcCompositeProfileDef combo = new Ifc.IfcCompositeProfileDef(name, comp1, comp2);
            stepIds.Add(combo.StepId);
            return combo;
        }
    }
}
