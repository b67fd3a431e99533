/*
 * Pulls design-check summaries out of a running model through the CSiAPIv1 interface and packs
 * them into result-set objects. Each frame extractor walks its id list and looks the frame up in
 * the model's frame data. It asks the matching design interface (concrete, cold-formed or steel)
 * for that frame's summary by name. Only frames whose call returns 0 are kept; the rest are
 * printed as messages. The concrete extractors gather parallel per-frame lists and hand them to a
 * result-set constructor at the end, while the cold-formed and steel extractors fill their result
 * set as they go and track the highest and lowest ratio; a separate extractor reads a named
 * database table for chosen cases and turns each row into a key-to-value dictionary.
 */
using CSiAPIv1;
using ZenviNia.Structure.SAP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.Results
{
    /// <summary>
    /// Reads concrete column design summaries for every id and builds one column summary set,
    /// keeping a value per result station for each frame.
    /// </summary>
    public class SAPResultsExtractConcColumnUtilisationSummarySet : ResultsExtract
    {
        public SAPResultsExtractConcColumnUtilisationSummarySet() { }
        public SAPResultsExtractConcColumnUtilisationSummarySet(List<int> ids, StructureAnalysisModel model) : base(ids, model) {  }

        internal override object extractResults(cSapModel m, string l, string a)
        {
            // These one-element arrays are only starting buffers: they are passed by ref, so the
            // design call can hand back arrays of any length, and the same variables are reused
            // for every frame in the loop.
            int NumberResults = 1;
            //Frame object names.
            string[] Obj = new string[1];
            //Check or design option of each result.
            int[] MyOption = new int[1];
            //Location along the object where the results are reported.
            double[] ObjSta = new double[1] { 0 };
            //Longitudinal reinforcing area.
            double[] PMMArea = new double[1] { 0 };
            //PMM interaction ratio.
            double[] PMMRatio = new double[1] { 0 };
            //controlling combo name for PMM interaction
            string[] PMMCombo = new string[1];
            //major axis shear area req
            double[] AVMajor = new double[1] { 0 };
            //shear combo for major
            string[] VMajorCombo = new string[1];
            //minor axis shear area req
            double[] AVMinor = new double[1] { 0 };
            //shear combo for minor
            string[] VMinorCombo = new string[1];
            //Summary error messages.
            string[] ErrorSummary = new string[1];
            //Summary warning messages.
            string[] WarningSummary = new string[1];

            // The lists below are kept in step: entry k of each belongs to the frame
            // sectionids[k], because all of them are appended together and only when a frame's
            // summary call succeeds.
            List<int> myOptions = new List<int>();
            List<List<double>> locations = new List<List<double>>(); // elms[elm],[j]
            List<List<string>> pmmcombos = new List<List<string>>(); // elms[elm],[j])
            List<List<double>> pmmareas = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> pmmratios = new List<List<double>>(); // elms[elm],[j])
            List<List<string>> vmajorcombos = new List<List<string>>(); // elms[elm],[j]
            List<List<double>> avmajors = new List<List<double>>(); // elms[elm],[j]
            List<List<string>> vminorcombos = new List<List<string>>(); // elms[elm],[j]
            List<List<double>> avminors = new List<List<double>>(); // elms[elm],[j]
            List<List<string>> errorsummaries = new List<List<string>>(); // elms[elm],[j])
            List<List<string>> warningsummaries = new List<List<string>>(); // elms[elm],[j]
            List<int> sectionids = new List<int>();
            List<string> designsections = new List<string>();
            for (int i = 0; i < ids.Count; i++)
            {
                // Called before every frame's query; its return value is not used here.
                m.DesignConcrete.GetResultsAvailable();
#pragma warning disable CS0618
                // mFrames is indexed by the id itself, and the frame's mName is the key the design
                // calls look up by; CS0618 is the obsolete-member warning, silenced around this
                // lookup and the summary call.
                ZenviNia.Structure.SAP.SAPFrame sf = mModel.mData.mFrames[ids[i]];
                // A return of 0 means the call succeeded; any other value skips the frame, so it
                // gets no entry in any list and the result set can hold fewer ids than were passed
                // in.
                if (m.DesignConcrete.GetSummaryResultsColumn(sf.mName, ref NumberResults, ref Obj, ref MyOption, ref ObjSta, ref PMMCombo, ref PMMArea, ref PMMRatio, ref VMajorCombo, ref AVMajor, ref VMinorCombo, ref AVMinor, ref ErrorSummary, ref WarningSummary) == 0)
#pragma warning restore CS0618
                {
                    sectionids.Add(ids[i]);
                    // Only the first option code is kept per frame, while every other field keeps
                    // all stations the call returned.
                    myOptions.Add(MyOption[0]);
                    // ToList copies the array as it stands now, so reusing the same ref variables
                    // for the next frame cannot change entries already stored.
                    locations.Add(ObjSta.ToList());
                    pmmcombos.Add(PMMCombo.ToList());
                    pmmareas.Add(PMMArea.ToList());
                    pmmratios.Add(PMMRatio.ToList());
                    vmajorcombos.Add(VMajorCombo.ToList());
                    avmajors.Add(AVMajor.ToList());
                    vminorcombos.Add(VMinorCombo.ToList());
                    avminors.Add(AVMinor.ToList());
                    errorsummaries.Add(ErrorSummary.ToList());
                    warningsummaries.Add(WarningSummary.ToList());
                    string secName = "";
                    // The return code of this lookup is ignored, so designsections still gets
                    // exactly one entry per kept frame and stays aligned with sectionids.
                    m.DesignConcrete.GetDesignSection(sf.mName, ref secName);
                    designsections.Add(secName);
                }
                else
                    valleBex.printMessage("unable to find results for " + sf.mName);
            }

            // The label and the "dimless" unit go to the base set with the kept ids and section
            // names; every other list is passed through as built.
            return new SAPResultsSetConcColumnUtilisationSummary(sectionids, designsections, "Concrete Column Utilisation Summary", "dimless", myOptions, locations, pmmcombos, pmmareas, pmmratios, vmajorcombos, avmajors, vminorcombos, avminors, errorsummaries, warningsummaries);
        }

        internal List<object> extractResultsList(cSapModel m, string l, string a)
        {
            return null;
        }
    }
    /// <summary>
    /// Holds concrete column summaries as parallel lists indexed like the base set's ids; each
    /// inner list has one value per result station of that frame.
    /// </summary>
    public class SAPResultsSetConcColumnUtilisationSummary : SAPResultsSetSectionUtilisationSummary
    {
        /// <summary>
        /// Members are numbered from 0 while the option codes from the design call start at 1,
        /// which is why the constructor subtracts one.
        /// </summary>
        public enum MyOption { Check, Design };
        public List<string> mMyOption;
        public List<List<double>> mLocation;
        public List<List<string>> mPMMCombo;
        public List<List<double>> mPMMArea;
        public List<List<double>> mPMMRatio;
        public List<List<string>> mVMajorCombo;
        public List<List<double>> mAVMajor;
        public List<List<string>> mVMinorCombo;
        public List<List<double>> mAVMinor;
        public List<List<string>> mErrorSummary;
        public List<List<string>> mWarningSummary;

        public SAPResultsSetConcColumnUtilisationSummary() : base() { }
        public SAPResultsSetConcColumnUtilisationSummary(List<int> ids, List<string> designSections, string result, string unit, List<int> myOption, List<List<double>> location, List<List<string>> pMMCombo, List<List<double>> pMMArea, List<List<double>> pMMRatio, List<List<string>> vMajorCombo, List<List<double>> aVMajor, List<List<string>> vMinorCombo, List<List<double>> aVMinor, List<List<string>> errors, List<List<string>> warnings) : base(ids, designSections,result, unit)
        {
            // Turns each option code into its enum name: code 1 becomes 0, giving "Check", and
            // code 2 gives "Design"; a code with no matching member, such as 3, comes out as its
            // number, "2".
            mMyOption = myOption.ConvertAll(x => ((MyOption)(x - 1)).ToString());
            // The lists are stored by reference, not copied, so later changes to the caller's
            // lists show up in this set.
            mLocation = location;
            mPMMCombo = pMMCombo;
            mPMMArea = pMMArea;
            mPMMRatio = pMMRatio;
            mVMajorCombo = vMajorCombo;
            mAVMajor = aVMajor;
            mVMinorCombo = vMinorCombo;
            mAVMinor = aVMinor;
            mErrorSummary = errors;
            mWarningSummary = warnings;

        }
    }
    /// <summary>
    /// Follows the column extractor's flow, but through the concrete beam summary call, which
    /// reports top, bottom, major shear and torsion results per station.
    /// </summary>
    public class SAPResultsExtractConcBeamUtilisationSummarySet : ResultsExtract
    {
        public SAPResultsExtractConcBeamUtilisationSummarySet() { }
        public SAPResultsExtractConcBeamUtilisationSummarySet(List<int> ids, StructureAnalysisModel model) : base(ids, model) {  }

        internal override object extractResults(cSapModel m, string l, string a)
        {
            int NumberResults = 1;
            //Frame object names.
            string[] Obj = new string[1];
            //Location along the object where the results are reported.
            double[] ObjSta = new double[1] { 0 };
            //Longitudinal reinforcing required at top.
            double[] Top = new double[1] { 0 };
            double[] TopReq = new double[1] { 0 };
            double[] TopMin = new double[1] { 0 };
            double[] TopProv = new double[1] { 0 };
            //Controlling combo name for top reinforcement
            string[] TopCombo = new string[1];
            //Longitudinal reinforcing required at bottom.
            double[] Bot = new double[1] { 0 };
            double[] BotReq = new double[1] { 0 };
            double[] BotMin = new double[1] { 0 };
            double[] BotProv = new double[1] { 0 };
            //Controlling combo name for bottom reinforcement
            string[] BotCombo = new string[1];
            //Shear reinforcing required for major axis shear.
            double[] VMajor = new double[1] { 0 };
            double[] VMajorReq = new double[1] { 0 };
            double[] VMajorMin = new double[1] { 0 };
            double[] VMajorProv = new double[1] { 0 };
            //Controlling combo name for major shear reinforcement result.
            string[] VmajorCombo = new string[1];
            //Controlling combo name for torsion longitudinal reinforcement result.
            string[] TLCombo = new string[1];
            //Area of longitudinal torsional reinforcing required.
            double[] TLArea = new double[1] { 0 };
            //Area of transverse torsional reinforcing required.
            double[] TTArea = new double[1] { 0 };
            //Controlling combo name for torsion transverse reinforcement result.
            string[] TTCombo = new string[1];
            //Summary error messages.
            string[] ErrorSummary = new string[1];
            //Summary warning messages.
            string[] WarningSummary = new string[1];

            List<List<double>> locations = new List<List<double>>(); // elms[elm],[j]
            List<List<string>> topCombos = new List<List<string>>(); // elms[elm],[j])
            List<List<double>> topAreas = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> topAreaReqs = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> topAreaMins = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> topAreaProvs = new List<List<double>>(); // elms[elm],[j])

            List<List<string>> botCombos = new List<List<string>>(); // elms[elm],[j])
            List<List<double>> botAreas = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> botAreaReqs = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> botAreaMins = new List<List<double>>(); // elms[elm],[j])
            List<List<double>> botAreaProvs = new List<List<double>>(); // elms[elm],[j])
            List<List<string>> vmajorCombos = new List<List<string>>(); // elms[elm],[j]
            List<List<double>> vmajorAreas = new List<List<double>>(); // elms[elm],[j]
            List<List<double>> vmajorAreaReqs = new List<List<double>>(); // elms[elm],[j]
            List<List<double>> vmajorAreaMins = new List<List<double>>(); // elms[elm],[j]
            List<List<double>> vmajorAreaProvs = new List<List<double>>(); // elms[elm],[j]
            List<List<string>> tlCombos = new List<List<string>>(); // elms[elm],[j]
            List<List<double>> tlAreas = new List<List<double>>(); // elms[elm],[j])
            List<List<string>> ttCombos = new List<List<string>>(); // elms[elm],[j]
            List<List<double>> ttAreas = new List<List<double>>(); // elms[elm],[j])

            List<List<string>> errorsummaries = new List<List<string>>(); // elms[elm],[j])
            List<List<string>> warningsummaries = new List<List<string>>(); // elms[elm],[j]
            List<int> sectionids = new List<int>();
            List<string> designsections = new List<string>();
            for (int i = 0; i < ids.Count; i++)
            {
                m.DesignConcrete.GetResultsAvailable();
#pragma warning disable CS0618
                ZenviNia.Structure.SAP.SAPFrame sf = mModel.mData.mFrames[ids[i]];
                // Combo and value arrays alternate in the argument list, combo name first; a
                // nonzero return drops the frame from every list and prints its name instead.
                if (m.DesignConcrete.GetSummaryResultsBeam(sf.mName, ref NumberResults, ref Obj, ref ObjSta, ref TopCombo, ref Top, ref BotCombo, ref Bot, ref VmajorCombo, ref VMajor, ref TLCombo, ref TLArea, ref TTCombo, ref TTArea, ref ErrorSummary, ref WarningSummary) == 0)
#pragma warning restore CS0618
                {
                    // Every list is appended in this one block, so index k in any of them refers
                    // to the frame sectionids[k].
                    sectionids.Add(ids[i]);
                    // Each ToList makes an independent copy, so the next frame's call cannot alter
                    // what is stored here.
                    locations.Add(ObjSta.ToList());
                    topCombos.Add(TopCombo.ToList());
                    topAreas.Add(Top.ToList());
                    topAreaReqs.Add(TopReq.ToList());
                    topAreaMins.Add(TopMin.ToList());
                    topAreaProvs.Add(TopProv.ToList());
                    botCombos.Add(BotCombo.ToList());
                    botAreas.Add(Bot.ToList());
                    botAreaReqs.Add(BotReq.ToList());
                    botAreaMins.Add(BotMin.ToList());
                    botAreaProvs.Add(BotProv.ToList());
                    vmajorCombos.Add(VmajorCombo.ToList());
                    vmajorAreas.Add(VMajor.ToList());
                    vmajorAreaReqs.Add(VMajorReq.ToList());
                    vmajorAreaMins.Add(VMajorMin.ToList());
                    vmajorAreaProvs.Add(VMajorProv.ToList());
                    tlCombos.Add(TLCombo.ToList());
                    tlAreas.Add(TLArea.ToList());
                    ttCombos.Add(TTCombo.ToList());
                    ttAreas.Add(TTArea.ToList());
                    errorsummaries.Add(ErrorSummary.ToList());
                    warningsummaries.Add(WarningSummary.ToList());
                    string secName = "";
                    // As for columns, the return code is ignored, keeping designsections in step
                    // with sectionids.
                    m.DesignConcrete.GetDesignSection(sf.mName, ref secName);
                    designsections.Add(secName);
                }
                else
                    valleBex.printMessage("unable to find results for " + sf.mName);
            }
            // The label and "dimless" unit go to the base set; the lists are passed in the same
            // order as the constructor's parameters, so a reordering here would silently swap
            // fields.
            return new SAPResultsSetConcBeamUtilisationSummary(sectionids, designsections, "Concrete Beam Utilisation Summary", "dimless", locations, topCombos, topAreas, topAreaReqs, topAreaMins, topAreaProvs, botCombos, botAreas, botAreaReqs, botAreaMins, botAreaProvs, vmajorCombos, vmajorAreas, vmajorAreaReqs, vmajorAreaMins, vmajorAreaProvs, tlCombos, tlAreas, ttCombos, ttAreas, errorsummaries, warningsummaries);

        }
        internal List<object> extractResultsList(cSapModel m, string l, string a)
        {
            return null;
        }
    }
    /// <summary>
    /// Stores the beam lists as passed, by reference; each outer index matches the base ids and
    /// each inner list holds one value per result station.
    /// </summary>
    public class SAPResultsSetConcBeamUtilisationSummary : SAPResultsSetSectionUtilisationSummary
    {
        public List<List<double>> mLocation;
        public List<List<string>> mTopCombo;
        public List<List<double>> mTopArea;
        public List<List<double>> mTopAreaReq;
        public List<List<double>> mTopAreaMin;
        public List<List<double>> mTopAreaProvided;
        public List<List<string>> mBotCombo;
        public List<List<double>> mBotArea;
        public List<List<double>> mBotAreaReq;
        public List<List<double>> mBotAreaMin;
        public List<List<double>> mBotAreaProvided;
        public List<List<string>> mVmajorCombo;
        public List<List<double>> mVmajorArea;
        public List<List<double>> mVmajorAreaReq;
        public List<List<double>> mVmajorAreaMin;
        public List<List<double>> mVmajorAreaProvided;
        public List<List<string>> mTLCombo;
        public List<List<double>> mTLArea;
        public List<List<string>> mTTCombo;
        public List<List<double>> mTTArea;
        public List<List<string>> mErrorSummary;
        public List<List<string>> mWarningSummary;

        public SAPResultsSetConcBeamUtilisationSummary() : base() { }
        public SAPResultsSetConcBeamUtilisationSummary(List<int> ids, List<string> designSections, string result, string unit, List<List<double>> location, List<List<string>> topCombo, List<List<double>> topArea, List<List<double>> topAreaReq, List<List<double>> topAreaMin, List<List<double>> topAreaProvided, List<List<string>> botCombo, List<List<double>> botArea, List<List<double>> botAreaReq, List<List<double>> botAreaMin, List<List<double>> botAreaProvided, List<List<string>> vMajorCombo, List<List<double>> vMajorArea, List<List<double>> vMajorAreaReq, List<List<double>> vMajorAreaMin, List<List<double>> vMajorAreaProvided, List<List<string>> tlCombo, List<List<double>> tlArea, List<List<string>> ttCombo, List<List<double>> ttArea, List<List<string>> errors, List<List<string>> warnings) : base(ids, designSections,result, unit)
        {
            mLocation = location;
            mTopCombo = topCombo;
            mTopArea = topArea;
            mTopAreaReq = topAreaReq;
            mTopAreaMin = topAreaMin;
            mTopAreaProvided = topAreaProvided;
            mBotCombo = botCombo;
            mBotArea = botArea;
            mBotAreaReq = botAreaReq;
            mBotAreaMin = botAreaMin;
            mBotAreaProvided = botAreaProvided;
            mVmajorCombo = vMajorCombo;
            mVmajorArea = vMajorArea;
            mVmajorAreaReq = vMajorAreaReq;
            mVmajorAreaMin = vMajorAreaMin;
            mVmajorAreaProvided = vMajorAreaProvided;
            mTLCombo = tlCombo;
            mTLArea = tlArea;
            mTTCombo = ttCombo;
            mTTArea = ttArea;
            mErrorSummary = errors;
            mWarningSummary = warnings;
        }
    }

    /// <summary>
    /// Unlike the concrete extractors, this fills the result set directly and keeps a single
    /// location, ratio, ratio type and combo per frame, the first entry of each returned array.
    /// </summary>
    public class SAPResultsExtractColdFormedUtilisationSummarySet : ResultsExtract
    {
        public SAPResultsExtractColdFormedUtilisationSummarySet(List<int> ids, StructureAnalysisModel model) : base(ids, model) { }
        internal override object extractResults(cSapModel m, string l, string a)
        {
            int NumberResults = 1;
            string[] Name = new string[1];
            double[] Location = new double[1] { 0 };
            double[] MyRatio = new double[1] { 0 };
            int[] RatioType = new int[1] { 0 };
            string[] Combo = new string[1];
            string[] ErrorSummary = new string[1];
            string[] WarningSummary = new string[1];
            int[] PrimaryCheck = new int[1] { 0 };
            // Seeded at the extremes so the first ratio read sets both; ratios 0.7, 1.2 and 0.3
            // end with max 1.2 and min 0.3, and with no frame read they stay at double.MinValue
            // and double.MaxValue.
            double max = double.MinValue;
            double min = double.MaxValue;
            SAPResultsSetColdFormedUtilisationSummary res = new SAPResultsSetColdFormedUtilisationSummary();
            for (int i = 0; i < ids.Count; i++)
            {
#pragma warning disable CS0618
                ZenviNia.Structure.SAP.SAPFrame sf = mModel.mData.mFrames[ids[i]];
                // A return of 0 keeps the frame; any other value skips it and prints its name.
                if (m.DesignColdFormed.GetSummaryResults(sf.mName, ref NumberResults, ref Name, ref MyRatio, ref RatioType, ref Location, ref Combo, ref ErrorSummary, ref WarningSummary) == 0)
#pragma warning restore CS0618
                {
                    string secName = "";
                    res.mIDs.Add(ids[i]);
                    // Only index 0 of each returned array is read, so when the call reports
                    // several stations the rest are dropped.
                    res.mLocation.Add(Location[0]);
                    double rat = MyRatio[0];
                    res.mRatio.Add(rat);
                    if (rat > max)
                        max = rat;
                    if (rat < min)
                        min = rat;
                    // Ratio type codes start at 1 and the enum at 0, so code 1 becomes the first
                    // member's name; a code with no matching member comes out as its number.
                    res.mRatioType.Add(((SAPResultsSetFrameUtilisationSummary.RatioType)(RatioType[0] - 1)).ToString());
                    res.mCases.Add(Combo[0]);
                    // Messages are added in full and flat, so the error and warning lists are not
                    // indexed by frame: a frame can add several entries, or none when the array
                    // comes back null or empty.
                    if (ErrorSummary != null && ErrorSummary.Length > 0)
                        res.mErrorSummaries.AddRange(ErrorSummary);
                    if (WarningSummary != null && WarningSummary.Length > 0)
                        res.mWarningSummaries.AddRange(WarningSummary);
                    // The section name comes from the cold-formed design interface, like the
                    // ratios.
                    m.DesignColdFormed.GetDesignSection(sf.mName, ref secName);
                    res.mDesignSections.Add(secName);
                }
                else
                    valleBex.printMessage("unable to find results for " + sf.mName);
            }
            // Max and min are set once after the loop, so they only cover frames whose summary
            // call succeeded.
            res.mMax = max;
            res.mMin = min;
            return res;
        }
        internal List<object> extractResultsList(cSapModel m, string l, string a)
        {
            return null;
        }
    }
    /// <summary>
    /// Same flow as the cold-formed extractor, but through the steel design interface.
    /// </summary>
    public class SAPResultsExtractSteelUtilisationSummarySet : ResultsExtract
    {
        public SAPResultsExtractSteelUtilisationSummarySet(List<int> ids, StructureAnalysisModel model) : base(ids, model) { }
        internal override object extractResults(cSapModel m, string l, string a)
        {
            int NumberResults = 1;
            string[] Name = new string[1];
            double[] Location = new double[1] { 0 };
            double[] MyRatio = new double[1] { 0 };
            int[] RatioType = new int[1] { 0 };
            string[] Combo = new string[1];
            string[] ErrorSummary = new string[1];
            string[] WarningSummary = new string[1];
            int[] PrimaryCheck = new int[1] { 0 };
            SAPResultsSetSteelUtilisationSummary res = new SAPResultsSetSteelUtilisationSummary();
            // Seeded at 0 and 1000, so max only moves for a ratio above 0 and min only for one
            // below 1000; ratios 0.4 and 0.9 give max 0.9 and min 0.4, and with no frame read the
            // set reports 0 and 1000.
            double max = 0;
            double min = 1000;
            for (int i = 0; i < ids.Count; i++)
            {
#pragma warning disable CS0618
                ZenviNia.Structure.SAP.SAPFrame sf = mModel.mData.mFrames[ids[i]];
                // A return of 0 keeps the frame; any other value skips it and prints its name.
                if (m.DesignSteel.GetSummaryResults(sf.mName, ref NumberResults, ref Name, ref MyRatio, ref RatioType, ref Location, ref Combo, ref ErrorSummary, ref WarningSummary) == 0)
                {
                    string secName = "";
                    res.mIDs.Add(ids[i]);
                    res.mLocation.Add(Location[0]);
                    double rat = MyRatio[0];
                    res.mRatio.Add(rat);
                    if (rat > max)
                        max = rat;
                    if (rat < min)
                        min = rat;
                    // Code 1 maps to the enum's first member, as in the cold-formed extractor; an
                    // unmatched code comes out as its number.
                    res.mRatioType.Add(((SAPResultsSetFrameUtilisationSummary.RatioType)(RatioType[0] - 1)).ToString());
                    res.mCases.Add(Combo[0]);
                    // Error and warning arrays are appended whole, so these lists are not aligned
                    // with mIDs.
                    if (ErrorSummary != null && ErrorSummary.Length > 0)
                        res.mErrorSummaries.AddRange(ErrorSummary);
                    if (WarningSummary != null && WarningSummary.Length > 0)
                        res.mWarningSummaries.AddRange(WarningSummary);
                    // The return code is ignored, so mDesignSections gets one entry for each kept
                    // id.
                    m.DesignSteel.GetDesignSection(sf.mName, ref secName);
                    res.mDesignSections.Add(secName);
                }
                else
                    valleBex.printMessage("unable to find results for " + sf.mName);
            }
            res.mMax = max;
            res.mMin = min; ;
            return res;
        }
        internal List<object> extractResultsList(cSapModel m, string l, string a)
        {
            return null;
        }
    }
    public class SAPResultsExtractStoryReaction : ResultsExtract
    {
    }
    /// <summary>
    /// Reads a whole display table for chosen load cases and combos rather than per-frame results,
    /// which is why the base receives an empty id list.
    /// </summary>
    public class SAPResultsExtractDatabaseTable : ResultsExtract
    {
        /// <summary>
        /// Defaults to false and is handed to ReadCases; being internal, it can be set from the
        /// same assembly before extraction.
        /// </summary>
        internal bool mResultsAreCombos;
        internal string mTableKey = "";
        /// <summary>
        /// Copied onto the display table before reading; empty unless set beforehand.
        /// </summary>
        internal string mGroupName = "";
        /// <summary>
        /// Both lists are taken by reference from the constructor arguments, not copied, and are
        /// handed together to ReadCases.
        /// </summary>
        internal List<string> mResultCases = new List<string>();
        internal List<bool> mCaseCombos = new List<bool>();

        public SAPResultsExtractDatabaseTable(string tableKey, List<string> resultCases, List<bool> caseCombos, StructureAnalysisModel mb): base(new List<int>(), "", false, mb)
        {
            mTableKey = tableKey;
            mResultCases = resultCases;
            mCaseCombos = caseCombos;
        }

        internal override object extractResults(cSapModel m, string l, string a)
        {
            // The table key is given as both the second and third argument.
            global::welreLix.DisplayTable dt = new global::welreLix.DisplayTable(m, mTableKey, mTableKey);
            dt.GroupName = mGroupName;
            // Clears any earlier case and combo selection so that only the cases passed to
            // ReadCases appear in the output.
            m.Results.Setup.DeselectAllCasesAndCombosForOutput();
            dt.ReadCases(new List<string>() { "" }, mResultCases, mCaseCombos, mResultsAreCombos);
            List<SAPDatabaseTableResultRow> rows = new List<SAPDatabaseTableResultRow>();
            // Each entry of mSecProps becomes one row, added to rows before it is filled, so a row
            // that has none of the fields still appears, empty.
            foreach (global::ZenviNia.Structure.SAP.LibrarySection.SAPLibrarySectionProp row in dt.mSecProps)
            {
                SAPDatabaseTableResultRow r = new SAPDatabaseTableResultRow();
                rows.Add(r);
                List<string> res = new List<string>();
                foreach (global::ZenviNia.Structure.SAP.LibrarySection.SAPLibrarySectionField field in dt.mReturnContext)
                {
                    // Fields the row has no value for are left out, so rows can carry different
                    // key sets; a key repeated in mReturnContext keeps the last value read.
                    if (row.tryGetValue(field.mKey, out string val))
                        r.mDictionary[field.mKey] = val;
                }
            }
            // An empty table yields null rather than an empty result, so callers must check for
            // null.
            if (rows.Count <= 0)
                return null;
            // The result is keyed by the display table's mFileName, and rows keep the order in
            // which they were read.
            SAPDatabaseTableResult result = new SAPDatabaseTableResult(dt.mFileName);
            result.mRows.AddRange(rows);
            return result;

        }
    }
    /// <summary>
    /// Result set for one read table; its rows are filled by the database table extractor after
    /// construction.
    /// </summary>
    public class SAPDatabaseTableResult : ResultSet
    {
        public List<SAPDatabaseTableResultRow> mRows = new List<SAPDatabaseTableResultRow>();

        public SAPDatabaseTableResult() : base() { }
        public SAPDatabaseTableResult(string key) : base(key, "") { }
    }
    public class SAPDatabaseTableResultRow
    {
        /// <summary>
        /// Returns a new list on each call; for an unchanged dictionary, Keys and Values enumerate
        /// in the same order, so FieldKeys()[k] names the value at Results()[k].
        /// </summary>
        public List<string> FieldKeys()
        {
            return (from x in mDictionary.Keys select x).ToList();
        }
        public List<string> Results()
        {
            return (from x in mDictionary.Values select x).ToList();
        }

        /// <summary>
        /// Field key to text value; each key appears once, and a later write for the same key
        /// replaces the earlier value.
        /// </summary>
        internal Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    }
}
