/*
 * Hidden Grasshopper component that bakes a structure model through the inherited pelnoVan member.
 * SolveInstance reads the units, template and model paths, the save-model flag and the application
 * directory from its inputs. It writes the units, update tag and application path onto pelnoVan
 * and packs the two paths and the save flag into a BakeOptions object. A bake runs only when the
 * button, the menu or the Activate input fires, and on success that same options object seeds the
 * output model container. Read restores a clipboard flag into the document settings before handing
 * the rest of deserialization to the base class.
 */
using System;

using System.IO;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class fensaNoBakeModelSS3_OBSOLETE : fensaNoBakeModel
    {
        public fensaNoBakeModelSS3_OBSOLETE() { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved definitions that
        /// already contain it still load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public override string getButtonText() { return "Bake as h_Lines "; }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            string[] unitNames = Enum.GetNames(typeof(StructureAnalysisModel.UNITS));
            // In SolveInstance the default 5 is cast straight to UNITS. AddNamedValues pairs this
            // integer input with the enum's names so they show as choices.
            pManager.AddIntegerParameter("Units", "U", "Units" + ggGHBasic.createOptionString(unitNames), GH_ParamAccess.item, 5);
            ggGHBasic.AddNamedValues(pManager[0] as Param_Integer, unitNames);
            pManager.AddTextParameter("Template File", "Template", "File name for unit system template\r\nFull path or if file resident in IN directory (defaults based on units if not supplied)", GH_ParamAccess.item);
            pManager.AddTextParameter("Model File", "Model", "File name for model file to save\r\nIf empty model not saved\r\nPath relative to IN directory\r\nIf model file self overwritten" + ggGHConstants.AppName + "\r\n" + ggGHBasic.modelFilter(ggGH.iTemplateFilter), GH_ParamAccess.item);
            pManager.AddBooleanParameter("Save Options", "Save", "Save(True) the options used to bake the model (Optional | Default True)", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Save Model", "Save", "Save(True) the baked model\r\n(Optional | Default False if Hpyermesh path used)", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Options", "Opt", "Options For Model Analysis\r\nSee h_hGG-BakeModelOptions", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Run Analysis", "Analyse", "Update current component run analysis in client application after model is baked.", GH_ParamAccess.item, false);
            pManager.AddTextParameter("Application Directory", "App", "App install directory.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Activate", "Activate", "Bake model when true", GH_ParamAccess.item, false);
            // Template, Model, Options and Application Directory are the four inputs registered
            // without a default value, so they are the ones marked optional. The indices follow
            // the registration order above.
            pManager[5].Optional = pManager[7].Optional = true;
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddBooleanParameter("Success", "S", "Model baked successfully", GH_ParamAccess.item);
            pManager.AddGenericParameter("h_StuctModel", "Mdl", "h_Struct Model resident in application as a COM object.  It can be compared to a local h_StructModel using h_cModelIntegrity", GH_ParamAccess.item);
            pManager.AddTextParameter("Error Message", "M", "Error message for model bake failure" + ggGHBasic.v21obsolete(), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            // These values are the fallbacks: GetData returns false and leaves the ref variable
            // untouched when an input has no data.
            string template = "";
            string model = "";
            bool saveOptions = true;
            bool update = true;
            string appDir = "";
            StructureAnalysisModel.UNITS units = StructureAnalysisModel.UNITS.kN_m_C;
            int u = 0;
            DA.GetData(0, ref u);
            try { units = (StructureAnalysisModel.UNITS)u; } catch (Exception) { }
            pelnoVan.Units = units;
            // The template is resolved against the current document with the template filter. A
            // missing file is reported as an error and cleared to empty, and the bake still goes
            // ahead without it.
            if (DA.GetData(1, ref template)) {
                template = ggGHBasic.prepareFilePath(template, OnPingDocument(), ggGH.iTemplateFilter, true);
                if (!File.Exists(template)) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Template file not found: " + template);
                    template = "";
                }
            }
            // Only a non-empty model name is resolved. An empty or absent one stays empty and is
            // passed as DocumentPath.
            if (DA.GetData(2, ref model) && !string.IsNullOrEmpty(model))
                model = ggGHBasic.prepareFilePath(model, OnPingDocument(), ggGH.iTemplateFilter, true);
            DA.GetData(3, ref saveOptions);
            // Index 6 is Run Analysis and feeds UpdateTag. Index 4 (Save Model) feeds
            // SaveModelOnBake.
            DA.GetData(6, ref update);
            pelnoVan.UpdateTag = update;
            // The options are built from the paths as they stand after resolution, including a
            // template cleared because its file was missing.
            ZenviNia.Structure.StructureAnalysisModel.BakeOptions options = new ZenviNia.Structure.StructureAnalysisModel.BakeOptions() { DocumentPath = model, TemplatePath = template };
            bool saveMdl = false;
            DA.GetData(4, ref saveMdl);
            options.SaveModelOnBake = saveMdl;
            DA.GetData(7, ref appDir);
            pelnoVan.ApplicationPath = appDir;
            bool run = false;
            // A true Activate input sets both run and mAnalysis. After a bake, mAnalysis is set
            // back to run, so it stays true only when the bake was triggered by this input.
            if (DA.GetData(8, ref run) && run)
                mAnalysis = true;
            try {
                // Any one of button, menu or Activate triggers the bake. Otherwise the solution is
                // aborted, so no output is set.
                if (ButtonActivate() || MenuActivate() || run) {
                    string message = "";
                    // bakeVirtual reports through the ref message. A non-empty message is raised
                    // as an error even when success is true.
                    bool success = pelnoVan.bakeVirtual(options, ref message);
                    if(!string.IsNullOrEmpty(message))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                    DA.SetData(0, success);
                    if(success)
                        DA.SetData(1, new GH_StructModel(new StructModelContainer(true, options)));
                    mAnalysis = run;
                }
                else
                    DA.AbortComponentSolution();
            }
            catch (Exception ex) {
                // Any exception thrown inside the try, including one from bakeVirtual, becomes a
                // single error made of the component prefix, the exception text and the stack
                // trace. Outputs not yet set stay empty.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHConstants.ComponentPrefix + ex.Message + ex.StackTrace);
            }
        }
        #region IO
        public override bool Read(GH_IO.Serialization.GH_IReader reader) {
            // activeComponent is pointed at this component before the settings are fetched and
            // before the base read runs.
            ggBakeAbstract.activeComponent = this;
            bool bl = false;
            ggGHSettingsDocObject ggSet = ggGHSettingsDocObject.EnsureSettings(this);
            // BakeClipboard is optional in the stored file. When it is absent, PlaceInClipboard in
            // the settings keeps its current value.
            if (reader.TryGetBoolean("BakeClipboard", ref bl))
                ggSet.BakeOptions.PlaceInClipboard = bl;
            return base.Read(reader);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
            return base.Write(writer);
        }
        /// <summary>
        /// This fixed GUID identifies the component type in saved definitions. Changing it stops
        /// existing files from matching this class.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("aff835d1-5a89-49f9-8e2c-430979985144"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgv; } }
        #endregion
    }
}
