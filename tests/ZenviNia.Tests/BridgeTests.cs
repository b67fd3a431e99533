/*
 * Checks the bridge and moving-load components by solving each with prepared inputs, either one at
 * a time through the Solve helper or as a whole scripted definition through HostRun.Definition.
 * Each test reads the wrapped value of an output and compares its fields, its text or its object
 * identity with the inputs given. Several components still build their value but also raise the
 * Refused message. The layout and fixed-lane components produce no output at all and report
 * Refused as their first message.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Structure.CSIBridge;
using ZenviNia.Structure.SAP;
using static ZenviNia.Tests.LoadTests;

namespace ZenviNia.Tests
{
    public class BridgeTests
    {
        [Fact]
        public void VehicleIsBuiltThenRefused()
        {
            // Each line gives a name, a component and index=value inputs, and "axle.0" or
            // "fixed.0" refers to the first output of an earlier line. In the expected text below,
            // axle inputs 1, 2, 3 and 4 (2, 4, 5, 100) show up as a, b, Luniform and Laxle, and
            // input 0 shows up as Leading when it is 1 and as FixedLength when it is 0.
            string run = HostRun.Definition(
                "axle ggGHCreateSAPVehicleLoad 0=1 1=2 2=4 3=5 4=100",
                "fixed ggGHCreateSAPVehicleLoad 0=0 4=10",
                "truck ggGHCreateSAPVehicle 0=TRUCK 1=axle.0 2=false",
                "lane ggGHCreateSAPVehicle 0=LANE 1=fixed.0 2=true");
            // a value left unset is left out
            Assert.Contains("0: TRUCKLeading Luniform = 5 Laxle = 100 a = 2 b = 4\n", run.Replace("\r", ""));
            // The fixed load sets only inputs 0 and 4, so Laxle is the only value in its text. The
            // whole run must hold exactly two Refused messages.
            Assert.Contains("0: LANE\n", run.Replace("\r", ""));
            Assert.Contains("FixedLength Laxle = 10\n", run.Replace("\r", ""));
            Assert.Equal(2, Count(run, Refused));
        }

        [Fact]
        public void LayoutLineAndFixedLaneAreRefused()
        {
            // The four numbers come back in order as TransLocation, mMinDistance, mMaxDistance and
            // mMultiplier, which the next assertion checks field by field.
            BridgeLaneData data = ((GH_BridgeLaneData)Solve(new ggGHCreateBridgeLaneData(), 1.5, 2.0, 10.0, 0.9)[0]).Value;
            Assert.Equal(new[] { 1.5, 2, 10, 0.9 }, new[] { data.TransLocation, data.mMinDistance, data.mMaxDistance, data.mMultiplier });

            Solved layout = Solve(new ggGHCreateBridgeLayout(), "L1", 0.5, new LineCurve(new Point3d(0, 0, 0), new Point3d(30, 0, 0)));
            Assert.Empty(layout.Out[0]);
            Assert.StartsWith(Refused, layout.Messages);
            // The fixed lane needs a layout line, so one is built directly with the same name and
            // offset as the layout input above, since the layout component gave nothing.
            BridgeLayoutLine line = new BridgeLayoutLine(1, "L1", 0.5, new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(30, 0, 0) }));
            Solved lane = Solve(new ggGHCreateBridgeFixedLane(), "FL", new GH_BridgeLayoutLine(line), new GH_BridgeLaneData(data), 1.0, 20.0, null, null, true, true, "Default");
            Assert.Empty(lane.Out[0]);
            Assert.StartsWith(Refused, lane.Messages);
        }

        [Fact]
        public void MovingLoadPatternAndCaseAreBuiltThenRefused()
        {
            // a fixed lane as its component makes it under a licence
            GH_MovingLoadPath path = new GH_MovingLoadPath(new BridgeFixedLane(1, "FL", new List<BridgeLaneData> { new BridgeLaneData(1.5, 2, 10, 1) }, 1, 20, true, true, "Default"));
            // The two nulls leave the vehicle load's inputs 1 and 2 unset, while 5.0 and 100.0
            // fill inputs 3 and 4.
            object vehicle = Solve(new ggGHCreateSAPVehicle(), "TRUCK", Solve(new ggGHCreateSAPVehicleLoad(), 1, null, null, 5.0, 100.0)[0], true)[0];

            // The inputs 1.1, null and 1.3 in slots 7 to 9 come back as mLongitSF, mTransvSF and
            // mCentrifSF, and the null slot reads as 0.
            SAPLoadPatternMoving.MovingLoadVehicleData data = ((GH_PatternVehicleLoad)Solve(new ggGHCreateSAPPatternVehicleLoadData(), vehicle, path, 0.1, 0.2, true, 5.0, 25.0, 1.1, null, 1.3)[0]).Value;
            // Assert.Same requires the data to hold the very vehicle and path objects that were
            // passed in, not copies of them.
            Assert.Same(((GH_Vehicle)vehicle).Value, data.mvehicle);
            Assert.Same(path.Value, data.mlane);
            Assert.Equal(new[] { 1.1, 0, 1.3 }, new[] { data.mLongitSF, data.mTransvSF, data.mCentrifSF });

            // The pattern keeps the same data object as its first moving load, yet its messages
            // must still contain Refused.
            Solved pattern = Solve(new fensaNoLoadPatternMoving(), "MOV", 0.0, 30.0, new GH_PatternVehicleLoad(data));
            Assert.Equal("SAPLoadPattern: MOV; Type: MOVE; Self-Weight: 0", pattern[0].ToString());
            Assert.Same(data, ((SAPLoadPatternMoving)((GH_LoadCase)pattern[0]).Value).mloadData[0]);
            Assert.Contains(Refused, pattern.Messages);

            // The numbers 1.5, 1 and 2 come back as the scale factor and the minimum and maximum
            // path counts, and the path passed in is the first loaded path.
            SAPLoadCaseMoving.SAPMovingLoadApplied applied = ((GH_MovingLoadCaseAppliedLoad)Solve(new fensaNoLoadCaseMovingAppliedLoad(), vehicle, path, 1.5, 1, 2)[0]).Value;
            Assert.Equal(new[] { 1.5, 1, 2 }, new[] { applied.mScaleFactor, applied.mMinimumPaths, applied.mMaximumPaths });
            Assert.Same(path.Value, applied.mLoadedPaths[0]);
            // The object array {1.0, 0.9} becomes mMultiSF, with its order kept.
            Solved movingCase = Solve(new fensaNoLoadCaseMoving(), "MC", new GH_MovingLoadCaseAppliedLoad(applied), new object[] { 1.0, 0.9 });
            Assert.Equal("Moving Load Definition:MCSet", movingCase[0].ToString());
            Assert.Equal(new[] { 1, 0.9 }, ((SAPLoadCaseMoving)((GH_AnalysisCase)movingCase[0]).Value).mMultiSF);
            Assert.Contains(Refused, movingCase.Messages);
        }

        [Fact]
        public void PathSegmentKeepsItsFrameAndOffset()
        {
            // The frame built with 4 as its first argument gives mFrameID 4, and the 0.5 input
            // becomes mFrameOffset.
            SAPMovingLoadPathSegment segment = ((GH_MovingLoadPathSegment)Solve(new ggGHCreateSAPMovingLoadPathSegment(), new GH_StructObj(new SAPFrame(4, 0, 1, 2)), 0.5)[0]).Value;
            Assert.Equal(4, segment.mFrameID);
            Assert.Equal(0.5, segment.mFrameOffset);
        }
    }
}
