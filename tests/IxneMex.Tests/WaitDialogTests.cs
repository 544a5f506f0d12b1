/*
 * Checks that the wait dialog and its singleton wrapper show, paint, update and close over a
 * visible parent form. Each test starts the dialog, then polls its state through Within, because
 * the dialog becomes visible, paints and is disposed only after Windows messages are processed.
 * The singleton test also confirms that its in-use flag follows show and hide, and that a message
 * update succeeds with cross-thread checks turned on.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxneMex.General;
using Xunit;

namespace IxneMex.Tests
{
    public class WaitDialogTests
    {
        /// <summary>
        /// Polls for up to 5 seconds, pumping the message queue between checks, then tests the
        /// condition once more so a timeout yields false instead of throwing.
        /// </summary>
        internal static bool Within(Func<bool> condition)
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (!condition() && waited.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        [Fact]
        public void ShowsAndPaintsTheCaptionAndMessageUntilHidden()
        {
            using (Form parent = new Form())
            {
                parent.Show();
                WaitDialog dialog = new WaitDialog();
                bool painted = false;
                dialog.Controls[0].Paint += delegate { painted = true; };

                // The message given is empty, yet the label below is expected to read "Please
                // wait...".
                dialog.showWaitDialog(parent, 400, 150, "Loading Settings", "", null);
                Assert.True(Within(() => dialog.Visible));
                Assert.True(Within(() => painted));
                Assert.Equal("Loading Settings", dialog.Text);
                Assert.Equal("Please wait...", dialog.Controls[0].Text);

                dialog.hideWaitDialog();
                // Hiding is expected to dispose the dialog, which is seen only after messages are
                // pumped.
                Assert.True(Within(() => dialog.IsDisposed));
            }
        }

        [Fact]
        public void SingletonKeepsOneDialogInUse()
        {
            using (Form parent = new Form())
            {
                parent.Show();
                WaitDialogSingleton waitDialog = new WaitDialogSingleton();
                Assert.False(waitDialog.isWaitDialogInUse());

                waitDialog.showWaitDialog(parent, 400, 150, "Singleton", "Working on it");
                Assert.True(waitDialog.isWaitDialogInUse());
                // Another test's dialog may still be closing, so this one is known by its caption.
                WaitDialog shown = null;
                // The lambda assigns shown as it searches, so the found dialog is kept for the
                // checks that follow.
                Assert.True(Within(() => (shown = Application.OpenForms.OfType<WaitDialog>().FirstOrDefault(f => f.Visible && f.Text == "Singleton")) != null));
                Assert.Equal("Working on it", shown.Controls[0].Text);
                // As under a debugger, a control touched from a thread other than its own throws.
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    waitDialog.updateMessage("Almost done");
                }
                finally
                {
                    // This flag is static and process-wide, so it is reset here to keep it from
                    // affecting later tests.
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                Assert.Equal("Almost done", shown.Controls[0].Text);

                waitDialog.hideWaitDialog();
                Assert.False(waitDialog.isWaitDialogInUse());
                Assert.True(Within(() => shown.IsDisposed));
            }
        }

        [Fact]
        public void SplashShowsTheImageGiven()
        {
            using (Form parent = new Form())
            using (Bitmap splash = new Bitmap(320, 200))
            {
                parent.Show();
                WaitDialog dialog = new WaitDialog();
                dialog.showWaitDialog(parent, splash);

                Assert.True(Within(() => dialog.Visible));
                // Single also asserts that the splash dialog holds exactly one control, the
                // picture.
                PictureBox picture = (PictureBox)dialog.Controls.Cast<Control>().Single();
                Assert.Same(splash, picture.Image);
                Assert.True(dialog.ClientRectangle.Contains(picture.Bounds), picture.Bounds + " lies outside the client area " + dialog.ClientRectangle);
                dialog.hideWaitDialog();
                Assert.True(Within(() => dialog.IsDisposed));
            }
        }
    }
}
