/*
 * Reads the load cases, load combinations and applied loads of a model open through the CSi API
 * (myETABSObject.SapModel) and stores them in the matching mData collections. Each reader asks the
 * API for a list of names or load records, queries each entry's settings, resolves referenced
 * objects by name against mData, gives each new object an ID from findLowestAvailableID and adds
 * it with the given status. Lookups depend on what is already in mData: load cases look up
 * patterns, combinations look up cases and other combinations, and loads look up joints, areas,
 * frames and patterns. So those collections must be filled first, or the lookups come back null.
 */
using System;
using System.Collections.Generic;
using CSiAPIv1;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenviNia.Structure.SAP;
using alveLor;

namespace ZenviNia.Structure
{ 
    public partial class StructureAnalysisModel: StructureModel
    {
        /// <summary>
        /// Builds one SAP load case object for each load case in the model, choosing the class from
        /// the case type the API reports. Types with no branch here are skipped. Each object gets
        /// its ID from findLowestAvailableID(1) just before it is added, so that ID is free at that
        /// moment. Initial cases and modal cases are found only if they are already in
        /// mData.mLoadCases, for example because they came earlier in the name list. The method
        /// returns true whenever the name query does not throw.
        /// </summary>
        private bool readLoadCases(StructureModel.ScaleFactors sf, StructObj.STATUS status)
        {
            // The API resizes this array through ref, so one slot is enough to start with.
            string[] ss = new string[1];
            int count = 0;
            string name = "";
            // A return code of 0 means the name list was read; any other code leaves the method
            // with nothing added.
            if (myETABSObject.SapModel.LoadCases.GetNameList(ref count, ref ss) == 0)
            {
                // count comes from the API call, not from ss.Length.
                for (int i = 0; i < count; i++)
                {

                    // GetValue with an 'as string' cast gives null rather than throwing if a slot
                    // is not a string.
                    name = (ss.GetValue(i) as string);
                    // Any exception while a case is read is swallowed. Add is the last step of
                    // each branch, so a case that fails part way is left out and the loop goes on
                    // to the next name.
                    try
                    {
                        // FEA is read together with the type. The Modal branch below uses it to
                        // choose between a Ritz case and an Eigen case.
                        eLoadCaseType lct = 0;
                        int FEA = 0;
                        myETABSObject.SapModel.LoadCases.GetTypeOAPI(name, ref lct, ref FEA);
                        int n = 0;
                        // These arrays start empty. Each GetLoads call below fills them through
                        // ref with pattern names (or load types), load types and scale factors.
                        string[] lps = new string[0];
                        string[] tp = new string[0];
                        double[] sfs = new double[0];
                        // ls and lfs are parallel lists: entry k of lfs is the factor for pattern
                        // k of ls.
                        List<SAP.SAPLoadPattern> ls = new List<SAP.SAPLoadPattern>();
                        List<double> lfs = new List<double>();
                        // LinearStatic is tested in its own if. The chain after it begins at
                        // NonlinearStatic, and since lct has only one value, at most one branch
                        // runs.
                        if (lct == eLoadCaseType.LinearStatic)
                        {
                            // For static cases, tp holds the load pattern names and sfs their
                            // factors. lps is not used afterwards.
                            myETABSObject.SapModel.LoadCases.StaticLinear.GetLoads(name, ref n, ref lps, ref tp, ref sfs);

                            ls = new List<SAP.SAPLoadPattern>();
                            lfs = new List<double>();
                            // The loop runs over tp.Length rather than n and skips null slots, so
                            // pattern names and factors stay paired by index j.
                            for (int j = 0; j < tp.Length; j++)
                                if (tp[j] != null)
                                {
                                    // getByName may return null for an unknown pattern. That null
                                    // is added as it is, at the same index as its factor.
                                    ls.Add(mData.mLoadPatterns.getByName(tp[j]));
                                    lfs.Add(sfs[j]);
                                }
                            // The object is held through the base type SAPLoadCase so that ID and
                            // Status can be set in the same way as in the other branches.
                            SAP.SAPLoadCase sap = new SAP.SAPLoadCaseStatic(name, ls, lfs);
                            sap.ID = mData.mLoadCases.findLowestAvailableID(1);
                            sap.Status = status;
                            mData.mLoadCases.Add(sap);
                        }
                        if (lct == eLoadCaseType.NonlinearStatic)
                        {
                            int geomType = 0;
                            // The raw integer from the API is cast straight to
                            // SAPGeometricNonLinearity, so the enum must use the same numbers as
                            // the API.
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetGeometricNonlinearity(name, ref geomType);
                            // An integer with no named member still casts without error; the enum
                            // simply holds that number.
                            SAP.SAPGeometricNonLinearity geom = (SAP.SAPGeometricNonLinearity)geomType;

                            int LoadApp = 0;
                            int IterType = 0;
                            double Toler = 0;
                            int numPTS = 0;
                            int TargetDOF = 0;
                            string Owner = "";
                            string LoadName = "";
                            // Owner names the joint that controls displacement, and TargetDOF is
                            // the API's 1-based degree of freedom.
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetLoadApplication(name, ref LoadApp, ref IterType, ref Toler, ref numPTS, ref TargetDOF, ref Owner, ref LoadName);
                            // TargetDOF - 1 moves the API's 1-based code onto the 0-based DOF
                            // enum: a TargetDOF of 3 gives enum value 2. The joint is looked up by
                            // the Owner name.
                            SAP.SAPFullLoadApplicationControl cont = new SAP.SAPFullLoadApplicationControl(mData.mJoints.getByName(Owner), (SAP.SAPFullLoadApplicationControl.DOF)(TargetDOF - 1));


                            int solMethod = 0;
                            int solControlIt = 0;
                            int maxLineSearch = 0;
                            int MaxTotSteps = 0;
                            double minStepSize = 0;
                            bool event2step = false;
                            double stepSizeEvent = 0;
                            int maxIterEvent = 0;
                            double StplnSlope = 0;
                            double lineSearchFactor = 0;
                            // All ten solver values go unchanged, in the same order, into
                            // SAPNonLinearSolutionOptions.
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetSolControlParameters(name, ref solMethod, ref solControlIt, ref maxLineSearch, ref MaxTotSteps, ref minStepSize, ref event2step, ref stepSizeEvent, ref maxIterEvent, ref StplnSlope, ref lineSearchFactor);
                            SAP.SAPNonLinearSolutionOptions sol = new SAP.SAPNonLinearSolutionOptions(solMethod, solControlIt, maxLineSearch, MaxTotSteps, minStepSize, event2step, stepSizeEvent, maxIterEvent, StplnSlope, lineSearchFactor);

                            double ForceInt = 0;
                            int ForceDOF = 0;
                            double ForceTol = 0;
                            bool useForce = false;
                            // ForceDOF and the useForce flag are passed on as read, with no index
                            // shift.
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetTargetForceParameters(name, ref ForceInt, ref ForceDOF, ref ForceTol, ref useForce);
                            SAP.SAPTargetForceOptions target = new SAP.SAPTargetForceOptions(ForceInt, ForceDOF, ForceTol, useForce);

                            int unloading = 0;
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetHingeUnloading(name, ref unloading);
                            // The API's 1-based unloading code is moved to the 0-based enum: a
                            // code of 1 becomes 0.
                            SAP.SAPHingeUnloading hu = (SAP.SAPHingeUnloading)(unloading - 1);

                            string sInitial = "";
                            // sInitial names the case whose end state starts this one. The API may
                            // leave it null, and that is checked below.
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetInitialCase(name, ref sInitial);

                            // The nonlinear load list is read the same way as the linear one and
                            // reuses the same arrays.
                            myETABSObject.SapModel.LoadCases.StaticNonlinear.GetLoads(name, ref n, ref lps, ref tp, ref sfs);

                            ls = new List<SAP.SAPLoadPattern>();
                            lfs = new List<double>();
                            for (int j = 0; j < tp.Length; j++)
                                if (tp[j] != null)
                                {
                                    ls.Add(mData.mLoadPatterns.getByName(tp[j]));
                                    lfs.Add(sfs[j]);
                                }
                            // The initial case is kept only if it is already stored and is a
                            // SAPLoadCaseNonLinear. The 'as' cast turns any other type, or a
                            // missing case, into null.
                            SAP.SAPLoadCaseNonLinear nl = new SAP.SAPLoadCaseNonLinear(name,  geom, sInitial == null ? null : mData.mLoadCases.getByName(sInitial) as SAP.SAPLoadCaseNonLinear, cont, sol, target, hu, ls, lfs);
                            // The ID is found before Add, so it is not yet taken by this object
                            // itself.
                            nl.ID = mData.mLoadCases.findLowestAvailableID(1);
                            nl.Status = status;
                            mData.mLoadCases.Add(nl);
                        }
                        else if (lct == eLoadCaseType.Buckling)
                        {
                            // number starts at 20 and minStiffness at 0. These stay in place only
                            // if GetParameters does not overwrite them through ref.
                            int number = 20;
                            string initial = "";
                            double minStiffness = 0;
                            // Buckling cases read their load list, initial case and parameters in
                            // three separate calls that all fill local variables.
                            myETABSObject.SapModel.LoadCases.Buckling.GetLoads(name, ref n, ref lps, ref tp, ref sfs);
                            myETABSObject.SapModel.LoadCases.Buckling.GetInitialCase(name, ref initial);
                            myETABSObject.SapModel.LoadCases.Buckling.GetParameters(name, ref number, ref minStiffness);

                            ls = new List<SAP.SAPLoadPattern>();
                            lfs = new List<double>();
                            for (int j = 0; j < tp.Length; j++)
                                if (tp[j] != null)
                                {
                                    ls.Add(mData.mLoadPatterns.getByName(tp[j]));
                                    lfs.Add(sfs[j]);
                                }
                            // The initial case is looked up with no type cast, so a buckling case
                            // can start from a case of any kind, or from null.
                            SAP.SAPLoadCaseBuckling lcb = new SAP.SAPLoadCaseBuckling(name, ls, lfs, number, minStiffness, initial == null ? null : mData.mLoadCases.getByName(initial));
                            lcb.ID = mData.mLoadCases.findLowestAvailableID(1);
                            lcb.Status = status;
                            mData.mLoadCases.Add(lcb);
                        }
                        else if (lct == eLoadCaseType.Modal)
                        {
                            // An FEA value of 2 is taken to mean a Ritz modal case; any other
                            // value reads the case as Eigen.
                            if (FEA == 2)
                            {
                                double[] scaleFactors = new double[0];
                                int[] eigens = new int[0];
                                string Initial = "";
                                int nLoadsApplied = 0;
                                int nModes = 0;

                                // In the Ritz GetLoads call the arrays come in a different order:
                                // tp receives the load types, lps the load names, eigens the
                                // counts per load and scaleFactors the factors.
                                myETABSObject.SapModel.LoadCases.ModalRitz.GetLoads(name, ref n, ref tp, ref lps, ref eigens, ref scaleFactors);
                                myETABSObject.SapModel.LoadCases.ModalRitz.GetInitialCase(name, ref Initial);
                                // nLoadsApplied and nModes are passed to the Ritz case constructor
                                // just as the API returns them.
                                myETABSObject.SapModel.LoadCases.ModalRitz.GetNumberModes(name, ref nLoadsApplied, ref nModes);
                                List<SAP.SAPModalCaseAppliedLoad> list = new List<SAP.SAPModalCaseAppliedLoad>();
                                // This loop uses n from GetLoads, so it relies on tp, lps, eigens
                                // and scaleFactors each having at least n entries.
                                for (int j = 0; j < n; j++)
                                {
                                    SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE type = SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel;
                                    // If the type text does not parse, TryParse sets type to the
                                    // enum's default value. That value is not the Accel set just
                                    // above.
                                    Enum.TryParse(tp[j], out type);
                                    string id = "";
                                    SAP.SAPResponseAnalysisAppliedLoad.DIRECTION direction = SAP.SAPResponseAnalysisAppliedLoad.DIRECTION.U1;
                                    // Accel loads turn the load name into an axis direction
                                    // through ReadAxisNotation, and Load entries keep the name as
                                    // id. Any other type keeps direction U1 and an empty id.
                                    if (type == SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel)
                                        direction = SAP.SAPResponseAnalysisAppliedLoad.ReadAxisNotation(lps[j]);
                                    else if (type == SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load)
                                        id = lps[j];
                                    // Ritz entries always have the replace flag set to true and
                                    // carry the eigen count for each load from the API.
                                    list.Add(new SAP.SAPModalCaseAppliedLoad(type, direction, id, eigens[j], true, scaleFactors[j]));
                                }
                                // The initial case is looked up with no type cast. A null name
                                // gives a null initial case.
                                SAP.SAPLoadCaseModalRitz EL = new SAP.SAPLoadCaseModalRitz(name, nLoadsApplied, nModes, Initial == null ? null : mData.mLoadCases.getByName(Initial), list);
                                EL.ID = mData.mLoadCases.findLowestAvailableID(1);
                                EL.Status = status;
                                mData.mLoadCases.Add(EL);
                            }
                            else
                            {
                                // The Eigen branch reads a replace flag for each load instead of
                                // eigen counts.
                                double[] scaleFactors = new double[0];
                                bool[] replaces = new bool[0];
                                string Initial = "";
                                double eigenshift = 0, cutoffFrequency = 0, convergenceTolerance = 0;
                                int eigensAllowed = 0, nLoadsApplied = 0, nModes = 0;

                                // Here too tp gets the load types and lps the names. replaces
                                // gives one flag per load, which is kept on that load's entry.
                                myETABSObject.SapModel.LoadCases.ModalEigen.GetLoads(name, ref n, ref tp, ref lps, ref scaleFactors, ref replaces);
                                myETABSObject.SapModel.LoadCases.ModalEigen.GetInitialCase(name, ref Initial);
                                // eigensAllowed comes back as an integer flag and is turned into a
                                // bool when the case is built.
                                myETABSObject.SapModel.LoadCases.ModalEigen.GetParameters(name, ref eigenshift, ref cutoffFrequency, ref convergenceTolerance, ref eigensAllowed);
                                myETABSObject.SapModel.LoadCases.ModalEigen.GetNumberModes(name, ref nLoadsApplied, ref nModes);
                                List<SAP.SAPModalCaseAppliedLoad> list = new List<SAP.SAPModalCaseAppliedLoad>();
                                // Every Eigen entry is given an eigen count of 0, because Eigen
                                // loads have none. Its replace flag and scale factor come from the
                                // API arrays.
                                for (int j = 0; j < n; j++)
                                {
                                    SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE type = SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel;
                                    Enum.TryParse(tp[j], out type);
                                    string id = "";
                                    SAP.SAPResponseAnalysisAppliedLoad.DIRECTION direction = SAP.SAPResponseAnalysisAppliedLoad.DIRECTION.U1;
                                    if (type == SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Accel)
                                        direction = SAP.SAPResponseAnalysisAppliedLoad.ReadAxisNotation(lps[j]);
                                    else if (type == SAP.SAPResponseAnalysisAppliedLoad.SAPAPPLIEDLOADTYPE.Load)
                                        id = lps[j];
                                    list.Add(new SAP.SAPModalCaseAppliedLoad(type, direction, id, 0, replaces[j], scaleFactors[j]));
                                }
                                // eigensAllowed becomes false only when it is exactly 0. Any other
                                // value, such as 1 or -1, gives true.
                                SAP.SAPLoadCaseModalEigen EL = new SAP.SAPLoadCaseModalEigen(name, nLoadsApplied, nModes, eigenshift, cutoffFrequency, convergenceTolerance, eigensAllowed == 0 ? false : true, Initial == null ? null : mData.mLoadCases.getByName(Initial),  list);
                                EL.ID = mData.mLoadCases.findLowestAvailableID(1);
                                EL.Status = status;
                                mData.mLoadCases.Add(EL);
                            }
                        }
                        else if (lct == eLoadCaseType.ResponseSpectrum)
                        {
                            // The API fills these through ref. tp is reused below as the
                            // coordinate system array of the response spectrum loads.
                            string[] functions = new string[0], directions = new string[0];
                            double[] scaleFactors = new double[0], angles = new double[0];
                            string modalCase = "";
                            int comboType = 1, comboMethod = 1;
                            // Defaults for the combination settings. The damping ratio of 5 /
                            // 100.0 evaluates to 0.05, and it is kept only if GetDampConstant does
                            // not overwrite it.
                            double fact = 1, td = 0, f1 = 1, f2 = 0, period = 60, dampRatio = 5 / 100.0;
                            // directions, functions, scaleFactors, tp and angles come back as
                            // parallel arrays of length n.
                            myETABSObject.SapModel.LoadCases.ResponseSpectrum.GetLoads(name, ref n, ref directions, ref functions, ref scaleFactors, ref tp, ref angles);
                            myETABSObject.SapModel.LoadCases.ResponseSpectrum.GetModalCase(name, ref modalCase);
                            myETABSObject.SapModel.LoadCases.ResponseSpectrum.GetModalComb(name, ref comboType, ref f1, ref f2, ref period);
                            myETABSObject.SapModel.LoadCases.ResponseSpectrum.GetDampConstant(name, ref dampRatio);
                            myETABSObject.SapModel.LoadCases.ResponseSpectrum.GetDirComb(name, ref comboMethod, ref fact);
                            myETABSObject.SapModel.LoadCases.ResponseSpectrum.GetEccentricity(name, ref td);

                            // comboType - 1 and comboMethod - 1 move the API's 1-based codes onto
                            // 0-based enums. A comboType of 1 becomes ModalCombType value 0.
                            SAP.SAPResponseSpectrumModalCombOptions rscomb = new SAP.SAPResponseSpectrumModalCombOptions((SAP.SAPResponseSpectrumModalCombOptions.ModalCombType)(comboType - 1), f1, f2, period,(SAP.SAPResponseSpectrumModalCombOptions.DirectionalCombination)(comboMethod - 1), fact);
                            List<SAP.SAPResponseSpectrumAppliedLoad> loads = new List<SAP.SAPResponseSpectrumAppliedLoad>();
                            // Each applied load pairs a direction, a spectrum function, a scale
                            // factor and an angle taken from the same index jj.
                            for (int jj = 0; jj < n; jj++)
                            {
                                SAP.SAPResponseAnalysisAppliedLoad.DIRECTION dir;
                                // If the text does not parse, dir is left at the enum's default
                                // value.
                                Enum.TryParse(directions[jj], out dir);
                                // A function name not found in mResponseSpectra gives an empty id
                                // rather than an exception.
                                StructLoads.ResponseSpectra rs = mData.mResponseSpectra.getByName(functions[jj]);
                                string id1 = rs == null ? "" : rs.Name;
                                loads.Add(new SAP.SAPResponseSpectrumAppliedLoad(id1, scaleFactors[jj], angles[jj], dir));
                            }
                            SAP.SAPLoadCaseModal modal = null;
                            // The modal case is used only if it is stored and is a
                            // SAPLoadCaseModal. Any other type comes out of the 'as' cast as null.
                            if (modalCase != null)
                                modal = mData.mLoadCases.getByName(modalCase) as SAP.SAPLoadCaseModal;
                            // td is the eccentricity read from GetEccentricity and is passed
                            // straight into the case.
                            SAP.SAPLoadCaseResponseSpectrum rslc = new SAP.SAPLoadCaseResponseSpectrum(name, rscomb, modal, loads, td, dampRatio);
                            rslc.ID = mData.mLoadCases.findLowestAvailableID(1);
                            rslc.Status = status;
                            mData.mLoadCases.Add(rslc);
                        }

                    }
                    catch
                    {
                        //ignore
                    }
                    
                }
            }
            // Reached even when the name query fails or every case throws, so true does not mean
            // any case was read.
            return true;
        }
        /// <summary>
        /// Reads every response combination in two passes. The first pass makes sure a combination
        /// object exists for each name, so the second pass can fill in cases and nested
        /// combinations in any order. Each combination refers to its members by ID, and createIndex
        /// runs once at the end.
        /// </summary>
        private bool readLoadCombos(StructureModel.ScaleFactors sf, StructObj.STATUS status)
        {
            string[] ss = new string[1];
            int count = 0;
            string name = "";
            // If the name list cannot be read, both passes are skipped and only createIndex runs.
            if (myETABSObject.SapModel.RespCombo.GetNameList(ref count, ref ss) == 0)
            {
                // establishByName is called for every name before any member list is read, so a
                // combination that refers to one later in the list can still find it.
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    mData.mLoadCombinations.establishByName(name);
                }
                // The second pass looks each combination up again and fills in its contents.
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    StructLoads.StructLoadCaseCombination sc = mData.mLoadCombinations.getByName(name);
                    // A name that establishByName did not leave in the collection is skipped
                    // quietly.
                    if (sc == null)
                        continue;
                    int type = 0;
                    string note = "";
                    // type and note are read before the case list, and are stored only if
                    // GetCaseList succeeds.
                    myETABSObject.SapModel.RespCombo.GetTypeOAPI(name, ref type);
                    myETABSObject.SapModel.RespCombo.GetNote(name, ref note);
                    int lComboIndex = 0;
                    eCNameType[] cnt = new eCNameType[1];
                    string[] names = new string[1];
                    double[] sfs = new double[1];
                    // cnt says whether each entry in names is a load case or another combination.
                    // sfs holds the factor for each entry.
                    if (myETABSObject.SapModel.RespCombo.GetCaseList(name, ref lComboIndex, ref cnt, ref names,  ref sfs) == 0)
                    {
                        List <SAP.SAPLoadCase> ls = new List<SAP.SAPLoadCase>();
                        List<double> lfs = new List<double>();
                        List<StructLoads.StructLoadCaseCombination> lsc = new List<StructLoads.StructLoadCaseCombination>();
                        List<double> lsf = new List<double>();
                        // Cases and combinations are kept in two pairs of parallel lists, so that
                        // an entry and its factor keep the same index.
                        for (int j = 0; j < cnt.Length; j++)
                        {
                            string nm = names[j];
                            // Any entry type other than LoadCase is treated as a combination.
                            if (cnt[j] == eCNameType.LoadCase)
                            {
                                // The load case must already be stored. readLoadCases has to run
                                // before this method for the lookups to succeed.
                                SAP.SAPLoadCase olc = mData.mLoadCases.getByName(nm);
                                if (olc != null)
                                {
                                    ls.Add(olc);
                                    lfs.Add(sfs[j]);
                                }
                                else
                                {
                                    // Unknown names are reported through valleBex.printMessage and
                                    // left out, together with their factors, so the lists stay
                                    // aligned.
                                    valleBex.printMessage("Load Combination " + name + " contains unrecognised lc " + nm);
                                }

                            }
                            else
                            {
                                // Nested combinations are found through the objects made in the
                                // first pass.
                                StructLoads.StructLoadCaseCombination scb = mData.mLoadCombinations.getByName(nm);
                                if (scb != null)
                                {
                                    lsc.Add(scb);
                                    lsf.Add(sfs[j]);
                                }
                                else
                                {
                                    // An unknown nested combination is reported the same way and
                                    // left out.
                                    valleBex.printMessage("Load Combination " + name + " contains unrecognised combo " + nm);
                                }
                            }

                        }
            
                        // Members are stored as IDs, not as object references. For cases with IDs
                        // 3 and 7, mCases becomes [3, 7], and mFactorsCases keeps the factors in
                        // the same order.
                        sc.mCases = ls.ConvertAll<int>(x => x.ID );
                        sc.mFactorsCases = lfs;
                        sc.mCombos = lsc.ConvertAll<int>(x => x.ID );
                        sc.mFactorsCombos = lsf;
                        // The API's integer type is cast straight to the combination Type enum, so
                        // the two must use the same numbers.
                        sc.mType = (StructLoads.StructLoadCaseCombination.Type)type;
                        sc.mNote = note;
                        sc.Status = status;
                    }
                }
            }
            // createIndex runs after every combination has been changed, including when nothing
            // was read.
            mData.mLoadCombinations.createIndex();
            return true;
        }
        /// <summary>
        /// Reads point, area-uniform, frame-distributed, frame-point and frame-temperature loads,
        /// each for every object in the group named by StringResources.Get. Forces and lengths are
        /// converted with the factors in sf, and each load is added to mData.mLoads.
        /// </summary>
        private bool readLoads(StructureModel.ScaleFactors sf, StructObj.STATUS status)
        {
            string[] ss = new string[1];
            int count = 0;
            string name = "";
            // All API calls below share the same ss, PatName, CoordSys, Dir and F1 arrays and the
            // same count, which each call resizes and overwrites through ref.
            var model = myETABSObject.SapModel;

            // One-slot arrays are enough, because the API replaces them with arrays of the right
            // size.
            string[] PatName = new string[1], CoordSys = new string[1];
            int[] num = new int[1], Dir = new int[1];
            double[] F1 = new double[1], F2 = new double[1], F3 = new double[1], M1 = new double[1], M2 = new double[1], M3 = new double[1];
            // LastLoadId carries the last assigned ID into the next search, so each
            // findLowestAvailableID call starts where the previous one ended instead of at 1.
            int LastLoadId = 1;
            // This cache is shared by every load type in this method, so each pattern name is
            // looked up in mLoadPatterns only once.
            Dictionary<string, SAPLoadPattern> dpats = new Dictionary<string, SAPLoadPattern>();
            //Point Load
            if (model.PointObj.GetLoadForce(StringResources.Get(149759), ref count, ref ss, ref PatName, ref num, ref CoordSys, ref F1, ref F2, ref F3, ref M1, ref M2, ref M3, eItemType.Group) == 0)
            {
                // Each index i is one load record. The name in ss is the joint, and PatName holds
                // the pattern of that record.
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    // orp may be null for an unknown pattern name. Its ID is read on the next
                    // lines.
                    SAPLoadPattern orp = getPattern((string)PatName.GetValue(i), dpats);
                    // The joint is found by the name the API returned for the load record.
                    var an = mData.mJoints.getByName(name);
                    // Forces are scaled by Factor3 and moments by Factor1. With Factor3 = 2, a
                    // force of (1, 0, -5) is stored as (2, 0, -10).
                    StructLoads.StructLoadNode pl = new StructLoads.StructLoadNode(orp.ID, an.ID, sf.Factor3 * new Rhino.Geometry.Vector3d((double)F1.GetValue(i), (double)F2.GetValue(i), (double)F3.GetValue(i)), sf.Factor1 * new Rhino.Geometry.Vector3d((double)M1.GetValue(i), (double)M2.GetValue(i), (double)M3.GetValue(i)));
                    // The chained assignment sets the load's ID and moves LastLoadId forward in a
                    // single step.
                    LastLoadId = pl.ID = mData.mLoads.findLowestAvailableID(LastLoadId);
                    mData.mLoads.Add(pl);
                }
            }
            //Area Loads
            if (model.AreaObj.GetLoadUniform(StringResources.Get(149749), ref count, ref ss, ref PatName, ref CoordSys, ref Dir, ref F1, eItemType.Group) == 0)
            {
                // An area load is a force per length squared, so it is divided by Factor1 twice.
                // With Factor3 = 1000 and Factor1 = 10, fact = 1000 / 10 / 10 = 10, and a value of
                // 2 is stored as 20.
                double fact = sf.Factor3 / sf.Factor1 / sf.Factor1;
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    SAPLoadPattern orp = getPattern((string)PatName.GetValue(i), dpats);
                    SAP.SAPArea sa = mData.mSAPAreas.getByName(name);
                    // The API's direction code decides the axis, the local or global reference,
                    // the projection and the sign, in the if chain below.
                    int dir = (int)Dir.GetValue(i);
                    StructLoads.AxisReference ax = StructLoads.AxisReference.GLOBAL;
                    int d;
                    switch(dir)
                    {
                        case 1:
                            d = (int)CARTAXIS.X;
                            break;
                        case 2:
                            d = (int)CARTAXIS.Y;
                            break;
                        default:
                            d = (int)CARTAXIS.Z;
                            break;
                    }
                    CARTAXIS ca = (CARTAXIS)d;
                    double multiplier = 1;
                    bool proj = false;
                    string coord = (string)CoordSys.GetValue(i);
                    // Codes 1 to 3 are local axes; codes 4 to 6 are global axes, since ax stays
                    // GLOBAL for them.
                    if (dir == 1)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        ca = CARTAXIS.X;
                    }
                    else if (dir == 2)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        ca = CARTAXIS.Y;
                    }
                    else if (dir == 3)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        ca = CARTAXIS.Z;
                    }
                    else if (dir == 4)
                    {
                        ca = CARTAXIS.X;
                    }
                    else if (dir == 5)
                    {
                        ca = CARTAXIS.Y;
                    }
                    else if (dir == 6)
                    {
                        ca = CARTAXIS.Z;
                    }
                    else if (dir == 7)
                    {
                        // Codes 7 to 9 are global axes with projection switched on.
                        ca = CARTAXIS.X;
                        proj = true;
                    }
                    else if (dir == 8)
                    {
                        ca = CARTAXIS.Y;
                        proj = true;
                    }
                    else if (dir == 9)
                    {
                        ca = CARTAXIS.Z;
                        proj = true;
                    }
                    else if (dir == 10)
                    {
                        // Code 10 becomes global Z with the value negated: an input of 2 gives -2
                        // times fact.
                        ca = CARTAXIS.Z;
                        multiplier = -1;
                    }
                    else
                    {
                        // Every other code, such as 11, becomes projected global Z with the sign
                        // flipped.
                        ca = CARTAXIS.Z;
                        multiplier = -1;
                        proj = true;
                    }
                    // The value is stored as fact × F1 × multiplier, on the area's ID and the
                    // pattern's ID.
                    SAP.SAPLoadAreaUniform pl = new SAP.SAPLoadAreaUniform(sa.ID, orp.ID, fact * (double)F1.GetValue(i) * multiplier, ax, proj,ca);
                    LastLoadId = pl.ID = mData.mLoads.findLowestAvailableID(LastLoadId);
                    mData.mLoads.Add(pl);
                }
            }
            //Frame Loads
            int[] MyType = new int[0];
            double[] D1 = new double[0], D2 = new double[0], RD1 = new double[0], RD2 = new double[0];
            // The same arrays are reused. RD1 and RD2 are relative start and end positions, D1 and
            // D2 absolute ones, and F1 and F2 the start and end values.
            if (model.FrameObj.GetLoadDistributed(StringResources.Get(149749), ref count, ref ss, ref PatName, ref MyType, ref CoordSys, ref Dir, ref RD1, ref RD2, ref D1, ref D2, ref F1, ref F2, eItemType.Group) == 0)
            {
                // A distributed load along a frame is a force per length, so fact is Factor3 /
                // Factor1. With Factor3 = 1000 and Factor1 = 10, fact = 100.
                double fact = sf.Factor3 / sf.Factor1;
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    SAPLoadPattern orp = getPattern((string)PatName.GetValue(i), dpats);
                    SAPFrame sa = mData.mFrames.getByName(name);
                    int dir = (int)Dir.GetValue(i);
                    bool proj = false;
                    StructLoads.AxisReference ax = StructLoads.AxisReference.GLOBAL;
                    string coord = (string)CoordSys.GetValue(i);
                    DIRECTION direct = DIRECTION.X;
                    double mult = 1;
                    // valueType is used below to choose between the single-letter and the doubled
                    // direction members.
                    int valueType = (int)MyType.GetValue(i);
                    
                    // Codes 1 to 6 and 10 match the area mapping. The else branch handles the
                    // projected codes 7, 8, 9 and 11.
                    if (dir == 1)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        direct = DIRECTION.X;
                    }
                    else if (dir == 2)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        direct = DIRECTION.Y;
                    }
                    else if (dir == 3)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        direct = DIRECTION.Z;
                    }
                    else if (dir == 4)
                    {
                        direct = DIRECTION.X;
                    }
                    else if (dir == 5)
                    {
                        direct = DIRECTION.Y;
                    }
                    else if (dir == 6)
                    {
                        direct = DIRECTION.Z;
                    }
                    else if (dir == 10)
                    {
                        direct = DIRECTION.Z;
                        mult = -1;
                    }
                    else
                    {
                        // Every code that reaches this branch is projected. A code that matches
                        // none of 7, 8, 9 or 11 keeps direction X and a sign of +1.
                        proj = true;
                        if (dir == 7)
                        {
                            direct = DIRECTION.X;
                        }
                        else if (dir == 8)
                        {
                            direct = DIRECTION.Y;
                        }
                        else if (dir == 9)
                        {
                            direct = DIRECTION.Z;
                        }
                        else if (dir == 11)
                        {
                            direct = DIRECTION.Z;
                            mult = -1;
                        }
                    }

                    // A value type of 2, which the CSi API uses for moments, switches the
                    // direction to XX, YY or ZZ.
                    if (valueType == 2)
                    {
                        if (direct == DIRECTION.X)
                            direct = DIRECTION.XX;
                        else if (direct == DIRECTION.Y)
                            direct = DIRECTION.YY;
                        else if (direct == DIRECTION.Z)
                            direct = DIRECTION.ZZ;
                    }
                    // sl is declared through the base StructLoad type so that either of the two
                    // load classes below can be stored.
                    StructLoads.StructLoad sl = null;
                    // GetValue returns object, so each value is unboxed to double.
                    double di = (double)D1.GetValue(i), df = (double)D2.GetValue(i), rdi = (double)RD1.GetValue(i), rdf = (double)RD2.GetValue(i), vi = (double)F1.GetValue(i), vf = (double)F2.GetValue(i);
                    // A load running from relative 0 to relative 1 with equal end values (within
                    // 1e-5) is stored as a uniform load. With RD1 = 0, RD2 = 1 and F1 = F2 = 3,
                    // the result is a StructLoadBeamUDL of fact × 3. Any other load becomes a
                    // GGBridgetrax built from absolute distances scaled by Factor1 and from both
                    // end values.
                    if (rdi < Math.Pow(10, -9) && Math.Abs(rdf - 1) < Math.Pow(10, -9) && Math.Abs(vi - vf) < Math.Pow(10, -5))
                        sl = new StructLoads.StructLoadBeamUDL(sa.ID, orp, ax, proj, direct, fact *vi * mult);
                    else
                        sl = new Extension.GGBridgetrax(orp.ID, sa.ID, ax, proj, direct, di * sf.Factor1, fact * vi * mult, df * sf.Factor1, fact * vf * mult);
                    LastLoadId = sl.ID = mData.mLoads.findLowestAvailableID(LastLoadId);
                    mData.mLoads.Add(sl);
                }
            }
            // Frame point loads reuse RD1, D1 and F1 for the relative position, the absolute
            // distance and the value.
            if (model.FrameObj.GetLoadPoint(StringResources.Get(149749), ref count, ref ss, ref PatName, ref MyType, ref CoordSys, ref Dir, ref RD1, ref D1, ref F1, eItemType.Group) == 0)
            {
                // A point load is a plain force, so only Factor3 is applied to the value.
                double fact = sf.Factor3;
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    SAPLoadPattern orp = getPattern((string)PatName.GetValue(i), dpats);
                    SAPFrame sa = mData.mFrames.getByName(name);
                    int dir = (int)Dir.GetValue(i);
                    bool proj = false;
                    StructLoads.AxisReference ax = StructLoads.AxisReference.GLOBAL;
                    string coord = (string)CoordSys.GetValue(i);
                    DIRECTION direct = DIRECTION.X;
                    int valueType = (int)MyType.GetValue(i);
                    double mult = 1;
                    if (dir == 1)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        direct = DIRECTION.X;
                    }
                    else if (dir == 2)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        direct = DIRECTION.Y;
                    }
                    else if (dir == 3)
                    {
                        ax = StructLoads.AxisReference.LOCAL;
                        direct = DIRECTION.Z;
                    }
                    else if (dir == 4)
                    {
                        direct = DIRECTION.X;
                    }
                    else if (dir == 5)
                    {
                        direct = DIRECTION.Y;
                    }
                    else if (dir == 6)
                    {
                        direct = DIRECTION.Z;
                    }
                    else if (dir == 10)
                    {
                        direct = DIRECTION.Z;
                        mult = -1;
                    }
                    else
                    {
                        // Every remaining code is projected. Codes other than 7 or 8, including
                        // 11, become Z here with the sign left at +1.
                        proj = true;
                        if (dir == 7)
                        {
                            direct = DIRECTION.X;
                        }
                        else if (dir == 8)
                        {
                            direct = DIRECTION.Y;
                        }
                        else
                        {
                            direct = DIRECTION.Z;
                        }
                    }
                    // As with distributed loads, value type 2 switches to the doubled direction
                    // members.
                    if (valueType == 2)
                    {
                        if (direct == DIRECTION.X)
                            direct = DIRECTION.XX;
                        else if (direct == DIRECTION.Y)
                            direct = DIRECTION.YY;
                        else if (direct == DIRECTION.Z)
                            direct = DIRECTION.ZZ;
                    }
                    // dist is the absolute distance, which is scaled by Factor1 on the next line.
                    double dist = (double)D1.GetValue(i), vf = (double)F1.GetValue(i);

                    // The constructor receives the pattern ID first and then the frame ID, the
                    // same order as the distributed and temperature loads.
                    StructLoads.StructLoadBeamPoint bl = new StructLoads.StructLoadBeamPoint(orp.ID, sa.ID, ax, proj, direct, dist * sf.Factor1, fact * vf * mult);
                    LastLoadId = bl.ID = mData.mLoads.findLowestAvailableID(LastLoadId);
                    mData.mLoads.Add(bl);
                }
            }
            string[] DirType = new string[0];
            // For temperature loads, MyType gives the temperature type, F1 the value and DirType
            // an extra string for each record.
            if (model.FrameObj.GetLoadTemperature(StringResources.Get(149749), ref count, ref ss, ref PatName, ref MyType, ref F1, ref DirType, eItemType.Group) == 0)
            {
                for (int i = 0; i < count; i++)
                {
                    name = (ss.GetValue(i) as string);
                    SAPLoadPattern orp = getPattern((string)PatName.GetValue(i), dpats);
                    SAPFrame sa = mData.mFrames.getByName(name);
                    double f1 = (double)F1.GetValue(i);
                    // Type 1 maps to TEMP, type 2 to GRAD2, and any other value, including 0, to
                    // GRAD3.
                    int lt = (int)MyType.GetValue(i);
                    int lf;
                    switch (lt)
                    {
                        case 1:
                            lf = (int)StructLoads.StructLoadBeamTemp.TYPE.TEMP;
                            break;
                        case 2:
                            lf = (int)StructLoads.StructLoadBeamTemp.TYPE.GRAD2;
                            break;
                        default:
                            lf = (int)StructLoads.StructLoadBeamTemp.TYPE.GRAD3;
                            break;
                    }
                    StructLoads.StructLoadBeamTemp.TYPE v = (StructLoads.StructLoadBeamTemp.TYPE)lf;
                    // The temperature value is stored as read, with no scale factor from sf
                    // applied.
                    StructLoads.StructLoadBeamTemp bl = new StructLoads.StructLoadBeamTemp(orp.ID, sa.ID, f1, v);
                    LastLoadId = bl.ID = mData.mLoads.findLowestAvailableID(LastLoadId);
                    mData.mLoads.Add(bl);
                }
            }
            // Returns true even when none of the five API calls succeeds.
            return true;
        }
        /// <summary>
        /// Returns the load pattern with the given name and caches it in Dict. A null result from
        /// getByName is cached as well, so a missing name is looked up only once.
        /// </summary>
        private SAPLoadPattern getPattern(string a , Dictionary<string, SAPLoadPattern> Dict)
        {
            SAPLoadPattern orp;
            if (Dict.TryGetValue(a, out orp))
                return orp;
            SAPLoadPattern ret = mData.mLoadPatterns.getByName(a);
            // The indexer adds the entry or overwrites it, and the entry is new here because the
            // TryGetValue check above failed.
            Dict[a] = ret;
            return ret;
        }
    }
}
