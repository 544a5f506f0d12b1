namespace IxneMex.General
{
    partial class FormProxyCredentials
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBoxUsername = new System.Windows.Forms.GroupBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.groupBoxPassword = new System.Windows.Forms.GroupBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.checkBoxSaveCredentials = new System.Windows.Forms.CheckBox();
            this.textBoxServerAddress = new System.Windows.Forms.TextBox();
            this.groupBoxProxyServerAddress = new System.Windows.Forms.GroupBox();
            this.groupBoxUsername.SuspendLayout();
            this.groupBoxPassword.SuspendLayout();
            this.groupBoxProxyServerAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxUsername
            // 
            this.groupBoxUsername.Controls.Add(this.textBoxUsername);
            this.groupBoxUsername.Location = new System.Drawing.Point(12, 69);
            this.groupBoxUsername.Name = "groupBoxUsername";
            this.groupBoxUsername.Size = new System.Drawing.Size(356, 56);
            this.groupBoxUsername.TabIndex = 0;
            this.groupBoxUsername.TabStop = false;
            this.groupBoxUsername.Text = "User Name";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(6, 19);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(344, 20);
            this.textBoxUsername.TabIndex = 0;
            // 
            // groupBoxPassword
            // 
            this.groupBoxPassword.Controls.Add(this.textBoxPassword);
            this.groupBoxPassword.Location = new System.Drawing.Point(12, 131);
            this.groupBoxPassword.Name = "groupBoxPassword";
            this.groupBoxPassword.Size = new System.Drawing.Size(356, 56);
            this.groupBoxPassword.TabIndex = 1;
            this.groupBoxPassword.TabStop = false;
            this.groupBoxPassword.Text = "Password";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(6, 19);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(344, 20);
            this.textBoxPassword.TabIndex = 0;
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(293, 193);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(75, 23);
            this.buttonAccept.TabIndex = 2;
            this.buttonAccept.Text = "Accept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // checkBoxSaveCredentials
            // 
            this.checkBoxSaveCredentials.AutoSize = true;
            this.checkBoxSaveCredentials.Checked = true;
            this.checkBoxSaveCredentials.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSaveCredentials.Location = new System.Drawing.Point(18, 198);
            this.checkBoxSaveCredentials.Name = "checkBoxSaveCredentials";
            this.checkBoxSaveCredentials.Size = new System.Drawing.Size(112, 17);
            this.checkBoxSaveCredentials.TabIndex = 3;
            this.checkBoxSaveCredentials.Text = "Save Credentials?";
            this.checkBoxSaveCredentials.UseVisualStyleBackColor = true;
            // 
            // textBoxServerAddress
            // 
            this.textBoxServerAddress.Location = new System.Drawing.Point(6, 19);
            this.textBoxServerAddress.Name = "textBoxServerAddress";
            this.textBoxServerAddress.Size = new System.Drawing.Size(344, 20);
            this.textBoxServerAddress.TabIndex = 0;
            // 
            // groupBoxProxyServerAddress
            // 
            this.groupBoxProxyServerAddress.Controls.Add(this.textBoxServerAddress);
            this.groupBoxProxyServerAddress.Location = new System.Drawing.Point(12, 7);
            this.groupBoxProxyServerAddress.Name = "groupBoxProxyServerAddress";
            this.groupBoxProxyServerAddress.Size = new System.Drawing.Size(356, 56);
            this.groupBoxProxyServerAddress.TabIndex = 4;
            this.groupBoxProxyServerAddress.TabStop = false;
            this.groupBoxProxyServerAddress.Text = "Proxy Server Address";
            // 
            // FormProxyCredentials
            // 
            this.AcceptButton = this.buttonAccept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 224);
            this.ControlBox = false;
            this.Controls.Add(this.groupBoxProxyServerAddress);
            this.Controls.Add(this.checkBoxSaveCredentials);
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.groupBoxPassword);
            this.Controls.Add(this.groupBoxUsername);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormProxyCredentials";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Proxy Authentication";
            this.TopMost = true;
            this.groupBoxUsername.ResumeLayout(false);
            this.groupBoxUsername.PerformLayout();
            this.groupBoxPassword.ResumeLayout(false);
            this.groupBoxPassword.PerformLayout();
            this.groupBoxProxyServerAddress.ResumeLayout(false);
            this.groupBoxProxyServerAddress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.GroupBox groupBoxPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.CheckBox checkBoxSaveCredentials;
        private System.Windows.Forms.TextBox textBoxServerAddress;
        private System.Windows.Forms.GroupBox groupBoxProxyServerAddress;
    }
}
