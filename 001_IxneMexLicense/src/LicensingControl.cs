/*
 * A WinForms user control that lets the user obtain a license and shows the current license state.
 * init copies stored properties into the input fields, then calls
 * populateLicenseInformationControls, which checks the stored licenseData with Protection and
 * fills in the status, expiration, machine identifier and module list. Checkout either sends a
 * request through LicensingController (internet or internal server) or, for the email source,
 * writes a license request file; the Process button later loads a .lic file. After any successful
 * acquisition the LicenseDataObtained callback, if set, runs before the display is refreshed. init
 * must run before any handler, because properties and licensingController are assigned only there,
 * and LicenseFilePath, IsAgreementHandledElsewhere and RequiredMetaData should be set before init
 * because init reads them.
 */
using IxneMex.General;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxneMex.License
{
    public class LicensingControl : UserControl
    {
        /// <summary>
        /// One Protection instance per control; it checks licenseData and supplies the machine
        /// identifier for both the display and the checkout requests.
        /// </summary>
        protected Protection protection = new Protection();

        protected IxneMex.General.PropertiesBase properties;
        protected IxneMex.General.WaitDialogSingleton waitDialog;
        protected string applicationName;
        protected LicensingController licensingController;
        protected string licenseFilePath;
        /// <summary>
        /// Re-entrancy guard for licenseAcceptanceCheckBox_CheckedChanged, which sets the checkbox
        /// itself and so raises its own event again.
        /// </summary>
        protected bool confirmingLicenseAcceptance;
        /// <summary>
        /// Written only by populateLicenseInformationControls, so it reflects the last refresh, not
        /// a live check.
        /// </summary>
        protected bool isLicensed;
        /// <summary>
        /// When true, both checkout and Process skip the acceptance requirement and init hides the
        /// acceptance checkbox.
        /// </summary>
        protected bool _isAgreementHandledElsewhere;
        private string _manualLicenseUrl;

        /// <summary>
        /// Invoked after a successful online checkout or a successfully processed .lic file, before
        /// the information panel is refreshed.
        /// </summary>
        protected LicenseDataObtained licenseDataObtainedDelegate;

        protected bool isEvaluationVersion;

        /// <summary>
        /// Never null: the RequiredMetaData setter replaces null with an empty array, so the loops
        /// below can read Length directly.
        /// </summary>
        protected string[] requiredMetaData=new string[]{};

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.RadioButton networkLicenseRadioButton;
        protected System.Windows.Forms.TextBox productKeyTextBox;
        protected System.Windows.Forms.RadioButton standaloneLicenseRadioButton;
        protected System.Windows.Forms.Label productKeyTextBoxLabel;
        protected System.Windows.Forms.Label licenseTypeRadioGroupLabel;
        protected System.Windows.Forms.Label licenseSourceRadioButtonGroupLabel;
        protected System.Windows.Forms.RadioButton licenseSourceInternetRadioButton;
        protected System.Windows.Forms.RadioButton licenseSourceInternalServerRadioButton;
        protected System.Windows.Forms.RadioButton licenseSourceEmailRadioButton;
        protected System.Windows.Forms.GroupBox licenseAcquisitionGroupBox;
        protected System.Windows.Forms.Button checkoutLicenseButton;
        protected System.Windows.Forms.GroupBox licenseInformationGroupBox;
        protected System.Windows.Forms.Label expirationIndicatorLabel;
        protected System.Windows.Forms.Label statusIndicator;
        protected System.Windows.Forms.Label statusIndicatorLabel;
        protected System.Windows.Forms.Label expirationIndicator;
        protected System.Windows.Forms.Label machineIdentifierIndicatorLabel;
        protected System.Windows.Forms.ListBox moduleListBox;
        protected System.Windows.Forms.TextBox machineIdentifierIndicator;
        protected System.Windows.Forms.Label serverAddressTextBoxLabel;
        protected System.Windows.Forms.TextBox serverAddressTextBox;
        protected System.Windows.Forms.Button processLicenseButton;
        protected System.Windows.Forms.GroupBox licenseExplanationGroupBox;
        protected System.Windows.Forms.RichTextBox descriptionRichTextBox;
        protected System.Windows.Forms.CheckBox checkBoxUseProxy;
        protected System.Windows.Forms.CheckBox licenseAcceptanceCheckBox;
        protected System.Windows.Forms.Panel licenseSourceRadioButtonGroupPanel;
        protected System.Windows.Forms.Label moduleListBoxLabel;
        protected System.Windows.Forms.LinkLabel linkLabelConfigureProxy;

        public delegate void LicenseDataObtained();

        public LicensingControl()
        {
            InitializeComponent();
        }

        public LicenseDataObtained LicenseDataObtainedDelegate
        {
            set
            {
                licenseDataObtainedDelegate = value;
            }
        }

        public string ManualLicenseUrl {
            get { return _manualLicenseUrl; }
            set { _manualLicenseUrl = value; }
        }

        public bool IsAgreementHandledElsewhere
        {
            get { return _isAgreementHandledElsewhere; }
            set { _isAgreementHandledElsewhere = value; }
        }
        
        public bool IsLicensed
        {
            get
            {
                return isLicensed;
            }
        }

        public bool IsEvaluationVersion {
            get
            {
                return isEvaluationVersion;
            }
        }

        public string [] RequiredMetaData{
            set
            {
                requiredMetaData = value ==null? new string [] {} : value;
            }
        }


        public string LicenseFilePath
        {
            set
            {
                licenseFilePath = value;
            }
        }

        public string Explanation
        {
            set
            {
                // Each '|' starts a new line, so "Terms|Support" shows as two lines; the value
                // must not be null because Split is called on it.
                String[] explanationTokens = value.Split('|');
                descriptionRichTextBox.Lines = explanationTokens;
                // The explanation group box is hidden at design time and appears only once an
                // explanation is set.
                licenseExplanationGroupBox.Visible = true;
            }
        }

        /// <summary>
        /// Appended to the typed key in both the online request and the request file; null adds
        /// nothing.
        /// </summary>
        public string ProductKeySuffix { get; set; }


        /// <summary>
        /// Stores the shared properties, wait dialog and name, creates the controller, and
        /// pre-fills the form from the licenseHolderCode, serverAddress, serverType and useProxy
        /// properties; Trim is called on each result, so each key must yield a string.
        /// </summary>
        public void init(PropertiesBase properties, WaitDialogSingleton waitDialog, string applicationName)
        {
            this.properties = properties;
            this.waitDialog = waitDialog;
            this.applicationName = applicationName;

            this.licensingController = new LicensingController();

            productKeyTextBox.Text = properties.getProperty("licenseHolderCode").Trim();
            serverAddressTextBox.Text = properties.getProperty("serverAddress").Trim();
            // The match ignores case and surrounding spaces, so " internal " selects the internal
            // server; any other value selects the internet source. Setting Checked raises that
            // radio button's handler, which sets field and proxy enablement.
            if (properties.getProperty("serverType").ToUpper().Trim().Equals("INTERNAL"))
            {
                licenseSourceInternalServerRadioButton.Checked = true;
            }
            else
            {
                licenseSourceInternetRadioButton.Checked = true;
            }

            // The acceptance dialog opens the file at licenseFilePath and checkout asks for
            // acceptance only when a path is set, so without a path the checkbox is hidden.
            if (licenseFilePath==null)
            {
                this.licenseAcceptanceCheckBox.Visible = false;
            }

            this.populateLicenseInformationControls();

            // Setting Checked raises checkBoxUseProxy_CheckedChanged, which writes "true" or
            // "false" back to useProxy.
            checkBoxUseProxy.Checked = properties.getProperty("useProxy").Trim().ToUpper() == "TRUE";

            // Checked after the path test, so either condition alone hides the checkbox.
            if (IsAgreementHandledElsewhere)
            {
                licenseAcceptanceCheckBox.Visible = false;
            }
        }

        /// <summary>
        /// With no required metadata the license data is checked once with empty metadata.
        /// Otherwise each entry is tried in order and the loop stops at the first valid result, so
        /// the result shown is either that first valid one or the invalid result for the last
        /// entry. With {"A","B"} where only "B" is valid, two checks run and B's data is shown.
        /// </summary>
        protected void populateLicenseInformationControls()
        {
            Protection.LicenseInformation licenseInformation = null;
            if (requiredMetaData == null || requiredMetaData.Length==0) 
            {
                licenseInformation = protection.getLicenseInformation(properties.getProperty("licenseData"), string.Empty);
            }
            else
            {
                foreach (string metaData in requiredMetaData)
                {
                    licenseInformation = protection.getLicenseInformation(properties.getProperty("licenseData"), metaData);
                    if (licenseInformation.valid) break;
                }
            }
            if (licenseInformation.valid)
            {
                this.statusIndicator.BackColor = Color.MediumSeaGreen;
                this.statusIndicator.Text = "Licensed";
                isLicensed = true;
            }
            else
            {
                this.statusIndicator.BackColor = Color.IndianRed;
                this.statusIndicator.Text = "Unlicensed";
                isLicensed = false;
            }
            // Expiration comes from the chosen result even when it is invalid.
            this.expirationIndicator.Text = licenseInformation.expirationDate;
            this.machineIdentifierIndicator.Text = protection.getMachineIdentifier();

            // Cleared first so repeated refreshes do not pile up duplicate module rows.
            moduleListBox.Items.Clear();
            foreach (Protection.LicenseInformation.SubLicenseInformation subLicenseInformation in licenseInformation.subLicenseInformationList)
            {
                moduleListBox.Items.Add(subLicenseInformation.subLicenseProductCode+", "+subLicenseInformation.subLicenseExpirationDate);
            }
        }

        /// <summary>
        /// Checks run in this order: empty key, standalone license from an internal server, then
        /// missing acceptance; each shows a message and stops. The email source then writes a
        /// request file instead of contacting a server.
        /// </summary>
        protected virtual void checkoutLicenseButton_Click(object sender, EventArgs e)
        {
            if (productKeyTextBox.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter your license code.",
                                "Checkout " + applicationName + " License",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                productKeyTextBox.Focus();
                return;
            }
            // Sanity check on the support scenario
            if (standaloneLicenseRadioButton.Checked && licenseSourceInternalServerRadioButton.Checked)
            {
                MessageBox.Show("Only network licenses can be checked out from an internal server. Please check settings.",
                                "Checkout " + applicationName + " License",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            if (!IsAgreementHandledElsewhere && licenseFilePath!=null && !licenseAcceptanceCheckBox.Checked)
            {
                MessageBox.Show("You must re-affirm your acceptance of the terms the license agreement(s) "+
                                 "in order to obtain a license.",
                                "Checkout " + applicationName + " License",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;                
            }

            if (!licenseSourceEmailRadioButton.Checked)
            {
                LicensingController.CheckOutLicenseRequest licenseRequest = new LicensingController.CheckOutLicenseRequest();
                licenseRequest.machineIdentifier = protection.getMachineIdentifier();
                licenseRequest.applicationName = applicationName;
                // The key is the box text (upper-cased by the box's CharacterCasing) followed by
                // ProductKeySuffix, so "ABC" with suffix "-X" sends "ABC-X".
                licenseRequest.productKey = productKeyTextBox.Text + (ProductKeySuffix == null ? "" : ProductKeySuffix);
                // Network maps to CONCURRENT, standalone to the other literal; the controller
                // receives these exact strings.
                licenseRequest.licenseType = networkLicenseRadioButton.Checked ? "CONCURRENT" : "PERMANANT";
                licenseRequest.serverAddress = serverAddressTextBox.Text;
                // Email is excluded by the enclosing branch, so anything other than internet here
                // means the internal server.
                licenseRequest.licenseSource = licenseSourceInternetRadioButton.Checked ? "EXTERNAL" : "INTERNAL";
                licenseRequest.requiredMetaData = requiredMetaData;
                bool showConnectionException = true;
                // A connection error is not shown when a manual license URL is configured, because
                // the manual link is offered instead.
                if (this.ManualLicenseUrl != null)
                {
                    showConnectionException = false;
                }
                // The evaluation flag is read back from the request object after a successful
                // call. The callback runs first, and the refresh then re-reads licenseData from
                // properties.
                if (licensingController.checkoutLicense(this.ParentForm, properties, waitDialog, licenseRequest, showConnectionException))
                {
                    isEvaluationVersion = licenseRequest.isEvaluationVersion;
                    // Call the LicenseDataObtained Delegate
                    if (this.licenseDataObtainedDelegate != null)
                    {
                        licenseDataObtainedDelegate.Invoke();
                    }
                    populateLicenseInformationControls();
                }
                else
                {
                    // Only a connection failure with a manual URL configured leads here: the user
                    // gets the manual link with the displayed machine identifier, and Process is
                    // revealed so the .lic obtained that way can be loaded.
                    if (licensingController.ConnectionFailureOccured && ManualLicenseUrl != null)
                    {
                        FormManualLicenseLink form = new FormManualLicenseLink(ManualLicenseUrl, this.machineIdentifierIndicator.Text);
                        form.ShowDialog();
                        processLicenseButton.Visible = true;
                        processLicenseButton.Enabled = true;
                    }
                }
            }
            else
            {
                // Do an offline checkout - create a license request file
                int moduleLicenseIndex = -1;
                for (int i = 0; i < requiredMetaData.Length; i++)
                {
                    if (!requiredMetaData[i].StartsWith("Evaluation"))
                    {
                        moduleLicenseIndex=i;
                        break;
                    }
                }
                if (moduleLicenseIndex >= 0)
                {
                    licensingController.createLicenseRequestFile(productKeyTextBox.Text + (ProductKeySuffix == null ? "" : ProductKeySuffix), 
                                                                protection.getMachineIdentifier(),
                                                                requiredMetaData[moduleLicenseIndex],
                                                                networkLicenseRadioButton.Checked ? "CONCURRENT" : "PERMANANT");
                }
                else
                {
                    // When every entry starts with "Evaluation", the first one is used; with no
                    // entries an empty string is sent.
                    licensingController.createLicenseRequestFile(productKeyTextBox.Text + (ProductKeySuffix == null ? "" : ProductKeySuffix), 
                                                                protection.getMachineIdentifier(),
                                                                (requiredMetaData.Length == 0 ? "" : requiredMetaData[0]),
                                                                networkLicenseRadioButton.Checked ? "CONCURRENT" : "PERMANANT");
                }
            }
        }

        /// <summary>
        /// The internal server source disables the proxy options and hides Process, which also
        /// hides a Process button revealed after a manual-link fallback.
        /// </summary>
        protected void licenseSourceInternalServerRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            serverAddressTextBox.Enabled = true;
            checkoutLicenseButton.Text = "Checkout";
            processLicenseButton.Visible = false;
            checkBoxUseProxy.Enabled = false;
            linkLabelConfigureProxy.Enabled = false;
        }

        /// <summary>
        /// The proxy checkbox is enabled, and the configure link follows its current state.
        /// </summary>
        protected void licenseSourceInternetRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            serverAddressTextBox.Enabled = true;
            checkoutLicenseButton.Text = "Checkout";
            processLicenseButton.Visible = false;
            checkBoxUseProxy.Enabled = true;
            linkLabelConfigureProxy.Enabled = checkBoxUseProxy.Checked;
        }

        /// <summary>
        /// The email source needs no server, so the address box is disabled, the main button reads
        /// Request and Process is shown for the returned file.
        /// </summary>
        protected void licenseSourceEmailRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            serverAddressTextBox.Enabled = false;
            checkoutLicenseButton.Text = "Request";
            processLicenseButton.Visible = true;
            checkBoxUseProxy.Enabled = false;
            linkLabelConfigureProxy.Enabled = false;
        }

        /// <summary>
        /// Loads a .lic file chosen by the user. Acceptance is checked first whenever a license
        /// file path is set, as for checkout, unless the agreement is handled elsewhere.
        /// </summary>
        protected void processLicenseButton_Click(object sender, EventArgs e)
        {
            if (!IsAgreementHandledElsewhere && licenseFilePath != null && !licenseAcceptanceCheckBox.Checked)
            {
                MessageBox.Show("You must re-affirm your acceptance of the terms the license agreement(s) " +
                                 "in order to obtain a license.",
                                "Checkout " + applicationName + " License",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // Cancelling the dialog returns with no change to state.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "License File (*.lic)|*.lic";
            DialogResult dialogResult = openFileDialog.ShowDialog();
            if (dialogResult != DialogResult.OK) return;
            bool evaluationVersion;
            // The controller checks the file against the required metadata and stores the result
            // through properties; on success the evaluation flag comes back through the out
            // parameter.
            if (licensingController.processLicenseRequestFile(openFileDialog.FileName, requiredMetaData, properties, out evaluationVersion))
            {
                this.isEvaluationVersion = evaluationVersion;
                // Call the LicenseDataObtained Delegate
                if (this.licenseDataObtainedDelegate != null)
                {
                    licenseDataObtainedDelegate.Invoke();
                }
                populateLicenseInformationControls();
            };
        }

        /// <summary>
        /// Writes the choice to properties at once, including when init sets the checkbox, so no
        /// separate save step exists.
        /// </summary>
        protected void checkBoxUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            linkLabelConfigureProxy.Enabled = checkBoxUseProxy.Checked;
            if (checkBoxUseProxy.Checked)
            {
                properties.setProperty("useProxy", "true");
            }
            else
            {
                properties.setProperty("useProxy", "false");
            }
        }

        protected void linkLabelConfigureProxy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog edits the same properties object and is disposed when closed.
            using (ProxySettings dialog = new ProxySettings(properties))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Any change, including an uncheck by the user, opens the agreement dialog, and the box
        /// ends up checked only if the result is Agree; closing the dialog any other way leaves it
        /// unchecked. The parent's TopMost is turned off while the TopMost dialog is shown, then
        /// restored, so the control must be hosted on a form.
        /// </summary>
        protected void licenseAcceptanceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (confirmingLicenseAcceptance) return;
            confirmingLicenseAcceptance = true;
            bool parentTopMost = this.ParentForm.TopMost;
            this.ParentForm.TopMost = false;
            LicenseAcknowledgementDialog licenseAcknowledgementDialog = new LicenseAcknowledgementDialog();
            licenseAcknowledgementDialog.init(properties, licenseFilePath);
            licenseAcknowledgementDialog.Icon = this.ParentForm.Icon;
            licenseAcknowledgementDialog.TopMost = true;
            licenseAcknowledgementDialog.ShowDialog();
            this.ParentForm.TopMost = parentTopMost;
            // This assignment raises CheckedChanged again, which returns at the guard because the
            // flag is still set.
            licenseAcceptanceCheckBox.Checked = (licenseAcknowledgementDialog.AcknowledgementResult==LicenseAcknowledgementDialog.LicenseAcknowledgementResultEnum.Agree);
            confirmingLicenseAcceptance = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Design-time defaults: Network and Internet are checked, status shows a red Unlicensed,
        /// Process and the explanation box are hidden, and the proxy link starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.networkLicenseRadioButton = new System.Windows.Forms.RadioButton();
            this.productKeyTextBox = new System.Windows.Forms.TextBox();
            this.standaloneLicenseRadioButton = new System.Windows.Forms.RadioButton();
            this.productKeyTextBoxLabel = new System.Windows.Forms.Label();
            this.licenseTypeRadioGroupLabel = new System.Windows.Forms.Label();
            this.licenseSourceRadioButtonGroupLabel = new System.Windows.Forms.Label();
            this.licenseSourceInternetRadioButton = new System.Windows.Forms.RadioButton();
            this.licenseSourceInternalServerRadioButton = new System.Windows.Forms.RadioButton();
            this.licenseSourceEmailRadioButton = new System.Windows.Forms.RadioButton();
            this.licenseAcquisitionGroupBox = new System.Windows.Forms.GroupBox();
            this.licenseAcceptanceCheckBox = new System.Windows.Forms.CheckBox();
            this.processLicenseButton = new System.Windows.Forms.Button();
            this.serverAddressTextBoxLabel = new System.Windows.Forms.Label();
            this.serverAddressTextBox = new System.Windows.Forms.TextBox();
            this.licenseSourceRadioButtonGroupPanel = new System.Windows.Forms.Panel();
            this.linkLabelConfigureProxy = new System.Windows.Forms.LinkLabel();
            this.checkBoxUseProxy = new System.Windows.Forms.CheckBox();
            this.checkoutLicenseButton = new System.Windows.Forms.Button();
            this.licenseInformationGroupBox = new System.Windows.Forms.GroupBox();
            this.machineIdentifierIndicator = new System.Windows.Forms.TextBox();
            this.moduleListBox = new System.Windows.Forms.ListBox();
            this.moduleListBoxLabel = new System.Windows.Forms.Label();
            this.machineIdentifierIndicatorLabel = new System.Windows.Forms.Label();
            this.expirationIndicator = new System.Windows.Forms.Label();
            this.expirationIndicatorLabel = new System.Windows.Forms.Label();
            this.statusIndicator = new System.Windows.Forms.Label();
            this.statusIndicatorLabel = new System.Windows.Forms.Label();
            this.licenseExplanationGroupBox = new System.Windows.Forms.GroupBox();
            this.descriptionRichTextBox = new System.Windows.Forms.RichTextBox();
            this.licenseAcquisitionGroupBox.SuspendLayout();
            this.licenseSourceRadioButtonGroupPanel.SuspendLayout();
            this.licenseInformationGroupBox.SuspendLayout();
            this.licenseExplanationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // networkLicenseRadioButton
            // 
            this.networkLicenseRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.networkLicenseRadioButton.Checked = true;
            this.networkLicenseRadioButton.Location = new System.Drawing.Point(6, 85);
            this.networkLicenseRadioButton.Name = "networkLicenseRadioButton";
            this.networkLicenseRadioButton.Size = new System.Drawing.Size(210, 16);
            this.networkLicenseRadioButton.TabIndex = 9;
            this.networkLicenseRadioButton.TabStop = true;
            this.networkLicenseRadioButton.Text = "Network";
            // 
            // productKeyTextBox
            // 
            this.productKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.productKeyTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.productKeyTextBox.Location = new System.Drawing.Point(6, 36);
            this.productKeyTextBox.Name = "productKeyTextBox";
            this.productKeyTextBox.Size = new System.Drawing.Size(210, 20);
            this.productKeyTextBox.TabIndex = 7;
            // 
            // standaloneLicenseRadioButton
            // 
            this.standaloneLicenseRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.standaloneLicenseRadioButton.Location = new System.Drawing.Point(6, 101);
            this.standaloneLicenseRadioButton.Name = "standaloneLicenseRadioButton";
            this.standaloneLicenseRadioButton.Size = new System.Drawing.Size(210, 16);
            this.standaloneLicenseRadioButton.TabIndex = 8;
            this.standaloneLicenseRadioButton.Text = "Standalone";
            // 
            // productKeyTextBoxLabel
            // 
            this.productKeyTextBoxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.productKeyTextBoxLabel.BackColor = System.Drawing.Color.Gray;
            this.productKeyTextBoxLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.productKeyTextBoxLabel.ForeColor = System.Drawing.Color.White;
            this.productKeyTextBoxLabel.Location = new System.Drawing.Point(6, 16);
            this.productKeyTextBoxLabel.Name = "productKeyTextBoxLabel";
            this.productKeyTextBoxLabel.Size = new System.Drawing.Size(210, 18);
            this.productKeyTextBoxLabel.TabIndex = 23;
            this.productKeyTextBoxLabel.Text = "Product Key";
            this.productKeyTextBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // licenseTypeRadioGroupLabel
            // 
            this.licenseTypeRadioGroupLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseTypeRadioGroupLabel.BackColor = System.Drawing.Color.Gray;
            this.licenseTypeRadioGroupLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.licenseTypeRadioGroupLabel.ForeColor = System.Drawing.Color.White;
            this.licenseTypeRadioGroupLabel.Location = new System.Drawing.Point(6, 64);
            this.licenseTypeRadioGroupLabel.Name = "licenseTypeRadioGroupLabel";
            this.licenseTypeRadioGroupLabel.Size = new System.Drawing.Size(210, 18);
            this.licenseTypeRadioGroupLabel.TabIndex = 24;
            this.licenseTypeRadioGroupLabel.Text = "License Type";
            this.licenseTypeRadioGroupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // licenseSourceRadioButtonGroupLabel
            // 
            this.licenseSourceRadioButtonGroupLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseSourceRadioButtonGroupLabel.BackColor = System.Drawing.Color.Gray;
            this.licenseSourceRadioButtonGroupLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.licenseSourceRadioButtonGroupLabel.ForeColor = System.Drawing.Color.White;
            this.licenseSourceRadioButtonGroupLabel.Location = new System.Drawing.Point(6, 121);
            this.licenseSourceRadioButtonGroupLabel.Name = "licenseSourceRadioButtonGroupLabel";
            this.licenseSourceRadioButtonGroupLabel.Size = new System.Drawing.Size(210, 18);
            this.licenseSourceRadioButtonGroupLabel.TabIndex = 25;
            this.licenseSourceRadioButtonGroupLabel.Text = "License Source";
            this.licenseSourceRadioButtonGroupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // licenseSourceInternetRadioButton
            // 
            this.licenseSourceInternetRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseSourceInternetRadioButton.Checked = true;
            this.licenseSourceInternetRadioButton.Location = new System.Drawing.Point(3, 3);
            this.licenseSourceInternetRadioButton.Name = "licenseSourceInternetRadioButton";
            this.licenseSourceInternetRadioButton.Size = new System.Drawing.Size(204, 16);
            this.licenseSourceInternetRadioButton.TabIndex = 26;
            this.licenseSourceInternetRadioButton.TabStop = true;
            this.licenseSourceInternetRadioButton.Text = "Internet";
            this.licenseSourceInternetRadioButton.CheckedChanged += new System.EventHandler(this.licenseSourceInternetRadioButton_CheckedChanged);
            // 
            // licenseSourceInternalServerRadioButton
            // 
            this.licenseSourceInternalServerRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseSourceInternalServerRadioButton.Location = new System.Drawing.Point(3, 65);
            this.licenseSourceInternalServerRadioButton.Name = "licenseSourceInternalServerRadioButton";
            this.licenseSourceInternalServerRadioButton.Size = new System.Drawing.Size(204, 16);
            this.licenseSourceInternalServerRadioButton.TabIndex = 27;
            this.licenseSourceInternalServerRadioButton.Text = "Internal License Server";
            this.licenseSourceInternalServerRadioButton.CheckedChanged += new System.EventHandler(this.licenseSourceInternalServerRadioButton_CheckedChanged);
            // 
            // licenseSourceEmailRadioButton
            // 
            this.licenseSourceEmailRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseSourceEmailRadioButton.Location = new System.Drawing.Point(3, 81);
            this.licenseSourceEmailRadioButton.Name = "licenseSourceEmailRadioButton";
            this.licenseSourceEmailRadioButton.Size = new System.Drawing.Size(204, 16);
            this.licenseSourceEmailRadioButton.TabIndex = 28;
            this.licenseSourceEmailRadioButton.Text = "Email";
            this.licenseSourceEmailRadioButton.CheckedChanged += new System.EventHandler(this.licenseSourceEmailRadioButton_CheckedChanged);
            // 
            // licenseAcquisitionGroupBox
            // 
            this.licenseAcquisitionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseAcquisitionGroupBox.Controls.Add(this.licenseAcceptanceCheckBox);
            this.licenseAcquisitionGroupBox.Controls.Add(this.processLicenseButton);
            this.licenseAcquisitionGroupBox.Controls.Add(this.serverAddressTextBoxLabel);
            this.licenseAcquisitionGroupBox.Controls.Add(this.serverAddressTextBox);
            this.licenseAcquisitionGroupBox.Controls.Add(this.licenseSourceRadioButtonGroupPanel);
            this.licenseAcquisitionGroupBox.Controls.Add(this.checkoutLicenseButton);
            this.licenseAcquisitionGroupBox.Controls.Add(this.productKeyTextBoxLabel);
            this.licenseAcquisitionGroupBox.Controls.Add(this.standaloneLicenseRadioButton);
            this.licenseAcquisitionGroupBox.Controls.Add(this.productKeyTextBox);
            this.licenseAcquisitionGroupBox.Controls.Add(this.networkLicenseRadioButton);
            this.licenseAcquisitionGroupBox.Controls.Add(this.licenseSourceRadioButtonGroupLabel);
            this.licenseAcquisitionGroupBox.Controls.Add(this.licenseTypeRadioGroupLabel);
            this.licenseAcquisitionGroupBox.Location = new System.Drawing.Point(3, 3);
            this.licenseAcquisitionGroupBox.Name = "licenseAcquisitionGroupBox";
            this.licenseAcquisitionGroupBox.Size = new System.Drawing.Size(223, 345);
            this.licenseAcquisitionGroupBox.TabIndex = 29;
            this.licenseAcquisitionGroupBox.TabStop = false;
            this.licenseAcquisitionGroupBox.Text = "License Acquisition";
            // 
            // licenseAcceptanceCheckBox
            // 
            this.licenseAcceptanceCheckBox.AutoSize = true;
            this.licenseAcceptanceCheckBox.Location = new System.Drawing.Point(7, 293);
            this.licenseAcceptanceCheckBox.Name = "licenseAcceptanceCheckBox";
            this.licenseAcceptanceCheckBox.Size = new System.Drawing.Size(159, 17);
            this.licenseAcceptanceCheckBox.TabIndex = 34;
            this.licenseAcceptanceCheckBox.Text = "I Accept the License Terms.";
            this.licenseAcceptanceCheckBox.UseVisualStyleBackColor = true;
            this.licenseAcceptanceCheckBox.CheckedChanged += new System.EventHandler(this.licenseAcceptanceCheckBox_CheckedChanged);
            // 
            // processLicenseButton
            // 
            this.processLicenseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.processLicenseButton.Location = new System.Drawing.Point(35, 315);
            this.processLicenseButton.Name = "processLicenseButton";
            this.processLicenseButton.Size = new System.Drawing.Size(88, 24);
            this.processLicenseButton.TabIndex = 33;
            this.processLicenseButton.Text = "Process";
            this.processLicenseButton.Visible = false;
            this.processLicenseButton.Click += new System.EventHandler(this.processLicenseButton_Click);
            // 
            // serverAddressTextBoxLabel
            // 
            this.serverAddressTextBoxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serverAddressTextBoxLabel.BackColor = System.Drawing.Color.Gray;
            this.serverAddressTextBoxLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.serverAddressTextBoxLabel.ForeColor = System.Drawing.Color.White;
            this.serverAddressTextBoxLabel.Location = new System.Drawing.Point(7, 245);
            this.serverAddressTextBoxLabel.Name = "serverAddressTextBoxLabel";
            this.serverAddressTextBoxLabel.Size = new System.Drawing.Size(210, 18);
            this.serverAddressTextBoxLabel.TabIndex = 32;
            this.serverAddressTextBoxLabel.Text = "License Server";
            this.serverAddressTextBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // serverAddressTextBox
            // 
            this.serverAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serverAddressTextBox.Location = new System.Drawing.Point(7, 266);
            this.serverAddressTextBox.Name = "serverAddressTextBox";
            this.serverAddressTextBox.Size = new System.Drawing.Size(210, 20);
            this.serverAddressTextBox.TabIndex = 31;
            // 
            // licenseSourceRadioButtonGroupPanel
            // 
            this.licenseSourceRadioButtonGroupPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseSourceRadioButtonGroupPanel.Controls.Add(this.linkLabelConfigureProxy);
            this.licenseSourceRadioButtonGroupPanel.Controls.Add(this.checkBoxUseProxy);
            this.licenseSourceRadioButtonGroupPanel.Controls.Add(this.licenseSourceInternalServerRadioButton);
            this.licenseSourceRadioButtonGroupPanel.Controls.Add(this.licenseSourceInternetRadioButton);
            this.licenseSourceRadioButtonGroupPanel.Controls.Add(this.licenseSourceEmailRadioButton);
            this.licenseSourceRadioButtonGroupPanel.Location = new System.Drawing.Point(3, 140);
            this.licenseSourceRadioButtonGroupPanel.Name = "licenseSourceRadioButtonGroupPanel";
            this.licenseSourceRadioButtonGroupPanel.Size = new System.Drawing.Size(210, 102);
            this.licenseSourceRadioButtonGroupPanel.TabIndex = 31;
            // 
            // linkLabelConfigureProxy
            // 
            this.linkLabelConfigureProxy.AutoSize = true;
            this.linkLabelConfigureProxy.Enabled = false;
            this.linkLabelConfigureProxy.Location = new System.Drawing.Point(45, 45);
            this.linkLabelConfigureProxy.Name = "linkLabelConfigureProxy";
            this.linkLabelConfigureProxy.Size = new System.Drawing.Size(120, 13);
            this.linkLabelConfigureProxy.TabIndex = 30;
            this.linkLabelConfigureProxy.TabStop = true;
            this.linkLabelConfigureProxy.Text = "Configure Proxy Service";
            this.linkLabelConfigureProxy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelConfigureProxy_LinkClicked);
            // 
            // checkBoxUseProxy
            // 
            this.checkBoxUseProxy.AutoSize = true;
            this.checkBoxUseProxy.Location = new System.Drawing.Point(14, 25);
            this.checkBoxUseProxy.Name = "checkBoxUseProxy";
            this.checkBoxUseProxy.Size = new System.Drawing.Size(113, 17);
            this.checkBoxUseProxy.TabIndex = 29;
            this.checkBoxUseProxy.Text = "Use Proxy Service";
            this.checkBoxUseProxy.UseVisualStyleBackColor = true;
            this.checkBoxUseProxy.CheckedChanged += new System.EventHandler(this.checkBoxUseProxy_CheckedChanged);
            // 
            // checkoutLicenseButton
            // 
            this.checkoutLicenseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.checkoutLicenseButton.Location = new System.Drawing.Point(129, 315);
            this.checkoutLicenseButton.Name = "checkoutLicenseButton";
            this.checkoutLicenseButton.Size = new System.Drawing.Size(88, 24);
            this.checkoutLicenseButton.TabIndex = 29;
            this.checkoutLicenseButton.Text = "Checkout";
            this.checkoutLicenseButton.Click += new System.EventHandler(this.checkoutLicenseButton_Click);
            // 
            // licenseInformationGroupBox
            // 
            this.licenseInformationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseInformationGroupBox.Controls.Add(this.machineIdentifierIndicator);
            this.licenseInformationGroupBox.Controls.Add(this.moduleListBox);
            this.licenseInformationGroupBox.Controls.Add(this.moduleListBoxLabel);
            this.licenseInformationGroupBox.Controls.Add(this.machineIdentifierIndicatorLabel);
            this.licenseInformationGroupBox.Controls.Add(this.expirationIndicator);
            this.licenseInformationGroupBox.Controls.Add(this.expirationIndicatorLabel);
            this.licenseInformationGroupBox.Controls.Add(this.statusIndicator);
            this.licenseInformationGroupBox.Controls.Add(this.statusIndicatorLabel);
            this.licenseInformationGroupBox.Location = new System.Drawing.Point(232, 3);
            this.licenseInformationGroupBox.Name = "licenseInformationGroupBox";
            this.licenseInformationGroupBox.Size = new System.Drawing.Size(232, 345);
            this.licenseInformationGroupBox.TabIndex = 30;
            this.licenseInformationGroupBox.TabStop = false;
            this.licenseInformationGroupBox.Text = "License Information";
            // 
            // machineIdentifierIndicator
            // 
            this.machineIdentifierIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.machineIdentifierIndicator.BackColor = System.Drawing.Color.Silver;
            this.machineIdentifierIndicator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.machineIdentifierIndicator.ForeColor = System.Drawing.Color.White;
            this.machineIdentifierIndicator.Location = new System.Drawing.Point(6, 132);
            this.machineIdentifierIndicator.Name = "machineIdentifierIndicator";
            this.machineIdentifierIndicator.ReadOnly = true;
            this.machineIdentifierIndicator.Size = new System.Drawing.Size(220, 20);
            this.machineIdentifierIndicator.TabIndex = 31;
            this.machineIdentifierIndicator.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // moduleListBox
            // 
            this.moduleListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.moduleListBox.FormattingEnabled = true;
            this.moduleListBox.IntegralHeight = false;
            this.moduleListBox.Location = new System.Drawing.Point(6, 180);
            this.moduleListBox.Name = "moduleListBox";
            this.moduleListBox.Size = new System.Drawing.Size(220, 152);
            this.moduleListBox.TabIndex = 31;
            // 
            // moduleListBoxLabel
            // 
            this.moduleListBoxLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.moduleListBoxLabel.BackColor = System.Drawing.Color.Gray;
            this.moduleListBoxLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.moduleListBoxLabel.ForeColor = System.Drawing.Color.White;
            this.moduleListBoxLabel.Location = new System.Drawing.Point(6, 160);
            this.moduleListBoxLabel.Name = "moduleListBoxLabel";
            this.moduleListBoxLabel.Size = new System.Drawing.Size(220, 18);
            this.moduleListBoxLabel.TabIndex = 30;
            this.moduleListBoxLabel.Text = "Modules";
            this.moduleListBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // machineIdentifierIndicatorLabel
            // 
            this.machineIdentifierIndicatorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.machineIdentifierIndicatorLabel.BackColor = System.Drawing.Color.Gray;
            this.machineIdentifierIndicatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.machineIdentifierIndicatorLabel.ForeColor = System.Drawing.Color.White;
            this.machineIdentifierIndicatorLabel.Location = new System.Drawing.Point(6, 112);
            this.machineIdentifierIndicatorLabel.Name = "machineIdentifierIndicatorLabel";
            this.machineIdentifierIndicatorLabel.Size = new System.Drawing.Size(220, 18);
            this.machineIdentifierIndicatorLabel.TabIndex = 28;
            this.machineIdentifierIndicatorLabel.Text = "Machine Identifier";
            this.machineIdentifierIndicatorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // expirationIndicator
            // 
            this.expirationIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expirationIndicator.BackColor = System.Drawing.Color.Silver;
            this.expirationIndicator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.expirationIndicator.ForeColor = System.Drawing.Color.White;
            this.expirationIndicator.Location = new System.Drawing.Point(6, 84);
            this.expirationIndicator.Name = "expirationIndicator";
            this.expirationIndicator.Size = new System.Drawing.Size(220, 20);
            this.expirationIndicator.TabIndex = 27;
            this.expirationIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // expirationIndicatorLabel
            // 
            this.expirationIndicatorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expirationIndicatorLabel.BackColor = System.Drawing.Color.Gray;
            this.expirationIndicatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.expirationIndicatorLabel.ForeColor = System.Drawing.Color.White;
            this.expirationIndicatorLabel.Location = new System.Drawing.Point(6, 64);
            this.expirationIndicatorLabel.Name = "expirationIndicatorLabel";
            this.expirationIndicatorLabel.Size = new System.Drawing.Size(220, 18);
            this.expirationIndicatorLabel.TabIndex = 26;
            this.expirationIndicatorLabel.Text = "Expiration";
            this.expirationIndicatorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusIndicator
            // 
            this.statusIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusIndicator.BackColor = System.Drawing.Color.IndianRed;
            this.statusIndicator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.statusIndicator.ForeColor = System.Drawing.Color.White;
            this.statusIndicator.Location = new System.Drawing.Point(6, 36);
            this.statusIndicator.Name = "statusIndicator";
            this.statusIndicator.Size = new System.Drawing.Size(220, 20);
            this.statusIndicator.TabIndex = 25;
            this.statusIndicator.Text = "Unlicensed";
            this.statusIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusIndicatorLabel
            // 
            this.statusIndicatorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusIndicatorLabel.BackColor = System.Drawing.Color.Gray;
            this.statusIndicatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.statusIndicatorLabel.ForeColor = System.Drawing.Color.White;
            this.statusIndicatorLabel.Location = new System.Drawing.Point(6, 16);
            this.statusIndicatorLabel.Name = "statusIndicatorLabel";
            this.statusIndicatorLabel.Size = new System.Drawing.Size(220, 18);
            this.statusIndicatorLabel.TabIndex = 24;
            this.statusIndicatorLabel.Text = "Status";
            this.statusIndicatorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // licenseExplanationGroupBox
            // 
            this.licenseExplanationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseExplanationGroupBox.Controls.Add(this.descriptionRichTextBox);
            this.licenseExplanationGroupBox.Location = new System.Drawing.Point(3, 354);
            this.licenseExplanationGroupBox.Name = "licenseExplanationGroupBox";
            this.licenseExplanationGroupBox.Size = new System.Drawing.Size(461, 132);
            this.licenseExplanationGroupBox.TabIndex = 31;
            this.licenseExplanationGroupBox.TabStop = false;
            this.licenseExplanationGroupBox.Text = "Licensing";
            this.licenseExplanationGroupBox.Visible = false;
            // 
            // descriptionRichTextBox
            // 
            this.descriptionRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionRichTextBox.Location = new System.Drawing.Point(6, 19);
            this.descriptionRichTextBox.Name = "descriptionRichTextBox";
            this.descriptionRichTextBox.Size = new System.Drawing.Size(449, 107);
            this.descriptionRichTextBox.TabIndex = 0;
            this.descriptionRichTextBox.Text = "";
            // 
            // LicensingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.licenseExplanationGroupBox);
            this.Controls.Add(this.licenseInformationGroupBox);
            this.Controls.Add(this.licenseAcquisitionGroupBox);
            this.MinimumSize = new System.Drawing.Size(467, 499);
            this.Name = "LicensingControl";
            this.Size = new System.Drawing.Size(467, 499);
            this.licenseAcquisitionGroupBox.ResumeLayout(false);
            this.licenseAcquisitionGroupBox.PerformLayout();
            this.licenseSourceRadioButtonGroupPanel.ResumeLayout(false);
            this.licenseSourceRadioButtonGroupPanel.PerformLayout();
            this.licenseInformationGroupBox.ResumeLayout(false);
            this.licenseInformationGroupBox.PerformLayout();
            this.licenseExplanationGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
