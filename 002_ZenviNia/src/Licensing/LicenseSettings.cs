/// <summary>
/// Names the licence messages, the plug-in lookup and the file dialogs use.
/// </summary>
internal static class LicenseSettings
{
    /// <summary>
    /// Prefix of the plug-in's command scripts.
    /// </summary>
    internal static string commandPrefix = "welreLix";
    /// <summary>
    /// Id of the CAD plug-in, as the host looks it up.
    /// </summary>
    internal static string pluginId = "02916f47-2a5b-4c6a-ae08-e739c66000b8";
    /// <summary>
    /// Filter of the dialog that picks a model text file.
    /// </summary>
    internal static string modelFileFilter = "CSIBridge Data (*.b2k)|*.b2k";
    /// <summary>
    /// The product and build the licence is for; licence messages end with it.
    /// </summary>
    internal static string licenseOptionsString = "ZenviNia " + typeof(LicenseSettings).Assembly.GetName().Version.ToString();
}
