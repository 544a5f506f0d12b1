/*
 * A compact version of the base licensing control that hides the network, server-address,
 * internal-server and acceptance controls, leaving the email and standalone options. It also keeps
 * the information group box pinned to the right edge as the control resizes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxneMex.License
{
    public class LicensingControlSimiple : LicensingControl
    {
        public LicensingControlSimiple()
        {
            InitializeComponent();
        }

        #region EVENT
        private void LicensingControlSimiple_SizeChanged(object sender, EventArgs e)
        {
            // The box's right edge stays 5 px from the control's edge; for example, width 700 and
            // box width 250 give x = 445, and Y is unchanged.
            int newX = this.Width - licenseInformationGroupBox.Width - 5;
            licenseInformationGroupBox.Location = new Point(newX, licenseInformationGroupBox.Location.Y);
        }
        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.licenseAcquisitionGroupBox.SuspendLayout();
            this.licenseInformationGroupBox.SuspendLayout();
            this.licenseExplanationGroupBox.SuspendLayout();
            this.licenseSourceRadioButtonGroupPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // networkLicenseRadioButton
            // 
            this.networkLicenseRadioButton.Checked = false;
            this.networkLicenseRadioButton.Location = new System.Drawing.Point(7, 228);
            this.networkLicenseRadioButton.TabStop = false;
            this.networkLicenseRadioButton.Visible = false;
            // 
            // standaloneLicenseRadioButton
            // 
            this.standaloneLicenseRadioButton.Checked = true;
            this.standaloneLicenseRadioButton.Location = new System.Drawing.Point(6, 244);
            this.standaloneLicenseRadioButton.TabStop = true;
            this.standaloneLicenseRadioButton.Visible = false;
            // 
            // licenseTypeRadioGroupLabel
            // 
            this.licenseTypeRadioGroupLabel.Location = new System.Drawing.Point(6, 207);
            this.licenseTypeRadioGroupLabel.Visible = false;
            // 
            // licenseSourceRadioButtonGroupLabel
            // 
            this.licenseSourceRadioButtonGroupLabel.Location = new System.Drawing.Point(6, 59);
            // 
            // licenseSourceInternalServerRadioButton
            // 
            this.licenseSourceInternalServerRadioButton.Location = new System.Drawing.Point(3, 83);
            this.licenseSourceInternalServerRadioButton.Size = new System.Drawing.Size(204, 17);
            this.licenseSourceInternalServerRadioButton.Visible = false;
            // 
            // licenseSourceEmailRadioButton
            // 
            this.licenseSourceEmailRadioButton.Location = new System.Drawing.Point(3, 61);
            // 
            // licenseAcquisitionGroupBox
            // 
            this.licenseAcquisitionGroupBox.AutoSize = true;
            this.licenseAcquisitionGroupBox.MaximumSize = new System.Drawing.Size(223, 198);
            this.licenseAcquisitionGroupBox.Size = new System.Drawing.Size(223, 198);
            // 
            // checkoutLicenseButton
            // 
            this.checkoutLicenseButton.Location = new System.Drawing.Point(125, 168);
            // 
            // licenseInformationGroupBox
            // 
            this.licenseInformationGroupBox.AutoSize = true;
            // 
            // serverAddressTextBoxLabel
            // 
            this.serverAddressTextBoxLabel.Location = new System.Drawing.Point(7, 264);
            this.serverAddressTextBoxLabel.Visible = false;
            // 
            // serverAddressTextBox
            // 
            this.serverAddressTextBox.Location = new System.Drawing.Point(7, 285);
            this.serverAddressTextBox.Visible = false;
            // 
            // processLicenseButton
            // 
            this.processLicenseButton.Location = new System.Drawing.Point(31, 168);
            // 
            // descriptionRichTextBox
            // 
            this.descriptionRichTextBox.Size = new System.Drawing.Size(449, 32);
            // 
            // licenseAcceptanceCheckBox
            // 
            this.licenseAcceptanceCheckBox.Location = new System.Drawing.Point(7, 312);
            this.licenseAcceptanceCheckBox.Visible = false;
            // 
            // licenseSourceRadioButtonGroupPanel
            // 
            this.licenseSourceRadioButtonGroupPanel.Location = new System.Drawing.Point(6, 80);
            this.licenseSourceRadioButtonGroupPanel.Size = new System.Drawing.Size(210, 82);
            // 
            // LicensingControlSimiple
            //             
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LicensingControlSimiple";
            this.SizeChanged += new System.EventHandler(this.LicensingControlSimiple_SizeChanged);
            this.licenseAcquisitionGroupBox.ResumeLayout(false);
            this.licenseAcquisitionGroupBox.PerformLayout();
            this.licenseInformationGroupBox.ResumeLayout(false);
            this.licenseInformationGroupBox.PerformLayout();
            this.licenseExplanationGroupBox.ResumeLayout(false);
            this.licenseSourceRadioButtonGroupPanel.ResumeLayout(false);
            this.licenseSourceRadioButtonGroupPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private IContainer components = null;
    }
}
