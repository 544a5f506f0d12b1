/*
 * Opens the LicensingControl panel and its LicensingControlSimiple and LicensingControlNamedUser
 * variants on property folders and checks what they show and which buttons they set. Open hosts
 * each panel on a shown form before init, and ParentDispose disposes that form at the end of each
 * test; the license server tests reuse both helpers, and Text reads any named child's text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxneMex.General;
using IxneMex.License;
using Xunit;

namespace IxneMex.Tests
{
    public class LicensingControlTests
    {
        /// <summary>Places the panel on a shown form and opens it on the properties given.</summary>
        public static T Open<T>(T control, PropertiesBase properties) where T : LicensingControl
        {
            // The panel is placed on a form that is shown before init runs, so init works on a
            // panel already on screen with room for its layout.
            Form form = new Form();
            form.ClientSize = new Size(800, 800);
            form.Controls.Add(control);
            form.Show();
            control.init(properties, new WaitDialogSingleton(), "Test");
            return control;
        }

        public static string Text(Control control, string name)
        {
            return DialogScript.Find<Control>(control, name).Text;
        }

        [Fact]
        public void OpensUnlicensedOnAnEmptyFolder()
        {
            // An empty folder holds no stored settings, so the panel opens on the internet source
            // with the proxy box clear, and the proxy link stays disabled while the box is clear.
            LicensingControl control = Open(new LicensingControl(), new PropertiesBase(DialogScript.NewFolder()));

            Assert.Equal("Unlicensed", Text(control, "statusIndicator"));
            Assert.Equal("N/A", Text(control, "expirationIndicator"));
            Assert.Equal(new Protection().getMachineIdentifier(), Text(control, "machineIdentifierIndicator"));
            Assert.Empty(DialogScript.Find<ListBox>(control, "moduleListBox").Items);
            Assert.False(control.IsLicensed);
            Assert.True(DialogScript.Find<RadioButton>(control, "licenseSourceInternetRadioButton").Checked);
            Assert.False(DialogScript.Find<CheckBox>(control, "checkBoxUseProxy").Checked);
            Assert.False(DialogScript.Find<LinkLabel>(control, "linkLabelConfigureProxy").Enabled);
            ParentDispose(control);
        }

        [Fact]
        public void StoredSettingsChooseTheSourceAndProxy()
        {
            PropertiesBase properties = new PropertiesBase(DialogScript.NewFolder());
            // The spaces and lower case show that serverType is trimmed and compared without
            // regard to case; TRUE turns the proxy box on.
            properties.setProperty("serverType", " internal ");
            properties.setProperty("useProxy", "TRUE");
            LicensingControl control = Open(new LicensingControl(), properties);

            Assert.True(DialogScript.Find<RadioButton>(control, "licenseSourceInternalServerRadioButton").Checked);
            Assert.True(DialogScript.Find<CheckBox>(control, "checkBoxUseProxy").Checked);
            ParentDispose(control);

            properties.setProperty("serverType", "EXTERNAL");
            control = Open(new LicensingControl(), properties);
            Assert.True(DialogScript.Find<RadioButton>(control, "licenseSourceInternetRadioButton").Checked);
            // With the proxy still on, the external source enables the configure-proxy link.
            Assert.True(DialogScript.Find<LinkLabel>(control, "linkLabelConfigureProxy").Enabled);
            ParentDispose(control);
        }

        [Fact]
        public void SimplePanelKeepsItsInformationAtTheRightEdge()
        {
            LicensingControlSimiple control = Open(new LicensingControlSimiple(), new PropertiesBase(DialogScript.NewFolder()));
            Assert.Equal("Unlicensed", Text(control, "statusIndicator"));

            control.Width = 760;
            // Widening the panel to 760 moves the information group so its right edge sits 5
            // pixels in, at 755.
            Assert.Equal(760 - 5, DialogScript.Find<GroupBox>(control, "licenseInformationGroupBox").Right);
            ParentDispose(control);
        }

        [Fact]
        public void NamedUserCheckoutCallsTheDelegateAndRefreshes()
        {
            LicensingControlNamedUser control = Open(new LicensingControlNamedUser(), new PropertiesBase(DialogScript.NewFolder()));
            ListBox modules = DialogScript.Find<ListBox>(control, "moduleListBox");
            int calls = 0;
            // The delegate adds an item so the test can see the list rebuilt after the call: the
            // item is gone once the click returns.
            control.NamedUserCheckOutDelegate = delegate { calls++; modules.Items.Add("stale"); };

            DialogScript.Click(control, "checkoutLicenseButton");
            Assert.Equal(1, calls);
            Assert.Empty(modules.Items);

            control.SetDefaultLicensingModeToNamedUser(false);
            Assert.True(DialogScript.Find<RadioButton>(control, "networkLicenseRadioButton").Checked);
            // After switching to network mode the same button checks the code instead; an empty
            // code gives a message and the delegate is not called again, so calls stays at 1.
            using (DialogScript script = new DialogScript().Message())
            {
                DialogScript.Click(control, "checkoutLicenseButton");
                Assert.Equal(new[] { "Please enter your license code." }, script.Messages);
            }
            Assert.Equal(1, calls);
            ParentDispose(control);
        }

        internal static void ParentDispose(Control control)
        {
            // Disposing the host form also disposes the panel it holds.
            control.FindForm().Dispose();
        }
    }
}
