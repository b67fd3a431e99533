/*
 * Represents a grid coordinate system tied to an upper and a lower building story and writes it as
 * a row of an editable table rather than calling the SAP API directly. The row holds the scaled
 * origin, the rotation about Z in degrees and the story names. DimAngle gives the rotation used
 * both here and by grid lines that measure their positions relative to this axis.
 */
using System;

using Rhino.Geometry;

using ZenviNia.Geometry;

namespace ZenviNia.Structure.SAP
{
   public class SAPGridAxis : StructAxis
   {
      public BuildingStory mUpperStory = null;
      public BuildingStory mLowerStory = null;
      bool mGeneral = false;
      public bool General { set { mGeneral = value; } get { return mGeneral; } }
      /// <summary>
      /// Empty when both stories are set; if either one is missing the axis is marked FREESTORY.
      /// </summary>
      public string mUserStory{get { if (mUpperStory != null && mLowerStory != null) return ""; return "FREESTORY";}}
      public SAPGridAxis() : base() { }
      public SAPGridAxis(int id, string name, STRUCTAXISTYPE type, Plane plane, BuildingStory upstory, BuildingStory lowstory) : base(id, name, type, plane)
      {
         mUpperStory = upstory;
         mLowerStory = lowstory;
      }
      /// <summary>
      /// Rotation of the plane's X axis against world X, with world Z passed as the reference;
      /// addToModel treats the result as radians.
      /// </summary>
      internal double DimAngle
      {
         get { return BasicOpenNurbs.calcAngleBetweenVectors(Vector3d.ZAxis, Vector3d.XAxis, mPlane.XAxis); }
      }
      internal bool addToModel(CSiAPIv1.cSapModel model, double f, global::welreLix.EditableTable factory)
      {
         if (mPlane.IsValid)
         {
            Point3d loc = mPlane.Origin;
            Transform doc = Transform.Scale(Point3d.Origin, f);
            // IsParallelTo returns 1 only for same-direction vectors, so planes whose normal is
            // tilted or points down are skipped, and the method still returns true.
            if (Vector3d.ZAxis.IsParallelTo(mPlane.ZAxis) != 1)
            {
               valleBex.printMessage("Non perpendicular grid axes are not currently transferred to model:" + mName);
               return true;
            }
            Point3d paxis = mPlane.Origin;
            paxis.Transform(doc);
            string lower = "";
            // A lower story at elevation 0 is written as Base instead of its own name; no lower
            // story gives an empty StoryBase.
            if (mLowerStory == null)
               lower = "";
            else if (mLowerStory.mElevation == 0)
               lower = "Base";
            else
               lower = mLowerStory.mName;
            // Rows are keyed by axis name, so two axes with the same name share one row and the
            // later one overwrites it.
            LibrarySection.SAPLibrarySectionProp values = factory.GetOrAddRecord("Name", mName);
            values[StructTable.key_force] = "GLOBAL";
            values["Name"] = mName;
            values["Type"] = mGeneral ? "General" : "Cartesian";
            // For example, an angle of π/2 radians becomes 90.
            double scaledAngle = DimAngle * (180.0 / Math.PI);
            values["XCoord"] = paxis.X.ToString(valleBex.ni);
            values["YCoord"] = paxis.Y.ToString(valleBex.ni);
            values["RZ"] = scaledAngle.ToString(valleBex.ni);
            values["UserStory"] = mUserStory;
            if (mUpperStory != null)
               values["StoryTop"] = mUpperStory.mName;
            values["StoryBase"] = lower;
            // Bubble size grows with the unit factor, e.g. f = 1000 gives 1250.
            values["BubbleSize"] = (1.25 * f).ToString(valleBex.ni);
            values[StructTable.key_componentModel] = "GridAssigns";
         }
         return true;
      }
      public override string ToString() { return "Axis " + mName + "[" + mType.ToString() + "," + mPlane.Origin.X.ToString() + "," + mPlane.Origin.Y.ToString() + "," + DimAngle.ToString() + "," + mUserStory + "," + (mUpperStory == null ? "" : mUpperStory.mName) + "," + (mLowerStory == null ? "" : mLowerStory.mName); }
   }
}
