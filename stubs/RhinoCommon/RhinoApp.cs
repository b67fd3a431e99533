// Stands in for the CAD host's application object (Rhino.RhinoApp) and its settings store (Rhino.PersistentSettings).
using System;
using System.Collections.Generic;
using System.IO;
using Rhino.PlugIns;

namespace Rhino
{
    public static class RhinoApp
    {
        /// <summary>The stand-in's own assembly version.</summary>
        public static Version Version { get { return typeof(RhinoApp).Assembly.GetName().Version; } }
        public static int ExeVersion { get { return Version.Major; } }
        public static int ExeServiceRelease { get { return Version.Minor; } }
        public static DateTime BuildDate
        {
            get
            {
                string location = typeof(RhinoApp).Assembly.Location;
                return string.IsNullOrEmpty(location) ? DateTime.MinValue : File.GetLastWriteTime(location).Date;
            }
        }

        /// <summary>There is no application window: this is a console host.</summary>
        public static bool IsRunningHeadless { get { return true; } }
        public static System.Windows.Forms.IWin32Window MainApplicationWindow { get { return null; } }

        public static void Write(string message) { Console.Write(message); }
        public static void WriteLine(string message) { Console.WriteLine(message); }

        /// <summary>The scripting object of a loaded plug-in, found by id or by name; null when it is not loaded.</summary>
        public static object GetPlugInObject(string plugIn)
        {
            Guid id;
            PlugIn found = Guid.TryParse(plugIn, out id) ? PlugIn.Find(id) : PlugIn.FindByName(plugIn);
            return found == null ? null : found.GetPlugInObject();
        }

        /// <summary>Runs "CommandName answer answer ...": the words after the name go first in the scripted answers.</summary>
        public static bool RunScript(string script, bool echo)
        {
            if (echo)
                WriteLine(script);
            return Commands.Command.RunScript(script, RhinoDoc.ActiveDoc);
        }
    }

    public class PersistentSettings
    {
        readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        readonly Dictionary<string, double> doubles = new Dictionary<string, double>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool TryGetString(string key, out string value) { return strings.TryGetValue(key, out value); }
        public bool TryGetDouble(string key, out double value) { return doubles.TryGetValue(key, out value); }
        public bool TryGetBool(string key, out bool value) { return bools.TryGetValue(key, out value); }

        public void SetString(string key, string value) { strings[key] = value; }
        public void SetDouble(string key, double value) { doubles[key] = value; }
        public void SetBool(string key, bool value) { bools[key] = value; }
    }
}
