namespace IxneMex.License {
    partial class FormManualLicenseLink {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormManualLicenseLink));
            this.labelInfo = new System.Windows.Forms.Label();
            this.linkLabelUrl = new System.Windows.Forms.LinkLabel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelMachineIdentifier = new System.Windows.Forms.Label();
            this.textBoxMachineIdentifier = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(3, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(476, 58);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = resources.GetString("labelInfo.Text");
            // 
            // linkLabelUrl
            // 
            this.linkLabelUrl.AutoSize = true;
            this.linkLabelUrl.Location = new System.Drawing.Point(3, 108);
            this.linkLabelUrl.Name = "linkLabelUrl";
            this.linkLabelUrl.Size = new System.Drawing.Size(55, 13);
            this.linkLabelUrl.TabIndex = 1;
            this.linkLabelUrl.TabStop = true;
            this.linkLabelUrl.Text = "linkLabel1";
            this.linkLabelUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUrl_LinkClicked);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(207, 130);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelMachineIdentifier
            // 
            this.labelMachineIdentifier.AutoSize = true;
            this.labelMachineIdentifier.Location = new System.Drawing.Point(3, 78);
            this.labelMachineIdentifier.Name = "labelMachineIdentifier";
            this.labelMachineIdentifier.Size = new System.Drawing.Size(94, 13);
            this.labelMachineIdentifier.TabIndex = 3;
            this.labelMachineIdentifier.Text = "Machine Identifier:";
            // 
            // textBoxMachineIdentifier
            // 
            this.textBoxMachineIdentifier.Location = new System.Drawing.Point(103, 75);
            this.textBoxMachineIdentifier.Name = "textBox1";
            this.textBoxMachineIdentifier.ReadOnly = true;
            this.textBoxMachineIdentifier.Size = new System.Drawing.Size(365, 20);
            this.textBoxMachineIdentifier.TabIndex = 4;
            // 
            // FormManualLicenseLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(491, 165);
            this.Controls.Add(this.textBoxMachineIdentifier);
            this.Controls.Add(this.labelMachineIdentifier);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.linkLabelUrl);
            this.Controls.Add(this.labelInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormManualLicenseLink";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manual License";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.LinkLabel linkLabelUrl;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelMachineIdentifier;
        private System.Windows.Forms.TextBox textBoxMachineIdentifier;
    }
}
