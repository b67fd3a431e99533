// Stands in for the analysis program's API: point objects (cPointObj), kept in the in-memory model.
using System;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>
    /// Points with their global coordinates, merge numbers, restraints, springs, masses, local
    /// axes, constraints, joint pattern values and loads. A point added where another with the
    /// same merge number stands is merged into it unless merging is off.
    /// </summary>
    public class cPointObj : ObjectPart
    {
        public const double MergeTolerance = 1e-6;

        public cPointObj(cSapModel model) : base(model, "Point") { }

        double[] Coord(ModelItem point) => point.Value<double[]>("Coord", 0);

        /// <summary>
        /// The stub takes x, y and z as global coordinates and ignores CSys, whereas the API reads
        /// them in the named coordinate system.
        /// </summary>
        public int AddCartesian(double x, double y, double z, ref string Name, string UserName, string CSys = "Global", bool MergeOff = false, int MergeNumber = 0)
        {
            if (!MergeOff)
            {
                ModelItem same = Table.Items.FirstOrDefault(p => p.Value("Merge", 0, 0) == MergeNumber && Distance(Coord(p), x, y, z) <= MergeTolerance);
                if (same != null)
                {
                    Name = same.Name;
                    return 0;
                }
            }
            ModelItem point = Table.Add(string.IsNullOrEmpty(UserName) || Table[UserName] != null ? Table.NewName() : UserName);
            point.Set("Coord", new[] { x, y, z });
            point.Set("Merge", MergeNumber);
            Name = point.Name;
            return 0;
        }
        static double Distance(double[] a, double x, double y, double z) => Math.Sqrt((a[0] - x) * (a[0] - x) + (a[1] - y) * (a[1] - y) + (a[2] - z) * (a[2] - z));

        /// <summary>Moves a point; used by EditPoint.ChangeCoordinates_1.</summary>
        public int MoveTo(string Name, double x, double y, double z) => Put(Table, Name, "Coord", new[] { x, y, z });

        public int ChangeName(string Name, string NewName)
        {
            ModelItem point = Table[Name];
            if (point == null || !Table.Rename(Name, NewName))
                return 1;
            foreach (ModelItem item in Model.AllObjects)
            {
                string[] points = item.Value<string[]>("Points", 0);
                if (points != null && points.Any(p => string.Equals(p, Name, StringComparison.OrdinalIgnoreCase)))
                    item.Set("Points", (object)points.Select(p => string.Equals(p, Name, StringComparison.OrdinalIgnoreCase) ? NewName : p).ToArray());
            }
            return 0;
        }
        public int GetNameList(ref int NumberNames, ref string[] MyName) => Names(ref NumberNames, ref MyName);
        /// <summary>
        /// The stub always gives global coordinates, whatever CSys names, whereas the API reports
        /// them in that coordinate system.
        /// </summary>
        public int GetCoordCartesian(string Name, ref double x, ref double y, ref double z, string CSys = "Global")
        {
            ModelItem point = Table[Name];
            if (point == null)
                return 1;
            double[] c = Coord(point);
            x = c[0];
            y = c[1];
            z = c[2];
            return 0;
        }
        /// <summary>The number of objects (frames, cables, tendons, areas, solids, links) that connect to the point.</summary>
        public int GetCommonTo(string Name, ref int CommonTo)
        {
            if (Table[Name] == null)
                return 1;
            CommonTo = Model.AllObjects.Count(i => i.Value<string[]>("Points", 0)?.Any(p => string.Equals(p, Name, StringComparison.OrdinalIgnoreCase)) == true);
            return 0;
        }

        public int SetMergeNumber(string Name, int MergeNumber, eItemType ItemType) => Assign(Name, ItemType, "Merge", MergeNumber);
        public int GetMergeNumber(string Name, ref int MergeNumber)
        {
            ModelItem point = Table[Name];
            MergeNumber = point?.Value("Merge", 0, 0) ?? MergeNumber;
            return Code(point != null);
        }
        public int SetSpecialPoint(string Name, bool SpecialPoint, eItemType ItemType) => Assign(Name, ItemType, "Special", SpecialPoint);
        public int GetSpecialPoint(string Name, ref bool SpecialPoint)
        {
            ModelItem point = Table[Name];
            SpecialPoint = point?.Value("Special", 0, false) ?? SpecialPoint;
            return Code(point != null);
        }
        /// <summary>Clears the special flag; a point that is then connected to nothing is removed, as the program does with free points.</summary>
        public int DeleteSpecialPoint(string Name, eItemType ItemType)
        {
            return ForEach(Name, ItemType, p =>
            {
                p.Set("Special", false);
                int common = 0;
                GetCommonTo(p.Name, ref common);
                if (common == 0)
                    Table.Remove(p.Name);
            });
        }

        public int SetRestraint(string Name, ref bool[] Value, eItemType ItemType) => Assign(Name, ItemType, "Restraint", Value);
        public int DeleteRestraint(string Name, eItemType ItemType) => Assign(Name, ItemType, "Restraint", new bool[6]);
        public int GetRestraint(string Name, ref bool[] Value)
        {
            ModelItem point = Table[Name];
            Value = point?.Value("Restraint", 0, new bool[6]) ?? Value;
            return Code(point != null);
        }
        /// <summary>
        /// The stub ignores Replace, so each call overwrites the stored spring; in the API, Replace
        /// set to false adds the new spring to the existing one.
        /// </summary>
        public int SetSpring(string Name, ref double[] k, eItemType ItemType, bool IsLocalCSys, bool Replace) => Assign(Name, ItemType, "Spring", k, IsLocalCSys);
        /// <summary>Coupled springs: the 21 terms of the upper triangle, row by row; their diagonal is also the point's plain spring.</summary>
        public int SetSpringCoupled(string Name, ref double[] k, eItemType ItemType, bool IsLocalCSys, bool Replace)
        {
            double[] coupled = k;
            double[] diagonal = new[] { 0, 6, 11, 15, 18, 20 }.Select(i => i < coupled.Length ? coupled[i] : 0).ToArray();
            return ForEach(Name, ItemType, p =>
            {
                p.Set("SpringCoupled", coupled, IsLocalCSys);
                p.Set("Spring", diagonal, IsLocalCSys);
            });
        }
        public int GetSpring(string Name, ref double[] k)
        {
            ModelItem point = Table[Name];
            k = point?.Value("Spring", 0, new double[6]) ?? k;
            return Code(point != null);
        }
        /// <summary>
        /// As with springs, the stub ignores Replace and overwrites the stored mass, while the API
        /// adds to it when Replace is false.
        /// </summary>
        public int SetMass(string Name, ref double[] m, eItemType ItemType, bool IsLocalCSys, bool Replace) => Assign(Name, ItemType, "Mass", m, IsLocalCSys);
        public int SetLocalAxesAdvanced(string Name, bool Active, int AxVectOpt, string AxCSys, ref int[] AxDir, ref string[] AxPt, ref double[] AxVect, int Plane2, int PlVectOpt, string PlCSys, ref int[] PlDir, ref string[] PlPt, ref double[] PlVect, eItemType ItemType)
            => Assign(Name, ItemType, "LocalAxesAdvanced", Active, AxVectOpt, AxCSys, AxDir, AxPt, AxVect, Plane2, PlVectOpt, PlCSys, PlDir, PlPt, PlVect);
        public int SetConstraint(string Name, ref string ConstraintName, eItemType ItemType, bool Replace)
        {
            string constraint = ConstraintName;
            if (Model.Table("Constraint")[constraint] == null)
                return 1;
            return ForEach(Name, ItemType, p =>
            {
                string[] old = Replace ? new string[0] : p.Value("Constraints", 0, new string[0]);
                p.Set("Constraints", (object)old.Concat(new[] { constraint }).Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
            });
        }
        /// <summary>Gives each addressed point the joint pattern value A·x + B·y + C·z + D.</summary>
        public int SetPatternByXYZ(string Name, string PatternName, double A, double B, double C, double D, eItemType ItemType, int Restraints, bool Replace)
        {
            if (Model.Table("JointPattern")[PatternName] == null)
                return 1;
            return ForEach(Name, ItemType, p =>
            {
                double[] c = Coord(p);
                double value = A * c[0] + B * c[1] + C * c[2] + D;
                p.Set("JointPattern:" + PatternName, Replace ? value : value + p.Value("JointPattern:" + PatternName, 0, 0.0));
            });
        }
        public int SetGUID(string Name, string GUID) => SetGuid(Name, GUID);
        public int SetGroupAssign(string Name, string GroupName, bool Remove, eItemType ItemType) => GroupAssign(Name, GroupName, Remove, ItemType);

        public int SetLoadForce(string Name, string LoadPat, ref double[] Value, bool Replace, string CSys, eItemType ItemType)
            => AddLoad(Name, ItemType, "Force", LoadPat, Replace, 0, CSys, Value[0], Value[1], Value[2], Value[3], Value[4], Value[5]);
        public int SetLoadDispl(string Name, string LoadPat, ref double[] Value, bool Replace, string CSys, eItemType ItemType)
            => AddLoad(Name, ItemType, "Displ", LoadPat, Replace, 0, CSys, Value[0], Value[1], Value[2], Value[3], Value[4], Value[5]);
        public int DeleteLoadForce(string Name, string LoadPat, eItemType ItemType) => DeleteLoads(Name, ItemType, "Force", LoadPat);
        public int GetLoadForce(string Name, ref int NumberItems, ref string[] PointName, ref string[] LoadPat, ref int[] LCStep, ref string[] CSys, ref double[] F1, ref double[] F2, ref double[] F3, ref double[] M1, ref double[] M2, ref double[] M3, eItemType ItemType)
        {
            var rows = Loads(Name, ItemType, "Force", ref NumberItems, ref PointName, ref LoadPat);
            if (rows == null)
                return 1;
            LCStep = Column<int>(rows, 0);
            CSys = Column<string>(rows, 1);
            F1 = Column<double>(rows, 2);
            F2 = Column<double>(rows, 3);
            F3 = Column<double>(rows, 4);
            M1 = Column<double>(rows, 5);
            M2 = Column<double>(rows, 6);
            M3 = Column<double>(rows, 7);
            return 0;
        }
    }
}
