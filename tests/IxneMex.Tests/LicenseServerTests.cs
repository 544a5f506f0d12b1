/*
 * Checks how CheckoutLicenseDialog, the LicensingControl panel, Protection, LicensingController
 * and LicenseUtil behave when license requests are refused or cannot connect. While a StandIn is
 * open its Requests list holds what the code sent, so a test can assert both the error shown and
 * exactly which request went out, or that none did. Message boxes open modally inside the click
 * that raises them, so each test builds its DialogScript with the expected steps before the click,
 * and the script's timer reads and closes them in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using IxneMex.General;
using IxneMex.License;
using IxneMex.Stubs;
using Xunit;

namespace IxneMex.Tests
{
    public class CheckoutLicenseDialogTests
    {
        private static CheckoutLicenseDialog Open(PropertiesBase properties)
        {
            // Show rather than ShowDialog leaves the dialog modeless, so the test can fill in its
            // fields and click its buttons from the same thread.
            CheckoutLicenseDialog dialog = new CheckoutLicenseDialog("Test", properties, new WaitDialogSingleton(), new Protection().getMachineIdentifier(), null);
            dialog.Show();
            return dialog;
        }

        private static void Type(CheckoutLicenseDialog dialog, string code, string server, bool internalServer)
        {
            DialogScript.Find<TextBox>(dialog, "licenseHolderCodeTextBox").Text = code;
            DialogScript.Find<TextBox>(dialog, "serverAddressTextBox").Text = server;
            DialogScript.Find<RadioButton>(dialog, internalServer ? "internalServerTypeRadioButton" : "externalServerTypeRadioButton").Checked = true;
        }

        [Fact]
        public void MissingCodeAndStandaloneFromAnInternalServerAreRefusedBeforeAnyRequest()
        {
            PropertiesBase properties = StandIn.Properties();
            using (StandIn standIn = new StandIn())
            using (CheckoutLicenseDialog dialog = Open(properties))
            using (DialogScript script = new DialogScript().Message().Message().Message())
            {
                // A code of a single space counts as missing, which gives the first message.
                Type(dialog, " ", "127.0.0.1", true);
                DialogScript.Click(dialog, "checkoutLicenseButton");
                DialogScript.Find<TextBox>(dialog, "licenseHolderCodeTextBox").Text = "KEY-1";
                // Checking the standalone button raises the permanent-license notice itself, the
                // second message, before the click below gives the third.
                DialogScript.Find<RadioButton>(dialog, "standaloneLicenseRadioButton").Checked = true;
                DialogScript.Click(dialog, "checkoutLicenseButton");

                Assert.Equal("Please enter your license code.", script.Messages[0]);
                Assert.StartsWith("Please NOTE that once a Permanant license is checked out", script.Messages[1]);
                Assert.Equal("Only concurrent licenses can be checked out from an internal server. Please check settings.", script.Messages[2]);
                // All three refusals come before any request, and the code typed is not saved,
                // unlike the refused checkout in the next test.
                Assert.Empty(standIn.Requests);
                Assert.Equal("", properties.getProperty("licenseHolderCode"));
            }
        }

        [Theory]
        [InlineData(false, StandIn.Address, "checkoutLicense\t/axis/services/LicenseService?wsdl\tproductKey=KEY-1")]
        [InlineData(true, "127.0.0.1", "MESSAGE_CHECKOUT_CONCURRENT_LICENSE")]
        public void CheckoutIsRefusedAndWhatWasTypedIsKept(bool internalServer, string server, string request)
        {
            PropertiesBase properties = StandIn.Properties();
            using (StandIn standIn = new StandIn())
            using (CheckoutLicenseDialog dialog = Open(properties))
            using (DialogScript script = new DialogScript().Message())
            {
                Type(dialog, "KEY-1", server, internalServer);
                DialogScript.Click(dialog, "checkoutLicenseButton");

                Assert.StartsWith("ERROR: Could not acquire license.\nFAILED! The ", script.Messages.Single());
                // The first tab-separated field of the expected request, the service method for an
                // external server or the message name for an internal one, must appear in the
                // error text; the request is matched by its start because further fields follow.
                Assert.Contains(request.Split('\t')[0], script.Messages[0]);
                Assert.StartsWith(request, standIn.Requests.Single());
                Assert.False(dialog.LicenseDataObtained);
            }
            // The failed checkout stores no license data, yet the code, address and server type
            // typed are stored, which a new dialog on the same properties shows.
            Assert.Equal("", properties.getProperty("licenseData"));

            using (CheckoutLicenseDialog reopened = Open(properties))
            {
                Assert.Equal("KEY-1", DialogScript.Find<TextBox>(reopened, "licenseHolderCodeTextBox").Text);
                Assert.Equal(server, DialogScript.Find<TextBox>(reopened, "serverAddressTextBox").Text);
                Assert.Equal(internalServer, DialogScript.Find<RadioButton>(reopened, "internalServerTypeRadioButton").Checked);
            }
        }

        [Fact]
        public void PastedDataThatIsNotALicenseIsRefused()
        {
            PropertiesBase properties = StandIn.Properties();
            using (CheckoutLicenseDialog dialog = Open(properties))
            using (DialogScript script = new DialogScript().Message())
            {
                TabControl tabs = DialogScript.Find<TabControl>(dialog, "checkoutTabbedPane");
                tabs.SelectedTab = tabs.TabPages["manualTabPage"];
                // This text is not license data, so verifying it fails with no StandIn open and no
                // request made.
                DialogScript.Find<TextBox>(dialog, "licenseDataTextBox").Text = "q83vASNFZ4mrze8BI0VniavN7wEjRWeJ";
                DialogScript.Click(dialog, "verifyButton");

                Assert.Equal("ERROR: License data is invalid.", script.Messages.Single());
                Assert.False(dialog.LicenseDataObtained);
            }
            Assert.Equal("", properties.getProperty("licenseData"));
        }
    }

    public class CheckLicenseDataTests
    {
        [Fact]
        public void WithNoLicenseDataTheCheckoutDialogOpens()
        {
            // With no stored license data, checkLicenseData opens the checkout dialog, which the
            // script closes, then shows the acquire error and returns false without sending any
            // request.
            using (StandIn standIn = new StandIn())
            using (DialogScript script = new DialogScript().On<CheckoutLicenseDialog>(d => d.Close()).Message())
            {
                Assert.False(new Protection().checkLicenseData(StandIn.Properties("serverAddress", StandIn.Address), new WaitDialogSingleton(), "Test", null));

                Assert.True(script.Done);
                Assert.Equal("ERROR: Could not acquire license.", script.Messages.Single());
                Assert.Empty(standIn.Requests);
            }
        }

        [Theory]
        [InlineData("EXTERNAL", StandIn.Address, "renewLicense\t/axis/services/LicenseService?wsdl\tlicenseHolderCode=KEY-1")]
        [InlineData("INTERNAL", "127.0.0.1", "MESSAGE_CHECKOUT_CONCURRENT_LICENSE")]
        public void StoredDataThatDoesNotVerifyIsRenewedBeforeTheDialogOpens(string serverType, string server, string request)
        {
            // StandIn.Properties takes key and value pairs. Stored data that does not verify is
            // renewed first, through renewLicense for an external server or as a concurrent
            // checkout message for an internal one; the refused renewal shows its message, then
            // the checkout dialog opens and is closed, then the acquire error follows, which fixes
            // the order of the script's three steps.
            PropertiesBase properties = StandIn.Properties("serverType", serverType, "serverAddress", server, "licenseHolderCode", "KEY-1", "licenseData", "stale");
            using (StandIn standIn = new StandIn())
            using (DialogScript script = new DialogScript().Message().On<CheckoutLicenseDialog>(d => d.Close()).Message())
            {
                Assert.False(new Protection().checkLicenseData(properties, new WaitDialogSingleton(), "Test", null));

                Assert.True(script.Done);
                Assert.StartsWith("ERROR: Could not renew license.\nFAILED! The ", script.Messages[0]);
                Assert.Equal("ERROR: Could not acquire license.", script.Messages[1]);
                Assert.StartsWith(request, standIn.Requests.Single());
            }
            // The refused renewal leaves the stale data in place rather than clearing it.
            Assert.Equal("stale", properties.getProperty("licenseData"));
        }
    }

    public class LicensingControlCheckoutTests
    {
        private static LicensingControl Open(PropertiesBase properties, string source, string server)
        {
            // Fills in the product key and server and picks the source button on a panel hosted by
            // a shown form, which the test must dispose through ParentDispose.
            LicensingControl control = LicensingControlTests.Open(new LicensingControl(), properties);
            DialogScript.Find<TextBox>(control, "productKeyTextBox").Text = "KEY-1";
            DialogScript.Find<TextBox>(control, "serverAddressTextBox").Text = server;
            DialogScript.Find<RadioButton>(control, source).Checked = true;
            return control;
        }

        [Theory]
        [InlineData("licenseSourceInternetRadioButton", StandIn.Address, "checkoutLicense")]
        [InlineData("licenseSourceInternalServerRadioButton", "127.0.0.1", "MESSAGE_CHECKOUT_CONCURRENT_LICENSE")]
        public void CheckoutIsRefusedAndThePanelStaysUnlicensed(string source, string server, string request)
        {
            PropertiesBase properties = StandIn.Properties();
            using (StandIn standIn = new StandIn())
            using (DialogScript script = new DialogScript().Message())
            {
                LicensingControl control = Open(properties, source, server);
                DialogScript.Click(control, "checkoutLicenseButton");

                Assert.StartsWith("ERROR: Could not acquire license.\nFAILED! The ", script.Messages.Single());
                Assert.StartsWith(request, standIn.Requests.Single());
                Assert.Equal("Unlicensed", LicensingControlTests.Text(control, "statusIndicator"));
                Assert.False(control.IsLicensed);
                LicensingControlTests.ParentDispose(control);
            }
            // The server address typed is saved even though checkout fails, while license data
            // stays empty.
            Assert.Equal(server, properties.getProperty("serverAddress"));
            Assert.Equal("", properties.getProperty("licenseData"));
        }

        [Fact]
        public void StandaloneFromTheInternalServerIsRefusedBeforeAnyRequest()
        {
            using (StandIn standIn = new StandIn())
            using (DialogScript script = new DialogScript().Message())
            {
                LicensingControl control = Open(StandIn.Properties(), "licenseSourceInternalServerRadioButton", "127.0.0.1");
                DialogScript.Find<RadioButton>(control, "standaloneLicenseRadioButton").Checked = true;
                DialogScript.Click(control, "checkoutLicenseButton");

                // The panel words this refusal as network licenses where CheckoutLicenseDialog
                // says concurrent, and here too it comes before any request.
                Assert.Equal("Only network licenses can be checked out from an internal server. Please check settings.", script.Messages.Single());
                Assert.Empty(standIn.Requests);
                LicensingControlTests.ParentDispose(control);
            }
        }

        [Fact]
        public void ConnectionFailureOffersTheManualLicenseLink()
        {
            string url = null, machineIdentifier = null;
            using (DialogScript script = new DialogScript().On<FormManualLicenseLink>(f =>
            {
                url = DialogScript.Find<LinkLabel>(f, "linkLabelUrl").Text;
                machineIdentifier = DialogScript.Find<TextBox>(f, "textBox1").Text;
                DialogScript.Click(f, "buttonOK");
            }))
            {
                // No StandIn is open and the server is StandIn.Nowhere, so the connection fails;
                // the panel then shows FormManualLicenseLink with the URL set on ManualLicenseUrl
                // and this machine's identifier, and afterwards reveals processLicenseButton,
                // hidden until then.
                LicensingControl control = Open(StandIn.Properties(), "licenseSourceInternetRadioButton", StandIn.Nowhere);
                control.ManualLicenseUrl = "http://licensing.example/manual";
                Assert.False(DialogScript.Find<Button>(control, "processLicenseButton").Visible);
                DialogScript.Click(control, "checkoutLicenseButton");

                Assert.True(script.Done);
                Assert.Equal("http://licensing.example/manual", url);
                Assert.Equal(new Protection().getMachineIdentifier(), machineIdentifier);
                Assert.True(DialogScript.Find<Button>(control, "processLicenseButton").Visible);
                LicensingControlTests.ParentDispose(control);
            }
        }

        [Theory]
        [InlineData("EXTERNAL", StandIn.Address)]
        [InlineData("INTERNAL", "127.0.0.1")]
        public void CheckoutToFileWritesNothing(string source, string server)
        {
            // For both sources one request goes out and is refused, so checkoutLicenseToFile
            // returns false and the file is never created.
            LicensingController.CheckOutLicenseRequest request = new LicensingController.CheckOutLicenseRequest();
            request.machineIdentifier = new Protection().getMachineIdentifier();
            request.productKey = "KEY-1";
            request.serverAddress = server;
            request.licenseSource = source;
            request.licenseType = "CONCURRENT";
            string file = Path.Combine(DialogScript.NewFolder(), "license.lic");
            string errorMessage;

            using (StandIn standIn = new StandIn())
            {
                Assert.False(new LicensingController().checkoutLicenseToFile(request, file, out errorMessage));
                Assert.Single(standIn.Requests);
            }
            Assert.False(File.Exists(file));
        }
    }

    public class ProtectionServerTests
    {
        private static Protection Quiet()
        {
            // With interactive error display off, failures show no message box and are read from
            // LastLicensingErrorMessage, so these tests need no DialogScript.
            Protection protection = new Protection();
            protection.DisableInteractiveErrorDisplay = true;
            return protection;
        }

        [Fact]
        public void CheckoutLicenseReturnsTheServiceAnswer()
        {
            using (new StandIn())
            {
                // The code is passed with spaces around it but reaches the service as
                // productKey=KEY-1 followed straight by the machine name, so CheckoutLicense trims
                // it; the refusal text comes back as the return value.
                Assert.StartsWith("FAILED! The license service stand-in refuses checkoutLicense (productKey=KEY-1, machineName=" + Environment.MachineName,
                                  new Protection().CheckoutLicense(StandIn.Address, "CONCURRENT", " KEY-1 "));
            }
        }

        [Theory]
        [InlineData("EXTERNAL", StandIn.Address, "checkinLicense\t/axis/services/LicenseService?wsdl\tlicenseHolderCode=KEY-1")]
        [InlineData("INTERNAL", "127.0.0.1", "MESSAGE_CHECKIN_CONCURRENT_LICENSE")]
        public void RefusedCheckinKeepsTheLicenseData(string serverType, string server, string request)
        {
            PropertiesBase properties = StandIn.Properties("serverType", serverType, "serverAddress", server, "licenseData", "stored");
            Protection protection = Quiet();
            using (StandIn standIn = new StandIn())
            {
                // A refused checkin returns false, keeps the stored license data and leaves the
                // refusal in LastLicensingErrorMessage.
                Assert.False(protection.checkinLicense("unused", "KEY-1", protection.getMachineIdentifier(), properties, new WaitDialogSingleton(), "Test"));
                Assert.StartsWith(request, standIn.Requests.Single());
            }
            Assert.StartsWith("FAILED! The ", protection.LastLicensingErrorMessage);
            Assert.Equal("stored", properties.getProperty("licenseData"));
        }

        [Fact]
        public void RefusedRenewalKeepsTheLicenseData()
        {
            PropertiesBase properties = StandIn.Properties("serverType", "EXTERNAL", "serverAddress", StandIn.Address, "licenseData", "stored");
            Protection protection = Quiet();
            using (new StandIn())
            {
                Assert.False(protection.renewLicenseData("KEY-1", protection.getMachineIdentifier(), properties, "Test", ""));
            }
            Assert.StartsWith("FAILED! The license service stand-in refuses renewLicense (licenseHolderCode=KEY-1", protection.LastLicensingErrorMessage);
            Assert.Equal("stored", properties.getProperty("licenseData"));
        }

        [Fact]
        public void HeartbeatIsRefused()
        {
            using (StandIn standIn = new StandIn())
            {
                // The heartbeat message carries the server address with the license server port
                // appended, then the machine identifier.
                Assert.False(new Protection().validateConcurrentLicenseHeartbeat("MI", "127.0.0.1"));
                Assert.Equal("MESSAGE_VALIDATE_CONCURRENT_LICENSE\t127.0.0.1:44000\tMI", standIn.Requests.Single());
            }
        }

        // This side's connections to the concurrent-license server port that are still open
        // (established, or closed by the server only), from the kernel's tables.
        private static int OpenConnectionsToLicenseServer()
        {
            // The kernel tables list each connection's remote end as a hex address, a colon and
            // four hex digits of port, so a port of 8080 is matched as :1F90. Field 2 is the
            // remote end and field 3 the state, where 01 is established and 08 is closed by the
            // peer only; the header line never matches. Where these files are absent, as off
            // Linux, the count is zero.
            string port = ":" + LicenseUtil.LICENSE_SERVER_PORT.ToString("X4");
            return new[] { "/proc/net/tcp", "/proc/net/tcp6" }.Where(File.Exists).SelectMany(File.ReadAllLines)
                .Select(line => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Count(fields => fields[2].EndsWith(port) && (fields[3] == "01" || fields[3] == "08"));
        }

        [Fact]
        public void UsageSummaryAndLicenseRequestsGiveTheServerAnswer()
        {
            LicenseUtil licenseUtil = new LicenseUtil();
            using (new StandIn())
            {
                // Both calls return the server's refusal text as their result, and afterwards no
                // connection to the server port is left open.
                Assert.Equal("FAILED! The concurrent-license server stand-in refuses MESSAGE_CONCURRENT_LICENSE_USAGE_SUMMARY ().",
                             licenseUtil.queryLicenseUsageSummary("127.0.0.1"));
                Assert.Equal("FAILED! The concurrent-license server stand-in refuses MESSAGE_REFRESH_LICENSE_RECORD_FILE (license.example, KEY-1).",
                             licenseUtil.requestLicenses("localhost", "license.example", "KEY-1"));
                Assert.Equal(0, OpenConnectionsToLicenseServer());
            }
            // A server address of the IPv6 loopback, where the machine has IPv6.
            if (Socket.OSSupportsIPv6)
            {
                // A second server on the IPv6 loopback checks that an IPv6 address is reached as
                // well.
                using (new LicenseServerStandIn(IPAddress.IPv6Loopback, 48080, null))
                {
                    Assert.Equal("FAILED! The concurrent-license server stand-in refuses MESSAGE_CONCURRENT_LICENSE_USAGE_SUMMARY ().",
                                 licenseUtil.queryLicenseUsageSummary("::1"));
                }
            }
            // With nothing to connect to, both calls return the fixed connection failure text
            // rather than throwing.
            Assert.Equal("FAILED! Unable to connect to license server.", licenseUtil.queryLicenseUsageSummary(StandIn.Nowhere));
            Assert.Equal("FAILED! Unable to connect to license server.", licenseUtil.requestLicenses(StandIn.Nowhere, "license.example", "KEY-1"));
        }
    }
}
