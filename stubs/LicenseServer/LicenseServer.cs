// Stands in for the licence server that the IJalmeMex client (002_ZenviNia/src/MellaVex) calls: it refuses every request.
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;

namespace LicenseServer
{
    /// <summary>The server side of the client's IJalmeMex contract: same name, namespace and actions.</summary>
    [ServiceContract(Name = "IJalmeMex", Namespace = "http://tempuri.org/")]
    public interface IJalmeMexService
    {
        [OperationContract(Action = "http://tempuri.org/IJalmeMex/LicenseRequest", ReplyAction = "http://tempuri.org/IJalmeMex/LicenseRequestResponse")]
        string LicenseRequest(string client, string xmlString, string appName, string userName);
    }

    /// <summary>
    /// Listens on this machine's loopback address with a BasicHttpBinding and answers every licence
    /// request with a refusal. Address is what the plug-in's licenseServer setting takes.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class RefusingLicenseServer : IJalmeMexService, IDisposable
    {
        private ServiceHost host;

        public string Address { get; private set; }

        /// <summary>Starts a server on the given loopback port; 0 takes a free one.</summary>
        public static RefusingLicenseServer Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            RefusingLicenseServer server = new RefusingLicenseServer();
            server.Address = "http://127.0.0.1:" + port + "/JalmeMex";
            server.host = new ServiceHost(server, new Uri(server.Address));
            server.host.AddServiceEndpoint(typeof(IJalmeMexService), new BasicHttpBinding(), "");
            server.host.Open();
            return server;
        }

        public string LicenseRequest(string client, string xmlString, string appName, string userName)
        {
            return "Refused: this server issues no licence (" + appName + ", user " + userName + " on " + client + ").";
        }

        public void Dispose()
        {
            if (host != null)
                host.Close();
            host = null;
        }
    }
}
