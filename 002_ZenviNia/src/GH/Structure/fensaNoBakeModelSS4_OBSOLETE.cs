/*
 * Hidden Grasshopper component that bakes a structure model through the inherited pelnoVan member.
 * SolveInstance reads the units, template and model paths, the save-model flag, a license level
 * and the application directory. It writes the units, update tag and application path onto
 * pelnoVan and collects the paths, save flag and license level into a BakeOptions object. A bake
 * happens only when the button, the menu or the boolean at input 0 is true. On success the same
 * options object seeds the output model container, and bake messages go both to the canvas and to
 * the Message output.
 */
using System;

using System.IO;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class fensaNoBakeModelSS4_OBSOLETE : fensaNoBakeModel
    {
        public fensaNoBakeModelSS4_OBSOLETE()
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            // SolveInstance reads input 0 into run, so a true value here triggers a bake just as
            // the button or menu does.
            pManager.AddBooleanParameter("Update", "Update", "Update if Model or ApplicationInstance is disconnected.", GH_ParamAccess.item, false);
            string[] unitNames = Enum.GetNames(typeof(StructureAnalysisModel.UNITS));
            pManager.AddIntegerParameter("Units", "U", "Units" + ggGHBasic.createOptionString(unitNames), GH_ParamAccess.item, 5);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, unitNames);
            pManager.AddTextParameter("Template File", "Template", "File name for unit system template\r\nFull path or if file resident in IN directory (defaults based on units if not supplied)", GH_ParamAccess.item);
            pManager.AddTextParameter("Model File", "Model", "File name for model file to save\r\nIf empty model not saved\r\nPath relative to IN directory\r\nIf model file self overwritten" + ggGHConstants.AppName + "\r\n" + ggGHBasic.modelFilter(ggGH.iTemplateFilter), GH_ParamAccess.item);
            pManager.AddBooleanParameter("Save Options", "Save", "Save(True) the options used to bake the model (Optional | Default True)", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Save Model", "Save", "Save(True) the baked model\r\n(Optional | Default False if Hypermesh path used)", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Options", "Opt", "Options For Model Analysis\r\nSee h_hGG-BakeModelOptions", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Run Analysis", "Analyse", "Update current component run analysis in client application after model is baked.", GH_ParamAccess.item, false);
            pManager.AddTextParameter("Application Directory", "App", "App install directory.", GH_ParamAccess.item);
            string[] levelNames = Enum.GetNames(typeof(LicenseLevel));
            pManager.AddIntegerParameter("License Level", "Level", "License level of application" + ggGHBasic.createOptionString(levelNames), GH_ParamAccess.item, 0);
            // pManager[9] is the License Level parameter just added. Named values pair its
            // integers with the LicenseLevel names.
            ggGHBasic.AddNamedValues(pManager[9] as Param_Integer, levelNames);
            // Template, Model, Options and Application Directory are the inputs without a default
            // value, so only they are made optional.
            pManager[2].Optional = pManager[3].Optional = pManager[6].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddBooleanParameter("Success", "S", "Model baked successfully", GH_ParamAccess.item);
            pManager.AddGenericParameter("h_StuctModel", "Mdl", "h_Struct Model resident in application as a COM object.  It can be compared to a local h_StructModel using h_cModelIntegrity", GH_ParamAccess.item);
            pManager.AddTextParameter("Message", "M", "Error message for model bake failure", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            string template = "";
            string model = "";
            bool saveOptions = true;
            bool update = true;
            // These are fallbacks for inputs that return no data. GetData leaves the ref variable
            // as it is when it returns false.
            int lvl = 0;
            string appDir = "";
            StructureAnalysisModel.UNITS units = StructureAnalysisModel.UNITS.kN_m_C;
            int u = 0;
            DA.GetData(1, ref u);
            try { units = (StructureAnalysisModel.UNITS)u; } catch (Exception) { }
            pelnoVan.Units = units;
            // The template is resolved against the document with the template filter. If the file
            // does not exist, an error is raised and the path is cleared so the bake proceeds
            // without it.
            if (DA.GetData(2, ref template)) {
                template = ggGHBasic.prepareFilePath(template, OnPingDocument(), ggGH.iTemplateFilter, true);
                if (!File.Exists(template)) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Template file not found: " + template);
                    template = "";
                }
            }
            // Only a non-empty model name is resolved. Otherwise DocumentPath receives the empty
            // string.
            if (DA.GetData(3, ref model) && !string.IsNullOrEmpty(model))
                model = ggGHBasic.prepareFilePath(model, OnPingDocument(), ggGH.iTemplateFilter, true);
            DA.GetData(4, ref saveOptions);
            // Input 7 is Run Analysis; its value goes to the update tag, while input 5 sets
            // SaveModelOnBake.
            DA.GetData(7, ref update);
            pelnoVan.UpdateTag = update;
            ZenviNia.Structure.StructureAnalysisModel.BakeOptions options = new ZenviNia.Structure.StructureAnalysisModel.BakeOptions() { DocumentPath = model, TemplatePath = template };
            bool saveMdl = false;
            DA.GetData(5, ref saveMdl);
            options.SaveModelOnBake = saveMdl;
            // The license level is applied only when supplied. The chained assignment stores the
            // cast value in both MenuSelectLicense and options.LicenseLevel. Any exception there
            // is swallowed and the bake continues.
            if (DA.GetData(9, ref lvl))
                try { options.LicenseLevel = MenuSelectLicense = (LicenseLevel)lvl; } catch { }
            DA.GetData(8, ref appDir);
            pelnoVan.ApplicationPath = appDir;
            bool run = false;
            // A true input 0 sets both run and mAnalysis. After a bake, mAnalysis is reset to run,
            // so a bake triggered by button or menu with input 0 false leaves it false.
            if (DA.GetData(0, ref run) && run)
                mAnalysis = true;
            // message is declared outside the try so the catch can report the bake's own message,
            // when there is one, in place of the exception text.
            string message = "";
            try {
                if (ButtonActivate() || MenuActivate() || run) {
                    bool success = pelnoVan.bakeVirtual(options, ref message);
                    // A non-empty message is raised as an error and also written to output 2,
                    // whether or not the bake succeeded.
                    if (!string.IsNullOrEmpty(message)) {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
                        DA.SetData(2, message);
                    }
                    DA.SetData(0, success);
                    // The output container reuses the options passed to the bake, including the
                    // license level set above.
                    if (success) 
                        DA.SetData(1, new GH_StructModel(new StructModelContainer(true, options)));
                    mAnalysis = run;
                }
                else
                    DA.AbortComponentSolution();
            }
            catch (Exception ex) {
                // If bakeVirtual had already filled message before the exception, that message is
                // shown. Otherwise the prefix, exception text and stack trace are shown.
                if (string.IsNullOrEmpty(message))
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHConstants.ComponentPrefix + ex.Message + ex.StackTrace);
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
            }
        }
        /// <summary>
        /// This fixed GUID identifies the component in saved definitions, so it must stay unchanged
        /// for existing files to load it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("8eee6bc6-2c92-427c-a7f8-a9618bc42963"); } }
    }
}
