// Stands in for the analysis program's API: cable, tendon and link objects (cCableObj, cTendonObj, cLinkObj), kept in the in-memory model.
namespace CSiAPIv1
{
    public class cCableObj : ObjectPart
    {
        public cCableObj(cSapModel model) : base(model, "Cable") { }

        public int AddByPoint(string Point1, string Point2, ref string Name, string PropName, string UserName) => AddByPoints(new[] { Point1, Point2 }, ref Name, PropName, UserName);
        public int Delete(string Name, eItemType ItemType) => Remove(Name, ItemType);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Names(ref NumberNames, ref MyName);
        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) => GroupAssign(Name, GroupName, Remove, ItemType);
        public int SetCableData(string Name, int CableType, int NumSegs, double Weight, double ProjectedLoad, double Value, bool UseDeformedGeometry, bool ModelUsingFrameElements)
            => Put(Table, Name, "CableData", CableType, NumSegs, Weight, ProjectedLoad, Value, UseDeformedGeometry, ModelUsingFrameElements);
        public int SetLoadDistributed(string Name, string LoadPat, int MyType, int Dir, double Value, string CSys, bool Replace, eItemType ItemType)
            => AddLoad(Name, ItemType, "Distributed", LoadPat, Replace, MyType, Dir, Value, CSys);
        public int SetLoadStrain(string Name, string LoadPat, double Strain, bool Replace, string PatternName, eItemType ItemType)
            => AddLoad(Name, ItemType, "Strain", LoadPat, Replace, Strain, PatternName);
        public int SetLoadTemperature(string Name, string LoadPat, double Val, string PatternName, bool Replace, eItemType ItemType)
            => AddLoad(Name, ItemType, "Temperature", LoadPat, Replace, Val, PatternName);
        /// <summary>Target axial forces at the cable's I and J ends.</summary>
        public int SetLoadTargetForce(string Name, string LoadPat, ref double ForceI, ref double ForceJ, eItemType ItemType)
            => AddLoad(Name, ItemType, "TargetForce", LoadPat, true, ForceI, ForceJ);
    }

    public class cTendonObj : ObjectPart
    {
        public cTendonObj(cSapModel model) : base(model, "Tendon") { }

        public int AddByPoint(string Point1, string Point2, ref string Name, string PropName, string UserName) => AddByPoints(new[] { Point1, Point2 }, ref Name, PropName, UserName);
        public int SetGUID(string Name, string GUID) => SetGuid(Name, GUID);
        public int SetDiscretization(string Name, double Value, eItemType ItemType) => Assign(Name, ItemType, "Discretization", Value);
        public int SetLocalAxes(string Name, double Ang, eItemType ItemType) => LocalAxes(Name, Ang, ItemType);
        public int SetLoadedGroup(string Name, string GroupName, eItemType ItemType)
            => Model.GroupExists(GroupName) ? Assign(Name, ItemType, "LoadedGroup", GroupName) : 1;
        public int SetTendonData(string Name, int NumberPoints, ref int[] MyType, ref double[] X, ref double[] Y, ref double[] Z, string CSys)
            => Put(Table, Name, "TendonData", NumberPoints, MyType, X, Y, Z, CSys);
        public int SetLoadForceStress(string Name, string LoadPat, int JackFrom, int LoadType, double Value, double CurvatureCoeff, double WobbleCoeff, double LossAnchorage, double LossShortening, double LossCreep, double LossShrinkage, double LossSteelRelax, bool Replace, eItemType ItemType)
            => AddLoad(Name, ItemType, "ForceStress", LoadPat, Replace, JackFrom, LoadType, Value, CurvatureCoeff, WobbleCoeff, LossAnchorage, LossShortening, LossCreep, LossShrinkage, LossSteelRelax);
    }

    public class cLinkObj : ObjectPart
    {
        public cLinkObj(cSapModel model) : base(model, "Link") { }

        /// <summary>Adds a link between two points, or at one point when IsSingleJoint is set.</summary>
        public int AddByPoint(string Point1, string Point2, ref string Name, bool IsSingleJoint, string PropName, string UserName)
            => AddByPoints(IsSingleJoint ? new[] { Point1 } : new[] { Point1, Point2 }, ref Name, PropName, UserName);
        public int Delete(string Name, eItemType ItemType) => Remove(Name, ItemType);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Names(ref NumberNames, ref MyName);
        public int GetPoints(string Name, ref string Point1, ref string Point2) => GetTwoPoints(Name, ref Point1, ref Point2);
        public int GetProperty(string Name, ref string PropName) => GetProp(Name, ref PropName);
        public int GetGUID(string Name, ref string GUID) => GetGuid(Name, ref GUID);
        public int SetGUID(string Name, string GUID) => SetGuid(Name, GUID);
        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) => GroupAssign(Name, GroupName, Remove, ItemType);
        public int SetLocalAxes(string Name, double Ang, eItemType ItemType) => LocalAxes(Name, Ang, ItemType);
        public int SetLocalAxesAdvanced(string Name, bool Active, int AxVectOpt, string AxCSys, ref int[] AxDir, ref string[] AxPt, ref double[] AxVect, int Plane2, int PlVectOpt, string PlCSys, ref int[] PlDir, ref string[] PlPt, ref double[] PlVect, eItemType ItemType)
            => Assign(Name, ItemType, "LocalAxesAdvanced", Active, AxVectOpt, AxCSys, AxDir, AxPt, AxVect, Plane2, PlVectOpt, PlCSys, PlDir, PlPt, PlVect);
        public int GetLocalAxes(string Name, ref double Ang, ref bool Advanced) => GetAxes(Name, ref Ang, ref Advanced);
    }
}
