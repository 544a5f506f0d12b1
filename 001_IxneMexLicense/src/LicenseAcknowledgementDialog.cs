/*
 * A dialog that must be built, then given init, then shown. init keeps the properties store and
 * folder and adds one read-only tab per agreement file. agreementFiles lists the folder again on
 * every call, so the tabs and the stamps written on Agree come from two separate listings.
 * AcknowledgementResult starts as Disagree and only agreeButton_Click changes it, so callers read
 * it once the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using IxneMex.General;

namespace IxneMex.License
{
    /// <summary>
    /// Shows the license agreements (.rtf and .txt files) of a folder, one tab each, and asks the
    /// user to agree. Agree stamps each file under the "LicenseAcknowledgements" category the way
    /// LicenseUtil.licensesRequireAcknowledgement reads it; Disagree or closing stores nothing.
    /// </summary>
    public class LicenseAcknowledgementDialog : Form
    {
        public enum LicenseAcknowledgementResultEnum
        {
            Agree,
            Disagree
        }

        private PropertiesBase properties;
        private string licenseFilePath;

        /// <summary>
        /// Defaulting to Disagree makes every way out except the Agree button count as a refusal,
        /// including the title bar's close box and Escape, since Escape presses the CancelButton.
        /// </summary>
        private LicenseAcknowledgementResultEnum acknowledgementResult = LicenseAcknowledgementResultEnum.Disagree;
        public LicenseAcknowledgementResultEnum AcknowledgementResult
        {
            get { return acknowledgementResult; }
        }

        public LicenseAcknowledgementDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the dialog is shown, because the tabs are built here and not in the
        /// constructor.
        /// </summary>
        public void init(PropertiesBase properties, string licenseFilePath)
        {
            this.properties = properties;
            this.licenseFilePath = licenseFilePath;

            foreach (string file in agreementFiles())
            {
                RichTextBox agreementRichTextBox = new RichTextBox();
                agreementRichTextBox.Dock = DockStyle.Fill;
                agreementRichTextBox.ReadOnly = true;
                // The extension check is case-insensitive, so "Terms.Rtf" loads as rich text,
                // while any other listed file, which can only be a .txt, loads as plain text.
                agreementRichTextBox.LoadFile(file, file.ToUpper().EndsWith(".RTF") ? RichTextBoxStreamType.RichText : RichTextBoxStreamType.PlainText);

                // The tab shows the bare file name, so "Agreements/EULA.rtf" becomes a tab titled
                // "EULA".
                TabPage agreementTabPage = new TabPage(Path.GetFileNameWithoutExtension(file));
                agreementTabPage.Controls.Add(agreementRichTextBox);
                agreementsTabControl.TabPages.Add(agreementTabPage);
            }
        }

        private string[] agreementFiles()
        {
            // Only files directly in the folder are listed, not those in subfolders; a missing
            // folder makes Directory.GetFiles throw, so init fails before any tab is added.
            return Array.FindAll(Directory.GetFiles(licenseFilePath), delegate(string file)
            {
                string upperFile = file.Trim().ToUpper();
                return upperFile.EndsWith(".RTF") || upperFile.EndsWith(".TXT");
            });
        }

        private void agreeButton_Click(object sender, EventArgs e)
        {
            // The stamp is the file's own time, kept to the tick, so that the file counts as
            // acknowledged until it is written again.
            foreach (string file in agreementFiles())
            {
                FileInfo fileInfo = new FileInfo(file.Trim());
                properties.setProperty("LicenseAcknowledgements",
                                       LicenseUtil.acknowledgementStampProperty(fileInfo),
                                       fileInfo.LastWriteTime.ToString("o"));
            }

            // Set only after every file is stamped, so if setProperty throws partway, the result
            // stays Disagree.
            acknowledgementResult = LicenseAcknowledgementResultEnum.Agree;
            this.Close();
        }

        private void disagreeButton_Click(object sender, EventArgs e)
        {
            // The result is left at its Disagree default, so nothing is recorded.
            this.Close();
        }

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
            this.agreementsTabControl = new System.Windows.Forms.TabControl();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.agreeButton = new System.Windows.Forms.Button();
            this.disagreeButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // agreementsTabControl
            // 
            this.agreementsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.agreementsTabControl.Location = new System.Drawing.Point(0, 0);
            this.agreementsTabControl.Name = "agreementsTabControl";
            this.agreementsTabControl.SelectedIndex = 0;
            this.agreementsTabControl.Size = new System.Drawing.Size(584, 421);
            this.agreementsTabControl.TabIndex = 0;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.agreeButton);
            this.buttonPanel.Controls.Add(this.disagreeButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 421);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(584, 40);
            this.buttonPanel.TabIndex = 1;
            // 
            // agreeButton
            // 
            this.agreeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.agreeButton.Location = new System.Drawing.Point(416, 8);
            this.agreeButton.Name = "agreeButton";
            this.agreeButton.Size = new System.Drawing.Size(75, 23);
            this.agreeButton.TabIndex = 0;
            this.agreeButton.Text = "Agree";
            this.agreeButton.UseVisualStyleBackColor = true;
            this.agreeButton.Click += new System.EventHandler(this.agreeButton_Click);
            // 
            // disagreeButton
            // 
            this.disagreeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.disagreeButton.Location = new System.Drawing.Point(497, 8);
            this.disagreeButton.Name = "disagreeButton";
            this.disagreeButton.Size = new System.Drawing.Size(75, 23);
            this.disagreeButton.TabIndex = 1;
            this.disagreeButton.Text = "Disagree";
            this.disagreeButton.UseVisualStyleBackColor = true;
            this.disagreeButton.Click += new System.EventHandler(this.disagreeButton_Click);
            // 
            // LicenseAcknowledgementDialog
            // 
            this.AcceptButton = this.agreeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.disagreeButton;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.agreementsTabControl);
            this.Controls.Add(this.buttonPanel);
            this.MinimizeBox = false;
            this.Name = "LicenseAcknowledgementDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Agreement";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose only reaches base.Dispose.
        /// </summary>
        private IContainer components = null;
        private TabControl agreementsTabControl;
        private Panel buttonPanel;
        private Button agreeButton;
        private Button disagreeButton;
    }
}
