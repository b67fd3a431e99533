/*
 * Tests node, frame, attribute, constraint and model-editing behaviour. Most tests run a
 * definition through HostRun, then use Part to cut out the printed block of each named component
 * and check its outputs or its licence refusal. The other tests drive the static pelnoVan entry
 * points and a StructureAnalysisModel built by SolveTests.SmallModel directly. Tests that open the
 * analysis program call closeAnalysisProgram before their asserts run.
 */
using System.Linq;
using GH_IO.Serialization;
using Rhino;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Tests
{
    public class ModelTests
    {
        /// <summary>What the Host printed for one component of the definition: its outputs and messages.</summary>
        static string Part(string output, string name)
        {
            // Skips lines up to the one starting with the name and " (", drops that header, then
            // takes the following lines indented by two spaces; for "n" it matches "n (" but not
            // "near (". An absent name gives an empty string.
            return string.Join("\n", output.Split('\n').SkipWhile(l => !l.StartsWith(name + " (")).Skip(1).TakeWhile(l => l.StartsWith("  ")));
        }

        /// <summary>The allocator's refusal, as the component reports it.</summary>
        static void Refused(string output, string name)
        {
            // A refusal is recognised by both an error line and the licence options text within
            // the same component's block.
            Assert.Contains("error: ", Part(output, name));
            Assert.Contains(LicenseSettings.licenseOptionsString, Part(output, name));
        }

        [Fact]
        public void NodesTakeTheirAttributes()
        {
            // The "near" point lies 1e-7 from "n", and "m" gets its id through node attributes.
            string output = HostRun.Definition(
                "res ggNodeRestraint X=true Y=true Z=true",
                "atts ggPointAtts Name=Base Res=res.0",
                "n ggCreateOrFindPoint P=1,2,3 Att=atts.0",
                "near ggCreateOrFindPoint P=1,2,3.0000001",
                "parts ggDeconstructPoint PT=n.0",
                "top ggNodeAtts Restraint=res.0 ID=20",
                "m ggCreateOrFindNode Pt=0,0,5 Atts=top.0");
            // The first point made gets id 1 and the attributed point.
            Assert.Contains("Node: N:1,[1,2,3]", Part(output, "n"));
            // The near point prints exactly as the first one does, so it was found rather than
            // made again.
            Assert.Equal(Part(output, "n"), Part(output, "near"));
            // The restraint set X, Y and Z, so its six flags print as three T followed by three F.
            Assert.Contains("Node Restraint: TTTFFF", Part(output, "parts"));
            // The ID of 20 from the node attributes becomes the node's id.
            Assert.Contains("Node: N:20,[0,0,5]", Part(output, "m"));
        }

        [Fact]
        public void FramesShareTheirEndNodes()
        {
            // Frame bc starts at point b, "again" rebuilds a frame from the decomposed curve of
            // bc, and the link joins points a and b.
            string output = HostRun.Definition(
                "a ggCreateOrFindPoint P=0,0,0",
                "b ggCreateOrFindPoint P=5,0,0",
                "ab ggCreateFrame ID=1 F=0,0,0 T=5,0,0 Name=B1",
                "bc ggCreateFrame ID=1 F=b.0 T=5,5,0 Name=B2",
                "parts ggDecomposeFrame B=bc.0",
                "again ggCreateFrame ID=1 F=parts.Curve",
                "link fensaNoCreateLink 0=1 2=a.0 3=b.0");
            // Frame bc's From node is node 2 at 5,0,0, the same node as b, so no new node was made
            // at that end.
            Assert.Contains("N:2,[5,0,0]", Part(output, "parts").Split('\n').Single(l => l.Contains("From:")));
            Assert.Contains("N:3,[5,5,0]", Part(output, "parts").Split('\n').Single(l => l.Contains("To:")));
            // The second frame made, bc, is labelled 2 together with its name.
            Assert.Contains("Label: 2 - B2", Part(output, "parts"));
            // The blocks are compared only past their first nine characters, so a frame rebuilt
            // from bc's curve matches bc in everything after that prefix.
            Assert.Equal(Part(output, "bc").Substring(9), Part(output, "again").Substring(9));
            // The link's block is compared past eight characters and the frame's past nine,
            // because their leading text differs in length by one.
            Assert.Equal(Part(output, "ab").Substring(9), Part(output, "link").Substring(8));
        }

        [Fact]
        public void FramesKeepTheUpNodeGivenByID()
        {
            // The last argument, 1, is the ID input, and it must end up as the frame's orientation
            // node.
            IStructBeam frame = ((GH_StructBeam)LoadTests.Solve(new ggCreateFrame(), 1, new Point3d(0, 0, 7), new Point3d(5, 0, 7), 1)[0]).Value;
            Assert.Equal(1, ((ZenviNia.Structure.SAP.SAPFrame)frame).mOrientNode);
        }

        [Fact]
        public void AttributeBundlesCarryTheirValues()
        {
            string output = HostRun.Definition(
                "rel ggBeamRelease Myy=true Mzz=true",
                "spring ggBeamReleaseStiffness Fx=true Syy=100",
                "support ggNodeSupport U1=10 U3=30",
                "mass fensaNoPointMass 0=100 1=200",
                "offsets fensaNoFrameEndLengthOffsets 0=0.1 1=0.2 2=0.5");
            // Each bundle prints its settings compactly: R marks a released component, _ marks a
            // free one, and the support, mass and offset values appear in the order they were
            // given.
            Assert.Contains("Release: ____RR", Part(output, "rel"));
            Assert.Contains("Release: R___R_", Part(output, "spring"));
            Assert.Contains("Node[X:10, 0, 30, 0, 0, 0", Part(output, "support"));
            Assert.Contains("[100,200,100,0,0,0,false]", Part(output, "mass"));
            Assert.Contains("Length 1 0.1 Length 2 0.2 Factor 0.5", Part(output, "offsets"));
        }

        /// <summary>A definition saved and opened again keeps the restraints and releases set on its inputs.</summary>
        [Fact]
        public void RestraintsAndReleasesSurviveSaving()
        {
            // Input 2 of the point attributes holds the restraint, and input 0 of the frame
            // attributes holds the release; both are set as persistent data.
            ggPointAtts atts = new ggPointAtts();
            ((ggParamNodeRestraint)atts.Params.Input[2]).SetPersistentData(new GH_NodeRestraint(StructNodeRestraint.Pin()));
            fensaNoFrameAtts frame = new fensaNoFrameAtts();
            ((ggParamBeamRelease)frame.Params.Input[0]).SetPersistentData(new GH_ElemRelease(new StructElementRelease(false, false, false, false, true, true)));
            GH_Chunk chunk = new GH_Chunk("atts"), frameChunk = new GH_Chunk("frame");
            atts.Write(chunk);
            frame.Write(frameChunk);
            ggPointAtts opened = new ggPointAtts();
            fensaNoFrameAtts openedFrame = new fensaNoFrameAtts();
            // Each component is written to its own chunk and read back into a fresh instance, and
            // both reads must report success.
            Assert.True(opened.Read(chunk) && openedFrame.Read(frameChunk));
            // Pin prints as TTTFFF and the release as ____RR, just as they did before saving.
            Assert.Equal("TTTFFF", ((ggParamNodeRestraint)opened.Params.Input[2]).PersistentData.get_FirstItem(true).ToString());
            Assert.Equal("____RR", ((ggParamBeamRelease)openedFrame.Params.Input[0]).PersistentData.get_FirstItem(true).ToString());
        }

        [Fact]
        public void ConstraintsWaitForTheirRefusedGroup()
        {
            string output = HostRun.Definition(
                "n ggCreateOrFindPoint P=0,0,0",
                "list ggCreateList NamedItems=n.0 Name=L1 Color=red",
                "body ggCreateConstraintBody 0=C1 1=list.0 2=true 3=true 4=true 5=false 6=false 7=false",
                "floor ggCreateDiaphragmConstraint Name=D1 Nodes=list.0");
            // The list is refused, so the body and the diaphragm downstream receive no nodes and
            // only warn.
            Refused(output, "list");
            Assert.Contains("warning: Input parameter GH_NickNameStructList failed to collect data", Part(output, "body"));
            Assert.Contains("warning: Input parameter Nodes failed to collect data", Part(output, "floor"));
        }

        [Fact]
        public void AxesAndFiniteElementsRefuseWithoutLicence()
        {
            string output = HostRun.Definition(
                "axis ggCreateAxis Pln=0,0,0 N=A1",
                "fe ggCreateFE Name=F1 N1=0,0,0 N2=1,0,0 N3=1,1,0 Local2=false");
            Refused(output, "axis");
            Refused(output, "fe");
        }

        [Fact]
        public void LookupsByReferenceRefuseWithoutLicence()
        {
            string output = HostRun.Definition(
                "section fensaNoPropFrameByRef Name=W1",
                "cable fensaNoCreateCable 0=section.0 1=C1 2=0,0,0 3=5,0,0",
                "pattern fensaNoLoadPatternByRef Name=LIVE Type=3 SF=1");
            Refused(output, "section");
            Assert.Contains("warning: Input parameter i failed to collect data", Part(output, "cable"));
            // The pattern still prints its value, with Type 3 shown as REDUCELIVE, even though its
            // allocation is refused.
            Assert.Contains("SAPLoadPattern: LIVE; Type: REDUCELIVE; Self-Weight: 1", Part(output, "pattern"));
            Refused(output, "pattern");
        }

        /// <summary>A solve given no model file saves the model to the temp model file.</summary>
        [Fact]
        public void SolveWithoutModelFileSavesToTheTempFile()
        {
            // SmallModel is sent to the analysis program, and the returned cSapModel is used to
            // read back where the model was saved.
            CSiAPIv1.cSapModel sap = SolveTests.Send(SolveTests.SmallModel());
            string log = "";
            // A null DocumentPath gives the solve no model file, which makes it choose the temp
            // path and write that choice to the log.
            pelnoVan.solve(new StructureAnalysisModel.BakeOptions() { DocumentPath = null }, false, null, new SolveOptions(null, null, new ZenviNia.Structure.SAP.SAPSolverOptions()), null, null, ref log);
            string saved = sap.GetModelFilename(true);
            StructureAnalysisModel.closeAnalysisProgram();
            // The temp model sits under the ApplicationData folder, in ETABSBridge, as
            // tmpModel.edb.
            Assert.Equal(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ETABSBridge", "tmpModel.edb"), saved);
            Assert.StartsWith("modelLoc is empty - do saving to ", log);
        }

        /// <summary>
        /// A point placed again where one already is finds it instead of making another; a node put in again
        /// under its id leaves the joint of that id where it is found.
        /// </summary>
        [Fact]
        public void PointsAreFoundWhereTheyWerePlaced()
        {
            SolveTests.SmallModel();
            // A second allocation at the same point must return the very same node object.
            IStructNode first = pelnoVan.allocatePoint(new Point3d(1, 2, 3), null, 1, 0);
            Assert.Same(first, pelnoVan.allocatePoint(new Point3d(1, 2, 3), null, 1, 0));
            // A node with id 1 is added at 4,5,6, yet the lookup at the origin still returns id 1.
            pelnoVan.activeGroup.mData.AddNode(new StructNode(1, new Point3d(4, 5, 6)));
            Assert.Equal(1, pelnoVan.activeGroup.mData.FindJoint(new Point3d(0, 0, 0)).ID);
        }

        /// <summary>A frame of one model baked while another is active brings its section along.</summary>
        [Fact]
        public void FrameBakedIntoAnotherModelBringsItsSection()
        {
            SAPFrame frame = SolveTests.SmallModel().mData.mFrames[1];
            // A new model is made the active group, and a reference to it is kept for the assert.
            StructureAnalysisModel other = pelnoVan.activeGroup = new StructureAnalysisModel();
            pelnoVan.bakeElement(new RhinoDoc(), frame);
            // Section 1 of the new model is the one carried over from SmallModel's frame 1.
            Assert.Equal("R300x200", other.mData.mSections[1].Name);
        }

        /// <summary>The grid command puts the areas it makes between two rows of points into the model.</summary>
        [Fact]
        public void GridAreasAreAddedToTheModel()
        {
            // The grid command reads its two point rows from the scripted answers, each answer
            // holding three object ids separated by spaces.
            RhinoDoc doc = RhinoDoc.ActiveDoc = new RhinoDoc();
            Rhino.Input.ScriptedAnswers.Clear();
            Rhino.Input.ScriptedAnswers.Add(doc.Objects.AddPoint(new Point3d(0, 0, 0)) + " " + doc.Objects.AddPoint(new Point3d(4, 0, 0)) + " " + doc.Objects.AddPoint(new Point3d(8, 0, 0)),
                doc.Objects.AddPoint(new Point3d(0, 4, 0)) + " " + doc.Objects.AddPoint(new Point3d(4, 4, 0)) + " " + doc.Objects.AddPoint(new Point3d(8, 4, 0)));
            StructureAnalysisModel model = new StructureAnalysisModel();
            Assert.Equal(Rhino.Commands.Result.Success, new ZenviNia.welreLix.ModelAddTools(model).AddGridAreas());
            // The six points are numbered 1 to 6 in the order they were added, so the first bay
            // joins 1, 2, 5 and 4, and the second bay joins 2, 3, 6 and 5.
            Assert.Equal(new[] { 1, 2, 5, 4 }, model.mData.mSAPAreas[1].mNodes);
            Assert.Equal(new[] { 2, 3, 6, 5 }, model.mData.mSAPAreas[2].mNodes);
        }

        /// <summary>Areas and transforms take geometry the Host's literals can't give, so they are solved alone.</summary>
        [Fact]
        public void AreasAndTransformsRefuseWithoutLicence()
        {
            PolylineCurve square = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0), new Point3d(0, 4, 0), new Point3d(0, 0, 0) });
            Assert.Equal("Unable to allocate SAP Area for area A1", LoadTests.Solve(new fensaNoCreateArea(), null, square, "A1", null, false).Messages);
            // The node from ggCreateOrFindPoint is passed as the object to transform.
            object node = LoadTests.Solve(new ggCreateOrFindPoint(), new Point3d(1, 1, 1)).Out[0].Single();
            Assert.Contains(LicenseSettings.licenseOptionsString, LoadTests.Solve(new ggTransformStructure(), Transform.Translation(1, 0, 0), node, 1, 0).Messages);
        }
    }
}
