/*
 * Tests load patterns, cases, combinations, functions, stage operations and loads on elements,
 * mostly along two paths. HostRun.Definition runs a text definition and returns its printed
 * output, which the tests search and measure with Count. Solve builds a one-component Grasshopper
 * document, feeds inputs through generic parameters, solves it, and collects the outputs together
 * with the error and warning messages. Many tests count the Refused text to learn how many
 * components were turned away without a licence. Other tests go through CSiAPIv1.cSapModel or
 * SolveTests.Send to check what reaches the analysis program, and they close it before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.Tests
{
    public class LoadTests
    {
        /// <summary>
        /// Start of the refusal message; tests count how often it occurs to learn how many
        /// components were refused.
        /// </summary>
        internal const string Refused = "No licence found";

        /// <summary>What a solved component gives: its outputs' items, and its error and warning messages.</summary>
        internal class Solved
        {
            /// <summary>
            /// One list per output parameter, flattened over all data tree branches in path order.
            /// </summary>
            internal List<object>[] Out;
            /// <summary>
            /// Error messages, then warning messages, joined with newlines; empty when the
            /// component raised none.
            /// </summary>
            internal string Messages;
            /// <summary>
            /// The first item of an output, or null if that output produced nothing.
            /// </summary>
            internal object this[int output] { get { return Out[output].FirstOrDefault(); } }
        }

        /// <summary>
        /// Static, so the host is started at most once per process for every test in this class.
        /// </summary>
        static bool started;

        /// <summary>
        /// Solves a component in a document of the Host (started once), an input a value or an array of them:
        /// the objects the model's own components hand on, where a definition's literals can't give them.
        /// </summary>
        internal static Solved Solve(GH_Component component, params object[] inputs)
        {
            // Calling Definition with no arguments starts the host; if it returns null, the next
            // Solve tries again.
            if (!started)
                started = HostRun.Definition() != null;
            GH_Document doc = new GH_Document();
            doc.AddObject(component, false);
            for (int i = 0; i < inputs.Length; i++)
            {
                // A null input leaves that parameter unconnected, so callers can skip inputs by
                // position and let the component use its default or report missing data.
                if (inputs[i] == null)
                    continue;
                Param_GenericObject source = new Param_GenericObject();
                // An array is spread into several items of one input, and any other value becomes
                // a single item. For example, new object[] { a, b } gives the input two items,
                // which the stage load test uses to pass two load cases.
                source.SetPersistentData(inputs[i] as object[] ?? new[] { inputs[i] });
                doc.AddObject(source, false);
                // Inputs are wired by position, so inputs[i] must suit the component's i-th input
                // parameter.
                component.Params.Input[i].AddSource(source);
            }
            // The document is registered with the server before the solve and removed after it, so
            // it does not linger into the next call.
            Instances.DocumentServer.AddDocument(doc);
            // False asks for a solution without first expiring every object.
            doc.NewSolution(false);
            // Outputs and messages are read before the document is removed from the server.
            Solved solved = new Solved
            {
                Out = component.Params.Output.Select(p => p.VolatileData.Paths.SelectMany(path => p.VolatileData.get_Branch(path).Cast<object>()).ToList()).ToArray(),
                Messages = string.Join("\n", new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning }.SelectMany(l => component.RuntimeMessages(l)))
            };
            Instances.DocumentServer.RemoveDocument(doc);
            return solved;
        }

        internal static int Count(string text, string part)
        {
            // Counts non-overlapping occurrences by how much the text shrinks when they are all
            // removed. For example, with text "abab" and part "ab": 4 minus 0 is 4, and 4 divided
            // by 2 gives 2. The part must not be empty.
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        [Fact]
        public void PatternsAndMassSourceAreBuiltThenRefused()
        {
            // Each line names an instance, then its component, then inputs as key=value. A value
            // such as lp.0 wires in output 0 of the instance named lp, or a named output, as in
            // a.Node.
            string run = HostRun.Definition(
                "lp fensaNoLoadPattern Name=DEAD LCT=0 SW=-1",
                "asce ggLoadPatternAutoSeismicASCE716 Nm=EQX R=8 I=1.25 SDS=1.0 SD1=0.6",
                "nbcc ggLoadPatternAutoSeismicNBCC2005 Nm=EQN 8=0.5 9=1.0 10=0.8 11=0.4 12=0.2",
                "nz ggLoadPatternAutoSeismicNZ1170 N=EQNZ",
                "wind ggLoadPatternAutoWindNBCC 0=WX 9=30 10=0 11=0.5",
                "wind5 ggLoadPatternAutoWindNBCC2005 0=WX5 5=30 6=0 7=0.5 8=1",
                "ms ggMassSource N=MSS LC=lp.0 M=0.5 G=true",
                "jp ggJointPattern 0=JP",
                "d ggDecomposeLoadPattern Load=lp.0");
            Assert.Contains("SAPLoadPattern: DEAD; Type: DEAD; Self-Weight: -1", run);
            Assert.Contains("SAPLoadPattern: EQX; Type: QUAKE", run);
            Assert.Contains("SAPLoadPattern: EQN; Type: QUAKE", run);
            Assert.Contains("SAPLoadPattern: EQNZ; Type: QUAKE", run);
            Assert.Contains("SAPLoadPattern: WX; Type: WIND", run);
            Assert.Contains("SAPLoadPattern: WX5; Type: WIND", run);
            Assert.Contains("SAPMassSource: MSS\n Self-Mass: Yes, Load Mass: Yes, Loads as Mass: Yes, Default: Yes", run.Replace("\r", ""));
            // Each pattern is printed before it is refused, so the printed text and the refusal
            // count are checked separately; eight refusals are expected across the nine
            // components.
            Assert.Equal(8, Count(run, Refused));
            // the pattern the licence kept out of the model still decomposes: it has no loads there
            Assert.Contains("  Name: DEAD\n  Loads: (none)\n  Formats: (none)\n  Type: DEAD\n  Self Weight Multipl.: -1\n", run.Replace("\r", ""));
        }

        /// <summary>The user-defined seismic weight spans from the base elevation up to the cap elevation.</summary>
        [Fact]
        public void SeismicWeightSpansFromBaseUpToCap()
        {
            // Inputs go by position: the name first, ten nulls for unconnected inputs, then true,
            // 2.0 and 30.0 at positions 11 to 13, which the assertion reads back as the bottom and
            // top elevations.
            SAPLoadPatternAutoSeismicNZ1170 nz = (SAPLoadPatternAutoSeismicNZ1170)((GH_LoadCase)Solve(new ggLoadPatternAutoSeismicNZ1170(), "EQNZ", null, null, null, null, null, null, null, null, null, null, true, 2.0, 30.0)[0]).Value;
            Assert.Equal(new[] { 2.0, 30.0 }, new[] { nz.mBottomZ, nz.mTopZ });
        }

        [Fact]
        public void CasesAndCombinationAreBuiltThenRefused()
        {
            string run = HostRun.Definition(
                "lp fensaNoLoadPattern Name=DEAD",
                "st fensaNoLoadCaseStatic 0=LCS 1=lp.0 2=1.35",
                "eig fensaNoAnalysisModalEigen AName=MODAL",
                "ritz fensaNoAnalysisModalRitz AName=RITZ",
                "mth fensaNoAnalysisModalTimeHistoryLinear N=MTH CMod=eig.0",
                "nl fensaNoAnalysisNonLinear Name=NL LoadPatterns=lp.0",
                "psd fensaNoAnalysisPSD Name=PSD",
                "ss fensaNoAnalysisSteadyState Name=SS",
                "hyp fensaNoLoadCaseHyperStatic N=HYP LC=st.0",
                "step fensaNoMultiStepStaticLoadApplied LP=lp.0",
                "mss fensaNoLoadCaseMultiStepStatic N=MSS P=step.0",
                "buck ggAnalysisBuckling N=BUCK LPs=lp.0",
                "combo ggLoadCombination 0=C1 1=st.0 2=1.5");
            // These substrings come from each case's printed form; the assertions check only that
            // they are present, not the exact layout.
            Assert.Contains("Modal Ritz Definition:RITZSet", run);
            Assert.Contains("0: MTH", run);
            Assert.Contains("Static Definition:NLSet NonLinear Initial:Zero", run);
            Assert.Contains("0: PSD", run);
            Assert.Contains("0: SS", run);
            Assert.Contains("0: MSS", run);
            Assert.Contains("BUCK", run);
            Assert.Contains("HYP", run);
            // every case but the pattern's is output, then refused; the combination is refused before it is made
            Assert.Equal(12, Count(run, Refused));
            Assert.Equal(1, Count(run, "(none)"));
        }

        [Fact]
        public void LoadsOnElementsAreRefused()
        {
            // The pattern is built by solving its own component, because the load components take
            // the pattern object; input 1 is the load type as an int.
            object pattern = Solve(new fensaNoLoadPattern(), "WIND", (int)SAPLoadPattern.LOADTYPE.WIND)[0];
            GH_StructNode node = new GH_StructNode(new StructNode(3, new Point3d(1, 2, 3)));
            GH_StructBeam frame = new GH_StructBeam(new SAPFrame(4, 0, 1, 2));
            GH_StructFiniteElement area = new GH_StructFiniteElement(new SAPArea(5, 0, new[] { 1, 2, 3 }));
            // A refusal shows up as a component message, so only Messages is checked here.
            Assert.Contains(Refused, Solve(new ggLoadPoint(), pattern, node, new Vector3d(0, 0, -10)).Messages);
            Assert.Contains(Refused, Solve(new ggLoadBeamUDL(), pattern, frame, -5.0).Messages);
            Assert.Contains(Refused, Solve(new ggLoadAreaUniform(), pattern, area, -2.0).Messages);
            // the thermal area load checks quietly and throws its own message
            Solved temp = Solve(new ggLoadAreaTemp(), pattern, area, 10.0);
            Assert.Empty(temp.Out[0]);
            Assert.Contains("Solution exception:s53979", temp.Messages);
            // a wind pressure asks for no licence: the load is in the model
            Solved wind = Solve(new ggLoadAreaWindPressure(), pattern, area, 0.8);
            StructLoad load = ((GH_StructLoad)wind[0]).Value;
            Assert.NotNull(load.Model);
            // An ID of 1 and element ids of { 5 } show that the load entered the model attached to
            // the area built with 5.
            Assert.Equal(1, load.ID);
            Assert.Equal(new[] { 5 }, load.getIDs());
            Assert.Equal(0.8, load.getLoad(1));
        }

        [Fact]
        public void FunctionsCheckTheirListsThenAreRefused()
        {
            string run = HostRun.Definition(
                "rs ggResponseSpectraUserDefined 0=RSU 1=0;0.5;1 2=0.2;0.5;0.3",
                "rsShort ggResponseSpectraUserDefined 0=RSU 1=0;0.5;1 2=0.2;0.5",
                "psd fensaNoFunctionPSDUser 0=PSD 1=1;2 2=0.1;0.2",
                "psdShort fensaNoFunctionPSDUser 0=PSD 1=1;2 2=0.1",
                "th fensaNoFunctionTimeHistoryUser 0=TH 1=0;1 2=0;1",
                "thShort fensaNoFunctionTimeHistoryUser 0=TH 1=0 2=0;1",
                "ss fensaNoFunctionSteadyStateUser 0=SS 1=1;2 2=1;1",
                "ssShort fensaNoFunctionSteadyStateUser 0=SS 1=1;2;3 2=1;1",
                "ec8 ggResponseSpectraEuroCode8 N=EC8",
                "nz ggResponseSpectraNZ1170 N=NZ");
            // Ten functions give six refusals: the four whose lists differ in length warn instead,
            // as the warnings checked below show.
            Assert.Equal(6, Count(run, Refused));
            Assert.Contains("warning: Period and Sa list must have same number of items", run);
            Assert.Contains("warning: Time and value list must have same number of items", run);
            // The PSD and steady-state functions share this message, so it appears twice.
            Assert.Equal(2, Count(run, "warning: Period and value list must have same number of items"));
        }

        [Fact]
        public void StageOperationsCarryTheirGroupAndLoads()
        {
            string run = HostRun.Definition(
                "lp fensaNoLoadPattern Name=DEAD",
                "add ggCreateStageOpAdd Stiff=0.5 Load=lp.0",
                "stage ggCreateStage Name=S1 Operation=add.0 Duration=28");
            // The add operation with a load prints both an Add_Structure entry and a Load_Objects
            // entry.
            Assert.Contains("Name" + SAPStageOperationType.Add_Structure + ", ", run);
            Assert.Contains("Name" + SAPStageOperationType.Load_Objects + "\n", run.Replace("\r", ""));
            Assert.Equal(2, Count(run, Refused));

            SAPLoadPattern dead = new SAPLoadPattern(0, "DEAD", SAPLoadPattern.LOADTYPE.DEAD, 0);
            GH_List group = new GH_List(new StructList(1, "DECK", new int[0], new[] { 4 }, new int[0]));
            // Two load cases go in as one array input, giving one operation per case; the scale
            // 1.2 is expected on the first and 1 on the second.
            List<object> load = Solve(new ggCreateStageOpLoad(), group, new object[] { new GH_LoadCase(dead), new GH_LoadCase(dead) }, 1.2, true).Out[0];
            Assert.Equal(new[] { 1.2, 1 }, load.Select(o => ((GH_StructStageOperation)o).Value.mScaleFactor));
            SAPStageOperation op = ((GH_StructStageOperation)load[0]).Value;
            Assert.Equal(SAPStageOperationType.Load_Objects_If_New, op.mOperationType);
            // The load name is the fixed word Load, while the load case name comes from the
            // pattern.
            Assert.Equal(new[] { "DECK", "Load", "DEAD" }, new[] { op.mObjectName, op.mLoadName, op.mLoadCase });
            // A remove operation needs only the group.
            op = ((GH_StructStageOperation)Solve(new ggCreateStageOpRemove(), group)[0]).Value;
            Assert.Equal(SAPStageOperationType.Remove_Structure, op.mOperationType);
            Assert.Equal("DECK", op.mObjectName);
        }

        /// <summary>Beside nodes the document watcher solves in stages (locked, then expired); the stage operations then solve and say what they lack.</summary>
        [Fact]
        public void StageOperationsSolveInStagesBesideNodes()
        {
            string run = HostRun.Definition(
                "a ggCreateOrFindPoint Point=0,0,0",
                "load ggCreateStageOpLoad StageOperation=x",
                "prop ggCreateStageOpChangeFrameProp Group=x");
            // StageOperation=x and Group=x refer to no instance, so the load case and frame
            // property inputs warn instead of the run failing.
            Assert.Contains("warning: Input parameter LoadCases failed to collect data", run);
            Assert.Contains("warning: Input parameter FP failed to collect data", run);
        }

        /// <summary>An add operation needs no load case: the group alone gives the Add_Structure operation.</summary>
        [Fact]
        public void AddOperationWithoutLoadsAddsTheGroup()
        {
            GH_List group = new GH_List(new StructList(1, "DECK", new int[0], new[] { 4 }, new int[0]));
            Solved add = Solve(new ggCreateStageOpAdd(), group);
            // An empty message string means no error or warning was raised.
            Assert.Equal("", add.Messages);
            SAPStageOperation op = ((GH_StructStageOperation)add[0]).Value;
            Assert.Equal(new object[] { SAPStageOperationType.Add_Structure, "DECK" }, new object[] { op.mOperationType, op.mObjectName });
        }

        /// <summary>A document that solves again after another was opened works on its own model.</summary>
        [Fact]
        public void DocumentSolvesInItsOwnModelAfterAnotherOpens()
        {
            // Starts the host so that the document server and the active model group exist.
            HostRun.Definition();
            GH_Document first = new GH_Document(), second = new GH_Document();
            Instances.DocumentServer.AddDocument(first);
            first.NewSolution(false);
            Instances.DocumentServer.AddDocument(second);
            // The first document solves again after the second was added, and the model active
            // afterwards must carry the first document's runtime id.
            first.NewSolution(false);
            ulong model = pelnoVan.activeGroup.mModelId;
            Instances.DocumentServer.RemoveDocument(second);
            Instances.DocumentServer.RemoveDocument(first);
            Assert.Equal(first.RuntimeID, model);
        }

        [Fact]
        public void ModalAppliedLoadTakesItsTypeFromItsInputs()
        {
            GH_LoadCase dead = new GH_LoadCase(new SAPLoadPattern(0, "DEAD", SAPLoadPattern.LOADTYPE.DEAD, 0));
            // A direction alone gives an acceleration load named by its axis letter; a pattern
            // gives a load named after that pattern; true at the third input gives a link load.
            SAPModalCaseAppliedLoad accel = ((GH_ModalAppliedLoad)Solve(new ggAppliedLoadModal(), (int)SAPResponseAnalysisAppliedLoad.DIRECTION.U2)[0]).Value;
            SAPModalCaseAppliedLoad load = ((GH_ModalAppliedLoad)Solve(new ggAppliedLoadModal(), 0, dead)[0]).Value;
            SAPModalCaseAppliedLoad link = ((GH_ModalAppliedLoad)Solve(new ggAppliedLoadModal(), 0, dead, true)[0]).Value;
            Assert.Equal(new[] { "Y", "DEAD", "Link" }, new[] { accel.getLoadTypeName(), load.getLoadTypeName(), link.getLoadTypeName() });
        }

        [Fact]
        public void TimeHistoryLoadScalesTranslationalAccelerationToMetres()
        {
            GH_ResponseFunction function = new GH_ResponseFunction(new SAPFunctionTimeHistoryUserDefined(0, "TH", new List<double> { 0, 1 }, new List<double> { 0, 1 }));
            GH_LoadCase dead = new GH_LoadCase(new SAPLoadPattern(0, "DEAD", SAPLoadPattern.LOADTYPE.DEAD, 0));
            // Millimetre scales are set so that translational accelerations get converted, and the
            // finally block restores metres for the tests that follow.
            SolviFen.SolviFen.setScales(Rhino.UnitSystem.Millimeters);
            try
            {
                SAPResponseAnalysisAppliedLoad accel = ((GH_ModalTimeHistoryAppliedLoading)Solve(new ggAppliedLoadTimeHistory(), function, 1, null, 2.0)[0]).Value;
                SAPResponseAnalysisAppliedLoad load = ((GH_ModalTimeHistoryAppliedLoading)Solve(new ggAppliedLoadTimeHistory(), function, 1, dead, 2.0)[0]).Value;
                SAPResponseAnalysisAppliedLoad rotation = ((GH_ModalTimeHistoryAppliedLoading)Solve(new ggAppliedLoadTimeHistory(), function, 3, null, 2.0)[0]).Value;
                // For example, 2.0 in millimetres times 0.001 gives 0.002 for direction 1 with no
                // pattern, while the pattern load and direction 3 keep 2.
                Assert.Equal(new[] { 0.002, 2, 2 }, new[] { accel.mScaleFactor, load.mScaleFactor, rotation.mScaleFactor });
                Assert.Equal(SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel, accel.mLoadType);
                Assert.Equal(new[] { "TH", "DEAD" }, new[] { load.mFunction, load.mLoadPattern });
            }
            finally
            {
                SolviFen.SolviFen.setScales(Rhino.UnitSystem.Meters);
            }
            // This runs after metres are restored; any function other than a user-defined time
            // history is rejected, with this as its only message.
            Solved other = Solve(new ggAppliedLoadTimeHistory(), new GH_ResponseFunction(new SAPFunctionPSDUserDefined(0, "PSD", new List<double> { 1 }, new List<double> { 1 })));
            Assert.Equal("Input Function needs to be Time History User Defined", other.Messages);
        }

        [Fact]
        public void TimeHistoryCaseScalesAccelerationInEveryTranslation()
        {
            List<SAPResponseAnalysisAppliedLoad> loads = new List<SAPResponseAnalysisAppliedLoad>();
            // Two translations and one rotation, each an acceleration with scale 2.
            foreach (SAPResponseAnalysisAppliedLoad.DIRECTION dir in new[] { SAPResponseAnalysisAppliedLoad.DIRECTION.U1, SAPResponseAnalysisAppliedLoad.DIRECTION.U2, SAPResponseAnalysisAppliedLoad.DIRECTION.R1 })
                loads.Add(new SAPResponseAnalysisAppliedLoad("TH", SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel, 2, "", dir, 1, 0, 0));
            SAPLoadCaseModalTimeHistoryLinear th = new SAPLoadCaseModalTimeHistoryLinear("THCASE", 0.05, "", SAPLoadCaseModalTimeHistoryLinear.MOTIONTYPE.Transient, 100, 0.5, null, null, null, loads);
            CSiAPIv1.cSapModel sap = new CSiAPIv1.cSapModel();
            // The second argument scales translational accelerations, so U1 and U2 give 2 × 1000 =
            // 2000, while R1 stays at 2.
            th.construct(sap, 1000);
            // Element 4 of the stored Loads row holds the per-load scale factors.
            Assert.Equal(new[] { 2000.0, 2000.0, 2.0 }, (double[])sap.Table("LoadCase")["THCASE"].Get("Loads")[4]);
        }

        /// <summary>The modal history case's damping comes from the input that says so.</summary>
        [Fact]
        public void ModalHistoryCaseTakesItsDampingFromTheDampingInput()
        {
            fensaNoAnalysisModalTimeHistoryLinear mth = new fensaNoAnalysisModalTimeHistoryLinear();
            // Eight inputs by position, with the eigen case from its own component at position 2.
            object[] inputs = { "MTH", null, Solve(new fensaNoAnalysisModalEigen(), "MODAL")[0], null, null, null, null, null };
            // The damping input is found by its name, so the test still holds if the inputs are
            // reordered.
            inputs[mth.Params.Input.FindIndex(p => p.Name == "Constant Damping")] = 0.02;
            Assert.Equal(0.02, ((SAPLoadCaseModalTimeHistoryLinear)((GH_AnalysisCase)Solve(mth, inputs)[0]).Value).mDampingConstant);
        }

        [Fact]
        public void DampingOverridesWarnOfUnpairedModes()
        {
            string run = HostRun.Definition(
                "ok ggSAPTHDampingOverrides 0=1;2 1=0.02;0.05",
                "short ggSAPTHDampingOverrides 0=1;2 1=0.02");
            // Only the short list gives an error, but both components still print their data, so
            // the header appears twice.
            Assert.Equal(1, Count(run, "error: Indices and damping must be same length"));
            Assert.Equal(2, Count(run, "Constant DampOvr Data"));
        }

        [Fact]
        public void LoadAndCombinationDecomposeFromTheirModel()
        {
            // a model as the allocators fill it under a licence
            StructureAnalysisModel model = new StructureAnalysisModel();
            SAPLoadPattern dead = new SAPLoadPattern(1, "DEAD", SAPLoadPattern.LOADTYPE.DEAD, -1);
            model.mData.mLoadPatterns.Add(dead);
            model.mData.mFrames.Add(new SAPFrame(4, 0, 1, 2));
            // The ID is set by hand, as an allocator would set it, so that the load matches the
            // model's numbering.
            StructLoadBeamUDL udl = new StructLoadBeamUDL(4, dead, AxisReference.LOCAL, true, DIRECTION.Y, -5) { ID = 1 };
            model.mData.mLoads.Add(udl);
            Solved load = Solve(new ggDecomposeLoadFrameUniform(), new GH_StructLoad(udl));
            // Same instance: the decomposer hands back the model's own pattern object.
            Assert.Same(dead, ((GH_LoadCase)load[0]).Value);
            Assert.Equal(4, ((GH_StructBeam)load[1]).Value.ID);
            // Outputs 2 onward give the value, direction, axis reference and projected flag,
            // joined here as text.
            Assert.Equal("-5 Y LOCAL True", string.Join(" ", load.Out.Skip(2).Select(o => o[0])));

            SAPLoadCaseStatic lcs = new SAPLoadCaseStatic("LCS", new List<SAPLoadPattern> { dead }, new List<double> { 1 }) { ID = 2 };
            model.mData.mLoadCases.Add(lcs);
            StructLoadCaseCombination uls = new StructLoadCaseCombination(3, "ULS", StructLoadCaseCombination.Type.LinearAdditive, new List<StructAnalysisCase> { lcs }, new List<double> { 1.35 }, null, null, "");
            model.mData.mLoadCombinations.Add(uls);
            Solved combo = Solve(new ggDecomposeCombo(), new GH_LoadCaseCombo(uls));
            // Outputs 0 to 2 are the id, the name and the factor, output 3 is the case object
            // itself, and output 5 is empty.
            Assert.Equal("3 ULS 1.35", string.Join(" ", combo.Out.Take(3).Select(o => o[0])));
            Assert.Same(lcs, ((GH_AnalysisCase)combo[3]).Value);
            Assert.Empty(combo.Out[5]);
        }

        [Fact]
        public void CombinationDropsZeroFactorsAndDefaultsMissingOnes()
        {
            List<StructAnalysisCase> cases = new[] { 1, 2, 3 }.Select(id => (StructAnalysisCase)new SAPLoadCaseStatic("C" + id, new List<SAPLoadPattern>(), new List<double>()) { ID = id }).ToList();
            StructLoadCaseCombination combo = new StructLoadCaseCombination(1, "ULS", StructLoadCaseCombination.Type.LinearAdditive, cases, new List<double> { 1.35, 0 }, null, null, "");
            // Three cases with factors { 1.35, 0 }: the zero factor drops case 2, and case 3,
            // which has no factor, gets 1.
            Assert.Equal(new[] { 1, 3 }, combo.mCases);
            Assert.Equal(new[] { 1.35, 1 }, combo.mFactorsCases);
            // An envelope keeps every case and holds no case factors, and the sub-combination with
            // factor 1e-8 is expected to be dropped.
            combo = new StructLoadCaseCombination(2, "ENV", StructLoadCaseCombination.Type.Envelope, cases, null, new List<StructLoadCaseCombination> { combo }, new List<double> { 1e-8 }, "");
            Assert.Equal(new[] { 1, 2, 3 }, combo.mCases);
            Assert.Empty(combo.mFactorsCases);
            Assert.Empty(combo.mCombos);
        }

        [Fact]
        public void DistributedLoadDirectionCodes()
        {
            int dir, type;
            string csys;
            var codes = new List<string>();
            foreach (AxisReference reference in new[] { AxisReference.LOCAL, AxisReference.GLOBAL })
                foreach (bool projected in new[] { false, true })
                    foreach (DIRECTION direction in new[] { DIRECTION.X, DIRECTION.YY, DIRECTION.Z })
                    {
                        // Each of the 12 combinations of reference, projection and direction is
                        // mapped to a coordinate system, a direction code and a type.
                        StructLoadDist.IdentifyDirection(reference, projected, direction, out dir, out csys, out type);
                        codes.Add(csys + dir + "/" + type);
                    }
            // Local codes 1 to 3 ignore projection; global codes are 4 to 6 unprojected and 7 to 9
            // projected, and the type is 2 only for the middle axis. For example, GLOBAL,
            // projected and Z give GLOBAL9/1.
            Assert.Equal(new[] { "LOCAL1/1", "LOCAL2/2", "LOCAL3/1", "LOCAL1/1", "LOCAL2/2", "LOCAL3/1",
                "GLOBAL4/1", "GLOBAL5/2", "GLOBAL6/1", "GLOBAL7/1", "GLOBAL8/2", "GLOBAL9/1" }, codes);
        }

        /// <summary>A point load on a beam along its local X goes to the analysis program along local axis 1.</summary>
        [Fact]
        public void BeamPointLoadAlongLocalXKeepsItsAxis()
        {
            StructureAnalysisModel model = SolveTests.SmallModel();
            SAPLoadPattern dead = new SAPLoadPattern(1, "DEAD", SAPLoadPattern.LOADTYPE.DEAD, 0);
            model.mData.mLoadPatterns.Add(dead);
            CSiAPIv1.cSapModel sap = SolveTests.Send(model);
            // The pattern is added on the program side as well, so the load's pattern name is
            // found there.
            sap.LoadPatterns.Add("DEAD", CSiAPIv1.eLoadPatternType.Dead, 0, false);
            StructLoadBeamPoint load = new StructLoadBeamPoint(1, 1, AxisReference.LOCAL, false, DIRECTION.X, -0.5, 0) { ID = 1 };
            model.mData.mLoads.Add(load);
            bool created = load.create(sap, 1, 1);
            int count = 0;
            string[] frames = null, patterns = null, csys = null;
            int[] types = null, dirs = null;
            double[] rel = null, dist = null, values = null;
            // Reads back the point loads on the second frame of the model, by that frame's name.
            sap.FrameObj.GetLoadPoint(model.mData.mFrames[1].Name, ref count, ref frames, ref patterns, ref types, ref csys, ref dirs, ref rel, ref dist, ref values, CSiAPIv1.eItemType.Objects);
            // Closed before the assertions, so a failing assertion does not leave the analysis
            // program open.
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.True(created);
            Assert.Equal(new[] { 1 }, dirs);
        }

        /// <summary>An eigen case read back from the analysis program keeps its convergence tolerance.</summary>
        [Fact]
        public void EigenCaseReadsBackItsTolerance()
        {
            CSiAPIv1.cSapModel sap = SolveTests.Send(SolveTests.SmallModel());
            new SAPLoadCaseModalEigen("MODAL", 12, 1, 0, 0, 1e-7, true, null, new List<SAPModalCaseAppliedLoad>()).construct(sap, 1);
            StructureAnalysisModel back = new StructureAnalysisModel();
            // Reads the whole model back from the open analysis program into a fresh model.
            back.SapModel_Setup(StructObj.STATUS.ACTIVE, new ImportOptions(), new List<string>());
            StructureAnalysisModel.closeAnalysisProgram();
            Assert.Equal(1e-7, ((SAPLoadCaseModalEigen)back.mData.mLoadCases.getByName("MODAL")).mConvergence);
        }

        /// <summary>Cable tension, weight and added load given in kN are turned into newtons, like other force inputs.</summary>
        [Fact]
        public void CableAttributesInKiloNewtonsBecomeNewtons()
        {
            // The inputs 5.0, 2.0 and 1.0 are in kN, and times 1000 they give 5000, 2000 and 1000
            // newtons.
            SAPCableAtts att = ((GH_CableAtts)Solve(new fensaNoCableAtts(), (int)SAPCableType.TensionI, 5.0, 3, 2.0, 1.0, (int)Units.Force.kN)[0]).Value;
            // Rounding to six places absorbs floating-point error from the unit conversion.
            Assert.Equal(new[] { 5000.0, 2000.0, 1000.0 }, new[] { att.mVal, att.mWeight, att.mLoad }.Select(v => System.Math.Round(v, 6)));
        }
    }
}
