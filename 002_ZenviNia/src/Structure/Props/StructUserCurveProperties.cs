/*
 * Holds a section defined directly by user curves, each duplicated so the caller's curves are not
 * shared. The first curve drives the wireframe mesh and is the outer boundary in IFC export. Any
 * further curves are exported as voids, and all curves feed the section geometry.
 */
using CSiAPIv1 ;
using Rhino.Geometry;
using ZenviNia.Ifc ;
using System;
using System.Collections.Generic;
using System.Linq ;

namespace ZenviNia.Structure.Props
{
    public class StructUserCurveProperties : StructBaseProperties
    {
        internal List<Curve> mCurves = new List<Curve>() ;
        internal StructUserCurveProperties(StructUserCurveProperties p) : base(p)
        {
            mCurves = new List<Curve>(p.mCurves.Count) ;
            for (int i = 0; i < p.mCurves.Count; i++)
                mCurves.Add(p.mCurves[i].DuplicateCurve()) ;
        }
        internal StructUserCurveProperties(string name, List<Curve> curves)
        {
            mName = name;
            int c = curves.Count ;
            for (int i = 0; i < c; i++)
                mCurves.Add(curves[i].DuplicateCurve()) ;
        }
        /// <summary>
        /// Joins the first curve into a polyline, using 0.08726646259971647 radians (5 degrees) as
        /// the corner angle. The last point is assumed to repeat the first. For a closed square
        /// with 5 points, the result has vertices 0 to 3 and edges 0-1, 1-2, 2-3 and 3-0, with no
        /// faces. All four outputs get copies of the same mesh.
        /// </summary>
        internal override bool wireframeMesh(double tol, ref Mesh mesh, ref Mesh mesht, ref Mesh meshb, ref Mesh meshc)
        {
            Polyline pl = ZenviNia.SolviFen.SolviFen.joinCurvesQuadSharpCorners(mCurves[0], 0.001, 0.001, 0.08726646259971647) ;
            List<int> faceList = new List<int>() ;
            List<int> li = new List<int>() ;
            List<Point3d> verts = new List<Point3d>() ;
            for (int i = 0; i < pl.Count - 2; i++)
            {
                verts.Add(pl[i]);
                li.Add(i);
                li.Add(i + 1);
            }
            verts.Add(pl[pl.Count - 2]) ;
            li.Add(pl.Count - 2); li.Add(0);
            StructSectMesh sm = new StructSectMesh(verts, faceList, li) ;
            mesh = GeomXsect.genMesh(sm, tol) ;
            meshb = mesh.DuplicateMesh();
            meshc = mesh.DuplicateMesh();
            mesht = mesh.DuplicateMesh();
            return true;
        }
        protected override void genGeomXSectWorker(bool forceSecCentroid, double tol)
        {
            mGeom = calcXSectFromCurve(mCurves, null, forceSecCentroid, tol);
        }
        /// <summary>
        /// Returns null when there are no curves. The first curve is scaled. If it is planar with a
        /// normal not parallel to world Z, it is remapped with a world YZ/XY change of basis. That
        /// same transform is then applied to every void curve, whatever their own planes.
        /// </summary>
        internal override IfcProfileDef GenerateIfc(DatabaseIfc db, string name, double scale, List<int> entities)
        {
            if (mCurves.Count <= 0)
                return null ;
            Curve c = mCurves[0].DuplicateCurve() ;
            Plane p = Plane.Unset ;
            Transform tr = Rhino.Geometry.Transform.Identity;
            c.Scale(scale);
            if (c.TryGetPlane(out p, db.Tolerance))
            {
                if (p.ZAxis.IsParallelTo(Vector3d.ZAxis, db.ToleranceAngleRadians) == 0)
                    tr = Rhino.Geometry.Transform.ChangeBasis(Plane.WorldXY, Plane.WorldYZ);
            }
            c.Transform(tr);
            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(db.Tolerance, db.Tolerance, Math.PI / 180) { AllowCompositeCurve = true, AllowIndexedPolyCurve = true };
            IfcBoundedCurve profile = IfcBoundedCurve.fromCurve(db, c, options, entities);
            // A single curve gives a closed or open arbitrary profile, depending on whether it is
            // closed.
            if (mCurves.Count == 1)
            {
                IfcProfileDef xx = null;
                if (c.IsClosed)
                    xx = new IfcArbitraryClosedProfileDef(name, profile);
                else
                    xx = new IfcArbitraryOpenProfileDef(name, profile);
                entities.Add(xx.StepId);
                return xx;
            }

            List<IfcCurve> voids = new List<IfcCurve>(mCurves.Count - 1);
            for (int i = 1; i < mCurves.Count; i++)
            {
                Curve subCurve = mCurves[i].DuplicateCurve();
                subCurve.Scale(scale);
                subCurve.Transform(tr);
                voids.Add(IfcBoundedCurve.fromCurve(db, subCurve, options, entities));
            }
            IfcArbitraryProfileDefWithVoids pd = new IfcArbitraryProfileDefWithVoids(name, profile, voids);
            entities.Add(pd.StepId);
            return pd;
        }
    }
}
