/*
 * Shows a small dialog for the proxy address kept in the 'proxyAddress' property, which
 * checkinLicense and renewLicenseData read when useProxy is on. The constructor fills the box from
 * that property or, when it is blank, from the system default proxy. Accept writes the box's text
 * back unchanged and closes with OK; Cancel closes with Cancel and leaves the properties alone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxneMex.General;
using System.Net;

namespace IxneMex.License
{
    public class ProxySettings : System.Windows.Forms.Form
    {
        private PropertiesBase _properties;

        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxAddress;
        private TextBox textBoxAddress;
        private Button buttonAccept;
        private Button buttonCancel;

        /// <summary>
        /// Constructor that shows the stored proxy address, or the system default proxy when none is
        /// stored. With a direct connection the system has no proxy, and the box stays empty.
        /// </summary>
        public ProxySettings(PropertiesBase properties)
        {
            InitializeComponent();

            _properties = properties;

            // A stored address of only whitespace counts as blank and triggers the system lookup.
            if (String.IsNullOrEmpty(_properties.getProperty("proxyAddress").Trim()))
            {
                // The lookup gives back the address asked about when it goes direct.
                Uri proxyCheck = new Uri("http://www.proxycheck.example");
                Uri systemProxy = WebRequest.DefaultWebProxy.GetProxy(proxyCheck);
                textBoxAddress.Text = systemProxy == proxyCheck ? "" : systemProxy.AbsoluteUri;
            }
            else
            {
                textBoxAddress.Text = _properties.getProperty("proxyAddress");
            }
        }

        #region Windows Form Designer generated code

        #region Windows Designer generated methods
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            // The text is stored without any check; the proxy code passes a non-empty value to new
            // Uri, so text that can't be parsed throws there, and an empty value makes the next
            // opening fall back to the system proxy.
            _properties.setProperty("proxyAddress", textBoxAddress.Text);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxAddress = new System.Windows.Forms.GroupBox();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAddress
            // 
            this.groupBoxAddress.Controls.Add(this.textBoxAddress);
            this.groupBoxAddress.Location = new System.Drawing.Point(12, 12);
            this.groupBoxAddress.Name = "groupBoxAddress";
            this.groupBoxAddress.Size = new System.Drawing.Size(354, 58);
            this.groupBoxAddress.TabIndex = 0;
            this.groupBoxAddress.TabStop = false;
            this.groupBoxAddress.Text = "Address";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Location = new System.Drawing.Point(6, 19);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(342, 20);
            this.textBoxAddress.TabIndex = 0;
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(210, 76);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(75, 23);
            this.buttonAccept.TabIndex = 1;
            this.buttonAccept.Text = "Accept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(291, 76);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ProxySettings
            // 
            this.AcceptButton = this.buttonAccept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(378, 117);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.groupBoxAddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProxySettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Proxy Settings";
            this.TopMost = true;
            this.groupBoxAddress.ResumeLayout(false);
            this.groupBoxAddress.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
