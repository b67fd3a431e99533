/*
 * Defines the plug-in's Rhino commands. Each one is a thin wrapper over a GGRhinoUtil.Instance
 * method, and there is also a small class of .bdb naming constants. All command names except
 * GGInterpret's are built from ggPluginAssembly.strCmdPref. The import and IFC commands turn a
 * bool result into Success or Failure. The license commands pass GGRhinoUtil's result straight
 * back, either directly or through a cast. Each command returns a fixed Guid as its Id, which
 * Rhino uses to tell commands apart, so these values must not change.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;

namespace ZenviNia
{
    /// <summary>
    /// Naming constants for the .bdb format. mLicRequest and mSupportRequest use the
    /// prefix-plus-suffix pattern, giving for example "welreLixZZSupportRequest".
    /// </summary>
    class ggPluginBasic
    {
        public ggPluginBasic() { }
        internal static string strCmdPref = "welreLix";
        public static System.Guid mPlugInID = new System.Guid("02916f47-2a5b-4c6a-ae08-e739c66000b8");
        internal static string abrev = "CSiBridge";
        internal static string mExt = ".bdb";
        internal static string fileDesc = "CSiBridge Data (*.bdb)";
        internal static string dlgFileDesc = "CSiBridge Data (*.bdb)|*.bdb";
        internal static string mStrModelType = "CSiBridge";
        internal static string mStrModelTypeAbrev = "CSiBridge";
        internal static string mLicRequest = strCmdPref + "ZZLicenseRequest";
        internal static string mSupportRequest = strCmdPref + "ZZSupportRequest";
    }

    public class SSIRequestLicense : Command
    {
        public override Guid Id { get { return new Guid("402d3175-8359-493a-b609-762864e087cf"); } }
        /// <summary>
        /// Uses ggPluginAssembly's prefix, not the one in ggPluginBasic, so the command name is
        /// welreLixZZLicenseRequest.
        /// </summary>
        public override string EnglishName { get { return ggPluginAssembly.mLicRequest; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // requestLicense already returns a Rhino Result, so it is passed straight back.
            return GGRhinoUtil.Instance.requestLicense();
        }
    }
    public class SSIUpdateLicense : Command
    {
        public override Guid Id { get { return new Guid("73eb9e84-810e-4e33-a27d-53a67de2607c"); } }
        public override string EnglishName { get { return ggPluginAssembly.strCmdPref + "ZZLicenseUpdate"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The value from updateLicense is cast to Result, so it must match a member of that
            // enum, such as 0 for Success.
            return (Result)GGRhinoUtil.Instance.updateLicense();
        }
    }
    public class ssiVerCommand : Command
    {
        public override Guid Id { get { return new Guid("dcfb6961-cb35-4752-a1a3-b8d21e02b6bb"); } }
        public override string EnglishName { get { return ggPluginAssembly.strCmdPref + "Version"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            // The full assembly name already includes a version, so the output shows it once in
            // the name and again after "Version".
            RhinoApp.Write(a.GetName()?.ToString() + " Version " + a.GetName().Version.ToString() + "\n");
            return Result.Success;
        }
    }
    public class ggSaveSettingsCommand : Command
    {
        public override Guid Id { get { return new Guid("2713ae9a-e8a8-4540-94cf-27390396b130"); } }
        public override string EnglishName { get { return ZenviNia.ggPluginAssembly.strCmdPref + "SaveSettings"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The settings are saved only when this command runs.
            GGRhinoUtil.Instance.SaveAppSettings(); return Result.Success;
        }
    }
    /// <summary>
    /// ScriptRunner lets the command run scripted Rhino commands from inside RunCommand.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class GGInterpret : Command
    {
        /// <summary>
        /// This is the only command name that does not use strCmdPref.
        /// </summary>
        public override string EnglishName { get { return "ggImportCSiBridge"; } }
        public override Guid Id { get { return new Guid("e52bc545-0098-46df-97be-786ebf7d59a3"); } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Rhino.Input.Custom.GetOption options = new Rhino.Input.Custom.GetOption();
            // An empty file name is passed, unlike ReadFile, which passes the path Rhino chose.
            // Interactivity follows the run mode, so a scripted run passes false.
            bool b = GGRhinoUtil.Instance.openModel(doc, "", mode == RunMode.Interactive);
            if (!b)
                return Result.Failure;
            return Result.Success;
        }
    }
    public class ggConvertToIFC : Command
    {
        public override Guid Id { get { return new Guid("84c7cba8-5f86-447c-8be5-fd3ee67e2dba"); } }
        public override string EnglishName { get { return ggPluginAssembly.strCmdPref + "ConvertToIFC"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // If the conversion returns false, Rhino reports Failure.
            bool b = GGRhinoUtil.Instance.ConvertToIFC();
            if (!b)
                return Result.Failure;
            return Result.Success;
        }
    }
    public class ggConvertFromIFC : Command
    {
        public override Guid Id { get { return new Guid("621b3bf9-f7cc-4f5a-bbce-91a22a54ae3c"); } }
        public override string EnglishName { get { return ggPluginAssembly.strCmdPref + "ConvertFromIFC"; } }
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Same mapping as ggConvertToIFC: false from convertFromIFC becomes Result.Failure.
            bool b = GGRhinoUtil.Instance.convertFromIFC();
            if (!b)
                return Result.Failure;
            return Result.Success;
        }
    }
}
