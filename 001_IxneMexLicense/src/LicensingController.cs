/*
 * Gets license data from either an external web service or a concurrent-license server, checks it
 * against required metadata with Protection, and stores it in a properties store or a file.
 * checkoutLicense records the key and server, fetches the data, rejects responses starting with
 * "FAILED", verifies, then saves licenseData. The offline path writes an XML request file for
 * emailing, and processLicenseRequestFile later loads and verifies the returned license file. An
 * exception during checkout sets ConnectionFailureOccured, which callers read afterwards.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using IxneMex.General;
using IxneMex.License.LicenseService;
using System.Net;

namespace IxneMex.License
{
    public class LicensingController
    {
        /// <summary>
        /// Only the exception path of checkoutLicense sets this to true and nothing here resets it,
        /// so a reused controller keeps reporting true until a caller clears it through the setter.
        /// </summary>
        private bool _connectionFailureOccured;

        public bool ConnectionFailureOccured
        {
            get { return _connectionFailureOccured; }
            set { _connectionFailureOccured = value; }
        }


        /// <summary>
        /// Used only by processLicenseRequestFile; the checkout methods create a fresh Protection
        /// for each metadata entry they try.
        /// </summary>
        private Protection protection = new Protection();

        /// <summary>
        /// A licenseSource of exactly "EXTERNAL" selects the web service, and any other value
        /// selects the concurrent-license server.
        /// </summary>
        public class CheckOutLicenseRequest
        {
            public string machineIdentifier;
            public string productKey;
            public string serverAddress;
            public string licenseSource;
            public string licenseType;
            public string applicationName;
            public bool isEvaluationVersion;
            /// <summary>
            /// The default single empty string means no metadata check, because the verify step
            /// looks only at the first entry.
            /// </summary>
            public string[] requiredMetaData = new string[] { String.Empty };

            public CheckOutLicenseRequest()
            {
            }
        }
        public bool checkoutLicense(Form launchForm, PropertiesBase properties, WaitDialogSingleton waitDialog, CheckOutLicenseRequest request)
        {
            return checkoutLicense(launchForm, properties, waitDialog, request, true);
        }

        public bool checkoutLicense(Form launchForm, PropertiesBase properties, WaitDialogSingleton waitDialog, CheckOutLicenseRequest request, bool showConnectionException)
        {
            bool isCheckedOut = false;

            // Always set the server address and product key.
            properties.setProperty("licenseHolderCode", request.productKey);
            properties.setProperty("serverAddress", request.serverAddress);
            // These are saved before any attempt, so they persist even if checkout fails; the key
            // is stored untrimmed here and replaced with the trimmed value on success.
            properties.setProperty("serverType", request.licenseSource);

            // Cleared so the wait dialog and message boxes that follow are not kept behind the
            // launch form.
            launchForm.TopMost = false;

            if (waitDialog != null)
            {
                waitDialog.showWaitDialog(launchForm, 500, 150, "Checking Out License", "Please wait, attempting to checkout license...");
            }

            try
            {
                string licenseData;
                // Equals is case-sensitive, so "external" takes the concurrent path. A null
                // licenseSource throws and lands in the catch below as a connection failure.
                if (request.licenseSource.Equals("EXTERNAL"))
                {
                    licenseData = acquireLicenseFromExternalServer(request, properties);
                }
                else
                {
                    LicenseUtil licenseUtil = new LicenseUtil();
                    licenseData = licenseUtil.checkoutConcurrentLicense(request.serverAddress, request.machineIdentifier);
                }

                // error check
                if (licenseData.StartsWith("FAILED"))
                {
                    if (waitDialog != null)
                    {
                        waitDialog.hideWaitDialog();
                    }
                    MessageBox.Show("ERROR: Could not acquire license.\n" + licenseData, "Checkout " + request.applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // verify against metadata
                if (request.requiredMetaData != null && request.requiredMetaData.Length > 0 &&
                    !String.IsNullOrEmpty(request.requiredMetaData[0]))
                {
                    string errorMessage = String.Empty;
                    bool isVerified = false;
                    foreach (string metaData in request.requiredMetaData)
                    {
                        // After the loop, the flag reflects the matching entry on success or the
                        // last entry on failure; for example, { "Full", "EvaluationX" } with only
                        // the second verifying leaves it true.
                        request.isEvaluationVersion = metaData.StartsWith("Evaluation");
                        Protection protection = new Protection();
                        // The assignment is deliberate: the loop stops at the first entry that
                        // verifies, and errorMessage keeps the reason from the last failed
                        // attempt.
                        if (isVerified = protection.verify(licenseData, metaData, out errorMessage))
                        {
                            break;
                        }
                    }
                    if (!isVerified)
                    {
                        if (waitDialog != null)
                        {
                            waitDialog.hideWaitDialog();
                        }
                        MessageBox.Show("ERROR: Provided license code is not valid. Status: " + errorMessage + ".", "Checkout " + request.applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // Only data that passed the FAILED check and any metadata check reaches the
                // properties.
                properties.setProperty("licenseHolderCode", request.productKey.Trim());
                properties.setProperty("licenseData", licenseData);
                isCheckedOut = true;
                if (waitDialog != null)
                {
                    waitDialog.hideWaitDialog();
                }
            }
            catch (Exception ex)
            {
                if (waitDialog != null)
                {
                    waitDialog.hideWaitDialog();
                }
                // This flag suppresses only the exception box; the FAILED and verification boxes
                // above still appear.
                if (showConnectionException)
                {
                     MessageBox.Show("ERROR: Could not acquire license.\n" + ex.Message + "\n" + ex.StackTrace, "Checkout " + request.applicationName + " License", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
         
                // Every exception counts as a connection failure here, including ones raised by
                // bad request fields.
                ConnectionFailureOccured = true;
                return false;
            }
            return isCheckedOut;
        }

        /// <summary>
        /// Runs the same fetch and verify as checkoutLicense but without dialogs or properties.
        /// errorMessage is filled only for exceptions, so FAILED or unverified data returns false
        /// with an empty message.
        /// </summary>
        public bool checkoutLicenseToFile(CheckOutLicenseRequest request, string filePath, out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                string licenseData;
                if (request.licenseSource.Equals("EXTERNAL"))
                {
                    // No proxy is used on this path, so the credential prompt is never shown.
                    licenseData = acquireLicenseFromExternalServer(request, false, string.Empty);
                }
                else
                {
                    LicenseUtil licenseUtil = new LicenseUtil();
                    licenseData = licenseUtil.checkoutConcurrentLicense(request.serverAddress, request.machineIdentifier);
                }

                // error check
                if (licenseData.StartsWith("FAILED"))
                {
                    return false;
                }

                // verify against metadata
                if (request.requiredMetaData != null && request.requiredMetaData.Length > 0 &&
                    !String.IsNullOrEmpty(request.requiredMetaData[0]))
                {
                    string isValidMessage;
                    bool isVerified = false;
                    foreach (string metaData in request.requiredMetaData)
                    {
                        request.isEvaluationVersion = metaData.StartsWith("Evaluation");
                        Protection protection = new Protection();
                        if (isVerified = protection.verify(licenseData, metaData, out isValidMessage))
                        {
                            break;
                        }
                    }

                    if (!isVerified)
                    {
                        return false;
                    }
                }

                // Creates the file or overwrites an existing one at filePath.
                File.WriteAllText(filePath, licenseData);

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Reads proxy settings from properties and writes the credentials back afterwards; they
        /// come back blank when the user chooses not to cache them.
        /// </summary>
        private string acquireLicenseFromExternalServer(CheckOutLicenseRequest request, PropertiesBase properties)
        {
            string proxyUserName = properties.getProperty("proxyUserName");
            string proxyPassword = properties.getProperty("proxyPassword");

            // The value is trimmed and upper-cased before comparing, so " true " turns the proxy
            // on.
            string licenseData = acquireLicenseFromExternalServer(request, 
                properties.getProperty("useProxy").Trim().ToUpper().Equals("TRUE"),
                properties.getProperty("proxyAddress"),
                ref proxyUserName, ref proxyPassword);

            properties.setProperty("proxyUserName", proxyUserName);
            properties.setProperty("proxyPassword", proxyPassword);

            return licenseData;
        }

        /// <summary>
        /// Starts with empty credentials and discards any the dialog returns, so nothing is cached
        /// between calls.
        /// </summary>
        public string acquireLicenseFromExternalServer(CheckOutLicenseRequest request, bool useProxy, string proxyAddress)
        {
            string proxyUserName = string.Empty;
            string proxyPassword = string.Empty;
            return acquireLicenseFromExternalServer(request, useProxy, proxyAddress, ref proxyUserName, ref proxyPassword);
        }

        private string acquireLicenseFromExternalServer(CheckOutLicenseRequest request, bool useProxy, 
                    string proxyAddress, ref string proxyUserName, ref string proxyPassword)
        {
            string licenseData;

            LicenseAuthorityService service = new LicenseAuthorityService();
            service.Timeout = 30000;
            service.Url = "http://" + request.serverAddress + "/axis/services/LicenseService?wsdl";

            if (useProxy)
            {
                // Starts from the system's default proxy for this URL; a non-empty proxyAddress
                // then replaces the address.
                WebProxy myProxy = new WebProxy(WebRequest.DefaultWebProxy.GetProxy(new Uri(service.Url)));
                if (!String.IsNullOrEmpty(proxyAddress))
                {
                    myProxy.Address = new Uri(proxyAddress);
                }

                // The dialog is prefilled with the cached credentials. Its credential is applied
                // to this call either way, and it is copied back through the ref parameters only
                // when caching is chosen.
                using (FormProxyCredentials form = new FormProxyCredentials(proxyUserName, proxyPassword))
                {
                    form.ShowDialog();
                    NetworkCredential cred = form.Credential;
                    if (form.CacheCredentials)
                    {
                        proxyUserName = cred.UserName;
                        proxyPassword = cred.Password;
                    }
                    else
                    {
                        proxyUserName = string.Empty;
                        proxyPassword = string.Empty;
                    }
                    myProxy.Credentials = form.Credential;
                    service.Proxy = myProxy;
                }
            }

            // Sends the trimmed key, this computer's name, the machine identifier and the license
            // type; the returned string is passed back as-is for the caller's FAILED check.
            licenseData = service.checkoutLicense(request.productKey.Trim(), Environment.MachineName, request.machineIdentifier, request.licenseType);
            return licenseData;
        }

        /// <summary>
        /// Handles offline licensing. Cancelling the folder browser writes nothing; otherwise it
        /// builds a licenseRequest root with four child elements in fixed order, saves it, and
        /// shows the email instructions with the saved path.
        /// </summary>
        public void createLicenseRequestFile(string productKey, string machineIdentifier, string requiredMetaData, string licenseType)
        {
            // Ask where to save license request.
            FolderBrowser folderBrowser = new FolderBrowser();
            folderBrowser.NewDialogStyle = true;
            folderBrowser.ShowStatusText = false;

            if (folderBrowser.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateNode(XmlNodeType.Element, "licenseRequest", "");
            doc.AppendChild(node);

            // Product key.
            XmlNode licenseRequestSubNode = doc.CreateNode(XmlNodeType.Element, "productKey", "");
            licenseRequestSubNode.InnerText = productKey;
            node.AppendChild(licenseRequestSubNode);

            // Machine identifier.
            licenseRequestSubNode = doc.CreateNode(XmlNodeType.Element, "machineIdentifier", "");
            licenseRequestSubNode.InnerText = machineIdentifier;
            node.AppendChild(licenseRequestSubNode);

            // Required Meta Data.
            licenseRequestSubNode = doc.CreateNode(XmlNodeType.Element, "requiredMetaData", "");
            licenseRequestSubNode.InnerText = requiredMetaData;
            node.AppendChild(licenseRequestSubNode);

            // License Type.
            licenseRequestSubNode = doc.CreateNode(XmlNodeType.Element, "licenseType", "");
            licenseRequestSubNode.InnerText = licenseType;
            node.AppendChild(licenseRequestSubNode);

            // Save the document.
            string licenseFilePath = folderBrowser.SelectedPath + "\\LicenseRequest." + String.Format("{0:yyyy-MM-dd}", DateTime.Now) + ".xml";
            FileStream licenseFileStream = new FileStream(licenseFilePath, FileMode.Create, FileAccess.Write);
            doc.Save(licenseFileStream);
            licenseFileStream.Close();

            LicensingControlEmailInstructionsForm form = new LicensingControlEmailInstructionsForm();
            form.display(licenseFilePath);
        }

        /// <summary>
        /// Convenience overload that discards the evaluation flag.
        /// </summary>
        public bool processLicenseRequestFile(string licenseFilePath, string[] requiredMetaData, PropertiesBase properties)
        {
            bool isEval;
            return processLicenseRequestFile(licenseFilePath, requiredMetaData, properties, out isEval);
        }

        /// <summary>
        /// A missing or unreadable file returns false silently, while a verification failure shows
        /// a message box first.
        /// </summary>
        public bool processLicenseRequestFile(string licenseFilePath, string[] requiredMetaData, PropertiesBase properties, out bool isEval)
        {
            isEval = false;

            if (!File.Exists(licenseFilePath))
            {
                return false;
            }

            StreamReader licenseFileStream;
            string licenseData;
             
            try
            {
                licenseFileStream = new StreamReader(licenseFilePath);
                licenseData = licenseFileStream.ReadToEnd();
                licenseFileStream.Close();
            }
            catch
            {
                return false;
            }

            // With no metadata entries, the license is checked by itself with no
            // application-specific metadata.
            if (requiredMetaData.Length == 0 || requiredMetaData.Equals(""))
            {
                if (!protection.verify(licenseData))
                {
                    MessageBox.Show("ERROR: Provided license is invalid.", "Process License File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                bool ret = false;
                for (int i = 0; i < requiredMetaData.Length; i++)
                {
                    string metaData = requiredMetaData[i];
                    // As in checkout, isEval ends up matching the verified entry, or the last
                    // entry tried if none verified.
                    isEval = metaData.StartsWith("Evaluation");
                    if (protection.verify(licenseData, metaData))
                    {
                        ret = true;
                        break;
                    }
                }

                if (!ret)
                {
                    MessageBox.Show("ERROR: License code contained in file is not for current application.", "Process License File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // Only licenseData is stored; unlike checkout, licenseHolderCode is left unchanged.
            properties.setProperty("licenseData", licenseData);

            return true;
        }
    }
}
