/*
 * Builds two channel-type steel section properties: a pair of channels set back to back at a
 * spacing, and a cold-formed lipped C section whose lip length is the girth. Each class sends its
 * dimensions to the CSI analysis model through getProperty, scaled by the bake factor. Each class
 * interpolates or scales itself into new instances. Each class draws its cross-section as Rhino
 * curves, and genGeomXSectWorker passes those curves to calcXSectFromCurve to fill mGeom.
 * GenerateIfc adds an IFC profile to the IFC database and appends the StepId of each entity it
 * creates to lstOtherRef.
 */
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.Structure.Props
{
    public class StructChannelDoubleProperties : StructChannelProperties
    {
        /// <summary>
        /// Gap between the two channels, in the same units as the other dimensions; zero means the
        /// channels touch.
        /// </summary>
        internal double mSpacing;

        /// <summary>
        /// Joins depth, width, flange thickness and web thickness, in that order, each formatted
        /// with valleBex.ni.
        /// </summary>
        internal override string GetCatalogueFile()
        {
            return "" + h.ToString(valleBex.ni) + "" + b.ToString(valleBex.ni) + "" + tf.ToString(valleBex.ni) + "" + tw.ToString(valleBex.ni);
        }

        public StructChannelDoubleProperties()
            : base()
        { }

        public StructChannelDoubleProperties(StructChannelDoubleProperties p)
            : base(p)
        { mSpacing = p.mSpacing; }
        public StructChannelDoubleProperties(string name, double depth, double width, double webThick, double flangeThick, double rootRadius, double toeRadius, double spacing)
            : base(name, depth, width, webThick, flangeThick, rootRadius, toeRadius) 
        { mSpacing = spacing; }
        /// <summary>
        /// Every dimension, including the spacing, is multiplied by o.factor before SetDblChannel
        /// is called; a return code of 0 is treated as success.
        /// </summary>
        internal override bool getProperty(CSiAPIv1.cSapModel sapModel, string designSection, string matProp, int noCover, string concRebar, string rebarMat, StructureAnalysisModel.BakeOptions o, StructureAnalysisModel.BakeFactory f)
        {
            double scale = o.factor;
            return (sapModel.PropFrame.SetDblChannel(designSection, matProp, h * scale, b * scale, tf * scale, tw * scale, mSpacing * scale, noCover, concRebar, rebarMat) == 0);
        }
        internal override bool SetConcrete(CSiAPIv1.cSapModel sapModel, string csi, string version, string name, string section, int cover, double spacingStart, double spacingEnd, double barForSpacing_start, double barForSpacing_end)
        {
            return false;
        }
        /// <summary>
        /// Requires at least seven values in the order depth, width, web thickness, flange
        /// thickness, root radius, toe radius, spacing; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public StructChannelDoubleProperties(string name, double[] dims)
        {
            mName = name;
            mh = dims[0];
            mb = dims[1];
            mTW = dims[2];
            mTF = dims[3];
            mRootRadius = dims[4];
            mToeRadius = dims[5];
            mSpacing = dims[6];
        }
        /// <summary>
        /// Linear interpolation of depth and width only; thicknesses, radii and spacing are kept
        /// from this section. For example, mh 200, s2.mh 300 and scale 0.5 give depth 200 + 100 ×
        /// 0.5 = 250. sect2 must also be a StructChannelDoubleProperties, or the cast throws.
        /// </summary>
        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
        {
            StructChannelDoubleProperties s2 = (StructChannelDoubleProperties)sect2;
            double depth = mh + (s2.mh - mh) * scale;
            double width = mb + (s2.mb - mb) * scale;
            return new StructChannelDoubleProperties("", depth, width, tw, tf, mRootRadius, mToeRadius, mSpacing);
        }
        /// <summary>
        /// Scales depth and width while leaving thicknesses, radii and spacing unchanged, unlike
        /// scale below, which multiplies every dimension.
        /// </summary>
        public override StructBaseProperties extrapSect2d(double scale)
        { return new StructChannelDoubleProperties("", mh * scale, mb * scale, tw, tf, mRootRadius, mToeRadius, mSpacing); }
        public override StructBaseProperties scale(double scale)
        { return new StructChannelDoubleProperties("", mh * scale, mb * scale, tw * scale, tf * scale, mRootRadius * scale, mToeRadius * scale, mSpacing * scale); }
        /// <summary>
        /// Builds each curve set the same way: one channel outline shifted +mb/2 along Y, plus a
        /// copy mirrored across the world ZX plane. The two copies are therefore symmetric about Y
        /// = 0.
        /// </summary>
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            Curve c = getCurve(true);
            c.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mb / 2, 0)));
            Curve c0 = c.DuplicateCurve();
            c0.Transform(Rhino.Geometry.Transform.Mirror(Plane.WorldZX));
            // Each copy moves half the spacing away from the other, so their separation grows by
            // exactly mSpacing.
            if (mSpacing != 0)
            {
                c.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mSpacing / 2, 0)));
                c0.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, -mSpacing / 2, 0)));
            }
            // The filleted outlines from getCurve(true) go in the open list and the sharp ones
            // from getCurve(false) in the closed list.
            List<Curve> crvsOpen = new List<Curve>(new Curve[] { c, c0 });

            c = getCurve(false);
            c.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mb / 2, 0)));
            c0 = c.DuplicateCurve();
            c0.Transform(Rhino.Geometry.Transform.Mirror(Plane.WorldZX));
            if (mSpacing != 0)
            {
                c.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, mSpacing / 2, 0)));
                c0.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, -mSpacing / 2, 0)));
            }
            List<Curve> crvsClosed = new List<Curve>(new Curve[] { c, c0 });
            mGeom = calcXSectFromCurve(crvsOpen, crvsClosed, forceSecCentroid, tol);
        }
        public override string ToString()
        {
            // Catalogue sections are named by their catalogue name; others get a "C" label with
            // depth × width × web × flange.
            if (mIsCatalogue)
                return mName;
            return "C" + mh.ToString(valleBex.ni) + '×' + mb.ToString(valleBex.ni) + '×' + tw.ToString(valleBex.ni) + '×' + tf.ToString(valleBex.ni);
        }
        internal override IfcProfileDef GenerateIfc(DatabaseIfc m, string profileName, double scale, List<int> lstOtherRef)
        {
            // The single U profile is centred (mSpacing + mb)/2 from the origin. For example, mb
            // 100, spacing 20 and scale 0.001 give 0.06. Mirroring it about Y then places the
            // second channel on the other side with the same gap.
            IfcCartesianPoint pt = new IfcCartesianPoint(m, (mSpacing + mb) * scale / 2, 0);
            lstOtherRef.Add(pt.StepId);
            IfcAxis2Placement2D ax2 = new IfcAxis2Placement2D(pt);
            lstOtherRef.Add(ax2.StepId);
            IfcUShapeProfileDef u = new IfcUShapeProfileDef(m, "", mh * scale, mb * scale, tw * scale, tf * scale);
            u.FilletRadius = mRootRadius * scale;
            u.EdgeRadius = mToeRadius * scale;
            u.Position = ax2;

            lstOtherRef.Add(u.StepId);
            IfcMirroredProfileDef m2 = new IfcMirroredProfileDef(u, "Y");
            lstOtherRef.Add(m2.StepId);
            // The composite holds the placed U profile and its mirror, and this composite is what
            // the caller receives.
            IfcCompositeProfileDef comp = new IfcCompositeProfileDef(profileName, u, m2);
            lstOtherRef.Add(comp.StepId);
            return comp;
        }
    }

    public class StructCProperties : StructChannelProperties
    {
        /// <summary>
        /// Length of the lip turned in from each flange tip.
        /// </summary>
        internal double mGirth;
        /// <summary>
        /// SetColdC is given depth, width, one thickness (tw), root radius and girth, all
        /// multiplied by o.factor; a return code of 0 means success.
        /// </summary>
        internal override bool getProperty(CSiAPIv1.cSapModel sapModel, string designSection, string matProp, int noCover, string concRebar, string rebarMat, StructureAnalysisModel.BakeOptions o, StructureAnalysisModel.BakeFactory f)
        {
            double scale = o.factor;
            // The cold-formed section takes a single thickness, so tw is passed and tf is not
            // sent.
            return (sapModel.PropFrame.SetColdC(designSection, matProp, h * scale, b * scale,  tw * scale, mRootRadius * scale, mGirth * scale, noCover, concRebar, rebarMat) == 0);
        }
        internal override bool SetConcrete(CSiAPIv1.cSapModel sapModel, string csi, string version, string name, string section, int cover, double spacingStart, double spacingEnd, double barForSpacing_start, double barForSpacing_end)
        {
            return false;
        }
        public StructCProperties(StructCProperties p)
            : base(p)
        {
            mGirth = p.mGirth;
            mRootRadius = p.mRootRadius;
        }
        /// <summary>
        /// The single thickness is used for both web and flange. A NaN rootRadius leaves the root
        /// radius as the base constructor set it.
        /// </summary>
        public StructCProperties(string name, double depth, double width, double girth, double thick, double  rootRadius)
            : base(name, depth, width, thick, thick)
        {
            mh = depth;
            mb = width;
            mGirth = girth;
            if (!double.IsNaN(rootRadius))
                mRootRadius = rootRadius;
        }
        /// <summary>
        /// Interpolates depth and width as in the double channel; girth, thickness and root radius
        /// are copied unchanged. sect2 must be a StructCProperties.
        /// </summary>
        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
        {
            StructCProperties s2 = (StructCProperties)sect2;
            double depth = mh + (s2.mh - mh) * scale;
            double width = mb + (s2.mb - mb) * scale;
            return new StructCProperties("", depth, width, mGirth, mTW, mRootRadius);
        }
        /// <summary>
        /// Scales girth together with depth and width, but keeps thickness and root radius.
        /// </summary>
        public override StructBaseProperties extrapSect2d(double scale)
        {
            return new StructCProperties("", mh * scale, mb * scale, mGirth * scale, mTW * scale, mRootRadius);
        }
        public override StructBaseProperties scale(double scale)
        {
            return new StructCProperties("", mh * scale, mb * scale, mGirth * scale, mTW * scale, mRootRadius * scale);
        }
        /// <summary>
        /// Outline of a lipped C in the YZ plane, centred on the origin. The web lies at Y = -b,
        /// the flanges at Z = ±mh/2, and the lips at Y = b, turned back toward the centre. For
        /// example, mh 200, mb 80, girth 20 and mTW 2 give h 100, b 40, b1 38, a 80 and a0 98.
        /// </summary>
        protected override Curve getCurve(bool fillets)
        {
            // A lip shorter than the wall thickness cannot be drawn, so a plain channel outline
            // from the base class is used.
            if (mGirth < mTW)
                return base.getCurve(fillets);
            double h = mh / 2, b = mb / 2, b1 = b - mTW, a = mh / 2 - mGirth, a0 = mh / 2 - mTW;
            Curve c;
            if (mRootRadius > 0 && fillets)
            {
                // The outside bend radius is the inside root radius plus the thickness, so inner
                // and outer arcs share centres.
                double rInOut = mRootRadius + mTW;
                // Each arc's middle point is offset from its square corner by limit times the
                // radius along both axes, and a three-point Arc is built through it.
                double limit = 1 - StructConstants.ArcMidFactor;
                double cornerXOut = b - rInOut * limit, cornerZOut = mh / 2 - rInOut * limit;
                double cornerXIn = b1 - mRootRadius * limit, cornerZIn = a0 - mRootRadius * limit;
                double xOut = b - rInOut, zOut = h - rInOut, xIn = b1 - mRootRadius, zIn = a0 - mRootRadius;
                // Traces one closed loop of 20 segments. It runs up the outer web, across the top,
                // down the outer lip, across the lip end, up the inner lip and around the inside,
                // then back the same way along the bottom. All four bends are rounded inside and
                // out, while the lip ends stay square.
                PolyCurve pc = new PolyCurve();
                pc.Append(new LineCurve(new Point3d(0, -b, -zOut), new Point3d(0, -b, zOut)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, -b, zOut), new Point3d(0, -cornerXOut, cornerZOut), new Point3d(0, -xOut, h))));
                pc.Append(new LineCurve(new Point3d(0, -xOut, h), new Point3d(0, xOut, h)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, xOut, h), new Point3d(0, cornerXOut, cornerZOut), new Point3d(0, b, zOut))));
                pc.Append(new LineCurve(new Point3d(0, b, zOut), new Point3d(0, b, a)));
                pc.Append(new LineCurve(new Point3d(0, b, a), new Point3d(0, b1, a)));
                pc.Append(new LineCurve(new Point3d(0, b1, a), new Point3d(0, b1, zIn)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, b1, zIn), new Point3d(0, cornerXIn, cornerZIn), new Point3d(0, xIn, a0))));
                pc.Append(new LineCurve(new Point3d(0, xIn, a0), new Point3d(0, -xIn, a0)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, -xIn, a0), new Point3d(0, -cornerXIn, cornerZIn), new Point3d(0, -b1, zIn))));
                pc.Append(new LineCurve(new Point3d(0, -b1, zIn), new Point3d(0, -b1, -zIn)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, -b1, -zIn), new Point3d(0, -cornerXIn, -cornerZIn), new Point3d(0, -xIn, -a0))));
                pc.Append(new LineCurve(new Point3d(0, -xIn, -a0), new Point3d(0, xIn, -a0)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, xIn, -a0), new Point3d(0, cornerXIn, -cornerZIn), new Point3d(0, b1, -zIn))));
                pc.Append(new LineCurve(new Point3d(0, b1, -zIn), new Point3d(0, b1, -a)));
                pc.Append(new LineCurve(new Point3d(0, b1, -a), new Point3d(0, b, -a)));
                pc.Append(new LineCurve(new Point3d(0, b, -a), new Point3d(0, b, -zOut)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, b, -zOut), new Point3d(0, cornerXOut, -cornerZOut), new Point3d(0, xOut, -h))));
                pc.Append(new LineCurve(new Point3d(0, xOut, -h), new Point3d(0, -xOut, -h)));
                pc.Append(new ArcCurve(new Arc(new Point3d(0, -xOut, -h), new Point3d(0, -cornerXOut, -cornerZOut), new Point3d(0, -b, -zOut))));
                c = pc;
            }
            else
            {
                // Without fillets it is a 12-corner polygon; the first point is repeated at the
                // end so the polyline closes.
                Polyline p = new Polyline();
                p.Add(new Point3d(0, -b, -mh / 2));
                p.Add(new Point3d(0, -b, mh / 2));
                p.Add(new Point3d(0, b, mh / 2));
                p.Add(new Point3d(0, b, a));
                p.Add(new Point3d(0, b1, a));
                p.Add(new Point3d(0, b1, a0));
                p.Add(new Point3d(0, -b1, a0));
                p.Add(new Point3d(0, -b1, -a0));
                p.Add(new Point3d(0, b1, -a0));
                p.Add(new Point3d(0, b1, -a));
                p.Add(new Point3d(0, b, -a));
                p.Add(new Point3d(0, b, -mh / 2));
                p.Add(new Point3d(0, -b, -mh / 2));
                c = new PolylineCurve(p);
            }
            return c;
        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            // A single C needs no mirroring, so each list holds just one outline: filleted in the
            // open list and sharp in the closed list.
            List<Curve> crvsOpen = new List<Curve>(new Curve[] { getCurve(true) });
            List<Curve> crvsClosed = new List<Curve>(new Curve[] { getCurve(false) });
            mGeom = calcXSectFromCurve(crvsOpen, crvsClosed, forceSecCentroid, tol);
        }
        internal override IfcProfileDef GenerateIfc(DatabaseIfc m, string profileName, double scale, List<int> lstOtherRef)
        {
            // The IFC C shape takes depth, width, wall thickness and girth; only the root radius
            // maps to InternalFilletRadius, and only this one entity's StepId is recorded.
            IfcCShapeProfileDef u = new IfcCShapeProfileDef(m, profileName, mh * scale, mb * scale, mTW * scale, mGirth * scale);
            u.InternalFilletRadius = mRootRadius * scale;
            lstOtherRef.Add(u.StepId);
            return u;
        }


    }

}
