using System.Diagnostics;
using System.Xml.Serialization;
namespace ZenviNia.MellaVex
{
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class JalmeMexClient : System.ServiceModel.ClientBase<IJalmeMex>, IJalmeMex
    {
        public JalmeMexClient()
        {
        }

        public JalmeMexClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public JalmeMexClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public JalmeMexClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public JalmeMexClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public string LicenseRequest(string client, string xmlString, string appName, string userName)
        {
            return base.Channel.LicenseRequest(client, xmlString, appName, userName);
        }

        public System.Threading.Tasks.Task<string> LicenseRequestAsync(string client, string xmlString, string appName, string userName)
        {
            return base.Channel.LicenseRequestAsync(client, xmlString, appName, userName);
        }

        public string SignScript(string client, string xmlString, string userName)
        {
            return base.Channel.SignScript(client, xmlString, userName);
        }

        public System.Threading.Tasks.Task<string> SignScriptAsync(string client, string xmlString, string userName)
        {
            return base.Channel.SignScriptAsync(client, xmlString, userName);
        }
    }
}
