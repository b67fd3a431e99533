/*
 * Describes a solid rectangular frame section by depth h and width b. It fills in any missing
 * area, bending inertias and torsion constant from those dimensions. It writes the section to the
 * analysis API as a plain rectangle or as a section-designer solid rectangle, builds cross-section
 * curves and preview meshes, and exports an IFC rectangle profile. Interpolation and scaling
 * create new unnamed sections.
 */
using System;
using System.Collections.Generic;

using ZenviNia.Ifc;

using Rhino.Geometry;

using Grasshopper.Kernel;

using Grasshopper.Kernel.Types;

namespace ZenviNia.Structure.Props
{
    public class StructRectProperties : StructBasePropertiesTyp 
    {
        internal override string GetCatalogueFile()
        {
            return "Rectangle: h=" + h.ToString(valleBex.ni) + ", b=" + b.ToString(valleBex.ni);
        }

        internal override bool getProperty(CSiAPIv1.cSapModel m,
            string outName, string material, int col, string t, string modifiers,
            StructureAnalysisModel.BakeOptions opt, StructureAnalysisModel.BakeFactory fac)
        {
            double d = opt.factor;
            // Both dimensions are scaled by the bake option factor. A nonzero return code from the
            // analysis API is reported as failure.
            return m.PropFrame.SetRectangle(outName, material, h * d, b * d, col, t, modifiers) == 0;
        }

        internal override bool SetConcrete(CSiAPIv1.cSapModel m,
            string outName, string fileName, string material,string integrationType,
            int col, double colX, double colY, double scaleFactor, double dimFactor)
        {
            // Unlike the plain rectangle call above, this call passes scaleFactor before col. Both
            // dimensions and both offsets are multiplied by dimFactor.
            int ret = m.PropFrame.SDShape.SetSolidRect(outName, ref fileName, material, "",
            colX * dimFactor, colY * dimFactor, h * dimFactor, b * dimFactor, scaleFactor, col, false);
            return ret == 0;
        }

        /// <summary>
        /// The default is a 1 by 1 section with an empty name.
        /// </summary>
        public StructRectProperties() : this("", 1, 1) { }
        internal StructRectProperties(StructRectProperties sect) : base(sect)
        { }
        public override void computeAttributes()
        {
            // Each value is filled only while it is zero. For h = 0.4 and b = 0.2: A = 0.08, Iyy =
            // 0.2·0.064/12 ≈ 1.067e-3 and Izz = 0.4·0.008/12 ≈ 2.67e-4. Shear areas are not set
            // here.
            if(A == 0)
                A = mh * mb;
            if(Iyy == 0)
            {
                Iyy = mb * Math.Pow(mh, 3) / 12;
            }
            if (Izz == 0)
            {
                Izz = mh * Math.Pow(mb, 3) / 12;
            }
            if(It == 0)
            {
                // Min and max make the torsion result the same whichever side is deeper. For 0.4 ×
                // 0.2 the ratio is 0.5 and the inner term is 1 − 0.0016/0.3072 ≈ 0.9948, so the
                // bracket is 1/3 − 0.1045 ≈ 0.2289 and It ≈ 0.0032·0.2289 ≈ 7.3e-4.
                double min = Math.Min(mh,mb);
                double max = Math.Max(mh, mb);
                It = max * Math.Pow(min, 3) * (1.0/3.0 - 0.21 * min / max * (1 - Math.Pow(min,4) / ( 12 * Math.Pow(max, 4))));
            }
        }
        /// <summary>
        /// Depth is stored in mh and width in mb.
        /// </summary>
        public StructRectProperties(string name, double depth, double width) : base(name) { mh = depth; mb = width; }
        
        public override StructBaseProperties extrapSect2d(StructBaseProperties sect2, double scale)
        {
            StructRectProperties sta = (StructRectProperties)sect2;
            // Both dimensions are interpolated with the same scale; the cast throws if sect2 is
            // not rectangular.
            return new StructRectProperties("", mh + (sta.mh - mh) * scale, mb + (sta.mb - mb) * scale);
        }
        public override StructBaseProperties extrapSect2d(double scale)
        {
            return new StructRectProperties("", mh * scale, mb * scale);
        }
        
        public override StructBaseProperties scale(double scale)
        {
            return new StructRectProperties("", mh * scale, mb * scale);
        }

        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            List<Point3d> pts = new List<Point3d>(5);
            // The polyline repeats its first point to close. It is centred at the origin, with
            // width along Y and depth along Z.
            pts.Add(new Point3d(0, -mb / 2, -mh / 2));
            pts.Add(new Point3d(0, -mb / 2, mh / 2));
            pts.Add(new Point3d(0, mb / 2, mh / 2));
            pts.Add(new Point3d(0, mb / 2, -mh / 2));
            pts.Add(new Point3d(0, -mb / 2, -mh / 2));
            List<Rhino.Geometry.Curve> crv = new List<Rhino.Geometry.Curve>();
            crv.Add(new PolylineCurve(pts));
            mGeom = calcXSectFromCurve(crv, null, forceSecCentroid, tol);

        }

        internal override bool 
            wireframeMesh(double minEdge, ref Mesh YZ, ref Mesh XY, ref Mesh edgeYZ, ref Mesh edgeXY)
        {
            List<Point3d> pts = new List<Point3d>(4);
            // Here there are four corners without a repeat. The single face uses all four, and the
            // edge list closes from 3 back to 0.
            pts.Add(new Point3d(0, -mb / 2, mh / 2));
            pts.Add(new Point3d(0, mb / 2, mh / 2));
            pts.Add(new Point3d(0, mb / 2, -mh / 2));
            pts.Add(new Point3d(0, -mb / 2, -mh / 2));
            List<int> ips = new List<int>(new int[] { 0, 1, 2, 3 });
            List<int> edges = new List<int>(new int[] { 0, 1, 1, 2, 2, 3, 3, 0 });
            StructSectMesh sm = new StructSectMesh(pts, ips, edges);
            Mesh mesh = GeomXsect.genMesh(sm, minEdge);
            YZ = mesh;
            // The XY mesh has no face indices, so it holds edges only; the edge meshes are
            // independent duplicates.
            sm = new StructSectMesh(pts, new List<int>(), edges);
            Mesh lines = GeomXsect.genMesh(sm, minEdge);
            XY = lines;
            edgeYZ = YZ.DuplicateMesh();
            edgeXY = XY.DuplicateMesh();
            return true;
        }

        public override string ToString()
        {
            return (mIsCatalogue ? mName : "Rectangular Var: h=" + mh.ToString(valleBex.ni) + ", b=" + mb.ToString(valleBex.ni));
        }

        internal override IfcProfileDef 
        GenerateIfc(DatabaseIfc model, string name, double factor, List<int> accessories)
        {
                // The IFC profile takes width first, then depth, both scaled by factor.
                return new IfcRectangleProfileDef(model, name, mb * factor, mh * factor);
        }
      
        internal override bool matches(StructBaseProperties other, double tol)
        {
            StructRectProperties sta = other as StructRectProperties;
            if(sta != null)
            {
                // A StructRHSProperties never matches, even when it passes the cast above.
                if (other is StructRHSProperties)
                    return false;
                // Only h and b are compared, each within tol; no base comparison is made.
                if (Math.Abs(mh - sta.h) < tol)
                    return Math.Abs(mb - sta.b) < tol;
            }
            return false;
        }
    }
}
