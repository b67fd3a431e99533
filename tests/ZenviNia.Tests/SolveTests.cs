using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSiAPIv1;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;
using ZenviNia.Structure.Design;
using ZenviNia.GH.Structure;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.Tests
{
    /// <summary>Puts out the values it is given, as an upstream component would.</summary>
    public class Given : GH_Component
    {
        readonly object[] values;
        public Given(object[] values) : base("Given", "Given", "", "", "") { this.values = values; }
        protected override void RegisterInputParams(GH_InputParamManager pManager) { }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("Values", "V", "", GH_ParamAccess.list); }
        protected override void SolveInstance(IGH_DataAccess DA) { DA.SetDataList(0, values); }
        public override Guid ComponentGuid => new Guid("0c3e1a52-5d1e-4a59-9c55-3f7e0a1b2c3d");
    }

    /// <summary>
    /// Components in one document, for values a literal of the Host can't carry (models, result sets):
    /// each input wired to outputs of components added before, or to values a Given puts out.
    /// </summary>
    class Wiring
    {
        readonly GH_Document doc = new GH_Document();

        internal T Add<T>(T component, params object[] inputs) where T : GH_Component
        {
            doc.AddObject(component, false);
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i] == null)
                    continue;
                IEnumerable<IGH_Param> sources = inputs[i] as IEnumerable<IGH_Param> ?? (inputs[i] is IGH_Param p ? new[] { p } : null);
                if (sources == null)
                {
                    Given given = new Given(inputs[i] as object[] ?? new[] { inputs[i] });
                    doc.AddObject(given, false);
                    sources = given.Params.Output;
                }
                foreach (IGH_Param source in sources)
                    component.Params.Input[i].AddSource(source);
            }
            return component;
        }

        internal void Solve() => doc.NewSolution(false);

        internal static List<object> Out(GH_Component component, int output)
        {
            var data = component.Params.Output[output].VolatileData;
            return data.Paths.SelectMany(path => data.get_Branch(path).Cast<object>()).ToList();
        }

        internal static string Messages(GH_Component component) =>
            string.Join("\n", new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning }.SelectMany(level => component.RuntimeMessages(level)));
    }

    public class SolveTests
    {
        /// <summary>
        /// The active model: a 5 m frame of a 300x200 section between two nodes, the first pinned, and the
        /// static cases DEAD and LIVE; nothing of it is in the analysis program yet.
        /// </summary>
        internal static StructureAnalysisModel SmallModel()
        {
            new GGRhinoUtil(null);
            StructureAnalysisModel.closeAnalysisProgram();
            StructureAnalysisModel model = pelnoVan.activeGroup = new StructureAnalysisModel();
            StructMaterial steel = new StructMaterial(1, "S355");
            model.mData.mMaterials.Add(steel);
            model.mData.mSections.Add(new SAPSect(1, "R300x200", steel) { mStructProperty = new StructRectProperties("R300x200", 0.3, 0.2) });
            model.mData.AddJoint(new SAPNode(1, new Point3d(0, 0, 0)) { Restraint = StructNodeRestraint.Pin() });
            model.mData.AddJoint(new SAPNode(2, new Point3d(5, 0, 0)));
            model.mData.AddFrame(new SAPFrame(1, 0, 1, 2) { propID = 1, Model = model });
            model.mData.mLoadCases.Add(new SAPLoadCaseStatic("DEAD") { ID = 1, Model = model });
            model.mData.mLoadCases.Add(new SAPLoadCaseStatic("LIVE") { ID = 2, Model = model });
            return model;
        }

        /// <summary>Sends the model (objects, then its cases) to the analysis program's stand-in, and gives that model.</summary>
        internal static cSapModel Send(StructureAnalysisModel model)
        {
            model.UpdateModel(LicenseLevel.NOTDEFINED);
            cSapModel sap = new Helper().GetObject("").SapModel;
            for (int i = 1; i <= model.mData.mLoadCases.Last; i++)
                model.mData.mLoadCases[i]?.construct(sap, 1);
            return sap;
        }

        /// <summary>A model the Bake component put out, with the file the solve saves to.</summary>
        internal static GH_StructModel Baked(string file) =>
            new GH_StructModel(new StructModelContainer(true, new StructureAnalysisModel.BakeOptions() { DocumentPath = file }));

        [Fact]
        public void BakeRefusesWithoutLicence()
        {
            string output = HostRun.Definition("bake fensaNoBakeModel _is_metres=true");
            Assert.Contains("No licence found", output);
            Assert.Contains("  Succeeded: False\n  Model: (none)", output.Replace("\r", ""));
        }

        [Fact]
        public void BakeUpdatesTagsUnlessSkipped()
        {
            LoadTests.Solve(new fensaNoBakeModel(), null, null, null, null, false);
            bool updated = pelnoVan.UpdateTag;
            LoadTests.Solve(new fensaNoBakeModel(), null, null, null, null, true);
            Assert.Equal(new[] { true, false }, new[] { updated, pelnoVan.UpdateTag });
        }

        [Fact]
        public void SentModelReadsBackInItsUnits()
        {
            cSapModel sap = Send(SmallModel());
            double x = 0, y = 0, z = 0;
            sap.PointObj.GetCoordCartesian("N2", ref x, ref y, ref z, "Global");
            Assert.Equal(eUnits.kN_m_C, sap.GetPresentUnits());
            Assert.Equal(5, x);

            StructureAnalysisModel back = new StructureAnalysisModel();
            List<string> errors = new List<string>();
            back.SapModel_Setup(StructObj.STATUS.ACTIVE, new ImportOptions(), errors);
            List<StructNode> nodes = new List<StructNode>();
            List<IStructBeam> frames = new List<IStructBeam>();
            List<StructPropSec> sections = new List<StructPropSec>();
            back.Decompose(nodes, frames, new List<SAPArea>(), new List<StructMaterial>(), sections, new List<Struct2DProp>(), new List<StructList>(), new List<SAPLoadPattern>(), new List<SAPLoadCase>(), new List<StructLoadCaseCombination>());
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.Empty(errors);
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(5, 0, 0) }, nodes.Select(n => n.Point));
            Assert.Equal("TTTFFF", nodes[0].Restraint.ToString());
            Assert.Equal("R300x200", back.mData.mSections[frames.Single().PropID].Name);
            Assert.Contains("h=0.3, b=0.2", sections.Single().ToString());
        }

        [Fact]
        public void DoubleAngleGapIsSentInTheModelUnits()
        {
            StructureAnalysisModel model = SmallModel();
            model.mUnits = StructureAnalysisModel.UNITS.kN_mm_C;
            model.mData.mSections[1].mStructProperty = new StructAngleDoubleProperties("", 0.1, 0.08, 0.008, 0.008, 0.01);
            cSapModel sap = Send(model);
            string file = "", material = "", notes = "", guid = "";
            double t3 = 0, t2 = 0, tf = 0, tw = 0, gap = 0;
            int colour = 0;
            sap.PropFrame.GetDblAngle("R300x200", ref file, ref material, ref t3, ref t2, ref tf, ref tw, ref gap, ref colour, ref notes, ref guid);
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.Equal(new[] { 100, 10.0 }, new[] { t3, gap });
        }

        [Fact]
        public void SolveRunsTheChosenCasesWithTheChosenSolverOptions()
        {
            StructureAnalysisModel model = SmallModel();
            cSapModel sap = Send(model);
            string file = Path.GetTempFileName();
            Wiring wiring = new Wiring();
            GH_Component options = wiring.Add(new fensaNoSolverOptions(), 0, 0, 2, null, 4);
            GH_Component solve = wiring.Add(new fensaNoSolve(), true, Baked(file), new GH_AnalysisCase(model.mData.mLoadCases[1]), null, null, options.Params.Output[0]);
            wiring.Solve();
            Wiring all = new Wiring();
            int count = 0;
            string[] names = null;
            bool[] flags = null;
            sap.Analyze.GetRunCaseFlag(ref count, ref names, ref flags);
            object[] solver = sap.Table("Analyze")["Options"].Get("Solver");
            all.Add(new fensaNoSolve(), true, Baked(file));
            all.Solve();
            bool[] flagsAll = null;
            sap.Analyze.GetRunCaseFlag(ref count, ref names, ref flagsAll);
            StructureAnalysisModel.closeAnalysisProgram();
            File.Delete(file);
            File.Delete(file + "SAP");
            Assert.Equal("", Wiring.Messages(solve));
            Assert.True(((GH_StructModel)Wiring.Out(solve, 0).Single()).Value.mAnalysed);
            Assert.Equal(new object[] { 0, 0, 2, -1, 4, false }, solver);
            Assert.Equal(new[] { "DEAD", "LIVE" }, names);
            Assert.Equal(new[] { true, false }, flags);
            Assert.Equal(new[] { true, true }, flagsAll);
        }

        [Fact]
        public void SolverOptionsTakeParallelRunsUpToEight()
        {
            string output = HostRun.Definition("nine fensaNoSolverOptions 0=0 1=0 2=9", "eight fensaNoSolverOptions 0=1 1=2 \"Parallel Runs=8\" \"Max Response File Size=5\" \"Analysis Threads=3\"");
            Assert.Contains("Parallel Runs of 9 is outside of allowable range [0,8]", output);
            Assert.Contains("Solver Options: Solver: Advanced\nProcess Separate\n# Parallel Runs 8\n#File byes 5\nT 3", output.Replace("\r", ""));
        }

        [Fact]
        public void NonLinearCaseTakesItsSolutionOptionsAndLoadApplication()
        {
            object pattern = LoadTests.Solve(new fensaNoLoadPattern(), "DEAD")[0];
            object control = LoadTests.Solve(new ssiFullLoadApplicationControl(), LoadTests.Solve(new ggCreateOrFindPoint(), new Point3d(0, 0, 0))[0])[0];
            object options = LoadTests.Solve(new fensaNoNonLinearSolOptions())[0];
            SAPLoadCaseNonLinear built = (SAPLoadCaseNonLinear)((GH_AnalysisCaseNL)LoadTests.Solve(new fensaNoAnalysisNonLinear(), "NL", null, null, null, options, control, null, null, null, pattern)[0]).Value;
            Assert.Same(((GH_NonLinearSolutionOptions)options).Value, built.mSolutionOptions);
            Assert.Same(((GH_FullLoadApplicationControl)control).Value, built.mLoadApplication);
        }

        [Fact]
        public void DecomposeModelRefusesWithoutLicence()
        {
            Wiring wiring = new Wiring();
            GH_Component decompose = wiring.Add(new fensaNoDecomposeModel(), Baked(""), true);
            wiring.Solve();
            Assert.Contains("No licence found", Wiring.Messages(decompose));
            Assert.Contains("Not licensed", Wiring.Messages(decompose));
            Assert.Empty(Wiring.Out(decompose, 1));
        }

        [Fact]
        public void AutoSelectWithInitialIndexBeyondItsCandidatesIsStillSent()
        {
            StructureAnalysisModel model = SmallModel();
            cSapModel sap = Send(model);
            SAPAutoSelect auto = new SAPAutoSelect("AUTO", new List<StructPropSec> { model.mData.mSections[1] }, 1, "", SAPAutoSelect.Type.STEEL);
            auto.convert(sap, new StructureAnalysisModel.BakeOptions(), null);
            int count = 0;
            string[] names = null;
            string start = null, notes = null, guid = null;
            int ret = sap.PropFrame.GetAutoSelectSteel("AUTO", ref count, ref names, ref start, ref notes, ref guid);
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.Equal(0, ret);
            Assert.Equal(new[] { "R300x200" }, names);
            Assert.Equal("", start);
        }

        /// <summary>A designer section's shape of no name of its own whose library import fails is built once, from its own properties.</summary>
        [Fact]
        public void DesignerShapeThatFailsToImportIsBuiltOnce()
        {
            StructureAnalysisModel model = SmallModel();
            cSapModel sap = Send(model);
            SAPSectDesignerShape shape = new SAPSectDesignerShape(new SAPSect(2, "", model.mData.mMaterials[1]) { mStructProperty = new StructRectProperties("", 0.3, 0.2) }, 0, 0, 0) { mStrDefinition = "LIBRARY.PRO" };
            new SAPSectDesignerProp(3, "SD", model.mData.mMaterials[1], SAPSectDesignerProp.DesignType.No_Design, null, new List<SAPSectDesignerShape> { shape }).convert(sap, new StructureAnalysisModel.BakeOptions(), null);
            string[] shapes = sap.Table("PropFrame")["SD"].Value<string[]>("SDShapes", 0);
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.Single(shapes);
        }

        /// <summary>A gap link the program refuses (here one without a name) is not reported as sent.</summary>
        [Fact]
        public void GapLinkTheProgramRefusesIsNotReportedAsSent()
        {
            cSapModel sap = new cSapModel();
            bool[] sent = new[] { "GAP1", "" }.Select(name => new SAPSectGapLink(1, name, new bool[6], new bool[6], new bool[6], new double[6], new double[6], new double[6], new double[6], 0, 0, 0, 0, 0, 0, 1, 1, "")
                .convert(sap, new StructureAnalysisModel.BakeOptions(), null)).ToArray();
            Assert.Equal(new[] { true, false }, sent);
        }

        [Fact]
        public void ModelExtractOpensASavedModel()
        {
            cSapModel sap = Send(SmallModel());
            string file = Path.Combine(Path.GetTempPath(), "t-solve-extract.sdb");
            sap.File.Save(file);
            StructureAnalysisModel.closeAnalysisProgram();
            string output = HostRun.Definition("extract ggModelExtract 0=" + file + " 1=true");
            StructureAnalysisModel.closeAnalysisProgram();
            File.Delete(file);
            Assert.Contains("Model Opened from " + file, output);
            Assert.Contains("Extraction succeeded: True", output);
        }

        /// <summary>
        /// Element definitions are read back: an element record gives an element of its id and nodes, and a
        /// frame whose end joint number has no node in the model takes the joint of that name, a joint record read
        /// with a scale factor is scaled by it, and a mass record takes its type from the field after the name.
        /// </summary>
        [Fact]
        public void ElementDefinitionsAreRead()
        {
            SAPElem elem = SAPElem.Parse("ELEM 7 \"\" B7 \"\" 0 2 1 2 1 1 0 0 0 0 0 MID");
            Assert.Equal(new object[] { 7, "B7", 1 }, new object[] { elem.mID, elem.Name, elem.propID });
            Assert.Equal(new[] { 1, 2 }, elem.mNodes);

            StructureAnalysisModel model = SmallModel();
            SAPFrame frame = SAPFrame.Parse("s1898493 s1898401 s1898007", model);
            Assert.Equal(1, frame.NodeA);
            Assert.Equal("7", model.mData.mJoints[frame.NodeB].Name);

            SAPNode joint = SAPNode.parseFields(model, new List<string> { "Point 9", "X=2", "Y=3", "Z=4" }, 1000);
            Assert.Equal(new Point3d(2000, 3000, 4000), joint.ModelPoint);

            StructPropMass mass = StructPropMass.Parse("MASS 1 M1 2 12.5 1 1 1 0 0 0");
            Assert.Equal(new[] { 2, 12.5 }, new[] { mass.mIType, mass.mMass });
        }

        /// <summary>
        /// Objects sent with no name of their own are set up under the name the program gives them: a tendon
        /// keeps its local axis and discretization, a solid its spring, and the points of an unnamed constraint
        /// take the constraint the bake names after its id.
        /// </summary>
        [Fact]
        public void UnnamedObjectsAreSetUpUnderTheNameTheyAreGiven()
        {
            StructureAnalysisModel model = SmallModel();
            cSapModel sap = Send(model);
            StructureAnalysisModel.BakeOptions options = new StructureAnalysisModel.BakeOptions();
            SAPTendon tendon = new SAPTendon(3, 0, 1, 2) { Model = model, propID = 1, RotationAngleInternal = 30, mDiscretization = 0.5 };
            tendon.bakeToSAP(sap, options, null);
            for (int i = 0; i < 8; i++)
                model.mData.AddJoint(new SAPNode(11 + i, new Point3d(i % 2, i / 2 % 2, i / 4)));
            SAPSolid solid = new SAPSolid(1, 1, new[] { 11, 12, 14, 13, 15, 16, 18, 17 }) { Model = model, mSolidSpring = new SAPSolidSpring(100, SAPSpring.SIMPLESPRINGTYPE.COMPRESSION_ONLY, 1, true) };
            solid.bakeToSAP(sap, options, null);
            model.mData.mLists.Add(new StructList(1, "ENDS", new[] { 1, 2 }, new int[0], new int[0]) { Model = model });
            SAPConstraintBody body = new SAPConstraintBody("", model.mData.mLists[1], true, true, true, false, false, false) { ID = 3, Model = model };
            body.apply(sap);
            ModelItem sentTendon = sap.Table("Tendon").Items.Single(), point = sap.Table("Point")[model.mData.mJoints[2].Name];
            object[] spring = sap.Table("Solid").Items.Single().Get("Spring");
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.Equal(new[] { 30, 0.5 }, new[] { sentTendon.Value("LocalAxes", 0, 0.0), sentTendon.Value("Discretization", 0, 0.0) });
            Assert.NotNull(spring);
            Assert.Equal(new[] { "Constraint3_" }, point.Value<string[]>("Constraints", 0));
        }

        /// <summary>A copy of a model keeps its lists, constraints, vehicles and joint patterns.</summary>
        [Fact]
        public void ModelCopyKeepsItsListsConstraintsVehiclesAndJointPatterns()
        {
            StructureAnalysisModel model = SmallModel();
            model.mData.mLists.Add(new StructList(1, "ENDS", new[] { 1, 2 }, new int[0], new int[0]) { Model = model });
            model.mData.mConstraints.Add(new SAPConstraintBody("BODY", model.mData.mLists[1], true, true, true, false, false, false) { ID = 1, Model = model });
            model.mData.mVehicles.Add(new SAPVehicle("TRUCK", false, new SAPVehicleLoad[0]) { ID = 1 });
            JointPattern pattern = new JointPattern(1, "PATTERN");
            model.mData.mJointPatterns.Add(pattern);
            model.mData.mJointPatternsByXYZ.Add(new JointPatternByXYZ(1, pattern, 0, 0, 1, 0, JointPatternByXYZ.Restriction.AllValues));
            SAPModelData copy = new StructureAnalysisModel(model).mData;
            Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { copy.mLists.Last, copy.mConstraints.Last, copy.mVehicles.Last, copy.mJointPatterns.Last, copy.mJointPatternsByXYZ.Last });
        }

        /// <summary>A section cut, and a wall of a section that follows the global axes, whose normal points along negative global X are sent with their local axes.</summary>
        [Fact]
        public void SectionCutAndWallFacingNegativeXAreSentWithTheirLocalAxes()
        {
            cSapModel sap = new cSapModel();
            Polyline quad = new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(0, 0, 1), new Point3d(0, 1, 1), new Point3d(0, 1, 0) });
            new SAPSectionCut(1, "CUT", "ALL", quad, Plane.WorldXY) { Model = SmallModel() }.updateCOM(sap, 1);
            object[] axes = sap.Table("SectCut")["CUT"].Get("LocalAxesAdvancedAnalysis");
            Assert.Equal(new[] { -1.0, 0, 0 }, (double[])axes?[5]);

            StructureAnalysisModel model = SmallModel();
            model.mData.mAreaProps.Add(new SAPShell(1, "WALL"));
            for (int i = 1; i < 4; i++)
                model.mData.AddJoint(new SAPNode(2 + i, quad[i]));
            sap = Send(model);
            StructureAnalysisModel.closeAnalysisProgram();
            sap.PropArea.SetShell_1("WALL", 1, false, "S355", 0, 0.2, 0.2, -1, "", "");
            new SAPArea(1, 1, new[] { 1, 3, 4, 5 }) { Model = model }.bakeToSAP(sap, new StructureAnalysisModel.BakeOptions(), null);
            Assert.Equal(new[] { 0.0, 0, 1 }, (double[])sap.Table("Area").Items.Single().Get("LocalAxesAdvanced")?[6]);
        }

        /// <summary>A grid line along X is sent visible, as one along Y is.</summary>
        [Fact]
        public void GridLineAlongXIsSentVisible()
        {
            StructureAnalysisModel model = SmallModel();
            model.mData.mAxes.Add(new SAPGridAxis(1, "GLOBAL", STRUCTAXISTYPE.CART, Plane.WorldXY, null, null));
            GridGeneratorTable table = new GridGeneratorTable(new cSapModel());
            new SAPGridLine(1, "A", 1, SAPGridLine.GRIDLINETYPE.X, 2, null) { Model = model }.addToModel(null, 1, table);
            table.mSecProps.Single().tryGetValue("Visible", out string visible);
            Assert.Equal("Yes", visible);
        }

        /// <summary>A frame gives its own model's section name, whatever another model's frame gave for that section id.</summary>
        [Fact]
        public void FrameGivesItsOwnModelsSectionName()
        {
            string first = SmallModel().mData.mFrames[1].AnalysisSection;
            StructureAnalysisModel model = SmallModel();
            model.mData.mSections[1].Name = "I200";
            Assert.Equal(new[] { "R300x200", "I200" }, new[] { first, model.mData.mFrames[1].AnalysisSection });
        }

        /// <summary>A frame's text line writes its section name substituted, and its section name stays plain, whichever is asked first.</summary>
        [Fact]
        public void FrameSectionNameAndTextLineKeepTheirForms()
        {
            StructureAnalysisModel model = SmallModel();
            model.mData.mSections[1].Name = "R s190146 1";
            SAPFrame frame = model.mData.mFrames[1];
            string line = frame.ToString();
            Assert.Equal("R s190146 1", frame.AnalysisSection);
            Assert.Equal(new[] { true, true }, new[] { line, frame.ToString() }.Select(l => l.Contains("R s190174 1")));
        }

        /// <summary>The cold-formed Eurocode sends its national annex in the program's numbering, CEN Default being 1.</summary>
        [Fact]
        public void ColdFormedEurocodeSendsTheChosenCountry()
        {
            cSapModel sap = new cSapModel();
            SAPDesignColdFormedEurocode code = new SAPDesignColdFormedEurocode();
            List<double> sent = new List<double>();
            foreach (SAPDesignColdFormedEurocode.Country country in new[] { SAPDesignColdFormedEurocode.Country.United_Kingdom, SAPDesignColdFormedEurocode.Country.Sweden })
            {
                code.mCountry = country;
                code.initialize(sap, new SAPDesignCode.SAPDesignInputs());
                sent.Add((double)sap.Table("Design")["ColdFormed"].Get("Preference.EuroCold06.1")[0]);
            }
            Assert.Equal(new[] { 2.0, 7.0 }, sent);
        }
    }
}
