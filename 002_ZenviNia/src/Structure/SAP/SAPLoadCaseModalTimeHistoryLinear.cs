/*
 * Describes a linear modal time-history load case and writes it into a CSiAPIv1 model. The case
 * holds three optional damping descriptions (interpolated, per-mode overrides and proportional)
 * and a list of applied loads. construct first creates the case by name, because every later call
 * addresses it through Name. It then sets the modal case, the damping constant, the motion type
 * and the time steps, then each damping block that is not null, and finally all loads in one
 * SetLoads call built from parallel arrays. Only the return value of SetLoads decides what
 * construct reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZenviNia.Structure.SAP
{
    public class SAPLoadCaseModalTimeHistoryLinear : SAPLoadCase
    {
        public enum MOTIONTYPE { Transient, Periodic };
        /// <summary>
        /// Sent as the enum value plus one, so Transient is sent as 1 and Periodic as 2.
        /// </summary>
        public MOTIONTYPE mMotionType = MOTIONTYPE.Transient;
        public double mDampingConstant = 0.05;
        public string mModalCase = "";
        public int mNumberTimeSteps = 100;
        public double mOutputTimeStepSize = 0.5;
        public SAPTimeHistoryDampOverrides mDampOverrides = null;
        public SAPTimeHistoryInterpolatedData mDampInterpolatedData = null;
        public SAPTimeHistoryDampProportional mDampProportional = null;
        /// <summary>
        /// Starts empty. With no loads, construct still calls SetLoads with a count of 0 and empty
        /// arrays.
        /// </summary>
        public List<SAPResponseAnalysisAppliedLoad> mAppliedLoads = new List<SAPResponseAnalysisAppliedLoad>();

        public SAPLoadCaseModalTimeHistoryLinear()
        {
        }

        /// <summary>
        /// The lists are stored by reference, so later changes to the caller's lists are picked up
        /// by construct.
        /// </summary>
        public SAPLoadCaseModalTimeHistoryLinear(string name, double dampingConstant, string modalCase, MOTIONTYPE motionType, int numberTimesteps, double outputTimeStepSize, SAPTimeHistoryDampOverrides dampOverrides, SAPTimeHistoryInterpolatedData interpolatedData, SAPTimeHistoryDampProportional dampProportional, List<SAPResponseAnalysisAppliedLoad> appliedLoads) : base(name)
        {
            this.mDampingConstant = dampingConstant;
            this.mModalCase = modalCase;
            this.mMotionType = motionType;
            this.mNumberTimeSteps = numberTimesteps;
            this.mOutputTimeStepSize = outputTimeStepSize;
            this.mDampOverrides = dampOverrides;
            this.mDampInterpolatedData = interpolatedData;
            this.mDampProportional = dampProportional;
            this.mAppliedLoads = appliedLoads;
        }

        internal override bool construct(CSiAPIv1.cSapModel sapModel, double accelerationScale)
        {
            sapModel.LoadCases.ModHistLinear.SetCase(Name);
            // A null or empty modal case name skips SetModalCase, so no modal case is sent.
            if (!string.IsNullOrEmpty(mModalCase))
                sapModel.LoadCases.ModHistLinear.SetModalCase(Name, mModalCase);
            sapModel.LoadCases.ModHistLinear.SetDampConstant(Name, mDampingConstant);
            sapModel.LoadCases.ModHistLinear.SetMotionType(Name, (int)mMotionType + 1);
            sapModel.LoadCases.ModHistLinear.SetTimeStep(Name, mNumberTimeSteps, mOutputTimeStepSize);
            if (mDampInterpolatedData != null)
            {
                SAPTimeHistoryInterpolatedData dh = mDampInterpolatedData;
                double[] freqs = dh.mFreqOrPeriod.ToArray();
                double[] damps = dh.mDamp.ToArray();
                // The damping type is sent as the enum value plus 5: DAMP_BY_PERIOD becomes 5 and
                // DAMP_BY_FREQUENCY becomes 6. Only the length of freqs is sent as the count, so
                // mDamp should have the same number of entries.
                sapModel.LoadCases.ModHistLinear.SetDampInterpolated(Name, (int)dh.mDampType + 5, freqs.Length, ref freqs, ref damps);
            }
            if (mDampOverrides != null)
            {
                SAPTimeHistoryDampOverrides dh = mDampOverrides;
                int[] modes = dh.mModes.ToArray();
                double[] damps = dh.mDampOverrrides.ToArray();
                // The count comes from modes, and damps is read as the list paired with it by
                // position, so both lists need the same length.
                sapModel.LoadCases.ModHistLinear.SetDampOverrides(Name, modes.Length, ref modes, ref damps);
            }
            if (mDampProportional != null)
            {
                SAPTimeHistoryDampProportional dh = mDampProportional;
                // The type is sent as the enum value plus one: DAMP_BY_DIRECT_SPEC is 1,
                // DAMP_BY_PERIOD is 2 and DAMP_BY_FREQ is 3.
                sapModel.LoadCases.ModHistLinear.SetDampProportional(Name, (int)dh.mProportionalDampType + 1, dh.mDampA, dh.mDampB, dh.mDampf1, dh.mDampf2, dh.mDampd1, dh.mDampd2);
            }
            // Every array passed to SetLoads is indexed the same way as mAppliedLoads, so entry ia
            // in each array describes the same load.
            string[] lPatterns = new string[mAppliedLoads.Count];
            double[] lSFs = new double[mAppliedLoads.Count];
            for (int ia = 0; ia < mAppliedLoads.Count; ia++)
            {
                SAPResponseAnalysisAppliedLoad sa = mAppliedLoads[ia];
                // Load entries send their pattern name. Every other load type sends the enum name
                // of its direction instead.
                lPatterns[ia] = sa.mLoadType == SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load ? sa.mLoadPattern : sa.mDirection.ToString();
                // Only acceleration loads in direction All, U1, U2 or U3 are multiplied by
                // accelerationScale. For example, a scale factor of 2 with accelerationScale 9.81
                // sends 19.62, while a Load entry still sends 2.
                if (sa.mLoadType == SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel && (sa.mDirection == SAPResponseAnalysisAppliedLoad.DIRECTION.All || sa.mDirection == SAPResponseAnalysisAppliedLoad.DIRECTION.U1 || sa.mDirection == SAPResponseAnalysisAppliedLoad.DIRECTION.U2 || sa.mDirection == SAPResponseAnalysisAppliedLoad.DIRECTION.U3))
                    lSFs[ia] = mAppliedLoads[ia].mScaleFactor * accelerationScale;
                else
                    lSFs[ia] = mAppliedLoads[ia].mScaleFactor;
            }
            string[] loadTypes = mAppliedLoads.Select(x => x.mLoadType.ToString()).ToArray();
            // A null or empty function name is sent as "NONE".
            string[] functions = mAppliedLoads.Select(x => string.IsNullOrEmpty(x.mFunction) ? "NONE" : x.mFunction).ToArray();
            string[] coordSystems = mAppliedLoads.Select(x => x.mCoordsytem).ToArray();
            double[] angles = mAppliedLoads.Select(x => x.mAngle).ToArray();
            double[] timeScaleFactors = mAppliedLoads.Select(x => x.mTimeScaleFactor).ToArray();
            double[] arrivalTimes = mAppliedLoads.Select(x => x.mArrivalTime).ToArray();
            // Convert.ToBoolean is false only for 0, so the negation makes construct return true
            // exactly when SetLoads returns 0.
            return !Convert.ToBoolean(sapModel.LoadCases.ModHistLinear.SetLoads(Name, mAppliedLoads.Count, ref loadTypes, ref lPatterns, ref functions,
                ref lSFs, ref timeScaleFactors, ref arrivalTimes, ref coordSystems, ref angles));
        }
    }
    /// <summary>
    /// mFreqOrPeriod and mDamp are paired lists read by position. mDampType decides whether the
    /// first list holds frequencies or periods.
    /// </summary>
    public class SAPTimeHistoryInterpolatedData
    {
        public enum DAMPTYPE { DAMP_BY_PERIOD, DAMP_BY_FREQUENCY };
        public SAPTimeHistoryInterpolatedData.DAMPTYPE mDampType = SAPTimeHistoryInterpolatedData.DAMPTYPE.DAMP_BY_PERIOD;
        public List<double> mFreqOrPeriod = new List<double>();
        public List<double> mDamp = new List<double>();

        public SAPTimeHistoryInterpolatedData()
        {
        }

        /// <summary>
        /// Keeps the caller's lists themselves, so later changes to them show up when construct
        /// runs.
        /// </summary>
        public SAPTimeHistoryInterpolatedData(SAPTimeHistoryInterpolatedData.DAMPTYPE dampType, List<double> freq, List<double> damp)
        {
            this.mDampType = dampType;
            this.mFreqOrPeriod = freq;
            this.mDamp = damp;
        }
    }
    /// <summary>
    /// mModes and mDampOverrrides pair each mode number with its damping value by position.
    /// </summary>
    public class SAPTimeHistoryDampOverrides
    {
        public List<int> mModes = new List<int>();
        public List<double>mDampOverrrides = new List<double>();

        public SAPTimeHistoryDampOverrides()
        {
        }

        public SAPTimeHistoryDampOverrides(List<int> modes, List<double> dampOverrides)
        {
            this.mModes = modes;
            this.mDampOverrrides = dampOverrides;
        }
    }
    public class SAPTimeHistoryDampProportional
    {
        public enum PROPORTIONALDAMPTYPE { DAMP_BY_DIRECT_SPEC, DAMP_BY_PERIOD, DAMP_BY_FREQ};
        public PROPORTIONALDAMPTYPE mProportionalDampType = PROPORTIONALDAMPTYPE.DAMP_BY_DIRECT_SPEC;
        /// <summary>
        /// construct passes these six values to SetDampProportional in the order declared here.
        /// </summary>
        public double mDampA = 0, mDampB = 0, mDampf1 = 0, mDampf2 = 0, mDampd1 = 0, mDampd2 = 0;

        public SAPTimeHistoryDampProportional()
        {
        }

        public SAPTimeHistoryDampProportional(SAPTimeHistoryDampProportional.PROPORTIONALDAMPTYPE type, double dampA, double dampB, double dampf1, double dampf2, double dampd1, double dampd2)
        {
            this.mProportionalDampType = type;
            this.mDampA = dampA;
            this.mDampB = dampB;
            this.mDampf1 = dampf1;
            this.mDampf2 = dampf2;
            this.mDampd1 = dampd1;
            this.mDampd2 = dampd2;
        }
    }
}
