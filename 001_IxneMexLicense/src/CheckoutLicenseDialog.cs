/*
 * Runs a modal license checkout window with three tabs: Automatic asks a license server for
 * license data, Manual lets the user paste license data in, and Settings picks the server type and
 * address. Both paths check the data with Protection, then store it in the shared properties
 * object under "licenseData" and close the window. Callers read LicenseDataObtained after the
 * window closes to learn whether data was stored. Each constructor calls InitializeComponent
 * before init, because init removes tabs and moves controls that must already exist.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxneMex.License {
    public class CheckoutLicenseDialog : Form {
        private Button checkoutLicenseButton;
        private TextBox licenseHolderCodeTextBox;
        private RadioButton standaloneLicenseRadioButton;
        private RadioButton networkLicenseRadioButton;
        private ToolTip licenseHolderCodeToolTip;
        private ToolTip licenseTypeToolTip;
        private ToolTip licenseCheckoutToolTip;
        
        private string applicationName;
        private IxneMex.General.PropertiesBase properties;
        private IxneMex.General.WaitDialogSingleton waitDialog;
        private string machineIdentifier;
        private System.Windows.Forms.Label autoStep1Label;
        private System.Windows.Forms.Label autoStep2Label;
        private System.Windows.Forms.Label autoStep3Label;
        private System.Windows.Forms.TabControl checkoutTabbedPane;
        private System.Windows.Forms.TabPage automaticTabPage;
        private System.Windows.Forms.TabPage manualTabPage;
        private System.Windows.Forms.Label manualStep1Label;
        private System.Windows.Forms.Label manualStep2Label;
        private System.Windows.Forms.TextBox licenseDataTextBox;
        private System.Windows.Forms.Button verifyButton;
        private System.Windows.Forms.Label manualStep3Label;
        private System.Windows.Forms.TextBox machineIdentifierTextBox;
        private System.Windows.Forms.TabPage settingsTabPage;
        private System.Windows.Forms.RadioButton externalServerTypeRadioButton;
        private System.Windows.Forms.Label serverTypeLabel;
        private System.Windows.Forms.RadioButton internalServerTypeRadioButton;
        private System.Windows.Forms.Label serverAddressTextBoxLabel;
        private System.Windows.Forms.TextBox serverAddressTextBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Becomes true only after license data has passed verification and been stored. Each
        /// automatic checkout attempt resets it to false first.
        /// </summary>
        private bool licenseDataObtained = false;
        public virtual bool LicenseDataObtained {
            get {
                return licenseDataObtained;
            }
        }
        /// <summary>
        /// Must be set before init runs, because init reads it to strip the window down to the
        /// standalone checkout.
        /// </summary>
        private bool permanentOnlyMode = false;

        /// <summary>
        /// An empty value selects the looser verification branches in the checkout and verify
        /// handlers. Only the first constructor sets it.
        /// </summary>
        private string requiredMetaData = "";

        public CheckoutLicenseDialog(string applicationName,
                                     IxneMex.General.PropertiesBase properties,
                                     IxneMex.General.WaitDialogSingleton waitDialog,
                                     string machineIdentifier,
                                     string requiredMetaData,
                                     System.Drawing.Icon parentIcon,
                                     bool permanentOnlyMode)
            : base() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            // These assignments come before init because init reads permanentOnlyMode. It is also
            // already true when init checks the standalone button, which keeps the handler from
            // showing its notice.
            this.permanentOnlyMode = permanentOnlyMode;
            this.requiredMetaData = requiredMetaData;
            init(applicationName, properties, waitDialog, machineIdentifier, parentIcon);
        }

        /// <summary>
        /// Same as the first constructor, but requiredMetaData stays empty.
        /// </summary>
        public CheckoutLicenseDialog(string applicationName,
                                     IxneMex.General.PropertiesBase properties,
                                     IxneMex.General.WaitDialogSingleton waitDialog,
                                     string machineIdentifier,
                                     System.Drawing.Icon parentIcon,
                                     bool permanentOnlyMode)
            : base() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            this.permanentOnlyMode = permanentOnlyMode;
            init(applicationName, properties, waitDialog, machineIdentifier, parentIcon);
        }
                                     
        /// <summary>
        /// Plain checkout mode: permanentOnlyMode stays false and requiredMetaData stays empty.
        /// </summary>
        public CheckoutLicenseDialog(string applicationName,
                                     IxneMex.General.PropertiesBase properties,
                                     IxneMex.General.WaitDialogSingleton waitDialog, 
                                     string machineIdentifier,
                                     System.Drawing.Icon parentIcon)
                : base() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            init(applicationName, properties, waitDialog, machineIdentifier, parentIcon);
        }
        
        /// <summary>
        /// Copies the arguments into fields, adapts the layout for permanent-only mode, and fills
        /// the controls from saved properties.
        /// </summary>
        private void init(string applicationName,
                          IxneMex.General.PropertiesBase properties,
                          IxneMex.General.WaitDialogSingleton waitDialog, 
                          string machineIdentifier,
                          System.Drawing.Icon parentIcon) {
            // instance data                            
            this.applicationName = applicationName;
            this.properties = properties;
            this.waitDialog = waitDialog;
            this.machineIdentifier = machineIdentifier;
            
            // Leaves only the Automatic tab and forces a standalone request. The designer checks
            // the network button, so checking standalone here unchecks it, because both buttons
            // share the same tab page.
            if (permanentOnlyMode) {
                checkoutTabbedPane.TabPages.Remove(this.manualTabPage);
                checkoutTabbedPane.TabPages.Remove(this.settingsTabPage);
                standaloneLicenseRadioButton.Checked = true;
                networkLicenseRadioButton.Enabled = false;
                networkLicenseRadioButton.Visible = false;
                standaloneLicenseRadioButton.Enabled = false;
                standaloneLicenseRadioButton.Visible = false;
                this.autoStep2Label.Visible = false;
                this.autoStep3Label.Visible = false;
                // Moves the button up to y=48, where the hidden step 2 label was, and shrinks the
                // form to 135 pixels high to match.
                checkoutLicenseButton.Location = new Point(checkoutLicenseButton.Location.X, 48);
                
                this.Size = new Size(this.Size.Width, 135);
            }
            
            machineIdentifierTextBox.Text = machineIdentifier;
            
            // Fills in the license code and address saved by an earlier checkout.
            licenseHolderCodeTextBox.Text = properties.getProperty("licenseHolderCode").Trim();
            serverAddressTextBox.Text = properties.getProperty("serverAddress").Trim();
            
            // The match ignores case and surrounding spaces. Any other value, including an empty
            // one, selects External.
            if (properties.getProperty("serverType").ToUpper().Trim().Equals("INTERNAL")) {
                internalServerTypeRadioButton.Checked = true;
            } else {
                externalServerTypeRadioButton.Checked = true;
            }
            
            // An address that is empty after trimming gets the built-in default host.
            if (serverAddressTextBox.Text.Trim().Equals("")) {
                serverAddressTextBox.Text = "web01.northwind.example";
            }
            
            this.Text = "Checkout " + applicationName + " License";
            // A null icon keeps the icon loaded from resources in InitializeComponent.
            if (parentIcon != null) {
                this.Icon = parentIcon;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckoutLicenseDialog));
            this.checkoutLicenseButton = new System.Windows.Forms.Button();
            this.licenseHolderCodeTextBox = new System.Windows.Forms.TextBox();
            this.standaloneLicenseRadioButton = new System.Windows.Forms.RadioButton();
            this.networkLicenseRadioButton = new System.Windows.Forms.RadioButton();
            this.autoStep1Label = new System.Windows.Forms.Label();
            this.autoStep2Label = new System.Windows.Forms.Label();
            this.autoStep3Label = new System.Windows.Forms.Label();
            this.licenseHolderCodeToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.licenseTypeToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.licenseCheckoutToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.checkoutTabbedPane = new System.Windows.Forms.TabControl();
            this.automaticTabPage = new System.Windows.Forms.TabPage();
            this.manualTabPage = new System.Windows.Forms.TabPage();
            this.machineIdentifierTextBox = new System.Windows.Forms.TextBox();
            this.verifyButton = new System.Windows.Forms.Button();
            this.manualStep3Label = new System.Windows.Forms.Label();
            this.licenseDataTextBox = new System.Windows.Forms.TextBox();
            this.manualStep2Label = new System.Windows.Forms.Label();
            this.manualStep1Label = new System.Windows.Forms.Label();
            this.settingsTabPage = new System.Windows.Forms.TabPage();
            this.serverAddressTextBoxLabel = new System.Windows.Forms.Label();
            this.serverAddressTextBox = new System.Windows.Forms.TextBox();
            this.externalServerTypeRadioButton = new System.Windows.Forms.RadioButton();
            this.serverTypeLabel = new System.Windows.Forms.Label();
            this.internalServerTypeRadioButton = new System.Windows.Forms.RadioButton();
            this.checkoutTabbedPane.SuspendLayout();
            this.automaticTabPage.SuspendLayout();
            this.manualTabPage.SuspendLayout();
            this.settingsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkoutLicenseButton
            // 
            this.checkoutLicenseButton.Location = new System.Drawing.Point(16, 120);
            this.checkoutLicenseButton.Name = "checkoutLicenseButton";
            this.checkoutLicenseButton.Size = new System.Drawing.Size(88, 24);
            this.checkoutLicenseButton.TabIndex = 0;
            this.checkoutLicenseButton.Text = "Checkout";
            this.checkoutLicenseButton.Click += new System.EventHandler(this.checkoutLicenseButton_Click);
            // 
            // licenseHolderCodeTextBox
            // 
            this.licenseHolderCodeTextBox.Location = new System.Drawing.Point(16, 24);
            this.licenseHolderCodeTextBox.Name = "licenseHolderCodeTextBox";
            this.licenseHolderCodeTextBox.Size = new System.Drawing.Size(240, 20);
            this.licenseHolderCodeTextBox.TabIndex = 1;
            // 
            // standaloneLicenseRadioButton
            // 
            this.standaloneLicenseRadioButton.Location = new System.Drawing.Point(16, 80);
            this.standaloneLicenseRadioButton.Name = "standaloneLicenseRadioButton";
            this.standaloneLicenseRadioButton.Size = new System.Drawing.Size(240, 16);
            this.standaloneLicenseRadioButton.TabIndex = 2;
            this.standaloneLicenseRadioButton.Text = "Standalone";
            this.standaloneLicenseRadioButton.CheckedChanged += new System.EventHandler(this.standaloneLicenseRadioButton_CheckedChanged);
            // 
            // networkLicenseRadioButton
            // 
            this.networkLicenseRadioButton.Checked = true;
            this.networkLicenseRadioButton.Location = new System.Drawing.Point(16, 64);
            this.networkLicenseRadioButton.Name = "networkLicenseRadioButton";
            this.networkLicenseRadioButton.Size = new System.Drawing.Size(240, 16);
            this.networkLicenseRadioButton.TabIndex = 3;
            this.networkLicenseRadioButton.TabStop = true;
            this.networkLicenseRadioButton.Text = "Network";
            // 
            // autoStep1Label
            // 
            this.autoStep1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.autoStep1Label.Location = new System.Drawing.Point(8, 8);
            this.autoStep1Label.Name = "autoStep1Label";
            this.autoStep1Label.Size = new System.Drawing.Size(248, 16);
            this.autoStep1Label.TabIndex = 5;
            this.autoStep1Label.Text = "Step 1: Enter License Code";
            // 
            // autoStep2Label
            // 
            this.autoStep2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.autoStep2Label.Location = new System.Drawing.Point(8, 48);
            this.autoStep2Label.Name = "autoStep2Label";
            this.autoStep2Label.Size = new System.Drawing.Size(248, 24);
            this.autoStep2Label.TabIndex = 6;
            this.autoStep2Label.Text = "Step 2: Select License Type";
            // 
            // autoStep3Label
            // 
            this.autoStep3Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.autoStep3Label.Location = new System.Drawing.Point(8, 96);
            this.autoStep3Label.Name = "autoStep3Label";
            this.autoStep3Label.Size = new System.Drawing.Size(248, 16);
            this.autoStep3Label.TabIndex = 7;
            this.autoStep3Label.Text = "Step 3: Checkout License";
            // 
            // licenseHolderCodeToolTip
            // 
            this.licenseHolderCodeToolTip.Active = false;
            this.licenseHolderCodeToolTip.ShowAlways = true;
            // 
            // licenseTypeToolTip
            // 
            this.licenseTypeToolTip.Active = false;
            this.licenseTypeToolTip.ShowAlways = true;
            // 
            // licenseCheckoutToolTip
            // 
            this.licenseCheckoutToolTip.Active = false;
            this.licenseCheckoutToolTip.ShowAlways = true;
            // 
            // checkoutTabbedPane
            // 
            this.checkoutTabbedPane.Controls.Add(this.automaticTabPage);
            this.checkoutTabbedPane.Controls.Add(this.manualTabPage);
            this.checkoutTabbedPane.Controls.Add(this.settingsTabPage);
            this.checkoutTabbedPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkoutTabbedPane.Location = new System.Drawing.Point(0, 0);
            this.checkoutTabbedPane.Name = "checkoutTabbedPane";
            this.checkoutTabbedPane.SelectedIndex = 0;
            this.checkoutTabbedPane.Size = new System.Drawing.Size(282, 176);
            this.checkoutTabbedPane.TabIndex = 9;
            // 
            // automaticTabPage
            // 
            this.automaticTabPage.Controls.Add(this.networkLicenseRadioButton);
            this.automaticTabPage.Controls.Add(this.checkoutLicenseButton);
            this.automaticTabPage.Controls.Add(this.autoStep1Label);
            this.automaticTabPage.Controls.Add(this.autoStep2Label);
            this.automaticTabPage.Controls.Add(this.autoStep3Label);
            this.automaticTabPage.Controls.Add(this.licenseHolderCodeTextBox);
            this.automaticTabPage.Controls.Add(this.standaloneLicenseRadioButton);
            this.automaticTabPage.Location = new System.Drawing.Point(4, 22);
            this.automaticTabPage.Name = "automaticTabPage";
            this.automaticTabPage.Size = new System.Drawing.Size(274, 150);
            this.automaticTabPage.TabIndex = 0;
            this.automaticTabPage.Text = "Automatic";
            // 
            // manualTabPage
            // 
            this.manualTabPage.Controls.Add(this.machineIdentifierTextBox);
            this.manualTabPage.Controls.Add(this.verifyButton);
            this.manualTabPage.Controls.Add(this.manualStep3Label);
            this.manualTabPage.Controls.Add(this.licenseDataTextBox);
            this.manualTabPage.Controls.Add(this.manualStep2Label);
            this.manualTabPage.Controls.Add(this.manualStep1Label);
            this.manualTabPage.Location = new System.Drawing.Point(4, 22);
            this.manualTabPage.Name = "manualTabPage";
            this.manualTabPage.Size = new System.Drawing.Size(274, 150);
            this.manualTabPage.TabIndex = 1;
            this.manualTabPage.Text = "Manual";
            // 
            // machineIdentifierTextBox
            // 
            this.machineIdentifierTextBox.Location = new System.Drawing.Point(16, 24);
            this.machineIdentifierTextBox.Name = "machineIdentifierTextBox";
            this.machineIdentifierTextBox.ReadOnly = true;
            this.machineIdentifierTextBox.Size = new System.Drawing.Size(240, 20);
            this.machineIdentifierTextBox.TabIndex = 12;
            this.machineIdentifierTextBox.Text = "Machine Identifier";
            // 
            // verifyButton
            // 
            this.verifyButton.Location = new System.Drawing.Point(16, 112);
            this.verifyButton.Name = "verifyButton";
            this.verifyButton.Size = new System.Drawing.Size(88, 24);
            this.verifyButton.TabIndex = 10;
            this.verifyButton.Text = "Verify";
            this.verifyButton.Click += new System.EventHandler(this.verifyButton_Click);
            // 
            // manualStep3Label
            // 
            this.manualStep3Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.manualStep3Label.Location = new System.Drawing.Point(8, 88);
            this.manualStep3Label.Name = "manualStep3Label";
            this.manualStep3Label.Size = new System.Drawing.Size(248, 16);
            this.manualStep3Label.TabIndex = 11;
            this.manualStep3Label.Text = "Step 3: Verify License";
            // 
            // licenseDataTextBox
            // 
            this.licenseDataTextBox.Location = new System.Drawing.Point(17, 64);
            this.licenseDataTextBox.Name = "licenseDataTextBox";
            this.licenseDataTextBox.Size = new System.Drawing.Size(240, 20);
            this.licenseDataTextBox.TabIndex = 9;
            // 
            // manualStep2Label
            // 
            this.manualStep2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.manualStep2Label.Location = new System.Drawing.Point(8, 48);
            this.manualStep2Label.Name = "manualStep2Label";
            this.manualStep2Label.Size = new System.Drawing.Size(248, 16);
            this.manualStep2Label.TabIndex = 8;
            this.manualStep2Label.Text = "Step 2: Enter License Data";
            // 
            // manualStep1Label
            // 
            this.manualStep1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.manualStep1Label.Location = new System.Drawing.Point(8, 8);
            this.manualStep1Label.Name = "manualStep1Label";
            this.manualStep1Label.Size = new System.Drawing.Size(248, 16);
            this.manualStep1Label.TabIndex = 6;
            this.manualStep1Label.Text = "Step 1: Send Machine Identifier to Northwind Labs";
            // 
            // settingsTabPage
            // 
            this.settingsTabPage.Controls.Add(this.serverAddressTextBoxLabel);
            this.settingsTabPage.Controls.Add(this.serverAddressTextBox);
            this.settingsTabPage.Controls.Add(this.externalServerTypeRadioButton);
            this.settingsTabPage.Controls.Add(this.serverTypeLabel);
            this.settingsTabPage.Controls.Add(this.internalServerTypeRadioButton);
            this.settingsTabPage.Location = new System.Drawing.Point(4, 22);
            this.settingsTabPage.Name = "settingsTabPage";
            this.settingsTabPage.Size = new System.Drawing.Size(274, 150);
            this.settingsTabPage.TabIndex = 2;
            this.settingsTabPage.Text = "Settings";
            // 
            // serverAddressTextBoxLabel
            // 
            this.serverAddressTextBoxLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.serverAddressTextBoxLabel.Location = new System.Drawing.Point(8, 56);
            this.serverAddressTextBoxLabel.Name = "serverAddressTextBoxLabel";
            this.serverAddressTextBoxLabel.Size = new System.Drawing.Size(248, 16);
            this.serverAddressTextBoxLabel.TabIndex = 11;
            this.serverAddressTextBoxLabel.Text = "Server Address";
            // 
            // serverAddressTextBox
            // 
            this.serverAddressTextBox.Location = new System.Drawing.Point(16, 72);
            this.serverAddressTextBox.Name = "serverAddressTextBox";
            this.serverAddressTextBox.Size = new System.Drawing.Size(240, 20);
            this.serverAddressTextBox.TabIndex = 10;
            // 
            // externalServerTypeRadioButton
            // 
            this.externalServerTypeRadioButton.Checked = true;
            this.externalServerTypeRadioButton.Location = new System.Drawing.Point(16, 24);
            this.externalServerTypeRadioButton.Name = "externalServerTypeRadioButton";
            this.externalServerTypeRadioButton.Size = new System.Drawing.Size(240, 16);
            this.externalServerTypeRadioButton.TabIndex = 8;
            this.externalServerTypeRadioButton.TabStop = true;
            this.externalServerTypeRadioButton.Text = "External";
            // 
            // serverTypeLabel
            // 
            this.serverTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.serverTypeLabel.Location = new System.Drawing.Point(8, 8);
            this.serverTypeLabel.Name = "serverTypeLabel";
            this.serverTypeLabel.Size = new System.Drawing.Size(248, 24);
            this.serverTypeLabel.TabIndex = 9;
            this.serverTypeLabel.Text = "Server Type";
            // 
            // internalServerTypeRadioButton
            // 
            this.internalServerTypeRadioButton.Location = new System.Drawing.Point(16, 40);
            this.internalServerTypeRadioButton.Name = "internalServerTypeRadioButton";
            this.internalServerTypeRadioButton.Size = new System.Drawing.Size(240, 16);
            this.internalServerTypeRadioButton.TabIndex = 7;
            this.internalServerTypeRadioButton.Text = "Internal";
            // 
            // CheckoutLicenseDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(282, 176);
            this.Controls.Add(this.checkoutTabbedPane);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckoutLicenseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.checkoutTabbedPane.ResumeLayout(false);
            this.automaticTabPage.ResumeLayout(false);
            this.automaticTabPage.PerformLayout();
            this.manualTabPage.ResumeLayout(false);
            this.manualTabPage.PerformLayout();
            this.settingsTabPage.ResumeLayout(false);
            this.settingsTabPage.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        
        /// <summary>
        /// Reminds the user about the permanent license when they choose standalone by hand. In
        /// permanent-only mode the reminder is skipped, because that mode checks the button itself.
        /// </summary>
        private void standaloneLicenseRadioButton_CheckedChanged(object sender, System.EventArgs e) {
            if (standaloneLicenseRadioButton.Checked && !permanentOnlyMode) {
                MessageBox.Show("Please NOTE that once a Permanant license is checked out it can only be checked in by Northwind Labs tech support.",
                        "Checkout " + applicationName + " License",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
            }
        }
        
        /// <summary>
        /// Checks the input, saves the settings, requests license data from the chosen server,
        /// verifies it, and then stores it. Each failure shows a message and leaves the window open
        /// so the user can try again.
        /// </summary>
        private void checkoutLicenseButton_Click(object sender, System.EventArgs e) {
            if (licenseHolderCodeTextBox.Text.Trim().Length == 0) {
                MessageBox.Show("Please enter your license code.",
                        "Checkout " + applicationName + " License",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                licenseHolderCodeTextBox.Focus();
                
                return;
            }
            
            // A standalone request against an internal server is refused before any network call
            // is made.
            if (standaloneLicenseRadioButton.Checked && internalServerTypeRadioButton.Checked) {
                MessageBox.Show("Only concurrent licenses can be checked out from an internal server. Please check settings.",
                        "Checkout " + applicationName + " License",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                        
                return;            
            }
            
            // If the user answers No, nothing is saved and no request is made.
            if (standaloneLicenseRadioButton.Checked && 
                    MessageBox.Show("Are you sure that you want to checkout a Permanant license?",
                             "Checkout " + applicationName + " License",
                             MessageBoxButtons.YesNo,
                             MessageBoxIcon.Question) == DialogResult.No) {
                return;
            }            

            // The settings are saved before the server is contacted, so they are kept even if the
            // checkout then fails. The code is saved untrimmed here and saved again trimmed after
            // a successful check.
            properties.setProperty("licenseHolderCode", licenseHolderCodeTextBox.Text);
            properties.setProperty("serverAddress", serverAddressTextBox.Text);
            if (externalServerTypeRadioButton.Checked) {
                properties.setProperty("serverType", "EXTERNAL");
            } else {
                properties.setProperty("serverType", "INTERNAL");
            }
            licenseDataObtained = false;
            // Turns off top-most so other windows, such as the wait dialog, can come in front of
            // this one.
            TopMost = false;
            // Every exit path below hides this wait dialog: the failure returns, the success path
            // and the catch.
            waitDialog.showWaitDialog(this, 500, 150, "Checking Out License", "Please wait, attempting to checkout license..."); 
            try {
                // check out license
                string result;
                string licenseType;
                if (networkLicenseRadioButton.Checked) {
                    licenseType = "CONCURRENT";
                } else {
                    licenseType = "PERMANANT";
                }
                
                // The external path sends the chosen license type to the web service. The internal
                // path always asks LicenseUtil for a concurrent license, using only the address
                // and machine identifier.
                if (externalServerTypeRadioButton.Checked) {
                    result = checkoutLicense(licenseType);
                } else {
                    LicenseUtil license = new LicenseUtil();
                    result = license.checkoutConcurrentLicense(serverAddressTextBox.Text, machineIdentifier);
                }
                
                // make sure we are able to acquire license
                if (result.StartsWith("FAILED")) {
                    // A result that starts with "FAILED" counts as a refusal. The whole result
                    // text is shown to the user.
                    waitDialog.hideWaitDialog();
                    MessageBox.Show("ERROR: Could not acquire license.\n" + result,
                    "Checkout " + applicationName + " License",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    
                    return;
                }
                
                Protection protection = new Protection();
                // With no required metadata, the data is accepted if either the one-argument or
                // the two-argument verify overload passes.
                if (requiredMetaData.Equals("")) {
                    if (!protection.verify(result) && !protection.verify(result, requiredMetaData)) {
                        waitDialog.hideWaitDialog();
                        MessageBox.Show("ERROR: Provided license code is not valid.",
                        "Checkout " + applicationName + " License",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        
                        return;
                    }
                } else {
                    string status = "";
                    // With required metadata, only this overload decides, and its status text is
                    // added to the error message.
                    if (!protection.verify(result, requiredMetaData, out status)) {
                        waitDialog.hideWaitDialog();
                        MessageBox.Show("ERROR: Provided license code is not valid. Status: " + status + ".",
                        "Checkout " + applicationName + " License",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        
                        return;
                    }
                }
                
                // store license
                properties.setProperty("licenseHolderCode", licenseHolderCodeTextBox.Text.Trim());
                // The license data is stored only after it has passed verification.
                properties.setProperty("licenseData", result);
                licenseDataObtained = true;
    
                waitDialog.hideWaitDialog();
                // Closing without setting DialogResult, so callers must check LicenseDataObtained
                // to see the outcome.
                this.Close();
            } catch (Exception ex) {
                // Any exception from the service call, LicenseUtil or Protection lands here. The
                // message and stack trace are shown, and the window stays open.
                waitDialog.hideWaitDialog();
                MessageBox.Show("ERROR: Could not acquire license.\n" + ex.Message + "\n" + ex.StackTrace,
                    "Checkout " + applicationName + " License",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        
        private string checkoutLicense(string licenseType) {
            string result;
            
            IxneMex.License.LicenseService.LicenseAuthorityService license =
                new IxneMex.License.LicenseService.LicenseAuthorityService();
            license.Url = "http://" + serverAddressTextBox.Text + "/axis/services/LicenseService?wsdl";
            
            result = license.checkoutLicense(licenseHolderCodeTextBox.Text.Trim(), System.Environment.MachineName, machineIdentifier, licenseType);
            return result;
        }

        /// <summary>
        /// Manual path: checks pasted license data and stores it without contacting any server.
        /// </summary>
        private void verifyButton_Click(object sender, System.EventArgs e) {
            string licenseData;

            Protection protection = new Protection();

            licenseData = licenseDataTextBox.Text.Trim();
            
            // With empty metadata, the one-argument verify is tried first and the two-argument
            // overload with "" only if that fails. With metadata, the two-argument overload alone
            // decides.
            if (!requiredMetaData.Equals("") || !protection.verify(licenseData)) {
                if (!protection.verify(licenseData, requiredMetaData)) {
                    MessageBox.Show("ERROR: License data is invalid.",
                    "Verify " + applicationName + " License",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                    return;
                }
            }

            // Stores the license data and marks it obtained. The caller learns the result through
            // LicenseDataObtained after Close.
            properties.setProperty("licenseData", licenseData);
            licenseDataObtained = true;
            this.Close();
        }
    }
}
