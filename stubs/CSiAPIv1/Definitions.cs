// Stands in for the analysis program's API: groups, constraints, coordinate systems, joint patterns and section cuts, kept in the in-memory model.
using System;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>Groups; the objects keep the names of the groups they are in. The group ALL is always there and holds every object.</summary>
    public class cGroup : ModelPart
    {
        public cGroup(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("Group");

        public int SetGroup(string Name, int Color, bool SpecifiedForSelection, bool SpecifiedForSectionCutDefinition, bool SpecifiedForSteelDesign, bool SpecifiedForConcreteDesign, bool SpecifiedForAluminumDesign, bool SpecifiedForColdFormedDesign, bool SpecifiedForStaticNLActiveStage, bool SpecifiedForBridgeResponseOutput, bool SpecifiedForAutoSeismicOutput, bool SpecifiedForAutoWindOutput, bool SpecifiedForMassAndWeight)
            => Define(Table, Name, 0, "Group", Color, SpecifiedForSelection, SpecifiedForSectionCutDefinition, SpecifiedForSteelDesign, SpecifiedForConcreteDesign, SpecifiedForAluminumDesign, SpecifiedForColdFormedDesign, SpecifiedForStaticNLActiveStage, SpecifiedForBridgeResponseOutput, SpecifiedForAutoSeismicOutput, SpecifiedForAutoWindOutput, SpecifiedForMassAndWeight);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Table.Names(ref NumberNames, ref MyName);
        /// <summary>Takes every object out of the group; the group stays.</summary>
        public int Clear(string Name)
        {
            if (Table[Name] == null)
                return 1;
            if (!string.Equals(Name, cSapModel.AllGroup, StringComparison.OrdinalIgnoreCase))
                foreach (ModelItem item in Model.AllObjects)
                    item.Groups.Remove(Name);
            return 0;
        }
        /// <summary>The group's objects with their object type numbers (1 point, 2 frame, 3 cable, 4 tendon, 5 area, 6 solid, 7 link).</summary>
        public int GetAssignments(string Name, ref int NumberItems, ref int[] ObjectType, ref string[] ObjectName)
        {
            if (Table[Name] == null)
                return 1;
            var members = cSapModel.ObjectKinds.SelectMany((kind, i) => Model.Table(kind).Items.Where(o => Model.InGroup(o, Name)).Select(o => new { Type = i + 1, o.Name })).ToList();
            ObjectType = members.Select(m => m.Type).ToArray();
            ObjectName = members.Select(m => m.Name).ToArray();
            NumberItems = members.Count;
            return 0;
        }
    }

    /// <summary>Joint constraints by kind (body, equal, line, local, weld) with the degrees of freedom they tie.</summary>
    public class cConstraint : ModelPart
    {
        public cConstraint(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("Constraint");

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Table.Names(ref NumberNames, ref MyName);
        /// <summary>Deletes the constraint and takes it off the points that had it.</summary>
        public int Delete(string Name)
        {
            if (!Table.Remove(Name))
                return 1;
            foreach (ModelItem point in Model.Table("Point").Items)
            {
                string[] constraints = point.Value<string[]>("Constraints", 0);
                if (constraints != null)
                    point.Set("Constraints", (object)constraints.Where(c => !string.Equals(c, Name, StringComparison.OrdinalIgnoreCase)).ToArray());
            }
            return 0;
        }
        public int SetBody(string Name, ref bool[] Value, string CSys) => Define(Table, Name, 1, "Body", Value, CSys);
        public int SetEqual(string Name, ref bool[] Value, string CSys) => Define(Table, Name, 2, "Equal", Value, CSys);
        public int SetLine(string Name, ref bool[] Value, string CSys) => Define(Table, Name, 3, "Line", Value, CSys);
        public int SetLocal(string Name, ref bool[] Value) => Define(Table, Name, 4, "Local", Value);
        public int SetWeld(string Name, ref bool[] Value, double Tolerance, string CSys) => Define(Table, Name, 5, "Weld", Value, Tolerance, CSys);
    }

    /// <summary>Coordinate systems: origin and rotations about Z, Y and X (degrees). GLOBAL is always there and cannot be deleted.</summary>
    public class cCoordSys : ModelPart
    {
        public cCoordSys(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("CoordSys");

        public int SetCoordSys(string Name, double X, double Y, double Z, double RZ, double RY, double RX)
            => string.Equals(Name, "GLOBAL", StringComparison.OrdinalIgnoreCase) ? 1 : Define(Table, Name, 0, "CoordSys", X, Y, Z, RZ, RY, RX);
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Table.Names(ref NumberNames, ref MyName);
        public int Delete(string Name) => Code(!string.Equals(Name, "GLOBAL", StringComparison.OrdinalIgnoreCase) && Table.Remove(Name));
    }

    /// <summary>Joint pattern names; their values are set on the points by PointObj.SetPatternByXYZ.</summary>
    public class cPatternDef : ModelPart
    {
        public cPatternDef(cSapModel model) : base(model) { }

        public int SetPattern(string Name) => Define(Model.Table("JointPattern"), Name, 0, "Pattern");
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Model.Table("JointPattern").Names(ref NumberNames, ref MyName);
    }

    /// <summary>Section cuts by group or by quadrilateral, with their result settings.</summary>
    public class cSectCut : ModelPart
    {
        public cSectCut(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("SectCut");

        public int SetByGroup(string Name, string GroupName, int Result)
            => Model.GroupExists(GroupName) ? Define(Table, Name, 1, "Cut", GroupName, Result) : 1;
        public int SetByQuad(string Name, string GroupName, int Result, ref double[] X, ref double[] Y, ref double[] Z)
            => Model.GroupExists(GroupName) && X.Length >= 4 && Y.Length >= 4 && Z.Length >= 4 ? Define(Table, Name, 2, "Cut", GroupName, Result, X, Y, Z) : 1;
        public int SetLocalAxesAdvancedAnalysis(string Name, bool Active, int AxVectOpt, string AxCSys, ref int[] AxDir, ref string[] AxPt, ref double[] AxVect, int Plane2, int PlVectOpt, string PlCSys, ref int[] PlDir, ref string[] PlPt, ref double[] PlVect)
            => Put(Table, Name, "LocalAxesAdvancedAnalysis", Active, AxVectOpt, AxCSys, AxDir, AxPt, AxVect, Plane2, PlVectOpt, PlCSys, PlDir, PlPt, PlVect);
        public int SetLocalAxesAngleDesign(string Name, double Angle) => Put(Table, Name, "LocalAxesAngleDesign", Angle);
        public int SetResultLocation(string Name, bool IsDefault, double X, double Y, double Z) => Put(Table, Name, "ResultLocation", IsDefault, X, Y, Z);
        public int SetResultsSide(string Name, int Side) => Put(Table, Name, "ResultsSide", Side);
    }
}
