// Stands in for the CAD host's command-line input (Rhino.Input, Rhino.Input.Custom): every prompt takes its answer from ScriptedAnswers.
using System;
using System.Collections.Generic;
using System.Globalization;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input.Custom;

namespace Rhino.Input
{
    public enum GetResult
    {
        Cancel = 0,
        Nothing = 1,
        Option = 2,
        Number = 3,
        Object = 4,
    }

    /// <summary>
    /// The answers a host scripts for the prompts, taken in order. An answer is an option name
    /// ("Name" flips a toggle or takes the next answer as the value, "Name=value" sets it), object
    /// ids separated by spaces or commas, a number, or "" for Enter. An empty queue cancels.
    /// </summary>
    public static class ScriptedAnswers
    {
        static readonly LinkedList<string> answers = new LinkedList<string>();

        public static int Count { get { return answers.Count; } }

        public static void Add(params string[] scripted)
        {
            foreach (string answer in scripted)
                answers.AddLast(answer ?? "");
        }

        /// <summary>Puts these answers before those already queued.</summary>
        public static void AddFirst(IEnumerable<string> scripted)
        {
            LinkedListNode<string> before = answers.First;
            foreach (string answer in scripted)
            {
                if (before == null)
                    answers.AddLast(answer ?? "");
                else
                    answers.AddBefore(before, answer ?? "");
            }
        }

        public static void Clear() { answers.Clear(); }

        /// <summary>Takes the next answer and writes "prompt: answer"; false when there is none.</summary>
        internal static bool Next(string prompt, out string answer)
        {
            if (answers.Count == 0)
            {
                answer = null;
                RhinoApp.WriteLine(prompt + ": (no answer, cancelled)");
                return false;
            }
            answer = answers.First.Value;
            answers.RemoveFirst();
            RhinoApp.WriteLine(prompt + ": " + answer);
            return true;
        }
    }

    public static class RhinoGet
    {
        /// <summary>The next answer as the text; Enter gives Nothing, or Success when acceptNothing.</summary>
        public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
        {
            string answer;
            if (!ScriptedAnswers.Next(prompt, out answer))
                return Result.Cancel;
            if (answer.Length == 0)
                return acceptNothing ? Result.Success : Result.Nothing;
            outputString = answer;
            return Result.Success;
        }
    }
}

namespace Rhino.Input.Custom
{
    public class CommandLineOption
    {
        internal CommandLineOption(int index, string englishName)
        {
            Index = index;
            EnglishName = englishName;
        }

        public int Index { get; private set; }
        public string EnglishName { get; private set; }
    }

    public class OptionToggle
    {
        public OptionToggle(bool initialValue, string offValue, string onValue)
        {
            CurrentValue = initialValue;
            OffValue = offValue;
            OnValue = onValue;
        }

        public bool CurrentValue { get; set; }
        public string OffValue { get; private set; }
        public string OnValue { get; private set; }
    }

    public class OptionDouble
    {
        public OptionDouble(double initialValue) { CurrentValue = initialValue; }
        public double CurrentValue { get; set; }
    }

    public class OptionInteger
    {
        public OptionInteger(int initialValue) { CurrentValue = initialValue; }
        public int CurrentValue { get; set; }
    }

    public abstract class GetBaseClass
    {
        class Entry
        {
            public CommandLineOption Option;
            public OptionToggle Toggle;
            public OptionDouble Double;
            public OptionInteger Integer;
        }

        readonly List<Entry> options = new List<Entry>();
        string prompt = "";
        bool acceptNothing;
        CommandLineOption chosen;
        GetResult result = GetResult.Cancel;

        public void SetCommandPrompt(string prompt) { this.prompt = prompt ?? ""; }
        public void AcceptNothing(bool enable) { acceptNothing = enable; }

        /// <summary>Options are numbered from 1; a null option is not added and gives -1.</summary>
        public int AddOptionToggle(string englishName, ref OptionToggle toggleValue)
        {
            return toggleValue == null ? -1 : AddOption(new Entry { Toggle = toggleValue }, englishName);
        }

        /// <summary>
        /// The prompt argument is ignored in this stub, whereas the library shows it when asking
        /// for the option's new value; here a value that is not given as "Name=value" is read under
        /// the option's English name instead (see Ask).
        /// </summary>
        public int AddOptionDouble(string englishName, ref OptionDouble numberValue, string prompt = null)
        {
            return numberValue == null ? -1 : AddOption(new Entry { Double = numberValue }, englishName);
        }

        public int AddOptionInteger(string englishName, ref OptionInteger intValue, string prompt = null)
        {
            return intValue == null ? -1 : AddOption(new Entry { Integer = intValue }, englishName);
        }

        int AddOption(Entry entry, string englishName)
        {
            entry.Option = new CommandLineOption(options.Count + 1, englishName);
            options.Add(entry);
            return entry.Option.Index;
        }

        /// <summary>The option the last answer chose.</summary>
        public CommandLineOption Option() { return chosen; }

        public Result CommandResult()
        {
            switch (result)
            {
                case GetResult.Cancel: return Result.Cancel;
                case GetResult.Nothing: return acceptNothing ? Result.Success : Result.Nothing;
                default: return Result.Success;
            }
        }

        /// <summary>A result reached without asking.</summary>
        internal GetResult Answered(GetResult got)
        {
            chosen = null;
            return result = got;
        }

        /// <summary>
        /// Takes the next answer: an option, Enter, or (through readValue) what this getter asks
        /// for. readValue returns Cancel for an answer it can't use.
        /// </summary>
        internal GetResult Ask(Func<string, GetResult> readValue)
        {
            chosen = null;
            string answer;
            // Unlike the library, which waits for the user at the command line, this stub takes
            // the answer from the ScriptedAnswers queue. An empty queue gives Cancel, as the user
            // pressing Escape would.
            if (!ScriptedAnswers.Next(prompt, out answer))
                return result = GetResult.Cancel;
            answer = answer.Trim();
            if (answer.Length == 0)
                return result = GetResult.Nothing;
            string name = answer, value = null;
            int equals = answer.IndexOf('=');
            if (equals > 0)
            {
                name = answer.Substring(0, equals).Trim();
                value = answer.Substring(equals + 1).Trim();
            }
            Entry entry = options.Find(e => string.Equals(e.Option.EnglishName, name, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                result = readValue(answer);
                if (result == GetResult.Cancel)
                    RhinoApp.WriteLine("Answer not understood, cancelled: " + answer);
                return result;
            }
            chosen = entry.Option;
            if (entry.Toggle != null && value == null)
                entry.Toggle.CurrentValue = !entry.Toggle.CurrentValue;
            else
            {
                if (value == null && !ScriptedAnswers.Next(entry.Option.EnglishName, out value))
                    return result = GetResult.Cancel;
                SetOption(entry, value);
            }
            return result = GetResult.Option;
        }

        static void SetOption(Entry entry, string value)
        {
            double number;
            int integer;
            bool parsed = true;
            if (entry.Toggle != null)
            {
                if (string.Equals(value, entry.Toggle.OnValue, StringComparison.OrdinalIgnoreCase) || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase))
                    entry.Toggle.CurrentValue = true;
                else if (string.Equals(value, entry.Toggle.OffValue, StringComparison.OrdinalIgnoreCase) || string.Equals(value, "false", StringComparison.OrdinalIgnoreCase))
                    entry.Toggle.CurrentValue = false;
                else
                    parsed = false;
            }
            else if (entry.Double != null && (parsed = ParseNumber(value, out number)))
                entry.Double.CurrentValue = number;
            else if (entry.Integer != null && (parsed = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer)))
                entry.Integer.CurrentValue = integer;
            if (!parsed)
                RhinoApp.WriteLine("Value not understood, option " + entry.Option.EnglishName + " unchanged: " + value);
        }

        internal static bool ParseNumber(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }

    public class GetOption : GetBaseClass
    {
        public GetOption() { }

        /// <summary>Option or Nothing; any other answer cancels.</summary>
        public GetResult Get() { return Ask(answer => GetResult.Cancel); }
    }

    public class GetInteger : GetBaseClass
    {
        int number;
        bool hasDefault;

        public GetInteger() { }

        public void SetDefaultInteger(int defaultValue)
        {
            number = defaultValue;
            hasDefault = true;
        }

        /// <summary>Enter takes the default, when one is set.</summary>
        public GetResult Get()
        {
            GetResult got = Ask(answer => int.TryParse(answer, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? GetResult.Number : GetResult.Cancel);
            return got == GetResult.Nothing && hasDefault ? Answered(GetResult.Number) : got;
        }

        public int Number() { return number; }
    }

    public class GetObject : GetBaseClass
    {
        readonly List<ObjRef> picked = new List<ObjRef>();
        bool preSelect = true;

        public GetObject() { }

        /// <summary>None lets every type through.</summary>
        public ObjectType GeometryFilter { get; set; }
        /// <summary>
        /// Stored only: nothing in this stub reads it, so sub-objects are never picked. In the
        /// library, turning this on lets the user pick parts of an object, such as a face or an
        /// edge.
        /// </summary>
        public bool SubObjectSelect { get; set; }

        /// <summary>
        /// ignoreUnacceptablePreselectedObjects is ignored in this stub. The library uses it to
        /// decide how pre-selected objects that the filter rejects are treated.
        /// </summary>
        public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) { preSelect = enable; }
        public void DisablePreSelect() { preSelect = false; }

        public GetResult Get() { return GetMultiple(1, 1); }

        /// <summary>
        /// Objects already selected in the active document are taken when pre-selection is on;
        /// otherwise the answer lists object ids. maximumNumber 0 means no limit.
        /// </summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            picked.Clear();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (preSelect)
            {
                List<RhinoObject> selected = doc.Objects.Selected(GeometryFilter);
                if (selected.Count > 0 && selected.Count >= minimumNumber && (maximumNumber <= 0 || selected.Count <= maximumNumber))
                {
                    foreach (RhinoObject obj in selected)
                        picked.Add(new ObjRef(doc, obj.Id));
                    return Answered(GetResult.Object);
                }
            }
            return Ask(answer => ReadObjects(doc, answer, minimumNumber, maximumNumber));
        }

        GetResult ReadObjects(RhinoDoc doc, string answer, int minimumNumber, int maximumNumber)
        {
            foreach (string word in answer.Split(new[] { ' ', ',', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Guid id;
                RhinoObject obj = Guid.TryParse(word, out id) ? doc.Objects.Find(id) : null;
                if (obj == null || (GeometryFilter != ObjectType.None && (GeometryFilter & obj.ObjectType) == 0))
                {
                    picked.Clear();
                    return GetResult.Cancel;
                }
                picked.Add(new ObjRef(doc, id));
            }
            if (picked.Count < Math.Max(minimumNumber, 1) || (maximumNumber > 0 && picked.Count > maximumNumber))
            {
                picked.Clear();
                return GetResult.Cancel;
            }
            return GetResult.Object;
        }

        public int ObjectCount { get { return picked.Count; } }
        public ObjRef Object(int index) { return picked[index]; }
    }
}
