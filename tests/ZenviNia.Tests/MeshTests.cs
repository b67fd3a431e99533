using System;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Ifc;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Tests
{
    public class MeshTests
    {
        /// <summary>Mesh options are made from the start, their lengths taken from the document's units into the model's.</summary>
        [Fact]
        public void MeshOptionsTakeLengthsInDocumentUnits()
        {
            string output;
            try
            {
                RhinoDoc.ActiveDoc = new RhinoDoc { ModelUnitSystem = UnitSystem.Millimeters };
                output = HostRun.Definition(
                    "frame ggFrameAutoMesh PL=true LL=false Min=2 Max=1250",
                    "divide ggAreaMeshGeneralDivide IdealSize=1500 MinimumSize=500",
                    "cut ggAreaMeshCookieCutLines CookieCut=true ElementSize=2000",
                    "area ggAreaMeshMaxArea ElementSize=3000",
                    "perimeter ggAreaMeshPerimPoints LocalAxes=true SplitAtPoints=true",
                    "general ssiAreaMeshGeneralDivide MinSize=1000",
                    "options ggFEGenOptions Max=2000");
            }
            finally
            {
                RhinoDoc.ActiveDoc = new RhinoDoc();
            }
            Assert.Contains("FrameAutoMesh: s188721Trues188697Trues189166Falses1891702s1891411.25", output);
            Assert.Contains("Options: SAP2000 mesh options: Mesh Option: GENDIVIDE", output);
            Assert.Contains("Options: SAP2000 mesh options: Mesh Option: COOKIECUTPERIMLINES", output);
            Assert.Contains("Options: SAP2000 mesh options: Mesh Option: MAXAREA", output);
            Assert.Contains("Options: SAP2000 mesh options: Mesh Option: PERIMPOINTS", output);
            Assert.Contains("SAPMeshOptionsParam: SAP2000 mesh options: Mesh Option: GENDIVIDE", output);
            Assert.Contains("Options: ZenviNia.Structure.Options2D", output);
        }

        /// <summary>The general divide takes its maximum size as the divide size and its minimum as the sub-mesh size, as its sibling does.</summary>
        [Fact]
        public void GeneralDivideKeepsMaximumAndMinimumSizes()
        {
            SAPMeshOptions options = ((GH_SAPMeshOptions)LoadTests.Solve(new ssiAreaMeshGeneralDivide(), 0.5, 2.0)[0]).Value;
            double scale = SolviFen.SolviFen.mScaleFromCAD;
            Assert.Equal(new[] { 2 * scale, 0.5 * scale }, new[] { options.mMaxSizeGeneral, options.mSubMeshSize });
        }

        /// <summary>Finite elements are meshed on a shell property, whose allocation the licence refuses; the meshers then get nothing.</summary>
        [Fact]
        public void FiniteElementMeshingStopsAtTheLicence()
        {
            string output = HostRun.Definition(
                "shell ggCreatePropShell Name=S1 t=0.2 Material=C30",
                "convert ggFEConvMesh FEID=shell.0",
                "brep ggFEMeshBrep Name=shell.0 Length=1");
            Assert.Contains("Resulting Property: (none)\n  error: No licence found for ZenviNia", output.Replace("\r", ""));
            Assert.Contains("Cornert Points: (none)\n  Midlines: (none)\n  Mesh: (none)\n  warning: Input parameter F failed to collect data", output.Replace("\r", ""));
            Assert.Contains("warning: Input parameter Name failed to collect data", output);
        }
    
        /// <summary>An IFC face with an opening is meshed in its own plane, the opening left out.</summary>
        [Fact]
        public void FaceWithOpeningIsMeshedInItsPlane()
        {
            DatabaseIfc db = new DatabaseIfc();
            Func<double[], IfcPolyLoop> loop = xy => new IfcPolyLoop(Enumerable.Range(0, xy.Length / 2).Select(i => new IfcCartesianPoint(db, xy[2 * i], xy[2 * i + 1], 3)));
            IfcFace face = new IfcFace(new IfcFaceOuterBound(loop(new double[] { 0, 0, 4, 0, 4, 4, 0, 4 }), true), new IfcFaceBound(loop(new double[] { 1.5, 1, 1.5, 2, 2.5, 2, 2.5, 1 }), true));
            Mesh mesh = new Mesh();
            Assert.True(face.AddPlanarToMesh(mesh, 0.001, new Geometry.NodeOctree(0.001)));
            Point3d[] v = mesh.Vertices.ToPoint3dArray();
            Assert.All(v, p => Assert.Equal(3, p.Z, 9));
            Assert.Equal(16 - 1, mesh.Faces.Sum(f => Vector3d.CrossProduct(v[f.B] - v[f.A], v[f.C] - v[f.A]).Length / 2), 6);
        }

        /// <summary>A three-sided patch whose first edge is divided into more points than its third is meshed over its whole area, the extra points fanned to the third edge's last point.</summary>
        [Fact]
        public void TriangularPatchWithLongerFirstEdgeIsMeshed()
        {
            Point3d p0 = new Point3d(0, 0, 0), p1 = new Point3d(10, 0, 0), p2 = new Point3d(8, 3, 0);
            Brep brep = Brep.CreatePlanarBreps(new PolylineCurve(new[] { p0, p1, p2, p0 }), 0.001)[0];
            Mesh mesh = global::welreLix.MeshTools.MeshTriangularPatch(brep, new LineCurve(p0, p1), new LineCurve(p1, p2), new LineCurve(p2, p0), 1);
            Point3d[] v = mesh.Vertices.ToPoint3dArray();
            Assert.Equal(15, mesh.Faces.Sum(f => (Vector3d.CrossProduct(v[f.B] - v[f.A], v[f.C] - v[f.A]).Length + Vector3d.CrossProduct(v[f.C] - v[f.A], v[f.D] - v[f.A]).Length) / 2), 6);
        }

        /// <summary>A four-sided patch whose first edge, an arc, is divided into more points than its third is meshed row by row, each row from its own point on the arc.</summary>
        [Fact]
        public void FourSidedPatchWithLongerFirstEdgeIsMeshedRowByRow()
        {
            PolyCurve outline = new PolyCurve();
            outline.Append(new Arc(new Point3d(0, 0, 0), new Point3d(5, -4, 0), new Point3d(10, 0, 0)));
            outline.Append(new Line(new Point3d(10, 0, 0), new Point3d(8, 2, 0)));
            outline.Append(new Line(new Point3d(8, 2, 0), new Point3d(2, 2, 0)));
            outline.Append(new Line(new Point3d(2, 2, 0), new Point3d(0, 0, 0)));
            Mesh mesh = global::welreLix.MeshTools.MeshPatch(Brep.CreatePlanarBreps(outline, 0.001)[0], 1, 0.1);
            Point3d[] v = mesh.Vertices.ToPoint3dArray();

            Assert.Equal(v.Length, v.Distinct().Count());
        }

        /// <summary>A cube read from IFC as twelve triangles on its eight points is meshed, as a shell and as a faceted brep, as six quads, one a side, each corner unwelded into a vertex for each of its three sides.</summary>
        [Fact]
        public void TriangulatedCubeIsMeshedAsSixQuads()
        {
            string[] corners = { "0.,0.,0.", "1.,0.,0.", "1.,1.,0.", "0.,1.,0.", "0.,0.,1.", "1.,0.,1.", "1.,1.,1.", "0.,1.,1." };
            string[] triangles = { "1,4,3", "1,3,2", "5,6,7", "5,7,8", "1,2,6", "1,6,5", "2,3,7", "2,7,6", "3,4,8", "3,8,7", "4,1,5", "4,5,8" };
            string text = string.Join("\n", new[] { "ISO-10303-21;", "HEADER;", "FILE_SCHEMA(('IFC4'));", "ENDSEC;", "DATA;" }
                .Concat(corners.Select((c, i) => "#" + (i + 1) + "= IFCCARTESIANPOINT((" + c + "));"))
                .Concat(triangles.SelectMany((t, i) => new[] { "#" + (10 + 3 * i) + "= IFCPOLYLOOP((#" + t.Replace(",", ",#") + "));",
                    "#" + (11 + 3 * i) + "= IFCFACEOUTERBOUND(#" + (10 + 3 * i) + ",.T.);", "#" + (12 + 3 * i) + "= IFCFACE((#" + (11 + 3 * i) + "));" }))
                .Concat(new[] { "#100= IFCCLOSEDSHELL((" + string.Join(",", triangles.Select((t, i) => "#" + (12 + 3 * i))) + "));", "#101= IFCFACETEDBREP(#100);", "ENDSEC;", "END-ISO-10303-21;" }));
            DatabaseIfc db = new DatabaseIfc();
            db.ReadStepFile(new StringReader(text));
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(db);
            foreach (IfcRepresentationItem item in new IfcRepresentationItem[] { db.OfType<IfcClosedShell>().Single(), db.OfType<IfcFacetedBrep>().Single() })
            {
                Mesh mesh = item.getMeshInstance(options, null);
                Assert.Equal(24, mesh.Vertices.Count);
                Assert.Equal(Enumerable.Repeat(true, 6), mesh.Faces.Select(f => f.IsQuad));
            }
        }
    }
}
