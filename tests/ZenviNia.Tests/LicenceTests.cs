/*
 * Checks that licensed features report a refusal when there is no licence: the allocators, the IFC
 * conversions and geometry, and the licence request commands pointed at a refusing or unreachable
 * server. The last two tests rewrite this machine's settings file through KeepingSettings. It
 * keeps the file's earlier bytes and writes them back, or deletes the file if none existed, so
 * each run leaves the settings as it found them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LicenseServer;
using Xunit;
using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void AllocatorsRefuseWithoutLicence()
        {
            // Carriage returns are stripped so the expected text, written with bare newlines,
            // matches whatever line endings the host prints.
            string output = HostRun.Definition("a ggCreateOrFindPoint Point=0,0,0", "set ggCreateList NamedItems=a.Node Name=ends").Replace("\r", "");
            Assert.Contains("List: (none)\n  error: 1 \n  error: No licence found for ZenviNia 1.0.0.0. Not licensed for GxSAP bridge", output);

            // ThrowsAny accepts any exception type, because only the message prefix is checked.
            Exception refusal = Assert.ThrowsAny<Exception>(() => pelnoVan.allocateAutoSelect("AS", new List<StructPropSec>(), 0, "", SAPAutoSelect.Type.STEEL));
            Assert.StartsWith("Invalid license: ZenviNia", refusal.Message);
        }

        [Fact]
        public void ConversionsRefuseWithoutLicence()
        {
            string output = HostRun.Main("command", "welreLixConvertToIFC");
            Assert.Contains("welreLixConvertToIFC: Failure", output);
            // The absence of this line shows the conversion stopped before it read the model.
            Assert.DoesNotContain("Reading from Grasshopper model", output);
            Assert.Contains("welreLixConvertFromIFC: Failure", HostRun.Main("command", "welreLixConvertFromIFC"));

            IfcCartesianPoint point = new IfcCartesianPoint(new DatabaseIfc(), 0, 0, 0);
            Exception refusal = Assert.ThrowsAny<Exception>(() => point.GetBrep(new IfcRepresentationItem.GeometryGenerateOptions(0.001, 0.001, 0.01)));
            Assert.StartsWith("No licence found", refusal.Message);
        }

        /// <summary>Runs a job given this machine's settings file, and puts back what was there.</summary>
        static void KeepingSettings(Action<string> job)
        {
            // The options object is built with an empty argument only to get the settings path
            // from appPath.
            string file = new StructDocOptions("").appPath(AppStrings.kAppName);
            // A null here records that no file existed, which the finally block turns into a
            // delete.
            byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                job(file);
            }
            finally
            {
                // This runs even when an assertion inside job fails, so a failed test does not
                // leave a rewritten settings file behind.
                if (kept == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, kept);
            }
        }

        /// <summary>The licence server setting of this machine's settings file points at the refusing server.</summary>
        [Fact]
        public void LicenceServerRefusesRequests()
        {
            // Port 0 lets the system pick a free port, and server.Address carries the real one;
            // the using block stops the server after the settings are restored.
            using (RefusingLicenseServer server = RefusingLicenseServer.Start(0))
                KeepingSettings(file =>
                {
                    // Replaces the whole settings file with a minimal document that holds only the
                    // licence server element.
                    File.WriteAllText(file, "<MelmeBexOptions><licenseServer>" + server.Address + "</licenseServer></MelmeBexOptions>");
                    string output = HostRun.Main("command", "welreLixZZLicenseRequest").Replace("\r", "");
                    Assert.Contains("Licence server: Refused: this server issues no licence", output);
                    // The update command is checked on its own: besides the refusal line, it must
                    // also report Failure.
                    output = HostRun.Main("command", "welreLixZZLicenseUpdate").Replace("\r", "");
                    Assert.Contains("Licence server: Refused: this server issues no licence", output);
                    Assert.Contains("welreLixZZLicenseUpdate: Failure", output);
                });
        }

        /// <summary>A licence server the program saved (a port of this machine where nothing listens) is used at the next start.</summary>
        [Fact]
        public void SavedLicenceServerIsUsedAtTheNextStart()
        {
            // Binding port 0 and then stopping the listener yields a loopback port that was free a
            // moment ago and now has no listener, so requests to it should fail to connect.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/JalmeMex";
            listener.Stop();
            KeepingSettings(file =>
            {
                // A first start creates the options that the next two lines change and save.
                HostRun.Main();
                OptionsHost.Current.Options.licenseServer = address;
                GGRhinoUtil.Instance.SaveAppSettings();
                // The message must name the same address, so the saved value is what this later
                // start used.
                Assert.Contains("Licence server not reached at " + address, HostRun.Main("command", "welreLixZZLicenseRequest"));
            });
        }
    }
}
