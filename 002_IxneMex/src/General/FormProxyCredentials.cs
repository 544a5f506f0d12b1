/*
 * Dialog that collects a proxy server address, user name and password, pre-filled by the
 * constructors and read back through read-only properties once Accept (or Enter, the form's accept
 * button) closes it.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace IxneMex.General
{
    public partial class FormProxyCredentials : Form
    {
        #region Properties
        public NetworkCredential Credential
        {
            // Builds a fresh credential from the current text on each read, so edits made after
            // one read show up in the next.
            get { return new NetworkCredential(this.textBoxUsername.Text, this.textBoxPassword.Text); }
        }

        public string ServerName
        {
            get { return this.textBoxServerAddress.Text; }
        }

        public bool CacheCredentials
        {
            get { return this.checkBoxSaveCredentials.Checked; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Chaining to this() runs InitializeComponent first; the text boxes are created there and
        /// would still be null otherwise.
        /// </summary>
        public FormProxyCredentials(string serverName, string userName, string password)
            : this()
        {
            this.textBoxUsername.Text = userName;
            this.textBoxPassword.Text = password;
            this.textBoxServerAddress.Text = serverName;
        }

        public FormProxyCredentials(string userName, string password)
            : this("", userName, password)
        { }

        public FormProxyCredentials()
        {
            InitializeComponent();
        }
        #endregion

        #region UI Events
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion  
    }
}
