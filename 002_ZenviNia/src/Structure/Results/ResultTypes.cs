/*
 * Reads joint velocities and modal results from a CSi analysis model through the cSapModel results
 * API, and wraps them and other analysis output in ResultSet-derived containers. Each extractor
 * first clears the output selection and then selects one case or combination taken from the
 * structure model's tables, so the results calls report on that single case. Velocity extraction
 * keeps the translational part of the first result row for each joint and tracks the longest and
 * shortest vectors. Modal extraction gathers periods, participation data and mode-shape points for
 * each mode. Most containers keep the lists they are given as references; ResultSetModalFreq
 * copies its arrays into its own lists.
 */
using CSiAPIv1;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.StructLoads;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// Extracts the translational velocity of each listed joint for one load case or combination
    /// and returns it as a ResultSetNode.
    /// </summary>
    public class ResultsExtractNodeVelocity : ResultsExtract
    {
        /// <summary>
        /// All state (joint ids, case index, combo flag, model) is held by ResultsExtract; this
        /// type adds only the extraction logic.
        /// </summary>
        public ResultsExtractNodeVelocity(List<int> ids, int resultcase, bool combo, StructureAnalysisModel mb) : base(ids, resultcase, combo, mb)
        {}
        internal List<Object> AllResults()
        {
            List<Object> rval = new List<object>();
            return rval;
        }       
        /// <summary>
        /// Returns null if the case lookup fails or the case cannot be selected for output.
        /// Otherwise it returns a ResultSetNode, even when no joint produced a result.
        /// </summary>
        internal override Object extractResults(cSapModel sapModel, string lengthUnit, string forceUnit)
        {
            // Clears any earlier output selection so that only the case or combination selected
            // below is reported by JointVel.
            int added = sapModel.Results.Setup.DeselectAllCasesAndCombosForOutput();
            StructLoadAggregate load = null;
            // mIsCombo decides whether mResultCase indexes the combinations or the load cases. The
            // same id can mean different things in the two tables.
            if (mIsCombo)
            {
                load = mModel.mData.mLoadCombinations[mResultCase];
                if (load == null)
                    return null;
                // A nonzero return from the selection call is treated as failure: a message is
                // printed and null is returned, so no results are read.
                if (sapModel.Results.Setup.SetComboSelectedForOutput(load.mName, true) != 0)
                {
                    valleBex.printMessage("Failed to select structure load case for results " + load.mName);
                    return null;
                }
            }
            else
            {
                load = mModel.mData.mLoadCases[mResultCase];
                if (load == null)
                    return null;
                if (sapModel.Results.Setup.SetCaseSelectedForOutput(load.mName, true) != 0)
                {
                    valleBex.printMessage("Failed to select structure load combination for results " + load.mName);
                    return null;
                }
            }
            // ret receives the number of result rows from JointVel. The one-element arrays are
            // passed by ref and may be replaced with arrays sized to the result.
            int ret = 1;
            string[] name = new string[1];
            string[] cOutputCase = new string[1];
            string[] cCaseType = new string[1];
            string[] stepType = new string[1];
            double[] stepNum = new double[1];
            double[] u = new double[1];
            double[] u2 = new double[1];
            double[] u3 = new double[1];
            double[] ur = new double[1];
            double[] ur2 = new double[1];
            double[] ur3 = new double[1];
            // ids and vels are parallel lists: vels[k] belongs to joint ids[k]. Joints with no
            // result rows are left out of both, so they can be shorter than base.ids.
            List<int> ids = new List<int>();
            List<Vector3d> vels = new List<Vector3d>();
            // _val holds the longest velocity seen and _val2 the shortest. Both are seeded from
            // the first joint that has a result, so a zero default never wins the minimum.
            Vector3d _val;
            _val = default(Vector3d);
            Vector3d _val2;
            _val2 = default(Vector3d);
            Vector3d _val3;
            bool hasResult = false;
            int i = 0;
            // Scans only until one joint returns data. Because ++i still runs after hasResult is
            // set, i then points past that joint, and the next loop carries on from there without
            // reading it twice.
            for (; !hasResult && i < base.ids.Count; ++i)
            {
                StructNode node = mModel.mData.mJoints[base.ids[i]];
                // Only row 0 of the output is used, and only its three translational components.
                // If JointVel returns several rows (for example several steps), the rest are
                // ignored.
                if (sapModel.Results.JointVel(node.mName, eItemTypeElm.Element, ref ret, ref name, ref cOutputCase, ref cCaseType, ref stepType, ref stepNum, ref u, ref u2, ref u3, ref ur, ref ur2, ref ur3) == 0)
                {
                    if (ret > 0)
                    {
                        _val3 = new Vector3d(u[0], u2[0], u3[0]);
                        _val = _val3;
                        _val2 = _val3;
                        ids.Add(base.ids[i]);
                        vels.Add(_val3);
                        hasResult = true;
                    }
                }
                else
                    valleBex.printMessage("Failed to get results for node: " + node.mName);
            }
            // Continues from where the seeding loop stopped and compares each further joint
            // against the current extremes.
            for (; i < base.ids.Count; ++i)
            {
                StructNode node = mModel.mData.mJoints[base.ids[i]];
                // Joints whose call fails or that return no rows are skipped here without a
                // message, unlike in the seeding loop.
                if (sapModel.Results.JointVel(node.mName, eItemTypeElm.ObjectElm, ref ret, ref name, ref cOutputCase, ref cCaseType, ref stepType, ref stepNum, ref u, ref u2, ref u3, ref ur, ref ur2, ref ur3) != 0 || ret <= 0)
                    continue;
                _val3 = new Vector3d(u[0], u2[0], u3[0]);
                // Extremes are compared by vector length. Example: lengths 3, 5 and 1 in that
                // order give _val the length-5 vector and _val2 the length-1 vector; ties keep the
                // earlier vector.
                if (_val3.Length > _val.Length)
                    _val = _val3;
                if (_val3.Length < _val2.Length)
                    _val2 = _val3;
                ids.Add(base.ids[i]);
                vels.Add(_val3);
            }
            // If no joint had a result, ids and vels are empty and max and min stay the zero
            // vector.
            return new ResultSetNode(ids, load.mName, "Velocity", "mm/s", vels, _val, _val2);
        }
    }
    /// <summary>
    /// Extracts modal periods, frequencies, participation factors, mass ratios and deformed
    /// mode-shape points for one modal load case.
    /// </summary>
    public class ResultsExtractModalFreq : ResultsExtract
    {
        public ResultsExtractModalFreq()
        { }
        /// <summary>
        /// Takes the case index and the owning model straight from the SAP load case, bypassing the
        /// list-based base constructor.
        /// </summary>
        public ResultsExtractModalFreq(SAP.SAPLoadCase resultcase)
        {
            base.mResultCase = resultcase.ID;
            base.mModel = resultcase.Model;
        }

        /// <summary>
        /// Returns null only when the case index has no load case. The other API calls are not
        /// checked, so a failed call shows up as empty or partial lists.
        /// </summary>
        internal override Object extractResults(cSapModel sapModel, string lengthUnit, string forceUnit)
        {
            int added = sapModel.Results.Setup.DeselectAllCasesAndCombosForOutput();
            // The index is always looked up in the load-case table here; combinations are never
            // used for modal results.
            SAP.SAPLoadCase loadCase = mModel.mData.mLoadCases[base.mResultCase];
            if (loadCase == null)
                return null;
            sapModel.Results.Setup.SetCaseSelectedForOutput(loadCase.Name, true);
            // All output arrays start empty and are filled through ref by the API calls; ret is
            // overwritten by each call with its row count.
            int ret = 0;
            string[] name = new string[1] { loadCase.mName };
            string[] stepType = new string[0];
            double[] stepNum = new double[0];
            double[] period = new double[0];
            double[] freq = new double[0];
            double[] circFreq = new double[0];
            double[] eigen = new double[0];
            double[] ux = new double[0];
            double[] uy = new double[0];
            double[] uz = new double[0];
            double[] rx = new double[0];
            double[] ry = new double[0];
            double[] rz = new double[0];
            double[] sumUx = new double[0];
            double[] sumUy = new double[0];
            double[] sumUz = new double[0];
            double[] sumRx = new double[0];
            double[] sumRy = new double[0];
            double[] sumRz = new double[0];
            double[] modalMass = new double[0];
            double[] modalStiff = new double[0];
            double[] Ux = new double[0];
            double[] Uy = new double[0];
            double[] Uz = new double[0];
            double[] Rx = new double[0];
            double[] Ry = new double[0];
            double[] Rz = new double[0];
            // ModalPeriod fills period, freq, circFreq and eigen. The next call reuses ret,
            // stepType, stepNum and period by ref and overwrites them.
            sapModel.Results.ModalPeriod(ref ret, ref name, ref stepType, ref stepNum, ref period, ref freq, ref circFreq, ref eigen);
            // name is passed by ref and may have been replaced by the previous call, so it is
            // rebuilt to name the case again.
            name = new string[1] { loadCase.mName };
            sapModel.Results.ModalParticipatingMassRatios(ref ret, ref name, ref stepType, ref stepNum, ref period, ref ux, ref uy, ref uz, ref sumUx, ref sumUy, ref sumUz, ref rx, ref ry, ref rz, ref sumRx, ref sumRy, ref sumRz);
            List<Vector3d> translationMassParticipatingRatios = new List<Vector3d>();
            List<Vector3d> rotationMassParticipatingRatios = new List<Vector3d>();
            List<Vector3d> translationMassAccumulativeRatios = new List<Vector3d>();
            List<Vector3d> rotationMassAccumulativeRatios = new List<Vector3d>();
            // Builds one vector per mode row, using the ret from the mass-ratio call. Index i
            // lines up the X, Y and Z components of the same mode.
            for (int i = 0; i < ret; ++i)
            {
                translationMassParticipatingRatios.Add(new Vector3d(ux[i], uy[i], uz[i]));
                rotationMassParticipatingRatios.Add(new Vector3d(rx[i], ry[i], rz[i]));
                translationMassAccumulativeRatios.Add(new Vector3d(sumUx[i], sumUy[i], sumUz[i]));
                rotationMassAccumulativeRatios.Add(new Vector3d(sumRx[i], sumRy[i], sumRz[i]));
            }
            name = new string[1] { loadCase.mName };
            double[] factorUx = new double[0];
            double[] factorUy = new double[0];
            double[] factorUz = new double[0];
            double[] factorRx = new double[0];
            double[] factorRy = new double[0];
            double[] factorRz = new double[0];
            // Overwrites ret and stepNum again. The factor loop below therefore uses this call's
            // row count, and modalMass and modalStiff come from this call.
            sapModel.Results.ModalParticipationFactors(ref ret, ref name, ref stepType, ref stepNum, ref period, ref factorUx, ref factorUy, ref factorUz, ref factorRx, ref factorRy, ref factorRz, ref modalMass, ref modalStiff);
            List<Vector3d> translationParticipationFactors = new List<Vector3d>();
            List<Vector3d> rotationParticipationFactors = new List<Vector3d>();
            for (int i = 0; i < ret; ++i)
            {
                translationParticipationFactors.Add(new Vector3d(factorUx[i], factorUy[i], factorUz[i]));
                rotationParticipationFactors.Add(new Vector3d(factorRx[i], factorRy[i], factorRz[i]));
            }
            List<List<Point3d>> modeShapes = new List<List<Point3d>>();
            // Deselects and reselects the modal case before reading mode shapes, so that only this
            // case's shapes are returned.
            sapModel.Results.Setup.DeselectAllCasesAndCombosForOutput();
            sapModel.Results.Setup.SetCaseSelectedForOutput(loadCase.Name, true);
            string[] elementNames = new string[0];
            string[] objectNames = new string[0];
            string[] cCaseType = new string[0];
            // Reads displacements for every element of the group "AllModes" as a group query. It
            // yields one row per joint per mode, so ret here is joints times modes rather than the
            // number of modes.
            if (sapModel.Results.ModeShape("AllModes", eItemTypeElm.GroupElm, ref ret, ref objectNames, ref elementNames, ref cCaseType, ref stepType, ref stepNum, ref Ux, ref Uy, ref Uz, ref Rx, ref Ry, ref Rz) == 0)
            {
                List<Point3d> pnts = new List<Point3d>();
                // Rows are grouped into one point list per mode by watching stepNum change, which
                // relies on the rows being ordered by mode. Example: steps 1,1,2,2 give two lists
                // of two points each.
                int stepnum_current = (int)stepNum[0];
                for (int i = 0; i < ret; ++i)
                {
                    int step = (int)(stepNum[i]);
                    if (step != stepnum_current)
                    {
                        stepnum_current = step;
                        modeShapes.Add(pnts);
                        pnts = new List<Point3d>();
                    }

                    string nodename = elementNames[i];
                    // Joints are matched by name. Rows whose name has no joint in the model are
                    // dropped, so a mode's list can hold fewer points than it has rows.
                    StructNode no = mModel.mData.mJoints.getByName(nodename);
                    if (no != null)
                        pnts.Add(no.ModelPoint + new Vector3d(Ux[i], Uy[i], Uz[i]));
                }
                // The last mode's list is added after the loop, because only a change of step
                // triggers an add inside it.
                modeShapes.Add(pnts);
            }
            // stepNum at this point holds the values written by the last successful API call.
            return new ResultSetModalFreq(loadCase.mName, stepNum, period, freq, circFreq, eigen, modalMass, modalStiff, translationParticipationFactors, rotationParticipationFactors, translationMassParticipatingRatios, translationMassAccumulativeRatios, rotationMassParticipatingRatios, rotationMassAccumulativeRatios, modeShapes);
        }
    }    
    /// <summary>
    /// Base result container holding a case name, the ids the values refer to, a result label and a
    /// unit.
    /// </summary>
    public class ResultSet
    {
        public string mCase;
        /// <summary>
        /// Starts as an empty list. Constructors that take ids replace it with the caller's list
        /// rather than copying it.
        /// </summary>
        public List<int> mIDs = new List<int>();
        public string mResult;
        public string mUnit;
        public ResultSet()
        { }
        public ResultSet(string result, string unit)
        {
            mResult = result;
            mUnit = unit;
        }
        public ResultSet(List<int> ids, string result, string unit)
        {
            mIDs = ids;
            mResult = result;
            mUnit = unit;
        }
        public ResultSet(List<int> ids, string caseID, string result, string unit)
        {
            mIDs = ids;
            mCase = caseID;
            mResult = result;
            mUnit = unit;
        }
        /// <summary>
        /// Example: result "Velocity", case "DEAD" and unit "mm/s" give "Velocity (DEAD) mm/s". A
        /// null case leaves empty parentheses.
        /// </summary>
        public override string ToString()
        {
            return mResult +" ("+mCase+") "+mUnit;
        }
    }
    /// <summary>
    /// Holds a single reaction, three forces and three moments, with a centre point, so it carries
    /// an empty id list.
    /// </summary>
    public class ResultBaseReaction : ResultSet
    {
        public double RX;
        public double RY;
        public double RZ;
        public double MX;
        public double MY;
        public double MZ;
        public Point3d Centre;
        public ResultBaseReaction() { }
        public ResultBaseReaction(string caseID, string result, string unit, double rx, double ry, double rz, double mx, double my, double mz, Point3d g) : base(new List<int>(), caseID, result, unit)
        {
            RX = rx;
            RY = ry;
            RZ = rz;
            MX = mx;
            MY = my;
            MZ = mz;
            Centre = g;
        }
    }
    /// <summary>
    /// Buckling data kept as separate lists, stored exactly as the constructor receives them. The
    /// parameterless constructor only sets the result label.
    /// </summary>
    public class ResultSetBucklingFactors : ResultSet
    {
        public List<StructLoadAggregate> mCases = new List<StructLoadAggregate>();
        public List<AXIS> mRotAxis = new List<AXIS>();
        public List<StructNode> mNodeMaxRot = new List<StructNode>();
        public List<AXIS> mTransAxis = new List<AXIS>();
        public List<StructNode> mNodeMaxTrans = new List<StructNode>();
        public List<int> mInterations = new List<int>();
        public List<double> mTolerance = new List<double>();
        public List<double> mLoadFactor = new List<double>();
        public List<int> mModes = new List<int>();

        public ResultSetBucklingFactors() { mResult = "Buckling Factors"; }
        public ResultSetBucklingFactors(string result, List<StructLoadAggregate> loadcases, List<int> modes, List<double> loadfactor, List<double> tolerance, List<int> iterations, List<StructNode> maxtrans, List<AXIS> transaxis, List<StructNode> maxrot, List<AXIS> rotaxis)
        {
            mResult = result;
            mCases = loadcases;
            mModes = modes;
            mLoadFactor = loadfactor;
            mTolerance = tolerance;
            mInterations = iterations;
            mNodeMaxTrans = maxtrans;
            mNodeMaxRot = maxrot;
            mRotAxis = rotaxis;
            mTransAxis = transaxis;
        }
    }
    /// <summary>
    /// Per-mode modal results. Scalar series are copied from arrays into lists; the vector lists
    /// and mode shapes are kept as the caller's references.
    /// </summary>
    public class ResultSetModalFreq : ResultSet
    {
        public List<int> mModes = new List<int>();
        public List<double> mPeriods = new List<double>();
        public List<double> mFreqs = new List<double>();
        public List<double> mCircFreqs = new List<double>();
        public List<double> mEigens = new List<double>();
        public List<double> mModalMass = new List<double>();
        public List<double> mModalStiff = new List<double>();
        public List<Vector3d> mTranslationParticipationFactors = new List<Vector3d>();
        public List<Vector3d> mRotationParticipationFactors = new List<Vector3d>();
        public List<Vector3d> mTranslationMassParticipatingRatios = new List<Vector3d>();
        public List<Vector3d> mTranslationMassAccumulativeParticipatingRatios = new List<Vector3d>();
        public List<Vector3d> mRotationMassParticipatingRatios = new List<Vector3d>();
        public List<Vector3d> mRotationMassAccumalativeParticipatingRatios = new List<Vector3d>();
        public List<List<Point3d>> mModeShapes = new List<List<Point3d>>();

        public ResultSetModalFreq() { }
        public ResultSetModalFreq(string caseID, double[] modes, double[] periods, double[] freqs, double[] cfreqs, double[] eigens, double[] modalMass, double[] modalStiffness, 
            List<Vector3d> translationParticipationFactors, List<Vector3d> rotationParticipationFactors,
        List<Vector3d> transtionMassParticipatingRatios, List<Vector3d> translationMassAccumulativeParticipatingRatios,
        List<Vector3d> rotationMassParticipatingRatios, List<Vector3d> rotationMassAccumulativeParticipatingRatios,
        List<List<Point3d>> modeShapes)
        {
            mCase = caseID;
            for (int i = 0; i < modes.Length; i++)
            {
                // Mode numbers come from the step numbers. A step of zero is replaced by the
                // 1-based position, so steps [0, 0, 3] become modes [1, 2, 3].
                int j = (int)(modes[i]);
                mModes.Add(j == 0 ? i + 1 : j);
            }
            // AddRange copies the array elements, so later changes to the caller's arrays do not
            // reach these lists.
            mPeriods.AddRange(periods);
            mFreqs.AddRange( freqs);
            mCircFreqs.AddRange( cfreqs);
            mEigens.AddRange( eigens);
            mModalMass.AddRange( modalMass);
            mModalStiff.AddRange( modalStiffness);
            // These lists are not copied, so the result shares them with the extractor that built
            // them.
            mTranslationParticipationFactors = translationParticipationFactors;
            mRotationParticipationFactors = rotationParticipationFactors;
            mTranslationMassParticipatingRatios = transtionMassParticipatingRatios;
            mTranslationMassAccumulativeParticipatingRatios = translationMassAccumulativeParticipatingRatios;
            mRotationMassParticipatingRatios = rotationMassParticipatingRatios;
            mRotationMassAccumalativeParticipatingRatios = rotationMassAccumulativeParticipatingRatios;
            mModeShapes = modeShapes;
        }
    }
    /// <summary>
    /// Footfall response factors for the given ids, with summary extremes passed in by the caller
    /// rather than computed here.
    /// </summary>
    public class ResultSetFootfallSummary : ResultSet
    {
        public double mMax;
        public double mMin;
        public List<double> mResultsResonantResponseFactor;
        public List<double> mResultsTransientResponseFactor;
        public List<double> mResultsMaxResponseFactor;
        public ResultSetFootfallSummary() { }
        public ResultSetFootfallSummary(List<int> ids, string caseID, string result, string unit, List<double> resonantresponsefactors, List<double> transientresponsefactors, List<double> maxresponsefactors, double max, double min) : base(ids, caseID, result, unit)
        {
            mResultsResonantResponseFactor = resonantresponsefactors;
            mResultsTransientResponseFactor = transientresponsefactors;
            mResultsMaxResponseFactor = maxresponsefactors;
            mMax = max;
            mMin = min;
        }
    }
    /// <summary>
    /// One vector per id, in the same order as mIDs, plus the vectors chosen as maximum and
    /// minimum. Those are selected by the caller; ResultsExtractNodeVelocity chooses them by
    /// length.
    /// </summary>
    public class ResultSetNode : ResultSet
    {
        public Vector3d mMax;
        public Vector3d mMin;
        public List<Vector3d> mResults;

        public ResultSetNode() { }
        public ResultSetNode(List<int> ids, string caseID, string result, string unit, List<Vector3d> disps, Vector3d max, Vector3d min) : base(ids, caseID, result, unit)
        {
            mResults = disps;
            mMax = max;
            mMin = min;
        }
    }
    /// <summary>
    /// Utilisation values for each element, held as positions and results in nested lists, with
    /// overall extremes supplied by the caller.
    /// </summary>
    public class ResultSetUtilisationSummary : ResultSet
    {
        public double mMax;
        public double mMin;
        public List<List<double>> mPos = new List<List<double>>();
        public List<List<double>> mResults = new List<List<double>>();

        public ResultSetUtilisationSummary() { }
        public ResultSetUtilisationSummary(List<int> ids, string result, string unit) : base(ids, result, unit)
        { }
        public ResultSetUtilisationSummary(List<int> ids, string caseID, string result, string unit) : base(ids, caseID, result, unit) { }
        public ResultSetUtilisationSummary(List<int> ids, string caseID, string result, string unit, List<List<double>> pos, List<List<double>> results, double max, double min) : base(ids, caseID, result, unit)
        {
            mMax = max;
            mMin = min;
            mPos = pos;
            mResults = results;
        }
    }
    /// <summary>
    /// Values along 1D elements: the inner lists pair positions in mPos with values in mResults for
    /// the same element.
    /// </summary>
    public class ResultSet1dElements : ResultSet
    {
        public double mMax;
        public double mMin;
        public List<List<double>> mPos = new List<List<double>>();
        public List<List<double>> mResults = new List<List<double>>();

        public ResultSet1dElements() { }
        public ResultSet1dElements(List<int> ids, string caseID, string result, string unit) : base(ids, caseID, result, unit)
        { }
        public ResultSet1dElements(List<int> ids, string caseID, string result, string unit, List<List<double>> pos, List<List<double>> results, double max, double min) : base(ids, caseID, result, unit)
        {
            mMax = max;
            mMin = min;
            mPos = pos;
            mResults = results;
        }
    }
    /// <summary>
    /// Full force and moment output along 1D elements: six component lists and a step-type list,
    /// each nested per element and indexed like mPos.
    /// </summary>
    public class ResultSet1dElementForces : ResultSet
    {
        public List<List<double>> mPos = new List<List<double>>();
        public List<List<string>> mStepTypes = new List<List<string>>();
        public List<List<double>> mResultFx = new List<List<double>>();
        public List<List<double>> mResultFy = new List<List<double>>();
        public List<List<double>> mResultFz = new List<List<double>>();
        public List<List<double>> mResultMxx = new List<List<double>>();
        public List<List<double>> mResultMyy = new List<List<double>>();
        public List<List<double>> mResultMzz = new List<List<double>>();

        public ResultSet1dElementForces() { }
        public ResultSet1dElementForces(List<int> ids, string caseID, string result, string unit) : base(ids, caseID, result, unit)
        { }
        public ResultSet1dElementForces(List<int> ids, string caseID, string result, string unit, List<List<double>> pos, List<List<double>> resultFx, List<List<double>> resultFy, List<List<double>> resultFz, List<List<double>> resultMx, List<List<double>> resultMy, List<List<double>> resultMz) : base(ids, caseID, result, unit)
        {
            mPos = pos; mResultFx = resultFx; mResultFy = resultFy; mResultFz = resultFz; mResultMxx = resultMx; mResultMyy = resultMy; mResultMzz = resultMz;
        }
    }
    public class ResultSet2dElementsBase : ResultSet
    {
        /// <summary>
        /// Set to the opposite extremes, so the first comparison with any finite value replaces
        /// both.
        /// </summary>
        public double mMax = -double.MaxValue;
        public double mMin = double.MaxValue;
        public ResultSet2dElementsBase() { }
        public ResultSet2dElementsBase(List<int> ids, string caseID, string result, string unit) : base(ids, caseID, result, unit)
        { }
        public ResultSet2dElementsBase(List<int> ids, string caseID, string result, string unit, double max, double min) : base(ids, caseID, result, unit)
        {
            mMax = max;
            mMin = min;
        }
    }
    public class ResultSet2dElements : ResultSet2dElementsBase
    {
        /// <summary>
        /// mNodes and mResults are nested per element; the inner lists are indexed alike.
        /// </summary>
        public List<List<int>> mNodes = new List<List<int>>();
        public List<List<double>> mResults = new List<List<double>>();

        public ResultSet2dElements() { }
        public ResultSet2dElements(List<int> ids, string caseID, string result, string unit) : base(ids, caseID, result, unit)
        { }
        public ResultSet2dElements(List<int> ids, string caseID, string result, string unit, List<List<int>> nodes, List<List<double>> results, double max, double min) : base(ids, caseID, result, unit, max, min)
        {
            mNodes = nodes;
            mResults = results;
        }
    }
    /// <summary>
    /// Principal stresses at sample locations: each location has a maximum and a minimum stress
    /// with their directions, stored as parallel lists.
    /// </summary>
    public class ResultSet2dElementsPrincipalStress : ResultSet2dElementsBase
    {
        public List<Point3d> mLocations;
        public List<Vector3d> mDirMax;
        public List<Vector3d> mDirMin;
        public List<double> mStressMax;
        public List<double> mStressMin;
        public ResultSet2dElementsPrincipalStress() { }
        /// <summary>
        /// Passes 0 for both extremes, which replaces the base sentinels; the label is fixed as
        /// "Principal Stress" with an empty unit.
        /// </summary>
        public ResultSet2dElementsPrincipalStress(List<int> ids, string caseID, List<Point3d> locations, List<Vector3d> dirMax, List<Vector3d> dirMin, List<double> maxStresses, List<double> minStresses) : base(ids, caseID, "Principal Stress", "", 0, 0)
        {
            mLocations = locations;
            mDirMax = dirMax;
            mDirMin = dirMin;
            mStressMax = maxStresses;
            mStressMin = minStresses;
        }
    }
    /// <summary>
    /// Utilization ratios for one element under one case, split into local and buckling checks.
    /// </summary>
    public class ResultSetUtilization : ResultSet
    {
        public double OverAll { get; set; }
        public double LocalCombined { get; set; }
        public double BucklingCombined { get; set; }
        public double LocalAxial { get; set; }
        public double LocalShearMajor { get; set; }
        public double LocalShearMinor { get; set; }
        public double LocalTorsion { get; set; }
        public double LocalMomMajor { get; set; }
        public double LocalMomMinor { get; set; }
        public double BucklingAxialMajor { get; set; }
        public double BucklingAxialMinor { get; set; }
        public double BucklingLateralTorsion { get; set; }
        public double BucklingAxialTorsion { get; set; }
        public double BucklingAxialFlexuralTorsion { get; set; }
        public ResultSetUtilization()
        { }
        /// <summary>
        /// Wraps the single element id in a new one-item id list and fixes the label as
        /// "Utilization" with an empty unit.
        /// </summary>
        public ResultSetUtilization(int id, string caseID)
            : base(new List<int>() { id }, caseID, "Utilization", "")
        { }

    }
}
