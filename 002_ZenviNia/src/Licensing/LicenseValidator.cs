using System;
using System.ServiceModel;
using System.Xml.Linq;

using ZenviNia;
using ZenviNia.MellaVex;

namespace Licensing
{
    /// <summary>
    /// The licence check. This build holds no licence and no key to check one with, so every
    /// check answers NOFILE and the callers refuse the work they guard.
    /// </summary>
    public class LicenseValidator
    {
        public enum VALIDATE { VALID, VALIDIFC, AAC, NOFILE, NOTINITIALIZED, INCAPABLE, INUSE }

        /// <summary>
        /// Set by the constructor, which the plug-in helper runs when it is created; before that
        /// (code run without either start) a validator of its own, which refuses the same way.
        /// </summary>
        public static LicenseValidator Current = new LicenseValidator();

        public LicenseValidator()
        {
            Current = this;
        }

        private static string NoLicenseMessage
        {
            get { return "No licence found for " + LicenseSettings.licenseOptionsString + "."; }
        }

        /// <summary>
        /// The check without a message.
        /// </summary>
        public VALIDATE ValidateQuiet()
        {
            return VALIDATE.NOFILE;
        }

        /// <summary>
        /// The analysis check without a message.
        /// </summary>
        public VALIDATE ValidateAnalysisQuiet()
        {
            return VALIDATE.NOFILE;
        }

        /// <summary>
        /// The check; the reason for a refusal is passed back through message.
        /// </summary>
        public VALIDATE Validate(ref string message)
        {
            message = NoLicenseMessage;
            return VALIDATE.NOFILE;
        }

        /// <summary>
        /// The check for work on the analysis model; the reason for a refusal is passed back
        /// through message.
        /// </summary>
        public VALIDATE ValidateAnalysis(ref string message)
        {
            message = NoLicenseMessage;
            return VALIDATE.NOFILE;
        }

        /// <summary>
        /// The check for IFC import.
        /// </summary>
        public VALIDATE validateIFC()
        {
            return VALIDATE.NOFILE;
        }

        /// <summary>
        /// Asks the licence server for a licence and prints its answer.
        /// </summary>
        public static void RequestLicense()
        {
            askLicenseServer("request");
        }

        /// <summary>
        /// Asks the licence server to renew the licence and prints its answer. Returns false: no
        /// answer can be installed, because this build holds no key to check a licence with.
        /// </summary>
        public bool UpdateLicense()
        {
            askLicenseServer("update");
            return false;
        }

        /// <summary>
        /// The server's address is the licenseServer setting; nothing is sent when it is empty.
        /// </summary>
        private static void askLicenseServer(string kind)
        {
            string address = OptionsHost.Current == null ? "" : OptionsHost.Current.Options.licenseServer;
            if (string.IsNullOrEmpty(address))
            {
                valleBex.printMessage("Licence " + kind + " not sent: no licence server is set (setting licenseServer).");
                return;
            }
            string request = new XElement("LicenseRequest", new XAttribute("kind", kind), new XAttribute("product", LicenseSettings.licenseOptionsString)).ToString();
            JalmeMexClient client = null;
            try
            {
                client = new JalmeMexClient(new BasicHttpBinding(), new EndpointAddress(address));
                string answer = client.LicenseRequest(Environment.MachineName, request, LicenseSettings.licenseOptionsString, Environment.UserName);
                client.Close();
                valleBex.printMessage("Licence server: " + answer);
            }
            catch (Exception ex)
            {
                if (client != null)
                    client.Abort();
                valleBex.printMessage("Licence server not reached at " + address + ": " + ex.Message);
            }
        }
    }
}
