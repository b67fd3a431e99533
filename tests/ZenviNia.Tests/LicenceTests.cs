using System;
using System.Collections.Generic;
using System.IO;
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
            string output = HostRun.Definition("a ggCreateOrFindPoint Point=0,0,0", "set ggCreateList NamedItems=a.Node Name=ends").Replace("\r", "");
            Assert.Contains("List: (none)\n  error: 1 \n  error: No licence found for ZenviNia 1.0.0.0. Not licensed for GxSAP bridge", output);

            Exception refusal = Assert.ThrowsAny<Exception>(() => pelnoVan.allocateAutoSelect("AS", new List<StructPropSec>(), 0, "", SAPAutoSelect.Type.STEEL));
            Assert.StartsWith("Invalid license: ZenviNia", refusal.Message);
        }

        [Fact]
        public void ConversionsRefuseWithoutLicence()
        {
            string output = HostRun.Main("command", "welreLixConvertToIFC");
            Assert.Contains("welreLixConvertToIFC: Failure", output);
            Assert.DoesNotContain("Reading from Grasshopper model", output);
            Assert.Contains("welreLixConvertFromIFC: Failure", HostRun.Main("command", "welreLixConvertFromIFC"));

            IfcCartesianPoint point = new IfcCartesianPoint(new DatabaseIfc(), 0, 0, 0);
            Exception refusal = Assert.ThrowsAny<Exception>(() => point.GetBrep(new IfcRepresentationItem.GeometryGenerateOptions(0.001, 0.001, 0.01)));
            Assert.StartsWith("No licence found", refusal.Message);
        }

        /// <summary>The licence server setting of this machine's settings file points at the refusing server.</summary>
        [Fact]
        public void LicenceServerRefusesRequests()
        {
            MelmeBexOptions options = new MelmeBexOptions();
            string[] files = { options.appPath(AppStrings.kAppName), options.appPath(ggGHConstants.AppName) };
            byte[][] kept = Array.ConvertAll(files, f => File.Exists(f) ? File.ReadAllBytes(f) : null);
            using (RefusingLicenseServer server = RefusingLicenseServer.Start(0))
            {
                try
                {
                    File.WriteAllText(files[0], "<MelmeBexOptions><licenseServer>" + server.Address + "</licenseServer></MelmeBexOptions>");
                    string output = HostRun.Main("command", "welreLixZZLicenseRequest").Replace("\r", "");
                    Assert.Contains("Licence server: Refused: this server issues no licence", output);
                    output = HostRun.Main("command", "welreLixZZLicenseUpdate").Replace("\r", "");
                    Assert.Contains("Licence server: Refused: this server issues no licence", output);
                    Assert.Contains("welreLixZZLicenseUpdate: Failure", output);
                }
                finally
                {
                    for (int i = 0; i < files.Length; i++)
                        if (kept[i] == null)
                            File.Delete(files[i]);
                        else
                            File.WriteAllBytes(files[i], kept[i]);
                }
            }
        }
    }
}
