/*
 * A modal dialog telling the user to email a license request file and then apply the license that
 * comes back. The constructor builds the instruction text around a path placeholder, display swaps
 * in the real path and blocks until OK closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxneMex.License
{
    public class LicensingControlEmailInstructionsForm : Form
    {
        public LicensingControlEmailInstructionsForm()
        {
            InitializeComponent();

            // The designer's placeholder text is replaced here, and the [FILE_LOCATION] token is
            // left in so that display can substitute the real path.
            instructionsRichTextBox.Text = "To obtain your license:";
            instructionsRichTextBox.Text += "\n";
            instructionsRichTextBox.Text += "\n";
            instructionsRichTextBox.Text += "1. Email the request file located at [FILE_LOCATION] to licensing@softwarevendor.example.";
            instructionsRichTextBox.Text += "\n";
            instructionsRichTextBox.Text += "2. You should receive a license file within 2 business days. Once you receive it, load the application and use the Process button to apply it to your software.";
        }

        #region EVENT

        public void display(string fileLocation) 
        {
            // The token vanishes after the first substitution, so each instance should be
            // displayed only once; a second call would keep the first path.
            instructionsRichTextBox.Text = instructionsRichTextBox.Text.Replace("[FILE_LOCATION]", fileLocation);
            // Blocks the caller until OK; with ControlBox turned off, OK is the form's visible way
            // to close.
            ShowDialog();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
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
            this.instructionsRichTextBox = new System.Windows.Forms.RichTextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // instructionsRichTextBox
            // 
            this.instructionsRichTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instructionsRichTextBox.Location = new System.Drawing.Point(12, 12);
            this.instructionsRichTextBox.Name = "instructionsRichTextBox";
            this.instructionsRichTextBox.Size = new System.Drawing.Size(447, 215);
            this.instructionsRichTextBox.TabIndex = 0;
            this.instructionsRichTextBox.Text = "(Populated By Code)";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(384, 233);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // LicensingControlEmailInstructionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(471, 261);
            this.ControlBox = false;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.instructionsRichTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicensingControlEmailInstructionsForm";
            this.ShowIcon = false;
            this.Text = "Request a License";
            this.ResumeLayout(false);
        }

        #endregion

        private IContainer components = null;
        private RichTextBox instructionsRichTextBox;
        private Button okButton;
    }
}
