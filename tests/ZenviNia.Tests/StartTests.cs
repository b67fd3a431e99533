/*
 * Xunit tests that start the CAD host through HostRun.Main, which returns the host's output as a
 * string, and either check that text or call the loaded plug-in's file hooks directly.
 * LoadedPlugIn runs the host before looking the plug-in up by its ID, so every test that needs the
 * plug-in object depends on that start-up. One test replaces the shared static
 * StructureModel.mDocOptions and puts the original back in a finally block, so other tests still
 * see the original options.
 */
using System.IO;
using Rhino;
using Rhino.FileIO;
using Rhino.PlugIns;
using Xunit;
using ZenviNia.Structure;

namespace ZenviNia.Tests
{
    public class StartTests
    {
        /// <summary>The CAD plug-in, after the Host has loaded it.</summary>
        static FileImportPlugIn LoadedPlugIn()
        {
            HostRun.Main();
            // The cast assumes the plug-in found under this ID is a FileImportPlugIn; if it is
            // not, an InvalidCastException fails the test.
            return (FileImportPlugIn)PlugIn.Find(ggPluginAssembly.mPlugInID);
        }

        [Fact]
        public void PlugInLoadsAndShutsDown()
        {
            string output = HostRun.Main();
            Assert.Contains("Load ggPluginAssembly {02916f47-2a5b-4c6a-ae08-e739c66000b8}: Success", output);
            // Carriage returns are stripped so the check holds whether the host writes CRLF or LF
            // line endings, and the output must end with the settings file name.
            Assert.EndsWith("APP_NAME.settings\n", output.Replace("\r", ""));
            Assert.Contains("Settings saved: ", output);
        }

        [Fact]
        public void FileTypeIsTheModelFile()
        {
            FileTypeList types = LoadedPlugIn().CallAddFileTypes(new FileReadOptions());
            Assert.Equal(new[] { StructureAnalysisModel.FileTypeDescription }, types.Descriptions);
            Assert.Equal(new[] { StructureAnalysisModel.saveAs }, types.Extensions);
        }

        [Fact]
        public void DocumentKeepsTheModelOptions()
        {
            FileImportPlugIn plugIn = LoadedPlugIn();
            StructDocOptions kept = StructureModel.mDocOptions;
            try
            {
                // The options are reset to a fresh StructDocOptions before reading, so the values
                // checked after the read are expected to come from the archive.
                StructureModel.mDocOptions = new StructDocOptions("") { strColAxis = "Top", dNodeTol = 0.25, optDrawNodes = false };
                BinaryArchiveWriter archive = new BinaryArchiveWriter();
                Assert.True(plugIn.CallWriteDocument(RhinoDoc.ActiveDoc, archive, new FileWriteOptions()));
                // A write with FileVersion 2 is expected to return false, and it goes to its own
                // writer so the first archive stays intact.
                Assert.False(plugIn.CallWriteDocument(RhinoDoc.ActiveDoc, new BinaryArchiveWriter(), new FileWriteOptions { FileVersion = 2 }));
                StructureModel.mDocOptions = new StructDocOptions("");
                // The bytes written above are read back through a reader, which completes the
                // round trip of the options.
                plugIn.CallReadDocument(RhinoDoc.ActiveDoc, new BinaryArchiveReader(archive.ToArray()), new FileReadOptions());
                Assert.Equal("Top", StructureModel.mDocOptions.strColAxis);
                Assert.Equal(0.25, StructureModel.mDocOptions.dNodeTol);
                Assert.False(StructureModel.mDocOptions.optDrawNodes);
            }
            finally
            {
                // Restores the shared static even when an assert throws.
                StructureModel.mDocOptions = kept;
            }
        }

        [Fact]
        public void PlugInObjectIsThePlugIn()
        {
            FileImportPlugIn plugIn = LoadedPlugIn();
            Assert.Same(plugIn, plugIn.GetPlugInObject());
        }

        [Fact]
        public void CommandsRun()
        {
            Assert.Contains("ZenviNia.Rhino, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null Version 1.0.0.0\nwelreLixVersion: Success", HostRun.Main("command", "welreLixVersion").Replace("\r", ""));
            Assert.Contains("APP_NAME.settings\nwelreLixSaveSettings: Success", HostRun.Main("command", "welreLixSaveSettings").Replace("\r", ""));
            // The model-file prompt gets no answer, so the import is cancelled and reports
            // Failure.
            Assert.Contains("Model file: (no answer, cancelled)\nggImportCSiBridge: Failure", HostRun.Main("command", "ggImportCSiBridge").Replace("\r", ""));
        }

        [Fact]
        public void ExampleDefinitionSolves()
        {
            // example.def is expected next to the test assembly, in the application base
            // directory.
            string example = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "example.def");
            string output = HostRun.Main("run", example).Replace("\r", "");
            Assert.Contains("PriorityLoad ggGHAssembly: Proceed\na (ggCreateOrFindPoint)\n  Node: N:1,[0,0,0],isSpecial=true]\nb (ggCreateOrFindPoint)\n  Node: N:2,[4,0,3],isSpecial=true]\n", output);
            Assert.Contains("beam (ggCreateFrame)\n  Frame: ", output);
            Assert.DoesNotContain("Frame: (none)", output);
            Assert.Contains("\"type\": \"IfcCShapeProfileDef\"", output);
            Assert.Contains("\"Depth\": 200.0,\n  \"Width\": 75.0,\n  \"WallThickness\": 3.0,", output);
            // The material node is expected to fail on a licence check, while the whole output
            // must still contain no "Failed" text.
            Assert.Contains("steel (ggCreateEIMaterial)\n  Material: (none)\n  error: Solution exception:No licence found for ZenviNia", output);
            Assert.DoesNotContain("Failed", output);
        }
    }
}
