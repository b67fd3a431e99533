/*
 * Builds nonlinear hinge definitions in the model through editable database tables.
 * NonlinearTables sends each non-interacting hinge either to the force-control table or to the
 * three deformation-control tables, depending on its control type. It records which group got
 * rows, and Apply writes only those tables before committing the edits. Each table loads its
 * fields and clears existing rows on first use, then appends rows keyed by resource-string field
 * keys. AddHinge must be called for every hinge before Apply, because nothing reaches the model
 * until then.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP.LibrarySection;
using ZenviNia;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.SAP.DatabaseTables;
using ZenviNia.Structure.CSIBridge;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace welreLix
{
    internal class NonlinearTables
    {
        /// <summary>
        /// Multipliers passed on to the table AddHinge methods; both default to 1, and the
        /// constructor overwrites them.
        /// </summary>
        internal double mLengthFactor = 1;
        internal double mForceFactor = 1;
        /// <summary>
        /// Set by AddNonInteractingHinge when a hinge of each kind is added; Apply writes only the
        /// tables whose flag is set.
        /// </summary>
        private bool mHasForceControl, mHasDeformationControl;
        internal HingeDeformationControlTable mDeformationControl;
        internal HingeDeformationPointsTable mDeformationPoints;
        internal CSBridgeDeformationControlsNonInteracting mDeformationDetails;
        internal HingeForceControlTable mForceControl;

        public NonlinearTables(cSapModel sapModel, double lengthFactor, double forceFactor)
        {
            mDeformationControl = new HingeDeformationControlTable(sapModel);
            mForceControl = new HingeForceControlTable(sapModel);
            mDeformationPoints = new HingeDeformationPointsTable(sapModel);
            mDeformationDetails = new CSBridgeDeformationControlsNonInteracting(sapModel);
            mLengthFactor = lengthFactor;
            mForceFactor = forceFactor;
        }

        /// <summary>
        /// Returns false only when hinge is not a SAPHingeNonInteracting, in which case nothing is
        /// added.
        /// </summary>
        public bool AddHinge(SAPHinge hinge)
        {
            if (hinge is SAPHingeNonInteracting hni)
                AddNonInteractingHinge(hni);
            else
                return false;
            return true;
        }
        
        /// <summary>
        /// Writes force-control rows first, then deformation control, points and details, none of
        /// them applied yet. If either flag is set, one ApplyEditedTables follows through the
        /// deformation-control table's model, and when that returns true ApplyEditedTables runs
        /// again on sapModel. The result is false when no hinges were added.
        /// </summary>
        public bool Apply(cSapModel sapModel)
        {
            bool ret = false;
            if (mHasForceControl)
            {
                mForceControl.WriteTable(false);
            }
            if (mHasDeformationControl)
            {
                mDeformationControl.WriteTable(false);
                mDeformationPoints.WriteTable(false);
                mDeformationDetails.WriteTable(false);
            }
            if (mHasForceControl || mHasDeformationControl)
                ret = EditableTable.ApplyEditedTables(mDeformationControl.mSAPModelDelegate);
            if (ret)
                EditableTable.ApplyEditedTables(sapModel);
            return ret;
        }
        /// <summary>
        /// The control type picks the target: force control fills one table, deformation control
        /// fills three, and any other type adds nothing and returns false. Only the positive
        /// direction is passed.
        /// </summary>
        private bool AddNonInteractingHinge(SAPHingeNonInteracting hinge)
        {
            if (hinge.mHingeControl is SAPNonInteractingHingeForceControl)
            {
                mForceControl.AddHinge(hinge, EditableTable.Direction.Positive, mLengthFactor, mForceFactor);
                mHasForceControl = true;
            }
            else if (hinge.mHingeControl is SAPNonInteractingHingeDeformationControl)
            {
                mDeformationControl.AddHinge(hinge, mLengthFactor);
                mDeformationPoints.AddHinge(hinge, EditableTable.Direction.Positive);
                mDeformationDetails.push(hinge, EditableTable.Direction.Positive);

                mHasDeformationControl = true;
            }
            else
                return false;
            return true;
        }
    }

    /// <summary>
    /// Editable hinge force-control table; its 17 FieldKeys match, by position, the 17 values built
    /// in AddHinge.
    /// </summary>
    internal class HingeForceControlTable : EditableTable
    {
        public HingeForceControlTable(cSapModel sapModel) : base(sapModel,StringResources.Get(192684))
        {
            FieldKeys = new[] { StringResources.Get(192670), StringResources.Get(192602), StringResources.Get(192594), StringResources.Get(192556), StringResources.Get(192568), StringResources.Get(192523), StringResources.Get(192516), StringResources.Get(193003), StringResources.Get(193023), StringResources.Get(192968), StringResources.Get(192962), StringResources.Get(192988), StringResources.Get(192978), StringResources.Get(192936), StringResources.Get(192942), StringResources.Get(192932), StringResources.Get(192954) };
        }

        /// <summary>
        /// The values in the row line up with FieldKeys by position, so both lists must stay in the
        /// same order. Extra entries on either side are ignored. A user-specified value goes into
        /// the force column or the other column depending on IsForceHinge, and is multiplied by
        /// forceFactor. The negative user-specified values are filled only when the hinge is not symmetric.
        /// </summary>
        public void AddHinge(SAPHingeNonInteracting hinge, EditableTable.Direction direction, double lengthFactor, double forceFactor)
        {
            bool update = true;
            EnsureRead(update);
            // Inserting at the current count places the row at the end, the same as appending.
            int rowIndex = mSecProps.Count;
            SAPNonInteractingHingeForceControl hc = hinge.mHingeControl as SAPNonInteractingHingeForceControl;
            SAPLibrarySectionProp row = InsertRecord(rowIndex);
            // Underscores in the DOF name become spaces. With mUserSpecifiedForce false, columns 6
            // and 7 hold the unscaled positive and negative values and columns 8 to 11 stay empty.
            // With it true, a symmetric force hinge with mPositive 2 and forceFactor 1000 puts
            // 2000 in column 8 and leaves column 9 empty. The last three acceptance values are
            // blank for a symmetric hinge.
            string[] record = new string[] { hinge.mName, hinge.mDOFType.ToString().Replace('_', ' '), SAPTableUtils.GetYesNo(hc.mIsSymetric), SAPTableUtils.GetYesNo(hc.mLoseCapacityAtMax),  hc.mUserSpecifiedForce? StringResources.Get(192950) : StringResources.Get(192944),
                hc.mUserSpecifiedForce ? "" : hc.mPositive.ToString(), hc.mUserSpecifiedForce ? "" : hc.mNegative.ToString(),
                hc.mUserSpecifiedForce && hinge.IsForceHinge() ? (hc.mPositive * forceFactor).ToString() : "", hc.mUserSpecifiedForce && hinge.IsForceHinge() && !hc.mIsSymetric ? (hc.mNegative * forceFactor).ToString() : "",
                hc.mUserSpecifiedForce && !hinge.IsForceHinge() ? (hc.mPositive * forceFactor).ToString() : "", hc.mUserSpecifiedForce && !hinge.IsForceHinge() && !hc.mIsSymetric ? (hc.mNegative * forceFactor).ToString() : "",
                hc.mImmediateOccupancyPos.ToString(), hc.mLifeSafetyPos.ToString(), hc.mCollapsePreventionPos.ToString(),
                hc.mIsSymetric ? "" : hc.mImmediateOccupancyNeg.ToString(), hc.mIsSymetric ? "" : hc.mLifeSafetyNeg.ToString(), hc.mIsSymetric ? "" : hc.mCollapsePreventionNeg.ToString(), };
            for (int i = 0; i < FieldKeys.Length && i < record.Length; i++)
                row[FieldKeys[i]] = record[i];
        }
    }
    internal class HingeDeformationControlTable : EditableTable
    {
        public HingeDeformationControlTable(cSapModel sapModel) : base(sapModel, StringResources.Get(131327)) { }

        public void AddHinge(SAPHingeNonInteracting hinge, double lengthFactor)
        {
            EnsureRead(true);
            // Collects every name already in the table except this hinge's, so KeepRecords then
            // drops earlier rows with the same hinge name. Rows without the name field stay, and
            // nothing is dropped when dc is null.
            HashSet<string> keysExisting = new HashSet<string>();
            SAPLibrarySectionField dc = findFieldData(StringResources.Get(132067));
            foreach (SAPLibrarySectionProp record in mSecProps)
            {
                string val;
                if (record.tryGetValue(StringResources.Get(132067), out val))
                {
                    if (string.Compare(val, hinge.mName, false) == 0)
                        continue;
                    keysExisting.Add(val);
                }
            }

            KeepRecords(dc, keysExisting);
            SAPNonInteractingHingeDeformationControl hc = hinge.mHingeControl as SAPNonInteractingHingeDeformationControl;
            // At most one of the four flags is true; only that group's scale-factor columns can be
            // set below, and none are set for any other type.
            SAPNonInteractingHingeDeformationControl.FDTYPE type = hc.getFDType(hinge.mDOFType);
            bool fd = type == SAPNonInteractingHingeDeformationControl.FDTYPE.Force_Displacement;
            bool md = type == SAPNonInteractingHingeDeformationControl.FDTYPE.Moment_Curve;
            bool sh = type == SAPNonInteractingHingeDeformationControl.FDTYPE.Stress_Strain;
            bool mr = type == SAPNonInteractingHingeDeformationControl.FDTYPE.Moment_Rot;

            SAPLibrarySectionProp r = AddRecord();
            r[StringResources.Get(132030)] = hinge.mName;
            r[StringResources.Get(138263)] = hinge.mDOFType.ToString().Replace('_', ' ');
            r[StringResources.Get(138721)] = SAPTableUtils.GetYesNo(hc.mIsSymetric);
            r[StringResources.Get(138747)] = hc.mCarryCapacityIsExtrapolated ? StringResources.Get(138699) : StringResources.Get(138739);
            // Underscores in the type name become hyphens, so Force_Displacement is written as
            // Force-Displacement.
            r[StringResources.Get(138712)] = type.ToString().Replace('_', '-');
            r[StringResources.Get(138719)] = SAPTableUtils.GetYesNo(hc.mUseYieldForce);
            r[StringResources.Get(138660)] = SAPTableUtils.GetYesNo(hc.mUseYieldDisplacement);
            // In each group, a force scale factor is written only when mUseYieldForce is false,
            // and a displacement one only when mUseYieldDisplacement is false. The negative pair
            // is also skipped for symmetric hinges. The same four source values feed every group,
            // and the single & gives the same result as && on these bools.
            if (!hc.mUseYieldForce & fd)
                r[StringResources.Get(138672)] = hc.mFDPosForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & fd)
                r[StringResources.Get(137141)] = hc.mFDPosDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & fd && !hc.mIsSymetric)
                r[StringResources.Get(143261)] = hc.mFDNegForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & fd && !hc.mIsSymetric)
                r[StringResources.Get(143208)] = hc.mFDNegDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & mr)
                r[StringResources.Get(143227)] = hc.mFDPosForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & mr)
                r[StringResources.Get(143223)] = hc.mFDPosDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & mr && !hc.mIsSymetric)
                r[StringResources.Get(143169)] = hc.mFDNegForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & mr && !hc.mIsSymetric)
                r[StringResources.Get(143185)] = hc.mFDNegDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & sh)
                r[StringResources.Get(141468)] = hc.mFDPosForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & sh)
                r[StringResources.Get(141416)] = hc.mFDPosDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & sh && !hc.mIsSymetric)
                r[StringResources.Get(141426)] = hc.mFDNegForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & sh && !hc.mIsSymetric)
                r[StringResources.Get(141405)] = hc.mFDNegDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & md)
                r[StringResources.Get(141360)] = hc.mFDPosForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & md)
                r[StringResources.Get(141322)] = hc.mFDPosDisSF.ToString(valleBex.ni);
            if (!hc.mUseYieldForce & md && !hc.mIsSymetric)
                r[StringResources.Get(141316)] = hc.mFDNegForSF.ToString(valleBex.ni);
            if (!hc.mUseYieldDisplacement & md && !hc.mIsSymetric)
                r[StringResources.Get(141342)] = hc.mFDNegDisSF.ToString(valleBex.ni);
            // A relative length goes unscaled into one column; otherwise mHingeLength times
            // lengthFactor goes into another, so 0.5 with a factor of 1000 becomes 500.
            r[StringResources.Get(141800)] = hc.mRelativeLength ? StringResources.Get(141820) : StringResources.Get(141795);
            if (hc.mRelativeLength)
                r[StringResources.Get(141813)] = hc.mHingeLength.ToString(valleBex.ni);
            if (!hc.mRelativeLength)
                r[StringResources.Get(141774)] = (hc.mHingeLength * lengthFactor).ToString(valleBex.ni);
            r[StringResources.Get(141767)] = hc.mHyteresisType.ToString();
        }
    }
    /// <summary>
    /// Editable tables bound to fixed resource-string keys, adding no behavior.
    /// </summary>
    internal class NonlinearHingeTableA : EditableTable
    {
        public NonlinearHingeTableA(cSapModel sapModel) : base(sapModel,StringResources.Get(194230)) { }
    }
    internal class NonlinearHingeTableB : EditableTable
    {
        public NonlinearHingeTableB(cSapModel sapModel) : base(sapModel,StringResources.Get(194147)) { }
    }
    internal class HingeDeformationPointsTable : EditableTable
    {
        public HingeDeformationPointsTable(cSapModel sapModel) : base(sapModel,StringResources.Get(194127)) { }
        /// <summary>
        /// Writes one row per entry in mFDCoordDictionary, using the entry key as the point label and
        /// the point's X and Y as the two values. The values are written without unit scaling.
        /// </summary>
        public void AddHinge(SAPHingeNonInteracting hinge, EditableTable.Direction direction)
        {
            // Fields are loaded and existing rows cleared on first use only, so points from
            // several hinges accumulate in call order.
            EnsureRead(true);
            SAPNonInteractingHingeDeformationControl control = hinge.mHingeControl as SAPNonInteractingHingeDeformationControl;
            foreach (KeyValuePair<string, Point2d> ps in control.mFDCoordDictionary)
            {
                SAPLibrarySectionProp per = AddRecord();
                per[StringResources.Get(192784)] = hinge.mName;
                per[StringResources.Get(193258)] = ps.Key;
                per[StringResources.Get(193250)] = ps.Value.X.ToString(valleBex.ni);
                per[StringResources.Get(193272)] = ps.Value.Y.ToString(valleBex.ni);
            }
        }
    }
}
