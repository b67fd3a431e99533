// Stands in for the analysis program's API: frame objects (cFrameObj), kept in the in-memory model.
using System;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>
    /// Frames between two points with their section, releases, local axes, insertion point,
    /// modifiers and the other assignments the setters store. Distributed and point loads keep
    /// both relative and absolute distances, worked out from the frame's length.
    /// </summary>
    public class cFrameObj : ObjectPart
    {
        public cFrameObj(cSapModel model) : base(model, "Frame") { }

        public int AddByPoint(string Point1, string Point2, ref string Name, string PropName, string UserName)
        {
            if (!Model.PropFrame.Usable(PropName))
                return 1;
            return AddByPoints(new[] { Point1, Point2 }, ref Name, PropName, UserName);
        }
        public int ChangeName(string Name, string NewName) => Rename(Name, NewName);
        public int Delete(string Name, eItemType ItemType) => Remove(Name, ItemType);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Names(ref NumberNames, ref MyName);
        public int GetPoints(string Name, ref string Point1, ref string Point2) => GetTwoPoints(Name, ref Point1, ref Point2);
        public int GetGUID(string Name, ref string GUID) => GetGuid(Name, ref GUID);
        public int SetGUID(string Name, string GUID) => SetGuid(Name, GUID);
        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) => GroupAssign(Name, GroupName, Remove, ItemType);

        public int SetSection(string Name, string PropName, eItemType ItemType, double sVarRelStartLoc = 0, double sVarTotalLength = 0)
        {
            if (!Model.PropFrame.Usable(PropName))
                return 1;
            return Assign(Name, ItemType, "Property", PropName, sVarRelStartLoc, sVarTotalLength);
        }
        /// <summary>The section name, and the auto select list's name when the section is one (else empty).</summary>
        public int GetSection(string Name, ref string PropName, ref string SAuto)
        {
            ModelItem frame = Table[Name];
            if (frame == null)
                return 1;
            PropName = frame.Value("Property", 0, "");
            SAuto = Model.PropFrame.IsAutoSelect(PropName) ? PropName : "";
            return 0;
        }
        public int SetLocalAxes(string Name, double Ang, eItemType ItemType) => LocalAxes(Name, Ang, ItemType);
        public int SetLocalAxesAdvanced(string Name, bool Active, int Plane2, int PlVectOpt, string PlCSys, ref int[] PlDir, ref string[] PlPt, ref double[] PlVect, eItemType ItemType)
            => Assign(Name, ItemType, "LocalAxesAdvanced", Active, Plane2, PlVectOpt, PlCSys, PlDir, PlPt, PlVect);
        public int GetLocalAxes(string Name, ref double Ang, ref bool Advanced) => GetAxes(Name, ref Ang, ref Advanced);
        public int SetReleases(string Name, ref bool[] II, ref bool[] JJ, ref double[] StartValue, ref double[] EndValue, eItemType ItemType)
            => Assign(Name, ItemType, "Releases", II, JJ, StartValue, EndValue);
        public int GetReleases(string Name, ref bool[] II, ref bool[] JJ, ref double[] StartValue, ref double[] EndValue)
        {
            ModelItem frame = Table[Name];
            if (frame == null)
                return 1;
            II = frame.Value("Releases", 0, new bool[6]);
            JJ = frame.Value("Releases", 1, new bool[6]);
            StartValue = frame.Value("Releases", 2, new double[6]);
            EndValue = frame.Value("Releases", 3, new double[6]);
            return 0;
        }
        public int SetModifiers(string Name, ref double[] Value, eItemType ItemType) => Assign(Name, ItemType, "Modifiers", Value);
        public int GetModifiers(string Name, ref double[] Value)
        {
            ModelItem frame = Table[Name];
            Value = frame?.Value("Modifiers", 0, Enumerable.Repeat(1.0, 8).ToArray()) ?? Value;
            return Code(frame != null);
        }
        public int SetInsertionPoint(string Name, int CardinalPoint, bool Mirror2, bool StiffTransform, ref double[] Offset1, ref double[] Offset2, string CSys, eItemType ItemType)
            => Assign(Name, ItemType, "InsertionPoint", CardinalPoint, Mirror2, StiffTransform, Offset1, Offset2, CSys);
        /// <summary>The insertion point; a frame that never had one set has the centroid (10) and no offsets.</summary>
        public int GetInsertionPoint(string Name, ref int CardinalPoint, ref bool Mirror2, ref bool StiffTransform, ref double[] Offset1, ref double[] Offset2, ref string CSys)
        {
            ModelItem frame = Table[Name];
            if (frame == null)
                return 1;
            CardinalPoint = frame.Value("InsertionPoint", 0, 10);
            Mirror2 = frame.Value("InsertionPoint", 1, false);
            StiffTransform = frame.Value("InsertionPoint", 2, false);
            Offset1 = frame.Value("InsertionPoint", 3, new double[3]);
            Offset2 = frame.Value("InsertionPoint", 4, new double[3]);
            CSys = frame.Value("InsertionPoint", 5, "Local");
            return 0;
        }
        public int SetAutoMesh(string Name, bool AutoMesh, bool AutoMeshAtPoints, bool AutoMeshAtLines, int NumSegs, double AutoMeshMaxLength, eItemType ItemType)
            => Assign(Name, ItemType, "AutoMesh", AutoMesh, AutoMeshAtPoints, AutoMeshAtLines, NumSegs, AutoMeshMaxLength);
        public int SetCurved(string Name, int CurveType, double X, double Y, double Z, string PointName, double Value, int NumberSegments, string CSys)
            => Assign(Name, eItemType.Objects, "Curved", CurveType, X, Y, Z, PointName, Value, NumberSegments, CSys);
        public int SetDesignProcedure(string Name, int MyType, eItemType ItemType) => Assign(Name, ItemType, "DesignProcedure", MyType);
        public int SetEndLengthOffset(string Name, bool AutoOffset, double Length1, double Length2, double RZ, eItemType ItemType)
            => Assign(Name, ItemType, "EndLengthOffset", AutoOffset, Length1, Length2, RZ);
        public int SetLateralBracing(string Name, int MyType, int Loc, double RD1, double RD2, bool RelDist, eItemType ItemType)
            => ForEach(Name, ItemType, f => f.Set("LateralBracing" + f.Values.Keys.Count(k => k.StartsWith("LateralBracing")), MyType, Loc, RD1, RD2, RelDist));
        public int SetLoadTransfer(string Name, bool Val, eItemType ItemType) => Assign(Name, ItemType, "LoadTransfer", Val);
        public int SetOutputStations(string Name, int MyType, double MaxSegSize, int MinSections, bool NoOutPutAndDesignAtElementEnds, bool NoOutPutAndDesignAtPointLoads, eItemType ItemType)
            => Assign(Name, ItemType, "OutputStations", MyType, MaxSegSize, MinSections, NoOutPutAndDesignAtElementEnds, NoOutPutAndDesignAtPointLoads);
        /// <summary>
        /// Replace is accepted but not passed on, so it has no effect here, unlike the program,
        /// where Replace set to False keeps the frame's existing springs and adds the new one.
        /// </summary>
        public int SetSpring(string Name, int MyType, double s, int SimpleSpringType, string LinkProp, int SpringLocalOneType, int Dir, double Plane23Angle, ref double[] Vec, double Ang, bool Replace, string CSys, eItemType ItemType)
            => Assign(Name, ItemType, "Spring", MyType, s, SimpleSpringType, LinkProp, SpringLocalOneType, Dir, Plane23Angle, Vec, Ang, CSys);
        public int SetTCLimits(string Name, bool LimitCompressionExists, double LimitCompression, bool LimitTensionExists, double LimitTension, eItemType ItemType)
            => Assign(Name, ItemType, "TCLimits", LimitCompressionExists, LimitCompression, LimitTensionExists, LimitTension);

        /// <summary>The frame's length from its end points' coordinates.</summary>
        double Length(ModelItem frame)
        {
            string[] points = frame.Value<string[]>("Points", 0);
            double x1 = 0, y1 = 0, z1 = 0, x2 = 0, y2 = 0, z2 = 0;
            Model.PointObj.GetCoordCartesian(points[0], ref x1, ref y1, ref z1);
            Model.PointObj.GetCoordCartesian(points[1], ref x2, ref y2, ref z2);
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) + (z2 - z1) * (z2 - z1));
        }
        /// <summary>A distance as (relative, absolute) along the frame.</summary>
        double[] Distance(ModelItem frame, double dist, bool relDist)
        {
            double length = Length(frame);
            return relDist ? new[] { dist, dist * length } : new[] { length > 0 ? dist / length : 0, dist };
        }
        public int SetLoadDistributed(string Name, string LoadPat, int MyType, int Dir, double Dist1, double Dist2, double Val1, double Val2, string CSys, bool RelDist, bool Replace, eItemType ItemType)
        {
            return ForPattern(Name, ItemType, LoadPat, f =>
            {
                double[] d1 = Distance(f, Dist1, RelDist), d2 = Distance(f, Dist2, RelDist);
                f.AddLoad("Distributed", LoadPat, Replace, MyType, CSys, Dir, d1[0], d2[0], d1[1], d2[1], Val1, Val2);
            });
        }
        public int SetLoadPoint(string Name, string LoadPat, int MyType, int Dir, double Dist, double Val, string CSys, bool RelDist, bool Replace, eItemType ItemType)
        {
            return ForPattern(Name, ItemType, LoadPat, f =>
            {
                double[] d = Distance(f, Dist, RelDist);
                f.AddLoad("Point", LoadPat, Replace, MyType, CSys, Dir, d[0], d[1], Val);
            });
        }
        public int SetLoadStrain(string Name, string LoadPat, int DOF, double Val, bool Replace, string PatternName, eItemType ItemType)
            => AddLoad(Name, ItemType, "Strain", LoadPat, Replace, DOF, Val, PatternName);
        public int SetLoadTemperature(string Name, string LoadPat, int MyType, double Val, string PatternName, bool Replace, eItemType ItemType)
            => AddLoad(Name, ItemType, "Temperature", LoadPat, Replace, MyType, Val, PatternName);
        public int DeleteLoadDistributed(string Name, string LoadPat, eItemType ItemType) => DeleteLoads(Name, ItemType, "Distributed", LoadPat);
        public int DeleteLoadPoint(string Name, string LoadPat, eItemType ItemType) => DeleteLoads(Name, ItemType, "Point", LoadPat);
        public int GetLoadDistributed(string Name, ref int NumberItems, ref string[] FrameName, ref string[] LoadPat, ref int[] MyType, ref string[] CSys, ref int[] Dir, ref double[] RD1, ref double[] RD2, ref double[] Dist1, ref double[] Dist2, ref double[] Val1, ref double[] Val2, eItemType ItemType)
        {
            var rows = Loads(Name, ItemType, "Distributed", ref NumberItems, ref FrameName, ref LoadPat);
            if (rows == null)
                return 1;
            MyType = Column<int>(rows, 0);
            CSys = Column<string>(rows, 1);
            Dir = Column<int>(rows, 2);
            RD1 = Column<double>(rows, 3);
            RD2 = Column<double>(rows, 4);
            Dist1 = Column<double>(rows, 5);
            Dist2 = Column<double>(rows, 6);
            Val1 = Column<double>(rows, 7);
            Val2 = Column<double>(rows, 8);
            return 0;
        }
        public int GetLoadPoint(string Name, ref int NumberItems, ref string[] FrameName, ref string[] LoadPat, ref int[] MyType, ref string[] CSys, ref int[] Dir, ref double[] RelDist, ref double[] Dist, ref double[] Val, eItemType ItemType)
        {
            var rows = Loads(Name, ItemType, "Point", ref NumberItems, ref FrameName, ref LoadPat);
            if (rows == null)
                return 1;
            MyType = Column<int>(rows, 0);
            CSys = Column<string>(rows, 1);
            Dir = Column<int>(rows, 2);
            RelDist = Column<double>(rows, 3);
            Dist = Column<double>(rows, 4);
            Val = Column<double>(rows, 5);
            return 0;
        }
        public int GetLoadTemperature(string Name, ref int NumberItems, ref string[] FrameName, ref string[] LoadPat, ref int[] MyType, ref double[] Val, ref string[] PatternName, eItemType ItemType)
        {
            var rows = Loads(Name, ItemType, "Temperature", ref NumberItems, ref FrameName, ref LoadPat);
            if (rows == null)
                return 1;
            MyType = Column<int>(rows, 0);
            Val = Column<double>(rows, 1);
            PatternName = Column<string>(rows, 2);
            return 0;
        }
    }
}
