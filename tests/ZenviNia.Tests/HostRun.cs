using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenviNia.Tests
{
    /// <summary>Runs the Host (stubs/Host) as the program's start, and gives back what it prints.</summary>
    static class HostRun
    {
        internal static string Main(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Host.Program.Main(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Solves a definition (one component a line, as stubs/Host reads it).</summary>
        internal static string Definition(params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            try
            {
                return Main("run", file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
