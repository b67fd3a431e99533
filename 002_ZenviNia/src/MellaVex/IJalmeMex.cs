using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;
using ZenviNia.MellaVex;

namespace ZenviNia.MellaVex
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(ConfigurationName = "MellaVex.IJalmeMex")]
	public interface IJalmeMex
	{
		[OperationContract(Action = "http://tempuri.org/IJalmeMex/LicenseRequest", ReplyAction = "http://tempuri.org/IJalmeMex/LicenseRequestResponse")]
		string LicenseRequest(string client, string xmlString, string appName, string userName);

		[OperationContract(Action = "http://tempuri.org/IJalmeMex/LicenseRequest", ReplyAction = "http://tempuri.org/IJalmeMex/LicenseRequestResponse")]
		Task<string> LicenseRequestAsync(string client, string xmlString, string appName, string userName);

		[OperationContract(Action = "http://tempuri.org/IJalmeMex/SignScript", ReplyAction = "http://tempuri.org/IJalmeMex/SignScriptResponse")]
		string SignScript(string client, string xmlString, string userName);

		[OperationContract(Action = "http://tempuri.org/IJalmeMex/SignScript", ReplyAction = "http://tempuri.org/IJalmeMex/SignScriptResponse")]
		Task<string> SignScriptAsync(string client, string xmlString, string userName);
	}
}
