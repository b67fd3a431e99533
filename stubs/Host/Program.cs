// Does the hosts' part for the plug-in pair, as the CAD host and its add-on would: loads the plug-in, runs its commands and file import, and solves definitions of components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Rhino;
using Rhino.Commands;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.PlugIns;

namespace Host
{
    static class Program
    {
        const string Usage = "usage: Host.exe [command NAME [answers...] | import FILE | run DEFINITION]";

        internal static int Main(string[] args)
        {
            Assembly cad = Assembly.Load("ZenviNia.Rhino");
            Assembly core = Assembly.Load("ZenviNia");
            PlugIn plugIn = LoadPlugIn(cad);
            int status = 2;
            try
            {
                if (args.Length == 0)
                    status = plugIn != null && plugIn.IsLoaded ? 0 : 1;
                else if (args[0] == "command" && args.Length > 1)
                    status = RunCommand(args[1], args.Skip(2).ToArray());
                else if (args[0] == "import" && args.Length == 2)
                    status = Import(plugIn as FileImportPlugIn, args[1]);
                else if (args[0] == "run" && args.Length == 2)
                    status = Run(core, args[1]);
                else
                    Console.WriteLine(Usage);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed: " + e);
                status = 1;
            }
            if (plugIn != null)
                plugIn.Shutdown();
            return status;
        }

        /// <summary>The types of an assembly that could be loaded.</summary>
        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>Makes the CAD plug-in's plug-in class and loads it under the id it registers (its static mPlugInID).</summary>
        static PlugIn LoadPlugIn(Assembly cad)
        {
            Type type = Types(cad).FirstOrDefault(t => t.IsSubclassOf(typeof(PlugIn)) && !t.IsAbstract);
            if (type == null)
            {
                Console.WriteLine("No plug-in class in " + cad.GetName().Name);
                return null;
            }
            FieldInfo idField = type.GetField("mPlugInID", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            Guid id = idField != null ? (Guid)idField.GetValue(null) : type.GUID;
            PlugIn plugIn = (PlugIn)Activator.CreateInstance(type, true);
            string message;
            LoadReturnCode code = plugIn.Load(id, out message);
            Console.WriteLine("Load " + type.Name + " {" + id + "}: " + code + (string.IsNullOrEmpty(message) ? "" : ", " + message));
            return plugIn;
        }

        static int RunCommand(string name, string[] answers)
        {
            Command command = Command.Find(name);
            if (command == null)
            {
                Console.WriteLine("No command " + name);
                return 1;
            }
            ScriptedAnswers.Clear();
            ScriptedAnswers.Add(answers);
            Result result = command.Run(RhinoDoc.ActiveDoc, RunMode.Scripted);
            Console.WriteLine(name + ": " + result);
            return result == Result.Success ? 0 : 1;
        }

        static int Import(FileImportPlugIn importer, string file)
        {
            if (importer == null)
            {
                Console.WriteLine("No file import plug-in is loaded");
                return 1;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            bool read = importer.CallReadFile(Path.GetFullPath(file), 0, doc, new FileReadOptions());
            Console.WriteLine("Import " + file + ": " + (read ? "read" : "not read") + ", " + doc.Objects.Count() + " objects in the document");
            return read ? 0 : 1;
        }

        /// <summary>What each priority loader answered: the add-on loads an assembly once in a process.</summary>
        static readonly Dictionary<Type, GH_LoadingInstruction> priorityLoads = new Dictionary<Type, GH_LoadingInstruction>();

        /// <summary>
        /// Runs the component assembly's priority loaders (once), then builds the definition (a line a component or
        /// parameter: name, class name, input=value...) in a document, solves it and prints every output and message.
        /// Then each line "menu NAME ITEM" clicks the item in the object's context menu, solves again and prints again.
        /// </summary>
        static int Run(Assembly core, string definition)
        {
            foreach (Type type in Types(core).Where(t => t.IsSubclassOf(typeof(GH_AssemblyPriority)) && !t.IsAbstract))
            {
                GH_LoadingInstruction instruction;
                if (!priorityLoads.TryGetValue(type, out instruction))
                    priorityLoads[type] = instruction = ((GH_AssemblyPriority)Activator.CreateInstance(type)).PriorityLoad();
                Console.WriteLine("PriorityLoad " + type.Name + ": " + instruction);
                if (instruction == GH_LoadingInstruction.Abort)
                    return 1;
            }
            GH_Document doc = new GH_Document();
            List<KeyValuePair<string, IGH_ActiveObject>> objects = new List<KeyValuePair<string, IGH_ActiveObject>>();
            List<KeyValuePair<IGH_ActiveObject, List<string>>> clicks = new List<KeyValuePair<IGH_ActiveObject, List<string>>>();
            string[] lines = File.ReadAllLines(definition);
            for (int n = 0; n < lines.Length; n++)
            {
                List<string> words = Words(lines[n]);
                if (words.Count == 0)
                    continue;
                string where = definition + ":" + (n + 1) + ": ";
                if (words[0] == "menu" && words.Count == 3)
                {
                    string[] names = words[1].Split('.');
                    IGH_ActiveObject target = objects.FirstOrDefault(o => o.Key == names[0]).Value;
                    if (target != null && names.Length > 1)
                        target = Find(Params(target, true), names[1]) ?? Find(Params(target, false), names[1]);
                    if (target == null)
                        return Fail(where + "no component or parameter " + words[1]);
                    clicks.Add(new KeyValuePair<IGH_ActiveObject, List<string>>(target, words));
                    continue;
                }
                Type type = words.Count < 2 ? null : Types(core).FirstOrDefault(t => (t.Name == words[1] || t.FullName == words[1]) && typeof(IGH_ActiveObject).IsAssignableFrom(t) && !t.IsAbstract);
                if (type == null)
                    return Fail(where + "no component or parameter class " + (words.Count < 2 ? "given" : words[1]));
                IGH_ActiveObject obj = (IGH_ActiveObject)Activator.CreateInstance(type);
                doc.AddObject(obj, false);
                foreach (string input in words.Skip(2))
                {
                    int equals = input.IndexOf('=');
                    IGH_Param target = equals > 0 ? Find(Params(obj, true), input.Substring(0, equals)) : null;
                    if (target == null)
                        return Fail(where + "no input " + input);
                    string value = input.Substring(equals + 1);
                    int dot = value.IndexOf('.');
                    IGH_ActiveObject other = dot > 0 ? objects.FirstOrDefault(o => o.Key == value.Substring(0, dot)).Value : null;
                    IGH_Param source = other != null ? Find(Params(other, false), value.Substring(dot + 1)) : Literal(doc, value);
                    if (source == null)
                        return Fail(where + "no output " + value);
                    target.AddSource(source);
                }
                objects.Add(new KeyValuePair<string, IGH_ActiveObject>(words[0], obj));
            }
            Instances.DocumentServer.AddDocument(doc);
            doc.NewSolution(false);
            Print(objects);
            foreach (KeyValuePair<IGH_ActiveObject, List<string>> click in clicks)
            {
                Console.WriteLine(string.Join(" ", click.Value));
                Click((GH_DocumentObject)click.Key, click.Value[2]);
                doc.NewSolution(false);
                Print(objects);
            }
            Instances.DocumentServer.RemoveDocument(doc);
            return 0;
        }

        static int Fail(string message)
        {
            Console.WriteLine(message);
            return 1;
        }

        /// <summary>The inputs or outputs of a component; a parameter placed on its own has no inputs and is its own output.</summary>
        static List<IGH_Param> Params(IGH_ActiveObject obj, bool inputs)
        {
            GH_Component component = obj as GH_Component;
            if (component != null)
                return inputs ? component.Params.Input : component.Params.Output;
            return inputs ? new List<IGH_Param>() : new List<IGH_Param> { (IGH_Param)obj };
        }

        static void Print(List<KeyValuePair<string, IGH_ActiveObject>> objects)
        {
            foreach (KeyValuePair<string, IGH_ActiveObject> entry in objects)
            {
                Console.WriteLine(entry.Key + " (" + entry.Value.GetType().Name + ")");
                foreach (IGH_Param output in Params(entry.Value, false))
                    Console.WriteLine("  " + output.Name + ": " + Values(output));
                Messages("  ", entry.Value);
                foreach (IGH_Param input in Params(entry.Value, true))
                    Messages("  " + input.Name + " ", input);
            }
        }

        /// <summary>
        /// Opens the object's context menu as the add-on does, then takes the items of the path (texts joined by '>') in
        /// turn: opens one that holds a sub-menu or control, clicks any other. Prints what the menu or a handler throws.
        /// </summary>
        static void Click(GH_DocumentObject obj, string path)
        {
            List<ToolStripDropDown> menus = new List<ToolStripDropDown>();
            try
            {
                menus.Add(new ContextMenuStrip());
                // Only the items the object adds itself are built here; Grasshopper's own context
                // menu also holds standard entries such as Preview, Enabled and Bake, which a path
                // given to this method cannot reach.
                obj.AppendAdditionalMenuItems(menus[0]);
                menus[0].Show(0, 0);
                foreach (string text in path.Split('>'))
                {
                    ToolStripMenuItem item = menus.Last().Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == text);
                    if (item == null)
                    {
                        Console.WriteLine("  no menu item " + text);
                        break;
                    }
                    if (!item.HasDropDownItems)
                        item.PerformClick();
                    else
                    {
                        item.ShowDropDown();
                        menus.Add(item.DropDown);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("  " + e.GetType().Name + ": " + e.Message);
            }
            foreach (ToolStripDropDown menu in Enumerable.Reverse(menus))
                menu.Dispose();
        }

        /// <summary>The words of a line, split at spaces outside double quotes; a line starting with # holds none.</summary>
        static List<string> Words(string line)
        {
            if (line.TrimStart().StartsWith("#"))
                return new List<string>();
            return Regex.Matches(line, "(?:\"[^\"]*\"|[^\\s\"])+").Cast<Match>().Select(m => m.Value.Replace("\"", "")).ToList();
        }

        /// <summary>A parameter by index, name or nickname.</summary>
        static IGH_Param Find(List<IGH_Param> parameters, string key)
        {
            int index;
            if (int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                return index >= 0 && index < parameters.Count ? parameters[index] : null;
            return parameters.FirstOrDefault(p => string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase))
                ?? parameters.FirstOrDefault(p => string.Equals(p.NickName, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A parameter in the document holding the literal's values, separated by ';'.</summary>
        static IGH_Param Literal(GH_Document doc, string text)
        {
            Param_GenericObject param = new Param_GenericObject();
            param.SetPersistentData(text.Split(';').Select(Value).ToArray());
            doc.AddObject(param, false);
            return param;
        }

        /// <summary>A bool, integer, number, point x,y,z, polyline curve of points joined by '/', or else the text.</summary>
        static object Value(string text)
        {
            bool flag;
            int integer;
            double number;
            if (bool.TryParse(text, out flag))
                return flag;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                return integer;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            double[] xyz = text.Split(',').Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : double.NaN).ToArray();
            if (xyz.Length == 3 && !xyz.Any(double.IsNaN))
                return new Point3d(xyz[0], xyz[1], xyz[2]);
            string[] corners = text.Split('/');
            if (corners.Length > 1 && corners.All(corner => Value(corner) is Point3d))
                return new PolylineCurve(corners.Select(corner => (Point3d)Value(corner)));
            return text;
        }

        /// <summary>The items, comma-separated; a branch each, led by its path, when there are several.</summary>
        static string Values(IGH_Param param)
        {
            IGH_Structure data = param.VolatileData;
            if (data.DataCount == 0)
                return "(none)";
            return string.Join("; ", data.Paths.Select(path => (data.PathCount > 1 ? path + " " : "") + string.Join(", ", data.get_Branch(path).Cast<object>().Select(item => item == null ? "<null>" : item.ToString()))));
        }

        static void Messages(string indent, IGH_ActiveObject obj)
        {
            foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark })
                foreach (string message in obj.RuntimeMessages(level))
                    Console.WriteLine(indent + level.ToString().ToLowerInvariant() + ": " + message);
        }
    }
}
