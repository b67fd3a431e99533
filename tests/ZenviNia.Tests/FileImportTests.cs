using System;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace ZenviNia.Tests
{
    public class FileImportTests
    {
        internal static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// The file import reads the joint, area and frame section records of a text model (a record
        /// continued with '_' on the next line) and draws the joints and areas.
        /// </summary>
        [Fact]
        public void ImportReadsTextModel()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc = new RhinoDoc();
            Assert.Contains("slab.s2k: read", HostRun.Main("import", Data("slab.s2k")));
            StructureAnalysisModel model = GGRhinoUtil.Instance.model;

            // X= is read from its value, the last field of a row is read, and a continued row is one record.
            Assert.Equal(new Point3d(4000, 0, 0), model.mData.mJoints[2].ModelPoint);
            Assert.Equal(new Point3d(4000, 3000, 250), model.mData.mJoints[3].ModelPoint);
            Assert.Equal(new Point3d(0, 3000, 0), model.mData.mJoints[4].ModelPoint);
            Assert.False(model.mData.mJoints[4].mIsSpecial);
            Assert.True(model.mData.mJoints[1].mIsSpecial);
            // A triangle (three points) is read, and so are the records after it.
            Assert.Equal(new[] { 1, 2, 3, 4 }, model.mData.mSAPAreas[1].mNodes);
            Assert.Equal(new[] { 2, 3, 4 }, model.mData.mSAPAreas[2].mNodes);
            StructTapIProperties shape = (StructTapIProperties)model.mData.mSections.getByName("W10").mStructProperty;
            Assert.Equal("I:250x200x200x8x12x12", shape.ToString());
            // Box, channel and angle rows give the web thickness (tw=) as the web's and tf= as the flanges'.
            Assert.Equal("RHS h=200, b=100, tw=10, tf=12", model.mData.mSections.getByName("B1").mStructProperty.ToString());
            Assert.Equal("C == 200X75X6X10", model.mData.mSections.getByName("C1").mStructProperty.ToString());
            StructAngleProperties angle = (StructAngleProperties)model.mData.mSections.getByName("L1").mStructProperty;
            Assert.Equal(new[] { 7.0, 9.0 }, new[] { angle.tw, angle.tf });

            Point3d[] points = doc.Objects.OfType<PointObject>().Select(p => p.PointGeometry.Location).ToArray();
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 3000, 250), new Point3d(0, 3000, 0) }, points);
            Assert.Equal(2, doc.Objects.Count(o => o.Geometry is Mesh));
        }

        /// <summary>
        /// A model file is opened in the analysis program and read from there: points, frames and links
        /// named with their prefix and a number keep that number as their Id.
        /// </summary>
        [Fact]
        public void ImportKeepsTheNumbersOfNamedObjects()
        {
            CSiAPIv1.cSapModel sap = new CSiAPIv1.cSapModel();
            sap.InitializeNewModel(CSiAPIv1.eUnits.kN_m_C);
            sap.PropMaterial.SetMaterial("S355", CSiAPIv1.eMatType.Steel, 0, "", "");
            sap.PropFrame.SetRectangle("R1", "S355", 0.3, 0.2, 0, "", "");
            string name = "";
            sap.PointObj.AddCartesian(0, 0, 0, ref name, "Point 12");
            sap.PointObj.AddCartesian(5, 0, 0, ref name, "Point 13");
            sap.FrameObj.AddByPoint("Point 12", "Point 13", ref name, "R1", "Frame 14");
            sap.LinkObj.AddByPoint("Point 12", "Point 13", ref name, false, "", "Link 16");
            string file = Path.Combine(Path.GetTempPath(), "t-import-numbers.sdb");
            sap.File.Save(file);
            RhinoDoc.ActiveDoc = new RhinoDoc();
            string output = HostRun.Main("import", file);
            StructureAnalysisModel.closeAnalysisProgram();
            File.Delete(file);
            StructureAnalysisModel model = GGRhinoUtil.Instance.model;
            Assert.Contains("t-import-numbers.sdb: read", output);
            Assert.Equal(new[] { "Point 12", "Point 13" }, new[] { 12, 13 }.Select(i => model.mData.mJoints[i]?.Name));
            Assert.Equal(new[] { "Frame 14", "Link 16" }, new[] { 14, 16 }.Select(i => model.mData.mFrames[i]?.Name));
            Assert.Equal(new[] { 12, 13 }, model.mData.mFrames[14].mNodes);
        }

        /// <summary>Import data reads a model file behind the licence check, which refuses it.</summary>
        [Fact]
        public void ImportDataIsRefusedByTheLicenceCheck()
        {
            string output = HostRun.Definition("imp fensaNoImportData 0=\"" + Data("slab.s2k") + "\" 2=true");
            Assert.Contains("error: No licence found for ZenviNia", output);
            Assert.Contains("Not licensed for GxSAP bridge", output);
        }
    }
}
