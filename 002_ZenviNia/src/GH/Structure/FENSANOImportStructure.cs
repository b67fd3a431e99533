/*
 * Two Grasshopper components read a structural model file from a path and publish its nodes,
 * beams, areas, materials, section and 2D properties, load patterns, analysis cases, combinations
 * and lists as wrapped output data. Each checks the path on every solve, but calls
 * pelnoVan.extractModel only when its button is pressed or its boolean input at index 2 is true,
 * and passes it fresh empty lists to fill. The rebase flag read during a run is kept in a field so
 * that a later ClearData can call pelnoVan.resetDatabase and restart the document solution. The
 * second component has no units input, passes an empty units string, and does not catch exceptions
 * from the extraction.
 */
using System;
using System.IO;
using System.Windows.Forms;

using System.Collections.Generic;
 
using Rhino.Geometry;

using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.Elements;
namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Visible import component with inputs for path, rebase flag, auto-run flag and an optional
    /// units string; its extraction errors are reported on the component instead of propagating.
    /// </summary>
    public class fensaNoImportData : ggGHButtonComponentSolveBase, ggGHImportModel
    {
        /// <summary>
        /// Holds the rebase input from the most recent triggered run; ClearData reads it to decide
        /// whether the shared database must be reset, so it stays false until a run actually reads
        /// input 1.
        /// </summary>
        private bool m_bRebase = false;
        public fensaNoImportData() : base(ggGHConstants.ComponentPrefix+ ggStrings.dhfa, ggStrings.dhfb, ggStrings.dhfc, ggGHConstants.Category, ggGHConstants.SubCategory) { }
        /// <summary>
        /// Exposure is a flags enum, so the component is listed in the primary group but shown only
        /// when obscure components are displayed.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;
        /// <summary>
        /// The button caption combines a fixed string with the version label, so it changes
        /// whenever ggGHBasic.LabelVersion does.
        /// </summary>
        public override string getButtonText()
        {
            return ggStrings.dhfd + ggGHBasic.LabelVersion;
        }
        /// <summary>
        /// Input order is fixed: 0 path, 1 rebase flag (default true), 2 auto-run flag (default
        /// false), 3 units text; SolveInstance reads them by these indices.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ggStrings.dhfe, ggStrings.dhff, ggStrings.dhfe, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ggStrings.dhfg, ggStrings.dhhy, ggStrings.dhhz, GH_ParamAccess.item, true);
            // The array holds one element, so this loop registers exactly one boolean parameter,
            // at index 2, with default false.
            foreach (bool b in new bool[]{false})
                pManager.AddBooleanParameter(ggStrings.dhhq, ggStrings.dhhy, ggStrings.dhhr, GH_ParamAccess.item, b);
            pManager.AddTextParameter(ggStrings.dhit, ggStrings.dhhy, ggStrings.dhis, GH_ParamAccess.item);
            // Marking the units input optional lets the component solve with nothing connected
            // there; GetData then fails and units keeps its empty-string initial value.
            pManager[3].Optional = true;
        }
        /// <summary>
        /// Thirteen outputs are registered; SolveInstance fills them by index, so reordering here
        /// must be matched there.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggStrings.dhis, ggStrings.dhiu, "Database to be baked into Rhino Layers", GH_ParamAccess.item);
            pManager.AddGeometryParameter(ggStrings.dhjg, ggStrings.dhjh, ggStrings.dhji, GH_ParamAccess.list);
            pManager.AddGeometryParameter(ggStrings.dhjj, ggStrings.dhjk, ggStrings.dhjl, GH_ParamAccess.list);
            pManager.AddGeometryParameter(ggStrings.dhjm, ggStrings.dhjn, ggStrings.dhjo, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjp, ggStrings.dhiu, ggStrings.dhjq, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjr, ggStrings.dhjk, ggStrings.dhjr, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjt, ggStrings.dhjn, ggStrings.dhjt, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjw, ggStrings.dhjh, ggStrings.dhjw, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjv, ggStrings.dhju, ggStrings.dhjv, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjy, ggStrings.dhju, ggStrings.dhjy, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhjx, ggStrings.dhju, ggStrings.dhkc, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhkd, ggStrings.dhke, ggStrings.dhkd, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhkh, ggStrings.dhkh, ggStrings.dhjn + ggGHBasic.LabelVersion, GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string str = "";
            // The path is checked before the trigger test, so a missing or nonexistent file is
            // flagged as an error on every solve, even when no import is requested.
            if (!DA.GetData(0, ref str) || !File.Exists(str))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggStrings.dhki);
                return;
            }
            bool b = false;
            DA.GetData(2, ref b);
            // Extraction runs only on a button press or when input 2 is true; with input 2 wired
            // to true the file is re-imported on every solve.
            if (ButtonActivate() || b)
            {
                // The rebase flag is read only inside a triggered run, so the field keeps the
                // value of the last import between solves.
                DA.GetData(1, ref m_bRebase);
                string units = "";
                DA.GetData(3, ref units);
                // All lists start empty and are filled by extractModel; whatever it adds is passed
                // through in its order, and an empty list yields an empty output.
                List<StructNode> lstNodes = new List<StructNode>();
                List<IStructBeam> lstBeams = new List<IStructBeam>();
                List<SAPArea> lstAreas = new List<SAPArea>();
                List<StructMaterial> lstMaterials = new List<StructMaterial>();
                List<StructPropSec> lstPropSteels = new List<StructPropSec>();
                List<Struct2DProp> lst2DProps = new List<Struct2DProp>();
                List<ZenviNia.Structure.StructLists.StructList> lstLists = new List<ZenviNia.Structure.StructLists.StructList>();
                List<ZenviNia.Structure.StructLoads.StructLoadCaseCombination> lstCombos = new List<ZenviNia.Structure.StructLoads.StructLoadCaseCombination>();
                List<SAPLoadPattern> lstLoadCases = new List<SAPLoadPattern>();
                List<SAPLoadCase> lstAnalysisCases = new List<SAPLoadCase>();
                List<string> lstErrors = new List<string>();
                try
                {
                    pelnoVan.extractModel(str, units, m_bRebase, lstNodes, lstBeams, lstAreas, lstMaterials, lstPropSteels, lst2DProps, lstLists, lstLoadCases, lstAnalysisCases, lstCombos, lstErrors);
                }
                catch (Exception ex)
                {
                    // Any exception ends the solve right after reporting its message and stack
                    // trace, so no outputs are set for that run.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + " :: " + ex.StackTrace);
                    return;
                }
                // Errors collected by extractModel are reported without stopping the run, so
                // outputs are still set from whatever was extracted.
                foreach (string s in lstErrors)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, s);
                // The model output receives only bake options holding the source path; the
                // extracted lists are not passed into the container.
                StructureAnalysisModel.BakeOptions bakeOptions = new StructureAnalysisModel.BakeOptions();
                bakeOptions.DocumentPath = str;
                DA.SetData(0, new GH_StructModel(new StructModelContainer(true, bakeOptions)));

                // Each item is wrapped in its Grasshopper goo type so it can flow between
                // components; output indices 1 to 9 and 11 match the list order of the
                // registration.
                DA.SetDataList(1, lstNodes.ConvertAll(new Converter<StructNode, GH_StructNode>(c => new GH_StructNode(c))));
                DA.SetDataList(2, lstBeams.ConvertAll(new Converter<IStructBeam, GH_StructBeam>(x => new GH_StructBeam(x))));
                DA.SetDataList(3, lstAreas.ConvertAll(new Converter<SAPArea, GH_SAPAreaGoo>(x => new GH_SAPAreaGoo(x))));
                DA.SetDataList(4, lstMaterials.ConvertAll(new Converter<StructMaterial, GH_StructMaterial>(x => new GH_StructMaterial(x))));
                DA.SetDataList(5, lstPropSteels.ConvertAll(new Converter<StructPropSec, GH_StructPropSec>(x => new GH_StructPropSec(x))));
                DA.SetDataList(6, lst2DProps.ConvertAll(new Converter<Struct2DProp, GH_Struct2dProp>(x => new GH_Struct2dProp(x))));
                DA.SetDataList(7, lstLoadCases.ConvertAll(new Converter<SAPLoadPattern, GH_LoadCase>(x => new GH_LoadCase(x))));
                DA.SetDataList(8, lstAnalysisCases.ConvertAll(new Converter<SAPLoadCase, GH_AnalysisCase>(x => new GH_AnalysisCase(x))));
                DA.SetDataList(9, lstCombos.ConvertAll(new Converter<ZenviNia.Structure.StructLoads.StructLoadCaseCombination, GH_LoadCaseCombo>(x => new GH_LoadCaseCombo(x))));
                DA.SetDataList(11, lstLists.ConvertAll(new Converter<ZenviNia.Structure.StructLists.StructList, GH_List>(x => new GH_List(x))));
            }
            else
                DA.AbortComponentSolution();
        }

        /// <summary>
        /// Runs whenever Grasshopper clears the component's data, such as before a new solve.
        /// </summary>
        public override void ClearData()
        {
            // Resetting is skipped when ggXX.script is true or when the last import did not
            // request a rebase.
            if (!ggXX.script && m_bRebase)
            {
                // The flag is cleared before anything else, so ClearData calls triggered by the
                // new solution below do not reset the database again.
                m_bRebase = false;
                pelnoVan.resetDatabase();
                GH_Document doc = OnPingDocument();
                // A restart is requested only while the document is mid-solution;
                // NewSolution(true) expires all objects so they recompute against the reset
                // database.
                if (doc != null && doc.SolutionState == GH_ProcessStep.Process)
                    doc.NewSolution(true);
            }
            base.ClearData();
        }
        /// <summary>
        /// Only the base state is written; m_bRebase is not stored, so it is false again after the
        /// document is reopened.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// Grasshopper identifies the component in saved files by this Guid, so the string must
        /// stay the same; a malformed string makes the Guid constructor throw.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(ggStrings.dhkl); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.thc; }
        }
    }

    /// <summary>
    /// Hidden counterpart with the same run flow but only three inputs; extraction exceptions are
    /// not caught here, so they propagate out of SolveInstance.
    /// </summary>
    public class fensaNoImportDataSS4_OBSOLETE : ggGHButtonComponentSolveBase, ggGHImportModel
    {
        /// <summary>
        /// Same role as in the visible component: records the last triggered rebase choice for
        /// ClearData.
        /// </summary>
        private bool m_bRebase = false;
        public fensaNoImportDataSS4_OBSOLETE() : base(ggGHConstants.ComponentPrefix + ggStrings.dhkm, ggStrings.dhkn, ggStrings.dhko, ggGHConstants.Category, ggGHConstants.SubCategory) { }
        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar, while documents that already
        /// contain it can still load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override string getButtonText()
        {
            return ggStrings.dhkp + ggGHBasic.LabelVersion;
        }
        /// <summary>
        /// Inputs are 0 path, 1 rebase flag (default true), 2 auto-run flag (default false); there
        /// is no units input.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ggStrings.dhkq, ggStrings.dhkr, ggStrings.dhkq, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ggStrings.dhks, ggStrings.dhkt, ggStrings.dhku, GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(ggStrings.dhkv, ggStrings.dhkw, ggStrings.dhkx, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggStrings.dhky, ggStrings.dhma, ggStrings.dhkz, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ggStrings.dhla, ggStrings.dhlb, ggStrings.dhlc, GH_ParamAccess.list);
            pManager.AddGeometryParameter(ggStrings.dhld, ggStrings.dhle, ggStrings.dhlf, GH_ParamAccess.list);
            pManager.AddGeometryParameter(ggStrings.dhlg, ggStrings.dhlh, ggStrings.dhli, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhlj, ggStrings.dhma, ggStrings.dhlk, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhll, ggStrings.dhlm, ggStrings.dhll, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhln, ggStrings.dhlp, ggStrings.dhln, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhlq, ggStrings.dhlr, ggStrings.dhlq, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhlt, ggStrings.dhlo, ggStrings.dhlt, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhls, ggStrings.dhlo, ggStrings.dhls, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhlz, ggStrings.dhlv, ggStrings.dhlw, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhlx, ggStrings.dhly, ggStrings.dhlx, GH_ParamAccess.list);
            pManager.AddGenericParameter(ggStrings.dhmc, ggStrings.dhmc, ggStrings.dhlh + ggGHBasic.LabelVersion, GH_ParamAccess.list);
        }
        /// <summary>
        /// Same path check and trigger logic as the visible component, except that extraction is
        /// always called with an empty units string.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string str = "";
            if (!DA.GetData(0, ref str) || !File.Exists(str))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggStrings.dhmd);
                return;
            }
            bool b = false;
            DA.GetData(2, ref b);
            if (ButtonActivate() || b)
            {
                // The field is set only on a triggered run, matching the visible component.
                DA.GetData(1, ref m_bRebase);
                List<StructNode> lstNodes = new List<StructNode>();
                List<IStructBeam> lstBeams = new List<IStructBeam>();
                List<SAPArea> lstAreas = new List<SAPArea>();
                List<StructMaterial> lstMaterials = new List<StructMaterial>();
                List<StructPropSec> lstPropSteels = new List<StructPropSec>();
                List<Struct2DProp> lst2DProps = new List<Struct2DProp>();
                List<ZenviNia.Structure.StructLists.StructList> lstLists = new List<ZenviNia.Structure.StructLists.StructList>();
                List<ZenviNia.Structure.StructLoads.StructLoadCaseCombination> lstCombos = new List<ZenviNia.Structure.StructLoads.StructLoadCaseCombination>();
                List<SAPLoadPattern> lstLoadCases = new List<SAPLoadPattern>();
                List<SAPLoadCase> lstAnalysisCases = new List<SAPLoadCase>();
                List<string> lstErrors = new List<string>();
                // No try block surrounds this call, so an exception ends the solve with nothing
                // output and is left for Grasshopper to report.
                pelnoVan.extractModel(str, "", m_bRebase, lstNodes, lstBeams, lstAreas, lstMaterials, lstPropSteels, lst2DProps, lstLists, lstLoadCases, lstAnalysisCases, lstCombos, lstErrors);
                // Collected extraction errors are reported, and outputs are still published
                // afterwards.
                foreach (string s in lstErrors)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, s);
                StructureAnalysisModel.BakeOptions bakeOptions = new StructureAnalysisModel.BakeOptions();
                bakeOptions.DocumentPath = str;
                // As above, the model container carries only the document path through its bake
                // options.
                DA.SetData(0, new GH_StructModel(new StructModelContainer( true, bakeOptions)));

                DA.SetDataList(1, lstNodes.ConvertAll(new Converter<StructNode, GH_StructNode>(c => new GH_StructNode(c))));
                DA.SetDataList(2, lstBeams.ConvertAll(new Converter<IStructBeam, GH_StructBeam>(x => new GH_StructBeam(x))));
                DA.SetDataList(3, lstAreas.ConvertAll(new Converter<SAPArea, GH_SAPAreaGoo>(x => new GH_SAPAreaGoo(x))));
                DA.SetDataList(4, lstMaterials.ConvertAll(new Converter<StructMaterial, GH_StructMaterial>(x => new GH_StructMaterial(x))));
                DA.SetDataList(5, lstPropSteels.ConvertAll(new Converter<StructPropSec, GH_StructPropSec>(x => new GH_StructPropSec(x))));
                DA.SetDataList(6, lst2DProps.ConvertAll(new Converter<Struct2DProp, GH_Struct2dProp>(x => new GH_Struct2dProp(x))));
                DA.SetDataList(7, lstLoadCases.ConvertAll(new Converter<SAPLoadPattern, GH_LoadCase>(x => new GH_LoadCase(x))));
                DA.SetDataList(8, lstAnalysisCases.ConvertAll(new Converter<SAPLoadCase, GH_AnalysisCase>(x => new GH_AnalysisCase(x))));
                DA.SetDataList(9, lstCombos.ConvertAll(new Converter<ZenviNia.Structure.StructLoads.StructLoadCaseCombination, GH_LoadCaseCombo>(x => new GH_LoadCaseCombo(x))));
                DA.SetDataList(11, lstLists.ConvertAll(new Converter<ZenviNia.Structure.StructLists.StructList, GH_List>(x => new GH_List(x))));
            }
            else
                DA.AbortComponentSolution();
        }

        /// <summary>
        /// Same reset logic as the visible component, including clearing the flag before calling
        /// resetDatabase so that the new solution does not repeat the reset.
        /// </summary>
        public override void ClearData()
        {
            if (!ggXX.script && m_bRebase)
            {
                m_bRebase = false;
                pelnoVan.resetDatabase();
                GH_Document doc = OnPingDocument();
                if (doc != null && doc.SolutionState == GH_ProcessStep.Process)
                    doc.NewSolution(true);
            }
            base.ClearData();
        }
        /// <summary>
        /// Writes only base state; the rebase flag is not saved with the document.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        /// <summary>
        /// This Guid differs from the visible component's, so the two are kept apart in saved
        /// documents.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(ggStrings.dhmf); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.thc; }
        }
    }
}
