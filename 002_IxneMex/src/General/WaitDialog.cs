/*
 * Shows a "please wait" message or a splash image in a form that runs on a BackgroundWorker
 * thread, which keeps pumping that form's messages until cancellation is requested. A show call
 * sets up the form and starts the worker, and hideWaitDialog only requests cancellation. When the
 * worker stops, it hides, closes and disposes the form, so each WaitDialog instance serves a
 * single show. WaitDialogSingleton holds at most one dialog at a time and creates a fresh one on
 * every show.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

namespace IxneMex.General
{
	public class WaitDialog : System.Windows.Forms.Form
	{
        #region class constants
        public static int MODE_WAITDIALOG = 0;
        /// <summary>
        /// Of the two modes, only MODE_WAITDIALOG centres the form on its parent; splash mode
        /// centres it on the screen.
        /// </summary>
        public static int MODE_SPLASHSCREEN = 1;
        #endregion

        #region private variables
        private System.Windows.Forms.Label waitMessageLabel;
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Form parentForm;
        private int mode;
        private System.ComponentModel.BackgroundWorker showDialogBackgroundWorker;
		#endregion

		#region construct and and destructor

		public WaitDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region public methods
		/// <summary>
		/// Width or height of zero or less keeps the designer size of 664x274, and an empty caption
		/// keeps the default title. Caption and message must not be null, because their Length is
		/// read. The method returns right away, and calling it again while the worker is still busy
		/// makes RunWorkerAsync throw.
		/// </summary>
		public virtual void showWaitDialog(Form parentForm, int width, int height, String caption, String waitMessage, Icon parentIcon)
        {
            mode = MODE_WAITDIALOG;

            if (width > 0 && height > 0)
            {
                this.Size = new Size(width, height);
            }

            if (caption.Length > 0)
            {
                this.Text = caption;
            }

            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            if (waitMessage.Length == 0)
            {
                this.waitMessageLabel.Text = "Please wait...";
            }
            else
            {
                this.waitMessageLabel.Text = waitMessage;
            }

            this.parentForm = parentForm;

            if (parentIcon != null)
            {
                this.Icon = parentIcon;
            }

            // The worker is started last, so every property is set before the worker thread shows
            // the form.
            this.showDialogBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// All controls, the message label included, are replaced by a PictureBox sized to the
        /// image. For example, a 400x300 bitmap gives a 400x300 client area. The image must not be
        /// null.
        /// </summary>
        public virtual void showWaitDialog(Form parentForm, Bitmap splashScreenImage)
        {
            mode = MODE_SPLASHSCREEN;

            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            this.Controls.Clear();

            PictureBox pb = new PictureBox();
            pb.Size = splashScreenImage.Size;
            pb.Image = splashScreenImage;
            this.Controls.Add(pb);

            this.ClientSize = pb.Size;
            this.parentForm = parentForm;

            this.showDialogBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Show runs on the worker thread, so the form's window belongs to that thread.
        /// </summary>
        private void showDialogBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.Show();
                this.Refresh();

                // Polls every 100 ms, so closing can lag hideWaitDialog by up to that long. The
                // form belongs to this thread, so its messages are processed here, or it is never
                // painted.
                while (!this.showDialogBackgroundWorker.CancellationPending)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block runs after cancellation or a swallowed exception and disposes
                // the form.
                this.Visible = false;
                this.Hide();
                this.Close();
                this.Dispose();
            }
        }
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitDialog));
            this.waitMessageLabel = new System.Windows.Forms.Label();
            this.showDialogBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // waitMessageLabel
            // 
            this.waitMessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitMessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.waitMessageLabel.Location = new System.Drawing.Point(0, 0);
            this.waitMessageLabel.Name = "waitMessageLabel";
            this.waitMessageLabel.Size = new System.Drawing.Size(664, 274);
            this.waitMessageLabel.TabIndex = 0;
            this.waitMessageLabel.Text = "The wait message is set via code.";
            this.waitMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // showDialogBackgroundWorker
            // 
            this.showDialogBackgroundWorker.WorkerSupportsCancellation = true;
            this.showDialogBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.showDialogBackgroundWorker_DoWork);
            // 
            // WaitDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(664, 274);
            this.ControlBox = false;
            this.Controls.Add(this.waitMessageLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WaitDialog";
            this.TopMost = true;
            this.VisibleChanged += new System.EventHandler(this.WaitDialog_VisibleChanged);
            this.ResumeLayout(false);

        }
		#endregion

		#region private methods
		/// <summary>
		/// This handler runs on both show and hide. Integer division is used. For example, a parent
		/// at (100,50) sized 800x600 and a 664x274 dialog give the location (168,213).
		/// </summary>
		private void WaitDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (this.parentForm != null && this.mode == WaitDialog.MODE_WAITDIALOG)
            {
                this.Location = new System.Drawing.Point
                    (this.parentForm.Location.X + this.parentForm.Size.Width / 2 - this.Width / 2,
                    this.parentForm.Location.Y + this.parentForm.Size.Height / 2 - this.Height / 2);
            }
            else
            {
                this.CenterToScreen();
            }
        }

        public void setWaitMessageLabelText(String msg)
        {
            // The label belongs to the worker thread that shows the form, so a call from another
            // thread is handed to it.
            if (this.waitMessageLabel.InvokeRequired)
            {
                // Invoke blocks until the worker thread runs the call, which its DoEvents loop
                // allows between 100 ms sleeps.
                this.waitMessageLabel.Invoke(new Action<String>(this.setWaitMessageLabelText), msg);
                return;
            }
            this.waitMessageLabel.Text = msg;
            this.waitMessageLabel.Refresh();
        }

        public void hideWaitDialog()
        {
            // This returns before the form closes, because the worker only notices the request at
            // its next poll.
            this.showDialogBackgroundWorker.CancelAsync();
        }
		#endregion
	}

    public class WaitDialogSingleton
    {
        public WaitDialogSingleton()
        {

        }

        public WaitDialogSingleton(Icon parentIcon)
        {
            this.parentIcon = parentIcon;
        }

        private WaitDialog waitDialog = null;

        private Icon parentIcon;

        /// <summary>
        /// Any current dialog is asked to hide before the new one is created, so at most one is
        /// tracked. Splash mode isn't offered through this wrapper.
        /// </summary>
        public virtual void showWaitDialog(Form parentForm, int width, int height, String title, String message)
        {
            if (this.waitDialog != null)
            {
                this.hideWaitDialog();
            }

            this.waitDialog = new WaitDialog();
            this.waitDialog.showWaitDialog(parentForm, width, height, title, message, this.parentIcon);
        }

        public void hideWaitDialog()
        {
            try 
            {
                if (this.waitDialog != null)
                {
                    this.waitDialog.hideWaitDialog();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace + "\n" + ex.Message);
            }

            // The reference is cleared even if hiding failed, so the next show starts a fresh
            // dialog.
            this.waitDialog = null;
        }

        public void updateMessage(String msg)
        {
            if (this.waitDialog != null)
            {
                this.waitDialog.setWaitMessageLabelText(msg);
            }
        }

        public bool isWaitDialogInUse()
        {
            // This reports true from show until hide, whether or not the form is still visible.
            return (this.waitDialog != null);
        }
    }
}
