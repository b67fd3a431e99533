// Stands in for the CAD host's runtime helpers (Rhino.Runtime): the common base of geometry and document items, and host queries.
using System;

namespace Rhino.Runtime
{
    public class CommonObject
    {
        public virtual bool IsValid { get { return true; } }

        public bool IsValidWithLog(out string log)
        {
            bool valid = IsValid;
            log = valid ? "" : GetType().Name + " is not valid.";
            return valid;
        }
    }

    public static class HostUtils
    {
        public static bool RunningOnOSX { get { return Environment.OSVersion.Platform == PlatformID.MacOSX; } }

        // No OLE server runs here, so there are no alerts to show or hide.
        public static void DisplayOleAlerts(bool display) { }
    }
}
