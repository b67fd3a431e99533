/*
 * Button-driven component that runs an analysis on a baked structural model and outputs the model,
 * a results tree and a summary text. SolveInstance first requires a baked GH_StructModel and
 * rewrites its document path through ggGHBasic.prepareFilePath. On a button press or when the
 * Baked input is true, it collects load cases, expanding combinations into their cases, together
 * with result requests, restraints, solver options and model modifications. It stores a new
 * SolveOptions on the model and calls pelnoVan.solve. mAnalysed is set only when solve returns
 * true, and any exception turns into a runtime error with the outputs unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoSolve : ggGHButtonComponentNonSolve
    {
        public fensaNoSolve() : base(ggGHConstants.ComponentPrefix + "SAP", "Solve with SAP", "Solve StructModel with SAP", ggGHConstants.Category, ggGHConstants.SubCategory + "SAP") { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        public override string getButtonText()
        { return "Solve " + ggGlobal.SAP + "!"; }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This boolean is a second trigger next to the button, read in SolveInstance after the
            // model check.
            pManager.AddBooleanParameter("Baked", "B", "Analyse already Previously baked model" + "?", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Model", "Model", "Structural Model to be analysed", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Cases/Combos", "Load", "Load cases and/or combinations to be analysed", GH_ParamAccess.list);
            pManager.AddGenericParameter("Results to Extract", "Results", "Results to extract", GH_ParamAccess.list);
            // The chained assignment gives both list inputs Flatten, so a tree of cases or
            // requests arrives as one flat list.
            pManager[2].DataMapping = pManager[3].DataMapping = GH_DataMapping.Flatten;
            pManager.AddParameter(new ggParamNodeRestraint(), "Model Restraints", "NR", "Modified Restraints applied before analysis", GH_ParamAccess.item);
            pManager.AddGenericParameter("Solve Options", "Options", "Solver options to use", GH_ParamAccess.item);
            pManager.AddGenericParameter("Model Modification", "Mod", "Modifications made to model before running analysis", GH_ParamAccess.list);
            pManager[5].Optional = pManager[6].Optional = true;
            // Optional inputs may stay empty; SolveInstance then keeps the empty lists or default
            // wrappers it creates for them.
            pManager[3].Optional = pManager[4].Optional = pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "Model", "Structural model to which the analysis results were added when opened in the bridge application, else reference to the model", GH_ParamAccess.item);
            pManager.AddGenericParameter("Results Step Tree", "Step Results", "Results Step Tree", GH_ParamAccess.tree);
            pManager.AddTextParameter("Summary", "Summary", "Summary", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool boolVal = false;
            List<List<object>> tree = new List<List<object>>();
            string summary = "";
            {
                GH_StructModel model = null;
                if (DA.GetData(1, ref model))
                {
                    // Same guard as the query component, but here the solution is also aborted
                    // before any output is set.
                    if (model == null || !model.Value.mBaked)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No backing " + ggGlobal.SAP + " Model associated with this " + ggGlobal.GH + " model.\nRemake model using previous Solve");
                        DA.AbortComponentSolution();
                        return;
                    }
                    // The path is rewritten in the model's bake options before the trigger check,
                    // so this happens on every solution, even when no analysis follows.
                    model.Value.mBakeOptions.DocumentPath = ggGHBasic.prepareFilePath(model.Value.mBakeOptions.DocumentPath, OnPingDocument(), ggGlobal.SAP, true);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No backing " + ggGlobal.SAP + " Model associated with this " + ggGlobal.GH + " model.\nRemake model using previous Solve");
                    DA.AbortComponentSolution();
                    return;
                }
                DA.GetData(0, ref boolVal);
                // Without a trigger, the solution is aborted, so stale outputs are not produced.
                if (ButtonActivate() || boolVal)
                {
                    try
                    {
                        List<GH_LoadAggregate> gh = new List<GH_LoadAggregate>();
                        List<SAPLoadCase> cases = new List<SAPLoadCase>();
                        // If input 2 is empty, cases stays empty and is passed to SolveOptions
                        // that way.
                        if (DA.GetDataList(2, gh))
                            for (int i = 0; i < gh.Count; i++)
                            {
                                // Any item that is not a GH_AnalysisCase is handled as a
                                // GH_LoadCaseCombo, whose combination's Cases() are inserted in
                                // place. For example, [case A, combo of B and C] gives [A, B, C].
                                // No duplicate removal is done.
                                GH_AnalysisCase acase = gh[i] as GH_AnalysisCase;
                                if (acase != null) cases.Add(acase.Value as SAPLoadCase);
                                else
                                {
                                    List<SAPLoadCase> lcc = ((gh[i] as GH_LoadCaseCombo).Value as ZenviNia.Structure.StructLoads.StructLoadCaseCombination).Cases();
                                    cases.AddRange(lcc);
                                }
                            }
                        List<GH_ResultsExtract> ghRE = new List<GH_ResultsExtract>();
                        DA.GetDataList(3, ghRE);
                        List<ResultsExtract> extract = new List<ResultsExtract>(ghRE.Count);
                        for (int i = 0; i < ghRE.Count; i++)
                            extract.Add(ghRE[i].Value);
                        // If input 4 is empty, GetData leaves this freshly built default, and its
                        // Value goes into SolveOptions.
                        GH_NodeRestraint nr = new GH_NodeRestraint();
                        DA.GetData(4, ref nr);
                        GH_SolverOptions gho = new GH_SolverOptions();
                        DA.GetData(5, ref gho);
                        List<IGH_StructureModification> mods = new List<IGH_StructureModification>();
                        List<ModifyModel> modList = new List<ModifyModel>();
                        // GetModification is called once per item, keeping input order, and each
                        // result is passed to solve as a ModifyModel.
                        if (DA.GetDataList(6, mods))
                            modList.AddRange(mods.Select(m => m.GetModification()));
                        SolveOptions options = new SolveOptions(cases, nr.Value,gho.Value);
                        // The options are stored on the model before solve runs, so the model
                        // carries them even if solve returns false or throws.
                        model.Value.mSolveOptions = options;
                        // solve fills tree and summary; only a true result marks the model as
                        // analysed.
                        if (pelnoVan.solve(model.Value.mBakeOptions, false, modList, options, extract, tree, ref summary))
                            model.Value.mAnalysed = true;
                        // The model is output whatever solve returned, so downstream components
                        // can check mAnalysed themselves.
                        DA.SetData(0, model);
                        DA.SetDataTree(1, GH_ResultsExtract.convert(tree));
                        DA.SetData(2, summary);
                    }
                    catch (Exception e)
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Model Analyse Error: " + ggGlobal.GH + "\n" + e.Message); }
                }
                else
                    DA.AbortComponentSolution();
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("9c63c837-c632-4a4b-96d9-cb83ecb29900"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return ggGlobal.SAPIcon; } }
    }
}
