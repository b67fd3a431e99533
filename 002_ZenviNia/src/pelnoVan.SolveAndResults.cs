/*
 * Drives analysis, modification and design runs on the shared activeGroup model, and builds the
 * objects those runs consume. The solve, modify and design entry points open or update the model
 * through activeGroup and run the analysis. Result requests then go through query, which fills the
 * caller's result lists and maps geometry with SolviFen.mXformToCAD. The create* factories bind
 * result-extraction requests to activeGroup so they can be handed to those entry points. The
 * allocate* methods add links, cables, tendons, auto-select sections and local constraints to
 * activeGroup.mData, and several of them validate the licence first and throw when it is not
 * valid. ModelToIFC reads a model file on its own and converts it into an IFC structural analysis
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino; 
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.SAP;
using ZenviNia.Ifc;
using Licensing;
using Results = ZenviNia.Structure.Results;
using SAP = ZenviNia.Structure.SAP;
using Props = ZenviNia.Structure.Props;
using StructLoads = ZenviNia.Structure.StructLoads;
using StructLists = ZenviNia.Structure.StructLists;
using Design = ZenviNia.Structure.Design;

namespace ZenviNia
{
    public partial class pelnoVan
    {
        /// <summary>
        /// Makes options.loadCases hold every load case needed by the design combinations and the
        /// requested results. It solves only when the engine lacks finished results for one of
        /// them, then applies the design and queries design results. options.loadCases is extended
        /// in place, so the caller's SolveOptions keeps the added cases. The return value is
        /// whatever setDesignOptions reports.
        /// </summary>
        public static bool Design(string filePath, bool newModel, bool bake, bool attachToInstance, SolveOptions options, List<Results.ResultsExtract> extractResults, List<List<object>> results, List<Results.ResultsExtract> extractResultsD, List<List<object>> resultsD, Design.SAPDesignCode design, Design.SAPDesignCode.SAPDesignInputs inputs, ref string log)
        {
            // addedCaseIds mirrors options.loadCases by ID so each case is appended at most once
            // across the three loops. For example, combinations using cases 2 and 3, when options
            // already hold 2, add only case 3.
            List<int> addedCaseIds = options.loadCases.ConvertAll(x => x.ID);
            foreach (StructLoads.StructLoadCaseCombination combination in inputs.DeflectionCombinations)
                foreach (int i in combination.mCases)
                {
                    // IDs of zero or below are skipped, as are duplicates. A positive ID is used
                    // directly as the key into mLoadCases.
                    if (i <= 0 || addedCaseIds.Contains(i))
                        continue;
                    addedCaseIds.Add(i);
                    options.loadCases.Add(activeGroup.mData.mLoadCases[i]);
                }
            // Strength combinations are merged exactly like the deflection ones, sharing the same
            // addedCaseIds.
            foreach (StructLoads.StructLoadCaseCombination combination in inputs.StrengthCombinations)
                foreach (int i in combination.mCases)
                {
                    if (i <= 0 || addedCaseIds.Contains(i))
                        continue;
                    addedCaseIds.Add(i);
                    options.loadCases.Add(activeGroup.mData.mLoadCases[i]);
                }
            // A null extractResults is treated as an empty list. Each request contributes its
            // mResultCase when that is a positive ID not yet listed.
            foreach (Results.ResultsExtract re in extractResults ?? new List<Results.ResultsExtract>())
            {
                int i = re.mResultCase;
                if (i <= 0 || addedCaseIds.Contains(i))
                    continue;
                addedCaseIds.Add(i);
                options.loadCases.Add(activeGroup.mData.mLoadCases[i]);
            }
            // The design code is initialized against the live analysis model before any solving,
            // with the same inputs later given to setDesignOptions.
            CSiAPIv1.cSapModel SapModel = StructureAnalysisModel.myETABSObject.SapModel;
            design.initialize(SapModel, inputs);
            // solveFirst starts true, so a non-zero return from GetCaseStatus forces a solve.
            bool solveFirst = true;
            int NumberResults = 0;
            string[] caseName = new string[] { };
            int[] status = new int[] { };
            // GetCaseStatus fills parallel arrays of case names and status codes, and a return of
            // 0 is taken as success.
            if (SapModel.Analyze.GetCaseStatus(ref NumberResults, ref caseName, ref status) == 0)
            {
                HashSet<string> available = new HashSet<string>();
                // Only cases reporting status 4 count as having results available.
                for (int i = 0; i < NumberResults; i++)
                    if (status[i] == 4)
                        available.Add(caseName[i]);
                // The flag is cleared only once statuses are known. Any needed case whose name is
                // absent from the available set sets it back. For example, available {DEAD, LIVE}
                // with options holding DEAD, LIVE and WIND means a solve.
                solveFirst = false;
                foreach (SAP.SAPLoadCase lc in options.loadCases)
                    if (!available.Contains(lc.Name))
                    {
                        solveFirst = true; break;
                    }
            }

            // Solving already runs query for extractResults, so the else branch queries only when
            // the stored results cover every needed case.
            if (solveFirst)
                solve(new StructureAnalysisModel.BakeOptions() { DocumentPath = filePath, NewFile = newModel, AttachToInstance = attachToInstance }, bake, null, options, extractResults, results, ref log);
            else if (extractResults?.Count > 0)
                query(extractResults, results, attachToInstance, ref log);
            // Design runs whether or not a solve happened. Design results go into resultsD only
            // when setDesignOptions returns true and there are requests.
            bool designed = activeGroup.setDesignOptions(design, inputs);
            if (designed && extractResultsD?.Count > 0)
                query(extractResultsD, resultsD, attachToInstance, ref log);
            return designed;
        }

        /// <summary>
        /// Applies the modifications to the analysis model already held by activeGroup and saves
        /// only when asked. It returns true whatever the update wrote to log.
        /// </summary>
        public static bool modifyModel(List<ModifyModel> modifications, string savefileName, bool save, ref string log)
        {
            activeGroup.updateAnalysisModel(modifications, ref log);
            if (save)
                activeGroup.SaveModel(savefileName);
            return true;
        }
        /// <summary>
        /// Same flow as modifyModel, but the modifications go to the design model.
        /// </summary>
        public static bool modifyDesignModel(List<ModifyModel> modifications, string savefileName, bool save, ref string log)
        {
            activeGroup.updateDesignModel(modifications, ref log);
            if (save)
                activeGroup.SaveModel(savefileName);
            return true;
        }
        /// <summary>
        /// Opens templateFileName, applies the modifications and optionally saves to solveFileName,
        /// without running an analysis.
        /// </summary>
        public static bool modifyBake(List<ModifyModel> modifications, string templateFileName, string solveFileName, bool save, bool attachToInstance, ref string log)
        {
            // A null or empty solve file name turns saving off even when save is true.
            if (string.IsNullOrEmpty(solveFileName))
                save = false;
            activeGroup.openAPI();
            // When the template file does not exist the call returns false and the model is
            // neither opened nor modified.
            if (!System.IO.File.Exists(templateFileName))
                return false;
            // mCheckedLevel and the attach flag are passed straight through to openModel.
            activeGroup.openModel(mCheckedLevel, attachToInstance, templateFileName);
            activeGroup.updateAnalysisModel(modifications, ref log);
            if (save)
                activeGroup.SaveModel(solveFileName);
            activeGroup.showAPI();
            return true;
        }
        /// <summary>
        /// Works like modifyBake but also runs BakeModel and queries results. Saving is implied by
        /// a non-empty solveFileName, and unlike modifyBake it does not check that the template
        /// exists.
        /// </summary>
        public static bool modifySolve(List<ModifyModel> modifications, string templateFileName, string solveFileName, SolveOptions options, List<Results.ResultsExtract> extractResults, List<List<object>> results, bool attachToInstance, ref string log)
        {
            bool save = !string.IsNullOrEmpty(solveFileName);
            activeGroup.openAPI();
            activeGroup.openModel(mCheckedLevel, attachToInstance, templateFileName);
            activeGroup.updateAnalysisModel(modifications, ref log);
            // The save flag is passed as BakeModel's second argument, the same slot that solve
            // fills with its own attachToInstance value.
            activeGroup.BakeModel(solveFileName, save, options, ref log);
            if (extractResults != null && extractResults.Count > 0)
                query(extractResults, results, attachToInstance, ref log);
            activeGroup.showAPI();
            return true;
        }
        /// <summary>
        /// Optionally bakes the virtual model, applies any modifications, runs BakeModel, queries
        /// results and finally calls showAPI.
        /// </summary>
        public static bool solve(StructureAnalysisModel.BakeOptions bakeOptions, bool bake, List<ModifyModel> modifications, SolveOptions options, List<Results.ResultsExtract> extractResults, List<List<object>> results, ref string log)
        {
            string bakeError = "";
            if (bake)
                activeGroup.bakeVirtual(bakeOptions, ref bakeError);
            // Bake errors are only printed, and the run carries on after them.
            if (!string.IsNullOrEmpty(bakeError))
                valleBex.printMessage(bakeError);
            // BakeModel always receives true here, while the later query uses
            // bakeOptions.AttachToInstance instead.
            bool attachToInstance = true;
            // A null or empty modification list skips the update entirely.
            if (modifications != null && modifications.Count > 0)
                activeGroup.updateAnalysisModel(modifications, ref log);
            activeGroup.BakeModel(bakeOptions.DocumentPath, attachToInstance, options, ref log);
            if (extractResults != null && extractResults.Count > 0)
                query(extractResults, results, bakeOptions.AttachToInstance, ref log);
            activeGroup.showAPI();
            return true;
        }
        /// <summary>
        /// Extracts the requested results into results, then transforms every geometric item with
        /// SolviFen.mXformToCAD.
        /// </summary>
        public static bool query(List<Results.ResultsExtract> extractResults, List<List<object>> results, bool attachToInstance, ref string log)
        {
            activeGroup.extractResults(mCheckedLevel, attachToInstance, extractResults, results, ref log);
            // Every element of every inner list is visited, so items already in results before the
            // call are transformed as well.
            foreach (object obj in results.SelectMany(x => x))
            {
                // GeometryBase is a reference type, so Transform changes the very object held in
                // the list.
                GeometryBase geom = obj as GeometryBase;
                if (geom != null)
                    geom.Transform(SolviFen.SolviFen.mXformToCAD);
                else if (obj is Results.ResultSet2dElementsPrincipalStress rs2dps)
                {
                    // Point3d is a struct and the list indexer returns a copy, so each transformed
                    // point must be written back to mLocations[j].
                    for (int j = 0; j < rs2dps.mLocations.Count; j++)
                    {
                        Point3d pt = rs2dps.mLocations[j];
                        pt.Transform(SolviFen.SolviFen.mXformToCAD);
                        rs2dps.mLocations[j] = pt;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Solves without extracting, passes the design tasks and the failed, notChecked and
        /// designed lists straight to DesignModel, and only then queries results.
        /// </summary>
        public static bool Design(StructureAnalysisModel.BakeOptions bakeOptions, bool bake, SolveOptions options, List<Results.ResultsExtract> extractResults, List<List<object>> results, ref string log, List<StructDesign> designTasks, List<string> failed, List<string> notChecked, List<IStructBeam> designed)
        {
            // extractResults is withheld from solve so that query runs once, after DesignModel.
            bool done = solve(bakeOptions, bake, null, options, null, results, ref log);
            if (!done)
                return false;
            activeGroup.DesignModel(designTasks, failed, notChecked, designed);
            // The query output goes into the caller's results list.
            query(extractResults, results, bakeOptions.AttachToInstance, ref log);
            return true;
        }

        /// <summary>
        /// These factories bind each extraction request to activeGroup. Element IDs, result case
        /// and combo flag pass to the constructor unchanged.
        /// </summary>
        public static Results.SAPResultsExtractSectionCut createResultSectionCutForces(List<int> elements, int resultcase, bool combo)
        { return new Results.SAPResultsExtractSectionCut(elements, resultcase, combo, activeGroup); }
        /// <summary>
        /// mGroupName is set after construction because the constructor takes no group name.
        /// </summary>
        public static Results.SAPResultsExtractDatabaseTable createResultDatabaseTable(string key, List<string> resultCases, List<bool> combos, string groupName)
        { return new Results.SAPResultsExtractDatabaseTable(key, resultCases, combos, activeGroup) { mGroupName = groupName }; }

        /// <summary>
        /// The base reaction and node force reaction factories take the result case by name; the
        /// other case-based factories take an integer case ID.
        /// </summary>
        public static Results.ResultsExtractBaseReaction createResultGlobalReaction(string resultcase, bool combo)
        { return new Results.ResultsExtractBaseReaction(resultcase, combo, activeGroup); }
        public static Results.ResultsExtractNodeDisplacement createResultNodeDisp(List<int> elements, int resultcase, bool combo)
        { return new Results.ResultsExtractNodeDisplacement(elements, resultcase, combo, activeGroup); }
        public static Results.ResultsExtractNodeReactionF createResultNodeReactionF(List<int> ids, string resultcase, bool combo)
        { return new Results.ResultsExtractNodeReactionF(ids, resultcase, combo, activeGroup); }
        public static Results.ResultsExtractNodeReactionM createResultNodeReactionM(List<int> ids, int resultcase, bool combo)
        { return new Results.ResultsExtractNodeReactionM(ids, resultcase, combo, activeGroup); }
        public static Results.ResultsExtractNodeVelocity createResultNodeVelocity(List<int> ids, int resultcase, bool combo)
        { return new Results.ResultsExtractNodeVelocity(ids, resultcase, combo, activeGroup); }
        public static Results.ResultsExtractNodeAcceleration createResultNodeAcceleration(List<int> ids, int resultcase, bool combo)
        { return new Results.ResultsExtractNodeAcceleration(ids, resultcase, combo, activeGroup); }

        /// <summary>
        /// Each boolean flag selects one force or moment component to request, alongside the 1D
        /// result option.
        /// </summary>
        public static Results.ResultsExtract1dForce createResultForce1d(List<int> elements, int resultcase, bool Fx, bool Fy, bool Fz, bool Mxx, bool Myy, bool mZZ, Results.Results1DOption opt, bool combo)
        { return new Results.ResultsExtract1dForce(elements, resultcase, Fx, Fy, Fz, Mxx, Myy, mZZ, opt, combo, activeGroup); }
        public static Results.ResultsExtract1dForces createResultForces1d(List<int> elements, int resultcase, Results.Results1DOption opt, bool combo)
        { return new Results.ResultsExtract1dForces(elements, resultcase, opt, combo, activeGroup); }
        public static Results.ResultsExtract2dProjectForces createResult2dProjectForces(List<int> elements, int resultcase, bool f11, bool f22, bool f12, bool m11, bool m22, bool m12, bool v13, bool v23, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dProjectForces(elements, resultcase, f11, f22, f12, m11, m22, m12, v13, v23, opt, combo, activeGroup); }
        public static Results.ResultsExtract2dDerivedForces createResult2dDerivedForces(List<int> elements, int resultcase, bool fmax, bool fmin, bool fvm, bool mmax, bool mmin, bool vmax, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dDerivedForces(elements, resultcase, fmax, fmin, fvm, mmax, mmin, vmax, opt, combo, activeGroup); }

        public static Results.ResultsExtract2dPrincipalStress createResult2dPrincipalStress(List<int> elements, int resultcase, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dPrincipalStress(elements, resultcase, opt, combo, activeGroup); }
        public static Results.ResultsExtract2dProjectStress createResult2dProjectStress(List<int> elements, int resultcase, bool s11, bool s22, bool s12, bool s13, bool s23, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dProjectStress(elements, resultcase, s11, s22, s12, s13, s23, opt, combo, activeGroup); }
        public static Results.ResultsExtract2dDerivedStress createResult2dDerivedStress(List<int> elements, int resultcase, bool max, bool min, bool vm, bool shear, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dDerivedStress(elements, resultcase, max, min, vm, shear, opt, combo, activeGroup); }
        public static Results.ResultsExtract2dProjectStrain createResult2dProjectStrain(List<int> elements, int resultcase, bool e11, bool e22, bool g12, bool g13, bool g23, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dProjectStrain(elements, resultcase, e11, e22, g12, g13, g23, opt, combo, activeGroup); }
        public static Results.ResultsExtract2dDerivedStrain createResult2dDerivedStrain(List<int> elements, int resultcase, bool max, bool min, bool vm, bool shear, Results.Results2DOption opt, bool combo)
        { return new Results.ResultsExtract2dDerivedStrain(elements, resultcase, max, min, vm, shear, opt, combo, activeGroup); }
        /// <summary>
        /// Utilisation summary requests take only member IDs, with no result case or combo flag.
        /// </summary>
        public static Results.SAPResultsExtractColdFormedUtilisationSummarySet createResultColdFormedUtilisationSummary(List<int> ids)
        { return new Results.SAPResultsExtractColdFormedUtilisationSummarySet(ids, activeGroup); }
        public static Results.SAPResultsExtractSteelUtilisationSummarySet createResultSteelUtilisationSummary(List<int> ids)
        { return new Results.SAPResultsExtractSteelUtilisationSummarySet(ids, activeGroup); }
        public static Results.SAPResultsExtractConcBeamUtilisationSummarySet createResultConcBeamUtilisationSummary(List<int> ids)
        { return new Results.SAPResultsExtractConcBeamUtilisationSummarySet(ids, activeGroup); }
        public static Results.SAPResultsExtractConcColumnUtilisationSummarySet createResultConcColumnUtilisationSummary(List<int> ids)
        { return new Results.SAPResultsExtractConcColumnUtilisationSummarySet(ids, activeGroup); }

        /// <summary>
        /// Reads a model file and returns its IFC structural analysis model, or null after a
        /// licence or read failure.
        /// </summary>
        public static IfcStructuralAnalysisModel ModelToIFC(string filepath)
        {
            string licenseError = "";
            // The verbose Validate fills licenseError, which is printed before null is returned.
            if (LicenseValidator.Current.Validate(ref licenseError) != LicenseValidator.VALIDATE.VALID)
            {
                valleBex.printMessage(licenseError);
                return null;
            }
            List<string> log = new List<string>();
            StructureAnalysisModel model = new StructureAnalysisModel();
            // ImportForConversion is set on the import options. On a failed read the collected log
            // is printed and null is returned.
            if (!model.readModel(filepath, new ImportOptions() { ImportForConversion = true }, log))
            {
                foreach (string sLog in log)
                    valleBex.printMessage(sLog);
                return null;
            }
            // The read log is printed on success too, so any messages from reading are still
            // shown.
            foreach (string sLog in log)
                valleBex.printMessage(sLog);
            StructureAnalysisModel.ConvertToIfcOptions options = new StructureAnalysisModel.ConvertToIfcOptions
            {
                GenerateStructureAnalysis = true
            };
            // The model is converted under the IFC4 design transfer view with analysis generation
            // switched on. FindStructAnalysisModel then looks up the result from the project's
            // root element.
            var ifcStructureConverter = model.convertToIfc(ModelView.Ifc4DesignTransfer, options);
            return ifcStructureConverter.Project.RootElement().FindStructAnalysisModel(true);
        }

        //SAP

        public static StructObj allocateAutoSelect(string name, List<Props.StructPropSec> candidates, int initialIndex, string notes, SAPAutoSelect.Type type)
        {
            // The licence is checked quietly. A failure is reported only when bCheck is set, but it
            // always throws.
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception("Invalid license: " + LicenseSettings.licenseOptionsString);
            }
            // The search for a free section ID starts at 1.
            int id = activeGroup.mData.mSections.findLowestAvailableID(1);
            SAPAutoSelect autoSelect = new SAPAutoSelect(name, candidates, initialIndex, notes, type)
            {
                ID = id
            };
            // The new section is registered in mSections before it is returned, so the caller
            // receives the stored instance.
            activeGroup.mData.mSections.Add(autoSelect);
            return autoSelect;
        }

        /// <summary>
        /// Adds a link frame between two ends, each given by an existing node ID or by a CAD point,
        /// and throws if both ends resolve to the same node ID.
        /// </summary>
        public static IStructBeam allocateLink(Props.StructPropSec prop, int nodeIDOne, int nodeIDTwo, Point3d nPt1, Point3d nPt2, Curve cl, int nodeIDOrient, int loNodeID, int loElemID, double coincNodeTol)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception("Invalid license: " + LicenseSettings.licenseOptionsString);
            }
            // factor from getScaleFromCAD scales an input point into ptPos1c, the position the
            // allocated node's ModelPoint is measured against.
            double factor = SolviFen.SolviFen.getScaleFromCAD();
            int NodeOne = nodeIDOne, NodeTwo = nodeIDTwo;
            Point3d pos = Point3d.Unset;
            // Node and element ID searches start at the given lower bound but never below 1. For
            // example, loNodeID 0 searches from 1 and loNodeID 200 from 200.
            int lowestAvailableNodeID = Math.Max(1, loNodeID);
            Vector3d orientY = Vector3d.Unset, orientX = Vector3d.Unset;
            StructNode newNode1 = null, newNode2 = null;
            // A non-positive ID means the end comes from its point. If that point is also Unset,
            // the end keeps its non-positive ID and no node is attached.
            if (nodeIDOne <= 0)
            {
                if (nPt1 != Point3d.Unset)
                {
                    Point3d ptPos1c = new Point3d(nPt1.X, nPt1.Y, nPt1.Z) * factor;
                    // allocateNode gets the raw CAD point, the ID lower bound and coincNodeTol;
                    // the resulting node's ID becomes this end.
                    newNode1 = allocateNode(nPt1, null, Plane.Unset, lowestAvailableNodeID, 0, coincNodeTol, true);
                    NodeOne = newNode1.ID;
                    Point3d pos1check = newNode1.ModelPoint;
                    if (pos1check.DistanceTo(ptPos1c) > coincNodeTol)
                        _ = ptPos1c - pos1check;
                }
            }
            else
            {
                // An existing node found by ID has mIndex raised by one for this link, and the
                // failure path below lowers it again.
                newNode1 = activeGroup.mData.mJoints[NodeOne];
                if (newNode1 != null)
                    newNode1.mIndex++;
            }
            if (nodeIDTwo <= 0)
            {
                if (nPt2 != Point3d.Unset)
                {
                    Point3d ptPos2c = new Point3d(nPt2.X * factor, nPt2.Y * factor, nPt2.Z * factor);
                    newNode2 = allocateNode(nPt2, null, Plane.Unset, lowestAvailableNodeID, 0, coincNodeTol, true);
                    NodeTwo = newNode2.ID;
                    Point3d pos2check = newNode2.ModelPoint;
                    if (pos2check.DistanceTo(ptPos2c) > coincNodeTol)
                        _ = ptPos2c - pos2check;
                }
            }
            else
            {
                newNode2 = activeGroup.mData.mJoints[NodeTwo];
                if (newNode2 != null)
                    newNode2.mIndex++;
            }
            // Equal end IDs abort the link, for example both IDs 0 with Unset points, or two ends
            // resolving to one node. Before throwing, mIndex is lowered on each resolved node.
            if (NodeOne == NodeTwo)
            {
                StructNode sN = activeGroup.mData.mJoints[NodeOne];
                string pos1String = "";
                if (sN != null)
                    pos1String = sN.ModelPoint.ToString();
                if (newNode1 != null)
                    newNode1.mIndex--;
                if (newNode2 != null)
                    newNode2.mIndex--;
                // The message reports the start ID and the stored position of that node.
                throw new Exception("Adding link with start Node " + NodeOne.ToString() + " and end Node" + pos1String);
            }
            // Links and cables both draw IDs from mFrames, starting at max(1, loElemID), so they
            // share one numbering space.
            int id = activeGroup.mData.mFrames.findLowestAvailableID(Math.Max(1, loElemID));
            string name = "Link " + id.ToString();
            // mNodes is set explicitly in addition to the node IDs given to the constructor.
            SAPLink link = new SAPLink(id, prop.ID, NodeOne, NodeTwo) { Name = name };
            link.mNodes = new int[] { NodeOne, NodeTwo };
            activeGroup.mData.AddFrame(link);
            return link;
        }
        /// <summary>
        /// Builds the frame through allocateSAPFrame. Tendon data is filled only when the result is
        /// a SAPTendon; otherwise the as-cast yields null, which is returned.
        /// </summary>
        public static IStructBeam allocateTendon(List<SAPTendonLayoutPoint> layoutPoints, SAPTendonAtts atts, int prop, int nodeIDOne, int nodeIDTwo, Point3d nPt1, Point3d nPt2, Curve cl, int nodeIDOrient, Point3d ptOrient, double ang)
        {
            SAPTendon bm = allocateSAPFrame(atts, prop, nodeIDOne, nodeIDTwo, nPt1, nPt2, cl, nodeIDOrient, ptOrient, ang) as SAPTendon;
            if(bm != null)
            {
                // The caller's layout point list is stored by reference, so later changes to that
                // list show on the tendon.
                bm.mLayoutPoints = layoutPoints;
                bm.mGroupLoadedByTendon = atts.mGroupLoadedByTendon;
                bm.mDiscretization = atts.mDiscretization;
            }
            return bm;
        }
        /// <summary>
        /// Resolves ends as allocateLink does, but licensing goes through licenseLevelCheckDesign,
        /// and a centreline curve, when given, decides both ends.
        /// </summary>
        public static IStructBeam allocateCable(Props.StructPropSec prop, int nodeIDOne, int nodeIDTwo, Point3d nPt1, Point3d nPt2, Curve cl, SAPCableType cableType, int numSegs, double addWeight, double projLoad, double shapeVal, bool useDeform, bool asFrame, int loNodeID, int loELemID, double coincNodeTol)
        {
            licenseLevelCheckDesign();
            double factor = SolviFen.SolviFen.getScaleFromCAD();
            int NodeOne = nodeIDOne, NodeTwo = nodeIDTwo;
            Point3d pos = Point3d.Unset;
            int lowestAvailableNodeID = Math.Max(1, loNodeID);
            Vector3d orientY = Vector3d.Unset, orientX = Vector3d.Unset;
            StructNode newNode1 = null, newNode2 = null;
            if (nodeIDOne <= 0)
            {
                if (nPt1 != Point3d.Unset)
                {
                    Point3d ptPos1c = new Point3d(nPt1.X, nPt1.Y, nPt1.Z) * factor;
                    newNode1 = allocateNode(nPt1, null, Plane.Unset, lowestAvailableNodeID, 0, coincNodeTol, true);
                    NodeOne = newNode1.ID;
                    Point3d pos1check = newNode1.ModelPoint;
                    if (pos1check.DistanceTo(ptPos1c) > coincNodeTol)
                        _ = ptPos1c - pos1check;
                }
            }
            else
            {
                newNode1 = activeGroup.mData.mJoints[NodeOne];
                if (newNode1 != null)
                    newNode1.mIndex++;
            }
            if (nodeIDTwo <= 0)
            {
                if (nPt2 != Point3d.Unset)
                {
                    Point3d ptPos2c = new Point3d(nPt2.X * factor, nPt2.Y * factor, nPt2.Z * factor);
                    newNode2 = allocateNode(nPt2, null, Plane.Unset, lowestAvailableNodeID, 0, coincNodeTol, true);
                    NodeTwo = newNode2.ID;
                    Point3d pos2check = newNode2.ModelPoint;
                    if (pos2check.DistanceTo(ptPos2c) > coincNodeTol)
                        _ = ptPos2c - pos2check;
                }
            }
            else
            {
                newNode2 = activeGroup.mData.mJoints[NodeTwo];
                if (newNode2 != null)
                    newNode2.mIndex++;
            }
            // When cl is not null, its start and end points replace whatever ends were resolved
            // above. These points reach allocateNode and the distance check without factor
            // scaling.
            if (cl != null)
            {
                Point3d sp = cl.PointAtStart;
                newNode1 = allocateNode(sp, null, Plane.Unset, lowestAvailableNodeID, 0, coincNodeTol, true);
                NodeOne = newNode1.ID;
                Point3d pos1check = newNode1.ModelPoint;
                if (pos1check.DistanceTo(sp) > coincNodeTol)
                    _ = sp - pos1check;
                sp = cl.PointAtEnd;
                newNode2 = allocateNode(sp, null, Plane.Unset, lowestAvailableNodeID, 0, coincNodeTol, true);
                NodeTwo = newNode2.ID;
                pos1check = newNode2.ModelPoint;
                if (pos1check.DistanceTo(sp) > coincNodeTol)
                    _ = sp - pos1check;
            }
            // Equal end IDs abort the cable, with mIndex lowered on the resolved nodes first,
            // exactly as for links.
            if (NodeOne == NodeTwo)
            {
                StructNode sN = activeGroup.mData.mJoints[NodeOne];
                string pos1String = "";
                if (sN != null)
                    pos1String = sN.ModelPoint.ToString();
                if (newNode1 != null)
                    newNode1.mIndex--;
                if (newNode2 != null)
                    newNode2.mIndex--;
                throw new Exception("Adding cable with start Node " + NodeOne.ToString() + " and end Node" + pos1String);
            }
            // The cable takes a frame ID searched from max(1, loELemID); for example, 0 gives a
            // search from 1.
            int id = activeGroup.mData.mFrames.findLowestAvailableID(Math.Max(1, loELemID));
            string name = "Cable " + id.ToString();
            // Cable shape data goes to the constructor unchanged, and propID is set afterwards
            // because the constructor takes no section.
            SAPCableFrame cab = new SAPCableFrame(id, NodeOne, NodeTwo, cableType, numSegs, addWeight, projLoad, shapeVal, useDeform, asFrame) { Name = name };
            cab.propID = prop.ID;
            cab.mNodes = new int[] { NodeOne, NodeTwo };
            activeGroup.mData.AddFrame(cab);
            return cab;
        }

        /// <summary>
        /// Creates a local constraint over the given list with one flag per translational and
        /// rotational direction, after the same quiet licence check used above.
        /// </summary>
        public static StructConstraint allocateConstraintLocal(string name, StructLists.StructList group, bool x, bool y, bool z, bool xx, bool yy, bool zz)
        {
            if (LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
            {
                if (bCheck)
                    genericLicenseCheck();
                throw new Exception("Invalid license: " + LicenseSettings.licenseOptionsString);
            }
            // Constraint IDs are searched from 1 within mConstraints, separately from frame and
            // section numbering.
            int id = activeGroup.mData.mConstraints.findLowestAvailableID(1);
            SAP.SAPConstraintLocal cons = new SAP.SAPConstraintLocal(name, group, x, y, z, xx, yy, zz) { ID = id };
            activeGroup.mData.mConstraints.Add(cons);
            return cons;
        }
    }
}
