using System.Windows.Forms;

namespace IxneMex.General
{
    /// <summary>
    /// Asks the user for a folder, through WinForms' FolderBrowserDialog.
    /// </summary>
    public class FolderBrowser
    {
        private FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

        /// <summary>
        /// The newer dialog style, which lets the user make a new folder.
        /// </summary>
        public bool NewDialogStyle
        {
            set { folderBrowserDialog.ShowNewFolderButton = value; }
        }

        /// <summary>
        /// FolderBrowserDialog has no status line, so this is only kept.
        /// </summary>
        public bool ShowStatusText { get; set; }

        /// <summary>
        /// The folder chosen, valid after ShowDialog returned OK.
        /// </summary>
        public string SelectedPath
        {
            get { return folderBrowserDialog.SelectedPath; }
        }

        public DialogResult ShowDialog()
        {
            return folderBrowserDialog.ShowDialog();
        }
    }
}
