/*
 * Models a symmetric I-section with equal top and bottom flanges, and converts it for other tools.
 * The depth mh, width mb, web thickness mTW and flange thickness mTF come from the base class; the
 * root radius mRootRadius is stored here. Every output reads these fields: the frame section sent
 * to a cSapModel, the catalogue string, the IFC profile, the Rhino cross-section curves and the
 * wireframe meshes. computeAttributes fills only section constants that are still zero, so any
 * values given explicitly must be set before it runs. Scaling and interpolation never change a
 * section in place; they return a new unnamed StructIProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;
using ZenviNia.Ifc;

namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// Class Declaration StructIProperties 
    /// This class inherits from the StructBasePropertiesTypPerim class.
    /// </summary>
    public class StructIProperties : StructBasePropertiesTypPerim
    {
        /// <summary>
        /// Joins resource strings with h, b, tf, tw, b and tf, in that order, each formatted with
        /// valleBex.ni; b and tf appear twice, as in the two flange pairs that getProperty sends.
        /// </summary>
        internal override string GetCatalogueFile()
        {
            return StringResources.Get(180877) + h.ToString(valleBex.ni) + StringResources.Get(180785) + b.ToString(valleBex.ni) + StringResources.Get(180745) + tf.ToString(valleBex.ni) + StringResources.Get(180736) + tw.ToString(valleBex.ni) + StringResources.Get(180743) + b.ToString(valleBex.ni) + StringResources.Get(181224) + tf.ToString(valleBex.ni);
        }

        internal override bool getProperty(cSapModel model, string nm, string mat, int col, string note, string guid, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
        {
            double scale = options.factor;
            // The section is sent as symmetric, with the same width b and flange thickness tf for
            // the top and bottom flanges. Every dimension is multiplied by options.factor. The API
            // returns 0 on success, so any other code gives false.
            return model.PropFrame.SetISection(nm, mat, h * scale, this.b * scale, tf * scale, tw * scale, this.b * scale, tf * scale, col, note, guid) == 0;
        }

        /// <summary>
        /// Like getProperty, this sends b and tf twice, once for each flange, so both flanges are
        /// equal. The dimensions and the di and ro arguments are multiplied by wi, but le is passed
        /// unscaled. mat is passed by ref, so the call can change the caller's variable.
        /// </summary>
        internal override bool SetConcrete(cSapModel model, string name, string mat, string shape, string guid, int col, double di, double ro, double le, double wi)
        {
            int ret = model.PropFrame.SDShape.SetISection(name, ref mat, shape, guid, di * wi, ro * wi, le, col, h * wi, b * wi, tf * wi, tw * wi, b * wi, tf * wi);
            return ret == 0;
        }

        /// <summary>
        /// Always 0, so the er test in GenerateIfc is never true.
        /// </summary>
        public double er => 0;

        /// <summary>
        /// Public read-only view of mRootRadius, used by computeAttributes and GenerateIfc.
        /// </summary>
        public double r => mRootRadius;
        /// <summary>
        /// A NaN value is treated as 0 by genGeomXSectWorker and wireframeMesh.
        /// </summary>
        internal double mRootRadius;

        /// <summary>
        /// Starts as WELDED for every constructor here; the copy constructor does not set it, so
        /// copies also start as WELDED.
        /// </summary>
        internal StructPropSec.TYPE mSectionType = StructPropSec.TYPE.WELDED;

        /// <summary>
        /// Unnamed section with every dimension left at its default, including a root radius of 0.
        /// </summary>
        public StructIProperties() : base("") { }

        /// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="p">Section properties to copy</param>
        public StructIProperties(StructIProperties p) : base(p)
        {
            // The base constructor copies the shared data; only the root radius is copied here.
            mRootRadius = p.mRootRadius;
        }

        public override void computeAttributes()
        {
            double ATrib = A;
            // Each attribute is computed only when it is still zero, so values loaded from a
            // catalogue (dims longer than 6) are kept. A is two flanges plus the web between them
            // plus four root fillets of r²(1 − π/4) each. Example: mh=300, mb=150, mTW=7, mTF=10,
            // r=0 gives 2·150·10 + 7·280 = 4960.
            if (ATrib == 0)
                A = 2 * mb * mTF + mTW * (mh - 2 * mTF) + 4 * (Math.Pow(r, 2) * (1 - 0.25 * Math.PI));
            // Full outer rectangle minus the two voids beside the web. With mh=300, mb=150, mTW=7,
            // mTF=10: (150·300³ − 143·280³)/12 ≈ 75,905,333. Only A uses the root radius.
            if (Iyy == 0)
                Iyy = (mb * Math.Pow(mh, 3) - (mb - mTW) * Math.Pow(mh - 2 * mTF, 3)) / 12;
            // Two flanges bending about their own middle plus the web strip. Same example:
            // (2·10·150³ + 280·7³)/12 ≈ 5,633,003.
            if (Izz == 0)
                Izz = (2 * mTF * Math.Pow(mb, 3) + (mh - 2 * mTF) * Math.Pow(mTW, 3)) / 12;
            // Thin-wall sum of b·t³/3 over the flanges and the web, with the web length taken as
            // mh − mTF. Same example: (2·150·10³ + 290·7³)/3 ≈ 133,157.
            if (It == 0)
                It = (2 * mb * Math.Pow(mTF, 3) + (mh - mTF) * Math.Pow(mTW, 3)) / 3;
            // A fixed factor times the web area over mh − mTF. Same example: 0.86167·7·290 ≈ 1749.
            if (Asz == 0)
                Asz = 0.8616666666666667 * mTW * (mh - mTF);
            // Five sixths of the area of both flanges. Same example: 5/6·10·2·150 = 2500.
            if (Asy == 0)
                Asy = 5 / 6.0 * mTF * 2 * mb;
        }

        /// <summary>
        /// Sets only the five dimensions; the section constants stay zero until computeAttributes
        /// fills them.
        /// </summary>
        public StructIProperties(string name, double depth, double width, double webThick, double FlangeThick, double rootRadius) : base(name)
        {
            mh = depth;
            mb = width;
            mTW = webThick;
            mTF = FlangeThick;
            mRootRadius = rootRadius;
        }

        /// <summary>
        /// dims is read in a fixed order: weight, depth, width, web thickness, flange thickness,
        /// root radius, so it needs at least six entries.
        /// </summary>
        public StructIProperties(string name, double[] dims) : base(name)
        {
            weight = dims[0];
            mh = dims[1];
            mb = dims[2];
            mTW = dims[3];
            mTF = dims[4];
            mRootRadius = dims[5];
            // Any longer array must reach index 18, because the block reads entries 6 to 18 with
            // no length check for each one.
            if (dims.Length > 6)
            {
                A = dims[6];
                Iyy = dims[7];
                Welyy = dims[8];
                Wplyy = dims[9];
                iy = dims[10];
                Avz = dims[11];
                Izz = dims[12];
                Welzz = dims[13];
                Wplzz = dims[14];
                iz = dims[15];
                ss = dims[16];
                It = dims[17];
                Iw = dims[18];
            }
        }

        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
        {
            StructIProperties section2 = (StructIProperties)sect2;
            // Interpolates depth and width linearly between this section and sect2. A scale of 0
            // gives this section and 1 gives sect2; for example, mh=300, sect2.mh=400 and scale
            // 0.25 give 325. The thicknesses and root radius come from this section only. The cast
            // throws if sect2 is not a StructIProperties.
            double newdepth = mh + (section2.mh - mh) * scale;
            double newwidth = mb + (section2.mb - mb) * scale;
             return new StructIProperties("", newdepth , newwidth, mTW, mTF, mRootRadius);
        }

        public override StructBaseProperties extrapSect2d(double scale)
        {
            // Scales only the depth and width; the thicknesses and root radius are kept.
            return new StructIProperties("", mh * scale, mb * scale, mTW, mTF, mRootRadius);
        }

        public override StructBaseProperties scale(double scale)
        {
            // Scales all five dimensions, so the shape stays similar: 300×150×7×10 with r=15 at
            // scale 2 gives 600×300×14×20 with r=30.
            return new StructIProperties("", mh * scale, mb * scale, mTW * scale, mTF * scale, mRootRadius * scale);
        }

        internal override SectionExtents __nd22ac7780c3e6822dc147a2d()
        {
            SectionExtents a = new SectionExtents();
            // Outer faces along the depth at ±mh/2; for mh=300 and mTF=10 this gives ±150, with
            // inner faces at ±140.
            a.mOuterPositive = mh / 2;
            a.mOuterNegative = -mh / 2;
            // The extra entries are the inner faces of the two flanges, at ±(mh/2 − mTF).
            a.mInnerFaces = new double[] { mh / 2 - mTF, -mh / 2 + mTF };
            return a;
        }

        internal override SectionExtents __nf5f5dfa21fe4b9119a22ef64()
        {
            SectionExtents a = new SectionExtents();
            // Outer faces across the width at ±mb/2.
            a.mOuterPositive = mb / 2;
            a.mOuterNegative = -mb / 2;
            // The extra entries are the two faces of the web, at ±mTW/2.
            a.mInnerFaces = new double[] { mTW / 2, -mTW / 2 };
            return a;
        }

        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            Rhino.Geometry.PolyCurve pl = new Rhino.Geometry.PolyCurve();
            // The curves lie in the x=0 plane, with y across the width and z along the depth.
            double rR =double.IsNaN(mRootRadius) ? 0 : mRootRadius;
            // The outline starts on the right face of the web, just above the lower fillet, and
            // runs up the web.
            Rhino.Geometry.Point3d st =new Rhino.Geometry.Point3d(0, mTW / 2, -mh / 2 + mTF + rR);
            Rhino.Geometry.Point3d end = new Rhino.Geometry.Point3d(0, mTW / 2, mh / 2 - mTF - rR);
            Rhino.Geometry.LineCurve l1 = new Rhino.Geometry.LineCurve(st, end);
            pl.Append(l1);
            Rhino.Geometry.Point3d tmp;
            if (rR > 0)
            {
                // The arc passes through its 45° point, offset by rR·√2/2 from the fillet centre,
                // which makes it a quarter circle from the web face to the underside of the
                // flange.
                Rhino.Geometry.Point3d mid = new Rhino.Geometry.Point3d(0, mTW / 2 + rR - rR * 0.7071068, mh / 2 - mTF - rR + rR * 0.7071068);
                tmp = new Rhino.Geometry.Point3d(0, mTW / 2 + rR, mh / 2 - mTF);
                Rhino.Geometry.ArcCurve c1 = new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc(end, mid, tmp));
                pl.Append(c1);
            }
            else
                tmp = end;
            // Around the right tip of the top flange, up to the top face, then across it to the
            // left edge.
            end = new Rhino.Geometry.Point3d(0, mb / 2, mh / 2 - mTF);
            pl.Append(new Rhino.Geometry.LineCurve(tmp, end));
            tmp = new Rhino.Geometry.Point3d(0, mb / 2, mh / 2);
            pl.Append(new Rhino.Geometry.LineCurve(end, tmp));
            pl.Append(new Rhino.Geometry.LineCurve(tmp, new Rhino.Geometry.Point3d(0, -mb / 2, mh / 2)));//line4
            end = new Rhino.Geometry.Point3d(0, -mb / 2, mh / 2 - mTF);
            pl.Append(new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(0, -mb / 2, mh / 2), end));//line5
            // Back in along the underside of the top flange toward the left side of the web; the
            // point stops rR short of the web when there is a fillet.
            tmp = new Rhino.Geometry.Point3d(0,-mTW/2-rR,mh/2-mTF);
            pl.Append(new Rhino.Geometry.LineCurve(end, tmp));//line6
            if (rR > 0)
            {
                end = new Rhino.Geometry.Point3d(0, -mTW / 2, mh / 2 - mTF - rR);
                Rhino.Geometry.ArcCurve c1 = new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc(tmp, new Rhino.Geometry.Point3d(0, -mTW / 2 - rR + rR * 0.7071068, mh / 2 - mTF - rR + rR * 0.7071068), end));
                pl.Append(c1);
            }
            else
                end = tmp;
            // Down the left face of the web; the fillet arcs reuse the same 45° point
            // construction, mirrored.
            tmp = new Rhino.Geometry.Point3d(0, -mTW / 2, -mh / 2 + mTF + rR);
            pl.Append(new Rhino.Geometry.LineCurve(end, tmp));//line7

            if (rR > 0)
            {
                end = new Rhino.Geometry.Point3d(0, -mTW / 2 - rR, -mh / 2 + mTF);
                Rhino.Geometry.ArcCurve c1 = new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc(tmp, new Rhino.Geometry.Point3d(0, -mTW / 2 - rR + rR * 0.7071068, -mh / 2 + mTF + rR - rR * 0.7071068), end));
                pl.Append(c1);
            }
            else
                end = tmp;
            // Out to the left tip of the bottom flange, down, across the bottom face and up the
            // right tip.
            tmp = new Rhino.Geometry.Point3d(0, -mb / 2, -mh / 2 + mTF);
            pl.Append(new Rhino.Geometry.LineCurve(end, tmp));
            end = new Rhino.Geometry.Point3d(0, -mb / 2, -mh / 2);
            pl.Append(new Rhino.Geometry.LineCurve(tmp, end));

            tmp = new Rhino.Geometry.Point3d(0, mb / 2, -mh / 2);
            pl.Append(new Rhino.Geometry.LineCurve(end, tmp));//line11
            end = new Rhino.Geometry.Point3d(0, mb / 2, -mh / 2 + mTF);
            pl.Append(new Rhino.Geometry.LineCurve(tmp, end));//line12

            // In along the top of the bottom flange. The last fillet ends at the start point,
            // which closes the loop; with no radius, this segment itself ends there.
            tmp = new Rhino.Geometry.Point3d(0, mTW / 2 + rR, -mh / 2 + mTF);
            pl.Append(new Rhino.Geometry.LineCurve(end, tmp));
            if (rR > 0)
            {
                Rhino.Geometry.Point3d mid = new Rhino.Geometry.Point3d(0, mTW / 2 + rR - rR * 0.7071068, -mh / 2 + mTF + rR - rR * 0.7071068);
                Rhino.Geometry.ArcCurve c1 = new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc(tmp, mid, new Rhino.Geometry.Point3d(0, mTW / 2, -mh / 2 + mTF + rR)));
                pl.Append(c1);
            }
            List<Rhino.Geometry.Curve> cvs1 = new List<Rhino.Geometry.Curve>() { pl };
            // The same corners with each fillet replaced by a straight chord, skipped when rR is
            // 0. In both cases the last point equals the first, so the polyline is closed.
            Rhino.Geometry.Polyline outer = new Rhino.Geometry.Polyline();
            outer.Add(new Rhino.Geometry.Point3d(0, mTW / 2, -mh / 2 + mTF + rR));
            outer.Add(new Rhino.Geometry.Point3d(0, mTW / 2, mh / 2 - mTF - rR));
            if (rR > 0)
                outer.Add(new Rhino.Geometry.Point3d(0, mTW / 2 + rR, mh / 2 - mTF));
            outer.Add(new Rhino.Geometry.Point3d(0, mb / 2, mh / 2 - mTF));
            outer.Add(new Rhino.Geometry.Point3d(0, mb / 2, mh / 2));
            outer.Add(new Rhino.Geometry.Point3d(0, -mb / 2, mh / 2));
            outer.Add(new Rhino.Geometry.Point3d(0, -mb / 2, mh / 2 - mTF));
            outer.Add(new Rhino.Geometry.Point3d(0, -mTW / 2 - rR, mh / 2 - mTF));
            if (rR > 0)
                outer.Add(new Rhino.Geometry.Point3d(0, -mTW / 2, mh / 2 - mTF - rR));
            outer.Add(new Rhino.Geometry.Point3d(0, -mTW / 2, -mh / 2 + mTF + rR));
            if(rR>0)
                outer.Add(new Rhino.Geometry.Point3d(0, -mTW / 2 - rR, -mh / 2 + mTF));
            outer.Add(new Rhino.Geometry.Point3d(0, -mb / 2, -mh / 2 + mTF));
            outer.Add(new Rhino.Geometry.Point3d(0, -mb / 2, -mh / 2));
            outer.Add(new Rhino.Geometry.Point3d(0, mb / 2, -mh / 2));
            outer.Add(new Rhino.Geometry.Point3d(0, mb / 2, -mh / 2 + mTF));
            outer.Add(new Rhino.Geometry.Point3d(0, mTW / 2 + rR, -mh / 2 + mTF));
            if (rR > 0)
                outer.Add(new Rhino.Geometry.Point3d(0, mTW / 2, -mh / 2 + mTF + rR));
            List<Rhino.Geometry.Curve> cvs2 = new List<Rhino.Geometry.Curve>() { new Rhino.Geometry.PolylineCurve(outer) };
            // The filleted curve and the chorded polyline are both given to calcXSectFromCurve,
            // whose result replaces mGeom.
            mGeom = calcXSectFromCurve(cvs1, cvs2, forceSecCentroid, tol);
        }

        internal override bool wireframeMesh(double scale, ref Rhino.Geometry.Mesh filletSolid, ref Rhino.Geometry.Mesh filletOutline, ref Rhino.Geometry.Mesh solid, ref Rhino.Geometry.Mesh outline)
        {
            // inH is the depth and ouH the width; the halves below place the flange edges at
            // ±outWe and ±outHe, and the inner flange faces at ±inHe.
            double inH = mh;
            double ouH = mb;
            double webT = mTW;
            double flgT = mTF;
            double outHe = inH / 2;
            double outWe = ouH / 2;
            double webTe = webT / 2;
            double inHe = inH / 2 - flgT;
            List<Rhino.Geometry.Point3d> pts = new List<Rhino.Geometry.Point3d>(12);
            pts.Add(new Rhino.Geometry.Point3d(0, -outWe, outHe));
            pts.Add(new Rhino.Geometry.Point3d(0, outWe, outHe));
            pts.Add(new Rhino.Geometry.Point3d(0, outWe, inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, webTe, inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, webTe, -inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, outWe, -inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, outWe, -outHe));
            pts.Add(new Rhino.Geometry.Point3d(0, -outWe, -outHe));
            pts.Add(new Rhino.Geometry.Point3d(0, -outWe, -inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, -webTe, -inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, -webTe, inHe));
            pts.Add(new Rhino.Geometry.Point3d(0, -outWe, inHe));
            // Read in groups of four, the indices cover the top flange (0,1,2,11), the web
            // (10,3,4,9) and the bottom flange (8,5,6,7).
            List<int> tris = new List<int>(new int[] { 0, 1, 2, 11, 10, 3, 4, 9, 8, 5, 6, 7 });
            // Consecutive pairs trace the twelve-point outline and close it with 11 to 0.
            List<int> edgs = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 0 });
            StructSectMesh sect = new StructSectMesh(pts, tris, edgs);
            solid = GeomXsect.genMesh(sect, scale);
            // Built from the same points and edges with an empty index list, so only the edges are
            // kept.
            sect = new StructSectMesh(pts, new List<int>(), edgs);
            outline = GeomXsect.genMesh(sect, scale);
            // A radius of 0 or NaN skips the fillet mesh.
            double eR = double.IsNaN(mRootRadius) ? 0 : mRootRadius;
            if (eR != 0)
            {
                // Each fillet becomes one straight cut from (±t1, ±inHe) to (±webTe, ±t2). With
                // mTW=7, mh=300, mTF=10 and r=15, t1 = 18.5 and t2 = 125.
                double t1 = webT / 2 + eR;
                double t2 = mh / 2 - mTF - eR;
                pts = new List<Rhino.Geometry.Point3d>(16);
                pts.Add(new Rhino.Geometry.Point3d(0, -outWe, outHe));
                pts.Add(new Rhino.Geometry.Point3d(0, outWe, outHe));
                pts.Add(new Rhino.Geometry.Point3d(0, outWe, inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, t1, inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, webTe, t2));
                pts.Add(new Rhino.Geometry.Point3d(0, webTe, -t2));
                pts.Add(new Rhino.Geometry.Point3d(0, t1, -inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, outWe, -inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, outWe, -outHe));
                pts.Add(new Rhino.Geometry.Point3d(0, -outWe, -outHe));
                pts.Add(new Rhino.Geometry.Point3d(0, -outWe, -inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, -t1, -inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, -webTe, -t2));
                pts.Add(new Rhino.Geometry.Point3d(0, -webTe, t2));
                pts.Add(new Rhino.Geometry.Point3d(0, -t1, inHe));
                pts.Add(new Rhino.Geometry.Point3d(0, -outWe, inHe));
                // Five groups of four: the top flange, the upper fillet band, the web, the lower
                // fillet band and the bottom flange.
                tris = new List<int>(new int[] { 0, 1, 2, 15, 14, 3, 4, 13, 13, 4, 5, 12, 12, 5, 6, 11, 10, 7, 8, 9 });
                edgs = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13, 14, 14, 15, 15, 0 });
                sect = new StructSectMesh(pts, tris, edgs);
                filletSolid = GeomXsect.genMesh(sect, scale);
                sect = new StructSectMesh(pts, new List<int>(), edgs);
                filletOutline = GeomXsect.genMesh(sect, scale);
            }
            else
            {
                // Without fillets, the fillet meshes are copies of the plain ones, so both ref
                // outputs are always assigned.
                filletOutline = outline.DuplicateMesh();
                filletSolid = solid.DuplicateMesh();
            }
            return true;
        }

        /// <summary>
        /// For internal use
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Catalogue sections are shown by name alone. Other sections are shown by their four
            // dimensions, formatted with valleBex.ni.
            if (mIsCatalogue)
                return mName;
            else
                return StringResources.Get(181236) + mh.ToString(valleBex.ni) + StringResources.Get(181198) + mb.ToString(valleBex.ni) + StringResources.Get(181198) + mTW.ToString(valleBex.ni) + StringResources.Get(181198) + mTF.ToString(valleBex.ni);
        }

        internal override IfcProfileDef GenerateIfc(DatabaseIfc db, string name, double scale, List<int> ids)
        {
            // mb and mh are passed in that order, each multiplied by scale along with the
            // thicknesses.
            IfcIShapeProfileDef s = new IfcIShapeProfileDef(db, name, mb * scale, mh * scale, mTW * scale, mTF * scale);
            // The new profile's StepId is added to ids before doSecProps runs.
            ids.Add(s.StepId);
            // The radius is set only when above 1e-6, so a zero or NaN root radius leaves
            // FilletRadius unset.
            if (r > 1e-6)
                s.FilletRadius = r * scale;
            if (er > 1e-6)
                s.FlangeEdgeRadius = er * scale;
            // doSecProps gets the same ids list, which already holds this profile's id.
            return doSecProps(s, scale, ids);
        }
    }
}
