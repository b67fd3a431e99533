/*
 * Defines several solid and open cross-sections: a trapezium, an ellipse, an oval, a tapered angle
 * and a Z, plus two classes that only copy. Each section stores its dimensions in the shared mh,
 * mb, mTW and mTF fields and keeps its shape-specific values in its own fields. The trapezium,
 * angle and Z build a closed list of corner points in the YZ plane at X = 0, centred on the
 * origin. computeAttributes passes that list to setFromOutline and genGeomXSectWorker passes it to
 * genFromOutline, so the section constants and the drawn geometry come from the same points. The
 * ellipse uses closed-form formulas and draws a NURBS ellipse, and torsion and shear constants are
 * filled in only where they are still zero.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// Solid trapezium of depth h, symmetric about the vertical axis, with parallel top and bottom
    /// edges of widths widthTop and widthBottom.
    /// </summary>
    public class StructTaperProperties : StructBasePropertiesTyp
    {
        /// <summary>
        /// Widths of the edge at +Z (top) and at −Z (bottom).
        /// </summary>
        internal double mWidthTop, mWidthBottom;
        public StructTaperProperties(string name, double depth, double widthTop, double widthBottom) : base(name)
        {
            mh = depth;
            mWidthTop = widthTop;
            mWidthBottom = widthBottom;
            // mb is the bounding width: a top width of 200 and a bottom width of 300 give mb =
            // 300.
            mb = Math.Max(widthTop, widthBottom);
        }
        public StructTaperProperties(StructTaperProperties p) : base(p)
        {
            mWidthTop = p.mWidthTop;
            mWidthBottom = p.mWidthBottom;
        }
        private List<Point3d> outline()
        {
            // The corners run top-left, top-right, bottom-right, bottom-left. Depth 400, top 200
            // and bottom 300 give (0,−100,200), (0,100,200), (0,150,−200), (0,−150,−200).
            return new List<Point3d>() { new Point3d(0, -mWidthTop / 2, mh / 2), new Point3d(0, mWidthTop / 2, mh / 2), new Point3d(0, mWidthBottom / 2, -mh / 2), new Point3d(0, -mWidthBottom / 2, -mh / 2) };
        }
        public override void computeAttributes()
        {
            // The constants come from the same outline that genGeomXSectWorker draws, so the
            // numbers and the geometry agree.
            setFromOutline(outline(), null);
            setSolidDefaults();
        }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            // extrapSect2d and scale give the same result here: every dimension is multiplied and
            // the name is left empty.
            return new StructTaperProperties("", mh * scale, mWidthTop * scale, mWidthBottom * scale);
        }
        public override StructBaseProperties scale(double scale)
        {
            return new StructTaperProperties("", mh * scale, mWidthTop * scale, mWidthBottom * scale);
        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            genFromOutline(outline(), forceSecCentroid, tol);
        }
        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            return "Taper h=" + mh.ToString(valleBex.ni) + ", bTop=" + mWidthTop.ToString(valleBex.ni) + ", bBottom=" + mWidthBottom.ToString(valleBex.ni);
        }
    }

    /// <summary>
    /// Solid ellipse given by its semi-axes: semiAxis1 across the width (Y) and semiAxis2 across
    /// the depth (Z).
    /// </summary>
    public class StructEllipseProperties : StructBasePropertiesTyp
    {
        /// <summary>
        /// Half-width along Y and half-depth along Z; the constructor sets mb and mh to twice
        /// these.
        /// </summary>
        internal double mSemiAxis1, mSemiAxis2;
        public StructEllipseProperties(string name, double semiAxis1, double semiAxis2) : base(name)
        {
            mSemiAxis1 = semiAxis1;
            mSemiAxis2 = semiAxis2;
            mb = 2 * semiAxis1;
            mh = 2 * semiAxis2;
        }
        public StructEllipseProperties(StructEllipseProperties p) : base(p)
        {
            mSemiAxis1 = p.mSemiAxis1;
            mSemiAxis2 = p.mSemiAxis2;
        }
        public override void computeAttributes()
        {
            double a = mSemiAxis1, c = mSemiAxis2;
            // Each constant is computed only while it is still zero, so any value set before this
            // call is kept.
            if (A == 0)
                A = Math.PI * a * c;
            if (Iyy == 0)
                Iyy = Math.PI * a * Math.Pow(c, 3) / 4;
            if (Izz == 0)
                Izz = Math.PI * c * Math.Pow(a, 3) / 4;
            // Both semi-axes must be positive before the division. When a = c = r the formula
            // reduces to π·r⁴/2.
            if (It == 0 && a > 0 && c > 0)
                It = Math.PI * Math.Pow(a, 3) * Math.Pow(c, 3) / (a * a + c * c);
            // The same shear factor the circle uses.
            if (Asy == 0)
                Asy = 0.85714 * A;
            // Asz copies Asy after Asy has been filled, so both shear areas use the same factor.
            if (Asz == 0)
                Asz = Asy;
        }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            return new StructEllipseProperties("", mSemiAxis1 * scale, mSemiAxis2 * scale);
        }
        public override StructBaseProperties scale(double scale)
        {
            return new StructEllipseProperties("", mSemiAxis1 * scale, mSemiAxis2 * scale);
        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            // In WorldYZ the first radius lies along world Y and the second along world Z, which
            // matches the two semi-axes.
            Curve c = new Ellipse(Plane.WorldYZ, mSemiAxis1, mSemiAxis2).ToNurbsCurve();
            mGeom = calcXSectFromCurve(new List<Curve>() { c }, null, forceSecCentroid, tol);
        }
        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            return "Ellipse a=" + mSemiAxis1.ToString(valleBex.ni) + ", b=" + mSemiAxis2.ToString(valleBex.ni);
        }
    }

    /// <summary>
    /// Solid ellipse (oval) given by its two diameters, width then depth.
    /// </summary>
    public class StructDiamProperties : StructEllipseProperties
    {
        /// <summary>
        /// The diameters are halved into semi-axes, and the base constructor then sets mb and mh
        /// back to the full diameters.
        /// </summary>
        public StructDiamProperties(string name, double diameter1, double diameter2) : base(name, diameter1 / 2, diameter2 / 2) { }
        public StructDiamProperties(StructDiamProperties p) : base(p) { }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            // mb and mh are passed back in as diameters: a 300 × 200 oval at scale 2 becomes 600 ×
            // 400.
            return new StructDiamProperties("", mb * scale, mh * scale);
        }
        public override StructBaseProperties scale(double scale)
        {
            return new StructDiamProperties("", mb * scale, mh * scale);
        }
        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            return "Oval d1=" + mb.ToString(valleBex.ni) + ", d2=" + mh.ToString(valleBex.ni);
        }
    }

    /// <summary>
    /// Angle whose vertical leg tapers: depth h, width b, leg thickness webThickTop at its tip and
    /// webThickBot where it meets the horizontal leg of thickness tf. The vertical leg is on the
    /// −Y side and the horizontal leg along the bottom.
    /// </summary>
    public class StructTapAngProperties : StructBasePropertiesTypPerim
    {
        /// <summary>
        /// Leg thickness at the tip and at the root; the shared mTW holds their mean.
        /// </summary>
        internal double mWebThickTop, mWebThickBot;
        public StructTapAngProperties(string name, double depth, double width, double webThickTop, double webThickBot, double flangeThick) : base(name)
        {
            mh = depth;
            mb = width;
            mWebThickTop = webThickTop;
            mWebThickBot = webThickBot;
            // Thicknesses of 10 and 14 give mTW = 12, which the torsion and shear estimates below
            // use.
            mTW = (webThickTop + webThickBot) / 2;
            mTF = flangeThick;
        }
        public StructTapAngProperties(StructTapAngProperties p) : base(p)
        {
            mWebThickTop = p.mWebThickTop;
            mWebThickBot = p.mWebThickBot;
        }
        private List<Point3d> outline()
        {
            // The first three points are outer corners and the fourth is the top of the flange.
            // The last two points are the inner face of the vertical leg, which slopes from
            // webThickBot at the flange to webThickTop at the tip.
            return new List<Point3d>()
            {
                new Point3d(0, -mb / 2, mh / 2), new Point3d(0, -mb / 2, -mh / 2), new Point3d(0, mb / 2, -mh / 2),
                new Point3d(0, mb / 2, -mh / 2 + mTF), new Point3d(0, -mb / 2 + mWebThickBot, -mh / 2 + mTF), new Point3d(0, -mb / 2 + mWebThickTop, mh / 2)
            };
        }
        public override void computeAttributes()
        {
            setFromOutline(outline(), null);
            // Open thin-walled legs: the sum of length × t³ / 3.
            if (It == 0)
                It = ((mh - mTF) * Math.Pow(mTW, 3) + mb * Math.Pow(mTF, 3)) / 3;
            if (Asz == 0)
                Asz = mTW * mh;
            if (Asy == 0)
                Asy = mTF * mb;
        }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            // extrapSect2d multiplies only the depth and the width and passes the thicknesses
            // through unchanged; scale multiplies the thicknesses too.
            return new StructTapAngProperties("", mh * scale, mb * scale, mWebThickTop, mWebThickBot, mTF);
        }
        public override StructBaseProperties scale(double scale)
        {
            return new StructTapAngProperties("", mh * scale, mb * scale, mWebThickTop * scale, mWebThickBot * scale, mTF * scale);
        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            genFromOutline(outline(), forceSecCentroid, tol);
        }
        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            return "Tap Angle D=" + mh.ToString(valleBex.ni) + " B=" + mb.ToString(valleBex.ni) + " Wt-Top=" + mWebThickTop.ToString(valleBex.ni) + " Wt-Bot=" + mWebThickBot.ToString(valleBex.ni) + " T=" + mTF.ToString(valleBex.ni);
        }
    }

    /// <summary>
    /// Z section: depth h, overall width b from flange tip to flange tip, web thickness tw,
    /// flange thickness tf, root radius and flange edge radius. The top flange runs to +Y and the
    /// bottom one to −Y.
    /// </summary>
    public class StructZProperties : StructBasePropertiesTypPerim
    {
        internal double mRootRadius, mEdgeRadius;
        /// <summary>
        /// The radii are exposed read-only and do not enter the outline below.
        /// </summary>
        public double r { get { return mRootRadius; } }
        public double er { get { return mEdgeRadius; } }
        public StructZProperties(string name, double depth, double width, double webThick, double flangeThick, double rootRadius, double edgeRadius) : base(name)
        {
            mh = depth;
            mb = width;
            mTW = webThick;
            mTF = flangeThick;
            // A NaN radius is stored as 0.
            mRootRadius = double.IsNaN(rootRadius) ? 0 : rootRadius;
            mEdgeRadius = double.IsNaN(edgeRadius) ? 0 : edgeRadius;
        }
        public StructZProperties(StructZProperties p) : base(p)
        {
            mRootRadius = p.mRootRadius;
            mEdgeRadius = p.mEdgeRadius;
        }
        private List<Point3d> outline()
        {
            // y is half the overall width, z is half the depth and w is half the web thickness.
            // The points run along the top flange from −w to +y, down the +w face of the web,
            // along the bottom flange to −y, and back up the −w face.
            double y = mb / 2, z = mh / 2, w = mTW / 2;
            return new List<Point3d>()
            {
                new Point3d(0, -w, z), new Point3d(0, y, z), new Point3d(0, y, z - mTF), new Point3d(0, w, z - mTF),
                new Point3d(0, w, -z), new Point3d(0, -y, -z), new Point3d(0, -y, -z + mTF), new Point3d(0, -w, -z + mTF)
            };
        }
        public override void computeAttributes()
        {
            // Inertias about the geometric axes; the product of inertia of the Z is not kept.
            setFromOutline(outline(), null);
            // flange is the width of one flange with the web included: b = 200 and tw = 10 give
            // 105, the same width GenerateIfc passes on.
            double flange = (mb + mTW) / 2;
            if (It == 0)
                It = (2 * flange * Math.Pow(mTF, 3) + (mh - 2 * mTF) * Math.Pow(mTW, 3)) / 3;
            if (Asz == 0)
                Asz = mTW * mh;
            if (Asy == 0)
                Asy = 5.0 / 6 * 2 * flange * mTF;
        }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            // extrapSect2d multiplies only the depth and the width; the thicknesses and radii keep
            // their values, whereas scale multiplies them as well.
            return new StructZProperties("", mh * scale, mb * scale, mTW, mTF, mRootRadius, mEdgeRadius);
        }
        public override StructBaseProperties scale(double scale)
        {
            return new StructZProperties("", mh * scale, mb * scale, mTW * scale, mTF * scale, mRootRadius * scale, mEdgeRadius * scale);
        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            genFromOutline(outline(), forceSecCentroid, tol);
        }
        public override string ToString()
        {
            if (mIsCatalogue)
                return mName;
            return "Z h=" + mh.ToString(valleBex.ni) + ", b=" + mb.ToString(valleBex.ni) + ", tw=" + mTW.ToString(valleBex.ni) + ", tf=" + mTF.ToString(valleBex.ni);
        }
        /// <summary>
        /// IFC's Z gives the width of one flange, web included: half the overall width and web.
        /// </summary>
        internal override ZenviNia.Ifc.IfcProfileDef GenerateIfc(ZenviNia.Ifc.DatabaseIfc db, string name, double scale, List<int> ids)
        {
            ZenviNia.Ifc.IfcZShapeProfileDef z = new ZenviNia.Ifc.IfcZShapeProfileDef(db, name, mh * scale, (mb + mTW) / 2 * scale, mTW * scale, mTF * scale) { FilletRadius = mRootRadius * scale, EdgeRadius = mEdgeRadius * scale };
            // The new profile's step id is added to the caller's list.
            ids.Add(z.StepId);
            return z;
        }
    }

    /// <summary>
    /// I section with sloped (non-uniform) flanges: mFlangeEdgeRadius is the flange edge (toe) radius and mStraightWebDepth
    /// the straight depth of the web between the root fillets.
    /// </summary>
    public class StructINUFlange : StructIProperties
    {
        internal double mFlangeEdgeRadius, mStraightWebDepth;
        /// <summary>
        /// After the base copy, the flange edge radius and the straight web depth are copied.
        /// </summary>
        public StructINUFlange(StructINUFlange p) : base(p)
        {
            mFlangeEdgeRadius = p.mFlangeEdgeRadius;
            mStraightWebDepth = p.mStraightWebDepth;
        }
    }

    /// <summary>
    /// Section known only by its constants.
    /// </summary>
    public class StructMiscProperties : StructBaseProperties
    {
        /// <summary>
        /// Only copying is defined; this section has no outline, formulas or geometry of its own.
        /// </summary>
        public StructMiscProperties(StructMiscProperties p) : base(p) { }
    }
}
