/*
 * Describes SAP analysis load cases and sends each one to the analysis model through the model
 * API. Each case keeps a list of pattern-and-factor pairs, and each pair locates its load pattern
 * by position in Model.mData.mLoadPatterns. A case's construct override first creates the case by
 * name, then sets its parameters, loads and initial case. It returns true when the case was built;
 * the base version returns false. Modal cases keep their loads in a separate applied-load list,
 * and their initial case as an object rather than a name.
 */
using ZenviNia.Structure;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.StructLoads;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZenviNia.Structure.SAP
{
    /// <summary>
    /// mPatternIndex is a position in Model.mData.mLoadPatterns rather than a name; -1 marks it
    /// as unset and is not a valid index.
    /// </summary>
    public class PatternAndFactor
    {
        /// <summary>
        /// Set to the pattern's ID by the SAPLoadCase list constructor, and later used directly as
        /// the index into Model.mData.mLoadPatterns.
        /// </summary>
        internal int mPatternIndex = -1;
        /// <summary>
        /// Scale factor applied to the pattern's loads; the SAPLoadCase constructors use 1 when
        /// none is given.
        /// </summary>
        internal double mFactor = 1;
        internal PatternAndFactor(int pi, double f) { mPatternIndex = pi; mFactor = f; }
    }
    public abstract class SAPLoadCase : StructAnalysisCase
    {
        public enum AnalysisType { NonLinear }
        internal List<PatternAndFactor> mPatternAndFactors = new List<PatternAndFactor>();
        /// <summary>
        /// Name of the case this one starts from; an empty string means no initial case is set
        /// during construct.
        /// </summary>
        string mInitial = "";
        public string InitialCase { get { return mInitial; } set { mInitial = value; } }
        protected SAPLoadCase() : base() { }
        protected SAPLoadCase(string name) : base(0, name, 0, "") { }
        /// <summary>
        /// The pairs are copied into the case's own list, so this constructor also accepts a list
        /// of PatternAndFactorMultiStep.
        /// </summary>
        protected SAPLoadCase(string name, IEnumerable<PatternAndFactor> patternAndFactors) : base(0, name, 0, "") { mPatternAndFactors.AddRange(patternAndFactors); }
        public SAPLoadCase(string name, List<SAPLoadPattern> patterns, List<double> factors) : base(0, name, 0, "")
        {
            // A null factor list gives every pattern a factor of 1. A shorter list fills the
            // missing ones with 1: three patterns with factors {1.2, 1.5} give 1.2, 1.5 and 1.
            // Extra factors beyond the pattern count are ignored.
            if (factors == null)
            {
                for (int i=0; i< patterns.Count;i++)
                    mPatternAndFactors.Add(new PatternAndFactor(patterns[i].ID, 1));
            }
            else
            {
                for (int i=0; i< patterns.Count;i++)
                    mPatternAndFactors.Add(new PatternAndFactor(patterns[i].ID, i < factors.Count ? factors[i] : 1));
            }
        }
        /// <summary>
        /// Overridden by each concrete case type to create itself in the model; callers can treat
        /// false as a case that was not built.
        /// </summary>
        virtual internal bool construct(CSiAPIv1.cSapModel model, double lengthFactorToMetres)
        {
            return false; 
        }
    }
    public class SAPLoadCaseStatic : SAPLoadCase
    {
        public SAPLoadCaseStatic() : base() { }
        public SAPLoadCaseStatic(string name) : base(name) { }
        public SAPLoadCaseStatic(string name, List<SAPLoadPattern> patterns, List<double> factors) : base(name, patterns, factors) { }
        public override string ToString()
        {
            // Builds a text form from the name with one resource substring removed. The initial
            // case is either replaced by a fixed resource when empty, or wrapped between two
            // copies of another resource.
            return StringResources.Get(64133) + Name.Replace(StringResources.Get(64159), "") + StringResources.Get(64150) + (string.IsNullOrEmpty(InitialCase) ? StringResources.Get(64145) : StringResources.Get(63987) + InitialCase + StringResources.Get(63987)) + StringResources.Get(64096);
        }
        internal override bool construct(CSiAPIv1.cSapModel model, double lengthFactorToMetres)
        {
            try
            {
                // The case must exist before SetLoads and SetInitialCase can refer to it by name.
                model.LoadCases.StaticLinear.SetCase(Name);
                int PatternCount = mPatternAndFactors.Count;
                if (PatternCount > 0)
                {
                    // Three parallel arrays, one slot per pair, give each pattern's name, a fixed
                    // load type and its factor in the order SetLoads expects.
                    string[] LTYPE = new string[mPatternAndFactors.Count], LNAME = new string[mPatternAndFactors.Count];
                    double[] SF = new double[mPatternAndFactors.Count];
                    for (int i = 0; i < mPatternAndFactors.Count; i++)
                    {
                        PatternAndFactor mpaf = mPatternAndFactors[i];
                        SAPLoadPattern lp = Model.mData.mLoadPatterns[mpaf.mPatternIndex];
                        LNAME[i] = lp.Name;
                        LTYPE[i] = StringResources.Get(64098);
                        SF[i] = mpaf.mFactor;
                    }
                    model.LoadCases.StaticLinear.SetLoads(Name, mPatternAndFactors.Count, ref LTYPE, ref LNAME, ref SF);
                    // Here the initial case is only applied when the case has at least one
                    // pattern; a case with no patterns keeps no initial case.
                    if(!string.IsNullOrEmpty(InitialCase))
                        model.LoadCases.StaticLinear.SetInitialCase(Name, InitialCase);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the API calls or from a bad pattern index ends up here, so
                // the method reports the message and returns false rather than throwing.
                valleBex.printMessage(ex.Message); 
            }
            return false;
        }
    }
    public class PatternAndFactorMultiStep : PatternAndFactor
    {
        /// <summary>
        /// Cast to int when passed to the model, so the values are 0 for None, 1 for LastStep and 2
        /// for RepeatRange.
        /// </summary>
        public enum Extrapolate { None, LastStep, RepeatRange};
        internal Extrapolate mExtrapolate; 
        internal int mFirstStep = -1, mLastStep = -1, mStartStep = 1;
        /// <summary>
        /// The parameterless form leaves the pattern index unset (-1) and uses -1 as the factor.
        /// </summary>
        public PatternAndFactorMultiStep() : base(-1, -1) { }
        public PatternAndFactorMultiStep(int loadPattern, double loadFactor, int firstStep, int lastStep, int startStep, Extrapolate extrapolate) : base(loadPattern, loadFactor) { mFirstStep = firstStep; mLastStep = lastStep; mStartStep = startStep; mExtrapolate = extrapolate; }
    }
    public class SAPLoadCaseMultiStepStatic : SAPLoadCase
    {
        public SAPLoadCaseMultiStepStatic() : base() { }
        public SAPLoadCaseMultiStepStatic(string name) : base(name) { }
        public SAPLoadCaseMultiStepStatic(string name, List<PatternAndFactorMultiStep> patternAndFactors) : base(name, patternAndFactors) { }
        internal override bool construct(CSiAPIv1.cSapModel model, double lengthFactorToMetres)
        {
            try
            {
                model.LoadCases.StaticLinearMultistep.SetCase(Name);
                int PatternCount = mPatternAndFactors.Count;
                if (PatternCount > 0)
                {
                    string[] LTYPE = new string[PatternCount], LNAME = new string[PatternCount];
                    double[] SF = new double[PatternCount];
                    int[] SFD = new int[PatternCount], AF = new int[PatternCount], SI = new int[PatternCount], SU = new int[PatternCount], ST = new int[PatternCount];
                    for (int i = 0; i < mPatternAndFactors.Count; i++)
                    {
                        // Every entry must be a PatternAndFactorMultiStep. A plain
                        // PatternAndFactor makes this cast throw, which the catch turns into a
                        // false result.
                        PatternAndFactorMultiStep mpaf = (PatternAndFactorMultiStep)mPatternAndFactors[i];
                        SAPLoadPattern lp = Model.mData.mLoadPatterns[mpaf.mPatternIndex];
                        LNAME[i] = lp.Name;
                        LTYPE[i] = StringResources.Get(64110);
                        SF[i] = mpaf.mFactor;
                        // The flag is 1 only when a first step has been given (zero or more). With
                        // the default of -1 it is 0, and the -1 is still passed through in AF.
                        SFD[i] = (mpaf.mFirstStep >= 0 ? 1 : 0);
                        AF[i] = mpaf.mFirstStep;
                        SI[i] = mpaf.mLastStep;
                        ST[i] = mpaf.mStartStep;
                        SU[i] = (int)mpaf.mExtrapolate;
                    }
                    // The arrays are passed as factor, flag, first step, last step, start step,
                    // then extrapolation; ST goes before SU even though SU is filled from the
                    // extrapolation setting.
                    model.LoadCases.StaticLinearMultistep.SetLoads_1(Name, mPatternAndFactors.Count, ref LTYPE, ref LNAME, ref SF, ref SFD, ref AF, ref SI, ref ST, ref SU);
                }
                // Unlike the static case, the initial case is applied even when the case has no
                // patterns.
                if(!string.IsNullOrEmpty(InitialCase))
                    model.LoadCases.StaticLinearMultistep.SetInitialCase(Name, InitialCase);
                return true;
            }
            catch (Exception ex)
            {
                valleBex.printMessage(ex.Message); 
            }
            return false;
        }
    }
    public class SAPLoadCaseBuckling : SAPLoadCase
    {
        internal int mNumberModes = 5;
        internal double mEigenshift = 1e-9;
        public SAPLoadCaseBuckling() : base() { }
        /// <summary>
        /// Only the initial case's name is kept; a null initial case leaves InitialCase empty.
        /// </summary>
        public SAPLoadCaseBuckling(string name, List<SAPLoadPattern> patterns, List<double> factors, int numBucklingModes, double eigenTol, SAPLoadCase initial) : base(name, patterns, factors) { mNumberModes = numBucklingModes; mEigenshift = eigenTol; if (initial != null) InitialCase = initial.Name; }
        public override string ToString()
        {
            return  StringResources.Get(64060) + Name.Replace(StringResources.Get(64085), "") + StringResources.Get(64087);
        }
        internal override bool construct(CSiAPIv1.cSapModel model, double lengthFactorToMetres)
        {
            // This construct has no try block, so API or indexing exceptions reach the caller, and
            // it returns true once every call has been made.
            model.LoadCases.Buckling.SetCase(Name);
            model.LoadCases.Buckling.SetParameters(Name, mNumberModes, mEigenshift);
            if (!string.IsNullOrEmpty(InitialCase))
            {
                model.LoadCases.Buckling.SetInitialCase(Name, InitialCase);
            }
            int PatternCount = mPatternAndFactors.Count;
            string[] LTYPE = new string[PatternCount], LNAME = new string[PatternCount];
            double[] SF = new double[PatternCount];
            for (int i = 0; i < PatternCount; i++)
            {
                PatternAndFactor mpaf = mPatternAndFactors[i];
                SAPLoadPattern lp = Model.mData.mLoadPatterns[mpaf.mPatternIndex];
                LNAME[i] = lp.Name;
                LTYPE[i] = StringResources.Get(64039);
                SF[i] = mpaf.mFactor;
            }
            // Called even with no patterns, in which case the arrays are empty and the count is
            // zero.
            model.LoadCases.Buckling.SetLoads(Name, LNAME.Length, ref LTYPE, ref LNAME, ref SF);
            return true;
        }
    }
    public class SAPLoadCaseHyperStatic : SAPLoadCase
    {
        internal string mBaseCase = "";
        public SAPLoadCaseHyperStatic() : base() { }
        public SAPLoadCaseHyperStatic(string name, string baseCase) : base(name) { mBaseCase = baseCase; }
        public override string ToString()
        {
            return StringResources.Get(64019) + Name.Replace(StringResources.Get(64010), "") + StringResources.Get(64012) + mBaseCase;
        }
        internal override bool construct(CSiAPIv1.cSapModel model, double lengthFactorToMetres)
        {
            model.LoadCases.HyperStatic.SetCase(Name);
            // Success depends only on SetBaseCase returning 0; the result of SetCase is not
            // checked.
            int ret = model.LoadCases.HyperStatic.SetBaseCase(Name, mBaseCase);
            if (ret == 0)
                return true;
            return false;
        }
    }

    public abstract class SAPLoadCaseModal : SAPLoadCase
    {
        /// <summary>
        /// Held as an object, separately from the inherited InitialCase string; construct uses its
        /// Name.
        /// </summary>
        internal SAPLoadCase mInitial;
        internal int mMaxModes = 12;
        internal int mMinModes = 1;
        internal List<SAPModalCaseAppliedLoad> mAppliedLoads = new List<SAPModalCaseAppliedLoad>();
        protected SAPLoadCaseModal() : base() { }
        /// <summary>
        /// Both constructors pass empty pattern and factor lists, so modal cases carry no pattern
        /// pairs; their loads come from mAppliedLoads.
        /// </summary>
        protected SAPLoadCaseModal(string name) : base(name, new List<SAPLoadPattern>(), new List<double>()) { }
        protected SAPLoadCaseModal(string name, int maxModes, int minModes, SAPLoadCase intial, List<SAPModalCaseAppliedLoad> appliedLoads) : base(name, new List<SAPLoadPattern>(), new List<double>()) { mMaxModes = maxModes; mMinModes = minModes; mInitial = intial; mAppliedLoads = appliedLoads; }
    }
    public class SAPLoadCaseModalEigen : SAPLoadCaseModal
    {
        internal double mEigenShift, mEigenCutoff;
        internal double mConvergence = 1e-9;
        internal bool mAllowEigenShift = true;
        public SAPLoadCaseModalEigen() : base() { }
        public SAPLoadCaseModalEigen(string name) : base(name) { }
        public SAPLoadCaseModalEigen(string name, int maxModes, int minModes, double eigenShift, double eigenCutoff, double convergence, bool allowEigenShift, SAPLoadCase initial, List<SAPModalCaseAppliedLoad> appliedLoads) : base(name, maxModes, minModes, initial, appliedLoads) { mEigenShift = eigenShift; mEigenCutoff = eigenCutoff; mConvergence = convergence; mAllowEigenShift = allowEigenShift; }
        public override string ToString()
        {
            return StringResources.Get(63989) + Name.Replace(StringResources.Get(64060), "") + StringResources.Get(63991);
        }
        internal override bool construct(CSiAPIv1.cSapModel model, double lengthFactorToMetres)
        {
            model.LoadCases.ModalEigen.SetCase(Name);
            model.LoadCases.ModalEigen.SetNumberModes(Name, mMaxModes, mMinModes);
            // The allow-shift flag is passed to the API as 1 or 0.
            model.LoadCases.ModalEigen.SetParameters(Name, mEigenShift, mEigenCutoff, mConvergence, mAllowEigenShift ? 1 : 0);
            if (mInitial != null)
                model.LoadCases.ModalEigen.SetInitialCase(Name, mInitial.Name);
            if (mAppliedLoads.Count > 0)
            {
                // Each applied load fills one slot in four parallel arrays, projected in list
                // order so that index i refers to the same load in every array.
                string[] LTYPE = mAppliedLoads.Select(x => x.mLoadType.ToString()).ToArray(), LLNAMES = mAppliedLoads.Select(x => x.getLoadTypeName()).ToArray();
                bool[] SC = mAppliedLoads.Select(x => x.mStaticCorrection).ToArray();
                double[] SF = mAppliedLoads.Select(x => x.mDynamicParRatio).ToArray();
                // The factor array goes before the static-correction array in this call.
                model.LoadCases.ModalEigen.SetLoads(Name, mAppliedLoads.Count, ref LTYPE, ref LLNAMES, ref SF, ref SC);
            }
            return true;
        }
    }
}
