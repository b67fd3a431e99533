using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.Structure.Props
{
    /// <summary>
    /// Geometry of a cross section. The outline curves lie in the world YZ plane (x = 0) in SI
    /// units, the first curve being the outer boundary and any others the holes. Solids and meshes
    /// run one unit along X, so a member is drawn by stretching them to its length.
    /// </summary>
    public class GeomXsect
    {
        internal string mName = "";
        internal List<Curve> mCurves = new List<Curve>(), mCurvesNoFillets = new List<Curve>();
        // Meshes and solids in the order: with fillets capped, with fillets open, without fillets
        // capped, without fillets open.
        internal Mesh[] mMeshes = new Mesh[4];
        internal Brep[] mBreps = new Brep[4];
        internal BoundingBox mBox = BoundingBox.Empty;
        internal Point3d mCentroid = Point3d.Origin;
        internal double mArea = 0;

        public GeomXsect(string name)
        {
            mName = name;
        }
        public GeomXsect(GeomXsect g)
        {
            mName = g.mName;
            mCurves = g.mCurves.Select(x => x.DuplicateCurve()).ToList();
            mCurvesNoFillets = g.mCurvesNoFillets.Select(x => x.DuplicateCurve()).ToList();
            mMeshes = g.mMeshes.Select(x => x == null ? null : x.DuplicateMesh()).ToArray();
            mBreps = g.mBreps.Select(x => x == null ? null : x.DuplicateBrep()).ToArray();
            mBox = g.mBox;
            mCentroid = g.mCentroid;
            mArea = g.mArea;
        }
        public GeomXsect(string name, Mesh filletSolid, Mesh filletOutline, Mesh solid, Mesh outline) : this(name)
        {
            mMeshes = new Mesh[] { filletSolid, filletOutline, solid, outline };
            foreach (Mesh m in mMeshes)
                if (m != null)
                    mBox.Union(m.GetBoundingBox(true));
        }
        public GeomXsect(string name, Mesh filletSolid, Mesh filletOutline, Mesh solid, Mesh outline, Brep filletSolidBrep, Brep filletOutlineBrep, Brep solidBrep, Brep outlineBrep)
            : this(name, filletSolid, filletOutline, solid, outline)
        {
            mBreps = new Brep[] { filletSolidBrep, filletOutlineBrep, solidBrep, outlineBrep };
            foreach (Brep b in mBreps)
                if (b != null)
                    mBox.Union(b.GetBoundingBox(true));
        }

        /// <summary>
        /// Takes copies of the outline curves (noFillets may be null, the outline then serves both)
        /// and works out the area, centroid and extents. With forceSecCentroid the section is
        /// moved so its centroid lies on the X axis.
        /// </summary>
        internal void gen(List<Curve> curves, List<Curve> noFillets, bool forceSecCentroid, double tol)
        {
            mCurves = curves == null ? new List<Curve>() : curves.Where(x => x != null).Select(x => x.DuplicateCurve()).ToList();
            mCurvesNoFillets = noFillets == null ? mCurves.Select(x => x.DuplicateCurve()).ToList() : noFillets.Where(x => x != null).Select(x => x.DuplicateCurve()).ToList();
            computeExtents();
            if (forceSecCentroid && mArea > 0)
                transform(Transform.Translation(0, -mCentroid.Y, -mCentroid.Z));
        }
        private void computeExtents()
        {
            mBox = BoundingBox.Empty;
            foreach (Curve c in mCurves)
                mBox.Union(c.GetBoundingBox(true));
            foreach (Mesh m in mMeshes)
                if (m != null)
                    mBox.Union(m.GetBoundingBox(true));
            foreach (Brep b in mBreps)
                if (b != null)
                    mBox.Union(b.GetBoundingBox(true));
            // The outer boundary adds its area and every hole takes its own away.
            double area = 0, y = 0, z = 0;
            for (int i = 0; i < mCurves.Count; i++)
            {
                AreaMassProperties amp = mCurves[i].IsClosed ? AreaMassProperties.Compute(mCurves[i]) : null;
                if (amp == null)
                    continue;
                double a = i == 0 ? amp.Area : -amp.Area;
                area += a;
                y += a * amp.Centroid.Y;
                z += a * amp.Centroid.Z;
            }
            mArea = area;
            if (area > 0)
                mCentroid = new Point3d(0, y / area, z / area);
            else if (mBox.IsValid)
                mCentroid = new Point3d(0, mBox.Center.Y, mBox.Center.Z);
        }

        /// <summary>
        /// Moves the given cardinal point of the section onto the X axis. Points 1 to 9 are the
        /// grid of the extents: left to right along Y, bottom to top along Z. The in-line points
        /// take the centroid across the other direction, and the shear centre is taken at the
        /// centroid. DEFAULT keeps the section where it was built.
        /// </summary>
        internal Transform insertTransform(IfcCardinalPointReference ip)
        {
            int v = (int)ip;
            if (ip == IfcCardinalPointReference.DEFAULT || !mBox.IsValid)
                return Transform.Identity;
            double y = mCentroid.Y, z = mCentroid.Z;
            if (v >= 1 && v <= 9)
            {
                int col = (v - 1) % 3, row = (v - 1) / 3;
                y = col == 0 ? mBox.Min.Y : (col == 1 ? mBox.Center.Y : mBox.Max.Y);
                z = row == 0 ? mBox.Min.Z : (row == 1 ? mBox.Center.Z : mBox.Max.Z);
            }
            else if (ip == IfcCardinalPointReference.BOTINLINECENTROID || ip == IfcCardinalPointReference.BOTINLINESHEARCENT)
                z = mBox.Min.Z;
            else if (ip == IfcCardinalPointReference.TOPINLINECENTROID || ip == IfcCardinalPointReference.TOPINLINESHEARCENT)
                z = mBox.Max.Z;
            else if (ip == IfcCardinalPointReference.LEFTINLINECENTROID || ip == IfcCardinalPointReference.LEFTINLINESHEARCENT)
                y = mBox.Min.Y;
            else if (ip == IfcCardinalPointReference.RIGHTINLINECENTROID || ip == IfcCardinalPointReference.RIGHTINLINESHEARCENT)
                y = mBox.Max.Y;
            return Transform.Translation(0, -y, -z);
        }

        public List<Curve> GetSectCurves(IfcCardinalPointReference ip, bool fillets)
        {
            List<Curve> source = fillets || mCurvesNoFillets.Count == 0 ? mCurves : mCurvesNoFillets;
            Transform xform = insertTransform(ip);
            List<Curve> ans = new List<Curve>(source.Count);
            foreach (Curve c in source)
            {
                Curve d = c.DuplicateCurve();
                d.Transform(xform);
                ans.Add(d);
            }
            return ans;
        }
        public List<Curve> getProfileCurves(IfcCardinalPointReference ip, bool fillets)
        {
            return GetSectCurves(ip, fillets);
        }
        public Curve GetOuterProfileCurve(IfcCardinalPointReference ip, bool fillets)
        {
            List<Curve> curves = GetSectCurves(ip, fillets);
            return curves.Count == 0 ? null : curves[0];
        }
        /// <summary>The planar face of the section.</summary>
        public Brep GetBrepSect(IfcCardinalPointReference ip, bool fillets)
        {
            List<Curve> curves = GetSectCurves(ip, fillets);
            if (curves.Count == 0)
                return null;
            Brep[] breps = Brep.CreatePlanarBreps(curves, 0.0001);
            return breps == null || breps.Length == 0 ? null : (breps.Length == 1 ? breps[0] : Brep.MergeBreps(breps, 0.0001));
        }
        /// <summary>
        /// The solid of unit length along X, with end caps when cap is set. Solids given to the
        /// section are returned as they are; otherwise each outline is lofted to its copy at x = 1.
        /// </summary>
        public Brep GetBrep(IfcCardinalPointReference ip, bool cap, bool fillets)
        {
            Brep stored = mBreps[slot(cap, fillets)];
            if (stored != null)
            {
                stored = stored.DuplicateBrep();
                stored.Transform(insertTransform(ip));
                return stored;
            }
            List<Curve> start = GetSectCurves(ip, fillets);
            if (start.Count == 0)
                return null;
            Transform along = Transform.Translation(1, 0, 0);
            List<Brep> pieces = new List<Brep>();
            List<Curve> end = new List<Curve>(start.Count);
            foreach (Curve c in start)
            {
                Curve c1 = c.DuplicateCurve();
                c1.Transform(along);
                end.Add(c1);
                Brep[] side = Brep.CreateFromLoft(new Curve[] { c, c1 }, Point3d.Unset, Point3d.Unset, LoftType.Straight, false);
                if (side != null)
                    pieces.AddRange(side);
            }
            if (cap)
            {
                Brep[] caps = Brep.CreatePlanarBreps(start, 0.0001);
                if (caps != null)
                    pieces.AddRange(caps);
                caps = Brep.CreatePlanarBreps(end, 0.0001);
                if (caps != null)
                    pieces.AddRange(caps);
            }
            if (pieces.Count == 0)
                return null;
            Brep[] joined = Brep.JoinBreps(pieces, 0.0001);
            if (joined == null || joined.Length == 0)
                return pieces[0];
            return joined.Length == 1 ? joined[0] : Brep.MergeBreps(joined, 0.0001);
        }
        /// <summary>
        /// The display mesh of unit length along X; made from the solid when the section was given
        /// no mesh.
        /// </summary>
        public Mesh GetMesh(IfcCardinalPointReference ip, bool cap, bool fillets)
        {
            Mesh stored = mMeshes[slot(cap, fillets)];
            if (stored != null)
            {
                stored = stored.DuplicateMesh();
                stored.Transform(insertTransform(ip));
                return stored;
            }
            Brep brep = GetBrep(ip, cap, fillets);
            if (brep == null)
                return null;
            Mesh[] meshes = Mesh.CreateFromBrep(brep, MeshingParameters.Minimal);
            if (meshes == null || meshes.Length == 0)
                return null;
            Mesh ans = new Mesh();
            ans.Append(meshes);
            return ans;
        }
        private static int slot(bool cap, bool fillets)
        {
            return (fillets ? 0 : 2) + (cap ? 0 : 1);
        }

        /// <summary>Rotates the section about the X axis.</summary>
        public void rotate(double radAng, bool setVectors, bool forceSecCentroid, double tol)
        {
            transform(Transform.Rotation(radAng, Vector3d.XAxis, Point3d.Origin));
            if (forceSecCentroid && mArea > 0)
                transform(Transform.Translation(0, -mCentroid.Y, -mCentroid.Z));
        }
        public void transform(Transform xform)
        {
            foreach (Curve c in mCurves)
                c.Transform(xform);
            foreach (Curve c in mCurvesNoFillets)
                c.Transform(xform);
            foreach (Mesh m in mMeshes)
                if (m != null)
                    m.Transform(xform);
            foreach (Brep b in mBreps)
                if (b != null)
                    b.Transform(xform);
            computeExtents();
        }
        /// <summary>Width of the section, across Y.</summary>
        public double getXmax()
        {
            return mBox.IsValid ? mBox.Max.Y - mBox.Min.Y : 0;
        }
        /// <summary>Depth of the section, across Z.</summary>
        public double getYmax()
        {
            return mBox.IsValid ? mBox.Max.Z - mBox.Min.Z : 0;
        }

        /// <summary>
        /// Extrudes a section mesh along X by length. The face indices are read four at a time as
        /// quads (a repeated last index makes a triangle) and cap both ends; each pair of side
        /// indices makes one side quad. With no face indices the mesh is the open outline tube.
        /// </summary>
        public static Mesh genMesh(StructBaseProperties.StructSectMesh sect, double length)
        {
            Mesh mesh = new Mesh();
            int n = sect.mFacePoints.Count;
            foreach (Point3d p in sect.mFacePoints)
                mesh.Vertices.Add(new Point3d(0, p.Y, p.Z));
            foreach (Point3d p in sect.mFacePoints)
                mesh.Vertices.Add(new Point3d(length, p.Y, p.Z));
            for (int i = 0; i + 3 < sect.mFaceConns.Count; i += 4)
            {
                int a = sect.mFaceConns[i], b = sect.mFaceConns[i + 1], c = sect.mFaceConns[i + 2], d = sect.mFaceConns[i + 3];
                if (c == d)
                {
                    mesh.Faces.AddFace(c, b, a);
                    mesh.Faces.AddFace(a + n, b + n, c + n);
                }
                else
                {
                    mesh.Faces.AddFace(d, c, b, a);
                    mesh.Faces.AddFace(a + n, b + n, c + n, d + n);
                }
            }
            for (int i = 0; i + 1 < sect.mSideConns.Count; i += 2)
            {
                int a = sect.mSideConns[i], b = sect.mSideConns[i + 1];
                mesh.Faces.AddFace(a, b, b + n, a + n);
            }
            mesh.Normals.ComputeNormals();
            return mesh;
        }
    }
}
