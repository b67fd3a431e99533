/*
 * Tests result queries and the decomposition of result sets. Queries of cases that hold no results
 * are sent, with SmallModel, to the analysis program, gathered through one fensaNoQueryResults
 * component whose request input is flattened, and solved in a Wiring. Each returned set is checked
 * to be empty yet named after its case. The analysis program is closed right after solving, before
 * the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Structure;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Tests
{
    public class ResultsTests
    {
        [Fact]
        public void QueriesOfACaseWithoutResultsGiveEmptySetsOfThatCase()
        {
            StructureAnalysisModel model = SolveTests.SmallModel();
            // The modal case gets ID 3 and is added before the model is sent.
            SAPLoadCaseModalEigen modal = new SAPLoadCaseModalEigen("MODAL") { ID = 3, Model = model };
            model.mData.mLoadCases.Add(modal);
            SolveTests.Send(model);
            // The area is added to the model after it is sent, on nodes 1, 2, 2 and 1.
            SAPArea area = new SAPArea(1, 0, new[] { 1, 2, 2, 1 }) { Model = model };
            model.mData.mSAPAreas.Add(area);
            GH_AnalysisCase dead = new GH_AnalysisCase(model.mData.mLoadCases[1]);
            Wiring wiring = new Wiring();
            // Six request components each feed their first output into the query.
            IGH_Param[] requests = new GH_Component[]
            {
                wiring.Add(new ggQuery1dForces(), new GH_StructBeam(model.mData.mFrames[1]), dead),
                wiring.Add(new ggQueryResult2dPrincipalStress(), new GH_SAPAreaGoo(area), dead),
                wiring.Add(new fensaNoResult2dProjForces(), new GH_SAPAreaGoo(area), dead, true),
                wiring.Add(new ggQueryNodeDisp(), new object[] { new GH_StructNode(model.mData.mJoints[1]), new GH_StructNode(model.mData.mJoints[2]) }, dead),
                wiring.Add(new ggQueryModalFreq(), new GH_AnalysisCase(modal)),
                wiring.Add(new ggQueryGlobalReaction(), dead),
            }.Select(c => c.Params.Output[0]).ToArray();
            // Flattening input 1 merges the six request outputs into a single list, so one solve
            // answers all of them.
            GH_Component query = wiring.Add(new fensaNoQueryResults(), SolveTests.Baked(""), requests, true);
            query.Params.Input[1].DataMapping = GH_DataMapping.Flatten;
            GH_Component forces = wiring.Add(new ggResult1dForcesDecompose(), query.Params.Output[0]);
            wiring.Solve();
            StructureAnalysisModel.closeAnalysisProgram();

            Assert.Equal("", Wiring.Messages(query));
            List<object> results = Wiring.Out(query, 0);
            // One set is expected for each request, six in all.
            Assert.Equal(6, results.Count);
            ResultSet1dElementForces frame = results.OfType<GH_ResultSet1dElementForces>().Single().Value;
            Assert.Equal("DEAD", frame.mCase);
            // The frame force set keeps its case name while holding no positions and no ids.
            Assert.Empty(frame.mPos);
            Assert.Empty(frame.mIDs);
            Assert.Empty(results.OfType<GH_ResultSetPrincipalStress>().Single().Value.mLocations);
            ResultSet2dElements membrane = results.OfType<GH_ResultSet2dElements>().Single().Value;
            Assert.Equal("DEAD", membrane.mCase);
            Assert.Empty(membrane.mResults);
            ResultSetNode nodes = results.OfType<GH_ResultSetNode>().Single().Value;
            Assert.Equal("DEAD", nodes.mCase);
            Assert.Empty(nodes.mResults);
            // With no node results, the maximum stays at the zero vector.
            Assert.Equal(Vector3d.Zero, nodes.mMax);
            ResultSetModalFreq modes = results.OfType<GH_ResultSetModalFreqs>().Single().Value;
            Assert.Equal("MODAL", modes.mCase);
            Assert.Empty(modes.mFreqs);
            // Decomposing the empty frame set gives nothing at output 0, yet still gives the case
            // name at output 1.
            Assert.Empty(Wiring.Out(forces, 0));
            Assert.Equal("DEAD", Wiring.Out(forces, 1).Single().ToString());
        }

        [Fact]
        public void DerivedShellSetsAskedForTogetherKeepTheirOwnNames()
        {
            StructureAnalysisModel model = SolveTests.SmallModel();
            SolveTests.Send(model);
            SAPArea area = new SAPArea(1, 0, new[] { 1, 2, 2, 1 }) { Model = model };
            model.mData.mSAPAreas.Add(area);
            GH_AnalysisCase dead = new GH_AnalysisCase(model.mData.mLoadCases[1]);
            Wiring wiring = new Wiring();
            IGH_Param[] requests = new GH_Component[]
            {
                // the force von Mises set and the third moment set
                wiring.Add(new fensaNoResult2dDerivedForces(), new GH_SAPAreaGoo(area), dead, null, null, true, null, null, true),
                // the maximum strain set and the shear strain set
                wiring.Add(new fensaNoResult2dDerivedStrains(), new GH_SAPAreaGoo(area), dead, true, null, true),
            }.Select(c => c.Params.Output[0]).ToArray();
            GH_Component query = wiring.Add(new fensaNoQueryResults(), SolveTests.Baked(""), requests, true);
            query.Params.Input[1].DataMapping = GH_DataMapping.Flatten;
            wiring.Solve();
            StructureAnalysisModel.closeAnalysisProgram();

            Assert.Equal("", Wiring.Messages(query));
            // The names are sorted before comparison, so the order the sets come back in doesn't
            // matter.
            Assert.Equal(new[] { "Derived Force VM", "Derived Force VMax", "Derived Strain E-max", "Derived Strain G-max" },
                Wiring.Out(query, 0).Select(r => ((GH_ResultSet2dElements)r).Value.mResult).OrderBy(n => n));
        }

        [Fact]
        public void ProjectedStrainsFollowTheMembraneInput()
        {
            StructureAnalysisModel model = SolveTests.SmallModel();
            SAPArea area = new SAPArea(1, 0, new[] { 1, 2, 2, 1 }) { Model = model };
            model.mData.mSAPAreas.Add(area);
            // The five booleans after the case map in order to m_11, m_22, m_12, m_13 and m_23;
            // only the last is true.
            LoadTests.Solved solved = LoadTests.Solve(new fensaNoResult2dProjectedStrains(), new GH_SAPAreaGoo(area), new GH_AnalysisCase(model.mData.mLoadCases[1]), false, false, false, false, true);
            StructureAnalysisModel.closeAnalysisProgram();
            ResultsExtract2dProjectStrain strain = (ResultsExtract2dProjectStrain)((GH_ResultsExtract)solved[0]).Value;
            Assert.Equal(new[] { false, false, false, false, true }, new[] { strain.m_11, strain.m_22, strain.m_12, strain.m_13, strain.m_23 });
        }

        [Fact]
        public void NodeResultSetDecomposes()
        {
            Vector3d low = new Vector3d(0, 0, -0.01), high = new Vector3d(0.02, 0, -0.03);
            // The high vector is passed before the low one, and outputs 5 and 6 must return them
            // in that same order.
            ResultSetNode set = new ResultSetNode(new List<int> { 1, 2 }, "DEAD", "Displacement", "m", new List<Vector3d> { low, high }, high, low);
            Wiring wiring = new Wiring();
            GH_Component decompose = wiring.Add(new ggResultNodeDecompose(), new GH_ResultSetNode(set));
            wiring.Solve();
            Assert.Equal(new[] { 1, 2 }, Wiring.Out(decompose, 0).Select(x => ((GH_Integer)x).Value));
            // Outputs 1, 2 and 3 return the case, the result name and the unit, each as a single
            // item.
            Assert.Equal(new[] { "DEAD", "Displacement", "m" }, new[] { 1, 2, 3 }.Select(i => Wiring.Out(decompose, i).Single().ToString()));
            Assert.Equal(new[] { low, high }, Wiring.Out(decompose, 4).Select(x => ((GH_Vector)x).Value));
            Assert.Equal(high, ((GH_Vector)Wiring.Out(decompose, 5).Single()).Value);
            Assert.Equal(low, ((GH_Vector)Wiring.Out(decompose, 6).Single()).Value);
        }
    }
}
