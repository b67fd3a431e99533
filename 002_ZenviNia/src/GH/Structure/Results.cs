/*
 * Grasshopper components that build result-extraction requests for a structural model and split a
 * database-table result set into outputs. The three shell components collect area IDs, load cases
 * or combinations, location flags and optional 2d setup options, then call a pelnoVan factory once
 * per load case and output one GH_ResultsExtract for each. The two database-table query
 * components, one of them hidden, build a single extract from a table name, parallel lists of load
 * names and combination flags, and an optional filter name. The split component takes a
 * GH_ResultSetDatabaseTable and outputs its raw text, its column headings and a tree of row
 * values. The components share no state: each SolveInstance reads its inputs by index and sets its
 * outputs at most once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using Rhino.Geometry;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component that turns selected shell areas and load cases into derived shell stress
    /// extraction requests, one per load case.
    /// </summary>
    public class fensaNoResult2dDerivedStress : GH_Component
    {
        public fensaNoResult2dDerivedStress()
          : base(string.Concat(ggGHConstants.ComponentPrefix, "Shell Stresses"), "RespShellStress", "Get Shell Stress Results", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "Results"))
        {
        }

        /// <summary>
        /// Senary exposure puts the component in the sixth section of its toolbar panel, alongside
        /// the other shell result components here.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by position, so the registration order fixes the indices
            // 0 to 6 used there.
            pManager.AddGenericParameter("Areas Id Names", "AreaIs", "Areas to extract. Use ALL for all areas", GH_ParamAccess.list);
            // Flatten mapping merges every incoming branch into one list, so all areas go into the
            // same request rather than one solve per branch.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager.AddGenericParameter("LoadCaseCombo", "LCC", "Load Cases and Combinations (e.g. SAPLoads)", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Top", "Top", "Stresses at top of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Bottom", "Bottom", "Stresses at bottom of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Max", "Max", "Stresses at max of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Min", "Min", "Stresses at min of shells", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SetupOptions", "Opt", "2d Results Setup Options", GH_ParamAccess.item);
            // Index 6 is SetupOptions, the only optional input; if inputs are added or reordered,
            // this index must follow.
            pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Although declared with item access, SolveInstance writes a list here, one extract
            // per load case in input order.
            pManager.AddGenericParameter("Shell Stress", "STRESS", "Shell Stress", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_SAPAreaGoo> areas = new List<GH_SAPAreaGoo>();
            // If no areas arrive, nothing else is read and the output stays empty.
            if (DA.GetDataList(0, areas))
            {
                List<GH_LoadAggregate> loadCases = new List<GH_LoadAggregate>();
                // The result of reading load cases decides whether any extract is built at all.
                bool b = DA.GetDataList(1, loadCases);
                // The while with a break at the end runs at most once, so it acts as an if on the
                // load-case read.
                while (b)
                {
                    // Locals start false to match the registered defaults, and a failed read
                    // leaves them unchanged.
                    bool top = false, bottom = false, max = false, min = false;
                    DA.GetData(2, ref top);
                    DA.GetData(3, ref bottom);
                    DA.GetData(4, ref max);
                    DA.GetData(5, ref min);
                    // A default options instance is created first so that, when the optional input
                    // is empty, its Value is still passed on.
                    GH_Results2dOptions options = new GH_Results2dOptions();
                    DA.GetData<GH_Results2dOptions>(6, ref options);
                    // ConvertAll keeps the input order and any duplicates; the same ID list is
                    // shared by every load case.
                    List<int> areaIDs = areas.ConvertAll(a => a.Value.ID);
                    List<GH_ResultsExtract> lres = new List<GH_ResultsExtract>(loadCases.Count);
                    // Each load aggregate is checked with is GH_LoadCaseCombo to tell combinations
                    // from plain cases; for example two cases and one combination give three
                    // extracts, only the combination's flagged true.
                    for (int i = 0; i < loadCases.Count; ++i)
                        lres.Add(new GH_ResultsExtract(pelnoVan.createResult2dDerivedStress(areaIDs, loadCases[i].Value.ID, top, bottom, max, min, options.Value, loadCases[i] is GH_LoadCaseCombo)));
                    DA.SetDataList(0, lres);
                    break;
                }
            }
        }

        /// <summary>
        /// Only forwards to the base writer, so nothing beyond the standard component data is
        /// saved.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// The GUID identifies the component in saved definitions, so changing it would stop
        /// existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("172dc5e8-d2c7-41cb-9c1d-85be7c3331a5"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thb; } }
    }
    /// <summary>
    /// Component building projected shell strain requests; it adds a Membrane flag, which moves
    /// SetupOptions to index 7.
    /// </summary>
    public class fensaNoResult2dProjectedStrains : GH_Component
    {
        public fensaNoResult2dProjectedStrains()
          : base(string.Concat(ggGHConstants.ComponentPrefix, "Shell Projected Strains"), "RespShellStrainProj", "Projected Strains of Shell", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "Results"))
        {

        }

        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Areas Id Names", "AreaIs", "Areas to extract. Use ALL for all areas", GH_ParamAccess.list);
            // Flatten mapping collects areas from all branches into one list for a single request
            // per load case.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager.AddGenericParameter("LoadCaseCombo", "LCC", "Load Cases and Combinations (e.g. SAPLoads)", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Top", "Top", "Strains at top of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Bottom", "Bottom", "Strains at bottom of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Min", "Min", "Min strain", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Max", "Max", "Max strain", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Membrane", "Membrane", "Membrane strains", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SetupOptions", "Opt", "2d Results Setup Options", GH_ParamAccess.item);
            // Index 7 is SetupOptions, registered last and the only optional input.
            pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Shell Strain (Projected)", "STRAIN", "Shell (2d) results, use component Results Subrespose to extract data", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_SAPAreaGoo> areas = new List<GH_SAPAreaGoo>();
            if (DA.GetDataList(0, areas))
            {
                List<GH_LoadAggregate> loadCases = new List<GH_LoadAggregate>();
                bool b = DA.GetDataList(1, loadCases);
                while (b)
                {
                    // bothmembrane carries the Membrane input at index 6 and is passed to the
                    // factory alongside the four location flags.
                    bool top = false, bottom = false, max = false, min = false, bothmembrane = false;
                    DA.GetData(2, ref top);
                    DA.GetData(3, ref bottom);
                    DA.GetData(4, ref max);
                    DA.GetData(5, ref min);
                    DA.GetData(6, ref bothmembrane);
                    GH_Results2dOptions options = new GH_Results2dOptions();
                    // Options are read from index 7 here, one later than in the stress and derived
                    // strain components.
                    DA.GetData<GH_Results2dOptions>(7, ref options);
                    List<int> areaIDs = areas.ConvertAll(a => a.Value.ID);
                    List<GH_ResultsExtract> lres = new List<GH_ResultsExtract>(loadCases.Count);
                    for (int i = 0; i < loadCases.Count; ++i)
                        lres.Add(new GH_ResultsExtract(pelnoVan.createResult2dProjectStrain(areaIDs, loadCases[i].Value.ID, top, bottom, max, min, bothmembrane, options.Value, loadCases[i] is GH_LoadCaseCombo)));
                    DA.SetDataList(0, lres);
                    break;
                }
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("6930047c-bb9e-465e-9544-82c9c324c546"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thb; } }
    }
    /// <summary>
    /// Component building derived shell strain requests; its inputs and flow match the stress
    /// component, but it calls createResult2dDerivedStrain.
    /// </summary>
    public class fensaNoResult2dDerivedStrains : GH_Component
    {
        public fensaNoResult2dDerivedStrains()
          : base(string.Concat(ggGHConstants.ComponentPrefix, "Shell Derived Strains"), "RespShellStrain", "Get Shell Strain Results", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "Results"))
        {
        }

        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Areas ID", "AreaIs", "Areas to extract. Use ALL for all areas", GH_ParamAccess.list);
            // Flatten mapping merges all area branches so every area goes into one request per
            // load case.
            pManager[0].DataMapping = GH_DataMapping.Flatten;
            pManager.AddGenericParameter("LoadCaseCombo", "LCC", "Load Cases and Combinations (e.g. SAPLoads)", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Top", "Top", "Stresses at top of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Bottom", "Bottom", "Stresses at bottom of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Max", "Max", "Stresses at max of shells", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Min", "Min", "Stresses at min of shells", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("SetupOptions", "Opt", "2d Results Setup Options", GH_ParamAccess.item);
            // SetupOptions at index 6 is the only optional input.
            pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Shell Strain (Derived)", "STRAIN", "Shell (2d) results, use component Results Subrespose to extract data", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_SAPAreaGoo> areas = new List<GH_SAPAreaGoo>();
            if (DA.GetDataList(0, areas))
            {
                List<GH_LoadAggregate> loadCases = new List<GH_LoadAggregate>();
                bool b = DA.GetDataList(1, loadCases);
                // The while with a break runs its body once when load cases are read and not at
                // all otherwise.
                while (b)
                {
                    bool top = false, bottom = false, max = false, min = false;
                    DA.GetData(2, ref top);
                    DA.GetData(3, ref bottom);
                    DA.GetData(4, ref max);
                    DA.GetData(5, ref min);
                    GH_Results2dOptions options = new GH_Results2dOptions();
                    DA.GetData<GH_Results2dOptions>(6, ref options);
                    List<int> areaIDs = areas.ConvertAll(a => a.Value.ID);
                    List<GH_ResultsExtract> lres = new List<GH_ResultsExtract>(loadCases.Count);
                    for (int i = 0; i < loadCases.Count; ++i)
                        lres.Add(new GH_ResultsExtract(pelnoVan.createResult2dDerivedStrain(areaIDs, loadCases[i].Value.ID, top, bottom, max, min, options.Value, loadCases[i] is GH_LoadCaseCombo)));
                    DA.SetDataList(0, lres);
                    break;
                }
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("171b41f9-5588-4fe8-9fbc-d30252975818"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thb; } }
    }
    /// <summary>
    /// Component that builds one database-table extraction request covering all given load cases,
    /// with an optional filter.
    /// </summary>
    public class fensaNoQueryDatabaseTable : GH_Component
    {
        public fensaNoQueryDatabaseTable()
          : base(string.Concat(ggGHConstants.ComponentPrefix, "Database Tables Query"), "RESDBT", string.Concat("Create Results Extraction for ", ggGlobal.SAP, " Database Tables"), ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "Results Database"))
        {
        }
        /// <summary>
        /// Primary exposure places it in the first section of the Results Database panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int n = pManager.AddTextParameter("TableName", "TableName ", "Database Table Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("LoadCaseCombo", "LCC", "Load Cases and Combinations (e.g. SAPLoads)", GH_ParamAccess.list);
            pManager.AddGenericParameter("Filter", "Filter", "List used to filter the table", GH_ParamAccess.item);
            // The chained assignment marks both LoadCaseCombo at index 1 and Filter at index 2 as
            // optional, leaving only the table name required.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ResultsSetDBT", "RespSetDBT", "ResultsSetDBT", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string tableName = "";
            // The loop runs once when a table name is read; without one, no output is set.
            while (DA.GetData(0, ref tableName))
            {
                List<GH_LoadAggregate> loadCases = new List<GH_LoadAggregate>();
                // The return value is ignored because the input is optional; with no load cases
                // both lists below stay empty and the request is still built.
                DA.GetDataList(1, loadCases);
                // lc and combo are parallel lists: entry i of each describes the same load
                // aggregate, taken by Name rather than the ID used by the shell components.
                List<string> lc = new List<string>(loadCases.Count);
                List<bool> combo = new List<bool>(loadCases.Count);
                for (int i = 0; i < loadCases.Count; ++i)
                {
                    lc.Add(loadCases[i].Value.Name);
                    combo.Add(loadCases[i] is GH_LoadCaseCombo);
                }
                // The filter stays an empty string unless a GH_List is supplied, in which case its
                // Value.Name is passed instead.
                string filter = "";
                GH_List filterX = null;
                if (DA.GetData(2, ref filterX))
                    filter = filterX.Value.Name;
                // A single extract holds all load cases, unlike the shell components, which output
                // one per load case.
                GH_ResultsExtract lres = new GH_ResultsExtract(pelnoVan.createResultDatabaseTable(tableName, lc, combo, filter));
                DA.SetData(0, lres);
                break;
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("5a241765-9a10-4c9a-88b5-3358ba066c2c"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thb; } }
    }
    /// <summary>
    /// Hidden variant of the table query, still registered so definitions holding its GUID keep
    /// loading while it stays off the toolbar.
    /// </summary>
    public class fensaNoQueryDatabaseTable_OBSOLETE : GH_Component
    {
        public fensaNoQueryDatabaseTable_OBSOLETE()
          : base(string.Concat(ggGHConstants.ComponentPrefix, "Database Tables Query"), "RespDBTable", string.Concat("Create Results Extraction for ", ggGlobal.SAP, " Database Tables"), ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "Results Database"))
        {
        }
        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar while it remains available to
        /// existing files.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int n = pManager.AddGenericParameter("TableName", "TableName ", "Database Table Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("LoadCaseCombo", "LCC", "Load Cases and Combinations (e.g. SAPLoads)", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Update File", "Update", "Reload Data", GH_ParamAccess.item, false);
            pManager[1].Optional = true;
            // Flatten mapping merges load cases from all branches into one list, so one request
            // covers them all.
            pManager[1].DataMapping = GH_DataMapping.Flatten;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("ResultsSetDBT", "RespSetDBT", "ResultsSetDBT", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string tableName = "";
            while (DA.GetData(0, ref tableName))
            {
                List<GH_LoadAggregate> loadCases = new List<GH_LoadAggregate>();
                DA.GetDataList(1, loadCases);
                List<string> lc = new List<string>(loadCases.Count);
                List<bool> combo = new List<bool>(loadCases.Count);
                for (int i = 0; i < loadCases.Count; ++i)
                {
                    lc.Add(loadCases[i].Value.Name);
                    combo.Add(loadCases[i] is GH_LoadCaseCombo);
                }
                // No filter input exists here, so the request always passes an empty filter.
                GH_ResultsExtract lres = new GH_ResultsExtract(pelnoVan.createResultDatabaseTable(tableName, lc, combo, ""));
                DA.SetData(0, lres);
                break;
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("8b7c8349-b529-42b4-9b49-82352a14f715"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.thb; } }
    }
    /// <summary>
    /// Component that splits a database-table result set into its raw text, its column headings and
    /// a tree of row values.
    /// </summary>
    public class fensaNoResultDatabaseTableDecompose : GH_Component
    {
        public fensaNoResultDatabaseTableDecompose()
          : base(string.Concat(ggGHConstants.ComponentPrefix, "Database Tables Split"), "SplitRespSet", "Splits a Database Table ResultSet", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategory, "Results Database"))
        {
        }
        /// <summary>
        /// Septenary exposure places it in the seventh section of its panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Results Set", "RespSet", "Results Set", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Results", "Raw", "Raw " + ggGlobal.SAP + " Results", GH_ParamAccess.item);

            pManager.AddTextParameter("Headings", "Raw", "Column Headings", GH_ParamAccess.list);
            // Tree access lets each table row become its own branch of strings.
            pManager.AddTextParameter("Extracted Results", "SaplingRespSet", "Results Set DBT", GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_ResultSetDatabaseTable grs = null;
            // Single-pass loop: with no result set, nothing is output.
            while (DA.GetData(0, ref grs))
            {
                ZenviNia.Structure.Results.SAPDatabaseTableResult res = grs.Value;
                // An empty row list raises an error and returns before any output is set, since
                // the headings come from the first row.
                if (res.mRows.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ResultSet is Empty");
                    return;
                }
                DA.SetData(0, res.mResult);
                // Only the first row's field keys are used as headings for the whole table.
                DA.SetDataList(1, res.mRows.First().FieldKeys());
               
                GH_Structure<GH_String> ghres = new GH_Structure<GH_String>();
                // The target path for this solve, extended by the row index, gives every row its
                // own branch; with target {0}, rows land in {0;0}, {0;1} and so on, keeping
                // separate solves apart.
                GH_Path headings = DA.ParameterTargetPath(2);
                for (int i = 0; i < res.mRows.Count; ++i)
                {
                    // Each row's Results() strings are wrapped as GH_String so they can be
                    // appended to the tree in order.
                    List<GH_String> values = res.mRows[i].Results().ConvertAll<GH_String>(x => new GH_String(x));
                    ghres.AppendRange(values, headings.AppendElement(i));
                }
                DA.SetDataTree(2, ghres);
                break;
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        public override Guid ComponentGuid { get { return new Guid("cef6bf35-f428-481c-85b7-a32624ce17b7"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.tgw; } }
    }
}
