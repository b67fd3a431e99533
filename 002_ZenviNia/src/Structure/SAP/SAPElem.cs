/*
 * Holds the data types for an element, for frame output stations and for frame end length offsets.
 * SAPElem is built from a definition given either as one string, which StructObj.getFields splits
 * into fields, or as a list of fields that is already split and is read by initFromFields.
 * StationsFrame and SAPFrameEndLengthOffsets only hold values, and their constructors choose which
 * of two alternative settings applies.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.SAP
{
    public class SAPElem : Elements.StructElem
    {
        public enum DESIGNPROCEDURE { Default, No_Design, NONE }
        internal bool mNoDesign = false;
        internal bool mExisting = false;
        public SAPElem() { }
        internal SAPElem(Elements.IStructElement def) : base(def) { }
        internal SAPElem(int tb, int typ, int[] nodes) : base(tb, typ, nodes) { }
        internal static SAPElem Parse(string strDef)
        {
            return Parse(StructObj.getFields(strDef));
        }
        /// <summary>
        /// Returns null for an empty field list. Any list with at least one field is passed whole
        /// to initFromFields on a new SAPElem.
        /// </summary>
        internal static SAPElem Parse(List<string> strDef)
        {
            int count = strDef.Count;
            if (count >= 1)
            {
                SAPElem e = new SAPElem();
                e.initFromFields(strDef);
                return e;
            }
            return null;
        }
        internal static int[] iElemKey = new int[] { 1, 2 };
    }
     public class StationsFrame
    {
        public int MinStations = 9;
        /// <summary>
        /// NaN marks that no spacing was given. ToString checks it to decide whether to report the
        /// minimum station count or the spacing.
        /// </summary>
        public double MaxSpacing = double.NaN;
        public bool IntersectionsWithOtherElements = true;
        public bool ConcentratedLoadLocations = true;
        /// <summary>
        /// MinStations keeps its default of 9 here, but ToString ignores it because MaxSpacing is
        /// no longer NaN. For example, new StationsFrame(0.5, true, false) reports "Max Spacing
        /// 0.5".
        /// </summary>
        public StationsFrame(double maxSpacing, bool intersections, bool concentrated) { this.MaxSpacing = maxSpacing; this.IntersectionsWithOtherElements = intersections; this.ConcentratedLoadLocations = concentrated; }
        /// <summary>
        /// Leaves MaxSpacing as NaN, so ToString reports "nMin = " with the count given here.
        /// </summary>
        public StationsFrame(int minStationsCount, bool intersections, bool concentrated) { this.MinStations = minStationsCount; this.IntersectionsWithOtherElements = intersections; this.ConcentratedLoadLocations = concentrated; }
        public override string ToString() { return (double.IsNaN(MaxSpacing) ? "nMin = " + MinStations.ToString() : "Max Spacing " + MaxSpacing.ToString()) + (IntersectionsWithOtherElements ? "Yes" : "No") + " Concentrated " + (ConcentratedLoadLocations ? "Yes" : "No") + " Min Stations"; }
    }
    public class SAPFrameEndLengthOffsets
    {
        bool mAutoOffset = false;
        public bool AutoOffset
        {
            get { return mAutoOffset; }
            set { this.mAutoOffset = value; }
        }
        double mLength1 = 0;
        public double Length1
        {
            get { return mLength1; }
            // Length1, Length2 and RigidZoneFactor have private setters, so only the constructors
            // set them. AutoOffset can be changed at any time.
            private set { this.mLength1 = value; }
        }
        double mLength2 = 0;
        public double Length2
        {
            get { return mLength2; }
            private set { this.mLength2 = value; }
        }
        double mRigidZoneFactor = 0;
        public double RigidZoneFactor
        {
            get { return mRigidZoneFactor; }
            private set { this.mRigidZoneFactor = value; }
        }
        public SAPFrameEndLengthOffsets()
        { }
        /// <summary>
        /// The lengths stay at 0 in this form; only the automatic flag and the factor are set.
        /// </summary>
        public SAPFrameEndLengthOffsets(bool autoOffset, double rigidZoneFactor)
        {
            AutoOffset = autoOffset;
            RigidZoneFactor = rigidZoneFactor;
        }
        public SAPFrameEndLengthOffsets(double length1, double length2, double rigidZoneFactor)
        {
            Length1 = length1;
            Length2 = length2;
            RigidZoneFactor = rigidZoneFactor;
        }
        public override string ToString()
        {
            return "Length 1 " + Length1.ToString() + " Length 2 " + Length2.ToString() + " Factor " + RigidZoneFactor.ToString();
        }
    }
}
