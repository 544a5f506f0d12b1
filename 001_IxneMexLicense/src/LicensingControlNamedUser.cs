/*
 * Adds a named-user licensing choice to the base licensing control. It puts an extra radio button
 * in the acquisition group and reroutes the checkout button's click to its own handler. When the
 * named option is checked, that handler calls a delegate supplied by the caller and then refreshes
 * the license display. Otherwise it runs the base checkout handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Windows.Forms;

namespace IxneMex.License {
    public class LicensingControlNamedUser : LicensingControl {
        /// <summary>
        /// Assigned through NamedUserCheckOutDelegate, and invoked with no null check, so it must
        /// be set before a named-user click.
        /// </summary>
        protected NamedUserCheckout namedUserCheckOutDelegate;
        private IContainer components;
        private RadioButton named_license_radiobutton;

        public LicensingControlNamedUser() {
            InitializeComponent();

            // Removing the base handler first means one click runs only one checkout path, and the
            // new handler still reaches the base one when needed.
            this.checkoutLicenseButton.Click -= new System.EventHandler(this.checkoutLicenseButton_Click);
            this.checkoutLicenseButton.Click += new System.EventHandler(checkinCheckoutLicenseButton_Click);
        }

        public NamedUserCheckout NamedUserCheckOutDelegate {
            set { this.namedUserCheckOutDelegate = value; }
        }

        /// <summary>
        /// A false argument checks the network option, which clears the named option that
        /// InitializeComponent checks by default.
        /// </summary>
        public void SetDefaultLicensingModeToNamedUser(Boolean defaultToNamedUserLicensingMode) {
            if (defaultToNamedUserLicensingMode) {
                named_license_radiobutton.Checked = true;
            } else {
                this.networkLicenseRadioButton.Checked = true;
            }
        }

        private void checkinCheckoutLicenseButton_Click(Object sender, EventArgs e) {
            if (named_license_radiobutton.Checked) {
                namedUserCheckOutDelegate();
                // The delegate does the checkout itself, so the information controls are refreshed
                // here to show its result.
                populateLicenseInformationControls();
            } else {
                checkoutLicenseButton_Click(sender, e);
            }
        }

        protected override void Dispose(Boolean disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.named_license_radiobutton = new System.Windows.Forms.RadioButton();
            this.licenseAcquisitionGroupBox.SuspendLayout();
            this.licenseInformationGroupBox.SuspendLayout();
            this.licenseExplanationGroupBox.SuspendLayout();
            this.licenseSourceRadioButtonGroupPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // licenseAcquisitionGroupBox
            // 
            this.networkLicenseRadioButton.Checked = false;
            this.networkLicenseRadioButton.Location = new System.Drawing.Point(9, 154);
            this.networkLicenseRadioButton.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.networkLicenseRadioButton.TabStop = false;
            this.productKeyTextBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.standaloneLicenseRadioButton.Location = new System.Drawing.Point(9, 178);
            this.standaloneLicenseRadioButton.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.standaloneLicenseRadioButton.TabIndex = 10;
            this.licenseSourceRadioButtonGroupLabel.Location = new System.Drawing.Point(9, 209);
            this.licenseSourceRadioButtonGroupLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.licenseSourceInternetRadioButton.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseAcquisitionGroupBox.Controls.Add(this.named_license_radiobutton);
            this.licenseAcquisitionGroupBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseAcquisitionGroupBox.Padding = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseAcquisitionGroupBox.Size = new System.Drawing.Size(334, 555);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.licenseTypeRadioGroupLabel, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.licenseSourceRadioButtonGroupLabel, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.networkLicenseRadioButton, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.productKeyTextBox, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.standaloneLicenseRadioButton, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.productKeyTextBoxLabel, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.checkoutLicenseButton, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.licenseSourceRadioButtonGroupPanel, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.serverAddressTextBox, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.serverAddressTextBoxLabel, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.processLicenseButton, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.licenseAcceptanceCheckBox, 0);
            this.licenseAcquisitionGroupBox.Controls.SetChildIndex(this.named_license_radiobutton, 0);
            // 
            // checkoutLicenseButton
            // 
            this.checkoutLicenseButton.Location = new System.Drawing.Point(194, 508);
            this.checkoutLicenseButton.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            // 
            // licenseInformationGroupBox
            // 
            this.licenseInformationGroupBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseInformationGroupBox.Padding = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseInformationGroupBox.Size = new System.Drawing.Size(348, 555);
            // 
            // moduleListBox
            // 
            this.moduleListBox.ItemHeight = 20;
            this.moduleListBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.moduleListBox.Size = new System.Drawing.Size(328, 256);
            // 
            // machineIdentifierIndicator
            // 
            this.machineIdentifierIndicator.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            // 
            // serverAddressTextBoxLabel
            // 
            this.serverAddressTextBoxLabel.Location = new System.Drawing.Point(10, 400);
            this.serverAddressTextBoxLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            // 
            // serverAddressTextBox
            // 
            this.serverAddressTextBox.Location = new System.Drawing.Point(10, 432);
            this.serverAddressTextBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            // 
            // processLicenseButton
            // 
            this.processLicenseButton.Location = new System.Drawing.Point(52, 508);
            this.processLicenseButton.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            // 
            // licenseExplanationGroupBox
            // 
            this.licenseExplanationGroupBox.Location = new System.Drawing.Point(4, 569);
            this.licenseExplanationGroupBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseExplanationGroupBox.Padding = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.licenseExplanationGroupBox.Size = new System.Drawing.Size(692, 178);
            // 
            // descriptionRichTextBox
            // 
            this.descriptionRichTextBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.descriptionRichTextBox.Size = new System.Drawing.Size(672, 138);
            // 
            // licenseAcceptanceCheckBox
            // 
            this.licenseAcceptanceCheckBox.Location = new System.Drawing.Point(10, 474);
            this.licenseAcceptanceCheckBox.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            // 
            // licenseSourceRadioButtonGroupPanel
            // 
            this.licenseSourceRadioButtonGroupPanel.Location = new System.Drawing.Point(4, 238);
            this.licenseSourceRadioButtonGroupPanel.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            // 
            // named_license_radiobutton
            // 
            this.named_license_radiobutton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.named_license_radiobutton.Checked = true;
            this.named_license_radiobutton.Location = new System.Drawing.Point(9, 129);
            this.named_license_radiobutton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.named_license_radiobutton.Name = "named_license_radiobutton";
            this.named_license_radiobutton.Size = new System.Drawing.Size(315, 25);
            this.named_license_radiobutton.TabIndex = 8;
            this.named_license_radiobutton.Text = "Checkout Named User License from License Server";
            // 
            // LicensingControlNamedUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.Name = "LicensingControlNamedUser";
            this.licenseAcquisitionGroupBox.ResumeLayout(false);
            this.licenseAcquisitionGroupBox.PerformLayout();
            this.licenseInformationGroupBox.ResumeLayout(false);
            this.licenseInformationGroupBox.PerformLayout();
            this.licenseExplanationGroupBox.ResumeLayout(false);
            this.licenseSourceRadioButtonGroupPanel.ResumeLayout(false);
            this.licenseSourceRadioButtonGroupPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #region Delegate Methods

        public delegate void NamedUserCheckout();

        #endregion
    }
}
