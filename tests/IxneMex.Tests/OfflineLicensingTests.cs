/*
 * Exercises LicensingControl's email licensing path, agreement acceptance, explanation text and
 * proxy handling. The tests set the controls directly and answer each dialog the control opens
 * with a DialogScript handler. ChooseFolder and OpenFile reach into Mono's folder and file
 * pickers, and OpenEmail opens a control with product key KEY-1 and the email source selected,
 * which most tests build on. Results are checked in the written request file, the properties
 * object, the messages shown and the entries in StandIn's Requests. ProxyTests does the same for
 * proxy settings, credential prompts, and checkout and renewal sent through a proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IxneMex.General;
using IxneMex.License;
using Xunit;

namespace IxneMex.Tests
{
    public class OfflineLicensingTests
    {
        /// <summary>
        /// The exact text shown when checkout, request or process is tried before the agreements
        /// are accepted; it is compared verbatim.
        /// </summary>
        private const string Acceptance = "You must re-affirm your acceptance of the terms the license agreement(s) in order to obtain a license.";

        /// <summary>Chooses a folder in Mono's folder picker, as a user browsing to it would.</summary>
        private static Action<Form> ChooseFolder(string folder)
        {
            // Mono's folder dialog keeps its FolderBrowserDialog in the TreeView's private
            // parentDialog field, so the path is set through reflection and the form is closed
            // with OK.
            return dialog =>
            {
                TreeView tree = dialog.Controls.OfType<TreeView>().Single();
                ((FolderBrowserDialog)tree.GetType().GetField("parentDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree)).SelectedPath = folder;
                dialog.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>Types a file's path in Mono's file picker and opens it.</summary>
        private static Action<Form> OpenFile(string file)
        {
            return dialog =>
            {
                // The file name box is the editable ComboBox whose type is exactly ComboBox, which
                // sets it apart from derived combo boxes in the dialog; Single fails the test if
                // more than one matches, or none.
                dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                DialogScript.ClickText(dialog, "Open");
            };
        }

        private static LicensingControl OpenEmail(LicensingControl control, PropertiesBase properties)
        {
            // Returns the same control so the call can be used inline.
            LicensingControlTests.Open(control, properties);
            DialogScript.Find<TextBox>(control, "productKeyTextBox").Text = "KEY-1";
            DialogScript.Find<RadioButton>(control, "licenseSourceEmailRadioButton").Checked = true;
            return control;
        }

        /// <summary>
        /// The metadata sent depends on what is required: Pro when both EvaluationPro and Pro are
        /// required, EvaluationPro when only it is, and empty when nothing is. The network button
        /// gives CONCURRENT and the standalone button PERMANANT.
        /// </summary>
        [Theory]
        [InlineData(new[] { "EvaluationPro", "Pro" }, "Pro", "networkLicenseRadioButton", "CONCURRENT")]
        [InlineData(new[] { "EvaluationPro" }, "EvaluationPro", "standaloneLicenseRadioButton", "PERMANANT")]
        [InlineData(new string[0], "", "networkLicenseRadioButton", "CONCURRENT")]
        public void RequestByEmailWritesTheRequestFile(string[] requiredMetaData, string requested, string licenseType, string licenseTypeName)
        {
            string folder = DialogScript.NewFolder();
            string instructions = null;
            LicensingControl control = new LicensingControl();
            control.RequiredMetaData = requiredMetaData;
            // The suffix is appended to the typed key, so the request's productKey is KEY-1-X.
            control.ProductKeySuffix = "-X";
            OpenEmail(control, StandIn.Properties());
            DialogScript.Find<RadioButton>(control, licenseType).Checked = true;
            // With the email source chosen, the checkout button reads Request and the process
            // button is shown.
            Assert.Equal("Request", DialogScript.Find<Button>(control, "checkoutLicenseButton").Text);
            Assert.True(DialogScript.Find<Button>(control, "processLicenseButton").Visible);

            // The folder picker is answered first, then the instructions form, whose text is kept
            // so the file path it names can be checked.
            using (DialogScript script = new DialogScript().On("Browse For Folder", ChooseFolder(folder)).On<LicensingControlEmailInstructionsForm>(f =>
            {
                instructions = DialogScript.Find<RichTextBox>(f, "instructionsRichTextBox").Text;
                DialogScript.Click(f, "okButton");
            }))
            {
                DialogScript.Click(control, "checkoutLicenseButton");
                Assert.True(script.Done);
            }

            // The expected name uses today's local date in yyyy-MM-dd form, in the folder that was
            // chosen.
            string file = Path.Combine(folder, "LicenseRequest." + DateTime.Now.ToString("yyyy-MM-dd") + ".xml");
            XmlDocument request = new XmlDocument();
            request.Load(file);
            Assert.Equal("KEY-1-X", request.SelectSingleNode("/licenseRequest/productKey").InnerText);
            // The identifier in the file must match what a fresh Protection computes for this
            // machine.
            Assert.Equal(new Protection().getMachineIdentifier(), request.SelectSingleNode("/licenseRequest/machineIdentifier").InnerText);
            Assert.Equal(requested, request.SelectSingleNode("/licenseRequest/requiredMetaData").InnerText);
            Assert.Equal(licenseTypeName, request.SelectSingleNode("/licenseRequest/licenseType").InnerText);
            // The instructions are expected to join folder and file with a backslash, whatever the
            // platform's separator is.
            Assert.Contains(folder + "\\" + Path.GetFileName(file), instructions);
            LicensingControlTests.ParentDispose(control);
        }

        [Fact]
        public void CancellingTheFolderChoiceWritesNothing()
        {
            string folder = DialogScript.NewFolder();
            LicensingControl control = OpenEmail(new LicensingControl(), StandIn.Properties());
            // Cancelling the folder picker must stop before any file is written or the
            // instructions form opens.
            using (DialogScript script = new DialogScript().On("Browse For Folder", f => DialogScript.ClickText(f, "Cancel")))
            {
                DialogScript.Click(control, "checkoutLicenseButton");
                Assert.True(script.Done);
            }
            Assert.Empty(Directory.GetFiles(folder));
            Assert.False(Application.OpenForms.OfType<LicensingControlEmailInstructionsForm>().Any());
            LicensingControlTests.ParentDispose(control);
        }

        /// <summary>
        /// The file's content is not a license for this machine. With no required metadata the
        /// message calls it invalid; with Pro required, the message says it is not for this
        /// application.
        /// </summary>
        [Theory]
        [InlineData(new string[0], "ERROR: Provided license is invalid.")]
        [InlineData(new[] { "Pro" }, "ERROR: License code contained in file is not for current application.")]
        public void ProcessRefusesAFileThatIsNotALicenseForThisMachine(string[] requiredMetaData, string message)
        {
            string file = Path.Combine(DialogScript.NewFolder(), "license.lic");
            File.WriteAllText(file, "q83vASNFZ4mrze8BI0VniavN7wEjRWeJ");
            PropertiesBase properties = StandIn.Properties();
            LicensingControl control = new LicensingControl();
            control.RequiredMetaData = requiredMetaData;
            OpenEmail(control, properties);

            // The Open dialog is answered with the file, then one message box is expected and its
            // text recorded.
            using (DialogScript script = new DialogScript().On("Open", OpenFile(file)).Message())
            {
                DialogScript.Click(control, "processLicenseButton");
                Assert.Equal(message, script.Messages.Single());
            }
            // A refused file leaves licenseData empty and the status at Unlicensed.
            Assert.Equal("", properties.getProperty("licenseData"));
            Assert.Equal("Unlicensed", LicensingControlTests.Text(control, "statusIndicator"));
            // The controller also returns false for a path that does not exist.
            Assert.False(new LicensingController().processLicenseRequestFile(file + ".missing", requiredMetaData, properties));
            LicensingControlTests.ParentDispose(control);
        }

        [Fact]
        public void CheckoutRequestAndProcessAskForTheAcceptanceFirst()
        {
            // A folder with an agreement file in it makes the acceptance box appear.
            string agreements = DialogScript.NewFolder();
            File.WriteAllText(Path.Combine(agreements, "eula.txt"), "Terms of use.");
            LicensingControl control = new LicensingControl();
            control.LicenseFilePath = agreements;
            LicensingControlTests.Open(control, StandIn.Properties());
            DialogScript.Find<TextBox>(control, "productKeyTextBox").Text = "KEY-1";
            // The server address is StandIn's, so any checkout that got past the acceptance check
            // would show up in its Requests.
            DialogScript.Find<TextBox>(control, "serverAddressTextBox").Text = StandIn.Address;
            Assert.True(DialogScript.Find<CheckBox>(control, "licenseAcceptanceCheckBox").Visible);

            // Three message handlers, one each for internet checkout, email request and process;
            // all three are refused before any request is sent.
            using (StandIn standIn = new StandIn())
            using (DialogScript script = new DialogScript().Message().Message().Message())
            {
                DialogScript.Click(control, "checkoutLicenseButton");
                DialogScript.Find<RadioButton>(control, "licenseSourceEmailRadioButton").Checked = true;
                DialogScript.Click(control, "checkoutLicenseButton");
                DialogScript.Click(control, "processLicenseButton");

                Assert.Equal(new[] { Acceptance, Acceptance, Acceptance }, script.Messages);
                Assert.Empty(standIn.Requests);
            }
            LicensingControlTests.ParentDispose(control);
        }

        [Fact]
        public void TheAcceptanceBoxStaysCheckedOnlyAfterAgree()
        {
            string agreements = DialogScript.NewFolder();
            File.WriteAllText(Path.Combine(agreements, "eula.txt"), "Terms of use.");
            PropertiesBase properties = StandIn.Properties();
            LicensingControl control = new LicensingControl();
            control.LicenseFilePath = agreements;
            LicensingControlTests.Open(control, properties);
            CheckBox acceptance = DialogScript.Find<CheckBox>(control, "licenseAcceptanceCheckBox");

            // The two acknowledgement dialogs are answered in order: the first records the first
            // tab's title and disagrees, the second agrees.
            string tab = null;
            using (DialogScript script = new DialogScript()
                .On<LicenseAcknowledgementDialog>(f => { tab = DialogScript.Find<TabControl>(f, "agreementsTabControl").TabPages[0].Text; DialogScript.Click(f, "disagreeButton"); })
                .On<LicenseAcknowledgementDialog>(f => DialogScript.Click(f, "agreeButton")))
            {
                // Checking the box opens the dialog. Disagreeing sets the box back to unchecked,
                // and agreeing leaves it checked.
                acceptance.Checked = true;
                Assert.False(acceptance.Checked);
                acceptance.Checked = true;
                Assert.True(acceptance.Checked);
                Assert.True(script.Done);
            }
            // The tab takes the agreement file's name without its extension.
            Assert.Equal("eula", tab);
            // After agreeing, the agreements in that folder no longer need acknowledging for these
            // properties.
            Assert.False(LicenseUtil.licensesRequireAcknowledgement(properties, agreements));
            LicensingControlTests.ParentDispose(control);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AcceptanceIsNotAskedWhenHandledElsewhereOrWithoutAgreements(bool handledElsewhere)
        {
            LicensingControl control = new LicensingControl();
            control.IsAgreementHandledElsewhere = handledElsewhere;
            // In the true case, agreement handling is elsewhere and there is a folder; in the
            // false case there is no folder at all. Neither case shows the acceptance box.
            control.LicenseFilePath = handledElsewhere ? DialogScript.NewFolder() : null;
            OpenEmail(control, StandIn.Properties());
            Assert.False(DialogScript.Find<CheckBox>(control, "licenseAcceptanceCheckBox").Visible);

            // Both pickers are cancelled, and no acceptance message may appear before them.
            using (DialogScript script = new DialogScript()
                .On("Browse For Folder", f => DialogScript.ClickText(f, "Cancel"))
                .On("Open", f => DialogScript.ClickText(f, "Cancel")))
            {
                DialogScript.Click(control, "checkoutLicenseButton");
                DialogScript.Click(control, "processLicenseButton");
                Assert.True(script.Done);
                Assert.Empty(script.Messages);
            }
            LicensingControlTests.ParentDispose(control);
        }

        [Fact]
        public void ExplanationShowsEachPartOnItsOwnLine()
        {
            LicensingControl control = LicensingControlTests.Open(new LicensingControl(), StandIn.Properties());
            Assert.False(DialogScript.Find<GroupBox>(control, "licenseExplanationGroupBox").Visible);

            // The pipe splits the text into separate lines, and setting it makes the group box
            // visible.
            control.Explanation = "A license binds the product to this machine.|Ask your administrator for a key.";

            Assert.True(DialogScript.Find<GroupBox>(control, "licenseExplanationGroupBox").Visible);
            Assert.Equal(new[] { "A license binds the product to this machine.", "Ask your administrator for a key." },
                         DialogScript.Find<RichTextBox>(control, "descriptionRichTextBox").Lines);
            LicensingControlTests.ParentDispose(control);
        }
    }

    public class ProxyTests
    {
        /// <summary>
        /// The proxy is StandIn's own address.
        /// </summary>
        private const string ProxyAddress = "http://" + StandIn.Address + "/";
        /// <summary>Reached only through the proxy: Mono sends requests for loopback addresses past any proxy.</summary>
        private const string ServiceBehindProxy = "license-service.example";

        /// <summary>
        /// Fills in and accepts the credentials form; save decides whether the user name and
        /// password stay in the properties.
        /// </summary>
        private static Action<FormProxyCredentials> Answer(string user, string password, bool save)
        {
            return f =>
            {
                DialogScript.Find<TextBox>(f, "textBoxUsername").Text = user;
                DialogScript.Find<TextBox>(f, "textBoxPassword").Text = password;
                DialogScript.Find<CheckBox>(f, "checkBoxSaveCredentials").Checked = save;
                DialogScript.Click(f, "buttonAccept");
            };
        }

        [Fact]
        public void UseProxyIsStoredAtOnceAndConfigureEditsTheAddress()
        {
            PropertiesBase properties = StandIn.Properties("proxyAddress", "http://proxy.example:3128/");
            LicensingControl control = LicensingControlTests.Open(new LicensingControl(), properties);
            CheckBox useProxy = DialogScript.Find<CheckBox>(control, "checkBoxUseProxy");
            LinkLabel configure = DialogScript.Find<LinkLabel>(control, "linkLabelConfigureProxy");

            // Ticking Use proxy writes useProxy at once, with no accept step, and enables the
            // configure link.
            useProxy.Checked = true;
            Assert.Equal("true", properties.getProperty("useProxy"));
            Assert.True(configure.Enabled);

            string shown = null;
            // OnLinkClicked is not public, so reflection raises the click as a user's click would.
            MethodInfo onLinkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            // The first dialog records the stored address it shows and accepts a new one; the
            // second edits the address and cancels, which must leave the stored address unchanged.
            using (DialogScript script = new DialogScript()
                .On<ProxySettings>(f => { shown = DialogScript.Find<TextBox>(f, "textBoxAddress").Text; DialogScript.Find<TextBox>(f, "textBoxAddress").Text = ProxyAddress; DialogScript.Click(f, "buttonAccept"); })
                .On<ProxySettings>(f => { DialogScript.Find<TextBox>(f, "textBoxAddress").Text = "http://other.example/"; DialogScript.Click(f, "buttonCancel"); }))
            {
                onLinkClicked.Invoke(configure, new object[] { new LinkLabelLinkClickedEventArgs(configure.Links[0]) });
                onLinkClicked.Invoke(configure, new object[] { new LinkLabelLinkClickedEventArgs(configure.Links[0]) });
                Assert.True(script.Done);
            }
            Assert.Equal("http://proxy.example:3128/", shown);
            Assert.Equal(ProxyAddress, properties.getProperty("proxyAddress"));

            useProxy.Checked = false;
            Assert.Equal("false", properties.getProperty("useProxy"));
            Assert.False(configure.Enabled);
            LicensingControlTests.ParentDispose(control);

            // With none stored, the system's proxy is offered; a direct connection has none.
            using (ProxySettings settings = new ProxySettings(StandIn.Properties()))
            {
                Assert.NotEqual("http://www.proxycheck.example/", DialogScript.Find<TextBox>(settings, "textBoxAddress").Text);
            }
        }

        /// <summary>
        /// When save is true the credentials entered stay in the properties; when false, both are
        /// left empty.
        /// </summary>
        [Theory]
        [InlineData(true, "proxy-user", "secret")]
        [InlineData(false, "", "")]
        public void InternetCheckoutGoesThroughTheProxyWithTheCredentialsAsked(bool save, string keptUser, string keptPassword)
        {
            PropertiesBase properties = StandIn.Properties("useProxy", "true", "proxyAddress", ProxyAddress);
            // The request fields are set directly, without the control: EXTERNAL source and
            // CONCURRENT type.
            LicensingController.CheckOutLicenseRequest request = new LicensingController.CheckOutLicenseRequest();
            request.machineIdentifier = new Protection().getMachineIdentifier();
            request.productKey = "KEY-1";
            request.serverAddress = ServiceBehindProxy;
            request.licenseSource = "EXTERNAL";
            request.licenseType = "CONCURRENT";

            using (Form launchForm = new Form())
            using (StandIn standIn = new StandIn())
            using (DialogScript script = new DialogScript().On(Answer("proxy-user", "secret", save)).Message())
            {
                // checkoutLicense returns false because StandIn refuses checkoutLicense, but the
                // request must first have gone through the proxy to the service's LicenseService
                // path.
                Assert.False(new LicensingController().checkoutLicense(launchForm, properties, null, request));

                Assert.StartsWith("ERROR: Could not acquire license.\nFAILED! The license service stand-in refuses checkoutLicense", script.Messages.Single());
                Assert.StartsWith("checkoutLicense via proxy\thttp://" + ServiceBehindProxy + "/axis/services/LicenseService", standIn.Requests.Single());
            }
            Assert.Equal(keptUser, properties.getProperty("proxyUserName"));
            Assert.Equal(keptPassword, properties.getProperty("proxyPassword"));
        }

        [Fact]
        public void RenewalGoesThroughTheProxyAskingOnlyForMissingCredentials()
        {
            PropertiesBase properties = StandIn.Properties("serverType", "EXTERNAL", "serverAddress", ServiceBehindProxy,
                                                           "useProxy", "true", "proxyAddress", ProxyAddress);
            Protection protection = new Protection();
            // No error dialogs are shown; the last error is read from LastLicensingErrorMessage
            // instead.
            protection.DisableInteractiveErrorDisplay = true;

            using (StandIn standIn = new StandIn())
            {
                using (DialogScript script = new DialogScript().On(Answer("proxy-user", "secret", true)))
                {
                    // No credentials are stored yet, so the form is asked for once and saves them.
                    Assert.False(protection.renewLicenseData("KEY-1", "MI", properties, "Test", ""));
                    Assert.True(script.Done);
                }
                Assert.Equal("secret", properties.getProperty("proxyPassword"));

                // Stored credentials are used without asking.
                Assert.False(protection.renewLicenseData("KEY-1", "MI", properties, "Test", ""));

                // Both renewals reached the service through the proxy, so there are two matching
                // entries.
                Assert.Equal(2, standIn.Requests.Count(r => r.StartsWith("renewLicense via proxy\thttp://" + ServiceBehindProxy + "/")));
            }
            Assert.StartsWith("FAILED! The license service stand-in refuses renewLicense", protection.LastLicensingErrorMessage);
            Assert.Equal("proxy-user", properties.getProperty("proxyUserName"));
        }
    }
}
