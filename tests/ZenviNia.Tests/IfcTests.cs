using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Rhino.Geometry;
using Xunit;
using ZenviNia.Ifc;

namespace ZenviNia.Tests
{
    public class IfcTests
    {
        /// <summary>
        /// A small analysis model (a column on a fixed joint, an I profile of a material) is written to an
        /// .ifc file and read back, and reading it writes the same text again.
        /// </summary>
        [Fact]
        public void SmallModelWritesAndReadsBack()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            IfcBuilding building = new IfcBuilding(db, "Frame");
            new IfcProject(building, "Hall 'A' \\ \u00fcber", IfcUnitAssignment.Length.Millimetre);
            IfcStructuralAnalysisModel sam = new IfcStructuralAnalysisModel(building, "", IfcAnalysisModelTypeEnum.LOADING_3D);
            IfcStructuralPointConnection a = new IfcStructuralPointConnection(sam, new IfcVertexPoint(db, new Point3d(0, 0, 0)), 1, new List<int>());
            IfcStructuralPointConnection b = new IfcStructuralPointConnection(sam, new IfcVertexPoint(db, new Point3d(0, 0, 3500)), 2, new List<int>());
            a.AppliedCondition = new IfcBoundaryNodeCondition(db) { Name = "Fixed", TranslationalStiffnessX = new IfcTranslationalStiffnessSelect(true) };
            IfcIShapeProfileDef profile = new IfcIShapeProfileDef(db, "IPE200", 100, 200, 5.6, 8.5);
            IfcMaterialProfileSet set = new IfcMaterialProfileSet("IPE200", new IfcMaterialProfile("IPE200", new IfcMaterial(db, "S355"), profile));
            new IfcStructuralCurveMember(sam, a, b, new IfcMaterialProfileSetUsage(set), db.Factory.XAxis, 1);
            string file = Path.GetTempFileName();
            try
            {
                Assert.True(db.WriteFile(file));
                DatabaseIfc read = new DatabaseIfc(file);

                Assert.Equal("Hall 'A' \\ \u00fcber", read.Project.Name);
                Assert.Equal(0.001, read.ScaleSI);
                IfcStructuralPointConnection[] joints = read.OfType<IfcStructuralPointConnection>().ToArray();
                Assert.Equal(new Point3d(0, 0, 3500), joints[1].Coordinates);
                IfcBoundaryNodeCondition condition = (IfcBoundaryNodeCondition)joints[0].AppliedCondition;
                Assert.True(condition.TranslationalStiffnessX.Rigid);
                Assert.Null(condition.TranslationalStiffnessY);
                IfcStructuralCurveMember member = read.OfType<IfcStructuralCurveMember>().Single();
                Assert.Equal(joints, member.RelatesToStructuralConnection.Select(r => r.RelatedStructuralConnection));
                IfcMaterialProfile materialProfile = ((IfcMaterialProfileSetUsage)member.MaterialSelect).ForProfileSet.MaterialProfiles.Single();
                Assert.Equal("S355", materialProfile.Material.Name);

                // The analysis model and the profile's own attributes are written from hidden strings:
                // those two records are not readable and are left out of the comparison.
                Func<string, IEnumerable<string>> data = text => text.Split('\n').Where(l => l.StartsWith("#") && !l.Contains("IFCSTRUCTURALANALYSISMODEL(") && !l.Contains("IFCISHAPEPROFILEDEF("));
                Assert.Equal(data(File.ReadAllText(file)), data(read.ToStepString()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The reader takes a record over several lines, leaves comments out, keeps a ';' or '/*' inside a
        /// string, decodes the string escapes and reads numbers with exponents; the header gives the
        /// release and the view.
        /// </summary>
        [Fact]
        public void ReaderJoinsRecordsAndDecodesText()
        {
            string text = string.Join("\r\n",
                "ISO-10303-21;", "HEADER;", "FILE_DESCRIPTION(('ViewDefinition [DesignTransferView_V1.0]'),'2;1');",
                "FILE_NAME('a.ifc','2024-01-01T00:00:00',(''),(''),'','','');", "FILE_SCHEMA(('IFC2X3'));", "ENDSEC;", "DATA;",
                "/* a comment; #9= IFCMATERIAL('no'); */",
                "#1= IFCMATERIAL('Grade; \\S\\D /* kept */');",
                "#2= IFCCARTESIANPOINT((1.E-05,",
                "  -2.5E+20,0.));",
                "#3= IFCMATERIAL('It''s \\X2\\00FC\\X0\\ \\X\\E9 \\\\');",
                "ENDSEC;", "END-ISO-10303-21;");
            DatabaseIfc db = new DatabaseIfc();
            db.ReadStepFile(new StringReader(text));

            Assert.Equal(ReleaseVersion.IFC2x3, db.Release);
            Assert.Equal(ModelView.Ifc4DesignTransfer, db.ModelView);
            Assert.Equal(new[] { "Grade; \u00c4 /* kept */", "It's \u00fc \u00e9 \\" }, db.OfType<IfcMaterial>().Select(m => m.Name));
            Assert.Equal(new Point3d(1e-5, -2.5e20, 0), db.OfType<IfcCartesianPoint>().Single().Location);
        }
        /// <summary>
        /// An analysis model with no 2D orientation ($, as most 3D models have) keeps the load groups
        /// that load it.
        /// </summary>
        [Fact]
        public void ReaderKeepsLoadGroupsOfAModelWithNoOrientation()
        {
            string text = string.Join("\r\n",
                "ISO-10303-21;", "HEADER;", "FILE_SCHEMA(('IFC4'));", "ENDSEC;", "DATA;",
                "#1= IFCSTRUCTURALANALYSISMODEL('0a1b2c3d4e5f6g7h8i9j0k',$,'Model',$,$,.LOADING_3D.,$,(#2),$,$);",
                "#2= IFCSTRUCTURALLOADCASE('1a1b2c3d4e5f6g7h8i9j0k',$,'Dead',$,$,.LOAD_CASE.,.PERMANENT_G.,.DEAD_LOAD_G.,1.,$,$);",
                "ENDSEC;", "END-ISO-10303-21;");
            DatabaseIfc db = new DatabaseIfc();
            db.ReadStepFile(new StringReader(text));

            Assert.Equal("Dead", db.OfType<IfcStructuralAnalysisModel>().Single().LoadedBy.Single().Name);
        }
        /// <summary>
        /// The conversion components read the IFC file and make their options (a bad projection item
        /// is reported and left out), and the conversion and the export are refused by the licence check.
        /// </summary>
        [Fact]
        public void ConversionComponentsAreRefusedByTheLicenceCheck()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4DesignTransfer);
            new IfcProject(new IfcBuilding(db, "B"), "P", IfcUnitAssignment.Length.Metre);
            string file = Path.GetTempFileName(), export = Path.Combine(Path.GetTempPath(), "stream.ifc");
            db.WriteFile(file);
            try
            {
                string output = HostRun.Definition(
                    "bare ggConvertIfcOptions N=0.001 V=0.4",
                    "flt ggConvertIfcFilter Cl=IfcBeam T=HE",
                    "opt ggConvertIfcOptions HP=0,0,0 PP=0,0,0 RP=0,0,0 \"Include Filters=flt.0\"",
                    "cnv ggConvertFromIfc Go?=true \"Path=" + file + "\" O=opt.0",
                    "str ggStreamBakeIfc x=true \"F=" + export + "\"");
                Assert.Contains("bare (ggConvertIfcOptions)\n  Options: IFC Convert Options\nflt", output.Replace("\r", ""));
                Assert.Contains("Options: IFC Convert Options\n  error: Item is not a curve\n", output.Replace("\r", ""));
                Assert.Contains("Report: No licence found for ZenviNia", output);
                Assert.Contains("error: Exception encountered: No licence found for ZenviNia", output);
                Assert.False(File.Exists(export));
            }
            finally
            {
                File.Delete(file);
            }
        }
        /// <summary>
        /// Copying the axis curve of a linear element into another model copies the element with it.
        /// </summary>
        [Fact]
        public void CopiedCompositeCurveBringsItsLinearElement()
        {
            string text = string.Join("\r\n",
                "ISO-10303-21;", "HEADER;", "FILE_SCHEMA(('IFC4X3'));", "ENDSEC;", "DATA;",
                "#1= IFCCARTESIANPOINT((0.,0.,0.));",
                "#2= IFCAXIS2PLACEMENT3D(#1,$,$);",
                "#3= IFCGEOMETRICREPRESENTATIONCONTEXT($,'Model',3,1.E-05,#2,$);",
                "#4= IFCCARTESIANPOINT((10.,0.,0.));",
                "#5= IFCPOLYLINE((#1,#4));",
                "#6= IFCCOMPOSITECURVESEGMENT(.CONTINUOUS.,.T.,#5);",
                "#7= IFCCOMPOSITECURVE((#6),.F.);",
                "#8= IFCSHAPEREPRESENTATION(#3,'Axis','Curve3D',(#7));",
                "#9= IFCPRODUCTDEFINITIONSHAPE($,$,(#8));",
                "#10= IFCLINEARELEMENT('2a1b2c3d4e5f6g7h8i9j0k',$,'Rail',$,$,$,#9);",
                "ENDSEC;", "END-ISO-10303-21;");
            DatabaseIfc db = new DatabaseIfc();
            db.ReadStepFile(new StringReader(text));
            DatabaseIfc copy = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            copy.Factory.Duplicate(db.OfType<IfcCompositeCurve>().Single());

            Assert.Equal("Rail", copy.OfType<IfcLinearElement>().Single().Name);
        }
        /// <summary>
        /// Rounding a solid 2 long to 3 digits snaps its placement's directions only within a tiny
        /// tolerance, so a direction at 0.8, 0.6 stays as it is.
        /// </summary>
        [Fact]
        public void RoundingASolidKeepsItsPlacementDirections()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            IfcAxis2Placement3D position = new IfcAxis2Placement3D(new IfcCartesianPoint(db, 0, 0, 0), new IfcDirection(db, 0, 0, 1), new IfcDirection(db, 0.8, 0.6, 0));
            new IfcExtrudedAreaSolid(new IfcIShapeProfileDef(db, "IPE200", 100, 200, 5.6, 8.5), position, 2).roundDimensions(3);

            Assert.Equal(new Vector3d(0.8, 0.6, 0), position.RefDirection.Vector3d);
        }
        /// <summary>
        /// Shifting the location of a site and a building whose placements share the origin point with
        /// the model's world coordinate system moves the two placements and leaves that system where it is.
        /// </summary>
        [Fact]
        public void ShiftingLocationLeavesASharedOriginPointAlone()
        {
            string text = string.Join("\r\n",
                "ISO-10303-21;", "HEADER;", "FILE_SCHEMA(('IFC4'));", "ENDSEC;", "DATA;",
                "#1= IFCCARTESIANPOINT((0.,0.,0.));",
                "#2= IFCAXIS2PLACEMENT3D(#1,$,$);",
                "#3= IFCGEOMETRICREPRESENTATIONCONTEXT($,'Model',3,1.E-05,#2,$);",
                "#4= IFCPROJECT('0a1b2c3d4e5f6g7h8i9j0k',$,'P',$,$,$,$,(#3),$);",
                "#5= IFCAXIS2PLACEMENT3D(#1,$,$);",
                "#6= IFCLOCALPLACEMENT($,#5);",
                "#7= IFCSITE('1a1b2c3d4e5f6g7h8i9j0k',$,'S',$,$,#6,$,$,.ELEMENT.,$,$,$,$,$);",
                "#8= IFCAXIS2PLACEMENT3D(#1,$,$);",
                "#9= IFCLOCALPLACEMENT($,#8);",
                "#10= IFCBUILDING('2a1b2c3d4e5f6g7h8i9j0k',$,'B',$,$,#9,$,$,.ELEMENT.,$,$,$);",
                "#11= IFCRELAGGREGATES('3a1b2c3d4e5f6g7h8i9j0k',$,$,$,#4,(#7));",
                "#12= IFCRELAGGREGATES('4a1b2c3d4e5f6g7h8i9j0k',$,$,$,#7,(#10));",
                "ENDSEC;", "END-ISO-10303-21;");
            DatabaseIfc db = new DatabaseIfc();
            db.ReadStepFile(new StringReader(text));
            db.Project.shiftLocation(new Point3d(10, 0, 0));

            Assert.Equal(new[] { new Point3d(10, 0, 0), new Point3d(10, 0, 0) }, db.OfType<IfcProduct>().Select(p => p.ObjectPlacement.PlacementPlane().Origin));
            Assert.Equal(Point3d.Origin, db.OfType<IfcGeometricRepresentationContext>().Single().WorldCoordinateSystem.Plane().Origin);
        }
        /// <summary>
        /// A faceted brep whose face is bounded by edge loops, a square 4 by 4 with a 1 by 1 opening, is
        /// meshed once, the opening left out.
        /// </summary>
        [Fact]
        public void EdgeLoopFaceWithOpeningIsMeshedOnce()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            Func<double[], IfcEdgeLoop> loop = xy => new IfcEdgeLoop(Enumerable.Range(0, xy.Length / 2).Select(i => new IfcVertexPoint(db, new Point3d(xy[2 * i], xy[2 * i + 1], 0))).ToList(), new List<int>());
            IfcFace face = new IfcFace(new IfcFaceOuterBound(loop(new double[] { 0, 0, 4, 0, 4, 4, 0, 4 }), true), new IfcFaceBound(loop(new double[] { 1.5, 1, 1.5, 2, 2.5, 2, 2.5, 1 }), true));
            Mesh mesh = new IfcFacetedBrep(new IfcClosedShell(new[] { face })).getMeshInstance(new IfcRepresentationItem.GeometryGenerateOptions(db), null);

            Assert.True(mesh.IsValid);
            Point3d[] v = mesh.Vertices.ToPoint3dArray();
            Assert.Equal(16 - 1, mesh.Faces.Sum(f => (Vector3d.CrossProduct(v[f.B] - v[f.A], v[f.C] - v[f.A]).Length + (f.IsQuad ? Vector3d.CrossProduct(v[f.C] - v[f.A], v[f.D] - v[f.A]).Length : 0)) / 2), 6);
        }
        /// <summary>
        /// An indexed poly curve of a line through three points is written to XML and read back as that line.
        /// </summary>
        [Fact]
        public void IndexedPolyCurveLineReadsBackFromXml()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            IfcIndexedPolyCurve curve = new IfcIndexedPolyCurve(new IfcCartesianPointList2D(db, new[] { new Point2d(0, 0), new Point2d(4, 0), new Point2d(4, 3) }), (IfcSegmentIndexSelect)new IfcLineIndex(new[] { 1, 2, 3 }));
            XmlElement xml = curve.GetXML(new XmlDocument(), "", null, new Dictionary<string, XmlElement>());
            IfcIndexedPolyCurve read = new DatabaseIfc(ModelView.Ifc4NotAssigned).ParseXml<IfcIndexedPolyCurve>(xml);

            Assert.Equal(new[] { 1, 2, 3 }, Assert.IsType<IfcLineIndex>(read.Segments.Single()));
        }
        /// <summary>
        /// A curve of a line then an arc, trimmed from halfway along the line, starts halfway along the line.
        /// </summary>
        [Fact]
        public void IndexedPolyCurveTrimmedInsideItsLineStartsAtTheTrim()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            IfcCartesianPointList2D points = new IfcCartesianPointList2D(db, new[] { new Point2d(0, 0), new Point2d(4, 0), new Point2d(6, 2), new Point2d(4, 4) });
            IfcIndexedPolyCurve curve = new IfcIndexedPolyCurve(points, new IfcSegmentIndexSelect[] { new IfcLineIndex(1, 2), new IfcArcIndex(2, 3, 4) });
            Curve trimmed = curve.generateTrimmedCurve(0.5, 1, new IfcRepresentationItem.GeometryGenerateOptions(db), null);

            Assert.Equal(new Point3d(2, 0, 0), trimmed.PointAtStart);
        }
        /// <summary>
        /// A sectioned spine on an arc whose second profile gives no curve falls back to the loft, which
        /// gives no solid from one curve.
        /// </summary>
        [Fact]
        public void SectionedSpineWithAProfileGivingNoCurveGivesNoSolid()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            IfcIndexedPolyCurve arc = new IfcIndexedPolyCurve(new IfcCartesianPointList2D(db, new[] { new Point2d(0, 0), new Point2d(2, 1), new Point2d(4, 0) }), new IfcSegmentIndexSelect[] { new IfcArcIndex(1, 2, 3) });
            IfcSectionedSpine spine = new IfcSectionedSpine(new IfcCompositeCurve(new IfcCompositeCurveSegment(IfcTransitionCode.CONTINUOUS, true, arc)),
                new[] { new IfcRectangleProfileDef(db, "R", 0.2, 0.1), new IfcProfileDef(db, "None") },
                new[] { new IfcAxis2Placement3D(new IfcCartesianPoint(db, 0, 0, 0)), new IfcAxis2Placement3D(new IfcCartesianPoint(db, 4, 0, 0)) });

            Assert.Null(spine.getBrep(new IfcRepresentationItem.GeometryGenerateOptions(db), null));
        }
        /// <summary>
        /// Copying a profile bounded by a polyline into another model copies its outline with it.
        /// </summary>
        [Fact]
        public void CopiedArbitraryProfileKeepsItsOutline()
        {
            DatabaseIfc db = new DatabaseIfc(ModelView.Ifc4NotAssigned);
            IfcPolyline outline = new IfcPolyline(db, new[] { Tuple.Create(0.0, 0.0), Tuple.Create(4.0, 0.0), Tuple.Create(4.0, 3.0), Tuple.Create(0.0, 0.0) });
            IfcArbitraryClosedProfileDef copy = new DatabaseIfc(ModelView.Ifc4NotAssigned).Factory.Duplicate(new IfcArbitraryClosedProfileDef("Plate", outline));

            Assert.Equal(4, Assert.IsType<IfcPolyline>(copy.OuterCurve).Points.Count);
        }
        /// <summary>
        /// The filter component needs only its class: with no type list wired it still gives a filter.
        /// </summary>
        [Fact]
        public void ConvertFilterNeedsOnlyTheClass()
        {
            string output = HostRun.Definition("flt ggConvertIfcFilter Cl=IfcBeam N=HE");
            Assert.DoesNotContain("failed to collect data", output);
            Assert.Contains("flt (ggConvertIfcFilter)\n  Ifc Filter: ", output.Replace("\r", ""));
        }
    }
}
