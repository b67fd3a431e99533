/*
 * Option holders and load-case builders that write analysis settings into a SAP2000 model through
 * the CSi API object `cSapModel`. The nonlinear solution, target-force and load-application
 * classes each hold plain fields and copy them into a static nonlinear case with one apply call.
 * The frequency-data and damping classes are consumed by the `construct` overrides of the PSD and
 * steady-state cases. Those overrides create the case first, then set damping, frequency data, the
 * initial case and finally the applied loads. Each later call identifies the case by `Name`.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// Solution-control settings for a static nonlinear case; the field initializers are the
    /// defaults the parameterless constructor keeps.
    /// </summary>
    public class SAPNonLinearSolutionOptions
    {
        /// <summary>
        /// Copied unchanged by `ApplySolControlParameters`, as is every other field of this class.
        /// </summary>
        internal int mMaxTotalSteps = 200;

        internal int mMaxFailedSubSteps = 50;

        internal int mMaxIterCS = 10;

        internal int mMaxIterNR = 40;

        internal int mMaxLineSearchPerIter = 20;

        internal double mTolConvD = 0.0001;

        internal double mTolEventD = 0.01;

        internal double mTolLineSearch = 0.1;

        internal double mLineSearchStepFact = 1.618;

        internal bool mUseEventStepping = true;

        public SAPNonLinearSolutionOptions()
        {
        }

        /// <summary>
        /// The parameter order differs from the field declaration order: `useEventStepping` and
        /// `tolEventD` come before the line-search values. This matches the argument order used in
        /// `ApplySolControlParameters`.
        /// </summary>
        public SAPNonLinearSolutionOptions(int maxTotalSteps, int maxFailedSubSteps, int maxIterCS, int maxIterNR, double tolConvD, bool useEventStepping, double tolEventD, int maxLineSearchPerlter, double tolLineSearch, double lineSearchStepFact)
        {
            this.mMaxTotalSteps = maxTotalSteps;
            this.mMaxFailedSubSteps = maxFailedSubSteps;
            this.mMaxIterCS = maxIterCS;
            this.mMaxIterNR = maxIterNR;
            this.mTolConvD = tolConvD;
            this.mUseEventStepping = useEventStepping;
            this.mTolEventD = tolEventD;
            this.mMaxLineSearchPerIter = maxLineSearchPerlter;
            this.mTolLineSearch = tolLineSearch;
            this.mLineSearchStepFact = lineSearchStepFact;
        }

        /// <summary>
        /// `staged` selects the `StaticNonlinearStaged` interface instead of `StaticNonlinear`, and
        /// the same ten values go to either one. The result is true in every case, because the
        /// API's return code is not read.
        /// </summary>
        internal bool ApplySolControlParameters(CSiAPIv1.cSapModel sapModel, string caseName, bool staged)
        {
            if (!staged)
            {
                sapModel.LoadCases.StaticNonlinear.SetSolControlParameters(caseName, this.mMaxTotalSteps, this.mMaxFailedSubSteps, this.mMaxIterCS, this.mMaxIterNR, this.mTolConvD, this.mUseEventStepping, this.mTolEventD, this.mMaxLineSearchPerIter, this.mTolLineSearch, this.mLineSearchStepFact);
            } else
            {
                sapModel.LoadCases.StaticNonlinearStaged.SetSolControlParameters(caseName, this.mMaxTotalSteps, this.mMaxFailedSubSteps, this.mMaxIterCS, this.mMaxIterNR, this.mTolConvD, this.mUseEventStepping, this.mTolEventD, this.mMaxLineSearchPerIter, this.mTolLineSearch, this.mLineSearchStepFact);
            }
            return true;
        }
    }

    /// <summary>
    /// Target-force iteration settings for a static nonlinear case. They are applied the same way
    /// as the solution-control options.
    /// </summary>
    public class SAPTargetForceOptions
    {
        /// <summary>
        /// Left at false by the parameterless constructor; it is passed as the last API argument.
        /// </summary>
        internal bool mNoStop;

        internal int mMaxIter = 10;

        internal double mTolConvF = 0.01;

        internal double mAccelFact = 1;

        public SAPTargetForceOptions()
        {
        }

        public SAPTargetForceOptions(double tolConvF, int maxIter, double accelFact, bool noStop)
        {
            this.mTolConvF = tolConvF;
            this.mMaxIter = maxIter;
            this.mAccelFact = accelFact;
            this.mNoStop = noStop;
        }

        /// <summary>
        /// Same branching as `ApplySolControlParameters`: `staged` picks the staged-case interface.
        /// The method returns true without checking the API result.
        /// </summary>
        internal bool ApplyTargetForceParameters(CSiAPIv1.cSapModel sapModel, string caseName, bool staged)
        {
            if (!staged)
            {
                sapModel.LoadCases.StaticNonlinear.SetTargetForceParameters(caseName, this.mTolConvF, this.mMaxIter, this.mAccelFact, this.mNoStop);
            } else
            {
                sapModel.LoadCases.StaticNonlinearStaged.SetTargetForceParameters(caseName, this.mTolConvF, this.mMaxIter, this.mAccelFact, this.mNoStop);
            }
            return true;
        }
    }

    /// <summary>
    /// Public settings for how many result states are saved; this class has no method that applies
    /// them.
    /// </summary>
    public class SAPResultsSavedOptions
    {
        public bool mSaveMultiple;

        public int mMinSavedStates = 10;

        public int mMaxSavedStates = 100;

        public bool mPositiveOnly = true;

        public SAPResultsSavedOptions()
        {
        }
    }

    /// <summary>
    /// Sets a static nonlinear case to full load application with a monitored joint and degree of
    /// freedom. `SAPDisplacementLoadApplicationControl` overrides the apply step.
    /// </summary>
    public class SAPFullLoadApplicationControl
    {
        /// <summary>
        /// Must be set before `ApplyLoadApplication` runs, because its `Name` is read there. The
        /// parameterless constructor leaves it null.
        /// </summary>
        internal IStructNode mMonitor;

        internal SAPFullLoadApplicationControl.DOF mDof;

        public SAPFullLoadApplicationControl()
        {
        }

        public SAPFullLoadApplicationControl(IStructNode monitor, SAPFullLoadApplicationControl.DOF dof)
        {
            this.mMonitor = monitor;
            this.mDof = dof;
        }

        /// <summary>
        /// Always writes to `StaticNonlinear`, never to the staged interface.
        /// </summary>
        internal virtual bool ApplyLoadApplication(CSiAPIv1.cSapModel sapModel, string caseName)
        {
            // The API takes a 1-based DOF number, so the enum index is shifted by one. For
            // example, `U1` (0) becomes 1 and `R3` (5) becomes 6.
            sapModel.LoadCases.StaticNonlinear.SetLoadApplication(caseName, 1, 1, 0, 1, (int)this.mDof + 1, this.mMonitor.Name, "");
            return true;
        }

        /// <summary>
        /// The declaration order matters: `(int)mDof + 1` turns each member's position into the
        /// number sent to the API.
        /// </summary>
        public enum DOF
        {
            U1,
            U2,
            U3,
            R1,
            R2,
            R3
        }
    }

    /// <summary>
    /// Displacement-controlled load application. It reuses the monitor and DOF of the base class
    /// and adds a target displacement.
    /// </summary>
    public class SAPDisplacementLoadApplicationControl : SAPFullLoadApplicationControl
    {
        internal bool mConjugateDisp;

        internal double mDisplacement;

        public SAPDisplacementLoadApplicationControl(bool conjugateDisp, double displacement, IStructNode monitor, SAPFullLoadApplicationControl.DOF dof) : base(monitor, dof)
        {
            this.mConjugateDisp = conjugateDisp;
            this.mDisplacement = displacement;
        }

        internal override bool ApplyLoadApplication(CSiAPIv1.cSapModel sapModel, string caseName)
        {
            // Passes 2 as the first argument where the base class passes 1, and sends
            // `mDisplacement` in the slot the base fills with 0. The conjugate flag maps true to 1
            // and false to 2.
            sapModel.LoadCases.StaticNonlinear.SetLoadApplication(caseName, 2, (this.mConjugateDisp ? 1 : 2), this.mDisplacement, 1, (int)this.mDof + 1, this.mMonitor.Name, "");
            return true;
        }
    }

    /// <summary>
    /// Frequency range and extra frequencies for a steady-state or PSD case. It is used by
    /// `SetSteadyStateFreqData` and `SetPSDFreqData`.
    /// </summary>
    public class SAPResponseAnalysisFrequencyData
    {
        public double mFreqFirst;

        /// <summary>
        /// Set directly from the constructor argument, unlike the two flags below, which are
        /// derived from list contents.
        /// </summary>
        public bool mFreqAddModal;

        public bool mFreqAddModalDev;

        public bool mFreqAddSpecified;

        /// <summary>
        /// The defaults give one increment up to 1, and no modal case.
        /// </summary>
        public double mFreqLast = 1;

        public int mFreqNumIncs = 1;

        public string mModalCase = string.Empty;

        public List<double> mFreqModalDev = new List<double>();

        public List<double> mFreqSpecified = new List<double>();

        public SAPResponseAnalysisFrequencyData()
        {
        }

        /// <summary>
        /// A non-empty list turns on its matching add-flag and replaces the default list. An empty
        /// list leaves the flag false and keeps the default empty list. The lists are stored by
        /// reference rather than copied, so later changes made by the caller are seen here. A null
        /// list throws when `Count` is read.
        /// </summary>
        public SAPResponseAnalysisFrequencyData(double freqFirst, double freqLast, int freqNumInc, string modalCase, bool freqAddModal, List<double> freqModalDev, List<double> freqSpecified)
        {
            this.mFreqFirst = freqFirst;
            this.mFreqLast = freqLast;
            this.mFreqNumIncs = freqNumInc;
            this.mFreqAddModal = freqAddModal;
            this.mModalCase = modalCase;
            if (freqModalDev.Count > 0)
            {
                this.mFreqAddModalDev = true;
                this.mFreqModalDev = freqModalDev;
            }
            if (freqSpecified.Count > 0)
            {
                this.mFreqAddSpecified = true;
                this.mFreqSpecified = freqSpecified;
            }
        }

        /// <summary>
        /// The lists are turned into arrays because the API takes `ref double[]` plus an explicit
        /// count. For example, a modal-deviation list of {0.1, 0.2} is sent with count 2. The API
        /// signals success by returning 0, which this method maps to true.
        /// </summary>
        internal bool SetSteadyStateFreqData(CSiAPIv1.cSapModel sapModel, string caseName)
        {
            double[] modalDev = this.mFreqModalDev.ToArray();
            double[] specified = this.mFreqSpecified.ToArray();
            return sapModel.LoadCases.SteadyState.SetFreqData(caseName, this.mFreqFirst, this.mFreqLast, this.mFreqNumIncs, this.mFreqAddModal, this.mFreqAddModalDev, this.mFreqAddSpecified, this.mModalCase, modalDev.Length, ref modalDev, specified.Length, ref specified) == 0;
        }

        /// <summary>
        /// Identical to `SetSteadyStateFreqData` except that it targets the PSD interface.
        /// </summary>
        internal bool SetPSDFreqData(CSiAPIv1.cSapModel sapModel, string caseName)
        {
            double[] modalDev = this.mFreqModalDev.ToArray();
            double[] specified = this.mFreqSpecified.ToArray();
            return sapModel.LoadCases.PSD.SetFreqData(caseName, this.mFreqFirst, this.mFreqLast, this.mFreqNumIncs, this.mFreqAddModal, this.mFreqAddModalDev, this.mFreqAddSpecified, this.mModalCase, modalDev.Length, ref modalDev, specified.Length, ref specified) == 0;
        }
    }

    /// <summary>
    /// Empty marker base. `construct` tells the damping kinds apart with `as` casts, so a subclass
    /// other than the two below is passed over without any damping call.
    /// </summary>
    public abstract class SAPResponseAnalysisDamping
    {
        protected SAPResponseAnalysisDamping()
        {
        }
    }

    /// <summary>
    /// Constant hysteretic damping given by a mass coefficient and a stiffness coefficient.
    /// </summary>
    public class SAPResponseAnalysisConstantDamping : SAPResponseAnalysisDamping
    {
        private double mHysConMassCoeff;

        private double mHysConStiffCoeff;

        public double HysConMassCoeff
        {
            get
            {
                return this.mHysConMassCoeff;
            }
            set
            {
                this.mHysConMassCoeff = value;
            }
        }

        public double HysConStiffCoeff
        {
            get
            {
                return this.mHysConStiffCoeff;
            }
            set
            {
                this.mHysConStiffCoeff = value;
            }
        }

        public SAPResponseAnalysisConstantDamping(double hysConMassCoeff, double hysConStiffCoeff)
        {
            this.HysConMassCoeff = hysConMassCoeff;
            this.HysConStiffCoeff = hysConStiffCoeff;
        }
    }

    /// <summary>
    /// Hysteretic damping interpolated over frequency. It uses three parallel lists indexed
    /// together.
    /// </summary>
    public class SAPResponseAnalysisInterpolatedData : SAPResponseAnalysisDamping
    {
        public SAPResponseAnalysisInterpolatedData.FREQUENCYUNITS mHysIntFreqUnits;

        /// <summary>
        /// Its `Count` is sent as the number of points, so the two coefficient lists need at least
        /// that many entries.
        /// </summary>
        public List<double> mHysIntFreq = new List<double>();

        public List<double> mHysIntMassCoeff = new List<double>();

        public List<double> mHysIntStiffCoeff = new List<double>();

        public SAPResponseAnalysisInterpolatedData()
        {
        }

        /// <summary>
        /// The lists are kept by reference. `dampingCoefs` is stored as the mass coefficients.
        /// </summary>
        public SAPResponseAnalysisInterpolatedData(SAPResponseAnalysisInterpolatedData.FREQUENCYUNITS units, List<double> frequencies, List<double> dampingCoefs, List<double> stiffnessCoefs)
        {
            this.mHysIntFreqUnits = units;
            this.mHysIntFreq = frequencies;
            this.mHysIntMassCoeff = dampingCoefs;
            this.mHysIntStiffCoeff = stiffnessCoefs;
        }

        /// <summary>
        /// Sent to the API as index plus one, so `Hz` becomes 1 and `RPM` becomes 2.
        /// </summary>
        public enum FREQUENCYUNITS
        {
            Hz,
            RPM
        }
    }

    /// <summary>
    /// A PSD load case built from frequency data, damping, an optional initial case and a list of
    /// applied loads.
    /// </summary>
    public class SAPLoadCasePSD : SAPLoadCase
    {
        public SAPResponseAnalysisFrequencyData mFrequencyData;

        public SAPResponseAnalysisDamping mDamping;

        public string mInitialCase = string.Empty;

        public List<SAPResponseAnalysisAppliedLoad> mAppliedLoads = new List<SAPResponseAnalysisAppliedLoad>();

        public SAPLoadCasePSD()
        {
        }

        public SAPLoadCasePSD(string name, SAPResponseAnalysisFrequencyData freqData, SAPResponseAnalysisDamping damping, string initialCase, List<SAPResponseAnalysisAppliedLoad> appliedLoads) : base(name)
        {
            this.mFrequencyData = freqData;
            this.mDamping = damping;
            this.mInitialCase = initialCase;
            this.mAppliedLoads = appliedLoads;
        }

        /// <summary>
        /// Creates the case first, then adds damping, frequency data, the initial case and the
        /// loads, in that order. The result reflects only the final `SetLoads` call.
        /// </summary>
        internal override bool construct(CSiAPIv1.cSapModel sapModel, double accelScale)
        {
            sapModel.LoadCases.PSD.SetCase(base.Name);
            // Interpolated damping is tested first. Constant damping is used only when that cast
            // fails, and a null `mDamping` results in no damping call.
            SAPResponseAnalysisInterpolatedData interpolatedDamping = this.mDamping as SAPResponseAnalysisInterpolatedData;
            if (interpolatedDamping == null)
            {
                SAPResponseAnalysisConstantDamping constantDamping = this.mDamping as SAPResponseAnalysisConstantDamping;
                if (constantDamping != null)
                {
                    sapModel.LoadCases.PSD.SetDampConstant(base.Name, constantDamping.HysConMassCoeff, constantDamping.HysConStiffCoeff);
                }
            } else
            {
                double[] frequencies = interpolatedDamping.mHysIntFreq.ToArray();
                double[] massCoeffs = interpolatedDamping.mHysIntMassCoeff.ToArray();
                double[] stiffCoeffs = interpolatedDamping.mHysIntStiffCoeff.ToArray();
                sapModel.LoadCases.PSD.SetDampInterpolated(base.Name, (int)interpolatedDamping.mHysIntFreqUnits + 1, interpolatedDamping.mHysIntFreq.Count, ref frequencies, ref massCoeffs, ref stiffCoeffs);
            }
            // A null `mFrequencyData` skips the frequency setup and leaves whatever the API sets
            // by default. The result of the setter is not read.
            if (this.mFrequencyData != null)
            {
                this.mFrequencyData.SetPSDFreqData(sapModel, base.Name);
            }
            // An empty or null initial-case name skips this call.
            if (!string.IsNullOrEmpty(this.mInitialCase))
            {
                sapModel.LoadCases.PSD.SetInitialCase(base.Name, this.mInitialCase);
            }
            // Each name and scale factor is built by position so that it stays aligned with the
            // other parallel arrays passed to `SetLoads`.
            string[] loadNames = new string[this.mAppliedLoads.Count];
            double[] scaleFactors = new double[this.mAppliedLoads.Count];
            for (int i = 0; i < this.mAppliedLoads.Count; i++)
            {
                SAPResponseAnalysisAppliedLoad item = this.mAppliedLoads[i];
                // A `Load` entry is named by its load pattern. Every other type is named by its
                // direction enum's text, such as "U1".
                if (item.mLoadType == SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load)
                {
                    loadNames[i] = item.mLoadPattern;
                } else
                {
                    loadNames[i] = item.mDirection.ToString();
                }
                // Only `Accel` entries in the translational directions `U1`, `U2` or `U3` are
                // scaled by `accelScale`. For example, with a scale factor of 2 and `accelScale`
                // 9.81, an `Accel` entry in `U2` sends 19.62. An `Accel` entry in `R1`, or any
                // `Load` entry, sends 2.
                if (item.mLoadType != SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel || item.mDirection != SAPResponseAnalysisAppliedLoad.DIRECTION.U1 && item.mDirection != SAPResponseAnalysisAppliedLoad.DIRECTION.U2 && item.mDirection != SAPResponseAnalysisAppliedLoad.DIRECTION.U3)
                {
                    scaleFactors[i] = this.mAppliedLoads[i].mScaleFactor;
                } else
                {
                    scaleFactors[i] = this.mAppliedLoads[i].mScaleFactor * accelScale;
                }
            }
            // The load type is sent as the enum member's name.
            string[] loadTypes = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, string>((SAPResponseAnalysisAppliedLoad a) => a.mLoadType.ToString()).ToArray<string>();
            // An entry with an empty or null function falls back to a resource string. The
            // steady-state case uses a different resource id.
            string[] functions = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, string>(new Func<SAPResponseAnalysisAppliedLoad, string>(a =>
            {
                if (!string.IsNullOrEmpty(a.mFunction))
                {
                    return a.mFunction;
                }
                return StringResources.Get(189611);
            })).ToArray<string>();
            string[] coordSystems = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, string>((SAPResponseAnalysisAppliedLoad a) => a.mCoordsytem).ToArray<string>();
            double[] phaseAngles = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, double>((SAPResponseAnalysisAppliedLoad a) => a.mPhaseAngle).ToArray<double>();
            double[] angles = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, double>((SAPResponseAnalysisAppliedLoad a) => a.mAngle).ToArray<double>();
            // The API returns an int. `Convert.ToBoolean` treats any nonzero value as true, so the
            // method returns true only when `SetLoads` returns 0.
            return !Convert.ToBoolean(sapModel.LoadCases.PSD.SetLoads(base.Name, this.mAppliedLoads.Count, ref loadTypes, ref loadNames, ref functions, ref scaleFactors, ref phaseAngles, ref coordSystems, ref angles));
        }
    }

    /// <summary>
    /// A steady-state case that reuses the PSD fields and constructors. Its `construct` repeats the
    /// same sequence against the `SteadyState` interface and does not call the base method.
    /// </summary>
    public class SAPLoadCaseSteadyState : SAPLoadCasePSD
    {
        public SAPLoadCaseSteadyState()
        {
        }

        public SAPLoadCaseSteadyState(string name, SAPResponseAnalysisFrequencyData freqData, SAPResponseAnalysisDamping damping, string initialCase, List<SAPResponseAnalysisAppliedLoad> appliedLoads) : base(name, freqData, damping, initialCase, appliedLoads)
        {
        }

        /// <summary>
        /// Follows the PSD steps but writes through `SteadyState`. Frequency data goes through
        /// `SetSteadyStateFreqData`, and a different resource id serves as the fallback function.
        /// </summary>
        internal override bool construct(CSiAPIv1.cSapModel sapModel, double accelScale)
        {
            sapModel.LoadCases.SteadyState.SetCase(base.Name);
            // Same precedence as the PSD case: interpolated damping, then constant damping, then
            // nothing.
            SAPResponseAnalysisInterpolatedData interpolatedDamping = this.mDamping as SAPResponseAnalysisInterpolatedData;
            if (interpolatedDamping == null)
            {
                SAPResponseAnalysisConstantDamping constantDamping = this.mDamping as SAPResponseAnalysisConstantDamping;
                if (constantDamping != null)
                {
                    sapModel.LoadCases.SteadyState.SetDampConstant(base.Name, constantDamping.HysConMassCoeff, constantDamping.HysConStiffCoeff);
                }
            } else
            {
                double[] frequencies = interpolatedDamping.mHysIntFreq.ToArray();
                double[] massCoeffs = interpolatedDamping.mHysIntMassCoeff.ToArray();
                double[] stiffCoeffs = interpolatedDamping.mHysIntStiffCoeff.ToArray();
                sapModel.LoadCases.SteadyState.SetDampInterpolated(base.Name, (int)interpolatedDamping.mHysIntFreqUnits + 1, interpolatedDamping.mHysIntFreq.Count, ref frequencies, ref massCoeffs, ref stiffCoeffs);
            }
            // As in the PSD case, a null `mFrequencyData` skips the frequency setup and its result
            // is not read.
            if (this.mFrequencyData != null)
            {
                this.mFrequencyData.SetSteadyStateFreqData(sapModel, base.Name);
            }
            if (!string.IsNullOrEmpty(this.mInitialCase))
            {
                sapModel.LoadCases.SteadyState.SetInitialCase(base.Name, this.mInitialCase);
            }
            string[] loadNames = new string[this.mAppliedLoads.Count];
            double[] scaleFactors = new double[this.mAppliedLoads.Count];
            for (int i = 0; i < this.mAppliedLoads.Count; i++)
            {
                SAPResponseAnalysisAppliedLoad item = this.mAppliedLoads[i];
                if (item.mLoadType == SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load)
                {
                    loadNames[i] = item.mLoadPattern;
                } else
                {
                    loadNames[i] = item.mDirection.ToString();
                }
                // Only translational acceleration entries are multiplied by `accelScale`. All
                // others keep their own scale factor.
                if (item.mLoadType != SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel || item.mDirection != SAPResponseAnalysisAppliedLoad.DIRECTION.U1 && item.mDirection != SAPResponseAnalysisAppliedLoad.DIRECTION.U2 && item.mDirection != SAPResponseAnalysisAppliedLoad.DIRECTION.U3)
                {
                    scaleFactors[i] = this.mAppliedLoads[i].mScaleFactor;
                } else
                {
                    scaleFactors[i] = this.mAppliedLoads[i].mScaleFactor * accelScale;
                }
            }
            string[] loadTypes = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, string>((SAPResponseAnalysisAppliedLoad a) => a.mLoadType.ToString()).ToArray<string>();
            string[] functions = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, string>(new Func<SAPResponseAnalysisAppliedLoad, string>(a =>
            {
                if (!string.IsNullOrEmpty(a.mFunction))
                {
                    return a.mFunction;
                }
                return StringResources.Get(189602);
            })).ToArray<string>();
            string[] coordSystems = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, string>((SAPResponseAnalysisAppliedLoad a) => a.mCoordsytem).ToArray<string>();
            double[] phaseAngles = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, double>((SAPResponseAnalysisAppliedLoad a) => a.mPhaseAngle).ToArray<double>();
            double[] angles = this.mAppliedLoads.Select<SAPResponseAnalysisAppliedLoad, double>((SAPResponseAnalysisAppliedLoad a) => a.mAngle).ToArray<double>();
            // Success is a return code of 0 from `SetLoads`. Any other code makes this method
            // return false.
            return !Convert.ToBoolean(sapModel.LoadCases.SteadyState.SetLoads(base.Name, this.mAppliedLoads.Count, ref loadTypes, ref loadNames, ref functions, ref scaleFactors, ref phaseAngles, ref coordSystems, ref angles));
        }
    }
}
