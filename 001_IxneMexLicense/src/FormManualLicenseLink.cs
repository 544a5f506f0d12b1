/*
 * Shows a clickable URL and a read-only machine identifier in a small window. Clicking the link
 * starts the URL through Process.Start, and OK closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxneMex.License {
    public partial class FormManualLicenseLink : Form {
        public FormManualLicenseLink() {
            InitializeComponent();
        }

        public FormManualLicenseLink(string url, string machineIdentifier) {
            InitializeComponent();

            // Replaces the designer's default link with one that spans the whole URL. The URL is
            // stored as LinkData, which the click handler reads back.
            linkLabelUrl.Links.Remove(linkLabelUrl.Links[0]);
            linkLabelUrl.Links.Add(0, url.Length, url);
            linkLabelUrl.Text = url;
            
            textBoxMachineIdentifier.Text = machineIdentifier;
        }

        private void linkLabelUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Starts the link's stored URL as a process.
            System.Diagnostics.ProcessStartInfo linkProcessInfo = new System.Diagnostics.ProcessStartInfo(e.Link.LinkData.ToString());
            System.Diagnostics.Process.Start(linkProcessInfo);
        }

        private void buttonOK_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
