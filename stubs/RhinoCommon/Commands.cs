// Stands in for the CAD host's commands (Rhino.Commands): the command base, its results and the registry a host runs commands from.
using System;
using System.Collections.Generic;
using System.Text;
using Rhino.Input;

namespace Rhino.Commands
{
    public enum Result
    {
        Success = 0,
        Cancel = 1,
        Nothing = 2,
        Failure = 3,
    }

    public enum RunMode
    {
        Interactive = 0,
        Scripted = 1,
    }

    [Flags]
    public enum Style
    {
        None = 0,
        ScriptRunner = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles) { Styles = styles; }
        public Style Styles { get; private set; }
    }

    public abstract class Command
    {
        static readonly List<Command> registry = new List<Command>();
        static int running;

        /// <summary>Every command made is registered under its English name; a later one of the same name takes its place.</summary>
        protected Command()
        {
            registry.RemoveAll(c => string.Equals(c.EnglishName, EnglishName, StringComparison.OrdinalIgnoreCase));
            registry.Add(this);
        }

        public abstract string EnglishName { get; }
        public virtual Guid Id { get { return GetType().GUID; } }

        public Style Style
        {
            get
            {
                object[] found = GetType().GetCustomAttributes(typeof(CommandStyleAttribute), true);
                return found.Length == 0 ? Style.None : ((CommandStyleAttribute)found[0]).Styles;
            }
        }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        /// <summary>True while a command runs.</summary>
        public static bool InCommand() { return running > 0; }

        /// <summary>Runs the command on the document (the active one when null); prompts take their answers from ScriptedAnswers.</summary>
        public Result Run(RhinoDoc doc, RunMode mode)
        {
            running++;
            try
            {
                return RunCommand(doc ?? RhinoDoc.ActiveDoc, mode);
            }
            finally
            {
                running--;
            }
        }

        public static Command Find(string englishName)
        {
            return registry.Find(c => string.Equals(c.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
        }

        public static Command[] GetCommands() { return registry.ToArray(); }

        /// <summary>
        /// Runs "Name word word ...": the name may start with _, - or !; the words, split at spaces
        /// (a word in double quotes may hold spaces), are answered to the command's prompts first.
        /// True when the command is found and succeeds.
        /// </summary>
        public static bool RunScript(string script, RhinoDoc doc)
        {
            List<string> words = SplitWords(script ?? "");
            if (words.Count == 0)
                return false;
            Command command = Find(words[0].TrimStart('_', '-', '!'));
            if (command == null)
            {
                RhinoApp.WriteLine("Unknown command: " + words[0]);
                return false;
            }
            words.RemoveAt(0);
            ScriptedAnswers.AddFirst(words);
            return command.Run(doc, RunMode.Scripted) == Result.Success;
        }

        static List<string> SplitWords(string text)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
                words.Add(word.ToString());
            return words;
        }
    }
}
