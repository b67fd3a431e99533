/*
 * Button-driven component that pulls analysis results from a model that has already been baked,
 * without solving it again. SolveInstance first requires a model whose mBaked flag is set, then
 * reads the Force Query flag. Only when the button fires or that flag is true does it gather the
 * requested ResultsExtract items, pass them to pelnoVan.query and convert the filled nested list
 * into a Grasshopper tree. A thrown exception becomes a runtime error, and the output stays unset
 * for that solution.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure.Results;
using ZenviNia.Structure.SAP;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Structure
{
    public class fensaNoQueryResults : ggGHButtonComponentNonSolve
    {
        public fensaNoQueryResults() : base(ggGHConstants.ComponentPrefix + "SAP", "Query Results", "Query Results from previously analysed model using SAP", ggGHConstants.Category, ggGHConstants.SubCategory + "SAP") { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        /// <summary>
        /// Caption shown on the component's button, built with the same global name used in the
        /// messages.
        /// </summary>
        public override string getButtonText()
        { return "Extract " + ggGlobal.SAP + " Results!"; }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "Model", "Structural Model to which SAP Analysis Results are to be added", GH_ParamAccess.item);
            pManager.AddGenericParameter("Results to Extract", "Results", "Results to extract", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Force Query", "Force Query", "Query results regardless of whether results have already been extracted", GH_ParamAccess.item, false);
            // Flatten on the model input collapses any incoming tree into one list before item
            // access is applied.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("Results Tree", "Results", "Results Tree", GH_ParamAccess.tree); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // pelnoVan.query fills this nested list, and GH_ResultsExtract.convert later turns it
            // into the output tree; summary is passed by reference to the same call.
            List<List<object>> tree = new List<List<object>>();
            string summary = "";
            GH_StructModel model = null;
            bool boolVal = false;
            if (DA.GetData(0, ref model))
            {
                // A null wrapper or an unbaked model returns before the force flag is read, so
                // neither a button press nor the flag can start a query for it.
                if (model == null || !model.Value.mBaked)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No backing " + ggGlobal.SAP + " Model associated with this " + ggGlobal.GH + " model.\nRemake model using previous Solve");
                    return;
                }
                // If input 2 yields nothing, boolVal keeps false, so only the button can trigger
                // the query.
                DA.GetData(2, ref boolVal);
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No backing " + ggGlobal.SAP + " Model associated with this " + ggGlobal.GH + " model.\nRemake model using previous Solve");
                return;
            }
            // With neither trigger, the method ends without setting the output, and downstream
            // components see no data.
            if (ButtonActivate() || boolVal)
            {

                try
                {
                    List<GH_ResultsExtract> ghRE = new List<GH_ResultsExtract>();
                    // Each wrapper is unwrapped to its Value in the same order, and that order is
                    // what query receives.
                    DA.GetDataList(1, ghRE);
                    List<ResultsExtract> extract = new List<ResultsExtract>(ghRE.Count);
                    for (int i = 0; i < ghRE.Count; i++)
                        extract.Add(ghRE[i].Value);

                    pelnoVan.query(extract, tree, false, ref summary);
                    DA.SetDataTree(0, GH_ResultsExtract.convert(tree));
                }
                catch (Exception e)
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Model Query Error: " + "\n" + e.Message); }

            }
        }
        /// <summary>
        /// Only the base state is written; this component adds nothing of its own to the saved
        /// file.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("a0c27218-f806-4d2c-9102-b03aa714adab"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return ggGlobal.SAPIcon; } }
    }
}
