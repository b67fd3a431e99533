/*
 * Gathers bake settings from a Grasshopper component's inputs and runs a bake with them. Units,
 * the tag-update flag and the Grasshopper file path are pushed onto pelnoVan. The SAP template
 * path, document path, save, attach and license-level inputs go into a
 * StructureAnalysisModel.BakeOptions. A button, a menu action or the boolean first input triggers
 * pelnoVan.bakeVirtual with those options. Its success flag, any text it returns in savedPath and,
 * on success, a wrapped model container fill the three outputs; without a trigger the solution is
 * aborted.
 */
using Grasshopper.Kernel;
using ZenviNia.SolviFen;
using ZenviNia.Structure;
using System;
using System.IO;
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Relies on ButtonActivate, MenuActivate, mAnalysis and MenuSelectLicense, none declared in
    /// this class, which SolveInstance reads and sets to decide whether to bake.
    /// </summary>
    public class fensaNoBakeModel : ggBakeAbstract
    {
        public fensaNoBakeModel()
          : base() { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            double unit_scale = SolviFen.SolviFen.mScaleToCAD;

            _ = pManager.AddBooleanParameter("_is_metres", "is_m", "Cad model is modelled in units other than metres", GH_ParamAccess.item, false);
            // Option names come from the UNITS enum, so the integer input selects the UNITS member
            // whose value it holds; the default 5 picks the member with value 5.
            string[] indexNames = Enum.GetNames(typeof(StructureAnalysisModel.UNITS));
            _ = pManager.AddIntegerParameter("initial_Units", "unit_in", "Initial Model Units" + ggGHBasic.createOptionString(indexNames), GH_ParamAccess.item, 5);
            // Params.Input[1] is the integer input just added, so inputs must not be inserted or
            // reordered ahead of it.
            ggGHBasic.AddNamedValues(Params.Input[1] as Param_Integer, indexNames);
            _ = pManager.AddTextParameter("Local SAP path", "SAP", "Local Path of CSI SAP2000 installation", GH_ParamAccess.item);
            _ = pManager.AddTextParameter("_document_path", "path", "Filepath to which model is saved, file must not be locked (will appear blank if file has been saved)" + Environment.NewLine + "Set to empty string to suppress saving", GH_ParamAccess.item);
            _ = pManager.AddBooleanParameter("_skip_tag", "skip", "Skip Tag update, may improve performance if Attributes are unchanged.", GH_ParamAccess.item, true);
            _ = pManager.AddBooleanParameter("_is_separated", "sep", "True if each object is to be its own SAP object. Certain MeshSurface will become FrameGroups", GH_ParamAccess.item, false);
            _ = pManager.AddGenericParameter("defaultDimensions", "dimDefs", "Defaults for calculating section dimensions", GH_ParamAccess.list);
            _ = pManager.AddBooleanParameter("_SaveOnBake", "Save", "Save document", GH_ParamAccess.item, false);
            _ = pManager.AddTextParameter("_LocalPath", "path", "Grasshopper file path", GH_ParamAccess.item);
            _ = pManager.AddBooleanParameter("_AttachToInstance", "attach", "Attach to running application instance", GH_ParamAccess.item, false);

            string[] indexNames2 = Enum.GetNames(typeof(LicenseLevel));
            _ = pManager.AddIntegerParameter("BakeWarnings", "warn", "Warnings to control at bake" + ggGHBasic.createOptionString(indexNames2), GH_ParamAccess.item, 0);
            // Index 10 is BakeWarnings, the eleventh input registered; adding or removing an
            // earlier input shifts this index and the optional-flag indices on the next line.
            ggGHBasic.AddNamedValues(Params.Input[10] as Param_Integer, indexNames2);

            // Makes the SAP path, document path, defaultDimensions and Grasshopper file path
            // inputs optional, so the component still solves when they are unconnected.
            Params.Input[2].Optional = Params.Input[3].Optional = Params.Input[6].Optional = Params.Input[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            _ = pManager.AddBooleanParameter("Succeeded", "success", "True if model was baked.", GH_ParamAccess.item);
            _ = pManager.AddGenericParameter("Model", "model", "Baked structural model", GH_ParamAccess.item);
            _ = pManager.AddTextParameter("Path", "path", "Actual path used to bake document", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string localPath = "";
            string localSAPPath = "";
            string documentPath = "";
            bool succeeded = false;
            bool isM = true;
            bool skipTag = true;
            int initialUnitsInt = 0;
            StructureAnalysisModel.UNITS initialUnits = StructureAnalysisModel.UNITS.kN_m_C;
            // If the units input yields nothing, initialUnitsInt stays 0 and the cast below
            // replaces kN_m_C with the UNITS member whose value is 0.
            _ = DA.GetData(1, ref initialUnitsInt);
            try { initialUnits = (StructureAnalysisModel.UNITS)initialUnitsInt; }
            catch (Exception) { }
            // Units are applied on every solve, before the trigger check, so they change even when
            // no bake follows.
            pelnoVan.Units = initialUnits;

            if (DA.GetData(2, ref localSAPPath))
            {
                // The prepared path must name an existing file; otherwise an error is raised and
                // the template path is cleared to an empty string before it goes into the bake
                // options.
                localSAPPath = ggGHBasic.prepareFilePath(localSAPPath, OnPingDocument(), ggGH.iTemplateFilter, true);
                if (!File.Exists(localSAPPath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid local SAP Path: " + localSAPPath);
                    localSAPPath = "";
                }
            }
            // An empty or missing document path is left unprepared and passed into the options as
            // it is.
            if (DA.GetData(3, ref documentPath) && !string.IsNullOrEmpty(documentPath))
                documentPath = ggGHBasic.prepareFilePath(documentPath, OnPingDocument(), ggGH.iTemplateFilter, true);

            _ = DA.GetData(4, ref skipTag);
            _ = DA.GetData(5, ref isM);
            // The skip flag is stored negated into UpdateTag.
            pelnoVan.UpdateTag = !skipTag;
            StructureAnalysisModel.BakeOptions bkOptions = new StructureAnalysisModel.BakeOptions() { DocumentPath = documentPath, TemplatePath = localSAPPath };
            bool save = false;
            _ = DA.GetData(7, ref save);
            bkOptions.SaveModelOnBake = save;
            bool bAppend = false;
            // AttachToInstance is overwritten only when the input supplies a value; otherwise
            // BakeOptions keeps its own initial value.
            if (DA.GetData(9, ref bAppend))
                bkOptions.AttachToInstance = bAppend;

            int bakeLicLev = 0;
            if (DA.GetData(10, ref bakeLicLev))
            {
                // One chained assignment stores the chosen level both as the component's menu
                // selection and in the bake options.
                try { MenuSelectLicense = bkOptions.LicenseLevel = (LicenseLevel)bakeLicLev; } catch { }
            }


            _ = DA.GetData(8, ref localPath);
            pelnoVan.ApplicationPath = localPath;

            bool bake = false;
            // Setting mAnalysis here lets the boolean input act as a trigger alongside the button
            // and the menu.
            if (DA.GetData(0, ref bake) && bake)
                mAnalysis = true;

            string savedPath = "";
            try
            {
                // The || operators short-circuit left to right, so MenuActivate runs only when
                // ButtonActivate returns false. With no trigger the solution is aborted and all
                // outputs stay empty.
                if (((ButtonActivate()) || MenuActivate()) || bake)
                {
                    succeeded = pelnoVan.bakeVirtual(bkOptions, ref savedPath);
                    // bakeVirtual fills savedPath through the ref argument. Any non-empty text is
                    // raised as an error message and also written to the Path output.
                    if (!string.IsNullOrEmpty(savedPath))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, savedPath);
                        DA.SetData(2, savedPath);
                    }
                    DA.SetData(0, succeeded);
                    if (succeeded)
                        DA.SetData(1, new GH_StructModel(new StructModelContainer(true, bkOptions)));
                    // mAnalysis is reset to the bake input, so it stays true only while that input
                    // is true.
                    mAnalysis = bake;
                }
                else
                    DA.AbortComponentSolution();
            }
            catch (Exception e)
            {
                // If savedPath was filled before the exception, that text is shown instead of the
                // exception message and stack trace.
                if (string.IsNullOrEmpty(savedPath))
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHConstants.ComponentPrefix + e.Message + e.StackTrace);
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, savedPath);
            }
        }

        /// <summary>
        /// Grasshopper finds saved instances of this component by this GUID, so changing it stops
        /// existing definitions from loading it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("6056C402-77BD-4A38-988E-76C340DC624C");
    }
}
