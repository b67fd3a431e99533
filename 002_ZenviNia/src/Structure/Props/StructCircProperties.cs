/*
 * Describes a circular frame section by one diameter. It fills in any missing area, inertia,
 * torsion and shear-area values from that diameter. It writes the section to the structural
 * analysis API as a plain circle or as a section-designer solid circle, builds cross-section
 * curves and preview meshes, and exports an IFC circle profile. Interpolation and scaling return
 * new unnamed sections and leave this one as it is.
 */
using System;
using System.Collections.Generic;

using ZenviNia.Ifc;

using Rhino.Geometry;

using Grasshopper.Kernel;

using Grasshopper.Kernel.Types;

namespace ZenviNia.Structure.Props
{
    public class StructCircProperties : StructBaseProperties
    {
        /// <summary>
        /// This is the only shape value: the derived properties, meshes, API calls and exports all
        /// read it, and the copy constructor carries it over.
        /// </summary>
        internal double mDiameter;
        public double d
        {
            get
            {
                return mDiameter;
            }
        }
        internal override string GetCatalogueFile()
        {
            return "Circular Hollow D" + d.ToString(valleBex.ni);
        }
        internal override bool getProperty(CSiAPIv1.cSapModel m,
            string outName, string material, int col, string t, string modifiers,
            StructureAnalysisModel.BakeOptions opt, StructureAnalysisModel.BakeFactory fac)
        {
            // The local d hides the property: this.d is the diameter and d is the bake factor, so
            // a 0.3 diameter with factor 1000 is sent as 300. A nonzero API return code counts as
            // failure.
            double d = opt.factor;
            return m.PropFrame.SetCircle(outName, material, this.d * d, col, t, modifiers) == 0;
        }

        internal override bool SetConcrete(CSiAPIv1.cSapModel m,
            string outName, string fileName, string material, string integrationType,
            int col, double colX, double colY, double scaleFactor, double dimFactor)
        {
            // The offsets and the diameter are multiplied by dimFactor, while scaleFactor goes to
            // the API unchanged.
            int ret = m.PropFrame.SDShape.SetSolidCircle(outName, ref fileName, material, "",
            colX * dimFactor, colY * dimFactor, d * dimFactor, col, false, 8, scaleFactor, 2);
            return ret == 0;
        }
        public StructCircProperties() { }
        internal StructCircProperties(StructCircProperties sect) : base(sect)
        { mDiameter = sect.mDiameter; }
        public override void computeAttributes()
        {
            // Each value is filled only while it is still zero, so values set earlier are kept.
            // For d = 0.2: A = π·0.04/4 ≈ 0.0314, Iyy = Izz = π·0.0016/64 ≈ 7.85e-5, and It is
            // twice that, ≈ 1.57e-4.
            if (A == 0)
                A = Math.PI * Math.Pow(mDiameter, 2) / 4;
            if (Iyy == 0)
                Iyy = Izz = Math.PI * Math.Pow(mDiameter, 4) / 64;
            if (It == 0)
                It = Math.PI * Math.Pow(mDiameter, 4) / 32;
            if(Asy == 0)
            {
                // The shear area is 0.85714 of A, and Asz copies Asy when Asz is zero.
                Asy = 0.85714 * A;
            }
            if (Asz == 0)
                Asz = Asy;
        }
        public StructCircProperties(string name, double Diameter) : base(name) { mDiameter = Diameter; }
        
        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
        {
            StructCircProperties sta = (StructCircProperties)sect2;
            // This is linear interpolation. Scale 0 gives this diameter and 1 gives sect2's; with
            // 0.2 and 0.4, scale 0.5 gives 0.3. Scales outside 0..1 extrapolate, and the cast
            // throws if sect2 is not circular.
            return new StructCircProperties("", mDiameter + (sta.mDiameter - mDiameter) * scale);
        }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            return new StructCircProperties("", mDiameter * scale);
        }
        
        public override StructBaseProperties scale(double scale)
        {
            return new StructCircProperties("", mDiameter * scale);
        }

        internal override bool matches(StructBaseProperties sect2, double tol)
        {
            StructCircProperties sta = sect2 as StructCircProperties;
            if (sta != null)
            {
                // The diameters must differ by less than tol before the base comparison decides;
                // any other section type fails.
                if (Math.Abs(mDiameter - sta.mDiameter) < tol)
                {
                    return base.matches(sect2, tol);
                }
            }
            return false;
        }

        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            // The three points are both ends of the Y diameter and the top of the Z axis, so the
            // circle is centred at the origin in the YZ plane with radius d/2.
            Circle cc = new Circle(new Point3d(0, -mDiameter / 2, 0), new Point3d(0, mDiameter / 2, 0), new Point3d(0, 0, mDiameter / 2));
            List<Rhino.Geometry.Curve> crv = new List<Rhino.Geometry.Curve>();
            crv.Add(new ArcCurve(cc));
            mGeom = calcXSectFromCurve(crv, null, forceSecCentroid, tol);
        }
        internal override bool 
            wireframeMesh(double minEdge, ref Mesh YZ, ref Mesh XY, ref Mesh edgeYZ, ref Mesh edgeXY)
        {
            List<Point3d> pts = new List<Point3d>(4);
            double r = mDiameter / 2;
            // The eight points step by 45° clockwise from the top. For r = 0.1 the diagonal
            // offsets are 0.1·cos 45° ≈ 0.0707.
            double offSides = r * Math.Cos(Math.PI / 4);
            pts.Add(new Point3d(0, 0, r));
            pts.Add(new Point3d(0, offSides, offSides));
            pts.Add(new Point3d(0, r, 0));
            pts.Add(new Point3d(0, offSides, -offSides));
            pts.Add(new Point3d(0, 0, -r));
            pts.Add(new Point3d(0, -offSides, -offSides));
            pts.Add(new Point3d(0, -r, 0));
            pts.Add(new Point3d(0, -offSides, offSides));
            // The indices form four groups of four running from top to bottom across the octagon;
            // the first and last groups repeat an index, so they close into triangles. The edge
            // list closes the ring from point 7 back to 0.
            List<int> ips = new List<int>(new int[] { 0, 1, 7, 7, 7, 1, 2, 6, 6, 2, 3, 5, 5, 3, 4, 4 });
            List<int> edges = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7,0 });
            StructSectMesh sm = new StructSectMesh(pts, ips, edges);
            Mesh mesh = GeomXsect.genMesh(sm, minEdge);
            YZ = mesh;
            // The XY mesh is built from the same points with no face indices, so it carries edges
            // only.
            sm = new StructSectMesh(pts, new List<int>(), edges);
            XY = GeomXsect.genMesh(sm, minEdge);
            // The edge meshes are duplicates, so a later change to YZ or XY does not reach them.
            edgeYZ = YZ.DuplicateMesh();
            edgeXY = XY.DuplicateMesh();
            return true;
        }

        public override string ToString()
        {
            return (mIsCatalogue ? mName : "Circular Hollow: d=" + mDiameter.ToString(valleBex.ni));
        }

        internal override IfcProfileDef GenerateIfc
            (DatabaseIfc model, string name, double factor, List<int> accessories)
        {
                // An IFC circle profile takes a radius, so half the diameter is scaled by factor.
                // The new profile's step id is appended to accessories.
                IfcCircleProfileDef ipcd = new IfcCircleProfileDef(model, name, d / 2 * factor);
                accessories.Add(ipcd.StepId);
                return ipcd;
        }

        public override double getDepth()
        {
            return mDiameter;
        }
        public override double getWidth()
        {
            return mDiameter;
        }
    }
}
