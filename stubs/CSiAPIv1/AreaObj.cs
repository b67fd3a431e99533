// Stands in for the analysis program's API: area and solid objects (cAreaObj, cSolidObj), kept in the in-memory model.
using System.Linq;

namespace CSiAPIv1
{
    public class cAreaObj : ObjectPart
    {
        public cAreaObj(cSapModel model) : base(model, "Area") { }

        public int AddByPoint(int NumberPoints, ref string[] Point, ref string Name, string PropName, string UserName)
        {
            if (NumberPoints < 3 || Point == null || Point.Length < NumberPoints || !Model.PropArea.Usable(PropName))
                return 1;
            string[] points = new string[NumberPoints];
            System.Array.Copy(Point, points, NumberPoints);
            return AddByPoints(points, ref Name, PropName, UserName);
        }
        public int Delete(string Name, eItemType ItemType) => Remove(Name, ItemType);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Names(ref NumberNames, ref MyName);
        public int GetPoints(string Name, ref int NumberPoints, ref string[] Point)
        {
            string[] points = PointsOf(Name);
            if (points == null)
                return 1;
            NumberPoints = points.Length;
            Point = points;
            return 0;
        }
        /// <summary>Replaces the area's corner points; used by EditArea.ChangeConnectivity.</summary>
        public int SetPoints(string Name, string[] Point)
        {
            ModelItem area = Table[Name];
            if (area == null || Point.Length < 3 || Point.Any(p => Model.Table("Point")[p] == null))
                return 1;
            area.Set("Points", (object)Point.Select(p => Model.Table("Point")[p].Name).ToArray());
            return 0;
        }
        public int SetProperty(string Name, string PropName, eItemType ItemType) => Model.PropArea.Usable(PropName) ? Assign(Name, ItemType, "Property", PropName) : 1;
        public int GetProperty(string Name, ref string PropName) => GetProp(Name, ref PropName);
        public int GetGUID(string Name, ref string GUID) => GetGuid(Name, ref GUID);
        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) => GroupAssign(Name, GroupName, Remove, ItemType);
        public int SetAutoMesh(string Name, int MeshType, int n1, int n2, double MaxSize1, double MaxSize2, bool PointOnEdgeFromLine, bool PointOnEdgeFromPoint, bool ExtendCookieCutLines, double Rotation, double MaxSizeGeneral, bool LocalAxesOnEdge, bool LocalAxesOnFace, bool RestraintsOnEdge, bool RestraintsOnFace, string Group, bool SubMesh, double SubMeshSize, eItemType ItemType)
            => Assign(Name, ItemType, "AutoMesh", MeshType, n1, n2, MaxSize1, MaxSize2, PointOnEdgeFromLine, PointOnEdgeFromPoint, ExtendCookieCutLines, Rotation, MaxSizeGeneral, LocalAxesOnEdge, LocalAxesOnFace, RestraintsOnEdge, RestraintsOnFace, Group, SubMesh, SubMeshSize);
        /// <summary>The auto mesh settings; an area that never had them set is not meshed (type 0).</summary>
        public int GetAutoMesh(string Name, ref int MeshType, ref int n1, ref int n2, ref double MaxSize1, ref double MaxSize2, ref bool PointOnEdgeFromLine, ref bool PointOnEdgeFromPoint, ref bool ExtendCookieCutLines, ref double Rotation, ref double MaxSizeGeneral, ref bool LocalAxesOnEdge, ref bool LocalAxesOnFace, ref bool RestraintsOnEdge, ref bool RestraintsOnFace, ref string Group, ref bool SubMesh, ref double SubMeshSize)
        {
            ModelItem area = Table[Name];
            if (area == null)
                return 1;
            MeshType = area.Value("AutoMesh", 0, 0);
            n1 = area.Value("AutoMesh", 1, 0);
            n2 = area.Value("AutoMesh", 2, 0);
            MaxSize1 = area.Value("AutoMesh", 3, 0.0);
            MaxSize2 = area.Value("AutoMesh", 4, 0.0);
            PointOnEdgeFromLine = area.Value("AutoMesh", 5, false);
            PointOnEdgeFromPoint = area.Value("AutoMesh", 6, false);
            ExtendCookieCutLines = area.Value("AutoMesh", 7, false);
            Rotation = area.Value("AutoMesh", 8, 0.0);
            MaxSizeGeneral = area.Value("AutoMesh", 9, 0.0);
            LocalAxesOnEdge = area.Value("AutoMesh", 10, false);
            LocalAxesOnFace = area.Value("AutoMesh", 11, false);
            RestraintsOnEdge = area.Value("AutoMesh", 12, false);
            RestraintsOnFace = area.Value("AutoMesh", 13, false);
            Group = area.Value("AutoMesh", 14, cSapModel.AllGroup);
            SubMesh = area.Value("AutoMesh", 15, false);
            SubMeshSize = area.Value("AutoMesh", 16, 0.0);
            return 0;
        }
        public int SetEdgeConstraint(string Name, bool ConstraintExists, eItemType ItemType) => Assign(Name, ItemType, "EdgeConstraint", ConstraintExists);
        public int SetLocalAxesAdvanced(string Name, bool Active, int Plane2, int PlVectOpt, string PlCSys, ref int[] PlDir, ref string[] PlPt, ref double[] PlVect, eItemType ItemType)
            => Assign(Name, ItemType, "LocalAxesAdvanced", Active, Plane2, PlVectOpt, PlCSys, PlDir, PlPt, PlVect);
        public int SetModifiers(string Name, ref double[] Value, eItemType ItemType) => Assign(Name, ItemType, "Modifiers", Value);
        public int SetOffsets(string Name, int OffsetType, string OffsetPattern, double OffsetPatternSF, ref double[] Offset, eItemType ItemType)
            => Assign(Name, ItemType, "Offsets", OffsetType, OffsetPattern, OffsetPatternSF, Offset);
        public int SetOpening(string Name, bool IsOpening, eItemType ItemType) => Assign(Name, ItemType, "Opening", IsOpening);
        /// <summary>
        /// Replace is accepted but never passed on, so it has no effect in this stub, unlike the
        /// API, where true deletes the area's earlier spring assignments before the new one is
        /// made.
        /// </summary>
        public int SetSpring(string Name, int MyType, double s, int SimpleSpringType, string LinkProp, int Face, int SpringLocalOneType, int Dir, bool Outward, ref double[] Vec, double Ang, bool Replace, string CSys, eItemType ItemType)
            => Assign(Name, ItemType, "Spring", MyType, s, SimpleSpringType, LinkProp, Face, SpringLocalOneType, Dir, Outward, Vec, Ang, CSys);

        public int SetLoadUniform(string Name, string LoadPat, double Value, int Dir, bool Replace, string CSys, eItemType ItemType)
            => AddLoad(Name, ItemType, "Uniform", LoadPat, Replace, CSys, Dir, Value);
        public int SetLoadUniformToFrame(string Name, string LoadPat, double Value, int Dir, int DistType, bool Replace, string CSys, eItemType ItemType)
            => AddLoad(Name, ItemType, "UniformToFrame", LoadPat, Replace, CSys, Dir, Value, DistType);
        public int SetLoadSurfacePressure(string Name, string LoadPat, int Face, double Value, string PatternName, bool Replace, eItemType ItemType)
            => AddLoad(Name, ItemType, "SurfacePressure", LoadPat, Replace, Face, Value, PatternName);
        public int DeleteLoadSurfacePressure(string Name, string LoadPat, eItemType ItemType) => DeleteLoads(Name, ItemType, "SurfacePressure", LoadPat);
        public int SetLoadTemperature(string Name, string LoadPat, int MyType, double Value, string PatternName, bool Replace, eItemType ItemType)
            => AddLoad(Name, ItemType, "Temperature", LoadPat, Replace, MyType, Value, PatternName);
        public int SetLoadWindPressure(string Name, string LoadPat, int MyType, double Cp, eItemType ItemType)
            => AddLoad(Name, ItemType, "WindPressure", LoadPat, true, MyType, Cp);
        public int GetLoadUniform(string Name, ref int NumberItems, ref string[] AreaName, ref string[] LoadPat, ref string[] CSys, ref int[] Dir, ref double[] Value, eItemType ItemType)
        {
            var rows = Loads(Name, ItemType, "Uniform", ref NumberItems, ref AreaName, ref LoadPat);
            if (rows == null)
                return 1;
            CSys = Column<string>(rows, 0);
            Dir = Column<int>(rows, 1);
            Value = Column<double>(rows, 2);
            return 0;
        }
    }

    public class cSolidObj : ObjectPart
    {
        public cSolidObj(cSapModel model) : base(model, "Solid") { }

        public int AddByPoint(ref string[] Point, ref string Name, string PropName, string UserName)
            => Point != null && Point.Length == 8 ? AddByPoints(Point, ref Name, PropName, UserName) : 1;
        public int Delete(string Name, eItemType ItemType) => Remove(Name, ItemType);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Names(ref NumberNames, ref MyName);
        /// <summary>
        /// Replace is accepted but never passed on, so it has no effect in this stub, unlike the
        /// API, where true deletes the solid's earlier spring assignments before the new one is
        /// made.
        /// </summary>
        public int SetSpring(string Name, int MyType, double s, int SimpleSpringType, string LinkProp, int Face, int SpringLocalOneType, int Dir, bool Outward, ref double[] Vec, double Ang, bool Replace, string CSys, eItemType ItemType)
            => Assign(Name, ItemType, "Spring", MyType, s, SimpleSpringType, LinkProp, Face, SpringLocalOneType, Dir, Outward, Vec, Ang, CSys);
    }
}
