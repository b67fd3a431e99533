using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Xunit;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Tests
{
    public class GeometryTests
    {
        /// <summary>The scales between the document and the model follow the active document, from the plug-in's load on.</summary>
        [Fact]
        public void ScalesFollowTheActiveDocument()
        {
            try
            {
                RhinoDoc.ActiveDoc = new RhinoDoc { ModelUnitSystem = UnitSystem.Millimeters };
                HostRun.Main();
                Assert.Equal(0.001, SolviFen.SolviFen.mScaleFromCAD, 12);
                Assert.Equal(1000, SolviFen.SolviFen.mScaleToCAD, 9);
                RhinoDoc.ActiveDoc = new RhinoDoc { ModelUnitSystem = UnitSystem.Feet };
                Point3d point = new Point3d(10, 0, 0);
                point.Transform(SolviFen.SolviFen.mXformFromCAD);
                Assert.Equal(3.048, point.X, 9);
            }
            finally
            {
                RhinoDoc.ActiveDoc = new RhinoDoc();
            }
        }

        /// <summary>Drawing sets up the model's layers each time: a second set-up finds them under the model's root layer.</summary>
        [Fact]
        public void ModelLayersAreFoundAgainNotAddedTwice()
        {
            RhinoDoc doc = new RhinoDoc();
            StructureAnalysisModel model = new StructureAnalysisModel();
            StructureModel.mLayers.SetupLayers(doc, model, true, true);
            int count = doc.Layers.Count;
            int nodeLayer = StructureModel.mLayers.nodeLayer.LayerIndex;
            StructureModel.mLayers.SetupLayers(doc, model, true, true);
            Assert.Equal(count, doc.Layers.Count);
            Assert.Equal(nodeLayer, StructureModel.mLayers.nodeLayer.LayerIndex);
            Assert.Equal(StructureModel.mLayers.rootLayer.Id, doc.Layers[nodeLayer].ParentLayerId);
        }

        /// <summary>Node allocation finds a joint by position through the octree, also once it has split and grown past its first box.</summary>
        [Fact]
        public void JointsAreFoundByPositionAcrossOctreeGrowth()
        {
            StructureAnalysisModel model = new StructureAnalysisModel();
            List<Point3d> points = Enumerable.Range(0, 60).Select(i => new Point3d(i * 7.3 - 200, (i % 7) * 40.0 - 130, (i % 3) * -90.0)).ToList();
            int next = 1;
            bool created;
            List<int> ids = points.Select(p => model.mData.GetOrCreateJoint(p, ref next, 0.001, out created).mID).ToList();
            Assert.Equal(60, ids.Distinct().Count());
            for (int i = 0; i < points.Count; i++)
            {
                Assert.Equal(ids[i], model.mData.GetOrCreateJoint(points[i] + new Vector3d(0.0004, 0, 0), ref next, 0.001, out created).mID);
                Assert.False(created);
            }
            model.mData.GetOrCreateJoint(points[5] + new Vector3d(0, 0.01, 0), ref next, 0.001, out created);
            Assert.True(created);
        }

        /// <summary>IFC faces: a boundary's plane follows its winding, a warped one has none but a best fit tried from every vertex, and a bound along one line is found by pruning.</summary>
        [Fact]
        public void FaceBoundaryPlanesAndDegenerateBounds()
        {
            Polyline clockwise = new Polyline(new[] { new Point3d(0, 0, 1), new Point3d(0, 2, 1), new Point3d(3, 2, 1), new Point3d(3, 0, 1), new Point3d(1.5, 0, 1), new Point3d(0, 0, 1) });
            Plane plane = CurvePolylineTools.PolylinePlane(clockwise, 0.001);
            Assert.Equal(-1, plane.ZAxis.Z, 9);
            Assert.Equal(1, plane.OriginZ, 9);
            Polyline warped = new Polyline(clockwise);
            warped[2] = new Point3d(3, 2, 1.1);
            Assert.False(CurvePolylineTools.PolylinePlane(warped, 0.001).IsValid);
            Assert.True(CurvePolylineTools.PolylinePlane(warped, 0.001, -1).IsValid);
            Polyline lifted = new Polyline(new[] { new Point3d(0, 0, 1), new Point3d(4, 0, 0), new Point3d(4, 3, 0), new Point3d(2, 4, 0), new Point3d(0, 3, 0), new Point3d(-1, 1, 0), new Point3d(1, -1, 0), new Point3d(0, 0, 1) });
            Assert.Equal(1, CurvePolylineTools.PolylinePlane(lifted, 0.001, -1).ZAxis.Z, 9);
            Point3d[] sliver = { new Point3d(0, 0, 0), new Point3d(1, 1, 0), new Point3d(3, 3, 0), new Point3d(0, 0, 0) };
            Assert.Equal(2, alveLor.GeometryExtensions.PruneColinear(sliver, 0.001).Count);
            Assert.True(alveLor.GeometryExtensions.PruneColinear(clockwise, 0.001).Count > 2);
        }

        /// <summary>IFC curves: arc fitting takes an arc held as another kind of curve, and refuses a curve that bulges off it.</summary>
        [Fact]
        public void ArcsAreFittedToCurves()
        {
            Arc source = new Arc(new Point3d(5, 0, 0), new Point3d(0, 5, 0), new Point3d(-5, 0, 0));
            Arc arc;
            Assert.True(CurvePolylineTools.IsArc(new ArcCurve(source).ToNurbsCurve(), 0.001, 0.001, 0.0175, out arc));
            Assert.Equal(5, arc.Radius, 6);
            Assert.Equal(0, arc.Center.DistanceTo(Point3d.Origin), 6);
            Curve bulge = NurbsCurve.Create(false, 3, new[] { new Point3d(5, 0, 0), new Point3d(5, 4, 0), new Point3d(-5, 4, 0), new Point3d(-5, 0, 0) });
            Assert.False(CurvePolylineTools.IsArc(bulge, 0.001, 0.001, 0.0175, out arc));
        }

        /// <summary>Simplifying a straight polyline into lines keeps its whole length, from its first point on.</summary>
        [Fact]
        public void StraightPolylineSimplifiesToItsWholeLength()
        {
            Curve line = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(3, 0, 0), new Point3d(6, 0, 0), new Point3d(10, 0, 0) });
            Curve simple = CurvePolylineTools.SimplifyCurve(line, 0.001, 0.001, 0.0175, true);
            Assert.Equal(new Point3d(0, 0, 0), simple.PointAtStart);
            Assert.Equal(new Point3d(10, 0, 0), simple.PointAtEnd);
        }

        /// <summary>A polycurve of a polyline and an arc becomes a polyline along both, with no vertex twice in a row.</summary>
        [Fact]
        public void PolycurveToPolylineRepeatsNoVertex()
        {
            PolyCurve curve = new PolyCurve();
            curve.Append(new PolylineCurve(new[] { new Point3d(-5, -4, 0), new Point3d(-6, -2, 0), new Point3d(-5, 0, 0) }));
            curve.Append(new ArcCurve(new Arc(new Point3d(-5, 0, 0), new Point3d(0, 5, 0), new Point3d(5, 0, 0))));
            Polyline polyline = CurvePolylineTools.ToPolyline(curve, 0.01, 0.001, 0.0175);
            Assert.Equal(new Point3d(-5, -4, 0), polyline[0]);
            Assert.Equal(0, polyline[polyline.Count - 1].DistanceTo(new Point3d(5, 0, 0)), 6);
            for (int i = 1; i < polyline.Count; i++)
                Assert.True(polyline[i].DistanceTo(polyline[i - 1]) > 0.001, "vertex " + i + " repeats");
        }

        /// <summary>A line whose arc node is not in the model has no centre line, as with a missing end node.</summary>
        [Fact]
        public void ArcLineWithMissingThirdNodeHasNoCurve()
        {
            StructureAnalysisModel model = new StructureAnalysisModel();
            int next = 1;
            bool created;
            int a = model.mData.GetOrCreateJoint(new Point3d(0, 0, 0), ref next, 0.001, out created).mID;
            int b = model.mData.GetOrCreateJoint(new Point3d(4, 0, 0), ref next, 0.001, out created).mID;
            StructLine line = new StructLine(1) { Model = model, lineType = StructLine.LINETYPE.ARC_THIRD_PT, mNodes = new[] { a, b, 99 } };
            Assert.Null(line.CentLine);
        }

        /// <summary>A field in double quotes stays whole when it holds the separator.</summary>
        [Fact]
        public void QuotedFieldsKeepTheirSeparators()
        {
            List<string> fields = TextParsing.SplitFields("FRAMESECTION=A;\"B;C\";MATERIAL=S", ';');
            Assert.Equal(3, fields.Count);
            Assert.Contains("B;C", fields[1]);
            string[] cells = ZenviNia.valleBex.split("A\t\"B\tC\"\tD");
            Assert.Equal(3, cells.Length);
            Assert.StartsWith("B\tC", cells[1]);
        }

        /// <summary>The text that stands for no points gives no points.</summary>
        [Fact]
        public void EmptyPointListsGiveNoPoints()
        {
            Assert.Empty(TextParsing.ParsePoints3d(StringResources.Get(191785)));
            Assert.Empty(TextParsing.ParsePoints2d(StringResources.Get(191762)));
        }

        /// <summary>A member's solid runs from its start extension before the start to its end extension past the end; a member running straight on from another takes no miter cut at their joint, and the run drawn as one takes the end miter of its last member and lists that member as included.</summary>
        [Fact]
        public void ExtrusionSpansTheMemberAndItsExtensions()
        {
            StructureAnalysisModel model = SolveTests.SmallModel();
            StructPropSec prop = model.mData.mSections[1];
            prop.mSectionOptions.mExtendStart = 0.5;
            prop.mSectionOptions.mExtendEnd = 0.25;
            double scale = SolviFen.SolviFen.mScaleToCAD;
            BoundingBox box = model.mData.mFrames[1].extrusionBrep(5, null, null, false, 0.001).GetBoundingBox(true);
            Assert.Equal(-0.5 * scale, box.Min.X, 6);
            Assert.Equal(5.25 * scale, box.Max.X, 6);
            model.mData.AddJoint(new SAPNode(3, new Point3d(10, 0, 0)));
            model.mData.AddFrame(new SAPFrame(2, 0, 2, 3) { propID = 1, Model = model });
            Assert.Null(model.mData.mFrames[2].miterPlane(true, 0.001));
            model.mData.AddJoint(new SAPNode(4, new Point3d(10, 5, 0)));
            model.mData.AddFrame(new SAPFrame(3, 0, 3, 4) { propID = 1, Model = model });
            prop.mSectionOptions.mMiterEnd = true;
            RhinoDoc doc = new RhinoDoc();
            Assert.Equal(2, model.mData.mFrames[1].CreateElem(doc));
            Assert.Equal(new[] { 2 }, model.mData.mFrames[1].ElementsIncludes(doc));
            Extrusion run = (Extrusion)doc.Objects.Find(model.mData.mFrames[1].Guid).Geometry;
            Assert.True(run.IsMiteredAtEnd);
        }
    }
}
