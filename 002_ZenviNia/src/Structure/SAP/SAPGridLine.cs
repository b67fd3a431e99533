/*
 * Represents one grid line that belongs to a SAPGridAxis and writes it as a row of an editable
 * table. Lines of type X, Y or Z are written by an ordinate. General lines are written by their
 * end points, which the Dim properties express in the axis' own frame by rotating a copy of the
 * curve back by the axis angle about the axis origin. Every length is multiplied by the factor f
 * before it is written.
 */
using Rhino.Geometry;

namespace ZenviNia.Structure.SAP
{
    public class SAPGridLine : StructGridLine
    {
        public const string mTableKeyGridId = "GridID";
        public const string mTableKeyGridAxis = "CoordSys";
        public enum GRIDLINETYPE { X, Y, Z, General }
        internal double mOrdinate = 0;
        public GRIDLINETYPE mGridLineType = GRIDLINETYPE.X;
        public int mAxisID = 0;
        internal int mVisible = 0;
        public SAPGridLine() : base() { }
        public SAPGridLine(int id, string name, int axis, Curve crv) : base(id, name, crv)
        {
            mAxisID = axis;
            mGridLineType = GRIDLINETYPE.General;
        }
        public SAPGridLine(int id, string name, int axis, GRIDLINETYPE type, double ord, Curve crv) : base(id, name, crv)
        {
            mAxisID = axis;
            mGridLineType = type;
            mOrdinate = ord;
        }
        /// <summary>
        /// Resolved on each access from the owning model's axis collection using mAxisID; it is
        /// null when that entry is not a SAPGridAxis.
        /// </summary>
        public SAPGridAxis Axis { get { return Model.mData.mAxes[mAxisID] as SAPGridAxis; } }
        /// <summary>
        /// The curve is duplicated so the rotation leaves mCurve untouched. Example: an axis angle
        /// of π/2, an origin at (0,0) and a start point at (0,5); rotating by −π/2 moves the point
        /// to (5,0), so DimStartX is 5. Without a curve the value is 0.
        /// </summary>
        internal double DimStartX
        {
            get
            {
                if (mCurve != null)
                {
                    Curve cont = mCurve.DuplicateCurve();
                    cont.Rotate(Axis.DimAngle * -1, Axis.mPlane.ZAxis, Axis.mPlane.Origin);
                    return cont.PointAtStart.X - Axis.mPlane.Origin.X;
                }
                return 0;
            }
        }
        /// <summary>
        /// Same rotation as DimStartX, read at the curve's end point.
        /// </summary>
        internal double DimEndX
        {
            get
            {
                if (mCurve != null)
                {
                    Curve cont = mCurve.DuplicateCurve();
                    cont.Rotate(Axis.DimAngle * -1, Axis.mPlane.ZAxis, Axis.mPlane.Origin);
                    return cont.PointAtEnd.X - Axis.mPlane.Origin.X;
                }
                return 0;
            }
        }
        /// <summary>
        /// Y offset of the rotated start point; in the DimStartX example it is 0.
        /// </summary>
        internal double DimStartY
        {
            get
            {
                if (mCurve != null)
                {
                    Curve cont = mCurve.DuplicateCurve();
                    cont.Rotate(Axis.DimAngle * -1, Axis.mPlane.ZAxis, Axis.mPlane.Origin);
                    return cont.PointAtStart.Y - Axis.mPlane.Origin.Y;
                }
                return 0;
            }
        }
        internal double DimEndY
        {
            get
            {
                if (mCurve != null)
                {
                    Curve cont = mCurve.DuplicateCurve();
                    cont.Rotate(Axis.DimAngle * -1, Axis.mPlane.ZAxis, Axis.mPlane.Origin);
                    return cont.PointAtEnd.Y - Axis.mPlane.Origin.Y;
                }
                return 0;
            }
        }

        internal bool addToModel(CSiAPIv1.cSapModel model, double f, global::welreLix.EditableTable factory)
        {
            SAPGridAxis axis = Axis;
            if (axis != null)
            {
                // Rows are keyed by GridID, so a repeated line name writes to the existing row.
                LibrarySection.SAPLibrarySectionProp values = factory.GetOrAddRecord(mTableKeyGridId, mName);
                values[mTableKeyGridAxis] = Axis.mName;
                values[StructTable.key_force] = "GLOBAL";
                values[StructTable.key_componentModel] = "GridAssignments";
                // Bubble settings for the whole table are written only while the table holds
                // exactly one record, which puts them on a single row.
                if (factory.mSecProps.Count == 1)
                {
                    values["AllBubbleLoc"] = "End";
                    values["BubbleSize"] = (1.5 * f).ToString(valleBex.ni);
                }
                values[mTableKeyGridId] = mName;
                // General lines carry their rotated end points scaled by f. Other types carry only
                // the grid type name and the scaled ordinate, e.g. ordinate 2.5 with f = 1000
                // gives 2500.
                if (mGridLineType == GRIDLINETYPE.General)
                {
                    values["LineType"] = mVisible.ToString();
                    values["CoordSys1"] = (DimStartX *f).ToString(valleBex.ni);
                    values["Coordsys2"] = (DimStartY * f).ToString(valleBex.ni);
                    values["X3"] = (DimEndX * f).ToString(valleBex.ni);
                    values["Y3"] = (DimEndY * f).ToString(valleBex.ni);
                }
                else
                {
                    values["GridType"] = mGridLineType.ToString(valleBex.ni);
                    values["Ordinate"] = (mOrdinate * f).ToString(valleBex.ni);
                }
                values["Visible"] = "Yes";
                values["BubbleLoc"] = "End";
            }
            // Returns true even when no axis was found and nothing was written.
            return true;
        }
        /// <summary>
        /// Returns the world YZ plane for every line, whatever its curve or axis.
        /// </summary>
        public Plane getVertPlane()
        {
            return Plane.WorldYZ;
        }
    }
}
